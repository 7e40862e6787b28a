/*
 * Drives one page of the GPS base-start screen. The page edits the base ID, base name, antenna
 * height, whether raw data is logged, the logging rate and the log file name. Init reads starting
 * values from the activity's document and receiver profile into private fields. OnCreateView then
 * binds the panels, sets captions and limits, attaches handlers and calls LoadValues to copy the
 * fields into the controls. OnPause copies the controls back into the fields, so a later
 * LoadValues restores what the user typed. SelectedCode turns the combo position back into a
 * logging-rate code, mirroring the index mapping built in Init.
 */
using System;
using System.Collections;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Text;
using Android.Views;
using Android.Widget;

using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using XPAD.Instruments;

using Surveying;

namespace XPAD.Survey
{
    public partial class GPSStartBase_NameFragment : Android.Support.V4.App.Fragment
    {
        public View view;

        /// <summary>
        /// Hides Fragment.Activity with a typed reference set only by Init. OnCreateView treats
        /// null here as the sign that Init has not run yet, which is the case after the
        /// parameterless constructor.
        /// </summary>
        internal new GPSStartBase Activity;

        /// <summary>
        /// Document taken from the activity. It supplies the default base ID in active-survey mode
        /// and the distance units and height decimals for the antenna height input.
        /// </summary>
        CommandLineInvoker pDocument;
        
        internal MIRITIA.Components.UI.PanelLabelInput BaseIdLabelPanel;
        internal MIRITIA.Components.UI.PanelUpDownIntegerInput BaseIdNumberInput;
        internal MIRITIA.Components.UI.PanelTextInput BaseIdTextInput;
        TextView textViewNote_BaseID;
        internal PanelCodesInput CodesPanel;
        internal MIRITIA.Components.UI.PanelDistanceButtonInput AntennaHeightInput;
        internal MIRITIA.Components.UI.PanelSwitchInput LogDataSwitch;
        internal MIRITIA.Components.UI.PanelComboInput LoggingRateCombo;
        internal MIRITIA.Components.UI.PanelTextInput ExtraTextInput;
                
        /// <summary>
        /// Combo entries in rate order, fastest first. Positions must agree with the index mapping
        /// in Init and with the switch in SelectedCode.
        /// </summary>
        ArrayList logRateValuesItems;

        /// <summary>
        /// These fields hold the page's values while no view exists. Init sets them, OnPause
        /// refreshes them from the controls, and LoadValues writes them back.
        /// </summary>
        String baseId;
        String baseName;
        double antennaHeight;
        bool logData;
        String baseLogFileName;
        /// <summary>
        /// A position in the combo list as built for this receiver, not in the full nine-entry
        /// list, so it is already shifted for Zenith15.
        /// </summary>
        int logRateIndex;

        public GPSStartBase_NameFragment()
        { }

        public GPSStartBase_NameFragment(GPSStartBase activity)
        {
            Init(activity);
        }

