using System.Threading.Tasks;

namespace SELDETO.PCL.Forms.Common.ViewComponents.FormsVideoLibrary
{
    public interface IVideoPicker
    {
        /// <summary>
        /// Opens a file dialog and selects a vidoe file
        /// </summary>
        /// <returns>Opened video file path. Returns NULL if not file is selected.</returns>
        Task<string> GetVideoFileAsync();
    }
}
