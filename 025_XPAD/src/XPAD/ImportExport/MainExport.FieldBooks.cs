/*
 * Runs a family of field-book exports (Topko, LGE, Meridiana, Leonardo, GeoMap, RTK Latvia and
 * Latvia) as background tasks behind a progress dialog. Each Start method sets dialogMessage from
 * StringTable, builds a ProgressDialogTask that pairs a background method with a completion
 * callback, and calls Execute. Each background method first sets the shared fields exportedCount,
 * exportFlags and exportMode. It then creates a format-specific exporter on exportPath, routes its
 * progress events to the dialog while Export runs, and hands it the survey's External_ methods
 * wrapped as delegates. Exceptions are caught and replaced by a boolean read from ResourceIds. On
 * a true result the completion callback calls OK(); on false it shows a toast.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.ImportExport;
using static MIRITIA.Messages;
using Surveying;
using XPAD;

namespace XPAD.ImportExport
{
    public partial class MainExport : BaseTabFormActivity, IOnBarListener
    {
        #region Export projects

        #region Topko

        /// <summary>
        /// Background step of the Topko export. It returns whatever TExportTopko.Export reports, or
        /// the ResourceIds fallback if anything in the try block throws.
        /// </summary>
        private bool ExportTopkoInBackground(ProgressDialogTaskUpdateProgressProc UpdateProgress, params Java.Lang.String[] Params)
        {
            try
            {
                // These three fields are shared by every export in this class, so each run sets
                // them before the exporter is built. Without this, an export would start from
                // whatever state the previous one left.
                exportedCount = ResourceIds.GetInt(251397);
                exportFlags = ResourceIds.GetInt(251401);
                exportMode = ResourceIds.GetInt(251405);

                // Unlike the other exporters here, TExportTopko also receives the document's full
                // file name, in addition to the activity and exportPath.
                TExportTopko Exporter = new TExportTopko(this, exportPath, document.FileName);
                // Wrapping UpdateProgress.Invoke turns the dialog task's progress delegate into
                // the UpdateProgressProc type that OnSetProgressBar expects, so each progress
                // event the exporter raises reaches the dialog.
                Exporter.OnSetProgressBar += new UpdateProgressProc(UpdateProgress.Invoke);
                // Each survey method is wrapped in the delegate type the matching Export parameter
                // expects, so the exporter pulls counts, types and rows from document.Survey while
                // it writes. Topko is the only exporter here that gets both the topographic and
                // the reference point callbacks.
                bool Result = Exporter.Export(new TExternal_PointCount(document.Survey.External_PointCount),
                                              new TExternal_ExportPoint(document.Survey.External_ExportTopoPoint),
                                              new TExternal_ExportPoint(document.Survey.External_ExportRefPoint),
                                              new TExternal_PointType(document.Survey.External_PointType),
                                              new TExternal_MeasBookCount(document.Survey.External_MeasBookCount),
                                              new TExternal_MeasBookType(document.Survey.External_MeasBookType),
                                              new TExternal_ExportMeasBookGPS(document.Survey.External_ExportMeasBookGPS),
                                              new TExternal_ExportMeasBookTPS(document.Survey.External_ExportMeasBookTPS),
                                              new TExternal_ExportMeasBookGPSDistDist(document.Survey.External_ExportMeasBookGPSDistDist),
                                              new TExternal_ExportMeasBookGPSAlignOff(document.Survey.External_ExportMeasBookGPSAlignOff));
                // The removal matches because a new delegate built from the same target and method
                // compares equal to the one added above. This detaches the handler once Export has
                // returned.
                Exporter.OnSetProgressBar -= new UpdateProgressProc(UpdateProgress.Invoke);
                return Result;
            }
            catch
            {
                // Any exception from building or running the exporter ends here and is discarded.
                // The task then receives the boolean read from ResourceIds instead, so the failure
                // does not propagate.
                return ResourceIds.GetInt(251409) != 0;
            }
        }

        /// <summary>
        /// Completion callback for Topko. True calls OK(); otherwise a toast shows a message from
        /// messages, with the index and duration read from ResourceIds. No exception detail reaches
        /// this point.
        /// </summary>
        private void OnTopkoExportCompleted(bool Success)
        {
            if (Success)
                OK();
            else
                MIRITIA.Core.Toast.MakeText(this, messages[ResourceIds.GetInt(251413)], (ToastLength)ResourceIds.GetInt(251417)).Show();
        }

        #endregion

        #region LGE

        /// <summary>
        /// Sets dialogMessage, then creates the progress task with a title and message from
        /// messages, the LGE background method, its completion callback and a flag from
        /// ResourceIds, and starts it.
        /// </summary>
        private void StartLgeExport(DialogButton aButton)
        {
            dialogMessage = StringTable.GetString2(33023);

            AsyncTask<Java.Lang.String, int, bool> ProgressTask = new ProgressDialogTask(this, messages[ResourceIds.GetInt(251421)], messages[ResourceIds.GetInt(251425)],
                                                                                         ExportLgeInBackground,
                                                                                         OnLgeExportCompleted,
                                                                                         ResourceIds.GetInt(251429) != 0, null);
            // The argument array's length comes from ResourceIds. A new reference-type array
            // starts with every element null, so no actual strings are passed.
            ProgressTask.Execute(new Java.Lang.String[ResourceIds.GetInt(251433)]);
        }

        private bool ExportLgeInBackground(ProgressDialogTaskUpdateProgressProc UpdateProgress, params Java.Lang.String[] Params)
        {
            try
            {
                // Same shared-state setup as the other exports, with its own ResourceIds values.
                exportedCount = ResourceIds.GetInt(251437);
                exportFlags = ResourceIds.GetInt(251441);
                exportMode = ResourceIds.GetInt(251445);

                // TExportLGE is built from the activity and exportPath only; the document file
                // name is not passed.
                TExportLGE Exporter = new TExportLGE(this, exportPath);
                Exporter.OnSetProgressBar += new UpdateProgressProc(UpdateProgress.Invoke);
                // Same callback set as Topko except the reference-point export, so only
                // topographic points are written alongside the GPS, TPS, distance-distance and
                // alignment-offset measurement books.
                bool Result = Exporter.Export(new TExternal_PointCount(document.Survey.External_PointCount),
                                              new TExternal_ExportPoint(document.Survey.External_ExportTopoPoint),
                                              new TExternal_PointType(document.Survey.External_PointType),
                                              new TExternal_MeasBookCount(document.Survey.External_MeasBookCount),
                                              new TExternal_MeasBookType(document.Survey.External_MeasBookType),
                                              new TExternal_ExportMeasBookGPS(document.Survey.External_ExportMeasBookGPS),
                                              new TExternal_ExportMeasBookTPS(document.Survey.External_ExportMeasBookTPS),
                                              new TExternal_ExportMeasBookGPSDistDist(document.Survey.External_ExportMeasBookGPSDistDist),
                                              new TExternal_ExportMeasBookGPSAlignOff(document.Survey.External_ExportMeasBookGPSAlignOff));
                // Detaches the progress handler added above once Export has returned normally.
                Exporter.OnSetProgressBar -= new UpdateProgressProc(UpdateProgress.Invoke);
                return Result;
            }
            catch
            {
                // Exceptions are discarded and replaced by the ResourceIds fallback result.
                return ResourceIds.GetInt(251449) != 0;
            }
        }

        /// <summary>
        /// True calls OK(); false shows the LGE failure toast built from messages and ResourceIds.
        /// </summary>
        private void OnLgeExportCompleted(bool Success)
        {
            if (Success)
                OK();
            else
                MIRITIA.Core.Toast.MakeText(this, messages[ResourceIds.GetInt(251453)], (ToastLength)ResourceIds.GetInt(251457)).Show();
        }

        #endregion

        #region Meridiana

        /// <summary>
        /// Starts the Meridiana export; it uses the same StringTable entry for dialogMessage as the
        /// Leonardo export.
        /// </summary>
        private void StartMeridianaExport()
        {
            dialogMessage = StringTable.GetString2(59357);

            AsyncTask<Java.Lang.String, int, bool> ProgressTask = new ProgressDialogTask(this, messages[ResourceIds.GetInt(251461)], messages[ResourceIds.GetInt(251465)],
                                                                                         ExportMeridianaInBackground,
                                                                                         OnMeridianaExportCompleted,
                                                                                         ResourceIds.GetInt(251469) != 0, null);
            ProgressTask.Execute(new Java.Lang.String[ResourceIds.GetInt(251473)]);
        }

        private bool ExportMeridianaInBackground(ProgressDialogTaskUpdateProgressProc UpdateProgress, params Java.Lang.String[] Params)
        {
            try
            {
                // Sets the shared export fields before TMeridianaCST is created.
                exportedCount = ResourceIds.GetInt(251477);
                exportFlags = ResourceIds.GetInt(251481);
                exportMode = ResourceIds.GetInt(251485);

                // TMeridianaCST receives only the activity and exportPath.
                TMeridianaCST Exporter = new TMeridianaCST(this, exportPath);
                Exporter.OnSetProgressBar += new UpdateProgressProc(UpdateProgress.Invoke);
                // Only measurement-book callbacks are passed, including the HIDE variant, with
                // the grid-to-geographic conversion for TPS points. No points are exported.
                bool Result = Exporter.Export(new TExternal_MeasBookCount(document.Survey.External_MeasBookCount),
                                              new TExternal_MeasBookType(document.Survey.External_MeasBookType),
                                              new TExternal_ExportMeasBookGPS(document.Survey.External_ExportMeasBookGPS),
                                              new TExternal_ExportMeasBookTPS(document.Survey.External_ExportMeasBookTPS),
                                              new TExternal_ExportMeasBookHIDE(document.Survey.External_ExportMeasBookHIDE),
                                              new TExternal_CalculateLLH(document.External_CalculateLLH));
                // Detaches the progress handler after Export returns.
                Exporter.OnSetProgressBar -= new UpdateProgressProc(UpdateProgress.Invoke);
                return Result;
            }
            catch
            {
                // A thrown exception becomes the ResourceIds fallback value instead of reaching
                // the task.
                return ResourceIds.GetInt(251489) != 0;
            }
        }

        /// <summary>
        /// True calls OK(); false shows the Meridiana failure toast.
        /// </summary>
        private void OnMeridianaExportCompleted(bool Success)
        {
            if (Success)
                OK();
            else
                MIRITIA.Core.Toast.MakeText(this, messages[ResourceIds.GetInt(251493)], (ToastLength)ResourceIds.GetInt(251497)).Show();
        }

        #endregion

        #region Leonardo

        /// <summary>
        /// Starts the Leonardo export with the same dialog-task pattern, using its own messages
        /// entries and completion callback.
        /// </summary>
        private void StartLeonardoExport()
        {
            dialogMessage = StringTable.GetString2(59357);

            AsyncTask<Java.Lang.String, int, bool> ProgressTask = new ProgressDialogTask(this, messages[ResourceIds.GetInt(251501)], messages[ResourceIds.GetInt(251505)],
                                                                                         ExportLeonardoInBackground,
                                                                                         OnLeonardoExportCompleted,
                                                                                         ResourceIds.GetInt(251509) != 0, null);
            ProgressTask.Execute(new Java.Lang.String[ResourceIds.GetInt(251513)]);
        }

        private bool ExportLeonardoInBackground(ProgressDialogTaskUpdateProgressProc UpdateProgress, params Java.Lang.String[] Params)
        {
            try
            {
                // Sets the shared export fields for this run.
                exportedCount = ResourceIds.GetInt(251517);
                exportFlags = ResourceIds.GetInt(251521);
                exportMode = ResourceIds.GetInt(251525);

                TLeonardo Exporter = new TLeonardo(this, exportPath);
                Exporter.OnSetProgressBar += new UpdateProgressProc(UpdateProgress.Invoke);
                // Measurement-book callbacks come first and point callbacks last, following this
                // exporter's Export parameter order. HIDE books and topographic points are
                // included. The GPS distance-distance, alignment-offset and reference-point
                // callbacks are not passed.
                bool Result = Exporter.Export(new TExternal_MeasBookCount(document.Survey.External_MeasBookCount),
                                              new TExternal_MeasBookType(document.Survey.External_MeasBookType),
                                              new TExternal_ExportMeasBookGPS(document.Survey.External_ExportMeasBookGPS),
                                              new TExternal_ExportMeasBookTPS(document.Survey.External_ExportMeasBookTPS),
                                              new TExternal_ExportMeasBookHIDE(document.Survey.External_ExportMeasBookHIDE),
                                              new TExternal_PointCount(document.Survey.External_PointCount),
                                              new TExternal_ExportPoint(document.Survey.External_ExportTopoPoint));
                // Detaches the progress handler after Export returns.
                Exporter.OnSetProgressBar -= new UpdateProgressProc(UpdateProgress.Invoke);
                return Result;
            }
            catch
            {
                // Exceptions are swallowed and mapped to the ResourceIds fallback.
                return ResourceIds.GetInt(251529) != 0;
            }
        }

        /// <summary>
        /// True calls OK(); false shows the Leonardo failure toast.
        /// </summary>
        private void OnLeonardoExportCompleted(bool Success)
        {
            if (Success)
                OK();
            else
                MIRITIA.Core.Toast.MakeText(this, messages[ResourceIds.GetInt(251533)], (ToastLength)ResourceIds.GetInt(251537)).Show();
        }

        #endregion

        #region General Export

        /// <summary>
        /// Starts the GeoMap export; dialogMessage uses the same StringTable entry as the LGE
        /// export.
        /// </summary>
        private void StartGeoMapExport()
        {
            dialogMessage = StringTable.GetString2(33023);

            AsyncTask<Java.Lang.String, int, bool> ProgressTask = new ProgressDialogTask(this, messages[ResourceIds.GetInt(251541)], messages[ResourceIds.GetInt(251545)],
                                                                                         ExportGeoMapInBackground,
                                                                                         OnGeoMapExportCompleted,
                                                                                         ResourceIds.GetInt(251549) != 0, null);
            ProgressTask.Execute(new Java.Lang.String[ResourceIds.GetInt(251553)]);
        }

        /// <summary>
        /// Background step for GeoMap. Unlike the other exports, it publishes the two file names
        /// produced by the exporter in exportResults. It collects its outcome in one local, with a
        /// single return at the end.
        /// </summary>
        private bool ExportGeoMapInBackground(ProgressDialogTaskUpdateProgressProc UpdateProgress, params Java.Lang.String[] Params)
        {
            bool Result;

            try
            {
                // Sets the shared export fields before the exporter runs.
                exportedCount = ResourceIds.GetInt(251557);
                exportFlags = ResourceIds.GetInt(251561);
                exportMode = ResourceIds.GetInt(251565);

                // Both names are filled in by TGeoMap.Export.
                string FirstFile = "";
                string SecondFile = "";

                // TGeoMap is given the activity and exportPath. The document name reaches it
                // through the first Export argument instead.
                TGeoMap Exporter = new TGeoMap(this, exportPath);
                Exporter.OnSetProgressBar += new UpdateProgressProc(UpdateProgress.Invoke);
                // Only the base name of the document is passed, for example "site.xpad" becomes
                // "site". The current angle units are read from the line store at this moment.
                bool ExportResult = Exporter.Export(System.IO.Path.GetFileNameWithoutExtension(document.FileName),
                                                    new TExternal_MeasBookCount(document.Survey.External_MeasBookCount),
                                                    new TExternal_MeasBookType(document.Survey.External_MeasBookType),
                                                    new TExternal_ExportMeasBookGPS(document.Survey.External_ExportMeasBookGPS),
                                                    new TExternal_ExportMeasBookTPS(document.Survey.External_ExportMeasBookTPS),
                                                    document.LineStore.DistanceUnits2.AngleType,
                                                    out FirstFile, out SecondFile);
                // Detaches the progress handler once Export has filled both output names.
                Exporter.OnSetProgressBar -= new UpdateProgressProc(UpdateProgress.Invoke);

                // The array length and both slot indexes come from ResourceIds. If Export throws,
                // these lines are skipped and exportResults keeps whatever value it held before.
                string[] Files = new string[ResourceIds.GetInt(251569)];
                Files[ResourceIds.GetInt(251573)] = FirstFile;
                Files[ResourceIds.GetInt(251577)] = SecondFile;
                exportResults = Files;

                // Taken only when no exception occurred; the catch branch assigns the fallback
                // instead.
                Result = ExportResult;
            }
            catch
            {
                // Exceptions are discarded, and the boolean read from ResourceIds becomes the task
                // result.
                Result = ResourceIds.GetInt(251581) != 0;
            }

            return Result;
        }

        /// <summary>
        /// True calls OK(); false shows the GeoMap failure toast. The names stored in exportResults
        /// stay available to later code either way.
        /// </summary>
        private void OnGeoMapExportCompleted(bool Success)
        {
            if (Success)
                OK();
            else
                MIRITIA.Core.Toast.MakeText(this, messages[ResourceIds.GetInt(251585)], (ToastLength)ResourceIds.GetInt(251589)).Show();
        }

        /// <summary>
        /// Starts the RTK Latvia export with its own StringTable entry for dialogMessage and its
        /// own messages entries.
        /// </summary>
        private void StartRtkLatviaExport()
        {
            dialogMessage = StringTable.GetString2(59366);

            AsyncTask<Java.Lang.String, int, bool> ProgressTask = new ProgressDialogTask(this, messages[ResourceIds.GetInt(251593)], messages[ResourceIds.GetInt(251597)],
                                                                                         ExportRtkLatviaInBackground,
                                                                                         OnRtkLatviaExportCompleted,
                                                                                         ResourceIds.GetInt(251601) != 0, null);
            ProgressTask.Execute(new Java.Lang.String[ResourceIds.GetInt(251605)]);
        }

        private bool ExportRtkLatviaInBackground(ProgressDialogTaskUpdateProgressProc UpdateProgress, params Java.Lang.String[] Params)
        {
            try
            {
                // Sets the shared export fields before TRTKLatvia is created.
                exportedCount = ResourceIds.GetInt(251609);
                exportFlags = ResourceIds.GetInt(251613);
                exportMode = ResourceIds.GetInt(251617);

                TRTKLatvia Exporter = new TRTKLatvia(this, exportPath);
                Exporter.OnSetProgressBar += new UpdateProgressProc(UpdateProgress.Invoke);
                // Only measurement-book callbacks are passed, and among the book exports only GPS
                // and HIDE. No TPS books and no points are handed to this exporter.
                bool Result = Exporter.Export(new TExternal_MeasBookCount(document.Survey.External_MeasBookCount),
                                              new TExternal_MeasBookType(document.Survey.External_MeasBookType),
                                              new TExternal_ExportMeasBookGPS(document.Survey.External_ExportMeasBookGPS),
                                              new TExternal_ExportMeasBookHIDE(document.Survey.External_ExportMeasBookHIDE));
                // Detaches the progress handler after Export returns.
                Exporter.OnSetProgressBar -= new UpdateProgressProc(UpdateProgress.Invoke);
                return Result;
            }
            catch
            {
                // Exceptions are replaced by the ResourceIds fallback result.
                return ResourceIds.GetInt(251621) != 0;
            }
        }

        /// <summary>
        /// True calls OK(); false shows the RTK Latvia failure toast.
        /// </summary>
        private void OnRtkLatviaExportCompleted(bool Success)
        {
            if (Success)
                OK();
            else
                MIRITIA.Core.Toast.MakeText(this, messages[ResourceIds.GetInt(251625)], (ToastLength)ResourceIds.GetInt(251629)).Show();
        }

        /// <summary>
        /// Starts the Latvia export with the same dialog-task pattern. Here the background work is
        /// RunLatviaExport and completion goes to OnLatviaExportComplete, with dialogMessage from
        /// its own StringTable entry.
        /// </summary>
        private void StartLatviaExport()
        {
            dialogMessage = StringTable.GetString2(36280);

            AsyncTask<Java.Lang.String, int, bool> ProgressTask = new ProgressDialogTask(this, messages[ResourceIds.GetInt(251633)], messages[ResourceIds.GetInt(251637)],
                                                                                         RunLatviaExport,
                                                                                         OnLatviaExportComplete,
                                                                                         ResourceIds.GetInt(251641) != 0, null);
            // As in the other Start methods, the argument array's length comes from ResourceIds
            // and all its elements are null.
            ProgressTask.Execute(new Java.Lang.String[ResourceIds.GetInt(251645)]);
        }

        #endregion

        #endregion
    }
}
