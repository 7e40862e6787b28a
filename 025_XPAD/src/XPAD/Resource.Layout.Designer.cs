#pragma warning disable 1591

namespace XPAD {
	
	
	/// <summary>
	///  Resource designer
	/// </summary>
	public partial class Resource {
		
		public partial class Id {
			
			static Id() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			// aapt resource value: 0x7f0b0000
			public const int default_circle_indicator_orientation = 2131427328;
			
			// aapt resource value: 0x7f0b0002
			public const int default_square_indicator_orientation = 2131427330;
			
			// aapt resource value: 0x7f0b0001
			public const int default_title_indicator_footer_indicator_style = 2131427329;
			
			static Integer() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f030000
			public const int About = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int AboutPage1 = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int AboutPage2 = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int AboutPage3 = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int action_item_horizontal = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int action_item_vertical = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int actionbar = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int ActivateLicense = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int ActivateLicenseAuto = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int activity_webview = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int appbar = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int ARCamera = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int AutoSettings = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int bonuspack_bubble = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int BTDevice = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int BTManager = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int BTManagerListRow = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int BubbleCalibrate = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int CADAddText = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int CADInfo = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int CADInfoListRow = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int CADInfoPolyline = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int CADInfoPolyline_Page1 = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int CADInfoPolyline_Page2 = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int CADObjectParcel = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int CADObjectProperties = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int CADObjectProperties_Page1 = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int CADObjectProperties_Page2 = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int CADSettings = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int CADSettingsPageCAD = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int CADSettingsPageMain = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int CADSettingsPagePoints = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int CADSettingsPageSurvey = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int CalendarItem = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int CameraDeviceSetup = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int CartographicSystem = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int CartographicSystem_Page1 = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int CartographicSystem_Page2 = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int CartographicSystems = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int CartographicSystems_ListRow = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int ChartToolbar = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int CheckDistPnt_GPS_PageCheck = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int CheckDistPnt_TPS_PageCheck = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int CloudJob = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int COGO_Intersezione_Page1 = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int COGO_Inversa = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int COGO_Inversa_Page1 = 2130903086;
			
			// aapt resource value: 0x7f03002f
			public const int COGO_Inversa_Page3 = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int COGO_Inversa_PageResult = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int COGO_SubDivision_Page1 = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int COGO_SubDivision_Page2 = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int COGO_SubDivision_Page3 = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int COGODistOffset = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int COGODistOffset_PageParam = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int COGODistOffset_PageResult = 2130903094;
			
			// aapt resource value: 0x7f030037
			public const int COGODistOffset_PageRif = 2130903095;
			
			// aapt resource value: 0x7f030038
			public const int CommSettings = 2130903096;
			
			// aapt resource value: 0x7f030039
			public const int CoordSystems = 2130903097;
			
			// aapt resource value: 0x7f03003a
			public const int CoordSystemsMode = 2130903098;
			
			// aapt resource value: 0x7f03003b
			public const int customAlert = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int DatiStatistici = 2130903100;
			
			// aapt resource value: 0x7f03003d
			public const int DatiStatistici_PageArch = 2130903101;
			
			// aapt resource value: 0x7f03003e
			public const int DatiStatistici_PageId = 2130903102;
			
			// aapt resource value: 0x7f03003f
			public const int DatiStatistici_PageQuota = 2130903103;
			
			// aapt resource value: 0x7f030040
			public const int DatiStatistici_PageStrum = 2130903104;
			
			// aapt resource value: 0x7f030041
			public const int Datum = 2130903105;
			
			// aapt resource value: 0x7f030042
			public const int Datum_ListRow = 2130903106;
			
			// aapt resource value: 0x7f030043
			public const int DefaultMarkerInfoWindow = 2130903107;
			
			// aapt resource value: 0x7f030044
			public const int DialogColors = 2130903108;
			
			// aapt resource value: 0x7f030045
			public const int DialogColorsItem = 2130903109;
			
			// aapt resource value: 0x7f030046
			public const int DialogWithCheck = 2130903110;
			
			// aapt resource value: 0x7f030047
			public const int dlgAltimetricProfile = 2130903111;
			
			// aapt resource value: 0x7f030048
			public const int dlgAntennaHeight = 2130903112;
			
			// aapt resource value: 0x7f030049
			public const int dlgAxisPlay = 2130903113;
			
			// aapt resource value: 0x7f03004a
			public const int dlgAxisStakeout = 2130903114;
			
			// aapt resource value: 0x7f03004b
			public const int dlgAxisStakeoutOffset = 2130903115;
			
			// aapt resource value: 0x7f03004c
			public const int dlgAxisStakeoutProg = 2130903116;
			
			// aapt resource value: 0x7f03004d
			public const int dlgAxisStakeoutSlope = 2130903117;
			
			// aapt resource value: 0x7f03004e
			public const int dlgBaseShiftFromRover = 2130903118;
			
			// aapt resource value: 0x7f03004f
			public const int dlgBlocks = 2130903119;
			
			// aapt resource value: 0x7f030050
			public const int dlgBlocks_ListRow = 2130903120;
			
			// aapt resource value: 0x7f030051
			public const int dlgCalcHeightGPSBase = 2130903121;
			
			// aapt resource value: 0x7f030052
			public const int dlgCreateOfflineMap = 2130903122;
			
			// aapt resource value: 0x7f030053
			public const int dlgCrossSection = 2130903123;
			
			// aapt resource value: 0x7f030054
			public const int dlgCrossSectionRow = 2130903124;
			
			// aapt resource value: 0x7f030055
			public const int dlgDatum = 2130903125;
			
			// aapt resource value: 0x7f030056
			public const int dlgDatum_Page1 = 2130903126;
			
			// aapt resource value: 0x7f030057
			public const int dlgDatum_Page2 = 2130903127;
			
			// aapt resource value: 0x7f030058
			public const int dlgDatum_Page3 = 2130903128;
			
			// aapt resource value: 0x7f030059
			public const int dlgEditGISAttribute = 2130903129;
			
			// aapt resource value: 0x7f03005a
			public const int dlgEditGISData = 2130903130;
			
			// aapt resource value: 0x7f03005b
			public const int dlgEditGISData_Fragment = 2130903131;
			
			// aapt resource value: 0x7f03005c
			public const int dlgEditGISFeature = 2130903132;
			
			// aapt resource value: 0x7f03005d
			public const int dlgEllipsoid = 2130903133;
			
			// aapt resource value: 0x7f03005e
			public const int dlgESounderSurface = 2130903134;
			
			// aapt resource value: 0x7f03005f
			public const int dlgESounderView = 2130903135;
			
			// aapt resource value: 0x7f030060
			public const int dlgExport = 2130903136;
			
			// aapt resource value: 0x7f030061
			public const int dlgExport_Desktop = 2130903137;
			
			// aapt resource value: 0x7f030062
			public const int dlgExport_Standard = 2130903138;
			
			// aapt resource value: 0x7f030063
			public const int dlgExtDocs = 2130903139;
			
