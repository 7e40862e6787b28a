namespace MIRITIA.Cad
{
    /// <summary>
    /// Valori utilizzabili per la modalità di repaint
    /// </summary>
    public enum RepaintMode : short
    {
        /// <summary>
        /// Stored as a short; zero member, so an uninitialised value means no repaint.
        /// </summary>
        None,               // nessun repaint
        Regen,              // rigenerazione OpenGL
        Repaint,            //  repaint per pan/zoom/rotate
        RepaintScale,		//  repaint per solo scale (da utilizzare quando si chiama la routine ScaleToFit)
    }
}
