namespace XPAD.Monitor
{
    /// <summary>
    /// The files an "FI" command of the monitoring send-data format asks for, by the number the
    /// command gives (ExportTpsReports compares it as decimal text): numbered in the order named.
    /// </summary>
    public enum UMonitorFormatType : short
    {
        TXTCSVPoints = 0,
        DXF_R12_Points = 1,
        TXTCSVSessions = 2,
        DXF_R12_Sessions = 3,
        VDV = 4
    }
}
