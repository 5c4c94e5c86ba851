/*
 * Contract for supplying application settings as string pairs for logging.
 */
using System.Collections.Generic;

namespace Zalrevel.PCL.Common.Helpers
{
    public interface IApplicationSettingsLogResolver
    {
        IDictionary<string, string> GetApplicationSettingsForLogging();
    }
}
