// Stand-in for the Android platform: an EGL frame buffer configuration handed to a renderer.
namespace Javax.Microedition.Khronos.Egl
{
    public partial class EGLConfig : Java.Lang.Object
    {
    }
}
