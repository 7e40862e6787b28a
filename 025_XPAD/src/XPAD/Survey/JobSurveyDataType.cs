namespace XPAD.Survey
{
    /// <summary>What the job survey data screen shows or edits (its pages, the station setup edits and the import modes it hands on).</summary>
    public enum JobSurveyDataType
    {
        Points = 0,
        JOB_SURVEY_DATATYPE_CONTROL = 1,
        JOB_SURVEY_DATATYPE_CHECK = 2,
        JOB_SURVEY_DATATYPE_SITE_CALIBRATION = 3,
        JOB_SURVEY_DATATYPE_MEAS = 4,
        JOB_SURVEY_DATATYPE_FIELDBOOK = 5,
        JOB_SURVEY_DATATYPE_CODES = 6,
        JOB_SURVEY_DATATYPE_ESOUNDER = 7,
        JOB_SURVEY_DATATYPE_STAKEOUT = 8,
        ImportModeErrorNo = 9,
        ImportModeNew = 10,
        ImportModeNo = 11,
        ImportModeReplace = 12,
        ImportModePoints = 13,
        ImportModePointsApp = 14,
        ImportModeLines = 15,
        ImportModeLinesApp = 16,
        ImportModeNetworks = 17,
        ImportModePolygonTopoLines = 18,
        ImportModeNetworksApp = 19,
        ImportModeAlphaNum = 20,
        AddBackSight = 21,
        SetupStation = 22,
        EditSetupStation = 23,
        EditSetupStationPage = 24,
        EditBackSight = 25,
        EditOfsset = 26,
        AddEditOfsset = 27,
        AddFillMonumentAndEditOfsset = 28,
        EditFillMonument = 29,
    }
}
