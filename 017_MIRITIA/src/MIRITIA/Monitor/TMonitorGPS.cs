/*
 * Runs an unattended recording cycle on a GPS receiver. Each session starts file logging on the
 * receiver. When a timer fires, the code stops logging, fetches the session's file, prunes old
 * receiver files, uploads and mails the file, and then starts the next session. StartMonitor calls
 * StartRegistration, which arms m_TimerPP_Log. That timer's handler moves to the UI thread and
 * runs DoWork in a waiting dialog, and DoWorkComplete calls StartRegistration again, which closes
 * the loop. Every step writes to Report through AddReportMessage, which raises OnReportLogChange
 * on the UI thread, so the context must be an Activity; a second timer can mail the report log
 * daily at noon.
 */
using System;
using System.IO;
using System.Timers;
using System.Collections;
using Java.Lang;
using Android.OS;
using Android.Media;
using Android.Net;
using Android.Content;
using Android.App;
using MIRITIA.Instruments.GPS;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using Timer = System.Timers.Timer;

namespace MIRITIA.Monitor
{
  /// <summary>
  /// StartMonitor supplies the receiver that StopMonitor, DoWork and every other receiver call work
  /// on.
  /// </summary>
  public class MonitorGPS
  {
    #region Fields
    private Context m_context;
    /// <summary>
    /// Guards Dispose so the timers are disposed only once.
    /// </summary>
    private bool m_bDisposed;

    /// <summary>
    /// True between StartMonitor and StopMonitor; the log timer handler returns at once while it is
    /// false.
    /// </summary>
    private bool m_Active;
    private string m_FileLogPath;
    /// <summary>
    /// Session counter: StartRegistration increments it and StopMonitor resets it to 0.
    /// CurrentFilePP appends it to the base name, so each session records to its own receiver file.
    /// </summary>
    private int m_IDSession;

    /// <summary>
    /// Fires when a post-processing run is due; SetTimer takes its interval from GetNextTime.
    /// </summary>
    private System.Timers.Timer m_TimerPP_Log;
    /// <summary>
    /// Used only when SendReportRate is OneTime, to mail the report log at 12:00 each day.
    /// </summary>
    private System.Timers.Timer m_TimerPP_ReportLog;

    private GPSReceiver m_GPS;

    private string m_currentPPFile;

    /// <summary>
    /// Scheduling anchor for GetNextTime: its calendar day, combined with SendLogRefTime, gives the
    /// first candidate due time.
    /// </summary>
    private DateTime m_DtaStart;

    public MonitorSettings MonitorSettings;

    public MonitorReport Report;

    /// <summary>
    /// Message table shared by all instances and indexed 0 to 39 throughout the class; SetStrings
    /// fills it once.
    /// </summary>
    public static string[] strList;

    /// <summary>
    /// Optional loader for translated messages. Assign it before the first instance is built; its
    /// array must keep the same order and hold at least 40 entries, because indices up to 39 are
    /// read.
    /// </summary>
    public static OnLanguageStringsEventHandler ProcLanguageLoadStrings;

    #endregion

    #region Events
    public event EventHandler_ReportLogChange OnReportLogChange;
    public event EventHandler_BeginSessionMonitor OnBeginPostProcessingWork;
    public event EventHandler_EndSessionMonitor OnEndPostProcessingWork;
    #endregion

    #region Constructors
    public MonitorGPS(Context context, string fileLogPath, string settingsPath)
    {
      // Fills the shared table before any method can index strList.
      SetStrings();

      m_context = context;
      m_bDisposed = false;

      m_Active = false;
      m_GPS = null;

      m_IDSession = 0;
      m_FileLogPath = fileLogPath;

      m_currentPPFile = "";

      m_DtaStart = DateTime.Now;

      MonitorSettings = new MonitorSettings(settingsPath);
      // Settings are read once here; later runs use this object, which stays public and can be
      // replaced or edited.
      MonitorSettings.Load();

      Report = new MonitorReport();

      // Both timers start disabled; StartRegistration sets their intervals and starts them.
      m_TimerPP_Log = new System.Timers.Timer();
      m_TimerPP_Log.Enabled = false;
      m_TimerPP_Log.Elapsed += new ElapsedEventHandler(TimerPP_Log_Elapsed);

      m_TimerPP_ReportLog = new System.Timers.Timer();
      m_TimerPP_ReportLog.Enabled = false;
      m_TimerPP_ReportLog.Elapsed += new ElapsedEventHandler(TimerPP_ReportLog_Elapsed);

      OnReportLogChange = null;
      OnBeginPostProcessingWork = null;
      OnEndPostProcessingWork = null;
    }
    #endregion

