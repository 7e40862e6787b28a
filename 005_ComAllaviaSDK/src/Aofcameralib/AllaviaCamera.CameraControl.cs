/*
 * Exposes the instance methods of a Java camera class to .NET through JNI, one member per Java
 * method, in both directions. A call from .NET enters a public virtual member. That member looks
 * up the Java method ID once, keeps it in a static id_ field and passes int arguments through
 * JValue. It then converts the result into a managed int, sbyte, bool, string or wrapped object. A
 * call from Java into a managed subclass arrives at a static n_ callback, whose delegate a
 * Get...Handler method builds once and keeps in a cb_ field. Each Register attribute names its
 * handler by string, and the callback resolves the managed instance and calls the virtual member,
 * so a subclass override runs.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Allavia.SDK.Aofcameralib
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']"
	public partial class AllaviaCamera : global::Java.Lang.Object
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='GetCameraFocus_Yvalue' and count(parameter)=0]"
		public unsafe virtual int CameraFocus_Yvalue {
			// Binds this getter to the Java method GetCameraFocus_Yvalue with signature ()I. That
			// signature means no arguments and a Java int result, which maps directly onto a C#
			// int.
			[global::Android.Runtime.Register ("GetCameraFocus_Yvalue", "()I", "GetGetCameraFocus_YvalueHandler")]
			get {
				// IntPtr.Zero means the method ID has not been resolved yet. The first call on any
				// instance looks it up against class_ref, and every later call reuses the static
				// field.
				if (id_GetCameraFocus_Yvalue == IntPtr.Zero)
					id_GetCameraFocus_Yvalue = JNIEnv.GetMethodID (class_ref, "GetCameraFocus_Yvalue", "()I");
				// When the runtime type is exactly the binding type, a normal virtual JNI call
				// lets Java pick the implementation. For a managed subclass the call goes
				// nonvirtually to ThresholdClass, so the Java base method runs; a virtual call
				// there would route a base call from an override back into that same override.
				// This branch looks up its method ID on each call rather than using the cached
				// one.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_GetCameraFocus_Yvalue);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetCameraFocus_Yvalue", "()I"));
			}
		}

		#pragma warning disable 0169
		/// <summary>
		/// Nothing in C# calls this directly; it is found only by the name given in the Register
		/// attribute on DSCProtocolVersion. Renaming it breaks that link.
		/// </summary>
		static Delegate GetGetDSCProtocolVersionHandler ()
		{
			// Builds the delegate on first request and stores it in cb_GetDSCProtocolVersion for
			// later requests. JNINativeWrapper.CreateDelegate wraps the callback so that an
			// exception thrown inside it goes to the runtime's handling instead of escaping
			// through native code.
			if (cb_GetDSCProtocolVersion == null)
				cb_GetDSCProtocolVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDSCProtocolVersion);
			return cb_GetDSCProtocolVersion;
		}

		/// <summary>
		/// Entry point when Java invokes GetDSCProtocolVersion on a Java object backed by a managed
		/// instance. jnienv and native__this are supplied by the JNI call.
		/// </summary>
		static int n_GetDSCProtocolVersion (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves ownership of native__this with the calling native frame,
			// because the wrapper must not delete a reference it did not create. GetObject finds
			// the managed peer registered for that Java object.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reading the virtual property runs a subclass override when one exists. The resulting
			// int goes back to Java unchanged.
			return __this.DSCProtocolVersion;
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='GetDSCProtocolVersion' and count(parameter)=0]"
		public unsafe virtual int DSCProtocolVersion {
			// Binds the getter to GetDSCProtocolVersion: no arguments, Java int result.
			[global::Android.Runtime.Register ("GetDSCProtocolVersion", "()I", "GetGetDSCProtocolVersionHandler")]
			get {
				// The ID depends only on the Java class, so one static cache serves every
				// instance.
				if (id_GetDSCProtocolVersion == IntPtr.Zero)
					id_GetDSCProtocolVersion = JNIEnv.GetMethodID (class_ref, "GetDSCProtocolVersion", "()I");
				// Same dispatch rule: the exact binding type calls virtually, and a subclass
				// reaches the Java base implementation nonvirtually.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_GetDSCProtocolVersion);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetDSCProtocolVersion", "()I"));
			}
		}

		#pragma warning disable 0169
		/// <summary>
		/// Registered by name for IsCameraBootFinish. The Func&lt;IntPtr, IntPtr, bool&gt; shape
		/// matches a ()Z native method taking the environment and this.
		/// </summary>
		static Delegate GetIsCameraBootFinishHandler ()
		{
			// Built lazily and reused from cb_IsCameraBootFinish on later requests.
			if (cb_IsCameraBootFinish == null)
				cb_IsCameraBootFinish = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsCameraBootFinish);
			return cb_IsCameraBootFinish;
		}

		/// <summary>
		/// Java calls this when IsCameraBootFinish is invoked on an object with a managed peer.
		/// </summary>
		static bool n_IsCameraBootFinish (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The bool from the managed property, or from its override, becomes the Java boolean
			// result.
			return __this.IsCameraBootFinish;
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='IsCameraBootFinish' and count(parameter)=0]"
		public unsafe virtual bool IsCameraBootFinish {
			// ()Z is the JNI code for a Java boolean. CallBooleanMethod converts the returned
			// jboolean to a C# bool.
			[global::Android.Runtime.Register ("IsCameraBootFinish", "()Z", "GetIsCameraBootFinishHandler")]
			get {
				// Same lazy ID cache, keyed to the ()Z signature; a signature that differs from
				// the Java declaration makes the lookup fail.
				if (id_IsCameraBootFinish == IntPtr.Zero)
					id_IsCameraBootFinish = JNIEnv.GetMethodID (class_ref, "IsCameraBootFinish", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_IsCameraBootFinish);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "IsCameraBootFinish", "()Z"));
			}
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for WifiProtocolType. Its delegate returns sbyte because the Java method returns
		/// a byte.
		/// </summary>
		static Delegate GetGetWifiProtocolTypeHandler ()
		{
			// Created once and cached in cb_GetWifiProtocolType.
			if (cb_GetWifiProtocolType == null)
				cb_GetWifiProtocolType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte>) n_GetWifiProtocolType);
			return cb_GetWifiProtocolType;
		}

		/// <summary>
		/// Forwards a Java call of GetWifiProtocolType to the managed property on the resolved
		/// instance.
		/// </summary>
		static sbyte n_GetWifiProtocolType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The sbyte is returned as the Java byte with its bits unchanged.
			return __this.WifiProtocolType;
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='GetWifiProtocolType' and count(parameter)=0]"
		public unsafe virtual sbyte WifiProtocolType {
			// ()B is a Java byte, which is signed 8-bit, so it maps onto sbyte rather than byte.
			// For example, a Java byte of -1 arrives here as sbyte -1, not as 255.
			[global::Android.Runtime.Register ("GetWifiProtocolType", "()B", "GetGetWifiProtocolTypeHandler")]
			get {
				if (id_GetWifiProtocolType == IntPtr.Zero)
					id_GetWifiProtocolType = JNIEnv.GetMethodID (class_ref, "GetWifiProtocolType", "()B");
				// CallByteMethod and CallNonvirtualByteMethod both yield sbyte, matching the
				// property type.
				if (GetType () == ThresholdType)
					return JNIEnv.CallByteMethod (Handle, id_GetWifiProtocolType);
				else
					return JNIEnv.CallNonvirtualByteMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetWifiProtocolType", "()B"));
			}
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for the void AllaviaCameraStop. An Action delegate is used because nothing is
		/// returned to Java.
		/// </summary>
		static Delegate GetAllaviaCameraStopHandler ()
		{
			// Cached after the first build so the same delegate is handed out each time.
			if (cb_AllaviaCameraStop == null)
				cb_AllaviaCameraStop = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_AllaviaCameraStop);
			return cb_AllaviaCameraStop;
		}

		/// <summary>
		/// Runs when Java calls AllaviaCameraStop on a managed-backed object.
		/// </summary>
		static void n_AllaviaCameraStop (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The call goes through the virtual method, so a subclass can intercept the stop
			// request.
			__this.AllaviaCameraStop ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='AllaviaCameraStop' and count(parameter)=0]"
		[global::Android.Runtime.Register ("AllaviaCameraStop", "()V", "GetAllaviaCameraStopHandler")]
		public unsafe virtual void AllaviaCameraStop ()
		{
			// Resolves the ()V method ID once and caches it.
			if (id_AllaviaCameraStop == IntPtr.Zero)
				id_AllaviaCameraStop = JNIEnv.GetMethodID (class_ref, "AllaviaCameraStop", "()V");
			// The subclass path runs the Java base AllaviaCameraStop instead of dispatching back
			// into managed code.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_AllaviaCameraStop);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "AllaviaCameraStop", "()V"));
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for a string-returning method. The IntPtr result is the jstring handed back to
		/// Java.
		/// </summary>
		static Delegate GetAllavia_getFWVersionHandler ()
		{
			if (cb_Allavia_getFWVersion == null)
				cb_Allavia_getFWVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_getFWVersion);
			return cb_Allavia_getFWVersion;
		}

		/// <summary>
		/// Forwards a Java call of Allavia_getFWVersion into managed code.
		/// </summary>
		static IntPtr n_Allavia_getFWVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString creates a Java string from the managed result, and its local reference
			// becomes the return value of the native method.
			return JNIEnv.NewString (__this.Allavia_getFWVersion ());
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='Allavia_getFWVersion' and count(parameter)=0]"
		[global::Android.Runtime.Register ("Allavia_getFWVersion", "()Ljava/lang/String;", "GetAllavia_getFWVersionHandler")]
		public unsafe virtual string Allavia_getFWVersion ()
		{
			// The signature ()Ljava/lang/String; declares a java.lang.String result.
			if (id_Allavia_getFWVersion == IntPtr.Zero)
				id_Allavia_getFWVersion = JNIEnv.GetMethodID (class_ref, "Allavia_getFWVersion", "()Ljava/lang/String;");
			// GetString with TransferLocalRef reads the returned jstring into a managed string and
			// releases the local reference, so repeated calls leave no local references behind.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_Allavia_getFWVersion), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_getFWVersion", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for the void CameraCapture, registered by name through the attribute below.
		/// </summary>
		static Delegate GetCameraCaptureHandler ()
		{
			// Built on first use and reused after that.
			if (cb_CameraCapture == null)
				cb_CameraCapture = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CameraCapture);
			return cb_CameraCapture;
		}

		static void n_CameraCapture (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Dispatches to the virtual CameraCapture so an override in a subclass runs.
			__this.CameraCapture ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraCapture' and count(parameter)=0]"
		[global::Android.Runtime.Register ("CameraCapture", "()V", "GetCameraCaptureHandler")]
		public unsafe virtual void CameraCapture ()
		{
			// Caches the ()V method ID for CameraCapture.
			if (id_CameraCapture == IntPtr.Zero)
				id_CameraCapture = JNIEnv.GetMethodID (class_ref, "CameraCapture", "()V");
			// The virtual path for the exact type and the nonvirtual path for subclasses mirror
			// the other members.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_CameraCapture);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraCapture", "()V"));
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for a method with one int argument. The extra int in the Action signature
		/// carries p0 from Java.
		/// </summary>
		static Delegate GetCameraDSC_CAP_OPERAT_MODE_IHandler ()
		{
			// Cached in cb_CameraDSC_CAP_OPERAT_MODE_I after the first request.
			if (cb_CameraDSC_CAP_OPERAT_MODE_I == null)
				cb_CameraDSC_CAP_OPERAT_MODE_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_CameraDSC_CAP_OPERAT_MODE_I);
			return cb_CameraDSC_CAP_OPERAT_MODE_I;
		}

		/// <summary>
		/// p0 arrives as a raw Java int and is passed on without conversion.
		/// </summary>
		static void n_CameraDSC_CAP_OPERAT_MODE_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// No range check is made here, so which values are accepted is left to the virtual
			// method and the Java code.
			__this.CameraDSC_CAP_OPERAT_MODE (p0);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraDSC_CAP_OPERAT_MODE' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("CameraDSC_CAP_OPERAT_MODE", "(I)V", "GetCameraDSC_CAP_OPERAT_MODE_IHandler")]
		public unsafe virtual void CameraDSC_CAP_OPERAT_MODE (int p0)
		{
			// (I)V means one int argument and no result.
			if (id_CameraDSC_CAP_OPERAT_MODE_I == IntPtr.Zero)
				id_CameraDSC_CAP_OPERAT_MODE_I = JNIEnv.GetMethodID (class_ref, "CameraDSC_CAP_OPERAT_MODE", "(I)V");
			// JValue wraps p0 so JNI passes it as the single int argument. The value is not
			// validated before the call.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_CameraDSC_CAP_OPERAT_MODE_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraDSC_CAP_OPERAT_MODE", "(I)V"), new JValue (p0));
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for a method taking an int and returning a Java object.
		/// </summary>
		static Delegate GetCameraDSC_GetParaInfo_IHandler ()
		{
			// Func<IntPtr, IntPtr, int, IntPtr> carries the int argument in and a Java object
			// reference out.
			if (cb_CameraDSC_GetParaInfo_I == null)
				cb_CameraDSC_GetParaInfo_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_CameraDSC_GetParaInfo_I);
			return cb_CameraDSC_GetParaInfo_I;
		}

		/// <summary>
		/// Forwards Java's call with p0 to the managed CameraDSC_GetParaInfo.
		/// </summary>
		static IntPtr n_CameraDSC_GetParaInfo_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a local reference to the Java peer of the returned
			// managed object.
			return JNIEnv.ToLocalJniHandle (__this.CameraDSC_GetParaInfo (p0));
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraDSC_GetParaInfo' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("CameraDSC_GetParaInfo", "(I)Ljava/lang/Object;", "GetCameraDSC_GetParaInfo_IHandler")]
		public unsafe virtual global::Java.Lang.Object CameraDSC_GetParaInfo (int p0)
		{
			// The declared result is plain java.lang.Object, so the Java side may return objects
			// of any class.
			if (id_CameraDSC_GetParaInfo_I == IntPtr.Zero)
				id_CameraDSC_GetParaInfo_I = JNIEnv.GetMethodID (class_ref, "CameraDSC_GetParaInfo", "(I)Ljava/lang/Object;");
			// The result is wrapped as a general Java.Lang.Object. Callers must cast it
			// themselves, for example with JavaCast, to reach a more specific binding type.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (Handle, id_CameraDSC_GetParaInfo_I, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraDSC_GetParaInfo", "(I)Ljava/lang/Object;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for a method with two int arguments. Its Action delegate has two int slots after
		/// the environment and this.
		/// </summary>
		static Delegate GetCameraDSC_SetTouchFocus_IIHandler ()
		{
			// Created once and kept in cb_CameraDSC_SetTouchFocus_II.
			if (cb_CameraDSC_SetTouchFocus_II == null)
				cb_CameraDSC_SetTouchFocus_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_CameraDSC_SetTouchFocus_II);
			return cb_CameraDSC_SetTouchFocus_II;
		}

		/// <summary>
		/// p0 and p1 arrive in the order declared by the (II)V signature.
		/// </summary>
		static void n_CameraDSC_SetTouchFocus_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The order of the arguments is kept when calling the managed method; swapping them
			// would exchange the two values Java sent.
			__this.CameraDSC_SetTouchFocus (p0, p1);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraDSC_SetTouchFocus' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("CameraDSC_SetTouchFocus", "(II)V", "GetCameraDSC_SetTouchFocus_IIHandler")]
		public unsafe virtual void CameraDSC_SetTouchFocus (int p0, int p1)
		{
			// (II)V: two int arguments, no result.
			if (id_CameraDSC_SetTouchFocus_II == IntPtr.Zero)
				id_CameraDSC_SetTouchFocus_II = JNIEnv.GetMethodID (class_ref, "CameraDSC_SetTouchFocus", "(II)V");
			// The two JValue arguments must stay in p0, p1 order to match the Java parameter list.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_CameraDSC_SetTouchFocus_II, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraDSC_SetTouchFocus", "(II)V"), new JValue (p0), new JValue (p1));
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for CameraDSC_SetZoomStatus with one int argument.
		/// </summary>
		static Delegate GetCameraDSC_SetZoomStatus_IHandler ()
		{
			// Built once and reused from cb_CameraDSC_SetZoomStatus_I.
			if (cb_CameraDSC_SetZoomStatus_I == null)
				cb_CameraDSC_SetZoomStatus_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_CameraDSC_SetZoomStatus_I);
			return cb_CameraDSC_SetZoomStatus_I;
		}

		/// <summary>
		/// Receives the int argument from Java and forwards it unchanged.
		/// </summary>
		static void n_CameraDSC_SetZoomStatus_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CameraDSC_SetZoomStatus (p0);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraDSC_SetZoomStatus' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("CameraDSC_SetZoomStatus", "(I)V", "GetCameraDSC_SetZoomStatus_IHandler")]
		public unsafe virtual void CameraDSC_SetZoomStatus (int p0)
		{
			// Caches the (I)V method ID.
			if (id_CameraDSC_SetZoomStatus_I == IntPtr.Zero)
				id_CameraDSC_SetZoomStatus_I = JNIEnv.GetMethodID (class_ref, "CameraDSC_SetZoomStatus", "(I)V");
			// p0 passes through JValue exactly as given; the binding does no checks.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_CameraDSC_SetZoomStatus_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraDSC_SetZoomStatus", "(I)V"), new JValue (p0));
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for the argument-free void CameraEnterLiveView.
		/// </summary>
		static Delegate GetCameraEnterLiveViewHandler ()
		{
			// Cached after the first build.
			if (cb_CameraEnterLiveView == null)
				cb_CameraEnterLiveView = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CameraEnterLiveView);
			return cb_CameraEnterLiveView;
		}

		/// <summary>
		/// Java calls this when CameraEnterLiveView is invoked on a managed-backed object.
		/// </summary>
		static void n_CameraEnterLiveView (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CameraEnterLiveView ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraEnterLiveView' and count(parameter)=0]"
		[global::Android.Runtime.Register ("CameraEnterLiveView", "()V", "GetCameraEnterLiveViewHandler")]
		public unsafe virtual void CameraEnterLiveView ()
		{
			// Caches the ()V method ID for CameraEnterLiveView.
			if (id_CameraEnterLiveView == IntPtr.Zero)
				id_CameraEnterLiveView = JNIEnv.GetMethodID (class_ref, "CameraEnterLiveView", "()V");
			// For a subclass, ThresholdClass supplies the Java base implementation that runs.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_CameraEnterLiveView);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraEnterLiveView", "()V"));
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for CameraEnterPlayback, which takes one int.
		/// </summary>
		static Delegate GetCameraEnterPlayback_IHandler ()
		{
			// Stored in cb_CameraEnterPlayback_I so later requests get the same delegate.
			if (cb_CameraEnterPlayback_I == null)
				cb_CameraEnterPlayback_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_CameraEnterPlayback_I);
			return cb_CameraEnterPlayback_I;
		}

		/// <summary>
		/// Forwards Java's int argument to the managed method.
		/// </summary>
		static void n_CameraEnterPlayback_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CameraEnterPlayback (p0);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraEnterPlayback' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("CameraEnterPlayback", "(I)V", "GetCameraEnterPlayback_IHandler")]
		public unsafe virtual void CameraEnterPlayback (int p0)
		{
			// (I)V method ID, resolved once.
			if (id_CameraEnterPlayback_I == IntPtr.Zero)
				id_CameraEnterPlayback_I = JNIEnv.GetMethodID (class_ref, "CameraEnterPlayback", "(I)V");
			// p0 is wrapped in JValue as the single int argument.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_CameraEnterPlayback_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraEnterPlayback", "(I)V"), new JValue (p0));
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for the void, argument-free CameraFormatSD.
		/// </summary>
		static Delegate GetCameraFormatSDHandler ()
		{
			// Created lazily and cached.
			if (cb_CameraFormatSD == null)
				cb_CameraFormatSD = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CameraFormatSD);
			return cb_CameraFormatSD;
		}

		/// <summary>
		/// Java's call of CameraFormatSD on a managed-backed object lands here.
		/// </summary>
		static void n_CameraFormatSD (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CameraFormatSD ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraFormatSD' and count(parameter)=0]"
		[global::Android.Runtime.Register ("CameraFormatSD", "()V", "GetCameraFormatSDHandler")]
		public unsafe virtual void CameraFormatSD ()
		{
			// Caches the ()V method ID.
			if (id_CameraFormatSD == IntPtr.Zero)
				id_CameraFormatSD = JNIEnv.GetMethodID (class_ref, "CameraFormatSD", "()V");
			// A subclass call runs the Java base method nonvirtually.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_CameraFormatSD);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraFormatSD", "()V"));
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for a string-returning method. The IntPtr result is a jstring.
		/// </summary>
		static Delegate GetCameraGetAPPNameInTagHandler ()
		{
			// Built once and kept in cb_CameraGetAPPNameInTag.
			if (cb_CameraGetAPPNameInTag == null)
				cb_CameraGetAPPNameInTag = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGetAPPNameInTag);
			return cb_CameraGetAPPNameInTag;
		}

		static IntPtr n_CameraGetAPPNameInTag (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed string is turned into a new Java string for the return value.
			return JNIEnv.NewString (__this.CameraGetAPPNameInTag ());
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGetAPPNameInTag' and count(parameter)=0]"
		[global::Android.Runtime.Register ("CameraGetAPPNameInTag", "()Ljava/lang/String;", "GetCameraGetAPPNameInTagHandler")]
		public unsafe virtual string CameraGetAPPNameInTag ()
		{
			// ()Ljava/lang/String;: no arguments, Java string result.
			if (id_CameraGetAPPNameInTag == IntPtr.Zero)
				id_CameraGetAPPNameInTag = JNIEnv.GetMethodID (class_ref, "CameraGetAPPNameInTag", "()Ljava/lang/String;");
			// The returned local reference is consumed by GetString and released once its text has
			// been read.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_CameraGetAPPNameInTag), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGetAPPNameInTag", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for CameraGetCapNum, whose delegate returns an int.
		/// </summary>
		static Delegate GetCameraGetCapNumHandler ()
		{
			// Cached after first creation.
			if (cb_CameraGetCapNum == null)
				cb_CameraGetCapNum = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_CameraGetCapNum);
			return cb_CameraGetCapNum;
		}

		/// <summary>
		/// Forwards Java's call to the managed CameraGetCapNum.
		/// </summary>
		static int n_CameraGetCapNum (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The int result is returned to Java without conversion.
			return __this.CameraGetCapNum ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGetCapNum' and count(parameter)=0]"
		[global::Android.Runtime.Register ("CameraGetCapNum", "()I", "GetCameraGetCapNumHandler")]
		public unsafe virtual int CameraGetCapNum ()
		{
			if (id_CameraGetCapNum == IntPtr.Zero)
				id_CameraGetCapNum = JNIEnv.GetMethodID (class_ref, "CameraGetCapNum", "()I");
			// CallIntMethod returns the Java int directly as a C# int.
			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod (Handle, id_CameraGetCapNum);
			else
				return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGetCapNum", "()I"));
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for a method returning an AllaviaDSCStatus object, passed across JNI as an
		/// IntPtr reference.
		/// </summary>
		static Delegate GetCameraGetDSCStatusHandler ()
		{
			// Created once and reused from cb_CameraGetDSCStatus.
			if (cb_CameraGetDSCStatus == null)
				cb_CameraGetDSCStatus = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGetDSCStatus);
			return cb_CameraGetDSCStatus;
		}

		/// <summary>
		/// Java's call of CameraGetDSCStatus on a managed-backed object is forwarded here.
		/// </summary>
		static IntPtr n_CameraGetDSCStatus (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle returns a local reference to the Java peer of the managed status
			// object.
			return JNIEnv.ToLocalJniHandle (__this.CameraGetDSCStatus ());
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGetDSCStatus' and count(parameter)=0]"
		[global::Android.Runtime.Register ("CameraGetDSCStatus", "()Lcom/allavia/SDK/aofcameralib/AllaviaDSCStatus;", "GetCameraGetDSCStatusHandler")]
		public unsafe virtual global::Com.Allavia.SDK.Aofcameralib.AllaviaDSCStatus CameraGetDSCStatus ()
		{
			// Caches the method ID; the full class path in the signature is part of the lookup
			// key.
			if (id_CameraGetDSCStatus == IntPtr.Zero)
				id_CameraGetDSCStatus = JNIEnv.GetMethodID (class_ref, "CameraGetDSCStatus", "()Lcom/allavia/SDK/aofcameralib/AllaviaDSCStatus;");
			// The returned Java object is wrapped as AllaviaDSCStatus. The JNI return signature
			// must name that same Java class, or the cast fails.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaDSCStatus> (JNIEnv.CallObjectMethod (Handle, id_CameraGetDSCStatus), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaDSCStatus> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGetDSCStatus", "()Lcom/allavia/SDK/aofcameralib/AllaviaDSCStatus;")), JniHandleOwnership.TransferLocalRef);
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for CameraGetFtpIP, which returns a string.
		/// </summary>
		static Delegate GetCameraGetFtpIPHandler ()
		{
			// Built once and stored in cb_CameraGetFtpIP.
			if (cb_CameraGetFtpIP == null)
				cb_CameraGetFtpIP = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGetFtpIP);
			return cb_CameraGetFtpIP;
		}

		/// <summary>
		/// Forwards Java's call to the managed CameraGetFtpIP.
		/// </summary>
		static IntPtr n_CameraGetFtpIP (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString creates the Java string that is returned to the caller.
			return JNIEnv.NewString (__this.CameraGetFtpIP ());
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraGetFtpIP' and count(parameter)=0]"
		[global::Android.Runtime.Register ("CameraGetFtpIP", "()Ljava/lang/String;", "GetCameraGetFtpIPHandler")]
		public unsafe virtual string CameraGetFtpIP ()
		{
			// ()Ljava/lang/String; method ID, resolved once.
			if (id_CameraGetFtpIP == IntPtr.Zero)
				id_CameraGetFtpIP = JNIEnv.GetMethodID (class_ref, "CameraGetFtpIP", "()Ljava/lang/String;");
			// GetString takes over the local reference and releases it after copying the text.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_CameraGetFtpIP), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraGetFtpIP", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for CameraGetFtp_EncryptPwd, whose delegate returns a jstring.
		/// </summary>
		static Delegate GetCameraGetFtp_EncryptPwdHandler ()
		{
			// Created once and cached in cb_CameraGetFtp_EncryptPwd.
			if (cb_CameraGetFtp_EncryptPwd == null)
				cb_CameraGetFtp_EncryptPwd = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CameraGetFtp_EncryptPwd);
			return cb_CameraGetFtp_EncryptPwd;
		}

		/// <summary>
		/// Runs when Java calls CameraGetFtp_EncryptPwd on an object with a managed peer.
		/// </summary>
		static IntPtr n_CameraGetFtp_EncryptPwd (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed result is turned into a new Java string and returned as the native
			// method's result.
			return JNIEnv.NewString (__this.CameraGetFtp_EncryptPwd ());
		}
	}
}
