// Stand-in for the Android platform: BufferedInputStream over a .NET stream (the binding's form).
using System.IO;

namespace Java.IO
{
    public partial class BufferedInputStream : StreamInputStream
    {
        public BufferedInputStream(Stream @in) : base(new BufferedStream(@in)) { }
    }
}
