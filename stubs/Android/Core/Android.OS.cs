// Stand-in for Android.OS (Android host): the Bundle of keyed values, the build version, and the
// main Looper with its Handler that the UI thread runs.
using System;
using System.Collections.Generic;

namespace Android.OS
{
    /// <summary>
    /// Keyed values carried by intents, fragment arguments and saved state.
    /// </summary>
    public sealed class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle bundle)
        {
            PutAll(bundle);
        }

        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }

        public void Remove(string key)
        {
            values.Remove(key);
        }

        internal void PutAll(Bundle bundle)
        {
            if (bundle != null)
            {
                foreach (var pair in bundle.values)
                {
                    values[pair.Key] = pair.Value;
                }
            }
        }

        #region "Put"
        public void PutString(string key, string value)
        {
            values[key] = value;
        }

        public void PutStringArray(string key, string[] value)
        {
            values[key] = value;
        }

        public void PutInt(string key, int value)
        {
            values[key] = value;
        }

        public void PutLong(string key, long value)
        {
            values[key] = value;
        }

        public void PutFloat(string key, float value)
        {
            values[key] = value;
        }

        public void PutBoolean(string key, bool value)
        {
            values[key] = value;
        }

        public void PutSerializable(string key, Java.IO.ISerializable value)
        {
            values[key] = value;
        }
        #endregion

        #region "Get"
        public string GetString(string key)
        {
            return GetValue<string>(key, null);
        }

        public string GetString(string key, string defaultValue)
        {
            // As on Android, the default is used for a missing key and for a null value alike.
            return GetValue<string>(key, null) ?? defaultValue;
        }

        public int GetInt(string key)
        {
            return GetValue(key, 0);
        }

        public int GetInt(string key, int defaultValue)
        {
            return GetValue(key, defaultValue);
        }

        public long GetLong(string key)
        {
            return GetValue(key, 0L);
        }

        public long GetLong(string key, long defaultValue)
        {
            return GetValue(key, defaultValue);
        }

        public float GetFloat(string key)
        {
            return GetValue(key, 0f);
        }

        public float GetFloat(string key, float defaultValue)
        {
            return GetValue(key, defaultValue);
        }

        public bool GetBoolean(string key)
        {
            return GetValue(key, false);
        }

        public bool GetBoolean(string key, bool defaultValue)
        {
            return GetValue(key, defaultValue);
        }

        /// <summary>
        /// A value of another type than the one asked for gives the default, as Android does
        /// (it logs a ClassCastException warning and returns the default).
        /// </summary>
        private T GetValue<T>(string key, T defaultValue)
        {
            object value;
            if (key != null && values.TryGetValue(key, out value) && value is T)
            {
                return (T)value;
            }
            return defaultValue;
        }
        #endregion

        public override string ToString()
        {
            var items = new List<string>();
            foreach (var pair in values)
            {
                items.Add(pair.Key + "=" + pair.Value);
            }
            return "Bundle[{" + string.Join(", ", items) + "}]";
        }
    }

    public enum BuildVersionCodes
    {
        Base = 1,
        Kitkat = 19,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// The device's API level: Android 9 (Pie), the level the app's support libraries target.
            /// </summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.P;
        }
    }

    /// <summary>
    /// The message loop of a thread. The device makes the main looper run its UI thread by setting
    /// Dispatcher; until then posted work runs at once on the calling thread.
    /// </summary>
    public sealed class Looper : Java.Lang.Object
    {
        private static readonly Looper mainLooper = new Looper();

        private Looper()
        {
        }

        public static Looper MainLooper
        {
            get { return mainLooper; }
        }

        /// <summary>
        /// Queues an action on this looper's thread; the device runtime sets it, together with
        /// DispatcherThread.
        /// </summary>
        public Action<Action> Dispatcher { get; set; }

        /// <summary>
        /// The thread the dispatcher runs the queue on.
        /// </summary>
        public System.Threading.Thread DispatcherThread { get; set; }

        /// <summary>
        /// True on the looper's thread, and everywhere while no dispatcher runs.
        /// </summary>
        public bool IsCurrentThread
        {
            get { return DispatcherThread == null || DispatcherThread == System.Threading.Thread.CurrentThread; }
        }

        internal void Enqueue(Action action)
        {
            if (Dispatcher != null)
            {
                Dispatcher(action);
            }
            else
            {
                action();
            }
        }
    }

    public class Handler : Java.Lang.Object
    {
        public Handler()
            : this(Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            Looper = looper ?? Looper.MainLooper;
        }

        public Looper Looper { get; private set; }

        public bool Post(Action action)
        {
            Looper.Enqueue(action);
            return true;
        }

        public bool Post(Java.Lang.IRunnable runnable)
        {
            return Post(runnable.Run);
        }
    }

    /// <summary>
    /// A token for a remote object, as a window token.
    /// </summary>
    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }

    /// <summary>
    /// Cancels a running operation, such as a fingerprint authentication.
    /// </summary>
    public sealed class CancellationSignal : Java.Lang.Object
    {
        private Action onCancel;

        public bool IsCanceled { get; private set; }

        public void Cancel()
        {
            Action action;
            lock (this)
            {
                if (IsCanceled)
                {
                    return;
                }
                IsCanceled = true;
                action = onCancel;
            }
            action?.Invoke();
        }

        /// <summary>
        /// Runs the action when the signal is cancelled; at once if it already is.
        /// </summary>
        internal void OnCancel(Action action)
        {
            bool canceled;
            lock (this)
            {
                onCancel = action;
                canceled = IsCanceled;
            }
            if (canceled)
            {
                action?.Invoke();
            }
        }
    }

    public static class Environment
    {
        public const string DirectoryDownloads = "Download";
    }
}
