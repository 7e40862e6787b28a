namespace XPAD
{
    /// <summary>
    /// The app's data files that MainActivity names.
    /// </summary>
    public static partial class XPADConstants
    {
        /// <summary>The recorded echo-sounder data that the echo-sounder simulation profile plays
        /// back, in the app's data folder.</summary>
        public static string EsounderSimulationFile
        {
            get { return System.IO.Path.Combine(MainActivity.AppDataFolder, "ESounderSimulation.txt"); }
        }
    }
}
