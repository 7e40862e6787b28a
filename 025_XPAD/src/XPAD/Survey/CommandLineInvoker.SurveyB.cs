namespace Surveying
{
    /// <summary>
    /// Members of the job document that the survey screens (Survey L-Z) use.
    /// </summary>
    public partial class CommandLineInvoker
    {
        /// <summary>
        /// The folder of the points' photos and sketches beside a job file ("job" + suffix), the
        /// one the sketch panel (012's PanelSketch) keeps them in.
        /// </summary>
        public const string PHOTOS_FOLDER_EXTENSION = "_Img";

        /// <summary>The file in the app's data folder that the points list writes the points to share into.</summary>
        public const string ShareFileName = "SharedPoints.txt";
    }
}
