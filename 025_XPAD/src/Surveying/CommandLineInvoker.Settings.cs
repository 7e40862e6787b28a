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
        public XPAD.Surfaces.TSurfaces Surfaces;
        public XPAD.Surfaces.TSurfaces ListSurfaces { get { return Surfaces; } }
        public XPAD.Document.SubDocuments ExternalDocuments;
        /// <summary>The job's road axes (alignments), which the job's opening loads (LoadAxis).</summary>
        public XPAD.Roads.TAxisList Axis;
        public XPAD.Roads.TAxisList Axes { get { return Axis; } }
        public XPAD.Roads.TAxisList ProjectAxisList { get { return Axis; } }
        public XPAD.Roads.TAxisList AxisCollection { get { return Axis; } }

        /// <summary>The job's record file, which the import passes and the topo updates read.</summary>
        private RecordFile reader;
        // RunTask opens and walks it as Interpreter; the records are written to it under the other names.
        private RecordFile Interpreter { get { return reader; } }
        public RecordFile Session { get { return reader; } }
        public RecordFile Storage { get { return reader; } }
        public RecordFile ProjFilePath { get { return reader; } }
        public RecordFile Database { get { return reader; } }
        public RecordFile Document { get { return reader; } }
        public RecordFile Context { get { return reader; } }
        public RecordFile db { get { return reader; } }
        public RecordFile SurveyDB { get { return reader; } }
        /// <summary>The path of the job file (also read as DocumentPath, FileName, CurrentFile).</summary>
        public string FilePath { get { return reader.FilePath; } }
        public string DocumentPath { get { return FilePath; } }
        public string FileName { get { return FilePath; } }
        public string CurrentFile { get { return FilePath; } }
        public string Name { get { return FilePath; } }
        public string Filename { get { return FilePath; } }
        public string XPADFileName { get { return FilePath; } }

        /// <summary>The job's PositionRecord (subject, body, position, time): ImportVolumes copies it, ImportSurveyFile reads its Subject.</summary>
        public PositionRecord VolumeStore = new PositionRecord();
        /// <summary>The job's layer table (pages of the drawing).</summary>
        public PageEntryList Layers = new PageEntryList();
        public PageEntryList Pages { get { return Layers; } }
        public PageEntryList ColorTable { get { return Layers; } }
        public PageEntryList CADlayers { get { return Layers; } }
        public PageEntryList LayerTable { get { return Layers; } }
        /// <summary>The job's map settings: online or offline map and the WMS servers.</summary>
        public XPAD.MAP.TMapsManager MapSettings = new XPAD.MAP.TMapsManager();
        public XPAD.MAP.TMapsManager m_MapsManager { get { return MapSettings; } }
        public XPAD.MAP.TMapsManager _Maps { get { return MapSettings; } }
        public XPAD.MAP.TMapsManager MapsConfig { get { return MapSettings; } }
        public XPAD.MAP.TMapsManager MapConfig { get { return MapSettings; } }
        public XPAD.MAP.TMapsManager MapOptions { get { return MapSettings; } }

        /// <summary>The job's units and formats, under the name the settings screens use.</summary>
        public MeasurementSettings DocumentSettings { get { return LineStore; } }

        /// <summary>The job's GNSS localization: its coordinate system, localization points and modes.</summary>
        public CoordinateLocalizer GpsStore;

        // The screens read the same objects under other names.
        public MeasurementSettings Formatting { get { return LineStore; } }
        public MeasurementSettings Formatter { get { return LineStore; } }
        public MeasurementSettings Units { get { return LineStore; } }
        public MeasurementSettings Settings { get { return LineStore; } }
        /// <summary>The job's survey code library (codes, quick codes, symbols and layers of each code).</summary>
        public XPAD.Survey.SurveyCodes CodeLibrary;
        public XPAD.Survey.SurveyCodes mySurveyCodes { get { return CodeLibrary; } }
        public XPAD.Survey.SurveyDocument SurveyData { get { return Survey; } }
        public XPAD.Document.SubDocuments ExternalReferences { get { return ExternalDocuments; } }
        public XPAD.Survey.SurveySettings SurveySettings2 { get { return SurveyConfig; } }
        public XPAD.Survey.SurveyDocument LineProcessor { get { return Survey; } }
        public XPAD.Survey.SurveyDocument PointCollections { get { return Survey; } }
        public XPAD.Survey.SurveyDocument Datum { get { return Survey; } }
        public XPAD.CAD.CADSettings LayerCollections { get { return CadConfig; } }
        public XPAD.CAD.CADSettings ProjectFile { get { return CadConfig; } }
        public XPAD.Document.TPSSetup StationSetup { get { return TpsConfig; } }
        public XPAD.Document.TPSSetup Station { get { return TpsConfig; } }
        public CoordinateLocalizer LocalizationService { get { return GpsStore; } }
        public CoordinateLocalizer DocumentRefresher { get { return GpsStore; } }
        /// <summary>The job's GPS base (record type 13), which the survey and stakeout screens check the receiver's base against.</summary>
        public XPAD.Document.GPSBaseStore SurfaceStore = new XPAD.Document.GPSBaseStore();
        /// <summary>The job's drawing: its CAD entities and the selection.</summary>
        public EntityLayer Drawing;

        /// <summary>Raises maxId to the id of a record the import has written, when larger.</summary>
        private static void TrackRecordId(uint recordId, ref uint maxId)
        {
            if (recordId > maxId)
                maxId = recordId;
        }

        private static void UpdateMaxId(uint recordId, ref uint maxId)
        {
            TrackRecordId(recordId, ref maxId);
        }

        public CommandLineInvoker()
        {
            LineStore = new MeasurementSettings();
            reader = new RecordFile(ReaderFormat);
            modifiedPoints = new System.Collections.Generic.List<XPAD.Document.ModifiedTopoPoint>();
            pointIds = new System.Collections.Generic.List<uint>();
            SurveyConfig = new XPAD.Survey.SurveySettings(this);
            GpsSettings = new XPAD.Survey.SurveySettings(this);
            GpsStore = new CoordinateLocalizer();
            Surfaces = new XPAD.Surfaces.TSurfaces(this);
            ExternalDocuments = new XPAD.Document.SubDocuments(this);
            Axis = new XPAD.Roads.TAxisList(this);
            Drawing = new EntityLayer(this, "");
        }
    }
}
