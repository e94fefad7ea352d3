#pragma warning disable 1591

namespace MelvaNor.Android
{
	public partial class Resource
	{

		public class Color
		{
			
			public const int abc_background_cache_hint_selector_material_dark = 2131492977;
			
			public const int abc_background_cache_hint_selector_material_light = 2131492978;
			
			public const int abc_btn_colored_borderless_text_material = 2131492979;
			
			public const int abc_btn_colored_text_material = 2131492980;
			
			public const int abc_color_highlight_material = 2131492981;
			
			public const int abc_hint_foreground_material_dark = 2131492982;
			
			public const int abc_hint_foreground_material_light = 2131492983;
			
			public const int abc_input_method_navigation_guard = 2131492868;
			
			public const int abc_primary_text_disable_only_material_dark = 2131492984;
			
			public const int abc_primary_text_disable_only_material_light = 2131492985;
			
			public const int abc_primary_text_material_dark = 2131492986;
			
			public const int abc_primary_text_material_light = 2131492987;
			
			public const int abc_search_url_text = 2131492988;
			
			public const int abc_search_url_text_normal = 2131492869;
			
			public const int abc_search_url_text_pressed = 2131492870;
			
			public const int abc_search_url_text_selected = 2131492871;
			
			public const int abc_secondary_text_material_dark = 2131492989;
			
			public const int abc_secondary_text_material_light = 2131492990;
			
			public const int abc_tint_btn_checkable = 2131492991;
			
			public const int abc_tint_default = 2131492992;
			
			public const int abc_tint_edittext = 2131492993;
			
			public const int abc_tint_seek_thumb = 2131492994;
			
			public const int abc_tint_spinner = 2131492995;
			
			public const int abc_tint_switch_track = 2131492996;
			
			public const int accent_material_dark = 2131492872;
			
			public const int accent_material_light = 2131492873;
			
			public const int background_floating_material_dark = 2131492874;
			
			public const int background_floating_material_light = 2131492875;
			
			public const int background_material_dark = 2131492876;
			
			public const int background_material_light = 2131492877;
			
			public const int bright_foreground_disabled_material_dark = 2131492878;
			
			public const int bright_foreground_disabled_material_light = 2131492879;
			
			public const int bright_foreground_inverse_material_dark = 2131492880;
			
			public const int bright_foreground_inverse_material_light = 2131492881;
			
			public const int bright_foreground_material_dark = 2131492882;
			
			public const int bright_foreground_material_light = 2131492883;
			
			public const int button_material_dark = 2131492884;
			
			public const int button_material_light = 2131492885;
			
			public const int cardview_dark_background = 2131492864;
			
			public const int cardview_light_background = 2131492865;
			
			public const int cardview_shadow_end_color = 2131492866;
			
			public const int cardview_shadow_start_color = 2131492867;
			
			public const int connected_red = 2131492970;
			
			public const int connected_red_status_bar = 2131492971;
			
			public const int current_case_green = 2131492972;
			
			public const int current_case_green_status_bar = 2131492973;
			
			public const int design_bottom_navigation_shadow_color = 2131492929;
			
			public const int design_default_color_primary = 2131492930;
			
			public const int design_default_color_primary_dark = 2131492931;
			
			public const int design_error = 2131492997;
			
			public const int design_fab_shadow_end_color = 2131492932;
			
			public const int design_fab_shadow_mid_color = 2131492933;
			
			public const int design_fab_shadow_start_color = 2131492934;
			
			public const int design_fab_stroke_end_inner_color = 2131492935;
			
			public const int design_fab_stroke_end_outer_color = 2131492936;
			
			public const int design_fab_stroke_top_inner_color = 2131492937;
			
			public const int design_fab_stroke_top_outer_color = 2131492938;
			
			public const int design_snackbar_background_color = 2131492939;
			
			public const int design_tint_password_toggle = 2131492998;
			
			public const int device_orange = 2131492966;
			
			public const int device_orange_status_bar = 2131492967;
			
			public const int dim_foreground_disabled_material_dark = 2131492886;
			
			public const int dim_foreground_disabled_material_light = 2131492887;
			
			public const int dim_foreground_material_dark = 2131492888;
			
			public const int dim_foreground_material_light = 2131492889;
			
			public const int error_color_material_dark = 2131492890;
			
