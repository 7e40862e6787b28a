using System;
using System.Collections.Generic;

using Android.Content;
using Android.Opengl;
using Android.Util;
using Java.Nio;
using Javax.Microedition.Khronos.Egl;
using Javax.Microedition.Khronos.Opengles;

using MIRITIA.Core;

namespace MIRITIA.Cad
{
    /// <summary>
    /// The renderer that GL3DSurfaceView hands to its surface. The scene extent from
    /// OnGetSceneParameters is normalised into a cube of side 2 round the origin; entities come in
    /// normalised coordinates through OnLoadEntities and AddGLEntity. The view turns by three angles:
    /// the first about the screen's vertical axis, the second tilting about its horizontal axis, the
    /// third turning the plan about the world's up axis; it is scaled by the zoom and centred on the
    /// centre view point. After each frame OnDrawCompleted gives the angles.
    /// </summary>
    public class GL3DRenderer : Java.Lang.Object, GLSurfaceView.IRenderer
    {
        private const string TAG = "GL3DRenderer";
        private const float ZOOM_STEP = 1.25f;

        private Context m_context;
        private List<GLBasicEntity> m_lstEntities;
        private GLTextManager m_textManager;
        private GLImagesManager m_imagesManager;
        private GLLineShader m_lineShader;
        private Rectangle3D m_rectExtension;
        private double m_dCenterX, m_dCenterY, m_dCenterZ, m_dHalfSize;
        private int m_iWidth, m_iHeight;
        private float m_fScale;
        private float[] m_vCenterView;
        private float[] m_vTarget;
        private float[] m_vCurrentPoint;
        private float[] m_vPosition;
        private float m_fDirection;
        private bool m_bInAccuracy, m_bConnectToCurrentPoint;

        private readonly float[] mProjectionMatrix = new float[16];
        private readonly float[] mMVMatrix = new float[16];
        private readonly float[] mMVPMatrix = new float[16];
        private readonly float[] mLightPosInEyeSpace = { 0.0f, 0.0f, 3.0f, 1.0f };

        public float mAngleX, mAngleY, mAngleZ;

        public event OnGetSceneParametersEventHandler OnGetSceneParameters;
        public event OnLoadEntitiesEventHandler OnLoadEntities;
        public event OnDrawCompletedEventHandler OnDrawCompleted;

        public GL3DRenderer(Context context)
        {
            m_context = context;
            m_lstEntities = new List<GLBasicEntity>();
            m_textManager = new GLTextManager();
            m_imagesManager = new GLImagesManager();
            m_fScale = 1.0f;
            m_vCenterView = new float[3];
            SetExtension(new Rectangle3D(-1.0, -1.0, -1.0, 1.0, 1.0, 1.0));
        }

        #region "  Properties  "

        /// <summary>
        /// True once the surface is created and the scene loaded.
        /// </summary>
        public bool Ready { get; private set; }
        public bool TransparentBackground { get; set; }
        public bool AxisViewerOnly { get; set; }
        public bool ShowGrid { get; set; }
        public bool BigPoints { get; set; }
        public bool ShowPointName { get; set; }
        public bool ShowNorthDirection { get; set; }
        public bool ShowCurrentPosition { get; set; }

        #endregion

        #region "  GL helpers  "

        public static int LoadShader(int type, string shaderCode)
        {
            int shader = GLES20.GlCreateShader(type);
            GLES20.GlShaderSource(shader, shaderCode);
            GLES20.GlCompileShader(shader);
            return shader;
        }

        public static void CheckGlError(string glOperation)
        {
            int error = GLES20.GlGetError();
            if (error != GLES20.GlNoError)
            {
                Log.Error(TAG, glOperation + ": glError " + error);
                throw new Java.Lang.RuntimeException(glOperation + ": glError " + error);
            }
        }

        #endregion

        #region "  Scene  "