			// aapt resource value: 0x7f030064
			public const int dlgExtDocsListRow = 2130903140;
			
			// aapt resource value: 0x7f030065
			public const int dlgFieldBookMeas = 2130903141;
			
			// aapt resource value: 0x7f030066
			public const int dlgFieldBookMeas_PageCode = 2130903142;
			
			// aapt resource value: 0x7f030067
			public const int dlgFieldBookMeas_PageGPSOffset = 2130903143;
			
			// aapt resource value: 0x7f030068
			public const int dlgFieldBookMeas_PageGPSQuality = 2130903144;
			
			// aapt resource value: 0x7f030069
			public const int dlgFieldBookMeas_PagePoint = 2130903145;
			
			// aapt resource value: 0x7f03006a
			public const int dlgFieldBookMeas_PageSketch = 2130903146;
			
			// aapt resource value: 0x7f03006b
			public const int dlgFieldBookMeas_PageTPS = 2130903147;
			
			// aapt resource value: 0x7f03006c
			public const int dlgFieldBookMeas_PageTPSDst = 2130903148;
			
			// aapt resource value: 0x7f03006d
			public const int dlgFieldBookMeas_PageTPSF1F2 = 2130903149;
			
			// aapt resource value: 0x7f03006e
			public const int dlgGISAttributes_ListRow = 2130903150;
			
			// aapt resource value: 0x7f03006f
			public const int dlgGISAttributeValues = 2130903151;
			
			// aapt resource value: 0x7f030070
			public const int dlgGISAttributeValues_ListRow = 2130903152;
			
			// aapt resource value: 0x7f030071
			public const int dlgGISFeatures = 2130903153;
			
			// aapt resource value: 0x7f030072
			public const int dlgGISFeatures_ListRow = 2130903154;
			
			// aapt resource value: 0x7f030073
			public const int dlgGPSBubbleCalibrate = 2130903155;
			
			// aapt resource value: 0x7f030074
			public const int dlgImport = 2130903156;
			
			// aapt resource value: 0x7f030075
			public const int dlgImportCLIP = 2130903157;
			
			// aapt resource value: 0x7f030076
			public const int dlgImportExtDoc = 2130903158;
			
			// aapt resource value: 0x7f030077
			public const int dlgImportRaster = 2130903159;
			
			// aapt resource value: 0x7f030078
			public const int dlgImpPointsGFD = 2130903160;
			
			// aapt resource value: 0x7f030079
			public const int dlgKeyboard = 2130903161;
			
			// aapt resource value: 0x7f03007a
			public const int dlgLineWork = 2130903162;
			
			// aapt resource value: 0x7f03007b
			public const int dlgLineWork_LineWorkPage = 2130903163;
			
			// aapt resource value: 0x7f03007c
			public const int dlgLineWork_LineWorkPage_ListRow = 2130903164;
			
			// aapt resource value: 0x7f03007d
			public const int dlgLineWork_LineWorkPage_ListRow2 = 2130903165;
			
			// aapt resource value: 0x7f03007e
			public const int dlgLineWork_ToolsPage = 2130903166;
			
			// aapt resource value: 0x7f03007f
			public const int dlgLineWorkSaveTemplate = 2130903167;
			
			// aapt resource value: 0x7f030080
			public const int dlgLineWorkTools = 2130903168;
			
			// aapt resource value: 0x7f030081
			public const int dlgMeasurePole = 2130903169;
			
			// aapt resource value: 0x7f030082
			public const int dlgMeasurePole_ListRow = 2130903170;
			
			// aapt resource value: 0x7f030083
			public const int dlgMeasurePoleTarget = 2130903171;
			
			// aapt resource value: 0x7f030084
			public const int dlgNewSurface_ListPage = 2130903172;
			
			// aapt resource value: 0x7f030085
			public const int dlgNewSurface_ParamPage = 2130903173;
			
			// aapt resource value: 0x7f030086
			public const int dlgNewSurface_PropPage = 2130903174;
			
			// aapt resource value: 0x7f030087
			public const int dlgNewVolume_ParamPage = 2130903175;
			
			// aapt resource value: 0x7f030088
			public const int dlgNewVolume_RifPage = 2130903176;
			
			// aapt resource value: 0x7f030089
			public const int dlgNewVolume_TypePage = 2130903177;
			
			// aapt resource value: 0x7f03008a
			public const int dlgNote = 2130903178;
			
			// aapt resource value: 0x7f03008b
			public const int dlgNote_Page1 = 2130903179;
			
			// aapt resource value: 0x7f03008c
			public const int dlgNote_Page2 = 2130903180;
			
			// aapt resource value: 0x7f03008d
			public const int dlgRoadEdge = 2130903181;
			
			// aapt resource value: 0x7f03008e
			public const int dlgRoadEdgeRow = 2130903182;
			
			// aapt resource value: 0x7f03008f
			public const int dlgRoadStakeoutInterval = 2130903183;
			
			// aapt resource value: 0x7f030090
			public const int dlgSavePF = 2130903184;
			
			// aapt resource value: 0x7f030091
			public const int dlgSelectMap = 2130903185;
			
			// aapt resource value: 0x7f030092
			public const int dlgSelectMap_MapType_ListRow = 2130903186;
			
			// aapt resource value: 0x7f030093
			public const int dlgSelectMap_MapTypePage = 2130903187;
			
			// aapt resource value: 0x7f030094
			public const int dlgSelectMap_WMSListRow = 2130903188;
			
			// aapt resource value: 0x7f030095
			public const int dlgSelectMap_WMSPage = 2130903189;
			
			// aapt resource value: 0x7f030096
			public const int dlgSelectRefSurface = 2130903190;
			
			// aapt resource value: 0x7f030097
			public const int dlgSetupPole = 2130903191;
			
			// aapt resource value: 0x7f030098
			public const int dlgShiftGPSBase = 2130903192;
			
			// aapt resource value: 0x7f030099
			public const int dlgShiftGPSBase_LocalCoordsFragment = 2130903193;
			
			// aapt resource value: 0x7f03009a
			public const int dlgShiftGPSBase_ParamFragment = 2130903194;
			
			// aapt resource value: 0x7f03009b
			public const int dlgStakeoutInterval = 2130903195;
			
			// aapt resource value: 0x7f03009c
			public const int dlgStationsList = 2130903196;
			
			// aapt resource value: 0x7f03009d
			public const int dlgStationsListRow = 2130903197;
			
			// aapt resource value: 0x7f03009e
			public const int dlgSuperElevation = 2130903198;
			
			// aapt resource value: 0x7f03009f
			public const int dlgSurfaceProp = 2130903199;
			
			// aapt resource value: 0x7f0300a0
			public const int dlgSurfaceProp_ContourPage = 2130903200;
			
			// aapt resource value: 0x7f0300a1
			public const int dlgSurfaceProp_PropPage = 2130903201;
			
			// aapt resource value: 0x7f0300a2
			public const int dlgSurfaces = 2130903202;
			
