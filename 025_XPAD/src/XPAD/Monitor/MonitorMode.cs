namespace XPAD.Monitor
{
    /// <summary>State of the manual monitoring measurement (MonitorTPSManual): idle, measuring or paused.</summary>
    public enum MonitorMode
    {
        NONE,
        START,
        PAUSE,
    }
}
