namespace MIRITIA.Cad
{
    /// <summary>
    /// Handler quando la scena è stata completamente disegnata.
    /// </summary>
    /// <param name="dAngX">Angolo di rotazione in gradi secondo x</param>
    /// <param name="dAngY">Angolo di rotazione in gradi secondo y</param>
    /// <param name="dAngZ">Angolo di rotazione in gradi secondo z</param>
    public delegate void OnDrawCompletedEventHandler(float dAngX, float dAngY, float dAngZ);
}
