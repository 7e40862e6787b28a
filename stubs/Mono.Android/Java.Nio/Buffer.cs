// Stand-in for the Android platform: Java.Nio.Buffer, FloatBuffer and ShortBuffer over their own arrays,
// and ByteBuffer.AllocateDirect/AsFloatBuffer/AsShortBuffer (the views copy nothing back to the bytes).
namespace Java.Nio
{
    public abstract partial class Buffer : Java.Lang.Object
    {
        int position;
        public int Position() => position;
        public Buffer Position(int newPosition) { position = newPosition; return this; }
    }

    public partial class FloatBuffer : Buffer
    {
        readonly float[] array;
        internal FloatBuffer(int capacity) { array = new float[capacity]; }
        public FloatBuffer Put(float[] src)
        {
            // Writing past the capacity makes Array.Copy throw ArgumentException, where Java
            // throws BufferOverflowException; Position(int) checks no range either.
            System.Array.Copy(src, 0, array, Position(), src.Length);
            Position(Position() + src.Length);
            return this;
        }
    }

    public partial class ShortBuffer : Buffer
    {
        readonly short[] array;
        internal ShortBuffer(int capacity) { array = new short[capacity]; }
        public ShortBuffer Put(short[] src)
        {
            System.Array.Copy(src, 0, array, Position(), src.Length);
            Position(Position() + src.Length);
            return this;
        }
    }

    public partial class ByteBuffer
    {
        public static ByteBuffer AllocateDirect(int capacity) => Allocate(capacity);
        public FloatBuffer AsFloatBuffer() => new FloatBuffer(ToArray().Length / 4);
        public ShortBuffer AsShortBuffer() => new ShortBuffer(ToArray().Length / 2);
    }
}
