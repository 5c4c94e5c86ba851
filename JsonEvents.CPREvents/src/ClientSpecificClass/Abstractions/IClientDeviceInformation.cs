/*
 * Declares the device facts an event can carry: identifier, maker, model, screen size, CPU
 * architecture, operating system and its version, all as strings.
 */
namespace JsonEvents.CPREvents.ClientSpecificClass.Abstractions
{
    public interface IClientDeviceInformation
    {
        string GetMobileDeviceId();
        string GetMobileDeviceMaker();
        string GetMobileDeviceModel();
        string GetMobileDeviceScreenSize();
        string GetMobileDeviceArchitecture();
        string GetMobileDeviceOsVersion();
        string GetMobileDeviceOS();
    }
}
