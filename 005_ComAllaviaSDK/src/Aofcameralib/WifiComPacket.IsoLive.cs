/*
 * Exposes several nested Java classes of WifiComPacket to .NET through JNI. Four of them
 * (CISO_VALUE, CInfoID, CLIVE_STREAM_TYPE_ID, CLoop_Record) hold numeric code constants.
 * CLive_Status reads and writes three fields of a Java object. CISO and CLive_Status both call a
 * jni_set_reserved method, and CLive_Status also routes Java-side calls of that method back into
 * managed overrides. Each wrapper finds its Java class lazily through class_ref and caches field
 * and method IDs in static fields on first use. Calls into Java pick virtual or nonvirtual
 * dispatch by comparing the runtime type with ThresholdType.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;


namespace Com.Allavia.SDK.Aofcameralib {
	/// <java-name>
	/// com/allavia/SDK/aofcameralib/WifiComPacket
	/// </java-name>
	public partial class WifiComPacket : global::Java.Lang.Object {
		
		/// <java-name>
		/// com/allavia/SDK/aofcameralib/WifiComPacket$cISO
		/// </java-name>
		public partial class CISO : global::Java.Lang.Object {

			/// <summary>
			/// Passes p0 to the Java jni_set_reserved method and then copies the Java array back
			/// into p0, so any bytes the Java side changed become visible in the caller's managed
			/// array.
			/// </summary>
			[global::Android.Runtime.Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public virtual unsafe void Jni_set_reserved (byte[] p0)
			{
				// The method ID is resolved once and kept in a static field; IntPtr.Zero means it
				// has not been looked up yet.
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
				// Builds a new Java byte array from p0; the Java method works on this array, which
				// is why the copy-back below is needed.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				// An exact instance of the bound type gets a normal virtual call. For a managed
				// subclass, the call is made nonvirtually on ThresholdClass so that it reaches the
				// Java implementation instead of dispatching again into the managed override.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_reserved_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_reserved", "([B)V"), new JValue (native_p0));
				// The copy-back and the local-reference release run only for a non-null array, and
				// the release comes after the copy because native_p0 must still be valid to read
				// from.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
	
		}
		
		/// <java-name>
		/// com/allavia/SDK/aofcameralib/WifiComPacket$cISO_VALUE
		/// </java-name>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cISO_VALUE", DoNotGenerateAcw=true)]
		public class CISO_VALUE : global::Java.Lang.Object {
			/// <summary>
			/// ISO codes are indices, not ISO numbers: Auto is 0 and each doubling of sensitivity
			/// adds one, so 100 maps to 1, 800 to 4 and 12800 to 8. The declarations are
			/// alphabetical, so numeric order must be read from the values.
			/// </summary>
			[global::Android.Runtime.Register ("ISO_VAL_100")]
			public const int IsoVal100 = (int) 1;

			[global::Android.Runtime.Register ("ISO_VAL_12800")]
			public const int IsoVal12800 = (int) 8;

			[global::Android.Runtime.Register ("ISO_VAL_1600")]
			public const int IsoVal1600 = (int) 5;

			[global::Android.Runtime.Register ("ISO_VAL_200")]
			public const int IsoVal200 = (int) 2;

			[global::Android.Runtime.Register ("ISO_VAL_3200")]
			public const int IsoVal3200 = (int) 6;

			[global::Android.Runtime.Register ("ISO_VAL_400")]
			public const int IsoVal400 = (int) 3;

			[global::Android.Runtime.Register ("ISO_VAL_6400")]
			public const int IsoVal6400 = (int) 7;

			[global::Android.Runtime.Register ("ISO_VAL_800")]
			public const int IsoVal800 = (int) 4;

			[global::Android.Runtime.Register ("ISO_VAL_AUTO")]
			public const int IsoValAuto = (int) 0;

			/// <summary>
			/// IsoValCount is 9, one more than the highest code 8, which equals the number of codes
			/// from Auto through 12800.
			/// </summary>
			[global::Android.Runtime.Register ("ISO_VAL_COUNT")]
			public const int IsoValCount = (int) 9;
			/// <summary>
			/// Slot that FindClass fills with the Java class reference on first lookup and reuses
			/// afterwards.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Cached JNI method ID of the Java constructor; it stays zero until the first direct
			/// construction of CISO_VALUE.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cISO_VALUE", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType name the Java class and managed type this wrapper
			/// was generated for. The base class compares them with the runtime type to tell direct
			/// instances from managed subclasses.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CISO_VALUE); }
			}

			/// <summary>
			/// Used by the runtime to wrap an existing Java object; transfer states who owns the
			/// incoming reference.
			/// </summary>
			protected CISO_VALUE (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// The Java class is an inner class, so its constructor signature takes the enclosing
			/// WifiComPacket, and __self is passed as that outer instance.
			/// </summary>
			[global::Android.Runtime.Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CISO_VALUE (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// If a handle is already set, the Java peer already exists and no second Java
				// object is created.
				if (Handle != IntPtr.Zero)
					return;

				// A managed subclass needs a Java object of its own generated class. The instance
				// is therefore created from GetType(), with a constructor signature built from the
				// JNI name of the type that declares that subclass, rather than from class_ref.
				if (GetType () != typeof (CISO_VALUE)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(L" + global::Android.Runtime.JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType) + ";)V", new global::Android.Runtime.JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// Runs the Java constructor on the object just allocated, with the same
					// signature and outer instance, then stops so that the bound-class path below
					// is skipped.
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(L" + global::Android.Runtime.JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType) + ";)V", new global::Android.Runtime.JValue (__self));
					return;
				}

				// The constructor ID is resolved only once and shared by all later direct
				// constructions.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				// StartCreateInstance yields a new local reference to the Java object, and
				// SetHandle takes ownership of it through TransferLocalRef.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);

				// Finishes the construction by running the Java constructor with __self as the
				// outer instance.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}
	
		}
		
		/// <java-name>
		/// com/allavia/SDK/aofcameralib/WifiComPacket$cInfoID
		/// </java-name>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cInfoID", DoNotGenerateAcw=true)]
		public class CInfoID : global::Java.Lang.Object {
			/// <summary>
			/// Info IDs run contiguously from 0 (All) to 29 (NotifyGSensor). The declarations are
			/// alphabetical, so the numeric order has to be read from the values, for example Ev is
			/// 1, Iso is 2 and Shutter is 3.
			/// </summary>
			[global::Android.Runtime.Register ("INFO_ID_ALL")]
			public const int InfoIdAll = (int) 0;

			[global::Android.Runtime.Register ("INFO_ID_ANIMAL_CAP")]
			public const int InfoIdAnimalCap = (int) 24;

			[global::Android.Runtime.Register ("INFO_ID_APERTURE")]
			public const int InfoIdAperture = (int) 4;

			[global::Android.Runtime.Register ("INFO_ID_ASCN")]
			public const int InfoIdAscn = (int) 20;

			[global::Android.Runtime.Register ("INFO_ID_BLINK")]
			public const int InfoIdBlink = (int) 19;

			[global::Android.Runtime.Register ("INFO_ID_BURST_CAPTURE")]
			public const int InfoIdBurstCapture = (int) 25;

			[global::Android.Runtime.Register ("INFO_ID_CAPTURE_SIZE")]
			public const int InfoIdCaptureSize = (int) 10;

			[global::Android.Runtime.Register ("INFO_ID_CAP_MODE")]
			public const int InfoIdCapMode = (int) 16;

			[global::Android.Runtime.Register ("INFO_ID_CAP_OP_MODE")]
			public const int InfoIdCapOpMode = (int) 18;

			[global::Android.Runtime.Register ("INFO_ID_COLOR_FILTER")]
			public const int InfoIdColorFilter = (int) 14;

			[global::Android.Runtime.Register ("INFO_ID_CS_ASPECT_RATIO")]
			public const int InfoIdCsAspectRatio = (int) 21;

			[global::Android.Runtime.Register ("INFO_ID_EV")]
			public const int InfoIdEv = (int) 1;

			[global::Android.Runtime.Register ("INFO_ID_FACE_DETECT")]
			public const int InfoIdFaceDetect = (int) 22;

			[global::Android.Runtime.Register ("INFO_ID_FLASH")]
			public const int InfoIdFlash = (int) 9;

			[global::Android.Runtime.Register ("INFO_ID_FOV")]
			public const int InfoIdFov = (int) 13;

			[global::Android.Runtime.Register ("INFO_ID_IMG_QUALITY")]
			public const int InfoIdImgQuality = (int) 12;

			[global::Android.Runtime.Register ("INFO_ID_ISO")]
			public const int InfoIdIso = (int) 2;

			[global::Android.Runtime.Register ("INFO_ID_LOOP_RECORD")]
			public const int InfoIdLoopRecord = (int) 26;

			/// <summary>
			/// InfoIdMax is 30, one past the last real ID 29, so a real ID x satisfies 0 &lt;= x
			/// &lt; 30.
			/// </summary>
			[global::Android.Runtime.Register ("INFO_ID_MAX")]
			public const int InfoIdMax = (int) 30;

			[global::Android.Runtime.Register ("INFO_ID_MOTION_DETECT")]
			public const int InfoIdMotionDetect = (int) 27;

			[global::Android.Runtime.Register ("INFO_ID_MOVIE_SIZE")]
			public const int InfoIdMovieSize = (int) 11;

			[global::Android.Runtime.Register ("INFO_ID_NOTIFY_G_SENSOR")]
			public const int InfoIdNotifyGSensor = (int) 29;

			[global::Android.Runtime.Register ("INFO_ID_PERIOD_CAP")]
			public const int InfoIdPeriodCap = (int) 6;

			[global::Android.Runtime.Register ("INFO_ID_SAVE_RAW")]
			public const int InfoIdSaveRaw = (int) 23;

			[global::Android.Runtime.Register ("INFO_ID_SCENE")]
			public const int InfoIdScene = (int) 15;

			[global::Android.Runtime.Register ("INFO_ID_SELF_CAP_MODE")]
			public const int InfoIdSelfCapMode = (int) 17;

			[global::Android.Runtime.Register ("INFO_ID_SHUTTER")]
			public const int InfoIdShutter = (int) 3;

			[global::Android.Runtime.Register ("INFO_ID_TIME_LAPSE_REC")]
			public const int InfoIdTimeLapseRec = (int) 7;

			[global::Android.Runtime.Register ("INFO_ID_UNFOLD_MODE")]
			public const int InfoIdUnfoldMode = (int) 28;

			[global::Android.Runtime.Register ("INFO_ID_WB")]
			public const int InfoIdWb = (int) 8;

			[global::Android.Runtime.Register ("INFO_ID_ZOOM")]
			public const int InfoIdZoom = (int) 5;
			/// <summary>
			/// CInfoID keeps its own class-lookup and constructor-ID caches, separate from those of
			/// the other nested classes.
			/// </summary>
			internal static IntPtr java_class_handle;
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cInfoID", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CInfoID); }
			}

			protected CInfoID (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Uses the same three construction paths as CISO_VALUE: keep an existing handle,
			/// create a managed subclass through its own JNI name, or create the bound class with
			/// the cached constructor ID.
			/// </summary>
			[global::Android.Runtime.Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CInfoID (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				if (GetType () != typeof (CInfoID)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(L" + global::Android.Runtime.JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType) + ";)V", new global::Android.Runtime.JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(L" + global::Android.Runtime.JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType) + ";)V", new global::Android.Runtime.JValue (__self));
					return;
				}

				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);

				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}
	
		}
		
		/// <java-name>
		/// com/allavia/SDK/aofcameralib/WifiComPacket$cLIVE_STREAM_TYPE_ID
		/// </java-name>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cLIVE_STREAM_TYPE_ID", DoNotGenerateAcw=true)]
		public class CLIVE_STREAM_TYPE_ID : global::Java.Lang.Object {
			/// <summary>
			/// The two stream type codes are 1 and 2; no constant is defined for 0.
			/// </summary>
			[global::Android.Runtime.Register ("LS_TYPE_H264")]
			public const int LsTypeH264 = (int) 1;

			[global::Android.Runtime.Register ("LS_TYPE_MJPEG")]
			public const int LsTypeMjpeg = (int) 2;
			/// <summary>
			/// CLIVE_STREAM_TYPE_ID has its own cache slots for the class and the constructor ID.
			/// </summary>
			internal static IntPtr java_class_handle;
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cLIVE_STREAM_TYPE_ID", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CLIVE_STREAM_TYPE_ID); }
			}

			protected CLIVE_STREAM_TYPE_ID (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Constructs the same way as CISO_VALUE, with __self as the required outer
			/// WifiComPacket.
			/// </summary>
			[global::Android.Runtime.Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CLIVE_STREAM_TYPE_ID (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				if (GetType () != typeof (CLIVE_STREAM_TYPE_ID)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(L" + global::Android.Runtime.JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType) + ";)V", new global::Android.Runtime.JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(L" + global::Android.Runtime.JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType) + ";)V", new global::Android.Runtime.JValue (__self));
					return;
				}

				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);

				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}
	
		}
		
		/// <java-name>
		/// com/allavia/SDK/aofcameralib/WifiComPacket$cLive_Status
		/// </java-name>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cLive_Status", DoNotGenerateAcw=true)]
		public class CLive_Status : global::Java.Lang.Object {
			/// <summary>
			/// Each get or set goes straight to the Java long field mov_size on the Java object;
			/// only the field ID is cached on the managed side.
			/// </summary>
			[global::Android.Runtime.Register ("mov_size")]
			public long MovSize {
				get {
					// The JNI signature "J" denotes long; the lookup succeeds only if the Java
					// field has exactly that type.
					if (mov_size_jfieldId == IntPtr.Zero)
						mov_size_jfieldId = JNIEnv.GetFieldID (class_ref, "mov_size", "J");
					return JNIEnv.GetLongField (Handle, mov_size_jfieldId);
				}
				set {
					if (mov_size_jfieldId == IntPtr.Zero)
						mov_size_jfieldId = JNIEnv.GetFieldID (class_ref, "mov_size", "J");
					JNIEnv.SetField (Handle, mov_size_jfieldId, value);
				}
			}

			/// <summary>
			/// Shared by the getter and the setter, so whichever runs first resolves the field ID
			/// for both.
			/// </summary>
			static IntPtr mov_size_jfieldId;
			
			/// <summary>
			/// Exposes the Java byte[] field reserved as an IList&lt;byte&gt;, using signature
			/// "[B".
			/// </summary>
			[global::Android.Runtime.Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// GetObjectField returns a new local reference, which FromJniHandle takes over
					// through TransferLocalRef, so the getter does not delete it itself.
					IntPtr __ret = JNIEnv.GetObjectField (Handle, reserved_jfieldId);
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Converts the assigned list into a fresh Java byte array held by a local
					// reference.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					// After SetField the Java field refers to the array, so the local reference is
					// no longer needed. Deleting it keeps the JNI local reference table from
					// growing on repeated sets.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			static IntPtr reserved_jfieldId;
			
			/// <summary>
			/// Reads and writes the Java int field type, signature "I", with the same lazy field-ID
			/// lookup as the other properties.
			/// </summary>
			[global::Android.Runtime.Register ("type")]
			public int Type {
				get {
					if (type_jfieldId == IntPtr.Zero)
						type_jfieldId = JNIEnv.GetFieldID (class_ref, "type", "I");
					return JNIEnv.GetIntField (Handle, type_jfieldId);
				}
				set {
					if (type_jfieldId == IntPtr.Zero)
						type_jfieldId = JNIEnv.GetFieldID (class_ref, "type", "I");
					JNIEnv.SetField (Handle, type_jfieldId, value);
				}
			}

			static IntPtr type_jfieldId;
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Resolves and caches the Java class for cLive_Status; every field and method lookup
			/// in this class goes through it.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cLive_Status", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CLive_Status); }
			}

			/// <summary>
			/// Wraps an existing Java cLive_Status object handed over by the runtime; transfer
			/// decides ownership of javaReference.
			/// </summary>
			protected CLive_Status (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
			/// <summary>
			/// Returns the delegate named in the Register attribute on Jni_set_reserved. The
			/// delegate is built once with JNINativeWrapper.CreateDelegate and cached in
			/// cb_jni_set_reserved_arrayB.
			/// </summary>
			private static Delegate GetJni_set_reserved_arrayBHandler ()
			{
				if (cb_jni_set_reserved_arrayB == null)
					cb_jni_set_reserved_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_reserved_arrayB);
				return cb_jni_set_reserved_arrayB;
			}

			/// <summary>
			/// Native callback through which a Java-side call of jni_set_reserved reaches the
			/// managed object.
			/// </summary>
			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// DoNotTransfer is used because the references belong to the Java caller and must
				// not be released here.
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CLive_Status __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CLive_Status> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Converts the incoming Java array into a managed byte[] that the managed method
				// can read and change.
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				// A virtual call, so a managed override of Jni_set_reserved runs if one exists.
				__this.Jni_set_reserved (p0);
				// Writes the managed changes back into the Java array so that the Java caller sees
				// them. This mirrors the copy-back in Jni_set_reserved, but in the opposite
				// direction.
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
			/// <summary>
			/// Holds the callback delegate once it has been created, so repeated handler requests
			/// return the same instance.
			/// </summary>
			static Delegate cb_jni_set_reserved_arrayB;

			static IntPtr id_jni_set_reserved_arrayB;
			/// <summary>
			/// Same marshalling, dispatch and copy-back as CISO.Jni_set_reserved, but it uses the
			/// cached method ID and class reference of CLive_Status.
			/// </summary>
			[global::Android.Runtime.Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public virtual unsafe void Jni_set_reserved (byte[] p0)
			{
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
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
		
		/// <java-name>
		/// com/allavia/SDK/aofcameralib/WifiComPacket$cLoop_Record
		/// </java-name>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cLoop_Record", DoNotGenerateAcw=true)]
		public class CLoop_Record : global::Java.Lang.Object {
			/// <summary>
			/// Loop-record codes are long constants with the values 1 (off), 2 (5 min) and 4 (10
			/// min). There is no 0 code and 3 is unused, so the values cannot be read as a
			/// contiguous range.
			/// </summary>
			[global::Android.Runtime.Register ("LOOP_RECORD_10_MIN")]
			public const long LoopRecord10Min = (long) 4;

			[global::Android.Runtime.Register ("LOOP_RECORD_5_MIN")]
			public const long LoopRecord5Min = (long) 2;

			[global::Android.Runtime.Register ("LOOP_RECORD_OFF")]
			public const long LoopRecordOff = (long) 1;
			/// <summary>
			/// CLoop_Record keeps its own class-lookup and constructor-ID caches.
			/// </summary>
			internal static IntPtr java_class_handle;
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cLoop_Record", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CLoop_Record); }
			}

			protected CLoop_Record (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Constructs the same way as CISO_VALUE: an existing handle is kept, a subclass is
			/// built through its own JNI name, and otherwise the bound class is created with __self
			/// as the outer instance.
			/// </summary>
			[global::Android.Runtime.Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CLoop_Record (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				if (GetType () != typeof (CLoop_Record)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(L" + global::Android.Runtime.JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType) + ";)V", new global::Android.Runtime.JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(L" + global::Android.Runtime.JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType) + ";)V", new global::Android.Runtime.JValue (__self));
					return;
				}

				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);

				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}
	
		}
	}
}
