/*
 * Holds the GLSL ES source for the text and image shader programs, and the static program handles
 * that the managers' SetShader methods fill in and their Draw methods use.
 */
using System;

namespace MIRITIA.Cad
{
    public class riGraphicTools
    {
        public static int sp_Text = -1;

        public static String vs_Text =
            "uniform mat4 uMVPMatrix;" +
            "attribute vec4 vPosition;" +
            "attribute vec4 a_Color;" +
            "attribute vec2 a_texCoord;" +
            "varying vec4 v_Color;" +
            "varying vec2 v_texCoord;" +
            "void main() {" +
            "  gl_Position = uMVPMatrix * vPosition;" +
            "  v_texCoord = a_texCoord;" +
            "  v_Color = a_Color;" +
            "}";

        /// <summary>
        /// Multiplies the texel by the vertex color, then scales rgb by the vertex alpha again. For
        /// example, an opaque white texel with color alpha 0.5 gives rgb of 0.5 × color and alpha
        /// 0.5.
        /// </summary>
        public static String fs_Text =

        "precision mediump float;" +
        "varying vec4 v_Color;" +
        "varying vec2 v_texCoord;" +
        "uniform sampler2D s_texture;" +
        "void main() {" +
        "  gl_FragColor = texture2D( s_texture, v_texCoord ) * v_Color;" +
        "  gl_FragColor.rgb *= v_Color.a;" +
        "}";

        public static int sp_Image;

        public static String vs_Image =
            "uniform mat4 uMVPMatrix;" +
            "attribute vec4 vPosition;" +
            "attribute vec2 a_texCoord;" +
            "varying vec2 v_texCoord;" +
            "void main() {" +
            "  gl_Position = uMVPMatrix * vPosition;" +
            "  v_texCoord = a_texCoord;" +
            "}";

        /// <summary>
        /// Outputs the texel unchanged, so images get no per-vertex tint.
        /// </summary>
        public static String fs_Image =

        "precision mediump float;" +
        "varying vec2 v_texCoord;" +
        "uniform sampler2D s_texture;" +
        "void main() {" +
        "  gl_FragColor = texture2D( s_texture, v_texCoord );" +
        "}";
    }
}
