// Stand-in for the Android platform: the name and signal-strength extras of a Bluetooth device broadcast.
namespace Android.Bluetooth
{
    public sealed partial class BluetoothDevice
    {
        public const string ExtraName = "android.bluetooth.device.extra.NAME";
        public const string ExtraRssi = "android.bluetooth.device.extra.RSSI";
    }
}
