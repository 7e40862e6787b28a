// Stand-in for the Android platform: Android.Bluetooth.BluetoothProfile, the base of the Bluetooth
// profile proxies (none here: the adapter is absent).
namespace Android.Bluetooth
{
    public abstract partial class BluetoothProfile : Java.Lang.Object
    {
    }
}
