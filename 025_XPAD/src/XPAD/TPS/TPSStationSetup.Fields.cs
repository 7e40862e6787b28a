using Surveying;

namespace XPAD.TPS
{
    public partial class TPSStationSetup
    {
        // The pieces of this class read the job document as AppState.
        private CommandLineInvoker AppState => StationContext;

        // The setup mode that the tab pages are shown for.
        internal TPSESMode CurrentESMode => new TPSESMode(SetupMode);

        // Positions of the bottom bar's buttons, as OnBarItemClicked handles them: 0 stores the
        // setup, 1 goes back a page, 2 goes on, 3 exports the report, 4 applies the remote
        // elevation, 5 measures.
        static class ToolBarButtons
        {
            internal const int Save = 0;
            internal const int Previous = 1;
            internal const int Next = 2;
            internal const int RemoteEL = 4;
            internal const int Apply = 5;
        }
    }
}
