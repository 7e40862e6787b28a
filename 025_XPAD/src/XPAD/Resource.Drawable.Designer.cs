#pragma warning disable 1591

namespace XPAD
{
	public partial class Resource
	{
		
		public partial class Drawable
		{
			
			/// <summary>Drawable action_item_btn.</summary>
			public const int action_item_btn = 2130837504;
			
			/// <summary>Drawable action_item_selected.</summary>
			public const int action_item_selected = 2130837505;
			
			/// <summary>Drawable actionbar_background.</summary>
			public const int actionbar_background = 2130837506;
			
			/// <summary>Drawable actionbar_background_gray.</summary>
			public const int actionbar_background_gray = 2130837507;
			
			/// <summary>Drawable actionbar_compat_separator.</summary>
			public const int actionbar_compat_separator = 2130837508;
			
			/// <summary>Drawable actionbar_separator.</summary>
			public const int actionbar_separator = 2130837509;
			
			/// <summary>Drawable AntennaScheme210.</summary>
			public const int AntennaScheme210 = 2130837510;
			
			/// <summary>Drawable arrow_down.</summary>
			public const int arrow_down = 2130837511;
			
			/// <summary>Drawable arrow_up.</summary>
			public const int arrow_up = 2130837512;
			
			/// <summary>Drawable bonuspack_bubble.</summary>
			public const int bonuspack_bubble = 2130837513;
			
			/// <summary>Drawable btn_check_holo_light.</summary>
			public const int btn_check_holo_light = 2130837514;
			
			/// <summary>Drawable btn_check_off_disabled_focused_holo_light.</summary>
			public const int btn_check_off_disabled_focused_holo_light = 2130837515;
			
			/// <summary>Drawable btn_check_off_disabled_holo_light.</summary>
			public const int btn_check_off_disabled_holo_light = 2130837516;
			
			/// <summary>Drawable btn_check_off_focused_holo_light.</summary>
			public const int btn_check_off_focused_holo_light = 2130837517;
			
			/// <summary>Drawable btn_check_off_holo_light.</summary>
			public const int btn_check_off_holo_light = 2130837518;
			
			/// <summary>Drawable btn_check_off_pressed_holo_light.</summary>
			public const int btn_check_off_pressed_holo_light = 2130837519;
			
			/// <summary>Drawable btn_check_on_disabled_focused_holo_light.</summary>
			public const int btn_check_on_disabled_focused_holo_light = 2130837520;
			
			/// <summary>Drawable btn_check_on_disabled_holo_light.</summary>
			public const int btn_check_on_disabled_holo_light = 2130837521;
			
			/// <summary>Drawable btn_check_on_focused_holo_light.</summary>
			public const int btn_check_on_focused_holo_light = 2130837522;
			
			/// <summary>Drawable btn_check_on_holo_light.</summary>
			public const int btn_check_on_holo_light = 2130837523;
			
			/// <summary>Drawable btn_check_on_pressed_holo_light.</summary>
			public const int btn_check_on_pressed_holo_light = 2130837524;
			
			/// <summary>Drawable btn_default_disabled_focused_holo_light.</summary>
			public const int btn_default_disabled_focused_holo_light = 2130837525;
			
			/// <summary>Drawable btn_default_disabled_holo_light.</summary>
			public const int btn_default_disabled_holo_light = 2130837526;
			
			/// <summary>Drawable btn_default_focused_holo_light.</summary>
			public const int btn_default_focused_holo_light = 2130837527;
			
			/// <summary>Drawable btn_default_holo_light.</summary>
			public const int btn_default_holo_light = 2130837528;
			
			/// <summary>Drawable btn_default_normal_holo_light.</summary>
			public const int btn_default_normal_holo_light = 2130837529;
			
			/// <summary>Drawable btn_default_pressed_holo_light.</summary>
			public const int btn_default_pressed_holo_light = 2130837530;
			
			/// <summary>Drawable btn_moreinfo.</summary>
			public const int btn_moreinfo = 2130837531;
			
			/// <summary>Drawable btn_radio_holo_light.</summary>
			public const int btn_radio_holo_light = 2130837532;
			
			/// <summary>Drawable btn_radio_off_disabled_focused_holo_light.</summary>
			public const int btn_radio_off_disabled_focused_holo_light = 2130837533;
			
			/// <summary>Drawable btn_radio_off_disabled_holo_light.</summary>
			public const int btn_radio_off_disabled_holo_light = 2130837534;
			
			/// <summary>Drawable btn_radio_off_focused_holo_light.</summary>
			public const int btn_radio_off_focused_holo_light = 2130837535;
			
			/// <summary>Drawable btn_radio_off_holo_light.</summary>
			public const int btn_radio_off_holo_light = 2130837536;
			
			/// <summary>Drawable btn_radio_off_pressed_holo_light.</summary>
			public const int btn_radio_off_pressed_holo_light = 2130837537;
			
			/// <summary>Drawable btn_radio_on_disabled_focused_holo_light.</summary>
			public const int btn_radio_on_disabled_focused_holo_light = 2130837538;
			
			/// <summary>Drawable btn_radio_on_disabled_holo_light.</summary>
			public const int btn_radio_on_disabled_holo_light = 2130837539;
			
			/// <summary>Drawable btn_radio_on_focused_holo_light.</summary>
			public const int btn_radio_on_focused_holo_light = 2130837540;
			
			/// <summary>Drawable btn_radio_on_holo_light.</summary>
			public const int btn_radio_on_holo_light = 2130837541;
			
			/// <summary>Drawable btn_radio_on_pressed_holo_light.</summary>
			public const int btn_radio_on_pressed_holo_light = 2130837542;
			
			/// <summary>Drawable bubble_rotate_down.</summary>
			public const int bubble_rotate_down = 2130837543;
			
			/// <summary>Drawable bubble_rotate_left.</summary>
			public const int bubble_rotate_left = 2130837544;
			
			/// <summary>Drawable bubble_rotate_right.</summary>
			public const int bubble_rotate_right = 2130837545;
			
			/// <summary>Drawable bubble_rotate_up.</summary>
			public const int bubble_rotate_up = 2130837546;
			
			/// <summary>Drawable bullet_beidou.</summary>
			public const int bullet_beidou = 2130837547;
			
			/// <summary>Drawable bullet_galileo.</summary>
			public const int bullet_galileo = 2130837548;
			
			/// <summary>Drawable bullet_glonass.</summary>
			public const int bullet_glonass = 2130837549;
			
			/// <summary>Drawable bullet_gps.</summary>
			public const int bullet_gps = 2130837550;
			
			/// <summary>Drawable bullet_gpsnotused.</summary>
			public const int bullet_gpsnotused = 2130837551;
			
			/// <summary>Drawable bullet_sbas.</summary>
			public const int bullet_sbas = 2130837552;
			
			/// <summary>Drawable button_default.</summary>
			public const int button_default = 2130837553;
			
			/// <summary>Drawable center.</summary>
			public const int center = 2130837554;
			
			/// <summary>Drawable common_signin_btn_icon_dark.</summary>
			public const int common_signin_btn_icon_dark = 2130837555;
			
			/// <summary>Drawable common_signin_btn_icon_disabled_dark.</summary>
			public const int common_signin_btn_icon_disabled_dark = 2130837556;
			
			/// <summary>Drawable common_signin_btn_icon_disabled_focus_dark.</summary>
			public const int common_signin_btn_icon_disabled_focus_dark = 2130837557;
			
			/// <summary>Drawable common_signin_btn_icon_disabled_focus_light.</summary>
			public const int common_signin_btn_icon_disabled_focus_light = 2130837558;
			
			/// <summary>Drawable common_signin_btn_icon_disabled_light.</summary>
			public const int common_signin_btn_icon_disabled_light = 2130837559;
			
			/// <summary>Drawable common_signin_btn_icon_focus_dark.</summary>
			public const int common_signin_btn_icon_focus_dark = 2130837560;
			
			/// <summary>Drawable common_signin_btn_icon_focus_light.</summary>
			public const int common_signin_btn_icon_focus_light = 2130837561;
			
			/// <summary>Drawable common_signin_btn_icon_light.</summary>
			public const int common_signin_btn_icon_light = 2130837562;
			
			/// <summary>Drawable common_signin_btn_icon_normal_dark.</summary>
			public const int common_signin_btn_icon_normal_dark = 2130837563;
			
			/// <summary>Drawable common_signin_btn_icon_normal_light.</summary>
			public const int common_signin_btn_icon_normal_light = 2130837564;
			
			/// <summary>Drawable common_signin_btn_icon_pressed_dark.</summary>
			public const int common_signin_btn_icon_pressed_dark = 2130837565;
			
			/// <summary>Drawable common_signin_btn_icon_pressed_light.</summary>
			public const int common_signin_btn_icon_pressed_light = 2130837566;
			
			/// <summary>Drawable common_signin_btn_text_dark.</summary>
			public const int common_signin_btn_text_dark = 2130837567;
			
			/// <summary>Drawable common_signin_btn_text_disabled_dark.</summary>
			public const int common_signin_btn_text_disabled_dark = 2130837568;
			
			/// <summary>Drawable common_signin_btn_text_disabled_focus_dark.</summary>
			public const int common_signin_btn_text_disabled_focus_dark = 2130837569;
			
			/// <summary>Drawable common_signin_btn_text_disabled_focus_light.</summary>
			public const int common_signin_btn_text_disabled_focus_light = 2130837570;
			
			/// <summary>Drawable common_signin_btn_text_disabled_light.</summary>
			public const int common_signin_btn_text_disabled_light = 2130837571;
			
			/// <summary>Drawable common_signin_btn_text_focus_dark.</summary>
			public const int common_signin_btn_text_focus_dark = 2130837572;
			
			/// <summary>Drawable common_signin_btn_text_focus_light.</summary>
			public const int common_signin_btn_text_focus_light = 2130837573;
			
			/// <summary>Drawable common_signin_btn_text_light.</summary>
			public const int common_signin_btn_text_light = 2130837574;
			
			/// <summary>Drawable common_signin_btn_text_normal_dark.</summary>
			public const int common_signin_btn_text_normal_dark = 2130837575;
			
			/// <summary>Drawable common_signin_btn_text_normal_light.</summary>
			public const int common_signin_btn_text_normal_light = 2130837576;
			
			/// <summary>Drawable common_signin_btn_text_pressed_dark.</summary>
			public const int common_signin_btn_text_pressed_dark = 2130837577;
			
			/// <summary>Drawable common_signin_btn_text_pressed_light.</summary>
			public const int common_signin_btn_text_pressed_light = 2130837578;
			
			/// <summary>Drawable custom_progress_bar.</summary>
			public const int custom_progress_bar = 2130837579;
			
			/// <summary>Drawable custom_tab_bottom_indicator_focused.</summary>
			public const int custom_tab_bottom_indicator_focused = 2130837580;
			
			/// <summary>Drawable custom_tab_bottom_indicator_selected.</summary>
			public const int custom_tab_bottom_indicator_selected = 2130837581;
			
			/// <summary>Drawable custom_tab_bottom_indicator_selected_focused.</summary>
			public const int custom_tab_bottom_indicator_selected_focused = 2130837582;
			
			/// <summary>Drawable custom_tab_bottom_indicator_selected_pressed.</summary>
			public const int custom_tab_bottom_indicator_selected_pressed = 2130837583;
			
			/// <summary>Drawable custom_tab_bottom_indicator_unselected.</summary>
			public const int custom_tab_bottom_indicator_unselected = 2130837584;
			
			/// <summary>Drawable custom_tab_bottom_indicator_unselected_focused.</summary>
			public const int custom_tab_bottom_indicator_unselected_focused = 2130837585;
			
			/// <summary>Drawable custom_tab_bottom_indicator_unselected_pressed.</summary>
			public const int custom_tab_bottom_indicator_unselected_pressed = 2130837586;
			
			/// <summary>Drawable custom_tab_indicator_bottom.</summary>
			public const int custom_tab_indicator_bottom = 2130837587;
			
			/// <summary>Drawable custom_tab_indicator_focused.</summary>
			public const int custom_tab_indicator_focused = 2130837588;
			
			/// <summary>Drawable custom_tab_indicator_selected.</summary>
			public const int custom_tab_indicator_selected = 2130837589;
			
			/// <summary>Drawable custom_tab_indicator_selected_focused.</summary>
			public const int custom_tab_indicator_selected_focused = 2130837590;
			