        private void SetExtension(Rectangle3D rect)
        {
            m_rectExtension = rect;
            m_dCenterX = (rect.X1 + rect.X2) / 2.0;
            m_dCenterY = (rect.Y1 + rect.Y2) / 2.0;
            m_dCenterZ = (rect.Z1 + rect.Z2) / 2.0;
            m_dHalfSize = Math.Max(Math.Abs(rect.X2 - rect.X1), Math.Max(Math.Abs(rect.Y2 - rect.Y1), Math.Abs(rect.Z2 - rect.Z1))) / 2.0;
            if (m_dHalfSize <= 0.0)
            {
                m_dHalfSize = 1.0;
            }
        }

        /// <summary>
        /// World coordinates to the scene's: the extent's centre goes to the origin and its largest
        /// side to 2, keeping the proportions.
        /// </summary>
        public void Normalize(ref double dX, ref double dY, ref double dZ)
        {
            dX = (dX - m_dCenterX) / m_dHalfSize;
            dY = (dY - m_dCenterY) / m_dHalfSize;
            dZ = (dZ - m_dCenterZ) / m_dHalfSize;
        }

        public void Normalize(double dX, double dY, double dZ, out float fX, out float fY, out float fZ)
        {
            Normalize(ref dX, ref dY, ref dZ);
            fX = (float)dX;
            fY = (float)dY;
            fZ = (float)dZ;
        }

        public void AddGLEntity(GLBasicEntity ent)
        {
            if (ent is GLText)
            {
                m_textManager.addText((GLText)ent);
            }
            else if (ent is GLImage)
            {
                m_imagesManager.AddImage((GLImage)ent);
            }
            else
            {
                m_lstEntities.Add(ent);
            }
        }

        public void ClearScene()
        {
            m_lstEntities.Clear();
            m_textManager.ClearAll();
            m_imagesManager.ClearAll();
        }

        /// <summary>
        /// Asks for the scene extent again, then for the entities, which replace the old ones.
        /// </summary>
        public void ReloadData()
        {
            ClearScene();
            if (OnGetSceneParameters != null)
            {
                Rectangle3D rect;
                OnGetSceneParameters(out rect);
                SetExtension(rect);
            }
            if (OnLoadEntities != null)
            {
                List<GLBasicEntity> lstEntities = new List<GLBasicEntity>();
                OnLoadEntities(this, lstEntities);
                foreach (GLBasicEntity ent in lstEntities)
                {
                    AddGLEntity(ent);
                }
            }
            m_textManager.PrepareDraw();
            m_imagesManager.PrepareDraw();
        }

        #endregion

        #region "  View  "

        public void ZoomIn()
        {
            Zoom(ZOOM_STEP);
        }

        public void ZoomOut()
        {
            Zoom(1.0f / ZOOM_STEP);
        }

        public void Zoom(float fFactor)
        {
            m_fScale *= fFactor;
        }

        public void ZoomScale(float fScale)
        {
            m_fScale = fScale;
        }

        public void RotateView(float dx, float dy)
        {
            mAngleZ += dx;
            mAngleY += dy;
        }

        public void SetAnglesView(float fAngleX, float fAngleY, float fAngleZ)
        {
            mAngleX = fAngleX;
            mAngleY = fAngleY;
            mAngleZ = fAngleZ;
        }

        public void SetCenterView(float x, float y, float z)
        {
            m_vCenterView = new float[] { x, y, z };
        }

        /// <summary>
        /// A point of the view, in pixels from the bottom left corner, to scene coordinates in the
        /// plane of the view's centre.
        /// </summary>
        public void CalculateCoords(float x, float y, out float xView, out float yView)
        {
            float ratio = m_iHeight > 0 ? (float)m_iWidth / m_iHeight : 1.0f;
            float xNdc = m_iWidth > 0 ? 2.0f * x / m_iWidth - 1.0f : 0.0f;
            float yNdc = m_iHeight > 0 ? 2.0f * y / m_iHeight - 1.0f : 0.0f;
            xView = xNdc * ratio / m_fScale + m_vCenterView[0];
            yView = yNdc / m_fScale + m_vCenterView[1];
        }

