/*
 * Models a parabolic vertical curve in a profile, with X as station and Y as elevation, defined by
 * StartPoint, Length, incoming grade SlopeIn and outgoing grade Slope. The end point is not stored
 * but rebuilt after every load and save. DrawBase draws the two tangents meeting at mid-length and
 * then the curve in two halves, one from each end. Station2Elevation evaluates the same parabola
 * at a station.
 */
using System;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Cad;
using Surveying;

namespace XPAD.Roads
{
    public class TVALParabola : TVALElement
    {
        public TVALParabola(uint iIDSubDoc) : base(iIDSubDoc)
        {
        }

        public override int EntityType()
        {
            return ResourceIds.GetInt(44848);
        }

        public override ushort EntityVersion()
        {
            return (ushort)ResourceIds.GetInt(44852);
        }

        public override bool DrawBase(MIRITIA.Cad.XCAD cad, MIRITIA.Cad.DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
        {
            // Curves of length 0.01 or less are not drawn, and false is returned.
            if (this.Length > 0.01f)
            {
                int iSignSP = 1;
                // The parabola bends downward when the outgoing grade is less than the incoming
                // one, and upward otherwise.
                if (Slope < SlopeIn) iSignSP = -1;
                // The step count per half starts as a fixed count. If the on-screen length divided
                // by it falls below a threshold, it becomes the on-screen length divided by
                // another divisor, and a fallback count is used when that comes out zero or less.
                int iSteps = ResourceIds.GetInt(44872);
                int iNSteps = cad.Drawing2Pixel(Length) / iSteps;
                if (iNSteps < ResourceIds.GetInt(44876))
                {
                    iSteps = cad.Drawing2Pixel(Length) / ResourceIds.GetInt(44880);
                }
                if (iSteps <= 0)
                {
                    iSteps = ResourceIds.GetInt(44888);
                }
                // The point half the length along the incoming grade, where the two tangents
                // intersect.
                double dX = StartPoint.X + Length / 2f;
                double dY = StartPoint.Y + Length / 2f * SlopeIn;
                cad.DrawLine(StartPoint.X, StartPoint.Y, 0.0, dX, dY, 0f, (short)ResourceIds.GetInt(44924), (short)ResourceIds.GetInt(44928), (short)ResourceIds.GetInt(44932), ResourceIds.GetSingle(44936), MIRITIA.Cad.DrawingMode.cdmNormal);
                cad.DrawLine(dX, dY, 0.0, EndPoint.X, EndPoint.Y, 0f, (short)ResourceIds.GetInt(44960), (short)ResourceIds.GetInt(44964), (short)ResourceIds.GetInt(44968), ResourceIds.GetSingle(44972), MIRITIA.Cad.DrawingMode.cdmNormal);
                cad.DrawMarkPoint(dX, dY, 0.0);
                double dDeltaX = Length / 2f / iSteps;
                double dSumX = 0.0f;
                dX = StartPoint.X;
                dY = StartPoint.Y;
                // a = |g2 - g1| / (2L); for a grade change of 0.03 over L = 100, a = 0.00015,
                // giving 0.06 at x = 20.
                double dA = Math.Abs(Slope - SlopeIn) / (2 * Length);
                for (int i = 0; i < iSteps; i++)
                {
                    dSumX += dDeltaX;
                    double dXP = StartPoint.X + dSumX;
                    // First half, measured from the start: z = Y0 + x·g1 ± a·x².
                    double dZP = StartPoint.Y + dSumX * SlopeIn + dA * dSumX * dSumX * iSignSP;
                    bool bOk = cad.DrawLine(dX, dY, 0.0f, dXP, dZP, 0.0f, iColor, iLType, (short)(2 * iWidth), LineTypeScale2 * dGlobalLTScale, mode);
                    dX = dXP;
                    dY = dZP;
                }
                // The second loop walks dSumX back from L/2 to 0, measured from the end point, so
                // its segments continue from where the first loop stopped.
                for (int i = 0; i < iSteps; i++)
                {
                    dSumX -= dDeltaX;
                    double dXP = EndPoint.X - dSumX;
                    // z = Yend − x·g2 ± a·x² mirrors the first half; with the end point from
                    // CalculateEndPoint both give the same height at mid-length.
                    double dZP = EndPoint.Y - dSumX * Slope + dA * dSumX * dSumX * iSignSP;
                    cad.DrawLine(dX, dY, 0.0f, dXP, dZP, 0.0f, iColor, iLType, (short)(2 * iWidth), LineTypeScale2 * dGlobalLTScale, mode);
                    dX = dXP;
                    dY = dZP;
                }
                cad.DrawMarkPoint(StartPoint.X, StartPoint.Y, 0.0);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Only the start, length and grades are read, so the end point has to be rebuilt here.
        /// </summary>
        public override void Load(RecordFile db, long iPos, uint iIDSubPrj)
        {
          base.Load(db, iPos, iIDSubPrj);
          this.CalculateEndPoint();
        }

        public override void Save(RecordFile db)
        {
            base.Save(db);
            if (this.bEdit)
                db.CommitRecord();
          this.CalculateEndPoint();
        }

        /// <summary>
        /// Y follows the incoming grade for half the length and the outgoing grade for the rest;
        /// start Y 100, L 100, grades 0.02 and -0.01 give 100 + 1 − 0.5 = 100.5.
        /// </summary>
        private void CalculateEndPoint()
        {
            this.EndPoint.X = this.StartPoint.X + this.Length;
            this.EndPoint.Y = (this.StartPoint.Y + (this.Length / 2f) * this.SlopeIn) + (this.Length / 2f) * this.Slope;
        }

        public override string GetLabel()
        {
            return StringTable.GetString2(9155) + MainActivity.AppActivity.Document.DocumentSettings.FormatDistance(Length);
        }

        public override bool Station2Elevation(double dStation, out double dElev)
        {
            bool bOk = false;
            dElev = 0.0;
            // Stations slightly outside the curve are still accepted, within margins taken from
            // ResourceIds.
            if (dStation >= StartPoint.X - ResourceIds.GetDouble(45112))
            {
                if (dStation <= EndPoint.X + ResourceIds.GetDouble(45120))
                {
                    int iSignSP = 1;
                    if (Slope < SlopeIn) iSignSP = -1;
                    // Here the grades are in percent, so 200·L is 2·L times 100 for the percent
                    // conversion. This makes the result the same a·x² as in DrawBase:
                    // 3·50²/(200·100) = 0.375.
                    double dDeltaSlopes = Math.Abs(Slope - SlopeIn) * 100;
                    double dX = StartPoint.X + Length / 2f;
                    // Before mid-length the offset is measured from the start along SlopeIn, and
                    // after it back from the end along Slope, matching the two loops in DrawBase.
                    if (dStation < dX)
                    {
                        double dXP = dStation - StartPoint.X;
                        double dZ2 = (dDeltaSlopes * dXP * dXP) / (200f * Length);
                        dElev = StartPoint.Y + dXP * SlopeIn + dZ2 * iSignSP;
                    }
                    else
                    {
                        double dXP = EndPoint.X - dStation;
                        double dZ2 = (dDeltaSlopes * dXP * dXP) / (200f * Length);
                        dElev = EndPoint.Y - dXP * Slope + dZ2 * iSignSP;
                    }
                    bOk = true;
                }
            }
            return bOk;
        }
    }
}
