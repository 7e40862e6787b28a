namespace XPAD.CoordSystems
{
    /// <summary>
    /// How the horizontal coordinates of a job are localized (CoordinateLocalizer.HorizontalMode).
    /// </summary>
    public enum LocalizationHorizMode
    {
        None,
        CoordinateSystem,
        Projection,
        SinglePoint,
        MultiPoints,
        Similarity,
        SubSystem,
        Sensors,
        VERTEX,
        LocalSubSystem,
        // The smart pole's localization by its chain of points (TSmartPoleManager), which the
        // job's settings file names the line chain.
        CHAIN,
        LineChain = CHAIN,
        // The job file's other horizontal modes (SurveyExporter's settings reader): after every
        // other member.
        GPS = CHAIN + 1,
        Camera2D,
        DoubleTap
    }
}
