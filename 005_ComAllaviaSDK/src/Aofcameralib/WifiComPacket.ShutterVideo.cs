/*
 * Exposes five nested Java classes of WifiComPacket to C# through JNI, so managed code reads and
 * writes their Java fields and calls their Java methods on the same Java object. Each wrapper
 * finds its Java class through class_ref. It looks up field and method IDs on first use and keeps
 * them in static fields shared by all instances of that wrapper. Field properties move values or
 * whole arrays across the boundary on every access. The jni_set_* methods copy an array into Java,
 * call the Java method, then copy the array back, while static n_* callbacks let Java reach
 * overrides in managed subclasses.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket']"
	public partial class WifiComPacket : global::Java.Lang.Object {
		/// <summary>
		/// Binds to the existing Java nested class cShutter by its registered name;
		/// DoNotGenerateAcw means no Java peer class is produced for this type itself.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cShutter", DoNotGenerateAcw=true)]
		public class CShutter : global::Java.Lang.Object {
			/// <summary>
			/// Mirrors the Java constant MAX_SHUTTER_ITEM_NUM; a C# const is copied into every
			/// caller at build time, so changing it here does not change the Java side, and the two
			/// must be kept equal by hand.
			/// </summary>
			[global::Android.Runtime.Register ("MAX_SHUTTER_ITEM_NUM")]
			public const int MaxShutterItemNum = 66;

			/// <summary>
			/// Cached JNI field ID for the Java int field count; a field ID stays valid while its
			/// class is loaded, so one lookup serves every instance, and IntPtr.Zero marks it as
			/// not yet looked up.
			/// </summary>
			static IntPtr count_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cShutter']/field[@name='count']"
			[Register ("count")]
			public int Count {
				get {
					// Looks the field up on first access with signature I (Java int), then reads
					// it straight from this object's Java peer, so the value is never held on the
					// managed side.
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					return JNIEnv.GetIntField (Handle, count_jfieldId);
				}
				set {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					// Writes straight into the Java field with no range check, so any int,
					// negative ones included, reaches Java as given.
					JNIEnv.SetField (Handle, count_jfieldId, value);
				}
			}

			/// <summary>
			/// Cached field ID for the Java int[] field items, resolved with the array signature
			/// [I.
			/// </summary>
			static IntPtr items_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cShutter']/field[@name='items']"
			[Register ("items")]
			public global::System.Collections.Generic.IList<int> Items {
				get {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// Each read fetches the array currently stored in the Java field and wraps it;
					// TransferLocalRef hands the local reference from GetObjectField over to the
					// wrapper. Replacing the field later does not change a list obtained before.
					return Android.Runtime.JavaArray<int>.FromJniHandle (JNIEnv.GetObjectField (Handle, items_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// ToLocalJniHandle builds a new Java int array from the list as a local
					// reference. SetField stores it in the field, which holds its own reference,
					// so the local one is released afterwards to keep the JNI local reference
					// table from filling in loops. Releasing it before SetField would hand Java a
					// dead reference.
					IntPtr native_value = Android.Runtime.JavaArray<int>.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, items_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Same pattern as items, for the Java byte[] field reserved with signature [B.
			/// </summary>
			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cShutter']/field[@name='reserved']"
			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					return Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Java bytes are signed, so a C# byte such as 200 appears as -56 to Java code,
					// though it reads back as 200 here.
					IntPtr native_value = Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Cached field ID for the Java int field value; Value reads and writes it the same way
			/// Count does.
			/// </summary>
			static IntPtr value_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cShutter']/field[@name='value']"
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
			/// <summary>
			/// Holds the JNI class reference once FindClass has found it; passing it by ref lets
			/// class_ref reuse it instead of searching on every access.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					// The $ in the name is the JNI form of a nested class, here cShutter inside
					// WifiComPacket.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cShutter", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType drive the dispatch in the jni_set_* methods: a call
			/// is virtual only when the runtime type is exactly CShutter.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CShutter); }
			}

			/// <summary>
			/// Used by the runtime to wrap an existing Java cShutter; transfer says whether this
			/// wrapper takes over the given reference or only borrows it.
			/// </summary>
			protected CShutter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Cached delegate for the Java-to-managed callback of jni_set_items; a static field
			/// keeps it reachable for as long as Java may call it.
			/// </summary>
			static Delegate cb_jni_set_items_arrayI;
      #pragma warning disable 0169
			/// <summary>
			/// Named in the Register attribute of Jni_set_items; the runtime calls it when a
			/// managed subclass overrides that method. It builds the wrapped delegate once and
			/// returns the same one afterwards.
			/// </summary>
			static Delegate GetJni_set_items_arrayIHandler ()
			{
				if (cb_jni_set_items_arrayI == null)
					cb_jni_set_items_arrayI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_items_arrayI);
				return cb_jni_set_items_arrayI;
			}

			/// <summary>
			/// Entry point for Java calls into an override; DoNotTransfer is used because the JNI
			/// caller still owns both references. The Java array is copied into a new managed int[]
			/// and the virtual method runs on it. The contents are then copied back into the Java
			/// array so the Java caller sees any change the override made.
			/// </summary>
			static void n_Jni_set_items_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				CShutter __this = global::Java.Lang.Object.GetObject<Com.Allavia.SDK.Aofcameralib.WifiComPacket.CShutter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
				__this.Jni_set_items (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
      #pragma warning restore 0169

			/// <summary>
			/// Cached method ID for jni_set_items with signature ([I)V, which takes an int[] and
			/// returns void.
			/// </summary>
			static IntPtr id_jni_set_items_arrayI;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cShutter']/method[@name='jni_set_items' and count(parameter)=1 and parameter[1][@type='int[]']]"
			[Register ("jni_set_items", "([I)V", "GetJni_set_items_arrayIHandler")]
			public virtual unsafe void Jni_set_items (int[] p0)
			{
				if (id_jni_set_items_arrayI == IntPtr.Zero)
					id_jni_set_items_arrayI = JNIEnv.GetMethodID (class_ref, "jni_set_items", "([I)V");
				// Copies p0 into a new Java array; for a null p0 the copy-back and release below
				// are skipped.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				// A normal virtual call is made only when the runtime type is exactly CShutter.
				// For a managed subclass, a virtual call could come back through
				// n_Jni_set_items_arrayI into the override and loop. So the Java implementation of
				// cShutter is called non-virtually instead, with its method ID looked up on each
				// such call.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_items_arrayI, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_items", "([I)V"), new JValue (native_p0));
				// Copies the Java array back into p0 so element changes made on the Java side
				// reach the caller, then releases the local reference. Example: with p0 = {1, 2},
				// if the Java method stores 5 in element 0, p0 is {5, 2} on return.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Same callback machinery as for jni_set_items, here for jni_set_reserved with a
			/// byte[] argument.
			/// </summary>
			static Delegate cb_jni_set_reserved_arrayB;
      #pragma warning disable 0169
			static Delegate GetJni_set_reserved_arrayBHandler ()
			{
				if (cb_jni_set_reserved_arrayB == null)
					cb_jni_set_reserved_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_reserved_arrayB);
				return cb_jni_set_reserved_arrayB;
			}

			/// <summary>
			/// Mirrors n_Jni_set_items_arrayI with a managed byte[] copy that is written back to
			/// the Java array after the override runs.
			/// </summary>
			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				CShutter __this = global::Java.Lang.Object.GetObject<Com.Allavia.SDK.Aofcameralib.WifiComPacket.CShutter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_reserved (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
      #pragma warning restore 0169

			static IntPtr id_jni_set_reserved_arrayB;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cShutter']/method[@name='jni_set_reserved' and count(parameter)=1 and parameter[1][@type='byte[]']]"
			[Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public virtual unsafe void Jni_set_reserved (byte[] p0)
			{
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
				// Same copy-in, call, copy-back sequence as Jni_set_items, with signature ([B)V.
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

		/// <summary>
		/// Wraps the Java nested class cTimeElapse; its members match CShutter's one for one, but
		/// it has its own cached IDs and class handle, since static fields belong to each class
		/// separately.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cTimeElapse", DoNotGenerateAcw=true)]
		public class CTimeElapse : global::Java.Lang.Object {
			/// <summary>
			/// Mirrors the Java constant MAX_TIME_LAPSE_ITEM_NUM and, like the shutter constant,
			/// must be kept equal to it by hand.
			/// </summary>
			[global::Android.Runtime.Register ("MAX_TIME_LAPSE_ITEM_NUM")]
			public const int MaxTimeLapseItemNum = 16;

			/// <summary>
			/// Kept apart from CShutter's cache because a field ID belongs to the class it was
			/// looked up in.
			/// </summary>
			static IntPtr count_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cTimeElapse']/field[@name='count']"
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

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cTimeElapse']/field[@name='items']"
			[Register ("items")]
			public global::System.Collections.Generic.IList<int> Items {
				get {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// Each read returns a fresh wrapper over the array stored in the Java field at
					// that moment.
					return Android.Runtime.JavaArray<int>.FromJniHandle (JNIEnv.GetObjectField (Handle, items_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					IntPtr native_value = Android.Runtime.JavaArray<int>.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, items_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cTimeElapse']/field[@name='reserved']"
			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					return Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					IntPtr native_value = Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			static IntPtr value_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cTimeElapse']/field[@name='value']"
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
			/// <summary>
			/// Class handle for cTimeElapse, cached through FindClass the same way as in CShutter.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cTimeElapse", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CTimeElapse); }
			}

			protected CTimeElapse (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static Delegate cb_jni_set_items_arrayI;
      #pragma warning disable 0169
			static Delegate GetJni_set_items_arrayIHandler ()
			{
				if (cb_jni_set_items_arrayI == null)
					cb_jni_set_items_arrayI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_items_arrayI);
				return cb_jni_set_items_arrayI;
			}

			/// <summary>
			/// Java-side calls to an overriding subclass arrive here; the array is copied in,
			/// passed to the override, and copied back out.
			/// </summary>
			static void n_Jni_set_items_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				CTimeElapse __this = global::Java.Lang.Object.GetObject<Com.Allavia.SDK.Aofcameralib.WifiComPacket.CTimeElapse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
				__this.Jni_set_items (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
      #pragma warning restore 0169

			static IntPtr id_jni_set_items_arrayI;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cTimeElapse']/method[@name='jni_set_items' and count(parameter)=1 and parameter[1][@type='int[]']]"
			[Register ("jni_set_items", "([I)V", "GetJni_set_items_arrayIHandler")]
			public virtual unsafe void Jni_set_items (int[] p0)
			{
				if (id_jni_set_items_arrayI == IntPtr.Zero)
					id_jni_set_items_arrayI = JNIEnv.GetMethodID (class_ref, "jni_set_items", "([I)V");
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				// The call is virtual only for an exact CTimeElapse; a subclass gets the
				// non-virtual call so the Java implementation runs rather than the override.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_items_arrayI, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_items", "([I)V"), new JValue (native_p0));
				// The copy-back happens only for a non-null p0, so a null argument leaves nothing
				// to release.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			static Delegate cb_jni_set_reserved_arrayB;
      #pragma warning disable 0169
			static Delegate GetJni_set_reserved_arrayBHandler ()
			{
				if (cb_jni_set_reserved_arrayB == null)
					cb_jni_set_reserved_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_reserved_arrayB);
				return cb_jni_set_reserved_arrayB;
			}

			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				CTimeElapse __this = global::Java.Lang.Object.GetObject<Com.Allavia.SDK.Aofcameralib.WifiComPacket.CTimeElapse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_reserved (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
      #pragma warning restore 0169

			static IntPtr id_jni_set_reserved_arrayB;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cTimeElapse']/method[@name='jni_set_reserved' and count(parameter)=1 and parameter[1][@type='byte[]']]"
			[Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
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

		/// <summary>
		/// Wraps cUnfold_Mode, which carries only unfold mode constants and a constructor; it binds
		/// no fields or methods.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cUnfold_Mode", DoNotGenerateAcw=true)]
		public class CUnfold_Mode : global::Java.Lang.Object {
			/// <summary>
			/// The four modes take the values 1 to 4 in the order front, seg, ring, dome; none uses
			/// 0, so a zero value matches no named mode.
			/// </summary>
			[global::Android.Runtime.Register ("UNFOLD_MODE_DOME")]
			public const int UnfoldModeDome = 4;

			[global::Android.Runtime.Register ("UNFOLD_MODE_FRONT")]
			public const int UnfoldModeFront = 1;

			[global::Android.Runtime.Register ("UNFOLD_MODE_RING")]
			public const int UnfoldModeRing = 3;

			[global::Android.Runtime.Register ("UNFOLD_MODE_SEG")]
			public const int UnfoldModeSeg = 2;
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cUnfold_Mode", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CUnfold_Mode); }
			}

			/// <summary>
			/// Used by the runtime to wrap an existing Java cUnfold_Mode without creating a new
			/// one.
			/// </summary>
			protected CUnfold_Mode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Cached ID of the Java constructor taking the enclosing WifiComPacket; a Java inner
			/// class receives its outer instance as a constructor argument, which __self supplies.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cUnfold_Mode']/constructor[@name='WifiComPacket.cUnfold_Mode' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CUnfold_Mode (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// If a handle is already set, the Java object already exists, so nothing more is
				// created.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;

				// For a managed subclass, the object to create is the subclass's own Java peer.
				// The constructor signature is built from the JNI name of the type that declares
				// the runtime type. Example: a declaring type named
				// com/allavia/SDK/aofcameralib/WifiComPacket gives
				// (Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V.
				if (GetType () != typeof (CUnfold_Mode)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "(L" + JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType) + ";)V", new JValue (__self));
					return;
				}

				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				// Creation is split in two steps. StartCreateInstance allocates the Java object,
				// and SetHandle binds it to this wrapper with ownership of the local reference.
				// FinishCreateInstance then runs the Java constructor, so the managed peer is
				// already bound while construction runs.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}

		}

		/// <summary>
		/// Wraps cVideo_ENC_ATTR; only its jni_set_reserved method is bound here, with no field
		/// accessors.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cVideo_ENC_ATTR", DoNotGenerateAcw=true)]
		public class CVideo_ENC_ATTR : global::Java.Lang.Object {
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cVideo_ENC_ATTR", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CVideo_ENC_ATTR); }
			}

			protected CVideo_ENC_ATTR (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static Delegate cb_jni_set_reserved_arrayB;
      #pragma warning disable 0169
			static Delegate GetJni_set_reserved_arrayBHandler ()
			{
				if (cb_jni_set_reserved_arrayB == null)
					cb_jni_set_reserved_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_reserved_arrayB);
				return cb_jni_set_reserved_arrayB;
			}

			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// Callback path for a subclass override: the Java byte array is copied in, handed
				// to Jni_set_reserved, and copied back.
				CVideo_ENC_ATTR __this = global::Java.Lang.Object.GetObject<Com.Allavia.SDK.Aofcameralib.WifiComPacket.CVideo_ENC_ATTR> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_reserved (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
      #pragma warning restore 0169

			static IntPtr id_jni_set_reserved_arrayB;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cVideo_ENC_ATTR']/method[@name='jni_set_reserved' and count(parameter)=1 and parameter[1][@type='byte[]']]"
			[Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public virtual unsafe void Jni_set_reserved (byte[] p0)
			{
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
				// Copies p0 into Java and dispatches like the other jni_set_* methods, then copies
				// the possibly changed bytes back into p0.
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

		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cWifi_FW_FileName", DoNotGenerateAcw=true)]
		public partial class CWifi_FW_FileName : global::Java.Lang.Object {
			/// <summary>
			/// Mirrors the Java constant WIFI_FW_FILE_NAME_SZ; like the other constants, its value
			/// is copied into callers at build time.
			/// </summary>
			[global::Android.Runtime.Register ("WIFI_FW_FILE_NAME_SZ")]
			public const int WifiFwFileNameSz = 256;
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cWifi_FW_FileName", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CWifi_FW_FileName); }
			}

			protected CWifi_FW_FileName (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Constructor ID for cWifi_FW_FileName, whose constructor follows the same two-path
			/// creation as CUnfold_Mode.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cWifi_FW_FileName']/constructor[@name='WifiComPacket.cWifi_FW_FileName' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CWifi_FW_FileName (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;

				// A managed subclass is created through its own Java peer, with the signature
				// built from its declaring type.
				if (GetType () != typeof (CWifi_FW_FileName)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "(L" + JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType) + ";)V", new JValue (__self));
					return;
				}

				// An exact cWifi_FW_FileName uses the cached constructor ID, looked up once with
				// the outer WifiComPacket as its only parameter.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}

			/// <summary>
			/// Cached callback delegate for jni_set_fw_file_name, built once by the handler below.
			/// </summary>
			static Delegate cb_jni_set_fw_file_name_arrayB;
      #pragma warning disable 0169
			static Delegate GetJni_set_fw_file_name_arrayBHandler ()
			{
				if (cb_jni_set_fw_file_name_arrayB == null)
					cb_jni_set_fw_file_name_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_fw_file_name_arrayB);
				return cb_jni_set_fw_file_name_arrayB;
			}

			/// <summary>
			/// Called from Java: copies the incoming byte array into managed memory and passes it
			/// to Jni_set_fw_file_name. The result is then copied back so the Java caller sees any
			/// change.
			/// </summary>
			static void n_Jni_set_fw_file_name_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				CWifi_FW_FileName __this = global::Java.Lang.Object.GetObject<Com.Allavia.SDK.Aofcameralib.WifiComPacket.CWifi_FW_FileName> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_fw_file_name (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
      #pragma warning restore 0169

			/// <summary>
			/// Cached method ID for jni_set_fw_file_name; it stays IntPtr.Zero until first looked
			/// up.
			/// </summary>
			static IntPtr id_jni_set_fw_file_name_arrayB;
		}
	}
}
