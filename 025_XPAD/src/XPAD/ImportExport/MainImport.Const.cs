namespace XPAD.ImportExport
{
    public partial class MainImport
    {
        /// <summary>
        /// The import screen's request codes (one a format, set and read by this screen), the
        /// extra the file dialog hands the chosen file back under, and the tag of the menu's
        /// separators (no item index). The numbers are this screen's own.
        /// </summary>
        static class Const
        {
            internal const string FILE_NAME = MIRITIA.FileDialogs.OpenFileActivity.PARAM_SELECTED_FILE;
            internal const int NO_PRN_MNU_ITM = -1;
            internal const int REQUEST_XPAD_XPADDXF_IMPORT_FROM_XPAD = 1, REQUEST_XPAD_CADNET_IMPORT = 2,
                REQUEST_XPAD_ASC_IMPORT = 3, REQUEST_XPAD_GSI_IMPORT = 4, REQUEST_XPAD_GSI_IMPORT_SETTINGS = 5,
                REQUEST_XPAD_TopoXML_Import = 6, REQUEST_XPAD_XML_Import = 7, REQUEST_XPAD_TheoTachy_IMPORT = 8,
                REQUEST_XPAD_KOF_IMPORT = 9, REQUEST_XPAD_ShapeESRI_IMPORT = 10, REQUEST_XPAD_KOF_IMPORT_Big = 11,
                REQUEST_XPAD_XML_IMPORT_RASTER = 12,
                // The request code of the DXF import screen that the DXF choice opens.
                XPAD_IMPORT_FROM_XPAD_TOPO_DEFAULT_COLORS = 13;
        }
    }
}
