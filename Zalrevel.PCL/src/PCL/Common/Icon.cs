/*
 * Catalogue of glyph icons, each pairing one character of an icon font with a name and the
 * IconFont that draws it. The constructor is private, so every Icon is one of the static
 * properties or one made by GetIcon. Callers pick an icon here and render its Symbol with the
 * family from GetFontFamily, which defers to the font's platform-specific family string. Icon does
 * not override Equals, so two icons compare equal only when they are the same instance, even if
 * symbol, name and font all match.
 */
using System.Collections.Generic;

namespace Zalrevel.PCL.Common
{
    // https://docs.microsoft.com/en-us/dotnet/api/system.char?view=netstandard-2.0
    public class Icon
    {
        /// <summary>
        /// char.ConvertFromUtf32 turns the code point into a string and [0] keeps its first UTF-16
        /// unit. Every code point in this class is below 0x10000, so that unit is the whole
        /// character; a code point above it would yield only a high surrogate.
        /// </summary>
        public static Icon Cpr { get; } = new Icon(char.ConvertFromUtf32(0xE800)[0], "ld-cpr", IconFont.Zalrevel);
        public static Icon NeoBeat { get; } = new Icon(char.ConvertFromUtf32(0xE803)[0], "ld-neobeat", IconFont.Zalrevel);

        // Neo Beat
        public static Icon NeoBeatIconNoHeart { get; } = new Icon('B', "neo-beat-icon-no-heart", IconFont.NeoBeat);
        /// <summary>
        /// The NeoBeat font is addressed with plain letter literals rather than code points, so the
        /// same letter drawn in any other font gives an unrelated glyph.
        /// </summary>
        public static Icon NeoBeatIconWithHeart { get; } = new Icon('A', "neo-beat-icon-with-heart", IconFont.NeoBeat);
        public static Icon NeoBeatOffCharger { get; } = new Icon('F', "neo-beat-off-charger", IconFont.NeoBeat);
        public static Icon NeoBeatOnCharger { get; } = new Icon('G', "neo-beat-on-charger", IconFont.NeoBeat);

