/*
 * Batches each non-null GLImage in imgcollection into one textured triangle list and draws it with
 * the image shader program. SetShader has to run once with a current GL context to link the
 * program into riGraphicTools.sp_Image. PrepareDraw resizes the shared arrays and fills them with
 * one quad per image, through convertImageToTriangleInfo and AddCharRenderInformation. Draw then
 * copies those arrays into direct buffers and issues a single indexed draw. The arrays and their
 * write cursors are instance state shared by these steps, so PrepareDraw must run between any
 * change to the collection and the next Draw.
 */
using Android.Graphics;
using Android.Opengl;
using Java.Nio;
using MIRITIA.Cad;
using MIRITIA.Components;
using MIRITIA.Core;
using System.Collections.Generic;
using System.Linq;

namespace MIRITIA.Cad
{
    public class GLImagesManager
    {
        public List<GLImage> imgcollection;

        FloatBuffer vertexBuffer;
        FloatBuffer textureBuffer;
        FloatBuffer colorBuffer;
        ShortBuffer drawListBuffer;

        //массивы вершин, uv-координат, индексов и цветов
        private float[] vecs = new float[30];
        /// <summary>
        /// These constructor-sized arrays last only until PrepareDrawInfo replaces them with ones
        /// sized to the collection: 3 floats per vertex in vecs, 2 in uvs, 6 shorts per quad in
        /// indices.
        /// </summary>
        private float[] uvs = new float[20];
        private short[] indices = new short[10];
        private float[] colors = new float[40];

        //переменные состояния
        private int index_vecs = 0;
        /// <summary>
        /// Write cursors into the arrays above; PrepareDrawInfo resets them to 0 and
        /// AddCharRenderInformation advances them.
        /// </summary>
        private int index_indices = 0;
        private int index_uvs = 0;
        private int index_colors = 0;
        
        /// <summary>
        /// Passed to the s_texture sampler in Draw, and GlUniform1i on a sampler selects a texture
        /// unit, so this is a unit number rather than a texture name.
        /// </summary>
        private int texturenr = 0;
        private float uniformscale;
        /// <summary>
        /// With the default uniformscale of 1/32, RI_IMAGE_SIZE × uniformscale is 1, so a quad's
        /// side equals the image's size.
        /// </summary>
        private static float RI_IMAGE_SIZE = 32;

        public GLImagesManager()
        {
            this.imgcollection = new List<GLImage>();

            this.vecs = new float[30];
            this.colors = new float[40];
            this.uvs = new float[20];
            this.indices = new short[10];

            texturenr = 0;
            uniformscale = 1.0f / RI_IMAGE_SIZE;
            
        }

        public void SetShader()
        {
            int vertexShader = GL3DRenderer.LoadShader(GLES20.GlVertexShader, riGraphicTools.vs_Image);
            int fragmentShader = GL3DRenderer.LoadShader(GLES20.GlFragmentShader, riGraphicTools.fs_Image);

            // The program handle is stored in the static riGraphicTools.sp_Image, which Draw
            // reads; GL calls here need the context current on the calling thread.
            riGraphicTools.sp_Image = GLES20.GlCreateProgram();
            GLES20.GlAttachShader(riGraphicTools.sp_Image, vertexShader);
            GLES20.GlAttachShader(riGraphicTools.sp_Image, fragmentShader);
            GLES20.GlLinkProgram(riGraphicTools.sp_Image);
        }

        public void ClearAll()
        {
            imgcollection.Clear();
        }

        public void AddImage(GLImage obj)
        {
            this.imgcollection.Add(obj);
        }

        public void setTextureID(int val)
        {
            this.texturenr = val;
        }

