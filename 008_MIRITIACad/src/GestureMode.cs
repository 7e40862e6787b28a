namespace MIRITIA.Cad
{
    /// <summary>
    /// Valori utilizzabili per l'enumero GestureMode
    /// </summary>
    public enum GestureMode : short
    {
        /// <summary>
        /// Default value of the enum, since it is zero; other members follow in declaration order.
        /// </summary>
        None,               // nessuna modalità
        Pan,                // spostamento vista utilizzando il gesto 1-finger
        Zoom,               // zoom vista utilizzando il gesto 2-finger
        ZoomWindow,         // zoom vista utilizzando finestra
        SelectionWindow,    // selezione entities utilizzando finestra
    }
}
