// Stand-in for the Android platform: AssetFileDescriptor, a slice of a file.
namespace Android.Content.Res
{
    public partial class AssetFileDescriptor : Java.Lang.Object
    {
        public AssetFileDescriptor(Java.IO.FileDescriptor fd, long startOffset, long length) { FileDescriptor = fd; StartOffset = startOffset; Length = length; }
        public Java.IO.FileDescriptor FileDescriptor { get; }
        public long StartOffset { get; }
        public long Length { get; }
        public void Close() { }
    }
}
