namespace XPAD.Monitor
{
    /// <summary>Indices of the monitoring settings screen's strings for the auto-stop warning.</summary>
    internal enum TPSCommandTranslation
    {
        AUTO_STOP_1 = 100,
        AUTO_STOP_2,
        AUTO_STOP_3,
    }

    /// <summary>Indices of the GPS monitoring settings' strings (MonitorGPSSettingsActivity.LocalizedStrings) for the main page.</summary>
    internal enum StringID
    {
        MonitorGPSSettings_panelLoggingRate = 0,
        MonitorGPSSettings_panelDeleteLoggingRate,
        MonitorGPSSettings_panelSendLogRate,
        MonitorGPSSettings_panelRefTime,
    }

    /// <summary>Indices of the GPS monitoring settings' strings (MonitorGPSSettingsActivity.LocalizedStrings) for the report and mail pages.</summary>
    internal enum dSettings
    {
        TEXT_email_report = 20,
        TEXT_report_receiver,
        TEXT_smtp_server_name,
        TEXT_stmp_user_name,
        TEXT_stmp_user_password,
        TEXT_stmp_enable_ssl,
        TEXT_stmp_port,
        TEXT_stmp_example,
    }

    /// <summary>Indices of the monitoring result screen's labels (MonitorTPSResult.Labels) for a result's state.</summary>
    internal enum TPSMonitorState
    {
        None = 20,
    }
}
