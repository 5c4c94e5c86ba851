/*
 * Feeds a raw 20-byte scoring value into a freshly initialized session helper, then checks the
 * total, compression and ventilation scores, the rating, and the hint of improvement it derives.
 */
using SELDETO.PCL.Common;
using SELDETO.PCL.Helpers;
using Xunit;

namespace SELDETO.Tests.Core
{
    public class ScoringTests
    {
        [Fact]
        public void ScoringOfAThirtyTwoSessionGivesScoreRatingAndLargestReductionAsHint()
        {
            var sessionHelper = new SessionHelperBase();
            sessionHelper.Initialize();
            // Bytes 1, 2 and 12 give the total of 85, the compression score of 90 and the
            // ventilation score of 80. The 7 at byte 14 is larger than the compression reductions
            // of 5 and 3 at bytes 3 and 5, so the hint is a ventilation one.
            byte[] scoring = { 0x03, 85, 90, 5, 0, 3, 0, 0, 0, 0, 0, 0, 80, 0, 7, 0, 0, 0, 0, 0 };

            sessionHelper.SetScoring(scoring);

            Assert.Equal(85, sessionHelper.ScoreDetail.TotalScore);
            Assert.Equal(90, sessionHelper.ScoreDetail.CompressionScore);
            Assert.Equal(80, sessionHelper.ScoreDetail.VentilationScore);
            Assert.Equal(ScoreRating.High, sessionHelper.ScoreDetail.ScoreRating);
            Assert.Equal(HintOfImprovement.VentilationVolume, sessionHelper.ScoreDetail.GetHintOfImprovement());

            // Score lost only for too little ventilation volume gives the same hint.
            sessionHelper.SetScoring(new byte[] { 0x03, 85, 90, 0, 0, 0, 0, 0, 0, 0, 0, 0, 80, 7, 0, 0, 0, 0, 0, 0 });
            Assert.Equal(HintOfImprovement.VentilationVolume, sessionHelper.ScoreDetail.GetHintOfImprovement());
        }
    }
}
