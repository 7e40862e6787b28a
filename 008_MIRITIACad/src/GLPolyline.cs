using Java.Nio;

namespace MIRITIA.Cad
{
    /// <summary>
    /// A strip of vertices in scene coordinates (three floats each, already normalised by the
    /// renderer), drawn in its colour by the line shader.
    /// </summary>
    public class GLPolyline : GLBasicEntity
    {
        private static GLLineShader s_shader;
        protected float[] m_vVerts;
        private FloatBuffer m_buffer;

        public void SetVerts(float[] verts)
        {
            m_vVerts = verts;
            m_buffer = null;
        }

        protected virtual PolylineDrawMode DrawMode
        {
            get { return PolylineDrawMode.LinesStrip; }
        }

        /// <summary>
        /// World coordinates, in threes, to scene coordinates.
        /// </summary>
        protected static float[] Normalized(GL3DRenderer renderer, params double[] coords)
        {
            float[] verts = new float[coords.Length];
            for (int i = 0; i + 2 < coords.Length; i += 3)
            {
                renderer.Normalize(coords[i], coords[i + 1], coords[i + 2], out verts[i], out verts[i + 1], out verts[i + 2]);
            }
            return verts;
        }

        public override void Draw(GL3DRenderer rendered3D, float[] mvpMatrix, float[] mvMatrix, float[] lightPosInEyeSpace)
        {
            if (m_vVerts == null || m_vVerts.Length < 3)
            {
                return;
            }
            if (s_shader == null)
            {
                s_shader = new GLLineShader();
            }
            if (m_buffer == null)
            {
                ByteBuffer bb = ByteBuffer.AllocateDirect(m_vVerts.Length * 4);
                bb.Order(ByteOrder.NativeOrder());
                m_buffer = bb.AsFloatBuffer();
                m_buffer.Put(m_vVerts);
                m_buffer.Position(0);
            }
            s_shader.Draw(mvpMatrix, mvMatrix, lightPosInEyeSpace, m_buffer, m_vVerts.Length / 3, color, 1.0f, DrawMode);
        }
    }
}
