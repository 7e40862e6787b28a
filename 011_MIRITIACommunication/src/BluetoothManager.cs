/*
 * Manages one RFCOMM Bluetooth link for a port object, either by listening for an incoming
 * connection or by connecting out to a given address, using three worker threads held in fields.
 * Init starts AcceptThread and Open starts ConnectThread; whichever gets a socket first calls
 * Connected, which cancels the other threads and starts ConnectedThread to pass received bytes to
 * the port and carry writes. State changes (NONE, LISTEN, CONNECTING, CONNECTED) and user notices
 * are posted to the supplied Android Handler. The secure or insecure socket mode is remembered in
 * shared preferences and is flipped after one specific connect error. When a read fails,
 * ConnectionLost either tears the threads down and asks the port to reconnect, or closes the port.
 */
using System;
using System.Runtime.CompilerServices;
using Java.IO;
using Java.Lang;
using Java.Util;
using Android.OS;

using Android.Bluetooth;
using Android.Util;
using Java.Lang.Reflect;
using Android.Content;

namespace MIRITIA.Communication
{
    public class BluetoothManager
    {
        // Debugging
        private const string TAG = "BluetoothManager";
        private const bool Debug = false;

        // Name for the SDP record when creating server socket
        private const string SDP_NAME = "BluetoothManager";

        // Unique UUID for this application
        private static UUID MY_UUID = UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");

        // Key names received from the BluetoothChatService Handler
        public const string BUNDLE_DEVICE_NAME = "device_name";

        // Message types sent to the Handler
        private const int MESSAGE_STATE_CHANGE = 1;
        /// <summary>
        /// Posted by ConnectedThread.Write after a successful write, with the written byte array as
        /// the message object.
        /// </summary>
        private const int MESSAGE_WRITE = 3;
        private const int MESSAGE_DEVICE_NAME = 4;
        /// <summary>
        /// Carries a user-facing text in the message bundle under BUNDLE_MESSAGE.
        /// </summary>
        private const int MESSAGE_TOAST = 5;
        private const string BUNDLE_MESSAGE = "msg";

        // Local Bluetooth adapter
        protected BluetoothAdapter m_BTadapter;

        // Member fields
        protected Handler m_handler;
        /// <summary>
        /// Each field holds at most one thread. They are replaced or cleared inside the
        /// synchronized methods, except that ConnectThread.Run clears connectThread itself just
        /// before handing its socket to Connected.
        /// </summary>
        private BluetoothManager.AcceptThread acceptThread;
        protected BluetoothManager.ConnectThread connectThread;
        private BluetoothManager.ConnectedThread connectedThread;

        // Constants that indicate the current connection state
        private const int STATE_NONE = 0;       // we're doing nothing
        private const int STATE_LISTEN = 1;     // now listening for incoming connections
        private const int STATE_CONNECTING = 2; // now initiating an outgoing connection
        private const int STATE_CONNECTED = 3;  // now connected to a remote device

        // Member fields
        protected int m_state;

        // Bluetooth device sockted for keep connection
        private BluetoothDevice m_ConnectedDevice;

        // Bluetooth access
        internal Bluetooth m_BTPort;

        // Main context
        private Context m_context;

        // Address of connection
        private string m_Address;

        // Reconnection state
        internal bool m_bIsReconnecting;
        /// <summary>
        /// Connected clears both flags. ConnectionLost sets m_bIsReconnecting so that the port's
        /// DoOnConnectionLost runs only once per lost connection.
        /// </summary>
        internal bool m_bAbortReconnect;

        #region Public methods

        /// <summary>
        /// No thread starts here: Init must be called to listen, or Open to connect. DefaultAdapter
        /// is null on a device without Bluetooth.
        /// </summary>
        public BluetoothManager(Context context, Handler handler, Bluetooth port)
        {
            m_context = context;
            m_BTPort = port;
            m_BTadapter = BluetoothAdapter.DefaultAdapter;
            m_state = STATE_NONE;
            m_handler = handler;
            m_ConnectedDevice = null;
        }

        // Returns the bluetooth address connect
        public string BTAddress
        {
            get { return m_Address; }
        }

        // Set the current state for the connection.
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        private void SetState(int state)
        {
            // The new state goes out as the message's Arg1 with Arg2 set to -1. If posting fails,
            // m_state has already changed and the failure is only logged.
            try
            {
                m_state = state;
                // Give the new state to the Handler so the UI Activity can update.
                m_handler.ObtainMessage(MESSAGE_STATE_CHANGE, state, -1).SendToTarget();
            }
            catch
            {
                m_BTPort.WriteLogFile("BluetoothManager (SetState) ERROR");
            }
        }

