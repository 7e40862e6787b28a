using Android.OS;
using MIRITIA.Core;
using MIRITIA.Monitor;
using System;
using System.Collections;
using System.IO;
using System.Threading;
using static Android.Views.View;

namespace XPAD.Monitor
{
	public partial class MonitorTPSPointTask : AsyncTask<Java.Lang.String, int, bool>
	{
		private void SendReport()
		{
			// Nothing is reported while playSound is set.
			if (playSound) return;
			// Any exception ends the method silently and skips the remaining steps, including
			// deleting the temp files.
			try
			{
				// Reports go after the measuring round, so the progress stands at its end (1 of 1).
				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[70]/*Info Sending Fail In First Try*/, "", "", 1, 1);

				// The same list serves as the e-mail attachments and as the files deleted
				// afterwards, so it must hold file paths only.
				ArrayList DirToDelList = new ArrayList();
				ExportTpsReports(DirToDelList, monitor.IDSession);

				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[3]/*Info Zipping report files for sending it again*/, "", "", 1, 1);

				// Overwrite is on so a copy left from an earlier cycle does not make File.Copy
				// throw. The original log stays in place and only the copy is attached and later
				// deleted.
				File.Copy(monitor.Report.ReportLogFileName, Path.ChangeExtension(monitor.Report.ReportLogFileName, Common.gLogFileExt), true);

				DirToDelList.Add(Path.ChangeExtension(monitor.Report.ReportLogFileName, Common.gLogFileExt));

				string strMsg = "";

				if (monitor.MonitorSettings.TPSSettings.UseSMS)
				{
					strMsg = "";
					// Errors take precedence. Warnings are listed only when there are no errors,
					// and with neither the message stays empty and no SMS is sent.
					if (monitor.ReportErrors.Count > 0)
					{
						strMsg = MonitorTPS.strList[71]/*Info SMS message*/ + " #" + monitor.IDSession.ToString() + Common.CR + MonitorTPS.strList[72] /*1 Send Report Fail*/ + Common.CR;
						for (int i = 0; i < monitor.ReportErrors.Count; i++)
						{
							strMsg += monitor.ReportErrors[i].Message + Common.CR;
						}
					}
					else if (monitor.ReportWarnings.Count > 0)
					{
						strMsg = MonitorTPS.strList[71]/*Info SMS message*/ + " #" + monitor.IDSession.ToString() + Common.CR + MonitorTPS.strList[72] /*1 Send Report Fail*/ + Common.CR;
						for (int i = 0; i < monitor.ReportWarnings.Count; i++)
						{
							strMsg += monitor.ReportWarnings[i].Message + Common.CR;
						}
					}

					if (strMsg.Length > 0) //есть что-то
					{
						strMsg = MonitorTPS.strList[71]/*Info SMS message*/ + " #" + monitor.IDSession.ToString() + Common.CR + MonitorTPS.strList[82] /*2 Send Report Fail*/ + Common.CR + strMsg;
					}

					if (strMsg.Length > 0) monitor.SendSMS(strMsg);
				}

				strMsg = "";
				// The device that reports is named by the station the instrument stands on.
				strMsg += MonitorTPS.strList[68]/*4 Monitore TPS report from device*/ + document.TpsConfig.StationName + Common.CRCR;
				strMsg += Path.GetFileNameWithoutExtension(document.FilePath) + Common.CRCR;
				strMsg += MonitorTPS.strList[69]/*5 ID session*/ + monitor.IDSession.ToString() + Common.CRCR;
				// As in the SMS, warnings are listed only when there are no errors. Unlike the
				// SMS, the e-mail is always sent, even with no errors or warnings.
				if (monitor.ReportErrors.Count > 0)
				{
					strMsg += MonitorTPS.strList[72]/*1 Send report fail with next errors*/ + Common.CRCR;
					for (int i = 0; i < monitor.ReportErrors.Count; i++)
					{
						strMsg += monitor.ReportErrors[i].Message + Common.CRCR;
					}
				}
				else if (monitor.ReportWarnings.Count > 0)
				{
					strMsg += MonitorTPS.strList[72]/*1 Send report fail with next errors*/ + Common.CRCR;
					for (int i = 0; i < monitor.ReportWarnings.Count; i++)
					{
						strMsg += monitor.ReportWarnings[i].Message + Common.CRCR;
					}
				}

				bool bSend = monitor.SendEmail(MonitorTPS.strList[70]/*Info Sending Fail In First Try*/ + " - " + MonitorTPS.strList[4] /*2 Send report fail with next errors*/ + " #" + monitor.IDSession.ToString(), strMsg, monitor.MonitorSettings.TPSSettings.SendLogToEmail, DirToDelList);

				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[6]/*Info Delete temp files*/, "", "", 1, 1);

				// Deletion must come after SendEmail, because the listed files are its
				// attachments.
				for (int i = 0; i < DirToDelList.Count; i++)
				{
					if (File.Exists((string)DirToDelList[i])) File.Delete((string)DirToDelList[i]);
				}

				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[7]/*Info Wait a time*/, "", "", 1, 1);
			}
			catch { }
		}

		private void UploadReport()
		{
			// Nothing is uploaded while playSound is set.
			if (playSound) return;
			// Any exception ends the method silently, so files exported before the failure are
			// left in place.
			try
			{
				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[12]/*Info Sending Fail In First Try*/, "", "", 1, 1);

				ArrayList DirToDelList = new ArrayList();
				ExportTpsReports(DirToDelList, monitor.IDSession);
				// When reports go every time the log copy is not made, so only the exported reports
				// are uploaded.
				if (monitor.MonitorSettings.TPSSettings.SendReportRate != ReportRate.EveryTime)
				{
					File.Copy(monitor.Report.ReportLogFileName, Path.ChangeExtension(monitor.Report.ReportLogFileName, Common.gLogFileExt), true);
					DirToDelList.Add(Path.ChangeExtension(monitor.Report.ReportLogFileName, Common.gLogFileExt));
				}

				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[13]/*Info Waiting for the end of the task report sending*/, "", "", 1, 1);

				// Deletion below must follow the upload, because the listed files are what gets
				// uploaded.
				monitor.UploadResult(DirToDelList, document.FilePath);

				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[14]/*Info Files send*/, "", "", 1, 1);

				for (int i = 0; i < DirToDelList.Count; i++)
				{
					if (File.Exists((string)DirToDelList[i])) File.Delete((string)DirToDelList[i]);
				}

				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[6]/*Info Delete temp files*/, "", "", 1, 1);

				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[15]/*Info Task done*/, "", "", 1, 1);
			}
			catch { }
		}
	}
}
