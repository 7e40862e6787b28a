/*
 * Builds a settings page for total-station surveying: angle and distance tolerances, electronic
 * bubble checks, forced averaging limits, point attributes, the action taken when the target is
 * lost, and the vertical angle type. OnCreateView inflates the layout and captions each panel from
 * the host activity's Strings array. It wires switches that show or hide their dependent inputs,
 * then loads current values from the document's GPS and document settings and, when an instrument
 * is present, from its TPS profile. SaveData copies the panels back into those objects, saves them
 * to the document session and refreshes the active instrument profile.
 */
using Android.Support.V4.App;
using Android.OS;
using Android.Views;

namespace XPAD.Settings
{
    /// <summary>
    /// Holds no state of its own apart from the panel references and the host activity. The
    /// persisted values all live in MainActivity.AppActivity's document and instrument profile.
    /// </summary>
    public class SettingsPageTPSSurvFragment : Fragment
    {
        /// <summary>
        /// Root of the inflated layout. It is assigned in OnCreateView and is null until then.
        /// </summary>
        public View view;

        /// <summary>
        /// Supplies the caption strings by index. It may come from the constructor or, as a
        /// fallback, from the host activity in OnCreateView.
        /// </summary>
        private SettingsActivity activity;
        private MIRITIA.Components.UI.PanelIntegerInput HATolerance;
        private MIRITIA.Components.UI.PanelIntegerInput VATolerance;
        private MIRITIA.Components.UI.PanelDistanceInput SDTolerance;
        private MIRITIA.Components.UI.PanelSwitchInput CheckEBubble;
        private MIRITIA.Components.UI.PanelDistanceInput EBubbleMaxErr;
        private MIRITIA.Components.UI.PanelSwitchInput AllowManualPtAtt;
        private MIRITIA.Components.UI.PanelSwitchInput MeasureAfterQuickCode;
        private MIRITIA.Components.UI.PanelComboInput VAngleType;
        private MIRITIA.Components.UI.PanelComboInput ActionOnLost;
        private MIRITIA.Components.UI.PanelSwitchInput ForceAverage;
        private MIRITIA.Components.UI.PanelDistanceInput AverageHMax;
        private MIRITIA.Components.UI.PanelDistanceInput AverageVMax;
        private MIRITIA.Components.UI.PanelSwitchInput Gisattributelineallpoints;

        /// <summary>
        /// Android re-creates fragments through a public parameterless constructor. In that case
        /// activity stays null until OnCreateView resolves it from the host.
        /// </summary>
        public SettingsPageTPSSurvFragment()
        {
        }

        /// <summary>
        /// Lets the caller pass the settings activity directly, so captions resolve even before the
        /// fragment is attached.
        /// </summary>
        public SettingsPageTPSSurvFragment(SettingsActivity ma)
        {
            activity = ma;
        }

        /// <summary>
        /// Must run before SaveData, because every panel field read there is assigned here. The
        /// lookups, captions and handlers are set up first, and stored values are applied after.
        /// Each caption index into activity.Strings has to match that array's layout.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.settings_slide_tps_survey, container, false);
            // Keeps a constructor-supplied activity and only falls back to the host Activity when
            // none was given. If the host is not a SettingsActivity, the cast gives null and the
            // caption lines below would throw.
            activity = activity ?? Activity as SettingsActivity;

            MIRITIA.Components.UI.PanelLabelInput LabelAverageParams = (MIRITIA.Components.UI.PanelLabelInput)view.FindViewById(Resource.Id.LabelAverageParams);
            LabelAverageParams.Caption = activity.Strings[0];

            MIRITIA.Components.UI.PanelLabelInput LabelStakeoutPlan = (MIRITIA.Components.UI.PanelLabelInput)view.FindViewById(Resource.Id.LabelStakeoutPlan);
            LabelStakeoutPlan.Caption = activity.Strings[1];

