namespace XPAD.Survey
{
    /// <summary>
    /// The outside apps that the survey starts by their package names, by the app's numbering
    /// (entry 6 is the tilted pole's calibration app, which EBubbleClick installs from the app's
    /// assets and starts), and the extras that app takes: the receiver's Bluetooth address and the
    /// distance unit. No file of the app holds the names, so the package names are empty (no such
    /// app is found, and the survey installs it from its assets) and the keys are plain names of
    /// this build.
    /// </summary>
    public static class AndroidUtil
    {
        public static readonly string[] Packages = new string[] { "", "", "", "", "", "", "" };

        public const string AddressApk = "address";
        public const string UnitsApk = "units";
    }
}
