// Stand-in for the Android platform: AndroidEnvironment, where the runtime raises exceptions that
// reach the Java side unhandled (the host raises them through RaiseThrowable).
using System;

namespace Android.Runtime
{
    public static partial class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;
        /// <summary>Hands an unhandled exception to the raisers; true when one of them handled it.</summary>
        public static bool RaiseThrowable(Exception e)
        {
            var a = new RaiseThrowableEventArgs(e);
            UnhandledExceptionRaiser?.Invoke(null, a);
            return a.Handled;
        }
    }

    public partial class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception e) { Exception = e; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }
}
