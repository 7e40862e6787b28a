using MIRITIA.Core;

namespace Surveying
{
    /// <summary>
    /// The job's second angle unit (SurveySettings2.VerticalAngleType, the one MeasurementSettings
    /// formats latitudes and longitudes with) under the names the settings pages use.
    /// </summary>
    public partial struct SurveySettings2
    {
        public AngleType UnitAngleSheet { get { return VerticalAngleType; } set { VerticalAngleType = value; } }
        public AngleType AngleMeasure { get { return VerticalAngleType; } set { VerticalAngleType = value; } }
        /// <summary>How angles are read; the precision page's point-value caption depends on it.</summary>
        public AngleReadMode AngleReadMode;
    }
}
