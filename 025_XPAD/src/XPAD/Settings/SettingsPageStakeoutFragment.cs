/*
 * Shows a stakeout settings page, fills its inputs from the document's GPS settings and, if a TPS
 * instrument is connected, from that instrument's profile, and writes the inputs back when
 * SaveData is called. OnCreateView must run before SaveData, because only OnCreateView assigns the
 * panel fields that SaveData reads. Three combo boxes convert between spinner positions 0, 1 and 2
 * and enum values, in one direction when the page opens and in the other when it saves. SaveData
 * then stores the document settings with the session and, with a TPS instrument, updates the
 * active instrument profile.
 */
namespace XPAD.Settings
{
	public class SettingsPageStakeoutFragment : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Holds the inflated page layout and is set on each call to OnCreateView.
		/// </summary>
		public Android.Views.View view;
		/// <summary>
		/// Supplies every caption through its Strings lookup, and is either passed to the
		/// constructor or taken from Activity in OnCreateView.
		/// </summary>
		private SettingsActivity parentActivity;
        /// <summary>
        /// These panel references are assigned only in OnCreateView, so calling SaveData before the
        /// view exists dereferences null fields.
        /// </summary>
        private MIRITIA.Components.UI.PanelDistanceInput distanceToleranceEditBox;
        private MIRITIA.Components.UI.PanelDistanceInput elevToleranceEditBox;
        private MIRITIA.Components.UI.PanelSwitchInput vocalInfoEditBox;
        private MIRITIA.Components.UI.PanelSwitchInput confirmBeforeStoreEditBox;
        private MIRITIA.Components.UI.PanelComboInput referenceGPSCheckBox;
        private MIRITIA.Components.UI.PanelComboInput referenceTPSCheckBox;
        private MIRITIA.Components.UI.PanelDistanceInput compassLimitEditBox;
        /// <summary>
        /// This combo is set up only when a TPS instrument exists; otherwise it is hidden and keeps
        /// no items.
        /// </summary>
        private MIRITIA.Components.UI.PanelComboInput autoPositionOnStakeoutBox;