			/// <summary>Drawable custom_tab_indicator_selected_pressed.</summary>
			public const int custom_tab_indicator_selected_pressed = 2130837591;
			
			/// <summary>Drawable custom_tab_indicator_top.</summary>
			public const int custom_tab_indicator_top = 2130837592;
			
			/// <summary>Drawable custom_tab_indicator_unselected.</summary>
			public const int custom_tab_indicator_unselected = 2130837593;
			
			/// <summary>Drawable custom_tab_indicator_unselected_focused.</summary>
			public const int custom_tab_indicator_unselected_focused = 2130837594;
			
			/// <summary>Drawable custom_tab_indicator_unselected_pressed.</summary>
			public const int custom_tab_indicator_unselected_pressed = 2130837595;
			
			/// <summary>Drawable dialog_button.</summary>
			public const int dialog_button = 2130837596;
			
			/// <summary>Drawable direction_arrow.</summary>
			public const int direction_arrow = 2130837597;
			
			/// <summary>Drawable edit_default.</summary>
			public const int edit_default = 2130837598;
			
			/// <summary>Drawable edit_disabled.</summary>
			public const int edit_disabled = 2130837599;
			
			/// <summary>Drawable edit_focus.</summary>
			public const int edit_focus = 2130837600;
			
			/// <summary>Drawable edit_text.</summary>
			public const int edit_text = 2130837601;
			
			/// <summary>Drawable edittext_default.</summary>
			public const int edittext_default = 2130837602;
			
			/// <summary>Drawable font.</summary>
			public const int font = 2130837603;
			
			/// <summary>Drawable gridbuttonitem_background.</summary>
			public const int gridbuttonitem_background = 2130837604;
			
			/// <summary>Drawable gridbuttonitemchecked_background.</summary>
			public const int gridbuttonitemchecked_background = 2130837605;
			
			/// <summary>Drawable griditem_blue_bkg.</summary>
			public const int griditem_blue_bkg = 2130837606;
			
			/// <summary>Drawable griditem_gray_bkg.</summary>
			public const int griditem_gray_bkg = 2130837607;
			
			/// <summary>Drawable griditem_green_bkg.</summary>
			public const int griditem_green_bkg = 2130837608;
			
			/// <summary>Drawable griditem_red_bkg.</summary>
			public const int griditem_red_bkg = 2130837609;
			
			/// <summary>Drawable group_background.</summary>
			public const int group_background = 2130837610;
			
			/// <summary>Drawable group_background_dg.</summary>
			public const int group_background_dg = 2130837611;
			
			/// <summary>Drawable group_background_o.</summary>
			public const int group_background_o = 2130837612;
			
			/// <summary>Drawable group_detail_background.</summary>
			public const int group_detail_background = 2130837613;
			
			/// <summary>Drawable group_title_background.</summary>
			public const int group_title_background = 2130837614;
			
			/// <summary>Drawable HAL32inv.</summary>
			public const int HAL32inv = 2130837615;
			
			/// <summary>Drawable HighPrec32.</summary>
			public const int HighPrec32 = 2130837616;
			
			/// <summary>Drawable ic_3Dback.</summary>
			public const int ic_3Dback = 2130837617;
			
			/// <summary>Drawable ic_3Dcurrpnt.</summary>
			public const int ic_3Dcurrpnt = 2130837618;
			
			/// <summary>Drawable ic_3Dfront.</summary>
			public const int ic_3Dfront = 2130837619;
			
			/// <summary>Drawable ic_3Dgrid.</summary>
			public const int ic_3Dgrid = 2130837620;
			
			/// <summary>Drawable ic_3Dleft.</summary>
			public const int ic_3Dleft = 2130837621;
			
			/// <summary>Drawable ic_3Dmode.</summary>
			public const int ic_3Dmode = 2130837622;
			
			/// <summary>Drawable ic_3DNEIso.</summary>
			public const int ic_3DNEIso = 2130837623;
			
			/// <summary>Drawable ic_3DNWIso.</summary>
			public const int ic_3DNWIso = 2130837624;
			
			/// <summary>Drawable ic_3Dright.</summary>
			public const int ic_3Dright = 2130837625;
			
			/// <summary>Drawable ic_3DSEIso.</summary>
			public const int ic_3DSEIso = 2130837626;
			
			/// <summary>Drawable ic_3Dsolid.</summary>
			public const int ic_3Dsolid = 2130837627;
			
			/// <summary>Drawable ic_3Dstakepnt.</summary>
			public const int ic_3Dstakepnt = 2130837628;
			
			/// <summary>Drawable ic_3DSWIso.</summary>
			public const int ic_3DSWIso = 2130837629;
			
			/// <summary>Drawable ic_3Dtop.</summary>
			public const int ic_3Dtop = 2130837630;
			
			/// <summary>Drawable ic_3Dviews.</summary>
			public const int ic_3Dviews = 2130837631;
			
			/// <summary>Drawable ic_3Dwireframe.</summary>
			public const int ic_3Dwireframe = 2130837632;
			
			/// <summary>Drawable ic_add.</summary>
			public const int ic_add = 2130837633;
			
			/// <summary>Drawable ic_addpntname.</summary>
			public const int ic_addpntname = 2130837634;
			
			/// <summary>Drawable ic_aroundme.</summary>
			public const int ic_aroundme = 2130837635;
			
			/// <summary>Drawable ic_arrow_back.</summary>
			public const int ic_arrow_back = 2130837636;
			
			/// <summary>Drawable ic_arrow_up.</summary>
			public const int ic_arrow_up = 2130837637;
			
			/// <summary>Drawable ic_atr.</summary>
			public const int ic_atr = 2130837638;
			
			/// <summary>Drawable ic_AttachCoordSyst.</summary>
			public const int ic_AttachCoordSyst = 2130837639;
			
			/// <summary>Drawable ic_AttachFile.</summary>
			public const int ic_AttachFile = 2130837640;
			
			/// <summary>Drawable ic_AttachPoints.</summary>
			public const int ic_AttachPoints = 2130837641;
			
			/// <summary>Drawable ic_AttachXPad.</summary>
			public const int ic_AttachXPad = 2130837642;
			
			/// <summary>Drawable ic_attivita_o.</summary>
			public const int ic_attivita_o = 2130837643;
			
			/// <summary>Drawable ic_autozoom.</summary>
			public const int ic_autozoom = 2130837644;
			
			/// <summary>Drawable ic_autozoomPressed.</summary>
			public const int ic_autozoomPressed = 2130837645;
			
			/// <summary>Drawable ic_back.</summary>
			public const int ic_back = 2130837646;
			
			/// <summary>Drawable ic_baseshift.</summary>
			public const int ic_baseshift = 2130837647;
			
			/// <summary>Drawable ic_battDev0.</summary>
			public const int ic_battDev0 = 2130837648;
			
			/// <summary>Drawable ic_battDev100.</summary>
			public const int ic_battDev100 = 2130837649;
			
			/// <summary>Drawable ic_battDev25.</summary>
			public const int ic_battDev25 = 2130837650;
			
			/// <summary>Drawable ic_battDev50.</summary>
			public const int ic_battDev50 = 2130837651;
			
			/// <summary>Drawable ic_battDev75.</summary>
			public const int ic_battDev75 = 2130837652;
			
			/// <summary>Drawable ic_battGPS0.</summary>
			public const int ic_battGPS0 = 2130837653;
			
			/// <summary>Drawable ic_battGPS100.</summary>
			public const int ic_battGPS100 = 2130837654;
			
			/// <summary>Drawable ic_battGPS25.</summary>
			public const int ic_battGPS25 = 2130837655;
			
			/// <summary>Drawable ic_battGPS50.</summary>
			public const int ic_battGPS50 = 2130837656;
			
			/// <summary>Drawable ic_battGPS75.</summary>
			public const int ic_battGPS75 = 2130837657;
			
			/// <summary>Drawable ic_battTPS0.</summary>
			public const int ic_battTPS0 = 2130837658;
			
			/// <summary>Drawable ic_battTPS100.</summary>
			public const int ic_battTPS100 = 2130837659;
			
			/// <summary>Drawable ic_battTPS25.</summary>
			public const int ic_battTPS25 = 2130837660;
			
			/// <summary>Drawable ic_battTPS50.</summary>
			public const int ic_battTPS50 = 2130837661;
			
			/// <summary>Drawable ic_battTPS75.</summary>
			public const int ic_battTPS75 = 2130837662;
			
			/// <summary>Drawable ic_blackcircle.</summary>
			public const int ic_blackcircle = 2130837663;
			
			/// <summary>Drawable ic_bluetooth.</summary>
			public const int ic_bluetooth = 2130837664;
			
			/// <summary>Drawable ic_bluetooth_b.</summary>
			public const int ic_bluetooth_b = 2130837665;
			
			/// <summary>Drawable ic_book.</summary>
			public const int ic_book = 2130837666;
			
			/// <summary>Drawable ic_BTRssi0.</summary>
			public const int ic_BTRssi0 = 2130837667;
			
			/// <summary>Drawable ic_BTRssi100.</summary>
			public const int ic_BTRssi100 = 2130837668;
			
			/// <summary>Drawable ic_BTRssi25.</summary>
			public const int ic_BTRssi25 = 2130837669;
			
			/// <summary>Drawable ic_BTRssi50.</summary>
			public const int ic_BTRssi50 = 2130837670;
			
			/// <summary>Drawable ic_cad.</summary>
			public const int ic_cad = 2130837671;
			
			/// <summary>Drawable ic_cad3D.</summary>
			public const int ic_cad3D = 2130837672;
			
			/// <summary>Drawable ic_cad_data.</summary>
			public const int ic_cad_data = 2130837673;
			
			/// <summary>Drawable ic_cad_draw.</summary>
			public const int ic_cad_draw = 2130837674;
			
			/// <summary>Drawable ic_cad_edit.</summary>
			public const int ic_cad_edit = 2130837675;
			
			/// <summary>Drawable ic_cad_o.</summary>
			public const int ic_cad_o = 2130837676;
			
			/// <summary>Drawable ic_cad_w.</summary>
			public const int ic_cad_w = 2130837677;
			
			/// <summary>Drawable ic_cadAlignOff.</summary>
			public const int ic_cadAlignOff = 2130837678;
			
			/// <summary>Drawable ic_cadAng.</summary>
			public const int ic_cadAng = 2130837679;
			
			/// <summary>Drawable ic_cadArc.</summary>
			public const int ic_cadArc = 2130837680;
			
			/// <summary>Drawable ic_cadArea.</summary>
			public const int ic_cadArea = 2130837681;
			
			/// <summary>Drawable ic_cadCancel.</summary>
			public const int ic_cadCancel = 2130837682;
			
			/// <summary>Drawable ic_cadCircle3P.</summary>
			public const int ic_cadCircle3P = 2130837683;
			
			/// <summary>Drawable ic_cadCircle3P_b.</summary>
			public const int ic_cadCircle3P_b = 2130837684;
			
			/// <summary>Drawable ic_cadCircleR.</summary>
			public const int ic_cadCircleR = 2130837685;
			
			/// <summary>Drawable ic_cadCircleR_b.</summary>
			public const int ic_cadCircleR_b = 2130837686;
			
			/// <summary>Drawable ic_cadClose.</summary>
			public const int ic_cadClose = 2130837687;
			
			/// <summary>Drawable ic_cadClosePline.</summary>
			public const int ic_cadClosePline = 2130837688;
			
			/// <summary>Drawable ic_cadClosePressed.</summary>
			public const int ic_cadClosePressed = 2130837689;
			
			/// <summary>Drawable ic_cadDist.</summary>
			public const int ic_cadDist = 2130837690;
			
			/// <summary>Drawable ic_cadDistObj.</summary>
			public const int ic_cadDistObj = 2130837691;
			
			/// <summary>Drawable ic_cadDivide.</summary>
			public const int ic_cadDivide = 2130837692;
			
			/// <summary>Drawable ic_cadExplode.</summary>
			public const int ic_cadExplode = 2130837693;
			
			/// <summary>Drawable ic_cadID.</summary>
			public const int ic_cadID = 2130837694;
			
			/// <summary>Drawable ic_cadInt2D.</summary>
			public const int ic_cadInt2D = 2130837695;
			
			/// <summary>Drawable ic_cadInt4P.</summary>
			public const int ic_cadInt4P = 2130837696;
			
