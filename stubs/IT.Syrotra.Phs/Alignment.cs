// Stand-in for the binding of the photogrammetry library's photo alignment (libphs), which was not shipped.
// No Java library is behind it: its constants are their type's default, and Run, which would align the
// session's photos on the control points, returns null (no statistics), as every call of this binding
// returns its type's default.
namespace IT.Syrotra.Rgls
{
    public class Alignment : global::Java.Lang.Object
    {
        public const string CALIBRATION_PREFIX = "";
        public const string CALIBRATION_FULL_SUFFIX = "";
        public const string CALIBRATION_MED_SUFFIX = "";
        public const string STRING_PHOTO_LIST_SEPARATOR = "";
        public const int PARAMS_INNER_ORIENT = 0;
        public const int STATISTICS_MEAN_ERRROR_CONTROL_PTS = 0;
        public const int STATISTICS_MEAN_RESIDUAL_ERROR_LEVEL_2 = 0;
        public const int STATISTICS_NUMBER_PHOTOS_AFT_AORT = 0;

        /// <param name="sessionPath">The session folder holding the photos.</param>
        /// <param name="photoList">The photo file names joined in one string.</param>
        public Alignment(string sessionPath, string photoList)
        {
        }

        public void SetCamera(PinholeCameraModel camera)
        {
        }

        public void SetExternalCalib(double[] calibration)
        {
        }

        public void SetControlPoints(double[] points)
        {
        }

        public double[] Run()
        {
            return null;
        }
    }
}
