#pragma warning disable 1591

namespace TorveNo {
	
	
	/// <summary>Tutte le risorse di applicazione riferite in modo esplicito</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public class Animation {
			
			// aapt resource value: 0x7f040000
			public static int disappear = 2130968576;
			
			// aapt resource value: 0x7f040001
			public static int grow_from_bottom = 2130968577;
			
			// aapt resource value: 0x7f040002
			public static int grow_from_bottomleft_to_topright = 2130968578;
			
			// aapt resource value: 0x7f040003
			public static int grow_from_bottomright_to_topleft = 2130968579;
			
			// aapt resource value: 0x7f040004
			public static int grow_from_top = 2130968580;
			
			// aapt resource value: 0x7f040005
			public static int grow_from_topleft_to_bottomright = 2130968581;
			
			// aapt resource value: 0x7f040006
			public static int grow_from_topright_to_bottomleft = 2130968582;
			
			// aapt resource value: 0x7f040007
			public static int pump_bottom = 2130968583;
			
			// aapt resource value: 0x7f040008
			public static int pump_top = 2130968584;
			
			// aapt resource value: 0x7f040009
			public static int rail = 2130968585;
			
			// aapt resource value: 0x7f04000a
			public static int shrink_from_bottom = 2130968586;
			
			// aapt resource value: 0x7f04000b
			public static int shrink_from_bottomleft_to_topright = 2130968587;
			
			// aapt resource value: 0x7f04000c
			public static int shrink_from_bottomright_to_topleft = 2130968588;
			
			// aapt resource value: 0x7f04000d
			public static int shrink_from_top = 2130968589;
			
			// aapt resource value: 0x7f04000e
			public static int shrink_from_topleft_to_bottomright = 2130968590;
			
