// Stand-in for the Hoho.Android.UsbSerial library: the prober that finds USB serial drivers among
// the devices a UsbManager lists, and the driver and port interfaces. A driver is found only for a
// device that a driver of the library would take; none is known here, so with the devices of the
// Android stand-in (none attached) the prober finds no driver.
using System.Collections.Generic;
using Android.Hardware.Usb;

namespace Hoho.Android.UsbSerial.Driver
{
    public enum Parity { None = 0, Odd = 1, Even = 2 }
    public enum StopBits { One = 1, Two = 2 }

    public interface IUsbSerialPort
    {
        IUsbSerialDriver Driver { get; }
        void Open(UsbDeviceConnection connection);
        void Close();
        int Read(byte[] dest, int timeoutMillis);
        int Write(byte[] src, int length);
        void SetParameters(int baudRate, int dataBits, StopBits stopBits, Parity parity);
    }

    public interface IUsbSerialDriver
    {
        UsbDevice Device { get; }
        IList<IUsbSerialPort> Ports { get; }
    }

    public class UsbSerialProber
    {
        public static UsbSerialProber DefaultProber { get; } = new UsbSerialProber();

        /// <summary>The driver of a device, or null when no driver takes it.</summary>
        public virtual IUsbSerialDriver ProbeDevice(UsbDevice device) => null;

        public IList<IUsbSerialDriver> FindAllDrivers(UsbManager usbManager)
        {
            var drivers = new List<IUsbSerialDriver>();
            if (usbManager == null)
                return drivers;
            foreach (UsbDevice device in usbManager.DeviceList.Values)
            {
                IUsbSerialDriver driver = ProbeDevice(device);
                if (driver != null)
                    drivers.Add(driver);
            }
            return drivers;
        }
    }
}
