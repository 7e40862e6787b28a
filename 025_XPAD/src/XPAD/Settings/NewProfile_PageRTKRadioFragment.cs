/*
 * Shows and edits the RTK radio settings of an instrument profile being created: radio mode,
 * channel spacing, radio power, radio channel or frequency list, differential data format and base
 * station ID. The host NewInstrumentProfile supplies the localized strings, the instrument id, the
 * current profile and the RTK page, whose device combo decides whether the extended radio panel
 * applies. OnCreateView finds and captions the controls, then calls FillRTKRadio, which on its
 * first run seeds the mLast* fields from the profile's RTKSettings and then builds every combo
 * from those fields. OnPause copies the on-screen choices back into the same fields, so a later
 * FillRTKRadio restores them. The properties RTKMessageType, RadioExtBaudRate and Frequences turn
 * the current selections back into profile values.
 */
using System;
using System.Collections;

using MIRITIA.Components.UI;

using MIRITIA.Instruments.GPS;
using XPAD.Instruments;

using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;


using MIRITIA.Core;
using MIRITIA.Instruments;
using System.Collections.Generic;

namespace XPAD.Settings
{
	public class NewProfile_PageRTKRadioFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Default list of 8 radio frequencies, separated by '|'. LoadChannels uses it for PREXISO
        /// when the stored list is empty or does not have exactly 8 entries.
        /// </summary>
        public const String PREXISO_RADIO_FREQLIST = "442.000|442.125|442.250|442.375|442.500|442.625|442.750|442.875";
        /// <summary>
        /// The 8 PREXISO frequencies followed by 8 more, 16 in all. LoadChannels uses it for
        /// Zenith35-series instruments when the stored list does not have exactly 16 entries.
        /// </summary>
        private const String EXT_RADIO_FREQLIST = PREXISO_RADIO_FREQLIST + "|443.000|443.125|443.250|443.375|443.500|443.625|443.750|443.875";

        /// <summary>
        /// Root view inflated in OnCreateView. Every control field below is looked up from it.
        /// </summary>
        public View view;
        /// <summary>
        /// Host wizard page. It provides the strings, the instrument id, the current profile and
        /// RtkPage, and it is cast to InstrumentProfileGPS for RTKSettings throughout.
        /// </summary>
        private NewInstrumentProfile m_newInstrumentProfile;
		/// <summary>
		/// Entries shown in cbChannels. These are either baud-rate choices, channel numbers, or
		/// frequency labels followed by one trailing cancel-operation entry. RadioExtBaudRate and
		/// OnItemSelected_cbChannels index into this list by spinner position.
		/// </summary>
		private ArrayList lstRadioChannels;
		/// <summary>
		/// Plain frequency strings such as "442.000", in the same order as the frequency labels in
		/// lstRadioChannels but without the trailing entry.
		/// </summary>
		private ArrayList lstRadioFreqs;
		private ArrayList lstDataFormat;
        /// <summary>
        /// True when the RTK page has the "eXtended" device selected. FillRTKRadio recomputes it on
        /// every call.
        /// </summary>
        private Boolean m_ExtendedRadioMode = false;
		private LinearLayout layExtRadio;
        private PanelLabelInput edtHeader;

	    public PanelComboInput cbRadioModes;
	    public PanelComboInput cbRadioSpacing;
	    public PanelSwitchInput swRadioPower;
	    public PanelComboInput cbChannels;
	    public PanelComboInput cbDataFormat;
	    public PanelSwitchInput swSetBaseID; 
	    public PanelUpDownIntegerInput edtBaseID;
	    public PanelTextInput edtBaseIDText;
		private TextView lblBaseID;

        /// <summary>
        /// Starts true so that the first FillRTKRadio call loads values from the current profile.
        /// That call sets it false, and later calls use the values kept in the fields below, which
        /// OnPause refreshes.
        /// </summary>
        private Boolean mLastExtendedRadioMode = true;
		private int mLastRadioMode;
		private int mLastRadioSpacing;
		private Boolean mLastRadioPower;
		private int mLastDataFormat;
        private int mLastRadioChannel;
        private Boolean mLastSetBaseID;
        /// <summary>
        /// Kept as text because it feeds both the text base ID editor and, through
        /// Common.StringToInt, the integer editor.
        /// </summary>
        private String mLastBaseID = InstrumentProfileGPS.GPS_BASE_ID_DEFAULT.ToString();
        /// <summary>
        /// Last '|'-separated frequency list taken from the profile or set by LoadChannels. It is
        /// passed back into LoadChannels when the channel combo is rebuilt.
        /// </summary>
        private String lstRadioFreqMessage = "";

		/// <summary>
		/// Parameterless constructor, used when Android re-creates the page: the lists are made as
		/// the other constructor makes them, and OnCreateView takes the profile editor from the
		/// host activity.
		/// </summary>
		public NewProfile_PageRTKRadioFragment () : this(null) { }

		/// <summary>
		/// Only stores the host and creates the three lists. No view exists yet, so all UI work
		/// waits for OnCreateView.
		/// </summary>
		public NewProfile_PageRTKRadioFragment (NewInstrumentProfile newInstrumentProfile)
		{
			this.m_newInstrumentProfile = newInstrumentProfile;

			lstRadioChannels = new ArrayList();
			lstRadioFreqs = new ArrayList();
			lstDataFormat = new ArrayList();
		}
			
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// When the page was built without a host, the activity it is attached to is used. The
			// cast throws if that activity is not a NewInstrumentProfile.
			m_newInstrumentProfile ??= (NewInstrumentProfile)Activity;
			view	= inflater.Inflate(Resource.Layout.view_settingsinstruments_profilenew_extradio, container, false);
		