        /// <summary>
        /// Only Symbol and Font decide what is drawn; Name is carried as a label and nothing in
        /// this class reads it.
        /// </summary>
        public static Icon Edit { get; } = new Icon(char.ConvertFromUtf32(0xF040)[0], "fa-pencil", IconFont.FontAwesomeSolid);
        public static Icon EditPen { get; } = new Icon(char.ConvertFromUtf32(0xF304)[0], "fa-pen", IconFont.FontAwesomeSolid);
        public static Icon LowBattery { get; } = new Icon(char.ConvertFromUtf32(0xF243)[0], "fa-battery-quarter", IconFont.FontAwesomeRegular);
        public static Icon Delete { get; } = new Icon(char.ConvertFromUtf32(0xF057)[0], "fa-times-circle", IconFont.FontAwesomeSolid);
        public static Icon DeleteTrash { get; } = new Icon(char.ConvertFromUtf32(0xF1F8)[0], "fa-trash", IconFont.FontAwesomeSolid);
        public static Icon Info { get; } = new Icon(char.ConvertFromUtf32(0xF05A)[0], "fa-info-circle", IconFont.FontAwesomeRegular);
        public static Icon Tutorial { get; } = new Icon(char.ConvertFromUtf32(0xF0EB)[0], "fa-lightbulb", IconFont.FontAwesomeLight);
        /// <summary>
        /// Help and Unknown share a code point and a name but differ in font, Light here and Solid
        /// there, so they draw the same glyph at two weights.
        /// </summary>
        public static Icon Help { get; } = new Icon(char.ConvertFromUtf32(0xF059)[0], "fa-question-circle", IconFont.FontAwesomeLight);
        /// <summary>
        /// Back and ChevronLeft are separate instances with identical symbol, name and font, so
        /// they look the same but are not equal by reference.
        /// </summary>
        public static Icon Back { get; } = new Icon(char.ConvertFromUtf32(0xF053)[0], "fa-chevron-left", IconFont.FontAwesomeSolid);
        public static Icon SavedResults { get; } = new Icon(char.ConvertFromUtf32(0xF02E)[0], "fa-bookmark", IconFont.FontAwesomeLight);
        public static Icon Circle { get; } = new Icon(char.ConvertFromUtf32(0xF111)[0], "fa-circle", IconFont.FontAwesomeSolid);
        public static Icon User { get; } = new Icon(char.ConvertFromUtf32(0xF007)[0], "fa-user", IconFont.FontAwesomeSolid);
        public static Icon Users { get; } = new Icon(char.ConvertFromUtf32(0xF0C0)[0], "fa-users", IconFont.FontAwesomeSolid);
        /// <summary>
        /// Aliases the User instance, so ConnectedManikin == User is true. Static initializers run
        /// in textual order, so this line must stay below User or it reads null.
        /// </summary>
        public static Icon ConnectedManikin { get; } = User;
        /// <summary>
        /// Same code point as User but in the Light font, so the connected and not-connected states
        /// differ only in stroke weight.
        /// </summary>
        public static Icon NotConnectedManikin { get; } = new Icon(char.ConvertFromUtf32(0xF007)[0], "fa-user-light", IconFont.FontAwesomeLight);
        public static Icon UserAccount { get; } = new Icon(char.ConvertFromUtf32(0xF406)[0], "fa-user-alt", IconFont.FontAwesomeSolid);
        public static Icon Legal { get; } = new Icon(char.ConvertFromUtf32(0xF0E3)[0], "fa-gavel", IconFont.FontAwesomeLight);
        public static Icon Download { get; } = new Icon(char.ConvertFromUtf32(0xF019)[0], "fa-download", IconFont.FontAwesomeSolid);
        public static Icon DownloadTwo { get; } = new Icon(char.ConvertFromUtf32(0xF34A)[0], "fa-arrow-alt-to-bottom", IconFont.FontAwesomeSolid);
        public static Icon ArrowRightRegular { get; } = new Icon(char.ConvertFromUtf32(0xF061)[0], "fa-arrow-right", IconFont.FontAwesomeRegular);
        public static Icon ArrowLeftRegular { get; } = new Icon(char.ConvertFromUtf32(0xF060)[0], "fa-arrow-left", IconFont.FontAwesomeRegular);
        /// <summary>
        /// Ok and CheckCircle hold the same symbol, name and font but are distinct objects.
        /// </summary>
        public static Icon Ok { get; } = new Icon(char.ConvertFromUtf32(0xF058)[0], "fa-check-circle", IconFont.FontAwesomeSolid);
        public static Icon Unknown { get; } = new Icon(char.ConvertFromUtf32(0xF059)[0], "fa-question-circle", IconFont.FontAwesomeSolid);
        public static Icon Settings { get; } = new Icon(char.ConvertFromUtf32(0xF3F1)[0], "fa-sliders-v", IconFont.FontAwesomeLight);
        public static Icon SettingsCog { get; } = new Icon(char.ConvertFromUtf32(0xF013)[0], "fa-cog", IconFont.FontAwesomeLight);
        /// <summary>
        /// SettingsCog, SettingsCogSolid and Cog all use 0xF013. SettingsCog and Cog hold identical
        /// values in separate instances, while SettingsCogSolid differs from them only by font.
        /// </summary>
        public static Icon SettingsCogSolid { get; } = new Icon(char.ConvertFromUtf32(0xF013)[0], "fa-cog", IconFont.FontAwesomeSolid);
        public static Icon SettingsCogsSolid { get; } = new Icon(char.ConvertFromUtf32(0xF085)[0], "fa-cogs", IconFont.FontAwesomeSolid);
        public static Icon Trophy { get; } = new Icon(char.ConvertFromUtf32(0xF091)[0], "fa-trophy", IconFont.FontAwesomeSolid);
        public static Icon Add { get; } = new Icon(char.ConvertFromUtf32(0xF067)[0], "fa-plus", IconFont.FontAwesomeSolid);
        public static Icon Subtract { get; } = new Icon(char.ConvertFromUtf32(0xF068)[0], "fa-minus", IconFont.FontAwesomeSolid);
        public static Icon Home { get; } = new Icon(char.ConvertFromUtf32(0xF015)[0], "fa-home", IconFont.FontAwesomeSolid);
        public static Icon Time { get; } = new Icon(char.ConvertFromUtf32(0xF017)[0], "fa-clock", IconFont.FontAwesomeRegular);
        public static Icon Calendar { get; } = new Icon(char.ConvertFromUtf32(0xF073)[0], "fa-calendar-alt", IconFont.FontAwesomeRegular);
        public static Icon Start { get; } = new Icon(char.ConvertFromUtf32(0xF144)[0], "fa-play-circle", IconFont.FontAwesomeRegular);
        public static Icon Cloud { get; } = new Icon(char.ConvertFromUtf32(0xF0C2)[0], "fa-cloud", IconFont.FontAwesomeSolid);
        /// <summary>
        /// Same glyph and name as Cloud, drawn from the Regular font instead of Solid.
        /// </summary>
        public static Icon CloudRegular { get; } = new Icon(char.ConvertFromUtf32(0xF0C2)[0], "fa-cloud", IconFont.FontAwesomeRegular);
        public static Icon CloudUpload { get; } = new Icon(char.ConvertFromUtf32(0xF382)[0], "fa-cloud-upload-alt", IconFont.FontAwesomeSolid);
        public static Icon Check { get; } = new Icon(char.ConvertFromUtf32(0xF00C)[0], "fa-check", IconFont.FontAwesomeLight);
        /// <summary>
        /// Check and CheckBold share a code point; the Solid font supplies the heavier stroke.
        /// </summary>
        public static Icon CheckBold { get; } = new Icon(char.ConvertFromUtf32(0xF00C)[0], "fa-check", IconFont.FontAwesomeSolid);
        public static Icon CheckCircle { get; } = new Icon(char.ConvertFromUtf32(0xF058)[0], "fa-check-circle", IconFont.FontAwesomeSolid);
        public static Icon Clear { get; } = new Icon(char.ConvertFromUtf32(0xF00D)[0], "fa-times", IconFont.FontAwesomeLight);
        public static Icon StopWatch { get; } = new Icon(char.ConvertFromUtf32(0xF2F2)[0], "fa-stopwatch", IconFont.FontAwesomeRegular);
        public static Icon Star { get; } = new Icon(char.ConvertFromUtf32(0xF005)[0], "fa-star", IconFont.FontAwesomeLight);
        /// <summary>
        /// Uses Star's code point and differs from it only by font. Its Name differs from Star's,
        /// but Name plays no part in drawing.
        /// </summary>
        public static Icon StarSolid { get; } = new Icon(char.ConvertFromUtf32(0xF005)[0], "fa-star-o", IconFont.FontAwesomeSolid);
        public static Icon Wifi { get; } = new Icon(char.ConvertFromUtf32(0xF1EB)[0], "fa-wifi", IconFont.FontAwesomeSolid);
        public static Icon ZoomIn { get; } = new Icon(char.ConvertFromUtf32(0xF00E)[0], "fa-search-plus", IconFont.FontAwesomeLight);
        public static Icon ZoomOut { get; } = new Icon(char.ConvertFromUtf32(0xF010)[0], "fa-search-minus", IconFont.FontAwesomeLight);
        public static Icon HeartBeat { get; } = new Icon(char.ConvertFromUtf32(0xF21E)[0], "fa-heartbeat", IconFont.FontAwesomeSolid);
        public static Icon Heart { get; } = new Icon(char.ConvertFromUtf32(0xF004)[0], "fa-heart", IconFont.FontAwesomeSolid);
        public static Icon WatchFitness { get; } = new Icon(char.ConvertFromUtf32(0xF63E)[0], "fa-watch-fitness", IconFont.FontAwesomeLight);
        public static Icon Cog { get; } = new Icon(char.ConvertFromUtf32(0xF013)[0], "fa-cog", IconFont.FontAwesomeLight);
        /// <summary>
        /// TrophyLight, InfoLight and HeartBeatLight are Light-weight twins of Trophy, Info and
        /// HeartBeat, which use the Solid, Regular and Solid fonts respectively.
        /// </summary>
        public static Icon TrophyLight { get; } = new Icon(char.ConvertFromUtf32(0xF091)[0], "fa-trophy", IconFont.FontAwesomeLight);
        public static Icon InfoLight { get; } = new Icon(char.ConvertFromUtf32(0xF05A)[0], "fa-info-circle", IconFont.FontAwesomeLight);
        public static Icon HeartBeatLight { get; } = new Icon(char.ConvertFromUtf32(0xF21E)[0], "fa-heartbeat", IconFont.FontAwesomeLight);
        public static Icon DownloadBold { get; } = new Icon(char.ConvertFromUtf32(0xF33D)[0], "fa-arrow-to-bottom", IconFont.FontAwesomeSolid);
        public static Icon SpinnerBold { get; } = new Icon(char.ConvertFromUtf32(0xF110)[0], "fa-spinner", IconFont.FontAwesomeSolid);
        /// <summary>
        /// The only icon here drawn from FontAwesomeBrands.
        /// </summary>
        public static Icon Bluetooth { get; } = new Icon(char.ConvertFromUtf32(0xF293)[0], "fa-bluetooth", IconFont.FontAwesomeBrands);
        public static Icon List { get; } = new Icon(char.ConvertFromUtf32(0xF0CA)[0], "fa-list-ul", IconFont.FontAwesomeSolid);
        /// <summary>
        /// Repeats Tutorial's code point and name, but in the Regular font instead of Light.
        /// </summary>
        public static Icon LightBulb { get; } = new Icon(char.ConvertFromUtf32(0xF0EB)[0], "fa-lightbulb", IconFont.FontAwesomeRegular);
        public static Icon ChevronDown { get; } = new Icon(char.ConvertFromUtf32(0xF078)[0], "fa-chevron-down", IconFont.FontAwesomeSolid);
        public static Icon ChevronUp { get; } = new Icon(char.ConvertFromUtf32(0xF077)[0], "fa-chevron-up", IconFont.FontAwesomeSolid);
        public static Icon ChevronRight { get; } = new Icon(char.ConvertFromUtf32(0xF054)[0], "fa-chevron-right", IconFont.FontAwesomeSolid);
        public static Icon ChevronLeft { get; } = new Icon(char.ConvertFromUtf32(0xF053)[0], "fa-chevron-left", IconFont.FontAwesomeSolid);
        /// <summary>
        /// A separate instance holding the same values as HeartBeat.
        /// </summary>
        public static Icon EcgHeart { get; } = new Icon(char.ConvertFromUtf32(0xF21E)[0], "fa-heartbeat", IconFont.FontAwesomeSolid);
        public static Icon Phone { get; } = new Icon(char.ConvertFromUtf32(0xF3CD)[0], "fa-mobile-alt", IconFont.FontAwesomeSolid);