        public void SetTargetPosition(float x, float y, float z)
        {
            m_vTarget = Normalized(x, y, z);
        }

        public void ResetTargetPosition()
        {
            m_vTarget = null;
        }

        public void SetCurrentPoint(float x, float y, float z, string sName)
        {
            m_vCurrentPoint = Normalized(x, y, z);
        }

        public void ResetCurrentPoint()
        {
            m_vCurrentPoint = null;
        }

        /// <summary>
        /// Shows the live position and its direction, and centres the view on it. False when
        /// nothing changed since the last call, so no frame is needed.
        /// </summary>
        public bool SetCurrentPositionAndDirection(float x, float y, float z, float fDirection, bool bInAccuracy, bool bConnectToCurrentPoint)
        {
            float[] pos = Normalized(x, y, z);
            if (ShowCurrentPosition && m_vPosition != null && m_vPosition[0] == pos[0] && m_vPosition[1] == pos[1] && m_vPosition[2] == pos[2]
                && m_fDirection == fDirection && m_bInAccuracy == bInAccuracy && m_bConnectToCurrentPoint == bConnectToCurrentPoint)
            {
                return false;
            }
            m_vPosition = pos;
            m_fDirection = fDirection;
            m_bInAccuracy = bInAccuracy;
            m_bConnectToCurrentPoint = bConnectToCurrentPoint;
            ShowCurrentPosition = true;
            SetCenterView(pos[0], pos[1], pos[2]);
            return true;
        }

        public void ResetCurrentPositionAndDirection()
        {
            m_vPosition = null;
        }

        private float[] Normalized(float x, float y, float z)
        {
            float[] v = new float[3];
            Normalize(x, y, z, out v[0], out v[1], out v[2]);
            return v;
        }

        #endregion

        #region "  IRenderer  "

        public void OnSurfaceCreated(IGL10 gl, EGLConfig config)
        {
            GLES20.GlClearColor(1.0f, 1.0f, 1.0f, TransparentBackground || AxisViewerOnly ? 0.0f : 1.0f);
            GLES20.GlEnable(GLES20.GlDepthTest);
            GLES20.GlEnable(GLES20.GlBlend);
            GLES20.GlBlendFunc(GLES20.GlSrcAlpha, GLES20.GlOneMinusSrcAlpha);
            m_lineShader = new GLLineShader();
            m_textManager.SetShader();
            m_imagesManager.SetShader();
            ReloadData();
            Ready = true;
        }

        public void OnSurfaceChanged(IGL10 gl, int width, int height)
        {
            m_iWidth = width;
            m_iHeight = height;
            GLES20.GlViewport(0, 0, width, height);
        }