			try {
				layExtRadio	    = view.FindViewById<LinearLayout>(Resource.Id.layExtRadio);
                edtHeader       = view.FindViewById<PanelLabelInput>(Resource.Id.edtInstrumentHeader);
                // The header caption comes from TabTitles rather than Strings, indexed with the
                // same StringId enumeration.
                edtHeader.Caption = m_newInstrumentProfile.TabTitles[(int)StringId.RK_InstrumentHeader]; 

                cbRadioModes    = view.FindViewById<PanelComboInput>(Resource.Id.cbRadioModes); 
                cbRadioModes.Caption = m_newInstrumentProfile.Strings[(int)StringId.RK_INSTRUMENT_RADIO_MODE]; 
                this.cbRadioModes.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
        
				cbRadioSpacing	= view.FindViewById<PanelComboInput>(Resource.Id.cbRadioSpacing); 
                cbRadioSpacing.Caption = m_newInstrumentProfile.Strings[(int)StringId.RK_INSTRUMENT_RADIO_SPACING]; 
				this.cbRadioSpacing.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
				
				swRadioPower	= view.FindViewById<PanelSwitchInput>(Resource.Id.swRadioPower); 
                swRadioPower.Caption = m_newInstrumentProfile.Strings[(int)StringId.RK_INSTRUMENT_RADIO_POWER]; 
        
				cbChannels	= view.FindViewById<PanelComboInput>(Resource.Id.cbChannels);
				cbChannels.Caption = m_newInstrumentProfile.Strings[(int)StringId.RK_INSTRUMENT_RADIO_FREQUENCIES];
				this.cbChannels.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
                // Channel selections are watched so that picking the trailing entry of a frequency
                // list opens the RadioFrequences editor.
                this.cbChannels.ComboComponent.ItemSelected += OnItemSelected_cbChannels;
				
                cbDataFormat = view.FindViewById<PanelComboInput>(Resource.Id.cbDataFormat);
                cbDataFormat.Caption = m_newInstrumentProfile.Strings[(int)StringId.RK_INSTRUMENT_DIFFERENTIAL_FORMAT]; 
                this.cbDataFormat.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
                // Data-format selections decide which base ID editor, text or integer, is visible,
                // along with its label and range.
                this.cbDataFormat.ComboComponent.ItemSelected += OnItemSelected_cbDataFormat;   
             
                swSetBaseID = view.FindViewById<PanelSwitchInput>(Resource.Id.swSetBaseID);
                swSetBaseID.Caption     = m_newInstrumentProfile.Strings[(int)StringId.RK_INSTRUMENT_BASE_ID];
                // Toggling the switch enables or disables both base ID editors and shows or hides
                // their label.
                swSetBaseID.SwitchComponent.OnChangedValue += OnChanged_BaseId;
				edtBaseID = view.FindViewById<PanelUpDownIntegerInput>(Resource.Id.edtBaseID); 
                edtBaseID.Caption = m_newInstrumentProfile.Strings[(int)StringId.RK_INSTRUMENT_BASE_ID_NUMBER];
                edtBaseIDText = view.FindViewById<PanelTextInput>(Resource.Id.edtBaseIDText);
                edtBaseIDText.Caption = m_newInstrumentProfile.Strings[(int)StringId.RK_INSTRUMENT_BASE_ID_NUMBER];
   
                // The text base ID editor is limited to GPS_BASE_ID_TEXT_MAX_CHARS characters and
                // starts with the default ID. The integer editor is set to enforce the min/max
                // values that OnItemSelected_cbDataFormat assigns later.
                edtBaseIDText.EditComponent.SetLenght(InstrumentProfileGPS.GPS_BASE_ID_TEXT_MAX_CHARS);
			    ((TextView)edtBaseIDText.EditComponent).Text = InstrumentProfileGPS.GPS_BASE_ID_DEFAULT.ToString();
				((IntegerEdit)edtBaseID.EditComponent).CheckMinValue = true;
				((IntegerEdit)edtBaseID.EditComponent).CheckMaxValue = true;
				lblBaseID = view.FindViewById<TextView>(Resource.Id.lblBaseID); 
				
				// FillRTKRadio touches every control found above, so it must run only after all
				// the lookups.
				FillRTKRadio();
                // Any exception thrown while finding or filling the controls is caught, and the
                // inflated view is still returned.
                cbRadioModes.RequestFocus();
			} catch(Exception) 
			{
			}

