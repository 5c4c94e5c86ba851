/*
 * Holds the app's fixed values: storage folder and file names, display text, the Guids of the
 * device's BLE services and characteristics, and enum codes for feedback. It also holds connection
 * limits and the scoring, session and guideline thresholds. Most Guids are built by joining an
 * eight-hex-digit prefix to a shared suffix string, so changing a suffix moves every Guid built on
 * it. Nothing here is computed beyond that concatenation; everything else is a literal read by
 * other code.
 */
using System;
using System.Runtime.CompilerServices;

namespace SELDETO.PCL.Common
{
    /// <summary>
    /// const members are copied into calling code at compile time, while static readonly ones are
    /// read at run time. Editing a const therefore needs every assembly that uses it to be rebuilt.
    /// </summary>
    public static class Constants
    {
        public const string ApplicationSettingsFilename = "applicationsettings";
        public const string ResultsFolder = "Results";
        public const string SettingsFolder = "Settings";
        public const string ExternalStorageFolder = "Zalrevel SELDETO";

        public const string LearnMoreUrl = @"http://cdn.example/downloads/f2729/Scoring_CPR_November_v2.pdf";
        public static readonly string PrivacyPolicy = "This Zalrevel privacy notice explains the privacy practices of Zalrevel Medical AS a company incorporated in Norway at Example Street 1, 0000 Example City Norway and its affiliates (together “Zalrevel”, “we”, “us”, “our”) with respect to the information collected through the Zalrevel instructor and user application for our SELDETO Sensor, connected applications, manikins and associated accessories (“Zalrevel applications”).\n\n1. What information is being shared with us?\nIf you perform cardiopulmonary rescuscitation (“CPR”) training or receive feedback on CPR training sessions by using the Zalrevel applications, we collect and store the following information that you provide directly or generate through your use of the Zalrevel applications:\n• MAC address of the manikin used (the MAC address is a unique network level identifier)\n• Whether the manikin is connected or disconnected\n• The CPR performance data including compression rate and depth, hand position and ventilation volume which will indicate the quality of each CPR session\n• The CPR session duration\n• The application buttons pressed\n• The application features used\n• The pages opened\n• Unique manikin identity numbers\nWe will not collect or store any personal information that could relate to an identified or identifiable natural person.\n\n2. Who is collecting the information?\nZalrevel collects the information generated through use of the Zalrevel applications and transfers it to its service providers’ electronic cloud based storage systems for the purposes of storage.\n\n3. How is it collected?\nWhen you use the Zalrevel applications, a certain action is triggered in the Zalrevel applications (for example “ a manikin is being connected” or “end-button is being pressed”) and this information is sent as a software event to external digital data storage (cloud based) hosted by our service providers.\n\n4. What we do with the information we collect?\nWe may access the information we have stored in the external digital data storage (cloud). We use this information to provide services or features that you request. We may also use the information we collect to conduct data analysis and statistics to improve our services.\n\n5. To whom do we disclose your information?\nWe may share your information with our affiliates and service providers (as data processors) as necessary for providing services and features described above.";

        /// <summary>
        /// Each suffix begins with a hyphen so that prefix + suffix forms a complete Guid string,
        /// as in "00000026" + Base_UUID1.
        /// </summary>
        public static readonly string Base_UUID1_old = "-1212-efde-1523-785feabcd123";
        public static readonly string Base_UUID2 = "-d746-4092-84e7-dad34863fe4a";
        /// <summary>
        /// Base_UUID1 takes the Base_UUID2 text, so both Guid families below share one suffix. It
        /// must stay after Base_UUID2: static field initializers run in textual order, and an
        /// earlier position would copy null.
        /// </summary>
        public static readonly string Base_UUID1 = Constants.Base_UUID2;

        /// <summary>
        /// Every entry except Dfu is prefix + suffix. Dfu is written out whole and does not change
        /// with the base strings.
        /// </summary>
        public static class Service
        {
            public static readonly Guid Compression = new Guid("00000026" + Base_UUID1);
            public static readonly Guid Session = new Guid("00000126" + Base_UUID1);
            public static readonly Guid Feedback = new Guid("000001a0" + Base_UUID1);
            public static readonly Guid Authentication = new Guid("000001b0" + Base_UUID1);
            public static readonly Guid ZalrevelDevice = new Guid("000001e0" + Base_UUID1);
            public static readonly Guid Ventilation = new Guid("00500050" + Base_UUID2);
            public static readonly Guid Dfu = new Guid("00001530-1212-EFDE-1523-785FEABCD123");
        }

        public static class Characteristic
        {
            public static class DeviceDisconnect
            {
                /// <summary>
                /// Written out in full. Its text after the first group matches Base_UUID2, but it
                /// won't follow if that suffix is edited.
                /// </summary>
                public static readonly Guid DeviceDisconnectString = new Guid("000001e2-d746-4092-84e7-dad34863fe4a");
            }

            public static class CompressionService
            {
                public static readonly Guid CompressionWave = new Guid("00000027" + Base_UUID1);
                public static readonly Guid CompressionCompleteEvent = new Guid("00000028" + Base_UUID1);
                public static readonly Guid CompressionInactivityTime = new Guid("00000030" + Base_UUID1);
            }

            public static class VentilationService
            {
                public static readonly Guid VentilationCompleteEvent = new Guid("00500054" + Base_UUID2);
            }

            public static class SessionService
            {
                public static readonly Guid SessionControl = new Guid("00000127" + Base_UUID1);
                public static readonly Guid EpisodeDuration = new Guid("0000012a" + Base_UUID1);

