/*
 * Abstract base that implements ILocaleInformation with no behaviour of its own, so each platform
 * subclass must supply all three lookups.
 */
using JsonEvents.CPREvents.ClientSpecificClass.Abstractions;

namespace JsonEvents.CPREvents.ClientSpecificClass.LocaleInformation
{
    public abstract class BaseLocaleInformation : ILocaleInformation
    {
        public abstract string GetApplicationLocale();
        public abstract string GetDeviceLanguage();
        public abstract string GetCountry();
    }
}
