/*
 * Gives managed code access to a Java manager object through JNI. Static members such as Init and
 * Manager call the class itself, while instance properties and methods call through the wrapped
 * handle. Each call looks up its Java method ID once and keeps it in a static field, then packs
 * its arguments into a stack-allocated JValue array. Returned Java objects are turned into managed
 * wrappers, and managed strings become Java local references that are released in a finally block.
 * The four events share one listener held by a weak reference, which is registered through
 * setEventListener when the first handler is added and replaced by null when the last one goes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;

namespace IO.Telrivo.Poiclib {
	// Metadata.xml XPath class reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']"
	[global::Android.Runtime.Register ("io/telrivo/poiclib/TelrivoManager", DoNotGenerateAcw=true)]
	public sealed partial class TelrivoManager : global::Java.Lang.Object {


		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/field[@name='BLUETOOTH_STATE_OFF']"
		[Register ("BLUETOOTH_STATE_OFF")]
		public const int BluetoothStateOff = (int) 10;

		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/field[@name='BLUETOOTH_STATE_ON']"
		[Register ("BLUETOOTH_STATE_ON")]
		public const int BluetoothStateOn = (int) 12;

		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/field[@name='BLUETOOTH_STATE_TURNING_OFF']"
		[Register ("BLUETOOTH_STATE_TURNING_OFF")]
		public const int BluetoothStateTurningOff = (int) 13;

		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/field[@name='BLUETOOTH_STATE_TURNING_ON']"
		[Register ("BLUETOOTH_STATE_TURNING_ON")]
		public const int BluetoothStateTurningOn = (int) 11;
		/// <summary>
		/// Filled in by JNIEnv.FindClass on the first class_ref read and reused by every static and
		/// instance call below.
		/// </summary>
		static IntPtr java_class_handle;

		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("io/telrivo/poiclib/TelrivoManager", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (TelrivoManager); }
		}

		/// <summary>
		/// The only constructor is internal, so instances reach managed code by wrapping Java
		/// objects, for example the one returned by Manager.
		/// </summary>
		internal TelrivoManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Each id_ field below starts at zero and holds its JNI method ID after the first call.
		/// The zero check is what triggers the lookup.
		/// </summary>
		static IntPtr id_getBluetoothState;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/method[@name='getBluetoothState' and count(parameter)=0]"
		public int BluetoothState {
			[Register ("getBluetoothState", "()I", "GetGetBluetoothStateHandler")]
			get {
				if (id_getBluetoothState == IntPtr.Zero)
					id_getBluetoothState = JNIEnv.GetMethodID (class_ref, "getBluetoothState", "()I");
				try {
					// The int comes straight from Java and is not range-checked here. The
					// BluetoothState constants above name the values 10 to 13.
					return JNIEnv.CallIntMethod (Handle, id_getBluetoothState);
				} finally {
				}
			}
		}

		static IntPtr id_isScanning;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/method[@name='isScanning' and count(parameter)=0]"
		public bool IsScanning {
			[Register ("isScanning", "()Z", "GetIsScanningHandler")]
			get {
				if (id_isScanning == IntPtr.Zero)
					id_isScanning = JNIEnv.GetMethodID (class_ref, "isScanning", "()Z");
				try {
					return JNIEnv.CallBooleanMethod (Handle, id_isScanning);
				} finally {
				}
			}
		}

		/// <summary>
		/// Method ID for getKnownButtons, looked up on the first read of KnownButtons.
		/// </summary>
		static IntPtr id_getKnownButtons;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/method[@name='getKnownButtons' and count(parameter)=0]"
		public global::System.Collections.Generic.IList<global::IO.Telrivo.Poiclib.TelrivoButton> KnownButtons {
			[Register ("getKnownButtons", "()Ljava/util/List;", "GetGetKnownButtonsHandler")]
			get {
				if (id_getKnownButtons == IntPtr.Zero)
					id_getKnownButtons = JNIEnv.GetMethodID (class_ref, "getKnownButtons", "()Ljava/util/List;");
				try {
					// The returned java.util.List is wrapped as an IList of TelrivoButton.
					// TransferLocalRef hands the local reference to the wrapper, so nothing is
					// deleted here.
					return global::Android.Runtime.JavaList<global::IO.Telrivo.Poiclib.TelrivoButton>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getKnownButtons), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Static method ID, so it is looked up with GetStaticMethodID and called on class_ref
		/// rather than on an instance handle.
		/// </summary>
		static IntPtr id_getManager;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/method[@name='getManager' and count(parameter)=0]"
		public static global::IO.Telrivo.Poiclib.TelrivoManager Manager {
			[Register ("getManager", "()Lio/telrivo/poiclib/TelrivoManager;", "GetGetManagerHandler")]
			get {
				if (id_getManager == IntPtr.Zero)
					id_getManager = JNIEnv.GetStaticMethodID (class_ref, "getManager", "()Lio/telrivo/poiclib/TelrivoManager;");
				try {
					// Called on the class, not an instance, so Manager can be read before any
					// TelrivoManager wrapper exists. The Java result is wrapped as a
					// TelrivoManager, and the local reference goes to that wrapper.
					return global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoManager> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getManager), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static IntPtr id_getMinimumSignalStrength;
		static IntPtr id_setMinimumSignalStrength_I;
		public unsafe int MinimumSignalStrength {
			// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/method[@name='getMinimumSignalStrength' and count(parameter)=0]"
			[Register ("getMinimumSignalStrength", "()I", "GetGetMinimumSignalStrengthHandler")]
			get {
				if (id_getMinimumSignalStrength == IntPtr.Zero)
					id_getMinimumSignalStrength = JNIEnv.GetMethodID (class_ref, "getMinimumSignalStrength", "()I");
				try {
					// The value is passed through unchanged in both directions, with no limits
					// applied on the managed side.
					return JNIEnv.CallIntMethod (Handle, id_getMinimumSignalStrength);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/method[@name='setMinimumSignalStrength' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setMinimumSignalStrength", "(I)V", "GetSetMinimumSignalStrength_IHandler")]
			set {
				if (id_setMinimumSignalStrength_I == IntPtr.Zero)
					id_setMinimumSignalStrength_I = JNIEnv.GetMethodID (class_ref, "setMinimumSignalStrength", "(I)V");
				try {
					// One JValue slot on the stack carries the int argument. It only has to live
					// for the duration of this call, so stack allocation is enough.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					JNIEnv.CallVoidMethod  (Handle, id_setMinimumSignalStrength_I, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Method ID for getScanWizard, looked up on the first read of ScanWizard.
		/// </summary>
		static IntPtr id_getScanWizard;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/method[@name='getScanWizard' and count(parameter)=0]"
		public global::IO.Telrivo.Poiclib.TelrivoScanWizard ScanWizard {
			[Register ("getScanWizard", "()Lio/telrivo/poiclib/TelrivoScanWizard;", "GetGetScanWizardHandler")]
			get {
				if (id_getScanWizard == IntPtr.Zero)
					id_getScanWizard = JNIEnv.GetMethodID (class_ref, "getScanWizard", "()Lio/telrivo/poiclib/TelrivoScanWizard;");
				try {
					// The Java TelrivoScanWizard is wrapped for managed use, and the wrapper takes
					// over the local reference.
					return global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoScanWizard> (JNIEnv.CallObjectMethod (Handle, id_getScanWizard), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Method ID for disconnectAll, cached after its first use.
		/// </summary>
		static IntPtr id_disconnectAll;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/method[@name='disconnectAll' and count(parameter)=0]"
		[Register ("disconnectAll", "()V", "")]
		public unsafe void DisconnectAll ()
		{
			if (id_disconnectAll == IntPtr.Zero)
				id_disconnectAll = JNIEnv.GetMethodID (class_ref, "disconnectAll", "()V");
			try {
				// A no-argument void call, so no JValue array is built.
				JNIEnv.CallVoidMethod (Handle, id_disconnectAll);
			} finally {
			}
		}

		/// <summary>
		/// Method ID for forgetButton, looked up on the first call.
		/// </summary>
		static IntPtr id_forgetButton_Lio_telrivo_poiclib_TelrivoButton_;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/method[@name='forgetButton' and count(parameter)=1 and parameter[1][@type='io.telrivo.poiclib.TelrivoButton']]"
		[Register ("forgetButton", "(Lio/telrivo/poiclib/TelrivoButton;)V", "")]
		public unsafe void ForgetButton (global::IO.Telrivo.Poiclib.TelrivoButton p0)
		{
			if (id_forgetButton_Lio_telrivo_poiclib_TelrivoButton_ == IntPtr.Zero)
				id_forgetButton_Lio_telrivo_poiclib_TelrivoButton_ = JNIEnv.GetMethodID (class_ref, "forgetButton", "(Lio/telrivo/poiclib/TelrivoButton;)V");
			try {
				JValue* __args = stackalloc JValue [1];
				// The managed button is passed as its Java object reference. No string conversion
				// or local reference cleanup is needed because the wrapper already owns its
				// handle.
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod (Handle, id_forgetButton_Lio_telrivo_poiclib_TelrivoButton_, __args);
			} finally {
			}
		}

		/// <summary>
		/// Method ID for getButtonByBdAddr, looked up on the first call.
		/// </summary>
		static IntPtr id_getButtonByBdAddr_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/method[@name='getButtonByBdAddr' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getButtonByBdAddr", "(Ljava/lang/String;)Lio/telrivo/poiclib/TelrivoButton;", "")]
		public unsafe global::IO.Telrivo.Poiclib.TelrivoButton GetButtonByBdAddr (string p0)
		{
			if (id_getButtonByBdAddr_Ljava_lang_String_ == IntPtr.Zero)
				id_getButtonByBdAddr_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "getButtonByBdAddr", "(Ljava/lang/String;)Lio/telrivo/poiclib/TelrivoButton;");
			// The managed string is copied into a new Java string local reference before the try,
			// so the finally can always delete it.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// The Java result is wrapped as a TelrivoButton, and the wrapper takes over the
				// returned local reference.
				global::IO.Telrivo.Poiclib.TelrivoButton __ret = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (JNIEnv.CallObjectMethod  (Handle, id_getButtonByBdAddr_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Releases the Java string even if the call throws. Repeated calls would otherwise
				// pile up local references in the current JNI frame.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Static method ID for init, obtained with GetStaticMethodID because Init is called on the
		/// class.
		/// </summary>
		static IntPtr id_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/method[@name='init' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("init", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void Init (global::Android.Content.Context p0, string p1, string p2)
		{
			if (id_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "init", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;)V");
			// Both strings become Java local references up front and are released together in the
			// finally block.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				JValue* __args = stackalloc JValue [3];
				// The Context is passed as its existing Java reference. Only the two strings
				// needed conversion.
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (native_p2);
				// A static call on class_ref, so Init does not need a TelrivoManager instance.
				JNIEnv.CallStaticVoidMethod  (class_ref, id_init_Landroid_content_Context_Ljava_lang_String_Ljava_lang_String_, __args);
			} finally {
				// Local references are deleted in the same order they were created, whether or not
				// the call succeeded.
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
			}
		}

		/// <summary>
		/// Method ID for isButtonKnown, looked up on the first call.
		/// </summary>
		static IntPtr id_isButtonKnown_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/method[@name='isButtonKnown' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("isButtonKnown", "(Ljava/lang/String;)Z", "")]
		public unsafe bool IsButtonKnown (string p0)
		{
			if (id_isButtonKnown_Ljava_lang_String_ == IntPtr.Zero)
				id_isButtonKnown_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "isButtonKnown", "(Ljava/lang/String;)Z");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// The result is stored before returning so the finally block can still release the
				// string.
				bool __ret = JNIEnv.CallBooleanMethod (Handle, id_isButtonKnown_Ljava_lang_String_, __args);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Method ID for restartBluetooth, cached after the first call.
		/// </summary>
		static IntPtr id_restartBluetooth;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/method[@name='restartBluetooth' and count(parameter)=0]"
		[Register ("restartBluetooth", "()V", "")]
		public unsafe void RestartBluetooth ()
		{
			if (id_restartBluetooth == IntPtr.Zero)
				id_restartBluetooth = JNIEnv.GetMethodID (class_ref, "restartBluetooth", "()V");
			try {
				JNIEnv.CallVoidMethod (Handle, id_restartBluetooth);
			} finally {
			}
		}

		/// <summary>
		/// Method ID for setEventListener. It is used both by direct calls and by the event
		/// accessors below.
		/// </summary>
		static IntPtr id_setEventListener_Lio_telrivo_poiclib_TelrivoManagerListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/method[@name='setEventListener' and count(parameter)=1 and parameter[1][@type='io.telrivo.poiclib.TelrivoManagerListener']]"
		[Register ("setEventListener", "(Lio/telrivo/poiclib/TelrivoManagerListener;)V", "")]
		public unsafe void SetEventListener (global::IO.Telrivo.Poiclib.ITelrivoManagerListener p0)
		{
			if (id_setEventListener_Lio_telrivo_poiclib_TelrivoManagerListener_ == IntPtr.Zero)
				id_setEventListener_Lio_telrivo_poiclib_TelrivoManagerListener_ = JNIEnv.GetMethodID (class_ref, "setEventListener", "(Lio/telrivo/poiclib/TelrivoManagerListener;)V");
			try {
				JValue* __args = stackalloc JValue [1];
				// The listener is passed as its Java reference. The event accessors pass their
				// shared implementor here, or null when the last handler is removed.
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod (Handle, id_setEventListener_Lio_telrivo_poiclib_TelrivoManagerListener_, __args);
			} finally {
			}
		}

		/// <summary>
		/// Method ID for startScan, looked up on the first call.
		/// </summary>
		static IntPtr id_startScan;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/method[@name='startScan' and count(parameter)=0]"
		[Register ("startScan", "()V", "")]
		public unsafe void StartScan ()
		{
			if (id_startScan == IntPtr.Zero)
				id_startScan = JNIEnv.GetMethodID (class_ref, "startScan", "()V");
			try {
				JNIEnv.CallVoidMethod (Handle, id_startScan);
			} finally {
			}
		}

		/// <summary>
		/// Method ID for stopScan, looked up on the first call.
		/// </summary>
		static IntPtr id_stopScan;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoManager']/method[@name='stopScan' and count(parameter)=0]"
		[Register ("stopScan", "()V", "")]
		public unsafe void StopScan ()
		{
			if (id_stopScan == IntPtr.Zero)
				id_stopScan = JNIEnv.GetMethodID (class_ref, "stopScan", "()V");
			try {
				JNIEnv.CallVoidMethod (Handle, id_stopScan);
			} finally {
			}
		}

		/// <summary>
		/// One listener implementor is shared by all four events. A weak reference means this field
		/// alone does not keep the implementor alive.
		/// </summary>
		WeakReference weak_implementor_SetEventListener;

		/// <summary>
		/// Adding a handler creates and registers the shared implementor through SetEventListener
		/// only if none is alive, then attaches the handler to its OnBdAddrRangeSyncFailedHandler.
		/// </summary>
		public event EventHandler BdAddrRangeSyncFailed {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::IO.Telrivo.Poiclib.ITelrivoManagerListener, global::IO.Telrivo.Poiclib.ITelrivoManagerListenerImplementor>(
						ref weak_implementor_SetEventListener,
						__CreateITelrivoManagerListenerImplementor,
						SetEventListener,
						__h => __h.OnBdAddrRangeSyncFailedHandler += value);
			}
			// Removing detaches the handler. Once the implementor reports __IsEmpty,
			// SetEventListener(null) unregisters it, which affects all four events only after none
			// has handlers left.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Telrivo.Poiclib.ITelrivoManagerListener, global::IO.Telrivo.Poiclib.ITelrivoManagerListenerImplementor>(
						ref weak_implementor_SetEventListener,
						global::IO.Telrivo.Poiclib.ITelrivoManagerListenerImplementor.__IsEmpty,
						__v => SetEventListener (null),
						__h => __h.OnBdAddrRangeSyncFailedHandler -= value);
			}
		}

		/// <summary>
		/// Same shared implementor as BdAddrRangeSyncFailed, so subscribing here when another event
		/// already has handlers reuses the existing listener instead of registering a new one.
		/// </summary>
		public event EventHandler<global::IO.Telrivo.Poiclib.BluetoothStateChangeEventArgs> BluetoothStateChange {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::IO.Telrivo.Poiclib.ITelrivoManagerListener, global::IO.Telrivo.Poiclib.ITelrivoManagerListenerImplementor>(
						ref weak_implementor_SetEventListener,
						__CreateITelrivoManagerListenerImplementor,
						SetEventListener,
						__h => __h.OnBluetoothStateChangeHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Telrivo.Poiclib.ITelrivoManagerListener, global::IO.Telrivo.Poiclib.ITelrivoManagerListenerImplementor>(
						ref weak_implementor_SetEventListener,
						global::IO.Telrivo.Poiclib.ITelrivoManagerListenerImplementor.__IsEmpty,
						__v => SetEventListener (null),
						__h => __h.OnBluetoothStateChangeHandler -= value);
			}
		}

		/// <summary>
		/// Discover handlers attach to the same shared implementor through OnDiscoverHandler.
		/// </summary>
		public event EventHandler<global::IO.Telrivo.Poiclib.DiscoverEventArgs> Discover {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::IO.Telrivo.Poiclib.ITelrivoManagerListener, global::IO.Telrivo.Poiclib.ITelrivoManagerListenerImplementor>(
						ref weak_implementor_SetEventListener,
						__CreateITelrivoManagerListenerImplementor,
						SetEventListener,
						__h => __h.OnDiscoverHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Telrivo.Poiclib.ITelrivoManagerListener, global::IO.Telrivo.Poiclib.ITelrivoManagerListenerImplementor>(
						ref weak_implementor_SetEventListener,
						global::IO.Telrivo.Poiclib.ITelrivoManagerListenerImplementor.__IsEmpty,
						__v => SetEventListener (null),
						__h => __h.OnDiscoverHandler -= value);
			}
		}

		/// <summary>
		/// StartScanFailed handlers attach to the same shared implementor through
		/// OnStartScanFailedHandler.
		/// </summary>
		public event EventHandler<global::IO.Telrivo.Poiclib.StartScanFailedEventArgs> StartScanFailed {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::IO.Telrivo.Poiclib.ITelrivoManagerListener, global::IO.Telrivo.Poiclib.ITelrivoManagerListenerImplementor>(
						ref weak_implementor_SetEventListener,
						__CreateITelrivoManagerListenerImplementor,
						SetEventListener,
						__h => __h.OnStartScanFailedHandler += value);
			}
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::IO.Telrivo.Poiclib.ITelrivoManagerListener, global::IO.Telrivo.Poiclib.ITelrivoManagerListenerImplementor>(
						ref weak_implementor_SetEventListener,
						global::IO.Telrivo.Poiclib.ITelrivoManagerListenerImplementor.__IsEmpty,
						__v => SetEventListener (null),
						__h => __h.OnStartScanFailedHandler -= value);
			}
		}

		/// <summary>
		/// Factory passed to EventHelper.AddEventHandler. It builds the implementor around this
		/// manager when no live one is held.
		/// </summary>
		private ITelrivoManagerListenerImplementor __CreateITelrivoManagerListenerImplementor ()
		{
			return new ITelrivoManagerListenerImplementor (this);
		}
	}
}
