/*
 * Defines plain drawing records (line, point, circle, three-corner face, polyline) that store
 * coordinates as X/Y doubles plus a GlassXDouble Z. Circle, face and polyline build on the shared
 * GlassDrwVertex. Line and point store their own coordinates instead. Each constructor stamps a
 * Type string with the class's full name and sets every reference member, so none start null. The
 * base class supplies a helper that counts the vertices needed to sample an arc. The face can
 * order its three corners by Z.
 */
namespace XPAD.Glass
{
    using System;
    using System.Collections.Generic;

    public class GlassDrwBasic
    {
        public GlassDrwBasic()
        {
        }

        /// <summary>
        /// Adds to iCount the number of vertices needed to sample the arc from dAng1 to dAng2,
        /// counting both ends; iCount is added to, not reset, so a caller can total several arcs.
        /// The angles go through CorrectArcAngles first, and bClockwise sets the stepping
        /// direction.
        /// </summary>
        protected void CountVertexesGL3DArc(ref int iCount, double dAng1, double dAng2, double dRadius, bool bClockwise)
        {
            MIRITIA.Core.Maths.CorrectArcAngles(bClockwise, ref dAng1, ref dAng2);
            double dArcLength = MIRITIA.Core.Maths.CalcArcLength(dAng1, dAng2, dRadius, bClockwise);
            // The angular step is dSegment over the radius, so each step spans 0.5 units of arc
            // when angles are in radians; a larger radius gives more vertices for the same sweep.
            double dSegment = 0.5;
            double dStep = dSegment / dRadius;
            if (bClockwise)
            {
                dStep = -dStep;
            }
            // Starting one step before dAng1 makes the first pass land on dAng1 itself, so the
            // start vertex is counted. Example, counterclockwise, radius 1, 0 to 1.2: passes hit
            // 0, 0.5 and 1.0, then 1.5 overshoots and is clamped to 1.2, adding 4.
            double dAng = dAng1 - dStep;
            bool bDone;
            do
            {
                // The next angle is compared with dAng2 using the sign that matches the direction,
                // so the last vertex is clamped to dAng2 rather than passing it.
                if ((bClockwise && (dAng + dStep <= dAng2)) || (!bClockwise && (dAng + dStep >= dAng2)))
                {
                    bDone = true;
                    dAng = dAng2;
                }
                else
                {
                    bDone = false;
                    dAng += dStep;
                }
                iCount += 1;
            }
            while (!bDone);
        }
    }
    public class GlassDrwLine : GlassDrwBasic
    {
        public double X1 { get; set; }
        public double X2 { get; set; }
        public double Y1 { get; set; }
        public double Y2 { get; set; }
        public GlassDrwLine()
        {
            // Type holds the full type name as a string, here "XPAD.Glass.GlassDrwLine"; the other
            // classes do the same with their own names.
            this.Type = typeof(GlassDrwLine).ToString();
            this.X1 = 0.0;
            this.Y1 = 0.0;
            // Z is a GlassXDouble rather than a double, so it carries a value plus a flag; both
            // ends start at 0.0 with the flag argument false.
            this.Z1 = new GlassXDouble(0.0, false);
            this.X2 = 0.0;
            this.Y2 = 0.0;
            this.Z2 = new GlassXDouble(0.0, false);
        }

        public string Type { get; set; }
        public GlassXDouble Z1 { get; set; }
        public GlassXDouble Z2 { get; set; }
    }

    public class GlassDrwPoint : GlassDrwBasic
    {
        public double X { get; set; }
        public double Y { get; set; }
        public GlassDrwPoint()
        {
            this.Type = typeof(GlassDrwPoint).ToString();
            this.Name = "";
            this.X = 0.0;
            this.Y = 0.0;
            this.Z = new GlassXDouble(0.0, false);
        }

        public string Type { get; set; }
        public string Name { get; set; }
        public GlassXDouble Z { get; set; }
    }

    /// <summary>
    /// Adds no members of its own; it is a named List of points.
    /// </summary>
    public class GlassDrwPoints : List<GlassDrwPoint>
    {
    }
    public class GlassDrwCircle : GlassDrwBasic
    {
        /// <summary>
        /// Center and Radius are public fields, unlike the auto-properties of line and point.
        /// </summary>
        public GlassDrwVertex Center;
        public double Radius;