			// aapt resource value: 0x7f04000f
			public static int shrink_from_topright_to_bottomleft = 2130968591;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public class Attribute {
			
			// aapt resource value: 0x7f010070
			public static int BoldFontBlueStyle = 2130772080;
			
			// aapt resource value: 0x7f01006e
			public static int BoldFontStyle = 2130772078;
			
			// aapt resource value: 0x7f01006f
			public static int BoldFontWhiteStyle = 2130772079;
			
			// aapt resource value: 0x7f01006b
			public static int MenuItemTextstyle = 2130772075;
			
			// aapt resource value: 0x7f01006a
			public static int MenuItemstyle = 2130772074;
			
			// aapt resource value: 0x7f01006c
			public static int NormalFontStyle = 2130772076;
			
			// aapt resource value: 0x7f01006d
			public static int NormalFontWhiteStyle = 2130772077;
			
			// aapt resource value: 0x7f010011
			public static int OptionItemTextstyle = 2130771985;
			
			// aapt resource value: 0x7f010010
			public static int OptionItemstyle = 2130771984;
			
			// aapt resource value: 0x7f010018
			public static int PopupMenuItemSelectionStyle = 2130771992;
			
			// aapt resource value: 0x7f010017
			public static int PopupMenuItemStyle = 2130771991;
			
			// aapt resource value: 0x7f010016
			public static int PopupMenuStyle = 2130771990;
			
			// aapt resource value: 0x7f01001a
			public static int QuickActionBarItemStyle = 2130771994;
			
			// aapt resource value: 0x7f010019
			public static int QuickActionBarStyle = 2130771993;
			
			// aapt resource value: 0x7f01001d
			public static int actionbar_ButtonStyle = 2130771997;
			
			// aapt resource value: 0x7f01001f
			public static int actionbar_LogoStyle = 2130771999;
			
			// aapt resource value: 0x7f01001c
			public static int actionbar_SeparatorStyle = 2130771996;
			
			// aapt resource value: 0x7f01001b
			public static int actionbar_Style = 2130771995;
			
			// aapt resource value: 0x7f01001e
			public static int actionbar_TextStyle = 2130771998;
			
			// aapt resource value: 0x7f010029
			public static int actionbargray_Style = 2130772009;
			
			// aapt resource value: 0x7f010073
			public static int angle = 2130772083;
			
			// aapt resource value: 0x7f010021
			public static int appbar_ButtonStyle = 2130772001;
			
			// aapt resource value: 0x7f010020
			public static int appbar_Style = 2130772000;
			
			// aapt resource value: 0x7f010023
			public static int appbar_TextStyle = 2130772003;
			
			// aapt resource value: 0x7f010022
			public static int appbar_TitleStyle = 2130772002;
			
			// aapt resource value: 0x7f010015
			public static int bottombarCompatButtonStyle = 2130771989;
			
			// aapt resource value: 0x7f010014
			public static int bottombarCompatSeparatorStyle = 2130771988;
			
			// aapt resource value: 0x7f010028
			public static int bottombar_ButtonStyle = 2130772008;
			
			// aapt resource value: 0x7f010027
			public static int bottombar_SeparatorStyle = 2130772007;
			
			// aapt resource value: 0x7f010026
			public static int bottombar_Style = 2130772006;
			
			// aapt resource value: 0x7f01002a
			public static int buttonStyle = 2130772010;
			
			// aapt resource value: 0x7f010033
			public static int buttondirectionweight = 2130772019;
			
			// aapt resource value: 0x7f010032
			public static int buttondirectionwidth = 2130772018;
			
			// aapt resource value: 0x7f010001
			public static int cameraBearing = 2130771969;
			
			// aapt resource value: 0x7f010002
			public static int cameraTargetLat = 2130771970;
			
			// aapt resource value: 0x7f010003
			public static int cameraTargetLng = 2130771971;
			
			// aapt resource value: 0x7f010004
			public static int cameraTilt = 2130771972;
			
			// aapt resource value: 0x7f010005
			public static int cameraZoom = 2130771973;
			
			// aapt resource value: 0x7f01002d
			public static int caption = 2130772013;
			
			// aapt resource value: 0x7f01002f
			public static int captioncentered = 2130772015;
			
			// aapt resource value: 0x7f01002e
			public static int captionstyle = 2130772014;
			
			// aapt resource value: 0x7f01004e
			public static int centered = 2130772046;
			
			// aapt resource value: 0x7f010045
			public static int @checked = 2130772037;
			
			// aapt resource value: 0x7f010056
			public static int clipPadding = 2130772054;
			
			// aapt resource value: 0x7f01003b
			public static int color = 2130772027;
			
			// aapt resource value: 0x7f010047
			public static int colorOff = 2130772039;
			
			// aapt resource value: 0x7f010046
			public static int colorOn = 2130772038;
			
			// aapt resource value: 0x7f01002b
			public static int editstyle = 2130772011;
			
			// aapt resource value: 0x7f010031
			public static int editweight = 2130772017;
			
			// aapt resource value: 0x7f010030
			public static int editwidth = 2130772016;
			
			// aapt resource value: 0x7f01004f
			public static int fillColor = 2130772047;
			
			// aapt resource value: 0x7f010057
			public static int footerColor = 2130772055;
			
			// aapt resource value: 0x7f01005a
			public static int footerIndicatorHeight = 2130772058;
			
			// aapt resource value: 0x7f010059
			public static int footerIndicatorStyle = 2130772057;
			
			// aapt resource value: 0x7f01005b
			public static int footerIndicatorUnderlinePadding = 2130772059;
			
			// aapt resource value: 0x7f010058
			public static int footerLineHeight = 2130772056;
			
			// aapt resource value: 0x7f01005c
			public static int footerPadding = 2130772060;
			
			// aapt resource value: 0x7f010065
			public static int icon = 2130772069;
			
			// aapt resource value: 0x7f010072
			public static int iconPadding = 2130772082;
			
			// aapt resource value: 0x7f010071
			public static int labelsize = 2130772081;
			
			// aapt resource value: 0x7f010038
			public static int layouttype = 2130772024;
			
			// aapt resource value: 0x7f010000
			public static int mapType = 2130771968;
			
			// aapt resource value: 0x7f01000e
			public static int messageprompt_captionstyle = 2130771982;
			
			// aapt resource value: 0x7f01000f
			public static int messagetitleyle = 2130771983;
			
			// aapt resource value: 0x7f010051
			public static int orientation = 2130772049;
			
			// aapt resource value: 0x7f010050
			public static int pageColor = 2130772048;
			
			// aapt resource value: 0x7f010052
			public static int radius = 2130772050;
			
			// aapt resource value: 0x7f01005e
			public static int selectedBold = 2130772062;
			
			// aapt resource value: 0x7f01005d
			public static int selectedColor = 2130772061;
			
			// aapt resource value: 0x7f010034
			public static int separator = 2130772020;
			
			// aapt resource value: 0x7f010036
			public static int separatorcolor = 2130772022;
			
			// aapt resource value: 0x7f010039
			public static int separatormargintop = 2130772025;
			
			// aapt resource value: 0x7f010035
			public static int separatorsize = 2130772021;
			
			// aapt resource value: 0x7f010037
			public static int separatortype = 2130772023;
			
			// aapt resource value: 0x7f01002c
			public static int showcaption = 2130772012;
			
			// aapt resource value: 0x7f010064
			public static int showicon = 2130772068;
			
			// aapt resource value: 0x7f010069
			public static int shownextbutton = 2130772073;
			
			// aapt resource value: 0x7f010068
			public static int showtext = 2130772072;
			
			// aapt resource value: 0x7f01003d
			public static int size = 2130772029;
			
			// aapt resource value: 0x7f010053
			public static int snap = 2130772051;
			
			// aapt resource value: 0x7f010063
			public static int squaresize = 2130772067;
			
			// aapt resource value: 0x7f010054
			public static int strokeColor = 2130772052;
			
			// aapt resource value: 0x7f010055
			public static int strokeWidth = 2130772053;
			
			// aapt resource value: 0x7f01003e
			public static int switchbuttonText_Style = 2130772030;
			
			// aapt resource value: 0x7f010048
			public static int switchbuttonstyle = 2130772040;
			
			// aapt resource value: 0x7f01003f
			public static int switchchecked = 2130772031;
			
			// aapt resource value: 0x7f010041
			public static int switchimageOff = 2130772033;
			
			// aapt resource value: 0x7f010040
			public static int switchimageOn = 2130772032;
			
			// aapt resource value: 0x7f010042
			public static int switchimageOnDisabled = 2130772034;
			
			// aapt resource value: 0x7f010066
			public static int text = 2130772070;
			
			// aapt resource value: 0x7f01005f
			public static int textColor = 2130772063;
			
			// aapt resource value: 0x7f010012
			public static int textHeaderMaxLines = 2130771986;
			
			// aapt resource value: 0x7f010044
			public static int textOff = 2130772036;
			
			// aapt resource value: 0x7f010043
			public static int textOn = 2130772035;
			
			// aapt resource value: 0x7f010060
			public static int textSize = 2130772064;
			
			// aapt resource value: 0x7f010067
			public static int textstyle = 2130772071;
			
			// aapt resource value: 0x7f010061
			public static int titlePadding = 2130772065;
			
			// aapt resource value: 0x7f010024
			public static int titlebar_Style = 2130772004;
			
			// aapt resource value: 0x7f010025
			public static int titlebar_TitleStyle = 2130772005;
			
			// aapt resource value: 0x7f010062
			public static int topPadding = 2130772066;
			
			// aapt resource value: 0x7f010013
			public static int trackAbstractMaxLines = 2130771987;
			
			// aapt resource value: 0x7f01003c
			public static int type = 2130772028;
			
			// aapt resource value: 0x7f010006
			public static int uiCompass = 2130771974;
			
			// aapt resource value: 0x7f010007
			public static int uiRotateGestures = 2130771975;
			
			// aapt resource value: 0x7f010008
			public static int uiScrollGestures = 2130771976;
			
			// aapt resource value: 0x7f010009
			public static int uiTiltGestures = 2130771977;
			
			// aapt resource value: 0x7f01000a
			public static int uiZoomControls = 2130771978;
			
			// aapt resource value: 0x7f01000b
			public static int uiZoomGestures = 2130771979;
			
			// aapt resource value: 0x7f01000c
			public static int useViewLifecycle = 2130771980;
			
			// aapt resource value: 0x7f01003a
			public static int visible = 2130772026;
			
			// aapt resource value: 0x7f010049
			public static int vpiCirclePageIndicatorStyle = 2130772041;
			
			// aapt resource value: 0x7f01004d
			public static int vpiSquarePageIndicatorStyle = 2130772045;
			
			// aapt resource value: 0x7f01004b
			public static int vpiTabPageIndicatorStyle = 2130772043;
			
			// aapt resource value: 0x7f01004c
			public static int vpiTabTextStyle = 2130772044;
			
			// aapt resource value: 0x7f01004a
			public static int vpiTitlePageIndicatorStyle = 2130772042;
			
			// aapt resource value: 0x7f01000d
			public static int zOrderOnTop = 2130771981;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Boolean {
			
			// aapt resource value: 0x7f0a0000
			public static int default_circle_indicator_centered = 2131361792;
			
			// aapt resource value: 0x7f0a0001
			public static int default_circle_indicator_snap = 2131361793;
			
			// aapt resource value: 0x7f0a0003
			public static int default_square_indicator_centered = 2131361795;
			
			// aapt resource value: 0x7f0a0004
			public static int default_square_indicator_snap = 2131361796;
			
			// aapt resource value: 0x7f0a0002
			public static int default_title_indicator_selected_bold = 2131361794;
			
			static Boolean() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
		
		public class Color {
			
			// aapt resource value: 0x7f050021
			public static int actionbar_text = 2131034145;
			
			// aapt resource value: 0x7f05001d
			public static int back_color_darkgray = 2131034141;
			
			// aapt resource value: 0x7f05001e
			public static int back_color_lightgray = 2131034142;
			
			// aapt resource value: 0x7f050023
			public static int background_color = 2131034147;
			
			// aapt resource value: 0x7f05002c
			public static int background_translucent = 2131034156;
			
			// aapt resource value: 0x7f050009
			public static int common_action_bar_splitter = 2131034121;
			
			// aapt resource value: 0x7f050000
			public static int common_signin_btn_dark_text_default = 2131034112;
			
			// aapt resource value: 0x7f050002
			public static int common_signin_btn_dark_text_disabled = 2131034114;
			
			// aapt resource value: 0x7f050003
			public static int common_signin_btn_dark_text_focused = 2131034115;
			
			// aapt resource value: 0x7f050001
			public static int common_signin_btn_dark_text_pressed = 2131034113;
			
			// aapt resource value: 0x7f050008
			public static int common_signin_btn_default_background = 2131034120;
			
			// aapt resource value: 0x7f050004
			public static int common_signin_btn_light_text_default = 2131034116;
			
			// aapt resource value: 0x7f050006
			public static int common_signin_btn_light_text_disabled = 2131034118;
			
			// aapt resource value: 0x7f050007
			public static int common_signin_btn_light_text_focused = 2131034119;
			
			// aapt resource value: 0x7f050005
			public static int common_signin_btn_light_text_pressed = 2131034117;
			
			// aapt resource value: 0x7f050030
			public static int common_signin_btn_text_dark = 2131034160;
			
			// aapt resource value: 0x7f050031
			public static int common_signin_btn_text_light = 2131034161;
			
			// aapt resource value: 0x7f050013
			public static int default_circle_indicator_fill_color = 2131034131;
			
			// aapt resource value: 0x7f050014
			public static int default_circle_indicator_page_color = 2131034132;
			
			// aapt resource value: 0x7f050015
			public static int default_circle_indicator_stroke_color = 2131034133;
			
			// aapt resource value: 0x7f05001c
			public static int default_disable_edittext_color = 2131034140;
			
			// aapt resource value: 0x7f050019
			public static int default_square_indicator_fill_color = 2131034137;
			
			// aapt resource value: 0x7f05001a
			public static int default_square_indicator_page_color = 2131034138;
			
			// aapt resource value: 0x7f05001b
			public static int default_square_indicator_stroke_color = 2131034139;
			
			// aapt resource value: 0x7f050016
			public static int default_title_indicator_footer_color = 2131034134;
			
			// aapt resource value: 0x7f050017
			public static int default_title_indicator_selected_color = 2131034135;
			
			// aapt resource value: 0x7f050018
			public static int default_title_indicator_text_color = 2131034136;
			
			// aapt resource value: 0x7f05002d
			public static int grouptitle_color_gray = 2131034157;
			
			// aapt resource value: 0x7f05002a
			public static int line_color_gray = 2131034154;
			
			// aapt resource value: 0x7f05000a
			public static int list_divider_color = 2131034122;
			
			// aapt resource value: 0x7f050024
			public static int list_text_color = 2131034148;
			
			// aapt resource value: 0x7f05002b
			public static int panelinput_divider_color = 2131034155;
			
			// aapt resource value: 0x7f05002e
			public static int square_indicator_fill_color = 2131034158;
			
			// aapt resource value: 0x7f05002f
			public static int square_indicator_stroke_color = 2131034159;
			
			// aapt resource value: 0x7f050025
			public static int text_color = 2131034149;
			
			// aapt resource value: 0x7f050027
			public static int text_color_blue = 2131034151;
			
			// aapt resource value: 0x7f050029
			public static int text_color_gray = 2131034153;
			
			// aapt resource value: 0x7f050026
			public static int text_color_orange = 2131034150;
			
			// aapt resource value: 0x7f050028
			public static int text_color_white = 2131034152;
			
			// aapt resource value: 0x7f050022
			public static int titlebar_text = 2131034146;
			
			// aapt resource value: 0x7f05000b
			public static int vpi__background_holo_dark = 2131034123;
			
			// aapt resource value: 0x7f05000c
			public static int vpi__background_holo_light = 2131034124;
			
			// aapt resource value: 0x7f05000f
			public static int vpi__bright_foreground_disabled_holo_dark = 2131034127;
			
			// aapt resource value: 0x7f050010
			public static int vpi__bright_foreground_disabled_holo_light = 2131034128;
			
			// aapt resource value: 0x7f05000d
			public static int vpi__bright_foreground_holo_dark = 2131034125;
			
			// aapt resource value: 0x7f05000e
			public static int vpi__bright_foreground_holo_light = 2131034126;
			
			// aapt resource value: 0x7f050011
			public static int vpi__bright_foreground_inverse_holo_dark = 2131034129;
			
			// aapt resource value: 0x7f050012
			public static int vpi__bright_foreground_inverse_holo_light = 2131034130;
			
			// aapt resource value: 0x7f050032
			public static int vpi__dark_theme = 2131034162;
			
			// aapt resource value: 0x7f050033
			public static int vpi__light_theme = 2131034163;
			
			// aapt resource value: 0x7f05001f
			public static int xpad_orange = 2131034143;
			
			// aapt resource value: 0x7f050020
			public static int xpad_orange_selection = 2131034144;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Dimension {
			
			// aapt resource value: 0x7f080006
			public static int actionbar_ButtonWidth = 2131230726;
			
			// aapt resource value: 0x7f080005
			public static int actionbar_height = 2131230725;
			
			// aapt resource value: 0x7f08001c
			public static int appbar_ButtonNotifyWidth = 2131230748;
			
			// aapt resource value: 0x7f080007
			public static int appbar_height = 2131230727;
			
			// aapt resource value: 0x7f080009
			public static int bottombar_height = 2131230729;
			
			// aapt resource value: 0x7f080004
			public static int cad_text_height = 2131230724;
			
			// aapt resource value: 0x7f08000a
			public static int default_circle_indicator_radius = 2131230730;
			
			// aapt resource value: 0x7f08000b
			public static int default_circle_indicator_stroke_width = 2131230731;
			
			// aapt resource value: 0x7f080016
			public static int default_separator_margintop = 2131230742;
			
			// aapt resource value: 0x7f08000c
			public static int default_square_indicator_size = 2131230732;
			
			// aapt resource value: 0x7f08000d
			public static int default_square_indicator_stroke_width = 2131230733;
			
			// aapt resource value: 0x7f08000e
			public static int default_title_indicator_clip_padding = 2131230734;
			
			// aapt resource value: 0x7f080010
			public static int default_title_indicator_footer_indicator_height = 2131230736;
			
			// aapt resource value: 0x7f080011
			public static int default_title_indicator_footer_indicator_underline_padding = 2131230737;
			
			// aapt resource value: 0x7f08000f
			public static int default_title_indicator_footer_line_height = 2131230735;
			
			// aapt resource value: 0x7f080012
			public static int default_title_indicator_footer_padding = 2131230738;
			
			// aapt resource value: 0x7f080013
			public static int default_title_indicator_text_size = 2131230739;
			
			// aapt resource value: 0x7f080014
			public static int default_title_indicator_title_padding = 2131230740;
			
			// aapt resource value: 0x7f080015
			public static int default_title_indicator_top_padding = 2131230741;
			
			// aapt resource value: 0x7f08001a
			public static int grid_dialogcolor_cellheight = 2131230746;
			
			// aapt resource value: 0x7f080018
			public static int menuItem_height = 2131230744;
			
			// aapt resource value: 0x7f08001b
			public static int panelcolor_height = 2131230747;
			
			// aapt resource value: 0x7f080017
			public static int qa_arrow_offset = 2131230743;
			
			// aapt resource value: 0x7f080003
			public static int text_size_large = 2131230723;
			
			// aapt resource value: 0x7f080002
			public static int text_size_medium = 2131230722;
			
			// aapt resource value: 0x7f080001
			public static int text_size_small = 2131230721;
			
			// aapt resource value: 0x7f080000
			public static int title_height = 2131230720;
			
			// aapt resource value: 0x7f080008
			public static int titlebar_height = 2131230728;
			
			// aapt resource value: 0x7f080019
			public static int weather_col_time = 2131230745;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f020000
			public static int actionbar_separator = 2130837504;
			
			// aapt resource value: 0x7f020001
			public static int arrow_down = 2130837505;
			
			// aapt resource value: 0x7f020002
			public static int arrow_up = 2130837506;
			
			// aapt resource value: 0x7f020003
			public static int bonuspack_bubble = 2130837507;
			
			// aapt resource value: 0x7f020004
			public static int btn_moreinfo = 2130837508;
			
			// aapt resource value: 0x7f020005
			public static int center = 2130837509;
			
			// aapt resource value: 0x7f020006
			public static int common_signin_btn_icon_dark = 2130837510;
			
			// aapt resource value: 0x7f020007
			public static int common_signin_btn_icon_disabled_dark = 2130837511;
			
			// aapt resource value: 0x7f020008
			public static int common_signin_btn_icon_disabled_focus_dark = 2130837512;
			
			// aapt resource value: 0x7f020009
			public static int common_signin_btn_icon_disabled_focus_light = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public static int common_signin_btn_icon_disabled_light = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public static int common_signin_btn_icon_focus_dark = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public static int common_signin_btn_icon_focus_light = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public static int common_signin_btn_icon_light = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public static int common_signin_btn_icon_normal_dark = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public static int common_signin_btn_icon_normal_light = 2130837519;
			
			// aapt resource value: 0x7f020010
			public static int common_signin_btn_icon_pressed_dark = 2130837520;
			
			// aapt resource value: 0x7f020011
			public static int common_signin_btn_icon_pressed_light = 2130837521;
			
			// aapt resource value: 0x7f020012
			public static int common_signin_btn_text_dark = 2130837522;
			
			// aapt resource value: 0x7f020013
			public static int common_signin_btn_text_disabled_dark = 2130837523;
			
			// aapt resource value: 0x7f020014
			public static int common_signin_btn_text_disabled_focus_dark = 2130837524;
			
			// aapt resource value: 0x7f020015
			public static int common_signin_btn_text_disabled_focus_light = 2130837525;
			
			// aapt resource value: 0x7f020016
			public static int common_signin_btn_text_disabled_light = 2130837526;
			
			// aapt resource value: 0x7f020017
			public static int common_signin_btn_text_focus_dark = 2130837527;
			
			// aapt resource value: 0x7f020018
			public static int common_signin_btn_text_focus_light = 2130837528;
			
			// aapt resource value: 0x7f020019
			public static int common_signin_btn_text_light = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public static int common_signin_btn_text_normal_dark = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public static int common_signin_btn_text_normal_light = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public static int common_signin_btn_text_pressed_dark = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public static int common_signin_btn_text_pressed_light = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public static int custom_tab_bottom_indicator_focused = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public static int custom_tab_bottom_indicator_selected = 2130837535;
			
			// aapt resource value: 0x7f020020
			public static int custom_tab_bottom_indicator_selected_focused = 2130837536;
			
			// aapt resource value: 0x7f020021
			public static int custom_tab_bottom_indicator_selected_pressed = 2130837537;
			
			// aapt resource value: 0x7f020022
			public static int custom_tab_bottom_indicator_unselected = 2130837538;
			
			// aapt resource value: 0x7f020023
			public static int custom_tab_bottom_indicator_unselected_focused = 2130837539;
			
			// aapt resource value: 0x7f020024
			public static int custom_tab_bottom_indicator_unselected_pressed = 2130837540;
			
			// aapt resource value: 0x7f020025
			public static int custom_tab_indicator_bottom = 2130837541;
			
			// aapt resource value: 0x7f020026
			public static int custom_tab_indicator_focused = 2130837542;
			
			// aapt resource value: 0x7f020027
			public static int custom_tab_indicator_selected = 2130837543;
			
			// aapt resource value: 0x7f020028
			public static int custom_tab_indicator_selected_focused = 2130837544;
			
			// aapt resource value: 0x7f020029
			public static int custom_tab_indicator_selected_pressed = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public static int custom_tab_indicator_top = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public static int custom_tab_indicator_unselected = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public static int custom_tab_indicator_unselected_focused = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public static int custom_tab_indicator_unselected_pressed = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public static int direction_arrow = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public static int group_detail_background = 2130837551;
			
			// aapt resource value: 0x7f020030
			public static int group_title_background = 2130837552;
			
			// aapt resource value: 0x7f020031
			public static int ic_add = 2130837553;
			
			// aapt resource value: 0x7f020032
			public static int ic_addpntname = 2130837554;
			
			// aapt resource value: 0x7f020033
			public static int ic_arrow_up = 2130837555;
			
			// aapt resource value: 0x7f020034
			public static int ic_back = 2130837556;
			
			// aapt resource value: 0x7f020035
			public static int ic_battDev0 = 2130837557;
			
			// aapt resource value: 0x7f020036
			public static int ic_battDev100 = 2130837558;
			
			// aapt resource value: 0x7f020037
			public static int ic_battDev25 = 2130837559;
			
			// aapt resource value: 0x7f020038
			public static int ic_battDev50 = 2130837560;
			
			// aapt resource value: 0x7f020039
			public static int ic_battDev75 = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public static int ic_blackcircle = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public static int ic_BTRssi0 = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public static int ic_BTRssi100 = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public static int ic_BTRssi25 = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public static int ic_BTRssi50 = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public static int ic_cad = 2130837567;
			
			// aapt resource value: 0x7f020040
			public static int ic_cadClose = 2130837568;
			
			// aapt resource value: 0x7f020041
			public static int ic_cadText = 2130837569;
			
			// aapt resource value: 0x7f020042
			public static int ic_calendar = 2130837570;
			
			// aapt resource value: 0x7f020043
			public static int ic_camera_w = 2130837571;
			
			// aapt resource value: 0x7f020044
			public static int ic_carousel = 2130837572;
			
			// aapt resource value: 0x7f020045
			public static int ic_combo = 2130837573;
			
			// aapt resource value: 0x7f020046
			public static int ic_compassdir = 2130837574;
			
			// aapt resource value: 0x7f020047
			public static int ic_confirm = 2130837575;
			
			// aapt resource value: 0x7f020048
			public static int ic_current = 2130837576;
			
			// aapt resource value: 0x7f020049
			public static int ic_current_empty = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public static int ic_currentpoint = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public static int ic_delete = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public static int ic_downdir = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public static int ic_downdir_b = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public static int ic_download = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public static int ic_edit = 2130837583;
			
			// aapt resource value: 0x7f020050
			public static int ic_edit_down = 2130837584;
			
			// aapt resource value: 0x7f020051
			public static int ic_edit_down_pressed = 2130837585;
			
			// aapt resource value: 0x7f020052
			public static int ic_edit_down_white = 2130837586;
			
			// aapt resource value: 0x7f020053
			public static int ic_edit_up = 2130837587;
			
			// aapt resource value: 0x7f020054
			public static int ic_edit_up_action = 2130837588;
			
			// aapt resource value: 0x7f020055
			public static int ic_edit_up_pressed = 2130837589;
			
			// aapt resource value: 0x7f020056
			public static int ic_edit_up_white = 2130837590;
			
			// aapt resource value: 0x7f020057
			public static int ic_editbutton = 2130837591;
			
			// aapt resource value: 0x7f020058
			public static int ic_editbutton_large = 2130837592;
			
			// aapt resource value: 0x7f020059
			public static int ic_home = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public static int ic_inplace = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public static int ic_key_backspace = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public static int ic_key_space = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public static int ic_keyalpha = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public static int ic_keynum = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public static int ic_labelbg9p = 2130837599;
			
			// aapt resource value: 0x7f020060
			public static int ic_labelselbg9p = 2130837600;
			
			// aapt resource value: 0x7f020061
			public static int ic_leftdir = 2130837601;
			
			// aapt resource value: 0x7f020062
			public static int ic_leftdir_b = 2130837602;
			
			// aapt resource value: 0x7f020063
			public static int ic_list = 2130837603;
			
			// aapt resource value: 0x7f020064
			public static int ic_logo = 2130837604;
			
			// aapt resource value: 0x7f020065
			public static int ic_map = 2130837605;
			
			// aapt resource value: 0x7f020066
			public static int ic_map_marker = 2130837606;
			
			// aapt resource value: 0x7f020067
			public static int ic_map_marker_bad = 2130837607;
			
			// aapt resource value: 0x7f020068
			public static int ic_mapLocalize = 2130837608;
			
			// aapt resource value: 0x7f020069
			public static int ic_mapMap = 2130837609;
			
			// aapt resource value: 0x7f02006a
			public static int ic_mapSat = 2130837610;
			
			// aapt resource value: 0x7f02006b
			public static int ic_mapSettings = 2130837611;
			
			// aapt resource value: 0x7f02006c
			public static int ic_mapStreetView = 2130837612;
			
			// aapt resource value: 0x7f02006d
			public static int ic_menu_compass = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public static int ic_menu_mapmode = 2130837614;
			
			// aapt resource value: 0x7f02006f
			public static int ic_menu_more = 2130837615;
			
			// aapt resource value: 0x7f020070
			public static int ic_menu_mylocation = 2130837616;
			
			// aapt resource value: 0x7f020071
			public static int ic_menu_offline = 2130837617;
			
			// aapt resource value: 0x7f020072
			public static int ic_MoveDown = 2130837618;
			
			// aapt resource value: 0x7f020073
			public static int ic_MoveLeft = 2130837619;
			
			// aapt resource value: 0x7f020074
			public static int ic_MoveRight = 2130837620;
			
			// aapt resource value: 0x7f020075
			public static int ic_MoveUp = 2130837621;
			
			// aapt resource value: 0x7f020076
			public static int ic_next = 2130837622;
			
			// aapt resource value: 0x7f020077
			public static int ic_next_b = 2130837623;
			
			// aapt resource value: 0x7f020078
			public static int ic_next_simple = 2130837624;
			
			// aapt resource value: 0x7f020079
			public static int ic_notify_download = 2130837625;
			
			// aapt resource value: 0x7f02007a
			public static int ic_off = 2130837626;
			
			// aapt resource value: 0x7f02007b
			public static int ic_ok = 2130837627;
			
			// aapt resource value: 0x7f02007c
			public static int ic_on = 2130837628;
			
			// aapt resource value: 0x7f02007d
			public static int ic_on_b = 2130837629;
			
			// aapt resource value: 0x7f02007e
			public static int ic_on_disabled = 2130837630;
			
			// aapt resource value: 0x7f02007f
			public static int ic_pause = 2130837631;
			
			// aapt resource value: 0x7f020080
			public static int ic_play = 2130837632;
			
			// aapt resource value: 0x7f020081
			public static int ic_plusone_medium_off_client = 2130837633;
			
			// aapt resource value: 0x7f020082
			public static int ic_plusone_small_off_client = 2130837634;
			
			// aapt resource value: 0x7f020083
			public static int ic_plusone_standard_off_client = 2130837635;
			
			// aapt resource value: 0x7f020084
			public static int ic_plusone_tall_off_client = 2130837636;
			
			// aapt resource value: 0x7f020085
			public static int ic_refline_fromend = 2130837637;
			
			// aapt resource value: 0x7f020086
			public static int ic_refline_fromstart = 2130837638;
			
			// aapt resource value: 0x7f020087
			public static int ic_refline_left = 2130837639;
			
			// aapt resource value: 0x7f020088
			public static int ic_refline_on = 2130837640;
			
			// aapt resource value: 0x7f020089
			public static int ic_refline_right = 2130837641;
			
			// aapt resource value: 0x7f02008a
			public static int ic_reflineelev_down = 2130837642;
			
			// aapt resource value: 0x7f02008b
			public static int ic_reflineelev_on = 2130837643;
			
			// aapt resource value: 0x7f02008c
			public static int ic_reflineelev_up = 2130837644;
			
			// aapt resource value: 0x7f02008d
			public static int ic_refresh = 2130837645;
			
			// aapt resource value: 0x7f02008e
			public static int ic_rightdir = 2130837646;
			
			// aapt resource value: 0x7f02008f
			public static int ic_rightdir_b = 2130837647;
			
			// aapt resource value: 0x7f020090
			public static int ic_save = 2130837648;
			
			// aapt resource value: 0x7f020091
			public static int ic_search = 2130837649;
			
			// aapt resource value: 0x7f020092
			public static int ic_select = 2130837650;
			
			// aapt resource value: 0x7f020093
			public static int ic_share_w = 2130837651;
			
			// aapt resource value: 0x7f020094
			public static int ic_SortDatAsc = 2130837652;
			
			// aapt resource value: 0x7f020095
			public static int ic_SortDatDesc = 2130837653;
			
			// aapt resource value: 0x7f020096
			public static int ic_SortNameAsc = 2130837654;
			
			// aapt resource value: 0x7f020097
			public static int ic_SortNameDesc = 2130837655;
			
			// aapt resource value: 0x7f020098
			public static int ic_stakeBack = 2130837656;
			
			// aapt resource value: 0x7f020099
			public static int ic_stakeDown = 2130837657;
			
			// aapt resource value: 0x7f02009a
			public static int ic_stakeDownRefSurface = 2130837658;
			
			// aapt resource value: 0x7f02009b
			public static int ic_stakeForward = 2130837659;
			
			// aapt resource value: 0x7f02009c
			public static int ic_stakeLeft = 2130837660;
			
			// aapt resource value: 0x7f02009d
			public static int ic_stakeOnBF = 2130837661;
			
			// aapt resource value: 0x7f02009e
			public static int ic_stakeOnLR = 2130837662;
			
			// aapt resource value: 0x7f02009f
			public static int ic_stakeOnZ = 2130837663;
			
			// aapt resource value: 0x7f0200a0
			public static int ic_stakeOnZRefSurface = 2130837664;
			
			// aapt resource value: 0x7f0200a1
			public static int ic_stakeRight = 2130837665;
			
			// aapt resource value: 0x7f0200a2
			public static int ic_stakeUp = 2130837666;
			
			// aapt resource value: 0x7f0200a3
			public static int ic_stakeUpRefSurface = 2130837667;
			
			// aapt resource value: 0x7f0200a4
			public static int ic_StkSlpLeftDownGoUp = 2130837668;
			
			// aapt resource value: 0x7f0200a5
			public static int ic_StkSlpLeftGoLeft = 2130837669;
			
			// aapt resource value: 0x7f0200a6
			public static int ic_StkSlpLeftGoRight = 2130837670;
			
			// aapt resource value: 0x7f0200a7
			public static int ic_StkSlpLeftOk = 2130837671;
			
			// aapt resource value: 0x7f0200a8
			public static int ic_StkSlpLeftPerpCutDown = 2130837672;
			
			// aapt resource value: 0x7f0200a9
			public static int ic_StkSlpLeftPerpCutUp = 2130837673;
			
			// aapt resource value: 0x7f0200aa
			public static int ic_StkSlpLeftPerpFillDown = 2130837674;
			
			// aapt resource value: 0x7f0200ab
			public static int ic_StkSlpLeftPerpFillUp = 2130837675;
			
			// aapt resource value: 0x7f0200ac
			public static int ic_StkSlpLeftUpGoDown = 2130837676;
			
			// aapt resource value: 0x7f0200ad
			public static int ic_StkSlpRightDownGoUp = 2130837677;
			
			// aapt resource value: 0x7f0200ae
			public static int ic_StkSlpRightGoLeft = 2130837678;
			
			// aapt resource value: 0x7f0200af
			public static int ic_StkSlpRightGoRight = 2130837679;
			
			// aapt resource value: 0x7f0200b0
			public static int ic_StkSlpRightOk = 2130837680;
			
			// aapt resource value: 0x7f0200b1
			public static int ic_StkSlpRightPerpCutDown = 2130837681;
			
			// aapt resource value: 0x7f0200b2
			public static int ic_StkSlpRightPerpCutUp = 2130837682;
			
			// aapt resource value: 0x7f0200b3
			public static int ic_StkSlpRightPerpFillDown = 2130837683;
			
			// aapt resource value: 0x7f0200b4
			public static int ic_StkSlpRightPerpFillUp = 2130837684;
			
			// aapt resource value: 0x7f0200b5
			public static int ic_StkSlpRightUpGoDown = 2130837685;
			
			// aapt resource value: 0x7f0200b6
			public static int ic_stop = 2130837686;
			
			// aapt resource value: 0x7f0200b7
			public static int ic_topopoint = 2130837687;
			
			// aapt resource value: 0x7f0200b8
			public static int ic_topopoint_r = 2130837688;
			
			// aapt resource value: 0x7f0200b9
			public static int ic_undo = 2130837689;
			
			// aapt resource value: 0x7f0200ba
			public static int ic_updir = 2130837690;
			
			// aapt resource value: 0x7f0200bb
			public static int ic_updir_b = 2130837691;
			
			// aapt resource value: 0x7f0200bc
			public static int ic_weather_cloud = 2130837692;
			
			// aapt resource value: 0x7f0200bd
			public static int ic_weather_cloud_b = 2130837693;
			
			// aapt resource value: 0x7f0200be
			public static int ic_weather_cloud_o = 2130837694;
			
			// aapt resource value: 0x7f0200bf
			public static int ic_weather_fog = 2130837695;
			
			// aapt resource value: 0x7f0200c0
			public static int ic_weather_fog_b = 2130837696;
			
			// aapt resource value: 0x7f0200c1
			public static int ic_weather_fog_o = 2130837697;
			
			// aapt resource value: 0x7f0200c2
			public static int ic_weather_partcloud = 2130837698;
			
			// aapt resource value: 0x7f0200c3
			public static int ic_weather_partcloud_b = 2130837699;
			
			// aapt resource value: 0x7f0200c4
			public static int ic_weather_partcloud_o = 2130837700;
			
			// aapt resource value: 0x7f0200c5
			public static int ic_weather_rain = 2130837701;
			
			// aapt resource value: 0x7f0200c6
			public static int ic_weather_rain_b = 2130837702;
			
			// aapt resource value: 0x7f0200c7
			public static int ic_weather_rain_o = 2130837703;
			
			// aapt resource value: 0x7f0200c8
			public static int ic_weather_snow = 2130837704;
			
			// aapt resource value: 0x7f0200c9
			public static int ic_weather_snow_b = 2130837705;
			
			// aapt resource value: 0x7f0200ca
			public static int ic_weather_snow_o = 2130837706;
			
			// aapt resource value: 0x7f0200cb
			public static int ic_weather_storm = 2130837707;
			
			// aapt resource value: 0x7f0200cc
			public static int ic_weather_storm_b = 2130837708;
			
			// aapt resource value: 0x7f0200cd
			public static int ic_weather_storm_o = 2130837709;
			
			// aapt resource value: 0x7f0200ce
			public static int ic_weather_sun = 2130837710;
			
			// aapt resource value: 0x7f0200cf
			public static int ic_weather_sun_b = 2130837711;
			
			// aapt resource value: 0x7f0200d0
			public static int ic_weather_sun_o = 2130837712;
			
			// aapt resource value: 0x7f0200d1
			public static int ic_weather_verycloud = 2130837713;
			
			// aapt resource value: 0x7f0200d2
			public static int ic_weather_verycloud_b = 2130837714;
			
			// aapt resource value: 0x7f0200d3
			public static int ic_weather_verycloud_o = 2130837715;
			
			// aapt resource value: 0x7f0200d4
			public static int ic_zoomAll = 2130837716;
			
			// aapt resource value: 0x7f0200d5
			public static int ic_zoomAllPressed = 2130837717;
			
			// aapt resource value: 0x7f0200d6
			public static int ic_zoomMinus = 2130837718;
			
			// aapt resource value: 0x7f0200d7
			public static int ic_zoomMinusPressed = 2130837719;
			
			// aapt resource value: 0x7f0200d8
			public static int ic_zoomPlus = 2130837720;
			
			// aapt resource value: 0x7f0200d9
			public static int ic_zoomPlusPressed = 2130837721;
			
			// aapt resource value: 0x7f0200da
			public static int m1 = 2130837722;
			
			// aapt resource value: 0x7f0200db
			public static int m2 = 2130837723;
			
			// aapt resource value: 0x7f0200dc
			public static int m3 = 2130837724;
			
			// aapt resource value: 0x7f0200dd
			public static int m4 = 2130837725;
			
			// aapt resource value: 0x7f0200de
			public static int m5 = 2130837726;
			
			// aapt resource value: 0x7f0200df
			public static int marker = 2130837727;
			
			// aapt resource value: 0x7f0200e0
			public static int marker_default = 2130837728;
			
			// aapt resource value: 0x7f0200e1
			public static int marker_default_focused_base = 2130837729;
			
			// aapt resource value: 0x7f0200e2
			public static int moreinfo_arrow = 2130837730;
			
			// aapt resource value: 0x7f0200e3
			public static int moreinfo_arrow_pressed = 2130837731;
			
			// aapt resource value: 0x7f0200e4
			public static int navto_small = 2130837732;
			
			// aapt resource value: 0x7f0200e5
			public static int next = 2130837733;
			
			// aapt resource value: 0x7f0200e6
			public static int person = 2130837734;
			
			// aapt resource value: 0x7f0200e7
			public static int popup = 2130837735;
			
			// aapt resource value: 0x7f0200e8
			public static int previous = 2130837736;
			
			// aapt resource value: 0x7f0200e9
			public static int ProgressBar_LevelHig = 2130837737;
			
			// aapt resource value: 0x7f0200ea
			public static int ProgressBar_LevelLow = 2130837738;
			
			// aapt resource value: 0x7f0200eb
			public static int ProgressBar_LevelMed = 2130837739;
			
			// aapt resource value: 0x7f0200ec
			public static int quick_action_bar_arrow_down = 2130837740;
			
			// aapt resource value: 0x7f0200ed
			public static int quick_action_bar_arrow_up = 2130837741;
			
			// aapt resource value: 0x7f0200ee
			public static int quick_action_bar_background = 2130837742;
			
			// aapt resource value: 0x7f0200ef
			public static int quick_action_bar_bottom_frame = 2130837743;
			
			// aapt resource value: 0x7f0200f0
			public static int quick_action_bar_grip_left = 2130837744;
			
			// aapt resource value: 0x7f0200f1
			public static int quick_action_bar_grip_right = 2130837745;
			
			// aapt resource value: 0x7f0200f2
			public static int quick_action_bar_item_normal = 2130837746;
			
			// aapt resource value: 0x7f0200f3
			public static int quick_action_bottom_frame = 2130837747;
			
			// aapt resource value: 0x7f0200f4
			public static int quick_action_top_frame = 2130837748;
			
			// aapt resource value: 0x7f0200f5
			public static int radiobutton1 = 2130837749;
			
			// aapt resource value: 0x7f0200f6
			public static int radiobutton2 = 2130837750;
			
			// aapt resource value: 0x7f0200f7
			public static int radiobutton3 = 2130837751;
			
			// aapt resource value: 0x7f0200f8
			public static int radiobutton4 = 2130837752;
			
			// aapt resource value: 0x7f0200f9
			public static int round_button = 2130837753;
			
			// aapt resource value: 0x7f0200fa
			public static int row_black_border = 2130837754;
			
			// aapt resource value: 0x7f0200fb
			public static int row_default = 2130837755;
			
			// aapt resource value: 0x7f0200fc
			public static int row_default_border = 2130837756;
			
			// aapt resource value: 0x7f0200fd
			public static int row_default_pressed = 2130837757;
			
			// aapt resource value: 0x7f0200fe
			public static int row_gray_border = 2130837758;
			
			// aapt resource value: 0x7f0200ff
			public static int StkArrowBG = 2130837759;
			
			// aapt resource value: 0x7f020100
			public static int zoom_in = 2130837760;
			
			// aapt resource value: 0x7f020101
			public static int zoom_out = 2130837761;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f070002
			public static int actionbar = 2131165186;
			
			// aapt resource value: 0x7f070007
			public static int actionbar_back = 2131165191;
			
			// aapt resource value: 0x7f070003
			public static int actionbar_container = 2131165187;
			
			// aapt resource value: 0x7f070006
			public static int actionbar_home = 2131165190;
			
			// aapt resource value: 0x7f070004
			public static int actionbar_logo = 2131165188;
			
			// aapt resource value: 0x7f070005
			public static int actionbar_text = 2131165189;
			
			// aapt resource value: 0x7f070008
			public static int appbar = 2131165192;
			
			// aapt resource value: 0x7f07007e
			public static int arrow_down = 2131165310;
			
			// aapt resource value: 0x7f07007d
			public static int arrow_up = 2131165309;
			
			// aapt resource value: 0x7f07000a
			public static int bottombar = 2131165194;
			
			// aapt resource value: 0x7f07000b
			public static int btnAction = 2131165195;
			
			// aapt resource value: 0x7f07006d
			public static int btnArrow = 2131165293;
			
			// aapt resource value: 0x7f07005a
			public static int btnCAD = 2131165274;
			
			// aapt resource value: 0x7f07006f
			public static int btnCamera = 2131165295;
			
			// aapt resource value: 0x7f070069
			public static int btnClear = 2131165289;
			
			// aapt resource value: 0x7f07006a
			public static int btnClearSketch = 2131165290;
			
			// aapt resource value: 0x7f07000c
			public static int btnDelete = 2131165196;
			
			// aapt resource value: 0x7f070038
			public static int btnDown = 2131165240;
			
			// aapt resource value: 0x7f070053
			public static int btnLeft = 2131165267;
			
			// aapt resource value: 0x7f070057
			public static int btnLocalize = 2131165271;
			
			// aapt resource value: 0x7f070056
			public static int btnMapType = 2131165270;
			
			// aapt resource value: 0x7f070087
			public static int btnOFF = 2131165319;
			
			// aapt resource value: 0x7f070088
			public static int btnON = 2131165320;
			
			// aapt resource value: 0x7f07006e
			public static int btnPen = 2131165294;
			
			// aapt resource value: 0x7f07006b
			public static int btnPointName = 2131165291;
			
			// aapt resource value: 0x7f070051
			public static int btnRight = 2131165265;
			
			// aapt resource value: 0x7f070058
			public static int btnStreetView = 2131165272;
			
			// aapt resource value: 0x7f07006c
			public static int btnText = 2131165292;
			
			// aapt resource value: 0x7f070036
			public static int btnUp = 2131165238;
			
			// aapt resource value: 0x7f07004d
			public static int btnZoomAll = 2131165261;
			
			// aapt resource value: 0x7f070054
			public static int btnZoomMinus = 2131165268;
			
			// aapt resource value: 0x7f07004e
			public static int btnZoomPlus = 2131165262;
			
			// aapt resource value: 0x7f070024
			public static int bubble_description = 2131165220;
			
			// aapt resource value: 0x7f070021
			public static int bubble_image = 2131165217;
			
			// aapt resource value: 0x7f070023
			public static int bubble_moreinfo = 2131165219;
			
			// aapt resource value: 0x7f070025
			public static int bubble_subdescription = 2131165221;
			
			// aapt resource value: 0x7f070022
			public static int bubble_title = 2131165218;
			
			// aapt resource value: 0x7f070046
			public static int cbProjection = 2131165254;
			
			// aapt resource value: 0x7f070047
			public static int cellbackground = 2131165255;
			
			// aapt resource value: 0x7f07000d
			public static int chDelete = 2131165197;
			
			// aapt resource value: 0x7f07002d
			public static int checkBox = 2131165229;
			
			// aapt resource value: 0x7f070045
			public static int edtLayer = 2131165253;
			
			// aapt resource value: 0x7f070030
			public static int edtName = 2131165232;
			
			// aapt resource value: 0x7f070044
			public static int edtPassword = 2131165252;
			
			// aapt resource value: 0x7f07003a
			public static int edtText = 2131165242;
			
			// aapt resource value: 0x7f070033
			public static int edtTileCount = 2131165235;
			
			// aapt resource value: 0x7f070042
			public static int edtURL = 2131165250;
			
			// aapt resource value: 0x7f070043
			public static int edtUser = 2131165251;
			
			// aapt resource value: 0x7f070032
			public static int edtZoomMax = 2131165234;
			
			// aapt resource value: 0x7f070031
			public static int edtZoomMin = 2131165233;
			
			// aapt resource value: 0x7f070039
			public static int footer = 2131165241;
			
			// aapt resource value: 0x7f070029
			public static int gridView1 = 2131165225;
			
			// aapt resource value: 0x7f070049
			public static int griditem_ico = 2131165257;
			
			// aapt resource value: 0x7f07004a
			public static int griditem_space = 2131165258;
			
			// aapt resource value: 0x7f07004b
			public static int griditem_text = 2131165259;
			
			// aapt resource value: 0x7f070035
			public static int header = 2131165237;
			
			// aapt resource value: 0x7f070015
			public static int horizontal = 2131165205;
			
			// aapt resource value: 0x7f07000e
			public static int hybrid = 2131165198;
			
			// aapt resource value: 0x7f07008f
			public static int icNext = 2131165327;
			
			// aapt resource value: 0x7f07008a
			public static int icoWeather = 2131165322;
			
			// aapt resource value: 0x7f070083
			public static int imgBG = 2131165315;
			
			// aapt resource value: 0x7f070064
			public static int imgCheck = 2131165284;
			
			// aapt resource value: 0x7f070071
			public static int imgPhoto = 2131165297;
			
			// aapt resource value: 0x7f070082
			public static int imgState = 2131165314;
			
			// aapt resource value: 0x7f070080
			public static int imgValue = 2131165312;
			
			// aapt resource value: 0x7f070018
			public static int iv_icon = 2131165208;
			
			// aapt resource value: 0x7f07003b
			public static int keyboard = 2131165243;
			
			// aapt resource value: 0x7f07003c
			public static int keyboard_row1 = 2131165244;
			
			// aapt resource value: 0x7f07003d
			public static int keyboard_row2 = 2131165245;
			
			// aapt resource value: 0x7f07003e
			public static int keyboard_row3 = 2131165246;
			
			// aapt resource value: 0x7f07003f
			public static int keyboard_row4 = 2131165247;
			
			// aapt resource value: 0x7f07002c
			public static int layout_root = 2131165228;
			
			// aapt resource value: 0x7f070066
			public static int lbCaption = 2131165286;
			
			// aapt resource value: 0x7f07008c
			public static int lbCity = 2131165324;
			
			// aapt resource value: 0x7f07008d
			public static int lbCurrentWeather = 2131165325;
			
			// aapt resource value: 0x7f070093
			public static int lbDT = 2131165331;
			
			// aapt resource value: 0x7f070091
			public static int lbOra = 2131165329;
			
			// aapt resource value: 0x7f07002f
			public static int lbParam = 2131165231;
			
			// aapt resource value: 0x7f07008e
			public static int lbTemp = 2131165326;
			
			// aapt resource value: 0x7f070020
			public static int lbTime = 2131165216;
			
			// aapt resource value: 0x7f07001c
			public static int lbTitle = 2131165212;
			
			// aapt resource value: 0x7f070041
			public static int lbWMS = 2131165249;
			
			// aapt resource value: 0x7f070092
			public static int lbWeather = 2131165330;
			
			// aapt resource value: 0x7f07001e
			public static int lbWorkName = 2131165214;
			
			// aapt resource value: 0x7f07002b
			public static int lbcolor = 2131165227;
			
			// aapt resource value: 0x7f07007f
			public static int lblTitle = 2131165311;
			
			// aapt resource value: 0x7f070081
			public static int lblValue = 2131165313;
			
			// aapt resource value: 0x7f070085
			public static int lblValueLeft = 2131165317;
			
			// aapt resource value: 0x7f070086
			public static int lblValueRight = 2131165318;
			
			// aapt resource value: 0x7f070048
			public static int linearLayout1 = 2131165256;
			
			// aapt resource value: 0x7f07008b
			public static int linearLayout2 = 2131165323;
			
			// aapt resource value: 0x7f07001a
			public static int logo = 2131165210;
			
			// aapt resource value: 0x7f070063
			public static int lwOptions = 2131165283;
			
			// aapt resource value: 0x7f070090
			public static int lwWeather = 2131165328;
			
			// aapt resource value: 0x7f07002e
			public static int lytData = 2131165230;
			
			// aapt resource value: 0x7f070059
			public static int lytExternalButton = 2131165273;
			
			// aapt resource value: 0x7f070084
			public static int lytValues = 2131165316;
			
			// aapt resource value: 0x7f070040
			public static int lytWMS = 2131165248;
			
			// aapt resource value: 0x7f07005b
			public static int lytZoom = 2131165275;
			
			// aapt resource value: 0x7f070055
			public static int map = 2131165269;
			
			// aapt resource value: 0x7f07005d
			public static int menu_ico = 2131165277;
			
			// aapt resource value: 0x7f070062
			public static int menu_iconext = 2131165282;
			
			// aapt resource value: 0x7f07005c
			public static int menu_root = 2131165276;
			
			// aapt resource value: 0x7f070060
			public static int menu_subtext1 = 2131165280;
			
			// aapt resource value: 0x7f070061
			public static int menu_subtext2 = 2131165281;
			
			// aapt resource value: 0x7f07005f
			public static int menu_text = 2131165279;
			
			// aapt resource value: 0x7f070027
			public static int message = 2131165223;
			
			// aapt resource value: 0x7f070000
			public static int message_prompt_caption = 2131165184;
			
			// aapt resource value: 0x7f070001
			public static int message_prompt_editinput = 2131165185;
			
			// aapt resource value: 0x7f07000f
			public static int none = 2131165199;
			
			// aapt resource value: 0x7f070010
			public static int normal = 2131165200;
			
			// aapt resource value: 0x7f070013
			public static int orizontal = 2131165203;
			
			// aapt resource value: 0x7f07001f
			public static int panelButton = 2131165215;
			
			// aapt resource value: 0x7f070037
			public static int panelEdit = 2131165239;
			
			// aapt resource value: 0x7f07001d
			public static int panelRight = 2131165213;
			
			// aapt resource value: 0x7f070065
			public static int panel_row = 2131165285;
			
			// aapt resource value: 0x7f070050
			public static int pnlBottom = 2131165264;
			
			// aapt resource value: 0x7f070089
			public static int pnlCurrentWeather = 2131165321;
			
			// aapt resource value: 0x7f070070
			public static int pnlDraw = 2131165296;
			
			// aapt resource value: 0x7f070052
			public static int pnlLeft = 2131165266;
			
			// aapt resource value: 0x7f07004f
			public static int pnlRight = 2131165263;
			
			// aapt resource value: 0x7f07005e
			public static int pnlText = 2131165278;
			
			// aapt resource value: 0x7f07004c
			public static int pnlTop = 2131165260;
			
			// aapt resource value: 0x7f07007c
			public static int qa_arrow_down = 2131165308;
			
			// aapt resource value: 0x7f070077
			public static int qa_arrow_up = 2131165303;
			
			// aapt resource value: 0x7f07007b
			public static int qa_footer = 2131165307;
			
			// aapt resource value: 0x7f070076
			public static int qa_header = 2131165302;
			
			// aapt resource value: 0x7f070079
			public static int qa_rack = 2131165305;
			
			// aapt resource value: 0x7f070078
			public static int qa_scroll = 2131165304;
			
			// aapt resource value: 0x7f07007a
			public static int quick_action_items = 2131165306;
			
			// aapt resource value: 0x7f07002a
			public static int relativeLayout1 = 2131165226;
			
			// aapt resource value: 0x7f070068
			public static int relativeLayout2 = 2131165288;
			
			// aapt resource value: 0x7f070073
			public static int relativeLayout3 = 2131165299;
			
			// aapt resource value: 0x7f070028
			public static int root = 2131165224;
			
			// aapt resource value: 0x7f070011
			public static int satellite = 2131165201;
			
			// aapt resource value: 0x7f070026
			public static int scrollView = 2131165222;
			
			// aapt resource value: 0x7f070074
			public static int scroller = 2131165300;
			
			// aapt resource value: 0x7f07001b
			public static int separator_logo = 2131165211;
			
			// aapt resource value: 0x7f070034
			public static int swWMS = 2131165236;
			
			// aapt resource value: 0x7f070012
			public static int terrain = 2131165202;
			
			// aapt resource value: 0x7f070009
			public static int titlebar = 2131165193;
			
			// aapt resource value: 0x7f070067
			public static int toolbar = 2131165287;
			
			// aapt resource value: 0x7f070072
			public static int toolbarLeft = 2131165298;
			
			// aapt resource value: 0x7f070075
			public static int tracks = 2131165301;
			
			// aapt resource value: 0x7f070016
			public static int triangle = 2131165206;
			
			// aapt resource value: 0x7f070019
			public static int tv_title = 2131165209;
			
			// aapt resource value: 0x7f070017
			public static int underline = 2131165207;
			
			// aapt resource value: 0x7f070014
			public static int vertical = 2131165204;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			// aapt resource value: 0x7f0b0000
			public static int default_circle_indicator_orientation = 2131427328;
			
			// aapt resource value: 0x7f0b0002
			public static int default_square_indicator_orientation = 2131427330;
			
			// aapt resource value: 0x7f0b0001
			public static int default_title_indicator_footer_indicator_style = 2131427329;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f030000
			public static int action_item_horizontal = 2130903040;
			
			// aapt resource value: 0x7f030001
			public static int action_item_vertical = 2130903041;
			
			// aapt resource value: 0x7f030002
			public static int actionbar = 2130903042;
			
			// aapt resource value: 0x7f030003
			public static int appbar = 2130903043;
			
			// aapt resource value: 0x7f030004
			public static int bonuspack_bubble = 2130903044;
			
			// aapt resource value: 0x7f030005
			public static int customAlert = 2130903045;
			
			// aapt resource value: 0x7f030006
			public static int DefaultMarkerInfoWindow = 2130903046;
			
			// aapt resource value: 0x7f030007
			public static int DialogColors = 2130903047;
			
			// aapt resource value: 0x7f030008
			public static int DialogColorsItem = 2130903048;
			
			// aapt resource value: 0x7f030009
			public static int DialogWithCheck = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public static int dlgCreateOfflineMap = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public static int dlgKeyboard = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public static int dlgSurvCodeKeyboard = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public static int dlgWMSServer = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public static int EditButton = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public static int GridButtonitem = 2130903055;
			
			// aapt resource value: 0x7f030010
			public static int horiz_separator = 2130903056;
			
			// aapt resource value: 0x7f030011
			public static int ImageTargetView = 2130903057;
			
			// aapt resource value: 0x7f030012
			public static int MapViewer = 2130903058;
			
			// aapt resource value: 0x7f030013
			public static int MarkerPopup = 2130903059;
			
			// aapt resource value: 0x7f030014
			public static int Menu_Item = 2130903060;
			
			// aapt resource value: 0x7f030015
			public static int message_prompt_text = 2130903061;
			
			// aapt resource value: 0x7f030016
			public static int OptionMenu = 2130903062;
			
			// aapt resource value: 0x7f030017
			public static int OptionMenu_Item = 2130903063;
			
			// aapt resource value: 0x7f030018
			public static int PanelInput = 2130903064;
			
			// aapt resource value: 0x7f030019
			public static int PanelInput_vertical = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public static int PanelSketch = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public static int popup_horizontal = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public static int popup_vertical = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public static int quick_action_bar = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public static int quick_action_bar_item = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public static int quickactionbar_horizontal = 2130903071;
			
			// aapt resource value: 0x7f030020
			public static int quickactionbar_vertical = 2130903072;
			
			// aapt resource value: 0x7f030021
			public static int simple_list_item_single_choice = 2130903073;
			
			// aapt resource value: 0x7f030022
			public static int simple_list_item_single_choice_sx = 2130903074;
			
			// aapt resource value: 0x7f030023
			public static int StkArrow = 2130903075;
			
			// aapt resource value: 0x7f030024
			public static int StkPanel = 2130903076;
			
			// aapt resource value: 0x7f030025
			public static int SwitchButton = 2130903077;
			
			// aapt resource value: 0x7f030026
			public static int titlebar = 2130903078;
			
			// aapt resource value: 0x7f030027
			public static int UpDownEditButton = 2130903079;
			
			// aapt resource value: 0x7f030028
			public static int vert_separator = 2130903080;
			
			// aapt resource value: 0x7f030029
			public static int vpi__tab = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public static int Weather = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public static int WeatherHourlyListRow = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public static int WeatherListRow = 2130903084;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f06001f
			public static int about = 2131099679;
			
			// aapt resource value: 0x7f060020
			public static int about_message = 2131099680;
			
			// aapt resource value: 0x7f060019
			public static int app_name = 2131099673;
			
			// aapt resource value: 0x7f060014
			public static int auth_client_needs_enabling_title = 2131099668;
			
			// aapt resource value: 0x7f060015
			public static int auth_client_needs_installation_title = 2131099669;
			
			// aapt resource value: 0x7f060016
			public static int auth_client_needs_update_title = 2131099670;
			
			// aapt resource value: 0x7f060017
			public static int auth_client_play_services_err_notification_msg = 2131099671;
			
			// aapt resource value: 0x7f060018
			public static int auth_client_requested_by_msg = 2131099672;
			
			// aapt resource value: 0x7f060013
			public static int auth_client_using_bad_version_title = 2131099667;
			
			// aapt resource value: 0x7f06002f
			public static int @base = 2131099695;
			
			// aapt resource value: 0x7f060037
			public static int base_nl = 2131099703;
			
			// aapt resource value: 0x7f060034
			public static int bing = 2131099700;
			
			// aapt resource value: 0x7f060006
			public static int common_google_play_services_enable_button = 2131099654;
			
			// aapt resource value: 0x7f060005
			public static int common_google_play_services_enable_text = 2131099653;
			
			// aapt resource value: 0x7f060004
			public static int common_google_play_services_enable_title = 2131099652;
			
			// aapt resource value: 0x7f060003
			public static int common_google_play_services_install_button = 2131099651;
			
			// aapt resource value: 0x7f060001
			public static int common_google_play_services_install_text_phone = 2131099649;
			
			// aapt resource value: 0x7f060002
			public static int common_google_play_services_install_text_tablet = 2131099650;
			
			// aapt resource value: 0x7f060000
			public static int common_google_play_services_install_title = 2131099648;
			
			// aapt resource value: 0x7f06000c
			public static int common_google_play_services_invalid_account_text = 2131099660;
			
			// aapt resource value: 0x7f06000b
			public static int common_google_play_services_invalid_account_title = 2131099659;
			
			// aapt resource value: 0x7f06000a
			public static int common_google_play_services_network_error_text = 2131099658;
			
			// aapt resource value: 0x7f060009
			public static int common_google_play_services_network_error_title = 2131099657;
			
			// aapt resource value: 0x7f06000d
			public static int common_google_play_services_unknown_issue = 2131099661;
			
			// aapt resource value: 0x7f06000f
			public static int common_google_play_services_unsupported_text = 2131099663;
			
			// aapt resource value: 0x7f06000e
			public static int common_google_play_services_unsupported_title = 2131099662;
			
			// aapt resource value: 0x7f060010
			public static int common_google_play_services_update_button = 2131099664;
			
			// aapt resource value: 0x7f060008
			public static int common_google_play_services_update_text = 2131099656;
			
			// aapt resource value: 0x7f060007
			public static int common_google_play_services_update_title = 2131099655;
			
			// aapt resource value: 0x7f060011
			public static int common_signin_button_text = 2131099665;
			
			// aapt resource value: 0x7f060012
			public static int common_signin_button_text_long = 2131099666;
			
			// aapt resource value: 0x7f06002b
			public static int compass = 2131099691;
			
			// aapt resource value: 0x7f06002d
			public static int cyclemap = 2131099693;
			
			// aapt resource value: 0x7f060036
			public static int fiets_nl = 2131099702;
			
			// aapt resource value: 0x7f060021
			public static int first_fix_message = 2131099681;
			
			// aapt resource value: 0x7f06002a
			public static int format_distance_feet = 2131099690;
			
			// aapt resource value: 0x7f060027
			public static int format_distance_kilometers = 2131099687;
			
			// aapt resource value: 0x7f060026
			public static int format_distance_meters = 2131099686;
			
			// aapt resource value: 0x7f060028
			public static int format_distance_miles = 2131099688;
			
			// aapt resource value: 0x7f060029
			public static int format_distance_nautical_miles = 2131099689;
			
			// aapt resource value: 0x7f060031
			public static int hills = 2131099697;
			
			// aapt resource value: 0x7f060039
			public static int library_name = 2131099705;
			
			// aapt resource value: 0x7f06001b
			public static int map_mode = 2131099675;
			
			// aapt resource value: 0x7f060035
			public static int mapbox = 2131099701;
			
			// aapt resource value: 0x7f06002c
			public static int mapnik = 2131099692;
			
			// aapt resource value: 0x7f060033
			public static int mapquest_aerial = 2131099699;
			
			// aapt resource value: 0x7f060032
			public static int mapquest_osm = 2131099698;
			
			// aapt resource value: 0x7f06001c
			public static int my_location = 2131099676;
			
			// aapt resource value: 0x7f06001d
			public static int offline = 2131099677;
			
			// aapt resource value: 0x7f06002e
			public static int public_transport = 2131099694;
			
			// aapt resource value: 0x7f060038
			public static int roads_nl = 2131099704;
			
			// aapt resource value: 0x7f06001e
			public static int samples = 2131099678;
			
			// aapt resource value: 0x7f060025
			public static int set_mode_hide_me = 2131099685;
			
			// aapt resource value: 0x7f060022
			public static int set_mode_offline = 2131099682;
			
			// aapt resource value: 0x7f060023
			public static int set_mode_online = 2131099683;
			
			// aapt resource value: 0x7f060024
			public static int set_mode_show_me = 2131099684;
			
			// aapt resource value: 0x7f060030
			public static int topo = 2131099696;
			
			// aapt resource value: 0x7f06001a
			public static int unknown = 2131099674;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 0x7f09000b
			public static int Animations = 2131296267;
			
			// aapt resource value: 0x7f09000c
			public static int Animations_PopDownMenu = 2131296268;
			
			// aapt resource value: 0x7f09000d
			public static int Animations_PopDownMenu_Center = 2131296269;
			
			// aapt resource value: 0x7f09000e
			public static int Animations_PopDownMenu_Left = 2131296270;
			
			// aapt resource value: 0x7f090010
			public static int Animations_PopDownMenu_Reflect = 2131296272;
			
			// aapt resource value: 0x7f09000f
			public static int Animations_PopDownMenu_Right = 2131296271;
			
			// aapt resource value: 0x7f090011
			public static int Animations_PopUpMenu = 2131296273;
			
			// aapt resource value: 0x7f090012
			public static int Animations_PopUpMenu_Center = 2131296274;
			
			// aapt resource value: 0x7f090013
			public static int Animations_PopUpMenu_Left = 2131296275;
			
			// aapt resource value: 0x7f090015
			public static int Animations_PopUpMenu_Reflect = 2131296277;
			
			// aapt resource value: 0x7f090014
			public static int Animations_PopUpMenu_Right = 2131296276;
			
			// aapt resource value: 0x7f090000
			public static int CustomTitlePageIndicator = 2131296256;
			
			// aapt resource value: 0x7f090007
			public static int TextAppearance_TabPageIndicator = 2131296263;
			
			// aapt resource value: 0x7f090001
			public static int Widget = 2131296257;
			
			// aapt resource value: 0x7f090003
			public static int Widget_CirclePageIndicator = 2131296259;
			
			// aapt resource value: 0x7f090008
			public static int Widget_QuickAction = 2131296264;
			
			// aapt resource value: 0x7f090009
			public static int Widget_QuickAction_Bar = 2131296265;
			
			// aapt resource value: 0x7f09000a
			public static int Widget_QuickAction_Item = 2131296266;
			
			// aapt resource value: 0x7f090004
			public static int Widget_SquarePageIndicator = 2131296260;
			
			// aapt resource value: 0x7f090005
			public static int Widget_TabPageIndicator = 2131296261;
			
			// aapt resource value: 0x7f090006
			public static int Widget_TabPageIndicator_Text = 2131296262;
			
			// aapt resource value: 0x7f090002
			public static int Widget_TitlePageIndicator = 2131296258;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Styleable {
			
			// aapt resource value: { 7f01004e,7f01004f,7f010050,7f010051,7f010052,7f010053,7f010054,7f010055 }
			public static int[] CirclePageIndicator = new int[] {
					2130772046,
					2130772047,
					2130772048,
					2130772049,
					2130772050,
					2130772051,
					2130772052,
					2130772053};
			
			// aapt resource value: 0
			public static int CirclePageIndicator_centered = 0;
			
			// aapt resource value: 1
			public static int CirclePageIndicator_fillColor = 1;
			
			// aapt resource value: 3
			public static int CirclePageIndicator_orientation = 3;
			
			// aapt resource value: 2
			public static int CirclePageIndicator_pageColor = 2;
			
			// aapt resource value: 4
			public static int CirclePageIndicator_radius = 4;
			
			// aapt resource value: 5
			public static int CirclePageIndicator_snap = 5;
			
			// aapt resource value: 6
			public static int CirclePageIndicator_strokeColor = 6;
			
			// aapt resource value: 7
			public static int CirclePageIndicator_strokeWidth = 7;
			
			// aapt resource value: { 7f01002b }
			public static int[] EditTextButton = new int[] {
					2130772011};
			
			// aapt resource value: 0
			public static int EditTextButton_editstyle = 0;
			
			// aapt resource value: { 7f010072 }
			public static int[] IconButton = new int[] {
					2130772082};
			
			// aapt resource value: 0
			public static int IconButton_iconPadding = 0;
			
			// aapt resource value: { 7f010000,7f010001,7f010002,7f010003,7f010004,7f010005,7f010006,7f010007,7f010008,7f010009,7f01000a,7f01000b,7f01000c,7f01000d }
			public static int[] MapAttrs = new int[] {
					2130771968,
					2130771969,
					2130771970,
					2130771971,
					2130771972,
					2130771973,
					2130771974,
					2130771975,
					2130771976,
					2130771977,
					2130771978,
					2130771979,
					2130771980,
					2130771981};
			
			// aapt resource value: 1
			public static int MapAttrs_cameraBearing = 1;
			
			// aapt resource value: 2
			public static int MapAttrs_cameraTargetLat = 2;
			
			// aapt resource value: 3
			public static int MapAttrs_cameraTargetLng = 3;
			
			// aapt resource value: 4
			public static int MapAttrs_cameraTilt = 4;
			
			// aapt resource value: 5
			public static int MapAttrs_cameraZoom = 5;
			
			// aapt resource value: 0
			public static int MapAttrs_mapType = 0;
			
			// aapt resource value: 6
			public static int MapAttrs_uiCompass = 6;
			
			// aapt resource value: 7
			public static int MapAttrs_uiRotateGestures = 7;
			
			// aapt resource value: 8
			public static int MapAttrs_uiScrollGestures = 8;
			
			// aapt resource value: 9
			public static int MapAttrs_uiTiltGestures = 9;
			
			// aapt resource value: 10
			public static int MapAttrs_uiZoomControls = 10;
			
			// aapt resource value: 11
			public static int MapAttrs_uiZoomGestures = 11;
			
			// aapt resource value: 12
			public static int MapAttrs_useViewLifecycle = 12;
			
			// aapt resource value: 13
			public static int MapAttrs_zOrderOnTop = 13;
			
			// aapt resource value: { 7f010064,7f010065,7f010066,7f010067,7f010068,7f010069 }
			public static int[] Menu = new int[] {
					2130772068,
					2130772069,
					2130772070,
					2130772071,
					2130772072,
					2130772073};
			
			// aapt resource value: 1
			public static int Menu_icon = 1;
			
			// aapt resource value: 0
			public static int Menu_showicon = 0;
			
			// aapt resource value: 5
			public static int Menu_shownextbutton = 5;
			
			// aapt resource value: 4
			public static int Menu_showtext = 4;
			
			// aapt resource value: 2
			public static int Menu_text = 2;
			
			// aapt resource value: 3
			public static int Menu_textstyle = 3;
			
			// aapt resource value: { 7f01002b,7f01002c,7f01002d,7f01002e,7f01002f,7f010030,7f010031,7f010032,7f010033,7f010034,7f010035,7f010036,7f010037,7f010038,7f010039 }
			public static int[] PanelInput = new int[] {
					2130772011,
					2130772012,
					2130772013,
					2130772014,
					2130772015,
					2130772016,
					2130772017,
					2130772018,
					2130772019,
					2130772020,
					2130772021,
					2130772022,
					2130772023,
					2130772024,
					2130772025};
			
			// aapt resource value: 8
			public static int PanelInput_buttondirectionweight = 8;
			
			// aapt resource value: 7
			public static int PanelInput_buttondirectionwidth = 7;
			
			// aapt resource value: 2
			public static int PanelInput_caption = 2;
			
			// aapt resource value: 4
			public static int PanelInput_captioncentered = 4;
			
			// aapt resource value: 3
			public static int PanelInput_captionstyle = 3;
			
			// aapt resource value: 0
			public static int PanelInput_editstyle = 0;
			
			// aapt resource value: 6
			public static int PanelInput_editweight = 6;
			
			// aapt resource value: 5
			public static int PanelInput_editwidth = 5;
			
			// aapt resource value: 13
			public static int PanelInput_layouttype = 13;
			
			// aapt resource value: 9
			public static int PanelInput_separator = 9;
			
			// aapt resource value: 11
			public static int PanelInput_separatorcolor = 11;
			
			// aapt resource value: 14
			public static int PanelInput_separatormargintop = 14;
			
			// aapt resource value: 10
			public static int PanelInput_separatorsize = 10;
			
			// aapt resource value: 12
			public static int PanelInput_separatortype = 12;
			
			// aapt resource value: 1
			public static int PanelInput_showcaption = 1;
			
			// aapt resource value: { 7f010073 }
			public static int[] RotateLayout = new int[] {
					2130772083};
			
			// aapt resource value: 0
			public static int RotateLayout_angle = 0;
			
			// aapt resource value: { 7f01003a,7f01003b,7f01003c,7f01003d }
			public static int[] Separator = new int[] {
					2130772026,
					2130772027,
					2130772028,
					2130772029};
			
			// aapt resource value: 1
			public static int Separator_color = 1;
			
			// aapt resource value: 3
			public static int Separator_size = 3;
			
			// aapt resource value: 2
			public static int Separator_type = 2;
			
			// aapt resource value: 0
			public static int Separator_visible = 0;
			
			// aapt resource value: { 7f01004e,7f01004f,7f010050,7f010051,7f010053,7f010054,7f010055,7f010063 }
			public static int[] SquarePageIndicator = new int[] {
					2130772046,
					2130772047,
					2130772048,
					2130772049,
					2130772051,
					2130772052,
					2130772053,
					2130772067};
			
			// aapt resource value: 0
			public static int SquarePageIndicator_centered = 0;
			
			// aapt resource value: 1
			public static int SquarePageIndicator_fillColor = 1;
			
			// aapt resource value: 3
			public static int SquarePageIndicator_orientation = 3;
			
			// aapt resource value: 2
			public static int SquarePageIndicator_pageColor = 2;
			
			// aapt resource value: 4
			public static int SquarePageIndicator_snap = 4;
			
			// aapt resource value: 7
			public static int SquarePageIndicator_squaresize = 7;
			
			// aapt resource value: 5
			public static int SquarePageIndicator_strokeColor = 5;
			
			// aapt resource value: 6
			public static int SquarePageIndicator_strokeWidth = 6;
			
			// aapt resource value: { 7f010071 }
			public static int[] StakeoutArrow = new int[] {
					2130772081};
			
			// aapt resource value: 0
			public static int StakeoutArrow_labelsize = 0;
			
			// aapt resource value: { 7f010071 }
			public static int[] StakeoutPanel = new int[] {
					2130772081};
			
			// aapt resource value: 0
			public static int StakeoutPanel_labelsize = 0;
			
			// aapt resource value: { 7f01003f,7f010040,7f010041,7f010042 }
			public static int[] SwitchButton = new int[] {
					2130772031,
					2130772032,
					2130772033,
					2130772034};
			
			// aapt resource value: 0
			public static int SwitchButton_switchchecked = 0;
			
			// aapt resource value: 2
			public static int SwitchButton_switchimageOff = 2;
			
			// aapt resource value: 1
			public static int SwitchButton_switchimageOn = 1;
			
			// aapt resource value: 3
			public static int SwitchButton_switchimageOnDisabled = 3;
			
			// aapt resource value: { 7f010043,7f010044,7f010045,7f010046,7f010047,7f010048 }
			public static int[] SwitchButtonText = new int[] {
					2130772035,
					2130772036,
					2130772037,
					2130772038,
					2130772039,
					2130772040};
			
			// aapt resource value: 2
			public static int SwitchButtonText_checked = 2;
			
			// aapt resource value: 4
			public static int SwitchButtonText_colorOff = 4;
			
			// aapt resource value: 3
			public static int SwitchButtonText_colorOn = 3;
			
			// aapt resource value: 5
			public static int SwitchButtonText_switchbuttonstyle = 5;
			
			// aapt resource value: 1
			public static int SwitchButtonText_textOff = 1;
			
			// aapt resource value: 0
			public static int SwitchButtonText_textOn = 0;
			
			// aapt resource value: { 7f010056,7f010057,7f010058,7f010059,7f01005a,7f01005b,7f01005c,7f01005d,7f01005e,7f01005f,7f010060,7f010061,7f010062 }
			public static int[] TitlePageIndicator = new int[] {
					2130772054,
					2130772055,
					2130772056,
					2130772057,
					2130772058,
					2130772059,
					2130772060,
					2130772061,
					2130772062,
					2130772063,
					2130772064,
					2130772065,
					2130772066};
			
			// aapt resource value: 0
			public static int TitlePageIndicator_clipPadding = 0;
			
			// aapt resource value: 1
			public static int TitlePageIndicator_footerColor = 1;
			
			// aapt resource value: 4
			public static int TitlePageIndicator_footerIndicatorHeight = 4;
			
			// aapt resource value: 3
			public static int TitlePageIndicator_footerIndicatorStyle = 3;
			
			// aapt resource value: 5
			public static int TitlePageIndicator_footerIndicatorUnderlinePadding = 5;
			
			// aapt resource value: 2
			public static int TitlePageIndicator_footerLineHeight = 2;
			
			// aapt resource value: 6
			public static int TitlePageIndicator_footerPadding = 6;
			
			// aapt resource value: 8
			public static int TitlePageIndicator_selectedBold = 8;
			
			// aapt resource value: 7
			public static int TitlePageIndicator_selectedColor = 7;
			
			// aapt resource value: 9
			public static int TitlePageIndicator_textColor = 9;
			
			// aapt resource value: 10
			public static int TitlePageIndicator_textSize = 10;
			
			// aapt resource value: 11
			public static int TitlePageIndicator_titlePadding = 11;
			
			// aapt resource value: 12
			public static int TitlePageIndicator_topPadding = 12;
			
			// aapt resource value: { 7f010049,7f01004a,7f01004b,7f01004c,7f01004d }
			public static int[] ViewPagerIndicator = new int[] {
					2130772041,
					2130772042,
					2130772043,
					2130772044,
					2130772045};
			
			// aapt resource value: 0
			public static int ViewPagerIndicator_vpiCirclePageIndicatorStyle = 0;
			
			// aapt resource value: 4
			public static int ViewPagerIndicator_vpiSquarePageIndicatorStyle = 4;
			
			// aapt resource value: 2
			public static int ViewPagerIndicator_vpiTabPageIndicatorStyle = 2;
			
			// aapt resource value: 3
			public static int ViewPagerIndicator_vpiTabTextStyle = 3;
			
			// aapt resource value: 1
			public static int ViewPagerIndicator_vpiTitlePageIndicatorStyle = 1;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