			public const int error_color_material_light = 2131492891;
			
			public const int evo_remote_red = 2131492974;
			
			public const int evo_remote_red_status_bar = 2131492975;
			
			public const int feedback_yellow = 2131492960;
			
			public const int feedback_yellow_status_bar = 2131492961;
			
			public const int foreground_material_dark = 2131492892;
			
			public const int foreground_material_light = 2131492893;
			
			public const int gray_header_text = 2131492951;
			
			public const int header_black = 2131492955;
			
			public const int help_green = 2131492962;
			
			public const int help_green_status_bar = 2131492963;
			
			public const int highlighted_text_material_dark = 2131492894;
			
			public const int highlighted_text_material_light = 2131492895;
			
			public const int loading_screen_gray = 2131492953;
			
			public const int material_blue_grey_800 = 2131492896;
			
			public const int material_blue_grey_900 = 2131492897;
			
			public const int material_blue_grey_950 = 2131492898;
			
			public const int material_deep_teal_200 = 2131492899;
			
			public const int material_deep_teal_500 = 2131492900;
			
			public const int material_grey_100 = 2131492901;
			
			public const int material_grey_300 = 2131492902;
			
			public const int material_grey_50 = 2131492903;
			
			public const int material_grey_600 = 2131492904;
			
			public const int material_grey_800 = 2131492905;
			
			public const int material_grey_850 = 2131492906;
			
			public const int material_grey_900 = 2131492907;
			
			public const int melvanor_color = 2131492952;
			
			public const int mtrl_bottom_nav_colored_item_tint = 2131492999;
			
			public const int mtrl_bottom_nav_item_tint = 2131493000;
			
			public const int mtrl_btn_bg_color_disabled = 2131492940;
			
			public const int mtrl_btn_bg_color_selector = 2131493001;
			
			public const int mtrl_btn_ripple_color = 2131493002;
			
			public const int mtrl_btn_stroke_color_selector = 2131493003;
			
			public const int mtrl_btn_text_btn_ripple_color = 2131493004;
			
			public const int mtrl_btn_text_color_disabled = 2131492941;
			
			public const int mtrl_btn_text_color_selector = 2131493005;
			
			public const int mtrl_btn_transparent_bg_color = 2131492942;
			
			public const int mtrl_chip_background_color = 2131493006;
			
			public const int mtrl_chip_close_icon_tint = 2131493007;
			
			public const int mtrl_chip_ripple_color = 2131493008;
			
			public const int mtrl_chip_text_color = 2131493009;
			
			public const int mtrl_fab_ripple_color = 2131493010;
			
			public const int mtrl_scrim_color = 2131492943;
			
			public const int mtrl_tabs_colored_ripple_color = 2131493011;
			
			public const int mtrl_tabs_icon_color_selector = 2131493012;
			
			public const int mtrl_tabs_icon_color_selector_colored = 2131493013;
			
			public const int mtrl_tabs_legacy_text_color_selector = 2131493014;
			
			public const int mtrl_tabs_ripple_color = 2131493015;
			
			public const int mtrl_text_btn_text_color_selector = 2131493016;
			
			public const int mtrl_textinput_default_box_stroke_color = 2131492944;
			
			public const int mtrl_textinput_disabled_color = 2131492945;
			
			public const int mtrl_textinput_filled_box_default_background_color = 2131492946;
			
			public const int mtrl_textinput_hovered_box_stroke_color = 2131492947;
			
			public const int notification_action_color_filter = 2131492948;
			
			public const int notification_icon_bg_color = 2131492949;
			
			public const int notification_material_background_media_default_color = 2131492928;
			
			public const int primary_dark_material_dark = 2131492908;
			
			public const int primary_dark_material_light = 2131492909;
			
			public const int primary_material_dark = 2131492910;
			
			public const int primary_material_light = 2131492911;
			
			public const int primary_text_default_material_dark = 2131492912;
			
			public const int primary_text_default_material_light = 2131492913;
			
			public const int primary_text_disabled_material_dark = 2131492914;
			
			public const int primary_text_disabled_material_light = 2131492915;
			
			public const int review_blue = 2131492958;
			
			public const int review_blue_status_bar = 2131492959;
			
			public const int ripple_material_dark = 2131492916;
			
			public const int ripple_material_light = 2131492917;
			
			public const int secondary_text_default_material_dark = 2131492918;
			
