// Stand-in for the binding of the photogrammetry library's pinhole camera model (libphs), which was not shipped.
// No Java library is behind it: the calibration values are taken and nothing reads them back.
namespace IT.Syrotra.Rgls
{
    public class PinholeCameraModel : global::Java.Lang.Object
    {
        public PinholeCameraModel()
        {
        }

        public void SetCameraParams(string p0, string p1, string p2)
        {
        }

        public void SetDistortionParams(float k1, float k2, float k3, float p1, float p2)
        {
        }

        public void SetDistortionParamsExt(float e, float invDegree, float irLimit, float c, float d)
        {
        }

        public void SetInnerParams(float b1, float b2, float limitDist, float l, int width, int height)
        {
        }
    }
}
