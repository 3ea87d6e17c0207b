/*
 * Serializable bundle of client branding and API details: Arabic and English client and app names,
 * five color strings, an API version string and a flag for custom Hijri date mapping.
 */
using System;

namespace Melvovan.Models.Common
{
    [Serializable]
    public class ClientAPIInfo
    {
        public string ClientNameAR { get; set; }
        public string ClientNameEN { get; set; }
        public string ClientPrimaryColorDark { get; set; }
        public string ClientPrimaryColor { get; set; }
        public string ClientPrimaryTextColor { get; set; }
        public string ClientAccentColor { get; set; }
        public string ClientAccentTextColor { get; set; }
        public string AppNameAR { get; set; }
        public string AppNameEN { get; set; }
        public string ApiVersion { get; set; }
        /// <summary>
        /// A plain flag only; this class holds no mapping logic.
        /// </summary>
        public bool RequiresCustomHijriDatesMapping { get; set; }
    }
}
