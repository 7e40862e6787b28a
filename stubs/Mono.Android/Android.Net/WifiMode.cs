// Stand-in for the Android platform: the Wi-Fi lock modes (WifiManager.CreateWifiLock).
namespace Android.Net
{
    public enum WifiMode
    {
        Full = 1,
        ScanOnly = 2,
        FullHighPerf = 3,
    }
}
