// Stand-in for Android.App (Android host): Application, Activity and Service, the manifest
// attributes, activity results, and the activity host that the device runtime sets to run the
// activity stack (by default it only records what the app asked for).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    #region "Manifest attributes"
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Name { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public LaunchMode LaunchMode { get; set; }

        public SoftInput WindowSoftInputMode { get; set; }

        /// <summary>
        /// The activity that Up and a parent stack lead to.
        /// </summary>
        public Type ParentActivity { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool Debuggable { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; private set; }
    }
    #endregion

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }

    #region "Activity host"
    /// <summary>
    /// The device side of activities and dialogs. The device runtime implements it (activity stack,
    /// lifecycle, screen); the activities and dialogs call it for what only the device can do.
    /// </summary>
    public interface IActivityHost
    {
        /// <summary>
        /// Starts the activity the intent names; requestCode is -1 when no result is wanted.
        /// </summary>
        void StartActivity(Context source, Intent intent, int requestCode);

        /// <summary>
        /// Starts a stack of activities at once: the last intent is the one shown.
        /// </summary>
        void StartActivities(Context source, Intent[] intents);

        void Finish(Activity activity);

        void Recreate(Activity activity);

        bool MoveTaskToBack(Activity activity, bool nonRoot);

        void ShowDialog(Dialog dialog);

        void DismissDialog(Dialog dialog);
    }

    public static class ActivityHost
    {
        /// <summary>
        /// The host in charge; the device runtime replaces the recording one.
        /// </summary>
        public static IActivityHost Current { get; set; } = new RecordingActivityHost();
    }

    /// <summary>
    /// A host that runs nothing and records each request.
    /// </summary>
    public class RecordingActivityHost : IActivityHost
    {
        public IList<KeyValuePair<Intent, int>> StartedActivities { get; } = new List<KeyValuePair<Intent, int>>();

        public IList<Activity> FinishedActivities { get; } = new List<Activity>();

        public IList<Activity> RecreatedActivities { get; } = new List<Activity>();

        public IList<Dialog> ShownDialogs { get; } = new List<Dialog>();

        public void StartActivity(Context source, Intent intent, int requestCode)
        {
            StartedActivities.Add(new KeyValuePair<Intent, int>(intent, requestCode));
        }

        public void StartActivities(Context source, Intent[] intents)
        {
            foreach (var intent in intents)
            {
                StartActivity(source, intent, -1);
            }
        }

        public void Finish(Activity activity)
        {
            FinishedActivities.Add(activity);
        }

        public void Recreate(Activity activity)
        {
            RecreatedActivities.Add(activity);
        }

        public bool MoveTaskToBack(Activity activity, bool nonRoot)
        {
            return false;
        }

        public void ShowDialog(Dialog dialog)
        {
            ShownDialogs.Add(dialog);
        }

        public void DismissDialog(Dialog dialog)
        {
            ShownDialogs.Remove(dialog);
        }
    }
    #endregion

    /// <summary>
    /// The app's process-wide context. Created once; Application.Context is that instance (or
    /// the device's context before the app exists).
    /// </summary>
    public class Application : ContextWrapper
    {
        private static Application current;

        public Application()
            : base(null)
        {
            current = this;
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            current = this;
        }

        public static Context Context
        {
            get { return current != null ? (Context)current : ContextImpl.Device; }
        }

        /// <summary>
        /// The app's Application instance, or null before the device created it.
        /// </summary>
        internal static Application Current
        {
            get { return current; }
        }

        public virtual void OnCreate()
        {
        }
    }

    /// <summary>
    /// A screen of the app. The device runtime creates it, attaches its base context and intent,
    /// and runs its lifecycle through the Perform methods.
    /// </summary>
    public class Activity : ContextThemeWrapper
    {
        private Window window;
        private FragmentManager fragmentManager;

        public Activity()
        {
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Intent Intent { get; set; }

        public string Title { get; set; }

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed { get; private set; }

        /// <summary>
        /// The result the activity set for the one that started it.
        /// </summary>
        public Result ResultCode { get; private set; } = Result.Canceled;

        public Intent ResultData { get; private set; }

        public Window Window
        {
            get
            {
                if (window == null)
                {
                    window = new Window(this);
                    // The content frame answers to android.R.id.content, as on a device.
                    window.DecorView.Id = Android.Resource.Id.Content;
                }
                return window;
            }
        }

        public LayoutInflater LayoutInflater
        {
            get { return LayoutInflater.From(this); }
        }

        public virtual MenuInflater MenuInflater
        {
            get { return new MenuInflater(this); }
        }

        public FragmentManager FragmentManager
        {
            get
            {
                if (fragmentManager == null)
                {
                    fragmentManager = new FragmentManager(this);
                }
                return fragmentManager;
            }
        }

        #region "Content"
        public virtual void SetContentView(int layoutResID)
        {
            Window.SetContentView(layoutResID);
        }

        public virtual void SetContentView(View view)
        {
            Window.SetContentView(view);
        }

        public virtual View FindViewById(int id)
        {
            return Window.FindViewById(id);
        }

        public T FindViewById<T>(int id)
            where T : View
        {
            return (T)FindViewById(id);
        }

        /// <summary>
        /// Views whose long press opens the activity's context menu.
        /// </summary>
        public ICollection<View> ContextMenuViews { get; } = new List<View>();

        public virtual void RegisterForContextMenu(View view)
        {
            if (!ContextMenuViews.Contains(view))
            {
                ContextMenuViews.Add(view);
            }
        }
        #endregion

        #region "Navigation"
        public override void StartActivity(Intent intent)
        {
            ActivityHost.Current.StartActivity(this, intent, -1);
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            ActivityHost.Current.StartActivity(this, intent, requestCode);
        }

        public void SetResult(Result resultCode)
        {
            SetResult(resultCode, null);
        }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void Finish()
        {
            if (!IsFinishing)
            {
                IsFinishing = true;
                ActivityHost.Current.Finish(this);
            }
        }

        public virtual void Recreate()
        {
            ActivityHost.Current.Recreate(this);
        }

        public bool MoveTaskToBack(bool nonRoot)
        {
            return ActivityHost.Current.MoveTaskToBack(this, nonRoot);
        }

        /// <summary>
        /// Runs the action now when called on the UI thread, else queues it there.
        /// </summary>
        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread)
            {
                action();
            }
            else
            {
                new Handler(Looper.MainLooper).Post(action);
            }
        }
        #endregion

        #region "Lifecycle"
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPostResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        /// <summary>
        /// Back finishes the activity unless the app handles it.
        /// </summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }
        #endregion

        #region "Device side"
        /// <summary>
        /// Gives the activity its base context and the intent that started it.
        /// </summary>
        public void PerformAttach(Context baseContext, Intent intent)
        {
            Attach(baseContext);
            Intent = intent;
        }

        public void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        public void PerformStart()
        {
            OnStart();
        }

        public void PerformRestart()
        {
            OnRestart();
        }

        public void PerformPostCreate(Bundle savedInstanceState)
        {
            OnPostCreate(savedInstanceState);
        }

        public void PerformResume()
        {
            OnResume();
        }

        public void PerformPostResume()
        {
            OnPostResume();
        }

        public void PerformPause()
        {
            OnPause();
        }

        public void PerformStop()
        {
            OnStop();
        }

        public void PerformDestroy()
        {
            IsDestroyed = true;
            OnDestroy();
        }

        public void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }
        #endregion
    }

    /// <summary>
    /// A background component; the device creates it, attaches its base context and hands it the
    /// intents started for it.
    /// </summary>
    public abstract class Service : ContextWrapper
    {
        protected Service()
            : base(null)
        {
        }

        protected Service(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public virtual void OnCreate()
        {
        }

        public virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Device side: attaches the base context and runs OnCreate.
        /// </summary>
        public void PerformCreate(Context baseContext)
        {
            Attach(baseContext);
            OnCreate();
        }

        /// <summary>
        /// Device side: hands the service an intent started for it.
        /// </summary>
        public virtual void PerformStart(Intent intent)
        {
        }
    }

    /// <summary>
    /// A service that handles each intent in turn. The device hands them over on its UI thread,
    /// one at a time, so OnHandleIntent runs to its end before the next.
    /// </summary>
    public abstract class IntentService : Service
    {
        protected IntentService()
        {
        }

        protected IntentService(string name)
        {
        }

        protected IntentService(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected abstract void OnHandleIntent(Intent intent);

        public override void PerformStart(Intent intent)
        {
            OnHandleIntent(intent);
        }
    }
}
