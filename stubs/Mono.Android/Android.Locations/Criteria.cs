// Stand-in for the Android platform: Criteria, the wishes for a location provider, and
// LocationManager.GetBestProvider (the best enabled provider that meets them; none is enabled here).
namespace Android.Locations
{
    public enum Accuracy { NoRequirement = 0, Fine = 1, Coarse = 2, Low = 1, Medium = 2, High = 3 }

    public partial class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
        public Power PowerRequirement { get; set; }
        public bool CostAllowed { get; set; } = true;
        public bool AltitudeRequired { get; set; }
    }

    public partial class LocationManager
    {
        public string GetBestProvider(Criteria criteria, bool enabledOnly)
        {
            foreach (var p in new[] { GpsProvider, NetworkProvider })
                if (!enabledOnly || IsProviderEnabled(p)) return p;
            return null;
        }
    }
}
