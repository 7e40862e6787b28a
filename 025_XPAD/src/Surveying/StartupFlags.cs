/*
 * Turns the adjustment table on when a stored integer setting is nonzero.
 */
namespace Surveying
{
    public class StartupFlags : AdjustmentTable
    { public StartupFlags() { IsEnabled = (ResourceIds.GetInt((155173))) != (0); } }
}
