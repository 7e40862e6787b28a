/*
 * Exposes a Java camera-manager object to C#. Each public method forwards through JNI to the Java
 * method with the same name and signature, then converts the int, long, byte, boolean, string or
 * InetAddress result to a .NET value. Overridable methods also have a static handler getter and an
 * n_ callback, so that when Java invokes a method a managed subclass overrides, the managed
 * override answers. Method IDs and callback delegates are resolved on first use and kept in static
 * fields shared by all instances. Instance calls work through the object's JNI Handle, and the one
 * static method works through class_ref.
 */
using System;
using System.Text;

using Android.Runtime;
using Java.Lang;

namespace Com.Allavia.SDK.Aofcameralib {
	public partial class AllaviaCamManager : global::Java.Lang.Thread {

#pragma warning disable 0169
		/// <summary>
		/// Java reaches this entry point for Allavia_GetCameraFocus_Xvalue through the registered
		/// handler. It finds the managed wrapper for the Java object and runs the virtual C#
		/// method, so an override in a subclass supplies the value Java receives.
		/// </summary>
		static int n_Allavia_GetCameraFocus_Xvalue (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the incoming native__this reference belongs to the JNI
			// frame, so the wrapper lookup must neither take ownership of it nor release it.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Allavia_GetCameraFocus_Xvalue ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Register ties this method to the Java name, the JNI signature "()I" (no arguments, int
		/// result) and the handler getter used to bind overrides. All three strings must match the
		/// Java side exactly, or the method lookup fails at runtime.
		/// </summary>
		[Register ("Allavia_GetCameraFocus_Xvalue", "()I", "GetAllavia_GetCameraFocus_XvalueHandler")]
		public unsafe virtual int Allavia_GetCameraFocus_Xvalue ()
		{
			// The method ID is resolved once against class_ref and then cached in a static field;
			// IntPtr.Zero means it is not yet resolved.
			if (id_Allavia_GetCameraFocus_Xvalue == IntPtr.Zero)
				id_Allavia_GetCameraFocus_Xvalue = JNIEnv.GetMethodID (class_ref, "Allavia_GetCameraFocus_Xvalue", "()I");
			// When the runtime type is exactly this class, a normal virtual JNI call is made. For
			// a managed subclass, the call goes nonvirtually to the Java implementation on
			// ThresholdClass. A virtual call there would dispatch back into the subclass override
			// through the callback, and a base call from that override would then recurse without
			// end.
			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_Allavia_GetCameraFocus_Xvalue);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_GetCameraFocus_Xvalue", "()I"));
		}

#pragma warning disable 0169
		/// <summary>
		/// Returns the delegate that Java binds for overrides of Allavia_GetCameraFocus_Yvalue. It
		/// is created on first use and kept in a static field, so the same instance is reused and
		/// stays reachable while native code refers to it.
		/// </summary>
		static Delegate GetAllavia_GetCameraFocus_YvalueHandler ()
		{
			// The Func type arguments mirror the native call: the JNIEnv pointer, the Java object,
			// then the int result.
			if (cb_Allavia_GetCameraFocus_Yvalue == null)
				cb_Allavia_GetCameraFocus_Yvalue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Allavia_GetCameraFocus_Yvalue);
			return cb_Allavia_GetCameraFocus_Yvalue;
		}

