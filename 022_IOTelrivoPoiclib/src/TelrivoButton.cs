/*
 * Exposes a Java button object to managed code as a Java.Lang.Object wrapper, with properties,
 * methods and events. Managed-to-Java calls follow one path: resolve the JNI class through
 * class_ref, cache the method ID on first use, then make a virtual or non-virtual JNI call on
 * Handle depending on the runtime type. Java-to-managed calls run the other way: each Register
 * attribute names a Get...Handler connector, which builds and caches a delegate to a static n_
 * method. That n_ method wraps the Java this and forwards to the managed virtual member. The
 * events share one listener implementor, held weakly, which is installed on the Java object
 * through SetEventListener.
 */
using System;

using Android.Runtime;
using Java.Interop;

namespace IO.Telrivo.Poiclib {
	// Metadata.xml XPath class reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButton']"
	[global::Android.Runtime.Register ("io/telrivo/poiclib/TelrivoButton", DoNotGenerateAcw=true)]
	public class TelrivoButton : global::Java.Lang.Object {
		/// <summary>
		/// Cached JNI class reference, filled by JNIEnv.FindClass through the ref argument the
		/// first time class_ref is read. It is declared new so it hides the base class's field of
		/// the same name rather than sharing it.
		/// </summary>
		internal new static IntPtr java_class_handle;
		/// <summary>
		/// Every method-ID, field-ID and non-virtual lookup below goes through this getter. Passing
		/// java_class_handle by ref lets FindClass resolve the class once and then reuse the cached
		/// handle on every later read.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("io/telrivo/poiclib/TelrivoButton", ref java_class_handle);
			}
		}

		/// <summary>
		/// Returns the Java class that the non-virtual branches dispatch against. Those branches
		/// pair it with a method ID looked up on the same class, so both refer to this
		/// TelrivoButton class and not to a subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Each member compares GetType() with this value to pick its call path. Only an instance
		/// whose runtime type is exactly TelrivoButton takes the cached virtual-call branch.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (TelrivoButton); }
		}

		/// <summary>
		/// The only constructor here. It wraps an existing Java object handle, and transfer tells
		/// the base class whether to take over that JNI reference. No constructor creates a new
		/// Java object, so instances come from GetObject or from a subclass.
		/// </summary>
		protected TelrivoButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Holds the delegate built by GetGetBatteryLevelHandler. It is created on the first
		/// request and reused on every later one, so each connector makes at most one delegate per
		/// member.
		/// </summary>
		static Delegate cb_getBatteryLevel;
		/// <summary>
		/// The Java getter returns a boxed java.lang.Integer, not a primitive int. A null result
		/// from Java comes back as a null managed reference, and callers must check for it before
		/// unboxing.
		/// </summary>
		public virtual unsafe global::Java.Lang.Integer BatteryLevel {
			[Register ("getBatteryLevel", "()Ljava/lang/Integer;", "GetGetBatteryLevelHandler")]
			get {
				// The method ID is looked up by name and JNI signature on first use and kept in
				// the static id_getBatteryLevel. Every later call on the exact type skips the
				// lookup.
				if (id_getBatteryLevel == IntPtr.Zero)
					id_getBatteryLevel = JNIEnv.GetMethodID (class_ref, "getBatteryLevel", "()Ljava/lang/Integer;");
				try {
					// A managed subclass that overrides this property would be called back from
					// Java if the call went through virtual dispatch, and would loop. Only an
					// exact TelrivoButton uses the cached virtual call; any subclass goes through
					// CallNonvirtual so the Java implementation itself runs.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallObjectMethod (Handle, id_getBatteryLevel), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBatteryLevel", "()Ljava/lang/Integer;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Zero means the ID has not been resolved yet. The getter tests for exactly that value
		/// before calling GetMethodID.
		/// </summary>
		static IntPtr id_getBatteryLevel;
#pragma warning disable 0169
		static Delegate GetGetBatteryLevelHandler ()
		{
			if (cb_getBatteryLevel == null)
				cb_getBatteryLevel = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBatteryLevel);
			return cb_getBatteryLevel;
		}

		/// <summary>
		/// Runs when Java calls getBatteryLevel on an object backed by a managed subclass.
		/// DoNotTransfer leaves the native__this reference owned by the Java caller. The call then
		/// goes through the managed virtual property, so an override runs.
		/// </summary>
		static IntPtr n_GetBatteryLevel (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a new local reference to the Integer's Java object. A
			// null BatteryLevel becomes a null handle.
			return JNIEnv.ToLocalJniHandle (__this.BatteryLevel);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the BdAddr callback connector, filled on first request like
		/// cb_getBatteryLevel.
		/// </summary>
		static Delegate cb_getBdAddr;
		/// <summary>
		/// Returns a java.lang.String converted to a managed string. A null Java string comes back
		/// as null.
		/// </summary>
		public virtual unsafe string BdAddr {
			[Register ("getBdAddr", "()Ljava/lang/String;", "GetGetBdAddrHandler")]
			get {
				if (id_getBdAddr == IntPtr.Zero)
					id_getBdAddr = JNIEnv.GetMethodID (class_ref, "getBdAddr", "()Ljava/lang/String;");
				try {

					// JNIEnv.GetString reads the returned local reference with TransferLocalRef,
					// so it takes ownership and releases that reference after copying the
					// characters.
					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getBdAddr), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBdAddr", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static IntPtr id_getBdAddr;
#pragma warning disable 0169
		static Delegate GetGetBdAddrHandler ()
		{
			if (cb_getBdAddr == null)
				cb_getBdAddr = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBdAddr);
			return cb_getBdAddr;
		}

		static IntPtr n_GetBdAddr (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString creates a Java string from the managed value and returns its local
			// reference as the callback result.
			return JNIEnv.NewString (__this.BdAddr);
		}
#pragma warning restore 0169

		static Delegate cb_getButtonUuid;
		/// <summary>
		/// Same string-returning pattern as BdAddr: lazily cached method ID, call on Handle, then
		/// GetString taking ownership of the local reference.
		/// </summary>
		public virtual unsafe string ButtonUuid {
			[Register ("getButtonUuid", "()Ljava/lang/String;", "GetGetButtonUuidHandler")]
			get {
				if (id_getButtonUuid == IntPtr.Zero)
					id_getButtonUuid = JNIEnv.GetMethodID (class_ref, "getButtonUuid", "()Ljava/lang/String;");
				try {

					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getButtonUuid), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getButtonUuid", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static IntPtr id_getButtonUuid;
#pragma warning disable 0169
		static Delegate GetGetButtonUuidHandler ()
		{
			if (cb_getButtonUuid == null)
				cb_getButtonUuid = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetButtonUuid);
			return cb_getButtonUuid;
		}

		static IntPtr n_GetButtonUuid (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// An override of ButtonUuid in a managed subclass is what Java receives here,
			// converted by NewString.
			return JNIEnv.NewString (__this.ButtonUuid);
		}
#pragma warning restore 0169

		static Delegate cb_getConnectionState;
		public virtual unsafe int ConnectionState {
			[Register ("getConnectionState", "()I", "GetGetConnectionStateHandler")]
			get {
				if (id_getConnectionState == IntPtr.Zero)
					id_getConnectionState = JNIEnv.GetMethodID (class_ref, "getConnectionState", "()I");
				try {
					// Only the exact-type branch uses the cached id_getConnectionState. The
					// non-virtual branch calls GetMethodID on ThresholdClass on every call.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getConnectionState);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getConnectionState", "()I"));
				} finally {
				}
			}
		}

		static IntPtr id_getConnectionState;
#pragma warning disable 0169
		static Delegate GetGetConnectionStateHandler ()
		{
			if (cb_getConnectionState == null)
				cb_getConnectionState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetConnectionState);
			return cb_getConnectionState;
		}

		/// <summary>
		/// Primitive results cross the JNI boundary by value, so this callback returns the int
		/// directly, unlike the string and Integer callbacks.
		/// </summary>
		static int n_GetConnectionState (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ConnectionState;
		}
#pragma warning restore 0169

		static Delegate cb_isVerified;
		/// <summary>
		/// Maps the Java boolean method isVerified, signature ()Z, straight to a managed bool.
		/// </summary>
		public virtual unsafe bool IsVerified {
			[Register ("isVerified", "()Z", "GetIsVerifiedHandler")]
			get {
				if (id_isVerified == IntPtr.Zero)
					id_isVerified = JNIEnv.GetMethodID (class_ref, "isVerified", "()Z");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod (Handle, id_isVerified);
					else
						return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isVerified", "()Z"));
				} finally {
				}
			}
		}

		static IntPtr id_isVerified;
#pragma warning disable 0169
		static Delegate GetIsVerifiedHandler ()
		{
			if (cb_isVerified == null)
				cb_isVerified = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsVerified);
			return cb_isVerified;
		}

		/// <summary>
		/// Returns the managed property's bool to Java. JNINativeWrapper's delegate handles the
		/// boolean marshalling.
		/// </summary>
		static bool n_IsVerified (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsVerified;
		}
#pragma warning restore 0169

		static Delegate cb_getName;
		/// <summary>
		/// Same string path as BdAddr, resolved by the Java name getName.
		/// </summary>
		public virtual unsafe string Name {
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
			get {
				if (id_getName == IntPtr.Zero)
					id_getName = JNIEnv.GetMethodID (class_ref, "getName", "()Ljava/lang/String;");
				try {

					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getName), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getName", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static IntPtr id_getName;
#pragma warning disable 0169
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName == null)
				cb_getName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetName);
			return cb_getName;
		}

		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Name);
		}
