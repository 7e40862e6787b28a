/*
 * Shows and edits the data-sending part of the monitor's TPS settings: two FTP servers, e-mail
 * notification, SMS notification and the session export options. The one-argument constructor
 * copies each value from activity.monitorSettings.TPSSettings into a private field. OnCreateView
 * inflates the layout, finds and captions the controls, then calls SetUIValues, which pushes those
 * fields into the controls and shows or hides the dependent inputs. OnPause copies the controls
 * back into the fields, so a later OnCreateView shows what was last entered. The switches re-run
 * their panel's visibility method, and the two test buttons pass the typed FTP credentials to
 * CheckFTP.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.Monitor
{
    /// <summary>
    /// Classe che gestisce la pagina del tab di invio dati di tps.
    /// </summary>
    public class MonitorTPSSettings_SendDataFragment : Android.Support.V4.App.Fragment
    {
        ///<summary>Indica l'oggetto predisposto a visualizzare la pagina nel formato dell'activity del tablet.</summary>
        public View view;
        /// <summary>
        /// Puntatore all'attività relativa al modulo monitor del tps in stazione
        /// </summary>
        MonitorTPSSettingsActivity activity;
        #region Dichiarazione di campi
        /// <summary>
        /// Control references are assigned only in OnCreateView, so they are null until the view
        /// has been created; OnPause and every status method read them.
        /// </summary>
        internal PanelLabelInput HeaderLabel;
        internal PanelTextButtonInput AttachFormatInput;
        internal PanelComboInput ExportTypeCombo;
        internal PanelUpDownIntegerInput LastSessionInput;
        internal PanelTextInput VdvFileNameInput;
        internal PanelLabelInput ExportLabel;
        internal PanelSwitchInput UseFtp1Switch;
        internal PanelTextInput Ftp1HostInput;
        internal PanelTextInput Ftp1UserInput;
        internal PanelPasswordInput Ftp1PasswordInput;
        internal Button TestFtp1Button;
        internal LinearLayout Ftp1Layout;
        internal PanelLabelInput Ftp2SectionLabel;
        internal PanelSwitchInput UseFtp2Switch;
        internal PanelTextInput Ftp2HostInput;
        internal PanelTextInput Ftp2UserInput;
        internal PanelPasswordInput Ftp2PasswordInput;
        internal Button TestFtp2Button;
        internal LinearLayout Ftp2Layout;
        internal PanelLabelInput EmailLabel;
        internal PanelSwitchInput NotifyEmailSwitch;
        internal PanelEmailInput SendToEmailInput;
        internal PanelSwitchInput AttachLogSwitch;
        internal PanelLabelInput SmsSectionLabel;
        internal PanelSwitchInput UseSmsSwitch;
        internal PanelTextInput SmsNumbersInput;
        /// <summary>
        /// Private copies of the settings, in the same order as the control groups above. The
        /// constructor loads them, SetUIValues writes them into the controls, and OnPause reads
        /// them back from the controls.
        /// </summary>
        bool _UseFTP1;
        string _FTP_Host1;
        string _FTP_UserID1;
        string _FTP_Psw1;
        bool _UseFTP2;
        string _FTP_Host2;
        string _FTP_UserID2;
        string _FTP_Psw2;
        bool _NotifyEmail;
        string _SendLogToEmail;
        bool _AttachLogToEmail;
        bool _UseSMS;
        string _SMSNumbers;
        /// <summary>
        /// The enum value doubles as the export-type spinner position: SetUIValues selects it as an
        /// index, and OnPause casts the selected position back to the enum.
        /// </summary>
        MIRITIA.Monitor.SessionExportType _SessionExportType;
        /// <summary>
        /// Kept as short to match TPSSettings.LastSessionNumberToExport, which the constructor
        /// reads into it.
        /// </summary>
        short _LastSessionExportedNumber;
        string _VDVFileName;
        #endregion
        #region Costruttori
        /// <summary>
        /// Inizializza un nuovo oggetto di classe form settings
        /// </summary>
        public MonitorTPSSettings_SendDataFragment() { }
        /// <summary>
        /// Inizializza un nuovo oggetto di classe form settings
        /// </summary>
        /// <param name="activity">Activity relativa al settings</param>
        public MonitorTPSSettings_SendDataFragment(MonitorTPSSettingsActivity activity) 
        {
            // The activity must be non-null because it is dereferenced at once. OnCreateView and
            // the handlers also use it, and only this constructor sets it.
            this.activity = activity;
            // Each setting is copied once here. Changes made in the controls go only into these
            // fields (through OnPause), not back into TPSSettings from this class.
            _UseFTP1 = this.activity.monitorSettings.TPSSettings.UseFTP1;
            _FTP_Host1 = this.activity.monitorSettings.TPSSettings.FTP1_Host;
            _FTP_UserID1 = this.activity.monitorSettings.TPSSettings.FTP1_UserID;
            _FTP_Psw1 = this.activity.monitorSettings.TPSSettings.FTP1_Psw;
            _UseFTP2 = this.activity.monitorSettings.TPSSettings.UseFTP2;
            _FTP_Host2 = this.activity.monitorSettings.TPSSettings.FTP2_Host;
            _FTP_UserID2 = this.activity.monitorSettings.TPSSettings.FTP2_UserID;
            _FTP_Psw2 = this.activity.monitorSettings.TPSSettings.FTP2_Psw;
            _NotifyEmail = this.activity.monitorSettings.TPSSettings.NotifyEmail;
            _SendLogToEmail = this.activity.monitorSettings.TPSSettings.SendLogToEmail;
            _AttachLogToEmail = this.activity.monitorSettings.TPSSettings.AttachLogToEmail;
            _UseSMS = this.activity.monitorSettings.TPSSettings.UseSMS;
            _SMSNumbers = this.activity.monitorSettings.TPSSettings.SMSNumbers;
            _SessionExportType = this.activity.monitorSettings.TPSSettings.SessionExportType;
            _LastSessionExportedNumber = this.activity.monitorSettings.TPSSettings.LastSessionNumberToExport;
            _VDVFileName = this.activity.monitorSettings.TPSSettings.VDVFileName;
        }
        #endregion
        #region Eventi

        /// <summary>Quando si chiude la pagina monitor settings</summary>
        public override void OnPause()
        {
            // Every control is read here, so OnPause assumes OnCreateView has already found all of
            // them.
            base.OnPause();
            // The switch state is read directly from the control rather than from the field, so
            // the fields always reflect what the user last saw.
            _UseFTP1 = UseFtp1Switch.SwitchComponent.Checked;
            _FTP_Host1 = Ftp1HostInput.EditComponent.Text;
            _FTP_UserID1 = Ftp1UserInput.EditComponent.Text;
            _FTP_Psw1 = Ftp1PasswordInput.EditComponent.Text;

            _UseFTP2 = UseFtp2Switch.SwitchComponent.Checked;
            _FTP_Host2 = Ftp2HostInput.EditComponent.Text;
            _FTP_UserID2 = Ftp2UserInput.EditComponent.Text;
            _FTP_Psw2 = Ftp2PasswordInput.EditComponent.Text;

            _NotifyEmail = NotifyEmailSwitch.SwitchComponent.Checked;
            _SendLogToEmail = SendToEmailInput.EditComponent.Text;
            _AttachLogToEmail = AttachLogSwitch.SwitchComponent.Checked;

            _UseSMS = UseSmsSwitch.SwitchComponent.Checked;
            _SMSNumbers = SmsNumbersInput.EditComponent.Text;

            // The selected position is cast straight to the enum, so the spinner entries built in
            // SetUIValues must sit at the indices equal to their enum values. For example,
            // position 1 becomes the enum member whose value is 1.
            _SessionExportType = (MIRITIA.Monitor.SessionExportType)ExportTypeCombo.ComboComponent.SelectedItemPosition;
            // This narrows the editor's value to short; in C#'s default unchecked context, a value
            // outside the short range would wrap. The Min/Max limits set in OnCreateView are what
            // keep the value in range.
            _LastSessionExportedNumber = (short)LastSessionInput.EditComponent.Value;
            _VDVFileName = VdvFileNameInput.EditComponent.Text;
        }

        /// <summary>Quando si crea la pagina monitor settings</summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) 
        {
            // The third argument is a bool, obtained by testing the looked-up integer against
            // zero.
            view = inflater.Inflate(ResourceIds.GetInt(320561), container, ResourceIds.GetInt(320565) != 0);

            HeaderLabel = view.FindViewById<PanelLabelInput>(ResourceIds.GetInt(320569));
            AttachFormatInput = view.FindViewById<PanelTextButtonInput>(ResourceIds.GetInt(320573));
            ExportTypeCombo = view.FindViewById<PanelComboInput>(ResourceIds.GetInt(320577));
            // The caption is set before SetUIValues runs, because SetSpinner there receives
            // ExportTypeCombo.Caption as its title.
            ExportTypeCombo.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320581)];
            // This is the only handler attached before SetUIValues; the others are attached after
            // it.
            ExportTypeCombo.ComboComponent.ItemSelected += CpnCmbSendDataFormat_ItemSelected;
            LastSessionInput = view.FindViewById<PanelUpDownIntegerInput>(ResourceIds.GetInt(320585));
            LastSessionInput.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320589)];
            // Both limits are paired with a flag (looked-up integer compared with zero) that
            // decides whether the editor enforces that bound.
            LastSessionInput.EditComponent.MinValue = ResourceIds.GetInt(320593);
            LastSessionInput.EditComponent.CheckMinValue = ResourceIds.GetInt(320597) != 0;
            LastSessionInput.EditComponent.MaxValue = ResourceIds.GetInt(320601);
            LastSessionInput.EditComponent.CheckMaxValue = ResourceIds.GetInt(320605) != 0;

            // Email Panel
            EmailLabel = view.FindViewById<PanelLabelInput>(ResourceIds.GetInt(320609));
            NotifyEmailSwitch = view.FindViewById<PanelSwitchInput>(ResourceIds.GetInt(320613));
            SendToEmailInput = view.FindViewById<PanelEmailInput>(ResourceIds.GetInt(320617));
            AttachLogSwitch = view.FindViewById<PanelSwitchInput>(ResourceIds.GetInt(320621));

            // FTP Panel
            ExportLabel = view.FindViewById<PanelLabelInput>(ResourceIds.GetInt(320625));
            UseFtp1Switch = view.FindViewById<PanelSwitchInput>(ResourceIds.GetInt(320629));
            Ftp1HostInput = view.FindViewById<PanelTextInput>(ResourceIds.GetInt(320633));
            Ftp1UserInput = view.FindViewById<PanelTextInput>(ResourceIds.GetInt(320637));
            Ftp1PasswordInput = view.FindViewById<PanelPasswordInput>(ResourceIds.GetInt(320641));
            Ftp1Layout = view.FindViewById<LinearLayout>(ResourceIds.GetInt(320645));
            TestFtp1Button = view.FindViewById<Button>(ResourceIds.GetInt(320649));

            // FTP2 Panel
            Ftp2SectionLabel = view.FindViewById<PanelLabelInput>(ResourceIds.GetInt(320653));
            UseFtp2Switch = view.FindViewById<PanelSwitchInput>(ResourceIds.GetInt(320657));
            Ftp2HostInput = view.FindViewById<PanelTextInput>(ResourceIds.GetInt(320661));
            Ftp2UserInput = view.FindViewById<PanelTextInput>(ResourceIds.GetInt(320665));
            Ftp2PasswordInput = view.FindViewById<PanelPasswordInput>(ResourceIds.GetInt(320669));
            Ftp2Layout = view.FindViewById<LinearLayout>(ResourceIds.GetInt(320673));
            TestFtp2Button = view.FindViewById<Button>(ResourceIds.GetInt(320677));

            // SMS Panel
            SmsSectionLabel = view.FindViewById<PanelLabelInput>(ResourceIds.GetInt(320681));
            UseSmsSwitch = view.FindViewById<PanelSwitchInput>(ResourceIds.GetInt(320685));
            SmsNumbersInput = view.FindViewById<PanelTextInput>(ResourceIds.GetInt(320689));

            VdvFileNameInput = view.FindViewById<PanelTextInput>(ResourceIds.GetInt(320693));
            // This is only the initial visibility; SetFieldSendDataFormat, called through
            // SetUIValues, decides the final state from the send format.
            VdvFileNameInput.Visibility = (ViewStates)ResourceIds.GetInt(320697);

            // Dati manuali
            HeaderLabel.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320701)];
            AttachFormatInput.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320705)];
            EmailLabel.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320709)];
            NotifyEmailSwitch.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320713)];
            SendToEmailInput.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320717)];
            AttachLogSwitch.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320721)];
            ExportLabel.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320725)];
            UseFtp1Switch.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320729)];
            Ftp1HostInput.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320733)];
            Ftp1UserInput.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320737)];
            Ftp1PasswordInput.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320741)];
            TestFtp1Button.Text = this.activity.localizedStrings[ResourceIds.GetInt(320745)];
            Ftp2SectionLabel.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320749)];
            UseFtp2Switch.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320753)];
            Ftp2HostInput.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320757)];
            Ftp2UserInput.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320761)];
            Ftp2PasswordInput.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320765)];
            TestFtp2Button.Text = this.activity.localizedStrings[ResourceIds.GetInt(320769)];
            SmsSectionLabel.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320773)];
            UseSmsSwitch.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320777)];
            SmsNumbersInput.Caption = this.activity.localizedStrings[ResourceIds.GetInt(320781)];
            SmsNumbersInput.EditComponent.Hint = this.activity.localizedStrings[ResourceIds.GetInt(320785)];
            // Unlike the other captions, which come from activity.localizedStrings, this one comes
            // from StringTable.
            VdvFileNameInput.Caption = StringTable.GetString2(63169);
            Ftp1Layout.SetBackgroundDrawable(this.Resources.GetDrawable(ResourceIds.GetInt(320789)));
            Ftp2Layout.SetBackgroundDrawable(this.Resources.GetDrawable(ResourceIds.GetInt(320793)));
            // The read-only flag is looked up and compared with zero. The text of this input is
            // written by SetFieldSendDataFormat, and its edit button opens the format page
            // instead.
            AttachFormatInput.EditComponent.ReadOnly = ResourceIds.GetInt(320797) != 0;
            // This must follow every FindViewById above, since SetUIValues and the status methods
            // it calls dereference all of the controls.
            SetUIValues();

            // Handlers are attached after SetUIValues, so loading the saved values into the
            // switches goes through none of them. SetUIValues applies the visibility rules itself
            // instead.
            AttachFormatInput.EditComponent.OnEditButtonClick += EditScript_OnEditButtonClick;
            UseFtp1Switch.SwitchComponent.OnChangedValue += CpnSwtchSendNotification_OnChangedValue;
            UseFtp2Switch.SwitchComponent.OnChangedValue += CpnSwtchSendNotification2_OnChangedValue;
            NotifyEmailSwitch.SwitchComponent.OnChangedValue += CpnSwtchEmailNotification_OnChangedValue;
            TestFtp1Button.Click += BtnCheckFTP_OnClick;
            TestFtp2Button.Click += btnCheckFTP_OnClickServer;
            UseSmsSwitch.SwitchComponent.OnChangedValue += CpnSwtchSMSNotification_OnChangedValue;

            return view;
        }

        /// <summary>
        /// Imposta i valori dei controlli della pagina.
        /// </summary>
        private void SetUIValues()
        {
            // Values are written before the SetFieldStatus calls below, because those methods read
            // the controls' current state, not the fields.
            UseFtp1Switch.SwitchComponent.Checked = _UseFTP1;
            Ftp1HostInput.EditComponent.Text = _FTP_Host1;
            Ftp1UserInput.EditComponent.Text = _FTP_UserID1;
            Ftp1PasswordInput.EditComponent.Text = _FTP_Psw1;
            
            UseFtp2Switch.SwitchComponent.Checked = _UseFTP2;
            Ftp2HostInput.EditComponent.Text = _FTP_Host2;
            Ftp2UserInput.EditComponent.Text = _FTP_UserID2;
            Ftp2PasswordInput.EditComponent.Text = _FTP_Psw2;
            
            NotifyEmailSwitch.SwitchComponent.Checked = _NotifyEmail;
            SendToEmailInput.EditComponent.Text = _SendLogToEmail;
            AttachLogSwitch.SwitchComponent.Checked = _AttachLogToEmail;

            UseSmsSwitch.SwitchComponent.Checked = _UseSMS;
            SmsNumbersInput.EditComponent.Text = _SMSNumbers;

            // Both the array size and the slot indices are looked up. Slot order must match the
            // SessionExportType values, because OnPause casts the spinner position to that enum
            // and SetSpinner receives the enum as the initial position.
            var xport = new string[ResourceIds.GetInt(320801)];
            xport[ResourceIds.GetInt(320805)] = this.activity.localizedStrings[ResourceIds.GetInt(320809)];
            xport[ResourceIds.GetInt(320813)] = this.activity.localizedStrings[ResourceIds.GetInt(320817)];
            // This selects the saved export type as a spinner index. It must come before
            // SetFieldSendDataFormat, which reads SelectedItemPosition.
            ExportTypeCombo.ComboComponent.SetSpinner(ExportTypeCombo.Caption, xport, (short)_SessionExportType);
            LastSessionInput.EditComponent.Value = _LastSessionExportedNumber;
            VdvFileNameInput.EditComponent.Text = _VDVFileName;

            // Each call re-derives the visibility of one panel from the control values just set.
            SetFieldStatusFTP();
            SetFieldStatusFTP2();
            SetFieldStatusEmail();
            SetFieldStatusSMS();
            SetFieldSendDataFormat();
        }

        /// <summary>
        /// Imposta lo stato dei controlli relativi al panef FTP. 
        /// </summary>
        private void SetFieldStatusFTP()
        {
            // The method reads the switch rather than _UseFTP1, so it serves both the initial load
            // and every later toggle through CpnSwtchSendNotification_OnChangedValue.
            if (UseFtp1Switch.SwitchComponent.Checked)
            {
                // The switch's separator and all four dependent controls get a visibility looked
                // up per branch, so the checked and unchecked states can differ in any of them.
                UseFtp1Switch.Separator_Visibility = (ViewStates)ResourceIds.GetInt(320821);
                Ftp1HostInput.Visibility = (ViewStates)ResourceIds.GetInt(320825);
                Ftp1UserInput.Visibility = (ViewStates)ResourceIds.GetInt(320829);
                Ftp1PasswordInput.Visibility = (ViewStates)ResourceIds.GetInt(320833);
                TestFtp1Button.Visibility = (ViewStates)ResourceIds.GetInt(320837);
            }
            else
            {
                UseFtp1Switch.Separator_Visibility = (ViewStates)ResourceIds.GetInt(320841);
                Ftp1HostInput.Visibility = (ViewStates)ResourceIds.GetInt(320845);
                Ftp1UserInput.Visibility = (ViewStates)ResourceIds.GetInt(320849);
                Ftp1PasswordInput.Visibility = (ViewStates)ResourceIds.GetInt(320853);
                TestFtp1Button.Visibility = (ViewStates)ResourceIds.GetInt(320857);
            }
        }

        /// <summary>
        /// Imposta lo stato dei controlli relativi al panef FTP2. 
        /// </summary>
        private void SetFieldStatusFTP2()
        {
            // Same pattern as SetFieldStatusFTP, applied to the second server's controls and
            // driven by UseFtp2Switch.
            if (UseFtp2Switch.SwitchComponent.Checked)
            {
                UseFtp2Switch.Separator_Visibility = (ViewStates)ResourceIds.GetInt(320861);
                Ftp2HostInput.Visibility = (ViewStates)ResourceIds.GetInt(320865);
                Ftp2UserInput.Visibility = (ViewStates)ResourceIds.GetInt(320869);
                Ftp2PasswordInput.Visibility = (ViewStates)ResourceIds.GetInt(320873);
                TestFtp2Button.Visibility = (ViewStates)ResourceIds.GetInt(320877);
            }
            else
            {
                UseFtp2Switch.Separator_Visibility = (ViewStates)ResourceIds.GetInt(320881);
                Ftp2HostInput.Visibility = (ViewStates)ResourceIds.GetInt(320885);
                Ftp2UserInput.Visibility = (ViewStates)ResourceIds.GetInt(320889);
                Ftp2PasswordInput.Visibility = (ViewStates)ResourceIds.GetInt(320893);
                TestFtp2Button.Visibility = (ViewStates)ResourceIds.GetInt(320897);
            }
        }

        /// <summary>
        /// Imposta lo stato dei controlli relativi al panef email. 
        /// </summary>
        private void SetFieldStatusEmail()
        {
            // The address input and the attach-log switch follow NotifyEmailSwitch. Their values
            // are still saved by OnPause when they are hidden.
            if (NotifyEmailSwitch.SwitchComponent.Checked)
            {
                NotifyEmailSwitch.Separator_Visibility = (ViewStates)ResourceIds.GetInt(320901);
                SendToEmailInput.Visibility = (ViewStates)ResourceIds.GetInt(320905);
                AttachLogSwitch.Visibility = (ViewStates)ResourceIds.GetInt(320909);
            }
            else
            {
                NotifyEmailSwitch.Separator_Visibility = (ViewStates)ResourceIds.GetInt(320913);
                SendToEmailInput.Visibility = (ViewStates)ResourceIds.GetInt(320917);
                AttachLogSwitch.Visibility = (ViewStates)ResourceIds.GetInt(320921);
            }
        }

        /// <summary>
        /// Imposta lo stato dei controlli relativi al panef sms. 
        /// </summary>
        private void SetFieldStatusSMS()
        {
            // Only the numbers input depends on UseSmsSwitch. Its text is kept and saved
            // regardless of visibility.
            if (UseSmsSwitch.SwitchComponent.Checked)
            {
                UseSmsSwitch.Separator_Visibility = (ViewStates)ResourceIds.GetInt(320925);
                SmsNumbersInput.Visibility = (ViewStates)ResourceIds.GetInt(320929);
            }
            else
            {
                UseSmsSwitch.Separator_Visibility = (ViewStates)ResourceIds.GetInt(320933);
                SmsNumbersInput.Visibility = (ViewStates)ResourceIds.GetInt(320937);
            }
        }

        /// <summary>
        /// Imposta lo stato dei controlli relativi al formato di esportazione.
        /// </summary>
        public void SetFieldSendDataFormat()
        {
            // IndexOf returns the position of the first occurrence of the StringTable text in
            // activity.sendDataFormat, or -1 when it is absent. That result is compared with a
            // looked-up threshold to choose which group of controls to show.
            if (this.activity.sendDataFormat.IndexOf(StringTable.GetString2(63196)) > ResourceIds.GetInt(320941))
            {
                // In this branch the export type combo gets its own visibility. LastSessionInput
                // then depends on the combo's current position, and the VDV file name input
                // depends on TPSSettings.IsVDVFormat for the same format string.
                AttachFormatInput.EditComponent.Text = this.activity.localizedStrings[ResourceIds.GetInt(320945)];
                ExportTypeCombo.Visibility = (ViewStates)ResourceIds.GetInt(320949);
                // This is the same position test as in CpnCmbSendDataFormat_ItemSelected, so a
                // reload and a live selection give LastSessionInput the same visibility for the
                // same position.
                if (ExportTypeCombo.ComboComponent.SelectedItemPosition == ResourceIds.GetInt(320953))
                    LastSessionInput.Visibility = (ViewStates)ResourceIds.GetInt(320957);
                else
                    LastSessionInput.Visibility = (ViewStates)ResourceIds.GetInt(320961);
                if (this.activity.monitorSettings.TPSSettings.IsVDVFormat(this.activity.sendDataFormat))
                    VdvFileNameInput.Visibility = (ViewStates)ResourceIds.GetInt(320965);
                else
                    VdvFileNameInput.Visibility = (ViewStates)ResourceIds.GetInt(320969);
            }
            else
            {
                // In the other branch, the combo, the last-session input and the VDV file name
                // input each get a fixed visibility, whatever position is selected.
                AttachFormatInput.EditComponent.Text = this.activity.localizedStrings[ResourceIds.GetInt(320973)];
                ExportTypeCombo.Visibility = (ViewStates)ResourceIds.GetInt(320977);
                LastSessionInput.Visibility = (ViewStates)ResourceIds.GetInt(320981);
                VdvFileNameInput.Visibility = (ViewStates)ResourceIds.GetInt(320985);
            }
        }

        /// <summary>
        /// Raised when the export type selection changes. It applies the LastSessionInput rule from
        /// SetFieldSendDataFormat to the new position and also sets the combo's separator, without
        /// consulting sendDataFormat.
        /// </summary>
        private void CpnCmbSendDataFormat_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // e.Position is the newly selected entry; the spinner's SelectedItemPosition is not
            // read here.
            if (e.Position == ResourceIds.GetInt(320989))
            {
                ExportTypeCombo.Separator_Visibility = (ViewStates)ResourceIds.GetInt(320993);
                LastSessionInput.Visibility = (ViewStates)ResourceIds.GetInt(320997);
            }
            else
            {
                ExportTypeCombo.Separator_Visibility = (ViewStates)ResourceIds.GetInt(321001);
                LastSessionInput.Visibility = (ViewStates)ResourceIds.GetInt(321005);
            }
        }

        /// <summary>
        /// Opens MonitorTPSFormatAttach with the current send format, so the format is edited there
        /// and not in the read-only text input.
        /// </summary>
        private void EditScript_OnEditButtonClick(object sender, EventArgs e)
        {
            // The Intent and StartActivityForResult both go through the activity, so Android
            // delivers the result to the activity's OnActivityResult under the looked-up request
            // code, not to this fragment.
            var intent = new Intent(activity, typeof(MonitorTPSFormatAttach));
            intent.PutExtra(StringTable.GetString2(63146), this.activity.sendDataFormat);
            activity.StartActivityForResult(intent, ResourceIds.GetInt(321009));
        }

        /// <summary>
        /// Each switch handler only re-applies its panel's visibility; stored values change only in
        /// OnPause.
        /// </summary>
        private void CpnSwtchSendNotification_OnChangedValue(object sender, EventArgs e)
        {
            SetFieldStatusFTP();
        }

        private void CpnSwtchSendNotification2_OnChangedValue(object sender, EventArgs e)
        {
            SetFieldStatusFTP2();
        }

        private void CpnSwtchEmailNotification_OnChangedValue(object sender, EventArgs e)
        {
            SetFieldStatusEmail();
        }

        /// <summary>
        /// The test uses the text currently typed in the first server's inputs, not the saved _FTP_
        /// fields, so unsaved edits are tested.
        /// </summary>
        private void BtnCheckFTP_OnClick(object sender, EventArgs e)
        {
            // The host, user and password are passed in that order, which is the order CheckFTP
            // packs into its array.
            CheckFTP(Ftp1HostInput.EditComponent.Text, Ftp1UserInput.EditComponent.Text, Ftp1PasswordInput.EditComponent.Text);
        }

        /// <summary>
        /// Quando si clicca sul check button del server ftp
        /// </summary>
        private void btnCheckFTP_OnClickServer(object sender, EventArgs e)
        {
            // This mirrors BtnCheckFTP_OnClick, but for the second server's inputs.
            CheckFTP(Ftp2HostInput.EditComponent.Text, Ftp2UserInput.EditComponent.Text, Ftp2PasswordInput.EditComponent.Text);
        }

        /// <summary>
        /// This toggles only the SMS numbers input, through SetFieldStatusSMS.
        /// </summary>
        private void CpnSwtchSMSNotification_OnChangedValue(object sender, EventArgs e)
        {
            SetFieldStatusSMS();
        }

        /// <summary>
        /// No connection attempt is made unless Utils.CheckInternet succeeds; otherwise only a
        /// warning is shown.
        /// </summary>
        private void CheckFTP(string ftpServer, string userId, string psw)
        {
            if (MIRITIA.Core.Utils.CheckInternet(activity))
            {
                // The credentials are wrapped as Java.Lang.String, because Execute receives that
                // array and ftpConn_Activation reads it as a Java.Lang.String params array. The
                // three looked-up indices used here must match the three read in
                // ftpConn_Activation.
                var x = new Java.Lang.String[ResourceIds.GetInt(321013)];
                x[ResourceIds.GetInt(321017)] = new Java.Lang.String(ftpServer);
                x[ResourceIds.GetInt(321021)] = new Java.Lang.String(userId);
                x[ResourceIds.GetInt(321025)] = new Java.Lang.String(psw);
                // The waiting dialog is given ftpConn_Activation to compute a bool and
                // ftpConn_Completation, which takes a bool, to report it.
                new MIRITIA.Dialogs.WaitingDialogTask(activity,
                    this.activity.localizedStrings[ResourceIds.GetInt(321029)],
                    this.activity.localizedStrings[ResourceIds.GetInt(321033)],
                    ftpConn_Activation, ftpConn_Completation).Execute(x);
            }
            else
                MIRITIA.Messages.MessageWarningOK(activity, this.activity.localizedStrings[ResourceIds.GetInt(321037)], this.activity.localizedStrings[ResourceIds.GetInt(321041)]);
        }

        /// <summary>
        /// Unpacks the host, user and password by looked-up index and returns the outcome of
        /// Utils.CheckFTPConnection; parameters must hold all three entries.
        /// </summary>
        private bool ftpConn_Activation(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage updateMessage, params Java.Lang.String[] parameters)
        {
            // ToString on each Java.Lang.String turns it back into a .NET string for
            // CheckFTPConnection.
            string ftpServer = parameters[ResourceIds.GetInt(321045)].ToString();
            string userId = parameters[ResourceIds.GetInt(321049)].ToString();
            string psw = parameters[ResourceIds.GetInt(321053)].ToString();
            return MIRITIA.Core.Utils.CheckFTPConnection(ftpServer, userId, psw);
        }

        /// <summary>
        /// This turns the connection result into a dialog. Success shows an information message.
        /// Failure shows a warning whose text joins two localized strings with Common.CR.
        /// </summary>
        private void ftpConn_Completation(bool ok)
        {
            if (ok)
                MIRITIA.Messages.MessageInformationOK(activity, this.activity.localizedStrings[ResourceIds.GetInt(321057)], this.activity.localizedStrings[ResourceIds.GetInt(321061)]);
            else
                MIRITIA.Messages.MessageWarningOK(activity, this.activity.localizedStrings[ResourceIds.GetInt(321065)], this.activity.localizedStrings[ResourceIds.GetInt(321069)] + MIRITIA.Core.Common.CR + this.activity.localizedStrings[ResourceIds.GetInt(321073)]);
        }
        #endregion
    }
}
