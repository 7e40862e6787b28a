/*
 * Forwards C# calls on an AllaviaCamera object to the Java methods of the same name on
 * com/allavia/SDK/aofcameralib/AllaviaCamera through JNI, and routes Java calls back into managed
 * overrides of those methods. Going out, each managed method looks up its JNI method ID on first
 * use and keeps it in a static id_ field. It then calls the Java method virtually when the object
 * is exactly the bound type, or nonvirtually on ThresholdClass when it is a managed subclass.
 * Coming back, a Get...Handler method named in the Register attribute builds and keeps a cb_
 * delegate over a static n_ method, which finds the managed object and calls its virtual C#
 * method. Strings and objects cross the boundary as JNI local references, and each method arranges
 * for those references to be released.
 */
using System;
using Android.Runtime;
using Android.Views;
using Java.Interop;

namespace Com.Allavia.SDK.Aofcameralib {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']"
	[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaCamera", DoNotGenerateAcw=true)]
	public partial class AllaviaCamera : global::Java.Lang.Object {


		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraReStartSession' and count(parameter)=0]"
		[global::Android.Runtime.Register ("CameraReStartSession", "()V", "GetCameraReStartSessionHandler")]
		public virtual unsafe void CameraReStartSession ()
		{
			// The ID is resolved against class_ref only while the static field is still
			// IntPtr.Zero, so later calls skip the lookup by name and signature. The signature
			// "()V" means no parameters and a void result, and it must match the Java declaration
			// exactly or the lookup fails.
			if (id_CameraReStartSession == IntPtr.Zero)
				id_CameraReStartSession = JNIEnv.GetMethodID (class_ref, "CameraReStartSession", "()V");
			// An object of exactly this type takes the virtual JNI call. A managed subclass
			// instead calls the Java implementation nonvirtually on ThresholdClass. If the
			// subclass overrode this method and called base, a virtual call would go through Java
			// back into the override and loop forever. The ID for the nonvirtual path is looked up
			// again on every call, because it is not cached.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_CameraReStartSession);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraReStartSession", "()V"));
		}
		/// <summary>
		/// Holds the JNI-callable delegate for CameraRequestDefaultAPPName once it is built. It
		/// stays null until its handler first runs, and later requests reuse it.
		/// </summary>
		static Delegate cb_CameraRequestDefaultAPPName;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on CameraRequestDefaultAPPName names this handler. The runtime
		/// calls it by that name when it binds a subclass override to Java, which is why no C# code
		/// calls it directly.
		/// </summary>
		static Delegate GetCameraRequestDefaultAPPNameHandler ()
		{
			// JNINativeWrapper.CreateDelegate wraps n_CameraRequestDefaultAPPName so that managed
			// exceptions are handled at the JNI boundary. The Action<IntPtr, IntPtr> shape matches
			// the JNI environment pointer followed by the Java this reference.
			if (cb_CameraRequestDefaultAPPName == null)
				cb_CameraRequestDefaultAPPName = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CameraRequestDefaultAPPName);
			// The same delegate is returned on every call after the first, so Java always binds to
			// one wrapper.
			return cb_CameraRequestDefaultAPPName;
		}

		/// <summary>
		/// Java enters managed code here when it calls this method on an object whose class is a
		/// managed subclass. jnienv is the JNI environment, and native__this is the Java object the
		/// method was called on.
		/// </summary>
		static void n_CameraRequestDefaultAPPName (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves the incoming reference owned by the Java caller. GetObject only
			// finds or creates the managed object that matches it.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The call is virtual, so a subclass override runs here instead of the base method's
			// JNI forwarding.
			__this.CameraRequestDefaultAPPName ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraRequestDefaultAPPName' and count(parameter)=0]"
		[global::Android.Runtime.Register ("CameraRequestDefaultAPPName", "()V", "GetCameraRequestDefaultAPPNameHandler")]
		public virtual unsafe void CameraRequestDefaultAPPName ()
		{
			// The ID is looked up lazily, as in CameraReStartSession, for the void method
			// CameraRequestDefaultAPPName, which takes no arguments.
			if (id_CameraRequestDefaultAPPName == IntPtr.Zero)
				id_CameraRequestDefaultAPPName = JNIEnv.GetMethodID (class_ref, "CameraRequestDefaultAPPName", "()V");
			// Dispatch follows the same rule as CameraReStartSession: a virtual call for the exact
			// bound type, and a nonvirtual call on ThresholdClass for subclasses so that a base
			// call from an override does not recurse.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_CameraRequestDefaultAPPName);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraRequestDefaultAPPName", "()V"));
		}
		/// <summary>
		/// Holds the cached delegate for the path from Java into managed CameraResetWifi. It stays
		/// null until GetCameraResetWifiHandler first runs.
		/// </summary>
		static Delegate cb_CameraResetWifi;
#pragma warning disable 0169
		/// <summary>
		/// The runtime reaches this handler by the name given in CameraResetWifi's Register
		/// attribute when a subclass overrides that method.
		/// </summary>
		static Delegate GetCameraResetWifiHandler ()
		{
			// The delegate is built only when the field is null. It wraps n_CameraResetWifi with
			// the two-pointer shape that every no-argument void method in this class uses.
			if (cb_CameraResetWifi == null)
				cb_CameraResetWifi = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CameraResetWifi);
			return cb_CameraResetWifi;
		}

		/// <summary>
		/// Receives the Java call and maps native__this back to its managed AllaviaCamera before
		/// dispatching.
		/// </summary>
		static void n_CameraResetWifi (IntPtr jnienv, IntPtr native__this)
		{
			// The Java caller keeps ownership of native__this, so nothing here deletes it.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A virtual call, so an override in a managed subclass is what runs.
			__this.CameraResetWifi ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraResetWifi' and count(parameter)=0]"
		[global::Android.Runtime.Register ("CameraResetWifi", "()V", "GetCameraResetWifiHandler")]
		public virtual unsafe void CameraResetWifi ()
		{
			// The ID is cached after the first lookup with signature "()V". A misspelled name or
			// signature would make GetMethodID fail at this point instead of at the Java call.
			if (id_CameraResetWifi == IntPtr.Zero)
				id_CameraResetWifi = JNIEnv.GetMethodID (class_ref, "CameraResetWifi", "()V");
			// The type test picks the call form. Only an exact AllaviaCamera may call virtually
			// without the risk of dispatching back into a managed override.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_CameraResetWifi);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraResetWifi", "()V"));
		}
		/// <summary>
		/// Holds the cached delegate for the path from Java into managed CameraSetCaptureMode,
		/// filled lazily by the handler below.
		/// </summary>
		static Delegate cb_CameraSetCaptureMode;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute's third argument names this method, and that name is the only
		/// link between Java and the delegate.
		/// </summary>
		static Delegate GetCameraSetCaptureModeHandler ()
		{
			// Built on first request and kept, so the runtime gets the same wrapper each time it
			// asks.
			if (cb_CameraSetCaptureMode == null)
				cb_CameraSetCaptureMode = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CameraSetCaptureMode);
			return cb_CameraSetCaptureMode;
		}

		/// <summary>
		/// Converts the Java call into a call on the managed object behind native__this.
		/// </summary>
		static void n_CameraSetCaptureMode (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer applies because the JNI arguments stay the caller's references for the
			// length of the call.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Dispatches virtually to CameraSetCaptureMode, so a subclass override runs.
			__this.CameraSetCaptureMode ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraSetCaptureMode' and count(parameter)=0]"
		[global::Android.Runtime.Register ("CameraSetCaptureMode", "()V", "GetCameraSetCaptureModeHandler")]
		public virtual unsafe void CameraSetCaptureMode ()
		{
			// The ID is resolved once against class_ref, then reused from the static field on
			// later calls.
			if (id_CameraSetCaptureMode == IntPtr.Zero)
				id_CameraSetCaptureMode = JNIEnv.GetMethodID (class_ref, "CameraSetCaptureMode", "()V");
			// For a subclass, the nonvirtual call always reaches the Java body of
			// CameraSetCaptureMode, even when the C# subclass overrides it.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_CameraSetCaptureMode);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraSetCaptureMode", "()V"));
		}
		/// <summary>
		/// The _Ljava_lang_String_ suffix mirrors the JNI parameter list (Ljava/lang/String;),
		/// keeping this delegate's name apart from any overload that takes other parameters.
		/// </summary>
		static Delegate cb_CameraSetDefaultAPPName_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// The name of this handler must match the third argument of CameraSetDefaultAPPName's
		/// Register attribute exactly.
		/// </summary>
		static Delegate GetCameraSetDefaultAPPName_Ljava_lang_String_Handler ()
		{
			// Action<IntPtr, IntPtr, IntPtr> takes the environment, this, and the Java string
			// reference, in that order.
			if (cb_CameraSetDefaultAPPName_Ljava_lang_String_ == null)
				cb_CameraSetDefaultAPPName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_CameraSetDefaultAPPName_Ljava_lang_String_);
			return cb_CameraSetDefaultAPPName_Ljava_lang_String_;
		}

		/// <summary>
		/// native_p0 is a JNI reference to the Java string argument, not managed text.
		/// </summary>
		static void n_CameraSetDefaultAPPName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Resolves the managed object first, so the string is converted only for a real call.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetString turns the Java string reference into a managed string. DoNotTransfer
			// leaves native_p0 to the Java caller, so this method releases nothing.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// Hands the managed string to the virtual method, so an override receives ordinary C#
			// text.
			__this.CameraSetDefaultAPPName (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraSetDefaultAPPName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("CameraSetDefaultAPPName", "(Ljava/lang/String;)V", "GetCameraSetDefaultAPPName_Ljava_lang_String_Handler")]
		public virtual unsafe void CameraSetDefaultAPPName (string p0)
		{
			// Its signature "(Ljava/lang/String;)V" differs from the others here. One object
			// parameter of type java.lang.String must appear in the signature for the lookup to
			// succeed.
			if (id_CameraSetDefaultAPPName_Ljava_lang_String_ == IntPtr.Zero)
				id_CameraSetDefaultAPPName_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "CameraSetDefaultAPPName", "(Ljava/lang/String;)V");
			// NewString creates a new JNI local reference holding the text of p0. This method owns
			// that reference and deletes it after the Java call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// The JValue wraps the string reference as the single object argument expected by the
			// signature.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_CameraSetDefaultAPPName_Ljava_lang_String_, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraSetDefaultAPPName", "(Ljava/lang/String;)V"), new JValue (native_p0));
			// Deleting the local reference keeps repeated calls on one thread from piling up
			// entries in the JNI local reference table. The deletion must come after the call,
			// because Java reads the string during it.
			JNIEnv.DeleteLocalRef (native_p0);
		}
		static Delegate cb_CameraSetDscPara_IJ;
#pragma warning disable 0169
		/// <summary>
		/// This handler is found through CameraSetDscPara's Register attribute by its full name,
		/// including the _IJ suffix.
		/// </summary>
		static Delegate GetCameraSetDscPara_IJHandler ()
		{
			// Action<IntPtr, IntPtr, int, long> lists the environment, this, and then the int and
			// long arguments in declaration order. A mismatch with "(IJ)V" would misread the
			// arguments.
			if (cb_CameraSetDscPara_IJ == null)
				cb_CameraSetDscPara_IJ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, long>) n_CameraSetDscPara_IJ);
			return cb_CameraSetDscPara_IJ;
		}

		/// <summary>
		/// Primitive arguments arrive by value as C# int and long, so no reference conversion or
		/// release is needed.
		/// </summary>
		static void n_CameraSetDscPara_IJ (IntPtr jnienv, IntPtr native__this, int p0, long p1)
		{
			// Resolves the managed object. Both numeric arguments are already usable as they
			// arrive.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Passes p0 and p1 through unchanged to the virtual method.
			__this.CameraSetDscPara (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraSetDscPara' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='long']]"
		[global::Android.Runtime.Register ("CameraSetDscPara", "(IJ)V", "GetCameraSetDscPara_IJHandler")]
		public virtual unsafe void CameraSetDscPara (int p0, long p1)
		{
			// The ID is cached against "(IJ)V": one int, then one long, with a void result.
			if (id_CameraSetDscPara_IJ == IntPtr.Zero)
				id_CameraSetDscPara_IJ = JNIEnv.GetMethodID (class_ref, "CameraSetDscPara", "(IJ)V");
			// Each argument goes into a JValue in parameter order, and the C# type picks the
			// JValue field. A call such as CameraSetDscPara(3, 500) passes jint 3 and jlong 500.
			// p1 must stay long to fill the J slot of the signature.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_CameraSetDscPara_IJ, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraSetDscPara", "(IJ)V"), new JValue (p0), new JValue (p1));
		}
		/// <summary>
		/// Holds the cached delegate for the path from Java into CameraSetLoopRecordMode, built
		/// when first requested.
		/// </summary>
		static Delegate cb_CameraSetLoopRecordMode;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this handler by name when a managed subclass overrides
		/// CameraSetLoopRecordMode.
		/// </summary>
		static Delegate GetCameraSetLoopRecordModeHandler ()
		{
			if (cb_CameraSetLoopRecordMode == null)
				cb_CameraSetLoopRecordMode = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CameraSetLoopRecordMode);
			return cb_CameraSetLoopRecordMode;
		}

		/// <summary>
		/// The Java call enters here and is redirected to the managed object's virtual method.
		/// </summary>
		static void n_CameraSetLoopRecordMode (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CameraSetLoopRecordMode ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraSetLoopRecordMode' and count(parameter)=0]"
		[global::Android.Runtime.Register ("CameraSetLoopRecordMode", "()V", "GetCameraSetLoopRecordModeHandler")]
		public virtual unsafe void CameraSetLoopRecordMode ()
		{
			// The ID for "()V" is looked up once and reused.
			if (id_CameraSetLoopRecordMode == IntPtr.Zero)
				id_CameraSetLoopRecordMode = JNIEnv.GetMethodID (class_ref, "CameraSetLoopRecordMode", "()V");
			// A subclass uses the nonvirtual call, so the Java body runs even when C# overrides
			// the method.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_CameraSetLoopRecordMode);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraSetLoopRecordMode", "()V"));
		}
		/// <summary>
		/// Holds the cached delegate for the path from Java into CameraSetRecordMode.
		/// </summary>
		static Delegate cb_CameraSetRecordMode;
#pragma warning disable 0169
		/// <summary>
		/// The runtime asks for this handler when it binds an override of CameraSetRecordMode to
		/// Java.
		/// </summary>
		static Delegate GetCameraSetRecordModeHandler ()
		{
			if (cb_CameraSetRecordMode == null)
				cb_CameraSetRecordMode = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CameraSetRecordMode);
			return cb_CameraSetRecordMode;
		}

		/// <summary>
		/// Maps the Java receiver to its managed object and dispatches virtually.
		/// </summary>
		static void n_CameraSetRecordMode (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CameraSetRecordMode ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraSetRecordMode' and count(parameter)=0]"
		[global::Android.Runtime.Register ("CameraSetRecordMode", "()V", "GetCameraSetRecordModeHandler")]
		public virtual unsafe void CameraSetRecordMode ()
		{
			// The ID is lazily resolved and cached for later calls.
			if (id_CameraSetRecordMode == IntPtr.Zero)
				id_CameraSetRecordMode = JNIEnv.GetMethodID (class_ref, "CameraSetRecordMode", "()V");
			// The type test keeps a base call from an override from recursing back through Java.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_CameraSetRecordMode);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraSetRecordMode", "()V"));
		}
		/// <summary>
		/// Holds the cached delegate for the path from Java into CameraStartRecord.
		/// </summary>
		static Delegate cb_CameraStartRecord;
#pragma warning disable 0169
		/// <summary>
		/// Named in CameraStartRecord's Register attribute, which is the only way it is reached.
		/// </summary>
		static Delegate GetCameraStartRecordHandler ()
		{
			if (cb_CameraStartRecord == null)
				cb_CameraStartRecord = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CameraStartRecord);
			return cb_CameraStartRecord;
		}

		/// <summary>
		/// Runs when Java calls CameraStartRecord on a managed subclass instance.
		/// </summary>
		static void n_CameraStartRecord (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CameraStartRecord ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraStartRecord' and count(parameter)=0]"
		[global::Android.Runtime.Register ("CameraStartRecord", "()V", "GetCameraStartRecordHandler")]
		public virtual unsafe void CameraStartRecord ()
		{
			// The ID for "()V" is cached after the first lookup.
			if (id_CameraStartRecord == IntPtr.Zero)
				id_CameraStartRecord = JNIEnv.GetMethodID (class_ref, "CameraStartRecord", "()V");
			// The exact type calls virtually, and subclasses call the Java implementation
			// nonvirtually.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_CameraStartRecord);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraStartRecord", "()V"));
		}
		/// <summary>
		/// Holds the cached delegate for the path from Java into CameraStopCapture.
		/// </summary>
		static Delegate cb_CameraStopCapture;
#pragma warning disable 0169
		static Delegate GetCameraStopCaptureHandler ()
		{
			if (cb_CameraStopCapture == null)
				cb_CameraStopCapture = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CameraStopCapture);
			return cb_CameraStopCapture;
		}

		/// <summary>
		/// Resolves the managed object behind native__this and calls its CameraStopCapture.
		/// </summary>
		static void n_CameraStopCapture (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CameraStopCapture ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraStopCapture' and count(parameter)=0]"
		[global::Android.Runtime.Register ("CameraStopCapture", "()V", "GetCameraStopCaptureHandler")]
		public virtual unsafe void CameraStopCapture ()
		{
			// The ID is looked up lazily against class_ref.
			if (id_CameraStopCapture == IntPtr.Zero)
				id_CameraStopCapture = JNIEnv.GetMethodID (class_ref, "CameraStopCapture", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_CameraStopCapture);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraStopCapture", "()V"));
		}
		/// <summary>
		/// Holds the cached delegate for the path from Java into CameraStopRecord.
		/// </summary>
		static Delegate cb_CameraStopRecord;
#pragma warning disable 0169
		static Delegate GetCameraStopRecordHandler ()
		{
			if (cb_CameraStopRecord == null)
				cb_CameraStopRecord = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CameraStopRecord);
			return cb_CameraStopRecord;
		}

		/// <summary>
		/// Entry from Java for CameraStopRecord. The dispatch is virtual, so overrides run.
		/// </summary>
		static void n_CameraStopRecord (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CameraStopRecord ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraStopRecord' and count(parameter)=0]"
		[global::Android.Runtime.Register ("CameraStopRecord", "()V", "GetCameraStopRecordHandler")]
		public virtual unsafe void CameraStopRecord ()
		{
			// The ID is cached in id_CameraStopRecord after the first call.
			if (id_CameraStopRecord == IntPtr.Zero)
				id_CameraStopRecord = JNIEnv.GetMethodID (class_ref, "CameraStopRecord", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_CameraStopRecord);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraStopRecord", "()V"));
		}
		/// <summary>
		/// Holds the cached delegate for the path from Java into CameraStopSession.
		/// </summary>
		static Delegate cb_CameraStopSession;
#pragma warning disable 0169
		static Delegate GetCameraStopSessionHandler ()
		{
			if (cb_CameraStopSession == null)
				cb_CameraStopSession = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CameraStopSession);
			return cb_CameraStopSession;
		}

		/// <summary>
		/// Entry from Java for CameraStopSession, forwarded to the managed virtual method.
		/// </summary>
		static void n_CameraStopSession (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CameraStopSession ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='CameraStopSession' and count(parameter)=0]"
		[global::Android.Runtime.Register ("CameraStopSession", "()V", "GetCameraStopSessionHandler")]
		public virtual unsafe void CameraStopSession ()
		{
			// The ID is looked up once with the no-argument void signature.
			if (id_CameraStopSession == IntPtr.Zero)
				id_CameraStopSession = JNIEnv.GetMethodID (class_ref, "CameraStopSession", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_CameraStopSession);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraStopSession", "()V"));
		}
		/// <summary>
		/// The delegate wraps a Func rather than an Action, because the Java method returns an int
		/// that must flow back to the caller.
		/// </summary>
		static Delegate cb_Camera_GetCurPowerOffValue;
#pragma warning disable 0169
		static Delegate GetCamera_GetCurPowerOffValueHandler ()
		{
			// Func<IntPtr, IntPtr, int> returns the managed result as the jint that Java receives.
			if (cb_Camera_GetCurPowerOffValue == null)
				cb_Camera_GetCurPowerOffValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Camera_GetCurPowerOffValue);
			return cb_Camera_GetCurPowerOffValue;
		}

		/// <summary>
		/// An int result needs no reference handling, so the override's value is returned as it is.
		/// </summary>
		static int n_Camera_GetCurPowerOffValue (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Camera_GetCurPowerOffValue ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='Camera_GetCurPowerOffValue' and count(parameter)=0]"
		[global::Android.Runtime.Register ("Camera_GetCurPowerOffValue", "()I", "GetCamera_GetCurPowerOffValueHandler")]
		public virtual unsafe int Camera_GetCurPowerOffValue ()
		{
			// "()I" declares no parameters and an int result, matching CallIntMethod below.
			if (id_Camera_GetCurPowerOffValue == IntPtr.Zero)
				id_Camera_GetCurPowerOffValue = JNIEnv.GetMethodID (class_ref, "Camera_GetCurPowerOffValue", "()I");
			// CallIntMethod and CallNonvirtualIntMethod both return the Java int directly as a C#
			// int.
			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_Camera_GetCurPowerOffValue);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Camera_GetCurPowerOffValue", "()I"));
		}
		/// <summary>
		/// Holds the cached delegate for the path from Java into Camera_GetCurWifiOffValue. It is
		/// shaped like the power-off getter above.
		/// </summary>
		static Delegate cb_Camera_GetCurWifiOffValue;
