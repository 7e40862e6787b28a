using MIRITIA.Components.UI;

namespace XPAD.Survey
{
    public partial class PanelTopoPointInput
    {
        // Every picker and measuring screen that this panel opens answers through the host's
        // SelectTopoPointCompleteProc, which BaseActivity calls only for RC_TABLE_SELECTPOINT.
        private const short SELECTPOINTCAD = BaseActivity.RC_TABLE_SELECTPOINT;
        private const short SELECTPOINTTABLE = BaseActivity.RC_TABLE_SELECTPOINT;
        private const short OBSERVEGPS = BaseActivity.RC_TABLE_SELECTPOINT;
        private const short OBSERVETPS = BaseActivity.RC_TABLE_SELECTPOINT;
    }
}
