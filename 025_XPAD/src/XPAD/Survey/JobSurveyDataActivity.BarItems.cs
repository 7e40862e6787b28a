/*
 * Dispatches taps on the survey data screen's bottom bar. The tapped position and the
 * SurveyDataFlags bits, each compared with values read from Surveying.ConstantTable, choose what
 * happens: finish with a result, prompt for a point name on one of the pages, open another
 * activity, finish with the selection or confirm leaving the tab, or act on the current page's
 * multi-select mode. Which page is meant depends on the indicator's current page, mapped through
 * MapPageIndex.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Runtime;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using Android.Views;

namespace XPAD.Survey
{
	public partial class JobSurveyDataActivity :
		BaseTabFormActivity,
        ToolBar.IOnBarListener,
		ViewPager.IOnPageChangeListener
	{
		/// <summary>
		/// Only taps on BottomBar are handled; taps on any other toolbar fall through and do
		/// nothing.
		/// </summary>
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			if (sender == BottomBar)
			{
				// Position 0 is checked before any table lookup, so it finishes the screen with a
				// result whatever the flags hold.
				if (position == 0)
					FinishWithResult();
				else if (position == Surveying.ConstantTable.GetInt(165687) || position == Surveying.ConstantTable.GetInt(165691))
				{
					// The flag tests run in order and the first match wins, so if several bits are
					// set, the earlier branch picks the page. If no test matches, the tap does
					// nothing.
					if (((int)SurveyDataFlags & Surveying.ConstantTable.GetInt(165695)) == Surveying.ConstantTable.GetInt(165699) 
                        || ((int)SurveyDataFlags & Surveying.ConstantTable.GetInt(165703)) == Surveying.ConstantTable.GetInt(165707))
						ShowQuickActionMenu();

					else if (((int)SurveyDataFlags & Surveying.ConstantTable.GetInt(165711)) == Surveying.ConstantTable.GetInt(165715))
						FirstPointsFragment.PromptPointName();
					else if (((int)SurveyDataFlags & Surveying.ConstantTable.GetInt(165719)) == Surveying.ConstantTable.GetInt(165723))
						SecondPointsFragment.PromptPointName();
					else if (((int)SurveyDataFlags & Surveying.ConstantTable.GetInt(165727)) == Surveying.ConstantTable.GetInt(165731) 
                             || ((int)SurveyDataFlags & Surveying.ConstantTable.GetInt(165735)) == Surveying.ConstantTable.GetInt(165739) 
                             || ((int)SurveyDataFlags & Surveying.ConstantTable.GetInt(165743)) == Surveying.ConstantTable.GetInt(165747))
						FieldBookPage.ShowNamePrompt();
					else if (((int)SurveyDataFlags & Surveying.ConstantTable.GetInt(165751)) == Surveying.ConstantTable.GetInt(165755))
						FirstPointsFragment.PromptPointName();
				}
				else if (position == Surveying.ConstantTable.GetInt(165759))
					OpenPageActivity();
				else if (position == Surveying.ConstantTable.GetInt(165763) || position == Surveying.ConstantTable.GetInt(165767))
				{
					// MapPageIndex turns the indicator's page into the index the switch below
					// uses: 0 for the first points page, 1 for the field book, 2 for the second
					// points page and 3 for codes.
					int curItemIdx = MapPageIndex(((TabPageIndicator)Indicator).CurrentPage);
					// This table-derived state stays in place when no flag test matches or when
					// the page index falls outside 0 to 3.
					AdvanceListViewAdapter.AdapterState adapterState = (AdvanceListViewAdapter.AdapterState)Surveying.ConstantTable.GetInt(165771);
					if (((int)SurveyDataFlags & Surveying.ConstantTable.GetInt(165775)) == Surveying.ConstantTable.GetInt(165779) 
                        || ((int)SurveyDataFlags & Surveying.ConstantTable.GetInt(165783)) == Surveying.ConstantTable.GetInt(165787))
					{
						switch (curItemIdx)
						{
							case 0: 
								adapterState = FirstPointsFragment.PointsAdapter.State; 
								break;
							case 1: 
								adapterState = FieldBookPage.BookAdapter.State; 
								break;
							case 2: 
								adapterState = SecondPointsFragment.PointsAdapter.State; 
								break; 
							case 3: 
								adapterState = CodesPage.Adapter.State; 
								break;
							default: 
								break;
						}
					}
					else if (((int)SurveyDataFlags & Surveying.ConstantTable.GetInt(165791)) == Surveying.ConstantTable.GetInt(165795))
						adapterState = FirstPointsFragment.PointsAdapter.State;

					else if (((int)SurveyDataFlags & Surveying.ConstantTable.GetInt(165799)) == Surveying.ConstantTable.GetInt(165803))
						adapterState = SecondPointsFragment.PointsAdapter.State;

					else if (((int)SurveyDataFlags & Surveying.ConstantTable.GetInt(165807)) == Surveying.ConstantTable.GetInt(165811) 
                        || ((int)SurveyDataFlags & Surveying.ConstantTable.GetInt(165815)) == Surveying.ConstantTable.GetInt(165819) 
                        || ((int)SurveyDataFlags & Surveying.ConstantTable.GetInt(165823)) == Surveying.ConstantTable.GetInt(165827))
						adapterState = FieldBookPage.BookAdapter.State;

					else if (((int)SurveyDataFlags & Surveying.ConstantTable.GetInt(165831)) == Surveying.ConstantTable.GetInt(165835))
						adapterState = FirstPointsFragment.PointsAdapter.State;

					// The chosen adapter's state alone decides between returning the selection and
					// asking before leaving the tab.
					if ((int)adapterState == Surveying.ConstantTable.GetInt(165839))
						FinishWithSelection();
					else
						ConfirmLeaveTab();
				}
				else if (position == Surveying.ConstantTable.GetInt(165843))
				{
					int curItemIdx = MapPageIndex(((TabPageIndicator)Indicator).CurrentPage);

					if ((int)ActiveSelectionMode == Surveying.ConstantTable.GetInt(165847))
					{
						if (curItemIdx == 0)
							FirstPointsFragment.ShowMultiSelectMenu();
						else if (curItemIdx == Surveying.ConstantTable.GetInt(165851))
						{
							SecondPointsFragment.ShowMultiSelectMenu();
						}
					}
					else if ((int)ActiveSelectionMode == Surveying.ConstantTable.GetInt(165855))
					{
						// The count keeps this table default when the current page is neither
						// points page, and it is then compared with the threshold below.
						int cnt = Surveying.ConstantTable.GetInt(165859);
						if (curItemIdx == 0)
							cnt = FirstPointsFragment.PointsAdapter.CheckedItems.Count;
						else if (curItemIdx == Surveying.ConstantTable.GetInt(165863))
							cnt = SecondPointsFragment.PointsAdapter.CheckedItems.Count;

						if (cnt > Surveying.ConstantTable.GetInt(165867))
						{
							// A toast shows one of the page titles. Then the file dialog opens on
							// a folder path built from two string table entries, each followed by
							// the directory separator, and its answer comes back under
							// CopyPointsFileRequest.
							MIRITIA.Core.Toast.MakeText(this, PageTitles[Surveying.ConstantTable.GetInt(165871)], (ToastLength)Surveying.ConstantTable.GetInt(165875)).Show();

							MainActivity.AppActivity.DoOpenFileDialog(this,
								string.Concat(Surveying.StringTable.GetString2(14410), Surveying.CommandLineInvoker.DirectorySeparator,
								Surveying.StringTable.GetString2(3921), Surveying.CommandLineInvoker.DirectorySeparator),
								CopyPointsFileRequest, Surveying.ConstantTable.GetInt(165879) != 0, Surveying.ConstantTable.GetInt(165883) != 0);
							return;
						}
					}
					else if ((int)ActiveSelectionMode == Surveying.ConstantTable.GetInt(165887))
					{
						if (curItemIdx == 0)
							FirstPointsFragment.StartCloudShare();
						else if (curItemIdx == Surveying.ConstantTable.GetInt(165891))
							SecondPointsFragment.StartCloudShare();

						// The selection mode is reset after the share starts, even when the
						// current page is neither points page.
						ActiveSelectionMode = (MultiSelectCommand)Surveying.ConstantTable.GetInt(165895);
					}
				}
			}
		}
	}
}
