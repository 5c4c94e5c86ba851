#pragma warning disable 1591

namespace SELDETO.Droid {
    public partial class Resource {
        
        public partial class Animation {
            
            public const int translate_mirror = 2130968600;
            
            public const int translate_mirror_wider = 2130968601;
        }
        
        public partial class Animator {
            
            public const int fade_out_background = 2131034123;
        }
        
        public partial class Array {
            
            public const int bluetooth_not_supported_on_devices = 2131755047;
            
            public const int cannot_save_file = 2131755048;
            
            public const int external_storage_not_present = 2131755049;
            
            public const int file_saved = 2131755050;
            
            public const int help_emailtext = 2131755051;
            
            public const int lost_connection = 2131755052;
            
            public const int textForNoUber = 2131755053;
            
            public const int HowToRespondToCpr = 2131755054;
            
            public const int HowToTestManikin = 2131755055;
            
            public const int number_of_cycles = 2131755056;
        }
        
        public partial class Color {
            
            public const int grey = 2131624082;
        }
        
        public class Drawable {
            
            public const int GreenHit_Depth = 2130837504;
            
            public const int GreenHit_Release = 2130837505;
            
            public const int Speedometer = 2130837506;
            
            public const int Speedometer_GoodRate_Ring = 2130837507;
            
            public const int Speedometer_Inactivity_Ring = 2130837508;
            
            public const int Speedometer_ok = 2130837509;
            
            public const int SpeedometerArrow = 2130837510;
            
            public const int stackArrowDown = 2130837511;
            
            public const int stackArrowTooDeep = 2130837512;
            
            public const int stackArrowUp = 2130837513;
            
            public const int stackHitBottom = 2130837514;
            
            public const int stackHitTop = 2130837515;
            
            public const int stackInactivity = 2130837516;
            
            public const int stackIndicator = 2130837517;
            
            public const int stackMiddle = 2130837518;
            
            public const int stackPreviousHitBottom = 2130837519;
            
            public const int stackPreviousHitTop = 2130837520;
            
            public const int stackTooDeep = 2130837521;
            
            public const int VentGrey = 2130837522;
            
            public const int VentOk = 2130837523;
            
            public const int VentTooMuch = 2130837524;
            
            public const int _1_smiley_green = 2130837525;
            
            public const int _3_smiley_yellow = 2130837526;
            
            public const int _5_smiley_red = 2130837527;
            
            public const int back = 2130837528;
            
            public const int BackgroundGreen = 2130837529;
            
            public const int BackgroundRed = 2130837530;
            
            public const int BackgroundYellow = 2130837531;
            
            public const int battery_50_or_more = 2130837532;
            
            public const int battery_full = 2130837533;
            
            public const int battery_full_low = 2130837534;
            
            public const int battery_low = 2130837535;
            
            public const int button_background_green = 2130837536;
            
            public const int connect_button_disabled = 2130837537;
            
            public const int connect_manikin_page_mannequin_0pct = 2130837538;
            
            public const int connect_manikin_page_mannequin_100pct = 2130837539;
            
            public const int exchange_device = 2130837540;
            
            public const int hands_bad = 2130837541;
            
            public const int hands_good = 2130837542;
            
            public const int ic_battery_alert_white_24dp = 2130837543;
            
            public const int ic_battery_noalert_white_24dp = 2130837544;
            
            public const int icon_batterylow_small = 2130837545;
            
            public const int icon_exit = 2130837546;
            
            public const int icon_info = 2130837547;
            
            public const int icon_left = 2130837548;
            
            public const int icon_left_white = 2130837549;
            
            public const int icon_status_connected = 2130837550;
            
            public const int icon_status_notconnected = 2130837551;
            
            public const int iconHintsThumbsUp = 2130837552;
            
            public const int main_compression_bg = 2130837553;
            
            public const int score_box_good_circle = 2130837554;
            
            public const int score_box_okay_circle = 2130837555;
            
            public const int score_box_poor_circle = 2130837556;
            
            public const int scoreScreenTipVentilationVolume = 2130837557;
            
            public const int settings_light_24dp = 2130837558;
            
            public const int ThumbsUp = 2130837559;
            
            public const int tip_scoring_compressdeeper = 2130837560;
            
            public const int tip_scoring_cycles = 2130837561;
            
            public const int tip_scoring_handposition = 2130837562;
            
            public const int tip_scoring_interruptions = 2130837563;
            
