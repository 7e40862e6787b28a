/*
 * Wraps a Java class in a managed subclass of BaseLoader through JNI and exposes a constructor and
 * two static methods. Each member looks up the class handle or method ID on first use, keeps it in
 * a static field, and reuses it on later calls. Arguments go to Java in a JValue array allocated
 * on the stack. Java strings are converted to and from managed strings around each call.
 */
using System;
using System.Text;

using Android.Runtime;
using Android.Content;

namespace IT.Syrotra.Rgls
{
    [Register("it/syrotra/rgls/Rgls", DoNotGenerateAcw = true)]
    public class Rgls : global::IT.Syrotra.Base.BaseLoader
    {
        /// <summary>
        /// Zero until class_ref first calls JNIEnv.FindClass, which fills it through the ref
        /// parameter so later accesses reuse it.
        /// </summary>
        internal static IntPtr java_class_handle;
        /// <summary>
        /// Each method ID stays zero until its member is first called, when it is looked up once
        /// and cached.
        /// </summary>
        private static IntPtr id_ctor;
        private static IntPtr id_getHostInfo_Landroid_content_Context_;
        private static IntPtr id_verify_Landroid_content_Context_Ljava_lang_String_;

        internal static IntPtr class_ref
        {
            get
            {
                return JNIEnv.FindClass("it/syrotra/rgls/Rgls", ref java_class_handle);
            }
        }

        protected override IntPtr ThresholdClass
        {
            get
            {
                return Rgls.class_ref;
            }
        }

        protected override Type ThresholdType
        {
            get
            {
                return typeof(Rgls);
            }
        }

        /// <summary>
        /// Used to wrap an existing Java object, with transfer saying who owns the passed
        /// reference.
        /// </summary>
        protected Rgls(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "()V", "")]
        public unsafe Rgls() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle that is already set means the Java object already exists, so no second one
            // is created.
            if (base.Handle != IntPtr.Zero)
            {
                return;
            }

            // For a managed subclass, the Java type registered for the actual runtime type is
            // instantiated with its no-argument signature, not Rgls's own constructor ID.
            if (base.GetType() != typeof(IT.Syrotra.Rgls.Rgls))
            {
                base.SetHandle(JNIEnv.StartCreateInstance(base.GetType(), "()V"), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(base.Handle, "()V");
            }
            else {
                if (IT.Syrotra.Rgls.Rgls.id_ctor == IntPtr.Zero)
                {
                    IT.Syrotra.Rgls.Rgls.id_ctor = JNIEnv.GetMethodID(Rgls.class_ref, "<init>", "()V");
                }
                base.SetHandle(JNIEnv.StartCreateInstance(Rgls.class_ref, IT.Syrotra.Rgls.Rgls.id_ctor), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(base.Handle, Rgls.class_ref, IT.Syrotra.Rgls.Rgls.id_ctor);
            }

        }

        [Register("getHostInfo", "(Landroid/content/Context;)Ljava/lang/String;", "")]
        public unsafe static string GetHostInfo(Android.Content.Context p0)
        {
            if (Rgls.id_getHostInfo_Landroid_content_Context_ == IntPtr.Zero)
            {
                Rgls.id_getHostInfo_Landroid_content_Context_ = JNIEnv.GetStaticMethodID(Rgls.class_ref, "getHostInfo", "(Landroid/content/Context;)Ljava/lang/String;");
            }
            // A one-slot argument array holding the Context, matching the single parameter in the
            // signature.
            JValue* ptr = stackalloc JValue[1];
            JValue value = new JValue(p0);
            *ptr = value;
            // TransferLocalRef makes GetString release the returned local reference after copying
            // it into a managed string.
            string result = JNIEnv.GetString(JNIEnv.CallStaticObjectMethod(Rgls.class_ref, IT.Syrotra.Rgls.Rgls.id_getHostInfo_Landroid_content_Context_, ptr), JniHandleOwnership.TransferLocalRef);
            return result;
        }
        [Register("verify", "(Landroid/content/Context;Ljava/lang/String;)Z", "")]
        public unsafe static bool Verify(Android.Content.Context p0, string p1)
        {
            if (Rgls.id_verify_Landroid_content_Context_Ljava_lang_String_ == IntPtr.Zero)
            {
                Rgls.id_verify_Landroid_content_Context_Ljava_lang_String_ = JNIEnv.GetStaticMethodID(Rgls.class_ref, "verify", "(Landroid/content/Context;Ljava/lang/String;)Z");
            }
            // Creates a local reference to a Java string, and the finally block deletes it even if
            // the call throws.
            IntPtr intPtr = JNIEnv.NewString(p1);
            bool result;
            try
            {
                JValue* value = stackalloc JValue[2];
                *value = new JValue(p0);
                // Slot order must follow the signature: the Context goes first and the String
                // second.
                value[1] = new JValue(intPtr);
                result = JNIEnv.CallStaticBooleanMethod(Rgls.class_ref, IT.Syrotra.Rgls.Rgls.id_verify_Landroid_content_Context_Ljava_lang_String_, value);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(intPtr);
            }
            return result;
        }
    }
}
