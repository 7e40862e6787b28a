/*
 * Wraps a Bluetooth link as a Serial port. Open stores the settings, closes any previous link,
 * builds a BluetoothManager bound to a private Handler, then spins until the manager's state
 * leaves STATE_CONNECTING, and stores the outcome in the base Connected flag. WriteData sends
 * through the manager when that flag is set, and otherwise tries one reopen before sending.
 * Reconnect loops Init and Open on the stored address until it connects or AbortReconnect sets the
 * manager's abort flag. Received bytes arrive as MESSAGE_READ messages on the Handler and go to
 * ProcessDataReceived.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using Android.OS;
using Android.Util;
using Android.Bluetooth;
using System.Threading;
using Java.IO;
using Java.Lang;
using Java.Util; 

namespace MIRITIA.Communication
{
	public class Bluetooth :  MIRITIA.Communication.Serial
	{
		/// <summary>
		/// Raised only by DoOnConnectionLost, with null event args.
		/// </summary>
		public override event EventHandler OnConnectionLost;

		// Key names received from the BluetoothChatService Handler
		public const int STATE_NONE = 0;
		public const int STATE_LISTEN = 1;
		public const int STATE_CONNECTING = 2;
		/// <summary>
		/// STATE_CONNECTED is the only state that Open and Reconnect count as success, and the
		/// Connected flag is set from it.
		/// </summary>
		public const int STATE_CONNECTED = 3;

		// Message types sent from the BluetoothChatService Handler
		public const int MESSAGE_STATE_CHANGE = 1;
		/// <summary>
		/// Of the message types, only MESSAGE_READ leads to further work in BluetoothHandler; the
		/// others are received and dropped.
		/// </summary>
		public const int MESSAGE_READ = 2;
		public const int MESSAGE_WRITE = 3;
		public const int MESSAGE_DEVICE_NAME = 4;
		public const int MESSAGE_TOAST = 5;

		// Bundle keys received from the BluetoothChatService Handler
		public const string BUNDLE_MSG_TEXT = "msg";

		/// <summary>
		/// Null whenever the link is closed: Close and Dispose both close and clear it. WriteData
		/// treats null as the cue to rebuild the link through Open with m_CommSettings.
		/// </summary>
		private BluetoothManager m_BTManager;
		private BluetoothHandler m_handler;
        /// <summary>
        /// Settings from the last Open call, kept so WriteData can reopen the link after Close has
        /// discarded the manager.
        /// </summary>
        private CommSettings m_CommSettings;
        /// <summary>
        /// Within this class it is only stored and returned through UseNextChannel.
        /// </summary>
        private bool m_bUseNextChannel;
		#region "Constructors and destructors"
		/// <summary>
		/// The handler is created once per instance and handed to every manager that Open builds;
		/// the manager itself is not created until Open runs.
		/// </summary>
		public Bluetooth(Android.Content.Context context) : base(context)
		{
			m_handler = new BluetoothHandler(this);
			IsWaitingAnswer = false;
			m_BTManager = null;
		}
		/// <summary>
		/// Finalizer path: passes false, which Dispose does not distinguish from an explicit call.
		/// </summary>
		~Bluetooth()
		{
			Dispose(false);
		}
		/// <summary>
		/// The base m_bDisposed flag makes this close the manager at most once; bFinalDispose is
		/// not consulted.
		/// </summary>
		public override void Dispose(bool bFinalDispose)
		{
			if(!base.m_bDisposed)
			{
				if(m_BTManager != null)
				{
					m_BTManager.Close();
					m_BTManager = null;
				}
				base.m_bDisposed = true;
			}            
        }

        /// <summary>
        /// Re-initialises only an existing manager whose state is 0 (STATE_NONE). With no manager
        /// it does nothing, so it cannot stand in for Open.
        /// </summary>
        public void Init()
        {
            if (m_BTManager != null && m_BTManager.GetState() == 0)
            {
                m_BTManager.Init();

            }
        }
		#endregion

		#region "Public Functions"
		/// <summary>
		/// Open Bluetooth port
		/// </summary>
		/// <param name="comm">Comm parameter with BluetoothDevice</param>
		/// <returns></returns>
		public override bool Open(CommSettings comm)
		{
            // Saved before Close, so a later WriteData can call Open with the same settings.
            m_CommSettings = comm;
			bool bConnected = false; 
			// Close resets Connected, stops the base timeout and discards the manager, so the null
			// branch below builds and initialises a new one.
			Close();

			if (m_BTManager == null)
			{
				m_BTManager = new BluetoothManager(base.g, m_handler, this);
                m_BTManager.Init();
			}
			else
			{
				if  (m_BTManager.DeviceName.Length > 0)
					m_BTManager.Close();
			}

			if (m_BTManager != null)
			{
				// A false return from the manager's Open means no attempt is in progress, and the
				// port stays disconnected.
				if(m_BTManager.Open(comm.BTAddress))
				{	//wait while connecting

					// Polls GetState without sleeping until the state leaves STATE_CONNECTING.
					// Example: CONNECTING then CONNECTED gives true; CONNECTING then NONE gives
					// false.
					while (m_BTManager.GetState() == STATE_CONNECTING)
					{
						if (m_BTManager.GetState() == STATE_CONNECTED || m_BTManager.GetState() == STATE_NONE)
							break;
					}
					bConnected = (m_BTManager.GetState() == STATE_CONNECTED);
				}
				else
					bConnected = false;
                // IsOpen returns this flag, so WriteData's direct send path depends on it.
                base.Connected = bConnected;

			}
			return bConnected; 
		}

		/// <summary>
		/// Synchronized locks this instance, so concurrent Close calls, including the one inside
		/// Open, run one at a time.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public override void Close()
		{
			base.IsWaitingAnswer = false;
			base.Connected = false;			

			base.StopTimeout();
			if(m_BTManager != null)
			{
				m_BTManager.Close();
				m_BTManager = null;
			}

        }

		/// <summary>
		/// Internal, so other types in the assembly can report a lost link through this port's
		/// event.
		/// </summary>
		internal void DoOnConnectionLost()
		{
            if (OnConnectionLost != null)
				OnConnectionLost(this, null);
		}
        /// <summary>
        /// Sets m_bAbortReconnect, which Reconnect checks at the start of each pass. It then closes
        /// the manager and its m_BTPort, and any exception is swallowed.
        /// </summary>
        public override void AbortReconnect()
        {
            try
            {
                if (m_BTManager != null)
                {
                    m_BTManager.m_bIsReconnecting = false;
                    m_BTManager.m_bAbortReconnect = true;
                    m_BTManager.Close();
                    m_BTManager.m_BTPort.Close();
                }
            }
            catch
            {
            }

        }
        /// <summary>
        /// Takes the address from the current manager, so any exception, including the one thrown
        /// when the manager is null, makes it return false. Each successful Open waits 3 s and then
        /// exits on STATE_CONNECTED or STATE_NONE. A failed Open is retried at once.
        /// </summary>
        public override bool Reconnect()
        {
            bool bConnected = false;
            try
            {
                string strAddress = m_BTManager.BTAddress;
                if (m_BTManager.DeviceName.Length > 0)
                    m_BTManager.Close();

                if (m_BTManager != null)
                {
                    WriteLogFile("BluetoothManager: Start Reconnect");


                    // The condition stays true while bConnected is false, so the loop ends only
                    // through a break: abort, connected, or STATE_NONE after an Open.
                    while ((m_BTManager.m_bIsReconnecting || !bConnected))
                    {
                        if (m_BTManager.m_bAbortReconnect)
                        {
                            break;
                        }

                        m_BTManager.Init();
                        if (m_BTManager.Open(strAddress))
                        {
                            WriteLogFile("BluetoothManager: Reconnect Open");
                            // Gives the connect attempt time before the state is read once.
                            System.Threading.Thread.Sleep(3000);
                            bConnected = (m_BTManager.GetState() == STATE_CONNECTED);
                            if (bConnected || m_BTManager.GetState() == STATE_NONE)
                                break;
                            WriteLogFile("BluetoothManager: Reconnect " + bConnected.ToString());
                        }
                        else
                        {
                            WriteLogFile("BluetoothManager: Reconnect Open FAILED");
                            bConnected = false;
                        }
                    }
                    // Uses the manager's current state rather than bConnected, so a break on abort
                    // still records whatever state was reached.
                    base.Connected = (m_BTManager.GetState() == STATE_CONNECTED);
                    WriteLogFile("BluetoothManager: Connected " + base.Connected.ToString());

                    // Both flags are cleared so the next Reconnect or WriteData starts without a
                    // pending abort.
                    m_BTManager.m_bIsReconnecting = false;
                    m_BTManager.m_bAbortReconnect = false;

                }
            }
            catch (System.Exception ex)
            {
                bConnected = false;
                WriteLogFile("BluetoothManager: Reconnect ERROR: " + ex.Message);
            }

            return bConnected;
        }
		/// <summary>
		/// Write data to Bluetooth port. 
		/// </summary>
		/// <param name="sendData"></param>
		/// <param name="bWaitResponse"></param>
		public override void WriteData(byte[] sendData, bool bWaitResponse)
		{
			// Has three paths. If the link is open, it sends. If a manager exists but the link is
			// closed, it opens the stored address once, provided neither auto-reconnect nor a
			// Reconnect loop is active. If there is no manager, it runs a full Open with the saved
			// settings. When the reopen fails or is skipped, the data is dropped without an error.
			if (m_BTManager != null)
			{
				//first check if already disconncected, then reconnect
				if (IsOpen)
				{
					if (bWaitResponse)
						m_BTManager.WriteDataAndWait(sendData);	
					else
						m_BTManager.WriteData(sendData);	
					// SendOutCallback follows every completed send on each of the three paths.
					SendOutCallback();
				}
				else 
				{
					if(!m_bAutoReconnect && !m_BTManager.m_bIsReconnecting)
					{
						//only if reconnect  
						WriteLogFile("Bluetooth -->Reconnect 1");
						if (m_BTManager.Open(m_BTManager.BTAddress))
						{
							base.Connected = true;
							WriteLogFile("Bluetooth -->Reconnect 1 OK");
							if (bWaitResponse)
								m_BTManager.WriteDataAndWait(sendData);	
							else
								m_BTManager.WriteData(sendData);	
							SendOutCallback();
						}
					}
				}
			}
            else
            {
                if(!m_bAutoReconnect)
                { 
                    WriteLogFile("Bluetooth -->Reconnect 2");
                    if (Open(m_CommSettings))
                    {
                        WriteLogFile("Bluetooth -->Reconnect 2 OK");
                        if (bWaitResponse)
                            m_BTManager.WriteDataAndWait(sendData);
                        else
                            m_BTManager.WriteData(sendData);
                        SendOutCallback();
                    }
                }
            }
		}
		#endregion

		#region "Public Properties"
		/// <summary>
		/// Indicates if is Bluetooth port is open
		/// </summary>
		public override bool IsOpen 
		{
			// Reports only the stored Connected flag; no live check of the socket is made.
			get {return Connected;}
        }

		public override PortType Port
		{
			get {return PortType.BlueTooth;}
        }

        public bool UseNextChannel
        {
            get
            {
                return m_bUseNextChannel;
            }
            set
            {
                m_bUseNextChannel = value;
            }
        }
		#endregion

		#region "Private Handler"
		/// <summary>
		/// This handler that receives messages from the BlueTooth thread
		/// </summary>
		private class BluetoothHandler : Handler
		{
			
			/// <summary>
			/// constructor
			/// </summary>
			/// <param name="port">This instance of Bluetooth</param>
			public BluetoothHandler(Bluetooth port)
			{
				m_BTPort = port;
			}
            /// <summary>
            /// A Handler built without a looper runs this on the looper of the thread that
            /// constructed Bluetooth.
            /// </summary>
            public override void HandleMessage(Message msg)
            {
                int what = msg.What;
                switch (what)
                {
                    case MESSAGE_STATE_CHANGE:
                        switch (msg.Arg1)
                        {
                            case STATE_CONNECTED:
                                break;
                            case STATE_CONNECTING:
                                break;
                            case STATE_LISTEN:
                                break;
                            case STATE_NONE:
                                break;
                        }
                        break;
                    case MESSAGE_WRITE:
                        byte[] writeBuf = (byte[])msg.Obj;
                        // construct a string from the buffer
                        Java.Lang.String writeMessage = new Java.Lang.String(writeBuf);
                        break;
                    case MESSAGE_READ:
                        byte[] readBuf = (byte[])msg.Obj;
                        // construct a string from the valid bytes in the buffer
                        Java.Lang.String readMessage = new Java.Lang.String(readBuf, 0, (int)msg.Arg1);
                        // The buffer is passed whole, with the byte count in Arg1, so the receiver
                        // must use only the first Arg1 bytes.
                        m_BTPort.ProcessDataReceived(readBuf, msg.Arg1); 
                        break;
                    case MESSAGE_DEVICE_NAME:
                        // read the connected device's name
                        string connectedDeviceName = msg.Data.GetString("device_name");
                        break;
                    case MESSAGE_TOAST:
                        break;
                }
            }

			/// <summary>
			/// Back-reference used to deliver received data to the owning port.
			/// </summary>
			private Bluetooth m_BTPort;
        }
		#endregion
	}
}
