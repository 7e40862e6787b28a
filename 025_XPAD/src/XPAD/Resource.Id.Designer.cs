#pragma warning disable 1591

namespace XPAD
{
	/// <summary>AUTO-GENERATED Resource class. Do not change.</summary>
	public partial class Resource
	{
		/// <summary>AUTO-GENERATED Resource class. Do not change.</summary>
		public partial class Id
		{
			public const int ARView = 2131165262;

			public const int CellDelta = 2131165657;

			public const int CellDeltaValue = 2131165658;

			public const int CellPosition = 2131166701;

			public const int CellTarget = 2131165656;

			public const int HResidual = 2131166702;

			public const int HorizontalScrollView01 = 2131165868;

			public const int LinearLayout1 = 2131165487;

			public const int LinearLayout3 = 2131165488;

			public const int LinearLayoutData = 2131165310;

			public const int LiveviewSurface = 2131166550;

			public const int PanelSketch = 2131165685;

			public const int RTCMGroupTitle = 2131166014;

			public const int Report_ChildData = 2131166325;

			public const int Report_ChildData1 = 2131166327;

			public const int Report_ChildData2 = 2131166330;

			public const int Report_ChildRoot = 2131166324;

			public const int Report_GroupData1 = 2131166338;

			public const int Report_GroupHeader = 2131166336;

			public const int Report_GroupRoot = 2131166335;

			public const int SatBeiDou = 2131166045;

			public const int SatGAL = 2131166048;

			public const int SatGLN = 2131166042;

			public const int SatGPS = 2131166039;

			public const int SatSBAS = 2131166051;

			public const int SatUsed = 2131166054;

			public const int ScrollViewData = 2131165309;

			public const int TitleAngles = 2131166681;

			public const int TitleAuto = 2131166623;

			public const int TitleCodes = 2131166627;

			public const int TitleCoords = 2131166602;

			public const int TitleExport = 2131166656;

			public const int TitleGPSAcc = 2131166607;

			public const int TitleLocalSettings = 2131166652;

			public const int TitleMisc = 2131166643;

			public const int TitlePP = 2131166624;

			public const int TitlePicPointMeas = 2131166517;

			public const int TitlePicPointView = 2131166521;

			public const int TitlePrec = 2131166658;

			public const int TitleReportSettings = 2131166556;

			public const int TitleScan = 2131166660;

			public const int TitleStakeout = 2131166666;

			public const int TitleStd = 2131166622;

			public const int TitleTPSAcc = 2131166673;

			public const int TitleUnits = 2131166684;

			public const int UsedForBounding = 2131166704;

			public const int VResidual = 2131166703;

			public const int actionbar = 2131165186;

			public const int actionbar_back = 2131165191;

			public const int actionbar_container = 2131165187;

			public const int actionbar_home = 2131165190;

			public const int actionbar_logo = 2131165188;

			public const int actionbar_text = 2131165189;

			public const int appbar = 2131165192;

			public const int arrow_down = 2131166539;

			public const int arrow_up = 2131166538;

			public const int barCommands = 2131166728;

			public const int bottombar = 2131165194;

			public const int bottombar2 = 2131166308;

			public const int bottombarAttribute = 2131165541;

			public const int btnAR = 2131165907;

			public const int btnAction = 2131165195;

			public const int btnAdd = 2131165649;

			public const int btnArrow = 2131166501;

			public const int btnBackgroundMonitor = 2131166343;

			public const int btnBackgroundTestFTP1 = 2131166362;

			public const int btnBackgroundTestFTP2 = 2131166369;

			public const int btnCAD = 2131165957;

			public const int btnCAD2 = 2131166856;

			public const int btnCad = 2131165905;

			public const int btnCalc = 2131165463;

			public const int btnCamera = 2131166503;

			public const int btnClear = 2131166498;

			public const int btnClearSketch = 2131166499;

			public const int btnClose = 2131166107;

			public const int btnCmd1 = 2131166730;

			public const int btnComSettings = 2131166427;

			public const int btnDelete = 2131165196;

			public const int btnDown = 2131165631;

			public const int btnDstReference = 2131165389;

			public const int btnEBubble = 2131166778;

			public const int btnEDM = 2131166777;

			public const int btnFromGPS = 2131166480;

			public const int btnGraph = 2131166129;

			public const int btnHAntenna = 2131165969;

			public const int btnHTarget = 2131165394;

			public const int btnLLH = 2131165582;

			public const int btnLaserPointer = 2131166839;

			public const int btnLeft = 2131166160;

			public const int btnList = 2131165535;

			public const int btnLoadLicense = 2131165234;

			public const int btnLocalize = 2131166024;

			public const int btnLock = 2131166832;

			public const int btnMap = 2131165903;

			public const int btnMapType = 2131165958;

			public const int btnMenuProfile = 2131166637;

			public const int btnMode = 2131166775;

			public const int btnMonitor = 2131166344;

			public const int btnMultiCode = 2131165636;

			public const int btnOFF = 2131166731;

			public const int btnON = 2131166732;

			public const int btnOffset = 2131165970;

			public const int btnOpen = 2131166291;

			public const int btnOrder = 2131166233;

			public const int btnPause = 2131165639;

			public const int btnPen = 2131166502;

			public const int btnPointName = 2131166234;

			public const int btnPopup = 2131165705;

			public const int btnProfileZoomIn = 2131165374;

			public const int btnProfileZoomOut = 2131165375;

			public const int btnQt = 2131165799;

			public const int btnRef = 2131165964;

			public const int btnRemote = 2131166780;

			public const int btnRemove = 2131165648;

			public const int btnRight = 2131166158;

			public const int btnSameDirection = 2131165635;

			public const int btnSaveHostID = 2131165233;

			public const int btnSelect = 2131165769;

			public const int btnSendMessage = 2131165826;

			public const int btnSendMsg = 2131165824;

			public const int btnSettings = 2131166776;

			public const int btnSetup = 2131166774;

			public const int btnSkip = 2131165638;

			public const int btnSound = 2131165962;

			public const int btnStop = 2131165640;

			public const int btnStreetView = 2131166214;

			public const int btnTarget = 2131166833;

			public const int btnTestFTP1 = 2131166363;

			public const int btnTestFTP2 = 2131166370;

			public const int btnText = 2131166500;

			public const int btnUp = 2131165629;

			public const int btnView = 2131165965;

			public const int btnZigZag = 2131165634;

			public const int btnZoomAll = 2131166154;

			public const int btnZoomMinus = 2131166161;

			public const int btnZoomPlus = 2131166155;

			public const int bubble_description = 2131165276;

			public const int bubble_image = 2131165273;

			public const int bubble_moreinfo = 2131165275;

			public const int bubble_subdescription = 2131165277;

			public const int bubble_title = 2131165274;

			public const int cad = 2131165382;

			public const int cadAxis = 2131165486;

			public const int cadRoadManager = 2131166564;

			public const int cadStakeout = 2131165489;

			public const int cadTemplate = 2131165752;

			public const int camCamera = 2131165261;

			public const int cbATRSearchingMode = 2131166404;

			public const int cbATRVisibility = 2131166793;

			public const int cbAltitudeMode = 2131165891;

			public const int cbAngles = 2131166685;

			public const int cbAntenna = 2131166424;

			public const int cbAreaType = 2131165416;

			public const int cbAutoMode = 2131165266;

			public const int cbBSCircle = 2131166800;

			public const int cbBase = 2131165716;

			public const int cbBaud = 2131165927;

			public const int cbBaudRate = 2131165437;

			public const int cbBrand = 2131166450;

			public const int cbCameraResolution = 2131165352;

			public const int cbChannel = 2131166540;

			public const int cbChannels = 2131166465;

			public const int cbCloudServer = 2131166601;

			public const int cbCollaborativePoints = 2131165344;

			public const int cbColor = 2131165675;

			public const int cbColorByLayer = 2131165326;

			public const int cbComune = 2131165899;

			public const int cbConnection = 2131166490;

			public const int cbData = 2131166165;

			public const int cbDataBits = 2131165439;

			public const int cbDataFormat = 2131166456;

			public const int cbDataType = 2131165882;

			public const int cbDateFormat = 2131166655;

			public const int cbDatumType = 2131165516;

			public const int cbDefaultExport = 2131166657;

			public const int cbDevice = 2131166429;

			public const int cbDistances = 2131166686;

			public const int cbDivType = 2131165415;

			public const int cbDoubleLW = 2131165332;

			public const int cbDrawMode = 2131166862;

			public const int cbDrawingByCodes = 2131165346;

			public const int cbEBubbleCheck = 2131166616;

			public const int cbEMP = 2131165348;

			public const int cbExportSettings = 2131166410;

			public const int cbExtReferences = 2131165330;

			public const int cbFileType = 2131166276;

			public const int cbFoglio = 2131165900;

			public const int cbFqDeleteLog = 2131166372;

			public const int cbFqLog = 2131166371;

			public const int cbFqSendLog = 2131166373;

			public const int cbFqSendReport = 2131166375;

			public const int cbGGA = 2131165928;

			public const int cbGLL = 2131165929;

			public const int cbGPSReference = 2131166669;

			public const int cbGPSSymbol = 2131166647;

			public const int cbGSA = 2131165930;

			public const int cbGST = 2131165933;

			public const int cbGSV = 2131165931;

			public const int cbHQDrawing = 2131165335;

			public const int cbLanguage = 2131165845;

			public const int cbLaserIntensity = 2131166755;

			public const int cbLatLong = 2131166689;

			public const int cbLinetypes = 2131165331;

			public const int cbList = 2131165536;

			public const int cbLoggingRate = 2131166285;

