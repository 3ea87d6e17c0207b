// Stand-in for Android.Content.Res (Android host): the app's resources and theme, the asset
// manager and color state lists. The device fills the resource tables from the app's values XML.
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    /// <summary>
    /// Looks resource ids up in the tables the device loaded; an id that is not there throws
    /// NotFoundException, as on a device.
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        public Resources()
        {
            NewTheme = new Theme(this);
        }

        /// <summary>
        /// The device's configuration; its locale picks the language of the string values.
        /// </summary>
        public Configuration Configuration { get; private set; } = new Configuration();

        public DisplayMetrics DisplayMetrics { get; private set; } = new DisplayMetrics();

        /// <summary>
        /// Takes on the configuration's locale (and the display metrics, when given).
        /// </summary>
        public virtual void UpdateConfiguration(Configuration config, DisplayMetrics metrics)
        {
            if (config != null)
            {
                Configuration = new Configuration(config);
            }
            if (metrics != null)
            {
                DisplayMetrics = metrics;
            }
        }

        #region "Tables (device side)"
        /// <summary>
        /// String values by resource id.
        /// </summary>
        public IDictionary<int, string> Strings { get; } = new Dictionary<int, string>();

        /// <summary>
        /// Color values (0xAARRGGBB) by resource id.
        /// </summary>
        public IDictionary<int, int> Colors { get; } = new Dictionary<int, int>();

        /// <summary>
        /// Dimension values in pixels by resource id.
        /// </summary>
        public IDictionary<int, float> Dimensions { get; } = new Dictionary<int, float>();

        /// <summary>
        /// Makes the drawable of a resource id; the device sets it.
        /// </summary>
        public Func<int, Drawable> DrawableFactory { get; set; }

        /// <summary>
        /// Resource ids by "type/name", for GetIdentifier.
        /// </summary>
        public IDictionary<string, int> Identifiers { get; } = new Dictionary<string, int>();

        /// <summary>
        /// The theme that contexts without a theme of their own use.
        /// </summary>
        internal Theme NewTheme { get; private set; }
        #endregion

        public virtual string GetString(int id)
        {
            string value;
            if (!Strings.TryGetValue(id, out value))
            {
                throw new NotFoundException(string.Format("String resource ID #0x{0:x}", id));
            }
            return value;
        }

        public virtual float GetDimension(int id)
        {
            float value;
            if (!Dimensions.TryGetValue(id, out value))
            {
                throw new NotFoundException(string.Format("Dimension resource ID #0x{0:x}", id));
            }
            return value;
        }

        public virtual Drawable GetDrawable(int id)
        {
            var drawable = DrawableFactory?.Invoke(id);
            if (drawable == null)
            {
                throw new NotFoundException(string.Format("Drawable resource ID #0x{0:x}", id));
            }
            return drawable;
        }

        /// <summary>
        /// The id of a named resource; 0 when there is none.
        /// </summary>
        public virtual int GetIdentifier(string name, string defType, string defPackage)
        {
            int id;
            return Identifiers.TryGetValue(defType + "/" + name, out id) ? id : 0;
        }

        internal int GetColorValue(int id)
        {
            int value;
            if (!Colors.TryGetValue(id, out value))
            {
                throw new NotFoundException(string.Format("Color resource ID #0x{0:x}", id));
            }
            return value;
        }

        public class NotFoundException : AndroidException
        {
            public NotFoundException(string message)
                : base(message)
            {
            }
        }

        /// <summary>
        /// Theme attribute values: attribute id to the resource id it points at, or a float.
        /// </summary>
        public sealed class Theme : Java.Lang.Object
        {
            internal Theme(Resources resources)
            {
                Resources = resources;
            }

            public Resources Resources { get; private set; }

            /// <summary>
            /// Attribute values that point at a resource (a color, a drawable), by attribute id.
            /// </summary>
            public IDictionary<int, int> References { get; } = new Dictionary<int, int>();

            /// <summary>
            /// Attribute values that are floats (as android:disabledAlpha), by attribute id.
            /// </summary>
            public IDictionary<int, float> Floats { get; } = new Dictionary<int, float>();

            public bool ResolveAttribute(int resid, TypedValue outValue, bool resolveRefs)
            {
                int reference;
                float number;
                if (References.TryGetValue(resid, out reference))
                {
                    outValue.Type = TypedValue.TypeReference;
                    outValue.ResourceId = reference;
                    outValue.Data = reference;
                    return true;
                }
                if (Floats.TryGetValue(resid, out number))
                {
                    outValue.Type = TypedValue.TypeFloat;
                    outValue.ResourceId = 0;
                    outValue.Float = number;
                    return true;
                }
                return false;
            }
        }
    }

    public class Configuration : Java.Lang.Object
    {
        public Configuration()
        {
            Locale = Java.Util.Locale.Default;
        }

        public Configuration(Configuration o)
        {
            Locale = o.Locale;
        }

        public Java.Util.Locale Locale { get; set; }

        public void SetLocale(Java.Util.Locale loc)
        {
            Locale = loc;
        }
    }

    /// <summary>
    /// The app's assets folder.
    /// </summary>
    public sealed class AssetManager : Java.Lang.Object
    {
        public AssetManager(string rootPath)
        {
            RootPath = rootPath;
        }

        /// <summary>
        /// The folder the assets are read from.
        /// </summary>
        public string RootPath { get; private set; }

        public System.IO.Stream Open(string fileName)
        {
            var path = System.IO.Path.Combine(RootPath ?? "", fileName);
            if (!System.IO.File.Exists(path))
            {
                throw new Java.IO.FileNotFoundException(fileName);
            }
            return System.IO.File.OpenRead(path);
        }
    }

    /// <summary>
    /// Colors by view state: the first state set that the view's states satisfy gives the color.
    /// </summary>
    public class ColorStateList : Java.Lang.Object
    {
        private readonly int[][] states;
        private readonly int[] colors;

        public ColorStateList(int[][] states, int[] colors)
        {
            this.states = states;
            this.colors = colors;
        }

        public static ColorStateList ValueOf(Color color)
        {
            return new ColorStateList(new[] { new int[0] }, new[] { color.ToArgb() });
        }

        public int DefaultColor
        {
            get { return GetColorForState(new int[0], colors.Length > 0 ? colors[0] : 0); }
        }

        /// <summary>
        /// A negative attribute in a state set means "not in that state".
        /// </summary>
        public int GetColorForState(int[] stateSet, int defaultColor)
        {
            for (int i = 0; i < states.Length; i++)
            {
                bool matches = true;
                foreach (int state in states[i])
                {
                    bool present = Array.IndexOf(stateSet ?? new int[0], Math.Abs(state)) >= 0;
                    if (state > 0 ? !present : present)
                    {
                        matches = false;
                        break;
                    }
                }
                if (matches)
                {
                    return colors[i];
                }
            }
            return defaultColor;
        }
    }
}
