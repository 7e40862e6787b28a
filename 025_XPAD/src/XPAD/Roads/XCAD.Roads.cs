using MIRITIA.Cad;
using MIRITIA.Core;

namespace XPAD.Roads
{
    /// <summary>
    /// The heights that a section template's drawing (SectionTemplate.Draw) gives its lines, marks
    /// and topo points on the cross-section view, and the height of the view's horizontal line,
    /// under the names Roads.cs reads them by. The section view is a flat drawing: all lie at 0.
    /// The drawing calls in the form that SectionTemplate.Draw makes them (a line without a line
    /// type scale, a topo point with its mode, type and bold flag as numbers) hand on to XCAD's.
    /// </summary>
    public static class XCADRoads
    {
        extension(XCAD cad)
        {
            public double Layer2 => 0;
            public double Layer4 => 0;
            public double Layer7 => 0;
            public double Layer9 => 0;
            public double Layer10 => 0;

            public bool DrawLine(double dX1, double dY1, double dZ1, double dX2, double dY2, double dZ2,
                short iColor, short iLinetype, short iWidth, DrawingMode mode)
            {
                return cad.DrawLine(dX1, dY1, dZ1, dX2, dY2, dZ2, iColor, iLinetype, iWidth, 0f, mode);
            }

            public bool DrawTopoPoint(double dX, double dY, double dZ, string sName, string sCode, double dZPoint,
                short iColor, short iColorBack, short iColorTxt, short iWidth, int mode, int ptType, int bFontBold, ref short iPosLabel)
            {
                return cad.DrawTopoPoint(dX, dY, dZ, sName, sCode, new XDouble(dZPoint, true), iColor, iColorBack, iColorTxt, iWidth,
                    (DrawingMode)mode, (TopoPointType)ptType, bFontBold != 0, ref iPosLabel);
            }
        }
    }
}
