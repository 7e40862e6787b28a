using Java.Nio;

namespace MIRITIA.Cad
{
    /// <summary>
    /// Points in scene coordinates (three floats each), drawn as sprites of the bound texture
    /// (the sprite mode is kept for it), bigger when the renderer shows big points.
    /// </summary>
    public class GLPoints : GLBasicEntity
    {
        private static GLPointsSpriteShader s_shader;
        private float[] m_vVerts;
        private FloatBuffer m_buffer;

        public PointSpriteMode SpriteMode;

        public void SetVerts(float[] verts)
        {
            m_vVerts = verts;
            m_buffer = null;
        }

        public void SetVerts(GL3DRenderer renderer, double dX, double dY, double dZ)
        {
            float[] verts = new float[3];
            renderer.Normalize(dX, dY, dZ, out verts[0], out verts[1], out verts[2]);
            SetVerts(verts);
        }

        public override void Draw(GL3DRenderer rendered3D, float[] mvpMatrix, float[] mvMatrix, float[] lightPosInEyeSpace)
        {
            if (m_vVerts == null || m_vVerts.Length < 3)
            {
                return;
            }
            if (s_shader == null)
            {
                s_shader = new GLPointsSpriteShader();
            }
            if (m_buffer == null)
            {
                ByteBuffer bb = ByteBuffer.AllocateDirect(m_vVerts.Length * 4);
                bb.Order(ByteOrder.NativeOrder());
                m_buffer = bb.AsFloatBuffer();
                m_buffer.Put(m_vVerts);
                m_buffer.Position(0);
            }
            s_shader.Draw(mvpMatrix, mvMatrix, lightPosInEyeSpace, m_buffer, m_vVerts.Length / 3, 0, rendered3D.BigPoints ? 24.0f : 12.0f);
        }
    }

    /// <summary>
    /// A single point.
    /// </summary>
    public class GLPoint : GLPoints
    {
    }
}
