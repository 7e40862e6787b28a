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
        LocalSubSystem
    }
}
