/*
 * Offers two help buttons on the main screen; each tap reads a string-array body and a header from
 * resources, builds a dialog with a close button and hands it to the main activity to show. The
 * handlers are lambdas, so they stay attached for the life of the view and are not removed
 * individually.
 */
namespace SELDETO.Droid.Fragments
{
    using Android.OS;
    using Android.Support.V4.App;
    using Android.Views;
    using Android.Widget;
    using SELDETO.Droid.Common.Fragments;
    using SELDETO.Droid.Multimanikin;

    public class StepByStepFragment : Fragment
    {
        private MainActivity _mainActivity;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.Fragment_StepByStep, container, false);
            // The cast throws if this fragment is hosted by anything other than MainActivity.
            _mainActivity = (MainActivity)Activity;

            var testDeviceButton = view.FindViewById<Button>(Resource.Id.StepByStepTestDevice);
            var respondToCprEventButton = view.FindViewById<Button>(Resource.Id.StepByStepRespondToCprEvent);

            testDeviceButton.Click += (sender, args) =>
            {
                // Resources are read on each tap, so every tap builds a new dialog.
                var messageBody = Resources.GetStringArray(Resource.Array.HowToTestManikin);

                var dialogAction = new DialogContinueCancel(messageBody)
                {
                    HeaderText = Resources.GetString(Resource.String.How_to_test_manikin),
                    ShowCloseButton = true
                };

                _mainActivity.ShowNotification(dialogAction);
            };

            // Same flow as the test button, but with the CPR response text and header.
            respondToCprEventButton.Click += (sender, args) =>
            {
                var messageBody = Resources.GetStringArray(Resource.Array.HowToRespondToCpr);

                var dialogAction = new DialogContinueCancel(messageBody)
                {
                    HeaderText = Resources.GetString(Resource.String.How_to_respond_to_cpr),
                    ShowCloseButton = true
                };

                _mainActivity.ShowNotification(dialogAction);
            };

            return view;
        }
    }
}
