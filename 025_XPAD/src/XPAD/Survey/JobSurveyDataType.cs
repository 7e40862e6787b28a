namespace XPAD.Survey
{
    /// <summary>What the job survey data screen shows or edits (its pages, the station setup edits and the import modes it hands on):
    /// bits that the screen tests as flags; Points (0) sets none. The callers hand it as a short extra.</summary>
    public enum JobSurveyDataType
    {
        Points = 0,
        JOB_SURVEY_DATATYPE_CONTROL = 1 << 0,
        JOB_SURVEY_DATATYPE_CHECK = 1 << 1,
        JOB_SURVEY_DATATYPE_SITE_CALIBRATION = 1 << 2,
        JOB_SURVEY_DATATYPE_MEAS = 1 << 3,
        JOB_SURVEY_DATATYPE_FIELDBOOK = 1 << 4,
        JOB_SURVEY_DATATYPE_CODES = 1 << 5,
        JOB_SURVEY_DATATYPE_ESOUNDER = 1 << 6,
        JOB_SURVEY_DATATYPE_STAKEOUT = 1 << 7,
        ImportModeErrorNo = 1 << 8,
        ImportModeNew = 1 << 9,
        ImportModeNo = 1 << 10,
        ImportModeReplace = 1 << 11,
        ImportModePoints = 1 << 12,
        ImportModePointsApp = 1 << 13,
        ImportModeLines = 1 << 14,
        ImportModeLinesApp = 1 << 15,
        ImportModeNetworks = 1 << 16,
        ImportModePolygonTopoLines = 1 << 17,
        ImportModeNetworksApp = 1 << 18,
        ImportModeAlphaNum = 1 << 19,
        AddBackSight = 1 << 20,
        SetupStation = 1 << 21,
        EditSetupStation = 1 << 22,
        EditSetupStationPage = 1 << 23,
        EditBackSight = 1 << 24,
        EditOfsset = 1 << 25,
        AddEditOfsset = 1 << 26,
        AddFillMonumentAndEditOfsset = 1 << 27,
        EditFillMonument = 1 << 28,
    }
}
