#pragma warning disable 1591

namespace SELDETO.Droid {
    
    
    public partial class Resource {
        public partial class Color {
            public const int abc_background_cache_hint_selector_material_dark = 2131624040;
            
            public const int abc_background_cache_hint_selector_material_light = 2131624041;
            
            public const int abc_btn_colored_borderless_text_material = 2131624042;
            
            public const int abc_btn_colored_text_material = 2131624043;
            
            public const int abc_color_highlight_material = 2131624044;
            
            public const int abc_hint_foreground_material_dark = 2131624045;
            
            public const int abc_hint_foreground_material_light = 2131624046;
            
            public const int abc_input_method_navigation_guard = 2131623940;
            
            public const int abc_primary_text_disable_only_material_dark = 2131624047;
            
            public const int abc_primary_text_disable_only_material_light = 2131624048;
            
            public const int abc_primary_text_material_dark = 2131624049;
            
            public const int abc_primary_text_material_light = 2131624050;
            
            public const int abc_search_url_text = 2131624051;
            
            public const int abc_search_url_text_normal = 2131623941;
            
            public const int abc_search_url_text_pressed = 2131623942;
            
            public const int abc_search_url_text_selected = 2131623943;
            
            public const int abc_secondary_text_material_dark = 2131624052;
            
            public const int abc_secondary_text_material_light = 2131624053;
            
            public const int abc_tint_btn_checkable = 2131624054;
            
            public const int abc_tint_default = 2131624055;
            
            public const int abc_tint_edittext = 2131624056;
            
            public const int abc_tint_seek_thumb = 2131624057;
            
            public const int abc_tint_spinner = 2131624058;
            
            public const int abc_tint_switch_track = 2131624059;
            
            public const int accent_material_dark = 2131623944;
            
            public const int accent_material_light = 2131623945;
            
            public const int background_floating_material_dark = 2131623946;
            
            public const int background_floating_material_light = 2131623947;
            
            public const int background_material_dark = 2131623948;
            
            public const int background_material_light = 2131623949;
            
            public const int black = 2131624035;
            
            public const int blue = 2131624029;
            
            public const int bright_foreground_disabled_material_dark = 2131623950;
            
            public const int bright_foreground_disabled_material_light = 2131623951;
            
            public const int bright_foreground_inverse_material_dark = 2131623952;
            
            public const int bright_foreground_inverse_material_light = 2131623953;
            
            public const int bright_foreground_material_dark = 2131623954;
            
            public const int bright_foreground_material_light = 2131623955;
            
            public const int browser_actions_bg_grey = 2131624020;
            
            public const int browser_actions_divider_color = 2131624021;
            
            public const int browser_actions_text_color = 2131624022;
            
            public const int browser_actions_title_color = 2131624023;
            
            public const int button_material_dark = 2131623956;
            
            public const int button_material_light = 2131623957;
            
            public const int cardview_dark_background = 2131623936;
            
            public const int cardview_light_background = 2131623937;
            
            public const int cardview_shadow_end_color = 2131623938;
            
            public const int cardview_shadow_start_color = 2131623939;
            
            public const int dark = 2131624026;
            
            public const int dark_background = 2131624031;
            
            public const int darkblue = 2131624039;
            
            public const int design_bottom_navigation_shadow_color = 2131624001;
            
            public const int design_default_color_primary = 2131624002;
            
            public const int design_default_color_primary_dark = 2131624003;
            
            public const int design_error = 2131624060;
            
            public const int design_fab_shadow_end_color = 2131624004;
            
            public const int design_fab_shadow_mid_color = 2131624005;
            
            public const int design_fab_shadow_start_color = 2131624006;
            
            public const int design_fab_stroke_end_inner_color = 2131624007;
            
            public const int design_fab_stroke_end_outer_color = 2131624008;
            
            public const int design_fab_stroke_top_inner_color = 2131624009;
            
            public const int design_fab_stroke_top_outer_color = 2131624010;
            
            public const int design_snackbar_background_color = 2131624011;
            
            public const int design_tint_password_toggle = 2131624061;
            
            public const int dim_foreground_disabled_material_dark = 2131623958;
            
            public const int dim_foreground_disabled_material_light = 2131623959;
            
