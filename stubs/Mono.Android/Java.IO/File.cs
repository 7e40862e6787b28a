// Stand-in for the Android platform: Java.IO.File over System.IO, ISerializable, IOException.
using System;
using System.Linq;

namespace Java.IO
{
    public interface ISerializable : Android.Runtime.IJavaObject { }

    public partial class File : Java.Lang.Object, ISerializable
    {
        readonly string path;
        public File(string path) { this.path = path ?? ""; }
        public File(string parent, string child) { path = System.IO.Path.Combine(parent ?? "", child); }
        public File(File parent, string child) { path = System.IO.Path.Combine(parent.path, child); }

        public string Path => path;
        public string AbsolutePath => System.IO.Path.GetFullPath(path);
        public string CanonicalPath => AbsolutePath;
        public File AbsoluteFile => new File(AbsolutePath);
        public string Name => System.IO.Path.GetFileName(path.TrimEnd('/'));
        /// <summary>
        /// Taken from the absolute path, so a bare relative name such as "a.txt" gets a parent
        /// here, where Java's getParent gives null.
        /// </summary>
        public string Parent => System.IO.Path.GetDirectoryName(AbsolutePath);
        public File ParentFile => Parent == null ? null : new File(Parent);
        public bool IsDirectory => System.IO.Directory.Exists(path);
        public bool IsFile => System.IO.File.Exists(path);
        public bool IsHidden => Name.StartsWith(".");
        public bool Exists() => IsFile || IsDirectory;
        /// <summary>
        /// Only existence is checked, unlike Java, which also checks the process's read or write
        /// permission.
        /// </summary>
        public bool CanRead() => Exists();
        public bool CanWrite() => Exists();
        public long Length() => IsFile ? new System.IO.FileInfo(path).Length : 0;
        public long LastModified() => Exists() ? new DateTimeOffset(System.IO.File.GetLastWriteTimeUtc(path)).ToUnixTimeMilliseconds() : 0;
        public long FreeSpace => new System.IO.DriveInfo(AbsolutePath).AvailableFreeSpace;
        public long TotalSpace => new System.IO.DriveInfo(AbsolutePath).TotalSize;
        public long UsableSpace => FreeSpace;
        /// <summary>
        /// CreateDirectory also makes missing parents, so Mkdir succeeds here where Java's mkdir
        /// gives false for a path whose parent does not exist.
        /// </summary>
        public bool Mkdir() { if (Exists()) return false; System.IO.Directory.CreateDirectory(path); return true; }
        public bool Mkdirs() => Mkdir();
        public bool CreateNewFile() { if (Exists()) return false; System.IO.File.WriteAllBytes(path, new byte[0]); return true; }
        public bool Delete()
        {
            if (IsFile) { System.IO.File.Delete(path); return true; }
            if (IsDirectory && !System.IO.Directory.EnumerateFileSystemEntries(path).Any()) { System.IO.Directory.Delete(path); return true; }
            return false;
        }
        public bool RenameTo(File dest)
        {
            try { if (IsDirectory) System.IO.Directory.Move(path, dest.path); else System.IO.File.Move(path, dest.path); return true; }
            catch (System.IO.IOException) { return false; }
        }
        public string[] List() => IsDirectory ? System.IO.Directory.GetFileSystemEntries(path).Select(System.IO.Path.GetFileName).ToArray() : null;
        public File[] ListFiles() => IsDirectory ? System.IO.Directory.GetFileSystemEntries(path).Select(p => new File(p)).ToArray() : null;
        public File[] ListFiles(IFileFilter filter) => ListFiles()?.Where(filter.Accept).ToArray();
        public Android.Net.Uri ToURI() => Android.Net.Uri.FromFile(this);
        public override string ToString() => path;
        /// <summary>
        /// Absolute paths are compared, so "a" and "./a" are equal here, while Java compares the
        /// abstract path strings.
        /// </summary>
        public override bool Equals(object obj) => obj is File f && f.AbsolutePath == AbsolutePath;
        public override int GetHashCode() => AbsolutePath.GetHashCode();
    }

    public interface IFileFilter : Android.Runtime.IJavaObject
    {
        bool Accept(File pathname);
    }

    public partial class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
        public IOException(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public partial class FileNotFoundException : IOException
    {
        public FileNotFoundException() { }
        public FileNotFoundException(string message) : base(message) { }
    }
}
