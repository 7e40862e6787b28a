// Stand-in for the Android platform: ActivityManager (the activity service); its memory
// information is this machine's available memory.
namespace Android.App
{
    public partial class ActivityManager : Java.Lang.Object
    {
        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            // Linux gives the free memory in /proc/meminfo ("MemAvailable: n kB"); elsewhere the
            // memory the runtime may use stands in for it.
            long kb = 0;
            if (System.IO.File.Exists("/proc/meminfo"))
                foreach (string line in System.IO.File.ReadAllLines("/proc/meminfo"))
                    if (line.StartsWith("MemAvailable:"))
                        long.TryParse(line.Substring(13).Trim().Split(' ')[0], out kb);
            outInfo.AvailMem = kb > 0 ? kb * 1024 : System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
        }

        public partial class MemoryInfo : Java.Lang.Object
        {
            public long AvailMem { get; set; }
        }
    }
}
