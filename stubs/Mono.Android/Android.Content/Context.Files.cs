// Stand-in for the Android platform: a context's private files (in its files folder on this
// machine), its content resolver and its permission check.
using System.IO;

namespace Android.Content
{
    public abstract partial class Context
    {
        public const string ActivityService = "activity";

        public virtual Stream OpenFileOutput(string name, FileCreationMode mode)
            => new FileStream(Path.Combine(FilesDir.AbsolutePath, name), (mode & FileCreationMode.Append) != 0 ? FileMode.Append : FileMode.Create, FileAccess.Write);

        /// <summary>Throws FileNotFoundException (a Java.IO.IOException on Android) when the file is missing.</summary>
        public virtual Stream OpenFileInput(string name)
            => new FileStream(Path.Combine(FilesDir.AbsolutePath, name), FileMode.Open, FileAccess.Read);

        public virtual ContentResolver ContentResolver => ContentResolver.Instance;

        /// <summary>The app holds the permissions it declares.</summary>
        public virtual Android.Content.PM.Permission CheckSelfPermission(string permission) => Android.Content.PM.Permission.Granted;
    }

    public partial class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
    }
}
