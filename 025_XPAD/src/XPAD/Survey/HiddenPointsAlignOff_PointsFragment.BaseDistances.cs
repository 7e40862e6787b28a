using MIRITIA.Components.UI;

namespace XPAD.Survey
{
    public partial class HiddenPointsAlignOff_PointsFragment
    {
        // The distances typed for the two bases (BS1, BS2), which the parameters page lists in its
        // base combo.
        internal PanelDistanceInput FirstBaseDistance;
        internal PanelDistanceInput SecondBaseDistance;
    }
}
