using System;

namespace MIRITIA.Cad
{
    /// <summary>
    /// Delegate per l'evento EventOnGetLinetype
    /// </summary>
    public delegate bool EventOnGetLinetype(short iLinetype, ref float[] ltPattern);
}
