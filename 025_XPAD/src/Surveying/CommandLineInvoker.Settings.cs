namespace Surveying
{
    /// <summary>
    /// The job's settings and sub-document lists that the exporters, the CAD and the survey
    /// screens read: CAD settings, the survey settings (SurveyConfig; GpsSettings for the GNSS
    /// survey), the line types, the surfaces and the external documents.
    /// </summary>
    public partial class CommandLineInvoker
    {
        public XPAD.CAD.CADSettings CadConfig = new XPAD.CAD.CADSettings();
        public XPAD.Survey.SurveySettings SurveyConfig;
        public XPAD.Survey.SurveySettings GpsSettings;
        public LayerList LineTypes = new LayerList();
        public XPAD.Document.SubDocuments Surfaces;
        public XPAD.Document.SubDocuments ExternalDocuments;

        public CommandLineInvoker()
        {
            SurveyConfig = new XPAD.Survey.SurveySettings(this);
            GpsSettings = new XPAD.Survey.SurveySettings(this);
            Surfaces = new XPAD.Document.SubDocuments(this);
            ExternalDocuments = new XPAD.Document.SubDocuments(this);
        }
    }
}
