/*
 * Declares a delegate whose handlers receive a sender and a DialogFragment, which here resolves to
 * the Android.Support.V4.App type.
 */
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Content;
using Android.Text.Method;
using SELDETO.Droid.Common;
using SELDETO.Droid.Helpers;
using SELDETO.PCL.Common;
using SELDETO.PCL.Helpers;
using SELDETO.PCL.Models;
using static Android.Views.View;

namespace SELDETO.Droid.Fragments
{
    public delegate void DeveloperSaved(object sender, DialogFragment dialog);
}
