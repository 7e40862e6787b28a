using Surveying;

namespace XPAD.Stakeout
{
    public partial class GPSStakeoutPoint
    {
        // Some pieces of this screen read the job as AppState; it is the localizationSettings field set in OnCreate.
        private CommandLineInvoker AppState => localizationSettings;
    }
}
