namespace XPAD.Survey
{
    public partial class SurveyDocument
    {
        /// <summary>The survey's record id, which the entities drawn in the survey carry as their
        /// owner (SecondaryFlags).</summary>
        public uint SurveyLayer { get { return RecordId; } }
    }
}
