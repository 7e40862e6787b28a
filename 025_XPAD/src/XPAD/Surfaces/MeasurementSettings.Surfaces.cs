namespace Surveying
{
    public partial class MeasurementSettings
    {
        /// <summary>The units the drawing is written in (the job's units), as the DXF output reads them.</summary>
        public ref SurveySettings2 drwSettings { get { return ref Units; } }
    }

    public partial struct SurveySettings2
    {
        public MIRITIA.Core.DistanceUnits dDecUnits { get { return Units; } }
    }
}
