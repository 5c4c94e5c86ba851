/*
 * Location permission states numbered from 1, so the default zero matches no member.
 */
namespace SELDETO.PCL.Models
{
    public enum LocationProviderStatus
    {
        NotDetermined = 1,
        Restricted = 2,
        Denied = 3,
        AuthorizedAlways = 4,
        AuthorizedWhenInUse = 5,
        NotAvailable = 6
    }
}
