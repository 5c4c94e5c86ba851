/*
 * Factory returning the Android LocaleInformation as ILocaleInformation, with a new instance on
 * every call.
 */
using JsonEvents.CPREvents.ClientSpecificClass.Abstractions;

namespace JsonEvents.CPREvents.ClientSpecificClass.LocaleInformation
{
    public static class LocaleInformationService
    {
        public static ILocaleInformation Create()
        {
            return new LocaleInformation();
        }
    }
}
