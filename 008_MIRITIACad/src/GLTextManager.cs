/*
 * Turns each non-null GLText with a non-null string into one batched list of textured, colored
 * quads, one per supported character, and draws it with the text shader. Glyphs come from a font
 * texture divided into an 8×8 grid. convertCharToIndex maps a character to a cell number, and
 * convertTextToTriangleInfo turns that number into uv coordinates, a quad, and a pen advance taken
 * from l_size. SetShader must link the program into riGraphicTools.sp_Text once with a current GL
 * context. PrepareDraw sizes and fills the shared arrays and Draw uploads them in one indexed
 * draw, so PrepareDraw has to follow any change to the texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Components;
using Android.Opengl;
using Java.Nio;

namespace MIRITIA.Cad
{
    public class GLTextManager
    {
        public List<GLText> txtcollection;

        FloatBuffer vertexBuffer;
        FloatBuffer textureBuffer;
        FloatBuffer colorBuffer;
        ShortBuffer drawListBuffer;

        //массивы вершин, uv-координат, индексов и цветов
        private float[] vecs = new float[30];
        /// <summary>
        /// Until the first PrepareDraw these are the constructor's zero-filled arrays, and Draw
        /// would submit them as they are; PrepareDrawInfo replaces them with arrays sized to the
        /// texts.
        /// </summary>
        private float[] uvs = new float[20];
        private short[] indices = new short[10];
        private float[] colors = new float[40];

        //переменные состояния
        private int index_vecs = 0;
        /// <summary>
        /// Write cursors, reset by PrepareDrawInfo and advanced by AddCharRenderInformation.
        /// </summary>
        private int index_indices = 0;
        private int index_uvs = 0;
        private int index_colors = 0;

        /// <summary>
        /// Passed to the s_texture sampler in Draw, so it names a texture unit rather than a
        /// texture object.
        /// </summary>
        private int texturenr = 0;
        private float uniformscale;

        /// <summary>
        /// One grid cell spans 1/8 of the texture in each direction.
        /// </summary>
        private static float RI_TEXT_UV_BOX_WIDTH = (1.0f / 8.0f);
        /// <summary>
        /// A glyph quad's side is RI_TEXT_WIDTH × uniformscale × size; with the default
        /// uniformscale of 1/32 that is just size.
        /// </summary>
        private static float RI_TEXT_WIDTH = 32;
        /// <summary>
        /// A space or unsupported character moves the pen by 20 × uniformscale × size, which is
        /// 0.0625 for size 0.1 at the default scale.
        /// </summary>
        private static float RI_TEXT_SPACESIZE = 20;

        /// <summary>
        /// Indexed by the cell number from convertCharToIndex, which never exceeds 45, so only the
        /// first 46 entries are read. Half of an entry, using integer division, times uniformscale
        /// and size gives the pen advance after a glyph.
        /// </summary>
        public static int[] l_size = { 36, 29, 30, 34, 25, 25, 34, 33, 11, 20, 31, 24, 48, 35, 39, 29, 42, 31, 27, 31, 34, 35, 46, 35, 31, 27, 30, 26, 28, 26, 31, 28, 28, 28, 29, 29, 14, 24, 30, 18, 26, 14, 14, 14, 25, 28, 31, 0, 0, 38, 39, 12, 36, 34, 0, 0, 0, 38, 0, 0, 0, 0, 0, 0 };

        public GLTextManager()
        {
            this.txtcollection = new List<GLText>();

            this.vecs = new float[30];
            this.colors = new float[40];
            this.uvs = new float[20];
            this.indices = new short[10];

            texturenr = 0;
            uniformscale = 1.0f / RI_TEXT_WIDTH;
            
        }

        public void SetShader()
        {
            int vertexShader = GL3DRenderer.LoadShader(GLES20.GlVertexShader, riGraphicTools.vs_Text);
            int fragmentShader = GL3DRenderer.LoadShader(GLES20.GlFragmentShader, riGraphicTools.fs_Text);

            // The linked program handle is kept in the static riGraphicTools.sp_Text, which Draw
            // uses.
            riGraphicTools.sp_Text = GLES20.GlCreateProgram();
            GLES20.GlAttachShader(riGraphicTools.sp_Text, vertexShader);
            GLES20.GlAttachShader(riGraphicTools.sp_Text, fragmentShader);
            GLES20.GlLinkProgram(riGraphicTools.sp_Text);
        }

        public void ClearAll()
        {
            txtcollection.Clear();
        }

        public void addText(GLText obj)
        {
            this.txtcollection.Add(obj);
        }

        public void setTextureID(int val)
        {
            this.texturenr = val;
        }


        /// <summary>
        /// Appends one glyph's 4 vertices, colors and uvs, plus 6 indices, at the cursors. The
        /// indices are shifted by istartvalue, the number of vertices already stored; the third
        /// glyph starts at index_vecs 24, so its indices become 8,9,10,8,10,11. PrepareDrawInfo
        /// must have made room, otherwise the writes throw IndexOutOfRangeException.
        /// </summary>
        public void AddCharRenderInformation(float[] vec, float[] cs, float[] uv, short[] indi)
        {
            int istartvalue = index_vecs / 3;
            for (int i = 0; i < vec.Length; i++)
            {
                vecs[index_vecs] = vec[i];
                index_vecs++;
            }
            for (int i = 0; i < cs.Length; i++)
            {
                colors[index_colors] = cs[i];
                index_colors++;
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
        /// Sizes the arrays from the total character count of all non-null texts, including spaces
        /// and unsupported characters that produce no quad. Index entries left unfilled stay 0, so
        /// Draw submits them as zero-area triangles on vertex 0 that show nothing.
        /// </summary>
        public void PrepareDrawInfo()
        {
            index_vecs = 0;
            index_indices = 0;
            index_uvs = 0;
            index_colors = 0;

            int nr_of_letters = 0;
            foreach (GLText t in txtcollection)
            {
                if (t != null)
                {
                    if (t.text != null)
                    {
                        nr_of_letters += t.text.Length;
                    }
                }
            }

            vecs = null;
            colors = null;
            uvs = null;
            indices = null;

            vecs = new float[nr_of_letters * 12];
            colors = new float[nr_of_letters * 16];
            uvs = new float[nr_of_letters * 8];
            indices = new short[nr_of_letters * 6];
        }

        public void PrepareDraw()
        {
           
            // Sizing has to come first because convertTextToTriangleInfo writes at the cursors
            // this resets; null texts and null strings are skipped in both passes.
            this.PrepareDrawInfo();

            foreach (GLText t in txtcollection)
            {
                if (t != null)
                {
                    if (t.text != null)
                    {
                        convertTextToTriangleInfo(t);
                    }
                }
            }
        }

        public void Draw(float[] mvpMatrix)
        {

            

            GLES20.GlUseProgram(riGraphicTools.sp_Text);

            // convert it to the required format  
            ByteBuffer bb = ByteBuffer.AllocateDirect(vecs.Length * 4);
            // Fresh native-order direct buffers are allocated on every call, 4 bytes per float and
            // 2 per short. Position(0) rewinds each buffer so GL reads from its start.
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
            int mPosition = GLES20.GlGetAttribLocation(riGraphicTools.sp_Text, "vPosition");
            GLES20.GlEnableVertexAttribArray(mPosition);
            // Positions use 3 floats per vertex, texture coordinates 2 and colors 4, all tightly
            // packed.
            GLES20.GlVertexAttribPointer(mPosition, 3, GLES20.GlFloat, false, 0, vertexBuffer);
            int mCoord = GLES20.GlGetAttribLocation(riGraphicTools.sp_Text, "a_texCoord");
            GLES20.GlVertexAttribPointer(mCoord, 2, GLES20.GlFloat, false, 0, textureBuffer);
            GLES20.GlEnableVertexAttribArray(mPosition);

            GLES20.GlEnableVertexAttribArray(mCoord);
            // a_Color gives every vertex of a label that label's RGBA, which the fragment shader
            // multiplies into the texel.
            int mColorHandle = GLES20.GlGetAttribLocation(riGraphicTools.sp_Text, "a_Color");
            GLES20.GlEnableVertexAttribArray(mColorHandle);
            GLES20.GlVertexAttribPointer(mColorHandle, 4, GLES20.GlFloat, false, 0, colorBuffer);
            int muMVPMatrixHandle = GLES20.GlGetUniformLocation(riGraphicTools.sp_Text, "uMVPMatrix");
            // Uploaded untransposed, so mvpMatrix is read as column-major.
            GLES20.GlUniformMatrix4fv(muMVPMatrixHandle, 1, false, mvpMatrix, 0);
            int mSamplerLoc = GLES20.GlGetUniformLocation(riGraphicTools.sp_Text, "s_texture");
            GLES20.GlUniform1i(mSamplerLoc, this.texturenr);
            // Draws all quads of all texts in one call over the whole index array.
            GLES20.GlDrawElements(GLES20.GlTriangles, this.indices.Length, GLES20.GlUnsignedShort, drawListBuffer);

            GLES20.GlDisableVertexAttribArray(mPosition);
            GLES20.GlDisableVertexAttribArray(mCoord);
            GLES20.GlDisableVertexAttribArray(mColorHandle);
        }

        /// <summary>
        /// Maps a character code to a font cell number, or -1. A–Z give 0–25, a–z give the same
        /// 0–25, 0–9 give 26–35, and the punctuation + - ! ? = : . , * $ gives 36–45. For example,
        /// 'k' (107) gives 10 and '7' (55) gives 33.
        /// </summary>
        private int convertCharToIndex(int c_val)
        {
            int icharindex = -1;
            if ((c_val > 64) && (c_val < 91))
            {
                icharindex = c_val - 65;
            }
            else if ((c_val > 96) && (c_val < 123))//if lower case, the font dont have lower case letters, so..
            {
                icharindex = c_val - 97;
            }
            else if ((c_val > 47) && (c_val < 58))//numbers:
            {
                icharindex = (c_val - 48) + 26;
            }
            else if (c_val == 43)//+ character
            {
                icharindex = 38;
            }
            else if (c_val == 45)// - character
            {
                icharindex = 39;
            }
            else if (c_val == 33)// ! character
            {
                icharindex = 36;
            }
            else if (c_val == 63)// ? character
            {
                icharindex = 37;
            }
            else if (c_val == 61)// = character
            {
                icharindex = 40;
            }
            else if (c_val == 58)// : character
            {
                icharindex = 41;
            }
            else if (c_val == 46)// . character
            {
                icharindex = 42;
            }
            else if (c_val == 44)// , character
            {
                icharindex = 43;
            }
            else if (c_val == 42)// * character
            {
                icharindex = 44;
            }
            else if (c_val == 36)// $ character
            {
                icharindex = 45;
            }
            return icharindex;
        }


        /// <summary>
        /// Lays the text out left to right from (x, y, z) by moving a pen along x. Each supported
        /// character becomes a square quad with its lower-left corner at the pen; y and z never
        /// change, so a label is a single line.
        /// </summary>
        private void convertTextToTriangleInfo(GLText val)
        {
            float x = val.x;
            float y = val.y;
            float z = val.z;

            String txt = val.text;

            for (int i = 0; i < txt.Length; i++)
            {
                char c_val = txt[i];
                //unsupported characters are treated as a space
                int iascii = (int)c_val;
                int icharindex = convertCharToIndex(iascii);

                // A code of -1 draws nothing and only moves the pen.
                if (icharindex == -1)
                {
                    //пробел
                    x += (RI_TEXT_SPACESIZE * this.uniformscale * val.size);
                }
                else
                {
                    //посчитать значения uv-координат по номеру буквы (текстура шрифта 8x8)
                    int rowcount = icharindex / 8;
                    int colcount = icharindex % 8;
                    // For example, cell 10 ('K') gives rowcount 1 and colcount 2, so uposmin is
                    // 0.125 and vposmin is 0.25.
                    float uposmin = rowcount * RI_TEXT_UV_BOX_WIDTH;
                    float uposmax = uposmin + RI_TEXT_UV_BOX_WIDTH;
                    float vposmin = colcount * RI_TEXT_UV_BOX_WIDTH;
                    float vposmax = vposmin + RI_TEXT_UV_BOX_WIDTH;

                    //построение рамки буквы
                    float[] vec = new float[12];
                    float[] uvs = new float[8];
                    float[] cs = new float[16];

                    //вершины
                    vec[0] = x;
                    // Corners run top-left, bottom-left, bottom-right, top-right, which matches
                    // the triangles 0-1-2 and 0-2-3.
                    vec[1] = y + (RI_TEXT_WIDTH * this.uniformscale * val.size);
                    vec[2] = z;
                    vec[3] = x;
                    vec[4] = y;
                    vec[5] = z;
                    vec[6] = x + (RI_TEXT_WIDTH * this.uniformscale * val.size);
                    vec[7] = y;
                    vec[8] = z;
                    vec[9] = x + (RI_TEXT_WIDTH * this.uniformscale * val.size);
                    vec[10] = y + (RI_TEXT_WIDTH * this.uniformscale * val.size);
                    vec[11] = z;

                    //цвет
                    cs = new float[] { val.color[0], val.color[1], val.color[2], val.color[3], 
                                       val.color[0], val.color[1], val.color[2], val.color[3], 
                                       val.color[0], val.color[1], val.color[2], val.color[3], 
                                       val.color[0], val.color[1], val.color[2], val.color[3]};

                    //uv координаты
                    uvs[0] = vposmin + 0.001f;
                    // The first component of each pair comes from vposmin/vposmax and the second
                    // from uposmin/uposmax, each pulled 0.001 inside the cell. Cell 10 gives
                    // (0.251, 0.126), (0.251, 0.249), (0.374, 0.249) and (0.374, 0.126).
                    uvs[1] = uposmin + 0.001f;
                    uvs[2] = vposmin + 0.001f;
                    uvs[3] = uposmax - 0.001f;
                    uvs[4] = vposmax - 0.001f;
                    uvs[5] = uposmax - 0.001f;
                    uvs[6] = vposmax - 0.001f;
                    uvs[7] = uposmin + 0.001f;

                    //треугольники
                    short[] indices = new short[] {0, 1, 2, 0, 2, 3};

                    //добавить эти вершины к основным массивам
                    AddCharRenderInformation(vec, cs, uvs, indices);

                    // Halving uses integer division, so an odd entry loses its half. An entry of
                    // 36 moves the pen 18 × uniformscale × size, which is 0.05625 for size 0.1 at
                    // the default scale, less than the 0.1 quad width.
                    x += (l_size[icharindex] / 2) * this.uniformscale * val.size;
                }
            }
        }

        public float getUniformscale()
        {
            return uniformscale;
        }

        /// <summary>
        /// A new scale changes glyph size, advances and space width from the next PrepareDraw on.
        /// </summary>
        public void setUniformscale(float uniformscale)
        {
            this.uniformscale = uniformscale;
        }
    }
}
