namespace XPAD.Survey
{
    /// <summary>
    /// One reading of the pole measurement screen (TDlgMeasurePole): the target of the pole it was
    /// taken on, the total-station measurement, its deviation from the computed pole (Delta, set by
    /// CalculatePole; Common.DOUBLENULL when it cannot be computed) and whether it takes part in the
    /// computation. A new reading takes part until the user unticks it in the list.
    /// </summary>
    public class TPoleTargetMeasure : Java.Lang.Object
    {
        public int IDTarget;
        public FieldbookMeasureTPS MeasureTPS;
        public double Delta;
        public bool UseMeasure = true;

        public TPoleTargetMeasure(int idTarget, FieldbookMeasureTPS measure)
        {
            IDTarget = idTarget;
            MeasureTPS = measure;
        }
    }
}
