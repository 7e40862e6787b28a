/*
 * Models one circular arc of a vertical profile, where X is station and Y is elevation, and
 * rebuilds its center, end point, angles and concavity from the shared start point, length and
 * slopes. Load reads the base fields and then Radius; Save writes Radius only after the base save
 * has opened the record for editing. Both then call CalculateGeometry. CalculateGeometry uses
 * Radius when it is set, otherwise derives Radius from Length, and otherwise resets the derived
 * values. DrawBase and Station2Elevation rely on the Center, Radius, end points and angles cached
 * by that last computation.
 */
using System;
using MIRITIA.Cad;
using MIRITIA.Core;
using Surveying;


namespace XPAD.Roads
{
    public class TVALCurve : TVALElement
    {
        /// <summary>
        /// Only this is persisted by the subclass. Its sign is dropped with Math.Abs for the center
        /// and the drawing, but the raw value scales the tangent length in CalculateGeometry.
        /// </summary>
        public double Radius;
        /// <summary>
        /// Derived by CalculateGeometry and never stored in the record.
        /// </summary>
        public XYPoint Center;
        /// <summary>
        /// Directions from Center to StartPoint and EndPoint, obtained through Maths.Versore and
        /// Versore2Ang.
        /// </summary>
        public double StartAngle, EndAngle;
        /// <summary>
        /// Set from the slope change, not loaded. Selects the arc direction in DrawBase and the
        /// lower or upper half of the circle in Station2Elevation.
        /// </summary>
        public bool Concave;


        public TVALCurve(uint iIDSubDoc) : base(iIDSubDoc)
        {
        }


        #region "TENTITY METHODS"

        public override int EntityType()
        {
            return ResourceIds.GetInt(44584);
        }

        public override ushort EntityVersion()
        {
            return (ushort)ResourceIds.GetInt(44588);
        }

