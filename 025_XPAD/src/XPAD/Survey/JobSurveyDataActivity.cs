/*
 * Shows a job's survey data in tabbed pages and sets up a bottom button bar whose buttons depend
 * on the import mode passed in through the intent. OnCreate reads the mode flags and derives the
 * view-only state, then fills the bar and registers the activity as its listener. It then takes
 * the shared document from the main activity and calls InitializePages. OnResume and OnPause keep
 * the selected tab in a static index and switch the direction sensor on and off. OnDestroy
 * optionally sorts the topo points, then shuts down and disposes whichever page fragments exist.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using MIRITIA;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using Surveying;
using MIRITIA.Instruments.GPS;
using BrileDex;
using Android.Support.V4.App;
using Android.Graphics;

namespace XPAD.Survey
{
	[Activity(Label = "JobSurveyData")]
	public partial class JobSurveyDataActivity : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener
	{
		const short
			BtnBackCode		= 0,
			BtnOptionCode	= 1,
			BtnDeleteCode	= 2,
			BtnAddCode		= 3;

		/// <summary>
		/// Several values overlap (OK equals DELETE at 2, SEARCH equals OPTION at 1), so each
		/// constant names only a bar position, and which icon sits there depends on the layout
		/// OnCreate built.
		/// </summary>
		public const short
			BOTTOMBAR_BTN_BACK		= 0,
			BOTTOMBAR_BTN_OPTION	= 1,
			BOTTOMBAR_BTN_DELETE	= 2,
			BOTTOMBAR_BTN_ADD		= 3,
			BOTTOMBAR_BTN_OK		= 2,
			BOTTOMBAR_BTN_SEARCH	= 1,
			BOTTOMBAR_BTN_OKTRANSF 	= 4;

		/// <summary>
		/// Intent extra key; the value is read as a short and cast to JobSurveyDataType, and Points
		/// is used when the extra is absent.
		/// </summary>
		public const string PARAM_JOBSURVEYDATA_TYPE	= "_type";

		public string[] Pages;

		internal short
			AddTopoPointRequest,
			EditPointRequest,
			MeasureElevationRequest,
			ShareFileRequest,
			AddNoteRequest,
			EditNoteRequest,
			ThirdFlagCode,
			FieldbookSettingsRequest,
			FieldbookRefreshRequest,
			ShiftBaseRequest,
			ThirdCountCode,
			AddSecondListPointRequest,
			EditReferencePointRequest,
			AddCodeRequest,
			CodeSelectionRequest,
			CodeTextRequest,
			CodeLabelRequest,
			CodeResetRequest,
			CodeFilterRequest,
			CodeClearRequest,
			CodeNameRequest,
			CodeSearchRequest,
			PagedTextRequest,
			GfdImportRequest,
			CopyPointsFileRequest,
			CloudConnectRequest;

		internal TopoPointsFragment
			FirstPointsFragment;

		internal FieldBookFragment
			FieldBookPage;

		internal TopoPointsFragment
			SecondPointsFragment;

		internal CodesFragment
			CodesPage;

		internal CommandLineInvoker
			SurveyData;

		internal JobSurveyDataType
			SurveyDataFlags;

		/// <summary>
		/// True only when every bit of ImportModeErrorNo is set; it decides whether the options or
		/// the ok button is added.
		/// </summary>
		internal bool
			IsViewOnly = false;

		/// <summary>
		/// When true, OnDestroy sorts the document's topo points by date before the fragments are
		/// released.
		/// </summary>
		bool
			ShouldSortTopoPoints = false;

		internal MultiSelectCommand
			ActiveSelectionMode;

		internal string[]
			PageTitles;

		/// <summary>
		/// Static, so the tab index outlives this instance: OnPause stores it and the next OnResume
		/// restores it, even in a new activity.
		/// </summary>
		internal static int SavedPageIndex;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// Loaded before the mode branches, which index this array with string resource ids to
			// pick the bar title.
			PageTitles = LanguageManager.LoadStrings(Resource.String.MIRITIA_JSDA);

			SetContentView(Resource.Layout.CentralContainerBottomBar);

			SurveyDataFlags = 
				(JobSurveyDataType)Intent.GetShortExtra(
					PARAM_JOBSURVEYDATA_TYPE,
					(short)JobSurveyDataType.Points);

			// Mask equality means a flags value carrying only some of ImportModeErrorNo's bits
			// stays editable.
			IsViewOnly = ((SurveyDataFlags & JobSurveyDataType.ImportModeErrorNo) == JobSurveyDataType.ImportModeErrorNo);

			// Branches are tried in order and only the first match runs; if no mode matches, no
			// title or buttons are set, yet the listener is still registered.
			if ((SurveyDataFlags & JobSurveyDataType.ImportModeNew) == JobSurveyDataType.ImportModeNew)
			{
				AppBar.Title = PageTitles[Resource.String.MIRITIA_JSDA_TITOBRIMPORT];
				// Five buttons at positions 0 to 4, matching the BOTTOMBAR_BTN constants.
				BottomBar.AddButton(Resource.Drawable.back20_h); //0
				BottomBar.AddButton(Resource.Drawable.options20_h); //1
				BottomBar.AddButton(Resource.Drawable.del20_h);//2
				BottomBar.AddButton(Resource.Drawable.add20_h);//3
				BottomBar.AddButton(Resource.Drawable.ok20_h); //4

				// Hides position 1 (the options icon) and position 2 (the delete icon), leaving
				// back, add and ok visible.
				BottomBar.SetButtonVisibility(BOTTOMBAR_BTN_SEARCH, ViewStates.Invisible);
				BottomBar.SetButtonVisibility(BOTTOMBAR_BTN_OK, ViewStates.Invisible);
			}
			else if ((SurveyDataFlags & JobSurveyDataType.ImportModeNo) == JobSurveyDataType.ImportModeNo)
			{
				AppBar.Title = PageTitles[Resource.String.MIRITIA_JSDA_TITOBR];
				BottomBar.AddButton(Resource.Drawable.back20_h); //0
				// The bar is built by appending, so positions shift: view-only gives back 0, add
				// 1, ok 2; otherwise back 0, options 1, add 2.
				if (!IsViewOnly) BottomBar.AddButton(Resource.Drawable.options20_h); //1
				BottomBar.AddButton(Resource.Drawable.add20_h);//2
				if (IsViewOnly) BottomBar.AddButton(Resource.Drawable.ok20_h); //4
			}
			else if ((SurveyDataFlags & JobSurveyDataType.ImportModeReplace) == JobSurveyDataType.ImportModeReplace)
			{
				AppBar.Title = PageTitles[Resource.String.MIRITIA_JSDA_TITOBR];
				BottomBar.AddButton(Resource.Drawable.back20_h); //0
				if (!IsViewOnly) BottomBar.AddButton(Resource.Drawable.options20_h); //1
				BottomBar.AddButton(Resource.Drawable.add20_h);//2
				if (IsViewOnly) BottomBar.AddButton(Resource.Drawable.ok20_h); //4
			}
			else if (((SurveyDataFlags & JobSurveyDataType.ImportModePoints) == JobSurveyDataType.ImportModePoints) ||
					 ((SurveyDataFlags & JobSurveyDataType.ImportModePointsApp) == JobSurveyDataType.ImportModePointsApp))
			{
				AppBar.Title = PageTitles[Resource.String.MIRITIA_JSDA_TITPTOSAPP];
				BottomBar.AddButton(Resource.Drawable.back20_h); //0
				if (!IsViewOnly) BottomBar.AddButton(Resource.Drawable.options20_h); //1
				BottomBar.AddButton(Resource.Drawable.add20_h);//2
				if (IsViewOnly) BottomBar.AddButton(Resource.Drawable.ok20_h); //4
			}
			else if (((SurveyDataFlags & JobSurveyDataType.ImportModeLines) == JobSurveyDataType.ImportModeLines) ||
					 ((SurveyDataFlags & JobSurveyDataType.ImportModeLinesApp) == JobSurveyDataType.ImportModeLinesApp))
			{
				AppBar.Title = PageTitles[Resource.String.MIRITIA_JSDA_TITLTOSAPP];
				BottomBar.AddButton(Resource.Drawable.back20_h); //0
				if (!IsViewOnly) BottomBar.AddButton(Resource.Drawable.options20_h); //1
				BottomBar.AddButton(Resource.Drawable.add20_h);//2
				if (IsViewOnly) BottomBar.AddButton(Resource.Drawable.ok20_h); //4
			}
			else if (((SurveyDataFlags & JobSurveyDataType.ImportModeNetworks) == JobSurveyDataType.ImportModeNetworks) ||
					 ((SurveyDataFlags & JobSurveyDataType.ImportModePolygonTopoLines) == JobSurveyDataType.ImportModePolygonTopoLines) ||
					 ((SurveyDataFlags & JobSurveyDataType.ImportModeNetworksApp) == JobSurveyDataType.ImportModeNetworksApp))
			{
				AppBar.Title = PageTitles[Resource.String.MIRITIA_JSDA_TITPTORTOSAPP];
				BottomBar.AddButton(Resource.Drawable.back20_h); //0
				if (!IsViewOnly) BottomBar.AddButton(Resource.Drawable.options20_h); //1
				BottomBar.AddButton(Resource.Drawable.add20_h);//2
				if (IsViewOnly) BottomBar.AddButton(Resource.Drawable.ok20_h); //4
			}
			else if ((SurveyDataFlags & JobSurveyDataType.ImportModeAlphaNum) == JobSurveyDataType.ImportModeAlphaNum)
			{
				// Same five-button layout as the new-import mode, but only position 1 is hidden.
				AppBar.Title = PageTitles[Resource.String.MIRITIA_JSDA_TITALPHA];
				BottomBar.AddButton(Resource.Drawable.back20_h); //0
				BottomBar.AddButton(Resource.Drawable.options20_h); //1
				BottomBar.AddButton(Resource.Drawable.del20_h);//2
				BottomBar.AddButton(Resource.Drawable.add20_h);//3
				BottomBar.AddButton(Resource.Drawable.ok20_h); //4

				BottomBar.SetButtonVisibility(BOTTOMBAR_BTN_SEARCH, ViewStates.Invisible);
			}

			BottomBar.RegisterBarListener(this);

			// Shared document of the main activity; OnDestroy clears this reference once the pages
			// are gone.
			SurveyData = MainActivity.AppActivity.Document;

			InitializePages();
		}

		protected override void OnResume()
		{
			base.OnResume();

			// Restores the tab saved in OnPause, then refreshes only the point list on the visible
			// logical page; page 0 is the first list.
			Indicator.SetCurrentItem(SavedPageIndex);

			int page = MapPageIndex(Indicator.CurrentPage);
			if (page == 0)
			{
				if (FirstPointsFragment != null) FirstPointsFragment.RefreshListState();
			}
			else if ((page == ResourceIds.GetInt(165671)) && (SecondPointsFragment != null))
				SecondPointsFragment.RefreshListState();

            // Paired with the deactivation in OnPause so the sensor runs only while this screen is
            // in front.
            MainActivity.AppActivity.ActivateDirectionSensor();
        }

		protected override void OnPause()
		{
			base.OnPause();
			MainActivity.AppActivity.DeactivateDirectionSensor();
			// Read after base.OnPause, while the indicator still holds the current tab.
			SavedPageIndex = Indicator.CurrentPage;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (ShouldSortTopoPoints)
			{
				TTopoPointsSortClassDate sorter = new TTopoPointsSortClassDate();
				// A nonzero stored setting selects descending date order.
				sorter.bDesc = ResourceIds.GetInt(165675) != 0;
				SurveyData.Survey.TopoPoints.Sort(sorter);
			}

			if (FirstPointsFragment != null)
			{
				// Each list shuts down GPS with its own stored setting as the flag, and is skipped
				// if it was never created.
				FirstPointsFragment.ShutdownGps(ResourceIds.GetInt(165679) != 0);
				FirstPointsFragment.Dispose();
			}

			if (FieldBookPage != null)
			{
				// The surface index is destroyed before the page is disposed; a page without a
				// surface is still disposed.
				if (FieldBookPage.Surface != null)
					FieldBookPage.Surface.DestroyIndex();
				FieldBookPage.Dispose();
			}

			if (SecondPointsFragment != null)
			{
				SecondPointsFragment.ShutdownGps(ResourceIds.GetInt(165683) != 0);
				SecondPointsFragment.Dispose();
			}

			if (CodesPage != null) CodesPage.Dispose();

			SurveyData = null;
		}
	}
}