        // Get the current connection state.
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        public int GetState()
        {
            return m_state;
        }

        // Start listening for incoming connections.
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        public void Init()
        {
            // Cancel any thread attempting to make a connection
            if (connectThread != null)
            {
                connectThread.Cancel();
                connectThread = null;
            }

            // Cancel any thread currently running a connection
            if (connectedThread != null)
            {
                connectedThread.Cancel();
                connectedThread = null;
            }

            // Start the thread to listen on a BluetoothServerSocket
            if (acceptThread == null)
            {
                // An existing accept thread is kept, so calling Init again while already listening
                // does not open a second server socket.
                acceptThread = new BluetoothManager.AcceptThread(this);
                acceptThread.Start();
            }

            // LISTEN is reported even when AcceptThread could not create its server socket,
            // because in that case its Run returns at once.
            SetState(STATE_LISTEN);
        }

        // Stop all connection threads
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        public void Close()
        {
            m_BTPort.WriteLogFile("BluetoothManager: Close");

            // Cancel any thread currently running a connection
            if (connectedThread != null)
            {
                connectedThread.Cancel();
                connectedThread = null;
            }

            // Cancel any thread attempting to make a connection
            if (connectThread != null)
            {
                connectThread.Cancel();
                connectThread = null;
            }

            // Cancel the accept thread because we only want to connect to one device
            if (acceptThread != null)
            {
                acceptThread.Cancel();
                acceptThread = null;
            }

            // Cancelling closes each thread's socket, which makes a blocked Accept, Connect or
            // Read in that thread throw. The threads then leave their loops by themselves rather
            // than being joined here.
            SetState(STATE_NONE);
        }

