// Stand-in for the device's activity manager and window manager (device runtime): the task's
// stack of activities with their lifecycle, results, recreation and task flags; the options menu
// of each activity; and the dialogs on the screen. Starting and finishing activities is queued on
// the UI thread, as on a device, so the caller's code runs to its end first.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;

namespace Android.StandIn
{
    public sealed class ActivityStack : IActivityHost
    {
        private readonly Device device;
        private readonly List<ActivityRecord> stack = new List<ActivityRecord>();
        private readonly List<Dialog> dialogs = new List<Dialog>();

        public ActivityStack(Device device)
        {
            this.device = device;
        }

        /// <summary>
        /// An activity of the task; Activity is null for one that a stack start put below the
        /// top and that is created when it comes to the top.
        /// </summary>
        public sealed class ActivityRecord
        {
            public Activity Activity;
            public Intent Intent;
            public Activity ResultTo;
            public int RequestCode = -1;
            public IMenu OptionsMenu;
            public bool Resumed;
        }

        #region "Reading (UI thread)"
        /// <summary>
        /// The activity on top, or null when the task is empty.
        /// </summary>
        public Activity Top
        {
            get
            {
                ActivityRecord record = TopRecord;
                return record?.Activity;
            }
        }

        public ActivityRecord TopRecord
        {
            get { return stack.Count > 0 ? stack[stack.Count - 1] : null; }
        }

        public IList<ActivityRecord> Records
        {
            get { return stack.AsReadOnly(); }
        }

        /// <summary>
        /// The dialog on top, or null when none is showing.
        /// </summary>
        public Dialog TopDialog
        {
            get { return dialogs.Count > 0 ? dialogs[dialogs.Count - 1] : null; }
        }

        public IList<Dialog> Dialogs
        {
            get { return dialogs.AsReadOnly(); }
        }
        #endregion

        /// <summary>
        /// An intent for another app (a document picker) that an activity started for a result.
        /// </summary>
        public sealed class ExternalRequest
        {
            public Activity Activity;
            public int RequestCode;
            public Intent Intent;
        }

        /// <summary>
        /// The other app's request on the screen, or null.
        /// </summary>
        public ExternalRequest PendingExternal { get; private set; }

        /// <summary>
        /// The other app answers: the requester gets the result and comes back (UI thread).
        /// </summary>
        public void AnswerExternal(Result resultCode, Intent data)
        {
            ExternalRequest request = PendingExternal;
            PendingExternal = null;
            ActivityRecord record = request == null ? null : stack.Find(r => r.Activity == request.Activity);
            if (record == null)
            {
                return;
            }
            request.Activity.PerformActivityResult(request.RequestCode, resultCode, data);
            if (record == TopRecord && !record.Resumed)
            {
                request.Activity.PerformRestart();
                request.Activity.PerformStart();
                Resume(record);
            }
        }

        #region "IActivityHost"
        public void StartActivity(Context source, Intent intent, int requestCode)
        {
            var copy = new Intent(intent);
            device.Looper.Post(() => Launch(copy, OwnerActivity(source), requestCode, false));
        }

        public void StartActivities(Context source, Intent[] intents)
        {
            var copies = Array.ConvertAll(intents, i => new Intent(i));
            device.Looper.Post(() =>
            {
                for (int i = 0; i < copies.Length; i++)
                {
                    Launch(copies[i], OwnerActivity(source), -1, i < copies.Length - 1);
                }
            });
        }

        public void Finish(Activity activity)
        {
            device.Looper.Post(() => FinishNow(activity));
        }

        public void Recreate(Activity activity)
        {
            device.Looper.Post(() => RecreateNow(activity));
        }

        public bool MoveTaskToBack(Activity activity, bool nonRoot)
        {
            device.Report("task", "moved to the back");
            return true;
        }

        public void ShowDialog(Dialog dialog)
        {
            dialogs.Remove(dialog);
            dialogs.Add(dialog);
        }

        public void DismissDialog(Dialog dialog)
        {
            dialogs.Remove(dialog);
        }
        #endregion

        #region "Lifecycle"
        /// <summary>
        /// Starts an activity of the app, or hands an implicit intent to the device.
        /// </summary>
        public void Launch(Intent intent, Activity resultTo, int requestCode, bool belowTop)
        {
            Type type = intent.ComponentType;
            if (type == null)
            {
                device.Report("intent", Describe(intent));
                ActivityRecord requester = stack.Find(r => r.Activity == resultTo && r.Activity != null);
                if (requestCode >= 0 && requester != null)
                {
                    // Another app (a picker) takes the screen until it answers.
                    PendingExternal = new ExternalRequest { Activity = resultTo, RequestCode = requestCode, Intent = intent };
                    if (requester.Resumed)
                    {
                        requester.Resumed = false;
                        resultTo.PerformPause();
                        resultTo.PerformStop();
                    }
                }
                return;
            }
            if (!typeof(Activity).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ActivityNotFoundException("Unable to find explicit activity class " + type.FullName);
            }
            if ((intent.Flags & ActivityFlags.ClearTask) != 0 && (intent.Flags & ActivityFlags.NewTask) != 0)
            {
                while (stack.Count > 0)
                {
                    Remove(stack[stack.Count - 1]);
                }
            }
            else if ((intent.Flags & ActivityFlags.ClearTop) != 0)
            {
                int index = stack.FindLastIndex(r => r.Intent.ComponentType == type);
                if (index >= 0)
                {
                    while (stack.Count > index)
                    {
                        Remove(stack[stack.Count - 1]);
                    }
                }
            }
            var record = new ActivityRecord { Intent = intent, ResultTo = resultTo, RequestCode = requestCode };
            if (belowTop)
            {
                stack.Add(record);
                return;
            }
            ActivityRecord previous = TopRecord;
            if (previous != null && previous.Resumed)
            {
                previous.Resumed = false;
                previous.Activity.PerformPause();
            }
            stack.Add(record);
            Create(record);
            if (previous != null && previous.Activity != null && stack.Contains(previous))
            {
                previous.Activity.PerformStop();
            }
        }

