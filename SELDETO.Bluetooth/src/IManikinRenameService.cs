/*
 * Asynchronous contract for renaming a manikin, given the manikin and its new name.
 */
using System.Threading.Tasks;

namespace SELDETO.Bluetooth
{
    public interface IManikinRenameService
    {
        Task RenameManikinAsync(IManikin manikin,
            string name);
    }
}
