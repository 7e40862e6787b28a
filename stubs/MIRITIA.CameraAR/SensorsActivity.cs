// Stand-in for the augmented-reality camera module MIRITIA.CameraAR: the receiver whose position the
// camera view would follow.
namespace MIRITIA.CameraAR
{
    public class SensorsActivity : Android.App.Activity
    {
        public static MIRITIA.Instruments.GPS.GPSReceiver GPS;
    }
}
