/*
 * Wraps the Java classes WifiComPacket$cPacket and CPARA_ID_ZOOM_TYPE so that C# code can call
 * them through JNI. Each Java method has a static field for its JNI method ID, a public virtual
 * wrapper that looks up and caches that ID on first use, and a static n_ callback that Java calls
 * when a C# subclass overrides the method. Byte arrays cross the boundary as copies. Each wrapper
 * copies Java's changes back into the caller's array after the call, and each callback copies
 * managed changes back into the Java array. A wrapper calls Java virtually when the object's
 * runtime type is exactly the bound type, and non-virtually otherwise.
 */
using System;
using Android.Runtime;
using Java.Interop;

		
namespace Com.Allavia.SDK.Aofcameralib {

	public partial class WifiComPacket : global::Java.Lang.Object {
		public partial class CPARA_ID_ZOOM_TYPE : global::Java.Lang.Object {

			/// <summary>
			/// Creates the Java object and binds it to this managed peer. The Java constructor
			/// takes the enclosing WifiComPacket instance as its only argument.
			/// </summary>
			[global::Android.Runtime.Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CPARA_ID_ZOOM_TYPE (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A nonzero Handle means the object is already bound to a Java instance, so
				// creating another one would orphan it.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// One JValue slot on the stack holds the outer instance passed to the Java
					// constructor.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (__self);
					// A managed subclass cannot use the cached constructor ID of this exact class,
					// so the signature is built from the JNI name of the runtime type's declaring
					// type. For a subclass nested in WifiComPacket, this gives
					// "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V".
					if (GetType () != typeof (CPARA_ID_ZOOM_TYPE)) {
						// StartCreateInstance allocates the Java object, and TransferLocalRef
						// makes this peer take ownership of the returned local reference.
						SetHandle (
								global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(L" + global::Android.Runtime.JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", __args),
								JniHandleOwnership.TransferLocalRef);
						// The constructor runs only after the handle is set, so any Java callbacks
						// made during construction can already find this managed peer.
						global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(L" + global::Android.Runtime.JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", __args);
						return;
					}

					// The constructor method ID is looked up once and then reused from the static
					// field on later constructions.
					if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
						id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
					// This path is taken only when the runtime type is exactly CPARA_ID_ZOOM_TYPE,
					// so it uses the cached class reference and constructor ID.
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args),
							JniHandleOwnership.TransferLocalRef);
					// Runs the Java constructor on the allocated object, using the same ID and
					// arguments that were passed to StartCreateInstance.
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args);
				} finally {
				}
			}

		}

		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cPacket", DoNotGenerateAcw=true)]
		public partial class CPacket : global::Java.Lang.Object {
			/// <summary>
			/// Caches the Java class reference, so the class lookup in class_ref runs once for all
			/// instances.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					// The first call resolves the class by its JNI name and stores the result in
					// java_class_handle. Later calls return the cached reference.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cPacket", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType together decide how every wrapper below dispatches
			/// to Java.
			/// </summary>
			protected override System.IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// When GetType() equals this type, the wrappers call Java virtually. When GetType() is
			/// a C# subclass, they call the Java implementation non-virtually, so an override that
			/// calls base does not loop back into itself.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (CPacket); }
			}

			/// <summary>
			/// Wraps an existing Java object. transfer says whether this peer takes over the JNI
			/// reference or leaves it with the caller.
			/// </summary>
			protected CPacket (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Holds the callback delegate once created, so every registration reuses one instance
			/// instead of allocating a new one.
			/// </summary>
			static Delegate cb_GetStructSize_cPacket;
#pragma warning disable 0169
			/// <summary>
			/// Found by name through the third argument of the Register attribute on
			/// StructSize_cPacket, which is why the unused-member warning is switched off around
			/// it.
			/// </summary>
			static Delegate GetGetStructSize_cPacketHandler ()
			{
				if (cb_GetStructSize_cPacket == null)
					cb_GetStructSize_cPacket = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetStructSize_cPacket);
				return cb_GetStructSize_cPacket;
			}

			/// <summary>
			/// Java calls this when a C# subclass overrides StructSize_cPacket. It maps
			/// native__this to its managed peer and returns that peer's override value.
			/// </summary>
			static int n_GetStructSize_cPacket (IntPtr jnienv, IntPtr native__this)
			{
				// DoNotTransfer: the reference belongs to the Java caller, so the peer lookup must
				// not take it over or release it.
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.StructSize_cPacket;
			}
