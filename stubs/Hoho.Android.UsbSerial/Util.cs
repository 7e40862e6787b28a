// Stand-in for the Hoho.Android.UsbSerial library: SerialInputOutputManager, which opens a port with
// its line settings, reads it on a worker thread and raises DataReceived for each chunk read.
using System;
using System.Threading;
using Android.Hardware.Usb;
using Hoho.Android.UsbSerial.Driver;

namespace Hoho.Android.UsbSerial.Util
{
    public class SerialDataReceivedArgs : EventArgs
    {
        public SerialDataReceivedArgs(byte[] data) { Data = data; }
        public byte[] Data { get; }
    }

    public class SerialInputOutputManager : IDisposable
    {
        const int READ_TIMEOUT = 100;
        readonly IUsbSerialPort port;
        Thread reader;
        volatile bool running;

        public SerialInputOutputManager(IUsbSerialPort port)
        {
            this.port = port;
            BaudRate = 9600;
            DataBits = 8;
            StopBits = StopBits.One;
            Parity = Parity.None;
        }

        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public Parity Parity { get; set; }
        public bool IsOpen => running;

        public event EventHandler<SerialDataReceivedArgs> DataReceived;

        /// <summary>Opens the port's device through the manager, sets the line and starts reading.</summary>
        public void Open(UsbManager usbManager, int bufferSize = 4096)
        {
            if (running)
                throw new InvalidOperationException("already open");
            UsbDeviceConnection connection = usbManager.OpenDevice(port.Driver.Device);
            if (connection == null)
                throw new Java.IO.IOException("Failed to open device");
            port.Open(connection);
            port.SetParameters(BaudRate, DataBits, StopBits, Parity);
            running = true;
            byte[] buffer = new byte[bufferSize];
            reader = new Thread(() =>
            {
                while (running)
                {
                    try
                    {
                        int n = port.Read(buffer, READ_TIMEOUT);
                        if (n > 0)
                        {
                            byte[] data = new byte[n];
                            Array.Copy(buffer, data, n);
                            DataReceived?.Invoke(this, new SerialDataReceivedArgs(data));
                        }
                    }
                    catch (Exception)
                    {
                        // A read error (e.g. the device was unplugged) ends the reading.
                        running = false;
                    }
                }
            }) { IsBackground = true };
            reader.Start();
        }

        public void Close()
        {
            if (!running)
                return;
            running = false;
            reader?.Join(READ_TIMEOUT * 5);
            port.Close();
        }

        public void Dispose() => Close();
    }
}