        // Connect to a BT device
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        public bool Open(string address)
        {
            // Returns true only when a ConnectThread was created with a socket and started. The
            // connection itself completes later on that thread.
            bool Open = false;
            m_Address = address;

            // Get the BluetoothDevice object
            try
            {
                // GetRemoteDevice throws on a malformed address, which lands in the catch below
                // and makes Open return false.
                BluetoothDevice device = m_BTadapter.GetRemoteDevice(address);

                // Attempt to connect to the device
                if (device != null)
                {
                    // Cancel any thread attempting to make a connection
                    switch (m_state)
                    {
                        // The previous ConnectThread is cancelled only in the CONNECTING state. In
                        // any other state, a connectThread reference left behind is overwritten
                        // below.
                        case STATE_CONNECTING:
                            if (connectThread != null)
                            {
                                connectThread.Cancel();
                                connectThread = null;
                            }
                            break;
                    }

                    // Cancel any thread currently running a connection
                    if (connectedThread != null)
                    {
                        connectedThread.Cancel();
                        connectedThread = null;
                    }

                    // Start the thread to connect with the given device
                    connectThread = new BluetoothManager.ConnectThread(device, this);
                    // If no RFCOMM socket could be created, the thread is not started, the state
                    // stays unchanged and Open returns false.
                    if (connectThread.SocketAvailable)
                    {
                        connectThread.Start();
                        SetState(STATE_CONNECTING);
                        Open = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception is both logged through the port and shown to the user, and the
                // method still returns false.
                m_BTPort.WriteLogFile("BluetoothManager (Open) ERROR: " + ex.Message);
                Messages.MessageError(m_context, "Bluetooth Open Error" + Core.Common.CRCR + ex.Message);
            }


            return Open;
        }


        // Start the ConnectedThread to begin managing a Bluetooth connection
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        protected void Connected(BluetoothSocket socket, BluetoothDevice device)
        {
            // Cancel the thread that completed the connection
            if (connectThread != null)
            {
                // ConnectThread.Run clears connectThread before it calls here, so this cancel does
                // not close the socket being handed over. When the socket comes from AcceptThread
                // instead, any outgoing attempt still in progress is closed.
                connectThread.Cancel();
                connectThread = null;
            }

            // Cancel any thread currently running a connection
            if (connectedThread != null)
            {
                connectedThread.Cancel();
                connectedThread = null;
            }

            // Cancel the accept thread because we only want to connect to one device
            if (acceptThread != null)
            {
                // When called from AcceptThread.Run, this closes that thread's server socket. The
                // accepted socket is separate and stays open, and the CONNECTED state set below
                // ends the accept loop.
                acceptThread.Cancel();
                acceptThread = null;
            }

            // Start the thread to manage the connection and perform transmissions
            connectedThread = new BluetoothManager.ConnectedThread(socket, this, m_BTPort);
            connectedThread.Start();

            // Send the name of the connected device back to the UI Activity
            Message msg = m_handler.ObtainMessage(MESSAGE_DEVICE_NAME);
            Bundle bundle = new Bundle();
            bundle.PutString(BUNDLE_DEVICE_NAME, device.Name);
            msg.Data = bundle;
            m_handler.SendMessage(msg);

            SetState(STATE_CONNECTED);

            // A connection that completes ends any reconnect in progress, so a later loss can call
            // DoOnConnectionLost again.
            m_bIsReconnecting = false;
            m_bAbortReconnect = false;            
        }

        // Indicate that the connection attempt failed and notify the UI Activity.
        private void ConnectionFailed()
        {
            // Called only from ConnectThread.Run, which follows it with Init to resume listening.
            try
            {
                // Send a failure message back to the Activity
                SetState(STATE_LISTEN);

                Message msg = m_handler.ObtainMessage(MESSAGE_TOAST);
                Bundle bundle = new Bundle();
                bundle.PutString(BUNDLE_MESSAGE, "Unable to connect device");
                msg.Data = bundle;
                m_handler.SendMessage(msg);
            }
            catch
            {
                m_BTPort.WriteLogFile("BluetoothManager (ConnectionFailed) ERROR");
            }
        }

        // Indicate that the connection was lost and notify the UI Activity.
        private void SendMessageConnectionLost()
        {
            // Posts a toast message under the same bundle key as ConnectionFailed. Any failure is
            // ignored without logging.
            try
            {
                // Send a failure message back to the Activity
                Message msg = m_handler.ObtainMessage(MESSAGE_TOAST);
                Bundle bundle = new Bundle();
                bundle.PutString(BUNDLE_MESSAGE, "Device connection was lost");
                msg.Data = bundle;
                m_handler.SendMessage(msg);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called by ConnectedThread.Run when a read fails. Its argument is true unless that thread
        /// had been cancelled or never obtained its streams.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        public void ConnectionLost(bool reconnecting)
        {
            try
            {
                m_BTPort.WriteLogFile("Bluetooth: ConnectionLost");

                // Reconnection needs both the caller's flag and the port's AutoReconnect setting.
                // Otherwise the else branch closes the port.
                if (reconnecting && m_BTPort.AutoReconnect)
                {
                    SetState(STATE_LISTEN);
                    m_BTPort.WriteLogFile("Bluetooth: Reconnecting...");

                    // Start the service over to restart listening mode
                    Close();

                    // Close has just set the state to NONE, so the handler sees LISTEN followed by
                    // NONE. The flag keeps repeated losses during one reconnect attempt from
                    // calling DoOnConnectionLost again.
                    if (!m_bIsReconnecting)
                    {
                        m_bIsReconnecting = true;
                        m_BTPort.DoOnConnectionLost();
                    }
                }
                else
                {
                    // Without a reconnect, the port itself is closed and LISTEN is reported,
                    // although no accept thread is started here.
                    m_BTPort.Close();
                    SetState(STATE_LISTEN);
                }
            }
            catch (System.IO.IOException ex)
            {
                m_BTPort.WriteLogFile("BluetoothManager (ConnectionLost) ERROR:" + ex.Message);
            }
        }

        // Write to the ConnectedThread in an unsynchronized manner
        public void WriteData(byte[] @out)
        {
            // lock(this) takes the same monitor as the Synchronized methods, so the state check
            // and the thread snapshot cannot interleave with Close or Connected. The write runs
            // outside the lock so that a blocking socket write does not hold up state changes.
            // When not connected, the data is dropped without notice.
            BluetoothManager.ConnectedThread r;                        
            // Synchronize a copy of the ConnectedThread
            lock (this)
            {
                if (m_state != STATE_CONNECTED)
                    return;
                r = connectedThread;
            }
            
            // Perform the write unsynchronized
            r.Write(@out);
        }

        // Write to the ConnectedThread in an unsynchronized manner
        public void WriteDataAndWait(byte[] @out)
        {
            // Uses the same snapshot pattern as WriteData, but the ConnectedThread only starts an
            // asynchronous write and returns. If an earlier asynchronous write is still pending,
            // this buffer is dropped.
            BluetoothManager.ConnectedThread r;
            
            // Synchronize a copy of the ConnectedThread
            lock (this)
            {
                if (m_state != STATE_CONNECTED)
                    return;
                r = connectedThread;
            }
            
            // Perform the write unsynchronized
            r.WriteAndWait(@out);
        }
        #endregion

        

        private void LoadSettings(out bool firstTime, out bool insecureMode)
        {
            // Both keys default to true, so before anything is saved, callers see first use with
            // insecure mode.
            ISharedPreferences prefs = m_context.GetSharedPreferences("BTSettings", FileCreationMode.Private);
            firstTime = prefs.GetBoolean("FirstTime", true);
            insecureMode = prefs.GetBoolean("InsecureMode", true);
        }

        private void SaveSettings(bool insecureMode)
        {
            // FirstTime is always stored as false, so after the first save only the stored
            // insecure flag is used. Commit writes synchronously.
            ISharedPreferences prefs = m_context.GetSharedPreferences("BTSettings", FileCreationMode.Private);
            ISharedPreferencesEditor editor = prefs.Edit();
            editor.PutBoolean("FirstTime", false);
            editor.PutBoolean("InsecureMode", insecureMode);
            editor.Commit();
        }

        public static BluetoothDevice[] PairedDevices
        {
            get {
                // Copies the adapter's bonded devices into a new array, which is empty when
                // nothing is paired. DefaultAdapter is null on a device without Bluetooth.
                BluetoothDevice[] obj = new BluetoothDevice[BluetoothAdapter.DefaultAdapter.BondedDevices.Count];
                BluetoothAdapter.DefaultAdapter.BondedDevices.CopyTo(obj, 0);
                return obj;
            }
        }

        public string DeviceName
        {
            get
            {
                // Returns an empty string whenever m_ConnectedDevice is null.
                if (m_ConnectedDevice != null)
                    return m_ConnectedDevice.Name;
                else
                    return "";

            }
        }

        #region private classes


        /// <summary>
        /// Blocks in Accept on an RFCOMM server socket published under SDP_NAME and MY_UUID. Each
        /// accepted socket is handed to Connected while the manager is listening or connecting.
        /// </summary>
        private class AcceptThread : Thread
        {
            // The local server socket
            private BluetoothServerSocket m_ServerSocket;
            private BluetoothManager m_BTManager;

            public AcceptThread(BluetoothManager service)
            {
                m_BTManager = service;

                // Create a new listening server socket
                BluetoothServerSocket serverSocket = null;

                // Listener connection
                try
                {
                    // GetListenRfcomm catches its own exceptions, so a failed listen leaves
                    // serverSocket null rather than reaching this catch.
                    serverSocket = GetListenUsingRfComm(SDP_NAME, MY_UUID);
                }
                catch (IOException ex)
                {
                    m_BTManager.m_BTPort.WriteLogFile("AcceptThread ERROR: " + ex.Message);
                    Log.Error(TAG, "listen() failed", ex);
                }

                m_ServerSocket = serverSocket;
            }

            public override void Run()
            {
                Name = "AcceptThread";

                BluetoothSocket socket = null;

                // Listen to the server socket if we're not connected
                if (m_ServerSocket == null ||m_BTManager==null )
                    return;

                // m_state is read without the manager's lock. The loop ends once Connected has set
                // CONNECTED, or on the first Accept failure.
                while (m_BTManager.m_state != STATE_CONNECTED)
                {
                    try
                    {
                        // This is a blocking call and will only return on a
                        // successful connection or an exception
                        socket = m_ServerSocket.Accept();
                    }
                    catch (IOException ex)
                    {

                        m_BTManager.m_BTPort.WriteLogFile("AcceptThread (Run) ERROR: " + ex.Message);
                        Log.Error(TAG, "accept() failed", ex);
                        // Cancel closes the server socket, which makes Accept throw, so this break
                        // is the usual way the thread stops.
                        break;
                    }

                    // If a connection was accepted
                    if (socket != null)
                    {
                        // This locks the AcceptThread object, not the manager. Connected takes the
                        // manager's own lock.
                        lock (this)
                        {
                            switch (m_BTManager.m_state)
                            {
                                case STATE_LISTEN:
                                case STATE_CONNECTING:
                                    // Situation normal. Start the connected thread.
                                    m_BTManager.Connected(socket, socket.RemoteDevice);
                                    break;
                                // A socket accepted while idle or already connected is closed at
                                // once, so only one link is ever kept.
                                case STATE_NONE:
                                case STATE_CONNECTED:
                                    // Either not ready or already connected. Terminate new socket.
                                    try
                                    {
                                        socket.Close();
                                    }
                                    catch (IOException ex)
                                    {
                                        m_BTManager.m_BTPort.WriteLogFile("AcceptThread (Run) ERROR: " + ex.Message);
                                        Log.Error(TAG, "Could not close unwanted socket", ex);
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            public void Cancel()
            {
                // Closing the server socket is also what unblocks Accept in Run.
                if (m_ServerSocket != null)
                {
                    try
                    {
                        m_ServerSocket.Close();
                    }
                    catch (IOException ex)
                    {
                        m_BTManager.m_BTPort.WriteLogFile("AcceptThread (Cancel) ERROR: " + ex.Message);
                        Log.Error(TAG, "close() of server failed", ex);
                    }
                }
            }

            /// <summary>
            /// Any exception, not only IOException, becomes error=true with a null socket, so
            /// callers check both.
            /// </summary>
            private BluetoothServerSocket GetListenRfcomm(bool insecureMode, string sdpName, UUID uuid, out bool error)
            {
                BluetoothServerSocket sock = null;
                error = false;
                if (insecureMode)
                {
                    try
                    {
                        sock = m_BTManager.m_BTadapter.ListenUsingInsecureRfcommWithServiceRecord(sdpName, uuid);
                        error = false;

                    }
                    catch
                    {
                        error = true;
                        sock = null;
                    }
                }
                else
                {
                    try
                    {
                        sock = m_BTManager.m_BTadapter.ListenUsingRfcommWithServiceRecord(sdpName, uuid);
                        error = false;

                    }
                    catch
                    {
                        error = true;
                        sock = null;
                    }

                }

                return sock;
            }

            /// <summary>
            /// On first use it tries insecure and then secure listening, but unlike the client side
            /// it saves nothing. Afterwards it uses only the stored mode: for example, with
            /// FirstTime=false and InsecureMode=false it opens a secure listener with no fallback.
            /// </summary>
            private BluetoothServerSocket GetListenUsingRfComm(string sdpName, UUID uuid)
            {
                bool error = false;

                BluetoothServerSocket sock = null;
                bool firstTime = false;
                bool insecureMode = true;

                m_BTManager.LoadSettings(out firstTime, out insecureMode);
                if (firstTime)
                {
                    sock = GetListenRfcomm(true, sdpName, uuid, out error);
                    if (error || (sock == null))
                    {
                        error = false;
                        sock = GetListenRfcomm(false, sdpName, uuid, out error);
                    }
                }
                else
                {
                    sock = GetListenRfcomm(insecureMode, sdpName, uuid, out error);
                }



                return sock;
            }

        }

        /// <summary>
        /// Performs one outgoing connection attempt on its own thread. On success it hands the
        /// socket to Connected; on failure it reports the error and returns the manager to
        /// listening.
        /// </summary>
        protected class ConnectThread : Thread
        {


            private BluetoothSocket m_Socket;
            private BluetoothDevice m_Device;
            private BluetoothManager m_BTManager;
            /// <summary>
            /// Becomes true only once a socket has connected. It stays false when m_BTPort is null
            /// or when every channel attempt fails.
            /// </summary>
            private bool bContine;

            public ConnectThread(BluetoothDevice device, BluetoothManager service)
            {
                m_Device = device;
                m_BTManager = service;

                // Get a BluetoothSocket for a connection with the given BluetoothDevice
                BluetoothSocket socket = null;

                // Create connection
                try
                {
                    // The socket is only created here. Connect happens later in Run, off the
                    // caller's thread.
                    socket = GetCreateRfcommSocket(device, MY_UUID);
                }
                catch (IOException ex)
                {
                    m_BTManager.m_BTPort.WriteLogFile("ConnectThread ERROR: " + ex.Message);
                    Log.Error(TAG, "create() failed", ex);
                }

                m_Socket = socket;
            }

            /// <summary>
            /// Open checks this and does not start the thread when creation failed.
            /// </summary>
            public bool SocketAvailable
            {
                get { return (m_Socket != null); }
            }

            public override void Run()
            {
                Log.Info(TAG, "BEGIN mConnectThread");
                Name = "ConnectThread";

                bContine = false;

                // Has socket ?
                if (m_Socket != null)
                {
                    // Always cancel discovery because it will slow down a connection
                    try
                    {
                        if (m_BTManager != null)
                            m_BTManager.m_BTadapter.CancelDiscovery();

                        if (m_BTManager != null)
                            if (m_BTManager.m_BTPort != null)
                                if (m_BTManager.m_BTPort.UseNextChannel)
                                {
                                    // An SdkInt above 23 means API level 24 or later. Those
                                    // versions scan channels from 30 down to 0, while older ones
                                    // scan from 0 up to 29.
                                    if ((int)Android.OS.Build.VERSION.SdkInt > 23)
                                        bContine = SetNextChannel_Android7();
                                    else
                                        bContine = SetNextChannel();
                                }
                                else
                                {
                                    // Without channel scanning, the socket created from the
                                    // service record by the constructor is connected directly.
                                    // Connect blocks until it succeeds or throws.
                                    m_Socket.Connect();
                                    bContine = true;

                                }
                    }
                    catch (IOException connectException)
                    {
                        // Unable to connect; close the socket and get out

                        // Send a failure message back to the Activity
                        if (m_BTManager != null)
                        {
                            m_BTManager.ConnectionFailed();
                            // That exact text in the exception message inverts the stored
                            // InsecureMode (and marks FirstTime false), so the socket for the next
                            // Open is created in the other mode.
                            if (connectException.Message.IndexOf("[JSR82] connect: Connection is not created") >= 0)
                            {
                                bool firstTime = false;
                                bool insecureMode = true;

                                m_BTManager.LoadSettings(out firstTime, out insecureMode);
                                m_BTManager.SaveSettings(!insecureMode);

                            }
                            try
                            {
                                Log.Error(TAG, "closing socket during connection failure", connectException);
                                m_Socket.Close();
                                
                            }
                            catch (IOException ex)
                            {
                                m_BTManager.m_BTPort.WriteLogFile("ConnectThread (Run) ERROR: " + ex.Message);
                                Log.Error(TAG, "unable to close() socket during connection failure", ex);
                            }

                            // Init cancels the manager's connectThread, which is still this
                            // thread, so this socket is closed a second time before the accept
                            // thread restarts.
                            m_BTManager.Init();
                        }

                        return;
                    }

                    // No channel or socket connected: report the failure and return to listening
                    if (!bContine)
                    {
                        // Reached when scanning found no channel or m_BTPort was null. Here the
                        // failure shows as a false flag rather than as an exception.
                        try
                        {
                            m_Socket.Close();
                        }
                        catch (IOException ex)
                        {
                            Log.Error(TAG, "unable to close() socket during connection failure", ex);
                        }

                        if (m_BTManager != null)
                        {
                            m_BTManager.ConnectionFailed();
                            m_BTManager.Init();
                        }

                        return;
                    }

                    // Reset the ConnectThread because we're done
                    lock (this)
                    {
                        if (m_BTManager != null)
                            m_BTManager.connectThread = null;
                    }

                    // Start the connected thread
                    if (m_BTManager != null)
                        m_BTManager.Connected(m_Socket, m_Device);
                }
            }


            /// <summary>
            /// Tries channels 0 to 29 in order and stops at the first that connects. It returns
            /// false after 30 failures.
            /// </summary>
            private bool SetNextChannel()
            {

                bool Next = false;

                for (int i = 0; i < 30; i++)
                {
                    Next = ChangeBTChannel(i);
                    if (Next)
                        break;
                }

                return Next;
            }

            /// <summary>
            /// Tries 31 channels, from 30 down to 0. For example, if only channel 3 accepts, 27
            /// attempts fail and the 28th connects.
            /// </summary>
            private bool SetNextChannel_Android7()
            {
                bool Next = false;

                for (int i = 30; i >= 0; i--)
                {
                    Next = ChangeBTChannel(i);
                    if (Next)
                        break;
                }

                return Next;
            }


            /// <summary>
            /// Looks up createInsecureRfcommSocket(int) on BluetoothDevice through Java reflection
            /// and calls it with the channel. It then connects the returned socket. Any exception,
            /// from the lookup, the invoke or Connect, yields false.
            /// </summary>
            private bool ChangeBTChannel(int channel)
            {
                bool bNoError;
                bNoError = false;
                if (m_Socket != null)
                {
                    try
                    {
                        Class deviceClass = Class.ForName("android.bluetooth.BluetoothDevice");
                        Method m = deviceClass.GetMethod("createInsecureRfcommSocket", new Class[] { Java.Lang.Integer.Type });

                        // m_Socket is replaced on every attempt. Cancel, the failure path and
                        // Connected act on the socket from the latest attempt.
                        m_Socket = (BluetoothSocket)m.Invoke(m_Device, new Java.Lang.Integer(channel));
                        m_Socket.Connect();
                        bNoError = true;
                    }
                    catch (System.Exception)
                    {
                        bNoError = false;
                    }
                }

                return bNoError;
            }

            /// <summary>
            /// A Connect blocked in Run then throws. In direct mode, Run enters its failure branch;
            /// during channel scanning, the current attempt simply counts as failed.
            /// </summary>
            public void Cancel()
            {
                if (m_Socket != null)
                {
                    try
                    {
                        m_Socket.Close();
                    }
                    catch (IOException ex)
                    {
                        m_BTManager.m_BTPort.WriteLogFile("ConnectThread (Cancel) ERROR: " + ex.Message);
                        Log.Error(TAG, "close() of connect socket failed", ex);
                    }
                }
            }

            /// <summary>
            /// Mirrors GetListenRfcomm on the client side: any exception gives error=true and a
            /// null socket.
            /// </summary>
            private BluetoothSocket GetRfcommSocket(bool insecureMode, BluetoothDevice device, UUID uuid, out bool error)
            {

                BluetoothSocket sock = null;
                error = false;
                if (insecureMode)
                {
                    try
                    {
                        sock = device.CreateInsecureRfcommSocketToServiceRecord(uuid);
                        error = false;

                    }
                    catch
                    {
                        error = true;
                        sock = null;
                    }
                }
                else
                {
                    try
                    {
                        sock = device.CreateRfcommSocketToServiceRecord(uuid);
                        error = false;

                    }
                    catch
                    {
                        error = true;
                        sock = null;
                    }

                }

                return sock;

            }


            /// <summary>
            /// On first use it tries insecure first and secure as a fallback, then saves whichever
            /// mode produced a socket, which also clears FirstTime. For example, if insecure
            /// creation throws and secure succeeds, InsecureMode=false is stored and later calls go
            /// straight to secure. If both fail, nothing is saved and the next attempt counts as
            /// first use again.
            /// </summary>
            private BluetoothSocket GetCreateRfcommSocket(BluetoothDevice device, UUID uuid)
            {

                bool error = false;

                BluetoothSocket sock = null;
                bool firstTime = false;
                bool insecureMode = true;

                m_BTManager.LoadSettings(out firstTime, out insecureMode);

                if (firstTime)
                {
                    insecureMode = true;
                    // Try the insecure mode first, then the secure one
                    sock = GetRfcommSocket(true, device, uuid, out error);

                    if (error || (sock == null))
                    {
                        error = false;
                        sock = GetRfcommSocket(false, device, uuid, out error);
                        if (!error && (sock != null))
                        {
                            insecureMode = false;
                        }
                    }

                    if (!error && (sock != null))
                        m_BTManager.SaveSettings(insecureMode);
                }
                else
                {
                    error = false;
                    sock = GetRfcommSocket(insecureMode, device, uuid, out error);
                }


                return sock;
            }




        }

        /// <summary>
        /// Owns the connected socket. It loops on blocking reads and passes each chunk to the port,
        /// and it carries synchronous and asynchronous writes for the manager.
        /// </summary>
        private class ConnectedThread : Thread
        {

            private BluetoothSocket m_Socket;
            private System.IO.Stream m_InStream; 
            private System.IO.Stream m_OutStream; 
            /// <summary>
            /// A single buffer is reused for every read, so each chunk is valid only for the byte
            /// count passed with it.
            /// </summary>
            private byte[] buffer = new byte[(int)1024];
            private BluetoothManager m_BTManager;
            private Bluetooth m_BTPort;
            private bool bBeginWrite;
            private bool m_Run;
            /// <summary>
            /// Stays true until both streams are obtained and is set again by Cancel. Run reports
            /// its inverse to ConnectionLost as the reconnect flag.
            /// </summary>
            private bool m_Close = true;

            public ConnectedThread(BluetoothSocket socket, BluetoothManager service, Bluetooth port)
            {
                Log.Debug(TAG, "create ConnectedThread: ");
                m_Socket = socket;
                m_BTManager = service;
                System.IO.Stream tmpIn = null;
                System.IO.Stream tmpOut = null;

                m_Close = true;


                m_BTPort = port;

                // Get the BluetoothSocket input and output streams
                try
                {
                    tmpIn = socket.InputStream;
                    tmpOut = socket.OutputStream;
                    m_Run = true;
                    // m_Run is set only when both streams were obtained. Otherwise Run exits at
                    // once without reading.
                    m_Close = false;
                }
                catch (IOException ex)
                {
                    m_BTPort.WriteLogFile("ConnectedThread ERROR: " + ex.Message);
                    Log.Error(TAG, "temp sockets not created", ex);
                }

                m_InStream = tmpIn;
                m_OutStream = tmpOut;
            }



            public override void Run()
            {
                Log.Info(TAG, "BEGIN mConnectedThread");

                // Keep listening to the InputStream while connected
                while (m_Run)
                {
                    try
                    {
                        // Blocks until data arrives and returns at most 1024 bytes per call.
                        int bytes = m_InStream.Read(buffer, 0, buffer.Length);

                        m_BTPort.ProcessDataReceived(buffer, bytes);
                    }
                    catch (System.IO.IOException ex)
                    {
                        m_BTPort.WriteLogFile("ConnectedThread (Run) ERROR: " + ex.Message);

                        // Start the service over to restart listening mode
                        m_Run = false;
                        // A read that fails after Cancel reports false, so the manager closes the
                        // port instead of reconnecting.
                        m_BTManager.ConnectionLost(!m_Close);
                        break;
                    }
                }
            }



            /// <summary>
            /// Writes the whole array synchronously on the caller's thread, then posts
            /// MESSAGE_WRITE with the same array as the message object.
            /// </summary>
            public void Write(byte[] buffer)
            {
                try
                {
                    m_OutStream.Write(buffer, 0, buffer.Length);

                    // Share the sent message back to the UI Activity
                    m_BTManager.m_handler.ObtainMessage(
                     MESSAGE_WRITE, -1, -1, buffer).SendToTarget();
                }
                catch (System.IO.IOException ex)
                {
                    m_BTPort.WriteLogFile("ConnectedThread (Write) ERROR: " + ex.Message);
                    Log.Error(TAG, "Exception during write", ex);
                }
            }

            /// <summary>
            /// Starts an asynchronous write and returns without waiting for it. While bBeginWrite
            /// is set, further buffers are skipped.
            /// </summary>
            public void WriteAndWait(byte[] buffer)
            {
                try
                {
                    if ((buffer != null) && (m_OutStream != null))
                    {
                        if (!bBeginWrite)
                        {
                            bBeginWrite = true;
                            // m_InStream is passed as the async state object, and writeCallback
                            // does not read it.
                            m_OutStream.BeginWrite(buffer, 0, buffer.Length, writeCallback, m_InStream);
                        }
                    }
                }
                catch (IOException ex)
                {
                    m_BTPort.WriteLogFile("ConnectedThread (WriteAndWait) ERROR: " + ex.Message);
                    Log.Error(TAG, "Exception during write", ex);
                }
            }

            /// <summary>
            /// Completes the pending asynchronous write and clears bBeginWrite so that the next
            /// WriteAndWait can start. If EndWrite throws, the exception is discarded and
            /// bBeginWrite stays set.
            /// </summary>
            private void writeCallback(IAsyncResult result)
            {
                if (m_OutStream != null)
                {
                    try
                    {
                        if (bBeginWrite)
                        {
                            m_OutStream.EndWrite(result);
                            bBeginWrite = false;
                        }
                    }
                    catch
                    {
                    }
                }
            }



            public void Cancel()
            {
                try
                {
                    // m_Close is set before the socket closes, so the read failure that the close
                    // causes is reported to ConnectionLost as a non-reconnecting loss.
                    m_Close = true;
                    m_Run = false;
                    if (m_Socket != null)
                        m_Socket.Close();
                }
                catch (IOException ex)
                {
                    m_BTPort.WriteLogFile("ConnectedThread (Cancel) ERROR: " + ex.Message);
                    Log.Error(TAG, "close() of connect socket failed", ex);
                }
            }
        }

        #endregion
    }
}
