/*
 * Lets the user edit a GPS antenna height as two linked values: the height entered in the GPS
 * height field, and the pole height, which is that value plus the pole offset of the chosen pole
 * type. OnCreate takes the starting pole type and height either from the GPS profile or from
 * intent extras, depending on the update-profile flag, and only then calls Initialize. Initialize
 * builds the bars and panels and fills the fields from those values. Editing either height field
 * recomputes the other, and picking a pole type swaps the offset and recomputes the pole height.
 * OK writes pole type and pole height into the GPS profile only when the flag is set, and in both
 * cases returns them as intent extras.
 */
using System.Collections;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Graphics.Drawables;

using MIRITIA;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Components.UI;



namespace XPAD.Survey
{
    [Android.App.Activity(Label = "dlgAntennaHeight")]
	public class dlgAntennaHeight : MIRITIA.Components.UI.BaseActivity, ToolBar.IOnBarListener 
	{

        #region declaration

		private GPSReceiver _GPS;
		/// <summary>
		/// Starting pole height, read in OnCreate before any view exists; Initialize copies it into
		/// the pole height field.
		/// </summary>
		double fHeight;

        /// <summary>
        /// These extra keys are used both to read the starting values in OnCreate and to return the
        /// result on OK.
        /// </summary>
        public const string PARAM_HANTENNA = "_hantenna";
        public const string PARAM_POLETYPE = "_poletype";
        public const string PARAM_UPDATEPROFILE = "_updateprofile";
        /// <summary>
        /// Used as the fallback for the pole type extra when the caller does not supply one.
        /// </summary>
        private const short C_POLE_TYPE_OTHER = 0;
        private const short C_POLE_TYPE_BASIC = 1;

		PanelComboInput comboMaterial;
		PanelDistanceInput distEditGPSHeight;
        PanelDistanceInput distEditPoleHeight;
        /// <summary>
        /// Shows the offset for the current pole type and is disabled, so it only changes through
        /// the combo handler.
        /// </summary>
        PanelDistanceInput distEditterPoleOffset;
        ImageView imgPole;

        ArrayList ALMaterial;
		TPoleType poleType;
        bool updateProfile;
        string[] strings9;
		#endregion

		public dlgAntennaHeight()
            : base(AppBarOptions.None)
		{

		}
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
            // Defaults to true, so a caller that passes no extra gets the live GPS profile edited.
            updateProfile = Intent.GetBooleanExtra(PARAM_UPDATEPROFILE, true);
			strings9= LanguageManager.LoadStrings(2009);

			_GPS = MainActivity.AppActivity.Gps;
            if (updateProfile)
            {
                poleType = _GPS.GPSProfile.AntennaSettings.PoleType;
                fHeight = _GPS.GPSProfile.AntennaSettings.Height;
            }
            else
            {
                // Read as a short because OnBarItemClicked stores the pole type as a short under
                // the same key.
                poleType = (TPoleType)Intent.GetShortExtra(PARAM_POLETYPE, C_POLE_TYPE_OTHER);
                fHeight = Intent.GetDoubleExtra(PARAM_HANTENNA, 0);
            }
			// Must run after poleType and fHeight are set, since it fills the fields and the combo
			// from them.
			Initialize();
		}

        public bool UpdateProfile
        {
            get
            {
                return updateProfile;
            }
            set
            {
                updateProfile = value;
            }
        }
		/// <summary>
		/// Returns the pole height field, which is the same value sent back under PARAM_HANTENNA on
		/// OK.
		/// </summary>
		public double HeightAntenna
		{
			get
			{
				return distEditPoleHeight.EditComponent.Value;
			}
		}

        public TPoleType PoleType
        {
            get
            {
				return poleType;
            }
        }

