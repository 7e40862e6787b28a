/*
 * Wraps five Java inner classes nested in WifiComPacket so managed code can create them, call
 * their array-setting methods and read or write fields over JNI. Each wrapper finds its Java class
 * by name on first use and caches the class reference, and each method or field ID is looked up
 * once and then kept in a static field. Four of the classes have a public constructor that takes
 * an existing WifiComPacket, which the Java side needs as the enclosing instance; CRecStatus can
 * only wrap a Java object that already exists. Array methods copy the managed array into a new
 * Java array, call Java, then copy the contents back. The static n_ callbacks do the reverse when
 * Java calls a method that a managed subclass overrides.
 */
using Android.Runtime;
using System;
using System.Collections.Generic;
using Java.Lang;
using Java.Util;


namespace Com.Allavia.SDK.Aofcameralib
{
	public partial class WifiComPacket : global::Java.Lang.Object
	{
		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cPower_Saving_Time", DoNotGenerateAcw=true)]
		public class CPower_Saving_Time : global::Java.Lang.Object {
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']/field[@name='MAX_POWER_SAVING_TIME_ITEM_NUM']"
			[Register ("MAX_POWER_SAVING_TIME_ITEM_NUM")]
			public const int MaxPowerSavingTimeItemNum = (int) 10;

			/// <summary>
			/// Holds the class reference once class_ref has found it; `new` hides the base class's
			/// field so this wrapper keeps its own cache.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// FindClass looks the nested class up by its JNI name, where $ separates the inner
			/// class from WifiComPacket, only while java_class_handle is still zero, and otherwise
			/// returns the cached value.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cPower_Saving_Time", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType tell the base Java.Lang.Object which Java class and
			/// managed type this binding stands for; the methods below compare GetType() with
			/// ThresholdType to choose between a virtual and a nonvirtual Java call.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CPower_Saving_Time); }
			}

			/// <summary>
			/// Used by the runtime to wrap a Java object that already exists; transfer says whether
			/// this wrapper takes over the given reference or leaves it with the caller.
			/// </summary>
			protected CPower_Saving_Time (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Caches for the Java-to-managed callback delegate, the jni_set_items method ID and
			/// the constructor ID; each starts null or zero and is filled on first use.
			/// </summary>
			static Delegate cb_jni_set_items_arrayI;
			static IntPtr id_jni_set_items_arrayI;
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']/constructor[@name='WifiComPacket.cPower_Saving_Time' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CPower_Saving_Time (WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle is already set when the runtime built this peer for an existing Java
				// object, and in that case no second Java instance is made.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// A Java inner class constructor takes its enclosing instance as the first
					// argument, which is why the single argument slot holds __self.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (__self);
					// For a managed subclass, the Java instance is created from the subclass's own
					// type, and the signature is built from the JNI name of its declaring type,
					// giving the form "(L" + name + ";)V".
					if (GetType () != typeof (CPower_Saving_Time)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", __args),
								JniHandleOwnership.TransferLocalRef);
						// StartCreateInstance allocates the object and SetHandle takes over its
						// local reference before FinishCreateInstance runs the constructor, so the
						// handle is attached to this wrapper first.
						JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", __args);
						return;
					}

