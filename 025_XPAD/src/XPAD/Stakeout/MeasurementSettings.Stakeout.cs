using MIRITIA.Core;

namespace Surveying
{
    /// <summary>
    /// The job's formatters under the names the stakeout and road screens call them by, and the
    /// zenith angle, which the stakeout's arrows show in the job's vertical angle unit.
    /// </summary>
    public partial class MeasurementSettings
    {
        public string FormatHeight(double height, bool hideExtDist) { return FormatElevation(height, hideExtDist); }
        public string FormatChainage(double dist) { return FormatStation(dist); }
        public string FormatGrade(double slope) { return FormatSlope(slope); }
        /// <summary>The text of a road value by station (superelevation, widening) as the axis drawing labels it.</summary>
        public string Value2Text(double value) { return FormatDistance(value); }
        public string AddTopoText(double value) { return Value2Text(value); }

        /// <summary>
        /// The name of the point last staked out or stored by a stakeout screen, which each of
        /// them records in the settings under its own name.
        /// </summary>
        public class StakeoutPointName
        {
            public string PointName;
            public string CurrentSerieName { get { return PointName; } set { PointName = value; } }
            public string mPointName { get { return PointName; } set { PointName = value; } }
            public string LastPointName { get { return PointName; } set { PointName = value; } }
            public string LastPointUsed { get { return PointName; } set { PointName = value; } }
            public string TargetPoint { get { return PointName; } set { PointName = value; } }
        }

        public StakeoutPointName CurrentPointToStake = new StakeoutPointName();
        public StakeoutPointName CurrentLayerMeasure { get { return CurrentPointToStake; } }
        public StakeoutPointName ReportStakeoutParams { get { return CurrentPointToStake; } }
        public StakeoutPointName Stakeout { get { return CurrentPointToStake; } }
        public StakeoutPointName DataConfig { get { return CurrentPointToStake; } }
        public StakeoutPointName StakedPoint { get { return CurrentPointToStake; } }

        /// <summary>
        /// The job's CAD display options (its CADOptions) as the flags, 1 or 0, that the road
        /// template dialog gives its drawing: close button and zoom-all extent on, line width
        /// factor 3 when all lines have one width, else 20 (as the reference line stakeout has them).
        /// </summary>
        public class TPerspectiveView
        {
            private static bool Has(XPAD.CAD.CADOptions flag)
            {
                return (XPAD.MainActivity.AppActivity.Document.CadConfig.CADOptions & flag) == flag;
            }

            public int CloseButton { get { return 1; } }
            public int UseUniqueColor { get { return Has(XPAD.CAD.CADOptions.UniqueColor) ? 1 : 0; } }
            public int UseLinetypes { get { return Has(XPAD.CAD.CADOptions.LineTypes) ? 1 : 0; } }
            public int DisplayPointName { get { return Has(XPAD.CAD.CADOptions.ShowPointName) ? 1 : 0; } }
            public int DisplayPointCode { get { return Has(XPAD.CAD.CADOptions.ShowCode) ? 1 : 0; } }
            public int DisplayPointElevation { get { return Has(XPAD.CAD.CADOptions.ShowHeight) ? 1 : 0; } }
            public int DisplayPointSymbol { get { return Has(XPAD.CAD.CADOptions.ShowSymbol) ? 1 : 0; } }
            public int DisplayPointDescription { get { return Has(XPAD.CAD.CADOptions.ShowDescription) ? 1 : 0; } }
            public int LineWidthFactor { get { return Has(XPAD.CAD.CADOptions.AllLinesOneWidth) ? 3 : 20; } }
            public int HQDrawing { get { return Has(XPAD.CAD.CADOptions.QualityMode) ? 1 : 0; } }
            public int ZoomAllRecalcExtView { get { return 1; } }
        }

        public TPerspectiveView PerspectiveView { get { return new TPerspectiveView(); } }

        public string FormatZenithAngle(double ang)
        {
            return Maths.AngleToString(ang, Units.VerticalAngleType, Units.Direction, (int)Precision.M21, ResourceIds.GetInt(105590) != 0, ResourceIds.GetInt(105594) != 0);
        }
    }
}
