/*
 * Implements several survey export formats for the MainExport activity, each built from up to
 * three parts. A Start method sets dialogMessage and launches a ProgressDialogTask. A worker
 * method builds a format-specific writer on exportPath and feeds it callbacks into
 * document.Survey. A completion callback reports success through OK or ShowExportedFiles, or shows
 * a toast on failure. Most workers first reset the shared exportedCount, exportFlags and
 * exportMode fields from ResourceIds. While the writer runs, its OnSetProgressBar event is routed
 * to the task's progress delegate. Any exception inside a worker is swallowed and turned into a
 * boolean read from ResourceIds.
 */
using System;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Dialogs;
using MIRITIA.ImportExport;
using Surveying;
using Toast = MIRITIA.Core.Toast;

namespace XPAD.ImportExport
{
    public partial class MainExport : BaseTabFormActivity, IOnBarListener 
    {
        #region private methods

        #region ESRI Shape
        /// <summary>
        /// Worker for the ESRI shape export; unlike the other workers it reads an argument from s.
        /// That argument decides whether a local transformation is applied. The chosen callback set
        /// depends on the licence check.
        /// </summary>
        private bool ExportEsriShape(ProgressDialogTaskUpdateProgressProc updateDelegate, params Java.Lang.String[] s)
        {
            try
            {
                exportedCount = ResourceIds.GetInt(251953);
                exportFlags = ResourceIds.GetInt(251957);
                exportMode = ResourceIds.GetInt(251961);
                // The element of s at a ResourceIds index is parsed with Convert.ToInt32 and
                // compared with another ResourceIds value. If s is too short or the text is not
                // numeric, an exception is thrown and handled by the catch below.
                bool bApplyLocalTransf = Convert.ToInt32(s[ResourceIds.GetInt(251965)].ToString()) == ResourceIds.GetInt(251969);
                TEsriShape esriShape = new TEsriShape(this, exportPath);
                // Subscribing the task's delegate lets the writer's progress reports drive the
                // progress dialog for the length of Export.
                esriShape.OnSetProgressBar += updateDelegate.Invoke;

                // This starting value is always replaced, because both branches below assign the
                // result of Export.
                bool bExportResult = ResourceIds.GetInt(251973) != 0;
                // When the licence feature is present, the GIS feature, attribute-header and
                // attribute callbacks are passed. Otherwise those three arguments are null, while
                // the point, coordinate and drawing-entity callbacks stay the same.
                if (LicenseManager.IsFeatureTen())
                {
                    bExportResult = esriShape.Export(document.Survey.External_PointCount,
                                                     document.Survey.External_FindPointByID,
                                                     document.Survey.External_ExportTopoPoint, 
                                                     document.Survey.External_GetGISFeature,
                                                     document.Survey.External_GetGISAttributesHeader, 
                                                     document.Survey.External_GetGISAttributes, 
                                                     document.External_CalculateNEZ, 
                                                     document.External_CalculateLLH,
                                                     document.Survey.External_SurveyDrawingEntitiesCount,
                                                     document.Survey.External_GetSurveyDrawingEntity,
                                                     bApplyLocalTransf, out exportedCount);
                }
                else
                {
                    bExportResult = esriShape.Export(document.Survey.External_PointCount,
                                                     document.Survey.External_FindPointByID,
                                                     document.Survey.External_ExportTopoPoint, 
                                                     null, null, null,
                                                     document.External_CalculateNEZ, 
                                                     document.External_CalculateLLH,
                                                     document.Survey.External_SurveyDrawingEntitiesCount, 
                                                     document.Survey.External_GetSurveyDrawingEntity,
                                                     bApplyLocalTransf, out exportedCount);
                }

                // Detaches the progress handler so the writer no longer holds a reference to the
                // task's delegate.
                esriShape.OnSetProgressBar -= updateDelegate.Invoke;

                return bExportResult;
            }
            catch
            {
                // Every exception type ends here, so the caller only sees the boolean read from
                // ResourceIds, not the cause.
                return ResourceIds.GetInt(251977) != 0;
            }
        }
        /// <summary>
        /// Completion for the ESRI export. On success it passes OK a name made from the document
        /// file name without its extension plus a string-table suffix; for example, a file path
        /// ending in Site1.xyz yields Site1 followed by that suffix.
        /// </summary>
        private void OnEsriExportFinished(bool bResult)
        {
            if (bResult)
            {
                OK(System.IO.Path.GetFileNameWithoutExtension(MainActivity.AppActivity.Document.FilePath) + StringTable.GetString2(59525), ResourceIds.GetInt(251981) != 0);
            }
            else
            {
                // The failure text is taken from the messages array at an index given by
                // ResourceIds.
                Toast.MakeText(this, messages[ResourceIds.GetInt(251985)], (ToastLength)ResourceIds.GetInt(251989)).Show();
            }
        }
        #endregion

