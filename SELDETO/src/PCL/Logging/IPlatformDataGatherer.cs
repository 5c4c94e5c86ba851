/*
 * Returns platform data as string pairs from an application reference, context and id.
 */
using System.Collections.Generic;

namespace SELDETO.PCL.Logging
{
    public interface IPlatformDataGatherer<in T,in TU>
    {
        IDictionary<string, string> GetPlatformData(T applicationReference, TU applicationContext, string appId);
    }
}