			public const int secondary_text_default_material_light = 2131492919;
			
			public const int secondary_text_disabled_material_dark = 2131492920;
			
			public const int secondary_text_disabled_material_light = 2131492921;
			
			public const int settings_green = 2131492964;
			
			public const int settings_green_status_bar = 2131492965;
			
			public const int splash_background = 2131492950;
			
			public const int splash_status_bar_gray = 2131492976;
			
			public const int switch_thumb_disabled_material_dark = 2131492922;
			
			public const int switch_thumb_disabled_material_light = 2131492923;
			
			public const int switch_thumb_material_dark = 2131493017;
			
			public const int switch_thumb_material_light = 2131493018;
			
			public const int switch_thumb_normal_material_dark = 2131492924;
			
			public const int switch_thumb_normal_material_light = 2131492925;
			
			public const int tab_background = 2131492957;
			
			public const int tooltip_background_dark = 2131492926;
			
			public const int tooltip_background_light = 2131492927;
			
			public const int transparent_black = 2131492956;
			
			public const int transparent_white = 2131492954;
			
			public const int worklist_purple = 2131492968;
			
			public const int worklist_purple_status_bar = 2131492969;
			
			// aapt resource value: 0x7f0c009b
			public const int dark_blue = 2131493019;
			
			// aapt resource value: 0x7f0c009c
			public const int global = 2131493020;
			
			// aapt resource value: 0x7f0c009d
			public const int melvanor_connected_actionbar = 2131493021;
			
			// aapt resource value: 0x7f0c009e
			public const int melvanor_device_actionbar = 2131493022;
			
			// aapt resource value: 0x7f0c009f
			public const int primary = 2131493023;
			
			// aapt resource value: 0x7f0c00a0
			public const int primaryDark = 2131493024;
			
			// aapt resource value: 0x7f0c00a1
			public const int PrimaryHighlightDark = 2131493025;
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Color()
			{
			}
		}
		
		public class Dimension
		{
			
			public const int abc_action_bar_content_inset_material = 2131296276;
			
			public const int abc_action_bar_content_inset_with_nav = 2131296277;
			
			public const int abc_action_bar_default_height_material = 2131296266;
			
			public const int abc_action_bar_default_padding_end_material = 2131296278;
			
			public const int abc_action_bar_default_padding_start_material = 2131296279;
			
			public const int abc_action_bar_elevation_material = 2131296281;
			
			public const int abc_action_bar_icon_vertical_padding_material = 2131296282;
			
			public const int abc_action_bar_overflow_padding_end_material = 2131296283;
			
			public const int abc_action_bar_overflow_padding_start_material = 2131296284;
			
			public const int abc_action_bar_stacked_max_height = 2131296285;
			
			public const int abc_action_bar_stacked_tab_max_width = 2131296286;
			
			public const int abc_action_bar_subtitle_bottom_margin_material = 2131296287;
			
			public const int abc_action_bar_subtitle_top_margin_material = 2131296288;
			
			public const int abc_action_button_min_height_material = 2131296289;
			
			public const int abc_action_button_min_width_material = 2131296290;
			
			public const int abc_action_button_min_width_overflow_material = 2131296291;
			
			public const int abc_alert_dialog_button_bar_height = 2131296265;
			
			public const int abc_alert_dialog_button_dimen = 2131296292;
			
			public const int abc_button_inset_horizontal_material = 2131296293;
			
			public const int abc_button_inset_vertical_material = 2131296294;
			
			public const int abc_button_padding_horizontal_material = 2131296295;
			
			public const int abc_button_padding_vertical_material = 2131296296;
			
			public const int abc_cascading_menus_min_smallest_width = 2131296297;
			
			public const int abc_config_prefDialogWidth = 2131296269;
			
			public const int abc_control_corner_material = 2131296298;
			
			public const int abc_control_inset_material = 2131296299;
			
			public const int abc_control_padding_material = 2131296300;
			
			public const int abc_dialog_corner_radius_material = 2131296301;
			
			public const int abc_dialog_fixed_height_major = 2131296270;
			
			public const int abc_dialog_fixed_height_minor = 2131296271;
			
			public const int abc_dialog_fixed_width_major = 2131296272;
			
			public const int abc_dialog_fixed_width_minor = 2131296273;
			
