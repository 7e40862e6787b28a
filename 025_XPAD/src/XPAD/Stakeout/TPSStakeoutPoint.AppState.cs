using Surveying;

namespace XPAD.Stakeout
{
    public partial class TPSStakeoutPoint
    {
        // Some pieces of this screen read the job as AppState; it is the StationSetup field set in OnCreate.
        private CommandLineInvoker AppState => StationSetup;
    }
}
