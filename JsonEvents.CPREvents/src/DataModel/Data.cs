/*
 * Data is the payload of an event. Each property holds one optional section, such as client device
 * info, DFU result or CPR session, and Newtonsoft writes it under its own snake_case key. Every
 * property uses NullValueHandling.Ignore, so a section left null is left out of the JSON instead
 * of being written as null. An event therefore carries only the sections its producer assigned.
 * Nothing here requires any combination of sections, and an instance with all of them null
 * serializes to an empty object.
 */
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class Data
    {
        /// <summary>
        /// Creating a new ClientDeviceInfo queries the device in its constructor. This section
        /// therefore reflects the device when the object is built, not when the event is
        /// serialized.
        /// </summary>
        [JsonProperty("client_device_info", NullValueHandling = NullValueHandling.Ignore)]
        public ClientDeviceInfo ClientDeviceInfo
        {
            get;
            set;
        }

        [JsonProperty("locale", NullValueHandling = NullValueHandling.Ignore)]
        public Locale Locale
        {
            get;
            set;
        }

        /// <summary>
        /// When deserializing, a missing key leaves its property null, so readers must null-check
        /// each section before using it.
        /// </summary>
        [JsonProperty("manikin_info", NullValueHandling = NullValueHandling.Ignore)]
        public ManikinInfo ManikinInfo
        {
            get;
            set;
        }

        [JsonProperty("manikin_lifetime_stats", NullValueHandling = NullValueHandling.Ignore)]
        public ManikinLifeTimeData ManikinLifeTimeData
        {
            get;
            set;
        }

        [JsonProperty("manikin_calibration", NullValueHandling = NullValueHandling.Ignore)]
        public ManikinCalibrationData ManikinCalibrationData
        {
            get;
            set;
        }

        [JsonProperty("dfu_info", NullValueHandling = NullValueHandling.Ignore)]
        public DfuInfo DfuInfo
        {
            get;
            set;
        }

        [JsonProperty("user_interaction_data", NullValueHandling = NullValueHandling.Ignore)]
        public UserInteractionData UserInteractionData
        {
            get;
            set;
        }

        [JsonProperty("logging_data", NullValueHandling = NullValueHandling.Ignore)]
        public LoggingData LoggingData
        {
            get;
            set;
        }

        [JsonProperty("error_info", NullValueHandling = NullValueHandling.Ignore)]
        public ErrorInfo ErrorInfo
        {
            get;
            set;
        }

        [JsonProperty("training_session_info", NullValueHandling = NullValueHandling.Ignore)]
        public TrainingSessionInfo TrainingSessionInfo
        {
            get;
            set;
        }

        [JsonProperty("training_session_configuration", NullValueHandling = NullValueHandling.Ignore)]
        public TrainingSessionConfiguration TrainingSessionConfiguration
        {
            get;
            set;
        }

        [JsonProperty("training_session_settings", NullValueHandling = NullValueHandling.Ignore)]
        public TrainingSessionSettings TrainingSessionSettings
        {
            get;
            set;
        }

        [JsonProperty("training_session_guidelines", NullValueHandling = NullValueHandling.Ignore)]
        public TrainingSessionGuidelines TrainingSessionGuidelines
        {
            get;
            set;
        }

        [JsonProperty("training_session_score_data", NullValueHandling = NullValueHandling.Ignore)]
        public TrainingSessionScoreData TrainingSessionScoreData
        {
            get;
            set;
        }

        [JsonProperty("cpr_device_info", NullValueHandling = NullValueHandling.Ignore)]
        public CprDeviceInfo CprDeviceInfo
        {
            get;
            set;
        }

        /// <summary>
        /// The property is named ShockLinkInfo, but its JSON key is shocklink_device_info. Renaming
        /// the key changes the wire format; renaming the property does not.
        /// </summary>
        [JsonProperty("shocklink_device_info", NullValueHandling = NullValueHandling.Ignore)]
        public ShockLinkInfo ShockLinkInfo
        {
            get;
            set;
        }

        /// <summary>
        /// A null value drops the whole cpr_session block, including all its counts and
        /// percentages.
        /// </summary>
        [JsonProperty("cpr_session", NullValueHandling = NullValueHandling.Ignore)]
        public CprSession CprSession
        {
            get;
            set;
        }

        /// <summary>
        /// Connection and disconnection are separate sections with separate keys, and nothing here
        /// stops both from being set on one instance.
        /// </summary>
        [JsonProperty("manikin_connection", NullValueHandling = NullValueHandling.Ignore)]
        public ManikinConnection ManikinConnection
        {
            get;
            set;
        }

        [JsonProperty("manikin_disconnection", NullValueHandling = NullValueHandling.Ignore)]
        public ManikinDisconnection ManikinDisconnection
        {
            get;
            set;
        }
    }
}
