/*
 * Gives each started screen its own number, 1 to 12 with none repeated, so that on return the
 * external documents screen can tell which request an answer belongs to.
 */
namespace XPAD.Document
{
    /// <summary>
    /// The request and result codes of the screens that the external documents screen starts.
    /// </summary>
    public static class ConstRequests
    {
        public const int REQUEST_SELECT_DXF_FILE = 1;
        public const int REQUEST_APPEND_XPADDOC_EXT_DXF = 2;
        public const int REQUEST_SELECT_PROJECT_EXT = 3;
        public const int REQUEST_APPEND_XPADDOC_EXT_SCREENSHOT = 4;
        public const int REQUEST_SELECT_GEOTIFF_FILE = 5;
        public const int REQUEST_IMPORT_RASTER_FILE = 6;
        public const int REQUEST_APPEND_PROJECT_EXT = 7;
        public const int REQUEST_SELECT_EXTERNAL_DOC = 8;
        public const int REQUEST_SELECT_EXTERNAL_DOC_EXT = 9;
        /// <summary>
        /// This one is a result that a returning screen hands back, not a request a screen is
        /// started with, though it takes the next number in the same run.
        /// </summary>
        public const int BACK_RESULT_CODE = 10;
        public const int REQUEST_IMPORT_EXTERNALDOC = 11;
        public const int REQUEST_IMPORT_EXTERNALDOC_UPD = 12;
    }
}
