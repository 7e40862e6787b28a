using Surveying;

namespace XPAD.Stakeout
{
    public partial class TPSReferenceLine
    {
        // Some pieces of this screen read the job as AppState; it is the stakeoutContext field set in OnCreate.
        private CommandLineInvoker AppState => stakeoutContext;
    }
}
