/*
 * Exposes Java methods of a camera SDK class and two of its nested classes to C# through JNI, so
 * managed code can call the Java objects and Java can call back into managed overrides. The bound
 * methods cache their JNI method IDs in static fields and wrap arguments as JValue. They call the
 * Java method virtually when the instance is exactly the bound type and non-virtually when it is a
 * managed subclass. Get…Handler and n_… pairs, found by name through each Register attribute, let
 * Java invoke the managed virtual methods on the peer object. The nested thread class creates its
 * Java object in two phases and passes the outer camera instance as the only constructor argument.
 */
using System;
using Android.Runtime;


namespace Com.Allavia.SDK.Aofcameralib
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']"
	public partial class AllaviaCamera : global::Java.Lang.Object {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='GetXMLFileList' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("GetXMLFileList", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetGetXMLFileList_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void GetXMLFileList (string p0, string p1, string p2)
		{
			// The method ID is looked up only on the first call and kept in a static field, and
			// later calls reuse it. The name and descriptor must match the Java declaration
			// exactly or the lookup fails.
			if (id_GetXMLFileList_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_GetXMLFileList_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "GetXMLFileList", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
			// Each C# string becomes a new JNI local reference. The three references are released
			// after the call because a native frame's local-reference table is limited.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			// When the object is exactly this bound type, a virtual call lets Java dispatch
			// normally. For a managed subclass, the Java side forwards back to the managed
			// override, so a virtual call made from base.GetXMLFileList would loop. The
			// non-virtual call on ThresholdClass runs the Java base implementation directly, and
			// that path looks up its method ID on every call instead of caching it.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_GetXMLFileList_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_, new JValue (native_p0), new JValue (native_p1), new JValue (native_p2));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetXMLFileList", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V"), new JValue (native_p0), new JValue (native_p1), new JValue (native_p2));
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
			JNIEnv.DeleteLocalRef (native_p2);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='MsgInfo_GetString' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("MsgInfo_GetString", "(I)Ljava/lang/String;", "")]
		public static unsafe string MsgInfo_GetString (int p0)
		{
			// The method is static, so it uses GetStaticMethodID and calls on class_ref with no
			// instance and no virtual/non-virtual split.
			if (id_MsgInfo_GetString_I == IntPtr.Zero)
				id_MsgInfo_GetString_I = JNIEnv.GetStaticMethodID (class_ref, "MsgInfo_GetString", "(I)Ljava/lang/String;");
			// The "(I)Ljava/lang/String;" descriptor means one int in and a String back.
			// TransferLocalRef hands the returned local reference to GetString, which converts it
			// to a C# string and releases the reference.
			return JNIEnv.GetString (JNIEnv.CallStaticObjectMethod  (class_ref, id_MsgInfo_GetString_I, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method through the third argument of the Register attribute on
		/// SetLvStream() when a Java subclass registers its natives, so renaming either one breaks
		/// the link. The unused-member warning is silenced because nothing in C# calls it directly.
		/// </summary>
		static Delegate GetSetLvStreamHandler ()
		{
			// The delegate is created once and kept in a static field so it stays alive while Java
			// holds a native pointer to it. CreateDelegate wraps n_SetLvStream so a managed
			// exception is passed to Java instead of escaping through the native frame.
			if (cb_SetLvStream == null)
				cb_SetLvStream = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetLvStream);
			return cb_SetLvStream;
		}

		/// <summary>
		/// This is the entry point from Java. jnienv is the calling thread's JNI environment and
		/// native__this is the Java object whose native method was invoked.
		/// </summary>
		static void n_SetLvStream (IntPtr jnienv, IntPtr native__this)
		{
			// GetObject finds or creates the managed peer for the Java object. DoNotTransfer
			// leaves the reference owned by the Java call frame, so it is not deleted here, and
			// the virtual call then reaches any managed override.
			AllaviaCamera __this = global::Java.Lang.Object.GetObject<AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetLvStream ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='SetLvStream' and count(parameter)=0]"
		[global::Android.Runtime.Register ("SetLvStream", "()V", "GetSetLvStreamHandler")]
		public virtual unsafe void SetLvStream ()
		{
			if (id_SetLvStream == IntPtr.Zero)
				id_SetLvStream = JNIEnv.GetMethodID (class_ref, "SetLvStream", "()V");
			// Dispatch follows the same ThresholdType test as GetXMLFileList. Without it, an
			// override calling base.SetLvStream() would re-enter itself through Java.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_SetLvStream);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetLvStream", "()V"));
		}

#pragma warning disable 0169
		/// <summary>
		/// Action&lt;IntPtr, IntPtr, int, long, int&gt; must line up with n_SetLvStream_IJI: the
		/// JNI environment, the Java this, then the three Java arguments in order.
		/// </summary>
		static Delegate GetSetLvStream_IJIHandler ()
		{
			if (cb_SetLvStream_IJI == null)
				cb_SetLvStream_IJI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, long, int>) n_SetLvStream_IJI);
			return cb_SetLvStream_IJI;
		}

		/// <summary>
		/// Java int maps to C# int and Java long to C# long, so p1 arrives as a full 64-bit value.
		/// </summary>
		static void n_SetLvStream_IJI (IntPtr jnienv, IntPtr native__this, int p0, long p1, int p2)
		{
			AllaviaCamera __this = global::Java.Lang.Object.GetObject<AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetLvStream (p0, p1, p2);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='SetLvStream' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='long'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("SetLvStream", "(IJI)V", "GetSetLvStream_IJIHandler")]
		public virtual unsafe void SetLvStream (int p0, long p1, int p2)
		{
			if (id_SetLvStream_IJI == IntPtr.Zero)
				id_SetLvStream_IJI = JNIEnv.GetMethodID (class_ref, "SetLvStream", "(IJI)V");
			// For a managed subclass, the non-virtual path resolves the (IJI)V ID on
			// ThresholdClass again on each call.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_SetLvStream_IJI, new JValue (p0), new JValue (p1), new JValue (p2));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetLvStream", "(IJI)V"), new JValue (p0), new JValue (p1), new JValue (p2));
		}

#pragma warning disable 0169
		/// <summary>
		/// This uses the same handler scheme as SetLvStream, and the Register attribute on
		/// WifiCommandStart names this method.
		/// </summary>
		static Delegate GetWifiCommandStartHandler ()
		{
			if (cb_WifiCommandStart == null)
				cb_WifiCommandStart = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_WifiCommandStart);
			return cb_WifiCommandStart;
		}

		static void n_WifiCommandStart (IntPtr jnienv, IntPtr native__this)
		{
			AllaviaCamera __this = global::Java.Lang.Object.GetObject<AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.WifiCommandStart ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='WifiCommandStart' and count(parameter)=0]"
		[global::Android.Runtime.Register ("WifiCommandStart", "()V", "GetWifiCommandStartHandler")]
		public virtual unsafe void WifiCommandStart ()
		{
			if (id_WifiCommandStart == IntPtr.Zero)
				id_WifiCommandStart = JNIEnv.GetMethodID (class_ref, "WifiCommandStart", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_WifiCommandStart);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "WifiCommandStart", "()V"));
		}

