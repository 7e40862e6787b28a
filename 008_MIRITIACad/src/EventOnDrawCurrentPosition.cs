using System;

namespace MIRITIA.Cad
{
    /// <summary>
    /// Delegate per l'evento OnDrawCurrentPosition
    /// </summary>
    public delegate void EventOnDrawCurrentPosition(bool bDrawCurrentPos);
}
