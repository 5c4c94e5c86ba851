/*
 * Supplies the device details shared across platforms through Xamarin.Essentials DeviceInfo and
 * DeviceDisplay. The device identifier and CPU architecture stay abstract, so a platform subclass
 * must provide them. The remaining getters are virtual and can be overridden. Every getter returns
 * a string, so the values drop straight into the JSON event models.
 */
using JsonEvents.CPREvents.ClientSpecificClass.Abstractions;
using Xamarin.Essentials;

namespace JsonEvents.CPREvents.ClientSpecificClass.DeviceInfo
{
    public abstract class BaseClientDeviceInfo : IClientDeviceInformation
    {
        public abstract string GetMobileDeviceId();
        public abstract string GetMobileDeviceArchitecture();

        public virtual string GetMobileDeviceMaker()
        {
            return Xamarin.Essentials.DeviceInfo.Manufacturer;
        }

        public virtual string GetMobileDeviceModel()
        {
            return Xamarin.Essentials.DeviceInfo.Model;
        }

        public virtual string GetMobileDeviceScreenSize()
        {
            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            // Uses the main display's width and height in pixels, formatted like "1080 , 1920"
            // with a space on each side of the comma.
            return $"{mainDisplayInfo.Width} , {mainDisplayInfo.Height}";
        }

        public virtual string GetMobileDeviceOsVersion()
        {
            return Xamarin.Essentials.DeviceInfo.VersionString;
        }

        public virtual string GetMobileDeviceOS()
        {
            // Converts the DevicePlatform value to its name, such as "Android".
            return Xamarin.Essentials.DeviceInfo.Platform.ToString();
        }
    }
}
