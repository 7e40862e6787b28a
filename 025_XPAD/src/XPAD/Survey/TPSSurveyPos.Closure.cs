namespace XPAD.Survey
{
    public partial class TPSSurveyPos
    {
        /// <summary>The screen and the action id that a button action (HandleAction) runs on.</summary>
        private sealed partial class ActionClosure
        {
            public TPSSurveyPos Activity;
            public int ActionId;
        }
    }
}
