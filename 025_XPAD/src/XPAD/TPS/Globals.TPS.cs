namespace XPAD
{
    /// <summary>The app's shared values that the TPS and SmartPole screens read.</summary>
    public static partial class Globals
    {
        /// <summary>What the SmartPole manager's background task waits for (its ExitTask flag).</summary>
        public const bool TASK_EXIT = true;
        public const bool TASK_NOEXIT = false;

        /// <summary>
        /// The least plan distance, in metres, between the station and the point of a remote
        /// elevation: a point closer than this lies almost above the station and gives no
        /// usable elevation. No file gives its value; 0.01 m is a plain choice (see README).
        /// </summary>
        public static double GetMinRemoteElevationToPointPlanDistance()
        {
            return 0.01;
        }
    }
}
