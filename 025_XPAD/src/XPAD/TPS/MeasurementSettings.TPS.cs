namespace Surveying
{
    /// <summary>
    /// What the station setup records in the job's settings: the point and backsight names of the
    /// last multistation setup and the name of the station last set.
    /// </summary>
    public partial class MeasurementSettings
    {
        public class TStationSetupData
        {
            public string PointName = "";
            public string CoBS = "";
            public string StationChanged = "";
        }

        public TStationSetupData CurDatum = new TStationSetupData();
        public TStationSetupData CurrentData { get { return CurDatum; } }

        /// <summary>
        /// A member that the source keeps under a hidden name, like the keys of TMSParameters: not
        /// decoded, its string is the default, the empty string (see README).
        /// </summary>
        public class THiddenSetupNames
        {
            public readonly string cfd2fcbce98d253b7fcaeee4b6b0770b0 = "";
        }

        public THiddenSetupNames c928e5d5c59f5460837ac9fd8efff14fd = new THiddenSetupNames();
    }
}
