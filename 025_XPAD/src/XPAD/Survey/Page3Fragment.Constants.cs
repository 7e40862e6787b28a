namespace XPAD.Survey
{
    public partial class Page3Fragment
    {
        /// <summary>
        /// The constants page 3 reads: PI for the flat-earth distance between two map markers.
        /// </summary>
        private static class Constants
        {
            internal const double PI = System.Math.PI;
        }

        /// <summary>
        /// The width page 3 hands XCAD "by layer", that is the viewer's own default: XCAD takes a
        /// negative value in each place page 3 passes it as no fill (DrawCircle), the default label
        /// background (DrawTopoPoint) and no line pattern, a continuous line (DrawLine).
        /// </summary>
        private static class DxfWidth
        {
            internal const short WidthByLayer = -1;
        }
    }
}