            MIRITIA.Components.UI.PanelLabelInput LabelElectronicBubble = (MIRITIA.Components.UI.PanelLabelInput)view.FindViewById(Resource.Id.LabelElectronicBubble);
            LabelElectronicBubble.Caption = activity.Strings[2];
            HATolerance = (MIRITIA.Components.UI.PanelIntegerInput)view.FindViewById(Resource.Id.HATolerance);
            HATolerance.Caption = activity.Strings[3];
            HATolerance.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.largeparameterwidth));
            VATolerance = (MIRITIA.Components.UI.PanelIntegerInput)view.FindViewById(Resource.Id.VATolerance);
            VATolerance.Caption = activity.Strings[4];
            VATolerance.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.largeparameterwidth));
            SDTolerance = (MIRITIA.Components.UI.PanelDistanceInput)view.FindViewById (Resource.Id.SDTolerance);
            SDTolerance.Caption = activity.Strings[5];
            // Distance inputs take their unit and decimal count from the document settings, so
            // values display in the document's units. The minimum of 0 with CheckMinValue on
            // rejects negative tolerances.
            SDTolerance.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
            SDTolerance.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            SDTolerance.EditComponent.MinValue = 0;
            SDTolerance.EditComponent.CheckMinValue = true;
            SDTolerance.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.largeparameterwidth));
            CheckEBubble = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.CheckEBubble);
            CheckEBubble.Caption = activity.Strings[6];
            // The handler refers to EBubbleMaxErr, which is assigned a few lines below. It works
            // because the lambda only reads the field when the switch value changes. Checked shows
            // the maximum-error input and unchecked removes it with Gone. Both branches leave the
            // separators visible.
            CheckEBubble.SwitchComponent.OnChangedValue += (sender,e) => {
                if(CheckEBubble.SwitchComponent.Checked)
                {
                    EBubbleMaxErr.Visibility = ViewStates.Visible;
                    EBubbleMaxErr.Separator_Visibility = ViewStates.Visible;
                    CheckEBubble.Separator_Visibility = ViewStates.Visible;
                }
                else
                {
                    EBubbleMaxErr.Visibility = ViewStates.Gone;
                    EBubbleMaxErr.Separator_Visibility = ViewStates.Visible;
                    CheckEBubble.Separator_Visibility = ViewStates.Visible;
                }
            };
            EBubbleMaxErr = (MIRITIA.Components.UI.PanelDistanceInput)view.FindViewById(Resource.Id.EBubbleMaxErr);
            EBubbleMaxErr.Caption = activity.Strings[7];
            EBubbleMaxErr.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.largeparameterwidth));
            EBubbleMaxErr.EditComponent.MinValue = 0;
            EBubbleMaxErr.EditComponent.CheckMinValue = true;
            EBubbleMaxErr.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;

            // The ForceAverage switch is found under the ClearRcvListOnLost resource id. Changing
            // either the layout id or this lookup breaks the binding.
            ForceAverage = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.ClearRcvListOnLost);
            ForceAverage.Caption = activity.Strings[12];
            // Shows both averaging limits only while forced averaging is on. AverageHMax and
            // AverageVMax are assigned just below, before any change can fire.
            ForceAverage.SwitchComponent.OnChangedValue += (sender, e) => {
                if (ForceAverage.SwitchComponent.Checked)
                {
                    AverageHMax.Visibility = ViewStates.Visible;
                    AverageVMax.Visibility = ViewStates.Visible;
                }
                else
                {
                    AverageHMax.Visibility = ViewStates.Gone;
                    AverageVMax.Visibility = ViewStates.Gone;
                }
            };
            AverageHMax = (MIRITIA.Components.UI.PanelDistanceInput)view.FindViewById(Resource.Id.AverageHMax);
            AverageHMax.Caption = activity.Strings[9];
            AverageHMax.EditComponent.MinValue = 0;
            AverageHMax.EditComponent.CheckMinValue = true;
            AverageHMax.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            AverageHMax.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
            AverageVMax = (MIRITIA.Components.UI.PanelDistanceInput)view.FindViewById(Resource.Id.AverageVMax);
            AverageVMax.Caption = activity.Strings[10];
            AverageVMax.EditComponent.MinValue = 0;
            AverageVMax.EditComponent.CheckMinValue = true;
            AverageVMax.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            // The vertical limit takes its decimal count from FramePrecisionDigits, while the
            // horizontal limit above uses DecimalDigits.
            AverageVMax.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.FramePrecisionDigits;
            AverageHMax.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.largeparameterwidth));
            AverageVMax.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.largeparameterwidth));
            AllowManualPtAtt = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.AllowManualPtAtt);
            AllowManualPtAtt.Caption = activity.Strings[8];
            MeasureAfterQuickCode = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.MeasureAfterQuickCode);
            MeasureAfterQuickCode.Caption = activity.Strings[11];
            Gisattributelineallpoints = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.Gisattributelineallpoints);
            Gisattributelineallpoints.Caption = activity.Strings[13];

            // When IsFeatureTen is true the GIS line-attribute switch is removed. The separator
            // under MeasureAfterQuickCode is hidden too, since that panel becomes the last of the
            // group.
            if (Surveying.LicenseManager.IsFeatureTen())
            {
                Gisattributelineallpoints.Visibility = ViewStates.Gone;
                MeasureAfterQuickCode.Separator_Visibility = ViewStates.Gone;
            }
            else
            {
                Gisattributelineallpoints.Visibility = ViewStates.Visible;
            }

            // Maps the instrument's ActionOnLost enum to a spinner index (Nothing 0, Stop_Task 1,
            // Autosearch 2, Power_off 3). Without an instrument, or with any other enum value, the
            // index stays 0.
            string[] options_2 = {activity.Strings[28], activity.Strings[29], activity.Strings[30], activity.Strings[31], activity.Strings[32]};
            int position_2 = 0;
            if (MainActivity.AppActivity.TpsInstrument != null)
            {
                if (MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.ActionOnLost == MIRITIA.Instruments.TPS.TPSActionOnLost.Nothing)
                    position_2 = 0;
                else if (MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.ActionOnLost == MIRITIA.Instruments.TPS.TPSActionOnLost.Stop_Task)
                    position_2 = 1;
                else if (MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.ActionOnLost == MIRITIA.Instruments.TPS.TPSActionOnLost.Autosearch)
                    position_2 = 2;
                else if (MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.ActionOnLost == MIRITIA.Instruments.TPS.TPSActionOnLost.Power_off)
                    position_2 = 3;
            }
            ActionOnLost = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.ActionOnLost);
            ActionOnLost.Caption = activity.Strings[14];
            ActionOnLost.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
            // The spinner uses the panel caption as its title and starts at position_2.
            ActionOnLost.ComboComponent.SetSpinner(ActionOnLost.Caption, options_2, position_2);

            // Stored tolerances are in radians and shown as integers. Dividing by π and
            // multiplying by 200 gives gons, and the extra 1000 gives thousandths. For example,
            // 0.001 rad gives 0.001 / 3.14159 × 200 × 1000 ≈ 63.66, which the int cast truncates
            // to 63.
            HATolerance.EditComponent.Value = (int)(MainActivity.AppActivity.Document.GpsSettings.TPSHATolerance / System.Math.PI * 200 * 1000);
            VATolerance.EditComponent.Value = (int)(MainActivity.AppActivity.Document.GpsSettings.TPSVATolerance / System.Math.PI * 200 * 1000);
            SDTolerance.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.TPSSDTolerance;
            // Reads CheckEBubble as a stored flag. SaveData does not write it back directly; it
            // writes SensorsMode instead.
            CheckEBubble.SwitchComponent.Checked = MainActivity.AppActivity.Document.GpsSettings.CheckEBubble;
            EBubbleMaxErr.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.EBubbleMaxErr;
            AllowManualPtAtt.SwitchComponent.Checked = MainActivity.AppActivity.Document.DocumentSettings.ConfigFile.AllowWithoutGPS;
            MeasureAfterQuickCode.SwitchComponent.Checked = MainActivity.AppActivity.Document.GpsSettings.MeasureAfterQuickCode;
            // Forced averaging is kept as the FORCE_DAM bit inside the Options flags, not as its
            // own setting.
            if(MainActivity.AppActivity.Document.GpsSettings.Options.HasFlag(XPAD.Survey.TSurveyOptions.FORCE_DAM) == true)
                ForceAverage.SwitchComponent.Checked = true;
            else
                ForceAverage.SwitchComponent.Checked = false;
            AverageHMax.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.AverageHMax;
            AverageVMax.EditComponent.Value = MainActivity.AppActivity.Document.GpsSettings.AverageVMax;
            Gisattributelineallpoints.SwitchComponent.Checked = MainActivity.AppActivity.Document.GpsSettings.GISAttributeLineAllPoints;

            // Zenital maps to index 0, and any other vertical angle type maps to 1. Without an
            // instrument the index stays 0.
            string[] options_1 = { activity.Strings[34], activity.Strings[35]};
            int position_1 = 0;
            if (MainActivity.AppActivity.TpsInstrument != null)
            {
                if (MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.VerticalAngle == MIRITIA.Instruments.TPS.TPSVerticalAngle.Zenital)
                {
                    position_1 = 0;
                }
                else
                {
                    position_1 = 1;
                }
            }
            VAngleType = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.VAngleType);
            // The vertical angle combo is set up only when position_1 reaches the looked-up
            // threshold. Otherwise it is hidden, and the ActionOnLost separator is shown because
            // that panel becomes the last of the group.
            if (position_1 >= Surveying.ResourceIds.GetInt(124322))
            {
                VAngleType.Caption = activity.Strings[36];
                VAngleType.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
                VAngleType.ComboComponent.SetSpinner(VAngleType.Caption, options_1, position_1);
            }
            else
            {
                ActionOnLost.Separator_Visibility = ViewStates.Visible;
                VAngleType.Visibility = ViewStates.Gone;
            }

            return view;
        }

        /// <summary>
        /// Writes the page back in a fixed order: document values first, then instrument settings
        /// when an instrument exists, then the FORCE_DAM flag and averaging limits, then both
        /// saves, then the profile refresh. It needs OnCreateView to have run first; otherwise the
        /// panel fields are null.
        /// </summary>
        public void SaveData()
        {
            // Turns the integer display value back into the stored angle, using three factors
            // looked up from ResourceIds.
            MainActivity.AppActivity.Document.GpsSettings.TPSHATolerance = HATolerance.EditComponent.Value / Surveying.ResourceIds.GetDouble(124342) * Surveying.ResourceIds.GetDouble(124350) / Surveying.ResourceIds.GetDouble(124358);
            MainActivity.AppActivity.Document.GpsSettings.TPSVATolerance = VATolerance.EditComponent.Value / Surveying.ResourceIds.GetDouble(124366) * Surveying.ResourceIds.GetDouble(124374) / Surveying.ResourceIds.GetDouble(124382);
            MainActivity.AppActivity.Document.GpsSettings.TPSSDTolerance = SDTolerance.EditComponent.Value;
            // The bubble switch is saved as a sensor mode: checked selects EBubbleGPSReceiver and
            // unchecked selects TiltedPoleGPSReceiver.
            if (CheckEBubble.SwitchComponent.Checked == true)
                MainActivity.AppActivity.Document.GpsSettings.SensorsMode = MIRITIA.Instruments.GPS.TCheckSensorsMode.EBubbleGPSReceiver;
            else
                MainActivity.AppActivity.Document.GpsSettings.SensorsMode = MIRITIA.Instruments.GPS.TCheckSensorsMode.TiltedPoleGPSReceiver;
            MainActivity.AppActivity.Document.GpsSettings.EBubbleMaxErr = (float)EBubbleMaxErr.EditComponent.Value;
            MainActivity.AppActivity.Document.DocumentSettings.ConfigFile.AllowWithoutGPS = AllowManualPtAtt.SwitchComponent.Checked;
            MainActivity.AppActivity.Document.GpsSettings.MeasureAfterQuickCode = MeasureAfterQuickCode.SwitchComponent.Checked;
            // Instrument settings are written only when an instrument is connected. Otherwise the
            // vertical angle and action-on-lost choices are dropped. The vertical angle combo is
            // read here even when it was hidden in OnCreateView.
            if (MainActivity.AppActivity.TpsInstrument != null)
            {
                if (VAngleType.ComboComponent.SelectedItemPosition == 0)
                    MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.VerticalAngle = MIRITIA.Instruments.TPS.TPSVerticalAngle.Zenital;
                else
                    MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.VerticalAngle = MIRITIA.Instruments.TPS.TPSVerticalAngle.Quota;

                // Reverses the load mapping. Positions 0 to 3 give Nothing, Stop_Task, Autosearch
                // and Power_off, and any other position falls back to Nothing.
                if (ActionOnLost.ComboComponent.SelectedItemPosition == 0)
                    MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.ActionOnLost = MIRITIA.Instruments.TPS.TPSActionOnLost.Nothing;
                else if(ActionOnLost.ComboComponent.SelectedItemPosition == 1)
                    MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.ActionOnLost = MIRITIA.Instruments.TPS.TPSActionOnLost.Stop_Task;
                else if (ActionOnLost.ComboComponent.SelectedItemPosition == 2)
                    MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.ActionOnLost = MIRITIA.Instruments.TPS.TPSActionOnLost.Autosearch;
                else if (ActionOnLost.ComboComponent.SelectedItemPosition == 3)
                    MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.ActionOnLost = MIRITIA.Instruments.TPS.TPSActionOnLost.Power_off;
                else
                    MainActivity.AppActivity.TpsInstrument.TPSProfile.TPSSettings.ActionOnLost = MIRITIA.Instruments.TPS.TPSActionOnLost.Nothing;
            }
            // Sets the FORCE_DAM bit with OR or clears it with AND NOT, leaving every other bit in
            // Options as it was. With Options holding FORCE_DAM plus one other flag, unchecking
            // removes only FORCE_DAM.
            if (ForceAverage.SwitchComponent.Checked == true)
                MainActivity.AppActivity.Document.GpsSettings.Options = MainActivity.AppActivity.Document.GpsSettings.Options | XPAD.Survey.TSurveyOptions.FORCE_DAM;
            else
                MainActivity.AppActivity.Document.GpsSettings.Options = MainActivity.AppActivity.Document.GpsSettings.Options & ~XPAD.Survey.TSurveyOptions.FORCE_DAM;
            MainActivity.AppActivity.Document.GpsSettings.AverageHMax = (float)AverageHMax.EditComponent.Value;
            MainActivity.AppActivity.Document.GpsSettings.AverageVMax = (float)AverageVMax.EditComponent.Value;
            MainActivity.AppActivity.Document.GpsSettings.GISAttributeLineAllPoints = Gisattributelineallpoints.SwitchComponent.Checked;

            // Both settings objects are saved to the same document session after all fields are
            // updated, so each save sees the new values.
            MainActivity.AppActivity.Document.GpsSettings.Save(MainActivity.AppActivity.Document.Session);
            MainActivity.AppActivity.Document.DocumentSettings.Save(MainActivity.AppActivity.Document.Session);

            // The TPS settings above only changed the in-memory profile. UpdateActiveProfile is
            // given that modified profile.
            if (MainActivity.AppActivity.TpsInstrument != null)
            {
                XPAD.Instruments.InstrumentsProfiles loadSwitchInstrumentsProfile = new XPAD.Instruments.InstrumentsProfiles();
                loadSwitchInstrumentsProfile.UpdateActiveProfile(MainActivity.AppActivity.TpsInstrument.TPSProfile);
            }
            
        }
    }
}