#pragma warning restore 0169

		static Delegate cb_getPressCount;
		/// <summary>
		/// Primitive int getter on the same pattern as ConnectionState, with no boxing and no null
		/// case.
		/// </summary>
		public virtual unsafe int PressCount {
			[Register ("getPressCount", "()I", "GetGetPressCountHandler")]
			get {
				if (id_getPressCount == IntPtr.Zero)
					id_getPressCount = JNIEnv.GetMethodID (class_ref, "getPressCount", "()I");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getPressCount);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPressCount", "()I"));
				} finally {
				}
			}
		}

		static IntPtr id_getPressCount;
#pragma warning disable 0169
		static Delegate GetGetPressCountHandler ()
		{
			if (cb_getPressCount == null)
				cb_getPressCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetPressCount);
			return cb_getPressCount;
		}

		static int n_GetPressCount (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.PressCount;
		}
#pragma warning restore 0169

		static Delegate cb_getRevision;
		/// <summary>
		/// Like BatteryLevel, this returns a java.lang.Integer that may be null. GetObject with
		/// TransferLocalRef takes ownership of the returned local reference.
		/// </summary>
		public virtual unsafe global::Java.Lang.Integer Revision {
			[Register ("getRevision", "()Ljava/lang/Integer;", "GetGetRevisionHandler")]
			get {
				if (id_getRevision == IntPtr.Zero)
					id_getRevision = JNIEnv.GetMethodID (class_ref, "getRevision", "()Ljava/lang/Integer;");
				try {
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallObjectMethod (Handle, id_getRevision), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRevision", "()Ljava/lang/Integer;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static IntPtr id_getRevision;
#pragma warning disable 0169
		static Delegate GetGetRevisionHandler ()
		{
			if (cb_getRevision == null)
				cb_getRevision = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRevision);
			return cb_getRevision;
		}

		static IntPtr n_GetRevision (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A null Revision from an override is sent back to Java as a null handle.
			return JNIEnv.ToLocalJniHandle (__this.Revision);
		}
#pragma warning restore 0169

		static Delegate cb_getSerialNumber;
		/// <summary>
		/// String getter on the same path as BdAddr, resolved by the Java name getSerialNumber.
		/// </summary>
		public virtual unsafe string SerialNumber {
			[Register ("getSerialNumber", "()Ljava/lang/String;", "GetGetSerialNumberHandler")]
			get {
				if (id_getSerialNumber == IntPtr.Zero)
					id_getSerialNumber = JNIEnv.GetMethodID (class_ref, "getSerialNumber", "()Ljava/lang/String;");
				try {

					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getSerialNumber), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSerialNumber", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static IntPtr id_getSerialNumber;
#pragma warning disable 0169
		static Delegate GetGetSerialNumberHandler ()
		{
			if (cb_getSerialNumber == null)
				cb_getSerialNumber = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSerialNumber);
			return cb_getSerialNumber;
		}

		static IntPtr n_GetSerialNumber (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.SerialNumber);
		}
#pragma warning restore 0169

		static Delegate cb_connect;
		/// <summary>
		/// A no-argument, no-result call. The Java method's return is not awaited beyond the JNI
		/// call itself. This method is separate from the ConnectEvent event declared further down.
		/// </summary>
		[Register ("connect", "()V", "GetConnectHandler")]
		public virtual unsafe void Connect ()
		{
			if (id_connect == IntPtr.Zero)
				id_connect = JNIEnv.GetMethodID (class_ref, "connect", "()V");
			try {
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_connect);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "connect", "()V"));
			} finally {
			}
		}

		static IntPtr id_connect;
