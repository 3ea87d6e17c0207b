// Stand-in for Java.Util (Android host): the locale, whose default the device sets from its
// language (the app reads Locale.Default.Language to choose Arabic or English).
using System.Globalization;

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object, Java.IO.ISerializable
    {
        private static Locale defaultLocale = new Locale("en", "US");

        public Locale(string language)
            : this(language, "")
        {
        }

        public Locale(string language, string country)
        {
            Language = (language ?? "").ToLowerInvariant();
            Country = (country ?? "").ToUpperInvariant();
        }

        /// <summary>
        /// The device's locale; settable, as Locale.setDefault is.
        /// </summary>
        public static Locale Default
        {
            get { return defaultLocale; }
            set { defaultLocale = value ?? throw new System.ArgumentNullException("value"); }
        }

        public string Language { get; private set; }

        public string Country { get; private set; }

        /// <summary>
        /// The language's name in English, as .NET's cultures know it.
        /// </summary>
        public string DisplayLanguage
        {
            get
            {
                try
                {
                    return CultureInfo.GetCultureInfo(Language).EnglishName;
                }
                catch (CultureNotFoundException)
                {
                    return Language;
                }
            }
        }

        public static Locale[] GetAvailableLocales()
        {
            return new[] { new Locale("en", "US"), new Locale("ar", "SA"), new Locale("ar", "JO") };
        }

        public override string ToString()
        {
            return Country.Length > 0 ? Language + "_" + Country : Language;
        }

        public override bool Equals(object obj)
        {
            var other = obj as Locale;
            return other != null && other.Language == Language && other.Country == Country;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
