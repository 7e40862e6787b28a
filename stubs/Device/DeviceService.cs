// Stand-in for the "Device" library: the controller's device service, reached through the
// platform's service registry. It is a service of that controller alone: on any other device
// (this machine included) the registry has no "DeviceService", and AsInterface of that gives null.
using Android.OS;

namespace Device.Service
{
    public interface IDeviceService : Android.Runtime.IJavaObject
    {
        /// <summary>Switches the 3.3 V supply of the expansion port.</summary>
        void SetExpansion3p3vPower(bool on);
    }

    public static class DeviceServiceStub
    {
        /// <summary>The service behind a binder: the binder itself when it is one, null for no binder.</summary>
        public static IDeviceService AsInterface(IBinder obj) => obj as IDeviceService;
    }
}
