using Surveying;

namespace XPAD.Stakeout
{
    public partial class TPSReferenceLine
    {
        // Some pieces of this screen read the job as AppState; it is the session field set in OnCreate.
        private CommandLineInvoker AppState => session;
    }
}
