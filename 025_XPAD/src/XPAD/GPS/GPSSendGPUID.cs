/*
 * Shows an Android screen for editing a GPS profile's SendGPUID flag along with a job ID and a
 * user ID. The profile comes from the app's current Gps object if it has one; otherwise it is read
 * from the stored profile list. A switch turns the two text fields on or off. The bottom bar
 * either leaves without saving, or writes the values to both the GPS profile and the document's
 * VolumeStore and then finishes.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MIRITIA.Components.UI;
using MIRITIA;
using MIRITIA.Instruments.GPS;
using XPAD.Instruments;

using Surveying;

namespace XPAD.GPS {
	[Activity (Label = "GPSSendGPUID")]			
	public class GPSSendGPUID : BaseActivity, ToolBar.IOnBarListener {

		/// <summary>
		/// This is the shared application document. Its VolumeStore supplies the initial job ID and
		/// receives both IDs on save.
		/// </summary>
		internal CommandLineInvoker document;
		/// <summary>
		/// This stays null when no GPS profile is found. In that case the switch and the user ID
		/// field keep their layout defaults, and saving writes nothing.
		/// </summary>
		private InstrumentProfileGPS gpsProfile;

		private PanelLabelInput panelProfile;
		private PanelSwitchInput panelSwitch;
		private PanelTextInput panelJobID;
		private PanelTextInput panelUserID;
		private TextView labelInfo;

		private string[] strings;
		protected override void OnCreate (Bundle bundle)			{
			base.OnCreate (bundle);
			document = MainActivity.AppActivity.Document;
			SetContentView (ResourceIds.GetInt (20644));
			InitializeComponents ();
		}

		private void InitializeComponents (){
			strings = MIRITIA.LanguageManager.LoadStrings (ResourceIds.GetInt (20648)); 
			
			// It is reset first so that null reliably means no profile was found by either branch.
			gpsProfile = null;
			if (MainActivity.AppActivity.Gps != null && MainActivity.AppActivity.Gps.GPSProfile != null) {
				gpsProfile = MainActivity.AppActivity.Gps.GPSProfile;
			} else {
				#region
				InstrumentsProfiles c = new InstrumentsProfiles ();
				System.Collections.Generic.List<MIRITIA.Instruments.InstrumentProfile> e = new System.Collections.Generic.List<MIRITIA.Instruments.InstrumentProfile> ();
				// The returned value is used both as a threshold check and as the index into e, so
				// the profile is taken only when that entry's type matches.
				int n = c.LoadProfilesList (e);
				if (n >= ResourceIds.GetInt (20652)) {
					if ((int)e [n].IntrumentType == ResourceIds.GetInt (20656)) {
						gpsProfile = (InstrumentProfileGPS)e [n];
					}
				}
				#endregion
			} 
			#region 
			AppBar.Title = strings [ResourceIds.GetInt (20660)];
			panelProfile = FindViewById<PanelLabelInput> (ResourceIds.GetInt (20664));  

			panelSwitch = FindViewById<PanelSwitchInput> (ResourceIds.GetInt (20668));
			panelSwitch.Caption = strings [ResourceIds.GetInt (20672)];
			if (gpsProfile != null)
				panelSwitch.SwitchComponent.Checked = gpsProfile.RTKSettings.SendGPUID;
			panelSwitch.SwitchComponent.OnChangedValue += OnSendGPUIDChanged;

			panelJobID = FindViewById<PanelTextInput> (ResourceIds.GetInt (20676));
			panelJobID.Caption = strings [ResourceIds.GetInt (20680)];
			// The job ID comes from the document, not the profile, although saving writes it to
			// both.
			panelJobID.EditComponent.Text = document.VolumeStore.JobID;

			panelUserID = FindViewById<PanelTextInput> (ResourceIds.GetInt (20684));
			panelUserID.Caption = strings [ResourceIds.GetInt (20688)];
			if (gpsProfile != null)
				panelUserID.EditComponent.Text = gpsProfile.RTKSettings.GPUIDUserID;

			labelInfo = FindViewById<TextView> (ResourceIds.GetInt (20692));
			labelInfo.Text = strings [ResourceIds.GetInt (20696)];

			// Called once here so the text fields' enabled state matches the switch's initial
			// value, since the handler otherwise runs only on change.
			OnSendGPUIDChanged (null, null);
			#endregion
			BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt (20700));
			BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt (20704));
			BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt (20708), strings[ResourceIds.GetInt (20712)]);

			BottomBar.RegisterBarListener (this);
		}

		private void OnSendGPUIDChanged (object sender, EventArgs e){
			panelJobID.Enabled = panelSwitch.SwitchComponent.Checked;
			panelUserID.Enabled = panelSwitch.SwitchComponent.Checked;
		}

		public void OnBarItemClicked (ToolBar sender, int position){
			if (sender == BottomBar) {
				// Position 0 closes the screen without saving anything.
				if (position == 0) {
					SetResult ((Result)ResourceIds.GetInt (20716));
					Finish ();
				} else if (position == ResourceIds.GetInt (20720)) {
					if (gpsProfile != null) {
						InstrumentsProfiles ch = new InstrumentsProfiles ();
						gpsProfile.RTKSettings.SendGPUID = panelSwitch.SwitchComponent.Checked;
						gpsProfile.RTKSettings.GPUIDJobID = panelJobID.EditComponent.Text;
						gpsProfile.RTKSettings.GPUIDUserID = panelUserID.EditComponent.Text;
						// The profile is updated before the VolumeStore is saved, and both receive
						// the same text values.
						ch.UpdateActiveProfile (gpsProfile);

						document.VolumeStore.JobID = panelJobID.EditComponent.Text;
						document.VolumeStore.UserID = panelUserID.EditComponent.Text;
						document.VolumeStore.Save (document.FilePath);
						SetResult ((Result)ResourceIds.GetInt (20724));
						Finish ();
					} else {
						SetResult ((Result)ResourceIds.GetInt (20728));
						Finish ();
					}
				}
			} 
		}

	}
}
