using System;

namespace MIRITIA.Cad
{
    /// <summary>
    /// Delegate per l'evento EventOnGeneric
    /// </summary>
    public delegate void EventOnGeneric();
}
