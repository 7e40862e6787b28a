using MIRITIA.Core;

namespace Surveying
{
    /// <summary>The job's units under the names the stakeout and road screens read them by.</summary>
    public partial struct SurveySettings2
    {
        public SlopeType DefaultSlopeType { get { return SlopeMode; } set { SlopeMode = value; } }
        public DistanceUnits HeightUnits { get { return Units; } set { Units = value; } }
        public DistanceUnits DistType { get { return Units; } set { Units = value; } }
        public DistanceUnits PointOriginCoordinates { get { return Units; } set { Units = value; } }
    }
}
