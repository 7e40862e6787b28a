// Stand-in for the Android platform: the connectivity-change broadcast's action and extras.
namespace Android.Net
{
    public partial class ConnectivityManager
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
        public const string ExtraNoConnectivity = "noConnectivity";
        public const string ExtraNetworkInfo = "networkInfo";
    }
}
