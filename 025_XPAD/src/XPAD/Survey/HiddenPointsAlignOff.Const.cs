namespace XPAD.Survey
{
    public partial class HiddenPointsAlignOff
    {
        /// <summary>
        /// The names this screen works with. The extras it hands to the screens it opens are those
        /// screens' own keys (GPSSurveyPos, StorePoint, dlgEditGISData); the keys that no screen
        /// reads, the request codes, the bar positions and the positions of the screen's texts in
        /// its language section (after those its pages read by number) are plain values of this
        /// build, as are the two tolerances.
        /// </summary>
        private static class Const
        {
            public const string HIDDEN_POINTS_ALIGN_SCOPE_ID = "HiddenPointsAlignOff";

            public const int HIDDEN_POINTS_ALIGN_SCOPE_ID_BACK_BUTTON_K = 41;
            public const int HIDDEN_POINTS_ALIGN_SCOPE_ID_BACK_BUTTON_CANCEL = 42;
            public const int HIDDEN_POINTS_ALIGN_SCOPE_ID_SURVEY_CAPTION = 43;
            public const int HIDDEN_POINTS_ALIGN_SCOPE_ID_POINTS_PG_CAPTION = 44;
            public const int HIDDEN_POINTS_ALIGN_SCOPE_ID_PARAM_PG_CAPTION = 45;
            public const int HIDDEN_POINTS_ALIGN_SCOPE_ID_RESULT_PG_CAPTION = 46;
            public const int HIDDEN_POINTS_ALIGN_SCOPE_ID_FIRST_POINT_CAPTION = 47;
            public const int HIDDEN_POINTS_ALIGN_SCOPE_ID_SECOND_POINT_CAPTION = 48;
            public const int HIDDEN_POINTS_ALIGN_SCOPE_ID_ERR_POINT_NOTFOUND = 49;
            public const int HIDDEN_POINTS_ALIGN_SCOPE_ID_ERR_POINTWITHOUTGPS = 50;
            public const int HIDDEN_POINTS_ALIGN_SCOPE_ID_ERR_TRANSFORM_ERR5CM = 51;
            public const int HIDDEN_POINTS_ALIGN_SCOPE_ID_MSG_PT_PRESENT = 52;
            public const int HIDDEN_POINTS_ALIGN_SCOPE_ID_MSG_INSERT_PT = 53;
            public const int HIDDEN_POINTS_ALIGN_SCOPE_ID_WAIT_LASERDISTO = 54;
            public const int HIDDEN_POINTS_ALIGN_SCOPE_ID_GPSCONSTRAINED_PERFORM_OPERATION = 55;

            public const string PARAM_SKEY_PRESSED = GPSSurveyPos.PARAM_CALIBRATE;
            public const string PARAM_POINT_NAME = GPSSurveyPos.PARAM_POINTNAME;
            public const string PARAM_CAPTION = GPSSurveyPos.PARAM_INFOTITLE;
            public const string PARAM_HIDDEN_POINT = GPSSurveyPos.PARAM_IS_RETURN_PARAMETERS_MODE;
            public const string PARAM_GNSS = StorePoint.PARAM_NEWMEASURE;
            public const string PARAM_ED_PNAME = StorePoint.PARAM_POINTNAME;
            public const string PARAM_ED_PCODE = StorePoint.PARAM_POINTCODE;
            public const string PARAM_ED_PDESC = StorePoint.PARAM_POINTDESC;
            public const string PARAM_GIS_CODE = XPAD.GIS.dlgEditGISData.PARAM_CODES;
            public const string PARAM_GIS_DATA = XPAD.GIS.dlgEditGISData.PARAM_GISDATA;
            public const string PARAM_SURVEY = "_survey";
            public const string PARAM_NO_MODIFY_POINT = "_nomodify";
            public const string PARAM_READ_ONLY = "_readonly";
            public const string PARAM_SAVE_DONE = "_savedone";

            public const int REQUEST_SEARCH_TOPOPOINT = 1;
            public const int REQUEST_CONFIRM_DIFFERENT_POINT = 2;
            public const int REQUEST_INPUT_GIS_DATA = 3;
            public const int REQUEST_STORECOORD_FROM_HIDEPOINT = 4;

            // The bar's first button (the measure key) and the weights the bar gives its buttons.
            public const int TOOLBAR_BTN_K = 0;
            public const int TOOLBAR_BTN_K_IMAGE = 0;
            public const int TOOLBAR_BTN_CANCEL_IMAGE = 0;

            // The tolerance of a repeated conversion, and the part of the drawing's size added
            // round it when zooming to the points.
            public const double DOUBLE_MIN_PREC = 1e-9;
            public const double EXTENT_MARGIN_SCALE = 0.1;
        }

        /// <summary>
        /// How the hidden point's height was found: measured gives one solution, estimated (a
        /// side offset given) two, which the result page tells apart by ReferenceOption above 1.
        /// </summary>
        private static class XPDataConst
        {
            public const int GPS_HST_MEASURED = 1;
            public const int GPS_HST_ESTIMATED = 2;
            public const TPointType POINT_TYPE_OTHER = TPointType.Other;
            public const int GPS_POLLING_REQUEST_CURRENT_POSITION = (int)MIRITIA.Instruments.GPS.GPSPollingRequest.prStandard;
        }
    }
}