		/// <summary>
		/// Same dispatch path as the X-value callback, but for Allavia_GetCameraFocus_Yvalue.
		/// </summary>
		static int n_Allavia_GetCameraFocus_Yvalue (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Allavia_GetCameraFocus_Yvalue ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Uses the same "()I" shape as the X value. Overriding this method in C# also changes what
		/// Java callers receive, through the handler named here.
		/// </summary>
		[Register ("Allavia_GetCameraFocus_Yvalue", "()I", "GetAllavia_GetCameraFocus_YvalueHandler")]
		public unsafe virtual int Allavia_GetCameraFocus_Yvalue ()
		{
			if (id_Allavia_GetCameraFocus_Yvalue == IntPtr.Zero)
				id_Allavia_GetCameraFocus_Yvalue = JNIEnv.GetMethodID (class_ref, "Allavia_GetCameraFocus_Yvalue", "()I");
			// The nonvirtual branch resolves its method ID on ThresholdClass on every call rather
			// than caching it, so the subclass path does one extra lookup per call.
			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_Allavia_GetCameraFocus_Yvalue);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_GetCameraFocus_Yvalue", "()I"));
		}

#pragma warning disable 0169
		/// <summary>
		/// The _I suffix encodes the int parameter from the signature. The same convention keeps
		/// the two Allavia_SetLvStream handlers apart further down.
		/// </summary>
		static Delegate GetAllavia_GetCameraPara_value_IHandler ()
		{
			if (cb_Allavia_GetCameraPara_value_I == null)
				cb_Allavia_GetCameraPara_value_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, long>) n_Allavia_GetCameraPara_value_I);
			return cb_Allavia_GetCameraPara_value_I;
		}

		/// <summary>
		/// p0 arrives as a plain Java int and passes straight through without conversion; the long
		/// result goes back to Java unchanged.
		/// </summary>
		static long n_Allavia_GetCameraPara_value_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Allavia_GetCameraPara_value (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// The signature "(I)J" means one int parameter and a long result. This wrapper passes any
		/// int value through without range checks; what p0 selects is decided by the Java method.
		/// </summary>
		[Register ("Allavia_GetCameraPara_value", "(I)J", "GetAllavia_GetCameraPara_value_IHandler")]
		public unsafe virtual long Allavia_GetCameraPara_value (int p0)
		{
			if (id_Allavia_GetCameraPara_value_I == IntPtr.Zero)
				id_Allavia_GetCameraPara_value_I = JNIEnv.GetMethodID (class_ref, "Allavia_GetCameraPara_value", "(I)J");
			// JNI takes arguments as a JValue array, here with one slot for the int. stackalloc
			// keeps the array on the stack for the call, which is why the method is marked unsafe.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				return JNIEnv.CallLongMethod  (Handle, id_Allavia_GetCameraPara_value_I, __args);
			else
				return JNIEnv.CallNonvirtualLongMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_GetCameraPara_value", "(I)J"), __args);
		}

		/// <summary>
		/// The empty handler string means there is no callback to bind. Since the method is static,
		/// it has neither an override path nor a ThresholdType check.
		/// </summary>
		[Register ("Allavia_GetDeviceCount", "()I", "")]
		public static unsafe int Allavia_GetDeviceCount ()
		{
			if (id_Allavia_GetDeviceCount == IntPtr.Zero)
				id_Allavia_GetDeviceCount = JNIEnv.GetStaticMethodID (class_ref, "Allavia_GetDeviceCount", "()I");
			// Static methods are called on the class reference instead of an instance Handle, so
			// this needs no AllaviaCamManager instance.
			return JNIEnv.CallStaticIntMethod  (class_ref, id_Allavia_GetDeviceCount);
		}

#pragma warning disable 0169
		static Delegate GetAllavia_GetWifiProtocolTypeHandler ()
		{
			if (cb_Allavia_GetWifiProtocolType == null)
				cb_Allavia_GetWifiProtocolType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte>) n_Allavia_GetWifiProtocolType);
			return cb_Allavia_GetWifiProtocolType;
		}

		/// <summary>
		/// A Java byte is signed, so the value crosses as sbyte with a range of -128 to 127. A
		/// protocol code whose bit pattern is 0xFF therefore reads as -1 here, not 255.
		/// </summary>
		static sbyte n_Allavia_GetWifiProtocolType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Allavia_GetWifiProtocolType ();
		}
#pragma warning restore 0169

		/// <summary>
		/// The signature "()B" maps to CallByteMethod, which yields sbyte in this API; cast to byte
		/// if an unsigned view is needed.
		/// </summary>
		[Register ("Allavia_GetWifiProtocolType", "()B", "GetAllavia_GetWifiProtocolTypeHandler")]
		public unsafe virtual sbyte Allavia_GetWifiProtocolType ()
		{
			if (id_Allavia_GetWifiProtocolType == IntPtr.Zero)
				id_Allavia_GetWifiProtocolType = JNIEnv.GetMethodID (class_ref, "Allavia_GetWifiProtocolType", "()B");
			if (GetType () == ThresholdType)
				return JNIEnv.CallByteMethod  (Handle, id_Allavia_GetWifiProtocolType);
			else
				return JNIEnv.CallNonvirtualByteMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_GetWifiProtocolType", "()B"));
		}

