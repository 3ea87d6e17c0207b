// Stand-in for the device's resource tables (device runtime): maps the app's Resource constants
// to their names and back by reflection over the app's Resource class, and loads the values XML
// (Resources/values/strings.xml, colors.xml, dimens.xml, and values-<language>/ for other
// languages) found beside the app assembly. Drawables and mipmaps are blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.StandIn
{
    public sealed class AppResources : Resources
    {
        private readonly Dictionary<string, Dictionary<string, int>> idsByType = new Dictionary<string, Dictionary<string, int>>();
        private readonly Dictionary<int, string> namesById = new Dictionary<int, string>();
        private readonly Dictionary<string, Dictionary<int, string>> localizedStrings = new Dictionary<string, Dictionary<int, string>>();
        private readonly Dictionary<string, string> stringsByName = new Dictionary<string, string>();
        private int nextNewId = 0x7F7F0000;

        /// <summary>
        /// Reads the Resource class of the app (its nested classes hold the constants) and the
        /// values XML in resourceFolder.
        /// </summary>
        public AppResources(Type resourceClass, string resourceFolder)
        {
            ResourceFolder = resourceFolder;
            foreach (Type nested in resourceClass.GetNestedTypes())
            {
                string type = TypeName(nested.Name);
                var ids = new Dictionary<string, int>();
                idsByType[type] = ids;
                foreach (FieldInfo field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    if (field.FieldType == typeof(int) && field.IsLiteral)
                    {
                        int id = (int)field.GetRawConstantValue();
                        ids[field.Name] = id;
                        Identifiers[type + "/" + field.Name] = id;
                        namesById[id] = type + "/" + field.Name;
                    }
                }
            }
            LoadValues(Path.Combine(resourceFolder, "values"), Strings, true);
            // The framework's own colour that the app reads (android:color/transparent).
            Colors[Android.Resource.Color.Transparent] = 0;
            if (Directory.Exists(resourceFolder))
            {
                foreach (string folder in Directory.GetDirectories(resourceFolder, "values-*"))
                {
                    var strings = new Dictionary<int, string>();
                    LoadValues(folder, strings, false);
                    localizedStrings[Path.GetFileName(folder).Substring("values-".Length)] = strings;
                }
            }
            DrawableFactory = id =>
            {
                string name = GetName(id);
                return name != null && (name.StartsWith("drawable/") || name.StartsWith("mipmap/")) ? new ResourceDrawable(name) { ResourceId = id } : null;
            };
        }

        /// <summary>
        /// The Resources folder of the app (layout, menu, values).
        /// </summary>
        public string ResourceFolder { get; private set; }

        /// <summary>
        /// The resource type of a nested class of Resource, as Android names it in "@type/name".
        /// </summary>
        private static string TypeName(string className)
        {
            switch (className)
            {
                case "Attribute":
                    return "attr";
                case "Dimension":
                    return "dimen";
                default:
                    return className.ToLowerInvariant();
            }
        }

        /// <summary>
        /// The id of "type/name"; 0 when the app has no such constant.
        /// </summary>
        public int GetId(string type, string name)
        {
            Dictionary<string, int> ids;
            int id;
            return idsByType.TryGetValue(type, out ids) && ids.TryGetValue(name, out id) ? id : 0;
        }

        /// <summary>
        /// "type/name" of an id, or null.
        /// </summary>
        public string GetName(int id)
        {
            string name;
            if (namesById.TryGetValue(id, out name))
            {
                return name;
            }
            return id == Android.Resource.Id.Content ? "android:id/content" : (id == Android.Resource.Id.Home ? "android:id/home" : null);
        }

        /// <summary>
        /// The name of an id without its type ("button_ok"), or null.
        /// </summary>
        public string GetEntryName(int id)
        {
            string name = GetName(id);
            return name?.Substring(name.IndexOf('/') + 1);
        }

        /// <summary>
        /// Resolves "@type/name" (or "@+id/name", "@android:id/name") to an id; throws when the app
        /// has no such resource.
        /// </summary>
        public int Resolve(string reference)
        {
            string value = reference.TrimStart('@', '+');
            int slash = value.IndexOf('/');
            if (slash < 0)
            {
                throw new NotFoundException("Not a resource reference: " + reference);
            }
            string type = value.Substring(0, slash);
            string name = value.Substring(slash + 1);
            if (type == "android:id")
            {
                switch (name)
                {
                    case "content":
                        return Android.Resource.Id.Content;
                    case "home":
                        return Android.Resource.Id.Home;
                }
            }
            int id = GetId(type, name);
            if (id == 0 && type == "id" && reference.StartsWith("@+"))
            {
                // As aapt does, "@+id/name" makes an id when the app has none of that name.
                lock (idsByType)
                {
                    id = GetId(type, name);
                    if (id == 0)
                    {
                        do
                        {
                            id = nextNewId++;
                        }
                        while (namesById.ContainsKey(id));
                        idsByType[type][name] = id;
                        namesById[id] = type + "/" + name;
                    }
                }
            }
            if (id == 0)
            {
                throw new NotFoundException("The app's Resource class has no " + type + " named " + name + " (" + reference + ")");
            }
            return id;
        }

        /// <summary>
        /// A literal, or the string an "@string/name" reference names.
        /// </summary>
        public string ResolveText(string value)
        {
            if (value != null && value.StartsWith("@string/"))
            {
                // A string of the values XML that no code uses has no constant, but has its value.
                string text;
                if (GetId("string", value.Substring("@string/".Length)) == 0 && stringsByName.TryGetValue(value.Substring("@string/".Length), out text))
                {
                    return text;
                }
                return GetString(Resolve(value));
            }
            return value;
        }

        /// <summary>
        /// Strings of the configuration's language first (values-&lt;language&gt;), then the defaults.
        /// </summary>
        public override string GetString(int id)
        {
            Dictionary<int, string> strings;
            string value;
            string language = Configuration.Locale?.Language;
            if (language != null && localizedStrings.TryGetValue(language, out strings) && strings.TryGetValue(id, out value))
            {
                return value;
            }
            return base.GetString(id);
        }

        #region "Values XML"
        private void LoadValues(string folder, IDictionary<int, string> strings, bool loadOthers)
        {
            if (!Directory.Exists(folder))
            {
                return;
            }
            var colorRefs = new Dictionary<int, string>();
            foreach (string file in Directory.GetFiles(folder, "*.xml"))
            {
                XDocument document = XDocument.Load(file);
                foreach (XElement element in document.Root.Elements())
                {
                    string name = (string)element.Attribute("name");
                    if (name == null)
                    {
                        continue;
                    }
                    int id;
                    switch (element.Name.LocalName)
                    {
                        case "string":
                            id = GetId("string", name);
                            if (id != 0)
                            {
                                strings[id] = UnescapeString(element.Value);
                            }
                            else if (loadOthers)
                            {
                                stringsByName[name] = UnescapeString(element.Value);
                            }
                            break;
                        case "color":
                            id = GetId("color", name);
                            if (id != 0 && loadOthers)
                            {
                                colorRefs[id] = element.Value.Trim();
                            }
                            break;
                        case "dimen":
                            id = GetId("dimen", name);
                            if (id != 0 && loadOthers)
                            {
                                Dimensions[id] = ParseDimension(element.Value.Trim());
                            }
                            break;
                    }
                }
            }
            foreach (var pair in colorRefs)
            {
                Colors[pair.Key] = ParseColor(pair.Value, colorRefs, 0);
            }
        }

        /// <summary>
        /// Android's string value rules: surrounding quotes dropped, \n, \t, \', \" and \\ escapes.
        /// </summary>
        private static string UnescapeString(string value)
        {
            value = value.Trim();
            if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
            {
                value = value.Substring(1, value.Length - 2);
            }
            var builder = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c == '\\' && i + 1 < value.Length)
                {
                    char next = value[++i];
                    builder.Append(next == 'n' ? '\n' : next == 't' ? '\t' : next);
                }
                else
                {
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }

        private int ParseColor(string value, Dictionary<int, string> colorRefs, int depth)
        {
            if (value.StartsWith("@color/") && depth < 10)
            {
                string reference;
                int id = Resolve(value);
                if (colorRefs.TryGetValue(id, out reference))
                {
                    return ParseColor(reference, colorRefs, depth + 1);
                }
                throw new NotFoundException("Color " + value + " has no value");
            }
            string hex = value.TrimStart('#');
            if (hex.Length == 3 || hex.Length == 4)
            {
                var expanded = new StringBuilder();
                foreach (char c in hex)
                {
                    expanded.Append(c).Append(c);
                }
                hex = expanded.ToString();
            }
            uint argb = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (hex.Length == 6)
            {
                argb |= 0xFF000000;
            }
            return unchecked((int)argb);
        }

        /// <summary>
        /// A dimension in pixels; the device's density is 1, so dp, sp and px are alike.
        /// </summary>
        private static float ParseDimension(string value)
        {
            int end = 0;
            while (end < value.Length && (char.IsDigit(value[end]) || value[end] == '.' || value[end] == '-'))
            {
                end++;
            }
            return float.Parse(value.Substring(0, end), CultureInfo.InvariantCulture);
        }
        #endregion

        /// <summary>
        /// The blank placeholder for a drawable or mipmap resource; it knows its name.
        /// </summary>
        public sealed class ResourceDrawable : ColorDrawable
        {
            public ResourceDrawable(string name)
                : base(new Color(0))
            {
                Name = name;
            }

            public string Name { get; private set; }

            /// <summary>
            /// The size of an icon (24 x 24), so touches on compound drawables can hit them.
            /// </summary>
            public override int IntrinsicWidth
            {
                get { return 24; }
            }

            public override int IntrinsicHeight
            {
                get { return 24; }
            }

            public override string ToString()
            {
                return "@" + Name;
            }
        }
    }
}
