using Surveying;

namespace XPAD.Monitor
{
    public partial class MonitorTPSPointTask
    {
        // The pieces of this class read the job document as AppState.
        private CommandLineInvoker AppState => document;
    }
}
