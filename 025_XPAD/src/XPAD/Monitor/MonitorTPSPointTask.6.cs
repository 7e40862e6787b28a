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
				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[70]/*Info Sending Fail In First Try*/, "", "", true/*background change */, false);

				// The same list serves as the e-mail attachments and as the files deleted
				// afterwards, so it must hold file paths only.
				ArrayList DirToDelList = new ArrayList();
				ExportTpsReports(DirToDelList, monitor.IDSession);

				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[3]/*Info Zipping report files for sending it again*/, "", "", false/*background change */, false);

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
				strMsg += MonitorTPS.strList[68]/*4 Monitore TPS report from device*/ + monitor.Report.PointName + Common.CRCR;
				strMsg += Path.GetFileNameWithoutExtension(document.FtpPath) + Common.CRCR;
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

				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[6]/*Info Delete temp files*/, "", "", false/*background change */, false);

				// Deletion must come after SendEmail, because the listed files are its
				// attachments.
				for (int i = 0; i < DirToDelList.Count; i++)
				{
					if (File.Exists((string)DirToDelList[i])) File.Delete((string)DirToDelList[i]);
				}

				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[7]/*Info Wait a time*/, "", "", false/*background change */, false);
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
				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[12]/*Info Sending Fail In First Try*/, "", "", true/*background change */, false);

				ArrayList DirToDelList = new ArrayList();
				ExportTpsReports(DirToDelList, monitor.IDSession);
				// With EACH_POINT the log copy is not made, so only the exported reports are
				// uploaded.
				if ((MonitorSettings.ReportingIntervals)monitor.MonitorSettings.TPSSettings.SendReportRate != MonitorSettings.ReportingIntervals.EACH_POINT)
				{
					File.Copy(monitor.Report.ReportLogFileName, Path.ChangeExtension(monitor.Report.ReportLogFileName, Common.gLogFileExt), true);
					DirToDelList.Add(Path.ChangeExtension(monitor.Report.ReportLogFileName, Common.gLogFileExt));
				}

				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[13]/*Info Waiting for the end of the task report sending*/, "", "", false/*background change */, false);

				// Deletion below must follow the upload, because the listed files are what gets
				// uploaded.
				monitor.UploadResult(DirToDelList, document.FtpPath);

				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[14]/*Info Files send*/, "", "", false/*background change */, false);

				for (int i = 0; i < DirToDelList.Count; i++)
				{
					if (File.Exists((string)DirToDelList[i])) File.Delete((string)DirToDelList[i]);
				}

				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[6]/*Info Delete temp files*/, "", "", false/*background change */, false);

				if (!abortRequested && progressCallback != null) progressCallback(MonitorTPS.strList[15]/*Info Task done*/, "", "", false/*background change */, false);
			}
			catch { }
		}
	}
}
