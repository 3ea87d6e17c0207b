// Stand-in for the Android device's launcher and shell (stubs/AndroidHost): loads the app on the
// stand-in device, starts it and reads the user's commands from standard input, one a line.
using System;
using System.IO;
using Melvovan.AndroidClient;

namespace Melvovan.AndroidHost
{
    /// <summary>
    /// Nothing runs until the first line is read: a first line beginning with "start " is left to
    /// Execute, while any other first line, or end of input, starts the main activity first. Blank
    /// and # lines are skipped, a null from Execute ends the loop, and consoleLock keeps app output
    /// from interleaving with prompts and echoes.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// `dotnet run --project stubs/AndroidHost [-- --data DIR] [< script]`
        /// </summary>
        public static int Main(string[] args)
        {
            string dataFolder = HostSession.DefaultDataFolder;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    dataFolder = args[++i];
                }
                else
                {
                    Console.Error.WriteLine("usage: AndroidHost [--data DIR] [< script]");
                    return 2;
                }
            }
            object consoleLock = new object();
            using (var session = new HostSession(dataFolder, typeof(MelvovanApp).Assembly))
            {
                session.Output += line =>
                {
                    lock (consoleLock)
                    {
                        Console.WriteLine("» " + line);
                    }
                };
                lock (consoleLock)
                {
                    Console.WriteLine("device data folder: " + Path.GetFullPath(dataFolder));
                    if (!Console.IsInputRedirected)
                    {
                        // The app starts with the first command, so that command may pick the activity.
                        Console.WriteLine("first command: start <Activity> [key=value...], or any other to start the main activity");
                    }
                }
                bool started = false;
                string line;
                while (true)
                {
                    if (!Console.IsInputRedirected)
                    {
                        lock (consoleLock)
                        {
                            Console.Write("> ");
                        }
                    }
                    line = Console.ReadLine();
                    if (!started)
                    {
                        started = true;
                        if (line == null || !line.TrimStart().StartsWith("start "))
                        {
                            session.StartMain();
                        }
                    }
                    if (line == null)
                    {
                        break;
                    }
                    if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                    {
                        continue;
                    }
                    if (Console.IsInputRedirected)
                    {
                        lock (consoleLock)
                        {
                            Console.WriteLine("> " + line);
                        }
                    }
                    string output = session.Execute(line);
                    if (output == null)
                    {
                        break;
                    }
                    if (output.Length > 0)
                    {
                        lock (consoleLock)
                        {
                            Console.WriteLine(output.TrimEnd());
                        }
                    }
                }
            }
            return 0;
        }
    }
}
