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

        public string FormatZenithAngle(double ang)
        {
            return Maths.AngleToString(ang, Units.VerticalAngleType, Units.Direction, (int)Precision.M21, ResourceIds.GetInt(105590) != 0, ResourceIds.GetInt(105594) != 0);
        }
    }
}
