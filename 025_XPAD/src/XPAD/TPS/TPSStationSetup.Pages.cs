/*
 * Ties each pager index from 0 to 8 to one page fragment and keeps that page's data and the bottom
 * toolbar in step with it. SavePageData reads the current index from Indicator and, when asked,
 * has that fragment store its data. RestorePage takes the index back, moves Indicator there and
 * reloads the matching fragment. Pages 5 and 8 do extra setup and checks first. OnPageSelected
 * resets the five toolbar buttons for whichever page is now shown. Passing the index SavePageData
 * returns to RestorePage returns the user to the same page.
 */
using MIRITIA.Components;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using Android.App;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using XPAD.Document;

namespace XPAD.TPS
{
    public partial class TPSStationSetup : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener
	{	
		/// <summary>
		/// With bSave false, or an index outside 0 to 8, nothing is stored and only the index comes
		/// back. For example, on page 3 with bSave true, BackSight1PointFragment.StoreData runs and
		/// 3 is returned.
		/// </summary>
		internal int SavePageData(bool bSave)
		{
			// Read once before storing, so the returned index is the page whose data was just
			// stored.
			int iPage = Indicator.CurrentPage;
			if (bSave)
			{
				if (iPage == 0)     // CurrentFragment
					CurrentFragment.StoreData();
				else if (iPage == 1)     // SelectFragment
					SelectFragment.StoreData();
				else if (iPage == 2)     // PositionFragment
					PositionFragment.StoreData();
				else if (iPage == 3)     // BackSight1PointFragment
					BackSight1PointFragment.StoreData();
				else if (iPage == 4)     // ResultsFragment
					ResultsFragment.StoreData();
                else if (iPage == 5)     // FreeStationFragment
					FreeStationFragment.StoreData();
                else if (iPage == 6)     // RemoteElevFragment
					RemoteElevFragment.StoreData();
                else if (iPage == 7)     // RemoteElevResultsFragment
					RemoteElevResultsFragment.StoreData();
                else if (iPage == 8)     // MultiBsFragment
                    MultiBsFragment.StoreData();
			}
			return iPage;
		}

		/// <summary>
		/// An index outside 0 to 8 still moves Indicator but reloads no fragment. The branches are
		/// exclusive, so testing 8 before 6 and 7 changes nothing.
		/// </summary>
		internal void RestorePage(int iPage)
		{
			// The pager is moved before any fragment reloads its data.
			Indicator.SetCurrentItem(iPage);
			if (iPage == 0)     // CurrentFragment
				CurrentFragment.RestoreData();
			else if (iPage == 1)     // SelectFragment
				SelectFragment.RestoreData();
			else if (iPage == 2)     // PositionFragment
				PositionFragment.RestoreData();
			else if (iPage == 3)     // BackSight1PointFragment
				BackSight1PointFragment.RestoreData();
			else if (iPage == 4)     // ResultsFragment
				ResultsFragment.RestoreData();
			else if (iPage == 5)     // FreeStationFragment
			{
				// Runs before FreeStationFragment reloads, so the fragment reads whatever state
				// this call leaves behind.
				ApplyFreeStationResult(false, false);
				FreeStationFragment.RestoreData();
				// The check comes after the reload. ValidateMeasureCount is called only when
				// Measures is empty and is skipped whenever measures exist.
				if (Measures.Count == 0)
					ValidateMeasureCount();
			}
			else if (iPage == 8)     // MultiBsFragment
			{
				// Runs before MultiBsFragment reloads. If pendingMeasures is still empty
				// afterwards, the user is warned instead of being left on an empty page.
				FinishStationSetup(false);
				MultiBsFragment.RestoreData();
				if (pendingMeasures.Count == 0)
					WarnNoStationPoints();
			}
			else if (iPage == 6)     // RemoteElevFragment
				RemoteElevFragment.RestoreData();
			else if (iPage == 7)     // RemoteElevResultsFragment
				RemoteElevResultsFragment.RestoreData();
		}

