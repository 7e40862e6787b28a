using MIRITIA.Cad;
using MIRITIA.Core;
using Surveying;
using System;

namespace XPAD.Surfaces
{
    public partial class TSurfaceTriangle
    {
        /// <summary>
        /// Draws the face on the CAD view, filled and shaded by Intensity, in the colour that the
        /// surface's colour style picks (as on the maps), then its contour lines when the surface
        /// draws contours.
        /// </summary>
        public override bool DrawBase(XCAD cad, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
        {
            if ((Int16)TSurface.CurrentColorStyle == SYM.BYLAYER)
                iColor = TSurface.CurrentSurfaceColor;
            else if ((Int16)TSurface.CurrentColorStyle == SYM.BYELEV || (Int16)TSurface.CurrentColorStyle == SYM.BYELEVCONT)
                iColor = ColorElevation;

            bool success = cad.FillTriangle(Point1, Point2, Point3, mode, iColor, iWidth, iColor, Intensity);
            if (cad.CalculatingExtension || !TSurface.CurrentDrawContour || TSurface.CurrentContourStep < 0.001)
                return success;

            XYZPoint pMin, pMed, pMax;
            if (FindSegment(out pMin, out pMed, out pMax))
            {
                double dVxMX, dVyMX, dVzMX, dVxMZ, dVyMZ, dVzMZ, dDistMX, dDistMZ, dLenMX, dLenMZ;
                Maths.Versore(pMax, pMin, out dVxMX, out dVyMX, out dVzMX, out dDistMX, out dLenMX);
                Maths.Versore(pMax, pMed, out dVxMZ, out dVyMZ, out dVzMZ, out dDistMZ, out dLenMZ);
                double dVxZX, dVyZX, dVzZX, dDistZX, dLenZX;
                Maths.Versore(pMed, pMin, out dVxZX, out dVyZX, out dVzZX, out dDistZX, out dLenZX);

                double dStep = TSurface.CurrentContourStep;
                double dRefElev = (int)(pMax.Z.Value / dStep) * dStep + dStep;
                double dXA, dYA, dRatio, dXB, dYB;
                while (dRefElev < pMin.Z.Value)
                {
                    dRatio = Maths.Interpolate(pMax.Z.Value, 0.0, pMin.Z.Value, dLenMX, dRefElev);
                    dXA = pMax.X + dVxMX * dRatio;
                    dYA = pMax.Y + dVyMX * dRatio;
                    if (dRefElev < pMed.Z.Value)
                    {
                        dRatio = Maths.Interpolate(pMax.Z.Value, 0.0, pMed.Z.Value, dLenMZ, dRefElev);
                        dXB = pMax.X + dVxMZ * dRatio;
                        dYB = pMax.Y + dVyMZ * dRatio;
                    }
                    else
                    {
                        dRatio = Maths.Interpolate(pMed.Z.Value, 0.0, pMin.Z.Value, dLenZX, dRefElev);
                        dXB = pMed.X + dVxZX * dRatio;
                        dYB = pMed.Y + dVyZX * dRatio;
                    }
                    cad.DrawLine(dXA, dYA, dRefElev, dXB, dYB, dRefElev, (Int16)TSurface.CurrentContourColor, (Int16)LT.NONE, (Int16)1, 1.0f, mode);
                    dRefElev += dStep;
                }
            }
            return success;
        }
    }
}
