/*
 * Android locale lookups: the app locale comes from the Java default locale, and the device values
 * come from the system resources configuration.
 */
namespace JsonEvents.CPREvents.ClientSpecificClass.LocaleInformation
{
    public class LocaleInformation : BaseLocaleInformation
    {
        public override string GetApplicationLocale()
        {
            return Java.Util.Locale.Default.Language;
        }

        public override string GetDeviceLanguage()
        {
            // Reads the system-wide Resources configuration, which can differ from the Java
            // default locale used by GetApplicationLocale.
            return Android.Content.Res.Resources.System.Configuration.Locale.Language;
        }

        public override string GetCountry()
        {
            return Android.Content.Res.Resources.System.Configuration.Locale.Country;
        }
    }
}
