namespace Surveying
{
    public partial struct SurveySettings2
    {
        /// <summary>The job's angle direction, station format and slope unit, as the drawing's info texts read them.</summary>
        public MIRITIA.Core.AngleDirection AngleOrientation { get { return Direction; } set { Direction = value; } }
        public MIRITIA.Core.StationType StationFormat { get { return StationKind; } set { StationKind = value; } }
        public MIRITIA.Core.SlopeType Slope { get { return SlopeMode; } set { SlopeMode = value; } }
    }
}
