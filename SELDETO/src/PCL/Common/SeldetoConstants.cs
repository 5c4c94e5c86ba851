using Zalrevel.PCL.Common;
using System;

namespace SELDETO.PCL.Common
{
    /// <summary>
    /// Application specific constants
    /// </summary>
    public static class SeldetoConstants
    {
        /// <summary>
        /// CPR Meter 2 conversion factor
        /// </summary>
        public const decimal CprMeterTwo = 1m;

        private const string BaseUuid = "-d746-4092-84e7-dad34863fe4a";

        public const string ApplicationSettingsFilename = "applicationsettings";
        public const string ResultsFolder = "Results";
        public const string SettingsFolder = "Settings";
        //Used to retrieve a folder(currentlt Zalrevel SELDETO) in External Storage (e.g. pictures) where the application can store auxilliary data
        public const string ExternalStorageFolder = "Zalrevel SELDETO";

        //Requirement# AOT0003 , Appendix A
        public static readonly string PrivacyPolicy = SELDETOTranslation.AppResources.Localization.ZalrevelPrivacyNotice + "\n"
            + SELDETOTranslation.AppResources.Localization.WhatInformationShared + "\n"
            + SELDETOTranslation.AppResources.Localization.PerformCardiopulmonaryRescuscitation + "\n"
            + SELDETOTranslation.AppResources.Localization.MACAddress + "\n"
            + SELDETOTranslation.AppResources.Localization.WhetherManikinConnectedOrDisconnected + "\n"
            + SELDETOTranslation.AppResources.Localization.CPRPerformanceData + "\n"
            + SELDETOTranslation.AppResources.Localization.CPRSessionDuration + "\n"
            + SELDETOTranslation.AppResources.Localization.ApplicationButtonsPressed + "\n"
            + SELDETOTranslation.AppResources.Localization.ApplicationFeaturesUsed + "\n"
            + SELDETOTranslation.AppResources.Localization.PagesOpened+ "\n"
            + SELDETOTranslation.AppResources.Localization.UniqueManikinIdentityNumbers+ "\n"
            + SELDETOTranslation.AppResources.Localization.WeWillNotCollectOrStore+ "\n"
            + SELDETOTranslation.AppResources.Localization.WhoIsCollectingInformation+ "\n"
            + SELDETOTranslation.AppResources.Localization.ZalrevelCollectsInformation + "\n"
            + SELDETOTranslation.AppResources.Localization.HowIsItCollected + "\n"
            + SELDETOTranslation.AppResources.Localization.WhenUseTheZalrevelApplications + "\n"
            + SELDETOTranslation.AppResources.Localization.WhatWeDoWithInformation + "\n"
            + SELDETOTranslation.AppResources.Localization.WeMayAccessTheInformation + "\n"
            + SELDETOTranslation.AppResources.Localization.ToWhomDoWeDiscloseInformation + "\n"
            + SELDETOTranslation.AppResources.Localization.WeMayShareYourInformation;

        /// <summary>
        /// Service UUID's for the Manikin and Guidlines
        /// </summary>
        public static class Service
        {
            public static readonly Guid Compression = new Guid("00000026" + BaseUuid);
            public static readonly Guid Session = new Guid("00000126" + BaseUuid);
            public static readonly Guid Feedback = new Guid("000001A0" + BaseUuid);
            public static readonly Guid ZalrevelDevice = new Guid("000001E0" + BaseUuid);
            public static readonly Guid Ventilation = new Guid("00500050" + BaseUuid);
            public static readonly Guid Guidelines = new Guid("00000231" + BaseUuid);
            public static readonly Guid LifetimeData = new Guid("00001060" + BaseUuid);
            public static readonly Guid ZalrevelGenericSensor = new Guid("00002000" + BaseUuid);
            public static readonly Guid ModuleInformation = new Guid("000010a5" + BaseUuid);
            public static readonly Guid DfuSupplemental = new Guid("000010a0" + BaseUuid);

        }

