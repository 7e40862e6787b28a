// Stand-in for the Android platform: Location, a fix with its extras. Plain state.
using Android.OS;

namespace Android.Locations
{
    public partial class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }
        public Location(Location l)
        {
            Provider = l.Provider; Latitude = l.Latitude; Longitude = l.Longitude; Altitude = l.Altitude;
            // Extras is shared here; Android's copy gets its own new Bundle with the same entries.
            Accuracy = l.Accuracy; Bearing = l.Bearing; Speed = l.Speed; Time = l.Time; ElapsedRealtimeNanos = l.ElapsedRealtimeNanos; Extras = l.Extras;
        }

        public string Provider { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public float Accuracy { get; set; }
        public float Bearing { get; set; }
        public float Speed { get; set; }
        public long Time { get; set; }
        public long ElapsedRealtimeNanos { get; set; }
        public Bundle Extras { get; set; }
    }
}