            public const int dim_foreground_material_dark = 2131623960;
            
            public const int dim_foreground_material_light = 2131623961;
            
            public const int error_color_material_dark = 2131623962;
            
            public const int error_color_material_light = 2131623963;
            
            public const int foreground_material_dark = 2131623964;
            
            public const int foreground_material_light = 2131623965;
            
            public const int green = 2131624036;
            
            public const int highlighted_text_material_dark = 2131623966;
            
            public const int highlighted_text_material_light = 2131623967;
            
            public const int ipad_menu_grey = 2131624028;
            
            public const int light = 2131624027;
            
            public const int light_background = 2131624032;
            
            public const int material_blue_grey_800 = 2131623968;
            
            public const int material_blue_grey_900 = 2131623969;
            
            public const int material_blue_grey_950 = 2131623970;
            
            public const int material_deep_teal_200 = 2131623971;
            
            public const int material_deep_teal_500 = 2131623972;
            
            public const int material_grey_100 = 2131623973;
            
            public const int material_grey_300 = 2131623974;
            
            public const int material_grey_50 = 2131623975;
            
            public const int material_grey_600 = 2131623976;
            
            public const int material_grey_800 = 2131623977;
            
            public const int material_grey_850 = 2131623978;
            
            public const int material_grey_900 = 2131623979;
            
            public const int mtrl_bottom_nav_colored_item_tint = 2131624062;
            
            public const int mtrl_bottom_nav_item_tint = 2131624063;
            
            public const int mtrl_btn_bg_color_disabled = 2131624012;
            
            public const int mtrl_btn_bg_color_selector = 2131624064;
            
            public const int mtrl_btn_ripple_color = 2131624065;
            
            public const int mtrl_btn_stroke_color_selector = 2131624066;
            
            public const int mtrl_btn_text_btn_ripple_color = 2131624067;
            
            public const int mtrl_btn_text_color_disabled = 2131624013;
            
            public const int mtrl_btn_text_color_selector = 2131624068;
            
            public const int mtrl_btn_transparent_bg_color = 2131624014;
            
            public const int mtrl_chip_background_color = 2131624069;
            
            public const int mtrl_chip_close_icon_tint = 2131624070;
            
            public const int mtrl_chip_ripple_color = 2131624071;
            
            public const int mtrl_chip_text_color = 2131624072;
            
            public const int mtrl_fab_ripple_color = 2131624073;
            
            public const int mtrl_scrim_color = 2131624015;
            
            public const int mtrl_tabs_colored_ripple_color = 2131624074;
            
            public const int mtrl_tabs_icon_color_selector = 2131624075;
            
            public const int mtrl_tabs_icon_color_selector_colored = 2131624076;
            
            public const int mtrl_tabs_legacy_text_color_selector = 2131624077;
            
            public const int mtrl_tabs_ripple_color = 2131624078;
            
            public const int mtrl_text_btn_text_color_selector = 2131624079;
            
            public const int mtrl_textinput_default_box_stroke_color = 2131624016;
            
            public const int mtrl_textinput_disabled_color = 2131624017;
            
            public const int mtrl_textinput_filled_box_default_background_color = 2131624018;
            
            public const int mtrl_textinput_hovered_box_stroke_color = 2131624019;
            
            public const int notification_action_color_filter = 2131624024;
            
            public const int notification_icon_bg_color = 2131624025;
            
            public const int notification_material_background_media_default_color = 2131624000;
            
            public const int pressed_state = 2131624034;
            
            public const int primary_dark_material_dark = 2131623980;
            
            public const int primary_dark_material_light = 2131623981;
            
            public const int primary_material_dark = 2131623982;
            
            public const int primary_material_light = 2131623983;
            
            public const int primary_text_default_material_dark = 2131623984;
            
            public const int primary_text_default_material_light = 2131623985;
            
            public const int primary_text_disabled_material_dark = 2131623986;
            
            public const int primary_text_disabled_material_light = 2131623987;
            
            public const int purple = 2131624037;
            
            public const int red = 2131624033;
            
            public const int ripple_material_dark = 2131623988;
            
            public const int ripple_material_light = 2131623989;
            
