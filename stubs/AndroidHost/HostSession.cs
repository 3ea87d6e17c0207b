// Stand-in for the user's hands and eyes on the Android device (stubs/AndroidHost): one session
// of the app on a stand-in device, with the host's commands as methods (the console program and
// the tests call the same ones) and Execute for a command line. Every command runs on the UI
// thread, then the session waits until the app is idle (bounded) before the next.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.StandIn;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Melvovan.AndroidHost
{
    public sealed class HostSession : IDisposable
    {
        /// <summary>
        /// How long a command waits for the app to become idle before the next one.
        /// </summary>
        public const int CommandIdleTimeout = 20000;

        private readonly List<string> events = new List<string>();

        /// <summary>
        /// Loads the app on a new device with the given data folder and runs its Application's
        /// OnCreate; no activity is started yet (StartMain or Start).
        /// </summary>
        public HostSession(string dataFolder, Assembly appAssembly)
        {
            Device = new Device(dataFolder, appAssembly);
            Device.Event += OnEvent;
            Device.Boot();
            WaitForIdle(CommandIdleTimeout);
        }

        public Device Device { get; private set; }

        /// <summary>
        /// Raised for every event line ("activity: HomeActivity", "toast: ..."), as it happens.
        /// </summary>
        public event Action<string> Output;

        /// <summary>
        /// The event lines so far, oldest first.
        /// </summary>
        public IList<string> Events
        {
            get
            {
                lock (events)
                {
                    return events.ToList();
                }
            }
        }

        private void OnEvent(string kind, string text)
        {
            string line = kind + ": " + text;
            lock (events)
            {
                events.Add(line);
            }
            Output?.Invoke(line);
        }

        /// <summary>
        /// The default data folder of the console program: Melvovan.AndroidHost under the user's
        /// local application data.
        /// </summary>
        public static string DefaultDataFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Melvovan.AndroidHost"); }
        }

        #region "Commands"
        public void StartMain()
        {
            BeginCommand();
            Device.StartMain();
            WaitForIdle(CommandIdleTimeout);
        }

        public void Start(string activity, IEnumerable<KeyValuePair<string, string>> extras = null)
        {
            BeginCommand();
            Device.Start(activity, extras);
            WaitForIdle(CommandIdleTimeout);
        }

        /// <summary>
        /// The top window as text: the activity or dialog, then each visible view.
        /// </summary>
        public string Screen()
        {
            string screen = Ui(() => new ScreenPrinter(Device).Print());
            // A toast or snackbar stays on the screen a while: those of the last command show.
            List<string> lines = Events.Skip(lastCommandEvents).Where(e => e.StartsWith("toast: ") || e.StartsWith("snackbar: ")).ToList();
            return screen + string.Concat(lines.Select(line => "  " + line + Environment.NewLine));
        }

        /// <summary>
        /// Types into a text view, or sets a time picker to "HH:mm".
        /// </summary>
        public void Type(string id, string text)
        {
            Act(() =>
            {
                View found = Find(id);
                if (found is TimePicker)
                {
                    string[] time = text.Split(':');
                    ((TimePicker)found).Hour = int.Parse(time[0]);
                    ((TimePicker)found).Minute = int.Parse(time[1]);
                    return;
                }
                var view = found as TextView;
                if (view == null)
                {
                    throw new HostException(id + " is not a text view");
                }
                view.RequestFocus();
                view.Text = text;
            });
        }

        /// <summary>
        /// Clicks a view, or the item at a position of a list, spinner, tab strip or pager; with
        /// childId, the view of that id inside the item.
        /// </summary>
        public void Click(string id, int? item = null, string childId = null)
        {
            Act(() =>
            {
                View view = Find(id);
                if (item == null)
                {
                    Tap(view, id);
                    return;
                }
                int position = item.Value;
                if (childId != null)
                {
                    Tap(FindIn(ItemView(view, position, id), childId), childId);
                    return;
                }
                if (view is Spinner)
                {
                    ((Spinner)view).SetSelection(position);
                }
                else if (view is AdapterView)
                {
                    var list = (AdapterView)view;
                    View itemView = ItemView(view, position, id);
                    // A device list passes the adapter's GetItemId for the clicked row, but here
                    // the position is passed as the id too. The two agree only for adapters whose
                    // ids are their positions, as with ArrayAdapter, so a handler that reads the
                    // id may see other values than on a device.
                    if (!list.PerformItemClick(itemView, position, position))
                    {
                        Tap(itemView, id + " item " + position);
                    }
                }
                else if (view is TabLayout)
                {
                    var tabs = (TabLayout)view;
                    if (position < 0 || position >= tabs.TabCount)
                    {
                        throw new HostException(id + " has no tab " + position);
                    }
                    tabs.GetTabAt(position).Select();
                }
                else if (view is ViewPager)
                {
                    ((ViewPager)view).SetCurrentItem(position, false);
                }
                else
                {
                    Tap(ItemView(view, position, id), id + " item " + position);
                }
            });
        }

        /// <summary>
        /// A tap by touch events (down, up) on a view: at its start or end icon (compound drawable)
        /// or at x, y. A view that was never laid out gets a size first (400 x 48).
        /// </summary>
        public void Touch(string id, string where, float y = -1)
        {
            Act(() =>
            {
                View view = Find(id);
                if (view.Width <= 0 || view.Height <= 0)
                {
                    view.Layout(0, 0, 400, 48);
                }
                float x;
                if (where == "start" || where == "end")
                {
                    bool rtl = view.LayoutDirection == LayoutDirection.Rtl;
                    x = (where == "end") != rtl ? view.Width - 12 : 12;
                    y = view.Height / 2f;
                }
                else
                {
                    x = float.Parse(where, System.Globalization.CultureInfo.InvariantCulture);
                    y = y < 0 ? view.Height / 2f : y;
                }
                view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, y, 0));
                view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, x, y, 0));
            });
        }

        public void LongClick(string id, int? item = null)
        {
            Act(() =>
            {
                View view = Find(id);
                if (item != null)
                {
                    view = ItemView(view, item.Value, id);
                }
                if (!view.PerformLongClick())
                {
                    Note("nothing handles a long click on " + id);
                }
            });
        }

        /// <summary>
        /// Presses the keyboard's action key (search, done, go, next, send) on a text view.
        /// </summary>
        public void Ime(string id, string action)
        {
            Act(() =>
            {
                var view = Find(id) as TextView;
                if (view == null)
                {
                    throw new HostException(id + " is not a text view");
                }
                Android.Views.InputMethods.ImeAction code;
                if (!Enum.TryParse(action, true, out code))
                {
                    throw new HostException("unknown keyboard action " + action);
                }
                if (!view.OnEditorAction(code))
                {
                    Note("nothing handles the " + action + " key on " + id);
                }
            });
        }

        /// <summary>
        /// Pulls a SwipeRefreshLayout down, as a finger does.
        /// </summary>
        public void Pull(string id)
        {
            Act(() =>
            {
                var layout = Find(id) as Android.Support.V4.Widget.SwipeRefreshLayout;
                if (layout == null)
                {
                    throw new HostException(id + " is not a SwipeRefreshLayout");
                }
                layout.PerformRefresh();
            });
        }

        /// <summary>
        /// Picks an item of the options menu ("home" is the up button) or of the drawer.
        /// </summary>
        public void Menu(string itemId)
        {
            Act(() =>
            {
                int id = itemId == "home" ? Android.Resource.Id.Home : ResolveId(itemId);
                ActivityStack.ActivityRecord record = Device.Activities.TopRecord;
                if (record?.Activity == null)
                {
                    throw new HostException("No activity is showing");
                }
                IMenuItem item = record.OptionsMenu?.FindItem(id);
                if (item == null && id == Android.Resource.Id.Home)
                {
                    item = new MenuItemImpl(0, id, 0, "home", null);
                }
                if (item != null)
                {
                    CheckUsable(item, itemId);
                    record.Activity.OnOptionsItemSelected(item);
                    return;
                }
                foreach (NavigationView navigation in ScreenPrinter.Descendants(record.Activity.Window.DecorView).OfType<NavigationView>())
                {
                    item = navigation.Menu.FindItem(id);
                    if (item != null)
                    {
                        CheckUsable(item, itemId);
                        navigation.PerformItemSelected(item);
                        return;
                    }
                }
                throw new HostException("Neither the options menu nor a drawer has the item " + itemId);
            });
        }

        /// <summary>
        /// Presses a button of the top dialog (positive, negative, neutral) or picks "item N" of
        /// its list.
        /// </summary>
        public void Dialog(string button, int item = -1)
        {
            Act(() =>
            {
                ListPopupWindow popup = ScreenPrinter.TopPopup(Device);
                if (popup != null && button == "item")
                {
                    if (item < 0 || item >= popup.ListView.ChildCount)
                    {
                        throw new HostException("The popup list has no item " + item);
                    }
                    popup.PerformItemClick(item);
                    return;
                }
                Dialog dialog = Device.Activities.TopDialog;
                if (dialog == null)
                {
                    throw new HostException("No dialog is showing");
                }
                if (button == "item")
                {
                    View list = ScreenPrinter.Descendants(dialog.Window.DecorView).FirstOrDefault(v => (v is AdapterView || v is RecyclerView) && ScreenPrinter.IsOnScreen(v));
                    if (list == null)
                    {
                        throw new HostException("The dialog has no list");
                    }
                    // The id passed is again the position, not the adapter's GetItemId as on a
                    // device. When the AdapterView has no ItemClick handler, PerformItemClick
                    // returns false and the row view is tapped instead.
                    if (list is AdapterView && ((AdapterView)list).PerformItemClick(ItemView(list, item, "dialog list"), item, item))
                    {
                        return;
                    }
                    Tap(ItemView(list, item, "dialog list"), "dialog item " + item);
                    return;
                }
                int which;
                switch (button)
                {
                    case "positive":
                        which = (int)DialogButtonType.Positive;
                        break;
                    case "negative":
                        which = (int)DialogButtonType.Negative;
                        break;
                    case "neutral":
                        which = (int)DialogButtonType.Neutral;
                        break;
                    default:
                        throw new HostException("dialog takes positive, negative, neutral or item N");
                }
                Button dialogButton = (dialog as AlertDialog)?.GetButton(which);
                if (dialogButton == null)
                {
                    throw new HostException("The dialog has no " + button + " button");
                }
                dialogButton.PerformClick();
            });
        }

        /// <summary>
        /// Fills fields of the form of the web view on the screen, and submits it when asked.
        /// </summary>
        public void Web(IEnumerable<KeyValuePair<string, string>> fields, bool submit)
        {
            Act(() =>
            {
                WebView view = ScreenPrinter.Descendants(TopWindowView()).OfType<WebView>().FirstOrDefault(w => ScreenPrinter.IsOnScreen(w));
                if (view == null)
                {
                    throw new HostException("No web view is showing");
                }
                Device.Web.Fill(view, fields);
                if (submit)
                {
                    Device.Web.Submit(view);
                }
            });
        }

        /// <summary>
        /// Answers the other app (document picker) that the app opened for a result with a file:
        /// the file becomes a content:// document with its name, MIME type and bytes.
        /// </summary>
        public void Pick(string path, string mimeType = null)
        {
            byte[] content = File.ReadAllBytes(path);
            Act(() =>
            {
                if (Device.Activities.PendingExternal == null)
                {
                    throw new HostException("No other app is waiting for a pick");
                }
                string name = Path.GetFileName(path);
                var uri = Android.Net.Uri.Parse("content://picker/" + Guid.NewGuid().ToString("N") + "/" + Uri.EscapeDataString(name));
                ContextImpl.Device.ContentResolver.AddContent(uri, name, mimeType ?? GuessMimeType(name), content);
                Device.Activities.AnswerExternal(Result.Ok, new Intent().SetData(uri));
            });
        }

        private static string GuessMimeType(string name)
        {
            switch (Path.GetExtension(name).ToLowerInvariant())
            {
                case ".pdf":
                    return "application/pdf";
                case ".png":
                    return "image/png";
                case ".jpg":
                case ".jpeg":
                    return "image/jpeg";
                case ".txt":
                    return "text/plain";
                case ".doc":
                    return "application/msword";
                case ".docx":
                    return "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                default:
                    return "application/octet-stream";
            }
        }

        /// <summary>
        /// Back: leaves another app (its requester gets Canceled), closes a popup, cancels a
        /// cancelable dialog, else the top activity handles it.
        /// </summary>
        public void Back()
        {
            Act(() =>
            {
                if (Device.Activities.PendingExternal != null)
                {
                    Device.Activities.AnswerExternal(Result.Canceled, null);
                    return;
                }
                ListPopupWindow popup = ScreenPrinter.TopPopup(Device);
                if (popup != null)
                {
                    popup.Dismiss();
                    return;
                }
                Dialog dialog = Device.Activities.TopDialog;
                if (dialog != null)
                {
                    if (dialog.Cancelable)
                    {
                        dialog.Cancel();
                    }
                    else
                    {
                        Note("the dialog cannot be cancelled");
                    }
                    return;
                }
                Activity activity = Device.Activities.Top;
                if (activity == null)
                {
                    throw new HostException("No activity is showing");
                }
                activity.OnBackPressed();
            });
        }

        /// <summary>
        /// The notifications in the status bar, numbered, one a line.
        /// </summary>
        public string Notifications()
        {
            return Ui(() =>
            {
                var lines = new StringBuilder();
                var posted = ActiveNotifications();
                for (int i = 0; i < posted.Length; i++)
                {
                    Android.OS.Bundle extras = posted[i].Notification.Extras;
                    lines.Append('[').Append(i).Append("] ").Append(extras.GetString(Notification.ExtraTitle) ?? "")
                        .Append(" - ").Append(extras.GetString(Notification.ExtraText) ?? "").AppendLine();
                }
                return lines.Length > 0 ? lines.ToString() : "(no notifications)" + Environment.NewLine;
            });
        }

        /// <summary>
        /// Taps the N-th notification: its content intent is sent, and an auto-cancel one goes.
        /// </summary>
        public void TapNotification(int index)
        {
            Act(() =>
            {
                var posted = ActiveNotifications();
                if (index < 0 || index >= posted.Length)
                {
                    throw new HostException("There is no notification " + index);
                }
                Notification notification = posted[index].Notification;
                if (notification.AutoCancel)
                {
                    ((NotificationManager)ContextImpl.Device.GetSystemService(Context.NotificationService)).Cancel(posted[index].Id);
                }
                if (notification.ContentIntent == null)
                {
                    Note("the notification has no content intent");
                    return;
                }
                notification.ContentIntent.Send();
            });
        }

        private static Android.Service.Notification.StatusBarNotification[] ActiveNotifications()
        {
            return ((NotificationManager)ContextImpl.Device.GetSystemService(Context.NotificationService)).GetActiveNotifications();
        }

        public void Finger(bool matches)
        {
            BeginCommand();
            Device.Finger(matches);
            WaitForIdle(CommandIdleTimeout);
        }

        public void Push(IEnumerable<KeyValuePair<string, string>> data)
        {
            BeginCommand();
            Device.Push(data);
            WaitForIdle(CommandIdleTimeout);
        }

        /// <summary>
        /// The device gets a new push registration token (the given one or a made one); returns it.
        /// </summary>
        public string NewToken(string token = null)
        {
            BeginCommand();
            token = Device.NewToken(token);
            WaitForIdle(CommandIdleTimeout);
            return token;
        }

        /// <summary>
        /// Runs the UI loop until the app is idle or the time is up; true when idle.
        /// </summary>
        public bool Wait(int milliseconds = 30000)
        {
            return WaitForIdle(milliseconds);
        }

        private bool WaitForIdle(int milliseconds)
        {
            return Device.Looper.WaitForIdle(milliseconds);
        }
        #endregion

        #region "Command lines"
        /// <summary>
        /// Runs one command line; returns what the command prints (the screen, a note or an error
        /// line), or null for quit.
        /// </summary>
        public string Execute(string line)
        {
            List<string> words = Split(line);
            if (words.Count == 0)
            {
                return "";
            }
            string command = words[0];
            var rest = words.Skip(1).ToList();
            notes.Clear();
            try
            {
                switch (command)
                {
                    case "quit":
                        return null;
                    case "screen":
                        return Screen();
                    case "start":
                        Need(rest, 1, "start <Activity> [key=value...]");
                        Start(rest[0], Pairs(rest.Skip(1)));
                        break;
                    case "type":
                        Need(rest, 1, "type <id> <text>");
                        string afterId = line.TrimStart().Substring(command.Length).TrimStart();
                        afterId = afterId.Substring(afterId.IndexOf(rest[0], StringComparison.Ordinal) + rest[0].Length);
                        Type(rest[0], afterId.Length > 0 ? afterId.Substring(1) : "");
                        break;
                    case "click":
                        Need(rest, 1, "click <id> [item] [childId]");
                        Click(rest[0], rest.Count > 1 ? int.Parse(rest[1]) : (int?)null, rest.Count > 2 ? rest[2] : null);
                        break;
                    case "longclick":
                        Need(rest, 1, "longclick <id> [item]");
                        LongClick(rest[0], rest.Count > 1 ? int.Parse(rest[1]) : (int?)null);
                        break;
                    case "ime":
                        Need(rest, 2, "ime <id> search|done|go|next|send");
                        Ime(rest[0], rest[1]);
                        break;
                    case "pull":
                        Need(rest, 1, "pull <id>");
                        Pull(rest[0]);
                        break;
                    case "touch":
                        Need(rest, 2, "touch <id> start|end|<x> [y]");
                        Touch(rest[0], rest[1], rest.Count > 2 ? float.Parse(rest[2], System.Globalization.CultureInfo.InvariantCulture) : -1);
                        break;
                    case "pick":
                        Need(rest, 1, "pick <file> [mimeType]");
                        Pick(rest[0], rest.Count > 1 ? rest[1] : null);
                        break;
                    case "notifications":
                        return Notifications();
                    case "notification":
                        Need(rest, 1, "notification <N>");
                        TapNotification(int.Parse(rest[0]));
                        break;
                    case "menu":
                        Need(rest, 1, "menu <itemId>");
                        Menu(rest[0]);
                        break;
                    case "dialog":
                        Need(rest, 1, "dialog <positive|negative|neutral|item N>");
                        Dialog(rest[0], rest.Count > 1 ? int.Parse(rest[1]) : -1);
                        break;
                    case "web":
                        bool submit = rest.Count > 0 && rest[rest.Count - 1] == "submit";
                        Web(Pairs(submit ? rest.Take(rest.Count - 1) : rest), submit);
                        break;
                    case "back":
                        Back();
                        break;
                    case "finger":
                        Need(rest, 1, "finger ok|fail");
                        Finger(rest[0] == "ok");
                        break;
                    case "push":
                        Push(Pairs(rest));
                        break;
                    case "token":
                        notes.Add("token " + NewToken(rest.Count > 0 ? rest[0] : null));
                        break;
                    case "wait":
                        if (!Wait(rest.Count > 0 ? int.Parse(rest[0]) : 30000))
                        {
                            notes.Add("still busy");
                        }
                        break;
                    default:
                        return "error: unknown command " + command;
                }
            }
            catch (HostException ex)
            {
                return "error: " + ex.Message;
            }
            catch (FormatException ex)
            {
                return "error: " + ex.Message;
            }
            catch (Exception ex)
            {
                return "error: " + ex.GetType().Name + ": " + ex.Message;
            }
            return string.Join(Environment.NewLine, notes.Select(n => "note: " + n));
        }

        private readonly List<string> notes = new List<string>();

        private void Note(string text)
        {
            notes.Add(text);
        }

        private static void Need(List<string> words, int count, string usage)
        {
            if (words.Count < count)
            {
                throw new HostException("usage: " + usage);
            }
        }

        /// <summary>
        /// Words separated by blanks; double quotes keep blanks inside a word.
        /// </summary>
        private static List<string> Split(string line)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line ?? "")
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any)
                    {
                        words.Add(word.ToString());
                    }
                    word.Clear();
                    any = false;
                }
                else
                {
                    word.Append(c);
                    any = true;
                }
            }
            if (any)
            {
                words.Add(word.ToString());
            }
            return words;
        }

        private static List<KeyValuePair<string, string>> Pairs(IEnumerable<string> words)
        {
            var pairs = new List<KeyValuePair<string, string>>();
            foreach (string word in words)
            {
                int equals = word.IndexOf('=');
                if (equals <= 0)
                {
                    throw new HostException("expected key=value, got " + word);
                }
                pairs.Add(new KeyValuePair<string, string>(word.Substring(0, equals), word.Substring(equals + 1)));
            }
            return pairs;
        }
        #endregion

        #region "Helpers"
        /// <summary>
        /// Runs an action on the UI thread, then waits until the app is idle.
        /// </summary>
        private void Act(Action action)
        {
            BeginCommand();
            Device.Looper.Invoke(action);
            WaitForIdle(CommandIdleTimeout);
        }

        private int lastCommandEvents;

        private void BeginCommand()
        {
            lock (events)
            {
                lastCommandEvents = events.Count;
            }
        }

        private T Ui<T>(Func<T> function)
        {
            return Device.Looper.Invoke(function);
        }

        private int ResolveId(string name)
        {
            int id = Device.Resources.GetId("id", name);
            if (id == 0)
            {
                throw new HostException("The app has no id named " + name);
            }
            return id;
        }

        /// <summary>
        /// The top window's view: the top dialog's, else the top activity's.
        /// </summary>
        private View TopWindowView()
        {
            ListPopupWindow popup = ScreenPrinter.TopPopup(Device);
            if (popup != null)
            {
                return popup.ListView;
            }
            Dialog dialog = Device.Activities.TopDialog;
            if (dialog != null)
            {
                return dialog.Window.DecorView;
            }
            Activity activity = Device.Activities.Top;
            if (activity == null)
            {
                throw new HostException("No activity is showing");
            }
            return activity.Window.DecorView;
        }

        /// <summary>
        /// A view of the top window by id name, which must be showing.
        /// </summary>
        private View Find(string id)
        {
            return FindIn(TopWindowView(), id);
        }

        /// <summary>
        /// "name" is the first showing view of that id, "name#N" the N-th (from 0), for ids that
        /// several views share.
        /// </summary>
        private View FindIn(View root, string id)
        {
            int index = 0;
            int hash = id.LastIndexOf('#');
            string name = id;
            if (hash > 0 && int.TryParse(id.Substring(hash + 1), out index))
            {
                name = id.Substring(0, hash);
            }
            int value = ResolveId(name);
            View view = ScreenPrinter.Descendants(root).Where(v => v.Id == value && ScreenPrinter.IsOnScreen(v)).Skip(index).FirstOrDefault()
                ?? (index == 0 ? ScreenPrinter.Descendants(root).FirstOrDefault(v => v.Id == value) : null);
            if (view == null)
            {
                throw new HostException("The screen has no view " + id);
            }
            if (!ScreenPrinter.IsOnScreen(view))
            {
                throw new HostException(id + " is not visible");
            }
            return view;
        }

        private static View ItemView(View list, int position, string name)
        {
            var group = list as ViewGroup;
            if (group == null || position < 0 || position >= group.ChildCount)
            {
                throw new HostException(name + " has no item " + position);
            }
            return group.GetChildAt(position);
        }

        private void Tap(View view, string name)
        {
            if (!view.Enabled)
            {
                throw new HostException(name + " is disabled");
            }
            if (!view.PerformClick())
            {
                Note("nothing handles a click on " + name);
            }
        }

        private static void CheckUsable(IMenuItem item, string name)
        {
            if (!item.IsVisible || !item.IsEnabled)
            {
                throw new HostException("The menu item " + name + " is not " + (item.IsVisible ? "enabled" : "visible"));
            }
        }
        #endregion

        public void Dispose()
        {
            Device.Event -= OnEvent;
            Device.Dispose();
        }
    }

    /// <summary>
    /// A command the screen does not allow (no such view, no dialog, ...).
    /// </summary>
    public class HostException : Exception
    {
        public HostException(string message)
            : base(message)
        {
        }
    }
}
