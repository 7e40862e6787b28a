namespace XPAD.Survey
{
    /// <summary>The page or measure mode of the pole and cone hidden-point screen.</summary>
    public enum FragmentPage
    {
        Unknown = 0,
        Pole = 1,
        Cone = 2,
        PointMeasure = 3,
        Calibrate = 4,
        ShowPoints = 5,
        Hidden = 6,
    }
}
