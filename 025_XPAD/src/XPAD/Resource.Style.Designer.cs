#pragma warning disable 1591

namespace XPAD {
	public partial class Resource {
		
		public partial class Style {
			
			// aapt resource value: 0x7f090031
			public const int ActionBar = 2131296305;
			
			// aapt resource value: 0x7f090032
			public const int ActionBar_Button = 2131296306;
			
			// aapt resource value: 0x7f090035
			public const int ActionBar_Gray = 2131296309;
			
			// aapt resource value: 0x7f090033
			public const int ActionBar_Separator = 2131296307;
			
			// aapt resource value: 0x7f090034
			public const int ActionBar_Text = 2131296308;
			
			// aapt resource value: 0x7f09000b
			public const int Animations = 2131296267;
			
			// aapt resource value: 0x7f09000c
			public const int Animations_PopDownMenu = 2131296268;
			
			// aapt resource value: 0x7f09000d
			public const int Animations_PopDownMenu_Center = 2131296269;
			
			// aapt resource value: 0x7f09000e
			public const int Animations_PopDownMenu_Left = 2131296270;
			
			// aapt resource value: 0x7f090010
			public const int Animations_PopDownMenu_Reflect = 2131296272;
			
			// aapt resource value: 0x7f09000f
			public const int Animations_PopDownMenu_Right = 2131296271;
			
			// aapt resource value: 0x7f090011
			public const int Animations_PopUpMenu = 2131296273;
			
			// aapt resource value: 0x7f090012
			public const int Animations_PopUpMenu_Center = 2131296274;
			
			// aapt resource value: 0x7f090013
			public const int Animations_PopUpMenu_Left = 2131296275;
			
			// aapt resource value: 0x7f090015
			public const int Animations_PopUpMenu_Reflect = 2131296277;
			
			// aapt resource value: 0x7f090014
			public const int Animations_PopUpMenu_Right = 2131296276;
			
			// aapt resource value: 0x7f090036
			public const int AppBar = 2131296310;
			
			// aapt resource value: 0x7f090039
			public const int AppBar_Button = 2131296313;
			
			// aapt resource value: 0x7f090038
			public const int AppBar_Text = 2131296312;
			
			// aapt resource value: 0x7f090037
			public const int AppBar_Title = 2131296311;
			
			// aapt resource value: 0x7f09007e
			public const int AutoCompleteText = 2131296382;
			
			// aapt resource value: 0x7f09005f
			public const int BoldFont = 2131296351;
			
			// aapt resource value: 0x7f090069
			public const int BoldFont_Blue = 2131296361;
			
			// aapt resource value: 0x7f09006c
			public const int BoldFont_Blue_Large = 2131296364;
			
			// aapt resource value: 0x7f09006b
			public const int BoldFont_Blue_Small = 2131296363;
			
			// aapt resource value: 0x7f09006d
			public const int BoldFont_Blue_XLarge = 2131296365;
			
			// aapt resource value: 0x7f09006a
			public const int BoldFont_Blue_XSmall = 2131296362;
			
			// aapt resource value: 0x7f090073
			public const int BoldFont_Gray = 2131296371;
			
			// aapt resource value: 0x7f090075
			public const int BoldFont_Gray_Large = 2131296373;
			
			// aapt resource value: 0x7f090074
			public const int BoldFont_Gray_Small = 2131296372;
			
			// aapt resource value: 0x7f090076
			public const int BoldFont_Gray_XLarge = 2131296374;
			
			// aapt resource value: 0x7f090062
			public const int BoldFont_Large = 2131296354;
			
			// aapt resource value: 0x7f090064
			public const int BoldFont_Orange = 2131296356;
			
			// aapt resource value: 0x7f090067
			public const int BoldFont_Orange_Large = 2131296359;
			
			// aapt resource value: 0x7f090066
			public const int BoldFont_Orange_Small = 2131296358;
			
			// aapt resource value: 0x7f090068
			public const int BoldFont_Orange_XLarge = 2131296360;
			
			// aapt resource value: 0x7f090065
			public const int BoldFont_Orange_XSmall = 2131296357;
			
			// aapt resource value: 0x7f090061
			public const int BoldFont_Small = 2131296353;
			
			// aapt resource value: 0x7f09006e
			public const int BoldFont_White = 2131296366;
			
			// aapt resource value: 0x7f090071
			public const int BoldFont_White_Large = 2131296369;
			
