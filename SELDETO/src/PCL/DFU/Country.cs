/*
 * Country options for DFU; None is 0, Other 1, Singapore 2.
 */
namespace SELDETO.PCL.DFU
{
    public enum Country
    {
        None,
        Other,
        Singapore
    }
}
