/*
 * Drives timed total-station monitoring sessions on Android and sends out their results.
 * TSMTPSettings and TMonitorSettings_TPS hold the mail and scheduling options that MonitorTPS
 * reads through MonitorSettings, which its constructor loads from the settings path. StartMonitor
 * arms a measurement timer. Its tick is marshalled to the UI thread, where it raises the begin
 * event, stops the timer and raises the execute event. The session then has to end with
 * CompleteSessionMonitor, which disconnects the instrument, raises the end event and rearms the
 * timers, so measuring repeats only when that call is made. Results leave through FTP upload, SMTP
 * mail and SMS, and each outcome is logged through AddReportMessage, which also collects warnings
 * and errors. A static text table shared by all instances feeds these log lines and the
 * CustomMessages table, which a text file in the settings folder can override by ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

using System.Threading;
using System.IO;
using System.Net.Mail;

using Android.App;
using Android.Content;
using Android.Telephony;
using Android.Util;


namespace MIRITIA.Monitor
{
    /// <summary>
    /// Connection data for the outgoing mail server used by DoSendEmail, which refuses to send
    /// unless ServerName, UserID and Psw are all non-empty.
    /// </summary>
    public class TSMTPSettings
    {
        public string ServerName;
        public string UserID;
        public string Psw;
        public bool EnableSSL;
        public int Port;

        /// <summary>
        /// The defaults leave the server empty, so no mail goes out until these fields are filled
        /// in; the port is 587 with SSL on.
        /// </summary>
        public TSMTPSettings()
        {
            ServerName = "";
            UserID = "";
            Psw = "";
            EnableSSL = true;
            Port = 587;
        }
    }

    /// <summary>
    /// Holds the measurement schedule, tolerances and result-delivery options for the total-station
    /// monitor, which MonitorTPS reads through MonitorSettings.TPSSettings.
    /// </summary>
    public class TMonitorSettings_TPS
    {
        /// <summary>
        /// These codes are keys in SendDataFormat, whose entries have the form code=flag and are
        /// separated by '|'; for example, 102=1| turns on the points XML report.
        /// </summary>
        public const short REPORT_POINTS_CSV = 100;
        public const short REPORT_SESSIONS_CSV = 101;
        public const short REPORT_POINTS_XML = 102;
        public const short REPORT_SESSIONS_XML = 103;
        public const short REPORT_SESSIONS_VDVFILE = 104;

        public double DistanceTolerance;    //Tolleranza per verificare la bontò delle misure prima di accettare una nuova stazione
        public double ElevationTolerance;    //Tolleranza per verificare la bontò delle misure prima di accettare una nuova stazione
        public bool MeasureF1F2;            //Misura in faccia1 e faccia2 per ogni punto
        public int MeasuresToPointCount;    //Numero di misure da effettuare per punto (1..3)
        /// <summary>
        /// Selects the interval in GetNextTime. 0 disables the timer, 1 and 2 mean 15 and 30
        /// minutes, 3 to 8 mean 1, 2, 4, 8, 24 and 12 hours, and 9 uses MeasureRateCustom as
        /// minutes.
        /// </summary>
        public short MeasureRate;
        /// <summary>
        /// Minutes between sessions when MeasureRate is 9; a value of 0 gives GetNextTime no step
        /// to add.
        /// </summary>
        public UInt32 MeasureRateCustom;
        /// <summary>
        /// Only its time of day is used: GetNextTime combines it with the date of the monitor start
        /// to anchor the schedule.
        /// </summary>
        public DateTime MeasureRefTime;
        public bool UseFTP1;                //Invia la misura a un server FTP
        public string FTP1_Host;
        public string FTP1_UserID;
        public string FTP1_Psw;
        public bool UseFTP2;                //Invia la misura a un server FTP
        public string FTP2_Host;
        public string FTP2_UserID;
        public string FTP2_Psw;
        public bool NotifyEmail;            //Invia notifica via e-mail quando il tempo di ripetizione misure è raggiunto
        public string SendLogToEmail;       //Indirizzo di posta elettronica a cui inviare le notifiche
        public bool AttachLogToEmail;       //Invio dei dati di misura attaccati alla mail
        public bool UseSMS;                 //Invia notifica via SMS
        public string SMSNumbers;
        public ReportRate SendReportRate;   //Ogni 24 ore invia report delle misure raggiunto
        public string SendReportToEmail;    //Indirizzo di posta elettronica a cui inviare i report giornalieri
        public string SendDataFormat;       //Tipo di file in formato csv da generare
        public SessionExportType SessionExportType;
        public short LastSessionNumberToExport;
        public string VDVFileName;
        public MIRITIA.Instruments.TPS.TPSATRSearchingMode ATRSearchingMode;

        public TMonitorSettings_TPS()
        {
            MeasureRate = 0;
            MeasureRateCustom = 5;
            MeasureRefTime = DateTime.Now;
            UseFTP1 = false;
            FTP1_Host = "";
            FTP1_UserID = "";
            FTP1_Psw = "";
            UseFTP2 = false;
            FTP2_Host = "";
            FTP2_UserID = "";
            FTP2_Psw = "";
            NotifyEmail = true;
            SendLogToEmail = "";
            AttachLogToEmail = false;
            UseSMS = false;
            SMSNumbers = "";
            SendReportRate = ReportRate.Never;
            SendReportToEmail = "";
            DistanceTolerance = 0;
            ElevationTolerance = 0;
            MeasuresToPointCount = 1;
            // The default turns on both the points and the sessions XML reports, in the same
            // code=1| form that GetReportType and IsVDVFormat parse.
            SendDataFormat = REPORT_POINTS_XML.ToString() + "=1|" + REPORT_SESSIONS_XML.ToString() + "=1|";
            SessionExportType = SessionExportType.LastSession;
            LastSessionNumberToExport = 1;
            VDVFileName = "";
            ATRSearchingMode = MIRITIA.Instruments.TPS.TPSATRSearchingMode.Standard;
        }

        /// <summary>
        /// True only when both tolerances are strictly positive, so the defaults of 0 report no
        /// usable tolerance.
        /// </summary>
        public bool IsValidTolerance
        {
            get
            {
                return  (( DistanceTolerance > 0 ) && ( ElevationTolerance > 0 ));
            }
        }
        
        /// <summary>
        /// Reports whether any point or session output is enabled in SendDataFormat. Both flags
        /// start true and stay true unless the string contains '=1|' past its first character. In
        /// that case both are reset and each enabled code sets its own flag. For 100=1|103=0| only
        /// points is true; for 100=0| there is no '=1|', so both stay true.
        /// </summary>
        public void GetReportType(out bool bReportPoints, out bool bReportSession)
        {
            bReportPoints = true;
            bReportSession = true;
            if ( (SendDataFormat.Length > 0) &&  (SendDataFormat.IndexOf("=1|") > 0) )
            {
                bReportPoints = false;
                bReportSession = false;
                string[] arrParam = SendDataFormat.Split('|');
                if (arrParam.Length > 0)
                {
                    for (int i = 0; i < arrParam.Length; i++)
                    {
                        if (arrParam[i].Length > 0)
                        {
                            string[] arr = arrParam[i].Split('=');
                            // Entries without '=', entries whose flag is not exactly "1" and
                            // unknown codes are all skipped, which can leave both flags false.
                            if ((arr.Length >= 2) && (arr[1] == "1"))
                            {
                                if (arr[0] == (REPORT_POINTS_CSV).ToString())
                                {
                                    bReportPoints = true;
                                }
                                else if (arr[0] == (REPORT_POINTS_XML).ToString())
                                {
                                    bReportPoints = true;
                                }
                                else if (arr[0] == (REPORT_SESSIONS_CSV).ToString())
                                {
                                    bReportSession = true;
                                }
                                else if (arr[0] == (REPORT_SESSIONS_XML).ToString())
                                {
                                    bReportSession = true;
                                }
                                else if (arr[0] == (REPORT_SESSIONS_VDVFILE).ToString())
                                {
                                    // The VDV file counts as session output, like the two session
                                    // report codes.
                                    bReportSession = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Parses its argument, which hides the field of the same name, and returns true as soon as
        /// code 104 appears with flag 1. An empty string, or one with no '=1|' after its first
        /// character, gives false.
        /// </summary>
        public bool IsVDVFormat(string SendDataFormat)  //when true, we need the file vdv itself
        {
            bool result = false;
            if ((SendDataFormat.Length > 0) && (SendDataFormat.IndexOf("=1|") > 0))
            {
                string[] arrParam = SendDataFormat.Split('|');
                if (arrParam.Length > 0)
                {
                    for (int i = 0; i < arrParam.Length; i++)
                    {
                        if (arrParam[i].Length > 0)
                        {
                            string[] arr = arrParam[i].Split('=');
                            if ((arr.Length >= 2) && (arr[1] == "1"))
                            {
                                if (arr[0] == (REPORT_SESSIONS_VDVFILE).ToString())
                                {
                                    result = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

    }

    //Classe principale per la gestione dei rilevamenti
    public class MonitorTPS
    {
        //Dati di base
        private Context m_context;
        private bool m_bDisposed;
        /// <summary>
        /// StopMonitor clears this flag so that measurement ticks arriving afterwards return
        /// without starting a session.
        /// </summary>
        private bool m_Active;
        private string m_FileLogPath;
        /// <summary>
        /// The instrument passed to StartMonitor. It may be null, and each use checks for that
        /// first.
        /// </summary>
        private MIRITIA.Instruments.TPS.TPSInstrument m_TPS;
        /// <summary>
        /// The measurement timer. Its interval comes from GetNextTime; DoWork stops it for each
        /// session and SetAllTimer starts it again.
        /// </summary>
        private System.Timers.Timer m_TimerPP_Log;
        /// <summary>
        /// The report timer. It is armed for the next noon and then set to 24 hours at each tick.
        /// </summary>
        private System.Timers.Timer m_TimerPP_ReportLog;
        /// <summary>
        /// Its date, combined with MeasureRefTime, is the anchor from which GetNextTime steps
        /// forward.
        /// </summary>
        private DateTime m_DtaStart;
        private string m_sSettingsPath;

        public int IDSession;                       //Identificatore della sessione
        public MIRITIA.Core.XDouble ScaleFactor;        //Scala per conversione in coordinate locali
        public double CorrectionAngle;      //Angolo di correzione da applicare
        public MIRITIA.Core.XYZPoint CurrStationPos;    //Stazione attuale
        public MonitorSettings MonitorSettings;
        public MonitorReport Report;
        public MIRITIA.Core.XYZPoint FreeStation3Drot;
        public MIRITIA.Core.XYZPoint FreeStation3Ddelta;
        public double FreeStation3Dscale;
        public MIRITIA.Core.XYZPoint FreeStation3DInvrot;
        public MIRITIA.Core.XYZPoint FreeStation3DInvdelta;
        public double FreeStation3DInvscale;
        /// <summary>
        /// Collects Warning and Error log entries as AddReportMessage adds them; Warning2 entries
        /// go to ReportWarnings instead. ClearReport does not empty either list.
        /// </summary>
        public List<ReportLogData> ReportErrors;
        public List<ReportLogData> ReportWarnings;
        /// <summary>
        /// Messages with fixed IDs 1 to 13, filled by LoadDefaultMessages and open to override from
        /// the settings folder.
        /// </summary>
        public CustomMessages CustomMessages;

        /// <summary>
        /// Order matters here. SetStrings must fill strList before LoadDefaultMessages reads it,
        /// and m_sSettingsPath must be set before that call looks for the override file. Both
        /// timers are created disabled; only StartMonitor and CompleteSessionMonitor arm them.
        /// </summary>
        public MonitorTPS(Context context, string fileLogPath, string settingsPath)
        {
            SetStrings();

            m_context = context;
            m_bDisposed = false;

            m_Active = false;
            m_TPS = null;
            IDSession = 0;
            ScaleFactor = default(MIRITIA.Core.XDouble);
            CurrStationPos = new MIRITIA.Core.XYZPoint();
            CorrectionAngle = 0;

            m_FileLogPath = fileLogPath;
            m_sSettingsPath = settingsPath;
            this.MonitorSettings = new MonitorSettings(settingsPath);
            this.MonitorSettings.Load();
            this.Report = new MonitorReport();
            ReportErrors = new List<ReportLogData>();
            ReportWarnings = new List<ReportLogData>();

            // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the
            // handlers pass UI work to RunOnUiThread.
            m_TimerPP_Log = new System.Timers.Timer();
            m_TimerPP_Log.Enabled = false;
            m_TimerPP_Log.Elapsed += new System.Timers.ElapsedEventHandler(this.TimerPP_Log_Elapsed);
            
            m_TimerPP_ReportLog = new System.Timers.Timer();
            m_TimerPP_ReportLog.Enabled = false;
            m_TimerPP_ReportLog.Elapsed += new System.Timers.ElapsedEventHandler(this.TimerPP_ReportLog_Elapsed);

            this.CustomMessages = new CustomMessages();
            LoadDefaultMessages();

            evOnReportLogChange = null;
            evOnBeginSessionMonitor = null;
            evOnEndSessionMonitor = null;
            evOnExecuteSessionMonitor = null;
        }

        ~MonitorTPS()
        {
            // Finalized called by garbage collector
            Dispose(false);
        }

        /// <summary>
        /// Marks the instance as disposed on the first call; later calls do nothing. The argument
        /// is not read, and the timers and instrument are left as they are.
        /// </summary>
        public void Dispose(bool bFinalDestroy)
        {
            if (!m_bDisposed)
            {
                m_bDisposed = true;
            }
        }

        /// <summary>
        /// Each public event wraps a private delegate field through explicit add and remove
        /// accessors. The fields are raised directly, after a null check, from DoWork,
        /// CompleteSessionMonitor, AddReportMessage and ClearReport.
        /// </summary>
        private EventHandler_ReportLogChange evOnReportLogChange;
        public event EventHandler_ReportLogChange OnReportLogChange
        {
            add { evOnReportLogChange += value; }
            remove { evOnReportLogChange -= value; }
        }

        private EventHandler_BeginSessionMonitor evOnBeginSessionMonitor;
        public event EventHandler_BeginSessionMonitor OnBeginSessionMonitor
        {
            add { evOnBeginSessionMonitor += value; }
            remove { evOnBeginSessionMonitor -= value; }
        }

        private EventHandler_EndSessionMonitor evOnEndSessionMonitor;
        public event EventHandler_EndSessionMonitor OnEndSessionMonitor
        {
            add { evOnEndSessionMonitor += value; }
            remove { evOnEndSessionMonitor -= value; }
        }

        private EventHandler_ExecuteSessionMonitor evOnExecuteSessionMonitor;
        public event EventHandler_ExecuteSessionMonitor OnExecuteSessionMonitor
        {
            add { evOnExecuteSessionMonitor += value; }
            remove { evOnExecuteSessionMonitor -= value; }
        }

        /// <summary>
        /// Shared by every instance and filled only once, by the first SetStrings call that finds
        /// it null. The code in this class reads entries 0 to 58.
        /// </summary>
        public static string[] strList;
        /// <summary>Entries of strList by name: the station calculation's heading and its standard deviation.</summary>
        public enum Fields { GET_TPS_COORD_E00 = 36, TPS_VER_RMS24 = 37 }
        /// <summary>The custom messages (LoadDefaultMessages) of the station's spreads and of its distance over tolerance.</summary>
        public const int CUST_RMS_VER_MSG = 10, CUST_DISTANCE_VER_MSG = 11;
        /// <summary>
        /// When assigned before the first MonitorTPS is built, this supplies the whole text table.
        /// Assigning it later has no effect because strList is already set. The array it returns
        /// must cover every index this class reads.
        /// </summary>
        public static OnLanguageStringsEventHandler ProcLanguageLoadStrings;
        internal static void SetStrings()
        {
            if (strList == null)
            {
                if (ProcLanguageLoadStrings != null)
                {
                    strList = ProcLanguageLoadStrings();
                }
                else
                {
                    // Fallback English texts, 64 entries, read by the fixed positions used
                    // throughout the class.
                    strList = new string[64];
                    strList[0] = "Sending monitoring data of the session #";
                    strList[1] = "Attached monitoring data:";
                    strList[2] = "Unable to load the files in the FTP server. Internet connection missing.";
                    strList[3] = "Start uploading files";
                    strList[4] = "Uploading files to the server completed successfully.";
                    strList[5] = "Upload completed";
                    strList[6] = "File:";
                    strList[7] = "FTP Server:";
                    strList[8] = "Result: upload completed successfully.";
                    strList[9] = "ERROR: There were errors during uploading file";
                    strList[10] = "Error on publishing file";
                    strList[11] = "Result: upload not completed.";
                    strList[12] = "Sending activity log";
                    strList[13] = "Attached monitoring log file.";
                    strList[14] = "Unable to send e-mail. Internet connection missing.";
                    strList[15] = "Error sending e-mail:";
                    strList[16] = "SMTP server is not defined.";
                    strList[17] = "Error uploading file:";
                    strList[18] = "Start monitoring session #";
                    strList[19] = "Measuring [Control points]";
                    strList[20] = "Measuring [Monitoring points]";
                    strList[21] = "Error on set face F1. Measure #";
                    strList[22] = "Measuring in face F1 successfully #";
                    strList[23] = "Error on measuring face F1 #";
                    strList[24] = "Changing face F1 -> F2";
                    strList[25] = "Error on set face F2. Measure #";
                    strList[26] = "Measuring in face F2 successfully #";
                    strList[27] = "Error on measuring face F2#";
                    strList[28] = "Changing face F2 -> F1";
                    strList[29] = "Error on changing face F2 -> F1";
                    strList[30] = "Error on return to face F1";
                    strList[31] = "Impossible to calculate station position and orientation";
                    strList[32] = "The procedure has been aborted";
                    strList[33] = "End of session #";
                    strList[34] = "There are errors";
                    strList[35] = "Session monitoring";
                    strList[36] = "Calculation of station position and orientation";
                    strList[37] = "Standard deviation";
                    strList[38] = "Station";
                    strList[39] = "Tolerance exceeded in calculation of station position.";
                    strList[40] = "Scale factor:";
                    strList[41] = "Sending notification";
                    strList[42] = "Session #";
                    strList[43] = "The following errors occurred:";
                    strList[44] = "Monitoring notification";
                    strList[45] = "Sending report";
                    strList[46] = "Complete rotation to";
                    strList[47] = "Rotation not performed to the point";
                    strList[48] = "Attention. Unable to rotate to point.";
                    strList[49] = "h:";
                    strList[50] = "m:";
                    strList[51] = "s";
                    strList[52] = "to the end";
                    strList[53] = "Point";
                    strList[54] = "Date";
                    strList[55] = "Time";
                    strList[56] = "Distance and elevation tolerance has been overpassed for the point:";
                    strList[57] = "Unable to connect to the total station.";
                    strList[58] = "Standard deviations overpass the tolerance";
                    strList[59] = "Set target type";
                    strList[60] = "Measure #";
                    strList[61] = "F1";
                    strList[62] = "F2";
                    strList[63] = "Tolerance";
                }
            }
        }

        //#####################################################################
        //  Properties
        //#####################################################################
        public DateTime DtaStart
        {
            // Setting this changes the date that GetNextTime anchors on; StartMonitor overwrites
            // it with the current time.
            get
            {
                return m_DtaStart;
            }
            set
            {
                m_DtaStart = value;
            }
        }


        //#####################################################################
        //  Methods
        //#####################################################################

        /// <summary>
        /// Avvio funzione di monitoraggio
        /// </summary>
        public void StartMonitor(MIRITIA.Instruments.TPS.TPSInstrument tps)
        {
            // The active flag is set before the timers start, so the first tick is not discarded.
            m_Active = true;
            Report.OpenReportLogFile();
            //Assegnazione strumento
            m_TPS = tps;
            // A null instrument is accepted, because every later use of m_TPS checks for null.
            if (m_TPS != null)
            {
                if (m_TPS.IsConnected)
                {
                    m_TPS.DisconnectDevice();
                }
            }
            // This must be set before SetAllTimer, since GetNextTime takes the date of the
            // schedule from it.
            m_DtaStart = DateTime.Now;
            SetAllTimer();
        }

        /// <summary>
        /// Any exception while stopping or disconnecting is swallowed, so this call never throws. A
        /// tick already queued on the UI thread can still run DoWork, but new ticks return at the
        /// m_Active check.
        /// </summary>
        public void StopMonitor()
        {
            try
            {
                m_Active = false;
                m_TimerPP_Log.Stop();
                m_TimerPP_ReportLog.Stop();
                if (m_TPS != null)
                {
                    if (m_TPS.IsConnected)
                    {
                        m_TPS.DisconnectDevice();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The context is cast to Activity before each RunOnUiThread call, so the replacement must
        /// be an Activity.
        /// </summary>
        public void UpdateContext(Context context)
        {
            m_context = context;
        }

        /// <summary>
        /// Recomputes both timers. It runs at start and after each completed session, so the report
        /// timer is also rearmed for the next noon every time a session ends.
        /// </summary>
        private void SetAllTimer()
        {
            //Timer di esecuzione misure
            SetTimer();
            // With MeasureRate 0 the interval is still computed, but the timer is not started, so
            // no session runs on its own.
            if (this.MonitorSettings.TPSSettings.MeasureRate > 0)
            {
                m_TimerPP_Log.Start();
            }
            //Timer di esecuzione report quotidiano
            if (this.MonitorSettings.TPSSettings.SendReportRate == ReportRate.OneTime)
            {
                // Failures while setting the interval are swallowed and can leave the report timer
                // stopped.
                try
                {
                    // Targets the next 12:00: today if noon is still ahead, otherwise tomorrow.
                    // Each tick then rearms the timer for 24 hours.
                    DateTime dtaStart = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 12, 0, 0);
                    m_TimerPP_ReportLog.Stop();
                    // At 14:30 noon has passed, so the interval is tomorrow at 12:00 minus now,
                    // 21.5 hours. At 09:00 it is 3 hours.
                    if (DateTime.Now > dtaStart)
                    {
                        m_TimerPP_ReportLog.Interval = (dtaStart.AddDays(1) - DateTime.Now).TotalMilliseconds;
                    }
                    else
                    {
                        m_TimerPP_ReportLog.Interval = (dtaStart - DateTime.Now).TotalMilliseconds;
                    }
                    m_TimerPP_ReportLog.Start();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns the milliseconds from now to the next scheduled session. A negative step means
        /// minutes and a positive one means hours. The first candidate is the monitor start date at
        /// MeasureRefTime plus one step, and steps are added until the candidate is no earlier than
        /// now.
        /// </summary>
        public double GetNextTime()
        {
            DateTime dtaNow = DateTime.Now;
            int nHours = 0;
            if (this.MonitorSettings.TPSSettings.MeasureRate == 1)
            {
                nHours = -15;   //15 min
            }
            else if (this.MonitorSettings.TPSSettings.MeasureRate == 2)
            {
                nHours = -30;   //30 min
            }
            else if (this.MonitorSettings.TPSSettings.MeasureRate == 3)
            {
                nHours = 1;
            }
            else if (this.MonitorSettings.TPSSettings.MeasureRate == 4)
            {
                nHours = 2;
            }
            else if (this.MonitorSettings.TPSSettings.MeasureRate == 5)
            {
                nHours = 4;
            }
            else if (this.MonitorSettings.TPSSettings.MeasureRate == 6)
            {
                nHours = 8;
            }
            else if (this.MonitorSettings.TPSSettings.MeasureRate == 7)
            {
                nHours = 24;
            }
            else if (this.MonitorSettings.TPSSettings.MeasureRate == 8)
            {
                nHours = 12;
            }
            else if (this.MonitorSettings.TPSSettings.MeasureRate == 9)
            {
                nHours = -(int)this.MonitorSettings.TPSSettings.MeasureRateCustom;
            }
            // Example: start date today, reference time 08:10, MeasureRate 2, now 09:05. The
            // candidate goes from 08:40 to 09:10, so the result is 300000 ms.
            DateTime dtaStart = new DateTime(m_DtaStart.Year, m_DtaStart.Month, m_DtaStart.Day, this.MonitorSettings.TPSSettings.MeasureRefTime.Hour, this.MonitorSettings.TPSSettings.MeasureRefTime.Minute, this.MonitorSettings.TPSSettings.MeasureRefTime.Second);
            // MeasureRate 0, values above 9, or a custom rate of 0 leave the step at 0, so the
            // result is 0. Setting a System.Timers.Timer interval to 0 throws, and SetTimer then
            // falls back to 5000 ms.
            if (nHours == 0)
            {
                dtaStart = dtaNow;
            }
            else if (nHours < 0)
            {
                dtaStart = dtaStart.AddMinutes(Math.Abs(nHours));
                while (dtaStart < dtaNow)
                {
                    dtaStart = dtaStart.AddMinutes(Math.Abs(nHours));
                }
            }
            else
            {
                dtaStart = dtaStart.AddHours(nHours);
                while (dtaStart < dtaNow)
                {
                    dtaStart = dtaStart.AddHours(nHours);
                }
            }
            return (dtaStart - dtaNow).TotalMilliseconds;
        }



        /// <summary>
        /// If computing or applying the interval fails, it falls back to 5 seconds.
        /// </summary>
        private void SetTimer()
        {
            try
            {
                m_TimerPP_Log.Interval = GetNextTime();
            }
            catch
            {
                m_TimerPP_Log.Interval = 5000;
            }
        }

        /// <summary>
        /// Runs on a timer pool thread. It drops the tick when monitoring was stopped; otherwise it
        /// passes DoWork to the UI thread through the Activity context.
        /// </summary>
        private void TimerPP_Log_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!m_Active)
            {   //Timer d'esecuzione scaduto, ma esecuzione interrotta
                return;
            }
            ((Activity)m_context).RunOnUiThread(() =>
            {
                DoWork();
            });
        }

        /// <summary>
        /// Runs on the timer thread, not the UI thread. The first tick lands at noon, and setting
        /// the interval to one day here keeps later ticks 24 hours apart until SetAllTimer rearms
        /// the timer.
        /// </summary>
        private void TimerPP_ReportLog_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {        
            m_TimerPP_ReportLog.Interval = TimeSpan.FromDays(1).TotalMilliseconds;
            SendReportLog();
        }

        /// <summary>
        /// Raises the begin event, stops the measurement timer so that no new tick fires during the
        /// session, then raises the execute event, which runs the session. Nothing here restarts
        /// the timer; CompleteSessionMonitor does. An exception from either handler is swallowed.
        /// One from the begin handler also skips the stop and the execute event.
        /// </summary>
        private void DoWork()
        {
            try
            {
                if (this.evOnBeginSessionMonitor != null)
                {
                    evOnBeginSessionMonitor();
                }
                m_TimerPP_Log.Stop();
                if (this.evOnExecuteSessionMonitor != null)
                {
                    evOnExecuteSessionMonitor();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Ends a session on the UI thread: it disconnects the instrument, raises the end event,
        /// then rearms both timers, so the next measurement is scheduled from the current time. It
        /// must be called after each session for measuring to continue.
        /// </summary>
        public void CompleteSessionMonitor()
        {
            ((Activity)m_context).RunOnUiThread(() =>
            {
                AddReportMessage(ReportLogType.Information, "TPS disconnecting...");
                if (m_TPS != null)
                {
                    m_TPS.DisconnectDevice();
                }
                AddReportMessage(ReportLogType.Information, "TPS disconnected.");
                if (this.evOnEndSessionMonitor != null)
                {
                    evOnEndSessionMonitor();
                }
                AddReportMessage(ReportLogType.Information, "Set timer...");
                SetAllTimer();
                AddReportMessage(ReportLogType.Information, "Set timer completed.");
            });
        }

        /// <summary>
        /// Sends every file except .log ones to each enabled FTP server. Then, when both
        /// NotifyEmail and AttachLogToEmail are true, it mails all the files, .log included, in one
        /// message to SendLogToEmail. fileName only supplies the name shown in the mail body.
        /// </summary>
        public void UploadResult(System.Collections.ArrayList files, string fileName)
        {
            string file;
            for (int i = 0; i < files.Count; i++)
            {
                file = (string)files[i];
                // The extension is compared in upper case, so .LOG and .log are both skipped.
                if (Path.GetExtension(file).ToUpper() != ".LOG")
                {
                    if (this.MonitorSettings.TPSSettings.UseFTP1)
                    {
                        this.UploadReportToFTP(this.MonitorSettings.TPSSettings.FTP1_Host, this.MonitorSettings.TPSSettings.FTP1_UserID, this.MonitorSettings.TPSSettings.FTP1_Psw, file, this.MonitorSettings.TPSSettings.SendLogToEmail);
                    }
                    if (this.MonitorSettings.TPSSettings.UseFTP2)
                    {
                        this.UploadReportToFTP(this.MonitorSettings.TPSSettings.FTP2_Host, this.MonitorSettings.TPSSettings.FTP2_UserID, this.MonitorSettings.TPSSettings.FTP2_Psw, file, this.MonitorSettings.TPSSettings.SendLogToEmail);
                    }
                }
            }
            if (this.MonitorSettings.TPSSettings.NotifyEmail)
            {
                if (this.MonitorSettings.TPSSettings.AttachLogToEmail)
                {
                    SendEmail(
                                strList[0] + this.IDSession.ToString(),
                                strList[1] + Path.GetFileNameWithoutExtension(fileName) + " " + strList[42] + this.IDSession.ToString(),
                                this.MonitorSettings.TPSSettings.SendLogToEmail, 
                                files
                             );
                }
            }
        }

        //Carica report su sito FTP
        private void UploadReportToFTP(string urFtp, string userID, string password, string fileName, string emailNotifica)
        {
            // Without an internet connection no upload is tried and no mail is sent; only a
            // warning is logged.
            if (!MIRITIA.Core.Utils.CheckInternet(m_context))
            {
                AddReportMessage(ReportLogType.Warning, strList[2]);
                return;
            }
            // An empty host, user or password skips the upload silently, with no log entry.
            if ((urFtp.Length > 0) && (userID.Length > 0) && (password.Length > 0))
            {
                AddReportMessage(ReportLogType.Information, strList[3] + " " + System.IO.Path.GetFileName(fileName));
                //Trasmissione dati via FTP
                if (UploadFileToFTP(urFtp, userID, password, fileName))
                {   //OK. Trasmissione avvenuta con successo
                    AddReportMessage(ReportLogType.Information, strList[4]);
                    // Success and failure both send a notice to emailNotifica, which UploadResult
                    // fills with SendLogToEmail.
                    SendEmail(strList[5],
                                strList[6] + System.IO.Path.GetFileName(fileName) + MIRITIA.Core.Common.CR + strList[7] + urFtp + MIRITIA.Core.Common.CR + strList[8],
                                emailNotifica);
                }
                else
                {   //Trasmissione fallita
                    // UploadFileToFTP has already logged a general error, so a failed file leaves
                    // two error entries; the second one names the file.
                    AddReportMessage(ReportLogType.Error, strList[9] + " " + System.IO.Path.GetFileName(fileName));
                    SendEmail(strList[10],
                                strList[6] + System.IO.Path.GetFileName(fileName) + MIRITIA.Core.Common.CR + strList[7] + urFtp + MIRITIA.Core.Common.CR + strList[11],
                                emailNotifica);
                }
            }
        }

        //Invia file di log via e-mail
        public void SendReportLog()
        {
            // Mails a copy of the report log renamed to .log, then deletes the copy; the original
            // file is left in place. Any exception, such as a missing source file, is swallowed
            // and nothing is logged.
            try
            {
                string fileName = "";
                fileName = System.IO.Path.ChangeExtension(this.Report.ReportLogFileName, ".log");
                System.IO.File.Copy(this.Report.ReportLogFileName, fileName, true);
                SendEmail(strList[12], strList[13], this.MonitorSettings.TPSSettings.SendLogToEmail, fileName);
                if (System.IO.File.Exists(fileName))
                {
                    System.IO.File.Delete(fileName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds a message to Report on the UI thread and raises OnReportLogChange. The entry at
        /// index 0 of Report.ReportLog is taken as the one just added. Warning and Error entries
        /// are copied to ReportErrors, Warning2 entries to ReportWarnings, and other types to
        /// neither list.
        /// </summary>
        public void AddReportMessage(ReportLogType type, string message)
        {
            // The try covers the cast of the context to Activity and the call itself. When the
            // caller is not already on the UI thread, the work is queued and runs after this
            // method returns.
            try
            {
                ((Activity)m_context).RunOnUiThread(() =>
                {
                    this.Report.AddReportMessage(type, message);
                    if ((type == ReportLogType.Warning) || (type == ReportLogType.Error))
                    {
                        if (this.Report.ReportLog.Count > 0)
                        {
                            this.ReportErrors.Add(this.Report.ReportLog[0]);
                        }
                    }
                    else if (type == ReportLogType.Warning2)
                    {
                        if (this.Report.ReportLog.Count > 0)
                        {
                            this.ReportWarnings.Add(this.Report.ReportLog[0]);
                        }
                    }
                    if (this.evOnReportLogChange != null)
                    {
                        this.evOnReportLogChange();
                    }
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Empties Report on the UI thread and raises OnReportLogChange; ReportErrors and
        /// ReportWarnings keep their entries.
        /// </summary>
        public void ClearReport()
        {
            try
            {
                ((Activity)m_context).RunOnUiThread(() =>
                {
                    this.Report.ClearReport();
                    if (this.evOnReportLogChange != null)
                    {
                        this.evOnReportLogChange();
                    }
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Setting this directly bypasses StartMonitor and StopMonitor, so it only changes whether
        /// pending measurement ticks are acted on.
        /// </summary>
        public bool Active
        {
            get
            {
                return m_Active;
            }
            set
            {
                m_Active = value;
            }
        }

        public Context Context
        {
            get
            {
                return m_context;
            }
        }

        /// <summary>
        /// Each SendEmail overload reduces its arguments to a subject, a body, a recipient and a
        /// list of attachment paths, then calls DoSendEmail and returns its result.
        /// </summary>
        public bool SendEmail(string subject, string body, string emailTo)
        {
            System.Collections.ArrayList List = new System.Collections.ArrayList();
            return DoSendEmail(subject, body, emailTo, List);
        }

        public bool SendEmail(string subject, string body, string emailTo, string attach)
        {
            System.Collections.ArrayList List = new System.Collections.ArrayList();
            // An empty attachment path sends the mail with no attachment.
            if (attach.Length > 0)
            {
                List.Add(attach);
            }
            return DoSendEmail(subject, body, emailTo, List);
        }

        public bool SendEmail(string subject, string body, string emailTo, System.Collections.ArrayList attach)
        {
            return DoSendEmail(subject, body, emailTo, attach);
        }

        public bool SendEmail(string subject, StringBuilder body, string emailTo, System.Collections.ArrayList attach)
        {
            return DoSendEmail(subject, body.ToString(), emailTo, attach);
        }

        /// <summary>
        /// Returns false without sending when there is no internet connection, or when the SMTP
        /// server, user, password or recipient is empty. Each of these cases logs a warning.
        /// </summary>
        private bool DoSendEmail(string subject, string body, string emailTo, System.Collections.ArrayList attach)
        {
            if (!MIRITIA.Core.Utils.CheckInternet(m_context))
            {
                AddReportMessage(ReportLogType.Warning, strList[14]);
                return false;
            }
            if ((this.MonitorSettings.SMTPSettings.ServerName.Length > 0) && (this.MonitorSettings.SMTPSettings.UserID.Length > 0) && (this.MonitorSettings.SMTPSettings.Psw.Length > 0) && (emailTo.Length > 0))
            {
                string errorMessage;
                bool bOK = Monitor.SendEmail(this.MonitorSettings.SMTPSettings.ServerName, this.MonitorSettings.SMTPSettings.UserID, this.MonitorSettings.SMTPSettings.Psw, this.MonitorSettings.SMTPSettings.Port, this.MonitorSettings.SMTPSettings.EnableSSL, subject, body, emailTo, attach, out errorMessage);
                // A non-empty error message is logged as an error even when the send reported
                // success; the return value still follows bOK.
                if (!bOK || (errorMessage.Length > 0))
                {
                    AddReportMessage(ReportLogType.Error, strList[15] + " " + errorMessage);
                }
                return bOK;
            }
            else
            {
                AddReportMessage(ReportLogType.Warning, strList[16]);
                return false;
            }
        }

        /// <summary>
        /// Tries the upload up to five times in a row with no pause and stops at the first success.
        /// The error text of each attempt is discarded, and one general error is logged when all
        /// five fail.
        /// </summary>
        private bool UploadFileToFTP(string urlFtp, string userID, string password, string localFileName)
        {
            string errorMessage;
            //5 tentativi di trasmissione file
            bool bOK = false;
            for (int i = 1; (!bOK) && (i <= 5); i++)
            {
                bOK = Monitor.UploadFileToFTP(urlFtp, userID, password, localFileName, out errorMessage);
            }
            if (!bOK)
            {
                AddReportMessage(ReportLogType.Error, strList[9]);
            }
            return bOK;
        }

        /// <summary>
        /// Sends the same text to each number in SMSNumbers, which are separated by ';'. Empty
        /// entries, such as the one after a trailing ';', are skipped. The first exception stops
        /// the remaining sends and is only written to the Android debug log.
        /// </summary>
        public void SendSMS(string sMessage)
        {
            try
            {
                string[] arrNumbers = this.MonitorSettings.TPSSettings.SMSNumbers.Split(';');
                for (int i = 0; i < arrNumbers.Length; i++)
                {
                    if (arrNumbers[i].Length > 0)
                    {
                        SmsManager.Default.SendTextMessage(arrNumbers[i], null, sMessage, null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug("MonitorTPS", "SendSMS Error:" + ex.Message);
            }
        }


        /// <summary>
        /// Rebuilds the message table with IDs 1 to 13 from strList, then applies overrides from
        /// AutoMeasuringMessages.txt in the settings folder if that file exists. ID 10 joins two
        /// texts in the form '[heading] text'.
        /// </summary>
        private void LoadDefaultMessages()
        {
            this.CustomMessages.Clear();
            this.CustomMessages.Add(new CustomMessage(1, strList[57]));
            //AutoMeasure messages
            this.CustomMessages.Add(new CustomMessage(2, strList[31]));
            this.CustomMessages.Add(new CustomMessage(3, strList[21]));
            this.CustomMessages.Add(new CustomMessage(4, strList[23]));
            this.CustomMessages.Add(new CustomMessage(5, strList[25]));
            this.CustomMessages.Add(new CustomMessage(6, strList[27]));
            this.CustomMessages.Add(new CustomMessage(7, strList[29]));
            this.CustomMessages.Add(new CustomMessage(8, strList[30]));
            this.CustomMessages.Add(new CustomMessage(9, strList[34]));
            this.CustomMessages.Add(new CustomMessage(10, "[" + strList[36] + "] " + strList[58]));
            this.CustomMessages.Add(new CustomMessage(11, strList[39]));
            this.CustomMessages.Add(new CustomMessage(12, strList[56]));
            this.CustomMessages.Add(new CustomMessage(13, strList[47]));

            //caricamento messaggi personalizzati
            string sFileSettings = System.IO.Path.Combine(m_sSettingsPath, "AutoMeasuringMessages.txt");
            if (System.IO.File.Exists(sFileSettings))
            {
                LoadCustomMessages(sFileSettings);
            }

        }


        /// <summary>
        /// Reads lines of the form ID;text and replaces the message with that ID. Text after a
        /// second ';' is dropped. Lines with fewer than two parts or an empty part are skipped, as
        /// are IDs that are not above 0 or not in the table. A read error stops at that line,
        /// keeping the overrides already applied, and the reader is closed either way.
        /// </summary>
        private void LoadCustomMessages(string fileName)
        {
            // The reader is opened outside the try, so a failure to open the file reaches the
            // caller.
            StreamReader sr = new StreamReader(fileName);
            try
            {
                string line;
                line = sr.ReadLine();
                while (line != null)
                {
                    string[] arrParam = line.Split(';');
                    if ((arrParam.Length >= 2) && (arrParam[0].Length > 0) && (arrParam[1].Length > 0))
                    {
                        int intIdx = MIRITIA.Core.Common.StringToInt(arrParam[0]);
                        if (intIdx > 0)
                        {
                            for (int i = 0; i < this.CustomMessages.Count; i++)
                            {
                                if (this.CustomMessages[i].ID == intIdx)
                                {
                                    this.CustomMessages[i].Message = arrParam[1];
                                    break;
                                }
                            }
                        }
                    }

                    line = sr.ReadLine();
                }
            }
            catch
            {
            }
            finally
            {
                sr.Close();
            }
        }
    }

    /// <summary>
    /// One entry of the message table: a numeric ID and its text, which LoadCustomMessages may
    /// replace.
    /// </summary>
    public class CustomMessage
    {
        public int ID;
        public string Message;
        public CustomMessage(int id, string text)
        {
            ID = id;
            Message = text;
        }
    }

    public class CustomMessages : List<CustomMessage>
    {
        public CustomMessages()
            : base()
        {
        }

        /// <summary>
        /// Searches the list in order and returns the text of the first entry with the ID, or an
        /// empty string when none matches.
        /// </summary>
        public string GetMessage(int id)
        {
            string result = "";
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].ID == id)
                {
                    result = this[i].Message;
                    break;
                }
            }
            return result;
        }
    }


}
