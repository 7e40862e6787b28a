/*
 * Lets the user edit the survey's average elevation and scale factor settings on two tab pages,
 * then save them into the shared Document's survey config. OnCreate loads localized strings, sets
 * the layout and calls SetUp, which builds the bottom bar and the tab pager. TabPageAdapter
 * creates the page fragments on demand and stores them in the activity's fields, where ActionOK
 * and ActionBack read their inputs. Bottom bar clicks go through OnBarItemClicked, which either
 * navigates back or saves, asking for confirmation first when a setting switch is on.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using Android.Support.V4.App;
using XPAD;
using Android.Support.V4.View;
using XPADImpExp;
using Surveying;

namespace XPAD.CoordSystems
{
	// ------------------------------------------------------------
	/// <summary>Implements activity for change TPS coeff
	/// of project. </summary>
	// ------------------------------------------------------------
	[Activity(Label = "TPSCoeff")]
	public partial class TPSCoeffActivity : BaseTabFormActivity, ToolBar.IOnBarListener
	{
		/// <summary>
		/// Tab positions used both by the adapter's GetItem and by the page checks in ActionBack
		/// and ActionOK.
		/// </summary>
		internal const short FirstTabIndex = 0;
		internal const short SecondTabIndex = 1;
		/// <summary>
		/// Positions compared in OnBarItemClicked; any other position falls through the switch with
		/// no action.
		/// </summary>
		const short TOCK_GENERAL = 0;
		const short TOCK_PROCEDURE = 1;
		/// <summary>
		/// Filled in SetUpTabPager before the adapter is attached, because the adapter's Count and
		/// GetTitle read it.
		/// </summary>
		string[] mTabTitles;
		/// <summary>
		/// Created lazily by TabPageAdapter.GetItem, so it stays null until the pager first asks
		/// for that page.
		/// </summary>
		internal TPSCoeffActivity_Page1Fragment FirstPageFragment;
		internal TPSCoeffActivity_Page2Fragment SecondPageFragment;
		internal string[] LocalizedStrings;
		internal CommandLineInvoker Document;

		public TPSCoeffActivity() : base(AppBarOptions.None) { }

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// Must be loaded before SetUp, since SetUp and SetUpTabPager index it for the title
			// and tab names.
			LocalizedStrings = LanguageManager.LoadStrings(APP_NAME_TPSCOEFF);

			SetContentView(Resource.Layout.TPSCoeffActivity);

			SetUp();

		} // OnCreate
		// ------------------------------------------------------------

		protected override void OnDestroy()
		{
			base.OnDestroy();

			// The null checks cover a page the pager never requested.
			if (FirstPageFragment != null) { FirstPageFragment.Dispose(); }
			if (SecondPageFragment != null) { SecondPageFragment.Dispose(); }

		} // OnDestroy
		// ------------------------------------------------------------

		public void OnBarItemClicked(ToolBar sender, int position)
		{
			if (sender == BottomBar)
			{
				switch (position)
				{
					case TOCK_GENERAL:
						ActionBack();
						break;
					case TOCK_PROCEDURE:
						// With either switch on, saving waits for a yes/no dialog whose callback
						// saves only on Yes; with both off it saves at once.
						if (FirstPageFragment.enableSwitchInput.SwitchComponent.Checked ||
								FirstPageFragment.scaleSwitchInput.SwitchComponent.Checked)
						{
							string prompt = LocalizedStrings[M.ATTENZIONE] + Common.CR + LocalizedStrings[M.COEFFICIENTI_MODIFICATI] + Common.CR + LocalizedStrings[M.NUOVO_CALCOLO_PUNTI] + Common.CR + LocalizedStrings[M.PUNTI_DA_RICALCOLARE] + Common.CR + LocalizedStrings[M.CONFERMA];
							Messages.MessageInformationYesNo(this, MainActivity.APP_NAME, prompt, this.MessageProc_CloseYesNo);
						}
						else
						{
							ActionOK();
						}
						break;
				}
			}

		} // OnBarItemClicked
		// ------------------------------------------------------------

		private void MessageProc_CloseYesNo(Messages.DialogButton dlgButton)
		{
			// Any other answer just closes the dialog, leaving the activity open and nothing
			// saved.
			if (dlgButton == Messages.DialogButton.Yes)
			{
				ActionOK();
			}

		} // MessageProc_CloseYesNo
		// ------------------------------------------------------------

		private void SetUp()
		{
			Document = MainActivity.AppActivity.Document;

			// Preset the title with the page name
			AppBar.Title = LocalizedStrings[M.INTESTAZIONE];

			BottomBar.AddButton(BottomBarButton.Back);

			BottomBar.AddButton(BottomBarButton.Save);

			BottomBar.AddButton(BottomBarButton.MENU_MAP_LEFT);

			BottomBar.AddButton(BottomBarButton.Edit);

			// Routes bar clicks to this activity's OnBarItemClicked.
			BottomBar.RegisterBarListener(this);

			SetUpTabPager();

		} // SetUp
		// ------------------------------------------------------------

		private void SetUpTabPager()
		{
			mTabTitles = new string[] { LocalizedStrings[M.GENERALE], LocalizedStrings[M.PROCEDURA] };

			PageAdapter = new TabPageAdapter(SupportFragmentManager, this);

			PageControl = FindViewById<AdvanceViewPager>(Resource.Id.TPSCoeffActivity_xml_avp);

			PageControl.Adapter = PageAdapter;

			((AdvanceViewPager)PageControl).PagerEnabled = true;

			Indicator = FindViewById<TabPageIndicator>(Resource.Id.TPSCoeffActivity_xml_tpi);

			// The indicator is hidden, but it is still bound here because GetCurrentPage and
			// SetCurrentItem go through it.
			Indicator.SetViewPager(PageControl);

			((TabPageIndicator)Indicator).Visibility = ViewStates.Gone;
		}
		// ------------------------------------------------------------

		internal int GetCurrentPage()
		{
			return ((TabPageIndicator)Indicator).CurrentPage;
		}
		// ------------------------------------------------------------

		private void ActionBack()
		{
			// On the first tab, back leaves with Result.FirstUser and writes nothing; on the
			// PAGE_HEADER page it moves the pager to PAGE_DATA instead.
			int currentIndex = GetCurrentPage();

			if (currentIndex == FirstTabIndex)
			{
				// si torna indietro solo come nuovo alla home page
				SetResult(Result.FirstUser);

				// Esce senza salvare
				this.Finish();

			}
			else if (currentIndex == PAGE_HEADER)
			{
				if (currentIndex > PAGE_HEADER)
				{
					currentIndex -= PAGE_HEADER + 1;
				}

				Indicator.SetCurrentItem(PAGE_DATA);
			}

		} // ActionBack
		// ------------------------------------------------------------

		private void ActionOK()
		{
			int currentIndex = GetCurrentPage();

			if (currentIndex == FirstTabIndex)
			{
				// Each setting takes its IsValue flag from a switch and its Value from an edit
				// field; the value is copied even when its switch is off.
				Document.SurveyConfig.AverageElevation.IsValue = FirstPageFragment.enableSwitchInput.SwitchComponent.Checked;
				Document.SurveyConfig.AverageElevation.Value = FirstPageFragment.distanceInput.EditComponent.Value;

				Document.SurveyConfig.ScaleFactor.IsValue = FirstPageFragment.scaleSwitchInput.SwitchComponent.Checked;
				Document.SurveyConfig.ScaleFactor.Value = FirstPageFragment.doubleButtonInput.EditComponent.Value;

				// The config is saved first, and the GPS points are recalculated only if the first
				// page recorded a value change.
				Document.SurveyConfig.Save(Document.mFileName);

				if (FirstPageFragment.valueChanged)
				{
					Document.Survey.CalculateGPSPoints(Document.mFileName);
				}

				SetResult(Result.Ok);

				// Esce salvando
				this.Finish();

			}
			else if (currentIndex == PAGE_HEADER)
			{
				// al click indietro se sono in pagina 2 pagina precedente
				FirstPageFragment.doubleButtonInput.EditComponent.Value = SecondPageFragment.ScaleFactorInput.EditComponent.Value;

				// passo alla pagina 1
				Indicator.SetCurrentItem(PAGE_DATA);
			}

		} // ActionOK
		// ------------------------------------------------------------

		public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
		{
			TPSCoeffActivity mAppCompatActivity;

			public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, TPSCoeffActivity activity) : base(fm)
			{
				mAppCompatActivity = activity;
			}

			/// <summary>
			/// Returning the activity's own fragment fields means ActionOK reads the same instances
			/// the pager shows; positions other than 0 and 1 get an empty Fragment.
			/// </summary>
			public override Android.Support.V4.App.Fragment GetItem(int position)
			{
				Android.Support.V4.App.Fragment myFragment = null;

				switch (position)
				{
					case FirstTabIndex:
						if (mAppCompatActivity.FirstPageFragment == null)
						{
							mAppCompatActivity.FirstPageFragment = new TPSCoeffActivity_Page1Fragment(mAppCompatActivity);
						}

						myFragment = mAppCompatActivity.FirstPageFragment;
						break;

					case SecondTabIndex:
						if (mAppCompatActivity.SecondPageFragment == null)
						{
							mAppCompatActivity.SecondPageFragment = new TPSCoeffActivity_Page2Fragment(mAppCompatActivity);
						}

						myFragment = mAppCompatActivity.SecondPageFragment;
						break;

					default:
						myFragment = new Android.Support.V4.App.Fragment();
						break;
				}

				return myFragment;

			} // GetItem
			// ------------------------------------------------------------

			public override int Count
			{
				// With the two titles set in SetUpTabPager, this gives two pages.
				get { return mAppCompatActivity.mTabTitles.Length; }
			}

			// --------------------------------------------------------

			public string GetTitle(int position)
			{
				// The modulo keeps the index in range: with two titles, position 3 maps to index
				// 1, whose title is shown in upper case.
				return (mAppCompatActivity.mTabTitles[position % mAppCompatActivity.mTabTitles.Length]).ToUpper();

			} // GetTitle
			// --------------------------------------------------------

			public bool IsVisible(int position)
			{
				// Every tab is reported visible.
				return true;

			} // IsVisible
			// --------------------------------------------------------

		} // TabPageAdapter
		// ------------------------------------------------------------

	} // TPSCoeffActivity	
}
