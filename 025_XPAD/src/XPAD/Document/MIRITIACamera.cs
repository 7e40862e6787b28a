namespace XPAD.Document
{
    /// <summary>
    /// The request codes with which the jobs screen (JobsManager) starts the site chooser, the new
    /// job screen and the cloud download, and by which it tells their results apart (they differ
    /// from the screen's other code, RESULT_CLOUDFOLDER_EDITORS); FIRE_CAMERA is the result code
    /// with which it hands a newly made job back to its caller.
    /// </summary>
    public static class MIRITIACamera
    {
        public enum RequestCode
        {
            GET_SITE = 101,
            NEW_JOBDATA = 102,
            DOWNLOAD_CLOUDJOB = 103,
            FIRE_CAMERA = 104,
        }
    }
}
