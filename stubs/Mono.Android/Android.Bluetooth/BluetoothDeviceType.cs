// Stand-in for the Android platform: the kind of a Bluetooth device (classic, low energy or both).
// With no radio here the stack has never seen the device, so its type is unknown.
namespace Android.Bluetooth
{
    public enum BluetoothDeviceType { Unknown = 0, Classic = 1, Le = 2, Dual = 3 }

    public sealed partial class BluetoothDevice
    {
        public BluetoothDeviceType Type => BluetoothDeviceType.Unknown;
    }
}
