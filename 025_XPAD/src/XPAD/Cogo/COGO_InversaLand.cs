/*
 * Shows the first screen of the two-point inverse calculation, where the user picks how the points
 * will be obtained before moving on. OnCreate reads the GPS flag from the launching intent, loads
 * the language strings and the layout, then LoadComponents wires the bars and fills the method
 * menu. OnBarItemClicked reads the menu selection only when Next is pressed, so the next screen
 * receives whatever option is selected at that moment.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;

using Surveying;

namespace XPAD.Cogo
{
    [Activity (Label = "COGO_Inversa")]			
	public class COGO_InversaLand : BaseActivity, IOnBarListener
	{
		/// <summary>
		/// Intent extra key; when the extra is absent, OnCreate treats the flow as GPS.
		/// </summary>
		public const string PARAM_ISGPS = "_isGps";
		const int TOOL_CLOSE = 0, TOOL_NEXT = 1;

		private bool 
			misGps;
		internal string[]
			Labels;

		private PanelLabelInput
			mtxtPoint1,
			mtxtPoint2;

		internal RadioGroupMenu
			OptionMenu;

		private LinearLayout
			mpnlExistPnts;

		private CommandLineInvoker
			mXPADDoc;

		#region -> Heredados


		public COGO_InversaLand ()
			: base (AppBarOptions.None)
		{
		}


		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			misGps = Intent.GetBooleanExtra (PARAM_ISGPS, true);
			// Must run before LoadComponents, which indexes Labels by string resource ids for the
			// title, caption and menu items.
			Labels = LanguageManager.LoadStrings (Resource.Raw.cogo);
			SetContentView (Resource.Layout.cogo_inversa_2pnts);

			LoadComponents ();
		}

		#endregion


		#region -> Interfaces


		/// <summary>
		/// Positions follow the AddButton order in LoadComponents: 0 is the close button and 1 is
		/// the go button. The parameter and compass buttons match no case and do nothing.
		/// </summary>
		public void OnBarItemClicked (ToolBar sender, int position)
		{
			if (sender == BottomBar) {
				switch (position) {
				case TOOL_CLOSE:
					SetResult (Result.Canceled);
					Finish ();
					break;
				case TOOL_NEXT:
					Intent intent = null;
					if (misGps) {
						intent = new Intent(this, typeof(COGO_InversaGPS));
						// Passes the selected menu index on; for example, 2 when the document
						// points option is chosen.
						intent.PutExtra (COGO_InversaGPS.PARAM_MENUITEMINDEX, OptionMenu.SelectedItemIndex);
					} else {
						intent = new Intent (this, typeof(COGO_InversaTPS));
						intent.PutExtra (COGO_InversaTPS.PARAM_MENUITEMINDEX, OptionMenu.SelectedItemIndex);
					}
					if (intent != null) {
						StartActivity (intent);
					}
					break;
				}
			}
		}


		#endregion


		#region -> Métodos Auxiliares


		private void LoadComponents ()
		{
			// Read first because the third menu item's flag depends on the document's point count.
			mXPADDoc = MainActivity.AppActivity.Document;

			AppBar.Title = Labels [Resource.String.COGO_TITTLE];

			BottomBar.AddButton (BottomBarButton.CLOSE_DEACTIVATE);
			BottomBar.AddButton (BottomBarButton.WORK_GO);
			BottomBar.AddButton (BottomBarButton.PARAM_DISABLE);
			BottomBar.AddButton (BottomBarButton.COMPASS_DISABLE);
			BottomBar.RegisterBarListener (this);

			mtxtPoint1 = FindViewById<PanelLabelInput> (Resource.Id.txtPoint1);
			OptionMenu = FindViewById<RadioGroupMenu> (Resource.Id.rgMethods);
			mtxtPoint2 = FindViewById<PanelLabelInput> (Resource.Id.txtPoint2);
			mpnlExistPnts = FindViewById<LinearLayout> (Resource.Id.pnlExistPnts);
			mpnlExistPnts.Visibility = ViewStates.Gone;

			mtxtPoint1.Caption = Labels [Resource.String.MSG_INTIALPOINT_POINT];
			OptionMenu.Clear ();
			// Each flag is true only when that source is usable: a connected GPS here, a connected
			// TPS instrument next, and at least one topo point for the document option.
			OptionMenu.AddItem (Labels [Resource.String.MSG_TAKE_POINTS], MainActivity.AppActivity.Gps != null && MainActivity.AppActivity.Gps.IsConnected,
				Resources.GetColor (Resource.Color.gps_med), Resource.Drawable.call_made);
			OptionMenu.AddItem (Labels [Resource.String.MSG_MEASURE_POINTS], MainActivity.AppActivity.TpsInstrument != null && MainActivity.AppActivity.TpsInstrument.IsConnected,
				Resources.GetColor (Resource.Color.tps_med), Resource.Drawable.edit);
			OptionMenu.AddItem (Labels [Resource.String.MSG_IN_DOCUMENT_POINTS], mXPADDoc.Survey.TopoPoints.Count > 0,
				Resources.GetColor (Resource.Color.green_miritia_b), Resource.Drawable.map);

			// Selects the first option regardless of its flag.
			OptionMenu.SelectedItemIndex = 0;
		}


		#endregion
	}
}
