// Stand-in for the binding of the photogrammetry library's measure result (libphs), which was not shipped.
// Only Measurement hands one out, and without the library it hands out none.
namespace IT.Syrotra.Rgls
{
    public class Measure : global::Java.Lang.Object
    {
        public int Quality { get; }

        public double ReprojectionError { get; }

        public double[] GetCoord()
        {
            return null;
        }

        public double[] GetDiff()
        {
            return null;
        }
    }
}