            public const int tip_scoring_number_of_ventilations = 2130837564;
            
            public const int tip_scoring_rate = 2130837565;
            
            public const int tip_scoring_releasecompletely = 2130837566;
            
            public const int tip_scoring_toodeep = 2130837567;
            
            public const int tip_scoring_ventilationvolume = 2130837568;
            
            public const int tips_compress_deeper = 2130837569;
            
            public const int tips_cycles = 2130837570;
            
            public const int tips_hand_position = 2130837571;
            
            public const int tips_interruptions = 2130837572;
            
            public const int tips_number_of_ventilations = 2130837573;
            
            public const int tips_rate = 2130837574;
            
            public const int tips_release_completely = 2130837575;
            
            public const int tips_too_deep = 2130837576;
            
            public const int zalrevel_logo = 2130837577;
            
            static Drawable() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Drawable() {
            }
        }
        
        public class Id {
            
            public const int button_Close = 2131165184;
            
            public const int checkbox = 2131165185;
            
            public const int compressionSpeedometer = 2131165186;
            
            public const int compressionSpeedometerArrow = 2131165187;
            
            public const int compressionSpeedometerJustRight = 2131165188;
            
            public const int content_text = 2131165189;
            
            public const int dialog_content = 2131165190;
            
            public const int dialog_header = 2131165191;
            
            public const int dialog_statement = 2131165192;
            
            public const int FrameLayoutCustomFormDialog = 2131165193;
            
            public const int inactivitySeconds = 2131165194;
            
            public const int left_button = 2131165195;
            
            public const int middle_button = 2131165196;
            
            public const int progressBar = 2131165197;
            
            public const int progressBar_progress = 2131165198;
            
            public const int right_button = 2131165199;
            
            public const int ruler = 2131165200;
            
            public const int speedometerGoodRateRing = 2131165201;
            
            public const int speedometerInactivityRing = 2131165202;
            
            public const int stack = 2131165203;
            
            public const int stackArrowDown = 2131165204;
            
            public const int stackArrowTooDeep = 2131165205;
            
            public const int stackArrowUp = 2131165206;
            
            public const int stackDebugDepth = 2131165207;
            
            public const int stackDebugLastBottom = 2131165208;
            
            public const int stackHitBottom = 2131165209;
            
            public const int stackHitTop = 2131165210;
            
            public const int stackInactivity = 2131165211;
            
            public const int stackIndicator = 2131165212;
            
            public const int stackNotHitBottom = 2131165213;
            
            public const int stackNotHitTop = 2131165214;
            
            public const int stackPreviousHitBottom = 2131165215;
            
            public const int stackPreviousHitTop = 2131165216;
            
            public const int stackTooDeep = 2131165217;
            
            public const int ventGrey = 2131165218;
            
            public const int ventilationCounter = 2131165219;
            
            public const int ventilationDebugVolume = 2131165220;
            
            public const int ventOkFullGreen = 2131165221;
            
            public const int ventTooMuch = 2131165222;
            
            public const int AppFrame1 = 2131165223;
            
            public const int ActionBarConnectionItem = 2131165224;
            
            public const int adequateDepthText = 2131165225;
            
            public const int adequateDepthTextTablet = 2131165226;
            
            public const int adequateRateText = 2131165227;
            
            public const int adequateRateTextTablet = 2131165228;
            
            public const int alert_compress_and_look = 2131165229;
            
            public const int appBarLayout1 = 2131165230;
            
            public const int appBarLayout2 = 2131165231;
            
            public const int availableListLayout = 2131165232;
            
            public const int average_compressions_per_cycle = 2131165233;
            
            public const int average_of_compressions_per_cycle = 2131165234;
            
            public const int average_of_ventilations_per_cycle = 2131165235;
            
            public const int average_ventilations_per_cycle = 2131165236;
            
            public const int averageCompressionsPerCycle = 2131165237;
            
            public const int averageDepth = 2131165238;
            
            public const int averageDepthTablet = 2131165239;
            
            public const int averageDepthText = 2131165240;
            
            public const int averageDepthTextTablet = 2131165241;
            
            public const int averageRate = 2131165242;
            
            public const int averageRateTablet = 2131165243;
            
            public const int averageRateText = 2131165244;
            
            public const int averageRateTextTablet = 2131165245;
            
            public const int averageText = 2131165246;
            
            public const int averageVentilationsPerCycle = 2131165247;
            
            public const int avgText = 2131165248;
            