#pragma warning disable 0169
		/// <summary>
		/// Action is used rather than Func because the Java method returns void; the third IntPtr
		/// is the jstring argument.
		/// </summary>
		static Delegate GetAllavia_IsDeviceConnected_Ljava_lang_String_Handler ()
		{
			if (cb_Allavia_IsDeviceConnected_Ljava_lang_String_ == null)
				cb_Allavia_IsDeviceConnected_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Allavia_IsDeviceConnected_Ljava_lang_String_);
			return cb_Allavia_IsDeviceConnected_Ljava_lang_String_;
		}

		static void n_Allavia_IsDeviceConnected_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the Java string argument to a .NET string. DoNotTransfer is used because
			// the caller's JNI frame owns that reference and releases it.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_IsDeviceConnected (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// The signature "(Ljava/lang/String;)V" takes one java.lang.String and returns nothing, so
		/// the C# caller gets no result from this call.
		/// </summary>
		[Register ("Allavia_IsDeviceConnected", "(Ljava/lang/String;)V", "GetAllavia_IsDeviceConnected_Ljava_lang_String_Handler")]
		public unsafe virtual void Allavia_IsDeviceConnected (string p0)
		{
			if (id_Allavia_IsDeviceConnected_Ljava_lang_String_ == IntPtr.Zero)
				id_Allavia_IsDeviceConnected_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "Allavia_IsDeviceConnected", "(Ljava/lang/String;)V");
			// NewString creates a JNI local reference to a Java copy of p0. This method owns that
			// reference and must delete it.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			// The JValue wraps the reference itself, not the characters, so native_p0 has to stay
			// valid until the call returns.
			__args [0] = new JValue (native_p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_IsDeviceConnected_Ljava_lang_String_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_IsDeviceConnected", "(Ljava/lang/String;)V"), __args);
			// Deleting the local reference after the call frees its slot in the thread's limited
			// local reference table. Without this, many calls from one long-running managed thread
			// could fill the table.
			JNIEnv.DeleteLocalRef (native_p0);
		}

#pragma warning disable 0169
		/// <summary>
		/// Creates the bool-returning callback for Allavia_IsManualMode once and caches it for
		/// later registrations.
		/// </summary>
		static Delegate GetAllavia_IsManualModeHandler ()
		{
			if (cb_Allavia_IsManualMode == null)
				cb_Allavia_IsManualMode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Allavia_IsManualMode);
			return cb_Allavia_IsManualMode;
		}

		static bool n_Allavia_IsManualMode (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Allavia_IsManualMode ();
		}
#pragma warning restore 0169

		/// <summary>
		/// The signature "()Z" maps a Java boolean to a C# bool through CallBooleanMethod.
		/// </summary>
		[Register ("Allavia_IsManualMode", "()Z", "GetAllavia_IsManualModeHandler")]
		public unsafe virtual bool Allavia_IsManualMode ()
		{
			if (id_Allavia_IsManualMode == IntPtr.Zero)
				id_Allavia_IsManualMode = JNIEnv.GetMethodID (class_ref, "Allavia_IsManualMode", "()Z");
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod  (Handle, id_Allavia_IsManualMode);
			else
				return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_IsManualMode", "()Z"));
		}

#pragma warning disable 0169
		/// <summary>
		/// This is the callback delegate for Allavia_PauseTCPSession. It has no arguments and no
		/// result, hence Action&lt;IntPtr, IntPtr&gt;.
		/// </summary>
		static Delegate GetAllavia_PauseTCPSessionHandler ()
		{
			if (cb_Allavia_PauseTCPSession == null)
				cb_Allavia_PauseTCPSession = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_PauseTCPSession);
			return cb_Allavia_PauseTCPSession;
		}

		static void n_Allavia_PauseTCPSession (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_PauseTCPSession ();
		}
#pragma warning restore 0169

		/// <summary>
		/// A void call with no arguments. This wrapper imposes no ordering against
		/// Allavia_ReStartTCPSession; any such rule comes from the Java side.
		/// </summary>
		[Register ("Allavia_PauseTCPSession", "()V", "GetAllavia_PauseTCPSessionHandler")]
		public unsafe virtual void Allavia_PauseTCPSession ()
		{
			if (id_Allavia_PauseTCPSession == IntPtr.Zero)
				id_Allavia_PauseTCPSession = JNIEnv.GetMethodID (class_ref, "Allavia_PauseTCPSession", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_PauseTCPSession);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_PauseTCPSession", "()V"));
		}