			// aapt resource value: 0x7f0300a3
			public const int dlgSurfacesListRow = 2130903203;
			
			// aapt resource value: 0x7f0300a4
			public const int dlgSurfaceView = 2130903204;
			
			// aapt resource value: 0x7f0300a5
			public const int dlgSurvCodeKeyboard = 2130903205;
			
			// aapt resource value: 0x7f0300a6
			public const int dlgSurveyCode = 2130903206;
			
			// aapt resource value: 0x7f0300a7
			public const int dlgSurveyCode_Page1 = 2130903207;
			
			// aapt resource value: 0x7f0300a8
			public const int dlgSurveyCode_Page2 = 2130903208;
			
			// aapt resource value: 0x7f0300a9
			public const int dlgSurveyCode_Page3 = 2130903209;
			
			// aapt resource value: 0x7f0300aa
			public const int dlgSurveyCode_SymbolListRow = 2130903210;
			
			// aapt resource value: 0x7f0300ab
			public const int dlgSymbolsManager = 2130903211;
			
			// aapt resource value: 0x7f0300ac
			public const int dlgTemplate = 2130903212;
			
			// aapt resource value: 0x7f0300ad
			public const int dlgTemplate_Page1 = 2130903213;
			
			// aapt resource value: 0x7f0300ae
			public const int dlgTemplate_Page2 = 2130903214;
			
			// aapt resource value: 0x7f0300af
			public const int dlgTemplateVertexRow = 2130903215;
			
			// aapt resource value: 0x7f0300b0
			public const int dlgTopoPoint = 2130903216;
			
			// aapt resource value: 0x7f0300b1
			public const int dlgTopoPoint_Automeasuring = 2130903217;
			
			// aapt resource value: 0x7f0300b2
			public const int dlgTopoPoint_Page1 = 2130903218;
			
			// aapt resource value: 0x7f0300b3
			public const int dlgTopoPoint_Page2 = 2130903219;
			
			// aapt resource value: 0x7f0300b4
			public const int dlgTopoPoint_Page3 = 2130903220;
			
			// aapt resource value: 0x7f0300b5
			public const int dlgTopoPoint_PageAverage = 2130903221;
			
			// aapt resource value: 0x7f0300b6
			public const int dlgTopoPoint_PageAverage_ListRow = 2130903222;
			
			// aapt resource value: 0x7f0300b7
			public const int dlgTopoPointInputECEF = 2130903223;
			
			// aapt resource value: 0x7f0300b8
			public const int dlgVolumesListRow = 2130903224;
			
			// aapt resource value: 0x7f0300b9
			public const int dlgVolumeView_DetailsPage = 2130903225;
			
			// aapt resource value: 0x7f0300ba
			public const int dlgVolumeView_ViewPage = 2130903226;
			
			// aapt resource value: 0x7f0300bb
			public const int dlgWhereIAmGPS = 2130903227;
			
			// aapt resource value: 0x7f0300bc
			public const int dlgWhereIAmTPS = 2130903228;
			
			// aapt resource value: 0x7f0300bd
			public const int dlgWMSServer = 2130903229;
			
			// aapt resource value: 0x7f0300be
			public const int dlgXDoSettings = 2130903230;
			
			// aapt resource value: 0x7f0300bf
			public const int dlgXDoSettings_Page = 2130903231;
			
			// aapt resource value: 0x7f0300c0
			public const int dlgXLive = 2130903232;
			
			// aapt resource value: 0x7f0300c1
			public const int dlgXLive_Chat = 2130903233;
			
			// aapt resource value: 0x7f0300c2
			public const int dlgXLive_ChatRowSX = 2130903234;
			
			// aapt resource value: 0x7f0300c3
			public const int dlgXLive_Connected = 2130903235;
			
			// aapt resource value: 0x7f0300c4
			public const int dlgXLive_Setup = 2130903236;
			
			// aapt resource value: 0x7f0300c5
			public const int dlgXLive_User = 2130903237;
			
			// aapt resource value: 0x7f0300c6
			public const int dlgXLiveSurvey = 2130903238;
			
			// aapt resource value: 0x7f0300c7
			public const int EditButton = 2130903239;
			
			// aapt resource value: 0x7f0300c8
			public const int EndUserLicense = 2130903240;
			
			// aapt resource value: 0x7f0300c9
			public const int ESounderSessions = 2130903241;
			
			// aapt resource value: 0x7f0300ca
			public const int ESounderSessions_listRow = 2130903242;
			
			// aapt resource value: 0x7f0300cb
			public const int ExportDAT = 2130903243;
			
			// aapt resource value: 0x7f0300cc
			public const int ExportDAT_Page1 = 2130903244;
			
			// aapt resource value: 0x7f0300cd
			public const int ExportDAT_Page2 = 2130903245;
			
			// aapt resource value: 0x7f0300ce
			public const int ExportDAT_Page3 = 2130903246;
			
			// aapt resource value: 0x7f0300cf
			public const int ExportDXF = 2130903247;
			
			// aapt resource value: 0x7f0300d0
			public const int ExportGSI = 2130903248;
			
			// aapt resource value: 0x7f0300d1
			public const int ExportKML = 2130903249;
			
			// aapt resource value: 0x7f0300d2
			public const int Fiduciali = 2130903250;
			
			// aapt resource value: 0x7f0300d3
			public const int Fiduciali_PageListPF = 2130903251;
			
			// aapt resource value: 0x7f0300d4
			public const int Fiduciali_PageListPFRow = 2130903252;
			
			// aapt resource value: 0x7f0300d5
			public const int Fiduciali_PageMap = 2130903253;
			
			// aapt resource value: 0x7f0300d6
			public const int FileManager = 2130903254;
			
			// aapt resource value: 0x7f0300d7
			public const int FileManagerListRow = 2130903255;
			
			// aapt resource value: 0x7f0300d8
			public const int GPSBatteryInfo = 2130903256;
			
			// aapt resource value: 0x7f0300d9
			public const int GPSNMEAOutput = 2130903257;
			
			// aapt resource value: 0x7f0300da
			public const int GPSPanel = 2130903258;
			
			// aapt resource value: 0x7f0300db
			public const int GPSPanelCoords = 2130903259;
			
			// aapt resource value: 0x7f0300dc
			public const int GPSSendGPUID = 2130903260;
			
			// aapt resource value: 0x7f0300dd
			public const int GPSStakeObject = 2130903261;
			
			// aapt resource value: 0x7f0300de
			public const int GPSStakePoint = 2130903262;
			
			// aapt resource value: 0x7f0300df
			public const int GPSStakeSurface = 2130903263;
			
			// aapt resource value: 0x7f0300e0
			public const int GPSStartBase = 2130903264;
			
			// aapt resource value: 0x7f0300e1
			public const int GPSStartBase_NamePage = 2130903265;
			
			// aapt resource value: 0x7f0300e2
			public const int GPSStartBase_PageRTKPos = 2130903266;
			
			// aapt resource value: 0x7f0300e3
			public const int GPSStartBase_PosPage = 2130903267;
			
