/*
 * Feeds the activity's pager with fragments, creating each page's fragment on first request and
 * storing it in the activity's matching field, so the adapter and the activity share one instance
 * per page. The page count and tab titles both come from the activity's title array, which gives
 * four pages with paging on and one without. After recreation, InstantiateItem writes the reused
 * list fragment back into the activity.
 */
using System;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using MIRITIA;
using MIRITIA.Components.UI;
using Android.Runtime;

namespace XPAD.Survey
{
    public partial class SelectSurveyCode : BaseTabFormActivity, ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
    {
        public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            private SelectSurveyCode parent;

            public TabPageAdapter(FragmentManager fm, SelectSurveyCode activity)
                : base(fm)
            {
                parent = activity;
            }

            /// <summary>
            /// Position 0 is the list page, and positions 1 to 3 are quick-code pages for MANT,
            /// SPRE and POST codes. An existing field is reused, so repeated calls return the same
            /// fragment, and any other position gets a bare Fragment.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment fragment = null;
                switch (position)
                {
                    case 0:
                        if (parent.CodeListFragment == null)
                            parent.CodeListFragment = new SelectSurveyCode_ListFragment(parent);
                        fragment = parent.CodeListFragment;
                        break;

                    case 1:
                        {
                            if (parent.UsedCodesFragment == null)
                                parent.UsedCodesFragment = new SelectSurveyCode_QCodeFragment(parent, QuickCodeItem.MANT_CODE);
                                
                            fragment = parent.UsedCodesFragment;
                        }
                        break;

                    case 2:
                        {
                            if (parent.UnusedCodesFragment == null)
                                parent.UnusedCodesFragment = new SelectSurveyCode_QCodeFragment(parent, QuickCodeItem.SPRE_CODE);

                            fragment = parent.UnusedCodesFragment;
                        }
                        break;

                    case 3:
                        {
                            if (parent.ExtraCodesFragment == null)
                                parent.ExtraCodesFragment = new SelectSurveyCode_QCodeFragment(parent, QuickCodeItem.POST_CODE);

                            fragment = parent.ExtraCodesFragment;
                        }
                        break;

                    default:
                        fragment = new Android.Support.V4.App.Fragment();
                        break;
                }
                return fragment;
            }

            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                // After recreation the pager reuses the existing fragments without calling GetItem.
                Java.Lang.Object item = base.InstantiateItem(container, position);
                if (item is SelectSurveyCode_ListFragment) parent.CodeListFragment = (SelectSurveyCode_ListFragment)item;
                return item;
            }

            public override int Count
            {
                get
                {
                    // Four pages with paging on and one without; with one page, only the list
                    // fragment is ever requested.
                    return parent.m_FragmentTitles.Length;

                }
            }

            public string GetTitle(int position)
            {
                // The modulo keeps the index inside the title array, e.g. position 5 with four
                // titles reads index 1, and titles are shown in upper case.
                return parent.m_FragmentTitles[position % parent.m_FragmentTitles.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                // Every tab is shown.
                return true;
            }
        }
    }
}
