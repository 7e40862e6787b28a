using System;

namespace MIRITIA.Cad
{
    /// <summary>
    /// Delegate per l'evento OnClick
    /// </summary>
    public delegate void EventOnClick(double dX, double dY);
}
