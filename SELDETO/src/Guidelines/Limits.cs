/*
 * Holds a lower and upper unsigned 16-bit bound, fixed at construction and not checked against
 * each other.
 */
namespace SELDETO.Guidelines
{
    public class Limits
    {
        public Limits(ushort lower, ushort upper)
        {
            Lower = lower;
            Upper = upper;
        }

        public ushort Lower { get; }
        public ushort Upper { get; }
    }
}
