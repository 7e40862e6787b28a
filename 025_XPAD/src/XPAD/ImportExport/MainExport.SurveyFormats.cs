/*
 * Runs the survey-format exports of this export screen: points and TPS measurements as GSI, a
 * "Phytagoras" measured-points export, LandXML and StarNet, and it also opens the KML screen and
 * starts the Topko export. Each Start method builds a ProgressDialogTask and calls Execute with a
 * Java string array. The task runs the matching Export…Task method, which builds a format writer
 * on exportPath and feeds its progress event to the dialog's update callback. The writer pulls
 * data through delegates bound to document.Survey, and the bool it returns goes to an On…Completed
 * method. All of these methods share the exportedCount, exportFlags, exportMode and dialogMessage
 * fields.
 */
#region Uses

using System;

using Android.Content;
using Android.Widget;

using MIRITIA.ImportExport;

using Surveying;

#endregion Uses

namespace XPAD.ImportExport
{
    public partial class MainExport : MIRITIA.Components.UI.BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
    {
        #region Points

        /// <summary>
        /// Runs inside the progress task. Each option arrives as a string in p_values, at a slot
        /// index looked up through ResourceIds. A null slot throws at ToString, and any text other
        /// than "True" or "False" makes Convert.ToBoolean throw; both cases end in the catch below.
        /// </summary>
        private bool ExportPointsTask(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc UpdateProgress, params Java.Lang.String[] p_values)
        {
            try
            {
                // These shared fields are set from lookups before the writer runs. If the writer
                // throws, exportedCount keeps whatever was last written to it, which may be the
                // value set here.
                exportedCount = ResourceIds.GetInt(251089);
                exportFlags = ResourceIds.GetInt(251093);
                exportMode = ResourceIds.GetInt(251097);

                bool Attribute = Convert.ToBoolean(p_values[ResourceIds.GetInt(251101)].ToString());
                string Separator = p_values[ResourceIds.GetInt(251105)].ToString();
                bool MergeAttribute = Convert.ToBoolean(p_values[ResourceIds.GetInt(251109)].ToString());
                bool CodeAsAttribute = Convert.ToBoolean(p_values[ResourceIds.GetInt(251113)].ToString());
                bool AttributeBefore = Convert.ToBoolean(p_values[ResourceIds.GetInt(251117)].ToString());

                TImpExpGSI gsi = new TImpExpGSI(this, exportPath);
                // The writer's progress event is routed straight to the dialog. An exception skips
                // the removal below, but the writer is local, so the handler stays only on that
                // discarded instance.
                gsi.OnSetProgressBar += UpdateProgress.Invoke;
                // The exporter sets exportedCount to the number of points it wrote.
                bool b = gsi.ExportPoints(new TExternal_PointCount(document.Survey.External_PointCount), new TExternal_ExportPoint(document.Survey.External_ExportRefPoint), new TExternal_PointType(document.Survey.External_PointType), new TExternal_GetLineNumberAndTestIfIsLastPoint(document.Survey.External_GetLineNumberAndTestIfIsLastPoint), ResourceIds.GetInt(251121) != 0, Attribute, MergeAttribute, CodeAsAttribute, AttributeBefore, Separator, (TImportExportASCIIData)ResourceIds.GetInt(251125), out exportedCount);
                gsi.OnSetProgressBar -= UpdateProgress.Invoke;
                return b;
            }
            catch
            {
                // Any exception is swallowed here. A bool from a lookup is returned instead, and
                // that is the value the completion callback receives.
                return ResourceIds.GetInt(251129) != 0;
            }
        }

        /// <summary>
        /// Receives the task's bool. On true it lists the exported files with a message and an
        /// ImportExportType taken from lookups. On false it shows a toast whose text and length
        /// also come from lookups.
        /// </summary>
        private void OnPointsExportCompleted2(bool p_successfull)
        {
            if (p_successfull)
            {
                ShowExportedFiles(messages[ResourceIds.GetInt(251133)], (ImportExportType)ResourceIds.GetInt(251137));
            }
            else
            {
                MIRITIA.Core.Toast.MakeText(this, messages[ResourceIds.GetInt(251141)], (ToastLength)ResourceIds.GetInt(251145)).Show();
            }
        }

