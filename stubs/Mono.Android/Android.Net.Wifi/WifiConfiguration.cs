// Stand-in for the Android platform: saved Wi-Fi networks and scans. There is no Wi-Fi device: it
// is disabled and cannot be turned on, no network is saved or found, and adding one fails.
using System.Collections.Generic;

namespace Android.Net.Wifi
{
    public enum WifiState { Disabling = 0, Disabled = 1, Enabling = 2, Enabled = 3, Unknown = 4 }

    public partial class WifiConfiguration : Java.Lang.Object
    {
        public string Ssid { get; set; }
        public string Bssid { get; set; }
        public string PreSharedKey { get; set; }
        public int NetworkId { get; set; } = -1;
        public int Priority { get; set; }
        public Java.Util.BitSet AllowedGroupCiphers { get; } = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedPairwiseCiphers { get; } = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedProtocols { get; } = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedKeyManagement { get; } = new Java.Util.BitSet();
    }

    public partial class ScanResult : Java.Lang.Object
    {
        public string Ssid { get; set; }
        public string Bssid { get; set; }
        public int Level { get; set; }
    }

    public partial class WifiManager
    {
        public virtual WifiState WifiState => WifiState.Disabled;
        public virtual bool SetWifiEnabled(bool enabled) => false;
        public virtual IList<ScanResult> ScanResults => new List<ScanResult>();
        public virtual IList<WifiConfiguration> ConfiguredNetworks => new List<WifiConfiguration>();
        public virtual bool StartScan() => false;
        /// <summary>
        /// Every call fails with -1, Android's value for a failed add, whatever the configuration.
        /// </summary>
        public virtual int AddNetwork(WifiConfiguration config) => -1;
        public virtual bool SaveConfiguration() => false;
        public virtual bool EnableNetwork(int netId, bool attemptConnect) => false;
        public virtual bool Disconnect() => false;
        public virtual bool Reconnect() => false;
    }
}
