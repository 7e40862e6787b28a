/*
 * Exposes Java instance methods of the WifiComm peer to managed code, and lets Java call back into
 * managed overrides of them. Each Java method has three cooperating members. A public virtual
 * wrapper resolves and caches a JNI method ID and invokes the Java method on Handle. A static
 * Get…Handler connector, named in the Register attribute, builds and caches a marshaling delegate.
 * A static n_ entry point, wrapped by that delegate, finds the managed peer for a raw JNI handle
 * and calls the virtual wrapper. Wrappers taking byte arrays copy them into fresh Java arrays and
 * copy the contents back afterward, so writes on either side reach the caller.
 */
using System;
using System.Text;
using Android.Net.Wifi;
using Android.OS;
using Android.Content;
using Android.Net;
using Android.Net.Wifi.P2p;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib
{
    public partial class WifiComm
    {
        /// <summary>
        /// Entry point reached from Java through the delegate named in the Register attribute
        /// below. DoNotTransfer leaves the JNI reference native__this with the caller, so it is
        /// neither released nor owned here. The peer lookup returns the managed WifiComm, which may
        /// be a subclass instance.
        /// </summary>
        private static void n_Set_FW_Upload_Finish(IntPtr jnienv, IntPtr native__this)
        {
            WifiComm __this = Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.Set_FW_Upload_Finish();
        }

        /// <summary>
        /// Register binds this method to the Java name Set_FW_Upload_Finish, the JNI signature
        /// "()V" (no arguments, void result) and the connector method used when a managed subclass
        /// overrides it.
        /// </summary>
        [Register("Set_FW_Upload_Finish", "()V", "GetSet_FW_Upload_FinishHandler")]
        public virtual void Set_FW_Upload_Finish()
        {
            // The method ID is resolved once from class_ref and kept in a static field, with
            // IntPtr.Zero meaning not yet looked up. Later calls skip the lookup.
            if (id_Set_FW_Upload_Finish == IntPtr.Zero)
                id_Set_FW_Upload_Finish = JNIEnv.GetMethodID(class_ref, "Set_FW_Upload_Finish", "()V");

            // When the runtime type is exactly this class, a virtual JNI call lets Java dispatch
            // normally. For a managed subclass, a virtual call would be routed back to the managed
            // override, which could call base and recurse. The nonvirtual call on ThresholdClass
            // runs the Java implementation directly. The method ID in that branch is looked up on
            // every call rather than cached.
            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_Set_FW_Upload_Finish);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "Set_FW_Upload_Finish", "()V"));
        }

        /// <summary>
        /// Connector for the parameterless Set_Live_Stream. On first request it creates a delegate
        /// over n_Set_Live_Stream through JNINativeWrapper.CreateDelegate, and later requests
        /// return the same cached instance.
        /// </summary>
        private static Delegate GetSet_Live_StreamHandler()
        {
            if (cb_Set_Live_Stream == null)
                cb_Set_Live_Stream = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_Set_Live_Stream);
            return cb_Set_Live_Stream;
        }

        /// <summary>
        /// Turns the raw this-handle into its managed peer and forwards the call, so a managed
        /// override of Set_Live_Stream() runs when Java invokes the method.
        /// </summary>
        private static void n_Set_Live_Stream(IntPtr jnienv, IntPtr native__this)
        {
            WifiComm __this = Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.Set_Live_Stream();
        }

        /// <summary>
        /// This overload shares its Java name with the (IJI) overload below. The two are told apart
        /// only by signature, which is why each one has its own ID field, connector and entry
        /// point.
        /// </summary>
        [Register("Set_Live_Stream", "()V", "GetSet_Live_StreamHandler")]
        public virtual void Set_Live_Stream()
        {
            if (id_Set_Live_Stream == IntPtr.Zero)
                id_Set_Live_Stream = JNIEnv.GetMethodID(class_ref, "Set_Live_Stream", "()V");

            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_Set_Live_Stream);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "Set_Live_Stream", "()V"));
        }

        /// <summary>
        /// Connector for Set_Live_Stream with signature "(IJI)V", which reads as int, long, int
        /// with a void result. The Action type lists the two JNI pointers followed by those three
        /// values in the same order.
        /// </summary>
        private static Delegate GetSet_Live_Stream_IJIHandler()
        {
            if (cb_Set_Live_Stream_IJI == null)
                cb_Set_Live_Stream_IJI = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int, long, int>)n_Set_Live_Stream_IJI);
            return cb_Set_Live_Stream_IJI;
        }

        /// <summary>
        /// Primitive arguments arrive by value and need no conversion before being passed to the
        /// managed overload.
        /// </summary>
        private static void n_Set_Live_Stream_IJI(IntPtr jnienv, IntPtr native__this, int p0, long p1, int p2)
        {
            WifiComm __this = Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.Set_Live_Stream(p0, p1, p2);
        }

        /// <summary>
        /// The signature string must match the Java declaration exactly; changing a parameter type
        /// here without changing it in Java makes the method lookup fail.
        /// </summary>
        [Register("Set_Live_Stream", "(IJI)V", "GetSet_Live_Stream_IJIHandler")]
        public virtual void Set_Live_Stream(int p0, long p1, int p2)
        {
            if (id_Set_Live_Stream_IJI == IntPtr.Zero)
                id_Set_Live_Stream_IJI = JNIEnv.GetMethodID(class_ref, "Set_Live_Stream", "(IJI)V");

            // Arguments are packed in Java parameter order. Because p1 is a C# long, the JValue
            // constructor for a 64-bit value is chosen, matching the J in the signature.
            JValue[] __args = new JValue[3];
            __args[0] = new JValue(p0);
            __args[1] = new JValue(p1);
            __args[2] = new JValue(p2);

            // Same dispatch choice as the parameterless methods, now passing the packed argument
            // array.
            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_Set_Live_Stream_IJI, __args);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "Set_Live_Stream", "(IJI)V"), __args);
        }

        /// <summary>
        /// Connector for Set_Start_Update_FW; creates the delegate lazily and reuses the cached
        /// instance afterward.
        /// </summary>
        private static Delegate GetSet_Start_Update_FWHandler()
        {
            if (cb_Set_Start_Update_FW == null)
                cb_Set_Start_Update_FW = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_Set_Start_Update_FW);
            return cb_Set_Start_Update_FW;
        }

        private static void n_Set_Start_Update_FW(IntPtr jnienv, IntPtr native__this)
        {
            WifiComm __this = Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.Set_Start_Update_FW();
        }

        /// <summary>
        /// Bound to the Java method Set_Start_Update_FW with signature "()V".
        /// </summary>
        [Register("Set_Start_Update_FW", "()V", "GetSet_Start_Update_FWHandler")]
        public virtual void Set_Start_Update_FW()
        {
            if (id_Set_Start_Update_FW == IntPtr.Zero)
                id_Set_Start_Update_FW = JNIEnv.GetMethodID(class_ref, "Set_Start_Update_FW", "()V");

            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_Set_Start_Update_FW);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "Set_Start_Update_FW", "()V"));
        }

        /// <summary>
        /// Connector for SocketCheckStatus, whose delegate carries one extra int after the two JNI
        /// pointers.
        /// </summary>
        private static Delegate GetSocketCheckStatus_IHandler()
        {
            if (cb_SocketCheckStatus_I == null)
                cb_SocketCheckStatus_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SocketCheckStatus_I);
            return cb_SocketCheckStatus_I;
        }

        /// <summary>
        /// The int status value is passed to the managed method unchanged.
        /// </summary>
        private static void n_SocketCheckStatus_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            WifiComm __this = Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SocketCheckStatus(p0);
        }

        /// <summary>
        /// "(I)V" means one int argument and no result.
        /// </summary>
        [Register("SocketCheckStatus", "(I)V", "GetSocketCheckStatus_IHandler")]
        public virtual void SocketCheckStatus(int p0)
        {
            if (id_SocketCheckStatus_I == IntPtr.Zero)
                id_SocketCheckStatus_I = JNIEnv.GetMethodID(class_ref, "SocketCheckStatus", "(I)V");

            // A single-element argument array holds p0 for the JNI call.
            JValue[] __args = new JValue[1];
            __args[0] = new JValue(p0);

            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_SocketCheckStatus_I, __args);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "SocketCheckStatus", "(I)V"), __args);
        }

        /// <summary>
        /// Connector for WatchDogCounter; the cached delegate is built only once per process.
        /// </summary>
        private static Delegate GetWatchDogCounterHandler()
        {
            if (cb_WatchDogCounter == null)
                cb_WatchDogCounter = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_WatchDogCounter);
            return cb_WatchDogCounter;
        }

        private static void n_WatchDogCounter(IntPtr jnienv, IntPtr native__this)
        {
            WifiComm __this = Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.WatchDogCounter();
        }

        /// <summary>
        /// Bound to the Java method WatchDogCounter, "()V"; both dispatch paths call it on this
        /// object's Handle.
        /// </summary>
        [Register("WatchDogCounter", "()V", "GetWatchDogCounterHandler")]
        public virtual void WatchDogCounter()
        {
            if (id_WatchDogCounter == IntPtr.Zero)
                id_WatchDogCounter = JNIEnv.GetMethodID(class_ref, "WatchDogCounter", "()V");

            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_WatchDogCounter);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "WatchDogCounter", "()V"));
        }

        /// <summary>
        /// Connector for WatchDogReset; reuses the cached delegate after the first request.
        /// </summary>
        private static Delegate GetWatchDogResetHandler()
        {
            if (cb_WatchDogReset == null)
                cb_WatchDogReset = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_WatchDogReset);
            return cb_WatchDogReset;
        }

        private static void n_WatchDogReset(IntPtr jnienv, IntPtr native__this)
        {
            WifiComm __this = Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.WatchDogReset();
        }

        /// <summary>
        /// Bound to the Java method WatchDogReset, "()V".
        /// </summary>
        [Register("WatchDogReset", "()V", "GetWatchDogResetHandler")]
        public virtual void WatchDogReset()
        {
            if (id_WatchDogReset == IntPtr.Zero)
                id_WatchDogReset = JNIEnv.GetMethodID(class_ref, "WatchDogReset", "()V");

            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_WatchDogReset);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "WatchDogReset", "()V"));
        }

        /// <summary>
        /// Uses Func rather than Action because the Java method returns int, and the delegate's
        /// return type must match what the native callback gives back.
        /// </summary>
        private static Delegate GetWatchDogValueHandler()
        {
            if (cb_WatchDogValue == null)
                cb_WatchDogValue = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_WatchDogValue);
            return cb_WatchDogValue;
        }

        /// <summary>
        /// The int from the managed WatchDogValue is returned straight to the Java caller.
        /// </summary>
        private static int n_WatchDogValue(IntPtr jnienv, IntPtr native__this)
        {
            WifiComm __this = Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.WatchDogValue();
        }

        /// <summary>
        /// "()I" means no arguments and an int result.
        /// </summary>
        [Register("WatchDogValue", "()I", "GetWatchDogValueHandler")]
        public virtual int WatchDogValue()
        {
            if (id_WatchDogValue == IntPtr.Zero)
                id_WatchDogValue = JNIEnv.GetMethodID(class_ref, "WatchDogValue", "()I");

            // The value comes back directly from CallIntMethod, or from CallNonvirtualIntMethod
            // for a managed subclass, so no conversion step is needed.
            if (GetType() == ThresholdType)
                return JNIEnv.CallIntMethod(Handle, id_WatchDogValue);
            return JNIEnv.CallNonvirtualIntMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "WatchDogValue", "()I"));
        }

        /// <summary>
        /// Connector for WifiCommStop; builds the delegate lazily over n_WifiCommStop.
        /// </summary>
        private static Delegate GetWifiCommStopHandler()
        {
            if (cb_WifiCommStop == null)
                cb_WifiCommStop = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_WifiCommStop);
            return cb_WifiCommStop;
        }

        private static void n_WifiCommStop(IntPtr jnienv, IntPtr native__this)
        {
            WifiComm __this = Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.WifiCommStop();
        }

        /// <summary>
        /// Bound to the Java method WifiCommStop, "()V".
        /// </summary>
        [Register("WifiCommStop", "()V", "GetWifiCommStopHandler")]
        public virtual void WifiCommStop()
        {
            if (id_WifiCommStop == IntPtr.Zero)
                id_WifiCommStop = JNIEnv.GetMethodID(class_ref, "WifiCommStop", "()V");

            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_WifiCommStop);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "WifiCommStop", "()V"));
        }

        /// <summary>
        /// The connector name encodes the parameter type android.os.Handler, keeping it distinct
        /// from the RemoveObj connector, which takes the same type.
        /// </summary>
        private static Delegate GetWifiMsgHandler_Register_Landroid_os_Handler_Handler()
        {
            if (cb_WifiMsgHandler_Register_Landroid_os_Handler_ == null)
                cb_WifiMsgHandler_Register_Landroid_os_Handler_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_WifiMsgHandler_Register_Landroid_os_Handler_);
            return cb_WifiMsgHandler_Register_Landroid_os_Handler_;
        }

        /// <summary>
        /// Two handles arrive here: the WifiComm instance and the Handler argument.
        /// </summary>
        private static void n_WifiMsgHandler_Register_Landroid_os_Handler_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            WifiComm __this = Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The Handler handle is turned into its managed wrapper with DoNotTransfer, so the JNI
            // reference stays owned by the Java caller.
            Handler p0 = Java.Lang.Object.GetObject<Handler>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.WifiMsgHandler_Register(p0);
        }

        /// <summary>
        /// "(Landroid/os/Handler;)V" takes one android.os.Handler and returns nothing.
        /// </summary>
        [Register("WifiMsgHandler_Register", "(Landroid/os/Handler;)V", "GetWifiMsgHandler_Register_Landroid_os_Handler_Handler")]
        public virtual void WifiMsgHandler_Register(Handler p0)
        {
            if (id_WifiMsgHandler_Register_Landroid_os_Handler_ == IntPtr.Zero)
                id_WifiMsgHandler_Register_Landroid_os_Handler_ = JNIEnv.GetMethodID(class_ref, "WifiMsgHandler_Register", "(Landroid/os/Handler;)V");

            JValue[] __args = new JValue[1];
            // Casting to IJavaObject selects the JValue constructor that passes the Handler's Java
            // reference, not a managed value.
            __args[0] = new JValue((IJavaObject)p0);

            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_WifiMsgHandler_Register_Landroid_os_Handler_, __args);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "WifiMsgHandler_Register", "(Landroid/os/Handler;)V"), __args);
        }

        /// <summary>
        /// Connector for WifiMsgHandler_RemoveAll, which takes no arguments beyond the instance.
        /// </summary>
        private static Delegate GetWifiMsgHandler_RemoveAllHandler()
        {
            if (cb_WifiMsgHandler_RemoveAll == null)
                cb_WifiMsgHandler_RemoveAll = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_WifiMsgHandler_RemoveAll);
            return cb_WifiMsgHandler_RemoveAll;
        }

        private static void n_WifiMsgHandler_RemoveAll(IntPtr jnienv, IntPtr native__this)
        {
            WifiComm __this = Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.WifiMsgHandler_RemoveAll();
        }

        /// <summary>
        /// Bound to the Java method WifiMsgHandler_RemoveAll, "()V".
        /// </summary>
        [Register("WifiMsgHandler_RemoveAll", "()V", "GetWifiMsgHandler_RemoveAllHandler")]
        public virtual void WifiMsgHandler_RemoveAll()
        {
            if (id_WifiMsgHandler_RemoveAll == IntPtr.Zero)
                id_WifiMsgHandler_RemoveAll = JNIEnv.GetMethodID(class_ref, "WifiMsgHandler_RemoveAll", "()V");

            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_WifiMsgHandler_RemoveAll);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "WifiMsgHandler_RemoveAll", "()V"));
        }

        /// <summary>
        /// Connector for WifiMsgHandler_RemoveIndex; the delegate carries one int argument.
        /// </summary>
        private static Delegate GetWifiMsgHandler_RemoveIndex_IHandler()
        {
            if (cb_WifiMsgHandler_RemoveIndex_I == null)
                cb_WifiMsgHandler_RemoveIndex_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_WifiMsgHandler_RemoveIndex_I);
            return cb_WifiMsgHandler_RemoveIndex_I;
        }

        private static void n_WifiMsgHandler_RemoveIndex_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            WifiComm __this = Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.WifiMsgHandler_RemoveIndex(p0);
        }

        /// <summary>
        /// "(I)V": the int index is passed to Java as is, with no range check on this side.
        /// </summary>
        [Register("WifiMsgHandler_RemoveIndex", "(I)V", "GetWifiMsgHandler_RemoveIndex_IHandler")]
        public virtual void WifiMsgHandler_RemoveIndex(int p0)
        {
            if (id_WifiMsgHandler_RemoveIndex_I == IntPtr.Zero)
                id_WifiMsgHandler_RemoveIndex_I = JNIEnv.GetMethodID(class_ref, "WifiMsgHandler_RemoveIndex", "(I)V");

            JValue[] __args = new JValue[1];
            __args[0] = new JValue(p0);

            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_WifiMsgHandler_RemoveIndex_I, __args);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "WifiMsgHandler_RemoveIndex", "(I)V"), __args);
        }

        /// <summary>
        /// Connector for WifiMsgHandler_RemoveObj, taking a Handler reference like the Register
        /// connector above.
        /// </summary>
        private static Delegate GetWifiMsgHandler_RemoveObj_Landroid_os_Handler_Handler()
        {
            if (cb_WifiMsgHandler_RemoveObj_Landroid_os_Handler_ == null)
                cb_WifiMsgHandler_RemoveObj_Landroid_os_Handler_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_WifiMsgHandler_RemoveObj_Landroid_os_Handler_);
            return cb_WifiMsgHandler_RemoveObj_Landroid_os_Handler_;
        }

        private static void n_WifiMsgHandler_RemoveObj_Landroid_os_Handler_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            WifiComm __this = Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The Handler argument is resolved to its managed wrapper before being passed to the
            // managed method.
            Handler p0 = Java.Lang.Object.GetObject<Handler>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.WifiMsgHandler_RemoveObj(p0);
        }

        /// <summary>
        /// "(Landroid/os/Handler;)V": the Handler's Java reference is passed back through the same
        /// IJavaObject cast as in WifiMsgHandler_Register.
        /// </summary>
        [Register("WifiMsgHandler_RemoveObj", "(Landroid/os/Handler;)V", "GetWifiMsgHandler_RemoveObj_Landroid_os_Handler_Handler")]
        public virtual void WifiMsgHandler_RemoveObj(Handler p0)
        {
            if (id_WifiMsgHandler_RemoveObj_Landroid_os_Handler_ == IntPtr.Zero)
                id_WifiMsgHandler_RemoveObj_Landroid_os_Handler_ = JNIEnv.GetMethodID(class_ref, "WifiMsgHandler_RemoveObj", "(Landroid/os/Handler;)V");

            JValue[] __args = new JValue[1];
            __args[0] = new JValue((IJavaObject)p0);

            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_WifiMsgHandler_RemoveObj_Landroid_os_Handler_, __args);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "WifiMsgHandler_RemoveObj", "(Landroid/os/Handler;)V"), __args);
        }

        /// <summary>
        /// Connector for WifiReset; lazily creates and caches its delegate.
        /// </summary>
        private static Delegate GetWifiResetHandler()
        {
            if (cb_WifiReset == null)
                cb_WifiReset = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_WifiReset);
            return cb_WifiReset;
        }

        private static void n_WifiReset(IntPtr jnienv, IntPtr native__this)
        {
            WifiComm __this = Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.WifiReset();
        }

        /// <summary>
        /// Bound to the Java method WifiReset, "()V".
        /// </summary>
        [Register("WifiReset", "()V", "GetWifiResetHandler")]
        public virtual void WifiReset()
        {
            if (id_WifiReset == IntPtr.Zero)
                id_WifiReset = JNIEnv.GetMethodID(class_ref, "WifiReset", "()V");

            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_WifiReset);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "WifiReset", "()V"));
        }

        /// <summary>
        /// Connector for byte2float. It uses Func because the Java method "([BI)F" takes a byte
        /// array and an int and returns a float.
        /// </summary>
        private static Delegate GetByte2float_arrayBIHandler()
        {
            if (cb_byte2float_arrayBI == null)
                cb_byte2float_arrayBI = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, int, float>)n_Byte2float_arrayBI);
            return cb_byte2float_arrayBI;
        }

        /// <summary>
        /// When Java calls in, the Java byte array is copied into a new managed array, the managed
        /// method runs, and the managed contents are then copied back. Any change an override makes
        /// to p0 reaches the Java array. When p0 is null the copy-back is skipped.
        /// </summary>
        private static float n_Byte2float_arrayBI(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
        {
            WifiComm __this = Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            byte[] p0 = (byte[])JNIEnv.GetArray(native_p0, JniHandleOwnership.DoNotTransfer, typeof(byte));
            float __ret = __this.Byte2float(p0, p1);
            if (p0 != null)
                JNIEnv.CopyArray(p0, native_p0);
            return __ret;
        }

        [Register("byte2float", "([BI)F", "GetByte2float_arrayBIHandler")]
        public virtual float Byte2float(byte[] p0, int p1)
        {
            if (id_byte2float_arrayBI == IntPtr.Zero)
                id_byte2float_arrayBI = JNIEnv.GetMethodID(class_ref, "byte2float", "([BI)F");

            // NewArray creates a separate Java byte array holding p0's contents, so the Java
            // method works on that copy, not on p0 itself. With an 8-byte p0, for example, 8 bytes
            // are copied out here and 8 copied back after the call.
            IntPtr native_p0 = JNIEnv.NewArray(p0);
            JValue[] __args = new JValue[2];
            __args[0] = new JValue(native_p0);
            __args[1] = new JValue(p1);

            float __ret;
            if (GetType() == ThresholdType)
                __ret = JNIEnv.CallFloatMethod(Handle, id_byte2float_arrayBI, __args);
            else
                __ret = JNIEnv.CallNonvirtualFloatMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "byte2float", "([BI)F"), __args);

            // After the call, the Java array's contents are copied into p0 so writes made by the
            // Java method are visible to the caller. The local reference is then deleted to
            // release it.
            if (p0 != null)
            {
                JNIEnv.CopyArray(native_p0, p0);
                JNIEnv.DeleteLocalRef(native_p0);
            }
            return __ret;
        }

        /// <summary>
        /// Connector for byte2int, "([BI)I": byte array and int in, int out.
        /// </summary>
        private static Delegate GetByte2int_arrayBIHandler()
        {
            if (cb_byte2int_arrayBI == null)
                cb_byte2int_arrayBI = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, int, int>)n_Byte2int_arrayBI);
            return cb_byte2int_arrayBI;
        }

        /// <summary>
        /// Same round trip as n_Byte2float: copy in, call the managed method, copy the possibly
        /// changed bytes back to the Java array.
        /// </summary>
        private static int n_Byte2int_arrayBI(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
        {
            WifiComm __this = Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            byte[] p0 = (byte[])JNIEnv.GetArray(native_p0, JniHandleOwnership.DoNotTransfer, typeof(byte));
            int __ret = __this.Byte2int(p0, p1);
            if (p0 != null)
                JNIEnv.CopyArray(p0, native_p0);
            return __ret;
        }

        [Register("byte2int", "([BI)I", "GetByte2int_arrayBIHandler")]
        public virtual int Byte2int(byte[] p0, int p1)
        {
            if (id_byte2int_arrayBI == IntPtr.Zero)
                id_byte2int_arrayBI = JNIEnv.GetMethodID(class_ref, "byte2int", "([BI)I");

            // As in Byte2float, the Java side receives a fresh array copy of p0.
            IntPtr native_p0 = JNIEnv.NewArray(p0);
            JValue[] __args = new JValue[2];
            __args[0] = new JValue(native_p0);
            __args[1] = new JValue(p1);

            int __ret;
            if (GetType() == ThresholdType)
                __ret = JNIEnv.CallIntMethod(Handle, id_byte2int_arrayBI, __args);
            else
                __ret = JNIEnv.CallNonvirtualIntMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "byte2int", "([BI)I"), __args);

            // Copy-back and release happen only when p0 is non-null, matching the byte2float
            // wrapper.
            if (p0 != null)
            {
                JNIEnv.CopyArray(native_p0, p0);
                JNIEnv.DeleteLocalRef(native_p0);
            }
            return __ret;
        }

        /// <summary>
        /// Connector for byte2string. The Func returns IntPtr because the result is a JNI reference
        /// to a java.lang.String.
        /// </summary>
        private static Delegate GetByte2string_arrayBHandler()
        {
            if (cb_byte2string_arrayB == null)
                cb_byte2string_arrayB = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, IntPtr>)n_Byte2string_arrayB);
            return cb_byte2string_arrayB;
        }

        /// <summary>
        /// Besides the array round trip, the managed string result is converted with NewString into
        /// a new Java string, whose handle is returned to Java as the method result.
        /// </summary>
        private static IntPtr n_Byte2string_arrayB(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            WifiComm __this = Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            byte[] p0 = (byte[])JNIEnv.GetArray(native_p0, JniHandleOwnership.DoNotTransfer, typeof(byte));
            IntPtr __ret = JNIEnv.NewString(__this.Byte2string(p0));
            if (p0 != null)
                JNIEnv.CopyArray(p0, native_p0);
            return __ret;
        }

        /// <summary>
        /// "([B)Ljava/lang/String;" takes only a byte array and returns a Java String.
        /// </summary>
        [Register("byte2string", "([B)Ljava/lang/String;", "GetByte2string_arrayBHandler")]
        public virtual string Byte2string(byte[] p0)
        {
            if (id_byte2string_arrayB == IntPtr.Zero)
                id_byte2string_arrayB = JNIEnv.GetMethodID(class_ref, "byte2string", "([B)Ljava/lang/String;");

            IntPtr native_p0 = JNIEnv.NewArray(p0);
            JValue[] __args = new JValue[1];
            __args[0] = new JValue(native_p0);

            string __ret;
            // The object returned by the call is a local reference. TransferLocalRef lets
            // GetString release it after converting it to a C# string, so it is not leaked per
            // call.
            if (GetType() == ThresholdType)
                __ret = JNIEnv.GetString(JNIEnv.CallObjectMethod(Handle, id_byte2string_arrayB, __args), JniHandleOwnership.TransferLocalRef);
            else
                __ret = JNIEnv.GetString(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "byte2string", "([B)Ljava/lang/String;"), __args), JniHandleOwnership.TransferLocalRef);

            // The array copy-back and release follow the string conversion, as in the other array
            // wrappers.
            if (p0 != null)
            {
                JNIEnv.CopyArray(native_p0, p0);
                JNIEnv.DeleteLocalRef(native_p0);
            }
            return __ret;
        }

        /// <summary>
        /// Connector for float2byte. The Func takes a float after the two JNI pointers and returns
        /// IntPtr, a JNI reference for the Java result, and is built over n_Float2byte_F and cached
        /// like the others.
        /// </summary>
        private static Delegate GetFloat2byte_FHandler()
        {
            if (cb_float2byte_F == null)
                cb_float2byte_F = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, float, IntPtr>)n_Float2byte_F);
            return cb_float2byte_F;
        }
    }
}
