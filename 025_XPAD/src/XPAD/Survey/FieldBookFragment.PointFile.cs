namespace XPAD.Survey
{
    public partial class FieldBookFragment
    {
        /// <summary>
        /// The names that the picture-point list (LoadPointFile and the photo names) is built with:
        /// the point file beside the job, the empty filter and the characters of the photo names.
        /// No file of the app holds the point file's name; it is a plain name of this build.
        /// </summary>
        private static class AppBase
        {
            public const string RGB_INFO_FILENAME = "rgbinfo.txt";
            public const string EMPTY_NAME = "";
            public const string DOT = ".";
            public const string UNDERSCORE = "_";
            public const string COMMA = ",";
        }

        /// <summary>The extension of a point's photo with its transparency.</summary>
        private const string RGBAplha_PNG_EXT = ".png";
    }
}
