/*
 * Describes the bundled icon fonts, each by family name and file path. It turns them into the
 * font-family string a Xamarin.Forms view expects on the running platform.
 */
using Xamarin.Forms;

namespace Zalrevel.PCL.Common
{
    public class IconFont
    {
        /// <summary>
        /// Internal setters let this assembly change a font after creation, which changes every
        /// Icon that shares the instance.
        /// </summary>
        public string FontName { get; internal set; }
        public string FontPath { get; internal set; }
        public static IconFont FontAwesomeLight { get; } = new IconFont("FontAwesome5Pro-Light", "Fonts/fa-light-300.ttf");
        public static IconFont FontAwesomeRegular { get; } = new IconFont("FontAwesome5Pro-Regular", "Fonts/fa-regular-400.ttf");
        public static IconFont FontAwesomeSolid { get; } = new IconFont("FontAwesome5Pro-Solid", "Fonts/fa-solid-900.ttf");
        public static IconFont FontAwesomeBrands { get; } = new IconFont("FontAwesome5Brands-Regular", "Fonts/fa-brands-400.ttf");
        public static IconFont Zalrevel { get; } = new IconFont("zalrevel", "Fonts/zalrevel.ttf");
        public static IconFont NeoBeat { get; } = new IconFont("NeoBeat", "Fonts/NeoBeat.ttf");

        private IconFont(string name, string path)
        {
            FontName = name;
            FontPath = path;
        }

        public string GetFontFamily()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    // On Android the family is the path, then "#", then the name, for example
                    // "Fonts/fa-solid-900.ttf#FontAwesome5Pro-Solid". Every other platform gets
                    // the bare name.
                    return FontPath + "#" + FontName;
            }

            return FontName;
        }
    }
}
