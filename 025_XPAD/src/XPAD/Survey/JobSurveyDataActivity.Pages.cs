/*
 * Builds and runs the tabbed pages of the survey-data screen based on which SurveyDataFlags are
 * set. InitializePages picks a subset of the four PageTitles and wires the adapter, pager and tab
 * indicator. It hides the indicator in single-page modes, and it must run before the other
 * methods, which read Indicator. MapPageIndex turns a visible tab position back into its index
 * among the full four pages, so the scroll and finish handlers pick the right fragment whatever
 * subset is shown. FinishWithResult closes the activity as cancelled, but in back-sight modes it
 * first leaves a list's selection state instead.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;

using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Components;

namespace XPAD.Survey
{
    public partial class JobSurveyDataActivity : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener
    {

        /// <summary>
        /// Flags are tested in a fixed priority order, and the first match wins. AddBackSight is
        /// checked first and keeps all four pages even when a single-page flag is also set; the
        /// final else shows all four as well.
        /// </summary>
        void InitializePages()
        {
    
            if ((SurveyDataFlags & JobSurveyDataType.AddBackSight) == JobSurveyDataType.AddBackSight)
            {
                Pages = new string[] { PageTitles[0], PageTitles[1], PageTitles[2], PageTitles[3] };
            }
            else if ((SurveyDataFlags & JobSurveyDataType.SetupStation) == JobSurveyDataType.SetupStation || (SurveyDataFlags & JobSurveyDataType.EditSetupStation) == JobSurveyDataType.EditSetupStation)
            {
                Pages = new string[] { PageTitles[0] };
            }
            else if ((SurveyDataFlags & JobSurveyDataType.EditSetupStationPage) == JobSurveyDataType.EditSetupStationPage)
            {
                Pages = new string[] { PageTitles[0] };
            }
            else if ((SurveyDataFlags & JobSurveyDataType.EditBackSight) == JobSurveyDataType.EditBackSight)
            {
                // Only the two middle pages are shown, so tab positions 0 and 1 stand for full
                // indices 1 and 2, as MapPageIndex reflects.
                Pages = new string[] { PageTitles[1], PageTitles[2] };
            }
            else if ((SurveyDataFlags & JobSurveyDataType.EditOfsset) == JobSurveyDataType.EditOfsset || (SurveyDataFlags & JobSurveyDataType.AddEditOfsset) == JobSurveyDataType.AddEditOfsset || (SurveyDataFlags & JobSurveyDataType.AddFillMonumentAndEditOfsset) == JobSurveyDataType.AddFillMonumentAndEditOfsset)
            {
                Pages = new string[] { PageTitles[1] };
            }
            else if ((SurveyDataFlags & JobSurveyDataType.EditFillMonument) == JobSurveyDataType.EditFillMonument)
            {
                Pages = new string[] { PageTitles[1]};
            }
            else
                Pages = new string[] { PageTitles[0], PageTitles[1], PageTitles[2], PageTitles[3] };

            PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
            PageControl = FindViewById<AdvanceViewPager>(Resource.Id.viewPaginationXPAD);
            PageControl.Adapter = PageAdapter;

            Indicator = FindViewById<TabPageIndicator>(Resource.Id.indicatorXPAD);
            // Binding the indicator to PageControl keeps the tabs in step with the pager, and its
            // CurrentPage is what the handlers below read.
            Indicator.SetViewPager(PageControl);

            // The tabs are hidden for the same flag set that yields a single page above, with
            // AddBackSight again taking precedence. EditBackSight and the default mode keep the
            // tabs visible, and only in those modes is this activity registered for page-change
            // callbacks.
            if ((SurveyDataFlags & JobSurveyDataType.AddBackSight) != JobSurveyDataType.AddBackSight &&
                ((SurveyDataFlags & JobSurveyDataType.SetupStation) == JobSurveyDataType.SetupStation ||
                (SurveyDataFlags & JobSurveyDataType.EditSetupStation) == JobSurveyDataType.EditSetupStation ||
                (SurveyDataFlags & JobSurveyDataType.EditSetupStationPage) == JobSurveyDataType.EditSetupStationPage ||
                (SurveyDataFlags & JobSurveyDataType.EditOfsset) == JobSurveyDataType.EditOfsset ||
                (SurveyDataFlags & JobSurveyDataType.AddEditOfsset) == JobSurveyDataType.AddEditOfsset ||
                (SurveyDataFlags & JobSurveyDataType.AddFillMonumentAndEditOfsset) == JobSurveyDataType.AddFillMonumentAndEditOfsset ||
                (SurveyDataFlags & JobSurveyDataType.EditFillMonument) == JobSurveyDataType.EditFillMonument))
                ((TabPageIndicator)Indicator).Visibility = ViewStates.Gone;
            else
                ((TabPageIndicator)Indicator).SetOnPageChangeListener(this);
        }



        /// <summary>
        /// Returns the index within the full four-title set for a visible tab position, checking
        /// flags in the same order as InitializePages. Example: in EditBackSight mode position 0
        /// gives 1, position 1 gives 2, and any other position gives -1, which matches no case in
        /// the switches below. Single-page modes return their one fixed index whatever the input;
        /// AddBackSight and the default mode return the position unchanged.
        /// </summary>
        private int MapPageIndex(int iPage)
        {

            if ((SurveyDataFlags & JobSurveyDataType.AddBackSight) == JobSurveyDataType.AddBackSight)
                return iPage;

            if ((SurveyDataFlags & JobSurveyDataType.SetupStation) == JobSurveyDataType.SetupStation || (SurveyDataFlags & JobSurveyDataType.EditSetupStation) == JobSurveyDataType.EditSetupStation)
                return 0;
            else if ((SurveyDataFlags & JobSurveyDataType.EditSetupStationPage) == JobSurveyDataType.EditSetupStationPage)
                return 0;
            else if ((SurveyDataFlags & JobSurveyDataType.EditBackSight) == JobSurveyDataType.EditBackSight)
            {
                if (iPage == 0)
                    return 1;
                if (iPage == 1)
                    return 2;
                return -1;
            }
            else if ((SurveyDataFlags & JobSurveyDataType.EditOfsset) == JobSurveyDataType.EditOfsset || (SurveyDataFlags & JobSurveyDataType.AddEditOfsset) == JobSurveyDataType.AddEditOfsset || (SurveyDataFlags & JobSurveyDataType.AddFillMonumentAndEditOfsset) == JobSurveyDataType.AddFillMonumentAndEditOfsset)
                return 1;
            else if ((SurveyDataFlags & JobSurveyDataType.EditFillMonument) == JobSurveyDataType.EditFillMonument)
                return 1;
            else
                return iPage;
        }



        /// <summary>
        /// Refreshes the list state of the fragment at the selected position, skipping one that is
        /// still null. The position is used as given, without MapPageIndex.
        /// </summary>
        public void OnPageSelected(int iPage)
        {
            if (iPage == 0 && FirstPointsFragment != null)
                FirstPointsFragment.RefreshListState();
            else if (iPage == 1 && FieldBookPage != null)
                FieldBookPage.UpdateEmptyState();
            else if (iPage == 2 && SecondPointsFragment != null)
                SecondPointsFragment.RefreshListState();
            else if (iPage == 3 && CodesPage != null)
                CodesPage.UpdateEmptyState();
        }


        /// <summary>
        /// The arguments are ignored; the current tab is read from the indicator instead. Only in
        /// AddBackSight mode does a list left in MultiDelete state on the current page have its
        /// selection cleared, so swiping away drops a pending delete selection.
        /// </summary>
        public void OnPageScrolled(int p0, float p1, int p2)
        {
            int iPage = MapPageIndex(((TabPageIndicator)Indicator).CurrentPage);

            if ((SurveyDataFlags & JobSurveyDataType.AddBackSight)== JobSurveyDataType.AddBackSight)
                switch (iPage)
                {
                    case 0:
                        if (FirstPointsFragment.PointsAdapter.State == AdvanceListViewAdapter.AdapterState.MultiDelete)
                            FirstPointsFragment.PointsAdapter.ClearSelection();
                        break;
                    case 1:
                        if (FieldBookPage.BookAdapter.State == AdvanceListViewAdapter.AdapterState.MultiDelete)
                            FieldBookPage.BookAdapter.ClearSelection();
                        break;
                    case 2:
                        if (SecondPointsFragment.PointsAdapter.State == AdvanceListViewAdapter.AdapterState.MultiDelete)
                            SecondPointsFragment.PointsAdapter.ClearSelection();
                        break;
                    case 3:
                        if (CodesPage.Adapter.State == AdvanceListViewAdapter.AdapterState.MultiDelete)
                            CodesPage.Adapter.ClearSelection();
                        break;
                }
        }

        /// <summary>
        /// Left empty; it exists because ViewPager.IOnPageChangeListener requires it.
        /// </summary>
        public void OnPageScrollStateChanged(int p0)
        {
            
        }


        /// <summary>
        /// Closes the screen as Canceled. In back-sight modes, a page whose list is in a selection
        /// state only has that selection cleared and the activity stays open, so the screen closes
        /// on a later call.
        /// </summary>
        private void FinishWithResult()
        {

            int iPage = MapPageIndex(((TabPageIndicator)Indicator).CurrentPage);


            if ((SurveyDataFlags & JobSurveyDataType.AddBackSight) == JobSurveyDataType.AddBackSight ||
                (SurveyDataFlags & JobSurveyDataType.EditBackSight) == JobSurveyDataType.EditBackSight)
            {
                // CodesPage may be null here, so it is saved only if present. This save runs
                // before any page check, even when the call then only clears a selection.
                if(CodesPage!=null)
                    CodesPage.SaveChanges();
                switch (iPage)
                {
                    case 0:
                        if (FirstPointsFragment.PointsAdapter.State == AdvanceListViewAdapter.AdapterState.MultiDelete)
                            FirstPointsFragment.PointsAdapter.ClearSelection();
                        else if (FirstPointsFragment.PointsAdapter.State == AdvanceListViewAdapter.AdapterState.MultiSelect && SurveyDataFlags == JobSurveyDataType.AddBackSight)
                            FirstPointsFragment.PointsAdapter.ClearSelection();
                        else
                        {
                            SetResult(Result.Canceled);
                            Finish();
                        }

                        break;
                    // Pages 1 and 3 treat only MultiDelete as a selection to clear; any other
                    // state closes the activity.
                    case 1:
                        if (FieldBookPage.BookAdapter.State == AdvanceListViewAdapter.AdapterState.MultiDelete)
                            FieldBookPage.BookAdapter.ClearSelection();
                        else 
                        {
                            SetResult(Result.Canceled);
                            Finish();
                        }
                        break;
                    case 2:
                        if (SecondPointsFragment.PointsAdapter.State == AdvanceListViewAdapter.AdapterState.MultiDelete)
                        {
                            SecondPointsFragment.PointsAdapter.ClearSelection();
                        }
                        else if (SecondPointsFragment.PointsAdapter.State == AdvanceListViewAdapter.AdapterState.MultiSelect && SurveyDataFlags == JobSurveyDataType.AddBackSight)
                        {
                            SecondPointsFragment.PointsAdapter.ClearSelection();
                        }
                        else
                        {
                            SetResult(Result.Canceled);
                            Finish();
                        }
                        break;
                    case 3:
                        if (CodesPage.Adapter.State == AdvanceListViewAdapter.AdapterState.MultiDelete)
                        {
                            CodesPage.Adapter.ClearSelection();
                        }
                        else
                        {
                                SetResult(Result.Canceled);
                                Finish();
                        }
                        break;
                    // The -1 that MapPageIndex returns for an unmatched position lands here,
                    // leaving the activity open with no result set.
                    default:
                     break;
                }
            }
            else
            {
                // Every other mode closes at once without saving the codes page.
                SetResult(Result.Canceled);
                Finish();
            }
        }
    }
}
