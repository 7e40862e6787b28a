using Android.Opengl;
using Java.Nio;
using Android.Content;

namespace MIRITIA.Cad
{
  /// <summary>
  /// Draws one colour per call as a line strip, a triangle fan or points, chosen by
  /// PolylineDrawMode.
  /// </summary>
  public class GLLineShader
  {

    private static readonly string VertexShaderCode =
        "uniform mat4 uMVPMatrix;" +
            "attribute vec4 vPosition;" +
            "void main() {" +
            // The matrix must be included as a modifier of gl_Position.
            "  gl_Position = uMVPMatrix * vPosition;" +
            "}";

    private static readonly string FragmentShaderCode =
        "precision mediump float;" +
            "uniform vec4 vColor;" +
            "void main() {" +
            "  gl_FragColor = vColor;" +
            "}";

    /// <summary>
    /// Each vertex has three floats, so the stride is 3 * 4 = 12 bytes.
    /// </summary>
    private const int COORDS_PER_VERTEX = 3;
    protected int GlProgram;
    protected int PositionHandle;
    protected int ColorHandle;
    protected int MVPMatrixHandle;
    private int VertexStride = COORDS_PER_VERTEX * 4; // 4 bytes per coordinate


    public GLLineShader()
    {
      // This is always true in the constructor because the field starts at zero, so every instance
      // links a separate program.
      if (GlProgram == 0)
      {
        int vertexShader = GL3DRenderer.LoadShader(GLES20.GlVertexShader, VertexShaderCode);
        int fragmentShader = GL3DRenderer.LoadShader(GLES20.GlFragmentShader, FragmentShaderCode);

        GlProgram = GLES20.GlCreateProgram();             // create empty OpenGL Program
        GLES20.GlAttachShader(GlProgram, vertexShader);   // add the vertex shader to program
        GLES20.GlAttachShader(GlProgram, fragmentShader); // add the fragment shader to program
        GLES20.GlLinkProgram(GlProgram);                  // creates OpenGL program executables

        // get handle to vertex shader's vPosition member
        PositionHandle = GLES20.GlGetAttribLocation(GlProgram, "vPosition");
        // get handle to fragment shader's vColor member
        ColorHandle = GLES20.GlGetUniformLocation(GlProgram, "vColor");
        // application of the WVP matrix to vertex positions
        MVPMatrixHandle = GLES20.GlGetUniformLocation(GlProgram, "uMVPMatrix");
        // Only this single check runs after program setup, so an earlier GL error is reported here
        // under this label.
        GL3DRenderer.CheckGlError("glGetUniformLocation");
      }

    }

    /// <summary>
    /// mvMatrix and lightPosInEyeSpace are accepted but not used.
    /// </summary>
    public void Draw(float[] mvpMatrix, float[] mvMatrix, float[] lightPosInEyeSpace, FloatBuffer vertexBuffer, int vertexCount, float[] color, float dLineWidth, PolylineDrawMode mode)
    {

      // Add program to OpenGL environment
      GLES20.GlUseProgram(GlProgram);

      // Enable generic vertex attribute array
      GLES20.GlEnableVertexAttribArray(PositionHandle);

      // Prepare the coordinate data
      GLES20.GlVertexAttribPointer(PositionHandle, COORDS_PER_VERTEX, GLES20.GlFloat, false, VertexStride, vertexBuffer);

      // Set color for drawing the line
      GLES20.GlUniform4fv(ColorHandle, 1, color, 0);

      // Apply the projection and view transformation
      GLES20.GlUniformMatrix4fv(MVPMatrixHandle, 1, false, mvpMatrix, 0);

      // The line width only affects line strips. It is set as GL state, so the width stays in
      // effect for later draws.
      GLES20.GlLineWidth(dLineWidth);

      // Draw according to the mode
      if (mode == PolylineDrawMode.TriangleFan)
        GLES20.GlDrawArrays(GLES20.GlTriangleFan, 0, vertexCount);
      else if (mode == PolylineDrawMode.LinesStrip)
        GLES20.GlDrawArrays(GLES20.GlLineStrip, 0, vertexCount);
      else
        GLES20.GlDrawArrays(GLES20.GlPoints, 0, vertexCount);


      // Disable vertex array
      GLES20.GlDisableVertexAttribArray(PositionHandle);
    }
  }
}
