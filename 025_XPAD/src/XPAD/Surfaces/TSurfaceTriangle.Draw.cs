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

            foreach (var (dXA, dYA, dXB, dYB, dRefElev) in ContourSegments())
                cad.DrawLine(dXA, dYA, dRefElev, dXB, dYB, dRefElev, (Int16)TSurface.CurrentContourColor, (Int16)LT.NONE, (Int16)1, 1.0f, mode);
            return success;
        }

        /// <summary>The face's contour lines: for each level, the two points where it crosses the face's edges.</summary>
        System.Collections.Generic.IEnumerable<(double xa, double ya, double xb, double yb, double z)> ContourSegments()
        {
                    XYZPoint pMin, pMed, pMax;
                    if (FindSegment(out pMin, out pMed, out pMax))
                    {
                        double dVxMX, dVyMX, dVzMX, dVxMZ, dVyMZ, dVzMZ, dDistMX, dDistMZ, dLenMX, dLenMZ;
                        // Unit direction and length of the edge from the lowest to the highest
                        // vertex. Every contour between the two crosses this edge.
                        Maths.Versore(pMax, pMin, out dVxMX, out dVyMX, out dVzMX, out dDistMX, out dLenMX);
                        // The other end of each contour lies on the low-to-middle edge, or on the
                        // middle-to-high edge once the level passes the middle vertex.
                        Maths.Versore(pMax, pMed, out dVxMZ, out dVyMZ, out dVzMZ, out dDistMZ, out dLenMZ);

                        double dVxZX, dVyZX, dVzZX, dDistZX, dLenZX;
                        Maths.Versore(pMed, pMin, out dVxZX, out dVyZX, out dVzZX, out dDistZX, out dLenZX);

                        double dStep = TSurface.CurrentContourStep;
                        // First contour level strictly above the lowest vertex. For example, with
                        // Z 12.3 and step 0.5, (int)24.6 = 24 gives 24 * 0.5 + 0.5 = 12.5. A
                        // vertex exactly on a level, such as 12.0, starts at 12.5.
                        double dRefElev = (int)(pMax.Z.Value / dStep) * dStep + dStep;                        

                        double dXA, dYA, dRatio, dXB, dYB;
                        // Levels equal to or above the highest vertex are not drawn, so a flat
                        // face draws no contours.
                        while (dRefElev < pMin.Z.Value)
                        {
                            // Distance along the long edge at which its elevation equals dRefElev.
                            // It is found by linear interpolation between 0 at the lowest vertex
                            // and the edge length at the highest vertex. Multiplying it by the
                            // unit vector gives the crossing point.
                            dRatio = Maths.Interpolate(pMax.Z.Value, 0.0, pMin.Z.Value, dLenMX, dRefElev);
                            dXA = pMax.X + dVxMX * dRatio;
                            dYA = pMax.Y + dVyMX * dRatio;
                            // The choice between the two short edges is made against the middle
                            // vertex's elevation.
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
                            yield return (dXA, dYA, dXB, dYB, dRefElev);
                            dRefElev += dStep;
                        }
                    }
        }
    }
}
