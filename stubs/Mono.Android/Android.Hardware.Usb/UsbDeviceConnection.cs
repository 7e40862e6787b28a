// Stand-in for the Android platform: a connection to a USB device. No device is attached to this
// machine, so OpenDevice gives none.
namespace Android.Hardware.Usb
{
    public partial class UsbDeviceConnection : Java.Lang.Object
    {
        UsbDeviceConnection() { }
        public void Close() { }
    }

    public partial class UsbManager
    {
        public virtual UsbDeviceConnection OpenDevice(UsbDevice device) => null;
    }
}
