/*
 * Wraps an OpenGL ES 2.0 surface around a GL3DRenderer and turns touch input and public view
 * commands into renderer calls, each followed by RequestRender, because the surface draws only
 * when asked. The renderer calls back into the view through three events. Scene extents come from
 * OnGetSceneParameters subscribers, entity loading is forwarded to OnLoadEntities, and after each
 * draw the rotation angles are copied to an optional second view set with SetAxisSurfaceView.
 * One-finger drags rotate, two-finger pinches zoom by the ratio of finger spacings, and a double
 * tap recenters on the tapped point. Many methods use mRenderer without a null check, so they
 * should not be called after Dispose.
 */
using System;
using System.Collections.Generic;
using MIRITIA.Core;
using Android.Content;
using Android.Opengl;
using Android.Util;
using Android.Views;
using Android.Graphics;

namespace MIRITIA.Cad
{
    public class GL3DSurfaceView : GLSurfaceView
    {
        // View mode definition
        private const int NONE = 0;
        /// <summary>
        /// These are the states of the mode field. DRAG is set when the first finger goes down;
        /// ZOOM is set only once a second finger is more than 10 pixels from the first.
        /// </summary>
        private const int DRAG = 1;
        private const int ZOOM = 2;
        /// <summary>
        /// Finger movement in pixels is multiplied by this before it reaches RotateView, so a
        /// 100-pixel drag becomes 56.25.
        /// </summary>
        private const float TOUCH_SCALE_FACTOR = 0.5625f;

        private GL3DRenderer mRenderer;
        private float mPreviousX;
        private float mPreviousY;
        /// <summary>
        /// When false, OnTouchEvent skips gesture detection, rotation, zoom and the OnTouch event,
        /// but still reports the event as consumed.
        /// </summary>
        private bool m_bAcceptTouchEvents;
        private float newDist; // When you touch the display with two fingers, it indicates the distance between the fingers
        /// <summary>
        /// Reset to 100 whenever a finger lifts. During a pinch it holds the previous spacing, so
        /// each Move zooms by the step since the last move rather than by the total.
        /// </summary>
        private float oldDist = 100f; // Reference of the distance of two fingers
        int mode;  // Current mode, the initial value is NONE
        private bool m_bDisposed;
        /// <summary>
        /// Last extents reported by OnGetSceneParameters. It starts as the cube from -1 to 1 on
        /// each axis and keeps its value when no subscriber is attached.
        /// </summary>
        private Rectangle3D m_rectExtension;

        public event OnGetSceneParametersEventHandler OnGetSceneParameters;
        public event OnLoadEntitiesEventHandler OnLoadEntities;
        public event OnTouchEventHandler OnTouch;

        public GL3DSurfaceView(Context context)
            : base(context)
        {
            // Both constructors go through InitControl, so the view is configured the same way
            // whether it is created in code or from a layout.
            InitControl(context, null);
        }

        public GL3DSurfaceView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            InitControl(context, attrs);
        }

