using MIRITIA.Dialogs;
using MIRITIA.ImportExport;

namespace XPAD.ImportExport
{
    public partial class ImportASCIIActivity
    {
        /// <summary>
        /// The import task: reads ImportFilePath with the scheme's separator, header rows, overwrite
        /// choice and columns (as SaveSchemeData stores them) into the job's topo or datum points.
        /// The counts go to the report page in its order: added, renamed, ignored. Other data
        /// types are not imported here.
        /// </summary>
        private bool ImportStructuredFileData(ProgressDialogTaskUpdateProgressProc updateProgress, params Java.Lang.String[] args)
        {
            if (DataMode != TImportExportASCIIData.ImportTopoPoints && DataMode != TImportExportASCIIData.ImportDatumPoints)
                return false;
            bool datumPoints = DataMode == TImportExportASCIIData.ImportDatumPoints;
            TExternal_AddPoint addPoint = datumPoints
                ? new TExternal_AddPoint(ActiveDocument.Survey.External_AddDatumPoint)
                : new TExternal_AddPoint(ActiveDocument.Survey.External_AddTopoPoint);
            int added, ignored, renamed;
            try
            {
                ImportExporter.ImportPoints(addPoint, ActiveDocument.LineStore.Units.Units, datumPoints, ImportFilePath, Delimiter,
                    SchemeOption, HasHeaderRow, ColumnMappings, out added, out ignored, out renamed);
            }
            catch (System.Exception)
            {
                return false;
            }
            m_PrevChainageColumn = added;
            m_PrevLineBegin = renamed;
            m_PrevLineEnd = ignored;
            return true;
        }
    }
}
