namespace MIRITIA
{
    public static partial class Constants
    {
        /// <summary>No index (an intent extra that is missing).</summary>
        public const int C_INT_NIL = -1;
        public const char C_CHAR_SPACE = ' ';
        /// <summary>The extension of a GIS feature library exported to a file (XML), and the file
        /// dialog's filter for it.</summary>
        public const string EXTENSION_IMPORT_EXPORT_CNF = ".gisvalues";
        public const string OPEN_IMPORT_EXPORT_CNF_EXTENSIONS = "*" + EXTENSION_IMPORT_EXPORT_CNF + "|*" + EXTENSION_IMPORT_EXPORT_CNF;
    }
}
