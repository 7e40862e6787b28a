namespace Surveying
{
    /// <summary>
    /// Members of the job's settings that the survey screens (Survey A-K) use.
    /// </summary>
    public partial class MeasurementSettings
    {
        /// <summary>
        /// What the job's survey data lists show: the station setups among the points or not
        /// (the first tab's quick menu of JobSurveyDataActivity turns it on and off).
        /// </summary>
        public TopoPointsView m_TpView = new TopoPointsView();

        public class TopoPointsView
        {
            public bool m_StationsVisible;
        }
    }
}
