/*
 * Exports the open survey job to several CAD and GIS file formats through background
 * progress-dialog tasks. A Start method stores the format's text in the shared dialogMessage
 * field, then runs a ProgressDialogTask that pairs a Run worker with an On...Complete callback.
 * The workers reset the shared exportedCount, build a format exporter aimed at exportPath, and
 * attach the task's progress delegate only for the export calls. They feed the exporter callbacks
 * from document.Survey and return its success flag; any exception becomes false. The export-type
 * menu hands the chosen value on to the Esri shape export as a string task parameter.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using MIRITIA.ImportExport;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using System.IO;
using static MIRITIA.Components.UI.ToolBar;
using Android.Text.Method;
using MIRITIA.Instruments;
using MIRITIA.Monitor;
using Android.Support.V4.App;
using MIRITIA.Dialogs;
using Surveying;
using Toast = MIRITIA.Core.Toast;

namespace XPAD.ImportExport
{
    public partial class MainExport : BaseTabFormActivity, IOnBarListener
    {
        /// <summary>
        /// GPX Export
        /// </summary>
        private Boolean RunGpxExport(ProgressDialogTaskUpdateProgressProc UpdateProgressBarProc, params Java.Lang.String[] disposableParams)
        {
            // Holds the exporter's success flag, which becomes the task result that is passed on
            // to OnGpxExportComplete.
            Boolean Ret;

            try
            {
                //nagyon fontos h nullara inicializÃ¡lÃ³djon
                exportedCount = 0;
                // exportFlags and exportMode are shared with the other exports in this class, so
                // they are set back to zero before each run.
                exportFlags = 0;
                exportMode = 0;

                // The GPX writer targets exportPath and pulls its data through the survey
                // callbacks below: one gives the point count, and two export topographic and
                // reference points.
                TGPX ExportGPX = new TGPX(this, exportPath);
                ExportGPX.OnSetProgressBar += new UpdateProgressProc(UpdateProgressBarProc);
                // The out argument sets exportedCount to the number of items the exporter reports
                // as written.
                Ret = ExportGPX.Export(MainActivity.APP_NAME, MainActivity.APP_VERSION, 
                                       new TExternal_PointCount(document.Survey.External_PointCount),
                                       new TExternal_ExportPoint(document.Survey.External_ExportTopoPoint),
                                       new TExternal_ExportPoint(document.Survey.External_ExportRefPoint),
                                       out exportedCount);
                // Delegate removal matches by target and method, so a new wrapper around the same
                // progress delegate detaches the one added above.
                ExportGPX.OnSetProgressBar -= new UpdateProgressProc(UpdateProgressBarProc);

                return Ret;
            }
            catch (Exception e)
            {
                // A thrown exception reports failure the same way as an unsuccessful export.
                return false;
            }
        }
        private void OnGpxExportComplete(Boolean AWasSuccessful)
        {
            // On success the activity finishes through OK(). On failure it stays open and shows
            // the format's error text from messages.
            if (AWasSuccessful == true)
                OK();
            else
                Toast.MakeText(this, messages[6], ToastLength.Long).Show();
        }
        private void StartGpxExport()
        {
            dialogMessage = StringTable.GetString2(59384);

            ProgressDialogTask MyTask = new ProgressDialogTask(this, messages[9],
                                        messages[15], RunGpxExport,
                                        OnGpxExportComplete, true, (ProgressDialogTaskCancelProc)null);

            // The worker ignores its params, so an empty array is enough.
            Java.Lang.String[] param = new Java.Lang.String[0];

            MyTask.Execute(param);
        }
    
        /// <summary>
        /// Latvian TVZD Export Thread Routines
        /// </summary>
        private Boolean RunLatviaExport(ProgressDialogTaskUpdateProgressProc UpdateProgressBarProc, params Java.Lang.String[] disposableParams)
        {
            Boolean Ret;

            try
            {
                exportedCount = 0;
                exportFlags = 0;
                exportMode = 0;

                String AUserName;
                String AParcelName;
                String ADistrictName;
                String ASurveyorName;
                String ALicenceNo;
                short AHemisphere;

                // GetGPSInfo fills six out values from the job's GPS settings. Only the user and
                // parcel names go on to the exporter.
                GetGPSInfo(out AUserName, out AParcelName, out ADistrictName, out ASurveyorName, out ALicenceNo, out AHemisphere);

                String pointGrName = "";

                // With an empty SourcePath the point group name stays "". Otherwise only the file
                // name part is kept, so jobs/base.gps gives base.gps.
                if (document.GpsStore.SourcePath.Length > 0)
                {
                    pointGrName = Path.GetFileName(document.GpsStore.SourcePath);
                }

                // The exporter is also given the job file name without its extension, so
                // Parcel12.job gives Parcel12.
                TVZDLatvia ExportTVZD = new TVZDLatvia(this, exportPath, Path.GetFileNameWithoutExtension(document.FileName));
                ExportTVZD.OnSetProgressBar += new UpdateProgressProc(UpdateProgressBarProc);
                // The data comes from measurement book callbacks (count, record type, GPS and
                // hidden records) instead of the point list the other formats use.
                Ret = ExportTVZD.Export(new TExternal_MeasBookCount(document.Survey.External_MeasBookCount),
                                            new TExternal_MeasBookType(document.Survey.External_MeasBookType),
                                            new TExternal_ExportMeasBookGPS(document.Survey.External_ExportMeasBookGPS),
                                            new TExternal_ExportMeasBookHIDE(document.Survey.External_ExportMeasBookHIDE),
                                            AUserName,
                                            AParcelName,
                                            pointGrName);                                        
                ExportTVZD.OnSetProgressBar -= new UpdateProgressProc(UpdateProgressBarProc);

                return Ret;
            }
            catch (Exception e)
            {
                return false;
            }
        }
        private void OnLatviaExportComplete(Boolean AWasSuccessful)
        {
            if (AWasSuccessful == true)
                OK();
            else
                Toast.MakeText(this, messages[3], ToastLength.Long).Show();
        }

        /// <summary>
        /// MicroStation Export Thread Routines
        /// </summary>
        private Boolean RunMicroStationExport(ProgressDialogTaskUpdateProgressProc UpdateProgressBarProc, params Java.Lang.String[] disposableParams)
        {
            Boolean AFirstSaveSuccess;
            String AServerFileName;
            Boolean ASecondSaveSuccess;
            String ALocalFileName;
            Boolean Ret;
            try
            {
                // The exporter takes the job's distance unit and its coordinate and elevation decimals.
                TMicroStation ExportMicroStation = new TMicroStation(this, Path.GetFileNameWithoutExtension(document.FileName), 
                    document.LineStore.DistanceUnits2.DistanceUnit,
                    (int)document.LineStore.Precision.CoordDecimals,
                    (int)document.LineStore.Precision.HeightDecimals);
                ExportMicroStation.OnSetProgressBar += new UpdateProgressProc(UpdateProgressBarProc);
                // Insert places the suffix before the last N characters of exportPath, with N read
                // from a resource. If N were 4, a.ext would become a<suffix>.ext. If N is larger
                // than the path length, Insert throws, and the catch returns false.
                AServerFileName = exportPath.Insert(exportPath.Length - ResourceIds.GetInt(251693), StringTable.GetString2(59429));
                // Unlike the other workers, this one leaves exportFlags and exportMode unchanged
                // and only resets exportedCount.
                exportedCount = 0;
                // The same exporter instance writes two files in a row from identical callbacks.
                // The two calls differ only in the target name and the boolean read from a
                // resource id.
                AFirstSaveSuccess = ExportMicroStation.Export(new TExternal_PointCount(document.Survey.External_PointCount),
                                                               new TExternal_ExportPoint(document.Survey.External_ExportTopoPoint),
                                                               new TExternal_MeasBookCount(document.Survey.External_MeasBookCount),
                                                               new TExternal_MeasBookType(document.Survey.External_MeasBookType),
                                                               new TExternal_ExportMeasBookGPSDistDist(document.Survey.External_ExportMeasBookGPSDistDist),
                                                               new TExternal_ExportMeasBookGPSAlignOff(document.Survey.External_ExportMeasBookGPSAlignOff),
                                                               AServerFileName,
                                                               ResourceIds.GetInt(251701) != 0,
                                                               out exportedCount);
                // The second name is built like the first but with its own resource offset and
                // suffix, so the two outputs get different names.
                ALocalFileName = exportPath.Insert(exportPath.Length - ResourceIds.GetInt(251705), StringTable.GetString2(59436));
                // Because each call overwrites exportedCount through its out argument, the value
                // left afterwards is the count from the second file only.
                exportedCount = 0;
                ASecondSaveSuccess = ExportMicroStation.Export(new TExternal_PointCount(document.Survey.External_PointCount),
                                                                new TExternal_ExportPoint(document.Survey.External_ExportTopoPoint),
                                                                new TExternal_MeasBookCount(document.Survey.External_MeasBookCount),
                                                                new TExternal_MeasBookType(document.Survey.External_MeasBookType), 
                                                                new TExternal_ExportMeasBookGPSDistDist(document.Survey.External_ExportMeasBookGPSDistDist),
                                                                new TExternal_ExportMeasBookGPSAlignOff(document.Survey.External_ExportMeasBookGPSAlignOff),
                                                                ALocalFileName,
                                                                ResourceIds.GetInt(251713) != 0,
                                                                out exportedCount);
                ExportMicroStation.OnSetProgressBar -= new UpdateProgressProc(UpdateProgressBarProc);
                // Both names are stored even if a save failed, and the completion callback reads
                // them on success.
                exportResults = new String[] {AServerFileName, ALocalFileName};
                // The second save runs even when the first has failed, but the result is true only
                // if both files were written.
                if (AFirstSaveSuccess && ASecondSaveSuccess)
                    Ret = true;
                else
                    Ret =  false;
                return Ret;
            }
            catch (Exception e)
            {
                return false;
            }
        }
        private void OnMicroStationExportComplete(Boolean AWasSuccessful)
        {
            if (AWasSuccessful == true)
                ShowExportedFiles(messages[19], ImportExportType.ExportToMicroStation);
            else
                Toast.MakeText(this, messages[17], ToastLength.Long).Show();
        }
        private void StartMicroStationExport()
        {
            dialogMessage = StringTable.GetString2(59420);

            ProgressDialogTask MyTask = new ProgressDialogTask(this, messages[9],
                                        messages[20], RunMicroStationExport,
                                        OnMicroStationExportComplete, true, (ProgressDialogTaskCancelProc)null);

            Java.Lang.String[] param = new Java.Lang.String[0];

            MyTask.Execute(param);
        }
        
        /// <summary>
        /// NCN Export Thread Routines
        /// </summary>
        private Boolean RunNetCadExport(ProgressDialogTaskUpdateProgressProc UpdateProgressBarProc, params Java.Lang.String[] disposableParams)
        {
            Boolean Ret;
            try
            {
                exportedCount = 0;
                exportFlags = 0;
                exportMode = 0;

                // The NCN exporter writes to exportPath and receives a point type callback along
                // with the count and topo point callbacks.
                TNetCadNCN ExportNetCadNCN = new TNetCadNCN(this, exportPath);
                ExportNetCadNCN.OnSetProgressBar += new UpdateProgressProc(UpdateProgressBarProc);
                Ret = ExportNetCadNCN.Export(new TExternal_PointCount(document.Survey.External_PointCount),
                                      new TExternal_ExportPoint(document.Survey.External_ExportTopoPoint),
                                      new TExternal_PointType(document.Survey.External_PointType));
                ExportNetCadNCN.OnSetProgressBar -= new UpdateProgressProc(UpdateProgressBarProc);
                // The progress handler has already been detached here, before Ret is returned.
                return Ret;
            }
            catch (Exception e)
            {
                return false;
            }
        }
        private void OnNetCadExportComplete(Boolean AWasSuccessful)
        {
            if (AWasSuccessful == true)
                OK();
            else
                Toast.MakeText(this, messages[8], ToastLength.Long).Show();
        }
        private void StartNetCadExport()
        {
            dialogMessage = StringTable.GetString2(59375);

            ProgressDialogTask MyTask = new ProgressDialogTask(this, messages[9],
                                        messages[24], RunNetCadExport,
                                        OnNetCadExportComplete, true, (ProgressDialogTaskCancelProc)null);

            Java.Lang.String[] param = new Java.Lang.String[0];

            MyTask.Execute(param);
        }
        
        /// <summary>
        /// 3DSystem Export Thread Routines
        /// </summary>
        private Boolean Run3DSystemExport(ProgressDialogTaskUpdateProgressProc UpdateProgressBarProc, params Java.Lang.String[] disposableParams)
        {
            Boolean Ret;
            try
            {
                exportedCount = 0;
                exportFlags = 0;
                exportMode = 0;

                T3DSystem Export3DSystem = new T3DSystem(this, exportPath);
                Export3DSystem.OnSetProgressBar += new UpdateProgressProc(UpdateProgressBarProc);
                // Besides the points and their types, this format also takes the survey's drawing
                // entities through a count callback and a per-entity getter. The job's
                // CoordOrderXY option is passed as the last argument.
                Ret = Export3DSystem.Export(new TExternal_PointCount(document.Survey.External_PointCount),
                                      new TExternal_ExportPoint(document.Survey.External_ExportTopoPoint),
                                      new TExternal_PointType(document.Survey.External_PointType),
                                      new TExternal_SurveyDrawingEntitiesCount(document.Survey.External_SurveyDrawingEntitiesCount),
                                      new TExternal_GetSurveyDrawingEntity(document.Survey.External_GetSurveyDrawingEntity),
                                      document.LineStore.CoordinateOptions.CoordOrderXY);
                Export3DSystem.OnSetProgressBar -= new UpdateProgressProc(UpdateProgressBarProc);
                return Ret;
            }
            catch (Exception e)
            {
                return false;
            }
        }
        private void On3DSystemExportComplete(Boolean AWasSuccessful)
        {
            if (AWasSuccessful == true)
                OK();
            else
                Toast.MakeText(this, messages[2], ToastLength.Long).Show();
        }
        private void StartSystem3DExport()
        {
            // This format reads its dialog text from a different string-table range than the other
            // Start methods.
            dialogMessage = StringTable.GetString2(33023);

            ProgressDialogTask MyTask = new ProgressDialogTask(this, messages[9],
                                        messages[26], Run3DSystemExport,
                                        On3DSystemExportComplete, true, (ProgressDialogTaskCancelProc)null);

            Java.Lang.String[] param = new Java.Lang.String[0];

            MyTask.Execute(param);
        }

        /// <summary>
        /// Builds a two-entry menu for the Esri shape export and gives the selection to
        /// OnExportTypeSelected.
        /// </summary>
        private void ShowExportTypeMenu()
        {
            dialogMessage = StringTable.GetString2(59393);

            List<QuickAction> aQuickActions = new List<QuickAction>();

            // The first label joins messages[28], a separator string and the job's east, north and
            // elevation coordinate names, so it follows the names set in the document. Its value
            // is 1, and the second entry's value is 6.
            aQuickActions.Add(new QuickAction(messages[28] + StringTable.GetString2(435) + MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.EastName + MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.NorthName + MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.ElevName, 1));
            aQuickActions.Add(new QuickAction(messages[5], 6));

            // The menu width comes from a dimension resource converted to pixels for the current
            // display.
            Dialogs.DialogMenuList(this, messages[29], aQuickActions, true, true, this.Resources.GetDimensionPixelSize(ResourceIds.GetInt(251929)), new Dialogs.DialogMenuListItemClick(OnExportTypeSelected) );
        }
        
        private void OnExportTypeSelected(Int32 AListIndex)
        {

            try
            {
                // The selected value reaches the worker only as text in the task parameters, so
                // ExportEsriShape has to parse it back from param[0].
                Java.Lang.String[] param = new Java.Lang.String[1];
                param[0] = new Java.Lang.String(AListIndex.ToString());

                ProgressDialogTask MyTask = new ProgressDialogTask(this, messages[9],
                                            messages[30], ExportEsriShape,
                                            OnEsriExportFinished, true, (ProgressDialogTaskCancelProc)null);

                // Any exception thrown while creating or starting the task is caught silently. No
                // task runs and no message is shown.
                MyTask.Execute(param);
            }
            catch (Exception e)
            {
            }
        }

    }

}