        /// <summary>
        /// Every field is taken from the activity and receiver profile here, before any view
        /// exists: from the constructor that takes the activity or, after the parameterless one,
        /// from OnCreateView with the host activity.
        /// </summary>
        void Init(GPSStartBase activity)
        {
            Activity = activity;
            pDocument = Activity.Document;

            if (Activity.Mode == GPSStartBaseMode.ACTIVE_SURVEY)
            {
                baseId = pDocument.SurfaceStore.DefaultBaseId;
            }
            else
            {
                baseId = Activity.Receiver.GPSProfile.RTKSettings.BaseID;
            }
            baseName = "";
            antennaHeight = Activity.Receiver.GPSProfile.AntennaSettings.Height;
            logData = Activity.Receiver.GPSProfile.GPSSettings.LogDataPP;
            baseLogFileName = "";
            // Maps the stored rate to its full-list position, from 0 for 100 Hz to 8 for the
            // slowest rate. A rate not listed gets 5, the 1 Hz position. Example: Log5Hz gives 3.
            if (Activity.Receiver.GPSProfile.GPSSettings.LoggingRate == GPSLoggingRate.Log100Hz)
            {
                logRateIndex = 0;
            }
            else if (Activity.Receiver.GPSProfile.GPSSettings.LoggingRate == GPSLoggingRate.Log20Hz)
            {
                logRateIndex = 1;
            }
            else if (Activity.Receiver.GPSProfile.GPSSettings.LoggingRate == GPSLoggingRate.Log10Hz)
            {
                logRateIndex = 2;
            }
            else if (Activity.Receiver.GPSProfile.GPSSettings.LoggingRate == GPSLoggingRate.Log5Hz)
            {
                logRateIndex = 3;
            }
            else if (Activity.Receiver.GPSProfile.GPSSettings.LoggingRate == GPSLoggingRate.Log2Hz)
            {
                logRateIndex = 4;
            }
            else if (Activity.Receiver.GPSProfile.GPSSettings.LoggingRate == GPSLoggingRate.Log1Hz)
            {
                logRateIndex = 5;
            }
            else if (Activity.Receiver.GPSProfile.GPSSettings.LoggingRate == GPSLoggingRate.Log05Hz)
            {
                logRateIndex = 6;
            }
            else if (Activity.Receiver.GPSProfile.GPSSettings.LoggingRate == GPSLoggingRate.Log02Hz)
            {
                logRateIndex = 7;
            }
            else if (Activity.Receiver.GPSProfile.GPSSettings.LoggingRate == GPSLoggingRate.Log01Hz)
            {
                logRateIndex = 8;
            }
            else
            {
                logRateIndex = 5;
            }
            if (((InstrumentProfile)Activity.Receiver.GPSProfile).IDInstrument == InstrumentsProfiles.ID_GPS_ZALNOLIX_ZENITH15)
            {
                // For the Zenith15 device the combo omits the 100 Hz and 20 Hz entries, so the
                // full-list index shifts down by two. Example: 10 Hz is full index 2 and becomes
                // combo index 0. A stored rate of 100 Hz or 20 Hz gives -2 or -1, which falls back
                // to combo index 3, the 1 Hz entry in the short list.
                logRateIndex = logRateIndex - 2;
                if (logRateIndex < 0)
                {
                    logRateIndex = 3;
                }
            }

            // Built in the same order as the indexes above. Leaving out the first two entries for
            // Zenith15 is what makes the shift by two match.
            logRateValuesItems = new ArrayList();
            if (((InstrumentProfile)Activity.Receiver.GPSProfile).IDInstrument != InstrumentsProfiles.ID_GPS_ZALNOLIX_ZENITH15)
            {
                logRateValuesItems.Add("100 Hz");
                logRateValuesItems.Add("20 Hz");
            }
            logRateValuesItems.Add("10 Hz");
            // The six slower rates take their labels from localized strings and fill full-list
            // positions 3 to 8.
            logRateValuesItems.Add(Activity.LocalizedStrings[ResourceIds.GetInt(260437)]);
            logRateValuesItems.Add(Activity.LocalizedStrings[ResourceIds.GetInt(260441)]);
            logRateValuesItems.Add(Activity.LocalizedStrings[ResourceIds.GetInt(260445)]);
            logRateValuesItems.Add(Activity.LocalizedStrings[ResourceIds.GetInt(260449)]);
            logRateValuesItems.Add(Activity.LocalizedStrings[ResourceIds.GetInt(260453)]);
            logRateValuesItems.Add(Activity.LocalizedStrings[ResourceIds.GetInt(260457)]);
        }

        /// <summary>
        /// Reads every control back into the cached fields, so OnCreateView must already have bound
        /// the panels. When the text base ID input is hidden, the integer input's value is stored
        /// as a string.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            if (BaseIdTextInput.Visibility == ViewStates.Visible)
            {
                baseId = ((TextView)BaseIdTextInput.EditComponent).Text;
            }
            else
            {
                baseId = ((MIRITIA.Components.UI.IntegerEdit)BaseIdNumberInput.EditComponent).Value.ToString();
            }

            baseName = ((TextView)CodesPanel.EditComponent).Text;
            antennaHeight = ((MIRITIA.Components.UI.DoubleEdit)AntennaHeightInput.EditComponent).Value;
            logData = ((MIRITIA.Components.UI.SwitchButtonBase)LogDataSwitch.SwitchComponent).Checked;
            baseLogFileName = ((TextView)ExtraTextInput.EditComponent).Text;
            logRateIndex = LoggingRateCombo.ComboComponent.SelectedItemPosition;
        }

        /// <summary>
        /// Init runs here only when no constructor supplied the activity; in that case the host
        /// activity is cast to GPSStartBase. The order is bind views, set captions and limits,
        /// attach handlers, load values, then start the activity's delay timer.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (Activity == null)
                Init((GPSStartBase)base.Activity);
            view = inflater.Inflate(Resource.Layout.laygp_gpsstart_base_fragment, container, false);

