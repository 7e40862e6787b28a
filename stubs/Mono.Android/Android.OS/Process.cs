// Stand-in for the Android platform: Android.OS.Process. The app runs in this machine's process,
// so its id is this process's id, and killing it ends this process as Android ends the app's.
namespace Android.OS
{
    public static partial class Process
    {
        public static int MyPid() => System.Environment.ProcessId;

        public static void KillProcess(int pid)
        {
            if (pid == MyPid())
                System.Environment.Exit(0);
            else
                System.Diagnostics.Process.GetProcessById(pid).Kill();
        }
    }
}
