/*
 * Wraps a Java camera Wi-Fi communication class for .NET, and each member forwards over JNI to the
 * Java member of the same name on the object held by Handle. JNI class, field and method
 * identifiers are looked up on first use and kept in static fields shared by every instance. Calls
 * from .NET go through the public virtual methods. When Java invokes a method that a .NET subclass
 * overrides, the call arrives through an n_ callback, which finds the managed peer and calls that
 * virtual method. A nested handler type wraps a Java inner class whose constructor takes an owning
 * WifiComm122.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib
{
	/// <java-name>
	/// com/allavia/SDK/aofcameralib/WifiComm122
	/// </java-name>
	[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComm122", DoNotGenerateAcw=true)]
	public class WifiComm122 : global::Com.Allavia.SDK.Aofcameralib.WifiComm {


		/// <java-name>
		/// PB_State
		/// </java-name>
		[global::Android.Runtime.Register ("PB_State")]
		public sbyte PBState {
			// Java type signature "B" is a signed byte, so it maps to sbyte without conversion: a
			// Java value of -1 reads as -1 here, not 255.
			get {
				// The field ID is looked up once, and zero means it has not been looked up yet.
				// The getter and the setter both do this check, so either one may run first.
				if (PB_State_jfieldId == IntPtr.Zero)
					PB_State_jfieldId = JNIEnv.GetFieldID (class_ref, "PB_State", "B");
				return JNIEnv.GetByteField (Handle, PB_State_jfieldId);
			}
			set {
				if (PB_State_jfieldId == IntPtr.Zero)
					PB_State_jfieldId = JNIEnv.GetFieldID (class_ref, "PB_State", "B");
				// This writes straight into the Java object's field, so Java code that reads
				// PB_State sees the new value at once.
				JNIEnv.SetField (Handle, PB_State_jfieldId, value);
			}
		}
		/// <summary>
		/// This static is shared by all instances, because a JNI field ID belongs to the class
		/// rather than to any one object.
		/// </summary>
		static IntPtr PB_State_jfieldId;

		/// <summary>
		/// Holds the class reference that FindClass caches. Zero means the class has not been
		/// resolved yet.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// FindClass fills java_class_handle on the first call and returns the cached value
				// on later calls, so every ID lookup below resolves against the same class.
				return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComm122", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType let the methods tell an exact WifiComm122 instance from
		/// one of a .NET subclass, and choose virtual or nonvirtual Java dispatch to match.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (WifiComm122); }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap a Java object that already exists. transfer
		/// says whether the wrapper takes ownership of javaReference.
		/// </summary>
		protected WifiComm122 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached JNI ID of the Java constructor that takes a camera and a Handler.
		/// </summary>
		static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCamera_Landroid_os_Handler_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm122']/constructor[@name='WifiComm122' and count(parameter)=2 and parameter[1][@type='com.allavia.SDK.aofcameralib.AllaviaCamera'] and parameter[2][@type='android.os.Handler']]"
		[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/AllaviaCamera;Landroid/os/Handler;)V", "")]
		public unsafe WifiComm122 (global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera p0, global::Android.OS.Handler p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the Java object already exists, for example when Java
			// created it and the runtime is activating its managed peer. Creating another Java
			// object here would be wrong.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a .NET subclass, the Java object must be an instance of the subclass's own
				// Java type. The instance is therefore created from the runtime type with the
				// signature string, not from the cached constructor ID of this class.
				if (GetType () != typeof (WifiComm122)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(Lcom/allavia/SDK/aofcameralib/AllaviaCamera;Landroid/os/Handler;)V", new JValue (p0), new JValue (p1)),
							JniHandleOwnership.TransferLocalRef);
					// Allocation and the constructor call are split. SetHandle runs in between, so
					// Java code that calls back into .NET during construction finds this managed
					// instance.
					JNIEnv.FinishCreateInstance (Handle, "(Lcom/allavia/SDK/aofcameralib/AllaviaCamera;Landroid/os/Handler;)V", new JValue (p0), new JValue (p1));
					return;
				}

				// For exact WifiComm122 instances, the constructor ID is looked up once and
				// reused.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCamera_Landroid_os_Handler_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCamera_Landroid_os_Handler_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/AllaviaCamera;Landroid/os/Handler;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCamera_Landroid_os_Handler_, new JValue (p0), new JValue (p1)),
						JniHandleOwnership.TransferLocalRef);

				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCamera_Landroid_os_Handler_, new JValue (p0), new JValue (p1));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate that Java invokes when a .NET subclass overrides CommandInterpreter. It
		/// is built once so that it stays alive.
		/// </summary>
		static Delegate cb_CommandInterpreter_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on CommandInterpreter names this method, which supplies the
		/// native callback when the type is registered.
		/// </summary>
		static Delegate GetCommandInterpreter_Ljava_lang_String_Handler ()
		{
			if (cb_CommandInterpreter_Ljava_lang_String_ == null)
				cb_CommandInterpreter_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_CommandInterpreter_Ljava_lang_String_);
			return cb_CommandInterpreter_Ljava_lang_String_;
		}

		static void n_CommandInterpreter_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Resolves the managed peer of the Java object. DoNotTransfer leaves the reference
			// owned by the Java caller.
			global::Com.Allavia.SDK.Aofcameralib.WifiComm122 __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm122> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java string is copied into a .NET string, and its local reference stays with the
			// caller.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// This call is virtual, so a .NET override runs here.
			__this.CommandInterpreter (p0);
		}
#pragma warning restore 0169

		static IntPtr id_CommandInterpreter_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm122']/method[@name='CommandInterpreter' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("CommandInterpreter", "(Ljava/lang/String;)V", "GetCommandInterpreter_Ljava_lang_String_Handler")]
		public virtual unsafe void CommandInterpreter (string p0)
		{
			// The ID is resolved against this class. A subclass instance instead uses the lookup
			// against ThresholdClass on the call path below.
			if (id_CommandInterpreter_Ljava_lang_String_ == IntPtr.Zero)
				id_CommandInterpreter_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "CommandInterpreter", "(Ljava/lang/String;)V");
			// This local reference is created per call and must be released after the call
			// returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// On an exact instance, virtual dispatch reaches any Java override. On a subclass, the
			// call is nonvirtual and runs this class's Java code, so a managed override that calls
			// base does not loop back into itself through Java.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_CommandInterpreter_Ljava_lang_String_, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CommandInterpreter", "(Ljava/lang/String;)V"), new JValue (native_p0));
			// Releasing the reference keeps repeated calls from filling the JNI local reference
			// table.
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Same callback pattern as CommandInterpreter, applied to GET_DSC_STATUS.
		/// </summary>
		static Delegate cb_GET_DSC_STATUS_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGET_DSC_STATUS_Ljava_lang_String_Handler ()
		{
			if (cb_GET_DSC_STATUS_Ljava_lang_String_ == null)
				cb_GET_DSC_STATUS_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_GET_DSC_STATUS_Ljava_lang_String_);
			return cb_GET_DSC_STATUS_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point for Java calls to GET_DSC_STATUS that a .NET subclass overrides. The string
		/// argument is copied to .NET.
		/// </summary>
		static void n_GET_DSC_STATUS_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm122 __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm122> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.GET_DSC_STATUS (p0);
		}
#pragma warning restore 0169

		static IntPtr id_GET_DSC_STATUS_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm122']/method[@name='GET_DSC_STATUS' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("GET_DSC_STATUS", "(Ljava/lang/String;)V", "GetGET_DSC_STATUS_Ljava_lang_String_Handler")]
		public virtual unsafe void GET_DSC_STATUS (string p0)
		{
			// The string argument is marshalled and released the same way as in
			// CommandInterpreter.
			if (id_GET_DSC_STATUS_Ljava_lang_String_ == IntPtr.Zero)
				id_GET_DSC_STATUS_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "GET_DSC_STATUS", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// Dispatch follows the same virtual or nonvirtual rule as CommandInterpreter.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_GET_DSC_STATUS_Ljava_lang_String_, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GET_DSC_STATUS", "(Ljava/lang/String;)V"), new JValue (native_p0));
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <java-name>
		/// tcp_idle
		/// </java-name>
		[Register ("tcp_idle")]
		public const int TcpIdle = 0;

		/// <java-name>
		/// tcp_wait_cap_rslt
		/// </java-name>
		[Register ("tcp_wait_cap_rslt")]
		public const int TcpWaitCapRslt = 5;

		/// <java-name>
		/// tcp_wait_chgMode_rslt
		/// </java-name>
		[Register ("tcp_wait_chgMode_rslt")]
		public const int TcpWaitChgModeRslt = 6;

		/// <java-name>
		/// tcp_wait_date_rslt
		/// </java-name>
		[Register ("tcp_wait_date_rslt")]
		public const int TcpWaitDateRslt = 3;

		/// <java-name>
		/// tcp_wait_gps_rslt
		/// </java-name>
		[Register ("tcp_wait_gps_rslt")]
		public const int TcpWaitGpsRslt = 4;

		/// <java-name>
		/// tcp_wait_query_data
		/// </java-name>
		[Register ("tcp_wait_query_data")]
		public const int TcpWaitQueryData = 1;

		/// <java-name>
		/// tcp_wait_query_rslt
		/// </java-name>
		[Register ("tcp_wait_query_rslt")]
		public const int TcpWaitQueryRslt = 2;

		/// <java-name>
		/// com/allavia/SDK/aofcameralib/WifiComm122$cWifiHandler
		/// </java-name>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComm122$cWifiHandler", DoNotGenerateAcw=true)]
		public class CWifiHandler : global::Android.OS.Handler {

			/// <summary>
			/// The new modifier hides the class_ref and handle inherited from Handler, so lookups
			/// in this type resolve the inner Java class.
			/// </summary>
			internal new static IntPtr java_class_handle;
			internal new static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComm122$cWifiHandler", ref java_class_handle);
				}
			}

			/// <summary>
			/// Gives the dispatch check this nested type's own Java class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CWifiHandler); }
			}

			protected CWifiHandler (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// The Java inner class constructor takes the owning WifiComm122 as its only argument.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComm122_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm122.cWifiHandler']/constructor[@name='WifiComm122.cWifiHandler' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComm122']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComm122;)V", "")]
			public unsafe CWifiHandler (global::Com.Allavia.SDK.Aofcameralib.WifiComm122 __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// This returns early when the object is already bound to an existing Java
				// instance.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// For a subclass, the signature is built at run time from the JNI name of the
					// declaring type of the runtime type, and the instance is created from that
					// type.
					if (GetType () != typeof (CWifiHandler)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) base.GetType ()).DeclaringType) + ";)V", new JValue (__self)),
								JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) base.GetType ()).DeclaringType) + ";)V", new JValue (__self));
						return;
					}

					// The constructor ID is looked up once and reused for later exact CWifiHandler
					// instances.
					if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComm122_ == IntPtr.Zero)
						id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComm122_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComm122;)V");
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComm122_, new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);

					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComm122_, new JValue (__self));
				} finally {
				}
			}

		}

		/// <summary>
		/// Cached callback for StartUpCmd. It takes no arguments, so no string is marshalled.
		/// </summary>
		static Delegate cb_StartUpCmd;
#pragma warning disable 0169
		static Delegate GetStartUpCmdHandler ()
		{
			if (cb_StartUpCmd == null)
				cb_StartUpCmd = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StartUpCmd);
			return cb_StartUpCmd;
		}

		/// <summary>
		/// Java calls land here when a .NET subclass overrides StartUpCmd, and the call goes on
		/// through the virtual method.
		/// </summary>
		static void n_StartUpCmd (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm122 __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm122> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.StartUpCmd ();
		}
#pragma warning restore 0169

		static IntPtr id_StartUpCmd;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm122']/method[@name='StartUpCmd' and count(parameter)=0]"
		[Register ("StartUpCmd", "()V", "GetStartUpCmdHandler")]
		public virtual unsafe void StartUpCmd ()
		{
			// With no arguments, there is no local reference to create or free around the call.
			if (id_StartUpCmd == IntPtr.Zero)
				id_StartUpCmd = JNIEnv.GetMethodID (class_ref, "StartUpCmd", "()V");
			// Dispatch follows the same exact-type check as the string methods.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_StartUpCmd);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "StartUpCmd", "()V"));
		}

		/// <summary>
		/// Cached callback for WaitPlaybackModeComplete, built once on first registration.
		/// </summary>
		static Delegate cb_WaitPlaybackModeComplete;
#pragma warning disable 0169
		static Delegate GetWaitPlaybackModeCompleteHandler ()
		{
			if (cb_WaitPlaybackModeComplete == null)
				cb_WaitPlaybackModeComplete = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_WaitPlaybackModeComplete);
			return cb_WaitPlaybackModeComplete;
		}

		/// <summary>
		/// Finds the peer for the Java object and calls its virtual WaitPlaybackModeComplete.
		/// </summary>
		static void n_WaitPlaybackModeComplete (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.WifiComm122 __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComm122> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.WaitPlaybackModeComplete ();
		}
#pragma warning restore 0169

		static IntPtr id_WaitPlaybackModeComplete;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm122']/method[@name='WaitPlaybackModeComplete' and count(parameter)=0]"
		[Register ("WaitPlaybackModeComplete", "()V", "GetWaitPlaybackModeCompleteHandler")]
		public virtual unsafe void WaitPlaybackModeComplete ()
		{
			// The method ID is looked up once and shared by all instances.
			if (id_WaitPlaybackModeComplete == IntPtr.Zero)
				id_WaitPlaybackModeComplete = JNIEnv.GetMethodID (class_ref, "WaitPlaybackModeComplete", "()V");
			// An exact instance uses virtual dispatch, and a subclass instance calls this class's
			// Java implementation nonvirtually.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_WaitPlaybackModeComplete);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "WaitPlaybackModeComplete", "()V"));
		}

	}
}