        #endregion

        #region Measure TPS

        /// <summary>
        /// Packs the six options into strings so they can pass through the AsyncTask, and
        /// ExportMeasureTpsTask parses them back. For example, an AsciiData whose value is 2
        /// becomes "2", then Convert.ToInt16 gives 2 and the cast restores the enum. Booleans
        /// travel as "True" or "False". The array length comes from a lookup, so any slot index at
        /// or beyond it throws here, on the calling thread, with no catch.
        /// </summary>
        private void StartMeasureTpsExport(TImportExportASCIIData AsciiData, bool Attribute, string Separator, bool MergeAttribute, bool CodeAsAttribute, bool AttributeBefore)
        {
            Java.Lang.String[] values = new Java.Lang.String[ResourceIds.GetInt(251149)];
            values[ResourceIds.GetInt(251153)] = new Java.Lang.String(((short)AsciiData).ToString());
            values[ResourceIds.GetInt(251157)] = new Java.Lang.String(Attribute.ToString());
            values[ResourceIds.GetInt(251161)] = new Java.Lang.String(Separator);
            values[ResourceIds.GetInt(251165)] = new Java.Lang.String(MergeAttribute.ToString());
            values[ResourceIds.GetInt(251169)] = new Java.Lang.String(CodeAsAttribute.ToString());
            values[ResourceIds.GetInt(251173)] = new Java.Lang.String(AttributeBefore.ToString());

            // The task receives the title and message texts, the background method, the completion
            // method, a flag and null. Execute hands values to the background method as p_values.
            Android.OS.AsyncTask mytask = new MIRITIA.Dialogs.ProgressDialogTask(this,
                                messages[ResourceIds.GetInt(251177)],
                                messages[ResourceIds.GetInt(251181)],
                                this.ExportMeasureTpsTask,
                                this.OnMeasureTpsExportCompleted2,
                                ResourceIds.GetInt(251185) != 0,
                                null).Execute(values);
        }

        /// <summary>
        /// Follows the same pattern as ExportPointsTask, but it also parses the ASCII data mode
        /// from p_values instead of taking it from a lookup.
        /// </summary>
        private bool ExportMeasureTpsTask(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc UpdateProgress, params Java.Lang.String[] p_values)
        {
            try
            {
                exportedCount = ResourceIds.GetInt(251189);
                exportFlags = ResourceIds.GetInt(251193);
                exportMode = ResourceIds.GetInt(251197);

                // This reverses the packing in StartMeasureTpsExport. A slot that is empty or not a
                // number throws here and is handled by the catch.
                TImportExportASCIIData AsciiData = (TImportExportASCIIData)Convert.ToInt16(p_values[ResourceIds.GetInt(251201)].ToString());
                bool Attribute = Convert.ToBoolean(p_values[ResourceIds.GetInt(251205)].ToString());
                string Separator = p_values[ResourceIds.GetInt(251209)].ToString();
                bool MergeAttribute = Convert.ToBoolean(p_values[ResourceIds.GetInt(251213)].ToString());
                bool CodeAsAttribute = Convert.ToBoolean(p_values[ResourceIds.GetInt(251217)].ToString());
                bool AttributeBefore = Convert.ToBoolean(p_values[ResourceIds.GetInt(251221)].ToString());

                // Beyond the points, the TPS writer also gets measurement-book, note, find-by-ID,
                // topo-point, drawing-entity and line-number callbacks.
                TImpExpGSI gsi = new TImpExpGSI(this, exportPath);
                gsi.OnSetProgressBar += UpdateProgress.Invoke;
                // The angle unit is read from the document at export time, so a change to the
                // angle units before the export starts is applied to the exported values.
                bool b = gsi.ExportMeasureTPS(new TExternal_MeasBookCount(document.Survey.External_MeasBookCount), new TExternal_MeasBookType(document.Survey.External_MeasBookType), new TExternal_ExportMeasBookTPS(document.Survey.External_ExportMeasBookTPS), new TExternal_ExportMeasBookNote(document.Survey.External_ExportMeasBookNote), new TExternal_FindPointByID(document.Survey.External_FindPointByID), new TExternal_ExportPoint(document.Survey.External_ExportTopoPoint), new TExternal_SurveyDrawingEntitiesCount(document.Survey.External_SurveyDrawingEntitiesCount), new TExternal_GetSurveyDrawingEntity(document.Survey.External_GetSurveyDrawingEntity), new TExternal_GetLineNumberAndTestIfIsLastPoint(document.Survey.External_GetLineNumberAndTestIfIsLastPoint), Attribute, MergeAttribute, CodeAsAttribute, AttributeBefore, Separator, AsciiData, document.LineStore.DistanceUnits2.AngleType, out exportedCount);
                gsi.OnSetProgressBar -= UpdateProgress.Invoke;
                return b;
            }
            catch
            {
                // Failures are swallowed as in the points export, and a looked-up bool is passed
                // on to OnMeasureTpsExportCompleted2.
                return ResourceIds.GetInt(251225) != 0;
            }
        }

