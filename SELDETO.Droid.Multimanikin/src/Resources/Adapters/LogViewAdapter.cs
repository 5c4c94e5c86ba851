/*
 * Event delegate carrying the sender and an integer for the selected item.
 */
namespace SELDETO.Droid.Multimanikin.Resources.Adapters
{
    public delegate void SelectedItem(object sender, int e);
}
