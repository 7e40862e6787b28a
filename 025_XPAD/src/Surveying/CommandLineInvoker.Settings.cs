namespace Surveying
{
    /// <summary>
    /// The job's settings and sub-document lists that the exporters, the CAD and the survey
    /// screens read: units and formats (LineStore), CAD settings, the survey settings (SurveyConfig;
    /// GpsSettings for the GNSS survey), the line types, the surfaces and the external documents.
    /// </summary>
    public partial class CommandLineInvoker
    {
        public XPAD.CAD.CADSettings CadConfig = new XPAD.CAD.CADSettings();
        public XPAD.Survey.SurveySettings SurveyConfig;
        public XPAD.Survey.SurveySettings GpsSettings;
        public LayerList LineTypes = new LayerList();
        public XPAD.Document.SubDocuments Surfaces;
        public XPAD.Document.SubDocuments ExternalDocuments;

        /// <summary>The job's record file, which the import passes and the topo updates read.</summary>
        private RecordFile reader;

        /// <summary>The job's units and formats, under the name the settings screens use.</summary>
        public MeasurementSettings DocumentSettings { get { return LineStore; } }

        public CommandLineInvoker()
        {
            LineStore = new MeasurementSettings();
            modifiedPoints = new System.Collections.Generic.List<XPAD.Document.ModifiedTopoPoint>();
            pointIds = new System.Collections.Generic.List<uint>();
            SurveyConfig = new XPAD.Survey.SurveySettings(this);
            GpsSettings = new XPAD.Survey.SurveySettings(this);
            Surfaces = new XPAD.Document.SubDocuments(this);
            ExternalDocuments = new XPAD.Document.SubDocuments(this);
        }
    }
}