			/// <summary>Drawable ic_cadLayout.</summary>
			public const int ic_cadLayout = 2130837697;
			
			/// <summary>Drawable ic_cadLenghten.</summary>
			public const int ic_cadLenghten = 2130837698;
			
			/// <summary>Drawable ic_cadLengthen.</summary>
			public const int ic_cadLengthen = 2130837699;
			
			/// <summary>Drawable ic_cadLine.</summary>
			public const int ic_cadLine = 2130837700;
			
			/// <summary>Drawable ic_cadLine_b.</summary>
			public const int ic_cadLine_b = 2130837701;
			
			/// <summary>Drawable ic_cadMeasure.</summary>
			public const int ic_cadMeasure = 2130837702;
			
			/// <summary>Drawable ic_cadOffset.</summary>
			public const int ic_cadOffset = 2130837703;
			
			/// <summary>Drawable ic_cadOK.</summary>
			public const int ic_cadOK = 2130837704;
			
			/// <summary>Drawable ic_cadOsnap.</summary>
			public const int ic_cadOsnap = 2130837705;
			
			/// <summary>Drawable ic_cadParcel.</summary>
			public const int ic_cadParcel = 2130837706;
			
			/// <summary>Drawable ic_cadPLine.</summary>
			public const int ic_cadPLine = 2130837707;
			
			/// <summary>Drawable ic_cadPoint.</summary>
			public const int ic_cadPoint = 2130837708;
			
			/// <summary>Drawable ic_cadPoint_b.</summary>
			public const int ic_cadPoint_b = 2130837709;
			
			/// <summary>Drawable ic_cadPrevPoint.</summary>
			public const int ic_cadPrevPoint = 2130837710;
			
			/// <summary>Drawable ic_cadprofile.</summary>
			public const int ic_cadprofile = 2130837711;
			
			/// <summary>Drawable ic_cadRect.</summary>
			public const int ic_cadRect = 2130837712;
			
			/// <summary>Drawable ic_cadRectBase.</summary>
			public const int ic_cadRectBase = 2130837713;
			
			/// <summary>Drawable ic_cadRectBase_b.</summary>
			public const int ic_cadRectBase_b = 2130837714;
			
			/// <summary>Drawable ic_cadRectC.</summary>
			public const int ic_cadRectC = 2130837715;
			
			/// <summary>Drawable ic_cadRectCR.</summary>
			public const int ic_cadRectCR = 2130837716;
			
			/// <summary>Drawable ic_cadRectCR_b.</summary>
			public const int ic_cadRectCR_b = 2130837717;
			
			/// <summary>Drawable ic_cadReport.</summary>
			public const int ic_cadReport = 2130837718;
			
			/// <summary>Drawable ic_cadSquareBase.</summary>
			public const int ic_cadSquareBase = 2130837719;
			
			/// <summary>Drawable ic_cadSquareBase_b.</summary>
			public const int ic_cadSquareBase_b = 2130837720;
			
			/// <summary>Drawable ic_cadSquareCR.</summary>
			public const int ic_cadSquareCR = 2130837721;
			
			/// <summary>Drawable ic_cadSquareCR_b.</summary>
			public const int ic_cadSquareCR_b = 2130837722;
			
			/// <summary>Drawable ic_cadSurface.</summary>
			public const int ic_cadSurface = 2130837723;
			
			/// <summary>Drawable ic_cadText.</summary>
			public const int ic_cadText = 2130837724;
			
			/// <summary>Drawable ic_cadUndo.</summary>
			public const int ic_cadUndo = 2130837725;
			
			/// <summary>Drawable ic_calendar.</summary>
			public const int ic_calendar = 2130837726;
			
			/// <summary>Drawable ic_camera.</summary>
			public const int ic_camera = 2130837727;
			
			/// <summary>Drawable ic_camera_connect_w.</summary>
			public const int ic_camera_connect_w = 2130837728;
			
			/// <summary>Drawable ic_camera_w.</summary>
			public const int ic_camera_w = 2130837729;
			
			/// <summary>Drawable ic_carousel.</summary>
			public const int ic_carousel = 2130837730;
			
			/// <summary>Drawable ic_chat.</summary>
			public const int ic_chat = 2130837731;
			
			/// <summary>Drawable ic_cloud.</summary>
			public const int ic_cloud = 2130837732;
			
			/// <summary>Drawable ic_cogoaloff.</summary>
			public const int ic_cogoaloff = 2130837733;
			
			/// <summary>Drawable ic_cogoint.</summary>
			public const int ic_cogoint = 2130837734;
			
			/// <summary>Drawable ic_cogoinv.</summary>
			public const int ic_cogoinv = 2130837735;
			
			/// <summary>Drawable ic_cogorefline.</summary>
			public const int ic_cogorefline = 2130837736;
			
			/// <summary>Drawable ic_cogosubdiv.</summary>
			public const int ic_cogosubdiv = 2130837737;
			
			/// <summary>Drawable ic_collaborative.</summary>
			public const int ic_collaborative = 2130837738;
			
			/// <summary>Drawable ic_collaborative_msg.</summary>
			public const int ic_collaborative_msg = 2130837739;
			
			/// <summary>Drawable ic_collaborative_o.</summary>
			public const int ic_collaborative_o = 2130837740;
			
			/// <summary>Drawable ic_collaborativepoint.</summary>
			public const int ic_collaborativepoint = 2130837741;
			
			/// <summary>Drawable ic_combo.</summary>
			public const int ic_combo = 2130837742;
			
			/// <summary>Drawable ic_compass.</summary>
			public const int ic_compass = 2130837743;
			
			/// <summary>Drawable ic_compass32.</summary>
			public const int ic_compass32 = 2130837744;
			
			/// <summary>Drawable ic_compassdir.</summary>
			public const int ic_compassdir = 2130837745;
			
			/// <summary>Drawable ic_configure_o.</summary>
			public const int ic_configure_o = 2130837746;
			
			/// <summary>Drawable ic_configure_w.</summary>
			public const int ic_configure_w = 2130837747;
			
			/// <summary>Drawable ic_confirm.</summary>
			public const int ic_confirm = 2130837748;
			
			/// <summary>Drawable ic_coord.</summary>
			public const int ic_coord = 2130837749;
			
			/// <summary>Drawable ic_coordsys.</summary>
			public const int ic_coordsys = 2130837750;
			
			/// <summary>Drawable ic_csdatum.</summary>
			public const int ic_csdatum = 2130837751;
			
			/// <summary>Drawable ic_csdatumlock.</summary>
			public const int ic_csdatumlock = 2130837752;
			
			/// <summary>Drawable ic_csystem.</summary>
			public const int ic_csystem = 2130837753;
			
			/// <summary>Drawable ic_csystemlock.</summary>
			public const int ic_csystemlock = 2130837754;
			
			/// <summary>Drawable ic_current.</summary>
			public const int ic_current = 2130837755;
			
			/// <summary>Drawable ic_current_empty.</summary>
			public const int ic_current_empty = 2130837756;
			
			/// <summary>Drawable ic_current_o.</summary>
			public const int ic_current_o = 2130837757;
			
			/// <summary>Drawable ic_currentpoint.</summary>
			public const int ic_currentpoint = 2130837758;
			
			/// <summary>Drawable ic_currprism.</summary>
			public const int ic_currprism = 2130837759;
			
			/// <summary>Drawable ic_datum.</summary>
			public const int ic_datum = 2130837760;
			
			/// <summary>Drawable ic_datum_marker.</summary>
			public const int ic_datum_marker = 2130837761;
			
			/// <summary>Drawable ic_datumext.</summary>
			public const int ic_datumext = 2130837762;
			
			/// <summary>Drawable ic_datumpoint.</summary>
			public const int ic_datumpoint = 2130837763;
			
			/// <summary>Drawable ic_delete.</summary>
			public const int ic_delete = 2130837764;
			
			/// <summary>Drawable ic_delete_b.</summary>
			public const int ic_delete_b = 2130837765;
			
			/// <summary>Drawable ic_delete_o.</summary>
			public const int ic_delete_o = 2130837766;
			
			/// <summary>Drawable ic_delete_w.</summary>
			public const int ic_delete_w = 2130837767;
			
			/// <summary>Drawable ic_Device.</summary>
			public const int ic_Device = 2130837768;
			
			/// <summary>Drawable ic_dist.</summary>
			public const int ic_dist = 2130837769;
			
			/// <summary>Drawable ic_disto.</summary>
			public const int ic_disto = 2130837770;
			
			/// <summary>Drawable ic_disto_off.</summary>
			public const int ic_disto_off = 2130837771;
			
			/// <summary>Drawable ic_downdir.</summary>
			public const int ic_downdir = 2130837772;
			
			/// <summary>Drawable ic_downdir_b.</summary>
			public const int ic_downdir_b = 2130837773;
			
			/// <summary>Drawable ic_download.</summary>
			public const int ic_download = 2130837774;
			
			/// <summary>Drawable ic_download_g.</summary>
			public const int ic_download_g = 2130837775;
			
			/// <summary>Drawable ic_dropbox.</summary>
			public const int ic_dropbox = 2130837776;
			
			/// <summary>Drawable ic_dst.</summary>
			public const int ic_dst = 2130837777;
			
			/// <summary>Drawable ic_dsth.</summary>
			public const int ic_dsth = 2130837778;
			
			/// <summary>Drawable ic_dsth_w.</summary>
			public const int ic_dsth_w = 2130837779;
			
			/// <summary>Drawable ic_dsti.</summary>
			public const int ic_dsti = 2130837780;
			
			/// <summary>Drawable ic_dsti_w.</summary>
			public const int ic_dsti_w = 2130837781;
			
			/// <summary>Drawable ic_dstprev.</summary>
			public const int ic_dstprev = 2130837782;
			
			/// <summary>Drawable ic_dstv.</summary>
			public const int ic_dstv = 2130837783;
			
			/// <summary>Drawable ic_dstv_w.</summary>
			public const int ic_dstv_w = 2130837784;
			
			/// <summary>Drawable ic_ebubble.</summary>
			public const int ic_ebubble = 2130837785;
			
			/// <summary>Drawable ic_ebubbleok.</summary>
			public const int ic_ebubbleok = 2130837786;
			
			/// <summary>Drawable ic_ebubbleout.</summary>
			public const int ic_ebubbleout = 2130837787;
			
			/// <summary>Drawable ic_echodepth.</summary>
			public const int ic_echodepth = 2130837788;
			
			/// <summary>Drawable ic_echodepth_ok.</summary>
			public const int ic_echodepth_ok = 2130837789;
			
			/// <summary>Drawable ic_echosounder.</summary>
			public const int ic_echosounder = 2130837790;
			
			/// <summary>Drawable ic_echosounder_g.</summary>
			public const int ic_echosounder_g = 2130837791;
			
			/// <summary>Drawable ic_edge.</summary>
			public const int ic_edge = 2130837792;
			
			/// <summary>Drawable ic_edit.</summary>
			public const int ic_edit = 2130837793;
			
			/// <summary>Drawable ic_edit_down.</summary>
			public const int ic_edit_down = 2130837794;
			
			/// <summary>Drawable ic_edit_down_pressed.</summary>
			public const int ic_edit_down_pressed = 2130837795;
			
			/// <summary>Drawable ic_edit_down_white.</summary>
			public const int ic_edit_down_white = 2130837796;
			
			/// <summary>Drawable ic_edit_o.</summary>
			public const int ic_edit_o = 2130837797;
			
			/// <summary>Drawable ic_edit_o2.</summary>
			public const int ic_edit_o2 = 2130837798;
			
			/// <summary>Drawable ic_edit_up.</summary>
			public const int ic_edit_up = 2130837799;
			
			/// <summary>Drawable ic_edit_up_action.</summary>
			public const int ic_edit_up_action = 2130837800;
			
			/// <summary>Drawable ic_edit_up_pressed.</summary>
			public const int ic_edit_up_pressed = 2130837801;
			
			/// <summary>Drawable ic_edit_up_white.</summary>
			public const int ic_edit_up_white = 2130837802;
			
			/// <summary>Drawable ic_editbutton.</summary>
			public const int ic_editbutton = 2130837803;
			
			/// <summary>Drawable ic_editbutton_large.</summary>
			public const int ic_editbutton_large = 2130837804;
			
			/// <summary>Drawable ic_edmfast.</summary>
			public const int ic_edmfast = 2130837805;
			