        #region Sokkia SDR
        /// <summary>
        /// dialogMessage is set before the task is created, so it is already in place once the task
        /// runs. The argument array passed to Execute has a length from ResourceIds and holds only
        /// null elements, which is fine because ExportSokkiaSdr never reads s.
        /// </summary>
        private void StartSokkiaExport()
        {
            dialogMessage = StringTable.GetString2(59411);
            new ProgressDialogTask(this, StringTable.GetString2(59534), messages[ResourceIds.GetInt(251993)],
                                   new ProgressDialogTaskMainProc(ExportSokkiaSdr),
                                   new ProgressDialogTaskCompleteProc(OnSokkiaExportFinished), ResourceIds.GetInt(251997) != 0).
                                   Execute(new Java.Lang.String[ResourceIds.GetInt(252001)]);
        }
        /// <summary>
        /// Worker for the Sokkia SDR export. It passes the writer the TPS measurement-book
        /// callbacks together with the point count, point export and point type callbacks.
        /// </summary>
        private bool ExportSokkiaSdr(ProgressDialogTaskUpdateProgressProc updateDelegate, params Java.Lang.String[] s)
        {
            try
            {
                exportedCount = ResourceIds.GetInt(252005);
                exportFlags = ResourceIds.GetInt(252009);
                exportMode = ResourceIds.GetInt(252013);
                // The writer receives both the destination path and the document's own file path.
                SokkiaSdr s33 = new SokkiaSdr(exportPath, document.FilePath);
                s33.OnSetProgressBar += updateDelegate.Invoke;
                // Only the TPS variant of the measurement-book export is handed over here, so GPS
                // books are not offered to this writer.
                bool bExportResult = s33.Export(document.Survey.External_MeasBookCount,
                                    document.Survey.External_MeasBookType,
                                    document.Survey.External_ExportMeasBookTPS,
                                    document.Survey.External_PointCount,
                                    document.Survey.External_ExportTopoPoint,
                                    document.Survey.External_PointType);
                s33.OnSetProgressBar -= updateDelegate.Invoke;

                return bExportResult;
            }
            catch
            {
                return ResourceIds.GetInt(252017) != 0;
            }
        }
        private void OnSokkiaExportFinished(bool bResult)
        {
            if (bResult)
            {
                OK();
            }
            else
            {
                Toast.MakeText(this, messages[ResourceIds.GetInt(252021)], (ToastLength)ResourceIds.GetInt(252025)).Show();
            }
        }
        #endregion

