/*
 * Models a circular-arc element of a road axis whose only stored value of its own is a signed
 * Radius; Center, StartAngle, EndAngle, EndPoint and Deviation are derived from it by
 * ComputeArcGeometry. Load reads the base record and then Radius, and Save writes Radius only
 * while editing; both then rebuild that geometry. Drawing, station/offset conversion, snapping,
 * selection and bounding box all read the derived fields, so they are valid only after Load or
 * Save has run. Snapping and selection wrap the same geometry in a temporary CadArc and delegate
 * to it.
 */
using Surveying;
using MIRITIA.Cad;
using MIRITIA.Core;
using System;
using System.Collections.Generic;
namespace XPAD.Roads
{
    public class THALCurve : THALElement
    {
        /// <summary>
        /// Signed radius. Its sign orients the arc: the sign test decides the direction flag passed
        /// to DrawArc and CadArc, and it flips which way station advances around Center.
        /// </summary>
        public double Radius;
        /// <summary>
        /// Derived by ComputeArcGeometry and not persisted; edit Radius, StartPoint, StartAzimuth
        /// or Length and recompute instead of setting these directly.
        /// </summary>
        public XYPoint Center;
        public double StartAngle;
        public double EndAngle;
        public THALCurve(uint iIDSubDoc)
            : base(iIDSubDoc)
        {
        }
        public override int EntityType() => ResourceIds.GetInt(0xA4D4);
        public override ushort EntityVersion() => (ushort)ResourceIds.GetInt(0xA4D8);
        public override bool DrawBase(XCAD cad, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
        {
            bool result;
            if (Radius != ResourceIds.GetDouble(0xA4DC))
            {
                // Returns without drawing the radius lines or the label when DrawArc reports
                // failure, and the result then comes from a different resource flag.
                if (cad.DrawArc(Center.X, Center.Y, ResourceIds.GetDouble(0xA4E4), Math.Abs(Radius), StartAngle, EndAngle, Radius > ResourceIds.GetDouble(0xA4EC), iColor, iLType, (short)(ResourceIds.GetInt(0xA4F4) * iWidth), LineTypeScale2 * dGlobalLTScale, mode))
                {
                    // Draws two radial lines, Center to StartPoint and Center to EndPoint, using
                    // fixed style and mode values rather than the caller's colour, line type and
                    // mode.
                    bool af = cad.DrawLine(Center.X, Center.Y, ResourceIds.GetDouble(0xA4F8), StartPoint.X, StartPoint.Y, ResourceIds.GetDouble(0xA500), (short)ResourceIds.GetInt(0xA508), (short)ResourceIds.GetInt(0xA50C), (short)ResourceIds.GetInt(0xA510), ResourceIds.GetSingle(0xA514), (DrawingMode)ResourceIds.GetInt(0xA518));
                    bool ar = cad.DrawLine(Center.X, Center.Y, ResourceIds.GetDouble(0xA51C), EndPoint.X, EndPoint.Y, ResourceIds.GetDouble(0xA524), (short)ResourceIds.GetInt(0xA52C), (short)ResourceIds.GetInt(0xA530), (short)ResourceIds.GetInt(0xA534), ResourceIds.GetSingle(0xA538), (DrawingMode)ResourceIds.GetInt(0xA53C));
                    if (TAxis.DrawDimensionInfo)
                    {
                        // The radius label appears only when the arc's Length, converted to
                        // pixels, exceeds a threshold, so very short arcs on screen stay
                        // unlabelled.
                        if (cad.Drawing2Pixel(Length) > ResourceIds.GetInt(0xA540))
                        {
                            XYZPoint xyZPoint = Maths.CalcArcMediumPoint(new XYZPoint(Center.X, Center.Y, ResourceIds.GetDouble(0xA544), ResourceIds.GetInt(0xA54C) != 0), Math.Abs(Radius), StartAngle, EndAngle);
                            // The label is a string-table prefix plus Radius formatted by the
                            // document settings, so a negative radius shows its sign.
                            string text = string.Concat(StringTable.GetString2(9160), MainActivity.AppActivity.Document.DocumentSettings.FormatDistance(Radius));
                            bool bh = cad.DrawTextTTFSmall(text, xyZPoint.X, xyZPoint.Y, ResourceIds.GetDouble(0xA550), (short)ResourceIds.GetInt(0xA558), mode);
                            cad.DrawMarkPoint(StartPoint.X, StartPoint.Y, ResourceIds.GetDouble(0xA55C));
                        }
                    }
                    result = (ResourceIds.GetInt(0xA564) != 0);
                }
                else
                {
                    result = (ResourceIds.GetInt(0xA568) != 0);
                }
            }
            else
            {
                result = (ResourceIds.GetInt(0xA56C) != 0);
            }
            return result;
        }
        public override void Load(RecordFile db, long iPos, uint iIDSubPrj)
        {
            base.Load(db, iPos, iIDSubPrj);
            // Radius must be read before ComputeArcGeometry, which also needs StartPoint,
            // StartAzimuth and Length from base.Load.
            Radius = db.ReadDouble();
            bool n = ComputeArcGeometry();
        }
        public override void Save(RecordFile db)
        {
            base.Save(db);
            // Radius is written and the record committed only in edit mode; geometry is recomputed
            // either way, so a changed Radius updates the drawing even when nothing is written.
            if (bEdit)
            {
                db.Write(Radius);
                db.CommitRecord();
            }
            bool c = ComputeArcGeometry();
        }
        public override bool StationOffset2Position(double dStation, double dOffset, out XYPoint pPosition, out double dAzimuth, out double dRadius)
        {
            bool result = ResourceIds.GetInt(0xA570) != 0;
            pPosition.X = ResourceIds.GetDouble(0xA574);
            pPosition.Y = ResourceIds.GetDouble(0xA57C);
            dAzimuth = ResourceIds.GetDouble(0xA584);
            dRadius = ResourceIds.GetDouble(0xA58C);
            // Station is measured from the element's own StartStation; values outside 0..Length
            // leave the default outputs and result unchanged.
            double num = dStation - StartStation;
            if (Radius != ResourceIds.GetDouble(0xA594))
            {
                if (num >= ResourceIds.GetDouble(0xA59C) && num <= Length)
                {
                    // Angle swept so far. With num 10 and Radius 50 it is 0.2 rad subtracted from
                    // StartAngle; with Radius -50 it is -0.2, so the point moves the other way
                    // around Center.
                    double num2 = num / Radius;
                    pPosition.X = Center.X + Math.Abs(Radius) * Math.Cos(StartAngle - num2);
                    pPosition.Y = Center.Y + Math.Abs(Radius) * Math.Sin(StartAngle - num2);
                    dRadius = Radius;
                    dAzimuth = Maths.RadToTopoRad(Maths.AdjustAngle(StartAngle - num2 - ResourceIds.GetDouble(0xA5A4) * (double)Math.Sign(Radius), (AngleType)ResourceIds.GetInt(0xA5AC)));
                    if (dOffset != ResourceIds.GetDouble(0xA5B0))
                    {
                        // Offset is applied along a direction shifted from the azimuth, with sin
                        // for X and cos for Y, because dAzimuth is in the topographic convention
                        // that RadToTopoRad produces.
                        pPosition.X += Math.Sin(dAzimuth + ResourceIds.GetDouble(0xA5B8)) * dOffset;
                        pPosition.Y += Math.Cos(dAzimuth + ResourceIds.GetDouble(0xA5C0)) * dOffset;
                    }
                    result = (ResourceIds.GetInt(0xA5C8) != 0);
                }
            }
            return result;
        }
        public override bool Position2StationOffset(XYPoint pPosition, out double dStation, out double dOffset, out XYPoint pPosOnAxis)
        {
            bool result = ResourceIds.GetInt(0xA5CC) != 0;
            dStation = ResourceIds.GetDouble(0xA5D0);
            dOffset = ResourceIds.GetDouble(0xA5D8);
            pPosOnAxis.X = ResourceIds.GetDouble(0xA5E0);
            pPosOnAxis.Y = ResourceIds.GetDouble(0xA5E8);
            if (Radius != ResourceIds.GetDouble(0xA5F0))
            {
                // Points outside the arc's angular span leave the default outputs and result
                // unchanged.
                if (Maths.PointInArc(Center.X, Center.Y, StartPoint.X, StartPoint.Y, EndPoint.X, EndPoint.Y, pPosition.X, pPosition.Y, Radius > ResourceIds.GetDouble(0xA5F8)))
                {
                    double num = Maths.SegmentAngle(Center.X, Center.Y, pPosition.X, pPosition.Y);
                    double length = Maths.CalcArcLength(StartAngle, num, Math.Abs(Radius), Radius > ResourceIds.GetDouble(0xA600));
                    dStation = StartStation + length;
                    // Positive when the point lies between Center and the arc for a positive
                    // radius. For example, Radius 50 with the point 52 from Center gives -2;
                    // Radius -50 gives +2.
                    dOffset = (Math.Abs(Radius) - Maths.Distance2D(Center.X, Center.Y, pPosition.X, pPosition.Y)) * (double)Math.Sign(Radius);
                    // Foot point on the axis: the point projected radially onto the circle at
                    // angle num.
                    pPosOnAxis.X = Center.X + Math.Cos(num) * Math.Abs(Radius);
                    pPosOnAxis.Y = Center.Y + Math.Sin(num) * Math.Abs(Radius);
                    result = (ResourceIds.GetInt(0xA608) != 0);
                }
            }
            return result;
        }
        public override bool GetSnapPoint(List<CadEntity> lstSelected, CadEntity entToExclude, bool bInternalInt, OsnapType currOsnap, double dXtest, double dYtest, XDouble dZtest, bool bPrevPoint, XYZPoint pPrevPoint, ref double dXnewsnap, ref double dYnewsnap, ref XDouble dZnewsnap, ref OsnapType snapNew, ref double dNewDist)
        {
            bool result;
            // Falls back to the base behaviour when |Radius| is not above the resource threshold,
            // so no CadArc is built for such radii.
            if (Math.Abs(Radius) > ResourceIds.GetDouble(0xA60C))
            {
                // A throwaway CadArc built from the derived geometry; its own snap logic fills the
                // ref outputs.
                CadArc arc = new CadArc();
                arc.StartAngle = StartAngle;
                arc.EndAngle = EndAngle;
                arc.Clockwise = (Radius > ResourceIds.GetDouble(0xA614));
                arc.Center.X = Center.X;
                arc.Center.Y = Center.Y;
                arc.Radius = Math.Abs(Radius);
                result = arc.GetSnapPoint(lstSelected, entToExclude, bInternalInt, currOsnap, dXtest, dYtest, dZtest, bPrevPoint, pPrevPoint, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist);
            }
            else
            {
                result = base.GetSnapPoint(lstSelected, entToExclude, bInternalInt, currOsnap, dXtest, dYtest, dZtest, bPrevPoint, pPrevPoint, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist);
            }
            return result;
        }
        public override bool Select(SelectionType selType, RectangleD rect)
        {
            bool result;
            if (Math.Abs(Radius) > ResourceIds.GetDouble(0xA61C))
            {
                // Same temporary arc as in GetSnapPoint, so selection hit-testing matches
                // snapping.
                CadArc arc = new CadArc();
                arc.StartAngle = StartAngle;
                arc.EndAngle = EndAngle;
                arc.Clockwise = (Radius > ResourceIds.GetDouble(0xA624));
                arc.Center.X = Center.X;
                arc.Center.Y = Center.Y;
                arc.Radius = Math.Abs(Radius);
                result = arc.Select(selType, rect);
            }
            else
            {
                result = base.Select(selType, rect);
            }
            return result;
        }
        private bool ComputeArcGeometry()
        {
            // Resets the derived fields to resource defaults first, so when the radius test fails
            // they hold those values and not stale ones.
            Center.X = ResourceIds.GetDouble(0xA62C);
            Center.Y = ResourceIds.GetDouble(0xA634);
            StartAngle = ResourceIds.GetDouble(0xA63C);
            EndAngle = ResourceIds.GetDouble(0xA644);
            bool result;
            if (Radius != ResourceIds.GetDouble(0xA64C))
            {
                // Angle from Center to StartPoint: StartAzimuth converted by RadToTopoRad and then
                // turned by a resource angle whose direction follows the sign of Radius.
                double num = Maths.RadToTopoRad(StartAzimuth) + ResourceIds.GetDouble(0xA654) * (double)Math.Sign(Radius);
                Center.X = StartPoint.X - Math.Cos(num) * Math.Abs(Radius);
                Center.Y = StartPoint.Y - Math.Sin(num) * Math.Abs(Radius);
                StartAngle = num;
                // Sweep is Length / Radius. With Length 100 and Radius 200, EndAngle is StartAngle
                // - 0.5 and Deviation is 0.5; a negative radius makes both sweep the opposite way.
                EndAngle = num - Length / Radius;
                // EndPoint is overwritten from the computed arc, so the base element's end point
                // follows Radius and Length.
                EndPoint.X = Center.X + Math.Cos(EndAngle) * Math.Abs(Radius);
                EndPoint.Y = Center.Y + Math.Sin(EndAngle) * Math.Abs(Radius);
                Deviation = Length / Radius;
                result = (ResourceIds.GetInt(0xA65C) != 0);
            }
            else
            {
                result = (ResourceIds.GetInt(0xA660) != 0);
            }
            return result;
        }
        public override RectangleD BoundingBox()
        {
            RectangleD result;
            if (Radius != ResourceIds.GetDouble(0xA664))
            {
                // The arc's middle point is included because the extent of an arc is not bounded
                // by its two end points alone.
                XYZPoint xyZPoint = Maths.CalcArcMediumPoint(new XYZPoint(Center.X, Center.Y, ResourceIds.GetDouble(0xA66C), ResourceIds.GetInt(0xA674) != 0), Math.Abs(Radius), StartAngle, EndAngle);
                XYZPoint[] array = new XYZPoint[ResourceIds.GetInt(0xA678)];
                array[ResourceIds.GetInt(0xA67C)].X = StartPoint.X;
                array[ResourceIds.GetInt(0xA680)].Y = StartPoint.Y;
                // End coordinates are recomputed from EndAngle here instead of being read from the
                // EndPoint field.
                array[ResourceIds.GetInt(0xA684)].X = Center.X + Math.Cos(EndAngle) * Math.Abs(Radius);
                array[ResourceIds.GetInt(0xA688)].Y = Center.Y + Math.Sin(EndAngle) * Math.Abs(Radius);
                array[ResourceIds.GetInt(0xA68C)].X = xyZPoint.X;
                array[ResourceIds.GetInt(0xA690)].Y = xyZPoint.Y;
                result = Maths.CalcRectangle(array);
            }
            else
            {
                result = base.BoundingBox();
            }
            return result;
        }
    }
}
