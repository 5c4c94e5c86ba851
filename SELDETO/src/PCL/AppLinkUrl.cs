/*
 * URL scheme prefixes, each ending in "://", for links to other apps.
 */
namespace SELDETO.PCL
{
    public class AppLinkUrl
    {
        public const string HeartSaver = "SELDETOHeartSaver://";
        public const string CadermInteractive = "CADERMInteractive://";
        public const string DAREInstructor = "DAREInstructor://";
    }
}