        #region ALRINOR IDX
        /// <summary>
        /// Starts the ALRINOR IDX export with the same task pattern as the other formats. Its
        /// argument array likewise contains only null elements.
        /// </summary>
        private void StartAlrinorExport()
        {
            dialogMessage = StringTable.GetString2(59402);
            new ProgressDialogTask(this, StringTable.GetString2(59055), messages[ResourceIds.GetInt(252029)],
                                new ProgressDialogTaskMainProc(ExportAlrinorIdx),
                                new ProgressDialogTaskCompleteProc(OnAlrinorExportFinished), ResourceIds.GetInt(252033) != 0).
                                Execute(new Java.Lang.String[ResourceIds.GetInt(252037)]);
        }
        /// <summary>
        /// Worker for the ALRINOR IDX export. It fills in the job header fields before calling
        /// Export, because Export writes its output in a single call.
        /// </summary>
        private bool ExportAlrinorIdx(ProgressDialogTaskUpdateProgressProc updateDelegate, params Java.Lang.String[] s)
        {
            try
            {
                exportedCount = ResourceIds.GetInt(252041);
                exportFlags = ResourceIds.GetInt(252045);
                exportMode = ResourceIds.GetInt(252049);
                TAlrinorIDX alrinorIDX = new TAlrinorIDX(exportPath);
                // The job name is the document file name without its extension, the owner comes
                // from VolumeStore, and the creation time is the VolumeStore timestamp.
                alrinorIDX.m_JobName = System.IO.Path.GetFileNameWithoutExtension(document.FilePath);
                alrinorIDX.m_operator = document.VolumeStore.Owner;
                alrinorIDX.m_JobDateCreateion = document.VolumeStore.Timestamp;
                alrinorIDX.OnSetProgressBar += updateDelegate.Invoke;
                // The final argument passes the angle type from the document's line-store units,
                // so angles are written in that setting.
                bool bExportResult = alrinorIDX.Export(document.Survey.External_MeasBookCount,
                                                    document.Survey.External_MeasBookType,
                                                    document.Survey.External_ExportMeasBookTPS,
                                                    document.Survey.External_PointCount,
                                                    document.Survey.External_ExportTopoPoint,
                                                    document.Survey.External_PointType,
                                                    document.LineStore.DistanceUnits2.AngleType);
                alrinorIDX.OnSetProgressBar -= updateDelegate.Invoke;

                return bExportResult;
            }
            catch
            {
                return ResourceIds.GetInt(252053) != 0;
            }
        }
        private void OnAlrinorExportFinished(bool bResult)
        {
            if (bResult)
            {
                OK();
            }
            else
            {
                Toast.MakeText(this, messages[ResourceIds.GetInt(252057)], (ToastLength)ResourceIds.GetInt(252061)).Show();
            }
        }
        #endregion

        #region Default export
        /// <summary>
        /// The progress dialog message for the default export comes from
        /// CommandLineInvoker.DxfAutocadTitle rather than from the string table.
        /// </summary>
        private void StartDefaultExport()
        {
            dialogMessage = CommandLineInvoker.DxfAutocadTitle;
            new ProgressDialogTask(this, StringTable.GetString2(59555), messages[ResourceIds.GetInt(252065)],
                                   new ProgressDialogTaskMainProc(RunDefaultExport),
                                   new ProgressDialogTaskCompleteProc(OnDefaultExportFinished), ResourceIds.GetInt(252069) != 0).
                                   Execute(new Java.Lang.String[ResourceIds.GetInt(252073)]);
        }
        private bool RunDefaultExport(ProgressDialogTaskUpdateProgressProc updateDelegate, params Java.Lang.String[] s)
        {
            try
            {
                exportedCount = ResourceIds.GetInt(252077);
                exportFlags = ResourceIds.GetInt(252081);
                exportMode = ResourceIds.GetInt(252085);
                // The zip export takes the progress delegate directly, so there is no event to
                // attach or detach here.
                return document.ExportZipArchive(exportPath, updateDelegate);
            }
            catch
            {
                return ResourceIds.GetInt(252089) != 0;
            }
        }
        private void OnDefaultExportFinished(bool bResult)
        {
            if (bResult)
            {
                OK();
            }
            else
            {
                // Unlike most other failures, this toast text comes from the string table rather
                // than from the messages array.
                Toast.MakeText(this, StringTable.GetString2(59580), (ToastLength)ResourceIds.GetInt(252093)).Show();
            }
        }
        #endregion

