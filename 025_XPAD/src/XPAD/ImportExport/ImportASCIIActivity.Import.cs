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

        /// <summary>
        /// The export task: writes the job's topo or datum points to ImportFilePath with the
        /// scheme's separator, header (its header rows, SchemeOption, as SaveSchemeData stores
        /// them) and columns, in the job's units and decimals. The report
        /// page shows the count written (nothing is renamed or ignored on export). Other data types
        /// are not exported here.
        /// </summary>
        private bool LoadStructuredFileData(ProgressDialogTaskUpdateProgressProc updateProgress, params Java.Lang.String[] args)
        {
            if (DataMode != TImportExportASCIIData.ExportTopoPoints && DataMode != TImportExportASCIIData.ExportDatumPoints)
                return false;
            bool datumPoints = DataMode == TImportExportASCIIData.ExportDatumPoints;
            TExternal_ExportPoint exportPoint = datumPoints
                ? new TExternal_ExportPoint(ActiveDocument.Survey.External_ExportRefPoint)
                : new TExternal_ExportPoint(ActiveDocument.Survey.External_ExportTopoPoint);
            int exported;
            try
            {
                ImportExporter.ExportPoints(new TExternal_PointCount(ActiveDocument.Survey.External_PointCount), exportPoint,
                    new TExternal_PointType(ActiveDocument.Survey.External_PointType), datumPoints, ImportFilePath,
                    ActiveDocument.LineStore.Units.DistanceUnit, ActiveDocument.LineStore.Units.AngleUnit,
                    ActiveDocument.LineStore.Precision.CoordDecimals, ActiveDocument.LineStore.Precision.HeightDecimals,
                    ActiveDocument.LineStore.Precision.LatLongOutDec, Delimiter, SchemeOption > 0, ColumnMappings, false, out exported);
            }
            catch (System.Exception)
            {
                return false;
            }
            m_PrevChainageColumn = exported;
            m_PrevLineBegin = 0;
            m_PrevLineEnd = 0;
            return true;
        }
    }
}
