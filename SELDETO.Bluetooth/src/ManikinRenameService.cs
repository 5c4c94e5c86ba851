/*
 * Renames a manikin through the manikin itself and turns a false result into an exception, so
 * callers such as ManikinManager.RenameDevice stop before disconnecting.
 */
using System;
using System.Threading.Tasks;

namespace SELDETO.Bluetooth
{
    public class ManikinRenameService : IManikinRenameService
    {
        public async Task RenameManikinAsync(IManikin manikin, string name)
        {
            var result = await manikin.Rename(name);
            if (result == false)
            {
                throw new Exception("Could not rename device");
            }
        }
    }
}
