/*
 * Factory that hands out the application-info reader as IApplicationInfo, creating a new
 * BaseApplicationInfo on every call.
 */
using JsonEvents.CPREvents.ClientSpecificClass.Abstractions;

namespace JsonEvents.CPREvents.ClientSpecificClass.ApplicationInfo
{
    public static class ApplicationInfoService
    {
        public static IApplicationInfo Create()
        {
            return new BaseApplicationInfo();
        }
    }
}