			public const int abc_dialog_list_padding_bottom_no_buttons = 2131296302;
			
			public const int abc_dialog_list_padding_top_no_title = 2131296303;
			
			public const int abc_dialog_min_width_major = 2131296274;
			
			public const int abc_dialog_min_width_minor = 2131296275;
			
			public const int abc_dialog_padding_material = 2131296304;
			
			public const int abc_dialog_padding_top_material = 2131296305;
			
			public const int abc_dialog_title_divider_material = 2131296306;
			
			public const int abc_disabled_alpha_material_dark = 2131296307;
			
			public const int abc_disabled_alpha_material_light = 2131296308;
			
			public const int abc_dropdownitem_icon_width = 2131296309;
			
			public const int abc_dropdownitem_text_padding_left = 2131296310;
			
			public const int abc_dropdownitem_text_padding_right = 2131296311;
			
			public const int abc_edit_text_inset_bottom_material = 2131296312;
			
			public const int abc_edit_text_inset_horizontal_material = 2131296313;
			
			public const int abc_edit_text_inset_top_material = 2131296314;
			
			public const int abc_floating_window_z = 2131296315;
			
			public const int abc_list_item_padding_horizontal_material = 2131296316;
			
			public const int abc_panel_menu_list_width = 2131296317;
			
			public const int abc_progress_bar_height_material = 2131296318;
			
			public const int abc_search_view_preferred_height = 2131296319;
			
			public const int abc_search_view_preferred_width = 2131296320;
			
			public const int abc_seekbar_track_background_height_material = 2131296321;
			
			public const int abc_seekbar_track_progress_height_material = 2131296322;
			
			public const int abc_select_dialog_padding_start_material = 2131296323;
			
			public const int abc_switch_padding = 2131296280;
			
			public const int abc_text_size_body_1_material = 2131296324;
			
			public const int abc_text_size_body_2_material = 2131296325;
			
			public const int abc_text_size_button_material = 2131296326;
			
			public const int abc_text_size_caption_material = 2131296327;
			
			public const int abc_text_size_display_1_material = 2131296328;
			
			public const int abc_text_size_display_2_material = 2131296329;
			
			public const int abc_text_size_display_3_material = 2131296330;
			
			public const int abc_text_size_display_4_material = 2131296331;
			
			public const int abc_text_size_headline_material = 2131296332;
			
			public const int abc_text_size_large_material = 2131296333;
			
			public const int abc_text_size_medium_material = 2131296334;
			
			public const int abc_text_size_menu_header_material = 2131296335;
			
			public const int abc_text_size_menu_material = 2131296336;
			
			public const int abc_text_size_small_material = 2131296337;
			
			public const int abc_text_size_subhead_material = 2131296338;
			
			public const int abc_text_size_subtitle_material_toolbar = 2131296267;
			
			public const int abc_text_size_title_material = 2131296339;
			
			public const int abc_text_size_title_material_toolbar = 2131296268;
			
			public const int cardview_compat_inset_shadow = 2131296262;
			
			public const int cardview_default_elevation = 2131296263;
			
			public const int cardview_default_radius = 2131296264;
			
			public const int compat_button_inset_horizontal_material = 2131296457;
			
			public const int compat_button_inset_vertical_material = 2131296458;
			
			public const int compat_button_padding_horizontal_material = 2131296459;
			
			public const int compat_button_padding_vertical_material = 2131296460;
			
			public const int compat_control_corner_material = 2131296461;
			
			public const int compat_notification_large_icon_max_height = 2131296462;
			
			public const int compat_notification_large_icon_max_width = 2131296463;
			
			public const int connect_margin = 2131296476;
			
			public const int design_appbar_elevation = 2131296369;
			
			public const int design_bottom_navigation_active_item_max_width = 2131296370;
			
			public const int design_bottom_navigation_active_item_min_width = 2131296371;
			
			public const int design_bottom_navigation_active_text_size = 2131296372;
			
			public const int design_bottom_navigation_elevation = 2131296373;
			
			public const int design_bottom_navigation_height = 2131296374;
			
			public const int design_bottom_navigation_icon_size = 2131296375;
			
			public const int design_bottom_navigation_item_max_width = 2131296376;
			
			public const int design_bottom_navigation_item_min_width = 2131296377;
			
			public const int design_bottom_navigation_margin = 2131296378;
			