		/// <summary>
		/// Pager callback for a newly shown page. Every branch sets the visibility of all five
		/// buttons: Save, Previous, Next, Apply and RemoteEL. This stops one page's layout carrying
		/// over to the next. Pages 3, 4 and 7 set no button text, so their buttons keep the last
		/// text another page gave them. An index outside 0 to 8 leaves the bar unchanged.
		/// </summary>
		public void OnPageSelected(int iPage)
		{
			if (iPage == 0)     // CurrentFragment
			{
				BottomBar.SetButtonVisibility(ToolBarButtons.Save, ViewStates.Visible);
				BottomBar.SetButtonVisibility(ToolBarButtons.Previous, ViewStates.Gone);
				BottomBar.SetButtonVisibility(ToolBarButtons.Next, ViewStates.Gone);
				BottomBar.SetButtonVisibility(ToolBarButtons.Apply, ViewStates.Gone);
				BottomBar.SetButtonVisibility(ToolBarButtons.RemoteEL, ViewStates.Gone);
				// Page 0 shows only Save, labelled with Labels[0].
				BottomBar.SetButtonText(ToolBarButtons.Save, Labels[0]);
			}
			else if (iPage == 1)     // SelectFragment
			{
				BottomBar.SetButtonVisibility(ToolBarButtons.Save, ViewStates.Gone);
				BottomBar.SetButtonVisibility(ToolBarButtons.Previous, ViewStates.Visible);
				BottomBar.SetButtonVisibility(ToolBarButtons.Next, ViewStates.Visible);
				BottomBar.SetButtonVisibility(ToolBarButtons.Apply, ViewStates.Gone);
				BottomBar.SetButtonText(ToolBarButtons.Next, Labels[2]);
				BottomBar.SetButtonVisibility(ToolBarButtons.RemoteEL, ViewStates.Gone);
			}
			else if (iPage == 2)     // PositionFragment
			{
				BottomBar.SetButtonVisibility(ToolBarButtons.Save, ViewStates.Gone);
				BottomBar.SetButtonVisibility(ToolBarButtons.Previous, ViewStates.Visible);
				BottomBar.SetButtonVisibility(ToolBarButtons.Next, ViewStates.Visible);
				// In these six setup modes the position page shows Apply with the text from
				// Labels[9]. In any other mode Apply is hidden. RemoteEL is visible in both cases.
				if (SetupMode == Document.TPSSetupMode.eTPSMeasurement || SetupMode == Document.TPSSetupMode.eTPSRecollection ||
				     SetupMode == Document.TPSSetupMode.eTPSMultiTraverse || SetupMode == Document.TPSSetupMode.eTPSREdit ||
				     SetupMode == Document.TPSSetupMode.eTPSRMultiTraverse || SetupMode == Document.TPSSetupMode.eTPSMultiTraverseTh)
				{
					BottomBar.SetButtonVisibility(ToolBarButtons.Apply, ViewStates.Visible);
					BottomBar.SetButtonVisibility(ToolBarButtons.RemoteEL, ViewStates.Visible);
					BottomBar.SetButtonText(ToolBarButtons.Apply, Labels[9]);
				}
				else
				{
					BottomBar.SetButtonVisibility(ToolBarButtons.Apply, ViewStates.Gone);
					BottomBar.SetButtonVisibility(ToolBarButtons.RemoteEL, ViewStates.Visible);
				}
			}
			else if (iPage == 3)    // BackSight1PointFragment
			{
				BottomBar.SetButtonVisibility(ToolBarButtons.Save, ViewStates.Gone);
				BottomBar.SetButtonVisibility(ToolBarButtons.Previous, ViewStates.Visible);
				BottomBar.SetButtonVisibility(ToolBarButtons.Next, ViewStates.Visible);
				BottomBar.SetButtonVisibility(ToolBarButtons.Apply, ViewStates.Visible);
				BottomBar.SetButtonVisibility(ToolBarButtons.RemoteEL, ViewStates.Gone);
			}
			else if (iPage == 7)     // RemoteElevResultsFragment
			{
				BottomBar.SetButtonVisibility(ToolBarButtons.Save, ViewStates.Gone);
				BottomBar.SetButtonVisibility(ToolBarButtons.Previous, ViewStates.Visible);
				BottomBar.SetButtonVisibility(ToolBarButtons.Apply, ViewStates.Visible);
				// Next stays visible only in these three modes; in every other mode it is hidden
				// on this page. Apply ends up visible either way, because it is already set just
				// above.
				if (SetupMode == Document.TPSSetupMode.eTPSMeasurement || SetupMode == Document.TPSSetupMode.eTPSRecollection ||
				     SetupMode == Document.TPSSetupMode.eTPSMultiTraverse)
				{
					BottomBar.SetButtonVisibility(ToolBarButtons.Apply, ViewStates.Visible);
					BottomBar.SetButtonVisibility(ToolBarButtons.Next, ViewStates.Visible);
				}
				else
					BottomBar.SetButtonVisibility(ToolBarButtons.Next, ViewStates.Gone);
				BottomBar.SetButtonVisibility(ToolBarButtons.RemoteEL, ViewStates.Gone);
			}
			else if (iPage == 5 || iPage == 6)	// FreeStationFragment; RemoteElevFragment
			{
				BottomBar.SetButtonVisibility(ToolBarButtons.Save, ViewStates.Gone);
				BottomBar.SetButtonVisibility(ToolBarButtons.Previous, ViewStates.Visible);
				BottomBar.SetButtonVisibility(ToolBarButtons.Next, ViewStates.Visible);
				BottomBar.SetButtonVisibility(ToolBarButtons.Apply, ViewStates.Gone);
				BottomBar.SetButtonVisibility(ToolBarButtons.RemoteEL, ViewStates.Gone);
				BottomBar.SetButtonText(ToolBarButtons.Next, Labels[5]);
			}
			else if (iPage == 4)    // ResultsFragment
			{
				BottomBar.SetButtonVisibility(ToolBarButtons.Save, ViewStates.Gone);
				BottomBar.SetButtonVisibility(ToolBarButtons.Previous, ViewStates.Visible);
				BottomBar.SetButtonVisibility(ToolBarButtons.Next, ViewStates.Visible);
				BottomBar.SetButtonVisibility(ToolBarButtons.Apply, ViewStates.Visible);
				BottomBar.SetButtonVisibility(ToolBarButtons.RemoteEL, ViewStates.Gone);
			}
			else if (iPage == 8)   // MultiBsFragment
			{
				BottomBar.SetButtonVisibility(ToolBarButtons.Save, ViewStates.Gone);
				BottomBar.SetButtonVisibility(ToolBarButtons.Previous, ViewStates.Visible);
				BottomBar.SetButtonVisibility(ToolBarButtons.Next, ViewStates.Visible);
				BottomBar.SetButtonVisibility(ToolBarButtons.Apply, ViewStates.Gone);
				BottomBar.SetButtonVisibility(ToolBarButtons.RemoteEL, ViewStates.Gone);
				// The multi-backsight page labels Next with Labels[4] instead.
				BottomBar.SetButtonText(ToolBarButtons.Next, Labels[4]);
			}
		}

		/// <summary>
		/// Empty bodies that fill out ViewPager.IOnPageChangeListener; only page selection drives
		/// the toolbar.
		/// </summary>
		public void OnPageScrolled(int p0, float p1, int p2){}
		public void OnPageScrollStateChanged(int p0){}

		public partial class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
			/// <summary>
			/// The owning activity, taken from the constructor and held for the adapter's lifetime.
			/// </summary>
			private TPSStationSetup activity;
			
			/// <summary>
			/// fm goes to the FragmentPagerAdapter base, which manages the page fragments through
			/// it.
			/// </summary>
			public TabPageAdapter (Android.Support.V4.App.FragmentManager fm, TPSStationSetup activity) : base(fm)
            {
                this.activity = activity;
			}
		}
	}
}