			public const int cbMainDrawing = 2131165329;

			public const int cbMeasureFq = 2131166406;

			public const int cbMeasureMode = 2131166518;

			public const int cbMeasures = 2131165345;

			public const int cbMemoryType = 2131166286;

			public const int cbMisToExport = 2131165858;

			public const int cbMode = 2131165618;

			public const int cbModel = 2131166451;

			public const int cbMonoDrawing = 2131165333;

			public const int cbNReflector = 2131165663;

			public const int cbNTRIP = 2131166454;

			public const int cbNetworkType = 2131166457;

			public const int cbOccTime = 2131166283;

			public const int cbOffsetDir = 2131166590;

			public const int cbOnOff = 2131166754;

			public const int cbOrder = 2131166605;

			public const int cbOrientation = 2131166606;

			public const int cbPPFreq = 2131165976;

			public const int cbPPMeasureMode = 2131166625;

			public const int cbParcels = 2131165347;

			public const int cbParity = 2131165438;

			public const int cbPointCode = 2131165339;

			public const int cbPointDesc = 2131165340;

			public const int cbPointElev = 2131165338;

			public const int cbPointName = 2131165337;

			public const int cbPointSymb = 2131165341;

			public const int cbPoints = 2131165342;

			public const int cbPoleType = 2131165477;

			public const int cbPort = 2131165926;

			public const int cbPortType = 2131166426;

			public const int cbPrecAng = 2131165467;

			public const int cbPrecLin = 2131165466;

			public const int cbPrismType = 2131165762;

			public const int cbProjection = 2131165811;

			public const int cbProp = 2131165538;

			public const int cbProtocol = 2131166488;

			public const int cbProv = 2131165451;

			public const int cbProvLavoro = 2131165456;

			public const int cbProvider = 2131166453;

			public const int cbQualifica = 2131165450;

			public const int cbRMC = 2131165932;

			public const int cbRTCM31Mode = 2131166459;

			public const int cbRTKDevice = 2131166452;

			public const int cbRadioModes = 2131166462;

			public const int cbRadioSpacing = 2131166463;

			public const int cbRefGIS = 2131166475;

			public const int cbRefJob = 2131166473;

			public const int cbRefLibCodes = 2131166474;

			public const int cbRefPoints = 2131165343;

			public const int cbReference = 2131166137;

			public const int cbScheme = 2131166166;

			public const int cbSearchAfterLost = 2131166682;

			public const int cbSelectObject = 2131165300;

			public const int cbSep = 2131166167;

			public const int cbSeparator = 2131165888;

			public const int cbServiceProvider = 2131166482;

			public const int cbSetFormat = 2131165890;

			public const int cbSetImageType = 2131165894;

			public const int cbSetUnit = 2131166197;

			public const int cbSlopes = 2131166687;

			public const int cbSpeed = 2131166489;

			public const int cbStakeoutDoubleClick = 2131165818;

			public const int cbStakeoutHold = 2131165819;

			public const int cbStakeoutOneClick = 2131165817;

			public const int cbStations = 2131166688;

			public const int cbStopBits = 2131165440;

			public const int cbStyle = 2131165674;

			public const int cbSubDataType = 2131165883;

			public const int cbSurface = 2131165497;

			public const int cbSurfaces = 2131165512;

			public const int cbSurveyDoubleClick = 2131165814;

			public const int cbSurveyHold = 2131165815;

			public const int cbSurveyOneClick = 2131165813;

			public const int cbSysemGroup = 2131165366;

			public const int cbSystemProjection = 2131165355;

			public const int cbTPSReference = 2131166671;

			public const int cbTargetType = 2131165761;

			public const int cbTimeFormat = 2131166654;

			public const int cbTipoAgg = 2131165464;

			public const int cbTurnToPoint = 2131166672;

			public const int cbType = 2131165397;

			public const int cbTypeLineByLayer = 2131165327;

			public const int cbTypeSelect = 2131165413;

			public const int cbUpdateFreq = 2131166434;

			public const int cbVersion = 2131165870;

			public const int cbVerticalAngle = 2131166683;

			public const int cbZDA = 2131165934;

			public const int cellCode = 2131166592;

			public const int cellCounter = 2131166588;

			public const int cellDateTime = 2131165924;

			public const int cellExt = 2131165922;

			public const int cellFileName = 2131165921;

			public const int cellFolder = 2131166203;

			public const int cellIcon = 2131166587;

			public const int cellImage = 2131166561;

			public const int cellImg = 2131166710;

			public const int cellJobsCount = 2131166293;

			public const int cellLabel = 2131165304;

			public const int cellLeftValue = 2131165306;

			public const int cellMessage = 2131166697;

			public const int cellMsg1 = 2131166249;

			public const int cellMsg2 = 2131166250;

			public const int cellPoint = 2131166591;

			public const int cellPreValue = 2131165305;

			public const int cellRes = 2131166821;

			public const int cellResH = 2131166816;

			public const int cellResV = 2131166817;

			public const int cellRightValue = 2131165307;

			public const int cellSiteName = 2131166292;

			public const int cellSize = 2131165923;

			public const int cellStakePoint = 2131166712;

			public const int cellStakePointName = 2131166713;

			public const int cellTargetPoint = 2131166714;

			public const int cellTargetPointName = 2131166715;

			public const int cellType = 2131166711;

			public const int cellValue = 2131166562;

			public const int cellValue1 = 2131166716;

			public const int cellValue1Value = 2131166717;

			public const int cellValue2 = 2131166718;

			public const int cellValue2Value = 2131166719;

			public const int cellbackground = 2131166133;

			public const int chDelete = 2131165197;

			public const int chRoadEdge = 2131165688;

			public const int checkBox = 2131165474;

			public const int colHDOP = 2131166059;

			public const int colPDOP = 2131166073;

			public const int colVDOP = 2131166066;

			public const int colgln1 = 2131166083;

			public const int colpbHDOP = 2131166061;

			public const int colpbPDOP = 2131166075;

			public const int colpbVDOP = 2131166068;

			public const int commandbar = 2131166543;

			public const int compass = 2131165915;

			public const int count = 2131165350;

			public const int dataBaseInfo = 2131165998;

			public const int dataGPSQuality = 2131166025;

			public const int dataLocation = 2131165989;

			public const int dataLocationNEZ = 2131166003;

			public const int dataLocationRTCM = 2131166013;

			public const int dataLocationRTCMTitle = 2131166012;

			public const int date = 2131165349;

			public const int eBubble = 2131165293;

			public const int editText1 = 2131166527;

			public const int edtA = 2131165544;

			public const int edtAPN = 2131166491;

			public const int edtAccuracyH = 2131166610;

			public const int edtAccuracyV = 2131166611;

			public const int edtAddress1 = 2131166478;

			public const int edtAddress2 = 2131166479;

			public const int edtAlongRoad = 2131165690;

			public const int edtAngX = 2131166756;

			public const int edtAngY = 2131166757;

			public const int edtAngle = 2131165302;

			public const int edtAngleDepth = 2131165272;

			public const int edtAngles = 2131166175;

			public const int edtArcAngle = 2131166866;

			public const int edtArcRadius2 = 2131166867;

			public const int edtArea = 2131165322;

			public const int edtAtm = 2131166738;

			public const int edtAttAlt = 2131166514;

			public const int edtAttPlan = 2131166513;

			public const int edtAttachFormat = 2131166409;

			public const int edtAutoDist = 2131165267;

			public const int edtAutoTime = 2131165268;

			public const int edtAutosaveEvery = 2131166649;

			public const int edtAvElev = 2131166748;

			public const int edtAvarageElevation = 2131166469;

			public const int edtAverageTolH1 = 2131166620;

			public const int edtAverageTolH2 = 2131166679;

			public const int edtAverageTolV1 = 2131166621;

			public const int edtAverageTolV2 = 2131166680;

			public const int edtAzimuth = 2131165401;

			public const int edtAzimuthIncrement = 2131166865;

			public const int edtBSAzimuth = 2131166799;

			public const int edtBSPoint = 2131166798;

			public const int edtBaseID = 2131165972;

			public const int edtBaseIDText = 2131165973;

			public const int edtBasePos = 2131165982;

			public const int edtBoundarylines = 2131165672;

			public const int edtBreaklines = 2131165671;

			public const int edtBubbleMaxLevelError = 2131166796;

			public const int edtChannel = 2131165840;

			public const int edtCode = 2131165662;

			public const int edtCodiceFiscale = 2131165455;

			public const int edtCoeff = 2131166742;

			public const int edtColor = 2131165320;

			public const int edtCombinedFactor = 2131166471;

			public const int edtCombinedPPM = 2131166751;

			public const int edtCombinedScaleFactor = 2131166750;

			public const int edtCommSettings = 2131166428;

			public const int edtCompassLimit = 2131166670;

			public const int edtComune = 2131165457;

			public const int edtContourColor = 2131165551;

			public const int edtContourStep = 2131165550;

			public const int edtCoords = 2131166176;

			public const int edtCountry = 2131165251;

			public const int edtCurrIH = 2131166806;

			public const int edtCurrMode = 2131166803;

			public const int edtCurrStation = 2131166805;

			public const int edtCurrX = 2131166808;

			public const int edtCurrY = 2131166809;

			public const int edtCurrZ = 2131166810;

			public const int edtCurrentPos = 2131165412;

			public const int edtCustomOccTime = 2131166284;

			public const int edtCustomRate = 2131166407;

			public const int edtCut = 2131165498;

			public const int edtCutFactor = 2131165676;

			public const int edtCutOffAngle = 2131166441;