        private void OnMeasureTpsExportCompleted2(bool p_successfull)
        {
            if (p_successfull)
            {
                ShowExportedFiles(messages[ResourceIds.GetInt(251229)], (ImportExportType)ResourceIds.GetInt(251233));
            }
            else
            {
                MIRITIA.Core.Toast.MakeText(this, messages[ResourceIds.GetInt(251237)], (ToastLength)ResourceIds.GetInt(251241)).Show();
            }
        }

        #endregion

        #region Phytagoras

        /// <summary>
        /// Executes with an array of lookup-given length whose entries are all null.
        /// ExportPhytagorasTask never reads p_values, so nothing is packed.
        /// </summary>
        private void StartPhytagorasExport()
        {
            Android.OS.AsyncTask mytask = new MIRITIA.Dialogs.ProgressDialogTask(this,
                                messages[ResourceIds.GetInt(251245)],
                                messages[ResourceIds.GetInt(251249)],
                                this.ExportPhytagorasTask,
                                this.OnPhytagorasExportCompleted,
                                ResourceIds.GetInt(251253) != 0,
                                null).Execute(new Java.Lang.String[ResourceIds.GetInt(251257)]);
        }

        /// <summary>
        /// Its options come from AppSettings.GSIExport when the task runs, not from p_values. A
        /// settings change made before the task starts is therefore used.
        /// </summary>
        private bool ExportPhytagorasTask(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc UpdateProgress, params Java.Lang.String[] p_values)
        {
            try
            {
                exportedCount = ResourceIds.GetInt(251261);
                exportFlags = ResourceIds.GetInt(251265);
                exportMode = ResourceIds.GetInt(251269);

                TImpExpGSI gsi = new TImpExpGSI(this, exportPath);
                gsi.OnSetProgressBar += UpdateProgress.Invoke;
                // Unlike the TPS export, it also passes the GPS measurement-book exporter, and it
                // passes no ASCII data mode and no angle type.
                bool b = gsi.ExportMeasuredPointsPhytagoras(new TExternal_MeasBookCount(document.Survey.External_MeasBookCount), new TExternal_MeasBookType(document.Survey.External_MeasBookType), new TExternal_ExportMeasBookTPS(document.Survey.External_ExportMeasBookTPS), new TExternal_ExportMeasBookGPS(document.Survey.External_ExportMeasBookGPS), new TExternal_ExportMeasBookNote(document.Survey.External_ExportMeasBookNote), new TExternal_FindPointByID(document.Survey.External_FindPointByID), new TExternal_ExportPoint(document.Survey.External_ExportTopoPoint), MainActivity.AppActivity.AppSettings.GSIExport.Attribute, MainActivity.AppActivity.AppSettings.GSIExport.MergeAttribute, MainActivity.AppActivity.AppSettings.GSIExport.CodeAsAttribute, MainActivity.AppActivity.AppSettings.GSIExport.Attribute_Before, MainActivity.AppActivity.AppSettings.GSIExport.Separator, out exportedCount);
                gsi.OnSetProgressBar -= UpdateProgress.Invoke;
                return b;
            }
            catch
            {
                return ResourceIds.GetInt(251273) != 0;
            }
        }

