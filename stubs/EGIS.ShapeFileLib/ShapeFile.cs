// Stand-in for EGIS.ShapeFileLib: a shapefile opened for reading. The records are read through
// the NetTopologySuite shapefile package when the file is opened and kept as parts of vertices
// (each part one array) with their heights.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri.Shp;
using NetTopologySuite.IO.Esri.Shp.Readers;

namespace EGIS.ShapeFileLib
{
    public class ShapeFile : IDisposable
    {
        internal readonly List<PointD[][]> records = new List<PointD[][]>();
        internal readonly List<double[][]> heights = new List<double[][]>();

        public ShapeType ShapeType { get; private set; }
        public int RecordCount { get { return records.Count; } }
        public RenderSettings RenderSettings { get; set; }

        public ShapeFile(string shapeFilePath)
        {
            using (FileStream stream = File.OpenRead(shapeFilePath))
            using (ShpReader reader = Shp.OpenRead(stream))
            {
                ShapeType = (ShapeType)(int)reader.ShapeType;
                while (reader.Read())
                {
                    List<PointD[]> parts = new List<PointD[]>();
                    List<double[]> z = new List<double[]>();
                    AddParts(reader.Geometry, parts, z);
                    records.Add(parts.ToArray());
                    heights.Add(z.ToArray());
                }
            }
        }

        private static void AddParts(Geometry geometry, List<PointD[]> parts, List<double[]> z)
        {
            if (geometry == null || geometry.IsEmpty)
                return;
            if (geometry is Polygon)
            {
                Polygon polygon = (Polygon)geometry;
                AddPart(polygon.ExteriorRing.Coordinates, parts, z);
                foreach (LineString hole in polygon.InteriorRings)
                    AddPart(hole.Coordinates, parts, z);
            }
            else if (geometry is MultiPoint || geometry is Point)
            {
                AddPart(geometry.Coordinates, parts, z);
            }
            else if (geometry is GeometryCollection)
            {
                foreach (Geometry part in (GeometryCollection)geometry)
                    AddParts(part, parts, z);
            }
            else
            {
                AddPart(geometry.Coordinates, parts, z);
            }
        }

        private static void AddPart(Coordinate[] coordinates, List<PointD[]> parts, List<double[]> z)
        {
            PointD[] part = new PointD[coordinates.Length];
            double[] partZ = new double[coordinates.Length];
            for (int i = 0; i < coordinates.Length; i++)
            {
                part[i] = new PointD(coordinates[i].X, coordinates[i].Y);
                partZ[i] = double.IsNaN(coordinates[i].Z) ? 0 : coordinates[i].Z;
            }
            parts.Add(part);
            z.Add(partZ);
        }

        public ShapeFileEnumerator GetShapeFileEnumerator(ShapeFileEnumerator.IntersectionType intersectionType)
        {
            return new ShapeFileEnumerator(this);
        }

        public ReadOnlyCollection<PointD[]> GetShapeDataD(int recordIndex)
        {
            return Array.AsReadOnly(records[recordIndex]);
        }

        /// <summary>The heights of a record, one array a part, in single precision.</summary>
        public ReadOnlyCollection<float[]> GetShapeZData(int recordIndex)
        {
            double[][] z = heights[recordIndex];
            float[][] result = new float[z.Length][];
            for (int i = 0; i < z.Length; i++)
                result[i] = Array.ConvertAll(z[i], v => (float)v);
            return Array.AsReadOnly(result);
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }
    }
}
