// Stand-in for Android's host: the command that starts the app. See AppHost.cs and README.md.
//   dotnet run --project stubs/Launcher [-- [--app <XPAD.dll or its folder>] [--activity <Name>]]
// The app may also be named by $SURVEYING_APP. Input lines on stdin: tap <idName>|#n, type <idName> <text>,
// press positive|negative|neutral, pick <n> (a popup's row or a list dialog's item),
// page <n> (turns the screen's pager), back (dismisses a popup, cancels a dialog, else the back key), quit.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace Launcher
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string app = Environment.GetEnvironmentVariable("SURVEYING_APP"), activity = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--app") app = args[i + 1];
                else if (args[i] == "--activity") activity = args[i + 1];
            }
            var path = AppHost.FindApp(app);
            if (!File.Exists(path))
            {
                Console.Error.WriteLine("The app is not built: no " + path + ". Build 025_XPAD first (dotnet build 025_XPAD/025_XPAD.csproj), or give its path with --app.");
                return 2;
            }
            var host = new AppHost(Console.Out);
            host.Load(path);
            // On a device the app's working folder is "/", which holds storage/emulated: the storage root plays it.
            Directory.CreateDirectory(Path.Combine(Android.OS.Environment.Root, "storage", "emulated"));
            Directory.SetCurrentDirectory(Android.OS.Environment.Root);
            var type = activity == null ? host.MainLauncher : host.ActivityNamed(activity);
            if (type == null)
            {
                Console.Error.WriteLine(activity == null ? "No activity of " + path + " is marked MainLauncher = true." : "No activity " + activity + " in " + path + ".");
                return 2;
            }
            Console.WriteLine("(starting " + type.FullName + " from " + path + ")");
            if (activity != null) host.SetMainState(); // what the splash and the main screen's start set
            host.Start(type);

            // The UI loop: posted work runs, changed screens print, input lines are played. After the
            // input ends it runs until the screen has been still for two seconds.
            var lines = new BlockingCollection<string>();
            new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
            var still = DateTime.UtcNow;
            while (Android.App.ActivityHost.Current != null)
            {
                if (Android.OS.Looper.RunPending() > 0) still = DateTime.UtcNow;
                host.PrintIfChanged();
                if (lines.TryTake(out var line, 100))
                {
                    still = DateTime.UtcNow;
                    try { if (!host.Do(line)) break; }
                    catch (Exception e) { Console.WriteLine("! " + e.GetType().Name + ": " + e.Message); }
                }
                else if (lines.IsCompleted && DateTime.UtcNow - still > TimeSpan.FromSeconds(2)) break;
            }
            return 0;
        }
    }
}
