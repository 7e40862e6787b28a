// Stand-in for the Android platform: Android.Net.Wifi. There is no Wi-Fi device: it is off and
// not connected, so its connection is that of no network.
namespace Android.Net.Wifi
{
    public partial class WifiManager : Java.Lang.Object
    {
        public virtual bool IsWifiEnabled => false;
        public virtual WifiInfo ConnectionInfo => new WifiInfo();
    }

    public partial class WifiInfo : Java.Lang.Object
    {
        public virtual int LinkSpeed { get; set; }
        public virtual string SSID { get; set; } = "<unknown ssid>";
    }
}
