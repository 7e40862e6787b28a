using Surveying;

namespace XPAD.Survey
{
    /// <summary>The app's settings that a topo point's save and share use.</summary>
    public static class XPADApplicationConfig
    {
        /// <summary>The sound in the app's sounds folder played when a point is stored (the one the pole-cone measure plays on storing).</summary>
        public const string SAVING_SOUND_FILE = "tie32b.wav";

        /// <summary>The start of a shared point's subject: the app's name.</summary>
        public static string EXPORT_ARCHIVE_HEADING
        {
            get { return MainActivity.APP_NAME; }
        }
    }

    /// <summary>
    /// The DXF export's options that a topo point's DXF output reads from the CAD settings'
    /// DXFOptions, beside the export screen's (TImportExportDXFOptions). No screen sets them yet.
    /// </summary>
    public static class DXFExportOptions
    {
        public const XPAD.CAD.TImportExportDXFOptions BLOCKS = (XPAD.CAD.TImportExportDXFOptions)(1 << 15);
        public const XPAD.CAD.TImportExportDXFOptions PHOTOS_AS_EXTERNAL_REFERENCES = (XPAD.CAD.TImportExportDXFOptions)(1 << 16);
    }

    /// <summary>
    /// The separators of a point's GIS attributes as the ASCII output gives them
    /// (GISFeatures.Attributes_ASCIIOut: name, output field separator, value, list separator).
    /// </summary>
    public static class XADCollection
    {
        /// <summary>GIS data longer than this carries attributes.</summary>
        public const int MIN_ACAD_ATTRIBUTES = 0;
        public const char NOJABA_SEP = ';';
        public static readonly char NOJABA_AND = XPAD.GIS.Const.EpgsOutput.OUTPUT_FIELD_SEPARATOR.Length > 0 ? XPAD.GIS.Const.EpgsOutput.OUTPUT_FIELD_SEPARATOR[0] : '\0';
    }
}
