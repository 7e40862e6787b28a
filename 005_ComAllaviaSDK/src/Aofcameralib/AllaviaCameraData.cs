/*
 * Mirrors a Java object in C# through JNI. Each property reads or writes one instance field of the
 * Java class named in class_ref, on the Java object behind Handle. The class handle and each field
 * ID are looked up on first use and then kept in static fields, so later accesses skip the lookup.
 * Ten string fields and one int field are mapped. Strings cross the boundary as Java strings whose
 * local references are released after each read or write. Construction either keeps a handle the
 * base already set, creates a subclass's Java type by signature, or calls the no-argument Java
 * constructor through a cached method ID.
 */
using System;
using System.Text;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraData']"
	[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaCameraData", DoNotGenerateAcw=true)]
	public class AllaviaCameraData : global::Java.Lang.Object {
		/// <summary>
		/// Cached Java class reference; zero until class_ref first runs, after which every field
		/// and constructor lookup reuses it.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Passing java_class_handle by ref lets FindClass store the lookup result there, so the
		/// class is resolved once per process rather than on each property access.
		/// </summary>
		internal new static global::System.IntPtr class_ref {
			get {
				return global::Android.Runtime.JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaCameraData", ref java_class_handle);
			}
		}
		/// <summary>
		/// Both Threshold overrides hand the Java.Lang.Object base this binding's own Java class
		/// and managed type, which it compares against the runtime type of the instance.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (AllaviaCameraData); }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer says whether this wrapper takes over that
		/// reference or only borrows it.
		/// </summary>
		protected AllaviaCameraData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraData']/constructor[@name='AllaviaCameraData' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public AllaviaCameraData () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means the base already attached a Java object, so creating a second
			// one here would leave two Java instances for one wrapper.
			if (Handle != IntPtr.Zero)
				return;

			// For a C# subclass the Java object must be of the subclass's Java type, so creation
			// goes by the managed type and the "()V" signature instead of this class's cached
			// constructor ID.
			if (GetType () != typeof (AllaviaCameraData)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]),
						JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
				return;
			}

			// The constructor method ID is looked up once and shared by all later instances; zero
			// marks it as not yet resolved.
			if (id_ctor == IntPtr.Zero) {
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			}

			// The new object arrives as a local reference, and TransferLocalRef lets SetHandle
			// take it over so Handle is valid before the constructor body runs.
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);

			// The Java constructor runs only after Handle is set, completing the two-step
			// create-then-initialize sequence.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		/// <summary>
		/// Field IDs are per class, not per object, so one static slot serves every instance; zero
		/// means the lookup has not happened yet.
		/// </summary>
		static IntPtr DeviceID_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraData']/field[@name='DeviceID']"
		[Register ("DeviceID")]
		public unsafe int DeviceID {
			// The "I" signature types the Java field as a 32-bit int, which matches the C# int
			// with no conversion.
			get {
				if (DeviceID_jfieldId == IntPtr.Zero)
					DeviceID_jfieldId = JNIEnv.GetFieldID (class_ref, "DeviceID", "I");
				return JNIEnv.GetIntField (Handle, DeviceID_jfieldId);
			}
			set {
				if (DeviceID_jfieldId == IntPtr.Zero)
					DeviceID_jfieldId = JNIEnv.GetFieldID (class_ref, "DeviceID", "I");
				// Primitive values are written straight into the field; no Java object or
				// reference is created.
				JNIEnv.SetField (Handle, DeviceID_jfieldId, value);
			}
		}

		/// <summary>
		/// Every string property below follows the same pattern, differing only in the Java field
		/// name it resolves.
		/// </summary>
		static IntPtr mCommandPort_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraData']/field[@name='mCommandPort']"
		[Register ("mCommandPort")]
		public string MCommandPort {
			get {
				if (mCommandPort_jfieldId == IntPtr.Zero)
					mCommandPort_jfieldId = JNIEnv.GetFieldID (class_ref, "mCommandPort", "Ljava/lang/String;");
				// GetObjectField returns a new local reference to the Java string held in the
				// field.
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mCommandPort_jfieldId);
				// TransferLocalRef makes GetString release that local reference after copying the
				// text, so repeated reads do not pile up references.
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mCommandPort_jfieldId == IntPtr.Zero)
					mCommandPort_jfieldId = JNIEnv.GetFieldID (class_ref, "mCommandPort", "Ljava/lang/String;");
				// The managed string is copied into a new Java string, which exists only as a
				// local reference at this point.
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mCommandPort_jfieldId, native_value);
				// The field now holds its own reference to the Java string, so the local one can
				// go; keeping it would use up the thread's local reference slots when many values
				// are set in one native call.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// The field ID is resolved lazily on the first get or set, whichever comes first.
		/// </summary>
		static IntPtr mDSCSSID_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraData']/field[@name='mDSCSSID']"
		[Register ("mDSCSSID")]
		public string MDSCSSID {
			get {
				if (mDSCSSID_jfieldId == IntPtr.Zero)
					mDSCSSID_jfieldId = JNIEnv.GetFieldID (class_ref, "mDSCSSID", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mDSCSSID_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mDSCSSID_jfieldId == IntPtr.Zero)
					mDSCSSID_jfieldId = JNIEnv.GetFieldID (class_ref, "mDSCSSID", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mDSCSSID_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Stored as a Java string field; the getter returns the text unchanged, with no parsing.
		/// </summary>
		static IntPtr mEndianness_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraData']/field[@name='mEndianness']"
		[Register ("mEndianness")]
		public string MEndianness {
			get {
				if (mEndianness_jfieldId == IntPtr.Zero)
					mEndianness_jfieldId = JNIEnv.GetFieldID (class_ref, "mEndianness", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mEndianness_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mEndianness_jfieldId == IntPtr.Zero)
					mEndianness_jfieldId = JNIEnv.GetFieldID (class_ref, "mEndianness", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mEndianness_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// The getter copies the text out of the Java string field, and the setter swaps in a new
		/// Java string rather than changing the old one.
		/// </summary>
		static IntPtr mMAC_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraData']/field[@name='mMAC']"
		[Register ("mMAC")]
		public string MMAC {
			get {
				if (mMAC_jfieldId == IntPtr.Zero)
					mMAC_jfieldId = JNIEnv.GetFieldID (class_ref, "mMAC", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mMAC_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mMAC_jfieldId == IntPtr.Zero)
					mMAC_jfieldId = JNIEnv.GetFieldID (class_ref, "mMAC", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mMAC_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Held as a string, not an int, because the Java field signature is "Ljava/lang/String;".
		/// </summary>
		static IntPtr mMediaPort_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraData']/field[@name='mMediaPort']"
		[Register ("mMediaPort")]
		public string MMediaPort {
			get {
				if (mMediaPort_jfieldId == IntPtr.Zero)
					mMediaPort_jfieldId = JNIEnv.GetFieldID (class_ref, "mMediaPort", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mMediaPort_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mMediaPort_jfieldId == IntPtr.Zero)
					mMediaPort_jfieldId = JNIEnv.GetFieldID (class_ref, "mMediaPort", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mMediaPort_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Same lazy lookup and local-reference handling as the other string fields.
		/// </summary>
		static IntPtr mModelName_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraData']/field[@name='mModelName']"
		[Register ("mModelName")]
		public string MModelName {
			get {
				if (mModelName_jfieldId == IntPtr.Zero)
					mModelName_jfieldId = JNIEnv.GetFieldID (class_ref, "mModelName", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mModelName_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mModelName_jfieldId == IntPtr.Zero)
					mModelName_jfieldId = JNIEnv.GetFieldID (class_ref, "mModelName", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mModelName_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Held as text; any format checking happens on the Java side or nowhere, since the setter
		/// passes value through as given.
		/// </summary>
		static IntPtr mNetMask_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraData']/field[@name='mNetMask']"
		[Register ("mNetMask")]
		public string MNetMask {
			get {
				if (mNetMask_jfieldId == IntPtr.Zero)
					mNetMask_jfieldId = JNIEnv.GetFieldID (class_ref, "mNetMask", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mNetMask_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mNetMask_jfieldId == IntPtr.Zero)
					mNetMask_jfieldId = JNIEnv.GetFieldID (class_ref, "mNetMask", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mNetMask_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Each read crosses JNI and builds a fresh C# string, so callers that need the value
		/// repeatedly can keep their own copy.
		/// </summary>
		static IntPtr mProductName_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraData']/field[@name='mProductName']"
		[Register ("mProductName")]
		public string MProductName {
			get {
				if (mProductName_jfieldId == IntPtr.Zero)
					mProductName_jfieldId = JNIEnv.GetFieldID (class_ref, "mProductName", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mProductName_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mProductName_jfieldId == IntPtr.Zero)
					mProductName_jfieldId = JNIEnv.GetFieldID (class_ref, "mProductName", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mProductName_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Held as a string field, so the setter passes any text straight to Java with no format
		/// check here.
		/// </summary>
		static IntPtr mServerAddr_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraData']/field[@name='mServerAddr']"
		[Register ("mServerAddr")]
		public string MServerAddr {
			get {
				if (mServerAddr_jfieldId == IntPtr.Zero)
					mServerAddr_jfieldId = JNIEnv.GetFieldID (class_ref, "mServerAddr", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mServerAddr_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mServerAddr_jfieldId == IntPtr.Zero)
					mServerAddr_jfieldId = JNIEnv.GetFieldID (class_ref, "mServerAddr", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mServerAddr_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// The last mapped field follows the same pattern, with its own static ID slot.
		/// </summary>
		static IntPtr mType_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCameraData']/field[@name='mType']"
		[Register ("mType")]
		public string MType {
			get {
				if (mType_jfieldId == IntPtr.Zero)
					mType_jfieldId = JNIEnv.GetFieldID (class_ref, "mType", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mType_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mType_jfieldId == IntPtr.Zero)
					mType_jfieldId = JNIEnv.GetFieldID (class_ref, "mType", "Ljava/lang/String;");
				// Like every setter here, this one allocates a Java string on each call, even when
				// the new value equals the current one.
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mType_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

	}
}
