/*
 * Locale block for events, filled on construction from the platform ILocaleInformation. City is
 * never set here, so it is written as null unless a caller assigns it.
 */
using Newtonsoft.Json;
using JsonEvents.CPREvents.ClientSpecificClass.Abstractions;
using JsonEvents.CPREvents.ClientSpecificClass.LocaleInformation;

namespace JsonEvents.CPREvents.DataModel
{
    public class Locale
    {
        public Locale()
        {
            // _localeInformation is set by a field initializer before this body runs, so the three
            // lookups can use it here.
            ApplicationLocale = _localeInformation.GetApplicationLocale();
            Language = _localeInformation.GetDeviceLanguage();
            Country = _localeInformation.GetCountry();
        }

        [JsonProperty("application_locale")]
        public string ApplicationLocale { get; set; }

        [JsonProperty("system_locale")]
        public string Language { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        private readonly ILocaleInformation _localeInformation = LocaleInformationService.Create();
    }
}
