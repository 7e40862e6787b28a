namespace XPAD.Survey
{
    public partial class dlgLineWorkSaveTemplate
    {
        /// <summary>The screen's request codes: the code list and the file name of the template to save.</summary>
        static class RequestCodes
        {
            public const int SurveyCodeCode = 1;
            public const int RequestSaveFileCode = 2;
        }

        /// <summary>The text shown before a line's number in the list; the source gives none.</summary>
        static class ConstantsXPAD
        {
            public static class CSTOPO
            {
                public const string number = "";
            }
        }
    }
}
