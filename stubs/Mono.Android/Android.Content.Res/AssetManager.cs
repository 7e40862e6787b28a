// Stand-in for the Android platform: AssetManager (the app's assets folder is empty here).
namespace Android.Content.Res
{
    public sealed partial class AssetManager : Java.Lang.Object
    {
        public System.IO.Stream Open(string fileName) => throw new Java.IO.FileNotFoundException(fileName);
        public string[] List(string path) => new string[0];
    }
}