        /// <summary>
        /// Success lists the exported files and failure shows a toast, each using its own
        /// lookup-based message and type.
        /// </summary>
        private void OnPhytagorasExportCompleted(bool p_successfull)
        {
            if (p_successfull)
            {
                ShowExportedFiles(messages[ResourceIds.GetInt(251277)], (ImportExportType)ResourceIds.GetInt(251281));
            }
            else
            {
                MIRITIA.Core.Toast.MakeText(this, messages[ResourceIds.GetInt(251285)], (ToastLength)ResourceIds.GetInt(251289)).Show();
            }
        }

        #endregion

        #region LandXML

        /// <summary>
        /// dialogMessage is set from the string table before the task is created. No parameters are
        /// packed, because ExportLandXmlTask ignores p_values.
        /// </summary>
        private void StartLandXmlExport()
        {
            dialogMessage = StringTable.GetString2(15291);

            Android.OS.AsyncTask mytask = new MIRITIA.Dialogs.ProgressDialogTask(this,
                                messages[ResourceIds.GetInt(251293)],
                                messages[ResourceIds.GetInt(251297)],
                                this.ExportLandXmlTask,
                                this.OnLandXmlExportCompleted,
                                ResourceIds.GetInt(251301) != 0,
                                null).Execute(new Java.Lang.String[ResourceIds.GetInt(251305)]);
        }

        private bool ExportLandXmlTask(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc UpdateProgress, params Java.Lang.String[] p_values)
        {
            try
            {
                exportedCount = ResourceIds.GetInt(251309);
                exportFlags = ResourceIds.GetInt(251313);
                exportMode = ResourceIds.GetInt(251317);

                // A TLandXML writer takes the place of the GSI writer, with the same progress
                // wiring and the same removal after the export.
                TLandXML landXML = new TLandXML(this, exportPath);
                landXML.OnSetProgressBar += UpdateProgress.Invoke;
                // Both the topo-point and the reference-point exporters are passed, together with
                // the drawing entities, so the LandXML output can draw on both point sets.
                bool b = landXML.Export(new TExternal_PointCount(document.Survey.External_PointCount), new TExternal_ExportPoint(document.Survey.External_ExportTopoPoint), new TExternal_ExportPoint(document.Survey.External_ExportRefPoint), new TExternal_SurveyDrawingEntitiesCount(document.Survey.External_SurveyDrawingEntitiesCount), new TExternal_GetSurveyDrawingEntity(document.Survey.External_GetSurveyDrawingEntity), out exportedCount);
                landXML.OnSetProgressBar -= UpdateProgress.Invoke;

                return b;
            }
            catch
            {
                // As in the other tasks, an exception yields a looked-up bool rather than
                // propagating.
                return ResourceIds.GetInt(251321) != 0;
            }
        }

        /// <summary>
        /// Shows the exported files on success and a toast on failure, choosing the message and
        /// type by lookup.
        /// </summary>
        private void OnLandXmlExportCompleted(bool p_successfull)
        {
            if (p_successfull)
            {
                ShowExportedFiles(messages[ResourceIds.GetInt(251325)], (ImportExportType)ResourceIds.GetInt(251329));
            }
            else
            {
                MIRITIA.Core.Toast.MakeText(this, messages[ResourceIds.GetInt(251333)], (ToastLength)ResourceIds.GetInt(251337)).Show();
            }
        }

