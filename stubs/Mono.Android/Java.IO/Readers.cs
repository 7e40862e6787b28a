// Stand-in for the Android platform: java.io character readers and the data output stream, over
// .NET streams (the byte streams Android hands out are .NET streams in Xamarin).
using System.IO;
using System.Text;

namespace Java.IO
{
    public abstract partial class Reader : Java.Lang.Object
    {
        public abstract int Read(char[] cbuf, int off, int len);
        public virtual int Read() { var c = new char[1]; return Read(c, 0, 1) <= 0 ? -1 : c[0]; }
        public virtual void Close() { }
    }

    public partial class InputStreamReader : Reader
    {
        internal readonly StreamReader reader;
        public InputStreamReader(Stream @in) { reader = new StreamReader(@in, Encoding.UTF8); }
        public InputStreamReader(Stream @in, string charsetName) { reader = new StreamReader(@in, Encoding.GetEncoding(charsetName)); }
        public override int Read(char[] cbuf, int off, int len) { int n = reader.Read(cbuf, off, len); return n == 0 && len > 0 ? -1 : n; }
        public override void Close() => reader.Dispose();
    }

    public partial class BufferedReader : Reader
    {
        readonly Reader source;
        public BufferedReader(Reader @in) { source = @in; }
        public BufferedReader(Reader @in, int size) : this(@in) { }
        public override int Read(char[] cbuf, int off, int len) => source.Read(cbuf, off, len);
        /// <summary>The next line without its end, or null at the end of the text.</summary>
        public string ReadLine()
        {
            if (source is InputStreamReader isr) return isr.reader.ReadLine();
            var sb = new StringBuilder();
            int c;
            while ((c = source.Read()) >= 0 && c != '\n') if (c != '\r') sb.Append((char)c);
            return c < 0 && sb.Length == 0 ? null : sb.ToString();
        }
        public override void Close() => source.Close();
    }

    public partial class DataOutputStream : Java.Lang.Object
    {
        readonly Stream @out;
        public DataOutputStream(Stream @out) { this.@out = @out; }
        /// <summary>Each character as one byte (its low eight bits), as Java's writeBytes.</summary>
        public void WriteBytes(string s) { foreach (char c in s) @out.WriteByte((byte)c); }
        public void Write(byte[] b, int off, int len) => @out.Write(b, off, len);
        public void Flush() => @out.Flush();
        public void Close() => @out.Flush();
    }
}
