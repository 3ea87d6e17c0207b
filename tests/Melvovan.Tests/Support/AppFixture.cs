using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melvovan.AndroidClient;
using Melvovan.AndroidHost;
using Melvovan.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Melvovan.Tests.Support
{
    /// <summary>
    /// The app tests share static app state and the server's fixed ports, so they run one at a
    /// time: every test class that uses AppFixture belongs to this collection.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class AppCollection
    {
        public const string Name = "App on the stand-in device";
    }

    /// <summary>
    /// One run of the app as a user sees it: the server stand-in in-process on its default ports
    /// (with a fresh copy of data.json), a device with a fresh data folder, and the app loaded on
    /// it. The host's commands are methods here; they run on the device exactly as the console
    /// host runs them. Create one per test with using.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        private readonly string folder;
        private readonly string dataFile;

        /// <summary>
        /// Starts the server and loads the app; with launch, the main activity starts too.
        /// </summary>
        public AppFixture(bool launch = true)
        {
            folder = Path.Combine(Path.GetTempPath(), "melvovan-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            dataFile = Path.Combine(folder, "data.json");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "data.json"), dataFile);
            DataFolder = Path.Combine(folder, "device");
            StartServer();
            Session = new HostSession(DataFolder, typeof(MelvovanApp).Assembly);
            if (launch)
            {
                Session.StartMain();
            ThrowOnCrash();
            }
        }

        public HostSession Session { get; private set; }

        /// <summary>
        /// The device's data folder (its stored preferences survive RestartApp).
        /// </summary>
        public string DataFolder { get; private set; }

        /// <summary>
        /// The running server, or null while it is stopped.
        /// </summary>
        public WebApplication Server { get; private set; }

        /// <summary>
        /// What the server holds now (requests, work items, ...).
        /// </summary>
        public ServerState State
        {
            get { return Server.Services.GetRequiredService<ServerState>(); }
        }

        /// <summary>
        /// The lines the device reported so far ("activity: HomeActivity", "toast: ...").
        /// </summary>
        public IList<string> Events
        {
            get { return Session.Events; }
        }

        #region "Host commands"
        public string Screen()
        {
            ThrowOnCrash();
            return Session.Screen();
        }

        public void StartMain()
        {
            Session.StartMain();
            ThrowOnCrash();
        }

        /// <summary>
        /// Starts an activity by name with string extras ("key=value").
        /// </summary>
        public void Start(string activity, params string[] extras)
        {
            Session.Start(activity, Pairs(extras));
            ThrowOnCrash();
        }

        public void Type(string id, string text)
        {
            Session.Type(id, text);
            ThrowOnCrash();
        }

        public void Click(string id, int? item = null, string childId = null)
        {
            Session.Click(id, item, childId);
            ThrowOnCrash();
        }

        /// <summary>
        /// A touch at a view's "start" or "end" icon, or at x (and y).
        /// </summary>
        public void Touch(string id, string where, float y = -1)
        {
            Session.Touch(id, where, y);
            ThrowOnCrash();
        }

        /// <summary>
        /// Presses the keyboard's action key ("search", "done", ...) on a text view.
        /// </summary>
        public void Ime(string id, string action)
        {
            Session.Ime(id, action);
            ThrowOnCrash();
        }

        /// <summary>
        /// Pulls a SwipeRefreshLayout down.
        /// </summary>
        public void Pull(string id)
        {
            Session.Pull(id);
            ThrowOnCrash();
        }

        public void LongClick(string id, int? item = null)
        {
            Session.LongClick(id, item);
            ThrowOnCrash();
        }

        public void Menu(string itemId)
        {
            Session.Menu(itemId);
            ThrowOnCrash();
        }

        /// <summary>
        /// "positive", "negative", "neutral", or "item" with the item's position.
        /// </summary>
        public void Dialog(string button, int item = -1)
        {
            Session.Dialog(button, item);
            ThrowOnCrash();
        }

        /// <summary>
        /// As the command: Web("username=sara", "password=Sara@123", "submit").
        /// </summary>
        public void Web(params string[] words)
        {
            bool submit = words.Length > 0 && words[words.Length - 1] == "submit";
            Session.Web(Pairs(submit ? words.Take(words.Length - 1) : words), submit);
            ThrowOnCrash();
        }

        /// <summary>
        /// Answers the document picker the app opened with a file (its MIME type guessed from
        /// the extension unless given).
        /// </summary>
        public void Pick(string path, string mimeType = null)
        {
            Session.Pick(path, mimeType);
            ThrowOnCrash();
        }

        public void Back()
        {
            Session.Back();
            ThrowOnCrash();
        }

        public void Finger(bool matches)
        {
            Session.Finger(matches);
            ThrowOnCrash();
        }

        /// <summary>
        /// A push message with its data ("key=value").
        /// </summary>
        public void Push(params string[] data)
        {
            Session.Push(Pairs(data));
            ThrowOnCrash();
        }

        /// <summary>
        /// The status bar's notifications, "[N] title - text" a line.
        /// </summary>
        public string Notifications()
        {
            return Session.Notifications();
        }

        /// <summary>
        /// Taps the N-th notification (its content intent is sent).
        /// </summary>
        public void TapNotification(int index)
        {
            Session.TapNotification(index);
            ThrowOnCrash();
        }

        public bool Wait(int milliseconds = 30000)
        {
            bool idle = Session.Wait(milliseconds);
            ThrowOnCrash();
            return idle;
        }
        #endregion

        #region "Conveniences"
        /// <summary>
        /// Signs in through the sign-in page's form as a user does and returns the screen after.
        /// </summary>
        public string SignIn(string user, string password)
        {
            string screen = Screen();
            if (!screen.Contains("form: username="))
            {
                throw new InvalidOperationException("The sign-in form is not showing:" + Environment.NewLine + screen);
            }
            Web("username=" + user, "password=" + password, "submit");
            Wait();
            return Screen();
        }

        /// <summary>
        /// Closes the app and starts it again on the same device (same data folder), as a new
        /// process would.
        /// </summary>
        public void RestartApp(bool launch = true)
        {
            Session.Dispose();
            Session = new HostSession(DataFolder, typeof(MelvovanApp).Assembly);
            if (launch)
            {
                Session.StartMain();
            ThrowOnCrash();
            }
        }

        /// <summary>
        /// Starts the server on the default ports with the test's data; its state is kept while
        /// only the app restarts, and starts from the data file again after StopServer.
        /// </summary>
        public void StartServer()
        {
            if (Server != null)
            {
                return;
            }
            var server = Melvovan.Server.Program.Build(new[] { "--urls", Melvovan.Server.Program.DefaultUrls }, dataFile);
            server.StartAsync().GetAwaiter().GetResult();
            Server = server;
        }

        public void StopServer()
        {
            if (Server == null)
            {
                return;
            }
            Server.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)Server).Dispose();
            Server = null;
        }
        #endregion

        /// <summary>
        /// An exception that escaped the app's UI work would end the app on a device, so it fails
        /// the test at the next command.
        /// </summary>
        private void ThrowOnCrash()
        {
            string crash = Session.Events.FirstOrDefault(e => e.StartsWith("crash: "));
            if (crash != null)
            {
                throw new InvalidOperationException("The app crashed: " + crash.Substring("crash: ".Length));
            }
        }

        private static List<KeyValuePair<string, string>> Pairs(IEnumerable<string> words)
        {
            var pairs = new List<KeyValuePair<string, string>>();
            foreach (string word in words)
            {
                int equals = word.IndexOf('=');
                if (equals <= 0)
                {
                    throw new ArgumentException("Expected key=value, got " + word);
                }
                pairs.Add(new KeyValuePair<string, string>(word.Substring(0, equals), word.Substring(equals + 1)));
            }
            return pairs;
        }

        public void Dispose()
        {
            try
            {
                Session?.Dispose();
            }
            finally
            {
                StopServer();
                try
                {
                    Directory.Delete(folder, true);
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
