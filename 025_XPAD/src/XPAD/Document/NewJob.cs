using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.FileDialogs;

namespace XPAD.Document
{
	/// <summary>
	/// The new job screen that JobsManager and JobUtilities open: its pages (data, position,
	/// photo, coordinate system) are the NewJob*Fragment classes. It is given the sites folder and
	/// the site, and hands back the job's name, references, note, address and position with the
	/// JobsManager.PARAM_* extras.
	/// </summary>
	[Activity(Label = "NewJob")]
	public class NewJob : BaseTabFormActivity, ToolBar.IOnBarListener
	{
		public static string[] Pages = { "", "", "", "" };

		internal string[] Labels = null;
		internal string jobFolder = "";
		internal string jobName = "";
		internal string jobCreationDate = "";
		internal bool bUpdateMode = false;
		internal Location GpsLocation = null;

		// The pages read the same values under these names.
		internal string[] _aLangTab { get { return Labels; } }
		internal bool _bIsEdit { get { return bUpdateMode; } }
		internal bool m_EditBoundariesFlag { get { return bUpdateMode; } }
		internal string CoordinateSystemPath { get { return jobFolder; } }
		internal string ProjectName { get { return jobName; } }

		internal NewJobDataFragment DataFragment = null;
		internal NewJobPosFragment PositionFragment = null;
		internal NewJobPhotoFragment PhotoFragment = null;
		internal NewJobCoordSysFragment CoordSysFragment = null;

		public NewJob() : base(AppBarOptions.None) { }

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.NewJob);

			Labels = LanguageManager.LoadStrings(Resource.Array.NewJob);
			jobFolder = Intent.GetStringExtra(SitesManager2.PARAM_SITESFOLDER) ?? "";
			jobName = Intent.GetStringExtra(FileUriHandler.EXTRA_FILENAME) ?? "";

			PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
			PageControl = FindViewById<ViewPager>(Resource.Id.pager);
			PageControl.Adapter = PageAdapter;
			Indicator = FindViewById<TabPageIndicator>(Resource.Id.indicator);
			Indicator.SetViewPager(PageControl);

			BottomBar.AddButton(BottomBarButton.Back);
			BottomBar.AddButton(BottomBarButton.Save);
			BottomBar.AddButton(BottomBarButton.Next);
			BottomBar.RegisterBarListener(this);

			// The last known fix is where a new job is placed unless the user types a position.
			var locationManager = GetSystemService(Context.LocationService) as LocationManager;
			if (locationManager != null)
				GpsLocation = locationManager.GetLastKnownLocation(LocationManager.GpsProvider);
		}

		public void OnBarItemClicked(ToolBar sender, int position)
		{
			if (sender != BottomBar)
				return;
			if (position == 0)
			{
				SetResult(Result.Canceled);
				Finish();
			}
			else if (position == 1)
				StoreNewJob();
		}

		private void StoreNewJob()
		{
			if (DataFragment == null)
				return;
			// The job's name becomes a file name, so an empty or invalid one is refused.
			string name = DataFragment.JobName;
			if ((name.Length == 0) || !Common.ValidFileName(name))
			{
				Indicator.SetCurrentItem(0);
				DataFragment.SetJobNameFocus();
				return;
			}

			Intent result = new Intent();
			result.PutExtra(JobsManager.PARAM_NEW_JOB, name);
			result.PutExtra(JobsManager.PARAM_REF_JOB, DataFragment.JobReference);
			result.PutExtra(JobsManager.PARAM_NOTE_JOB, DataFragment.JobAnnotation);
			result.PutExtra(JobsManager.PARAM_REF_LIBCODE, DataFragment.LibCodeReference);
			result.PutExtra(JobsManager.PARAM_REF_LIBGIS, DataFragment.LibGISReference);
			if (PositionFragment != null && PositionFragment.view != null)
			{
				result.PutExtra(JobsManager.PARAM_JOBADDRESS1, PositionFragment.Address1);
				result.PutExtra(JobsManager.PARAM_JOBADDRESS2, PositionFragment.Address2);
			}
			// Without a position the extras stay absent, and the receiver falls back on its own
			// "unknown position" value.
			if (GpsLocation != null)
			{
				result.PutExtra(JobsManager.PARAM_JOBLAT, GpsLocation.Latitude);
				result.PutExtra(JobsManager.PARAM_JOBLON, GpsLocation.Longitude);
			}
			SetResult(Result.Ok, result);
			Finish();
		}

		/// <summary>
		/// The data page starts its file pickers from this activity: request 1 picks the job
		/// reference, request 2 the survey code list and request 3 the GIS library.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			if (resultCode != Result.Ok || data == null || DataFragment == null)
				return;
			string file = data.GetStringExtra(OpenFileActivity.PARAM_SELECTED_FILE);
			if (requestCode == 1)
				DataFragment.SetJobReference(file);
			else if (requestCode == 2)
				DataFragment.SetLibCodeReference(file);
			else if (requestCode == 3)
				DataFragment.SetLibGISReference(file);
		}

		public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
		{
			private NewJob _activity = null;

			public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, NewJob activity) : base(fm) { _activity = activity; }

			public override Android.Support.V4.App.Fragment GetItem(int position)
			{
				// Pages are created once and kept on the activity so StoreNewJob can read them.
				switch (position)
				{
					case 0:
						if (_activity.DataFragment == null)
							_activity.DataFragment = new NewJobDataFragment(_activity);
						return _activity.DataFragment;
					case 1:
						if (_activity.PositionFragment == null)
							_activity.PositionFragment = new NewJobPosFragment(_activity);
						return _activity.PositionFragment;
					case 2:
						if (_activity.PhotoFragment == null)
							_activity.PhotoFragment = new NewJobPhotoFragment(_activity);
						return _activity.PhotoFragment;
					case 3:
						if (_activity.CoordSysFragment == null)
							_activity.CoordSysFragment = new NewJobCoordSysFragment(_activity);
						return _activity.CoordSysFragment;
					default:
						return new Android.Support.V4.App.Fragment();
				}
			}

			public override int Count { get { return Pages.Length; } }

			public string GetTitle(int position)
			{
				return Pages[position % Pages.Length].ToUpper();
			}

			public bool IsVisible(int position)
			{
				return true;
			}
		}
	}
}
