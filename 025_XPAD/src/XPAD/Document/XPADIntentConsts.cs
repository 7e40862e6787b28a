namespace XPAD.Document
{
    /// <summary>
    /// The extras with which the jobs screen hands back the job chosen in its gallery: its file and
    /// its position.
    /// </summary>
    public static class XPADIntentConsts
    {
        public const string ExtraJobFile = "_jobFile";
        public const string ExtraJobBallonLaunch = "_jobBallonLaunch";
        public const string ExtraJobLatitude = "_jobLatitude";
        public const string ExtraJobLongitude = "_jobLongitude";
        public const string ExtraJobElevation = "_jobElevation";
        public const string ExtraJobSpeed = "_jobSpeed";
        public const string ExtraJobAngle = "_jobAngle";
        public const string ExtraJobAccuracy = "_jobAccuracy";
    }
}
