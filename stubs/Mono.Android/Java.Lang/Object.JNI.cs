// Stand-in for the Android platform: the JNI side of Java.Lang.Object (handles handed to JNIEnv).
using System;
using System.Threading;
using Android.Runtime;

namespace Java.Lang
{
    public partial class Object
    {
        /// <summary>A handle unique to a new peer, class or method id (JNIEnv's look-ups and created instances).</summary>
        internal static IntPtr NewPeerHandle() => new IntPtr(Interlocked.Increment(ref nextHandle));

        public static IntPtr ToLocalJniHandle(IJavaObject value) => JNIEnv.ToLocalJniHandle(value);
    }
}
