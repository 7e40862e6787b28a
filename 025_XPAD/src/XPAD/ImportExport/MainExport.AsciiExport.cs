/*
 * Starts the ASCII, DXF and GSI export flows for the main export screen and reads GPS details for
 * export headers. GetGPSInfo takes the connected receiver's profile, or else the selected saved
 * profile, and copies name, device, cut-off angle and RTK details into out parameters. The Start
 * methods open an export activity, or pack their options into Java strings and run a
 * ProgressDialogTask. That task calls a background method and then a completion handler. Each
 * background method resets the shared exportedCount, exportFlags and exportMode fields, writes
 * through a TImpExpGSI exporter bound to exportPath, and reports progress through the task's
 * callback.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.App;
using Android.OS;
using Android.Widget;

using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.ImportExport;
using MIRITIA.Dialogs;
using Surveying;


namespace XPAD.ImportExport
{

    public partial class MainExport : BaseTabFormActivity, IOnBarListener
    {

        /// <summary>
        /// Every out value is set before any lookup, so callers get empty strings and the
        /// resource-based cut-off angle when no profile is found or the profile is not a Hiper or
        /// HiperV receiver.
        /// </summary>
        public static void GetGPSInfo(out string sGPSName, out string sGPSSerial, out string sNTRIPName, out string sNTRIPLogin, out string sMountPoint, out Int16 iCutOffAngle)
        {
            sGPSName = "";
            sGPSSerial = "";
            sNTRIPName = "";
            sNTRIPLogin = "";
            sMountPoint = "";
            iCutOffAngle = (Int16)ResourceIds.GetInt(250753);
            MIRITIA.Instruments.InstrumentProfile tProfile = null;

            // A connected receiver's profile wins over the saved profiles list.
            if (MainActivity.AppActivity.Gps != null)
            {
                tProfile = MainActivity.AppActivity.Gps.GPSProfile;
            }
            else
            {
                XPAD.Instruments.InstrumentsProfiles tInstrumentProfiles = new XPAD.Instruments.InstrumentsProfiles();

                List<MIRITIA.Instruments.InstrumentProfile> tGPSList = new List<MIRITIA.Instruments.InstrumentProfile>();

                // LoadProfilesList fills tGPSList and returns the selected index; a negative index
                // leaves tProfile null and keeps the defaults.
                int iSelected = tInstrumentProfiles.LoadProfilesList(tGPSList);
                if (iSelected >= 0)
                {
                    tProfile = tGPSList[iSelected];
                }
            }

            if (tProfile != null)
            {
                // Only these two instrument types are cast to InstrumentProfileGPS, so other types
                // never reach the casts below.
                if (tProfile.IntrumentType == MIRITIA.Instruments.InstrumentType.itGpsHiper || tProfile.IntrumentType == MIRITIA.Instruments.InstrumentType.itGpsHiperV)
                {
                    sGPSName = ((MIRITIA.Instruments.GPS.InstrumentProfileGPS)tProfile).Name;
                    // The serial out value is taken from the Bluetooth device setting of the
                    // communication settings.
                    sGPSSerial = tProfile.ComSettings.BTDevice;
                    iCutOffAngle = ((MIRITIA.Instruments.GPS.InstrumentProfileGPS)tProfile).GPSSettings.CutOffAngle;
                    // The mount point is filled only when corrections come from NTRIP or A90; any
                    // other RTK device leaves it empty.
                    if (((MIRITIA.Instruments.GPS.InstrumentProfileGPS)tProfile).RTKSettings.RTKDevice == MIRITIA.Instruments.GPS.RTKDevice.rtkNTRIP || ((MIRITIA.Instruments.GPS.InstrumentProfileGPS)tProfile).RTKSettings.RTKDevice == MIRITIA.Instruments.GPS.RTKDevice.rtkA90)
                    {
                        sMountPoint = ((MIRITIA.Instruments.GPS.InstrumentProfileGPS)tProfile).RTKSettings.CurrentMountpoint;
                        // Login and caster name are filled only in CSD network mode. The login
                        // gets an "@" appended, so a UserID of "abc" becomes "abc@".
                        if (((MIRITIA.Instruments.GPS.InstrumentProfileGPS)tProfile).RTKSettings.NTRIPServer.NetworkMode == MIRITIA.Instruments.GPS.NetworkMode.CSD)
                        {
                            sNTRIPLogin = ((MIRITIA.Instruments.GPS.InstrumentProfileGPS)tProfile).RTKSettings.NTRIPServer.UserID + "@";
                            sNTRIPName = ((MIRITIA.Instruments.GPS.InstrumentProfileGPS)tProfile).RTKSettings.NTRIPServer.Name;
                        }
                    }
                }
            }
        }

        private void StartExportDxf()
        {
            Intent tIntent;	// INTENT
            tIntent = new Intent(this, typeof(ExportDXFActivity));
            this.StartActivity(tIntent);
        }

        private void StartExportAscii()
        {
            Intent tIntent;	// INTENT
            tIntent = new Intent(this, typeof(ExportASCIIActivity));
            this.StartActivity(tIntent);
        }

        /// <summary>
        /// Unlike the DXF and ASCII starters, this sets dialogMessage first and starts the activity
        /// for a result with request code 4, so the outcome returns through the activity-result
        /// callback under that code.
        /// </summary>
        private void StartExportGsi()
        {
            dialogMessage = StringTable.GetString2(59348);
            Intent tIntent;	// INTENT
            tIntent = new Intent(this, typeof(ExportGSIActivity));
            this.StartActivityForResult(tIntent, 4);
        }

        /// <summary>
        /// Routes one export type to a starter. Points go to the option-aware points export and
        /// lines to StartAsciiExport, both with the caller's flags. The three offline and
        /// differential types share one call that also receives the type. GeoReferences, MeasData
        /// and Alignment ignore the flags. Alignment runs StartPointsExport, and any value not
        /// listed does nothing.
        /// </summary>
        private void RunExportByType(TImportExportASCIIData AImportExportType, bool AExportPoints, string AProjectName, bool AExportRemainingPoints, bool AExportMeasurements, bool AExportLines)
        {
            switch (AImportExportType)
            {
                case TImportExportASCIIData.ImportExportPoints:
                    StartPointsExportWithOptions(AExportPoints, AProjectName, AExportRemainingPoints, AExportMeasurements, AExportLines);
                    break;

                case TImportExportASCIIData.ImportExportLines:
                    StartAsciiExport(AExportPoints, AProjectName, AExportRemainingPoints, AExportMeasurements, AExportLines);
                    break;

                case TImportExportASCIIData.ImportExportOfflineData:
                case TImportExportASCIIData.ImportExportTrueDifferential:
                case TImportExportASCIIData.ImportExportOfflineDataAndDN:
                    StartMeasureTpsExport(AImportExportType, AExportPoints, AProjectName, AExportRemainingPoints, AExportMeasurements, AExportLines);
                    break;

                case TImportExportASCIIData.ImportExportGeoReferences:
                    StartPhytagorasExport();
                    break;

                case TImportExportASCIIData.ImportExportMeasData:
                    StartMeasureTpsExport();
                    break;

                case TImportExportASCIIData.ImportExportAlignment:
                    StartPointsExport();
                    break;
            }
        }

        /// <summary>
        /// ExportMeasureTpsInBackground never reads its parameters, so the empty Java string array
        /// passed to Execute only sizes the call.
        /// </summary>
        private void StartMeasureTpsExport()
        {
            Android.OS.AsyncTask<Java.Lang.String, int, bool> tTask = new ProgressDialogTask(this, messages[ResourceIds.GetInt(250813)], messages[ResourceIds.GetInt(250817)], new ProgressDialogTaskMainProc(ExportMeasureTpsInBackground), new ProgressDialogTaskCompleteProc(OnMeasureTpsExportCompleted), ResourceIds.GetInt(250821) != 0, null);
            tTask.Execute(new Java.Lang.String[ResourceIds.GetInt(250825)]);
        }

        /// <summary>
        /// Runs on the task's background side. Any exception is turned into false, which the
        /// completion handler shows as a failure toast.
        /// </summary>
        private bool ExportMeasureTpsInBackground(ProgressDialogTaskUpdateProgressProc AUpdateProgress, params Java.Lang.String[] parameters)
        {
            try
            {
                //Inicializa campos de progreso
                exportedCount = 0;
                exportFlags = 0;
                exportMode = 0;

                //Import/Export
                TImpExpGSI tGSIImpExpASCII = new TImpExpGSI(this, exportPath);
                // The exporter's progress event is forwarded to the task's progress callback while
                // the export runs.
                tGSIImpExpASCII.OnSetProgressBar += new UpdateProgressProc(AUpdateProgress.Invoke);
                // The exporter sets exportedCount to the number of records it wrote.
                bool ExportASCIIFile = tGSIImpExpASCII.ExportMeasureTPS(document.Survey.External_MeasBookCount, document.Survey.External_MeasBookType, document.Survey.External_ExportMeasBookTPS, document.Survey.External_ExportMeasBookNote, document.Survey.External_FindPointByID, document.Survey.External_ExportTopoPoint, document.Survey.External_SurveyDrawingEntitiesCount, document.Survey.External_GetSurveyDrawingEntity, document.Survey.External_GetLineNumberAndTestIfIsLastPoint, true, true, true, true, StringTable.GetString2(435), (TImportExportASCIIData)ResourceIds.GetInt(250857), document.LineStore.DistanceUnits2.AngleType, out exportedCount);
                // Removing a freshly built delegate works because delegate equality compares
                // target and method, so this unhooks the handler added above when the export
                // returns normally.
                tGSIImpExpASCII.OnSetProgressBar -= new UpdateProgressProc(AUpdateProgress.Invoke);

                return ExportASCIIFile;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Receives the background method's return value; success opens the exported-files view
        /// with a message, failure shows a long toast.
        /// </summary>
        private void OnMeasureTpsExportCompleted(bool ATaskTerminatedOK)
        {
            if (ATaskTerminatedOK)
            {
                ShowExportedFiles(messages[ResourceIds.GetInt(250865)], (ImportExportType)ResourceIds.GetInt(250869));
            }
            else
            {
                MIRITIA.Core.Toast.MakeText(this, messages[ResourceIds.GetInt(250873)], ToastLength.Long).Show();
            }
        }

        private void StartPointsExport()
        {
            Android.OS.AsyncTask<Java.Lang.String, int, bool> tTask = new ProgressDialogTask(this, messages[ResourceIds.GetInt(250881)], messages[ResourceIds.GetInt(250885)], new ProgressDialogTaskMainProc(ExportPointsInBackground), new ProgressDialogTaskCompleteProc(OnPointsExportCompleted), ResourceIds.GetInt(250889) != 0, null);
            tTask.Execute(new Java.Lang.String[ResourceIds.GetInt(250893)]);
        }

        /// <summary>
        /// Follows the measurement export pattern, but ExportPoints gets every export flag set to
        /// true, so remaining points, measurements and lines are all included.
        /// </summary>
        private bool ExportPointsInBackground(ProgressDialogTaskUpdateProgressProc AUpdateProgress, params Java.Lang.String[] parameters)
        {
            try
            {
                //Inicializa campos de progreso
                exportedCount = 0;
                exportFlags = 0;
                exportMode = 0;

                //Import/Export
                TImpExpGSI tGSIImpExpASCII = new TImpExpGSI(this, exportPath);
                tGSIImpExpASCII.OnSetProgressBar += new UpdateProgressProc(AUpdateProgress.Invoke);
                // The five true values are fixed here; ExportPointsWithOptions passes the caller's
                // choices in four of these positions instead.
                bool ExportASCIIFile = tGSIImpExpASCII.ExportPoints(document.Survey.External_PointCount, document.Survey.External_ExportTopoPoint, document.Survey.External_PointType, document.Survey.External_GetLineNumberAndTestIfIsLastPoint, true, true, true, true, true, StringTable.GetString2(435), (TImportExportASCIIData)ResourceIds.GetInt(250929), out exportedCount);
                tGSIImpExpASCII.OnSetProgressBar -= new UpdateProgressProc(AUpdateProgress.Invoke);

                return ExportASCIIFile;
            }
            catch
            {
                return false;
            }
        }

        private void OnPointsExportCompleted(bool ATaskTerminatedOK)
        {
            if (ATaskTerminatedOK)
            {
                ShowExportedFiles(messages[ResourceIds.GetInt(250937)], (ImportExportType)ResourceIds.GetInt(250941));
            }
            else
            {
                MIRITIA.Core.Toast.MakeText(this, messages[ResourceIds.GetInt(250945)], ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// AsyncTask passes Java strings, so each option travels as text in a fixed slot: 0 points,
        /// 1 project name, 2 remaining points, 3 measurements, 4 lines.
        /// </summary>
        private void StartPointsExportWithOptions(bool AExportPoints, string AProjectName, bool AExportRemainingPoints, bool AExportMeasurements, bool AExportLines)
        {
            Java.Lang.String[] result = new Java.Lang.String[5];
            // bool.ToString gives "True" or "False", which Convert.ToBoolean parses back in the
            // background method.
            result[0] = new Java.Lang.String(AExportPoints.ToString());
            result[1] = new Java.Lang.String(AProjectName);
            result[2] = new Java.Lang.String(AExportRemainingPoints.ToString());
            result[3] = new Java.Lang.String(AExportMeasurements.ToString());
            result[4] = new Java.Lang.String(AExportLines.ToString());

            Android.OS.AsyncTask<Java.Lang.String, int, bool> tTask = new ProgressDialogTask(this, messages[ResourceIds.GetInt(250977)], messages[ResourceIds.GetInt(250981)], new ProgressDialogTaskMainProc(ExportPointsWithOptions), new ProgressDialogTaskCompleteProc(OnPointsWithOptionsExportCompleted), ResourceIds.GetInt(250985) != 0, null);
            tTask.Execute(result);
        }

        /// <summary>
        /// Reads the five slots in the order StartPointsExportWithOptions wrote them; changing one
        /// side's order without the other swaps the flags.
        /// </summary>
        private bool ExportPointsWithOptions(ProgressDialogTaskUpdateProgressProc AUpdateProgress, params Java.Lang.String[] parameters)
        {
            try
            {
                //Inicializa campos de progreso
                exportedCount = 0;
                exportFlags = 0;
                exportMode = 0;

                // Convert.ToBoolean accepts "True" and "False" without regard to case; other text
                // throws, and the catch below turns that into false.
                bool tExportPoints = Convert.ToBoolean(parameters[0].ToString());
                string tProjectName = parameters[1].ToString();
                bool tExportRemainingPoints = Convert.ToBoolean(parameters[2].ToString());
                bool tExportMeasurements = Convert.ToBoolean(parameters[3].ToString());
                bool tExportLines = Convert.ToBoolean(parameters[4].ToString());

                //Import/Export
                TImpExpGSI tGSIImpExpASCII = new TImpExpGSI(this, exportPath);
                tGSIImpExpASCII.OnSetProgressBar += new UpdateProgressProc(AUpdateProgress.Invoke);
                // The first flag stays true while the other four come from the user, and
                // tProjectName replaces the string-table name used by the fixed points export.
                bool ExportASCIIFile = tGSIImpExpASCII.ExportPoints(document.Survey.External_PointCount, document.Survey.External_ExportTopoPoint, document.Survey.External_PointType, document.Survey.External_GetLineNumberAndTestIfIsLastPoint, true, tExportPoints, tExportRemainingPoints, tExportMeasurements, tExportLines, tProjectName, (TImportExportASCIIData)ResourceIds.GetInt(251025), out exportedCount);
                tGSIImpExpASCII.OnSetProgressBar -= new UpdateProgressProc(AUpdateProgress.Invoke);

                return ExportASCIIFile;
            }
            catch
            {
                return false;
            }
        }

        private void OnPointsWithOptionsExportCompleted(bool ATaskTerminatedOK)
        {
            if (ATaskTerminatedOK)
            {
                ShowExportedFiles(messages[ResourceIds.GetInt(251033)], (ImportExportType)ResourceIds.GetInt(251037));
            }
            else
            {
                MIRITIA.Core.Toast.MakeText(this, messages[ResourceIds.GetInt(251041)], ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Packs the same five slots in the same order as StartPointsExportWithOptions, so
        /// ExportPointsTask must read them by these indices. Its completion handler is
        /// OnPointsExportCompleted2, not OnPointsExportCompleted.
        /// </summary>
        private void StartAsciiExport(bool AExportPoints, string AProjectName, bool AExportRemainingPoints, bool AExportMeasurements, bool AExportLines)
        {
            Java.Lang.String[] result = new Java.Lang.String[5];
            result[0] = new Java.Lang.String(AExportPoints.ToString());
            result[1] = new Java.Lang.String(AProjectName);
            result[2] = new Java.Lang.String(AExportRemainingPoints.ToString());
            result[3] = new Java.Lang.String(AExportMeasurements.ToString());
            result[4] = new Java.Lang.String(AExportLines.ToString());

            Android.OS.AsyncTask<Java.Lang.String, int, bool> tTask = new ProgressDialogTask(this, messages[ResourceIds.GetInt(251073)], messages[ResourceIds.GetInt(251077)], new ProgressDialogTaskMainProc(ExportPointsTask), new ProgressDialogTaskCompleteProc(OnPointsExportCompleted2), ResourceIds.GetInt(251081) != 0, null);
            tTask.Execute(result);
        }
    }
}