        // SortVertical
        public static Icon SortVerticalLight { get; } = new Icon(char.ConvertFromUtf32(0xF0DC)[0], "fa-sort", IconFont.FontAwesomeLight);
        /// <summary>
        /// SortVerticalLight and SortVerticalBold are one code point in two fonts, while the up and
        /// down variants below use separate caret glyphs.
        /// </summary>
        public static Icon SortVerticalBold { get; } = new Icon(char.ConvertFromUtf32(0xF0DC)[0], "fa-sort", IconFont.FontAwesomeSolid);
        public static Icon SortVerticalUpBold { get; } = new Icon(char.ConvertFromUtf32(0xF0D8)[0], "fa-caret-up", IconFont.FontAwesomeSolid);
        public static Icon SortVerticalDownBold { get; } = new Icon(char.ConvertFromUtf32(0xF0D7)[0], "fa-caret-down", IconFont.FontAwesomeSolid);
        public static Icon Share { get; } = new Icon(char.ConvertFromUtf32(0xF1E0)[0], "fa-share-alt", IconFont.FontAwesomeSolid);

        // chain
        public static Icon LinkChain { get; } = new Icon(char.ConvertFromUtf32(0xF0C1)[0], "fa-link", IconFont.FontAwesomeSolid);
        public static Icon UnLinkChain { get; } = new Icon(char.ConvertFromUtf32(0xF127)[0], "fa-unlink", IconFont.FontAwesomeSolid);

