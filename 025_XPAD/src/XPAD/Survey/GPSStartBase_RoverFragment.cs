/*
 * Builds the rover page of the GPSStartBase activity. When its view is created it binds to the
 * host activity if it is not bound yet, inflates a layout, finds a label panel, a message text and
 * a radio-group menu, and captions them from the activity's localized strings. It then lists the
 * activity's RTK profiles in the menu. RefreshInstruments is internal so the activity can rebuild
 * the list later. It uses the view fields, so OnCreateView must have run first.
 */
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Support.V4.App;
using Android.Telephony;
using Android.Text;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using XPAD.Instruments;
using Surveying;

using AndroidAppContext = Android.Content.Context;
using MIRITIA.Instruments.GPS;

namespace XPAD.Survey
{
	public class GPSStartBase_RoverFragment : Android.Support.V4.App.Fragment
	{

		public View view;

		internal GPSStartBase ParentActivity;   // activity creata;

		private CommandLineInvoker document;
		private PanelLabelInput labelPanel;
		private TextView messageText;
		internal RadioGroupMenu instrumentMenu;


		/// <summary>
		/// With this constructor ParentActivity stays null until OnCreateView binds the fragment to
		/// the activity hosting it.
		/// </summary>
		public GPSStartBase_RoverFragment()
		{
		}
		public GPSStartBase_RoverFragment(GPSStartBase activity)
		{
			Init(activity);
		}

		/// <summary>
		/// Takes the activity and its job: from the constructor that takes the activity or, after
		/// the parameterless one, from OnCreateView with the host activity.
		/// </summary>
		void Init(GPSStartBase activity)
		{
			ParentActivity = activity;
			document = ParentActivity.Document;
		}

		public override void OnPause()
		{
			base.OnPause();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The cast assumes the host is a GPSStartBase.
			if (ParentActivity == null)
				Init((GPSStartBase)Activity);
			// The attachToRoot flag is true when its resource value is non-zero.
			view = inflater.Inflate(ResourceIds.GetInt(260981), container, (ResourceIds.GetInt(260985) != 0));

			labelPanel = view.FindViewById<PanelLabelInput>(ResourceIds.GetInt(260989));
			messageText = view.FindViewById<TextView>(ResourceIds.GetInt(260993));
			instrumentMenu = view.FindViewById<RadioGroupMenu>(ResourceIds.GetInt(260997));

			labelPanel.Caption = ParentActivity.LocalizedStrings[ResourceIds.GetInt(261001)];

			// The message is two localized strings joined by the CRCR separator.
			messageText.Text = ParentActivity.LocalizedStrings[ResourceIds.GetInt(261005)] + MIRITIA.Core.Common.CRCR + ParentActivity.LocalizedStrings[ResourceIds.GetInt(261009)];

			RefreshInstruments();

			return view;
		}


		internal void RefreshInstruments()
		{
			// The profile count is compared with a resource value. Above it, the menu is cleared
			// and refilled. Otherwise, the visibility of the menu and the message comes from two
			// other resource entries.
			if (ParentActivity.RtkProfiles.Count > ResourceIds.GetInt(261013))
			{
				messageText.Visibility = (ViewStates)ResourceIds.GetInt(261017);
				instrumentMenu.Clear();
				for (int i = ResourceIds.GetInt(261021); i < ParentActivity.RtkProfiles.Count; i += ResourceIds.GetInt(261041))
				{
					InstrumentProfileGPS ipGPS = ParentActivity.RtkProfiles[i] as InstrumentProfileGPS;

					string brand;
					string model;
					Instruments.InstrumentsProfiles.GetBrandAndModel(ipGPS.IDInstrument, out brand, out model);

					// Each item shows the profile name, brand and model joined by a string-table
					// separator, and the communication settings as text. The flag maps "i equals
					// the count minus a resource value" to 1 or 0 and compares that with another
					// resource value.
					instrumentMenu.AddItem(ipGPS.Name, brand + StringTable.GetString2(3645) + model, ipGPS.ComSettings.CommSettingsAsString(), 
								(i == ParentActivity.RtkProfiles.Count - ResourceIds.GetInt(261025) ? 1 : 0) == ResourceIds.GetInt(261029),
								Resources.GetColor(ResourceIds.GetInt(261033)), ResourceIds.GetInt(261037));
				}

				// The selection is set only after every profile has been added.
				instrumentMenu.SelectedItemIndex = ResourceIds.GetInt(261045);

			}
			else
			{
				instrumentMenu.Visibility = (ViewStates)ResourceIds.GetInt(261049);
				messageText.Visibility = (ViewStates)ResourceIds.GetInt(261053);
			}

		}




	}
}
