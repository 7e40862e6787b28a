/*
 * Holds two monitoring helpers. The static Monitor class mails a message with file attachments
 * over SMTP and uploads one local file to an FTP server. MonitorReport writes timestamped report
 * lines to a log file and keeps the newest five as ReportLogData entries in memory.
 * OpenReportLogFile must run before messages reach disk; until then, or when the SD card is not
 * mounted or opening fails, AddReportMessage only updates the in-memory list. Both Monitor methods
 * report failure through a false return and an out error string, never by throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;

namespace MIRITIA.Monitor
{
    /// <summary>
    /// Delegate types to notify the ReportLog has been changed
    /// </summary>
    public delegate void EventHandler_ReportLogChange();

    /// <summary>
    /// Delegate types to notify the Session has beginned
    /// </summary>
    public delegate void EventHandler_BeginSessionMonitor();

    /// <summary>
    /// Delegate types to notify the Session has ended
    /// </summary>
    public delegate void EventHandler_EndSessionMonitor();

    /// <summary>
    /// Delegate types to notify there is a session in progress
    /// </summary>
    public delegate void EventHandler_ExecuteSessionMonitor();

    /// <summary>
    /// Delegate types to notify to the application about an specific language
    /// </summary>
    public delegate String[] OnLanguageStringsEventHandler();

    /// <summary>
    /// Enumeration to indicate the type of Session export
    /// </summary>
    public enum SessionExportType { AllSessions = 0, LastSession = 1 }

    /// <summary>
    /// Enumeration of available report rates
    /// </summary>
    public enum ReportRate { Never = 0, EveryTime = 1, OneTime = 2 }

    /// <summary>
    /// Enumeration to indicate the type of ReportLog data
    /// </summary>
    public enum ReportLogType { None = 0, Information = 1, Warning = 2, Error = 3, Warning2 = 4 }

    /// <summary>
    /// Enumeration to delete old Logging
    /// </summary>
    public enum DeleteOldLoggingRate { OneWeek = 0, TwoWeek = 1, OneMonth = 2, NoDelete = 3 }

    /// <summary>
    /// Monitor class 
    /// </summary>
    public class Monitor
    {
        private static System.Net.Security.RemoteCertificateValidationCallback r;

        /// <summary>
        /// Send email
        /// </summary>
        public static bool SendEmail(string serverName, string userid, string psw, int SMTPPort, bool bEnableSSL, string subject, string body, string emailTo, ArrayList attach, out string error)
        {
            System.Net.Mail.MailMessage objeto_mail;
            string[] dest_Mail;

            try
            {
                // The callback accepts a server certificate only when SslPolicyErrors is None. It
                // is assigned to ServicePointManager, so it stays in force for every later
                // connection in the process, not just this send.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(delegate (object s, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; });

                objeto_mail = new System.Net.Mail.MailMessage();
                objeto_mail.Body = body;
                objeto_mail.BodyEncoding = System.Text.Encoding.UTF8;
                objeto_mail.Subject = subject;
                // Recipients arrive as one ';'-separated string: two addresses joined by ';' give
                // two To entries. Each piece is added as it stands, including an empty piece from
                // a trailing ';'. Any exception the mail classes throw for a piece ends in the
                // catch below with false.
                dest_Mail = emailTo.Split(';');
                foreach (string dest in dest_Mail)
                {
                    objeto_mail.To.Add(dest);
                }
                objeto_mail.From = new System.Net.Mail.MailAddress("service@mail-sender.example", "XPAD Service");

                // Each element of attach is cast to string and taken as a file path. A null list
                // or a non-string element throws, and the method returns false.
                if (attach.Count > 0)
                {
                    for (int i = 0; i < attach.Count; i++)
                    {
                        objeto_mail.Attachments.Add(new System.Net.Mail.Attachment((string)attach[i]));
                    }
                }

                System.Net.Mail.SmtpClient gestor_email = new System.Net.Mail.SmtpClient(serverName, SMTPPort);
                // Timeout is in milliseconds, so Send gives up after half a second, and the
                // resulting exception becomes a false return.
                gestor_email.Timeout = 500;
                gestor_email.EnableSsl = bEnableSSL;
                gestor_email.UseDefaultCredentials = false;
                gestor_email.Credentials = new System.Net.NetworkCredential(userid, psw);

                // error is assigned before Send because an out parameter needs a value on every
                // path, including the successful return.
                error = "";

                gestor_email.Send(objeto_mail);
                return true;
            }
            catch (Exception e)
            {
                Android.Util.Log.Debug("SendEmail", "Error: " + e.Message);
                // Occurrences of Common.CR in the exception text are replaced by spaces, so the
                // caller gets the message as one line.
                error = e.Message.Replace(MIRITIA.Core.Common.CR, " ");
                return false;
            }
            catch
            {
                error = "";
                return false;
            }
        }

        /// <summary>
        /// Transfer File to FTP
        /// </summary>
        public static bool UploadFileToFTP(string urlFtp, string userID, string password, string localFileName, out string error)
        {
            bool transferStatus = false;
            error = "";
            try
            {
                if (urlFtp.ToUpper().IndexOf("FTP://") < 0)
                {
                    urlFtp = "ftp://" + urlFtp;
                }
                if (urlFtp.LastIndexOf("/") != urlFtp.Length - 1)
                {
                    urlFtp = urlFtp + "/";
                }

                // Whether ftp.txt exists under external storage chooses the transfer path: the
                // Rebex FTP client when present, FtpWebRequest otherwise. Only the file's presence
                // is checked; its content is not read.
                string configFile = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/X-PAD/_DATA/ftp.txt";

                if (System.IO.File.Exists(configFile))
                {
                    using (Rebex.Net.Ftp client = new Rebex.Net.Ftp())
                    {
                        client.Connect(urlFtp);
                        client.Login(userID, password);
                        if (urlFtp.Length > urlFtp.IndexOf(client.ServerName) + client.ServerName.Length)
                        {
                            // Any failure while changing directories is swallowed, so the upload
                            // then goes to whichever directory the client had reached.
                            try
                            {
                                string folder = urlFtp.Substring(urlFtp.IndexOf(client.ServerName) + client.ServerName.Length + 1);
                                if (folder.Length > 0)
                                {
                                    string[] folders = folder.Split('/');
                                    foreach (string f in folders)
                                    {
                                        if (f != "")
                                        {
                                            client.ChangeDirectory(f);
                                        }
                                    }
                                }
                            }
                            catch { }
                        }
                        // The upload counts as successful only if a file of the same name is then
                        // found on the server. If it is not found, the result is false with an
                        // empty error.
                        client.PutFile(localFileName, System.IO.Path.GetFileName(localFileName));
                        transferStatus = client.FileExists(System.IO.Path.GetFileName(localFileName));
                        client.Disconnect();
                    }
                }
                else
                {
                    // The target URI is the normalised directory URL plus the local file's name,
                    // so the file keeps its name on the server.
                    System.Net.FtpWebRequest ftpWebRequest = (System.Net.FtpWebRequest)System.Net.WebRequest.Create(urlFtp + System.IO.Path.GetFileName(localFileName));
                    ftpWebRequest.Method = System.Net.WebRequestMethods.Ftp.UploadFile;
                    ftpWebRequest.Credentials = new System.Net.NetworkCredential(userID, password);

                    System.IO.Stream requestStream = ftpWebRequest.GetRequestStream();

                    System.IO.FileStream fileStream = new System.IO.FileStream(localFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);

                    System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(fileStream);

                    int offset;
                    byte[] buffer = new byte[4096];
                    // The file is copied in chunks of up to 4096 bytes. Read returns 0 only at end
                    // of file, which ends the loop, and each Write sends exactly the count just
                    // read.
                    while ((offset = fileStream.Read(buffer, 0, 4096)) != 0)
                    {
                        requestStream.Write(buffer, 0, offset);
                    }

                    binaryReader.Close();
                    fileStream.Close();
                    requestStream.Close();

                    // The response is requested only after the request stream is closed, because
                    // closing it completes the upload body.
                    System.Net.FtpWebResponse ftpWebResponse = (System.Net.FtpWebResponse)ftpWebRequest.GetResponse();

                    // Success means the server answered 200, 221, 226 or 250; any other completed
                    // reply returns false with an empty error.
                    transferStatus = (int)ftpWebResponse.StatusCode == 200 || (int)ftpWebResponse.StatusCode == 221 || (int)ftpWebResponse.StatusCode == 226 || (int)ftpWebResponse.StatusCode == 250;

                    ftpWebResponse.Close();
                    ftpWebResponse.Dispose();
                }
            }
            catch (System.Exception e)
            {
                error = e.Message;
                transferStatus = false;
            }
            // An exception on either path lands in the catch with its message in error, so callers
            // see false rather than an exception.
            return transferStatus;
        }
    }

    /// <summary>
    /// Holds one report entry: its time, severity and text. It derives from Java.Lang.Object; the
    /// second constructor passes an existing JNI handle and its ownership mode to that base.
    /// </summary>
    public class ReportLogData : Java.Lang.Object
    {
        /// <summary>What separates the fields of a line of the report log file (MonitorReport.AddReportMessage).</summary>
        public const char TOKEN_SEPARATOR = '|';

        public ReportLogType Type;
        public DateTime LogTime;
        public string Message;

        public ReportLogData(DateTime dateTime, ReportLogType type, string message) :
            base()
        {
            LogTime = dateTime;
            Type = type;
            Message = message;
        }
        public ReportLogData(DateTime dateTime, ReportLogType type, string message, IntPtr handle, Android.Runtime.JniHandleOwnership transfer) :
            base(handle, transfer)
        {
            LogTime = dateTime;
            Type = type;
            Message = message;
        }


    }

    /// <summary>The fields of a line of the report log file, in the order MonitorReport.AddReportMessage writes them.</summary>
    public enum ReportLogDataTokenPos { Time = 0, Type = 1, Message = 2 }

    /// <summary>
    /// Keeps the running report of a session: each message goes both to an optional log file and to
    /// a short in-memory list with the newest entry first.
    /// </summary>
    public class MonitorReport
    {
        private System.IO.StreamWriter m_ReportLogFile;
        public string ReportLogFileName;
        public List<ReportLogData> ReportLog;

        public MonitorReport()
        {
            ReportLogFileName = "";
            ReportLog = new List<ReportLogData>();
        }

        /// <summary>
        /// The file name and writer are reset first, so after a failed or skipped open the writer
        /// shows that no file is in use. The file is created only when the SD card is mounted.
        /// </summary>
        public void OpenReportLogFile()
        {
            ReportLogFileName = "";
            m_ReportLogFile = null;

            try
            {
                if (MIRITIA.Core.Utils.IsSDCardMounted())
                {
                    string path = LogManager.LogPath;
                    if (!System.IO.Directory.Exists(path))
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }
                    // The name stamps the local time as MONITOR-yyyyMMdd_HHmmss.txt, with every
                    // part but the year padded to two digits: month 3 and second 7 appear as 03
                    // and 07. Append is false, so an existing file of that name is overwritten.
                    ReportLogFileName = path + "MONITOR-" + System.DateTime.Now.Year.ToString() +
                                          System.DateTime.Now.Month.ToString().PadLeft(2, '0') +
                                          System.DateTime.Now.Day.ToString().PadLeft(2, '0') + "_" +
                                          System.DateTime.Now.Hour.ToString().PadLeft(2, '0') +
                                          System.DateTime.Now.Minute.ToString().PadLeft(2, '0') +
                                          System.DateTime.Now.Second.ToString().PadLeft(2, '0') + ".txt";
                    m_ReportLogFile = new System.IO.StreamWriter(ReportLogFileName, false);
                }
            }
            catch
            {
                // Any failure here, such as creating the directory or the file, leaves no writer,
                // while ReportLogFileName may still hold the name already built.
                m_ReportLogFile = null;
            }
        }

        /// <summary>
        /// Add a new report message
        /// </summary>
        public void AddReportMessage(ReportLogType type, string message)
        {
            try
            {
                // Each line holds date and time, upper-cased type and message, separated by '|' in
                // ReportLogDataTokenPos order. It is flushed at once, so it reaches the file even
                // if the writer is never closed.
                if (m_ReportLogFile != null)
                {
                    m_ReportLogFile.Write(String.Format("{0}|{1}|{2}", MIRITIA.Core.Common.DateToStringShort(DateTime.Now) + " " + MIRITIA.Core.Common.TimeToStringLong(DateTime.Now), type.ToString().ToUpper(), message) + MIRITIA.Core.Common.CR);
                    m_ReportLogFile.Flush();
                }
                // The list is capped at five, newest at index 0. With five entries, index 4 (the
                // oldest) is dropped and the new entry goes to the front, bringing the count back
                // to five.
                if (ReportLog.Count >= 5)
                {
                    ReportLog.RemoveAt(4);
                }
                ReportLog.Insert(0, new ReportLogData(DateTime.Now, type, message));
            }
            catch (System.Exception e)
            {
                // A failure is itself written to the file as an ERROR line with Common.CR removed
                // from the exception text; the in-memory list is not updated in that case.
                if (m_ReportLogFile != null)
                {
                    m_ReportLogFile.Write(String.Format("{0}|{1}|{2}", MIRITIA.Core.Common.DateToStringShort(DateTime.Now) + " " + MIRITIA.Core.Common.TimeToStringLong(DateTime.Now), ReportLogType.Error.ToString().ToUpper(), e.Message.Replace(MIRITIA.Core.Common.CR, "")) + MIRITIA.Core.Common.CR);
                    m_ReportLogFile.Flush();
                }
            }
        }

        /// <summary>
        /// Clear reports messages
        /// </summary>
        public void ClearReport()
        {
            // Only the in-memory list is emptied; lines already written to the log file stay.
            ReportLog.Clear();
        }

        /// <summary>
        /// Exposes the writer, which is null until OpenReportLogFile succeeds.
        /// </summary>
        public System.IO.StreamWriter ReportLogFile
        {
            get { return m_ReportLogFile; }
        }

    }
}
