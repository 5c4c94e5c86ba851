/*
 * The accessibility service the race pages get from the DependencyService. Xamarin.Forms core
 * reaches no screen reader, and the host this app runs on has none, so none is reported running
 * and an announcement has no listener.
 */
using Xamarin.Forms;
using Zalrevel.Accessibility.Services;

[assembly: Dependency(typeof(AccessibilityService))]
namespace Zalrevel.Accessibility.Services
{
    public class AccessibilityService : IAccessibilityService
    {
        public bool IsVoiceOverRunning => false;

        public void PostAnnouncement(string message)
        {
        }
    }
}
