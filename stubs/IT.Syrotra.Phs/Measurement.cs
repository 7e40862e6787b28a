// Stand-in for the binding of the photogrammetry library's measurement on aligned photos (libphs), which was
// not shipped. No Java library is behind it: every call returns its type's default (no projection, no measure,
// no frustum), as the binding's calls do here.
namespace IT.Syrotra.Rgls
{
    public class Measurement : global::Java.Lang.Object
    {
        /// <param name="sessionPath">The session folder holding the aligned photos.</param>
        /// <param name="photoList">The photo file names joined in one string.</param>
        public Measurement(string sessionPath, string photoList)
        {
        }

        public double[] GroundProject(int photo, double[] groundPos)
        {
            return null;
        }

        public double[] Project(int x, int y, int candidateX, int candidateY, int fromPhoto, int toPhoto)
        {
            return null;
        }

        public Measure TakeMeasure(int x, int y, int photo, int otherPhoto)
        {
            return null;
        }

        public Measure TakeMeasure2(int x, int y, int photo)
        {
            return null;
        }

        public double[] TakeManualMeasure(int x, int y, double otherX, double otherY, int fromPhoto, int toPhoto)
        {
            return null;
        }

        public double[] AlignePointsProject(int photo)
        {
            return null;
        }

        public double[] CameraFrustum(int photo)
        {
            return null;
        }
    }
}
