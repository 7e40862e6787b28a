using System;
using System.IO;
using MIRITIA.Core;

namespace Surveying
{
    public static class PointRecordArcReport
    {
        /// <summary>
        /// A 3D polyline carries no bulge: the arc that the previous vertex's bulge (its Distance)
        /// draws to this vertex is written as plain vertices every ten degrees at most, the height
        /// running evenly from one vertex to the other, ending on this vertex.
        /// </summary>
        public static void WriteReport(this PointRecord vertex, PointRecord previous, StreamWriter writer, string text, bool writeCadBlock, CommandLineInvoker invoker)
        {
            double xc, yc, radius, angle1, angle2;
            bool clockwise;
            int count = 1;
            if (Maths.BulgeToArc(previous.Location.X, previous.Location.Y, vertex.Location.X, vertex.Location.Y, previous.Distance,
                    out xc, out yc, out radius, out angle1, out angle2, out clockwise))
            {
                count = Math.Max(1, (int)Math.Ceiling(Math.Abs(angle2 - angle1) / (Math.PI / 18)));
            }
            for (int k = 1; k < count; k++)
            {
                double t = (double)k / count;
                double angle = angle1 + (angle2 - angle1) * t;
                PointRecord point = new PointRecord();
                point.Code = vertex.Code;
                point.Location = vertex.Location;
                point.Location.X = xc + radius * Math.Cos(angle);
                point.Location.Y = yc + radius * Math.Sin(angle);
                point.Location.Z.Value = previous.Location.Z.Value + (vertex.Location.Z.Value - previous.Location.Z.Value) * t;
                point.WriteReport(writer, text, writeCadBlock, invoker);
            }
            vertex.WriteReport(writer, text, writeCadBlock, invoker);
        }
    }
}
