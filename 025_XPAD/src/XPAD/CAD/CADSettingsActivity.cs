using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using MIRITIA;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using System;
using Uri = Android.Net.Uri;

namespace XPAD.CAD
{
	[Activity(Label = "CADSettingsActivity")]
	public class CADSettingsActivity : BaseTabFormActivity, ViewPager.IOnPageChangeListener, IOnBarListener
	{
		#region Members
		#region Constants

		private const int Main_Page = 0;
		private const int Survey_Page = 1;
		private const int Points_Page = 2;
		private const int CAD_Page = 3;

		#endregion Constants

		public string[] Pages = new string[4], Menus = new string[3];
		internal CADSettingsPageMainFragment MainFragment;
		internal CADSettingsPageSurveyFragment SurveyFragment;
		internal CADSettingsPagePointsFragment PointsFragment;
		internal CADSettingsPageCADFragment CadFragment;
		internal string[] Strings;
		internal ColorDialog ColorPicker;

		#endregion Members

		#region Methods

		/// <summary>
		/// Create the activity
		/// </summary>
		/// <param name="bundle">Bundle that contains the information to initialize</param>
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.CADSettings);
			Strings = LanguageManager.LoadStrings("XCad4DSettings.xml");

			// Set the app title
			AppBar.Title = Strings[0];
			// Pages and Menus are written by index into the slots they are declared with; Strings
			// must hold at least 17 entries for these reads.
			Pages[Main_Page] = Strings[8];
			Pages[Survey_Page] = Strings[9];
			Pages[Points_Page] = Strings[10];
			Pages[CAD_Page] = Strings[11];
			Menus[0] = Strings[13];
			Menus[1] = Strings[14];
			Menus[2] = Strings[16];

			//Add the buttons of the toolbar
			BottomBar.AddButtonWithImage(Resource.Drawable.exit_picture, "Exit");
			BottomBar.AddButtonWithImage(Resource.Drawable.menu_picture, "Menu");
			BottomBar.AddButtonWithImage(Resource.Drawable.save_picture, "Save");

			BottomBar.RegisterBarListener(this);
			// The settings screen keeps this button visible regardless of the page selected.
			BottomBar.SetButtonVisibility(7011, ViewStates.Visible);

			//Configure the paginator
			this.PageAdapter = new TabPageSettingsAdapter(this.SupportFragmentManager, this);
			this.PageControl = FindViewById<AdvanceViewPager>(Resource.Id.view_pager);
			this.PageControl.Adapter = this.PageAdapter;
			((AdvanceViewPager)this.PageControl).PagerEnabled = true;

			this.Indicator = (PageIndicator)(TabPageIndicator)this.FindViewById(Resource.Id.indicator);
			this.Indicator.SetViewPager(this.PageControl);
			((TabPageIndicator)this.Indicator).SetOnPageChangeListener(this);
			((TabPageIndicator)this.Indicator).Visibility = ViewStates.Visible;