    #region Destructors
    ~MonitorGPS()
    {
      this.Dispose(false);
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Stops an active monitor, then disposes both timers; repeat calls do nothing. bFinalDestroy
    /// is not read.
    /// </summary>
    public void Dispose(bool bFinalDestroy)
    {
      if (!m_bDisposed)
      {
        if (m_Active)
          StopMonitor();

        m_TimerPP_Log.Dispose();
        m_TimerPP_ReportLog.Dispose();

        m_bDisposed = true;
      }
    }

    /// <summary>
    /// Runs only while strList is null, so the first call decides the table and later changes to
    /// ProcLanguageLoadStrings have no effect.
    /// </summary>
    internal static void SetStrings()
    {
      if (strList == null)
      {
        if (ProcLanguageLoadStrings != null)
          strList = ProcLanguageLoadStrings();
        else
        {
          // Built-in English table, used when no loader is set.
          strList = new string[40];

          strList[0] = "Start recording";
          strList[1] = "Stop recording";
          strList[2] = "Attention. Internal memory space of the receiver.";
          strList[3] = "Attention. Internal memory of the handset is not available.";
          strList[4] = "Registration not started. Unable to connect to the receiver.";

          strList[5] = "Activity log";
          strList[6] = "Attached is the log of activities.";

          strList[7] = "Problems connecting to the receiver";
          strList[8] = "It was not possible to connect to the receiver.";

          strList[9] = "Insufficient memory";
          strList[10] = "Please note: the space of the internal memory of the handset is insufficient.";

          strList[11] = "Storage not available";
          strList[12] = "Warning: The internal memory of the handset is not available.";

          strList[13] = "Monitoring";
          strList[14] = "Monitoring in progress...";

          strList[15] = "Stop recording post-processing file.";
          strList[16] = "Post-Processing file successfully downloaded.";
          strList[17] = "Start deleting old files from the memory of the receiver.";
          strList[18] = "Deleting old files from the memory of the receiver completed.";
          strList[19] = "Can not upload the file to the FTP server. Internet connection is missing.";
          strList[20] = "Set up an FTP server for uploading the data.";

          strList[21] = "Sending files Post-Processing";
          strList[22] = "Attached is the file post-processing :";

          strList[23] = "ERROR : File Post-Processing has not been downloaded.";
          strList[24] = "Post-Processing file not found.";
          strList[25] = "Unable to connect to the receiver.";
          strList[26] = "ERROR:";
          strList[27] = "Unable to send e-mail. Internet connection is missing.";
          strList[28] = "Error sending e-mail:";
          strList[29] = "SMTP server is not set.";

          strList[30] = "Error uploading file :";
          strList[31] = "Start uploading files and post-processing :";
          strList[32] = "Uploading Post-Processing file in the Server completed successfully.";
          strList[33] = "Publication file completed";
          strList[34] = "File Post-processing :";
          strList[35] = "FTP Server:";
          strList[36] = "Result: Upload completed successfully";
          strList[37] = "ERROR : There were errors during the file upload Post-Processing:";
          strList[38] = "Errors during publishing file";
          strList[39] = "Result: Upload not completed";
        }
      }
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Stores the receiver and base file name, opens the report log and resets the scheduling
    /// anchor to now, then begins the first session.
    /// </summary>
    public void StartMonitor(GPSReceiver gps, string fileLogName)
    {
      m_Active = true;
      m_currentPPFile = fileLogName;

      Report.OpenReportLogFile();

      m_GPS = gps;

      m_DtaStart = DateTime.Now;

      StartRegistration();
    }

    /// <summary>
    /// m_Active is cleared first, so a log tick arriving meanwhile returns at once. The method then
    /// resets the session counter and stops both timers. Finally it connects if needed, stops
    /// logging on the receiver and disconnects.
    /// </summary>
    public void StopMonitor()
    {
      m_Active = false;

      AddReportMessage(ReportLogType.Information, strList[1]);
      
      m_IDSession = 0;
      m_TimerPP_Log.Stop();
      m_TimerPP_ReportLog.Stop();

      // One connect attempt is made so StopFileLogging runs against a connected receiver.
      if (!m_GPS.IsConnected)
        m_GPS.ConnectDevice(false);
      m_GPS.StopFileLogging();
      m_GPS.DisconnectDevice(true);
    }

    public void UpdateContext(Context context)
    {
      m_context = context;
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Begins one recording session: bumps the session number, reconnects, checks receiver memory,
    /// starts logging under CurrentFilePP and arms the timers. If the receiver can't be reached or
    /// its memory can't be read, an alert is mailed but the log timer is still armed, so the cycle
    /// tries again at the next due time.
    /// </summary>
    private void StartRegistration()
    {
      m_IDSession++;

      try
      {
        // Dropping any open link first makes the loop below start from a fresh connection.
        m_GPS.DisconnectDevice(true);

        // nc runs from 1 to 5, so at most five connect attempts are made.
        int nc = 1;
        while (!m_GPS.IsConnected && (nc <= 5))
        {
          nc++;
          m_GPS.ConnectDevice(false);
        }

        if (m_GPS.IsConnected)
        {
          m_GPS.StopFileLogging();

          // 0 means enough space, 1 means memory could not be read, and 2 means 2% or less is
          // free; logging starts for 0 and 2.
          short iMemInfoError = GetMemoryInfo();
          if ((iMemInfoError == 0) || (iMemInfoError == 2))
          {
            if (iMemInfoError == 2)
            {
              AddReportMessage(ReportLogType.Warning, strList[2]);
              SendAlert_GPS_MemorySpaceLow();
            }

            m_GPS.GPSProfile.GPSSettings.LogDataPP = true;
            m_GPS.SetLoggingRate(MonitorSettings.GPSSettings.LoggingRate);
            // When downloadInUso comes back true, neither timer is armed here.
            m_GPS.StartFileLogging(true, CurrentFilePP, out bool downloadInUso);
            // Logging goes on in the receiver after the link is dropped; DoWork reconnects later.
            m_GPS.DisconnectDevice(true);

            AddReportMessage(ReportLogType.Information, strList[0]);

            if (!downloadInUso)
            {
              SetTimer();

              // A SendLogRate of 0 keeps the post-processing timer off.
              if (this.MonitorSettings.GPSSettings.SendLogRate > 0)
                m_TimerPP_Log.Start();

              if (this.MonitorSettings.GPSSettings.SendReportRate == ReportRate.OneTime)
              {
                // Next noon. At 09:00 that is today's 12:00, 3 h ahead; at 14:00 today's noon has
                // passed, so it is tomorrow's 12:00, 22 h ahead.
                DateTime oraSpedizione = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 12, 0, 0);
                if (oraSpedizione <= System.DateTime.Now)
                  oraSpedizione = oraSpedizione.AddDays(1);

                m_TimerPP_ReportLog.Stop();
                m_TimerPP_ReportLog.Interval = (oraSpedizione - System.DateTime.Now).TotalMilliseconds;
                m_TimerPP_ReportLog.Start();
              }
            }
          }
          else
          {
            AddReportMessage(ReportLogType.Warning, strList[3]);
            SendAlert_GPS_MemoryUnavailable();

            SetTimer();

            if (this.MonitorSettings.GPSSettings.SendLogRate > 0)
              m_TimerPP_Log.Start();
          }
        }
        else
        {
          AddReportMessage(ReportLogType.Warning, strList[4]);
          SendAlert_GPS_NoConnection();

          SetTimer();

          if (this.MonitorSettings.GPSSettings.SendLogRate > 0)
            m_TimerPP_Log.Start();
        }
      }
      catch (System.Exception e)
      {
        // Any exception ends setup early; timers not yet started stay stopped.
        AddReportMessage(ReportLogType.Error, strList[26] + " " + e.Message.Replace(Common.CR, ""));
      }
    }

    /// <summary>
    /// Mails the report log file to SendLogToEmail; the overload below only replaces the subject.
    /// </summary>
    private void SendReportLog()
    {
      SendEmail(strList[5], strList[6], this.MonitorSettings.GPSSettings.SendLogToEmail, this.Report.ReportLogFileName);
    }

    private void SendReportLog(string subject)
    {
      SendEmail(subject, strList[6], this.MonitorSettings.GPSSettings.SendLogToEmail, this.Report.ReportLogFileName);
    }

    /// <summary>
    /// The three alerts below send fixed texts, with the report log attached, to the same address.
    /// </summary>
    private void SendAlert_GPS_NoConnection()
    {
      SendEmail(strList[7], strList[8], this.MonitorSettings.GPSSettings.SendLogToEmail, this.Report.ReportLogFileName);
    }

    private void SendAlert_GPS_MemorySpaceLow()
    {
      SendEmail(strList[9], strList[10], this.MonitorSettings.GPSSettings.SendLogToEmail, this.Report.ReportLogFileName);
    }

    private void SendAlert_GPS_MemoryUnavailable()
    {
      SendEmail(strList[11], strList[12], this.MonitorSettings.GPSSettings.SendLogToEmail, this.Report.ReportLogFileName);
    }

    /// <summary>
    /// Removes receiver log files older than the configured age. Age is whole days from
    /// TimeSpan.Days, compared with 7, 15 or 30; a file stamped 10 days ago is deleted only under
    /// OneWeek. A FileDateTime that doesn't match "HH:mm dd-MM-yy" throws, and the catch ends the
    /// loop, leaving later files untouched.
    /// </summary>
    private void DeleteOldLogFile()
    {
      if (MonitorSettings.GPSSettings.DelLoggingRate != DeleteOldLoggingRate.NoDelete)
      {
        try
        {
          System.Collections.ArrayList logFilesList = new System.Collections.ArrayList();
          m_GPS.GetLogFilesList(logFilesList, false);
          LogFileData logFile;

          bool cancella = false;
          for (int iLogFile = 0; iLogFile < logFilesList.Count; iLogFile++)
          {
            logFile = (logFilesList[iLogFile] as LogFileData);
            cancella = false;

            DateTime dtaFileLog = DateTime.ParseExact(logFile.FileDateTime, "HH:mm dd-MM-yy", System.Threading.Thread.CurrentThread.CurrentCulture);

            if (MonitorSettings.GPSSettings.DelLoggingRate == DeleteOldLoggingRate.OneWeek)
              cancella = ((DateTime.Now - dtaFileLog).Days > 7);
            else if (MonitorSettings.GPSSettings.DelLoggingRate == DeleteOldLoggingRate.TwoWeek)
              cancella = ((DateTime.Now - dtaFileLog).Days > 15);
            else if (MonitorSettings.GPSSettings.DelLoggingRate == DeleteOldLoggingRate.OneMonth)
              cancella = ((DateTime.Now - dtaFileLog).Days > 30);

            if (cancella)
              m_GPS.DeleteLogFile(logFile.FileName, false);
          }
        }
        catch (System.Exception e)
        {
          AddReportMessage(ReportLogType.Error, strList[26] + " " + e.Message.Replace(Common.CR, ""));
        }
      }
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Appends to the report on the calling thread, then raises OnReportLogChange on the UI thread
    /// so handlers can touch views. If the context is not an Activity, the cast throws.
    /// </summary>
    public void AddReportMessage(ReportLogType type, string message)
    {
      Report.AddReportMessage(type, message);

      ((Activity)m_context).RunOnUiThread(() =>
      {
        if (OnReportLogChange != null)
          OnReportLogChange();
      });
    }

    /// <summary>
    /// Same dispatch as AddReportMessage, after emptying the report.
    /// </summary>
    public void ClearReport()
    {
      Report.ClearReport();
    
      ((Activity)m_context).RunOnUiThread(() =>
      {
        if (OnReportLogChange != null)
          OnReportLogChange();
      });
    }

    /// <summary>
    /// Milliseconds until the next post-processing run. SendLogRate 1 to 7 maps to 1, 2, 4, 6, 8,
    /// 12 or 24 hours, 8 maps to 5 minutes, and any other value to 0. Example: ref time 08:00, rate
    /// 3 (4 h), now 13:30 on the start day: 12:00 is passed, so 16:00 is chosen, giving 2.5 h =
    /// 9,000,000 ms.
    /// </summary>
    public double GetNextTime()
    {
      DateTime nowdt = DateTime.Now;
      // A negative value marks steps in minutes rather than hours.
      int rate = 0;

      if (this.MonitorSettings.GPSSettings.SendLogRate == 1)
        rate = 1;
      else if (this.MonitorSettings.GPSSettings.SendLogRate == 2)
        rate = 2;
      else if (this.MonitorSettings.GPSSettings.SendLogRate == 3)
        rate = 4;
      else if (this.MonitorSettings.GPSSettings.SendLogRate == 4)
        rate = 6;
      else if (this.MonitorSettings.GPSSettings.SendLogRate == 5)
        rate = 8;
      else if (this.MonitorSettings.GPSSettings.SendLogRate == 6)
        rate = 12;
      else if (this.MonitorSettings.GPSSettings.SendLogRate == 7)
        rate = 24;
      else if (this.MonitorSettings.GPSSettings.SendLogRate == 8)
        rate = -5;

      // Only the time of day is taken from SendLogRefTime; the date comes from m_DtaStart, so due
      // times stay on the reference grid across sessions.
      DateTime nextdt = new DateTime(m_DtaStart.Year, m_DtaStart.Month, m_DtaStart.Day, this.MonitorSettings.GPSSettings.SendLogRefTime.Hour, this.MonitorSettings.GPSSettings.SendLogRefTime.Minute, this.MonitorSettings.GPSSettings.SendLogRefTime.Second);

      if (rate == 0)
        nextdt = nowdt;
      else
      {
        if (rate < 0)
        {
          // One step is added before the loop, so the result is at least one step after the
          // anchor, even when the anchor is still ahead of now.
          nextdt = nextdt.AddMinutes(System.Math.Abs(rate));
          while (nextdt < nowdt)
            nextdt = nextdt.AddMinutes(System.Math.Abs(rate));
        }
        else
        {
          nextdt = nextdt.AddHours(rate);
          while (nextdt < nowdt)
            nextdt = nextdt.AddHours(rate);
        }
      }

      // Gives 0 when rate is 0 or nextdt lands exactly on now.
      return (nextdt - nowdt).TotalMilliseconds;
    }

    /// <summary>
    /// System.Timers.Timer rejects an interval of 0 or less with ArgumentException, so a zero from
    /// GetNextTime is reported and replaced by 5 seconds.
    /// </summary>
    private void SetTimer()
    {
      try
      {
        m_TimerPP_Log.Interval = GetNextTime();
      }
      catch (System.Exception e)
      {
        AddReportMessage(ReportLogType.Error, strList[26] + " " + e.Message.Replace(Common.CR, ""));
        m_TimerPP_Log.Interval = 5000;
      }
    }

    /// <summary>
    /// Runs on a thread-pool thread. The dialog task is built and executed on the UI thread, with
    /// DoWork as its body and DoWorkComplete as its follow-up.
    /// </summary>
    private void TimerPP_Log_Elapsed(object source, ElapsedEventArgs e)
    {
      if (!m_Active)
        return;

      ((Activity)m_context).RunOnUiThread(() =>
      {
        WaitingDialogTask WaitSend = new WaitingDialogTask(m_context,
                                                           strList[13], //"Monitoring",
                                                           strList[14], //"Monitoring in progress...",
                                                           new WaitingDialogTaskMainProc(DoWork),
                                                           new ProgressDialogTaskCompleteProc(DoWorkComplete));
        WaitSend.Execute("");
      });
    }

    private void TimerPP_ReportLog_Elapsed(object source, ElapsedEventArgs e)
    {
      // The next report goes out at 12:00 of the following day.
      DateTime oraSpedizione = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 12, 0, 0).AddDays(1);
      // Setting Interval from the clock on each tick keeps sends on noon despite drift: a tick at
      // 12:00:03 gives 23 h 59 m 57 s.
      m_TimerPP_ReportLog.Interval = (oraSpedizione - System.DateTime.Now).TotalMilliseconds;

      SendReportLog();
    }

    /// <summary>
    /// The post-processing run: rotates the report log at a month change, connects, stops receiver
    /// logging, then finds and downloads this session's file. It then prunes old receiver files,
    /// uploads and mails the file and deletes the local copy. It returns false only when an
    /// exception escapes; handled failures are reported and still return true.
    /// </summary>
    public bool DoWork(WaitingDialogTaskUpdateMessage procUpdateMessage, params Java.Lang.String[] @params)
    {
      try
      {
        if (OnBeginPostProcessingWork != null)
          OnBeginPostProcessingWork();
        
        // Stopped so it cannot fire again during this run; StartRegistration re-arms it.
        m_TimerPP_Log.Stop();

        //----------------------
        //Only change month
        if (System.IO.File.Exists(this.Report.ReportLogFileName))
        {
          try
          {
            FileInfo fi = new FileInfo(this.Report.ReportLogFileName);
            DateTime dtaCur = DateTime.Now;

            // Months are counted as year*12+month: Jan 2024 gives 24289 against 24288 for Dec
            // 2023, so the first run in any later month reopens the report log. Errors here are
            // swallowed.
            if ((dtaCur.Year * 12 + dtaCur.Month) > (fi.CreationTime.Year * 12 + fi.CreationTime.Month))
              Report.OpenReportLogFile();
          }
          catch
          { }
        }
        //----------------------

        if (!m_GPS.IsConnected)
          m_GPS.ConnectDevice(false);

        if (m_GPS.IsConnected)
        {
          m_GPS.StopFileLogging();
          AddReportMessage(ReportLogType.Information, strList[15]);

          // Empty when five listings found no file matching CurrentFilePP.
          string sFileLog = this.GetFileLogName();
          if (sFileLog.Length > 0)
          {
            AddReportMessage(ReportLogType.Information, strList[16]);
            // The local file is later addressed as m_FileLogPath + sFileLog, so the path must end
            // with a separator.
            if (DownloadLogFile(sFileLog, this.m_FileLogPath))
            {
              AddReportMessage(ReportLogType.Information, strList[16] + " [" + sFileLog + "]");

              AddReportMessage(ReportLogType.Information, strList[17]);
              DeleteOldLogFile();
              AddReportMessage(ReportLogType.Information, strList[18]);

              // Receiver work is finished, so the link is released before the network steps.
              m_GPS.DisconnectDevice(true);

              if (!Utils.CheckInternet(m_context))
                AddReportMessage(ReportLogType.Warning, strList[19] );
              else
              {
                // Nothing is uploaded, mailed or deleted unless at least one host is set;
                // otherwise only the warning is reported.
                if ((MonitorSettings.GPSSettings.FTP1_Host.Length > 0) ||
                    (MonitorSettings.GPSSettings.FTP2_Host.Length > 0))
                {
                  if (MonitorSettings.GPSSettings.UseFTP1)
                  {
                    UploadLogFileToFTP(MonitorSettings.GPSSettings.FTP1_Host,
                                       MonitorSettings.GPSSettings.FTP1_UserID,
                                       MonitorSettings.GPSSettings.FTP1_Psw,
                                       this.m_FileLogPath + sFileLog,
                                       MonitorSettings.GPSSettings.SendLogToEmail);
                  }

                  if (MonitorSettings.GPSSettings.UseFTP2)
                  {
                    UploadLogFileToFTP(MonitorSettings.GPSSettings.FTP2_Host,
                                       MonitorSettings.GPSSettings.FTP2_UserID,
                                       MonitorSettings.GPSSettings.FTP2_Psw,
                                       this.m_FileLogPath + sFileLog,
                                       MonitorSettings.GPSSettings.SendLogToEmail);
                  }

                  // Needs both flags; SendEmail attaches a .log copy of the file.
                  if (MonitorSettings.GPSSettings.NotifyEmail && MonitorSettings.GPSSettings.AttachLogToEmail)
                  {
                    SendEmail(strList[21], strList[22] + sFileLog,
                              MonitorSettings.GPSSettings.SendLogToEmail,
                              this.m_FileLogPath + sFileLog);
                  }

                  // The local copy is removed after the upload and mail attempts, whether they
                  // succeeded or not.
                  if (System.IO.File.Exists(this.m_FileLogPath + sFileLog))
                    System.IO.File.Delete(this.m_FileLogPath + sFileLog);

                  if (MonitorSettings.GPSSettings.SendReportRate == ReportRate.EveryTime)
                    SendReportLog();
                }
                else
                  AddReportMessage(ReportLogType.Warning, strList[20] );
              }
            }
            else
            {
              m_GPS.DisconnectDevice(true);

              AddReportMessage(ReportLogType.Error, strList[23] + " [" + sFileLog + "]");
              SendReportLog(strList[23]);
            }
          }
          else
          {
            AddReportMessage(ReportLogType.Warning, strList[24] + " [" + sFileLog + "]");
            SendReportLog(strList[24]);
          }
        }
        else
        {
          AddReportMessage(ReportLogType.Warning, strList[25]);
          SendAlert_GPS_NoConnection();
        }

        return true;
      }
      catch (System.Exception e)
      {
        AddReportMessage(ReportLogType.Error, strList[26] + " " + e.Message.Replace(Common.CR, ""));
        return false;
      }
    }

    /// <summary>
    /// Receives DoWork's result but does not read it. After the end event it starts a new session,
    /// so a failed run does not stop the cycle.
    /// </summary>
    public void DoWorkComplete(bool bResult)
    {
      try
      {
        if (OnEndPostProcessingWork != null)
          OnEndPostProcessingWork();

        StartRegistration();
      }
      catch (System.Exception e)
      {
        AddReportMessage(ReportLogType.Error, strList[26] + " " + e.Message.Replace(Common.CR, ""));
      }
    }
    
    /// <summary>
    /// Needs internet and a non-empty host, user and password; if a credential is empty it returns
    /// without uploading or reporting. Success and failure are each mailed to emailNotifica without
    /// an attachment.
    /// </summary>
    private void UploadLogFileToFTP(string urFtp, string userID, string password, string fileLog, string emailNotifica)
    {
      if (!Utils.CheckInternet(m_context))
      {
        AddReportMessage(ReportLogType.Warning, strList[27] ); //"Unable to send e-mail. Internet connection is missing.");
        return;
      }

      if ((urFtp.Length > 0) && (userID.Length > 0) && (password.Length > 0))
      {
        AddReportMessage(ReportLogType.Information, strList[31] + " " + System.IO.Path.GetFileName(fileLog));
        if (UploadFileToFTP(urFtp, userID, password, fileLog))
        {
          AddReportMessage(ReportLogType.Information, strList[32]);

          SendEmail(strList[33] + " " + System.IO.Path.GetFileNameWithoutExtension(fileLog),
                    strList[34] + System.IO.Path.GetFileName(fileLog) + Common.CR + strList[35] + " " + urFtp + Common.CR + strList[36],
                    emailNotifica,
                    "");
        }
        else
        {
          AddReportMessage(ReportLogType.Error, strList[37] + " " + System.IO.Path.GetFileName(fileLog));
          SendEmail(strList[38] + " " + System.IO.Path.GetFileNameWithoutExtension(fileLog),
                    strList[34] + System.IO.Path.GetFileName(fileLog) + Common.CR + strList[35] + urFtp + Common.CR + strList[39],
                    emailNotifica,
                    "");
        }
      }
    }

    /// <summary>
    /// Example: total 1000 and free 20 give 0.02, so the result is 2. A total of 0 leaves 0, and
    /// logging proceeds.
    /// </summary>
    private short GetMemoryInfo()
    {
      short result = 0;

      if (m_GPS.GetMemoryInfo(out long totalMemory, out long freeMemory))
      {
        if (totalMemory > 0)
        {
          if (((double)freeMemory / totalMemory) <= 0.02)
            result = 2;
        }
      }
      else
        result = 1;

      return result;
    }

    /// <summary>
    /// Lists the receiver up to five times and takes the first file whose name contains
    /// CurrentFilePP. Returns empty if none matches or the listing throws.
    /// </summary>
    private string GetFileLogName()
    {
      string sFileName = "";

      try
      {
        System.Collections.ArrayList logFilesList = new System.Collections.ArrayList(); ;

        for (int nc = 1; ((sFileName.Length <= 0) && (nc <= 5)); nc++)
        {
          logFilesList.Clear();
          m_GPS.GetLogFilesList(logFilesList, false);

          LogFileData logFile;
          for (int iLogFile = 0; iLogFile < logFilesList.Count; iLogFile++)
          {
            logFile = (logFilesList[iLogFile] as LogFileData);
            if (logFile.FileName.IndexOf(this.CurrentFilePP) >= 0)
            {
              sFileName = logFile.FileName;
              break;
            }
          }
        }
      }
      catch (System.Exception e)
      {
        AddReportMessage(ReportLogType.Error, strList[26] + " " + e.Message.Replace(Common.CR, ""));
      }

      return sFileName;
    }

    /// <summary>
    /// Wraps up to five download attempts in Begin/EndDownloadLogFile. Any other receiver type
    /// makes the cast throw, which the catch turns into false.
    /// </summary>
    private bool DownloadLogFile(string sFileLog, string sFileLogPath)
    {
      bool result = false;

      try
      {
        GPS_Zenith25 zenith = (GPS_Zenith25)m_GPS;
        bool bBeginDownloadLogFile = zenith.BeginDownloadLogFile();

        for (int nc = 1; ((!result) && (nc <= 5)); nc++)
          result = m_GPS.DownloadLogFile(sFileLog, sFileLogPath, false);

        // End is called only when Begin succeeded.
        if (bBeginDownloadLogFile)
          zenith.EndDownloadLogFile(bBeginDownloadLogFile);
      }
      catch (System.Exception e)
      {
        AddReportMessage(ReportLogType.Error, strList[26] + " " + e.Message.Replace(Common.CR, ""));
      }

      return result;
    }

    /// <summary>
    /// Needs internet plus SMTP server, user, password and a recipient. An attachment is copied
    /// beside itself with a .log extension, and that copy is sent and then deleted. Sending is
    /// tried up to five times.
    /// </summary>
    private bool SendEmail(string subject, string body, string emailTo, string attach)
    {
      if (!Utils.CheckInternet(m_context))
      {
        AddReportMessage(ReportLogType.Warning, strList[27] ); //"Unable to send e-mail. Internet connection is missing.");
        return false;
      }

      if ((MonitorSettings.SMTPSettings.ServerName.Length > 0) && (MonitorSettings.SMTPSettings.UserID.Length > 0) &&
          (MonitorSettings.SMTPSettings.Psw.Length > 0) && (emailTo.Length > 0))
      {
        try
        {
          ArrayList arraList = new ArrayList();
          if (attach.Length > 0)
          {
            string fileLog = System.IO.Path.ChangeExtension(attach, ".log");
            if (System.IO.File.Exists(attach))
            {
              System.IO.File.Copy(attach, fileLog, true);
              arraList.Add(fileLog);
            }
          }

          string sError = "";
          bool bResult = false;
          for (int nc = 1; ((!bResult) && (nc <= 5)); nc++)
            bResult = Monitor.SendEmail(MonitorSettings.SMTPSettings.ServerName, MonitorSettings.SMTPSettings.UserID,
                                        MonitorSettings.SMTPSettings.Psw, MonitorSettings.SMTPSettings.Port, MonitorSettings.SMTPSettings.EnableSSL,
                                        subject, body, emailTo, arraList, out sError);

          // Reported only when the last attempt failed and left an error text.
          if ((!bResult) && (sError.Length > 0))
            AddReportMessage(ReportLogType.Error, strList[28] + " " + sError);

          if ((arraList.Count > 0) && System.IO.File.Exists((string)arraList[0]))
            System.IO.File.Delete((string)arraList[0]);

          return bResult;
        }
        catch (System.Exception e)
        {
          AddReportMessage(ReportLogType.Error, strList[26] + " " + e.Message.Replace(Common.CR, ""));
          return false;
        }
      }
      else
      {
        AddReportMessage(ReportLogType.Warning, strList[29]); //"SMTP server is not set.");
        return false;
      }
    }

    /// <summary>
    /// Up to five upload tries. description is not reported; only the general upload error is
    /// logged.
    /// </summary>
    private bool UploadFileToFTP(string urlFtp, string userID, string password, string localFileName)
    {
      string description = "";
      bool bResult = false;
      for (int nc = 1; ((!bResult) && (nc <= 5)); nc++)
        bResult = Monitor.UploadFileToFTP(urlFtp, userID, password, localFileName, out description);

      if (!bResult)
        AddReportMessage(ReportLogType.Error, strList[37]);

      return bResult;
    }
    #endregion

    #region Properties
    public bool Active { get { return m_Active; } }
    /// <summary>
    /// Base name "site" with session 3 gives "site_3".
    /// </summary>
    public string CurrentFilePP { get { return m_currentPPFile + "_" + m_IDSession.ToString(); } }
    /// <summary>
    /// In milliseconds, as last set by SetTimer.
    /// </summary>
    public double TimerInterval { get { if (m_TimerPP_Log != null) return m_TimerPP_Log.Interval; else return 0.0; } }
    #endregion
  }
}
