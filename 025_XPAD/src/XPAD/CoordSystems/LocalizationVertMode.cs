namespace XPAD.CoordSystems
{
    /// <summary>
    /// How the heights of a job are localized (CoordinateLocalizer.VerticalMode).
    /// </summary>
    public enum LocalizationVertMode
    {
        NONE,
        GEOID_ONDULATION,
        CONVERGENZECALCOLATE,
        InclinedPlane,
        GPS,
        Elev2D,
        ElevCamera,
        Manual,
        VTX,
        None = NONE
    }
}
