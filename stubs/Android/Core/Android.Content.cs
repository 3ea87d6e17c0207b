// Stand-in for Android.Content (Android host): Context and ContextWrapper, Intent with its extras,
// IntentFilter and BroadcastReceiver, shared preferences, the content resolver, and the dialog
// interface types.
using System;
using System.Collections.Generic;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    /// <summary>
    /// Access to the app's resources, preferences, system services and activity launching. The
    /// real work is done by the device's base context (Android.App.ContextImpl); wrappers pass
    /// every call to it.
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string DownloadService = "download";
        public const string FingerprintService = "fingerprint";
        public const string InputMethodService = "input_method";
        public const string KeyguardService = "keyguard";
        public const string NotificationService = "notification";
        public const string ShortcutService = "shortcut";

        protected Context()
        {
        }

        protected Context(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract Resources Resources { get; }

        public abstract Resources.Theme Theme { get; }

        public abstract AssetManager Assets { get; }

        public abstract ContentResolver ContentResolver { get; }

        public abstract PackageManager PackageManager { get; }

        public abstract string PackageName { get; }

        public int GetColor(int id)
        {
            return Resources.GetColorValue(id);
        }

        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            return Resources.GetDrawable(id);
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public abstract Java.Lang.Object GetSystemService(string name);

        public abstract ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode);

        public abstract void StartActivity(Intent intent);

        public abstract void SendBroadcast(Intent intent);

        public abstract Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter);

        public abstract void UnregisterReceiver(BroadcastReceiver receiver);

        public abstract Permission CheckSelfPermission(string permission);
    }

    /// <summary>
    /// A context that passes every call to its base context.
    /// </summary>
    public class ContextWrapper : Context
    {
        private Context baseContext;

        public ContextWrapper(Context baseContext)
        {
            this.baseContext = baseContext;
        }

        protected ContextWrapper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The device's context until the host attaches another one.
        /// </summary>
        public Context BaseContext
        {
            // In this stub a wrapper with no base context falls back to the device context, unlike
            // Android, where getBaseContext returns null until a base context is attached.
            get { return baseContext ?? Android.App.ContextImpl.Device; }
        }

        protected virtual void AttachBaseContext(Context @base)
        {
            if (baseContext != null)
            {
                throw new Java.Lang.IllegalStateException("Base context already set");
            }
            baseContext = @base;
        }

        /// <summary>
        /// Lets the device attach its context to an activity, service or application it creates.
        /// </summary>
        internal void Attach(Context @base)
        {
            AttachBaseContext(@base);
        }

        public override Resources Resources
        {
            get { return BaseContext.Resources; }
        }

        public override Resources.Theme Theme
        {
            get { return BaseContext.Theme; }
        }

        public override AssetManager Assets
        {
            get { return BaseContext.Assets; }
        }

        public override ContentResolver ContentResolver
        {
            get { return BaseContext.ContentResolver; }
        }

        public override PackageManager PackageManager
        {
            get { return BaseContext.PackageManager; }
        }

        public override string PackageName
        {
            get { return BaseContext.PackageName; }
        }

        public override Java.Lang.Object GetSystemService(string name)
        {
            return BaseContext.GetSystemService(name);
        }

        public override ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return BaseContext.GetSharedPreferences(name, mode);
        }

        public override void StartActivity(Intent intent)
        {
            BaseContext.StartActivity(intent);
        }

        public override void SendBroadcast(Intent intent)
        {
            BaseContext.SendBroadcast(intent);
        }

        public override Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            return BaseContext.RegisterReceiver(receiver, filter);
        }

        public override void UnregisterReceiver(BroadcastReceiver receiver)
        {
            BaseContext.UnregisterReceiver(receiver);
        }

        public override Permission CheckSelfPermission(string permission)
        {
            return BaseContext.CheckSelfPermission(permission);
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        ReorderToFront = 0x00020000,
        ClearTask = 0x00008000
    }

    public enum FileCreationMode
    {
        Private = 0,
        Append = 32768
    }

    /// <summary>
    /// A request to start an activity or service, or a broadcast: component class, action, data,
    /// type, categories, flags and extras.
    /// </summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        private Bundle extras;
        private readonly List<string> categories = new List<string>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context packageContext, Type type)
        {
            // This stub ignores packageContext and records only the class, unlike Android, which
            // builds a component name from the context's package and the class.
            ComponentType = type;
        }

        public Intent(Intent other)
        {
            Action = other.Action;
            Data = other.Data;
            Type = other.Type;
            ComponentType = other.ComponentType;
            Flags = other.Flags;
            Package = other.Package;
            categories.AddRange(other.categories);
            if (other.extras != null)
            {
                extras = new Bundle(other.extras);
            }
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// The class of the activity or service to start; null for an implicit intent.
        /// </summary>
        public Type ComponentType { get; set; }

        public ActivityFlags Flags { get; set; }

        /// <summary>
        /// A copy of the extras, or null when there are none.
        /// </summary>
        public Bundle Extras
        {
            get { return extras == null ? null : new Bundle(extras); }
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.GetExtras().PutString(ExtraTitle, title);
            // This stub keeps the target in the Target property, unlike Android, which puts it in
            // the chooser's extras under EXTRA_INTENT; it also stores the title even when it is
            // null, which Android does not.
            chooser.Target = target;
            return chooser;
        }

        /// <summary>
        /// The intent a chooser offers to the user's pick.
        /// </summary>
        public Intent Target { get; private set; }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            Type = null;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            Data = null;
            return this;
        }

        public Intent AddCategory(string category)
        {
            if (!categories.Contains(category))
            {
                categories.Add(category);
            }
            return this;
        }

        internal bool HasCategories
        {
            get { return categories.Count > 0; }
        }

        /// <summary>
        /// Limits the intent to one package; the device only has the app's.
        /// </summary>
        public string Package { get; private set; }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        private Bundle GetExtras()
        {
            if (extras == null)
            {
                extras = new Bundle();
            }
            return extras;
        }

        #region "Extras"
        public Intent PutExtras(Bundle extras)
        {
            GetExtras().PutAll(extras);
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            GetExtras().PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, string[] value)
        {
            GetExtras().PutStringArray(name, value);
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            GetExtras().PutInt(name, value);
            return this;
        }

        public Intent PutExtra(string name, long value)
        {
            GetExtras().PutLong(name, value);
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            GetExtras().PutBoolean(name, value);
            return this;
        }

        public Intent PutExtra(string name, Java.IO.ISerializable value)
        {
            GetExtras().PutSerializable(name, value);
            return this;
        }

        public string GetStringExtra(string name)
        {
            return extras?.GetString(name);
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return extras == null ? defaultValue : extras.GetInt(name, defaultValue);
        }

        public long GetLongExtra(string name, long defaultValue)
        {
            return extras == null ? defaultValue : extras.GetLong(name, defaultValue);
        }

        public bool GetBooleanExtra(string name, bool defaultValue)
        {
            return extras == null ? defaultValue : extras.GetBoolean(name, defaultValue);
        }

        #endregion

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("act=" + Action);
            if (categories.Count > 0) parts.Add("cat=[" + string.Join(",", categories) + "]");
            if (Data != null) parts.Add("dat=" + Data);
            if (Type != null) parts.Add("typ=" + Type);
            if (Flags != 0) parts.Add("flg=0x" + ((int)Flags).ToString("x"));
            if (ComponentType != null) parts.Add("cmp=" + ComponentType.Name);
            if (extras != null) parts.Add("(has extras)");
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    /// <summary>
    /// The actions a receiver accepts.
    /// </summary>
    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> actions = new List<string>();

        public IntentFilter(string action)
        {
            AddAction(action);
        }

        public void AddAction(string action)
        {
            if (!actions.Contains(action))
            {
                actions.Add(action);
            }
        }

        /// <summary>
        /// True when the intent's action is one of the filter's and it names no category, since
        /// the filter accepts none.
        /// </summary>
        internal bool Matches(Intent intent)
        {
            // This stub ignores the intent's data and type, unlike Android, where a filter that
            // declares no data or type rejects an intent that carries either.
            return intent.Action != null && actions.Contains(intent.Action) && !intent.HasCategories;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver()
        {
        }

        protected BroadcastReceiver(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract void OnReceive(Context context, Intent intent);
    }

    #region "Shared preferences"
    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        IDictionary<string, object> All { get; }

        ISharedPreferencesEditor Edit();

        string GetString(string key, string defValue);

        int GetInt(string key, int defValue);

        long GetLong(string key, long defValue);

        float GetFloat(string key, float defValue);

        bool GetBoolean(string key, bool defValue);
    }

    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor PutInt(string key, int value);

        ISharedPreferencesEditor PutLong(string key, long value);

        ISharedPreferencesEditor PutFloat(string key, float value);

        ISharedPreferencesEditor PutBoolean(string key, bool value);

        void Apply();
    }
    #endregion

    #region "Content resolver"
    /// <summary>
    /// Opens content URIs. The device answers file:// URIs from the file system and lets the host
    /// add content:// ones with a name, MIME type and bytes.
    /// </summary>
    public class ContentResolver : Java.Lang.Object
    {
        private readonly Dictionary<string, ContentEntry> entries = new Dictionary<string, ContentEntry>();

        private class ContentEntry
        {
            public string DisplayName;
            public string MimeType;
            public byte[] Content;
        }

        /// <summary>
        /// Device side: makes a document available under a content URI, as a picker would.
        /// </summary>
        public void AddContent(Android.Net.Uri uri, string displayName, string mimeType, byte[] content)
        {
            entries[uri.ToString()] = new ContentEntry { DisplayName = displayName, MimeType = mimeType, Content = content };
        }

        public string GetType(Android.Net.Uri uri)
        {
            ContentEntry entry;
            return entries.TryGetValue(uri.ToString(), out entry) ? entry.MimeType : null;
        }

        public System.IO.Stream OpenInputStream(Android.Net.Uri uri)
        {
            ContentEntry entry;
            if (entries.TryGetValue(uri.ToString(), out entry))
            {
                return new System.IO.MemoryStream(entry.Content, false);
            }
            if (uri.Scheme == "file")
            {
                // A missing file throws System.IO.FileNotFoundException (or another System.IO
                // exception) here, not the Java.IO.FileNotFoundException that Android throws.
                return System.IO.File.OpenRead(uri.Path);
            }
            throw new Java.IO.FileNotFoundException("No content provider: " + uri);
        }

        /// <summary>
        /// A one-row cursor with the display name and size of a known document, else null.
        /// </summary>
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            ContentEntry entry;
            if (!entries.TryGetValue(uri.ToString(), out entry))
            {
                return null;
            }
            // This stub ignores projection, selection, selectionArgs and sortOrder and always
            // returns both the display name and size columns, whereas on Android the provider
            // receives the projection.
            var cursor = new Android.Database.MatrixCursor(new[] { Android.Provider.OpenableColumns.DisplayName, Android.Provider.OpenableColumns.Size });
            cursor.AddRow(new object[] { entry.DisplayName, (long)entry.Content.Length });
            return cursor;
        }
    }
    #endregion

    #region "Dialog interface"
    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
        void Cancel();

        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener : Android.Runtime.IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; private set; }
    }
    #endregion
}
