/*
 * Exposes a Java camera-controller class and its inner GPS class to .NET through JNI. Static
 * properties read and write the Java class's static fields, instance members call the Java methods
 * of the registered names, and AllaviaGPSInfo maps three Java double fields. Field, method and
 * constructor IDs are looked up lazily and cached in static IntPtr fields, with zero meaning
 * unresolved; the outer class resolves its cached IDs against the global class handle from
 * class_ref. Instance calls use a virtual JNI call when the object is exactly the bound type, and
 * a non-virtual call on ThresholdClass when it is a managed subclass. Each virtual member also has
 * a Get…Handler method and an n_… callback that the runtime can register, so that Java calls on a
 * subclass reach its managed override; these convert handles, strings and arrays in both
 * directions.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {
	/// <summary>
	/// <para>AllaVia Library COntroller</para>
	/// </summary>
	/// <remarks>
	/// <para>AllaVia Library COntroller</para>
	/// </remarks>
	[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaCameraController", DoNotGenerateAcw=true)]
	public class AllaviaCameraController : global::Java.Lang.Object {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']"
		[global::Android.Runtime.Register ("mAllaviaDSCStatus")]
		public static global::Com.Allavia.SDK.Aofcameralib.AllaviaDSCStatus MAllaviaDSCStatus {
			// The getter and setter share mAllaviaDSCStatus_jfieldId, so whichever runs first does
			// the lookup and the other reuses it. The ID names a static field of the Java class,
			// so reading it needs no controller instance or Handle.
			get {
				// IntPtr.Zero marks the ID as not yet resolved. Both the field name and the type
				// signature must match the Java declaration exactly. A mismatch shows up here, on
				// the first access, not when the assembly loads.
				if (mAllaviaDSCStatus_jfieldId == IntPtr.Zero)
					mAllaviaDSCStatus_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mAllaviaDSCStatus", "Lcom/allavia/SDK/aofcameralib/AllaviaDSCStatus;");
				// GetStaticObjectField returns a new local reference to whatever object the Java
				// field holds, or IntPtr.Zero when the field is null.
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, mAllaviaDSCStatus_jfieldId);
				// TransferLocalRef hands that local reference to GetObject, which disposes of it,
				// so the getter leaves no JNI reference behind. A zero handle comes back as null.
				// A Java object that already has a managed peer comes back as that peer rather
				// than as a new wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaDSCStatus> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			// The setter resolves the same cached ID, so a set before any get still performs the
			// lookup first.
			set {
				if (mAllaviaDSCStatus_jfieldId == IntPtr.Zero)
					mAllaviaDSCStatus_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mAllaviaDSCStatus", "Lcom/allavia/SDK/aofcameralib/AllaviaDSCStatus;");
				// ToLocalJniHandle makes a temporary local reference to the Java object behind
				// value. A null value gives IntPtr.Zero, which stores null into the Java field.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, mAllaviaDSCStatus_jfieldId, native_value);
				// The Java field now keeps the object alive on its own, so the temporary reference
				// is released at once rather than piling up until the JNI frame ends. This matters
				// when the setter runs many times on one thread.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
		/// <summary>
		/// Cached ID of the Java static field that MAllaviaDSCStatus reads and writes. It stays
		/// zero until the first get or set.
		/// </summary>
		static IntPtr mAllaviaDSCStatus_jfieldId;

		/// <summary>
		/// Same get/set pattern as MAllaviaDSCStatus. The name in Register and the name in
		/// GetStaticFieldID must both match the Java field, or the first access fails.
		/// </summary>
		[global::Android.Runtime.Register ("mAllaviaPrivateProfile")]
		public static global::Com.Allavia.SDK.Aofcameralib.AllaviaPrivateProfile MAllaviaPrivateProfile {
			get {
				// The signature names the AllaviaPrivateProfile class. If the Java field's
				// declared type changes, this string, the setter's copy of it and the GetObject
				// type argument below must all change together.
				if (mAllaviaPrivateProfile_jfieldId == IntPtr.Zero)
					mAllaviaPrivateProfile_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mAllaviaPrivateProfile", "Lcom/allavia/SDK/aofcameralib/AllaviaPrivateProfile;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, mAllaviaPrivateProfile_jfieldId);
				// A null field yields null. Otherwise the result wraps the Java object and owns
				// the local reference just returned.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaPrivateProfile> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mAllaviaPrivateProfile_jfieldId == IntPtr.Zero)
					mAllaviaPrivateProfile_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mAllaviaPrivateProfile", "Lcom/allavia/SDK/aofcameralib/AllaviaPrivateProfile;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				// Stores the handle made just above. A null value clears the Java field.
				JNIEnv.SetStaticField (class_ref, mAllaviaPrivateProfile_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
		/// <summary>
		/// Cached field ID for mAllaviaPrivateProfile, used by both the getter and the setter.
		/// </summary>
		static IntPtr mAllaviaPrivateProfile_jfieldId;

		/// <summary>
		/// Static property over the Java static field mAllaviaVideoEncAttr, which holds an
		/// AllaviaVideoEncAttr object. It is a different member from the VideoEncAttr instance
		/// property further down, which calls getVideoEncAttr and returns an int.
		/// </summary>
		[global::Android.Runtime.Register ("mAllaviaVideoEncAttr")]
		public static global::Com.Allavia.SDK.Aofcameralib.AllaviaVideoEncAttr MAllaviaVideoEncAttr {
			get {
				if (mAllaviaVideoEncAttr_jfieldId == IntPtr.Zero)
					mAllaviaVideoEncAttr_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mAllaviaVideoEncAttr", "Lcom/allavia/SDK/aofcameralib/AllaviaVideoEncAttr;");
				// Reads through class_ref, the cached global class reference, so the value does
				// not depend on which controller instance the caller holds.
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, mAllaviaVideoEncAttr_jfieldId);
				// The returned wrapper takes over the local reference, so no DeleteLocalRef is
				// needed on the get path.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaVideoEncAttr> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mAllaviaVideoEncAttr_jfieldId == IntPtr.Zero)
					mAllaviaVideoEncAttr_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mAllaviaVideoEncAttr", "Lcom/allavia/SDK/aofcameralib/AllaviaVideoEncAttr;");
				// The value's Java handle is wrapped in a fresh local reference just for the
				// SetStaticField call.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, mAllaviaVideoEncAttr_jfieldId, native_value);
				// Deleted straight after the store, because the Java field now holds its own
				// reference.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
		/// <summary>
		/// Cached field ID for mAllaviaVideoEncAttr, shared by the getter and the setter.
		/// </summary>
		static IntPtr mAllaviaVideoEncAttr_jfieldId;

		/// <summary>
		/// Reads and writes the Java static field directly, without calling any Java method. The
		/// WiFiInfo instance property instead calls getWiFiInfo on a controller instance.
		/// </summary>
		[global::Android.Runtime.Register ("mAllaviaWiFiInfo")]
		public static global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo MAllaviaWiFiInfo {
			get {
				if (mAllaviaWiFiInfo_jfieldId == IntPtr.Zero)
					mAllaviaWiFiInfo_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mAllaviaWiFiInfo", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;");
				// Gives zero when the field is null, and the wrapping step below turns that zero
				// into null.
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, mAllaviaWiFiInfo_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mAllaviaWiFiInfo_jfieldId == IntPtr.Zero)
					mAllaviaWiFiInfo_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mAllaviaWiFiInfo", "Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;");
				// A null value becomes IntPtr.Zero, which clears the Java field.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, mAllaviaWiFiInfo_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
		/// <summary>
		/// Cached field ID for mAllaviaWiFiInfo.
		/// </summary>
		static IntPtr mAllaviaWiFiInfo_jfieldId;

		/// <summary>
		/// A string static field. Its values cross JNI through GetString and NewString rather than
		/// through object wrappers. The FtpPwd instance property reaches the Java side through
		/// getFtpPwd instead of reading this field.
		/// </summary>
		[global::Android.Runtime.Register ("mFtpPwd")]
		public static string MFtpPwd {
			get {
				if (mFtpPwd_jfieldId == IntPtr.Zero)
					mFtpPwd_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mFtpPwd", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, mFtpPwd_jfieldId);
				// GetString copies the Java characters into a new managed string and, because of
				// TransferLocalRef, deletes the local reference. A null field gives null.
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mFtpPwd_jfieldId == IntPtr.Zero)
					mFtpPwd_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mFtpPwd", "Ljava/lang/String;");
				// NewString creates a Java string holding a copy of value, as a local reference. A
				// null value gives IntPtr.Zero, which stores null.
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetStaticField (class_ref, mFtpPwd_jfieldId, native_value);
				// The field keeps its own reference to the string, so the temporary one is
				// released.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
		/// <summary>
		/// Cached field ID for mFtpPwd.
		/// </summary>
		static IntPtr mFtpPwd_jfieldId;

		/// <summary>
		/// A static field typed as the nested AllaviaGPSInfo class. Values read from it are wrapped
		/// as that nested peer type, and values written to it must be AllaviaGPSInfo peers, whose
		/// Java handles are stored.
		/// </summary>
		[global::Android.Runtime.Register ("mGPSInfo")]
		public static global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController.AllaviaGPSInfo MGPSInfo {
			get {
				// The "$" in the type signature is how JNI names a nested class. It must match the
				// Java inner class AllaviaCameraController$AllaviaGPSInfo exactly.
				if (mGPSInfo_jfieldId == IntPtr.Zero)
					mGPSInfo_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mGPSInfo", "Lcom/allavia/SDK/aofcameralib/AllaviaCameraController$AllaviaGPSInfo;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, mGPSInfo_jfieldId);
				// A null field comes back as null. Otherwise the Java object is wrapped as an
				// AllaviaGPSInfo and owns the returned local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController.AllaviaGPSInfo> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mGPSInfo_jfieldId == IntPtr.Zero)
					mGPSInfo_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mGPSInfo", "Lcom/allavia/SDK/aofcameralib/AllaviaCameraController$AllaviaGPSInfo;");
				// A local reference to the GPS object's Java handle, or zero for null.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, mGPSInfo_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
		/// <summary>
		/// Cached field ID for mGPSInfo. Its lookup uses the "$" inner-class signature in both the
		/// getter and the setter.
		/// </summary>
		static IntPtr mGPSInfo_jfieldId;

		/// <summary>
		/// Another string static field, read and written with the same copy-in, copy-out conversion
		/// as MFtpPwd.
		/// </summary>
		[global::Android.Runtime.Register ("mKey")]
		public static string MKey {
			get {
				if (mKey_jfieldId == IntPtr.Zero)
					mKey_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mKey", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, mKey_jfieldId);
				// Each read copies the current Java string, so later changes on the Java side are
				// not reflected in a string already returned.
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mKey_jfieldId == IntPtr.Zero)
					mKey_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mKey", "Ljava/lang/String;");
				// Each set creates a new Java string object, even when the text is unchanged.
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetStaticField (class_ref, mKey_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
		/// <summary>
		/// Cached field ID for mKey.
		/// </summary>
		static IntPtr mKey_jfieldId;

		/// <summary>
		/// A string static field. The NfcAAR instance property returns an int and SetNfcAAR takes a
		/// string, and each of these goes through a different Java member.
		/// </summary>
		[global::Android.Runtime.Register ("mNfcAAR")]
		public static string MNfcAAR {
			get {
				if (mNfcAAR_jfieldId == IntPtr.Zero)
					mNfcAAR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mNfcAAR", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, mNfcAAR_jfieldId);
				// A null Java field gives a null managed string.
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mNfcAAR_jfieldId == IntPtr.Zero)
					mNfcAAR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "mNfcAAR", "Ljava/lang/String;");
				// A null value gives a zero handle, which stores null in the field.
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetStaticField (class_ref, mNfcAAR_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
		/// <summary>
		/// Cached field ID for mNfcAAR.
		/// </summary>
		static IntPtr mNfcAAR_jfieldId;
		/// <summary>
		/// On the first call FindClass resolves the class by its JNI name and stores a global
		/// reference in java_class_handle through the ref argument; later calls return the stored
		/// handle. The outer class resolves its cached field, method and constructor IDs against
		/// this handle.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaCameraController", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType identify this binding's own Java class and managed
		/// type. Instance calls compare GetType() with ThresholdType to choose between virtual and
		/// non-virtual JNI dispatch.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// typeof(AllaviaCameraController) is fixed, so for any managed subclass GetType() differs
		/// from it and the non-virtual path is taken.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (AllaviaCameraController); }
		}

		/// <summary>
		/// The global class reference filled in by class_ref; zero until the first lookup. The
		/// nested GPS class declares its own handle.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// Wraps an existing Java object instead of creating one. transfer says whether the wrapper
		/// takes over the given reference or makes its own.
		/// </summary>
		protected AllaviaCameraController (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached ID of the Java no-argument constructor. Only the plain-instance path below uses
		/// it.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/constructor[@name='AllaviaCameraController' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public AllaviaCameraController () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the runtime is binding this managed object to a Java
			// instance that already exists, so no second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass is backed by its own Java class, and an object created from
				// class_ref could not reach the subclass's overrides. So StartCreateInstance uses
				// GetType() and the "()V" constructor to create an instance of the subclass's Java
				// class.
				if (GetType () != typeof (AllaviaCameraController)) {
					// SetHandle takes over the new local reference and binds it to this object.
					// FinishCreateInstance then runs the Java constructor. Binding first means
					// that Java code in the constructor which calls into managed overrides finds
					// this peer already registered.
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// Resolved once, then reused for every later construction of a plain
				// AllaviaCameraController.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// The same create-then-construct sequence as the subclass path, but against
				// class_ref and the cached constructor ID.
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate that Java uses to call GetAppProtocolVersion on a managed subclass; null
		/// until the runtime first asks for it.
		/// </summary>
		static Delegate cb_GetAppProtocolVersion;
#pragma warning disable 0169
		static Delegate GetGetAppProtocolVersionHandler ()
		{
			// JNINativeWrapper.CreateDelegate wraps n_GetAppProtocolVersion so that a managed
			// exception thrown inside it becomes a Java exception instead of escaping across the
			// native boundary. The wrapper is built once and then reused.
			if (cb_GetAppProtocolVersion == null)
				cb_GetAppProtocolVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetAppProtocolVersion);
			return cb_GetAppProtocolVersion;
		}

		/// <summary>
		/// Native entry point. Java passes its JNIEnv pointer and the Java object, and the int
		/// returned here becomes the Java method's int result.
		/// </summary>
		static int n_GetAppProtocolVersion (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the object reference belongs to the calling Java frame. The
			// lookup finds the managed subclass instance already bound to that Java object.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the property virtually, so the managed override runs. If that override calls
			// the base getter, the getter's non-virtual branch sends the call to the Java
			// implementation.
			return __this.AppProtocolVersion;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for GetAppProtocolVersion on class_ref, used only on the direct, virtual path.
		/// </summary>
		static IntPtr id_GetAppProtocolVersion;
		/// <summary>
		/// Wraps the Java method GetAppProtocolVersion, spelled with a capital G, unlike the
		/// lower-case getters further down. The Register attribute and both GetMethodID calls must
		/// keep that exact spelling.
		/// </summary>
		public virtual unsafe int AppProtocolVersion {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='GetAppProtocolVersion' and count(parameter)=0]"
			[Register ("GetAppProtocolVersion", "()I", "GetGetAppProtocolVersionHandler")]
			get {
				// Resolved before the type check, so it is looked up even when the non-virtual
				// branch then does its own lookup.
				if (id_GetAppProtocolVersion == IntPtr.Zero)
					id_GetAppProtocolVersion = JNIEnv.GetMethodID (class_ref, "GetAppProtocolVersion", "()I");
				try {
					// For an object whose type is exactly this class, an ordinary virtual call is
					// correct. For a managed subclass, a virtual call would run the subclass's
					// Java override, which calls n_GetAppProtocolVersion and so the managed
					// override again; an override that calls base would then loop forever.
					// CallNonvirtualIntMethod on ThresholdClass runs this class's own Java body
					// instead, resolving its method ID afresh on each call.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_GetAppProtocolVersion);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetAppProtocolVersion", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of getCurrentCameraDevice on a managed subclass.
		/// </summary>
		static Delegate cb_getCurrentCameraDevice;
#pragma warning disable 0169
		/// <summary>
		/// Referenced from the getter's Register attribute. A separate handler serves the setter,
		/// because each Java method is registered on its own.
		/// </summary>
		static Delegate GetGetCurrentCameraDeviceHandler ()
		{
			// The Func's IntPtr result is a JNI object reference, which matches the object return
			// type in the getter's signature.
			if (cb_getCurrentCameraDevice == null)
				cb_getCurrentCameraDevice = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCurrentCameraDevice);
			return cb_getCurrentCameraDevice;
		}

		/// <summary>
		/// Java-side entry point for getCurrentCameraDevice on a managed subclass.
		/// </summary>
		static IntPtr n_GetCurrentCameraDevice (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a new local reference to the device, or zero when the
			// property returns null. Returning a local reference from a native method is how JNI
			// passes an object back to the caller.
			return JNIEnv.ToLocalJniHandle (__this.CurrentCameraDevice);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the setter's native entry point.
		/// </summary>
		static Delegate cb_setCurrentCameraDevice_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_;
#pragma warning disable 0169
		static Delegate GetSetCurrentCameraDevice_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_Handler ()
		{
			// Action rather than Func, because setCurrentCameraDevice returns void ("V").
			if (cb_setCurrentCameraDevice_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_ == null)
				cb_setCurrentCameraDevice_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCurrentCameraDevice_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_);
			return cb_setCurrentCameraDevice_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_;
		}

		static void n_SetCurrentCameraDevice_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The device argument is only borrowed for this call, so it is wrapped with
			// DoNotTransfer. A zero handle becomes null and is passed on unchanged.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraDevice p0 = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraDevice> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Assigns through the virtual property, so a managed override of the setter receives
			// the value.
			__this.CurrentCameraDevice = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// The getter and the setter call two different Java methods, so each has its own cached
		/// method ID.
		/// </summary>
		static IntPtr id_getCurrentCameraDevice;
		static IntPtr id_setCurrentCameraDevice_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_;
		/// <summary>
		/// Pairs the Java methods getCurrentCameraDevice and setCurrentCameraDevice. The property
		/// holds no managed state, so each get asks Java again.
		/// </summary>
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraDevice CurrentCameraDevice {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='getCurrentCameraDevice' and count(parameter)=0]"
			[Register ("getCurrentCameraDevice", "()Lcom/allavia/SDK/aofcameralib/AllaviaCameraDevice;", "GetGetCurrentCameraDeviceHandler")]
			get {
				// Looked up on the first get. The setter's ID is cached separately and resolved on
				// the first set.
				if (id_getCurrentCameraDevice == IntPtr.Zero)
					id_getCurrentCameraDevice = JNIEnv.GetMethodID (class_ref, "getCurrentCameraDevice", "()Lcom/allavia/SDK/aofcameralib/AllaviaCameraDevice;");
				try {

					// Both branches pass the returned local reference to GetObject with
					// TransferLocalRef, so nothing needs deleting here. A null device comes back
					// as null.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraDevice> (JNIEnv.CallObjectMethod  (Handle, id_getCurrentCameraDevice), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraDevice> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCurrentCameraDevice", "()Lcom/allavia/SDK/aofcameralib/AllaviaCameraDevice;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setCurrentCameraDevice' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.AllaviaCameraDevice']]"
			[Register ("setCurrentCameraDevice", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraDevice;)V", "GetSetCurrentCameraDevice_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_Handler")]
			set {
				// The signature ends in "V" because the Java setter returns nothing, so the void
				// call variants are used.
				if (id_setCurrentCameraDevice_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_ == IntPtr.Zero)
					id_setCurrentCameraDevice_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_ = JNIEnv.GetMethodID (class_ref, "setCurrentCameraDevice", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraDevice;)V");
				try {
					// new JValue(value) passes the device's existing Java handle, or zero for
					// null, without creating a new reference. Unlike the string and array members,
					// this leaves nothing to delete afterwards.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_setCurrentCameraDevice_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_, new JValue (value));
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCurrentCameraDevice", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraDevice;)V"), new JValue (value));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of getDSCInfo on a managed subclass.
		/// </summary>
		static Delegate cb_getDSCInfo;
#pragma warning disable 0169
		static Delegate GetGetDSCInfoHandler ()
		{
			// The handler's IntPtr result carries an object reference, because getDSCInfo returns
			// an AllaviaDSCStatus.
			if (cb_getDSCInfo == null)
				cb_getDSCInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDSCInfo);
			return cb_getDSCInfo;
		}

		static IntPtr n_GetDSCInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the managed result to a new local reference for the Java caller; null
			// becomes zero.
			return JNIEnv.ToLocalJniHandle (__this.DSCInfo);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for getDSCInfo.
		/// </summary>
		static IntPtr id_getDSCInfo;
		/// <summary>
		/// Calls getDSCInfo and wraps its AllaviaDSCStatus result. The static MAllaviaDSCStatus
		/// field has the same type but is read as a field, not through this method.
		/// </summary>
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.AllaviaDSCStatus DSCInfo {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='getDSCInfo' and count(parameter)=0]"
			[Register ("getDSCInfo", "()Lcom/allavia/SDK/aofcameralib/AllaviaDSCStatus;", "GetGetDSCInfoHandler")]
			get {
				// The returned object is wrapped as AllaviaDSCStatus. The signature's return type
				// must match that Java class, or the lookup fails.
				if (id_getDSCInfo == IntPtr.Zero)
					id_getDSCInfo = JNIEnv.GetMethodID (class_ref, "getDSCInfo", "()Lcom/allavia/SDK/aofcameralib/AllaviaDSCStatus;");
				try {

					// Both branches transfer the returned local reference into the wrapper, so no
					// cleanup step follows.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaDSCStatus> (JNIEnv.CallObjectMethod  (Handle, id_getDSCInfo), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaDSCStatus> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDSCInfo", "()Lcom/allavia/SDK/aofcameralib/AllaviaDSCStatus;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of getDSCKey.
		/// </summary>
		static Delegate cb_getDSCKey;
#pragma warning disable 0169
		static Delegate GetGetDSCKeyHandler ()
		{
			if (cb_getDSCKey == null)
				cb_getDSCKey = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDSCKey);
			return cb_getDSCKey;
		}

		static int n_GetDSCKey (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Passes the managed override's int back to Java unchanged.
			return __this.DSCKey;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for getDSCKey.
		/// </summary>
		static IntPtr id_getDSCKey;
		/// <summary>
		/// An int getter over getDSCKey. Allavia_GetDscKey, further down, is a separate Java method
		/// that returns a string.
		/// </summary>
		public virtual unsafe int DSCKey {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='getDSCKey' and count(parameter)=0]"
			[Register ("getDSCKey", "()I", "GetGetDSCKeyHandler")]
			get {
				if (id_getDSCKey == IntPtr.Zero)
					id_getDSCKey = JNIEnv.GetMethodID (class_ref, "getDSCKey", "()I");
				try {
					// An int result needs no reference handling, so this getter has no conversion
					// or cleanup step.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getDSCKey);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDSCKey", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of getDSCPrivateProfile.
		/// </summary>
		static Delegate cb_getDSCPrivateProfile;
#pragma warning disable 0169
		static Delegate GetGetDSCPrivateProfileHandler ()
		{
			if (cb_getDSCPrivateProfile == null)
				cb_getDSCPrivateProfile = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDSCPrivateProfile);
			return cb_getDSCPrivateProfile;
		}

		static int n_GetDSCPrivateProfile (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Passes the override's int straight back to Java.
			return __this.DSCPrivateProfile;
		}
#pragma warning restore 0169

		static IntPtr id_getDSCPrivateProfile;
		/// <summary>
		/// An int from getDSCPrivateProfile, not the AllaviaPrivateProfile object held in the
		/// static MAllaviaPrivateProfile field.
		/// </summary>
		public virtual unsafe int DSCPrivateProfile {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='getDSCPrivateProfile' and count(parameter)=0]"
			[Register ("getDSCPrivateProfile", "()I", "GetGetDSCPrivateProfileHandler")]
			get {
				if (id_getDSCPrivateProfile == IntPtr.Zero)
					id_getDSCPrivateProfile = JNIEnv.GetMethodID (class_ref, "getDSCPrivateProfile", "()I");
				try {
					// The same virtual and non-virtual split as the other getters. The non-virtual
					// branch repeats the method lookup on ThresholdClass every time.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getDSCPrivateProfile);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDSCPrivateProfile", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of GetDSCProtocolVersion.
		/// </summary>
		static Delegate cb_GetDSCProtocolVersion;
#pragma warning disable 0169
		static Delegate GetGetDSCProtocolVersionHandler ()
		{
			if (cb_GetDSCProtocolVersion == null)
				cb_GetDSCProtocolVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDSCProtocolVersion);
			return cb_GetDSCProtocolVersion;
		}

		static int n_GetDSCProtocolVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java unchanged.
			return __this.DSCProtocolVersion;
		}
#pragma warning restore 0169

		static IntPtr id_GetDSCProtocolVersion;
		/// <summary>
		/// Uses the capitalised Java name GetDSCProtocolVersion, as with GetAppProtocolVersion. Any
		/// change to the spelling must be made in the Register attribute and in both GetMethodID
		/// calls together.
		/// </summary>
		public virtual unsafe int DSCProtocolVersion {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='GetDSCProtocolVersion' and count(parameter)=0]"
			[Register ("GetDSCProtocolVersion", "()I", "GetGetDSCProtocolVersionHandler")]
			get {
				// The "()I" signature: no arguments, int result.
				if (id_GetDSCProtocolVersion == IntPtr.Zero)
					id_GetDSCProtocolVersion = JNIEnv.GetMethodID (class_ref, "GetDSCProtocolVersion", "()I");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_GetDSCProtocolVersion);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetDSCProtocolVersion", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of getDSCStatus.
		/// </summary>
		static Delegate cb_getDSCStatus;
#pragma warning disable 0169
		static Delegate GetGetDSCStatusHandler ()
		{
			if (cb_getDSCStatus == null)
				cb_getDSCStatus = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDSCStatus);
			return cb_getDSCStatus;
		}

		static int n_GetDSCStatus (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The override's int becomes the Java result.
			return __this.DSCStatus;
		}
#pragma warning restore 0169

		static IntPtr id_getDSCStatus;
		/// <summary>
		/// An int status from getDSCStatus. DSCInfo returns an AllaviaDSCStatus object from a
		/// different Java method.
		/// </summary>
		public virtual unsafe int DSCStatus {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='getDSCStatus' and count(parameter)=0]"
			[Register ("getDSCStatus", "()I", "GetGetDSCStatusHandler")]
			get {
				if (id_getDSCStatus == IntPtr.Zero)
					id_getDSCStatus = JNIEnv.GetMethodID (class_ref, "getDSCStatus", "()I");
				try {
					// An int result is read directly, with no references to manage.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getDSCStatus);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDSCStatus", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of getFWVersion.
		/// </summary>
		static Delegate cb_getFWVersion;
#pragma warning disable 0169
		static Delegate GetGetFWVersionHandler ()
		{
			// Func with an IntPtr result, because the Java method returns a String, which has to
			// travel as an object reference.
			if (cb_getFWVersion == null)
				cb_getFWVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFWVersion);
			return cb_getFWVersion;
		}

		static IntPtr n_GetFWVersion (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString gives Java a new string holding a copy of the override's result, or zero
			// when that result is null.
			return JNIEnv.NewString (__this.FWVersion);
		}
#pragma warning restore 0169

		static IntPtr id_getFWVersion;
		/// <summary>
		/// A string getter over getFWVersion. Each read asks Java and copies the result into a new
		/// managed string.
		/// </summary>
		public virtual unsafe string FWVersion {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='getFWVersion' and count(parameter)=0]"
			[Register ("getFWVersion", "()Ljava/lang/String;", "GetGetFWVersionHandler")]
			get {
				if (id_getFWVersion == IntPtr.Zero)
					id_getFWVersion = JNIEnv.GetMethodID (class_ref, "getFWVersion", "()Ljava/lang/String;");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getFWVersion), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFWVersion", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of getFtpPwd.
		/// </summary>
		static Delegate cb_getFtpPwd;
#pragma warning disable 0169
		static Delegate GetGetFtpPwdHandler ()
		{
			if (cb_getFtpPwd == null)
				cb_getFtpPwd = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFtpPwd);
			return cb_getFtpPwd;
		}

		static IntPtr n_GetFtpPwd (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed result becomes a new Java string for the caller; null becomes zero.
			return JNIEnv.NewString (__this.FtpPwd);
		}
#pragma warning restore 0169

		static IntPtr id_getFtpPwd;
		/// <summary>
		/// Calls getFtpPwd. This is a separate member from the static MFtpPwd field.
		/// </summary>
		public virtual unsafe string FtpPwd {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='getFtpPwd' and count(parameter)=0]"
			[Register ("getFtpPwd", "()Ljava/lang/String;", "GetGetFtpPwdHandler")]
			get {
				if (id_getFtpPwd == IntPtr.Zero)
					id_getFtpPwd = JNIEnv.GetMethodID (class_ref, "getFtpPwd", "()Ljava/lang/String;");
				try {
					// The same string conversion as FWVersion, on both branches.
					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getFtpPwd), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFtpPwd", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached static method ID for getInstance.
		/// </summary>
		static IntPtr id_getInstance;
		/// <summary>
		/// A static property: there is no Handle and no threshold check, and it calls the Java
		/// static method directly.
		/// </summary>
		public static unsafe global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController Instance {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='getInstance' and count(parameter)=0]"
			[Register ("getInstance", "()Lcom/allavia/SDK/aofcameralib/AllaviaCameraController;", "GetGetInstanceHandler")]
			get {
				// GetStaticMethodID, not GetMethodID, because getInstance is static. A static call
				// has no receiver, so there is no virtual dispatch to guard against.
				if (id_getInstance == IntPtr.Zero)
					id_getInstance = JNIEnv.GetStaticMethodID (class_ref, "getInstance", "()Lcom/allavia/SDK/aofcameralib/AllaviaCameraController;");
				try {
					// Each read calls Java. If getInstance returns a Java object that already has
					// a managed peer, GetObject returns that peer; otherwise it creates a wrapper
					// through the protected (IntPtr, JniHandleOwnership) constructor.
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getInstance), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of getNfcAAR.
		/// </summary>
		static Delegate cb_getNfcAAR;
#pragma warning disable 0169
		static Delegate GetGetNfcAARHandler ()
		{
			if (cb_getNfcAAR == null)
				cb_getNfcAAR = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetNfcAAR);
			return cb_getNfcAAR;
		}

		static int n_GetNfcAAR (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The override's int goes straight back to Java.
			return __this.NfcAAR;
		}
#pragma warning restore 0169

		static IntPtr id_getNfcAAR;
		/// <summary>
		/// Returns an int from getNfcAAR, while the static MNfcAAR field and SetNfcAAR carry
		/// strings.
		/// </summary>
		public virtual unsafe int NfcAAR {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='getNfcAAR' and count(parameter)=0]"
			[Register ("getNfcAAR", "()I", "GetGetNfcAARHandler")]
			get {
				if (id_getNfcAAR == IntPtr.Zero)
					id_getNfcAAR = JNIEnv.GetMethodID (class_ref, "getNfcAAR", "()I");
				try {
					// Dispatch follows the same rule as the other int getters.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getNfcAAR);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getNfcAAR", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of getUpdateFWInfo.
		/// </summary>
		static Delegate cb_getUpdateFWInfo;
#pragma warning disable 0169
		static Delegate GetGetUpdateFWInfoHandler ()
		{
			if (cb_getUpdateFWInfo == null)
				cb_getUpdateFWInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetUpdateFWInfo);
			return cb_getUpdateFWInfo;
		}

		static int n_GetUpdateFWInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.UpdateFWInfo;
		}
#pragma warning restore 0169

		static IntPtr id_getUpdateFWInfo;
		/// <summary>
		/// An int from getUpdateFWInfo. StartUpdateFW is a separate Java method.
		/// </summary>
		public virtual unsafe int UpdateFWInfo {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='getUpdateFWInfo' and count(parameter)=0]"
			[Register ("getUpdateFWInfo", "()I", "GetGetUpdateFWInfoHandler")]
			get {
				if (id_getUpdateFWInfo == IntPtr.Zero)
					id_getUpdateFWInfo = JNIEnv.GetMethodID (class_ref, "getUpdateFWInfo", "()I");
				try {
					// The int is returned exactly as Java gives it; this wrapper does not
					// interpret it.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getUpdateFWInfo);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getUpdateFWInfo", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of getVideoEncAttr.
		/// </summary>
		static Delegate cb_getVideoEncAttr;
#pragma warning disable 0169
		static Delegate GetGetVideoEncAttrHandler ()
		{
			if (cb_getVideoEncAttr == null)
				cb_getVideoEncAttr = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetVideoEncAttr);
			return cb_getVideoEncAttr;
		}

		static int n_GetVideoEncAttr (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The override's int becomes the Java result.
			return __this.VideoEncAttr;
		}
#pragma warning restore 0169

		static IntPtr id_getVideoEncAttr;
		/// <summary>
		/// An int from getVideoEncAttr. The static MAllaviaVideoEncAttr field holds an object
		/// instead, and SetVideoEncAttr takes an int.
		/// </summary>
		public virtual unsafe int VideoEncAttr {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='getVideoEncAttr' and count(parameter)=0]"
			[Register ("getVideoEncAttr", "()I", "GetGetVideoEncAttrHandler")]
			get {
				if (id_getVideoEncAttr == IntPtr.Zero)
					id_getVideoEncAttr = JNIEnv.GetMethodID (class_ref, "getVideoEncAttr", "()I");
				try {
					// A plain int call on both branches.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getVideoEncAttr);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getVideoEncAttr", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of getWiFiInfo.
		/// </summary>
		static Delegate cb_getWiFiInfo;
#pragma warning disable 0169
		static Delegate GetGetWiFiInfoHandler ()
		{
			if (cb_getWiFiInfo == null)
				cb_getWiFiInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetWiFiInfo);
			return cb_getWiFiInfo;
		}

		static IntPtr n_GetWiFiInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed peer becomes a new local reference for Java, or zero for null.
			return JNIEnv.ToLocalJniHandle (__this.WiFiInfo);
		}
#pragma warning restore 0169

		static IntPtr id_getWiFiInfo;
		/// <summary>
		/// Calls getWiFiInfo on this controller rather than reading the static MAllaviaWiFiInfo
		/// field.
		/// </summary>
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo WiFiInfo {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='getWiFiInfo' and count(parameter)=0]"
			[Register ("getWiFiInfo", "()Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;", "GetGetWiFiInfoHandler")]
			get {
				// Resolved once, then reused on the direct path.
				if (id_getWiFiInfo == IntPtr.Zero)
					id_getWiFiInfo = JNIEnv.GetMethodID (class_ref, "getWiFiInfo", "()Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;");
				try {

					// The returned object is wrapped as AllaviaWiFiInfo. A null result gives null,
					// and the wrapper owns the local reference.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo> (JNIEnv.CallObjectMethod  (Handle, id_getWiFiInfo), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaWiFiInfo> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getWiFiInfo", "()Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of Allavia_GetDscKey.
		/// </summary>
		static Delegate cb_Allavia_GetDscKey;
#pragma warning disable 0169
		static Delegate GetAllavia_GetDscKeyHandler ()
		{
			if (cb_Allavia_GetDscKey == null)
				cb_Allavia_GetDscKey = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_GetDscKey);
			return cb_Allavia_GetDscKey;
		}

		static IntPtr n_Allavia_GetDscKey (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The string from the override becomes a new Java string; null becomes zero.
			return JNIEnv.NewString (__this.Allavia_GetDscKey ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for Allavia_GetDscKey.
		/// </summary>
		static IntPtr id_Allavia_GetDscKey;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='Allavia_GetDscKey' and count(parameter)=0]"
		[Register ("Allavia_GetDscKey", "()Ljava/lang/String;", "GetAllavia_GetDscKeyHandler")]
		public virtual unsafe string Allavia_GetDscKey ()
		{
			// The method name keeps its underscore and mixed case exactly as declared in Java.
			// This is a method rather than a property, unlike the getters above.
			if (id_Allavia_GetDscKey == IntPtr.Zero)
				id_Allavia_GetDscKey = JNIEnv.GetMethodID (class_ref, "Allavia_GetDscKey", "()Ljava/lang/String;");
			try {
				// The same string-result conversion as FWVersion. A null Java return gives null.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_Allavia_GetDscKey), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_GetDscKey", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of LoopRecordCamera.
		/// </summary>
		static Delegate cb_LoopRecordCamera_J;
#pragma warning disable 0169
		static Delegate GetLoopRecordCamera_JHandler ()
		{
			// The Func type lists the JNIEnv pointer, the Java object, the long argument and the
			// int result, matching "(J)I".
			if (cb_LoopRecordCamera_J == null)
				cb_LoopRecordCamera_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, int>) n_LoopRecordCamera_J);
			return cb_LoopRecordCamera_J;
		}

		static int n_LoopRecordCamera_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java's 64-bit long arrives as a C# long and is passed on with no conversion.
			return __this.LoopRecordCamera (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for LoopRecordCamera.
		/// </summary>
		static IntPtr id_LoopRecordCamera_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='LoopRecordCamera' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("LoopRecordCamera", "(J)I", "GetLoopRecordCamera_JHandler")]
		public virtual unsafe int LoopRecordCamera (long p0)
		{
			// "(J)I" means one long in and an int out. The C# parameter type, the JValue built
			// from it and this signature must change together, because an int JValue passed to a
			// "J" method would not match.
			if (id_LoopRecordCamera_J == IntPtr.Zero)
				id_LoopRecordCamera_J = JNIEnv.GetMethodID (class_ref, "LoopRecordCamera", "(J)I");
			try {
				// The int result from Java is returned unchanged; this wrapper neither checks nor
				// interprets it.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_LoopRecordCamera_J, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "LoopRecordCamera", "(J)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of appNotify.
		/// </summary>
		static Delegate cb_appNotify_J;
#pragma warning disable 0169
		static Delegate GetAppNotify_JHandler ()
		{
			if (cb_appNotify_J == null)
				cb_appNotify_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, int>) n_AppNotify_J);
			return cb_appNotify_J;
		}

		static int n_AppNotify_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Runs the managed override and returns its int to Java.
			return __this.AppNotify (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for appNotify.
		/// </summary>
		static IntPtr id_appNotify_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='appNotify' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("appNotify", "(J)I", "GetAppNotify_JHandler")]
		public virtual unsafe int AppNotify (long p0)
		{
			// The Java name is lower-case appNotify while the C# method is AppNotify. GetMethodID
			// always uses the Java spelling.
			if (id_appNotify_J == IntPtr.Zero)
				id_appNotify_J = JNIEnv.GetMethodID (class_ref, "appNotify", "(J)I");
			try {
				// The same long-argument call shape as LoopRecordCamera.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_appNotify_J, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "appNotify", "(J)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of captureImage.
		/// </summary>
		static Delegate cb_captureImage;
#pragma warning disable 0169
		static Delegate GetCaptureImageHandler ()
		{
			if (cb_captureImage == null)
				cb_captureImage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_CaptureImage);
			return cb_captureImage;
		}

		static int n_CaptureImage (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.CaptureImage ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for captureImage.
		/// </summary>
		static IntPtr id_captureImage;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='captureImage' and count(parameter)=0]"
		[Register ("captureImage", "()I", "GetCaptureImageHandler")]
		public virtual unsafe int CaptureImage ()
		{
			// "()I" means no arguments and an int result. StopCaptureImage, near the end, is a
			// separate Java method of the same shape.
			if (id_captureImage == IntPtr.Zero)
				id_captureImage = JNIEnv.GetMethodID (class_ref, "captureImage", "()I");
			try {
				// Only the receiver and the method ID are passed.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_captureImage);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "captureImage", "()I"));
			} finally {
			}
		}

		/// <summary>
		/// Cached static method ID for deInit.
		/// </summary>
		static IntPtr id_deInit;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='deInit' and count(parameter)=0]"
		[Register ("deInit", "()V", "")]
		public static unsafe void DeInit ()
		{
			// deInit is static and its Register attribute names no handler, so no native callback
			// exists and a managed subclass cannot override it.
			if (id_deInit == IntPtr.Zero)
				id_deInit = JNIEnv.GetStaticMethodID (class_ref, "deInit", "()V");
			try {
				// No receiver is passed: the call goes to the Java class itself, not to any
				// controller instance.
				JNIEnv.CallStaticVoidMethod  (class_ref, id_deInit);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of deinitializeLibrary.
		/// </summary>
		static Delegate cb_deinitializeLibrary;
#pragma warning disable 0169
		static Delegate GetDeinitializeLibraryHandler ()
		{
			// Action, not Func, because deinitializeLibrary returns void ("()V").
			if (cb_deinitializeLibrary == null)
				cb_deinitializeLibrary = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_DeinitializeLibrary);
			return cb_deinitializeLibrary;
		}

		static void n_DeinitializeLibrary (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Nothing is returned to Java. An exception from the override goes back through the
			// wrapper built in the handler.
			__this.DeinitializeLibrary ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for deinitializeLibrary. It is the instance counterpart of the static
		/// DeInit, and the two call different Java methods.
		/// </summary>
		static IntPtr id_deinitializeLibrary;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='deinitializeLibrary' and count(parameter)=0]"
		[Register ("deinitializeLibrary", "()V", "GetDeinitializeLibraryHandler")]
		public virtual unsafe void DeinitializeLibrary ()
		{
			if (id_deinitializeLibrary == IntPtr.Zero)
				id_deinitializeLibrary = JNIEnv.GetMethodID (class_ref, "deinitializeLibrary", "()V");
			try {
				// The void call variants are used, since there is no result to read.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_deinitializeLibrary);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deinitializeLibrary", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of deleteFile.
		/// </summary>
		static Delegate cb_deleteFile_arrayII;
#pragma warning disable 0169
		static Delegate GetDeleteFile_arrayIIHandler ()
		{
			// The Func arguments are JNIEnv, the Java object, the int[] reference and the int,
			// followed by the int result.
			if (cb_deleteFile_arrayII == null)
				cb_deleteFile_arrayII = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, int>) n_DeleteFile_arrayII);
			return cb_deleteFile_arrayII;
		}

		static int n_DeleteFile_arrayII (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetArray copies the Java int[] into a new managed array, or gives null for a zero
			// handle, so the managed override sees the current contents.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			int __ret = __this.DeleteFile (p0, p1);
			// After the override returns, its changes are copied back into the Java array so the
			// Java caller sees them. For example, an override that turns {5, 9} into {0, 9} leaves
			// the Java array as {0, 9}. A null array has nothing to copy.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			// The result is returned only after the copy-back, so Java sees the updated array
			// together with the result.
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for deleteFile.
		/// </summary>
		static IntPtr id_deleteFile_arrayII;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='deleteFile' and count(parameter)=2 and parameter[1][@type='int[]'] and parameter[2][@type='int']]"
		[Register ("deleteFile", "([II)I", "GetDeleteFile_arrayIIHandler")]
		public virtual unsafe int DeleteFile (int[] p0, int p1)
		{
			// "([II)I" means an int array and an int in, and an int out.
			if (id_deleteFile_arrayII == IntPtr.Zero)
				id_deleteFile_arrayII = JNIEnv.GetMethodID (class_ref, "deleteFile", "([II)I");
			// NewArray copies the managed array into a new Java int[] local reference. A null
			// array gives zero, which Java receives as null.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				int __ret;
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallIntMethod (Handle, id_deleteFile_arrayII, new JValue (native_p0), new JValue (p1));
				else
					__ret = JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deleteFile", "([II)I"), new JValue (native_p0), new JValue (p1));
				// With a non-null array, the Java contents are copied back into the caller's
				// array, so writes made by deleteFile become visible: {5, 9} passed in reads {0,
				// 9} afterwards if Java zeroed the first slot.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					// The array reference is deleted only after the copy-back has used it. It is
					// deleted inside this block because a null array created no reference.
					JNIEnv.DeleteLocalRef (native_p0);
				}
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of discoverDSC.
		/// </summary>
		static Delegate cb_discoverDSC_Ljava_lang_String_Ljava_lang_String_I;
#pragma warning disable 0169
		static Delegate GetDiscoverDSC_Ljava_lang_String_Ljava_lang_String_IHandler ()
		{
			// A Func with two IntPtr string references and an int, followed by the int result.
			if (cb_discoverDSC_Ljava_lang_String_Ljava_lang_String_I == null)
				cb_discoverDSC_Ljava_lang_String_Ljava_lang_String_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int, int>) n_DiscoverDSC_Ljava_lang_String_Ljava_lang_String_I);
			return cb_discoverDSC_Ljava_lang_String_Ljava_lang_String_I;
		}

		static int n_DiscoverDSC_Ljava_lang_String_Ljava_lang_String_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, int p2)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Both strings are copied with DoNotTransfer because the references belong to the Java
			// caller. A null Java string gives null.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			// The managed override receives the copies in the order Java passed them.
			int __ret = __this.DiscoverDSC (p0, p1, p2);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for discoverDSC.
		/// </summary>
		static IntPtr id_discoverDSC_Ljava_lang_String_Ljava_lang_String_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='discoverDSC' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int']]"
		[Register ("discoverDSC", "(Ljava/lang/String;Ljava/lang/String;I)I", "GetDiscoverDSC_Ljava_lang_String_Ljava_lang_String_IHandler")]
		public virtual unsafe int DiscoverDSC (string p0, string p1, int p2)
		{
			// "(Ljava/lang/String;Ljava/lang/String;I)I" means two strings and an int in, and an
			// int out. The argument order must match the JValue list below.
			if (id_discoverDSC_Ljava_lang_String_Ljava_lang_String_I == IntPtr.Zero)
				id_discoverDSC_Ljava_lang_String_Ljava_lang_String_I = JNIEnv.GetMethodID (class_ref, "discoverDSC", "(Ljava/lang/String;Ljava/lang/String;I)I");
			// Each string is copied into a new Java string before the call. A null argument gives
			// zero, which Java receives as null.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				int __ret;
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallIntMethod (Handle, id_discoverDSC_Ljava_lang_String_Ljava_lang_String_I, new JValue (native_p0), new JValue (native_p1), new JValue (p2));
				else
					__ret = JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "discoverDSC", "(Ljava/lang/String;Ljava/lang/String;I)I"), new JValue (native_p0), new JValue (native_p1), new JValue (p2));
				// Java only borrows the arguments, so both local string references are deleted
				// after the call, once the int result has been read.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of formatSDCard.
		/// </summary>
		static Delegate cb_formatSDCard;
#pragma warning disable 0169
		static Delegate GetFormatSDCardHandler ()
		{
			if (cb_formatSDCard == null)
				cb_formatSDCard = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_FormatSDCard);
			return cb_formatSDCard;
		}

		static int n_FormatSDCard (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The override's int is returned to Java unchanged.
			return __this.FormatSDCard ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for formatSDCard.
		/// </summary>
		static IntPtr id_formatSDCard;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='formatSDCard' and count(parameter)=0]"
		[Register ("formatSDCard", "()I", "GetFormatSDCardHandler")]
		public virtual unsafe int FormatSDCard ()
		{
			if (id_formatSDCard == IntPtr.Zero)
				id_formatSDCard = JNIEnv.GetMethodID (class_ref, "formatSDCard", "()I");
			try {
				// There are no arguments, so both branches pass only the receiver and the method
				// ID.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_formatSDCard);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "formatSDCard", "()I"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of getDSCParam.
		/// </summary>
		static Delegate cb_getDSCParam_I;
#pragma warning disable 0169
		static Delegate GetGetDSCParam_IHandler ()
		{
			// The Func shape (JNIEnv, object, int) returning int matches "(I)I".
			if (cb_getDSCParam_I == null)
				cb_getDSCParam_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_GetDSCParam_I);
			return cb_getDSCParam_I;
		}

		static int n_GetDSCParam_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Passes the int from Java to the managed override and returns the override's int.
			return __this.GetDSCParam (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for getDSCParam.
		/// </summary>
		static IntPtr id_getDSCParam_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='getDSCParam' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getDSCParam", "(I)I", "GetGetDSCParam_IHandler")]
		public virtual unsafe int GetDSCParam (int p0)
		{
			// Despite the get prefix this is a method, because the Java method takes an argument.
			// The int is passed as a JValue, and the int result is returned as Java gives it.
			if (id_getDSCParam_I == IntPtr.Zero)
				id_getDSCParam_I = JNIEnv.GetMethodID (class_ref, "getDSCParam", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getDSCParam_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDSCParam", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of parseExif.
		/// </summary>
		static Delegate cb_parseExif_arrayB;
#pragma warning disable 0169
		static Delegate GetParseExif_arrayBHandler ()
		{
			// Both the byte[] argument and the AllaviaExifDetails result travel as IntPtr
			// references.
			if (cb_parseExif_arrayB == null)
				cb_parseExif_arrayB = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ParseExif_arrayB);
			return cb_parseExif_arrayB;
		}

		static IntPtr n_ParseExif_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java byte[] is copied into a new managed array, or null for a zero handle.
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// The override's result becomes a local reference for Java before the array is copied
			// back; null becomes zero.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.ParseExif (p0));
			// Copies any changes the override made to the bytes back into the Java array.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for parseExif.
		/// </summary>
		static IntPtr id_parseExif_arrayB;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='parseExif' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("parseExif", "([B)Lcom/allavia/SDK/aofcameralib/AllaviaExifDetails;", "GetParseExif_arrayBHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.AllaviaExifDetails ParseExif (byte[] p0)
		{
			if (id_parseExif_arrayB == IntPtr.Zero)
				id_parseExif_arrayB = JNIEnv.GetMethodID (class_ref, "parseExif", "([B)Lcom/allavia/SDK/aofcameralib/AllaviaExifDetails;");
			// NewArray copies the bytes into a new Java byte[]. An array of n bytes gives Java n
			// bytes, and null gives zero.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {

				global::Com.Allavia.SDK.Aofcameralib.AllaviaExifDetails __ret;
				// The returned object's local reference goes to GetObject. The bytes are copied
				// back only after the result has been wrapped.
				if (GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaExifDetails> (JNIEnv.CallObjectMethod (Handle, id_parseExif_arrayB, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaExifDetails> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "parseExif", "([B)Lcom/allavia/SDK/aofcameralib/AllaviaExifDetails;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
				// Any writes Java made to the byte array are copied back into the caller's array,
				// and then the local array reference is released.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of powerOffCamera.
		/// </summary>
		static Delegate cb_powerOffCamera_I;
#pragma warning disable 0169
		static Delegate GetPowerOffCamera_IHandler ()
		{
			if (cb_powerOffCamera_I == null)
				cb_powerOffCamera_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_PowerOffCamera_I);
			return cb_powerOffCamera_I;
		}

		static int n_PowerOffCamera_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.PowerOffCamera (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for powerOffCamera.
		/// </summary>
		static IntPtr id_powerOffCamera_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='powerOffCamera' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("powerOffCamera", "(I)I", "GetPowerOffCamera_IHandler")]
		public virtual unsafe int PowerOffCamera (int p0)
		{
			// "(I)I" means one int in and an int out. wifiPowerOffCamera, near the end, is a
			// separate Java method with the same shape.
			if (id_powerOffCamera_I == IntPtr.Zero)
				id_powerOffCamera_I = JNIEnv.GetMethodID (class_ref, "powerOffCamera", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_powerOffCamera_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "powerOffCamera", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of regenThumbnail.
		/// </summary>
		static Delegate cb_regenThumbnail_arrayIII;
#pragma warning disable 0169
		static Delegate GetRegenThumbnail_arrayIIIHandler ()
		{
			// The Func lists the int[] reference and two ints, followed by the int result.
			if (cb_regenThumbnail_arrayIII == null)
				cb_regenThumbnail_arrayIII = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, int, int>) n_RegenThumbnail_arrayIII);
			return cb_regenThumbnail_arrayIII;
		}

		static int n_RegenThumbnail_arrayIII (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A copy of the Java int[] for the managed override, or null for a zero handle.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			int __ret = __this.RegenThumbnail (p0, p1, p2);
			// Copies the override's changes back, so the Java caller sees them.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for regenThumbnail.
		/// </summary>
		static IntPtr id_regenThumbnail_arrayIII;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='regenThumbnail' and count(parameter)=3 and parameter[1][@type='int[]'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("regenThumbnail", "([III)I", "GetRegenThumbnail_arrayIIIHandler")]
		public virtual unsafe int RegenThumbnail (int[] p0, int p1, int p2)
		{
			// "([III)I" means an int array and two ints in, and an int out.
			if (id_regenThumbnail_arrayIII == IntPtr.Zero)
				id_regenThumbnail_arrayIII = JNIEnv.GetMethodID (class_ref, "regenThumbnail", "([III)I");
			// The same array copy-in as DeleteFile: a new Java int[] with the same elements, or
			// zero for null.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				int __ret;
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallIntMethod (Handle, id_regenThumbnail_arrayIII, new JValue (native_p0), new JValue (p1), new JValue (p2));
				else
					__ret = JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "regenThumbnail", "([III)I"), new JValue (native_p0), new JValue (p1), new JValue (p2));
				// Java's writes to the array are copied back before the array reference is
				// deleted. A null array needs neither step.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of resetCamera.
		/// </summary>
		static Delegate cb_resetCamera;
#pragma warning disable 0169
		static Delegate GetResetCameraHandler ()
		{
			if (cb_resetCamera == null)
				cb_resetCamera = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_ResetCamera);
			return cb_resetCamera;
		}

		static int n_ResetCamera (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The override's int becomes the Java result.
			return __this.ResetCamera ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for resetCamera.
		/// </summary>
		static IntPtr id_resetCamera;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='resetCamera' and count(parameter)=0]"
		[Register ("resetCamera", "()I", "GetResetCameraHandler")]
		public virtual unsafe int ResetCamera ()
		{
			// A no-argument, int-result Java method.
			if (id_resetCamera == IntPtr.Zero)
				id_resetCamera = JNIEnv.GetMethodID (class_ref, "resetCamera", "()I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_resetCamera);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "resetCamera", "()I"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of sendMobileDeviceName.
		/// </summary>
		static Delegate cb_sendMobileDeviceName;
#pragma warning disable 0169
		static Delegate GetSendMobileDeviceNameHandler ()
		{
			if (cb_sendMobileDeviceName == null)
				cb_sendMobileDeviceName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_SendMobileDeviceName);
			return cb_sendMobileDeviceName;
		}

		static int n_SendMobileDeviceName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SendMobileDeviceName ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for sendMobileDeviceName.
		/// </summary>
		static IntPtr id_sendMobileDeviceName;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='sendMobileDeviceName' and count(parameter)=0]"
		[Register ("sendMobileDeviceName", "()I", "GetSendMobileDeviceNameHandler")]
		public virtual unsafe int SendMobileDeviceName ()
		{
			// No arguments are passed from managed code. The int result is returned unchanged.
			if (id_sendMobileDeviceName == IntPtr.Zero)
				id_sendMobileDeviceName = JNIEnv.GetMethodID (class_ref, "sendMobileDeviceName", "()I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_sendMobileDeviceName);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "sendMobileDeviceName", "()I"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setAinmalCap.
		/// </summary>
		static Delegate cb_setAinmalCap_I;
#pragma warning disable 0169
		static Delegate GetSetAinmalCap_IHandler ()
		{
			if (cb_setAinmalCap_I == null)
				cb_setAinmalCap_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetAinmalCap_I);
			return cb_setAinmalCap_I;
		}

		static int n_SetAinmalCap_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Passes the int from Java to the managed override.
			return __this.SetAinmalCap (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setAinmalCap.
		/// </summary>
		static IntPtr id_setAinmalCap_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setAinmalCap' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setAinmalCap", "(I)I", "GetSetAinmalCap_IHandler")]
		public virtual unsafe int SetAinmalCap (int p0)
		{
			// The Java method is named setAinmalCap. GetMethodID matches names exactly, so that
			// spelling must be kept here and in the non-virtual lookup.
			if (id_setAinmalCap_I == IntPtr.Zero)
				id_setAinmalCap_I = JNIEnv.GetMethodID (class_ref, "setAinmalCap", "(I)I");
			try {
				// The int argument is passed as a JValue and arrives in Java as an int; no range
				// is checked on the managed side.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setAinmalCap_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAinmalCap", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setAperture.
		/// </summary>
		static Delegate cb_setAperture_I;
#pragma warning disable 0169
		static Delegate GetSetAperture_IHandler ()
		{
			if (cb_setAperture_I == null)
				cb_setAperture_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetAperture_I);
			return cb_setAperture_I;
		}

		static int n_SetAperture_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed override receives the int exactly as Java passed it.
			return __this.SetAperture (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setAperture.
		/// </summary>
		static IntPtr id_setAperture_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setAperture' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setAperture", "(I)I", "GetSetAperture_IHandler")]
		public virtual unsafe int SetAperture (int p0)
		{
			// Resolved against class_ref, so the ID refers to the setAperture that this Java class
			// declares or inherits.
			if (id_setAperture_I == IntPtr.Zero)
				id_setAperture_I = JNIEnv.GetMethodID (class_ref, "setAperture", "(I)I");
			try {
				// A subclass override that calls base.SetAperture reaches Java's setAperture
				// through the non-virtual branch.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setAperture_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAperture", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setAscn.
		/// </summary>
		static Delegate cb_setAscn_I;
#pragma warning disable 0169
		static Delegate GetSetAscn_IHandler ()
		{
			if (cb_setAscn_I == null)
				cb_setAscn_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetAscn_I);
			return cb_setAscn_I;
		}

		static int n_SetAscn_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetAscn (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setAscn.
		/// </summary>
		static IntPtr id_setAscn_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setAscn' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setAscn", "(I)I", "GetSetAscn_IHandler")]
		public virtual unsafe int SetAscn (int p0)
		{
			// "(I)I": the int goes in as a JValue and the int result comes back as Java gives it.
			if (id_setAscn_I == IntPtr.Zero)
				id_setAscn_I = JNIEnv.GetMethodID (class_ref, "setAscn", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setAscn_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAscn", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setAspectRatio.
		/// </summary>
		static Delegate cb_setAspectRatio_I;
#pragma warning disable 0169
		static Delegate GetSetAspectRatio_IHandler ()
		{
			if (cb_setAspectRatio_I == null)
				cb_setAspectRatio_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetAspectRatio_I);
			return cb_setAspectRatio_I;
		}

		static int n_SetAspectRatio_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the int to the override and returns its int.
			return __this.SetAspectRatio (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setAspectRatio.
		/// </summary>
		static IntPtr id_setAspectRatio_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setAspectRatio' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setAspectRatio", "(I)I", "GetSetAspectRatio_IHandler")]
		public virtual unsafe int SetAspectRatio (int p0)
		{
			// The value is passed through unchanged; nothing on the managed side limits its range.
			if (id_setAspectRatio_I == IntPtr.Zero)
				id_setAspectRatio_I = JNIEnv.GetMethodID (class_ref, "setAspectRatio", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setAspectRatio_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAspectRatio", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setBlink.
		/// </summary>
		static Delegate cb_setBlink_I;
#pragma warning disable 0169
		static Delegate GetSetBlink_IHandler ()
		{
			if (cb_setBlink_I == null)
				cb_setBlink_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetBlink_I);
			return cb_setBlink_I;
		}

		static int n_SetBlink_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetBlink (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setBlink.
		/// </summary>
		static IntPtr id_setBlink_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setBlink' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setBlink", "(I)I", "GetSetBlink_IHandler")]
		public virtual unsafe int SetBlink (int p0)
		{
			// The same one-int shape as the other int setters.
			if (id_setBlink_I == IntPtr.Zero)
				id_setBlink_I = JNIEnv.GetMethodID (class_ref, "setBlink", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setBlink_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBlink", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setBurstCapture.
		/// </summary>
		static Delegate cb_setBurstCapture_I;
#pragma warning disable 0169
		static Delegate GetSetBurstCapture_IHandler ()
		{
			if (cb_setBurstCapture_I == null)
				cb_setBurstCapture_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetBurstCapture_I);
			return cb_setBurstCapture_I;
		}

		static int n_SetBurstCapture_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the int from Java to the override.
			return __this.SetBurstCapture (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setBurstCapture.
		/// </summary>
		static IntPtr id_setBurstCapture_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setBurstCapture' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setBurstCapture", "(I)I", "GetSetBurstCapture_IHandler")]
		public virtual unsafe int SetBurstCapture (int p0)
		{
			// Resolved once and reused by later calls on the direct path.
			if (id_setBurstCapture_I == IntPtr.Zero)
				id_setBurstCapture_I = JNIEnv.GetMethodID (class_ref, "setBurstCapture", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setBurstCapture_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBurstCapture", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setCapMode.
		/// </summary>
		static Delegate cb_setCapMode_I;
#pragma warning disable 0169
		static Delegate GetSetCapMode_IHandler ()
		{
			if (cb_setCapMode_I == null)
				cb_setCapMode_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetCapMode_I);
			return cb_setCapMode_I;
		}

		static int n_SetCapMode_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetCapMode (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setCapMode.
		/// </summary>
		static IntPtr id_setCapMode_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setCapMode' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setCapMode", "(I)I", "GetSetCapMode_IHandler")]
		public virtual unsafe int SetCapMode (int p0)
		{
			// Takes an int, like setCapOpMode, while setCaptureMode takes none; each name maps to
			// its own Java method.
			if (id_setCapMode_I == IntPtr.Zero)
				id_setCapMode_I = JNIEnv.GetMethodID (class_ref, "setCapMode", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setCapMode_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCapMode", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setCapOpMode.
		/// </summary>
		static Delegate cb_setCapOpMode_I;
#pragma warning disable 0169
		static Delegate GetSetCapOpMode_IHandler ()
		{
			if (cb_setCapOpMode_I == null)
				cb_setCapOpMode_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetCapOpMode_I);
			return cb_setCapOpMode_I;
		}

		static int n_SetCapOpMode_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the int to the override.
			return __this.SetCapOpMode (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setCapOpMode.
		/// </summary>
		static IntPtr id_setCapOpMode_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setCapOpMode' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setCapOpMode", "(I)I", "GetSetCapOpMode_IHandler")]
		public virtual unsafe int SetCapOpMode (int p0)
		{
			// "(I)I" means one int in and an int out.
			if (id_setCapOpMode_I == IntPtr.Zero)
				id_setCapOpMode_I = JNIEnv.GetMethodID (class_ref, "setCapOpMode", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setCapOpMode_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCapOpMode", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setCaptureMode.
		/// </summary>
		static Delegate cb_setCaptureMode;
#pragma warning disable 0169
		static Delegate GetSetCaptureModeHandler ()
		{
			if (cb_setCaptureMode == null)
				cb_setCaptureMode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_SetCaptureMode);
			return cb_setCaptureMode;
		}

		static int n_SetCaptureMode (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetCaptureMode ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setCaptureMode.
		/// </summary>
		static IntPtr id_setCaptureMode;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setCaptureMode' and count(parameter)=0]"
		[Register ("setCaptureMode", "()I", "GetSetCaptureModeHandler")]
		public virtual unsafe int SetCaptureMode ()
		{
			// Takes no argument, unlike SetCapMode and SetCapOpMode, which each take an int. All
			// three call different Java methods.
			if (id_setCaptureMode == IntPtr.Zero)
				id_setCaptureMode = JNIEnv.GetMethodID (class_ref, "setCaptureMode", "()I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setCaptureMode);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCaptureMode", "()I"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setColorFilter.
		/// </summary>
		static Delegate cb_setColorFilter_J;
#pragma warning disable 0169
		static Delegate GetSetColorFilter_JHandler ()
		{
			// The long in the Func type matches the "J" argument of "(J)I".
			if (cb_setColorFilter_J == null)
				cb_setColorFilter_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, int>) n_SetColorFilter_J);
			return cb_setColorFilter_J;
		}

		static int n_SetColorFilter_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The long from Java reaches the override unchanged.
			return __this.SetColorFilter (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setColorFilter.
		/// </summary>
		static IntPtr id_setColorFilter_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setColorFilter' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("setColorFilter", "(J)I", "GetSetColorFilter_JHandler")]
		public virtual unsafe int SetColorFilter (long p0)
		{
			// Takes a long, not an int. The JValue below must stay a long for the "J" signature to
			// match.
			if (id_setColorFilter_J == IntPtr.Zero)
				id_setColorFilter_J = JNIEnv.GetMethodID (class_ref, "setColorFilter", "(J)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setColorFilter_J, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setColorFilter", "(J)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setDSCPassword.
		/// </summary>
		static Delegate cb_setDSCPassword_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetDSCPassword_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			// A Func with two IntPtr string references, followed by the int result.
			if (cb_setDSCPassword_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_setDSCPassword_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int>) n_SetDSCPassword_Ljava_lang_String_Ljava_lang_String_);
			return cb_setDSCPassword_Ljava_lang_String_Ljava_lang_String_;
		}

		static int n_SetDSCPassword_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Both strings are copied from the caller's references with DoNotTransfer. A null Java
			// string gives null.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.SetDSCPassword (p0, p1);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setDSCPassword.
		/// </summary>
		static IntPtr id_setDSCPassword_Ljava_lang_String_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setDSCPassword' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("setDSCPassword", "(Ljava/lang/String;Ljava/lang/String;)I", "GetSetDSCPassword_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe int SetDSCPassword (string p0, string p1)
		{
			// "(Ljava/lang/String;Ljava/lang/String;)I" means two strings in and an int out.
			if (id_setDSCPassword_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_setDSCPassword_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setDSCPassword", "(Ljava/lang/String;Ljava/lang/String;)I");
			// Each argument is copied into a new Java string. A null argument gives zero, which
			// Java receives as null.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				int __ret;
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallIntMethod (Handle, id_setDSCPassword_Ljava_lang_String_Ljava_lang_String_, new JValue (native_p0), new JValue (native_p1));
				else
					__ret = JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDSCPassword", "(Ljava/lang/String;Ljava/lang/String;)I"), new JValue (native_p0), new JValue (native_p1));
				// Both temporary string references are released after the call, once the result
				// has been read.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setDSCPlaybackMode.
		/// </summary>
		static Delegate cb_setDSCPlaybackMode;
#pragma warning disable 0169
		static Delegate GetSetDSCPlaybackModeHandler ()
		{
			if (cb_setDSCPlaybackMode == null)
				cb_setDSCPlaybackMode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_SetDSCPlaybackMode);
			return cb_setDSCPlaybackMode;
		}

		static int n_SetDSCPlaybackMode (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetDSCPlaybackMode ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setDSCPlaybackMode.
		/// </summary>
		static IntPtr id_setDSCPlaybackMode;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setDSCPlaybackMode' and count(parameter)=0]"
		[Register ("setDSCPlaybackMode", "()I", "GetSetDSCPlaybackModeHandler")]
		public virtual unsafe int SetDSCPlaybackMode ()
		{
			// One of three no-argument playback-mode methods, alongside the Movie and Still
			// variants below. Each calls its own Java method.
			if (id_setDSCPlaybackMode == IntPtr.Zero)
				id_setDSCPlaybackMode = JNIEnv.GetMethodID (class_ref, "setDSCPlaybackMode", "()I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setDSCPlaybackMode);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDSCPlaybackMode", "()I"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setDSCPlaybackModeMovie.
		/// </summary>
		static Delegate cb_setDSCPlaybackModeMovie;
#pragma warning disable 0169
		static Delegate GetSetDSCPlaybackModeMovieHandler ()
		{
			if (cb_setDSCPlaybackModeMovie == null)
				cb_setDSCPlaybackModeMovie = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_SetDSCPlaybackModeMovie);
			return cb_setDSCPlaybackModeMovie;
		}

		static int n_SetDSCPlaybackModeMovie (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The override's int becomes the Java result.
			return __this.SetDSCPlaybackModeMovie ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setDSCPlaybackModeMovie.
		/// </summary>
		static IntPtr id_setDSCPlaybackModeMovie;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setDSCPlaybackModeMovie' and count(parameter)=0]"
		[Register ("setDSCPlaybackModeMovie", "()I", "GetSetDSCPlaybackModeMovieHandler")]
		public virtual unsafe int SetDSCPlaybackModeMovie ()
		{
			// A no-argument, int-result Java method.
			if (id_setDSCPlaybackModeMovie == IntPtr.Zero)
				id_setDSCPlaybackModeMovie = JNIEnv.GetMethodID (class_ref, "setDSCPlaybackModeMovie", "()I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setDSCPlaybackModeMovie);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDSCPlaybackModeMovie", "()I"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setDSCPlaybackModeStill.
		/// </summary>
		static Delegate cb_setDSCPlaybackModeStill;
#pragma warning disable 0169
		static Delegate GetSetDSCPlaybackModeStillHandler ()
		{
			if (cb_setDSCPlaybackModeStill == null)
				cb_setDSCPlaybackModeStill = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_SetDSCPlaybackModeStill);
			return cb_setDSCPlaybackModeStill;
		}

		static int n_SetDSCPlaybackModeStill (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetDSCPlaybackModeStill ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setDSCPlaybackModeStill.
		/// </summary>
		static IntPtr id_setDSCPlaybackModeStill;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setDSCPlaybackModeStill' and count(parameter)=0]"
		[Register ("setDSCPlaybackModeStill", "()I", "GetSetDSCPlaybackModeStillHandler")]
		public virtual unsafe int SetDSCPlaybackModeStill ()
		{
			// The same no-argument shape as its two siblings above.
			if (id_setDSCPlaybackModeStill == IntPtr.Zero)
				id_setDSCPlaybackModeStill = JNIEnv.GetMethodID (class_ref, "setDSCPlaybackModeStill", "()I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setDSCPlaybackModeStill);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDSCPlaybackModeStill", "()I"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setDateTime.
		/// </summary>
		static Delegate cb_setDateTime;
#pragma warning disable 0169
		static Delegate GetSetDateTimeHandler ()
		{
			if (cb_setDateTime == null)
				cb_setDateTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_SetDateTime);
			return cb_setDateTime;
		}

		static int n_SetDateTime (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetDateTime ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setDateTime.
		/// </summary>
		static IntPtr id_setDateTime;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setDateTime' and count(parameter)=0]"
		[Register ("setDateTime", "()I", "GetSetDateTimeHandler")]
		public virtual unsafe int SetDateTime ()
		{
			// No date or time value is passed from managed code, because the Java method takes no
			// arguments.
			if (id_setDateTime == IntPtr.Zero)
				id_setDateTime = JNIEnv.GetMethodID (class_ref, "setDateTime", "()I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setDateTime);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDateTime", "()I"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setDeviceName.
		/// </summary>
		static Delegate cb_setDeviceName_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetDeviceName_Ljava_lang_String_Handler ()
		{
			if (cb_setDeviceName_Ljava_lang_String_ == null)
				cb_setDeviceName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_SetDeviceName_Ljava_lang_String_);
			return cb_setDeviceName_Ljava_lang_String_;
		}

		static int n_SetDeviceName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The name is copied from the Java caller's reference, and a null reference gives
			// null.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.SetDeviceName (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setDeviceName.
		/// </summary>
		static IntPtr id_setDeviceName_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setDeviceName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setDeviceName", "(Ljava/lang/String;)I", "GetSetDeviceName_Ljava_lang_String_Handler")]
		public virtual unsafe int SetDeviceName (string p0)
		{
			// "(Ljava/lang/String;)I" means one string in and an int out.
			if (id_setDeviceName_Ljava_lang_String_ == IntPtr.Zero)
				id_setDeviceName_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setDeviceName", "(Ljava/lang/String;)I");
			// A new Java string copied from the argument, or zero for null.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				int __ret;
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallIntMethod (Handle, id_setDeviceName_Ljava_lang_String_, new JValue (native_p0));
				else
					__ret = JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDeviceName", "(Ljava/lang/String;)I"), new JValue (native_p0));
				// Released once the call returns, because Java only borrowed it.
				JNIEnv.DeleteLocalRef (native_p0);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setEIS.
		/// </summary>
		static Delegate cb_setEIS_J;
#pragma warning disable 0169
		static Delegate GetSetEIS_JHandler ()
		{
			// The long parameter in the Func matches the "J" in "(J)I".
			if (cb_setEIS_J == null)
				cb_setEIS_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, int>) n_SetEIS_J);
			return cb_setEIS_J;
		}

		static int n_SetEIS_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetEIS (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setEIS.
		/// </summary>
		static IntPtr id_setEIS_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setEIS' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("setEIS", "(J)I", "GetSetEIS_JHandler")]
		public virtual unsafe int SetEIS (long p0)
		{
			// Takes a long, while SetOIS takes an int. Each C# parameter type follows its Java
			// signature.
			if (id_setEIS_J == IntPtr.Zero)
				id_setEIS_J = JNIEnv.GetMethodID (class_ref, "setEIS", "(J)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setEIS_J, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setEIS", "(J)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setEv.
		/// </summary>
		static Delegate cb_setEv_I;
#pragma warning disable 0169
		static Delegate GetSetEv_IHandler ()
		{
			if (cb_setEv_I == null)
				cb_setEv_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetEv_I);
			return cb_setEv_I;
		}

		static int n_SetEv_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the int to the override.
			return __this.SetEv (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setEv.
		/// </summary>
		static IntPtr id_setEv_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setEv' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setEv", "(I)I", "GetSetEv_IHandler")]
		public virtual unsafe int SetEv (int p0)
		{
			// The int is passed as it stands, and negative values are not filtered here.
			if (id_setEv_I == IntPtr.Zero)
				id_setEv_I = JNIEnv.GetMethodID (class_ref, "setEv", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setEv_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setEv", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setFaceDetect.
		/// </summary>
		static Delegate cb_setFaceDetect_I;
#pragma warning disable 0169
		static Delegate GetSetFaceDetect_IHandler ()
		{
			if (cb_setFaceDetect_I == null)
				cb_setFaceDetect_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetFaceDetect_I);
			return cb_setFaceDetect_I;
		}

		static int n_SetFaceDetect_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetFaceDetect (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setFaceDetect.
		/// </summary>
		static IntPtr id_setFaceDetect_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setFaceDetect' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setFaceDetect", "(I)I", "GetSetFaceDetect_IHandler")]
		public virtual unsafe int SetFaceDetect (int p0)
		{
			// One int in and an int out, with no checking in this wrapper.
			if (id_setFaceDetect_I == IntPtr.Zero)
				id_setFaceDetect_I = JNIEnv.GetMethodID (class_ref, "setFaceDetect", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setFaceDetect_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFaceDetect", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setFlash.
		/// </summary>
		static Delegate cb_setFlash_I;
#pragma warning disable 0169
		static Delegate GetSetFlash_IHandler ()
		{
			if (cb_setFlash_I == null)
				cb_setFlash_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetFlash_I);
			return cb_setFlash_I;
		}

		static int n_SetFlash_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the int to the override.
			return __this.SetFlash (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setFlash.
		/// </summary>
		static IntPtr id_setFlash_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setFlash' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setFlash", "(I)I", "GetSetFlash_IHandler")]
		public virtual unsafe int SetFlash (int p0)
		{
			// Resolved against class_ref on first use.
			if (id_setFlash_I == IntPtr.Zero)
				id_setFlash_I = JNIEnv.GetMethodID (class_ref, "setFlash", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setFlash_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFlash", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setFov.
		/// </summary>
		static Delegate cb_setFov_I;
#pragma warning disable 0169
		static Delegate GetSetFov_IHandler ()
		{
			if (cb_setFov_I == null)
				cb_setFov_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetFov_I);
			return cb_setFov_I;
		}

		static int n_SetFov_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetFov (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setFov.
		/// </summary>
		static IntPtr id_setFov_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setFov' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setFov", "(I)I", "GetSetFov_IHandler")]
		public virtual unsafe int SetFov (int p0)
		{
			// "(I)I" means one int in and an int out.
			if (id_setFov_I == IntPtr.Zero)
				id_setFov_I = JNIEnv.GetMethodID (class_ref, "setFov", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setFov_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFov", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setGSensorNotification.
		/// </summary>
		static Delegate cb_setGSensorNotification_I;
#pragma warning disable 0169
		static Delegate GetSetGSensorNotification_IHandler ()
		{
			if (cb_setGSensorNotification_I == null)
				cb_setGSensorNotification_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetGSensorNotification_I);
			return cb_setGSensorNotification_I;
		}

		static int n_SetGSensorNotification_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the int to the override and returns its int.
			return __this.SetGSensorNotification (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setGSensorNotification.
		/// </summary>
		static IntPtr id_setGSensorNotification_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setGSensorNotification' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setGSensorNotification", "(I)I", "GetSetGSensorNotification_IHandler")]
		public virtual unsafe int SetGSensorNotification (int p0)
		{
			// The same int setter shape, resolved once and then reused.
			if (id_setGSensorNotification_I == IntPtr.Zero)
				id_setGSensorNotification_I = JNIEnv.GetMethodID (class_ref, "setGSensorNotification", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setGSensorNotification_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setGSensorNotification", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setGpsInfo.
		/// </summary>
		static Delegate cb_setGpsInfo_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_;
#pragma warning disable 0169
		static Delegate GetSetGpsInfo_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_Handler ()
		{
			if (cb_setGpsInfo_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_ == null)
				cb_setGpsInfo_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_SetGpsInfo_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_);
			return cb_setGpsInfo_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_;
		}

		static int n_SetGpsInfo_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The GPS argument is borrowed from the Java caller, so DoNotTransfer is used. A zero
			// handle becomes null.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController.AllaviaGPSInfo p0 = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController.AllaviaGPSInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.SetGpsInfo (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setGpsInfo.
		/// </summary>
		static IntPtr id_setGpsInfo_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setGpsInfo' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.AllaviaCameraController.AllaviaGPSInfo']]"
		[Register ("setGpsInfo", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraController$AllaviaGPSInfo;)I", "GetSetGpsInfo_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_Handler")]
		public virtual unsafe int SetGpsInfo (global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController.AllaviaGPSInfo p0)
		{
			// The argument type uses the "$" inner-class name, as in the MGPSInfo field signature.
			if (id_setGpsInfo_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_ == IntPtr.Zero)
				id_setGpsInfo_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_ = JNIEnv.GetMethodID (class_ref, "setGpsInfo", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraController$AllaviaGPSInfo;)I");
			try {

				// new JValue passes the GPS object's existing Java handle, or zero for null, so no
				// reference is created and none needs deleting.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setGpsInfo_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setGpsInfo", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraController$AllaviaGPSInfo;)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setISO.
		/// </summary>
		static Delegate cb_setISO_I;
#pragma warning disable 0169
		static Delegate GetSetISO_IHandler ()
		{
			if (cb_setISO_I == null)
				cb_setISO_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetISO_I);
			return cb_setISO_I;
		}

		static int n_SetISO_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetISO (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setISO.
		/// </summary>
		static IntPtr id_setISO_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setISO' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setISO", "(I)I", "GetSetISO_IHandler")]
		public virtual unsafe int SetISO (int p0)
		{
			// One int in and an int out.
			if (id_setISO_I == IntPtr.Zero)
				id_setISO_I = JNIEnv.GetMethodID (class_ref, "setISO", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setISO_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setISO", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setImageSize.
		/// </summary>
		static Delegate cb_setImageSize_J;
#pragma warning disable 0169
		static Delegate GetSetImageSize_JHandler ()
		{
			// The long in the Func matches the "J" argument.
			if (cb_setImageSize_J == null)
				cb_setImageSize_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, int>) n_SetImageSize_J);
			return cb_setImageSize_J;
		}

		static int n_SetImageSize_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The long reaches the override unchanged.
			return __this.SetImageSize (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setImageSize.
		/// </summary>
		static IntPtr id_setImageSize_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setImageSize' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("setImageSize", "(J)I", "GetSetImageSize_JHandler")]
		public virtual unsafe int SetImageSize (long p0)
		{
			// Takes a long, as SetVideoSize does. The JValue must stay a long to match "(J)I".
			if (id_setImageSize_J == IntPtr.Zero)
				id_setImageSize_J = JNIEnv.GetMethodID (class_ref, "setImageSize", "(J)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setImageSize_J, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setImageSize", "(J)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setImgQuality.
		/// </summary>
		static Delegate cb_setImgQuality_I;
#pragma warning disable 0169
		static Delegate GetSetImgQuality_IHandler ()
		{
			if (cb_setImgQuality_I == null)
				cb_setImgQuality_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetImgQuality_I);
			return cb_setImgQuality_I;
		}

		static int n_SetImgQuality_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the int to the override.
			return __this.SetImgQuality (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setImgQuality.
		/// </summary>
		static IntPtr id_setImgQuality_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setImgQuality' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setImgQuality", "(I)I", "GetSetImgQuality_IHandler")]
		public virtual unsafe int SetImgQuality (int p0)
		{
			// "(I)I" means one int in and an int out.
			if (id_setImgQuality_I == IntPtr.Zero)
				id_setImgQuality_I = JNIEnv.GetMethodID (class_ref, "setImgQuality", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setImgQuality_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setImgQuality", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setLens.
		/// </summary>
		static Delegate cb_setLens_I;
#pragma warning disable 0169
		static Delegate GetSetLens_IHandler ()
		{
			if (cb_setLens_I == null)
				cb_setLens_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetLens_I);
			return cb_setLens_I;
		}

		static int n_SetLens_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetLens (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setLens.
		/// </summary>
		static IntPtr id_setLens_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setLens' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setLens", "(I)I", "GetSetLens_IHandler")]
		public virtual unsafe int SetLens (int p0)
		{
			// Resolved once on the first call.
			if (id_setLens_I == IntPtr.Zero)
				id_setLens_I = JNIEnv.GetMethodID (class_ref, "setLens", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setLens_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setLens", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setLiveStream.
		/// </summary>
		static Delegate cb_setLiveStream_IJI;
#pragma warning disable 0169
		static Delegate GetSetLiveStream_IJIHandler ()
		{
			// The Func type lists int, long, int and then the int result, mirroring "(IJI)I".
			if (cb_setLiveStream_IJI == null)
				cb_setLiveStream_IJI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, long, int, int>) n_SetLiveStream_IJI);
			return cb_setLiveStream_IJI;
		}

		static int n_SetLiveStream_IJI (IntPtr jnienv, IntPtr native__this, int p0, long p1, int p2)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// All three arguments are forwarded in their Java order.
			return __this.SetLiveStream (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setLiveStream.
		/// </summary>
		static IntPtr id_setLiveStream_IJI;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setLiveStream' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='long'] and parameter[3][@type='int']]"
		[Register ("setLiveStream", "(IJI)I", "GetSetLiveStream_IJIHandler")]
		public virtual unsafe int SetLiveStream (int p0, long p1, int p2)
		{
			// "(IJI)I" means an int, a long and an int, in that order, and an int out.
			if (id_setLiveStream_IJI == IntPtr.Zero)
				id_setLiveStream_IJI = JNIEnv.GetMethodID (class_ref, "setLiveStream", "(IJI)I");
			try {
				// The JValues must keep the int, long, int order. For example, SetLiveStream(1,
				// 2L, 3) sends 1, 2L and 3 in those positions, and moving the long elsewhere would
				// not match the signature.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setLiveStream_IJI, new JValue (p0), new JValue (p1), new JValue (p2));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setLiveStream", "(IJI)I"), new JValue (p0), new JValue (p1), new JValue (p2));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setMobilePlaybackMode.
		/// </summary>
		static Delegate cb_setMobilePlaybackMode;
#pragma warning disable 0169
		static Delegate GetSetMobilePlaybackModeHandler ()
		{
			if (cb_setMobilePlaybackMode == null)
				cb_setMobilePlaybackMode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_SetMobilePlaybackMode);
			return cb_setMobilePlaybackMode;
		}

		static int n_SetMobilePlaybackMode (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetMobilePlaybackMode ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setMobilePlaybackMode.
		/// </summary>
		static IntPtr id_setMobilePlaybackMode;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setMobilePlaybackMode' and count(parameter)=0]"
		[Register ("setMobilePlaybackMode", "()I", "GetSetMobilePlaybackModeHandler")]
		public virtual unsafe int SetMobilePlaybackMode ()
		{
			// A no-argument Java method, separate from the setDSCPlayback methods above.
			if (id_setMobilePlaybackMode == IntPtr.Zero)
				id_setMobilePlaybackMode = JNIEnv.GetMethodID (class_ref, "setMobilePlaybackMode", "()I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setMobilePlaybackMode);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMobilePlaybackMode", "()I"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setMotionDetect.
		/// </summary>
		static Delegate cb_setMotionDetect_I;
#pragma warning disable 0169
		static Delegate GetSetMotionDetect_IHandler ()
		{
			if (cb_setMotionDetect_I == null)
				cb_setMotionDetect_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetMotionDetect_I);
			return cb_setMotionDetect_I;
		}

		static int n_SetMotionDetect_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the int to the override.
			return __this.SetMotionDetect (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setMotionDetect.
		/// </summary>
		static IntPtr id_setMotionDetect_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setMotionDetect' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setMotionDetect", "(I)I", "GetSetMotionDetect_IHandler")]
		public virtual unsafe int SetMotionDetect (int p0)
		{
			// One int in and an int out.
			if (id_setMotionDetect_I == IntPtr.Zero)
				id_setMotionDetect_I = JNIEnv.GetMethodID (class_ref, "setMotionDetect", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setMotionDetect_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMotionDetect", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setNfcAAR.
		/// </summary>
		static Delegate cb_setNfcAAR_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetNfcAAR_Ljava_lang_String_Handler ()
		{
			if (cb_setNfcAAR_Ljava_lang_String_ == null)
				cb_setNfcAAR_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_SetNfcAAR_Ljava_lang_String_);
			return cb_setNfcAAR_Ljava_lang_String_;
		}

		static int n_SetNfcAAR_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string argument, and a null reference gives null.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.SetNfcAAR (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setNfcAAR.
		/// </summary>
		static IntPtr id_setNfcAAR_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setNfcAAR' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setNfcAAR", "(Ljava/lang/String;)I", "GetSetNfcAAR_Ljava_lang_String_Handler")]
		public virtual unsafe int SetNfcAAR (string p0)
		{
			// Takes a string, whereas the NfcAAR getter returns an int. They call different Java
			// methods.
			if (id_setNfcAAR_Ljava_lang_String_ == IntPtr.Zero)
				id_setNfcAAR_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setNfcAAR", "(Ljava/lang/String;)I");
			// A new Java string copied from the argument, or zero for null.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				int __ret;
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallIntMethod (Handle, id_setNfcAAR_Ljava_lang_String_, new JValue (native_p0));
				else
					__ret = JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setNfcAAR", "(Ljava/lang/String;)I"), new JValue (native_p0));
				// Released after the call, because Java only borrowed it.
				JNIEnv.DeleteLocalRef (native_p0);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setNightView.
		/// </summary>
		static Delegate cb_setNightView_I;
#pragma warning disable 0169
		static Delegate GetSetNightView_IHandler ()
		{
			if (cb_setNightView_I == null)
				cb_setNightView_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetNightView_I);
			return cb_setNightView_I;
		}

		static int n_SetNightView_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetNightView (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setNightView.
		/// </summary>
		static IntPtr id_setNightView_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setNightView' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setNightView", "(I)I", "GetSetNightView_IHandler")]
		public virtual unsafe int SetNightView (int p0)
		{
			// The same one-int setter shape.
			if (id_setNightView_I == IntPtr.Zero)
				id_setNightView_I = JNIEnv.GetMethodID (class_ref, "setNightView", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setNightView_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setNightView", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setOIS.
		/// </summary>
		static Delegate cb_setOIS_I;
#pragma warning disable 0169
		static Delegate GetSetOIS_IHandler ()
		{
			if (cb_setOIS_I == null)
				cb_setOIS_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetOIS_I);
			return cb_setOIS_I;
		}

		static int n_SetOIS_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the int to the override.
			return __this.SetOIS (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setOIS.
		/// </summary>
		static IntPtr id_setOIS_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setOIS' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setOIS", "(I)I", "GetSetOIS_IHandler")]
		public virtual unsafe int SetOIS (int p0)
		{
			// Takes an int, unlike SetEIS, which takes a long.
			if (id_setOIS_I == IntPtr.Zero)
				id_setOIS_I = JNIEnv.GetMethodID (class_ref, "setOIS", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setOIS_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOIS", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setPeriodCap.
		/// </summary>
		static Delegate cb_setPeriodCap_I;
#pragma warning disable 0169
		static Delegate GetSetPeriodCap_IHandler ()
		{
			if (cb_setPeriodCap_I == null)
				cb_setPeriodCap_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetPeriodCap_I);
			return cb_setPeriodCap_I;
		}

		static int n_SetPeriodCap_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetPeriodCap (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setPeriodCap.
		/// </summary>
		static IntPtr id_setPeriodCap_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setPeriodCap' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setPeriodCap", "(I)I", "GetSetPeriodCap_IHandler")]
		public virtual unsafe int SetPeriodCap (int p0)
		{
			// "(I)I" means one int in and an int out.
			if (id_setPeriodCap_I == IntPtr.Zero)
				id_setPeriodCap_I = JNIEnv.GetMethodID (class_ref, "setPeriodCap", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setPeriodCap_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPeriodCap", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setRecordLoopMode.
		/// </summary>
		static Delegate cb_setRecordLoopMode;
#pragma warning disable 0169
		static Delegate GetSetRecordLoopModeHandler ()
		{
			if (cb_setRecordLoopMode == null)
				cb_setRecordLoopMode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_SetRecordLoopMode);
			return cb_setRecordLoopMode;
		}

		static int n_SetRecordLoopMode (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetRecordLoopMode ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setRecordLoopMode.
		/// </summary>
		static IntPtr id_setRecordLoopMode;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setRecordLoopMode' and count(parameter)=0]"
		[Register ("setRecordLoopMode", "()I", "GetSetRecordLoopModeHandler")]
		public virtual unsafe int SetRecordLoopMode ()
		{
			// Takes no argument, unlike LoopRecordCamera, which takes a long and calls a different
			// Java method.
			if (id_setRecordLoopMode == IntPtr.Zero)
				id_setRecordLoopMode = JNIEnv.GetMethodID (class_ref, "setRecordLoopMode", "()I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setRecordLoopMode);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRecordLoopMode", "()I"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setRecordMode.
		/// </summary>
		static Delegate cb_setRecordMode;
#pragma warning disable 0169
		static Delegate GetSetRecordModeHandler ()
		{
			if (cb_setRecordMode == null)
				cb_setRecordMode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_SetRecordMode);
			return cb_setRecordMode;
		}

		static int n_SetRecordMode (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The override's int becomes the Java result.
			return __this.SetRecordMode ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setRecordMode.
		/// </summary>
		static IntPtr id_setRecordMode;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setRecordMode' and count(parameter)=0]"
		[Register ("setRecordMode", "()I", "GetSetRecordModeHandler")]
		public virtual unsafe int SetRecordMode ()
		{
			// A no-argument, int-result Java method.
			if (id_setRecordMode == IntPtr.Zero)
				id_setRecordMode = JNIEnv.GetMethodID (class_ref, "setRecordMode", "()I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setRecordMode);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRecordMode", "()I"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setSaveRaw.
		/// </summary>
		static Delegate cb_setSaveRaw_I;
#pragma warning disable 0169
		static Delegate GetSetSaveRaw_IHandler ()
		{
			if (cb_setSaveRaw_I == null)
				cb_setSaveRaw_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetSaveRaw_I);
			return cb_setSaveRaw_I;
		}

		static int n_SetSaveRaw_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the int to the override.
			return __this.SetSaveRaw (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setSaveRaw.
		/// </summary>
		static IntPtr id_setSaveRaw_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setSaveRaw' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setSaveRaw", "(I)I", "GetSetSaveRaw_IHandler")]
		public virtual unsafe int SetSaveRaw (int p0)
		{
			// One int in and an int out.
			if (id_setSaveRaw_I == IntPtr.Zero)
				id_setSaveRaw_I = JNIEnv.GetMethodID (class_ref, "setSaveRaw", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setSaveRaw_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setSaveRaw", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setScene.
		/// </summary>
		static Delegate cb_setScene_J;
#pragma warning disable 0169
		static Delegate GetSetScene_JHandler ()
		{
			// The long parameter in the Func matches "J".
			if (cb_setScene_J == null)
				cb_setScene_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, int>) n_SetScene_J);
			return cb_setScene_J;
		}

		static int n_SetScene_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetScene (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setScene.
		/// </summary>
		static IntPtr id_setScene_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setScene' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("setScene", "(J)I", "GetSetScene_JHandler")]
		public virtual unsafe int SetScene (long p0)
		{
			// Takes a long, so the JValue must stay a long for "(J)I".
			if (id_setScene_J == IntPtr.Zero)
				id_setScene_J = JNIEnv.GetMethodID (class_ref, "setScene", "(J)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setScene_J, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setScene", "(J)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setSelfCapMode.
		/// </summary>
		static Delegate cb_setSelfCapMode_I;
#pragma warning disable 0169
		static Delegate GetSetSelfCapMode_IHandler ()
		{
			if (cb_setSelfCapMode_I == null)
				cb_setSelfCapMode_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetSelfCapMode_I);
			return cb_setSelfCapMode_I;
		}

		static int n_SetSelfCapMode_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the int to the override.
			return __this.SetSelfCapMode (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setSelfCapMode.
		/// </summary>
		static IntPtr id_setSelfCapMode_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setSelfCapMode' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setSelfCapMode", "(I)I", "GetSetSelfCapMode_IHandler")]
		public virtual unsafe int SetSelfCapMode (int p0)
		{
			// The same one-int setter shape.
			if (id_setSelfCapMode_I == IntPtr.Zero)
				id_setSelfCapMode_I = JNIEnv.GetMethodID (class_ref, "setSelfCapMode", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setSelfCapMode_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setSelfCapMode", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setShutter.
		/// </summary>
		static Delegate cb_setShutter_I;
#pragma warning disable 0169
		static Delegate GetSetShutter_IHandler ()
		{
			if (cb_setShutter_I == null)
				cb_setShutter_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetShutter_I);
			return cb_setShutter_I;
		}

		static int n_SetShutter_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetShutter (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setShutter.
		/// </summary>
		static IntPtr id_setShutter_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setShutter' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setShutter", "(I)I", "GetSetShutter_IHandler")]
		public virtual unsafe int SetShutter (int p0)
		{
			// One int in and an int out.
			if (id_setShutter_I == IntPtr.Zero)
				id_setShutter_I = JNIEnv.GetMethodID (class_ref, "setShutter", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setShutter_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setShutter", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setTimeLapseRec.
		/// </summary>
		static Delegate cb_setTimeLapseRec_I;
#pragma warning disable 0169
		static Delegate GetSetTimeLapseRec_IHandler ()
		{
			if (cb_setTimeLapseRec_I == null)
				cb_setTimeLapseRec_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetTimeLapseRec_I);
			return cb_setTimeLapseRec_I;
		}

		static int n_SetTimeLapseRec_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the int to the override.
			return __this.SetTimeLapseRec (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setTimeLapseRec.
		/// </summary>
		static IntPtr id_setTimeLapseRec_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setTimeLapseRec' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setTimeLapseRec", "(I)I", "GetSetTimeLapseRec_IHandler")]
		public virtual unsafe int SetTimeLapseRec (int p0)
		{
			// Resolved once and then reused.
			if (id_setTimeLapseRec_I == IntPtr.Zero)
				id_setTimeLapseRec_I = JNIEnv.GetMethodID (class_ref, "setTimeLapseRec", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setTimeLapseRec_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTimeLapseRec", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setTouchFocus.
		/// </summary>
		static Delegate cb_setTouchFocus_JJ;
#pragma warning disable 0169
		static Delegate GetSetTouchFocus_JJHandler ()
		{
			// The two longs in the Func match "(JJ)I".
			if (cb_setTouchFocus_JJ == null)
				cb_setTouchFocus_JJ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, long, int>) n_SetTouchFocus_JJ);
			return cb_setTouchFocus_JJ;
		}

		static int n_SetTouchFocus_JJ (IntPtr jnienv, IntPtr native__this, long p0, long p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Both longs are forwarded in their Java order.
			return __this.SetTouchFocus (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setTouchFocus.
		/// </summary>
		static IntPtr id_setTouchFocus_JJ;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setTouchFocus' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='long']]"
		[Register ("setTouchFocus", "(JJ)I", "GetSetTouchFocus_JJHandler")]
		public virtual unsafe int SetTouchFocus (long p0, long p1)
		{
			// "(JJ)I" means two longs in and an int out.
			if (id_setTouchFocus_JJ == IntPtr.Zero)
				id_setTouchFocus_JJ = JNIEnv.GetMethodID (class_ref, "setTouchFocus", "(JJ)I");
			try {
				// Both JValues are longs and keep their order. For example, SetTouchFocus(10L,
				// 20L) sends 10L first and 20L second.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setTouchFocus_JJ, new JValue (p0), new JValue (p1));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTouchFocus", "(JJ)I"), new JValue (p0), new JValue (p1));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setUnfoldMode.
		/// </summary>
		static Delegate cb_setUnfoldMode_I;
#pragma warning disable 0169
		static Delegate GetSetUnfoldMode_IHandler ()
		{
			if (cb_setUnfoldMode_I == null)
				cb_setUnfoldMode_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetUnfoldMode_I);
			return cb_setUnfoldMode_I;
		}

		static int n_SetUnfoldMode_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetUnfoldMode (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setUnfoldMode.
		/// </summary>
		static IntPtr id_setUnfoldMode_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setUnfoldMode' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setUnfoldMode", "(I)I", "GetSetUnfoldMode_IHandler")]
		public virtual unsafe int SetUnfoldMode (int p0)
		{
			// One int in and an int out.
			if (id_setUnfoldMode_I == IntPtr.Zero)
				id_setUnfoldMode_I = JNIEnv.GetMethodID (class_ref, "setUnfoldMode", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setUnfoldMode_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setUnfoldMode", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setVideoEncAttr.
		/// </summary>
		static Delegate cb_setVideoEncAttr_I;
#pragma warning disable 0169
		static Delegate GetSetVideoEncAttr_IHandler ()
		{
			if (cb_setVideoEncAttr_I == null)
				cb_setVideoEncAttr_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_SetVideoEncAttr_I);
			return cb_setVideoEncAttr_I;
		}

		static int n_SetVideoEncAttr_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the int to the override.
			return __this.SetVideoEncAttr (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setVideoEncAttr.
		/// </summary>
		static IntPtr id_setVideoEncAttr_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setVideoEncAttr' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setVideoEncAttr", "(I)I", "GetSetVideoEncAttr_IHandler")]
		public virtual unsafe int SetVideoEncAttr (int p0)
		{
			// Takes an int, matching the int the VideoEncAttr getter returns, although the two
			// call separate Java methods.
			if (id_setVideoEncAttr_I == IntPtr.Zero)
				id_setVideoEncAttr_I = JNIEnv.GetMethodID (class_ref, "setVideoEncAttr", "(I)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setVideoEncAttr_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setVideoEncAttr", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setVideoSize.
		/// </summary>
		static Delegate cb_setVideoSize_J;
#pragma warning disable 0169
		static Delegate GetSetVideoSize_JHandler ()
		{
			// The long in the Func matches the "J" argument.
			if (cb_setVideoSize_J == null)
				cb_setVideoSize_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, int>) n_SetVideoSize_J);
			return cb_setVideoSize_J;
		}

		static int n_SetVideoSize_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.SetVideoSize (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setVideoSize.
		/// </summary>
		static IntPtr id_setVideoSize_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setVideoSize' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("setVideoSize", "(J)I", "GetSetVideoSize_JHandler")]
		public virtual unsafe int SetVideoSize (long p0)
		{
			// Takes a long, as SetImageSize does.
			if (id_setVideoSize_J == IntPtr.Zero)
				id_setVideoSize_J = JNIEnv.GetMethodID (class_ref, "setVideoSize", "(J)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setVideoSize_J, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setVideoSize", "(J)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setWhiteBalanceMode.
		/// </summary>
		static Delegate cb_setWhiteBalanceMode_J;
#pragma warning disable 0169
		static Delegate GetSetWhiteBalanceMode_JHandler ()
		{
			// The long in the Func matches "(J)I".
			if (cb_setWhiteBalanceMode_J == null)
				cb_setWhiteBalanceMode_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, int>) n_SetWhiteBalanceMode_J);
			return cb_setWhiteBalanceMode_J;
		}

		static int n_SetWhiteBalanceMode_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the long to the override.
			return __this.SetWhiteBalanceMode (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setWhiteBalanceMode.
		/// </summary>
		static IntPtr id_setWhiteBalanceMode_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setWhiteBalanceMode' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("setWhiteBalanceMode", "(J)I", "GetSetWhiteBalanceMode_JHandler")]
		public virtual unsafe int SetWhiteBalanceMode (long p0)
		{
			// Takes a long. The JValue must stay a long.
			if (id_setWhiteBalanceMode_J == IntPtr.Zero)
				id_setWhiteBalanceMode_J = JNIEnv.GetMethodID (class_ref, "setWhiteBalanceMode", "(J)I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setWhiteBalanceMode_J, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setWhiteBalanceMode", "(J)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of setZoom.
		/// </summary>
		static Delegate cb_setZoom_IIIIIII;
#pragma warning disable 0169
		static Delegate GetSetZoom_IIIIIIIHandler ()
		{
			// The Func has nine parameters (JNIEnv, the Java object and seven ints), followed by
			// the int result.
			if (cb_setZoom_IIIIIII == null)
				cb_setZoom_IIIIIII = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int, int, int, int, int, int, int>) n_SetZoom_IIIIIII);
			return cb_setZoom_IIIIIII;
		}

		static int n_SetZoom_IIIIIII (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2, int p3, int p4, int p5, int p6)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// All seven ints are forwarded in their Java order.
			return __this.SetZoom (p0, p1, p2, p3, p4, p5, p6);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for setZoom.
		/// </summary>
		static IntPtr id_setZoom_IIIIIII;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='setZoom' and count(parameter)=7 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='int']]"
		[Register ("setZoom", "(IIIIIII)I", "GetSetZoom_IIIIIIIHandler")]
		public virtual unsafe int SetZoom (int p0, int p1, int p2, int p3, int p4, int p5, int p6)
		{
			// "(IIIIIII)I" means seven ints in and an int out.
			if (id_setZoom_IIIIIII == IntPtr.Zero)
				id_setZoom_IIIIIII = JNIEnv.GetMethodID (class_ref, "setZoom", "(IIIIIII)I");
			try {
				// The seven JValues must stay in order. For example, SetZoom(1, 2, 3, 4, 5, 6, 7)
				// sends 1 as the first Java argument and 7 as the last.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_setZoom_IIIIIII, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (p5), new JValue (p6));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setZoom", "(IIIIIII)I"), new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (p5), new JValue (p6));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of startRecording.
		/// </summary>
		static Delegate cb_startRecording;
#pragma warning disable 0169
		static Delegate GetStartRecordingHandler ()
		{
			if (cb_startRecording == null)
				cb_startRecording = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_StartRecording);
			return cb_startRecording;
		}

		static int n_StartRecording (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.StartRecording ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for startRecording.
		/// </summary>
		static IntPtr id_startRecording;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='startRecording' and count(parameter)=0]"
		[Register ("startRecording", "()I", "GetStartRecordingHandler")]
		public virtual unsafe int StartRecording ()
		{
			// A no-argument, int-result Java method; StopRecording is its separate counterpart.
			if (id_startRecording == IntPtr.Zero)
				id_startRecording = JNIEnv.GetMethodID (class_ref, "startRecording", "()I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_startRecording);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "startRecording", "()I"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of startSession.
		/// </summary>
		static Delegate cb_startSession_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetStartSession_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_Ljava_lang_String_Handler ()
		{
			// The Func takes two IntPtr references, for the GPS object and for the string, and
			// returns an int.
			if (cb_startSession_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_Ljava_lang_String_ == null)
				cb_startSession_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, int>) n_StartSession_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_Ljava_lang_String_);
			return cb_startSession_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_Ljava_lang_String_;
		}

		static int n_StartSession_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The GPS argument is borrowed with DoNotTransfer, and a zero handle becomes null.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController.AllaviaGPSInfo p0 = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController.AllaviaGPSInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The string is copied from the caller's reference, and a null reference gives null.
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.StartSession (p0, p1);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for startSession.
		/// </summary>
		static IntPtr id_startSession_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='startSession' and count(parameter)=2 and parameter[1][@type='com.allavia.SDK.aofcameralib.AllaviaCameraController.AllaviaGPSInfo'] and parameter[2][@type='java.lang.String']]"
		[Register ("startSession", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraController$AllaviaGPSInfo;Ljava/lang/String;)I", "GetStartSession_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_Ljava_lang_String_Handler")]
		public virtual unsafe int StartSession (global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController.AllaviaGPSInfo p0, string p1)
		{
			// The signature lists the inner GPS class, using "$", and then a String, followed by
			// the int result.
			if (id_startSession_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_Ljava_lang_String_ == IntPtr.Zero)
				id_startSession_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "startSession", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraController$AllaviaGPSInfo;Ljava/lang/String;)I");
			// Only the string needs a new Java object. The GPS argument is passed by its existing
			// handle.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				int __ret;
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallIntMethod (Handle, id_startSession_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_Ljava_lang_String_, new JValue (p0), new JValue (native_p1));
				else
					__ret = JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "startSession", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraController$AllaviaGPSInfo;Ljava/lang/String;)I"), new JValue (p0), new JValue (native_p1));
				// Only the string's local reference is deleted, since the GPS handle was never
				// duplicated.
				JNIEnv.DeleteLocalRef (native_p1);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of startUpdateFW.
		/// </summary>
		static Delegate cb_startUpdateFW_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetStartUpdateFW_Ljava_lang_String_Handler ()
		{
			if (cb_startUpdateFW_Ljava_lang_String_ == null)
				cb_startUpdateFW_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_StartUpdateFW_Ljava_lang_String_);
			return cb_startUpdateFW_Ljava_lang_String_;
		}

		static int n_StartUpdateFW_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string argument, and null gives null.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.StartUpdateFW (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for startUpdateFW.
		/// </summary>
		static IntPtr id_startUpdateFW_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='startUpdateFW' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("startUpdateFW", "(Ljava/lang/String;)I", "GetStartUpdateFW_Ljava_lang_String_Handler")]
		public virtual unsafe int StartUpdateFW (string p0)
		{
			// "(Ljava/lang/String;)I" means one string in and an int out.
			if (id_startUpdateFW_Ljava_lang_String_ == IntPtr.Zero)
				id_startUpdateFW_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "startUpdateFW", "(Ljava/lang/String;)I");
			// A new Java string copied from the argument, or zero for null.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				int __ret;
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallIntMethod (Handle, id_startUpdateFW_Ljava_lang_String_, new JValue (native_p0));
				else
					__ret = JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "startUpdateFW", "(Ljava/lang/String;)I"), new JValue (native_p0));
				// Released after the call, because Java only borrowed it.
				JNIEnv.DeleteLocalRef (native_p0);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of stopCaptureImage.
		/// </summary>
		static Delegate cb_stopCaptureImage;
#pragma warning disable 0169
		static Delegate GetStopCaptureImageHandler ()
		{
			if (cb_stopCaptureImage == null)
				cb_stopCaptureImage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_StopCaptureImage);
			return cb_stopCaptureImage;
		}

		static int n_StopCaptureImage (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.StopCaptureImage ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for stopCaptureImage.
		/// </summary>
		static IntPtr id_stopCaptureImage;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='stopCaptureImage' and count(parameter)=0]"
		[Register ("stopCaptureImage", "()I", "GetStopCaptureImageHandler")]
		public virtual unsafe int StopCaptureImage ()
		{
			// A no-argument, int-result Java method, separate from captureImage.
			if (id_stopCaptureImage == IntPtr.Zero)
				id_stopCaptureImage = JNIEnv.GetMethodID (class_ref, "stopCaptureImage", "()I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_stopCaptureImage);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "stopCaptureImage", "()I"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of stopDiscovery.
		/// </summary>
		static Delegate cb_stopDiscovery;
#pragma warning disable 0169
		static Delegate GetStopDiscoveryHandler ()
		{
			if (cb_stopDiscovery == null)
				cb_stopDiscovery = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_StopDiscovery);
			return cb_stopDiscovery;
		}

		static int n_StopDiscovery (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The override's int becomes the Java result.
			return __this.StopDiscovery ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for stopDiscovery.
		/// </summary>
		static IntPtr id_stopDiscovery;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='stopDiscovery' and count(parameter)=0]"
		[Register ("stopDiscovery", "()I", "GetStopDiscoveryHandler")]
		public virtual unsafe int StopDiscovery ()
		{
			// Takes no arguments, unlike DiscoverDSC; the two call different Java methods.
			if (id_stopDiscovery == IntPtr.Zero)
				id_stopDiscovery = JNIEnv.GetMethodID (class_ref, "stopDiscovery", "()I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_stopDiscovery);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "stopDiscovery", "()I"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of stopRecording.
		/// </summary>
		static Delegate cb_stopRecording;
#pragma warning disable 0169
		static Delegate GetStopRecordingHandler ()
		{
			if (cb_stopRecording == null)
				cb_stopRecording = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_StopRecording);
			return cb_stopRecording;
		}

		static int n_StopRecording (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.StopRecording ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for stopRecording.
		/// </summary>
		static IntPtr id_stopRecording;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='stopRecording' and count(parameter)=0]"
		[Register ("stopRecording", "()I", "GetStopRecordingHandler")]
		public virtual unsafe int StopRecording ()
		{
			// A no-argument, int-result Java method.
			if (id_stopRecording == IntPtr.Zero)
				id_stopRecording = JNIEnv.GetMethodID (class_ref, "stopRecording", "()I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_stopRecording);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "stopRecording", "()I"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of stopSession.
		/// </summary>
		static Delegate cb_stopSession;
#pragma warning disable 0169
		static Delegate GetStopSessionHandler ()
		{
			if (cb_stopSession == null)
				cb_stopSession = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_StopSession);
			return cb_stopSession;
		}

		static int n_StopSession (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.StopSession ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for stopSession.
		/// </summary>
		static IntPtr id_stopSession;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='stopSession' and count(parameter)=0]"
		[Register ("stopSession", "()I", "GetStopSessionHandler")]
		public virtual unsafe int StopSession ()
		{
			// Takes no arguments, unlike StartSession, which passes a GPS object and a string.
			if (id_stopSession == IntPtr.Zero)
				id_stopSession = JNIEnv.GetMethodID (class_ref, "stopSession", "()I");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_stopSession);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "stopSession", "()I"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of subscribe.
		/// </summary>
		static Delegate cb_subscribe_Lcom_allavia_SDK_aofcameralib_AllaviaCameraInterface_;
#pragma warning disable 0169
		static Delegate GetSubscribe_Lcom_allavia_SDK_aofcameralib_AllaviaCameraInterface_Handler ()
		{
			// Action, because subscribe returns void.
			if (cb_subscribe_Lcom_allavia_SDK_aofcameralib_AllaviaCameraInterface_ == null)
				cb_subscribe_Lcom_allavia_SDK_aofcameralib_AllaviaCameraInterface_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Subscribe_Lcom_allavia_SDK_aofcameralib_AllaviaCameraInterface_);
			return cb_subscribe_Lcom_allavia_SDK_aofcameralib_AllaviaCameraInterface_;
		}

		static void n_Subscribe_Lcom_allavia_SDK_aofcameralib_AllaviaCameraInterface_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the Java argument as IAllaviaCameraInterface with DoNotTransfer, because the
			// reference is only borrowed. A zero handle becomes null.
			global::Com.Allavia.SDK.Aofcameralib.IAllaviaCameraInterface p0 = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.IAllaviaCameraInterface> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Subscribe (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for subscribe.
		/// </summary>
		static IntPtr id_subscribe_Lcom_allavia_SDK_aofcameralib_AllaviaCameraInterface_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='subscribe' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.AllaviaCameraInterface']]"
		[Register ("subscribe", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraInterface;)V", "GetSubscribe_Lcom_allavia_SDK_aofcameralib_AllaviaCameraInterface_Handler")]
		public virtual unsafe void Subscribe (global::Com.Allavia.SDK.Aofcameralib.IAllaviaCameraInterface p0)
		{
			// The signature names the Java interface type and ends in "V".
			if (id_subscribe_Lcom_allavia_SDK_aofcameralib_AllaviaCameraInterface_ == IntPtr.Zero)
				id_subscribe_Lcom_allavia_SDK_aofcameralib_AllaviaCameraInterface_ = JNIEnv.GetMethodID (class_ref, "subscribe", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraInterface;)V");
			try {

				// new JValue passes the subscriber's existing Java handle, or zero for null, so no
				// reference is created or deleted here.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_subscribe_Lcom_allavia_SDK_aofcameralib_AllaviaCameraInterface_, new JValue (p0));
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "subscribe", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraInterface;)V"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls of wifiPowerOffCamera.
		/// </summary>
		static Delegate cb_wifiPowerOffCamera_I;
#pragma warning disable 0169
		static Delegate GetWifiPowerOffCamera_IHandler ()
		{
			if (cb_wifiPowerOffCamera_I == null)
				cb_wifiPowerOffCamera_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_WifiPowerOffCamera_I);
			return cb_wifiPowerOffCamera_I;
		}

		static int n_WifiPowerOffCamera_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the override's int to Java.
			return __this.WifiPowerOffCamera (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for wifiPowerOffCamera.
		/// </summary>
		static IntPtr id_wifiPowerOffCamera_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/method[@name='wifiPowerOffCamera' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("wifiPowerOffCamera", "(I)I", "GetWifiPowerOffCamera_IHandler")]
		public virtual unsafe int WifiPowerOffCamera (int p0)
		{
			// One int in and an int out, the same shape as PowerOffCamera but a different Java
			// method.
			if (id_wifiPowerOffCamera_I == IntPtr.Zero)
				id_wifiPowerOffCamera_I = JNIEnv.GetMethodID (class_ref, "wifiPowerOffCamera", "(I)I");
			try {
				// The int result is returned unchanged.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_wifiPowerOffCamera_I, new JValue (p0));
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "wifiPowerOffCamera", "(I)I"), new JValue (p0));
			} finally {
			}
		}

		/// <summary>
		/// Managed peer for the Java inner class AllaviaCameraController$AllaviaGPSInfo. Its three
		/// double properties read and write the matching instance fields of the Java object behind
		/// Handle.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaCameraController$AllaviaGPSInfo", DoNotGenerateAcw=true)]
		public class AllaviaGPSInfo : global::Java.Lang.Object {
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/class[@name='AllaviaGPSInfo']/field[@name='altitude']"
			[Register ("altitude")]
			public double Altitude {
				// Getter and setter share altitude_jfieldId. The ID belongs to the class, but the
				// value is read from this object's Handle.
				get {
					// "D" is JNI's code for double. The Java field must be declared double for
					// GetDoubleField to apply.
					if (altitude_jfieldId == IntPtr.Zero)
						altitude_jfieldId = JNIEnv.GetFieldID (class_ref, "altitude", "D");
					// Reads the current value from Java on every get; nothing is cached on the
					// managed side.
					return JNIEnv.GetDoubleField (Handle, altitude_jfieldId);
				}
				set {
					if (altitude_jfieldId == IntPtr.Zero)
						altitude_jfieldId = JNIEnv.GetFieldID (class_ref, "altitude", "D");
					// SetField picks its double overload from value's type, which matches the "D"
					// signature.
					JNIEnv.SetField (Handle, altitude_jfieldId, value);
				}
			}
			/// <summary>
			/// Cached instance-field ID for altitude.
			/// </summary>
			static IntPtr altitude_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/class[@name='AllaviaGPSInfo']/field[@name='latitude']"
			[Register ("latitude")]
			public double Latitude {
				// The same lazily cached lookup and per-object read as Altitude.
				get {
					if (latitude_jfieldId == IntPtr.Zero)
						latitude_jfieldId = JNIEnv.GetFieldID (class_ref, "latitude", "D");
					// Each get asks Java for the value stored in this object's field.
					return JNIEnv.GetDoubleField (Handle, latitude_jfieldId);
				}
				set {
					if (latitude_jfieldId == IntPtr.Zero)
						latitude_jfieldId = JNIEnv.GetFieldID (class_ref, "latitude", "D");
					// Writes straight into the Java object, so any other holder of the same Java
					// object sees the new value.
					JNIEnv.SetField (Handle, latitude_jfieldId, value);
				}
			}
			/// <summary>
			/// Cached instance-field ID for latitude.
			/// </summary>
			static IntPtr latitude_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/class[@name='AllaviaGPSInfo']/field[@name='longitude']"
			[Register ("longitude")]
			public double Longitude {
				// The same get pattern as the other two doubles.
				get {
					if (longitude_jfieldId == IntPtr.Zero)
						longitude_jfieldId = JNIEnv.GetFieldID (class_ref, "longitude", "D");
					return JNIEnv.GetDoubleField (Handle, longitude_jfieldId);
				}
				set {
					if (longitude_jfieldId == IntPtr.Zero)
						longitude_jfieldId = JNIEnv.GetFieldID (class_ref, "longitude", "D");
					// A direct write into the Java field of this object.
					JNIEnv.SetField (Handle, longitude_jfieldId, value);
				}
			}
			/// <summary>
			/// Cached instance-field ID for longitude.
			/// </summary>
			static IntPtr longitude_jfieldId;
			/// <summary>
			/// The inner class's own class lookup, by its "$" name. Because the outer class_ref is
			/// also in scope here, this declaration makes the GPS field and constructor lookups
			/// resolve against the inner class.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaCameraController$AllaviaGPSInfo", ref java_class_handle);
				}
			}

			/// <summary>
			/// Threshold values for the inner class, used in the same way as the outer class's
			/// pair.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// A subclass of AllaviaGPSInfo differs from this type, which is how the constructor
			/// below detects it.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (AllaviaGPSInfo); }
			}

			/// <summary>
			/// The inner class's global class reference, kept apart from the outer class's handle.
			/// </summary>
			internal static new IntPtr java_class_handle;

			/// <summary>
			/// Used by the runtime to wrap an existing Java AllaviaGPSInfo, including the one
			/// returned by the MGPSInfo field.
			/// </summary>
			protected AllaviaGPSInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Cached constructor ID for the four-argument Java constructor.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_DDD;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraController']/class[@name='AllaviaGPSInfo']/constructor[@name='AllaviaCameraController.AllaviaGPSInfo' and count(parameter)=4 and parameter[1][@type='com.allavia.SDK.aofcameralib.AllaviaCameraController'] and parameter[2][@type='double'] and parameter[3][@type='double'] and parameter[4][@type='double']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraController;DDD)V", "")]
			public unsafe AllaviaGPSInfo (global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController __self, double p1, double p2, double p3)  : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Handle is already set when the runtime wraps an existing Java AllaviaGPSInfo
				// instead of creating one. Going on from here would allocate a second Java object
				// and rebind this wrapper to it, leaving the first without its peer.
				if (Handle != IntPtr.Zero)
					return;

				try {
					if (GetType () != typeof (AllaviaGPSInfo)) {
						// The enclosing controller comes first because Java passes the outer
						// instance to an inner-class constructor as a hidden first argument. For a
						// subclass declared inside a type registered as
						// com/allavia/SDK/aofcameralib/AllaviaCameraController, the signature
						// becomes "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraController;DDD)V".
						SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(L" + global::Android.Runtime.JNIEnv.GetJniName ((global::System.Type) GetType ().DeclaringType) + ";DDD)V", new JValue (__self), new JValue (p1), new JValue (p2), new JValue (p3)),
							JniHandleOwnership.TransferLocalRef);
						// Runs the Java constructor after SetHandle has bound the peer, using the
						// same signature and arguments as the create step.
						global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(L" + global::Android.Runtime.JNIEnv.GetJniName ((global::System.Type) GetType ().DeclaringType) + ";DDD)V", new JValue (__self), new JValue (p1), new JValue (p2), new JValue (p3));
						// The subclass path ends here, so the cached class_ref constructor is
						// never used for subclasses.
						return;
					}

					// The plain path caches the constructor ID. The controller comes first and the
					// three doubles follow in the order given, so new AllaviaGPSInfo(c, 1.5, 2.5,
					// 3.5) passes c's handle, then 1.5, 2.5 and 3.5.
					if (id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_DDD == IntPtr.Zero)
						id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_DDD = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraController;DDD)V");
					// A null controller is passed as a zero handle, which Java receives as null.
					SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_DDD, new JValue (__self), new JValue (p1), new JValue (p2), new JValue (p3)),
						JniHandleOwnership.TransferLocalRef);
					// Completes construction on the handle just bound, with the same four JValues.
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_DDD, new JValue (__self), new JValue (p1), new JValue (p2), new JValue (p3));
				} finally {
				}
			}

		}
	}
}
