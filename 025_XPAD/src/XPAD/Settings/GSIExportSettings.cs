using MIRITIA.ImportExport;

namespace XPAD.Settings
{
    /// <summary>
    /// The GSI export options remembered between exports (ApplicationSettings.GSIExport): the
    /// data type and the attribute and separator choices of the export dialog.
    /// </summary>
    public class GSIExportSettings
    {
        public TImportExportASCIIData DataType;
        public bool Attribute;
        public bool Attribute_Before;
        public bool CodeAsAttribute;
        public string Separator = "";
        public bool MergeAttribute;
    }
}
