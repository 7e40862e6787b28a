// Stand-in for EGIS.ShapeFileLib: writes a shapefile (.shp, .shx, .dbf) through the
// NetTopologySuite shapefile package, one record for each AddRecord.
using System;
using System.Globalization;
using System.IO;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;

namespace EGIS.ShapeFileLib
{
    public class ShapeFileWriter
    {
        private readonly ShapeType shapeType;
        private readonly DbfFieldDesc[] fieldDescs;
        private readonly NetTopologySuite.IO.Esri.Shapefiles.Writers.ShapefileWriter writer;
        private readonly GeometryFactory factory = new GeometryFactory();

        private ShapeFileWriter(string path, ShapeType type, DbfFieldDesc[] descs)
        {
            shapeType = type;
            fieldDescs = descs;
            DbfField[] fields = new DbfField[descs.Length];
            for (int i = 0; i < descs.Length; i++)
                fields[i] = ToDbfField(descs[i]);
            writer = Shapefile.OpenWrite(path, new ShapefileWriterOptions((NetTopologySuite.IO.Esri.ShapeType)(int)type, fields));
        }

        /// <summary>Creates directory/fileName.shp with its .shx and .dbf.</summary>
        public static ShapeFileWriter CreateWriter(string directory, string fileName, ShapeType type, DbfFieldDesc[] fieldDescs)
        {
            return new ShapeFileWriter(Path.Combine(directory, fileName + ".shp"), type, fieldDescs);
        }

        /// <summary>
        /// Adds one record. points holds numPoints X,Y pairs; for the Z types the numPoints heights
        /// follow the pairs. fieldData gives the text of each .dbf column.
        /// </summary>
        public void AddRecord(double[] points, int numPoints, string[] fieldData)
        {
            bool bZ = shapeType == ShapeType.PointZ || shapeType == ShapeType.PolyLineZ ||
                      shapeType == ShapeType.PolygonZ || shapeType == ShapeType.MultiPointZ;
            Coordinate[] coordinates = new Coordinate[numPoints];
            for (int i = 0; i < numPoints; i++)
            {
                if (bZ)
                    coordinates[i] = new CoordinateZ(points[i * 2], points[i * 2 + 1], points.Length >= numPoints * 3 ? points[numPoints * 2 + i] : 0);
                else
                    coordinates[i] = new Coordinate(points[i * 2], points[i * 2 + 1]);
            }

            switch (shapeType)
            {
                case ShapeType.Point:
                case ShapeType.PointZ:
                    writer.Geometry = factory.CreatePoint(coordinates[0]);
                    break;
                case ShapeType.MultiPoint:
                case ShapeType.MultiPointZ:
                    writer.Geometry = factory.CreateMultiPointFromCoords(coordinates);
                    break;
                case ShapeType.PolyLine:
                case ShapeType.PolyLineZ:
                    writer.Geometry = factory.CreateLineString(coordinates);
                    break;
                default:
                    // A ring must end on its first vertex.
                    if (!coordinates[0].Equals2D(coordinates[numPoints - 1]))
                    {
                        Array.Resize(ref coordinates, numPoints + 1);
                        coordinates[numPoints] = coordinates[0].Copy();
                    }
                    writer.Geometry = factory.CreatePolygon(coordinates);
                    break;
            }

            for (int i = 0; i < fieldDescs.Length; i++)
                writer.Fields[i].Value = ToValue(fieldDescs[i], fieldData != null && i < fieldData.Length ? fieldData[i] : null);
            writer.Write();
        }

        public void Close()
        {
            writer.Dispose();
        }

        private static DbfField ToDbfField(DbfFieldDesc desc)
        {
            switch (desc.FieldType)
            {
                case DbfFieldType.Number:
                    if (desc.DecimalCount == 0)
                        return new DbfNumericInt64Field(desc.FieldName, desc.FieldLength);
                    return new DbfNumericDoubleField(desc.FieldName, desc.FieldLength, desc.DecimalCount);
                case DbfFieldType.Logical:
                    return new DbfLogicalField(desc.FieldName, desc.FieldLength);
                default:
                    return new DbfCharacterField(desc.FieldName, desc.FieldLength);
            }
        }

        /// <summary>The text of a column as the value its type stores; text that does not read as
        /// that type is stored as empty.</summary>
        private static object ToValue(DbfFieldDesc desc, string text)
        {
            if (text == null)
                return null;
            switch (desc.FieldType)
            {
                case DbfFieldType.Number:
                    double d;
                    if (!double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                        return null;
                    if (desc.DecimalCount == 0)
                        return (long)Math.Round(d);
                    return d;
                case DbfFieldType.Logical:
                    string t = text.Trim().ToUpperInvariant();
                    if (t == "T" || t == "Y" || t == "TRUE")
                        return true;
                    if (t == "F" || t == "N" || t == "FALSE")
                        return false;
                    return null;
                default:
                    return text;
            }
        }
    }
}
