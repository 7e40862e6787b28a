using Surveying;

namespace XPAD.CAD
{
    // The drawing screen's background steps reach the job document as AppState: the screen's own
    // job (surveyContext).
    public partial class XCad4DActivity
    {
        private partial class DrawTask2
        {
            private CommandLineInvoker AppState => activity.surveyContext;
        }

        private partial class AreaCalcTask
        {
            private CommandLineInvoker AppState => owner.surveyContext;
        }

        private partial class CadPointInputTask
        {
            private CommandLineInvoker AppState => activity.surveyContext;
        }

        private partial class PickAsyncTask
        {
            private CommandLineInvoker AppState => activity.surveyContext;
        }
    }
}
