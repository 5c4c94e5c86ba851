/*
 * One third-party component the app uses: its name, version and licence address.
 */
namespace SELDETO.PCL.Forms.Common.About
{
    public class Component
    {
        public string Name { get; }
        public string Version { get; }
        public string LicenseUrl { get; }

        public Component(string name, string version, string licenseUrl)
        {
            Name = name;
            Version = version;
            LicenseUrl = licenseUrl;
        }
    }
}