			// aapt resource value: 0x7f0300e4
			public const int GPSStartBase_RoverPage = 2130903268;
			
			// aapt resource value: 0x7f0300e5
			public const int GPSStartBase_SystemPage = 2130903269;
			
			// aapt resource value: 0x7f0300e6
			public const int GPSStatus = 2130903270;
			
			// aapt resource value: 0x7f0300e7
			public const int GPSStatus_Base = 2130903271;
			
			// aapt resource value: 0x7f0300e8
			public const int GPSStatus_Location = 2130903272;
			
			// aapt resource value: 0x7f0300e9
			public const int GPSStatus_Map = 2130903273;
			
			// aapt resource value: 0x7f0300ea
			public const int GPSStatus_Quality = 2130903274;
			
			// aapt resource value: 0x7f0300eb
			public const int GPSStatus_SatDetail = 2130903275;
			
			// aapt resource value: 0x7f0300ec
			public const int GPSStatus_SatList = 2130903276;
			
			// aapt resource value: 0x7f0300ed
			public const int GPSStatus_SatList_item = 2130903277;
			
			// aapt resource value: 0x7f0300ee
			public const int GPSStatus_SkyPlot = 2130903278;
			
			// aapt resource value: 0x7f0300ef
			public const int GPSSurvey = 2130903279;
			
			// aapt resource value: 0x7f0300f0
			public const int GPSSurvey_ESounder = 2130903280;
			
			// aapt resource value: 0x7f0300f1
			public const int GPSSurveyPos = 2130903281;
			
			// aapt resource value: 0x7f0300f2
			public const int GridButtonitem = 2130903282;
			
			// aapt resource value: 0x7f0300f3
			public const int HiddenPoinstAlignOff_ParamPage = 2130903283;
			
			// aapt resource value: 0x7f0300f4
			public const int HiddenPoinstAlignOff_PointsPage = 2130903284;
			
			// aapt resource value: 0x7f0300f5
			public const int HiddenPointsDistDist = 2130903285;
			
			// aapt resource value: 0x7f0300f6
			public const int HiddenPointsDistDistPage1 = 2130903286;
			
			// aapt resource value: 0x7f0300f7
			public const int HiddenPointsDistDistPage2 = 2130903287;
			
			// aapt resource value: 0x7f0300f8
			public const int HiddenPointsDistDistPage3 = 2130903288;
			
			// aapt resource value: 0x7f0300f9
			public const int HiddenPointsPoleCone = 2130903289;
			
			// aapt resource value: 0x7f0300fa
			public const int HiddenPointsPoleCone_PageMeasure = 2130903290;
			
			// aapt resource value: 0x7f0300fb
			public const int HiddenPointsPoleCone_PageResult = 2130903291;
			
			// aapt resource value: 0x7f0300fc
			public const int horiz_separator = 2130903292;
			
			// aapt resource value: 0x7f0300fd
			public const int ImageTargetView = 2130903293;
			
			// aapt resource value: 0x7f0300fe
			public const int ImportASCII = 2130903294;
			
			// aapt resource value: 0x7f0300ff
			public const int ImportASCII_PageFields = 2130903295;
			
			// aapt resource value: 0x7f030100
			public const int ImportASCII_PageFieldsListRow = 2130903296;
			
			// aapt resource value: 0x7f030101
			public const int ImportASCII_PageParam = 2130903297;
			
			// aapt resource value: 0x7f030102
			public const int ImportASCII_PagePreview = 2130903298;
			
			// aapt resource value: 0x7f030103
			public const int ImportASCII_PageReport = 2130903299;
			
			// aapt resource value: 0x7f030104
			public const int ImportASCII_PageSchema = 2130903300;
			
			// aapt resource value: 0x7f030105
			public const int ImportDXF = 2130903301;
			
			// aapt resource value: 0x7f030106
			public const int ImportEMP = 2130903302;
			
			// aapt resource value: 0x7f030107
			public const int ImportExportReport = 2130903303;
			
			// aapt resource value: 0x7f030108
			public const int InstallPackageLocalization_ListRow = 2130903304;
			
			// aapt resource value: 0x7f030109
			public const int JobsManager = 2130903305;
			
			// aapt resource value: 0x7f03010a
			public const int JobsManagerCalendar = 2130903306;
			
			// aapt resource value: 0x7f03010b
			public const int JobsManagerGallery = 2130903307;
			
			// aapt resource value: 0x7f03010c
			public const int JobsManagerGallery_Item = 2130903308;
			
			// aapt resource value: 0x7f03010d
			public const int JobsManagerList = 2130903309;
			
			// aapt resource value: 0x7f03010e
			public const int JobsManagerListRow = 2130903310;
			
			// aapt resource value: 0x7f03010f
			public const int JobsManagerMap = 2130903311;
			
			// aapt resource value: 0x7f030110
			public const int JobSurveyData = 2130903312;
			
			// aapt resource value: 0x7f030111
			public const int JobSurveyData_CodeRow = 2130903313;
			
			// aapt resource value: 0x7f030112
			public const int JobSurveyData_FieldBookRow = 2130903314;
			
			// aapt resource value: 0x7f030113
			public const int JobSurveyData_Fragment = 2130903315;
			
			// aapt resource value: 0x7f030114
			public const int JobSurveyData_TopoPointRow = 2130903316;
			
			// aapt resource value: 0x7f030115
			public const int JobUtilities = 2130903317;
			
			// aapt resource value: 0x7f030116
			public const int LayerColors = 2130903318;
			
			// aapt resource value: 0x7f030117
			public const int LayerColorsItem = 2130903319;
			
			// aapt resource value: 0x7f030118
			public const int Layers = 2130903320;
			
			// aapt resource value: 0x7f030119
			public const int Layers_ListRow = 2130903321;
			
			// aapt resource value: 0x7f03011a
			public const int LineTypes_ListRow = 2130903322;
			
			// aapt resource value: 0x7f03011b
			public const int ListSimpleTextRow = 2130903323;
			
			// aapt resource value: 0x7f03011c
			public const int LocalSystem1P = 2130903324;
			
			// aapt resource value: 0x7f03011d
			public const int LocalSystem1P_Page1 = 2130903325;
			
			// aapt resource value: 0x7f03011e
			public const int LocalSystem1P_Page2 = 2130903326;
			
			// aapt resource value: 0x7f03011f
			public const int LocalSystemMP = 2130903327;
			
			// aapt resource value: 0x7f030120
			public const int LocalSystemMP_ListRow = 2130903328;
			
			// aapt resource value: 0x7f030121
			public const int LocatorPanelInfo = 2130903329;
			
			// aapt resource value: 0x7f030122
			public const int LogFileManager = 2130903330;
			
			// aapt resource value: 0x7f030123
			public const int LogFileManagerListRow = 2130903331;
			
			// aapt resource value: 0x7f030124
			public const int LogGPSData = 2130903332;
			
			// aapt resource value: 0x7f030125
			public const int Main = 2130903333;
			
