/*
 * Contract for locking and unlocking a navigation drawer.
 */
namespace SELDETO.Droid.Multimanikin
{
    public interface ILockDrawerInterface
    {
        void lockDrawer();

        void unlockDrawer();
    }
}
