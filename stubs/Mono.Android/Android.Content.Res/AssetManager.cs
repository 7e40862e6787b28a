// Stand-in for the Android platform: AssetManager. The app's assets are the files installed in the
// folder data/app/assets under the storage root (see Environment); a name missing there is not found.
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

        public string[] List(string path)
        {
            string dir = System.IO.Path.Combine(Root, path ?? "");
            if (!System.IO.Directory.Exists(dir))
                return new string[0];
            return System.Array.ConvertAll(System.IO.Directory.GetFileSystemEntries(dir), System.IO.Path.GetFileName);
        }
    }
}
