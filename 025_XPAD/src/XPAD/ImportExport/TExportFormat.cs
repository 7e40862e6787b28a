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
    }
}
