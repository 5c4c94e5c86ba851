/*
 * Contract for opening another app, with no arguments and no result.
 */
namespace SELDETO.PCL.Forms.Common.Migration
{
    public interface IOpenExternalApp
    {
        void OpenExternalApp();
    }
}
