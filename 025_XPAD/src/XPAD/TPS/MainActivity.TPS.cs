namespace XPAD
{
    /// <summary>
    /// The language form and its label indices that the automatic free station settings read
    /// (TPSAutoFreeStationSettings). The language files hold none yet; the names and numbers are
    /// this build's (see README).
    /// </summary>
    public partial class MainActivity
    {
        public const string MODULE_NAME = "MainActivity";

        public enum LABELS
        {
            labelAutoFSSettings = 0,
            labelTPSName,
            labelTargetType,
            labelTargetHeight,
            labelAutoDetectFs,
            labelCatadioptricIR,
            labelReflective,
            labelRT360IR,
            labelHDS,
            labelRecklessReflectorIR,
            labelOther,
        }
    }
}
