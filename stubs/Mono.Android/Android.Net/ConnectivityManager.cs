// Stand-in for the Android platform: ConnectivityManager. This machine reports no active network
// to the app (no Wi-Fi or mobile data device).
namespace Android.Net
{
    public enum ConnectivityType { Mobile = 0, Wifi = 1, Ethernet = 9 }

    public partial class ConnectivityManager : Java.Lang.Object
    {
        public virtual NetworkInfo ActiveNetworkInfo => null;
    }

    public partial class NetworkInfo : Java.Lang.Object
    {
        public virtual bool IsConnected { get; set; }
        public virtual ConnectivityType Type { get; set; }
    }
}
