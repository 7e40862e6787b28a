// Stand-in for the Android platform: LocationManager. This machine has no GPS or network location:
// every provider is off, no fix ever comes, listeners are kept and never called. Test providers
// need the mock-location permission (the developer option that selects the mock location app), which
// is off here: adding one then throws SecurityException. With it on, the system keeps the test
// providers: adding an existing one, or enabling, locating or removing an unknown one, throws.
using System.Collections.Generic;
using Android.OS;

namespace Android.Locations
{
    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }
    public enum Power { NoRequirement = 0, Low = 1, Medium = 2, High = 3 }
    public enum GpsEvent { Started = 1, Stopped = 2, FirstFix = 3, SatelliteStatus = 4 }

    public interface ILocationListener : Android.Runtime.IJavaObject
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public sealed partial class GpsStatus : Java.Lang.Object
    {
        GpsStatus() { }
        public interface IListener : Android.Runtime.IJavaObject { void OnGpsStatusChanged(GpsEvent e); }
        public interface INmeaListener : Android.Runtime.IJavaObject { void OnNmeaReceived(long timestamp, string nmea); }
    }

    public partial class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        readonly List<Java.Lang.Object> listeners = new List<Java.Lang.Object>();

        public bool IsProviderEnabled(string provider) => false;
        public Location GetLastKnownLocation(string provider) => null;
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener) { lock (listeners) listeners.Add((Java.Lang.Object)listener); }
        public void RemoveUpdates(ILocationListener listener) { lock (listeners) listeners.Remove((Java.Lang.Object)listener); }
        public bool AddNmeaListener(GpsStatus.INmeaListener listener) { lock (listeners) listeners.Add((Java.Lang.Object)listener); return true; }
        public void RemoveNmeaListener(GpsStatus.INmeaListener listener) { lock (listeners) listeners.Remove((Java.Lang.Object)listener); }
        public bool AddGpsStatusListener(GpsStatus.IListener listener) { lock (listeners) listeners.Add((Java.Lang.Object)listener); return true; }
        public void RemoveGpsStatusListener(GpsStatus.IListener listener) { lock (listeners) listeners.Remove((Java.Lang.Object)listener); }

        public static bool MockLocationAppSelected;
        static readonly HashSet<string> testProviders = new HashSet<string>();

        public void AddTestProvider(string name, bool requiresNetwork, bool requiresSatellite, bool requiresCell, bool hasMonetaryCost,
            bool supportsAltitude, bool supportsSpeed, bool supportsBearing, Power powerRequirement, Android.Hardware.SensorStatus accuracy)
        {
            if (!MockLocationAppSelected) throw new Java.Lang.SecurityException("not allowed to perform MOCK_LOCATION");
            lock (testProviders) if (!testProviders.Add(name)) throw new System.ArgumentException("Provider \"" + name + "\" already exists");
        }
        public void SetTestProviderEnabled(string provider, bool enabled) => KnownTestProvider(provider, false);
        public void SetTestProviderLocation(string provider, Location loc) => KnownTestProvider(provider, false);
        public void RemoveTestProvider(string provider) => KnownTestProvider(provider, true);
        static void KnownTestProvider(string provider, bool remove)
        {
            lock (testProviders) if (!(remove ? testProviders.Remove(provider) : testProviders.Contains(provider))) throw new System.ArgumentException("Provider \"" + provider + "\" unknown");
        }
    }
}
