/*
 * Runs two report exports of the open job, a basic one and a SUD one, each behind a progress
 * dialog. A public starter launches a ProgressDialogTask. Its main proc builds the exporter, wires
 * the exporter's progress event to the dialog's update proc, and calls Export with delegates that
 * read the job's survey data. Its complete proc saves the report when given true. The exporter is
 * kept in a field between the two procs, so the complete proc works on the instance the main proc
 * built.
 */
using System;
using System.IO;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Widget;
using Java.Interop;
using Android.Runtime;

using MIRITIA.Dialogs;
using MIRITIA.ImportExport;
using static MIRITIA.Report.XPADReport;

using XPAD;
using XPAD.ImportExport;

namespace XPAD.ImportExport
{
	public class TRKPolskiExport
	{ 	
		string m_sFileName;
		Surveying.CommandLineInvoker m_Job;
		global::Android.App.Activity m_Mainactivity;
		/// <summary>
		/// Set by ExportReportPolskiGPS_Main and read by ExportReportPolskiGPS_Complete. If the
		/// main proc throws before assigning it, it returns false, so the complete proc calls
		/// SaveReport only when this field has been set.
		/// </summary>
		TRTKPolski TRKPolskiCreationTool;
		/// <summary>
		/// Plays the same role for the SUD export, filled by ExportReportPolskiGPS_Sud_Main and
		/// read by ExportReportPolskiGPS_Sud_Complete.
		/// </summary>
		TRTKPolskiSUD TRKPolskiCreationToolSUD;
		string[] strTextList;
		
		/// <summary>
		/// Only stores its arguments. The job's stores and survey are read later, when a main proc
		/// runs, so they reflect the job as it is at export time.
		/// </summary>
		public TRKPolskiExport (global::Android.App.Activity mActivity, string fileName, Surveying.CommandLineInvoker doc, string[] strList){
            m_sFileName = fileName;
            m_Job = doc;
			
            m_Mainactivity=mActivity;
            strTextList = strList;
		}

        public void ExportReportPolskiGPS()
        {
            // Runs the export behind a progress dialog titled from strTextList, so strList must
            // contain the export screen's progress text (Cns.Intro_Progress_Export). The empty argument array is passed on,
            // and the main proc ignores it.
            new ProgressDialogTask(m_Mainactivity, "TRKPolskiExport", strTextList[Cns.Intro_Progress_Export], new ProgressDialogTaskMainProc(ExportReportPolskiGPS_Main), new ProgressDialogTaskCompleteProc(ExportReportPolskiGPS_Complete), MainActivity.DebugMode, null).Execute(new Java.Lang.String[] { });
        }

        /// <summary>
        /// Wraps all the work in a catch-all, so any exception from building the exporter, reading
        /// the job or exporting comes back as false instead of escaping the task.
        /// </summary>
        private bool ExportReportPolskiGPS_Main(ProgressDialogTaskUpdateProgressProc updateProc, params Java.Lang.String[] str)
        {
            try
            {
                // The exporter gets the output file name, the coordinate order and axis names from
                // the job's line store, the job name, the share-file callback, and the report
                // header and logo from the app's report settings.
                TRKPolskiCreationTool = new TRTKPolski(m_sFileName, 
                                                            m_Job.LineStore.CoordinateOptions.CoordOrderXY, 
                                                            m_Job.LineStore.CoordinateOptions.EastName,
                                                            m_Job.LineStore.CoordinateOptions.NorthName,
                                                            m_Job.LineStore.CoordinateOptions.ElevName,
                                                            m_Job.Name,
                                                            ShareFileActivity2.ShowShareFile,
                                                            MainActivity.AppActivity.AppSettings.ReportSettings.Header, 
                                                            MainActivity.AppActivity.AppSettings.ReportSettings.LogoFileName);

                // Forwards the exporter's progress reports to the dialog while Export runs.
                TRKPolskiCreationTool.OnSetProgressBar += updateProc.Invoke;

                // The GPS project name is passed as the antenna name.
                string Antenna = m_Job.GpsStore.Project.Name;
                string AntennaSerial = "";
                // With an empty source path the serial stays "". Otherwise only the file-name part
                // is kept, for example "/sdcard/jobs/base.gps" gives "base.gps".
                if (m_Job.GpsStore.SourcePath.Length > 0)
                {
                    AntennaSerial = Path.GetFileName(m_Job.GpsStore.SourcePath);
                }
                // Export is given only the job name without extension (for example "Site1.job"
                // becomes "Site1"), the antenna strings and delegates. Each delegate is bound to a
                // method of m_Job.Survey, so the exporter pulls points, point types,
                // measurement-book entries and their extra data through these calls while it runs.
                bool ret = TRKPolskiCreationTool.Export(Path.GetFileNameWithoutExtension(m_Job.Name),                               //strProjName
                                                                    Antenna,                                                              //strAntennaName
                                                                    AntennaSerial,                                                        //strAntennaSerial
                    
                                                                    new TExternal_PointCount(m_Job.Survey.External_PointCount),
                                                                    new TExternal_ExportPoint(m_Job.Survey.External_ExportTopoPoint),
                                                                    new TExternal_ExportPoint(m_Job.Survey.External_ExportRefPoint),
                                                                    new TExternal_PointType(m_Job.Survey.External_PointType),
                                                                    new TExternal_MeasBookCount(m_Job.Survey.External_MeasBookCount),

                                                                    new TExternal_MeasBookType(m_Job.Survey.External_MeasBookType),
                                                                    new TExternal_ExportMeasBookGPS(m_Job.Survey.External_ExportMeasBookGPS),
                                                                    new TExternal_ExportGetMeasBookGPSExtraData(m_Job.Survey.External_ExportMeasBookGPSExtraData),
                                                                    new TExternal_GetPointMeasures(m_Job.Survey.External_GetPointMeasures));

                // Detaches the update proc after Export returns, so later progress from this
                // exporter no longer reaches this task's dialog.
                TRKPolskiCreationTool.OnSetProgressBar -= updateProc.Invoke;

                return ret;
            }
            catch
            {
                return false;
            }
        }

