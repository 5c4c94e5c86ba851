/*
 * Access modes as bit flags, so ReadWrite (3) equals Read (1) combined with Write (2).
 */
namespace Zalrevel.Common.PCL
{
    public enum FileAccess
    {
        Read = 1,
        Write = 2,
        ReadWrite = Read | Write
    }
}
