/*
 * Plain data for one text label: the string, the lower-left corner of its first glyph, and a glyph
 * size. GLTextManager reads these when it builds quads.
 */
using System;

namespace MIRITIA.Cad
{
    public class GLText : GLBasicEntity
    {
        public String text;
        public float x;
        public float y;
        public float z;
        public float size;

        public GLText() : base()
        {
            this.text = "";
            this.x = 0.0f;
            this.y = 0.0f;
            this.z = 0.0f;
            this.size = 0.1f;
            // Swaps in a fresh zeroed array and sets its alpha, so the default color is opaque
            // black.
            this.color = new float[4];
            this.color[3] = 1.0f;
        }

        public GLText(GL3DRenderer renderer, String txt, double xcoord, double ycoord, double zcoord, double sz) : base()
        {
            // The coordinates pass through renderer.Normalize by reference before being narrowed
            // to float.
            renderer.Normalize(ref xcoord, ref ycoord, ref zcoord);
            this.text = txt;
            this.x = (float)xcoord;
            this.y = (float)ycoord;
            this.z = (float)zcoord;
            this.size = (float)sz;
        }
    }
}
