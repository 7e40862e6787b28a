namespace Surveying
{
    /// <summary>
    /// Members of the job document that the survey screens use.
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

        /// <summary>What joins a picture point's name and the number that makes it unique in the job.</summary>
        public string EXTENSION_IMAGES_PICPOINTS_ID { get { return "_"; } }

        /// <summary>
        /// The positions of the point labels (name, code, description, station, elevation,
        /// latitude, longitude, height) in the drawing labels' strings that a topo point's DXF
        /// export and share read from the language file (Resource.Raw.acad).
        /// </summary>
        public const int PointName = 0, PointCode = 1, Description = 2, RefStation = 3, ColElev = 4, Lat = 5, Lon = 6, Height = 7;

        /// <summary>The current drawing tool of the line works (dlgLineWorkTools).</summary>
        public XPAD.Survey.DrawingChain DrawingChain = new XPAD.Survey.DrawingChain();
    }
}