#pragma warning disable 0169
		/// <summary>
		/// WifiCommandStart122 is a separate Java method, not an overload, so it has its own ID
		/// field, handler and delegate field and shares none of them with WifiCommandStart.
		/// </summary>
		static Delegate GetWifiCommandStart122Handler ()
		{
			if (cb_WifiCommandStart122 == null)
				cb_WifiCommandStart122 = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_WifiCommandStart122);
			return cb_WifiCommandStart122;
		}

		static void n_WifiCommandStart122 (IntPtr jnienv, IntPtr native__this)
		{
			AllaviaCamera __this = global::Java.Lang.Object.GetObject<AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.WifiCommandStart122 ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='WifiCommandStart122' and count(parameter)=0]"
		[global::Android.Runtime.Register ("WifiCommandStart122", "()V", "GetWifiCommandStart122Handler")]
		public virtual unsafe void WifiCommandStart122 ()
		{
			if (id_WifiCommandStart122 == IntPtr.Zero)
				id_WifiCommandStart122 = JNIEnv.GetMethodID (class_ref, "WifiCommandStart122", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_WifiCommandStart122);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "WifiCommandStart122", "()V"));
		}

#pragma warning disable 0169
		/// <summary>
		/// The handler name keeps the capitalised C# spelling, while the Register attribute links
		/// it to the lower-case Java name. The attribute's third argument must name this exact
		/// method.
		/// </summary>
		static Delegate GetDeAllaviaCameraHandler ()
		{
			if (cb_deAllaviaCamera == null)
				cb_deAllaviaCamera = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_DeAllaviaCamera);
			return cb_deAllaviaCamera;
		}

		static void n_DeAllaviaCamera (IntPtr jnienv, IntPtr native__this)
		{
			AllaviaCamera __this = global::Java.Lang.Object.GetObject<AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DeAllaviaCamera ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='deAllaviaCamera' and count(parameter)=0]"
		[global::Android.Runtime.Register ("deAllaviaCamera", "()V", "GetDeAllaviaCameraHandler")]
		public virtual unsafe void DeAllaviaCamera ()
		{
			// The Java method name is lower-case deAllaviaCamera, while the C# name is
			// capitalised. The lookup string must keep the Java spelling.
			if (id_deAllaviaCamera == IntPtr.Zero)
				id_deAllaviaCamera = JNIEnv.GetMethodID (class_ref, "deAllaviaCamera", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_deAllaviaCamera);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deAllaviaCamera", "()V"));
		}

