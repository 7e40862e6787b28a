/*
 * Mirrors a Java camera-information class for .NET on Android. It exposes a large set of int and
 * long constants, plus fourteen pairs of lookup methods that turn numeric codes into strings. In
 * each pair, the array form sends an int[] or long[] and receives a string[]. The _At form sends
 * one int or long and receives one string. Managed calls reach the Java object in Handle through
 * JNI method ids that are cached in static fields on first use. Calls from Java into a managed
 * subclass's overrides come back through the static n_ callbacks, whose delegates are also built
 * once and cached.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']"
	[Register ("com/allavia/SDK/aofcameralib/Allavia_CameraInfo",DoNotGenerateAcw=true)]
	public class Allavia_CameraInfo : global::Java.Lang.Object
	{
		/// <summary>
		/// BatteryCharging is 1, BatteryChargeFinish 2 and BatteryDischarge 3, so the three battery
		/// states are distinct small codes that compare with ==; PowerSupply, declared further
		/// down, is 4, a value none of these three uses.
		/// </summary>
		[Register ("BATTERY_CHARGE_FINISH")]
		public const int BatteryChargeFinish = 2;
		[Register ("BATTERY_CHARGING")]
		public const int BatteryCharging = 1;
		[Register ("BATTERY_DISCHARGE")]
		public const int BatteryDischarge = 3;
		/// <summary>
		/// Each CS_nM constant is the single bit 1 &lt;&lt; n, from Cs1m = 2 (bit 1) up to Cs24m =
		/// 16777216 (bit 24), and Cs03m takes bit 0. No two share a bit, so several sizes fit in
		/// one int mask. For example, Cs3m | Cs5m = 8 | 32 = 40, and (40 &amp; Cs5m) != 0 tests
		/// membership.
		/// </summary>
		[Register ("CS_03M")]
		public const int Cs03m = 1;
		[Register ("CS_10M")]
		public const int Cs10m = 1024;
		[Register ("CS_11M")]
		public const int Cs11m = 2048;
		[Register ("CS_12M")]
		public const int Cs12m = 4096;
		[Register ("CS_13M")]
		public const int Cs13m = 8192;
		[Register ("CS_14M")]
		public const int Cs14m = 16384;
		[Register ("CS_15M")]
		public const int Cs15m = 32768;
		[Register ("CS_16M")]
		public const int Cs16m = 65536;
		[Register ("CS_17M")]
		public const int Cs17m = 131072;
		[Register ("CS_18M")]
		public const int Cs18m = 262144;
		[Register ("CS_19M")]
		public const int Cs19m = 524288;
		[Register ("CS_1M")]
		public const int Cs1m = 2;
		[Register ("CS_20M")]
		public const int Cs20m = 1048576;
		[Register ("CS_21M")]
		public const int Cs21m = 2097152;
		[Register ("CS_22M")]
		public const int Cs22m = 4194304;
		[Register ("CS_23M")]
		public const int Cs23m = 8388608;
		[Register ("CS_24M")]
		public const int Cs24m = 16777216;
		[Register ("CS_2M")]
		public const int Cs2m = 4;
		[Register ("CS_3M")]
		public const int Cs3m = 8;
		[Register ("CS_4M")]
		public const int Cs4m = 16;
		[Register ("CS_5M")]
		public const int Cs5m = 32;
		[Register ("CS_6M")]
		public const int Cs6m = 64;
		[Register ("CS_7M")]
		public const int Cs7m = 128;
		[Register ("CS_8M")]
		public const int Cs8m = 256;
		[Register ("CS_9M")]
		public const int Cs9m = 512;
		/// <summary>
		/// The four aspect-ratio codes are plain values 1 to 4, not bits: CsAspectratio43 = 1,
		/// CsAspectratio32 = 2, CsAspectratio169 = 3 and CsAspectratio11 = 4. They compare with ==
		/// and cannot be OR-ed into a set; note that CsAspectratio43 and Cs03m are both 1, so a
		/// bare 1 only means something in its context.
		/// </summary>
		[Register ("CS_ASPECTRATIO_16_9")]
		public const int CsAspectratio169 = 3;
		[Register ("CS_ASPECTRATIO_1_1")]
		public const int CsAspectratio11 = 4;
		[Register ("CS_ASPECTRATIO_3_2")]
		public const int CsAspectratio32 = 2;
		[Register ("CS_ASPECTRATIO_4_3")]
		public const int CsAspectratio43 = 1;
		/// <summary>
		/// Every DSC_ACTION, DSC_ERR, DSC_INTERRUPT, DSC_MSG and DSC_NOTIFY constant is negative,
		/// and, checked one by one, no two of them share a value. One switch over an incoming int
		/// can therefore tell each of them apart, and none can collide with the non-negative
		/// DSC_STATUS and DSC_EP_ORIENTATION codes.
		/// </summary>
		[Register ("DSC_ACTION_CAP_FINAL")]
		public const int DscActionCapFinal = -1879048169;
		[Register ("DSC_ACTION_CAP_READY")]
		public const int DscActionCapReady = -1879048171;
		[Register ("DSC_ACTION_CAP_START")]
		public const int DscActionCapStart = -1879048173;
		[Register ("DSC_ACTION_ENABLE_OP_MODE")]
		public const int DscActionEnableOpMode = -1879048155;
		[Register ("DSC_ACTION_FINAL")]
		public const int DscActionFinal = -1879048167;
		[Register ("DSC_ACTION_PLAY_FINAL")]
		public const int DscActionPlayFinal = -1879048156;
		[Register ("DSC_ACTION_REC_FINAL")]
		public const int DscActionRecFinal = -1879048168;
		[Register ("DSC_ACTION_REC_READY")]
		public const int DscActionRecReady = -1879048170;
		[Register ("DSC_ACTION_REC_START")]
		public const int DscActionRecStart = -1879048172;
		/// <summary>
		/// Orientation codes run 0 to 3, and each value times 90 equals the number in its name; for
		/// example, DscEpOrientation270 = 3 and 3 * 90 = 270.
		/// </summary>
		[Register ("DSC_EP_ORIENTATION_0")]
		public const int DscEpOrientation0 = 0;
		[Register ("DSC_EP_ORIENTATION_180")]
		public const int DscEpOrientation180 = 2;
		[Register ("DSC_EP_ORIENTATION_270")]
		public const int DscEpOrientation270 = 3;
		[Register ("DSC_EP_ORIENTATION_90")]
		public const int DscEpOrientation90 = 1;
		[Register ("DSC_ERR_AV_IN")]
		public const int DscErrAvIn = -1879048185;
		[Register ("DSC_ERR_AV_OUT")]
		public const int DscErrAvOut = -1879048184;
		[Register ("DSC_ERR_BATTERY_END_LEVEL")]
		public const int DscErrBatteryEndLevel = -1879048176;
		/// <summary>
		/// DscErrBatteryTemper, DscErrPowerSaving and DscErrWifiSaving lie at -1879035903 to
		/// -1879035901, apart from most error codes. The lens codes lie at -1879039999 to
		/// -1879039997, and DscErrCardIsNotFormat is alone at -1879044095. Matching errors by a
		/// numeric range rather than by each constant would miss these.
		/// </summary>
		[Register ("DSC_ERR_BATTERY_TEMPER")]
		public const int DscErrBatteryTemper = -1879035903;
		[Register ("DSC_ERR_BUSY_REJECT")]
		public const int DscErrBusyReject = -1879048174;
		[Register ("DSC_ERR_CARD_IN")]
		public const int DscErrCardIn = -1879048183;
		[Register ("DSC_ERR_CARD_IS_NOT_FORMAT")]
		public const int DscErrCardIsNotFormat = -1879044095;
		[Register ("DSC_ERR_CARD_OUT")]
		public const int DscErrCardOut = -1879048182;
		[Register ("DSC_ERR_DC_IN")]
		public const int DscErrDcIn = -1879048177;
		[Register ("DSC_ERR_DC_OUT")]
		public const int DscErrDcOut = -1879048157;
		[Register ("DSC_ERR_DISK_FAIL")]
		public const int DscErrDiskFail = -1879048191;
		[Register ("DSC_ERR_DISK_FULL")]
		public const int DscErrDiskFull = -1879048190;
		[Register ("DSC_ERR_DISK_PROTECT")]
		public const int DscErrDiskProtect = -1879048188;
		[Register ("DSC_ERR_HDMI_IN")]
		public const int DscErrHdmiIn = -1879048181;
		[Register ("DSC_ERR_HDMI_OUT")]
		public const int DscErrHdmiOut = -1879048180;
		[Register ("DSC_ERR_HIGH_FPS")]
		public const int DscErrHighFps = -1879048158;
		[Register ("DSC_ERR_LENS_ERROR")]
		public const int DscErrLensError = -1879048186;
		[Register ("DSC_ERR_LENS_PARKING")]
		public const int DscErrLensParking = -1879039999;
		[Register ("DSC_ERR_LENS_REINSTALL")]
		public const int DscErrLensReinstall = -1879039997;
		[Register ("DSC_ERR_LENS_UNSUPPORT")]
		public const int DscErrLensUnsupport = -1879039998;
		[Register ("DSC_ERR_MAX_FOLDER")]
		public const int DscErrMaxFolder = -1879048187;
		[Register ("DSC_ERR_MDL")]
		public const int DscErrMdl = -1879048175;
		[Register ("DSC_ERR_NAND_FULL")]
		public const int DscErrNandFull = -1879048189;
		[Register ("DSC_ERR_POWER_SAVING")]
		public const int DscErrPowerSaving = -1879035902;
		[Register ("DSC_ERR_SIZE_LIMIT")]
		public const int DscErrSizeLimit = -1879048162;
		[Register ("DSC_ERR_SLOW_CARD")]
		public const int DscErrSlowCard = -1879048163;
		[Register ("DSC_ERR_TIME_LIMIT")]
		public const int DscErrTimeLimit = -1879048164;
		[Register ("DSC_ERR_USB_IN")]
		public const int DscErrUsbIn = -1879048179;
		[Register ("DSC_ERR_USB_OUT")]
		public const int DscErrUsbOut = -1879048178;
		[Register ("DSC_ERR_WIFI_SAVING")]
		public const int DscErrWifiSaving = -1879035901;
		[Register ("DSC_INTERRUPT_EVENT")]
		public const int DscInterruptEvent = -1879048165;
		[Register ("DSC_MSG_FW_UPDATE_FAIL")]
		public const int DscMsgFwUpdateFail = -1879048159;
		[Register ("DSC_MSG_FW_UPDATE_SUCCESS")]
		public const int DscMsgFwUpdateSuccess = -1879048160;
		[Register ("DSC_MSG_POWER_OFF")]
		public const int DscMsgPowerOff = -1879048166;
		[Register ("DSC_NOTIFY_POSITION_RESULT")]
		public const int DscNotifyPositionResult = -1879048161;
		/// <summary>
		/// DscStatusAll is 0, and the individual status ids run from 5 (DscStatusProtocolVer) to 19
		/// (DscStatusIdEisInfo) with no gaps. Values 1 to 4 belong to no constant in this class.
		/// </summary>
		[Register ("DSC_STATUS_ALL")]
		public const int DscStatusAll = 0;
		[Register ("DSC_STATUS_BATTERY_STATUS")]
		public const int DscStatusBatteryStatus = 9;
		[Register ("DSC_STATUS_BATTERY_USAGE")]
		public const int DscStatusBatteryUsage = 8;
		[Register ("DSC_STATUS_CAPTURE_NUMBEROFSHOTS")]
		public const int DscStatusCaptureNumberofshots = 11;
		[Register ("DSC_STATUS_EP_ORIENTATION")]
		public const int DscStatusEpOrientation = 14;
		[Register ("DSC_STATUS_FLASH_STATUS")]
		public const int DscStatusFlashStatus = 12;
		[Register ("DSC_STATUS_G_SENSOR_ACC")]
		public const int DscStatusGSensorAcc = 17;
		[Register ("DSC_STATUS_G_SENSOR_ANGLE")]
		public const int DscStatusGSensorAngle = 18;
		[Register ("DSC_STATUS_ID_EIS_INFO")]
		public const int DscStatusIdEisInfo = 19;
		[Register ("DSC_STATUS_LIVE_STATUS")]
		public const int DscStatusLiveStatus = 15;
		[Register ("DSC_STATUS_NETWORK_STATUS")]
		public const int DscStatusNetworkStatus = 7;
		[Register ("DSC_STATUS_OPERAT_MODE")]
		public const int DscStatusOperatMode = 6;
		[Register ("DSC_STATUS_PROTOCOL_VER")]
		public const int DscStatusProtocolVer = 5;
		[Register ("DSC_STATUS_REMAINING_RECORD_TIME")]
		public const int DscStatusRemainingRecordTime = 10;
		[Register ("DSC_STATUS_STORAGE_TYPE")]
		public const int DscStatusStorageType = 13;
		[Register ("DSC_STATUS_TOTAL_RECORD_TIME")]
		public const int DscStatusTotalRecordTime = 16;
		/// <summary>
		/// EisDisable and EisOff are both 1L, and EisEnable and EisOn are both 2L, so each pair is
		/// interchangeable in comparisons. They are declared long, so storing one in an int needs
		/// an explicit cast.
		/// </summary>
		[Register ("EIS_DISABLE")]
		public const long EisDisable = 1L;
		[Register ("EIS_ENABLE")]
		public const long EisEnable = 2L;
		[Register ("EIS_OFF")]
		public const long EisOff = 1L;
		[Register ("EIS_ON")]
		public const long EisOn = 2L;
		/// <summary>
		/// EV codes are indices, not bits: EvN30 = 0 rises by one through EvN03 = 8, EvP00 = 9 is
		/// the middle, and EvP30 = 18 is the top. EvCount = 19 is exactly the number of EV_ steps
		/// and can size an array indexed by these codes.
		/// </summary>
		[Register ("EV_COUNT")]
		public const int EvCount = 19;
		[Register ("EV_N03")]
		public const int EvN03 = 8;
		[Register ("EV_N07")]
		public const int EvN07 = 7;
		[Register ("EV_N10")]
		public const int EvN10 = 6;
		[Register ("EV_N13")]
		public const int EvN13 = 5;
		[Register ("EV_N17")]
		public const int EvN17 = 4;
		[Register ("EV_N20")]
		public const int EvN20 = 3;
		[Register ("EV_N23")]
		public const int EvN23 = 2;
		[Register ("EV_N27")]
		public const int EvN27 = 1;
		[Register ("EV_N30")]
		public const int EvN30 = 0;
		[Register ("EV_P00")]
		public const int EvP00 = 9;
		[Register ("EV_P03")]
		public const int EvP03 = 10;
		[Register ("EV_P07")]
		public const int EvP07 = 11;
		[Register ("EV_P10")]
		public const int EvP10 = 12;
		[Register ("EV_P13")]
		public const int EvP13 = 13;
		[Register ("EV_P17")]
		public const int EvP17 = 14;
		[Register ("EV_P20")]
		public const int EvP20 = 15;
		[Register ("EV_P23")]
		public const int EvP23 = 16;
		[Register ("EV_P27")]
		public const int EvP27 = 17;
		[Register ("EV_P30")]
		public const int EvP30 = 18;
		/// <summary>
		/// Flash codes other than FlashNotSupport are single bits from 1 (FlashOff) to 512
		/// (FlashRedeyeFront), so modes can be combined; for example, FlashOff | FlashAuto |
		/// FlashOn = 1 | 2 | 4 = 7. FlashNotSupport is int.MinValue, the sign bit alone, so it
		/// overlaps none of them, and any mask holding it is negative.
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
		/// FOV codes are the four low bits 1, 2, 4 and 8, so for example FovUltraWide | FovNarrow =
		/// 5 is a valid two-member mask.
		/// </summary>
		[Register ("FOV_CROP")]
		public const int FovCrop = 8;
		[Register ("FOV_MEDIUM")]
		public const int FovMedium = 2;
		[Register ("FOV_NARROW")]
		public const int FovNarrow = 4;
		[Register ("FOV_ULTRA_WIDE")]
		public const int FovUltraWide = 1;
		/// <summary>
		/// Info ids are 0 for InfoIdAll and then each value from 1 to 34 exactly once. InfoIdMax =
		/// 35 is one past the last id, so a single valid id satisfies 0 &lt; id &lt; InfoIdMax.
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
		/// <summary>
		/// ISO codes are indices: IsoAuto = 0, then Iso100 = 1 through Iso12800 = 8. IsoCount = 9
		/// equals the number of ISO_ codes, counting IsoAuto.
		/// </summary>
		[Register ("ISO_100")]
		public const int Iso100 = 1;
		[Register ("ISO_12800")]
		public const int Iso12800 = 8;
		[Register ("ISO_1600")]
		public const int Iso1600 = 5;
		[Register ("ISO_200")]
		public const int Iso200 = 2;
		[Register ("ISO_3200")]
		public const int Iso3200 = 6;
		[Register ("ISO_400")]
		public const int Iso400 = 3;
		[Register ("ISO_6400")]
		public const int Iso6400 = 7;
		[Register ("ISO_800")]
		public const int Iso800 = 4;
		[Register ("ISO_AUTO")]
		public const int IsoAuto = 0;
		[Register ("ISO_COUNT")]
		public const int IsoCount = 9;
		/// <summary>
		/// Loop-record codes are the single bits 1, 2, 4 and 8, held as long. Their bit order is
		/// not their duration order: LoopRecord2Min = 8, while LoopRecord5Min = 2 and
		/// LoopRecord10Min = 4. A comparison such as a &lt; b therefore does not rank durations.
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
		/// Each MOV_ constant is a distinct single bit of a long, from MovQvgaFps15 = 1L (bit 0) up
		/// to MOV2880x2880FPS30 = 4398046511104L (bit 42). Bits 31 and above, starting with
		/// MOV1440x1440FPS30 = 2147483648L, do not fit a positive int, so these codes need a long
		/// and must not be narrowed to int.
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
		/// <summary>
		/// Within one resolution, the 15, 30, 60 and 120 frame-rate bits are adjacent and rise with
		/// the rate. For example, MovHdFps15 = 2^17, MovHdFps30 = 2^18, MovHdFps60 = 2^19 and
		/// MovHdFps120 = 2^20.
		/// </summary>
		[Register ("MOV_HD_FPS120")]
		public const long MovHdFps120 = 1048576L;
		[Register ("MOV_HD_FPS15")]
		public const long MovHdFps15 = 131072L;
		[Register ("MOV_HD_FPS30")]
		public const long MovHdFps30 = 262144L;
		[Register ("MOV_HD_FPS60")]
		public const long MovHdFps60 = 524288L;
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
		[Register ("POWER_SUPPLY")]
		public const int PowerSupply = 4;
		/// <summary>
		/// Private-profile types are 0 for all and 1 to 3 for the single kinds; they are plain
		/// indices, not bits.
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
		/// Scene codes other than SceneOff are fourteen single bits from 1 (SceneHandheldNight) to
		/// 8192 (SceneParty). SceneOff = 0 holds no bit, so (mask &amp; SceneOff) is always 0; test
		/// for it with mask == SceneOff instead.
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
		/// <summary>
		/// Self-capture codes are SelfTimerOff = 0, SelfTimer2s = 1, SelfTimer10s = 2 and SelfSmile
		/// = 4; no constant here uses 3.
		/// </summary>
		[Register ("SELF_SMILE")]
		public const int SelfSmile = 4;
		[Register ("SELF_TIMER_10S")]
		public const int SelfTimer10s = 2;
		[Register ("SELF_TIMER_2S")]
		public const int SelfTimer2s = 1;
		[Register ("SELF_TIMER_OFF")]
		public const int SelfTimerOff = 0;
		/// <summary>
		/// Shutter codes fill the indices 0 to 50 with no gaps. ShutterVal1500 holds 50, the last
		/// index, after ShutterVal30s = 49, rather than sitting between ShutterVal1600 = 2 and
		/// ShutterVal1200 = 3.
		/// </summary>
		[Register ("SHUTTER_VAL_10")]
		public const int ShutterVal10 = 24;
		[Register ("SHUTTER_VAL_100")]
		public const int ShutterVal100 = 14;
		[Register ("SHUTTER_VAL_1000")]
		public const int ShutterVal1000 = 4;
		[Register ("SHUTTER_VAL_10S")]
		public const int ShutterVal10s = 44;
		[Register ("SHUTTER_VAL_1200")]
		public const int ShutterVal1200 = 3;
		[Register ("SHUTTER_VAL_125")]
		public const int ShutterVal125 = 13;
		[Register ("SHUTTER_VAL_13")]
		public const int ShutterVal13 = 23;
		[Register ("SHUTTER_VAL_13S")]
		public const int ShutterVal13s = 45;
		[Register ("SHUTTER_VAL_15")]
		public const int ShutterVal15 = 22;
		[Register ("SHUTTER_VAL_1500")]
		public const int ShutterVal1500 = 50;
		[Register ("SHUTTER_VAL_15S")]
		public const int ShutterVal15s = 46;
		[Register ("SHUTTER_VAL_160")]
		public const int ShutterVal160 = 12;
		[Register ("SHUTTER_VAL_1600")]
		public const int ShutterVal1600 = 2;
		[Register ("SHUTTER_VAL_1P3")]
		public const int ShutterVal1p3 = 33;
		[Register ("SHUTTER_VAL_1P3S")]
		public const int ShutterVal1p3s = 35;
		[Register ("SHUTTER_VAL_1P5S")]
		public const int ShutterVal1p5s = 36;
		[Register ("SHUTTER_VAL_1P6")]
		public const int ShutterVal1p6 = 32;
		[Register ("SHUTTER_VAL_1S")]
		public const int ShutterVal1s = 34;
		[Register ("SHUTTER_VAL_2")]
		public const int ShutterVal2 = 31;
		[Register ("SHUTTER_VAL_20")]
		public const int ShutterVal20 = 21;
		[Register ("SHUTTER_VAL_200")]
		public const int ShutterVal200 = 11;
		[Register ("SHUTTER_VAL_2000")]
		public const int ShutterVal2000 = 1;
		[Register ("SHUTTER_VAL_20S")]
		public const int ShutterVal20s = 47;
		[Register ("SHUTTER_VAL_25")]
		public const int ShutterVal25 = 20;
		[Register ("SHUTTER_VAL_250")]
		public const int ShutterVal250 = 10;
		[Register ("SHUTTER_VAL_25S")]
		public const int ShutterVal25s = 48;
		[Register ("SHUTTER_VAL_2P5")]
		public const int ShutterVal2p5 = 30;
		[Register ("SHUTTER_VAL_2P5S")]
		public const int ShutterVal2p5s = 38;
		[Register ("SHUTTER_VAL_2S")]
		public const int ShutterVal2s = 37;
		[Register ("SHUTTER_VAL_3")]
		public const int ShutterVal3 = 29;
		[Register ("SHUTTER_VAL_30")]
		public const int ShutterVal30 = 19;
		[Register ("SHUTTER_VAL_30S")]
		public const int ShutterVal30s = 49;
		[Register ("SHUTTER_VAL_320")]
		public const int ShutterVal320 = 9;
		[Register ("SHUTTER_VAL_3S")]
		public const int ShutterVal3s = 39;
		[Register ("SHUTTER_VAL_4")]
		public const int ShutterVal4 = 28;
		[Register ("SHUTTER_VAL_40")]
		public const int ShutterVal40 = 18;
		[Register ("SHUTTER_VAL_400")]
		public const int ShutterVal400 = 8;
		[Register ("SHUTTER_VAL_4000")]
		public const int ShutterVal4000 = 0;
		[Register ("SHUTTER_VAL_4S")]
		public const int ShutterVal4s = 40;
		[Register ("SHUTTER_VAL_5")]
		public const int ShutterVal5 = 27;
		[Register ("SHUTTER_VAL_50")]
		public const int ShutterVal50 = 17;
		[Register ("SHUTTER_VAL_500")]
		public const int ShutterVal500 = 7;
		[Register ("SHUTTER_VAL_5S")]
		public const int ShutterVal5s = 41;
		[Register ("SHUTTER_VAL_6")]
		public const int ShutterVal6 = 26;
		[Register ("SHUTTER_VAL_60")]
		public const int ShutterVal60 = 16;
		[Register ("SHUTTER_VAL_600")]
		public const int ShutterVal600 = 6;
		[Register ("SHUTTER_VAL_6S")]
		public const int ShutterVal6s = 42;
		[Register ("SHUTTER_VAL_8")]
		public const int ShutterVal8 = 25;
		[Register ("SHUTTER_VAL_80")]
		public const int ShutterVal80 = 15;
		[Register ("SHUTTER_VAL_800")]
		public const int ShutterVal800 = 5;
		[Register ("SHUTTER_VAL_8S")]
		public const int ShutterVal8s = 43;
		/// <summary>
		/// Storage types are StorageTypeSd = 1, StorageTypeNand = 2 and StorageTypeNocard = 3; 0 is
		/// not used by any of them.
		/// </summary>
		[Register ("STORAGE_TYPE_NAND")]
		public const int StorageTypeNand = 2;
		[Register ("STORAGE_TYPE_NOCARD")]
		public const int StorageTypeNocard = 3;
		[Register ("STORAGE_TYPE_SD")]
		public const int StorageTypeSd = 1;
		/// <summary>
		/// Unfold modes use each index from 1 to 7 once and are declared here alphabetically, not
		/// in numeric order.
		/// </summary>
		[Register ("UNFOLD_MODE_DOME")]
		public const int UnfoldModeDome = 4;
		[Register ("UNFOLD_MODE_FRONT")]
		public const int UnfoldModeFront = 1;
		[Register ("UNFOLD_MODE_INDOME")]
		public const int UnfoldModeIndome = 6;
		[Register ("UNFOLD_MODE_PANORAMA")]
		public const int UnfoldModePanorama = 5;
		[Register ("UNFOLD_MODE_QUAD")]
		public const int UnfoldModeQuad = 7;
		[Register ("UNFOLD_MODE_RING")]
		public const int UnfoldModeRing = 3;
		[Register ("UNFOLD_MODE_SEG")]
		public const int UnfoldModeSeg = 2;
		/// <summary>
		/// White-balance codes are single bits. Values 1 through 131072 fill bits 0 to 17 with no
		/// gap, WbCustom takes bit 30, and WbBkt is the sign bit (int.MinValue), so any mask that
		/// includes WbBkt is negative.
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
		/// <summary>
		/// ZoomNone = 0 holds no bit, while ZoomOpt = 1, ZoomDig = 2 and ZoomHyb = 4 are separate
		/// bits. Combinations such as ZoomOpt | ZoomDig = 3 can therefore be held in one int.
		/// </summary>
		[Register ("ZOOM_DIG")]
		public const int ZoomDig = 2;
		[Register ("ZOOM_HYB")]
		public const int ZoomHyb = 4;
		[Register ("ZOOM_NONE")]
		public const int ZoomNone = 0;
		[Register ("ZOOM_OPT")]
		public const int ZoomOpt = 1;

		/// <summary>
		/// Cached JNI reference to the Java class. It stays IntPtr.Zero until class_ref is first
		/// read, and 'new' hides the same-named base member so this class keeps its own cache.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				// FindClass receives the cache by ref, so the class lookup happens once and later
				// reads return the stored handle.
				return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/Allavia_CameraInfo", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark this class as the dispatch boundary. Each wrapper
		/// method compares GetType() with ThresholdType, and when the object is a managed subclass,
		/// it calls the Java method non-virtually on ThresholdClass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Allavia_CameraInfo); }
		}

		/// <summary>
		/// Wraps a Java object that already exists, so no Java constructor runs here; transfer
		/// tells the base how to own javaReference.
		/// </summary>
		protected Allavia_CameraInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Method id of the Java (I)V constructor; it is fetched on the first plain construction
		/// and then reused.
		/// </summary>
		static IntPtr id_ctor_I;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/constructor[@name='Allavia_CameraInfo' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register (".ctor", "(I)V", "")]
		public Allavia_CameraInfo (int p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already present when the Java side created the object first and is now
			// attaching this managed peer, so building a second Java object would be wrong.
			if (Handle != IntPtr.Zero)
				return;

			// For a managed subclass, the Java instance is created from the subclass's own type so
			// that Java-side virtual calls reach its overrides. The cached id_ctor_I below belongs
			// to this exact class only.
			if (GetType () != typeof (Allavia_CameraInfo)) {
				// Construction runs in two steps. StartCreateInstance yields the new object's
				// local reference, which SetHandle takes over with TransferLocalRef.
				// FinishCreateInstance then runs the (I)V constructor with p0, so the handle is
				// already stored when the Java constructor runs.
				SetHandle (
					JNIEnv.StartCreateInstance (GetType (), "(I)V", new JValue (p0)),
					JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(I)V", new JValue (p0));
				return;
			}
			// Fetched lazily against class_ref; a zero value means no plain construction with an
			// int argument has happened yet.
			if (id_ctor_I == IntPtr.Zero)
				id_ctor_I = JNIEnv.GetMethodID (class_ref, "<init>", "(I)V");
			SetHandle (
				JNIEnv.StartCreateInstance (class_ref, id_ctor_I, new JValue (p0)),
				JniHandleOwnership.TransferLocalRef);
			// Finishes with the same id and argument that started the instance, so the (I)V
			// constructor receives p0 exactly once.
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_I, new JValue (p0));
		}

		/// <summary>
		/// Method id of the no-argument ()V constructor, cached on first use like id_ctor_I.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/constructor[@name='Allavia_CameraInfo' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public Allavia_CameraInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early return as the int constructor: a peer that Java already created keeps its
			// existing handle.
			if (Handle != IntPtr.Zero)
				return;

			// A subclass must be created through its own type and the ()V signature; using id_ctor
			// here would build a plain instance of this class instead.
			if (GetType () != typeof (Allavia_CameraInfo)) {
				SetHandle (
					JNIEnv.StartCreateInstance (GetType (), "()V"),
					JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			// Same two-step creation as the (I)V constructor, with no arguments; the local
			// reference is handed over with TransferLocalRef before the constructor runs.
			SetHandle (
				JNIEnv.StartCreateInstance (class_ref, id_ctor),
				JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		/// <summary>
		/// Cached callback delegate for the ASPECT array method. It is null until the handler
		/// getter first runs and reused after that.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_ASPECT_Content_arrayI;
#pragma warning disable 0169
		/// <summary>
		/// This getter is named in the third argument of the Register attribute on
		/// ALLAVIA_GetDSC_ASPECT_Content. It hands the runtime the delegate that lets Java call
		/// n_ALLAVIA_GetDSC_ASPECT_Content_arrayI when a subclass overrides the method. The Func
		/// shape is (JNI environment, this handle, array handle) returning an array handle.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_ASPECT_Content_arrayIHandler ()
		{
			if (cb_ALLAVIA_GetDSC_ASPECT_Content_arrayI == null)
				cb_ALLAVIA_GetDSC_ASPECT_Content_arrayI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ALLAVIA_GetDSC_ASPECT_Content_arrayI);
			return cb_ALLAVIA_GetDSC_ASPECT_Content_arrayI;
		}

		/// <summary>
		/// Java calls this when a managed subclass overrides ALLAVIA_GetDSC_ASPECT_Content. The
		/// Java array is copied into a managed array, and any changes the override makes are copied
		/// back so the Java caller sees them.
		/// </summary>
		static IntPtr n_ALLAVIA_GetDSC_ASPECT_Content_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Resolves the managed peer for the Java this with DoNotTransfer, so the JNI reference
			// stays owned by Java.
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer leaves native_p0 in Java's hands, because the same Java array is
			// written to again after the override returns.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			// The override's string[] becomes a fresh Java String[]; its handle is the value Java
			// receives.
			IntPtr __ret = JNIEnv.NewArray (__this.ALLAVIA_GetDSC_ASPECT_Content (p0));
			// Skipped when the Java caller passed null, because there is then no managed array to
			// copy from and no Java array to copy into.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id of the Java method taking int[] and returning String[], as the
		/// ([I)[Ljava/lang/String; descriptor states; it is zero until the first call.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_ASPECT_Content_arrayI;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_ASPECT_Content' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("ALLAVIA_GetDSC_ASPECT_Content", "([I)[Ljava/lang/String;", "GetALLAVIA_GetDSC_ASPECT_Content_arrayIHandler")]
		public virtual unsafe string[] ALLAVIA_GetDSC_ASPECT_Content (int[] p0)
		{
			// Looked up once against class_ref and shared by every later call on any instance.
			if (id_ALLAVIA_GetDSC_ASPECT_Content_arrayI == IntPtr.Zero)
				id_ALLAVIA_GetDSC_ASPECT_Content_arrayI = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_ASPECT_Content", "([I)[Ljava/lang/String;");
			// p0 is copied into a new Java int array for the call; Java sees and may change only
			// that copy.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			string[] __ret;
			// For this exact type, a normal virtual call is used. For a managed subclass, a
			// virtual call would land back in its own override and recurse, so the else branch
			// calls this class's Java method non-virtually on ThresholdClass, fetching that id on
			// each call. GetArray turns the returned String[] into string[] and frees the local
			// reference.
			if (GetType () == ThresholdType)
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_ASPECT_Content_arrayI, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			else
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_ASPECT_Content", "([I)[Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			// Copies the Java array's contents back into p0, so changes made on the Java side
			// reach the caller, then releases the temporary array. With a null p0, both steps are
			// skipped.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Cached callback delegate for the single-int ASPECT lookup, built once by the getter
		/// below.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_ASPECT_Content_At_I;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of ALLAVIA_GetDSC_ASPECT_Content_At. Its Func shape (JNI
		/// environment, this handle, int) → string handle matches the (I)Ljava/lang/String;
		/// descriptor.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_ASPECT_Content_At_IHandler ()
		{
			if (cb_ALLAVIA_GetDSC_ASPECT_Content_At_I == null)
				cb_ALLAVIA_GetDSC_ASPECT_Content_At_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_ALLAVIA_GetDSC_ASPECT_Content_At_I);
			return cb_ALLAVIA_GetDSC_ASPECT_Content_At_I;
		}

		/// <summary>
		/// Java's entry point into an overriding subclass: it resolves the peer, calls the virtual
		/// method, and returns the result as a new Java string handle. The int needs no conversion.
		/// </summary>
		static IntPtr n_ALLAVIA_GetDSC_ASPECT_Content_At_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ALLAVIA_GetDSC_ASPECT_Content_At (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method id for the single-int ASPECT lookup; it is zero until the first managed
		/// call.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_ASPECT_Content_At_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_ASPECT_Content_At' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("ALLAVIA_GetDSC_ASPECT_Content_At", "(I)Ljava/lang/String;", "GetALLAVIA_GetDSC_ASPECT_Content_At_IHandler")]
		public virtual unsafe string ALLAVIA_GetDSC_ASPECT_Content_At (int p0)
		{
			if (id_ALLAVIA_GetDSC_ASPECT_Content_At_I == IntPtr.Zero)
				id_ALLAVIA_GetDSC_ASPECT_Content_At_I = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_ASPECT_Content_At", "(I)Ljava/lang/String;");
			// Uses the same dispatch rule as the array form: a virtual call for this exact type
			// and a non-virtual call on ThresholdClass for a subclass. GetString copies the Java
			// String into a managed string and frees the local reference. No argument cleanup is
			// needed because p0 is a plain int.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_ASPECT_Content_At_I, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_ASPECT_Content_At", "(I)Ljava/lang/String;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached callback delegate for the COLORFILTER array method. Unlike the int-based groups,
		/// this group carries long values, marked J in JNI descriptors.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_COLORFILTER_Content_arrayJ;
#pragma warning disable 0169
		/// <summary>
		/// Supplies the delegate for Java to reach an override of
		/// ALLAVIA_GetDSC_COLORFILTER_Content. It is created on the first request so that
		/// registration never builds a second wrapper.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_COLORFILTER_Content_arrayJHandler ()
		{
			if (cb_ALLAVIA_GetDSC_COLORFILTER_Content_arrayJ == null)
				cb_ALLAVIA_GetDSC_COLORFILTER_Content_arrayJ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ALLAVIA_GetDSC_COLORFILTER_Content_arrayJ);
			return cb_ALLAVIA_GetDSC_COLORFILTER_Content_arrayJ;
		}

		static IntPtr n_ALLAVIA_GetDSC_COLORFILTER_Content_arrayJ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming Java long[] is read as a managed long[]. Using typeof(int) here would
			// mismatch the ([J) descriptor.
			long[] p0 = (long[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (long));
			IntPtr __ret = JNIEnv.NewArray (__this.ALLAVIA_GetDSC_COLORFILTER_Content (p0));
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the ([J)[Ljava/lang/String; method, which takes a long array and returns a
		/// string array.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_COLORFILTER_Content_arrayJ;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_COLORFILTER_Content' and count(parameter)=1 and parameter[1][@type='long[]']]"
		[Register ("ALLAVIA_GetDSC_COLORFILTER_Content", "([J)[Ljava/lang/String;", "GetALLAVIA_GetDSC_COLORFILTER_Content_arrayJHandler")]
		public virtual unsafe string[] ALLAVIA_GetDSC_COLORFILTER_Content (long[] p0)
		{
			if (id_ALLAVIA_GetDSC_COLORFILTER_Content_arrayJ == IntPtr.Zero)
				id_ALLAVIA_GetDSC_COLORFILTER_Content_arrayJ = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_COLORFILTER_Content", "([J)[Ljava/lang/String;");
			// Each 64-bit element of p0 goes into a new Java long[]. For example, new long[] {
			// 262144L } becomes a one-element Java array holding 262144.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			string[] __ret;
			// As in every array form here, a subclass reaches this class's Java implementation
			// through a non-virtual call, which keeps an override that calls base from recursing.
			if (GetType () == ThresholdType)
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_COLORFILTER_Content_arrayJ, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			else
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_COLORFILTER_Content", "([J)[Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			// Writes any Java-side changes back into the caller's long[] and then frees the
			// temporary Java array; nothing happens for a null p0.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Cached callback delegate for the single-long COLORFILTER lookup.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_COLORFILTER_Content_At_J;
#pragma warning disable 0169
		/// <summary>
		/// The Func takes a long as its third parameter, matching the (J)Ljava/lang/String;
		/// descriptor. An int-typed delegate here would not match the Java signature.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_COLORFILTER_Content_At_JHandler ()
		{
			if (cb_ALLAVIA_GetDSC_COLORFILTER_Content_At_J == null)
				cb_ALLAVIA_GetDSC_COLORFILTER_Content_At_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr>) n_ALLAVIA_GetDSC_COLORFILTER_Content_At_J);
			return cb_ALLAVIA_GetDSC_COLORFILTER_Content_At_J;
		}

		/// <summary>
		/// Calls the possibly overridden managed method with Java's long and wraps its string as a
		/// new Java string for the return.
		/// </summary>
		static IntPtr n_ALLAVIA_GetDSC_COLORFILTER_Content_At_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ALLAVIA_GetDSC_COLORFILTER_Content_At (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id of the long-argument COLORFILTER lookup.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_COLORFILTER_Content_At_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_COLORFILTER_Content_At' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("ALLAVIA_GetDSC_COLORFILTER_Content_At", "(J)Ljava/lang/String;", "GetALLAVIA_GetDSC_COLORFILTER_Content_At_JHandler")]
		public virtual unsafe string ALLAVIA_GetDSC_COLORFILTER_Content_At (long p0)
		{
			if (id_ALLAVIA_GetDSC_COLORFILTER_Content_At_J == IntPtr.Zero)
				id_ALLAVIA_GetDSC_COLORFILTER_Content_At_J = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_COLORFILTER_Content_At", "(J)Ljava/lang/String;");
			// new JValue(p0) passes the full 64-bit value, so codes above int.MaxValue reach Java
			// unchanged.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_COLORFILTER_Content_At_J, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_COLORFILTER_Content_At", "(J)Ljava/lang/String;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached callback delegate for the CSSIZE array method, which carries int elements.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_CSSIZE_Content_arrayI;
#pragma warning disable 0169
		/// <summary>
		/// Handler getter for overrides of ALLAVIA_GetDSC_CSSIZE_Content. The delegate is built
		/// once and reused on every later request.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_CSSIZE_Content_arrayIHandler ()
		{
			if (cb_ALLAVIA_GetDSC_CSSIZE_Content_arrayI == null)
				cb_ALLAVIA_GetDSC_CSSIZE_Content_arrayI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ALLAVIA_GetDSC_CSSIZE_Content_arrayI);
			return cb_ALLAVIA_GetDSC_CSSIZE_Content_arrayI;
		}

		static IntPtr n_ALLAVIA_GetDSC_CSSIZE_Content_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java's int[] is read as a managed int[] without taking ownership, so the Java array
			// remains valid for the copy-back two lines later.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			IntPtr __ret = JNIEnv.NewArray (__this.ALLAVIA_GetDSC_CSSIZE_Content (p0));
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the int-array CSSIZE method; it is zero until the first managed call
		/// fetches it.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_CSSIZE_Content_arrayI;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_CSSIZE_Content' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("ALLAVIA_GetDSC_CSSIZE_Content", "([I)[Ljava/lang/String;", "GetALLAVIA_GetDSC_CSSIZE_Content_arrayIHandler")]
		public virtual unsafe string[] ALLAVIA_GetDSC_CSSIZE_Content (int[] p0)
		{
			if (id_ALLAVIA_GetDSC_CSSIZE_Content_arrayI == IntPtr.Zero)
				id_ALLAVIA_GetDSC_CSSIZE_Content_arrayI = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_CSSIZE_Content", "([I)[Ljava/lang/String;");
			// The managed array is copied into a temporary Java int[]. It is the Java copy, not
			// p0, that the Java method sees.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			string[] __ret;
			// A virtual call is used only when GetType() is exactly this class; otherwise the
			// non-virtual path is taken, with an id looked up on every call.
			if (GetType () == ThresholdType)
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_CSSIZE_Content_arrayI, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			else
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_CSSIZE_Content", "([I)[Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			// Mirrors the Java array back into p0 and deletes the local reference, so repeated
			// calls do not accumulate JNI local references; a null p0 skips this.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Cached callback delegate for the single-int CSSIZE lookup.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_CSSIZE_Content_At_I;
#pragma warning disable 0169
		/// <summary>
		/// Handler getter named in the Register attribute of ALLAVIA_GetDSC_CSSIZE_Content_At; it
		/// creates the delegate once.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_CSSIZE_Content_At_IHandler ()
		{
			if (cb_ALLAVIA_GetDSC_CSSIZE_Content_At_I == null)
				cb_ALLAVIA_GetDSC_CSSIZE_Content_At_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_ALLAVIA_GetDSC_CSSIZE_Content_At_I);
			return cb_ALLAVIA_GetDSC_CSSIZE_Content_At_I;
		}

		/// <summary>
		/// Passes Java's int straight to the managed virtual method; a null result from the
		/// override is handed to NewString unchanged.
		/// </summary>
		static IntPtr n_ALLAVIA_GetDSC_CSSIZE_Content_At_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ALLAVIA_GetDSC_CSSIZE_Content_At (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the (I)Ljava/lang/String; CSSIZE lookup.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_CSSIZE_Content_At_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_CSSIZE_Content_At' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("ALLAVIA_GetDSC_CSSIZE_Content_At", "(I)Ljava/lang/String;", "GetALLAVIA_GetDSC_CSSIZE_Content_At_IHandler")]
		public virtual unsafe string ALLAVIA_GetDSC_CSSIZE_Content_At (int p0)
		{
			if (id_ALLAVIA_GetDSC_CSSIZE_Content_At_I == IntPtr.Zero)
				id_ALLAVIA_GetDSC_CSSIZE_Content_At_I = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_CSSIZE_Content_At", "(I)Ljava/lang/String;");
			// GetString takes over the returned local reference with TransferLocalRef, so the
			// caller gets a managed string and no JNI reference is left behind.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_CSSIZE_Content_At_I, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_CSSIZE_Content_At", "(I)Ljava/lang/String;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached callback delegate for the EV array method.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_EV_Content_arrayI;
#pragma warning disable 0169
		/// <summary>
		/// Built on first request from n_ALLAVIA_GetDSC_EV_Content_arrayI; later requests return
		/// the same delegate.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_EV_Content_arrayIHandler ()
		{
			if (cb_ALLAVIA_GetDSC_EV_Content_arrayI == null)
				cb_ALLAVIA_GetDSC_EV_Content_arrayI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ALLAVIA_GetDSC_EV_Content_arrayI);
			return cb_ALLAVIA_GetDSC_EV_Content_arrayI;
		}

		static IntPtr n_ALLAVIA_GetDSC_EV_Content_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the Java int[] that the Java caller passed, so an override works on a managed
			// copy of its elements.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			// The override runs first, and its result is converted to a Java String[] before any
			// copy-back happens.
			IntPtr __ret = JNIEnv.NewArray (__this.ALLAVIA_GetDSC_EV_Content (p0));
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the int-array EV method.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_EV_Content_arrayI;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_EV_Content' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("ALLAVIA_GetDSC_EV_Content", "([I)[Ljava/lang/String;", "GetALLAVIA_GetDSC_EV_Content_arrayIHandler")]
		public virtual unsafe string[] ALLAVIA_GetDSC_EV_Content (int[] p0)
		{
			if (id_ALLAVIA_GetDSC_EV_Content_arrayI == IntPtr.Zero)
				id_ALLAVIA_GetDSC_EV_Content_arrayI = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_EV_Content", "([I)[Ljava/lang/String;");
			// Allocates the Java-side copy of p0 before the call; it is released only in the
			// non-null branch below.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			string[] __ret;
			// The branch guards against infinite recursion when a subclass override calls base,
			// because the base call then goes non-virtually to this class's Java code.
			if (GetType () == ThresholdType)
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_EV_Content_arrayI, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			else
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_EV_Content", "([I)[Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			// Copy-back then release. Reversing the order would read from a reference that has
			// already been deleted.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Cached callback delegate for the single-int EV lookup.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_EV_Content_At_I;
#pragma warning disable 0169
		/// <summary>
		/// Supplies the delegate for Java to call an override of ALLAVIA_GetDSC_EV_Content_At.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_EV_Content_At_IHandler ()
		{
			if (cb_ALLAVIA_GetDSC_EV_Content_At_I == null)
				cb_ALLAVIA_GetDSC_EV_Content_At_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_ALLAVIA_GetDSC_EV_Content_At_I);
			return cb_ALLAVIA_GetDSC_EV_Content_At_I;
		}

		/// <summary>
		/// Resolves the peer without ownership transfer and returns the override's string as a new
		/// Java string.
		/// </summary>
		static IntPtr n_ALLAVIA_GetDSC_EV_Content_At_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ALLAVIA_GetDSC_EV_Content_At (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the single-int EV lookup.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_EV_Content_At_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_EV_Content_At' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("ALLAVIA_GetDSC_EV_Content_At", "(I)Ljava/lang/String;", "GetALLAVIA_GetDSC_EV_Content_At_IHandler")]
		public virtual unsafe string ALLAVIA_GetDSC_EV_Content_At (int p0)
		{
			if (id_ALLAVIA_GetDSC_EV_Content_At_I == IntPtr.Zero)
				id_ALLAVIA_GetDSC_EV_Content_At_I = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_EV_Content_At", "(I)Ljava/lang/String;");
			// The cached id serves only the exact-type branch; the subclass branch fetches its own
			// id from ThresholdClass on each call.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_EV_Content_At_I, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_EV_Content_At", "(I)Ljava/lang/String;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached callback delegate for the FLASH array method.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_FLASH_Content_arrayI;
#pragma warning disable 0169
		/// <summary>
		/// Handler getter for overrides of ALLAVIA_GetDSC_FLASH_Content; the cast fixes the
		/// delegate shape as three handles in and one handle out.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_FLASH_Content_arrayIHandler ()
		{
			if (cb_ALLAVIA_GetDSC_FLASH_Content_arrayI == null)
				cb_ALLAVIA_GetDSC_FLASH_Content_arrayI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ALLAVIA_GetDSC_FLASH_Content_arrayI);
			return cb_ALLAVIA_GetDSC_FLASH_Content_arrayI;
		}

		static IntPtr n_ALLAVIA_GetDSC_FLASH_Content_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java int[] into a managed int[]. Because ownership stays with Java, the
			// array handle is still usable for the copy-back.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			IntPtr __ret = JNIEnv.NewArray (__this.ALLAVIA_GetDSC_FLASH_Content (p0));
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the ([I)[Ljava/lang/String; FLASH method.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_FLASH_Content_arrayI;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_FLASH_Content' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("ALLAVIA_GetDSC_FLASH_Content", "([I)[Ljava/lang/String;", "GetALLAVIA_GetDSC_FLASH_Content_arrayIHandler")]
		public virtual unsafe string[] ALLAVIA_GetDSC_FLASH_Content (int[] p0)
		{
			if (id_ALLAVIA_GetDSC_FLASH_Content_arrayI == IntPtr.Zero)
				id_ALLAVIA_GetDSC_FLASH_Content_arrayI = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_FLASH_Content", "([I)[Ljava/lang/String;");
			// p0 is marshalled into a temporary Java int[], whose handle is passed as the single
			// JValue argument.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			string[] __ret;
			// The Java String[] result is converted with TransferLocalRef, so its local reference
			// is released once the managed string[] exists.
			if (GetType () == ThresholdType)
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_FLASH_Content_arrayI, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			else
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_FLASH_Content", "([I)[Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			// Propagates any element changes made in Java back into p0, then frees the temporary
			// array; nothing is done for null.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Cached callback delegate for the single-int FLASH lookup.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_FLASH_Content_At_I;
#pragma warning disable 0169
		/// <summary>
		/// Builds the (JNI environment, this, int) → string-handle delegate once for
		/// ALLAVIA_GetDSC_FLASH_Content_At.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_FLASH_Content_At_IHandler ()
		{
			if (cb_ALLAVIA_GetDSC_FLASH_Content_At_I == null)
				cb_ALLAVIA_GetDSC_FLASH_Content_At_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_ALLAVIA_GetDSC_FLASH_Content_At_I);
			return cb_ALLAVIA_GetDSC_FLASH_Content_At_I;
		}

		/// <summary>
		/// Entry point for Java when a subclass overrides the single-int FLASH lookup; the
		/// override's string is returned as a new Java string.
		/// </summary>
		static IntPtr n_ALLAVIA_GetDSC_FLASH_Content_At_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ALLAVIA_GetDSC_FLASH_Content_At (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the single-int FLASH lookup.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_FLASH_Content_At_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_FLASH_Content_At' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("ALLAVIA_GetDSC_FLASH_Content_At", "(I)Ljava/lang/String;", "GetALLAVIA_GetDSC_FLASH_Content_At_IHandler")]
		public virtual unsafe string ALLAVIA_GetDSC_FLASH_Content_At (int p0)
		{
			if (id_ALLAVIA_GetDSC_FLASH_Content_At_I == IntPtr.Zero)
				id_ALLAVIA_GetDSC_FLASH_Content_At_I = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_FLASH_Content_At", "(I)Ljava/lang/String;");
			// The exact-type path uses the cached id, and the subclass path calls non-virtually so
			// that an override calling base does not recurse.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_FLASH_Content_At_I, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_FLASH_Content_At", "(I)Ljava/lang/String;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached callback delegate for the FOV array method.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_FOV_Content_arrayI;
#pragma warning disable 0169
		/// <summary>
		/// Creates the FOV array delegate on first use only; the static field keeps it for later
		/// registrations.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_FOV_Content_arrayIHandler ()
		{
			if (cb_ALLAVIA_GetDSC_FOV_Content_arrayI == null)
				cb_ALLAVIA_GetDSC_FOV_Content_arrayI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ALLAVIA_GetDSC_FOV_Content_arrayI);
			return cb_ALLAVIA_GetDSC_FOV_Content_arrayI;
		}

		static IntPtr n_ALLAVIA_GetDSC_FOV_Content_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java int[] is copied into a managed array before the override runs, so the
			// override never touches JNI memory directly.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			IntPtr __ret = JNIEnv.NewArray (__this.ALLAVIA_GetDSC_FOV_Content (p0));
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the int-array FOV method.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_FOV_Content_arrayI;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_FOV_Content' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("ALLAVIA_GetDSC_FOV_Content", "([I)[Ljava/lang/String;", "GetALLAVIA_GetDSC_FOV_Content_arrayIHandler")]
		public virtual unsafe string[] ALLAVIA_GetDSC_FOV_Content (int[] p0)
		{
			if (id_ALLAVIA_GetDSC_FOV_Content_arrayI == IntPtr.Zero)
				id_ALLAVIA_GetDSC_FOV_Content_arrayI = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_FOV_Content", "([I)[Ljava/lang/String;");
			// The temporary Java array created here is the one the Java method receives; p0 itself
			// is unchanged until the copy-back.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			string[] __ret;
			// Dispatch follows the ThresholdType rule: virtual for exactly this class, non-virtual
			// on ThresholdClass for any managed subclass.
			if (GetType () == ThresholdType)
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_FOV_Content_arrayI, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			else
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_FOV_Content", "([I)[Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			// Copies results back into p0 and deletes the local reference; a null p0 skips both
			// steps.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Cached callback delegate for the single-int FOV lookup.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_FOV_Content_At_I;
#pragma warning disable 0169
		/// <summary>
		/// Handler getter named by the Register attribute of ALLAVIA_GetDSC_FOV_Content_At.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_FOV_Content_At_IHandler ()
		{
			if (cb_ALLAVIA_GetDSC_FOV_Content_At_I == null)
				cb_ALLAVIA_GetDSC_FOV_Content_At_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_ALLAVIA_GetDSC_FOV_Content_At_I);
			return cb_ALLAVIA_GetDSC_FOV_Content_At_I;
		}

		/// <summary>
		/// Java's int reaches the managed override unchanged, and its string is wrapped with
		/// NewString for return.
		/// </summary>
		static IntPtr n_ALLAVIA_GetDSC_FOV_Content_At_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ALLAVIA_GetDSC_FOV_Content_At (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the single-int FOV lookup.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_FOV_Content_At_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_FOV_Content_At' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("ALLAVIA_GetDSC_FOV_Content_At", "(I)Ljava/lang/String;", "GetALLAVIA_GetDSC_FOV_Content_At_IHandler")]
		public virtual unsafe string ALLAVIA_GetDSC_FOV_Content_At (int p0)
		{
			if (id_ALLAVIA_GetDSC_FOV_Content_At_I == IntPtr.Zero)
				id_ALLAVIA_GetDSC_FOV_Content_At_I = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_FOV_Content_At", "(I)Ljava/lang/String;");
			// GetString with TransferLocalRef both converts the Java result and frees the local
			// reference the call returned.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_FOV_Content_At_I, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_FOV_Content_At", "(I)Ljava/lang/String;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached callback delegate for the ISO array method.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_ISO_Content_arrayI;
#pragma warning disable 0169
		/// <summary>
		/// The ISO array delegate is built once from n_ALLAVIA_GetDSC_ISO_Content_arrayI and reused
		/// for every override registration.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_ISO_Content_arrayIHandler ()
		{
			if (cb_ALLAVIA_GetDSC_ISO_Content_arrayI == null)
				cb_ALLAVIA_GetDSC_ISO_Content_arrayI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ALLAVIA_GetDSC_ISO_Content_arrayI);
			return cb_ALLAVIA_GetDSC_ISO_Content_arrayI;
		}

		static IntPtr n_ALLAVIA_GetDSC_ISO_Content_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java int[] is read into a managed copy for the override, leaving Java's own
			// array intact until the copy-back.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			IntPtr __ret = JNIEnv.NewArray (__this.ALLAVIA_GetDSC_ISO_Content (p0));
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the int-array ISO method.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_ISO_Content_arrayI;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_ISO_Content' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("ALLAVIA_GetDSC_ISO_Content", "([I)[Ljava/lang/String;", "GetALLAVIA_GetDSC_ISO_Content_arrayIHandler")]
		public virtual unsafe string[] ALLAVIA_GetDSC_ISO_Content (int[] p0)
		{
			if (id_ALLAVIA_GetDSC_ISO_Content_arrayI == IntPtr.Zero)
				id_ALLAVIA_GetDSC_ISO_Content_arrayI = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_ISO_Content", "([I)[Ljava/lang/String;");
			// Converts p0 into a Java int[] before dispatch; that array's handle is the only
			// argument in the JValue.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			string[] __ret;
			// Chooses between the cached virtual id and a non-virtual call with a freshly fetched
			// id, depending on whether this is exactly the base class.
			if (GetType () == ThresholdType)
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_ISO_Content_arrayI, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			else
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_ISO_Content", "([I)[Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			// Updates p0 from the Java array and then frees it, so the caller sees Java-side
			// changes; there is no work when p0 is null.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Cached callback delegate for the single-int ISO lookup.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_ISO_Content_At_I;
#pragma warning disable 0169
		/// <summary>
		/// Supplies the delegate Java uses to call an override of ALLAVIA_GetDSC_ISO_Content_At.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_ISO_Content_At_IHandler ()
		{
			if (cb_ALLAVIA_GetDSC_ISO_Content_At_I == null)
				cb_ALLAVIA_GetDSC_ISO_Content_At_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_ALLAVIA_GetDSC_ISO_Content_At_I);
			return cb_ALLAVIA_GetDSC_ISO_Content_At_I;
		}

		/// <summary>
		/// Turns Java's call into a managed virtual call and returns the resulting string as a new
		/// Java string handle.
		/// </summary>
		static IntPtr n_ALLAVIA_GetDSC_ISO_Content_At_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ALLAVIA_GetDSC_ISO_Content_At (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the single-int ISO lookup.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_ISO_Content_At_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_ISO_Content_At' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("ALLAVIA_GetDSC_ISO_Content_At", "(I)Ljava/lang/String;", "GetALLAVIA_GetDSC_ISO_Content_At_IHandler")]
		public virtual unsafe string ALLAVIA_GetDSC_ISO_Content_At (int p0)
		{
			if (id_ALLAVIA_GetDSC_ISO_Content_At_I == IntPtr.Zero)
				id_ALLAVIA_GetDSC_ISO_Content_At_I = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_ISO_Content_At", "(I)Ljava/lang/String;");
			// For a subclass, the base Java method is invoked non-virtually, so an override
			// calling base ends in Java, not back in itself.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_ISO_Content_At_I, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_ISO_Content_At", "(I)Ljava/lang/String;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached callback delegate for the LOOPRECORD array method, which carries long elements.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_LOOPRECORD_Content_arrayJ;
#pragma warning disable 0169
		/// <summary>
		/// Creates the long-array callback delegate once for overrides of
		/// ALLAVIA_GetDSC_LOOPRECORD_Content.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_LOOPRECORD_Content_arrayJHandler ()
		{
			if (cb_ALLAVIA_GetDSC_LOOPRECORD_Content_arrayJ == null)
				cb_ALLAVIA_GetDSC_LOOPRECORD_Content_arrayJ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ALLAVIA_GetDSC_LOOPRECORD_Content_arrayJ);
			return cb_ALLAVIA_GetDSC_LOOPRECORD_Content_arrayJ;
		}

		static IntPtr n_ALLAVIA_GetDSC_LOOPRECORD_Content_arrayJ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java long[] is read with typeof(long), matching the [J in the method descriptor.
			long[] p0 = (long[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (long));
			IntPtr __ret = JNIEnv.NewArray (__this.ALLAVIA_GetDSC_LOOPRECORD_Content (p0));
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the ([J)[Ljava/lang/String; LOOPRECORD method.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_LOOPRECORD_Content_arrayJ;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_LOOPRECORD_Content' and count(parameter)=1 and parameter[1][@type='long[]']]"
		[Register ("ALLAVIA_GetDSC_LOOPRECORD_Content", "([J)[Ljava/lang/String;", "GetALLAVIA_GetDSC_LOOPRECORD_Content_arrayJHandler")]
		public virtual unsafe string[] ALLAVIA_GetDSC_LOOPRECORD_Content (long[] p0)
		{
			if (id_ALLAVIA_GetDSC_LOOPRECORD_Content_arrayJ == IntPtr.Zero)
				id_ALLAVIA_GetDSC_LOOPRECORD_Content_arrayJ = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_LOOPRECORD_Content", "([J)[Ljava/lang/String;");
			// Builds a temporary Java long[] from p0; for example, new long[] { 1L, 8L } becomes a
			// two-element Java array.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			string[] __ret;
			// Same recursion guard as the other array forms: a non-virtual call on ThresholdClass
			// whenever the object is a managed subclass.
			if (GetType () == ThresholdType)
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_LOOPRECORD_Content_arrayJ, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			else
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_LOOPRECORD_Content", "([J)[Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			// Writes the Java long[] back into p0 and deletes the temporary reference; a null p0
			// means neither step runs.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Cached callback delegate for the single-long LOOPRECORD lookup.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_LOOPRECORD_Content_At_J;
#pragma warning disable 0169
		/// <summary>
		/// The delegate's third parameter is long, matching the (J) argument of
		/// ALLAVIA_GetDSC_LOOPRECORD_Content_At.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_LOOPRECORD_Content_At_JHandler ()
		{
			if (cb_ALLAVIA_GetDSC_LOOPRECORD_Content_At_J == null)
				cb_ALLAVIA_GetDSC_LOOPRECORD_Content_At_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr>) n_ALLAVIA_GetDSC_LOOPRECORD_Content_At_J);
			return cb_ALLAVIA_GetDSC_LOOPRECORD_Content_At_J;
		}

		/// <summary>
		/// Passes Java's long to the override and returns its string as a new Java string.
		/// </summary>
		static IntPtr n_ALLAVIA_GetDSC_LOOPRECORD_Content_At_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ALLAVIA_GetDSC_LOOPRECORD_Content_At (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the single-long LOOPRECORD lookup.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_LOOPRECORD_Content_At_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_LOOPRECORD_Content_At' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("ALLAVIA_GetDSC_LOOPRECORD_Content_At", "(J)Ljava/lang/String;", "GetALLAVIA_GetDSC_LOOPRECORD_Content_At_JHandler")]
		public virtual unsafe string ALLAVIA_GetDSC_LOOPRECORD_Content_At (long p0)
		{
			if (id_ALLAVIA_GetDSC_LOOPRECORD_Content_At_J == IntPtr.Zero)
				id_ALLAVIA_GetDSC_LOOPRECORD_Content_At_J = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_LOOPRECORD_Content_At", "(J)Ljava/lang/String;");
			// The long argument travels whole in a JValue, so no value is truncated on the way to
			// Java.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_LOOPRECORD_Content_At_J, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_LOOPRECORD_Content_At", "(J)Ljava/lang/String;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached callback delegate for the MOVIESIZE array method, which carries long elements.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_MOVIESIZE_Content_arrayJ;
#pragma warning disable 0169
		/// <summary>
		/// Creates the MOVIESIZE array delegate on first request only.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_MOVIESIZE_Content_arrayJHandler ()
		{
			if (cb_ALLAVIA_GetDSC_MOVIESIZE_Content_arrayJ == null)
				cb_ALLAVIA_GetDSC_MOVIESIZE_Content_arrayJ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ALLAVIA_GetDSC_MOVIESIZE_Content_arrayJ);
			return cb_ALLAVIA_GetDSC_MOVIESIZE_Content_arrayJ;
		}

		static IntPtr n_ALLAVIA_GetDSC_MOVIESIZE_Content_arrayJ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reading the elements as long keeps values above int range intact, such as
			// 4398046511104L, which is bit 42.
			long[] p0 = (long[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (long));
			IntPtr __ret = JNIEnv.NewArray (__this.ALLAVIA_GetDSC_MOVIESIZE_Content (p0));
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the long-array MOVIESIZE method.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_MOVIESIZE_Content_arrayJ;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_MOVIESIZE_Content' and count(parameter)=1 and parameter[1][@type='long[]']]"
		[Register ("ALLAVIA_GetDSC_MOVIESIZE_Content", "([J)[Ljava/lang/String;", "GetALLAVIA_GetDSC_MOVIESIZE_Content_arrayJHandler")]
		public virtual unsafe string[] ALLAVIA_GetDSC_MOVIESIZE_Content (long[] p0)
		{
			if (id_ALLAVIA_GetDSC_MOVIESIZE_Content_arrayJ == IntPtr.Zero)
				id_ALLAVIA_GetDSC_MOVIESIZE_Content_arrayJ = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_MOVIESIZE_Content", "([J)[Ljava/lang/String;");
			// Each element of p0 keeps its full 64 bits in the temporary Java long[] passed to the
			// call.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			string[] __ret;
			// Virtual dispatch for this exact class and non-virtual dispatch on ThresholdClass for
			// subclasses, as in all the array forms here.
			if (GetType () == ThresholdType)
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_MOVIESIZE_Content_arrayJ, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			else
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_MOVIESIZE_Content", "([J)[Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			// Copies any Java changes back into p0 and releases the temporary Java long[]; a null
			// p0 skips this.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Cached callback delegate for the single-long MOVIESIZE lookup.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_MOVIESIZE_Content_At_J;
#pragma warning disable 0169
		/// <summary>
		/// Handler getter named in the Register attribute of ALLAVIA_GetDSC_MOVIESIZE_Content_At;
		/// its Func takes a long.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_MOVIESIZE_Content_At_JHandler ()
		{
			if (cb_ALLAVIA_GetDSC_MOVIESIZE_Content_At_J == null)
				cb_ALLAVIA_GetDSC_MOVIESIZE_Content_At_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr>) n_ALLAVIA_GetDSC_MOVIESIZE_Content_At_J);
			return cb_ALLAVIA_GetDSC_MOVIESIZE_Content_At_J;
		}

		/// <summary>
		/// Java's long reaches the override unchanged, and its string is returned as a new Java
		/// string.
		/// </summary>
		static IntPtr n_ALLAVIA_GetDSC_MOVIESIZE_Content_At_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ALLAVIA_GetDSC_MOVIESIZE_Content_At (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the single-long MOVIESIZE lookup.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_MOVIESIZE_Content_At_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_MOVIESIZE_Content_At' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("ALLAVIA_GetDSC_MOVIESIZE_Content_At", "(J)Ljava/lang/String;", "GetALLAVIA_GetDSC_MOVIESIZE_Content_At_JHandler")]
		public virtual unsafe string ALLAVIA_GetDSC_MOVIESIZE_Content_At (long p0)
		{
			if (id_ALLAVIA_GetDSC_MOVIESIZE_Content_At_J == IntPtr.Zero)
				id_ALLAVIA_GetDSC_MOVIESIZE_Content_At_J = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_MOVIESIZE_Content_At", "(J)Ljava/lang/String;");
			// The returned Java String is converted and its local reference released in one
			// GetString call.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_MOVIESIZE_Content_At_J, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_MOVIESIZE_Content_At", "(J)Ljava/lang/String;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached callback delegate for the OPMODE array method.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_OPMODE_Content_arrayI;
#pragma warning disable 0169
		/// <summary>
		/// Creates the OPMODE array delegate once for Java calls into an overriding subclass.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_OPMODE_Content_arrayIHandler ()
		{
			if (cb_ALLAVIA_GetDSC_OPMODE_Content_arrayI == null)
				cb_ALLAVIA_GetDSC_OPMODE_Content_arrayI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ALLAVIA_GetDSC_OPMODE_Content_arrayI);
			return cb_ALLAVIA_GetDSC_OPMODE_Content_arrayI;
		}

		static IntPtr n_ALLAVIA_GetDSC_OPMODE_Content_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Managed int[] copy of the Java argument; ownership stays with Java, so the later
			// copy-back can still write into it.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			IntPtr __ret = JNIEnv.NewArray (__this.ALLAVIA_GetDSC_OPMODE_Content (p0));
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the int-array OPMODE method.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_OPMODE_Content_arrayI;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_OPMODE_Content' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("ALLAVIA_GetDSC_OPMODE_Content", "([I)[Ljava/lang/String;", "GetALLAVIA_GetDSC_OPMODE_Content_arrayIHandler")]
		public virtual unsafe string[] ALLAVIA_GetDSC_OPMODE_Content (int[] p0)
		{
			if (id_ALLAVIA_GetDSC_OPMODE_Content_arrayI == IntPtr.Zero)
				id_ALLAVIA_GetDSC_OPMODE_Content_arrayI = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_OPMODE_Content", "([I)[Ljava/lang/String;");
			// A new Java int[] mirrors p0 for the duration of the call.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			string[] __ret;
			// An override that calls base reaches this class's Java code non-virtually through the
			// else branch, so it does not loop into itself.
			if (GetType () == ThresholdType)
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_OPMODE_Content_arrayI, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			else
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_OPMODE_Content", "([I)[Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			// Brings Java-side edits back into p0 and frees the temporary array; a null p0 skips
			// both.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Cached callback delegate for the single-int OPMODE lookup.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_OPMODE_Content_At_I;
#pragma warning disable 0169
		/// <summary>
		/// Builds the single-int OPMODE callback delegate once.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_OPMODE_Content_At_IHandler ()
		{
			if (cb_ALLAVIA_GetDSC_OPMODE_Content_At_I == null)
				cb_ALLAVIA_GetDSC_OPMODE_Content_At_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_ALLAVIA_GetDSC_OPMODE_Content_At_I);
			return cb_ALLAVIA_GetDSC_OPMODE_Content_At_I;
		}

		/// <summary>
		/// Runs the managed override for a Java caller and returns its string as a new Java string
		/// handle.
		/// </summary>
		static IntPtr n_ALLAVIA_GetDSC_OPMODE_Content_At_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ALLAVIA_GetDSC_OPMODE_Content_At (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the single-int OPMODE lookup.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_OPMODE_Content_At_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_OPMODE_Content_At' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("ALLAVIA_GetDSC_OPMODE_Content_At", "(I)Ljava/lang/String;", "GetALLAVIA_GetDSC_OPMODE_Content_At_IHandler")]
		public virtual unsafe string ALLAVIA_GetDSC_OPMODE_Content_At (int p0)
		{
			if (id_ALLAVIA_GetDSC_OPMODE_Content_At_I == IntPtr.Zero)
				id_ALLAVIA_GetDSC_OPMODE_Content_At_I = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_OPMODE_Content_At", "(I)Ljava/lang/String;");
			// Uses the cached id for this exact class; a subclass gets a non-virtual call with a
			// freshly looked-up id.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_OPMODE_Content_At_I, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_OPMODE_Content_At", "(I)Ljava/lang/String;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached callback delegate for the SCENEINFO array method.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_SCENEINFO_Content_arrayI;
#pragma warning disable 0169
		/// <summary>
		/// Supplies the delegate behind overrides of ALLAVIA_GetDSC_SCENEINFO_Content; it is
		/// created at most once.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_SCENEINFO_Content_arrayIHandler ()
		{
			if (cb_ALLAVIA_GetDSC_SCENEINFO_Content_arrayI == null)
				cb_ALLAVIA_GetDSC_SCENEINFO_Content_arrayI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ALLAVIA_GetDSC_SCENEINFO_Content_arrayI);
			return cb_ALLAVIA_GetDSC_SCENEINFO_Content_arrayI;
		}

		static IntPtr n_ALLAVIA_GetDSC_SCENEINFO_Content_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java int[] into a managed array for the override; the Java array stays
			// owned by Java.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			IntPtr __ret = JNIEnv.NewArray (__this.ALLAVIA_GetDSC_SCENEINFO_Content (p0));
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the int-array SCENEINFO method.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_SCENEINFO_Content_arrayI;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_SCENEINFO_Content' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("ALLAVIA_GetDSC_SCENEINFO_Content", "([I)[Ljava/lang/String;", "GetALLAVIA_GetDSC_SCENEINFO_Content_arrayIHandler")]
		public virtual unsafe string[] ALLAVIA_GetDSC_SCENEINFO_Content (int[] p0)
		{
			if (id_ALLAVIA_GetDSC_SCENEINFO_Content_arrayI == IntPtr.Zero)
				id_ALLAVIA_GetDSC_SCENEINFO_Content_arrayI = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_SCENEINFO_Content", "([I)[Ljava/lang/String;");
			// p0 becomes a temporary Java int[]; until the copy-back, p0 and that array are
			// separate.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			string[] __ret;
			// Whichever branch runs, the Java String[] result is converted with TransferLocalRef,
			// so no returned reference is kept.
			if (GetType () == ThresholdType)
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_SCENEINFO_Content_arrayI, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			else
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_SCENEINFO_Content", "([I)[Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			// Copies back, then deletes the temporary reference; a null p0 skips both.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Cached callback delegate for the single-int SCENEINFO lookup.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_SCENEINFO_Content_At_I;
#pragma warning disable 0169
		/// <summary>
		/// Handler getter named in the Register attribute of ALLAVIA_GetDSC_SCENEINFO_Content_At.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_SCENEINFO_Content_At_IHandler ()
		{
			if (cb_ALLAVIA_GetDSC_SCENEINFO_Content_At_I == null)
				cb_ALLAVIA_GetDSC_SCENEINFO_Content_At_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_ALLAVIA_GetDSC_SCENEINFO_Content_At_I);
			return cb_ALLAVIA_GetDSC_SCENEINFO_Content_At_I;
		}

		/// <summary>
		/// Calls the managed override with Java's int and returns the result as a new Java string.
		/// </summary>
		static IntPtr n_ALLAVIA_GetDSC_SCENEINFO_Content_At_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ALLAVIA_GetDSC_SCENEINFO_Content_At (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the single-int SCENEINFO lookup.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_SCENEINFO_Content_At_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_SCENEINFO_Content_At' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("ALLAVIA_GetDSC_SCENEINFO_Content_At", "(I)Ljava/lang/String;", "GetALLAVIA_GetDSC_SCENEINFO_Content_At_IHandler")]
		public virtual unsafe string ALLAVIA_GetDSC_SCENEINFO_Content_At (int p0)
		{
			if (id_ALLAVIA_GetDSC_SCENEINFO_Content_At_I == IntPtr.Zero)
				id_ALLAVIA_GetDSC_SCENEINFO_Content_At_I = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_SCENEINFO_Content_At", "(I)Ljava/lang/String;");
			// The same exact-type check decides between a virtual call and a non-virtual call on
			// ThresholdClass.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_SCENEINFO_Content_At_I, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_SCENEINFO_Content_At", "(I)Ljava/lang/String;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached callback delegate for the SELFTIMER array method.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_SELFTIMER_Content_arrayI;
#pragma warning disable 0169
		/// <summary>
		/// Creates the SELFTIMER array delegate on first request and keeps it in the static field.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_SELFTIMER_Content_arrayIHandler ()
		{
			if (cb_ALLAVIA_GetDSC_SELFTIMER_Content_arrayI == null)
				cb_ALLAVIA_GetDSC_SELFTIMER_Content_arrayI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ALLAVIA_GetDSC_SELFTIMER_Content_arrayI);
			return cb_ALLAVIA_GetDSC_SELFTIMER_Content_arrayI;
		}

		static IntPtr n_ALLAVIA_GetDSC_SELFTIMER_Content_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the incoming Java int[] into a managed array for the override without taking
			// over the Java reference.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			IntPtr __ret = JNIEnv.NewArray (__this.ALLAVIA_GetDSC_SELFTIMER_Content (p0));
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the int-array SELFTIMER method.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_SELFTIMER_Content_arrayI;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_SELFTIMER_Content' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("ALLAVIA_GetDSC_SELFTIMER_Content", "([I)[Ljava/lang/String;", "GetALLAVIA_GetDSC_SELFTIMER_Content_arrayIHandler")]
		public virtual unsafe string[] ALLAVIA_GetDSC_SELFTIMER_Content (int[] p0)
		{
			if (id_ALLAVIA_GetDSC_SELFTIMER_Content_arrayI == IntPtr.Zero)
				id_ALLAVIA_GetDSC_SELFTIMER_Content_arrayI = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_SELFTIMER_Content", "([I)[Ljava/lang/String;");
			// Marshals p0 into a temporary Java int[] that the Java method may read and change.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			string[] __ret;
			// A subclass's base call goes non-virtually to this class's Java implementation, which
			// avoids re-entering the override.
			if (GetType () == ThresholdType)
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_SELFTIMER_Content_arrayI, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			else
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_SELFTIMER_Content", "([I)[Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			// Updates p0 from the Java copy and releases it; a null p0 needs no cleanup.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Cached callback delegate for the single-int SELFTIMER lookup.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_SELFTIMER_Content_At_I;
#pragma warning disable 0169
		/// <summary>
		/// Builds the single-int SELFTIMER delegate once for override registration.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_SELFTIMER_Content_At_IHandler ()
		{
			if (cb_ALLAVIA_GetDSC_SELFTIMER_Content_At_I == null)
				cb_ALLAVIA_GetDSC_SELFTIMER_Content_At_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_ALLAVIA_GetDSC_SELFTIMER_Content_At_I);
			return cb_ALLAVIA_GetDSC_SELFTIMER_Content_At_I;
		}

		/// <summary>
		/// Java's int goes straight to the override, and its string returns as a new Java string
		/// handle.
		/// </summary>
		static IntPtr n_ALLAVIA_GetDSC_SELFTIMER_Content_At_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ALLAVIA_GetDSC_SELFTIMER_Content_At (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the single-int SELFTIMER lookup.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_SELFTIMER_Content_At_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_SELFTIMER_Content_At' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("ALLAVIA_GetDSC_SELFTIMER_Content_At", "(I)Ljava/lang/String;", "GetALLAVIA_GetDSC_SELFTIMER_Content_At_IHandler")]
		public virtual unsafe string ALLAVIA_GetDSC_SELFTIMER_Content_At (int p0)
		{
			if (id_ALLAVIA_GetDSC_SELFTIMER_Content_At_I == IntPtr.Zero)
				id_ALLAVIA_GetDSC_SELFTIMER_Content_At_I = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_SELFTIMER_Content_At", "(I)Ljava/lang/String;");
			// GetString converts the Java result and frees its local reference on either branch.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_SELFTIMER_Content_At_I, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_SELFTIMER_Content_At", "(I)Ljava/lang/String;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached callback delegate for the SHUTTER array method.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_SHUTTER_Content_arrayI;
#pragma warning disable 0169
		/// <summary>
		/// Handler getter for overrides of ALLAVIA_GetDSC_SHUTTER_Content; the delegate is created
		/// at most once.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_SHUTTER_Content_arrayIHandler ()
		{
			if (cb_ALLAVIA_GetDSC_SHUTTER_Content_arrayI == null)
				cb_ALLAVIA_GetDSC_SHUTTER_Content_arrayI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ALLAVIA_GetDSC_SHUTTER_Content_arrayI);
			return cb_ALLAVIA_GetDSC_SHUTTER_Content_arrayI;
		}

		static IntPtr n_ALLAVIA_GetDSC_SHUTTER_Content_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Managed copy of the Java int[]; after the override returns, its contents are written
			// back into the same Java array.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			IntPtr __ret = JNIEnv.NewArray (__this.ALLAVIA_GetDSC_SHUTTER_Content (p0));
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the int-array SHUTTER method.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_SHUTTER_Content_arrayI;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_SHUTTER_Content' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("ALLAVIA_GetDSC_SHUTTER_Content", "([I)[Ljava/lang/String;", "GetALLAVIA_GetDSC_SHUTTER_Content_arrayIHandler")]
		public virtual unsafe string[] ALLAVIA_GetDSC_SHUTTER_Content (int[] p0)
		{
			if (id_ALLAVIA_GetDSC_SHUTTER_Content_arrayI == IntPtr.Zero)
				id_ALLAVIA_GetDSC_SHUTTER_Content_arrayI = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_SHUTTER_Content", "([I)[Ljava/lang/String;");
			// The temporary Java int[] built from p0 is the argument the Java method sees.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			string[] __ret;
			// The same dispatch rule applies: exact type uses the cached virtual id, and a
			// subclass uses a non-virtual call on ThresholdClass.
			if (GetType () == ThresholdType)
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_SHUTTER_Content_arrayI, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			else
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_SHUTTER_Content", "([I)[Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			// Copies Java-side changes into p0 and deletes the local reference; a null p0 skips
			// both.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Cached callback delegate for the single-int SHUTTER lookup.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_SHUTTER_Content_At_I;
#pragma warning disable 0169
		/// <summary>
		/// Supplies the delegate for Java to call an override of ALLAVIA_GetDSC_SHUTTER_Content_At.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_SHUTTER_Content_At_IHandler ()
		{
			if (cb_ALLAVIA_GetDSC_SHUTTER_Content_At_I == null)
				cb_ALLAVIA_GetDSC_SHUTTER_Content_At_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_ALLAVIA_GetDSC_SHUTTER_Content_At_I);
			return cb_ALLAVIA_GetDSC_SHUTTER_Content_At_I;
		}

		/// <summary>
		/// Runs the override for a Java caller and wraps the string it returns as a new Java
		/// string.
		/// </summary>
		static IntPtr n_ALLAVIA_GetDSC_SHUTTER_Content_At_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ALLAVIA_GetDSC_SHUTTER_Content_At (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the single-int SHUTTER lookup.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_SHUTTER_Content_At_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_SHUTTER_Content_At' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("ALLAVIA_GetDSC_SHUTTER_Content_At", "(I)Ljava/lang/String;", "GetALLAVIA_GetDSC_SHUTTER_Content_At_IHandler")]
		public virtual unsafe string ALLAVIA_GetDSC_SHUTTER_Content_At (int p0)
		{
			if (id_ALLAVIA_GetDSC_SHUTTER_Content_At_I == IntPtr.Zero)
				id_ALLAVIA_GetDSC_SHUTTER_Content_At_I = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_SHUTTER_Content_At", "(I)Ljava/lang/String;");
			// A subclass reaches this class's Java method non-virtually, so an override calling
			// base does not recurse.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_SHUTTER_Content_At_I, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_SHUTTER_Content_At", "(I)Ljava/lang/String;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached callback delegate for the WB array method.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_WB_Content_arrayI;
#pragma warning disable 0169
		/// <summary>
		/// Creates the WB array delegate once from n_ALLAVIA_GetDSC_WB_Content_arrayI.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_WB_Content_arrayIHandler ()
		{
			if (cb_ALLAVIA_GetDSC_WB_Content_arrayI == null)
				cb_ALLAVIA_GetDSC_WB_Content_arrayI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ALLAVIA_GetDSC_WB_Content_arrayI);
			return cb_ALLAVIA_GetDSC_WB_Content_arrayI;
		}

		static IntPtr n_ALLAVIA_GetDSC_WB_Content_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads Java's int[] into a managed copy for the override while Java keeps ownership
			// of the original.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			IntPtr __ret = JNIEnv.NewArray (__this.ALLAVIA_GetDSC_WB_Content (p0));
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the int-array WB method.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_WB_Content_arrayI;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_WB_Content' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("ALLAVIA_GetDSC_WB_Content", "([I)[Ljava/lang/String;", "GetALLAVIA_GetDSC_WB_Content_arrayIHandler")]
		public virtual unsafe string[] ALLAVIA_GetDSC_WB_Content (int[] p0)
		{
			if (id_ALLAVIA_GetDSC_WB_Content_arrayI == IntPtr.Zero)
				id_ALLAVIA_GetDSC_WB_Content_arrayI = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_WB_Content", "([I)[Ljava/lang/String;");
			// Builds the temporary Java int[] from p0 just before dispatch.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			string[] __ret;
			// Virtual call for exactly this class; for a managed subclass, a non-virtual call on
			// ThresholdClass with an id fetched on each call.
			if (GetType () == ThresholdType)
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_WB_Content_arrayI, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			else
				__ret = (string[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_WB_Content", "([I)[Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef, typeof (string));
			// Copies results back into p0 and frees the temporary Java array; a null p0 skips
			// this.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Cached callback delegate for the single-int WB lookup.
		/// </summary>
		static Delegate cb_ALLAVIA_GetDSC_WB_Content_At_I;
#pragma warning disable 0169
		/// <summary>
		/// Handler getter named in the Register attribute of ALLAVIA_GetDSC_WB_Content_At; it
		/// builds its delegate once.
		/// </summary>
		static Delegate GetALLAVIA_GetDSC_WB_Content_At_IHandler ()
		{
			if (cb_ALLAVIA_GetDSC_WB_Content_At_I == null)
				cb_ALLAVIA_GetDSC_WB_Content_At_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_ALLAVIA_GetDSC_WB_Content_At_I);
			return cb_ALLAVIA_GetDSC_WB_Content_At_I;
		}

		/// <summary>
		/// Passes Java's int to the managed override and returns the string as a new Java string
		/// handle.
		/// </summary>
		static IntPtr n_ALLAVIA_GetDSC_WB_Content_At_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_CameraInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ALLAVIA_GetDSC_WB_Content_At (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached id for the single-int WB lookup; it is zero until the first managed call.
		/// </summary>
		static IntPtr id_ALLAVIA_GetDSC_WB_Content_At_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_CameraInfo']/method[@name='ALLAVIA_GetDSC_WB_Content_At' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("ALLAVIA_GetDSC_WB_Content_At", "(I)Ljava/lang/String;", "GetALLAVIA_GetDSC_WB_Content_At_IHandler")]
		public virtual unsafe string ALLAVIA_GetDSC_WB_Content_At (int p0)
		{
			if (id_ALLAVIA_GetDSC_WB_Content_At_I == IntPtr.Zero)
				id_ALLAVIA_GetDSC_WB_Content_At_I = JNIEnv.GetMethodID (class_ref, "ALLAVIA_GetDSC_WB_Content_At", "(I)Ljava/lang/String;");
			// As in every _At method here, GetString takes over the returned local reference, so
			// the caller receives only a managed string.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_ALLAVIA_GetDSC_WB_Content_At_I, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ALLAVIA_GetDSC_WB_Content_At", "(I)Ljava/lang/String;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}
	}
}
