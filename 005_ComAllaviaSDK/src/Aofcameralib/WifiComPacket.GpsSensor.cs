/*
 * Exposes the Java nested classes cGPS, cG_Sensor_Acc, cG_Sensor_Angle and cISO of WifiComPacket
 * to managed code through JNI, and adds a constructor for CFocus_Result. Every property reads or
 * writes one Java instance field; its field ID is looked up on first use and cached in a static,
 * and the Java class handle is cached the same way by FindClass. The jni_set_* methods copy a
 * managed array into a new Java array, call the Java method and then copy any changes back. A
 * static connector lets Java-side calls reach managed overrides. The public constructors build the
 * Java peer and pass the enclosing WifiComPacket as the inner-class constructor argument.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Allavia.SDK.Aofcameralib {
	public partial class WifiComPacket : global::Java.Lang.Object {

		public partial class CFocus_Result : global::Java.Lang.Object {
			/// <summary>
			/// Builds the Java peer of this inner class; the Java constructor takes the enclosing
			/// WifiComPacket instance. The base call passes a zero handle, so the peer is created
			/// in this body.
			/// </summary>
			[global::Android.Runtime.RegisterAttribute (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public CFocus_Result (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A nonzero Handle means a Java object is already attached, for example when the
				// instance is being activated from the Java side, so no second Java object is
				// created.
				if (Handle != IntPtr.Zero)
					return;

				// A managed subclass maps to its own Java class. The constructor is therefore
				// resolved from GetType() with a signature built from the JNI name of the
				// subclass's declaring type, instead of from the cached base-class constructor ID.
				if (GetType () != typeof (CFocus_Result)) {
					// StartCreateInstance yields a local reference. TransferLocalRef hands it to
					// SetHandle, which takes ownership, so this code never deletes it.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V",
								new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// The Java constructor runs only after SetHandle has attached the new handle
					// to this managed object, so the peer link already exists when the constructor
					// body executes.
					JNIEnv.FinishCreateInstance (Handle,
							"(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", 
							new JValue (__self));
					return;
				}

				// Zero marks a constructor ID that has not been looked up yet. After the first
				// lookup later constructions reuse the cached ID.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}
		}

		/// <summary>
		/// Wraps Java WifiComPacket$cGPS, which holds three pairs of int fields named *_integer and
		/// *_decimal plus a reserved byte array.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/allavia/SDK/aofcameralib/WifiComPacket$cGPS", DoNotGenerateAcw=true)]
		public class CGPS : global::Java.Lang.Object {
			internal static IntPtr java_class_handle;
			/// <summary>
			/// FindClass fills java_class_handle on the first call and returns the cached handle on
			/// later calls, so the class lookup happens once.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cGPS", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType are compared in Jni_set_reserved to choose between
			/// virtual and nonvirtual Java dispatch.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CGPS); }
			}

			/// <summary>
			/// Wraps an existing Java reference. The transfer argument tells the base class whether
			/// to take ownership of that reference or leave it with the caller.
			/// </summary>
			protected CGPS (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			static IntPtr reserved_jfieldId;

			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// GetObjectField returns a local reference to the Java byte[].
					// TransferLocalRef passes it to the list wrapper, so the getter does not
					// delete it.
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// ToLocalJniHandle creates a local Java array reference for the assignment.
					// Once SetField stores it in the Java field, the local reference is deleted
					// because the field keeps its own reference.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);			JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			static IntPtr x_decimal_jfieldId;

			/// <summary>
			/// Maps to the Java int field x_decimal (JNI signature "I"). The same lazy field-ID
			/// pattern is repeated for the other five coordinate properties.
			/// </summary>
			[Register ("x_decimal")]
			public int XDecimal {
				get {
					if (x_decimal_jfieldId == IntPtr.Zero)
						x_decimal_jfieldId = JNIEnv.GetFieldID (class_ref, "x_decimal", "I");
					return JNIEnv.GetIntField (Handle, x_decimal_jfieldId);
				}
				set {
					if (x_decimal_jfieldId == IntPtr.Zero)
						x_decimal_jfieldId = JNIEnv.GetFieldID (class_ref, "x_decimal", "I");
					JNIEnv.SetField (Handle, x_decimal_jfieldId, value);
				}
			}

			static IntPtr x_integer_jfieldId;

			[Register ("x_integer")]
			public int XInteger {
				get {
					if (x_integer_jfieldId == IntPtr.Zero)
						x_integer_jfieldId = JNIEnv.GetFieldID (class_ref, "x_integer", "I");
					return JNIEnv.GetIntField (Handle, x_integer_jfieldId);
				}
				set {
					if (x_integer_jfieldId == IntPtr.Zero)
						x_integer_jfieldId = JNIEnv.GetFieldID (class_ref, "x_integer", "I");
					JNIEnv.SetField (Handle, x_integer_jfieldId, value);
				}
			}

			static IntPtr y_decimal_jfieldId;

			[Register ("y_decimal")]
			public int YDecimal {
				get {
					if (y_decimal_jfieldId == IntPtr.Zero)
						y_decimal_jfieldId = JNIEnv.GetFieldID (class_ref, "y_decimal", "I");
					return JNIEnv.GetIntField (Handle, y_decimal_jfieldId);
				}
				set {
					if (y_decimal_jfieldId == IntPtr.Zero)
						y_decimal_jfieldId = JNIEnv.GetFieldID (class_ref, "y_decimal", "I");
					JNIEnv.SetField (Handle, y_decimal_jfieldId, value);
				}
			}

			static IntPtr y_integer_jfieldId;

			[Register ("y_integer")]
			public int YInteger {
				get {
					if (y_integer_jfieldId == IntPtr.Zero)
						y_integer_jfieldId = JNIEnv.GetFieldID (class_ref, "y_integer", "I");
					return JNIEnv.GetIntField (Handle, y_integer_jfieldId);
				}
				set {
					if (y_integer_jfieldId == IntPtr.Zero)
						y_integer_jfieldId = JNIEnv.GetFieldID (class_ref, "y_integer", "I");
					JNIEnv.SetField (Handle, y_integer_jfieldId, value);
				}
			}

			static IntPtr z_decimal_jfieldId;

			[Register ("z_decimal")]
			public int ZDecimal {
				get {
					if (z_decimal_jfieldId == IntPtr.Zero)
						z_decimal_jfieldId = JNIEnv.GetFieldID (class_ref, "z_decimal", "I");
					return JNIEnv.GetIntField (Handle, z_decimal_jfieldId);
				}
				set {
					if (z_decimal_jfieldId == IntPtr.Zero)
						z_decimal_jfieldId = JNIEnv.GetFieldID (class_ref, "z_decimal", "I");
					JNIEnv.SetField (Handle, z_decimal_jfieldId, value);
				}
			}

			static IntPtr z_integer_jfieldId;

			[Register ("z_integer")]
			public int ZInteger {
				get {
					if (z_integer_jfieldId == IntPtr.Zero)
						z_integer_jfieldId = JNIEnv.GetFieldID (class_ref, "z_integer", "I");
					return JNIEnv.GetIntField (Handle, z_integer_jfieldId);
				}
				set {
					if (z_integer_jfieldId == IntPtr.Zero)
						z_integer_jfieldId = JNIEnv.GetFieldID (class_ref, "z_integer", "I");
					JNIEnv.SetField (Handle, z_integer_jfieldId, value);
				}
			}
			/// <summary>
			/// Caches the connector delegate in a static field, so only one delegate is created and
			/// it stays referenced for as long as the type is loaded.
			/// </summary>
			static Delegate cb_jni_set_reserved_arrayB;
#pragma warning disable 0169
			/// <summary>
			/// Named in the Register attribute on Jni_set_reserved. It supplies the delegate that
			/// Java uses when it calls jni_set_reserved on an object whose managed type overrides
			/// that method.
			/// </summary>
			static Delegate GetJni_set_reserved_arrayBHandler ()
			{
				if (cb_jni_set_reserved_arrayB == null)
					cb_jni_set_reserved_arrayB = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_Jni_set_reserved_arrayB));
				return cb_jni_set_reserved_arrayB;
			}

			/// <summary>
			/// Entry point from Java. It looks up the managed peer without taking ownership of the
			/// references and converts the Java byte[] into a managed byte[] before calling the
			/// virtual method.
			/// </summary>
			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var __this = global::Java.Lang.Object.GetObject<Com.Allavia.SDK.Aofcameralib.WifiComPacket.CGPS> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_reserved (p0);
				// Writes back whatever the managed override changed in the array, so the Java
				// caller sees the modified contents. A null array skips the write-back.
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
#pragma warning restore 0169

			static IntPtr id_jni_set_reserved_arrayB;
			/// <summary>
			/// Passes p0 to Java jni_set_reserved. After the call, the managed array holds any
			/// changes Java made to the elements.
			/// </summary>
			[global::Android.Runtime.RegisterAttribute ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public virtual void Jni_set_reserved (byte[] p0)
			{
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				// If the runtime type is exactly CGPS, a normal virtual call is used. For a
				// managed subclass, a nonvirtual call to the CGPS Java implementation is used.
				// Otherwise Java dispatch would route the call back through the connector into the
				// managed override and recurse.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_reserved_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_reserved", "([B)V"), new JValue (native_p0));
				// The copy-back and the deletion of the temporary local array reference happen
				// only when a managed array was supplied.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		/// <summary>
		/// Wraps Java WifiComPacket$cG_Sensor_Acc, which has three int fields, x, y and z.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/allavia/SDK/aofcameralib/WifiComPacket$cG_Sensor_Acc", DoNotGenerateAcw=true)]
		public class CG_Sensor_Acc : global::Java.Lang.Object {
			static IntPtr x_jfieldId;
			internal static IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cG_Sensor_Acc", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CG_Sensor_Acc); }
			}

			protected CG_Sensor_Acc (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Reads and writes the Java int field x; the field ID is resolved on first use. Y and
			/// Z follow the same pattern.
			/// </summary>
			[Register ("x")]
			public int X {
				get {
					if (x_jfieldId == IntPtr.Zero)
						x_jfieldId = JNIEnv.GetFieldID (class_ref, "x", "I");
					return JNIEnv.GetIntField (Handle, x_jfieldId);
				}
				set {
					if (x_jfieldId == IntPtr.Zero)
						x_jfieldId = JNIEnv.GetFieldID (class_ref, "x", "I");
					JNIEnv.SetField (Handle, x_jfieldId, value);
				}
			}

			static IntPtr y_jfieldId;

			[Register ("y")]
			public int Y {
				get {
					if (y_jfieldId == IntPtr.Zero)
						y_jfieldId = JNIEnv.GetFieldID (class_ref, "y", "I");
					return JNIEnv.GetIntField (Handle, y_jfieldId);
				}
				set {
					if (y_jfieldId == IntPtr.Zero)
						y_jfieldId = JNIEnv.GetFieldID (class_ref, "y", "I");
					JNIEnv.SetField (Handle, y_jfieldId, value);
				}
			}

			static IntPtr z_jfieldId;

			[Register ("z")]
			public int Z {
				get {
					if (z_jfieldId == IntPtr.Zero)
						z_jfieldId = JNIEnv.GetFieldID (class_ref, "z", "I");
					return JNIEnv.GetIntField (Handle, z_jfieldId);
				}
				set {
					if (z_jfieldId == IntPtr.Zero)
						z_jfieldId = JNIEnv.GetFieldID (class_ref, "z", "I");
					JNIEnv.SetField (Handle, z_jfieldId, value);
				}
			}

			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			/// <summary>
			/// Creates the Java peer in the same order as the CFocus_Result constructor. It returns
			/// early if a handle already exists and uses a signature built from the declaring type
			/// for managed subclasses. Otherwise it calls the cached cG_Sensor_Acc constructor ID
			/// with the enclosing WifiComPacket.
			/// </summary>
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public CG_Sensor_Acc (Com.Allavia.SDK.Aofcameralib.WifiComPacket __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				if (GetType () != typeof (CG_Sensor_Acc)) {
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
		}

		/// <summary>
		/// Wraps Java WifiComPacket$cG_Sensor_Angle, which has three int fields: height_angle,
		/// horizontal_angle and vertical_angle.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/allavia/SDK/aofcameralib/WifiComPacket$cG_Sensor_Angle", DoNotGenerateAcw=true)]
		public class CG_Sensor_Angle : global::Java.Lang.Object {
			static IntPtr height_angle_jfieldId;
			internal static IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cG_Sensor_Angle", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CG_Sensor_Angle); }
			}

			protected CG_Sensor_Angle (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Each angle property accesses its Java int field directly, with no conversion or
			/// range check on the managed side.
			/// </summary>
			[Register ("height_angle")]
			public int HeightAngle {
				get {
					if (height_angle_jfieldId == IntPtr.Zero)
						height_angle_jfieldId = JNIEnv.GetFieldID (class_ref, "height_angle", "I");
					return JNIEnv.GetIntField (Handle, height_angle_jfieldId);
				}
				set {
					if (height_angle_jfieldId == IntPtr.Zero)
						height_angle_jfieldId = JNIEnv.GetFieldID (class_ref, "height_angle", "I");
					JNIEnv.SetField (Handle, height_angle_jfieldId, value);
				}
			}

			static IntPtr horizontal_angle_jfieldId;

			[Register ("horizontal_angle")]
			public int HorizontalAngle {
				get {
					if (horizontal_angle_jfieldId == IntPtr.Zero)
						horizontal_angle_jfieldId = JNIEnv.GetFieldID (class_ref, "horizontal_angle", "I");
					return JNIEnv.GetIntField (Handle, horizontal_angle_jfieldId);
				}
				set {
					if (horizontal_angle_jfieldId == IntPtr.Zero)
						horizontal_angle_jfieldId = JNIEnv.GetFieldID (class_ref, "horizontal_angle", "I");
					JNIEnv.SetField (Handle, horizontal_angle_jfieldId, value);
				}
			}

			static IntPtr vertical_angle_jfieldId;

			[Register ("vertical_angle")]
			public int VerticalAngle {
				get {
					if (vertical_angle_jfieldId == IntPtr.Zero)
						vertical_angle_jfieldId = JNIEnv.GetFieldID (class_ref, "vertical_angle", "I");
					return JNIEnv.GetIntField (Handle, vertical_angle_jfieldId);
				}
				set {
					if (vertical_angle_jfieldId == IntPtr.Zero)
						vertical_angle_jfieldId = JNIEnv.GetFieldID (class_ref, "vertical_angle", "I");
					JNIEnv.SetField (Handle, vertical_angle_jfieldId, value);
				}
			}

			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			/// <summary>
			/// Same construction sequence as the other inner-class constructors. The outer
			/// WifiComPacket passed in becomes the argument of the Java inner-class constructor.
			/// </summary>
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public CG_Sensor_Angle (Com.Allavia.SDK.Aofcameralib.WifiComPacket __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				if (GetType () != typeof (CG_Sensor_Angle)) {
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
		}

		[global::Android.Runtime.RegisterAttribute ("com/allavia/SDK/aofcameralib/WifiComPacket$cISO", DoNotGenerateAcw=true)]
		public partial class CISO : global::Java.Lang.Object {
			/// <summary>
			/// Wraps Java WifiComPacket$cISO, which has count and value int fields, an items int
			/// array and a reserved byte array.
			/// </summary>
			static IntPtr count_jfieldId;
			internal static IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cISO", ref java_class_handle);
				}
			}
			/// <summary>
			/// Mirrors the Java constant MAX_ISO_ITEM_NUM as a compile-time constant, so reading it
			/// needs no JNI call.
			/// </summary>
			[Register ("MAX_ISO_ITEM_NUM")]
			public const int MaxIsoItemNum = (int) 16;

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CISO); }
			}

			protected CISO (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Reads and writes the Java int field count as is. Nothing here ties its value to the
			/// length of Items.
			/// </summary>
			[Register ("count")]
			public int Count {
				get {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					return JNIEnv.GetIntField (Handle, count_jfieldId);
				}
				set {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					JNIEnv.SetField (Handle, count_jfieldId, value);
				}
			}

			static IntPtr items_jfieldId;

			[Register ("items")]
			public global::System.Collections.Generic.IList<int> Items {
				get {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// Items resolves the field with signature "[I" (int[]). The returned list
					// wraps the local reference obtained from GetObjectField.
					return global::Android.Runtime.JavaArray<int>.FromJniHandle (JNIEnv.GetObjectField (Handle, items_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// Builds a local Java int[] from the managed list, stores it in the items
					// field, then releases the local reference; the Java field keeps its own
					// reference.
					IntPtr native_value = global::Android.Runtime.JavaArray<int>.ToLocalJniHandle (value);			JNIEnv.SetField (Handle, items_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
			static Delegate cb_jni_set_items_arrayI;
#pragma warning disable 0169
			/// <summary>
			/// The connector for jni_set_items follows the same caching rule as the other handlers:
			/// the delegate is built on first request and reused after that.
			/// </summary>
			static Delegate GetJni_set_items_arrayIHandler ()
			{
				if (cb_jni_set_items_arrayI == null)
					cb_jni_set_items_arrayI = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_Jni_set_items_arrayI));
				return cb_jni_set_items_arrayI;
			}

			/// <summary>
			/// Called from Java. It converts the Java int[] into a managed array, runs the managed
			/// Jni_set_items override, and copies the array back into the Java array when it is not
			/// null.
			/// </summary>
			static void n_Jni_set_items_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var __this = global::Java.Lang.Object.GetObject<Com.Allavia.SDK.Aofcameralib.WifiComPacket.CISO> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
				__this.Jni_set_items (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
#pragma warning restore 0169

			static IntPtr id_jni_set_items_arrayI;
			[global::Android.Runtime.RegisterAttribute ("jni_set_items", "([I)V", "GetJni_set_items_arrayIHandler")]
			public virtual void Jni_set_items (int[] p0)
			{
				if (id_jni_set_items_arrayI == IntPtr.Zero)
					id_jni_set_items_arrayI = JNIEnv.GetMethodID (class_ref, "jni_set_items", "([I)V");
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				// Uses a virtual call when the object is exactly CISO and a nonvirtual call on
				// ThresholdClass for managed subclasses. This keeps a subclass override that calls
				// the base method from looping back into itself.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_items_arrayI, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_items", "([I)V"), new JValue (native_p0));
				// After the Java call returns, the Java array contents are copied into p0, so
				// Java-side edits reach the caller; the temporary local reference is then deleted.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			static IntPtr reserved_jfieldId;

			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Same byte[] getter pattern as CGPS.Reserved, but the field ID is resolved
					// against the cISO Java class and cached separately.
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);			JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
			static Delegate cb_jni_set_reserved_arrayB;
#pragma warning disable 0169
			/// <summary>
			/// Supplies the cached connector delegate for Java calls to jni_set_reserved on cISO
			/// objects whose managed type overrides it.
			/// </summary>
			static Delegate GetJni_set_reserved_arrayBHandler ()
			{
				if (cb_jni_set_reserved_arrayB == null)
					cb_jni_set_reserved_arrayB = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_Jni_set_reserved_arrayB));
				return cb_jni_set_reserved_arrayB;
			}

			/// <summary>
			/// Converts the Java byte[] to managed form, dispatches to the managed
			/// Jni_set_reserved, and writes the possibly changed bytes back into the Java array.
			/// </summary>
			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var __this = global::Java.Lang.Object.GetObject<Com.Allavia.SDK.Aofcameralib.WifiComPacket.CISO> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_reserved (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
#pragma warning restore 0169

			static IntPtr id_jni_set_reserved_arrayB;
			static IntPtr value_jfieldId;

			/// <summary>
			/// Reads and writes the Java int field value, resolving the field ID on first use and
			/// reusing the cached ID after that.
			/// </summary>
			[Register ("value")]
			public int Value {
				get {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					return JNIEnv.GetIntField (Handle, value_jfieldId);
				}
				set {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					JNIEnv.SetField (Handle, value_jfieldId, value);
				}
			}
		}
	}
}
