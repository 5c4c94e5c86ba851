using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.OS;
using Xamarin.Forms;
using Xunit;

namespace SELDETO.Tests.Forms
{
    /// <summary>
    /// Tests that run on the host's UI thread and the app's data folder run one at a time, after the others.
    /// </summary>
    [CollectionDefinition("Android host", DisableParallelization = true)]
    public class AndroidHostCollection
    {
    }

    /// <summary>
    /// Runs Forms on the host's UI thread, which is the calling test's thread.
    /// </summary>
    static class FormsHost
    {
        // As in the app, the Forms library is loaded before Forms starts, so Forms finds the services it registers.
        [ModuleInitializer]
        internal static void LoadFormsLibrary() => _ = typeof(SELDETO.Race.Race.RacePage).Assembly;

        public static void Start()
        {
            Looper.PrepareMainLooper();
            Xamarin.Forms.Forms.Init(null, null);
        }

        public static void Run(int milliseconds) => Looper.MainLooper.Run(milliseconds);

        /// <summary>
        /// Lays the page out on a screen of the given size, as a platform that draws it does; the host draws nothing.
        /// </summary>
        public static void Layout(Page page, double width, double height)
        {
            foreach (var element in new[] { page }.Concat(Descendants(page)).OfType<VisualElement>())
                element.IsPlatformEnabled = true;
            page.Layout(new Rectangle(0, 0, width, height));
        }

        public static IEnumerable<Element> Descendants(Element element)
            => ((IElementController)element).LogicalChildren.SelectMany(child => new[] { child }.Concat(Descendants(child)));
    }
}
