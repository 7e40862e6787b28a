/*
 * Exposes a set of Java camera-manager methods on a managed Thread subclass, so C# code can call
 * them over JNI. Java can also call back into managed overrides of the same methods. Each Java
 * method has up to three parts that work together. A public virtual wrapper resolves a JNI method
 * ID once, stores it in a static id_ field and invokes the Java method. A static n_ function is
 * the entry point when Java calls a managed override. A Get...Handler function, named in the
 * Register attribute, builds and caches the delegate for that n_ function. String and int[]
 * arguments are turned into JNI references before a call, and array contents are copied back
 * afterwards.
 */
using System;
using Android.Runtime;

#pragma warning disable 1591

namespace Com.Allavia.SDK.Aofcameralib {

	public partial class AllaviaCamManager : global::Java.Lang.Thread {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraIsTCP_Idle' and count(parameter)=0]"
		[Register ("Allavia_CameraIsTCP_Idle", "()Z", "GetAllavia_CameraIsTCP_IdleHandler")]
		public virtual bool Allavia_CameraIsTCP_Idle ()
		{
			// The static id_ field starts at IntPtr.Zero, so only the first call pays for the
			// GetMethodID lookup on class_ref. Later calls reuse the cached ID, and every instance
			// shares it. The "()Z" signature marks a no-argument method that returns a Java
			// boolean.
			if (id_Allavia_CameraIsTCP_Idle == IntPtr.Zero)
				id_Allavia_CameraIsTCP_Idle = JNIEnv.GetMethodID (class_ref, "Allavia_CameraIsTCP_Idle", "()Z");
			// If the runtime type is exactly ThresholdType, a normal virtual JNI call is made. For
			// any other runtime type, the nonvirtual call runs ThresholdClass's own Java body, so
			// a managed override that calls base does not loop back into itself. That branch looks
			// up its method ID on every call rather than caching it.
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod (Handle, id_Allavia_CameraIsTCP_Idle);
			else
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraIsTCP_Idle", "()Z"));
		}

		#pragma warning disable 0169
		/// <summary>
		/// The Register attribute's third argument names this function. When Java needs the managed
		/// entry for Allavia_CameraReStartSession, it gets the delegate from here. The delegate is
		/// built once and kept in the static cb_ field, so the same delegate object stays reachable
		/// and is reused.
		/// </summary>
		static Delegate GetAllavia_CameraReStartSessionHandler ()
		{
			if (cb_Allavia_CameraReStartSession == null)
				cb_Allavia_CameraReStartSession = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_CameraReStartSession);
			return cb_Allavia_CameraReStartSession;
		}