			public const int edtDPI = 2131165626;

			public const int edtDate = 2131165447;

			public const int edtDateTime = 2131165586;

			public const int edtDatum = 2131165356;

			public const int edtDatumValue1 = 2131165523;

			public const int edtDatumValue2 = 2131165524;

			public const int edtDatumValue3 = 2131165525;

			public const int edtDefaultValue_Double = 2131165533;

			public const int edtDefaultValue_Int = 2131165530;

			public const int edtDefaultValue_Text = 2131165527;

			public const int edtDescr = 2131165565;

			public const int edtDeviceName = 2131165280;

			public const int edtDeviceSN = 2131165237;

			public const int edtDislevel = 2131165316;

			public const int edtDislivello = 2131165428;

			public const int edtDist = 2131165400;

			public const int edtDistChain = 2131166138;

			public const int edtDistMax = 2131166791;

			public const int edtDistMin = 2131166790;

			public const int edtDistOff = 2131166139;

			public const int edtDistTolerance = 2131166400;

			public const int edtDistTollerance = 2131165712;

			public const int edtDistVert = 2131166140;

			public const int edtDistance = 2131166860;

			public const int edtDistanceTol = 2131165764;

			public const int edtDivArea = 2131165417;

			public const int edtDivAreaPerc = 2131165418;

			public const int edtDouble = 2131166858;

			public const int edtDtaEnd = 2131165553;

			public const int edtDtaStart = 2131165552;

			public const int edtE = 2131165713;

			public const int edtEBubbleMaxErr = 2131166617;

			public const int edtELabel = 2131166761;

			public const int edtEMail = 2131165238;

			public const int edtEMedia = 2131165461;

			public const int edtEValue = 2131166762;

			public const int edtEast = 2131166603;

			public const int edtElev = 2131165494;

			public const int edtElev2 = 2131165496;

			public const int edtElevTolerance = 2131166401;

			public const int edtElevationTol = 2131165765;

			public const int edtEllipsoid = 2131165357;

			public const int edtEpochs = 2131165578;

			public const int edtExpireDate = 2131165221;

			public const int edtFalseE = 2131165360;

			public const int edtFalseN = 2131165361;

			public const int edtFeature = 2131165746;

			public const int edtFileExtension = 2131166171;

			public const int edtFileName = 2131166281;

			public const int edtFill = 2131165499;

			public const int edtFoglio = 2131165458;

			public const int edtFreq = 2131166541;

			public const int edtGDOP = 2131165576;

			public const int edtGISData = 2131165566;

			public const int edtGPUIDJobID = 2131165953;

			public const int edtGPUIDUserID = 2131165954;

			public const int edtGroup = 2131165832;

			public const int edtH = 2131165718;

			public const int edtHA = 2131165587;

			public const int edtHA1 = 2131165595;

			public const int edtHA2 = 2131165602;

			public const int edtHAMax = 2131166784;

			public const int edtHAMin = 2131166783;

			public const int edtHAntenna = 2131165410;

			public const int edtHD = 2131165590;

			public const int edtHDValue = 2131166763;

			public const int edtHDist1 = 2131165569;

			public const int edtHDist2 = 2131165571;

			public const int edtHDistA = 2131166146;

			public const int edtHDistB = 2131166149;

			public const int edtHDisto = 2131166141;

			public const int edtHRover = 2131165580;

			public const int edtHSlant = 2131165505;

			public const int edtHal = 2131165612;

			public const int edtHeadRow = 2131166169;

			public const int edtHeader = 2131166557;

			public const int edtHeight = 2131165301;

			public const int edtHost1 = 2131166359;

			public const int edtHost2 = 2131166366;

			public const int edtIH = 2131166823;

			public const int edtIP = 2131166483;

			public const int edtInteger = 2131166857;

			public const int edtInterval = 2131165483;

			public const int edtInvF = 2131165545;

			public const int edtJobName = 2131165920;

			public const int edtLabel = 2131165740;

			public const int edtLabelSize = 2131165877;

			public const int edtLastSessionToExport = 2131166411;

			public const int edtLat = 2131165501;

			public const int edtLatLong = 2131166177;

			public const int edtLatLongFormat = 2131166180;

			public const int edtLatOr = 2131165358;

			public const int edtLatSP1 = 2131165363;

			public const int edtLatSP2 = 2131165364;

			public const int edtLayer = 2131165325;

			public const int edtLayoutDist = 2131166864;

			public const int edtLayoutPoint = 2131166863;

			public const int edtLenght = 2131165692;

			public const int edtLength = 2131165476;

			public const int edtLib = 2131165857;

			public const int edtLicenseNumber = 2131165218;

			public const int edtLicenseType = 2131165220;

			public const int edtLineType = 2131165321;

			public const int edtLocalPoint = 2131165987;

			public const int edtLogoFile = 2131166558;

			public const int edtLon = 2131165502;

			public const int edtLonOr = 2131165359;

			public const int edtLong = 2131166448;

			public const int edtLong2D = 2131165312;

			public const int edtLong3D = 2131165313;

			public const int edtMail = 2131165454;

			public const int edtMappale = 2131165459;

			public const int edtMaxDOP = 2131166613;

			public const int edtMaxRMS = 2131165980;

			public const int edtMaxValueDouble = 2131165532;

			public const int edtMaxValueInt = 2131165529;

			public const int edtMeasurePointCount = 2131166405;

			public const int edtMeasureRefTime = 2131166408;

			public const int edtMeasures = 2131166282;

			public const int edtMemory = 2131166287;

			public const int edtMessage = 2131165823;

			public const int edtMinSat = 2131166615;

			public const int edtMinValueDouble = 2131165531;

			public const int edtMinValueInt = 2131165528;

			public const int edtMonoColor = 2131165334;

			public const int edtMountpoint = 2131166455;

			public const int edtN = 2131165714;

			public const int edtNLabel = 2131166765;

			public const int edtNPoints = 2131165475;

			public const int edtNValue = 2131166766;

			public const int edtName = 2131165507;

			public const int edtNameFileLog = 2131166345;

			public const int edtNewBase = 2131165863;

			public const int edtNomePF = 2131165898;

			public const int edtNone = 2131165554;

			public const int edtNorth = 2131166604;

			public const int edtNota = 2131165465;

			public const int edtNote = 2131166476;

			public const int edtNumInterval = 2131165691;

			public const int edtNumIscrizioneAlbo = 2131165453;

			public const int edtNumSeg = 2131165720;

			public const int edtOF = 2131166759;

			public const int edtOffset = 2131165402;

			public const int edtOffset2 = 2131165492;

			public const int edtOffsetMeasured = 2131165490;

			public const int edtOffsetRL = 2131166843;

			public const int edtOffsetTape = 2131166844;

			public const int edtOffsetX = 2131166733;

			public const int edtOffsetY = 2131166734;

			public const int edtPDOP = 2131165575;

			public const int edtPF1 = 2131166316;

			public const int edtPF1X = 2131166320;

			public const int edtPF1Y = 2131166321;

			public const int edtPF2 = 2131166319;

			public const int edtPF2X = 2131166322;

			public const int edtPF2Y = 2131166323;

			public const int edtPIN = 2131165281;

			public const int edtPPFile = 2131165977;

			public const int edtPPM = 2131165593;

			public const int edtPPMeasures = 2131166626;

			public const int edtPackLoc = 2131166653;

			public const int edtParcelName = 2131165319;

			public const int edtParticella = 2131166510;

			public const int edtPassword = 2131165810;

			public const int edtPerimeter = 2131165323;

			public const int edtPerimeter3D = 2131165324;

			public const int edtPhone = 2131165252;

			public const int edtPoint = 2131165660;

			public const int edtPoint1 = 2131165398;

			public const int edtPoint2 = 2131165399;

			public const int edtPoint3 = 2131165433;

			public const int edtPointA = 2131165567;

			public const int edtPointB = 2131165568;

			public const int edtPointCode = 2131165564;

			public const int edtPointE = 2131165429;

			public const int edtPointElev = 2131165681;

			public const int edtPointGPS = 2131166252;

			public const int edtPointH = 2131165585;

			public const int edtPointLat = 2131165583;

			public const int edtPointLon = 2131165584;

			public const int edtPointN = 2131165430;

			public const int edtPointName = 2131165579;

			public const int edtPointNumber = 2131165311;

			public const int edtPointRef1 = 2131165682;

			public const int edtPointRef2 = 2131165683;

			public const int edtPointRef3 = 2131165684;

			public const int edtPointZ = 2131165431;

			public const int edtPoints = 2131165670;

			public const int edtPointsPrefix = 2131165621;

			public const int edtPoleHeight = 2131165478;

			public const int edtPoleLength = 2131165710;

			public const int edtPoleOffset = 2131165479;

			public const int edtPort = 2131166484;

			public const int edtPrefixScanCenter = 2131166663;

			public const int edtPrefixTargetCenter = 2131166664;

			public const int edtPres = 2131166740;

			public const int edtPrismAimMode = 2131165594;

			public const int edtPrismK = 2131166841;

			public const int edtPrismKAbsolute = 2131166842;

			public const int edtProductID0 = 2131165246;

			public const int edtProductID1 = 2131165247;

			public const int edtProductID2 = 2131165248;

			public const int edtProductID3 = 2131165249;

			public const int edtProductID4 = 2131165250;

			public const int edtProductSerial0 = 2131165240;

			public const int edtProductSerial1 = 2131165241;

			public const int edtProductSerial2 = 2131165242;

			public const int edtProductSerial3 = 2131165243;

			public const int edtProductSerial4 = 2131165244;

			public const int edtProfileName = 2131166449;

