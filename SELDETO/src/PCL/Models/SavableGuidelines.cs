/*
 * Flattens a Guidelines object into a snapshot saved with a session: the organization is kept as
 * an Organization value, flags become "1" or "0", and numeric limits become text through ToString.
 * Every property is get-only and filled by the guidelines constructor, except
 * MinimumPreVentilationCount, which can also be set later.
 */
using SELDETO.Guidelines;

namespace SELDETO.PCL.Models
{
	public class SavableGuidelines
	{
		/// <summary>
		/// Leaves every string property null; get-only properties can be assigned only inside a
		/// constructor.
		/// </summary>
		public SavableGuidelines()
		{
		}

		/// <summary>
		/// Reads nested members without null checks, so a null guidelines argument or any null
		/// sub-object throws NullReferenceException. ToString with no arguments formats using the
		/// current culture.
		/// </summary>
		public SavableGuidelines(global::SELDETO.Guidelines.Guidelines guidelines)
		{
            Guideline = guidelines.Description.Organization;
            GuideLineYear = guidelines.Description.Year.ToString();
            // Flags are stored as text, "1" for true and "0" for false, not as bools.
            IsOfficial = guidelines.Status.IsOfficial ? "1"  : "0";
            UsingDefaultValues = guidelines.Status.IsDefault ? "1" : "0";
            CompressionDepthMin = guidelines.CompressionDepthGuideline.CompressionDepthLimitsMm.Lower.ToString();
            CompressionDepthMax = guidelines.CompressionDepthGuideline.CompressionDepthLimitsMm.Upper.ToString();
            CompressionAcceptableReleaseDepth = guidelines.CompressionReleaseGuideline.AcceptableReleaseDepthMm.ToString();
            CompressionRateMin = guidelines.CompressionRateLimits.Limits.Lower.ToString();
            CompressionRateMax = guidelines.CompressionRateLimits.Limits.Upper.ToString();
            // Fixed text "110", the same for every organization, not read from the guidelines.
            CompressionRateTarget = "110";
            CompressionDetectDepth = guidelines.CompressionDetection.MinimumDepthForCompressionDetectionMm.ToString();
            MinimumAcceptedFlowtimePercentageCompressionsOnly = guidelines.CompressionInactivityGuideline.MinimumAcceptedFlowtimePercentageForCompressionsOnly.ToString();
            MinimumAcceptedFlowtimePercentageSingleRescuerCpr = guidelines.CompressionInactivityGuideline.MinimumAcceptedFlowtimePercentageForSingleRescuerCPR.ToString();
            MinimumAcceptedFlowtimePercentageTwoRescuerCpr = guidelines.CompressionInactivityGuideline.MinimumAcceptedFlowtimePercentageForTwoRescuerCPR.ToString();
            VentilationVolumeMin = guidelines.VentilationVolumeGuideline.VentilationVolumeLimitsMl.Lower.ToString();
            VentilationVolumeMax = guidelines.VentilationVolumeGuideline.VentilationVolumeLimitsMl.Upper.ToString();
            // Taken from the single-rescuer per-cycle ventilation count; no two-rescuer value is
            // stored.
            VentilationsBetweenCompressions = guidelines.VentilationCountGuideline.NumberOfVentilationsPerCycleForSingleRescuerCPR.ToString();
		    MinimumPreVentilationCount = guidelines.PreVentilationGuideline.MinimumVentilations.ToString();
        }

        public Organization Guideline { get; }
        public string GuideLineYear { get; }
        public string UsingDefaultValues { get; }
        public string IsOfficial { get; }
        public string CompressionDetectDepth { get; }
        public string CompressionDepthMin { get; }
        public string CompressionDepthMax { get; }
        public string CompressionAcceptableReleaseDepth { get; }
        public string CompressionRateMin { get; }
        public string CompressionRateMax { get; }
        public string CompressionRateTarget { get; }
        public string MinimumAcceptedFlowtimePercentageCompressionsOnly { get; }
        public string MinimumAcceptedFlowtimePercentageSingleRescuerCpr { get; }
        public string MinimumAcceptedFlowtimePercentageTwoRescuerCpr { get; }
        public string VentilationVolumeMin { get; }
        public string VentilationVolumeMax { get; }
        public string VentilationsBetweenCompressions { get; }

        /// <summary>
        /// The only property with a setter, so it can be changed after construction.
        /// </summary>
        public string MinimumPreVentilationCount { get; set; }


    }
}