			// Returns the inflated layout, which is kept in the public view field.
			return view;
		}

        /// <summary>
        /// Saves the current on-screen choices into the mLast* fields. Since mLastExtendedRadioMode
        /// is already false by then, the next FillRTKRadio restores these values instead of
        /// reloading the profile.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            // Each value is a spinner position, not a profile value. For example, radio channel
            // position 2 is stored as 2 whatever that entry shows.
            mLastRadioMode = cbRadioModes.ComboComponent.SelectedItemPosition;
            mLastRadioSpacing = cbRadioSpacing.ComboComponent.SelectedItemPosition;
            mLastRadioPower = swRadioPower.SwitchComponent.Checked;
            mLastDataFormat = cbDataFormat.ComboComponent.SelectedItemPosition;
            mLastRadioChannel = cbChannels.ComboComponent.SelectedItemPosition;
            mLastSetBaseID = swSetBaseID.SwitchComponent.Checked;

            // The saved data-format position is compared with GPS_RTK_MESSAGE_TYPE_VALUE_STRING.
            // On a match the base ID is read from the text editor; otherwise it is read from the
            // integer editor and converted to a string.
            if (mLastDataFormat == InstrumentProfileGPS.GPS_RTK_MESSAGE_TYPE_VALUE_STRING)
            {
                mLastBaseID = ((TextView)edtBaseIDText.EditComponent).Text;
            }
            else
            {
                mLastBaseID = ((IntegerEdit)edtBaseID.EditComponent).Value.ToString();
            }
        }

		/// <summary>
		/// Builds the radio controls for the current instrument and RTK device. It first seeds the
		/// mLast* fields from the profile (first call only), then shows or hides the extended panel
		/// and fills it. Next it fills the data-format and channel combos by instrument family, and
		/// finally restores the base ID switch and editors. Each saved position is clamped to 0
		/// when it falls outside the list it selects from.
		/// </summary>
		public void FillRTKRadio ()
		{
			// Extended mode depends on the RTK page's device combo, so this page must be refilled
			// whenever that selection changes.
			m_ExtendedRadioMode = m_newInstrumentProfile.RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition == m_newInstrumentProfile.RtkPage.GetRTKDeviceItem("eXtended", m_newInstrumentProfile.RtkPage.DeviceNames);
           
            // Runs once per fragment instance. The profile values are converted to combo positions
            // here; afterwards the positions saved by OnPause are used instead.
            if (mLastExtendedRadioMode)
			{
                mLastExtendedRadioMode = false;

				mLastRadioMode = ((InstrumentProfileGPS)m_newInstrumentProfile.CurrentProfile).RTKSettings.RadioMode;
                mLastRadioSpacing = ((InstrumentProfileGPS)m_newInstrumentProfile.CurrentProfile).RTKSettings.RadioSpacing;
				// Any RadioPower greater than 0 turns the power switch on. Zero or a negative
				// value leaves it off.
				mLastRadioPower	= ((InstrumentProfileGPS)m_newInstrumentProfile.CurrentProfile).RTKSettings.RadioPower > 0;
                // The stored message type is turned into a position of the data-format list built
                // below, so this mapping must follow the same order as those lists.
                mLastDataFormat = RTKMessageTypeToMessageIndex(((InstrumentProfileGPS)m_newInstrumentProfile.CurrentProfile).RTKSettings.MessageType);
				
				// Digipack device: Zenith25-series instruments use RadioChannel directly as the
				// combo position. Other instruments subtract 45, so RadioChannel 46 selects
				// position 1.
				if (m_newInstrumentProfile.RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition == m_newInstrumentProfile.RtkPage.GetRTKDeviceItem("Digipack", m_newInstrumentProfile.RtkPage.DeviceNames)) 
				{
				    if (XPAD.Instruments.InstrumentsProfiles.IsZenith25Series(m_newInstrumentProfile.InstrumentId))
				    {
                        mLastRadioChannel = ((InstrumentProfileGPS)m_newInstrumentProfile.CurrentProfile).RTKSettings.RadioChannel;
                    }
                    else
                    {
                        // A result outside the channel list, for example 40 − 45 = −5, is reset to
                        // 0 by the clamp in LoadChannels.
                        mLastRadioChannel = ((InstrumentProfileGPS)m_newInstrumentProfile.CurrentProfile).RTKSettings.RadioChannel - 45;
                    }
				}
				else if (m_newInstrumentProfile.RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition == m_newInstrumentProfile.RtkPage.GetRTKDeviceItem("eXtended", m_newInstrumentProfile.RtkPage.DeviceNames))
				{
				    // For PREXISO and Zenith35, the channel position is looked up from
				    // RadioExtBaudRate within the list "No channel","0","1","2","3". A baud rate
				    // of 2 gives index 3; a value not in the list gives −1, which is clamped to 0
				    // later.
				    if (m_newInstrumentProfile.InstrumentId == InstrumentsProfiles.ID_GPS_PREXISO_GNSS || InstrumentsProfiles.IsZenith35Series(m_newInstrumentProfile.InstrumentId))
				    {
                        lstRadioChannels.Clear();
                        int mIdx = lstRadioChannels.Add("No channel");
                        int iIdx = lstRadioChannels.Add("0");
                        int oIdx = lstRadioChannels.Add("1");
                        lstRadioChannels.Add("2");
                        lstRadioChannels.Add("3");

                        mLastRadioChannel = lstRadioChannels.IndexOf(((InstrumentProfileGPS)m_newInstrumentProfile.CurrentProfile).RTKSettings.RadioExtBaudRate.ToString());

                    }
				    else if (XPAD.Instruments.InstrumentsProfiles.IsZenith25Series(m_newInstrumentProfile.InstrumentId))
				    {
				        mLastRadioChannel = ((InstrumentProfileGPS)m_newInstrumentProfile.CurrentProfile).RTKSettings.RadioChannel;
				    }
				    else
				    {
                        // Other instruments subtract 13001, so RadioChannel 13003 selects position
                        // 2.
                        mLastRadioChannel = ((InstrumentProfileGPS)m_newInstrumentProfile.CurrentProfile).RTKSettings.RadioChannel - 13001;
                    }
				}
                mLastSetBaseID = ((InstrumentProfileGPS)m_newInstrumentProfile.CurrentProfile).RTKSettings.UseBaseID;
                mLastBaseID    = ((InstrumentProfileGPS)m_newInstrumentProfile.CurrentProfile).RTKSettings.BaseID;
    
                // Kept for LoadChannels, which validates it and replaces it with a default list
                // when its entry count is wrong.
                lstRadioFreqMessage = ((InstrumentProfileGPS)m_newInstrumentProfile.CurrentProfile).RTKSettings.RadioFrequenceList;
            }

            // The extended panel holding radio mode, spacing and power is filled and shown only in
            // extended mode. Otherwise it is removed from the layout.
            if (m_ExtendedRadioMode)
            {
                GetExtendedRadioModeOptions();
                layExtRadio.Visibility = ViewStates.Visible;
            }
            else
                layExtRadio.Visibility = ViewStates.Gone;
                 
		    // PREXISO and Zenith35 share the data-format and channel handling below. PREXISO gets
		    // 6 formats and Zenith35 gets 4, and their order must match RTKMessageType and
		    // RTKMessageTypeToMessageIndex.
		    if (m_newInstrumentProfile.InstrumentId == InstrumentsProfiles.ID_GPS_PREXISO_GNSS || InstrumentsProfiles.IsZenith35Series(m_newInstrumentProfile.InstrumentId))
		    {
		        lstDataFormat.Clear();
		        if (m_newInstrumentProfile.InstrumentId == InstrumentsProfiles.ID_GPS_PREXISO_GNSS)
		        {
		            int a = lstDataFormat.Add("Prexiso L / 12");
		            lstDataFormat.Add("cmr+ 03 / 00");
                    int f = lstDataFormat.Add("rtcm3 1005 + 1077 + 1087 + 1097 + 1127");
                    int u = lstDataFormat.Add("rtcm 3 1005 + 1077 / 1087 / 1097 / 1127");
                    lstDataFormat.Add("rtcm2 3+18/19");
                    int a5 = lstDataFormat.Add("rtcm2 3+18/19 with 24");
                }
		        else
		        {
                    lstDataFormat.Add("Prexiso L / 12");
                    int b = lstDataFormat.Add("cmr+ 03 / 00");
                    lstDataFormat.Add("rtcm3 1005 + 1077 + 1087 + 1097 + 1127 + 1230");
                    int d = lstDataFormat.Add("rtcm 3 1005 + 1077 / 1087 / 1097 / 1127");
                }

                // A saved position beyond the list, such as 5 after switching to a 4-entry list,
                // falls back to the first format.
                if (mLastDataFormat < 0 || mLastDataFormat >= lstDataFormat.Count)
                {
                    mLastDataFormat = 0;
                }

                this.cbDataFormat.ComboComponent.SetSpinner(cbDataFormat.Caption, lstDataFormat, mLastDataFormat);

                // In extended mode the channel combo lists radio frequencies. Otherwise it lists
                // baud-rate choices, and RadioExtBaudRate parses the selected entry.
                if (m_ExtendedRadioMode)
                {
                    cbChannels.Caption = m_newInstrumentProfile.Strings[(int)StringId.RK_INSTRUMENT_RADIO_FREQUENCIES];
                    LoadChannels(lstRadioFreqMessage);
                }
                else
                {
                    cbChannels.Caption = m_newInstrumentProfile.Strings[(int)StringId.RK_INSTRUMENT_RADIO_BAUDRATE];
                    lstRadioChannels.Clear();
                    lstRadioChannels.Add("No channel");
                    lstRadioChannels.Add("0");
                    lstRadioChannels.Add("1");
                    lstRadioChannels.Add("2");
                    lstRadioChannels.Add("3");

                    // Resets an out-of-range or −1 position, such as a failed IndexOf lookup, to
                    // "No channel".
                    if (mLastRadioChannel < 0 || mLastRadioChannel >= lstRadioChannels.Count)
                    {
                        mLastRadioChannel = 0;
                    }

                    this.cbChannels.ComboComponent.SetSpinner(cbChannels.Caption, lstRadioChannels, mLastRadioChannel);
                }
	        }
	        else if (InstrumentsProfiles.IsZenith25Series(m_newInstrumentProfile.InstrumentId)) 
			{
				// Zenith25 has 4 formats, in the order that RTKMessageType maps as 0–3. It always
				// uses the radio channel list from LoadChannels.
				lstDataFormat.Clear();
				lstDataFormat.Add("Prexiso L / 12");
				lstDataFormat.Add("rtcm 3 1005 + 1077 / 1087 / 1097 / 1127");
                int zeiIdx = lstDataFormat.Add("rtcm2 3+18/19");
                int zfiIdx = lstDataFormat.Add("rtcm2 3+18/19+22");

                if (mLastDataFormat < 0 || mLastDataFormat >= lstDataFormat.Count)
                {
                    mLastDataFormat = 0;
                }

                this.cbDataFormat.ComboComponent.SetSpinner(cbDataFormat.Caption, lstDataFormat, mLastDataFormat);

                cbChannels.Caption = m_newInstrumentProfile.Strings[(int)StringId.RK_INSTRUMENT_RADIO_FREQUENCIES];
                // For Zenith25, LoadChannels ignores the frequency string and lists channels 0–9.
                LoadChannels(lstRadioFreqMessage);
			}

            // The base ID is restored from one string into both editors. The integer editor gets
            // Common.StringToInt of it, and only the integer editor is enabled here to follow the
            // switch.
            swSetBaseID.SwitchComponent.Checked = mLastSetBaseID;
            ((TextView)edtBaseIDText.EditComponent).Text = mLastBaseID;
            ((IntegerEdit)edtBaseID.EditComponent).Value = Common.StringToInt(mLastBaseID);
            ((TextEdit)edtBaseID.EditComponent).SetEnabled(swSetBaseID.SwitchComponent.Checked);

            // The label is visible only while the base ID switch is on, matching OnChanged_BaseId.
            if (swSetBaseID.SwitchComponent.Checked)
                lblBaseID.Visibility = ViewStates.Visible;
            else
                lblBaseID.Visibility = ViewStates.Gone;
		}

		//Advanced Radio Panel
        private void GetExtendedRadioModeOptions()
        {
            // Fills the radio-mode and spacing combos and sets the power switch. The mode list
            // depends on the instrument: 4 modes for PREXISO, 5 for Zenith35, 7 for
            // ID_GPS_ZALNOLIX_ZENITH35PRO, and 1 for Zenith25. Other instruments get an empty mode
            // list.
            ArrayList lstRadioModes = new ArrayList();
            ArrayList lstRadioSpacing = new ArrayList();

			// Both PREXISO and Zenith35 share the first three modes. The modes added after them
			// differ per instrument, so a stored RadioMode position can point at different modes
			// on each.
			if (m_newInstrumentProfile.InstrumentId == InstrumentsProfiles.ID_GPS_PREXISO_GNSS || InstrumentsProfiles.IsZenith35Series(m_newInstrumentProfile.InstrumentId))
			{
				int aIdx = lstRadioModes.Add(m_newInstrumentProfile.Strings[(int)StringId.RK_RADIO_EXT_MODE_DISABLED]);
				int bIdx = lstRadioModes.Add(m_newInstrumentProfile.Strings[(int)StringId.RK_RADIO_EXT_MODE_433_bps9600]);
				int cIdx = lstRadioModes.Add(m_newInstrumentProfile.Strings[(int)StringId.RK_RADIO_EXT_MODE_443]);

				if (m_newInstrumentProfile.InstrumentId == InstrumentsProfiles.ID_GPS_PREXISO_GNSS)
				{
					int cdIdx = lstRadioModes.Add(m_newInstrumentProfile.Strings[(int)StringId.RK_RADIO_EXT_MODE_460_bps9600]);
				}
				else if (InstrumentsProfiles.IsZenith35Series(m_newInstrumentProfile.InstrumentId))
				{
					int eIdx = lstRadioModes.Add(m_newInstrumentProfile.Strings[(int)StringId.RK_RADIO_EXT_MODE_433_bps19200]);
					int hIdx = lstRadioModes.Add(m_newInstrumentProfile.Strings[(int)StringId.RK_RADIO_EXT_MODE_460_bps19200]);
				}

				// The two UHF modes are added only for this single instrument id, after the
				// Zenith35-series modes.
				if (m_newInstrumentProfile.InstrumentId == InstrumentsProfiles.ID_GPS_ZALNOLIX_ZENITH35PRO)
				{
                    lstRadioModes.Add(m_newInstrumentProfile.Strings[(int)StringId.RK_RADIO_EXT_MODE_SE_10_UHF]); 
                    int GeIdx = lstRadioModes.Add(m_newInstrumentProfile.Strings[(int)StringId.RK_RADIO_EXT_MODE_GE_10_UHF]); 
                }

                // Spacing and power controls are hidden for the PREXISO/Zenith35 and Zenith25
                // families. For any other instrument they stay visible.
                this.cbRadioSpacing.Visibility = ViewStates.Gone;
                this.swRadioPower.Visibility = ViewStates.Gone;
			}
			else if (InstrumentsProfiles.IsZenith25Series(m_newInstrumentProfile.InstrumentId))
			{
				int jIdx = lstRadioModes.Add(m_newInstrumentProfile.Strings[(int)StringId.RK_RADIO_30_UHF]);

                this.cbRadioSpacing.Visibility = ViewStates.Gone;
                this.swRadioPower.Visibility = ViewStates.Gone;
			}

            // With an empty mode list (other instruments), any saved position is reset to 0.
            if (mLastRadioMode < 0 || mLastRadioMode >= lstRadioModes.Count)
			{
                mLastRadioMode = 0;
			}

			this.cbRadioModes.ComboComponent.SetSpinner(cbRadioModes.Caption, lstRadioModes, mLastRadioMode);

            // Spacing always has three entries: none, narrow and wide. A saved position of 3 or
            // more is reset to 0.
            lstRadioSpacing.Add(m_newInstrumentProfile.Strings[(int)StringId.RK_RTK_RADIO_NONE]);
			int kIdx = lstRadioSpacing.Add(m_newInstrumentProfile.Strings[(int)StringId.RK_RTK_RADIO_NARROW]);
            lstRadioSpacing.Add(m_newInstrumentProfile.Strings[(int)StringId.RK_RTK_RADIO_WIDE]);

            if (mLastRadioSpacing < 0 || mLastRadioSpacing >= lstRadioSpacing.Count)
			{
				mLastRadioSpacing = 0;
			}

			this.cbRadioSpacing.ComboComponent.SetSpinner(cbRadioSpacing.Caption, lstRadioSpacing, mLastRadioSpacing);

			// Restores the power switch from the profile or from OnPause, even when the switch is
			// hidden.
			swRadioPower.SwitchComponent.Checked = mLastRadioPower;
        }

		/// <summary>
		/// Rebuilds the channel combo. For PREXISO and Zenith35 it splits the '|'-separated
		/// frequency list into labelled entries and appends an entry that opens the frequency
		/// editor. For Zenith25 it lists channels 0–9. For any other instrument both lists stay
		/// empty and the combo is left untouched.
		/// </summary>
		public void LoadChannels(String lstRadioFreq)
		{
            // Both lists are cleared together so that frequency index i always matches channel
            // entry i.
            lstRadioChannels.Clear();
            lstRadioFreqs.Clear();

            if (m_newInstrumentProfile.InstrumentId == InstrumentsProfiles.ID_GPS_PREXISO_GNSS || InstrumentsProfiles.IsZenith35Series(m_newInstrumentProfile.InstrumentId))
			{
                // Remembers the list being loaded. It is overwritten below if a default list
                // replaces it.
                lstRadioFreqMessage = lstRadioFreq;
			    string[] temp = null;

			    // An empty string leaves temp null, which forces the default list below.
			    if (lstRadioFreq.Length != 0)
			        temp = lstRadioFreq.Split(new Char[] {'|'});

				if (InstrumentsProfiles.IsZenith35Series(m_newInstrumentProfile.InstrumentId)) 
				{
					// Zenith35 needs exactly 16 frequencies. A 10-entry list, for example, is
					// discarded and replaced by EXT_RADIO_FREQLIST.
					if (temp == null || temp.Length != 16) 
					{
						temp = EXT_RADIO_FREQLIST.Split(new Char[] {'|'});
						lstRadioFreqMessage = EXT_RADIO_FREQLIST;
					}
				} else if (temp == null || temp.Length != 8) 
				{
					// PREXISO needs exactly 8 frequencies, otherwise PREXISO_RADIO_FREQLIST is
					// used.
					temp = PREXISO_RADIO_FREQLIST.Split(new Char[] {'|'});
					lstRadioFreqMessage = PREXISO_RADIO_FREQLIST;
				}
				
				// Labels are numbered from 1. Entry "442.125" at index 1 is shown as "2) 442.125
				// MHz", while lstRadioFreqs keeps "442.125".
				for (int i = 0; i < temp.Length; i++) {
					lstRadioChannels.Add((i + 1).ToString() + ") " + temp[i] + " MHz");
					lstRadioFreqs.Add(temp[i]);
				}
				
				// The trailing entry is the one OnItemSelected_cbChannels reacts to by opening the
				// RadioFrequences editor.
				lstRadioChannels.Add(m_newInstrumentProfile.Strings[(int)StringId.RK_CANCEL_OPERATION]);

				// A saved position on the trailing entry is moved to the first frequency, so the
				// restored selection is never the entry that launches the editor.
				if (mLastRadioChannel == lstRadioChannels.Count - 1) 
					mLastRadioChannel = 0;
			}
            else if (InstrumentsProfiles.IsZenith25Series(m_newInstrumentProfile.InstrumentId))
            {
                // Zenith25 channels are the numbers 0 to 9. The list position equals the channel
                // number, which matches how FillRTKRadio takes RadioChannel directly as the
                // position.
                for (int i = 0; i < 10; i++)
                {
                    int pos = lstRadioChannels.Add(i.ToString());
                }
            }
				
            // Skips the spinner when nothing was added, as for instruments outside the handled
            // families.
            if (lstRadioChannels.Count > 0)
			{
			    if (mLastRadioChannel < 0 || mLastRadioChannel >= lstRadioChannels.Count)
			    {
			        mLastRadioChannel = 0;
			    }

			    this.cbChannels.ComboComponent.SetSpinner(cbChannels.Caption, lstRadioChannels, mLastRadioChannel);
            }
		}

		/// <summary>
		/// Opens the RadioFrequences editor when the trailing entry of the channel combo is chosen.
		/// This happens only for PREXISO and Zenith35 with the "eXtended" RTK device; any other
		/// selection does nothing here.
		/// </summary>
		private void OnItemSelected_cbChannels (System.Object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
		{
            if (m_newInstrumentProfile.InstrumentId == InstrumentsProfiles.ID_GPS_PREXISO_GNSS || InstrumentsProfiles.IsZenith35Series(m_newInstrumentProfile.InstrumentId))
            {
                if (m_newInstrumentProfile.RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition == m_newInstrumentProfile.RtkPage.GetRTKDeviceItem("eXtended", m_newInstrumentProfile.RtkPage.DeviceNames))
				{
				    // The trailing entry is always the last one, one past the frequencies. With 8
				    // frequencies that is position 8.
				    if (e.Position == lstRadioChannels.Count - 1)
				    {
                        Intent intentRadio = new Intent (this.Activity, typeof(RadioFrequences));
                        string freqs = "";
                        // Rejoins the current frequencies with '|', for example "442.000|442.125",
                        // in the same format that LoadChannels accepts.
                        for (int i = 0; i < lstRadioFreqs.Count; i++)
				        {
				            freqs += lstRadioFreqs[i];
				            if ( i < lstRadioFreqs.Count - 1)
                                freqs += "|";
				        }
		                intentRadio.PutExtra(RadioFrequences.PARAM_FREQ_LIST, freqs);
				        // The editor is started from the host activity with the host's
				        // RequestChannels code, so its result reaches the host activity's result
				        // callback rather than this fragment.
				        this.Activity.StartActivityForResult(intentRadio, m_newInstrumentProfile.RequestChannels);
				    }
				}
            }            
		}

        /// <summary>
        /// Updates the base ID editors to match the chosen data format. Depending on the position,
        /// either the free-text editor or the integer editor is shown, the integer range is usually
        /// set to 0–4095, and the label text is changed. Positions follow the per-instrument format
        /// lists built in FillRTKRadio.
        /// </summary>
        private void OnItemSelected_cbDataFormat (System.Object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            if (m_newInstrumentProfile.InstrumentId == InstrumentsProfiles.ID_GPS_PREXISO_GNSS)
            {
                // PREXISO positions 0 and 1 (the first two formats) use the text editor. Positions
                // 2–5 use the integer editor.
                if (e.Position == 0 || e.Position == 1)
                {
                    edtBaseIDText.Visibility = ViewStates.Visible;
                    edtBaseID.Visibility = ViewStates.Gone;
                    ((IntegerEdit)edtBaseID.EditComponent).MinValue = 0;
                    ((IntegerEdit)edtBaseID.EditComponent).MaxValue = 4095;
                    lblBaseID.Text = "Station ID";
                }
                else if (e.Position == 2)
                {
                    edtBaseIDText.Visibility = ViewStates.Gone;
                    edtBaseID.Visibility = ViewStates.Visible;
                    ((IntegerEdit)edtBaseID.EditComponent).MinValue = 0;
                    ((IntegerEdit)edtBaseID.EditComponent).MaxValue = 4095;
                    lblBaseID.Text = "Station ID";
                }
                else if (e.Position == 3)      
                {
                    edtBaseIDText.Visibility = ViewStates.Gone;
                    edtBaseID.Visibility = ViewStates.Visible;
                    // Position 3 changes the editor and label but leaves the integer editor's
                    // range as it was.
                    lblBaseID.Text = m_newInstrumentProfile.Strings[(int)StringId.RK_INSTRUMENT_BASE_ID_NUMBER];
                }
                else if (e.Position == 4 || e.Position == 5)
                { 
                    edtBaseIDText.Visibility = ViewStates.Gone;
                    edtBaseID.Visibility = ViewStates.Visible;
					((IntegerEdit)edtBaseID.EditComponent).MinValue = 0;
                    ((IntegerEdit)edtBaseID.EditComponent).MaxValue = 4095;
                    lblBaseID.Text = "Base ID";
                }
            }
            else if (InstrumentsProfiles.IsZenith35Series(m_newInstrumentProfile.InstrumentId))
            {
                // Zenith35: positions 0 and 1 use the text editor, and positions 2 and 3 use the
                // integer editor with range 0–4095.
                if (e.Position == 0 || e.Position == 1)
                {
                    edtBaseIDText.Visibility = ViewStates.Visible;
                    edtBaseID.Visibility = ViewStates.Gone;
                    ((IntegerEdit)edtBaseID.EditComponent).MinValue = 0;
                    ((IntegerEdit)edtBaseID.EditComponent).MaxValue = 4095;
                    lblBaseID.Text = "Station ID";
                }
                else if (e.Position == 2)
                {
                    edtBaseIDText.Visibility = ViewStates.Gone;
                    edtBaseID.Visibility = ViewStates.Visible;
                    ((IntegerEdit)edtBaseID.EditComponent).MinValue = 0;
                    ((IntegerEdit)edtBaseID.EditComponent).MaxValue = 4095;
                    lblBaseID.Text = "Station ID";
                }
                else if (e.Position == 3)      
                {
                    edtBaseIDText.Visibility = ViewStates.Gone;
                    edtBaseID.Visibility = ViewStates.Visible;
                    ((IntegerEdit)edtBaseID.EditComponent).MinValue = 0;
                    ((IntegerEdit)edtBaseID.EditComponent).MaxValue = 4095;
                    lblBaseID.Text = "Base ID";
                }
            }
            else if (InstrumentsProfiles.IsZenith25Series(m_newInstrumentProfile.InstrumentId))
            {
                // Zenith25: positions 0 and 1 use the text editor, and positions 2 and 3 use the
                // integer editor labelled "Base ID".
                if (e.Position == 0 || e.Position == 1)
                {
                    edtBaseIDText.Visibility = ViewStates.Visible;
                    edtBaseID.Visibility = ViewStates.Gone;
                    ((IntegerEdit)edtBaseID.EditComponent).MinValue = 0;
                    ((IntegerEdit)edtBaseID.EditComponent).MaxValue = 4095;
                    lblBaseID.Text = "Station ID";
                }
                else if (e.Position == 2 || e.Position == 3)
                {
                    edtBaseIDText.Visibility = ViewStates.Gone;
                    edtBaseID.Visibility = ViewStates.Visible;
                    ((IntegerEdit)edtBaseID.EditComponent).MinValue = 0;
                    ((IntegerEdit)edtBaseID.EditComponent).MaxValue = 4095;
                    lblBaseID.Text = "Base ID";
                }
            }
            
            ((TextEdit)edtBaseID.EditComponent).SetEnabled(swSetBaseID.SwitchComponent.Checked);
            // Whichever editor is now visible, both are enabled only while the base ID switch is
            // on.
            edtBaseIDText.EditComponent.SetEnabled(swSetBaseID.SwitchComponent.Checked);
        }

        /// <summary>
        /// Keeps both base ID editors and their label in step with the base ID switch each time its
        /// value changes.
        /// </summary>
        private void OnChanged_BaseId(object obj, EventArgs args)
        {
            ((TextEdit)edtBaseID.EditComponent).SetEnabled(swSetBaseID.SwitchComponent.Checked);
            edtBaseIDText.EditComponent.SetEnabled(swSetBaseID.SwitchComponent.Checked);

            if (swSetBaseID.SwitchComponent.Checked)
                lblBaseID.Visibility = ViewStates.Visible;
            else
                lblBaseID.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Maps the selected data-format position to a message type using the per-instrument list
        /// order from FillRTKRadio. For example, position 3 gives RTCM3MSM on PREXISO and
        /// rtcm2_st22 on Zenith25. Any unmapped position or other instrument falls back to
        /// AlrinorProprietary.
        /// </summary>
        public RTKMessageType RTKMessageType
		{
			get
			{
                // PREXISO positions 0–5 map one to one onto its six list entries.
                if (m_newInstrumentProfile.InstrumentId == InstrumentsProfiles.ID_GPS_PREXISO_GNSS)
                {
                    int msgTypeIndex = cbDataFormat.ComboComponent.SelectedItemPosition;

                    switch (msgTypeIndex)
                    {
                        case 0:
                            return RTKMessageType.AlrinorProprietary;
                        case 1:
                            return RTKMessageType.CMR;
                        case 2:
                            return RTKMessageType.RTCM3;
                        case 3:
                            return RTKMessageType.RTCM3MSM;
                        case 4:
                            return RTKMessageType.RTCM2;
                        case 5:
                            return RTKMessageType.rtcm2_st22;
                        // Covers −1 (no selection) and any position beyond the list.
                        default:
                            {
                                return RTKMessageType.AlrinorProprietary;
                            }
                    }
                }
                else if (InstrumentsProfiles.IsZenith35Series(m_newInstrumentProfile.InstrumentId))
                {
                    int msgTypeIndex = cbDataFormat.ComboComponent.SelectedItemPosition;

                    switch (msgTypeIndex)
                    {
                        case 0:
                            return RTKMessageType.AlrinorProprietary;
                        case 1:
                            return RTKMessageType.CMR;
                        case 2:
                            return RTKMessageType.RTCM3MSM;
                        case 3:
                            return RTKMessageType.rtcm3_GPS_GLO_SBAS_QZS;
                        default:
                            {
                                return RTKMessageType.AlrinorProprietary;
                            }
                    }
                }
                else if (InstrumentsProfiles.IsZenith25Series(m_newInstrumentProfile.InstrumentId))
                {
                    int msgTypeIndex = cbDataFormat.ComboComponent.SelectedItemPosition;

                    switch (msgTypeIndex)
                    {
                        case 0:
                            return RTKMessageType.AlrinorProprietary;
                        case 1:
                            return RTKMessageType.RTCM3MSM;
                        case 2:
                            return RTKMessageType.RTCM2;
                        case 3:
                            return RTKMessageType.rtcm2_st22;
                        default:
                            {
                                return RTKMessageType.AlrinorProprietary;
                            }
                    }
                }
                else
                {
                    // Instruments outside the three handled families always report
                    // AlrinorProprietary.
                    return RTKMessageType.AlrinorProprietary;
                }
            }
        }
          
		/**
		 * Returns RTKMessageType equals to Spinner
		 * @param	the RTK message enumeration value
		 * @return  the RTK message index of Spinner
		 */
		private int RTKMessageTypeToMessageIndex(RTKMessageType rtkMessageType)
		{
            // This is the inverse of the RTKMessageType property for each instrument family. Both
            // must change together with the list order in FillRTKRadio.
            if (m_newInstrumentProfile.InstrumentId == InstrumentsProfiles.ID_GPS_PREXISO_GNSS)
            {
                switch (rtkMessageType)
                {
                    case RTKMessageType.AlrinorProprietary:
                        return 0;
                    case RTKMessageType.CMR:
                        return 1;
                    case RTKMessageType.RTCM3:
                        return 2;
                    case RTKMessageType.RTCM3MSM:
                        return 3;
                    case RTKMessageType.RTCM2:
                        return 4;
                    case RTKMessageType.rtcm2_st22:
                        return 5;
                    // A message type not offered for this instrument, such as RTCM2 on Zenith35,
                    // selects position 0.
                    default:
                        return 0;           
                }
            }
            else if (InstrumentsProfiles.IsZenith35Series(m_newInstrumentProfile.InstrumentId))
            {
                switch (rtkMessageType)
                {
                    case RTKMessageType.AlrinorProprietary:
                        return 0;
                    case RTKMessageType.CMR:
                        return 1;
                    case RTKMessageType.RTCM3MSM:
                        return 2;
                    case RTKMessageType.rtcm3_GPS_GLO_SBAS_QZS:
                        return 3;
                    default:
                        return 0;           
                }
            }
            else if (InstrumentsProfiles.IsZenith25Series(m_newInstrumentProfile.InstrumentId))
            {
                switch (rtkMessageType)
                {
                    case RTKMessageType.AlrinorProprietary:
                        return 0;
                    case RTKMessageType.RTCM3MSM:
                        return 1;
                    case RTKMessageType.RTCM2:
                        return 2;
                    case RTKMessageType.rtcm2_st22:
                        return 3;
                    default:
                        return 0;           
                }
            }
            else
            {
                return 0;
            }
		}

		/// <summary>
		/// Outside extended mode, the selected baud-rate entry is parsed with Common.StringToInt,
		/// so entry "2" gives 2. In extended mode it always returns 448. The selected position
		/// indexes lstRadioChannels directly, so it must lie within that list.
		/// </summary>
		public int RadioExtBaudRate {
			get {
				return !m_ExtendedRadioMode ? Common.StringToInt((String)lstRadioChannels[cbChannels.ComboComponent.SelectedItemPosition]) : 448;
			}
		}

        /// <summary>
        /// Exposes the live frequency list that LoadChannels fills, not a copy, so it changes
        /// whenever LoadChannels runs.
        /// </summary>
        public ArrayList Frequences
        {
            get { return lstRadioFreqs; }
        }
	}
}
