namespace XPAD.Survey
{
    /// <summary>The resolution a remote-point photo was taken at; the calibration file is chosen by it.</summary>
    public enum PhotoResolution
    {
        P_Default = 0,
        PhotoResolutionFullSize = 1,
        PhotoResolutionMiddleSize = 2,
        PHRES_12 = 3,
    }
}
