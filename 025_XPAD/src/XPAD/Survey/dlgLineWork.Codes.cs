namespace XPAD.Survey
{
    public partial class dlgLineWork
    {
        /// <summary>The places of the screen's texts in its language array (str_arr_survey_line_work).</summary>
        internal enum cStrSurveyLineWork
        {
            DlgTitle = 0,
            Traverse = 1,
            Bathy = 2,
            MsgExternLW = 3,
            MsgMakeIntern = 4,
            NextStrings = 5,
            TypedString = 6,
            Title = 7,
        }

        /// <summary>
        /// The screen's request codes. The code list (SelectSurveyCode) is opened under
        /// SelectSurveyCode and its pick handled under SurveyCode: one request.
        /// </summary>
        internal enum cRequestSurvey
        {
            SelectSurveyCode = 1,
            SurveyCode = SelectSurveyCode,
            InsertComment = 2,
        }
    }
}
