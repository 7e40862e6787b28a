// Stand-in for the Android platform: java.io byte streams over .NET streams. Read gives -1 at
// the end, as in Java.
using System.IO;

namespace Java.IO
{
    public partial class FileDescriptor : Java.Lang.Object { }

    public abstract partial class InputStream : Java.Lang.Object
    {
        public abstract int Read();
        public virtual int Read(byte[] b) => Read(b, 0, b.Length);
        /// <summary>
        /// Offsets are not checked up front. Java throws IndexOutOfBoundsException before reading,
        /// while here an array index fault can come after some bytes were already consumed.
        /// </summary>
        public virtual int Read(byte[] b, int off, int len)
        {
            int i = 0;
            for (; i < len; i++)
            {
                int c = Read();
                if (c < 0)
                    break;
                b[off + i] = (byte)c;
            }
            return i == 0 && len > 0 ? -1 : i;
        }
        public virtual void Close() { }
    }

    public abstract partial class OutputStream : Java.Lang.Object
    {
        public abstract void Write(int b);
        public virtual void Write(byte[] b) => Write(b, 0, b.Length);
        /// <summary>
        /// Unlike Java, bad off or len are not rejected before writing, so some bytes may be
        /// written before the index fault.
        /// </summary>
        public virtual void Write(byte[] b, int off, int len)
        {
            for (int i = 0; i < len; i++)
                Write(b[off + i]);
        }
        public virtual void Flush() { }
        public virtual void Close() { }
    }

    /// <summary>An InputStream over a .NET stream.</summary>
    public partial class StreamInputStream : InputStream
    {
        protected readonly Stream stream;
        public StreamInputStream(Stream stream) { this.stream = stream; }
        public override int Read() => stream.ReadByte();
        public override int Read(byte[] b, int off, int len)
        {
            if (len == 0)
                return 0;
            int n = stream.Read(b, off, len);
            return n == 0 ? -1 : n;
        }
        public override void Close() => stream.Dispose();
    }

    /// <summary>An OutputStream over a .NET stream.</summary>
    public partial class StreamOutputStream : OutputStream
    {
        protected readonly Stream stream;
        public StreamOutputStream(Stream stream) { this.stream = stream; }
        public override void Write(int b) => stream.WriteByte((byte)b);
        public override void Write(byte[] b, int off, int len) => stream.Write(b, off, len);
        public override void Flush() => stream.Flush();
        public override void Close() => stream.Dispose();
    }

    public partial class FileInputStream : StreamInputStream
    {
        public FileInputStream(string name) : base(Open(name)) { }
        public FileInputStream(File file) : this(file.AbsolutePath) { }
        static Stream Open(string name)
        {
            try { return new FileStream(name, FileMode.Open, FileAccess.Read); }
            catch (System.IO.IOException e) { throw new FileNotFoundException(name + ": " + e.Message); }
            catch (System.UnauthorizedAccessException e) { throw new FileNotFoundException(name + ": " + e.Message); }
        }
    }

    public partial class FileOutputStream : StreamOutputStream
    {
        /// <summary>
        /// Opening failures surface here as .NET's IOException or UnauthorizedAccessException, not
        /// as the FileNotFoundException Java throws.
        /// </summary>
        public FileOutputStream(string name) : this(name, false) { }
        // Unbuffered, as Java's: each write reaches the file at once, closed or not.
        public FileOutputStream(string name, bool append) : base(new FileStream(name, append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.Read, 1)) { }
        public FileOutputStream(File file) : this(file.AbsolutePath, false) { }
    }
}