        #region BRIMETO NIS
        private void StartBrimetoNisExport()
        {
            dialogMessage = StringTable.GetString2(59443);
            new ProgressDialogTask(this, StringTable.GetString2(59689), messages[ResourceIds.GetInt(252097)],
                                new ProgressDialogTaskMainProc(ExportBrimetoNis),
                                new ProgressDialogTaskCompleteProc(OnBrimetoNisExportFinished), ResourceIds.GetInt(252101) != 0).
                                Execute(new Java.Lang.String[ResourceIds.GetInt(252105)]);
        }
        /// <summary>
        /// Worker for the BRIMETO NIS export. Unlike the other workers, it leaves exportedCount,
        /// exportFlags and exportMode as they were; exportedCount is set later in the completion
        /// callback.
        /// </summary>
        private bool ExportBrimetoNis(ProgressDialogTaskUpdateProgressProc updateDelegate, params Java.Lang.String[] s)
        {
            try
            {
                TBrimetoNIS nis = new TBrimetoNIS(this, exportPath);
                nis.OnSetProgressBar += updateDelegate.Invoke;
                // Drawing entities are passed first, along with point lookup by ID, point export,
                // point count and point type callbacks, so that entities can resolve the points
                // they refer to.
                bool bExportResult = nis.Export(document.Survey.External_SurveyDrawingEntitiesCount,
                                document.Survey.External_GetSurveyDrawingEntity,
                                document.Survey.External_FindPointByID,
                                document.Survey.External_ExportTopoPoint,
                                document.Survey.External_PointCount, document.Survey.External_PointType);
                nis.OnSetProgressBar -= updateDelegate.Invoke;

                return bExportResult;
            }
            catch
            {
                return ResourceIds.GetInt(252109) != 0;
            }
        }
        private void OnBrimetoNisExportFinished(bool bResult)
        {
            if (bResult)
            {
                // The reported count is the number of survey drawing entities rather than points.
                exportedCount = document.Survey.External_SurveyDrawingEntitiesCount();
                // The NIS result goes through ShowExportedFiles with an explicit title and import/export
                // type rather than the plain OK() used by the other formats.
                ShowExportedFiles(StringTable.GetString2(59689),
                    (ImportExportType)ResourceIds.GetInt(252113));
            }
            else
            {
                Toast.MakeText(this, StringTable.GetString2(59712), (ToastLength)ResourceIds.GetInt(252117)).Show();
            }
        }
        #endregion

        #region 12D
        private void StartT12DExport()
        {
            dialogMessage = StringTable.GetString2(59452);
            new ProgressDialogTask(this, StringTable.GetString2(59779), messages[ResourceIds.GetInt(252121)],
                                new ProgressDialogTaskMainProc(ExportT12D),
                                new ProgressDialogTaskCompleteProc(OnT12DExportFinished), ResourceIds.GetInt(252125) != 0).
                                Execute(new Java.Lang.String[ResourceIds.GetInt(252129)]);
        }
        /// <summary>
        /// Worker for the 12D export. It hands the writer the GPS and TPS measurement-book
        /// callbacks but no point or drawing callbacks.
        /// </summary>
        private bool ExportT12D(ProgressDialogTaskUpdateProgressProc updateDelegate, params Java.Lang.String[] s)
        {
            try
            {
                T12D trim = new T12D(this, exportPath);
                trim.OnSetProgressBar += updateDelegate.Invoke;
                bool bExportResult = trim.Export(document.Survey.External_MeasBookCount,
                                    document.Survey.External_MeasBookType,
                                    document.Survey.External_ExportMeasBookGPS,
                                    document.Survey.External_ExportMeasBookTPS);
                trim.OnSetProgressBar -= updateDelegate.Invoke;

                return bExportResult;
            }
            catch
            {
                return ResourceIds.GetInt(252133) != 0;
            }
        }
        /// <summary>
        /// Completion for the 12D export. On failure it shows a string-table message rather than an
        /// entry from the messages array.
        /// </summary>
        private void OnT12DExportFinished(bool bResult)
        {
            if (bResult)
            {
                OK();
            }
            else
            {
                Toast.MakeText(this, StringTable.GetString2(59786), (ToastLength)ResourceIds.GetInt(252137)).Show();
            }
        }
        #endregion

        #region N4CE export
        /// <summary>
        /// Runs RunN4ceExport and completes through OnN4ceExportCompleted. Both are defined outside
        /// this region.
        /// </summary>
        private void StartN4ceExport()
        {
            // Sets the message shown by the N4CE progress dialog before the task is created.
            dialogMessage = StringTable.GetString2(59461);
            new ProgressDialogTask(this, StringTable.GetString2(59837), messages[ResourceIds.GetInt(252141)],
                                   new ProgressDialogTaskMainProc(RunN4ceExport),
                                   new ProgressDialogTaskCompleteProc(OnN4ceExportCompleted), ResourceIds.GetInt(252145) != 0).
                                   Execute(new Java.Lang.String[ResourceIds.GetInt(252149)]);
        }
        #endregion
        #endregion
    }
}
