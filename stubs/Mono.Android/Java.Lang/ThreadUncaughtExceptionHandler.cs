// Stand-in for the Android platform: Thread's default handler of uncaught exceptions (kept for the host).
namespace Java.Lang
{
    public partial class Thread
    {
        public static IUncaughtExceptionHandler DefaultUncaughtExceptionHandler { get; set; }
        public interface IUncaughtExceptionHandler : Android.Runtime.IJavaObject
        {
            void UncaughtException(Thread t, Throwable e);
        }
    }
}
