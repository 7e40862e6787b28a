using System;

namespace MIRITIA.Cad
{
    /// <summary>
    /// Valori utilizzabili per l'enumero OsnapType
    /// </summary>
    [Flags]
    public enum OsnapType
    {
        /// <summary>
        /// Flags: values are powers of two so several snap types can be combined with bitwise OR.
        /// </summary>
        otNone                  = 0,        // nessuno snap all'oggetto
        otExtreme               = 1,        // punto finale
        otMedium                = 2,        // punto medio
        otPerpendicular         = 4,        // punto di perpendicolarità
        otIntersection          = 8,        // punto di intersezione
        otCenter                = 16,       // punto centrale
        otTangent               = 32,       // punto di tangenza
        /// <summary>
        /// Any new flag must take the next unused power of two (128) to stay combinable.
        /// </summary>
        otNode                  = 64,       // punto
        Nearest                 = 128,      // the entity's point nearest to the cursor (the app's lines snap to it)
    }
}
