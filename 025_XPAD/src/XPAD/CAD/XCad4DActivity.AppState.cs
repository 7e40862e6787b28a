using Surveying;

namespace XPAD.CAD
{
    // The drawing screen's background steps reach the job document as AppState: the screen's own
    // job (surveyContext).
    public partial class XCad4DActivity
    {
        private partial class AngleInfoTask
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

            // The info report's heading line and layer line, as the line, polyline and parcel
            // reports add them (the same lines the other entities' reports add).
            private void AppendTitle(string title, System.Collections.Generic.List<string> lines)
            {
                AddStringProperty(title, lines);
            }

            private void AppendLayer(int layerIndex, System.Collections.Generic.List<string> lines)
            {
                AddLayerProperty(layerIndex, lines);
            }
        }
    }
}