			/// <summary>Drawable ic_edmstd.</summary>
			public const int ic_edmstd = 2130837806;
			
			/// <summary>Drawable ic_edmtrk.</summary>
			public const int ic_edmtrk = 2130837807;
			
			/// <summary>Drawable ic_ell.</summary>
			public const int ic_ell = 2130837808;
			
			/// <summary>Drawable ic_elllock.</summary>
			public const int ic_elllock = 2130837809;
			
			/// <summary>Drawable ic_error.</summary>
			public const int ic_error = 2130837810;
			
			/// <summary>Drawable ic_extdocs.</summary>
			public const int ic_extdocs = 2130837811;
			
			/// <summary>Drawable ic_extdocs_o.</summary>
			public const int ic_extdocs_o = 2130837812;
			
			/// <summary>Drawable ic_ezicat.</summary>
			public const int ic_ezicat = 2130837813;
			
			/// <summary>Drawable ic_ezicatoff.</summary>
			public const int ic_ezicatoff = 2130837814;
			
			/// <summary>Drawable ic_ezicaton.</summary>
			public const int ic_ezicaton = 2130837815;
			
			/// <summary>Drawable ic_flag_picture.</summary>
			public const int ic_flag_picture = 2130837816;
			
			/// <summary>Drawable ic_folder.</summary>
			public const int ic_folder = 2130837817;
			
			/// <summary>Drawable ic_folder_up.</summary>
			public const int ic_folder_up = 2130837818;
			
			/// <summary>Drawable ic_folders.</summary>
			public const int ic_folders = 2130837819;
			
			/// <summary>Drawable ic_folders_g.</summary>
			public const int ic_folders_g = 2130837820;
			
			/// <summary>Drawable ic_gdrive.</summary>
			public const int ic_gdrive = 2130837821;
			
			/// <summary>Drawable ic_gis.</summary>
			public const int ic_gis = 2130837822;
			
			/// <summary>Drawable ic_gis_w.</summary>
			public const int ic_gis_w = 2130837823;
			
			/// <summary>Drawable ic_gisattribute_bool.</summary>
			public const int ic_gisattribute_bool = 2130837824;
			
			/// <summary>Drawable ic_gisattribute_num.</summary>
			public const int ic_gisattribute_num = 2130837825;
			
			/// <summary>Drawable ic_gisattribute_real.</summary>
			public const int ic_gisattribute_real = 2130837826;
			
			/// <summary>Drawable ic_gisattribute_text.</summary>
			public const int ic_gisattribute_text = 2130837827;
			
			/// <summary>Drawable ic_gisattribute_title.</summary>
			public const int ic_gisattribute_title = 2130837828;
			
			/// <summary>Drawable ic_gps.</summary>
			public const int ic_gps = 2130837829;
			
			/// <summary>Drawable ic_gps_collaborative.</summary>
			public const int ic_gps_collaborative = 2130837830;
			
			/// <summary>Drawable ic_gps_rotate.</summary>
			public const int ic_gps_rotate = 2130837831;
			
			/// <summary>Drawable ic_gps_w.</summary>
			public const int ic_gps_w = 2130837832;
			
			/// <summary>Drawable ic_gpsalignoff.</summary>
			public const int ic_gpsalignoff = 2130837833;
			
			/// <summary>Drawable ic_gpsBase.</summary>
			public const int ic_gpsBase = 2130837834;
			
			/// <summary>Drawable ic_gpsBase_o.</summary>
			public const int ic_gpsBase_o = 2130837835;
			
			/// <summary>Drawable ic_gpsBase_w.</summary>
			public const int ic_gpsBase_w = 2130837836;
			
			/// <summary>Drawable ic_gpsBaseAuto_o.</summary>
			public const int ic_gpsBaseAuto_o = 2130837837;
			
			/// <summary>Drawable ic_gpsBaseCurr_o.</summary>
			public const int ic_gpsBaseCurr_o = 2130837838;
			
			/// <summary>Drawable ic_gpsBaseKnown_o.</summary>
			public const int ic_gpsBaseKnown_o = 2130837839;
			
			/// <summary>Drawable ic_gpsBasePrev_o.</summary>
			public const int ic_gpsBasePrev_o = 2130837840;
			
			/// <summary>Drawable ic_gpsdistdist.</summary>
			public const int ic_gpsdistdist = 2130837841;
			
			/// <summary>Drawable ic_gpsGPRS.</summary>
			public const int ic_gpsGPRS = 2130837842;
			
			/// <summary>Drawable ic_gpsoff.</summary>
			public const int ic_gpsoff = 2130837843;
			
			/// <summary>Drawable ic_gpson.</summary>
			public const int ic_gpson = 2130837844;
			
			/// <summary>Drawable ic_gpsRadio.</summary>
			public const int ic_gpsRadio = 2130837845;
			
			/// <summary>Drawable ic_HAL.</summary>
			public const int ic_HAL = 2130837846;
			
			/// <summary>Drawable ic_HALs.</summary>
			public const int ic_HALs = 2130837847;
			
			/// <summary>Drawable ic_HALw.</summary>
			public const int ic_HALw = 2130837848;
			
			/// <summary>Drawable ic_hgps_w.</summary>
			public const int ic_hgps_w = 2130837849;
			
			/// <summary>Drawable ic_hidden_algoff.</summary>
			public const int ic_hidden_algoff = 2130837850;
			
			/// <summary>Drawable ic_hidden_pnt.</summary>
			public const int ic_hidden_pnt = 2130837851;
			
			/// <summary>Drawable ic_highPrec.</summary>
			public const int ic_highPrec = 2130837852;
			
			/// <summary>Drawable ic_home.</summary>
			public const int ic_home = 2130837853;
			
			/// <summary>Drawable ic_import.</summary>
			public const int ic_import = 2130837854;
			
			/// <summary>Drawable ic_import_w.</summary>
			public const int ic_import_w = 2130837855;
			
			/// <summary>Drawable ic_importdat.</summary>
			public const int ic_importdat = 2130837856;
			
			/// <summary>Drawable ic_importemp.</summary>
			public const int ic_importemp = 2130837857;
			
			/// <summary>Drawable ic_info.</summary>
			public const int ic_info = 2130837858;
			
			/// <summary>Drawable ic_info2_b.</summary>
			public const int ic_info2_b = 2130837859;
			
			/// <summary>Drawable ic_info_b.</summary>
			public const int ic_info_b = 2130837860;
			
			/// <summary>Drawable ic_inplace.</summary>
			public const int ic_inplace = 2130837861;
			
			/// <summary>Drawable ic_key_backspace.</summary>
			public const int ic_key_backspace = 2130837862;
			
			/// <summary>Drawable ic_key_space.</summary>
			public const int ic_key_space = 2130837863;
			
			/// <summary>Drawable ic_keyalpha.</summary>
			public const int ic_keyalpha = 2130837864;
			
			/// <summary>Drawable ic_keynum.</summary>
			public const int ic_keynum = 2130837865;
			
			/// <summary>Drawable ic_labelarbg9p.</summary>
			public const int ic_labelarbg9p = 2130837866;
			
			/// <summary>Drawable ic_labelbg.</summary>
			public const int ic_labelbg = 2130837867;
			
			/// <summary>Drawable ic_labelbg9p.</summary>
			public const int ic_labelbg9p = 2130837868;
			
			/// <summary>Drawable ic_labelselbg9p.</summary>
			public const int ic_labelselbg9p = 2130837869;
			
			/// <summary>Drawable ic_laserp.</summary>
			public const int ic_laserp = 2130837870;
			
			/// <summary>Drawable ic_layer_off.</summary>
			public const int ic_layer_off = 2130837871;
			
			/// <summary>Drawable ic_layer_on.</summary>
			public const int ic_layer_on = 2130837872;
			
			/// <summary>Drawable ic_layeriso.</summary>
			public const int ic_layeriso = 2130837873;
			
			/// <summary>Drawable ic_layers.</summary>
			public const int ic_layers = 2130837874;
			
			/// <summary>Drawable ic_leftdir.</summary>
			public const int ic_leftdir = 2130837875;
			
			/// <summary>Drawable ic_leftdir_b.</summary>
			public const int ic_leftdir_b = 2130837876;
			
			/// <summary>Drawable ic_level.</summary>
			public const int ic_level = 2130837877;
			
			/// <summary>Drawable ic_levelpole.</summary>
			public const int ic_levelpole = 2130837878;
			
			/// <summary>Drawable ic_linework.</summary>
			public const int ic_linework = 2130837879;
			
			/// <summary>Drawable ic_linework_active.</summary>
			public const int ic_linework_active = 2130837880;
			
			/// <summary>Drawable ic_linework_active_selected.</summary>
			public const int ic_linework_active_selected = 2130837881;
			
			/// <summary>Drawable ic_linework_active_w.</summary>
			public const int ic_linework_active_w = 2130837882;
			
			/// <summary>Drawable ic_linework_add.</summary>
			public const int ic_linework_add = 2130837883;
			
			/// <summary>Drawable ic_linework_arc_active.</summary>
			public const int ic_linework_arc_active = 2130837884;
			
			/// <summary>Drawable ic_linework_arc_active_selected.</summary>
			public const int ic_linework_arc_active_selected = 2130837885;
			
			/// <summary>Drawable ic_linework_arc_active_w.</summary>
			public const int ic_linework_arc_active_w = 2130837886;
			
			/// <summary>Drawable ic_linework_arc_start.</summary>
			public const int ic_linework_arc_start = 2130837887;
			
			/// <summary>Drawable ic_linework_arc_start_selected.</summary>
			public const int ic_linework_arc_start_selected = 2130837888;
			
			/// <summary>Drawable ic_linework_arc_start_w.</summary>
			public const int ic_linework_arc_start_w = 2130837889;
			
			/// <summary>Drawable ic_linework_remove.</summary>
			public const int ic_linework_remove = 2130837890;
			
			/// <summary>Drawable ic_linework_samedir.</summary>
			public const int ic_linework_samedir = 2130837891;
			
			/// <summary>Drawable ic_linework_samedir_pause.</summary>
			public const int ic_linework_samedir_pause = 2130837892;
			
			/// <summary>Drawable ic_linework_start.</summary>
			public const int ic_linework_start = 2130837893;
			
			/// <summary>Drawable ic_linework_start_selected.</summary>
			public const int ic_linework_start_selected = 2130837894;
			
			/// <summary>Drawable ic_linework_start_w.</summary>
			public const int ic_linework_start_w = 2130837895;
			
			/// <summary>Drawable ic_linework_zigzag.</summary>
			public const int ic_linework_zigzag = 2130837896;
			
			/// <summary>Drawable ic_linework_zigzag_pause.</summary>
			public const int ic_linework_zigzag_pause = 2130837897;
			
			/// <summary>Drawable ic_list.</summary>
			public const int ic_list = 2130837898;
			
			/// <summary>Drawable ic_llhnez.</summary>
			public const int ic_llhnez = 2130837899;
			
			/// <summary>Drawable ic_localsys.</summary>
			public const int ic_localsys = 2130837900;
			
			/// <summary>Drawable ic_lock.</summary>
			public const int ic_lock = 2130837901;
			
			/// <summary>Drawable ic_logo.</summary>
			public const int ic_logo = 2130837902;
			
			/// <summary>Drawable ic_logo3_b.</summary>
			public const int ic_logo3_b = 2130837903;
			
			/// <summary>Drawable ic_logo_b.</summary>
			public const int ic_logo_b = 2130837904;
			
			/// <summary>Drawable ic_logo_full.</summary>
			public const int ic_logo_full = 2130837905;
			
			/// <summary>Drawable ic_logotrial.</summary>
			public const int ic_logotrial = 2130837906;
			
			/// <summary>Drawable ic_logotrial_b.</summary>
			public const int ic_logotrial_b = 2130837907;
			
			/// <summary>Drawable ic_logotrial_full.</summary>
			public const int ic_logotrial_full = 2130837908;
			
			/// <summary>Drawable ic_lowPrec.</summary>
			public const int ic_lowPrec = 2130837909;
			
			/// <summary>Drawable ic_lwline.</summary>
			public const int ic_lwline = 2130837910;
			
			/// <summary>Drawable ic_lwpoint.</summary>
			public const int ic_lwpoint = 2130837911;
			
			/// <summary>Drawable ic_map.</summary>
			public const int ic_map = 2130837912;
			