        /// <summary>
        /// Creates the activity of a record and takes it to resumed (when it is still on top).
        /// </summary>
        private void Create(ActivityRecord record, string note = "")
        {
            Activity activity = (Activity)Activator.CreateInstance(record.Intent.ComponentType, true);
            record.Activity = activity;
            activity.PerformAttach(ContextImpl.Device, record.Intent);
            device.Report("activity", activity.GetType().Name + note);
            activity.PerformCreate(null);
            if (!stack.Contains(record) || activity.IsFinishing)
            {
                return;
            }
            activity.PerformStart();
            activity.PerformPostCreate(null);
            Resume(record);
        }

        private void Resume(ActivityRecord record)
        {
            if (record != TopRecord || record.Activity.IsFinishing)
            {
                return;
            }
            record.Activity.PerformResume();
            record.Activity.PerformPostResume();
            record.Resumed = true;
            if (record.OptionsMenu == null)
            {
                record.OptionsMenu = new MenuBuilder();
                record.Activity.OnCreateOptionsMenu(record.OptionsMenu);
            }
        }

        private void FinishNow(Activity activity)
        {
            ActivityRecord record = stack.Find(r => r.Activity == activity);
            if (record == null)
            {
                return;
            }
            bool wasTop = record == TopRecord;
            if (record.Resumed)
            {
                record.Resumed = false;
                activity.PerformPause();
            }
            stack.Remove(record);
            if (wasTop)
            {
                ActivityRecord below = TopRecord;
                if (below != null)
                {
                    if (below.Activity == null)
                    {
                        Create(below, " (back)");
                    }
                    else
                    {
                        if (record.ResultTo == below.Activity && record.RequestCode >= 0)
                        {
                            below.Activity.PerformActivityResult(record.RequestCode, activity.ResultCode, activity.ResultData);
                        }
                        below.Activity.PerformRestart();
                        below.Activity.PerformStart();
                        Resume(below);
                        device.Report("activity", below.Activity.GetType().Name + " (back)");
                    }
                }
            }
            Destroy(activity);
            if (stack.Count == 0)
            {
                device.Report("task", "no activity left (the app is closed)");
            }
        }

        private void RecreateNow(Activity activity)
        {
            ActivityRecord record = stack.Find(r => r.Activity == activity);
            if (record == null || activity.IsFinishing)
            {
                return;
            }
            if (record.Resumed)
            {
                record.Resumed = false;
                activity.PerformPause();
            }
            activity.PerformStop();
            Destroy(activity);
            record.OptionsMenu = null;
            Create(record, " (recreated)");
        }

        /// <summary>
        /// Takes an activity out of the task and destroys it (task flags, clear top).
        /// </summary>
        private void Remove(ActivityRecord record)
        {
            stack.Remove(record);
            if (record.Activity == null)
            {
                return;
            }
            if (record.Resumed)
            {
                record.Resumed = false;
                record.Activity.PerformPause();
                record.Activity.PerformStop();
            }
            Destroy(record.Activity);
        }

        /// <summary>
        /// Destroys an activity and closes the dialogs it left on the screen (a leaked window).
        /// </summary>
        private void Destroy(Activity activity)
        {
            if (activity.IsDestroyed)
            {
                return;
            }
            activity.PerformDestroy();
            dialogs.RemoveAll(d => OwnerActivity(d.Context) == activity);
        }
        #endregion

        /// <summary>
        /// The activity a context belongs to, or null.
        /// </summary>
        public static Activity OwnerActivity(Context context)
        {
            while (context != null)
            {
                if (context is Activity)
                {
                    return (Activity)context;
                }
                var wrapper = context as ContextWrapper;
                if (wrapper == null || wrapper.BaseContext == context)
                {
                    return null;
                }
                context = wrapper.BaseContext;
            }
            return null;
        }

        public static string Describe(Intent intent)
        {
            if (intent.Action == Intent.ActionChooser && intent.Target != null)
            {
                return Describe(intent.Target) + " (through a chooser)";
            }
            return intent.ToString();
        }

        /// <summary>
        /// The main activity of the app: the one whose Activity attribute says MainLauncher.
        /// </summary>
        public static Type FindMainLauncher(Assembly appAssembly)
        {
            foreach (Type type in appAssembly.GetTypes())
            {
                var attribute = type.GetCustomAttribute<ActivityAttribute>(false);
                if (attribute != null && attribute.MainLauncher)
                {
                    return type;
                }
            }
            throw new ActivityNotFoundException("The app has no activity with MainLauncher = true");
        }
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message)
            : base(message)
        {
        }
    }
}
