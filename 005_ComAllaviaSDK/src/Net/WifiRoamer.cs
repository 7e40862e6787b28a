/*
 * Forwards C# calls to the Wi-Fi, access-point, scan and connection methods of a Java class
 * through JNI, by wrapping a Java instance in a managed peer whose Handle points at it. Each
 * instance member resolves its Java method ID once into a static field. It then calls Java
 * virtually when the object is exactly WifiRoamer, and nonvirtually on the Java class when it is a
 * C# subclass. For calls in the other direction, each overridable member has a lazily built
 * delegate and an n_ callback that turn JNI arguments into managed objects. Nested types wrap a
 * Handler, a BroadcastReceiver and a Java enum of roamer states in the same way.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.Runtime;
using Android.Net.Wifi;
using Android.Content;
using Java.Net;
using Android.OS;
using Java.Util;
using Android.Util;

namespace Com.Allavia.SDK.Net
{
	/// <summary>
	/// Maps this C# type to the Java class named in the attribute. DoNotGenerateAcw marks that Java
	/// class as already existing, so no Java wrapper class is built for this type.
	/// </summary>
	[Register ("com/allavia/SDK/net/WifiRoamer", DoNotGenerateAcw = true)]
	public class WifiRoamer : Java.Lang.Object
	{
		/// <summary>
		/// Cached reference to the Java class. The first read of class_ref fills it, and every
		/// WifiRoamer method-ID lookup below reuses it; all instances share it.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// FindClass with a ref argument does a real lookup only while java_class_handle is still
		/// zero, and afterwards returns the stored handle, so repeated reads cost no search.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/allavia/SDK/net/WifiRoamer", ref java_class_handle);
			}
		}

		/// <summary>
		/// Java class used as the target of every nonvirtual call below. A C# subclass inherits
		/// this value, so its base calls still land on this class's Java method bodies.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Every member compares GetType() with this value. Equal means a plain WifiRoamer, which
		/// gets a normal virtual Java call. Unequal means a C# subclass, which takes the nonvirtual
		/// path.
		/// </summary>
		protected override Type ThresholdType {
			get { return typeof (WifiRoamer); }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists. transfer says whether the
		/// wrapper takes over the given JNI reference or leaves it with the caller.
		/// </summary>
		protected WifiRoamer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Java constructor ID for the Context overload, looked up on first use of the public
		/// constructor for an exact WifiRoamer and kept for later instances.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_;

		/// <summary>
		/// Passing IntPtr.Zero to the base leaves Handle unset, so the body decides how the Java
		/// object is made. Example: new WifiRoamer(ctx) on the plain type skips the subclass
		/// branch, resolves the constructor ID once, and creates a Java WifiRoamer holding ctx.
		/// </summary>
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public WifiRoamer (Context p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java object is already bound to this peer, so no second
			// Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			// A C# subclass must be backed by its own Java type. The instance is therefore created
			// from GetType() with the signature string, not from this class's cached constructor
			// ID.
			if (GetType () != typeof (WifiRoamer)) {
				// TransferLocalRef hands the new local reference to this wrapper, which takes
				// ownership of it.
				SetHandle (
					JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;)V", new JValue (p0)),
					JniHandleOwnership.TransferLocalRef);
				// Creation is split into Start and Finish so the managed peer is bound to Handle
				// before the Java constructor body runs. A callback made from inside that
				// constructor can then find this object.
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;)V", new JValue (p0));
				return;
			}

			// Resolved only once; after the first construction the stored ID is reused for every
			// later exact WifiRoamer.
			if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;)V");
			// Same ownership rule as the subclass branch: the wrapper takes the new local
			// reference.
			SetHandle (
				JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_, new JValue (p0)),
				JniHandleOwnership.TransferLocalRef);
			// Runs the Java constructor with p0 as its only argument. The signature
			// (Landroid/content/Context;)V means one Context and no return value.
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_, new JValue (p0));
		}

		/// <summary>
		/// Delegate through which Java reaches the managed BroadcastAddr getter. It is built on the
		/// first request and then kept, so later requests get the same delegate object back.
		/// </summary>
		static Delegate cb_GetBroadcastAddr;
		/// <summary>
		/// Named in the getter's Register attribute. When a C# subclass overrides BroadcastAddr,
		/// the runtime asks this method for the callback; JNINativeWrapper.CreateDelegate wraps
		/// n_GetBroadcastAddr so Java can call it.
		/// </summary>
		static Delegate GetGetBroadcastAddrHandler ()
		{
			if (cb_GetBroadcastAddr == null)
				cb_GetBroadcastAddr = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBroadcastAddr);
			return cb_GetBroadcastAddr;
		}

		/// <summary>
		/// Entry point when Java calls GetBroadcastAddr on an object whose managed type overrides
		/// it. jnienv is the calling thread's JNI environment, and native__this is the Java object.
		/// </summary>
		static IntPtr n_GetBroadcastAddr (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer, because the reference belongs to the Java caller and the peer lookup
			// must not free it.
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed InetAddress becomes a new local reference, which Java receives as the
			// method result.
			return JNIEnv.ToLocalJniHandle (__this.BroadcastAddr);
		}

		static IntPtr id_GetBroadcastAddr;
		/// <summary>
		/// Each read calls the Java GetBroadcastAddr method. Only the method ID is cached, so every
		/// read asks Java again.
		/// </summary>
		public virtual InetAddress BroadcastAddr {
			[Register ("GetBroadcastAddr", "()Ljava/net/InetAddress;", "GetGetBroadcastAddrHandler")]
			get {
				// A zero ID means the method has not been resolved yet; after the first read the
				// stored ID is reused.
				if (id_GetBroadcastAddr == IntPtr.Zero)
					id_GetBroadcastAddr = JNIEnv.GetMethodID (class_ref, "GetBroadcastAddr", "()Ljava/net/InetAddress;");
				// Exact WifiRoamer path: a virtual call with the cached ID. TransferLocalRef lets
				// the wrapper take over and release the returned local reference.
				if (GetType () == ThresholdType)
					return Java.Lang.Object.GetObject<InetAddress> (JNIEnv.CallObjectMethod (Handle, id_GetBroadcastAddr), JniHandleOwnership.TransferLocalRef);
				// Subclass path. The ID is resolved on ThresholdClass on every call, not cached.
				// The nonvirtual call runs this Java class's method even when a subclass overrides
				// it, so a managed override that reads base.BroadcastAddr does not call itself
				// again.
				return Java.Lang.Object.GetObject<InetAddress> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetBroadcastAddr", "()Ljava/net/InetAddress;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for Java-to-managed calls of the ConnectionInfo getter, built once by
		/// the handler below.
		/// </summary>
		static Delegate cb_GetConnectionInfo;
		static Delegate GetGetConnectionInfoHandler ()
		{
			if (cb_GetConnectionInfo == null)
				cb_GetConnectionInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetConnectionInfo);
			return cb_GetConnectionInfo;
		}

		/// <summary>
		/// Same marshalling as n_GetBroadcastAddr, returning the managed WifiInfo to Java as a
		/// local reference.
		/// </summary>
		static IntPtr n_GetConnectionInfo (IntPtr jnienv, IntPtr native__this)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ConnectionInfo);
		}

		static IntPtr id_GetConnectionInfo;
		/// <summary>
		/// Returns the WifiInfo from the Java GetConnectionInfo method, wrapped as a managed
		/// object. A null Java result gives null here.
		/// </summary>
		public virtual WifiInfo ConnectionInfo {
			[Register ("GetConnectionInfo", "()Landroid/net/wifi/WifiInfo;", "GetGetConnectionInfoHandler")]
			get {
				if (id_GetConnectionInfo == IntPtr.Zero)
					id_GetConnectionInfo = JNIEnv.GetMethodID (class_ref, "GetConnectionInfo", "()Landroid/net/wifi/WifiInfo;");
				if (GetType () == ThresholdType)
					return Java.Lang.Object.GetObject<WifiInfo> (JNIEnv.CallObjectMethod (Handle, id_GetConnectionInfo), JniHandleOwnership.TransferLocalRef);
				// As on every nonvirtual path in this class, the method ID is looked up again on
				// each call, not stored.
				return Java.Lang.Object.GetObject<WifiInfo> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetConnectionInfo", "()Landroid/net/wifi/WifiInfo;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Holds the callback for the getIpAddress getter. Its field name differs in case from the
		/// handler method, which is the name the Register attribute refers to.
		/// </summary>
		static Delegate cb_getIpAddress;
		static Delegate GetGetIpAddressHandler ()
		{
			if (cb_getIpAddress == null)
				cb_getIpAddress = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetIpAddress);
			return cb_getIpAddress;
		}

		/// <summary>
		/// Wraps the Java object without taking its reference, reads the managed IpAddress, and
		/// returns it as a new local reference.
		/// </summary>
		static IntPtr n_GetIpAddress (IntPtr jnienv, IntPtr native__this)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.IpAddress);
		}

		static IntPtr id_getIpAddress;
		/// <summary>
		/// The Java method name here begins in lower case (getIpAddress), unlike the other getters.
		/// The Register name and the GetMethodID string must both match the Java class exactly, or
		/// the lookup fails.
		/// </summary>
		public virtual InetAddress IpAddress {
			[Register ("getIpAddress", "()Ljava/net/InetAddress;", "GetGetIpAddressHandler")]
			get {
				if (id_getIpAddress == IntPtr.Zero)
					id_getIpAddress = JNIEnv.GetMethodID (class_ref, "getIpAddress", "()Ljava/net/InetAddress;");
				if (GetType () == ThresholdType)
					return Java.Lang.Object.GetObject<InetAddress> (JNIEnv.CallObjectMethod (Handle, id_getIpAddress), JniHandleOwnership.TransferLocalRef);
				return Java.Lang.Object.GetObject<InetAddress> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getIpAddress", "()Ljava/net/InetAddress;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Callback delegate for IsConnected, created on first request and reused.
		/// </summary>
		static Delegate cb_IsConnected;
		static Delegate GetIsConnectedHandler ()
		{
			if (cb_IsConnected == null)
				cb_IsConnected = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsConnected);
			return cb_IsConnected;
		}

		/// <summary>
		/// Boolean results cross JNI as primitives, so no reference conversion is needed on the way
		/// back.
		/// </summary>
		static bool n_IsConnected (IntPtr jnienv, IntPtr native__this)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsConnected;
		}

		static IntPtr id_IsConnected;
		/// <summary>
		/// Signature ()Z: no arguments and a Java boolean result, read with CallBooleanMethod.
		/// </summary>
		public virtual bool IsConnected {
			[Register ("IsConnected", "()Z", "GetIsConnectedHandler")]
			get {
				if (id_IsConnected == IntPtr.Zero)
					id_IsConnected = JNIEnv.GetMethodID (class_ref, "IsConnected", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_IsConnected);
				// Nonvirtual boolean call for subclasses, so an override that uses
				// base.IsConnected reaches the Java implementation.
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "IsConnected", "()Z"));
			}
		}

		static Delegate cb_IsWifiApEnabled;
		static Delegate GetIsWifiApEnabledHandler ()
		{
			if (cb_IsWifiApEnabled == null)
				cb_IsWifiApEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsWifiApEnabled);
			return cb_IsWifiApEnabled;
		}

		/// <summary>
		/// Returns the managed IsWifiApEnabled value to Java as a plain boolean.
		/// </summary>
		static bool n_IsWifiApEnabled (IntPtr jnienv, IntPtr native__this)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsWifiApEnabled;
		}

		static IntPtr id_IsWifiApEnabled;
		/// <summary>
		/// Each read calls the Java IsWifiApEnabled method; the managed side does not store the
		/// answer.
		/// </summary>
		public virtual bool IsWifiApEnabled {
			[Register ("IsWifiApEnabled", "()Z", "GetIsWifiApEnabledHandler")]
			get {
				if (id_IsWifiApEnabled == IntPtr.Zero)
					id_IsWifiApEnabled = JNIEnv.GetMethodID (class_ref, "IsWifiApEnabled", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_IsWifiApEnabled);
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "IsWifiApEnabled", "()Z"));
			}
		}

		static Delegate cb_IsWifiEnabled;
		static Delegate GetIsWifiEnabledHandler ()
		{
			if (cb_IsWifiEnabled == null)
				cb_IsWifiEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsWifiEnabled);
			return cb_IsWifiEnabled;
		}

		/// <summary>
		/// Same primitive boolean path as n_IsConnected, for IsWifiEnabled.
		/// </summary>
		static bool n_IsWifiEnabled (IntPtr jnienv, IntPtr native__this)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsWifiEnabled;
		}

		static IntPtr id_IsWifiEnabled;
		/// <summary>
		/// Signature ()Z. The value comes straight from the Java IsWifiEnabled method on each read.
		/// </summary>
		public virtual bool IsWifiEnabled {
			[Register ("IsWifiEnabled", "()Z", "GetIsWifiEnabledHandler")]
			get {
				if (id_IsWifiEnabled == IntPtr.Zero)
					id_IsWifiEnabled = JNIEnv.GetMethodID (class_ref, "IsWifiEnabled", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_IsWifiEnabled);
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "IsWifiEnabled", "()Z"));
			}
		}

		static Delegate cb_GetLocalIPAddr;
		static Delegate GetGetLocalIPAddrHandler ()
		{
			if (cb_GetLocalIPAddr == null)
				cb_GetLocalIPAddr = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLocalIPAddr);
			return cb_GetLocalIPAddr;
		}

		/// <summary>
		/// Returns the managed LocalIPAddr to Java as a new local reference.
		/// </summary>
		static IntPtr n_GetLocalIPAddr (IntPtr jnienv, IntPtr native__this)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LocalIPAddr);
		}

		static IntPtr id_GetLocalIPAddr;
		/// <summary>
		/// Returns the InetAddress from the Java GetLocalIPAddr method. This is a separate Java
		/// call from the one behind IpAddress.
		/// </summary>
		public virtual InetAddress LocalIPAddr {
			[Register ("GetLocalIPAddr", "()Ljava/net/InetAddress;", "GetGetLocalIPAddrHandler")]
			get {
				if (id_GetLocalIPAddr == IntPtr.Zero)
					id_GetLocalIPAddr = JNIEnv.GetMethodID (class_ref, "GetLocalIPAddr", "()Ljava/net/InetAddress;");
				if (GetType () == ThresholdType)
					return Java.Lang.Object.GetObject<InetAddress> (JNIEnv.CallObjectMethod (Handle, id_GetLocalIPAddr), JniHandleOwnership.TransferLocalRef);
				return Java.Lang.Object.GetObject<InetAddress> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetLocalIPAddr", "()Ljava/net/InetAddress;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_GetMacAddress;
		static Delegate GetGetMacAddressHandler ()
		{
			if (cb_GetMacAddress == null)
				cb_GetMacAddress = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMacAddress);
			return cb_GetMacAddress;
		}

		/// <summary>
		/// String results go back to Java as a fresh Java string that NewString creates from the
		/// managed value.
		/// </summary>
		static IntPtr n_GetMacAddress (IntPtr jnienv, IntPtr native__this)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.MacAddress);
		}

		static IntPtr id_GetMacAddress;
		/// <summary>
		/// GetString with TransferLocalRef copies the Java string into a C# string and releases the
		/// local reference. A null Java string gives null.
		/// </summary>
		public virtual string MacAddress {
			[Register ("GetMacAddress", "()Ljava/lang/String;", "GetGetMacAddressHandler")]
			get {
				if (id_GetMacAddress == IntPtr.Zero)
					id_GetMacAddress = JNIEnv.GetMethodID (class_ref, "GetMacAddress", "()Ljava/lang/String;");
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_GetMacAddress), JniHandleOwnership.TransferLocalRef);
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetMacAddress", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_GetMacAddress6;
		static Delegate GetGetMacAddress6Handler ()
		{
			if (cb_GetMacAddress6 == null)
				cb_GetMacAddress6 = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMacAddress6);
			return cb_GetMacAddress6;
		}

		/// <summary>
		/// Same string marshalling as n_GetMacAddress, for the MacAddress6 getter.
		/// </summary>
		static IntPtr n_GetMacAddress6 (IntPtr jnienv, IntPtr native__this)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.MacAddress6);
		}

		static IntPtr id_GetMacAddress6;
		/// <summary>
		/// Same string path as MacAddress, but through the Java GetMacAddress6 method.
		/// </summary>
		public virtual string MacAddress6 {
			[Register ("GetMacAddress6", "()Ljava/lang/String;", "GetGetMacAddress6Handler")]
			get {
				if (id_GetMacAddress6 == IntPtr.Zero)
					id_GetMacAddress6 = JNIEnv.GetMethodID (class_ref, "GetMacAddress6", "()Ljava/lang/String;");
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_GetMacAddress6), JniHandleOwnership.TransferLocalRef);
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetMacAddress6", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_GetWifiApPassword;
		static Delegate GetGetWifiApPasswordHandler ()
		{
			if (cb_GetWifiApPassword == null)
				cb_GetWifiApPassword = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetWifiApPassword);
			return cb_GetWifiApPassword;
		}

		/// <summary>
		/// Converts the managed WifiApPassword value into a Java string for the Java caller.
		/// </summary>
		static IntPtr n_GetWifiApPassword (IntPtr jnienv, IntPtr native__this)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.WifiApPassword);
		}

		static IntPtr id_GetWifiApPassword;
		/// <summary>
		/// Forwards to the Java GetWifiApPassword method and returns its string; the managed side
		/// keeps no copy between reads.
		/// </summary>
		public virtual string WifiApPassword {
			[Register ("GetWifiApPassword", "()Ljava/lang/String;", "GetGetWifiApPasswordHandler")]
			get {
				if (id_GetWifiApPassword == IntPtr.Zero)
					id_GetWifiApPassword = JNIEnv.GetMethodID (class_ref, "GetWifiApPassword", "()Ljava/lang/String;");
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_GetWifiApPassword), JniHandleOwnership.TransferLocalRef);
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetWifiApPassword", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_GetWifiApSSID;
		static Delegate GetGetWifiApSSIDHandler ()
		{
			if (cb_GetWifiApSSID == null)
				cb_GetWifiApSSID = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetWifiApSSID);
			return cb_GetWifiApSSID;
		}

		static IntPtr n_GetWifiApSSID (IntPtr jnienv, IntPtr native__this)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.WifiApSSID);
		}

		static IntPtr id_GetWifiApSSID;
		/// <summary>
		/// Returns the string from the Java GetWifiApSSID method; each read makes a new Java call.
		/// </summary>
		public virtual string WifiApSSID {
			[Register ("GetWifiApSSID", "()Ljava/lang/String;", "GetGetWifiApSSIDHandler")]
			get {
				if (id_GetWifiApSSID == IntPtr.Zero)
					id_GetWifiApSSID = JNIEnv.GetMethodID (class_ref, "GetWifiApSSID", "()Ljava/lang/String;");
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_GetWifiApSSID), JniHandleOwnership.TransferLocalRef);
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetWifiApSSID", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_GetWirelessList;
		static Delegate GetGetWirelessListHandler ()
		{
			if (cb_GetWirelessList == null)
				cb_GetWirelessList = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetWirelessList);
			return cb_GetWirelessList;
		}

		/// <summary>
		/// JavaList&lt;ScanResult&gt;.ToLocalJniHandle turns the managed list into a Java List
		/// reference for the caller.
		/// </summary>
		static IntPtr n_GetWirelessList (IntPtr jnienv, IntPtr native__this)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JavaList<ScanResult>.ToLocalJniHandle (__this.WirelessList);
		}

		static IntPtr id_GetWirelessList;
		/// <summary>
		/// The signature ()Ljava/util/List; returns an untyped Java list. FromJniHandle wraps it as
		/// IList&lt;ScanResult&gt; and takes over its local reference.
		/// </summary>
		public virtual IList<ScanResult> WirelessList {
			[Register ("GetWirelessList", "()Ljava/util/List;", "GetGetWirelessListHandler")]
			get {
				if (id_GetWirelessList == IntPtr.Zero)
					id_GetWirelessList = JNIEnv.GetMethodID (class_ref, "GetWirelessList", "()Ljava/util/List;");
				if (GetType () == ThresholdType)
					return JavaList<ScanResult>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_GetWirelessList), JniHandleOwnership.TransferLocalRef);
				return JavaList<ScanResult>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetWirelessList", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_Connect_J;
		static Delegate GetConnect_JHandler ()
		{
			if (cb_Connect_J == null)
				cb_Connect_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_Connect_J);
			return cb_Connect_J;
		}

		/// <summary>
		/// p0 arrives as a Java long and needs no conversion before it reaches the managed Connect.
		/// </summary>
		static void n_Connect_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Connect (p0);
		}

		static IntPtr id_Connect_J;
		/// <summary>
		/// Signature (J)V: one 64-bit long and no result. new JValue(p0) passes the value
		/// unchanged.
		/// </summary>
		[Register ("Connect", "(J)V", "GetConnect_JHandler")]
		public virtual void Connect (long p0)
		{
			if (id_Connect_J == IntPtr.Zero)
				id_Connect_J = JNIEnv.GetMethodID (class_ref, "Connect", "(J)V");
			if (GetType () == ThresholdType) {
				JNIEnv.CallVoidMethod (Handle, id_Connect_J, new JValue (p0));
				return;
			}
			JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Connect", "(J)V"), new JValue (p0));
		}

		static Delegate cb_Disconnect;
		static Delegate GetDisconnectHandler ()
		{
			if (cb_Disconnect == null)
				cb_Disconnect = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Disconnect);
			return cb_Disconnect;
		}

		/// <summary>
		/// Bridges a Java Disconnect call to the managed override; there are no arguments to
		/// convert.
		/// </summary>
		static void n_Disconnect (IntPtr jnienv, IntPtr native__this)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Disconnect ();
		}

		static IntPtr id_Disconnect;
		/// <summary>
		/// No arguments and no result. The call returns once the Java Disconnect method returns.
		/// </summary>
		[Register ("Disconnect", "()V", "GetDisconnectHandler")]
		public virtual void Disconnect ()
		{
			if (id_Disconnect == IntPtr.Zero)
				id_Disconnect = JNIEnv.GetMethodID (class_ref, "Disconnect", "()V");
			if (GetType () == ThresholdType) {
				JNIEnv.CallVoidMethod (Handle, id_Disconnect);
				return;
			}
			JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Disconnect", "()V"));
		}

		static Delegate cb_Dump;
		static Delegate GetDumpHandler ()
		{
			if (cb_Dump == null)
				cb_Dump = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Dump);
			return cb_Dump;
		}

		static void n_Dump (IntPtr jnienv, IntPtr native__this)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Dump ();
		}

		static IntPtr id_Dump;
		/// <summary>
		/// Calls the Java Dump method, which takes no arguments and returns nothing.
		/// </summary>
		[Register ("Dump", "()V", "GetDumpHandler")]
		public virtual void Dump ()
		{
			if (id_Dump == IntPtr.Zero)
				id_Dump = JNIEnv.GetMethodID (class_ref, "Dump", "()V");
			if (GetType () == ThresholdType) {
				JNIEnv.CallVoidMethod (Handle, id_Dump);
				return;
			}
			JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Dump", "()V"));
		}

		static Delegate cb_IsPixproCamera_Ljava_lang_String_;
		static Delegate GetIsPixproCamera_Ljava_lang_String_Handler ()
		{
			if (cb_IsPixproCamera_Ljava_lang_String_ == null)
				cb_IsPixproCamera_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_IsPixproCamera_Ljava_lang_String_);
			return cb_IsPixproCamera_Ljava_lang_String_;
		}

		/// <summary>
		/// GetString with DoNotTransfer copies the Java string argument without freeing it, since
		/// the caller owns that reference.
		/// </summary>
		static bool n_IsPixproCamera_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.IsPixproCamera (p0);
		}

		static IntPtr id_IsPixproCamera_Ljava_lang_String_;
		/// <summary>
		/// Signature (Ljava/lang/String;)Z: one string in, a boolean out.
		/// </summary>
		[Register ("IsPixproCamera", "(Ljava/lang/String;)Z", "GetIsPixproCamera_Ljava_lang_String_Handler")]
		public virtual bool IsPixproCamera (string p0)
		{
			if (id_IsPixproCamera_Ljava_lang_String_ == IntPtr.Zero)
				id_IsPixproCamera_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "IsPixproCamera", "(Ljava/lang/String;)Z");
			// The C# string is copied into a new Java string local reference, which this method
			// must free itself.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// The result is stored rather than returned at once, so the string reference can be
			// deleted afterwards on both call paths.
			bool result;
			if (GetType () == ThresholdType)
				result = JNIEnv.CallBooleanMethod (Handle, id_IsPixproCamera_Ljava_lang_String_, new JValue (native_p0));
			else
				result = JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "IsPixproCamera", "(Ljava/lang/String;)Z"), new JValue (native_p0));
			// Frees the local reference made above. Without this, repeated calls within one long
			// native frame would fill the JNI local reference table.
			JNIEnv.DeleteLocalRef (native_p0);
			return result;
		}

		static Delegate cb_Register_Landroid_os_Handler_I;
		static Delegate GetRegister_Landroid_os_Handler_IHandler ()
		{
			if (cb_Register_Landroid_os_Handler_I == null)
				cb_Register_Landroid_os_Handler_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_Register_Landroid_os_Handler_I);
			return cb_Register_Landroid_os_Handler_I;
		}

		/// <summary>
		/// The Handler arrives as a JNI reference and is wrapped with DoNotTransfer; p1 is a plain
		/// int.
		/// </summary>
		static void n_Register_Landroid_os_Handler_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Handler p0 = Java.Lang.Object.GetObject<Handler> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Register (p0, p1);
		}

		static IntPtr id_Register_Landroid_os_Handler_I;
		/// <summary>
		/// Signature (Landroid/os/Handler;I)V: an android.os.Handler and an int, with no result.
		/// JValue(p0) passes the Handler's own JNI handle, so no extra local reference is made or
		/// freed here.
		/// </summary>
		[Register ("Register", "(Landroid/os/Handler;I)V", "GetRegister_Landroid_os_Handler_IHandler")]
		public virtual void Register (Handler p0, int p1)
		{
			if (id_Register_Landroid_os_Handler_I == IntPtr.Zero)
				id_Register_Landroid_os_Handler_I = JNIEnv.GetMethodID (class_ref, "Register", "(Landroid/os/Handler;I)V");
			if (GetType () == ThresholdType) {
				JNIEnv.CallVoidMethod (Handle, id_Register_Landroid_os_Handler_I, new JValue (p0), new JValue (p1));
				return;
			}
			JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Register", "(Landroid/os/Handler;I)V"), new JValue (p0), new JValue (p1));
		}

		static Delegate cb_Scan;
		static Delegate GetScanHandler ()
		{
			if (cb_Scan == null)
				cb_Scan = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Scan);
			return cb_Scan;
		}

		static void n_Scan (IntPtr jnienv, IntPtr native__this)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Scan ();
		}

		static IntPtr id_Scan;
		/// <summary>
		/// Calls the Java Scan method and returns nothing. WirelessList is the member in this class
		/// that returns ScanResult objects.
		/// </summary>
		[Register ("Scan", "()V", "GetScanHandler")]
		public virtual void Scan ()
		{
			if (id_Scan == IntPtr.Zero)
				id_Scan = JNIEnv.GetMethodID (class_ref, "Scan", "()V");
			if (GetType () == ThresholdType) {
				JNIEnv.CallVoidMethod (Handle, id_Scan);
				return;
			}
			JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Scan", "()V"));
		}

		static Delegate cb_SetAdvanceSettings_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		static Delegate GetSetAdvanceSettings_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_SetAdvanceSettings_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_SetAdvanceSettings_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_SetAdvanceSettings_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_SetAdvanceSettings_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies each of the five Java strings to a C# string with DoNotTransfer, in order from p0
		/// to p4, before the managed method runs.
		/// </summary>
		static void n_SetAdvanceSettings_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			string p3 = JNIEnv.GetString (native_p3, JniHandleOwnership.DoNotTransfer);
			string p4 = JNIEnv.GetString (native_p4, JniHandleOwnership.DoNotTransfer);
			__this.SetAdvanceSettings (p0, p1, p2, p3, p4);
		}

		static IntPtr id_SetAdvanceSettings_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		/// <summary>
		/// Takes five java.lang.String values and returns void. Argument order must match p0 to p4
		/// exactly: all five have the same type, so a swap would not be caught.
		/// </summary>
		[Register ("SetAdvanceSettings", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetSetAdvanceSettings_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual void SetAdvanceSettings (string p0, string p1, string p2, string p3, string p4)
		{
			if (id_SetAdvanceSettings_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_SetAdvanceSettings_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "SetAdvanceSettings", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
			// Five local references are created before the call and all five are deleted after it.
			// JNI guarantees room for at least 16 local references, so these fit.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			IntPtr native_p3 = JNIEnv.NewString (p3);
			IntPtr native_p4 = JNIEnv.NewString (p4);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_SetAdvanceSettings_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_, new JValue (native_p0), new JValue (native_p1), new JValue (native_p2), new JValue (native_p3), new JValue (native_p4));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetAdvanceSettings", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V"), new JValue (native_p0), new JValue (native_p1), new JValue (native_p2), new JValue (native_p3), new JValue (native_p4));
			// Runs after whichever call branch was taken, pairing each NewString above with one
			// delete.
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
			JNIEnv.DeleteLocalRef (native_p2);
			JNIEnv.DeleteLocalRef (native_p3);
			JNIEnv.DeleteLocalRef (native_p4);
		}

		static Delegate cb_SetDeviceAP_Ljava_lang_String_Ljava_lang_String_;
		static Delegate GetSetDeviceAP_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_SetDeviceAP_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_SetDeviceAP_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetDeviceAP_Ljava_lang_String_Ljava_lang_String_);
			return cb_SetDeviceAP_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts both Java string arguments to C# strings without taking their references, then
		/// calls the managed SetDeviceAP.
		/// </summary>
		static void n_SetDeviceAP_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.SetDeviceAP (p0, p1);
		}

		static IntPtr id_SetDeviceAP_Ljava_lang_String_Ljava_lang_String_;
		/// <summary>
		/// Signature (Ljava/lang/String;Ljava/lang/String;)V: p0 then p1, with no result.
		/// </summary>
		[Register ("SetDeviceAP", "(Ljava/lang/String;Ljava/lang/String;)V", "GetSetDeviceAP_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual void SetDeviceAP (string p0, string p1)
		{
			if (id_SetDeviceAP_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_SetDeviceAP_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "SetDeviceAP", "(Ljava/lang/String;Ljava/lang/String;)V");
			// Each argument becomes its own local Java string, freed after the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_SetDeviceAP_Ljava_lang_String_Ljava_lang_String_, new JValue (native_p0), new JValue (native_p1));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetDeviceAP", "(Ljava/lang/String;Ljava/lang/String;)V"), new JValue (native_p0), new JValue (native_p1));
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static Delegate cb_SetOwnerName_Ljava_lang_String_;
		static Delegate GetSetOwnerName_Ljava_lang_String_Handler ()
		{
			if (cb_SetOwnerName_Ljava_lang_String_ == null)
				cb_SetOwnerName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOwnerName_Ljava_lang_String_);
			return cb_SetOwnerName_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the single Java string argument and forwards it to the managed SetOwnerName.
		/// </summary>
		static void n_SetOwnerName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetOwnerName (p0);
		}

		static IntPtr id_SetOwnerName_Ljava_lang_String_;
		[Register ("SetOwnerName", "(Ljava/lang/String;)V", "GetSetOwnerName_Ljava_lang_String_Handler")]
		public virtual void SetOwnerName (string p0)
		{
			if (id_SetOwnerName_Ljava_lang_String_ == IntPtr.Zero)
				id_SetOwnerName_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "SetOwnerName", "(Ljava/lang/String;)V");
			// Creates one local Java string from p0 and deletes it after the call on either
			// branch.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_SetOwnerName_Ljava_lang_String_, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetOwnerName", "(Ljava/lang/String;)V"), new JValue (native_p0));
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_SetWifiApEnabled_Landroid_net_wifi_WifiConfiguration_Z;
		static Delegate GetSetWifiApEnabled_Landroid_net_wifi_WifiConfiguration_ZHandler ()
		{
			if (cb_SetWifiApEnabled_Landroid_net_wifi_WifiConfiguration_Z == null)
				cb_SetWifiApEnabled_Landroid_net_wifi_WifiConfiguration_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool, bool>) n_SetWifiApEnabled_Landroid_net_wifi_WifiConfiguration_Z);
			return cb_SetWifiApEnabled_Landroid_net_wifi_WifiConfiguration_Z;
		}

		/// <summary>
		/// The WifiConfiguration is wrapped with DoNotTransfer, and the boolean p1 passes straight
		/// through. The bool result returns to Java as a primitive.
		/// </summary>
		static bool n_SetWifiApEnabled_Landroid_net_wifi_WifiConfiguration_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			WifiConfiguration p0 = Java.Lang.Object.GetObject<WifiConfiguration> (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.SetWifiApEnabled (p0, p1);
		}

		static IntPtr id_SetWifiApEnabled_Landroid_net_wifi_WifiConfiguration_Z;
		/// <summary>
		/// Signature (Landroid/net/wifi/WifiConfiguration;Z)Z: a configuration and a flag in, and a
		/// boolean out, which is whatever the Java method returns.
		/// </summary>
		[Register ("SetWifiApEnabled", "(Landroid/net/wifi/WifiConfiguration;Z)Z", "GetSetWifiApEnabled_Landroid_net_wifi_WifiConfiguration_ZHandler")]
		public virtual bool SetWifiApEnabled (WifiConfiguration p0, bool p1)
		{
			if (id_SetWifiApEnabled_Landroid_net_wifi_WifiConfiguration_Z == IntPtr.Zero)
				id_SetWifiApEnabled_Landroid_net_wifi_WifiConfiguration_Z = JNIEnv.GetMethodID (class_ref, "SetWifiApEnabled", "(Landroid/net/wifi/WifiConfiguration;Z)Z");
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod (Handle, id_SetWifiApEnabled_Landroid_net_wifi_WifiConfiguration_Z, new JValue (p0), new JValue (p1));
			return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetWifiApEnabled", "(Landroid/net/wifi/WifiConfiguration;Z)Z"), new JValue (p0), new JValue (p1));
		}

		static Delegate cb_SetWifiEnabled_Z;
		static Delegate GetSetWifiEnabled_ZHandler ()
		{
			if (cb_SetWifiEnabled_Z == null)
				cb_SetWifiEnabled_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, bool>) n_SetWifiEnabled_Z);
			return cb_SetWifiEnabled_Z;
		}

		static bool n_SetWifiEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SetWifiEnabled (p0);
		}

		static IntPtr id_SetWifiEnabled_Z;
		/// <summary>
		/// Signature (Z)Z: one boolean argument and a boolean result, both passed exactly as given
		/// and returned exactly as Java gives them.
		/// </summary>
		[Register ("SetWifiEnabled", "(Z)Z", "GetSetWifiEnabled_ZHandler")]
		public virtual bool SetWifiEnabled (bool p0)
		{
			if (id_SetWifiEnabled_Z == IntPtr.Zero)
				id_SetWifiEnabled_Z = JNIEnv.GetMethodID (class_ref, "SetWifiEnabled", "(Z)Z");
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod (Handle, id_SetWifiEnabled_Z, new JValue (p0));
			return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetWifiEnabled", "(Z)Z"), new JValue (p0));
		}

		static Delegate cb_Start;
		static Delegate GetStartHandler ()
		{
			if (cb_Start == null)
				cb_Start = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Start);
			return cb_Start;
		}

		static void n_Start (IntPtr jnienv, IntPtr native__this)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Start ();
		}

		static IntPtr id_Start;
		/// <summary>
		/// Calls the Java Start method. This wrapper enforces no order between Start and Stop.
		/// </summary>
		[Register ("Start", "()V", "GetStartHandler")]
		public virtual void Start ()
		{
			if (id_Start == IntPtr.Zero)
				id_Start = JNIEnv.GetMethodID (class_ref, "Start", "()V");
			if (GetType () == ThresholdType) {
				JNIEnv.CallVoidMethod (Handle, id_Start);
				return;
			}
			JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Start", "()V"));
		}

		static Delegate cb_Stop;
		static Delegate GetStopHandler ()
		{
			if (cb_Stop == null)
				cb_Stop = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Stop);
			return cb_Stop;
		}

		static void n_Stop (IntPtr jnienv, IntPtr native__this)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Stop ();
		}

		static IntPtr id_Stop;
		/// <summary>
		/// Calls the Java Stop method with no arguments. Nothing on the managed side records
		/// whether Start ran first.
		/// </summary>
		[Register ("Stop", "()V", "GetStopHandler")]
		public virtual void Stop ()
		{
			if (id_Stop == IntPtr.Zero)
				id_Stop = JNIEnv.GetMethodID (class_ref, "Stop", "()V");
			if (GetType () == ThresholdType) {
				JNIEnv.CallVoidMethod (Handle, id_Stop);
				return;
			}
			JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Stop", "()V"));
		}

		static Delegate cb_Unregister_Landroid_os_Handler_I;
		static Delegate GetUnregister_Landroid_os_Handler_IHandler ()
		{
			if (cb_Unregister_Landroid_os_Handler_I == null)
				cb_Unregister_Landroid_os_Handler_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_Unregister_Landroid_os_Handler_I);
			return cb_Unregister_Landroid_os_Handler_I;
		}

		/// <summary>
		/// Same conversion as the Register callback: the Handler is wrapped without taking its
		/// reference, and p1 passes through.
		/// </summary>
		static void n_Unregister_Landroid_os_Handler_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			WifiRoamer __this = Java.Lang.Object.GetObject<WifiRoamer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Handler p0 = Java.Lang.Object.GetObject<Handler> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Unregister (p0, p1);
		}

		static IntPtr id_Unregister_Landroid_os_Handler_I;
		/// <summary>
		/// Same argument shape as Register, a Handler and an int, forwarded unchanged.
		/// </summary>
		[Register ("Unregister", "(Landroid/os/Handler;I)V", "GetUnregister_Landroid_os_Handler_IHandler")]
		public virtual void Unregister (Handler p0, int p1)
		{
			if (id_Unregister_Landroid_os_Handler_I == IntPtr.Zero)
				id_Unregister_Landroid_os_Handler_I = JNIEnv.GetMethodID (class_ref, "Unregister", "(Landroid/os/Handler;I)V");
			if (GetType () == ThresholdType) {
				JNIEnv.CallVoidMethod (Handle, id_Unregister_Landroid_os_Handler_I, new JValue (p0), new JValue (p1));
				return;
			}
			JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Unregister", "(Landroid/os/Handler;I)V"), new JValue (p0), new JValue (p1));
		}

		static IntPtr id_getBroadcast_Ljava_net_InetAddress_;
		/// <summary>
		/// Static Java method, so there is no subclass branch. The ID comes from GetStaticMethodID,
		/// and the call goes to class_ref directly.
		/// </summary>
		[Register ("getBroadcast", "(Ljava/net/InetAddress;)Ljava/net/InetAddress;", "")]
		public static InetAddress GetBroadcast (InetAddress p0)
		{
			if (id_getBroadcast_Ljava_net_InetAddress_ == IntPtr.Zero)
				id_getBroadcast_Ljava_net_InetAddress_ = JNIEnv.GetStaticMethodID (class_ref, "getBroadcast", "(Ljava/net/InetAddress;)Ljava/net/InetAddress;");
			// The returned InetAddress reference is wrapped, and its local reference is taken over
			// by the wrapper.
			return Java.Lang.Object.GetObject<InetAddress> (JNIEnv.CallStaticObjectMethod (class_ref, id_getBroadcast_Ljava_net_InetAddress_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Managed view of a nested Java Handler class. It has only the wrapping constructor, so C#
		/// code cannot create one with new, and it inherits the threshold values of Handler.
		/// </summary>
		[Register ("com/allavia/SDK/net/WifiRoamer$MessageHandler", DoNotGenerateAcw = true)]
		public class MessageHandler : Handler
		{
			protected MessageHandler (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
		}

		/// <summary>
		/// Nested BroadcastReceiver with its own class cache and threshold values, so its dispatch
		/// check compares against MessageReceiver rather than WifiRoamer.
		/// </summary>
		[Register ("com/allavia/SDK/net/WifiRoamer$MessageReceiver", DoNotGenerateAcw = true)]
		public class MessageReceiver : BroadcastReceiver
		{
			/// <summary>
			/// Class reference cache separate from the outer class, filled on the first read of
			/// this class_ref.
			/// </summary>
			internal static IntPtr java_class_handle;

			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/net/WifiRoamer$MessageReceiver", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override Type ThresholdType {
				get { return typeof (WifiRoamer.MessageReceiver); }
			}

			protected MessageReceiver (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			static Delegate cb_onReceive_Landroid_content_Context_Landroid_content_Intent_;
			static Delegate GetOnReceive_Landroid_content_Context_Landroid_content_Intent_Handler ()
			{
				if (cb_onReceive_Landroid_content_Context_Landroid_content_Intent_ == null)
					cb_onReceive_Landroid_content_Context_Landroid_content_Intent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnReceive_Landroid_content_Context_Landroid_content_Intent_);
				return cb_onReceive_Landroid_content_Context_Landroid_content_Intent_;
			}

			/// <summary>
			/// Called from Java when the receiver's Java onReceive is dispatched to a managed
			/// override. Context and Intent are wrapped without taking their references.
			/// </summary>
			static void n_OnReceive_Landroid_content_Context_Landroid_content_Intent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				WifiRoamer.MessageReceiver __this = Java.Lang.Object.GetObject<WifiRoamer.MessageReceiver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				Context p0 = Java.Lang.Object.GetObject<Context> (native_p0, JniHandleOwnership.DoNotTransfer);
				Intent p1 = Java.Lang.Object.GetObject<Intent> (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.OnReceive (p0, p1);
			}

			static IntPtr id_onReceive_Landroid_content_Context_Landroid_content_Intent_;
			[Register ("onReceive", "(Landroid/content/Context;Landroid/content/Intent;)V", "GetOnReceive_Landroid_content_Context_Landroid_content_Intent_Handler")]
			public override void OnReceive (Context p0, Intent p1)
			{
				if (id_onReceive_Landroid_content_Context_Landroid_content_Intent_ == IntPtr.Zero)
					id_onReceive_Landroid_content_Context_Landroid_content_Intent_ = JNIEnv.GetMethodID (class_ref, "onReceive", "(Landroid/content/Context;Landroid/content/Intent;)V");
				if (GetType () == ThresholdType) {
					JNIEnv.CallVoidMethod (Handle, id_onReceive_Landroid_content_Context_Landroid_content_Intent_, new JValue (p0), new JValue (p1));
					return;
				}
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onReceive", "(Landroid/content/Context;Landroid/content/Intent;)V"), new JValue (p0), new JValue (p1));
			}
		}

		/// <summary>
		/// Java enum of roamer states, exposed as three static properties. Each property reads a
		/// static field of the enum class by name.
		/// </summary>
		[Register ("com/allavia/SDK/net/WifiRoamer$ROAMER_STATE", DoNotGenerateAcw = true)]
		public sealed class ROAMER_STATE : Java.Lang.Enum
		{
			/// <summary>
			/// Field ID for CONNECT, resolved on the first access of Connect, whether by get or by
			/// set.
			/// </summary>
			static IntPtr CONNECT_jfieldId;
			[Register ("CONNECT")]
			public static WifiRoamer.ROAMER_STATE Connect {
				get {
					if (CONNECT_jfieldId == IntPtr.Zero)
						CONNECT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CONNECT", "Lcom/allavia/SDK/net/WifiRoamer$ROAMER_STATE;");
					// Each read fetches the field from Java and wraps the returned local reference
					// with TransferLocalRef.
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, CONNECT_jfieldId);
					return Java.Lang.Object.GetObject<WifiRoamer.ROAMER_STATE> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (CONNECT_jfieldId == IntPtr.Zero)
						CONNECT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CONNECT", "Lcom/allavia/SDK/net/WifiRoamer$ROAMER_STATE;");
					// Turns value into a local reference, writes it into the static field, then
					// frees that local reference; the field keeps its own reference to the object.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, CONNECT_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Field ID for NONE, resolved once and shared by the getter and setter of None.
			/// </summary>
			static IntPtr NONE_jfieldId;
			[Register ("NONE")]
			public static WifiRoamer.ROAMER_STATE None {
				get {
					if (NONE_jfieldId == IntPtr.Zero)
						NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lcom/allavia/SDK/net/WifiRoamer$ROAMER_STATE;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, NONE_jfieldId);
					return Java.Lang.Object.GetObject<WifiRoamer.ROAMER_STATE> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (NONE_jfieldId == IntPtr.Zero)
						NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lcom/allavia/SDK/net/WifiRoamer$ROAMER_STATE;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, NONE_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Field ID for NORMAL, resolved once and shared by the getter and setter of Normal.
			/// </summary>
			static IntPtr NORMAL_jfieldId;
			[Register ("NORMAL")]
			public static WifiRoamer.ROAMER_STATE Normal {
				get {
					if (NORMAL_jfieldId == IntPtr.Zero)
						NORMAL_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NORMAL", "Lcom/allavia/SDK/net/WifiRoamer$ROAMER_STATE;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, NORMAL_jfieldId);
					return Java.Lang.Object.GetObject<WifiRoamer.ROAMER_STATE> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (NORMAL_jfieldId == IntPtr.Zero)
						NORMAL_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NORMAL", "Lcom/allavia/SDK/net/WifiRoamer$ROAMER_STATE;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, NORMAL_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Declared after the properties, but static fields do not depend on source order, so
			/// class_ref works on first use from any property above.
			/// </summary>
			internal static IntPtr java_class_handle;

			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/net/WifiRoamer$ROAMER_STATE", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override Type ThresholdType {
				get { return typeof (WifiRoamer.ROAMER_STATE); }
			}

			/// <summary>
			/// Internal, so code outside this assembly cannot create a state. States come from the
			/// static properties, which wrap the Java constants.
			/// </summary>
			internal ROAMER_STATE (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
		}
	}
}
