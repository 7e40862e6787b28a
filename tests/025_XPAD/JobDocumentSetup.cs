namespace Surveying.Tests.App
{
    /// <summary>
    /// What the app's start sets before MainActivity creates the job document: the main screen
    /// (MainActivity.AppActivity) with its settings, the app's assets and the Data folder (as the
    /// launcher's SetMainState makes them), and the language files (as the splash loads them).
    /// MainActivity's own start stops on a hidden value, so the tests set these as it does.
    /// </summary>
    static class JobDocumentSetup
    {
        public static CommandLineInvoker NewDocument()
        {
            if (XPAD.MainActivity.AppActivity == null)
            {
                var main = new XPAD.MainActivity();
                main.AppSettings = new XPAD.Settings.ApplicationSettings(main);
                XPAD.MainActivity.AppActivity = main;
                MIRITIA.LogManager.Initialization(main, XPAD.MainActivity.AppDataFolder, XPAD.MainActivity.APP_VERSION);
                Android.Content.Res.AssetManager.Install(typeof(XPAD.MainActivity).Assembly);
                new XPAD.Instruments.InstrumentsProfiles();
            }
            // The language manager is process-wide; tests that load other files share the collection "LanguageFiles".
            MIRITIA.LanguageManager.InitializeLanguageManager(typeof(XPAD.MainActivity).Assembly, "Resources.Strings", "en");
            return new CommandLineInvoker();
        }

        /// <summary>Runs the inputs with the storage root as the process's folder: the file chooser lists storage/emulated
        /// under it, which on a device is "/".</summary>
        public static void InStorageRoot(System.Action inputs)
        {
            string cwd = System.IO.Directory.GetCurrentDirectory();
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Android.OS.Environment.Root, "storage", "emulated"));
            System.IO.Directory.SetCurrentDirectory(Android.OS.Environment.Root);
            try { inputs(); }
            finally { System.IO.Directory.SetCurrentDirectory(cwd); }
        }
    }
}
