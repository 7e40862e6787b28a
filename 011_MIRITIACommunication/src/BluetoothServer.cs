/*
 * Runs an RFCOMM server on the default adapter under a fixed service name and UUID. An
 * AcceptThread waits for one client, closes its listening socket and passes the client socket to
 * ManageConnectedSocket, which starts a ConnectedThread for reads and writes. Worker threads never
 * raise events themselves; they post messages to a Handler on the main looper, which updates
 * m_Connected and raises OnConnected, OnDisconnected and OnReceiveCommand on the main thread.
 * Cancelling a ConnectedThread posts READY_TO_CONN, which leads back into StartListening.
 */
using System;
using System.Collections.Generic; 
using System.Text;
using System.Threading;
using System.IO;
using System.Runtime.CompilerServices;
using Android.Bluetooth;
using Android.OS;
using Android.Content;
using Android.Util;
using Java.Util;
using Java.IO;

namespace MIRITIA.Communication
{
    public class BluetoothServer
    {

        /// <summary>
        /// The handler is bound to Looper.MainLooper, so every event fires on the main thread
        /// whichever thread built the server.
        /// </summary>
        public BluetoothServer(Context context)
        {
            m_context = context;
            m_BTadapter = BluetoothAdapter.DefaultAdapter;
            uuid = UUID.FromString(uuid1);
            mSockets = new List<BluetoothSocket>();
            mConnectedThread = null;
            handle = new BluetoothHandler(this, Looper.MainLooper);
            m_Connected = false;
            OnConnected = null;
            OnDisconnected = null;
            OnReceiveCommand = null;
        }

        /// <summary>
        /// Receives the remote device name taken from the accepted socket.
        /// </summary>
        public delegate void EventHandler_OnConnected(string deviceName);
        public event EventHandler_OnConnected OnConnected; //when connected
       
        public delegate void EventHandler_OnDisconnected(string deviceName);
        public event EventHandler_OnDisconnected OnDisconnected; //when the connection is lost

        /// <summary>
        /// Receives the decoded text already converted to upper case.
        /// </summary>
        public delegate void EventHandler_OnReceiveCommand(string command);
        public event EventHandler_OnReceiveCommand OnReceiveCommand; //when a command is received

        /// <summary>
        /// What codes for messages posted to handle. MESSAGE_READ here is 3, not the 2 used by the
        /// Bluetooth class.
        /// </summary>
        private const int STATE_CONNECTION_STARTED = 0;
        private const int STATE_CONNECTION_LOST = 1;
        private const int READY_TO_CONN = 2;
        private const int MESSAGE_READ = 3;    

        private const string SDP_NAME = "BluetoothManager";
        public const string DEVICE_NAME = "device_name";

		/// <summary>
		/// Service UUID under which the server socket is registered; a client must connect with the
		/// same UUID.
		/// </summary>
		private string uuid1 = "05f2934c-1e81-4554-bb08-44aa761afbfb";
        /// <summary>
        /// Static and shared by all instances, and assigned again from uuid1 by every constructor.
        /// </summary>
        private static UUID uuid;

        /// <summary>
        /// Set and cleared on the main looper by the handler and cleared by Close. DoWriteData
        /// reads it under lock(this), the same lock the synchronized Close takes.
        /// </summary>
        private bool m_Connected;

        private Context m_context;

        protected BluetoothAdapter m_BTadapter;

        private List<BluetoothSocket> mSockets;
        private AcceptThread accThread;
        private ConnectedThread mConnectedThread;

        private BluetoothHandler handle;

        private static string TAG = "BluetoothManager";
        private static string msgToSend = "";
            
        /// <summary>
        /// If an AcceptThread or ConnectedThread field is set, it only cancels that thread and
        /// returns. A new AcceptThread starts only when both fields are null.
        /// </summary>
        public void StartListening() 
        {
            if (accThread != null) 
            {
                accThread.Cancel();
                return;
            }
            if (mConnectedThread != null) 
            {
                mConnectedThread.Cancel();
                return;
            }

            accThread = new AcceptThread(this);
            accThread.Start();
        }

        /// <summary>
        /// Unlike StartListening, it always starts a new AcceptThread, cancelling any existing one
        /// first, and leaves mConnectedThread untouched.
        /// </summary>
        public void StartConnection()
        {
            if (accThread == null)
                accThread = new AcceptThread(this);
            else
            {
                accThread.Cancel();
                accThread = new AcceptThread(this);
            }
            accThread.Start();
        }
        
