namespace MIRITIA.Cad
{
    /// <summary>
    /// Shading of the triangles of surfaces: Solid3D draws them filled rather than as their edges.
    /// </summary>
    public class GLTriangleShader
    {
        public static bool Solid3D;
    }
}
