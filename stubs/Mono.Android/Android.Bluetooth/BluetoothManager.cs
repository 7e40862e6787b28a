// Stand-in for the Android platform: BluetoothManager. There is no Bluetooth radio, so the
// service is absent (GetSystemService gives null) and a manager has no adapter.
namespace Android.Bluetooth
{
    public partial class BluetoothManager : Java.Lang.Object
    {
        public BluetoothAdapter Adapter => null;
    }
}
