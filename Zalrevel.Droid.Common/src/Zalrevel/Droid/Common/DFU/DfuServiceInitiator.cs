/*
 * Subclasses the binding's DFU initiator so that starting an update launches this assembly's
 * DfuService; both constructors pass straight to the base.
 */
using Android.Content;
using Java.Lang;
using Zalrevel.Xamarin.Dfu.Android;

namespace Zalrevel.Droid.Common.Dfu
{
    internal class DfuServiceInitiator : Zalrevel.Xamarin.Dfu.Android.DfuServiceInitiator
    {
        public new DfuServiceController Start(Context context)
        {
            // Class.FromType turns the managed service type into the Java class handle that the
            // base Start needs to launch it.
            return base.Start(context, Class.FromType(typeof(DfuService)));
        }

        public DfuServiceInitiator(global::System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer) { }

        public DfuServiceInitiator(string p0)
            : base(p0) { }
    }
}