		/// <summary>
		/// Only the constructor taking the activity sets parentActivity. OnCreateView reads its
		/// Strings for every caption, so a fragment built here takes its host activity there.
		/// </summary>
		public SettingsPageStakeoutFragment() : base() {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SettingsPageStakeoutFragment"/> class.
		/// </summary>
		/// <param name="ma">Parent settings activity.</param>
		public SettingsPageStakeoutFragment (SettingsActivity ma) : base()
		{
			parentActivity = ma;
		}
		
        /// <summary>
        /// Each panel gets its caption, digits, unit and limits first, and the stored values are
        /// loaded only at the end, once every input is configured.
        /// </summary>
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			// Passing false leaves the layout unattached to container, because the fragment
			// manager adds the returned view itself.
			view = inflater.Inflate(Resource.Layout.SettingsPageStakeout, container, false);
			// This fallback covers the parameterless constructor; the cast fails if the host
			// activity is not a SettingsActivity.
			if (parentActivity == null)
				parentActivity = (SettingsActivity)Activity;

            MIRITIA.Components.UI.PanelLabelInput labelPanel;
            // The label panel only needs a caption and is not kept in a field, because SaveData
            // never reads it.
            labelPanel = (MIRITIA.Components.UI.PanelLabelInput)view.FindViewById(Resource.Id.distanceToleranceAutoSaveLayout);
            labelPanel.Caption = parentActivity.Strings[Resource.String.autoSavePoints];

            distanceToleranceEditBox = (MIRITIA.Components.UI.PanelDistanceInput)view.FindViewById(Resource.Id.distanceToleranceEditBoxAutoSave);
            distanceToleranceEditBox.Caption = parentActivity.Strings[Resource.String.distanceTolerance];
            distanceToleranceEditBox.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
            distanceToleranceEditBox.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            // MinValue 0 with CheckMinValue enabled gives the tolerance a lower limit of zero; the
            // elevation and compass inputs below do the same.
            distanceToleranceEditBox.EditComponent.MinValue = 0;
            distanceToleranceEditBox.EditComponent.CheckMinValue = true;
            // All three distance inputs take their edit width from the same EditPoints drawable,
            // so they line up.
            distanceToleranceEditBox.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.EditPoints));

            elevToleranceEditBox = (MIRITIA.Components.UI.PanelDistanceInput)view.FindViewById(Resource.Id.elevToleranceEditBoxAutoSave);
            elevToleranceEditBox.Caption = parentActivity.Strings[Resource.String.elevTolerance];
            // Elevation tolerance uses the elevation digit setting DecDigElev, while distance
            // tolerance and compass limit use DecimalDigits.
            elevToleranceEditBox.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecDigElev;
            elevToleranceEditBox.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            elevToleranceEditBox.EditComponent.MinValue = 0;
            elevToleranceEditBox.EditComponent.CheckMinValue = true;
            elevToleranceEditBox.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.EditPoints));

			vocalInfoEditBox = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.vocalInfoEditBoxAutoSave);
			vocalInfoEditBox.Caption = parentActivity.Strings[Resource.String.vocalInformations];


            confirmBeforeStoreEditBox = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.beforeStoreConfirmEditBoxAutoSave);
			confirmBeforeStoreEditBox.Caption = parentActivity.Strings[Resource.String.beforeStoreConfirm];

            // The item order here sets the index mapping, and SaveData reads the indices back in
            // this order, so both places must change together.
            string[] str = new string[3];
			str[0] = parentActivity.Strings[Resource.String.GPSNone];
            str[1] = parentActivity.Strings[Resource.String.GPSCurrent];
            str[2] = parentActivity.Strings[Resource.String.GPSCurrentAvgCoarse];
            int i;
            // gprNoOption opens at 0 and coarse average at 2; any other value, including
            // gprUseGpsCurrent, opens at 1. Unlike the TPS combo, the fallback here is the middle
            // item, not the first.
            if (MainActivity.AppActivity.Document.GpsSettings.ReferenceGPS == XPAD.Survey.TGPSStakeoutReference.gprNoOption)
                i = 0;
            else if (MainActivity.AppActivity.Document.GpsSettings.ReferenceGPS == XPAD.Survey.TGPSStakeoutReference.gprUseGpsCurrentCoarseAverage)
                i = 2;
            else
                i = 1;
            referenceGPSCheckBox = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.ReferenceGPSBoxAutoSave);
			referenceGPSCheckBox.Caption = parentActivity.Strings[Resource.String.ReferenceGPS];
			// The dialog style is set before SetSpinner, which receives the caption, the items and
			// the starting index.
			referenceGPSCheckBox.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
			referenceGPSCheckBox.ComboComponent.SetSpinner(referenceGPSCheckBox.Caption, str, i);

            //TPS
            str = new string[3];
			str[0] = parentActivity.Strings[Resource.String.TPSNone];
            str[1] = parentActivity.Strings[Resource.String.TPSCurr];
			str[2] = parentActivity.Strings[Resource.String.TPSAvgCoarse];
            // Any ReferenceTPS value other than current or coarse average opens at index 0.
            int j;
            if (MainActivity.AppActivity.Document.GpsSettings.ReferenceTPS == XPAD.Survey.TTPSStakeoutReference.ptRecTPSCurrent)
                j = 1;
            else if (MainActivity.AppActivity.Document.GpsSettings.ReferenceTPS == XPAD.Survey.TTPSStakeoutReference.ptRecTPSCurrentAvgCoarse)
                j = 2;
            else
                j = 0;
            referenceTPSCheckBox = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.ReferenceTPSBoxAutoSave);
			referenceTPSCheckBox.Caption = parentActivity.Strings[Resource.String.ReferenceTPS];
			referenceTPSCheckBox.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
			referenceTPSCheckBox.ComboComponent.SetSpinner(referenceTPSCheckBox.Caption, str, j);

            // The compass limit uses a distance input with the document's unit and decimal digits.
            compassLimitEditBox = (MIRITIA.Components.UI.PanelDistanceInput)view.FindViewById(Resource.Id.CompassLimitAutoSave);
            compassLimitEditBox.Caption = parentActivity.Strings[Resource.String.CompassLimit];
            compassLimitEditBox.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
            compassLimitEditBox.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            compassLimitEditBox.EditComponent.MinValue = 0;
            compassLimitEditBox.EditComponent.CheckMinValue = true;
            // Together with the minimum above, this limits the value to the range 0 to 300.
            compassLimitEditBox.EditComponent.MaxValue = 300;
            compassLimitEditBox.EditComponent.CheckMaxValue = true;
            compassLimitEditBox.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.EditPoints));

            autoPositionOnStakeoutBox = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.AutoPositionOnStakeoutBoxAutoSave);
            autoPositionOnStakeoutBox.Caption = parentActivity.Strings[Resource.String.AutoPositionOnStakeout];
            // Without a TPS instrument there is no profile to read or write, so the auto-position
            // combo is shown only when one exists.
            if (MainActivity.AppActivity.TpsInstrument != null)
            {
                str = new string[3];
                str[0] = parentActivity.Strings[Resource.String.AutoPositionOnStakeoutNone];
                str[1] = parentActivity.Strings[Resource.String.FaceI];
                str[2] = parentActivity.Strings[Resource.String.FaceII];
                int k; 
                // None opens at 0 and VerticalAndHorizontal at 2; any other value opens at 1.
                // SaveData stores index 1 as Horizontal, so any third value comes back as
                // Horizontal after a save.
                if (MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.AutoPositionOnStakeout == MIRITIA.Instruments.TPS.TPSTurnToPoint.None)
                    k = 0;
                else if (MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.AutoPositionOnStakeout == MIRITIA.Instruments.TPS.TPSTurnToPoint.VerticalAndHorizontal)
                    k = 2;
                else
                    k = 1;
                autoPositionOnStakeoutBox.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
                autoPositionOnStakeoutBox.ComboComponent.SetSpinner(autoPositionOnStakeoutBox.Caption, str, k);
            }
            else
            {
                // Gone also frees the hidden combo's space in the layout; SaveData skips it under
                // the same null check.
                autoPositionOnStakeoutBox.Visibility = Android.Views.ViewStates.Gone;
            }

			// The values are cast back to float in SaveData, so a value loaded here and then saved
			// returns with float precision.
			distanceToleranceEditBox.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.DistanceTolerance;
			elevToleranceEditBox.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.ElevTolerance;
			vocalInfoEditBox.SwitchComponent.Checked = MainActivity.AppActivity.Document.GpsSettings.VocalInfo;
			confirmBeforeStoreEditBox.SwitchComponent.Checked = MainActivity.AppActivity.Document.GpsSettings.ConfirmBeforeStore;
            compassLimitEditBox.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.CompassLimit;

            return view;
        }

        /// <summary>
        /// Writes every input back to the shared document and instrument objects, and then persists
        /// them. It relies on OnCreateView having created the panels.
        /// </summary>
        public void SaveData()
        {
			MainActivity.AppActivity.Document.GpsSettings.DistanceTolerance = (float)distanceToleranceEditBox.EditComponent.Value;
            MainActivity.AppActivity.Document.GpsSettings.ElevTolerance = (float)elevToleranceEditBox.EditComponent.Value;
			MainActivity.AppActivity.Document.GpsSettings.VocalInfo = vocalInfoEditBox.SwitchComponent.Checked;
			MainActivity.AppActivity.Document.GpsSettings.ConfirmBeforeStore = confirmBeforeStoreEditBox.SwitchComponent.Checked;

			// This reverses the mapping used in OnCreateView: 0 is no option, 1 is current, and
			// any other position is coarse average.
			if (referenceGPSCheckBox.ComboComponent.SelectedItemPosition == 0)
				MainActivity.AppActivity.Document.GpsSettings.ReferenceGPS = XPAD.Survey.TGPSStakeoutReference.gprNoOption;
			else if (referenceGPSCheckBox.ComboComponent.SelectedItemPosition == 1)
                MainActivity.AppActivity.Document.GpsSettings.ReferenceGPS = XPAD.Survey.TGPSStakeoutReference.gprUseGpsCurrent;
			else
                MainActivity.AppActivity.Document.GpsSettings.ReferenceGPS = XPAD.Survey.TGPSStakeoutReference.gprUseGpsCurrentCoarseAverage;


			// An unrecognised ReferenceTPS value opened at index 0, so saving without changes
			// stores it as ptRecNoOption.
			if (referenceTPSCheckBox.ComboComponent.SelectedItemPosition == 0)
                MainActivity.AppActivity.Document.GpsSettings.ReferenceTPS = XPAD.Survey.TTPSStakeoutReference.ptRecNoOption;
			else if (referenceTPSCheckBox.ComboComponent.SelectedItemPosition == 1)
                MainActivity.AppActivity.Document.GpsSettings.ReferenceTPS = XPAD.Survey.TTPSStakeoutReference.ptRecTPSCurrent;
			else
                MainActivity.AppActivity.Document.GpsSettings.ReferenceTPS = XPAD.Survey.TTPSStakeoutReference.ptRecTPSCurrentAvgCoarse;

            MainActivity.AppActivity.Document.GpsSettings.CompassLimit = (float)compassLimitEditBox.EditComponent.Value;

            // This check matches the one in OnCreateView, so the combo is read only when it was
            // filled.
            if (MainActivity.AppActivity.TpsInstrument != null)
            {
                if (autoPositionOnStakeoutBox.ComboComponent.SelectedItemPosition == 0)
                    MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.AutoPositionOnStakeout = MIRITIA.Instruments.TPS.TPSTurnToPoint.None;
                else if (autoPositionOnStakeoutBox.ComboComponent.SelectedItemPosition == 1)
                    MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.AutoPositionOnStakeout = MIRITIA.Instruments.TPS.TPSTurnToPoint.Horizontal;
                else
                    MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.AutoPositionOnStakeout = MIRITIA.Instruments.TPS.TPSTurnToPoint.VerticalAndHorizontal;
            }

			// Runs only after all the values above have been written to the document, so it sees
			// the page's final state.
			MainActivity.AppActivity.Document.DocumentSettings.Save(MainActivity.AppActivity.Document.Session);
			// Save Active Profile
			if (MainActivity.AppActivity.TpsInstrument != null)
			{
				// A new InstrumentsProfiles object is created for each save; it receives the
				// profile whose AutoPositionOnStakeout was just set.
				XPAD.Instruments.InstrumentsProfiles ip = new XPAD.Instruments.InstrumentsProfiles();
				ip.UpdateActiveProfile(MainActivity.AppActivity.TpsInstrument.TPSProfile);
			}

        }
    }
}
