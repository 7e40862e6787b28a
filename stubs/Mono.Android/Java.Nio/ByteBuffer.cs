// Stand-in for the Android platform: Java.Nio.ByteBuffer (absolute reads of a wrapped array in the
// buffer's byte order) and ByteOrder.
using System;

namespace Java.Nio
{
    public sealed partial class ByteOrder : Java.Lang.Object
    {
        ByteOrder(bool little) { IsLittle = little; }
        internal bool IsLittle { get; }
        public static ByteOrder BigEndian { get; } = new ByteOrder(false);
        public static ByteOrder LittleEndian { get; } = new ByteOrder(true);
        public static ByteOrder NativeOrder() => BitConverter.IsLittleEndian ? LittleEndian : BigEndian;
    }

    public partial class ByteBuffer : Java.Lang.Object
    {
        readonly byte[] array;
        ByteOrder order = ByteOrder.BigEndian;
        ByteBuffer(byte[] array) { this.array = array; }

        public static ByteBuffer Wrap(byte[] array) => new ByteBuffer(array);
        public static ByteBuffer Allocate(int capacity) => new ByteBuffer(new byte[capacity]);
        public ByteBuffer Order(ByteOrder bo) { order = bo; return this; }
        public ByteOrder Order() => order;
        public byte[] ToArray() => array;

        byte[] Take(int index, int n)
        {
            byte[] b = new byte[n];
            // An index too near the end makes Array.Copy throw ArgumentException, where Java
            // throws IndexOutOfBoundsException.
            Array.Copy(array, index, b, 0, n);
            if (order.IsLittle != BitConverter.IsLittleEndian) Array.Reverse(b);
            return b;
        }
        public sbyte Get(int index) => (sbyte)array[index];
        public short GetShort(int index) => BitConverter.ToInt16(Take(index, 2), 0);
        public int GetInt(int index) => BitConverter.ToInt32(Take(index, 4), 0);
        public long GetLong(int index) => BitConverter.ToInt64(Take(index, 8), 0);
        public float GetFloat(int index) => BitConverter.ToSingle(Take(index, 4), 0);
        public double GetDouble(int index) => BitConverter.ToDouble(Take(index, 8), 0);
    }
}