            public const int secondary_text_default_material_dark = 2131623990;
            
            public const int secondary_text_default_material_light = 2131623991;
            
            public const int secondary_text_disabled_material_dark = 2131623992;
            
            public const int secondary_text_disabled_material_light = 2131623993;
            
            public const int switch_thumb_disabled_material_dark = 2131623994;
            
            public const int switch_thumb_disabled_material_light = 2131623995;
            
            public const int switch_thumb_material_dark = 2131624080;
            
            public const int switch_thumb_material_light = 2131624081;
            
            public const int switch_thumb_normal_material_dark = 2131623996;
            
            public const int switch_thumb_normal_material_light = 2131623997;
            
            public const int tooltip_background_dark = 2131623998;
            
            public const int tooltip_background_light = 2131623999;
            
            public const int white = 2131624038;
            
            public const int yellow = 2131624030;
            
            static Color() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Color() {
            }
        }
        
        public class Dimension {
            public const int abc_action_bar_content_inset_material = 2131427354;
            
            public const int abc_action_bar_content_inset_with_nav = 2131427355;
            
            public const int abc_action_bar_default_height_material = 2131427344;
            
            public const int abc_action_bar_default_padding_end_material = 2131427356;
            
            public const int abc_action_bar_default_padding_start_material = 2131427357;
            
            public const int abc_action_bar_elevation_material = 2131427359;
            
            public const int abc_action_bar_icon_vertical_padding_material = 2131427360;
            
            public const int abc_action_bar_overflow_padding_end_material = 2131427361;
            
            public const int abc_action_bar_overflow_padding_start_material = 2131427362;
            
            public const int abc_action_bar_stacked_max_height = 2131427363;
            
            public const int abc_action_bar_stacked_tab_max_width = 2131427364;
            
            public const int abc_action_bar_subtitle_bottom_margin_material = 2131427365;
            
            public const int abc_action_bar_subtitle_top_margin_material = 2131427366;
            
            public const int abc_action_button_min_height_material = 2131427367;
            
            public const int abc_action_button_min_width_material = 2131427368;
            
            public const int abc_action_button_min_width_overflow_material = 2131427369;
            
            public const int abc_alert_dialog_button_bar_height = 2131427343;
            
            public const int abc_alert_dialog_button_dimen = 2131427370;
            
            public const int abc_button_inset_horizontal_material = 2131427371;
            
            public const int abc_button_inset_vertical_material = 2131427372;
            
            public const int abc_button_padding_horizontal_material = 2131427373;
            
            public const int abc_button_padding_vertical_material = 2131427374;
            
            public const int abc_cascading_menus_min_smallest_width = 2131427375;
            
            public const int abc_config_prefDialogWidth = 2131427347;
            
            public const int abc_control_corner_material = 2131427376;
            
            public const int abc_control_inset_material = 2131427377;
            
            public const int abc_control_padding_material = 2131427378;
            
            public const int abc_dialog_corner_radius_material = 2131427379;
            
            public const int abc_dialog_fixed_height_major = 2131427348;
            
            public const int abc_dialog_fixed_height_minor = 2131427349;
            
            public const int abc_dialog_fixed_width_major = 2131427350;
            
            public const int abc_dialog_fixed_width_minor = 2131427351;
            
            public const int abc_dialog_list_padding_bottom_no_buttons = 2131427380;
            
            public const int abc_dialog_list_padding_top_no_title = 2131427381;
            
            public const int abc_dialog_min_width_major = 2131427352;
            
            public const int abc_dialog_min_width_minor = 2131427353;
            
            public const int abc_dialog_padding_material = 2131427382;
            
            public const int abc_dialog_padding_top_material = 2131427383;
            
            public const int abc_dialog_title_divider_material = 2131427384;
            
            public const int abc_disabled_alpha_material_dark = 2131427385;
            
            public const int abc_disabled_alpha_material_light = 2131427386;
            
            public const int abc_dropdownitem_icon_width = 2131427387;
            
            public const int abc_dropdownitem_text_padding_left = 2131427388;
            
            public const int abc_dropdownitem_text_padding_right = 2131427389;
            
            public const int abc_edit_text_inset_bottom_material = 2131427390;
            
