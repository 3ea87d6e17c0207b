// Stand-in for Calligraphy (custom fonts, Android host): the default configuration is kept so
// the host can read the default font path; fonts are not applied.
namespace Calligraphy
{
    public class CalligraphyConfig : Java.Lang.Object
    {
        private static CalligraphyConfig defaultConfig;

        private CalligraphyConfig(Builder builder)
        {
            FontPath = builder.FontPath;
            AttrId = builder.AttrId;
        }

        public string FontPath { get; private set; }

        public int AttrId { get; private set; }

        public static void InitDefault(CalligraphyConfig config)
        {
            defaultConfig = config;
        }

        /// <summary>
        /// The configuration given to InitDefault, or an empty one.
        /// </summary>
        public static CalligraphyConfig Get()
        {
            if (defaultConfig == null)
            {
                defaultConfig = new Builder().Build();
            }
            return defaultConfig;
        }

        public class Builder : Java.Lang.Object
        {
            internal string FontPath { get; private set; }

            internal int AttrId { get; private set; }

            public Builder SetDefaultFontPath(string defaultFontAssetPath)
            {
                FontPath = defaultFontAssetPath;
                return this;
            }

            public Builder SetFontAttrId(int fontAssetAttrId)
            {
                AttrId = fontAssetAttrId;
                return this;
            }

            public CalligraphyConfig Build()
            {
                return new CalligraphyConfig(this);
            }
        }
    }
}
