/*
 * Builds a themed join-class dialog with a left and a right button whose captions come from the
 * constructor. OnCreateView inflates the join_class layout through a theme wrapper and hands it to
 * the inherited InitializeView. OnActivityCreated then removes the title bar and applies the
 * dialog animation.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using AndroidX.Fragment.App;
using SELDETO.Droid.Common.Fragments;

namespace SELDETO.Droid.Multimanikin.Fragments
{
    public class DialogJoinClass : BaseDialogFragment
    {
        public DialogJoinClass() { }
        public DialogJoinClass(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// Turns on both buttons and sets their captions. The parameterless constructors do not set
        /// these, so they keep whatever the base class holds.
        /// </summary>
        public DialogJoinClass(string leftButtonButtonText, string rightButtonButtonText)
        {
            ShowLeftButton = true;
            ShowRightButton = true;
            LeftButtonText = leftButtonButtonText;
            RightButtonText = rightButtonButtonText;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            //This needs to be created this way to insure the correct theme is used
            var wrapper = new ContextThemeWrapper(Activity, Resource.Style.DetailTheme);
            var lf = inflater.CloneInContext(wrapper);
            var view = lf.Inflate(Resource.Layout.join_class, container, false);
            InitializeView(view, true);
            InitializeContent(view);
            return view;
        }
        void InitializeContent(View view)
        {
        }
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            // Must come before the base call, which places the content in the dialog; the
            // animation style is set after it.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);
            Dialog.Window.Attributes.WindowAnimations = Resource.Style.dialog_animation;
        }
    }
}