#pragma warning disable 0169
		static Delegate GetConnectHandler ()
		{
			if (cb_connect == null)
				cb_connect = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Connect);
			return cb_connect;
		}

		/// <summary>
		/// Forwards Java's connect call to the managed virtual Connect, so a managed override runs
		/// in place of the Java body.
		/// </summary>
		static void n_Connect (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Connect ();
		}
#pragma warning restore 0169

		static Delegate cb_disconnectOrAbortPendingConnection;
		/// <summary>
		/// Same no-argument void pattern as Connect, bound to the Java method
		/// disconnectOrAbortPendingConnection.
		/// </summary>
		[Register ("disconnectOrAbortPendingConnection", "()V", "GetDisconnectOrAbortPendingConnectionHandler")]
		public virtual unsafe void DisconnectOrAbortPendingConnection ()
		{
			if (id_disconnectOrAbortPendingConnection == IntPtr.Zero)
				id_disconnectOrAbortPendingConnection = JNIEnv.GetMethodID (class_ref, "disconnectOrAbortPendingConnection", "()V");
			try {
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_disconnectOrAbortPendingConnection);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "disconnectOrAbortPendingConnection", "()V"));
			} finally {
			}
		}

		static IntPtr id_disconnectOrAbortPendingConnection;
#pragma warning disable 0169
		static Delegate GetDisconnectOrAbortPendingConnectionHandler ()
		{
			if (cb_disconnectOrAbortPendingConnection == null)
				cb_disconnectOrAbortPendingConnection = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_DisconnectOrAbortPendingConnection);
			return cb_disconnectOrAbortPendingConnection;
		}

		static void n_DisconnectOrAbortPendingConnection (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DisconnectOrAbortPendingConnection ();
		}
