/*
 * Mirrors the constant fields of a Java class in the com.allavia.SDK.constant_id package as C#
 * constants, so managed code uses the same numbers as the Java side for commands,
 * acknowledgements, status and setting ids, setting values and capability masks. Each constant
 * carries the Java field name it matches; as compile-time constants they are copied into callers
 * and reading one never calls into Java. The members after them are the binding plumbing: a class
 * reference looked up once and then cached, the threshold overrides the Java.Lang.Object base
 * reads, and two constructors, one wrapping an existing Java object and one creating a new one
 * through JNI.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Constant_id {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.constant_id']/class[@name='AllaviaConstantsCmd']"
	[global::Android.Runtime.Register ("com/allavia/SDK/constant_id/AllaviaConstantsCmd", DoNotGenerateAcw=true)]
	public class AllaviaConstantsCmd : global::Java.Lang.Object {


		
		/// <summary>
		/// Acknowledgement codes are all negative ints and, except AckMax, lie within about 25,000
		/// of int.MinValue, in short runs of consecutive numbers. AckResponse, AckSuccess, AckBusy,
		/// AckFail, AckAction and AckNotSuport form one run, -2147479551 up to -2147479546, so
		/// AckAction is AckResponse + 4. They are compared by equality; a test such as code &lt; 0
		/// cannot tell them apart from Failure (-1) or a socket error.
		/// </summary>
		[Register ("ACK_ACTION")]
		public const int AckAction = -2147479547;

		
		/// <summary>
		/// AckDiskProtect to AckFlashNotReady form a second run of six consecutive values,
		/// -2147459071 to -2147459066, in the order disk protect, disk full, NAND full, max folder,
		/// battery end level, flash not ready, so AckBatteryEndLevel is the fifth at -2147459067.
		/// </summary>
		[Register ("ACK_BATTERY_END_LEVEL")]
		public const int AckBatteryEndLevel = -2147459067;

		
		[Register ("ACK_BUSY")]
		public const int AckBusy = -2147479549;

		
		/// <summary>
		/// Capture acknowledgements run up by one per step from AckCapReady (-2147471359) through
		/// busy, disk full, lens error and final to AckCapFail (-2147471354). The alphabetical
		/// listing hides that order: AckCapFinal is one below AckCapFail.
		/// </summary>
		[Register ("ACK_CAP_BUSY")]
		public const int AckCapBusy = -2147471358;

		
		[Register ("ACK_CAP_DISKFULL")]
		public const int AckCapDiskfull = -2147471357;

		
		[Register ("ACK_CAP_FAIL")]
		public const int AckCapFail = -2147471354;

		
		[Register ("ACK_CAP_FINAL")]
		public const int AckCapFinal = -2147471355;

		
		[Register ("ACK_CAP_LENS_ERROR")]
		public const int AckCapLensError = -2147471356;

		
		[Register ("ACK_CAP_READY")]
		public const int AckCapReady = -2147471359;

		
		[Register ("ACK_DISK_FULL")]
		public const int AckDiskFull = -2147459070;

		
		[Register ("ACK_DISK_PROTECT")]
		public const int AckDiskProtect = -2147459071;

		
		[Register ("ACK_FAIL")]
		public const int AckFail = -2147479548;

		
		[Register ("ACK_FLASH_NOT_READY")]
		public const int AckFlashNotReady = -2147459066;

		
		/// <summary>
		/// Lens acknowledgements are a run of seven, from AckLensOk at -2147463167 to AckLensError
		/// at -2147463161; AckLensParking is AckLensOk + 3 and AckLensReinstall is AckLensError -
		/// 1.
		/// </summary>
		[Register ("ACK_LENS_BUSY")]
		public const int AckLensBusy = -2147463166;

		
		[Register ("ACK_LENS_ERROR")]
		public const int AckLensError = -2147463161;

		
		[Register ("ACK_LENS_FAIL")]
		public const int AckLensFail = -2147463165;

		
		[Register ("ACK_LENS_OK")]
		public const int AckLensOk = -2147463167;

		
		[Register ("ACK_LENS_PARKING")]
		public const int AckLensParking = -2147463164;

		
		[Register ("ACK_LENS_REINSTALL")]
		public const int AckLensReinstall = -2147463162;

		
		[Register ("ACK_LENS_UNSUPPORT")]
		public const int AckLensUnsupport = -2147463163;

		
		/// <summary>
		/// At -1895825407, AckMax is greater than every other acknowledgement code here (the
		/// nearest, AckFlashNotReady, is -2147459066), so code &lt; AckMax holds for all of them,
		/// but it also holds for the Syn values and any int.MinValue-based flag, so that test alone
		/// does not identify an acknowledgement.
		/// </summary>
		[Register ("ACK_MAX")]
		public const int AckMax = -1895825407;

		
		[Register ("ACK_MAX_FOLDER")]
		public const int AckMaxFolder = -2147459068;

		
		[Register ("ACK_NAND_FULL")]
		public const int AckNandFull = -2147459069;

		
		[Register ("ACK_NOT_SUPORT")]
		public const int AckNotSuport = -2147479546;

		
		/// <summary>
		/// Recording acknowledgements repeat the capture run's order, ready, busy, disk full, lens
		/// error, final, fail, at -2147467263 to -2147467258; AckRecFail minus AckRecReady is 5, as
		/// AckCapFail minus AckCapReady is.
		/// </summary>
		[Register ("ACK_REC_BUSY")]
		public const int AckRecBusy = -2147467262;

		
		[Register ("ACK_REC_DISKFULL")]
		public const int AckRecDiskfull = -2147467261;

		
		[Register ("ACK_REC_FAIL")]
		public const int AckRecFail = -2147467258;

		
		[Register ("ACK_REC_FINAL")]
		public const int AckRecFinal = -2147467259;

		
		[Register ("ACK_REC_LENS_ERROR")]
		public const int AckRecLensError = -2147467260;

		
		[Register ("ACK_REC_READY")]
		public const int AckRecReady = -2147467263;

		
		[Register ("ACK_RESPONSE")]
		public const int AckResponse = -2147479551;

		
		/// <summary>
		/// Session acknowledgements are three consecutive values: ok -2147475455, fail -2147475454,
		/// refused -2147475453. SessionRefused further down is the small number -9, so it never
		/// equals AckSessionRefused.
		/// </summary>
		[Register ("ACK_SESSION_FAIL")]
		public const int AckSessionFail = -2147475454;

		
		[Register ("ACK_SESSION_OK")]
		public const int AckSessionOk = -2147475455;

		
		[Register ("ACK_SESSION_REFUSED")]
		public const int AckSessionRefused = -2147475453;

		
		[Register ("ACK_SUCCESS")]
		public const int AckSuccess = -2147479550;

		
		/// <summary>
		/// Animal capture uses 0 for off and 1 for on, while the night-view and OIS pairs further
		/// down use 1 for off and 2 for on, so a bare 1 means on here and off there.
		/// </summary>
		[Register ("ANIMAL_CAP_MODE_AUTO_SHOOTING_OFF")]
		public const int AnimalCapModeAutoShootingOff = 0;

		
		[Register ("ANIMAL_CAP_MODE_AUTO_SHOOTING_ON")]
		public const int AnimalCapModeAutoShootingOn = 1;

		
		/// <summary>
		/// ApertureTp1 and ApertureTp2 are 1 and 2; 0 has no name in this pair.
		/// </summary>
		[Register ("APERTURE_TP_1")]
		public const int ApertureTp1 = 1;

		
		[Register ("APERTURE_TP_2")]
		public const int ApertureTp2 = 2;

		
		/// <summary>
		/// AppKeepAlive is negative like the Syn values but not in their run, which sits at
		/// int.MinValue + 1 to + 3.
		/// </summary>
		[Register ("APP_KEEP_ALIVE")]
		public const int AppKeepAlive = -1879039997;

		
		/// <summary>
		/// Application status ids are 2 for mode, 3 for GPS and 4 for session; the camera status
		/// ids further down start at 5, so the two sets share no number.
		/// </summary>
		[Register ("APP_STATUS_ID_GPS")]
		public const int AppStatusIdGps = 3;

		
		[Register ("APP_STATUS_ID_MODE")]
		public const int AppStatusIdMode = 2;

		
		[Register ("APP_STATUS_ID_SESSION")]
		public const int AppStatusIdSession = 4;

		
		/// <summary>
		/// Battery states are 1 charging, 2 charge finished, 3 discharging; the next number, 4, is
		/// taken by PowerSupply further down.
		/// </summary>
		[Register ("BATTERY_CHARGE_FINISH")]
		public const int BatteryChargeFinish = 2;

		
		[Register ("BATTERY_CHARGING")]
		public const int BatteryCharging = 1;

		
		[Register ("BATTERY_DISCHARGE")]
		public const int BatteryDischarge = 3;

		
		[Register ("CAMERA_BUSY")]
		public const int CameraBusy = 3;

		
		/// <summary>
		/// Continuous-shot modes are single int bits, from CapModeLast3 = 1 (bit 0) to
		/// CapModeFirst3AeBracket = 16384 (bit 14), with CapModeContShotOff = 0 as the empty mask.
		/// Each can be tested with a mask: (mode &amp; CapModeFirst10) != 0 checks bit 6, value 64.
		/// Because off is 0, (mode &amp; CapModeContShotOff) is 0 for every mode and cannot detect
		/// it.
		/// </summary>
		[Register ("CAP_MODE_CONT_SHOT_OFF")]
		public const int CapModeContShotOff = 0;

		
		[Register ("CAP_MODE_FIRST_10")]
		public const int CapModeFirst10 = 64;

		
		[Register ("CAP_MODE_FIRST_3")]
		public const int CapModeFirst3 = 8;

		
		[Register ("CAP_MODE_FIRST_3_AE_BRACKET")]
		public const int CapModeFirst3AeBracket = 16384;

		
		[Register ("CAP_MODE_FIRST_3_HDR")]
		public const int CapModeFirst3Hdr = 1024;

		
		[Register ("CAP_MODE_FIRST_4")]
		public const int CapModeFirst4 = 16;

		
		[Register ("CAP_MODE_FIRST_4_PHOTO_SOLID")]
		public const int CapModeFirst4PhotoSolid = 4096;

		
		[Register ("CAP_MODE_FIRST_5")]
		public const int CapModeFirst5 = 32;

		
		[Register ("CAP_MODE_FIRST_6_MULTI_EXP")]
		public const int CapModeFirst6MultiExp = 8192;

		
		[Register ("CAP_MODE_FIRST_N_HDR_PRO")]
		public const int CapModeFirstNHdrPro = 2048;

		
		[Register ("CAP_MODE_HIGH_SPEED")]
		public const int CapModeHighSpeed = 256;

		
		[Register ("CAP_MODE_LAST_3")]
		public const int CapModeLast3 = 1;

		
		[Register ("CAP_MODE_LAST_4")]
		public const int CapModeLast4 = 2;

		
		[Register ("CAP_MODE_LAST_5")]
		public const int CapModeLast5 = 4;

		
		[Register ("CAP_MODE_NO_LIMIT")]
		public const int CapModeNoLimit = 128;

		
		/// <summary>
		/// CapModePeriod is int.MinValue, the sign bit alone: a mode holding it is negative, so
		/// mode &gt; 0 misses it, and mode &amp; CapModePeriod gives int.MinValue, not a positive
		/// number; only a != 0 test finds it.
		/// </summary>
		[Register ("CAP_MODE_PERIOD")]
		public const int CapModePeriod = -2147483648;

		
		/// <summary>
		/// Self-timer values 0, 1, 2 and 4 reuse the numbers of CapModeContShotOff, CapModeLast3,
		/// CapModeLast4 and CapModeLast5, and match SelfCapModeTimerOff, SelfCapModeTimer2s,
		/// SelfCapModeTimer10s and SelfCapModeSmile one for one, so a bare number only has meaning
		/// together with the setting it belongs to.
		/// </summary>
		[Register ("CAP_MODE_SELFTIMER_10S")]
		public const int CapModeSelftimer10s = 2;

		
		[Register ("CAP_MODE_SELFTIMER_2S")]
		public const int CapModeSelftimer2s = 1;

		
		[Register ("CAP_MODE_SELFTIMER_OFF")]
		public const int CapModeSelftimerOff = 0;

		
		[Register ("CAP_MODE_SELFTIMER_SMILE")]
		public const int CapModeSelftimerSmile = 4;

		
		[Register ("CAP_MODE_SUPER_HIGH_SPEED")]
		public const int CapModeSuperHighSpeed = 512;

		
		/// <summary>
		/// Color filters are long bit flags, one per bit from CfNormal = 1 (bit 0) to
		/// CfCreativejigsaw2 = 4294967296 (bit 32). They need long because the top two exceed int:
		/// CfCreativejigsaw1 is 2147483648, one past int.MaxValue, and an unchecked cast to int
		/// turns it into int.MinValue. A mask of CfBw | CfSepia is 2 + 4 = 6.
		/// </summary>
		[Register ("CF_10_POINT_DOWN")]
		public const long Cf10PointDown = 8192L;

		
		[Register ("CF_5_POINT_DOWN")]
		public const long Cf5PointDown = 4096L;

		
		[Register ("CF_BW")]
		public const long CfBw = 2L;

		
		[Register ("CF_COLDGREEN")]
		public const long CfColdgreen = 134217728L;

		
		[Register ("CF_CREATIVEJIGSAW1")]
		public const long CfCreativejigsaw1 = 2147483648L;

		
		[Register ("CF_CREATIVEJIGSAW2")]
		public const long CfCreativejigsaw2 = 4294967296L;

		
		[Register ("CF_CYANOTYPE")]
		public const long CfCyanotype = 16L;

		
		[Register ("CF_DRAMATIC_TONE")]
		public const long CfDramaticTone = 33554432L;

		
		[Register ("CF_FISH_EYE")]
		public const long CfFishEye = 65536L;

		
		[Register ("CF_FRAGMENT")]
		public const long CfFragment = 16777216L;

		
		[Register ("CF_JAPANESESTYLE")]
		public const long CfJapanesestyle = 536870912L;

		
		[Register ("CF_LOW_GREEN")]
		public const long CfLowGreen = 128L;

		
		[Register ("CF_MINIATURE")]
		public const long CfMiniature = 8388608L;

		
		[Register ("CF_NEGATIVECAMPING")]
		public const long CfNegativecamping = 1073741824L;

		
		[Register ("CF_NORMAL")]
		public const long CfNormal = 1L;

		
		[Register ("CF_PARTIAL_BLUE")]
		public const long CfPartialBlue = 1024L;

		
		[Register ("CF_PARTIAL_GREEN")]
		public const long CfPartialGreen = 2048L;

		
		[Register ("CF_PARTIAL_RED")]
		public const long CfPartialRed = 256L;

		
		[Register ("CF_PARTIAL_YELLOW")]
		public const long CfPartialYellow = 512L;

		
		[Register ("CF_PEPPER_SALT")]
		public const long CfPepperSalt = 67108864L;

		
		[Register ("CF_PIN_HOLE")]
		public const long CfPinHole = 32768L;

		
		[Register ("CF_POP_ART")]
		public const long CfPopArt = 16384L;

		
		[Register ("CF_PUNKSTYLE")]
		public const long CfPunkstyle = 524288L;

		
		[Register ("CF_REFLECTION")]
		public const long CfReflection = 4194304L;

		
		[Register ("CF_SEPIA")]
		public const long CfSepia = 4L;

		
		[Register ("CF_SKETCH")]
		public const long CfSketch = 131072L;

		
		[Register ("CF_SOFT_FOCUS")]
		public const long CfSoftFocus = 262144L;

		
		[Register ("CF_SPARKLE")]
		public const long CfSparkle = 1048576L;

		
		[Register ("CF_STRONG")]
		public const long CfStrong = 64L;

		
		[Register ("CF_VIVID")]
		public const long CfVivid = 8L;

		
		[Register ("CF_WARMING")]
		public const long CfWarming = 268435456L;

		
		[Register ("CF_WATER_COLOR")]
		public const long CfWaterColor = 2097152L;

		
		[Register ("CF_WEAK")]
		public const long CfWeak = 32L;

		
		/// <summary>
		/// Command ids fall in bands: 1001 to 1029 with every number used once, 2001 and 2002 for
		/// the mobile name and heartbeat, 3001 to 3004 for the notify-camera ids, 9998 and 9999 for
		/// the error response and CmdIdMax, and 10001 to 10005 for the set-mode commands. That last
		/// band is larger than CmdIdMax, so a range test id &lt;= CmdIdMax leaves those five out.
		/// </summary>
		[Register ("CMD_ID_CANCEL_DOWNLOAD_FILE")]
		public const int CmdIdCancelDownloadFile = 1012;

		
		[Register ("CMD_ID_CAPTURE")]
		public const int CmdIdCapture = 1007;

		
		[Register ("CMD_ID_DEL_FILE")]
		public const int CmdIdDelFile = 1013;

		
		[Register ("CMD_ID_DOWNLOAD_FILE")]
		public const int CmdIdDownloadFile = 1011;

		
		[Register ("CMD_ID_FORMAT_SD")]
		public const int CmdIdFormatSd = 1018;

		
		[Register ("CMD_ID_GET_DSC_KEY")]
		public const int CmdIdGetDscKey = 1020;

		
		[Register ("CMD_ID_GET_DSC_PARM")]
		public const int CmdIdGetDscParm = 1004;

		
		[Register ("CMD_ID_GET_DSC_STATUS")]
		public const int CmdIdGetDscStatus = 1002;

		
		[Register ("CMD_ID_GET_MOBILE_DEV_NAME")]
		public const int CmdIdGetMobileDevName = 2001;

		
		[Register ("CMD_ID_GET_MOBILE_HEARTBEAT")]
		public const int CmdIdGetMobileHeartbeat = 2002;

		
		[Register ("CMD_ID_GET_NFC_AAR")]
		public const int CmdIdGetNfcAar = 1024;

		
		[Register ("CMD_ID_GET_PRIVATE_PROFILE")]
		public const int CmdIdGetPrivateProfile = 1022;

		
		[Register ("CMD_ID_GET_THUMBNAIL")]
		public const int CmdIdGetThumbnail = 1006;

		
		[Register ("CMD_ID_GET_UPDATE_FW_INFOR")]
		public const int CmdIdGetUpdateFwInfor = 1029;

		
		[Register ("CMD_ID_GET_VIDEO_ENC_ATTR")]
		public const int CmdIdGetVideoEncAttr = 1026;

		
		[Register ("CMD_ID_LIVE_STREAM")]
		public const int CmdIdLiveStream = 1009;

		
		[Register ("CMD_ID_MAX")]
		public const int CmdIdMax = 9999;

		
		[Register ("CMD_ID_MOVIE_RECORD")]
		public const int CmdIdMovieRecord = 1008;

		
		[Register ("CMD_ID_NOTIFY_APP_SYSTEM_MSG")]
		public const int CmdIdNotifyAppSystemMsg = 1017;

		
		[Register ("CMD_ID_NOTIFY_DSC_NFC_AAR")]
		public const int CmdIdNotifyDscNfcAar = 3004;

		
		[Register ("CMD_ID_NOTIFY_DSC_PARA_CHANGE")]
		public const int CmdIdNotifyDscParaChange = 3001;

		
		[Register ("CMD_ID_NOTIFY_DSC_STATUS")]
		public const int CmdIdNotifyDscStatus = 3002;

		
		[Register ("CMD_ID_NOTIFY_DSC_SYSTEM_MSG")]
		public const int CmdIdNotifyDscSystemMsg = 3003;

		
		[Register ("CMD_ID_PLAYBACK_MOVIE")]
		public const int CmdIdPlaybackMovie = 1010;

		
		[Register ("CMD_ID_REGEN_THM_SCN")]
		public const int CmdIdRegenThmScn = 1021;

		
		[Register ("CMD_ID_RESET")]
		public const int CmdIdReset = 1019;

		
		[Register ("CMD_ID_RESPONSE_ERROR")]
		public const int CmdIdResponseError = 9998;

		
		[Register ("CMD_ID_SEND_APP_STATUS")]
		public const int CmdIdSendAppStatus = 1001;

		
		[Register ("CMD_ID_SEND_DATE_TIME")]
		public const int CmdIdSendDateTime = 1003;

		
		/// <summary>
		/// The set-mode commands use 10001 to 10005 in the order capture mode, record mode, camera
		/// play mode, mobile play mode, loop-record mode.
		/// </summary>
		[Register ("CMD_ID_SET_CAPTURE_MODE")]
		public const int CmdIdSetCaptureMode = 10001;

		
		[Register ("CMD_ID_SET_DSC_CAP_OPERAT_MODE")]
		public const int CmdIdSetDscCapOperatMode = 1016;

		
		[Register ("CMD_ID_SET_DSC_PARM")]
		public const int CmdIdSetDscParm = 1005;

		
		[Register ("CMD_ID_SET_DSC_PLAY_MODE")]
		public const int CmdIdSetDscPlayMode = 10003;

		
		[Register ("CMD_ID_SET_LENS")]
		public const int CmdIdSetLens = 1015;

		
		[Register ("CMD_ID_SET_LOOPRECORD_MODE")]
		public const int CmdIdSetLooprecordMode = 10005;

		
		[Register ("CMD_ID_SET_MOBILE_PLAY_MODE")]
		public const int CmdIdSetMobilePlayMode = 10004;

		
		[Register ("CMD_ID_SET_NFC_AAR")]
		public const int CmdIdSetNfcAar = 1025;

		
		[Register ("CMD_ID_SET_PRIVATE_PROFILE")]
		public const int CmdIdSetPrivateProfile = 1023;

		
		[Register ("CMD_ID_SET_RECORD_MODE")]
		public const int CmdIdSetRecordMode = 10002;

		
		[Register ("CMD_ID_SET_VIDEO_ENC_ATTR")]
		public const int CmdIdSetVideoEncAttr = 1027;

		
		[Register ("CMD_ID_START_UPDATE_FW")]
		public const int CmdIdStartUpdateFw = 1028;

		
		[Register ("CMD_ID_TOUCH_FOCUS")]
		public const int CmdIdTouchFocus = 1014;

		
		/// <summary>
		/// Capture sizes are int bit flags from bit 0 to bit 24. CsR03m takes bit 0 (value 1) and
		/// CsR1m bit 1 (value 2); from there CsR{n}m is 2 to the power n, e.g. CsR3m = 8 = 2^3 and
		/// CsR24m = 16777216 = 2^24, so the largest still fits an int and a mask of sizes stays
		/// positive.
		/// </summary>
		[Register ("CS_R_03M")]
		public const int CsR03m = 1;

		
		[Register ("CS_R_10M")]
		public const int CsR10m = 1024;

		
		[Register ("CS_R_11M")]
		public const int CsR11m = 2048;

		
		[Register ("CS_R_12M")]
		public const int CsR12m = 4096;

		
		[Register ("CS_R_13M")]
		public const int CsR13m = 8192;

		
		[Register ("CS_R_14M")]
		public const int CsR14m = 16384;

		
		[Register ("CS_R_15M")]
		public const int CsR15m = 32768;

		
		[Register ("CS_R_16M")]
		public const int CsR16m = 65536;

		
		[Register ("CS_R_17M")]
		public const int CsR17m = 131072;

		
		[Register ("CS_R_18M")]
		public const int CsR18m = 262144;

		
		[Register ("CS_R_19M")]
		public const int CsR19m = 524288;

		
		[Register ("CS_R_1M")]
		public const int CsR1m = 2;

		
		[Register ("CS_R_20M")]
		public const int CsR20m = 1048576;

		
		[Register ("CS_R_21M")]
		public const int CsR21m = 2097152;

		
		[Register ("CS_R_22M")]
		public const int CsR22m = 4194304;

		
		[Register ("CS_R_23M")]
		public const int CsR23m = 8388608;

		
		[Register ("CS_R_24M")]
		public const int CsR24m = 16777216;

		
		[Register ("CS_R_2M")]
		public const int CsR2m = 4;

		
		[Register ("CS_R_3M")]
		public const int CsR3m = 8;

		
		[Register ("CS_R_4M")]
		public const int CsR4m = 16;

		
		[Register ("CS_R_5M")]
		public const int CsR5m = 32;

		
		[Register ("CS_R_6M")]
		public const int CsR6m = 64;

		
		[Register ("CS_R_7M")]
		public const int CsR7m = 128;

		
		[Register ("CS_R_8M")]
		public const int CsR8m = 256;

		
		[Register ("CS_R_9M")]
		public const int CsR9m = 512;

		
		/// <summary>
		/// Capture operating modes are single bits, each of bits 0 to 17 used exactly once, from
		/// DscCapOpModeP = 1 to DscCapOpModePanorama = 131072. They combine into a mask; (mask
		/// &amp; DscCapOpModeHdr) != 0 checks bit 10, value 1024.
		/// </summary>
		[Register ("DSC_CAP_OP_MODE_A")]
		public const int DscCapOpModeA = 4;

		
		[Register ("DSC_CAP_OP_MODE_ASCN")]
		public const int DscCapOpModeAscn = 32;

		
		[Register ("DSC_CAP_OP_MODE_AUTO")]
		public const int DscCapOpModeAuto = 16384;

		
		[Register ("DSC_CAP_OP_MODE_BEAUTY")]
		public const int DscCapOpModeBeauty = 16;

		
		[Register ("DSC_CAP_OP_MODE_CONT")]
		public const int DscCapOpModeCont = 4096;

		
		[Register ("DSC_CAP_OP_MODE_CONT_FAST")]
		public const int DscCapOpModeContFast = 2048;

		
		[Register ("DSC_CAP_OP_MODE_EV_BKT")]
		public const int DscCapOpModeEvBkt = 128;

		
		[Register ("DSC_CAP_OP_MODE_HDR")]
		public const int DscCapOpModeHdr = 1024;

		
		[Register ("DSC_CAP_OP_MODE_LOOP_RECORD")]
		public const int DscCapOpModeLoopRecord = 8192;

		
		[Register ("DSC_CAP_OP_MODE_M")]
		public const int DscCapOpModeM = 8;

		
		[Register ("DSC_CAP_OP_MODE_MOVIE")]
		public const int DscCapOpModeMovie = 64;

		
		[Register ("DSC_CAP_OP_MODE_MOVIE_HISPEED")]
		public const int DscCapOpModeMovieHispeed = 65536;

		
		[Register ("DSC_CAP_OP_MODE_MULTI")]
		public const int DscCapOpModeMulti = 256;

		
		[Register ("DSC_CAP_OP_MODE_P")]
		public const int DscCapOpModeP = 1;

		
		[Register ("DSC_CAP_OP_MODE_PANORAMA")]
		public const int DscCapOpModePanorama = 131072;

		
		[Register ("DSC_CAP_OP_MODE_S")]
		public const int DscCapOpModeS = 2;

		
		[Register ("DSC_CAP_OP_MODE_TIME_LAPSE")]
		public const int DscCapOpModeTimeLapse = 32768;

		
		[Register ("DSC_CAP_OP_MODE_WDR")]
		public const int DscCapOpModeWdr = 512;

		
		/// <summary>
		/// Camera status ids use every number from 5 (protocol version) to 19 (EIS info) once. The
		/// listing is alphabetical, not numeric, so DscStatusIdBatteryStatus is 9 while
		/// DscStatusIdBatteryUsage, listed after it, is 8.
		/// </summary>
		[Register ("DSC_STATUS_ID_BATTERY_STATUS")]
		public const int DscStatusIdBatteryStatus = 9;

		
		[Register ("DSC_STATUS_ID_BATTERY_USAGE")]
		public const int DscStatusIdBatteryUsage = 8;

		
		[Register ("DSC_STATUS_ID_CAPTURE_NUMBEROFSHOTS")]
		public const int DscStatusIdCaptureNumberofshots = 11;

		
		[Register ("DSC_STATUS_ID_EIS_INFO")]
		public const int DscStatusIdEisInfo = 19;

		
		[Register ("DSC_STATUS_ID_EP_ORIENTATION")]
		public const int DscStatusIdEpOrientation = 14;

		
		[Register ("DSC_STATUS_ID_FLASH_STATUS")]
		public const int DscStatusIdFlashStatus = 12;

		
		[Register ("DSC_STATUS_ID_G_SENSOR_ACC")]
		public const int DscStatusIdGSensorAcc = 17;

		
		[Register ("DSC_STATUS_ID_G_SENSOR_ANGLE")]
		public const int DscStatusIdGSensorAngle = 18;

		
		[Register ("DSC_STATUS_ID_LIVE_STATUS")]
		public const int DscStatusIdLiveStatus = 15;

		
		[Register ("DSC_STATUS_ID_NETWORK_STATUS")]
		public const int DscStatusIdNetworkStatus = 7;

		
		[Register ("DSC_STATUS_ID_OPERAT_MODE")]
		public const int DscStatusIdOperatMode = 6;

		
		[Register ("DSC_STATUS_ID_PROTOCOL_VER")]
		public const int DscStatusIdProtocolVer = 5;

		
		[Register ("DSC_STATUS_ID_REMAINING_RECORD_TIME")]
		public const int DscStatusIdRemainingRecordTime = 10;

		
		[Register ("DSC_STATUS_ID_STORAGE_TYPE")]
		public const int DscStatusIdStorageType = 13;

		
		[Register ("DSC_STATUS_ID_TOTAL_RECORD_TIME")]
		public const int DscStatusIdTotalRecordTime = 16;

		
		/// <summary>
		/// EV values are indexes, not exposure amounts: EvValueN30 is 0, EvValueP00 sits in the
		/// middle at 9 and EvValueP30 is 18, each step adding 1. EvValueCount is 19, one more than
		/// the highest index, so it fits as an array length or the bound of i &lt; EvValueCount.
		/// </summary>
		[Register ("EV_VALUE_COUNT")]
		public const int EvValueCount = 19;

		
		[Register ("EV_VALUE_N03")]
		public const int EvValueN03 = 8;

		
		[Register ("EV_VALUE_N07")]
		public const int EvValueN07 = 7;

		
		[Register ("EV_VALUE_N10")]
		public const int EvValueN10 = 6;

		
		[Register ("EV_VALUE_N13")]
		public const int EvValueN13 = 5;

		
		[Register ("EV_VALUE_N17")]
		public const int EvValueN17 = 4;

		
		[Register ("EV_VALUE_N20")]
		public const int EvValueN20 = 3;

		
		[Register ("EV_VALUE_N23")]
		public const int EvValueN23 = 2;

		
		[Register ("EV_VALUE_N27")]
		public const int EvValueN27 = 1;

		
		[Register ("EV_VALUE_N30")]
		public const int EvValueN30 = 0;

		
		/// <summary>
		/// Each negative entry mirrors its positive one around 9: index i pairs with 18 - i, e.g.
		/// EvValueN10 = 6 and EvValueP10 = 12, EvValueN03 = 8 and EvValueP03 = 10.
		/// </summary>
		[Register ("EV_VALUE_P00")]
		public const int EvValueP00 = 9;

		
		[Register ("EV_VALUE_P03")]
		public const int EvValueP03 = 10;

		
		[Register ("EV_VALUE_P07")]
		public const int EvValueP07 = 11;

		
		[Register ("EV_VALUE_P10")]
		public const int EvValueP10 = 12;

		
		[Register ("EV_VALUE_P13")]
		public const int EvValueP13 = 13;

		
		[Register ("EV_VALUE_P17")]
		public const int EvValueP17 = 14;

		
		[Register ("EV_VALUE_P20")]
		public const int EvValueP20 = 15;

		
		[Register ("EV_VALUE_P23")]
		public const int EvValueP23 = 16;

		
		[Register ("EV_VALUE_P27")]
		public const int EvValueP27 = 17;

		
		[Register ("EV_VALUE_P30")]
		public const int EvValueP30 = 18;

		
		/// <summary>
		/// Failure is -1 and Success is 0, the same numbers as ResponseFailure and ResponseSuccess,
		/// and InProgress shares 2 with ResponseInProgress, so these general results compare equal
		/// to the matching response codes.
		/// </summary>
		[Register ("FAILURE")]
		public const int Failure = -1;

		
		/// <summary>
		/// File types are enumerated values 0 to 8 in a row, plus FileTypeUnknown at 30 outside
		/// that run. They are not bit flags: FileTypeThm | FileTypeScn is 1 | 2 = 3, which is
		/// FileTypeJpg, so they are compared with == and never combined.
		/// </summary>
		[Register ("FILE_TYPE_JPG")]
		public const int FileTypeJpg = 3;

		
		[Register ("FILE_TYPE_NULL")]
		public const int FileTypeNull = 0;

		
		[Register ("FILE_TYPE_SCN")]
		public const int FileTypeScn = 2;

		
		[Register ("FILE_TYPE_THM")]
		public const int FileTypeThm = 1;

		
		[Register ("FILE_TYPE_UNKNOWN")]
		public const int FileTypeUnknown = 30;

		
		[Register ("FILE_TYPE_VIDEO")]
		public const int FileTypeVideo = 4;

		
		[Register ("FILE_TYPE_XML_20")]
		public const int FileTypeXml20 = 6;

		
		[Register ("FILE_TYPE_XML_40")]
		public const int FileTypeXml40 = 7;

		
		[Register ("FILE_TYPE_XML_5")]
		public const int FileTypeXml5 = 5;

		
		[Register ("FILE_TYPE_XML_ALL")]
		public const int FileTypeXmlAll = 8;

		
		/// <summary>
		/// Flash modes are single bits, FlashOff = 1 (bit 0) up to FlashRedeyeFront = 512 (bit 9),
		/// with FlashNotSupport at int.MinValue, the sign bit, so a mask containing it is negative
		/// and a &gt; 0 check misses it.
		/// </summary>
		[Register ("FLASH_AUTO")]
		public const int FlashAuto = 2;

		
		[Register ("FLASH_FRONT")]
		public const int FlashFront = 256;

		
		[Register ("FLASH_NOT_SUPPORT")]
		public const int FlashNotSupport = -2147483648;

		
		[Register ("FLASH_OFF")]
		public const int FlashOff = 1;

		
		[Register ("FLASH_ON")]
		public const int FlashOn = 4;

		
		[Register ("FLASH_REAR")]
		public const int FlashRear = 64;

		
		[Register ("FLASH_REDEYE")]
		public const int FlashRedeye = 32;

		
		[Register ("FLASH_REDEYE_FRONT")]
		public const int FlashRedeyeFront = 512;

		
		[Register ("FLASH_REDEYE_REAR")]
		public const int FlashRedeyeRear = 128;

		
		[Register ("FLASH_REDSLOW")]
		public const int FlashRedslow = 16;

		
		[Register ("FLASH_SLOW")]
		public const int FlashSlow = 8;

		
		/// <summary>
		/// FovOff is 0 and the other four take bits 0 to 3 (1, 2, 4, 8), so off is the empty mask:
		/// (fov &amp; FovOff) is 0 for any fov and off is found only with fov == FovOff.
		/// </summary>
		[Register ("FOV_CROP")]
		public const int FovCrop = 8;

		
		[Register ("FOV_MEDIUM")]
		public const int FovMedium = 2;

		
		[Register ("FOV_NARROW")]
		public const int FovNarrow = 4;

		
		[Register ("FOV_OFF")]
		public const int FovOff = 0;

		
		[Register ("FOV_ULTRA_WIDE")]
		public const int FovUltraWide = 1;

		
		/// <summary>
		/// Setting ids use every number from 0 (InfoIdAll) to 34 (InfoIdDeviceSupportSetting) once,
		/// and InfoIdMax is 35, one past the last, so a loop with i &lt; InfoIdMax visits each.
		/// They are listed alphabetically, so numeric neighbours are scattered: InfoIdEv is 1,
		/// InfoIdIso 2 and InfoIdShutter 3.
		/// </summary>
		[Register ("INFO_ID_ALL")]
		public const int InfoIdAll = 0;

		
		[Register ("INFO_ID_ANIMAL_CAP")]
		public const int InfoIdAnimalCap = 24;

		
		[Register ("INFO_ID_APERTURE")]
		public const int InfoIdAperture = 4;

		
		[Register ("INFO_ID_ASCN")]
		public const int InfoIdAscn = 20;

		
		[Register ("INFO_ID_BLINK")]
		public const int InfoIdBlink = 19;

		
		[Register ("INFO_ID_BURST_CAPTURE")]
		public const int InfoIdBurstCapture = 25;

		
		[Register ("INFO_ID_CAPTURE_SIZE")]
		public const int InfoIdCaptureSize = 10;

		
		[Register ("INFO_ID_CAP_ASPECTRATIO_LIST")]
		public const int InfoIdCapAspectratioList = 33;

		
		[Register ("INFO_ID_CAP_MODE")]
		public const int InfoIdCapMode = 16;

		
		[Register ("INFO_ID_CAP_OP_MODE")]
		public const int InfoIdCapOpMode = 18;

		
		[Register ("INFO_ID_COLOR_FILTER")]
		public const int InfoIdColorFilter = 14;

		
		[Register ("INFO_ID_CS_ASPECT_RATIO")]
		public const int InfoIdCsAspectRatio = 21;

		
		[Register ("INFO_ID_DEVICE_SUPPORT_SETTING")]
		public const int InfoIdDeviceSupportSetting = 34;

		
		[Register ("INFO_ID_EIS_MODE")]
		public const int InfoIdEisMode = 30;

		
		[Register ("INFO_ID_EV")]
		public const int InfoIdEv = 1;

		
		[Register ("INFO_ID_FACE_DETECT")]
		public const int InfoIdFaceDetect = 22;

		
		[Register ("INFO_ID_FLASH")]
		public const int InfoIdFlash = 9;

		
		[Register ("INFO_ID_FOV")]
		public const int InfoIdFov = 13;

		
		[Register ("INFO_ID_IMG_QUALITY")]
		public const int InfoIdImgQuality = 12;

		
		[Register ("INFO_ID_ISO")]
		public const int InfoIdIso = 2;

		
		[Register ("INFO_ID_LOOP_RECORD")]
		public const int InfoIdLoopRecord = 26;

		
		[Register ("INFO_ID_MAX")]
		public const int InfoIdMax = 35;

		
		[Register ("INFO_ID_MOTION_DETECT")]
		public const int InfoIdMotionDetect = 27;

		
		[Register ("INFO_ID_MOVIE_NIGHT_VIEW")]
		public const int InfoIdMovieNightView = 32;

		
		[Register ("INFO_ID_MOVIE_SIZE")]
		public const int InfoIdMovieSize = 11;

		
		[Register ("INFO_ID_NOTIFY_G_SENSOR")]
		public const int InfoIdNotifyGSensor = 29;

		
		[Register ("INFO_ID_OIS_MODE")]
		public const int InfoIdOisMode = 31;

		
		[Register ("INFO_ID_PERIOD_CAP")]
		public const int InfoIdPeriodCap = 6;

		
		[Register ("INFO_ID_SAVE_RAW")]
		public const int InfoIdSaveRaw = 23;

		
		[Register ("INFO_ID_SCENE")]
		public const int InfoIdScene = 15;

		
		[Register ("INFO_ID_SELF_CAP_MODE")]
		public const int InfoIdSelfCapMode = 17;

		
		[Register ("INFO_ID_SHUTTER")]
		public const int InfoIdShutter = 3;

		
		[Register ("INFO_ID_TIME_LAPSE_REC")]
		public const int InfoIdTimeLapseRec = 7;

		
		[Register ("INFO_ID_UNFOLD_MODE")]
		public const int InfoIdUnfoldMode = 28;

		
		[Register ("INFO_ID_WB")]
		public const int InfoIdWb = 8;

		
		[Register ("INFO_ID_ZOOM")]
		public const int InfoIdZoom = 5;

		
		[Register ("IN_PROGRESS")]
		public const int InProgress = 2;

		
		/// <summary>
		/// ISO values are indexes 0 to 8, with IsoValAuto at 0 and each doubling of the named speed
		/// adding 1: IsoVal100 = 1, IsoVal200 = 2, up to IsoVal12800 = 8. IsoValCount is 9, the
		/// number of entries, usable as an array length.
		/// </summary>
		[Register ("ISO_VAL_100")]
		public const int IsoVal100 = 1;

		
		[Register ("ISO_VAL_12800")]
		public const int IsoVal12800 = 8;

		
		[Register ("ISO_VAL_1600")]
		public const int IsoVal1600 = 5;

		
		[Register ("ISO_VAL_200")]
		public const int IsoVal200 = 2;

		
		[Register ("ISO_VAL_3200")]
		public const int IsoVal3200 = 6;

		
		[Register ("ISO_VAL_400")]
		public const int IsoVal400 = 3;

		
		[Register ("ISO_VAL_6400")]
		public const int IsoVal6400 = 7;

		
		[Register ("ISO_VAL_800")]
		public const int IsoVal800 = 4;

		
		[Register ("ISO_VAL_AUTO")]
		public const int IsoValAuto = 0;

		
		[Register ("ISO_VAL_COUNT")]
		public const int IsoValCount = 9;

		
		/// <summary>
		/// Lens actions are numbered 1 to 7 in a row: park 1, standby position 2, tele 3, wide 4,
		/// tele continue 5, wide continue 6, stop 7. They are enumerated values, not flags.
		/// </summary>
		[Register ("LENS_PARK")]
		public const int LensPark = 1;

		
		[Register ("LENS_STOP")]
		public const int LensStop = 7;

		
		[Register ("LENS_TELE")]
		public const int LensTele = 3;

		
		[Register ("LENS_TELE_CONTINUE")]
		public const int LensTeleContinue = 5;

		
		[Register ("LENS_TO_STANDBY_POSITION")]
		public const int LensToStandbyPosition = 2;

		
		[Register ("LENS_WIDE")]
		public const int LensWide = 4;

		
		[Register ("LENS_WIDE_CONTINUE")]
		public const int LensWideContinue = 6;

		
		/// <summary>
		/// The only string constant here. Like every const in this class its value is copied into
		/// each caller at compile time, so a changed value reaches callers only after they are
		/// rebuilt.
		/// </summary>
		[Register ("LOG_TAG_PREFIX")]
		public const string LogTagPrefix = "[CommonApp]";

		
		/// <summary>
		/// Loop-record lengths are long bit flags whose order does not follow duration: off 1, 5
		/// minutes 2, 10 minutes 4, 2 minutes 8. Sorting by value therefore does not sort by
		/// length; LoopRecord2Min has the largest value though it names the shortest time.
		/// </summary>
		[Register ("LOOP_RECORD_10_MIN")]
		public const long LoopRecord10Min = 4L;

		
		[Register ("LOOP_RECORD_2_MIN")]
		public const long LoopRecord2Min = 8L;

		
		[Register ("LOOP_RECORD_5_MIN")]
		public const long LoopRecord5Min = 2L;

		
		[Register ("LOOP_RECORD_OFF")]
		public const long LoopRecordOff = 1L;

		
		/// <summary>
		/// Movie sizes are long bit flags, each of bits 0 to 42 used once, from MovQvgaFps15 = 1 to
		/// MOV2880x2880FPS30 = 2^42 = 4398046511104. Bit 31 and up need long: MOV1440x1440FPS30 is
		/// 2^31 = 2147483648, one past int.MaxValue. Bits 0 to 30 run QVGA, VGA, SD, WGA, HD, full
		/// HD, full HD 4_3, then MOV_2K and MOV_4K, with four frame rates per size where listed.
		/// </summary>
		[Register ("MOV_1072x1072_FPS30")]
		public const long MOV1072x1072FPS30 = 4294967296L;

		
		[Register ("MOV_1072x1072_FPS60")]
		public const long MOV1072x1072FPS60 = 1099511627776L;

		
		[Register ("MOV_1280x960_FPS30")]
		public const long MOV1280x960FPS30 = 8589934592L;

		
		[Register ("MOV_1280x960_FPS50")]
		public const long MOV1280x960FPS50 = 17179869184L;

		
		[Register ("MOV_1280x960_FPS60")]
		public const long MOV1280x960FPS60 = 137438953472L;

		
		[Register ("MOV_1440x1440_FPS30")]
		public const long MOV1440x1440FPS30 = 2147483648L;

		
		[Register ("MOV_1440x1440_FPS60")]
		public const long MOV1440x1440FPS60 = 549755813888L;

		
		[Register ("MOV_2048x2048_FPS30")]
		public const long MOV2048x2048FPS30 = 2199023255552L;

		
		[Register ("MOV_2880x2880_FPS30")]
		public const long MOV2880x2880FPS30 = 4398046511104L;

		
		[Register ("MOV_2K")]
		public const long Mov2k = 536870912L;

		
		[Register ("MOV_4K")]
		public const long Mov4k = 1073741824L;

		
		[Register ("MOV_720P_FPS120")]
		public const long Mov720pFps120 = 274877906944L;

		
		[Register ("MOV_FULL_HD_4_3_FPS120")]
		public const long MovFullHd43Fps120 = 268435456L;

		
		[Register ("MOV_FULL_HD_4_3_FPS15")]
		public const long MovFullHd43Fps15 = 33554432L;

		
		[Register ("MOV_FULL_HD_4_3_FPS30")]
		public const long MovFullHd43Fps30 = 67108864L;

		
		[Register ("MOV_FULL_HD_4_3_FPS60")]
		public const long MovFullHd43Fps60 = 134217728L;

		
		[Register ("MOV_FULL_HD_FPS120")]
		public const long MovFullHdFps120 = 16777216L;

		
		[Register ("MOV_FULL_HD_FPS15")]
		public const long MovFullHdFps15 = 2097152L;

		
		[Register ("MOV_FULL_HD_FPS30")]
		public const long MovFullHdFps30 = 4194304L;

		
		[Register ("MOV_FULL_HD_FPS60")]
		public const long MovFullHdFps60 = 8388608L;

		
		[Register ("MOV_HD_FPS120")]
		public const long MovHdFps120 = 1048576L;

		
		[Register ("MOV_HD_FPS15")]
		public const long MovHdFps15 = 131072L;

		
		[Register ("MOV_HD_FPS30")]
		public const long MovHdFps30 = 262144L;

		
		[Register ("MOV_HD_FPS60")]
		public const long MovHdFps60 = 524288L;

		
		/// <summary>
		/// MovHvgawFps120 (2^35) and MovWgaFps240 (2^36) sit among the high bits, away from the
		/// other QVGA-to-WGA entries in bits 0 to 16, so a mask of low sizes built from bits 0 to
		/// 16 does not include them.
		/// </summary>
		[Register ("MOV_HVGAW_FPS120")]
		public const long MovHvgawFps120 = 34359738368L;

		
		[Register ("MOV_QVGA_FPS120")]
		public const long MovQvgaFps120 = 8L;

		
		[Register ("MOV_QVGA_FPS15")]
		public const long MovQvgaFps15 = 1L;

		
		[Register ("MOV_QVGA_FPS240")]
		public const long MovQvgaFps240 = 16L;

		
		[Register ("MOV_QVGA_FPS30")]
		public const long MovQvgaFps30 = 2L;

		
		[Register ("MOV_QVGA_FPS60")]
		public const long MovQvgaFps60 = 4L;

		
		[Register ("MOV_SD_FPS120")]
		public const long MovSdFps120 = 4096L;

		
		[Register ("MOV_SD_FPS15")]
		public const long MovSdFps15 = 512L;

		
		[Register ("MOV_SD_FPS30")]
		public const long MovSdFps30 = 1024L;

		
		[Register ("MOV_SD_FPS60")]
		public const long MovSdFps60 = 2048L;

		
		[Register ("MOV_VGA_FPS120")]
		public const long MovVgaFps120 = 256L;

		
		[Register ("MOV_VGA_FPS15")]
		public const long MovVgaFps15 = 32L;

		
		[Register ("MOV_VGA_FPS30")]
		public const long MovVgaFps30 = 64L;

		
		[Register ("MOV_VGA_FPS60")]
		public const long MovVgaFps60 = 128L;

		
		[Register ("MOV_WGA_FPS120")]
		public const long MovWgaFps120 = 65536L;

		
		[Register ("MOV_WGA_FPS15")]
		public const long MovWgaFps15 = 8192L;

		
		[Register ("MOV_WGA_FPS240")]
		public const long MovWgaFps240 = 68719476736L;

		
		[Register ("MOV_WGA_FPS30")]
		public const long MovWgaFps30 = 16384L;

		
		[Register ("MOV_WGA_FPS60")]
		public const long MovWgaFps60 = 32768L;

		
		/// <summary>
		/// Night view uses 1 for off and 2 for on, as WifiOisOff and WifiOisOn do at the end; 0 has
		/// no name in these pairs.
		/// </summary>
		[Register ("NIGHT_VIEW_OFF")]
		public const int NightViewOff = 1;

		
		[Register ("NIGHT_VIEW_ON")]
		public const int NightViewOn = 2;

		
		/// <summary>
		/// Operation modes are single bits: idle 1, init 2, live capture 8, live record 16, camera
		/// playback 256, mobile playback 512, download 1024, terminate 2048, live loop record 4096.
		/// Values 4, 32, 64 and 128 have no name here.
		/// </summary>
		[Register ("OP_MODE_DOWNLOAD")]
		public const int OpModeDownload = 1024;

		
		[Register ("OP_MODE_IDLE")]
		public const int OpModeIdle = 1;

		
		[Register ("OP_MODE_INIT")]
		public const int OpModeInit = 2;

		
		[Register ("OP_MODE_LIVE_CAPTURE")]
		public const int OpModeLiveCapture = 8;

		
		[Register ("OP_MODE_LIVE_LOOP_RECORD")]
		public const int OpModeLiveLoopRecord = 4096;

		
		[Register ("OP_MODE_LIVE_RECORD")]
		public const int OpModeLiveRecord = 16;

		
		[Register ("OP_MODE_PB_DSC")]
		public const int OpModePbDsc = 256;

		
		[Register ("OP_MODE_PB_MOBILE")]
		public const int OpModePbMobile = 512;

		
		[Register ("OP_MODE_TERMINATE")]
		public const int OpModeTerminate = 2048;

		
		/// <summary>
		/// PbSelCamera 1 and PbSelPhone 2 are plain values and differ from the playback
		/// operation-mode bits OpModePbDsc and OpModePbMobile (256 and 512).
		/// </summary>
		[Register ("PB_SEL_CAMERA")]
		public const int PbSelCamera = 1;

		
		[Register ("PB_SEL_PHONE")]
		public const int PbSelPhone = 2;

		
		[Register ("POWER_SUPPLY")]
		public const int PowerSupply = 4;

		
		/// <summary>
		/// Profile types are 0 for all, then 1 SSID and password, 2 power-saving time, 3 Wi-Fi
		/// saving time; 0 for all follows the same pattern as InfoIdAll.
		/// </summary>
		[Register ("PRIVATE_PROFILE_TYPE_ALL")]
		public const int PrivateProfileTypeAll = 0;

		
		[Register ("PRIVATE_PROFILE_TYPE_POWER_SAVING_TIME")]
		public const int PrivateProfileTypePowerSavingTime = 2;

		
		[Register ("PRIVATE_PROFILE_TYPE_SSID_PASSWD")]
		public const int PrivateProfileTypeSsidPasswd = 1;

		
		[Register ("PRIVATE_PROFILE_TYPE_WIFI_SAVING_TIME")]
		public const int PrivateProfileTypeWifiSavingTime = 3;

		
		/// <summary>
		/// Record states 1, 2, 3 (ready, start, stop) are plain enumerated values and share no
		/// number with the AckRec codes, which are large negatives.
		/// </summary>
		[Register ("RECORD_READY")]
		public const int RecordReady = 1;

		
		[Register ("RECORD_START")]
		public const int RecordStart = 2;

		
		[Register ("RECORD_STOP")]
		public const int RecordStop = 3;

		
		/// <summary>
		/// Unfold modes are enumerated values with gaps: init -1, front 0, segment 1, ring 2, dome
		/// 3, panorama 6, indome 9, quad 10; 4, 5, 7 and 8 have no name. Code that indexes an array
		/// by mode must handle -1 on its own and size the array for 11 entries.
		/// </summary>
		[Register ("RENDER_UNFOLD_MODE_DOME")]
		public const int RenderUnfoldModeDome = 3;

		
		[Register ("RENDER_UNFOLD_MODE_FRONT")]
		public const int RenderUnfoldModeFront = 0;

		
		[Register ("RENDER_UNFOLD_MODE_INDOME")]
		public const int RenderUnfoldModeIndome = 9;

		
		[Register ("RENDER_UNFOLD_MODE_INIT")]
		public const int RenderUnfoldModeInit = -1;

		
		[Register ("RENDER_UNFOLD_MODE_PANORAMA")]
		public const int RenderUnfoldModePanorama = 6;

		
		[Register ("RENDER_UNFOLD_MODE_QUAD")]
		public const int RenderUnfoldModeQuad = 10;

		
		[Register ("RENDER_UNFOLD_MODE_RING")]
		public const int RenderUnfoldModeRing = 2;

		
		[Register ("RENDER_UNFOLD_MODE_SEGMENT")]
		public const int RenderUnfoldModeSegment = 1;

		
		/// <summary>
		/// Response codes use every value from ResponseFailure = -1 through ResponseSuccess = 0 up
		/// to ResponseFlashNotReady = 13 once each. Two near-identical names differ:
		/// ResponseDiskfull is 5 and ResponseDiskFull is 9, so they are not interchangeable in a
		/// comparison or switch.
		/// </summary>
		[Register ("RESPONSE_BATTERY_END_LEVEL")]
		public const int ResponseBatteryEndLevel = 12;

		
		[Register ("RESPONSE_BUSY")]
		public const int ResponseBusy = 3;

		
		[Register ("RESPONSE_DISKFULL")]
		public const int ResponseDiskfull = 5;

		
		[Register ("RESPONSE_DISK_FULL")]
		public const int ResponseDiskFull = 9;

		
		[Register ("RESPONSE_DISK_PROTECT")]
		public const int ResponseDiskProtect = 8;

		
		[Register ("RESPONSE_FAILURE")]
		public const int ResponseFailure = -1;

		
		[Register ("RESPONSE_FLASH_NOT_READY")]
		public const int ResponseFlashNotReady = 13;

		
		[Register ("RESPONSE_IN_PROGRESS")]
		public const int ResponseInProgress = 2;

		
		[Register ("RESPONSE_LENS_ERROR")]
		public const int ResponseLensError = 6;

		
		[Register ("RESPONSE_MAX_FOLDER")]
		public const int ResponseMaxFolder = 11;

		
		[Register ("RESPONSE_MEMORY_FULL")]
		public const int ResponseMemoryFull = 1;

		
		[Register ("RESPONSE_NAND_FULL")]
		public const int ResponseNandFull = 10;

		
		[Register ("RESPONSE_NOT_SUPORT")]
		public const int ResponseNotSuport = 7;

		
		[Register ("RESPONSE_READY")]
		public const int ResponseReady = 4;

		
		[Register ("RESPONSE_SUCCESS")]
		public const int ResponseSuccess = 0;

		
		/// <summary>
		/// Scenes are single bits 0 to 13, SceneHandheldNight = 1 to SceneParty = 8192, with
		/// SceneOff = 0 as the empty mask; as with FovOff, off is detected only by equality, never
		/// by a bitwise and.
		/// </summary>
		[Register ("SCENE_CAT_DOG")]
		public const int SceneCatDog = 2048;

		
		[Register ("SCENE_CHILDREN")]
		public const int SceneChildren = 64;

		
		[Register ("SCENE_FACE_BEUTIFIER")]
		public const int SceneFaceBeutifier = 2;

		
		[Register ("SCENE_FIREWORKS")]
		public const int SceneFireworks = 16;

		
		[Register ("SCENE_HANDHELD_NIGHT")]
		public const int SceneHandheldNight = 1;

		
		[Register ("SCENE_LANDSCAPE")]
		public const int SceneLandscape = 512;

		
		[Register ("SCENE_MULTI_EXPOSURE")]
		public const int SceneMultiExposure = 32;

		
		[Register ("SCENE_NIGHT_PORTRAIT")]
		public const int SceneNightPortrait = 128;

		
		[Register ("SCENE_OFF")]
		public const int SceneOff = 0;

		
		[Register ("SCENE_PANORAMA")]
		public const int ScenePanorama = 1024;

		
		[Register ("SCENE_PARTY")]
		public const int SceneParty = 8192;

		
		[Register ("SCENE_PORTRAIT")]
		public const int ScenePortrait = 256;

		
		[Register ("SCENE_SNOW")]
		public const int SceneSnow = 4096;

		
		[Register ("SCENE_SPORT")]
		public const int SceneSport = 4;

		
		[Register ("SCENE_SUNSET")]
		public const int SceneSunset = 8;

		
		[Register ("SELF_CAP_MODE_SMILE")]
		public const int SelfCapModeSmile = 4;

		
		[Register ("SELF_CAP_MODE_TIMER_10S")]
		public const int SelfCapModeTimer10s = 2;

		
		[Register ("SELF_CAP_MODE_TIMER_2S")]
		public const int SelfCapModeTimer2s = 1;

		
		[Register ("SELF_CAP_MODE_TIMER_OFF")]
		public const int SelfCapModeTimerOff = 0;

		
		[Register ("SESSION_REFUSED")]
		public const int SessionRefused = -9;

		
		/// <summary>
		/// SocketBase is 1000, and each socket error below equals the Linux errno of the same name
		/// minus it: SocketEperm is 1 - 1000 = -999, SocketEintr 4 - 1000 = -996 and
		/// SocketEtimedout 110 - 1000 = -890.
		/// </summary>
		[Register ("SOCKET_BASE")]
		public const int SocketBase = 1000;

		
		/// <summary>
		/// Socket errors span -999 to -876, with SocketEmin (-999) and SocketEmax (-876) at the
		/// ends, so a code c is one of them when SocketEmin &lt;= c &amp;&amp; c &lt;= SocketEmax.
		/// That span overlaps neither the acknowledgement codes, nor the response codes (-1 to 13),
		/// nor SessionRefused (-9).
		/// </summary>
		[Register ("SOCKET_E2BIG")]
		public const int SocketE2big = -993;

		
		[Register ("SOCKET_EACCES")]
		public const int SocketEacces = -987;

		
		[Register ("SOCKET_EADDRINUSE")]
		public const int SocketEaddrinuse = -902;

		
		[Register ("SOCKET_EADDRNOTAVAIL")]
		public const int SocketEaddrnotavail = -901;

		
		[Register ("SOCKET_EADV")]
		public const int SocketEadv = -932;

		
		[Register ("SOCKET_EAFNOSUPPORT")]
		public const int SocketEafnosupport = -903;

		
		[Register ("SOCKET_EAGAIN")]
		public const int SocketEagain = -989;

		
		[Register ("SOCKET_EALREADY")]
		public const int SocketEalready = -886;

		
		[Register ("SOCKET_EBADE")]
		public const int SocketEbade = -948;

		
		[Register ("SOCKET_EBADF")]
		public const int SocketEbadf = -991;

		
		[Register ("SOCKET_EBADFD")]
		public const int SocketEbadfd = -923;

		
		[Register ("SOCKET_EBADMSG")]
		public const int SocketEbadmsg = -926;

		
		[Register ("SOCKET_EBADR")]
		public const int SocketEbadr = -947;

		
		[Register ("SOCKET_EBADRQC")]
		public const int SocketEbadrqc = -944;

		
		[Register ("SOCKET_EBADSLT")]
		public const int SocketEbadslt = -943;

		
		[Register ("SOCKET_EBFONT")]
		public const int SocketEbfont = -941;

		
		[Register ("SOCKET_EBUSY")]
		public const int SocketEbusy = -984;

		
		[Register ("SOCKET_ECHILD")]
		public const int SocketEchild = -990;

		
		[Register ("SOCKET_ECHRNG")]
		public const int SocketEchrng = -956;

		
		[Register ("SOCKET_ECOMM")]
		public const int SocketEcomm = -930;

		
		[Register ("SOCKET_ECONNABORTED")]
		public const int SocketEconnaborted = -897;

		
		[Register ("SOCKET_ECONNREFUSED")]
		public const int SocketEconnrefused = -889;

		
		[Register ("SOCKET_ECONNRESET")]
		public const int SocketEconnreset = -896;

		
		[Register ("SOCKET_EDEADLK")]
		public const int SocketEdeadlk = -965;

		
		/// <summary>
		/// SocketEdeadlk and SocketEdeadlock share -965, as do SocketEagain and SocketEwouldblock
		/// (-989), SocketEperm and SocketEmin (-999), and SocketEmediumtype and SocketEmax (-876).
		/// A C# switch cannot list both names of a pair as separate case labels, and a reverse
		/// lookup from value to name yields only one of them.
		/// </summary>
		[Register ("SOCKET_EDEADLOCK")]
		public const int SocketEdeadlock = -965;

		
		[Register ("SOCKET_EDESTADDRREQ")]
		public const int SocketEdestaddrreq = -911;

		
		[Register ("SOCKET_EDOM")]
		public const int SocketEdom = -967;

		
		[Register ("SOCKET_EDOTDOT")]
		public const int SocketEdotdot = -927;

		
		[Register ("SOCKET_EDQUOT")]
		public const int SocketEdquot = -878;

		
		[Register ("SOCKET_EEXIST")]
		public const int SocketEexist = -983;

		
		[Register ("SOCKET_EFAULT")]
		public const int SocketEfault = -986;

		
		[Register ("SOCKET_EFBIG")]
		public const int SocketEfbig = -973;

		
		[Register ("SOCKET_EHOSTDOWN")]
		public const int SocketEhostdown = -888;

		
		[Register ("SOCKET_EHOSTUNREACH")]
		public const int SocketEhostunreach = -887;

		
		[Register ("SOCKET_EIDRM")]
		public const int SocketEidrm = -957;

		
		[Register ("SOCKET_EILSEQ")]
		public const int SocketEilseq = -916;

		
		[Register ("SOCKET_EINPROGRESS")]
		public const int SocketEinprogress = -885;

		
		[Register ("SOCKET_EINTR")]
		public const int SocketEintr = -996;

		
		[Register ("SOCKET_EINVAL")]
		public const int SocketEinval = -978;

		
		[Register ("SOCKET_EIO")]
		public const int SocketEio = -995;

		
		[Register ("SOCKET_EISCONN")]
		public const int SocketEisconn = -894;

		
		[Register ("SOCKET_EISDIR")]
		public const int SocketEisdir = -979;

		
		[Register ("SOCKET_EISNAM")]
		public const int SocketEisnam = -880;

		
		[Register ("SOCKET_EL2HLT")]
		public const int SocketEl2hlt = -949;

		
		[Register ("SOCKET_EL2NSYNC")]
		public const int SocketEl2nsync = -955;

		
		[Register ("SOCKET_EL3HLT")]
		public const int SocketEl3hlt = -954;

		
		[Register ("SOCKET_EL3RST")]
		public const int SocketEl3rst = -953;

		
		[Register ("SOCKET_ELIBACC")]
		public const int SocketElibacc = -921;

		
		[Register ("SOCKET_ELIBBAD")]
		public const int SocketElibbad = -920;

		
		[Register ("SOCKET_ELIBEXEC")]
		public const int SocketElibexec = -917;

		
		[Register ("SOCKET_ELIBMAX")]
		public const int SocketElibmax = -918;

		
		[Register ("SOCKET_ELIBSCN")]
		public const int SocketElibscn = -919;

		
		[Register ("SOCKET_ELNRNG")]
		public const int SocketElnrng = -952;

		
		[Register ("SOCKET_ELOOP")]
		public const int SocketEloop = -960;

		
		[Register ("SOCKET_EMAX")]
		public const int SocketEmax = -876;

		
		[Register ("SOCKET_EMEDIUMTYPE")]
		public const int SocketEmediumtype = -876;

		
		[Register ("SOCKET_EMFILE")]
		public const int SocketEmfile = -976;

		
		[Register ("SOCKET_EMIN")]
		public const int SocketEmin = -999;

		
		[Register ("SOCKET_EMLINK")]
		public const int SocketEmlink = -969;

		
		[Register ("SOCKET_EMSGSIZE")]
		public const int SocketEmsgsize = -910;

		
		[Register ("SOCKET_EMULTIHOP")]
		public const int SocketEmultihop = -928;

		
		[Register ("SOCKET_ENAMETOOLONG")]
		public const int SocketEnametoolong = -964;

		
		[Register ("SOCKET_ENAVAIL")]
		public const int SocketEnavail = -881;

		
		[Register ("SOCKET_ENETDOWN")]
		public const int SocketEnetdown = -900;

		
		[Register ("SOCKET_ENETRESET")]
		public const int SocketEnetreset = -898;

		
		[Register ("SOCKET_ENETUNREACH")]
		public const int SocketEnetunreach = -899;

		
		[Register ("SOCKET_ENFILE")]
		public const int SocketEnfile = -977;

		
		[Register ("SOCKET_ENOANO")]
		public const int SocketEnoano = -945;

		
		[Register ("SOCKET_ENOBUFS")]
		public const int SocketEnobufs = -895;

		
		[Register ("SOCKET_ENOCSI")]
		public const int SocketEnocsi = -950;

		
		[Register ("SOCKET_ENODATA")]
		public const int SocketEnodata = -939;

		
		[Register ("SOCKET_ENODEV")]
		public const int SocketEnodev = -981;

		
		[Register ("SOCKET_ENOENT")]
		public const int SocketEnoent = -998;

		
		[Register ("SOCKET_ENOEXEC")]
		public const int SocketEnoexec = -992;

		
		[Register ("SOCKET_ENOLCK")]
		public const int SocketEnolck = -963;

		
		[Register ("SOCKET_ENOLINK")]
		public const int SocketEnolink = -933;

		
		[Register ("SOCKET_ENOMEDIUM")]
		public const int SocketEnomedium = -877;

		
		[Register ("SOCKET_ENOMEM")]
		public const int SocketEnomem = -988;

		
		[Register ("SOCKET_ENOMSG")]
		public const int SocketEnomsg = -958;

		
		[Register ("SOCKET_ENONET")]
		public const int SocketEnonet = -936;

		
		[Register ("SOCKET_ENOPKG")]
		public const int SocketEnopkg = -935;

		
		[Register ("SOCKET_ENOPROTOOPT")]
		public const int SocketEnoprotoopt = -908;

		
		[Register ("SOCKET_ENOSPC")]
		public const int SocketEnospc = -972;

		
		[Register ("SOCKET_ENOSR")]
		public const int SocketEnosr = -937;

		
		[Register ("SOCKET_ENOSTR")]
		public const int SocketEnostr = -940;

		
		[Register ("SOCKET_ENOSYS")]
		public const int SocketEnosys = -962;

		
		[Register ("SOCKET_ENOTBLK")]
		public const int SocketEnotblk = -985;

		
		[Register ("SOCKET_ENOTCONN")]
		public const int SocketEnotconn = -893;

		
		[Register ("SOCKET_ENOTDIR")]
		public const int SocketEnotdir = -980;

		
		[Register ("SOCKET_ENOTEMPTY")]
		public const int SocketEnotempty = -961;

		
		[Register ("SOCKET_ENOTNAM")]
		public const int SocketEnotnam = -882;

		
		[Register ("SOCKET_ENOTSOCK")]
		public const int SocketEnotsock = -912;

		
		[Register ("SOCKET_ENOTTY")]
		public const int SocketEnotty = -975;

		
		[Register ("SOCKET_ENOTUNIQ")]
		public const int SocketEnotuniq = -924;

		
		[Register ("SOCKET_ENXIO")]
		public const int SocketEnxio = -994;

		
		[Register ("SOCKET_EOPNOTSUPP")]
		public const int SocketEopnotsupp = -905;

		
		[Register ("SOCKET_EOVERFLOW")]
		public const int SocketEoverflow = -925;

		
		[Register ("SOCKET_EPERM")]
		public const int SocketEperm = -999;

		
		[Register ("SOCKET_EPFNOSUPPORT")]
		public const int SocketEpfnosupport = -904;

		
		[Register ("SOCKET_EPIPE")]
		public const int SocketEpipe = -968;

		
		[Register ("SOCKET_EPROTO")]
		public const int SocketEproto = -929;

		
		[Register ("SOCKET_EPROTONOSUPPORT")]
		public const int SocketEprotonosupport = -907;

		
		[Register ("SOCKET_EPROTOTYPE")]
		public const int SocketEprototype = -909;

		
		[Register ("SOCKET_ERANGE")]
		public const int SocketErange = -966;

		
		[Register ("SOCKET_EREMCHG")]
		public const int SocketEremchg = -922;

		
		[Register ("SOCKET_EREMOTE")]
		public const int SocketEremote = -934;

		
		[Register ("SOCKET_EREMOTEIO")]
		public const int SocketEremoteio = -879;

		
		[Register ("SOCKET_ERESTART")]
		public const int SocketErestart = -915;

		
		[Register ("SOCKET_EROFS")]
		public const int SocketErofs = -970;

		
		[Register ("SOCKET_ESHUTDOWN")]
		public const int SocketEshutdown = -892;

		
		[Register ("SOCKET_ESOCKTNOSUPPORT")]
		public const int SocketEsocktnosupport = -906;

		
		[Register ("SOCKET_ESPIPE")]
		public const int SocketEspipe = -971;

		
		[Register ("SOCKET_ESRCH")]
		public const int SocketEsrch = -997;

		
		[Register ("SOCKET_ESRMNT")]
		public const int SocketEsrmnt = -931;

		
		[Register ("SOCKET_ESTALE")]
		public const int SocketEstale = -884;

		
		[Register ("SOCKET_ESTRPIPE")]
		public const int SocketEstrpipe = -914;

		
		[Register ("SOCKET_ETIME")]
		public const int SocketEtime = -938;

		
		[Register ("SOCKET_ETIMEDOUT")]
		public const int SocketEtimedout = -890;

		
		[Register ("SOCKET_ETOOMANYREFS")]
		public const int SocketEtoomanyrefs = -891;

		
		[Register ("SOCKET_ETXTBSY")]
		public const int SocketEtxtbsy = -974;

		
		[Register ("SOCKET_EUCLEAN")]
		public const int SocketEuclean = -883;

		
		[Register ("SOCKET_EUNATCH")]
		public const int SocketEunatch = -951;

		
		[Register ("SOCKET_EUSERS")]
		public const int SocketEusers = -913;

		
		[Register ("SOCKET_EWOULDBLOCK")]
		public const int SocketEwouldblock = -989;

		
		[Register ("SOCKET_EXDEV")]
		public const int SocketExdev = -982;

		
		[Register ("SOCKET_EXFULL")]
		public const int SocketExfull = -946;

		
		/// <summary>
		/// SrOff and SrOn are sbyte, the C# type bound to a Java byte field; they widen to int
		/// implicitly, but storing an int into an sbyte needs an explicit cast.
		/// </summary>
		[Register ("SR_OFF")]
		public const sbyte SrOff = 0;

		
		[Register ("SR_ON")]
		public const sbyte SrOn = 1;

		
		/// <summary>
		/// Storage types are SD 1, NAND 2, no card 3; 0 has no name.
		/// </summary>
		[Register ("STORAGE_TYPE_NAND")]
		public const int StorageTypeNand = 2;

		
		[Register ("STORAGE_TYPE_NOCARD")]
		public const int StorageTypeNocard = 3;

		
		[Register ("STORAGE_TYPE_SD")]
		public const int StorageTypeSd = 1;

		
		[Register ("SUCCESS")]
		public const int Success = 0;

		
		/// <summary>
		/// Capability flags are long bits: bits 0 to 40 hold one feature each, from SupportUseEv =
		/// 1 to SupportMovieNightView = 2^40, and SupportUseAbout takes bit 63. A feature is
		/// present when (mask &amp; flag) != 0; a mask of 7 (1 + 2 + 4) reports EV, ISO and
		/// shutter.
		/// </summary>
		[Register ("SUPPORT_ASPECTRATIO_LIST")]
		public const long SupportAspectratioList = 549755813888L;

		
		[Register ("SUPPORT_MOVIE_NIGHT_VIEW")]
		public const long SupportMovieNightView = 1099511627776L;

		
		/// <summary>
		/// long.MinValue, bit 63 alone: any mask with it set is negative, so mask &gt; 0 or sorting
		/// masks by value misreads it; only (mask &amp; SupportUseAbout) != 0 finds it.
		/// </summary>
		[Register ("SUPPORT_USE_ABOUT")]
		public const long SupportUseAbout = -9223372036854775808L;

		
		[Register ("SUPPORT_USE_APERTURE")]
		public const long SupportUseAperture = 8L;

		
		[Register ("SUPPORT_USE_AUTO_SCENE_SUBITEM")]
		public const long SupportUseAutoSceneSubitem = 524288L;

		
		[Register ("SUPPORT_USE_BLINK")]
		public const long SupportUseBlink = 262144L;

		
		[Register ("SUPPORT_USE_CAPTURE_MODE")]
		public const long SupportUseCaptureMode = 32768L;

		
		[Register ("SUPPORT_USE_CAPTURE_SIZE")]
		public const long SupportUseCaptureSize = 512L;

		
		[Register ("SUPPORT_USE_CHANGE_WIFI_PWD")]
		public const long SupportUseChangeWifiPwd = 4294967296L;

		
		[Register ("SUPPORT_USE_CHANGE_WIFI_SSID")]
		public const long SupportUseChangeWifiSsid = 2147483648L;

		
		[Register ("SUPPORT_USE_COLOR_FILTER")]
		public const long SupportUseColorFilter = 8192L;

		
		[Register ("SUPPORT_USE_EIS")]
		public const long SupportUseEis = 137438953472L;

		
		[Register ("SUPPORT_USE_EV")]
		public const long SupportUseEv = 1L;

		
		[Register ("SUPPORT_USE_FACE_DETECT")]
		public const long SupportUseFaceDetect = 1048576L;

		
		[Register ("SUPPORT_USE_FLASH")]
		public const long SupportUseFlash = 256L;

		
		[Register ("SUPPORT_USE_FORMAT")]
		public const long SupportUseFormat = 268435456L;

		
		[Register ("SUPPORT_USE_FOV")]
		public const long SupportUseFov = 4096L;

		
		[Register ("SUPPORT_USE_IMAGE_QUALITY")]
		public const long SupportUseImageQuality = 2048L;

		
		[Register ("SUPPORT_USE_ISO")]
		public const long SupportUseIso = 2L;

		
		[Register ("SUPPORT_USE_LEVEL_SENSOR")]
		public const long SupportUseLevelSensor = 33554432L;

		
		[Register ("SUPPORT_USE_LOOP_RECORD_SUBITEM")]
		public const long SupportUseLoopRecordSubitem = 4194304L;

		
		[Register ("SUPPORT_USE_MOTION_DETECT")]
		public const long SupportUseMotionDetect = 8388608L;

		
		[Register ("SUPPORT_USE_MOVIE_SIZE")]
		public const long SupportUseMovieSize = 1024L;

		
		[Register ("SUPPORT_USE_OIS")]
		public const long SupportUseOis = 274877906944L;

		
		[Register ("SUPPORT_USE_OPERATE_MODE")]
		public const long SupportUseOperateMode = 131072L;

		
		[Register ("SUPPORT_USE_PERIOD_CAPTURE")]
		public const long SupportUsePeriodCapture = 32L;

		
		[Register ("SUPPORT_USE_POWER_SAVING")]
		public const long SupportUsePowerSaving = 536870912L;

		
		[Register ("SUPPORT_USE_RECORDING_TAKE_PICTURE")]
		public const long SupportUseRecordingTakePicture = 8589934592L;

		
		[Register ("SUPPORT_USE_RESET")]
		public const long SupportUseReset = 134217728L;

		
		[Register ("SUPPORT_USE_SAVE_RAW_FILE")]
		public const long SupportUseSaveRawFile = 2097152L;

		
		[Register ("SUPPORT_USE_SCENE")]
		public const long SupportUseScene = 16384L;

		
		[Register ("SUPPORT_USE_SELF_CAPTURE_MODE")]
		public const long SupportUseSelfCaptureMode = 65536L;

		
		[Register ("SUPPORT_USE_SHUTTER")]
		public const long SupportUseShutter = 4L;

		
		[Register ("SUPPORT_USE_STREAM_ENCODE_ATTRIBUTE")]
		public const long SupportUseStreamEncodeAttribute = 68719476736L;

		
		[Register ("SUPPORT_USE_TIME_LAPSE")]
		public const long SupportUseTimeLapse = 64L;

		
		[Register ("SUPPORT_USE_TOUCH_FOCUS")]
		public const long SupportUseTouchFocus = 17179869184L;

		
		[Register ("SUPPORT_USE_TOUCH_TAKE_PICTURE")]
		public const long SupportUseTouchTakePicture = 34359738368L;

		
		[Register ("SUPPORT_USE_UNFOLD_MODE")]
		public const long SupportUseUnfoldMode = 16777216L;

		
		[Register ("SUPPORT_USE_VIEW_FORCE_ROTATION")]
		public const long SupportUseViewForceRotation = 67108864L;

		
		[Register ("SUPPORT_USE_WB")]
		public const long SupportUseWb = 128L;

		
		[Register ("SUPPORT_USE_WIFI_SAVING")]
		public const long SupportUseWifiSaving = 1073741824L;

		
		[Register ("SUPPORT_USE_ZOOM")]
		public const long SupportUseZoom = 16L;

		
		/// <summary>
		/// The Syn values are int.MinValue + 2, + 3 and + 1 (heartbeat, notify, request). All three
		/// are below every acknowledgement code, so none of them equals one, and none equals
		/// int.MinValue, used by CapModePeriod and the other sign-bit flags.
		/// </summary>
		[Register ("SYN_HEARTBEAT")]
		public const int SynHeartbeat = -2147483646;

		
		[Register ("SYN_NOTIFY")]
		public const int SynNotify = -2147483645;

		
		[Register ("SYN_REQUEST")]
		public const int SynRequest = -2147483647;

		
		/// <summary>
		/// UDP port numbers: the client port 5176 is one above the server port 5175. Being const, a
		/// changed port reaches callers only after they are rebuilt.
		/// </summary>
		[Register ("UDPClientPort")]
		public const int UDPClientPort = 5176;

		
		[Register ("UDPServerPort")]
		public const int UDPServerPort = 5175;

		
		/// <summary>
		/// White-balance modes are int bits: bits 0 to 17 one each, from WbAuto = 1 to WbCwfIii =
		/// 131072, then WbCustom at bit 30 (1073741824) and WbBkt at bit 31, which as an int is
		/// int.MinValue and makes any mask holding it negative. Bits 18 to 29 have no name.
		/// </summary>
		[Register ("WB_4500K")]
		public const int Wb4500k = 32768;

		
		[Register ("WB_AUTO")]
		public const int WbAuto = 1;

		
		[Register ("WB_BKT")]
		public const int WbBkt = -2147483648;

		
		[Register ("WB_CLOUDY")]
		public const int WbCloudy = 4;

		
		[Register ("WB_CTTABLE")]
		public const int WbCttable = 16384;

		
		[Register ("WB_CUSTOM")]
		public const int WbCustom = 1073741824;

		
		[Register ("WB_CWF")]
		public const int WbCwf = 16;

		
		[Register ("WB_CWF_II")]
		public const int WbCwfIi = 2048;

		
		[Register ("WB_CWF_III")]
		public const int WbCwfIii = 131072;

		
		[Register ("WB_DAYLIGHT")]
		public const int WbDaylight = 2;

		
		[Register ("WB_DAYLIGHT_II")]
		public const int WbDaylightIi = 256;

		
		[Register ("WB_EXD_6500")]
		public const int WbExd6500 = 32;

		
		[Register ("WB_EXN_5000")]
		public const int WbExn5000 = 64;

		
		[Register ("WB_REFERENCE")]
		public const int WbReference = 1024;

		
		[Register ("WB_SHADE")]
		public const int WbShade = 8;

		
		[Register ("WB_STROBE")]
		public const int WbStrobe = 512;

		
		[Register ("WB_TUNGSTEN")]
		public const int WbTungsten = 128;

		
		[Register ("WB_TUNGSTEN_II")]
		public const int WbTungstenIi = 4096;

		
		[Register ("WB_TUNGSTEN_III")]
		public const int WbTungstenIii = 65536;

		
		[Register ("WB_WATER")]
		public const int WbWater = 8192;

		
		[Register ("WIFI_OIS_OFF")]
		public const int WifiOisOff = 1;

		
		[Register ("WIFI_OIS_ON")]
		public const int WifiOisOn = 2;


		/// <summary>
		/// Holds the JNI reference to the Java class; it starts as IntPtr.Zero and is filled by the
		/// first read of class_ref.
		/// </summary>
		internal static System.IntPtr java_class_handle;
		internal static System.IntPtr class_ref {
			get {
				// The field is passed by ref: while it is still zero, FindClass looks the class up
				// by its JNI name and stores the reference there; later reads get the stored
				// reference back instead of searching again.
				return JNIEnv.FindClass ("com/allavia/SDK/constant_id/AllaviaConstantsCmd", ref java_class_handle);
			}
		}

		/// <summary>
		/// Tells the Java.Lang.Object base which Java class this wrapper stands for; the base
		/// compares it with the class of the wrapped object to choose how calls into Java are
		/// dispatched.
		/// </summary>
		protected override System.IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The managed side of ThresholdClass; a GetType() that differs from this type marks a
		/// managed subclass, the same test the public constructor makes.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (AllaviaConstantsCmd); }
		}

		/// <summary>
		/// Wraps a Java object that already exists instead of creating one; transfer states whether
		/// this wrapper takes over the JNI reference it is given. The runtime and subclasses use it
		/// when the Java instance is made elsewhere.
		/// </summary>
		protected AllaviaConstantsCmd (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// JNI method id of the Java no-argument constructor, looked up on the first direct
		/// construction and reused afterwards.
		/// </summary>
		static IntPtr id_ctor;

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.constant_id']/class[@name='AllaviaConstantsCmd']/constructor[@name='AllaviaConstantsCmd' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe AllaviaConstantsCmd () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The handle can already be set when the runtime builds this wrapper for a Java object
			// created on the Java side; creating a second Java object then would leave this
			// wrapper pointing at the wrong one, so construction stops here.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass needs a Java object of its own Java type rather than of the
				// base Java class, so the instance is created from GetType() with the "()V"
				// signature; the id_ctor path below only builds this exact class.
				if (GetType () != typeof (AllaviaConstantsCmd)) {
					// Creation is split in two: StartCreateInstance allocates the Java object and
					// SetHandle takes ownership of the returned local reference before the Java
					// constructor runs, so FinishCreateInstance must come after SetHandle, since
					// it runs that constructor on the object Handle now holds.
					SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// The constructor id is looked up lazily and kept in id_ctor, so only the first
				// direct construction calls GetMethodID.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// Same two-step creation as the subclass branch, but against class_ref and the
				// cached constructor id; the local reference again passes to this wrapper before
				// the constructor runs.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

	}
}