		/// <summary>
		/// Writes the height to both the stored profile and the current GPS data, then asks the
		/// smart pole manager to refresh; does nothing when there is no GPS receiver.
		/// </summary>
		void UpdateAntennaHeight(TPoleType poleType, double height)
		{
			if (_GPS != null)
			{
                _GPS.GPSProfile.AntennaSettings.PoleType = poleType;
				_GPS.GPSProfile.AntennaSettings.Height = height;
				_GPS.GPSData.AntennaHeight = height;
                MainActivity.AppActivity.SmartPoleManager.UpdateHPrismTPS();
			}
		}
		void Initialize()
		{
			SetContentView(Resource.Layout.dlgAntennaHeight);
			// action bar
			AppBar.Title= strings9[3];

			// bottom bar
			BottomBar.AddButton(BottomBarButton.Cancel);
			// The order of these calls sets the positions that OnBarItemClicked switches on:
			// Cancel is 0, OK is 1.
			BottomBar.AddButton(BottomBarButton.OK);
			BottomBar.AddButton(BottomBarButton.Hourglass);
			BottomBar.RegisterBarListener(this);

			//set the panels
			PanelLabelInput PanelReceiver = FindViewById<PanelLabelInput>(Resource.Id.panelReceiverXDPro);
            PanelReceiver.Caption = strings9[8];
			comboMaterial= FindViewById<PanelComboInput>(Resource.Id.panelPoleType);
			comboMaterial.Caption = strings9[23];
			comboMaterial.ComboComponent.ItemSelected+= comboMaterial_ItemSelected;
			distEditGPSHeight = FindViewById<PanelDistanceInput>(Resource.Id.distanceEditGPSHeight);
			distEditGPSHeight.Caption = strings9[0];
			distEditGPSHeight.EditComponent.AfterTextChanged += distEditGPSHeight_AfterTextChanged;

            distEditterPoleOffset= FindViewById<PanelDistanceInput>(Resource.Id.distanceEditPoleOffset);
            distEditterPoleOffset.Caption = strings9[17];
            distEditterPoleOffset.EditComponent.Enabled = false;
            distEditPoleHeight = FindViewById<PanelDistanceInput>(Resource.Id.distanceEdittPoleHeight);
            distEditPoleHeight.Caption = strings9[18];
            // Both height fields share one handler, which tells them apart by sender.
            distEditPoleHeight.EditComponent.AfterTextChanged += distEditGPSHeight_AfterTextChanged;
            imgPole = FindViewById<ImageView>(Resource.Id.ImageView);
            InitializeComboPoleType();
            // Without an activable smart pole the combo is locked, and the offset and pole height
            // rows are hidden, leaving only the GPS height field.
            if (!MainActivity.AppActivity.SmartPoleManager.Activable)
            {
                comboMaterial.Enabled = false;
                distEditterPoleOffset.Visibility = ViewStates.Gone;
                distEditPoleHeight.Visibility = ViewStates.Gone;
                distEditGPSHeight.Separator_Visibility = ViewStates.Gone;
                comboMaterial.ComboComponent.SetSelection(1);
            }
            distEditterPoleOffset.EditComponent.Value = InstrumentProfile.GetPoleOffseByType(poleType);
            distEditPoleHeight.EditComponent.Value = fHeight;
            // For example, a pole height of 2.0 with an offset of 0.1 shows a GPS height of 1.9.
            distEditGPSHeight.EditComponent.Value = distEditPoleHeight.EditComponent.Value - distEditterPoleOffset.EditComponent.Value; 
			ShowSelectedImage();

		}


		/// <summary>
		/// Keeps pole height equal to GPS height plus offset. Before writing the other field it
		/// detaches this handler from that field, so the write cannot re-enter here and bounce
		/// between the two fields.
		/// </summary>
		void distEditGPSHeight_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
		{
			if (sender == distEditGPSHeight.EditComponent)
			{
				distEditPoleHeight.EditComponent.AfterTextChanged -= distEditGPSHeight_AfterTextChanged;
				distEditPoleHeight.EditComponent.Value = distEditGPSHeight.EditComponent.Value + distEditterPoleOffset.EditComponent.Value;
				
                distEditPoleHeight.EditComponent.AfterTextChanged += distEditGPSHeight_AfterTextChanged;
			}
			else if (sender == distEditPoleHeight.EditComponent)
			{
				distEditGPSHeight.EditComponent.AfterTextChanged -= distEditGPSHeight_AfterTextChanged;
				distEditGPSHeight.EditComponent.Value = distEditPoleHeight.EditComponent.Value - distEditterPoleOffset.EditComponent.Value;
				distEditGPSHeight.EditComponent.AfterTextChanged += distEditGPSHeight_AfterTextChanged;
			}

		}
        void InitializeComboPoleType()
        {
            // The list order fixes the combo positions that comboMaterial_ItemSelected compares
            // with the pole type values.
            ALMaterial = new ArrayList();
            int position = ALMaterial.Add(strings9[21]);
            ALMaterial.Add(strings9[22]);
            // The current pole type, cast to short, is passed as the starting selection.
            comboMaterial.ComboComponent.SetSpinner(comboMaterial.Caption, ALMaterial, (short)poleType);
        }

