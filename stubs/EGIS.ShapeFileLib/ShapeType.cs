// Stand-in for EGIS.ShapeFileLib: the shape types, numbered as in the shapefile header.
namespace EGIS.ShapeFileLib
{
    public enum ShapeType
    {
        Point = 1,
        PolyLine = 3,
        Polygon = 5,
        MultiPoint = 8,
        PointZ = 11,
        PolyLineZ = 13,
        PolygonZ = 15,
        MultiPointZ = 18
    }
}
