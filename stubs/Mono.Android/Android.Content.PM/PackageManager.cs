// Stand-in for the Android platform: PackageManager. Only this app is installed, and the device
// has none of the optional hardware features (no GPS, camera, USB host...).
using System;

namespace Android.Content.PM
{
    public partial class PackageInfo : Java.Lang.Object
    {
        public string PackageName;
        public string VersionName;
        public int VersionCode;
    }

    public abstract partial class PackageManager : Java.Lang.Object
    {
        public const string FeatureLocation = "android.hardware.location";
        public const string FeatureLocationGps = "android.hardware.location.gps";
        public const string FeatureCamera = "android.hardware.camera";
        public const string FeatureUsbHost = "android.hardware.usb.host";
        public const string FeatureBluetooth = "android.hardware.bluetooth";

        public virtual bool HasSystemFeature(string name) => false;
        // No other app is installed on the host, so none has a launch intent.
        public virtual Android.Content.Intent GetLaunchIntentForPackage(string packageName) => null;
        public abstract PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags);

        public partial class NameNotFoundException : Android.Util.AndroidException
        {
            public NameNotFoundException() { }
            public NameNotFoundException(string name) : base(name) { }
        }
    }

    /// <summary>The host's package manager: it knows the app's own package only.</summary>
    sealed class HostPackageManager : PackageManager
    {
        readonly Context context;
        public HostPackageManager(Context context) { this.context = context; }
        public override PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != context.PackageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = packageName, VersionName = "1.0", VersionCode = 1 };
        }
    }
}

namespace Android.Content
{
    public abstract partial class Context
    {
        Android.Content.PM.PackageManager packageManager;
        public virtual Android.Content.PM.PackageManager PackageManager => packageManager ??= new Android.Content.PM.HostPackageManager(this);
    }
}

namespace Android.Util
{
    public partial class AndroidException : Java.Lang.Exception
    {
        public AndroidException() { }
        public AndroidException(string message) : base(message) { }
    }
}