            BaseIdLabelPanel = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(Resource.Id.panelLabelInput_BaseID);
            BaseIdNumberInput = view.FindViewById<MIRITIA.Components.UI.PanelUpDownIntegerInput>(Resource.Id.panelUpDownIntegerInput_BaseRadio);
            BaseIdTextInput = view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.panelTextInput_BaseID);
            textViewNote_BaseID = view.FindViewById<TextView>(Resource.Id.textViewNote_BaseID);
            CodesPanel = view.FindViewById<PanelCodesInput>(Resource.Id.panelCodesInput_Basename);
            AntennaHeightInput = view.FindViewById<MIRITIA.Components.UI.PanelDistanceButtonInput>(Resource.Id.panelUpDownDoubleInput_AntennaHeight);
            LogDataSwitch = view.FindViewById<MIRITIA.Components.UI.PanelSwitchInput>(Resource.Id.switchInput_UseBasePPLogFile);
            LoggingRateCombo = view.FindViewById<MIRITIA.Components.UI.PanelComboInput>(Resource.Id.panelComboInput_GPSLoggingRate);
            ExtraTextInput = view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.panelTextInput_BaseLogFileName);

            BaseIdLabelPanel.Caption = Activity.LocalizedStrings[ResourceIds.GetInt(260117)];
            BaseIdNumberInput.Caption = Activity.LocalizedStrings[ResourceIds.GetInt(260121)];
            BaseIdTextInput.Caption = Activity.LocalizedStrings[ResourceIds.GetInt(260125)];
            CodesPanel.Caption = Activity.LocalizedStrings[ResourceIds.GetInt(260129)];
            AntennaHeightInput.Caption = Activity.LocalizedStrings[ResourceIds.GetInt(260133)];
            LogDataSwitch.Caption = Activity.LocalizedStrings[ResourceIds.GetInt(260137)];
            LoggingRateCombo.Caption = Activity.LocalizedStrings[ResourceIds.GetInt(260141)];
            ExtraTextInput.Caption = Activity.LocalizedStrings[ResourceIds.GetInt(260145)];

            ((MIRITIA.Components.UI.IntegerEdit)BaseIdNumberInput.EditComponent).CheckMinValue = true;
            ((MIRITIA.Components.UI.IntegerEdit)BaseIdNumberInput.EditComponent).CheckMaxValue = true;
			// Caps the base ID text at the same length that the AfterTextChanged handler pads to.
			BaseIdTextInput.EditComponent.SetLenght(GPSBaseConst.BASE_ID_LENGHT);
			((MIRITIA.Components.UI.DistanceEdit)AntennaHeightInput.EditComponent).DistanceType = pDocument.LineStore.DistanceUnits2.DistanceType;
			((MIRITIA.Components.UI.DoubleEdit)AntennaHeightInput.EditComponent).DecDigits = (int)pDocument.LineStore.Precision.HeightDecimals;
            // The edit button opens a height calculator instead of editing in place.
            AntennaHeightInput.EditComponent.OnEditButtonClick += panelUpDownDoubleInput_AntennaHeight_OnEditButtonClick;
            ((TextView)BaseIdTextInput.EditComponent).AfterTextChanged += panelTextInput_RadioBaseID_AfterTextChanged;
            ((MIRITIA.Components.UI.SwitchButtonBase)LogDataSwitch.SwitchComponent).OnChangedValue += switchInput_LogData_OnChangedValue;

            // The handlers are attached before this call, so the base ID text that LoadValues
            // writes also goes through the padding handler.
            LoadValues();

            Activity.StartDelayTimer();

            return view;
        }

        void panelUpDownDoubleInput_AntennaHeight_OnEditButtonClick(object sender, EventArgs e)
        {
			Intent intent = new Intent(Activity, typeof(dlgCalcHeightGPSBase));
            // Passes the current height under "height". The result is returned to the activity
            // under its EditRequestCode and is not handled in this fragment.
            intent.PutExtra("height", ((MIRITIA.Components.UI.DoubleEdit)AntennaHeightInput.EditComponent).Value);
            Activity.StartActivityForResult(intent, (int)Activity.EditRequestCode);
        }

        internal void LoadValues()
        {
            // Sets base ID input visibility, limits and note first, so the values below land in an
            // already configured panel.
            controlPanelRadioBaseID();

            if (Activity.Mode == GPSStartBaseMode.ACTIVE_SURVEY)
            {
                // In active-survey mode an empty default base ID leaves both base ID inputs as
                // they are. Outside that mode the inputs are always overwritten, even with an
                // empty string.
                if (baseId.Length > 0)
                {
                    ((MIRITIA.Components.UI.IntegerEdit)BaseIdNumberInput.EditComponent).Value = MIRITIA.Core.Common.StringToInt(baseId);
                    ((TextView)BaseIdTextInput.EditComponent).Text = baseId;
                }
            }
            else
            {
                ((MIRITIA.Components.UI.IntegerEdit)BaseIdNumberInput.EditComponent).Value = MIRITIA.Core.Common.StringToInt(baseId);
                ((TextView)BaseIdTextInput.EditComponent).Text = baseId;
            }
            ((MIRITIA.Components.UI.DoubleEdit)AntennaHeightInput.EditComponent).Value = antennaHeight;
            ((MIRITIA.Components.UI.SwitchButtonBase)LogDataSwitch.SwitchComponent).Checked = logData;
            ((TextView)ExtraTextInput.EditComponent).Text = baseLogFileName;
            // Uses logRateIndex as a position in logRateValuesItems, which is why Init adjusts it
            // for the shorter Zenith15 list.
            LoggingRateCombo.ComboComponent.SetSpinner(LoggingRateCombo.Caption, logRateValuesItems, logRateIndex);

            // Applies the loaded switch state to the rate combo and file name fields.
            setVisibilityLogFile();

            // For Prexiso GNSS and the Zenith25 and Zenith35 series, the log switch is hidden and
            // the file name gets a length limit. Prexiso and Zenith35 share one limit and Zenith25
            // has another. The hidden switch's checked state still controls, through the call
            // above, whether the rate and file name fields are visible.
            if (((InstrumentProfile)Activity.Receiver.GPSProfile).IDInstrument == InstrumentsProfiles.ID_GPS_PREXISO_GNSS
                || InstrumentsProfiles.IsZenith25Series(((InstrumentProfile)Activity.Receiver.GPSProfile).IDInstrument)
				|| InstrumentsProfiles.IsZenith35Series(((InstrumentProfile)Activity.Receiver.GPSProfile).IDInstrument))
            {
                LogDataSwitch.Visibility = ViewStates.Gone;
                if (((InstrumentProfile)Activity.Receiver.GPSProfile).IDInstrument == InstrumentsProfiles.ID_GPS_PREXISO_GNSS || InstrumentsProfiles.IsZenith35Series(((InstrumentProfile)Activity.Receiver.GPSProfile).IDInstrument))
                {
                    ExtraTextInput.EditComponent.SetLenght(GPSBaseConst.PREXISO_BASE_FILE_NAME_LENGHT);
                }
                else if (InstrumentsProfiles.IsZenith25Series(((InstrumentProfile)Activity.Receiver.GPSProfile).IDInstrument))
                {
                    ExtraTextInput.EditComponent.SetLenght(GPSBaseConst.ZENITH25_BASE_FILE_NAME_LENGHT);
                }
            }

            return;
        }

        /// <summary>
        /// Left-pads the base ID with the pad character up to the fixed length. Text that is
        /// already that long or longer is unchanged, because PadLeft never shortens. The handler
        /// detaches itself while it assigns Text, since the assignment would otherwise raise
        /// AfterTextChanged again and call this handler recursively.
        /// </summary>
        void panelTextInput_RadioBaseID_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            ((TextView)BaseIdTextInput.EditComponent).AfterTextChanged -= panelTextInput_RadioBaseID_AfterTextChanged;
            ((TextView)BaseIdTextInput.EditComponent).Text = ((TextView)BaseIdTextInput.EditComponent).Text.PadLeft(GPSBaseConst.BASE_ID_LENGHT, GPSBaseConst.BASE_ID_PAD_CHARACTER);
            ((TextView)BaseIdTextInput.EditComponent).AfterTextChanged += panelTextInput_RadioBaseID_AfterTextChanged;
        }

        /// <summary>
        /// Chooses how the base ID is entered from the RTK message type. For CMR+, RTCM2 and RTCM3
        /// or RTCM3MSM, the text input is shown, the integer input is hidden with its min and max
        /// set, and the note shows the ID range for that format. For None or the proprietary type,
        /// both inputs are hidden and the note shows a localized message. Any other type leaves the
        /// panels as they are.
        /// </summary>
        void controlPanelRadioBaseID()
        {
            if ((Activity.Receiver.GPSProfile.RTKSettings.MessageType == RTKMessageType.CMRPLUS)
                || (Activity.Receiver.GPSProfile.RTKSettings.MessageType == RTKMessageType.CMRPLUS)
                || (Activity.Receiver.GPSProfile.RTKSettings.MessageType == RTKMessageType.CMRPLUS))
            {
                BaseIdTextInput.Visibility = ViewStates.Visible;
                BaseIdNumberInput.Visibility = ViewStates.Gone;
                ((MIRITIA.Components.UI.IntegerEdit)BaseIdNumberInput.EditComponent).MinValue = GPSBaseConst.CHECK_MIN_VALUE;
                ((MIRITIA.Components.UI.IntegerEdit)BaseIdNumberInput.EditComponent).MaxValue = GPSBaseConst.CHECK_MAX_VALUE;
                textViewNote_BaseID.Text = "0...99999";
            }
            else if ((Activity.Receiver.GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM2))
            {
                BaseIdTextInput.Visibility = ViewStates.Visible;
                BaseIdNumberInput.Visibility = ViewStates.Gone;
                ((MIRITIA.Components.UI.IntegerEdit)BaseIdNumberInput.EditComponent).MinValue = GPSBaseConst.CHECK_MIN_VALUE;
                ((MIRITIA.Components.UI.IntegerEdit)BaseIdNumberInput.EditComponent).MaxValue = GPSBaseConst.CHECK_MAX_VALUE;
                textViewNote_BaseID.Text = "0...1024";
            }
            else if ((Activity.Receiver.GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM3)
                || (Activity.Receiver.GPSProfile.RTKSettings.MessageType == RTKMessageType.RTCM3MSM))
            {
                BaseIdTextInput.Visibility = ViewStates.Visible;
                BaseIdNumberInput.Visibility = ViewStates.Gone;
                ((MIRITIA.Components.UI.IntegerEdit)BaseIdNumberInput.EditComponent).MinValue = GPSBaseConst.CHECK_MIN_VALUE;
                ((MIRITIA.Components.UI.IntegerEdit)BaseIdNumberInput.EditComponent).MaxValue = GPSBaseConst.CHECK_MAX_VALUE;
                textViewNote_BaseID.Text = "0...4095";
            }
            else if ((Activity.Receiver.GPSProfile.RTKSettings.MessageType == RTKMessageType.None)
                || (Activity.Receiver.GPSProfile.RTKSettings.MessageType == RTKMessageType.AlrinorProprietary))
            {
                BaseIdTextInput.Visibility = ViewStates.Gone;
                BaseIdNumberInput.Visibility = ViewStates.Gone;
                textViewNote_BaseID.Text = Activity.LocalizedStrings[ResourceIds.GetInt(260249)];
            }
        }

        /// <summary>
        /// Keeps the rate combo and file name visibility in step each time the switch changes.
        /// </summary>
        void switchInput_LogData_OnChangedValue(object sender, EventArgs e)
        {
            setVisibilityLogFile();
        }

        /// <summary>
        /// The rate combo, file name input and switch separator are shown only while logging is
        /// switched on.
        /// </summary>
        void setVisibilityLogFile()
        {
            if (((MIRITIA.Components.UI.SwitchButtonBase)LogDataSwitch.SwitchComponent).Checked == true)
            {
                LoggingRateCombo.Visibility = ViewStates.Visible;
                ExtraTextInput.Visibility = ViewStates.Visible;
                ((MIRITIA.Components.UI.PanelInput)LogDataSwitch).Separator_Visibility = ViewStates.Visible;
            }
            else
            {
                LoggingRateCombo.Visibility = ViewStates.Gone;
                ExtraTextInput.Visibility = ViewStates.Gone;
                ((MIRITIA.Components.UI.PanelInput)LogDataSwitch).Separator_Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Reverses the mapping in Init. For Zenith15 two is added to the combo position to get the
        /// full-list index, so Zenith15 position 0 gives index 2, which is Log10Hz. Any index
        /// outside 0 to 8 gives Log1Hz, the same fallback Init uses.
        /// </summary>
        internal short SelectedCode
        {
            get
            {
                int index = LoggingRateCombo.ComboComponent.SelectedItemPosition;
                if (((InstrumentProfile)Activity.Receiver.GPSProfile).IDInstrument == InstrumentsProfiles.ID_GPS_ZALNOLIX_ZENITH15)
                {
                    index = index + 2;
                }
                switch (index)
                {
                    case 0:
                        return GPSLoggingRate.Log100Hz;
                    case 1:
                        return GPSLoggingRate.Log20Hz;
                    case 2:
                        return GPSLoggingRate.Log10Hz;
                    case 3:
                        return GPSLoggingRate.Log5Hz;
                    case 4:
                        return GPSLoggingRate.Log2Hz;
                    case 5:
                        return GPSLoggingRate.Log1Hz;
                    case 6:
                        return GPSLoggingRate.Log05Hz;
                    case 7:
                        return GPSLoggingRate.Log02Hz;
                    case 8:
                        return GPSLoggingRate.Log01Hz;
                    default:
                        return GPSLoggingRate.Log1Hz;
                }
            }
        }
    }
}