#pragma warning restore 0169

		static Delegate cb_factoryReset;
		/// <summary>
		/// No-argument void call through the same cached-ID and dispatch pattern.
		/// </summary>
		[Register ("factoryReset", "()V", "GetFactoryResetHandler")]
		public virtual unsafe void FactoryReset ()
		{
			if (id_factoryReset == IntPtr.Zero)
				id_factoryReset = JNIEnv.GetMethodID (class_ref, "factoryReset", "()V");
			try {
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_factoryReset);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "factoryReset", "()V"));
			} finally {
			}
		}

		static IntPtr id_factoryReset;
#pragma warning disable 0169
		static Delegate GetFactoryResetHandler ()
		{
			if (cb_factoryReset == null)
				cb_factoryReset = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_FactoryReset);
			return cb_factoryReset;
		}

		static void n_FactoryReset (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.FactoryReset ();
		}
#pragma warning restore 0169

		static Delegate cb_readRemoteRssi;
		/// <summary>
		/// Returns the boolean result of the Java call readRemoteRssi. The event that shares part
		/// of its name is the separate ReadRemoteRssiEvent below.
		/// </summary>
		[Register ("readRemoteRssi", "()Z", "GetReadRemoteRssiHandler")]
		public virtual unsafe bool ReadRemoteRssi ()
		{
			if (id_readRemoteRssi == IntPtr.Zero)
				id_readRemoteRssi = JNIEnv.GetMethodID (class_ref, "readRemoteRssi", "()Z");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_readRemoteRssi);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "readRemoteRssi", "()Z"));
			} finally {
			}
		}

		static IntPtr id_readRemoteRssi;
#pragma warning disable 0169
		static Delegate GetReadRemoteRssiHandler ()
		{
			if (cb_readRemoteRssi == null)
				cb_readRemoteRssi = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_ReadRemoteRssi);
			return cb_readRemoteRssi;
		}

		static bool n_ReadRemoteRssi (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ReadRemoteRssi ();
		}
#pragma warning restore 0169

		static Delegate cb_returnTemporaryMode_I;
		/// <summary>
		/// Passes one int straight through as p0; nothing here gives it a meaning or range.
		/// </summary>
		[Register ("returnTemporaryMode", "(I)V", "GetReturnTemporaryMode_IHandler")]
		public virtual unsafe void ReturnTemporaryMode (int p0)
		{
			if (id_returnTemporaryMode_I == IntPtr.Zero)
				id_returnTemporaryMode_I = JNIEnv.GetMethodID (class_ref, "returnTemporaryMode", "(I)V");
			try {
				// Arguments go to JNI as a JValue array on the stack, sized to the parameter count
				// in the signature (I)V, so one slot here.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_returnTemporaryMode_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "returnTemporaryMode", "(I)V"), __args);
			} finally {
			}
		}

		static IntPtr id_returnTemporaryMode_I;
