// Stand-in for Triangle.NET (2D Delaunay mesh generation): the input and output arrays of a mesh.
namespace TriangleNet.IO
{
    public class MeshData
    {
        /// <summary>The vertices, each { x, y } or { x, y, z }.</summary>
        public double[][] Points;
        /// <summary>The constraint segments, each { index of first vertex, index of second vertex }.</summary>
        public int[][] Segments;
        /// <summary>The triangles, each { three vertex indices } (output).</summary>
        public int[][] Triangles;
    }
}