			// aapt resource value: 0x7f030126
			public const int MainMisurate = 2130903334;
			
			// aapt resource value: 0x7f030127
			public const int MainPage = 2130903335;
			
			// aapt resource value: 0x7f030128
			public const int MainX = 2130903336;
			
			// aapt resource value: 0x7f030129
			public const int MapOpenJobInfoLayout = 2130903337;
			
			// aapt resource value: 0x7f03012a
			public const int MapSelectSiteInfoLayout = 2130903338;
			
			// aapt resource value: 0x7f03012b
			public const int MapViewer = 2130903339;
			
			// aapt resource value: 0x7f03012c
			public const int MarkerPopup = 2130903340;
			
			// aapt resource value: 0x7f03012d
			public const int Menu_Item = 2130903341;
			
			// aapt resource value: 0x7f03012e
			public const int MenuCommandsManager = 2130903342;
			
			// aapt resource value: 0x7f03012f
			public const int MenuCommandsManager_Child = 2130903343;
			
			// aapt resource value: 0x7f030130
			public const int MenuCommandsManager_Group = 2130903344;
			
			// aapt resource value: 0x7f030131
			public const int MenuListRow = 2130903345;
			
			// aapt resource value: 0x7f030132
			public const int message_prompt_text = 2130903346;
			
			// aapt resource value: 0x7f030133
			public const int Misurate = 2130903347;
			
			// aapt resource value: 0x7f030134
			public const int Misurate_ListRow = 2130903348;
			
			// aapt resource value: 0x7f030135
			public const int MisurateAddPF = 2130903349;
			
			// aapt resource value: 0x7f030136
			public const int MisurateCoord = 2130903350;
			
			// aapt resource value: 0x7f030137
			public const int MisurateDist = 2130903351;
			
			// aapt resource value: 0x7f030138
			public const int MisurateVerify = 2130903352;
			
			// aapt resource value: 0x7f030139
			public const int MisurateVerify_Child = 2130903353;
			
			// aapt resource value: 0x7f03013a
			public const int MisurateVerify_Child_NoData = 2130903354;
			
			// aapt resource value: 0x7f03013b
			public const int MisurateVerify_Group = 2130903355;
			
			// aapt resource value: 0x7f03013c
			public const int Monitor = 2130903356;
			
			// aapt resource value: 0x7f03013d
			public const int MonitorGPSSettings = 2130903357;
			
			// aapt resource value: 0x7f03013e
			public const int MonitorGPSSettings_PageLog = 2130903358;
			
			// aapt resource value: 0x7f03013f
			public const int MonitorGPSSettings_PageMain = 2130903359;
			
			// aapt resource value: 0x7f030140
			public const int MonitorGPSSettings_PageReport = 2130903360;
			
			// aapt resource value: 0x7f030141
			public const int MonitorGPSSettings_PageSMTP = 2130903361;
			
			// aapt resource value: 0x7f030142
			public const int MonitorReport = 2130903362;
			
			// aapt resource value: 0x7f030143
			public const int MonitorReportListRow = 2130903363;
			
			// aapt resource value: 0x7f030144
			public const int MonitorSettings = 2130903364;
			
			// aapt resource value: 0x7f030145
			public const int MonitorTPSFormatAttach = 2130903365;
			
			// aapt resource value: 0x7f030146
			public const int MonitorTPSManual = 2130903366;
			
			// aapt resource value: 0x7f030147
			public const int MonitorTPSPoints = 2130903367;
			
			// aapt resource value: 0x7f030148
			public const int MonitorTPSPoints_ListRow = 2130903368;
			
			// aapt resource value: 0x7f030149
			public const int MonitorTPSResult = 2130903369;
			
			// aapt resource value: 0x7f03014a
			public const int MonitorTPSResult_List = 2130903370;
			
			// aapt resource value: 0x7f03014b
			public const int MonitorTPSResult_NoData = 2130903371;
			
			// aapt resource value: 0x7f03014c
			public const int MonitorTPSResult_PointChild = 2130903372;
			
			// aapt resource value: 0x7f03014d
			public const int MonitorTPSResult_PointGroup = 2130903373;
			
			// aapt resource value: 0x7f03014e
			public const int MonitorTPSResult_SessionGroup = 2130903374;
			
			// aapt resource value: 0x7f03014f
			public const int MonitorTPSSettings = 2130903375;
			
			// aapt resource value: 0x7f030150
			public const int MonitorTPSSettings_PageMain = 2130903376;
			
			// aapt resource value: 0x7f030151
			public const int MonitorTPSSettings_PageSendData = 2130903377;
			
			// aapt resource value: 0x7f030152
			public const int MountPoints = 2130903378;
			
			// aapt resource value: 0x7f030153
			public const int MountPointsListRow = 2130903379;
			
			// aapt resource value: 0x7f030154
			public const int NewInstrumentProfile = 2130903380;
			
			// aapt resource value: 0x7f030155
			public const int NewInstrumentProfile_PageAntenna = 2130903381;
			
			// aapt resource value: 0x7f030156
			public const int NewInstrumentProfile_PageDevice = 2130903382;
			
			// aapt resource value: 0x7f030157
			public const int NewInstrumentProfile_PageDeviceListRow = 2130903383;
			
			// aapt resource value: 0x7f030158
			public const int NewInstrumentProfile_PageESounderParam = 2130903384;
			
			// aapt resource value: 0x7f030159
			public const int NewInstrumentProfile_PageParam = 2130903385;
			
			// aapt resource value: 0x7f03015a
			public const int NewInstrumentProfile_PageProfile = 2130903386;
			
			// aapt resource value: 0x7f03015b
			public const int NewInstrumentProfile_PageRTK = 2130903387;
			
			// aapt resource value: 0x7f03015c
			public const int NewInstrumentProfile_PageRTKGPRS = 2130903388;
			
			// aapt resource value: 0x7f03015d
			public const int NewInstrumentProfile_PageRTKRadio = 2130903389;
			
			// aapt resource value: 0x7f03015e
			public const int NewJob = 2130903390;
			
			// aapt resource value: 0x7f03015f
			public const int NewJobCoordSys = 2130903391;
			
			// aapt resource value: 0x7f030160
			public const int NewJobData = 2130903392;
			
			// aapt resource value: 0x7f030161
			public const int NewJobPhoto = 2130903393;
			
			// aapt resource value: 0x7f030162
			public const int NewJobPos = 2130903394;
			
			// aapt resource value: 0x7f030163
			public const int NewNTRIPServer = 2130903395;
			
			// aapt resource value: 0x7f030164
			public const int NewProvider = 2130903396;
			
			// aapt resource value: 0x7f030165
			public const int NewSite = 2130903397;
			
			// aapt resource value: 0x7f030166
			public const int NewSiteData = 2130903398;
			
			// aapt resource value: 0x7f030167
			public const int NewSitePos = 2130903399;
			
			// aapt resource value: 0x7f030168
			public const int NewUpdateActivity = 2130903400;
			