        /// <summary>
        /// Nothing is drawn while Radius equals the ResourceIds value that marks it as unset. The
        /// start mark is drawn only if DrawArc succeeds, and each of the three outcomes returns its
        /// own resource flag.
        /// </summary>
        public override bool DrawBase(XCAD cad, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
        {
            if (Radius != ResourceIds.GetDouble(44592))
            {
                if (cad.DrawArc(Center.X, Center.Y, ResourceIds.GetDouble(44600), Math.Abs(Radius), StartAngle, EndAngle, ((Concave ? 1 : 0) == ResourceIds.GetInt(44608)), iColor, iLType, (short)(ResourceIds.GetInt(44612) * iWidth), LineTypeScale2 * dGlobalLTScale, mode))
                {   // start mark
                    cad.DrawMarkPoint(StartPoint.X, StartPoint.Y, ResourceIds.GetDouble(44616));

                    return ResourceIds.GetInt(44624) != 0;
                }

                return ResourceIds.GetInt(44628) != 0;
            }

            return ResourceIds.GetInt(44632) != 0;
        }

        
        /// <summary>
        /// The Radius read must follow the base fields, mirroring Save. Geometry is recomputed
        /// because Center, EndPoint and the angles are not stored, and its return value is ignored.
        /// </summary>
        public override void Load(RecordFile db, long iPos, uint iIDSubPrj)
        {
            base.Load(db, iPos, iIDSubPrj);

            Radius = db.ReadDouble();
            bool bCAD = CalculateGeometry();
        }
        /// <summary>
        /// bEdit comes from base.Save, so Radius is appended and the record committed only when the
        /// base opened it. Geometry is recomputed either way.
        /// </summary>
        public override void Save(RecordFile db)
        {
            base.Save(db);
            
            if (bEdit)
            {
                db.Write(Radius);

                db.CommitRecord();
            }

            bool bCAD = CalculateGeometry();
        }

        #endregion


        /// <summary>
        /// sign and Concave start at their resource defaults and are flipped only when Slope drops
        /// below SlopeIn. Equal slopes keep the defaults.
        /// </summary>
        private bool CalculateGeometry()
        {
            int sign = ResourceIds.GetInt(44636);

            Concave = ResourceIds.GetInt(44640) != 0;

            if (Slope < SlopeIn)
            {   // slope decreasing
                sign = ResourceIds.GetInt(44644);
                Concave = ResourceIds.GetInt(44648) != 0;
            }


            //-- Center
            
            double dRadIn, dRadOut, dRadDiff, dLenVIn, dLenVOut, dIx, dIy, dStartCx, dStartCy, dEndCx, dEndCy;
            bool bOut;
            // Radius-driven case. StartPoint, SlopeIn and Slope fix the center and the end point.
            if (Radius != ResourceIds.GetDouble(44652))
            {
                //-- compute center in function of Radius, StartPoint and SlopeIn (StartAngle)
                dRadIn  = Math.Atan(SlopeIn);
                
                // The center sits |Radius| away from StartPoint in a direction taken from the
                // incoming tangent angle, and sign chooses the side.
                Center.X = StartPoint.X + Math.Sin(dRadIn - ResourceIds.GetDouble(44660)) * Math.Abs(Radius) * sign;
                Center.Y = StartPoint.Y - Math.Cos(dRadIn - ResourceIds.GetDouble(44668)) * Math.Abs(Radius) * sign;
                
                
                //-- compute EndPoint in function of Radius, StartPoint, SlopeIn (StartAngle) and Slope (EndAngle)
                dRadDiff = Math.Abs(Math.Atan(Slope) - Math.Atan(SlopeIn));
                // Tangent length from StartPoint to the vertex: the raw Radius times the tangent
                // of a fraction of the angle between the two slopes.
                dLenVIn = Math.Tan(dRadDiff / ResourceIds.GetDouble(44676)) * Radius;
                // Walks dLenVIn along the incoming tangent and then dLenVIn along the outgoing
                // one. cos(atan(s)) turns each leg into a horizontal run, and multiplying by s
                // gives the rise.
                EndPoint.X = StartPoint.X + (dLenVIn * Math.Cos(Math.Atan(SlopeIn))) + (dLenVIn * Math.Cos(Math.Atan(Slope)));
                EndPoint.Y = StartPoint.Y + (dLenVIn * Math.Cos(Math.Atan(SlopeIn)) * SlopeIn) + (dLenVIn * Math.Cos(Math.Atan(Slope)) * Slope);

                // Length is overwritten with the horizontal span, so a loaded Length is ignored in
                // this case.
                Length = EndPoint.X - StartPoint.X;
            }
            else if (Radius == ResourceIds.GetDouble(44684) && Length != ResourceIds.GetDouble(44692))
            {   // new
                // compute vertex lengths left/right from length and slopes
                Verticality(out dLenVIn, out dLenVOut);
                // compute EndPoint
                EndPoint.X = StartPoint.X + dLenVIn + dLenVOut;
                EndPoint.Y = StartPoint.Y + dLenVIn * SlopeIn + dLenVOut * Slope;
                // compute R/StartCenter
                dRadIn  = Math.Atan(SlopeIn);
                // Builds a segment from StartPoint and another from EndPoint along their tangent
                // normals, using resource lengths. Where they cross is taken as the center. sign
                // is not applied here.
                dStartCx = StartPoint.X + Math.Sin(dRadIn - ResourceIds.GetDouble(44700)) * Math.Abs(ResourceIds.GetInt(44708));
                dStartCy = StartPoint.Y - Math.Cos(dRadIn - ResourceIds.GetDouble(44712)) * Math.Abs(ResourceIds.GetInt(44720));
                // compute R/EndCenter
                dRadOut  = Math.Atan(Slope);
                dEndCx = EndPoint.X + Math.Sin(dRadOut - ResourceIds.GetDouble(44724)) * Math.Abs(ResourceIds.GetInt(44732));
                dEndCy = EndPoint.Y - Math.Cos(dRadOut - ResourceIds.GetDouble(44736)) * Math.Abs(ResourceIds.GetInt(44744));
                // intersection of the two centers to find Radius
                if (Maths.IntersectSegments(StartPoint.X, StartPoint.Y, dStartCx, dStartCy, EndPoint.X, EndPoint.Y, dEndCx, dEndCy, out dIx, out dIy, out bOut))
                {
                    // If the segments do not intersect, Center and Radius keep whatever they held
                    // before.
                    Center.X = dIx;
                    Center.Y = dIy;

                    // As a distance, the derived Radius is never negative.
                    Radius = Maths.Distance2D(Center.X, Center.Y, StartPoint.X, StartPoint.Y);
                }
            }
            else
            {   // no center/radius/end
                // Neither Radius nor Length is usable, so every derived value is reset to resource
                // values.
                Center.X = ResourceIds.GetDouble(44748);
                Center.Y = ResourceIds.GetDouble(44756);
                EndPoint.X = ResourceIds.GetDouble(44764);
                EndPoint.Y = ResourceIds.GetDouble(44772);
                Radius = ResourceIds.GetDouble(44780);
                Length = ResourceIds.GetDouble(44788);
            }
            //-- Angles
            double dAngOut, dVx, dVy, dVz, dVn;
            // Angles are computed in every case, including the reset one, from whatever Center
            // holds.
            Maths.Versore(Center.X, Center.Y, StartPoint.X, StartPoint.Y, out dAngOut, out dVx, out dVy, out dVz, out dVn);
            StartAngle = Maths.Versore2Ang(dAngOut, dVx);
            Maths.Versore(Center.X, Center.Y, EndPoint.X, EndPoint.Y, out dAngOut, out dVx, out dVy, out dVz, out dVn);
            EndAngle = Maths.Versore2Ang(dAngOut, dVx);

            return ResourceIds.GetInt(44796) != 0;
        }

        /// <summary>
        /// dLenV1 is Length divided by the cosine ratio of the two slope angles plus a resource
        /// term. dLenV2 is the remainder, so the two always sum to Length.
        /// </summary>
        private void Verticality(out double dLenV1, out double dLenV2)
        {
            double ang1 = Math.Atan(SlopeIn), ang2 = Math.Atan(Slope);
            
            dLenV1 = Length / (Math.Cos(ang2) / Math.Cos(ang1) + ResourceIds.GetDouble(44800));

            dLenV2 = Length - dLenV1;
        }
        
        public override string GetLabel()
        {
            return StringTable.GetString2(9160) + MainActivity.AppActivity.Document.DocumentSettings.FormatDistance(Radius);
        }

        /// <summary>
        /// Stations are accepted only within a resource tolerance of StartPoint.X to EndPoint.X.
        /// Otherwise the default elevation and flag are returned.
        /// </summary>
        public override bool Station2Elevation(double dStation, out double dElev)
        {
            bool bFound = ResourceIds.GetInt(44808) != 0;
            dElev = ResourceIds.GetDouble(44812);
            if (dStation >= StartPoint.X - ResourceIds.GetDouble(44820))
            {
                if (dStation <= EndPoint.X + ResourceIds.GetDouble(44828))
                {
                    double a = dStation - Center.X;
                    // Circle equation: b2 is the squared vertical offset from Center at horizontal
                    // distance a.
                    double b2 = Radius * Radius - a * a;
                    if (b2 > ResourceIds.GetDouble(44836))
                    {
                        // The root is taken only above the threshold. Otherwise b2 keeps the
                        // unrooted difference.
                        b2 = Math.Sqrt(b2);
                    }
                    // A concave arc uses the lower half of the circle, and any other arc the upper
                    // half.
                    if (Concave)
                    {
                        dElev = Center.Y - b2;
                    }
                    else
                    {
                        dElev = Center.Y + b2;
                    }
                    bFound = ResourceIds.GetInt(44844) != 0;
                }
            }

            return bFound;
        }
    }
}