		/// <summary>
		/// Java invokes this with the JNI environment pointer and a reference to the Java object
		/// whose method was called. It must stay static because JNI registration binds to a plain
		/// function, not to an instance.
		/// </summary>
		static void n_Allavia_CameraReStartSession (IntPtr jnienv, IntPtr native__this)
		{
			// GetObject maps the Java reference to its managed peer. DoNotTransfer leaves
			// ownership of native__this with the JNI caller, so this code must not release it.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The call is virtual, so it reaches the managed subclass's override, which is why
			// Java was routed here.
			__this.Allavia_CameraReStartSession ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraReStartSession' and count(parameter)=0]"
		[Register ("Allavia_CameraReStartSession", "()V", "GetAllavia_CameraReStartSessionHandler")]
		public virtual unsafe void Allavia_CameraReStartSession ()
		{
			// A "()V" signature takes no arguments and returns nothing. The ID is resolved lazily,
			// as in the other wrappers.
			if (id_Allavia_CameraReStartSession == IntPtr.Zero)
				id_Allavia_CameraReStartSession = JNIEnv.GetMethodID (class_ref, "Allavia_CameraReStartSession", "()V");
			// With no arguments to marshal, the wrapper only picks between the virtual and
			// nonvirtual call and then forwards the request.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_Allavia_CameraReStartSession);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraReStartSession", "()V"));
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler lookup for the Java-to-managed direction of Allavia_CameraRequestDefaultAPPName,
		/// created once and cached.
		/// </summary>
		static Delegate GetAllavia_CameraRequestDefaultAPPNameHandler ()
		{
			// The test is true only until the first delegate is stored. After that, every lookup
			// returns the cached delegate.
			if (cb_Allavia_CameraRequestDefaultAPPName == null)
				cb_Allavia_CameraRequestDefaultAPPName = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_CameraRequestDefaultAPPName);
			return cb_Allavia_CameraRequestDefaultAPPName;
		}

		static void n_Allavia_CameraRequestDefaultAPPName (IntPtr jnienv, IntPtr native__this)
		{
			// The managed peer found here receives the call, with no arguments to convert.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_CameraRequestDefaultAPPName ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraRequestDefaultAPPName' and count(parameter)=0]"
		[Register ("Allavia_CameraRequestDefaultAPPName", "()V", "GetAllavia_CameraRequestDefaultAPPNameHandler")]
		public virtual unsafe void Allavia_CameraRequestDefaultAPPName ()
		{
			// The ID cached here serves the virtual path only. The nonvirtual path resolves its
			// own ID against ThresholdClass.
			if (id_Allavia_CameraRequestDefaultAPPName == IntPtr.Zero)
				id_Allavia_CameraRequestDefaultAPPName = JNIEnv.GetMethodID (class_ref, "Allavia_CameraRequestDefaultAPPName", "()V");
			// Nothing is returned to the caller, so any result of the Java method stays on the
			// Java side.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_Allavia_CameraRequestDefaultAPPName);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraRequestDefaultAPPName", "()V"));
		}

		#pragma warning disable 0169
		static Delegate GetAllavia_CameraSetCaptureModeHandler ()
		{
			// The Action<IntPtr, IntPtr> shape matches the JNI environment and the target object,
			// with no further arguments and a void return.
			if (cb_Allavia_CameraSetCaptureMode == null)
				cb_Allavia_CameraSetCaptureMode = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_CameraSetCaptureMode);
			return cb_Allavia_CameraSetCaptureMode;
		}

		static void n_Allavia_CameraSetCaptureMode (IntPtr jnienv, IntPtr native__this)
		{
			// The peer is looked up on each call instead of being cached, because each Java object
			// can map to a different managed instance.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_CameraSetCaptureMode ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraSetCaptureMode' and count(parameter)=0]"
		[Register ("Allavia_CameraSetCaptureMode", "()V", "GetAllavia_CameraSetCaptureModeHandler")]
		public virtual unsafe void Allavia_CameraSetCaptureMode ()
		{
			// The signature string must match the Java declaration exactly. A mismatch makes
			// GetMethodID fail rather than return Zero silently.
			if (id_Allavia_CameraSetCaptureMode == IntPtr.Zero)
				id_Allavia_CameraSetCaptureMode = JNIEnv.GetMethodID (class_ref, "Allavia_CameraSetCaptureMode", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_Allavia_CameraSetCaptureMode);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraSetCaptureMode", "()V"));
		}

		#pragma warning disable 0169
		/// <summary>
		/// The extra IntPtr in the delegate type carries the jstring argument as a raw JNI
		/// reference. It is not a managed string yet.
		/// </summary>
		static Delegate GetAllavia_CameraSetDefaultAPPName_Ljava_lang_String_Handler ()
		{
			if (cb_Allavia_CameraSetDefaultAPPName_Ljava_lang_String_ == null)
				cb_Allavia_CameraSetDefaultAPPName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Allavia_CameraSetDefaultAPPName_Ljava_lang_String_);
			return cb_Allavia_CameraSetDefaultAPPName_Ljava_lang_String_;
		}

		static void n_Allavia_CameraSetDefaultAPPName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetString copies the Java string's characters into a new managed string.
			// DoNotTransfer keeps the jstring reference owned by the caller.
			string p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_CameraSetDefaultAPPName (p0);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraSetDefaultAPPName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("Allavia_CameraSetDefaultAPPName", "(Ljava/lang/String;)V", "GetAllavia_CameraSetDefaultAPPName_Ljava_lang_String_Handler")]
		public virtual unsafe void Allavia_CameraSetDefaultAPPName (string p0)
		{
			// "(Ljava/lang/String;)V" is the JNI form of a single String parameter with a void
			// return.
			if (id_Allavia_CameraSetDefaultAPPName_Ljava_lang_String_ == IntPtr.Zero)
				id_Allavia_CameraSetDefaultAPPName_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "Allavia_CameraSetDefaultAPPName", "(Ljava/lang/String;)V");
			// NewString builds a Java string from p0 and returns a local reference. That reference
			// must be released once the call is done.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// The same native_p0 reference is passed on either path, wrapped in a JValue as the
			// single argument.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_CameraSetDefaultAPPName_Ljava_lang_String_, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraSetDefaultAPPName", "(Ljava/lang/String;)V"), new JValue (native_p0));
			// Local references stay alive until the native frame returns. Releasing this one right
			// after the call keeps repeated calls on a long-lived thread from filling the JNI
			// local reference table.
			JNIEnv.DeleteLocalRef (native_p0);
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for the int overload of Allavia_CameraSetDeleteFile. The "_I" suffix keeps its
		/// cache apart from the int[] overload's cache.
		/// </summary>
		static Delegate GetAllavia_CameraSetDeleteFile_IHandler ()
		{
			// The cast fixes the delegate's parameters as environment, object and a plain int,
			// matching the "(I)V" registration.
			if (cb_Allavia_CameraSetDeleteFile_I == null)
				cb_Allavia_CameraSetDeleteFile_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_Allavia_CameraSetDeleteFile_I);
			return cb_Allavia_CameraSetDeleteFile_I;
		}

		/// <summary>
		/// The int arrives by value, so unlike the array overload, nothing needs to be copied back.
		/// </summary>
		static void n_Allavia_CameraSetDeleteFile_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// This resolves to the int overload because p0 is an int. A mismatched type here would
			// route the call to the wrong managed method.
			__this.Allavia_CameraSetDeleteFile (p0);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraSetDeleteFile' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("Allavia_CameraSetDeleteFile", "(I)V", "GetAllavia_CameraSetDeleteFile_IHandler")]
		public virtual unsafe void Allavia_CameraSetDeleteFile (int p0)
		{
			// Two Java methods share the name Allavia_CameraSetDeleteFile. The "(I)V" signature
			// picks the one taking an int, and the _I suffix keeps its cached ID apart.
			if (id_Allavia_CameraSetDeleteFile_I == IntPtr.Zero)
				id_Allavia_CameraSetDeleteFile_I = JNIEnv.GetMethodID (class_ref, "Allavia_CameraSetDeleteFile", "(I)V");
			// JValue wraps the int as a JNI jint argument. No reference is created, so there is
			// nothing to release afterwards.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_CameraSetDeleteFile_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraSetDeleteFile", "(I)V"), new JValue (p0));
		}

		#pragma warning disable 0169
		static Delegate GetAllavia_CameraSetDeleteFile_arrayIHandler ()
		{
			// An IntPtr third parameter carries the Java int[] as a reference, unlike the int
			// overload's plain value.
			if (cb_Allavia_CameraSetDeleteFile_arrayI == null)
				cb_Allavia_CameraSetDeleteFile_arrayI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Allavia_CameraSetDeleteFile_arrayI);
			return cb_Allavia_CameraSetDeleteFile_arrayI;
		}

		static void n_Allavia_CameraSetDeleteFile_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetArray creates a managed int[] holding a copy of the Java array's elements.
			// Changes to it do not reach Java on their own.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			__this.Allavia_CameraSetDeleteFile (p0);
			// After the override runs, its writes are copied back into the Java array so the Java
			// caller sees them. For example, if the override sets p0[0] = 5, element 0 of the Java
			// array becomes 5. The copy is skipped when no managed array was produced.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraSetDeleteFile' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("Allavia_CameraSetDeleteFile", "([I)V", "GetAllavia_CameraSetDeleteFile_arrayIHandler")]
		public virtual unsafe void Allavia_CameraSetDeleteFile (int[] p0)
		{
			// "([I)V" marks a single int[] parameter, which selects the array overload of the same
			// Java name.
			if (id_Allavia_CameraSetDeleteFile_arrayI == IntPtr.Zero)
				id_Allavia_CameraSetDeleteFile_arrayI = JNIEnv.GetMethodID (class_ref, "Allavia_CameraSetDeleteFile", "([I)V");
			// NewArray creates a Java int array filled from p0 and returns a local reference to
			// it.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_CameraSetDeleteFile_arrayI, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraSetDeleteFile", "([I)V"), new JValue (native_p0));
			// Once the Java method returns, its writes are copied back into p0, and only then is
			// the reference released. For example, if p0 is {1, 2} and Java sets index 1 to 9, p0
			// reads {1, 9} afterwards. Both steps run only when p0 is not null.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		#pragma warning disable 0169
		static Delegate GetAllavia_CameraSetDscPara_IJHandler ()
		{
			// The delegate's int and long parameters match the two arguments of the "(IJ)V" Java
			// method, in the same order.
			if (cb_Allavia_CameraSetDscPara_IJ == null)
				cb_Allavia_CameraSetDscPara_IJ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, long>) n_Allavia_CameraSetDscPara_IJ);
			return cb_Allavia_CameraSetDscPara_IJ;
		}

		/// <summary>
		/// p1 is a C# long, which is 64 bits like a Java long, so it passes through without
		/// conversion.
		/// </summary>
		static void n_Allavia_CameraSetDscPara_IJ (IntPtr jnienv, IntPtr native__this, int p0, long p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Arguments are forwarded in the order received. Swapping them would compile only if
			// the types allowed it, and they do not here.
			__this.Allavia_CameraSetDscPara (p0, p1);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraSetDscPara' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='long']]"
		[Register ("Allavia_CameraSetDscPara", "(IJ)V", "GetAllavia_CameraSetDscPara_IJHandler")]
		public virtual unsafe void Allavia_CameraSetDscPara (int p0, long p1)
		{
			if (id_Allavia_CameraSetDscPara_IJ == IntPtr.Zero)
				id_Allavia_CameraSetDscPara_IJ = JNIEnv.GetMethodID (class_ref, "Allavia_CameraSetDscPara", "(IJ)V");
			// Each argument becomes its own JValue in declaration order. The JNI call reads them
			// positionally against the method's signature.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_CameraSetDscPara_IJ, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraSetDscPara", "(IJ)V"), new JValue (p0), new JValue (p1));
		}

		#pragma warning disable 0169
		/// <summary>
		/// Cached handler for Allavia_CameraSetLoopRecordMode, used when Java calls into a managed
		/// override.
		/// </summary>
		static Delegate GetAllavia_CameraSetLoopRecordModeHandler ()
		{
			// As with the other handlers, the delegate is created lazily and then kept for all
			// later registrations.
			if (cb_Allavia_CameraSetLoopRecordMode == null)
				cb_Allavia_CameraSetLoopRecordMode = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_CameraSetLoopRecordMode);
			return cb_Allavia_CameraSetLoopRecordMode;
		}

		static void n_Allavia_CameraSetLoopRecordMode (IntPtr jnienv, IntPtr native__this)
		{
			// Java calls this only for a managed object whose type overrides
			// Allavia_CameraSetLoopRecordMode. The peer lookup finds that object.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_CameraSetLoopRecordMode ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraSetLoopRecordMode' and count(parameter)=0]"
		[Register ("Allavia_CameraSetLoopRecordMode", "()V", "GetAllavia_CameraSetLoopRecordModeHandler")]
		public virtual unsafe void Allavia_CameraSetLoopRecordMode ()
		{
			// The cached ID belongs to class_ref, so it stays valid for every instance of this
			// binding.
			if (id_Allavia_CameraSetLoopRecordMode == IntPtr.Zero)
				id_Allavia_CameraSetLoopRecordMode = JNIEnv.GetMethodID (class_ref, "Allavia_CameraSetLoopRecordMode", "()V");
			// The wrapper only forwards the request and returns nothing, so whatever Java does
			// with it is not checked here.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_Allavia_CameraSetLoopRecordMode);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraSetLoopRecordMode", "()V"));
		}

		#pragma warning disable 0169
		/// <summary>
		/// Cached handler for Allavia_CameraSetRecordMode.
		/// </summary>
		static Delegate GetAllavia_CameraSetRecordModeHandler ()
		{
			// The cb_ field ties the delegate's lifetime to the type, so it is never collected
			// while Java may still call it.
			if (cb_Allavia_CameraSetRecordMode == null)
				cb_Allavia_CameraSetRecordMode = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_CameraSetRecordMode);
			return cb_Allavia_CameraSetRecordMode;
		}

		static void n_Allavia_CameraSetRecordMode (IntPtr jnienv, IntPtr native__this)
		{
			// Peer resolution uses DoNotTransfer, just as in the other entry points, because the
			// incoming reference is owned by the caller.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_CameraSetRecordMode ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraSetRecordMode' and count(parameter)=0]"
		[Register ("Allavia_CameraSetRecordMode", "()V", "GetAllavia_CameraSetRecordModeHandler")]
		public virtual unsafe void Allavia_CameraSetRecordMode ()
		{
			// This zero check is the only guard, so concurrent first calls may each resolve the ID
			// and store the same value.
			if (id_Allavia_CameraSetRecordMode == IntPtr.Zero)
				id_Allavia_CameraSetRecordMode = JNIEnv.GetMethodID (class_ref, "Allavia_CameraSetRecordMode", "()V");
			// The nonvirtual branch stops Java from dispatching back into a managed override that
			// is already on the call stack.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_Allavia_CameraSetRecordMode);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraSetRecordMode", "()V"));
		}

		#pragma warning disable 0169
		/// <summary>
		/// Handler for the (int, int) overload of Allavia_CameraSetRegenThmScnFle.
		/// </summary>
		static Delegate GetAllavia_CameraSetRegenThmScnFle_IIHandler ()
		{
			// The delegate carries two ints after the environment and object pointers, matching
			// "(II)V".
			if (cb_Allavia_CameraSetRegenThmScnFle_II == null)
				cb_Allavia_CameraSetRegenThmScnFle_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_Allavia_CameraSetRegenThmScnFle_II);
			return cb_Allavia_CameraSetRegenThmScnFle_II;
		}

		/// <summary>
		/// Both ints arrive by value, so no reference handling or copy-back is needed.
		/// </summary>
		static void n_Allavia_CameraSetRegenThmScnFle_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_CameraSetRegenThmScnFle (p0, p1);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraSetRegenThmScnFle' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("Allavia_CameraSetRegenThmScnFle", "(II)V", "GetAllavia_CameraSetRegenThmScnFle_IIHandler")]
		public virtual unsafe void Allavia_CameraSetRegenThmScnFle (int p0, int p1)
		{
			// The _II suffix separates this cached ID from the int[]-and-int overload registered
			// under the same Java name.
			if (id_Allavia_CameraSetRegenThmScnFle_II == IntPtr.Zero)
				id_Allavia_CameraSetRegenThmScnFle_II = JNIEnv.GetMethodID (class_ref, "Allavia_CameraSetRegenThmScnFle", "(II)V");
			// p0 and p1 are each wrapped in a JValue, first to last, as the signature expects.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_CameraSetRegenThmScnFle_II, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraSetRegenThmScnFle", "(II)V"), new JValue (p0), new JValue (p1));
		}

		#pragma warning disable 0169
		static Delegate GetAllavia_CameraSetRegenThmScnFle_arrayIIHandler ()
		{
			// A mix of IntPtr and int follows the two leading pointers. The array comes in as a
			// reference and the second argument as a plain value.
			if (cb_Allavia_CameraSetRegenThmScnFle_arrayII == null)
				cb_Allavia_CameraSetRegenThmScnFle_arrayII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_Allavia_CameraSetRegenThmScnFle_arrayII);
			return cb_Allavia_CameraSetRegenThmScnFle_arrayII;
		}

		static void n_Allavia_CameraSetRegenThmScnFle_arrayII (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Only the array needs converting. p1 is already a usable int.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			__this.Allavia_CameraSetRegenThmScnFle (p0, p1);
			// Only the array is written back, since the override may have changed its elements. p1
			// was passed by value and cannot flow back.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraSetRegenThmScnFle' and count(parameter)=2 and parameter[1][@type='int[]'] and parameter[2][@type='int']]"
		[Register ("Allavia_CameraSetRegenThmScnFle", "([II)V", "GetAllavia_CameraSetRegenThmScnFle_arrayIIHandler")]
		public virtual unsafe void Allavia_CameraSetRegenThmScnFle (int[] p0, int p1)
		{
			// "([II)V" lists an int array followed by an int, which distinguishes this overload
			// from "(II)V".
			if (id_Allavia_CameraSetRegenThmScnFle_arrayII == IntPtr.Zero)
				id_Allavia_CameraSetRegenThmScnFle_arrayII = JNIEnv.GetMethodID (class_ref, "Allavia_CameraSetRegenThmScnFle", "([II)V");
			// The managed array is copied into a new Java array before the call, so the Java
			// method works on that copy.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			// The array reference goes first and the plain int second, matching the order in the
			// signature.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_CameraSetRegenThmScnFle_arrayII, new JValue (native_p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraSetRegenThmScnFle", "([II)V"), new JValue (native_p0), new JValue (p1));
			// Copying back before releasing the reference is required, because native_p0 cannot be
			// read once it has been deleted.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		#pragma warning disable 0169
		/// <summary>
		/// Cached handler for Allavia_CameraStartRecord.
		/// </summary>
		static Delegate GetAllavia_CameraStartRecordHandler ()
		{
			if (cb_Allavia_CameraStartRecord == null)
				cb_Allavia_CameraStartRecord = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_CameraStartRecord);
			// The same delegate is returned on every lookup after the first.
			return cb_Allavia_CameraStartRecord;
		}

		static void n_Allavia_CameraStartRecord (IntPtr jnienv, IntPtr native__this)
		{
			// As in the other handlers, the managed peer behind the Java object is found before
			// dispatching.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_CameraStartRecord ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraStartRecord' and count(parameter)=0]"
		[Register ("Allavia_CameraStartRecord", "()V", "GetAllavia_CameraStartRecordHandler")]
		public virtual unsafe void Allavia_CameraStartRecord ()
		{
			// The lookup uses the name and "()V" signature. A different Java overload with
			// parameters would not match.
			if (id_Allavia_CameraStartRecord == IntPtr.Zero)
				id_Allavia_CameraStartRecord = JNIEnv.GetMethodID (class_ref, "Allavia_CameraStartRecord", "()V");
			// The exact-type check means plain instances go straight to the Java implementation,
			// while other runtime types use ThresholdClass's version.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_Allavia_CameraStartRecord);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraStartRecord", "()V"));
		}

		#pragma warning disable 0169
		/// <summary>
		/// Cached handler for Allavia_CameraStopCapture.
		/// </summary>
		static Delegate GetAllavia_CameraStopCaptureHandler ()
		{
			if (cb_Allavia_CameraStopCapture == null)
				cb_Allavia_CameraStopCapture = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_CameraStopCapture);
			// The delegate returned here is what the runtime binds to the Java method when it
			// registers managed overrides.
			return cb_Allavia_CameraStopCapture;
		}

		static void n_Allavia_CameraStopCapture (IntPtr jnienv, IntPtr native__this)
		{
			// Java's call arrives here and continues into the managed override through the virtual
			// call below.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_CameraStopCapture ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraStopCapture' and count(parameter)=0]"
		[Register ("Allavia_CameraStopCapture", "()V", "GetAllavia_CameraStopCaptureHandler")]
		public virtual unsafe void Allavia_CameraStopCapture ()
		{
			// Resolving the ID lazily means class_ref must already be set up by the time of the
			// first call.
			if (id_Allavia_CameraStopCapture == IntPtr.Zero)
				id_Allavia_CameraStopCapture = JNIEnv.GetMethodID (class_ref, "Allavia_CameraStopCapture", "()V");
			// Nothing is returned and no arguments are converted, so this wrapper makes a single
			// JNI call.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_Allavia_CameraStopCapture);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraStopCapture", "()V"));
		}

		#pragma warning disable 0169
		/// <summary>
		/// Cached handler for Allavia_CameraStopRecord.
		/// </summary>
		static Delegate GetAllavia_CameraStopRecordHandler ()
		{
			if (cb_Allavia_CameraStopRecord == null)
				cb_Allavia_CameraStopRecord = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_CameraStopRecord);
			// Once cached, the delegate is reused for the life of the type.
			return cb_Allavia_CameraStopRecord;
		}

		static void n_Allavia_CameraStopRecord (IntPtr jnienv, IntPtr native__this)
		{
			// The lookup yields the managed object for native__this. Ownership stays with the
			// caller, as DoNotTransfer specifies.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_CameraStopRecord ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_CameraStopRecord' and count(parameter)=0]"
		[Register ("Allavia_CameraStopRecord", "()V", "GetAllavia_CameraStopRecordHandler")]
		public virtual unsafe void Allavia_CameraStopRecord ()
		{
			// The ID is filled in on first use and shared by all instances afterwards.
			if (id_Allavia_CameraStopRecord == IntPtr.Zero)
				id_Allavia_CameraStopRecord = JNIEnv.GetMethodID (class_ref, "Allavia_CameraStopRecord", "()V");
			// Only the call path differs between the two branches. The Java method and its
			// arguments are the same in both.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_Allavia_CameraStopRecord);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_CameraStopRecord", "()V"));
		}

		#pragma warning disable 0169
		static Delegate GetAllavia_Camera_GetCurPowerOffValueHandler ()
		{
			// Func<IntPtr, IntPtr, int> is used instead of Action because this method returns an
			// int that must travel back to Java.
			if (cb_Allavia_Camera_GetCurPowerOffValue == null)
				cb_Allavia_Camera_GetCurPowerOffValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Allavia_Camera_GetCurPowerOffValue);
			return cb_Allavia_Camera_GetCurPowerOffValue;
		}

		/// <summary>
		/// The int returned here becomes the Java method's result for the Java caller.
		/// </summary>
		static int n_Allavia_Camera_GetCurPowerOffValue (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Whatever the override returns passes back unchanged. The int needs no conversion
			// because Java's int is also 32 bits.
			return __this.Allavia_Camera_GetCurPowerOffValue ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_Camera_GetCurPowerOffValue' and count(parameter)=0]"
		[Register ("Allavia_Camera_GetCurPowerOffValue", "()I", "GetAllavia_Camera_GetCurPowerOffValueHandler")]
		public virtual unsafe int Allavia_Camera_GetCurPowerOffValue ()
		{
			// "()I" declares no parameters and an int result.
			if (id_Allavia_Camera_GetCurPowerOffValue == IntPtr.Zero)
				id_Allavia_Camera_GetCurPowerOffValue = JNIEnv.GetMethodID (class_ref, "Allavia_Camera_GetCurPowerOffValue", "()I");
			// CallIntMethod returns the Java int directly as a C# int. The nonvirtual branch
			// returns its result the same way.
			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod (Handle, id_Allavia_Camera_GetCurPowerOffValue);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_Camera_GetCurPowerOffValue", "()I"));
		}

		#pragma warning disable 0169
		static Delegate GetAllavia_Camera_GetCurWifiOffValueHandler ()
		{
			// The cached delegate has a return type, which matches the int that
			// n_Allavia_Camera_GetCurWifiOffValue hands back.
			if (cb_Allavia_Camera_GetCurWifiOffValue == null)
				cb_Allavia_Camera_GetCurWifiOffValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Allavia_Camera_GetCurWifiOffValue);
			return cb_Allavia_Camera_GetCurWifiOffValue;
		}

		static int n_Allavia_Camera_GetCurWifiOffValue (IntPtr jnienv, IntPtr native__this)
		{
			// The peer receives the call, and its result becomes the return value seen by Java.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Allavia_Camera_GetCurWifiOffValue ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_Camera_GetCurWifiOffValue' and count(parameter)=0]"
		[Register ("Allavia_Camera_GetCurWifiOffValue", "()I", "GetAllavia_Camera_GetCurWifiOffValueHandler")]
		public virtual unsafe int Allavia_Camera_GetCurWifiOffValue ()
		{
			// The ID is resolved once against class_ref and then reused. Resolving through
			// ThresholdClass happens only on the nonvirtual path.
			if (id_Allavia_Camera_GetCurWifiOffValue == IntPtr.Zero)
				id_Allavia_Camera_GetCurWifiOffValue = JNIEnv.GetMethodID (class_ref, "Allavia_Camera_GetCurWifiOffValue", "()I");
			// Both branches return the int result, so callers get the same value type whichever
			// path runs.
			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod (Handle, id_Allavia_Camera_GetCurWifiOffValue);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_Camera_GetCurWifiOffValue", "()I"));
		}

	}
}
