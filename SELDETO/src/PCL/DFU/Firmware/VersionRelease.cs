namespace SELDETO.PCL.DFU.Firmware
{
    public enum VersionRelease
    {
        /// <summary>
        /// Default firmware version (currently 1.1.22)
        /// </summary>
        Default,
        /// <summary>
        /// Version at time of factory SELDETO 1.0 version (1.0.x)
        /// </summary>
        Factory,
        /// <summary>
        /// Major version before Factory (1.1.x)
        /// </summary>
        LastMajor,
    }
}