            public const int AvilableManikinLabel = 2131165249;
            
            public const int backButton = 2131165250;
            
            public const int battery = 2131165251;
            
            public const int btnAccept = 2131165252;
            
            public const int btnCompressionsStart = 2131165253;
            
            public const int btnMinus = 2131165254;
            
            public const int btnMultiDeviceInfo = 2131165255;
            
            public const int btnPlus = 2131165256;
            
            public const int btnSaveDev = 2131165257;
            
            public const int btnVentilationStart = 2131165258;
            
            public const int ButtonManageConnectionSwitchAction_SingleMultiple = 2131165259;
            
            public const int chokingImage = 2131165260;
            
            public const int chokingLayout = 2131165261;
            
            public const int chokingText = 2131165262;
            
            public const int chokingTextTablet = 2131165263;
            
            public const int choose_name = 2131165264;
            
            public const int compLbText = 2131165265;
            
            public const int compRateMean = 2131165266;
            
            public const int compressionBg = 2131165267;
            
            public const int compressionFrame = 2131165268;
            
            public const int compressionMain = 2131165269;
            
            public const int CompressionOnly = 2131165270;
            
            public const int compressionResult = 2131165271;
            
            public const int compressionRightHandResult = 2131165272;
            
            public const int compressions_per_cycle_text = 2131165273;
            
            public const int compressionsAdequateDepth = 2131165274;
            
            public const int compressionsAdequateRate = 2131165275;
            
            public const int compressionsAdequateRateTablet = 2131165276;
            
            public const int compressionsDeepEnough = 2131165277;
            
            public const int compressionsDeepEnoughTablet = 2131165278;
            
            public const int compressionsDepthMean = 2131165279;
            
            public const int compressionsFullyReleased = 2131165280;
            
            public const int compressionsFullyReleasedTablet = 2131165281;
            
            public const int compressionsTotal = 2131165282;
            
            public const int compressionsTotalTablet = 2131165283;
            
            public const int compressionsVentilations = 2131165284;
            
            public const int compText = 2131165285;
            
            public const int connectDevice = 2131165286;
            
            public const int connectedListLayout = 2131165287;
            
            public const int ConnectedManikins = 2131165288;
            
            public const int Connectedmanikins_textview = 2131165289;
            
            public const int connectedMannequin = 2131165290;
            
            public const int connectedNumber = 2131165291;
            
            public const int connection_linear_layout = 2131165292;
            
            public const int connectSeveralDevices = 2131165293;
            
            public const int connectTextLayout = 2131165294;
            
            public const int connectTextLayoutTablet = 2131165295;
            
            public const int container = 2131165296;
            
            public const int content = 2131165297;
            
            public const int deleteAllButton = 2131165298;
            
            public const int device_detail_battery_low_level_warning_image_view = 2131165299;
            
            public const int device_detail_caption_textview = 2131165300;
            
            public const int device_detail_compression_status = 2131165301;
            
            public const int device_detail_depth_status = 2131165302;
            
            public const int device_detail_hand_positition = 2131165303;
            
            public const int device_detail_inactivity_time_riseandcall = 2131165304;
            
            public const int device_detail_main_layout = 2131165305;
            
            public const int device_detail_overlay = 2131165306;
            
            public const int device_detail_overlay_text = 2131165307;
            
            public const int device_detail_remaining_sec_of_session_text_view = 2131165308;
            
            public const int device_detail_score_layout = 2131165309;
            
            public const int device_detail_score_view_front = 2131165310;
            
            public const int device_detail_ventilation_status = 2131165311;
            
            public const int deviceImage = 2131165312;
            
            public const int deviceName = 2131165313;
            
            public const int disconnect_button = 2131165314;
            
            public const int divider_edit_name = 2131165315;
            
            public const int edit_compression_status = 2131165316;
            
            public const int edit_manikin_compression_layout = 2131165317;
            
            public const int editManikinNumber = 2131165318;
            
            public const int EditTextLearnerName = 2131165319;
            
            public const int filterDate = 2131165320;
            
            public const int filterDropDown = 2131165321;
            
            public const int filterDropDownOne = 2131165322;
            
            public const int filterDropDownThree = 2131165323;
            
            public const int filterDropDownTwo = 2131165324;
            
            public const int filterLatestResult = 2131165325;
            
            public const int filterMachine = 2131165326;
            
            public const int filterName = 2131165327;
            
