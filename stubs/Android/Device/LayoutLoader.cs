// Stand-in for the device's layout and menu inflation (device runtime): reads the app's
// Resources/layout/<name>.xml and Resources/menu/<name>.xml and builds the views (by reflection,
// element name to view type) and menu items they describe. A missing layout or an unknown
// element throws InflateException, as on a device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.StandIn
{
    public sealed class LayoutLoader
    {
        private const string AndroidNamespace = "http://schemas.android.com/apk/res/android";

        /// <summary>
        /// Java packages of the views the layouts name, and the stand-in namespaces that hold them.
        /// </summary>
        private static readonly Dictionary<string, string> packages = new Dictionary<string, string>
        {
            { "android.widget", "Android.Widget" },
            { "android.view", "Android.Views" },
            { "android.webkit", "Android.Webkit" },
            { "android.support.v7.widget", "Android.Support.V7.Widget" },
            { "android.support.v4.view", "Android.Support.V4.View" },
            { "android.support.v4.widget", "Android.Support.V4.Widget" },
            { "android.support.design.widget", "Android.Support.Design.Widget" },
            { "com.github.mikephil.charting.charts", "MikePhil.Charting.Charts" },
            { "com.github.mikephil.charting.components", "MikePhil.Charting.Components" }
        };

        private static readonly string[] shortNamespaces = { "Android.Widget", "Android.Views", "Android.Webkit" };

        private readonly AppResources resources;
        private readonly Assembly appAssembly;
        private readonly Dictionary<string, XDocument> documents = new Dictionary<string, XDocument>();

        public LayoutLoader(AppResources resources, Assembly appAssembly)
        {
            this.resources = resources;
            this.appAssembly = appAssembly;
        }

        public void Install()
        {
            LayoutInflater.CreateViewHook = Inflate;
            MenuInflater.InflateHook = InflateMenu;
        }

        #region "Layouts"
        public View Inflate(Context context, int layoutId, ViewGroup root)
        {
            XElement top = Load("layout", layoutId).Root;
            return CreateView(context, top, root);
        }

        private XDocument Load(string type, int id)
        {
            string name = resources.GetName(id);
            if (name == null || !name.StartsWith(type + "/"))
            {
                throw new InflateException(string.Format("Resource ID #0x{0:x} is not a {1} resource", id, type));
            }
            // Unlike a device, which reads compiled binary XML from the package, this stub reads
            // the source XML from the resource folder and caches each parsed file by its path.
            string path = Path.Combine(resources.ResourceFolder, type, name.Substring(type.Length + 1) + ".xml");
            lock (documents)
            {
                XDocument document;
                if (!documents.TryGetValue(path, out document))
                {
                    if (!File.Exists(path))
                    {
                        throw new InflateException("Binary XML file: the " + type + " resource " + name + " is missing (Resources/" + type + "/" + Path.GetFileName(path) + ")");
                    }
                    document = XDocument.Load(path);
                    documents[path] = document;
                }
                return document;
            }
        }

        private View CreateView(Context context, XElement element, ViewGroup parent)
        {
            if (element.Name.LocalName == "include")
            {
                // Only android:id is copied from the include tag. On Android an include can also
                // override the included root's visibility and its layout_ attributes.
                View included = Inflate(context, resources.Resolve(Attribute(element, "layout", false)), parent);
                string includeId = Attribute(element, "id");
                if (includeId != null)
                {
                    included.Id = resources.Resolve(includeId);
                }
                return included;
            }
            Type type = FindViewType(element.Name.LocalName);
            var attributes = new XmlAttributeSet(element);
            View view = Construct(type, context, attributes);
            Apply(view, element);
            var group = view as ViewGroup;
            foreach (XElement child in element.Elements())
            {
                if (group == null)
                {
                    throw new InflateException("Binary XML file: " + element.Name.LocalName + " is not a ViewGroup and cannot hold " + child.Name.LocalName);
                }
                // Children are added without layout params built from their layout_ attributes.
                // Android instead asks the parent for generateLayoutParams with the child's
                // attribute set.
                group.AddView(CreateView(context, child, group));
            }
            return view;
        }

        private Type FindViewType(string name)
        {
            var candidates = new List<string>();
            int dot = name.LastIndexOf('.');
            if (dot < 0)
            {
                foreach (string ns in shortNamespaces)
                {
                    candidates.Add(ns + "." + name);
                }
            }
            else
            {
                string mapped;
                if (packages.TryGetValue(name.Substring(0, dot), out mapped))
                {
                    candidates.Add(mapped + name.Substring(dot));
                }
                candidates.Add(name);
            }
            foreach (string candidate in candidates)
            {
                Type type = typeof(View).Assembly.GetType(candidate) ?? appAssembly.GetType(candidate);
                if (type != null && typeof(View).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    return type;
                }
            }
            throw new InflateException("Binary XML file: Error inflating class " + name + " (no such view type)");
        }

        private static View Construct(Type type, Context context, IAttributeSet attributes)
        {
            ConstructorInfo withAttributes = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            try
            {
                if (withAttributes != null)
                {
                    return (View)withAttributes.Invoke(new object[] { context, attributes });
                }
                // Android's LayoutInflater only uses the (Context, AttributeSet) constructor and
                // fails without it. This stub falls back to a (Context) constructor.
                ConstructorInfo plain = type.GetConstructor(new[] { typeof(Context) });
                if (plain != null)
                {
                    return (View)plain.Invoke(new object[] { context });
                }
            }
            catch (TargetInvocationException ex)
            {
                throw new InflateException("Binary XML file: Error inflating class " + type.FullName + ": " + ex.InnerException.Message, ex.InnerException);
            }
            throw new InflateException("Binary XML file: Error inflating class " + type.FullName + " (no (Context) or (Context, IAttributeSet) constructor)");
        }

        private void Apply(View view, XElement element)
        {
            string value = Attribute(element, "id");
            if (value != null)
            {
                view.Id = resources.Resolve(value);
            }
            value = Attribute(element, "visibility");
            if (value != null)
            {
                view.Visibility = value == "gone" ? ViewStates.Gone : value == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            }
            value = Attribute(element, "orientation");
            if (value != null)
            {
                SetProperty(view, "Orientation", value == "horizontal" ? Orientation.Horizontal : Orientation.Vertical);
            }
            value = Attribute(element, "text");
            if (value != null)
            {
                SetProperty(view, "Text", resources.ResolveText(value));
            }
            value = Attribute(element, "hint");
            if (value != null)
            {
                SetProperty(view, "Hint", resources.ResolveText(value));
            }
            value = Attribute(element, "checked");
            if (value != null && view is CompoundButton)
            {
                ((CompoundButton)view).Checked = value == "true";
            }
            // The end icon of a text box is a tap target (AdvancedEditText's search or browse).
            value = Attribute(element, "drawableEnd");
            if (value != null && view is TextView)
            {
                var textView = (TextView)view;
                var drawables = textView.GetCompoundDrawablesRelative();
                textView.SetCompoundDrawablesRelativeWithIntrinsicBounds(drawables[0], drawables[1], view.Context.GetDrawable(resources.Resolve(value)), drawables[3]);
            }
            var navigation = view as NavigationView;
            if (navigation != null)
            {
                value = Attribute(element, "headerLayout", false);
                if (value != null)
                {
                    navigation.InflateHeaderView(resources.Resolve(value));
                }
                value = Attribute(element, "menu", false);
                if (value != null)
                {
                    InflateMenu(view.Context, resources.Resolve(value), navigation.Menu);
                }
            }
        }

        private static void SetProperty(View view, string name, object value)
        {
            PropertyInfo property = view.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.CanWrite)
            {
                property.SetValue(view, value);
            }
        }

        /// <summary>
        /// An attribute in the android namespace (or, with android false, any namespace such as
        /// app:), by local name.
        /// </summary>
        private static string Attribute(XElement element, string localName, bool android = true)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                if (attribute.Name.LocalName == localName && (!android || attribute.Name.NamespaceName == AndroidNamespace))
                {
                    return attribute.Value;
                }
            }
            return null;
        }
        #endregion

        #region "Menus"
        public void InflateMenu(Context context, int menuId, IMenu menu)
        {
            AddItems(Load("menu", menuId).Root, menu, 0);
        }

        private void AddItems(XElement parent, IMenu menu, int groupId)
        {
            foreach (XElement element in parent.Elements())
            {
                // Only id, title, visible, enabled, checked and nested menus are read, and every
                // item gets order 0. Android's MenuInflater also applies icon, orderInCategory,
                // checkable, showAsAction and group attributes such as checkableBehavior.
                string id = Attribute(element, "id");
                int itemId = id != null ? resources.Resolve(id) : 0;
                if (element.Name.LocalName == "group")
                {
                    AddItems(element, menu, itemId);
                    continue;
                }
                if (element.Name.LocalName != "item")
                {
                    continue;
                }
                string title = resources.ResolveText(Attribute(element, "title"));
                XElement subMenuElement = element.Element("menu");
                IMenuItem item;
                if (subMenuElement != null)
                {
                    ISubMenu subMenu = menu.AddSubMenu(groupId, itemId, 0, title);
                    AddItems(subMenuElement, subMenu, 0);
                    item = subMenu.Item;
                }
                else
                {
                    item = menu.Add(groupId, itemId, 0, title);
                }
                if (Attribute(element, "visible") == "false")
                {
                    item.SetVisible(false);
                }
                if (Attribute(element, "enabled") == "false")
                {
                    item.SetEnabled(false);
                }
                if (Attribute(element, "checked") == "true")
                {
                    item.SetChecked(true);
                }
            }
        }
        #endregion

        /// <summary>
        /// The attributes of a layout element, as the view's constructor sees them.
        /// </summary>
        private sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
        {
            private readonly List<XAttribute> attributes = new List<XAttribute>();

            public XmlAttributeSet(XElement element)
            {
                foreach (XAttribute attribute in element.Attributes())
                {
                    if (!attribute.IsNamespaceDeclaration)
                    {
                        attributes.Add(attribute);
                    }
                }
            }

            public int AttributeCount
            {
                get { return attributes.Count; }
            }

            public string GetAttributeName(int index)
            {
                return attributes[index].Name.LocalName;
            }

            public string GetAttributeValue(int index)
            {
                return attributes[index].Value;
            }

            public string GetAttributeValue(string namespaceUri, string name)
            {
                foreach (XAttribute attribute in attributes)
                {
                    if (attribute.Name.LocalName == name && (namespaceUri == null || attribute.Name.NamespaceName == namespaceUri))
                    {
                        return attribute.Value;
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// A layout or menu resource that cannot be inflated.
    /// </summary>
    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// This stub drops the inner exception. Android's InflateException keeps it as the cause.
        /// </summary>
        public InflateException(string message, Exception innerException)
            : base(message)
        {
        }
    }
}
