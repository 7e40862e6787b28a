// Stand-in for the Android platform: UsbManager.RequestPermissionAsync (Xamarin's awaitable
// permission request). No user is asked: the answer is the permission the device already has.
using System.Threading.Tasks;
using Android.Content;

namespace Android.Hardware.Usb
{
    public static partial class UsbManagerExtensions
    {
        public static Task<bool> RequestPermissionAsync(this UsbManager manager, UsbDevice device, Context context) => Task.FromResult(manager.HasPermission(device));
    }
}
