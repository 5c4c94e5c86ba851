/*
 * Declares a delegate for handlers that receive a sender and an integer.
 */
namespace SELDETO.Droid.Adapters
{
    public delegate void SelectedItem(object sender, int e);
}