        public void OnDrawFrame(IGL10 gl)
        {
            GLES20.GlClear(GLES20.GlColorBufferBit | GLES20.GlDepthBufferBit);

            float ratio = m_iHeight > 0 ? (float)m_iWidth / m_iHeight : 1.0f;
            Matrix.OrthoM(mProjectionMatrix, 0, -ratio, ratio, -1.0f, 1.0f, -10.0f, 10.0f);

            Matrix.SetIdentityM(mMVMatrix, 0);
            float scale = AxisViewerOnly ? 0.8f : m_fScale;
            Matrix.ScaleM(mMVMatrix, 0, scale, scale, scale);
            Matrix.RotateM(mMVMatrix, 0, mAngleX, 0.0f, 1.0f, 0.0f);
            Matrix.RotateM(mMVMatrix, 0, mAngleY, 1.0f, 0.0f, 0.0f);
            Matrix.RotateM(mMVMatrix, 0, mAngleZ, 0.0f, 0.0f, 1.0f);
            if (!AxisViewerOnly)
            {
                Matrix.TranslateM(mMVMatrix, 0, -m_vCenterView[0], -m_vCenterView[1], -m_vCenterView[2]);
            }
            Matrix.MultiplyMM(mMVPMatrix, 0, mProjectionMatrix, 0, mMVMatrix, 0);

            if (AxisViewerOnly)
            {
                DrawLines(new float[] { 0, 0, 0, 1, 0, 0 }, new float[] { 1, 0, 0, 1 });
                DrawLines(new float[] { 0, 0, 0, 0, 1, 0 }, new float[] { 0, 0.6f, 0, 1 });
                DrawLines(new float[] { 0, 0, 0, 0, 0, 1 }, new float[] { 0, 0, 1, 1 });
                if (ShowNorthDirection)
                {
                    DrawLines(new float[] { -0.1f, 0.8f, 0, 0, 1, 0, 0.1f, 0.8f, 0 }, new float[] { 0, 0, 0, 1 });
                }
            }
            else
            {
                if (ShowGrid)
                {
                    for (int i = -10; i <= 10; i++)
                    {
                        float d = i / 10.0f;
                        DrawLines(new float[] { -1, d, 0, 1, d, 0 }, new float[] { 0.8f, 0.8f, 0.8f, 1 });
                        DrawLines(new float[] { d, -1, 0, d, 1, 0 }, new float[] { 0.8f, 0.8f, 0.8f, 1 });
                    }
                }

                foreach (GLBasicEntity ent in m_lstEntities)
                {
                    ent.Draw(this, mMVPMatrix, mMVMatrix, mLightPosInEyeSpace);
                }

                m_imagesManager.Draw(mMVPMatrix, true);
                if (ShowPointName)
                {
                    m_textManager.Draw(mMVPMatrix);
                }

                if (m_vTarget != null)
                {
                    DrawMarker(m_vTarget, new float[] { 1, 0, 0, 1 });
                }
                if (m_vCurrentPoint != null)
                {
                    DrawMarker(m_vCurrentPoint, new float[] { 0, 0, 1, 1 });
                }
                if (ShowCurrentPosition && m_vPosition != null)
                {
                    float[] color = m_bInAccuracy ? new float[] { 0, 0.6f, 0, 1 } : new float[] { 1, 0.5f, 0, 1 };
                    double dir = m_fDirection * Math.PI / 180.0;
                    float dx = (float)Math.Sin(dir) * 0.05f, dy = (float)Math.Cos(dir) * 0.05f;
                    DrawLines(new float[] { m_vPosition[0] - dy / 2, m_vPosition[1] + dx / 2, m_vPosition[2], m_vPosition[0] + dx, m_vPosition[1] + dy, m_vPosition[2],
                        m_vPosition[0] + dy / 2, m_vPosition[1] - dx / 2, m_vPosition[2] }, color);
                    if (m_bConnectToCurrentPoint && m_vCurrentPoint != null)
                    {
                        DrawLines(new float[] { m_vPosition[0], m_vPosition[1], m_vPosition[2], m_vCurrentPoint[0], m_vCurrentPoint[1], m_vCurrentPoint[2] }, color);
                    }
                }
            }

            if (OnDrawCompleted != null)
            {
                OnDrawCompleted(mAngleX, mAngleY, mAngleZ);
            }
        }

        private void DrawMarker(float[] v, float[] color)
        {
            float d = 0.02f;
            DrawLines(new float[] { v[0] - d, v[1], v[2], v[0] + d, v[1], v[2] }, color);
            DrawLines(new float[] { v[0], v[1] - d, v[2], v[0], v[1] + d, v[2] }, color);
        }

        private void DrawLines(float[] vertices, float[] color)
        {
            ByteBuffer bb = ByteBuffer.AllocateDirect(vertices.Length * 4);
            bb.Order(ByteOrder.NativeOrder());
            FloatBuffer buffer = bb.AsFloatBuffer();
            buffer.Put(vertices);
            buffer.Position(0);
            m_lineShader.Draw(mMVPMatrix, mMVMatrix, mLightPosInEyeSpace, buffer, vertices.Length / 3, color, 2.0f, PolylineDrawMode.LinesStrip);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ClearScene();
                Ready = false;
            }
            base.Dispose(disposing);
        }
    }
}
