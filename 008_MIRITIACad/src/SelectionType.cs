namespace MIRITIA.Cad
{
    /// <summary>
    /// Valori utilizzabili per il tipo di selezione tramite finestra
    /// </summary>
    public enum SelectionType
    {
        /// <summary>
        /// Explicit values 0 and 1, so code may pass or store the selection type as an integer.
        /// </summary>
        stWindowFull = 0,       // porzione massima dell'area selezionata (tutta l'area interna all'elemento)
        stWindowCross = 1       // porzione massima dell'area non selezionata (le entities in questo caso possono uscire dall'area selezionata)
    }
}
