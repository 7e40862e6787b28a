/*
 * Gives the unit fields many screen names, each property reading and writing one field directly
 * with no conversion or check, so names that share a field are one setting: setting Unit also
 * changes DistanceUnit, Distances, CoordinatesFormat and every other DistanceUnits name. The
 * fields involved are Units, HorizontalAngleType, VerticalAngleType, Direction, SlopeMode and
 * StationKind. As this is a struct, changes reach the job only through a reference, such as the
 * ref names on MeasurementSettings; assigning through a copy leaves the job unchanged.
 */
using MIRITIA.Core;

namespace Surveying
{
    /// <summary>
    /// The job's units (MeasurementSettings.Units) under the names the screens read and set them by.
    /// </summary>
    public partial struct SurveySettings2
    {
        /// <summary>
        /// A property may share its type's name (DistanceUnits, AngleType, SlopeType,
        /// AngleDirection), and C# decides from context whether each use means the property or the
        /// type.
        /// </summary>
        public DistanceUnits DistanceUnit { get { return Units; } set { Units = value; } }
        public DistanceUnits DistanceUnits { get { return Units; } set { Units = value; } }
        /// <summary>
        /// Every angle name except EditAngleType uses HorizontalAngleType.
        /// </summary>
        public AngleType AngleUnit { get { return HorizontalAngleType; } set { HorizontalAngleType = value; } }
        // Latitude and longitude are shown and edited in the vertical angle type (FormatLatLong).
        public AngleType EditAngleType { get { return VerticalAngleType; } set { VerticalAngleType = value; } }
        public AngleType AngleType { get { return HorizontalAngleType; } set { HorizontalAngleType = value; } }
        public AngleType UnitAngle { get { return HorizontalAngleType; } set { HorizontalAngleType = value; } }
        public AngleDirection AngleDirection { get { return Direction; } set { Direction = value; } }
        public AngleDirection AzimuthDirection { get { return Direction; } set { Direction = value; } }
        public SlopeType SlopeType { get { return SlopeMode; } set { SlopeMode = value; } }
        public SlopeType SlopeUnit { get { return SlopeMode; } set { SlopeMode = value; } }
        public SlopeType SlopeUnits { get { return SlopeMode; } set { SlopeMode = value; } }
        /// <summary>
        /// StationUnit is the only name for StationKind.
        /// </summary>
        public StationType StationUnit { get { return StationKind; } set { StationKind = value; } }
        public DistanceUnits DistanceFormat { get { return Units; } set { Units = value; } }
        public AngleType AngleFormat { get { return HorizontalAngleType; } set { HorizontalAngleType = value; } }
        public AngleDirection AngleCoded { get { return Direction; } set { Direction = value; } }
        public DistanceUnits Unit { get { return Units; } set { Units = value; } }
        public DistanceUnits Current { get { return Units; } set { Units = value; } }
        public DistanceUnits DistanceType { get { return Units; } set { Units = value; } }
        public DistanceUnits Distance { get { return Units; } set { Units = value; } }
        public DistanceUnits Distances { get { return Units; } set { Units = value; } }
        /// <summary>
        /// CoordinatesFormat and UnitsDecimalDig hold the distance unit, not a format or a digit
        /// count.
        /// </summary>
        public DistanceUnits CoordinatesFormat { get { return Units; } set { Units = value; } }
        public DistanceUnits UnitsDecimalDig { get { return Units; } set { Units = value; } }
        public DistanceUnits LaserDistance { get { return Units; } set { Units = value; } }
        public DistanceUnits UnitOfMeasure { get { return Units; } set { Units = value; } }
        public DistanceUnits UnitDistance { get { return Units; } set { Units = value; } }
        public AngleType AngleUnits { get { return HorizontalAngleType; } set { HorizontalAngleType = value; } }
        public AngleType Angle { get { return HorizontalAngleType; } set { HorizontalAngleType = value; } }
    }
}
