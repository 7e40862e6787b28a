/*
 * Adds properties to SurveySettings2 that hold no data of their own: each reads and writes one
 * existing field, six of them Units, two SlopeMode and one HorizontalAngleType. Setting any alias
 * therefore changes every other alias of the same field; for example, setting EastUnit and then
 * reading DistanceUnitType returns the value just set.
 */
using MIRITIA.Core;

namespace Surveying
{
    /// <summary>
    /// The job's units under the further names the COGO, import/export and coordinate system
    /// screens read them by.
    /// </summary>
    public partial struct SurveySettings2
    {
        public DistanceUnits UseGridToleranceForDistances { get { return Units; } set { Units = value; } }
        public DistanceUnits EastUnit { get { return Units; } set { Units = value; } }
        public DistanceUnits CalcDistanceType { get { return Units; } set { Units = value; } }
        public DistanceUnits TypeDistancia { get { return Units; } set { Units = value; } }
        public DistanceUnits DistanceUnitType { get { return Units; } set { Units = value; } }
        public DistanceUnits CoordinateDistanceType { get { return Units; } set { Units = value; } }
        public SlopeType SlopeStep { get { return SlopeMode; } set { SlopeMode = value; } }
        public SlopeType sDefaultSlopeUnit { get { return SlopeMode; } set { SlopeMode = value; } }
        public AngleType sDefaultAngleUnit { get { return HorizontalAngleType; } set { HorizontalAngleType = value; } }
    }
}