			/// <summary>Drawable ic_map_add_w.</summary>
			public const int ic_map_add_w = 2130837913;
			
			/// <summary>Drawable ic_map_b.</summary>
			public const int ic_map_b = 2130837914;
			
			/// <summary>Drawable ic_map_marker.</summary>
			public const int ic_map_marker = 2130837915;
			
			/// <summary>Drawable ic_map_marker_bad.</summary>
			public const int ic_map_marker_bad = 2130837916;
			
			/// <summary>Drawable ic_map_w.</summary>
			public const int ic_map_w = 2130837917;
			
			/// <summary>Drawable ic_mapLocalize.</summary>
			public const int ic_mapLocalize = 2130837918;
			
			/// <summary>Drawable ic_mapLocalizePressed.</summary>
			public const int ic_mapLocalizePressed = 2130837919;
			
			/// <summary>Drawable ic_mapMap.</summary>
			public const int ic_mapMap = 2130837920;
			
			/// <summary>Drawable ic_mapMapPressed.</summary>
			public const int ic_mapMapPressed = 2130837921;
			
			/// <summary>Drawable ic_mapSat.</summary>
			public const int ic_mapSat = 2130837922;
			
			/// <summary>Drawable ic_mapSettings.</summary>
			public const int ic_mapSettings = 2130837923;
			
			/// <summary>Drawable ic_mapStreetView.</summary>
			public const int ic_mapStreetView = 2130837924;
			
			/// <summary>Drawable ic_masterPoint.</summary>
			public const int ic_masterPoint = 2130837925;
			
			/// <summary>Drawable ic_measreg.</summary>
			public const int ic_measreg = 2130837926;
			
			/// <summary>Drawable ic_measure.</summary>
			public const int ic_measure = 2130837927;
			
			/// <summary>Drawable ic_measure_b.</summary>
			public const int ic_measure_b = 2130837928;
			
			/// <summary>Drawable ic_measure_o.</summary>
			public const int ic_measure_o = 2130837929;
			
			/// <summary>Drawable ic_measureauto_o.</summary>
			public const int ic_measureauto_o = 2130837930;
			
			/// <summary>Drawable ic_measurestat_o.</summary>
			public const int ic_measurestat_o = 2130837931;
			
			/// <summary>Drawable ic_menu_compass.</summary>
			public const int ic_menu_compass = 2130837932;
			
			/// <summary>Drawable ic_menu_mapmode.</summary>
			public const int ic_menu_mapmode = 2130837933;
			
			/// <summary>Drawable ic_menu_more.</summary>
			public const int ic_menu_more = 2130837934;
			
			/// <summary>Drawable ic_menu_mylocation.</summary>
			public const int ic_menu_mylocation = 2130837935;
			
			/// <summary>Drawable ic_menu_offline.</summary>
			public const int ic_menu_offline = 2130837936;
			
			/// <summary>Drawable ic_miniPrism.</summary>
			public const int ic_miniPrism = 2130837937;
			
			/// <summary>Drawable ic_miniprism360.</summary>
			public const int ic_miniprism360 = 2130837938;
			
			/// <summary>Drawable ic_misurate.</summary>
			public const int ic_misurate = 2130837939;
			
			/// <summary>Drawable ic_Mode01FreeStation.</summary>
			public const int ic_Mode01FreeStation = 2130837940;
			
			/// <summary>Drawable ic_Mode02FreeStation.</summary>
			public const int ic_Mode02FreeStation = 2130837941;
			
			/// <summary>Drawable ic_Mode03FreeStation.</summary>
			public const int ic_Mode03FreeStation = 2130837942;
			
			/// <summary>Drawable ic_monitor_bad.</summary>
			public const int ic_monitor_bad = 2130837943;
			
			/// <summary>Drawable ic_monitor_ok.</summary>
			public const int ic_monitor_ok = 2130837944;
			
			/// <summary>Drawable ic_MoveDown.</summary>
			public const int ic_MoveDown = 2130837945;
			
			/// <summary>Drawable ic_MoveLeft.</summary>
			public const int ic_MoveLeft = 2130837946;
			
			/// <summary>Drawable ic_MoveRight.</summary>
			public const int ic_MoveRight = 2130837947;
			
			/// <summary>Drawable ic_MoveUp.</summary>
			public const int ic_MoveUp = 2130837948;
			
			/// <summary>Drawable ic_navlight.</summary>
			public const int ic_navlight = 2130837949;
			
			/// <summary>Drawable ic_next.</summary>
			public const int ic_next = 2130837950;
			
			/// <summary>Drawable ic_next_b.</summary>
			public const int ic_next_b = 2130837951;
			
			/// <summary>Drawable ic_next_simple.</summary>
			public const int ic_next_simple = 2130837952;
			
			/// <summary>Drawable ic_next_simple_b.</summary>
			public const int ic_next_simple_b = 2130837953;
			
			/// <summary>Drawable ic_next_small_b.</summary>
			public const int ic_next_small_b = 2130837954;
			
			/// <summary>Drawable ic_next_small_w.</summary>
			public const int ic_next_small_w = 2130837955;
			
			/// <summary>Drawable ic_nezllh.</summary>
			public const int ic_nezllh = 2130837956;
			
			/// <summary>Drawable ic_north.</summary>
			public const int ic_north = 2130837957;
			
			/// <summary>Drawable ic_north_o.</summary>
			public const int ic_north_o = 2130837958;
			
			/// <summary>Drawable ic_NoRTKCorr.</summary>
			public const int ic_NoRTKCorr = 2130837959;
			
			/// <summary>Drawable ic_NoRTKCorr16.</summary>
			public const int ic_NoRTKCorr16 = 2130837960;
			
			/// <summary>Drawable ic_note.</summary>
			public const int ic_note = 2130837961;
			
			/// <summary>Drawable ic_notify_download.</summary>
			public const int ic_notify_download = 2130837962;
			
			/// <summary>Drawable ic_notuseh.</summary>
			public const int ic_notuseh = 2130837963;
			
			/// <summary>Drawable ic_notusev.</summary>
			public const int ic_notusev = 2130837964;
			
			/// <summary>Drawable ic_ntrip.</summary>
			public const int ic_ntrip = 2130837965;
			
			/// <summary>Drawable ic_null.</summary>
			public const int ic_null = 2130837966;
			
			/// <summary>Drawable ic_null_bottom.</summary>
			public const int ic_null_bottom = 2130837967;
			
			/// <summary>Drawable ic_off.</summary>
			public const int ic_off = 2130837968;
			
			/// <summary>Drawable ic_ok.</summary>
			public const int ic_ok = 2130837969;
			
			/// <summary>Drawable ic_on.</summary>
			public const int ic_on = 2130837970;
			
			/// <summary>Drawable ic_on_b.</summary>
			public const int ic_on_b = 2130837971;
			
			/// <summary>Drawable ic_on_disabled.</summary>
			public const int ic_on_disabled = 2130837972;
			
			/// <summary>Drawable ic_osnapCenter.</summary>
			public const int ic_osnapCenter = 2130837973;
			
			/// <summary>Drawable ic_osnapExtreme.</summary>
			public const int ic_osnapExtreme = 2130837974;
			
			/// <summary>Drawable ic_osnapInter.</summary>
			public const int ic_osnapInter = 2130837975;
			
			/// <summary>Drawable ic_osnapMedium.</summary>
			public const int ic_osnapMedium = 2130837976;
			
			/// <summary>Drawable ic_osnapNode.</summary>
			public const int ic_osnapNode = 2130837977;
			
			/// <summary>Drawable ic_osnapPerp.</summary>
			public const int ic_osnapPerp = 2130837978;
			
			/// <summary>Drawable ic_osnapTang.</summary>
			public const int ic_osnapTang = 2130837979;
			
			/// <summary>Drawable ic_pause.</summary>
			public const int ic_pause = 2130837980;
			
			/// <summary>Drawable ic_pf.</summary>
			public const int ic_pf = 2130837981;
			
			/// <summary>Drawable ic_phone.</summary>
			public const int ic_phone = 2130837982;
			
			/// <summary>Drawable ic_picpointalign.</summary>
			public const int ic_picpointalign = 2130837983;
			
			/// <summary>Drawable ic_plan_and_compass.</summary>
			public const int ic_plan_and_compass = 2130837984;
			
			/// <summary>Drawable ic_play.</summary>
			public const int ic_play = 2130837985;
			
			/// <summary>Drawable ic_plusone_medium_off_client.</summary>
			public const int ic_plusone_medium_off_client = 2130837986;
			
			/// <summary>Drawable ic_plusone_small_off_client.</summary>
			public const int ic_plusone_small_off_client = 2130837987;
			
			/// <summary>Drawable ic_plusone_standard_off_client.</summary>
			public const int ic_plusone_standard_off_client = 2130837988;
			
			/// <summary>Drawable ic_plusone_tall_off_client.</summary>
			public const int ic_plusone_tall_off_client = 2130837989;
			
			/// <summary>Drawable ic_point_monitor_o.</summary>
			public const int ic_point_monitor_o = 2130837990;
			
			/// <summary>Drawable ic_prev_simple_b.</summary>
			public const int ic_prev_simple_b = 2130837991;
			
			/// <summary>Drawable ic_prism.</summary>
			public const int ic_prism = 2130837992;
			
			/// <summary>Drawable ic_prism_w.</summary>
			public const int ic_prism_w = 2130837993;
			
			/// <summary>Drawable ic_prismlr_w.</summary>
			public const int ic_prismlr_w = 2130837994;
			
			/// <summary>Drawable ic_props_w.</summary>
			public const int ic_props_w = 2130837995;
			
			/// <summary>Drawable ic_province.</summary>
			public const int ic_province = 2130837996;
			
			/// <summary>Drawable ic_ptAverage.</summary>
			public const int ic_ptAverage = 2130837997;
			
			/// <summary>Drawable ic_ptBase.</summary>
			public const int ic_ptBase = 2130837998;
			
			/// <summary>Drawable ic_ptCogo.</summary>
			public const int ic_ptCogo = 2130837999;
			
			/// <summary>Drawable ic_ptGPSStakeout.</summary>
			public const int ic_ptGPSStakeout = 2130838000;
			
			/// <summary>Drawable ic_ptGPSStatic.</summary>
			public const int ic_ptGPSStatic = 2130838001;
			
			/// <summary>Drawable ic_ptImport.</summary>
			public const int ic_ptImport = 2130838002;
			
			/// <summary>Drawable ic_ptTape.</summary>
			public const int ic_ptTape = 2130838003;
			
			/// <summary>Drawable ic_ptTps.</summary>
			public const int ic_ptTps = 2130838004;
			
			/// <summary>Drawable ic_ptTpsRL.</summary>
			public const int ic_ptTpsRL = 2130838005;
			
			/// <summary>Drawable ic_ptTPSStakeout.</summary>
			public const int ic_ptTPSStakeout = 2130838006;
			
			/// <summary>Drawable ic_ptUser.</summary>
			public const int ic_ptUser = 2130838007;
			
			/// <summary>Drawable ic_qualitybad.</summary>
			public const int ic_qualitybad = 2130838008;
			
			/// <summary>Drawable ic_qualityok.</summary>
			public const int ic_qualityok = 2130838009;
			
			/// <summary>Drawable ic_quickfix.</summary>
			public const int ic_quickfix = 2130838010;
			
			/// <summary>Drawable ic_quit.</summary>
			public const int ic_quit = 2130838011;
			
			/// <summary>Drawable ic_rating_bad.</summary>
			public const int ic_rating_bad = 2130838012;
			
			/// <summary>Drawable ic_rating_good.</summary>
			public const int ic_rating_good = 2130838013;
			
			/// <summary>Drawable ic_refline_end.</summary>
			public const int ic_refline_end = 2130838014;
			
			/// <summary>Drawable ic_refline_fromend.</summary>
			public const int ic_refline_fromend = 2130838015;
			
			/// <summary>Drawable ic_refline_fromstart.</summary>
			public const int ic_refline_fromstart = 2130838016;
			
			/// <summary>Drawable ic_refline_left.</summary>
			public const int ic_refline_left = 2130838017;
			
			/// <summary>Drawable ic_refline_on.</summary>
			public const int ic_refline_on = 2130838018;
			
			/// <summary>Drawable ic_refline_right.</summary>
			public const int ic_refline_right = 2130838019;
			
