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

        public class CodesInputInfo
        {
            /// <summary>Codes are numbers: the code panels show a numeric keyboard.</summary>
            public bool NumericCodes;
        }
    }
}
