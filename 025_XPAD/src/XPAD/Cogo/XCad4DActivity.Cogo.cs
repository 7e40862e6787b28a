namespace XPAD.CAD
{
    public partial class XCad4DActivity
    {
        // The drawing screen's plan (2D) view, which the COGO screens ask for when they open it
        // to pick points.
        internal const short TAB_GRAPH_2D = 0;
    }
}
