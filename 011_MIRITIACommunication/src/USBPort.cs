/*
 * Talks to a USB serial adapter through the UsbSerial driver library. The constructor registers a
 * broadcast receiver and asks the user for permission on the first detected device. Open later
 * uses that device's first port, applies baud rate, parity, data and stop bits, and feeds received
 * bytes into ProcessDataReceived. For Usb_Bluetooth the adapter is then told over AT commands to
 * connect to a Bluetooth address, and Close hangs that link up before closing. Errors in Open,
 * Close and WriteData are logged instead of thrown.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Hardware.Usb;
using Android.OS;

using Hoho.Android.UsbSerial.Driver;
using Hoho.Android.UsbSerial.Util;

namespace MIRITIA.Communication
{
    public class USBPort : Serial
    {   
        private CommSettings m_CommSettings;

        private UsbReciever usbReciever;
        private UsbManager usbManager;
        private IUsbSerialPort port;
        private SerialInputOutputManager serialIoManager;

        /// <summary>
        /// Static, so all instances share one action string; each constructor sets it to the
        /// package name.
        /// </summary>
        private static string ACTION_USB_PERMISSION = "";

        public USBPort(Context context)
            : base(context)
        {
            g = context;
            ACTION_USB_PERMISSION = context.PackageName;
            usbManager = context.GetSystemService(Context.UsbService) as UsbManager;

            //Register ACTION_USB_PERMISSION
            usbReciever = new UsbReciever(this);
            var filter = new IntentFilter(ACTION_USB_PERMISSION);
            // The receiver listens for the permission result broadcast that is sent through the
            // PendingIntent below.
            g.RegisterReceiver(usbReciever, filter);
            IList<IUsbSerialDriver> drivers = UsbSerialProber.DefaultProber.FindAllDrivers(usbManager);
            if (drivers.Count > 0)
            {
                // Only the first driver found is used, here and in Open.
                IUsbSerialDriver driver = drivers[0];
                var intent = PendingIntent.GetBroadcast(g, 0, new Intent(ACTION_USB_PERMISSION), 0);
                usbManager.RequestPermission(driver.Device, intent);
                usbManager.HasPermission(driver.Device);
            }
        }

        public override bool IsOpen
        {
            get
            {
                return Connected;
            }
        }
        public override PortType Port
        {
            get
            {
                // Reports the port type from the settings last passed to Open.
                return m_CommSettings.PortType;
            }
        }

        public static bool AllowUSBConnection
        {
            get
            {
                return Build.VERSION.SdkInt >= BuildVersionCodes.HoneycombMr1;  // Android 3.1
            }
        }

        public override bool Open(CommSettings comm)
        {
            m_CommSettings = comm;
            // Open returns false when no driver is found, the port is missing or permission has
            // not been granted yet, so it can fail until the user has accepted the permission
            // prompt.
            IList<IUsbSerialDriver> drivers = UsbSerialProber.DefaultProber.FindAllDrivers(usbManager);
            if (drivers.Count > 0)
            {
                IUsbSerialDriver driver = drivers[0];
                port = driver.Ports[0];

                if (port != null)
                {
                    var permission = usbManager.HasPermission(driver.Device);
                    if (permission)
                    {
                        try
                        {
                            serialIoManager = new SerialInputOutputManager(port);

                            serialIoManager.BaudRate = comm.BaudRate;
                            // Parity 1 maps to even, 2 to odd and any other value to none; stop
                            // bits 2 map to two and anything else to one.
                            if (comm.Parity == 1)
                                serialIoManager.Parity = Parity.Even;
                            else if (comm.Parity == 2)
                                serialIoManager.Parity = Parity.Odd;
                            else
                                serialIoManager.Parity = Parity.None;
                            serialIoManager.DataBits = comm.DataBits;
                            if (comm.StopBits == 2)
                                serialIoManager.StopBits = StopBits.Two;
                            else
                                serialIoManager.StopBits = StopBits.One;

                            // Close detaches this handler again, so each successful Open adds
                            // exactly one.
                            serialIoManager.DataReceived += SerialIoManager_DataReceived;
                            serialIoManager.Open(usbManager, 4096);

                            // Colons are removed from the address before it goes into the ATD
                            // command, so AA:BB becomes AABB.
                            if (m_CommSettings.PortType == PortType.Usb_Bluetooth)
                                m_bConnected = BondDevice(comm.BTAddress.Replace(":", ""));
                            else
                                m_bConnected = true;

                            WriteLogFile("USBPort opened : " + m_bConnected.ToString());

                            return m_bConnected;
                        }
                        catch (Exception ex)
                        {
                            WriteLogFile("USBPort opened ERROR: " + ex.Message);

                            return false;
                        }
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Closes, then reopens with the settings stored by the last Open; any exception yields
        /// false.
        /// </summary>
        public override bool Reconnect()
        {
            try
            {
                Close();
                return Open(m_CommSettings);
            }
            catch
            {
                return false;
            }
        }

        private bool BondDevice(string BTAddress)
        {
            // Sends Hayes-style commands: +++ to enter command mode, AT, ATH to hang up and ATD
            // with the address to dial. It pauses 600 ms after each of the first three and 2000 ms
            // after the last, so the call blocks for about 3.8 s. The result is always true,
            // whatever the adapter answers.
            SetTimeoutTemporary(10);
            SendCommand("+++" + MIRITIA.Core.Common.CR);
            System.Threading.Thread.Sleep(600);
            SendCommand("AT" + MIRITIA.Core.Common.CR);
            System.Threading.Thread.Sleep(600);
            SendCommand("ATH" + MIRITIA.Core.Common.CR);
            System.Threading.Thread.Sleep(600);
            SendCommand("ATD" + BTAddress + MIRITIA.Core.Common.CR);
            System.Threading.Thread.Sleep(2000);
            ResetTimeout();

            return true;
        }

        private void UnbondDevice()
        {
            // Escapes to command mode twice around AT, then sends ATH to hang up, blocking for
            // about 2.4 s.
            SetTimeoutTemporary(10);
            SendCommand("+++" + MIRITIA.Core.Common.CR);
            System.Threading.Thread.Sleep(600);
            SendCommand("AT" + MIRITIA.Core.Common.CR);
            System.Threading.Thread.Sleep(600);
            SendCommand("+++" + MIRITIA.Core.Common.CR);
            System.Threading.Thread.Sleep(600);
            SendCommand("ATH" + MIRITIA.Core.Common.CR);
            System.Threading.Thread.Sleep(600);
            ResetTimeout();
        }

        private void SerialIoManager_DataReceived(object sender, SerialDataReceivedArgs e)
        {
            ProcessDataReceived(e.Data, e.Data.Length);
        }

        public override void Close()
        {
            try
            {
                // Nothing is torn down unless the manager is open, but the connected flag is
                // always cleared.
                if (serialIoManager != null && serialIoManager.IsOpen)
                {
                    // The hang-up commands must go out before the manager is closed, while the
                    // link can still carry them.
                    if (m_CommSettings.PortType == PortType.Usb_Bluetooth)
                        UnbondDevice();

                    serialIoManager.DataReceived -= SerialIoManager_DataReceived;
                    serialIoManager.Close();
                    serialIoManager.Dispose();
                    port = null;

                    serialIoManager = null;
                }
                m_bConnected = false;

                WriteLogFile("USBPort Closed");
            }
            catch (Exception ex)
            {
                WriteLogFile("USBPort opened ERROR: " + ex.Message);
            }
        }

        public override void WriteData(byte[] sendData, bool bWaitResponse)
        {
            if (port != null)
            {
                try
                {
                    // Writes go directly to the port rather than through the I/O manager; failures
                    // are only logged.
                    port.Write(sendData, sendData.Length);
                    SendOutCallback();
                }
                catch(Exception ex)
                {
                    WriteLogFile("USBPort write ERROR: " + ex.Message);
                }
            }
        }

        internal class UsbReciever : BroadcastReceiver
        {
            private USBPort m_port;

            public UsbReciever(USBPort port)
            {
                m_port = port;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                var action = intent.Action;
                if (USBPort.ACTION_USB_PERMISSION.Equals(action))
                {
                    lock (this)
                    {
                        UsbDevice usbDevice = (UsbDevice)intent.GetParcelableExtra(UsbManager.ExtraDevice);
                        if (intent.GetBooleanExtra(UsbManager.ExtraPermissionGranted, false))
                        {
                        }
                    }
                }
                // The receiver unregisters itself after its first broadcast, so a permission
                // result is handled at most once per constructor call.
                context.UnregisterReceiver(this);
            }             
        }
    }
}
