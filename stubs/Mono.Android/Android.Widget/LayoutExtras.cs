// Stand-in for the Android platform: RelativeLayout's layout rules, LinearLayout's vertical gravity
// and ImageView's image matrix (all kept as state; nothing is laid out).
namespace Android.Widget
{
    public enum LayoutRules { LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignBaseline = 4, AlignLeft = 5, AlignTop = 6, AlignRight = 7, AlignBottom = 8, AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14, CenterVertical = 15, AlignStart = 18, AlignEnd = 19, AlignParentStart = 20, AlignParentEnd = 21, True = -1 }

    public partial class RelativeLayout
    {
        public const int True = -1;

        public new partial class LayoutParams : Android.Views.ViewGroup.MarginLayoutParams
        {
            public const int True = -1;
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(Android.Views.ViewGroup.LayoutParams source) : base(source) { }
            public int[] Rules { get; } = new int[22];
            public void AddRule(LayoutRules verb) => Rules[(int)verb] = True;
            public void AddRule(LayoutRules verb, int anchor) => Rules[(int)verb] = anchor;
            public void RemoveRule(LayoutRules verb) => Rules[(int)verb] = 0;
        }
    }

    public partial class LinearLayout
    {
        public void SetVerticalGravity(Android.Views.GravityFlags verticalGravity) => Gravity = (Gravity & ~Android.Views.GravityFlags.FillVertical) | (verticalGravity & Android.Views.GravityFlags.FillVertical);
        /// <summary>
        /// Only the FillHorizontal bits are kept, so the relative bit of Start and End is dropped
        /// (Start becomes Left); Android keeps it, and that setter also requests a layout.
        /// </summary>
        public void SetHorizontalGravity(Android.Views.GravityFlags horizontalGravity) => Gravity = (Gravity & ~Android.Views.GravityFlags.FillHorizontal) | (horizontalGravity & Android.Views.GravityFlags.FillHorizontal);
    }

    public partial class ImageView
    {
        public Android.Graphics.Matrix ImageMatrix { get; set; } = new Android.Graphics.Matrix();
        public int ImageAlpha { get; set; } = 255;
        public void SetAlpha(int alpha) => ImageAlpha = alpha;
    }
}