#pragma warning disable 0169
		static Delegate GetAllavia_ReStartTCPSessionHandler ()
		{
			if (cb_Allavia_ReStartTCPSession == null)
				cb_Allavia_ReStartTCPSession = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_ReStartTCPSession);
			return cb_Allavia_ReStartTCPSession;
		}

		static void n_Allavia_ReStartTCPSession (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_ReStartTCPSession ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards the same way as Allavia_PauseTCPSession, and nothing here checks that a pause
		/// came first.
		/// </summary>
		[Register ("Allavia_ReStartTCPSession", "()V", "GetAllavia_ReStartTCPSessionHandler")]
		public unsafe virtual void Allavia_ReStartTCPSession ()
		{
			if (id_Allavia_ReStartTCPSession == IntPtr.Zero)
				id_Allavia_ReStartTCPSession = JNIEnv.GetMethodID (class_ref, "Allavia_ReStartTCPSession", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_ReStartTCPSession);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_ReStartTCPSession", "()V"));
		}

#pragma warning disable 0169
		/// <summary>
		/// Handler getter for Allavia_SendConnectedMsg. It follows the same create-once,
		/// cache-in-static pattern as the others.
		/// </summary>
		static Delegate GetAllavia_SendConnectedMsgHandler ()
		{
			if (cb_Allavia_SendConnectedMsg == null)
				cb_Allavia_SendConnectedMsg = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_SendConnectedMsg);
			return cb_Allavia_SendConnectedMsg;
		}

		static void n_Allavia_SendConnectedMsg (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_SendConnectedMsg ();
		}
#pragma warning restore 0169

		/// <summary>
		/// A void call with no arguments, forwarded on the instance Handle. Overrides are reached
		/// from Java through the handler named in Register.
		/// </summary>
		[Register ("Allavia_SendConnectedMsg", "()V", "GetAllavia_SendConnectedMsgHandler")]
		public unsafe virtual void Allavia_SendConnectedMsg ()
		{
			if (id_Allavia_SendConnectedMsg == IntPtr.Zero)
				id_Allavia_SendConnectedMsg = JNIEnv.GetMethodID (class_ref, "Allavia_SendConnectedMsg", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_SendConnectedMsg);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_SendConnectedMsg", "()V"));
		}

#pragma warning disable 0169
		/// <summary>
		/// Handler for the parameterless Allavia_SetLvStream overload. Its cb_ and id_ fields carry
		/// no suffix, while the (int, long, int) overload uses _IJI fields, so each Java overload
		/// is resolved and bound separately.
		/// </summary>
		static Delegate GetAllavia_SetLvStreamHandler ()
		{
			if (cb_Allavia_SetLvStream == null)
				cb_Allavia_SetLvStream = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_SetLvStream);
			return cb_Allavia_SetLvStream;
		}

		static void n_Allavia_SetLvStream (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_SetLvStream ();
		}
#pragma warning restore 0169

		/// <summary>
		/// "()V" selects the no-argument Java overload. GetMethodID matches on name and signature
		/// together, so this string is what tells the two overloads apart.
		/// </summary>
		[Register ("Allavia_SetLvStream", "()V", "GetAllavia_SetLvStreamHandler")]
		public unsafe virtual void Allavia_SetLvStream ()
		{
			if (id_Allavia_SetLvStream == IntPtr.Zero)
				id_Allavia_SetLvStream = JNIEnv.GetMethodID (class_ref, "Allavia_SetLvStream", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_SetLvStream);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_SetLvStream", "()V"));
		}

#pragma warning disable 0169
		/// <summary>
		/// The delegate type lists int, long, int after the two pointers, matching "(IJI)V".
		/// </summary>
		static Delegate GetAllavia_SetLvStream_IJIHandler ()
		{
			if (cb_Allavia_SetLvStream_IJI == null)
				cb_Allavia_SetLvStream_IJI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, long, int>) n_Allavia_SetLvStream_IJI);
			return cb_Allavia_SetLvStream_IJI;
		}

		/// <summary>
		/// The three typed arguments make C# overload resolution pick the three-parameter
		/// Allavia_SetLvStream, so an override of that overload is the one Java reaches.
		/// </summary>
		static void n_Allavia_SetLvStream_IJI (IntPtr jnienv, IntPtr native__this, int p0, long p1, int p2)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_SetLvStream (p0, p1, p2);
		}
