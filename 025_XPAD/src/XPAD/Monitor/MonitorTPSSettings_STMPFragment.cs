/*
 * Shows editable SMTP connection settings: server name, user ID, password, SSL/TLS switch and
 * port. Initial values come from the global
 * MainActivity.AppActivity.MonitorTPS.MonitorSettings.SMTPSettings. They are read either in the
 * activity constructor or, when the parameterless constructor created the fragment, inside
 * OnCreateView. The values live in private fields: OnPause copies the widgets into them, and
 * InitializeMasterData copies them back whenever the view is rebuilt, so edits survive while the
 * fragment instance lives.
 */
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using MIRITIA.Components.UI;

namespace XPAD.Monitor
{
    public class MonitorTPSSettings_STMPFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        /// <summary>
        /// Host activity, used here only for localized captions and hints; the SMTP values are read
        /// from the global MainActivity instance rather than from it.
        /// </summary>
        MonitorTPSSettingsActivity _act;

        internal PanelTextInput serverInput;
        internal PanelTextInput userIdInput;
        internal PanelPasswordInput passwordInput;
        internal PanelSwitchInput sslSwitch;
        internal PanelIntegerInput portInput;

        string smtp_serverName;
        string smtp_userId;
        string smtp_psw;
        bool smtp_enableSSL;
        int smtp_port;

        //CONSTRUCTOR
        public MonitorTPSSettings_STMPFragment()
        {

        }

        /// <summary>
        /// Only this constructor loads the settings eagerly; the parameterless one leaves every
        /// field at its default, so OnCreateView has to fill them in.
        /// </summary>
        public MonitorTPSSettings_STMPFragment(MonitorTPSSettingsActivity activity)
        {
            _act = activity;

            smtp_serverName = MainActivity.AppActivity.MonitorTPS.MonitorSettings.SMTPSettings.ServerName;
            smtp_userId = MainActivity.AppActivity.MonitorTPS.MonitorSettings.SMTPSettings.UserID;
            smtp_psw = MainActivity.AppActivity.MonitorTPS.MonitorSettings.SMTPSettings.Psw;
            smtp_enableSSL = MainActivity.AppActivity.MonitorTPS.MonitorSettings.SMTPSettings.EnableSSL;
            smtp_port = MainActivity.AppActivity.MonitorTPS.MonitorSettings.SMTPSettings.Port;
        }

        //EVENTI       
        public override void OnPause()
        {
            base.OnPause();
            smtp_serverName = ((TextView)(serverInput.EditComponent)).Text;
            smtp_userId = ((TextView)(userIdInput.EditComponent)).Text;
            smtp_psw = ((TextView)(passwordInput.EditComponent)).Text;
            smtp_enableSSL = ((SwitchButtonBase) (sslSwitch.SwitchComponent)).Checked;
            // The port widget exposes an integer Value directly, so no text parsing happens here.
            smtp_port = portInput.EditComponent.Value;
        }

        //METODI
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.fragment_MonitorTPS_STMP, container, false);

            serverInput = (PanelTextInput)view.FindViewById(Resource.Id.pServer);
            userIdInput = (PanelTextInput)view.FindViewById(Resource.Id.pUser);
            passwordInput = (PanelPasswordInput)view.FindViewById(Resource.Id.pPsw);
            sslSwitch = (PanelSwitchInput)view.FindViewById(Resource.Id.pSSL);
            portInput = (PanelIntegerInput)view.FindViewById(Resource.Id.pPort);            

            // A null host means the parameterless constructor ran, for example when the system
            // recreated the fragment, so the activity reference and all SMTP values are loaded
            // here. Otherwise the fields keep the values set by the constructor or last saved by
            // OnPause.
            if (_act == null)
            {
                _act = Activity as MonitorTPSSettingsActivity;
                smtp_serverName = MainActivity.AppActivity.MonitorTPS.MonitorSettings.SMTPSettings.ServerName;
                smtp_userId = MainActivity.AppActivity.MonitorTPS.MonitorSettings.SMTPSettings.UserID;
                smtp_psw = MainActivity.AppActivity.MonitorTPS.MonitorSettings.SMTPSettings.Psw;
                smtp_enableSSL = MainActivity.AppActivity.MonitorTPS.MonitorSettings.SMTPSettings.EnableSSL;
                smtp_port = MainActivity.AppActivity.MonitorTPS.MonitorSettings.SMTPSettings.Port;
            }

            serverInput.Caption = _act.localizedStrings[Resource.String.SMTPServerString];
            userIdInput.Caption = _act.localizedStrings[Resource.String.SMTPUserString];
            passwordInput.Caption = _act.localizedStrings[Resource.String.PasswordString];
            sslSwitch.Caption = _act.localizedStrings[Resource.String.TLS_SSLString];
            portInput.Caption = _act.localizedStrings[Resource.String.SMTPServerPortString];

            serverInput.EditComponent.Hint = _act.localizedStrings[Resource.String.insertHintSMTPServer];
            // Sets a lower bound of 1 for the port and turns its check on; what happens to a
            // smaller entry is left to the integer widget.
            portInput.EditComponent.MinValue = 1;
            portInput.EditComponent.CheckMinValue = true;

            InitializeMasterData();
            return view;
        }

        /// <summary>
        /// Must run after the widgets are found and after the fields are loaded; otherwise it would
        /// write empty or default values into the form.
        /// </summary>
        private void InitializeMasterData()
        {
            ((TextView)(serverInput.EditComponent)).Text = smtp_serverName;
            ((TextView)(userIdInput.EditComponent)).Text = smtp_userId;
            ((TextView)(passwordInput.EditComponent)).Text = smtp_psw;
            ((SwitchButtonBase)(sslSwitch.SwitchComponent)).Checked = smtp_enableSSL;
            portInput.EditComponent.Value = smtp_port;
        }

    }
}