        /// <summary>
        /// Only moves the combo selection to match poleType. The image itself is set by
        /// ShowPoleImage, which runs from the combo handler.
        /// </summary>
        void ShowSelectedImage()
        {
            switch (poleType)
            {
                case TPoleType.Default:
                    comboMaterial.ComboComponent.SetSelection(0);
                    break;
                case TPoleType.SmartPole:
                    comboMaterial.ComboComponent.SetSelection(1);
                    break;
                default:
                    break;
            } 
        }

        void ShowPoleImage()
        {
            switch (poleType)
            {
                case TPoleType.Default:
                    // The image resource id is looked up in the constant table rather than taken
                    // directly from Resource.
                    imgPole.SetImageResource(Surveying.ConstantTable.GetInt(48056));
                    break;
                case TPoleType.SmartPole:
                    imgPole.SetImageResource(Surveying.ConstantTable.GetInt(48060));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the new pole type and its offset and keeps the GPS height. The pole height is then
        /// recomputed from it, so a GPS height of 1.8 with a new offset of 0.2 gives a pole height
        /// of 2.0.
        /// </summary>
        void comboMaterial_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
            if (e.Position == (short)TPoleType.Default)
            {
                poleType = TPoleType.Default;
                distEditterPoleOffset.EditComponent.Value = InstrumentProfile.GetPoleOffseByType(poleType);
                distEditterPoleOffset.Visibility = ViewStates.Gone;
                distEditPoleHeight.Visibility = ViewStates.Gone;
                distEditGPSHeight.Separator_Visibility = ViewStates.Gone;
                        
            }
            else if (e.Position == (byte)TPoleType.SmartPole)
            {
                poleType = TPoleType.SmartPole;
                distEditterPoleOffset.EditComponent.Value = InstrumentProfile.GetPoleOffseByType(poleType);
                distEditterPoleOffset.Visibility = ViewStates.Gone;
                distEditPoleHeight.Visibility = ViewStates.Gone;
                distEditGPSHeight.Separator_Visibility = ViewStates.Gone;
                         
            }
            // Runs for every selection, including positions that match neither branch, using
            // whatever offset is current.
            distEditPoleHeight.EditComponent.Value = distEditGPSHeight.EditComponent.Value + distEditterPoleOffset.EditComponent.Value;
            ShowPoleImage();
		}
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			// Events from other toolbars are ignored, because positions are only meaningful for
			// the bottom bar.
			if (sender != BottomBar)
				return;
			switch (position)
			{
				case 0: // Cancel
					this.SetResult(Result.Canceled);
					Finish();
					break;
				case 1: // Ok
                    // The profile is written only in update mode, but the result extras below are
                    // set either way, so the caller always gets the chosen values.
                    if (updateProfile)
                        {
                            UpdateAntennaHeight(poleType, distEditPoleHeight.EditComponent.Value);
                        }
                        Intent intent = new Intent();
                        // Cast to short to match the GetShortExtra read in OnCreate.
                        intent.PutExtra(PARAM_POLETYPE, (short)poleType);
                        intent.PutExtra(PARAM_HANTENNA, distEditPoleHeight.EditComponent.Value);
                        SetResult(Result.Ok, intent);

                    
                        Finish();
					break;
			}
		}
	}
}
