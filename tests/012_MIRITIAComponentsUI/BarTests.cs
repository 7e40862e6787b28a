/*
 * Drives the bar, popup, quick-action and tab widgets directly and records each callback they
 * raise as a short string in events. The test class implements the listener interfaces itself, so
 * each test registers this and compares events with the exact expected order. xUnit makes a new
 * instance for every test, so events always starts empty. The tab test wires a BaseTabFormActivity
 * subclass, an AdvanceViewPager, a FragmentPagerAdapter and a TabPageIndicator by hand. The
 * adapter is set on the pager before SetViewPager, and the tab checks read what the indicator
 * built from it.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using Xunit;

namespace Surveying.Tests.ComponentsUI
{
    public class BarTests : ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener, QuickActionWidget.IOnQuickActionClickListener
    {
        static Context Ctx => Application.Context;
        readonly List<string> events = new List<string>();
        public void OnBarItemClicked(ToolBar sender, int position) => events.Add("bar " + position);
        public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId) => events.Add("item " + pos + " " + actionId);
        public void OnPopupDismiss() => events.Add("dismiss");
        public void OnQuickActionClicked(QuickActionWidget widget, int position, int tag) => events.Add("quick " + position + " " + tag);

        [Fact]
        public void BottomBar_NumbersItemsWithoutSpacesAndTellsClicks()
        {
            var bar = new BottomBar(Ctx);
            bar.AddButton(BottomBarButton.Back);
            bar.AddButton(BottomBarButton.Space);
            bar.AddButton(BottomBarButton.OK, "OK");
            bar.RegisterBarListener(this);
            // A Space takes no index: Back is 0, OK is 1, and index 2 has no view.
            Assert.Equal(0, bar.BackButtonIndex);
            Assert.Equal("OK", ((Button)bar.GetButtonView(1)).Text);
            Assert.Null(bar.GetButtonView(2));

            bar.GetButtonView(1).PerformClick();
            // DoClick reports through the registered listener like a real tap, so both clicks land
            // in events in call order.
            bar.DoClick(bar, bar.BackButtonIndex);
            Assert.Equal(new[] { "bar 1", "bar 0" }, events);

            bar.SetButtonVisibility(1, ViewStates.Gone);
            Assert.Equal(ViewStates.Gone, bar.GetButtonView(1).Visibility);
            // Selecting one item clears the others, as the check on Back shows, and it works even
            // on an item that is Gone.
            bar.SetButtonSelected(1);
            Assert.True(bar.GetButtonView(1).Selected);
            Assert.False(bar.GetButtonView(0).Selected);
        }

        [Fact]
        public void BottomBar_DisablesAButtonWithoutCaption()
        {
            var bar = new BottomBar(Ctx);
            bar.AddButton(BottomBarButton.Back);
            // Back was added without a caption, yet SetButtonEnabled still reaches its view.
            bar.SetButtonEnabled(0, false);
            Assert.False(bar.GetButtonView(0).Enabled);
        }

        [Fact]
        public void PopupMenu_RowClickTellsActionIdAndCloses()
        {
            var menu = new MIRITIA.Components.UI.PopupMenu(Ctx, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Bottom);
            menu.AddPopupItem(new PopupItem(10, "Edit"));
            menu.AddPopupItem(new PopupItem(20, "Delete"));
            var keep = new PopupItem(30, "Keep");
            keep.SetSticky(true);
            menu.AddPopupItem(keep);
            menu.SetOnActionItemClickListener(this);
            menu.SetOnDismissListener(this);
            // Visibility is set by action id 10 but read back by position 0, the row holding that
            // item.
            menu.SetActionItemVisibility(10, ViewStates.Gone);
            Assert.Equal(ViewStates.Gone, menu.GetPopupItem(0).ActionView.Visibility);

            menu.Show(new View(Ctx));
            // The sticky item reports position 2 and id 30 but keeps the menu open. The ordinary
            // item reports and then dismisses, so dismiss is recorded last.
            menu.GetPopupItem(2).ActionView.PerformClick();
            Assert.True(menu.IsShowing);
            menu.GetPopupItem(1).ActionView.PerformClick();
            Assert.False(menu.IsShowing);
            Assert.Equal(new[] { "item 2 30", "item 1 20", "dismiss" }, events);
        }

        [Fact]
        public void QuickActionBar_ClickGivesTheActionTag()
        {
            var bar = new QuickActionBar(Ctx);
            bar.AddQuickAction(new QuickAction("Line", 7));
            bar.AddQuickAction(new QuickAction("Arc", 9));
            bar.SetOnQuickActionClickListener(this);
            bar.Show(new View(Ctx));
            ((ViewGroup)bar.ContentView).GetChildAt(1).PerformClick();
            Assert.Equal(new[] { "quick 1 9" }, events);
            Assert.False(bar.IsShowing);
        }

        class Page : Android.Support.V4.App.Fragment
        {
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle b) => new TextView(Context);
        }

        class Pages : FragmentPagerAdapter, TitleProvider
        {
            public Pages(FragmentManager fm) : base(fm) { }
            public override int Count => 3;
            public override Android.Support.V4.App.Fragment GetItem(int position) => new Page();
            public string GetTitle(int position) => "Tab" + position;
            /// <summary>
            /// IsVisible hides page 1: its tab is still created, one child per page, but set to
            /// Gone.
            /// </summary>
            public bool IsVisible(int position) => position != 1;
        }

        class Screen : BaseTabFormActivity { }

        [Fact]
        public void TabPageIndicator_TabsFollowTheAdapterAndSelectPages()
        {
            var screen = new Screen();
            var pager = new AdvanceViewPager(screen);
            screen.PageAdapter = new Pages(screen.SupportFragmentManager);
            screen.PageControl = pager;
            pager.Adapter = screen.PageAdapter;
            var tabs = new TabPageIndicator(screen);
            screen.Indicator = tabs;
            tabs.SetViewPager(pager);
            tabs.SetOnPageChangeListener(new PageListener(events));

            Assert.Equal(3, tabs.ChildCount);
            Assert.Equal("Tab2", ((TextView)tabs.GetChildAt(2)).Text);
            Assert.Equal(ViewStates.Gone, tabs.GetChildAt(1).Visibility);

            // A tab tap moves the pager and updates CurrentPage and selection. It raises
            // OnPageSelected exactly once through the listener handed to the indicator.
            tabs.GetChildAt(2).PerformClick();
            Assert.Equal(2, pager.CurrentItem);
            Assert.Equal(2, tabs.CurrentPage);
            Assert.True(tabs.GetChildAt(2).Selected);
            Assert.Equal(new[] { "page 2" }, events);
            // After the page change, at least one fragment must have a created view and be
            // resumed.
            Assert.Contains(screen.SupportFragmentManager.Fragments, f => f.View != null && f.IsResumed);
        }

        class PageListener : Java.Lang.Object, ViewPager.IOnPageChangeListener
        {
            readonly List<string> events;
            public PageListener(List<string> events) { this.events = events; }
            public void OnPageScrollStateChanged(int state) { }
            public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels) { }
            /// <summary>
            /// Only selection is recorded; scroll callbacks do nothing, so events gets one entry
            /// per selected page.
            /// </summary>
            public void OnPageSelected(int position) => events.Add("page " + position);
        }
    }
}
