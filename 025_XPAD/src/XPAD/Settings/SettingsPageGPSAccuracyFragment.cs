/*
 * Builds the GPS accuracy settings page as an Android support fragment and carries its values to
 * and from the shared document's GpsSettings. OnCreateView inflates the layout and looks up every
 * panel. It captions each one from the settings activity's Strings table and sets bounds, units
 * and decimal digits on the edit components. It wires switches and the sensor combo to show or
 * hide their dependent inputs, then fills every widget from
 * MainActivity.AppActivity.Document.GpsSettings. SaveData reads the widgets back into the same
 * GpsSettings object and persists it through the document session, so it needs OnCreateView to
 * have run first, because every panel field is assigned only there.
 */
using MIRITIA.Components.UI;
using MIRITIA.Instruments.GPS;
using XPAD.Survey;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using System.Collections;
using MIRITIA;
namespace XPAD.Settings
{
    /// <summary>
    /// The panel fields stay null until OnCreateView assigns them, and SaveData dereferences them
    /// without checks.
    /// </summary>
    public class SettingsPageGPSAccuracyFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Root of the inflated layout, kept in a public field and also returned from OnCreateView.
        /// </summary>
        public View view;
        /// <summary>
        /// Source of all captions, read as Strings[(int)TAppDictionaryDescriptions...] throughout
        /// OnCreateView.
        /// </summary>
        SettingsActivity MyActivity;
        private PanelSwitchInput switchFixedPosition;
        private PanelSwitchInput switchRMS;
        private PanelDistanceInput editHRMS;
        private PanelDistanceInput editVRMS;
        private PanelSwitchInput switchPDOP;
        private PanelDoubleInput editPDOP;
        private PanelSwitchInput switchSatellites;
        private PanelIntegerInput editSatellites;
        private PanelComboInput comboSensors;
        private PanelDistanceInput editLocalization;
        private PanelSwitchInput switchCheckLocalizationArea;
        private PanelSwitchInput switchLocAvaragingLocalization;
        private PanelDistanceInput editLocAvgHRMS;
        private PanelDistanceInput editLocAvgVRMS;

