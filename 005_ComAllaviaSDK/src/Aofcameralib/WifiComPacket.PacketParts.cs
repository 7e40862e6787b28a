/*
 * Exposes inner Java classes of WifiComPacket to C# through JNI. Each wrapper finds its Java class
 * by name, caches method and field IDs in static fields on first use, and forwards calls to the
 * Java object behind Handle. Calls run both ways: managed code calls the public virtual methods,
 * and Java reaches C# overrides through the static n_ callbacks returned by the handler getters
 * named in each Register attribute. Array arguments are copied into a fresh Java array before a
 * call and copied back afterwards, so writes made on either side reach the caller's array.
 * CPeriod_Cap also reads and writes Java fields directly on every property access.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

#pragma warning disable 1591

namespace Com.Allavia.SDK.Aofcameralib {
	public partial class WifiComPacket {

		public partial class CPacket : global::Java.Lang.Object {
			/// <summary>
			/// Supplies the callback that Java uses to reach a C# override of
			/// NewGetStruct2Class_cPacket; the delegate is built on the first request and kept in a
			/// static field, so later requests reuse the same instance.
			/// </summary>
			static Delegate GetNewGetStruct2Class_cPacket_arrayBHandler ()
			{
				if (cb_NewGetStruct2Class_cPacket_arrayB == null)
					cb_NewGetStruct2Class_cPacket_arrayB = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_NewGetStruct2Class_cPacket_arrayB);
				return cb_NewGetStruct2Class_cPacket_arrayB;
			}

			/// <summary>
			/// Runs when Java calls NewGetStruct2Class_cPacket on an object whose C# type overrides
			/// it. The Java this and array become managed values, the managed virtual method runs,
			/// and its int result goes back to Java unchanged.
			/// </summary>
			static int n_NewGetStruct2Class_cPacket_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// DoNotTransfer leaves the reference with the Java caller's frame, so this wrapper
				// lookup does not release it.
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The Java byte array is copied into a managed array; the null check below handles
				// a null Java argument.
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				int __ret = __this.NewGetStruct2Class_cPacket (p0);
				// Copying back lets bytes that the override wrote into p0 reach the array the Java
				// caller still holds.
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
				return __ret;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPacket']/method[@name='NewGetStruct2Class_cPacket' and count(parameter)=1 and parameter[1][@type='byte[]']]"
			[Register ("NewGetStruct2Class_cPacket", "([B)I", "GetNewGetStruct2Class_cPacket_arrayBHandler")]
			public virtual unsafe int NewGetStruct2Class_cPacket (byte[] p0)
			{
				// The method ID is resolved once through class_ref and cached; later calls skip
				// the lookup.
				if (id_NewGetStruct2Class_cPacket_arrayB == IntPtr.Zero)
					id_NewGetStruct2Class_cPacket_arrayB = JNIEnv.GetMethodID (class_ref, "NewGetStruct2Class_cPacket", "([B)I");
				// Java cannot see managed memory, so p0 is copied into a new Java byte array for
				// the duration of the call.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				int __ret;
				// An object of exactly this binding type gets a normal virtual call. A C# subclass
				// instead gets a nonvirtual call to the Java implementation, because a virtual
				// call would dispatch back into the subclass override. For example, an override
				// that calls base.NewGetStruct2Class_cPacket lands in the else branch, not in
				// itself again.
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallIntMethod  (Handle, id_NewGetStruct2Class_cPacket_arrayB, new JValue (native_p0));
				else
					__ret = JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "NewGetStruct2Class_cPacket", "([B)I"), new JValue (native_p0));
				// Changes the Java method made to the array are copied back into p0 before the
				// local reference is released. Without the release, repeated calls from a
				// long-running native thread could fill the JNI local reference table.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				return __ret;
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cPacket_Element_Info']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cPacket_Element_Info", DoNotGenerateAcw=true)]
		public class CPacket_Element_Info : global::Java.Lang.Object {

			/// <summary>
			/// Holds the Java class reference once class_ref has looked it up, and stays zero until
			/// then. The new modifier hides the base member of the same name, so this class
			/// resolves its own Java class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					// FindClass looks the class up by its JNI name on first access and stores the
					// handle in java_class_handle; later calls return the stored handle.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cPacket_Element_Info", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType mark the boundary between the Java class and
			/// managed subclasses; the method wrappers compare GetType() with ThresholdType to
			/// choose between a virtual and a nonvirtual call.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CPacket_Element_Info); }
			}

			/// <summary>
			/// Wraps a Java object that already exists; transfer states whether the wrapper takes
			/// over javaReference.
			/// </summary>
			protected CPacket_Element_Info (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Constructor ID for this exact type, looked up during the first construction that
			/// does not go through a subclass.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPacket_Element_Info']/constructor[@name='WifiComPacket.cPacket_Element_Info' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CPacket_Element_Info (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle that is already set means the Java object exists, and a second one must
				// not be created.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// The single JValue carries __self into the one WifiComPacket parameter of the
					// constructor signature.
					var __args = stackalloc JValue [1];
					__args [0] = new JValue (__self);
					// A C# subclass has its own Java type, so it is created by type. The signature
					// names the subclass's enclosing type; for a subclass nested in WifiComPacket
					// this gives "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V".
					if (GetType () != typeof (CPacket_Element_Info)) {
						string __id = "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V";
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), __id, __args),
								JniHandleOwnership.TransferLocalRef);
						// Runs the Java constructor on the object that StartCreateInstance
						// allocated, using the signature string built above rather than the cached
						// ID.
						JNIEnv.FinishCreateInstance (Handle, __id, __args);
						return;
					}

					if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
						id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
					// Creation happens in two steps. StartCreateInstance allocates the Java
					// object, and SetHandle attaches it with TransferLocalRef so the wrapper owns
					// the reference. Only then does FinishCreateInstance run the Java constructor,
					// so the managed peer already exists if that constructor calls overridden
					// methods.
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args);
				} finally {
				}
			}

			/// <summary>
			/// Static callback and method ID caches for jni_set_reserved, shared by every instance
			/// of this class and filled on first use.
			/// </summary>
			static Delegate cb_jni_set_reserved_arrayB;
			static IntPtr id_jni_set_reserved_arrayB;
			static Delegate GetJni_set_reserved_arrayBHandler ()
			{
				if (cb_jni_set_reserved_arrayB == null)
					cb_jni_set_reserved_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_reserved_arrayB);
				return cb_jni_set_reserved_arrayB;
			}

			/// <summary>
			/// Java-to-C# path for jni_set_reserved: the managed override receives a copy of the
			/// array, and its edits are written back to the Java array when it returns.
			/// </summary>
			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket_Element_Info __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket_Element_Info> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_reserved (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPacket_Element_Info']/method[@name='jni_set_reserved' and count(parameter)=1 and parameter[1][@type='byte[]']]"
			[Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public virtual unsafe void Jni_set_reserved (byte[] p0)
			{
				// The ID is resolved once from class_ref by name and the "([B)V" signature, which
				// means a byte array argument and no return value.
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				// This uses the same virtual or nonvirtual choice as the other wrappers, so a C#
				// override that calls its base does not recurse.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_reserved_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_reserved", "([B)V"), new JValue (native_p0));
				// Copies Java-side writes back into p0 and then frees the temporary Java array
				// reference.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cPacket_End']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cPacket_End", DoNotGenerateAcw=true)]
		public class CPacket_End : global::Java.Lang.Object {

			/// <summary>
			/// Cached Java class handle for cPacket_End; class_ref fills it on first access.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cPacket_End", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CPacket_End); }
			}

			/// <summary>
			/// Handle-taking constructor for wrapping a cPacket_End that Java already created.
			/// </summary>
			protected CPacket_End (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPacket_End']/constructor[@name='WifiComPacket.cPacket_End' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CPacket_End (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A constructor that finds a handle already attached does nothing more.
				if (Handle != IntPtr.Zero)
					return;

				try {
					var __args = stackalloc JValue [1];
					__args [0] = new JValue (__self);
					// A managed subclass needs its own Java type, so it is created by type and
					// signature string, and the cached constructor ID below is bypassed.
					if (GetType () != typeof (CPacket_End)) {
						string __id = "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V";
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), __id, __args),
								JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, __id, __args);
						return;
					}

					if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
						id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
					// Allocate first, attach the handle, then run the Java constructor, in the
					// same order as CPacket_Element_Info and for the same reason.
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args);
				} finally {
				}
			}

			/// <summary>
			/// Lazily filled caches for the jni_set_packend callback delegate and method ID.
			/// </summary>
			static Delegate cb_jni_set_packend_arrayB;
			static IntPtr id_jni_set_packend_arrayB;
			static Delegate GetJni_set_packend_arrayBHandler ()
			{
				if (cb_jni_set_packend_arrayB == null)
					cb_jni_set_packend_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_packend_arrayB);
				return cb_jni_set_packend_arrayB;
			}

			/// <summary>
			/// Called by Java when a C# subclass overrides Jni_set_packend; after the override
			/// runs, the managed array is copied back into the Java one.
			/// </summary>
			static void n_Jni_set_packend_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket_End __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket_End> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_packend (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPacket_End']/method[@name='jni_set_packend' and count(parameter)=1 and parameter[1][@type='byte[]']]"
			[Register ("jni_set_packend", "([B)V", "GetJni_set_packend_arrayBHandler")]
			public virtual unsafe void Jni_set_packend (byte[] p0)
			{
				// Resolved on the first call only; the signature declares one byte array argument
				// and a void result.
				if (id_jni_set_packend_arrayB == IntPtr.Zero)
					id_jni_set_packend_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_packend", "([B)V");
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				// Exact binding instances use a virtual call, and subclasses call the Java
				// implementation nonvirtually to avoid re-entering their own override.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_packend_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_packend", "([B)V"), new JValue (native_p0));
				// A null p0 skips both the copy-back and the release.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cPacket_Header']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cPacket_Header", DoNotGenerateAcw=true)]
		public class CPacket_Header : global::Java.Lang.Object {

			/// <summary>
			/// Cached class handle for cPacket_Header, looked up by JNI name on first use.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cPacket_Header", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CPacket_Header); }
			}

			/// <summary>
			/// Used when an existing Java cPacket_Header needs a managed wrapper.
			/// </summary>
			protected CPacket_Header (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPacket_Header']/constructor[@name='WifiComPacket.cPacket_Header' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CPacket_Header (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early if a Java object is already bound to this wrapper.
				if (Handle != IntPtr.Zero)
					return;

				try {
					var __args = stackalloc JValue [1];
					__args [0] = new JValue (__self);
					// For a subclass, the JNI signature is built from the enclosing type's JNI
					// name instead of the constant used below.
					if (GetType () != typeof (CPacket_Header)) {
						string __id = "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V";
						SetHandle (
								JNIEnv.StartCreateInstance (GetType (), __id, __args),
								JniHandleOwnership.TransferLocalRef);
						JNIEnv.FinishCreateInstance (Handle, __id, __args);
						return;
					}

					if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
						id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
					// The wrapper takes ownership of the new local reference before the Java
					// constructor runs.
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args);
				} finally {
				}
			}

			/// <summary>
			/// Caches for this class's jni_set_reserved, kept apart from CPacket_Element_Info's
			/// fields of the same name.
			/// </summary>
			static Delegate cb_jni_set_reserved_arrayB;
			static IntPtr id_jni_set_reserved_arrayB;
			static Delegate GetJni_set_reserved_arrayBHandler ()
			{
				if (cb_jni_set_reserved_arrayB == null)
					cb_jni_set_reserved_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_reserved_arrayB);
				return cb_jni_set_reserved_arrayB;
			}

			/// <summary>
			/// The Java-to-C# bridge copies the array in, calls the override, and copies any
			/// changes back out.
			/// </summary>
			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket_Header __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket_Header> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_reserved (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPacket_Header']/method[@name='jni_set_reserved' and count(parameter)=1 and parameter[1][@type='byte[]']]"
			[Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public virtual unsafe void Jni_set_reserved (byte[] p0)
			{
				// The method ID is looked up against cPacket_Header's class, so it is not
				// interchangeable with the ID CPacket_Element_Info caches.
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				// The same rule applies here: exact type gets a virtual call, a subclass gets a
				// nonvirtual call to the Java implementation.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_reserved_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_reserved", "([B)V"), new JValue (native_p0));
				// The Java method's edits reach the caller's array before the temporary reference
				// is deleted.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket$cPeriod_Cap']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cPeriod_Cap", DoNotGenerateAcw=true)]
		public class CPeriod_Cap : global::Java.Lang.Object {
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPeriod_Cap']/field[@name='MAX_PERIOD_CAP_ITEM_NUM']"
			[Register ("MAX_PERIOD_CAP_ITEM_NUM")]
			public const int MaxPeriodCapItemNum = (int) 16;

			/// <summary>
			/// Field IDs are cached lazily and looked up by name and JNI type code: "I" is int,
			/// "[I" an int array, "[B" a byte array.
			/// </summary>
			static IntPtr count_jfieldId;
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPeriod_Cap']/field[@name='count']"
			[Register ("count")]
			public int Count {
				// Every read goes to the Java field through Handle and nothing is cached in C#, so
				// two reads can differ if Java changes the field in between.
				get {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					return JNIEnv.GetIntField (Handle, count_jfieldId);
				}
				set {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					// The value is written to the Java field unchanged; no check against
					// MaxPeriodCapItemNum is made here.
					JNIEnv.SetField (Handle, count_jfieldId, value);
				}
			}

			/// <summary>
			/// Cached ID of the Java int array field behind Items.
			/// </summary>
			static IntPtr items_jfieldId;
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPeriod_Cap']/field[@name='items']"
			[Register ("items")]
			public global::System.Collections.Generic.IList<int> Items {
				get {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// GetObjectField returns a local reference; FromJniHandle with
					// TransferLocalRef takes ownership of it, so it is not deleted here.
					IntPtr __v = JNIEnv.GetObjectField (Handle, items_jfieldId);
					return global::Android.Runtime.JavaArray<int>.FromJniHandle (__v, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// ToLocalJniHandle builds a Java int array from value. Once SetField stores it
					// in the field, the local reference is no longer needed and is deleted.
					IntPtr native_value = global::Android.Runtime.JavaArray<int>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, items_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Cached ID of the Java byte array field behind Reserved.
			/// </summary>
			static IntPtr reserved_jfieldId;
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPeriod_Cap']/field[@name='reserved']"
			[Register ("reserved")]
			public global::System.Collections.Generic.IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// Ownership of the returned local reference passes to the JavaArray wrapper,
					// as in the Items getter.
					IntPtr __v = JNIEnv.GetObjectField (Handle, reserved_jfieldId);
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (__v, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// The list is converted to a new Java byte array, stored in the field, and its
					// local reference then released.
					IntPtr native_value = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Cached ID of the Java int field behind Value.
			/// </summary>
			static IntPtr value_jfieldId;
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPeriod_Cap']/field[@name='value']"
			[Register ("value")]
			public int Value {
				get {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					// Read directly from the Java object on each access.
					return JNIEnv.GetIntField (Handle, value_jfieldId);
				}
				set {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					JNIEnv.SetField (Handle, value_jfieldId, value);
				}
			}

			/// <summary>
			/// Class handle that every field accessor above reaches through class_ref; it stays
			/// zero until the first lookup.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cPeriod_Cap", ref java_class_handle);
				}
			}

			/// <summary>
			/// Marks cPeriod_Cap as the Java class that nonvirtual calls from subclasses are routed
			/// to.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CPeriod_Cap); }
			}

			/// <summary>
			/// Only this handle-taking constructor is declared, so C# code gets instances by
			/// wrapping existing Java objects.
			/// </summary>
			protected CPeriod_Cap (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Static caches for the jni_set_items callback and method ID, filled on first use.
			/// </summary>
			static Delegate cb_jni_set_items_arrayI;
			static IntPtr id_jni_set_items_arrayI;
			static Delegate GetJni_set_items_arrayIHandler ()
			{
				if (cb_jni_set_items_arrayI == null)
					cb_jni_set_items_arrayI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_items_arrayI);
				return cb_jni_set_items_arrayI;
			}

			/// <summary>
			/// Java-to-C# bridge for jni_set_items: it copies the Java int array to managed memory,
			/// runs the override, then copies the managed values back.
			/// </summary>
			static void n_Jni_set_items_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPeriod_Cap __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPeriod_Cap> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
				__this.Jni_set_items (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPeriod_Cap']/method[@name='jni_set_items' and count(parameter)=1 and parameter[1][@type='int[]']]"
			[Register ("jni_set_items", "([I)V", "GetJni_set_items_arrayIHandler")]
			public virtual unsafe void Jni_set_items (int[] p0)
			{
				// Looked up with "([I)V", meaning one int array argument and no return value.
				if (id_jni_set_items_arrayI == IntPtr.Zero)
					id_jni_set_items_arrayI = JNIEnv.GetMethodID (class_ref, "jni_set_items", "([I)V");
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				// Exact cPeriod_Cap instances use virtual dispatch; subclasses invoke the Java
				// implementation directly.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_items_arrayI, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_items", "([I)V"), new JValue (native_p0));
				// Writes the Java method made to the array reach p0 before the temporary Java
				// array reference is freed.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Caches for this class's own jni_set_reserved, separate from the same-named fields in
			/// the other wrappers.
			/// </summary>
			static Delegate cb_jni_set_reserved_arrayB;
			static IntPtr id_jni_set_reserved_arrayB;
			static Delegate GetJni_set_reserved_arrayBHandler ()
			{
				if (cb_jni_set_reserved_arrayB == null)
					cb_jni_set_reserved_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_reserved_arrayB);
				return cb_jni_set_reserved_arrayB;
			}

			/// <summary>
			/// Called from Java when a subclass overrides Jni_set_reserved; the byte array
			/// round-trips through managed memory.
			/// </summary>
			static void n_Jni_set_reserved_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPeriod_Cap __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPeriod_Cap> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				__this.Jni_set_reserved (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPeriod_Cap']/method[@name='jni_set_reserved' and count(parameter)=1 and parameter[1][@type='byte[]']]"
			[Register ("jni_set_reserved", "([B)V", "GetJni_set_reserved_arrayBHandler")]
			public virtual unsafe void Jni_set_reserved (byte[] p0)
			{
				// The method ID is resolved against cPeriod_Cap's class on the first call.
				if (id_jni_set_reserved_arrayB == IntPtr.Zero)
					id_jni_set_reserved_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_reserved", "([B)V");
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				// The same subclass rule applies: nonvirtual for subclasses, virtual for exact
				// instances.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_jni_set_reserved_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_reserved", "([B)V"), new JValue (native_p0));
				// Copy-back and release happen only when p0 is not null.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

		}
	}
}
#pragma warning restore 1591
