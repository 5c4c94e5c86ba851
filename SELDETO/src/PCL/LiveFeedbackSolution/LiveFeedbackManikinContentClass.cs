/*
 * Keeps the current live-feedback status of each manikin in a range, keyed by the manikin number
 * zero-padded to at least two digits.
 */
using System.Collections.Generic;
using SELDETO.PCL.Common;

namespace SELDETO.PCL.LiveFeedbackSolution
{
    class LiveFeedbackManikinContentClass
    {
        public int StartManikinNumber { get; }

        public int StopManikinNumber { get; }

        public Dictionary<string, ManikinWithLiveFeedbackStatus> ManikinFeedback { get; private set; }

        public LiveFeedbackManikinContentClass(int startManikinNumber, int stopManikinNumber)
        {
            StartManikinNumber = startManikinNumber;
            StopManikinNumber = stopManikinNumber;

            ManikinFeedback = new Dictionary<string, ManikinWithLiveFeedbackStatus>();

            GenerateManikinFeedback();
        }


        public void ChangeFeedback(int manikinId, HintOfImprovement manikinFeedback)
        {
            // The hint is resolved to a status string first. The indexer then replaces an existing
            // entry or adds a new one, so an id outside the constructed range adds a manikin
            // rather than failing.
            ManikinFeedback[manikinId.ToString().PadLeft(2, '0')] = new ManikinWithLiveFeedbackStatus(manikinId, LiveFeedbackStatusCodesResover.ResolveLiveFeedbackStatusCode(manikinFeedback));
        }

        private void GenerateManikinFeedback()
        {
            // Both ends are inclusive, so 1 and 3 give the keys "01", "02" and "03", all idle; a
            // start above the stop leaves the dictionary empty.
            for (var i = StartManikinNumber; i <= StopManikinNumber; i++)
            {
                ManikinFeedback.Add($"{i.ToString().PadLeft(2, '0')}", new ManikinWithLiveFeedbackStatus(i, LiveFeedbackStatusCodes.Idle));
            }
        }
    }
}
