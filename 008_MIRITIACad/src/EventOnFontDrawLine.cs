using System;

namespace MIRITIA.Cad
{
    /// <summary>
    /// Delegate per l'evento OnFontDrawLine
    /// </summary>
    public delegate void EventOnFontDrawLine(double dX1, double dY1, double dX2, double dY2);
}
