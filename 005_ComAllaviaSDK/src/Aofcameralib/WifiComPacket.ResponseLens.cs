/*
 * Provides managed wrappers for nested Java classes of WifiComPacket over JNI. Most of them only
 * hold tables of protocol constants: response message strings, shutter codes, lens command codes
 * and result codes. CSetLens also reads and writes the Java object's reserved byte array and
 * status int. Each wrapper looks up its Java class handle through class_ref on first use and keeps
 * it. Its constructors and accessors look up and keep constructor, field and method IDs the first
 * time they are needed. Java calls into a managed override of jni_set_reserved arrive through a
 * cached callback delegate.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Allavia.SDK.Aofcameralib {
	public partial class WifiComPacket {

		/// <summary>
		/// Binds the Java inner class WifiComPacket$cResponse. DoNotGenerateAcw means no Java
		/// callable wrapper is produced for this type, so it only wraps the existing Java class. It
		/// holds 15 string constants, and no two share a value.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cResponse", DoNotGenerateAcw=true)]
		public class CResponse : global::Java.Lang.Object {
			/// <summary>
			/// Register maps each constant to the Java field of the same name. The C# value is a
			/// const, so it is copied into every assembly that uses it, and changing it here
			/// requires rebuilding those assemblies.
			/// </summary>
			[global::Android.Runtime.Register ("DV_CAP_RSLT")]
			public const string DvCapRslt = "dv cap rslt";

			[global::Android.Runtime.Register ("DV_CHANGEMODE_RSLT")]
			public const string DvChangemodeRslt = "dv changeMode rslt";

			[global::Android.Runtime.Register ("DV_DATE_RSLT")]
			public const string DvDateRslt = "dv date rslt";

			[global::Android.Runtime.Register ("DV_GPS_RSLT")]
			public const string DvGpsRslt = "dv GPS rslt";

			[global::Android.Runtime.Register ("DV_HEARTBEAT")]
			public const string DvHeartbeat = "dv heartBeat";

			[global::Android.Runtime.Register ("DV_HEARTBEAT_RSLT")]
			public const string DvHeartbeatRslt = "dv heartBeat rslt";

			[global::Android.Runtime.Register ("DV_QUERY_RSLT")]
			public const string DvQueryRslt = "dv query rslt";

			/// <summary>
			/// The name and the text differ here: the value is "dv ack", so match on the value, not
			/// on the name.
			/// </summary>
			[global::Android.Runtime.Register ("DV_RESPONSE")]
			public const string DvResponse = "dv ack";

			[global::Android.Runtime.Register ("DV_SETCAPBURST_RSLT")]
			public const string DvSetcapburstRslt = "dv capBurst rslt";

			[global::Android.Runtime.Register ("DV_SETCAPFOV_RSLT")]
			public const string DvSetcapfovRslt = "dv capFOV rslt";

			[global::Android.Runtime.Register ("DV_SETCAPSIZE_RSLT")]
			public const string DvSetcapsizeRslt = "dv capSize rslt";

			[global::Android.Runtime.Register ("DV_SETCAPWB_RSLT")]
			public const string DvSetcapwbRslt = "dv capWB rslt";

			[global::Android.Runtime.Register ("DV_SETMOVIEFOV_RSLT")]
			public const string DvSetmoviefovRslt = "dv movieFOV rslt";

			[global::Android.Runtime.Register ("DV_SETMOVIESIZE_RSLT")]
			public const string DvSetmoviesizeRslt = "dv movieSize rslt";

			[global::Android.Runtime.Register ("DV_SETMOVIEWB_RSLT")]
			public const string DvSetmoviewbRslt = "dv movieWB rslt";

			/// <summary>
			/// Cached JNI class reference that is IntPtr.Zero until class_ref first runs. FindClass
			/// then fills it through the ref parameter and later reads reuse it. It is static, so
			/// all instances of this wrapper share it.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					// FindClass with a ref argument looks the class up only while the cache is
					// zero, so each wrapper pays for the lookup once.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cResponse", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
			/// managed type this wrapper binds exactly. Members compare GetType() against
			/// ThresholdType to choose between a virtual and a non-virtual Java call.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CResponse); }
			}

			/// <summary>
			/// The runtime uses this to wrap a Java instance that already exists. transfer says
			/// whether the wrapper takes over the given reference or leaves it with the caller.
			/// </summary>
			protected CResponse (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Cached JNI method ID of the Java constructor that takes the outer WifiComPacket;
			/// zero means it has not been looked up yet.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;

			/// <summary>
			/// The JNI signature takes a single WifiComPacket and returns void, so the Java
			/// constructor needs the enclosing instance, which __self supplies. The base call
			/// passes IntPtr.Zero, so no Java object exists until the body creates one.
			/// </summary>
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public CResponse (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle can already be set here when the object is built on behalf of an
				// existing Java peer. Returning early avoids creating a second Java object.
				if (Handle != IntPtr.Zero)
					return;

				// A managed subclass needs its own Java peer class. So the instance is created by
				// managed type, with the constructor signature built at run time from the JNI name
				// of the type that declares the runtime type, instead of using the cached ID.
				if (GetType () != typeof (CResponse)) {
					// StartCreateInstance allocates the Java object, and SetHandle with
					// TransferLocalRef lets this wrapper take over the returned local reference.
					// SetHandle must run before FinishCreateInstance, which reads Handle.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// FinishCreateInstance runs the Java constructor on the allocated object with
					// the same signature and outer instance, which completes creation.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					return;
				}

				// The constructor ID is looked up on the first exact-type construction and reused
				// afterward; <init> is the name JNI gives constructors.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				// This is the same two-step creation as the subclass branch, but against class_ref
				// and the cached constructor ID.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}
		} /* End Of CResponse */
	} /* WifiComPacket */

	public partial class WifiComPacket {
		/// <summary>
		/// Binds WifiComPacket$cSHUTTER_VALUE. Its 51 int constants take each value from 0 to 50
		/// exactly once, so no two names share a code.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cSHUTTER_VALUE", DoNotGenerateAcw=true)]
		public class CSHUTTER_VALUE : global::Java.Lang.Object {
			/// <summary>
			/// Codes cannot be worked out from the names: ShutterVal10 is 24 while ShutterVal100 is
			/// 14, so use the constants rather than computing a code.
			/// </summary>
			[global::Android.Runtime.Register ("SHUTTER_VAL_10")]
			public const int ShutterVal10 = 24;

			[global::Android.Runtime.Register ("SHUTTER_VAL_100")]
			public const int ShutterVal100 = 14;

			[global::Android.Runtime.Register ("SHUTTER_VAL_1000")]
			public const int ShutterVal1000 = 4;

			[global::Android.Runtime.Register ("SHUTTER_VAL_10S")]
			public const int ShutterVal10s = 44;

			[global::Android.Runtime.Register ("SHUTTER_VAL_1200")]
			public const int ShutterVal1200 = 3;

			[global::Android.Runtime.Register ("SHUTTER_VAL_125")]
			public const int ShutterVal125 = 13;

			[global::Android.Runtime.Register ("SHUTTER_VAL_13")]
			public const int ShutterVal13 = 23;

			[global::Android.Runtime.Register ("SHUTTER_VAL_13S")]
			public const int ShutterVal13s = 45;

			[global::Android.Runtime.Register ("SHUTTER_VAL_15")]
			public const int ShutterVal15 = 22;

			[global::Android.Runtime.Register ("SHUTTER_VAL_1500")]
			public const int ShutterVal1500 = 50;

			[global::Android.Runtime.Register ("SHUTTER_VAL_15S")]
			public const int ShutterVal15s = 46;

			[global::Android.Runtime.Register ("SHUTTER_VAL_160")]
			public const int ShutterVal160 = 12;

			[global::Android.Runtime.Register ("SHUTTER_VAL_1600")]
			public const int ShutterVal1600 = 2;

			[global::Android.Runtime.Register ("SHUTTER_VAL_1P3")]
			public const int ShutterVal1p3 = 33;

			[global::Android.Runtime.Register ("SHUTTER_VAL_1P3S")]
			public const int ShutterVal1p3s = 35;

			[global::Android.Runtime.Register ("SHUTTER_VAL_1P5S")]
			public const int ShutterVal1p5s = 36;

			[global::Android.Runtime.Register ("SHUTTER_VAL_1P6")]
			public const int ShutterVal1p6 = 32;

			[global::Android.Runtime.Register ("SHUTTER_VAL_1S")]
			public const int ShutterVal1s = 34;

			[global::Android.Runtime.Register ("SHUTTER_VAL_2")]
			public const int ShutterVal2 = 31;

			[global::Android.Runtime.Register ("SHUTTER_VAL_20")]
			public const int ShutterVal20 = 21;

			[global::Android.Runtime.Register ("SHUTTER_VAL_200")]
			public const int ShutterVal200 = 11;

			[global::Android.Runtime.Register ("SHUTTER_VAL_2000")]
			public const int ShutterVal2000 = 1;

			[global::Android.Runtime.Register ("SHUTTER_VAL_20S")]
			public const int ShutterVal20s = 47;

			[global::Android.Runtime.Register ("SHUTTER_VAL_25")]
			public const int ShutterVal25 = 20;

			[global::Android.Runtime.Register ("SHUTTER_VAL_250")]
			public const int ShutterVal250 = 10;

			[global::Android.Runtime.Register ("SHUTTER_VAL_25S")]
			public const int ShutterVal25s = 48;

			[global::Android.Runtime.Register ("SHUTTER_VAL_2P5")]
			public const int ShutterVal2p5 = 30;

			[global::Android.Runtime.Register ("SHUTTER_VAL_2P5S")]
			public const int ShutterVal2p5s = 38;

			[global::Android.Runtime.Register ("SHUTTER_VAL_2S")]
			public const int ShutterVal2s = 37;

			[global::Android.Runtime.Register ("SHUTTER_VAL_3")]
			public const int ShutterVal3 = 29;

			[global::Android.Runtime.Register ("SHUTTER_VAL_30")]
			public const int ShutterVal30 = 19;

			[global::Android.Runtime.Register ("SHUTTER_VAL_30S")]
			public const int ShutterVal30s = 49;

			[global::Android.Runtime.Register ("SHUTTER_VAL_320")]
			public const int ShutterVal320 = 9;

			[global::Android.Runtime.Register ("SHUTTER_VAL_3S")]
			public const int ShutterVal3s = 39;

			[global::Android.Runtime.Register ("SHUTTER_VAL_4")]
			public const int ShutterVal4 = 28;

			[global::Android.Runtime.Register ("SHUTTER_VAL_40")]
			public const int ShutterVal40 = 18;

			[global::Android.Runtime.Register ("SHUTTER_VAL_400")]
			public const int ShutterVal400 = 8;

			[global::Android.Runtime.Register ("SHUTTER_VAL_4000")]
			public const int ShutterVal4000 = 0;

			[global::Android.Runtime.Register ("SHUTTER_VAL_4S")]
			public const int ShutterVal4s = 40;

			[global::Android.Runtime.Register ("SHUTTER_VAL_5")]
			public const int ShutterVal5 = 27;

			[global::Android.Runtime.Register ("SHUTTER_VAL_50")]
			public const int ShutterVal50 = 17;

			[global::Android.Runtime.Register ("SHUTTER_VAL_500")]
			public const int ShutterVal500 = 7;

			[global::Android.Runtime.Register ("SHUTTER_VAL_5S")]
			public const int ShutterVal5s = 41;

			[global::Android.Runtime.Register ("SHUTTER_VAL_6")]
			public const int ShutterVal6 = 26;

			[global::Android.Runtime.Register ("SHUTTER_VAL_60")]
			public const int ShutterVal60 = 16;

			[global::Android.Runtime.Register ("SHUTTER_VAL_600")]
			public const int ShutterVal600 = 6;

			[global::Android.Runtime.Register ("SHUTTER_VAL_6S")]
			public const int ShutterVal6s = 42;

			[global::Android.Runtime.Register ("SHUTTER_VAL_8")]
			public const int ShutterVal8 = 25;

			[global::Android.Runtime.Register ("SHUTTER_VAL_80")]
			public const int ShutterVal80 = 15;

			[global::Android.Runtime.Register ("SHUTTER_VAL_800")]
			public const int ShutterVal800 = 5;

			[global::Android.Runtime.Register ("SHUTTER_VAL_8S")]
			public const int ShutterVal8s = 43;

			/// <summary>
			/// Each nested class keeps its own static handle field under the same name, so the
			/// wrappers never share a class reference.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cSHUTTER_VALUE", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CSHUTTER_VALUE); }
			}

			protected CSHUTTER_VALUE (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Constructor ID cache for cSHUTTER_VALUE, separate from the identically named fields
			/// of the sibling classes.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;

			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public CSHUTTER_VALUE (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// As in CResponse, an already-set handle means a Java peer exists and no new
				// object is created.
				if (Handle != IntPtr.Zero)
					return;

				// Subclasses get a Java object of their own peer type; only an exact
				// CSHUTTER_VALUE uses the cached constructor ID below.
				if (GetType () != typeof (CSHUTTER_VALUE)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					return;
				}

				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}
		} /* End Of CSHUTTER_VALUE */

		/// <summary>
		/// Binds WifiComPacket$cSET_LENS_ID: seven int lens command codes that use each value from
		/// 1 through 7 once, so 0 is not among them.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cSET_LENS_ID", DoNotGenerateAcw=true)]
		public class CSET_LENS_ID : global::Java.Lang.Object {
			[global::Android.Runtime.Register ("LENS_PARK")]
			public const int LensPark = 1;

			[global::Android.Runtime.Register ("LENS_STOP")]
			public const int LensStop = 7;

			[global::Android.Runtime.Register ("LENS_TELE")]
			public const int LensTele = 3;

			[global::Android.Runtime.Register ("LENS_TELE_CONTINUE")]
			public const int LensTeleContinue = 5;

			[global::Android.Runtime.Register ("LENS_TO_STANDBY_POSITION")]
			public const int LensToStandbyPosition = 2;

			[global::Android.Runtime.Register ("LENS_WIDE")]
			public const int LensWide = 4;

			[global::Android.Runtime.Register ("LENS_WIDE_CONTINUE")]
			public const int LensWideContinue = 6;

			/// <summary>
			/// Per-class cached reference for WifiComPacket$cSET_LENS_ID, filled on first class_ref
			/// access.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cSET_LENS_ID", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CSET_LENS_ID); }
			}

			/// <summary>
			/// Runtime wrapping constructor for an existing Java cSET_LENS_ID object.
			/// </summary>
			protected CSET_LENS_ID (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;

			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public CSET_LENS_ID (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation when a handle was already assigned.
				if (Handle != IntPtr.Zero)
					return;

				// Subclass path: the signature is rebuilt from the declaring type's JNI name on
				// every such construction.
				if (GetType () != typeof (CSET_LENS_ID)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					return;
				}

				// Lazy lookup of the outer-instance constructor, done once per process.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}
		} /* End of CSET_LENS_ID*/

		/// <summary>
		/// Binds WifiComPacket$cSET_DSC_RESULT: 17 int result codes that cover every value from 1
		/// to 17 once. 0 is not one of them, and SetDscResultOk is 1.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cSET_DSC_RESULT", DoNotGenerateAcw=true)]
		public class CSET_DSC_RESULT : global::Java.Lang.Object {
			[global::Android.Runtime.Register ("SET_DSC_RESULT_ACCEPT")]
			public const int SetDscResultAccept = 6;

			[global::Android.Runtime.Register ("SET_DSC_RESULT_ACTION")]
			public const int SetDscResultAction = 4;

			[global::Android.Runtime.Register ("SET_DSC_RESULT_BATTERY_END_LEVEL")]
			public const int SetDscResultBatteryEndLevel = 12;

			[global::Android.Runtime.Register ("SET_DSC_RESULT_BUSY")]
			public const int SetDscResultBusy = 3;

			[global::Android.Runtime.Register ("SET_DSC_RESULT_DISK_FULL")]
			public const int SetDscResultDiskFull = 9;

			[global::Android.Runtime.Register ("SET_DSC_RESULT_DISK_PROTECT")]
			public const int SetDscResultDiskProtect = 8;

			[global::Android.Runtime.Register ("SET_DSC_RESULT_FAIL")]
			public const int SetDscResultFail = 2;

			[global::Android.Runtime.Register ("SET_DSC_RESULT_FINAL")]
			public const int SetDscResultFinal = 5;

			[global::Android.Runtime.Register ("SET_DSC_RESULT_FLASH_NOT_READY")]
			public const int SetDscResultFlashNotReady = 13;

			[global::Android.Runtime.Register ("SET_DSC_RESULT_LENS_ERROR")]
			public const int SetDscResultLensError = 17;

			[global::Android.Runtime.Register ("SET_DSC_RESULT_LENS_PARKING")]
			public const int SetDscResultLensParking = 14;

			[global::Android.Runtime.Register ("SET_DSC_RESULT_LENS_REINSTALL")]
			public const int SetDscResultLensReinstall = 16;

			[global::Android.Runtime.Register ("SET_DSC_RESULT_LENS_UNSUPPORT")]
			public const int SetDscResultLensUnsupport = 15;

			[global::Android.Runtime.Register ("SET_DSC_RESULT_MAX_FOLDER")]
			public const int SetDscResultMaxFolder = 11;

			[global::Android.Runtime.Register ("SET_DSC_RESULT_NAND_FULL")]
			public const int SetDscResultNandFull = 10;

			[global::Android.Runtime.Register ("SET_DSC_RESULT_NOT_SUPPORT")]
			public const int SetDscResultNotSupport = 7;

			[global::Android.Runtime.Register ("SET_DSC_RESULT_OK")]
			public const int SetDscResultOk = 1;

			/// <summary>
			/// Cached reference for WifiComPacket$cSET_DSC_RESULT, independent of the other
			/// wrappers' caches.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cSET_DSC_RESULT", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CSET_DSC_RESULT); }
			}

			/// <summary>
			/// Runtime wrapping constructor for an existing Java cSET_DSC_RESULT object.
			/// </summary>
			protected CSET_DSC_RESULT (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;

			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public CSET_DSC_RESULT (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Early return when a Java peer is already attached.
				if (Handle != IntPtr.Zero)
					return;

				// Subclasses are created by managed type so their own Java peer class is
				// instantiated.
				if (GetType () != typeof (CSET_DSC_RESULT)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					return;
				}

				// The constructor ID is resolved on first exact-type construction and then reused.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}
		} /* End of CSET_DSC_RESULT */
	} /* WifiComPacket */

	public partial class WifiComPacket {

		/// <summary>
		/// Binds WifiComPacket$cSetLens. Unlike its siblings it has instance state: a reserved byte
		/// array and a status int, read and written through JNI field IDs. It also has a
		/// jni_set_reserved method that managed subclasses may override.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cSetLens", DoNotGenerateAcw=true)]
		public class CSetLens : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cSetLens']/field[@name='reserved']"
			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				// Each read goes to the Java object's field. Only the field ID is kept in managed
				// code, so a read always reflects the current Java value.
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// GetObjectField returns a new local reference to the Java byte array (field
					// type [B). FromJniHandle with TransferLocalRef hands that reference to the
					// returned JavaArray wrapper.
					IntPtr __ret = JNIEnv.GetObjectField (Handle, reserved_jfieldId);
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// ToLocalJniHandle builds a Java byte array from value as a local reference.
					// SetField stores it in the field, and the field keeps the array reachable.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					// Deleting the local reference ends only this method's hold on the array; the
					// field still refers to it.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Field ID for reserved, shared by the getter and setter, so whichever runs first does
			/// the lookup.
			/// </summary>
			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cSetLens']/field[@name='status']"
			[Register ("status")]
			public int Status {
				// GetIntField reads the Java int field directly. For example, after Status = 3 the
				// next get returns 3 unless Java code changes it in between.
				get {
					if (status_jfieldId == IntPtr.Zero)
						status_jfieldId = JNIEnv.GetFieldID (class_ref, "status", "I");
					return JNIEnv.GetIntField (Handle, status_jfieldId);
				}
				set {
					if (status_jfieldId == IntPtr.Zero)
						status_jfieldId = JNIEnv.GetFieldID (class_ref, "status", "I");
					JNIEnv.SetField (Handle, status_jfieldId, value);
				}
			}

			/// <summary>
			/// Field ID for status, looked up on first get or set and reused after that.
			/// </summary>
			static IntPtr status_jfieldId;

			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cSetLens", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CSetLens); }
			}

			protected CSetLens (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Cached callback delegate. The Register attribute on Jni_set_reserved names
			/// GetJni_set_reserved_arrayBHandler as the connector that supplies it when a managed
			/// subclass overrides the method.
			/// </summary>
			static Delegate cb_jni_set_reserved_arrayB;

			static Delegate GetJni_set_reserved_arrayBHandler ()
			{
				// The delegate is created once and kept in a static field, so the same delegate
				// stays alive while Java may call it. JNINativeWrapper.CreateDelegate wraps
				// n_Jni_set_reserved_arrayB for use as a native callback.
				if (cb_jni_set_reserved_arrayB == null)
					cb_jni_set_reserved_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_reserved_arrayB);
				return cb_jni_set_reserved_arrayB;
			}

			/// <summary>
			/// Entry point for Java calls of jni_set_reserved on an object whose managed type
			/// overrides it. It converts the JNI arguments, calls the override, then writes the
			/// array back.
			/// </summary>
			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// DoNotTransfer is used because the JNI references belong to the calling Java
				// frame, not to this wrapper.
				CSetLens __this = global::Java.Lang.Object.GetObject<CSetLens> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// GetArray copies the Java array into a new managed byte[], so changes the
				// override makes land in this copy first.
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_reserved (p0);
				// Copying back makes the override's edits visible to the Java caller. For example,
				// if the override sets p0[0] = 5, the Java array's first element is 5 after
				// return. The null check covers a null Java array.
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}

			/// <summary>
			/// Cached method ID used only on the virtual-call path.
			/// </summary>
			static IntPtr id_jni_set_reserved_arrayB;

			[Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public virtual void Jni_set_reserved (byte[] p0)
			{
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
				// NewArray copies p0 into a fresh Java array held as a local reference, so Java
				// works on a copy of the managed array.
				IntPtr native_p0 = JNIEnv.NewArray (p0);

				// For an exact CSetLens this is a normal virtual call. For a managed subclass the
				// call is non-virtual against ThresholdClass so the Java implementation runs; a
				// virtual call would dispatch back to the managed override and recurse. That
				// branch looks up its method ID on every call.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_jni_set_reserved_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_reserved", "([B)V"), new JValue (native_p0));

				// Copies whatever the Java method wrote back into p0, so callers see the changes
				// in place, and then deletes the local reference.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		} /* End of CSetLens */
	} /* WifiComPacket */
}