#pragma warning disable 0169
		static Delegate GetReturnTemporaryMode_IHandler ()
		{
			if (cb_returnTemporaryMode_I == null)
				cb_returnTemporaryMode_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_ReturnTemporaryMode_I);
			return cb_returnTemporaryMode_I;
		}

		/// <summary>
		/// The int arrives by value from Java and is forwarded unchanged to the managed virtual
		/// method.
		/// </summary>
		static void n_ReturnTemporaryMode_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ReturnTemporaryMode (p0);
		}
#pragma warning restore 0169

		static Delegate cb_setEventListener_Lio_telrivo_poiclib_TelrivoButtonListener_;
		/// <summary>
		/// Installs a single listener on the Java object through setEventListener. The events below
		/// call this method with their own implementor. A listener passed here directly is not
		/// recorded in weak_implementor_SetEventListener, so the events' add and remove paths do
		/// not see it.
		/// </summary>
		[Register ("setEventListener", "(Lio/telrivo/poiclib/TelrivoButtonListener;)V", "GetSetEventListener_Lio_telrivo_poiclib_TelrivoButtonListener_Handler")]
		public virtual unsafe void SetEventListener (global::IO.Telrivo.Poiclib.ITelrivoButtonListener p0)
		{
			if (id_setEventListener_Lio_telrivo_poiclib_TelrivoButtonListener_ == IntPtr.Zero)
				id_setEventListener_Lio_telrivo_poiclib_TelrivoButtonListener_ = JNIEnv.GetMethodID (class_ref, "setEventListener", "(Lio/telrivo/poiclib/TelrivoButtonListener;)V");
			try {
				JValue* __args = stackalloc JValue [1];
				// A null p0 becomes a null Java reference in the JValue. The events' remove path
				// relies on this when it calls SetEventListener(null) to clear the listener.
				__args [0] = new JValue (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setEventListener_Lio_telrivo_poiclib_TelrivoButtonListener_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setEventListener", "(Lio/telrivo/poiclib/TelrivoButtonListener;)V"), __args);
			} finally {
			}
		}

		static IntPtr id_setEventListener_Lio_telrivo_poiclib_TelrivoButtonListener_;
#pragma warning disable 0169
		static Delegate GetSetEventListener_Lio_telrivo_poiclib_TelrivoButtonListener_Handler ()
		{
			if (cb_setEventListener_Lio_telrivo_poiclib_TelrivoButtonListener_ == null)
				cb_setEventListener_Lio_telrivo_poiclib_TelrivoButtonListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetEventListener_Lio_telrivo_poiclib_TelrivoButtonListener_);
			return cb_setEventListener_Lio_telrivo_poiclib_TelrivoButtonListener_;
		}

		/// <summary>
		/// The this object and the listener argument are both wrapped with DoNotTransfer, because
		/// both JNI references stay owned by the Java caller.
		/// </summary>
		static void n_SetEventListener_Lio_telrivo_poiclib_TelrivoButtonListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.ITelrivoButtonListener p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.ITelrivoButtonListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetEventListener (p0);
		}
#pragma warning restore 0169

		static Delegate cb_setLED_IIII;
		/// <summary>
		/// Sends four ints in order. For example, SetLED(1, 2, 3, 4) fills __args[0..3] with 1, 2,
		/// 3, 4, which matches the (IIII)V signature position by position. Their meanings are not
		/// defined here.
		/// </summary>
		[Register ("setLED", "(IIII)V", "GetSetLED_IIIIHandler")]
		public virtual unsafe void SetLED (int p0, int p1, int p2, int p3)
		{
			if (id_setLED_IIII == IntPtr.Zero)
				id_setLED_IIII = JNIEnv.GetMethodID (class_ref, "setLED", "(IIII)V");
			try {
				// Four slots, one per int parameter. Changing the parameter list requires changing
				// both this count and the signature string.
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setLED_IIII, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setLED", "(IIII)V"), __args);
			} finally {
			}
		}

		static IntPtr id_setLED_IIII;
#pragma warning disable 0169
		static Delegate GetSetLED_IIIIHandler ()
		{
			if (cb_setLED_IIII == null)
				cb_setLED_IIII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, int, int>) n_SetLED_IIII);
			return cb_setLED_IIII;
		}

		static void n_SetLED_IIII (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2, int p3)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetLED (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		static Delegate cb_setMode_I;
		/// <summary>
		/// Single-int void call, built like ReturnTemporaryMode.
		/// </summary>
		[Register ("setMode", "(I)V", "GetSetMode_IHandler")]
		public virtual unsafe void SetMode (int p0)
		{
			if (id_setMode_I == IntPtr.Zero)
				id_setMode_I = JNIEnv.GetMethodID (class_ref, "setMode", "(I)V");
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setMode_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMode", "(I)V"), __args);
			} finally {
			}
		}

		static IntPtr id_setMode_I;
