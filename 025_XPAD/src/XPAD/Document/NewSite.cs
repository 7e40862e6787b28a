/*
 * Collects a new site's name and position on two tabs and returns them to the caller as Intent
 * extras. OnCreate loads the labels and builds a ViewPager whose adapter creates the data and
 * position fragments and stores them on the activity. It also starts GPS updates, which a nested
 * listener writes into lastLocation. Save runs StoreNewSite, which checks the name, checks that no
 * job folder with that name exists under the folder given in the starting Intent, and asks for
 * confirmation when no fix is known. AcceptSiteName then packs the name, addresses and coordinates
 * into the result and finishes.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using Surveying;
using System.IO;

namespace XPAD.Document
{
	[Activity(Label = "NewSite")]
	public class NewSite : BaseTabFormActivity, ToolBar.IOnBarListener
	{
		/// <summary>
		/// Keys for the result extras holding the name, addresses and coordinates.
		/// PARAM_SITES_FOLDER is different: it is read from the Intent that started this activity.
		/// </summary>
		public const string PARAM_SITENAME = "_siteName";
		public const string PARAM_SITES_FOLDER = "_sitesFolder";

		public const string PARAM_SITEADDRESS1 = "_jobAddr1";
		public const string PARAM_SITEADDRESS2 = "_jobAddr2";

		public const string PARAM_SITELAT = "_jobLat";
		public const string PARAM_SITELON = "_jobLon";

		/// <summary>
		/// This array is static, so every instance shares it. OnCreate overwrites both titles from
		/// the loaded labels, and the array's length sets the number of tabs.
		/// </summary>
		public static string[] Pages = { "", "" };

		internal NewSiteDataFragment DataFragment = null;
		internal NewSitePosFragment PositionFragment = null;
		internal LocationManager locationManager = null;
		internal LocationListener locationListener = null;
		/// <summary>
		/// Holds the most recent fix. It is seeded from the last known location, replaced by the
		/// listener on each update, and cleared when GPS is off or missing.
		/// </summary>
		internal Android.Locations.Location lastLocation = null;
		/// <summary>
		/// Loaded in OnCreate. Indices 0-1 are the tab titles, 2 is the title, 3-7 are warning
		/// texts and 8 is the site name caption, so the array must hold at least nine strings.
		/// </summary>
		internal string[] Labels = null;

		public NewSite() : base(AppBarOptions.None) { }

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.NewSite);

			Labels = LanguageManager.LoadStrings(Resource.Array.NewSite);
			Pages[0] = Labels[0];
			Pages[1] = Labels[1];

			AppBar.Title = Labels[2];

			// Labels and Pages must be set before this, because the pager asks the adapter for
			// titles and fragments that read them.
			InitializePager();

			#region ToolBar

			BottomBar.AddButton(BottomBarButton.Back);
			BottomBar.AddButton(BottomBarButton.Save);
			BottomBar.AddButton(BottomBarButton.Next);

			#endregion

			BottomBar.RegisterBarListener(this);

			// Also called from OnResume. The manager and listener are created only once, but
			// updates are requested again on every call.
			StartLocationUpdates();
		}

		protected override void OnResume()
		{
			base.OnResume();

			Window.SetSoftInputMode(SoftInput.StateVisible);

			StartLocationUpdates();
		}

		/// <summary>
		/// Stops updates while the activity is paused; OnResume requests them again.
		/// </summary>
		protected override void OnPause()
		{
			if (locationManager != null)
			{
				locationManager.RemoveUpdates(locationListener);
			}

			base.OnPause();
		}

		protected override void OnDestroy()
		{
			if (locationManager != null)
			{
				locationManager.RemoveUpdates(locationListener);
				locationManager.Dispose();
			}

			if (DataFragment != null)
				DataFragment.Dispose();

			if (PositionFragment != null)
				PositionFragment.Dispose();

			base.OnDestroy();
		}

		private void InitializePager()
		{
			PageAdapter = new TabPageAdapter(SupportFragmentManager, this);

			PageControl = FindViewById<ViewPager>(Resource.Id.pager);
			PageControl.Adapter = PageAdapter;
			Indicator = FindViewById<TabPageIndicator>(Resource.Id.indicator);
			Indicator.SetViewPager(PageControl);
		}

		/// <summary>
		/// Position 0 is Back and cancels, and 1 is Save. Next, at position 2, has no case here.
		/// </summary>
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			if (sender == BottomBar)
			{
				switch (position)
				{
					case 0:

						SetResult(Result.Canceled);
						this.Finish();
						break;

					case 1:

						StoreNewSite();
						break;
				}
			}
		}

		private void StoreNewSite()
		{
			if (DataFragment != null)
			{
				string siteName = DataFragment.SiteName;

				// An empty or invalid file name is rejected before any folder check, and the user
				// is sent back to the data tab.
				if ((siteName.Length == 0) || !MIRITIA.Core.Common.ValidFileName(siteName))
				{
					Messages.MessageWarningOK(this, AppBar.Title, Labels[3]);
					Indicator.SetCurrentItem(0);
					DataFragment.SetSiteNameFocus();
					return;
				}

				var sitesFolder = Intent.GetStringExtra(PARAM_SITES_FOLDER);

				// The site's folder is the site name plus JobFolderSuffix under the sites folder,
				// so an existing folder means the name is already taken.
				if (Directory.Exists(sitesFolder + '/' + siteName + CommandLineInvoker.JobFolderSuffix))
				{
					Messages.MessageWarningOK(this, AppBar.Title, Labels[4] + MIRITIA.Core.Common.CRCR + Labels[5]);
					Indicator.SetCurrentItem(0);
					DataFragment.SetSiteNameFocus();
					return;
				}

				// A fix exactly at 0,0 counts as no fix. The user is asked whether to continue,
				// and AcceptSitePosition handles the answer.
				if ((lastLocation == null) || ((lastLocation.Latitude == 0) && (lastLocation.Longitude == 0)))
				{
					Messages.MessageWarningYesNo(this, AppBar.Title, Labels[6] + MIRITIA.Core.Common.CRCR + Labels[7],
						AcceptSitePosition);
					return;
				}

				AcceptSiteName(Messages.DialogButton.Ok);
			}
		}

		/// <summary>
		/// Yes saves anyway. Any other answer moves to the position tab so the user can wait for a
		/// fix.
		/// </summary>
		public void AcceptSitePosition(Messages.DialogButton button)
		{
			if (button == Messages.DialogButton.Yes)
			{
				AcceptSiteName(Messages.DialogButton.Ok);
				return;
			}

			Indicator.SetCurrentItem(1);
		}

		/// <summary>
		/// Any button other than Ok returns to the data tab without saving.
		/// </summary>
		public void AcceptSiteName(Messages.DialogButton button)
		{
			if (DataFragment != null)
			{
				if (button == Messages.DialogButton.Ok)
				{
					string siteName = DataFragment.SiteName;
					string address1 = "";
					string address2 = "";

					// If the position tab was never created, both addresses are sent as empty
					// strings.
					if (PositionFragment != null)
					{
						address1 = PositionFragment.Address1;
						address2 = PositionFragment.Address2;
					}

					Intent newSite = new Intent();
					newSite.PutExtra(PARAM_SITENAME, siteName);
					newSite.PutExtra(PARAM_SITEADDRESS1, address1);
					newSite.PutExtra(PARAM_SITEADDRESS2, address2);

					if (lastLocation != null)
					{
						// Degrees are scaled to microdegrees but kept as doubles; for example, a
						// latitude of 45.123456 is sent as 45123456.0.
						newSite.PutExtra(PARAM_SITELAT, lastLocation.Latitude * 1000000);
						newSite.PutExtra(PARAM_SITELON, lastLocation.Longitude * 1000000);
					}
					else
					{
						// Without a fix the fallback is 37.51, 12.91 in microdegrees, sent as
						// doubles like the values above.
						newSite.PutExtra(PARAM_SITELAT, 37510000.0);    //37.51, 12.91
						newSite.PutExtra(PARAM_SITELON, 12910000.0);
					}

					SetResult(Result.Ok, newSite);
					Finish();
				}
				else
				{
					Indicator.SetCurrentItem(0);
				}
			}
		}

		#region Location

		/// <summary>
		/// Returns true only when GPS is enabled, GPS hardware exists and a location is already
		/// known.
		/// </summary>
		internal bool StartLocationUpdates()
		{
			if (locationManager == null)
			{
				// Any exception here is swallowed and leaves the listener null, so the next step
				// clears lastLocation. The manager may already be set, so a later call skips this
				// block.
				try
				{
					locationManager = GetSystemService(Context.LocationService) as LocationManager;
					Criteria criteria = new Criteria();
					criteria.Accuracy = Accuracy.Fine;
					criteria.PowerRequirement = Power.Medium;
					// The best provider is used only to read the last known location; the updates
					// below always come from the GPS provider.
					string bestprovider = locationManager.GetBestProvider(criteria, false);
					if ((bestprovider == null) || (bestprovider.Length == 0))
						bestprovider = LocationManager.GpsProvider;

					lastLocation = locationManager.GetLastKnownLocation(bestprovider);
					locationListener = new LocationListener(this);
				}
				catch { }
			}

			if ((locationManager != null) && (locationListener != null))
			{
				// Requests GPS updates with a minimum distance of zero. In any other case a seeded
				// location is discarded.
				if (locationManager.IsProviderEnabled(LocationManager.GpsProvider) && MIRITIA.Core.Utils.GPSHardwareExists(this))
				{
					locationManager.RequestLocationUpdates(LocationManager.GpsProvider,
							5000, 0f, locationListener); //5000=5sec 
				}
				else
					lastLocation = null;
			}
			else
			{
				lastLocation = null;
			}

			return (lastLocation != null);
		}

		public class LocationListener : Java.Lang.Object, ILocationListener
		{
			private NewSite _activity = null;

			public LocationListener(NewSite activity)
			{
				_activity = activity;
			}

			/// <summary>
			/// Each new fix replaces lastLocation, but the position tab is refreshed only on the
			/// first fix, when no location was known before.
			/// </summary>
			public void OnLocationChanged(Android.Locations.Location location)
			{
				bool isNull = (_activity.lastLocation == null);

				_activity.lastLocation = location;

				if (isNull && (_activity.PositionFragment != null))
					_activity.PositionFragment.UpdatePosition();
			}

			public void OnProviderDisabled(string provider)
			{}

			public void OnProviderEnabled(string provider)
			{}

			public void OnStatusChanged(string provider, Availability status, Bundle extras)
			{}
		}

		#endregion

		public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
		{
			private NewSite _activity = null;

			public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, NewSite activity) : base(fm) { _activity = activity; }

			/// <summary>
			/// Fragments are created once and stored on the activity so that StoreNewSite and the
			/// listener can reach them. The position tab is refreshed every time it is requested.
			/// </summary>
			public override Android.Support.V4.App.Fragment GetItem(int position)
			{
				Android.Support.V4.App.Fragment view = null;

				switch (position)
				{
					case 0:
						if (_activity.DataFragment == null)
						{
							_activity.DataFragment = new NewSiteDataFragment(_activity);
							_activity.DataFragment.RetainInstance = true;
						}
						view = _activity.DataFragment;
						break;

					case 1:
						if (_activity.PositionFragment == null)
						{
							_activity.PositionFragment = new NewSitePosFragment(_activity);
						}
						view = _activity.PositionFragment;
						_activity.PositionFragment.UpdatePosition();
						break;

					// Any position beyond the two pages gets an empty fragment.
					default:
						view = new Android.Support.V4.App.Fragment();
						break;
				}

				return view;
			}

			public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
			{
				// After recreation the pager reuses the existing fragments without calling GetItem.
				Java.Lang.Object item = base.InstantiateItem(container, position);

				if ((position == 0) && (item is NewSiteDataFragment))
					_activity.DataFragment = (NewSiteDataFragment)item;
				else if ((position == 1) && (item is NewSitePosFragment))
					_activity.PositionFragment = (NewSitePosFragment)item;

				return item;
			}

			public override int Count
			{
				get
				{
					return Pages.Length;
				}
			}

			// this is our Sections title provider for TabPageIndicator
			public string GetTitle(int position)
			{
				// The modulo keeps any position inside the array, and titles are shown in upper
				// case.
				return Pages[position % Pages.Length].ToUpper();
			}

			public bool IsVisible(int position)
			{
				return true;
			}
		}
	}

	#region NewSiteDataFragment
	/// <summary>
	/// Holds the site name input. NewSite reads SiteName and calls SetSiteNameFocus when validation
	/// fails.
	/// </summary>
	public class NewSiteDataFragment : Android.Support.V4.App.Fragment
	{
		public View view = null;

		private PanelTextInput _panelSiteName = null;
		internal NewSite site = null;

		public NewSiteDataFragment() { }
		public NewSiteDataFragment(NewSite activity)
		{
			site = activity;
		}
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The empty constructor leaves site null; it is then taken from the host activity.
			if (site == null)
				site = Activity as NewSite;
			view = inflater.Inflate(Resource.Layout.NewSiteData, container, false);

			_panelSiteName = (PanelTextInput)view.FindViewById(Resource.Id.site_name);
			// Relies on the activity's Labels having been loaded in its OnCreate.
			_panelSiteName.Caption = site.Labels[8];

			SetSiteNameFocus();

			return view;
		}

		/// <summary>
		/// Reads the panel's text directly. The panel is set in OnCreateView, so this property is
		/// only available after that runs.
		/// </summary>
		public string SiteName
		{
			get { return _panelSiteName.EditComponent.Text; }
		}

		public void SetSiteNameFocus()
		{
			_panelSiteName.EditComponent.RequestFocus();
		}
	}
	#endregion
}
