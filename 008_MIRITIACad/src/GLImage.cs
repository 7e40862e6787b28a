/*
 * Plain data for one image quad: a center point and a side size (default 0.1), which
 * GLImagesManager reads when it builds the quad's vertices.
 */
using MIRITIA.Core;

namespace MIRITIA.Cad
{
    public class GLImage : GLBasicEntity
    {
        public float x;
        public float y;
        public float z;
        public float size;

        public GLImage() : base()
        {
            this.x = 0.0f;
            this.y = 0.0f;
            this.z = 0.0f;
            this.size = 0.1f;
        }

        public GLImage(float xcoord, float ycoord, float zcoord, float sz) : base()
        {
            this.x = xcoord;
            this.y = ycoord;
            this.z = zcoord;
            this.size = sz;
        }
    }
}
