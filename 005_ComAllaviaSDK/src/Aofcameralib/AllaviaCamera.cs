/*
 * Wraps a Java camera object for C# through JNI. The properties read and write the Java object's
 * fields directly, a constructor creates the Java object, and the virtual int getters call Java
 * methods. Field IDs, method IDs, the class reference and the callback delegates are looked up on
 * first use and cached in static fields that all instances share. Outgoing calls go through
 * Handle. The static n_ methods route calls coming from Java back to the managed object, which
 * lets a C# subclass override the getters. Every lookup starts from class_ref, so the Java class
 * must be loadable first.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {

	[Register ("com/allavia/SDK/aofcameralib/AllaviaCamera", DoNotGenerateAcw=true)]
	public partial class AllaviaCamera : Java.Lang.Object {

		/// <summary>
		/// JNI field IDs for the Java instance fields behind the properties below. Zero means the
		/// ID has not been looked up yet, and each property accessor fills in its own ID on first
		/// use.
		/// </summary>
		static IntPtr DeviceID_jfieldId;
		static IntPtr mCommandPort_jfieldId;
		static IntPtr mDSCSSID_jfieldId;
		static IntPtr mEndianness_jfieldId;
		static IntPtr mMAC_jfieldId;
		static IntPtr mMediaPort_jfieldId;
		static IntPtr mModelName_jfieldId;
		static IntPtr mNetMask_jfieldId;
		static IntPtr mProductName_jfieldId;
		static IntPtr mServerAddr_jfieldId;
		static IntPtr mType_jfieldId;

		/// <summary>
		/// Pairs of a cached callback delegate and a cached JNI method ID, named the same way as
		/// the cb_ and id_ members further down, where null or zero means not yet resolved.
		/// </summary>
		static Delegate cb_GetDSCProtocolVersion;
		static IntPtr id_GetDSCProtocolVersion;
		static Delegate cb_IsCameraBootFinish;
		static IntPtr id_IsCameraBootFinish;
		static Delegate cb_GetWifiProtocolType;
		static IntPtr id_GetWifiProtocolType;
		static Delegate cb_AllaviaCameraStop;
		static IntPtr id_AllaviaCameraStop;
		static Delegate cb_Allavia_getFWVersion;
		static IntPtr id_Allavia_getFWVersion;
		static Delegate cb_CameraCapture;
		static IntPtr id_CameraCapture;
		static Delegate cb_CameraDSC_CAP_OPERAT_MODE_I;
		static IntPtr id_CameraDSC_CAP_OPERAT_MODE_I;
		static Delegate cb_CameraDSC_GetParaInfo_I;
		static IntPtr id_CameraDSC_GetParaInfo_I;
		static Delegate cb_CameraDSC_SetTouchFocus_II;
		static IntPtr id_CameraDSC_SetTouchFocus_II;
		static Delegate cb_CameraDSC_SetZoomStatus_I;
		static IntPtr id_CameraDSC_SetZoomStatus_I;
		static Delegate cb_CameraEnterLiveView;
		static IntPtr id_CameraEnterLiveView;
		static Delegate cb_CameraEnterPlayback_I;
		static IntPtr id_CameraEnterPlayback_I;
		static Delegate cb_CameraFormatSD;
		static IntPtr id_CameraFormatSD;
		static Delegate cb_CameraGetAPPNameInTag;
		static IntPtr id_CameraGetAPPNameInTag;
		static Delegate cb_CameraGetCapNum;
		static IntPtr id_CameraGetCapNum;
		static Delegate cb_CameraGetDSCStatus;
		static IntPtr id_CameraGetDSCStatus;
		static Delegate cb_CameraGetFtpIP;
		static IntPtr id_CameraGetFtpIP;
		static Delegate cb_CameraGetFtp_EncryptPwd;
		static IntPtr id_CameraGetFtp_EncryptPwd;
		static Delegate cb_CameraGetHttp_EncryptURL;
		static IntPtr id_CameraGetHttp_EncryptURL;
		static Delegate cb_CameraGetMovieTime;
		static IntPtr id_CameraGetMovieTime;
		static Delegate cb_CameraGet_ParaInfo_I;
		static IntPtr id_CameraGet_ParaInfo_I;
		static Delegate cb_CameraGet_ParaInfo_APERTURE;
		static IntPtr id_CameraGet_ParaInfo_APERTURE;
		static Delegate cb_CameraGet_ParaInfo_ASPECT;
		static IntPtr id_CameraGet_ParaInfo_ASPECT;
		static Delegate cb_CameraGet_ParaInfo_COLORFILTER;
		static IntPtr id_CameraGet_ParaInfo_COLORFILTER;
		static Delegate cb_CameraGet_ParaInfo_CSSIZE;
		static IntPtr id_CameraGet_ParaInfo_CSSIZE;
		static Delegate cb_CameraGet_ParaInfo_EIS;
		static IntPtr id_CameraGet_ParaInfo_EIS;
		static Delegate cb_CameraGet_ParaInfo_EV;
		static IntPtr id_CameraGet_ParaInfo_EV;
		static Delegate cb_CameraGet_ParaInfo_FLASH;
		static IntPtr id_CameraGet_ParaInfo_FLASH;
		static Delegate cb_CameraGet_ParaInfo_FOV;
		static IntPtr id_CameraGet_ParaInfo_FOV;
		static Delegate cb_CameraGet_ParaInfo_ISO;
		static IntPtr id_CameraGet_ParaInfo_ISO;
		static Delegate cb_CameraGet_ParaInfo_LOOPRECORD;
		static IntPtr id_CameraGet_ParaInfo_LOOPRECORD;
		static Delegate cb_CameraGet_ParaInfo_MOVIESIZE;
		static IntPtr id_CameraGet_ParaInfo_MOVIESIZE;
		static Delegate cb_CameraGet_ParaInfo_MOVIE_NUGHT_VIEW;
		static IntPtr id_CameraGet_ParaInfo_MOVIE_NUGHT_VIEW;
		static Delegate cb_CameraGet_ParaInfo_OPMODE;
		static IntPtr id_CameraGet_ParaInfo_OPMODE;
		static Delegate cb_CameraGet_ParaInfo_SELFTIMER;
		static IntPtr id_CameraGet_ParaInfo_SELFTIMER;
		static Delegate cb_CameraGet_ParaInfo_SHUTTER;
		static IntPtr id_CameraGet_ParaInfo_SHUTTER;
		static Delegate cb_CameraGet_ParaInfo_TIMELAPSEREC;
		static IntPtr id_CameraGet_ParaInfo_TIMELAPSEREC;
		static Delegate cb_CameraGet_ParaInfo_WB;
		static IntPtr id_CameraGet_ParaInfo_WB;
		static Delegate cb_CameraGet_ParaInfo_ZOOM;
		static IntPtr id_CameraGet_ParaInfo_ZOOM;
		static Delegate cb_CameraHandler_Register_Landroid_os_Handler_;
		static IntPtr id_CameraHandler_Register_Landroid_os_Handler_;
		static Delegate cb_CameraHandler_RemoveAll;
		static IntPtr id_CameraHandler_RemoveAll;
		static Delegate cb_CameraHandler_RemoveIndx_I;
		static IntPtr id_CameraHandler_RemoveIndx_I;
		static Delegate cb_CameraHandler_RemoveObj_Landroid_os_Handler_;
		static IntPtr id_CameraHandler_RemoveObj_Landroid_os_Handler_;
		static Delegate cb_CameraIsDSCReachable;
		static IntPtr id_CameraIsDSCReachable;
		static Delegate cb_CameraIsDscPhoneConnected;
		static IntPtr id_CameraIsDscPhoneConnected;
		static Delegate cb_CameraIsTCP_Idle;
		static IntPtr id_CameraIsTCP_Idle;
		static Delegate cb_CameraReStartSession;
		static IntPtr id_CameraReStartSession;
		static Delegate cb_CameraRequestDefaultAPPName;
		static IntPtr id_CameraRequestDefaultAPPName;
		static Delegate cb_CameraResetWifi;
		static IntPtr id_CameraResetWifi;
		static Delegate cb_CameraSetCaptureMode;
		static IntPtr id_CameraSetCaptureMode;
		static Delegate cb_CameraSetDefaultAPPName_Ljava_lang_String_;
		static IntPtr id_CameraSetDefaultAPPName_Ljava_lang_String_;
		static Delegate cb_CameraSetDscPara_IJ;
		static IntPtr id_CameraSetDscPara_IJ;
		static Delegate cb_CameraSetLoopRecordMode;
		static IntPtr id_CameraSetLoopRecordMode;
		static Delegate cb_CameraSetRecordMode;
		static IntPtr id_CameraSetRecordMode;
		static Delegate cb_CameraStartRecord;
		static IntPtr id_CameraStartRecord;
		static Delegate cb_CameraStopCapture;
		static IntPtr id_CameraStopCapture;
		static Delegate cb_CameraStopRecord;
		static IntPtr id_CameraStopRecord;
		static Delegate cb_CameraStopSession;
		static IntPtr id_CameraStopSession;
		static Delegate cb_Camera_GetCurPowerOffValue;
		static IntPtr id_Camera_GetCurPowerOffValue;
		static Delegate cb_Camera_GetCurWifiOffValue;
		static IntPtr id_Camera_GetCurWifiOffValue;
		static Delegate cb_Camera_GetPassword;
		static IntPtr id_Camera_GetPassword;
		static Delegate cb_Camera_GetPowerSavingInfo;
		static IntPtr id_Camera_GetPowerSavingInfo;
		static Delegate cb_Camera_GetPrivateProfile;
		static IntPtr id_Camera_GetPrivateProfile;
		static Delegate cb_Camera_GetPrivateProfileData;
		static IntPtr id_Camera_GetPrivateProfileData;
		static Delegate cb_Camera_GetWifiPowerSavingInfo;
		static IntPtr id_Camera_GetWifiPowerSavingInfo;
		static Delegate cb_Camera_SendAppNotify2DSC_I;
		static IntPtr id_Camera_SendAppNotify2DSC_I;
		static Delegate cb_Camera_SetDeleteFile_I;
		static IntPtr id_Camera_SetDeleteFile_I;
		static Delegate cb_Camera_SetDeleteFile_arrayI;
		static IntPtr id_Camera_SetDeleteFile_arrayI;
		static Delegate cb_Camera_SetPrivateProfile_arrayB;
		static IntPtr id_Camera_SetPrivateProfile_arrayB;
		static Delegate cb_Camera_SetPrivateProfile_arrayBI;
		static IntPtr id_Camera_SetPrivateProfile_arrayBI;
		static Delegate cb_Camera_SetPrivateProfile_I;
		static IntPtr id_Camera_SetPrivateProfile_I;
		static Delegate cb_Camera_SetPrivateProfileWifi_I;
		static IntPtr id_Camera_SetPrivateProfileWifi_I;
		static Delegate cb_Camera_SetRegenThmScnFle_II;
		static IntPtr id_Camera_SetRegenThmScnFle_II;
		static Delegate cb_Camera_SetRegenThmScnFle_arrayII;
		static IntPtr id_Camera_SetRegenThmScnFle_arrayII;
		static Delegate cb_GetCameraPara_value_I;
		static IntPtr id_GetCameraPara_value_I;
		static Delegate cb_GetDeleteUrl_Ljava_lang_String_;
		static IntPtr id_GetDeleteUrl_Ljava_lang_String_;
		static Delegate cb_GetDownloadUrl_Ljava_lang_String_;
		static IntPtr id_GetDownloadUrl_Ljava_lang_String_;
		static Delegate cb_GetDownloadUrl_XML_I;
		static IntPtr id_GetDownloadUrl_XML_I;
		static Delegate cb_GetXMLFileList_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		static IntPtr id_GetXMLFileList_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		static IntPtr id_MsgInfo_GetString_I;
		static Delegate cb_SetLvStream;
		static IntPtr id_SetLvStream;
		static Delegate cb_SetLvStream_IJI;
		static IntPtr id_SetLvStream_IJI;
		static Delegate cb_WifiCommandStart;
		static IntPtr id_WifiCommandStart;
		static Delegate cb_WifiCommandStart122;
		static IntPtr id_WifiCommandStart122;
		static Delegate cb_deAllaviaCamera;
		static IntPtr id_deAllaviaCamera;
		static Delegate cb_deAllaviaCameraTCP;
		static IntPtr id_deAllaviaCameraTCP;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/field[@name='DeviceID']"
		[Register ("DeviceID")]
		public int DeviceID {
			// The "I" signature is JNI for a Java int. It must match the Java field's declared
			// type, or GetFieldID fails.
			get {
				if (DeviceID_jfieldId == System.IntPtr.Zero)
					DeviceID_jfieldId = JNIEnv.GetFieldID (class_ref, "DeviceID", "I");
				// Reads the int stored in the Java object that Handle points to. No Java getter
				// runs, so any logic a Java accessor might add is bypassed.
				return JNIEnv.GetIntField (Handle, DeviceID_jfieldId);
			}
			set {
				if (DeviceID_jfieldId == System.IntPtr.Zero)
					DeviceID_jfieldId = JNIEnv.GetFieldID (class_ref, "DeviceID", "I");
				// Writes the value straight into the Java field. The getter and setter share one
				// cached ID, so whichever runs first does the lookup.
				JNIEnv.SetField (Handle, DeviceID_jfieldId, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/field[@name='mCommandPort']"
		[Register ("mCommandPort")]
		public string MCommandPort {
			// "Ljava/lang/String;" is the JNI signature for a java.lang.String field. The getter
			// turns the Java string into a .NET string on every read.
			get {
				if (mCommandPort_jfieldId == System.IntPtr.Zero)
					mCommandPort_jfieldId = JNIEnv.GetFieldID (class_ref, "mCommandPort", "Ljava/lang/String;");
				// GetObjectField returns a new JNI local reference that this getter now owns.
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mCommandPort_jfieldId);
				// TransferLocalRef hands that local reference to GetString, which copies the
				// characters and releases it. Otherwise each read would use up a slot in the
				// thread's limited local-reference table.
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mCommandPort_jfieldId == System.IntPtr.Zero)
					mCommandPort_jfieldId = JNIEnv.GetFieldID (class_ref, "mCommandPort", "Ljava/lang/String;");
				// Creates a Java string copy of the .NET value as a local reference.
				IntPtr native_value = JNIEnv.NewString (value);
				// After SetField the Java field holds its own reference to the string, so the
				// object keeps the value after the local reference goes away.
				JNIEnv.SetField (Handle, mCommandPort_jfieldId, native_value);
				// Releases the temporary local reference right away. A setter called in a loop
				// from native-attached code would otherwise pile up local references until the
				// frame ends.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/field[@name='mDSCSSID']"
		[Register ("mDSCSSID")]
		public string MDSCSSID {
			// The same lazy lookup, read-and-release and create-set-release pattern as
			// MCommandPort, applied to the next string field. Each string property below keeps its
			// own cached ID.
			get {
				if (mDSCSSID_jfieldId == System.IntPtr.Zero)
					mDSCSSID_jfieldId = JNIEnv.GetFieldID (class_ref, "mDSCSSID", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mDSCSSID_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mDSCSSID_jfieldId == System.IntPtr.Zero)
					mDSCSSID_jfieldId = JNIEnv.GetFieldID (class_ref, "mDSCSSID", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mDSCSSID_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/field[@name='mEndianness']"
		[Register ("mEndianness")]
		public string MEndianness {
			// Another string field with the same access pattern. The value is exposed as the raw
			// Java string, and no parsing happens here.
			get {
				if (mEndianness_jfieldId == System.IntPtr.Zero)
					mEndianness_jfieldId = JNIEnv.GetFieldID (class_ref, "mEndianness", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mEndianness_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mEndianness_jfieldId == System.IntPtr.Zero)
					mEndianness_jfieldId = JNIEnv.GetFieldID (class_ref, "mEndianness", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mEndianness_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/field[@name='mMAC']"
		[Register ("mMAC")]
		public string MMAC {
			get {
				if (mMAC_jfieldId == System.IntPtr.Zero)
					mMAC_jfieldId = JNIEnv.GetFieldID (class_ref, "mMAC", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mMAC_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mMAC_jfieldId == System.IntPtr.Zero)
					mMAC_jfieldId = JNIEnv.GetFieldID (class_ref, "mMAC", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mMAC_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/field[@name='mMediaPort']"
		[Register ("mMediaPort")]
		public string MMediaPort {
			// Same pattern as the other string fields. Its ID cache is separate from
			// mCommandPort's, so the two fields are looked up independently.
			get {
				if (mMediaPort_jfieldId == System.IntPtr.Zero)
					mMediaPort_jfieldId = JNIEnv.GetFieldID (class_ref, "mMediaPort", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mMediaPort_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mMediaPort_jfieldId == System.IntPtr.Zero)
					mMediaPort_jfieldId = JNIEnv.GetFieldID (class_ref, "mMediaPort", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mMediaPort_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/field[@name='mModelName']"
		[Register ("mModelName")]
		public string MModelName {
			get {
				if (mModelName_jfieldId == System.IntPtr.Zero)
					mModelName_jfieldId = JNIEnv.GetFieldID (class_ref, "mModelName", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mModelName_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mModelName_jfieldId == System.IntPtr.Zero)
					mModelName_jfieldId = JNIEnv.GetFieldID (class_ref, "mModelName", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mModelName_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/field[@name='mNetMask']"
		[Register ("mNetMask")]
		public string MNetMask {
			// Same access pattern. The Java field name and its signature string must match
			// exactly, including case, or the lookup fails.
			get {
				if (mNetMask_jfieldId == System.IntPtr.Zero)
					mNetMask_jfieldId = JNIEnv.GetFieldID (class_ref, "mNetMask", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mNetMask_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mNetMask_jfieldId == System.IntPtr.Zero)
					mNetMask_jfieldId = JNIEnv.GetFieldID (class_ref, "mNetMask", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mNetMask_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/field[@name='mProductName']"
		[Register ("mProductName")]
		public string MProductName {
			get {
				if (mProductName_jfieldId == System.IntPtr.Zero)
					mProductName_jfieldId = JNIEnv.GetFieldID (class_ref, "mProductName", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mProductName_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mProductName_jfieldId == System.IntPtr.Zero)
					mProductName_jfieldId = JNIEnv.GetFieldID (class_ref, "mProductName", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mProductName_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/field[@name='mServerAddr']"
		[Register ("mServerAddr")]
		public string MServerAddr {
			// Same access pattern for the next string field of the Java object.
			get {
				if (mServerAddr_jfieldId == System.IntPtr.Zero)
					mServerAddr_jfieldId = JNIEnv.GetFieldID (class_ref, "mServerAddr", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mServerAddr_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mServerAddr_jfieldId == System.IntPtr.Zero)
					mServerAddr_jfieldId = JNIEnv.GetFieldID (class_ref, "mServerAddr", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mServerAddr_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/field[@name='mType']"
		[Register ("mType")]
		public string MType {
			// The last field accessor follows the same getter and setter sequence as the string
			// properties above.
			get {
				if (mType_jfieldId == System.IntPtr.Zero)
					mType_jfieldId = JNIEnv.GetFieldID (class_ref, "mType", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mType_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mType_jfieldId == System.IntPtr.Zero)
					mType_jfieldId = JNIEnv.GetFieldID (class_ref, "mType", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, mType_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// The cached class handle filled in by FindClass. It is shared by class_ref and every
		/// lookup that uses it.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// FindClass looks the class up only while java_class_handle is still empty, stores
				// the result through the ref parameter, and returns the stored handle on later
				// calls.
				return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaCamera", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class used when a call must skip Java's virtual dispatch, paired with
		/// ThresholdType in the getters below.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The exact managed type that counts as "not subclassed". A C# subclass of this type makes
		/// GetType() differ from this value, and that switches the getters to non-virtual calls.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (AllaviaCamera); }
		}

		/// <summary>
		/// Wraps a Java object that already exists. transfer tells the base class whether it takes
		/// over the given reference or makes its own.
		/// </summary>
		protected AllaviaCamera (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Constructor method ID, cached on first use by the non-subclass path below.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_os_Handler_;
		[Register (".ctor", "(Landroid/content/Context;Landroid/os/Handler;)V", "")]
		public AllaviaCamera (global::Android.Content.Context p0, global::Android.OS.Handler p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already set, the Java object was created first and this managed
			// object is being attached to it, so creating another would make a duplicate.
			if (Handle != IntPtr.Zero)
				return;

			// For a C# subclass the Java side must be an instance of that subclass's own Java
			// class, not of the base class. So creation is done by managed type, and Java calls to
			// overridden methods can reach the C# overrides.
			if (GetType () != typeof (AllaviaCamera)) {
				// StartCreateInstance allocates the Java object. SetHandle with TransferLocalRef
				// makes this wrapper own the resulting reference.
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/os/Handler;)V", new JValue (p0), new JValue (p1)),
						JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor with the same context and handler arguments on the
				// object allocated above. Allocation and construction are two separate steps, so
				// Handle is already set while the constructor runs.
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/os/Handler;)V", new JValue (p0), new JValue (p1));
				return;
			}

			// The plain-type path looks up the "<init>" method once and reuses the ID for later
			// constructions.
			if (id_ctor_Landroid_content_Context_Landroid_os_Handler_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_os_Handler_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/os/Handler;)V");
			// Allocates an instance of the base Java class itself, because the managed type is
			// exactly this class.
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_os_Handler_, new JValue (p0), new JValue (p1)),
					JniHandleOwnership.TransferLocalRef);
			// Calls the base Java constructor. The two JValue arguments must stay in the order
			// given by the signature: context first, then handler.
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_os_Handler_, new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// Cached callback delegate through which Java can reach a C# override of
		/// AppProtocolVersion.
		/// </summary>
		static Delegate cb_GetAppProtocolVersion;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on the getter names this method as its connector and reaches it
		/// by name, not by a direct call. It builds the delegate once and then returns the same
		/// instance each time, so the delegate stays alive while native code holds it.
		/// </summary>
		static Delegate GetGetAppProtocolVersionHandler ()
		{
			// CreateDelegate wraps n_GetAppProtocolVersion so that a managed exception thrown
			// inside it is handled by the runtime before control returns to Java.
			if (cb_GetAppProtocolVersion == null)
				cb_GetAppProtocolVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetAppProtocolVersion);
			return cb_GetAppProtocolVersion;
		}

		/// <summary>
		/// Entry point when Java calls the method on an instance with a C# peer. jnienv is the
		/// calling thread's JNI environment, and native__this is the Java object.
		/// </summary>
		static int n_GetAppProtocolVersion (IntPtr jnienv, IntPtr native__this)
		{
			// Finds or creates the managed wrapper for the Java object. DoNotTransfer leaves
			// ownership of native__this with the caller.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the virtual property, so a subclass override answers the Java caller.
			return __this.AppProtocolVersion;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for the plain virtual call path.
		/// </summary>
		static IntPtr id_GetAppProtocolVersion;
		/// <summary>
		/// Override this in a C# subclass to supply the value that both C# and Java callers see.
		/// </summary>
		public virtual int AppProtocolVersion {
			[Register ("GetAppProtocolVersion", "()I", "GetGetAppProtocolVersionHandler")]
			get {
				// The "()I" signature means no parameters and an int result.
				if (id_GetAppProtocolVersion == IntPtr.Zero)
					id_GetAppProtocolVersion = JNIEnv.GetMethodID (class_ref, "GetAppProtocolVersion", "()I");

				// For example, with an exact AllaviaCamera, GetType() equals ThresholdType and the
				// Java call is dispatched virtually. With a subclass, the else branch calls the
				// base Java method non-virtually. That branch is what a base call from an override
				// reaches, and it avoids bouncing back into the override through
				// n_GetAppProtocolVersion. The method ID in the else branch is looked up again on
				// every call.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_GetAppProtocolVersion);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetAppProtocolVersion", "()I"));
			}
		}

		/// <summary>
		/// Connector delegate cache for CameraFocus_Result, built the same way as the
		/// AppProtocolVersion one.
		/// </summary>
		static Delegate cb_GetCameraFocus_Result;
#pragma warning disable 0169
		static Delegate GetGetCameraFocus_ResultHandler ()
		{
			if (cb_GetCameraFocus_Result == null)
				cb_GetCameraFocus_Result = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetCameraFocus_Result);
			return cb_GetCameraFocus_Result;
		}

		/// <summary>
		/// Java-to-C# entry point for GetCameraFocus_Result. It resolves the wrapper without taking
		/// ownership and returns the property's value.
		/// </summary>
		static int n_GetCameraFocus_Result (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CameraFocus_Result;
		}
#pragma warning restore 0169

		static IntPtr id_GetCameraFocus_Result;
		/// <summary>
		/// A subclass can override this. A call to the base implementation goes to Java
		/// non-virtually, as described above.
		/// </summary>
		public virtual int CameraFocus_Result {
			[Register ("GetCameraFocus_Result", "()I", "GetGetCameraFocus_ResultHandler")]
			get {
				if (id_GetCameraFocus_Result == IntPtr.Zero)
					id_GetCameraFocus_Result = JNIEnv.GetMethodID (class_ref, "GetCameraFocus_Result", "()I");

				// The same dispatch test as AppProtocolVersion. Only an exact AllaviaCamera
				// instance uses the cached virtual method ID.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_GetCameraFocus_Result);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetCameraFocus_Result", "()I"));
			}
		}

		/// <summary>
		/// Connector delegate cache for CameraFocus_Xvalue.
		/// </summary>
		static Delegate cb_GetCameraFocus_Xvalue;
#pragma warning disable 0169
		static Delegate GetGetCameraFocus_XvalueHandler ()
		{
			if (cb_GetCameraFocus_Xvalue == null)
				cb_GetCameraFocus_Xvalue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetCameraFocus_Xvalue);
			return cb_GetCameraFocus_Xvalue;
		}

		static int n_GetCameraFocus_Xvalue (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CameraFocus_Xvalue;
		}
#pragma warning restore 0169

		static IntPtr id_GetCameraFocus_Xvalue;
		/// <summary>
		/// Reads GetCameraFocus_Xvalue from Java using the same cached ID and two-way dispatch rule
		/// as the other int getters.
		/// </summary>
		public virtual int CameraFocus_Xvalue {
			[Register ("GetCameraFocus_Xvalue", "()I", "GetGetCameraFocus_XvalueHandler")]
			get {
				if (id_GetCameraFocus_Xvalue == IntPtr.Zero)
					id_GetCameraFocus_Xvalue = JNIEnv.GetMethodID (class_ref, "GetCameraFocus_Xvalue", "()I");

				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_GetCameraFocus_Xvalue);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetCameraFocus_Xvalue", "()I"));
			}
		}

		/// <summary>
		/// Delegate and method-ID caches for the CameraFocus_Yvalue binding. They start as null and
		/// zero.
		/// </summary>
		static Delegate cb_GetCameraFocus_Yvalue;
		static IntPtr id_GetCameraFocus_Yvalue;
#pragma warning disable 0169
		/// <summary>
		/// Connector that builds the Yvalue callback delegate once and keeps it referenced.
		/// </summary>
		static Delegate GetGetCameraFocus_YvalueHandler ()
		{
			if (cb_GetCameraFocus_Yvalue == null)
				cb_GetCameraFocus_Yvalue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetCameraFocus_Yvalue);
			return cb_GetCameraFocus_Yvalue;
		}

		/// <summary>
		/// Java-to-C# entry point for GetCameraFocus_Yvalue. It finds the managed wrapper for
		/// native__this without taking ownership of the reference.
		/// </summary>
		static int n_GetCameraFocus_Yvalue (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed property, so an override in a C# subclass decides the value Java
			// receives.
			return __this.CameraFocus_Yvalue;
		}
#pragma warning restore 0169
	}
}
