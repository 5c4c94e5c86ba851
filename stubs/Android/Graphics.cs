// Stand-in for the Android host: Android.Graphics, its drawables, and Android.Util. Nothing is drawn:
// colours are values, bitmaps and drawables keep their size, resource name and tint, so a screen can show them.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb) { A = (byte)(argb >> 24); R = (byte)(argb >> 16); G = (byte)(argb >> 8); B = (byte)argb; }
        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public Color(int r, int g, int b, int a) { R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a; }
        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;
        public static implicit operator int(Color c) => c.ToArgb();

        public static Color Black => new Color(0, 0, 0);
        public static Color White => new Color(255, 255, 255);
        public static Color Transparent => new Color(0, 0, 0, 0);
        public static Color Yellow => new Color(255, 255, 0);
        public static Color Azure => new Color(240, 255, 255);
        public static Color LightBlue => new Color(173, 216, 230);

        // "#RGB", "#ARGB", "#RRGGBB", "#AARRGGBB" or a colour name, as Color.parseColor and resources take them.
        public static Color ParseColor(string colorString)
        {
            var s = colorString?.Trim() ?? throw new ArgumentException("Unknown color");
            if (!s.StartsWith("#"))
            {
                // Names resolve only to this struct's Color properties, so "red" or "gray" throws
                // here, though Android's parseColor knows them.
                var p = typeof(Color).GetProperty(char.ToUpperInvariant(s[0]) + s.Substring(1).ToLowerInvariant());
                if (p == null || p.PropertyType != typeof(Color)) throw new ArgumentException("Unknown color " + s);
                return (Color)p.GetValue(null);
            }
            s = s.Substring(1);
            // Three- and four-digit forms are widened here, as colour resources accept them, but
            // Android's parseColor itself rejects them.
            if (s.Length == 3 || s.Length == 4)
                s = string.Concat(System.Linq.Enumerable.Select(s, ch => new string(ch, 2)));
            var v = Convert.ToUInt32(s, 16);
            return s.Length == 6 ? new Color(unchecked((int)(v | 0xFF000000))) : new Color(unchecked((int)v));
        }

        public override string ToString() => $"#{ToArgb():X8}";
    }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode { Clear = 0, Src = 1, SrcOver = 3, SrcIn = 5, SrcAtop = 9, Multiply = 13 }
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height, string name) { Width = width; Height = height; Name = name; }
        public int Width { get; }
        public int Height { get; }
        internal string Name { get; }
        public void Recycle() { }
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight, src.Name);
    }

    // Decoding gives a blank bitmap of a placeholder size: the art is not part of the host.
    public static class BitmapFactory
    {
        public sealed class Options : Java.Lang.Object
        {
            public int InSampleSize { get; set; }
        }

        public static Bitmap DecodeResource(Resources res, int id, Options opts)
        {
            var size = 256 / System.Math.Max(1, opts?.InSampleSize ?? 1);
            return new Bitmap(size, size, res.NameOf(id).name);
        }
    }

    public sealed class Typeface : Java.Lang.Object
    {
        Typeface(string name) { Name = name; }
        internal string Name { get; }
        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface(path);
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        /// <summary>The colour the drawable is tinted with, if any.</summary>
        public Color? Tint { get; private set; }
        /// <summary>
        /// The mode is ignored and the colour is only recorded as the tint, while Android blends
        /// the colour into the drawing by that mode.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => Tint = color;
    }

    // A drawable resource of the app, known by its name.
    public sealed class ResourceDrawable : Drawable
    {
        readonly string name;
        internal ResourceDrawable(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public sealed class BitmapDrawable : Drawable
    {
        internal BitmapDrawable(Bitmap bitmap) { this.bitmap = bitmap; }
        readonly Bitmap bitmap;
        public override string ToString() => bitmap.Name;
    }

    public class ColorDrawable : Drawable
    {
        readonly Color color;
        public ColorDrawable(Color color) { this.color = color; }
        public override string ToString() => color.ToString();
    }

    public class GradientDrawable : Drawable
    {
        Color color;
        /// <summary>
        /// The body is empty in this stub, while Android rounds the shape's corners by the radius.
        /// </summary>
        public void SetCornerRadius(float radius) { }
        public void SetColor(int argb) => color = new Color(argb);
        public override string ToString() => color.ToString();
    }
}

namespace Android.Util
{
    public class AndroidException : Java.Lang.Exception
    {
        public AndroidException(string message) { Message = message; }
        public override string Message { get; }
    }

    public interface IAttributeSet : IJavaObject
    {
        string GetAttributeValue(string namespaceUri, string name);
    }

    public enum ComplexUnitType { Dip = 1, Sp = 2 }

    public class DisplayMetrics : Java.Lang.Object
    {
        public DisplayMetricsDensity DensityDpi { get; set; } = DisplayMetricsDensity.Xhigh;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
    }

    public enum DisplayMetricsDensity { Xhigh = 320 }

    // Android's log: written to standard error, where the host's screen output does not go.
    public static class Log
    {
        static int Write(string level, string tag, string msg) { Console.Error.WriteLine($"{level}/{tag}: {msg}"); return 0; }
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
    }
}

namespace Android.Content.Res
{
    public sealed class AssetManager : Java.Lang.Object { internal static readonly AssetManager Instance = new AssetManager(); }
}
