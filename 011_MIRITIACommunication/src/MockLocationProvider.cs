/*
 * Registers a named test location provider with Android's LocationManager and pushes synthetic
 * fixes into it. The constructor adds and enables the provider and records in Available whether
 * that worked. SetLocation builds a Location stamped with the current time, Reset re-creates the
 * provider, and Close removes it while ignoring errors.
 */
using Android.Widget;
using Android.OS;
using Android.Locations;
using Android.Content;

namespace MIRITIA.Communication
{
    public class MockLocationProvider
    {
        Context ctx;
        string providerName;

        public bool Available;
        public MockLocationProvider(string name, Context ctx)
        {
            providerName = name;
            this.ctx = ctx;
            try
            {
                LocationManager lm = (LocationManager)ctx.GetSystemService(Context.LocationService);
                // Arguments in order: no network, satellite or cell requirement, no monetary cost,
                // altitude supported, speed not supported, bearing supported. Any exception leaves
                // Available false.
                lm.AddTestProvider(providerName, false, false, false, false, true, false, true, Power.NoRequirement, Android.Hardware.SensorStatus.AccuracyHigh);
                lm.SetTestProviderEnabled(providerName, true);
                Available = true;
            }
            catch
            {
                Available = false;
            }
        }

        public void Reset()
        {
            LocationManager lm = (LocationManager)ctx.GetSystemService(Context.LocationService);
            // The provider added by the constructor is removed and added again, then enabled.
            // Unlike the constructor, exceptions propagate here.
            lm.RemoveTestProvider(providerName);
            lm.AddTestProvider(providerName, false, false, false, false, true, false, true, Power.NoRequirement, Android.Hardware.SensorStatus.AccuracyHigh);
            lm.SetTestProviderEnabled(providerName, true);
        }

        public void SetLocation(double lat, double lon, double height, double accuracyH,double dir)
        {
            LocationManager lm = (LocationManager)ctx.GetSystemService(Context.LocationService);
            Location l = new Location(providerName);
            l.Latitude = lat;
            l.Longitude = lon;
            l.Altitude = height;
            l.Accuracy = (float)accuracyH;
            l.Bearing = (float)dir;
            // Wall-clock milliseconds. From API level 17, the elapsed-realtime stamp is also set,
            // because Android expects both on a complete location.
            l.Time = Java.Lang.JavaSystem.CurrentTimeMillis();
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.JellyBeanMr1)
            {
                l.ElapsedRealtimeNanos = SystemClock.ElapsedRealtimeNanos();
            }
            // Speed is never set, so it stays at its default value.
            lm.SetTestProviderLocation(providerName, l);
        }

        public void Close()
        {
            try
            {
                LocationManager lm = (LocationManager)ctx.GetSystemService(Context.LocationService);
                // Errors are ignored, so calling this when the provider was never added does not
                // throw.
                lm.RemoveTestProvider(providerName);
            }
            catch
            {
            }
        }
    }
}