#pragma warning disable 0169
		static Delegate GetCamera_GetCurWifiOffValueHandler ()
		{
			if (cb_Camera_GetCurWifiOffValue == null)
				cb_Camera_GetCurWifiOffValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Camera_GetCurWifiOffValue);
			return cb_Camera_GetCurWifiOffValue;
		}

		/// <summary>
		/// Returns the override's int to Java unchanged.
		/// </summary>
		static int n_Camera_GetCurWifiOffValue (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Camera_GetCurWifiOffValue ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='Camera_GetCurWifiOffValue' and count(parameter)=0]"
		[global::Android.Runtime.Register ("Camera_GetCurWifiOffValue", "()I", "GetCamera_GetCurWifiOffValueHandler")]
		public virtual unsafe int Camera_GetCurWifiOffValue ()
		{
			// Uses the same "()I" lookup pattern as Camera_GetCurPowerOffValue.
			if (id_Camera_GetCurWifiOffValue == IntPtr.Zero)
				id_Camera_GetCurWifiOffValue = JNIEnv.GetMethodID (class_ref, "Camera_GetCurWifiOffValue", "()I");
			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_Camera_GetCurWifiOffValue);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Camera_GetCurWifiOffValue", "()I"));
		}
		/// <summary>
		/// This delegate returns an IntPtr, because the Java method's result is a string reference.
		/// </summary>
		static Delegate cb_Camera_GetPassword;
