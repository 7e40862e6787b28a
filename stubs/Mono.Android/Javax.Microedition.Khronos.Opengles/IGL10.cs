// Stand-in for the Android platform: the OpenGL ES 1.0 interface handed to a renderer; no GL is behind it.
namespace Javax.Microedition.Khronos.Opengles
{
    public partial interface IGL10
    {
    }
}
