namespace XPAD.Roads
{
    /// <summary>
    /// The extras the road manager exchanges with the screens it starts: the file the open-file
    /// dialog returns, and the import dialog's format ("Type", read by dlgImportCLIP).
    /// </summary>
    internal static class Params
    {
        internal const string PARAM_FILENAME = MIRITIA.FileDialogs.OpenFileActivity.PARAM_SELECTED_FILE;
        internal const string PARAM_XML_TYPE = "Type";
        internal const int PARAM_XML_XML = (int)dlgImportCLIP.TType.CLIP;
    }
}
