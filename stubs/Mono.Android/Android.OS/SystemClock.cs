// Stand-in for the Android platform: SystemClock (time since this process started; UptimeMillis, as on a
// device, the time since the machine started) and
// ServiceManager, the platform's registry of named services: the vendor services of a particular
// device are not on this machine, so GetService gives null.
using System.Diagnostics;

namespace Android.OS
{
    public static partial class SystemClock
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        public static long ElapsedRealtime() => clock.ElapsedMilliseconds;
        public static long ElapsedRealtimeNanos() => clock.ElapsedTicks * (1000000000L / Stopwatch.Frequency);
        public static long UptimeMillis() => System.Environment.TickCount64;
        public static void Sleep(long ms) => System.Threading.Thread.Sleep((int)ms);
    }

    public static partial class ServiceManager
    {
        public static IBinder GetService(string name) => null;
    }
}
