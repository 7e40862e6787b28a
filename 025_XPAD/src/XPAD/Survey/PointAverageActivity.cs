/*
 * Screen that averages one temporary topographic point and hands it back to the caller. OnCreate
 * takes the first entry of the survey's temporary point list and then empties that list. With no
 * point it cancels at once; otherwise it shows a single page holding a cached averaging fragment.
 * OK writes the averaged values into the point, saves the measures and puts the point back as the
 * only temporary entry. The result then carries a flag saying whether the point stayed near its
 * starting position. A child screen with request code 1 can also replace one fieldbook measure.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;

using Surveying;

namespace XPAD.Survey
{
	[Activity (Label = "PointAverageActivity")]			
	public class PointAverageActivity : BaseTabFormActivity, ToolBar.IOnBarListener
	{
		public const String PARAM_REGENCAD = "_regenCAD";

		internal const short PageCount = 2;

		const short PG_POINT = 0;
		const short PG_TARGET = 1;

		const short MENU_DIALOG_USE_PREDEF = 0;

		/// <summary>
		/// Starts as a placeholder and is replaced in LoadPages; its length is the adapter's page
		/// count.
		/// </summary>
		string[] _titles;
		/// <summary>
		/// Created once by TabPageAdapter.GetItem and reused by the bar handler, OnActivityResult
		/// and OnDestroy.
		/// </summary>
		internal TopoPoint_PageAverageFragment pageFragment;

		TTopoPoint pt;
		CommandLineInvoker _appState;
		XYZPoint initialTopoPos;
		internal string[] languageStrings;

		public PointAverageActivity ()
		{
			this._titles = new string[]{ "GPA001" };
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			// Must load before InitilizePages, which indexes these strings for the app bar title
			// and the page title.
			languageStrings = LanguageManager.LoadStrings (GPALangData.GPA_STRINGS);

			SetContentView(Resource.Layout.adjradialpage);

			_appState = MainActivity.AppActivity.Document;
			pt = _appState.Survey.GetTmpTopoPointObj (0);

			// The list is cleared before the null check, so it is empty on both paths; OK refills
			// it on success.
			_appState.Survey.ClearTmpTopoPointList ();

			if (pt == null) 
			{
				SetResult (Result.Canceled);	
				Finish ();
				return;
			}
			else 
			{
				// Kept so OK can measure how far averaging moved the point.
				initialTopoPos = pt.PointPosition;
				InitilizePages ();
			}
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();

			if (pageFragment != null)
				pageFragment.Dispose ();
		}

		void InitilizePages()
		{
			AppBar.Title = languageStrings [ResourceIds.GetInt (49560)] + " " + pt.PointName + " ";

			BottomBar.AddButton (BottomBarButton.Cancel);
			BottomBar.AddButton (BottomBarButton.OK);
			BottomBar.AddButton (BottomBarButton.Option);
			BottomBar.RegisterBarListener (this);

			LoadPages ();
		}

		void LoadPages()
		{
			// After this the adapter reports exactly one page.
			this._titles = new string[]{ languageStrings [1] };

			PageAdapter = new TabPageAdapter (SupportFragmentManager, this);
			PageControl = FindViewById<AdvanceViewPager> (Resource.Id.pager);

			PageControl.Adapter = PageAdapter;
			PageControl.OffscreenPageLimit = PageCount;

			Indicator = FindViewById<TabPageIndicator> (Resource.Id.indicator);
			Indicator.SetViewPager (PageControl);
			((TabPageIndicator)Indicator).Visibility = Android.Views.ViewStates.Gone;
		}

		protected override void OnActivityResult (int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);

			if(requestCode == 1)
			{
				if(resultCode == Result.Ok && data != null)
				{
					// The child screen is expected to leave its edited measure as temporary entry
					// 0; the list is emptied right after it is read.
					FieldbookBase measure = _appState.Survey.GetTmpMeasureObj(0);
					_appState.Survey.ClearTmpMeasureList();

					// The measure is matched by its DataFlags, and the fieldbook is changed only
					// when an index of 0 or more is found.
					int measureIndex = _appState.Survey.GetMeasureIndex(measure.DataFlags);
					if(measureIndex > -1)
					{
						_appState.Survey.Fieldbook[measureIndex] = (CadEntity)measure;
						pageFragment.LoadMeasures();
					}
				}
			}
		}

		public void OnBarItemClicked (ToolBar sender, int position)
		{
			if (sender == BottomBar) 
			{
				// Positions follow the AddButton order: 0 is Cancel and 1 is OK.
				switch (position) 
				{
				case 0:
					SetResult (Result.Canceled);
					Finish ();	
					break;
				case 1:
					// The point takes the fragment's averaged position, geodetic flag and GPS
					// position before the fragment saves its measures.
					pt.PointPosition = pageFragment.AveragePoint;
					pt.GPSData = pageFragment.UseGeodeticFormat;
					pt.PointGPSPosition = pageFragment.AverageGps;

					bool useRadial = true;

					XYZPoint finaTopoPos =  pageFragment.AveragePoint;

					double dist  = MIRITIA.Core.Maths.Distance2D (initialTopoPos, finaTopoPos);

					// The limit is strict. A start at (0,0) and an average at (0.03,0.04) give a
					// distance of exactly 0.05, so useRadial stays true; any larger move sets it
					// to false.
					if ( dist > 0.05 ) {
						useRadial = false;
					}
						
					pageFragment.SaveMeasures ();

					Intent data = new Intent ().PutExtra(TopoPoint_PageAverageFragment.PARAM_USERADIAL, useRadial);

					// The caller reads the updated point back as temporary entry 0.
					_appState.Survey.ClearTmpTopoPointList();
					_appState.Survey.AddTmpTopoPointObj(pt);

					SetResult (Result.Ok,data);
					Finish ();
					break;
				}//switch
			}//if
		}

		public class TabPageAdapter : Android.Support.V4.App.FragmentPagerAdapter, TitleProvider
		{
			PointAverageActivity activityParent;

			public TabPageAdapter (Android.Support.V4.App.FragmentManager fm, PointAverageActivity activity)
				:base(fm) {
				this.activityParent = activity;
			}
			public override Android.Support.V4.App.Fragment GetItem (int position)
			{
				Android.Support.V4.App.Fragment fragment = null;
				// With one title, only position 0 is expected. The fragment is cached on the
				// activity, so a repeat request returns the same instance.
				switch (position) {
				case PG_POINT:
					if (activityParent.pageFragment == null) {
						activityParent.pageFragment = new TopoPoint_PageAverageFragment (activityParent, activityParent.pt, null, activityParent.languageStrings);
					}
					fragment = activityParent.pageFragment;
					break;
				default:
					fragment = new Android.Support.V4.App.Fragment ();
					break;
				}

				return fragment;
			}

			public override int Count{
				get {
					return activityParent._titles.Length;
				}
			}

			#region TitleProvider
			public string GetTitle (int position) {  
				// The modulo keeps any position inside the title array, and the title is shown in
				// upper case.
				return activityParent._titles [position % activityParent._titles.Length].ToUpper();
			}

			public bool IsVisible(int position)
			{
				return false;
			}
			#endregion
		}
	}
}
