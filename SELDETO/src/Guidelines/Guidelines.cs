/*
 * Groups every guideline setting read from the device's guidelines service into one object: the
 * description, status and available-count headers plus the compression, hand-position, ventilation
 * and pre-ventilation guideline values. GuidelinesProvider.LoadCharacteristics reads each
 * characteristic and passes all of them to the constructor in a single call. Only Description can
 * be replaced after construction; every other property is get-only.
 */
using Zalrevel.PCL.Bluetooth.BLE;
using SELDETO.Guidelines.Compression;
using SELDETO.Guidelines.Ventilation;

namespace SELDETO.Guidelines
{
    public class Guidelines
    {
        /// <summary>
        /// Assigns each argument unchanged with no null checks, so a null argument leaves the
        /// matching property null. Because each parameter has its own distinct type, a misordered
        /// argument fails to compile rather than landing silently in the wrong property.
        /// </summary>
        public Guidelines(GuidelinesDescription description, GuidelinesStatus status, GuidelinesAvailable available, CompressionCountBaseGuideline compressionCountBaseGuideline, CompressionCycleGuideline compressionCycleGuideline, CompressionDepthGuideline compressionDepthGuideline, CompressionDetection compressionDetection, CompressionInactivityGuideline compressionInactivityGuideline, CompressionRateLimits compressionRateLimits, CompressionReleaseGuideline compressionReleaseGuideline, HandPositionGuideline handPositionGuideline, VentilationCountGuideline ventilationCountGuideline, VentilationCyclesGuideline ventilationCyclesGuideline, VentilationDetection ventilationDetection, VentilationInactivityGuideline ventilationInactivityGuideline, VentilationInflationTimeGuideline ventilationInflationTimeGuideline, VentilationRateGuideline ventilationRateGuideline, VentilationVolumeGuideline ventilationVolumeGuideline, PreVentilationGuideline preVentilationGuideline)
        {
            Description = description;
            Status = status;
            Available = available;
            CompressionCountBaseGuideline = compressionCountBaseGuideline;
            CompressionCycleGuideline = compressionCycleGuideline;
            CompressionDepthGuideline = compressionDepthGuideline;
            CompressionDetection = compressionDetection;
            CompressionInactivityGuideline = compressionInactivityGuideline;
            CompressionRateLimits = compressionRateLimits;
            CompressionReleaseGuideline = compressionReleaseGuideline;
            HandPositionGuideline = handPositionGuideline;
            VentilationCountGuideline = ventilationCountGuideline;
            VentilationCyclesGuideline = ventilationCyclesGuideline;
            VentilationDetection = ventilationDetection;
            VentilationInactivityGuideline = ventilationInactivityGuideline;
            VentilationInflationTimeGuideline = ventilationInflationTimeGuideline;
            VentilationRateGuideline = ventilationRateGuideline;
            VentilationVolumeGuideline = ventilationVolumeGuideline;
            PreVentilationGuideline = preVentilationGuideline;
        }

        /// <summary>
        /// Header giving how many guidelines the device reports as available, read from its own
        /// characteristic.
        /// </summary>
        public GuidelinesAvailable Available { get; }

        /// <summary>
        /// Settable, unlike the other properties, so a caller can swap in an edited description
        /// (for example with a new Number or IsUserDefined) while keeping the rest of the loaded
        /// values.
        /// </summary>
        public GuidelinesDescription Description { get; set; }

        public GuidelinesStatus Status { get; }

        /// <summary>
        /// Each remaining property holds one guideline characteristic decoded by its own type; this
        /// class adds no validation or cross-checks between them.
        /// </summary>
        public CompressionCountBaseGuideline CompressionCountBaseGuideline { get; }

        public CompressionCycleGuideline CompressionCycleGuideline { get; }

        public CompressionDepthGuideline CompressionDepthGuideline { get; }

        public CompressionDetection CompressionDetection { get; }

        public CompressionInactivityGuideline CompressionInactivityGuideline { get; }

        public CompressionRateLimits CompressionRateLimits { get; }

        public CompressionReleaseGuideline CompressionReleaseGuideline { get; }

        public HandPositionGuideline HandPositionGuideline { get; }

        public VentilationCountGuideline VentilationCountGuideline { get; }

        public VentilationCyclesGuideline VentilationCyclesGuideline { get; }

        public VentilationDetection VentilationDetection { get; }

        public VentilationInactivityGuideline VentilationInactivityGuideline { get; }

        public VentilationInflationTimeGuideline VentilationInflationTimeGuideline { get; }

        public VentilationRateGuideline VentilationRateGuideline { get; }

        public VentilationVolumeGuideline VentilationVolumeGuideline { get; }

        public PreVentilationGuideline PreVentilationGuideline { get; }
    }
}
