/*
 * Binds a Java packet class and its nested types to C# over JNI, so managed code can read and
 * write Java fields, read protocol constants and call one Java method. Field properties and method
 * wrappers look up their JNI field or method ID on first use and cache it. Each nested class finds
 * its Java class through class_ref, which caches the class handle in java_class_handle. Calls to
 * jni_set_reserved run in both directions: the managed wrapper copies a byte array into a new Java
 * array, calls Java and copies the result back, while a Java-side call comes in through the
 * registered handler, which copies the Java array into managed memory, runs the virtual method and
 * copies it back. The public constructors that take a WifiComPacket create a new Java object and
 * adopt its reference, while the protected constructors wrap a reference that already exists.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']"
	public partial class WifiComPacket : global::Java.Lang.Object
	{

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cBitWise64']"
		public partial class CBitWise64 : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cBitWise64']/field[@name='value']"
			[Register ("value")]
			public long Value {
				// Resolves the JNI field ID only while the cached ID is still zero, so the lookup
				// happens once and every later read or write reuses it; "J" is the JNI signature
				// for a Java long, so the Java field must be declared long or the lookup fails.
				get {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "J");
					// Reads the value directly from the Java object behind Handle; no managed copy
					// is kept, so each read sees the field's current Java value.
					return JNIEnv.GetLongField (Handle, value_jfieldId);
				}
				// Shares the cached field ID with the getter, so whichever accessor runs first
				// pays for the lookup.
				set {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "J");
					// Writes through to the Java field at once; nothing is buffered on the managed
					// side.
					JNIEnv.SetField (Handle, value_jfieldId, value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cBitWise64']/field[@name='visible']"
			[Register ("visible")]
			public long Visible {
				// Works like Value but targets the Java field "visible", again typed long ("J"),
				// and caches its ID separately in visible_jfieldId.
				get {
					if (visible_jfieldId == IntPtr.Zero)
						visible_jfieldId = JNIEnv.GetFieldID (class_ref, "visible", "J");
					// Each read is a JNI call, so a value read in a loop is fetched from Java
					// every time.
					return JNIEnv.GetLongField (Handle, visible_jfieldId);
				}
				// The setter checks the cache as well, because it may run before the getter has
				// ever filled it.
				set {
					if (visible_jfieldId == IntPtr.Zero)
						visible_jfieldId = JNIEnv.GetFieldID (class_ref, "visible", "J");
					// Stores the 64-bit value straight into the Java object; the managed wrapper
					// holds no state of its own for it.
					JNIEnv.SetField (Handle, visible_jfieldId, value);
				}
			}

			/// <summary>
			/// Looks up the nested Java class by its binary name ('$' separates outer and inner
			/// class) and keeps the handle in java_class_handle, so repeated reads reuse it; every
			/// field and method ID lookup in this class goes through here.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cBitWise64", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType mark the binding's own level in the type hierarchy;
			/// Jni_set_reserved compares GetType() with ThresholdType to choose between a virtual
			/// and a nonvirtual Java call.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Returns exactly CBitWise64, so for a managed subclass GetType() differs from this
			/// value and the nonvirtual path is taken.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (CBitWise64); }
			}

			/// <summary>
			/// Used by the runtime to wrap an existing Java object; transfer says whether the
			/// wrapper takes over the reference (for example TransferLocalRef) or leaves it with
			/// the caller (DoNotTransfer).
			/// </summary>
			protected CBitWise64 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

#pragma warning disable 0169
			/// <summary>
			/// Returns the delegate that the runtime binds to Java's jni_set_reserved when a
			/// managed subclass overrides it; the delegate around n_Jni_set_reserved_arrayB is
			/// built once and reused. The handler name in the Register attribute on
			/// Jni_set_reserved is how the runtime finds this method.
			/// </summary>
			static Delegate GetJni_set_reserved_arrayBHandler ()
			{
				if (cb_jni_set_reserved_arrayB == null)
					cb_jni_set_reserved_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_reserved_arrayB);
				return cb_jni_set_reserved_arrayB;
			}

			/// <summary>
			/// Runs when Java calls jni_set_reserved on an object backed by a managed subclass. It
			/// finds the managed peer, copies the Java byte[] into a new managed array, runs the
			/// virtual override, then copies the bytes back so that changes made by the override
			/// reach the caller's Java array.
			/// </summary>
			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// DoNotTransfer is used because both references belong to the incoming JNI call
				// and must not be released by the wrapper.
				CBitWise64 __this = global::Java.Lang.Object.GetObject<CBitWise64> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The managed array is a copy, not a view, so writes by the override stay
				// invisible to Java until the CopyArray below.
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				// Dispatches virtually, so a managed override runs instead of the binding's own
				// JNI call.
				__this.Jni_set_reserved (p0);
				// Copy-back is skipped when p0 is null, so a null Java argument needs no write
				// back.
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Ties the method to the Java name jni_set_reserved, the JNI signature "([B)V" (one
			/// byte array in, void out) and the handler at GetJni_set_reserved_arrayBHandler; all
			/// three must match the Java declaration.
			/// </summary>
			[Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public virtual unsafe void Jni_set_reserved (byte[] p0)
			{
				// Caches the method ID on first call; later calls skip GetMethodID on the
				// exact-type path.
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
				// Creates a new Java byte[] holding a copy of p0 and returns a local reference to
				// it, which this method must release.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				// For an object whose type is exactly the binding type, a normal virtual call lets
				// a Java-side override run. For a managed subclass a nonvirtual call targets the
				// binding class's own Java method, because a virtual call would come back through
				// n_Jni_set_reserved_arrayB into the managed override and loop. The nonvirtual
				// branch looks up its method ID on every call instead of using the cache.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_reserved_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_reserved", "([B)V"), new JValue (native_p0));
				// Copies the Java array back into p0 so anything the Java method wrote is visible
				// to the caller, and only then frees the local reference; freeing it first would
				// leave nothing to copy from.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					// Releases the local reference from NewArray so repeated calls on one thread
					// do not fill the JNI local reference table.
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCAP_STATUS_ID']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cCAP_STATUS_ID", DoNotGenerateAcw=true)]
		public class CCAP_STATUS_ID : global::Java.Lang.Object {


			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCAP_STATUS_ID']/field[@name='CAPTURE_READY']"
			[Register ("CAPTURE_READY")]
			public const int CaptureReady = (int) 1;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCAP_STATUS_ID']/field[@name='CAPTURE_START']"
			[Register ("CAPTURE_START")]
			public const int CaptureStart = (int) 2;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCAP_STATUS_ID']/field[@name='CAPTURE_STOP']"
			[Register ("CAPTURE_STOP")]
			public const int CaptureStop = (int) 3;

			/// <summary>
			/// Holds the Java class handle for this nested class; it is static, so every instance
			/// shares it, and class_ref fills it on first use.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Same lookup pattern as the other class_ref properties, with this class's binary
			/// name; the constructor below relies on it for the exact-type path.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cCAP_STATUS_ID", ref java_class_handle);
				}
			}

			/// <summary>
			/// Points at this class's Java type, so the base class treats CCAP_STATUS_ID as the
			/// binding level.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Returns exactly CCAP_STATUS_ID; the constructor makes the same test directly with
			/// typeof.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (CCAP_STATUS_ID); }
			}

			/// <summary>
			/// Wraps an existing Java reference without creating a new Java object; the runtime
			/// uses it when a Java instance of this class reaches managed code.
			/// </summary>
			protected CCAP_STATUS_ID (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Caches the constructor method ID for
			/// "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", the single outer-instance
			/// argument a Java inner class constructor takes.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCAP_STATUS_ID']/constructor[@name='WifiComPacket.cCAP_STATUS_ID' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CCAP_STATUS_ID (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// If a Java handle is already attached, no second Java object is created.
				if (Handle != IntPtr.Zero)
					return;

				// A managed subclass must be created from its own Java type, so the constructor is
				// found by managed type instead of by the cached ID. The parameter type in the
				// signature comes from GetType().DeclaringType; for a subclass nested in a type
				// whose JNI name is a/b/X, the signature is "(La/b/X;)V".
				if (GetType () != typeof (CCAP_STATUS_ID)) {
					// StartCreateInstance allocates the Java object and returns a local reference;
					// TransferLocalRef lets SetHandle take that reference over as the wrapper's
					// own.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// FinishCreateInstance runs the Java constructor on the object already
					// allocated, after Handle is set, so a callback made during the Java
					// constructor can find this managed instance.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					// Returns early so the exact-type path below cannot create a second Java
					// object.
					return;
				}

				// Exact-type path: the cached ID is filled only on the first construction, and
				// later constructions reuse it.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				// Allocates the Java object from class_ref with the cached constructor ID, passing
				// __self as the outer WifiComPacket instance.
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)), JniHandleOwnership.TransferLocalRef);
				// Runs the constructor with the same ID and argument; if the two steps use
				// different IDs or arguments, construction would not match the allocated object.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cCMD_PARA_ID", DoNotGenerateAcw=true)]
		public class CCMD_PARA_ID : global::Java.Lang.Object {


			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='AAR_TYPE_ID']"
			[Register ("AAR_TYPE_ID")]
			public const int AarTypeId = (int) 1014;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='APP_ID_DEV_NAME']"
			[Register ("APP_ID_DEV_NAME")]
			public const int AppIdDevName = (int) 1011;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='APP_ID_TIME']"
			[Register ("APP_ID_TIME")]
			public const int AppIdTime = (int) 1000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='APP_STATUS_ID_GPS']"
			[Register ("APP_STATUS_ID_GPS")]
			public const int AppStatusIdGps = (int) 3;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='APP_STATUS_ID_MODE']"
			[Register ("APP_STATUS_ID_MODE")]
			public const int AppStatusIdMode = (int) 2;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='APP_STATUS_ID_SESSION']"
			[Register ("APP_STATUS_ID_SESSION")]
			public const int AppStatusIdSession = (int) 4;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='CAP_STATUS_ID']"
			[Register ("CAP_STATUS_ID")]
			public const int CapStatusId = (int) 1001;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='COMM_ID_SYN_ACK']"
			[Register ("COMM_ID_SYN_ACK")]
			public const int CommIdSynAck = (int) 1;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='DEL_FILES_ID']"
			[Register ("DEL_FILES_ID")]
			public const int DelFilesId = (int) 1003;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='DSC_STATUS_ID_BATTERY_STATUS']"
			[Register ("DSC_STATUS_ID_BATTERY_STATUS")]
			public const int DscStatusIdBatteryStatus = (int) 9;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='DSC_STATUS_ID_BATTERY_USAGE']"
			[Register ("DSC_STATUS_ID_BATTERY_USAGE")]
			public const int DscStatusIdBatteryUsage = (int) 8;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='DSC_STATUS_ID_CAPTURE_NUMBEROFSHOTS']"
			[Register ("DSC_STATUS_ID_CAPTURE_NUMBEROFSHOTS")]
			public const int DscStatusIdCaptureNumberofshots = (int) 11;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='DSC_STATUS_ID_EP_ORIENTATION']"
			[Register ("DSC_STATUS_ID_EP_ORIENTATION")]
			public const int DscStatusIdEpOrientation = (int) 14;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='DSC_STATUS_ID_FLASH_STATUS']"
			[Register ("DSC_STATUS_ID_FLASH_STATUS")]
			public const int DscStatusIdFlashStatus = (int) 12;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='DSC_STATUS_ID_G_SENSOR_ACC']"
			[Register ("DSC_STATUS_ID_G_SENSOR_ACC")]
			public const int DscStatusIdGSensorAcc = (int) 17;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='DSC_STATUS_ID_G_SENSOR_ANGLE']"
			[Register ("DSC_STATUS_ID_G_SENSOR_ANGLE")]
			public const int DscStatusIdGSensorAngle = (int) 18;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='DSC_STATUS_ID_LIVE_STATUS']"
			[Register ("DSC_STATUS_ID_LIVE_STATUS")]
			public const int DscStatusIdLiveStatus = (int) 15;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='DSC_STATUS_ID_NETWORK_STATUS']"
			[Register ("DSC_STATUS_ID_NETWORK_STATUS")]
			public const int DscStatusIdNetworkStatus = (int) 7;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='DSC_STATUS_ID_OPERAT_MODE']"
			[Register ("DSC_STATUS_ID_OPERAT_MODE")]
			public const int DscStatusIdOperatMode = (int) 6;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='DSC_STATUS_ID_PROTOCOL_VER']"
			[Register ("DSC_STATUS_ID_PROTOCOL_VER")]
			public const int DscStatusIdProtocolVer = (int) 5;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='DSC_STATUS_ID_REMAINING_RECORD_TIME']"
			[Register ("DSC_STATUS_ID_REMAINING_RECORD_TIME")]
			public const int DscStatusIdRemainingRecordTime = (int) 10;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='DSC_STATUS_ID_STORAGE_TYPE']"
			[Register ("DSC_STATUS_ID_STORAGE_TYPE")]
			public const int DscStatusIdStorageType = (int) 13;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='DSC_STATUS_ID_TOTAL_RECORD_TIME']"
			[Register ("DSC_STATUS_ID_TOTAL_RECORD_TIME")]
			public const int DscStatusIdTotalRecordTime = (int) 16;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='LIVESTREAM_RESOLUTION_ID']"
			[Register ("LIVESTREAM_RESOLUTION_ID")]
			public const int LivestreamResolutionId = (int) 1005;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='LIVESTREAM_TYPE_ID']"
			[Register ("LIVESTREAM_TYPE_ID")]
			public const int LivestreamTypeId = (int) 1004;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='PASSWD_TYPE_ID']"
			[Register ("PASSWD_TYPE_ID")]
			public const int PasswdTypeId = (int) 1013;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='REC_STATUS_ID']"
			[Register ("REC_STATUS_ID")]
			public const int RecStatusId = (int) 1002;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='REGEN_FILES_ID']"
			[Register ("REGEN_FILES_ID")]
			public const int RegenFilesId = (int) 1010;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='REGEN_TYPE_ID']"
			[Register ("REGEN_TYPE_ID")]
			public const int RegenTypeId = (int) 1009;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='SET_FOCUS_X_ID']"
			[Register ("SET_FOCUS_X_ID")]
			public const int SetFocusXId = (int) 1006;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='SET_FOCUS_Y_ID']"
			[Register ("SET_FOCUS_Y_ID")]
			public const int SetFocusYId = (int) 1007;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='SET_LENS_ID']"
			[Register ("SET_LENS_ID")]
			public const int SetLensId = (int) 1008;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/field[@name='SSID_TYPE_ID']"
			[Register ("SSID_TYPE_ID")]
			public const int SsidTypeId = (int) 1012;

			/// <summary>
			/// Class handle cache for CCMD_PARA_ID, separate from the other nested classes' caches
			/// and filled on the first class_ref read.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Resolves this class's Java type by its binary name; the constructor's exact-type
			/// path and ThresholdClass both read it.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cCMD_PARA_ID", ref java_class_handle);
				}
			}

			/// <summary>
			/// Makes CCMD_PARA_ID's Java class the binding level for the base object.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Returns exactly CCMD_PARA_ID, so any managed subclass counts as a different type.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (CCMD_PARA_ID); }
			}

			/// <summary>
			/// Wraps a reference the runtime already holds; no Java constructor runs on this path.
			/// </summary>
			protected CCMD_PARA_ID (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Caches the constructor ID with the same signature as in CCAP_STATUS_ID, but per
			/// class, since method IDs belong to one Java class.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCMD_PARA_ID']/constructor[@name='WifiComPacket.cCMD_PARA_ID' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CCMD_PARA_ID (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// An already attached handle ends construction here without allocating anything.
				if (Handle != IntPtr.Zero)
					return;

				// Subclass path: the constructor signature is built from the declaring type's JNI
				// name and the Java object is created from the subclass's own Java type.
				if (GetType () != typeof (CCMD_PARA_ID)) {
					// The local reference returned by StartCreateInstance becomes the wrapper's
					// handle through TransferLocalRef.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// Runs the Java constructor on the allocated object only after the handle is
					// in place.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					// Skips the exact-type path so the object is not created twice.
					return;
				}

				// Looks up and caches the "<init>" method ID once for every later construction of
				// exactly this type.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				// Allocates the Java object from class_ref and passes __self as the outer
				// instance.
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)), JniHandleOwnership.TransferLocalRef);
				// Completes construction by running the constructor found above on that object.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cCOMM_SYN_ACK", DoNotGenerateAcw=true)]
		public class CCOMM_SYN_ACK : global::Java.Lang.Object {


			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_ACTION']"
			[Register ("ACK_ACTION")]
			public const int AckAction = (int) -2147479547;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_BATTERY_END_LEVEL']"
			[Register ("ACK_BATTERY_END_LEVEL")]
			public const int AckBatteryEndLevel = (int) -2147459067;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_BUSY']"
			[Register ("ACK_BUSY")]
			public const int AckBusy = (int) -2147479549;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_CAP_BUSY']"
			[Register ("ACK_CAP_BUSY")]
			public const int AckCapBusy = (int) -2147471358;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_CAP_DISKFULL']"
			[Register ("ACK_CAP_DISKFULL")]
			public const int AckCapDiskfull = (int) -2147471357;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_CAP_FAIL']"
			[Register ("ACK_CAP_FAIL")]
			public const int AckCapFail = (int) -2147471354;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_CAP_FINAL']"
			[Register ("ACK_CAP_FINAL")]
			public const int AckCapFinal = (int) -2147471355;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_CAP_LENS_ERROR']"
			[Register ("ACK_CAP_LENS_ERROR")]
			public const int AckCapLensError = (int) -2147471356;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_CAP_READY']"
			[Register ("ACK_CAP_READY")]
			public const int AckCapReady = (int) -2147471359;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_DISK_FULL']"
			[Register ("ACK_DISK_FULL")]
			public const int AckDiskFull = (int) -2147459070;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_DISK_PROTECT']"
			[Register ("ACK_DISK_PROTECT")]
			public const int AckDiskProtect = (int) -2147459071;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_FAIL']"
			[Register ("ACK_FAIL")]
			public const int AckFail = (int) -2147479548;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_FLASH_NOT_READY']"
			[Register ("ACK_FLASH_NOT_READY")]
			public const int AckFlashNotReady = (int) -2147459066;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_LENS_BUSY']"
			[Register ("ACK_LENS_BUSY")]
			public const int AckLensBusy = (int) -2147463166;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_LENS_ERROR']"
			[Register ("ACK_LENS_ERROR")]
			public const int AckLensError = (int) -2147463161;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_LENS_FAIL']"
			[Register ("ACK_LENS_FAIL")]
			public const int AckLensFail = (int) -2147463165;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_LENS_OK']"
			[Register ("ACK_LENS_OK")]
			public const int AckLensOk = (int) -2147463167;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_LENS_PARKING']"
			[Register ("ACK_LENS_PARKING")]
			public const int AckLensParking = (int) -2147463164;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_LENS_REINSTALL']"
			[Register ("ACK_LENS_REINSTALL")]
			public const int AckLensReinstall = (int) -2147463162;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_LENS_UNSUPPORT']"
			[Register ("ACK_LENS_UNSUPPORT")]
			public const int AckLensUnsupport = (int) -2147463163;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_MAX']"
			[Register ("ACK_MAX")]
			public const int AckMax = (int) -1895825407;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_MAX_FOLDER']"
			[Register ("ACK_MAX_FOLDER")]
			public const int AckMaxFolder = (int) -2147459068;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_NAND_FULL']"
			[Register ("ACK_NAND_FULL")]
			public const int AckNandFull = (int) -2147459069;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_NOT_SUPORT']"
			[Register ("ACK_NOT_SUPORT")]
			public const int AckNotSuport = (int) -2147479546;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_REC_BUSY']"
			[Register ("ACK_REC_BUSY")]
			public const int AckRecBusy = (int) -2147467262;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_REC_DISKFULL']"
			[Register ("ACK_REC_DISKFULL")]
			public const int AckRecDiskfull = (int) -2147467261;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_REC_FAIL']"
			[Register ("ACK_REC_FAIL")]
			public const int AckRecFail = (int) -2147467258;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_REC_FINAL']"
			[Register ("ACK_REC_FINAL")]
			public const int AckRecFinal = (int) -2147467259;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_REC_LENS_ERROR']"
			[Register ("ACK_REC_LENS_ERROR")]
			public const int AckRecLensError = (int) -2147467260;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_REC_READY']"
			[Register ("ACK_REC_READY")]
			public const int AckRecReady = (int) -2147467263;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_RESPONSE']"
			[Register ("ACK_RESPONSE")]
			public const int AckResponse = (int) -2147479551;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_SESSION_FAIL']"
			[Register ("ACK_SESSION_FAIL")]
			public const int AckSessionFail = (int) -2147475454;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_SESSION_OK']"
			[Register ("ACK_SESSION_OK")]
			public const int AckSessionOk = (int) -2147475455;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='ACK_SUCCESS']"
			[Register ("ACK_SUCCESS")]
			public const int AckSuccess = (int) -2147479550;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='SYN_HEARTBEAT']"
			[Register ("SYN_HEARTBEAT")]
			public const int SynHeartbeat = (int) -2147483646;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='SYN_NOTIFY']"
			[Register ("SYN_NOTIFY")]
			public const int SynNotify = (int) -2147483645;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/field[@name='SYN_REQUEST']"
			[Register ("SYN_REQUEST")]
			public const int SynRequest = (int) -2147483647;

			/// <summary>
			/// Class handle cache for CCOMM_SYN_ACK, filled by class_ref and shared by all its
			/// instances.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Same lookup pattern, with the binary name of cCOMM_SYN_ACK; a wrong name here would
			/// make every ID lookup in this class fail.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cCOMM_SYN_ACK", ref java_class_handle);
				}
			}

			/// <summary>
			/// Gives the base object this class's Java type as the binding level.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Returns exactly CCOMM_SYN_ACK for the subclass test in the constructor's logic.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (CCOMM_SYN_ACK); }
			}

			/// <summary>
			/// Wraps an existing Java reference; ownership of it follows the transfer argument.
			/// </summary>
			protected CCOMM_SYN_ACK (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Per-class cache for the constructor ID that takes the outer WifiComPacket.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCOMM_SYN_ACK']/constructor[@name='WifiComPacket.cCOMM_SYN_ACK' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CCOMM_SYN_ACK (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// An attached handle means the Java object exists already, so the constructor
				// stops.
				if (Handle != IntPtr.Zero)
					return;

				// Managed subclasses are created from their own Java type, with a signature built
				// from the declaring type's JNI name rather than the cached ID.
				if (GetType () != typeof (CCOMM_SYN_ACK)) {
					// SetHandle takes over the local reference from StartCreateInstance as the
					// wrapper's handle.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// Runs the Java constructor with the same signature string used to allocate.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					// Returns so the exact-type path cannot run as well.
					return;
				}

				// Fills the constructor ID cache the first time an object of exactly this type is
				// built.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				// Allocates the Java object with __self as the outer instance and adopts its
				// reference.
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)), JniHandleOwnership.TransferLocalRef);
				// Runs the constructor on the allocated object, completing the two-step creation.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCapStatus']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cCapStatus", DoNotGenerateAcw=true)]
		public class CCapStatus : global::Java.Lang.Object {

			/// <summary>
			/// Cached JNI ID for the Java field reserved, shared by the getter and setter below and
			/// filled on first use.
			/// </summary>
			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCapStatus']/field[@name='reserved']"
			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				// "[B" is the JNI signature for byte[]. GetObjectField returns a local reference
				// that FromJniHandle takes over (TransferLocalRef), and the JavaArray<byte> it
				// returns is backed by the Java array.
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				// The setter resolves the same field ID if the getter has not run yet.
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Converts the managed list into a Java byte array and returns a local
					// reference to it.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					// Stores the array in the Java field; the field then holds the array on its
					// own, so the local reference is no longer needed.
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					// Frees the local reference at once so repeated sets do not pile up
					// references.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Cached JNI ID for the Java int field status, filled on first access.
			/// </summary>
			static IntPtr status_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cCapStatus']/field[@name='status']"
			[Register ("status")]
			public int Status {
				// "I" is the JNI signature for a Java int; the lookup runs only while the cache is
				// zero.
				get {
					if (status_jfieldId == IntPtr.Zero)
						status_jfieldId = JNIEnv.GetFieldID (class_ref, "status", "I");
					// Reads the current int directly from the Java object; nothing is cached on
					// the managed side.
					return JNIEnv.GetIntField (Handle, status_jfieldId);
				}
				// Shares status_jfieldId with the getter, so one lookup serves both.
				set {
					if (status_jfieldId == IntPtr.Zero)
						status_jfieldId = JNIEnv.GetFieldID (class_ref, "status", "I");
					// Writes the int straight into the Java field.
					JNIEnv.SetField (Handle, status_jfieldId, value);
				}
			}

			/// <summary>
			/// Class handle cache for CCapStatus, filled on the first class_ref read.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Resolves cCapStatus by its binary name; both field IDs and the jni_set_reserved
			/// method ID are looked up against it.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cCapStatus", ref java_class_handle);
				}
			}

			/// <summary>
			/// Marks CCapStatus's Java class as the binding level; the nonvirtual call in
			/// Jni_set_reserved targets it.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Returns exactly CCapStatus, so Jni_set_reserved can tell a managed subclass from the
			/// binding type itself.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (CCapStatus); }
			}

			/// <summary>
			/// Wraps an existing Java reference; no Java object is created here.
			/// </summary>
			protected CCapStatus (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Holds the handler delegate once it is built, so every registration reuses one
			/// instance.
			/// </summary>
			static Delegate cb_jni_set_reserved_arrayB;
#pragma warning disable 0169
			/// <summary>
			/// Builds the delegate around n_Jni_set_reserved_arrayB on first request; the Register
			/// attribute on Jni_set_reserved names this method as the connector.
			/// </summary>
			static Delegate GetJni_set_reserved_arrayBHandler ()
			{
				if (cb_jni_set_reserved_arrayB == null)
					cb_jni_set_reserved_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_reserved_arrayB);
				return cb_jni_set_reserved_arrayB;
			}

			/// <summary>
			/// Called from Java when a managed subclass overrides jni_set_reserved: finds the
			/// managed peer, copies the Java array into a managed byte[], runs the override and
			/// copies the result back.
			/// </summary>
			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// DoNotTransfer leaves the incoming references with the JNI call frame that owns
				// them.
				CCapStatus __this = global::Java.Lang.Object.GetObject<CCapStatus> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Creates a managed copy, so the override's writes reach Java only through the
				// CopyArray below.
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				// Virtual dispatch runs the managed override.
				__this.Jni_set_reserved (p0);
				// With a null array there is nothing to copy back, so the write back is skipped.
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached method ID for jni_set_reserved, used only when the object's type is exactly
			/// CCapStatus.
			/// </summary>
			static IntPtr id_jni_set_reserved_arrayB;
			/// <summary>
			/// The name, the "([B)V" signature and the handler name must match the Java method and
			/// GetJni_set_reserved_arrayBHandler for calls in both directions to work.
			/// </summary>
			[Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public virtual unsafe void Jni_set_reserved (byte[] p0)
			{
				// Looks up the method ID on the first call and reuses it afterwards.
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
				// Copies p0 into a new Java byte array held by a local reference that this method
				// frees below.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				// A virtual call for the exact binding type lets a Java override run; for a
				// managed subclass the nonvirtual call reaches the Java implementation instead of
				// coming back into the managed override.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_reserved_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_reserved", "([B)V"), new JValue (native_p0));
				// Copies the Java array's contents back into p0, so changes made by the Java
				// method show up in the caller's array, and only after that frees the local
				// reference.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					// Releasing the local reference after the copy keeps repeated calls from
					// filling the JNI local reference table.
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		
		}
	}
}
