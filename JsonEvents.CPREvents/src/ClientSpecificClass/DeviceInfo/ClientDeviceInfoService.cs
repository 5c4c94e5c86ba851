/*
 * Factory returning the Android ClientDeviceInformation as IClientDeviceInformation, with a new
 * instance on every call.
 */
using JsonEvents.CPREvents.ClientSpecificClass.Abstractions;

namespace JsonEvents.CPREvents.ClientSpecificClass.DeviceInfo
{
    public static class ClientDeviceInfoService
    {
        public static IClientDeviceInformation Create()
        {
            return new ClientDeviceInformation();
        }
    }
}