        /// <summary>
        /// Characteristic UUID's for the Manikin and Guidlines
        /// </summary>
        public static class Characteristic
        {
            public static class DfuSupplementalService
            {
                public const string DfuControlGuid = "000010a1" + BaseUuid;
                public const string ControlResponseGuid = "000010a2" + BaseUuid;

                public static readonly Guid DfuControl = new Guid(DfuControlGuid);
                public static readonly Guid ControlResponse = new Guid(ControlResponseGuid);
            }

            public static class ModuleInformationService
            {
                public const string ModuleDescriptionGuid = "000010a6" + BaseUuid;
                public static readonly Guid ModuleDescription = new Guid(ModuleDescriptionGuid);
            }

            public static class CompressionService
            {
                public static readonly Guid CompressionWave = new Guid("00000027" + BaseUuid);
                public static readonly Guid CompressionCompleteEvent = new Guid("00000028" + BaseUuid);
                public static readonly Guid CompressionInactivityTime = new Guid("00000030" + BaseUuid);

                public enum HandPosition : byte
                {
                    OK = 0,
                    HandPosErrorLeft = 1,
                    HandPosErrorRight = 2,
                    HandPosErrorTooLow = 3,
                    HandPosErrorTooHigh = 4,
                    HandPosXiphoidError = 5,
                    HandPosUnspecifiedError = 0xFE,
                };
            }

            public static class VentilationService
            {
                /// <summary>
                /// Evaluates if char id is ventilation complete event (both Universal or 1ml Resusci Baby)
                /// </summary>
                /// <param name="ID"></param>
                /// <returns></returns>
                public static bool IsVentilationCompleteEvent(Guid ID)
                {
                    return ID.Equals(VentilationCompleteEvent1Ml) || ID.Equals(VentilationCompleteEvent);
                }
                public static readonly Guid VentilationCompleteEvent = new Guid("00500054" + BaseUuid);
                /// <summary>
                /// Event value to use 1ml Resusci Baby instead of universal ventilation complete event
                /// </summary>
                public static readonly Guid VentilationCompleteEvent1Ml = new Guid("0050005A" + BaseUuid);
            }

            public static class SessionService
            {
                public static readonly Guid SessionControl = new Guid("00000127" + BaseUuid);
                public static readonly Guid EpisodeDuration = new Guid("0000012A" + BaseUuid);
                public static readonly Guid CPRProtocol = new Guid("0000012B" + BaseUuid);

                public static readonly Guid Scoring = new Guid("00000131" + BaseUuid);
                public static readonly Guid MovingAverageScoring = new Guid("00000130" + BaseUuid);

                public static class CompressionStatistics
                {

                    public static readonly Guid General = new Guid("00000151" + BaseUuid);
                    public static readonly Guid HandPosition = new Guid("00000152" + BaseUuid);
                    public static readonly Guid Depth = new Guid("00000153" + BaseUuid);
                    public static readonly Guid Rate = new Guid("00000154" + BaseUuid);
                }

                public static class VentilationStatistics
                {
                    public static readonly Guid General = new Guid("00000200" + BaseUuid);
                    public static readonly Guid Volume = new Guid("00000201" + BaseUuid);
                    public static readonly Guid PreVentilationStatistics = new Guid("00000203" + BaseUuid);
                }
            }

            public static class FeedbackService
            {
                public static readonly Guid Feedback = new Guid("000001A1" + BaseUuid);

                public static class FeedbackCharacteristics
                {
                    public static readonly Guid LocalAlertsAudioVolume = new Guid("000001A2" + BaseUuid);
                }
            }

            public static class ZalrevelDeviceService
            {
                public static readonly Guid DeviceName = new Guid("000001E1" + BaseUuid);
                public static readonly Guid DeviceDisconnect = new Guid("000001E2" + BaseUuid);
            }

            public static class GuidelinesService
            {
                public static readonly Guid Description = new Guid("00000250" + BaseUuid);
                public static readonly Guid Status = new Guid("00000251" + BaseUuid);
                public static readonly Guid Available = new Guid("00000252" + BaseUuid);
                public static readonly Guid Enumeration = new Guid("00000253" + BaseUuid);
                public static readonly Guid Activation = new Guid("00000254" + BaseUuid);

