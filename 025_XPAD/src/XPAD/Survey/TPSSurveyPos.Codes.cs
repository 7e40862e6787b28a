namespace XPAD.Survey
{
    public partial class TPSSurveyPos
    {
        /// <summary>The request code of the offsets screen (TPSInputOffset) that an offset measure opens.</summary>
        enum REQUEST_CODE
        {
            INPUT_OFFSET = 1,
        }

        /// <summary>The request codes of the screens that the target, setup and bubble buttons open.</summary>
        enum TPSActivityResult
        {
            SelectTarget = 2,
            DistanceTarget = 3,
            RoboticSetup = 4,
            MechanicalSetup = 5,
            EBubbleCalibrate = 6,
        }

        /// <summary>The step of the target height editor's buttons, as the reference line's twin editor has it.</summary>
        const double STEP_DISTANCE = 0.001;

        /// <summary>
        /// The actions of the instrument's button (XDo), numbered as the button settings give them
        /// to RunSurveyAction (1 to 8).
        /// </summary>
        enum MenuAction
        {
            maSave = 1,
            maOptions = 2,
            maSetup = 3,
            maCloseSurvey = 4,
            maConfigEBubble = 5,
            maDeleteAll = 6,
            maMeasures = 7,
            maApplication = 8,
        }

        /// <summary>
        /// Hands a button action to the screen's action handler (ActionClosure.HandleAction), as the
        /// GPS survey screen hands its button's actions to its own; the handler checks the
        /// instrument's state before it acts.
        /// </summary>
        void CheckTPS(MenuAction action)
        {
            ActionClosure closure = new ActionClosure();
            closure.Activity = this;
            closure.ActionId = (int)action;
            closure.HandleAction();
        }

        /// <summary>The measure modes that the TPS panel's mode button is given, in the order the mode list offers them.</summary>
        enum TPSMode
        {
            Cancel = 0,
            Angles = 1,
            Distance = 2,
            NEZAngles = 3,
            HeigthAngles = 4,
        }

        /// <summary>The entry stage (measureStage 0) that a measure left without a position returns the screen to.</summary>
        const int STAGE_ENTRY = 0;
    }
}
