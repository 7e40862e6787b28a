using Android.Opengl;
using Java.Nio;
using Android.Content;
using Android.Graphics;


namespace MIRITIA.Cad
{
  /**
  * Class for rendering sprites using OpenGLES 2.0.
  */
  public class GLPointsSpriteShader
  {

    /// <summary>
    /// The fragment shader samples the bound texture at gl_PointCoord, so each point becomes a
    /// textured square; v_Color is declared but never read, and the texture's alpha is passed
    /// through unchanged.
    /// </summary>
    private static readonly string fragmentShaderCode =
        "precision mediump float;       \n" +
            "uniform vec4 v_Color;          \n" +
            "uniform sampler2D u_baseMap;  \n" +
            "void main()                    \n" +
            "{                              \n" +
            "   vec4 color; \n" +
            "   color = texture2D(u_baseMap, gl_PointCoord); \n" +
            "   gl_FragColor = color; \n" +
            "}";

    /// <summary>
    /// gl_PointSize is taken straight from texture_size, so every sprite in one draw call has the
    /// same on-screen size in pixels.
    /// </summary>
    private static readonly string vertexShaderCode =
        // This matrix member variable provides a hook to manipulate
        // the coordinates of the objects that use this vertex shader
        "uniform mat4 uMVPMatrix;      \n" +		// A constant representing the combined model/view/projection matrix.
            "attribute vec4 v_Position; \n" +
            "uniform float texture_size; \n" +
            "void main() \n" +
             "{ \n" +
            "   gl_Position = uMVPMatrix * v_Position; \n" +
            "   gl_PointSize = texture_size; \n" +
            "}";

    int mProgram;
    int mPositionHandle;
    int mMVPMatrixHandle;
    int mSamplerLoc;
    int mTextureSize;

    static int COORDS_PER_VERTEX = 3;
    /// <summary>
    /// Stride in bytes, three floats of four bytes each: 3 * 4 = 12.
    /// </summary>
    int vertexStride = COORDS_PER_VERTEX * 4;

    public GLPointsSpriteShader()
    {
      // mProgram is an instance field that starts at zero, so this check is true on every
      // construction and each instance builds its own program.
      if (mProgram == 0)
      {
        // Shaders are compiled here, so the constructor needs a current GL context on the calling
        // thread.
        int vshader = GL3DRenderer.LoadShader(GLES20.GlVertexShader, vertexShaderCode);
        int fshader = GL3DRenderer.LoadShader(GLES20.GlFragmentShader, fragmentShaderCode);

        mProgram = GLES20.GlCreateProgram();             // create empty OpenGL Program
        GLES20.GlAttachShader(mProgram, vshader);          // add the vertex shader to program
        GLES20.GlAttachShader(mProgram, fshader);          // add the fragment shader to program
        GLES20.GlLinkProgram(mProgram);                 // creates OpenGL program executables

        // get handle to the vertex shader's vPosition member
        mPositionHandle = GLES20.GlGetAttribLocation(mProgram, "v_Position");
        // get handle to vertex shader's uMVPMatrix member
        mMVPMatrixHandle = GLES20.GlGetUniformLocation(mProgram, "uMVPMatrix");
        // get handle to fragment shader's texture
        mSamplerLoc = GLES20.GlGetUniformLocation(mProgram, "u_baseMap");
        // get handle to vertex shader's size
        mTextureSize = GLES20.GlGetUniformLocation(mProgram, "texture_size");
      }
    }

    /// <summary>
    /// mvMatrix and lightPosInEyeSpace are not used; only mvpMatrix reaches the shader.
    /// </summary>
    public void Draw(float[] mvpMatrix, float[] mvMatrix, float[] lightPosInEyeSpace, FloatBuffer vertexBuffer, int vertexCount, int textureID, float textureSize)
    {
      // Add program to OpenGL environment
      GLES20.GlUseProgram(mProgram);

      // DRAW POINTS
      // Enable generic vertex attribute array
      GLES20.GlEnableVertexAttribArray(mPositionHandle);

      // Prepare the point coordinate data
      GLES20.GlVertexAttribPointer(mPositionHandle, COORDS_PER_VERTEX, GLES20.GlFloat, false, vertexStride, vertexBuffer);

      // set texture
      GLES20.GlUniform1i(mSamplerLoc, textureID);

      // Apply the projection and view transformation
      GLES20.GlUniformMatrix4fv(mMVPMatrixHandle, 1, false, mvpMatrix, 0);
      // set size
      GLES20.GlUniform1f(mTextureSize, textureSize);

      // Draw the points
      GLES20.GlDrawArrays(GLES20.GlPoints, 0, vertexCount);

      // Disable vertex array
      GLES20.GlDisableVertexAttribArray(mPositionHandle);
    }

  }
}