#pragma warning disable 0169
		static Delegate GetDeAllaviaCameraTCPHandler ()
		{
			if (cb_deAllaviaCameraTCP == null)
				cb_deAllaviaCameraTCP = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_DeAllaviaCameraTCP);
			return cb_deAllaviaCameraTCP;
		}

		static void n_DeAllaviaCameraTCP (IntPtr jnienv, IntPtr native__this)
		{
			AllaviaCamera __this = global::Java.Lang.Object.GetObject<AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DeAllaviaCameraTCP ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='deAllaviaCameraTCP' and count(parameter)=0]"
		[global::Android.Runtime.Register ("deAllaviaCameraTCP", "()V", "GetDeAllaviaCameraTCPHandler")]
		public virtual unsafe void DeAllaviaCameraTCP ()
		{
			// The Java name deAllaviaCameraTCP is lower-case, as with deAllaviaCamera, and lookups
			// must use that spelling.
			if (id_deAllaviaCameraTCP == IntPtr.Zero)
				id_deAllaviaCameraTCP = JNIEnv.GetMethodID (class_ref, "deAllaviaCameraTCP", "()V");
			// The non-virtual lookup must also use the lower-case Java name.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_deAllaviaCameraTCP);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deAllaviaCameraTCP", "()V"));
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera$WaitThread']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaCamera$WaitThread", DoNotGenerateAcw=true)]
		public class WaitThread : global::Java.Lang.Object, global::Java.Lang.IRunnable {
			/// <summary>
			/// This field holds the class reference that FindClass resolves on first access.
			/// FindClass returns the cached value after that.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaCamera$WaitThread", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType are what the dispatch test in Run compares against.
			/// Because they name the nested Java class, a managed subclass of WaitThread takes the
			/// non-virtual path.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (WaitThread); }
			}

			/// <summary>
			/// The runtime uses this constructor to wrap an existing Java WaitThread handle, and
			/// transfer says whether the wrapper takes ownership of that reference.
			/// </summary>
			protected WaitThread (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static Delegate cb_run;
#pragma warning disable 0169
			static Delegate GetRunHandler ()
			{
				if (cb_run == null)
					cb_run = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Run);
				return cb_run;
			}

			/// <summary>
			/// Java invokes run() on whichever thread runs this runnable, so n_Run and any managed
			/// Run override execute on that thread.
			/// </summary>
			static void n_Run (IntPtr jnienv, IntPtr native__this)
			{
				AllaviaCamera.WaitThread __this = global::Java.Lang.Object.GetObject<AllaviaCamera.WaitThread> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Run ();
			}
#pragma warning restore 0169

			static IntPtr id_run;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera$WaitThread']/method[@name='run' and count(parameter)=0]"
			[global::Android.Runtime.Register ("run", "()V", "GetRunHandler")]
			public virtual unsafe void Run ()
			{
				// The Java method is the lower-case run, which the C# Run maps to through the
				// Register attribute.
				if (id_run == IntPtr.Zero)
					id_run = JNIEnv.GetMethodID (class_ref, "run", "()V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_run);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "run", "()V"));
			}

		}


		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera$cStopWifiComm']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaCamera$cStopWifiComm", DoNotGenerateAcw=true)]
		public class CStopWifiComm : global::Java.Lang.Thread {
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaCamera$cStopWifiComm", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CStopWifiComm); }
			}

			protected CStopWifiComm (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// This caches the Java constructor ID "&lt;init&gt;" that takes one camera object.
			/// Only the exact-type path uses it.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCamera_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera$cStopWifiComm']/constructor[@name='AllaviaCamera.cStopWifiComm' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.AllaviaCamera']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/AllaviaCamera;)V", "")]
			public unsafe CStopWifiComm (Com.Allavia.SDK.Aofcameralib.AllaviaCamera __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The base call passes IntPtr.Zero, so normally no handle exists yet. A non-zero
				// Handle means a Java object is already bound to this peer, and creating another
				// would leave a second Java thread object.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// A managed subclass must be created through its own generated Java class. The
					// constructor signature is built from the declaring type's JNI name, so it
					// must keep matching the single AllaviaCamera parameter.
					if (GetType () != typeof (CStopWifiComm)) {
						// For a subclass, the descriptor is built as "(L" + JNI name of the
						// declaring type + ";)V". For example, a declaring type named com/x/Outer
						// gives "(Lcom/x/Outer;)V", and __self fills that one parameter.
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
								JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
						return;
					}

					if (id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCamera_ == IntPtr.Zero)
						id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCamera_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/AllaviaCamera;)V");
					// Creation happens in two steps. StartCreateInstance yields the new object's
					// local reference, and SetHandle with TransferLocalRef makes the peer own it.
					// FinishCreateInstance then runs the Java constructor with __self, so the
					// managed peer already holds the handle while that constructor runs.
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCamera_, new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCamera_, new JValue (__self));
				} finally {
				}
			}

		}

	}
}
