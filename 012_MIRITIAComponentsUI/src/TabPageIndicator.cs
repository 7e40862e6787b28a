/*
 * Keeps a row of tab views in step with a bound ViewPager. SetViewPager must come first: it
 * registers this indicator as the pager's page-change listener and builds the tabs through
 * NotifyDataSetChanged, and SetCurrentItem throws until a pager is bound. Selection runs both ways
 * through m_SelectedTabIndex. A tab tap sets the pager's page, and the pager's OnPageSelected
 * marks the matching tab. All three page events are forwarded to the listener given by
 * SetOnPageChangeListener.
 */
using System;
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace MIRITIA.Components.UI
{
    /// <summary>
    /// Row of tabs, one a page of the ViewPager, titled by the pager's adapter when it is a
    /// TitleProvider (a tab whose page is not visible is hidden). A tap on a tab makes its page
    /// current; a page change selects its tab and is handed on to the page-change listener.
    /// </summary>
    public class TabPageIndicator : LinearLayout, PageIndicator
    {
        private ViewPager m_ViewPager;
        private ViewPager.IOnPageChangeListener m_Listener;
        /// <summary>
        /// This is the selected tab's index and also the pager's page index; tabs are added one per
        /// page in order, so the two match.
        /// </summary>
        private int m_SelectedTabIndex;
        /// <summary>
        /// 0 means no style was set, so new tabs keep their default text appearance.
        /// </summary>
        private int m_TabTextStyle;

        public TabPageIndicator(Context context) : base(context)
        {
        }

        public TabPageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int CurrentPage
        {
            get { return m_SelectedTabIndex; }
            set { SetCurrentItem(value); }
        }

        public void SetViewPager(ViewPager view)
        {
            // Binding the same pager again returns early, so this indicator is never registered on
            // it twice.
            if (m_ViewPager == view)
                return;
            // The old pager is detached first, so its page events no longer reach this indicator.
            if (m_ViewPager != null)
                m_ViewPager.RemoveOnPageChangeListener(this);
            if (view.Adapter == null)
                throw new InvalidOperationException("ViewPager does not have adapter instance.");
            m_ViewPager = view;
            view.AddOnPageChangeListener(this);
            NotifyDataSetChanged();
        }

        public void SetViewPager(ViewPager view, int initialPosition)
        {
            SetViewPager(view);
            SetCurrentItem(initialPosition);
        }

        public void NotifyDataSetChanged()
        {
            // Tabs are rebuilt from scratch on every call, so it must be called again after the
            // adapter's page count or titles change.
            RemoveAllViews();
            PagerAdapter adapter = m_ViewPager.Adapter;
            TitleProvider titles = adapter as TitleProvider;
            for (int i = 0; i < adapter.Count; i++)
            {
                TextView tab = new TextView(Context);
                // A TitleProvider adapter supplies both the title and the visibility; otherwise
                // the adapter's page title is used, and a page without one gets an empty tab.
                tab.Text = titles != null ? titles.GetTitle(i) : adapter.GetPageTitleFormatted(i)?.ToString() ?? "";
                tab.Visibility = titles == null || titles.IsVisible(i) ? ViewStates.Visible : ViewStates.Gone;
                tab.Clickable = true;
                if (m_TabTextStyle != 0)
                    tab.SetTextAppearance(Context, m_TabTextStyle);
                int position = i;
                tab.Click += (s, e) => SetCurrentItem(position);
                // Width 0 with weight 1 gives every visible tab an equal share of the row; Gone
                // tabs take no space.
                AddView(tab, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 1));
            }
            // The saved index is pulled back into range when pages were removed: with 3 pages and
            // index 5 it becomes 2.
            if (m_SelectedTabIndex >= adapter.Count)
                m_SelectedTabIndex = adapter.Count - 1;
            SetCurrentItem(m_SelectedTabIndex);
        }

        /// <summary>The text appearance (a style id) of the tabs, now and when they are made again.</summary>
        public void SetTabTextStyle(int style)
        {
            // The style is saved so that NotifyDataSetChanged applies it to the tabs it makes
            // later as well.
            m_TabTextStyle = style;
            for (int i = 0; i < ChildCount; i++)
            {
                TextView tab = GetChildAt(i) as TextView;
                if (tab != null)
                    tab.SetTextAppearance(Context, style);
            }
        }

        public void SetCurrentItem(int item)
        {
            if (m_ViewPager == null)
                throw new InvalidOperationException("ViewPager has not been bound.");
            // The index is stored and the tabs are marked without a range check; the pager
            // receives the index as given.
            m_SelectedTabIndex = item;
            m_ViewPager.CurrentItem = item;
            for (int i = 0; i < ChildCount; i++)
                GetChildAt(i).Selected = i == item;
        }

        public void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener)
        {
            m_Listener = listener;
        }

        public void OnPageScrollStateChanged(int state)
        {
            if (m_Listener != null)
                m_Listener.OnPageScrollStateChanged(state);
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            if (m_Listener != null)
                m_Listener.OnPageScrolled(position, positionOffset, positionOffsetPixels);
        }

        public void OnPageSelected(int position)
        {
            // A pager-driven change such as a swipe updates the index and the marked tab the same
            // way SetCurrentItem does, but without setting the pager's page again.
            m_SelectedTabIndex = position;
            for (int i = 0; i < ChildCount; i++)
                GetChildAt(i).Selected = i == position;
            if (m_Listener != null)
                m_Listener.OnPageSelected(position);
        }
    }
}
