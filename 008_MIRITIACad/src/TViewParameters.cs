namespace MIRITIA.Cad
{
    /// <summary>
    /// Struttura per la definizione dei parametri che gestiscono l'attuale vista
    /// </summary>
    public struct TViewParameters
    {
        /// <summary>
        /// Screen value is world value times dScale, then shifted by iDeltaX and iDeltaY.
        /// </summary>
        public double dScale;       // scala tra world coordinates e viewport per la vista attuale
        public double dScaleY;      // valore da moltiplicare alla Y-coordinate del world coordinates
        /// <summary>
        /// Despite the i prefix these are doubles, so offsets keep fractional pixels.
        /// </summary>
        public double iDeltaX;      // traslazione secondo x (in coordinate schermo) del world coordinates
        public double iDeltaY;      // traslazione secondo y (in coordinate schermo) del world coordinates
    }
}
