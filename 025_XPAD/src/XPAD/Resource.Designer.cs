#pragma warning disable 1591

namespace XPAD {
	
	
	/// <summary>
	///  Aapplication data resources
	/// </summary>
	public partial class Resource {
		
		public partial class Animation {
			
			// aapt resource value: 0x7f040000
			public const int disappear = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int grow_from_bottom = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int grow_from_bottomleft_to_topright = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int grow_from_bottomright_to_topleft = 2130968579;
			
			// aapt resource value: 0x7f040004
			public const int grow_from_top = 2130968580;
			
			// aapt resource value: 0x7f040005
			public const int grow_from_topleft_to_bottomright = 2130968581;
			
			// aapt resource value: 0x7f040006
			public const int grow_from_topright_to_bottomleft = 2130968582;
			
			// aapt resource value: 0x7f040007
			public const int pump_bottom = 2130968583;
			
			// aapt resource value: 0x7f040008
			public const int pump_top = 2130968584;
			
			// aapt resource value: 0x7f040009
			public const int rail = 2130968585;
			
			// aapt resource value: 0x7f04000a
			public const int shrink_from_bottom = 2130968586;
			
			// aapt resource value: 0x7f04000b
			public const int shrink_from_bottomleft_to_topright = 2130968587;
			
			// aapt resource value: 0x7f04000c
			public const int shrink_from_bottomright_to_topleft = 2130968588;
			
			// aapt resource value: 0x7f04000d
			public const int shrink_from_top = 2130968589;
			
			// aapt resource value: 0x7f04000e
			public const int shrink_from_topleft_to_bottomright = 2130968590;
			
			// aapt resource value: 0x7f04000f
			public const int shrink_from_topright_to_bottomleft = 2130968591;
			
			// aapt resource value: 0x7f040010
			public const int slide_in_right = 2130968592;
			
			// aapt resource value: 0x7f040011
			public const int slide_out_left = 2130968593;
			
			// aapt resource value: 0x7f040012
			public const int splash_appear = 2130968594;
			