			// aapt resource value: 0x7f030169
			public const int OptionMenu = 2130903401;
			
			// aapt resource value: 0x7f03016a
			public const int OptionMenu_Item = 2130903402;
			
			// aapt resource value: 0x7f03016b
			public const int PanelInput = 2130903403;
			
			// aapt resource value: 0x7f03016c
			public const int PanelInput_vertical = 2130903404;
			
			// aapt resource value: 0x7f03016d
			public const int PanelSketch = 2130903405;
			
			// aapt resource value: 0x7f03016e
			public const int PF_ListRow = 2130903406;
			
			// aapt resource value: 0x7f03016f
			public const int PFDetail = 2130903407;
			
			// aapt resource value: 0x7f030170
			public const int PFMapMarkerInfo = 2130903408;
			
			// aapt resource value: 0x7f030171
			public const int PicPointSettings = 2130903409;
			
			// aapt resource value: 0x7f030172
			public const int popup_horizontal = 2130903410;
			
			// aapt resource value: 0x7f030173
			public const int popup_vertical = 2130903411;
			
			// aapt resource value: 0x7f030174
			public const int Prova = 2130903412;
			
			// aapt resource value: 0x7f030175
			public const int Providers = 2130903413;
			
			// aapt resource value: 0x7f030176
			public const int ProvidersListRow = 2130903414;
			
			// aapt resource value: 0x7f030177
			public const int Province = 2130903415;
			
			// aapt resource value: 0x7f030178
			public const int Province_ListRow = 2130903416;
			
			// aapt resource value: 0x7f030179
			public const int quick_action_bar = 2130903417;
			
			// aapt resource value: 0x7f03017a
			public const int quick_action_bar_item = 2130903418;
			
			// aapt resource value: 0x7f03017b
			public const int quickactionbar_horizontal = 2130903419;
			
			// aapt resource value: 0x7f03017c
			public const int quickactionbar_vertical = 2130903420;
			
			// aapt resource value: 0x7f03017d
			public const int RadioFrequences = 2130903421;
			
			// aapt resource value: 0x7f03017e
			public const int RemotePicPoint = 2130903422;
			
			// aapt resource value: 0x7f03017f
			public const int RemotePoint = 2130903423;
			
			// aapt resource value: 0x7f030180
			public const int RemotePoint_Page1 = 2130903424;
			
			// aapt resource value: 0x7f030181
			public const int RemotePoint_Page2 = 2130903425;
			
			// aapt resource value: 0x7f030182
			public const int RemotePoint_Page2_ImageItem = 2130903426;
			
			// aapt resource value: 0x7f030183
			public const int ReportSettings = 2130903427;
			
			// aapt resource value: 0x7f030184
			public const int ResultsListRow = 2130903428;
			
			// aapt resource value: 0x7f030185
			public const int RoadManager = 2130903429;
			
			// aapt resource value: 0x7f030186
			public const int RoadManagerAxis = 2130903430;
			
			// aapt resource value: 0x7f030187
			public const int RoadManagerAxis_Page1 = 2130903431;
			
			// aapt resource value: 0x7f030188
			public const int RoadManagerAxis_Page2 = 2130903432;
			
			// aapt resource value: 0x7f030189
			public const int RoadManagerAxis_Page2Row = 2130903433;
			
			// aapt resource value: 0x7f03018a
			public const int RoadManagerAxis_Page4 = 2130903434;
			
			// aapt resource value: 0x7f03018b
			public const int RoadManagerAxis_Page4Row = 2130903435;
			
			// aapt resource value: 0x7f03018c
			public const int RoadManagerAxis_Page6 = 2130903436;
			
			// aapt resource value: 0x7f03018d
			public const int RoadManagerAxis_Page6Row = 2130903437;
			
			// aapt resource value: 0x7f03018e
			public const int RoadManagerAxis_Page8 = 2130903438;
			
			// aapt resource value: 0x7f03018f
			public const int RoadManagerAxis_Page8Row = 2130903439;
			
			// aapt resource value: 0x7f030190
			public const int RoadManagerRow = 2130903440;
			
			// aapt resource value: 0x7f030191
			public const int ScannerControlPanel = 2130903441;
			
			// aapt resource value: 0x7f030192
			public const int SectionTemplateRow = 2130903442;
			
			// aapt resource value: 0x7f030193
			public const int SectionTemplates = 2130903443;
			
			// aapt resource value: 0x7f030194
			public const int SelectCheckLevel_PageMode = 2130903444;
			
			// aapt resource value: 0x7f030195
			public const int SelectCheckLevel_PageSelect = 2130903445;
			
			// aapt resource value: 0x7f030196
			public const int SelectFolder = 2130903446;
			
			// aapt resource value: 0x7f030197
			public const int SelectFolderListRow = 2130903447;
			
			// aapt resource value: 0x7f030198
			public const int SelectInstrumentProfile = 2130903448;
			
			// aapt resource value: 0x7f030199
			public const int SelectStakeoutObject = 2130903449;
			
			// aapt resource value: 0x7f03019a
			public const int SelectStakeoutObjectDistOff = 2130903450;
			
			// aapt resource value: 0x7f03019b
			public const int SelectStakeoutObjectRef = 2130903451;
			
			// aapt resource value: 0x7f03019c
			public const int SelectStakeoutObjectSlope = 2130903452;
			
			// aapt resource value: 0x7f03019d
			public const int SelectStakeoutPoint = 2130903453;
			
			// aapt resource value: 0x7f03019e
			public const int SelectStakeoutPointCoords = 2130903454;
			
			// aapt resource value: 0x7f03019f
			public const int SelectStakeoutPointList = 2130903455;
			
			// aapt resource value: 0x7f0301a0
			public const int SelectStakeoutPointListRow = 2130903456;
			
			// aapt resource value: 0x7f0301a1
			public const int SelectStakeoutPointMain = 2130903457;
			
			// aapt resource value: 0x7f0301a2
			public const int SelectStakeoutPointWGS84 = 2130903458;
			
			// aapt resource value: 0x7f0301a3
			public const int SelectSurveyCode_PageList = 2130903459;
			
			// aapt resource value: 0x7f0301a4
			public const int SelectSurveyCode_PageQCode = 2130903460;
			
			// aapt resource value: 0x7f0301a5
			public const int SelectSurveyCode_PageQCodeItem = 2130903461;
			
			// aapt resource value: 0x7f0301a6
			public const int Settings = 2130903462;
			
			// aapt resource value: 0x7f0301a7
			public const int SettingsPageCollaborative = 2130903463;
			
			// aapt resource value: 0x7f0301a8
			public const int SettingsPageCoords = 2130903464;
			
			// aapt resource value: 0x7f0301a9
			public const int SettingsPageGPSAccuracy = 2130903465;
			
			// aapt resource value: 0x7f0301aa
			public const int SettingsPageGPSSurvey = 2130903466;
			
			// aapt resource value: 0x7f0301ab
			public const int SettingsPageInstruments = 2130903467;
			
