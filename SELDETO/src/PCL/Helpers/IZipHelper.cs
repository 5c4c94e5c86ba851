/*
 * Asynchronously creates an ssx file at savePath from a session score and Ssx list; cancellation
 * is optional.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SELDETO.PCL.Models;

namespace SELDETO.PCL.Helpers
{
    public interface IZipHelper
    {
        Task CreateSsxFile(string savePath,
            SaveableSessionEvent score, List<Ssx> ssxFiles,
            CancellationToken cancellationToken = default(CancellationToken));
    }
}
