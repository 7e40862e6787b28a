/*
 * Wraps nested Java classes of WifiComPacket so .NET code can read their fields and call their
 * methods through JNI handles. Each wrapper resolves its Java class, field IDs and method IDs on
 * first use and caches them in static fields for later calls. Methods that take arrays copy the
 * managed array into a new Java array, call Java, then copy the contents back, and the
 * Java-to-managed callbacks do the same in reverse. Public constructors create a new Java object
 * tied to a parent WifiComPacket, and protected (IntPtr, JniHandleOwnership) constructors wrap an
 * existing Java reference. CEV_VALUE numbers its entries from 0 for N30 up to 8 for N03, then 9
 * for P00 up to 18 for P30, and EvValueCount 19 equals that count; CFocus_Result defines -1 and 1.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib
{
	[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket", DoNotGenerateAcw=true)]
	public partial class WifiComPacket : global::Java.Lang.Object {

		public partial class CDsc_G_Sensor : global::Java.Lang.Object {

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cDsc_G_Sensor']/constructor[@name='WifiComPacket.cDsc_G_Sensor' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public CDsc_G_Sensor (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A non-zero Handle means this wrapper is already bound to a Java instance, so
				// returning here keeps a second Java object from being created for the same
				// wrapper.
				if (Handle != IntPtr.Zero)
					return;

				// A managed subclass needs a Java object of its own registered Java type rather
				// than cDsc_G_Sensor, so the constructor is found from the runtime type instead of
				// the cached constructor ID.
				if (GetType () != typeof (CDsc_G_Sensor)) {
					// The signature is built at runtime from the declaring type's JNI name: for a
					// name N it becomes "(LN;)V", one object parameter and a void return.
					// StartCreateInstance allocates the object and returns a local reference that
					// SetHandle takes ownership of.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// Creation is split in two so Handle is already set when the Java constructor
					// runs; a callback into managed code during that constructor can then find
					// this wrapper.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					// Returning here skips the base-type path below, so exactly one Java object is
					// created per constructor call.
					return;
				}

				// The constructor ID is looked up once and reused by later instances; "<init>" is
				// the JNI name for a Java constructor.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				// Same two-phase creation as the subclass path, but against the bound class and
				// its cached constructor ID, with the parent WifiComPacket as the single argument.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}
		}

		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cDynamic_Key", DoNotGenerateAcw=true)]
		
		public partial class CDynamic_Key : global::Java.Lang.Object {

			/// <summary>
			/// Field ID for the Java byte-array field "key"; it stays zero until the first get or
			/// set of Key looks it up.
			/// </summary>
			static IntPtr key_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cDynamic_Key']/field[@name='key']"
			[Register ("key")]
			public unsafe global::System.Collections.Generic.IList<byte> Key {
				// Every read fetches the field from Java again, so the value reflects the array
				// the Java field references at that moment.
				get {
					if (key_jfieldId == IntPtr.Zero)
						key_jfieldId = JNIEnv.GetFieldID (class_ref, "key", "[B");
					// GetObjectField returns a new local reference; TransferLocalRef hands it to
					// the JavaArray wrapper, so the caller does not release it.
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, key_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (key_jfieldId == IntPtr.Zero)
						key_jfieldId = JNIEnv.GetFieldID (class_ref, "key", "[B");
					// ToLocalJniHandle builds a new Java byte array from the managed list, and the
					// field is pointed at that new array rather than the old array being filled
					// in.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, key_jfieldId, native_value);
					// Once the field holds the array, the local reference is no longer needed;
					// releasing it stops the JNI local reference table from growing when the
					// setter runs in a loop.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Cached the same lazy way as key_jfieldId, for the "reserved" byte-array field.
			/// </summary>
			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cDynamic_Key']/field[@name='reserved']"
			[Register ("reserved")]
			public unsafe global::System.Collections.Generic.IList<byte> Reserved {
				// Works like Key: a lazy field ID, and a read returns a wrapper that takes over
				// the local reference.
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// As in the Key setter, a fresh Java array replaces the field's value and its
					// local reference is released after the store.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
			/// <summary>
			/// Holds the class reference once FindClass has resolved it; the new modifier hides the
			/// member of the same name inherited from Java.Lang.Object.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					// FindClass fills java_class_handle by reference on the first call and returns
					// the stored value afterwards; the "$" in the name marks cDynamic_Key as
					// nested inside WifiComPacket.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cDynamic_Key", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType mark where the bound Java class ends: method
			/// wrappers use a virtual call when the object is exactly CDynamic_Key and a nonvirtual
			/// call to this class's Java code when it is a managed subclass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CDynamic_Key); }
			}

			/// <summary>
			/// Delegate for Java-to-managed calls of jni_set_key, created at most once by the
			/// handler getter below.
			/// </summary>
			static Delegate cb_jni_set_key_arrayB;
#pragma warning disable 0169
			/// <summary>
			/// Named by string in the Register attribute on Jni_set_key and found through that
			/// name, which is why the unused-member warning is suppressed around it.
			/// </summary>
			static Delegate GetJni_set_key_arrayBHandler ()
			{
				// CreateDelegate wraps n_Jni_set_key_arrayB once; later calls return the same
				// delegate.
				if (cb_jni_set_key_arrayB == null)
					cb_jni_set_key_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_key_arrayB);
				return cb_jni_set_key_arrayB;
			}

			/// <summary>
			/// Entry point from Java: jnienv is the calling thread's JNI environment, native__this
			/// the Java object and native_p0 the byte-array argument.
			/// </summary>
			static void n_Jni_set_key_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// DoNotTransfer because the reference still belongs to the Java caller; GetObject
				// returns the managed wrapper for that Java object.
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CDynamic_Key __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CDynamic_Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// GetArray copies the Java array into a new managed byte[], so the managed method
				// works on a copy, not on Java memory.
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_key (p0);
				// Copying the managed bytes back lets the Java caller see any change the override
				// made; when Java passes null, p0 is null and there is nothing to copy.
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached method ID used only on the virtual-call path below.
			/// </summary>
			static IntPtr id_jni_set_key_arrayB;
			/// <summary>
			/// Maps this method to the Java method jni_set_key with signature ([B)V, one byte array
			/// and a void return, and names the handler getter used when a managed subclass
			/// overrides it.
			/// </summary>
			[Register ("jni_set_key", "([B)V", "GetJni_set_key_arrayBHandler")]
			public virtual unsafe void Jni_set_key (byte[] p0)
			{
				if (id_jni_set_key_arrayB == IntPtr.Zero)
					id_jni_set_key_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_key", "([B)V");
				// NewArray makes a Java byte array holding a copy of p0; for a 4-byte p0 the Java
				// method receives its own 4-element array with the same values.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				// For an exact CDynamic_Key a virtual call lets Java dispatch normally. For a
				// managed subclass, a virtual call would come back through n_Jni_set_key_arrayB
				// into the override and recurse, so the bound Java method is called nonvirtually;
				// its method ID is looked up on every such call.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_key_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_key", "([B)V"), new JValue (native_p0));
				// The Java array is copied back into p0 so changes made by the Java method reach
				// the caller, then its local reference is released; with a null p0 both steps are
				// skipped.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Callback delegate for Java calls of jni_set_reserved, built on first request like
			/// cb_jni_set_key_arrayB.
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
			/// Mirrors n_Jni_set_key_arrayB: copy the Java array in, call the managed method, then
			/// copy the bytes back to Java.
			/// </summary>
			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CDynamic_Key __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CDynamic_Key> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_reserved (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
#pragma warning restore 0169

			static IntPtr id_jni_set_reserved_arrayB;
			[Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public virtual unsafe void Jni_set_reserved (byte[] p0)
			{
				// Method ID for jni_set_reserved, resolved once for the virtual-call path.
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				// Same dispatch rule as Jni_set_key: virtual for the exact type, nonvirtual for a
				// managed subclass to avoid re-entering the override.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_reserved_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_reserved", "([B)V"), new JValue (native_p0));
				// Copy-back and release happen only for a non-null argument, as in Jni_set_key.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Wraps an existing Java reference without creating a Java object; transfer decides
			/// whether this wrapper takes ownership of javaReference. CDynamic_Key has no public
			/// constructor, so its instances only wrap Java objects that already exist.
			/// </summary>
			protected CDynamic_Key (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cEV", DoNotGenerateAcw=true)]
		
		public partial class CEV : global::Java.Lang.Object {


			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV']/field[@name='MAX_EV_ITEM_NUM']"
			[Register ("MAX_EV_ITEM_NUM")]
			public const int MaxEvItemNum = (int) 30;
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					// Resolves and caches the nested Java class cEV, as class_ref does for
					// cDynamic_Key.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cEV", ref java_class_handle);
				}
			}

			/// <summary>
			/// Threshold members for CEV; they pick virtual or nonvirtual dispatch in Jni_set_items
			/// and Jni_set_reserved.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CEV); }
			}

			/// <summary>
			/// Callback delegate for jni_set_items, whose Java parameter is an int array rather
			/// than a byte array.
			/// </summary>
			static Delegate cb_jni_set_items_arrayI;
#pragma warning disable 0169
			static Delegate GetJni_set_items_arrayIHandler ()
			{
				if (cb_jni_set_items_arrayI == null)
					cb_jni_set_items_arrayI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_items_arrayI);
				return cb_jni_set_items_arrayI;
			}

			/// <summary>
			/// Same flow as the byte-array callbacks, but GetArray with typeof(int) yields an int[]
			/// and CopyArray writes ints back.
			/// </summary>
			static void n_Jni_set_items_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CEV __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CEV> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
				__this.Jni_set_items (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
#pragma warning restore 0169

			static IntPtr id_jni_set_items_arrayI;
			/// <summary>
			/// The "[I" in the signature is the JNI descriptor for int[].
			/// </summary>
			[Register ("jni_set_items", "([I)V", "GetJni_set_items_arrayIHandler")]
			public virtual unsafe void Jni_set_items (int[] p0)
			{
				if (id_jni_set_items_arrayI == IntPtr.Zero)
					id_jni_set_items_arrayI = JNIEnv.GetMethodID (class_ref, "jni_set_items", "([I)V");
				// Example: p0 {1, 2, 3} becomes a Java int[3]; if the Java method sets element 0
				// to 7, the copy-back after the call leaves p0 as {7, 2, 3}.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				// Virtual call for an exact CEV, nonvirtual call to the bound Java code for a
				// managed subclass.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_items_arrayI, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_items", "([I)V"), new JValue (native_p0));
				// Skipped for a null p0, so a null argument produces no copy-back and no release.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// CEV's own callback delegate for jni_set_reserved; these statics are separate from
			/// the same-named ones in CDynamic_Key because each nested class has its own.
			/// </summary>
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
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CEV __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CEV> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				// The managed method gets a copied byte[]; its changes are written back to the
				// Java array after it returns.
				__this.Jni_set_reserved (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
#pragma warning restore 0169

			static IntPtr id_jni_set_reserved_arrayB;
			[Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public virtual unsafe void Jni_set_reserved (byte[] p0)
			{
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
				// Same copy-in, call, copy-back sequence as Jni_set_items, with a byte array.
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

			/// <summary>
			/// Protected wrapping constructor; CEV declares no public constructor, so its instances
			/// wrap existing Java objects.
			/// </summary>
			protected CEV (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cEV_VALUE", DoNotGenerateAcw=true)]
		
		public partial class CEV_VALUE : global::Java.Lang.Object {


			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_COUNT']"
			[Register ("EV_VALUE_COUNT")]
			public const int EvValueCount = (int) 19;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_N03']"
			[Register ("EV_VALUE_N03")]
			public const int EvValueN03 = (int) 8;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_N07']"
			[Register ("EV_VALUE_N07")]
			public const int EvValueN07 = (int) 7;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_N10']"
			[Register ("EV_VALUE_N10")]
			public const int EvValueN10 = (int) 6;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_N13']"
			[Register ("EV_VALUE_N13")]
			public const int EvValueN13 = (int) 5;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_N17']"
			[Register ("EV_VALUE_N17")]
			public const int EvValueN17 = (int) 4;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_N20']"
			[Register ("EV_VALUE_N20")]
			public const int EvValueN20 = (int) 3;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_N23']"
			[Register ("EV_VALUE_N23")]
			public const int EvValueN23 = (int) 2;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_N27']"
			[Register ("EV_VALUE_N27")]
			public const int EvValueN27 = (int) 1;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_N30']"
			[Register ("EV_VALUE_N30")]
			public const int EvValueN30 = (int) 0;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_P00']"
			[Register ("EV_VALUE_P00")]
			public const int EvValueP00 = (int) 9;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_P03']"
			[Register ("EV_VALUE_P03")]
			public const int EvValueP03 = (int) 10;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_P07']"
			[Register ("EV_VALUE_P07")]
			public const int EvValueP07 = (int) 11;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_P10']"
			[Register ("EV_VALUE_P10")]
			public const int EvValueP10 = (int) 12;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_P13']"
			[Register ("EV_VALUE_P13")]
			public const int EvValueP13 = (int) 13;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_P17']"
			[Register ("EV_VALUE_P17")]
			public const int EvValueP17 = (int) 14;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_P20']"
			[Register ("EV_VALUE_P20")]
			public const int EvValueP20 = (int) 15;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_P23']"
			[Register ("EV_VALUE_P23")]
			public const int EvValueP23 = (int) 16;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_P27']"
			[Register ("EV_VALUE_P27")]
			public const int EvValueP27 = (int) 17;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/field[@name='EV_VALUE_P30']"
			[Register ("EV_VALUE_P30")]
			public const int EvValueP30 = (int) 18;
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					// Resolves the nested Java class cEV_VALUE once and caches it in
					// java_class_handle.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cEV_VALUE", ref java_class_handle);
				}
			}

			/// <summary>
			/// Threshold members used by the two-phase constructor below to tell an exact CEV_VALUE
			/// from a managed subclass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CEV_VALUE); }
			}

			/// <summary>
			/// Constructor ID shared by all CEV_VALUE instances, set by the first constructor call
			/// that takes the base-type path.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cEV_VALUE']/constructor[@name='WifiComPacket.cEV_VALUE' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public CEV_VALUE (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A wrapper that already has a Java object is left as it is.
				if (Handle != IntPtr.Zero)
					return;

				// Subclass path: the Java constructor is found by the runtime type, with a
				// signature built from the declaring type's JNI name, as in CDsc_G_Sensor.
				if (GetType () != typeof (CEV_VALUE)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// Finishing after SetHandle means Handle is valid while the Java constructor
					// runs.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					return;
				}

				// Base-type path: the cached ID for cEV_VALUE(WifiComPacket) is resolved on first
				// use.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor with the parent WifiComPacket as its argument.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}

			/// <summary>
			/// Wraps an existing Java cEV_VALUE reference without creating a new object.
			/// </summary>
			protected CEV_VALUE (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cFocusPos", DoNotGenerateAcw=true)]
		
		public partial class CFocusPos : global::Java.Lang.Object {

			/// <summary>
			/// Field ID for cFocusPos's "reserved" byte array, looked up on the first access.
			/// </summary>
			static IntPtr reserved_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cFocusPos']/field[@name='reserved']"
			[Register ("reserved")]
			public unsafe global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Returns a wrapper that owns the fetched local reference, as in the other
					// byte-array getters.
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (JNIEnv.GetObjectField (Handle, reserved_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Assigning Reserved replaces the Java field with a new array built from
					// value, then the local reference is released.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Field ID for the int field "result"; "I" is the JNI descriptor for int.
			/// </summary>
			static IntPtr result_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cFocusPos']/field[@name='result']"
			[Register ("result")]
			public int Result {
				get {
					if (result_jfieldId == IntPtr.Zero)
						result_jfieldId = JNIEnv.GetFieldID (class_ref, "result", "I");
					// GetIntField returns the value itself, so unlike the array fields there is no
					// local reference to manage.
					return JNIEnv.GetIntField (Handle, result_jfieldId);
				}
				set {
					if (result_jfieldId == IntPtr.Zero)
						result_jfieldId = JNIEnv.GetFieldID (class_ref, "result", "I");
					// Writes the int straight into the Java field with no array allocation or
					// copy.
					JNIEnv.SetField (Handle, result_jfieldId, value);
				}
			}

			/// <summary>
			/// Field ID for the int field "x", cached on the first get or set of X.
			/// </summary>
			static IntPtr x_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cFocusPos']/field[@name='x']"
			[Register ("x")]
			public int X {
				get {
					if (x_jfieldId == IntPtr.Zero)
						x_jfieldId = JNIEnv.GetFieldID (class_ref, "x", "I");
					// Reads the current value of the Java field on every access; nothing is cached
					// on the managed side except the field ID.
					return JNIEnv.GetIntField (Handle, x_jfieldId);
				}
				set {
					if (x_jfieldId == IntPtr.Zero)
						x_jfieldId = JNIEnv.GetFieldID (class_ref, "x", "I");
					JNIEnv.SetField (Handle, x_jfieldId, value);
				}
			}

			/// <summary>
			/// Field ID for the int field "y", cached like x_jfieldId.
			/// </summary>
			static IntPtr y_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cFocusPos']/field[@name='y']"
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
					// Stores the new value directly into the Java object's y field.
					JNIEnv.SetField (Handle, y_jfieldId, value);
				}
			}
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					// Resolves and caches the nested Java class cFocusPos.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cFocusPos", ref java_class_handle);
				}
			}

			/// <summary>
			/// Threshold members that pick virtual or nonvirtual dispatch in Jni_set_reserved.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CFocusPos); }
			}

			static Delegate cb_jni_set_reserved_arrayB;
#pragma warning disable 0169
			static Delegate GetJni_set_reserved_arrayBHandler ()
			{
				if (cb_jni_set_reserved_arrayB == null)
					cb_jni_set_reserved_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_reserved_arrayB);
				return cb_jni_set_reserved_arrayB;
			}

			/// <summary>
			/// Java-to-managed entry for jni_set_reserved: copy the array in, call the managed
			/// method, copy the bytes back.
			/// </summary>
			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CFocusPos __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CFocusPos> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_reserved (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
#pragma warning restore 0169

			static IntPtr id_jni_set_reserved_arrayB;
			[Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public virtual unsafe void Jni_set_reserved (byte[] p0)
			{
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
				// The Java method receives a new array copied from p0, not p0 itself.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_reserved_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_reserved", "([B)V"), new JValue (native_p0));
				// Copying back after the call is what makes changes made on the Java side show up
				// in p0.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Protected wrapping constructor; CFocusPos has no public constructor, so its
			/// instances wrap existing Java objects.
			/// </summary>
			protected CFocusPos (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cFocus_Result", DoNotGenerateAcw=true)]
		
		public partial class CFocus_Result : global::Java.Lang.Object {


			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cFocus_Result']/field[@name='FOCUS_POS_RESULT_FAIL']"
			[Register ("FOCUS_POS_RESULT_FAIL")]
			public const int FocusPosResultFail = (int) -1;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cFocus_Result']/field[@name='FOCUS_POS_RESULT_SUCCESS']"
			[Register ("FOCUS_POS_RESULT_SUCCESS")]
			public const int FocusPosResultSuccess = (int) 1;
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					// Resolves the nested Java class cFocus_Result, which this wrapper exposes
					// only through its two constants and the wrapping constructor.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cFocus_Result", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CFocus_Result); }
			}

			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;

			/// <summary>
			/// Wraps an existing Java cFocus_Result reference; transfer decides whether this
			/// wrapper takes ownership of it.
			/// </summary>
			protected CFocus_Result (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}
}