#pragma warning restore 0169

			/// <summary>
			/// Zero until the first read of StructSize_cPacket resolves the Java method ID.
			/// </summary>
			static IntPtr id_GetStructSize_cPacket;
			public virtual unsafe int StructSize_cPacket {
				[global::Android.Runtime.Register ("GetStructSize_cPacket", "()I", "GetGetStructSize_cPacketHandler")]
				get {
					if (id_GetStructSize_cPacket == IntPtr.Zero)
						id_GetStructSize_cPacket = JNIEnv.GetMethodID (class_ref, "GetStructSize_cPacket", "()I");
					// Example: for an object of exactly type CPacket, this line calls
					// GetStructSize_cPacket virtually. For a subclass, the Java implementation is
					// called instead, with its method ID resolved fresh on each call.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_GetStructSize_cPacket);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetStructSize_cPacket", "()I"));
				}
			}

			/// <summary>
			/// Cached delegate for the GetHttpEncryptData callback, created the first time the
			/// handler is requested.
			/// </summary>
			static Delegate cb_GetHttpEncryptData_arrayBarrayB;
#pragma warning disable 0169
			static Delegate GetGetHttpEncryptData_arrayBarrayBHandler ()
			{
				if (cb_GetHttpEncryptData_arrayBarrayB == null)
					cb_GetHttpEncryptData_arrayBarrayB = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetHttpEncryptData_arrayBarrayB);
				return cb_GetHttpEncryptData_arrayBarrayB;
			}

			/// <summary>
			/// Java callback for an overridden GetHttpEncryptData. Both Java arrays are copied into
			/// managed arrays before the override runs.
			/// </summary>
			static IntPtr n_GetHttpEncryptData_arrayBarrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				byte[] p1 = (byte[]) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (byte));
				// The managed result is copied into a new Java array, and that array's handle is
				// what Java receives.
				IntPtr __ret = JNIEnv.NewArray (__this.GetHttpEncryptData (p0, p1));
				// Copies back any in-place changes the override made to the managed copies, so the
				// Java caller sees them in its original arrays.
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
				if (p1 != null)
					JNIEnv.CopyArray (p1, native_p1);
				return __ret;
			}
