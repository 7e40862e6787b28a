/*
 * Bridges the Java WifiComm camera-link class to .NET through JNI. It copies the Java class's
 * integer state and command codes as C# constants. It exposes three Java object fields as
 * properties that read and write the Java instance behind Handle, each through a JNI field ID
 * looked up on first access and then cached. It also declares the static slots that hold a method
 * ID and a delegate for each bound Java method. None of these caches needs an explicit setup call:
 * each field ID slot starts at IntPtr.Zero and is filled the first time its property is used.
 */
using System;

using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']"
	[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComm", DoNotGenerateAcw=true)]
	public partial class WifiComm : global::Java.Lang.Thread, global::Com.Allavia.SDK.Aofcameralib.IAllaviaCameraInterface {

		/// <summary>
		/// Register ties each C# constant to the Java static field of that name. Because these are
		/// const, the numbers are copied into calling assemblies when those assemblies are built. A
		/// change to a value on the Java side therefore reaches C# callers only after both this
		/// binding and the callers are rebuilt.
		/// </summary>
		[Register ("tcp_connected")]
		public const int TcpConnected = (int) 1;
		/// <summary>
		/// TcpDisconnected and TcpIdle both equal 0, and TcpConnected equals TcpWaitSessionAck at
		/// 1. A raw TCP state number cannot tell those pairs apart by value alone, so a switch over
		/// these constants cannot have separate cases for both members of a pair.
		/// </summary>
		[Register ("tcp_disconnected")]
		public const int TcpDisconnected = (int) 0;
		[Register ("tcp_idle")]
		public const int TcpIdle = (int) 0;
		/// <summary>
		/// The tcp_wait codes cover every value from 1 through 24 exactly once. They are listed
		/// here by Java name rather than by value, so TcpWaitSessionAck (1) appears far below
		/// TcpWaitAckSuccess (10).
		/// </summary>
		[Register ("tcp_wait_AckResponse")]
		public const int TcpWaitAckResponse = (int) 4;
		[Register ("tcp_wait_ackSuccess")]
		public const int TcpWaitAckSuccess = (int) 10;
		[Register ("tcp_wait_cap_ack")]
		public const int TcpWaitCapAck = (int) 7;
		[Register ("tcp_wait_datetime")]
		public const int TcpWaitDatetime = (int) 5;
		[Register ("tcp_wait_dscKey")]
		public const int TcpWaitDscKey = (int) 9;
		[Register ("tcp_wait_dscPara")]
		public const int TcpWaitDscPara = (int) 3;
		[Register ("tcp_wait_dscStatus")]
		public const int TcpWaitDscStatus = (int) 2;
		[Register ("tcp_wait_get_aar_ack")]
		public const int TcpWaitGetAarAck = (int) 17;
		[Register ("tcp_wait_get_update_fw_infor")]
		public const int TcpWaitGetUpdateFwInfor = (int) 24;
		[Register ("tcp_wait_get_video_enc_attr_ack")]
		public const int TcpWaitGetVideoEncAttrAck = (int) 22;
		[Register ("tcp_wait_getprivateprofile_ack")]
		public const int TcpWaitGetprivateprofileAck = (int) 19;
		[Register ("tcp_wait_liveStream")]
		public const int TcpWaitLiveStream = (int) 13;
		[Register ("tcp_wait_livemode")]
		public const int TcpWaitLivemode = (int) 6;
		[Register ("tcp_wait_notifyAck")]
		public const int TcpWaitNotifyAck = (int) 15;
		[Register ("tcp_wait_rec_ack")]
		public const int TcpWaitRecAck = (int) 11;
		[Register ("tcp_wait_regen_ack")]
		public const int TcpWaitRegenAck = (int) 16;
		[Register ("tcp_wait_sessionAck")]
		public const int TcpWaitSessionAck = (int) 1;
		[Register ("tcp_wait_setDspPara")]
		public const int TcpWaitSetDspPara = (int) 8;
		[Register ("tcp_wait_setLens")]
		public const int TcpWaitSetLens = (int) 14;
		[Register ("tcp_wait_set_aar_ack")]
		public const int TcpWaitSetAarAck = (int) 18;
		[Register ("tcp_wait_set_video_enc_attr_ack")]
		public const int TcpWaitSetVideoEncAttrAck = (int) 23;
		[Register ("tcp_wait_setprivateprofile_ack")]
		public const int TcpWaitSetprivateprofileAck = (int) 20;
		[Register ("tcp_wait_startSession")]
		public const int TcpWaitStartSession = (int) 21;
		[Register ("tcp_wait_touchFocus")]
		public const int TcpWaitTouchFocus = (int) 12;
		/// <summary>
		/// The wifi_cur codes run from 500 to 538 and do not overlap the tcp or wifi_status
		/// numbers. Within that range only 524 and 531 have no name here, so a received 531, for
		/// example, matches none of these constants.
		/// </summary>
		[Register ("wifi_cur_get_dsc_para")]
		public const int WifiCurGetDscPara = (int) 503;
		[Register ("wifi_cur_get_dsc_status")]
		public const int WifiCurGetDscStatus = (int) 502;
		/// <summary>
		/// WifiCurGetIsCaptureReady (528) and WifiCurIsCaptureReady (525) are different codes
		/// despite their similar names. Choose between them by value.
		/// </summary>
		[Register ("wifi_cur_get_is_capture_ready")]
		public const int WifiCurGetIsCaptureReady = (int) 528;
		[Register ("wifi_cur_get_is_record_ready")]
		public const int WifiCurGetIsRecordReady = (int) 512;
		[Register ("wifi_cur_get_thumbnail")]
		public const int WifiCurGetThumbnail = (int) 517;
		[Register ("wifi_cur_is_capture_ready")]
		public const int WifiCurIsCaptureReady = (int) 525;
		[Register ("wifi_cur_send_date_time")]
		public const int WifiCurSendDateTime = (int) 505;
		[Register ("wifi_cur_send_notify_msg")]
		public const int WifiCurSendNotifyMsg = (int) 520;
		[Register ("wifi_cur_set_delete_file")]
		public const int WifiCurSetDeleteFile = (int) 513;
		[Register ("wifi_cur_set_download_mode")]
		public const int WifiCurSetDownloadMode = (int) 509;
		[Register ("wifi_cur_set_dsc_cap_op_mode")]
		public const int WifiCurSetDscCapOpMode = (int) 523;
		[Register ("wifi_cur_set_dsc_para")]
		public const int WifiCurSetDscPara = (int) 504;
		[Register ("wifi_cur_set_dsc_pb_mode")]
		public const int WifiCurSetDscPbMode = (int) 507;
		[Register ("wifi_cur_set_format_sd")]
		public const int WifiCurSetFormatSd = (int) 521;
		[Register ("wifi_cur_set_lens_park")]
		public const int WifiCurSetLensPark = (int) 519;
		[Register ("wifi_cur_set_lens_standby")]
		public const int WifiCurSetLensStandby = (int) 518;
		/// <summary>
		/// The lens movement codes form a contiguous block, tele 534 through stop 538. Standby
		/// (518) and park (519) sit lower in the range.
		/// </summary>
		[Register ("wifi_cur_set_lens_stop")]
		public const int WifiCurSetLensStop = (int) 538;
		[Register ("wifi_cur_set_lens_tele")]
		public const int WifiCurSetLensTele = (int) 534;
		[Register ("wifi_cur_set_lens_tele_cont")]
		public const int WifiCurSetLensTeleCont = (int) 536;
		[Register ("wifi_cur_set_lens_wide")]
		public const int WifiCurSetLensWide = (int) 535;
		[Register ("wifi_cur_set_lens_wide_cont")]
		public const int WifiCurSetLensWideCont = (int) 537;
		[Register ("wifi_cur_set_live_mode")]
		public const int WifiCurSetLiveMode = (int) 506;
		[Register ("wifi_cur_set_pb_mobile_mode")]
		public const int WifiCurSetPbMobileMode = (int) 514;
		[Register ("wifi_cur_set_regen_thm_scn_files")]
		public const int WifiCurSetRegenThmScnFiles = (int) 533;
		[Register ("wifi_cur_set_reset_wifi")]
		public const int WifiCurSetResetWifi = (int) 522;
		[Register ("wifi_cur_set_start_capture")]
		public const int WifiCurSetStartCapture = (int) 526;
		[Register ("wifi_cur_set_start_download_file")]
		public const int WifiCurSetStartDownloadFile = (int) 510;
		[Register ("wifi_cur_set_start_live_stream")]
		public const int WifiCurSetStartLiveStream = (int) 516;
		[Register ("wifi_cur_set_start_pb_dsc")]
		public const int WifiCurSetStartPbDsc = (int) 508;
		[Register ("wifi_cur_set_start_record")]
		public const int WifiCurSetStartRecord = (int) 529;
		/// <summary>
		/// Session start (500) and stop (501) open the range. WifiCurStopSessionFinish (532) is a
		/// separate code, so a handler for 501 does not also match 532.
		/// </summary>
		[Register ("wifi_cur_set_start_session")]
		public const int WifiCurSetStartSession = (int) 500;
		[Register ("wifi_cur_set_stop_capture")]
		public const int WifiCurSetStopCapture = (int) 527;
		[Register ("wifi_cur_set_stop_download_file")]
		public const int WifiCurSetStopDownloadFile = (int) 511;
		[Register ("wifi_cur_set_stop_record")]
		public const int WifiCurSetStopRecord = (int) 530;
		[Register ("wifi_cur_set_stop_session")]
		public const int WifiCurSetStopSession = (int) 501;
		[Register ("wifi_cur_set_touch_focus")]
		public const int WifiCurSetTouchFocus = (int) 515;
		[Register ("wifi_cur_stop_session_finish")]
		public const int WifiCurStopSessionFinish = (int) 532;
		/// <summary>
		/// The wifi_status values 0 to 3 reuse numbers that the tcp codes also use, for example 2
		/// is both WifiStatusTCPConnected and TcpWaitDscStatus. A status number has to be read
		/// against the constant set it came from.
		/// </summary>
		[Register ("wifi_status_DSC_connected")]
		public const int WifiStatusDSCConnected = (int) 3;
		[Register ("wifi_status_TCP_connected")]
		public const int WifiStatusTCPConnected = (int) 2;
		[Register ("wifi_status_UDP_connected")]
		public const int WifiStatusUDPConnected = (int) 1;
		[Register ("wifi_status_idle")]
		public const int WifiStatusIdle = (int) 0;

		/// <summary>
		/// Cached JNI field ID for the Java WifiThreadHandler field, where IntPtr.Zero means not
		/// yet looked up. It is static because a field ID belongs to the Java class rather than to
		/// one object, so a single lookup serves every WifiComm instance.
		/// </summary>
		static IntPtr WifiThreadHandler_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/field[@name='WifiThreadHandler']"
		[Register ("WifiThreadHandler")]
		public global::Android.OS.Handler WifiThreadHandler {
			get {
				// If two threads reach this check at once, both call GetFieldID and store the same
				// ID. The result therefore does not depend on which write lands last.
				if (WifiThreadHandler_jfieldId == IntPtr.Zero)
					WifiThreadHandler_jfieldId = JNIEnv.GetFieldID (class_ref, "WifiThreadHandler", "Landroid/os/Handler;");
				// GetObjectField returns a new local reference. TransferLocalRef hands that
				// reference to GetObject, which takes over releasing it, so the getter needs no
				// DeleteLocalRef, unlike the setter.
				IntPtr __ret = JNIEnv.GetObjectField (Handle, WifiThreadHandler_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.OS.Handler> (__ret, JniHandleOwnership.TransferLocalRef);
			} set {
				if (WifiThreadHandler_jfieldId == IntPtr.Zero)
					WifiThreadHandler_jfieldId = JNIEnv.GetFieldID (class_ref, "WifiThreadHandler", "Landroid/os/Handler;");
				// ToLocalJniHandle creates a fresh local reference for the managed value. Once
				// SetField stores it, the Java field holds its own reference to the object.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, WifiThreadHandler_jfieldId, native_value);
				// Deleting the local reference right after SetField keeps each assignment from
				// leaving an entry in the calling thread's JNI local reference table, which would
				// otherwise persist until the native frame returns.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Field ID cache for mAllaviaCameraController. Each property needs its own slot because
		/// JNI resolves a field by both its name and its type descriptor.
		/// </summary>
		static IntPtr mAllaviaCameraController_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/field[@name='mAllaviaCameraController']"
		[Register ("mAllaviaCameraController")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController MAllaviaCameraController {
			get {
				// The descriptor string must match the Java field's declared type exactly. A
				// renamed or retyped Java field makes GetFieldID fail at this first access, at run
				// time, rather than at build time.
				if (mAllaviaCameraController_jfieldId == IntPtr.Zero)
					mAllaviaCameraController_jfieldId = JNIEnv.GetFieldID (class_ref, "mAllaviaCameraController", "Lcom/allavia/SDK/aofcameralib/AllaviaCameraController;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mAllaviaCameraController_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController> (__ret, JniHandleOwnership.TransferLocalRef);
			} set {
				if (mAllaviaCameraController_jfieldId == IntPtr.Zero)
					mAllaviaCameraController_jfieldId = JNIEnv.GetFieldID (class_ref, "mAllaviaCameraController", "Lcom/allavia/SDK/aofcameralib/AllaviaCameraController;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mAllaviaCameraController_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Field ID cache for targetDevice, which holds an AllaviaCamera, the same type as the
		/// first parameter of the constructor whose method ID is cached below.
		/// </summary>
		static IntPtr targetDevice_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/field[@name='targetDevice']"
		[Register ("targetDevice")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera TargetDevice {
			get {
				if (targetDevice_jfieldId == IntPtr.Zero)
					targetDevice_jfieldId = JNIEnv.GetFieldID (class_ref, "targetDevice", "Lcom/allavia/SDK/aofcameralib/AllaviaCamera;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, targetDevice_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (__ret, JniHandleOwnership.TransferLocalRef);
			} set {
				if (targetDevice_jfieldId == IntPtr.Zero)
					targetDevice_jfieldId = JNIEnv.GetFieldID (class_ref, "targetDevice", "Lcom/allavia/SDK/aofcameralib/AllaviaCamera;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, targetDevice_jfieldId, native_value);
				// The local handle is released only after SetField has run, because until then it
				// is the reference that passes the object to JNI.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Field ID slots for three more Java fields, wifiCtl, wifiTCP_connected and wifi_status,
		/// each starting at IntPtr.Zero. An accessor for any of them needs that field's exact name
		/// and descriptor in its GetFieldID call, as in the properties above.
		/// </summary>
		static IntPtr wifiCtl_jfieldId;
		static IntPtr wifiTCP_connected_jfieldId;
		static IntPtr wifi_status_jfieldId;

		/// <summary>
		/// Class-wide handle for the Java class, shared by every instance and IntPtr.Zero until
		/// assigned.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// Method ID of the Java constructor that takes an AllaviaCamera and a Handler, cached
		/// after its first lookup.
		/// </summary>
		static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaCamera_Landroid_os_Handler_;

		/// <summary>
		/// Each bound Java method gets a pair of statics: a cb_ delegate and an id_ method ID. Like
		/// the field IDs, a method ID is class-wide, so caching it once serves every instance. A
		/// delegate passed to native code must stay reachable from managed code or the garbage
		/// collector may reclaim it, and a static field keeps it alive.
		/// </summary>
		static Delegate cb_GetAppProtocolVersion;
		static IntPtr id_GetAppProtocolVersion;

		static Delegate cb_GetDSCProtocolVersion;
		static IntPtr id_GetDSCProtocolVersion;

		static Delegate cb_IsDscPhoneConnected;
		static IntPtr id_IsDscPhoneConnected;

		static Delegate cb_IsTCP_Idle;
		static IntPtr id_IsTCP_Idle;

		static Delegate cb_ARI_StartUpCmd;
		static IntPtr id_ARI_StartUpCmd;

		static Delegate cb_Copy_dsc_para_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_;
		static IntPtr id_Copy_dsc_para_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_;

		static Delegate cb_Copy_dsc_para_At_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I;
		static IntPtr id_Copy_dsc_para_At_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I;

		static Delegate cb_Copy_dsc_status_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_;
		static IntPtr id_Copy_dsc_status_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_;

		static Delegate cb_EnterLiveView;
		static IntPtr id_EnterLiveView;

		/// <summary>
		/// EnterPlayback has two Java overloads, and each has its own pair of slots. JNI resolves a
		/// method ID by name and parameter signature, so the ID cached for one overload cannot be
		/// used to call the other.
		/// </summary>
		static Delegate cb_EnterPlayback_I;
		static IntPtr id_EnterPlayback_I;

		static Delegate cb_EnterPlayback_II;
		static IntPtr id_EnterPlayback_II;

		static Delegate cb_GetDSC_HttpKey;
		static IntPtr id_GetDSC_HttpKey;

		static Delegate cb_GetDefaultAPPName;
		static IntPtr id_GetDefaultAPPName;

		static Delegate cb_GetDscPara_I;
		static IntPtr id_GetDscPara_I;

		static Delegate cb_GetDscStatus;
		static IntPtr id_GetDscStatus;

		static Delegate cb_GetNFC_AAR;
		static IntPtr id_GetNFC_AAR;

		static Delegate cb_GetPrivateProfile;
		static IntPtr id_GetPrivateProfile;

		static Delegate cb_GetVideo_ENC_Attr;
		static IntPtr id_GetVideo_ENC_Attr;

		static Delegate cb_Get_Update_FW_Infor;
		static IntPtr id_Get_Update_FW_Infor;

		static Delegate cb_ReStartSession;
		static IntPtr id_ReStartSession;

		static Delegate cb_SendAck2DSC_DscStatus;
		static IntPtr id_SendAck2DSC_DscStatus;

		static Delegate cb_SendAck2DSC_ParaChange;
		static IntPtr id_SendAck2DSC_ParaChange;

		static Delegate cb_SendAck2DSC_SystemMsg;
		static IntPtr id_SendAck2DSC_SystemMsg;

		static Delegate cb_SendAppNotify2DSC_I;
		static IntPtr id_SendAppNotify2DSC_I;

		static Delegate cb_SendDateTime;
		static IntPtr id_SendDateTime;

		static Delegate cb_SendHeartBeat;
		static IntPtr id_SendHeartBeat;

		/// <summary>
		/// SendMessageToHandler likewise has two overloads, one of which also carries a
		/// java.lang.Object, and each keeps separate slots.
		/// </summary>
		static Delegate cb_SendMessageToHandler_I;
		static IntPtr id_SendMessageToHandler_I;

		static Delegate cb_SendMessageToHandler_ILjava_lang_Object_;
		static IntPtr id_SendMessageToHandler_ILjava_lang_Object_;

		static Delegate cb_SendMobileDeviceName;
		static IntPtr id_SendMobileDeviceName;

		static Delegate cb_SetDSC_CAP_OPERAT_MODE_I;
		static IntPtr id_SetDSC_CAP_OPERAT_MODE_I;

		static Delegate cb_SetDefaultAPPName_Ljava_lang_String_;
		static IntPtr id_SetDefaultAPPName_Ljava_lang_String_;

		/// <summary>
		/// The two SetDeleteFle overloads differ in taking one int or an int array. Their IDs are
		/// cached separately.
		/// </summary>
		static Delegate cb_SetDeleteFle_I;
		static IntPtr id_SetDeleteFle_I;

		static Delegate cb_SetDeleteFle_arrayI;
		static IntPtr id_SetDeleteFle_arrayI;

		static Delegate cb_SetDownloadMode;
		static IntPtr id_SetDownloadMode;

		/// <summary>
		/// SetDscPara and SetDscPara_Zoom are distinct Java methods with different parameter lists,
		/// so each has its own ID slot.
		/// </summary>
		static Delegate cb_SetDscPara_IJ;
		static IntPtr id_SetDscPara_IJ;

		static Delegate cb_SetDscPara_Zoom_IIIIIIII;
		static IntPtr id_SetDscPara_Zoom_IIIIIIII;

		static Delegate cb_SetFormatSD;
		static IntPtr id_SetFormatSD;

		static Delegate cb_SetGPS2DSC_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_;
		static IntPtr id_SetGPS2DSC_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_;

		static Delegate cb_SetLens_I;
		static IntPtr id_SetLens_I;

		static Delegate cb_SetLiveModeCapture;
		static IntPtr id_SetLiveModeCapture;

		static Delegate cb_SetLiveModeLoopRecord;
		static IntPtr id_SetLiveModeLoopRecord;

		static Delegate cb_SetLiveModeRecord;
		static IntPtr id_SetLiveModeRecord;

		static Delegate cb_SetNFC_AAR_Ljava_lang_String_;
		static IntPtr id_SetNFC_AAR_Ljava_lang_String_;

		static Delegate cb_SetPbDscMode;
		static IntPtr id_SetPbDscMode;

		static Delegate cb_SetPbDscModeMovie;
		static IntPtr id_SetPbDscModeMovie;

		static Delegate cb_SetPbDscModeStill;
		static IntPtr id_SetPbDscModeStill;

		static Delegate cb_SetPbMobileMode;
		static IntPtr id_SetPbMobileMode;

		/// <summary>
		/// SetPrivateProfile has four overloads, each with its own slot pair. SetPrivateProfileWifi
		/// is a separate method that follows them.
		/// </summary>
		static Delegate cb_SetPrivateProfile_arrayB;
		static IntPtr id_SetPrivateProfile_arrayB;

		static Delegate cb_SetPrivateProfile_arrayBarrayB;
		static IntPtr id_SetPrivateProfile_arrayBarrayB;

		static Delegate cb_SetPrivateProfile_arrayBI;
		static IntPtr id_SetPrivateProfile_arrayBI;

		static Delegate cb_SetPrivateProfile_I;
		static IntPtr id_SetPrivateProfile_I;

		static Delegate cb_SetPrivateProfileWifi_I;
		static IntPtr id_SetPrivateProfileWifi_I;

		/// <summary>
		/// SetRegenThmScnFle has two overloads, one taking two ints and one taking an int array
		/// plus an int. They need separate IDs.
		/// </summary>
		static Delegate cb_SetRegenThmScnFle_II;
		static IntPtr id_SetRegenThmScnFle_II;

		static Delegate cb_SetRegenThmScnFle_arrayII;
		static IntPtr id_SetRegenThmScnFle_arrayII;

		static Delegate cb_SetResetWifi;
		static IntPtr id_SetResetWifi;

		static Delegate cb_SetStartCapture;
		static IntPtr id_SetStartCapture;

		static Delegate cb_SetStartRecord;
		static IntPtr id_SetStartRecord;

		static Delegate cb_SetStartSession;
		static IntPtr id_SetStartSession;

		static Delegate cb_SetStopCapture;
		static IntPtr id_SetStopCapture;

		static Delegate cb_SetStopDscProcedure;
		static IntPtr id_SetStopDscProcedure;

		static Delegate cb_SetStopRecord;
		static IntPtr id_SetStopRecord;

		static Delegate cb_SetStopSession;
		static IntPtr id_SetStopSession;

		static Delegate cb_SetTouchFocus_II;
		static IntPtr id_SetTouchFocus_II;

		static Delegate cb_SetVideo_ENC_Attr_I;
		static IntPtr id_SetVideo_ENC_Attr_I;

		static Delegate cb_Set_FW_Upload_Finish;
		static IntPtr id_Set_FW_Upload_Finish;

		/// <summary>
		/// Set_Live_Stream exists both with no parameters and with three. Using the wrong cached ID
		/// for a call would pass the wrong argument list.
		/// </summary>
		static Delegate cb_Set_Live_Stream;
		static IntPtr id_Set_Live_Stream;

		static Delegate cb_Set_Live_Stream_IJI;
		static IntPtr id_Set_Live_Stream_IJI;

		static Delegate cb_Set_Start_Update_FW;
		static IntPtr id_Set_Start_Update_FW;

		static Delegate cb_SocketCheckStatus_I;
		static IntPtr id_SocketCheckStatus_I;

		static Delegate cb_WatchDogCounter;
		static IntPtr id_WatchDogCounter;

		static Delegate cb_WatchDogReset;
		static IntPtr id_WatchDogReset;

		static Delegate cb_WatchDogValue;
		static IntPtr id_WatchDogValue;

		static Delegate cb_WifiCommStop;
		static IntPtr id_WifiCommStop;

		/// <summary>
		/// The WifiMsgHandler slots cover registering a Handler and three separate ways of removing
		/// one: all, by index, and by object. Each is a separate Java method with its own ID.
		/// </summary>
		static Delegate cb_WifiMsgHandler_Register_Landroid_os_Handler_;
		static IntPtr id_WifiMsgHandler_Register_Landroid_os_Handler_;

		static Delegate cb_WifiMsgHandler_RemoveAll;
		static IntPtr id_WifiMsgHandler_RemoveAll;

		static Delegate cb_WifiMsgHandler_RemoveIndex_I;
		static IntPtr id_WifiMsgHandler_RemoveIndex_I;

		static Delegate cb_WifiMsgHandler_RemoveObj_Landroid_os_Handler_;
		static IntPtr id_WifiMsgHandler_RemoveObj_Landroid_os_Handler_;

		static Delegate cb_WifiReset;
		static IntPtr id_WifiReset;

		/// <summary>
		/// The conversion helpers between bytes and int, float or string follow the same
		/// one-pair-per-method scheme. byte2float and byte2int take a byte array plus an int.
		/// </summary>
		static Delegate cb_byte2float_arrayBI;
		static IntPtr id_byte2float_arrayBI;

		static Delegate cb_byte2int_arrayBI;
		static IntPtr id_byte2int_arrayBI;

		static Delegate cb_byte2string_arrayB;
		static IntPtr id_byte2string_arrayB;

		static Delegate cb_float2byte_F;
		static IntPtr id_float2byte_F;

		static Delegate cb_int2byte_I;
		static IntPtr id_int2byte_I;

		/// <summary>
		/// The on… slots below bind Java methods that receive camera objects or codes. They follow
		/// the same cached-ID and kept-alive-delegate scheme.
		/// </summary>
		static Delegate cb_onCameraDiscovered_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_;
		static IntPtr id_onCameraDiscovered_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_;

		static Delegate cb_onCameraParamChange_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I;
		static IntPtr id_onCameraParamChange_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I;

		static Delegate cb_onCameraStatusChange_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_I;
		static IntPtr id_onCameraStatusChange_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_I;

		static Delegate cb_onCameraSystemMessage_I;
		static IntPtr id_onCameraSystemMessage_I;

		static Delegate cb_onResponseFromCamera_IILjava_lang_Object_;
		static IntPtr id_onResponseFromCamera_IILjava_lang_Object_;

		/// <summary>
		/// The rx_CMD_ID slots bind one Java method per command name, and almost all of them take
		/// an int and a java.lang.Object.
		/// </summary>
		static Delegate cb_rx_CMD_ID_CAPTURE_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_CAPTURE_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_DEL_FILE_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_DEL_FILE_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_GET_DSC_KEY_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_GET_DSC_KEY_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_GET_DSC_PARM_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_GET_DSC_PARM_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_GET_DSC_STATUS_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_GET_DSC_STATUS_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_GET_MOBILE_DEV_NAME_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_GET_MOBILE_DEV_NAME_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_GET_MOBILE_HEARTBEAT_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_GET_MOBILE_HEARTBEAT_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_GET_NFC_AAR_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_GET_NFC_AAR_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_GET_PRIVATE_PROFILE_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_GET_PRIVATE_PROFILE_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_GET_UPDATE_FW_INFOR_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_GET_UPDATE_FW_INFOR_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_GET_VIDEO_ENC_ATTR_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_GET_VIDEO_ENC_ATTR_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_LIVE_STREAM_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_LIVE_STREAM_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_MOVIE_RECORD_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_MOVIE_RECORD_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_NOTIFY_APP_SYSTEM_MSG_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_NOTIFY_APP_SYSTEM_MSG_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_NOTIFY_DSC_PARA_CHANGE_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_NOTIFY_DSC_PARA_CHANGE_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_NOTIFY_DSC_STATUS_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_NOTIFY_DSC_STATUS_ILjava_lang_Object_;

		/// <summary>
		/// rx_CMD_ID_NOTIFY_DSC_SYSTEM_MSG has two overloads, one taking two ints and one taking an
		/// int and an Object. Each keeps its own pair of slots.
		/// </summary>
		static Delegate cb_rx_CMD_ID_NOTIFY_DSC_SYSTEM_MSG_II;
		static IntPtr id_rx_CMD_ID_NOTIFY_DSC_SYSTEM_MSG_II;

		static Delegate cb_rx_CMD_ID_NOTIFY_DSC_SYSTEM_MSG_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_NOTIFY_DSC_SYSTEM_MSG_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_REGEN_THM_SCN_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_REGEN_THM_SCN_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_RESET_WIFI_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_RESET_WIFI_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_SEND_APP_STATUS_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_SEND_APP_STATUS_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_SEND_DATE_TIME_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_SEND_DATE_TIME_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_SET_DSC_PARM_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_SET_DSC_PARM_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_SET_FORMAT_SD_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_SET_FORMAT_SD_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_SET_LENS_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_SET_LENS_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_SET_NFC_AAR_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_SET_NFC_AAR_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_SET_PRIVATE_PROFILE_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_SET_PRIVATE_PROFILE_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_SET_VIDEO_ENC_ATTR_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_SET_VIDEO_ENC_ATTR_ILjava_lang_Object_;

		static Delegate cb_rx_CMD_ID_TOUCH_FOCUS_ILjava_lang_Object_;
		static IntPtr id_rx_CMD_ID_TOUCH_FOCUS_ILjava_lang_Object_;

		/// <summary>
		/// string2byte is the last pair and the reverse direction of byte2string. Like every slot
		/// here, its ID starts at IntPtr.Zero.
		/// </summary>
		static Delegate cb_string2byte_Ljava_lang_String_;
		static IntPtr id_string2byte_Ljava_lang_String_;
	}
}