            public const int flow_fraction_text = 2131165328;
            
            public const int flowFractionCprText = 2131165329;
            
            public const int fragmentHolder = 2131165330;
            
            public const int frame2result = 2131165331;
            
            public const int goal_line = 2131165332;
            
            public const int greenBoxTextView = 2131165333;
            
            public const int grid_largemanikin_layout = 2131165334;
            
            public const int grid_smallmanikin_layout = 2131165335;
            
            public const int guidelinesTitle = 2131165336;
            
            public const int handPositionLayout = 2131165337;
            
            public const int handsOnTimeResult = 2131165338;
            
            public const int hint_of_improvement = 2131165339;
            
            public const int HintImageView = 2131165340;
            
            public const int HintTextViewSimpleReadout = 2131165341;
            
            public const int image_hints_of_improvement = 2131165342;
            
            public const int ImageBatteryState = 2131165343;
            
            public const int imgCompressionSwap = 2131165344;
            
            public const int imgCompressionSwap2 = 2131165345;
            
            public const int imgVentilationSwap = 2131165346;
            
            public const int imgVentilationSwap2 = 2131165347;
            
            public const int infoManikinName = 2131165348;
            
            public const int infoManikinUpgradeImage = 2131165349;
            
            public const int infoManikinVersion = 2131165350;
            
            public const int layout_handPosition = 2131165351;
            
            public const int layout_handPositionTablet = 2131165352;
            
            public const int layoutImage = 2131165353;
            
            public const int layoutPhone = 2131165354;
            
            public const int layoutTablet = 2131165355;
            
            public const int lblmsg = 2131165356;
            
            public const int lblmsglayout = 2131165357;
            
            public const int left_drawer = 2131165358;
            
            public const int leftButton = 2131165359;
            
            public const int llCompression = 2131165360;
            
            public const int llRaceCompression = 2131165361;
            
            public const int llRaceVentilation = 2131165362;
            
            public const int llVentilation = 2131165363;
            
            public const int lowBattery = 2131165364;
            
            public const int LowBatteryImage = 2131165365;
            
            public const int LowBatteryWarning = 2131165366;
            
            public const int lowestDbBeforeConnect = 2131165367;
            
            public const int lowestMmBeforeRelease = 2131165368;
            
            public const int lstAvailableManikins = 2131165369;
            
            public const int lstConnectedManikins = 2131165370;
            
            public const int LvManikinInfo = 2131165371;
            
            public const int MainBg = 2131165372;
            
            public const int mainContent = 2131165373;
            
            public const int manageButton = 2131165374;
            
            public const int manikin_connect_text = 2131165375;
            
            public const int manikin_connect_text_tablet = 2131165376;
            
            public const int manikin_edit_name = 2131165377;
            
            public const int manikin_name_label = 2131165378;
            
            public const int manikin_name_second_label = 2131165379;
            
            public const int manikin_warning_label = 2131165380;
            
            public const int manikinName = 2131165381;
            
            public const int max_compressions_per_cycle = 2131165382;
            
            public const int max_ventilations_per_cycle = 2131165383;
            
            public const int maxText = 2131165384;
            
            public const int menuText = 2131165385;
            
            public const int menuTextLayout = 2131165386;
            
            public const int middleButton = 2131165387;
            
            public const int minimum_compressions_per_cycle = 2131165388;
            
            public const int minimum_ventilations_per_cycle = 2131165389;
            
            public const int minText = 2131165390;
            
            public const int multidevice_cardView = 2131165391;
            
            
            public const int noConnectedManikin = 2131165393;
            
            public const int noManikinsConnectedLayout = 2131165394;
            
            public const int NotConnectedManikinImage = 2131165395;
            
            public const int notUploadedText = 2131165396;
            
            public const int number_pciker_layout = 2131165397;
            
            public const int numbers_pick = 2131165398;
            
            public const int ok_button = 2131165399;
            
            public const int orangeBoxTextView = 2131165400;
            
            public const int OverallScoreText = 2131165401;
            
            public const int overallScoreText = 2131165402;
            
            public const int overlay_textview = 2131165403;
            
            public const int percentage_hands_on_time = 2131165404;
            
            public const int power_press_text = 2131165405;
            
            public const int power_press_text_tablet = 2131165406;
            
            public const int raceMode_switch = 2131165407;
            
            public const int real_tabcontent = 2131165408;
            
            public const int recyclerView = 2131165409;
            
            public const int redBoxTextView = 2131165410;
            
