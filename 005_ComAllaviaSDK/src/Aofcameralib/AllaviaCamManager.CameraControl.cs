/*
 * Binds the Java class com/allavia/SDK/aofcameralib/AllaviaCamManager to C#, so managed code can
 * call its Java methods and managed subclasses can override them. Calls from C# to Java look up a
 * JNI method ID the first time and keep it. They call virtually when the instance is exactly the
 * binding type, and non-virtually on ThresholdClass otherwise. Arguments and results are converted
 * between Java references and managed strings, lists and wrappers. Calls from Java to C# go
 * through a static delegate that the connector method named in each Register attribute creates
 * once. A static n_ handler then finds the managed instance and forwards to the virtual member.
 * The only state is the cached method IDs and delegates, which start empty and are filled on first
 * use.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Runtime;
 
namespace Com.Allavia.SDK.Aofcameralib
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']"
	[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaCamManager", DoNotGenerateAcw=true)]
	public partial class AllaviaCamManager : global::Java.Lang.Thread {


		/// <summary>
		/// Read-only property over the Java method GetDSCProtocolVersion with JNI signature ()I, so
		/// the Java int arrives as a C# int with no wrapping and no reference to release.
		/// </summary>
		public virtual int DSCProtocolVersion {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='GetDSCProtocolVersion' and count(parameter)=0]"
			[Register ("GetDSCProtocolVersion", "()I", "GetGetDSCProtocolVersionHandler")]
			get {
				// The method ID is looked up on class_ref only while the field still holds
				// IntPtr.Zero, so every later read reuses it instead of asking JNI again.
				if (id_GetDSCProtocolVersion == IntPtr.Zero)
					id_GetDSCProtocolVersion = JNIEnv.GetMethodID (class_ref, "GetDSCProtocolVersion", "()I");
				// When the runtime type is exactly ThresholdType, the call uses normal Java
				// virtual dispatch. For a managed subclass, the else branch calls the Java body
				// non-virtually on ThresholdClass, so an override that calls base reaches Java
				// instead of being routed back into itself. That branch looks up its method ID on
				// every call and does not cache it.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_GetDSCProtocolVersion);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetDSCProtocolVersion", "()I"));
			}
		}

		/// <summary>
		/// Static property over the static Java method getRetainInstance, which returns an
		/// AllaviaCamManager object from the Java side rather than building one in C#.
		/// </summary>
		public static AllaviaCamManager RetainInstance {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='getRetainInstance' and count(parameter)=0]"
			[Register ("getRetainInstance", "()Lcom/allavia/SDK/aofcameralib/AllaviaCamManager;", "GetGetRetainInstanceHandler")]
			get {
				// Static Java methods need GetStaticMethodID, and the ID obtained here is only
				// valid with the static call on class_ref below.
				if (id_getRetainInstance == IntPtr.Zero)
					id_getRetainInstance = JNIEnv.GetStaticMethodID (class_ref, "getRetainInstance", "()Lcom/allavia/SDK/aofcameralib/AllaviaCamManager;");
				// TransferLocalRef hands the local reference returned by the call over to
				// GetObject, which wraps it as the managed AllaviaCamManager peer and releases the
				// local reference.
				return global::Java.Lang.Object.GetObject<AllaviaCamManager> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getRetainInstance), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Static cache for the delegate that Java uses to call into AllDeviceStopSession; it stays
		/// null until the connector below first runs, and all instances share it.
		/// </summary>
		static Delegate cb_AllDeviceStopSession;
		#pragma warning disable 0169
		/// <summary>
		/// Connector named as the third argument of the Register attribute on AllDeviceStopSession;
		/// the runtime calls it to obtain the native callback when a managed subclass overrides the
		/// method.
		/// </summary>
		static Delegate GetAllDeviceStopSessionHandler ()
		{
			// JNINativeWrapper.CreateDelegate wraps n_AllDeviceStopSession so the runtime handles
			// a managed exception thrown in the callback instead of letting it unwind across JNI.
			// The null check means the wrapper is built only once.
			if (cb_AllDeviceStopSession == null)
				cb_AllDeviceStopSession = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_AllDeviceStopSession);
			return cb_AllDeviceStopSession;
		}

		/// <summary>
		/// Entry point that Java calls with the JNI environment and the Java this reference; these
		/// two parameters must match the Action&lt;IntPtr, IntPtr&gt; cast used when the delegate
		/// is created.
		/// </summary>
		static void n_AllDeviceStopSession (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the this reference belongs to the current JNI call
			// frame; GetObject finds or creates the managed peer without taking ownership of that
			// reference.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The call is virtual, so a subclass override of AllDeviceStopSession runs here.
			__this.AllDeviceStopSession ();
		}
		#pragma warning restore 0169

		/// <summary>
		/// Instance field holding the method ID; it is IntPtr.Zero until the first call on this
		/// instance.
		/// </summary>
		IntPtr id_AllDeviceStopSession;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='AllDeviceStopSession' and count(parameter)=0]"
		[Register ("AllDeviceStopSession", "()V", "GetAllDeviceStopSessionHandler")]
		protected virtual void AllDeviceStopSession ()
		{
			// The method is protected, so only this class and its subclasses can start the call.
			// The lazy lookup and the dispatch rule are the same as for DSCProtocolVersion.
			if (id_AllDeviceStopSession == IntPtr.Zero)
				id_AllDeviceStopSession = JNIEnv.GetMethodID (class_ref, "AllDeviceStopSession", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_AllDeviceStopSession);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "AllDeviceStopSession", "()V"));
		}

		/// <summary>
		/// Delegate cache for Allavia_CameraCapture, which is public and takes no arguments, so the
		/// callback shape is the same as for AllDeviceStopSession.
		/// </summary>
		static Delegate cb_Allavia_CameraCapture;
		#pragma warning disable 0169
		static Delegate GetAllavia_CameraCaptureHandler ()
		{
			if (cb_Allavia_CameraCapture == null)
				cb_Allavia_CameraCapture = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_CameraCapture);
			return cb_Allavia_CameraCapture;
		}

		/// <summary>
		/// Forwards a Java call of Allavia_CameraCapture to the managed virtual method, so a
		/// subclass override receives Java-side invocations.
		/// </summary>
		static void n_Allavia_CameraCapture (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_CameraCapture ();
		}
		#pragma warning restore 0169

		IntPtr id_Allavia_CameraCapture;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraCapture' and count(parameter)=0]"
		[Register ("Allavia_CameraCapture", "()V", "GetAllavia_CameraCaptureHandler")]
		public virtual void Allavia_CameraCapture ()
		{
			// The ()V descriptor means no arguments and no result; the ID is fetched once per
			// instance and then reused by the virtual branch only.
			if (id_Allavia_CameraCapture == IntPtr.Zero)
				id_Allavia_CameraCapture = JNIEnv.GetMethodID (class_ref, "Allavia_CameraCapture", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_CameraCapture);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraCapture", "()V"));
		}

		/// <summary>
		/// Delegate cache for the two-string callback; its Action type carries four IntPtr values:
		/// the environment, this, and one Java reference for each string.
		/// </summary>
		static Delegate cb_Allavia_CameraCheckHttpPwd_Ljava_lang_String_Ljava_lang_String_;
		#pragma warning disable 0169
		static Delegate GetAllavia_CameraCheckHttpPwd_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_Allavia_CameraCheckHttpPwd_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_Allavia_CameraCheckHttpPwd_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Allavia_CameraCheckHttpPwd_Ljava_lang_String_Ljava_lang_String_);
			return cb_Allavia_CameraCheckHttpPwd_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Java passes both strings as references, not as managed text, so they must be converted
		/// before the managed method can use them.
		/// </summary>
		static void n_Allavia_CameraCheckHttpPwd_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Each Java string is copied into a managed string. DoNotTransfer leaves the incoming
			// references to JNI, which drops them when the callback returns.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			// p0 and p1 are forwarded in the same order that Java supplied them.
			__this.Allavia_CameraCheckHttpPwd (p0, p1);
		}
		#pragma warning restore 0169

		IntPtr id_Allavia_CameraCheckHttpPwd_Ljava_lang_String_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraCheckHttpPwd' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("Allavia_CameraCheckHttpPwd", "(Ljava/lang/String;Ljava/lang/String;)V", "GetAllavia_CameraCheckHttpPwd_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual void Allavia_CameraCheckHttpPwd (string p0, string p1)
		{
			// The lookup signature lists two java.lang.String parameters and a void result; any
			// change to the parameters must be matched in this descriptor and in the Register
			// attribute.
			if (id_Allavia_CameraCheckHttpPwd_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_Allavia_CameraCheckHttpPwd_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "Allavia_CameraCheckHttpPwd", "(Ljava/lang/String;Ljava/lang/String;)V");
			// NewString creates a Java string and a local reference for each argument before the
			// branch, because both branches pass them as JValue.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_CameraCheckHttpPwd_Ljava_lang_String_Ljava_lang_String_, new JValue (native_p0), new JValue (native_p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraCheckHttpPwd", "(Ljava/lang/String;Ljava/lang/String;)V"), new JValue (native_p0), new JValue (native_p1));
			// Both local references are deleted once the Java call has returned, so repeated calls
			// from the same thread do not pile up local references.
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}

		/// <summary>
		/// Delegate cache for the (II)V callback; the two ints cross JNI as values, so the handler
		/// needs no string or reference conversion.
		/// </summary>
		static Delegate cb_Allavia_CameraDSC_SetTouchFocus_II;
		#pragma warning disable 0169
		static Delegate GetAllavia_CameraDSC_SetTouchFocus_IIHandler ()
		{
			if (cb_Allavia_CameraDSC_SetTouchFocus_II == null)
				cb_Allavia_CameraDSC_SetTouchFocus_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_Allavia_CameraDSC_SetTouchFocus_II);
			return cb_Allavia_CameraDSC_SetTouchFocus_II;
		}

		/// <summary>
		/// p0 and p1 arrive as plain ints and are passed to the managed method unchanged.
		/// </summary>
		static void n_Allavia_CameraDSC_SetTouchFocus_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_CameraDSC_SetTouchFocus (p0, p1);
		}
		#pragma warning restore 0169

		IntPtr id_Allavia_CameraDSC_SetTouchFocus_II;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraDSC_SetTouchFocus' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("Allavia_CameraDSC_SetTouchFocus", "(II)V", "GetAllavia_CameraDSC_SetTouchFocus_IIHandler")]
		public virtual void Allavia_CameraDSC_SetTouchFocus (int p0, int p1)
		{
			// Both ints are wrapped in JValue in the order the descriptor lists them; no local
			// references are created, so there is nothing to delete afterwards.
			if (id_Allavia_CameraDSC_SetTouchFocus_II == IntPtr.Zero)
				id_Allavia_CameraDSC_SetTouchFocus_II = JNIEnv.GetMethodID (class_ref, "Allavia_CameraDSC_SetTouchFocus", "(II)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_CameraDSC_SetTouchFocus_II, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraDSC_SetTouchFocus", "(II)V"), new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// Single-int variant of the same callback pattern, for Allavia_CameraDSC_SetZoomStatus.
		/// </summary>
		static Delegate cb_Allavia_CameraDSC_SetZoomStatus_I;
		#pragma warning disable 0169
		static Delegate GetAllavia_CameraDSC_SetZoomStatus_IHandler ()
		{
			if (cb_Allavia_CameraDSC_SetZoomStatus_I == null)
				cb_Allavia_CameraDSC_SetZoomStatus_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_Allavia_CameraDSC_SetZoomStatus_I);
			return cb_Allavia_CameraDSC_SetZoomStatus_I;
		}

		/// <summary>
		/// The int from Java goes straight to the managed virtual method, with no conversion or
		/// check.
		/// </summary>
		static void n_Allavia_CameraDSC_SetZoomStatus_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_CameraDSC_SetZoomStatus (p0);
		}
		#pragma warning restore 0169

		IntPtr id_Allavia_CameraDSC_SetZoomStatus_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraDSC_SetZoomStatus' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("Allavia_CameraDSC_SetZoomStatus", "(I)V", "GetAllavia_CameraDSC_SetZoomStatus_IHandler")]
		public virtual void Allavia_CameraDSC_SetZoomStatus (int p0)
		{
			// The one int is wrapped in a JValue to match the (I)V signature. The value is sent as
			// given; no range check is made on the C# side.
			if (id_Allavia_CameraDSC_SetZoomStatus_I == IntPtr.Zero)
				id_Allavia_CameraDSC_SetZoomStatus_I = JNIEnv.GetMethodID (class_ref, "Allavia_CameraDSC_SetZoomStatus", "(I)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_CameraDSC_SetZoomStatus_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraDSC_SetZoomStatus", "(I)V"), new JValue (p0));
		}

		/// <summary>
		/// Delegate cache for the argument-free Allavia_CameraDeviceReset callback, built on first
		/// request and then reused.
		/// </summary>
		static Delegate cb_Allavia_CameraDeviceReset;
		#pragma warning disable 0169
		static Delegate GetAllavia_CameraDeviceResetHandler ()
		{
			if (cb_Allavia_CameraDeviceReset == null)
				cb_Allavia_CameraDeviceReset = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_CameraDeviceReset);
			return cb_Allavia_CameraDeviceReset;
		}

		static void n_Allavia_CameraDeviceReset (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_CameraDeviceReset ();
		}
		#pragma warning restore 0169

		IntPtr id_Allavia_CameraDeviceReset;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraDeviceReset' and count(parameter)=0]"
		[Register ("Allavia_CameraDeviceReset", "()V", "GetAllavia_CameraDeviceResetHandler")]
		public virtual void Allavia_CameraDeviceReset ()
		{
			// Same lazy ID lookup and two-way dispatch as Allavia_CameraCapture; only the Java
			// method name differs.
			if (id_Allavia_CameraDeviceReset == IntPtr.Zero)
				id_Allavia_CameraDeviceReset = JNIEnv.GetMethodID (class_ref, "Allavia_CameraDeviceReset", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_CameraDeviceReset);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraDeviceReset", "()V"));
		}

		/// <summary>
		/// Delegate cache for Allavia_CameraEnterPlayback, whose callback carries one int after the
		/// environment and this pointers.
		/// </summary>
		static Delegate cb_Allavia_CameraEnterPlayback_I;
		#pragma warning disable 0169
		static Delegate GetAllavia_CameraEnterPlayback_IHandler ()
		{
			if (cb_Allavia_CameraEnterPlayback_I == null)
				cb_Allavia_CameraEnterPlayback_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_Allavia_CameraEnterPlayback_I);
			return cb_Allavia_CameraEnterPlayback_I;
		}

		static void n_Allavia_CameraEnterPlayback_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The int is passed to the managed method unchanged.
			__this.Allavia_CameraEnterPlayback (p0);
		}
		#pragma warning restore 0169

		IntPtr id_Allavia_CameraEnterPlayback_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraEnterPlayback' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("Allavia_CameraEnterPlayback", "(I)V", "GetAllavia_CameraEnterPlayback_IHandler")]
		public virtual void Allavia_CameraEnterPlayback (int p0)
		{
			// The lookup uses the (I)V signature; the int argument is forwarded unchanged through
			// whichever branch is taken.
			if (id_Allavia_CameraEnterPlayback_I == IntPtr.Zero)
				id_Allavia_CameraEnterPlayback_I = JNIEnv.GetMethodID (class_ref, "Allavia_CameraEnterPlayback", "(I)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_CameraEnterPlayback_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraEnterPlayback", "(I)V"), new JValue (p0));
		}

		/// <summary>
		/// Delegate cache for the argument-free Allavia_CameraFormatSD callback.
		/// </summary>
		static Delegate cb_Allavia_CameraFormatSD;
		#pragma warning disable 0169
		static Delegate GetAllavia_CameraFormatSDHandler ()
		{
			if (cb_Allavia_CameraFormatSD == null)
				cb_Allavia_CameraFormatSD = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_CameraFormatSD);
			return cb_Allavia_CameraFormatSD;
		}

		static void n_Allavia_CameraFormatSD (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_CameraFormatSD ();
		}
		#pragma warning restore 0169

		IntPtr id_Allavia_CameraFormatSD;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraFormatSD' and count(parameter)=0]"
		[Register ("Allavia_CameraFormatSD", "()V", "GetAllavia_CameraFormatSDHandler")]
		public virtual void Allavia_CameraFormatSD ()
		{
			// Argument-free void call: whatever the Java method does happens on the Java side, and
			// nothing is returned to C# to report the outcome.
			if (id_Allavia_CameraFormatSD == IntPtr.Zero)
				id_Allavia_CameraFormatSD = JNIEnv.GetMethodID (class_ref, "Allavia_CameraFormatSD", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_CameraFormatSD);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraFormatSD", "()V"));
		}

		/// <summary>
		/// The delegate type is Func&lt;IntPtr, IntPtr, IntPtr&gt; because this callback returns a
		/// Java string reference instead of void.
		/// </summary>
		static Delegate cb_Allavia_CameraGetAPPNameInTag;
		#pragma warning disable 0169
		static Delegate GetAllavia_CameraGetAPPNameInTagHandler ()
		{
			if (cb_Allavia_CameraGetAPPNameInTag == null)
				cb_Allavia_CameraGetAPPNameInTag = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_CameraGetAPPNameInTag);
			return cb_Allavia_CameraGetAPPNameInTag;
		}

		static IntPtr n_Allavia_CameraGetAPPNameInTag (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed string result is turned into a new Java string, and the local reference
			// is returned to the Java caller as the method result.
			return JNIEnv.NewString (__this.Allavia_CameraGetAPPNameInTag ());
		}
		#pragma warning restore 0169

		IntPtr id_Allavia_CameraGetAPPNameInTag;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraGetAPPNameInTag' and count(parameter)=0]"
		[Register ("Allavia_CameraGetAPPNameInTag", "()Ljava/lang/String;", "GetAllavia_CameraGetAPPNameInTagHandler")]
		public virtual string Allavia_CameraGetAPPNameInTag ()
		{
			if (id_Allavia_CameraGetAPPNameInTag == IntPtr.Zero)
				id_Allavia_CameraGetAPPNameInTag = JNIEnv.GetMethodID (class_ref, "Allavia_CameraGetAPPNameInTag", "()Ljava/lang/String;");
			// GetString with TransferLocalRef copies the returned Java string into a managed
			// string and frees the local reference, so the caller receives a plain string with no
			// handle to release.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_CameraGetAPPNameInTag), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraGetAPPNameInTag", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for a callback that returns an int, so its Func type ends in int rather
		/// than IntPtr.
		/// </summary>
		static Delegate cb_Allavia_CameraGetCapNum;
		#pragma warning disable 0169
		static Delegate GetAllavia_CameraGetCapNumHandler ()
		{
			if (cb_Allavia_CameraGetCapNum == null)
				cb_Allavia_CameraGetCapNum = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Allavia_CameraGetCapNum);
			return cb_Allavia_CameraGetCapNum;
		}

		static int n_Allavia_CameraGetCapNum (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The int result of the managed method is returned to Java directly.
			return __this.Allavia_CameraGetCapNum ();
		}
		#pragma warning restore 0169

		IntPtr id_Allavia_CameraGetCapNum;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraGetCapNum' and count(parameter)=0]"
		[Register ("Allavia_CameraGetCapNum", "()I", "GetAllavia_CameraGetCapNumHandler")]
		public virtual int Allavia_CameraGetCapNum ()
		{
			if (id_Allavia_CameraGetCapNum == IntPtr.Zero)
				id_Allavia_CameraGetCapNum = JNIEnv.GetMethodID (class_ref, "Allavia_CameraGetCapNum", "()I");
			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_Allavia_CameraGetCapNum);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraGetCapNum", "()I"));
		}

		/// <summary>
		/// Delegate cache for the list callback; the IntPtr result is the Java list reference
		/// handed back to Java.
		/// </summary>
		static Delegate cb_Allavia_CameraGetDSCDeviceDataList;
		#pragma warning disable 0169
		static Delegate GetAllavia_CameraGetDSCDeviceDataListHandler ()
		{
			if (cb_Allavia_CameraGetDSCDeviceDataList == null)
				cb_Allavia_CameraGetDSCDeviceDataList = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_CameraGetDSCDeviceDataList);
			return cb_Allavia_CameraGetDSCDeviceDataList;
		}

		static IntPtr n_Allavia_CameraGetDSCDeviceDataList (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle turns the managed IList into a Java list and returns a local
			// reference to it, in line with the ArrayList return type in the descriptor.
			return JavaList<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraData>.ToLocalJniHandle (__this.Allavia_CameraGetDSCDeviceDataList ());
		}
		#pragma warning restore 0169

		IntPtr id_Allavia_CameraGetDSCDeviceDataList;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraGetDSCDeviceDataList' and count(parameter)=0]"
		[Register ("Allavia_CameraGetDSCDeviceDataList", "()Ljava/util/ArrayList;", "GetAllavia_CameraGetDSCDeviceDataListHandler")]
		public virtual IList<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraData> Allavia_CameraGetDSCDeviceDataList ()
		{
			// The Java method is declared to return java.util.ArrayList, and the lookup succeeds
			// only with this exact descriptor.
			if (id_Allavia_CameraGetDSCDeviceDataList == IntPtr.Zero)
				id_Allavia_CameraGetDSCDeviceDataList = JNIEnv.GetMethodID (class_ref, "Allavia_CameraGetDSCDeviceDataList", "()Ljava/util/ArrayList;");
			// FromJniHandle takes ownership of the returned ArrayList reference through
			// TransferLocalRef and exposes it as an IList of AllaviaCameraData.
			if (GetType () == ThresholdType)
				return JavaList<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraData>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_Allavia_CameraGetDSCDeviceDataList), JniHandleOwnership.TransferLocalRef);
			else
				return JavaList<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraData>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraGetDSCDeviceDataList", "()Ljava/util/ArrayList;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for the account-string callback; its Java-side return is a string
		/// reference.
		/// </summary>
		static Delegate cb_Allavia_CameraGetDSCFtpAccount;
		#pragma warning disable 0169
		static Delegate GetAllavia_CameraGetDSCFtpAccountHandler ()
		{
			if (cb_Allavia_CameraGetDSCFtpAccount == null)
				cb_Allavia_CameraGetDSCFtpAccount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_CameraGetDSCFtpAccount);
			return cb_Allavia_CameraGetDSCFtpAccount;
		}

		static IntPtr n_Allavia_CameraGetDSCFtpAccount (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed result becomes a new Java string whose local reference is the value Java
			// receives.
			return JNIEnv.NewString (__this.Allavia_CameraGetDSCFtpAccount ());
		}
		#pragma warning restore 0169

		IntPtr id_Allavia_CameraGetDSCFtpAccount;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraGetDSCFtpAccount' and count(parameter)=0]"
		[Register ("Allavia_CameraGetDSCFtpAccount", "()Ljava/lang/String;", "GetAllavia_CameraGetDSCFtpAccountHandler")]
		public virtual string Allavia_CameraGetDSCFtpAccount ()
		{
			// Same string-return pattern as Allavia_CameraGetAPPNameInTag: cached ID, two-way
			// dispatch, then GetString taking over the local reference.
			if (id_Allavia_CameraGetDSCFtpAccount == IntPtr.Zero)
				id_Allavia_CameraGetDSCFtpAccount = JNIEnv.GetMethodID (class_ref, "Allavia_CameraGetDSCFtpAccount", "()Ljava/lang/String;");
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_CameraGetDSCFtpAccount), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraGetDSCFtpAccount", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for the IP-string callback, built only once.
		/// </summary>
		static Delegate cb_Allavia_CameraGetDSCFtpIP;
		#pragma warning disable 0169
		static Delegate GetAllavia_CameraGetDSCFtpIPHandler ()
		{
			if (cb_Allavia_CameraGetDSCFtpIP == null)
				cb_Allavia_CameraGetDSCFtpIP = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_CameraGetDSCFtpIP);
			return cb_Allavia_CameraGetDSCFtpIP;
		}

		static IntPtr n_Allavia_CameraGetDSCFtpIP (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed string result is converted with NewString and its reference returned to
			// Java.
			return JNIEnv.NewString (__this.Allavia_CameraGetDSCFtpIP ());
		}
		#pragma warning restore 0169

		IntPtr id_Allavia_CameraGetDSCFtpIP;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraGetDSCFtpIP' and count(parameter)=0]"
		[Register ("Allavia_CameraGetDSCFtpIP", "()Ljava/lang/String;", "GetAllavia_CameraGetDSCFtpIPHandler")]
		public virtual string Allavia_CameraGetDSCFtpIP ()
		{
			// Both branches hand the returned Java string to GetString with TransferLocalRef, so
			// the result is a managed copy and no reference is left open.
			if (id_Allavia_CameraGetDSCFtpIP == IntPtr.Zero)
				id_Allavia_CameraGetDSCFtpIP = JNIEnv.GetMethodID (class_ref, "Allavia_CameraGetDSCFtpIP", "()Ljava/lang/String;");
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_CameraGetDSCFtpIP), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraGetDSCFtpIP", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for the password-string callback, following the same string-return shape.
		/// </summary>
		static Delegate cb_Allavia_CameraGetDSCFtpPassword;
		#pragma warning disable 0169
		static Delegate GetAllavia_CameraGetDSCFtpPasswordHandler ()
		{
			if (cb_Allavia_CameraGetDSCFtpPassword == null)
				cb_Allavia_CameraGetDSCFtpPassword = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_CameraGetDSCFtpPassword);
			return cb_Allavia_CameraGetDSCFtpPassword;
		}

		static IntPtr n_Allavia_CameraGetDSCFtpPassword (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The string from the managed override is turned into a Java string reference for the
			// caller.
			return JNIEnv.NewString (__this.Allavia_CameraGetDSCFtpPassword ());
		}
		#pragma warning restore 0169

		IntPtr id_Allavia_CameraGetDSCFtpPassword;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraGetDSCFtpPassword' and count(parameter)=0]"
		[Register ("Allavia_CameraGetDSCFtpPassword", "()Ljava/lang/String;", "GetAllavia_CameraGetDSCFtpPasswordHandler")]
		public virtual string Allavia_CameraGetDSCFtpPassword ()
		{
			// The ()Ljava/lang/String; descriptor must match the Java declaration; a mismatch
			// would make GetMethodID fail on the first call.
			if (id_Allavia_CameraGetDSCFtpPassword == IntPtr.Zero)
				id_Allavia_CameraGetDSCFtpPassword = JNIEnv.GetMethodID (class_ref, "Allavia_CameraGetDSCFtpPassword", "()Ljava/lang/String;");
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_CameraGetDSCFtpPassword), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraGetDSCFtpPassword", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for the status callback, which returns a Java object reference rather
		/// than a string or a number.
		/// </summary>
		static Delegate cb_Allavia_CameraGetDSCStatus;
		#pragma warning disable 0169
		static Delegate GetAllavia_CameraGetDSCStatusHandler ()
		{
			if (cb_Allavia_CameraGetDSCStatus == null)
				cb_Allavia_CameraGetDSCStatus = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_CameraGetDSCStatus);
			return cb_Allavia_CameraGetDSCStatus;
		}

		static IntPtr n_Allavia_CameraGetDSCStatus (IntPtr jnienv, IntPtr native__this)
		{
			// The Java this reference is only borrowed for the callback, so it is not transferred.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed status object is converted back into a Java local reference, so the Java
			// caller receives an Allavia_DeviceStatus instance.
			return JNIEnv.ToLocalJniHandle (__this.Allavia_CameraGetDSCStatus ());
		}
		#pragma warning restore 0169

		IntPtr id_Allavia_CameraGetDSCStatus;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraGetDSCStatus' and count(parameter)=0]"
		[Register ("Allavia_CameraGetDSCStatus", "()Lcom/allavia/SDK/aofcameralib/Allavia_DeviceStatus;", "GetAllavia_CameraGetDSCStatusHandler")]
		public virtual global::Com.Allavia.SDK.Aofcameralib.Allavia_DeviceStatus Allavia_CameraGetDSCStatus ()
		{
			// The cached ID serves only the virtual branch; the non-virtual branch below repeats
			// the lookup on ThresholdClass for each call.
			if (id_Allavia_CameraGetDSCStatus == IntPtr.Zero)
				id_Allavia_CameraGetDSCStatus = JNIEnv.GetMethodID (class_ref, "Allavia_CameraGetDSCStatus", "()Lcom/allavia/SDK/aofcameralib/Allavia_DeviceStatus;");
			// The descriptor names Allavia_DeviceStatus as the Java return type. GetObject wraps
			// it as the matching managed type and takes over the local reference.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_DeviceStatus> (JNIEnv.CallObjectMethod  (Handle, id_Allavia_CameraGetDSCStatus), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_DeviceStatus> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraGetDSCStatus", "()Lcom/allavia/SDK/aofcameralib/Allavia_DeviceStatus;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Static delegate cache for Allavia_CameraGetHttp_EncryptAccountPwd, null until its
		/// connector first runs and then shared by all instances.
		/// </summary>
		static Delegate cb_Allavia_CameraGetHttp_EncryptAccountPwd;
		#pragma warning disable 0169
		/// <summary>
		/// Connector for Allavia_CameraGetHttp_EncryptAccountPwd; its Func&lt;IntPtr, IntPtr,
		/// IntPtr&gt; type means the Java caller receives an object reference as the result.
		/// </summary>
		static Delegate GetAllavia_CameraGetHttp_EncryptAccountPwdHandler ()
		{
			// The delegate is created only while the cache is null, so the same wrapped delegate
			// is returned on every later request.
			if (cb_Allavia_CameraGetHttp_EncryptAccountPwd == null)
				cb_Allavia_CameraGetHttp_EncryptAccountPwd = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_CameraGetHttp_EncryptAccountPwd);
			return cb_Allavia_CameraGetHttp_EncryptAccountPwd;
		}
	}
}
