// Stand-in for Android.Graphics (Android host): colours, bitmaps that keep their size and encoded
// bytes, typefaces that keep their asset name, and a canvas, paint and matrix that keep their
// settings. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Android.Content.Res;

namespace Android.Graphics
{
    #region "Color"
    /// <summary>
    /// An ARGB colour as Xamarin binds it: a struct over the packed int, with its components and
    /// an implicit conversion back to the int that the Android APIs take.
    /// </summary>
    public struct Color
    {
        private int color;

        public Color(int argb)
        {
            this.color = argb;
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            this.color = (a << 24) | (r << 16) | (g << 8) | b;
        }

        public byte A
        {
            get { return (byte)((uint)color >> 24); }
        }

        public byte R
        {
            get { return (byte)(color >> 16); }
        }

        public byte G
        {
            get { return (byte)(color >> 8); }
        }

        public byte B
        {
            get { return (byte)color; }
        }

        public int ToArgb()
        {
            return color;
        }

        public static Color Transparent
        {
            get { return new Color(0); }
        }

        public static Color White
        {
            get { return new Color(unchecked((int)0xFFFFFFFF)); }
        }

        public static Color Black
        {
            get { return new Color(unchecked((int)0xFF000000)); }
        }

        private static readonly Dictionary<string, uint> namedColors = new Dictionary<string, uint>
        {
            { "black", 0xFF000000 }, { "darkgray", 0xFF444444 }, { "gray", 0xFF888888 },
            { "lightgray", 0xFFCCCCCC }, { "white", 0xFFFFFFFF }, { "red", 0xFFFF0000 },
            { "green", 0xFF00FF00 }, { "blue", 0xFF0000FF }, { "yellow", 0xFFFFFF00 },
            { "cyan", 0xFF00FFFF }, { "magenta", 0xFFFF00FF }, { "aqua", 0xFF00FFFF },
            { "fuchsia", 0xFFFF00FF }, { "darkgrey", 0xFF444444 }, { "grey", 0xFF888888 },
            { "lightgrey", 0xFFCCCCCC }, { "lime", 0xFF00FF00 }, { "maroon", 0xFF800000 },
            { "navy", 0xFF000080 }, { "olive", 0xFF808000 }, { "purple", 0xFF800080 },
            { "silver", 0xFFC0C0C0 }, { "teal", 0xFF008080 }
        };

        /// <summary>
        /// Parses "#RRGGBB", "#AARRGGBB" or a colour name as Android does; any other string throws
        /// IllegalArgumentException("Unknown color").
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            if (colorString[0] == '#')
            {
                uint value;
                if ((colorString.Length == 7 || colorString.Length == 9)
                    && uint.TryParse(colorString.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
                {
                    if (colorString.Length == 7)
                    {
                        value |= 0xFF000000;
                    }
                    return new Color(unchecked((int)value));
                }
            }
            else
            {
                uint value;
                if (namedColors.TryGetValue(colorString.ToLowerInvariant(), out value))
                {
                    return new Color(unchecked((int)value));
                }
            }
            throw new Java.Lang.IllegalArgumentException("Unknown color");
        }

        public static implicit operator int(Color color)
        {
            return color.color;
        }

        public override string ToString()
        {
            return "#" + ((uint)color).ToString("X8", CultureInfo.InvariantCulture);
        }
    }
    #endregion

    #region "Bitmaps"
    /// <summary>
    /// A bitmap that knows its size and, when it was decoded, the encoded bytes it came from.
    /// </summary>
    public sealed class Bitmap : Java.Lang.Object
    {
        private readonly byte[] encoded;

        internal Bitmap(int width, int height, byte[] encoded)
        {
            Width = width;
            Height = height;
            this.encoded = encoded;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0)
            {
                throw new Java.Lang.IllegalArgumentException("width and height must be > 0");
            }
            return new Bitmap(width, height, null);
        }

        /// <summary>
        /// Writes the bitmap to the stream. Pixels are not kept, so a decoded bitmap writes the
        /// bytes it was decoded from and a created one writes nothing.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Format and quality are ignored here, so a decoded PNG is written back as PNG even
            // when Jpeg is asked for; Android encodes the pixels in the requested format.
            if (encoded != null)
            {
                stream.Write(encoded, 0, encoded.Length);
            }
            return true;
        }

        public sealed class Config : Java.Lang.Object
        {
            private Config()
            {
            }

            public static Config Argb8888 { get; } = new Config();
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            private CompressFormat()
            {
            }

