/*
 * ClientDeviceInfo describes the phone or tablet running the app: its constructor copies seven
 * strings from a device-information object returned by ClientDeviceInfoService.Create(), and
 * Newtonsoft writes them under snake_case keys.
 */
using JsonEvents.CPREvents.ClientSpecificClass.DeviceInfo;
using Newtonsoft.Json;

namespace JsonEvents.CPREvents.DataModel
{
    public class ClientDeviceInfo
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this object is already set when
        /// the constructor reads from it.
        /// </summary>
        private readonly ClientSpecificClass.Abstractions.IClientDeviceInformation _clientDeviceInformation = ClientDeviceInfoService.Create();
        
        /// <summary>
        /// Values are read once, at construction. Newtonsoft also calls this parameterless
        /// constructor when deserializing, so the current device is queried before the JSON values
        /// overwrite the properties through their public setters.
        /// </summary>
        public ClientDeviceInfo()
        {
            DeviceId = _clientDeviceInformation.GetMobileDeviceId();
            Maker = _clientDeviceInformation.GetMobileDeviceMaker();
            Model = _clientDeviceInformation.GetMobileDeviceModel();
            ScreenSize = _clientDeviceInformation.GetMobileDeviceScreenSize();
            OsArchitecture = _clientDeviceInformation.GetMobileDeviceArchitecture();
            OsVersion = _clientDeviceInformation.GetMobileDeviceOsVersion();
            OS = _clientDeviceInformation.GetMobileDeviceOS();
        }

        [JsonProperty("device_id")]
        public string DeviceId { get; set; }
        
        [JsonProperty("maker")]
        public string Maker { get; set; }
        
        [JsonProperty("model")]
        public string Model { get; set; }
        
        [JsonProperty("screen_size")]
        public string ScreenSize { get; set; }
        
        [JsonProperty("os_architecture")]
        public string OsArchitecture { get; set; }

        [JsonProperty("os_version")]
        public string OsVersion { get; set; }

        [JsonProperty("os")]
        public string OS { get; set; }                
    }
}
