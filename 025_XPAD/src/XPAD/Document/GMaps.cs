using Android.Gms.Common;

namespace XPAD.Document
{
    /// <summary>
    /// Which map libraries the device offers to the jobs screens.
    /// </summary>
    internal static class GMaps
    {
        /// <summary>Whether a Google maps library (Google Play services) is there.</summary>
        public static bool IsAnyGMapsLibrary
        {
            get { return GooglePlayServicesUtil.IsGooglePlayServicesAvailable(Android.App.Application.Context) == ConnectionResult.Success; }
        }
    }
}
