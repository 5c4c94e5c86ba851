/*
 * Plays bundled raw sounds on Android for the shared IAudioPlayer interface, which Xamarin.Forms
 * resolves through the Dependency attribute.
 */
using Android.App;
using Android.Media;
using SELDETO.Race.Droid;
using Resource = SELDETO.Droid.Resource;

[assembly: Xamarin.Forms.Dependency(typeof(AudioPlayer))]

namespace SELDETO.Race.Droid {
	public class AudioPlayer : IAudioPlayer {
		public void PlayCountdown() {
			Play(Resource.Raw.Countdown);
		}

		public void PlayCelebration() {
			Play(Resource.Raw.Celebration);
		}

		private static void Play(int resource)
		{
			var player = MediaPlayer.Create(Application.Context, resource);
			// Each call makes its own player, and the player frees its native resources when
			// playback ends.
			player.Completion += (sender, args) => {
				player.Release();
			};
			player.Start();
		}
	}
}
