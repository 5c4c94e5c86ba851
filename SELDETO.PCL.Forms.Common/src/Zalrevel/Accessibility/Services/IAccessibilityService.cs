/*
 * Lets pages ask whether a screen reader runs and announce text.
 */
namespace Zalrevel.Accessibility.Services
{
    public interface IAccessibilityService
    {
        bool IsVoiceOverRunning { get; }

        void PostAnnouncement(string message);
    }
}