					// For the exact type, the constructor ID is looked up against class_ref once
					// and reused for later instances.
					if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
						id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args);
				} finally {
				}
			}

			/// <summary>
			/// Named in the Register attribute on Jni_set_items so the runtime can route Java calls
			/// to n_Jni_set_items_arrayI; the delegate is built once and held in a static field for
			/// as long as Java may call it.
			/// </summary>
			private static Delegate GetJni_set_items_arrayIHandler ()
			{
				if (cb_jni_set_items_arrayI == null)
					cb_jni_set_items_arrayI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_items_arrayI);
				return cb_jni_set_items_arrayI;
			}

			/// <summary>
			/// Runs when Java invokes jni_set_items on an object whose override is managed. It
			/// finds the managed peer without taking over the reference, copies the Java int array
			/// into a managed one and calls the virtual method.
			/// </summary>
			static void n_Jni_set_items_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				CPower_Saving_Time __this = global::Java.Lang.Object.GetObject<CPower_Saving_Time> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
				__this.Jni_set_items (p0);
				// Writes any changes the managed override made back into the Java array, so the
				// Java caller sees them.
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}

			// Java method name="jni_set_items" and signature="([I)V"
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']/method[@name='jni_set_items' and count(parameter)=1 and parameter[1][@type='int[]']]"
			[Register ("jni_set_items", "([I)V", "GetJni_set_items_arrayIHandler")]
			public unsafe virtual void Jni_set_items (int[] p0)
			{
				// The method ID is resolved against this class once and cached; the subclass
				// branch below looks it up again on every call.
				if (id_jni_set_items_arrayI == IntPtr.Zero)
					id_jni_set_items_arrayI = JNIEnv.GetMethodID (class_ref, "jni_set_items", "([I)V");
				// The managed array is copied into a new Java array, so any writes Java makes land
				// there and not in p0 until the copy back below.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				// When this object is exactly CPower_Saving_Time, a normal virtual call is made.
				// For a managed subclass, a nonvirtual call to this class's Java method keeps Java
				// from dispatching back into the managed override, which would call this method
				// again.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_items_arrayI, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_items", "([I)V"), new JValue (native_p0));
				// Copies what Java wrote back into p0: if Java sets element 0 to 5, p0[0] reads 5
				// afterwards. The local array reference is then deleted.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Same caching and copy-in, copy-back pattern as jni_set_items, for jni_set_reserved
			/// with a byte array.
			/// </summary>
			static Delegate cb_jni_set_reserved_arrayB;
			static IntPtr id_jni_set_reserved_arrayB;
			private static Delegate GetJni_set_reserved_arrayBHandler ()
			{
				if (cb_jni_set_reserved_arrayB == null)
					cb_jni_set_reserved_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_reserved_arrayB);
				return cb_jni_set_reserved_arrayB;
			}

			/// <summary>
			/// Java-to-managed entry for jni_set_reserved: converts the Java byte array, calls the
			/// override and copies the managed bytes back into the Java array.
			/// </summary>
			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				CPower_Saving_Time __this = global::Java.Lang.Object.GetObject<CPower_Saving_Time> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_reserved (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}

			// Java method name="jni_set_reserved" and signature="([B)V"
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']/method[@name='jni_set_reserved' and count(parameter)=1 and parameter[1][@type='byte[]']]"
			[Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public unsafe virtual void Jni_set_reserved (byte[] p0)
			{
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
				// Bytes are copied as they are, with no length check on this side, and the call
				// follows the same virtual or nonvirtual choice as Jni_set_items.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_reserved_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_reserved", "([B)V"), new JValue (native_p0));
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cPrivate_profile", DoNotGenerateAcw=true)]
		public class CPrivate_profile : global::Java.Lang.Object {
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']/field[@name='MAX_WIFI_PASSWORD_LENGTH']"
			[Register ("MAX_WIFI_PASSWORD_LENGTH")]
			public const int MaxWifiPasswordLength = (int) 64;
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']/field[@name='MAX_WIFI_SSID_LENGTH']"
			[Register ("MAX_WIFI_SSID_LENGTH")]
			public const int MaxWifiSsidLength = (int) 32;

			/// <summary>
			/// The constants above are copies of the Java fields; because C# const values are built
			/// into the code that uses them, a change on the Java side is not seen until callers
			/// are rebuilt.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cPrivate_profile", ref java_class_handle);
				}
			}

			/// <summary>
			/// Points the base class at cPrivate_profile, so the nonvirtual calls below target this
			/// class's Java methods.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CPrivate_profile); }
			}

			protected CPrivate_profile (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Delegate and method ID caches for jni_set_passwd, plus this class's own constructor
			/// ID, which is kept apart from the same-named field in the other wrappers.
			/// </summary>
			static Delegate cb_jni_set_passwd_arrayB;
			static IntPtr id_jni_set_passwd_arrayB;
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']/constructor[@name='WifiComPacket.cPrivate_profile' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CPrivate_profile (WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Constructor logic matches CPower_Saving_Time: skip creation when a handle is
				// already set, otherwise build the Java object with __self as the enclosing
				// instance.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (__self);
					if (GetType () != typeof (CPrivate_profile)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", __args),
								JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", __args);
						return;
					}

					if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
						id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args);
				} finally {
				}
			}

			/// <summary>
			/// Connector for jni_set_passwd, named in its Register attribute; it creates the
			/// wrapped delegate on the first request only.
			/// </summary>
			private static Delegate GetJni_set_passwd_arrayBHandler ()
			{
				if (cb_jni_set_passwd_arrayB == null)
					cb_jni_set_passwd_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_passwd_arrayB);
				return cb_jni_set_passwd_arrayB;
			}

			/// <summary>
			/// Lets a managed override of Jni_set_passwd serve Java callers; bytes changed by the
			/// override are copied back into the caller's array.
			/// </summary>
			static void n_Jni_set_passwd_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				CPrivate_profile __this = global::Java.Lang.Object.GetObject<CPrivate_profile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_passwd (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}

			// Java method name="jni_set_passwd" and signature="([B)V"
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']/method[@name='jni_set_passwd' and count(parameter)=1 and parameter[1][@type='byte[]']]"
			[Register ("jni_set_passwd", "([B)V", "GetJni_set_passwd_arrayBHandler")]
			public unsafe virtual void Jni_set_passwd (byte[] p0)
			{
				if (id_jni_set_passwd_arrayB == IntPtr.Zero)
					id_jni_set_passwd_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_passwd", "([B)V");
				// p0 is passed through with no comparison against MaxWifiPasswordLength on this
				// side.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_passwd_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_passwd", "([B)V"), new JValue (native_p0));
				// Copy-back and freeing of the local reference happen only when p0 is not null.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			static Delegate cb_jni_set_ssid_arrayB;
			static IntPtr id_jni_set_ssid_arrayB;
			/// <summary>
			/// Connector for jni_set_ssid, built the same way as the password handler.
			/// </summary>
			private static Delegate GetJni_set_ssid_arrayBHandler ()
			{
				if (cb_jni_set_ssid_arrayB == null)
					cb_jni_set_ssid_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_ssid_arrayB);
				return cb_jni_set_ssid_arrayB;
			}

			static void n_Jni_set_ssid_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				CPrivate_profile __this = global::Java.Lang.Object.GetObject<CPrivate_profile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_ssid (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}

			// Java method name="jni_set_ssid" and signature="([B)V"
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']/method[@name='jni_set_ssid' and count(parameter)=1 and parameter[1][@type='byte[]']]"
			[Register ("jni_set_ssid", "([B)V", "GetJni_set_ssid_arrayBHandler")]
			public unsafe virtual void Jni_set_ssid (byte[] p0)
			{
				if (id_jni_set_ssid_arrayB == IntPtr.Zero)
					id_jni_set_ssid_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_ssid", "([B)V");
				// Same as Jni_set_passwd, with jni_set_ssid as the Java target; there is no check
				// against MaxWifiSsidLength here either.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_ssid_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_ssid", "([B)V"), new JValue (native_p0));
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cREQ_RPLY", DoNotGenerateAcw=true)]
		public class CREQ_RPLY : global::Java.Lang.Object {
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']/field[@name='SYN_HEARTBEAT']"
			[Register ("SYN_HEARTBEAT")]
			public const int SynHeartbeat = (int) -2147483646;
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']/field[@name='SYN_REQUEST']"
			[Register ("SYN_REQUEST")]
			public const int SynRequest = (int) -2147483647;

			/// <summary>
			/// This wrapper has no methods, only class lookup, the constructor and the two
			/// constants above, which are compile-time copies of the Java fields.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cREQ_RPLY", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CREQ_RPLY); }
			}

			protected CREQ_RPLY (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Constructor ID cache local to CREQ_RPLY, filled the first time the exact type is
			/// constructed.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']/constructor[@name='WifiComPacket.cREQ_RPLY' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CREQ_RPLY (WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Construction follows the same handle check, enclosing-instance argument and
				// two-step create as the other wrappers.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (__self);
					if (GetType () != typeof (CREQ_RPLY)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", __args),
								JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", __args);
						return;
					}

					if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
						id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args);
				} finally {
				}
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cRecStatus", DoNotGenerateAcw=true)]
		public class CRecStatus : global::Java.Lang.Object {
			/// <summary>
			/// Field IDs for reserved and status are looked up against class_ref on the first get
			/// or set and cached, so either accessor may be used first.
			/// </summary>
			static IntPtr reserved_jfieldId;
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']/field[@name='reserved']"
			[Register ("reserved")]
			public IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// GetObjectField returns a new local reference, and FromJniHandle takes it
					// over (TransferLocalRef), so the getter frees nothing itself and wraps the
					// array the field holds at that moment.
					return JavaArray<byte>.FromJniHandle(JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// The setter turns value into a local Java array reference and stores it in
					// the field. It then deletes the local reference, since the field now holds
					// its own reference to the array.
					IntPtr native_value = JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			static IntPtr status_jfieldId;
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']/field[@name='status']"
			[Register ("status")]
			public int Status {
				get {
					if (status_jfieldId == IntPtr.Zero)
						status_jfieldId = JNIEnv.GetFieldID (class_ref, "status", "I");
					// The int field is read straight from the Java object with no conversion; the
					// setter writes value back the same way.
					return JNIEnv.GetIntField (Handle, status_jfieldId);
				}
				set {
					if (status_jfieldId == IntPtr.Zero)
						status_jfieldId = JNIEnv.GetFieldID (class_ref, "status", "I");
					JNIEnv.SetField (Handle, status_jfieldId, value);
				}
			}

			/// <summary>
			/// CRecStatus has no public constructor, so an instance only comes from the handle
			/// constructor wrapping a Java object that already exists.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cRecStatus", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CRecStatus); }
			}

			protected CRecStatus (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Callback and method ID caches for this class's jni_set_reserved, kept separate from
			/// the same-named fields in CPower_Saving_Time.
			/// </summary>
			static Delegate cb_jni_set_reserved_arrayB;
			static IntPtr id_jni_set_reserved_arrayB;
			private static Delegate GetJni_set_reserved_arrayBHandler ()
			{
				if (cb_jni_set_reserved_arrayB == null)
					cb_jni_set_reserved_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_reserved_arrayB);
				return cb_jni_set_reserved_arrayB;
			}

			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// Finds the managed peer for the calling Java object, then converts, dispatches
				// and copies back as in the other n_ callbacks.
				CRecStatus __this = global::Java.Lang.Object.GetObject<CRecStatus> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_reserved (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}

			// Java method name="jni_set_reserved" and signature="([B)V"
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']/method[@name='jni_set_reserved' and count(parameter)=1 and parameter[1][@type='byte[]']]"
			[Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public unsafe virtual void Jni_set_reserved (byte[] p0)
			{
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
				// The array passed here goes to the Java method; the Reserved property above reads
				// and writes the Java field directly instead.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_reserved_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_reserved", "([B)V"), new JValue (native_p0));
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cRegen_thmscn", DoNotGenerateAcw=true)]
		public class CRegen_thmscn : global::Java.Lang.Object {

			/// <summary>
			/// Like CREQ_RPLY, this wrapper exposes only class lookup and the constructor that
			/// takes the enclosing WifiComPacket.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cRegen_thmscn", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CRegen_thmscn); }
			}

			protected CRegen_thmscn (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']/constructor[@name='WifiComPacket.cRegen_thmscn' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CRegen_thmscn (WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early when the runtime has already attached a Java object, so an
				// existing peer is never replaced.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (__self);
					if (GetType () != typeof (CRegen_thmscn)) {
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", __args),
								JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", __args);
						return;
					}

					// Looks up the cRegen_thmscn constructor taking a WifiComPacket once; later
					// constructions of the exact type reuse the cached ID.
					if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
						id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args);
				} finally {
				}
			}

		}

	}

}
