// Stand-in for the Android platform: Java.IO.ObjectOutputStream and ObjectInputStream over a .NET
// stream. Primitives are written as Java's DataOutput writes them (big-endian, UTF as a 2-byte
// length and the UTF-8 bytes). An object is written as its managed type name followed by what its
// [Export("writeObject")] method writes, and read back through a new instance's
// [Export("readObject")] method; as in Java, each class of the object runs its own method, the
// base class first. No Java fields stand behind DefaultWriteObject/DefaultReadObject.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Java.IO
{
    public partial class ObjectOutputStream : Java.Lang.Object
    {
        readonly Stream stream;
        public ObjectOutputStream(Stream output) { stream = output; }

        void Put(byte[] b) { if (BitConverter.IsLittleEndian) Array.Reverse(b); stream.Write(b, 0, b.Length); }
        public void DefaultWriteObject() { }
        public void WriteBoolean(bool v) => stream.WriteByte(v ? (byte)1 : (byte)0);
        public void WriteByte(int v) => stream.WriteByte((byte)v);
        public void WriteShort(int v) => Put(BitConverter.GetBytes((short)v));
        public void WriteInt(int v) => Put(BitConverter.GetBytes(v));
        public void WriteLong(long v) => Put(BitConverter.GetBytes(v));
        public void WriteFloat(float v) => Put(BitConverter.GetBytes(v));
        public void WriteDouble(double v) => Put(BitConverter.GetBytes(v));
        public void WriteUTF(string s)
        {
            if (s == null) throw new Java.Lang.NullPointerException();
            // This is plain UTF-8 with no length check. Java writes modified UTF-8 and throws for
            // more than 65535 encoded bytes, while WriteShort here silently truncates the length.
            byte[] b = Encoding.UTF8.GetBytes(s);
            WriteShort(b.Length);
            stream.Write(b, 0, b.Length);
        }
        public void WriteObject(Java.Lang.Object obj)
        {
            WriteBoolean(obj != null);
            if (obj == null) return;
            WriteUTF(obj.GetType().AssemblyQualifiedName);
            ObjectStreams.Run(obj, "writeObject", this);
        }
        public void Flush() => stream.Flush();
        public void Close() => stream.Close();
    }

    public partial class ObjectInputStream : Java.Lang.Object
    {
        readonly Stream stream;
        public ObjectInputStream(Stream input) { stream = input; }

        byte[] Take(int n)
        {
            byte[] b = new byte[n];
            int read = 0;
            while (read < n)
            {
                int r = stream.Read(b, read, n - read);
                if (r <= 0) throw new EOFException();
                read += r;
            }
            return b;
        }
        byte[] TakeNumber(int n) { byte[] b = Take(n); if (BitConverter.IsLittleEndian) Array.Reverse(b); return b; }
        public void DefaultReadObject() { }
        public bool ReadBoolean() => Take(1)[0] != 0;
        public short ReadShort() => BitConverter.ToInt16(TakeNumber(2), 0);
        public int ReadInt() => BitConverter.ToInt32(TakeNumber(4), 0);
        public long ReadLong() => BitConverter.ToInt64(TakeNumber(8), 0);
        public float ReadFloat() => BitConverter.ToSingle(TakeNumber(4), 0);
        public double ReadDouble() => BitConverter.ToDouble(TakeNumber(8), 0);
        public string ReadUTF() => Encoding.UTF8.GetString(Take((ushort)ReadShort()));
        public Java.Lang.Object ReadObject()
        {
            if (!ReadBoolean()) return null;
            // An unknown name throws .NET's type-load exception, not Java's
            // ClassNotFoundException.
            Type type = Type.GetType(ReadUTF(), true);
            // This runs the class's own parameterless constructor. Java instead runs only the
            // no-argument constructor of the first non-serializable superclass.
            var obj = (Java.Lang.Object)Activator.CreateInstance(type, true);
            ObjectStreams.Run(obj, "readObject", this);
            return obj;
        }
        public void Close() => stream.Close();
    }

    public partial class EOFException : IOException
    {
        public EOFException() { }
        public EOFException(string message) : base(message) { }
    }

    static class ObjectStreams
    {
        /// <summary>Runs, base class first, each class's own method exported under the Java name.</summary>
        internal static void Run(Java.Lang.Object obj, string javaName, Java.Lang.Object stream)
        {
            var chain = new System.Collections.Generic.List<Type>();
            for (Type t = obj.GetType(); t != null && t != typeof(Java.Lang.Object); t = t.BaseType)
                chain.Insert(0, t);
            foreach (Type t in chain)
                t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name == javaName)
                    ?.Invoke(obj, new object[] { stream });
        }
    }
}

namespace Java.Lang
{
    public partial class ClassNotFoundException : ReflectiveOperationException
    {
        public ClassNotFoundException() { }
        public ClassNotFoundException(string message) : base(message) { }
    }

    public partial class ReflectiveOperationException : Exception
    {
        public ReflectiveOperationException() { }
        public ReflectiveOperationException(string message) : base(message) { }
    }

    public partial class NullPointerException : RuntimeException
    {
        public NullPointerException() { }
        public NullPointerException(string message) : base(message) { }
    }

    public partial class SecurityException : RuntimeException
    {
        public SecurityException() { }
        public SecurityException(string message) : base(message) { }
    }
}