        //Call this function when you need to close the socket

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Close() 
        {
            // Cancelling the connected thread posts READY_TO_CONN, so the handler later calls
            // StartListening. With both fields cleared here, that call starts a new AcceptThread.
            m_Connected = false;
            if (mConnectedThread != null) 
            {
                mConnectedThread.Cancel();
                mConnectedThread = null;
            }
            if (accThread != null) 
            {
                accThread.Cancel();
                accThread = null;
            }
        }
        /// <summary>
        /// Runs on the AcceptThread. m_Connected becomes true only when the main looper handles
        /// STATE_CONNECTION_STARTED, and until then DoWriteData returns without sending.
        /// </summary>
        private void ManageConnectedSocket(BluetoothSocket socket) 
        {
            mConnectedThread = new ConnectedThread(this, socket);
            mConnectedThread.Start();
            Message message = handle.ObtainMessage(STATE_CONNECTION_STARTED);
            Bundle data = new Bundle();
            // The handler reads the device name back under the key "NAMES".
            data.PutString("NAMES", socket.RemoteDevice.Name);
            message.Data = data;
            handle.SendMessage(message);
        }

        //This function use to send message to connected device

        public void WriteData(string data) 
        {
            // The string gets the Core.Common.CR terminator appended and is encoded as ASCII, so
            // characters outside ASCII are sent as '?'.
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(data + MIRITIA.Core.Common.CR);
            DoWriteData(bytes);
        }

        public void WriteData(byte[] data)
        {
            DoWriteData(data);
        }

        /// <summary>
        /// Copies the thread reference under the lock and writes outside it. When not connected,
        /// the data is dropped silently.
        /// </summary>
        private void DoWriteData(byte[] buffer)
        {
            ConnectedThread r;
            lock (this) 
            {
                if (!m_Connected) 
                    return;

                r = mConnectedThread;
            }
            r.Write(buffer);
        }
        #region "PrivateClass"
        //This handle is for send data to your main activity UI

        private class BluetoothHandler : Handler 
        {
            public BluetoothHandler(BluetoothServer manager)
            {
                m_BTManager = manager;
            }

            public BluetoothHandler(BluetoothServer manager, Looper looper) : base(looper)
            {
                m_BTManager = manager;
            }

            /// <summary>
            /// Runs on the main looper, so event subscribers may touch UI objects directly.
            /// </summary>
            public override void HandleMessage(Message msg) 
            {
                switch (msg.What) 
                {
                    case STATE_CONNECTION_STARTED:
                        //Connect Success from server            
                        m_BTManager.m_Connected = true;
                        if (m_BTManager.OnConnected != null)
                            m_BTManager.OnConnected(msg.Data.GetString("NAMES"));
                        break;
                    case STATE_CONNECTION_LOST:
                        //Connection lost while Connected
                        m_BTManager.m_Connected = false;
                        if (m_BTManager.OnDisconnected != null)
                            m_BTManager.OnDisconnected(msg.Data.GetString("NAMES"));
                        break;
                    case READY_TO_CONN:
                        //Reconnect
                        m_BTManager.m_Connected = false;
                        m_BTManager.StartListening();
                        break;
                    case MESSAGE_READ:
                        byte[] readBuf = (byte[])msg.Obj;
                        // Decodes the first Arg1 bytes as UTF-16 little-endian, so the bytes 41 00
                        // give "A"; the result is logged and passed on upper-cased.
                        string strIncom = System.Text.Encoding.Unicode.GetString(readBuf, 0, msg.Arg1);

                        Log.Debug(TAG, "received: "+strIncom);
                        if (strIncom.Length > 0 && m_BTManager.OnReceiveCommand != null)
                            m_BTManager.OnReceiveCommand(strIncom.ToUpper());
                        break;
                }
            }
            private BluetoothServer m_BTManager;
        }

        /// <summary>
        /// Creates its server socket in the constructor. If that fails with an IOException,
        /// mmServerSocket stays null and Run returns at once.
        /// </summary>
        private class AcceptThread : Java.Lang.Thread
        {
            private BluetoothServer m_BTManager;
            private BluetoothServerSocket mmServerSocket;
            private BluetoothServerSocket tmp;
            public AcceptThread(BluetoothServer manager) 
            {
                m_BTManager = manager;
                BluetoothServerSocket socket = null;
                try
                {
                    socket = m_BTManager.m_BTadapter.ListenUsingRfcommWithServiceRecord(SDP_NAME, uuid);
                }
                catch (Java.IO.IOException)
                {
                }
                mmServerSocket = socket;
            }
            /// <summary>
            /// Loops on Accept until it gets a non-null socket. An IOException, such as the one
            /// Accept throws when Cancel closes the server socket, ends the thread with no
            /// connection.
            /// </summary>
            public override void Run() 
            {
                Log.Error(TAG, "Running?");
                BluetoothSocket socket = null;
                while (true) 
                {
                    try 
                    {
                        if(mmServerSocket == null)
                            return;
                        socket = mmServerSocket.Accept();
                    } 
                    catch (Java.IO.IOException e) 
                    {
                        e.PrintStackTrace();
                        return;
                    }
                    if (socket != null) 
                        break;
                }
                try 
                {
                    // Closing the listener after the first accept limits each AcceptThread to one
                    // client.
                    mmServerSocket.Close();
                } 
                catch (Java.IO.IOException e) {
                    e.PrintStackTrace();
                }
                m_BTManager.ManageConnectedSocket(socket);
            }
            /// <summary>
            /// Closes the listening socket, which makes a blocked Accept in Run throw; close errors
            /// are ignored.
            /// </summary>
            public void Cancel() 
            {
                try
                {
                    if (mmServerSocket != null)
                    {
                        mmServerSocket.Close();
                    }

                }
                catch (Java.IO.IOException)
                {
                }
            }

        }
        /// <summary>
        /// Owns one accepted socket: Run reads on its own thread, and Write runs on the caller's
        /// thread.
        /// </summary>
        private class ConnectedThread : Java.Lang.Thread
        {
            private BluetoothServer m_BTManager;

