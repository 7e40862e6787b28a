/*
 * Exposes three nested Java classes of WifiComPacket to managed code through JNI: a
 * firmware-file-name setter, a firmware-version holder with a byte-array field and its own setter,
 * and a settings record whose fields are read and written one JNI call at a time. Each accessor
 * resolves its Java field or method ID on first use against class_ref and keeps it in a static
 * slot, so later calls skip the lookup. Method calls go virtual when the object is exactly the
 * bound type, and non-virtual on ThresholdClass otherwise, so a managed override is not re-entered
 * by its own call. Java can also call managed overrides of Jni_set_fw_version through the n_
 * marshaller, which copies array contents in both directions.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;


namespace Com.Allavia.SDK.Aofcameralib {
	public partial class WifiComPacket : global::Java.Lang.Object {

		public partial class CWifi_FW_FileName : global::Java.Lang.Object {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_FW_FileName']/method[@name='jni_set_fw_file_name' and count(parameter)=1 and parameter[1][@type='char[]']]"
			[global::Android.Runtime.Register ("jni_set_fw_file_name", "([B)V", "GetJni_set_fw_file_name_arrayBHandler")]
			public virtual unsafe void Jni_set_fw_file_name (byte[] p0)
			{
				// The method ID is resolved once against class_ref and reused, and a zero slot
				// means it has not been looked up yet. "([B)V" is the JNI signature for one byte[]
				// parameter and a void result, so it must change if the Java method's parameters
				// change.
				if (id_jni_set_fw_file_name_arrayB == IntPtr.Zero)
					id_jni_set_fw_file_name_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_fw_file_name", "([B)V");
				// Copies p0 into a new Java byte array held as a local reference. The Java method
				// works on this copy, not on the managed array itself.
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				// When the runtime type is exactly ThresholdType, the call dispatches virtually in
				// Java. For a managed subclass, the Java implementation on ThresholdClass is
				// called non-virtually, because a virtual call would route back into the
				// subclass's override and recurse. That branch looks up the method ID on every
				// call instead of using the cached slot.
				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_jni_set_fw_file_name_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_fw_file_name", "([B)V"), new JValue (native_p0));
				// Copies the Java array back so any bytes the Java method wrote appear in the
				// caller's array. It then releases the local reference so repeated calls do not
				// fill the thread's local-reference table. Both steps are skipped when p0 is null.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_FW_Version']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cWifi_FW_Version", DoNotGenerateAcw=true)]
		public class CWifi_FW_Version : global::Java.Lang.Object {
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_FW_Version']/field[@name='WIFI_FW_VERSION_SZ']"
			[Register ("WIFI_FW_VERSION_SZ")]
			public const int WifiFwVersionSz = (int) 32;

			/// <summary>
			/// Shared by the FwVersion getter and setter, so whichever runs first performs the
			/// lookup for both.
			/// </summary>
			static IntPtr fw_version_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_FW_Version']/field[@name='fw_version']"
			[Register ("fw_version")]
			public System.Collections.Generic.IList<byte> FwVersion {
				// "[B" is the JNI type of a Java byte[]. Each read fetches the array object
				// currently stored in the Java field, so a list returned earlier still refers to
				// the array that was there at that time.
				get {
					if (fw_version_jfieldId == IntPtr.Zero)
						fw_version_jfieldId = JNIEnv.GetFieldID (class_ref, "fw_version", "[B");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, fw_version_jfieldId);
					// TransferLocalRef hands the local reference to the returned JavaArray
					// wrapper, which is why this getter does not delete it.
					return global::Android.Runtime.JavaArray<byte>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
				}
				// Builds a fresh Java array from value, stores it in the field, then drops the
				// temporary local reference. The field holds its own reference to the array, so
				// deleting the local one does not free it. The stored length is whatever value
				// holds, and these accessors do not compare it with WifiFwVersionSz.
				set {
					if (fw_version_jfieldId == IntPtr.Zero)
						fw_version_jfieldId = JNIEnv.GetFieldID (class_ref, "fw_version", "[B");
					IntPtr native_fw_version = global::Android.Runtime.JavaArray<byte>.ToLocalJniHandle (value);JNIEnv.SetField (Handle, fw_version_jfieldId, native_fw_version);
					JNIEnv.DeleteLocalRef (native_fw_version);
				}
			}

			/// <summary>
			/// Hides the inherited class_ref so that lookups in this class resolve the nested class
			/// name, written with "$". FindClass fills java_class_handle on the first call and
			/// returns the stored handle after that.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cWifi_FW_Version", ref java_class_handle);
				}
			}

			/// <summary>
			/// Cached handle of the Java class cWifi_FW_Version, written through the ref argument
			/// in class_ref. It stays zero until the first use.
			/// </summary>
			internal static IntPtr java_class_handle;

			/// <summary>
			/// ThresholdClass and ThresholdType mark the bound Java class. Jni_set_fw_version
			/// compares the runtime type with ThresholdType to choose virtual or non-virtual
			/// dispatch.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CWifi_FW_Version); }
			}

			/// <summary>
			/// Used when the runtime wraps an existing Java instance. The transfer argument says
			/// whether this wrapper takes over the passed reference.
			/// </summary>
			protected CWifi_FW_Version (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Cached ID of "&lt;init&gt;" whose only argument is the enclosing WifiComPacket. It
			/// is filled on the first construction of the exact type.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_FW_Version']/constructor[@name='WifiComPacket.cWifi_FW_Version' and count(parameter)=1 and parameter[1][@value='anonymous (com.allavia.SDK.aofcameralib)']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CWifi_FW_Version (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A nonzero Handle means a Java peer is already attached, so the constructor
				// returns without creating a second Java object.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// A Java inner-class constructor takes the enclosing instance as a hidden
					// first parameter. That makes __self the single argument and gives the
					// signature (Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (__self);

					// A managed subclass needs its own Java peer class, so the instance is created
					// from the runtime type. The constructor signature is built from the JNI name
					// of that type's declaring type, as "(L" + name + ";)V".
					if (((object) this).GetType () != typeof (CWifi_FW_Version)) {
						SetHandle (
								JNIEnv.StartCreateInstance (((object) this).GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", __args),
								JniHandleOwnership.TransferLocalRef);
						// Creation is split in two. StartCreateInstance produces the Java object
						// and SetHandle attaches it before FinishCreateInstance completes
						// construction, so Java code that calls back during construction can reach
						// this managed peer.
						JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", __args);
						return;
					}

					if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
						id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
					// Exact-type path, which builds a plain cWifi_FW_Version through the cached
					// constructor ID. TransferLocalRef lets SetHandle take ownership of the local
					// reference returned by StartCreateInstance.
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args),
							JniHandleOwnership.TransferLocalRef);

					// Runs the constructor with the same cached ID and argument as
					// StartCreateInstance, so both halves agree on the signature.
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, __args);
				} finally {
				}
			}

			/// <summary>
			/// Cached delegate for the Java-to-managed path of jni_set_fw_version. It is created
			/// once and then returned on every later request.
			/// </summary>
			static Delegate cb_jni_set_fw_version_arrayB;
#pragma warning disable 0169
			static Delegate GetJni_set_fw_version_arrayBHandler ()
			{
				if (cb_jni_set_fw_version_arrayB == null)
					cb_jni_set_fw_version_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_set_fw_version_arrayB);
				return cb_jni_set_fw_version_arrayB;
			}

			/// <summary>
			/// Called by Java when jni_set_fw_version runs on an object whose managed type
			/// overrides it. The three pointers are the JNI environment, the Java this and the Java
			/// byte array.
			/// </summary>
			static unsafe void n_Jni_set_fw_version_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// Looks up the managed peer for the Java this. DoNotTransfer is used because that
				// reference belongs to the JNI caller.
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CWifi_FW_Version __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CWifi_FW_Version> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Copies the Java array into a new managed byte[]. The Java array itself stays
				// owned by the caller and is not released here.
				byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
				// Virtual call, so a subclass override runs here rather than the bound method.
				__this.Jni_set_fw_version (p0);
				// Writes the override's changes back into the Java array so the Java caller sees
				// them. There is nothing to copy for a null argument.
				if (p0 != null)
					JNIEnv.CopyArray (p0, native_p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Same caching scheme as the file-name setter, keyed to this class's
			/// jni_set_fw_version.
			/// </summary>
			static IntPtr id_jni_set_fw_version_arrayB;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_FW_Version']/method[@name='jni_set_fw_version' and count(parameter)=1 and parameter[1][@type='char[]']]"
			[global::Android.Runtime.Register ("jni_set_fw_version", "([B)V", "GetJni_set_fw_version_arrayBHandler")]
			public virtual unsafe void Jni_set_fw_version (byte[] p0)
			{
				// Follows the same steps as Jni_set_fw_file_name: copy out, call, copy back. Here
				// ThresholdType is CWifi_FW_Version, so any managed subclass of it takes the
				// non-virtual branch and reaches the Java method of cWifi_FW_Version.
				if (id_jni_set_fw_version_arrayB == IntPtr.Zero)
					id_jni_set_fw_version_arrayB = JNIEnv.GetMethodID (class_ref, "jni_set_fw_version", "([B)V");
				IntPtr native_p0 = JNIEnv.NewArray (p0);
				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_jni_set_fw_version_arrayB, new JValue (native_p0));
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_set_fw_version", "([B)V"), new JValue (native_p0));
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cWifi_Info", DoNotGenerateAcw=true)]
		public partial class CWifi_Info : global::Java.Lang.Object {
			/// <summary>
			/// Cached Java class handle for cWifi_Info. It stays zero until the class is first
			/// found.
			/// </summary>
			internal static IntPtr java_class_handle;

			/// <summary>
			/// Each Java field of cWifi_Info gets its own static ID slot like this one. Field IDs
			/// belong to the class rather than to an instance, so one lookup serves every
			/// CWifi_Info object.
			/// </summary>
			static IntPtr animal_cap_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='animal_cap']"
			[Register ("animal_cap")]
			public int AnimalCap {
				// "I" is the JNI type of a Java int. The value is read directly from the Java
				// object on each access, and no managed copy is kept between reads.
				get {
					if (animal_cap_jfieldId == IntPtr.Zero)
						animal_cap_jfieldId = JNIEnv.GetFieldID (class_ref, "animal_cap", "I");
					return JNIEnv.GetIntField (Handle, animal_cap_jfieldId);
				}
				// Writes directly into the Java object's field. The int is stored as given, with
				// no range check.
				set {
					if (animal_cap_jfieldId == IntPtr.Zero)
						animal_cap_jfieldId = JNIEnv.GetFieldID (class_ref, "animal_cap", "I");
					JNIEnv.SetField (Handle, animal_cap_jfieldId, value);
				}
			}

			/// <summary>
			/// For this object-typed field, the signature names the nested Java class with "$". It
			/// must match the declared Java type exactly, or GetFieldID fails with a
			/// NoSuchFieldError.
			/// </summary>
			static IntPtr aperture_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='aperture']"
			[Register ("aperture")]
			public global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CAperture Aperture {
				get {
					if (aperture_jfieldId == IntPtr.Zero)
						aperture_jfieldId = JNIEnv.GetFieldID (class_ref, "aperture", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cAperture;");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, aperture_jfieldId);
					// GetObject with TransferLocalRef takes over the local reference from
					// GetObjectField and returns a managed CAperture for it, so the getter has
					// nothing to release.
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CAperture> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (aperture_jfieldId == IntPtr.Zero)
						aperture_jfieldId = JNIEnv.GetFieldID (class_ref, "aperture", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cAperture;");
					// ToLocalJniHandle makes a local reference to the Java object behind value.
					// SetField stores it, and the temporary is then deleted because the field now
					// refers to the object on its own.
					IntPtr native_aperture = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, aperture_jfieldId, native_aperture);
					JNIEnv.DeleteLocalRef (native_aperture);
				}
			}

			/// <summary>
			/// Int field with the same lazy lookup and direct get and set as AnimalCap.
			/// </summary>
			static IntPtr ascn_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='ascn']"
			[Register ("ascn")]
			public int Ascn {
				get {
					if (ascn_jfieldId == IntPtr.Zero)
						ascn_jfieldId = JNIEnv.GetFieldID (class_ref, "ascn", "I");
					return JNIEnv.GetIntField (Handle, ascn_jfieldId);
				}
				set {
					if (ascn_jfieldId == IntPtr.Zero)
						ascn_jfieldId = JNIEnv.GetFieldID (class_ref, "ascn", "I");
					JNIEnv.SetField (Handle, ascn_jfieldId, value);
				}
			}

			static IntPtr blink_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='blink']"
			[Register ("blink")]
			public int Blink {
				get {
					if (blink_jfieldId == IntPtr.Zero)
						blink_jfieldId = JNIEnv.GetFieldID (class_ref, "blink", "I");
					return JNIEnv.GetIntField (Handle, blink_jfieldId);
				}
				set {
					if (blink_jfieldId == IntPtr.Zero)
						blink_jfieldId = JNIEnv.GetFieldID (class_ref, "blink", "I");
					JNIEnv.SetField (Handle, blink_jfieldId, value);
				}
			}

			/// <summary>
			/// Int field. Getter and setter share this slot, so the lookup happens at most once per
			/// field.
			/// </summary>
			static IntPtr burst_cap_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='burst_cap']"
			[Register ("burst_cap")]
			public int BurstCap {
				get {
					if (burst_cap_jfieldId == IntPtr.Zero)
						burst_cap_jfieldId = JNIEnv.GetFieldID (class_ref, "burst_cap", "I");
					return JNIEnv.GetIntField (Handle, burst_cap_jfieldId);
				}
				set {
					if (burst_cap_jfieldId == IntPtr.Zero)
						burst_cap_jfieldId = JNIEnv.GetFieldID (class_ref, "burst_cap", "I");
					JNIEnv.SetField (Handle, burst_cap_jfieldId, value);
				}
			}

			/// <summary>
			/// Several settings from here on share the CBitWise32 type, yet each has its own slot,
			/// because a field ID identifies one field and not a type.
			/// </summary>
			static IntPtr cap_mode_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='cap_mode']"
			[Register ("cap_mode")]
			public global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise32 CapMode {
				// A read returns a wrapper for the object the Java field refers to now. Changes
				// made through that object affect the same Java instance, while pointing the field
				// at another object needs the setter.
				get {
					if (cap_mode_jfieldId == IntPtr.Zero)
						cap_mode_jfieldId = JNIEnv.GetFieldID (class_ref, "cap_mode", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise32;");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, cap_mode_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise32> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (cap_mode_jfieldId == IntPtr.Zero)
						cap_mode_jfieldId = JNIEnv.GetFieldID (class_ref, "cap_mode", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise32;");
					IntPtr native_cap_mode = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, cap_mode_jfieldId, native_cap_mode);
					JNIEnv.DeleteLocalRef (native_cap_mode);
				}
			}

			static IntPtr cap_op_mode_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='cap_op_mode']"
			[Register ("cap_op_mode")]
			public global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise32 CapOpMode {
				get {
					if (cap_op_mode_jfieldId == IntPtr.Zero)
						cap_op_mode_jfieldId = JNIEnv.GetFieldID (class_ref, "cap_op_mode", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise32;");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, cap_op_mode_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise32> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (cap_op_mode_jfieldId == IntPtr.Zero)
						cap_op_mode_jfieldId = JNIEnv.GetFieldID (class_ref, "cap_op_mode", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise32;");
					IntPtr native_cap_op_mode = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, cap_op_mode_jfieldId, native_cap_op_mode);
					JNIEnv.DeleteLocalRef (native_cap_op_mode);
				}
			}

			static IntPtr cap_size_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='cap_size']"
			[Register ("cap_size")]
			public global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise32 CapSize {
				get {
					if (cap_size_jfieldId == IntPtr.Zero)
						cap_size_jfieldId = JNIEnv.GetFieldID (class_ref, "cap_size", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise32;");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, cap_size_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise32> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (cap_size_jfieldId == IntPtr.Zero)
						cap_size_jfieldId = JNIEnv.GetFieldID (class_ref, "cap_size", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise32;");
					IntPtr native_cap_size = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, cap_size_jfieldId, native_cap_size);
					JNIEnv.DeleteLocalRef (native_cap_size);
				}
			}

			/// <summary>
			/// This field is declared CBitWise64, unlike the CBitWise32 fields above. The type in
			/// the signature decides both the field match and which wrapper GetObject builds.
			/// </summary>
			static IntPtr color_filter_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='color_filter']"
			[Register ("color_filter")]
			public global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise64 ColorFilter {
				get {
					if (color_filter_jfieldId == IntPtr.Zero)
						color_filter_jfieldId = JNIEnv.GetFieldID (class_ref, "color_filter", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise64;");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, color_filter_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise64> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (color_filter_jfieldId == IntPtr.Zero)
						color_filter_jfieldId = JNIEnv.GetFieldID (class_ref, "color_filter", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise64;");
					IntPtr native_color_filter = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, color_filter_jfieldId, native_color_filter);
					JNIEnv.DeleteLocalRef (native_color_filter);
				}
			}

			/// <summary>
			/// Int field, passed through SetField's int overload, so the managed value reaches Java
			/// unchanged.
			/// </summary>
			static IntPtr cs_aspectratio_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='cs_aspectratio']"
			[Register ("cs_aspectratio")]
			public int CsAspectratio {
				get {
					if (cs_aspectratio_jfieldId == IntPtr.Zero)
						cs_aspectratio_jfieldId = JNIEnv.GetFieldID (class_ref, "cs_aspectratio", "I");
					return JNIEnv.GetIntField (Handle, cs_aspectratio_jfieldId);
				}
				set {
					if (cs_aspectratio_jfieldId == IntPtr.Zero)
						cs_aspectratio_jfieldId = JNIEnv.GetFieldID (class_ref, "cs_aspectratio", "I");
					JNIEnv.SetField (Handle, cs_aspectratio_jfieldId, value);
				}
			}

			/// <summary>
			/// Object field typed cEV, handled like Aperture: local references are taken over on
			/// read and deleted after write.
			/// </summary>
			static IntPtr ev_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='ev']"
			[Register ("ev")]
			public global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CEV Ev {
				get {
					if (ev_jfieldId == IntPtr.Zero)
						ev_jfieldId = JNIEnv.GetFieldID (class_ref, "ev", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cEV;");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, ev_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CEV> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (ev_jfieldId == IntPtr.Zero)
						ev_jfieldId = JNIEnv.GetFieldID (class_ref, "ev", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cEV;");
					IntPtr native_ev = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, ev_jfieldId, native_ev);
					JNIEnv.DeleteLocalRef (native_ev);
				}
			}

			/// <summary>
			/// Int field read and written directly on the Java object.
			/// </summary>
			static IntPtr face_detect_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='face_detect']"
			[Register ("face_detect")]
			public int FaceDetect {
				get {
					if (face_detect_jfieldId == IntPtr.Zero)
						face_detect_jfieldId = JNIEnv.GetFieldID (class_ref, "face_detect", "I");
					return JNIEnv.GetIntField (Handle, face_detect_jfieldId);
				}
				set {
					if (face_detect_jfieldId == IntPtr.Zero)
						face_detect_jfieldId = JNIEnv.GetFieldID (class_ref, "face_detect", "I");
					JNIEnv.SetField (Handle, face_detect_jfieldId, value);
				}
			}

			/// <summary>
			/// CBitWise32 field with its own ID slot, resolved by whichever accessor runs first.
			/// </summary>
			static IntPtr flash_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='flash']"
			[Register ("flash")]
			public global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise32 Flash {
				get {
					if (flash_jfieldId == IntPtr.Zero)
						flash_jfieldId = JNIEnv.GetFieldID (class_ref, "flash", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise32;");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, flash_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise32> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (flash_jfieldId == IntPtr.Zero)
						flash_jfieldId = JNIEnv.GetFieldID (class_ref, "flash", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise32;");
					IntPtr native_flash = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, flash_jfieldId, native_flash);
					JNIEnv.DeleteLocalRef (native_flash);
				}
			}

			static IntPtr fov_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='fov']"
			[Register ("fov")]
			public global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise32 Fov {
				get {
					if (fov_jfieldId == IntPtr.Zero)
						fov_jfieldId = JNIEnv.GetFieldID (class_ref, "fov", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise32;");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, fov_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise32> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (fov_jfieldId == IntPtr.Zero)
						fov_jfieldId = JNIEnv.GetFieldID (class_ref, "fov", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise32;");
					IntPtr native_fov = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, fov_jfieldId, native_fov);
					JNIEnv.DeleteLocalRef (native_fov);
				}
			}

			/// <summary>
			/// CBitWise32 field. The getter's wrapper and the setter's temporary reference follow
			/// the same ownership rules as CapMode.
			/// </summary>
			static IntPtr img_quality_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='img_quality']"
			[Register ("img_quality")]
			public global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise32 ImgQuality {
				get {
					if (img_quality_jfieldId == IntPtr.Zero)
						img_quality_jfieldId = JNIEnv.GetFieldID (class_ref, "img_quality", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise32;");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, img_quality_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise32> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (img_quality_jfieldId == IntPtr.Zero)
						img_quality_jfieldId = JNIEnv.GetFieldID (class_ref, "img_quality", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise32;");
					IntPtr native_img_quality = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, img_quality_jfieldId, native_img_quality);
					JNIEnv.DeleteLocalRef (native_img_quality);
				}
			}

			/// <summary>
			/// Object field typed cISO. Its signature string must name that exact nested class.
			/// </summary>
			static IntPtr iso_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='iso']"
			[Register ("iso")]
			public global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CISO Iso {
				get {
					if (iso_jfieldId == IntPtr.Zero)
						iso_jfieldId = JNIEnv.GetFieldID (class_ref, "iso", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cISO;");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, iso_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CISO> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (iso_jfieldId == IntPtr.Zero)
						iso_jfieldId = JNIEnv.GetFieldID (class_ref, "iso", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cISO;");
					IntPtr native_iso = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, iso_jfieldId, native_iso);
					JNIEnv.DeleteLocalRef (native_iso);
				}
			}

			/// <summary>
			/// CBitWise64 field, like ColorFilter. Its signature must say cBitWise64, not
			/// cBitWise32.
			/// </summary>
			static IntPtr loop_record_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='loop_record']"
			[Register ("loop_record")]
			public global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise64 LoopRecord {
				get {
					if (loop_record_jfieldId == IntPtr.Zero)
						loop_record_jfieldId = JNIEnv.GetFieldID (class_ref, "loop_record", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise64;");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, loop_record_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise64> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (loop_record_jfieldId == IntPtr.Zero)
						loop_record_jfieldId = JNIEnv.GetFieldID (class_ref, "loop_record", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise64;");
					IntPtr native_loop_record = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, loop_record_jfieldId, native_loop_record);
					JNIEnv.DeleteLocalRef (native_loop_record);
				}
			}

			/// <summary>
			/// Int field with direct JNI get and set.
			/// </summary>
			static IntPtr motion_detect_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='motion_detect']"
			[Register ("motion_detect")]
			public int MotionDetect {
				get {
					if (motion_detect_jfieldId == IntPtr.Zero)
						motion_detect_jfieldId = JNIEnv.GetFieldID (class_ref, "motion_detect", "I");
					return JNIEnv.GetIntField (Handle, motion_detect_jfieldId);
				}
				set {
					if (motion_detect_jfieldId == IntPtr.Zero)
						motion_detect_jfieldId = JNIEnv.GetFieldID (class_ref, "motion_detect", "I");
					JNIEnv.SetField (Handle, motion_detect_jfieldId, value);
				}
			}

			/// <summary>
			/// CBitWise64 field, resolved lazily and written through a temporary local reference
			/// that is released right after SetField.
			/// </summary>
			static IntPtr mov_size_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='mov_size']"
			[Register ("mov_size")]
			public global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise64 MovSize {
				get {
					if (mov_size_jfieldId == IntPtr.Zero)
						mov_size_jfieldId = JNIEnv.GetFieldID (class_ref, "mov_size", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise64;");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, mov_size_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CBitWise64> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (mov_size_jfieldId == IntPtr.Zero)
						mov_size_jfieldId = JNIEnv.GetFieldID (class_ref, "mov_size", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cBitWise64;");
					IntPtr native_mov_size = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, mov_size_jfieldId, native_mov_size);
					JNIEnv.DeleteLocalRef (native_mov_size);
				}
			}

			/// <summary>
			/// Int field. Like the other int accessors, it stores any int value without a check.
			/// </summary>
			static IntPtr notify_g_sensor_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cWifi_Info']/field[@name='notify_g_sensor']"
			[Register ("notify_g_sensor")]
			public int NotifyGSensor {
				get {
					if (notify_g_sensor_jfieldId == IntPtr.Zero)
						notify_g_sensor_jfieldId = JNIEnv.GetFieldID (class_ref, "notify_g_sensor", "I");
					return JNIEnv.GetIntField (Handle, notify_g_sensor_jfieldId);
				}
				set {
					if (notify_g_sensor_jfieldId == IntPtr.Zero)
						notify_g_sensor_jfieldId = JNIEnv.GetFieldID (class_ref, "notify_g_sensor", "I");
					JNIEnv.SetField (Handle, notify_g_sensor_jfieldId, value);
				}
			}

			/// <summary>
			/// Further ID slots for cWifi_Info fields. Each starts at IntPtr.Zero and, being
			/// class-specific, has to be resolved against this class's handle.
			/// </summary>
			static IntPtr period_cap_jfieldId;

			static IntPtr save_raw_jfieldId;

			static IntPtr scene_jfieldId;

			static IntPtr self_cap_mode_jfieldId;

			static IntPtr shutter_jfieldId;

			static IntPtr time_lapse_jfieldId;

			static IntPtr unfold_mode_jfieldId;

			static IntPtr wb_jfieldId;

			static IntPtr zoom_jfieldId;

		}
	}
}