            public const int removeManikin = 2131165411;
            
            public const int resultDate = 2131165412;
            
            public const int resultDeviceName = 2131165413;
            
            public const int resultSystemName = 2131165414;
            
            public const int resultViewItem = 2131165415;
            
            public const int rightButton = 2131165416;
            
            public const int savedResultsListView = 2131165417;
            
            public const int SaveScorelayout = 2131165418;
            
            public const int scanningViewFirst = 2131165419;
            
            public const int SelectedTimeTextView = 2131165420;
            
            public const int setTimeSeekBar = 2131165421;
            
            public const int SetTimeTextView = 2131165422;
            
            public const int settings_content = 2131165423;
            
            public const int startCompressions = 2131165424;
            
            public const int startNow1 = 2131165425;
            
            public const int startNow2 = 2131165426;
            
            public const int startThirtyTwo = 2131165427;
            
            public const int text_hints_of_improvement = 2131165428;
            
            public const int text_ventilations_per_Cycle = 2131165429;
            
            public const int textConnectManikin1 = 2131165430;
            
            public const int textConnectManikin1Large = 2131165431;
            
            public const int textConnectManikin2 = 2131165432;
            
            public const int textConnectManikin2Large = 2131165433;
            
            public const int TextDeviceName = 2131165434;
            
            public const int textIcon = 2131165435;
            
            public const int textSavingOverlay = 2131165436;
            
            public const int TextSessionLength = 2131165437;
            
            public const int textViewHandPosition = 2131165438;
            
            public const int textViewHandPositionPercentage = 2131165439;
            
            public const int textViewHandPositionPercentageTablet = 2131165440;
            
            public const int textViewHandPositionTablet = 2131165441;
            
            public const int thirtytwotext = 2131165442;
            
            public const int toastLayout = 2131165443;
            
            public const int toolbar = 2131165444;
            
            public const int toolbarRLayout = 2131165445;
            
            public const int toolbarTitle = 2131165446;
            
            public const int TooMuchTextTextView = 2131165447;
            
            public const int total_score_is_based_on = 2131165448;
            
            public const int totalCompressions = 2131165449;
            
            public const int TotalNumberOfTextView = 2131165450;
            
            public const int totalResult = 2131165451;
            
            public const int totalScoreText = 2131165452;
            
            public const int totalTime = 2131165453;
            
            public const int totc_total_time = 2131165454;
            
            public const int totc_total_timeTextView = 2131165455;
            
            public const int tvHelpEmail = 2131165456;
            
            public const int txtTimeInMinutes = 2131165457;
            
            public const int updateFirmware = 2131165458;
            
            public const int VentilationBg = 2131165459;
            
            public const int VentilationMain = 2131165460;
            
            public const int VentilationOnly = 2131165461;
            
            public const int ventilationResult = 2131165462;
            
            public const int ventilationScore = 2131165463;
            
            public const int ventilationScoreText = 2131165464;
            
            public const int ventilationScoreTextView = 2131165465;
            
            public const int ventilationsSuccessfull = 2131165466;
            
            public const int ventilationsTooMuch = 2131165467;
            
            public const int ventilationsTotal = 2131165468;
            
            public const int ventilationsWithAdequateChestRiseText = 2131165469;
            
            public const int ventLbText = 2131165470;
            
            public const int ventOK = 2131165471;
            
            public const int ventText = 2131165472;
            
            public const int versionLabel = 2131165473;
            
            public const int videoview = 2131165474;
            
            public const int cycle_text = 2131165475;
            
            public const int StepByStepRespondToCprEvent = 2131165476;
            
            public const int StepByStepTestDevice = 2131165477;
            
            static Id() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Id() {
            }
        }
        
        public class Layout {
            
            public const int CustomFormsDialogLayout = 2130903040;
            
            public const int Dialog_CancelContinue = 2130903041;
            
            public const int NotificationContentTemplate = 2130903042;
            
            public const int bottom_connectcell = 2130903043;
            
            public const int ConnectDetail = 2130903044;
            
            public const int developer_settings = 2130903045;
            
            public const int fragment_connect = 2130903046;
            
            public const int fragment_single_connect = 2130903047;
            
            public const int help_info = 2130903048;
            
            public const int info_manikin_item = 2130903049;
            
            public const int item_device_available = 2130903050;
            
            public const int join_class = 2130903051;
            
            public const int layout_total_score_comps = 2130903052;
            
