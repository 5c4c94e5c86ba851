/*
 * Lets an object supply its own string key-value pairs for logging.
 */
using System.Collections.Generic;

namespace SELDETO.Logging
{
    public interface ILoggable
    {
        IEnumerable<KeyValuePair<string, string>> GetDataToLog();
    }
}
