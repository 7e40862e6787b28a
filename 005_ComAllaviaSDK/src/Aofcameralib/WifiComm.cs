/*
 * Exposes the Java class com/allavia/SDK/aofcameralib/WifiComm, a Java thread, to managed code:
 * properties read and write its Java fields through JNI, and methods forward calls to the Java
 * methods of the same names. Each field or method ID is looked up on first use and kept in a
 * static, and class_ref resolves and caches the Java class handle that these lookups start from.
 * Calls made from C# go through Handle, and when GetType() differs from ThresholdType they call
 * the WifiComm implementation non-virtually, so a base call from an override does not loop back
 * into itself. The static Get...Handler and n_... pairs run the other way, letting Java reach
 * managed overrides: the handler builds its delegate once, and the n_ method wraps the raw JNI
 * pointers as managed objects and calls the virtual member.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {
	public partial class WifiComm : Java.Lang.Thread, IAllaviaCameraInterface {

		/// <summary>
		/// Mirrors the Java instance field wifiCtl, whose JNI descriptor names the nested Java
		/// class WifiComm$cwifiControl; each access reads or writes the Java object directly, so no
		/// copy is kept on the managed side.
		/// </summary>
		[global::Android.Runtime.Register ("wifiCtl")]
		public global::Com.Allavia.SDK.Aofcameralib.WifiComm.CwifiControl WifiCtl {
			get {
				// A zero ID means the field has not been looked up yet; the lookup runs once and
				// the getter and setter share the result through the same static.
				if (wifiCtl_jfieldId == IntPtr.Zero)
					wifiCtl_jfieldId = JNIEnv.GetFieldID (class_ref, "wifiCtl", "Lcom/allavia/SDK/aofcameralib/WifiComm$cwifiControl;");
				// GetObjectField returns a new JNI local reference, or zero when the Java field
				// holds null.
				IntPtr __ret = JNIEnv.GetObjectField (Handle, wifiCtl_jfieldId);
				// TransferLocalRef hands that local reference to GetObject, which releases it
				// after finding or creating the managed wrapper; a zero handle yields null.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm.CwifiControl> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (wifiCtl_jfieldId == IntPtr.Zero)
					wifiCtl_jfieldId = JNIEnv.GetFieldID (class_ref, "wifiCtl", "Lcom/allavia/SDK/aofcameralib/WifiComm$cwifiControl;");
				// ToLocalJniHandle makes a local reference for the value, zero for null, which
				// this setter owns and must release itself.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, wifiCtl_jfieldId, native_value);
				// The local reference is deleted right after SetField because the Java field now
				// refers to the object on its own; keeping it would fill the thread's local
				// reference table if the setter runs many times in one native frame.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Mirrors the Java boolean field wifiTCP_connected (descriptor Z); reads and writes go
		/// straight to the Java object with no managed copy.
		/// </summary>
		[global::Android.Runtime.Register ("wifiTCP_connected")]
		public bool WifiTCPConnected {
			get {
				if (wifiTCP_connected_jfieldId == IntPtr.Zero)
					wifiTCP_connected_jfieldId = JNIEnv.GetFieldID (class_ref, "wifiTCP_connected", "Z");
				// GetBooleanField converts the JNI boolean to a C# bool, and it needs the valid
				// field ID that the check above ensures.
				return JNIEnv.GetBooleanField (Handle, wifiTCP_connected_jfieldId);
			}
			set {
				if (wifiTCP_connected_jfieldId == IntPtr.Zero)
					wifiTCP_connected_jfieldId = JNIEnv.GetFieldID (class_ref, "wifiTCP_connected", "Z");
				JNIEnv.SetField (Handle, wifiTCP_connected_jfieldId, value);
			}
		}

		/// <summary>
		/// Mirrors the Java int field wifi_status (descriptor I); the value passes through as a
		/// 32-bit int with no range check here.
		/// </summary>
		[global::Android.Runtime.Register ("wifi_status")]
		public int WifiStatus {
			get {
				if (wifi_status_jfieldId == IntPtr.Zero)
					wifi_status_jfieldId = JNIEnv.GetFieldID (class_ref, "wifi_status", "I");
				return JNIEnv.GetIntField (Handle, wifi_status_jfieldId);
			}
			set {
				if (wifi_status_jfieldId == IntPtr.Zero)
					wifi_status_jfieldId = JNIEnv.GetFieldID (class_ref, "wifi_status", "I");
				JNIEnv.SetField (Handle, wifi_status_jfieldId, value);
			}
		}

		/// <summary>
		/// FindClass looks up the Java class on first use and stores the handle in
		/// java_class_handle through the ref argument, so later reads reuse it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComm", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark where the WifiComm binding ends: a call whose
		/// runtime type equals ThresholdType is made virtually, and any other runtime type gets a
		/// non-virtual call on ThresholdClass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (WifiComm); }
		}

		/// <summary>
		/// Used when a Java object already exists and only a managed wrapper is needed; transfer
		/// says whether the wrapper takes over javaReference or leaves it with the caller.
		/// </summary>
		protected WifiComm (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates a new Java WifiComm from an AllaviaCamera and an android.os.Handler; the base
		/// call starts with no handle so the body can create the Java object itself.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/AllaviaCamera;Landroid/os/Handler;)V", "")]
		public unsafe WifiComm (global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera p0, global::Android.OS.Handler p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle here means a Java object is already bound to this wrapper, so
			// creating a second one is skipped.
			if (Handle != IntPtr.Zero)
				return;
			
			try {
				// The two arguments are packed into JValue slots on the stack, which only need to
				// live until the constructor call returns.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// For a subclass the Java class is chosen from GetType(), so the object created is
				// the subclass's own Java type and Java can reach its overrides; this path does
				// not use the cached constructor ID below.
				if (GetType () != typeof (WifiComm)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/allavia/SDK/aofcameralib/AllaviaCamera;Landroid/os/Handler;)V", __args),
							JniHandleOwnership.TransferLocalRef);
					// FinishCreateInstance runs the Java constructor on the object that
					// StartCreateInstance allocated, after SetHandle has tied it to this wrapper.
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/allavia/SDK/aofcameralib/AllaviaCamera;Landroid/os/Handler;)V", __args);
					return;
				}

				// Exact WifiComm: the constructor ID is looked up once on class_ref and reused.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCamera_Landroid_os_Handler_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCamera_Landroid_os_Handler_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/AllaviaCamera;Landroid/os/Handler;)V");
				// The same start-then-finish order gives the wrapper its handle before the Java
				// constructor runs, so Java callbacks made during construction can find this
				// wrapper; TransferLocalRef lets the wrapper own the new local reference.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCamera_Landroid_os_Handler_, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCamera_Landroid_os_Handler_, __args);
			} finally {
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Returns the delegate Java uses to reach a managed override of GetAppProtocolVersion; the
		/// Register attribute on the property names this method, and the delegate is built once and
		/// held in a static.
		/// </summary>
		static Delegate GetGetAppProtocolVersionHandler ()
		{
			// JNINativeWrapper.CreateDelegate wraps n_GetAppProtocolVersion with the runtime's
			// handling for calls arriving from Java.
			if (cb_GetAppProtocolVersion == null)
				cb_GetAppProtocolVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetAppProtocolVersion);
			return cb_GetAppProtocolVersion;
		}

		/// <summary>
		/// Entry point for Java: jnienv is the calling thread's JNI environment and native__this
		/// the Java object; the managed property's value is returned as a JNI int.
		/// </summary>
		static int n_GetAppProtocolVersion (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because native__this belongs to the JNI call frame; GetObject finds
			// the managed wrapper for it, so a subclass override of the property is the one that
			// runs.
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AppProtocolVersion;
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls the Java method GetAppProtocolVersion, which takes no arguments and returns an int
		/// (descriptor ()I); it is virtual so a managed subclass can override it and be reached
		/// from Java through the handler above.
		/// </summary>
		public virtual unsafe int AppProtocolVersion {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='GetAppProtocolVersion' and count(parameter)=0]"
			[global::Android.Runtime.Register ("GetAppProtocolVersion", "()I", "GetGetAppProtocolVersionHandler")]
			get {
				// Method IDs are cached the same way as field IDs: looked up on class_ref once,
				// then reused.
				if (id_GetAppProtocolVersion == IntPtr.Zero)
					id_GetAppProtocolVersion = JNIEnv.GetMethodID (class_ref, "GetAppProtocolVersion", "()I");
				// For an exact WifiComm the call is virtual and Java picks the implementation;
				// otherwise WifiComm's own method is called non-virtually, since a virtual call
				// from a subclass's base call would reach the managed override again and recurse.
				// The non-virtual branch looks up its method ID on each call.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_GetAppProtocolVersion);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetAppProtocolVersion", "()I"));
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Same handler pattern for GetDSCProtocolVersion: one delegate per Java method, created on
		/// first request.
		/// </summary>
		static Delegate GetGetDSCProtocolVersionHandler ()
		{
			if (cb_GetDSCProtocolVersion == null)
				cb_GetDSCProtocolVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDSCProtocolVersion);
			return cb_GetDSCProtocolVersion;
		}

		/// <summary>
		/// Forwards a Java call of GetDSCProtocolVersion to the DSCProtocolVersion property of the
		/// managed wrapper.
		/// </summary>
		static int n_GetDSCProtocolVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DSCProtocolVersion;
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls Java GetDSCProtocolVersion (descriptor ()I) with the same cached ID and the same
		/// virtual or non-virtual choice as AppProtocolVersion.
		/// </summary>
		public virtual unsafe int DSCProtocolVersion {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='GetDSCProtocolVersion' and count(parameter)=0]"
			[global::Android.Runtime.Register ("GetDSCProtocolVersion", "()I", "GetGetDSCProtocolVersionHandler")]
			get {
				if (id_GetDSCProtocolVersion == IntPtr.Zero)
					id_GetDSCProtocolVersion = JNIEnv.GetMethodID (class_ref, "GetDSCProtocolVersion", "()I");
				// Example: for a managed class derived from WifiComm, GetType() differs from
				// typeof(WifiComm), so the second branch runs and the Java WifiComm body executes
				// whatever the subclass overrides.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_GetDSCProtocolVersion);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetDSCProtocolVersion", "()I"));
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Handler for IsDscPhoneConnected; the delegate type Func&lt;IntPtr, IntPtr, bool&gt;
		/// matches a Java method with no arguments that returns a boolean.
		/// </summary>
		static Delegate GetIsDscPhoneConnectedHandler ()
		{
			if (cb_IsDscPhoneConnected == null)
				cb_IsDscPhoneConnected = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsDscPhoneConnected);
			return cb_IsDscPhoneConnected;
		}

		/// <summary>
		/// Called by Java; the bool from the managed property goes back to Java as its boolean
		/// result.
		/// </summary>
		static bool n_IsDscPhoneConnected (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsDscPhoneConnected;
		}
#pragma warning restore 0169

		/// <summary>
		/// Asks the Java object through IsDscPhoneConnected (descriptor ()Z); the answer comes from
		/// Java on each read and is not cached here.
		/// </summary>
		public virtual unsafe bool IsDscPhoneConnected {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='IsDscPhoneConnected' and count(parameter)=0]"
			[global::Android.Runtime.Register ("IsDscPhoneConnected", "()Z", "GetIsDscPhoneConnectedHandler")]
			get {
				if (id_IsDscPhoneConnected == IntPtr.Zero)
					id_IsDscPhoneConnected = JNIEnv.GetMethodID (class_ref, "IsDscPhoneConnected", "()Z");
				// CallBooleanMethod and CallNonvirtualBooleanMethod are the boolean-returning
				// forms of the dispatch used by the int properties.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_IsDscPhoneConnected);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "IsDscPhoneConnected", "()Z"));
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Handler for IsTCP_Idle, built on first request like the others and then reused.
		/// </summary>
		static Delegate GetIsTCP_IdleHandler ()
		{
			if (cb_IsTCP_Idle == null)
				cb_IsTCP_Idle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsTCP_Idle);
			return cb_IsTCP_Idle;
		}

		static bool n_IsTCP_Idle (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsTCP_Idle;
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads IsTCP_Idle from the Java object (descriptor ()Z); each read is a fresh JNI call.
		/// </summary>
		public virtual unsafe bool IsTCP_Idle {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='IsTCP_Idle' and count(parameter)=0]"
			[global::Android.Runtime.Register ("IsTCP_Idle", "()Z", "GetIsTCP_IdleHandler")]
			get {
				if (id_IsTCP_Idle == IntPtr.Zero)
					id_IsTCP_Idle = JNIEnv.GetMethodID (class_ref, "IsTCP_Idle", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_IsTCP_Idle);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "IsTCP_Idle", "()Z"));
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Handler for ARI_StartUpCmd; Action&lt;IntPtr, IntPtr&gt; fits a Java method with no
		/// arguments and no result.
		/// </summary>
		static Delegate GetARI_StartUpCmdHandler ()
		{
			if (cb_ARI_StartUpCmd == null)
				cb_ARI_StartUpCmd = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ARI_StartUpCmd);
			return cb_ARI_StartUpCmd;
		}

		/// <summary>
		/// Runs a managed override of ARI_StartUpCmd when Java calls the method on a managed
		/// subclass instance.
		/// </summary>
		static void n_ARI_StartUpCmd (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ARI_StartUpCmd ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='ARI_StartUpCmd' and count(parameter)=0]"
		[global::Android.Runtime.Register ("ARI_StartUpCmd", "()V", "GetARI_StartUpCmdHandler")]
		public virtual unsafe void ARI_StartUpCmd ()
		{
			// Calls Java ARI_StartUpCmd (descriptor ()V); it returns nothing, so its effect is on
			// the Java side.
			if (id_ARI_StartUpCmd == IntPtr.Zero)
				id_ARI_StartUpCmd = JNIEnv.GetMethodID (class_ref, "ARI_StartUpCmd", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_ARI_StartUpCmd);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ARI_StartUpCmd", "()V"));
		}

#pragma warning disable 0169
		/// <summary>
		/// Handler for Copy_dsc_para; the two extra IntPtr parameters carry the JNI references of
		/// the two AllaviaWiFiInfo arguments.
		/// </summary>
		static Delegate GetCopy_dsc_para_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Handler ()
		{
			if (cb_Copy_dsc_para_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_ == null)
				cb_Copy_dsc_para_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Copy_dsc_para_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_);
			return cb_Copy_dsc_para_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_;
		}

		static void n_Copy_dsc_para_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Each argument handle is wrapped with DoNotTransfer because the references belong to
			// Java for the call; a zero handle becomes null.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo p0 = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo p1 = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Copy_dsc_para (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='Copy_dsc_para' and count(parameter)=2 and parameter[1][@type='com.allavia.SDK.aofcameralib.AllaviaWiFiInfo'] and parameter[2][@type='com.allavia.SDK.aofcameralib.AllaviaWiFiInfo']]"
		[global::Android.Runtime.Register ("Copy_dsc_para", "(Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;)V", "GetCopy_dsc_para_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Handler")]
		public virtual unsafe void Copy_dsc_para (global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo p0, global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo p1)
		{
			// The ID is keyed to the descriptor with two AllaviaWiFiInfo parameters, so it is
			// separate from the ID of Copy_dsc_para_At.
			if (id_Copy_dsc_para_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_ == IntPtr.Zero)
				id_Copy_dsc_para_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_ = JNIEnv.GetMethodID (class_ref, "Copy_dsc_para", "(Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;)V");
			// Arguments go into stack-allocated JValue slots in Java parameter order; a null
			// wrapper gives a zero handle, which Java receives as null.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// Same virtual or non-virtual choice as the properties, with the argument array passed
			// to whichever call runs.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Copy_dsc_para_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Copy_dsc_para", "(Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;)V"), __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// Handler for Copy_dsc_para_At, whose Java signature adds an int after the two
		/// AllaviaWiFiInfo arguments.
		/// </summary>
		static Delegate GetCopy_dsc_para_At_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_IHandler ()
		{
			if (cb_Copy_dsc_para_At_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I == null)
				cb_Copy_dsc_para_At_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, int>) n_Copy_dsc_para_At_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I);
			return cb_Copy_dsc_para_At_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I;
		}

		/// <summary>
		/// The int p2 arrives as a plain value and needs no wrapping, unlike the two object
		/// handles.
		/// </summary>
		static void n_Copy_dsc_para_At_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, int p2)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo p0 = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo p1 = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Copy_dsc_para_At (p0, p1, p2);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='Copy_dsc_para_At' and count(parameter)=3 and parameter[1][@type='com.allavia.SDK.aofcameralib.AllaviaWiFiInfo'] and parameter[2][@type='com.allavia.SDK.aofcameralib.AllaviaWiFiInfo'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("Copy_dsc_para_At", "(Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;I)V", "GetCopy_dsc_para_At_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_IHandler")]
		public virtual unsafe void Copy_dsc_para_At (global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo p0, global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo p1, int p2)
		{
			if (id_Copy_dsc_para_At_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I == IntPtr.Zero)
				id_Copy_dsc_para_At_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I = JNIEnv.GetMethodID (class_ref, "Copy_dsc_para_At", "(Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;I)V");
			// Three JValue slots: the two object handles first, then the int, matching the method
			// descriptor.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Copy_dsc_para_At_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Copy_dsc_para_At", "(Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;I)V"), __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// Handler for Copy_dsc_status, which receives two AllaviaDSCStatus references as raw
		/// handles.
		/// </summary>
		static Delegate GetCopy_dsc_status_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_Handler ()
		{
			if (cb_Copy_dsc_status_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_ == null)
				cb_Copy_dsc_status_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Copy_dsc_status_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_);
			return cb_Copy_dsc_status_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_;
		}

		/// <summary>
		/// Wraps both AllaviaDSCStatus handles without taking ownership and passes them to the
		/// managed Copy_dsc_status.
		/// </summary>
		static void n_Copy_dsc_status_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Allavia.SDK.Aofcameralib.AllaviaDSCStatus p0 = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaDSCStatus> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Allavia.SDK.Aofcameralib.AllaviaDSCStatus p1 = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaDSCStatus> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Copy_dsc_status (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='Copy_dsc_status' and count(parameter)=2 and parameter[1][@type='com.allavia.SDK.aofcameralib.AllaviaDSCStatus'] and parameter[2][@type='com.allavia.SDK.aofcameralib.AllaviaDSCStatus']]"
		[global::Android.Runtime.Register ("Copy_dsc_status", "(Lcom/allavia/SDK/aofcameralib/AllaviaDSCStatus;Lcom/allavia/SDK/aofcameralib/AllaviaDSCStatus;)V", "GetCopy_dsc_status_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_Handler")]
		public virtual unsafe void Copy_dsc_status (global::Com.Allavia.SDK.Aofcameralib.AllaviaDSCStatus p0, global::Com.Allavia.SDK.Aofcameralib.AllaviaDSCStatus p1)
		{
			// Cached ID for Copy_dsc_status, looked up with its two-AllaviaDSCStatus descriptor.
			if (id_Copy_dsc_status_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_ == IntPtr.Zero)
				id_Copy_dsc_status_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_ = JNIEnv.GetMethodID (class_ref, "Copy_dsc_status", "(Lcom/allavia/SDK/aofcameralib/AllaviaDSCStatus;Lcom/allavia/SDK/aofcameralib/AllaviaDSCStatus;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// Dispatch as in Copy_dsc_para, with the same two-slot argument array.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Copy_dsc_status_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Copy_dsc_status", "(Lcom/allavia/SDK/aofcameralib/AllaviaDSCStatus;Lcom/allavia/SDK/aofcameralib/AllaviaDSCStatus;)V"), __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// Handler for EnterLiveView, a Java method with no arguments and no result.
		/// </summary>
		static Delegate GetEnterLiveViewHandler ()
		{
			if (cb_EnterLiveView == null)
				cb_EnterLiveView = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_EnterLiveView);
			return cb_EnterLiveView;
		}

		/// <summary>
		/// Forwards Java's EnterLiveView to the managed method so a subclass override runs.
		/// </summary>
		static void n_EnterLiveView (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.EnterLiveView ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='EnterLiveView' and count(parameter)=0]"
		[global::Android.Runtime.Register ("EnterLiveView", "()V", "GetEnterLiveViewHandler")]
		public virtual unsafe void EnterLiveView ()
		{
			// Calls Java EnterLiveView (descriptor ()V) on this object.
			if (id_EnterLiveView == IntPtr.Zero)
				id_EnterLiveView = JNIEnv.GetMethodID (class_ref, "EnterLiveView", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_EnterLiveView);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "EnterLiveView", "()V"));
		}

#pragma warning disable 0169
		/// <summary>
		/// Handler for the one-int overload of EnterPlayback; the _I suffix keeps its delegate and
		/// cache apart from the two-int overload.
		/// </summary>
		static Delegate GetEnterPlayback_IHandler ()
		{
			if (cb_EnterPlayback_I == null)
				cb_EnterPlayback_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_EnterPlayback_I);
			return cb_EnterPlayback_I;
		}

		/// <summary>
		/// Receives the int argument straight from JNI and passes it to EnterPlayback(int).
		/// </summary>
		static void n_EnterPlayback_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.EnterPlayback (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='EnterPlayback' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("EnterPlayback", "(I)V", "GetEnterPlayback_IHandler")]
		public virtual unsafe void EnterPlayback (int p0)
		{
			// The ID is looked up with descriptor (I)V, so it belongs to the one-int overload
			// only; the overloads share a Java name and differ by descriptor.
			if (id_EnterPlayback_I == IntPtr.Zero)
				id_EnterPlayback_I = JNIEnv.GetMethodID (class_ref, "EnterPlayback", "(I)V");
			// A single int is passed as one JValue, with no stack array needed.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_EnterPlayback_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "EnterPlayback", "(I)V"), new JValue (p0));
		}

#pragma warning disable 0169
		/// <summary>
		/// Handler for the two-int EnterPlayback overload, with delegate type Action&lt;IntPtr,
		/// IntPtr, int, int&gt;.
		/// </summary>
		static Delegate GetEnterPlayback_IIHandler ()
		{
			if (cb_EnterPlayback_II == null)
				cb_EnterPlayback_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_EnterPlayback_II);
			return cb_EnterPlayback_II;
		}

		static void n_EnterPlayback_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Passes both ints in order to the two-argument EnterPlayback overload.
			__this.EnterPlayback (p0, p1);
		}
#pragma warning restore 0169
	}
}