#pragma warning restore 0169

			/// <summary>
			/// The JNI signature ([B[B)[B describes two byte arrays in and one byte array out.
			/// </summary>
			static IntPtr id_GetHttpEncryptData_arrayBarrayB;
			[global::Android.Runtime.Register ("GetHttpEncryptData", "([B[B)[B", "GetGetHttpEncryptData_arrayBarrayBHandler")]
			public virtual unsafe byte[] GetHttpEncryptData (byte[] p0, byte[] p1)
			{
				if (id_GetHttpEncryptData_arrayBarrayB == IntPtr.Zero)
					id_GetHttpEncryptData_arrayBarrayB = JNIEnv.GetMethodID (class_ref, "GetHttpEncryptData", "([B[B)[B");
				// Each argument is copied into a fresh Java array. Java works on these copies, not
				// on the caller's arrays.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				IntPtr native_p1 = JNIEnv.NewArray (p1);
				byte[] __ret;
				// The returned Java array is read into a new managed byte[], and TransferLocalRef
				// releases its local reference afterwards.
				if (GetType () == ThresholdType)
					__ret = (byte[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_GetHttpEncryptData_arrayBarrayB, new JValue (native_p0), new JValue (native_p1)), JniHandleOwnership.TransferLocalRef, typeof (byte));
				else
					__ret = (byte[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetHttpEncryptData", "([B[B)[B"), new JValue (native_p0), new JValue (native_p1)), JniHandleOwnership.TransferLocalRef, typeof (byte));
				// Copies any Java-side changes back into p0, then frees the local reference. Both
				// steps are skipped when p0 is null.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
				return __ret;
			}

			/// <summary>
			/// Cached delegate for the Native_ByteArrayClear callback.
			/// </summary>
			static Delegate cb_Native_ByteArrayClear_arrayBII;
#pragma warning disable 0169
			static Delegate GetNative_ByteArrayClear_arrayBIIHandler ()
			{
				if (cb_Native_ByteArrayClear_arrayBII == null)
					cb_Native_ByteArrayClear_arrayBII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int>) n_Native_ByteArrayClear_arrayBII);
				return cb_Native_ByteArrayClear_arrayBII;
			}

			/// <summary>
			/// Java callback for an overridden Native_ByteArrayClear. It returns nothing, so
			/// copying the array back is the only way the override's changes reach Java.
			/// </summary>
			static void n_Native_ByteArrayClear_arrayBII (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				// p1 and p2 are passed through as given; no range check happens on this side.
				__this.Native_ByteArrayClear (p0, p1, p2);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// The signature ([BII)V describes a byte array and two ints, with no return value.
			/// </summary>
			static IntPtr id_Native_ByteArrayClear_arrayBII;
			[global::Android.Runtime.Register ("Native_ByteArrayClear", "([BII)V", "GetNative_ByteArrayClear_arrayBIIHandler")]
			public virtual unsafe void Native_ByteArrayClear (byte[] p0, int p1, int p2)
			{
				if (id_Native_ByteArrayClear_arrayBII == IntPtr.Zero)
					id_Native_ByteArrayClear_arrayBII = JNIEnv.GetMethodID (class_ref, "Native_ByteArrayClear", "([BII)V");
				// Java receives a copy of p0. The copy-back afterwards is what makes in-place
				// changes visible to the caller.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_Native_ByteArrayClear_arrayBII, new JValue (native_p0), new JValue (p1), new JValue (p2));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Native_ByteArrayClear", "([BII)V"), new JValue (native_p0), new JValue (p1), new JValue (p2));
				// Without this copy-back, whatever Java wrote into its array would be lost,
				// because p0 and native_p0 are separate buffers.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Cached delegate for the Native_ByteArrayCopy callback.
			/// </summary>
			static Delegate cb_Native_ByteArrayCopy_arrayBII;
#pragma warning disable 0169
			static Delegate GetNative_ByteArrayCopy_arrayBIIHandler ()
			{
				if (cb_Native_ByteArrayCopy_arrayBII == null)
					cb_Native_ByteArrayCopy_arrayBII = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, int, IntPtr>) n_Native_ByteArrayCopy_arrayBII);
				return cb_Native_ByteArrayCopy_arrayBII;
			}

			/// <summary>
			/// Java callback for an overridden Native_ByteArrayCopy. It returns the override's
			/// array as a new Java array and also copies back any changes made to p0.
			/// </summary>
			static IntPtr n_Native_ByteArrayCopy_arrayBII (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				// The override's result is converted before p0 is copied back. The two arrays are
				// separate, so this order does not affect either of them.
				IntPtr __ret = JNIEnv.NewArray (__this.Native_ByteArrayCopy (p0, p1, p2));
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
				return __ret;
			}
#pragma warning restore 0169

			/// <summary>
			/// The signature ([BII)[B describes a byte array and two ints, returning a byte array.
			/// </summary>
			static IntPtr id_Native_ByteArrayCopy_arrayBII;
			[global::Android.Runtime.Register ("Native_ByteArrayCopy", "([BII)[B", "GetNative_ByteArrayCopy_arrayBIIHandler")]
			public virtual unsafe byte[] Native_ByteArrayCopy (byte[] p0, int p1, int p2)
			{
				if (id_Native_ByteArrayCopy_arrayBII == IntPtr.Zero)
					id_Native_ByteArrayCopy_arrayBII = JNIEnv.GetMethodID (class_ref, "Native_ByteArrayCopy", "([BII)[B");
				// The input is copied to a Java array. The result comes back as a separate new
				// managed array, not as a view into p0.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				byte[] __ret;
				// Both dispatch branches turn the returned Java array into a managed byte[]
				// through GetArray with TransferLocalRef.
				if (GetType () == ThresholdType)
					__ret = (byte[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_Native_ByteArrayCopy_arrayBII, new JValue (native_p0), new JValue (p1), new JValue (p2)), JniHandleOwnership.TransferLocalRef, typeof (byte));
				else
					__ret = (byte[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Native_ByteArrayCopy", "([BII)[B"), new JValue (native_p0), new JValue (p1), new JValue (p2)), JniHandleOwnership.TransferLocalRef, typeof (byte));
				// The source array is synced back and its local reference freed, just as in the
				// other array-taking wrappers.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				return __ret;
			}

			/// <summary>
			/// Cached delegate for the Native_CompareWifiProtocolVersion callback.
			/// </summary>
			static Delegate cb_Native_CompareWifiProtocolVersion;
#pragma warning disable 0169
			static Delegate GetNative_CompareWifiProtocolVersionHandler ()
			{
				if (cb_Native_CompareWifiProtocolVersion == null)
					cb_Native_CompareWifiProtocolVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Native_CompareWifiProtocolVersion);
				return cb_Native_CompareWifiProtocolVersion;
			}

			/// <summary>
			/// Java callback that returns the int produced by the managed override, with no array
			/// marshalling needed.
			/// </summary>
			static int n_Native_CompareWifiProtocolVersion (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.Native_CompareWifiProtocolVersion ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Native_CompareWifiProtocolVersion takes no arguments, so the only state involved is
			/// the one Java object behind Handle.
			/// </summary>
			static IntPtr id_Native_CompareWifiProtocolVersion;
			[global::Android.Runtime.Register ("Native_CompareWifiProtocolVersion", "()I", "GetNative_CompareWifiProtocolVersionHandler")]
			public virtual unsafe int Native_CompareWifiProtocolVersion ()
			{
				if (id_Native_CompareWifiProtocolVersion == IntPtr.Zero)
					id_Native_CompareWifiProtocolVersion = JNIEnv.GetMethodID (class_ref, "Native_CompareWifiProtocolVersion", "()I");
				// The int result is returned as Java gives it; this layer assigns it no meaning.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_Native_CompareWifiProtocolVersion);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Native_CompareWifiProtocolVersion", "()I"));
			}

			/// <summary>
			/// Cached delegate for the Native_GetAppWifiProtocolVersion callback.
			/// </summary>
			static Delegate cb_Native_GetAppWifiProtocolVersion;
#pragma warning disable 0169
			static Delegate GetNative_GetAppWifiProtocolVersionHandler ()
			{
				if (cb_Native_GetAppWifiProtocolVersion == null)
					cb_Native_GetAppWifiProtocolVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Native_GetAppWifiProtocolVersion);
				return cb_Native_GetAppWifiProtocolVersion;
			}

			static int n_Native_GetAppWifiProtocolVersion (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.Native_GetAppWifiProtocolVersion ();
			}
#pragma warning restore 0169

			static IntPtr id_Native_GetAppWifiProtocolVersion;
			[global::Android.Runtime.Register ("Native_GetAppWifiProtocolVersion", "()I", "GetNative_GetAppWifiProtocolVersionHandler")]
			public virtual unsafe int Native_GetAppWifiProtocolVersion ()
			{
				if (id_Native_GetAppWifiProtocolVersion == IntPtr.Zero)
					id_Native_GetAppWifiProtocolVersion = JNIEnv.GetMethodID (class_ref, "Native_GetAppWifiProtocolVersion", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_Native_GetAppWifiProtocolVersion);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Native_GetAppWifiProtocolVersion", "()I"));
			}

			/// <summary>
			/// Cached delegate for the Native_GetCmdElementInfoLength callback.
			/// </summary>
			static Delegate cb_Native_GetCmdElementInfoLength;
#pragma warning disable 0169
			static Delegate GetNative_GetCmdElementInfoLengthHandler ()
			{
				if (cb_Native_GetCmdElementInfoLength == null)
					cb_Native_GetCmdElementInfoLength = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Native_GetCmdElementInfoLength);
				return cb_Native_GetCmdElementInfoLength;
			}

			static int n_Native_GetCmdElementInfoLength (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.Native_GetCmdElementInfoLength ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Native_GetCmdElementInfoLength returns whatever int the Java side computes; no
			/// length is checked here.
			/// </summary>
			static IntPtr id_Native_GetCmdElementInfoLength;
			[global::Android.Runtime.Register ("Native_GetCmdElementInfoLength", "()I", "GetNative_GetCmdElementInfoLengthHandler")]
			public virtual unsafe int Native_GetCmdElementInfoLength ()
			{
				if (id_Native_GetCmdElementInfoLength == IntPtr.Zero)
					id_Native_GetCmdElementInfoLength = JNIEnv.GetMethodID (class_ref, "Native_GetCmdElementInfoLength", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_Native_GetCmdElementInfoLength);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Native_GetCmdElementInfoLength", "()I"));
			}

			/// <summary>
			/// Cached delegate for the Native_GetCmdEndLength callback.
			/// </summary>
			static Delegate cb_Native_GetCmdEndLength;
#pragma warning disable 0169
			static Delegate GetNative_GetCmdEndLengthHandler ()
			{
				if (cb_Native_GetCmdEndLength == null)
					cb_Native_GetCmdEndLength = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Native_GetCmdEndLength);
				return cb_Native_GetCmdEndLength;
			}

			static int n_Native_GetCmdEndLength (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.Native_GetCmdEndLength ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Same lazy-ID and dispatch pattern as the other no-argument int methods in this
			/// class.
			/// </summary>
			static IntPtr id_Native_GetCmdEndLength;
			[global::Android.Runtime.Register ("Native_GetCmdEndLength", "()I", "GetNative_GetCmdEndLengthHandler")]
			public virtual unsafe int Native_GetCmdEndLength ()
			{
				if (id_Native_GetCmdEndLength == IntPtr.Zero)
					id_Native_GetCmdEndLength = JNIEnv.GetMethodID (class_ref, "Native_GetCmdEndLength", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_Native_GetCmdEndLength);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Native_GetCmdEndLength", "()I"));
			}

			/// <summary>
			/// Cached delegate for the Native_GetCmdHeaderLength callback.
			/// </summary>
			static Delegate cb_Native_GetCmdHeaderLength;
#pragma warning disable 0169
			static Delegate GetNative_GetCmdHeaderLengthHandler ()
			{
				if (cb_Native_GetCmdHeaderLength == null)
					cb_Native_GetCmdHeaderLength = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Native_GetCmdHeaderLength);
				return cb_Native_GetCmdHeaderLength;
			}

			static int n_Native_GetCmdHeaderLength (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.Native_GetCmdHeaderLength ();
			}
#pragma warning restore 0169

			static IntPtr id_Native_GetCmdHeaderLength;
			[global::Android.Runtime.Register ("Native_GetCmdHeaderLength", "()I", "GetNative_GetCmdHeaderLengthHandler")]
			public virtual unsafe int Native_GetCmdHeaderLength ()
			{
				if (id_Native_GetCmdHeaderLength == IntPtr.Zero)
					id_Native_GetCmdHeaderLength = JNIEnv.GetMethodID (class_ref, "Native_GetCmdHeaderLength", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_Native_GetCmdHeaderLength);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Native_GetCmdHeaderLength", "()I"));
			}

			/// <summary>
			/// Cached delegate for the Native_GetDscWifiProtocolVersion callback.
			/// </summary>
			static Delegate cb_Native_GetDscWifiProtocolVersion;
#pragma warning disable 0169
			static Delegate GetNative_GetDscWifiProtocolVersionHandler ()
			{
				if (cb_Native_GetDscWifiProtocolVersion == null)
					cb_Native_GetDscWifiProtocolVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Native_GetDscWifiProtocolVersion);
				return cb_Native_GetDscWifiProtocolVersion;
			}

			static int n_Native_GetDscWifiProtocolVersion (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.Native_GetDscWifiProtocolVersion ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Native_GetDscWifiProtocolVersion returns Java's int unchanged, with the usual lazy
			/// ID lookup.
			/// </summary>
			static IntPtr id_Native_GetDscWifiProtocolVersion;
			[global::Android.Runtime.Register ("Native_GetDscWifiProtocolVersion", "()I", "GetNative_GetDscWifiProtocolVersionHandler")]
			public virtual unsafe int Native_GetDscWifiProtocolVersion ()
			{
				if (id_Native_GetDscWifiProtocolVersion == IntPtr.Zero)
					id_Native_GetDscWifiProtocolVersion = JNIEnv.GetMethodID (class_ref, "Native_GetDscWifiProtocolVersion", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_Native_GetDscWifiProtocolVersion);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Native_GetDscWifiProtocolVersion", "()I"));
			}

			/// <summary>
			/// Cached delegate for the Native_Parse_cPacketHeader callback.
			/// </summary>
			static Delegate cb_Native_Parse_cPacketHeader_arrayB;
#pragma warning disable 0169
			static Delegate GetNative_Parse_cPacketHeader_arrayBHandler ()
			{
				if (cb_Native_Parse_cPacketHeader_arrayB == null)
					cb_Native_Parse_cPacketHeader_arrayB = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_Native_Parse_cPacketHeader_arrayB);
				return cb_Native_Parse_cPacketHeader_arrayB;
			}

			/// <summary>
			/// Java callback for an overridden Native_Parse_cPacketHeader. The int result is taken
			/// before the buffer is copied back to Java.
			/// </summary>
			static int n_Native_Parse_cPacketHeader_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				int __ret = __this.Native_Parse_cPacketHeader (p0);
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
				return __ret;
			}
#pragma warning restore 0169

			static IntPtr id_Native_Parse_cPacketHeader_arrayB;
			[global::Android.Runtime.Register ("Native_Parse_cPacketHeader", "([B)I", "GetNative_Parse_cPacketHeader_arrayBHandler")]
			public virtual unsafe int Native_Parse_cPacketHeader (byte[] p0)
			{
				if (id_Native_Parse_cPacketHeader_arrayB == IntPtr.Zero)
					id_Native_Parse_cPacketHeader_arrayB = JNIEnv.GetMethodID (class_ref, "Native_Parse_cPacketHeader", "([B)I");
				// The header bytes go to Java as a copy. The int result comes straight from the
				// call.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				int __ret;
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallIntMethod  (Handle, id_Native_Parse_cPacketHeader_arrayB, new JValue (native_p0));
				else
					__ret = JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Native_Parse_cPacketHeader", "([B)I"), new JValue (native_p0));
				// Copies back any Java-side changes to the buffer, then frees the local reference.
				// Both steps are skipped for a null p0.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				return __ret;
			}

			/// <summary>
			/// Cached delegate for the NewGetClass2Struct_cPacket callback.
			/// </summary>
			static Delegate cb_NewGetClass2Struct_cPacket;
#pragma warning disable 0169
			static Delegate GetNewGetClass2Struct_cPacketHandler ()
			{
				if (cb_NewGetClass2Struct_cPacket == null)
					cb_NewGetClass2Struct_cPacket = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_NewGetClass2Struct_cPacket);
				return cb_NewGetClass2Struct_cPacket;
			}

			/// <summary>
			/// Java callback that returns the override's byte[] to Java as a new Java array.
			/// </summary>
			static IntPtr n_NewGetClass2Struct_cPacket (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CPacket> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.NewArray (__this.NewGetClass2Struct_cPacket ());
			}
#pragma warning restore 0169

			/// <summary>
			/// The signature ()[B describes no arguments, returning a byte array.
			/// </summary>
			static IntPtr id_NewGetClass2Struct_cPacket;
			[global::Android.Runtime.Register ("NewGetClass2Struct_cPacket", "()[B", "GetNewGetClass2Struct_cPacketHandler")]
			public virtual unsafe byte[] NewGetClass2Struct_cPacket ()
			{
				if (id_NewGetClass2Struct_cPacket == IntPtr.Zero)
					id_NewGetClass2Struct_cPacket = JNIEnv.GetMethodID (class_ref, "NewGetClass2Struct_cPacket", "()[B");
				// Each call returns a new managed array read from Java's result, so callers do not
				// share a buffer with the Java object.
				if (GetType () == ThresholdType)
					return (byte[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_NewGetClass2Struct_cPacket), JniHandleOwnership.TransferLocalRef, typeof (byte));
				else
					return (byte[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "NewGetClass2Struct_cPacket", "()[B")), JniHandleOwnership.TransferLocalRef, typeof (byte));
			}

			static Delegate cb_NewGetStruct2Class_cPacket_arrayB;
			static IntPtr id_NewGetStruct2Class_cPacket_arrayB;

		}

	}
}
