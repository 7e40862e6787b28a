namespace Surveying
{
    /// <summary>
    /// Members of the job's settings that the settings pages use.
    /// </summary>
    public partial class MeasurementSettings
    {
        /// <summary>How the job's codes are typed: the GNSS survey page sets it, the code panels read it (PanelCodesInput.NumericCodes).</summary>
        public CodesInputInfo PanelCodesInputInfo = new CodesInputInfo();
        /// <summary>The same, under the name MainActivity reads it by when a job opens.</summary>
        public CodesInputInfo Collection { get { return PanelCodesInputInfo; } }

        /// <summary>The job's options of the TPS survey page.</summary>
        public ConfigOptions ConfigFile = new ConfigOptions();

        public class ConfigOptions
        {
            /// <summary>Points may be given their attributes by hand without a GNSS position.</summary>
            public bool AllowWithoutGPS;
        }

        public class CodesInputInfo
        {
            /// <summary>Codes are numbers: the code panels show a numeric keyboard.</summary>
            public bool NumericCodes;
        }
    }
}