        // NDA
        public static Icon ExclamationMark { get; } = new Icon(char.ConvertFromUtf32(0xF071)[0], "fa-exclamation-triangle", IconFont.FontAwesomeRegular);

        // NAR
        public static Icon PinnedIcon { get; } = new Icon(char.ConvertFromUtf32(0xF08D)[0], "fa-thumbtack", IconFont.FontAwesomeSolid);
        /// <summary>
        /// Pinned and unpinned differ only by font: Solid for pinned, Light for unpinned.
        /// </summary>
        public static Icon UnPinnedIcon { get; } = new Icon(char.ConvertFromUtf32(0xF08D)[0], "fa-thumbtack", IconFont.FontAwesomeLight);

        // Database
        public static Icon Database { get; } = new Icon(char.ConvertFromUtf32(0xF1C0)[0], "fa-database", IconFont.FontAwesomeLight);

        //CloudSync nav bar
        public static Icon ExlamationTriangle { get; } = new Icon(char.ConvertFromUtf32(0xF071)[0], "fa-exclamation-triangle", IconFont.FontAwesomeSolid);

        // What's New on Ventiliheten for V12.0.0
        public static Icon ArrowIconLeft { get; } = new Icon(char.ConvertFromUtf32(0xF355)[0], "fa-arrow-alt-left", IconFont.FontAwesomeRegular);
        public static Icon HeartWithFrameSolid { get; } = new Icon(char.ConvertFromUtf32(0xF4C8)[0], "fa-heart-square", IconFont.FontAwesomeSolid);
        public static Icon PlusCircle { get; } = new Icon(char.ConvertFromUtf32(0xF055)[0], "fa-plus-circle", IconFont.FontAwesomeSolid);
        //Wifi Signal indicator Icons
        public static Icon Signal1 { get; } = new Icon(char.ConvertFromUtf32(0xF68C)[0], "fa-signal-1", IconFont.FontAwesomeSolid);
        /// <summary>
        /// Signal1 to Signal4 use consecutive code points 0xF68C to 0xF68F, but Signal5 uses
        /// 0xF012. A level icon therefore can't be computed by adding an offset to one base code
        /// point.
        /// </summary>
        public static Icon Signal2 { get; } = new Icon(char.ConvertFromUtf32(0xF68D)[0], "fa-signal-2", IconFont.FontAwesomeSolid);
        public static Icon Signal3 { get; } = new Icon(char.ConvertFromUtf32(0xF68E)[0], "fa-signal-3", IconFont.FontAwesomeSolid);
        public static Icon Signal4 { get; } = new Icon(char.ConvertFromUtf32(0xF68F)[0], "fa-signal-4", IconFont.FontAwesomeSolid);
        public static Icon Signal5 { get; } = new Icon(char.ConvertFromUtf32(0xF012)[0], "fa-signal", IconFont.FontAwesomeSolid);

