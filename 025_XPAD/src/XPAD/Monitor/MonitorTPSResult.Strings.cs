namespace XPAD
{
    /// <summary>
    /// Indices of the monitoring result screen's strings (MonitorTPSResult.Labels, its language
    /// file's form) for its title, tabs and menu. The language files hold none yet; the numbers
    /// are this build's (see README).
    /// </summary>
    public static partial class LanguageStrings
    {
        public const int Monitor_TPSResult_Title = 0;
        public const int MonitorTPSResult_TabPoint = 1;
        public const int MonitorTPSResult_TabSession = 2;
        public const int MonitorTPSResult_Menu_ExportASCII = 3;
        public const int MonitorTPSResult_Menu_ExportSpatial = 4;
        public const int MonitorTPSResult_Menu_ExportCustom = 5;
        public const int MonitorTPSResult_Menu_Title = 6;
    }
}

namespace XPAD.Monitor
{
    /// <summary>Indices of the same screen's strings for its page of results by point.</summary>
    internal static class LangTokens
    {
        public const int col_monitor_tpsresult_point = 7;
        public const int col_monitor_tpsresult_point_item_session = 8;
        public const int col_monitor_tpsresult_point_item_childview_erroro = 9;
        public const int col_monitor_tpsresult_point_item_childview_empty = 10;
    }
}
