namespace Surveying
{
    /// <summary>
    /// Members of the job document that the survey screens (Survey A-K) use.
    /// </summary>
    public partial class CommandLineInvoker
    {
        /// <summary>
        /// The extension of the static survey's temporary log of a receiver (in the app's data
        /// folder, named after the receiver's serial number). No file of the app holds its value;
        /// this is a plain name of this build.
        /// </summary>
        public const string TempLogExtension = ".tmp";
    }
}
