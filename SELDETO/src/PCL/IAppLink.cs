using SELDETO.Common;

namespace SELDETO.PCL
{
    public interface IAppLink
    {
        bool NavigateToApp(AppType appType);

        /// <summary>
        /// Opens default map navigation
        /// </summary>
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        /// <returns></returns>
        bool NavigateToMap(string latitude, string longitude);
    }
}