            public const int abc_edit_text_inset_horizontal_material = 2131427391;
            
            public const int abc_edit_text_inset_top_material = 2131427392;
            
            public const int abc_floating_window_z = 2131427393;
            
            public const int abc_list_item_padding_horizontal_material = 2131427394;
            
            public const int abc_panel_menu_list_width = 2131427395;
            
            public const int abc_progress_bar_height_material = 2131427396;
            
            public const int abc_search_view_preferred_height = 2131427397;
            
            public const int abc_search_view_preferred_width = 2131427398;
            
            public const int abc_seekbar_track_background_height_material = 2131427399;
            
            public const int abc_seekbar_track_progress_height_material = 2131427400;
            
            public const int abc_select_dialog_padding_start_material = 2131427401;
            
            public const int abc_switch_padding = 2131427358;
            
            public const int abc_text_size_body_1_material = 2131427402;
            
            public const int abc_text_size_body_2_material = 2131427403;
            
            public const int abc_text_size_button_material = 2131427404;
            
            public const int abc_text_size_caption_material = 2131427405;
            
            public const int abc_text_size_display_1_material = 2131427406;
            
            public const int abc_text_size_display_2_material = 2131427407;
            
            public const int abc_text_size_display_3_material = 2131427408;
            
            public const int abc_text_size_display_4_material = 2131427409;
            
            public const int abc_text_size_headline_material = 2131427410;
            
            public const int abc_text_size_large_material = 2131427411;
            
            public const int abc_text_size_medium_material = 2131427412;
            
            public const int abc_text_size_menu_header_material = 2131427413;
            
            public const int abc_text_size_menu_material = 2131427414;
            
            public const int abc_text_size_small_material = 2131427415;
            
            public const int abc_text_size_subhead_material = 2131427416;
            
            public const int abc_text_size_subtitle_material_toolbar = 2131427345;
            
            public const int abc_text_size_title_material = 2131427417;
            
            public const int abc_text_size_title_material_toolbar = 2131427346;
            
            public const int browser_actions_context_menu_max_width = 2131427531;
            
            public const int browser_actions_context_menu_min_padding = 2131427532;
            
            public const int cardview_compat_inset_shadow = 2131427340;
            
            public const int cardview_default_elevation = 2131427341;
            
            public const int cardview_default_radius = 2131427342;
            
            public const int compat_button_inset_horizontal_material = 2131427537;
            
            public const int compat_button_inset_vertical_material = 2131427538;
            
            public const int compat_button_padding_horizontal_material = 2131427539;
            
            public const int compat_button_padding_vertical_material = 2131427540;
            
            public const int compat_control_corner_material = 2131427541;
            
            public const int compat_notification_large_icon_max_height = 2131427542;
            
            public const int compat_notification_large_icon_max_width = 2131427543;
            
            public const int design_appbar_elevation = 2131427447;
            
            public const int design_bottom_navigation_active_item_max_width = 2131427448;
            
            public const int design_bottom_navigation_active_item_min_width = 2131427449;
            
            public const int design_bottom_navigation_active_text_size = 2131427450;
            
            public const int design_bottom_navigation_elevation = 2131427451;
            
            public const int design_bottom_navigation_height = 2131427452;
            
            public const int design_bottom_navigation_icon_size = 2131427453;
            
            public const int design_bottom_navigation_item_max_width = 2131427454;
            
            public const int design_bottom_navigation_item_min_width = 2131427455;
            
            public const int design_bottom_navigation_margin = 2131427456;
            
            public const int design_bottom_navigation_shadow_height = 2131427457;
            
            public const int design_bottom_navigation_text_size = 2131427458;
            
            public const int design_bottom_sheet_modal_elevation = 2131427459;
            
            public const int design_bottom_sheet_peek_height_min = 2131427460;
            
            public const int design_fab_border_width = 2131427461;
            
            public const int design_fab_elevation = 2131427462;
            
            public const int design_fab_image_size = 2131427463;
            
            public const int design_fab_size_mini = 2131427464;
            
            public const int design_fab_size_normal = 2131427465;
            
            public const int design_fab_translation_z_hovered_focused = 2131427466;
            