			public const int design_bottom_navigation_shadow_height = 2131296379;
			
			public const int design_bottom_navigation_text_size = 2131296380;
			
			public const int design_bottom_sheet_modal_elevation = 2131296381;
			
			public const int design_bottom_sheet_peek_height_min = 2131296382;
			
			public const int design_fab_border_width = 2131296383;
			
			public const int design_fab_elevation = 2131296384;
			
			public const int design_fab_image_size = 2131296385;
			
			public const int design_fab_size_mini = 2131296386;
			
			public const int design_fab_size_normal = 2131296387;
			
			public const int design_fab_translation_z_hovered_focused = 2131296388;
			
			public const int design_fab_translation_z_pressed = 2131296389;
			
			public const int design_navigation_elevation = 2131296390;
			
			public const int design_navigation_icon_padding = 2131296391;
			
			public const int design_navigation_icon_size = 2131296392;
			
			public const int design_navigation_item_horizontal_padding = 2131296393;
			
			public const int design_navigation_item_icon_padding = 2131296394;
			
			public const int design_navigation_max_width = 2131296361;
			
			public const int design_navigation_padding_bottom = 2131296395;
			
			public const int design_navigation_separator_vertical_padding = 2131296396;
			
			public const int design_snackbar_action_inline_max_width = 2131296362;
			
			public const int design_snackbar_background_corner_radius = 2131296363;
			
			public const int design_snackbar_elevation = 2131296397;
			
			public const int design_snackbar_extra_spacing_horizontal = 2131296364;
			
			public const int design_snackbar_max_width = 2131296365;
			
			public const int design_snackbar_min_width = 2131296366;
			
			public const int design_snackbar_padding_horizontal = 2131296398;
			
			public const int design_snackbar_padding_vertical = 2131296399;
			
			public const int design_snackbar_padding_vertical_2lines = 2131296367;
			
			public const int design_snackbar_text_size = 2131296400;
			
			public const int design_tab_max_width = 2131296401;
			
			public const int design_tab_scrollable_min_width = 2131296368;
			
			public const int design_tab_text_size = 2131296402;
			
			public const int design_tab_text_size_2line = 2131296403;
			
			public const int design_textinput_caption_translate_y = 2131296404;
			
			public const int disabled_alpha_material_dark = 2131296340;
			
			public const int disabled_alpha_material_light = 2131296341;
			
			public const int fastscroll_default_thickness = 2131296256;
			
			public const int fastscroll_margin = 2131296257;
			
			public const int fastscroll_minimum_range = 2131296258;
			
			public const int highlight_alpha_material_colored = 2131296342;
			
			public const int highlight_alpha_material_dark = 2131296343;
			
			public const int highlight_alpha_material_light = 2131296344;
			
			public const int hint_alpha_material_dark = 2131296345;
			
			public const int hint_alpha_material_light = 2131296346;
			
			public const int hint_pressed_alpha_material_dark = 2131296347;
			
			public const int hint_pressed_alpha_material_light = 2131296348;
			
			public const int item_touch_helper_max_drag_scroll_per_frame = 2131296259;
			
			public const int item_touch_helper_swipe_escape_max_velocity = 2131296260;
			
			public const int item_touch_helper_swipe_escape_velocity = 2131296261;
			
			public const int mtrl_bottomappbar_fabOffsetEndMode = 2131296405;
			
			public const int mtrl_bottomappbar_fab_cradle_margin = 2131296406;
			
			public const int mtrl_bottomappbar_fab_cradle_rounded_corner_radius = 2131296407;
			
			public const int mtrl_bottomappbar_fab_cradle_vertical_offset = 2131296408;
			
			public const int mtrl_bottomappbar_height = 2131296409;
			
			public const int mtrl_btn_corner_radius = 2131296410;
			
			public const int mtrl_btn_dialog_btn_min_width = 2131296411;
			
			public const int mtrl_btn_disabled_elevation = 2131296412;
			
			public const int mtrl_btn_disabled_z = 2131296413;
			
			public const int mtrl_btn_elevation = 2131296414;
			
			public const int mtrl_btn_focused_z = 2131296415;
			
			public const int mtrl_btn_hovered_z = 2131296416;
			
			public const int mtrl_btn_icon_btn_padding_left = 2131296417;
			
