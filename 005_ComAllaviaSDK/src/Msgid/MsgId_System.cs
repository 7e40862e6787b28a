using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Msgid {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.msgid']/class[@name='MsgId_System']"
	[global::Android.Runtime.Register ("com/allavia/SDK/msgid/MsgId_System", DoNotGenerateAcw=true)]
	public class MsgId_System : global::Java.Lang.Object {
		/// <summary>
		/// Cached JNI global reference to the Java class. It is filled on first use of class_ref
		/// and then shared by every instance.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// FindClass resolves the class only while the cached handle is zero, then reuses
				// it. The string must match the Register name on the class exactly, or the lookup
				// fails at run time.
				return JNIEnv.FindClass ("com/allavia/SDK/msgid/MsgId_System", ref java_class_handle);
			}
		}

		/// <summary>
		/// The runtime uses ThresholdClass together with ThresholdType to decide whether a Java
		/// call should go through this class's own JNI method IDs or be dispatched virtually to a
		/// subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Must return this exact type, not GetType(). The runtime compares the object's runtime
		/// type against it to tell a plain MsgId_System from a managed subclass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (MsgId_System); }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java object. The transfer value states whether
		/// this wrapper takes over the given reference or only copies it.
		/// </summary>
		protected MsgId_System (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// JNI method ID for the no-argument Java constructor. It stays zero until the first direct
		/// construction of MsgId_System.
		/// </summary>
		static IntPtr id_ctor;

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.msgid']/class[@name='MsgId_System']/constructor[@name='MsgId_System' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public MsgId_System () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already set when the runtime builds this object around an existing Java
			// instance. Creating a second Java object here would replace that peer.
			if (Handle != IntPtr.Zero)
				return;

			// The try block has an empty finally, so any exception from the JNI calls reaches the
			// caller unchanged. In that case Handle may still be zero.
			try {
				// A managed subclass needs a Java peer of its own generated type. Constructing the
				// base Java class here would bind the subclass to a MsgId_System instance, so its
				// overrides would never be reached from Java.
				if (GetType () != typeof (MsgId_System)) {
					// StartCreateInstance returns a local JNI reference. TransferLocalRef hands it
					// to this object, which turns it into a global reference and releases the
					// local one. Any other ownership flag would leak the local reference or free
					// it twice.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					// The Java constructor runs only in this second step, after SetHandle has
					// linked the managed wrapper. Java code that calls back during construction
					// can then find this managed instance.
					JNIEnv.FinishCreateInstance (Handle, "()V");
					// The subclass path has already created and initialized its Java object.
					// Falling through would build a second object and overwrite the handle.
					return;
				}

				// The method ID is looked up once and cached in a static field. A JNI method ID
				// stays valid while its class is loaded, and the class reference held here keeps
				// the class loaded. Concurrent first calls may both do the lookup, but they store
				// the same ID.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// Same ownership rule as the subclass path: the new local reference is handed over
				// to this object.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				// The ID-based overload is used when the exact class is known. It calls the
				// constructor non-virtually on class_ref.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ACK_ACTION")]
		public const int AckAction = 40985;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ACK_BUSY")]
		public const int AckBusy = 40966;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ACK_FAIL")]
		public const int AckFail = 40967;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ACK_LENS_BUSY")]
		public const int AckLensBusy = 40983;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ACK_LENS_FAIL")]
		public const int AckLensFail = 40984;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ACK_LENS_OK")]
		public const int AckLensOk = 40982;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ACK_MAX")]
		public const int AckMax = 40986;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ACK_RESPONSE")]
		public const int AckResponse = 40964;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ACK_SESSION_FAIL")]
		public const int AckSessionFail = 40969;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ACK_SESSION_OK")]
		public const int AckSessionOk = 40968;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ACK_SUCCESS")]
		public const int AckSuccess = 40965;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ACK_SYSTEM_BUSY")]
		public const int AckSystemBusy = 268435489;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ALLAVIA_WIFI_CONNECTED")]
		public const int AllaviaWifiConnected = 20480;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ALLAVIA_WIFI_CONNECTING_TIMEOUT")]
		public const int AllaviaWifiConnectingTimeout = 20482;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ALLAVIA_WIFI_DISCONNECTED")]
		public const int AllaviaWifiDisconnected = 20481;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ALLAVIA_WIFI_PROTOCOL_DSC_APP_MISMATCH")]
		public const int AllaviaWifiProtocolDscAppMismatch = 45057;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ALLAVIA_WIFI_PROTOCOL_DSC_APP_OK")]
		public const int AllaviaWifiProtocolDscAppOk = 45056;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ALLAVIA_WIFI_PROTOCOL_MUST_UPDATE_APP")]
		public const int AllaviaWifiProtocolMustUpdateApp = 45059;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ALLAVIA_WIFI_PROTOCOL_MUST_UPDATE_DSC")]
		public const int AllaviaWifiProtocolMustUpdateDsc = 45058;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ALLAVIA_WIFI_PROTOCOL_VERSION_STATUS")]
		public const int AllaviaWifiProtocolVersionStatus = 45056;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ALLAVIA_WIFI_SCAN_COMPLETED")]
		public const int AllaviaWifiScanCompleted = 20483;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("CAP_REC_MODE_CHANGE_END")]
		public const int CapRecModeChangeEnd = 24577;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("CAP_REC_MODE_CHANGE_START")]
		public const int CapRecModeChangeStart = 24576;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("CMDQ_SEND_CMD2QUEUE")]
		public const int CmdqSendCmd2queue = 28672;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("SYN_HEARTBEAT")]
		public const int SynHeartbeat = 40962;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("SYN_NOTIFY")]
		public const int SynNotify = 40963;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("SYN_REQUEST")]
		public const int SynRequest = 40961;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ServerConnected")]
		public const int ServerConnected = 256;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ServerDisconnected")]
		public const int ServerDisconnected = 257;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("device_connected")]
		public const int DeviceConnected = 16384;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("device_disconnected")]
		public const int DeviceDisconnected = 16385;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("ftp_connect_fail")]
		public const int FtpConnectFail = 12288;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("tcp_connect_fail")]
		public const int TcpConnectFail = 8192;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("tcp_disconnected")]
		public const int TcpDisconnected = 8193;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_AckResponseTimeout")]
		public const int WaitAckResponseTimeout = 4099;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_CapAckTimeout")]
		public const int WaitCapAckTimeout = 4100;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_RsltTimeout")]
		public const int WaitRsltTimeout = 4131;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_ackSuccessTimeout")]
		public const int WaitAckSuccessTimeout = 4103;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_changeModeRsltTimeout")]
		public const int WaitChangeModeRsltTimeout = 4132;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_dateRsltTimeout")]
		public const int WaitDateRsltTimeout = 4129;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_dscKeyTimeout")]
		public const int WaitDscKeyTimeout = 4102;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_dscParaTimeout")]
		public const int WaitDscParaTimeout = 4098;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_dscStatusTimeout")]
		public const int WaitDscStatusTimeout = 4097;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_get_aar_AckTimeout")]
		public const int WaitGetAarAckTimeout = 4118;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_get_update_fw_infor_AckTimeout")]
		public const int WaitGetUpdateFwInforAckTimeout = 4125;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_get_video_enc_attr_AckTimeout")]
		public const int WaitGetVideoEncAttrAckTimeout = 4121;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_getprivateprofileTimeout")]
		public const int WaitGetprivateprofileTimeout = 4115;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_gpsRsltTimeout")]
		public const int WaitGpsRsltTimeout = 4130;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_liveStreamTimeout")]
		public const int WaitLiveStreamTimeout = 4108;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_notifyAckTimeout")]
		public const int WaitNotifyAckTimeout = 4110;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_notifyDiskFailAckTimeout")]
		public const int WaitNotifyDiskFailAckTimeout = 4113;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_notifyDiskFullAckTimeout")]
		public const int WaitNotifyDiskFullAckTimeout = 4112;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_notifyGpsAckTimeout")]
		public const int WaitNotifyGpsAckTimeout = 4111;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_queryRsltTimeout")]
		public const int WaitQueryRsltTimeout = 4128;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_recordReadyTimeout")]
		public const int WaitRecordReadyTimeout = 4104;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_recordStartTimeout")]
		public const int WaitRecordStartTimeout = 4105;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_recordStopTimeout")]
		public const int WaitRecordStopTimeout = 4106;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_regen_AckTimeout")]
		public const int WaitRegenAckTimeout = 4114;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_sessionAckTimeout")]
		public const int WaitSessionAckTimeout = 4096;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_setDscParaTimeout")]
		public const int WaitSetDscParaTimeout = 4101;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_setLensTimeout")]
		public const int WaitSetLensTimeout = 4109;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_setNFCAARTimeout")]
		public const int WaitSetNFCAARTimeout = 4117;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_set_aar_AckTimeout")]
		public const int WaitSetAarAckTimeout = 4119;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_set_delete_file_AckTimeout")]
		public const int WaitSetDeleteFileAckTimeout = 4126;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_set_format_sd_AckTimeout")]
		public const int WaitSetFormatSdAckTimeout = 4123;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_set_regen_thm_scn_file_AckTimeout")]
		public const int WaitSetRegenThmScnFileAckTimeout = 4127;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_set_resetwifi_AckTimeout")]
		public const int WaitSetResetwifiAckTimeout = 4124;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_set_video_enc_attr_AckTimeout")]
		public const int WaitSetVideoEncAttrAckTimeout = 4122;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_setprivateprofileTimeout")]
		public const int WaitSetprivateprofileTimeout = 4116;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_startSessionTimeout")]
		public const int WaitStartSessionTimeout = 4120;

		/// <summary>Field value as defined in Metadata.xml</summary> 
		[Register ("wait_touchFocusTimeout")]
		public const int WaitTouchFocusTimeout = 4107;
	}
}
