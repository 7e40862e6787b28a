using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace MIRITIA.Components.UI
{
    /// <summary>
    /// ViewPager whose swiping between pages can be turned off (PagerEnabled); the page can still
    /// be changed in code or through the indicator.
    /// </summary>
    public class AdvanceViewPager : ViewPager
    {
        public AdvanceViewPager(Context context) : base(context)
        {
        }

        public AdvanceViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool PagerEnabled { get; set; } = true;

        public override bool OnTouchEvent(MotionEvent e)
        {
            return PagerEnabled && base.OnTouchEvent(e);
        }
    }
}
