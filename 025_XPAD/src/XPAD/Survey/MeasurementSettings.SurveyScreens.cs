namespace Surveying
{
    /// <summary>
    /// Members of the job's settings that the survey screens use.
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

        /// <summary>
        /// The job's code library: its name, which the codes page shows, saves and loads under and
        /// the app's settings keep as the library of new jobs.
        /// </summary>
        public CodeLibraryInfo CurrentLibrary = new CodeLibraryInfo();

        public class CodeLibraryInfo
        {
            public string Name = "";
        }

        /// <summary>
        /// The last point that the hidden-point screens stored: its name in a cadastral survey and
        /// otherwise, and its code (HiddenPointsAlignOff keeps them as OtherMeasures,
        /// HiddenPointsDistDist as LastPoints, where it also keeps the last reference point picked).
        /// </summary>
        public StoredPointNames OtherMeasures = new StoredPointNames();
        public StoredPointNames LastPoints { get { return OtherMeasures; } }

        public class StoredPointNames
        {
            public string PointNameStore = "";
            public string PointNameStoreCatasto = "";
            public string PointCodeStore = "";
            public string LastReferencePoint = "";
            public string LastMeasuredPoint { get { return PointNameStore; } set { PointNameStore = value; } }
            public string LastMeasuredCode { get { return PointCodeStore; } set { PointCodeStore = value; } }
            public string LastCadastralPoint { get { return PointNameStoreCatasto; } set { PointNameStoreCatasto = value; } }
        }

        /// <summary>Whether the field book lists the notes among its records (the survey data screen's menu turns it on and off).</summary>
        public bool ShowNotes;

        /// <summary>Whether the field book's measure screen opens with its further values shown.</summary>
        public bool ShowMore;

        /// <summary>The name of the last echo-sounder line saved, which the next line's name follows.</summary>
        public LineNaming Naming = new LineNaming();

        public class LineNaming
        {
            public string LineName = "";
        }
    }
}