#pragma warning disable 0169
		static Delegate GetSetMode_IHandler ()
		{
			if (cb_setMode_I == null)
				cb_setMode_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetMode_I);
			return cb_setMode_I;
		}

		static void n_SetMode_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetMode (p0);
		}
#pragma warning restore 0169

		static Delegate cb_setTemporaryMode_I;
		/// <summary>
		/// Single-int void call, built like SetMode but resolved by the Java name setTemporaryMode.
		/// </summary>
		[Register ("setTemporaryMode", "(I)V", "GetSetTemporaryMode_IHandler")]
		public virtual unsafe void SetTemporaryMode (int p0)
		{
			if (id_setTemporaryMode_I == IntPtr.Zero)
				id_setTemporaryMode_I = JNIEnv.GetMethodID (class_ref, "setTemporaryMode", "(I)V");
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setTemporaryMode_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTemporaryMode", "(I)V"), __args);
			} finally {
			}
		}

		static IntPtr id_setTemporaryMode_I;
#pragma warning disable 0169
		static Delegate GetSetTemporaryMode_IHandler ()
		{
			if (cb_setTemporaryMode_I == null)
				cb_setTemporaryMode_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetTemporaryMode_I);
			return cb_setTemporaryMode_I;
		}

		static void n_SetTemporaryMode_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetTemporaryMode (p0);
		}
#pragma warning restore 0169

		static Delegate cb_turnOffLED;
		/// <summary>
		/// No-argument void call, built like Connect.
		/// </summary>
		[Register ("turnOffLED", "()V", "GetTurnOffLEDHandler")]
		public virtual unsafe void TurnOffLED ()
		{
			if (id_turnOffLED == IntPtr.Zero)
				id_turnOffLED = JNIEnv.GetMethodID (class_ref, "turnOffLED", "()V");
			try {
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_turnOffLED);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "turnOffLED", "()V"));
			} finally {
			}
		}

		static IntPtr id_turnOffLED;
#pragma warning disable 0169
		static Delegate GetTurnOffLEDHandler ()
		{
			if (cb_turnOffLED == null)
				cb_turnOffLED = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_TurnOffLED);
			return cb_turnOffLED;
		}

		static void n_TurnOffLED (IntPtr jnienv, IntPtr native__this)
		{
			global::IO.Telrivo.Poiclib.TelrivoButton __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.TurnOffLED ();
		}
