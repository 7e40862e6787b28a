namespace XPAD.Survey
{
    /// <summary>The names and code of the last points the survey screens stored (MeasurementSettings.LastPoint).</summary>
    public class LastPointNames
    {
        public string PointName = "";
        public string PointCode = "";
        public string TraversePointName = "";
        public string ResectionPointName = "";
        public string LastDatumPointName = "";
    }
}
