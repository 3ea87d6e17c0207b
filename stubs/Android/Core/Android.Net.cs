// Stand-in for Android.Net (Android host): the URI type of intents, downloads and documents.
using System;

namespace Android.Net
{
    /// <summary>
    /// An immutable URI reference, kept as the text it was parsed from.
    /// </summary>
    public sealed class Uri : Java.Lang.Object
    {
        private readonly string uriString;

        private Uri(string uriString)
        {
            this.uriString = uriString;
        }

        public static Uri Parse(string uriString)
        {
            if (uriString == null)
            {
                throw new ArgumentNullException("uriString");
            }
            return new Uri(uriString);
        }

        /// <summary>
        /// The part before the first colon ("tel", "https", "content"); null for a relative URI.
        /// </summary>
        public string Scheme
        {
            get
            {
                int colon = uriString.IndexOf(':');
                int separator = uriString.IndexOfAny(new[] { '/', '?', '#' });
                return colon > 0 && (separator < 0 || colon < separator) ? uriString.Substring(0, colon) : null;
            }
        }

        /// <summary>
        /// The path of a hierarchical URI, without authority, query and fragment.
        /// </summary>
        public string Path
        {
            get
            {
                string rest = Scheme == null ? uriString : uriString.Substring(Scheme.Length + 1);
                int end = rest.IndexOfAny(new[] { '?', '#' });
                if (end >= 0)
                {
                    rest = rest.Substring(0, end);
                }
                if (rest.StartsWith("//"))
                {
                    int slash = rest.IndexOf('/', 2);
                    return slash < 0 ? "" : rest.Substring(slash);
                }
                return Scheme == null || rest.StartsWith("/") ? rest : null;
            }
        }

        public string LastPathSegment
        {
            get
            {
                var path = Path;
                if (string.IsNullOrEmpty(path))
                {
                    return null;
                }
                var segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                return segments.Length == 0 ? null : System.Uri.UnescapeDataString(segments[segments.Length - 1]);
            }
        }

        public override string ToString()
        {
            return uriString;
        }

        public override bool Equals(object obj)
        {
            return obj is Uri && ((Uri)obj).uriString == uriString;
        }

        public override int GetHashCode()
        {
            return uriString.GetHashCode();
        }
    }
}
