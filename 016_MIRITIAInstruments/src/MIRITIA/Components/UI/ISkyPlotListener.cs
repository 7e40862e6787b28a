namespace MIRITIA.Components.UI
{
    /// <summary>
    /// Told by GPSSkyPlot which satellite the user tapped.
    /// </summary>
    public interface ISkyPlotListener
    {
        void OnSatClick(MIRITIA.Instruments.GPS.Satellite sat);
    }
}
