/*
 * Edits the FTP upload and email notification settings of a GPS monitor configuration inside a
 * settings activity. Values are copied once from the owning activity's MonitorConfig.GPSSettings
 * into private l_ fields. init pushes them into the panel widgets, and OnPause reads the widgets
 * back into the same fields, so a rebuilt view shows what the user last entered rather than the
 * stored settings. Each on/off switch shows or hides its dependent inputs through initFTP1,
 * initFTP2 and initNotifyEmail, both when the view is built and on every change. The test buttons
 * check a host, user and password through a WaitingDialogTask and report the result in a message
 * box, and nothing in this class writes back to MonitorConfig.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Exception = System.Exception;
using Object = Java.Lang.Object;
using Android.Support.V4.App;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using Surveying;

namespace XPAD.Monitor
{
    // Fragment for user to set the Settings
    public class MonitorGPSSettings_LogFragment : Android.Support.V4.App.Fragment
    {
        // Layouts
        public Android.Views.View view;

        // Owner Activity
        private MonitorGPSSettingsActivity theActivity;

        // Components
        internal PanelLabelInput ftp1Label;
        /// <summary>
        /// Every widget reference is reassigned each time OnCreateView runs, so it points only at
        /// the current view; before the first OnCreateView all of them are null.
        /// </summary>
        internal PanelSwitchInput useFtp1Switch;
        internal PanelTextInput ftp1HostInput;
        internal PanelTextInput ftp1UserInput;
        internal PanelPasswordInput ftp1PasswordInput;
        internal Button testFtp1Button;
        internal LinearLayout ftp1Section;
        internal PanelLabelInput ftp2Label;
        internal PanelSwitchInput useFtp2Switch;
        internal PanelTextInput ftp2HostInput;
        internal PanelTextInput ftp2UserInput;
        internal PanelPasswordInput ftp2PasswordInput;
        internal Button testFtp2Button;
        internal LinearLayout ftp2Section;
        internal PanelLabelInput emailLabel;
        internal PanelSwitchInput notifyEmailSwitch;
        internal PanelEmailInput sendLogEmailInput;
        internal PanelSwitchInput attachLogSwitch;

        // Local variables used to trace modified values
        private bool l_usefpt1;                       // Use FTP1 
        /// <summary>
        /// The l_ fields are the state that survives a view rebuild: Init fills them from the
        /// settings, OnPause refreshes them from the widgets, and init copies them back into new
        /// widgets.
        /// </summary>
        private string l_hostFTP1;                    // FTP1_Host
        private string l_userFTP1;                    // FTP1_User
        private string l_passwordFTP1;                // FTP1_Password
        private bool l_usefpt2;                       // Use FTP2 
        private string l_hostFTP2;                    // FTP2_Host
        private string l_userFTP2;                    // FTP2_User
        private string l_passwordFTP2;                // FTP2_Password

        private bool l_notifyEmail;                   // Notify email on unknown errors
        private string l_emailnotify;                 // Email address the log is sent to
        private bool l_attachLog;                     // Attach log file to notification emails

        /// <summary>
        /// Parameterless constructor. theActivity stays null here and is taken from the owner
        /// activity when the view is first built.
        /// </summary>
        public MonitorGPSSettings_LogFragment()
        {

        }

        /// <summary>
        /// Seeds the local fields from the activity's configuration once, when the fragment is
        /// created. Later view rebuilds reuse these fields, so unsaved edits are not overwritten by
        /// the stored settings. The empty constructor leaves theActivity null until OnCreateView
        /// takes it from the owner activity.
        /// </summary>
        public MonitorGPSSettings_LogFragment(MonitorGPSSettingsActivity activity)
        {
            Init(activity);
        }

        /// <summary>
        /// Dereferences theActivity.MonitorConfig.GPSSettings directly, so the activity and its
        /// configuration must already exist when this runs. It overwrites every l_ field, which is
        /// why OnCreateView calls it only while theActivity is still null.
        /// </summary>
        private void Init(MonitorGPSSettingsActivity activity)
        {
            theActivity = activity;

            l_usefpt1 = theActivity.MonitorConfig.GPSSettings.UseFTP1;
            l_hostFTP1 = theActivity.MonitorConfig.GPSSettings.FTP1_Host;
            l_userFTP1 = theActivity.MonitorConfig.GPSSettings.FTP1_UserID;
            l_passwordFTP1 = theActivity.MonitorConfig.GPSSettings.FTP1_Psw;

            l_usefpt2 = theActivity.MonitorConfig.GPSSettings.UseFTP2;
            l_hostFTP2 = theActivity.MonitorConfig.GPSSettings.FTP2_Host;
            l_userFTP2 = theActivity.MonitorConfig.GPSSettings.FTP2_UserID;
            l_passwordFTP2 = theActivity.MonitorConfig.GPSSettings.FTP2_Psw;

            l_notifyEmail = theActivity.MonitorConfig.GPSSettings.NotifyEmail;
            l_emailnotify = theActivity.MonitorConfig.GPSSettings.SendLogToEmail;
            l_attachLog = theActivity.MonitorConfig.GPSSettings.AttachLogToEmail;
        }

        /// <summary>
        /// Ensure the settings will be saved when screen is turned off or on in user settings panel
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            // Keep track of current values in case these are turned off / on
            l_usefpt1 = useFtp1Switch.SwitchComponent.Checked;
            l_hostFTP1 = ftp1HostInput.EditComponent.Text;
            l_userFTP1 = ftp1UserInput.EditComponent.Text;
            l_passwordFTP1 = ftp1PasswordInput.EditComponent.Text;
            l_usefpt2 = useFtp2Switch.SwitchComponent.Checked;
            l_hostFTP2 = ftp2HostInput.EditComponent.Text;
            l_userFTP2 = ftp2UserInput.EditComponent.Text;
            l_passwordFTP2 = ftp2PasswordInput.EditComponent.Text;
            // These reads assume OnCreateView has already assigned the widgets. Hidden inputs are
            // still read, so a value typed before its section was switched off is kept.
            l_notifyEmail = notifyEmailSwitch.SwitchComponent.Checked;
            l_emailnotify = sendLogEmailInput.EditComponent.Text;
            l_attachLog = attachLogSwitch.SwitchComponent.Checked;
        }

        // Build GUI
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            view = inflater.Inflate(Resource.Layout.Monitor_GPS_Activity_Settings_2, container, false);

            // A fragment that the system recreates through the parameterless constructor arrives
            // here with theActivity null and seeds its fields from the host activity. The cast
            // throws InvalidCastException if the host is a different activity type. Once
            // theActivity is set, later rebuilds skip Init and keep the values saved by OnPause.
            if (theActivity == null)
                Init((MonitorGPSSettingsActivity)Activity);

            // Lookups are by id within the inflated layout. An id that is absent returns null, and
            // the caption assignments below would then throw NullReferenceException.
            ftp1Label = view.FindViewById<PanelLabelInput>(Resource.Id.panel_ftp1);
            useFtp1Switch = view.FindViewById<PanelSwitchInput>(Resource.Id.panel_switch_USE_FTP1);
            ftp1HostInput = view.FindViewById<PanelTextInput>(Resource.Id.panel_text_ftp1_host);
            ftp1UserInput = view.FindViewById<PanelTextInput>(Resource.Id.panel_text_ftp1_user);
            ftp1PasswordInput = view.FindViewById<PanelPasswordInput>(Resource.Id.panel_text_ftp1_password);
            testFtp1Button = view.FindViewById<Button>(Resource.Id.btn_test_FTP1);
            // The two section containers are found by generic layout ids and get the same
            // background drawable further down.
            ftp1Section = view.FindViewById<LinearLayout>(Resource.Id.linearLayout5);

            ftp2Label = view.FindViewById<PanelLabelInput>(Resource.Id.panel_ftp2);
            useFtp2Switch = view.FindViewById<PanelSwitchInput>(Resource.Id.panel_switch_USE_FTP2);
            ftp2HostInput = view.FindViewById<PanelTextInput>(Resource.Id.panel_text_ftp2_host);
            ftp2UserInput = view.FindViewById<PanelTextInput>(Resource.Id.panel_text_ftp2_user);
            ftp2PasswordInput = view.FindViewById<PanelPasswordInput>(Resource.Id.panel_text_ftp2_password);
            testFtp2Button = view.FindViewById<Button>(Resource.Id.btn_test_FTP_2);
            ftp2Section = view.FindViewById<LinearLayout>(Resource.Id.linearLayout10);

            emailLabel = view.FindViewById<PanelLabelInput>(Resource.Id.panel_email);
            notifyEmailSwitch = view.FindViewById<PanelSwitchInput>(Resource.Id.panel_switch_notify_email);
            sendLogEmailInput = view.FindViewById<PanelEmailInput>(Resource.Id.panel_text_notify_email);
            attachLogSwitch = view.FindViewById<PanelSwitchInput>(Resource.Id.panel_switch_attach_logfile_email);

            // Titles of elements: FTPs
            ftp1Label.Caption = theActivity.LocalizedStrings[Resource.String.Monitor_GPSSettings_Title_FTP1];
            useFtp1Switch.Caption = theActivity.LocalizedStrings[Resource.String.Monitor_GPSSettings_Title_UseFTP1];
            ftp2Label.Caption = theActivity.LocalizedStrings[Resource.String.Monitor_GPSSettings_Title_FTP2];
            useFtp2Switch.Caption = theActivity.LocalizedStrings[Resource.String.Monitor_GPSSettings_Title_UseFTP2];
            // Titles of elements: Email
            emailLabel.Caption = theActivity.LocalizedStrings[Resource.String.Monitor_GPSSettings_Title_Email];
            notifyEmailSwitch.Caption = theActivity.LocalizedStrings[Resource.String.Monitor_GPSSettings_Title_NotifyEmail];
            sendLogEmailInput.Caption = theActivity.LocalizedStrings[Resource.String.Monitor_GPSSettings_Title_SendLogToEmail];
            attachLogSwitch.Caption = theActivity.LocalizedStrings[Resource.String.Monitor_GPSSettings_Title_LogFileEmail];           
            // Titles of inputs and buttons
            ftp1HostInput.Caption = theActivity.LocalizedStrings[Resource.String.Monitor_GPSSettings_Title_FTP1_Host];
            ftp1UserInput.Caption = theActivity.LocalizedStrings[Resource.String.Monitor_GPSSettings_Title_FTP1_User];
            ftp1PasswordInput.Caption = theActivity.LocalizedStrings[Resource.String.Monitor_GPSSettings_Title_FTP1_Password];
            // Both test buttons share one localized caption.
            testFtp1Button.Text = theActivity.LocalizedStrings[Resource.String.Monitor_GPSSettings_TestConnection];
            ftp2HostInput.Caption = theActivity.LocalizedStrings[Resource.String.Monitor_GPSSettings_Title_FTP2_Host];
            ftp2UserInput.Caption = theActivity.LocalizedStrings[Resource.String.Monitor_GPSSettings_Title_FTP2_User];
            ftp2PasswordInput.Caption = theActivity.LocalizedStrings[Resource.String.Monitor_GPSSettings_Title_FTP2_Password];
            testFtp2Button.Text = theActivity.LocalizedStrings[Resource.String.Monitor_GPSSettings_TestConnection];
            // Images
            ftp1Section.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.loriginWideInvDark));
            ftp2Section.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.loriginWideInvDark));

            // init must run after all widgets are found. It also runs before the handlers are
            // attached, which is why init calls the visibility helpers itself instead of relying
            // on the change events.
            init();

            // Handlers
            useFtp1Switch.SwitchComponent.OnChangedValue += On_switchUSE_FTP1;
            useFtp2Switch.SwitchComponent.OnChangedValue += On_switchUSE_FTP2;
            notifyEmailSwitch.SwitchComponent.OnChangedValue += On_switchNOTIFY_EMAIL;
            // Handlers are attached to the freshly inflated widgets on each OnCreateView, so each
            // view instance gets one subscription per event.
            testFtp1Button.Click += On_btnTestFTP1;
            testFtp2Button.Click += On_btnTestFTP2;

            return view;
        }

        /// <summary>
        /// Reverse of OnPause: copies every l_ field into its widget and then derives section
        /// visibility from the switch states.
        /// </summary>
        private void init()
        {
            // Values from local variables
            useFtp1Switch.SwitchComponent.Checked = l_usefpt1;
            ftp1HostInput.EditComponent.Text = l_hostFTP1;
            ftp1UserInput.EditComponent.Text = l_userFTP1;
            ftp1PasswordInput.EditComponent.Text = l_passwordFTP1;

            useFtp2Switch.SwitchComponent.Checked = l_usefpt2;
            ftp2HostInput.EditComponent.Text = l_hostFTP2;
            ftp2UserInput.EditComponent.Text = l_userFTP2;
            ftp2PasswordInput.EditComponent.Text = l_passwordFTP2;

            notifyEmailSwitch.SwitchComponent.Checked = l_notifyEmail;
            sendLogEmailInput.EditComponent.Text = l_emailnotify;
            attachLogSwitch.SwitchComponent.Checked = l_attachLog;
                        
            // The helpers read the switches' Checked state, not the l_ fields, so they must follow
            // the assignments above.
            initFTP1();
            initFTP2();
            initNotifyEmail();
        }

        /// <summary>
        /// Picks one of two visibility sets for the separator, host, user, password and test
        /// button, depending on the switch. Each value is looked up through ResourceIds and cast to
        /// ViewStates. It is called from init and from On_switchUSE_FTP1, and it only changes
        /// visibility, leaving entered text alone.
        /// </summary>
        private void initFTP1()
        {
            if (useFtp1Switch.SwitchComponent.Checked)
            {
                useFtp1Switch.Separator_Visibility = (ViewStates)ResourceIds.GetInt(319673);
                ftp1HostInput.Visibility = (ViewStates)ResourceIds.GetInt(319677);
                ftp1UserInput.Visibility = (ViewStates)ResourceIds.GetInt(319681);
                ftp1PasswordInput.Visibility = (ViewStates)ResourceIds.GetInt(319685);
                testFtp1Button.Visibility = (ViewStates)ResourceIds.GetInt(319689);
            }
            else
            {
                useFtp1Switch.Separator_Visibility = (ViewStates)ResourceIds.GetInt(319693);
                ftp1HostInput.Visibility = (ViewStates)ResourceIds.GetInt(319697);
                ftp1UserInput.Visibility = (ViewStates)ResourceIds.GetInt(319701);
                ftp1PasswordInput.Visibility = (ViewStates)ResourceIds.GetInt(319705);
                testFtp1Button.Visibility = (ViewStates)ResourceIds.GetInt(319709);
            }
        }

        /// <summary>
        /// Same pattern as initFTP1 for the second server's widgets. Its ResourceIds keys are
        /// separate, so the two sections can be changed independently.
        /// </summary>
        private void initFTP2()
        {
            if (useFtp2Switch.SwitchComponent.Checked)
            {
                useFtp2Switch.Separator_Visibility = (ViewStates)ResourceIds.GetInt(319713);
                ftp2HostInput.Visibility = (ViewStates)ResourceIds.GetInt(319717);
                ftp2UserInput.Visibility = (ViewStates)ResourceIds.GetInt(319721);
                ftp2PasswordInput.Visibility = (ViewStates)ResourceIds.GetInt(319725);
                testFtp2Button.Visibility = (ViewStates)ResourceIds.GetInt(319729);
            }
            else
            {
                useFtp2Switch.Separator_Visibility = (ViewStates)ResourceIds.GetInt(319733);
                ftp2HostInput.Visibility = (ViewStates)ResourceIds.GetInt(319737);
                ftp2UserInput.Visibility = (ViewStates)ResourceIds.GetInt(319741);
                ftp2PasswordInput.Visibility = (ViewStates)ResourceIds.GetInt(319745);
                testFtp2Button.Visibility = (ViewStates)ResourceIds.GetInt(319749);
            }
        }

        /// <summary>
        /// Applies the same switch-driven choice to the email address input and the attach-log
        /// switch. Hiding attachLogSwitch leaves its Checked state untouched, so OnPause still
        /// records it.
        /// </summary>
        private void initNotifyEmail()
        {
            if (notifyEmailSwitch.SwitchComponent.Checked)
            {
                notifyEmailSwitch.Separator_Visibility = (ViewStates)ResourceIds.GetInt(319753);
                sendLogEmailInput.Visibility = (ViewStates)ResourceIds.GetInt(319757);
                attachLogSwitch.Visibility = (ViewStates)ResourceIds.GetInt(319761);
            }
            else
            {
                notifyEmailSwitch.Separator_Visibility = (ViewStates)ResourceIds.GetInt(319765);
                sendLogEmailInput.Visibility = (ViewStates)ResourceIds.GetInt(319769);
                attachLogSwitch.Visibility = (ViewStates)ResourceIds.GetInt(319773);
            }
        }

        /// <summary>
        /// Each switch handler reapplies only its own section's visibility, and the sender and
        /// event arguments are ignored.
        /// </summary>
        void On_switchUSE_FTP1(object sender, EventArgs e)
        {
            initFTP1();
        }

        void On_switchUSE_FTP2(object sender, EventArgs e)
        {
            initFTP2();
        }

        void On_switchNOTIFY_EMAIL(object sender, EventArgs e)
        {
            initNotifyEmail();
        }

        /// <summary>
        /// The test uses the widgets' current text, not the l_ fields, so unsaved edits are what
        /// get checked, and the outcome is not stored anywhere.
        /// </summary>
        void On_btnTestFTP1(object sender, EventArgs e)
        {
            test(ftp1HostInput.EditComponent.Text, ftp1UserInput.EditComponent.Text, ftp1PasswordInput.EditComponent.Text);
        }

        void On_btnTestFTP2(object sender, EventArgs e)
        {
            test(ftp2HostInput.EditComponent.Text, ftp2UserInput.EditComponent.Text, ftp2PasswordInput.EditComponent.Text);
        }

        /// <summary>
        /// Checks connectivity through theActivity first. Without a connection it shows a warning
        /// and starts no task.
        /// </summary>
        private void test(string host, string user, string psw)
        {   
            if (MIRITIA.Core.Utils.CheckInternet(theActivity))
            {
                // The array size and slot indices come from ResourceIds. The indices used here
                // must resolve to the same positions that testFTPConnection reads back, in the
                // order host, user, password. The two methods use different keys, so both sets of
                // lookups have to agree.
                Java.Lang.String[] parameters = new Java.Lang.String[ResourceIds.GetInt(319777)];
                parameters[ResourceIds.GetInt(319781)] = new Java.Lang.String(host);
                parameters[ResourceIds.GetInt(319785)] = new Java.Lang.String(user);
                parameters[ResourceIds.GetInt(319789)] = new Java.Lang.String(psw);

                // The task receives the activity, two localized strings, testFTPConnection as its
                // main procedure and testFTPComplete as its completion procedure. The parameters
                // array is passed to Execute.
                new WaitingDialogTask(this.theActivity, this.theActivity.LocalizedStrings[ResourceIds.GetInt(319793)], this.theActivity.LocalizedStrings[ResourceIds.GetInt(319797)], new WaitingDialogTaskMainProc(testFTPConnection), new ProgressDialogTaskCompleteProc(testFTPComplete)).Execute(parameters);
            }
            else
                MIRITIA.Messages.MessageWarningOK(theActivity, this.theActivity.LocalizedStrings[ResourceIds.GetInt(319801)], this.theActivity.LocalizedStrings[ResourceIds.GetInt(319805)]);
        }
        
        /// <summary>
        /// Turns the Java parameter array back into plain strings using ResourceIds slot indices
        /// and returns CheckFTPConnection's result. Its bool return matches the bool parameter of
        /// testFTPComplete, the completion procedure paired with it in test. The Update delegate is
        /// not used.
        /// </summary>
        private bool testFTPConnection(WaitingDialogTaskUpdateMessage Update, params Java.Lang.String[] param)
        {
            string host = param[ResourceIds.GetInt(319809)].ToString();
            string user = param[ResourceIds.GetInt(319813)].ToString();
            string psw = param[ResourceIds.GetInt(319817)].ToString();

            return MIRITIA.Core.Utils.CheckFTPConnection(host, user, psw);
        }

        /// <summary>
        /// True shows an information message. False shows a warning whose body joins two localized
        /// strings with MIRITIA.Core.Common.CR between them.
        /// </summary>
        private void testFTPComplete(bool result)
        {
            if (result)
                MIRITIA.Messages.MessageInformationOK(this.theActivity, this.theActivity.LocalizedStrings[ResourceIds.GetInt(319821)], this.theActivity.LocalizedStrings[ResourceIds.GetInt(319825)]);
            else
                MIRITIA.Messages.MessageWarningOK(this.theActivity, this.theActivity.LocalizedStrings[ResourceIds.GetInt(319829)], this.theActivity.LocalizedStrings[ResourceIds.GetInt(319833)] + MIRITIA.Core.Common.CR + this.theActivity.LocalizedStrings[ResourceIds.GetInt(319837)]);
        }
    }
}