			// Initializing the color dialog
			ColorPicker = new ColorDialog(this, Resources.GetDrawable(Resource.Drawable.accept), Resource.Color.xpad_orange_selection);
			// The chosen colour is applied only while the CAD page is showing; picks made on other
			// pages are dropped.
			ColorPicker.OnSelectedColor += new ColorDialog.EventHandler_SelectedColor(ODcolor_OnSelectedColor);
		}

		/// <summary>
		/// Actions to take if the page has been selected
		/// </summary>
		/// <param name="iPage">Number of the page</param>
		public void OnPageSelected(int iPage)
		{
			AppBar.Title = Pages[iPage];
			// The button hidden here is shown again on every page other than the main one.
			if (iPage == 0)
			{
				BottomBar.SetButtonVisibility(7009, ViewStates.Gone);
			}
			else
			{
				BottomBar.SetButtonVisibility(7009, ViewStates.Visible);
			}
		}

		/// <summary>
		/// Configuration method
		/// </summary>
		/// <param name="newConfig">New configuration found</param>
		public override void OnConfigurationChanged(Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);
		}

		public void OnPageScrolled(int p0, float p1, int p2)
		{
		}

		public void OnPageScrollStateChanged(int p0)
		{
		}

		/// <summary>
		/// There is a click on the toolbar
		/// </summary>
		/// <param name="sender">Object that emitted the event</param>
		/// <param name="position">Position of the button</param>
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			//Check which toolbar has been clicked
			if (sender == BottomBar)
			{
				//Check the button that has been clicked
				switch (position)
				{
					// Exit steps back to the main page first, and only closes the activity with an
					// Ok result when already on it.
					case 0:
						//Go back if the selected page is not the main page
						if (((TabPageIndicator)Indicator).CurrentPage > 0)
						{
							this.Indicator.SetCurrentItem(0);
						}
						//Return ok and close the activity
						else
						{
							SetResult(Result.Ok);
							this.Finish();
						}

						break;
					case 2:
						//Info the system the current page has to be saved
						bool showMainPage = true;

						//Check which page is visible
						if (((TabPageIndicator)Indicator).CurrentPage == 1)
						{
							// These fragments are created lazily by the adapter, so a page's
							// fragment exists once the pager has built that page.
							SurveyFragment.SaveData();
						}
						else if (((TabPageIndicator)Indicator).CurrentPage == 2)
						{
							PointsFragment.SaveData();
						}
						else if (((TabPageIndicator)Indicator).CurrentPage == 3)
						{
							CadFragment.SaveData();
						}

						if (showMainPage)
						{
							//Return to the menu page
							Indicator.SetCurrentItem(0);
						}
						break;
				}
			}
		}

		private void ODcolor_OnSelectedColor(int opColor)
		{
			if (((TabPageIndicator)Indicator).CurrentPage == 3) // Page 3
			{
				if (CadFragment != null)
					CadFragment.ColorInput.Color = (short)opColor;
			}
		}

		#endregion Methods

		/// <summary>
		/// Adapter for the activity
		/// </summary>
		public class TabPageSettingsAdapter : FragmentPagerAdapter, TitleProvider
		{
			private CADSettingsActivity oAdapterActivity;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="fm">Fragment manager</param>
			/// <param name="mainActivity">Activity of the app</param>
			public TabPageSettingsAdapter(Android.Support.V4.App.FragmentManager fm, Android.App.Activity mainActivity)
				: base(fm)
			{
				oAdapterActivity = (CADSettingsActivity) mainActivity;
			}

			/// <summary>
			/// Get into the selected page
			/// </summary>
			/// <param name="position">Page</param>
			/// <returns>Fragment to go</returns>
			public override Android.Support.V4.App.Fragment GetItem(int position)
			{
				// Positions outside the four page constants return null.
				Android.Support.V4.App.Fragment retFragment = null;
				switch (position)
				{
					case Main_Page:
						// Each fragment is created once and kept on the activity, so the save and
						// colour handlers reach the same instance the pager shows.
						if (oAdapterActivity.MainFragment == null)
						{
							oAdapterActivity.MainFragment = new CADSettingsPageMainFragment(oAdapterActivity);
						}

						retFragment = oAdapterActivity.MainFragment;
						break;
					case Survey_Page:
						if (oAdapterActivity.SurveyFragment == null)
						{
							oAdapterActivity.SurveyFragment = new CADSettingsPageSurveyFragment(oAdapterActivity);
						}

						retFragment = oAdapterActivity.SurveyFragment;
						break;
					case Points_Page:
						if (oAdapterActivity.PointsFragment == null)
						{
							oAdapterActivity.PointsFragment = new CADSettingsPagePointsFragment(oAdapterActivity);
						}

						retFragment = oAdapterActivity.PointsFragment;
						break;
					case CAD_Page:
						if (oAdapterActivity.CadFragment == null)
						{
							oAdapterActivity.CadFragment = new CADSettingsPageCADFragment(oAdapterActivity);
						}

						retFragment = oAdapterActivity.CadFragment;
						break;
				}

				return retFragment;
			}

			/// <summary>
			/// Get the number of pages configured
			/// </summary>
			public override int Count
			{
				get
				{
					// The page count follows the Pages array, so it must match the four cases
					// handled in GetItem.
					return oAdapterActivity.Pages.Length;
				}
			}

			/// <summary>
			/// Get the title of the page in a position
			/// </summary>
			/// <param name="position">Position from zero</param>
			/// <returns>Title of the position</returns>
			public string GetTitle(int position)
			{
				// The modulo keeps any position inside the Pages array; it divides by zero if
				// Pages is empty.
				return oAdapterActivity.Pages[position % oAdapterActivity.Pages.Length].ToUpper();
			}

			/// <summary>
			/// Check if a page is visible
			/// </summary>
			/// <param name="position">Position of the page (0 based)</param>
			/// <returns>true if it is visible, false if it is not</returns>
			public bool IsVisible(int position)
			{
				// Every page is always reported as visible.
				return true;
			}
		}
	}
}
