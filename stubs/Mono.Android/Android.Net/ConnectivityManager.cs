// Stand-in for the Android platform: ConnectivityManager. There is no Wi-Fi or mobile data device:
// the active network is a wired one only when the setting ANDROID_NET_HOST names the host that the
// network reaches (see Java.Net.NetworkRoute); without it the app sees no active network.
namespace Android.Net
{
    public enum ConnectivityType { Mobile = 0, Wifi = 1, Ethernet = 9 }

    public partial class ConnectivityManager : Java.Lang.Object
    {
        public virtual NetworkInfo ActiveNetworkInfo =>
            string.IsNullOrEmpty(Java.Net.NetworkRoute.Setting) ? null : new NetworkInfo { IsConnected = true, Type = ConnectivityType.Ethernet };
    }

    public partial class NetworkInfo : Java.Lang.Object
    {
        public virtual bool IsConnected { get; set; }
        public virtual ConnectivityType Type { get; set; }
    }
}
