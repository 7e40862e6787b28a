/*
 * Wraps a Java thread class built from an Android Context and Handler, along with its nested
 * BroadcastReceiver Watchdog, so managed code can create both and call EnableDebugMode, Exit and
 * onReceive through JNI. Each instance method caches its JNI method ID on first use. It dispatches
 * virtually for the exact type and non-virtually to the Java code for managed subclasses. The
 * Get…Handler methods build a delegate once around the matching n_ method, which Java reaches when
 * a managed subclass overrides the member. That method looks up the managed wrapper and calls the
 * virtual member. A Watchdog is constructed from a WatchdogTaskSTA instance, which becomes the
 * enclosing instance of the Java inner class.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Net {
	[global::Android.Runtime.Register ("com/allavia/SDK/net/WatchdogTaskSTA", DoNotGenerateAcw=true)]
	public class WatchdogTaskSTA : global::Java.Lang.Thread {
		/// <summary>
		/// Cached JNI class reference, set by FindClass on the first read of class_ref; it is
		/// separate from the nested Watchdog's own cache.
		/// </summary>
		internal new static IntPtr java_class_handle;

		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/allavia/SDK/net/WatchdogTaskSTA", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (WatchdogTaskSTA); }
		}

		protected WatchdogTaskSTA (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Landroid_content_Context_Landroid_os_Handler_;
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Landroid/os/Handler;)V", "")]
		public unsafe WatchdogTaskSTA (global::Android.Content.Context p0, global::Android.OS.Handler p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Keeps a Java peer that was already bound during base construction instead of
			// creating a second one.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Managed subclasses are created by runtime type so their Java counterpart is
				// built; the arguments go in the order Context then Handler, matching the
				// signature string.
				if (GetType () != typeof (WatchdogTaskSTA)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/os/Handler;)V", new JValue (p0), new JValue (p1)),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/os/Handler;)V", new JValue (p0), new JValue (p1));
					return;
				}

				// The constructor method ID is looked up once and shared by every later instance
				// of this exact type.
				if (id_ctor_Landroid_content_Context_Landroid_os_Handler_ == IntPtr.Zero)
					id_ctor_Landroid_content_Context_Landroid_os_Handler_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/os/Handler;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_os_Handler_, new JValue (p0), new JValue (p1)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_os_Handler_, new JValue (p0), new JValue (p1));
			} finally {
			}
		}


		static Delegate cb_EnableDebugMode_Z;
		static IntPtr id_EnableDebugMode_Z;
#pragma warning disable 0169
		static Delegate GetEnableDebugMode_ZHandler ()
		{
			// The delegate is created once and reused; its Action takes the JNI environment, the
			// Java object and the boolean argument.
			if (cb_EnableDebugMode_Z == null)
				cb_EnableDebugMode_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_EnableDebugMode_Z);
			return cb_EnableDebugMode_Z;
		}

		static void n_EnableDebugMode_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			// DoNotTransfer means the JNI reference stays owned by the caller, so the wrapper does
			// not release it.
			global::Com.Allavia.SDK.Net.WatchdogTaskSTA __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Net.WatchdogTaskSTA> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.EnableDebugMode (p0);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("EnableDebugMode", "(Z)V", "GetEnableDebugMode_ZHandler")]
		public virtual unsafe void EnableDebugMode (bool p0)
		{
			if (id_EnableDebugMode_Z == IntPtr.Zero)
				id_EnableDebugMode_Z = JNIEnv.GetMethodID (class_ref, "EnableDebugMode", "(Z)V");

			// The bool goes across as a JNI boolean. For subclasses, the method ID is fetched from
			// ThresholdClass on every call rather than cached.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_EnableDebugMode_Z, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "EnableDebugMode", "(Z)V"), new JValue (p0));
		}

		static Delegate cb_Exit;
		static IntPtr id_Exit;
#pragma warning disable 0169
		static Delegate GetExitHandler ()
		{
			if (cb_Exit == null)
				cb_Exit = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Exit);
			return cb_Exit;
		}

		static void n_Exit (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Net.WatchdogTaskSTA __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Net.WatchdogTaskSTA> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Exit ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("Exit", "()V", "GetExitHandler")]
		public virtual unsafe void Exit ()
		{
			if (id_Exit == IntPtr.Zero)
				id_Exit = JNIEnv.GetMethodID (class_ref, "Exit", "()V");

			// Same dispatch rule as EnableDebugMode: the non-virtual call for subclasses keeps a
			// managed override from being re-entered through its Java override.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Exit);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Exit", "()V"));
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.net']/class[@name='WatchdogTaskSTA']"
		[global::Android.Runtime.Register ("com/allavia/SDK/net/WatchdogTaskSTA$Watchdog", DoNotGenerateAcw=true)]
		public class Watchdog : global::Android.Content.BroadcastReceiver {
			/// <summary>
			/// Cached class reference for the inner class, whose JNI name joins the outer and inner
			/// names with a $.
			/// </summary>
			internal new static IntPtr java_class_handle;

			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/net/WatchdogTaskSTA$Watchdog", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Watchdog); }
			}

			protected Watchdog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor_Lcom_allavia_SDK_net_WatchdogTaskSTA_;
			/// <summary>
			/// The Java inner-class constructor takes the enclosing WatchdogTaskSTA as its one
			/// argument, so __self must be the outer instance.
			/// </summary>
			[global::Android.Runtime.Register (".ctor", "(Lcom/allavia/SDK/net/WatchdogTaskSTA;)V", "")]
			public unsafe Watchdog (global::Com.Allavia.SDK.Net.WatchdogTaskSTA __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				try {
					if (GetType () != typeof (Watchdog)) {
						// For a subclass, the signature is built from the JNI name of the type
						// enclosing the runtime type. For example, a subclass nested in a type
						// whose JNI name is a/B gives (La/B;)V.
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType) + ";)V", new JValue (__self)),
								JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType) + ";)V", new JValue (__self));
						return;
					}

					if (id_ctor_Lcom_allavia_SDK_net_WatchdogTaskSTA_ == IntPtr.Zero)
						id_ctor_Lcom_allavia_SDK_net_WatchdogTaskSTA_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/net/WatchdogTaskSTA;)V");
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_net_WatchdogTaskSTA_, new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_net_WatchdogTaskSTA_, new JValue (__self));
				} finally {
				}
			}


			static Delegate cb_onReceive_Landroid_content_Context_Landroid_content_Intent_;
			static IntPtr id_onReceive_Landroid_content_Context_Landroid_content_Intent_;
#pragma warning disable 0169
			static Delegate GetOnReceive_Landroid_content_Context_Landroid_content_Intent_Handler ()
			{
				if (cb_onReceive_Landroid_content_Context_Landroid_content_Intent_ == null)
					cb_onReceive_Landroid_content_Context_Landroid_content_Intent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnReceive_Landroid_content_Context_Landroid_content_Intent_);
				return cb_onReceive_Landroid_content_Context_Landroid_content_Intent_;
			}

			static void n_OnReceive_Landroid_content_Context_Landroid_content_Intent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				global::Com.Allavia.SDK.Net.WatchdogTaskSTA.Watchdog __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Net.WatchdogTaskSTA.Watchdog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Context and Intent are wrapped from the raw JNI references without taking
				// ownership before OnReceive runs.
				global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Android.Content.Intent p1 = global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.OnReceive (p0, p1);
			}
#pragma warning restore 0169

			[global::Android.Runtime.Register ("onReceive", "(Landroid/content/Context;Landroid/content/Intent;)V", "GetOnReceive_Landroid_content_Context_Landroid_content_Intent_Handler")]
			public override unsafe void OnReceive (global::Android.Content.Context p0, global::Android.Content.Intent p1)
			{
				if (id_onReceive_Landroid_content_Context_Landroid_content_Intent_ == IntPtr.Zero)
					id_onReceive_Landroid_content_Context_Landroid_content_Intent_ = JNIEnv.GetMethodID (class_ref, "onReceive", "(Landroid/content/Context;Landroid/content/Intent;)V");

				// Both arguments pass as object references. Subclasses call the Java onReceive
				// non-virtually, so an override that calls base does not loop.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onReceive_Landroid_content_Context_Landroid_content_Intent_, new JValue (p0), new JValue (p1));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onReceive", "(Landroid/content/Context;Landroid/content/Intent;)V"), new JValue (p0), new JValue (p1));
			}

		}
	}
}
