namespace XPAD.GIS
{
    public partial class dlgEditGISData
    {
        // The extras that the survey screens open the GIS editor with and that the editor does not
        // read (the data already loaded or only shown, the code list without the keyboard, and the
        // code and height to measure with after it): plain names of this build.
        public const string GIS_LOADED = "_gisLoaded";
        public const string GIS_VIEWABLE = "_gisViewable";
        public const string SELECT_SURVEY_CODE = "_selectSurveyCode";
        public const string USE_DEFAULT_HEIGHT = "_useDefaultHeight";
        public const string DEFAULT_HEIGHT = "_defaultHeight";
        public const string buttonEditGISdata = "_buttonEditGISData";
        public const string USE_PAD = "_usePad";
    }
}
