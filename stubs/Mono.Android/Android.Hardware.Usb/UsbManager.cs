// Stand-in for the Android platform: Android.Hardware.Usb. No USB device is attached to this
// machine: the device list is empty and no permission is held.
using System.Collections.Generic;
using Android.App;

namespace Android.Hardware.Usb
{
    public partial class UsbManager : Java.Lang.Object
    {
        public const string ExtraDevice = "device";
        public const string ExtraPermissionGranted = "permission";
        public const string ActionUsbDeviceAttached = "android.hardware.usb.action.USB_DEVICE_ATTACHED";
        public const string ActionUsbDeviceDetached = "android.hardware.usb.action.USB_DEVICE_DETACHED";

        public virtual IDictionary<string, UsbDevice> DeviceList => new Dictionary<string, UsbDevice>();
        public virtual bool HasPermission(UsbDevice device) => false;
        public virtual void RequestPermission(UsbDevice device, PendingIntent pi) { }
    }

    public partial class UsbDevice : Java.Lang.Object, Android.OS.IParcelable
    {
        public virtual string DeviceName { get; set; }
        public virtual int VendorId { get; set; }
        public virtual int ProductId { get; set; }
    }
}