			public const int edtProg = 2131165482;

			public const int edtPrompt = 2131165526;

			public const int edtProt = 2131165448;

			public const int edtProviderName = 2131166481;

			public const int edtPsw = 2131166486;

			public const int edtPsw1 = 2131166361;

			public const int edtPsw2 = 2131166368;

			public const int edtQMedia = 2131165460;

			public const int edtQtaMax = 2131165314;

			public const int edtQtaMin = 2131165315;

			public const int edtQuality = 2131165573;

			public const int edtRMS = 2131165574;

			public const int edtRadius = 2131165434;

			public const int edtRefPointA = 2131166143;

			public const int edtRefPointB = 2131166144;

			public const int edtReflectorDist = 2131165711;

			public const int edtRemoteElev = 2131166827;

			public const int edtRemoteElevRes = 2131166829;

			public const int edtRemotePoint = 2131166826;

			public const int edtReportData1 = 2131166182;

			public const int edtReportData2 = 2131166183;

			public const int edtReportData3 = 2131166184;

			public const int edtReport_ResultDist = 2131166331;

			public const int edtReport_ResultLib = 2131166332;

			public const int edtReport_ResultSq = 2131166334;

			public const int edtRifr = 2131166741;

			public const int edtRot = 2131165753;

			public const int edtRotX = 2131165520;

			public const int edtRotY = 2131165521;

			public const int edtRotZ = 2131165522;

			public const int edtSD = 2131165589;

			public const int edtSD1 = 2131165600;

			public const int edtSD2 = 2131165604;

			public const int edtSDValue = 2131166771;

			public const int edtSMS = 2131166415;

			public const int edtSMTPPort = 2131166380;

			public const int edtSMTPPsw = 2131166379;

			public const int edtSMTPServer = 2131166377;

			public const int edtSMTPUserID = 2131166378;

			public const int edtSat = 2131165577;

			public const int edtScala = 2131165627;

			public const int edtScale = 2131165362;

			public const int edtScaleFactor = 2131166470;

			public const int edtScanRadius = 2131166662;

			public const int edtSchemeName = 2131166186;

			public const int edtSearch = 2131166417;

			public const int edtSendLogEmail = 2131166355;

			public const int edtSendLogRefTime = 2131166374;

			public const int edtSendReportEmail = 2131166376;

			public const int edtSep = 2131166168;

			public const int edtSession = 2131166553;

			public const int edtSessionNum = 2131166402;

			public const int edtShareText = 2131166696;

			public const int edtShiftDX = 2131165517;

			public const int edtShiftDY = 2131165518;

			public const int edtShiftDZ = 2131165519;

			public const int edtSiteName = 2131166472;

			public const int edtSlope = 2131165317;

			public const int edtSlopes = 2131166659;

			public const int edtSq = 2131165596;

			public const int edtStart = 2131166565;

			public const int edtStartName = 2131166192;

			public const int edtStation = 2131166822;

			public const int edtStay = 2131165979;

			public const int edtSuperElevationLeft = 2131165727;

			public const int edtSuperElevationRight = 2131165728;

			public const int edtSwitch = 2131166859;

			public const int edtSymbSize = 2131165747;

			public const int edtSystemName = 2131165354;

			public const int edtSystemProjection = 2131166467;

			public const int edtTT = 2131165592;

			public const int edtTarghetH = 2131166744;

			public const int edtTecnico = 2131165449;

			public const int edtTel = 2131166487;

			public const int edtTemp = 2131166739;

			public const int edtTemplateLeft = 2131165729;

			public const int edtTemplateRight = 2131165730;

			public const int edtText = 2131165299;

			public const int edtTileCount = 2131165510;

			public const int edtTimeOnPoint = 2131166131;

			public const int edtTimeout = 2131165981;

			public const int edtTolHA = 2131166674;

			public const int edtTolPosition = 2131165271;

			public const int edtTolSD = 2131166676;

			public const int edtTolVA = 2131166675;

			public const int edtTopoPoint = 2131165661;

			public const int edtTypeLine = 2131165328;

			public const int edtURL = 2131165809;

			public const int edtUser = 2131165219;

			public const int edtUserCode = 2131165834;

			public const int edtUserID = 2131166485;

			public const int edtUserID1 = 2131166360;

			public const int edtUserID2 = 2131166367;

			public const int edtUserName = 2131165833;

			public const int edtVA = 2131165588;

			public const int edtVA1 = 2131165599;

			public const int edtVA2 = 2131165603;

			public const int edtVAMax = 2131166786;

			public const int edtVAMin = 2131166785;

			public const int edtVD = 2131165591;

			public const int edtVDVFileName = 2131166412;

			public const int edtVDValue = 2131166767;

			public const int edtVDist = 2131165597;

			public const int edtVDist1 = 2131165570;

			public const int edtVDist2 = 2131165572;

			public const int edtVDistA = 2131166147;

			public const int edtVDistB = 2131166150;

			public const int edtVal = 2131165614;

			public const int edtVertMode = 2131166468;

			public const int edtWalkStopDistance = 2131166700;

			public const int edtWeight = 2131165678;

			public const int edtWideningLeft = 2131165725;

			public const int edtWideningRight = 2131165726;

			public const int edtWidth = 2131165628;

			public const int edtX = 2131165624;

			public const int edtXLiveStatus = 2131165835;

			public const int edtXsection = 2131165616;

			public const int edtY = 2131165625;

			public const int edtZ = 2131165715;

			public const int edtZLabel = 2131166769;

			public const int edtZValue = 2131166770;

			public const int edtZoomMax = 2131165509;

			public const int edtZoomMin = 2131165508;

			public const int esounderProfileInfo = 2131166124;

			public const int foote = 2131166699;

			public const int footer = 2131165279;

			public const int gallery = 2131166209;

			public const int gpsPanel = 2131165376;

			public const int gpsPanelCoords = 2131165377;

			public const int grdQCode = 2131166594;

			public const int grdSetup = 2131166773;

			public const int grdTools = 2131165650;

			public const int gridView1 = 2131165471;

			public const int griditem_ico = 2131166134;

			public const int griditem_space = 2131166135;

			public const int griditem_text = 2131166136;

			public const int gridview = 2131166208;

			public const int header = 2131165278;

			public const int horizontal = 2131165205;

			public const int hybrid = 2131165198;

			public const int icNext = 2131166850;

			public const int icoCurrent = 2131165642;

			public const int icoDatum = 2131165469;

			public const int icoH = 2131166264;

			public const int icoItem = 2131165643;

			public const int icoItem2 = 2131165644;

			public const int icoMeasFlag = 2131166222;

			public const int icoMeasType = 2131166221;

			public const int icoMode = 2131166818;

			public const int icoNext = 2131165372;

			public const int icoOnOff = 2131165848;

			public const int icoProfile = 2131166632;

			public const int icoPtFlag = 2131166236;

			public const int icoPtType = 2131166235;

			public const int icoReportGroup = 2131166337;

			public const int icoResult = 2131166326;

			public const int icoRoadEdge = 2131166577;

			public const int icoRoadLine = 2131166567;

			public const int icoRoadManager = 2131166579;

			public const int icoRoadTemplate = 2131166582;

			public const int icoRow = 2131165561;

			public const int icoSat = 2131166116;

			public const int icoSel = 2131165654;

			public const int icoState = 2131166388;

			public const int icoStateDX = 2131166396;

			public const int icoStateDY = 2131166397;

			public const int icoStateDZ = 2131166398;

			public const int icoSystem = 2131165369;

			public const int icoType = 2131166217;

			public const int icoUse = 2131166820;

			public const int icoUser = 2131165837;

			public const int icoV = 2131166266;

			public const int icoWeather = 2131166846;

			public const int ico_type = 2131166382;

			public const int imagePoint1 = 2131166554;

			public const int imageTarget = 2131166542;

			public const int imageView = 2131166727;

			public const int imageView1 = 2131165284;

			public const int imageView4 = 2131165944;

			public const int imgAttach = 2131165829;

			public const int imgBG = 2131166723;

			public const int imgCADHAL = 2131165789;

			public const int imgCADVAL = 2131165790;

			public const int imgCADXSec = 2131165791;

			public const int imgCamera = 2131166546;

			public const int imgCheck = 2131166494;

			public const int imgDeltaD = 2131165775;

			public const int imgDeltaH = 2131165779;

			public const int imgFixed = 2131165936;

			public const int imgFlag = 2131166163;

			public const int imgZalnoLix = 2131165215;

			public const int imgHAntenna = 2131165387;

			public const int imgHD = 2131166764;

			public const int imgIcon = 2131166202;

			public const int imgInfo = 2131166386;

			public const int imgMIRITIA = 2131165213;

			public const int imgLinework = 2131165424;

			public const int imgLogoPreview = 2131166560;

			public const int imgNext = 2131165950;

			public const int imgPhoto = 2131166505;

			public const int imgPrev = 2131166205;

			public const int imgPreview = 2131166210;

			public const int imgQuality = 2131165940;

			public const int imgRTK = 2131165941;

			public const int imgRTKExtraSafe = 2131165947;

			public const int imgSD = 2131166772;

			public const int imgSmartPole = 2131165481;

			public const int imgSplash = 2131166705;

			public const int imgState = 2131166722;

			public const int imgTarget = 2131165393;

			public const int imgVD = 2131166768;

			public const int imgValue = 2131166720;

			public const int imgWarning = 2131165948;

			public const int imgXPAD = 2131165210;

			public const int img_current = 2131166246;

			public const int img_onoff = 2131165701;

			public const int indicator = 2131165208;

			public const int indicator2 = 2131166204;