#pragma warning restore 0169

		static IntPtr STATE_CONNECTED_jfieldId;

		/// <summary>
		/// Reads the Java static field on every access instead of copying it into managed code, so
		/// a change made on the Java side is visible here.
		/// </summary>
		[Register ("STATE_CONNECTED")]
		public static int StateConnected {
			get {
				if (STATE_CONNECTED_jfieldId == IntPtr.Zero)
					STATE_CONNECTED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATE_CONNECTED", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATE_CONNECTED_jfieldId);
			}
			// Writes the Java static field itself. Any Java or managed code that reads
			// STATE_CONNECTED afterwards sees the new value.
			set {
				if (STATE_CONNECTED_jfieldId == IntPtr.Zero)
					STATE_CONNECTED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATE_CONNECTED", "I");
				try {
					JNIEnv.SetStaticField (class_ref, STATE_CONNECTED_jfieldId, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Field ID cache for STATE_CONNECTING, used the same way as STATE_CONNECTED_jfieldId.
		/// </summary>
		static IntPtr STATE_CONNECTING_jfieldId;

		[Register ("STATE_CONNECTING")]
		public static int StateConnecting {
			get {
				if (STATE_CONNECTING_jfieldId == IntPtr.Zero)
					STATE_CONNECTING_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATE_CONNECTING", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATE_CONNECTING_jfieldId);
			}
			set {
				if (STATE_CONNECTING_jfieldId == IntPtr.Zero)
					STATE_CONNECTING_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATE_CONNECTING", "I");
				try {
					JNIEnv.SetStaticField (class_ref, STATE_CONNECTING_jfieldId, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Field ID cache for STATE_DISCONNECTED. Its getter and setter go straight to the Java
		/// static field, as StateConnected does.
		/// </summary>
		static IntPtr STATE_DISCONNECTED_jfieldId;

		[Register ("STATE_DISCONNECTED")]
		public static int StateDisconnected {
			get {
				if (STATE_DISCONNECTED_jfieldId == IntPtr.Zero)
					STATE_DISCONNECTED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATE_DISCONNECTED", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATE_DISCONNECTED_jfieldId);
			}
			set {
				if (STATE_DISCONNECTED_jfieldId == IntPtr.Zero)
					STATE_DISCONNECTED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATE_DISCONNECTED", "I");
				try {
					JNIEnv.SetStaticField (class_ref, STATE_DISCONNECTED_jfieldId, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Shared by every event in this class, so all of them use one
		/// ITelrivoButtonListenerImplementor. It is held weakly, so this field alone does not keep
		/// the implementor alive.
		/// </summary>
		WeakReference weak_implementor_SetEventListener;

		/// <summary>
		/// Adding the first handler creates an implementor through
		/// __CreateITelrivoButtonListenerImplementor and registers it with SetEventListener. Later
		/// additions to any event attach to that same implementor, as long as the weak reference
		/// still has a target.
		/// </summary>
		public event EventHandler<BootCounterUpdatedEventArgs> BootCounterUpdated {
			add {
				EventHelper.AddEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __CreateITelrivoButtonListenerImplementor,
				        SetEventListener,
				        __h => __h.OnBootCounterUpdatedHandler += value
				);
			}
			// Detaches the handler. Once ITelrivoButtonListenerImplementor.__IsEmpty reports no
			// handlers left on any event, SetEventListener(null) clears the Java listener.
			remove {
				EventHelper.RemoveEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __v => ITelrivoButtonListenerImplementor.__IsEmpty(__v),
				        __v => SetEventListener (null),
				        __h => __h.OnBootCounterUpdatedHandler -= value
				);
			}
		}

		/// <summary>
		/// Uses the same shared implementor and add/remove protocol as BootCounterUpdated, hooked
		/// to OnButtonClickOrHoldHandler.
		/// </summary>
		public event EventHandler<ButtonClickOrHoldEventArgs> ButtonClickOrHold {
			add {
				EventHelper.AddEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __CreateITelrivoButtonListenerImplementor,
				        SetEventListener,
				        __h => __h.OnButtonClickOrHoldHandler += value
				);
			}
			remove {
				EventHelper.RemoveEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __v => ITelrivoButtonListenerImplementor.__IsEmpty(__v),
				        __v => SetEventListener (null),
				        __h => __h.OnButtonClickOrHoldHandler -= value
				);
			}
		}

		/// <summary>
		/// Hooked to OnButtonSingleOrDoubleClickHandler on the shared implementor.
		/// </summary>
		public event EventHandler<ButtonSingleOrDoubleClickEventArgs> ButtonSingleOrDoubleClick {
			add {
				EventHelper.AddEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __CreateITelrivoButtonListenerImplementor,
				        SetEventListener,
				        __h => __h.OnButtonSingleOrDoubleClickHandler += value
				);
			}
			remove {
				EventHelper.RemoveEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __v => ITelrivoButtonListenerImplementor.__IsEmpty(__v),
				        __v => SetEventListener (null),
				        __h => __h.OnButtonSingleOrDoubleClickHandler -= value
				);
			}
		}

		/// <summary>
		/// Hooked to OnButtonSingleOrDoubleClickOrHoldHandler. Removing it clears the Java listener
		/// only if every other event is also empty.
		/// </summary>
		public event EventHandler<ButtonSingleOrDoubleClickOrHoldEventArgs> ButtonSingleOrDoubleClickOrHold {
			add {
				EventHelper.AddEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __CreateITelrivoButtonListenerImplementor,
				        SetEventListener,
				        __h => __h.OnButtonSingleOrDoubleClickOrHoldHandler += value
				);
			}
			remove {
				EventHelper.RemoveEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __v => ITelrivoButtonListenerImplementor.__IsEmpty(__v),
				        __v => SetEventListener (null),
				        __h => __h.OnButtonSingleOrDoubleClickOrHoldHandler -= value
				);
			}
		}

		/// <summary>
		/// Hooked to OnButtonUpOrDownHandler on the shared implementor.
		/// </summary>
		public event EventHandler<ButtonUpOrDownEventArgs> ButtonUpOrDown {
			add {
				EventHelper.AddEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __CreateITelrivoButtonListenerImplementor,
				        SetEventListener,
				        __h => __h.OnButtonUpOrDownHandler += value
				);
			}
			remove {
				EventHelper.RemoveEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __v => ITelrivoButtonListenerImplementor.__IsEmpty(__v),
				        __v => SetEventListener (null),
				        __h => __h.OnButtonUpOrDownHandler -= value
				);
			}
		}

		/// <summary>
		/// Hooked to OnConnectHandler. Subscribing does not start a connection; the Connect method
		/// issues the call.
		/// </summary>
		public event EventHandler<ConnectEventArgs> ConnectEvent {
			add {
				EventHelper.AddEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __CreateITelrivoButtonListenerImplementor,
				        SetEventListener,
				        __h => __h.OnConnectHandler += value
				);
			}
			remove {
				EventHelper.RemoveEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __v => ITelrivoButtonListenerImplementor.__IsEmpty(__v),
				        __v => SetEventListener (null),
				        __h => __h.OnConnectHandler -= value
				);
			}
		}

		/// <summary>
		/// Hooked to OnConnectionFailedHandler on the shared implementor.
		/// </summary>
		public event EventHandler<ConnectionFailedEventArgs> ConnectionFailed {
			add {
				EventHelper.AddEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __CreateITelrivoButtonListenerImplementor,
				        SetEventListener,
				        __h => __h.OnConnectionFailedHandler += value
				);
			}
			remove {
				EventHelper.RemoveEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __v => ITelrivoButtonListenerImplementor.__IsEmpty(__v),
				        __v => SetEventListener (null),
				        __h => __h.OnConnectionFailedHandler -= value
				);
			}
		}

		/// <summary>
		/// Hooked to OnDisconnectHandler. Subscribing does not disconnect;
		/// DisconnectOrAbortPendingConnection issues that call.
		/// </summary>
		public event EventHandler<DisconnectEventArgs> Disconnect {
			add {
				EventHelper.AddEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __CreateITelrivoButtonListenerImplementor,
				        SetEventListener,
				        __h => __h.OnDisconnectHandler += value
				);
			}
			remove {
				EventHelper.RemoveEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __v => ITelrivoButtonListenerImplementor.__IsEmpty(__v),
				        __v => SetEventListener (null),
				        __h => __h.OnDisconnectHandler -= value
				);
			}
		}

		/// <summary>
		/// Hooked to OnGotRevisionHandler on the shared implementor.
		/// </summary>
		public event EventHandler<GotRevisionEventArgs> GotRevision {
			add {
				EventHelper.AddEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __CreateITelrivoButtonListenerImplementor,
				        SetEventListener,
				        __h => __h.OnGotRevisionHandler += value
				);
			}
			remove {
				EventHelper.RemoveEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __v => ITelrivoButtonListenerImplementor.__IsEmpty(__v),
				        __v => SetEventListener (null),
				        __h => __h.OnGotRevisionHandler -= value
				);
			}
		}

		/// <summary>
		/// Hooked to OnReadRemoteRssiHandler. It is separate from the ReadRemoteRssi method, which
		/// makes the Java call and returns its bool.
		/// </summary>
		public event EventHandler<ReadRemoteRssiEventArgs> ReadRemoteRssiEvent {
			add {
				EventHelper.AddEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __CreateITelrivoButtonListenerImplementor,
				        SetEventListener,
				        __h => __h.OnReadRemoteRssiHandler += value
				);
			}
			remove {
				EventHelper.RemoveEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __v => ITelrivoButtonListenerImplementor.__IsEmpty(__v),
				        __v => SetEventListener (null),
				        __h => __h.OnReadRemoteRssiHandler -= value
				);
			}
		}

		/// <summary>
		/// Hooked to OnReadyHandler. Like the other events, the last removal across all events
		/// clears the Java listener.
		/// </summary>
		public event EventHandler<ReadyEventArgs> Ready {
			add {
				EventHelper.AddEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __CreateITelrivoButtonListenerImplementor,
				        SetEventListener,
				        __h => __h.OnReadyHandler += value
				);
			}
			remove {
				EventHelper.RemoveEventHandler<ITelrivoButtonListener, ITelrivoButtonListenerImplementor> (
				        ref weak_implementor_SetEventListener,
				        __v => ITelrivoButtonListenerImplementor.__IsEmpty(__v),
				        __v => SetEventListener (null),
				        __h => __h.OnReadyHandler -= value
				);
			}
		}

		/// <summary>
		/// Passed to EventHelper as the factory for the shared implementor. It is built with this
		/// button as its sender, so handlers receive the button that raised the event.
		/// </summary>
		private ITelrivoButtonListenerImplementor __CreateITelrivoButtonListenerImplementor ()
		{
			return new ITelrivoButtonListenerImplementor (this);
		}
	}
}