			// aapt resource value: 0x7f090070
			public const int BoldFont_White_Small = 2131296368;
			
			// aapt resource value: 0x7f090072
			public const int BoldFont_White_XLarge = 2131296370;
			
			// aapt resource value: 0x7f09006f
			public const int BoldFont_White_XSmall = 2131296367;
			
			// aapt resource value: 0x7f090063
			public const int BoldFont_XLarge = 2131296355;
			
			// aapt resource value: 0x7f090060
			public const int BoldFont_XSmall = 2131296352;
			
			// aapt resource value: 0x7f09003c
			public const int BottomBar = 2131296316;
			
			// aapt resource value: 0x7f09003e
			public const int BottomBar_Button = 2131296318;
			
			// aapt resource value: 0x7f09003d
			public const int BottomBar_Separator = 2131296317;
			
			// aapt resource value: 0x7f090029
			public const int Button = 2131296297;
			
			// aapt resource value: 0x7f090028
			public const int ButtonStyle = 2131296296;
			
			// aapt resource value: 0x7f090080
			public const int CheckBox = 2131296384;
			
			// aapt resource value: 0x7f090078
			public const int Combo = 2131296376;
			
			// aapt resource value: 0x7f090079
			public const int Combo_DropDown = 2131296377;
			
			// aapt resource value: 0x7f09007c
			public const int ComboDropDownItem = 2131296380;
			
			// aapt resource value: 0x7f09007a
			public const int ComboItem = 2131296378;
			
			// aapt resource value: 0x7f09007b
			public const int ComboItem_Text = 2131296379;
			
			// aapt resource value: 0x7f09002f
			public const int CustomCirclePageIndicator = 2131296303;
			
			// aapt resource value: 0x7f090030
			public const int CustomSquarePageIndicator = 2131296304;
			
			// aapt resource value: 0x7f09002b
			public const int CustomTabPageIndicator = 2131296299;
			
			// aapt resource value: 0x7f09002d
			public const int CustomTabPageIndicator_Bottom = 2131296301;
			
			// aapt resource value: 0x7f09002e
			public const int CustomTabPageIndicator_Text = 2131296302;
			
			// aapt resource value: 0x7f09002c
			public const int CustomTabPageIndicator_Top = 2131296300;
			
			// aapt resource value: 0x7f090000
			public const int CustomTitlePageIndicator = 2131296256;
			
			// aapt resource value: 0x7f09001e
			public const int DatePickDialog = 2131296286;
			
			// aapt resource value: 0x7f09001f
			public const int DialogMenu2 = 2131296287;
			
			// aapt resource value: 0x7f090021
			public const int DialogMenuItem = 2131296289;
			
			// aapt resource value: 0x7f090022
			public const int DialogMenuItem_Text = 2131296290;
			
			// aapt resource value: 0x7f090020
			public const int DialogWindowTitle = 2131296288;
			
			// aapt resource value: 0x7f09007d
			public const int EditText = 2131296381;
			
			// aapt resource value: 0x7f09002a
			public const int ImageButton = 2131296298;
			
			// aapt resource value: 0x7f09003f
			public const int ListView = 2131296319;
			
			// aapt resource value: 0x7f090044
			public const int MessagePrompt = 2131296324;
			
			// aapt resource value: 0x7f090045
			public const int MessagePrompt_Caption = 2131296325;
			
			// aapt resource value: 0x7f090046
			public const int NormalFont = 2131296326;
			
			// aapt resource value: 0x7f090050
			public const int NormalFont_Blue = 2131296336;
			
			// aapt resource value: 0x7f090053
			public const int NormalFont_Blue_Large = 2131296339;
			
			// aapt resource value: 0x7f090052
			public const int NormalFont_Blue_Small = 2131296338;
			
			// aapt resource value: 0x7f090054
			public const int NormalFont_Blue_XLarge = 2131296340;
			
			// aapt resource value: 0x7f090051
			public const int NormalFont_Blue_XSmall = 2131296337;
			
			// aapt resource value: 0x7f09005a
			public const int NormalFont_Gray = 2131296346;
			
			// aapt resource value: 0x7f09005d
			public const int NormalFont_Gray_Large = 2131296349;
			
			// aapt resource value: 0x7f09005c
			public const int NormalFont_Gray_Small = 2131296348;
			
			// aapt resource value: 0x7f09005e
			public const int NormalFont_Gray_XLarge = 2131296350;
			
