/*
 * Contract for playing the countdown and celebration sounds.
 */
namespace SELDETO.Race
{
    public interface IAudioPlayer
    {
        void PlayCountdown();
        void PlayCelebration();
    }
}
