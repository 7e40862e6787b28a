using MIRITIA.Cad;

namespace XPAD.Cogo
{
    public partial class COGO_DistOffset
    {
        /// <summary>
        /// The drawing values of the plan and map views (colours, layers, line types, scales,
        /// symbols and the fill's opacity of the reference, the arrows, the result and the new
        /// point). The screen passes them to the views' parameters interchangeably, as the other
        /// COGO screens pass values hidden in ResourceIds; their values are not in the source, so
        /// each gives its type's default, as ResourceIds does.
        /// </summary>
        static class ReferenceStyle
        {
            internal const short Color = 0, LineType = 0;
            internal const float Width = 0f;
            internal const DrawingMode Mode = DrawingMode.cdmNormal;
        }

        static class ArrowStyle
        {
            internal static class Default
            {
                internal const short LineColor = 0, LineLayer = 0, LineType = 0, ArcColor = 0, ArcLayer = 0, ArcType = 0;
            }
        }

        static class ResultStyle
        {
            internal const short Color = 0, Layer = 0, LineType = 0, PointColor = 0;
            internal const byte FillAlpha = 0;
        }

        static class PointStyle
        {
            internal const short Width = 0, LineType = 0, Symbol = 0;
        }

        /// <summary>The text of the exit button: a hidden string, which gives the default (empty) as StringTable's do.</summary>
        static class AppSettings
        {
            internal static readonly string StrPrev = "";
        }

        /// <summary>The least distances (m) between the reference points for a line or an arc through them.</summary>
        static class Tolerances
        {
            internal const double MinCenterDistance = 1e-9, MinDistance12 = 1e-9, MinDistance13 = 1e-9, MinDistance23 = 1e-9;
        }

        /// <summary>The page from which the offset is computed and drawn: the parameters page.</summary>
        static class PageLimits
        {
            internal const short OffsetPage = PageParameters, PolylinePage = PageParameters;
        }
    }
}