            public static CompressFormat Jpeg { get; } = new CompressFormat();
        }
    }

    /// <summary>
    /// Decodes PNG, GIF and JPEG data far enough to know the image size; other data gives null as
    /// on a device.
    /// </summary>
    public static class BitmapFactory
    {
        public sealed class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }

            public int InSampleSize { get; set; }

            public int OutWidth { get; set; }

            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
        {
            if (stream == null)
            {
                return null;
            }
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            byte[] data = buffer.ToArray();
            int width, height;
            if (!ReadImageSize(data, out width, out height))
            {
                if (opts != null)
                {
                    opts.OutWidth = -1;
                    opts.OutHeight = -1;
                }
                return null;
            }
            // The sample size is used exactly as given, so InSampleSize 3 on a 300-pixel-wide
            // image reports 100 here, while Android rounds the sample size down to a power of two.
            // The outPadding argument is ignored in this stub.
            int sample = opts != null && opts.InSampleSize > 1 ? opts.InSampleSize : 1;
            if (opts != null)
            {
                opts.OutWidth = width / sample;
                opts.OutHeight = height / sample;
                if (opts.InJustDecodeBounds)
                {
                    return null;
                }
            }
            return new Bitmap(Math.Max(1, width / sample), Math.Max(1, height / sample), data);
        }

        public static Task<Bitmap> DecodeStreamAsync(Stream stream, Rect outPadding, Options opts)
        {
            return Task.Run(() => DecodeStream(stream, outPadding, opts));
        }

        /// <summary>
        /// Only PNG, GIF and JPEG headers are read, so WebP or BMP data, which Android decodes,
        /// gives null here.
        /// </summary>
        private static bool ReadImageSize(byte[] data, out int width, out int height)
        {
            width = height = 0;
            // PNG: signature, then the IHDR chunk with big-endian width and height.
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return width > 0 && height > 0;
            }
            // GIF: "GIF8", then little-endian width and height.
            if (data.Length >= 10 && data[0] == 'G' && data[1] == 'I' && data[2] == 'F' && data[3] == '8')
            {
                width = data[6] | (data[7] << 8);
                height = data[8] | (data[9] << 8);
                return width > 0 && height > 0;
            }
            // JPEG: walk the segments to the first start-of-frame marker.
            if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < data.Length && data[i] == 0xFF)
                {
                    byte marker = data[i + 1];
                    int length = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = (data[i + 5] << 8) | data[i + 6];
                        width = (data[i + 7] << 8) | data[i + 8];
                        return width > 0 && height > 0;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }
    }
    #endregion

    #region "Drawing"
    public class Rect : Java.Lang.Object
    {
        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom)
        {
            Set(left, top, right, bottom);
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Width()
        {
            return Right - Left;
        }

        public int Height()
        {
            return Bottom - Top;
        }
    }

    public class RectF : Java.Lang.Object
    {
    }

    /// <summary>
    /// An affine matrix kept as scale and translation, which is all the app composes.
    /// </summary>
    public class Matrix : Java.Lang.Object
    {
        public float ScaleX { get; private set; } = 1f;

        public float ScaleY { get; private set; } = 1f;

        public float TranslateX { get; private set; }

        public float TranslateY { get; private set; }

        public bool PostTranslate(float dx, float dy)
        {
            TranslateX += dx;
            TranslateY += dy;
            return true;
        }

        public bool PreScale(float sx, float sy)
        {
            ScaleX *= sx;
            ScaleY *= sy;
            return true;
        }
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        FilterBitmap = 2,
        Dither = 4,
        UnderlineText = 8,
        StrikeThruText = 16,
        FakeBoldText = 32,
        LinearText = 64,
        SubpixelText = 128
    }

    public class Paint : Java.Lang.Object
    {
        public Paint()
        {
            Color = Color.Black;
        }

        public Color Color { get; set; }

        public PaintFlags Flags { get; set; }

        public bool FilterBitmap
        {
            get { return Flags.HasFlag(PaintFlags.FilterBitmap); }
            set { Flags = value ? Flags | PaintFlags.FilterBitmap : Flags & ~PaintFlags.FilterBitmap; }
        }

        public Typeface Typeface { get; private set; }

        public Typeface SetTypeface(Typeface typeface)
        {
            Typeface = typeface;
            return typeface;
        }
    }

    /// <summary>
    /// A canvas over a bitmap; drawing calls are accepted and draw nothing.
    /// </summary>
    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; private set; }

        public int Width
        {
            get { return Bitmap != null ? Bitmap.Width : 0; }
        }

        public int Height
        {
            get { return Bitmap != null ? Bitmap.Height : 0; }
        }

        public void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint)
        {
        }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            private readonly string name;

            private Mode(string name)
            {
                this.name = name;
            }

            public static Mode SrcIn { get; } = new Mode("SRC_IN");

            public override string ToString()
            {
                return name;
            }
        }
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3
    }

    /// <summary>
    /// A font; one made from an asset keeps the asset's name.
    /// </summary>
    public class Typeface : Java.Lang.Object
    {
        private Typeface(string assetPath, TypefaceStyle style)
        {
            AssetPath = assetPath;
            Style = style;
        }

        public string AssetPath { get; private set; }

        public TypefaceStyle Style { get; private set; }

        public static Typeface Default { get; } = new Typeface(null, TypefaceStyle.Normal);

        /// <summary>
        /// Only a null path throws in this stub: the AssetManager is ignored and any other path
        /// yields a typeface without checking that the asset exists, unlike Android, which throws
        /// RuntimeException for a missing font asset.
        /// </summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            if (path == null)
            {
                throw new Java.Lang.RuntimeException("Font asset not found null");
            }
            return new Typeface(path, TypefaceStyle.Normal);
        }
    }
    #endregion
}