            public const int design_fab_translation_z_pressed = 2131427467;
            
            public const int design_navigation_elevation = 2131427468;
            
            public const int design_navigation_icon_padding = 2131427469;
            
            public const int design_navigation_icon_size = 2131427470;
            
            public const int design_navigation_item_horizontal_padding = 2131427471;
            
            public const int design_navigation_item_icon_padding = 2131427472;
            
            public const int design_navigation_max_width = 2131427439;
            
            public const int design_navigation_padding_bottom = 2131427473;
            
            public const int design_navigation_separator_vertical_padding = 2131427474;
            
            public const int design_snackbar_action_inline_max_width = 2131427440;
            
            public const int design_snackbar_background_corner_radius = 2131427441;
            
            public const int design_snackbar_elevation = 2131427475;
            
            public const int design_snackbar_extra_spacing_horizontal = 2131427442;
            
            public const int design_snackbar_max_width = 2131427443;
            
            public const int design_snackbar_min_width = 2131427444;
            
            public const int design_snackbar_padding_horizontal = 2131427476;
            
            public const int design_snackbar_padding_vertical = 2131427477;
            
            public const int design_snackbar_padding_vertical_2lines = 2131427445;
            
            public const int design_snackbar_text_size = 2131427478;
            
            public const int design_tab_max_width = 2131427479;
            
            public const int design_tab_scrollable_min_width = 2131427446;
            
            public const int design_tab_text_size = 2131427480;
            
            public const int design_tab_text_size_2line = 2131427481;
            
            public const int design_textinput_caption_translate_y = 2131427482;
            
            public const int disabled_alpha_material_dark = 2131427418;
            
            public const int disabled_alpha_material_light = 2131427419;
            
            public const int fastscroll_default_thickness = 2131427328;
            
            public const int fastscroll_margin = 2131427329;
            
            public const int fastscroll_minimum_range = 2131427330;
            
            public const int highlight_alpha_material_colored = 2131427420;
            
            public const int highlight_alpha_material_dark = 2131427421;
            
            public const int highlight_alpha_material_light = 2131427422;
            
            public const int hint_alpha_material_dark = 2131427423;
            
            public const int hint_alpha_material_light = 2131427424;
            
            public const int hint_pressed_alpha_material_dark = 2131427425;
            
            public const int hint_pressed_alpha_material_light = 2131427426;
            
            public const int item_touch_helper_max_drag_scroll_per_frame = 2131427331;
            
            public const int item_touch_helper_swipe_escape_max_velocity = 2131427332;
            
            public const int item_touch_helper_swipe_escape_velocity = 2131427333;
            
            public const int mr_controller_volume_group_list_item_height = 2131427334;
            
            public const int mr_controller_volume_group_list_item_icon_size = 2131427335;
            
            public const int mr_controller_volume_group_list_max_height = 2131427336;
            
            public const int mr_controller_volume_group_list_padding_top = 2131427339;
            
            public const int mr_dialog_fixed_width_major = 2131427337;
            
            public const int mr_dialog_fixed_width_minor = 2131427338;
            
            public const int mtrl_bottomappbar_fabOffsetEndMode = 2131427483;
            
            public const int mtrl_bottomappbar_fab_cradle_margin = 2131427484;
            
            public const int mtrl_bottomappbar_fab_cradle_rounded_corner_radius = 2131427485;
            
            public const int mtrl_bottomappbar_fab_cradle_vertical_offset = 2131427486;
            
            public const int mtrl_bottomappbar_height = 2131427487;
            
            public const int mtrl_btn_corner_radius = 2131427488;
            
            public const int mtrl_btn_dialog_btn_min_width = 2131427489;
            
            public const int mtrl_btn_disabled_elevation = 2131427490;
            
            public const int mtrl_btn_disabled_z = 2131427491;
            
            public const int mtrl_btn_elevation = 2131427492;
            
            public const int mtrl_btn_focused_z = 2131427493;
            
            public const int mtrl_btn_hovered_z = 2131427494;
            
            public const int mtrl_btn_icon_btn_padding_left = 2131427495;
            
            public const int mtrl_btn_icon_padding = 2131427496;
            
            public const int mtrl_btn_inset = 2131427497;
            
