/*
 * Keeps one process-wide logger that writes timed lines to a text file in a Debug folder under the
 * given path, and only while the SD card is reported mounted. Initialization creates the single
 * instance and must run first. Setting Active turns logging on or off. While logging is active,
 * WriteLogFile opens the file lazily on its first call and then appends to it. Turning logging off
 * closes the file, so the next active session starts a new file.
 */
using System;
using System.IO;
using System.Text;

namespace MIRITIA
{
    public class LogManager
    {
        private const String LOG_PATH = "Debug/"; 
        
        private Android.Content.Context m_context;
        private String m_logPath;
        private Boolean m_Active;
        private StreamWriter m_LogFile;
        /// <summary>
        /// Set when the file is opened, and each line's elapsed time is measured from it.
        /// </summary>
        private DateTime m_dtStart;
        private string m_appVersion;

        static private LogManager m_LogManager;

        private LogManager(
            Android.Content.Context context,
            String logPath,
            String version)
        {
            this.m_Active = false;
            this.m_context = context;
            this.m_LogFile = null;

            // Path.Combine appends the Debug/ folder, so m_logPath ends with a separator.
            this.m_logPath = Path.Combine(logPath, LOG_PATH);

            this.m_appVersion = version;
        }

        static public void Initialization(
            Android.Content.Context context,
            String logPath,
            String version)
        {
            // Only the first call builds the instance. Later calls with other arguments change
            // nothing.
            if (LogManager.m_LogManager == null)
            {
                LogManager.m_LogManager = new LogManager(
                    context,
                    logPath,
                    version);
            }
        }

        private void OpenLogFile()
        {
            // The writer is left null when logging is inactive, when the card is not mounted or
            // when opening throws. WriteLogFile then tries again on its next call.
            this.m_LogFile = null;
            if (this.m_Active)
            {
                this.m_dtStart = DateTime.Now;

                try
                {
                    if (MIRITIA.Core.Utils.IsSDCardMounted())
                    {
                        // The name is the library name, a hyphen and the year, then two-digit
                        // month and day, an underscore, and two-digit hour, minute and second,
                        // ending in .txt.
                        String sLogFileName = this.m_context.Resources.GetString(PelneDor.Resource.String.library_name) + "-" + 
                            DateTime.Now.Year.ToString() +
                            DateTime.Now.Month.ToString().PadLeft(2, '0') +
                            DateTime.Now.Day.ToString().PadLeft(2, '0') + "_" +
                            DateTime.Now.Hour.ToString().PadLeft(2, '0') +
                            DateTime.Now.Minute.ToString().PadLeft(2, '0') +
                            DateTime.Now.Second.ToString().PadLeft(2, '0') +
                            ".txt";

                        String sLogPathFile = Path.Combine(this.m_logPath, sLogFileName);

                        // false overwrites any existing file of the same name rather than
                        // appending to it.
                        this.m_LogFile = new StreamWriter(sLogPathFile, false);
                    }
                }
                catch
                {
                    this.m_LogFile = null;
                }
            }
        }

        static public void WriteLogFile(String sMsg) {
            // Initialization must have run first, since this reads the instance directly.
            if (LogManager.m_LogManager.m_LogFile == null) {
                LogManager.m_LogManager.OpenLogFile();
            }

            if (LogManager.m_LogManager.m_Active)
            {            
                if (LogManager.m_LogManager.m_LogFile != null)
                {
                    TimeSpan timeDiff = DateTime.Now.Subtract(
                        LogManager.m_LogManager.m_dtStart);

                    // Each line starts with the elapsed seconds to three decimals, zero-padded to
                    // eight characters: 12.3456 s gives 0012.346.
                    LogManager.m_LogManager.m_LogFile.Write(
                        (timeDiff.TotalMilliseconds / 1000).ToString("F3").PadLeft(8, '0') +
                        " - " + sMsg + MIRITIA.Core.Common.CR);
                    // Flushing after each line keeps the file current even if the app stops
                    // without closing it.
                    LogManager.m_LogManager.m_LogFile.Flush();
                }
            }
        }

        private void SetActive(Boolean value)
        {
            this.m_Active = value;
            
            // The folder is created for either value once the card is mounted, so it exists before
            // OpenLogFile writes into it.
            if (MIRITIA.Core.Utils.IsSDCardMounted() && !Directory.Exists(this.m_logPath))
            {
                Directory.CreateDirectory(this.m_logPath);
            }

            // Deactivating closes the writer. The next active write opens a new file with a new
            // name and start time.
            if ((!value) && (this.m_LogFile != null))
            {
                this.m_LogFile.Dispose();
                this.m_LogFile = null;
            }
        }

        static public Boolean Active
        {
            get
            {
                // Reads false before Initialization, and setting it at that point has no effect.
                if (LogManager.m_LogManager != null)
                {
                    return LogManager.m_LogManager.m_Active;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (LogManager.m_LogManager != null)
                {
                    LogManager.m_LogManager.SetActive(value);
                }
            }
        }

        static public String LogPath
        {
            get
            {
                // Empty until Initialization has run.
                if (LogManager.m_LogManager != null)
                {
                    return LogManager.m_LogManager.m_logPath;
                }
                else
                {
                    return "";
                }
            }
        }

        static public String AppVersion
        {
            get
            {
                if (LogManager.m_LogManager != null)
                {
                    return LogManager.m_LogManager.m_appVersion;
                }
                else
                {
                    return "";
                }
            }
        }
    }
}
