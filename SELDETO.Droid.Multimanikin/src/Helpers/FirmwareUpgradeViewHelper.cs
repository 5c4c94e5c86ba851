/*
 * Declares an internal, stateless helper class whose only member is an empty parameterless
 * constructor; constructing it performs no work, and nothing else in this file uses it.
 */
using SELDETO.Droid.Common;
using Java.Util;
using SELDETO.Droid.Multimanikin;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using SELDETOTranslation.AppResources;
using Zalrevel.PCL.Common;
using Zalrevel.PCL.Common.Helpers;
using Android.Content;
using Android.Views.Animations;
using Android.Graphics;
using Android.OS;
using SELDETO.PCL.Common;
using SELDETO.PCL.Helpers;
using SELDETO.Droid.Bluetooth.LE;
using Zalrevel.PCL.Bluetooth.BLE;


namespace SELDETO.Droid.Multimanikin.Helpers
{
    class FirmwareUpgradeViewHelper
    {
        public FirmwareUpgradeViewHelper()
        {
        
        }
    }
}
