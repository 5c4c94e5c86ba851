/*
 * Declares an empty support-library dialog fragment with no behaviour of its own.
 */
namespace SELDETO.Droid.Fragments
{
    using Android.Support.V4.App;

    public class JoinClassFragment : DialogFragment
    {
    }
}