#pragma warning restore 0169

		[Register ("Allavia_SetLvStream", "(IJI)V", "GetAllavia_SetLvStream_IJIHandler")]
		public unsafe virtual void Allavia_SetLvStream (int p0, long p1, int p2)
		{
			if (id_Allavia_SetLvStream_IJI == IntPtr.Zero)
				id_Allavia_SetLvStream_IJI = JNIEnv.GetMethodID (class_ref, "Allavia_SetLvStream", "(IJI)V");
			// Three slots are filled in signature order: int, long, int. Putting p1 anywhere else
			// would hand a 64-bit value to a slot that Java reads as 32-bit.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_SetLvStream_IJI, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_SetLvStream", "(IJI)V"), __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// Handler getter for Allavia_StartCamManager, created on first request and then reused.
		/// </summary>
		static Delegate GetAllavia_StartCamManagerHandler ()
		{
			if (cb_Allavia_StartCamManager == null)
				cb_Allavia_StartCamManager = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_StartCamManager);
			return cb_Allavia_StartCamManager;
		}

		static void n_Allavia_StartCamManager (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_StartCamManager ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Like every instance method here, this relies on Handle referring to a live Java object;
		/// the call itself only forwards to Java.
		/// </summary>
		[Register ("Allavia_StartCamManager", "()V", "GetAllavia_StartCamManagerHandler")]
		public unsafe virtual void Allavia_StartCamManager ()
		{
			if (id_Allavia_StartCamManager == IntPtr.Zero)
				id_Allavia_StartCamManager = JNIEnv.GetMethodID (class_ref, "Allavia_StartCamManager", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_StartCamManager);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_StartCamManager", "()V"));
		}

#pragma warning disable 0169
		static Delegate GetAllavia_StopDevice_Ljava_lang_String_Handler ()
		{
			if (cb_Allavia_StopDevice_Ljava_lang_String_ == null)
				cb_Allavia_StopDevice_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Allavia_StopDevice_Ljava_lang_String_);
			return cb_Allavia_StopDevice_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed path for Allavia_StopDevice. It converts the jstring the same way as the
		/// Allavia_IsDeviceConnected callback.
		/// </summary>
		static void n_Allavia_StopDevice_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_StopDevice (p0);
		}
#pragma warning restore 0169

		[Register ("Allavia_StopDevice", "(Ljava/lang/String;)V", "GetAllavia_StopDevice_Ljava_lang_String_Handler")]
		public unsafe virtual void Allavia_StopDevice (string p0)
		{
			if (id_Allavia_StopDevice_Ljava_lang_String_ == IntPtr.Zero)
				id_Allavia_StopDevice_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "Allavia_StopDevice", "(Ljava/lang/String;)V");
			// Same local-reference rule as Allavia_IsDeviceConnected: create the reference, call,
			// then delete it.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_StopDevice_Ljava_lang_String_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_StopDevice", "(Ljava/lang/String;)V"), __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

#pragma warning disable 0169
		/// <summary>
		/// Handler getter for Allavia_deAllaviaCamManager, cached in its static cb_ field.
		/// </summary>
		static Delegate GetAllavia_deAllaviaCamManagerHandler ()
		{
			if (cb_Allavia_deAllaviaCamManager == null)
				cb_Allavia_deAllaviaCamManager = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_deAllaviaCamManager);
			return cb_Allavia_deAllaviaCamManager;
		}

		static void n_Allavia_deAllaviaCamManager (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_deAllaviaCamManager ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards with no arguments. The wrapper object and its Handle are left as they are,
		/// since any teardown happens only on the Java side.
		/// </summary>
		[Register ("Allavia_deAllaviaCamManager", "()V", "GetAllavia_deAllaviaCamManagerHandler")]
		public unsafe virtual void Allavia_deAllaviaCamManager ()
		{
			if (id_Allavia_deAllaviaCamManager == IntPtr.Zero)
				id_Allavia_deAllaviaCamManager = JNIEnv.GetMethodID (class_ref, "Allavia_deAllaviaCamManager", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_deAllaviaCamManager);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_deAllaviaCamManager", "()V"));
		}

#pragma warning disable 0169
		static Delegate GetAllavia_getBroadcastAddrHandler ()
		{
			if (cb_Allavia_getBroadcastAddr == null)
				cb_Allavia_getBroadcastAddr = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_getBroadcastAddr);
			return cb_Allavia_getBroadcastAddr;
		}

		/// <summary>
		/// ToLocalJniHandle turns the managed InetAddress returned by the override into a JNI local
		/// reference that is handed back to Java as the native method's result.
		/// </summary>
		static IntPtr n_Allavia_getBroadcastAddr (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Allavia_getBroadcastAddr ());
		}