            private BluetoothSocket mmSocket;
            private System.IO.Stream mmInStream;
            private System.IO.Stream mmOutStream;
            private bool m_Run;
            public ConnectedThread(BluetoothServer manager, BluetoothSocket socket) 
            {
                Log.Debug(TAG, "create ConnectedThread");
                m_BTManager = manager;
                mmSocket = socket;

                System.IO.Stream tmpIn = null;
                System.IO.Stream tmpOut = null;

                // On an IOException the streams stay null; the log entry is the only sign of the
                // failure.
                try 
                {
                    tmpIn = socket.InputStream;
                    tmpOut = socket.OutputStream;
                } 
                catch (System.IO.IOException e)
                {
                    Log.Error(TAG, "temp sockets not created", e);
                }
                mmInStream = tmpIn;
                mmOutStream = tmpOut;
                m_Run = true;
            }

            public override void Run() 
            {
                Log.Info(TAG, "BEGIN mConnectedThread");
                // The 1024-byte size caps how much one MESSAGE_READ message can carry.
                byte[] buffer = new byte[1024];
                while (m_Run) 
                {
                    try 
                    {
                        // A fresh array on each pass means a posted message keeps its own bytes
                        // while the next Read fills a different buffer.
                        buffer = new byte[buffer.Length];
                        int bytes = mmInStream.Read(buffer, 0, buffer.Length);

                        // Arg1 carries the byte count that the handler uses to decode only the
                        // filled part.
                        m_BTManager.handle.ObtainMessage(MESSAGE_READ, bytes, -1, buffer).SendToTarget();

                    } 
                    catch (System.Exception e) 
                    {
                        // Any exception ends the loop and posts STATE_CONNECTION_LOST. This
                        // includes the one a blocked read gets when Cancel closes the socket.
                        m_Run = false;
                        Log.Error(TAG, "disconnected", e);
                        ConnectionLost();
                    }
                }
            }

            /// <summary>
            /// Can be called from the reader thread (Run) and from a writer's thread (Write). It
            /// posts the remote device name under "NAMES".
            /// </summary>
            public void ConnectionLost() 
            {
                Message description = m_BTManager.handle.ObtainMessage(STATE_CONNECTION_LOST);
                Bundle data = new Bundle();
                data.PutString("NAMES", mmSocket.RemoteDevice.Name);
                description.Data = data;
                m_BTManager.handle.SendMessage(description);
            }

            /// <summary>
            /// An IOException reports the loss through ConnectionLost but neither stops Run nor
            /// closes the socket.
            /// </summary>
            public void Write(byte[] buffer) 
            {
                try 
                {
                    mmOutStream.Write(buffer, 0, buffer.Length);
                } 
                catch (System.IO.IOException e) 
                {
                    Log.Error(TAG, "Exception during write", e);
                    ConnectionLost();
                }
            }
            /// <summary>
            /// After closing the socket it posts READY_TO_CONN. If Close throws an IOException,
            /// that message is never posted.
            /// </summary>
            public void Cancel() 
            {
                try
                {
                    if (mmSocket != null)
                    {
                        mmSocket.Close();
                    }

                    Message msg = m_BTManager.handle.ObtainMessage(READY_TO_CONN);
                    m_BTManager.handle.SendMessage(msg);
                    
                }
                catch (System.IO.IOException e)
                {
                    Log.Error(TAG, "close() of connect socket failed", e);
                }
            }
        }
        #endregion

        /// <summary>
        /// Reflects m_Connected, which follows the handler's processing and so lags the worker
        /// threads.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return m_Connected;
            }
        }
    }
}
