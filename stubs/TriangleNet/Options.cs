// Stand-in for Triangle.NET (2D Delaunay mesh generation): the switches of a mesh.
namespace TriangleNet
{
    public enum Options
    {
        /// <summary>Split the input segments where needed so every triangle is Delaunay.</summary>
        ConformingDelaunay,
        /// <summary>Keep the whole convex hull; when off, the triangles outside the segments are removed.</summary>
        Convex
    }
}