#pragma warning restore 0169

		/// <summary>
		/// The Java return type java.net.InetAddress surfaces as the Java.Net.InetAddress wrapper
		/// type.
		/// </summary>
		[Register ("Allavia_getBroadcastAddr", "()Ljava/net/InetAddress;", "GetAllavia_getBroadcastAddrHandler")]
		public unsafe virtual global::Java.Net.InetAddress Allavia_getBroadcastAddr ()
		{
			if (id_Allavia_getBroadcastAddr == IntPtr.Zero)
				id_Allavia_getBroadcastAddr = JNIEnv.GetMethodID (class_ref, "Allavia_getBroadcastAddr", "()Ljava/net/InetAddress;");
			// TransferLocalRef hands the reference returned by the call to the wrapper, which then
			// becomes responsible for releasing it.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<Java.Net.InetAddress>  (JNIEnv.CallObjectMethod  (Handle, id_Allavia_getBroadcastAddr), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<Java.Net.InetAddress>  (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_getBroadcastAddr", "()Ljava/net/InetAddress;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// Handler getter for Allavia_getConnectedBSSID. The Func result is an IntPtr because Java
		/// expects a jstring back.
		/// </summary>
		static Delegate GetAllavia_getConnectedBSSIDHandler ()
		{
			if (cb_Allavia_getConnectedBSSID == null)
				cb_Allavia_getConnectedBSSID = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_getConnectedBSSID);
			return cb_Allavia_getConnectedBSSID;
		}

		static IntPtr n_Allavia_getConnectedBSSID (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString converts the override's .NET string into a new Java string reference,
			// which is returned to Java as the result.
			return JNIEnv.NewString (__this.Allavia_getConnectedBSSID ());
		}
#pragma warning restore 0169

		[Register ("Allavia_getConnectedBSSID", "()Ljava/lang/String;", "GetAllavia_getConnectedBSSIDHandler")]
		public unsafe virtual string Allavia_getConnectedBSSID ()
		{
			if (id_Allavia_getConnectedBSSID == IntPtr.Zero)
				id_Allavia_getConnectedBSSID = JNIEnv.GetMethodID (class_ref, "Allavia_getConnectedBSSID", "()Ljava/lang/String;");
			// GetString with TransferLocalRef reads the returned jstring into a .NET string and
			// releases the local reference, so the caller gets a managed string with no JNI
			// cleanup to do.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_getConnectedBSSID), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_getConnectedBSSID", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// Handler getter for Allavia_getConnectedSSID, with the same jstring-returning shape as
		/// the BSSID handler.
		/// </summary>
		static Delegate GetAllavia_getConnectedSSIDHandler ()
		{
			if (cb_Allavia_getConnectedSSID == null)
				cb_Allavia_getConnectedSSID = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_getConnectedSSID);
			return cb_Allavia_getConnectedSSID;
		}

		static IntPtr n_Allavia_getConnectedSSID (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the override's managed result into a Java string before returning it,
			// mirroring the BSSID callback.
			return JNIEnv.NewString (__this.Allavia_getConnectedSSID ());
		}
#pragma warning restore 0169

		[Register ("Allavia_getConnectedSSID", "()Ljava/lang/String;", "GetAllavia_getConnectedSSIDHandler")]
		public unsafe virtual string Allavia_getConnectedSSID ()
		{
			if (id_Allavia_getConnectedSSID == IntPtr.Zero)
				id_Allavia_getConnectedSSID = JNIEnv.GetMethodID (class_ref, "Allavia_getConnectedSSID", "()Ljava/lang/String;");
			// Reads the jstring into a .NET string and releases the local reference in a single
			// step, as in Allavia_getConnectedBSSID.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_getConnectedSSID), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_getConnectedSSID", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// Handler getter for Allavia_getFWVersion; its delegate returns an IntPtr that carries a
		/// jstring.
		/// </summary>
		static Delegate GetAllavia_getFWVersionHandler ()
		{
			if (cb_Allavia_getFWVersion == null)
				cb_Allavia_getFWVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_getFWVersion);
			return cb_Allavia_getFWVersion;
		}

		/// <summary>
		/// Pairs with the Register attribute for Allavia_getFWVersion, which uses the same handler
		/// to send Java calls to overrides.
		/// </summary>
		static IntPtr n_Allavia_getFWVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The override's string is copied into a new Java string reference and returned to
			// Java as the result.
			return JNIEnv.NewString (__this.Allavia_getFWVersion ());
		}
#pragma warning restore 0169
	}
}
