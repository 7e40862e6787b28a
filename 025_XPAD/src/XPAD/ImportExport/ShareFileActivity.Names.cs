namespace XPAD.ImportExport
{
    public partial class ShareFileActivity
    {
        /// <summary>The screen's language form (its class name).</summary>
        const string TITLE_IMPORTEXPORT = "ShareFileActivity";

        /// <summary>The places of the screen's texts in its language form, in the order the screen first reads them.</summary>
        enum Language
        {
            expShareFile, expFileDocument, expFileFolder, expFileFormat, expShareDirect, expShareTitle, expShareReadOnly,
            expModeEdit, expShareOpenError, expEditError, expDataConnection, expShareEdit, expSaveError, expShareSaveOK,
            expShareSaveError
        }

        /// <summary>The bar's buttons by the positions OnCreate adds them at (OK, cancel, rename).</summary>
        enum BottomBarButtonType { OK = 0, Cancel = 1, Rename = 2 }

        /// <summary>The extra under which a caller may suggest the shared file's name.</summary>
        static class IE
        {
            internal const string FILE_NAME = "_fileName";
        }
    }
}