			public const int mtrl_btn_icon_padding = 2131296418;
			
			public const int mtrl_btn_inset = 2131296419;
			
			public const int mtrl_btn_letter_spacing = 2131296420;
			
			public const int mtrl_btn_padding_bottom = 2131296421;
			
			public const int mtrl_btn_padding_left = 2131296422;
			
			public const int mtrl_btn_padding_right = 2131296423;
			
			public const int mtrl_btn_padding_top = 2131296424;
			
			public const int mtrl_btn_pressed_z = 2131296425;
			
			public const int mtrl_btn_stroke_size = 2131296426;
			
			public const int mtrl_btn_text_btn_icon_padding = 2131296427;
			
			public const int mtrl_btn_text_btn_padding_left = 2131296428;
			
			public const int mtrl_btn_text_btn_padding_right = 2131296429;
			
			public const int mtrl_btn_text_size = 2131296430;
			
			public const int mtrl_btn_z = 2131296431;
			
			public const int mtrl_card_elevation = 2131296432;
			
			public const int mtrl_card_spacing = 2131296433;
			
			public const int mtrl_chip_pressed_translation_z = 2131296434;
			
			public const int mtrl_chip_text_size = 2131296435;
			
			public const int mtrl_fab_elevation = 2131296436;
			
			public const int mtrl_fab_translation_z_hovered_focused = 2131296437;
			
			public const int mtrl_fab_translation_z_pressed = 2131296438;
			
			public const int mtrl_navigation_elevation = 2131296439;
			
			public const int mtrl_navigation_item_horizontal_padding = 2131296440;
			
			public const int mtrl_navigation_item_icon_padding = 2131296441;
			
			public const int mtrl_snackbar_background_corner_radius = 2131296442;
			
			public const int mtrl_snackbar_margin = 2131296443;
			
			public const int mtrl_textinput_box_bottom_offset = 2131296444;
			
			public const int mtrl_textinput_box_corner_radius_medium = 2131296445;
			
			public const int mtrl_textinput_box_corner_radius_small = 2131296446;
			
			public const int mtrl_textinput_box_label_cutout_padding = 2131296447;
			
			public const int mtrl_textinput_box_padding_end = 2131296448;
			
			public const int mtrl_textinput_box_stroke_width_default = 2131296449;
			
			public const int mtrl_textinput_box_stroke_width_focused = 2131296450;
			
			public const int mtrl_textinput_outline_box_expanded_padding = 2131296451;
			
			public const int mtrl_toolbar_default_height = 2131296452;
			
			public const int notification_action_icon_size = 2131296464;
			
			public const int notification_action_text_size = 2131296465;
			
			public const int notification_big_circle_margin = 2131296466;
			
			public const int notification_content_margin_start = 2131296454;
			
			public const int notification_large_icon_height = 2131296467;
			
			public const int notification_large_icon_width = 2131296468;
			
			public const int notification_main_column_padding_top = 2131296455;
			
			public const int notification_media_narrow_margin = 2131296456;
			
			public const int notification_right_icon_size = 2131296469;
			
			public const int notification_right_side_padding_top = 2131296453;
			
			public const int notification_small_icon_background_padding = 2131296470;
			
			public const int notification_small_icon_size_as_large = 2131296471;
			
			public const int notification_subtext_size = 2131296472;
			
			public const int notification_top_pad = 2131296473;
			
			public const int notification_top_pad_large_text = 2131296474;
			
			public const int padding = 2131296475;
			
			public const int subtitle_corner_radius = 2131296357;
			
			public const int subtitle_outline_width = 2131296358;
			
			public const int subtitle_shadow_offset = 2131296359;
			
			public const int subtitle_shadow_radius = 2131296360;
			
			public const int tooltip_corner_radius = 2131296349;
			
			public const int tooltip_horizontal_padding = 2131296350;
			
			public const int tooltip_margin = 2131296351;
			
			public const int tooltip_precise_anchor_extra_offset = 2131296352;
			
			public const int tooltip_precise_anchor_threshold = 2131296353;
			
			public const int tooltip_vertical_padding = 2131296354;
			
			public const int tooltip_y_offset_non_touch = 2131296355;
			
			public const int tooltip_y_offset_touch = 2131296356;
			
			static Dimension()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Dimension()
			{
			}
		}
	}
}
#pragma warning restore 1591