        private void ExportReportPolskiGPS_Complete(bool retValue)
        {
            // Saves only when given true, using the exporter built by the main proc.
            if (retValue) TRKPolskiCreationTool.SaveReport(m_Mainactivity);
        }





        public void ExportReportPolskiGPS_Sud()
        {
            // Same launch as ExportReportPolskiGPS with its own task tag, routing to the SUD main
            // and complete procs.
            new ProgressDialogTask(m_Mainactivity, "TRKPolskiExportSud", strTextList[Cns.Intro_Progress_Export], new ProgressDialogTaskMainProc(ExportReportPolskiGPS_Sud_Main), new ProgressDialogTaskCompleteProc(ExportReportPolskiGPS_Sud_Complete), MainActivity.DebugMode, null).Execute(new Java.Lang.String[] { });
        }

        private bool ExportReportPolskiGPS_Sud_Main(ProgressDialogTaskUpdateProgressProc updateProc, params Java.Lang.String[] str)
        {
            try
            {
                // Built from the same file, coordinate, job and report settings as the basic
                // exporter.
                TRKPolskiCreationToolSUD = new TRTKPolskiSUD(                         m_sFileName,
                                                                    m_Job.LineStore.CoordinateOptions.CoordOrderXY, 
                                                                    m_Job.LineStore.CoordinateOptions.EastName,
                                                                    m_Job.LineStore.CoordinateOptions.NorthName,
                                                                    m_Job.LineStore.CoordinateOptions.ElevName,
                    m_Job.Name,
                    ShareFileActivity2.ShowShareFile,
                    MainActivity.AppActivity.AppSettings.ReportSettings.Header, 
                    MainActivity.AppActivity.AppSettings.ReportSettings.LogoFileName);

                // Forwards progress to the dialog until the matching unsubscribe after Export.
                TRKPolskiCreationToolSUD.OnSetProgressBar += updateProc.Invoke;

                string SUD_Code;
                string SUD_Name;
                string SUD_Remarks;
                string SUD_Extra1;
                string SUD_Extra2;
                short SUD_Type;

                // GetGPSInfo fills six values that go to Export in the same order: code, name,
                // remarks, two extras and a short type.
                MainExport.GetGPSInfo(out SUD_Code, out SUD_Name, out SUD_Remarks, out SUD_Extra1, out SUD_Extra2, out SUD_Type);

                // Extends the basic export with the job's date and crew (its details record's
                // timestamp and owner), hidden measurement entries, coordinate system, stakeout records and multi-point
                // localization data.
                bool ret = TRKPolskiCreationToolSUD.Export(Path.GetFileNameWithoutExtension(m_Job.Name),                               //strProjName
                                                                m_Job.VolumeStore.Timestamp,
                                                                m_Job.VolumeStore.Owner,

                                                                SUD_Code,
                                                                SUD_Name,
                                                                SUD_Remarks, 
                                                                SUD_Extra1,
                                                                SUD_Extra2,
                                                                SUD_Type,

                                                                new TExternal_PointCount(m_Job.Survey.External_PointCount),
                                                                new TExternal_ExportPoint(m_Job.Survey.External_ExportTopoPoint),
                                                                new TExternal_ExportPoint(m_Job.Survey.External_ExportRefPoint),
                                                                new TExternal_PointType(m_Job.Survey.External_PointType),
                                                                new TExternal_MeasBookCount(m_Job.Survey.External_MeasBookCount),

                                                                new TExternal_MeasBookType(m_Job.Survey.External_MeasBookType),
                                                                new TExternal_ExportMeasBookGPS(m_Job.Survey.External_ExportMeasBookGPS),
                                                                new TExternal_ExportGetMeasBookGPSExtraData(m_Job.Survey.External_ExportMeasBookGPSExtraData),
                                                                new TExternal_GetPointMeasures(m_Job.Survey.External_GetPointMeasures),

                                                                new TExternal_ExportMeasBookHIDE(m_Job.Survey.External_ExportMeasBookHIDE),
                                                                new TExportLocalizationExternal(m_Job.ExportLocalization),
                                                                new TExportCoordinateSystemExternal(m_Job.ExportCoordinateSystem),

                                                                new TReportStakeoutCountExternal(m_Job.Survey.ReportStakeoutCountExternal),
                                                                new TReportStakeoutDataExternal(m_Job.Survey.ReportStakeoutDataExternal),

                                                                new TExportLocalizationMultiPointsCount(m_Job.ExportLocalizationMultiPointsCount),
                                                                new TExportLocalizationMultiPointsData(m_Job.ExportLocalizationMultiPointsData));

                // Detaches the update proc once Export has returned.
                TRKPolskiCreationToolSUD.OnSetProgressBar -= updateProc.Invoke;

                return ret;
            }
            catch
            {
                return false;
            }
        }

        private void ExportReportPolskiGPS_Sud_Complete(bool retValue)
        {
            // Saves the SUD report only when given true, using the instance created in the SUD
            // main proc.
            if (retValue) TRKPolskiCreationToolSUD.SaveReport(m_Mainactivity);
        }

	}


}
