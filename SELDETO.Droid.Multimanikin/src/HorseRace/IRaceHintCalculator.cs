/*
 * Contract for gathering score reductions for each device and session type, turning them into an
 * improvement hint, and clearing the stored scores.
 */
using SELDETO.PCL.Common;
using SELDETO.PCL.Models;

namespace SELDETO.Droid.Multimanikin.HorseRace
{
	public interface IRaceHintCalculator
	{
		HintOfImprovement GetHint(string deviceId, SessionType sessionType);

		void AddScoreForHint(string deviceId, CompressionScoreReduction compressionScoreReduction, VentilationScoreReduction ventilationScoreReduction,
			SessionType sessionType);

		void ClearStoredScore();
	}
}
