/*
 * A message dialog built on BaseDialogFragment. It inflates its layout with the app theme and
 * shows the given strings either as a single statement text or as a list with one row per string.
 * The base class then sets up the header, buttons and progress views. Content comes only through
 * the params constructor; instances made with the other constructors show an empty list.
 */
using Android.OS;
using Android.Text.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using SELDETO.Droid.Common.Adapters;
using Android.App;
using System;
using System.Linq;
using Android.Content;

namespace SELDETO.Droid.Common.Fragments
{
	public class DialogContinueCancel : BaseDialogFragment
    {
		private readonly string[] _content;

        public bool LinkifyContent { get; set; }

        public DialogContinueCancel()
        {
        }

        public DialogContinueCancel(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DialogContinueCancel(params string[] content)
        {
            _content = content;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Cloning the inflater with a theme wrapper makes the layout's theme attributes
            // resolve against Theme_Zalrevel, not the host activity's theme.
            var contextThemeWrapper = new ContextThemeWrapper(Activity, Resource.Style.Theme_Zalrevel);
            LayoutInflater localInflater = inflater.CloneInContext(contextThemeWrapper);

            var view = localInflater.Inflate(Resource.Layout.Dialog_CancelContinue, container, false);

            // NotCancelable is read only here, so it must be set before the view is created.
            if (NotCancelable)
            {
                Dialog.SetCancelable(false);
                Dialog.SetCanceledOnTouchOutside(false);
            }

            // InitializeContent must run first. It reads IsStatement and sets ShowHeader, then
            // InitializeView resets IsStatement and reads ShowHeader. In the other order the list
            // branch would always be taken and the header could stay hidden.
            InitializeContent(view);  
            // The returned task is not awaited. With AutoClose, the view is returned while the
            // close delay is still pending.
            InitializeView(view);

            return view;
        }

        private void InitializeContent(View view)
        {
            var textMessage = view.FindViewById<TextView>(Resource.Id.dialog_statement);
            textMessage.Visibility = ViewStates.Gone;

            var listView = view.FindViewById<ListView>(Resource.Id.dialog_content);
            listView.Visibility = ViewStates.Gone;

            // In statement mode only the first string is shown. Example: content { "A", "B" }
            // displays "A", and null content displays nothing. Only web URLs become links here,
            // while list rows link every kind.
            if (IsStatement)
            {
                textMessage.Visibility = ViewStates.Visible;
                textMessage.Text = (_content ?? Array.Empty<string>()).FirstOrDefault();

                if (LinkifyContent)
                {
                    Linkify.AddLinks(textMessage, MatchOptions.WebUrls);
                }
            }
            else
            {
                // List mode always turns the header on, whatever ShowHeader was set to.
                ShowHeader = true;
                listView.Adapter = new NotificationContentAdapter(Activity, _content ?? Array.Empty<string>(), LinkifyContent);
                listView.Visibility = ViewStates.Visible;
            }
        }
    }
}
