/*
 * Forwards a set of camera-manager operations between managed code and the Java class this type
 * wraps, a subclass of java.lang.Thread. Each operation has up to three parts: a static factory
 * that builds and caches a callback delegate, a static n_ callback that Java enters when a
 * Java-side override calls into managed code, and a public or protected virtual method that calls
 * the Java implementation through JNI. Method IDs and delegates sit in static fields that every
 * instance shares, and each is filled on first use. Each virtual method chooses a virtual or a
 * nonvirtual JNI call depending on whether the instance is a managed subclass. Strings and objects
 * are converted across the boundary, and the temporary local references the methods create are
 * released.
 */
using System;
using System.Text;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib
{
	public partial class AllaviaCamManager : global::Java.Lang.Thread {
#pragma warning disable 0169
		/// <summary>
		/// No GetAllavia_CameraGetHttp_EncryptAccountPwdHandler factory appears beside this
		/// callback, while the Register attribute names one; Java overrides can reach this method
		/// only if the runtime resolves that name.
		/// </summary>
		static IntPtr n_Allavia_CameraGetHttp_EncryptAccountPwd (IntPtr jnienv, IntPtr native__this)
		{
			// Maps the borrowed Java `this` to its managed wrapper. DoNotTransfer leaves the JNI
			// reference owned by the Java caller, so the wrapper must not delete it.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The managed result is copied into a new Java string, and that local reference is
			// returned to the Java caller, which owns it from then on.
			return JNIEnv.NewString (__this.Allavia_CameraGetHttp_EncryptAccountPwd ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraGetHttp_EncryptAccountPwd' and count(parameter)=0]"
		[Register ("Allavia_CameraGetHttp_EncryptAccountPwd", "()Ljava/lang/String;", "GetAllavia_CameraGetHttp_EncryptAccountPwdHandler")]
		public unsafe virtual string Allavia_CameraGetHttp_EncryptAccountPwd ()
		{
			// The method ID is looked up once by name and JNI signature, then reused from the
			// static field on later calls. The signature must match the Java method exactly, or
			// the lookup fails.
			if (id_Allavia_CameraGetHttp_EncryptAccountPwd == IntPtr.Zero)
				id_Allavia_CameraGetHttp_EncryptAccountPwd = JNIEnv.GetMethodID (class_ref, "Allavia_CameraGetHttp_EncryptAccountPwd", "()Ljava/lang/String;");
			// ThresholdType is the type this binding represents. An instance of exactly that type
			// gets a virtual JNI call, so Java picks the implementation. A managed subclass takes
			// the nonvirtual path instead, so Java runs this class's own code and does not
			// dispatch back into the managed override, which would then call itself again.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_CameraGetHttp_EncryptAccountPwd), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraGetHttp_EncryptAccountPwd", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// Returns the delegate named in the URL method's Register attribute and creates it on
		/// first request. Holding it in a static field keeps the garbage collector from reclaiming
		/// a delegate that native code may still call.
		/// </summary>
		static Delegate GetAllavia_CameraGetHttp_URL_Ljava_lang_String_Handler ()
		{
			// The Func shape lists the JNI environment, the Java `this`, one string argument
			// reference and the returned string reference, all as IntPtr. CreateDelegate wraps the
			// callback with exception handling for the JNI boundary.
			if (cb_Allavia_CameraGetHttp_URL_Ljava_lang_String_ == null)
				cb_Allavia_CameraGetHttp_URL_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Allavia_CameraGetHttp_URL_Ljava_lang_String_);
			// Every request after the first returns this same cached instance.
			return cb_Allavia_CameraGetHttp_URL_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry point for Allavia_CameraGetHttp_URL: the argument and this are
		/// borrowed (DoNotTransfer), and the result is handed back as a fresh local Java string.
		/// </summary>
		static IntPtr n_Allavia_CameraGetHttp_URL_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Both incoming references belong to the Java caller, and DoNotTransfer reads them
			// without taking ownership.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java argument's text into a managed string. The native reference itself
			// is left for the caller to release.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// The call goes through the virtual managed method, so a managed subclass override
			// receives it. Its string result becomes a new local reference for Java.
			IntPtr __ret = JNIEnv.NewString (__this.Allavia_CameraGetHttp_URL (p0));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraGetHttp_URL' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("Allavia_CameraGetHttp_URL", "(Ljava/lang/String;)Ljava/lang/String;", "GetAllavia_CameraGetHttp_URL_Ljava_lang_String_Handler")]
		public unsafe virtual string Allavia_CameraGetHttp_URL (string p0)
		{
			// Same lazy ID cache as above, keyed to the one-string-in, string-out signature.
			if (id_Allavia_CameraGetHttp_URL_Ljava_lang_String_ == IntPtr.Zero)
				id_Allavia_CameraGetHttp_URL_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "Allavia_CameraGetHttp_URL", "(Ljava/lang/String;)Ljava/lang/String;");
			// Converts the managed argument into a Java string local reference. It must stay alive
			// through the call below and is freed only afterwards.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// The result is kept in a local so the argument reference can be deleted before the
			// method returns.
			string __ret;
			// Both branches pass the same argument. TransferLocalRef lets GetString release the
			// returned Java string after copying its text.
			if (GetType () == ThresholdType)
				__ret = JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_CameraGetHttp_URL_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraGetHttp_URL", "(Ljava/lang/String;)Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			// Deletes the argument reference once the call is done, so repeated calls don't pile
			// up local references in the current JNI frame, which has limited capacity.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback factory for the postfix getter. Its Func has no argument slot, only the
		/// environment, `this` and the returned string reference.
		/// </summary>
		static Delegate GetAllavia_CameraGetHttp_URL_PostfixHandler ()
		{
			// Null means the delegate has not been built yet. The first caller creates it, and
			// later callers reuse it.
			if (cb_Allavia_CameraGetHttp_URL_Postfix == null)
				cb_Allavia_CameraGetHttp_URL_Postfix = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_CameraGetHttp_URL_Postfix);
			return cb_Allavia_CameraGetHttp_URL_Postfix;
		}

		/// <summary>
		/// Java-to-managed entry for the postfix getter. It resolves the managed object and returns
		/// its string result as a Java string.
		/// </summary>
		static IntPtr n_Allavia_CameraGetHttp_URL_Postfix (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// NewString allocates the local reference that Java receives as the return value.
			IntPtr __ret = JNIEnv.NewString (__this.Allavia_CameraGetHttp_URL_Postfix ());
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraGetHttp_URL_Postfix' and count(parameter)=0]"
		[Register ("Allavia_CameraGetHttp_URL_Postfix", "()Ljava/lang/String;", "GetAllavia_CameraGetHttp_URL_PostfixHandler")]
		public unsafe virtual string Allavia_CameraGetHttp_URL_Postfix ()
		{
			// Lazily caches the ID for the no-argument, string-returning postfix method.
			if (id_Allavia_CameraGetHttp_URL_Postfix == IntPtr.Zero)
				id_Allavia_CameraGetHttp_URL_Postfix = JNIEnv.GetMethodID (class_ref, "Allavia_CameraGetHttp_URL_Postfix", "()Ljava/lang/String;");
			// Only the exact-type path uses the cached ID. The subclass path resolves the ID on
			// ThresholdClass again on every call.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_CameraGetHttp_URL_Postfix), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraGetHttp_URL_Postfix", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback factory for the prefix getter, with the same delegate shape as the postfix
		/// factory.
		/// </summary>
		static Delegate GetAllavia_CameraGetHttp_URL_PrefixHandler ()
		{
			// The delegate is created once and kept in the static field for the process lifetime.
			if (cb_Allavia_CameraGetHttp_URL_Prefix == null)
				cb_Allavia_CameraGetHttp_URL_Prefix = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_CameraGetHttp_URL_Prefix);
			return cb_Allavia_CameraGetHttp_URL_Prefix;
		}

		/// <summary>
		/// Java-to-managed entry for the prefix getter. The incoming `this` is borrowed, and the
		/// result is a new Java string.
		/// </summary>
		static IntPtr n_Allavia_CameraGetHttp_URL_Prefix (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The virtual call lets a managed override supply the prefix text.
			IntPtr __ret = JNIEnv.NewString (__this.Allavia_CameraGetHttp_URL_Prefix ());
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraGetHttp_URL_Prefix' and count(parameter)=0]"
		[Register ("Allavia_CameraGetHttp_URL_Prefix", "()Ljava/lang/String;", "GetAllavia_CameraGetHttp_URL_PrefixHandler")]
		public unsafe virtual string Allavia_CameraGetHttp_URL_Prefix ()
		{
			// Caches the prefix method ID on first use.
			if (id_Allavia_CameraGetHttp_URL_Prefix == IntPtr.Zero)
				id_Allavia_CameraGetHttp_URL_Prefix = JNIEnv.GetMethodID (class_ref, "Allavia_CameraGetHttp_URL_Prefix", "()Ljava/lang/String;");
			// TransferLocalRef in both branches hands the returned local reference to GetString,
			// which frees it after copying the text.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_CameraGetHttp_URL_Prefix), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraGetHttp_URL_Prefix", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback factory for the movie-time getter. The Func ends in int because a Java int
		/// return maps directly to a C# int.
		/// </summary>
		static Delegate GetAllavia_CameraGetMovieTimeHandler ()
		{
			// No reference-typed return exists here, so the delegate carries only the environment
			// and `this` pointers in.
			if (cb_Allavia_CameraGetMovieTime == null)
				cb_Allavia_CameraGetMovieTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Allavia_CameraGetMovieTime);
			return cb_Allavia_CameraGetMovieTime;
		}

		/// <summary>
		/// A Java int crosses JNI by value, so unlike the string callbacks nothing is allocated or
		/// released here.
		/// </summary>
		static int n_Allavia_CameraGetMovieTime (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The virtual call reaches any managed override, and its int goes back to Java
			// unchanged.
			int __ret = __this.Allavia_CameraGetMovieTime ();
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraGetMovieTime' and count(parameter)=0]"
		[Register ("Allavia_CameraGetMovieTime", "()I", "GetAllavia_CameraGetMovieTimeHandler")]
		public unsafe virtual int Allavia_CameraGetMovieTime ()
		{
			// The signature "()I" means no parameters and an int return.
			if (id_Allavia_CameraGetMovieTime == IntPtr.Zero)
				id_Allavia_CameraGetMovieTime = JNIEnv.GetMethodID (class_ref, "Allavia_CameraGetMovieTime", "()I");
			// CallIntMethod returns the primitive directly, so there is no local reference to take
			// over or free.
			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_Allavia_CameraGetMovieTime);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraGetMovieTime", "()I"));
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback factory for the two-string file-list call. It is an Action because the
		/// signature ends in V, so Java expects no return value.
		/// </summary>
		static Delegate GetAllavia_CameraGetXML_FileList_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_Allavia_CameraGetXML_FileList_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_Allavia_CameraGetXML_FileList_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Allavia_CameraGetXML_FileList_Ljava_lang_String_Ljava_lang_String_);
			return cb_Allavia_CameraGetXML_FileList_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry for the file-list call. It gets the environment, `this` and two
		/// string references.
		/// </summary>
		static void n_Allavia_CameraGetXML_FileList_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Each Java string is copied separately, with p0 and p1 kept in the Java parameter
			// order.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer)!;
			// The managed method returns nothing, so nothing is handed back to Java.
			__this.Allavia_CameraGetXML_FileList (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraGetXML_FileList' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("Allavia_CameraGetXML_FileList", "(Ljava/lang/String;Ljava/lang/String;)V", "GetAllavia_CameraGetXML_FileList_Ljava_lang_String_Ljava_lang_String_Handler")]
		public unsafe virtual void Allavia_CameraGetXML_FileList (string p0, string p1)
		{
			// Caches the ID for the two-string void signature.
			if (id_Allavia_CameraGetXML_FileList_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_Allavia_CameraGetXML_FileList_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "Allavia_CameraGetXML_FileList", "(Ljava/lang/String;Ljava/lang/String;)V");
			// One local reference is made per argument. Both must stay alive through the call and
			// are freed after it.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			// The JValue arguments are passed in declaration order to match the
			// "(Ljava/lang/String;Ljava/lang/String;)V" signature.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_Allavia_CameraGetXML_FileList_Ljava_lang_String_Ljava_lang_String_, new JValue (native_p0), new JValue (native_p1));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraGetXML_FileList", "(Ljava/lang/String;Ljava/lang/String;)V"), new JValue (native_p0), new JValue (native_p1));
			// Both argument references are deleted whichever branch ran.
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate for the int -&gt; Allavia_ParaInfo callback.
		/// </summary>
		static Delegate GetAllavia_CameraGet_ParaInfo_IHandler ()
		{
			// The delegate shape takes the int argument by value and returns an object reference.
			if (cb_Allavia_CameraGet_ParaInfo_I == null)
				cb_Allavia_CameraGet_ParaInfo_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_Allavia_CameraGet_ParaInfo_I);
			return cb_Allavia_CameraGet_ParaInfo_I;
		}

		/// <summary>
		/// Java-to-managed entry for the parameter-info lookup. The int index arrives by value.
		/// </summary>
		static IntPtr n_Allavia_CameraGet_ParaInfo_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle makes a new local reference to the Java object behind the returned
			// wrapper, and Java receives it as the method result.
			return JNIEnv.ToLocalJniHandle (__this.Allavia_CameraGet_ParaInfo (p0));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraGet_ParaInfo' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("Allavia_CameraGet_ParaInfo", "(I)Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetAllavia_CameraGet_ParaInfo_IHandler")]
		public unsafe virtual global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo Allavia_CameraGet_ParaInfo (int p0)
		{
			// The return part of the signature names the Java class of the parameter-info object
			// by its full slash-separated path, which must match the Java package exactly.
			if (id_Allavia_CameraGet_ParaInfo_I == IntPtr.Zero)
				id_Allavia_CameraGet_ParaInfo_I = JNIEnv.GetMethodID (class_ref, "Allavia_CameraGet_ParaInfo", "(I)Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			// GetObject with TransferLocalRef wraps the returned reference as the parameter-info
			// type and takes ownership of that local reference.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallObjectMethod  (Handle, id_Allavia_CameraGet_ParaInfo_I, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraGet_ParaInfo", "(I)Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback factory for registering an Android Handler. The Action takes one object
		/// reference besides the environment and `this`.
		/// </summary>
		static Delegate GetAllavia_CameraHandler_Register_Landroid_os_Handler_Handler ()
		{
			if (cb_Allavia_CameraHandler_Register_Landroid_os_Handler_ == null)
				cb_Allavia_CameraHandler_Register_Landroid_os_Handler_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Allavia_CameraHandler_Register_Landroid_os_Handler_);
			return cb_Allavia_CameraHandler_Register_Landroid_os_Handler_;
		}

		static void n_Allavia_CameraHandler_Register_Landroid_os_Handler_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Maps the Java Handler to its managed Android.OS.Handler wrapper without taking
			// ownership of the reference.
			global::Android.OS.Handler p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Handler> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// The managed override, or the base method below, receives the wrapper.
			__this.Allavia_CameraHandler_Register (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraHandler_Register' and count(parameter)=1 and parameter[1][@type='android.os.Handler']]"
		[Register ("Allavia_CameraHandler_Register", "(Landroid/os/Handler;)V", "GetAllavia_CameraHandler_Register_Landroid_os_Handler_Handler")]
		public unsafe virtual void Allavia_CameraHandler_Register (global::Android.OS.Handler p0)
		{
			// Caches the ID for the void method that takes an android.os.Handler.
			if (id_Allavia_CameraHandler_Register_Landroid_os_Handler_ == IntPtr.Zero)
				id_Allavia_CameraHandler_Register_Landroid_os_Handler_ = JNIEnv.GetMethodID (class_ref, "Allavia_CameraHandler_Register", "(Landroid/os/Handler;)V");
			// new JValue(p0) passes the Handler's existing Java reference. No local reference is
			// created here, so none is deleted afterwards.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_Allavia_CameraHandler_Register_Landroid_os_Handler_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraHandler_Register", "(Landroid/os/Handler;)V"), new JValue (p0));
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback factory for the remove-all call. The Action has only the environment and
		/// `this`.
		/// </summary>
		static Delegate GetAllavia_CameraHandler_RemoveAllHandler ()
		{
			if (cb_Allavia_CameraHandler_RemoveAll == null)
				cb_Allavia_CameraHandler_RemoveAll = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_CameraHandler_RemoveAll);
			return cb_Allavia_CameraHandler_RemoveAll;
		}

		/// <summary>
		/// Java-to-managed entry for remove-all. It has no arguments and no result to convert.
		/// </summary>
		static void n_Allavia_CameraHandler_RemoveAll (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Allavia_CameraHandler_RemoveAll ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraHandler_RemoveAll' and count(parameter)=0]"
		[Register ("Allavia_CameraHandler_RemoveAll", "()V", "GetAllavia_CameraHandler_RemoveAllHandler")]
		public unsafe virtual void Allavia_CameraHandler_RemoveAll ()
		{
			// Caches the ID for the no-argument void remove-all method.
			if (id_Allavia_CameraHandler_RemoveAll == IntPtr.Zero)
				id_Allavia_CameraHandler_RemoveAll = JNIEnv.GetMethodID (class_ref, "Allavia_CameraHandler_RemoveAll", "()V");
			// The same exact-type or subclass dispatch applies even though nothing is passed or
			// returned.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_CameraHandler_RemoveAll);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraHandler_RemoveAll", "()V"));
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback factory for removal by index. The Action carries the int index by value.
		/// </summary>
		static Delegate GetAllavia_CameraHandler_RemoveIndx_IHandler ()
		{
			if (cb_Allavia_CameraHandler_RemoveIndx_I == null)
				cb_Allavia_CameraHandler_RemoveIndx_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_Allavia_CameraHandler_RemoveIndx_I);
			return cb_Allavia_CameraHandler_RemoveIndx_I;
		}

		/// <summary>
		/// The managed method is protected, yet this static callback in the same class can still
		/// call it for Java.
		/// </summary>
		static void n_Allavia_CameraHandler_RemoveIndx_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The index is forwarded unchanged, with no range check on this side.
			__this.Allavia_CameraHandler_RemoveIndx (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraHandler_RemoveIndx' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("Allavia_CameraHandler_RemoveIndx", "(I)V", "GetAllavia_CameraHandler_RemoveIndx_IHandler")]
		protected virtual unsafe void Allavia_CameraHandler_RemoveIndx (int p0)
		{
			// Caches the ID for the "(I)V" signature.
			if (id_Allavia_CameraHandler_RemoveIndx_I == IntPtr.Zero)
				id_Allavia_CameraHandler_RemoveIndx_I = JNIEnv.GetMethodID (class_ref, "Allavia_CameraHandler_RemoveIndx", "(I)V");
			// JValue wraps the int so it is passed as a Java int argument.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_Allavia_CameraHandler_RemoveIndx_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraHandler_RemoveIndx", "(I)V"), new JValue (p0));
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback factory for removing a specific Handler. Its shape matches the register
		/// factory.
		/// </summary>
		static Delegate GetAllavia_CameraHandler_RemoveObj_Landroid_os_Handler_Handler ()
		{
			if (cb_Allavia_CameraHandler_RemoveObj_Landroid_os_Handler_ == null)
				cb_Allavia_CameraHandler_RemoveObj_Landroid_os_Handler_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Allavia_CameraHandler_RemoveObj_Landroid_os_Handler_);
			return cb_Allavia_CameraHandler_RemoveObj_Landroid_os_Handler_;
		}

		/// <summary>
		/// Java-to-managed entry for removing a Handler object. Both references are borrowed.
		/// </summary>
		static void n_Allavia_CameraHandler_RemoveObj_Landroid_os_Handler_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The borrowed Handler reference is wrapped the same way as in the register callback.
			global::Android.OS.Handler p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Handler> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.Allavia_CameraHandler_RemoveObj (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraHandler_RemoveObj' and count(parameter)=1 and parameter[1][@type='android.os.Handler']]"
		[Register ("Allavia_CameraHandler_RemoveObj", "(Landroid/os/Handler;)V", "GetAllavia_CameraHandler_RemoveObj_Landroid_os_Handler_Handler")]
		public unsafe virtual void Allavia_CameraHandler_RemoveObj (global::Android.OS.Handler p0)
		{
			// Caches the ID for the Handler-taking removal method.
			if (id_Allavia_CameraHandler_RemoveObj_Landroid_os_Handler_ == IntPtr.Zero)
				id_Allavia_CameraHandler_RemoveObj_Landroid_os_Handler_ = JNIEnv.GetMethodID (class_ref, "Allavia_CameraHandler_RemoveObj", "(Landroid/os/Handler;)V");
			// Passes the Handler's own Java reference, so there is no temporary reference to free.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_Allavia_CameraHandler_RemoveObj_Landroid_os_Handler_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraHandler_RemoveObj", "(Landroid/os/Handler;)V"), new JValue (p0));
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback factory for the is-active query. The Func returns bool for the Java boolean
		/// result.
		/// </summary>
		static Delegate GetAllavia_CameraIsActivedHandler ()
		{
			if (cb_Allavia_CameraIsActived == null)
				cb_Allavia_CameraIsActived = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Allavia_CameraIsActived);
			return cb_Allavia_CameraIsActived;
		}

		/// <summary>
		/// Java-to-managed entry for the is-active query. The bool goes back by value with no
		/// reference handling.
		/// </summary>
		static bool n_Allavia_CameraIsActived (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.Allavia_CameraIsActived ();
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraIsActived' and count(parameter)=0]"
		[Register ("Allavia_CameraIsActived", "()Z", "GetAllavia_CameraIsActivedHandler")]
		public unsafe virtual bool Allavia_CameraIsActived ()
		{
			// The signature "()Z" means no parameters and a Java boolean return.
			if (id_Allavia_CameraIsActived == IntPtr.Zero)
				id_Allavia_CameraIsActived = JNIEnv.GetMethodID (class_ref, "Allavia_CameraIsActived", "()Z");
			// CallBooleanMethod turns the JNI boolean result into a C# bool.
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod  (Handle, id_Allavia_CameraIsActived);
			else
				return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraIsActived", "()Z"));
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback factory for the boot-finished query, built and cached like the other boolean
		/// queries.
		/// </summary>
		static Delegate GetAllavia_CameraIsBootupFinishHandler ()
		{
			if (cb_Allavia_CameraIsBootupFinish == null)
				cb_Allavia_CameraIsBootupFinish = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Allavia_CameraIsBootupFinish);
			return cb_Allavia_CameraIsBootupFinish;
		}

		/// <summary>
		/// Java-to-managed entry for the boot-finished query.
		/// </summary>
		static bool n_Allavia_CameraIsBootupFinish (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.Allavia_CameraIsBootupFinish ();
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraIsBootupFinish' and count(parameter)=0]"
		[Register ("Allavia_CameraIsBootupFinish", "()Z", "GetAllavia_CameraIsBootupFinishHandler")]
		public unsafe virtual bool Allavia_CameraIsBootupFinish ()
		{
			// Caches the ID for the boot-finished boolean method.
			if (id_Allavia_CameraIsBootupFinish == IntPtr.Zero)
				id_Allavia_CameraIsBootupFinish = JNIEnv.GetMethodID (class_ref, "Allavia_CameraIsBootupFinish", "()Z");
			// The subclass path calls ThresholdClass's implementation nonvirtually, so the query
			// doesn't re-enter a managed override.
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod  (Handle, id_Allavia_CameraIsBootupFinish);
			else
				return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraIsBootupFinish", "()Z"));
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback factory for the reachability query.
		/// </summary>
		static Delegate GetAllavia_CameraIsDSCReachableHandler ()
		{
			if (cb_Allavia_CameraIsDSCReachable == null)
				cb_Allavia_CameraIsDSCReachable = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Allavia_CameraIsDSCReachable);
			return cb_Allavia_CameraIsDSCReachable;
		}

		/// <summary>
		/// Java-to-managed entry for the reachability query. It returns the managed override's
		/// bool.
		/// </summary>
		static bool n_Allavia_CameraIsDSCReachable (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.Allavia_CameraIsDSCReachable ();
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraIsDSCReachable' and count(parameter)=0]"
		[Register ("Allavia_CameraIsDSCReachable", "()Z", "GetAllavia_CameraIsDSCReachableHandler")]
		public unsafe virtual bool Allavia_CameraIsDSCReachable ()
		{
			// Caches the ID for the reachability boolean method.
			if (id_Allavia_CameraIsDSCReachable == IntPtr.Zero)
				id_Allavia_CameraIsDSCReachable = JNIEnv.GetMethodID (class_ref, "Allavia_CameraIsDSCReachable", "()Z");
			// Same dispatch choice as the other boolean queries. The result is a plain bool.
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod  (Handle, id_Allavia_CameraIsDSCReachable);
			else
				return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraIsDSCReachable", "()Z"));
		}

#pragma warning disable 0169
		/// <summary>
		/// Callback factory for the TCP idle query, with the same boolean delegate shape.
		/// </summary>
		static Delegate GetAllavia_CameraIsTCP_IdleHandler ()
		{
			if (cb_Allavia_CameraIsTCP_Idle == null)
				cb_Allavia_CameraIsTCP_Idle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Allavia_CameraIsTCP_Idle);
			return cb_Allavia_CameraIsTCP_Idle;
		}

		/// <summary>
		/// Java-to-managed entry for the TCP idle query. It borrows `this` and returns the managed
		/// bool by value.
		/// </summary>
		static bool n_Allavia_CameraIsTCP_Idle (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.Allavia_CameraIsTCP_Idle ();
			return __ret;
		}
#pragma warning restore 0169
	}
}
