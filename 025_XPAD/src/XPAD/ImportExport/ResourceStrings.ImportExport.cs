namespace Surveying
{
    /// <summary>
    /// The export formats' descriptions and the language form of the formats' suffixes that the
    /// export list reads (MainExport.GetExportList): hidden strings, which give the default (empty)
    /// as StringTable's do.
    /// </summary>
    public static partial class ResourceStrings
    {
        public static readonly string LANG_PREFIX = "", XPAD_EXPORT_FILESUFFIXES = "",
            XPAD_EXPORT_FILE_CPO = "", XPAD_EXPORT_FILE_CSV = "", XPAD_EXPORT_FILE_GN713 = "",
            XPAD_EXPORT_FILE_SZG = "", XPAD_EXPORT_FILE_TABSIII = "", XPAD_EXPORT_FILE_TX455 = "",
            XPAD_EXPORT_FILE_WND = "", XPAD_EXPORT_FILE_WND2 = "", XPAD_EXPORT_FILE_X3 = "",
            XPAD_EXPORT_FILE_XY = "", XPAD_EXPORT_FILE_Z = "";
    }
}
