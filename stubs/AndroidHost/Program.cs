// The start: a stand-in for the Android host that runs the app. It creates the app's [Application] class,
// starts the launcher activity, then reads one command a line from standard input and prints the current
// screen after each: the activity, its fragments, any dialog, and each view that shows something (or the
// Forms page's labels, buttons, entries and switches).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Xamarin.Forms;
using AView = Android.Views.View;

namespace AndroidHost
{
    public class Host
    {
        public Host()
        {
            HostScreen.CreateApplication(typeof(SELDETO.Droid.AndroidApplication));
            HostScreen.Launch(typeof(SELDETO.Droid.Multimanikin.SplashScreenActivity));
            HostScreen.RunUntilIdle();
            // The splash screen shows for its own while, then the app goes on by itself.
            for (int i = 0; i < 50 && HostScreen.CurrentActivity is SELDETO.Droid.Multimanikin.SplashScreenActivity; i++)
                HostScreen.Wait(100);
        }

        /// <summary>Runs one command line and returns the screen after it (or the reason it was refused).</summary>
        public string Execute(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return Screen();
            var rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
            switch (words[0])
            {
                case "screen": break;
                case "wait": HostScreen.Wait(int.Parse(rest)); break;
                case "back": HostScreen.Back(); break;
                case "tap": if (!Tap(rest)) return "no such thing to tap: " + rest + "\n" + Screen(); break;
                case "hold": if (!(HostScreen.Find(rest) is AView held && HostScreen.Hold(held))) return "no such thing to hold: " + rest + "\n" + Screen(); break;
                case "type":
                    var target = words.Length > 1 ? words[1] : "";
                    if (!Type(target, rest.Substring(target.Length).Trim())) return "no such text field: " + target + "\n" + Screen();
                    break;
                case "pick":
                    var list = words.Length > 2 ? HostScreen.Find(words[1]) : null;
                    if (list == null || !HostScreen.Pick(list, int.Parse(words[2]))) return "no such row: " + rest + "\n" + Screen();
                    break;
                case "manikin":
                    try { Manikin(words); }
                    catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) { return "manikin: " + e.Message + "\n" + Screen(); }
                    break;
                case "bluetooth" when rest == "off": Android.Bluetooth.BluetoothAdapter.DefaultAdapter.Disable(); break;
                case "bluetooth" when rest == "on": Android.Bluetooth.BluetoothAdapter.DefaultAdapter.Enable(); break;
                case "location" when words.Length == 4:
                    Plugin.Geolocator.CrossGeolocator.SetHostLocation(new Plugin.Geolocator.Abstractions.Position { Latitude = double.Parse(words[1]), Longitude = double.Parse(words[2]) },
                        new Plugin.Geolocator.Abstractions.Address { CountryCode = words[3] });
                    break;
                default: return "commands: screen, tap <id or text>, hold <id or text>, type <id> <text>, pick <list id> <row>, back, wait <ms>, "
                    + "manikin add <name> [type] [rssi] [firmware], manikin compress <name> <depth-mm> <rate-per-min> <count>, "
                    + "manikin ventilate <name> <ml> <count>, manikin off <name>, bluetooth off|on, location <latitude> <longitude> <country code>, quit";
            }
            HostScreen.RunUntilIdle();
            return Screen();
        }

        // The simulated manikins in range: add one (a number is its signal strength, a version, "bootloader" or
        // "invalid" its firmware, any other word its type), switch one off, or make one feel compressions or
        // ventilations, the app running meanwhile until they are done.
        static void Manikin(string[] words)
        {
            var name = words[2];
            switch (words[1])
            {
                case "add":
                    var rest = words.Skip(3).ToList();
                    var rssi = rest.FirstOrDefault(w => int.TryParse(w, out _));
                    var firmware = rest.FirstOrDefault(w => w != rssi && (Version.TryParse(w, out _) || w == "bootloader" || w == "invalid"));
                    var type = rest.FirstOrDefault(w => w != rssi && w != firmware) ?? "LittleAnne";
                    Android.Bluetooth.SimulatedManikins.Add(name, type, firmware, rssi == null ? -40 : int.Parse(rssi));
                    break;
                case "off": Android.Bluetooth.SimulatedManikins.Off(name); break;
                case "compress": Feel(Android.Bluetooth.SimulatedManikins.Compress(name, int.Parse(words[3]), int.Parse(words[4]), int.Parse(words[5]))); break;
                case "ventilate": Feel(Android.Bluetooth.SimulatedManikins.Ventilate(name, int.Parse(words[3]), int.Parse(words[4]))); break;
                default: throw new ArgumentException("add, off, compress or ventilate");
            }
        }