        /// <summary>
        /// Appends one quad at the cursors and shifts its local indices by istartvalue, the number
        /// of vertices already stored. For the second image, index_vecs is 12, so local 0,1,2,0,2,3
        /// become 4,5,6,4,6,7. PrepareDrawInfo must have made room first; otherwise the writes
        /// throw IndexOutOfRangeException.
        /// </summary>
        public void AddCharRenderInformation(float[] vec, float[] uv, short[] indi)
        {
            int istartvalue = index_vecs / 3;
            for (int i = 0; i < vec.Length; i++)
            {
                vecs[index_vecs] = vec[i];
                index_vecs++;
            }

            for (int i = 0; i < uv.Length; i++)
            {
                uvs[index_uvs] = uv[i];
                index_uvs++;
            }
            for (int i = 0; i < indi.Length; i++)
            {
                indices[index_indices] = (short)(istartvalue + indi[i]);
                index_indices++;
            }
        }

        /// <summary>
        /// Resets the cursors and reallocates the arrays at 12 position, 16 color, 8 uv and 6 index
        /// entries per non-null image, so null entries take no space. An empty collection gives
        /// zero-length arrays, and Draw then draws zero indices.
        /// </summary>
        public void PrepareDrawInfo()
        {
            index_vecs = 0;
            index_indices = 0;
            index_uvs = 0;
            index_colors = 0;

            int nr_of_imgs = 0;
            foreach (GLImage t in imgcollection)
            {
                if (t != null)
                {
                    nr_of_imgs++;
                }
            }

            vecs = null;
            colors = null;
            uvs = null;
            indices = null;

            vecs = new float[nr_of_imgs * 12];
            colors = new float[nr_of_imgs * 16];
            uvs = new float[nr_of_imgs * 8];
            indices = new short[nr_of_imgs * 6];
        }

        public void PrepareDraw()
        {
            

            // Sizing has to come first because convertImageToTriangleInfo writes at the cursors
            // that PrepareDrawInfo resets.
            this.PrepareDrawInfo();

            foreach(GLImage t in imgcollection)
            {
                if (t != null)
                {
                    convertImageToTriangleInfo(t);
                }
            }           
        }

        public void Draw(float[] mvpMatrix, bool bDraw)
        {
            // When bDraw is false nothing is bound or drawn.
            if (bDraw)
            {


                GLES20.GlUseProgram(riGraphicTools.sp_Image);

                // convert it to the required format  
                ByteBuffer bb = ByteBuffer.AllocateDirect(vecs.Length * 4);
                // Fresh direct buffers are allocated on every call, 4 bytes per float and 2 per
                // short, in native byte order as GL reads them. Position(0) rewinds each buffer so
                // GL starts at its first element.
                bb.Order(ByteOrder.NativeOrder());
                //буфер вершин
                vertexBuffer = bb.AsFloatBuffer();
                vertexBuffer.Put(vecs);
                vertexBuffer.Position(0);

                ByteBuffer cb = ByteBuffer.AllocateDirect(colors.Length * 4);
                cb.Order(ByteOrder.NativeOrder());
                //буфер цветов
                colorBuffer = cb.AsFloatBuffer();
                colorBuffer.Put(colors);
                colorBuffer.Position(0);

                ByteBuffer bb2 = ByteBuffer.AllocateDirect(uvs.Length * 4);
                bb2.Order(ByteOrder.NativeOrder());
                //буфер uv-координат
                textureBuffer = bb2.AsFloatBuffer();
                textureBuffer.Put(uvs);
                textureBuffer.Position(0);

                ByteBuffer dlb = ByteBuffer.AllocateDirect(indices.Length * 2);
                dlb.Order(ByteOrder.NativeOrder());
                // буфер индексов для отрисовки
                drawListBuffer = dlb.AsShortBuffer();
                drawListBuffer.Put(indices);
                drawListBuffer.Position(0);

                //привязываем атрибуты шейдера
                int mPosition = GLES20.GlGetAttribLocation(riGraphicTools.sp_Image, "vPosition");
                GLES20.GlEnableVertexAttribArray(mPosition);
                // Positions take 3 floats per vertex and texture coordinates take 2, both tightly
                // packed (stride 0).
                GLES20.GlVertexAttribPointer(mPosition, 3, GLES20.GlFloat, false, 0, vertexBuffer);
                int mCoord = GLES20.GlGetAttribLocation(riGraphicTools.sp_Image, "a_texCoord");
                GLES20.GlVertexAttribPointer(mCoord, 2, GLES20.GlFloat, false, 0, textureBuffer);
                GLES20.GlEnableVertexAttribArray(mPosition);

                GLES20.GlEnableVertexAttribArray(mCoord);

                int muMVPMatrixHandle = GLES20.GlGetUniformLocation(riGraphicTools.sp_Image, "uMVPMatrix");
                // The 16 floats are uploaded untransposed, so mvpMatrix is read as column-major.
                GLES20.GlUniformMatrix4fv(muMVPMatrixHandle, 1, false, mvpMatrix, 0);
                int mSamplerLoc = GLES20.GlGetUniformLocation(riGraphicTools.sp_Image, "s_texture");
                GLES20.GlUniform1i(mSamplerLoc, this.texturenr);
                // The count is the whole index array, so every quad filled by PrepareDraw goes out
                // in this one call.
                GLES20.GlDrawElements(GLES20.GlTriangles, this.indices.Length, GLES20.GlUnsignedShort, drawListBuffer);

                // The attribute arrays are switched off again after the draw.
                GLES20.GlDisableVertexAttribArray(mPosition);
                GLES20.GlDisableVertexAttribArray(mCoord);
            }
        }

