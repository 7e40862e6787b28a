namespace MIRITIA.Cad
{
    /// <summary>
    /// Specifica la modalità di disegno delle polylines
    /// </summary>
    public enum PolylineDrawMode
    {
        /// <summary>
        /// First member, so it is the default value of the enum.
        /// </summary>
        Lines,                  // modalità di default
        LinesStrip,             // modalità da utilizzare per entity NON visitate
        TriangleFan,            // modalità da utilizzare per entity VISITATE
    }
}
