/*
 * Shows an SMTP settings page with fields for server, user name, password, SSL switch and port.
 * The starting values are copied from the SMTP monitor settings reached through
 * MainActivity.AppActivity. They are loaded in the constructor that takes the activity or, when
 * the parameterless constructor ran, in OnCreateView. The host activity supplies only the
 * localized captions and the server hint. OnPause copies the widget contents into the private
 * fields, and refresh writes those fields into a newly inflated view, so edits survive the view
 * being destroyed and recreated.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using MIRITIA.Components.UI;                                                                                
namespace XPAD.Monitor
{
    public class MonitorGPSSettings_STMPFragment : Fragment
    {
        #region variables
        public View view;
        private MonitorGPSSettingsActivity m_centralActivity;
        /// <summary>
        /// The widget fields are internal, so other code in the assembly can read the edited values
        /// directly from them.
        /// </summary>
        internal PanelTextInput serverInput;
        internal PanelTextInput userIdInput;
        internal PanelPasswordInput passwordInput;
        internal PanelSwitchInput sslInput;
        internal PanelIntegerInput portInput;
        private string m_smtpServerName;
        private string m_UserName;
        private string m_Password;
        private bool m_blnEnableSSL;
        private int m_iPort;
        #endregion

        #region constructor
        /// <summary>
        /// constructor
        /// </summary>
        public MonitorGPSSettings_STMPFragment()
        {

        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="activity"></param>
        public MonitorGPSSettings_STMPFragment(MonitorGPSSettingsActivity activity)
        {
            m_centralActivity = activity;
            // The values are read from the global MainActivity.AppActivity, not from the activity
            // parameter, which is kept only for its LocalizedStrings.
            m_smtpServerName = MainActivity.AppActivity.MonitorGPS.MonitorSettings.SMTPSettings.ServerName;
            m_UserName = MainActivity.AppActivity.MonitorGPS.MonitorSettings.SMTPSettings.UserID;
            m_Password = MainActivity.AppActivity.MonitorGPS.MonitorSettings.SMTPSettings.Psw;
            m_blnEnableSSL = MainActivity.AppActivity.MonitorGPS.MonitorSettings.SMTPSettings.EnableSSL;
            m_iPort = MainActivity.AppActivity.MonitorGPS.MonitorSettings.SMTPSettings.Port;

        }
        #endregion

        #region  OnPause
        /// <summary>
        /// restituisco il valore della vista prima della pausa
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            // Each field takes the widget's current content, so refresh later restores exactly
            // what was on screen, including an empty server name.
            m_smtpServerName = serverInput.EditComponent.Text;
            m_UserName = userIdInput.EditComponent.Text;
            m_Password = passwordInput.EditComponent.Text;
            m_blnEnableSSL = sslInput.SwitchComponent.Checked;
            // The port is taken from the integer editor's Value, so it is kept and restored as a
            // number rather than as text.
            m_iPort = portInput.EditComponent.Value;
        }
        #endregion

        #region  OnCreateView
        public override View OnCreateView(LayoutInflater inflater,ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Menu.STMPFragment, container, false);
            serverInput = view.FindViewById<PanelTextInput>(Resource.Id.ID_smtp_server);
            userIdInput = view.FindViewById<PanelTextInput>(Resource.Id.ID_stmp_user_name);
            passwordInput = view.FindViewById<PanelPasswordInput>(Resource.Id.ID_stmp_user_password);
            sslInput = view.FindViewById<PanelSwitchInput>(Resource.Id.ID_stmp_enable_ssl);
            portInput = view.FindViewById<PanelIntegerInput>(Resource.Id.ID_stmp_port);
            // This happens only when the parameterless constructor was used. The settings are then
            // loaded here from the same global source as in the other constructor. The cast throws
            // if the host is not a MonitorGPSSettingsActivity.
            if (m_centralActivity == null)
            {
                m_centralActivity = (MonitorGPSSettingsActivity)Activity;
                m_smtpServerName = MainActivity.AppActivity.MonitorGPS.MonitorSettings.SMTPSettings.ServerName;
                m_UserName = MainActivity.AppActivity.MonitorGPS.MonitorSettings.SMTPSettings.UserID;
                m_Password = MainActivity.AppActivity.MonitorGPS.MonitorSettings.SMTPSettings.Psw;
                m_blnEnableSSL = MainActivity.AppActivity.MonitorGPS.MonitorSettings.SMTPSettings.EnableSSL;
                m_iPort = MainActivity.AppActivity.MonitorGPS.MonitorSettings.SMTPSettings.Port;
            }

            serverInput.Caption = m_centralActivity.LocalizedStrings[(int)dSettings.TEXT_smtp_server_name];
            userIdInput.Caption = m_centralActivity.LocalizedStrings[(int)dSettings.TEXT_stmp_user_name];
            passwordInput.Caption = m_centralActivity.LocalizedStrings[(int)dSettings.TEXT_stmp_user_password];
            sslInput.Caption = m_centralActivity.LocalizedStrings[(int)dSettings.TEXT_stmp_enable_ssl];
            portInput.Caption = m_centralActivity.LocalizedStrings[(int)dSettings.TEXT_stmp_port];

            // The hint shows only while the server field is empty.
            serverInput.EditComponent.Hint = m_centralActivity.LocalizedStrings[(int)dSettings.TEXT_stmp_example];

            // The bound settings are applied before refresh, so the stored port is written into an
            // editor that is already configured.
            portInput.EditComponent.MinValue = 0;
            portInput.EditComponent.CheckMinValue = false;
            refresh();
            return view;
        }
        #endregion
        #region refresh
        void refresh()
        {
            // Every value comes from the fields, never directly from the settings, so values saved
            // by OnPause take precedence on a redraw.
            serverInput.EditComponent.Text = m_smtpServerName;
            userIdInput.EditComponent.Text = m_UserName;
            passwordInput.EditComponent.Text = m_Password;
            sslInput.SwitchComponent.Checked = m_blnEnableSSL;
            portInput.EditComponent.Value = m_iPort;
        }
        #endregion


    }
}