			/// <summary>Drawable ic_refline_start.</summary>
			public const int ic_refline_start = 2130838020;
			
			/// <summary>Drawable ic_reflineelev_down.</summary>
			public const int ic_reflineelev_down = 2130838021;
			
			/// <summary>Drawable ic_reflineelev_end.</summary>
			public const int ic_reflineelev_end = 2130838022;
			
			/// <summary>Drawable ic_reflineelev_interp.</summary>
			public const int ic_reflineelev_interp = 2130838023;
			
			/// <summary>Drawable ic_reflineelev_on.</summary>
			public const int ic_reflineelev_on = 2130838024;
			
			/// <summary>Drawable ic_reflineelev_start.</summary>
			public const int ic_reflineelev_start = 2130838025;
			
			/// <summary>Drawable ic_reflineelev_up.</summary>
			public const int ic_reflineelev_up = 2130838026;
			
			/// <summary>Drawable ic_refpoint_monitor_o.</summary>
			public const int ic_refpoint_monitor_o = 2130838027;
			
			/// <summary>Drawable ic_refresh.</summary>
			public const int ic_refresh = 2130838028;
			
			/// <summary>Drawable ic_reftarget.</summary>
			public const int ic_reftarget = 2130838029;
			
			/// <summary>Drawable ic_reftps.</summary>
			public const int ic_reftps = 2130838030;
			
			/// <summary>Drawable ic_remote.</summary>
			public const int ic_remote = 2130838031;
			
			/// <summary>Drawable ic_remotepoint.</summary>
			public const int ic_remotepoint = 2130838032;
			
			/// <summary>Drawable ic_repstakeaxis.</summary>
			public const int ic_repstakeaxis = 2130838033;
			
			/// <summary>Drawable ic_repstakeline.</summary>
			public const int ic_repstakeline = 2130838034;
			
			/// <summary>Drawable ic_repstakeoutsurf.</summary>
			public const int ic_repstakeoutsurf = 2130838035;
			
			/// <summary>Drawable ic_repstakepnt.</summary>
			public const int ic_repstakepnt = 2130838036;
			
			/// <summary>Drawable ic_repstakeslope.</summary>
			public const int ic_repstakeslope = 2130838037;
			
			/// <summary>Drawable ic_reticle.</summary>
			public const int ic_reticle = 2130838038;
			
			/// <summary>Drawable ic_rightdir.</summary>
			public const int ic_rightdir = 2130838039;
			
			/// <summary>Drawable ic_rightdir_b.</summary>
			public const int ic_rightdir_b = 2130838040;
			
			/// <summary>Drawable ic_rl.</summary>
			public const int ic_rl = 2130838041;
			
			/// <summary>Drawable ic_Road.</summary>
			public const int ic_Road = 2130838042;
			
			/// <summary>Drawable ic_roundprism.</summary>
			public const int ic_roundprism = 2130838043;
			
			/// <summary>Drawable ic_RTKCorr.</summary>
			public const int ic_RTKCorr = 2130838044;
			
			/// <summary>Drawable ic_satlist.</summary>
			public const int ic_satlist = 2130838045;
			
			/// <summary>Drawable ic_satlistoff.</summary>
			public const int ic_satlistoff = 2130838046;
			
			/// <summary>Drawable ic_sats.</summary>
			public const int ic_sats = 2130838047;
			
			/// <summary>Drawable ic_save.</summary>
			public const int ic_save = 2130838048;
			
			/// <summary>Drawable ic_save_g.</summary>
			public const int ic_save_g = 2130838049;
			
			/// <summary>Drawable ic_scalefactor.</summary>
			public const int ic_scalefactor = 2130838050;
			
			/// <summary>Drawable ic_scanner.</summary>
			public const int ic_scanner = 2130838051;
			
			/// <summary>Drawable ic_search.</summary>
			public const int ic_search = 2130838052;
			
			/// <summary>Drawable ic_search_left.</summary>
			public const int ic_search_left = 2130838053;
			
			/// <summary>Drawable ic_search_right.</summary>
			public const int ic_search_right = 2130838054;
			
			/// <summary>Drawable ic_search_win.</summary>
			public const int ic_search_win = 2130838055;
			
			/// <summary>Drawable ic_select.</summary>
			public const int ic_select = 2130838056;
			
			/// <summary>Drawable ic_send_msg.</summary>
			public const int ic_send_msg = 2130838057;
			
			/// <summary>Drawable ic_settings.</summary>
			public const int ic_settings = 2130838058;
			
			/// <summary>Drawable ic_settings_o.</summary>
			public const int ic_settings_o = 2130838059;
			
			/// <summary>Drawable ic_share.</summary>
			public const int ic_share = 2130838060;
			
			/// <summary>Drawable ic_share_3.</summary>
			public const int ic_share_3 = 2130838061;
			
			/// <summary>Drawable ic_share_g.</summary>
			public const int ic_share_g = 2130838062;
			
			/// <summary>Drawable ic_share_w.</summary>
			public const int ic_share_w = 2130838063;
			
			/// <summary>Drawable ic_sharedat.</summary>
			public const int ic_sharedat = 2130838064;
			
			/// <summary>Drawable ic_shield.</summary>
			public const int ic_shield = 2130838065;
			
			/// <summary>Drawable ic_shield_b.</summary>
			public const int ic_shield_b = 2130838066;
			
			/// <summary>Drawable ic_shield_w.</summary>
			public const int ic_shield_w = 2130838067;
			
			/// <summary>Drawable ic_skydrive.</summary>
			public const int ic_skydrive = 2130838068;
			
			/// <summary>Drawable ic_SmartPoleGPS.</summary>
			public const int ic_SmartPoleGPS = 2130838069;
			
			/// <summary>Drawable ic_SmartPoleGPSg.</summary>
			public const int ic_SmartPoleGPSg = 2130838070;
			
			/// <summary>Drawable ic_SmartPoleTPS.</summary>
			public const int ic_SmartPoleTPS = 2130838071;
			
			/// <summary>Drawable ic_SmartPoleTPSg.</summary>
			public const int ic_SmartPoleTPSg = 2130838072;
			
			/// <summary>Drawable ic_SortDatAsc.</summary>
			public const int ic_SortDatAsc = 2130838073;
			
			/// <summary>Drawable ic_SortDatDesc.</summary>
			public const int ic_SortDatDesc = 2130838074;
			
			/// <summary>Drawable ic_SortNameAsc.</summary>
			public const int ic_SortNameAsc = 2130838075;
			
			/// <summary>Drawable ic_SortNameDesc.</summary>
			public const int ic_SortNameDesc = 2130838076;
			
			/// <summary>Drawable ic_speed32.</summary>
			public const int ic_speed32 = 2130838077;
			
			/// <summary>Drawable ic_square_orange.</summary>
			public const int ic_square_orange = 2130838078;
			
			/// <summary>Drawable ic_stakeArrow.</summary>
			public const int ic_stakeArrow = 2130838079;
			
			/// <summary>Drawable ic_stakeBack.</summary>
			public const int ic_stakeBack = 2130838080;
			
			/// <summary>Drawable ic_stakeDown.</summary>
			public const int ic_stakeDown = 2130838081;
			
			/// <summary>Drawable ic_stakeDownRefSurface.</summary>
			public const int ic_stakeDownRefSurface = 2130838082;
			
			/// <summary>Drawable ic_stakedpoint.</summary>
			public const int ic_stakedpoint = 2130838083;
			
			/// <summary>Drawable ic_stakeForward.</summary>
			public const int ic_stakeForward = 2130838084;
			
			/// <summary>Drawable ic_stakeLeft.</summary>
			public const int ic_stakeLeft = 2130838085;
			
			/// <summary>Drawable ic_stakenext.</summary>
			public const int ic_stakenext = 2130838086;
			
			/// <summary>Drawable ic_stakeno.</summary>
			public const int ic_stakeno = 2130838087;
			
			/// <summary>Drawable ic_stakeok.</summary>
			public const int ic_stakeok = 2130838088;
			
			/// <summary>Drawable ic_stakeOnBF.</summary>
			public const int ic_stakeOnBF = 2130838089;
			
			/// <summary>Drawable ic_stakeOnLR.</summary>
			public const int ic_stakeOnLR = 2130838090;
			
			/// <summary>Drawable ic_stakeOnZ.</summary>
			public const int ic_stakeOnZ = 2130838091;
			
			/// <summary>Drawable ic_stakeOnZRefSurface.</summary>
			public const int ic_stakeOnZRefSurface = 2130838092;
			
			/// <summary>Drawable ic_stakeout.</summary>
			public const int ic_stakeout = 2130838093;
			
			/// <summary>Drawable ic_stakeout_g.</summary>
			public const int ic_stakeout_g = 2130838094;
			
			/// <summary>Drawable ic_stakeout_w.</summary>
			public const int ic_stakeout_w = 2130838095;
			
			/// <summary>Drawable ic_stakeoutline.</summary>
			public const int ic_stakeoutline = 2130838096;
			
			/// <summary>Drawable ic_stakeoutoff.</summary>
			public const int ic_stakeoutoff = 2130838097;
			
			/// <summary>Drawable ic_stakeoutrep_o.</summary>
			public const int ic_stakeoutrep_o = 2130838098;
			
			/// <summary>Drawable ic_stakeoutrep_w.</summary>
			public const int ic_stakeoutrep_w = 2130838099;
			
			/// <summary>Drawable ic_stakeoutsun.</summary>
			public const int ic_stakeoutsun = 2130838100;
			
			/// <summary>Drawable ic_stakeoutsun_b.</summary>
			public const int ic_stakeoutsun_b = 2130838101;
			
			/// <summary>Drawable ic_stakeoutsun_r.</summary>
			public const int ic_stakeoutsun_r = 2130838102;
			
			/// <summary>Drawable ic_stakeoutsurf.</summary>
			public const int ic_stakeoutsurf = 2130838103;
			
			/// <summary>Drawable ic_stakeoutsurf_g.</summary>
			public const int ic_stakeoutsurf_g = 2130838104;
			
			/// <summary>Drawable ic_stakeRight.</summary>
			public const int ic_stakeRight = 2130838105;
			
			/// <summary>Drawable ic_stakeUp.</summary>
			public const int ic_stakeUp = 2130838106;
			
			/// <summary>Drawable ic_stakeUpRefSurface.</summary>
			public const int ic_stakeUpRefSurface = 2130838107;
			
			/// <summary>Drawable ic_StkSlpLeftDownGoUp.</summary>
			public const int ic_StkSlpLeftDownGoUp = 2130838108;
			
			/// <summary>Drawable ic_StkSlpLeftGoLeft.</summary>
			public const int ic_StkSlpLeftGoLeft = 2130838109;
			
			/// <summary>Drawable ic_StkSlpLeftGoRight.</summary>
			public const int ic_StkSlpLeftGoRight = 2130838110;
			
			/// <summary>Drawable ic_StkSlpLeftOk.</summary>
			public const int ic_StkSlpLeftOk = 2130838111;
			
			/// <summary>Drawable ic_StkSlpLeftPerpCutDown.</summary>
			public const int ic_StkSlpLeftPerpCutDown = 2130838112;
			
			/// <summary>Drawable ic_StkSlpLeftPerpCutUp.</summary>
			public const int ic_StkSlpLeftPerpCutUp = 2130838113;
			
			/// <summary>Drawable ic_StkSlpLeftPerpFillDown.</summary>
			public const int ic_StkSlpLeftPerpFillDown = 2130838114;
			
			/// <summary>Drawable ic_StkSlpLeftPerpFillUp.</summary>
			public const int ic_StkSlpLeftPerpFillUp = 2130838115;
			
			/// <summary>Drawable ic_StkSlpLeftUpGoDown.</summary>
			public const int ic_StkSlpLeftUpGoDown = 2130838116;
			
			/// <summary>Drawable ic_StkSlpRightDownGoUp.</summary>
			public const int ic_StkSlpRightDownGoUp = 2130838117;
			
			/// <summary>Drawable ic_StkSlpRightGoLeft.</summary>
			public const int ic_StkSlpRightGoLeft = 2130838118;
			
			/// <summary>Drawable ic_StkSlpRightGoRight.</summary>
			public const int ic_StkSlpRightGoRight = 2130838119;
			
			/// <summary>Drawable ic_StkSlpRightOk.</summary>
			public const int ic_StkSlpRightOk = 2130838120;
			
