namespace SELDETO.Guidelines
{
    public enum Organization : byte
    {
        AHA = 0x01,
        ERC = 0x02,
        NLS = 0x03,
        ReservedFutureUse = 0x04,
        Other = 0xff
    }

    public enum GeographicRegion : byte
    {
        US = 0x01,
        EU = 0x02,
        ReservedFutureUse = 0x03,
        Other = 0xff
    }

    public enum PatientAgeType : byte
    {
        ReservedFutureUse = 0x04,
        Adult = 0x00,
        Child = 0x01,
        Infant = 0x02,
        Newborn = 0x03
    }

    /// <summary>
    /// Bit indexes into the Guidelines Status value (byte 1 bits 0-4 are the GuidelinesStatus flags).
    /// </summary>
    public enum Bit
    {
        HasPushCommandBeenCompleted = 13,
        HasGuidelinesChanged = 14
    }

    /// <summary>
    /// Byte indexes into the Guidelines Available value.
    /// </summary>
    public enum GuidelineAvailable
    {
        NumberOfAvailableGuidelines = 0
    }
}