			public const int iv_icon = 2131165226;

			public const int keyboard = 2131165741;

			public const int keyboard_row1 = 2131165742;

			public const int keyboard_row2 = 2131165743;

			public const int keyboard_row3 = 2131165744;

			public const int keyboard_row4 = 2131165745;

			public const int layout1 = 2131166555;

			public const int layout_root = 2131165473;

			public const int lb1 = 2131165724;

			public const int lb2 = 2131165265;

			public const int lb3 = 2131166580;

			public const int lb4 = 2131166581;

			public const int lbAddress = 2131165291;

			public const int lbAngle = 2131166151;

			public const int lbAntennaType = 2131166000;

			public const int lbAntennaTypeValue = 2131166001;

			public const int lbArea = 2131165736;

			public const int lbArea2D = 2131165737;

			public const int lbArea3D = 2131165738;

			public const int lbAtt = 2131166512;

			public const int lbBS1PointTitle = 2131166797;

			public const int lbBase = 2131165991;

			public const int lbBaseDesc = 2131166002;

			public const int lbBaseID = 2131165974;

			public const int lbBaseValue = 2131165992;

			public const int lbBeiDou = 2131166047;

			public const int lbBlock = 2131165504;

			public const int lbCalcInfo1 = 2131166262;

			public const int lbCalcInfo2 = 2131166263;

			public const int lbCameraSettings = 2131165351;

			public const int lbCaption = 2131166496;

			public const int lbCarrier = 2131166422;

			public const int lbChannel = 2131165836;

			public const int lbChatName = 2131165820;

			public const int lbCity = 2131166847;

			public const int lbCloudOptions = 2131166600;

			public const int lbCod = 2131166737;

			public const int lbCode = 2131166218;

			public const int lbCollaborativeTitle = 2131165839;

			public const int lbColor = 2131166247;

			public const int lbCommSettings = 2131165436;

			public const int lbCoord = 2131166511;

			public const int lbCoordE = 2131166238;

			public const int lbCoordN = 2131166240;

			public const int lbCoordZ = 2131166243;

			public const int lbCorr = 2131166079;

			public const int lbCorrValue = 2131166080;

			public const int lbCount = 2131166232;

			public const int lbCountDown = 2131166346;

			public const int lbCurrPosition = 2131166807;

			public const int lbCurrTitle = 2131166802;

			public const int lbCurrentWeather = 2131166848;

			public const int lbDT = 2131166853;

			public const int lbDX = 2131166390;

			public const int lbDXValue = 2131166391;

			public const int lbDY = 2131166392;

			public const int lbDYValue = 2131166393;

			public const int lbDZ = 2131166394;

			public const int lbDZValue = 2131166395;

			public const int lbDataFormat = 2131166420;

			public const int lbDate = 2131166223;

			public const int lbDateTime = 2131165830;

			public const int lbDatum = 2131165470;

			public const int lbDeltaD = 2131165773;

			public const int lbDeltaDValue = 2131165774;

			public const int lbDeltaH = 2131165777;

			public const int lbDeltaHValue = 2131165778;

			public const int lbDesc = 2131165911;

			public const int lbDescAlt = 2131166509;

			public const int lbDescPlan = 2131166508;

			public const int lbDescr = 2131165646;

			public const int lbDescr1 = 2131166226;

			public const int lbDescr2 = 2131166227;

			public const int lbDevice = 2131165289;

			public const int lbDeviceAddress = 2131166439;

			public const int lbDeviceName = 2131166438;

			public const int lbDirection = 2131166126;

			public const int lbDist = 2131165914;

			public const int lbDist1 = 2131165514;

			public const int lbDist2 = 2131165515;

			public const int lbDistValue = 2131165999;

			public const int lbDtaEnd = 2131165854;

			public const int lbDtaEndValue = 2131165855;

			public const int lbDtaStart = 2131165850;

			public const int lbDtaStartValue = 2131165851;

			public const int lbEast = 2131166004;

			public const int lbEastRTCMDelta = 2131166016;

			public const int lbEastRTCMDeltaValue = 2131166017;

			public const int lbEastValue = 2131166005;

			public const int lbElev = 2131166008;

			public const int lbElevRTCMDelta = 2131166022;

			public const int lbElevRTCMDeltaValue = 2131166023;

			public const int lbElevValue = 2131166009;

			public const int lbEmpty = 2131165698;

			public const int lbExport = 2131165881;

			public const int lbExportOptions = 2131166598;

			public const int lbF1 = 2131165598;

			public const int lbF2 = 2131165601;

			public const int lbFTP1 = 2131166357;

			public const int lbFTP2 = 2131166364;

			public const int lbField = 2131166164;

			public const int lbFile = 2131166690;

			public const int lbFileDate = 2131166280;

			public const int lbFileExt = 2131166278;

			public const int lbFileName = 2131165919;

			public const int lbFileSize = 2131166279;

			public const int lbFormatData = 2131166384;

			public const int lbFormatTitle = 2131165556;

			public const int lbFormatTitleLocal = 2131165558;

			public const int lbGAL = 2131166049;

			public const int lbGIS = 2131166216;

			public const int lbGLN = 2131166044;

			public const int lbGPS = 2131166041;

			public const int lbGPSPoint = 2131166251;

			public const int lbGSM = 2131166082;

			public const int lbGSMValue = 2131166084;

			public const int lbH = 2131165996;

			public const int lbHA = 2131166834;

			public const int lbHAntenna = 2131165408;

			public const int lbHAntennaValue = 2131166011;

			public const int lbHD = 2131166837;

			public const int lbHDOP = 2131166058;

			public const int lbHDOPLevel = 2131166063;

			public const int lbHDOPValue = 2131166060;

			public const int lbHValue = 2131165997;

			public const int lbHeight = 2131166273;

			public const int lbHeightValue = 2131166274;

			public const int lbImgPreviewInfo = 2131166477;

			public const int lbImport = 2131166187;

			public const int lbInfo = 2131165768;

			public const int lbInfo1 = 2131166228;

			public const int lbInfo2 = 2131166229;

			public const int lbInfo3 = 2131166230;

			public const int lbInfoTitle = 2131166130;

			public const int lbLat = 2131165263;

			public const int lbLatValue = 2131165993;

			public const int lbLayer = 2131166219;

			public const int lbLeft = 2131166575;

			public const int lbLength = 2131165856;

			public const int lbLicense = 2131165228;

			public const int lbLineNR = 2131165645;

			public const int lbLineType = 2131166248;

			public const int lbLocalPoint = 2131166253;

			public const int lbLon = 2131165264;

			public const int lbLonValue = 2131165994;

			public const int lbMPoint = 2131166419;

			public const int lbMapDescr = 2131165697;

			public const int lbMapSize = 2131165699;

			public const int lbMapType = 2131165696;

			public const int lbMeasure = 2131165770;

			public const int lbMenu = 2131166305;

			public const int lbMessage = 2131165543;

			public const int lbMethod = 2131166256;

			public const int lbMethodValue = 2131166257;

			public const int lbMisSelCount = 2131165859;

			public const int lbMountpoint = 2131166090;

			public const int lbMountpointValue = 2131166091;

			public const int lbNAttribute = 2131165609;

			public const int lbNBDU = 2131166114;

			public const int lbNGAL = 2131166112;

			public const int lbNGLN = 2131166111;

			public const int lbNGPS = 2131166110;

			public const int lbNNoUsed = 2131166115;

			public const int lbNPoints = 2131165852;

			public const int lbNSBAS = 2131166113;

			public const int lbNTRIPServer = 2131166087;

			public const int lbNTRIPServerValue = 2131166088;

			public const int lbName = 2131165287;

			public const int lbNameRoadEdge = 2131166578;

			public const int lbNavSystem = 2131166421;

			public const int lbNoAxis = 2131165686;

			public const int lbNoData = 2131165652;

			public const int lbNoDevice = 2131166431;

			public const int lbNoStation = 2131165721;

			public const int lbNoVertex = 2131165754;

			public const int lbNome = 2131166529;

			public const int lbNone = 2131165607;

			public const int lbNorth = 2131166006;

			public const int lbNorthRTCMDelta = 2131166019;

			public const int lbNorthRTCMDeltaValue = 2131166020;

			public const int lbNorthValue = 2131166007;

			public const int lbNotifyEmail = 2131166353;

			public const int lbOffset = 2131165795;

			public const int lbOffsetLine = 2131165797;

			public const int lbOffsetValue = 2131165796;

			public const int lbOpen = 2131166694;

			public const int lbOra = 2131166224;

			public const int lbOther = 2131165869;

			public const int lbPDOP = 2131166072;

			public const int lbPDOPLevel = 2131166077;

			public const int lbPDOPValue = 2131166074;

			public const int lbPF = 2131165910;

			public const int lbPF1 = 2131166314;

			public const int lbPF2 = 2131166317;

			public const int lbPFDesc = 2131166516;

			public const int lbPIN = 2131165292;

			public const int lbPPFile = 2131166383;

			public const int lbParam = 2131165506;

			public const int lbParameter = 2131165709;

			public const int lbPoint = 2131165875;

			public const int lbPoint1 = 2131166311;

			public const int lbPoint2 = 2131166312;

			public const int lbPointCode = 2131166237;

			public const int lbPointE = 2131166239;

			public const int lbPointN = 2131166241;

			public const int lbPointName = 2131166225;

			public const int lbPointZ = 2131166244;

			public const int lbPoints = 2131165647;

			public const int lbPoleView = 2131165651;

			public const int lbPosition = 2131166027;

			public const int lbPrecision2D = 2131166030;

			public const int lbPrecision2DValue = 2131166031;

