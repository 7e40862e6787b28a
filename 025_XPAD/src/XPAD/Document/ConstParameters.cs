/*
 * Holds the keys, as compile-time constants, under which values are put into and read from the
 * extras; a value only arrives when sender and reader use the same constant. Every key is a
 * distinct string, so no two values overwrite each other in one set of extras.
 */
namespace XPAD.Document
{
    /// <summary>
    /// The names of the extras that the external documents screen reads from the screens it starts.
    /// </summary>
    public static class ConstParameters
    {
        public const string PARAM_FILENAME = "_fileName";
        public const string PARAM_POSX = "_x";
        public const string PARAM_POSY = "_y";
        public const string PARAM_POSZ = "_posz";
        public const string PARAM_OPTIONS = "_options";
        public const string PARAM_PROJECTION = "_projection";
        public const string PARAM_FORMAT = "_format";
        public const string PARAM_OUTSIDEPROJECTION = "_outsideprojection";
        public const string PARAM_INSIDEPROJECTION = "_insideprojection";
        public const string PARAM_IMAGEROTATION = "_imagerotation";
        public const string PARAM_CHANGED = "_changed";
        public const string PARAM_COPYFILETOPROJFOLDER = "_copyfiletoprojfolder";
        public const string PARAM_KEEPSTYLEFORASHAPE = "_keepstyleforashape";
    }
}
