/*
 * Holds one language's display name and its code as two settable strings.
 */
using Android.Content;


namespace Melvovan.Droid.Helpers
{
    public class Language
    {     
        public string LanguageName { get; set; }
        public string LanguageCode { get; set; }
    }     
}
