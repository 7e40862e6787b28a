// Stand-in for the Android platform: the system services of devices that every Android tablet
// has a manager for, even when the device itself is absent or off (location, sensors, USB host, connectivity, Wi-Fi).
// Each manager reports no device; see its own file.
using System.Runtime.CompilerServices;

namespace Android.Content
{
    static class DeviceServices
    {
#pragma warning disable CA2255 // the platform sets itself up when first used
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Register()
        {
            SystemServices.Register(Context.LocationService, c => new Android.Locations.LocationManager());
            SystemServices.Register(Context.SensorService, c => new Android.Hardware.SensorManager());
            SystemServices.Register(Context.UsbService, c => new Android.Hardware.Usb.UsbManager());
            SystemServices.Register(Context.ConnectivityService, c => new Android.Net.ConnectivityManager());
            SystemServices.Register(Context.WifiService, c => new Android.Net.Wifi.WifiManager());
        }
    }
}