        // Initialise form render
        private void InitControl(Context context, IAttributeSet attrs)
        {
            m_bDisposed = false;
            // Set OpenGL Context Client Version
            base.SetEGLContextClientVersion(2);
            // GLSurfaceView accepts the client version and config chooser only before SetRenderer.
            // The config asks for 8 bits each of red, green, blue and alpha, with no depth or
            // stencil buffer.
            base.SetEGLConfigChooser(8, 8, 8, 8, 0, 0);
            this.Holder.SetFormat(Format.Rgba8888);

            // Set Renderer
            mRenderer = new GL3DRenderer(context);

            // The renderer's callbacks are attached before SetRenderer starts the GL thread, so
            // they are in place before the first frame.
            mRenderer.OnGetSceneParameters += new OnGetSceneParametersEventHandler(GetSceneParameters);
            mRenderer.OnLoadEntities += new OnLoadEntitiesEventHandler(LoadEntities);
            mRenderer.OnDrawCompleted += new OnDrawCompletedEventHandler(DrawCompleted);

            base.SetRenderer(mRenderer);
            m_bAcceptTouchEvents = true;
            m_axisSurfaceView = null;
            m_rectExtension = new Rectangle3D(-1.0, -1.0, -1.0, 1.0, 1.0, 1.0);

            // GLSurfaceView accepts the render mode only after SetRenderer. With WhenDirty, frames
            // are drawn only on RequestRender.
            RenderMode = Rendermode.WhenDirty;
            // Sets the background of the form to translucent, so that EGL's setting will work.
            this.Holder.SetFormat(Format.Translucent);
            // The detector is used only for double taps, which the listener forwards to DoubleTab.
            detectorgesture = new GestureDetector(context, new GestureListener(this));
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes a repeated call skip the cleanup. The renderer is disposed only on
            // explicit disposal, but the reference is cleared in both cases and the base class is
            // always called.
            if (!m_bDisposed)
            {
                if (disposing && mRenderer != null)
                {
                    mRenderer.Dispose();
                }
                mRenderer = null;
                m_bDisposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// An axis view's renderer is reached through this in ShowCurrentPosition and
        /// HideCurrentPosition.
        /// </summary>
        public GL3DRenderer GetRenderer()
        {
            return mRenderer;
        }

        #region "  Public Properties "

        public bool AcceptTouchEvents
        {
            get { return m_bAcceptTouchEvents; }
            set { m_bAcceptTouchEvents = value; }
        }

        public bool TransparentBackground
        {
            // Write-only and forwarded without RequestRender, so the change appears on the next
            // render.
            set { mRenderer.TransparentBackground = value; }
        }

        public bool AxisViewerOnly
        {
            set { mRenderer.AxisViewerOnly = value; }
        }

        #endregion

        #region "  Axis Surface View "

        private GL3DSurfaceView m_axisSurfaceView;
        /// <summary>
        /// The axis view mirrors this view's rotation after each draw and shows a north marker
        /// while a current position is shown; null turns both off.
        /// </summary>
        public void SetAxisSurfaceView(GL3DSurfaceView axisSurfView)
        {
            m_axisSurfaceView = axisSurfView;
        }

        #endregion

        #region "  Public Methods  "

        public void AddGLEntity(GLBasicEntity ent)
        {
            mRenderer.AddGLEntity(ent);
            RequestRender();
        }

        /// <summary>
        /// All entities are added before a single RequestRender, so the list is drawn once instead
        /// of once per entity.
        /// </summary>
        public void AddGLEntities(List<GLBasicEntity> lstEntities)
        {
            foreach (GLBasicEntity ent in lstEntities)
            {
                mRenderer.AddGLEntity(ent);
            }
            RequestRender();
        }

        public void ClearScene()
        {
            // No render is requested here, so the old scene stays on screen until the next render.
            mRenderer.ClearScene();
        }

        public void ZoomIn()
        {
            mRenderer.ZoomIn();
            RequestRender();
        }

        public void ZoomOut()
        {
            mRenderer.ZoomOut();
            RequestRender();
        }

        public void ZoomAll()
        {
            ZoomAllCalcScale();
            RequestRender();
        }

        /// <summary>
        /// The flag is set on GLTriangleShader rather than on this view's renderer, so every view
        /// using that class is affected.
        /// </summary>
        public bool Solid3D
        {
            set
            {
                GLTriangleShader.Solid3D = value;
                RequestRender();
            }
        }

        /// <summary>
        /// With bRender false, callers can change several settings and then render once.
        /// </summary>
        public void SetDisplayGrid(bool bShow, bool bRender)
        {
            mRenderer.ShowGrid = bShow;
            if (bRender)
            {
                RequestRender();
            }
        }

        public void SetPointsStyle(bool bBigPoints, bool bPointName, bool bRender)
        {
            mRenderer.BigPoints = bBigPoints;
            mRenderer.ShowPointName = bPointName;
            if (bRender)
            {
                RequestRender();
            }
        }

        /// <summary>
        /// Each preset passes three angles to SetAnglesView. Top is all zero; the side views set
        /// the second angle to -90 and turn the first; the isometric views set -45 and turn the
        /// third by 45, -45, 135 or -135.
        /// </summary>
        public void TopView()
        {
            mRenderer.SetAnglesView(0F, 0F, 0F);
            RequestRender();
        }

        public void FrontView()
        {
            mRenderer.SetAnglesView(0F, -90F, 0F);
            RequestRender();
        }

        public void BackView()
        {
            mRenderer.SetAnglesView(180F, -90F, 0F);
            RequestRender();
        }

        public void LeftView()
        {
            mRenderer.SetAnglesView(90F, -90F, 0F);
            RequestRender();
        }

        public void RightView()
        {
            mRenderer.SetAnglesView(-90F, -90F, 0F);
            RequestRender();
        }

        public void SWIsoView()
        {
            mRenderer.SetAnglesView(0F, -45F, 45F);
            RequestRender();
        }

        public void SEIsoView()
        {
            mRenderer.SetAnglesView(0F, -45F, -45F);
            RequestRender();
        }

        public void NEIsoView()
        {
            mRenderer.SetAnglesView(0F, -45F, -135F);
            RequestRender();
        }

        public void NWIsoView()
        {
            mRenderer.SetAnglesView(0F, -45F, 135F);
            RequestRender();
        }

        /// <summary>
        /// Returns false and does nothing until the renderer reports Ready. A Z without a value is
        /// taken as 0.0. Unlike SetCurrentPoint, no render is requested.
        /// </summary>
        public bool SetTargetPosition(double dX, double dY, XDouble dZ)
        {
            if (mRenderer != null && mRenderer.Ready)
            {
                if (!dZ.IsValue)
                {
                    dZ.Value = 0.0;
                }
                mRenderer.SetTargetPosition((float)dX, (float)dY, (float)dZ.Value);
                return true;
            }

            return false;
        }

        public void ResetTargetPosition()
        {
            if (mRenderer != null)
            {
                mRenderer.ResetTargetPosition();
            }
        }

        public bool SetCurrentPoint(double dX, double dY, XDouble dZ, string sName)
        {
            if (mRenderer != null && mRenderer.Ready)
            {
                if (!dZ.IsValue)
                {
                    dZ.Value = 0.0;
                }
                mRenderer.SetCurrentPoint((float)dX, (float)dY, (float)dZ.Value, sName);
                RequestRender();

                return true;
            }

            return false;
        }

        public void ResetCurrentPoint()
        {
            if (mRenderer != null)
            {
                mRenderer.ResetCurrentPoint();
            }
        }

        public void ShowCurrentPosition(double dX, double dY, XDouble dZ, double dDir, bool bInAccuracy, bool bConnectToCurrentPoint)
        {
            if (mRenderer != null && mRenderer.Ready)
            {
                if (!dZ.IsValue)
                {
                    dZ.Value = 0.0;
                }

                // The render and the north marker on the axis view follow only when
                // SetCurrentPositionAndDirection returns true.
                if (mRenderer.SetCurrentPositionAndDirection((float)dX, (float)dY, (float)dZ.Value, (float)dDir, bInAccuracy, bConnectToCurrentPoint))
                {
                    if (m_axisSurfaceView != null)
                    {
                        m_axisSurfaceView.GetRenderer().ShowNorthDirection = true;
                    }
                    RequestRender();
                }
            }
        }

        public void HideCurrentPosition()
        {
            if (mRenderer != null && mRenderer.Ready)
            {
                mRenderer.ResetCurrentPositionAndDirection();
                // Recentering at the origin also undoes any center set by a double tap.
                mRenderer.SetCenterView(0F, 0F, 0F);
                mRenderer.ShowCurrentPosition = false;
                if (m_axisSurfaceView != null)
                {
                    m_axisSurfaceView.GetRenderer().ShowNorthDirection = false;
                }

                RequestRender();
            }
        }

        public void Regen()
        {
            mRenderer.ReloadData();
            RequestRender();
        }

        #endregion

        #region "  Private Methods  "

        /// <summary>
        /// Called by the renderer. With a subscriber, the reported extents are cached for zoom
        /// calculations; without one, the unit cube is returned and the cache is left as it was.
        /// </summary>
        private void GetSceneParameters(out Rectangle3D rectExtension)
        {
            // set up the world rect that should be seen on screen
            if (OnGetSceneParameters != null)
            {
                OnGetSceneParameters(out rectExtension);

                m_rectExtension = rectExtension;
            }
            else
            {
                rectExtension = new Rectangle3D(-1.0, -1.0, -1.0, 1.0, 1.0, 1.0);
            }
        }

        private void LoadEntities(GL3DRenderer renderer, List<GLBasicEntity> lstEntities)
        {
            // Entities are loaded only when a subscriber exists, and the zoom scale is recomputed
            // right after.
            if (OnLoadEntities != null)
            {
                OnLoadEntities(renderer, lstEntities);
                ZoomAllCalcScale();
            }
        }

        private void ZoomAllCalcScale()
        {
            float fRatio = (float)this.Width / (float)this.Height;
            float zoomScaleX = (float)(this.Height / (m_rectExtension.Y2 - m_rectExtension.Y1) / 250.0);
            float zoomScaleY = (float)(this.Width / (m_rectExtension.X2 - m_rectExtension.X1) / 250.0);
            zoomScaleX = 1.0f;
            zoomScaleY = 1.0f;

            // ZoomScale receives the smaller of the two scales, and both are set to 1.0 just
            // before this call.
            mRenderer.ZoomScale((float)Math.Min(zoomScaleX, zoomScaleY));
        }

        #endregion

        #region "  Touch Events  "

        /// <summary>
        /// Holds the parent view so the detector's double-tap callback can reach DoubleTab; other
        /// gestures keep the base class behaviour.
        /// </summary>
        private class GestureListener : GestureDetector.SimpleOnGestureListener
        {
            private GL3DSurfaceView m_parent;

            public GestureListener(GL3DSurfaceView parent)
            {
                m_parent = parent;
            }

            public override bool OnDoubleTap(MotionEvent e)
            {
                m_parent.DoubleTab(e);
                return base.OnDoubleTap(e);
            }
        }
        private GestureDetector detectorgesture;
        /// <summary>
        /// The gesture detector sees each event first, then the drag or zoom state is updated, then
        /// the position is recorded and OnTouch is raised. Returning true keeps the rest of the
        /// gesture coming to this view.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (m_bAcceptTouchEvents)
            {
                detectorgesture.OnTouchEvent(e);  //  Pass the touch event to GestureDetector

                float x = e.GetX();
                float y = e.GetY();
                // Get the direction of the touch within the device
                switch (e.Action)
                {
                    case MotionEventActions.Down:  // Touch down
                        mode = DRAG;
                        break;
                    case MotionEventActions.Pointer2Down: // The second finger touches
                        // The spacing is measured between pointers 0 and 1. For example, fingers
                        // at (0,0) and (30,40) are 50 pixels apart, which is above 10, so the mode
                        // becomes ZOOM.
                        oldDist = (float)this.spacing(e);
                        if (oldDist > 10F)
                        {
                            mode = ZOOM;
                        }
                        break;
                    case MotionEventActions.PointerDown:
                        oldDist = (float)this.spacing(e);
                        if (oldDist > 10F)
                        {
                            mode = ZOOM;
                        }
                        break;
                    case MotionEventActions.PointerUp: // second finger is lifted
                        // Lifting any finger ends the gesture. Later moves of the remaining finger
                        // do nothing until it is lifted and pressed again.
                        mode = NONE;
                        oldDist = 100f;
                        break;
                    case MotionEventActions.Up:
                        mode = NONE;
                        oldDist = 100f;
                        break;
                    case MotionEventActions.Move:  // Moving
                        //    ' Multi-point
                        if (e.PointerCount > 1 && mode == ZOOM)
                        {
                            newDist = this.spacing(e);
                            if (newDist > 10F)
                            {
                                // For example, a spacing that grows from 100 to 120 gives
                                // Zoom(1.2). The next move is then compared with 120.
                                float dResult = (float)(newDist / oldDist);
                                mRenderer.Zoom(dResult);
                                RequestRender();

                                oldDist = newDist;
                            }
                        }
                        else if (mode == DRAG)
                        {
                            // The previous position is saved on every event, including Down, so
                            // the first Move is measured from the touch-down point.
                            float dx = (x - mPreviousX) * TOUCH_SCALE_FACTOR;  // Calculate the distance of the finger movement on the x axis
                            float dy = (y - mPreviousY) * TOUCH_SCALE_FACTOR;  // Calculate the distance of the finger movement on the y axis
                            mRenderer.RotateView(dx, dy);  // Calculate the rotation angle of the spin box's spin
                            RequestRender();  // Request to re-render
                        }
                        break;
                    case MotionEventActions.Cancel:
                        break;
                    case MotionEventActions.Outside:
                        break;
                }

                mPreviousX = x;  // Record the current x-position
                mPreviousY = y;  // Record the current y position

                if (OnTouch != null)
                {
                    OnTouch(e);
                }
            }

            return true;
        }

        /// <summary>
        /// Does nothing while the current position is shown. Screen Y grows downward, so it is
        /// flipped before CalculateCoords maps it to view coordinates; on an 800-pixel-high view, a
        /// tap at y=100 becomes 700.
        /// </summary>
        public void DoubleTab(MotionEvent e)
        {
            if (!mRenderer.ShowCurrentPosition)
            {
                float x = e.GetX();
                float y = (this.Height - e.GetY());
                float xView, yView;
                mRenderer.CalculateCoords(x, y, out xView, out yView);

                mRenderer.SetCenterView(xView, yView, 0.0f);
                RequestRender();
            }
        }

        /// <summary>
        /// Raised by the renderer after a draw. The angles are written straight into the axis
        /// view's renderer fields, and that view is asked to render so its axes follow this view's
        /// rotation.
        /// </summary>
        public void DrawCompleted(float dAngX, float dAngY, float dAngZ)
        {
            if (m_axisSurfaceView != null)
            {
                m_axisSurfaceView.mRenderer.mAngleX = dAngX;
                m_axisSurfaceView.mRenderer.mAngleY = dAngY;
                m_axisSurfaceView.mRenderer.mAngleZ = dAngZ;
                m_axisSurfaceView.RequestRender();
            }
        }

        /// <summary>
        /// Straight-line distance in pixels between the first two pointers of the event.
        /// </summary>
        private float spacing(MotionEvent e)
        {
            float x = e.GetX(0) - e.GetX(1);
            float y = e.GetY(0) - e.GetY(1);
            return (float)Math.Sqrt(x * x + y * y);
        }
        #endregion
    }

}