        /// <summary>
        /// Android recreates fragments through a public parameterless constructor, and in that case
        /// MyActivity stays null until OnCreateView resolves it.
        /// </summary>
        public SettingsPageGPSAccuracyFragment()
        {

        }
        /// <summary>
        /// MyActivity is set by this overload. OnCreateView reads its Strings table for every
        /// caption, so a fragment made with the parameterless constructor takes it from the hosting
        /// activity there.
        /// </summary>
        public SettingsPageGPSAccuracyFragment(SettingsActivity ma)
        {
            MyActivity = ma;
        }
        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            // Precondition: the hosting activity must be a SettingsActivity. Otherwise the cast
            // yields null and the first caption lookup below fails on MyActivity.
            if (MyActivity == null)
                MyActivity = Activity as SettingsActivity;
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            view = inflater.Inflate(Resource.Layout.XPad_SettingsGPSAuthuracyFragment, container, false);
            //Text
            PanelLabelInput txtTitle = (PanelLabelInput)view.FindViewById(Resource.Id.Settings_GPSAccurancy_txtTitle);
            txtTitle.Caption = MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracy];
            //Parámetro de Error
            switchFixedPosition = (PanelSwitchInput)view.FindViewById(Resource.Id.Settings_Check_Fixed);
            switchFixedPosition.Caption = MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracyAcceptedFixedPosition];
            switchRMS = (PanelSwitchInput)view.FindViewById(Resource.Id.Settings_GPSAccuracy_RMS);
            switchRMS.Caption = MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracyRMS];
            // The handler reads editHRMS and editVRMS when it runs, not when it is subscribed, so
            // it works even though those fields are assigned only after this line. Gone rather
            // than Invisible removes the hidden inputs from the layout so they take no space.
            switchRMS.SwitchComponent.OnChangedValue += (sender, e) =>
            {
                if (switchRMS.SwitchComponent.Checked)
                {
                    editHRMS.Visibility = ViewStates.Visible;
                    editVRMS.Visibility = ViewStates.Visible;
                }
                else
                {
                    editHRMS.Visibility = ViewStates.Gone;
                    editVRMS.Visibility = ViewStates.Gone;
                }
            };
            editHRMS = (PanelDistanceInput)view.FindViewById(Resource.Id.Settings_GPSAccuracy_HRMS);
            editHRMS.Caption = MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracyHRMS];
            // Lower bound 0.01 with its check switched on, so a zero or negative RMS threshold is
            // not accepted by the component. The distance unit and horizontal decimal digits come
            // from the document settings, so values display in the user's chosen units.
            editHRMS.EditComponent.MinValue = 0.01;
            editHRMS.EditComponent.CheckMinValue = true;
            editHRMS.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            editHRMS.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
            editVRMS = (PanelDistanceInput)view.FindViewById(Resource.Id.Settings_GPSAccuracy_VRMS);
            editVRMS.Caption = MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracyVRMS];
            editVRMS.EditComponent.MinValue = 0.01;
            editVRMS.EditComponent.CheckMinValue = true;
            editVRMS.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            // Vertical fields use VerticalDecimalDigits while horizontal ones use DecimalDigits,
            // so the two can show different precision.
            editVRMS.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.VerticalDecimalDigits;
            editHRMS.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.TapeBackX2Big));
            editVRMS.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.TapeBackX2Big));
            switchPDOP = (PanelSwitchInput)view.FindViewById(Resource.Id.Settings_GPSAccuracy_PDOP);
            switchPDOP.Caption = MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracyPDOP];
            // Toggles only the PDOP value input; same capture-at-run-time pattern as the RMS
            // switch.
            switchPDOP.SwitchComponent.OnChangedValue += (sender, e) =>
            {
                if (switchPDOP.SwitchComponent.Checked)
                {
                    editPDOP.Visibility = ViewStates.Visible;
                }
                else
                {
                    editPDOP.Visibility = ViewStates.Gone;
                }
            };
            editPDOP = (PanelDoubleInput)view.FindViewById(Resource.Id.Settings_GPSAccuracy_PDOPValue);
            editPDOP.Caption = MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracyPDOPValue];
            editPDOP.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.TapeBackExtraBigComp));
            // PDOP is a unitless double limited to 0.1 through 15, shown with three decimals.
            editPDOP.EditComponent.DecDigits = 3;
            editPDOP.EditComponent.MinValue = 0.1;
            editPDOP.EditComponent.MaxValue = 15;
            editPDOP.EditComponent.CheckMinValue = true;
            editPDOP.EditComponent.CheckMaxValue = true;
            switchSatellites = (PanelSwitchInput)view.FindViewById(Resource.Id.Settings_GPSAccuracy_Satellites);
            switchSatellites.Caption = MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracySatellites];
            // Shows the minimum-satellites input only while the satellite check is on.
            switchSatellites.SwitchComponent.OnChangedValue += (sender, e) =>
            {
                if (switchSatellites.SwitchComponent.Checked)
                {
                    editSatellites.Visibility = ViewStates.Visible;
                }
                else
                {
                    editSatellites.Visibility = ViewStates.Gone;
                }
            };
            editSatellites = (PanelIntegerInput)view.FindViewById(Resource.Id.Settings_GPSAccuracy_SatellitesValue);
            editSatellites.Caption = MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracySatellitesValue];
            editSatellites.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.TapeBackBigComp));
            // Range 1 through 20, which also keeps the later cast to short in SaveData well inside
            // its limits.
            editSatellites.EditComponent.MinValue = 1;
            editSatellites.EditComponent.MaxValue = 20;
            editSatellites.EditComponent.CheckMinValue = true;
            editSatellites.EditComponent.CheckMaxValue = true;
            // The order of these four captions is the contract with the position-to-mode mapping
            // both below and in SaveData: 0 High, 1 Medium, 2 Low, 3 None. Reordering the list
            // without changing both mappings would store the wrong mode.
            ArrayList arrayEncerrej = new ArrayList();
            arrayEncerrej.Add(MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracySensorsHigh]);
            arrayEncerrej.Add(MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracySensorsMedium]);
            arrayEncerrej.Add(MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracySensorsLow]);
            arrayEncerrej.Add(MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracySensorsNone]);
            comboSensors = (PanelComboInput)view.FindViewById(Resource.Id.Settings_GPSAccuracy_Sensors);
            comboSensors.Caption = MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracySensors];
            // The localization distance input is visible only for position 0, the High caption.
            // Positions 1 to 3 hide it.
            comboSensors.ComboComponent.ItemSelected += (sender, e) =>
            {
                if (e.Position == 0)
                {
                    editLocalization.Visibility = ViewStates.Visible;
                }
                else
                {
                    editLocalization.Visibility = ViewStates.Gone;
                }
            };
            // Every mode not matched below, including sensHigh and any other TCheckSensorsMode
            // value, falls through to position 0. For example, sensLowNoLocal gives position 2,
            // and None gives position 3.
            int itemSelected = 0;
            if (MainActivity.AppActivity.Document.GpsSettings.SensorsMode == TCheckSensorsMode.sensMediumNoLocal)
            {
                itemSelected = 1;
            }
            else if (MainActivity.AppActivity.Document.GpsSettings.SensorsMode == TCheckSensorsMode.sensLowNoLocal)
            {
                itemSelected = 2;
            }
            else if (MainActivity.AppActivity.Document.GpsSettings.SensorsMode == TCheckSensorsMode.None)
            {
                itemSelected = 3;
            }
            // Unlike the RMS fields, no DecDigits is set here, so this input keeps whatever
            // default the component has.
            editLocalization = (PanelDistanceInput)view.FindViewById(Resource.Id.Settings_GPSAccuracy_Localization);
            editLocalization.Caption = MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracyLocalization];
            editLocalization.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.TapeBackX2Comp));
            editLocalization.EditComponent.MinValue = 0.01;
            editLocalization.EditComponent.CheckMinValue = true;
            editLocalization.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            switchCheckLocalizationArea = (PanelSwitchInput)view.FindViewById(Resource.Id.Settings_GPSAccuracy_CheckLocalization);
            switchCheckLocalizationArea.Caption = MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracyCheckLocalization];
            switchLocAvaragingLocalization = (PanelSwitchInput)view.FindViewById(Resource.Id.Settings_GPSAccuracy_CheckLocAvgLocalization);
            switchLocAvaragingLocalization.Caption = MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracyCheckLocAvgLocalization];
            // Shows the two area-averaging RMS limits only while the averaging switch is checked.
            switchLocAvaragingLocalization.SwitchComponent.OnChangedValue += (sender, e) =>
            {
                if (switchLocAvaragingLocalization.SwitchComponent.Checked)
                {
                    editLocAvgHRMS.Visibility = ViewStates.Visible;
                    editLocAvgVRMS.Visibility = ViewStates.Visible;
                }
                else
                {
                    editLocAvgHRMS.Visibility = ViewStates.Gone;
                    editLocAvgVRMS.Visibility = ViewStates.Gone;
                }
            };
            editLocAvgHRMS = (PanelDistanceInput)view.FindViewById(Resource.Id.Settings_GPSAccuracy_LocAvgHRMS);
            editLocAvgHRMS.Caption = MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracyLocAvgHRMS];
            editLocAvgHRMS.EditComponent.MinValue = 0.01;
            editLocAvgHRMS.EditComponent.CheckMinValue = true;
            editLocAvgHRMS.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            editLocAvgHRMS.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
            editLocAvgVRMS = (PanelDistanceInput)view.FindViewById(Resource.Id.Settings_GPSAccuracy_LocAvgVRMS);
            editLocAvgVRMS.Caption = MyActivity.Strings[(int)TAppDictionaryDescriptions.SettingsGPSAccuracyLocAvgVRMS];
            editLocAvgVRMS.EditComponent.MinValue = 0.01;
            editLocAvgVRMS.EditComponent.CheckMinValue = true;
            editLocAvgVRMS.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            editLocAvgVRMS.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.VerticalDecimalDigits;
            // The averaging fields use the regular-width tape drawable, while the accuracy RMS
            // fields above use the big one.
            editLocAvgHRMS.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.TapeBackX2Regular));
            editLocAvgVRMS.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.TapeBackX2Regular));

            //Fill fields
            //Parámetros de error
            switchFixedPosition.SwitchComponent.Checked = MainActivity.AppActivity.Document.GpsSettings.CheckFixedPosition;
            // Setting Checked here may raise the OnChangedValue handlers wired above. By this
            // point every dependent edit panel is assigned, so the handlers can safely set
            // visibility.
            switchRMS.SwitchComponent.Checked = MainActivity.AppActivity.Document.GpsSettings.CheckRMS;
            editHRMS.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.HRMSMax;
            editVRMS.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.VRMSMax;
            switchPDOP.SwitchComponent.Checked = MainActivity.AppActivity.Document.GpsSettings.CheckDOP;
            editPDOP.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.DOPMax;
            switchSatellites.SwitchComponent.Checked = MainActivity.AppActivity.Document.GpsSettings.CheckSatellites;
            editSatellites.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.SatellitesMin;
            editLocalization.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.EBubbleMaxErr;
            switchCheckLocalizationArea.SwitchComponent.Checked = MainActivity.AppActivity.Document.GpsSettings.CheckLocalizationArea;
            // Area averaging is one bit of the Options flags. The switch is on only when that bit
            // is set, whatever the other bits hold.
            switchLocAvaragingLocalization.SwitchComponent.Checked = (MainActivity.AppActivity.Document.GpsSettings.Options & TSurveyOptions.soAreaAveraging) == TSurveyOptions.soAreaAveraging;
            editLocAvgHRMS.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.AverageHMax;
            editLocAvgVRMS.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.AverageVMax;
            // The spinner is filled last, with the captions list and the position derived from
            // SensorsMode. Any resulting ItemSelected then finds editLocalization already
            // assigned.
            comboSensors.ComboComponent.SetSpinner(comboSensors.Caption, arrayEncerrej, itemSelected);
            return view;
        }
        /// <summary>
        /// Writes every widget back into the shared GpsSettings and then persists it. This must be
        /// called only after OnCreateView has built the view, since every panel field is
        /// dereferenced here.
        /// </summary>
        public void SaveData()
        {
            MainActivity.AppActivity.Document.GpsSettings.CheckFixedPosition = switchFixedPosition.SwitchComponent.Checked;
            MainActivity.AppActivity.Document.GpsSettings.CheckRMS = switchRMS.SwitchComponent.Checked;
            // Component values are narrowed to float for storage. A value such as 0.015 m keeps
            // only float precision.
            MainActivity.AppActivity.Document.GpsSettings.HRMSMax = (float)editHRMS.EditComponent.Value;
            MainActivity.AppActivity.Document.GpsSettings.VRMSMax = (float)editVRMS.EditComponent.Value;
            MainActivity.AppActivity.Document.GpsSettings.CheckDOP = switchPDOP.SwitchComponent.Checked;
            MainActivity.AppActivity.Document.GpsSettings.DOPMax = (float)editPDOP.EditComponent.Value;
            MainActivity.AppActivity.Document.GpsSettings.CheckSatellites = switchSatellites.SwitchComponent.Checked;
            // Truncating cast to short. The 1 to 20 bounds set on the component keep the value in
            // range.
            MainActivity.AppActivity.Document.GpsSettings.SatellitesMin = (short)editSatellites.EditComponent.Value;
            //Sensors
            if (comboSensors.ComboComponent.SelectedItemPosition == 0)
            {
                MainActivity.AppActivity.Document.GpsSettings.SensorsMode = TCheckSensorsMode.sensHigh;
            }
            else
                if (comboSensors.ComboComponent.SelectedItemPosition == 1)
            {
                MainActivity.AppActivity.Document.GpsSettings.SensorsMode = TCheckSensorsMode.sensMediumNoLocal;
            }
            else
                    if (comboSensors.ComboComponent.SelectedItemPosition == 2)
            {
                MainActivity.AppActivity.Document.GpsSettings.SensorsMode = TCheckSensorsMode.sensLowNoLocal;
            }
            else
                        if (comboSensors.ComboComponent.SelectedItemPosition == 3)
            {
                MainActivity.AppActivity.Document.GpsSettings.SensorsMode = TCheckSensorsMode.None;
            }
            //Localization
            MainActivity.AppActivity.Document.GpsSettings.EBubbleMaxErr = (float)editLocalization.EditComponent.Value;
            MainActivity.AppActivity.Document.GpsSettings.CheckLocalizationArea = switchCheckLocalizationArea.SwitchComponent.Checked;
            // Only the area-averaging bit is changed, and the other Options flags keep their
            // values. For example, with Options holding soAreaAveraging plus one other flag,
            // unchecking clears just soAreaAveraging through the AND with its complement.
            if (switchLocAvaragingLocalization.SwitchComponent.Checked)
            {
                MainActivity.AppActivity.Document.GpsSettings.Options |= TSurveyOptions.soAreaAveraging;
            }
            else
            {
                MainActivity.AppActivity.Document.GpsSettings.Options &= ~TSurveyOptions.soAreaAveraging;
            }
            // The averaging limits are saved even when their inputs are hidden by the switch.
            MainActivity.AppActivity.Document.GpsSettings.AverageHMax = (float)editLocAvgHRMS.EditComponent.Value;
            MainActivity.AppActivity.Document.GpsSettings.AverageVMax = (float)editLocAvgVRMS.EditComponent.Value;

            // Persists through the document session. Until this call, the assignments above change
            // only the in-memory GpsSettings.
            MainActivity.AppActivity.Document.GpsSettings.Save(MainActivity.AppActivity.Document.Session);
        }
    }
}
