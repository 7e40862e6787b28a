/*
 * Wraps an optional polyline entity and exposes its number, active flag, code and vertex count,
 * falling back to configured defaults when no polyline is set. Assigning Type recomputes status
 * and attachedPoint from the last point, so SetLastPoint should be called before Type for the last
 * point to take effect.
 */
using System;

namespace XPAD.Survey
{
    public class TLinework
    {
        private TTopoPoint FLastPoint;

        private LineworkType FType;

        internal int status;

        internal TTopoPoint attachedPoint;

        internal TTopoPoint[] points;

        public Surveying.PolylineEntity Polyline;

        public TLinework()
        {
            Polyline = null;
            FLastPoint = null;
            // The constructor assigns the field directly, so UpdateStyle does not run and status
            // keeps its own configured start value.
            FType = (LineworkType)Surveying.ResourceIds.GetInt(14016);
            status = Surveying.ResourceIds.GetInt(14020);
            // UpdateStyle writes into a configured index of this array, so that index must fall
            // within this configured length.
            points = new TTopoPoint[Surveying.ResourceIds.GetInt(14024)];
        }

        public LineworkType Type
        {
            get { return FType; }
            set
            {
                FType = value;
                // Status is recomputed on every assignment, even with an unchanged value. A later
                // SetLastPoint does not refresh it.
                UpdateStyle();
            }
        }

        public int Number
        {
            get
            {
                if (Polyline != null)
                    return Polyline.ExtraValue;
                else
                    return Surveying.ResourceIds.GetInt(13984);
            }
        }

        public bool Active
        {
            get
            {
                if (Polyline != null)
                    return Polyline.IsSplineFit;
                else
                    return (Surveying.ResourceIds.GetInt(13988) != 0);
            }
            set
            {
                // With no polyline the value is dropped, and the getter keeps returning the
                // default.
                if (Polyline != null)
                    Polyline.IsSplineFit = value;
            }
        }

        public string Code
        {
            get
            {
                if (Polyline != null)
                    return Polyline.Label;
                else
                    return "";
            }
        }

        public int PointCount
        {
            get
            {
                if (Polyline != null)
                    return Polyline.Vertices.Count;
                else
                    return Surveying.ResourceIds.GetInt(13992);
            }
        }

        public TTopoPoint LastPoint
        {
            get { return FLastPoint; }
        }

        internal void SetLastPoint(TTopoPoint value)
        {
            FLastPoint = value;
        }

        /// <summary>
        /// Only a type equal to the configured value keeps a last point: it becomes attachedPoint
        /// and is stored in points. Other types clear attachedPoint but leave points unchanged.
        /// </summary>
        private void UpdateStyle()
        {
            if ((int)FType == Surveying.ResourceIds.GetInt(13996))
            {
                if (FLastPoint != null)
                {
                    status = Surveying.ResourceIds.GetInt(14000);
                    attachedPoint = FLastPoint;
                    points[Surveying.ResourceIds.GetInt(14004)] = attachedPoint;
                }
                else
                    status = Surveying.ResourceIds.GetInt(14008);
            }
            else
            {
                status = Surveying.ResourceIds.GetInt(14012);
                attachedPoint = null;
            }
        }

        public override String ToString()
        {
            // With no polyline the code part is empty.
            return Surveying.StringTable.GetString2(2192) + Number.ToString() + Surveying.StringTable.GetString2(435) + Code;
        }
    }
}
