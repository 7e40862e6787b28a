/*
 * Shows the stored instrument profiles that match the smart pole manager's auxiliary-profile
 * filter, and lets the user pick one or cancel. OnCreate builds the bottom bar and creates an
 * empty list that the adapter shares. It then calls LoadProfiles, which refills that same list in
 * place, filters it and refreshes the view. Tapping a row or pressing cancel writes the chosen
 * profile, or null, and an exit task into MainActivity.AppActivity.SmartPoleManager, then sets the
 * activity result.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using MIRITIA.Components.UI;
using MIRITIA.Instruments;
using XPAD.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA;
using XPAD.Settings;

namespace XPAD.SmartPole
{
	[Activity(Label = "SelectInstrumentProfile")]
	public class SelectInstrumentProfileActivity : BaseActivity, ToolBar.IOnBarListener
	{
		private const short NO_PROFILES = 0;
		/// <summary>
		/// Points at the most recently created instance, assigned in OnCreate.
		/// </summary>
		public static SelectInstrumentProfileActivity AppActivity;
		public View view;

		private ListView aux_list;
		private ProfileAdapter aux_list_adapter;
		private InstrumentsProfiles instruments_profiles;
		private List<InstrumentProfile> instrument_profiles_list;
		internal MIRITIA.Components.UI.PopupMenu popupMenu;
		internal string[] languageStrings;
		private InstrumentSettingsType aux_ast;

		public SelectInstrumentProfileActivity ()
			: base (AppBarOptions.None)
		{
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			AppActivity = this;

			SetContentView (Resource.Layout.SelectInstrumentProfileActivityLayout);

			languageStrings = LanguageManager.LoadStrings (Resource.Raw.CommunicationStrings);
			AppBar.Title = languageStrings [LanguageManager.sTILTEXTINSTPROFILE];

			// Create Bottom bar buttons
			int btn1 = Resource.Drawable.Bar_Cancel;
			// Buttons are indexed in the order they are added, and that index is the position
			// passed to OnBarItemClicked, so cancel must stay first to match case 0.
			BottomBar.AddButton (btn1);
			BottomBar.RegisterBarListener (this);

			int btn2 = Resource.Drawable.Bar_Add;
			BottomBar.AddButton (btn2);

			int btn3 = Resource.Drawable.Bar_Delete;
			BottomBar.AddButton (btn3);


			// Creates a list of Instrument profiles
			instruments_profiles = new InstrumentsProfiles ();
			// The adapter keeps a reference to this list instead of a copy, so LoadProfiles must
			// clear and refill this same instance rather than replace it.
			instrument_profiles_list = new List<InstrumentProfile> ();
			aux_ast = InstrumentSettingsType.CompassList;


			// Creates an adapter for the list and sets it as the list's adapter
			aux_list = FindViewById<ListView> (Resource.Id.selectInstrumentProfileActivityList);
			aux_list_adapter = new ProfileAdapter (this, this, instrument_profiles_list);
			aux_list.Adapter = aux_list_adapter;
			// e.Position indexes the filtered list directly, because the adapter and this handler
			// share one list object.
			aux_list.ItemClick += delegate(object sender, AdapterView.ItemClickEventArgs e) {
				MainActivity.AppActivity.SmartPoleManager.AuxProfile = 
					instrument_profiles_list [e.Position];
				MainActivity.AppActivity.SmartPoleManager.ExitTask = 
					Globals.TASK_EXIT;

				SetResult (Result.Ok);
			};
			// Runs after the adapter is attached, so the data refresh and visibility update act on
			// the bound ListView.
			LoadProfiles ();
		}

		public void OnBarItemClicked (ToolBar sender, int position)
		{
			// Only bottom bar events are handled here.
			if (sender == BottomBar) {
				switch (position) {
				case 0:
					// Cancel
					MainActivity.AppActivity.SmartPoleManager.AuxProfile = null;
					MainActivity.AppActivity.SmartPoleManager.ExitTask = 
						Globals.TASK_EXIT;

					SetResult (Result.Canceled);
					Finish ();
					break;
				}

			}
		}


		/// <summary>
		/// Shows the profile list only when there are profiles to show.
		/// </summary>
		private void ShowProfilesTextNoProfilesOnScreen ()
		{
			
			// Gone rather than Invisible, so an empty list takes no layout space.
			if (aux_list_adapter.Count > 0)
				aux_list.Visibility = ViewStates.Visible;
			else
				aux_list.Visibility = ViewStates.Gone;
		}

		public void LoadProfiles ()
		{
			if (instruments_profiles != null) {
				instrument_profiles_list.Clear ();
				// LoadProfilesList fills the list passed in. Filtering has to follow before the
				// refresh so removed profiles are never shown.
				int nop = instruments_profiles.LoadProfilesList (instrument_profiles_list);
				filterProfileByAuxiliaryProfileMode();

				aux_list_adapter.NotifyDataSetChanged ();
				ShowProfilesTextNoProfilesOnScreen ();
			}
		}

		private void filterProfileByAuxiliaryProfileMode()
        {
			var aux_filter = MainActivity.AppActivity.SmartPoleManager.GetAuxProfileFilter();

			// Iterates backwards so that RemoveAt only shifts items already visited; removing
			// index 3 of 5 leaves indexes 0 to 2 untouched.
			for (int i = instrument_profiles_list.Count - 1; i >= 0; i--)
            {
				var profile = instrument_profiles_list[i];
				// With the GPS rover filter, only rover profiles are kept. With the Robot filter,
				// DistoX and Lite profiles are dropped. Any other filter value keeps every
				// profile.
				if (aux_filter == InstrumentType.itGPSRover && profile.IntrumentType != InstrumentType.itGPSRover)
                {
						instrument_profiles_list.RemoveAt(i);
				}
                else if (aux_filter == InstrumentType.Robot)
                {
                    if(profile.IntrumentType == InstrumentType.DistoX || profile.IntrumentType == InstrumentType.Lite)
                        instrument_profiles_list.RemoveAt(i);
                }
			}
        }

		private class ProfileAdapter : BaseAdapter<InstrumentProfile>
		{
			private Activity activity;
			private List<InstrumentProfile> profiles;

			public delegate void ProfileEventHandler (object sender, System.EventArgs e);

			public delegate void ProfileNotifyHandler (object sender, System.EventArgs e);

			public ProfileAdapter (Activity activity, Context context, List<InstrumentProfile> profiles)
			{
				this.activity = activity;
				this.profiles = profiles;
			}

			public override long GetItemId (int position)
			{
				// The row id is just its position in the current list.
				return position;
			}

			public override InstrumentProfile this [int position] {
				get { return profiles [position]; }
			}

			public override int Count {
				get { return profiles.Count; }
			}

			public override View GetView (int position, View convertView, ViewGroup parent)
			{
				// Reuses the recycled row when one is given; otherwise it inflates a new row whose
				// root is a LinearLayout.
				var view = convertView ?? activity.LayoutInflater.Inflate (Resource.Layout.InstrumentProfileItemLayout, parent, false) as LinearLayout;
				InstrumentProfile item = profiles [position];
				ImageView iview = view.FindViewById<ImageView> (Resource.Id.InstrumentProfileIcon);

				// Only rover and Robot profiles set an icon here. Other types keep the image from
				// the layout or from the recycled row.
				switch (item.IntrumentType) {
				case InstrumentType.itGPSRover:
					// Rover profiles are cast to InstrumentProfileGPS. The RTK device picks the
					// icon: Robot and NoRobot share one, the two mini variants share another, and
					// any other device gets the generic GPS image.
					if ((((InstrumentProfileGPS)item).RTKSettings.RTKDevice == RTKDevice.Robot) || (((InstrumentProfileGPS)item).RTKSettings.RTKDevice == RTKDevice.NoRobot)) 
						iview.SetImageResource (Resource.Drawable.Explorer3DTop);
					else if ((((InstrumentProfileGPS)item).RTKSettings.RTKDevice == RTKDevice.Robot_mini) || (((InstrumentProfileGPS)item).RTKSettings.RTKDevice == RTKDevice.NoRobot_Mini)) 
						iview.SetImageResource (Resource.Drawable.robot_mini_gnss);
					else
						iview.SetImageResource (Resource.Drawable.listImageGPS);
					break;

				case InstrumentType.Robot:
					iview.SetImageResource (Resource.Drawable.Explorer3DLogo);
					break;
				}

				//Assign item's values to the various views
				TextView type = view.FindViewById<TextView> (Resource.Id.InstrumentProfileType);
				TextView name = view.FindViewById<TextView> (Resource.Id.InstrumentProfileName);
				TextView brand = view.FindViewById<TextView> (Resource.Id.InstrumentProfileBrand);
				TextView comSettings = view.FindViewById<TextView> (Resource.Id.InstrumentProfileComSettings);
				string brandString = "", modelString = "";
				// Brand and model are looked up by instrument id and shown as "brand - model".
				InstrumentsProfiles.GetBrandAndModel (item.IDInstrument, out brandString, out modelString);
				type.Text = item.InstrumentTypeAsString ();
				name.Text = item.Name;
				brand.Text = brandString + " - " + modelString;
				string commSettingsString = item.ComSettings.CommSettingsAsString ();

				// The communication settings line is hidden when the settings text is empty.
				if (commSettingsString.Length > 0) {
					comSettings.Text = commSettingsString;
					comSettings.Visibility = ViewStates.Visible;
				} else {
					comSettings.Visibility = ViewStates.Gone;
				}

				return view;
			}
		}
    }
}
