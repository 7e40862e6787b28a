using Android.Support.V4.View;

namespace MIRITIA.Components.UI
{
    /// <summary>
    /// Base of the screens made of tab pages: a BaseActivity (app bar and bottom bar) whose page
    /// adapter, pager and tab indicator the screen sets up in OnCreate.
    /// </summary>
    public abstract class BaseTabFormActivity : BaseActivity
    {
        protected BaseTabFormActivity()
        {
        }

        protected BaseTabFormActivity(AppBarOptions appBarOptions) : base(appBarOptions)
        {
        }

        public PagerAdapter PageAdapter { get; set; }

        public ViewPager PageControl { get; set; }

        public PageIndicator Indicator { get; set; }
    }
}
