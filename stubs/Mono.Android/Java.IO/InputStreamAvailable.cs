// Stand-in for the Android platform: InputStream.Available (bytes readable without blocking: what
// the stream holds beyond its position when it knows its length, else 0).
namespace Java.IO
{
    public abstract partial class InputStream
    {
        public virtual int Available() => 0;
    }

    public partial class StreamInputStream
    {
        public override int Available() => stream.CanSeek ? (int)System.Math.Max(0, stream.Length - stream.Position) : 0;
    }
}