            public const int layout_total_score_overall = 2130903053;
            
            public const int layout_total_score_time = 2130903054;
            
            public const int layout_total_score_time_cpr = 2130903055;
            
            public const int layout_total_score_vents = 2130903056;
            
            public const int list_item_device = 2130903057;
            
            public const int ListHeader = 2130903058;
            
            public const int main = 2130903059;
            
            public const int MainLayout = 2130903060;
            
            public const int mainpage = 2130903061;
            
            public const int manikin_info = 2130903062;
            
            public const int menu_list_item = 2130903063;
            
            public const int multidevice_item = 2130903064;
            
            public const int number_manikin_dialog = 2130903065;
            
            public const int partial_manikin_connected = 2130903066;
            
            public const int partial_manikin_fw_update = 2130903067;
            
            public const int result_list_item = 2130903068;
            
            public const int SavedResultsFragment = 2130903069;
            
            public const int SavedResultsNotFragment = 2130903070;
            
            public const int ScoreDetailsLayout = 2130903071;
            
            public const int settings = 2130903072;
            
            public const int StartSplashActivity = 2130903073;
            
            public const int Fragment_StepByStep = 2130903074;
            
            public const int item_dropdown_cycles = 2130903075;
            
            static Layout() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout() {
            }
        }
        
        public class Menu {
            
            public const int connect_actionbar_menu = 2131230720;
            
            static Menu() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Menu() {
            }
        }
        
        public class Raw {
            
            public const int Celebration = 2131099648;
            
            public const int Countdown = 2131099649;
            
            public const int fw_can_app_23_cprrainterface_1_0_0_13 = 2131099650;
            
            public const int fw_can_app_23_cprrainterface_1_2_0_21 = 2131099651;
            
            public const int fw_can_app_28_resuscipower_1_0_0_22 = 2131099652;
            
            public const int fw_can_app_28_resuscipower_1_2_0_27 = 2131099653;
            
            public const int fw_can_app_4_aedlink_1_1_0_19 = 2131099654;
            
            public const int fw_can_app_4_aedlink_1_2_1_24 = 2131099655;
            
            public const int fw_can_app_8_cpr_1_0_0_14 = 2131099656;
            
            public const int fw_little_anne_main_1_4_2_165 = 2131099657;
            
            public const int fw_little_anne_main_6_4_2_177_DFU_singapore = 2131099658;
            
            public const int fw_little_baby_main_0_65_1_103 = 2131099659;
            
            public const int fw_little_junior_main_1_4_2_159 = 2131099660;
            
            public const int fw_resusci_family_ble_1_4_0_86 = 2131099661;
            
            public const int fw_resusci_family_ble_1_9_3_110 = 2131099662;
            
            public const int fw_resusci_family_main_1_12_0_151 = 2131099663;
            
            public const int fw_resusci_family_main_1_3_0_79 = 2131099664;
            
            public const int FeedbackVideo = 2131099665;
            
            public const int FeedbackVideoFr = 2131099666;
            
            public const int FeedbackVideoJa = 2131099667;
            
            public const int FeedbackVideoKo = 2131099668;
            
            public const int FeedbackVideoZhcn = 2131099669;
            
            static Raw() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Raw() {
            }
        }
        
        public partial class String {
            
            public const int About = 2131296493;
            
            public const int btn_disconnect_label = 2131296494;
            
            public const int cancel = 2131296495;
            
            public const int closeDrawer = 2131296496;
            
            public const int continue_text = 2131296497;
            
            public const int CPR_Performance = 2131296498;
            
            public const int Help = 2131296499;
            
            public const int incompatible_device = 2131296500;
            
            public const int noLimit = 2131296501;
            
            public const int openDrawer = 2131296502;
            
            public const int Saved_Results = 2131296503;
            
            public const int Setting = 2131296504;
            
            public const int Tutorial = 2131296505;
            
            public const int Version = 2131296506;
            
            public const int cycles = 2131296507;
            
            public const int dash = 2131296508;
            
            public const int How_to_respond_to_cpr = 2131296509;
            
            public const int How_to_test_manikin = 2131296510;
        }
        
        public class Style {
            
            public const int Theme_Zalrevel = 2131361792;
            
            public const int DetailTheme = 2131361793;
            
            public const int dialog_animation = 2131361794;
            
            public const int Research_SELDETO_Dialog = 2131361795;
            
            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
    }
}
#pragma warning restore 1591