                /// <summary>
                /// The _old and current Guids overlap by one step: General equals HandPosition_old,
                /// HandPosition equals Depth_old and Depth equals Rate_old. Code matching a
                /// received Guid against both sets can't tell those pairs apart.
                /// </summary>
                public static class CompressionStatistics
                {
                    public static readonly Guid General_old = new Guid("00000150" + Base_UUID1);
                    public static readonly Guid HandPosition_old = new Guid("00000151" + Base_UUID1);
                    public static readonly Guid Depth_old = new Guid("00000152" + Base_UUID1);
                    public static readonly Guid Rate_old = new Guid("00000153" + Base_UUID1);
                    public static readonly Guid General = new Guid("00000151" + Base_UUID1);
                    public static readonly Guid HandPosition = new Guid("00000152" + Base_UUID1);
                    public static readonly Guid Depth = new Guid("00000153" + Base_UUID1);
                    public static readonly Guid Rate = new Guid("00000154" + Base_UUID1);
                }

                public static class VentilationStatistics
                {
                    public static readonly Guid General = new Guid("00000200" + Base_UUID1);
                    public static readonly Guid Volume = new Guid("00000201" + Base_UUID1);
                }
                public static readonly Guid Scoring = new Guid("00000131" + Base_UUID1);

            }

            public static class FeedbackService
            {
                public static readonly Guid Feedback = new Guid("000001a1" + Base_UUID1);
            }

            public static class AuthenticationService
            {
                public static readonly Guid Authenticate = new Guid("000001b1" + Base_UUID1);
                public static readonly Guid Status = new Guid("000001b2" + Base_UUID1);
            }

            public static class DfuService
            {
                public static readonly Guid DfuPoint = new Guid("00001531-1212-EFDE-1523-785FEABCD123");
            }

            public static class ZalrevelDeviceService
            {
                public static readonly Guid DeviceName = new Guid("000001e1" + Base_UUID1);
            }
        }

        /// <summary>
        /// Unknown is 255, the largest value a single byte holds, so every member fits in one byte.
        /// </summary>
        public enum FeedbackLevel
        {
            Ok = 0,
            Warning = 1,
            Alert = 2,
            Unknown = 255
        }

        /// <summary>
        /// Codes start at 3, so values 0–2 have no member, and casting such a number yields an
        /// unnamed enum value.
        /// </summary>
        public enum FeedbackType
        {
            IncompleteRelease = 3,
            CompressionDepthTooShallow = 4,
            CompressionDepthTooDeep = 5,
            Unknown = 255
        }

        public static class Connection
        {
            /// <summary>
            /// A property rather than a field, so each read returns a new array, and a caller that
            /// changes its copy doesn't alter the next one.
            /// </summary>
            public static byte[] AuthenticationKey
            {
                get
                {
                    return new byte[]
                    {
                        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
                    };
                }
            }

            public const int Interval = 2500;
            public const int Sequences = 500;

            /// <summary>
            /// The on-chest floor (-48) is higher than the same-room floor (-66), making it the
            /// stricter of the two. LowestDecibelBeforeConnectOnChest carries the same -48.
            /// </summary>
            public const int LowestDecibelBeforeConnect_on_chest = -48;
            public const int LowestDecibelBeforeConnect_same_room = -66;
            public const int MultiManikinMaxConnections = 6;
            public const int LowestDecibelBeforeConnectOnChest = -48;
        }

        public static readonly decimal CprMeterTwo = 1M;

        public static readonly decimal DataSetScoring = 10M;
        public static readonly decimal DataSetStatistics = 11M;
        public static readonly decimal AdvSetInactive = 12M;

        //Notifications
        public class Notifications
        {
            public const int VisibleTimeOnAutoHide = 3000;
        }

        //AED Scoring
        public class Scoring
        {
            /// <summary>
            /// Plain public static fields, neither const nor readonly, so any code can reassign
            /// them and every later reader sees the new value. The three steps rise 50, 75, 100.
            /// </summary>
            public static int TotalScoreLow = 50;
            public static int TotalScoreMedium = 75;
            public static int TotalScoreHigh = 100;

        }
        //Session Constants   
        public class Session
        {
            /// <summary>
            /// These can also be reassigned at run time. AdequateRateMin and AdequateRateMax bound
            /// the band 100–120, and VentilationVolumeMin and VentilationVolumeMax bound the band
            /// 400–900.
            /// </summary>
            public static int LowestMmBeforeReleaseTrigger = 8;
            public static int MinimumCompressionDepth = 50;
            public static int TooDeepTreshold = 1000;
            public static int AdequateRateMin = 100;
            public static int AdequateRateMax = 120;
            public static int VentilationVolumeMin = 400;
            public static int VentilationVolumeMax = 900;
        }

        /// <summary>
        /// Each per-cycle constant equals the number in its name. The race flow times are 50 for
        /// both cycle lengths, while the normal ones differ (60 and 70).
        /// </summary>
        public class Guidelines
        {
            public static int CompressionsPerCycle15 = 15;
            public static int CompressionsPerCycle30 = 30;
            public static int FlowTimeForSingleCPR15 = 60;  //2018 year guidelines, used for scoring. Compression only and ventilation full session
            public static int FlowTimeForSingleCPR30 = 70;
            public static int RaceFlowTimeForSingleCPR15 = 50;
            public static int RaceFlowTimeForSingleCPR30 = 50;
        }

        /// <summary>
        /// One distinct byte per protocol, 0x01 to 0x06. They are const, so the bytes are fixed
        /// into callers at compile time.
        /// </summary>
        public class CPRProtocolValue
        {
            public const byte SingleRescuerCPR = 0x01;
            public const byte TwoRescuerCPR = 0x02;
            public const byte CompressionsOnly = 0x03;
            public const byte VentilationsOnly = 0x04;
            public const byte HighPerformanceCPR = 0x05;
            public const byte ForeignObjectTraining = 0x06;                
        }
    }
}
