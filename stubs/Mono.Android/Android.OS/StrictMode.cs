// Stand-in for the Android platform: StrictMode (its policies are kept; nothing is checked here)
// and OperationCanceledException.
namespace Android.OS
{
    public sealed partial class StrictMode : Java.Lang.Object
    {
        public static ThreadPolicy CurrentThreadPolicy { get; private set; }
        /// <summary>
        /// One policy serves every thread here; Android keeps the thread policy per thread.
        /// </summary>
        public static void SetThreadPolicy(ThreadPolicy policy) => CurrentThreadPolicy = policy;

        public sealed partial class ThreadPolicy : Java.Lang.Object
        {
            ThreadPolicy() { }
            public bool PermitsAll { get; private set; }
            public sealed partial class Builder : Java.Lang.Object
            {
                bool all;
                public Builder PermitAll() { all = true; return this; }
                public ThreadPolicy Build() => new ThreadPolicy { PermitsAll = all };
            }
        }
    }

    public partial class OperationCanceledException : Java.Lang.RuntimeException
    {
        public OperationCanceledException() { }
        public OperationCanceledException(string message) : base(message) { }
    }
}
