// Stand-in for Google Play services (base): the check that the services are on the device. They
// are: the maps stand-in (Android.Gms.Maps) answers in their place.
using Android.Content;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
        public const int ServiceVersionUpdateRequired = 2;
        public const int ServiceDisabled = 3;
    }

    public static class GooglePlayServicesUtil
    {
        public static int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
    }
}