			// aapt resource value: 0x7f09005b
			public const int NormalFont_Gray_XSmall = 2131296347;
			
			// aapt resource value: 0x7f090049
			public const int NormalFont_Large = 2131296329;
			
			// aapt resource value: 0x7f09004b
			public const int NormalFont_Orange = 2131296331;
			
			// aapt resource value: 0x7f09004e
			public const int NormalFont_Orange_Large = 2131296334;
			
			// aapt resource value: 0x7f09004d
			public const int NormalFont_Orange_Small = 2131296333;
			
			// aapt resource value: 0x7f09004f
			public const int NormalFont_Orange_XLarge = 2131296335;
			
			// aapt resource value: 0x7f09004c
			public const int NormalFont_Orange_XSmall = 2131296332;
			
			// aapt resource value: 0x7f090048
			public const int NormalFont_Small = 2131296328;
			
			// aapt resource value: 0x7f090055
			public const int NormalFont_White = 2131296341;
			
			// aapt resource value: 0x7f090058
			public const int NormalFont_White_Large = 2131296344;
			
			// aapt resource value: 0x7f090057
			public const int NormalFont_White_Small = 2131296343;
			
			// aapt resource value: 0x7f090059
			public const int NormalFont_White_XLarge = 2131296345;
			
			// aapt resource value: 0x7f090056
			public const int NormalFont_White_XSmall = 2131296342;
			
			// aapt resource value: 0x7f09004a
			public const int NormalFont_XLarge = 2131296330;
			
			// aapt resource value: 0x7f090047
			public const int NormalFont_XSmall = 2131296327;
			
			// aapt resource value: 0x7f090042
			public const int PopupMenuItemSelectionStyle = 2131296322;
			
			// aapt resource value: 0x7f090041
			public const int PopupMenuItemStyle = 2131296321;
			
			// aapt resource value: 0x7f090040
			public const int PopupMenuStyle = 2131296320;
			
			// aapt resource value: 0x7f090082
			public const int ProgressBar = 2131296386;
			
			// aapt resource value: 0x7f09007f
			public const int RadioButton = 2131296383;
			
			// aapt resource value: 0x7f090081
			public const int RoundButton = 2131296385;
			
			// aapt resource value: 0x7f090077
			public const int SwitchButtonTextStyle = 2131296375;
			
			// aapt resource value: 0x7f090007
			public const int TextAppearance_TabPageIndicator = 2131296263;
			
			// aapt resource value: 0x7f090016
			public const int Theme = 2131296278;
			
			// aapt resource value: 0x7f090018
			public const int Theme_Splash = 2131296280;
			
			// aapt resource value: 0x7f090017
			public const int Theme_XPAD = 2131296279;
			
			// aapt resource value: 0x7f09001b
			public const int Theme_XPAD_Dialog = 2131296283;
			
			// aapt resource value: 0x7f09001d
			public const int Theme_XPAD_DialogMenu = 2131296285;
			
			// aapt resource value: 0x7f09001c
			public const int Theme_XPAD_DialogSmallText = 2131296284;
			
			// aapt resource value: 0x7f09001a
			public const int Theme_XPAD_KeyboardDialog = 2131296282;
			
			// aapt resource value: 0x7f090025
			public const int Theme_XPAD_TabPage_Custom = 2131296293;
			
			// aapt resource value: 0x7f090027
			public const int Theme_XPAD_TabPage_Custom_Bottom = 2131296295;
			
			// aapt resource value: 0x7f090026
			public const int Theme_XPAD_TabPage_Custom_Top = 2131296294;
			
			// aapt resource value: 0x7f090019
			public const int Theme_XPAD_Transparent = 2131296281;
			
			// aapt resource value: 0x7f09003a
			public const int TitleBar = 2131296314;
			
			// aapt resource value: 0x7f09003b
			public const int TitleBar_Title = 2131296315;
			
			// aapt resource value: 0x7f090001
			public const int Widget = 2131296257;
			
			// aapt resource value: 0x7f090023
			public const int Widget_AutoCompleteTextViewLight = 2131296291;
			
			// aapt resource value: 0x7f090003
			public const int Widget_CirclePageIndicator = 2131296259;
			
			// aapt resource value: 0x7f090024
			public const int Widget_DropDownItemLight = 2131296292;
			
