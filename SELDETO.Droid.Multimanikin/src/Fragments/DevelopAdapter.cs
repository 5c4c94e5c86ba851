using Android.Content;
using Android.Views;
using Android.Widget;

using AndroidX.Fragment.App;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    // Custom delegate to implement the event pattern
    public delegate void DeveloperSaved(object sender, DialogFragment dialog);
}
