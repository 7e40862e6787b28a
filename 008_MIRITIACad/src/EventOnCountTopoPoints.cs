using System;

namespace MIRITIA.Cad
{
    /// <summary>
    /// Delegate per l'evento OnCountTopoPoints
    /// </summary>
    public delegate void EventOnCountTopoPoints(bool bOnlyVisible, out int iCountTopoPoints);
}