                public static readonly Guid BlsDefaultSettings = new Guid("00000255" + BaseUuid);
                public static readonly Guid BlsClientOverrideSettings = new Guid("00000256" + BaseUuid);

                public static readonly Guid CompressionDetection = new Guid("00000232" + BaseUuid);
                public static readonly Guid CompressionDepth = new Guid("00000233" + BaseUuid);
                public static readonly Guid CompressionRelease = new Guid("00000234" + BaseUuid);
                public static readonly Guid CompressionRate = new Guid("00000235" + BaseUuid);
                public static readonly Guid CompressionInactivity = new Guid("00000236" + BaseUuid);
                public static readonly Guid CompressionCount = new Guid("00000237" + BaseUuid);
                public static readonly Guid CompressionHandPosition = new Guid("00000238" + BaseUuid);
                public static readonly Guid CompressionCycles = new Guid("00000239" + BaseUuid);

                public static readonly Guid VentilationDetection = new Guid("00000240" + BaseUuid);
                public static readonly Guid VentilationVolume = new Guid("00000241" + BaseUuid);
                public static readonly Guid VentilationRate = new Guid("00000242" + BaseUuid);
                public static readonly Guid VentilationInflationTime = new Guid("00000243" + BaseUuid);
                public static readonly Guid VentilationCount = new Guid("00000244" + BaseUuid);
                public static readonly Guid VentilationCycles = new Guid("00000245" + BaseUuid);
                public static readonly Guid VentilationInactivity = new Guid("00000246" + BaseUuid);
                public static readonly Guid PreVentilationGuideline = new Guid("00000247" + BaseUuid);
            }
            
            public static class LifetimeDataService
            {
                public static readonly Guid CprStatistics = new Guid("00001061" + BaseUuid);
                public static readonly Guid RunTimeStatistics = new Guid("00001063" + BaseUuid);
                public static readonly Guid DisposableBatteryStatistics = new Guid("00001064" + BaseUuid);
                public static readonly Guid SkillGuideStatistics = new Guid("00001068" + BaseUuid);
            }

            public static class GenericSensorService
            {
                public static readonly Guid Identification = new Guid("00002001" + BaseUuid);
                public static readonly Guid CurrentRawRestingValue = new Guid("00002002" + BaseUuid);
            }
        }

        /// <summary>
        /// Defines IDs for CAN communication
        /// </summary>
        public static class CAN
        {
            public static string MainCpu = "128";
        }

        /// <summary>
        /// Defines notification specific values
        /// </summary>
        public class Notifications
        {
            /// <summary>
            /// How long the message should be visible when it has the ability to auto hide
            /// </summary>
            public const int VisibleTimeOnAutoHide = 3000;
        }

        /// <summary>
        /// Scoring constants
        /// </summary>
        public class Scoring
        {
            /// <summary>
            /// TotalScoreLow threshold value
            /// </summary>
            public static int TotalScoreLow = 50;

            /// <summary>
            /// TotalScoreMedium threshold value
            /// </summary>
            public static int TotalScoreMedium = 75;

            /// <summary>
            /// TotalScoreHigh threshold value
            /// </summary>
            public static int TotalScoreHigh = 100;
        }

        /// <summary>
        /// Manikin specific values
        /// </summary>
        public static class Manikin
        {


            /// <summary>
            /// Resusci Manikin specific values
            /// </summary>
            public static class Resusci
            {
                /// <summary>
                /// Resusci name specific values
                /// </summary>
                public class Name
                {
                    /// <summary>
                    /// Maximum length of a manikin name
                    /// </summary>
                    public static int Max = 20;

                    /// <summary>
                    /// Minimum length of a manikin name
                    /// </summary>
                    public static int Min = 1;

                    /// <summary>
                    /// The default factory name for a Resusci Junior
                    /// </summary>
                    public static string JuniorFactoryName = "Resusci Junior SELDETO";

                    /// <summary>
                    /// The default factory name for a Resusci Anne
                    /// </summary>
                    public static string AnneFactoryName = "Resusci Anne SELDETO";

