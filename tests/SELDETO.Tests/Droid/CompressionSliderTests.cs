/*
 * Exercises the compression slider on a layout built in code. The constructor creates one view for
 * each id the slider looks up and gives the indicator a height. It then initializes the slider
 * with guidelines that carry only the default depth and release guidelines. Each test feeds depth
 * values or feedback bytes into the slider and reads back the indicator's vertical translation and
 * the visibility of the marks and arrows. Xunit creates a new instance for every test, so each
 * test starts from a freshly built box.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using SELDETO.Droid.Common.Views;
using SELDETO.Droid.Common.Views.CompressionStatus;
using SELDETO.Guidelines.Compression;
using Xunit;
using Resource = SELDETO.Droid.Resource;

namespace SELDETO.Tests.Droid
{
    public class CompressionSliderTests
    {
        readonly LinearLayout box;
        readonly CompressionSlider slider;

        // The compression box's views that the slider looks up: the hit marks and arrows start hidden, the
        // indicator is 300 px high.
        public CompressionSliderTests()
        {
            HostScreen.AppAssembly = typeof(Resource).Assembly;
            var context = new ContextWrapper();
            box = new LinearLayout(context);
            foreach (var id in new[] { Resource.Id.stackHitTop, Resource.Id.stackHitBottom, Resource.Id.stackIndicator, Resource.Id.stackArrowUp, Resource.Id.stackArrowDown,
                Resource.Id.stackPreviousHitTop, Resource.Id.stackPreviousHitBottom, Resource.Id.stackNotHitTop, Resource.Id.stackNotHitBottom, Resource.Id.stackInactivity,
                Resource.Id.stackTooDeep, Resource.Id.stackArrowTooDeep, Resource.Id.stack })
                box.AddView(new ImageView(context) { Id = id, Visibility = id == Resource.Id.stackIndicator || id == Resource.Id.stack ? ViewStates.Visible : ViewStates.Invisible });
            box.AddView(new TextView(context) { Id = Resource.Id.stackDebugDepth });
            box.AddView(new TextView(context) { Id = Resource.Id.stackDebugLastBottom });
            View(Resource.Id.stackIndicator).LayoutParameters = new ViewGroup.LayoutParams(40, 300);
            // The constructor takes nineteen positional arguments; only the sixth and tenth are
            // set, to the default depth and release guidelines, and every other one is null.
            var guidelines = new SELDETO.Guidelines.Guidelines(null, null, null, null, null, CompressionDepthGuideline.Default, null, null, null, CompressionReleaseGuideline.Default,
                null, null, null, null, null, null, null, null, null);
            slider = new CompressionSlider(context);
            // Init comes after the box is filled, because the slider looks its views up in the box
            // it is given.
            slider.Init(box, new AnimationHelper(null), guidelines);
        }

        /// <summary>
        /// Looks up a child of the box by id; FindViewById returns null for an id the constructor
        /// did not add.
        /// </summary>
        View View(int id) => box.FindViewById<View>(id);

        [Fact]
        public void IndicatorFollowsTheDepthAndTheMarksShowPastTheGuidelineDepthAndAtFullRelease()
        {
            // The indicator's translation after a depth of 30 is kept as the reference that the
            // deeper and released positions are compared to.
            slider.CompressionWaveRecieved(30);
            var halfway = View(Resource.Id.stackIndicator).TranslationY;
            Assert.Equal(ViewStates.Visible, View(Resource.Id.stackIndicator).Visibility);
            Assert.Equal(ViewStates.Invisible, View(Resource.Id.stackPreviousHitBottom).Visibility);

            // The checks on position are only relative, so any mapping from depth to translation
            // that moves the same way passes.
            slider.CompressionWaveRecieved(60);

            Assert.True(View(Resource.Id.stackIndicator).TranslationY > halfway);
            Assert.Equal(ViewStates.Invisible, View(Resource.Id.stackIndicator).Visibility);
            Assert.Equal(ViewStates.Visible, View(Resource.Id.stackPreviousHitBottom).Visibility);

            // At 0 the indicator must sit above the reference point of 30, and the previous top
            // mark shows.
            slider.CompressionWaveRecieved(0);

            Assert.True(View(Resource.Id.stackIndicator).TranslationY < halfway);
            Assert.Equal(ViewStates.Visible, View(Resource.Id.stackPreviousHitTop).Visibility);
        }

        [Fact]
        public void TooShallowFeedbackShowsTheDownArrowUntilTheManikinReportsOk()
        {
            // The feedback arrives as raw bytes. The second call differs only in its last byte,
            // and that change alone must hide the down arrow again.
            slider.FeedbackRecieved(new byte[] { 0x04, 0x01 });

            Assert.Equal(ViewStates.Visible, View(Resource.Id.stackArrowDown).Visibility);
            Assert.Equal(ViewStates.Visible, View(Resource.Id.stackNotHitBottom).Visibility);
            Assert.Equal(ViewStates.Invisible, View(Resource.Id.stackArrowUp).Visibility);

            slider.FeedbackRecieved(new byte[] { 0x04, 0x00 });

            Assert.Equal(ViewStates.Invisible, View(Resource.Id.stackArrowDown).Visibility);
        }
    }
}
