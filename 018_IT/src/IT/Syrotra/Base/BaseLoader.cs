// Binding of the Java class it.syrotra.base.BaseLoader, the base of Rgls, which the part did not ship;
// written in the generated form, with the members that Rgls uses.
using System;
using Android.Runtime;

namespace IT.Syrotra.Base
{
    [Register("it/syrotra/base/BaseLoader", DoNotGenerateAcw = true)]
    public class BaseLoader : global::Java.Lang.Object
    {
        internal static IntPtr java_class_handle;

        internal static IntPtr class_ref
        {
            get { return JNIEnv.FindClass("it/syrotra/base/BaseLoader", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass
        {
            get { return BaseLoader.class_ref; }
        }

        protected override Type ThresholdType
        {
            get { return typeof(BaseLoader); }
        }

        protected BaseLoader(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
