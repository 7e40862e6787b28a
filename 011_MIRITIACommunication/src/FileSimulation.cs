/*
 * Replays a text asset as if it were a device stream. Open opens the asset and starts a timer, and
 * each tick reads one line, appends CR and hands it to ProcessDataReceived. At the end of the file
 * it wraps back to the first line, so playback loops until Close stops the timer.
 */
using Android.Content;

using MIRITIA.Core;

namespace MIRITIA.Communication
{
    public class FileSimulation : Serial
    {
        private string m_FileName;
        private int m_ReadFeq;

        private System.IO.StreamReader m_srFile;
        private System.Timers.Timer m_Timer;

        public FileSimulation(Context context) : base(context)
        {
            m_IsOpen = false;
            m_bConnected = false;
            IsWaitingAnswer = false;

            m_FileName = "";
            m_ReadFeq = 0;
            m_srFile = null;
            m_Timer = new System.Timers.Timer();

            m_bDisposed = false;
        }

        /// <summary>
        /// Finalizer path; Dispose closes the port and disposes the timer at most once because of
        /// m_bDisposed.
        /// </summary>
        ~FileSimulation()
        {
            Dispose(false);
        }

        public override void Dispose(bool bFinalDispose)
        {
            if (!m_bDisposed)
            {
                m_IsOpen = false;
                Close();
                m_Timer.Dispose();

                m_bDisposed = true;
            }
        }

        public override bool Open(CommSettings comm)
        {
            bool bRet = false;

            // Stops the timer and releases any reader left from an earlier Open before the new
            // file is opened.
            Close();
            m_FileName = comm.FileSimulator;
            // The interval is fixed at 250 ms here, whatever the settings hold.
            m_ReadFeq = 250;   // 4 tixs per second
            m_Timer.Interval = m_ReadFeq;

            try
            {
                m_srFile = new System.IO.StreamReader(g.Assets.Open(m_FileName));
                m_IsOpen = true;
                // Removing before adding keeps a single handler attached when Open is called again
                // on the same instance.
                m_Timer.Elapsed -= Timer_Elapsed;
                m_Timer.Elapsed += Timer_Elapsed;
                m_Timer.Start();

                bRet = true;
                m_bConnected = true;
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        public override void Close()
        {
            m_IsOpen = false;
            m_bConnected = false;
            IsWaitingAnswer = false;

            m_Timer.Stop();

            if (m_srFile != null)
            {
                m_srFile.Close();
                m_srFile.Dispose();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread of System.Timers.Timer; any exception is swallowed, so a
        /// failed read only skips that tick.
        /// </summary>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                string strRawData = m_srFile.ReadLine();
                if (strRawData != null)
                {
                    strRawData += MIRITIA.Core.Common.CR;
                    ProcessDataReceived(Core.Common.StringToByteArray(strRawData), strRawData.Length);
                }
                else
                {
                    // End of file: the asset is reopened and its first line is sent in the same
                    // tick, so no tick is left empty between loops.
                    m_srFile.Close();
                    m_srFile = new System.IO.StreamReader(g.Assets.Open(m_FileName));

                    strRawData = m_srFile.ReadLine();
                    strRawData += MIRITIA.Core.Common.CR;
                    ProcessDataReceived(Core.Common.StringToByteArray(strRawData), strRawData.Length);
                }
            }
            catch { }
        }

        public override void WriteData(byte[] sendData, bool bWaitResponse)
        {
        }

        public override bool IsOpen
        {
            get
            {
                return m_IsOpen;
            }
        }
        public override PortType Port
        {
            get
            {
                return PortType.File;
            }
        }
    }
}