        public GlassDrwCircle()
        {
            this.Type = typeof(GlassDrwCircle).ToString();
            this.Center = new GlassDrwVertex();
            this.Radius = 0.0;
        }

        public string Type { get; set; }
    }
    public class GlassDrw3DFace : GlassDrwBasic
    {
        public GlassDrwVertex Point1;
        public GlassDrwVertex Point2;
        public GlassDrwVertex Point3;

        public GlassDrw3DFace()
        {
            this.Type = typeof(GlassDrw3DFace).ToString();
            this.Point1 = new GlassDrwVertex();
            this.Point2 = new GlassDrwVertex();
            this.Point3 = new GlassDrwVertex();
        }

        public string Type { get; set; }

        /// <summary>
        /// Copies the corners into XYZPoint values and orders them by Z.Value alone; IsValue is
        /// copied but never compared. The smallest Z goes to PHigh and the largest to PLow: with Z
        /// values 5, 2 and 8 the result is PHigh pt2, PMiddle pt1, PLow pt3. Returns true on
        /// failure.
        /// </summary>
        private bool bSortPointsForShadow(out MIRITIA.Core.XYZPoint PLow, out MIRITIA.Core.XYZPoint PMiddle, out MIRITIA.Core.XYZPoint PHigh)
        {
            bool bFailed = false;
            MIRITIA.Core.XYZPoint pt1 = new MIRITIA.Core.XYZPoint(this.Point1.X, this.Point1.Y, this.Point1.Z.Value, this.Point1.Z.IsValue);
            MIRITIA.Core.XYZPoint pt2 = new MIRITIA.Core.XYZPoint(this.Point2.X, this.Point2.Y, this.Point2.Z.Value, this.Point2.Z.IsValue);
            MIRITIA.Core.XYZPoint pt3 = new MIRITIA.Core.XYZPoint(this.Point3.X, this.Point3.Y, this.Point3.Z.Value, this.Point3.Z.IsValue);
            // The outs are preset in corner order so they are assigned even on the failure path.
            PLow = pt1;
            PMiddle = pt2;
            PHigh = pt3;
            if ((pt1.Z.Value <= pt2.Z.Value) && (pt1.Z.Value <= pt3.Z.Value))
            {
                PHigh = pt1;
                // On a tie between the two remaining corners the else branch runs, so the point
                // tested second becomes PMiddle.
                if (pt2.Z.Value < pt3.Z.Value)
                {
                    PMiddle = pt2;
                    PLow = pt3;
                }
                else
                {
                    PMiddle = pt3;
                    PLow = pt2;
                }
            }
            else if ((pt2.Z.Value <= pt1.Z.Value) && (pt2.Z.Value <= pt3.Z.Value))
            {
                PHigh = pt2;
                if (pt1.Z.Value < pt3.Z.Value)
                {
                    PMiddle = pt1;
                    PLow = pt3;
                }
                else
                {
                    PMiddle = pt3;
                    PLow = pt1;
                }
            }
            else if ((pt3.Z.Value <= pt1.Z.Value) && (pt3.Z.Value <= pt2.Z.Value))
            {
                PHigh = pt3;
                if (pt1.Z.Value < pt2.Z.Value)
                {
                    PMiddle = pt1;
                    PLow = pt2;
                }
                else
                {
                    PMiddle = pt2;
                    PLow = pt1;
                }
            }
            else
            {
                // Reached only when no corner is <= both others, which for doubles happens when
                // any Z is NaN.
                bFailed = true;
            }
            return bFailed;
        }
    }
    public class GlassDrwPolyLine : GlassDrwBasic
    {
        /// <summary>
        /// Starts as an empty list, so it is never null after construction.
        /// </summary>
        public List<GlassDrwVertex> Vertexes;

        public GlassDrwPolyLine()
        {
            this.Type = typeof(GlassDrwPolyLine).ToString();
            this.Vertexes = new List<GlassDrwVertex>();
        }

        public string Type { get; set; }
    }

    public class GlassDrwVertex
    {
        public GlassDrwVertex()
        {
            this.X = 0.0;
            this.Y = 0.0;
            this.Z = new GlassXDouble(0.0, false);
        }

        public double X { get; set; }
        public double Y { get; set; }
        public GlassXDouble Z { get; set; }
    }

}
