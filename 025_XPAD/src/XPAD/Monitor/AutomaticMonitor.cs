/*
 * Names the monitoring settings texts by position, so each member's implicit value, counted from
 * zero in declaration order, is the index of its text.
 */
namespace XPAD.Monitor
{
    /// <summary>Indices of the monitoring settings screen's strings (MonitorTPSSettingsActivity.localizedStrings).</summary>
    internal enum AutomaticMonitor
    {
        /// <summary>
        /// XM_TPS_SETTINGS_TEXT is 0 and STMP_USERNAME_TEXT_3 is 22, so inserting a member shifts
        /// every later index by one.
        /// </summary>
        XM_TPS_SETTINGS_TEXT,
        TAB_DETECTOR_TEXT,
        TAB_REPORT_TEXT,
        TAB_SEND_DATA_TEXT,
        TAB_SMTP_TEXT,
        SEND_MAIL_TEXT_2,
        SEND_MAIL_TEXT_3,
        FTP_IP_TEXT_2,
        FTP_IP_TEXT_3,
        FTP_USERNAME_TEXT_2,
        FTP_USERNAME_TEXT_3,
        FTP_PASSWORD_TEXT_2,
        FTP_PASSWORD_TEXT_3,
        REPORT_TO_EMAIL_TEXT_2,
        REPORT_TO_EMAIL_TEXT_3,
        SEND_LOG_SMS_TEXT_2,
        SEND_LOG_SMS_TEXT_3,
        STMP_HOST_TEXT_2,
        STMP_HOST_TEXT_3,
        STMP_PORT_NUMBER_TEXT_2,
        STMP_PORT_NUMBER_TEXT_3,
        STMP_USERNAME_TEXT_2,
        STMP_USERNAME_TEXT_3,
    }
}