			// aapt resource value: 0x7f0301ac
			public const int SettingsPageInstrumentsListRow = 2130903468;
			
			// aapt resource value: 0x7f0301ad
			public const int SettingsPageMain = 2130903469;
			
			// aapt resource value: 0x7f0301ae
			public const int SettingsPageMisc = 2130903470;
			
			// aapt resource value: 0x7f0301af
			public const int SettingsPagePrec = 2130903471;
			
			// aapt resource value: 0x7f0301b0
			public const int SettingsPageScan = 2130903472;
			
			// aapt resource value: 0x7f0301b1
			public const int SettingsPageStakeout = 2130903473;
			
			// aapt resource value: 0x7f0301b2
			public const int SettingsPageTPSSurvey = 2130903474;
			
			// aapt resource value: 0x7f0301b3
			public const int SettingsPageUnits = 2130903475;
			
			// aapt resource value: 0x7f0301b4
			public const int ShareFile = 2130903476;
			
			// aapt resource value: 0x7f0301b5
			public const int ShareFile2 = 2130903477;
			
			// aapt resource value: 0x7f0301b6
			public const int simple_list_item_single_choice = 2130903478;
			
			// aapt resource value: 0x7f0301b7
			public const int simple_list_item_single_choice_sx = 2130903479;
			
			// aapt resource value: 0x7f0301b8
			public const int SimpleMessageRow = 2130903480;
			
			// aapt resource value: 0x7f0301b9
			public const int SitesManager2 = 2130903481;
			
			// aapt resource value: 0x7f0301ba
			public const int SitesManagerList = 2130903482;
			
			// aapt resource value: 0x7f0301bb
			public const int SitesManagerListRow = 2130903483;
			
			// aapt resource value: 0x7f0301bc
			public const int SitesManagerMap = 2130903484;
			
			// aapt resource value: 0x7f0301bd
			public const int SmartLocalization = 2130903485;
			
			// aapt resource value: 0x7f0301be
			public const int SmartLocalizationList = 2130903486;
			
			// aapt resource value: 0x7f0301bf
			public const int Splash2 = 2130903487;
			
			// aapt resource value: 0x7f0301c0
			public const int StakeoutReport = 2130903488;
			
			// aapt resource value: 0x7f0301c1
			public const int StakeoutReportListRow = 2130903489;
			
			// aapt resource value: 0x7f0301c2
			public const int StakeoutResult = 2130903490;
			
			// aapt resource value: 0x7f0301c3
			public const int StkArrow = 2130903491;
			
			// aapt resource value: 0x7f0301c4
			public const int StkPanel = 2130903492;
			
			// aapt resource value: 0x7f0301c5
			public const int StorePoint = 2130903493;
			
			// aapt resource value: 0x7f0301c6
			public const int StorePoint_Page1 = 2130903494;
			
			// aapt resource value: 0x7f0301c7
			public const int StorePoint_Page2 = 2130903495;
			
			// aapt resource value: 0x7f0301c8
			public const int StorePoint_Page3 = 2130903496;
			
			// aapt resource value: 0x7f0301c9
			public const int StorePointPagePhotos = 2130903497;
			
			// aapt resource value: 0x7f0301ca
			public const int SwitchButton = 2130903498;
			
			// aapt resource value: 0x7f0301cb
			public const int TemplateVertex = 2130903499;
			
			// aapt resource value: 0x7f0301cc
			public const int TipoAggiornamento = 2130903500;
			
			// aapt resource value: 0x7f0301cd
			public const int TipoAggiornamento_ListRow = 2130903501;
			
			// aapt resource value: 0x7f0301ce
			public const int titlebar = 2130903502;
			
			// aapt resource value: 0x7f0301cf
			public const int TPSAtmoCoeff = 2130903503;
			
			// aapt resource value: 0x7f0301d0
			public const int TPSAutoFreeStationSettings = 2130903504;
			
			// aapt resource value: 0x7f0301d1
			public const int TPSCoeff = 2130903505;
			
			// aapt resource value: 0x7f0301d2
			public const int TPSCoeff_Page1 = 2130903506;
			
			// aapt resource value: 0x7f0301d3
			public const int TPSCoeff_Page2 = 2130903507;
			
			// aapt resource value: 0x7f0301d4
			public const int TPSEBubble = 2130903508;
			
			// aapt resource value: 0x7f0301d5
			public const int TPSInputOffset = 2130903509;
			
			// aapt resource value: 0x7f0301d6
			public const int TPSManualMeasure = 2130903510;
			
			// aapt resource value: 0x7f0301d7
			public const int TPSMeasureData = 2130903511;
			
			// aapt resource value: 0x7f0301d8
			public const int TPSMechanicalSetup = 2130903512;
			
			// aapt resource value: 0x7f0301d9
			public const int TPSPanel = 2130903513;
			
			// aapt resource value: 0x7f0301da
			public const int TPSRoboticSetup = 2130903514;
			
			// aapt resource value: 0x7f0301db
			public const int TPSRoboticSetupFragment = 2130903515;
			
			// aapt resource value: 0x7f0301dc
			public const int TPSSearchWindow = 2130903516;
			
			// aapt resource value: 0x7f0301dd
			public const int TPSSelectTarget = 2130903517;
			
			// aapt resource value: 0x7f0301de
			public const int TPSSimulation = 2130903518;
			
			// aapt resource value: 0x7f0301df
			public const int TPSStakeObject = 2130903519;
			
			// aapt resource value: 0x7f0301e0
			public const int TPSStakePoint = 2130903520;
			
			// aapt resource value: 0x7f0301e1
			public const int TPSStakeSurface = 2130903521;
			
			// aapt resource value: 0x7f0301e2
			public const int TPSStationSetup = 2130903522;
			
			// aapt resource value: 0x7f0301e3
			public const int TPSStationSetupBS1Point = 2130903523;
			
			// aapt resource value: 0x7f0301e4
			public const int TPSStationSetupCurrent = 2130903524;
			
			// aapt resource value: 0x7f0301e5
			public const int TPSStationSetupFreeStation = 2130903525;
			
			// aapt resource value: 0x7f0301e6
			public const int TPSStationSetupFreeStationRow = 2130903526;
			
			// aapt resource value: 0x7f0301e7
			public const int TPSStationSetupMultiBS = 2130903527;
			
			// aapt resource value: 0x7f0301e8
			public const int TPSStationSetupMultiBSRow = 2130903528;
			
			// aapt resource value: 0x7f0301e9
			public const int TPSStationSetupPosition = 2130903529;
			
			// aapt resource value: 0x7f0301ea
			public const int TPSStationSetupRemoteElev = 2130903530;
			
			// aapt resource value: 0x7f0301eb
			public const int TPSStationSetupRemoteElevRes = 2130903531;
			
			// aapt resource value: 0x7f0301ec
			public const int TPSStationSetupResults = 2130903532;
			
			// aapt resource value: 0x7f0301ed
			public const int TPSStationSetupSelect = 2130903533;
			
			// aapt resource value: 0x7f0301ee
			public const int TPSStatus = 2130903534;
			