			// aapt resource value: 0x7f040013
			public const int splash_disappear = 2130968595;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public partial class Attribute {
			
			// aapt resource value: 0x7f010072
			public const int BoldFontBlueStyle = 2130772082;
			
			// aapt resource value: 0x7f010070
			public const int BoldFontStyle = 2130772080;
			
			// aapt resource value: 0x7f010071
			public const int BoldFontWhiteStyle = 2130772081;
			
			// aapt resource value: 0x7f01006d
			public const int MenuItemTextstyle = 2130772077;
			
			// aapt resource value: 0x7f01006c
			public const int MenuItemstyle = 2130772076;
			
			// aapt resource value: 0x7f01006e
			public const int NormalFontStyle = 2130772078;
			
			// aapt resource value: 0x7f01006f
			public const int NormalFontWhiteStyle = 2130772079;
			
			// aapt resource value: 0x7f010013
			public const int OptionItemTextstyle = 2130771987;
			
			// aapt resource value: 0x7f010012
			public const int OptionItemstyle = 2130771986;
			
			// aapt resource value: 0x7f01001a
			public const int PopupMenuItemSelectionStyle = 2130771994;
			
			// aapt resource value: 0x7f010019
			public const int PopupMenuItemStyle = 2130771993;
			
			// aapt resource value: 0x7f010018
			public const int PopupMenuStyle = 2130771992;
			
			// aapt resource value: 0x7f01001c
			public const int QuickActionBarItemStyle = 2130771996;
			
			// aapt resource value: 0x7f01001b
			public const int QuickActionBarStyle = 2130771995;
			
			// aapt resource value: 0x7f01001f
			public const int actionbar_ButtonStyle = 2130771999;
			
			// aapt resource value: 0x7f010021
			public const int actionbar_LogoStyle = 2130772001;
			
			// aapt resource value: 0x7f01001e
			public const int actionbar_SeparatorStyle = 2130771998;
			
			// aapt resource value: 0x7f01001d
			public const int actionbar_Style = 2130771997;
			
			// aapt resource value: 0x7f010020
			public const int actionbar_TextStyle = 2130772000;
			
			// aapt resource value: 0x7f01002b
			public const int actionbargray_Style = 2130772011;
			
			// aapt resource value: 0x7f010075
			public const int angle = 2130772085;
			
			// aapt resource value: 0x7f010023
			public const int appbar_ButtonStyle = 2130772003;
			
			// aapt resource value: 0x7f010022
			public const int appbar_Style = 2130772002;
			
			// aapt resource value: 0x7f010025
			public const int appbar_TextStyle = 2130772005;
			
			// aapt resource value: 0x7f010024
			public const int appbar_TitleStyle = 2130772004;
			
			// aapt resource value: 0x7f010017
			public const int bottombarCompatButtonStyle = 2130771991;
			
			// aapt resource value: 0x7f010016
			public const int bottombarCompatSeparatorStyle = 2130771990;
			
			// aapt resource value: 0x7f01002a
			public const int bottombar_ButtonStyle = 2130772010;
			
			// aapt resource value: 0x7f010029
			public const int bottombar_SeparatorStyle = 2130772009;
			
			// aapt resource value: 0x7f010028
			public const int bottombar_Style = 2130772008;
			
			// aapt resource value: 0x7f01002c
			public const int buttonStyle = 2130772012;
			
			// aapt resource value: 0x7f010035
			public const int buttondirectionweight = 2130772021;
			
			// aapt resource value: 0x7f010034
			public const int buttondirectionwidth = 2130772020;
			
			// aapt resource value: 0x7f010001
			public const int cameraBearing = 2130771969;
			
			// aapt resource value: 0x7f010002
			public const int cameraTargetLat = 2130771970;
			
			// aapt resource value: 0x7f010003
			public const int cameraTargetLng = 2130771971;
			
			// aapt resource value: 0x7f010004
			public const int cameraTilt = 2130771972;
			
			// aapt resource value: 0x7f010005
			public const int cameraZoom = 2130771973;
			
			// aapt resource value: 0x7f01002f
			public const int caption = 2130772015;
			
			// aapt resource value: 0x7f010031
			public const int captioncentered = 2130772017;
			
			// aapt resource value: 0x7f010030
			public const int captionstyle = 2130772016;
			
			// aapt resource value: 0x7f010050
			public const int centered = 2130772048;
			
			// aapt resource value: 0x7f010047
			public const int @checked = 2130772039;
			
			// aapt resource value: 0x7f010058
			public const int clipPadding = 2130772056;
			
			// aapt resource value: 0x7f01003d
			public const int color = 2130772029;
			
			// aapt resource value: 0x7f010049
			public const int colorOff = 2130772041;
			
			// aapt resource value: 0x7f010048
			public const int colorOn = 2130772040;
			
			// aapt resource value: 0x7f01000f
			public const int coordinateTextSize = 2130771983;
			
			// aapt resource value: 0x7f01002d
			public const int editstyle = 2130772013;
			
			// aapt resource value: 0x7f010033
			public const int editweight = 2130772019;
			
			// aapt resource value: 0x7f010032
			public const int editwidth = 2130772018;
			
			// aapt resource value: 0x7f010051
			public const int fillColor = 2130772049;
			
			// aapt resource value: 0x7f010059
			public const int footerColor = 2130772057;
			
			// aapt resource value: 0x7f01005c
			public const int footerIndicatorHeight = 2130772060;
			
			// aapt resource value: 0x7f01005b
			public const int footerIndicatorStyle = 2130772059;
			
			// aapt resource value: 0x7f01005d
			public const int footerIndicatorUnderlinePadding = 2130772061;
			
			// aapt resource value: 0x7f01005a
			public const int footerLineHeight = 2130772058;
			
			// aapt resource value: 0x7f01005e
			public const int footerPadding = 2130772062;
			
			// aapt resource value: 0x7f010067
			public const int icon = 2130772071;
			
			// aapt resource value: 0x7f010074
			public const int iconPadding = 2130772084;
			
			// aapt resource value: 0x7f010073
			public const int labelsize = 2130772083;
			
			// aapt resource value: 0x7f01003a
			public const int layouttype = 2130772026;
			
			// aapt resource value: 0x7f010000
			public const int mapType = 2130771968;
			
			// aapt resource value: 0x7f010010
			public const int messageprompt_captionstyle = 2130771984;
			
			// aapt resource value: 0x7f010011
			public const int messagetitleyle = 2130771985;
			
			// aapt resource value: 0x7f010053
			public const int orientation = 2130772051;
			
			// aapt resource value: 0x7f010052
			public const int pageColor = 2130772050;
			
			// aapt resource value: 0x7f010054
			public const int radius = 2130772052;
			
			// aapt resource value: 0x7f01000e
			public const int satelliteTextSize = 2130771982;
			
			// aapt resource value: 0x7f010060
			public const int selectedBold = 2130772064;
			
			// aapt resource value: 0x7f01005f
			public const int selectedColor = 2130772063;
			
			// aapt resource value: 0x7f010036
			public const int separator = 2130772022;
			
			// aapt resource value: 0x7f010038
			public const int separatorcolor = 2130772024;
			
			// aapt resource value: 0x7f01003b
			public const int separatormargintop = 2130772027;
			
			// aapt resource value: 0x7f010037
			public const int separatorsize = 2130772023;
			
			// aapt resource value: 0x7f010039
			public const int separatortype = 2130772025;
			
			// aapt resource value: 0x7f01002e
			public const int showcaption = 2130772014;
			
			// aapt resource value: 0x7f010066
			public const int showicon = 2130772070;
			
			// aapt resource value: 0x7f01006b
			public const int shownextbutton = 2130772075;
			
			// aapt resource value: 0x7f01006a
			public const int showtext = 2130772074;
			
			// aapt resource value: 0x7f01003f
			public const int size = 2130772031;
			
			// aapt resource value: 0x7f010055
			public const int snap = 2130772053;
			
			// aapt resource value: 0x7f010065
			public const int squaresize = 2130772069;
			
			// aapt resource value: 0x7f010056
			public const int strokeColor = 2130772054;
			
			// aapt resource value: 0x7f010057
			public const int strokeWidth = 2130772055;
			
			// aapt resource value: 0x7f010040
			public const int switchbuttonText_Style = 2130772032;
			
			// aapt resource value: 0x7f01004a
			public const int switchbuttonstyle = 2130772042;
			
			// aapt resource value: 0x7f010041
			public const int switchchecked = 2130772033;
			
			// aapt resource value: 0x7f010043
			public const int switchimageOff = 2130772035;
			
			// aapt resource value: 0x7f010042
			public const int switchimageOn = 2130772034;
			
			// aapt resource value: 0x7f010044
			public const int switchimageOnDisabled = 2130772036;
			
			// aapt resource value: 0x7f010068
			public const int text = 2130772072;
			
			// aapt resource value: 0x7f010061
			public const int textColor = 2130772065;
			
			// aapt resource value: 0x7f010014
			public const int textHeaderMaxLines = 2130771988;
			
			// aapt resource value: 0x7f010046
			public const int textOff = 2130772038;
			
			// aapt resource value: 0x7f010045
			public const int textOn = 2130772037;
			
			// aapt resource value: 0x7f010062
			public const int textSize = 2130772066;
			
			// aapt resource value: 0x7f010069
			public const int textstyle = 2130772073;
			
			// aapt resource value: 0x7f010063
			public const int titlePadding = 2130772067;
			
			// aapt resource value: 0x7f010026
			public const int titlebar_Style = 2130772006;
			
			// aapt resource value: 0x7f010027
			public const int titlebar_TitleStyle = 2130772007;
			
			// aapt resource value: 0x7f010064
			public const int topPadding = 2130772068;
			
			// aapt resource value: 0x7f010015
			public const int trackAbstractMaxLines = 2130771989;
			
			// aapt resource value: 0x7f01003e
			public const int type = 2130772030;
			
			// aapt resource value: 0x7f010006
			public const int uiCompass = 2130771974;
			
			// aapt resource value: 0x7f010007
			public const int uiRotateGestures = 2130771975;
			
			// aapt resource value: 0x7f010008
			public const int uiScrollGestures = 2130771976;
			
			// aapt resource value: 0x7f010009
			public const int uiTiltGestures = 2130771977;
			
			// aapt resource value: 0x7f01000a
			public const int uiZoomControls = 2130771978;
			
			// aapt resource value: 0x7f01000b
			public const int uiZoomGestures = 2130771979;
			
			// aapt resource value: 0x7f01000c
			public const int useViewLifecycle = 2130771980;
			
			// aapt resource value: 0x7f01003c
			public const int visible = 2130772028;
			
			// aapt resource value: 0x7f01004b
			public const int vpiCirclePageIndicatorStyle = 2130772043;
			
			// aapt resource value: 0x7f01004f
			public const int vpiSquarePageIndicatorStyle = 2130772047;
			
			// aapt resource value: 0x7f01004d
			public const int vpiTabPageIndicatorStyle = 2130772045;
			
			// aapt resource value: 0x7f01004e
			public const int vpiTabTextStyle = 2130772046;
			
			// aapt resource value: 0x7f01004c
			public const int vpiTitlePageIndicatorStyle = 2130772044;
			
			// aapt resource value: 0x7f01000d
			public const int zOrderOnTop = 2130771981;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Boolean {
			
			// aapt resource value: 0x7f0a0000
			public const int default_circle_indicator_centered = 2131361792;
			
			// aapt resource value: 0x7f0a0001
			public const int default_circle_indicator_snap = 2131361793;
			
			// aapt resource value: 0x7f0a0003
			public const int default_square_indicator_centered = 2131361795;
			
			// aapt resource value: 0x7f0a0004
			public const int default_square_indicator_snap = 2131361796;
			
			// aapt resource value: 0x7f0a0002
			public const int default_title_indicator_selected_bold = 2131361794;
			
			static Boolean() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
		
		public partial class Color {
			
			// aapt resource value: 0x7f05000c
			public const int actionbar_text = 2131034124;
			
			// aapt resource value: 0x7f050017
			public const int back_color_darkgray = 2131034135;
			
			// aapt resource value: 0x7f050018
			public const int back_color_lightgray = 2131034136;
			
			// aapt resource value: 0x7f05000e
			public const int background_color = 2131034126;
			
			// aapt resource value: 0x7f05001a
			public const int background_translucent = 2131034138;
			
			// aapt resource value: 0x7f050009
			public const int common_action_bar_splitter = 2131034121;
			
			// aapt resource value: 0x7f050000
			public const int common_signin_btn_dark_text_default = 2131034112;
			
			// aapt resource value: 0x7f050002
			public const int common_signin_btn_dark_text_disabled = 2131034114;
			
			// aapt resource value: 0x7f050003
			public const int common_signin_btn_dark_text_focused = 2131034115;
			
			// aapt resource value: 0x7f050001
			public const int common_signin_btn_dark_text_pressed = 2131034113;
			
			// aapt resource value: 0x7f050008
			public const int common_signin_btn_default_background = 2131034120;
			
			// aapt resource value: 0x7f050004
			public const int common_signin_btn_light_text_default = 2131034116;
			
			// aapt resource value: 0x7f050006
			public const int common_signin_btn_light_text_disabled = 2131034118;
			
			// aapt resource value: 0x7f050007
			public const int common_signin_btn_light_text_focused = 2131034119;
			
			// aapt resource value: 0x7f050005
			public const int common_signin_btn_light_text_pressed = 2131034117;
			
			// aapt resource value: 0x7f050030
			public const int common_signin_btn_text_dark = 2131034160;
			
			// aapt resource value: 0x7f050031
			public const int common_signin_btn_text_light = 2131034161;
			
			// aapt resource value: 0x7f050026
			public const int default_circle_indicator_fill_color = 2131034150;
			
			// aapt resource value: 0x7f050027
			public const int default_circle_indicator_page_color = 2131034151;
			
			// aapt resource value: 0x7f050028
			public const int default_circle_indicator_stroke_color = 2131034152;
			
			// aapt resource value: 0x7f05002f
			public const int default_disable_edittext_color = 2131034159;
			
			// aapt resource value: 0x7f05002c
			public const int default_square_indicator_fill_color = 2131034156;
			
			// aapt resource value: 0x7f05002d
			public const int default_square_indicator_page_color = 2131034157;
			
			// aapt resource value: 0x7f05002e
			public const int default_square_indicator_stroke_color = 2131034158;
			
			// aapt resource value: 0x7f050029
			public const int default_title_indicator_footer_color = 2131034153;
			
			// aapt resource value: 0x7f05002a
			public const int default_title_indicator_selected_color = 2131034154;
			
			// aapt resource value: 0x7f05002b
			public const int default_title_indicator_text_color = 2131034155;
			
			// aapt resource value: 0x7f05001b
			public const int grouptitle_color_gray = 2131034139;
			
			// aapt resource value: 0x7f050016
			public const int line_color_gray = 2131034134;
			
			// aapt resource value: 0x7f050010
			public const int list_divider_color = 2131034128;
			
			// aapt resource value: 0x7f05000f
			public const int list_text_color = 2131034127;
			
			// aapt resource value: 0x7f050019
			public const int panelinput_divider_color = 2131034137;
			
			// aapt resource value: 0x7f05001c
			public const int square_indicator_fill_color = 2131034140;
			
			// aapt resource value: 0x7f05001d
			public const int square_indicator_stroke_color = 2131034141;
			
			// aapt resource value: 0x7f050011
			public const int text_color = 2131034129;
			
			// aapt resource value: 0x7f050013
			public const int text_color_blue = 2131034131;
			
			// aapt resource value: 0x7f050015
			public const int text_color_gray = 2131034133;
			
			// aapt resource value: 0x7f050012
			public const int text_color_orange = 2131034130;
			
			// aapt resource value: 0x7f050014
			public const int text_color_white = 2131034132;
			
			// aapt resource value: 0x7f05000d
			public const int titlebar_text = 2131034125;
			
			// aapt resource value: 0x7f05001e
			public const int vpi__background_holo_dark = 2131034142;
			
			// aapt resource value: 0x7f05001f
			public const int vpi__background_holo_light = 2131034143;
			
			// aapt resource value: 0x7f050022
			public const int vpi__bright_foreground_disabled_holo_dark = 2131034146;
			
			// aapt resource value: 0x7f050023
			public const int vpi__bright_foreground_disabled_holo_light = 2131034147;
			
			// aapt resource value: 0x7f050020
			public const int vpi__bright_foreground_holo_dark = 2131034144;
			
			// aapt resource value: 0x7f050021
			public const int vpi__bright_foreground_holo_light = 2131034145;
			
			// aapt resource value: 0x7f050024
			public const int vpi__bright_foreground_inverse_holo_dark = 2131034148;
			
			// aapt resource value: 0x7f050025
			public const int vpi__bright_foreground_inverse_holo_light = 2131034149;
			
			// aapt resource value: 0x7f050032
			public const int vpi__dark_theme = 2131034162;
			
			// aapt resource value: 0x7f050033
			public const int vpi__light_theme = 2131034163;
			
			// aapt resource value: 0x7f05000a
			public const int xpad_orange = 2131034122;
			
			// aapt resource value: 0x7f05000b
			public const int xpad_orange_selection = 2131034123;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public partial class Dimension {
			
			// aapt resource value: 0x7f080006
			public const int actionbar_ButtonWidth = 2131230726;
			
			// aapt resource value: 0x7f080005
			public const int actionbar_height = 2131230725;
			
			// aapt resource value: 0x7f08001c
			public const int appbar_ButtonNotifyWidth = 2131230748;
			
			// aapt resource value: 0x7f080007
			public const int appbar_height = 2131230727;
			
			// aapt resource value: 0x7f080009
			public const int bottombar_height = 2131230729;
			
			// aapt resource value: 0x7f080004
			public const int cad_text_height = 2131230724;
			
			// aapt resource value: 0x7f080026
			public const int chart_text_label_size = 2131230758;
			
			// aapt resource value: 0x7f08000a
			public const int default_circle_indicator_radius = 2131230730;
			
			// aapt resource value: 0x7f08000b
			public const int default_circle_indicator_stroke_width = 2131230731;
			
			// aapt resource value: 0x7f080016
			public const int default_separator_margintop = 2131230742;
			
			// aapt resource value: 0x7f08000c
			public const int default_square_indicator_size = 2131230732;
			
			// aapt resource value: 0x7f08000d
			public const int default_square_indicator_stroke_width = 2131230733;
			
			// aapt resource value: 0x7f08000e
			public const int default_title_indicator_clip_padding = 2131230734;
			
			// aapt resource value: 0x7f080010
			public const int default_title_indicator_footer_indicator_height = 2131230736;
			
			// aapt resource value: 0x7f080011
			public const int default_title_indicator_footer_indicator_underline_padding = 2131230737;
			
			// aapt resource value: 0x7f08000f
			public const int default_title_indicator_footer_line_height = 2131230735;
			
			// aapt resource value: 0x7f080012
			public const int default_title_indicator_footer_padding = 2131230738;
			
			// aapt resource value: 0x7f080013
			public const int default_title_indicator_text_size = 2131230739;
			
			// aapt resource value: 0x7f080014
			public const int default_title_indicator_title_padding = 2131230740;
			
			// aapt resource value: 0x7f080015
			public const int default_title_indicator_top_padding = 2131230741;
			
			// aapt resource value: 0x7f080021
			public const int edittext_height = 2131230753;
			
			// aapt resource value: 0x7f08001a
			public const int grid_dialogcolor_cellheight = 2131230746;
			
			// aapt resource value: 0x7f080025
			public const int grid_layercolor_cellheight = 2131230757;
			
			// aapt resource value: 0x7f080024
			public const int ico_profilecurrent_offsetLeft = 2131230756;
			
			// aapt resource value: 0x7f080023
			public const int ico_profilecurrent_offsetTop = 2131230755;
			
			// aapt resource value: 0x7f080018
			public const int menuItem_height = 2131230744;
			
			// aapt resource value: 0x7f080022
			public const int menuItem_height_large = 2131230754;
			
			// aapt resource value: 0x7f08001b
			public const int panelcolor_height = 2131230747;
			
			// aapt resource value: 0x7f080017
			public const int qa_arrow_offset = 2131230743;
			
			// aapt resource value: 0x7f080020
			public const int square_indicator_size = 2131230752;
			
			// aapt resource value: 0x7f080003
			public const int text_size_large = 2131230723;
			
			// aapt resource value: 0x7f080002
			public const int text_size_medium = 2131230722;
			
			// aapt resource value: 0x7f080001
			public const int text_size_small = 2131230721;
			
			// aapt resource value: 0x7f08001e
			public const int text_size_xlarge = 2131230750;
			
			// aapt resource value: 0x7f08001d
			public const int text_size_xsmall = 2131230749;
			
			// aapt resource value: 0x7f080000
			public const int title_height = 2131230720;
			
			// aapt resource value: 0x7f080008
			public const int titlebar_height = 2131230728;
			
			// aapt resource value: 0x7f08001f
			public const int tpsbar_height = 2131230751;
			
			// aapt resource value: 0x7f080019
			public const int weather_col_time = 2131230745;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
	}
}
#pragma warning restore 1591
