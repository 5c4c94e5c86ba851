/*
 * Builds a static catalog of third-party packages, grouped by the project string that uses them,
 * with each entry carrying a name, free-form version text and a license link. The static
 * constructor makes one AddComponent call per entry. AddComponent either finds the list already
 * stored under that project key or creates and stores a new one, then appends to it. The
 * dictionary's field initializer runs before the constructor body, and the constructor runs before
 * any outside read of UsedComponents, so callers always see the finished catalog.
 */
using System;
using System.Collections.Generic;

namespace SELDETO.PCL.Forms.Common.About
{
    /// <summary>
    /// Every member is static, so the catalog is shared process-wide and an instance of this class
    /// carries no state of its own.
    /// </summary>
    public class Components
    {
        /// <summary>
        /// Maps a project key to its packages, in the order the constructor added them, since List
        /// keeps insertion order. Keys use the default string comparer, which is ordinal and
        /// case-sensitive, so a key that differs only in casing would get its own list. A key that
        /// is a prefix of another, such as the one in the last block, is still a separate key.
        /// </summary>
        public static Dictionary<string, List<Component>> UsedComponents = new Dictionary<string, List<Component>>();

        /// <summary>
        /// Runs once per application domain, on the first access to a static member, so every entry
        /// below exists before any caller can read UsedComponents. The banner comments only group
        /// lines for the reader; the list an entry joins is decided by the first argument alone.
        /// Entries for one key spread over several blocks therefore end up in a single list. If any
        /// call here threw, the runtime would raise a TypeInitializationException, and every later
        /// use of the class would fail the same way.
        /// </summary>
        static Components()
        {
            // FontAwesome
            AddComponent("Zalrevel.PCL.Common", "FontAwesome", "4.7", "http://fontawesome.io/license/");

            // Material Design Icons
            AddComponent("Zalrevel.PCL.Common", "MaterialDesignIcons", "3.0.1", "https://raw.githubusercontent.com/google/material-design-icons/master/LICENSE");

            // Roboto
            AddComponent("Zalrevel.PCL.Common", "RobotoFont", "2.138", "http://www.apache.org/licenses/LICENSE-2.0");

            // Nordic DFU
            AddComponent("Zalrevel.Droid.Common", "Android-DFU-Library", "1.3.1", "https://raw.githubusercontent.com/ObnoDorconductor/Android-DFU-Library/release/LICENSE");
            // This entry goes to a different project key than the line above, so it joins another
            // list; sharing a banner comment has no effect on where it is stored.
            AddComponent("Zalrevel.iOS.Common", "Arendi.BleLibrary.Service.NordicDFU", "2016-08-28", "https://bitbucket.org/arendiag/arendi_nordicdfu/");

            // Liquid Xml
            AddComponent("Zalrevel.Droid.Common", "LiquidXml", "13.0.1.5718", "https://www.liquid-technologies.com/licensing-faq");

            // Sidebar Navigation
            AddComponent("Zalrevel.PCL.Common", "SidebarNavigation", "1.9", "https://components.xamarin.com/license/sidebarnavigation");

            ///////////
            // Shared
            ///////////

            // Xamarin.Forms
            AddComponent("SELDETO.PCL.Forms.Common", "Xamarin.Forms", "2.4.0.18342", "http://aka.ms/xamarin-forms-license");

            // Xamarin.Forms CarouselView
            AddComponent("SELDETO.PCL.Forms.Common", "Xamarin.Forms.CarouselView", "2.3.0-pre2", "http://download.xamarin.com/content/licenses/Xamarin.Forms.rtf");

            //////////////////////
            // Android SELDETO Forms
            //////////////////////

            // Azure Mobile
            AddComponent("SELDETO.Droid", "Microsoft.Azure.Mobile", "0.6.0", "https://aka.ms/vbgfx2");
            // Analytics and Crashes repeat the base entry's version and license text as separate
            // literals, so each becomes its own Component; changing the version means editing all
            // three lines, as nothing ties them together.
            AddComponent("SELDETO.Droid", "Microsoft.Azure.Mobile.Analytics", "0.6.0", "https://aka.ms/vbgfx2");
            // Being last of the three, it follows Analytics in this key's list, because List keeps
            // insertion order.
            AddComponent("SELDETO.Droid", "Microsoft.Azure.Mobile.Crashes", "0.6.0", "https://aka.ms/vbgfx2");

            // PCLStorage
            AddComponent("SELDETO.Droid", "PCLStorage", "1.0.2", "https://github.com/dsplaisted/PCLStorage/blob/master/LICENSE");

            // CurrentActivityPlugin
            AddComponent("SELDETO.Droid", "Plugin.CurrentActivity", "1.0.1", "https://github.com/jamesmontemagno/Xamarin.Plugins/blob/master/LICENSE.md");

            // PermissionsPlugin
            AddComponent("SELDETO.Droid", "Plugin.Permissions", "2.1.0", "https://raw.githubusercontent.com/jamesmontemagno/PermissionsPlugin/master/LICENSE");

            // Xamarin Square libraries
            AddComponent("SELDETO.Droid", "Square.OkHttp", "2.4.0", "https://raw.githubusercontent.com/mattleibow/square-bindings/master/LICENSE");
            // The Square binding entries share one license link passed as a repeated literal; each
            // call still creates a separate Component, so the list gains three entries, not one.
            AddComponent("SELDETO.Droid", "Square.OkIO", "1.5.0", "https://raw.githubusercontent.com/mattleibow/square-bindings/master/LICENSE");
            AddComponent("SELDETO.Droid", "Square.Picasso", "2.5.2.1", "https://raw.githubusercontent.com/mattleibow/square-bindings/master/LICENSE");

            // Xamarin Android Support libraries
            AddComponent("SELDETO.Droid", "Xamarin.Android.Support.Animated.Vector.Drawable", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");
            // The support libraries all use version text 25.3.1 with no shared constant, so a
            // version change must touch every line in this run, and also the subset registered
            // again later under the Android common key.
            AddComponent("SELDETO.Droid", "Xamarin.Android.Support.Annotations", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");
            AddComponent("SELDETO.Droid", "Xamarin.Android.Support.Compat", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");
            AddComponent("SELDETO.Droid", "Xamarin.Android.Support.Core.UI", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");
            AddComponent("SELDETO.Droid", "Xamarin.Android.Support.Core.Utils", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");
            AddComponent("SELDETO.Droid", "Xamarin.Android.Support.Design", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");
            AddComponent("SELDETO.Droid", "Xamarin.Android.Support.Fragment", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");
            AddComponent("SELDETO.Droid", "Xamarin.Android.Support.Media.Compat", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");
            AddComponent("SELDETO.Droid", "Xamarin.Android.Support.Transition", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");
            // Each call in this run finds the list created by the first Azure entry under this
            // key, so it costs one hash lookup plus one list append.
            AddComponent("SELDETO.Droid", "Xamarin.Android.Support.v4", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");
            AddComponent("SELDETO.Droid", "Xamarin.Android.Support.v7.AppCompat", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");
            AddComponent("SELDETO.Droid", "Xamarin.Android.Support.v7.CardView", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");
            AddComponent("SELDETO.Droid", "Xamarin.Android.Support.v7.MediaRouter", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");
            AddComponent("SELDETO.Droid", "Xamarin.Android.Support.v7.Palette", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");
            AddComponent("SELDETO.Droid", "Xamarin.Android.Support.v7.RecyclerView", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");
            // Closes the support run; the entries that follow under the same key keep appending to
            // the same list in the order written.
            AddComponent("SELDETO.Droid", "Xamarin.Android.Support.Vector.Drawable", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");

            // Xamarin.Build.Download
            AddComponent("SELDETO.Droid", "Xamarin.Build.Download", "0.4.3", "");

            // Xamarin.Forms
            AddComponent("SELDETO.Droid", "Xamarin.Forms", "2.4.0.18342", "http://aka.ms/xamarin-forms-license");

            // Xamarin.Forms CarouselView
            AddComponent("SELDETO.Droid", "Xamarin.Forms.CarouselView", "2.3.0-pre2", "http://download.xamarin.com/content/licenses/Xamarin.Forms.rtf");

            // Xamarin.Insights
            AddComponent("SELDETO.Droid", "Xamarin.Insights", "1.12.3", "https://xamarin.com/cloud-services-agreement");

            //////////////////////
            // iOS SELDETO Forms
            //////////////////////

            // Azure Mobile
            AddComponent("SELDETO.iOS.Training", "Microsoft.Azure.Mobile", "0.6.0", "https://aka.ms/vbgfx2");
            // This key repeats the Android app's Azure entries with identical versions, but the
            // two lists are independent, so editing one block leaves the other unchanged.
            AddComponent("SELDETO.iOS.Training", "Microsoft.Azure.Mobile.Analytics", "0.6.0", "https://aka.ms/vbgfx2");
            AddComponent("SELDETO.iOS.Training", "Microsoft.Azure.Mobile.Crashes", "0.6.0", "https://aka.ms/vbgfx2");

            // PCLStorage
            AddComponent("SELDETO.iOS.Training", "PCLStorage", "1.0.2", "https://github.com/dsplaisted/PCLStorage/blob/master/LICENSE");

            // Xamarin
            AddComponent("SELDETO.iOS.Training", "Xamarin.Build.Download", "0.2.2", "");

            // Xamarin.Forms
            AddComponent("SELDETO.iOS.Training", "Xamarin.Forms", "2.4.0.18342", "http://aka.ms/xamarin-forms-license");

            // Xamarin.Forms CarouselView
            AddComponent("SELDETO.iOS.Training", "Xamarin.Forms.CarouselView", "2.3.0-pre2", "http://download.xamarin.com/content/licenses/Xamarin.Forms.rtf");

            // Xamarin.Insights
            AddComponent("SELDETO.iOS.Training", "Xamarin.Insights", "1.12.3", "https://xamarin.com/cloud-services-agreement");

            //////////////////////////
            // Android Zalrevel.Common
            //////////////////////////

            // PCLStorage
            AddComponent("Zalrevel.Droid.Common", "PCLStorage", "1.0.2", "https://github.com/dsplaisted/PCLStorage/blob/master/LICENSE");

            // Xamarin.Android.Support.Annotations
            AddComponent("Zalrevel.Droid.Common", "Xamarin.Android.Support.Annotations", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");

            // Xamarin.Android.Support.Compat
            AddComponent("Zalrevel.Droid.Common", "Xamarin.Android.Support.Compat", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");

            // Xamarin.Android.Support.Core.UI
            AddComponent("Zalrevel.Droid.Common", "Xamarin.Android.Support.Core.UI", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");

            // Xamarin.Android.Support.Core.Utils
            AddComponent("Zalrevel.Droid.Common", "Xamarin.Android.Support.Core.Utils", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");

            // Xamarin.Android.Support.Fragment
            AddComponent("Zalrevel.Droid.Common", "Xamarin.Android.Support.Fragment", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");

            // Xamarin.Android.Support.Media.Compat
            AddComponent("Zalrevel.Droid.Common", "Xamarin.Android.Support.Media.Compat", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");

            // Xamarin.Android.Support.v4
            AddComponent("Zalrevel.Droid.Common", "Xamarin.Android.Support.v4", "25.3.1", "https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md");

            // Xamarin.Build.Download
            AddComponent("Zalrevel.Droid.Common", "Xamarin.Build.Download", "0.4.3", "");

            //////////////////////
            // iOS SELDETO Forms
            //////////////////////

            // Azure Mobile
            AddComponent("SELDETO.iOS.Multimanikin", "Microsoft.Azure.Mobile", "0.6.0", "https://aka.ms/vbgfx2");
            // This key appears nowhere earlier in the constructor, so the call just above created
            // its list and these two calls append to it.
            AddComponent("SELDETO.iOS.Multimanikin", "Microsoft.Azure.Mobile.Analytics", "0.6.0", "https://aka.ms/vbgfx2");
            AddComponent("SELDETO.iOS.Multimanikin", "Microsoft.Azure.Mobile.Crashes", "0.6.0", "https://aka.ms/vbgfx2");

            // PCLStorage
            AddComponent("SELDETO.iOS.Multimanikin", "PCLStorage", "1.0.2", "https://github.com/dsplaisted/PCLStorage/blob/master/LICENSE");

            // Xamarin.Forms
            AddComponent("SELDETO.iOS.Multimanikin", "Xamarin.Forms", "2.4.0.18342", "http://aka.ms/xamarin-forms-license");

            // Xamarin.Forms CarouselView
            AddComponent("SELDETO.iOS.Multimanikin", "Xamarin.Forms.CarouselView", "2.3.0-pre2", "http://download.xamarin.com/content/licenses/Xamarin.Forms.rtf");

            // Xamarin.Insights
            AddComponent("SELDETO.iOS.Multimanikin", "Xamarin.Insights", "1.12.3", "https://xamarin.com/cloud-services-agreement");

            //////////////////////////
            // iOS Zalrevel.Common
            //////////////////////////

            // Azure Mobile
            AddComponent("Zalrevel.iOS.Common", "Microsoft.Azure.Mobile", "0.7.0", "https://aka.ms/vbgfx2");
            // This key records 0.7.0, while other keys record 0.6.0 or 0.8.1 for the same package
            // names; versions are stored per entry, so each project's list shows its own value and
            // nothing reconciles them.
            AddComponent("Zalrevel.iOS.Common", "Microsoft.Azure.Mobile.Analytics", "0.7.0", "https://aka.ms/vbgfx2");

            // Microsoft.CSharp
            AddComponent("Zalrevel.iOS.Common", "Microsoft.CSharp", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");

            // Microsoft.NETCore
            AddComponent("Zalrevel.iOS.Common", "Microsoft.NETCore.Platforms", "1.1.0", "http://go.microsoft.com/fwlink/?LinkId=329770");

            // Microsoft.Win32
            AddComponent("Zalrevel.iOS.Common", "Microsoft.Win32.Primitives", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");

            // NETStanard
            AddComponent("Zalrevel.iOS.Common", "NETStandard.Library", "1.6.1", "http://go.microsoft.com/fwlink/?LinkId=329770");

            // Newtonsoft.Json
            AddComponent("Zalrevel.iOS.Common", "Newtonsoft.Json", "10.0.2", "https://raw.github.com/JamesNK/Newtonsoft.Json/master/LICENSE.md");

            // PCLStorage
            AddComponent("Zalrevel.iOS.Common", "PCLStorage", "1.0.2", "https://github.com/dsplaisted/PCLStorage/blob/master/LICENSE");

            // System
            AddComponent("Zalrevel.iOS.Common", "System.AppContext", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            // The System run below shares one version and one license link. Every call finds this
            // key's existing list through TryGetValue, so no list is created anywhere in the run;
            // the list just grows by one Component per line.
            AddComponent("Zalrevel.iOS.Common", "System.Collections", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Collections.Concurrent", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.ComponentModel.TypeConverter", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Console", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Diagnostics.Debug", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Diagnostics.Tools", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Diagnostics.Tracing", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Globalization", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Globalization.Calendars", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.IO", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.IO.Compression", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            // Compression.ZipFile appears only under this key, while the later System run lists
            // System.IO.Compression without it; each project's list holds exactly the calls made
            // for its own key.
            AddComponent("Zalrevel.iOS.Common", "System.IO.Compression.ZipFile", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.IO.FileSystem", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.IO.FileSystem.Primitives", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Linq", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Linq.Expressions", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Net.Http", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Net.Primitives", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Net.Sockets", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.ObjectModel", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Reflection", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Reflection.Extensions", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Reflection.Primitives", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Resources.ResourceManager", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Runtime", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Runtime.Extensions", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Runtime.Handles", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Runtime.InteropServices", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Runtime.InteropServices.RuntimeInformation", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Runtime.Numerics", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Runtime.Serialization.Formatters", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Runtime.Serialization.Primitives", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Security.Cryptography.Algorithms", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Security.Cryptography.Encoding", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Security.Cryptography.Primitives", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Security.Cryptography.X509Certificates", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Text.Encoding", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Text.Encoding.Extensions", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Text.RegularExpressions", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Threading", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Threading.Tasks", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Threading.Timer", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Xml.ReaderWriter", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.iOS.Common", "System.Xml.XDocument", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            // Last of the run; the Xamarin.Insights entry that follows still lands in this key's
            // list after it.
            AddComponent("Zalrevel.iOS.Common", "System.Xml.XmlDocument", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");

            // Xamarin.Insights
            AddComponent("Zalrevel.iOS.Common", "Xamarin.Insights", "1.12.3", "https://xamarin.com/cloud-services-agreement");

            //////////////////////
            // iOS Common
            //////////////////////

            // Azure Mobile
            AddComponent("SELDETO.iOS.Common", "Microsoft.Azure.Mobile", "0.6.0", "https://aka.ms/vbgfx2");
            AddComponent("SELDETO.iOS.Common", "Microsoft.Azure.Mobile.Analytics", "0.6.0", "https://aka.ms/vbgfx2");
            AddComponent("SELDETO.iOS.Common", "Microsoft.Azure.Mobile.Crashes", "0.6.0", "https://aka.ms/vbgfx2");

            // PCLStorage
            AddComponent("SELDETO.iOS.Common", "PCLStorage", "1.0.2", "https://github.com/dsplaisted/PCLStorage/blob/master/LICENSE");

            // Xamarin.Forms
            AddComponent("SELDETO.iOS.Common", "Xamarin.Forms", "2.3.5.233-pre1", "http://aka.ms/xamarin-forms-license");

            // Xamarin.Insights
            AddComponent("SELDETO.iOS.Common", "Xamarin.Insights", "1.10.6", "");

            //////////////////////
            // PCL Forms
            //////////////////////

            // Azure Mobile
            AddComponent("Zalrevel.PCL.Common", "Microsoft.Azure.Mobile", "0.8.1", "https://aka.ms/vbgfx2");
            // This key was first used at the top of the constructor, so TryGetValue returns that
            // same list. FontAwesome, MaterialDesignIcons, RobotoFont and SidebarNavigation are
            // already in it, the Azure entry just above became the fifth, and this one becomes the
            // sixth.
            AddComponent("Zalrevel.PCL.Common", "Microsoft.Azure.Mobile.Analytics", "0.8.1", "https://aka.ms/vbgfx2");
            AddComponent("Zalrevel.PCL.Common", "Microsoft.Azure.Mobile.Crashes", "0.8.1", "https://aka.ms/vbgfx2");

            // Microsoft
            AddComponent("Zalrevel.PCL.Common", "Microsoft.Data.Edm", "5.8.2", "http://go.microsoft.com/fwlink/?linkid=833178");
            AddComponent("Zalrevel.PCL.Common", "Microsoft.Data.OData", "5.8.2", "http://go.microsoft.com/fwlink/?linkid=833178");
            // AddComponent neither parses nor validates version text, so a suffixed value such as
            // 1.1.0-preview is passed on exactly as written.
            AddComponent("Zalrevel.PCL.Common", "Microsoft.Identity.Client", "1.1.0-preview", "https://go.microsoft.com/fwlink/?linkid=844762");

            // Microsoft.NETCore
            AddComponent("Zalrevel.PCL.Common", "Microsoft.NETCore.Platforms", "1.1.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            // Microsoft.NETCore.Platforms is also registered under the iOS common key with the
            // same version; each call builds its own Component, so the two lists hold distinct
            // objects.
            AddComponent("Zalrevel.PCL.Common", "Microsoft.NETCore.Targets", "1.1.0", "http://go.microsoft.com/fwlink/?LinkId=329770");

            // NETStandard
            AddComponent("Zalrevel.PCL.Common", "NETStandard.Library", "1.6.1", "http://go.microsoft.com/fwlink/?LinkId=329770");

            // Newtonsoft.Json
            AddComponent("Zalrevel.PCL.Common", "Newtonsoft.Json", "10.0.2", "https://raw.github.com/JamesNK/Newtonsoft.Json/master/LICENSE.md");

            // PCLStorage
            AddComponent("Zalrevel.PCL.Common", "PCLStorage", "1.0.2", "https://github.com/dsplaisted/PCLStorage/blob/master/LICENSE");

            // System
            AddComponent("Zalrevel.PCL.Common", "runtime.native.System", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Collections", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Collections.Concurrent", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Diagnostics.Debug", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Diagnostics.Tools", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Diagnostics.Tracing", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            // System.Globalization.Calendars is registered in the earlier iOS System run but not
            // here, so the two runs are not interchangeable and each must be edited on its own.
            AddComponent("Zalrevel.PCL.Common", "System.Globalization", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.IO", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.IO.Compression", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Linq", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Linq.Expressions", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Net.Http", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Net.Primitives", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.ObjectModel", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Reflection", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Reflection.Extensions", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Reflection.Primitives", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Resources.ResourceManager", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Runtime", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Runtime.Extensions", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Runtime.InteropServices", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Runtime.InteropServices.RuntimeInformation", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Runtime.Numerics", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Runtime.Serialization.Json", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Runtime.Serialization.Primitives", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            // System.Spatial sits in the System run but carries 5.8.2 and the same license link as
            // the Edm and OData entries, not the 4.3.0 values around it; values come from each
            // call's arguments, not from where the line sits.
            AddComponent("Zalrevel.PCL.Common", "System.Spatial", "5.8.2", "http://go.microsoft.com/fwlink/?linkid=833178");
            AddComponent("Zalrevel.PCL.Common", "System.Text.Encoding", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Text.Encoding.Extensions", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Text.RegularExpressions", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Threading", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Threading.Tasks", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Threading.Timer", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            AddComponent("Zalrevel.PCL.Common", "System.Xml.ReaderWriter", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");
            // Last System entry for this key; the Xamarin.Forms and Xamarin.Insights calls below
            // are appended after it in the same list.
            AddComponent("Zalrevel.PCL.Common", "System.Xml.XDocument", "4.3.0", "http://go.microsoft.com/fwlink/?LinkId=329770");

            // Xamarin.Forms
            AddComponent("Zalrevel.PCL.Common", "Xamarin.Forms", "2.4.0.18342", "http://aka.ms/xamarin-forms-license");

            // Xamarin.Insights
            AddComponent("Zalrevel.PCL.Common", "Xamarin.Insights", "1.12.3", "https://xamarin.com/cloud-services-agreement");

            //////////////////////
            // PCL BluetoothLE
            //////////////////////

            // Newtonsoft.Json
            AddComponent("Zalrevel.PCL.BLE", "Newtonsoft.Json", "10.0.2", "https://raw.github.com/JamesNK/Newtonsoft.Json/master/LICENSE.md");

            // PCLStorage
            AddComponent("Zalrevel.PCL.BLE", "PCLStorage", "1.0.2", "https://github.com/dsplaisted/PCLStorage/blob/master/LICENSE");

            //////////////////////
            // SELDETO.PCL
            //////////////////////

            // Azure Mobile
            AddComponent("SELDETO.PCL", "Microsoft.Azure.Mobile", "0.6.0", "https://aka.ms/vbgfx2");
            // The key used here appears only in this final block, so the call just above created
            // its list. It ends with six entries: three Azure ones, Newtonsoft.Json, PCLStorage
            // and Xamarin.Insights.
            AddComponent("SELDETO.PCL", "Microsoft.Azure.Mobile.Analytics", "0.6.0", "https://aka.ms/vbgfx2");
            AddComponent("SELDETO.PCL", "Microsoft.Azure.Mobile.Crashes", "0.6.0", "https://aka.ms/vbgfx2");

            // Newtonsoft.Json
            AddComponent("SELDETO.PCL", "Newtonsoft.Json", "10.0.2", "https://raw.github.com/JamesNK/Newtonsoft.Json/master/LICENSE.md");

            // PCLStorage
            AddComponent("SELDETO.PCL", "PCLStorage", "1.0.2", "https://github.com/dsplaisted/PCLStorage/blob/master/LICENSE");

            // Xamarin.Insights
            AddComponent("SELDETO.PCL", "Xamarin.Insights", "1.12.3", "https://xamarin.com/cloud-services-agreement");
        }

        /// <summary>
        /// Appends one entry to the list stored under project, creating that list on first use.
        /// project must not be null, because Dictionary.TryGetValue throws ArgumentNullException
        /// for a null key. Nothing checks for an existing entry with the same name, so two
        /// identical calls would leave two entries in the list. Being private, it is reached only
        /// from the static constructor here.
        /// </summary>
        private static void AddComponent(string project, string name, string version, string licenseUrl)
        {
            // Left unassigned on purpose: TryGetValue always assigns its out argument, setting it
            // to null on a miss, and the branch below then replaces that with a new list.
            List<Component> components;

            // Example: the first call with a key not yet present misses, so an empty list is made
            // and stored. A later call with the same key hits and gets that stored list back, and
            // the new entry goes after the ones already there.
            if(!UsedComponents.TryGetValue(project, out components))
            {
                components = new List<Component>();
                // The list is stored before the component is appended. The dictionary holds a
                // reference to this same list object, so the append that follows still lands in
                // the stored list. Add is used instead of the indexer; TryGetValue has just
                // reported the key missing, so Add does not meet an existing key on this path.
                UsedComponents.Add(project, components);
            }

            // Add the component, so we can iterate over it after
            components.Add(new Component(name, version, licenseUrl));
        }
    }
}