			public const int lbPrecisionElev = 2131166033;

			public const int lbPrecisionElevValue = 2131166034;

			public const int lbPreview = 2131165421;

			public const int lbProfileDevice = 2131166636;

			public const int lbProfileName = 2131166634;

			public const int lbProfileParam = 2131166635;

			public const int lbProfileType = 2131166633;

			public const int lbProg = 2131165792;

			public const int lbProgLine = 2131165794;

			public const int lbProgValue = 2131165793;

			public const int lbProgress = 2131166348;

			public const int lbProgress2 = 2131166349;

			public const int lbProgressTime = 2131166350;

			public const int lbQ1 = 2131165733;

			public const int lbQ2 = 2131165734;

			public const int lbQCode = 2131166595;

			public const int lbQCodeDescr = 2131166596;

			public const int lbQtDirection = 2131165801;

			public const int lbQtValue = 2131165800;

			public const int lbQuality = 2131166028;

			public const int lbQuota = 2131165732;

			public const int lbRefSurfaceTitle = 2131165707;

			public const int lbReleases = 2131165224;

			public const int lbRemoteElevResTitle = 2131166828;

			public const int lbRemoteElevTitle = 2131166825;

			public const int lbReport_Dist = 2131166341;

			public const int lbReport_PF1 = 2131166339;

			public const int lbReport_PF2 = 2131166340;

			public const int lbReport_ResultDist = 2131166328;

			public const int lbReport_ResultLib = 2131166329;

			public const int lbReport_ResultSq = 2131166333;

			public const int lbReport_Toll = 2131166342;

			public const int lbResultsTitle = 2131166830;

			public const int lbRight = 2131166576;

			public const int lbRilevato = 2131165787;

			public const int lbRilevatoValue = 2131165788;

			public const int lbRiporto = 2131165784;

			public const int lbRiportoValue = 2131165785;

			public const int lbRoadEdgeName = 2131165689;

			public const int lbRoadLineName = 2131166568;

			public const int lbRoadRLA = 2131166569;

			public const int lbRoadTemplate = 2131166583;

			public const int lbRoadTemplateVertex = 2131165756;

			public const int lbRoadValue = 2131166570;

			public const int lbSBAS = 2131166052;

			public const int lbSD = 2131166836;

			public const int lbSMS = 2131166413;

			public const int lbSatElev = 2131166102;

			public const int lbSatElevValue = 2131166103;

			public const int lbSatN = 2131166117;

			public const int lbSatNum = 2131166093;

			public const int lbSatNumValue = 2131166094;

			public const int lbSatPos = 2131166099;

			public const int lbSatPosValue = 2131166100;

			public const int lbSatSign = 2131166105;

			public const int lbSatSignValue = 2131166106;

			public const int lbSatSignal = 2131166119;

			public const int lbSatType = 2131166096;

			public const int lbSatTypeValue = 2131166097;

			public const int lbSatelliti = 2131166038;

			public const int lbScale = 2131166258;

			public const int lbScaleValue = 2131166259;

			public const int lbScavo = 2131165781;

			public const int lbScavoValue = 2131165782;

			public const int lbSession = 2131166389;

			public const int lbSettings = 2131165831;

			public const int lbShare = 2131166691;

			public const int lbSize = 2131166212;

			public const int lbSolution = 2131166423;

			public const int lbSpeed = 2131166127;

			public const int lbStakeoutActionTitle = 2131165816;

			public const int lbStation = 2131165723;

			public const int lbSubTitle = 2131165563;

			public const int lbSurveyActionTitle = 2131165812;

			public const int lbSymbol = 2131165750;

			public const int lbSystem = 2131165442;

			public const int lbSystemName = 2131165370;

			public const int lbSystemsParam = 2131165371;

			public const int lbTPSSettings = 2131166436;

			public const int lbTemp = 2131166849;

			public const int lbText = 2131166507;

			public const int lbText1 = 2131166309;

			public const int lbText2 = 2131166310;

			public const int lbText3 = 2131166313;

			public const int lbTime = 2131165260;

			public const int lbTitle = 2131165256;

			public const int lbTitle2 = 2131166198;

			public const int lbTitleATRSettings = 2131166792;

			public const int lbTitleAttributes = 2131165540;

			public const int lbTitleBase = 2131165971;

			public const int lbTitleBubbleMaxLevelError = 2131166794;

			public const int lbTitleCalc = 2131165719;

			public const int lbTitleCheck = 2131165379;

			public const int lbTitleContourLine = 2131165547;

			public const int lbTitleCoord = 2131165623;

			public const int lbTitleDecimals = 2131166174;

			public const int lbTitleESounderData = 2131165546;

			public const int lbTitleExtDoc = 2131165617;

			public const int lbTitleFSSettings = 2131166743;

			public const int lbTitleGroup = 2131165365;

			public const int lbTitleImportOpt = 2131166193;

			public const int lbTitleLatLongFormat = 2131166179;

			public const int lbTitleList = 2131165666;

			public const int lbTitleMenu = 2131165405;

			public const int lbTitleMode = 2131165717;

			public const int lbTitleNMEAOutput = 2131165925;

			public const int lbTitleOffset = 2131165444;

			public const int lbTitleOptions = 2131166597;

			public const int lbTitlePage1 = 2131166746;

			public const int lbTitlePage2 = 2131166752;

			public const int lbTitleParam = 2131165668;

			public const int lbTitlePoints = 2131166142;

			public const int lbTitlePowerSearch = 2131166781;

			public const int lbTitlePowerSearchRange = 2131166787;

			public const int lbTitlePrism = 2131166840;

			public const int lbTitleProp = 2131165673;

			public const int lbTitleRTKPos = 2131165978;

			public const int lbTitleRaster = 2131165622;

			public const int lbTitleReport = 2131166201;

			public const int lbTitleRif = 2131165680;

			public const int lbTitleRover = 2131165984;

			public const int lbTitleSendGPUID = 2131165951;

			public const int lbTitleSystem = 2131165985;

			public const int lbTitleSystems = 2131165367;

			public const int lbTitleUpdateFreq = 2131166433;

			public const int lbTolerance = 2131166399;

			public const int lbUpdate = 2131166530;

			public const int lbUsed = 2131166055;

			public const int lbUser = 2131165828;

			public const int lbUserName = 2131165838;

			public const int lbV = 2131166269;

			public const int lbV1 = 2131165757;

			public const int lbV2 = 2131165758;

			public const int lbV3 = 2131165759;

			public const int lbVA = 2131166835;

			public const int lbVD = 2131166838;

			public const int lbVDOP = 2131166065;

			public const int lbVDOPLevel = 2131166070;

			public const int lbVDOPValue = 2131166067;

			public const int lbValue = 2131165606;

			public const int lbValue1 = 2131166387;

			public const int lbWMS = 2131165808;

			public const int lbWMSLayer = 2131165703;

			public const int lbWMSServer = 2131165702;

			public const int lbWMSSize = 2131165704;

			public const int lbWeather = 2131166852;

			public const int lbWorkName = 2131165258;

			public const int lbcolor = 2131165472;

			public const int lblCoords = 2131165949;

			public const int lblCopyright = 2131165216;

			public const int lblDEMO1 = 2131166706;

			public const int lblDEMO2 = 2131166707;

			public const int lblDesc = 2131165229;

			public const int lblDeveloper = 2131165212;

			public const int lblDistributor = 2131165214;

			public const int lblEsounderSettings = 2131165270;

			public const int lblGLONASS = 2131165946;

			public const int lblGPS = 2131165945;

			public const int lblHRMS = 2131165937;

			public const int lblHeader = 2131165298;

			public const int lblHelp = 2131165665;

			public const int lblLabel1 = 2131165295;

			public const int lblLabel2 = 2131165296;

			public const int lblLicenseData = 2131165217;

			public const int lblMain = 2131165236;

			public const int lblModules = 2131165222;

			public const int lblOccTime = 2131165386;

			public const int lblProductID = 2131165245;

			public const int lblProductSerial = 2131165239;

			public const int lblResult1 = 2131166814;

			public const int lblResult2 = 2131166815;

			public const int lblSolution = 2131165942;

			public const int lblStep1 = 2131165230;

			public const int lblStep2 = 2131165231;

			public const int lblStep3 = 2131165232;

			public const int lblTitle = 2131165235;

			public const int lblTitleA = 2131166145;

			public const int lblTitleB = 2131166148;

			public const int lblVRMS = 2131165938;

			public const int lblValue = 2131166721;

			public const int lblValueLeft = 2131166725;

			public const int lblValueRight = 2131166726;

			public const int lblVersion = 2131165211;

			public const int lbnumLeft = 2131166572;

			public const int lbnumRight = 2131166573;

			public const int lbplus1 = 2131165491;

			public const int lbplus2 = 2131165495;

			public const int linearLayout1 = 2131165285;

			public const int linearLayout2 = 2131165286;

			public const int linearLayout3 = 2131165288;

			public const int linearLayout4 = 2131165290;

			public const int linearLayout5 = 2131165655;

			public const int linearLayout6 = 2131166267;

			public const int linearLayoutCad = 2131165484;

			public const int linearLayoutProgress = 2131165802;

			public const int listSAT = 2131166108;

			public const int listSAT_footer = 2131166109;

			public const int llNone = 2131166584;

			public const int locatorPanelInfo = 2131165803;

			public const int logo = 2131165254;

			public const int miritia_components_ui_Separator1 = 2131166804;

			public const int lwAppUpdate = 2131165225;

			public const int lwAttributes = 2131165542;

			public const int lwBTDevice = 2131165283;

