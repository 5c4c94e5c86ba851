/*
 * Declares how callers read the running app's name, package name and version text.
 */
namespace JsonEvents.CPREvents.ClientSpecificClass.Abstractions
{
    public interface IApplicationInfo
    {
        string GetApplicationName();
        string GetApplicationNameSpace();
        string GetApplicationVersion();
    }
}
