/*
 * Base drawable that keeps an RGBA color as four floats in 0..1, settable from separate components
 * or from a packed Android color int. Draw is a virtual hook that does nothing here.
 */
using Android.Graphics;

namespace MIRITIA.Cad
{
    public class GLBasicEntity
    {
        public float[] color = { 0.0f, 0.0f, 0.0f, 1.0f };

        public GLBasicEntity()
        {
            
        }

        public virtual void Draw(GL3DRenderer rendered3D, float[] mvpMatrix, float[] mvMatrix, float[] lightPosInEyeSpace)
        {

        }

        public void SetColor(float red, float green, float blue, float alpha)
        {
            this.color[0] = red;
            this.color[1] = green;
            this.color[2] = blue;
            this.color[3] = alpha;
        }

        public void SetColor(int iColor)
        {
            Color aCol;
            aCol = new Color(iColor);
            // Alpha is forced to 255, so this overload always yields an opaque color whatever
            // alpha byte the int carries.
            aCol.A = 255;
            this.color[0] = (float)((float)aCol.R / (float)(255));
            this.color[1] = (float)((float)aCol.G / (float)(255));
            this.color[2] = (float)((float)aCol.B / (float)(255));
            this.color[3] = (float)((float)aCol.A / (float)(255));
        }  
    }
}
