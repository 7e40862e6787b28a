/*
 * Drives a hardware serial device. Open power-cycles the expansion 3.3 V rail through the system
 * device service, opens the device file at the given baud rate and starts a SerialReadThread. That
 * thread splits incoming bytes into CR LF terminated lines and hands each to ProcessDataReceived.
 * Writes go straight to the port output stream while connected, and Close stops the reader, closes
 * the port and switches the rail off. IsOpen needs both a live port object and the connected flag.
 */
using System.Linq;
using System.Text;

using Android.Content;
using Android.OS;
using Java.Util.Regex;
using Device.Service;

namespace MIRITIA.Communication
{
    public class SerialCOMPort : Serial
    {
        /// <summary>
        /// Each Open builds a new port and read thread, closing any old ones first; Close sets
        /// m_port to null.
        /// </summary>
        private Device.Utils.Serial.SerialPort m_port = null;
        private SerialReadThread m_SerialReadThread = null;
        private IDeviceService mDeviceService;

        private string m_portName = "";
        private int m_baudrate = 0;

        public SerialCOMPort(Context context) 
            : base(context)
        {
        }

        /// <summary>
        /// On timeout the port counts as disconnected and the reader thread is interrupted; its
        /// loop checks the interrupt flag before each byte.
        /// </summary>
        protected override void DoOnTimeOut()
        {
            base.DoOnTimeOut();
            m_bConnected = false;

            if (m_SerialReadThread != null)
                m_SerialReadThread.Interrupt();
        }

        /// <summary>
        /// Looks up the service by name once and caches the proxy for later calls.
        /// </summary>
        private IDeviceService getDeviceService()
        {
            if (mDeviceService == null)
            {
                mDeviceService = DeviceServiceStub.AsInterface(ServiceManager.GetService("DeviceService"));
            }
            return mDeviceService;
        }

        public override bool IsOpen
        {
            get
            {
                return m_port != null && m_bConnected;
            }
        }
        public override PortType Port
        {
            get
            {
                return PortType.Serial;
            }
        }
        public override bool Open(CommSettings comm)
        {
            return Open(comm.COMPort, comm.BaudRate);
        }

        public bool Open(string port, int baudrate)
        {
            m_portName = port;
            m_baudrate = baudrate;

            // Switches the rail off and back on with 600 ms pauses, so every Open power-cycles the
            // attached device before the port is opened.
            getDeviceService().SetExpansion3p3vPower(false);
            SystemClock.Sleep(600);
            getDeviceService().SetExpansion3p3vPower(true);
            SystemClock.Sleep(600);

            if (m_port == null)
            {
                m_port = new Device.Utils.Serial.SerialPort(new Java.IO.File(port), baudrate, 0);
                m_SerialReadThread = new SerialReadThread(this);
            }
            else
            {
                // Reopening stops the old reader and closes the old port before replacing both.
                m_SerialReadThread.Interrupt();
                m_SerialReadThread.Cancel();
                m_port.ClosePort();
                m_port = new Device.Utils.Serial.SerialPort(new Java.IO.File(port), baudrate, 0);
                m_SerialReadThread = new SerialReadThread(this);
            }
            m_SerialReadThread.Start();

            // Waits 500 ms after starting the reader, then reports success; this method returns
            // true unless a call above throws.
            SystemClock.Sleep(500);
            m_bConnected = true;
            return true;
        }

        public override void Close()
        {
            if (m_port != null)
            {
                // Clearing the flag first makes Write and WriteData drop data during shutdown.
                m_bConnected = false;
                m_SerialReadThread.Interrupt();
                m_SerialReadThread = null;

                m_port.InputStream.Close();
                m_port.Close();

                // With m_port null, InputStream returns null, which makes the read loop break if
                // it is still running.
                m_port = null;

                getDeviceService().SetExpansion3p3vPower(false);
                SystemClock.Sleep(600);
            }
        }

        public void Write(string data)
        {                       
            // ASCII encoding turns any non-ASCII character into '?'.
            byte[] ASCIIStrBytes = System.Text.Encoding.ASCII.GetBytes(data);
            Write(ASCIIStrBytes);
        }

        public void Write(byte[] data)
        {
            // Data written while not connected is dropped without error.
            if (m_bConnected)
            {
                m_port.OutputStream.Write(data, 0, data.Length);
                SendOutCallback();
            }
        }

        public override void WriteData(byte[] sendData, bool bWaitResponse)
        {
            if (m_bConnected)
            {                
                m_port.OutputStream.Write(sendData, 0, sendData.Length);
                SendOutCallback();
            }
        }

        public System.IO.Stream InputStream
        {
            get
            {
                if (m_port != null)
                    return m_port.InputStream;
                else
                    return null;
            }
        }
    }

    /// <summary>
    /// Reads one byte at a time, appends it to a text buffer and pulls out every complete line it
    /// can find.
    /// </summary>
    public class SerialReadThread : Java.Lang.Thread
    {
        private SerialCOMPort m_port;
        private Java.Lang.StringBuilder receiveBuffer;
        private Java.Util.Regex.Pattern pattern;

        public SerialReadThread(SerialCOMPort port)
        {
            m_port = port;
            receiveBuffer = new Java.Lang.StringBuilder();
            // Matches one or more characters followed by CR LF; since '.' does not match line
            // terminators, a match is one line with its ending.
            pattern = Pattern.Compile(@"(.+)\r\n");
        }

        public override void Run()
        {
            if (m_port.InputStream != null)
            {
                while (!this.IsInterrupted)
                {
                    try
                    {
                        if (m_port.InputStream == null)
                        {
                            break;
                        }
                        else
                        {
                            int b = m_port.InputStream.ReadByte();                            
                            // ReadByte returns -1 at end of stream; both that and zero bytes are
                            // skipped without touching the buffer.
                            if (b > 0)
                            {
                                receiveBuffer.Append((char)b);

                                bool bFind = true;
                                do
                                {
                                    string cppString = receiveBuffer.ToString();
                                    Java.Util.Regex.Matcher matcher = pattern.Matcher(cppString);

                                    if (matcher.Find() && matcher.GroupCount() == 1)
                                    {
                                        string strData = matcher.Group(0);   // ASCII character with cr and lf at the end

                                        byte[] ASCIIStrBytes = System.Text.Encoding.ASCII.GetBytes(strData);            // ASCII only characters
                                        m_port.ProcessDataReceived(ASCIIStrBytes, ASCIIStrBytes.Length);

                                        // Example: buffer AB CR LF C matches AB CR LF, which is
                                        // sent and then deleted, leaving C; the loop tries again
                                        // and stops once no full line remains.
                                        receiveBuffer.Delete(matcher.Start(0), matcher.End(0));
                                    }
                                    else
                                        bFind = false;

                                } while (bFind);
                            }
                        }
                    }
                    catch
                    {
                        // Any read error ends the thread, for instance after Close shuts the input
                        // stream.
                        break;
                    }
                }
            }
        }

        public void Cancel()
        {
        }

    }
}
