/*
 * Connects the Java button library's listener callbacks to .NET code, in both directions. The
 * Implementor classes are Java-visible peers. Each of their callback methods wraps its arguments
 * in an EventArgs object and raises the matching public EventHandler field, passing the sender
 * given at construction. The manager-listener invoker works the other way: it wraps an existing
 * Java listener handle. Its interface methods look up and cache JNI method IDs on that object's
 * class and call into Java. Its static n_ methods receive calls from Java and forward them to the
 * managed object found for the handle.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace IO.Telrivo.Poiclib {
	/// <summary>
	/// Carries the two arguments of OnGotRevision unchanged; P0 and P1 are read-only once the
	/// object is built.
	/// </summary>
	public class GotRevisionEventArgs : System.EventArgs {
		public GotRevisionEventArgs (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		global::IO.Telrivo.Poiclib.TelrivoButton p0;
		public global::IO.Telrivo.Poiclib.TelrivoButton P0 {
			get { return p0; }
		}

		int p1;
		public int P1 {
			get { return p1; }
		}
	}

	/// <summary>
	/// Holds the three arguments of OnReadRemoteRssi in the order they arrive; nothing is checked
	/// or converted.
	/// </summary>
	public class ReadRemoteRssiEventArgs : System.EventArgs {
		public ReadRemoteRssiEventArgs (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1, int p2)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
		}

		global::IO.Telrivo.Poiclib.TelrivoButton p0;
		public global::IO.Telrivo.Poiclib.TelrivoButton P0 {
			get { return p0; }
		}

		int p1;
		public int P1 {
			get { return p1; }
		}

		int p2;
		public int P2 {
			get { return p2; }
		}
	}

	/// <summary>
	/// Holds the button from OnReady and nothing else.
	/// </summary>
	public class ReadyEventArgs : System.EventArgs {
		public ReadyEventArgs (global::IO.Telrivo.Poiclib.TelrivoButton p0)
		{
			this.p0 = p0;
		}

		global::IO.Telrivo.Poiclib.TelrivoButton p0;
		public global::IO.Telrivo.Poiclib.TelrivoButton P0 {
			get { return p0; }
		}
	}

	/// <summary>
	/// Registered under a Java name so that Java code can create it and call it as a
	/// TelrivoButtonListener. Each of its eleven callbacks forwards to one EventHandler field, and
	/// a callback whose field is null does nothing.
	/// </summary>
	[global::Android.Runtime.Register ("mono/io/telrivo/poiclib/TelrivoButtonListenerImplementor")]
	internal sealed class ITelrivoButtonListenerImplementor : Java.Lang.Object, ITelrivoButtonListener {
		/// <summary>
		/// Passed as the sender of every event raised; set once in the constructor and never
		/// changed afterwards.
		/// </summary>
		object sender;

		/// <summary>
		/// Creates the Java object and then runs its no-argument constructor, in two steps;
		/// TransferLocalRef makes this wrapper take over the local reference returned by the first
		/// step.
		/// </summary>
		public ITelrivoButtonListenerImplementor (object sender)
			: base (JNIEnv.StartCreateInstance ("mono/io/telrivo/poiclib/TelrivoButtonListenerImplementor", "()V"), JniHandleOwnership.TransferLocalRef)
		{
			// Needs Handle, which exists only after the base call, so it has to come before
			// anything that calls into Java.
			JNIEnv.FinishCreateInstance (Handle, "()V");
			this.sender = sender;
		}

		/// <summary>
		/// Public fields rather than events, so the owner combines or removes delegates directly; a
		/// null field means the callback is ignored.
		/// </summary>
		public System.EventHandler<BootCounterUpdatedEventArgs> OnBootCounterUpdatedHandler;

		public void OnBootCounterUpdated (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1, int p2)
		{
			// Copying to a local first means a handler removed on another thread between the null
			// check and the call cannot cause a NullReferenceException; every callback below uses
			// the same pattern.
			var __h = OnBootCounterUpdatedHandler;
			if (__h != null)
				__h (sender, new BootCounterUpdatedEventArgs (p0, p1, p2));
		}

		public System.EventHandler<ButtonClickOrHoldEventArgs> OnButtonClickOrHoldHandler;

		public void OnButtonClickOrHold (global::IO.Telrivo.Poiclib.TelrivoButton p0, bool p1, int p2, bool p3, bool p4)
		{
			var __h = OnButtonClickOrHoldHandler;
			if (__h != null)
				__h (sender, new ButtonClickOrHoldEventArgs (p0, p1, p2, p3, p4));
		}

		public System.EventHandler<ButtonSingleOrDoubleClickEventArgs> OnButtonSingleOrDoubleClickHandler;

		public void OnButtonSingleOrDoubleClick (global::IO.Telrivo.Poiclib.TelrivoButton p0, bool p1, int p2, bool p3, bool p4)
		{
			var __h = OnButtonSingleOrDoubleClickHandler;
			if (__h != null)
				__h (sender, new ButtonSingleOrDoubleClickEventArgs (p0, p1, p2, p3, p4));
		}

		public System.EventHandler<ButtonSingleOrDoubleClickOrHoldEventArgs> OnButtonSingleOrDoubleClickOrHoldHandler;

		/// <summary>
		/// Takes one more bool than the other click callbacks, and all six values pass through
		/// unchanged.
		/// </summary>
		public void OnButtonSingleOrDoubleClickOrHold (global::IO.Telrivo.Poiclib.TelrivoButton p0, bool p1, int p2, bool p3, bool p4, bool p5)
		{
			var __h = OnButtonSingleOrDoubleClickOrHoldHandler;
			if (__h != null)
				__h (sender, new ButtonSingleOrDoubleClickOrHoldEventArgs (p0, p1, p2, p3, p4, p5));
		}

		public System.EventHandler<ButtonUpOrDownEventArgs> OnButtonUpOrDownHandler;

		public void OnButtonUpOrDown (global::IO.Telrivo.Poiclib.TelrivoButton p0, bool p1, int p2, bool p3, bool p4)
		{
			var __h = OnButtonUpOrDownHandler;
			if (__h != null)
				__h (sender, new ButtonUpOrDownEventArgs (p0, p1, p2, p3, p4));
		}

		public System.EventHandler<ConnectEventArgs> OnConnectHandler;

		public void OnConnect (global::IO.Telrivo.Poiclib.TelrivoButton p0)
		{
			var __h = OnConnectHandler;
			if (__h != null)
				__h (sender, new ConnectEventArgs (p0));
		}

		public System.EventHandler<ConnectionFailedEventArgs> OnConnectionFailedHandler;

		public void OnConnectionFailed (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1)
		{
			var __h = OnConnectionFailedHandler;
			if (__h != null)
				__h (sender, new ConnectionFailedEventArgs (p0, p1));
		}

		public System.EventHandler<DisconnectEventArgs> OnDisconnectHandler;

		public void OnDisconnect (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1, bool p2)
		{
			var __h = OnDisconnectHandler;
			if (__h != null)
				__h (sender, new DisconnectEventArgs (p0, p1, p2));
		}

		public System.EventHandler<GotRevisionEventArgs> OnGotRevisionHandler;

		public void OnGotRevision (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1)
		{
			var __h = OnGotRevisionHandler;
			if (__h != null)
				__h (sender, new GotRevisionEventArgs (p0, p1));
		}

		public System.EventHandler<ReadRemoteRssiEventArgs> OnReadRemoteRssiHandler;

		public void OnReadRemoteRssi (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1, int p2)
		{
			var __h = OnReadRemoteRssiHandler;
			if (__h != null)
				__h (sender, new ReadRemoteRssiEventArgs (p0, p1, p2));
		}

		public System.EventHandler<ReadyEventArgs> OnReadyHandler;

		public void OnReady (global::IO.Telrivo.Poiclib.TelrivoButton p0)
		{
			var __h = OnReadyHandler;
			if (__h != null)
				__h (sender, new ReadyEventArgs (p0));
		}

		/// <summary>
		/// True only when all eleven handler fields are null; a single attached handler of any kind
		/// makes it false.
		/// </summary>
		internal static bool __IsEmpty (ITelrivoButtonListenerImplementor value)
		{
			return value.OnBootCounterUpdatedHandler == null && value.OnButtonClickOrHoldHandler == null && value.OnButtonSingleOrDoubleClickHandler == null && value.OnButtonSingleOrDoubleClickOrHoldHandler == null && value.OnButtonUpOrDownHandler == null && value.OnConnectHandler == null && value.OnConnectionFailedHandler == null && value.OnDisconnectHandler == null && value.OnGotRevisionHandler == null && value.OnReadRemoteRssiHandler == null && value.OnReadyHandler == null;
		}
	}

	/// <summary>
	/// DoNotGenerateAcw marks this as a wrapper around an existing Java TelrivoManagerListener
	/// object rather than a new Java class; it turns managed interface calls into JNI calls on that
	/// object.
	/// </summary>
	[global::Android.Runtime.Register ("io/telrivo/poiclib/TelrivoManagerListener", DoNotGenerateAcw=true)]
	internal class ITelrivoManagerListenerInvoker : Java.Lang.Object, ITelrivoManagerListener {
		/// <summary>
		/// Global reference to the wrapped object's runtime class; method IDs are looked up against
		/// it, and Dispose releases it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// These two overrides report the wrapped object's class and this wrapper type to the
		/// Java.Lang.Object base.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ITelrivoManagerListenerInvoker); }
		}

		/// <summary>
		/// Returns the managed object already tied to the handle, or a new wrapper for it,
		/// following the ownership given in transfer.
		/// </summary>
		public static ITelrivoManagerListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<ITelrivoManagerListener> (handle, transfer);
		}
		
		/// <summary>
		/// Runs before the base constructor takes the handle, so a handle of the wrong Java type
		/// throws InvalidCastException naming both types, instead of producing a wrapper that fails
		/// on its first call.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "io.telrivo.poiclib.TelrivoManagerListener"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference at most once, because the field is zeroed afterwards
		/// and a second Dispose skips it; the base then releases the object handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ITelrivoManagerListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, valid only in the current native frame, so
			// it is promoted to a global reference kept in class_ref and the local one is freed at
			// once.
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (this.Handle);
			this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Created on first request and cached in a static field, so all instances share one
		/// delegate per Java method.
		/// </summary>
		static Delegate cb_onBdAddrRangeSyncFailed;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of ITelrivoManagerListener.OnBdAddrRangeSyncFailed; the
		/// runtime calls it by that name to get the entry point for Java calls.
		/// </summary>
		static Delegate GetOnBdAddrRangeSyncFailedHandler ()
		{
			if (cb_onBdAddrRangeSyncFailed == null)
				cb_onBdAddrRangeSyncFailed = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnBdAddrRangeSyncFailed);
			return cb_onBdAddrRangeSyncFailed;
		}

		/// <summary>
		/// Entry point from Java. native__this is looked up with DoNotTransfer because the
		/// reference belongs to the calling frame, and the call is then dispatched through the
		/// interface to whatever managed object owns that handle.
		/// </summary>
		static void n_OnBdAddrRangeSyncFailed (IntPtr jnienv, IntPtr native__this)
		{
			ITelrivoManagerListener __this = global::Java.Lang.Object.GetObject<ITelrivoManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnBdAddrRangeSyncFailed ();
		}
#pragma warning restore 0169

		/// <summary>
		/// The method ID is cached per instance on the first call; the signature string must match
		/// the Java method exactly or GetMethodID fails.
		/// </summary>
		IntPtr id_onBdAddrRangeSyncFailed;
		public void OnBdAddrRangeSyncFailed ()
		{
			if (id_onBdAddrRangeSyncFailed == IntPtr.Zero)
				id_onBdAddrRangeSyncFailed = JNIEnv.GetMethodID (class_ref, "onBdAddrRangeSyncFailed", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onBdAddrRangeSyncFailed);
		}

		static Delegate cb_onBluetoothStateChange_I;
#pragma warning disable 0169
		static Delegate GetOnBluetoothStateChange_IHandler ()
		{
			if (cb_onBluetoothStateChange_I == null)
				cb_onBluetoothStateChange_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_OnBluetoothStateChange_I);
			return cb_onBluetoothStateChange_I;
		}

		static void n_OnBluetoothStateChange_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			ITelrivoManagerListener __this = global::Java.Lang.Object.GetObject<ITelrivoManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnBluetoothStateChange (p0);
		}
#pragma warning restore 0169

		IntPtr id_onBluetoothStateChange_I;
		public unsafe void OnBluetoothStateChange (int p0)
		{
			if (id_onBluetoothStateChange_I == IntPtr.Zero)
				id_onBluetoothStateChange_I = JNIEnv.GetMethodID (class_ref, "onBluetoothStateChange", "(I)V");
			// One JValue per Java parameter, in declared order, held on the stack only for the
			// duration of the call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_onBluetoothStateChange_I, __args);
		}

		static Delegate cb_onDiscover_Ljava_lang_String_IZI;
#pragma warning disable 0169
		static Delegate GetOnDiscover_Ljava_lang_String_IZIHandler ()
		{
			if (cb_onDiscover_Ljava_lang_String_IZI == null)
				cb_onDiscover_Ljava_lang_String_IZI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, bool, int>) n_OnDiscover_Ljava_lang_String_IZI);
			return cb_onDiscover_Ljava_lang_String_IZI;
		}

		static void n_OnDiscover_Ljava_lang_String_IZI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, bool p2, int p3)
		{
			ITelrivoManagerListener __this = global::Java.Lang.Object.GetObject<ITelrivoManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string into a .NET string without taking ownership of the Java
			// reference.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnDiscover (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		IntPtr id_onDiscover_Ljava_lang_String_IZI;
		public unsafe void OnDiscover (string p0, int p1, bool p2, int p3)
		{
			if (id_onDiscover_Ljava_lang_String_IZI == IntPtr.Zero)
				id_onDiscover_Ljava_lang_String_IZI = JNIEnv.GetMethodID (class_ref, "onDiscover", "(Ljava/lang/String;IZI)V");
			// NewString makes a local reference, which is deleted right after the call rather than
			// left to accumulate.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [4];
			// The order must match (Ljava/lang/String;IZI): string, int, bool, int.
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			JNIEnv.CallVoidMethod (Handle, id_onDiscover_Ljava_lang_String_IZI, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_onStartScanFailed;
#pragma warning disable 0169
		static Delegate GetOnStartScanFailedHandler ()
		{
			if (cb_onStartScanFailed == null)
				cb_onStartScanFailed = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_OnStartScanFailed);
			return cb_onStartScanFailed;
		}

		/// <summary>
		/// The only callback that returns a value: the managed bool goes back to the Java caller.
		/// </summary>
		static bool n_OnStartScanFailed (IntPtr jnienv, IntPtr native__this)
		{
			ITelrivoManagerListener __this = global::Java.Lang.Object.GetObject<ITelrivoManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.OnStartScanFailed ();
		}
#pragma warning restore 0169

		IntPtr id_onStartScanFailed;
		public bool OnStartScanFailed ()
		{
			if (id_onStartScanFailed == IntPtr.Zero)
				id_onStartScanFailed = JNIEnv.GetMethodID (class_ref, "onStartScanFailed", "()Z");
			// The Z return in the signature is why CallBooleanMethod is used here rather than
			// CallVoidMethod.
			return JNIEnv.CallBooleanMethod (Handle, id_onStartScanFailed);
		}

		/// <summary>
		/// Resolved once when the type is first used; Validate checks every incoming handle against
		/// it.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("io/telrivo/poiclib/TelrivoManagerListener");
	}

	/// <summary>
	/// Wraps the single int from OnBluetoothStateChange as passed; no range is checked.
	/// </summary>
	public class BluetoothStateChangeEventArgs : System.EventArgs {
		public BluetoothStateChangeEventArgs (int p0)
		{
			this.p0 = p0;
		}

		int p0;
		public int P0 {
			get { return p0; }
		}
	}

	/// <summary>
	/// Fields follow the Java parameter order of onDiscover: String, int, boolean, int.
	/// </summary>
	public class DiscoverEventArgs : System.EventArgs {
		public DiscoverEventArgs (string p0, int p1, bool p2, int p3)
		{
			this.p0 = p0;
			this.p1 = p1;
			this.p2 = p2;
			this.p3 = p3;
		}

		string p0;
		public string P0 {
			get { return p0; }
		}

		int p1;
		public int P1 {
			get { return p1; }
		}

		bool p2;
		public bool P2 {
			get { return p2; }
		}

		int p3;
		public int P3 {
			get { return p3; }
		}
	}

	/// <summary>
	/// Handled is writable so handlers can set the value that OnStartScanFailed returns to Java.
	/// </summary>
	public class StartScanFailedEventArgs : System.EventArgs {
		public StartScanFailedEventArgs (bool handled)
		{
			this.handled = handled;
		}

		bool handled;
		public bool Handled {
			get { return handled; }
			set { handled = value; }
		}
	}

	/// <summary>
	/// Java-visible implementation of TelrivoManagerListener; it forwards each of its four
	/// callbacks to an EventHandler field, which is raised with the stored sender.
	/// </summary>
	[global::Android.Runtime.Register ("mono/io/telrivo/poiclib/TelrivoManagerListenerImplementor")]
	internal sealed class ITelrivoManagerListenerImplementor : Java.Lang.Object, ITelrivoManagerListener {
		object sender;

		public ITelrivoManagerListenerImplementor (object sender)
			: base (JNIEnv.StartCreateInstance ("mono/io/telrivo/poiclib/TelrivoManagerListenerImplementor", "()V"), JniHandleOwnership.TransferLocalRef)
		{
			JNIEnv.FinishCreateInstance (Handle, "()V");
			this.sender = sender;
		}

		/// <summary>
		/// Non-generic handler; since the Java callback has no arguments, the event carries a new,
		/// empty EventArgs.
		/// </summary>
		public System.EventHandler OnBdAddrRangeSyncFailedHandler;

		public void OnBdAddrRangeSyncFailed ()
		{
			var __h = OnBdAddrRangeSyncFailedHandler;
			if (__h != null)
				__h (sender, new System.EventArgs ());
		}

		public System.EventHandler<BluetoothStateChangeEventArgs> OnBluetoothStateChangeHandler;

		public void OnBluetoothStateChange (int p0)
		{
			var __h = OnBluetoothStateChangeHandler;
			if (__h != null)
				__h (sender, new BluetoothStateChangeEventArgs (p0));
		}

		public System.EventHandler<DiscoverEventArgs> OnDiscoverHandler;

		public void OnDiscover (string p0, int p1, bool p2, int p3)
		{
			var __h = OnDiscoverHandler;
			if (__h != null)
				__h (sender, new DiscoverEventArgs (p0, p1, p2, p3));
		}

		public System.EventHandler<StartScanFailedEventArgs> OnStartScanFailedHandler;

		/// <summary>
		/// Returns false when no handler is attached. Otherwise Handled starts as true and all
		/// handlers share one args object, so the last handler to set it decides. A single handler
		/// that leaves it alone yields true; one that sets it to false yields false.
		/// </summary>
		public bool OnStartScanFailed ()
		{
			var __h = OnStartScanFailedHandler;
			if (__h == null)
				return false;
			var __e = new StartScanFailedEventArgs (true);
			__h (sender, __e);
			return __e.Handled;
		}

		/// <summary>
		/// True only when all four handler fields are null.
		/// </summary>
		internal static bool __IsEmpty (ITelrivoManagerListenerImplementor value)
		{
			return value.OnBdAddrRangeSyncFailedHandler == null && value.OnBluetoothStateChangeHandler == null && value.OnDiscoverHandler == null && value.OnStartScanFailedHandler == null;
		}
	}
}