			/// <summary>Drawable ic_StkSlpRightPerpCutDown.</summary>
			public const int ic_StkSlpRightPerpCutDown = 2130838121;
			
			/// <summary>Drawable ic_StkSlpRightPerpCutUp.</summary>
			public const int ic_StkSlpRightPerpCutUp = 2130838122;
			
			/// <summary>Drawable ic_StkSlpRightPerpFillDown.</summary>
			public const int ic_StkSlpRightPerpFillDown = 2130838123;
			
			/// <summary>Drawable ic_StkSlpRightPerpFillUp.</summary>
			public const int ic_StkSlpRightPerpFillUp = 2130838124;
			
			/// <summary>Drawable ic_StkSlpRightUpGoDown.</summary>
			public const int ic_StkSlpRightUpGoDown = 2130838125;
			
			/// <summary>Drawable ic_stop.</summary>
			public const int ic_stop = 2130838126;
			
			/// <summary>Drawable ic_streetview.</summary>
			public const int ic_streetview = 2130838127;
			
			/// <summary>Drawable ic_sun_o.</summary>
			public const int ic_sun_o = 2130838128;
			
			/// <summary>Drawable ic_surface.</summary>
			public const int ic_surface = 2130838129;
			
			/// <summary>Drawable ic_swaptriangle.</summary>
			public const int ic_swaptriangle = 2130838130;
			
			/// <summary>Drawable ic_symbols_w.</summary>
			public const int ic_symbols_w = 2130838131;
			
			/// <summary>Drawable ic_table_o.</summary>
			public const int ic_table_o = 2130838132;
			
			/// <summary>Drawable ic_tape.</summary>
			public const int ic_tape = 2130838133;
			
			/// <summary>Drawable ic_targeth.</summary>
			public const int ic_targeth = 2130838134;
			
			/// <summary>Drawable ic_topopoint.</summary>
			public const int ic_topopoint = 2130838135;
			
			/// <summary>Drawable ic_topopoint32.</summary>
			public const int ic_topopoint32 = 2130838136;
			
			/// <summary>Drawable ic_topopoint_b.</summary>
			public const int ic_topopoint_b = 2130838137;
			
			/// <summary>Drawable ic_topopoint_r.</summary>
			public const int ic_topopoint_r = 2130838138;
			
			/// <summary>Drawable ic_tps.</summary>
			public const int ic_tps = 2130838139;
			
			/// <summary>Drawable ic_tps2_w.</summary>
			public const int ic_tps2_w = 2130838140;
			
			/// <summary>Drawable ic_tps32.</summary>
			public const int ic_tps32 = 2130838141;
			
			/// <summary>Drawable ic_tps3_w.</summary>
			public const int ic_tps3_w = 2130838142;
			
			/// <summary>Drawable ic_tps48.</summary>
			public const int ic_tps48 = 2130838143;
			
			/// <summary>Drawable ic_tps_o.</summary>
			public const int ic_tps_o = 2130838144;
			
			/// <summary>Drawable ic_tps_w.</summary>
			public const int ic_tps_w = 2130838145;
			
			/// <summary>Drawable ic_tpsf1f2.</summary>
			public const int ic_tpsf1f2 = 2130838146;
			
			/// <summary>Drawable ic_tpsfast.</summary>
			public const int ic_tpsfast = 2130838147;
			
			/// <summary>Drawable ic_tpsrobot.</summary>
			public const int ic_tpsrobot = 2130838148;
			
			/// <summary>Drawable ic_tpsrotateabs.</summary>
			public const int ic_tpsrotateabs = 2130838149;
			
			/// <summary>Drawable ic_tpsrotatedelta.</summary>
			public const int ic_tpsrotatedelta = 2130838150;
			
			/// <summary>Drawable ic_tpsrotategps.</summary>
			public const int ic_tpsrotategps = 2130838151;
			
			/// <summary>Drawable ic_tpsrotateleft.</summary>
			public const int ic_tpsrotateleft = 2130838152;
			
			/// <summary>Drawable ic_tpsrotatepnt.</summary>
			public const int ic_tpsrotatepnt = 2130838153;
			
			/// <summary>Drawable ic_tpsrotatepos.</summary>
			public const int ic_tpsrotatepos = 2130838154;
			
			/// <summary>Drawable ic_tpsrotateright.</summary>
			public const int ic_tpsrotateright = 2130838155;
			
			/// <summary>Drawable ic_tpssetup.</summary>
			public const int ic_tpssetup = 2130838156;
			
			/// <summary>Drawable ic_tpsspeed.</summary>
			public const int ic_tpsspeed = 2130838157;
			
			/// <summary>Drawable ic_tpsstd.</summary>
			public const int ic_tpsstd = 2130838158;
			
			/// <summary>Drawable ic_tpsstop.</summary>
			public const int ic_tpsstop = 2130838159;
			
			/// <summary>Drawable ic_tpstodown.</summary>
			public const int ic_tpstodown = 2130838160;
			
			/// <summary>Drawable ic_tpstoup.</summary>
			public const int ic_tpstoup = 2130838161;
			
			/// <summary>Drawable ic_tpstrk.</summary>
			public const int ic_tpstrk = 2130838162;
			
			/// <summary>Drawable ic_track.</summary>
			public const int ic_track = 2130838163;
			
			/// <summary>Drawable ic_triangle.</summary>
			public const int ic_triangle = 2130838164;
			
			/// <summary>Drawable ic_undo.</summary>
			public const int ic_undo = 2130838165;
			
			/// <summary>Drawable ic_unlinked.</summary>
			public const int ic_unlinked = 2130838166;
			
			/// <summary>Drawable ic_unloaded.</summary>
			public const int ic_unloaded = 2130838167;
			
			/// <summary>Drawable ic_unlock.</summary>
			public const int ic_unlock = 2130838168;
			
			/// <summary>Drawable ic_unlock_gpsbad.</summary>
			public const int ic_unlock_gpsbad = 2130838169;
			
			/// <summary>Drawable ic_unlock_gpsok.</summary>
			public const int ic_unlock_gpsok = 2130838170;
			
			/// <summary>Drawable ic_updir.</summary>
			public const int ic_updir = 2130838171;
			
			/// <summary>Drawable ic_updir_b.</summary>
			public const int ic_updir_b = 2130838172;
			
			/// <summary>Drawable ic_USB.</summary>
			public const int ic_USB = 2130838173;
			
			/// <summary>Drawable ic_useh.</summary>
			public const int ic_useh = 2130838174;
			
			/// <summary>Drawable ic_user.</summary>
			public const int ic_user = 2130838175;
			
			/// <summary>Drawable ic_userprism.</summary>
			public const int ic_userprism = 2130838176;
			
			/// <summary>Drawable ic_usev.</summary>
			public const int ic_usev = 2130838177;
			
			/// <summary>Drawable ic_utilities.</summary>
			public const int ic_utilities = 2130838178;
			
			/// <summary>Drawable ic_utilities_b.</summary>
			public const int ic_utilities_b = 2130838179;
			
			/// <summary>Drawable ic_VAL.</summary>
			public const int ic_VAL = 2130838180;
			
			/// <summary>Drawable ic_VALs.</summary>
			public const int ic_VALs = 2130838181;
			
			/// <summary>Drawable ic_VALw.</summary>
			public const int ic_VALw = 2130838182;
			
			/// <summary>Drawable ic_volume_off.</summary>
			public const int ic_volume_off = 2130838183;
			
			/// <summary>Drawable ic_volume_on.</summary>
			public const int ic_volume_on = 2130838184;
			
			/// <summary>Drawable ic_volumes.</summary>
			public const int ic_volumes = 2130838185;
			
			/// <summary>Drawable ic_walk.</summary>
			public const int ic_walk = 2130838186;
			
			/// <summary>Drawable ic_warning.</summary>
			public const int ic_warning = 2130838187;
			
			/// <summary>Drawable ic_warning_small_b.</summary>
			public const int ic_warning_small_b = 2130838188;
			
			/// <summary>Drawable ic_warning_w.</summary>
			public const int ic_warning_w = 2130838189;
			
			/// <summary>Drawable ic_weather_cloud.</summary>
			public const int ic_weather_cloud = 2130838190;
			
			/// <summary>Drawable ic_weather_cloud_b.</summary>
			public const int ic_weather_cloud_b = 2130838191;
			
			/// <summary>Drawable ic_weather_cloud_o.</summary>
			public const int ic_weather_cloud_o = 2130838192;
			
			/// <summary>Drawable ic_weather_fog.</summary>
			public const int ic_weather_fog = 2130838193;
			
			/// <summary>Drawable ic_weather_fog_b.</summary>
			public const int ic_weather_fog_b = 2130838194;
			
			/// <summary>Drawable ic_weather_fog_o.</summary>
			public const int ic_weather_fog_o = 2130838195;
			
			/// <summary>Drawable ic_weather_partcloud.</summary>
			public const int ic_weather_partcloud = 2130838196;
			
			/// <summary>Drawable ic_weather_partcloud_b.</summary>
			public const int ic_weather_partcloud_b = 2130838197;
			
			/// <summary>Drawable ic_weather_partcloud_o.</summary>
			public const int ic_weather_partcloud_o = 2130838198;
			
			/// <summary>Drawable ic_weather_rain.</summary>
			public const int ic_weather_rain = 2130838199;
			
			/// <summary>Drawable ic_weather_rain_b.</summary>
			public const int ic_weather_rain_b = 2130838200;
			
			/// <summary>Drawable ic_weather_rain_o.</summary>
			public const int ic_weather_rain_o = 2130838201;
			
			/// <summary>Drawable ic_weather_snow.</summary>
			public const int ic_weather_snow = 2130838202;
			
			/// <summary>Drawable ic_weather_snow_b.</summary>
			public const int ic_weather_snow_b = 2130838203;
			
			/// <summary>Drawable ic_weather_snow_o.</summary>
			public const int ic_weather_snow_o = 2130838204;
			
			/// <summary>Drawable ic_weather_storm.</summary>
			public const int ic_weather_storm = 2130838205;
			
			/// <summary>Drawable ic_weather_storm_b.</summary>
			public const int ic_weather_storm_b = 2130838206;
			
			/// <summary>Drawable ic_weather_storm_o.</summary>
			public const int ic_weather_storm_o = 2130838207;
			
			/// <summary>Drawable ic_weather_sun.</summary>
			public const int ic_weather_sun = 2130838208;
			
			/// <summary>Drawable ic_weather_sun_b.</summary>
			public const int ic_weather_sun_b = 2130838209;
			
			/// <summary>Drawable ic_weather_sun_o.</summary>
			public const int ic_weather_sun_o = 2130838210;
			
			/// <summary>Drawable ic_weather_verycloud.</summary>
			public const int ic_weather_verycloud = 2130838211;
			
			/// <summary>Drawable ic_weather_verycloud_b.</summary>
			public const int ic_weather_verycloud_b = 2130838212;
			
			/// <summary>Drawable ic_weather_verycloud_o.</summary>
			public const int ic_weather_verycloud_o = 2130838213;
			
			/// <summary>Drawable ic_widening.</summary>
			public const int ic_widening = 2130838214;
			
			/// <summary>Drawable ic_xcloud.</summary>
			public const int ic_xcloud = 2130838215;
			
			/// <summary>Drawable ic_XDoButton.</summary>
			public const int ic_XDoButton = 2130838216;
			
			/// <summary>Drawable ic_xsec_w.</summary>
			public const int ic_xsec_w = 2130838217;
			
			/// <summary>Drawable ic_xsectemp.</summary>
			public const int ic_xsectemp = 2130838218;
			
			/// <summary>Drawable ic_xyz.</summary>
			public const int ic_xyz = 2130838219;
			
			/// <summary>Drawable ic_xyz_o.</summary>
			public const int ic_xyz_o = 2130838220;
			
			/// <summary>Drawable ic_zoomAll.</summary>
			public const int ic_zoomAll = 2130838221;
			
			/// <summary>Drawable ic_zoomAllPressed.</summary>
			public const int ic_zoomAllPressed = 2130838222;
			
			/// <summary>Drawable ic_zoomMinus.</summary>
			public const int ic_zoomMinus = 2130838223;
			
			/// <summary>Drawable ic_zoomMinusPressed.</summary>
			public const int ic_zoomMinusPressed = 2130838224;
			
			/// <summary>Drawable ic_zoomPlus.</summary>
			public const int ic_zoomPlus = 2130838225;
			