			public const int lwBlocks = 2131165503;

			public const int lwCalibrPoints = 2131166254;

			public const int lwChat = 2131165821;

			public const int lwCloudFile = 2131165396;

			public const int lwCodes = 2131166593;

			public const int lwCrossSection = 2131165513;

			public const int lwDatum = 2131165468;

			public const int lwESounderSessions = 2131165847;

			public const int lwExtDocs = 2131165560;

			public const int lwFeatures = 2131165608;

			public const int lwFields = 2131166162;

			public const int lwFileMan = 2131165917;

			public const int lwFolders = 2131166586;

			public const int lwFreeStation = 2131166812;

			public const int lwInfo = 2131165303;

			public const int lwJobs = 2131166213;

			public const int lwLayers = 2131166245;

			public const int lwLineWork = 2131165632;

			public const int lwMPoints = 2131166418;

			public const int lwMapType = 2131165700;

			public const int lwMeasure = 2131165766;

			public const int lwMenu = 2131166303;

			public const int lwMenus = 2131166288;

			public const int lwMenus2 = 2131166289;

			public const int lwMisurate = 2131166307;

			public const int lwMonitorReport = 2131166352;

			public const int lwMultiBS = 2131166819;

			public const int lwOptions = 2131166493;

			public const int lwPF = 2131165693;

			public const int lwPoints = 2131165667;

			public const int lwPolePoints = 2131165653;

			public const int lwProfiles = 2131166631;

			public const int lwProviders = 2131166277;

			public const int lwProvince = 2131166528;

			public const int lwReport = 2131166709;

			public const int lwResult = 2131165380;

			public const int lwResults = 2131165786;

			public const int lwRoadAxis = 2131166563;

			public const int lwRoadCrossSection = 2131166571;

			public const int lwRoadEdge = 2131165687;

			public const int lwRoadLine = 2131166566;

			public const int lwRoadSuperElevation = 2131166574;

			public const int lwRoadTemplate = 2131166585;

			public const int lwSelectInstrumentProfile = 2131166589;

			public const int lwSites = 2131166698;

			public const int lwStationsList = 2131165722;

			public const int lwSurfaces = 2131165731;

			public const int lwSurveyData = 2131166231;

			public const int lwSymbol = 2131165748;

			public const int lwSymbols = 2131165751;

			public const int lwSystems = 2131165368;

			public const int lwTipoAgg = 2131166736;

			public const int lwValues = 2131165605;

			public const int lwVertex = 2131165755;

			public const int lwWMS = 2131165706;

			public const int lwWeather = 2131166851;

			public const int lyBubbleMaxLevelError = 2131166795;

			public const int lyCommunicationContainer = 2131166425;

			public const int lyQt = 2131165798;

			public const int lyTop = 2131166275;

			public const int lytAdd = 2131166779;

			public const int lytApp = 2131166640;

			public const int lytArrows = 2131165960;

			public const int lytButtonCAD = 2131165804;

			public const int lytCAD3D = 2131166855;

			public const int lytCad = 2131165381;

			public const int lytCameraWizard = 2131166551;

			public const int lytCommand = 2131165637;

			public const int lytCommandBar = 2131165739;

			public const int lytData = 2131165294;

			public const int lytData2 = 2131165378;

			public const int lytData3 = 2131165659;

			public const int lytDati1 = 2131165404;

			public const int lytDati2 = 2131165407;

			public const int lytDecimals = 2131166173;

			public const int lytESounderSettings = 2131165269;

			public const int lytExternalButton = 2131166294;

			public const int lytExtraInfoContainer = 2131165452;

			public const int lytFileInfo = 2131166211;

			public const int lytFileName = 2131165918;

			public const int lytFormatDesktop = 2131165555;

			public const int lytFormatLocal = 2131165557;

			public const int lytHAntenna = 2131165409;

			public const int lytHTarget = 2131165423;

			public const int lytImage = 2131165480;

			public const int lytInfo = 2131165767;

			public const int lytInstruments = 2131166638;

			public const int lytJob = 2131166639;

			public const int lytLatLongFormat = 2131166178;

			public const int lytLayoutBar = 2131166861;

			public const int lytLeft = 2131166641;

			public const int lytLogoImgContainer = 2131166559;

			public const int lytMain = 2131165336;

			public const int lytMainX = 2131166290;

			public const int lytMap = 2131165383;

			public const int lytMapResult = 2131166152;

			public const int lytMeasureData = 2131166760;

			public const int lytMenu = 2131165441;

			public const int lytMenuLocal = 2131165559;

			public const int lytMessage = 2131165827;

			public const int lytModules = 2131165223;

			public const int lytMsg = 2131165822;

			public const int lytOffline = 2131165694;

			public const int lytOffset = 2131165443;

			public const int lytOpen = 2131166695;

			public const int lytOptions = 2131165961;

			public const int lytPB = 2131165384;

			public const int lytParamContainer = 2131166440;

			public const int lytParamSimulationContainer = 2131166446;

			public const int lytPnlProgress = 2131166347;

			public const int lytPosition = 2131166824;

			public const int lytProgress = 2131166545;

			public const int lytRMS = 2131165935;

			public const int lytResults = 2131166813;

			public const int lytRight = 2131166642;

			public const int lytSatellites = 2131165943;

			public const int lytSendMessage = 2131165825;

			public const int lytSeparator = 2131166123;

			public const int lytSession = 2131166552;

			public const int lytShare = 2131166692;

			public const int lytSolution = 2131165939;

			public const int lytStkPanel = 2131165959;

			public const int lytTPSSettings = 2131166435;

			public const int lytTools = 2131165633;

			public const int lytTxtProgress = 2131166385;

			public const int lytValues = 2131166724;

			public const int lytView = 2131166515;

			public const int lytWMS = 2131165807;

			public const int lytZoom = 2131166295;

			public const int map = 2131165956;

			public const int map22 = 2131166854;

			public const int menu_ico = 2131166297;

			public const int menu_iconext = 2131166302;

			public const int menu_root = 2131166296;

			public const int menu_subtext1 = 2131166300;

			public const int menu_subtext2 = 2131166301;

			public const int menu_text = 2131166299;

			public const int message = 2131165446;

			public const int message_prompt_caption = 2131165184;

			public const int message_prompt_editinput = 2131165185;

			public const int mnuItem = 2131166306;

			public const int none = 2131165199;

			public const int normal = 2131165200;

			public const int orizontal = 2131165203;

			public const int pager = 2131165209;

			public const int panelButton = 2131165259;

			public const int panelEdit = 2131165630;

			public const int panelRight = 2131165257;

			public const int panel_row = 2131166495;

			public const int pbBeiDou = 2131166046;

			public const int pbGAL = 2131166050;

			public const int pbGLN = 2131166043;

			public const int pbGPS = 2131166040;

			public const int pbGSM = 2131166085;

			public const int pbHDOP = 2131166062;

			public const int pbMain = 2131165916;

			public const int pbPDOP = 2131166076;

			public const int pbProgress = 2131165385;

			public const int pbSBAS = 2131166053;

			public const int pbSatSignal = 2131166118;

			public const int pbUSED = 2131166056;

			public const int pbVDOP = 2131166069;

			public const int pbWait = 2131166548;

			public const int pnlAree = 2131165735;

			public const int pnlBottom = 2131166157;

			public const int pnlBtnLLH = 2131165581;

			public const int pnlCAD = 2131165422;

			public const int pnlCalc = 2131166261;

			public const int pnlContour = 2131165548;

			public const int pnlCoord = 2131165771;

			public const int pnlCurrentWeather = 2131166845;

			public const int pnlData = 2131165432;

			public const int pnlDati = 2131165419;

			public const int pnlDatiRoot = 2131165403;

			public const int pnlDist = 2131165912;

			public const int pnlDraw = 2131166504;

			public const int pnlFilter = 2131165895;

			public const int pnlGPS = 2131165425;

			public const int pnlGraph = 2131165318;

			public const int pnlHeader = 2131166181;

			public const int pnlImage = 2131166220;

			public const int pnlInfo = 2131166544;

			public const int pnlLeft = 2131166159;

			public const int pnlLiveviewSX = 2131166549;

			public const int pnlMain = 2131166547;

			public const int pnlMode = 2131166255;

			public const int pnlNoDevice = 2131166430;

			public const int pnlOpen = 2131166693;

			public const int pnlPF1 = 2131166315;

			public const int pnlPF2 = 2131166318;

			public const int pnlPager = 2131165426;

			public const int pnlPole = 2131165664;

			public const int pnlPreview = 2131165420;

			public const int pnlPreviewRoot = 2131165427;

			public const int pnlProfile = 2131166125;

			public const int pnlProfileBtn = 2131165373;

			public const int pnlProgress = 2131165908;

			public const int pnlProvincia = 2131165896;

			public const int pnlQuote = 2131165562;

			public const int pnlRTKRadioInt = 2131166461;

			public const int pnlRange = 2131166788;

			public const int pnlRight = 2131166156;

			public const int pnlRiporto = 2131165783;

			public const int pnlScavo = 2131165780;

			public const int pnlSearch = 2131165897;

			public const int pnlTPSUpdateFreq = 2131166432;

			public const int pnlText = 2131166298;

			public const int pnlTop = 2131166153;

			public const int pnlType = 2131166215;

			public const int previous = 2131166207;

			public const int progressBar1 = 2131165909;

			public const int qa_arrow_down = 2131166537;

			public const int qa_arrow_up = 2131166532;

			public const int qa_footer = 2131166536;

			public const int qa_header = 2131166531;

			public const int qa_rack = 2131166534;

			public const int qa_scroll = 2131166533;

