/*
 * Wraps a Java thread class so managed code can create it from an Android Handler and call its
 * Exit and UpdateClientsState methods through JNI. Each call caches its JNI method ID in a static
 * field on first use. It then dispatches virtually for this exact type, or non-virtually to the
 * Java implementation for a managed subclass. Java can also call back into managed overrides. The
 * Register attribute names a Get…Handler method, which builds a delegate around the matching n_
 * method. That method finds the managed wrapper for the Java object and calls the virtual member.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Net {
	[global::Android.Runtime.Register ("com/allavia/SDK/net/WatchdogTaskAP", DoNotGenerateAcw=true)]
	public class WatchdogTaskAP : global::Java.Lang.Thread {
		/// <summary>
		/// Cached JNI class reference, filled by FindClass the first time class_ref is read and
		/// reused afterwards; new hides the base class's field of the same name.
		/// </summary>
		internal new static IntPtr java_class_handle;

		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/allavia/SDK/net/WatchdogTaskAP", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (WatchdogTaskAP); }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists, such as one looked up
		/// through GetObject, rather than creating a new one.
		/// </summary>
		protected WatchdogTaskAP (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Landroid_os_Handler_;
		[global::Android.Runtime.Register (".ctor", "(Landroid/os/Handler;)V", "")]
		public unsafe WatchdogTaskAP (global::Android.OS.Handler p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already set, the Java peer already exists and is kept instead of
			// creating a second one.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a managed subclass, creation goes by the runtime type and the signature
				// string, so that the subclass's own Java counterpart is instantiated instead of
				// this exact class.
				if (GetType () != typeof (WatchdogTaskAP)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(Landroid/os/Handler;)V", new JValue (p0)),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(Landroid/os/Handler;)V", new JValue (p0));
					return;
				}

				if (id_ctor_Landroid_os_Handler_ == IntPtr.Zero)
					id_ctor_Landroid_os_Handler_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/os/Handler;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_os_Handler_, new JValue (p0)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_os_Handler_, new JValue (p0));
			} finally {
			}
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
			global::Com.Allavia.SDK.Net.WatchdogTaskAP __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Net.WatchdogTaskAP> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Exit ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("Exit", "()V", "GetExitHandler")]
		public virtual unsafe void Exit ()
		{
			if (id_Exit == IntPtr.Zero)
				id_Exit = JNIEnv.GetMethodID (class_ref, "Exit", "()V");

			// Subclasses use a non-virtual call on ThresholdClass so the Java implementation runs.
			// A virtual call would reach the Java override, which calls back into the managed
			// override and recurses.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Exit);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Exit",
						"()V"));
		}

		static Delegate cb_UpdateClientsState;
		static IntPtr id_UpdateClientsState;
#pragma warning disable 0169
		static Delegate GetUpdateClientsStateHandler ()
		{
			if (cb_UpdateClientsState == null)
				cb_UpdateClientsState = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_UpdateClientsState);
			return cb_UpdateClientsState;
		}

		static void n_UpdateClientsState (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Net.WatchdogTaskAP __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Net.WatchdogTaskAP> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.UpdateClientsState ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("UpdateClientsState", "()V", "GetUpdateClientsStateHandler")]
		public virtual unsafe void UpdateClientsState ()
		{
			if (id_UpdateClientsState == IntPtr.Zero)
				id_UpdateClientsState = JNIEnv.GetMethodID (class_ref, "UpdateClientsState", "()V");

			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_UpdateClientsState);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "UpdateClientsState", "()V"));
		}
	}
}