        #endregion

        #region File KML

        /// <summary>
        /// No progress task is used here. An explicit intent with no extras starts
        /// ExportKMLActivity, so that activity handles the export and no result comes back to this
        /// method.
        /// </summary>
        private void OpenKmlExport()
        {
            Intent intent = new Intent(this, typeof(ExportKMLActivity));
            this.StartActivity(intent);
        }

        #endregion

        #region StarNet

        /// <summary>
        /// dialogMessage is set from a different string-table entry before the task starts. The
        /// passed array is again all nulls and is not read.
        /// </summary>
        private void StartStarNetExport()
        {
            dialogMessage = StringTable.GetString2(39277);

            Android.OS.AsyncTask mytask = new MIRITIA.Dialogs.ProgressDialogTask(this,
                                messages[ResourceIds.GetInt(251341)],
                                messages[ResourceIds.GetInt(251345)],
                                this.ExportStarNetTask,
                                this.OnStarNetExportCompleted,
                                ResourceIds.GetInt(251349) != 0,
                                null).Execute(new Java.Lang.String[ResourceIds.GetInt(251353)]);
        }

        private bool ExportStarNetTask(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc UpdateProgress, params Java.Lang.String[] p_values)
        {
            try
            {
                exportedCount = ResourceIds.GetInt(251357);
                exportFlags = ResourceIds.GetInt(251361);
                exportMode = ResourceIds.GetInt(251365);

                TStarNET StarNET = new TStarNET(this, exportPath);
                StarNET.OnSetProgressBar += UpdateProgress.Invoke;
                // StarNet receives only the measurement-book TPS data and the reference points,
                // without topo points, notes or drawing entities.
                bool b = StarNET.Export(new TExternal_MeasBookCount(document.Survey.External_MeasBookCount), new TExternal_MeasBookType(document.Survey.External_MeasBookType), new TExternal_ExportMeasBookTPS(document.Survey.External_ExportMeasBookTPS), new TExternal_PointCount(document.Survey.External_PointCount), new TExternal_ExportPoint(document.Survey.External_ExportRefPoint), out exportedCount);
                StarNET.OnSetProgressBar -= UpdateProgress.Invoke;

                return b;
            }
            catch
            {
                return ResourceIds.GetInt(251369) != 0;
            }
        }

        /// <summary>
        /// On success this goes to ExportFieldMove instead of ShowExportedFiles. On failure it
        /// shows a toast like the other exports.
        /// </summary>
        private void OnStarNetExportCompleted(bool p_successfull)
        {
            if (p_successfull)
            {
                ExportFieldMove();
            }
            else
            {
                MIRITIA.Core.Toast.MakeText(this, messages[ResourceIds.GetInt(251373)], (ToastLength)ResourceIds.GetInt(251377)).Show();
            }
        }

        #endregion

        /// <summary>
        /// p_button is not used, and the signature matches a dialog-button callback. The method
        /// sets dialogMessage, then runs ExportTopkoInBackground under a progress dialog and passes
        /// its result to OnTopkoExportCompleted.
        /// </summary>
        private void StartTopkoExport(MIRITIA.Messages.DialogButton p_button)
        {
            dialogMessage = StringTable.GetString2(33023);

            Android.OS.AsyncTask mytask = new MIRITIA.Dialogs.ProgressDialogTask(this,
                                     messages[ResourceIds.GetInt(251381)],
                                     messages[ResourceIds.GetInt(251385)],
                                     this.ExportTopkoInBackground,
                                     this.OnTopkoExportCompleted,
                                     ResourceIds.GetInt(251389) != 0,
                                     null).Execute(new Java.Lang.String[ResourceIds.GetInt(251393)]);
        }
    }
}
