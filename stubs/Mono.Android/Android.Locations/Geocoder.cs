// Stand-in for the Android platform: Geocoder, the address look-up service. Its server cannot be
// had here, so the service is not present and a look-up finds no address.
using System.Collections.Generic;

namespace Android.Locations
{
    public partial class Geocoder : Java.Lang.Object
    {
        public Geocoder(Android.Content.Context context) { }

        public static bool IsPresent => false;

        public IList<Address> GetFromLocation(double latitude, double longitude, int maxResults) => new List<Address>();
    }

    public partial class Address : Java.Lang.Object
    {
        readonly List<string> lines = new List<string>();

        public Address(Java.Util.Locale locale) { Locale = locale; }

        public Java.Util.Locale Locale { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        /// <summary>-1 when the address has no lines.</summary>
        public int MaxAddressLineIndex => lines.Count - 1;

        public string GetAddressLine(int index) => index >= 0 && index < lines.Count ? lines[index] : null;

        public void SetAddressLine(int index, string line)
        {
            while (lines.Count <= index) lines.Add(null);
            lines[index] = line;
        }
    }
}