			// aapt resource value: 0x7f0301ef
			public const int TPSSurvey = 2130903535;
			
			// aapt resource value: 0x7f0301f0
			public const int TPSSurveyPos = 2130903536;
			
			// aapt resource value: 0x7f0301f1
			public const int TPSTargetType = 2130903537;
			
			// aapt resource value: 0x7f0301f2
			public const int UpDownEditButton = 2130903538;
			
			// aapt resource value: 0x7f0301f3
			public const int vert_separator = 2130903539;
			
			// aapt resource value: 0x7f0301f4
			public const int vpi__tab = 2130903540;
			
			// aapt resource value: 0x7f0301f5
			public const int Weather = 2130903541;
			
			// aapt resource value: 0x7f0301f6
			public const int WeatherHourlyListRow = 2130903542;
			
			// aapt resource value: 0x7f0301f7
			public const int WeatherListRow = 2130903543;
			
			// aapt resource value: 0x7f0301f8
			public const int XCAD4D = 2130903544;
			
			static Layout() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f06001c
			public const int ApplicationName = 2131099676;
			
			// aapt resource value: 0x7f06001b
			public const int Hello = 2131099675;
			
			// aapt resource value: 0x7f060023
			public const int about = 2131099683;
			
			// aapt resource value: 0x7f060024
			public const int about_message = 2131099684;
			
			// aapt resource value: 0x7f06001d
			public const int app_name = 2131099677;
			
			// aapt resource value: 0x7f060014
			public const int auth_client_needs_enabling_title = 2131099668;
			
			// aapt resource value: 0x7f060015
			public const int auth_client_needs_installation_title = 2131099669;
			
			// aapt resource value: 0x7f060016
			public const int auth_client_needs_update_title = 2131099670;
			
			// aapt resource value: 0x7f060017
			public const int auth_client_play_services_err_notification_msg = 2131099671;
			
			// aapt resource value: 0x7f060018
			public const int auth_client_requested_by_msg = 2131099672;
			
			// aapt resource value: 0x7f060013
			public const int auth_client_using_bad_version_title = 2131099667;
			
			// aapt resource value: 0x7f060033
			public const int @base = 2131099699;
			
			// aapt resource value: 0x7f06003b
			public const int base_nl = 2131099707;
			
			// aapt resource value: 0x7f060038
			public const int bing = 2131099704;
			
			// aapt resource value: 0x7f060006
			public const int common_google_play_services_enable_button = 2131099654;
			
			// aapt resource value: 0x7f060005
			public const int common_google_play_services_enable_text = 2131099653;
			
			// aapt resource value: 0x7f060004
			public const int common_google_play_services_enable_title = 2131099652;
			
			// aapt resource value: 0x7f060003
			public const int common_google_play_services_install_button = 2131099651;
			
			// aapt resource value: 0x7f060001
			public const int common_google_play_services_install_text_phone = 2131099649;
			
			// aapt resource value: 0x7f060002
			public const int common_google_play_services_install_text_tablet = 2131099650;
			
			// aapt resource value: 0x7f060000
			public const int common_google_play_services_install_title = 2131099648;
			
			// aapt resource value: 0x7f06000c
			public const int common_google_play_services_invalid_account_text = 2131099660;
			
			// aapt resource value: 0x7f06000b
			public const int common_google_play_services_invalid_account_title = 2131099659;
			
			// aapt resource value: 0x7f06000a
			public const int common_google_play_services_network_error_text = 2131099658;
			
			// aapt resource value: 0x7f060009
			public const int common_google_play_services_network_error_title = 2131099657;
			
			// aapt resource value: 0x7f06000d
			public const int common_google_play_services_unknown_issue = 2131099661;
			
			// aapt resource value: 0x7f06000f
			public const int common_google_play_services_unsupported_text = 2131099663;
			
			// aapt resource value: 0x7f06000e
			public const int common_google_play_services_unsupported_title = 2131099662;
			
			// aapt resource value: 0x7f060010
			public const int common_google_play_services_update_button = 2131099664;
			
			// aapt resource value: 0x7f060008
			public const int common_google_play_services_update_text = 2131099656;
			
			// aapt resource value: 0x7f060007
			public const int common_google_play_services_update_title = 2131099655;
			
			// aapt resource value: 0x7f060011
			public const int common_signin_button_text = 2131099665;
			
			// aapt resource value: 0x7f060012
			public const int common_signin_button_text_long = 2131099666;
			
			// aapt resource value: 0x7f06002f
			public const int compass = 2131099695;
			
			// aapt resource value: 0x7f060031
			public const int cyclemap = 2131099697;
			
			// aapt resource value: 0x7f06003a
			public const int fiets_nl = 2131099706;
			
			// aapt resource value: 0x7f060025
			public const int first_fix_message = 2131099685;
			
			// aapt resource value: 0x7f06002e
			public const int format_distance_feet = 2131099694;
			
			// aapt resource value: 0x7f06002b
			public const int format_distance_kilometers = 2131099691;
			
			// aapt resource value: 0x7f06002a
			public const int format_distance_meters = 2131099690;
			
			// aapt resource value: 0x7f06002c
			public const int format_distance_miles = 2131099692;
			
			// aapt resource value: 0x7f06002d
			public const int format_distance_nautical_miles = 2131099693;
			
			// aapt resource value: 0x7f060035
			public const int hills = 2131099701;
			
			// aapt resource value: 0x7f06001a
			public const int library_name = 2131099674;
			
			// aapt resource value: 0x7f06001f
			public const int map_mode = 2131099679;
			
			// aapt resource value: 0x7f060039
			public const int mapbox = 2131099705;
			
			// aapt resource value: 0x7f060030
			public const int mapnik = 2131099696;
			
			// aapt resource value: 0x7f060037
			public const int mapquest_aerial = 2131099703;
			
			// aapt resource value: 0x7f060036
			public const int mapquest_osm = 2131099702;
			
			// aapt resource value: 0x7f060020
			public const int my_location = 2131099680;
			
			// aapt resource value: 0x7f060021
			public const int offline = 2131099681;
			
			// aapt resource value: 0x7f060032
			public const int public_transport = 2131099698;
			
			// aapt resource value: 0x7f06003c
			public const int roads_nl = 2131099708;
			
			// aapt resource value: 0x7f060022
			public const int samples = 2131099682;
			
			// aapt resource value: 0x7f060029
			public const int set_mode_hide_me = 2131099689;
			
			// aapt resource value: 0x7f060026
			public const int set_mode_offline = 2131099686;
			
			// aapt resource value: 0x7f060027
			public const int set_mode_online = 2131099687;
			
			// aapt resource value: 0x7f060028
			public const int set_mode_show_me = 2131099688;
			
			// aapt resource value: 0x7f060019
			public const int title_activity_webview = 2131099673;
			
			// aapt resource value: 0x7f060034
			public const int topo = 2131099700;
			
			// aapt resource value: 0x7f06001e
			public const int unknown = 2131099678;
			
			static String() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