            public const int mtrl_btn_letter_spacing = 2131427498;
            
            public const int mtrl_btn_padding_bottom = 2131427499;
            
            public const int mtrl_btn_padding_left = 2131427500;
            
            public const int mtrl_btn_padding_right = 2131427501;
            
            public const int mtrl_btn_padding_top = 2131427502;
            
            public const int mtrl_btn_pressed_z = 2131427503;
            
            public const int mtrl_btn_stroke_size = 2131427504;
            
            public const int mtrl_btn_text_btn_icon_padding = 2131427505;
            
            public const int mtrl_btn_text_btn_padding_left = 2131427506;
            
            public const int mtrl_btn_text_btn_padding_right = 2131427507;
            
            public const int mtrl_btn_text_size = 2131427508;
            
            public const int mtrl_btn_z = 2131427509;
            
            public const int mtrl_card_elevation = 2131427510;
            
            public const int mtrl_card_spacing = 2131427511;
            
            public const int mtrl_chip_pressed_translation_z = 2131427512;
            
            public const int mtrl_chip_text_size = 2131427513;
            
            public const int mtrl_fab_elevation = 2131427514;
            
            public const int mtrl_fab_translation_z_hovered_focused = 2131427515;
            
            public const int mtrl_fab_translation_z_pressed = 2131427516;
            
            public const int mtrl_navigation_elevation = 2131427517;
            
            public const int mtrl_navigation_item_horizontal_padding = 2131427518;
            
            public const int mtrl_navigation_item_icon_padding = 2131427519;
            
            public const int mtrl_snackbar_background_corner_radius = 2131427520;
            
            public const int mtrl_snackbar_margin = 2131427521;
            
            public const int mtrl_textinput_box_bottom_offset = 2131427522;
            
            public const int mtrl_textinput_box_corner_radius_medium = 2131427523;
            
            public const int mtrl_textinput_box_corner_radius_small = 2131427524;
            
            public const int mtrl_textinput_box_label_cutout_padding = 2131427525;
            
            public const int mtrl_textinput_box_padding_end = 2131427526;
            
            public const int mtrl_textinput_box_stroke_width_default = 2131427527;
            
            public const int mtrl_textinput_box_stroke_width_focused = 2131427528;
            
            public const int mtrl_textinput_outline_box_expanded_padding = 2131427529;
            
            public const int mtrl_toolbar_default_height = 2131427530;
            
            public const int notification_action_icon_size = 2131427544;
            
            public const int notification_action_text_size = 2131427545;
            
            public const int notification_big_circle_margin = 2131427546;
            
            public const int notification_content_margin_start = 2131427534;
            
            public const int notification_large_icon_height = 2131427547;
            
            public const int notification_large_icon_width = 2131427548;
            
            public const int notification_main_column_padding_top = 2131427535;
            
            public const int notification_media_narrow_margin = 2131427536;
            
            public const int notification_right_icon_size = 2131427549;
            
            public const int notification_right_side_padding_top = 2131427533;
            
            public const int notification_small_icon_background_padding = 2131427550;
            
            public const int notification_small_icon_size_as_large = 2131427551;
            
            public const int notification_subtext_size = 2131427552;
            
            public const int notification_top_pad = 2131427553;
            
            public const int notification_top_pad_large_text = 2131427554;
            
            public const int subtitle_corner_radius = 2131427435;
            
            public const int subtitle_outline_width = 2131427436;
            
            public const int subtitle_shadow_offset = 2131427437;
            
            public const int subtitle_shadow_radius = 2131427438;
            
            public const int tooltip_corner_radius = 2131427427;
            
            public const int tooltip_horizontal_padding = 2131427428;
            
            public const int tooltip_margin = 2131427429;
            
            public const int tooltip_precise_anchor_extra_offset = 2131427430;
            
            public const int tooltip_precise_anchor_threshold = 2131427431;
            
            public const int tooltip_vertical_padding = 2131427432;
            
            public const int tooltip_y_offset_non_touch = 2131427433;
            
            public const int tooltip_y_offset_touch = 2131427434;
            
            static Dimension() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Dimension() {
            }
        }
    }
}
#pragma warning restore 1591
