/*
 * Exposes a set of Java methods of the bound WifiComm class to C# as virtual void methods, and
 * lets Java call back into managed overrides of them. Each outgoing call looks up a JNI method ID
 * from class_ref on first use and caches it. It then calls the Java method virtually when the
 * runtime type is exactly ThresholdType, and otherwise calls ThresholdClass's implementation
 * non-virtually. Each incoming path pairs a static handler getter, which builds and caches a
 * delegate once, with a static n_ method that turns the raw JNI this-handle into the managed
 * WifiComm and calls the virtual method. The Java name, JNI signature and handler name in each
 * Register attribute must agree with the strings and members used in the body.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib
{
    public partial class WifiComm
    {
        /// <summary>
        /// Calls the Java EnterPlayback with two ints, as the JNI signature (II)V states. Each int
        /// is wrapped in a JValue in the same order as the Java parameters, so p0 and p1 reach Java
        /// in that order.
        /// </summary>
        [Register("EnterPlayback", "(II)V", "GetEnterPlayback_IIHandler")]
        public virtual void EnterPlayback(int p0, int p1)
        {
            // A zero ID means the lookup has not happened yet; the ID found on the first call is
            // stored in the static field and reused by every instance. No lock guards this, so a
            // race between threads only repeats the lookup.
            if (id_EnterPlayback_II == IntPtr.Zero)
                id_EnterPlayback_II = JNIEnv.GetMethodID(class_ref, "EnterPlayback", "(II)V");
            // An exact type match means a plain instance of the bound type, so a normal virtual
            // JNI call is made. Any other runtime type, such as a managed subclass, goes to the
            // else branch, which looks up the method ID on ThresholdClass on every call rather
            // than caching it.
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_EnterPlayback_II, new JValue(p0), new JValue(p1));
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "EnterPlayback", "(II)V"), new JValue(p0), new JValue(p1));
        }

        /// <summary>
        /// Supplies the delegate named as connector in the Register attribute on GetDSC_HttpKey. It
        /// is built on the first request and kept in cb_GetDSC_HttpKey, so later requests get the
        /// same instance, and the static field keeps it reachable while it is registered. The
        /// Action&lt;IntPtr, IntPtr&gt; shape matches the JNIEnv pointer and this-handle that a ()V
        /// call passes.
        /// </summary>
        private static Delegate GetGetDSC_HttpKeyHandler()
        {
            if (cb_GetDSC_HttpKey == null)
                cb_GetDSC_HttpKey = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_GetDSC_HttpKey);
            return cb_GetDSC_HttpKey;
        }

        /// <summary>
        /// Runs when Java invokes GetDSC_HttpKey on an object whose Java class routes that method
        /// into managed code.
        /// </summary>
        private static void n_GetDSC_HttpKey(IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer leaves the incoming reference owned by the JNI caller; the call only
            // finds or creates the managed peer for it. The next call dispatches virtually in C#,
            // so a subclass override of GetDSC_HttpKey is what runs.
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            @this.GetDSC_HttpKey();
        }

        /// <summary>
        /// Takes no arguments and returns nothing, matching ()V, so the JNI calls below pass only
        /// the object handle and the method ID.
        /// </summary>
        [Register("GetDSC_HttpKey", "()V", "GetGetDSC_HttpKeyHandler")]
        public virtual void GetDSC_HttpKey()
        {
            if (id_GetDSC_HttpKey == IntPtr.Zero)
                id_GetDSC_HttpKey = JNIEnv.GetMethodID(class_ref, "GetDSC_HttpKey", "()V");
            // Example: a managed subclass overrides GetDSC_HttpKey and calls
            // base.GetDSC_HttpKey(). Its type differs from ThresholdType, so the else branch runs
            // the Java body of ThresholdClass directly. A virtual CallVoidMethod would instead
            // dispatch to the Java-side override, come back through n_GetDSC_HttpKey into the same
            // managed override, and repeat without end.
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_GetDSC_HttpKey);
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "GetDSC_HttpKey", "()V"));
        }

        /// <summary>
        /// Same build-once delegate cache as the other handler getters, here wrapping
        /// n_GetDefaultAPPName for the connector named on GetDefaultAPPName.
        /// </summary>
        private static Delegate GetGetDefaultAPPNameHandler()
        {
            if (cb_GetDefaultAPPName == null)
                cb_GetDefaultAPPName = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_GetDefaultAPPName);
            return cb_GetDefaultAPPName;
        }

        private static void n_GetDefaultAPPName(IntPtr jnienv, IntPtr native__this)
        {
            // Resolves the managed peer from the Java this-handle. The virtual GetDefaultAPPName
            // then lands in a managed override if there is one.
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            @this.GetDefaultAPPName();
        }

        [Register("GetDefaultAPPName", "()V", "GetGetDefaultAPPNameHandler")]
        public virtual void GetDefaultAPPName()
        {
            // Cached per class in a static field. The class_ref lookup must use the exact
            // signature ()V, or no method is found.
            if (id_GetDefaultAPPName == IntPtr.Zero)
                id_GetDefaultAPPName = JNIEnv.GetMethodID(class_ref, "GetDefaultAPPName", "()V");
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_GetDefaultAPPName);
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "GetDefaultAPPName", "()V"));
        }

        /// <summary>
        /// The delegate has a third int parameter because the Java signature is (I)V; the JNI int
        /// arrives as a C# int with no conversion.
        /// </summary>
        private static Delegate GetGetDscPara_IHandler()
        {
            if (cb_GetDscPara_I == null)
                cb_GetDscPara_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_GetDscPara_I);
            return cb_GetDscPara_I;
        }

        /// <summary>
        /// p0 is passed unchanged to the managed GetDscPara, so any limits on its value are set by
        /// the Java implementation or by an override, not here.
        /// </summary>
        private static void n_GetDscPara_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            @this.GetDscPara(p0);
        }

        [Register("GetDscPara", "(I)V", "GetGetDscPara_IHandler")]
        public virtual void GetDscPara(int p0)
        {
            // The ID is looked up with signature (I)V, which is why the calls below pass exactly
            // one JValue built from an int.
            if (id_GetDscPara_I == IntPtr.Zero)
                id_GetDscPara_I = JNIEnv.GetMethodID(class_ref, "GetDscPara", "(I)V");
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_GetDscPara_I, new JValue(p0));
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "GetDscPara", "(I)V"), new JValue(p0));
        }

        /// <summary>
        /// Builds and caches the callback delegate for GetDscStatus on first request; later
        /// requests return the stored delegate.
        /// </summary>
        private static Delegate GetGetDscStatusHandler()
        {
            if (cb_GetDscStatus == null)
                cb_GetDscStatus = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_GetDscStatus);
            return cb_GetDscStatus;
        }

        private static void n_GetDscStatus(IntPtr jnienv, IntPtr native__this)
        {
            // Finds the managed peer for the Java object without taking over its reference, then
            // forwards to the virtual GetDscStatus.
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            @this.GetDscStatus();
        }

        [Register("GetDscStatus", "()V", "GetGetDscStatusHandler")]
        public virtual void GetDscStatus()
        {
            if (id_GetDscStatus == IntPtr.Zero)
                id_GetDscStatus = JNIEnv.GetMethodID(class_ref, "GetDscStatus", "()V");
            // As in the other wrappers, the exact-type test chooses between a cached virtual call
            // and an uncached non-virtual call on ThresholdClass.
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_GetDscStatus);
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "GetDscStatus", "()V"));
        }

        /// <summary>
        /// The callback delegate for GetNFC_AAR is created only when the cache field is still null,
        /// so repeated registration reuses one instance.
        /// </summary>
        private static Delegate GetGetNFC_AARHandler()
        {
            if (cb_GetNFC_AAR == null)
                cb_GetNFC_AAR = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_GetNFC_AAR);
            return cb_GetNFC_AAR;
        }

        private static void n_GetNFC_AAR(IntPtr jnienv, IntPtr native__this)
        {
            // Bridges the Java call into managed code by resolving the peer, then dispatches
            // virtually.
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            @this.GetNFC_AAR();
        }

        [Register("GetNFC_AAR", "()V", "GetGetNFC_AARHandler")]
        public virtual void GetNFC_AAR()
        {
            if (id_GetNFC_AAR == IntPtr.Zero)
                id_GetNFC_AAR = JNIEnv.GetMethodID(class_ref, "GetNFC_AAR", "()V");
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_GetNFC_AAR);
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "GetNFC_AAR", "()V"));
        }

        /// <summary>
        /// Lazily created and cached delegate for the GetPrivateProfile callback, returned to the
        /// runtime through the handler name in the Register attribute.
        /// </summary>
        private static Delegate GetGetPrivateProfileHandler()
        {
            if (cb_GetPrivateProfile == null)
                cb_GetPrivateProfile = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_GetPrivateProfile);
            return cb_GetPrivateProfile;
        }

        private static void n_GetPrivateProfile(IntPtr jnienv, IntPtr native__this)
        {
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            @this.GetPrivateProfile();
        }

        [Register("GetPrivateProfile", "()V", "GetGetPrivateProfileHandler")]
        public virtual void GetPrivateProfile()
        {
            // Only the first call pays for the JNI lookup; every later call on any instance uses
            // the stored ID.
            if (id_GetPrivateProfile == IntPtr.Zero)
                id_GetPrivateProfile = JNIEnv.GetMethodID(class_ref, "GetPrivateProfile", "()V");
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_GetPrivateProfile);
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "GetPrivateProfile", "()V"));
        }

        /// <summary>
        /// Delegate for the GetVideo_ENC_Attr callback, built once and cached in
        /// cb_GetVideo_ENC_Attr.
        /// </summary>
        private static Delegate GetGetVideo_ENC_AttrHandler()
        {
            if (cb_GetVideo_ENC_Attr == null)
                cb_GetVideo_ENC_Attr = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_GetVideo_ENC_Attr);
            return cb_GetVideo_ENC_Attr;
        }

        private static void n_GetVideo_ENC_Attr(IntPtr jnienv, IntPtr native__this)
        {
            // Resolves the managed peer from the JNI handle and calls the virtual method, so an
            // override in a subclass is honoured.
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            @this.GetVideo_ENC_Attr();
        }

        [Register("GetVideo_ENC_Attr", "()V", "GetGetVideo_ENC_AttrHandler")]
        public virtual void GetVideo_ENC_Attr()
        {
            if (id_GetVideo_ENC_Attr == IntPtr.Zero)
                id_GetVideo_ENC_Attr = JNIEnv.GetMethodID(class_ref, "GetVideo_ENC_Attr", "()V");
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_GetVideo_ENC_Attr);
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "GetVideo_ENC_Attr", "()V"));
        }

        /// <summary>
        /// Delegate cache for Get_Update_FW_Infor, following the same null-check-then-create
        /// pattern as the other handler getters.
        /// </summary>
        private static Delegate GetGet_Update_FW_InforHandler()
        {
            if (cb_Get_Update_FW_Infor == null)
                cb_Get_Update_FW_Infor = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_Get_Update_FW_Infor);
            return cb_Get_Update_FW_Infor;
        }

        private static void n_Get_Update_FW_Infor(IntPtr jnienv, IntPtr native__this)
        {
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            @this.Get_Update_FW_Infor();
        }

        [Register("Get_Update_FW_Infor", "()V", "GetGet_Update_FW_InforHandler")]
        public virtual void Get_Update_FW_Infor()
        {
            if (id_Get_Update_FW_Infor == IntPtr.Zero)
                id_Get_Update_FW_Infor = JNIEnv.GetMethodID(class_ref, "Get_Update_FW_Infor", "()V");
            // For a subclass the else branch repeats its GetMethodID on ThresholdClass on every
            // call, because that ID is not stored.
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_Get_Update_FW_Infor);
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "Get_Update_FW_Infor", "()V"));
        }

        /// <summary>
        /// Builds and caches the callback delegate for ReStartSession.
        /// </summary>
        private static Delegate GetReStartSessionHandler()
        {
            if (cb_ReStartSession == null)
                cb_ReStartSession = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_ReStartSession);
            return cb_ReStartSession;
        }

        private static void n_ReStartSession(IntPtr jnienv, IntPtr native__this)
        {
            // Turns the raw Java this-handle into the managed WifiComm, leaving ownership of the
            // reference with the caller.
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            @this.ReStartSession();
        }

        [Register("ReStartSession", "()V", "GetReStartSessionHandler")]
        public virtual void ReStartSession()
        {
            if (id_ReStartSession == IntPtr.Zero)
                id_ReStartSession = JNIEnv.GetMethodID(class_ref, "ReStartSession", "()V");
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_ReStartSession);
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "ReStartSession", "()V"));
        }

        /// <summary>
        /// Cached callback delegate for SendAck2DSC_DscStatus; the Action&lt;IntPtr, IntPtr&gt;
        /// shape fits a method with no parameters.
        /// </summary>
        private static Delegate GetSendAck2DSC_DscStatusHandler()
        {
            if (cb_SendAck2DSC_DscStatus == null)
                cb_SendAck2DSC_DscStatus = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_SendAck2DSC_DscStatus);
            return cb_SendAck2DSC_DscStatus;
        }

        private static void n_SendAck2DSC_DscStatus(IntPtr jnienv, IntPtr native__this)
        {
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            @this.SendAck2DSC_DscStatus();
        }

        [Register("SendAck2DSC_DscStatus", "()V", "GetSendAck2DSC_DscStatusHandler")]
        public virtual void SendAck2DSC_DscStatus()
        {
            // Method ID lookup uses the Java name SendAck2DSC_DscStatus and signature ()V, which
            // must match the Register attribute above.
            if (id_SendAck2DSC_DscStatus == IntPtr.Zero)
                id_SendAck2DSC_DscStatus = JNIEnv.GetMethodID(class_ref, "SendAck2DSC_DscStatus", "()V");
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_SendAck2DSC_DscStatus);
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "SendAck2DSC_DscStatus", "()V"));
        }

        /// <summary>
        /// Cached callback delegate for SendAck2DSC_ParaChange, created on first request only.
        /// </summary>
        private static Delegate GetSendAck2DSC_ParaChangeHandler()
        {
            if (cb_SendAck2DSC_ParaChange == null)
                cb_SendAck2DSC_ParaChange = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_SendAck2DSC_ParaChange);
            return cb_SendAck2DSC_ParaChange;
        }

        private static void n_SendAck2DSC_ParaChange(IntPtr jnienv, IntPtr native__this)
        {
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            @this.SendAck2DSC_ParaChange();
        }

        [Register("SendAck2DSC_ParaChange", "()V", "GetSendAck2DSC_ParaChangeHandler")]
        public virtual void SendAck2DSC_ParaChange()
        {
            if (id_SendAck2DSC_ParaChange == IntPtr.Zero)
                id_SendAck2DSC_ParaChange = JNIEnv.GetMethodID(class_ref, "SendAck2DSC_ParaChange", "()V");
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_SendAck2DSC_ParaChange);
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "SendAck2DSC_ParaChange", "()V"));
        }

        /// <summary>
        /// Cached callback delegate for SendAck2DSC_SystemMsg, created on first request only.
        /// </summary>
        private static Delegate GetSendAck2DSC_SystemMsgHandler()
        {
            if (cb_SendAck2DSC_SystemMsg == null)
                cb_SendAck2DSC_SystemMsg = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_SendAck2DSC_SystemMsg);
            return cb_SendAck2DSC_SystemMsg;
        }

        private static void n_SendAck2DSC_SystemMsg(IntPtr jnienv, IntPtr native__this)
        {
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            @this.SendAck2DSC_SystemMsg();
        }

        [Register("SendAck2DSC_SystemMsg", "()V", "GetSendAck2DSC_SystemMsgHandler")]
        public virtual void SendAck2DSC_SystemMsg()
        {
            if (id_SendAck2DSC_SystemMsg == IntPtr.Zero)
                id_SendAck2DSC_SystemMsg = JNIEnv.GetMethodID(class_ref, "SendAck2DSC_SystemMsg", "()V");
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_SendAck2DSC_SystemMsg);
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "SendAck2DSC_SystemMsg", "()V"));
        }

        /// <summary>
        /// The int in the delegate type matches the single int in SendAppNotify2DSC's (I)V
        /// signature.
        /// </summary>
        private static Delegate GetSendAppNotify2DSC_IHandler()
        {
            if (cb_SendAppNotify2DSC_I == null)
                cb_SendAppNotify2DSC_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SendAppNotify2DSC_I);
            return cb_SendAppNotify2DSC_I;
        }

        private static void n_SendAppNotify2DSC_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // p0 goes unchanged to the virtual SendAppNotify2DSC.
            @this.SendAppNotify2DSC(p0);
        }

        [Register("SendAppNotify2DSC", "(I)V", "GetSendAppNotify2DSC_IHandler")]
        public virtual void SendAppNotify2DSC(int p0)
        {
            if (id_SendAppNotify2DSC_I == IntPtr.Zero)
                id_SendAppNotify2DSC_I = JNIEnv.GetMethodID(class_ref, "SendAppNotify2DSC", "(I)V");
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_SendAppNotify2DSC_I, new JValue(p0));
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "SendAppNotify2DSC", "(I)V"), new JValue(p0));
        }

        /// <summary>
        /// Cached callback delegate for SendDateTime; it takes no arguments beyond the JNIEnv
        /// pointer and this-handle.
        /// </summary>
        private static Delegate GetSendDateTimeHandler()
        {
            if (cb_SendDateTime == null)
                cb_SendDateTime = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_SendDateTime);
            return cb_SendDateTime;
        }

        private static void n_SendDateTime(IntPtr jnienv, IntPtr native__this)
        {
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            @this.SendDateTime();
        }

        [Register("SendDateTime", "()V", "GetSendDateTimeHandler")]
        public virtual void SendDateTime()
        {
            if (id_SendDateTime == IntPtr.Zero)
                id_SendDateTime = JNIEnv.GetMethodID(class_ref, "SendDateTime", "()V");
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_SendDateTime);
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "SendDateTime", "()V"));
        }

        /// <summary>
        /// Cached callback delegate for SendHeartBeat, built once on first request.
        /// </summary>
        private static Delegate GetSendHeartBeatHandler()
        {
            if (cb_SendHeartBeat == null)
                cb_SendHeartBeat = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_SendHeartBeat);
            return cb_SendHeartBeat;
        }

        private static void n_SendHeartBeat(IntPtr jnienv, IntPtr native__this)
        {
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            @this.SendHeartBeat();
        }

        [Register("SendHeartBeat", "()V", "GetSendHeartBeatHandler")]
        public virtual void SendHeartBeat()
        {
            if (id_SendHeartBeat == IntPtr.Zero)
                id_SendHeartBeat = JNIEnv.GetMethodID(class_ref, "SendHeartBeat", "()V");
            // Each call crosses into Java once; nothing is repeated or batched on the managed
            // side.
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_SendHeartBeat);
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "SendHeartBeat", "()V"));
        }

        /// <summary>
        /// SendMessageToHandler has two Java overloads. This int-only one has its own cached
        /// delegate, and its own ID field keyed by signature (I)V, because a JNI method ID
        /// identifies one signature and sharing a cache with the (int, Object) overload would call
        /// the wrong method.
        /// </summary>
        private static Delegate GetSendMessageToHandler_IHandler()
        {
            if (cb_SendMessageToHandler_I == null)
                cb_SendMessageToHandler_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SendMessageToHandler_I);
            return cb_SendMessageToHandler_I;
        }

        private static void n_SendMessageToHandler_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            @this.SendMessageToHandler(p0);
        }

        [Register("SendMessageToHandler", "(I)V", "GetSendMessageToHandler_IHandler")]
        public virtual void SendMessageToHandler(int p0)
        {
            // Looked up with (I)V, so this ID always refers to the one-int overload.
            if (id_SendMessageToHandler_I == IntPtr.Zero)
                id_SendMessageToHandler_I = JNIEnv.GetMethodID(class_ref, "SendMessageToHandler", "(I)V");
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_SendMessageToHandler_I, new JValue(p0));
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "SendMessageToHandler", "(I)V"), new JValue(p0));
        }

        /// <summary>
        /// The delegate has an extra IntPtr for the Java Object argument, matching
        /// (ILjava/lang/Object;)V. It is cached apart from the one-int overload's delegate.
        /// </summary>
        private static Delegate GetSendMessageToHandler_ILjava_lang_Object_Handler()
        {
            if (cb_SendMessageToHandler_ILjava_lang_Object_ == null)
                cb_SendMessageToHandler_ILjava_lang_Object_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int, IntPtr>)n_SendMessageToHandler_ILjava_lang_Object_);
            return cb_SendMessageToHandler_ILjava_lang_Object_;
        }

        private static void n_SendMessageToHandler_ILjava_lang_Object_(IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
        {
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the Java argument handle in its managed Java.Lang.Object, again without taking
            // ownership. This GetObject overload takes no JNIEnv pointer, unlike the one used for
            // the this-handle.
            global::Java.Lang.Object p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(native_p1, JniHandleOwnership.DoNotTransfer);
            // Calls the two-argument virtual overload, so a managed override of that overload, not
            // the one-int one, receives the call.
            @this.SendMessageToHandler(p0, p1);
        }

        [Register("SendMessageToHandler", "(ILjava/lang/Object;)V", "GetSendMessageToHandler_ILjava_lang_Object_Handler")]
        public virtual void SendMessageToHandler(int p0, global::Java.Lang.Object p1)
        {
            if (id_SendMessageToHandler_ILjava_lang_Object_ == IntPtr.Zero)
                id_SendMessageToHandler_ILjava_lang_Object_ = JNIEnv.GetMethodID(class_ref, "SendMessageToHandler", "(ILjava/lang/Object;)V");
            // p1 is wrapped in a JValue from the managed object, so the Java method receives the
            // object's underlying reference, after the int p0.
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_SendMessageToHandler_ILjava_lang_Object_, new JValue(p0), new JValue(p1));
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "SendMessageToHandler", "(ILjava/lang/Object;)V"), new JValue(p0), new JValue(p1));
        }

        /// <summary>
        /// Cached callback delegate for SendMobileDeviceName, built once on first request.
        /// </summary>
        private static Delegate GetSendMobileDeviceNameHandler()
        {
            if (cb_SendMobileDeviceName == null)
                cb_SendMobileDeviceName = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_SendMobileDeviceName);
            return cb_SendMobileDeviceName;
        }

        private static void n_SendMobileDeviceName(IntPtr jnienv, IntPtr native__this)
        {
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            @this.SendMobileDeviceName();
        }

        [Register("SendMobileDeviceName", "()V", "GetSendMobileDeviceNameHandler")]
        public virtual void SendMobileDeviceName()
        {
            if (id_SendMobileDeviceName == IntPtr.Zero)
                id_SendMobileDeviceName = JNIEnv.GetMethodID(class_ref, "SendMobileDeviceName", "()V");
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_SendMobileDeviceName);
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "SendMobileDeviceName", "()V"));
        }

        /// <summary>
        /// Cached callback delegate for SetDSC_CAP_OPERAT_MODE; its int parameter matches the (I)V
        /// signature.
        /// </summary>
        private static Delegate GetSetDSC_CAP_OPERAT_MODE_IHandler()
        {
            if (cb_SetDSC_CAP_OPERAT_MODE_I == null)
                cb_SetDSC_CAP_OPERAT_MODE_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SetDSC_CAP_OPERAT_MODE_I);
            return cb_SetDSC_CAP_OPERAT_MODE_I;
        }

        private static void n_SetDSC_CAP_OPERAT_MODE_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            // Resolves the peer and passes p0 through unchanged, so the value reaches any override
            // exactly as Java sent it.
            WifiComm @this = global::Java.Lang.Object.GetObject<WifiComm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            @this.SetDSC_CAP_OPERAT_MODE(p0);
        }

        [Register("SetDSC_CAP_OPERAT_MODE", "(I)V", "GetSetDSC_CAP_OPERAT_MODE_IHandler")]
        public virtual void SetDSC_CAP_OPERAT_MODE(int p0)
        {
            if (id_SetDSC_CAP_OPERAT_MODE_I == IntPtr.Zero)
                id_SetDSC_CAP_OPERAT_MODE_I = JNIEnv.GetMethodID(class_ref, "SetDSC_CAP_OPERAT_MODE", "(I)V");
            // Same choice as the other wrappers: a virtual call for the exact bound type,
            // otherwise a non-virtual call on ThresholdClass so that a subclass calling base does
            // not loop back into itself.
            if (((object)this).GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_SetDSC_CAP_OPERAT_MODE_I, new JValue(p0));
            else
                JNIEnv.CallNonvirtualVoidMethod(((global::Java.Lang.Object)this).Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "SetDSC_CAP_OPERAT_MODE", "(I)V"), new JValue(p0));
        }
    }
}
