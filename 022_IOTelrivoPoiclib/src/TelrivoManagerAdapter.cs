/*
 * Lets C# code subclass a Java listener adapter through JNI and receive its callbacks. For each
 * listener method, the Register attribute names a handler getter. That getter supplies a cached
 * delegate to a static n_ entry point, which finds the managed wrapper for the Java object and
 * calls its virtual C# method. If a subclass does not override that method, the C# method calls
 * back into the Java implementation. Java class and method IDs are looked up lazily on first use
 * and cached in static fields shared by all instances.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace IO.Telrivo.Poiclib
{
	/// <summary>
	/// DoNotGenerateAcw = true binds this type to the existing Java class named here instead of
	/// producing a separate Java wrapper for it.
	/// </summary>
	[Android.Runtime.Register("io/telrivo/poiclib/TelrivoManagerAdapter", DoNotGenerateAcw = true)]
	public class TelrivoManagerAdapter : Java.Lang.Object, ITelrivoManagerListener
	{
		/// <summary>
		/// Filled by FindClass through the ref argument on first access of class_ref; later reads
		/// reuse the cached handle.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get { return JNIEnv.FindClass ("io/telrivo/poiclib/TelrivoManagerAdapter", ref java_class_handle); }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark where the Java binding stops, and each callback
		/// compares GetType() with ThresholdType to choose how to call Java.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (TelrivoManagerAdapter); }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java object; transfer says whether this wrapper
		/// takes ownership of the reference.
		/// </summary>
		protected TelrivoManagerAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor;
		[Register (".ctor", "()V", "")]
		public TelrivoManagerAdapter () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle already set by the base constructor means a Java peer exists, so no second
			// Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a C# subclass, the Java instance is created from the subclass's own type so
				// that Java calls reach its overrides.
				if (GetType () != typeof (TelrivoManagerAdapter)) {
					SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V", Array.Empty<JValue> ()),
						JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V", Array.Empty<JValue> ());
					return;
				}

				// The no-argument constructor ID is looked up once. StartCreateInstance allocates
				// the object, SetHandle links it to this wrapper, and only then does
				// FinishCreateInstance run the constructor.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor, Array.Empty<JValue> ()),
					JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, Array.Empty<JValue> ());
			} finally {
			}
		}

		/// <summary>
		/// Cached so JNINativeWrapper builds the delegate once. The getter is the third argument of
		/// the Register attribute on OnBdAddrRangeSyncFailed.
		/// </summary>
		static Delegate cb_onBdAddrRangeSyncFailed;
		static Delegate GetOnBdAddrRangeSyncFailedHandler ()
		{
			if (cb_onBdAddrRangeSyncFailed == null)
				cb_onBdAddrRangeSyncFailed = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnBdAddrRangeSyncFailed);
			return cb_onBdAddrRangeSyncFailed;
		}

		/// <summary>
		/// Called from Java: the wrapper is fetched without taking ownership of native__this, and
		/// the call goes to the virtual method so any C# override runs.
		/// </summary>
		static void n_OnBdAddrRangeSyncFailed (IntPtr jnienv, IntPtr native__this)
		{
			TelrivoManagerAdapter __this = Java.Lang.Object.GetObject<TelrivoManagerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnBdAddrRangeSyncFailed ();
		}

		static IntPtr id_onBdAddrRangeSyncFailed;
		[Register ("onBdAddrRangeSyncFailed", "()V", "GetOnBdAddrRangeSyncFailedHandler")]
		public virtual void OnBdAddrRangeSyncFailed ()
		{
			if (id_onBdAddrRangeSyncFailed == IntPtr.Zero)
				id_onBdAddrRangeSyncFailed = JNIEnv.GetMethodID (class_ref, "onBdAddrRangeSyncFailed", "()V");
			try {
				// A plain virtual call is used only when the object is exactly this type. For a
				// subclass, a nonvirtual call to ThresholdClass makes a base call reach the Java
				// body rather than dispatch back to the override.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_onBdAddrRangeSyncFailed);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onBdAddrRangeSyncFailed", "()V"));
			} finally {
			}
		}

		static Delegate cb_onBluetoothStateChange_I;
		static Delegate GetOnBluetoothStateChange_IHandler ()
		{
			if (cb_onBluetoothStateChange_I == null)
				cb_onBluetoothStateChange_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_OnBluetoothStateChange_I);
			return cb_onBluetoothStateChange_I;
		}

		static void n_OnBluetoothStateChange_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			TelrivoManagerAdapter __this = Java.Lang.Object.GetObject<TelrivoManagerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnBluetoothStateChange (p0);
		}

		static IntPtr id_onBluetoothStateChange_I;
		[Register ("onBluetoothStateChange", "(I)V", "GetOnBluetoothStateChange_IHandler")]
		public virtual unsafe void OnBluetoothStateChange (int p0)
		{
			if (id_onBluetoothStateChange_I == IntPtr.Zero)
				id_onBluetoothStateChange_I = JNIEnv.GetMethodID (class_ref, "onBluetoothStateChange", "(I)V");
			try {
				// One stack-allocated JValue holds the int argument of the (I)V signature.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);

				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_onBluetoothStateChange_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onBluetoothStateChange", "(I)V"), __args);
			} finally {
			}
		}

		static Delegate cb_onDiscover_Ljava_lang_String_IZI;
		static Delegate GetOnDiscover_Ljava_lang_String_IZIHandler ()
		{
			if (cb_onDiscover_Ljava_lang_String_IZI == null)
				cb_onDiscover_Ljava_lang_String_IZI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, bool, int>) n_OnDiscover_Ljava_lang_String_IZI);
			return cb_onDiscover_Ljava_lang_String_IZI;
		}

		static void n_OnDiscover_Ljava_lang_String_IZI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, bool p2, int p3)
		{
			TelrivoManagerAdapter __this = Java.Lang.Object.GetObject<TelrivoManagerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java string is copied into a managed string; the reference is not owned here, so
			// it is not deleted.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnDiscover (p0, p1, p2, p3);
		}

		static IntPtr id_onDiscover_Ljava_lang_String_IZI;
		[Register ("onDiscover", "(Ljava/lang/String;IZI)V", "GetOnDiscover_Ljava_lang_String_IZIHandler")]
		public virtual unsafe void OnDiscover (string p0, int p1, bool p2, int p3)
		{
			if (id_onDiscover_Ljava_lang_String_IZI == IntPtr.Zero)
				id_onDiscover_Ljava_lang_String_IZI = JNIEnv.GetMethodID (class_ref, "onDiscover", "(Ljava/lang/String;IZI)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// Four slots in the order of the (Ljava/lang/String;IZI)V signature: the string
				// reference, then int, bool and int.
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);

				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_onDiscover_Ljava_lang_String_IZI, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onDiscover", "(Ljava/lang/String;IZI)V"), __args);
			} finally {
				// Frees the local reference made by NewString even when the Java call throws.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate cb_onStartScanFailed;
		static Delegate GetOnStartScanFailedHandler ()
		{
			if (cb_onStartScanFailed == null)
				cb_onStartScanFailed = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_OnStartScanFailed);
			return cb_onStartScanFailed;
		}

		static bool n_OnStartScanFailed (IntPtr jnienv, IntPtr native__this)
		{
			TelrivoManagerAdapter __this = Java.Lang.Object.GetObject<TelrivoManagerAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The override's bool goes back to Java as the ()Z result.
			return __this.OnStartScanFailed ();
		}

		static IntPtr id_onStartScanFailed;
		[Register ("onStartScanFailed", "()Z", "GetOnStartScanFailedHandler")]
		public virtual bool OnStartScanFailed ()
		{
			if (id_onStartScanFailed == IntPtr.Zero)
				id_onStartScanFailed = JNIEnv.GetMethodID (class_ref, "onStartScanFailed", "()Z");
			try {
				// Same dispatch choice as the void callbacks, but the boolean returned by the Java
				// method is passed back to the caller.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_onStartScanFailed);
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onStartScanFailed", "()Z"));
			} finally {
			}
		}
	}
}