			public const int quick_action_items = 2131166535;

			public const int relativeLayout0 = 2131165990;

			public const int relativeLayout1 = 2131165462;

			public const int relativeLayout2 = 2131165913;

			public const int relativeLayout3 = 2131165995;

			public const int relativeLayout4 = 2131166010;

			public const int relativeLayout5 = 2131166015;

			public const int relativeLayout6 = 2131166018;

			public const int relativeLayout7 = 2131166021;

			public const int rgMenu = 2131165406;

			public const int root = 2131165282;

			public const int row1 = 2131165849;

			public const int row2 = 2131165853;

			public const int rowCorr = 2131166078;

			public const int rowE = 2131165772;

			public const int rowGPS1 = 2131166121;

			public const int rowGPS2 = 2131166122;

			public const int rowGSM = 2131166081;

			public const int rowH = 2131166272;

			public const int rowHDOP = 2131166057;

			public const int rowLat = 2131166270;

			public const int rowLon = 2131166271;

			public const int rowMountpoint = 2131166089;

			public const int rowN = 2131165776;

			public const int rowNTRIPServer = 2131166086;

			public const int rowPDOP = 2131166071;

			public const int rowPosition = 2131166026;

			public const int rowPosition2D = 2131166029;

			public const int rowPrecision = 2131166032;

			public const int rowSatElev = 2131166101;

			public const int rowSatNum = 2131166092;

			public const int rowSatPos = 2131166098;

			public const int rowSatSignal = 2131166104;

			public const int rowSatType = 2131166095;

			public const int rowSatelliti = 2131166037;

			public const int rowVDOP = 2131166064;

			public const int rowZ = 2131166242;

			public const int satellite = 2131165201;

			public const int scrollView = 2131165445;

			public const int scrollView1 = 2131165988;

			public const int scroller = 2131166525;

			public const int searchBar = 2131166416;

			public const int sep1 = 2131165388;

			public const int sep2 = 2131165395;

			public const int sep20 = 2131165806;

			public const int sep3 = 2131165641;

			public const int sep9 = 2131165805;

			public const int sepCAD = 2131165906;

			public const int sepCalc = 2131166260;

			public const int sepGraph = 2131166128;

			public const int sepList = 2131165902;

			public const int sepLocator = 2131165493;

			public const int sepMap = 2131165904;

			public const int sepRTKExtraSafe = 2131166035;

			public const int sepSeparator = 2131166132;

			public const int separator1 = 2131166351;

			public const int separator_logo = 2131165255;

			public const int skyplot = 2131166120;

			public const int stkArrow1 = 2131165966;

			public const int stkArrow2 = 2131165967;

			public const int stkArrow3 = 2131165968;

			public const int stkPanel = 2131165955;

			public const int surfaceView = 2131166729;

			public const int swAccuracyCheck = 2131166609;

			public const int swAttachLogEmail = 2131166356;

			public const int swAttribute = 2131165885;

			public const int swAttributeBefore = 2131165886;

			public const int swAutoAdjust = 2131165679;

			public const int swAutoMeasureManual = 2131166519;

			public const int swAutosave = 2131166648;

			public const int swAverageGPS = 2131166619;

			public const int swAverageTPS = 2131166678;

			public const int swBlockAsTopo = 2131166189;

			public const int swBluetooth = 2131166646;

			public const int swCaptureAssist = 2131165353;

			public const int swCheckFixPosition = 2131166608;

			public const int swCodeAttribute = 2131165887;

			public const int swCommand = 2131166304;

			public const int swConfigureReceiverAlways = 2131166651;

			public const int swConfirmBefore = 2131166668;

			public const int swContour = 2131165549;

			public const int swCreateLocalSystem = 2131165986;

			public const int swCreateSketchWithFooter = 2131166650;

			public const int swCurrentPos = 2131165411;

			public const int swDOPCheck = 2131166612;

			public const int swDefNewBase = 2131165862;

			public const int swDefaultValue_Bool = 2131165534;

			public const int swDir = 2131165435;

			public const int swDrawArea = 2131166661;

			public const int swEBubbleCheck = 2131166677;

			public const int swExpHidPointsAsBaseline = 2131165865;

			public const int swExport3D = 2131165873;

			public const int swExportAttributes = 2131165892;

			public const int swExportCollaborative = 2131165880;

			public const int swExportDrawing = 2131165872;

			public const int swExportHeadRow = 2131166170;

			public const int swExportImage = 2131165893;

			public const int swExportLayersOff = 2131165874;

			public const int swExportNotMeasuredPoints = 2131165867;

			public const int swExportPoint = 2131165876;

			public const int swExportPoints = 2131166599;

			public const int swExportSketches = 2131165879;

			public const int swExportSurveyDrawing = 2131165871;

			public const int swF1F2 = 2131166745;

			public const int swFTP1 = 2131166358;

			public const int swFTP2 = 2131166365;

			public const int swFixList = 2131165537;

			public const int swGISAttributeAllPoints = 2131166630;

			public const int swHal = 2131165611;

			public const int swImmkb = 2131166644;

			public const int swImport3D = 2131166196;

			public const int swImportEMP = 2131166199;

			public const int swImportLayerOff = 2131166194;

			public const int swImportPNG = 2131166200;

			public const int swImportPoints = 2131165620;

			public const int swInvertSignCoords = 2131166172;

			public const int swInvertVA = 2131166437;

			public const int swLocAreaCheck = 2131166618;

			public const int swManual = 2131165669;

			public const int swMeasAfterQC = 2131166629;

			public const int swMeasureF1F2 = 2131166403;

			public const int swMergeAttribute = 2131165889;

			public const int swMeteo = 2131166645;

			public const int swNotifyEmail = 2131166354;

			public const int swNumericCodes = 2131166628;

			public const int swOfflineMap = 2131165695;

			public const int swOrderMeas = 2131165861;

			public const int swOverHeight = 2131166735;

			public const int swOverwritePoints = 2131165884;

			public const int swPPFile = 2131165975;

			public const int swPointAsBlock = 2131165878;

			public const int swPointAsTopo = 2131166188;

			public const int swPointsOnLines = 2131166191;

			public const int swPowerSearch = 2131166782;

			public const int swPowerSearchRange = 2131166789;

			public const int swRTCM1025 = 2131166460;

			public const int swRTCM31 = 2131166458;

			public const int swRadioPower = 2131166464;

			public const int swRecalcBaseline = 2131165864;

			public const int swReceivePoints = 2131165842;

			public const int swReceiveUserPos = 2131165844;

			public const int swRecognizeName = 2131166190;

			public const int swRemoveAuxPoints = 2131165866;

			public const int swRenamePoint = 2131165860;

			public const int swRequire = 2131165539;

			public const int swSMS = 2131166414;

			public const int swSMTPEnableSSL = 2131166381;

			public const int swSatCheck = 2131166614;

			public const int swSaveSchema = 2131166185;

			public const int swScaleFactor = 2131166749;

			public const int swScanControlPanel = 2131166665;

			public const int swSeaLevelReduction = 2131166747;

			public const int swSelectLayer = 2131166195;

			public const int swSendGPUID = 2131165952;

			public const int swSendPoints = 2131165841;

			public const int swSendUserPos = 2131165843;

			public const int swSetBaseID = 2131166466;

			public const int swSetCoords = 2131166447;

			public const int swSlopeFromSegment = 2131165500;

			public const int swStoreBSPoint = 2131166801;

			public const int swTarget = 2131165760;

			public const int swTolerance = 2131165763;

			public const int swUseAllPhoto = 2131166520;

			public const int swUseBeiDou = 2131166443;

			public const int swUseGalileo = 2131166444;

			public const int swUseGlonass = 2131166442;

			public const int swUseOriginalColors = 2131165619;

			public const int swUseRTKExtraSafe = 2131166036;

			public const int swUseSBAS = 2131166445;

			public const int swVal = 2131165613;

			public const int swViewEpipolarLine = 2131166524;

			public const int swViewRefPoint = 2131166523;

			public const int swViewSurface = 2131165708;

			public const int swViewTopoPoint = 2131166522;

			public const int swVocalInfo = 2131166667;

			public const int swWMS = 2131165511;

			public const int swWeight = 2131165677;

			public const int swXsection = 2131165615;

			public const int symbol = 2131165749;

			public const int tbMeasure = 2131165983;

			public const int tbPF = 2131165901;

			public const int tbRemote = 2131166811;

			public const int tbSelCADObj = 2131165414;

			public const int tbTPS = 2131166831;

			public const int terrain = 2131165202;

			public const int textView1 = 2131165297;

			public const int textView2 = 2131166708;

			public const int textView4 = 2131166265;

			public const int textView5 = 2131166268;

			public const int title = 2131166206;

			public const int titleGroup = 2131166758;

			public const int titleGroupAC = 2131165308;

			public const int titleGroupOption = 2131165610;

			public const int titleGroupPR = 2131165485;

			public const int titlebar = 2131165193;

			public const int toolbar = 2131166497;

			public const int toolbarLeft = 2131166506;

			public const int tpsBubble = 2131166753;

			public const int tpsMeasureData = 2131165392;

			public const int tpsPanel = 2131165390;

			public const int tpsPanelCoords = 2131165391;

			public const int tracks = 2131166526;

			public const int triangle = 2131165206;

			public const int tv_title = 2131165227;

			public const int underline = 2131165207;

			public const int vertical = 2131165204;

			public const int webView = 2131165846;

			public const int webview = 2131165253;

			public const int wrap_content = 2131165963;

			public const int wvNews = 2131166492;
		}
	}
}
#pragma warning restore 1591
