#pragma warning disable 1591

namespace SELDETO.Droid {
    public partial class Resource {
        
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
            
            static Layout() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout() {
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
            
            static Raw() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Raw() {
            }
        }
        
        public class Style {
            
            public const int Theme_Zalrevel = 2131361792;
            
            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
    }
}
#pragma warning restore 1591
