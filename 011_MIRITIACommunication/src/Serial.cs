/*
 * Provides the shared request/response machinery for the communication transports, which supply
 * Open, Close, WriteData and IsOpen. A waiting send marks the line busy, empties the input buffer,
 * writes through the subclass, starts a timeout timer and polls. The poll ends when
 * ProcessDataReceived, fed by the transport, judges the answer complete through OnCheckEndReceive,
 * or when the timer fires, Abort2 is called or the link drops. Data that arrives while no send is
 * busy goes to OnReceivedData instead. The status flags are guarded by separate lock objects, and
 * each instance may write its own timestamped log file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Timers;
using Android.OS;
using Android.Runtime;
using Android.Content;
using MIRITIA.Core;

namespace MIRITIA.Communication
{
    public abstract class Serial
    {
        #region Delegate
        /// <summary>
        /// Handlers return true when the bytes collected so far form a complete answer;
        /// ProcessDataReceived keeps waiting while they return false.
        /// </summary>
        public delegate bool EventHandler_OnCheckEndReceive(byte[] data, int iLength);
        public delegate void EventHandler_OnReceivedData(byte[] data, int iLength);
        public delegate void EventHandler_OnSendOut();
        public delegate void EventHandler_OnTimeout();
        #endregion

        #region Events
        public event Serial.EventHandler_OnReceivedData OnReceivedData;
        public event Serial.EventHandler_OnCheckEndReceive OnCheckEndReceive;
        public event Serial.EventHandler_OnTimeout OnTimeout;
        public event Serial.EventHandler_OnSendOut OnSendOut;
        public virtual event EventHandler OnConnectionLost;
        #endregion

        #region Private Variables
        /// <summary>
        /// Initial capacity of the input buffer; ProcessDataReceived grows it past this size when
        /// needed.
        /// </summary>
        const int BUFFER_SIZE = 1024;
        /// <summary>Lock Object for multitasking access to variable m_bConnected</summary>
        private Object m_lckConnected = new Object();
        /// <summary>Lock Object for multitasking access to variable m_bSendBusy</summary>
        private Object m_lckSendBusy = new Object();
        /// <summary>Lock Object for multitasking access to variable m_bWaitingAnswer</summary>
        private Object m_lckWaitingAnswer = new Object();
        /// <summary>Lock Object for multitasking access to variable m_bAbort</summary>
        private Object m_lckAbort = new Object();
        /// <summary>Lock Object for multitasking access to variable m_bTimeout</summary>
        private Object m_lckTimeout = new Object();

        protected volatile bool m_IsOpen = false;
        protected volatile bool m_bConnected = false;
        protected volatile bool m_bDisposed = false;
        protected volatile bool m_bSendBusy = false;
        protected volatile bool m_bWaitingAnswer = false;
        private volatile bool m_bAbort = false;
        private volatile bool m_bTimeout = false;

        /// <summary>
        /// Number of valid bytes in m_btInput; reset to zero before each waiting write and after
        /// each send.
        /// </summary>
        protected int m_iInputLength = 0;
        /// <summary>
        /// Collected answer bytes; ProcessDataReceived replaces it with a larger array when a chunk
        /// would not fit, and it is never shrunk.
        /// </summary>
        protected byte[] m_btInput = null;
        /// <summary>
        /// Timeout in seconds; the timer interval is always this value times 1000.
        /// </summary>
        private int m_iTimeout = 5;
        /// <summary>
        /// Timeout saved by SetTimeoutTemporary; zero means nothing is saved.
        /// </summary>
        private int m_iSavedTimeout = 0;

        /// <summary>Timeout timer</summary>
        private System.Timers.Timer m_tmTimeout = null;
        /// <summary>Android context</summary>
        protected Context g;
        /// <summary>used for setting timestamp for logging</summary>
        private DateTime m_dtStart;
        /// <summary>I/O stream for logging communication</summary>
        private StreamWriter m_swLogFile = null;
        #endregion

        #region Protected Variables
        protected const String TAG = "Serial";
        protected const bool Debug = false;
        /// <summary>Auto reconnect flag</summary>
        protected bool m_bAutoReconnect;
        #endregion

        #region Abstract Method
        abstract public bool Open(CommSettings comm);
        abstract public void Close();
        abstract public PortType Port { get; }
        abstract public bool IsOpen { get; }
        abstract public void WriteData(byte[] sendData, bool bWaitResponse);
        #endregion

        #region Constructor
        public Serial(Context context)
        {
            g = context;

            // The log file is opened first, and its start time is the zero point for every log
            // timestamp.
            OpenLogFile();

            m_IsOpen = false;
            m_bConnected = false;
            m_bDisposed = false;
            m_iInputLength = 0;
            m_bSendBusy = false;
            m_bWaitingAnswer = false;
            m_bAbort = false;
            m_btInput = new byte[BUFFER_SIZE];

            m_bTimeout = false;
            m_iTimeout = 5;
            m_iSavedTimeout = 0;
            // The timer starts disabled with a 5000 ms interval and calls tmTimeout_Tick on each
            // elapse; it is armed only by StartTimeout.
            m_tmTimeout = new System.Timers.Timer();
            m_tmTimeout.Interval = m_iTimeout * 1000;
            m_tmTimeout.Enabled = false;
            m_tmTimeout.Elapsed += new ElapsedEventHandler(tmTimeout_Tick);

            OnReceivedData = null;
            OnTimeout = null;
            OnCheckEndReceive = null;
            OnSendOut = null;
        }
        #endregion

        #region Dispose
        public virtual void Dispose(Boolean bFinalDispose)
        {
            // Runs once: closes the log and disposes the timer, and later calls do nothing.
            // Afterwards m_tmTimeout is null, and only StopTimeout checks for that.
            if (!m_bDisposed)
            {
                if (m_swLogFile != null)
                    m_swLogFile.Close();

                m_tmTimeout.Dispose();
                m_tmTimeout = null;
                m_bDisposed = true;
            }
        }
        #endregion

        #region Public Methods
        public bool AutoReconnect
        {
            set { m_bAutoReconnect = value; }
            get { return m_bAutoReconnect; }
        }

        public bool IsAbort 
        {
            // Set by Abort2 and read by the wait loops in SendData and Abort, which clear it again
            // once they act on it.
            set
            {
                lock (m_lckAbort)
                {
                    m_bAbort = value;
                }
            }
            get
            {
                bool bValue = false;
                lock (m_lckAbort)
                {
                    bValue = m_bAbort;
                }
                return bValue;
            }
        }

        /// <summary>Get/Set Timeout Flag</summary>
        public bool IsTimeout
        {
            // Set on the timer thread by tmTimeout_Tick and cleared by StopTimeout.
            set
            {
                lock (m_lckTimeout)
                {
                    m_bTimeout = value;
                }
            }
            get
            {
                bool bValue = false;
                lock (m_lckTimeout)
                {
                    bValue = m_bTimeout;
                }
                return bValue;
            }
        }

        /// <summary>Get/Set Waiting Answer Flag</summary>
        public bool IsWaitingAnswer
        {
            // Set true by a waiting SendData and cleared by ProcessDataReceived once the answer is
            // judged complete, which is what lets SendData return the data.
            set
            {
                lock (m_lckWaitingAnswer)
                {
                    m_bWaitingAnswer = value;
                }
            }
            get
            {
                bool bValue = false;
                lock (m_lckWaitingAnswer)
                {
                    bValue = m_bWaitingAnswer;
                }
                return bValue;
            }
        }

        /// <summary>Get Line Busy Flag</summary>
        public bool IsBusy {
            // Set for the span of a waiting SendData; it decides whether ProcessDataReceived
            // collects incoming data or forwards it to OnReceivedData.
            set
            {
                lock (m_lckSendBusy)
                {
                    m_bSendBusy = value;
                }
            }
            get
            {
                bool bValue = false;
                lock (m_lckSendBusy)
                {
                    bValue = m_bSendBusy;
                }
                return bValue;
            }
        } // IsBusy


        /// <summary>Get/Set Connected Flag</summary>
        public bool Connected {
            set
            {
                lock (m_lckConnected)
                {
                    m_bConnected = value;
                }
            }
            get
            {
                bool bValue = false;
                // Any exception while reading is swallowed and reported as not connected.
                try
                {
                    lock (m_lckConnected)
                    {
                        bValue = m_bConnected;
                    }
                }
                catch (Exception) {}
                return bValue;
            }
        } // Connected

        /// <summary>
        /// Wait while a response is still expected on a connected line,
        /// until it arrives, times out or is aborted; then clear the
        /// abort and busy flags so that later commands do not hang up.
        /// </summary>
        public void Abort()
        {
            if (IsWaitingAnswer)
            {
                if (Connected)
                {
                    WriteLogFile("Abort IN");
                    // Polls every 50 ms; an interrupted sleep ends the wait early.
                    while (IsWaitingAnswer && (!IsTimeout) && (!IsAbort))
                    {
                        try
                        {
                            Java.Lang.Thread.Sleep(50);
                        }
                        catch (Exception)
                        {
                            break;
                        }
                    }
                    WriteLogFile("Abort OUT");
                }
            }
            // Cleared on every call, whether or not anything was waited for, so a stale Abort2
            // request does not cancel the next send.
            IsAbort = false;
            IsBusy = false;
        }

        /// <summary>
        /// Request to stop waiting for a response from the comm port.
        /// </summary>
        public void Abort2()
        {
            // Only sets the flag; the SendData loop notices it within about 100 ms and the Abort
            // loop within about 50 ms.
            IsAbort = true;
        }

        /// <summary>Send command data, not caring about response</summary>
        public bool SendCommand(String sData)
        {
            WriteLogFile("TX: " + sData);
            byte[] receivedData = null;
            // Sends without waiting, so the result only says that the write did not throw.
            return this.SendData(Core.Common.StringToByteArray(sData), ref receivedData, false);
        }

        /// <summary>Send command data, give caller response from the device</summary>
        public bool SendCommand(string sData, out string sAnswer)
        {
            WriteLogFile("TX: " + sData);
            byte[] receivedData = null;
            if (this.SendData(Core.Common.StringToByteArray(sData), ref receivedData, true))
            {
                // receivedData holds exactly the bytes collected up to the point the answer was
                // judged complete.
                sAnswer = Core.Common.ByteArrayToString(receivedData, receivedData.Length);
                return true;
            }
            else
            {
                sAnswer = "";
            }
            return false;
        }

        public bool SendCommand(string sData, out string sAnswer, out byte[] bufferData)
        {
            WriteLogFile("TX: " + sData);
            byte[] receivedData = null;
            if (this.SendData(Core.Common.StringToByteArray(sData), ref receivedData, true))
            {
                sAnswer = Core.Common.ByteArrayToString(receivedData, receivedData.Length);
                bufferData = new byte[receivedData.Length];
                System.Buffer.BlockCopy(receivedData, 0, bufferData, 0, receivedData.Length);
                return true;
            }
            else 
            {
                sAnswer = "";
                // On failure bufferData is an empty array rather than null, so callers can read
                // its Length.
                bufferData = new byte[0];
            }
            return false;
        }
        
        public void SendDataDirect(byte[] sendData)
        {
            // Writes straight through the subclass, leaving the busy, waiting and buffer state
            // untouched.
            this.WriteData(sendData, false);
        }

        /// <summary>Send data to device, don't care about response</summary>
        public bool SendData(byte[] sendData)
        {
            byte[] receivedData = null;
            return this.SendData(sendData, ref receivedData, false);
        }
        /// <summary>Send data to device, care about response</summary>
        public bool SendData(byte[] sendData, ref byte[] receivedData)
        {
            return this.SendData(sendData, ref receivedData, true);
        } // SendData

        /// <summary>
        /// Without a wait, the busy flag is cleared before writing so any reply flows to
        /// OnReceivedData, and the result is true unless the write throws a SystemException.
        /// </summary>
        private bool SendData(byte[] sendData, ref byte[] receivedData, bool bWaitResponse)
        {
            bool bResult = false;
            if (!bWaitResponse)
            {
                try
                {
                    IsBusy = false;
                    WriteData(sendData, false);
                    m_iInputLength = 0;
                    bResult = true;
                }
                catch (SystemException e)
                {
                    WriteLogFile("Error - SendData: " + e.Message);
                    StopTimeout();
                    IsWaitingAnswer = false;
                    m_iInputLength = 0;
                    IsBusy = false;
                }
            }
            else
            {
                // Only one waiting send at a time: a call made while IsBusy is true is logged and
                // returns false without writing.
                if (!IsBusy)
                {
                    IsBusy = true;
                    try
                    {
                        IsWaitingAnswer = true;
                        // The buffer is emptied before the write, so an answer that comes before
                        // the write returns is kept.
                        m_iInputLength = 0;
                        WriteData(sendData, IsWaitingAnswer);
                        // The timer starts after the write returns, so the time the write itself
                        // takes does not count toward the timeout.
                        StartTimeout();
                        WriteLogFile("SendData: LoopIN");
                        // Polls every 100 ms; besides a complete answer, a timeout, an abort or a
                        // dropped link also ends the wait.
                        while (IsWaitingAnswer && Connected && !IsTimeout && !IsAbort)
                        {
                            SystemClock.Sleep(100);
                        }
                        WriteLogFile("SendData: LoopOUT");

                        if (IsTimeout || IsAbort)
                        {
                            // StopTimeout also clears IsTimeout, so both flags are reset for the
                            // next send.
                            StopTimeout();
                            IsAbort = false;
                        }

                        // A result is produced only if the answer completed; after a timeout,
                        // abort or lost link IsWaitingAnswer is still true and the call returns
                        // false. Example: an answer arriving as chunks of 8 and 4 bytes that
                        // OnCheckEndReceive first accepts at 12 gives a 12-byte receivedData.
                        if (!IsWaitingAnswer)
                        {
                            try
                            {
                                receivedData = new byte[m_iInputLength];
                                System.Buffer.BlockCopy(m_btInput, 0, receivedData, 0, m_iInputLength);
                            }
                            catch (Exception e)
                            {
                                WriteLogFile("SendData ERROR:" + e.Message);
                            }
                            IsBusy = false;
                            bResult = true;
                        }
                        // The timer is stopped and the buffer emptied on both outcomes, so
                        // leftovers never reach the next send.
                        StopTimeout();
                        IsWaitingAnswer = false;
                        m_iInputLength = 0;
                    }
                    catch (Java.Lang.SecurityException)
                    {
                        // Only a Java SecurityException is caught here; other exceptions leave the
                        // method after the finally block clears IsBusy.
                        StopTimeout();
                        IsWaitingAnswer = false;
                        m_iInputLength = 0;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
                else
                {
                    WriteLogFile("Error - SendData: REFUSED!");
                }
            }

            return bResult;
        }

        public bool WaitAnswer(out String sAnswer)
        {
            sAnswer = "";
            return false;
        }

        /// <summary>This is the callback for data received by port. Do not modify this</summary>
        public void ProcessDataReceived(byte[] receivedData, int iLength)
        {
            // Called by the transport for each received chunk, on the transport's thread. While a
            // waiting send is active the chunk is appended to m_btInput; while busy but no longer
            // waiting it is only logged; otherwise it goes straight to OnReceivedData.
            WriteLogFile("RX: ", receivedData, iLength);
            if (IsBusy)
            {
                if (IsWaitingAnswer)
                {
                    try
                    {
                        // Growth example: with 1000 bytes held and a 50-byte chunk, 1050 exceeds
                        // 1024, so a 2100-byte array replaces the buffer and the old contents are
                        // copied before the chunk lands at offset 1000.
                        if (m_iInputLength + iLength > m_btInput.Length)
                        {
                            byte[] abt = (byte[])m_btInput.Clone();
                            m_btInput = new byte[(m_iInputLength + iLength)*2];
                            abt.CopyTo(m_btInput, 0);
                        }
                        System.Buffer.BlockCopy(receivedData, 0, m_btInput, m_iInputLength, iLength);
                        m_iInputLength += iLength;
                        if (OnCheckEndReceive != null)
                        {
                            // The handler sees the whole answer so far, not just this chunk;
                            // returning true ends the wait.
                            IsWaitingAnswer = 
                                !OnCheckEndReceive(m_btInput, m_iInputLength);

                            WriteLogFile("WaitingAnswer-->" + IsWaitingAnswer.ToString());
                        }
                        else
                        {
                            // Without a handler the first chunk counts as the complete answer.
                            IsWaitingAnswer = false;
                        }
                    }
                    catch (Exception e)
                    {
                        WriteLogFile("ProcessDataReceived ERROR:" + e.Message);
                    }
                }
            }
            else
            {
                if (OnReceivedData != null)
                {
                    OnReceivedData(receivedData, iLength);
                }
                m_iInputLength = 0;
            }
        } // ProcessDataReceived

        protected void SendOutCallback()
        {
            // Protected, so only subclasses can raise OnSendOut through it.
            if (OnSendOut != null)
            {
                OnSendOut();
            }
        } // SendOutCallback

        public void StartTimeout()
        {
            // Stopping first restarts the full interval and clears any earlier timeout flag.
            StopTimeout();
            m_tmTimeout.Start();
        }

        public void StopTimeout()
        {
            IsTimeout = false;
            if (m_tmTimeout != null)
                m_tmTimeout.Stop();
        }

        private void tmTimeout_Tick(Object sender, EventArgs e)
        {
            // Runs on a timer thread. The timer keeps its default auto-reset, so until StopTimeout
            // it fires again each interval, logging and raising OnTimeout each time.
            WriteLogFile("TIMEOUT!");
            IsTimeout = true;
            DoOnTimeOut();
        }
        protected virtual void DoOnTimeOut()
        {
            if (OnTimeout != null)
            {
                OnTimeout();
            }
        }

        public int TimeoutLength
        {
            get
            {
                return m_iTimeout;
            }
            set
            {
                // Non-positive values are ignored; otherwise the timer interval is updated at
                // once.
                if (value > 0)
                {
                    m_iTimeout = value;
                    m_tmTimeout.Interval = m_iTimeout * 1000;
                }
            }
        }

        public void SetTimeoutTemporary(int iTimeout)
        {
            // The first temporary value saves the current timeout, and later ones keep that saved
            // value. Example: with 5 s, SetTimeoutTemporary(20) then SetTimeoutTemporary(30)
            // leaves 30 active and 5 saved, and ResetTimeout restores 5.
            if (iTimeout > 0)
            {
                if (m_iSavedTimeout == 0)
                    m_iSavedTimeout = this.TimeoutLength;

                this.TimeoutLength = iTimeout;
            }
        }

        public void ResetTimeout()
        {
            // Does nothing when no timeout has been saved.
            if (m_iSavedTimeout > 0)
            {
                this.TimeoutLength = m_iSavedTimeout;
                m_iSavedTimeout = 0;
            }
        }

        #endregion

        #region Log File Methods
        private void OpenLogFile()
        {
            // Opens a log only when logging is active and the SD card is mounted. The file goes
            // under LogManager.LogPath, named COMLOG- followed by the year, two-digit month and
            // day, an underscore and two-digit hour, minute and second; an existing file of that
            // name is overwritten. Any failure leaves logging off for this instance.
            if (LogManager.Active)
            {
                m_swLogFile = null;
                m_dtStart = DateTime.Now;
                try
                {
                    if (Core.Utils.IsSDCardMounted())
                    {
                        m_swLogFile = new StreamWriter(LogManager.LogPath +
                            "COMLOG-" +
                            DateTime.Now.Year.ToString() +
                            (DateTime.Now.Month.ToString().PadLeft(2, '0')) +
                            (DateTime.Now.Day.ToString().PadLeft(2, '0') +
                            "_" +
                            (DateTime.Now.Hour.ToString().PadLeft(2, '0')) +
                            (DateTime.Now.Minute.ToString().PadLeft(2, '0')) +
                            (DateTime.Now.Second.ToString().PadLeft(2, '0')) +
                            ".txt"),
                            false);
                    }
                }
                catch
                {
                    m_swLogFile = null;
                }
            }
        }
        public void WriteLogFile(String sPrefix, byte[] data, int iL)
        {
            // The first iL bytes are decoded as ASCII before logging.
            WriteLogFile(sPrefix + System.Text.Encoding.ASCII.GetString(data, 0, iL));
        }
        public void WriteLogFile(String sMsg)
        {
            if (LogManager.Active)
            {
                if (m_swLogFile != null)
                {
                    String sTmp = "";
                    // Control characters are shown by their code, so a CR LF pair is logged as
                    // <13><10>.
                    for (int i = 0; i < sMsg.Length; i++)
                    {
                        if (sMsg[i] < 32)
                            sTmp += "<" + ((int)sMsg[i]).ToString() + ">";
                        else
                            sTmp += sMsg[i];
                    }
                    TimeSpan timespan = DateTime.Now.Subtract(m_dtStart);
                    // Each line starts with the seconds since the log was opened, with three
                    // decimals, left-padded with zeros to eight characters: 2.5 s becomes
                    // 0002.500.
                    m_swLogFile.WriteLine((timespan.TotalMilliseconds / 1000d).ToString("F3").PadLeft(8, '0')
                        + " - " + sTmp);
                    // Flushed after each line, so the file is current even if the app stops
                    // without Dispose.
                    m_swLogFile.Flush();
                }
            }
        }
        #endregion

        /// <summary>This is the re-connect virtual function, override this by each communication type</summary>
        public virtual bool Reconnect()
        {
            // The base transport cannot reconnect and always reports failure.
            return false;
        }

        /// <summary>This is the abort re-connect virtual function, override this by each communication type</summary>
        public virtual void AbortReconnect()
        {
        }
    }
}