			// aapt resource value: 0x7f090008
			public const int Widget_QuickAction = 2131296264;
			
			// aapt resource value: 0x7f090009
			public const int Widget_QuickAction_Bar = 2131296265;
			
			// aapt resource value: 0x7f090043
			public const int Widget_QuickAction_Bar_Item = 2131296323;
			
			// aapt resource value: 0x7f09000a
			public const int Widget_QuickAction_Item = 2131296266;
			
			// aapt resource value: 0x7f090004
			public const int Widget_SquarePageIndicator = 2131296260;
			
			// aapt resource value: 0x7f090005
			public const int Widget_TabPageIndicator = 2131296261;
			
			// aapt resource value: 0x7f090006
			public const int Widget_TabPageIndicator_Text = 2131296262;
			
			// aapt resource value: 0x7f090002
			public const int Widget_TitlePageIndicator = 2131296258;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Styleable {
			
			public static int[] CirclePageIndicator;
			
			public static int[] EditTextButton;
			
			public static int[] IconButton;
			
			public static int[] MapAttrs;
			
			public static int[] Menu;
			
			public static int[] PanelInput;
			
			public static int[] RotateLayout;
			
			public static int[] Separator;
			
			public static int[] SkyPlot;
			
			public static int[] SquarePageIndicator;
			
			public static int[] StakeoutArrow;
			
			public static int[] StakeoutPanel;
			
			public static int[] SwitchButton;
			
			public static int[] SwitchButtonText;
			
			public static int[] TitlePageIndicator;
			
			public static int[] ViewPagerIndicator;
			
			// aapt resource value: 0
			public const int CirclePageIndicator_centered = 0;
			
			// aapt resource value: 1
			public const int CirclePageIndicator_fillColor = 1;
			
			// aapt resource value: 3
			public const int CirclePageIndicator_orientation = 3;
			
			// aapt resource value: 2
			public const int CirclePageIndicator_pageColor = 2;
			
			// aapt resource value: 4
			public const int CirclePageIndicator_radius = 4;
			
			// aapt resource value: 5
			public const int CirclePageIndicator_snap = 5;
			
			// aapt resource value: 6
			public const int CirclePageIndicator_strokeColor = 6;
			
			// aapt resource value: 7
			public const int CirclePageIndicator_strokeWidth = 7;
			
			// aapt resource value: 0
			public const int EditTextButton_editstyle = 0;
			
			// aapt resource value: 0
			public const int IconButton_iconPadding = 0;
			
			// aapt resource value: 1
			public const int MapAttrs_cameraBearing = 1;
			
			// aapt resource value: 2
			public const int MapAttrs_cameraTargetLat = 2;
			
			// aapt resource value: 3
			public const int MapAttrs_cameraTargetLng = 3;
			
			// aapt resource value: 4
			public const int MapAttrs_cameraTilt = 4;
			
			// aapt resource value: 5
			public const int MapAttrs_cameraZoom = 5;
			
			// aapt resource value: 0
			public const int MapAttrs_mapType = 0;
			
			// aapt resource value: 6
			public const int MapAttrs_uiCompass = 6;
			
			// aapt resource value: 7
			public const int MapAttrs_uiRotateGestures = 7;
			
			// aapt resource value: 8
			public const int MapAttrs_uiScrollGestures = 8;
			
			// aapt resource value: 9
			public const int MapAttrs_uiTiltGestures = 9;
			
			// aapt resource value: 10
			public const int MapAttrs_uiZoomControls = 10;
			
			// aapt resource value: 11
			public const int MapAttrs_uiZoomGestures = 11;
			
			// aapt resource value: 12
			public const int MapAttrs_useViewLifecycle = 12;
			
			// aapt resource value: 13
			public const int MapAttrs_zOrderOnTop = 13;
			
			// aapt resource value: 1
			public const int Menu_icon = 1;
			
			// aapt resource value: 0
			public const int Menu_showicon = 0;
			
			// aapt resource value: 5
			public const int Menu_shownextbutton = 5;
			
			// aapt resource value: 4
			public const int Menu_showtext = 4;
			
			// aapt resource value: 2
			public const int Menu_text = 2;
			
			// aapt resource value: 3
			public const int Menu_textstyle = 3;
			
			// aapt resource value: 8
			public const int PanelInput_buttondirectionweight = 8;
			
			// aapt resource value: 7
			public const int PanelInput_buttondirectionwidth = 7;
			
			// aapt resource value: 2
			public const int PanelInput_caption = 2;
			
			// aapt resource value: 4
			public const int PanelInput_captioncentered = 4;
			
			// aapt resource value: 3
			public const int PanelInput_captionstyle = 3;
			
			// aapt resource value: 0
			public const int PanelInput_editstyle = 0;
			
			// aapt resource value: 6
			public const int PanelInput_editweight = 6;
			
			// aapt resource value: 5
			public const int PanelInput_editwidth = 5;
			
			// aapt resource value: 13
			public const int PanelInput_layouttype = 13;
			
			// aapt resource value: 9
			public const int PanelInput_separator = 9;
			
			// aapt resource value: 11
			public const int PanelInput_separatorcolor = 11;
			
			// aapt resource value: 14
			public const int PanelInput_separatormargintop = 14;
			
			// aapt resource value: 10
			public const int PanelInput_separatorsize = 10;
			
			// aapt resource value: 12
			public const int PanelInput_separatortype = 12;
			
			// aapt resource value: 1
			public const int PanelInput_showcaption = 1;
			
			// aapt resource value: 0
			public const int RotateLayout_angle = 0;
			
			// aapt resource value: 1
			public const int Separator_color = 1;
			
			// aapt resource value: 3
			public const int Separator_size = 3;
			
			// aapt resource value: 2
			public const int Separator_type = 2;
			
			// aapt resource value: 0
			public const int Separator_visible = 0;
			
			// aapt resource value: 1
			public const int SkyPlot_coordinateTextSize = 1;
			
			// aapt resource value: 0
			public const int SkyPlot_satelliteTextSize = 0;
			
			// aapt resource value: 0
			public const int SquarePageIndicator_centered = 0;
			
			// aapt resource value: 1
			public const int SquarePageIndicator_fillColor = 1;
			
			// aapt resource value: 3
			public const int SquarePageIndicator_orientation = 3;
			
			// aapt resource value: 2
			public const int SquarePageIndicator_pageColor = 2;
			
			// aapt resource value: 4
			public const int SquarePageIndicator_snap = 4;
			
			// aapt resource value: 7
			public const int SquarePageIndicator_squaresize = 7;
			
			// aapt resource value: 5
			public const int SquarePageIndicator_strokeColor = 5;
			
			// aapt resource value: 6
			public const int SquarePageIndicator_strokeWidth = 6;
			
			// aapt resource value: 0
			public const int StakeoutArrow_labelsize = 0;
			
			// aapt resource value: 0
			public const int StakeoutPanel_labelsize = 0;
			
			// aapt resource value: 0
			public const int SwitchButton_switchchecked = 0;
			
			// aapt resource value: 2
			public const int SwitchButton_switchimageOff = 2;
			
			// aapt resource value: 1
			public const int SwitchButton_switchimageOn = 1;
			
			// aapt resource value: 3
			public const int SwitchButton_switchimageOnDisabled = 3;
			
			// aapt resource value: 2
			public const int SwitchButtonText_checked = 2;
			
			// aapt resource value: 4
			public const int SwitchButtonText_colorOff = 4;
			
			// aapt resource value: 3
			public const int SwitchButtonText_colorOn = 3;
			
			// aapt resource value: 5
			public const int SwitchButtonText_switchbuttonstyle = 5;
			
			// aapt resource value: 1
			public const int SwitchButtonText_textOff = 1;
			
			// aapt resource value: 0
			public const int SwitchButtonText_textOn = 0;
			
			// aapt resource value: 0
			public const int TitlePageIndicator_clipPadding = 0;
			
			// aapt resource value: 1
			public const int TitlePageIndicator_footerColor = 1;
			
			// aapt resource value: 4
			public const int TitlePageIndicator_footerIndicatorHeight = 4;
			
			// aapt resource value: 3
			public const int TitlePageIndicator_footerIndicatorStyle = 3;
			
			// aapt resource value: 5
			public const int TitlePageIndicator_footerIndicatorUnderlinePadding = 5;
			
			// aapt resource value: 2
			public const int TitlePageIndicator_footerLineHeight = 2;
			
			// aapt resource value: 6
			public const int TitlePageIndicator_footerPadding = 6;
			
			// aapt resource value: 8
			public const int TitlePageIndicator_selectedBold = 8;
			
			// aapt resource value: 7
			public const int TitlePageIndicator_selectedColor = 7;
			
			// aapt resource value: 9
			public const int TitlePageIndicator_textColor = 9;
			
			// aapt resource value: 10
			public const int TitlePageIndicator_textSize = 10;
			
			// aapt resource value: 11
			public const int TitlePageIndicator_titlePadding = 11;
			
			// aapt resource value: 12
			public const int TitlePageIndicator_topPadding = 12;
			
			// aapt resource value: 0
			public const int ViewPagerIndicator_vpiCirclePageIndicatorStyle = 0;

			// aapt resource value: 4
			public const int ViewPagerIndicator_vpiSquarePageIndicatorStyle = 4;
			
			// aapt resource value: 2
			public const int ViewPagerIndicator_vpiTabPageIndicatorStyle = 2;
			
			// aapt resource value: 3
			public const int ViewPagerIndicator_vpiTabTextStyle = 3;
			
			// aapt resource value: 1
			public const int ViewPagerIndicator_vpiTitlePageIndicatorStyle = 1;
			
			static Styleable() {
				CirclePageIndicator = new int[global::Surveying.ResourceIds.GetInt(94636)];
				global::Surveying.ResourceIds.InitializeArray(CirclePageIndicator, 94640);
				
				EditTextButton = new int[global::Surveying.ResourceIds.GetInt(94673)];
				EditTextButton[global::Surveying.ResourceIds.GetInt(94677)] = global::Surveying.ResourceIds.GetInt(94681);
				
				IconButton = new int[global::Surveying.ResourceIds.GetInt(94685)];
				IconButton[global::Surveying.ResourceIds.GetInt(94689)] = global::Surveying.ResourceIds.GetInt(94693);
				
				MapAttrs = new int[global::Surveying.ResourceIds.GetInt(94697)];
				global::Surveying.ResourceIds.InitializeArray(MapAttrs, 94701);
				
				Menu = new int[global::Surveying.ResourceIds.GetInt(94758)];
				global::Surveying.ResourceIds.InitializeArray(Menu, 94762);
				
				PanelInput = new int[global::Surveying.ResourceIds.GetInt(94787)];
				global::Surveying.ResourceIds.InitializeArray(PanelInput, 94791);
				
				RotateLayout = new int[global::Surveying.ResourceIds.GetInt(94852)];
				RotateLayout[global::Surveying.ResourceIds.GetInt(94856)] = global::Surveying.ResourceIds.GetInt(94860);
				
				Separator = new int[global::Surveying.ResourceIds.GetInt(94864)];
				global::Surveying.ResourceIds.InitializeArray(Separator, 94868);
				
				SkyPlot = new int[global::Surveying.ResourceIds.GetInt(94885)];
				SkyPlot[global::Surveying.ResourceIds.GetInt(94889)] = global::Surveying.ResourceIds.GetInt(94893);
				SkyPlot[global::Surveying.ResourceIds.GetInt(94897)] = global::Surveying.ResourceIds.GetInt(94901);
				
				SquarePageIndicator = new int[global::Surveying.ResourceIds.GetInt(94905)];
				global::Surveying.ResourceIds.InitializeArray(SquarePageIndicator, 94909);
				
				StakeoutArrow = new int[global::Surveying.ResourceIds.GetInt(94942)];
				StakeoutArrow[global::Surveying.ResourceIds.GetInt(94946)] = global::Surveying.ResourceIds.GetInt(94950);
				
				StakeoutPanel = new int[global::Surveying.ResourceIds.GetInt(94954)];
				StakeoutPanel[global::Surveying.ResourceIds.GetInt(94958)] = global::Surveying.ResourceIds.GetInt(94962);
				
				SwitchButton = new int[global::Surveying.ResourceIds.GetInt(94966)];
				global::Surveying.ResourceIds.InitializeArray(SwitchButton, 94970);
				
				SwitchButtonText = new int[global::Surveying.ResourceIds.GetInt(94987)];
				global::Surveying.ResourceIds.InitializeArray(SwitchButtonText, 94991);
				
				TitlePageIndicator = new int[global::Surveying.ResourceIds.GetInt(95016)];
				global::Surveying.ResourceIds.InitializeArray(TitlePageIndicator, 95020);
				
				ViewPagerIndicator = new int[global::Surveying.ResourceIds.GetInt(95073)];
				global::Surveying.ResourceIds.InitializeArray(ViewPagerIndicator, 95077);
				
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