#pragma warning disable 0169
		static Delegate GetCamera_GetPasswordHandler ()
		{
			if (cb_Camera_GetPassword == null)
				cb_Camera_GetPassword = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Camera_GetPassword);
			return cb_Camera_GetPassword;
		}

		/// <summary>
		/// Java expects a jstring back, so the managed string result must be converted into a JNI
		/// reference.
		/// </summary>
		static IntPtr n_Camera_GetPassword (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString creates a local reference for the managed result. JNI hands that reference
			// to the Java caller as the return value, so this method does not delete it.
			return JNIEnv.NewString (__this.Camera_GetPassword ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='Camera_GetPassword' and count(parameter)=0]"
		[global::Android.Runtime.Register ("Camera_GetPassword", "()Ljava/lang/String;", "GetCamera_GetPasswordHandler")]
		public virtual unsafe string Camera_GetPassword ()
		{
			// The result part ")Ljava/lang/String;" of the signature must match, because a JNI
			// lookup also compares the return type.
			if (id_Camera_GetPassword == IntPtr.Zero)
				id_Camera_GetPassword = JNIEnv.GetMethodID (class_ref, "Camera_GetPassword", "()Ljava/lang/String;");
			// TransferLocalRef lets GetString release the local reference returned by the call
			// after reading it, so the caller gets a managed string and holds no reference.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Camera_GetPassword), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Camera_GetPassword", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}
		/// <summary>
		/// Holds the cached delegate for the path from Java into Camera_GetPowerSavingInfo, which
		/// returns an object.
		/// </summary>
		static Delegate cb_Camera_GetPowerSavingInfo;
#pragma warning disable 0169
		static Delegate GetCamera_GetPowerSavingInfoHandler ()
		{
			if (cb_Camera_GetPowerSavingInfo == null)
				cb_Camera_GetPowerSavingInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Camera_GetPowerSavingInfo);
			return cb_Camera_GetPowerSavingInfo;
		}

		/// <summary>
		/// Returns a JNI reference to an Allavia_ParaInfo rather than a managed object.
		/// </summary>
		static IntPtr n_Camera_GetPowerSavingInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle turns the managed Allavia_ParaInfo returned by the override into a
			// local reference that Java receives as the return value.
			return JNIEnv.ToLocalJniHandle (__this.Camera_GetPowerSavingInfo ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='Camera_GetPowerSavingInfo' and count(parameter)=0]"
		[global::Android.Runtime.Register ("Camera_GetPowerSavingInfo", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCamera_GetPowerSavingInfoHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo Camera_GetPowerSavingInfo ()
		{
			// The return type in the signature must name the Java class Allavia_ParaInfo exactly.
			// A JNI method lookup matches on the return type as well as on the name and
			// parameters.
			if (id_Camera_GetPowerSavingInfo == IntPtr.Zero)
				id_Camera_GetPowerSavingInfo = JNIEnv.GetMethodID (class_ref, "Camera_GetPowerSavingInfo", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// TransferLocalRef gives the returned local reference to GetObject. GetObject either
			// reuses an existing managed peer or wraps the reference in an Allavia_ParaInfo, and
			// it takes over releasing the reference.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod  (Handle, id_Camera_GetPowerSavingInfo), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Camera_GetPowerSavingInfo", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}
		/// <summary>
		/// Holds the cached delegate for the path from Java into Camera_GetPrivateProfile, a void
		/// method with no arguments.
		/// </summary>
		static Delegate cb_Camera_GetPrivateProfile;
#pragma warning disable 0169
		static Delegate GetCamera_GetPrivateProfileHandler ()
		{
			if (cb_Camera_GetPrivateProfile == null)
				cb_Camera_GetPrivateProfile = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Camera_GetPrivateProfile);
			return cb_Camera_GetPrivateProfile;
		}

		/// <summary>
		/// Entry from Java for Camera_GetPrivateProfile. There is no result to convert.
		/// </summary>
		static void n_Camera_GetPrivateProfile (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Camera_GetPrivateProfile ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='Camera_GetPrivateProfile' and count(parameter)=0]"
		[global::Android.Runtime.Register ("Camera_GetPrivateProfile", "()V", "GetCamera_GetPrivateProfileHandler")]
		public virtual unsafe void Camera_GetPrivateProfile ()
		{
			// The ID for "()V" is cached on first use.
			if (id_Camera_GetPrivateProfile == IntPtr.Zero)
				id_Camera_GetPrivateProfile = JNIEnv.GetMethodID (class_ref, "Camera_GetPrivateProfile", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Camera_GetPrivateProfile);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Camera_GetPrivateProfile", "()V"));
		}
		/// <summary>
		/// Holds the cached delegate for the path from Java into Camera_GetPrivateProfileData,
		/// which returns an AllaviaPrivateProfile.
		/// </summary>
		static Delegate cb_Camera_GetPrivateProfileData;
#pragma warning disable 0169
		static Delegate GetCamera_GetPrivateProfileDataHandler ()
		{
			if (cb_Camera_GetPrivateProfileData == null)
				cb_Camera_GetPrivateProfileData = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Camera_GetPrivateProfileData);
			return cb_Camera_GetPrivateProfileData;
		}

		/// <summary>
		/// Java receives an object reference, so the managed result is converted before it is
		/// returned.
		/// </summary>
		static IntPtr n_Camera_GetPrivateProfileData (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a local reference to the AllaviaPrivateProfile produced
			// by the override.
			return JNIEnv.ToLocalJniHandle (__this.Camera_GetPrivateProfileData ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='Camera_GetPrivateProfileData' and count(parameter)=0]"
		[global::Android.Runtime.Register ("Camera_GetPrivateProfileData", "()Lcom/allavia/SDK/aofcameralib/AllaviaPrivateProfile;", "GetCamera_GetPrivateProfileDataHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.AllaviaPrivateProfile Camera_GetPrivateProfileData ()
		{
			// The lookup signature names the return class AllaviaPrivateProfile, matching the type
			// that GetObject wraps below.
			if (id_Camera_GetPrivateProfileData == IntPtr.Zero)
				id_Camera_GetPrivateProfileData = JNIEnv.GetMethodID (class_ref, "Camera_GetPrivateProfileData", "()Lcom/allavia/SDK/aofcameralib/AllaviaPrivateProfile;");
			// Same handoff as Camera_GetPowerSavingInfo, with AllaviaPrivateProfile as the wrapped
			// type.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaPrivateProfile> (JNIEnv.CallObjectMethod  (Handle, id_Camera_GetPrivateProfileData), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaPrivateProfile> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Camera_GetPrivateProfileData", "()Lcom/allavia/SDK/aofcameralib/AllaviaPrivateProfile;")), JniHandleOwnership.TransferLocalRef);
		}
		/// <summary>
		/// Holds the cached delegate for the path from Java into Camera_GetWifiPowerSavingInfo.
		/// </summary>
		static Delegate cb_Camera_GetWifiPowerSavingInfo;
#pragma warning disable 0169
		static Delegate GetCamera_GetWifiPowerSavingInfoHandler ()
		{
			if (cb_Camera_GetWifiPowerSavingInfo == null)
				cb_Camera_GetWifiPowerSavingInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Camera_GetWifiPowerSavingInfo);
			return cb_Camera_GetWifiPowerSavingInfo;
		}

		/// <summary>
		/// Shaped like n_Camera_GetPowerSavingInfo, and returns an Allavia_ParaInfo reference.
		/// </summary>
		static IntPtr n_Camera_GetWifiPowerSavingInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the override's Allavia_ParaInfo into a local reference for Java's return
			// value.
			return JNIEnv.ToLocalJniHandle (__this.Camera_GetWifiPowerSavingInfo ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='Camera_GetWifiPowerSavingInfo' and count(parameter)=0]"
		[global::Android.Runtime.Register ("Camera_GetWifiPowerSavingInfo", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetCamera_GetWifiPowerSavingInfoHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo Camera_GetWifiPowerSavingInfo ()
		{
			// The ID is looked up with an Allavia_ParaInfo return type, the same class that
			// Camera_GetPowerSavingInfo returns.
			if (id_Camera_GetWifiPowerSavingInfo == IntPtr.Zero)
				id_Camera_GetWifiPowerSavingInfo = JNIEnv.GetMethodID (class_ref, "Camera_GetWifiPowerSavingInfo", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// Returns the same Allavia_ParaInfo type as Camera_GetPowerSavingInfo, with the same
			// reference handoff.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod  (Handle, id_Camera_GetWifiPowerSavingInfo), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Camera_GetWifiPowerSavingInfo", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
		}
		/// <summary>
		/// The _I suffix records the single int parameter of the JNI signature.
		/// </summary>
		static Delegate cb_Camera_SendAppNotify2DSC_I;
#pragma warning disable 0169
		static Delegate GetCamera_SendAppNotify2DSC_IHandler ()
		{
			// Action<IntPtr, IntPtr, int> takes the environment, this, and the int argument p0.
			if (cb_Camera_SendAppNotify2DSC_I == null)
				cb_Camera_SendAppNotify2DSC_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_Camera_SendAppNotify2DSC_I);
			return cb_Camera_SendAppNotify2DSC_I;
		}

		/// <summary>
		/// Runs when Java calls Camera_SendAppNotify2DSC on a managed subclass instance.
		/// </summary>
		static void n_Camera_SendAppNotify2DSC_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Passes p0 through unchanged to the virtual Camera_SendAppNotify2DSC, so an override
			// receives Java's int as it is.
			__this.Camera_SendAppNotify2DSC (p0);
		}
#pragma warning restore 0169
	}
}
