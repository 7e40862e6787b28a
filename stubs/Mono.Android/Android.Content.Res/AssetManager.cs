// Stand-in for the Android platform: AssetManager. The app's assets are the files installed in the
// folder data/app/assets under the storage root (see Environment), where the host installs them; a name missing
// there is not found.
namespace Android.Content.Res
{
    public sealed partial class AssetManager : Java.Lang.Object
    {
        static string Root => Android.OS.Environment.AppFolder("assets").AbsolutePath;

        public System.IO.Stream Open(string fileName)
        {
            string path = System.IO.Path.Combine(Root, fileName);
            if (!System.IO.File.Exists(path))
                throw new Java.IO.FileNotFoundException(fileName);
            return System.IO.File.OpenRead(path);
        }

        /// <summary>Installs an app's assets (its embedded resources named assets/...) where they are read, as a device
        /// does when it installs the app; other files there (FileSimulation's recordings) stay.</summary>
        public static void Install(System.Reflection.Assembly app)
        {
            foreach (var name in app.GetManifestResourceNames())
                if (name.StartsWith("assets/"))
                {
                    string path = System.IO.Path.Combine(Root, name.Substring("assets/".Length));
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
                    using (var from = app.GetManifestResourceStream(name)) using (var to = System.IO.File.Create(path)) from.CopyTo(to);
                }
        }

        public string[] List(string path)
        {
            string dir = System.IO.Path.Combine(Root, path ?? "");
            if (!System.IO.Directory.Exists(dir))
                return new string[0];
            return System.Array.ConvertAll(System.IO.Directory.GetFileSystemEntries(dir), System.IO.Path.GetFileName);
        }
    }
}
