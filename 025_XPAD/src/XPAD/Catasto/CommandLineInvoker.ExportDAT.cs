namespace Surveying
{
    /// <summary>
    /// The DAT export's job settings (configuration) and the file its rows are written to for
    /// sharing (beside the job; removed when the export closes).
    /// </summary>
    public partial class CommandLineInvoker
    {
        public const string filetempNamePSV = "temp.psv";

        public ExportDATConfiguration configuration = new ExportDATConfiguration();
    }

    /// <summary>
    /// The DAT export's options: whether its messages are shown as HTML (ShowMessageInfo) and
    /// whether the ".MO" province's export has bases (ExportDatHaveZoccoli, 0 for none). Nothing
    /// in the source sets them, so they keep their defaults.
    /// </summary>
    public class ExportDATConfiguration
    {
        public bool ShowMessageInfo;
        public int ExportDatHaveZoccoli;
    }
}
