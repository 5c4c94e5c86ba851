/*
 * Declares lookups for the app locale, device language and country, all returned as strings.
 */
namespace JsonEvents.CPREvents.ClientSpecificClass.Abstractions
{
    public interface ILocaleInformation
    {
        string GetApplicationLocale();
        string GetDeviceLanguage();
        string GetCountry();
    }
}
