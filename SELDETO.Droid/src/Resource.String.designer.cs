namespace SELDETO.Droid {
    public partial class Resource {
        
        public partial class String {
            
            static String() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private String() {
            }
            
            // aapt resource value: 0x7f0d0072
            public const int ApplicationName = 2131296370;
            
            // aapt resource value: 0x7f0d0071
            public const int Hello = 2131296369;
            
            // aapt resource value: 0x7f0d0070
            public const int LittleBabyMinForceUpdateFirmwareVersion = 2131296368;
            
            // aapt resource value: 0x7f0d0033
            public const int abc_action_bar_home_description = 2131296307;
            
            // aapt resource value: 0x7f0d0034
            public const int abc_action_bar_up_description = 2131296308;
            
            // aapt resource value: 0x7f0d0035
            public const int abc_action_menu_overflow_description = 2131296309;
            
            // aapt resource value: 0x7f0d0036
            public const int abc_action_mode_done = 2131296310;
            
            // aapt resource value: 0x7f0d0037
            public const int abc_activity_chooser_view_see_all = 2131296311;
            
            // aapt resource value: 0x7f0d0038
            public const int abc_activitychooserview_choose_application = 2131296312;
            
            // aapt resource value: 0x7f0d0039
            public const int abc_capital_off = 2131296313;
            
            // aapt resource value: 0x7f0d003a
            public const int abc_capital_on = 2131296314;
            
            // aapt resource value: 0x7f0d004f
            public const int abc_font_family_body_1_material = 2131296335;
            
            // aapt resource value: 0x7f0d0050
            public const int abc_font_family_body_2_material = 2131296336;
            
            // aapt resource value: 0x7f0d0051
            public const int abc_font_family_button_material = 2131296337;
            
            // aapt resource value: 0x7f0d0052
            public const int abc_font_family_caption_material = 2131296338;
            
            // aapt resource value: 0x7f0d0053
            public const int abc_font_family_display_1_material = 2131296339;
            
            // aapt resource value: 0x7f0d0054
            public const int abc_font_family_display_2_material = 2131296340;
            
            // aapt resource value: 0x7f0d0055
            public const int abc_font_family_display_3_material = 2131296341;
            
            // aapt resource value: 0x7f0d0056
            public const int abc_font_family_display_4_material = 2131296342;
            
            // aapt resource value: 0x7f0d0057
            public const int abc_font_family_headline_material = 2131296343;
            
            // aapt resource value: 0x7f0d0058
            public const int abc_font_family_menu_material = 2131296344;
            
            // aapt resource value: 0x7f0d0059
            public const int abc_font_family_subhead_material = 2131296345;
            
            // aapt resource value: 0x7f0d005a
            public const int abc_font_family_title_material = 2131296346;
            
            // aapt resource value: 0x7f0d003b
            public const int abc_menu_alt_shortcut_label = 2131296315;
            
            // aapt resource value: 0x7f0d003c
            public const int abc_menu_ctrl_shortcut_label = 2131296316;
            
            // aapt resource value: 0x7f0d003d
            public const int abc_menu_delete_shortcut_label = 2131296317;
            
            // aapt resource value: 0x7f0d003e
            public const int abc_menu_enter_shortcut_label = 2131296318;
            
            // aapt resource value: 0x7f0d003f
            public const int abc_menu_function_shortcut_label = 2131296319;
            
            // aapt resource value: 0x7f0d0040
            public const int abc_menu_meta_shortcut_label = 2131296320;
            
            // aapt resource value: 0x7f0d0041
            public const int abc_menu_shift_shortcut_label = 2131296321;
            
            // aapt resource value: 0x7f0d0042
            public const int abc_menu_space_shortcut_label = 2131296322;
            
            // aapt resource value: 0x7f0d0043
            public const int abc_menu_sym_shortcut_label = 2131296323;
            
            // aapt resource value: 0x7f0d0044
            public const int abc_prepend_shortcut_label = 2131296324;
            
            // aapt resource value: 0x7f0d0045
            public const int abc_search_hint = 2131296325;
            
            // aapt resource value: 0x7f0d0046
            public const int abc_searchview_description_clear = 2131296326;
            
            // aapt resource value: 0x7f0d0047
            public const int abc_searchview_description_query = 2131296327;
            
            // aapt resource value: 0x7f0d0048
            public const int abc_searchview_description_search = 2131296328;
            
            // aapt resource value: 0x7f0d0049
            public const int abc_searchview_description_submit = 2131296329;
            
            // aapt resource value: 0x7f0d004a
            public const int abc_searchview_description_voice = 2131296330;
            
            // aapt resource value: 0x7f0d004b
            public const int abc_shareactionprovider_share_with = 2131296331;
            
            // aapt resource value: 0x7f0d004c
            public const int abc_shareactionprovider_share_with_application = 2131296332;
            
            // aapt resource value: 0x7f0d004d
            public const int abc_toolbar_collapse_description = 2131296333;
            
            // aapt resource value: 0x7f0d007c
            public const int accept_button = 2131296380;
            
            // aapt resource value: 0x7f0d0073
            public const int app_name = 2131296371;
            
            // aapt resource value: 0x7f0d005b
            public const int appbar_scrolling_view_behavior = 2131296347;
            
            // aapt resource value: 0x7f0d00e8
            public const int average = 2131296488;
            
            // aapt resource value: 0x7f0d00e9
            public const int bluetoothError_header = 2131296489;
            
            // aapt resource value: 0x7f0d00a2
            public const int bluetooth_header = 2131296418;
            
            // aapt resource value: 0x7f0d005c
            public const int bottom_sheet_behavior = 2131296348;
            
            // aapt resource value: 0x7f0d007f
            public const int cancelSession_button = 2131296383;
            
            // aapt resource value: 0x7f0d0078
            public const int cancel_button = 2131296376;
            
            // aapt resource value: 0x7f0d005d
            public const int character_counter_content_description = 2131296349;
            
            // aapt resource value: 0x7f0d005e
            public const int character_counter_pattern = 2131296350;
            
            // aapt resource value: 0x7f0d0075
            public const int close_menu = 2131296373;
            
            // aapt resource value: 0x7f0d00a5
            public const int compressions_Header = 2131296421;
            
            // aapt resource value: 0x7f0d0092
            public const int connect = 2131296402;
            
            // aapt resource value: 0x7f0d0093
            public const int connected = 2131296403;
            
            // aapt resource value: 0x7f0d00a3
            public const int connectionTimeout_header = 2131296419;
            
            // aapt resource value: 0x7f0d0086
            public const int delete_button = 2131296390;
            
            // aapt resource value: 0x7f0d006b
            public const int details_button = 2131296363;
            
            // aapt resource value: 0x7f0d0000
            public const int dfu_action_abort = 2131296256;
            
            // aapt resource value: 0x7f0d0001
            public const int dfu_channel_description = 2131296257;
            
            // aapt resource value: 0x7f0d0002
            public const int dfu_channel_name = 2131296258;
            
            // aapt resource value: 0x7f0d0003
            public const int dfu_status_aborted = 2131296259;
            
            // aapt resource value: 0x7f0d0004
            public const int dfu_status_aborted_msg = 2131296260;
            
            // aapt resource value: 0x7f0d0005
            public const int dfu_status_aborting = 2131296261;
            
            // aapt resource value: 0x7f0d0006
            public const int dfu_status_completed = 2131296262;
            
            // aapt resource value: 0x7f0d0007
            public const int dfu_status_completed_msg = 2131296263;
            
            // aapt resource value: 0x7f0d0008
            public const int dfu_status_connecting = 2131296264;
            
            // aapt resource value: 0x7f0d0009
            public const int dfu_status_connecting_msg = 2131296265;
            
            // aapt resource value: 0x7f0d000a
            public const int dfu_status_disconnecting = 2131296266;
            
            // aapt resource value: 0x7f0d000b
            public const int dfu_status_disconnecting_msg = 2131296267;
            
            // aapt resource value: 0x7f0d000c
            public const int dfu_status_error = 2131296268;
            
            // aapt resource value: 0x7f0d000d
            public const int dfu_status_error_msg = 2131296269;
            
            // aapt resource value: 0x7f0d000e
            public const int dfu_status_foreground_content = 2131296270;
            
            // aapt resource value: 0x7f0d000f
            public const int dfu_status_foreground_title = 2131296271;
            
            // aapt resource value: 0x7f0d0010
            public const int dfu_status_initializing = 2131296272;
            
            // aapt resource value: 0x7f0d0011
            public const int dfu_status_starting = 2131296273;
            
            // aapt resource value: 0x7f0d0012
            public const int dfu_status_starting_msg = 2131296274;
            
            // aapt resource value: 0x7f0d0013
            public const int dfu_status_switching_to_dfu = 2131296275;
            
            // aapt resource value: 0x7f0d0014
            public const int dfu_status_switching_to_dfu_msg = 2131296276;
            
            // aapt resource value: 0x7f0d0015
            public const int dfu_status_uploading = 2131296277;
            
            // aapt resource value: 0x7f0d0016
            public const int dfu_status_uploading_msg = 2131296278;
            
            // aapt resource value: 0x7f0d0017
            public const int dfu_status_uploading_part = 2131296279;
            
            // aapt resource value: 0x7f0d0018
            public const int dfu_status_validating = 2131296280;
            
            // aapt resource value: 0x7f0d0019
            public const int dfu_status_validating_msg = 2131296281;
            
            // aapt resource value: 0x7f0d001a
            public const int dfu_unknown_name = 2131296282;
            
            // aapt resource value: 0x7f0d0089
            public const int disconnect_button = 2131296393;
            
            // aapt resource value: 0x7f0d0087
            public const int dropdown_minutes = 2131296391;
            
            // aapt resource value: 0x7f0d007e
            public const int endSession_button = 2131296382;
            
            // aapt resource value: 0x7f0d00a4
            public const int endSession_header = 2131296420;
            
            // aapt resource value: 0x7f0d005f
            public const int fab_transformation_scrim_behavior = 2131296351;
            
            // aapt resource value: 0x7f0d0060
            public const int fab_transformation_sheet_behavior = 2131296352;
            
            // aapt resource value: 0x7f0d009f
            public const int header_connectToManikin = 2131296415;
            
            // aapt resource value: 0x7f0d00a0
            public const int header_connected = 2131296416;
            
            // aapt resource value: 0x7f0d00a1
            public const int header_connection_status = 2131296417;
            
            // aapt resource value: 0x7f0d0099
            public const int header_update = 2131296409;
            
            // aapt resource value: 0x7f0d009b
            public const int header_update_required = 2131296411;
            
            // aapt resource value: 0x7f0d009a
            public const int header_update_with_name = 2131296410;
            
            // aapt resource value: 0x7f0d009c
            public const int header_updating = 2131296412;
            
            // aapt resource value: 0x7f0d009d
            public const int header_updating_failed = 2131296413;
            
            // aapt resource value: 0x7f0d0076
            public const int help_button = 2131296374;
            
            // aapt resource value: 0x7f0d0096
            public const int help_header = 2131296406;
            
            // aapt resource value: 0x7f0d0061
            public const int hide_bottom_view_on_scroll_behavior = 2131296353;
            
            // aapt resource value: 0x7f0d008f
            public const int icon_compressions_text = 2131296399;
            
            // aapt resource value: 0x7f0d0094
            public const int icon_connect_step_one = 2131296404;
            
            // aapt resource value: 0x7f0d0095
            public const int icon_connect_step_two = 2131296405;
            
            // aapt resource value: 0x7f0d0090
            public const int icon_thirtytwo_text = 2131296400;
            
            // aapt resource value: 0x7f0d0085
            public const int info_button = 2131296389;
            
            // aapt resource value: 0x7f0d0098
            public const int info_content_fw_label = 2131296408;
            
            // aapt resource value: 0x7f0d0097
            public const int info_content_sw_label = 2131296407;
            
            // aapt resource value: 0x7f0d0081
            public const int join_button = 2131296385;
            
            // aapt resource value: 0x7f0d00ec
            public const int leaveActiveSessionWithoutSaveBody = 2131296492;
            
            // aapt resource value: 0x7f0d00eb
            public const int leaveActiveSessionWithoutSaveHeader = 2131296491;
            
            // aapt resource value: 0x7f0d0069
            public const int library_name = 2131296361;
            
            // aapt resource value: 0x7f0d00e7
            public const int mean = 2131296487;
            
            // aapt resource value: 0x7f0d00d3
            public const int menu_about = 2131296467;
            
            // aapt resource value: 0x7f0d00d2
            public const int menu_help = 2131296466;
            
            // aapt resource value: 0x7f0d00d5
            public const int menu_joinAClass = 2131296469;
            
            // aapt resource value: 0x7f0d00cf
            public const int menu_seldeto = 2131296463;
            
            // aapt resource value: 0x7f0d00d0
            public const int menu_savedResults = 2131296464;
            
            // aapt resource value: 0x7f0d00d6
            public const int menu_settings = 2131296470;
            
            // aapt resource value: 0x7f0d00d4
            public const int menu_stepByStep = 2131296468;
            
            // aapt resource value: 0x7f0d00d1
            public const int menu_tutorial = 2131296465;
            
            // aapt resource value: 0x7f0d00e5
            public const int millimetersShort = 2131296485;
            
            // aapt resource value: 0x7f0d00e6
            public const int minutesShort = 2131296486;
            
            // aapt resource value: 0x7f0d006f
            public const int missingPermissionsBody = 2131296367;
            
            // aapt resource value: 0x7f0d006e
            public const int missingPermissionsHeader = 2131296366;
            
            // aapt resource value: 0x7f0d001b
            public const int mr_button_content_description = 2131296283;
            
            // aapt resource value: 0x7f0d001c
            public const int mr_cast_button_connected = 2131296284;
            
            // aapt resource value: 0x7f0d001d
            public const int mr_cast_button_connecting = 2131296285;
            
            // aapt resource value: 0x7f0d001e
            public const int mr_cast_button_disconnected = 2131296286;
            
            // aapt resource value: 0x7f0d0030
            public const int mr_cast_dialog_title_view_placeholder = 2131296304;
            
            // aapt resource value: 0x7f0d001f
            public const int mr_chooser_searching = 2131296287;
            
            // aapt resource value: 0x7f0d0020
            public const int mr_chooser_title = 2131296288;
            
            // aapt resource value: 0x7f0d0021
            public const int mr_controller_album_art = 2131296289;
            
            // aapt resource value: 0x7f0d0022
            public const int mr_controller_casting_screen = 2131296290;
            
            // aapt resource value: 0x7f0d0023
            public const int mr_controller_close_description = 2131296291;
            
            // aapt resource value: 0x7f0d0024
            public const int mr_controller_collapse_group = 2131296292;
            
            // aapt resource value: 0x7f0d0025
            public const int mr_controller_disconnect = 2131296293;
            
            // aapt resource value: 0x7f0d0026
            public const int mr_controller_expand_group = 2131296294;
            
            // aapt resource value: 0x7f0d0027
            public const int mr_controller_no_info_available = 2131296295;
            
            // aapt resource value: 0x7f0d0028
            public const int mr_controller_no_media_selected = 2131296296;
            
            // aapt resource value: 0x7f0d0029
            public const int mr_controller_pause = 2131296297;
            
            // aapt resource value: 0x7f0d002a
            public const int mr_controller_play = 2131296298;
            
            // aapt resource value: 0x7f0d002b
            public const int mr_controller_stop = 2131296299;
            
            // aapt resource value: 0x7f0d002c
            public const int mr_controller_stop_casting = 2131296300;
            
            // aapt resource value: 0x7f0d002d
            public const int mr_controller_volume_slider = 2131296301;
            
            // aapt resource value: 0x7f0d0031
            public const int mr_dialog_device_header = 2131296305;
            
            // aapt resource value: 0x7f0d0032
            public const int mr_dialog_route_header = 2131296306;
            
            // aapt resource value: 0x7f0d002e
            public const int mr_system_route_name = 2131296302;
            
            // aapt resource value: 0x7f0d002f
            public const int mr_user_route_category_name = 2131296303;
            
            // aapt resource value: 0x7f0d0062
            public const int mtrl_chip_close_icon_content_description = 2131296354;
            
            // aapt resource value: 0x7f0d0088
            public const int neverEnding_Story = 2131296392;
            
            // aapt resource value: 0x7f0d0084
            public const int next_button = 2131296388;
            
            // aapt resource value: 0x7f0d00a8
            public const int noStoredResults = 2131296424;
            
            // aapt resource value: 0x7f0d007a
            public const int no_button = 2131296378;
            
            // aapt resource value: 0x7f0d008a
            public const int notnow_button = 2131296394;
            
            // aapt resource value: 0x7f0d007b
            public const int ok_button = 2131296379;
            
            // aapt resource value: 0x7f0d0074
            public const int open_menu = 2131296372;
            
            // aapt resource value: 0x7f0d0063
            public const int password_toggle_content_description = 2131296355;
            
            // aapt resource value: 0x7f0d0064
            public const int path_password_eye = 2131296356;
            
            // aapt resource value: 0x7f0d0065
            public const int path_password_eye_mask_strike_through = 2131296357;
            
            // aapt resource value: 0x7f0d0066
            public const int path_password_eye_mask_visible = 2131296358;
            
            // aapt resource value: 0x7f0d0067
            public const int path_password_strike_through = 2131296359;
            
            // aapt resource value: 0x7f0d006a
            public const int pleaseWait = 2131296362;
            
            // aapt resource value: 0x7f0d007d
            public const int reject_button = 2131296381;
            
            // aapt resource value: 0x7f0d00a6
            public const int rescueBreaths_Header = 2131296422;
            
            // aapt resource value: 0x7f0d0080
            public const int reset_button = 2131296384;
            
            // aapt resource value: 0x7f0d006d
            public const int save_button = 2131296365;
            
            // aapt resource value: 0x7f0d00d9
            public const int score_tips_15compressionCycles = 2131296473;
            
            // aapt resource value: 0x7f0d00d7
            public const int score_tips_compress_deeper = 2131296471;
            
            // aapt resource value: 0x7f0d00d8
            public const int score_tips_compressionCycles = 2131296472;
            
            // aapt resource value: 0x7f0d00e1
            public const int score_tips_good = 2131296481;
            
            // aapt resource value: 0x7f0d00e2
            public const int score_tips_initial_breaths = 2131296482;
            
            // aapt resource value: 0x7f0d00e3
            public const int score_tips_initial_breaths15 = 2131296483;
            
            // aapt resource value: 0x7f0d00da
            public const int score_tips_interruptionsCompression = 2131296474;
            
            // aapt resource value: 0x7f0d00db
            public const int score_tips_interruptionsCycle = 2131296475;
            
            // aapt resource value: 0x7f0d00dc
            public const int score_tips_rate = 2131296476;
            
            // aapt resource value: 0x7f0d00dd
            public const int score_tips_release_completely = 2131296477;
            
            // aapt resource value: 0x7f0d00de
            public const int score_tips_too_deep = 2131296478;
            
            // aapt resource value: 0x7f0d00df
            public const int score_tips_ventilationCycles = 2131296479;
            
            // aapt resource value: 0x7f0d00e0
            public const int score_tips_ventilationVolume = 2131296480;
            
            // aapt resource value: 0x7f0d004e
            public const int search_menu_title = 2131296334;
            
            // aapt resource value: 0x7f0d00e4
            public const int secondsShort = 2131296484;
            
            // aapt resource value: 0x7f0d0082
            public const int skip_button = 2131296386;
            
            // aapt resource value: 0x7f0d00ea
            public const int startWhenReady = 2131296490;
            
            // aapt resource value: 0x7f0d0077
            public const int start_button = 2131296375;
            
            // aapt resource value: 0x7f0d0068
            public const int status_bar_notification_info_overflow = 2131296360;
            
            // aapt resource value: 0x7f0d0083
            public const int submit_button = 2131296387;
            
            // aapt resource value: 0x7f0d008d
            public const int text_algorithm = 2131296397;
            
            // aapt resource value: 0x7f0d00cb
            public const int text_average = 2131296459;
            
            // aapt resource value: 0x7f0d00c8
            public const int text_averageDepth = 2131296456;
            
            // aapt resource value: 0x7f0d00c9
            public const int text_averageRate = 2131296457;
            
            // aapt resource value: 0x7f0d00b2
            public const int text_basedOn = 2131296434;
            
            // aapt resource value: 0x7f0d00b1
            public const int text_batteryLow = 2131296433;
            
            // aapt resource value: 0x7f0d00ad
            public const int text_callEms = 2131296429;
            
            // aapt resource value: 0x7f0d00b6
            public const int text_compressionDepth = 2131296438;
            
            // aapt resource value: 0x7f0d00b7
            public const int text_compressionRate = 2131296439;
            
            // aapt resource value: 0x7f0d00c7
            public const int text_compressionScore = 2131296455;
            
            // aapt resource value: 0x7f0d00af
            public const int text_compressions = 2131296431;
            
            // aapt resource value: 0x7f0d00b9
            public const int text_compressionsAdequateDepth = 2131296441;
            
            // aapt resource value: 0x7f0d00ba
            public const int text_compressionsAdequateRate = 2131296442;
            
            // aapt resource value: 0x7f0d00b8
            public const int text_compressionsFullyReleased = 2131296440;
            
            // aapt resource value: 0x7f0d00c1
            public const int text_compressionsPerCycle = 2131296449;
            
            // aapt resource value: 0x7f0d008e
            public const int text_date = 2131296398;
            
            // aapt resource value: 0x7f0d0091
            public const int text_doNotShowAgain = 2131296401;
            
            // aapt resource value: 0x7f0d00be
            public const int text_flowFraction = 2131296446;
            
            // aapt resource value: 0x7f0d00b5
            public const int text_flowFractionCompressionsOnly = 2131296437;
            
            // aapt resource value: 0x7f0d00b4
            public const int text_flowFractionCpr = 2131296436;
            
            // aapt resource value: 0x7f0d00b3
            public const int text_goal = 2131296435;
            
            // aapt resource value: 0x7f0d00cd
            public const int text_guidelines = 2131296461;
            
            // aapt resource value: 0x7f0d00bf
            public const int text_hintOfImprovement = 2131296447;
            
            // aapt resource value: 0x7f0d00ce
            public const int text_joinAClass = 2131296462;
            
            // aapt resource value: 0x7f0d00ca
            public const int text_max = 2131296458;
            
            // aapt resource value: 0x7f0d00cc
            public const int text_min = 2131296460;
            
            // aapt resource value: 0x7f0d00ac
            public const int text_notBreathingNormally = 2131296428;
            
            // aapt resource value: 0x7f0d00ab
            public const int text_openAirway = 2131296427;
            
            // aapt resource value: 0x7f0d00b0
            public const int text_rescueBreaths = 2131296432;
            
            // aapt resource value: 0x7f0d008c
            public const int text_score = 2131296396;
            
            // aapt resource value: 0x7f0d00aa
            public const int text_shoutForHelp = 2131296426;
            
            // aapt resource value: 0x7f0d00ae
            public const int text_startCpr = 2131296430;
            
            // aapt resource value: 0x7f0d00bb
            public const int text_thirtyTwo = 2131296443;
            
            // aapt resource value: 0x7f0d00c4
            public const int text_tooLittle = 2131296452;
            
            // aapt resource value: 0x7f0d00c6
            public const int text_tooMuch = 2131296454;
            
            // aapt resource value: 0x7f0d00c3
            public const int text_totalNumbeOf = 2131296451;
            
            // aapt resource value: 0x7f0d00bd
            public const int text_totalTime = 2131296445;
            
            // aapt resource value: 0x7f0d00a9
            public const int text_unresponsive = 2131296425;
            
            // aapt resource value: 0x7f0d00bc
            public const int text_ventilateUntilChestRise = 2131296444;
            
            // aapt resource value: 0x7f0d00c2
            public const int text_ventilationScore = 2131296450;
            
            // aapt resource value: 0x7f0d00c0
            public const int text_ventilationsPerCycle = 2131296448;
            
            // aapt resource value: 0x7f0d00c5
            public const int text_ventilationsWithAdequateChestRise = 2131296453;
            
            // aapt resource value: 0x7f0d006c
            public const int tryAgain_button = 2131296364;
            
            // aapt resource value: 0x7f0d008b
            public const int update_button = 2131296395;
            
            // aapt resource value: 0x7f0d009e
            public const int update_successfull = 2131296414;
            
            // aapt resource value: 0x7f0d00a7
            public const int warning_header = 2131296423;
            
            // aapt resource value: 0x7f0d0079
            public const int yes_button = 2131296377;
        }
    }
}