        /// <summary>
        /// Builds one square centered on the image's point at depth z. For example, size 0.1 at the
        /// default scale gives halfwidth 0.05, so the corners lie 0.05 either side of x and y.
        /// </summary>
        private void convertImageToTriangleInfo(GLImage val)
        {
            float x = val.x;
            float y = val.y;
            float z = val.z;
            //uv координаты
            float uposmin = 0.0f;
            float uposmax = 1.0f;
            float vposmin = 0.0f;
            float vposmax = 1.0f;
            float[] vec = new float[12];
            float[] uvs = new float[8];

            //построение рамки изображения
            float halfwidth = (RI_IMAGE_SIZE * this.uniformscale * val.size) / 2.0f;

            //вершины
            vec[0] = x - halfwidth;
            // Corner order is top-left, bottom-left, bottom-right, top-right, which matches the
            // triangles 0-1-2 and 0-2-3 below.
            vec[1] = y + halfwidth;
            vec[2] = z;
            vec[3] = x - halfwidth;
            vec[4] = y - halfwidth;
            vec[5] = z;
            vec[6] = x + halfwidth;
            vec[7] = y - halfwidth;
            vec[8] = z;
            vec[9] = x + halfwidth;
            vec[10] = y + halfwidth;
            vec[11] = z;

            //uv координаты
            uvs[0] = vposmin + 0.001f;
            // The whole texture is mapped, pulled 0.001 inside each edge, giving (0.001, 0.001),
            // (0.001, 0.999), (0.999, 0.999) and (0.999, 0.001) in vertex order.
            uvs[1] = uposmin + 0.001f;
            uvs[2] = vposmin + 0.001f;
            uvs[3] = uposmax - 0.001f;
            uvs[4] = vposmax - 0.001f;
            uvs[5] = uposmax - 0.001f;
            uvs[6] = vposmax - 0.001f;
            uvs[7] = uposmin + 0.001f;

            //треугольники
            short[] indices = new short[] { 0, 1, 2, 0, 2, 3 };

            //добавить эти вершины к основным массивам
            AddCharRenderInformation(vec, uvs, indices);
        }

        public float getUniformscale()
        {
            return uniformscale;
        }

        /// <summary>
        /// A new scale changes the size of every quad built from the next PrepareDraw on.
        /// </summary>
        public void setUniformscale(float uniformscale)
        {
            this.uniformscale = uniformscale;
        }
    }
}