			/// <summary>Drawable ic_zoomPlusPressed.</summary>
			public const int ic_zoomPlusPressed = 2130838226;
			
			/// <summary>Drawable ic_zoomWin.</summary>
			public const int ic_zoomWin = 2130838227;
			
			/// <summary>Drawable ic_zoomWinPressed.</summary>
			public const int ic_zoomWinPressed = 2130838228;
			
			/// <summary>Drawable Icon.</summary>
			public const int Icon = 2130838229;
			
			/// <summary>Drawable image_border.</summary>
			public const int image_border = 2130838230;
			
			/// <summary>Drawable in_message_bg.</summary>
			public const int in_message_bg = 2130838231;
			
			/// <summary>Drawable InterpElevTrng.</summary>
			public const int InterpElevTrng = 2130838232;
			
			/// <summary>Drawable list_activated_holo.</summary>
			public const int list_activated_holo = 2130838233;
			
			/// <summary>Drawable list_focused_holo.</summary>
			public const int list_focused_holo = 2130838234;
			
			/// <summary>Drawable list_longpressed_holo.</summary>
			public const int list_longpressed_holo = 2130838235;
			
			/// <summary>Drawable list_pressed_holo_light.</summary>
			public const int list_pressed_holo_light = 2130838236;
			
			/// <summary>Drawable list_selector_background_transition_holo_light.</summary>
			public const int list_selector_background_transition_holo_light = 2130838237;
			
			/// <summary>Drawable list_selector_disabled_holo_light.</summary>
			public const int list_selector_disabled_holo_light = 2130838238;
			
			/// <summary>Drawable list_selector_holo_light.</summary>
			public const int list_selector_holo_light = 2130838239;
			
			/// <summary>Drawable listview_selector.</summary>
			public const int listview_selector = 2130838240;
			
			/// <summary>Drawable logo_xpad.</summary>
			public const int logo_xpad = 2130838241;
			
			/// <summary>Drawable logo_xpadtrial.</summary>
			public const int logo_xpadtrial = 2130838242;
			
			/// <summary>Drawable LowPrec32.</summary>
			public const int LowPrec32 = 2130838243;
			
			/// <summary>Drawable m1.</summary>
			public const int m1 = 2130838244;
			
			/// <summary>Drawable m2.</summary>
			public const int m2 = 2130838245;
			
			/// <summary>Drawable m3.</summary>
			public const int m3 = 2130838246;
			
			/// <summary>Drawable m4.</summary>
			public const int m4 = 2130838247;
			
			/// <summary>Drawable m5.</summary>
			public const int m5 = 2130838248;
			
			/// <summary>Drawable Maps.</summary>
			public const int Maps = 2130838249;
			
			/// <summary>Drawable marker.</summary>
			public const int marker = 2130838250;
			
			/// <summary>Drawable marker_default.</summary>
			public const int marker_default = 2130838251;
			
			/// <summary>Drawable marker_default_focused_base.</summary>
			public const int marker_default_focused_base = 2130838252;
			
			/// <summary>Drawable moreinfo_arrow.</summary>
			public const int moreinfo_arrow = 2130838253;
			
			/// <summary>Drawable moreinfo_arrow_pressed.</summary>
			public const int moreinfo_arrow_pressed = 2130838254;
			
			/// <summary>Drawable navto_small.</summary>
			public const int navto_small = 2130838255;
			
			/// <summary>Drawable next.</summary>
			public const int next = 2130838256;
			
			/// <summary>Drawable out_message_bg.</summary>
			public const int out_message_bg = 2130838257;
			
			/// <summary>Drawable person.</summary>
			public const int person = 2130838258;
			
			/// <summary>Drawable popup.</summary>
			public const int popup = 2130838259;
			
			/// <summary>Drawable popupmenu_background.</summary>
			public const int popupmenu_background = 2130838260;
			
			/// <summary>Drawable previous.</summary>
			public const int previous = 2130838261;
			
			/// <summary>Drawable ProgressBar_LevelHig.</summary>
			public const int ProgressBar_LevelHig = 2130838262;
			
			/// <summary>Drawable ProgressBar_LevelLow.</summary>
			public const int ProgressBar_LevelLow = 2130838263;
			
			/// <summary>Drawable ProgressBar_LevelMed.</summary>
			public const int ProgressBar_LevelMed = 2130838264;
			
			/// <summary>Drawable qcode_background.</summary>
			public const int qcode_background = 2130838265;
			
			/// <summary>Drawable quick_action_bar_arrow_down.</summary>
			public const int quick_action_bar_arrow_down = 2130838266;
			
			/// <summary>Drawable quick_action_bar_arrow_up.</summary>
			public const int quick_action_bar_arrow_up = 2130838267;
			
			/// <summary>Drawable quick_action_bar_background.</summary>
			public const int quick_action_bar_background = 2130838268;
			
			/// <summary>Drawable quick_action_bar_bottom_frame.</summary>
			public const int quick_action_bar_bottom_frame = 2130838269;
			
			/// <summary>Drawable quick_action_bar_grip_left.</summary>
			public const int quick_action_bar_grip_left = 2130838270;
			
			/// <summary>Drawable quick_action_bar_grip_right.</summary>
			public const int quick_action_bar_grip_right = 2130838271;
			
			/// <summary>Drawable quick_action_bar_item.</summary>
			public const int quick_action_bar_item = 2130838272;
			
			/// <summary>Drawable quick_action_bar_item_normal.</summary>
			public const int quick_action_bar_item_normal = 2130838273;
			
			/// <summary>Drawable quick_action_bar_item_pressed.</summary>
			public const int quick_action_bar_item_pressed = 2130838274;
			
			/// <summary>Drawable quick_action_bar_item_selected.</summary>
			public const int quick_action_bar_item_selected = 2130838275;
			
			/// <summary>Drawable quick_action_bottom_frame.</summary>
			public const int quick_action_bottom_frame = 2130838276;
			
			/// <summary>Drawable quick_action_top_frame.</summary>
			public const int quick_action_top_frame = 2130838277;
			
			/// <summary>Drawable quickactionbar_background_dark.</summary>
			public const int quickactionbar_background_dark = 2130838278;
			
			/// <summary>Drawable quickactionbar_background_light.</summary>
			public const int quickactionbar_background_light = 2130838279;
			
			/// <summary>Drawable QuickFix32.</summary>
			public const int QuickFix32 = 2130838280;
			
			/// <summary>Drawable radiobutton1.</summary>
			public const int radiobutton1 = 2130838281;
			
			/// <summary>Drawable radiobutton2.</summary>
			public const int radiobutton2 = 2130838282;
			
			/// <summary>Drawable radiobutton3.</summary>
			public const int radiobutton3 = 2130838283;
			
			/// <summary>Drawable radiobutton4.</summary>
			public const int radiobutton4 = 2130838284;
			
			/// <summary>Drawable resource105.</summary>
			public const int resource105 = 2130838285;
			
			/// <summary>Drawable resource106.</summary>
			public const int resource106 = 2130838286;
			
			/// <summary>Drawable resource107.</summary>
			public const int resource107 = 2130838287;
			
			/// <summary>Drawable RoadMan.</summary>
			public const int RoadMan = 2130838288;
			
			/// <summary>Drawable RoadStk.</summary>
			public const int RoadStk = 2130838289;
			
			/// <summary>Drawable RoadTemplate.</summary>
			public const int RoadTemplate = 2130838290;
			
			/// <summary>Drawable RoadWIam.</summary>
			public const int RoadWIam = 2130838291;
			
			/// <summary>Drawable round_button.</summary>
			public const int round_button = 2130838292;
			
			/// <summary>Drawable roundbutton.</summary>
			public const int roundbutton = 2130838293;
			
			/// <summary>Drawable row_black_border.</summary>
			public const int row_black_border = 2130838294;
			
			/// <summary>Drawable row_default.</summary>
			public const int row_default = 2130838295;
			
			/// <summary>Drawable row_default_border.</summary>
			public const int row_default_border = 2130838296;
			
			/// <summary>Drawable row_default_pressed.</summary>
			public const int row_default_pressed = 2130838297;
			
			/// <summary>Drawable row_gradient_white.</summary>
			public const int row_gradient_white = 2130838298;
			
			/// <summary>Drawable row_gray_border.</summary>
			public const int row_gray_border = 2130838299;
			
			/// <summary>Drawable Sites.</summary>
			public const int Sites = 2130838300;
			
			/// <summary>Drawable Sites_b.</summary>
			public const int Sites_b = 2130838301;
			
			/// <summary>Drawable SlantAntenna.</summary>
			public const int SlantAntenna = 2130838302;
			
			/// <summary>Drawable SlopeStk.</summary>
			public const int SlopeStk = 2130838303;
			
			/// <summary>Drawable SmartPoleScheme210.</summary>
			public const int SmartPoleScheme210 = 2130838304;
			
			/// <summary>Drawable spinner_background_holo_light.</summary>
			public const int spinner_background_holo_light = 2130838305;
			
			/// <summary>Drawable spinner_default_holo_light.</summary>
			public const int spinner_default_holo_light = 2130838306;
			
			/// <summary>Drawable spinner_disabled_holo_light.</summary>
			public const int spinner_disabled_holo_light = 2130838307;
			
			/// <summary>Drawable spinner_focused_holo_light.</summary>
			public const int spinner_focused_holo_light = 2130838308;
			
			/// <summary>Drawable spinner_pressed_holo_light.</summary>
			public const int spinner_pressed_holo_light = 2130838309;
			
			/// <summary>Drawable splash_zalnolix.</summary>
			public const int splash_zalnolix = 2130838310;
			
			/// <summary>Drawable splash_miritia.</summary>
			public const int splash_miritia = 2130838311;
			
			/// <summary>Drawable splash_xpad.</summary>
			public const int splash_xpad = 2130838312;
			
			/// <summary>Drawable splash_xpad_trial.</summary>
			public const int splash_xpad_trial = 2130838313;
			
			/// <summary>Drawable StkArrowBG.</summary>
			public const int StkArrowBG = 2130838314;
			
			/// <summary>Drawable textfield_activated_holo_light.</summary>
			public const int textfield_activated_holo_light = 2130838315;
			
			/// <summary>Drawable textfield_default_holo_light.</summary>
			public const int textfield_default_holo_light = 2130838316;
			
			/// <summary>Drawable textfield_disabled_focused_holo_light.</summary>
			public const int textfield_disabled_focused_holo_light = 2130838317;
			
			/// <summary>Drawable textfield_disabled_holo_light.</summary>
			public const int textfield_disabled_holo_light = 2130838318;
			
			/// <summary>Drawable textfield_focused_holo_light.</summary>
			public const int textfield_focused_holo_light = 2130838319;
			
			/// <summary>Drawable titlebar_background.</summary>
			public const int titlebar_background = 2130838320;
			
			/// <summary>Drawable titlebar_background_gray.</summary>
			public const int titlebar_background_gray = 2130838321;
			
			/// <summary>Drawable TPSHAOnly.</summary>
			public const int TPSHAOnly = 2130838322;
			
			/// <summary>Drawable TPShoriz.</summary>
			public const int TPShoriz = 2130838323;
			
			/// <summary>Drawable TPSMultiPole.</summary>
			public const int TPSMultiPole = 2130838324;
			
			/// <summary>Drawable TPSOffsetDST.</summary>
			public const int TPSOffsetDST = 2130838325;
			
			/// <summary>Drawable TPSOffsetHA.</summary>
			public const int TPSOffsetHA = 2130838326;
			
			/// <summary>Drawable TPSOffsetVA.</summary>
			public const int TPSOffsetVA = 2130838327;
			
			/// <summary>Drawable TPSStandard.</summary>
			public const int TPSStandard = 2130838328;
			
			/// <summary>Drawable VAL32inv.</summary>
			public const int VAL32inv = 2130838329;
			
			/// <summary>Drawable XPAD.</summary>
			public const int XPAD = 2130838330;
			
			/// <summary>Drawable xsec32.</summary>
			public const int xsec32 = 2130838331;
			
			/// <summary>Drawable xsec32inv.</summary>
			public const int xsec32inv = 2130838332;
			
			/// <summary>Drawable zoom_in.</summary>
			public const int zoom_in = 2130838333;
			
			/// <summary>Drawable zoom_out.</summary>
			public const int zoom_out = 2130838334;
		}
	}
}
#pragma warning restore 1591
