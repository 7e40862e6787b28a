// Stand-in for the Android platform: OpenGL ES 2.0. Calls are taken and nothing is drawn; programs and
// shaders get fresh names, locations are found, and no error is ever raised.
using Java.Nio;

namespace Android.Opengl
{
    public partial class GLES20
    {
        public const int GlNoError = 0;
        public const int GlPoints = 0x0000;
        public const int GlLineStrip = 0x0003;
        public const int GlTriangles = 0x0004;
        public const int GlTriangleFan = 0x0006;
        public const int GlUnsignedShort = 0x1403;
        public const int GlFloat = 0x1406;
        public const int GlDepthBufferBit = 0x00000100;
        public const int GlColorBufferBit = 0x00004000;
        public const int GlDepthTest = 0x0B71;
        public const int GlBlend = 0x0BE2;
        public const int GlSrcAlpha = 0x0302;
        public const int GlOneMinusSrcAlpha = 0x0303;
        public const int GlFragmentShader = 0x8B30;
        public const int GlVertexShader = 0x8B31;

        static int lastName;

        public static int GlCreateProgram() => ++lastName;
        /// <summary>
        /// Any type, valid or not, gets a new name; OpenGL returns 0 for an unknown type.
        /// </summary>
        public static int GlCreateShader(int type) => ++lastName;
        public static void GlShaderSource(int shader, string source) { }
        public static void GlCompileShader(int shader) { }
        public static void GlAttachShader(int program, int shader) { }
        public static void GlLinkProgram(int program) { }
        public static void GlUseProgram(int program) { }
        /// <summary>
        /// Every name, even one the program lacks, is at location 0, where OpenGL gives -1 for an
        /// unknown name and distinct locations otherwise.
        /// </summary>
        public static int GlGetAttribLocation(int program, string name) => 0;
        public static int GlGetUniformLocation(int program, string name) => 0;
        public static int GlGetError() => GlNoError;
        public static void GlEnableVertexAttribArray(int index) { }
        public static void GlDisableVertexAttribArray(int index) { }
        public static void GlVertexAttribPointer(int index, int size, int type, bool normalized, int stride, Buffer ptr) { }
        public static void GlUniform1f(int location, float x) { }
        public static void GlUniform1i(int location, int x) { }
        public static void GlUniform4fv(int location, int count, float[] v, int offset) { }
        public static void GlUniformMatrix4fv(int location, int count, bool transpose, float[] value, int offset) { }
        public static void GlLineWidth(float width) { }
        public static void GlDrawArrays(int mode, int first, int count) { }
        public static void GlDrawElements(int mode, int count, int type, Buffer indices) { }
        public static void GlViewport(int x, int y, int width, int height) { }
        public static void GlClearColor(float red, float green, float blue, float alpha) { }
        public static void GlClear(int mask) { }
        public static void GlEnable(int cap) { }
        public static void GlBlendFunc(int sfactor, int dfactor) { }
    }
}
