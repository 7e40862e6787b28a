// Stand-in for the Android platform: GLSurfaceView keeps its settings and renderer; with no display no
// surface is created, so the renderer's callbacks are never run by it and nothing is drawn.
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Javax.Microedition.Khronos.Egl;
using Javax.Microedition.Khronos.Opengles;

namespace Android.Opengl
{
    public enum Rendermode { WhenDirty = 0, Continuously = 1 }

    public partial class GLSurfaceView : SurfaceView
    {
        public interface IRenderer : IDisposable
        {
            void OnSurfaceCreated(IGL10 gl, EGLConfig config);
            void OnSurfaceChanged(IGL10 gl, int width, int height);
            void OnDrawFrame(IGL10 gl);
        }

        public GLSurfaceView(Context context) : base(context) { }
        public GLSurfaceView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public IRenderer Renderer { get; private set; }
        public int EGLContextClientVersion { get; private set; }
        public Rendermode RenderMode { get; set; } = Rendermode.Continuously;
        /// <summary>Frames asked for with RequestRender; none is drawn.</summary>
        public int RequestedRenders { get; private set; }

        public void SetEGLContextClientVersion(int version) { EGLContextClientVersion = version; }
        public void SetEGLConfigChooser(int redSize, int greenSize, int blueSize, int alphaSize, int depthSize, int stencilSize) { }
        public void SetRenderer(IRenderer renderer) { Renderer = renderer; }
        public void RequestRender() { RequestedRenders++; }
        public virtual void OnPause() { }
        public virtual void OnResume() { }
    }
}