        static void Feel(System.Threading.Tasks.Task felt)
        {
            while (!felt.IsCompleted) HostScreen.Wait(20);
            felt.GetAwaiter().GetResult();
        }

        bool Tap(string what)
        {
            var view = HostScreen.Find(what);
            if (view != null) return HostScreen.Tap(view);
            var item = HostScreen.MenuItems.FirstOrDefault(i => string.Equals(i.TitleFormatted?.ToString() ?? i.ToString(), what, StringComparison.OrdinalIgnoreCase));
            if (item != null) return HostScreen.SelectMenuItem(item);
            // A choice drawn by the app's own renderer (the settings' 15 / 30 segments): tapping an item selects it.
            var choice = FormsElements().FirstOrDefault(e => Items(e)?.Contains(what) == true);
            if (choice != null)
            {
                // The choice is made by setting SelectedIndex directly through reflection rather
                // than by a touch on the control. If the word is not among the items, IndexOf
                // gives -1.
                choice.GetType().GetProperty("SelectedIndex").SetValue(choice, Items(choice).IndexOf(what));
                return true;
            }
            var element = FormsElements().FirstOrDefault(e => Matches(e, what));
            switch (element)
            {
                // The click is sent straight to the Forms button without going through its Android
                // renderer.
                case Button b: ((IButtonController)b).SendClicked(); return true;
                case ImageButton ib: ((IButtonController)ib).SendClicked(); return true;
                case Switch s: s.IsToggled = !s.IsToggled; return true;
                case CheckBox c: c.IsChecked = !c.IsChecked; return true;
                case View v:
                    for (Element e = v; e != null; e = e.Parent)
                        if (e is View withTap && withTap.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                        {
                            // TapGestureRecognizer.SendTapped is not public in Xamarin.Forms, so
                            // it is called by reflection. Here one tap fires the first tap
                            // recognizer found from the matched view up through its parents,
                            // whatever number of taps that recognizer asks for.
                            typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(tap, new object[] { withTap });
                            return true;
                        }
                    // A label names the switch in its row (the switches of the settings and choking pages have no id).
                    if (v is Label && v.Parent is Layout<View> row && row.Children.OfType<Switch>().Count() == 1 && row.Children.OfType<Switch>().Single() is Switch named && named.IsEnabled)
                    {
                        named.IsToggled = !named.IsToggled;
                        return true;
                    }
                    return false;
                default: return false;
            }
        }

        bool Type(string what, string text)
        {
            var view = HostScreen.Find(what);
            if (view != null)
            {
                HostScreen.TypeText(view, text);
                return true;
            }
            if (!(FormsElements().FirstOrDefault(e => Matches(e, what)) is InputView input)) return false;
            // The whole text is set in one step, and an Entry then gets Completed at once. On a
            // device, Completed comes only when the user presses the keyboard's return or done
            // key.
            input.Text = text;
            (input as Entry)?.SendCompleted();
            return true;
        }

        static bool Matches(Element e, string what)
            => new[] { e.AutomationId, (e as Button)?.Text, (e as Label)?.Text, (e as Entry)?.Placeholder, (e as Editor)?.Placeholder, (e as InputView)?.Text, Image(e) }
                .Any(t => string.Equals(t?.Trim(), what, StringComparison.OrdinalIgnoreCase));

        // The items of a choice that a renderer draws (a segmented control, a picker), or null.
        static IList<string> Items(Element e) => e.GetType().GetProperty("Items")?.GetValue(e) as IList<string>;

        // The picture a tappable image or image button shows (a home button, say): its file name.
        static string Image(Element e)
            => e is ImageButton || (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().Any() == true
                ? (((e as Image)?.Source ?? (e as ImageButton)?.Source) as FileImageSource)?.File : null;

        // The Forms pages on screen: the activity's page (its top modal or current child page) and pages embedded in views.
        static IEnumerable<Page> FormsPages()
        {
            var pages = new List<Page>();
            if (HostScreen.CurrentFormsPage is Page main) pages.Add(main.Navigation.ModalStack.LastOrDefault() ?? main);
            pages.AddRange(HostScreen.Windows.SelectMany(HostScreen.Shown).OfType<Xamarin.Forms.Platform.Android.EmbeddedPageView>().Select(v => v.Page));
            return pages.Select(Current);
        }

        static Page Current(Page page)
        {
            while (true)
                switch (page)
                {
                    case NavigationPage n when n.CurrentPage != null: page = n.CurrentPage; break;
                    case MultiPage<Page> m when m.CurrentPage != null: page = m.CurrentPage; break;
                    case MasterDetailPage d when d.Detail != null: page = d.Detail; break;
                    default: return page;
                }
        }

        static IEnumerable<Element> FormsElements() => FormsPages().SelectMany(p => Shown(p));

        static IEnumerable<Element> Shown(Element element)
        {
            if (element is VisualElement v && (!v.IsVisible || v.Opacity == 0)) yield break;
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                foreach (var e in Shown(child))
                    yield return e;
        }

        /// <summary>The current screen as text.</summary>
        public string Screen()
        {
            var w = new StringWriter();
            var activity = HostScreen.CurrentActivity;
            w.WriteLine("== " + (activity?.GetType().Name ?? "(no activity)"));
            var fragments = HostScreen.Fragments;
            if (fragments.Count > 0) w.WriteLine("fragments: " + string.Join(", ", fragments.Select(f => f.GetType().Name)));
            var menu = HostScreen.MenuItems;
            if (menu.Count > 0) w.WriteLine("menu: " + string.Join(", ", menu.Select(i => i.TitleFormatted?.ToString() ?? i.ToString())));
            var windows = HostScreen.Windows;
            for (int i = 0; i < windows.Count; i++)
            {
                if (i > 0) w.WriteLine("-- dialog");
                foreach (var view in HostScreen.Shown(windows[i]))
                {
                    var state = HostScreen.State(view);
                    var id = HostScreen.IdName(view);
                    if (state.Length > 0 || (id != null && !(view is Android.Views.ViewGroup)))
                        w.WriteLine("  " + (id ?? "-") + " (" + view.GetType().Name + ") " + state);
                }
            }
            foreach (var page in FormsPages())
            {
                w.WriteLine("-- page " + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\""));
                foreach (var e in Shown(page))
                {
                    // What a screen reader says of a view that names itself (a race lane's progress, the podium).
                    if (!string.IsNullOrEmpty(AutomationProperties.GetName(e))) w.WriteLine("  read as \"" + AutomationProperties.GetName(e) + "\"");
                    switch (e)
                    {
                        case Label l when !string.IsNullOrEmpty(l.Text ?? l.FormattedText?.ToString()): w.WriteLine("  label \"" + (l.Text ?? l.FormattedText.ToString()) + "\""); break;
                        case Button b: w.WriteLine("  button \"" + b.Text + "\"" + (b.IsEnabled ? "" : ", disabled")); break;
                        case Entry en: w.WriteLine("  entry \"" + en.Text + "\"" + (string.IsNullOrEmpty(en.Placeholder) ? "" : " hint \"" + en.Placeholder + "\"")); break;
                        case Switch s: w.WriteLine("  switch " + (s.IsToggled ? "on" : "off") + (string.IsNullOrEmpty(s.AutomationId) ? "" : " " + s.AutomationId)); break;
                        case View v when Items(v) != null: w.WriteLine("  choice \"" + string.Join("\" \"", Items(v)) + "\", \"" + Items(v).ElementAtOrDefault((int)v.GetType().GetProperty("SelectedIndex").GetValue(v)) + "\" selected"); break;
                        case View v when Image(v) != null: w.WriteLine("  image \"" + Image(v) + "\""); break;
                    }
                }
            }
            return w.ToString();
        }
    }

    static class Program
    {
        static void Main()
        {
            var screen = Console.Out;
            // From here on, anything the app writes to Console goes to standard error, so standard
            // output carries only the screen text that the loop below writes through the saved
            // writer.
            Console.SetOut(Console.Error);
            var host = new Host();
            screen.Write(host.Screen());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                screen.Write(host.Execute(line));
                screen.Flush();
            }
        }
    }
}
