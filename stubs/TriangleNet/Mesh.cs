// Stand-in for Triangle.NET (2D Delaunay mesh generation): a triangulated mesh of points and segments.
// The Delaunay triangulation itself is handed on to NetTopologySuite.
using System;
using System.Collections.Generic;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;
using TriangleNet.IO;

namespace TriangleNet
{
    public class Mesh
    {
        private bool conformingDelaunay;
        private bool convex;
        private readonly List<double[]> vertices = new List<double[]>();
        private readonly List<int[]> triangles = new List<int[]>();
        private MeshData current;

        public void SetOption(Options option, bool value)
        {
            if (option == Options.ConformingDelaunay) conformingDelaunay = value;
            else if (option == Options.Convex) convex = value;
        }

        /// <summary>
        /// Triangulates the points of the input. Input vertices keep their indices in the result;
        /// vertices added to conform to the segments follow them. With segments and without the
        /// Convex option, the triangles that can be reached from the hull without crossing a
        /// segment are removed.
        /// </summary>
        public void Triangulate(MeshData input)
        {
            vertices.Clear();
            triangles.Clear();
            current = input;
            if (input == null || input.Points == null || input.Points.Length < 3)
                throw new ArgumentException("At least three input points are needed.");

            var index = new Dictionary<(double, double), int>();
            var sites = new List<Coordinate>();
            for (int i = 0; i < input.Points.Length; i++)
            {
                double[] p = input.Points[i];
                vertices.Add(p);
                if (!index.ContainsKey((p[0], p[1])))
                {
                    index.Add((p[0], p[1]), i);
                    sites.Add(new Coordinate(p[0], p[1]));
                }
            }
            var factory = new GeometryFactory();
            bool hasSegments = input.Segments != null && input.Segments.Length > 0;
            Geometry result;
            if (hasSegments)
            {
                var lines = new List<Geometry>();
                foreach (int[] s in input.Segments)
                {
                    double[] a = input.Points[s[0]], b = input.Points[s[1]];
                    if (a[0] == b[0] && a[1] == b[1]) continue;
                    lines.Add(factory.CreateLineString(new[] { new Coordinate(a[0], a[1]), new Coordinate(b[0], b[1]) }));
                }
                // The conforming builder is used whatever ConformingDelaunay is set to, so
                // segments may gain new vertices; in Triangle.NET, with that option off, the
                // segments are kept as constrained edges and no vertices are added to them.
                var builder = new ConformingDelaunayTriangulationBuilder();
                builder.SetSites(factory.CreateMultiPointFromCoords(sites.ToArray()));
                builder.Constraints = factory.BuildGeometry(lines);
                result = builder.GetTriangles(factory);
            }
            else
            {
                var builder = new DelaunayTriangulationBuilder();
                builder.SetSites(sites);
                result = builder.GetTriangles(factory);
            }

            for (int t = 0; t < result.NumGeometries; t++)
            {
                Coordinate[] ring = ((Polygon)result.GetGeometryN(t)).ExteriorRing.Coordinates;
                var tri = new int[3];
                for (int k = 0; k < 3; k++) tri[k] = VertexIndex(index, ring[k]);
                triangles.Add(tri);
            }
            if (hasSegments && !convex) RemoveOutside(input);
        }

        /// <summary>The result: all vertices (input first) and the triangles as vertex indices.</summary>
        public MeshData GetMeshData(bool withNeighbours, bool withEdges, bool withMarkers)
        {
            // The three flags are ignored in this stub and only Points and Triangles are filled,
            // whereas Triangle.NET adds neighbour, edge and marker data when they are asked for.
            var data = new MeshData();
            data.Points = vertices.ToArray();
            data.Triangles = triangles.ToArray();
            return data;
        }

        private int VertexIndex(Dictionary<(double, double), int> index, Coordinate c)
        {
            int i;
            if (index.TryGetValue((c.X, c.Y), out i)) return i;
            // A vertex added by the conforming triangulation; its height is interpolated along the
            // segment it lies on when the segment's ends carry one.
            i = vertices.Count;
            double z = 0.0;
            foreach (int[] s in current.Segments)
            {
                double[] a = current.Points[s[0]], b = current.Points[s[1]];
                if (a.Length < 3 || b.Length < 3 || !PointOnSegment(new[] { c.X, c.Y }, a, b)) continue;
                double la = Math.Sqrt((c.X - a[0]) * (c.X - a[0]) + (c.Y - a[1]) * (c.Y - a[1]));
                double lab = Math.Sqrt((b[0] - a[0]) * (b[0] - a[0]) + (b[1] - a[1]) * (b[1] - a[1]));
                z = a[2] + (b[2] - a[2]) * la / lab;
                break;
            }
            vertices.Add(new[] { c.X, c.Y, z });
            index.Add((c.X, c.Y), i);
            return i;
        }

        /// <summary>Removes the triangles reachable from the hull without crossing a segment.</summary>
        private void RemoveOutside(MeshData input)
        {
            // Each edge with the triangles beside it.
            var edges = new Dictionary<(int, int), List<int>>();
            for (int t = 0; t < triangles.Count; t++)
                for (int k = 0; k < 3; k++)
                {
                    var key = EdgeKey(triangles[t][k], triangles[t][(k + 1) % 3]);
                    List<int> list;
                    if (!edges.TryGetValue(key, out list)) edges.Add(key, list = new List<int>());
                    list.Add(t);
                }
            var removed = new bool[triangles.Count];
            var queue = new Queue<int>();
            foreach (var e in edges)
                if (e.Value.Count == 1 && !OnSegment(input, e.Key) && !removed[e.Value[0]])
                {
                    removed[e.Value[0]] = true;
                    queue.Enqueue(e.Value[0]);
                }
            while (queue.Count > 0)
            {
                int t = queue.Dequeue();
                for (int k = 0; k < 3; k++)
                {
                    var key = EdgeKey(triangles[t][k], triangles[t][(k + 1) % 3]);
                    if (OnSegment(input, key)) continue;
                    foreach (int n in edges[key])
                        if (!removed[n]) { removed[n] = true; queue.Enqueue(n); }
                }
            }
            var kept = new List<int[]>();
            for (int t = 0; t < triangles.Count; t++) if (!removed[t]) kept.Add(triangles[t]);
            triangles.Clear();
            triangles.AddRange(kept);
        }

        private static (int, int) EdgeKey(int a, int b) => a < b ? (a, b) : (b, a);

        /// <summary>Whether an edge lies on one of the input segments (whole or as a piece of it).</summary>
        private bool OnSegment(MeshData input, (int, int) edge)
        {
            double[] p = vertices[edge.Item1], q = vertices[edge.Item2];
            foreach (int[] s in input.Segments)
            {
                double[] a = input.Points[s[0]], b = input.Points[s[1]];
                if (PointOnSegment(p, a, b) && PointOnSegment(q, a, b)) return true;
            }
            return false;
        }

        private static bool PointOnSegment(double[] p, double[] a, double[] b)
        {
            double dx = b[0] - a[0], dy = b[1] - a[1];
            double len2 = dx * dx + dy * dy;
            if (len2 == 0) return false;
            double cross = (p[0] - a[0]) * dy - (p[1] - a[1]) * dx;
            double tol = 1e-9 * Math.Max(1.0, Math.Sqrt(len2));
            if (Math.Abs(cross) / Math.Sqrt(len2) > tol) return false;
            double t = ((p[0] - a[0]) * dx + (p[1] - a[1]) * dy) / len2;
            return t >= -1e-12 && t <= 1 + 1e-12;
        }
    }
}