                    /// <summary>
                    /// Resusci Junior base name
                    /// </summary>
                    public static string JuniorBaseName = "Resusci Junior";

                    /// <summary>
                    /// Resusci Anne base name
                    /// </summary>
                    public static string AnneBaseName = "Resusci Anne";

                    /// <summary>
                    /// Resusci Junior abbreviation
                    /// </summary>
                    public static string JuniorAbbreviation = "RJ";

                    /// <summary>
                    /// Resusci Anne abbreviation
                    /// </summary>
                    public static string AnneAbbreviation = "RA";
                }

            }

            /// <summary>
            /// Little Manikin specific values
            /// </summary>
            public static class Little
            {
                /// <summary>
                /// Little name specific values
                /// </summary>
                public class Name
                {
                    /// <summary>
                    /// Little Junior base name
                    /// </summary>
                    public static string JuniorBaseName = "Little Junior";

                    /// <summary>
                    /// Little Anne base name
                    /// </summary>
                    public static string AnneBaseName = "Little Anne";

                    /// <summary>
                    /// Little Junior abbreviation
                    /// </summary>
                    public static string JuniorAbbreviation = "LJ";

                    /// <summary>
                    /// Little Anne abbreviation
                    /// </summary>
                    public static string AnneAbbreviation = "LA";
                }

            }
        }

        /// <summary>
        /// Connection specific values
        /// </summary>
        public static class Connection
        {

            /// <summary>
            /// Milliseconds between connection attempts
            /// </summary>
            public const int Interval = 2500; // milliseconds

            /// <summary>
            /// Number of connection attempts made
            /// </summary>
            public const int Sequences = 500;

            /// <summary>
            /// Specifies what input level that would have a chance to connect to manikin if person is holding
            /// the device on the manikins chest
            /// </summary>
            public const int LowestDecibelBeforeConnectOnChest = -48;

            /// <summary>
            /// Specifies what input level that would have a chance to connect to manikin if person is in the same room
            /// </summary>
            public const int LowestDecibelBeforeConnectSameRoom = -80;

            /// <summary>
            /// Maximum number of manikins connected at the same time
            /// </summary>
            public const int MultiManikinMaxConnections = 6;

            /// <summary>
            /// Connection specific Android values
            /// </summary>
            public static class Android
            {
                /// <summary>
                /// Specifies what input level that would have a chance to connect to manikin if person is holding
                /// the device on the manikins chest for Android
                /// </summary>
                public const int LowestDecibelBeforeConnectOnChest = -80;
            }
        }

        /// <summary>
        /// Used to remmeber what settings connec page should use if restored
        /// </summary>
        public static class ConnectionPage
        {
            /// <summary>
            /// Single connect
            /// </summary>
            public const string Single = "Single Connection Page";

            /// <summary>
            /// Multiple connect settings
            /// </summary>
            public const string Multiple = "Multiple Connection Page";
        }

        public enum FeedbackLevel : byte
        {
            Ok = 0,
            Warning = 1,
            Alert = 2,
            Unknown = 0xFF,
        };

        public enum FeedbackType : byte
        {
            CompressionDepthTooShallow = 0x04,
            CompressionDepthTooDeep = 0x05,
            IncompleteRelease = 0x03,
            Unknown = 0xFF,
        };

        /// <summary>
        /// Little manikin crying reason strings
        /// </summary>
        public static class LittleBabyCryReason
        {
            public const string ManikinInteraction = "Manikin Interaction";
            public const string AppInteraction = "App Interaction";
        }

        public enum Sensor : byte {
            VishayVCNL4020 = 1,
            VishayVCNL4010 = 2,
            TILDC1612 = 8
        }
    }

    public class StatisticsFlags
    {
        public bool PercentageStatisticsAvailable { get; set; }
        public bool AverageStatisticsAvailable { get; set; }
        public bool DeviationStatisticsAvailable { get; set; }
        public bool HandPositionStatisticsAvailable { get; set; }
        public bool CompleteReleaseStatisticsAvailable { get; set; }
        public bool TooDeepCompressionsStatisticsAvailable { get; set; }
        public bool CyclesStatisticsAvailable { get; set; }
    }
}
