// Stand-in for the Android platform: AssetManager.OpenFd, the descriptor of an installed asset (no sound device reads it).
namespace Android.Content.Res
{
    public sealed partial class AssetManager
    {
        public AssetFileDescriptor OpenFd(string fileName)
        {
            string path = System.IO.Path.Combine(Root, fileName);
            if (!System.IO.File.Exists(path))
                throw new Java.IO.FileNotFoundException(fileName);
            return new AssetFileDescriptor(new Java.IO.FileDescriptor(), 0, new System.IO.FileInfo(path).Length);
        }
    }
}
