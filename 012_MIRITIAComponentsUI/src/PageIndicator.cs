using Android.Support.V4.View;

namespace MIRITIA.Components.UI
{
    /// <summary>
    /// A view that shows which page of a ViewPager is current and lets the user change it.
    /// </summary>
    public interface PageIndicator : ViewPager.IOnPageChangeListener
    {
        void SetViewPager(ViewPager view);
        void SetViewPager(ViewPager view, int initialPosition);
        void SetCurrentItem(int item);
        int CurrentPage { get; set; }
        void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener);
        void NotifyDataSetChanged();
    }
}