        /// <summary>
        /// For CONNECTED and NOT_CONNECTED it returns the cached static icons. For CONNECTING and
        /// any other value it builds a new Icon on every call, so only the first two results can be
        /// matched against the statics by reference.
        /// </summary>
        public static Icon GetIcon(ConnectionState connectionState)
        {
            switch (connectionState)
            {
                case ConnectionState.CONNECTED:
                    return ConnectedManikin;

                case ConnectionState.NOT_CONNECTED:
                    return NotConnectedManikin;

                case ConnectionState.CONNECTING:
                    return new Icon(char.ConvertFromUtf32(0xf2f1)[0], "fa-sync-alt", IconFont.FontAwesomeSolid);
            }

            // Fallback for any state not listed in the switch, including values outside the enum's
            // named members.
            return new Icon(char.ConvertFromUtf32(0xf21b)[0], "fa-user-secret", IconFont.FontAwesomeSolid);
        }

        /// <summary>
        /// A single UTF-16 unit; it means the intended glyph only when drawn with Font's family.
        /// </summary>
        public char Symbol { get; }

        public string Name { get; }

        /// <summary>
        /// A shared IconFont instance, so many icons point at the same object.
        /// </summary>
        public IconFont Font { get; }

        /// <summary>
        /// Private, so the set of icons is limited to this class's statics and GetIcon.
        /// </summary>
        private Icon(char symbol, string name, IconFont font)
        {
            Symbol = symbol;
            Name = name;
            Font = font;
        }

        /// <summary>
        /// Resolved on each call from the running platform through IconFont.GetFontFamily.
        /// </summary>
        public string GetFontFamily()
        {
            return Font.GetFontFamily();
        }
    }
}
