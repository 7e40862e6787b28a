/*
 * Declares a vertex contract that gives its coordinates as an array, and the three outcomes of
 * intersecting two planes.
 */
namespace MIRITIA.Geometry
{
    public interface IVertex
    {
        double[] ToArray();
    }

    public enum planeIntersectionType : int
    {
        Disjoint = 0,
        Coincide = 1,
        UniqueLine = 2
    }
}
