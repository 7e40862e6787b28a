namespace XPAD.ImportExport
{
    /// <summary>The list MainExport.GetExportList builds: for mail, for restore, for drawings, or the job's own formats.</summary>
    public enum TExportType
    {
        XPAD = 0,
        ET_MAIL,
        ET_RESTORE,
        ET_DXF,
        STANDARD,
        CAD,
        LOCAL,
    }

    /// <summary>An export format of MainExport.GetExportList: its key (the file kind, e.g. "CSV" or "In.DXF") and its description.</summary>
    public class TExportFormat
    {
        public string Key;
        public string Name;

        public TExportFormat(string key, string name)
        {
            Key = key;
            Name = name;
        }

        /// <summary>
        /// The export screen's format number (MainExport.EXPORT_*) of the file kind, which its menu
        /// rows carry as their tag: a drawing (DXF), text files (CSV, TXT), LandXML (XML), Google
        /// Earth (KML) and the job's own file (BIN); EXPORT_NONE for a kind that has no exporter
        /// there, whose row does nothing.
        /// </summary>
        public short ID
        {
            get
            {
                switch (Key)
                {
                    case "DXF": case "In.DXF": return MainExport.EXPORT_DXF;
                    case "CSV": case "TXT": return MainExport.EXPORT_ASCII;
                    case "XML": return MainExport.EXPORT_LANDXML;
                    case "KML": return MainExport.EXPORT_GOOGLEKML;
                    case "BIN": case "RESTORE BIN": return MainExport.EXPORT_XPAD_OFFICE;
                    default: return MainExport.EXPORT_NONE;
                }
            }
        }
    }

    /// <summary>
    /// The export pages' texts: the file name caption's place in the screen's language form
    /// ("IMPEXP", after the places the screen reads by number) and the caption of the local list,
    /// a hidden string that gives the default (empty) as StringTable's do.
    /// </summary>
    internal static class EXPORTSTANDARD_en
    {
        internal const int FILENAME = 31;
        internal static readonly string LOCAL = "";
    }
}
