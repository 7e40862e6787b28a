using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Java.Util;

using MIRITIA;
using MIRITIA.Communication;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.CoordTransf;
using MIRITIA.Components.UI;
using Android.Support.V4.View;
using Android.Support.V4.App;
using XPAD.Instruments;
using Surveying;

namespace XPAD.Settings
{
	[Activity (Label = "NewInstrumentProfile")]
	public class NewInstrumentProfile : BaseTabFormActivity, ToolBar.IOnBarListener
	{
		public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
		{
			NewInstrumentProfile ColumnLabels;

			public TabPageAdapter (Android.Support.V4.App.FragmentManager fm, NewInstrumentProfile activity)
				: base (fm)
			{
				ColumnLabels = activity;
			}

			public override Android.Support.V4.App.Fragment GetItem (int position)
			{
				Android.Support.V4.App.Fragment f = null;

				switch (position) {
					case 0: 
						if (ColumnLabels.ProfilePage == null) {
							ColumnLabels.ProfilePage = new NewProfile_PageProfileFragment (ColumnLabels);
						}
						f = ColumnLabels.ProfilePage;
						break;
					case 1:
						if (ColumnLabels.DevicePage == null) {
							ColumnLabels.DevicePage = new NewProfile_PageDeviceFragment (ColumnLabels);
						}
						f = ColumnLabels.DevicePage;
						break;
					case 2:
						if (ColumnLabels.RtkPage == null) {
							ColumnLabels.RtkPage = new NewProfile_PageRTKFragment (ColumnLabels);
							ColumnLabels.RtkPage.RetainInstance = false;
						}
						f = ColumnLabels.RtkPage;
						break;
					case 3:
						if (ColumnLabels.RtkRadioPage == null) {
							ColumnLabels.RtkRadioPage = new NewProfile_PageRTKRadioFragment (ColumnLabels);
						}
						f = ColumnLabels.RtkRadioPage;
						break;
					case 4:
						if (ColumnLabels.RtkGprsPage == null) {
							ColumnLabels.RtkGprsPage = new NewProfile_PageRTKGPRSFragment (ColumnLabels);
						}
						f = ColumnLabels.RtkGprsPage;
						break;
					case 5:
						if (ColumnLabels.ParamPage == null) {
							ColumnLabels.ParamPage = new NewProfile_PageParamFragment (ColumnLabels);
						}
						f = ColumnLabels.ParamPage;
						break;
					case 6:
						if (ColumnLabels.AntennaPage == null) {
							ColumnLabels.AntennaPage = new NewProfile_PageAntennaFragment (ColumnLabels);
						}
						f = ColumnLabels.AntennaPage;
						break;
					default:
						return new Android.Support.V4.App.Fragment ();
				}

				return f;
			}

			public override int Count {
				get { return ColumnLabels.TabTitles.Length; }
			}

			public string GetTitle (int position)
			{
				return ColumnLabels.TabTitles [position % ColumnLabels.TabTitles.Length].ToUpper ();
			}

			public bool IsVisible (int position)
			{
				return true;
			}
		}

		public const string PARAM_PROFILE_NEW = "_newprofile";
		public const string PARAM_PROFILE_INDEX = "_index";
		public const string PARAM_PROFILE_OBJ = "_profile";
		/// <summary>Whether the editor starts from a copy of a profile; the settings screen passes false for a new profile.</summary>
		public const string PARAM_CREATECOPY_PROFILE = "_createcopy";

		private const short STEP_PROFILE = 0;
		private const short STEP_DEVICE = 1;
		private const short STEP_RTK = 2;
		private const short STEP_RTKRADIO = 3;

		internal const short ProfileTab = 0;
		internal const short DeviceTab = 1;
		internal const short RtkTab = 2;
		internal const short RtkRadioTab = 3;
		internal const short RtkGprsTab = 4;
		internal const short ParamTab = 5;
		internal const short AntennaTab = 6;

		internal int RequestProviders = 1001;
		internal int RequestNtripServers = 1002;
		internal int RequestMountpoint = 1003;
		internal int RequestBtManager = 1004;
		internal int RequestChannels = 1005;
		internal string[] TabTitles = new String[7];
		internal bool IsNewProfile;
		internal InstrumentProfile CurrentProfile;
		internal int InstrumentId;
		private int _iReturnIndex;
		internal bool BtDeviceChanged;
		internal NewProfile_PageProfileFragment ProfilePage;
		internal NewProfile_PageDeviceFragment DevicePage;
		internal NewProfile_PageRTKFragment RtkPage;
		internal NewProfile_PageRTKRadioFragment RtkRadioPage;
		internal NewProfile_PageRTKGPRSFragment RtkGprsPage;
		internal NewProfile_PageParamFragment ParamPage;
		internal NewProfile_PageAntennaFragment AntennaPage;
		internal ProfileStrings Strings;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.new_profile);
			Strings = LanguageManager.LoadStrings (Resource.Array.XDO_Device); 

			TabTitles [0] = this.Strings [0];
			TabTitles [1] = this.Strings [1];
			TabTitles [2] = this.Strings [2];
			TabTitles [3] = this.Strings [3];
			TabTitles [4] = this.Strings [4];
			TabTitles [5] = this.Strings [5];
			TabTitles [6] = this.Strings [6];

			IsNewProfile = Intent.GetBooleanExtra (NewInstrumentProfile.PARAM_PROFILE_NEW, true);
			_iReturnIndex = Intent.GetIntExtra (NewInstrumentProfile.PARAM_PROFILE_INDEX, -1);

			if (IsNewProfile) {
				CurrentProfile = new InstrumentProfileGPS (true);
				fill_form ();
			} else {
				CurrentProfile = Intent.GetSerializableExtra (NewInstrumentProfile.PARAM_PROFILE_OBJ) as InstrumentProfileGPS;
				if (CurrentProfile != null) {
					InstrumentId = CurrentProfile.IDInstrument;
					fill_form ();
				} else {
					SetResult (Result.Canceled);
					Finish ();
				}
			}
		}

		protected override void OnStart ()
		{
			base.OnStart ();
		}

		private void fill_form ()
		{
			if (IsNewProfile) {
				AppBar.Title = this.Strings [7];
			} else {
				AppBar.Title = this.Strings [8];
			}

			BottomBar.AddButton (XDO.Buttons.C_TOOLBAR_BUTTON_HOME);
			BottomBar.AddButton (XDO.Buttons.C_TOOLBAR_BUTTON_BLUETOOTH);
			BottomBar.AddButton (XDO.Buttons.C_TOOLBAR_BUTTON_PREV);
			BottomBar.AddButton (XDO.Buttons.C_TOOLBAR_BUTTON_NEXT);

			BottomBar.SetButtonVisibility (MIRITIA.Components.UI.ToolBar.BUTTON_TOOLBAR_NEXT, ViewStates.Visible);

			BottomBar.SetButtonVisibility (MIRITIA.Components.UI.ToolBar.BUTTON_TOOLBAR_BLUETOOTH, ViewStates.Gone);

			BottomBar.RegisterBarListener (this);

			add_fragments_to_pager ();
		}

		private void add_fragments_to_pager ()
		{
			PageAdapter = new TabPageAdapter (this.SupportFragmentManager, this);

			PageControl = (ViewPager)FindViewById<AdvanceViewPager> (Resource.Id.pager);
			PageControl.Adapter = PageAdapter;
			((AdvanceViewPager)PageControl).PagerEnabled = true;
			((ViewPager)((AdvanceViewPager)PageControl)).OffscreenPageLimit = 5;
			Indicator = (PageIndicator)FindViewById<TabPageIndicator> (Resource.Id.titles);
			Indicator.SetViewPager (PageControl);
			((TabPageIndicator)Indicator).Visibility = ViewStates.Gone;
		}

		public void OnBarItemClicked (ToolBar sender, int position)
		{
			if (sender == this.BottomBar) {
				switch (position) {
					case 0:
						go_back ();
						break;
					case 1:
						Intent iBTManager = new Intent (this, typeof(BTManagerActivity));
						this.StartActivityForResult (iBTManager, RequestBtManager);
						break;
					case 2:
						go_next ();
						break;
					case 3:
						if (SaveProfile (CurrentProfile))
							setReturnValues ();
						break;
					default:
						break;
				}
			}
		}

		protected override void OnActivityResult (int requestCode, Android.App.Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);

			if (requestCode == RequestProviders) {
				RtkGprsPage.LoadProviders ();
			} else if (requestCode == RequestNtripServers) {
				RtkGprsPage.LoadNTRIPServers ();
			} else if (requestCode == RequestMountpoint) {
				if (resultCode == Android.App.Result.Ok) {
					MIRITIA.Instruments.GPS.Mountpoint selMountpoint = (Mountpoint)data.GetSerializableExtra (MountPoints.PARAM_MPOINT_NTRIP);
					if (selMountpoint != null) {
						RtkGprsPage.SetMountPoint (selMountpoint);
					}
				}
			} else if (requestCode == RequestChannels && data != null) {
				string sChannels = data.GetStringExtra (RadioFrequences.PARAM_FREQ_LIST);
				if (sChannels != null) {
					RtkRadioPage.LoadChannels (sChannels);
				}
			} else if (requestCode == RequestBtManager) {
				if ((data != null) && (data.Extras != null)) {
					BtDeviceChanged = data.GetBooleanExtra (BTManagerActivity.PARAM_BTMANAGER_CHANGED, false);
					if (BtDeviceChanged) {
						DevicePage.FillBTDevice ();
					}
				}
			}
		}

		private void setReturnValues ()
		{
			Intent result = new Intent ();
			result.PutExtra (NewInstrumentProfile.PARAM_PROFILE_INDEX, _iReturnIndex);
			result.PutExtra (NewInstrumentProfile.PARAM_PROFILE_OBJ, CurrentProfile);
			SetResult (Result.Ok, result);
			Finish ();
		}

		private void go_back ()
		{
			int iIndex = ((TabPageIndicator)Indicator).CurrentPage;
			switch_out (iIndex);

			BottomBar.SetButtonVisibility (MIRITIA.Components.UI.ToolBar.BUTTON_TOOLBAR_NEXT, ViewStates.Visible);

			if (iIndex == 0) {
				SetResult (Result.Canceled);
				Finish ();
			} else if ((iIndex == NewProfile_PageParamFragment._INDEX_RTKINTERNALGPRS) ||
			           (iIndex == NewProfile_PageParamFragment._INDEX_RTKRADIO)) {
				iIndex = NewProfile_PageParamFragment._INDEX_RTKDEVICE;
			} else if (iIndex == NewProfile_PageParamFragment._INDEX_ANTENNA) {
				if (InstrumentId == InstrumentsProfiles.ID_GPS_NMEA_SIMULATION) {
					iIndex = NewProfile_PageParamFragment._INDEX_DEVICE;
				} else if (RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition == 0) {
					iIndex = NewProfile_PageParamFragment._INDEX_RTK;
				} else if ((RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition == _RTKDevice._QBOX8) ||
				           (RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition == _RTKDevice._QBOX8SMARTBASE)) {
					iIndex = NewProfile_PageParamFragment._INDEX_RTK;
				} else if ((RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition == _RTKDevice._QBOX8_DUAL) ||
				           (RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition == _RTKDevice._SMARTBASE)) {
					iIndex = NewProfile_PageParamFragment._INDEX_RTK;
				}
			} else if (iIndex == NewProfile_PageParamFragment._INDEX_COORDINATES) {
				if (InstrumentId == InstrumentsProfiles.ID_GPS_NMEA_GPSHW) {
					iIndex = NewProfile_PageParamFragment._INDEX_DEVICE;
				} else if (InstrumentId == InstrumentsProfiles.ID_GPS_NMEA_SIMULATION) {
					iIndex = NewProfile_PageParamFragment._INDEX_DEVICE;
				} else if (InstrumentId == InstrumentsProfiles.ID_GPS_NMEA_GENERIC) {
					iIndex = NewProfile_PageParamFragment._INDEX_DEVICE;
				} else if (InstrumentId == InstrumentsProfiles.ID_GPS_HITARGET_QBOX8) {
					if (RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition == _RTKDevice._NONE) {
						iIndex = NewProfile_PageParamFragment._INDEX_RTK;
					} else {
						iIndex = NewProfile_PageParamFragment._INDEX_RTKDEVICE;
					}
				} else {
					iIndex = NewProfile_PageParamFragment._INDEX_DEVICE;
				}
			} else if (iIndex > NewProfile_PageParamFragment._INDEX_PROFILE) {
				iIndex--;
			}

			if (iIndex == NewProfile_PageParamFragment._INDEX_DEVICE) {
				BottomBar.SetButtonVisibility (MIRITIA.Components.UI.ToolBar.BUTTON_TOOLBAR_BLUETOOTH, ViewStates.Visible);
			} else {
				BottomBar.SetButtonVisibility (MIRITIA.Components.UI.ToolBar.BUTTON_TOOLBAR_BLUETOOTH, ViewStates.Gone);
			}

			Indicator.SetCurrentItem (iIndex);
		}

		private void go_next ()
		{
			int iIndex = ((TabPageIndicator)Indicator).CurrentPage;
			switch_out (iIndex);

			if (iIndex == 0) {
				InstrumentId = ProfilePage.InstrumentID;
				if (InstrumentId == InstrumentsProfiles.ID_GPS_NMEA_GPSHW) {
					iIndex = NewProfile_PageParamFragment._INDEX_COORDINATES;
				} else if (InstrumentId == InstrumentsProfiles.ID_GPS_NMEA_SIMULATION) {
					iIndex = NewProfile_PageParamFragment._INDEX_COORDINATES;
				} else {
					iIndex++;
				}
			} else if (iIndex == NewProfile_PageParamFragment._INDEX_DEVICE) {
				if (InstrumentId == InstrumentsProfiles.ID_GPS_NMEA_GENERIC) {
					if (LicenseManager.IsFeatureEighteen ()) {
						iIndex = NewProfile_PageParamFragment._INDEX_RTK;
					} else {
						Messages.MessageWarningOK (this, this.Strings [9], this.Strings [10], null, false);
					}
				} else {
					iIndex += 1;
				}
			} else if (iIndex == NewProfile_PageParamFragment._INDEX_RTK) {
				if (InstrumentId == InstrumentsProfiles.ID_GPS_HITARGET_QBOX8) {
					if (RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition == _RTKDevice._NONE) {
						iIndex = NewProfile_PageParamFragment._INDEX_COORDINATES;
					} else {
						iIndex = NewProfile_PageParamFragment._INDEX_RTKDEVICE;
					}
				} else if (RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition == 0) {
					iIndex = NewProfile_PageParamFragment._INDEX_COORDINATES;
				} else if ((RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition == _RTKDevice._QBOX8) ||
				           (RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition == _RTKDevice._QBOX8SMARTBASE)) {
					iIndex = NewProfile_PageParamFragment._INDEX_RTKDEVICE;
				} else if ((RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition == _RTKDevice._QBOX8_DUAL) ||
				           (RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition == _RTKDevice._SMARTBASE)) {
					iIndex = NewProfile_PageParamFragment._INDEX_RTKDEVICE;
				}
			} else if ((iIndex == NewProfile_PageParamFragment._INDEX_RTKINTERNALGPRS) || (iIndex == NewProfile_PageParamFragment._INDEX_RTKRADIO)) {
				if (iIndex == NewProfile_PageParamFragment._INDEX_RTKINTERNALGPRS) {
					if (checkNTRIPValues ()) {
						iIndex = NewProfile_PageParamFragment._INDEX_COORDINATES;
					}
				} else {
					iIndex = NewProfile_PageParamFragment._INDEX_COORDINATES;
				}
				if (InstrumentId == InstrumentsProfiles.ID_GPS_HITARGET_QBOX8)
					iIndex = NewProfile_PageParamFragment._INDEX_COORDINATES;
			} else if (iIndex == NewProfile_PageParamFragment._INDEX_COORDINATES) {
				if (check_config ()) {
					iIndex = NewProfile_PageParamFragment._INDEX_ANTENNA;
				}
			} else if (iIndex + 1 < PageAdapter.Count) {
				iIndex++;
			}

			if (iIndex == NewProfile_PageParamFragment._INDEX_ANTENNA) {
				BottomBar.SetButtonVisibility (MIRITIA.Components.UI.ToolBar.BUTTON_TOOLBAR_NEXT, ViewStates.Invisible);
			} else {
				BottomBar.SetButtonVisibility (MIRITIA.Components.UI.ToolBar.BUTTON_TOOLBAR_NEXT, ViewStates.Visible);
			}

			if (iIndex == NewProfile_PageParamFragment._INDEX_PROFILE) {
				BottomBar.SetButtonVisibility (MIRITIA.Components.UI.ToolBar.BUTTON_TOOLBAR_NEXT, ViewStates.Gone);
				BottomBar.SetButtonVisibility (MIRITIA.Components.UI.ToolBar.BUTTON_TOOLBAR_BACK, ViewStates.Gone);
			}

			if (iIndex == NewProfile_PageParamFragment._INDEX_RTKDEVICE)
				RtkPage.FillRTK ();
			else if (iIndex == NewProfile_PageParamFragment._INDEX_RTKRADIO)
				RtkRadioPage.FillRTKRadio ();
			else if (iIndex == NewProfile_PageParamFragment._INDEX_RTKINTERNALGPRS)
				RtkGprsPage.FillGPRS ();
			else if (iIndex == NewProfile_PageParamFragment._INDEX_COORDINATES)
				ParamPage.FillParam ();
			else if (iIndex == NewProfile_PageParamFragment._INDEX_ANTENNA)
				AntennaPage.FillAntenna ();

			Indicator.SetCurrentItem (iIndex);
		}

		private bool checkNTRIPValues ()
		{
			if (RtkGprsPage.edtMountpoint.Visibility == Android.Views.ViewStates.Visible) {
				if (RtkGprsPage.edtMountpoint.EditComponent.Text.Trim ().Length == 0) {
					Messages.MessageWarningOK (this, this.Strings [11], this.Strings [12]);
					return false;
				}
			}

			int iSelNTRIP = RtkGprsPage.cbNTRIP.ComboComponent.SelectedItemPosition;
			if (iSelNTRIP < 0) {
				Messages.MessageWarningOK (this, this.Strings [13], this.Strings [14]);
				return false;
			} else {
				NTRIPServer NTRIP = RtkGprsPage.NTRIPServer;

				RTKDevice device = RtkPage.GetRTKDevice ();
				if (InstrumentsProfiles.IsZenith25Series (InstrumentId) && (device == RTKDevice.rtkGPRSInternal) && !CheckDigits (NTRIP.IP)) {
					Messages.MessageWarningOK (this, this.Strings [15], this.Strings [16]);
					return false;
				}

				if (RtkGprsPage.swRTCM31.Visibility == Android.Views.ViewStates.Visible) {
					if (RtkGprsPage.swRTCM31.SwitchComponent.Checked) {
						Messages.MessageWarningOK (this, this.Strings [17], String.Concat (this.Strings [18], Common.CRCR, this.Strings [19]));
						return false;
					}
				}
			}
			return true;
		}

		private Boolean CheckDigits (string sValue)
		{
			bool bNumber = true;

			foreach (char c in sValue) {
				int nc = (int)c;
				if ((nc >= (int)'0') && (nc <= (int)'9')) 
					continue;
				if (nc == (int)'.') 
					continue;
				bNumber = false;
				break;
			}
			return (bNumber == true);
		}
		
		private bool check_config ()
		{
			if (CurrentProfile.IDInstrument == InstrumentsProfiles.ID_GPS_PREXISO_GNSS || ((InstrumentsProfiles.IsZenith25Series(CurrentProfile.IDInstrument) || (InstrumentsProfiles.IsZenith35Series(CurrentProfile.IDInstrument)))))
			{
				if ((ParamPage.cbUpdateFreq.ComboComponent.SelectedItemPosition == _GPSUpdateFrequency._FREQ_10) ||
				    (ParamPage.cbUpdateFreq.ComboComponent.SelectedItemPosition == _GPSUpdateFrequency._FREQ_20)) {
					Messages.MessageWarningOK (this, MainActivity.APP_NAME, this.Strings [20]);
					return false;
				}
			}
			return true;
		}

		private void switch_out (int iIndex)
		{
			switch (iIndex) {
				case NewInstrumentProfile.STEP_PROFILE:
					ProfilePage.OnPause ();
					break;
				case NewInstrumentProfile.STEP_DEVICE:
					DevicePage.OnPause ();
					break;
				case NewInstrumentProfile.STEP_RTK:
					RtkPage.OnPause ();
					break;
				case NewInstrumentProfile.STEP_RTKRADIO:
					RtkRadioPage.OnPause ();
					break;
				case NewInstrumentProfile.RtkGprsTab:
					RtkGprsPage.OnPause ();
					break;
				case NewInstrumentProfile.ParamTab:
					ParamPage.OnPause ();
					break;
				case NewInstrumentProfile.AntennaTab:
					AntennaPage.OnPause ();
					break;
				default:
					break;
			}
		}

		internal bool SaveProfile (InstrumentProfile profile)
		{
			try {
				profile.IDInstrument = InstrumentId;
				profile.Name = ProfilePage.edtProfileName.EditComponent.Text;
				if (profile.Name.Trim ().Length == 0) {
					#if DEBUG
					profile.Name = String.Concat (ProfilePage.Brand, "_", ProfilePage.Model);
					#else
					profile.Name = String.Concat (ProfilePage.Brand, " | ", ProfilePage.Model);
					#endif
				}

				if (ProfilePage.cbType.ComboComponent.SelectedItemPosition == InstrumentType._XDO.GetHashCode ()) {
					profile.IntrumentType = InstrumentType._XDO;
				} else {
					profile.IntrumentType = InstrumentType.itGPSRover;
				}

				if (profile.IDInstrument == InstrumentsProfiles.ID_GPS_NMEA_SIMULATION) {
					profile.ComSettings.PortType = PortType.File;
				} else if (profile.IDInstrument == InstrumentsProfiles.ID_GPS_NMEA_GPSHW) {
					profile.ComSettings.PortType = PortType.GPSHardware;
				} else {
					profile.ComSettings.PortType = PortType.BlueTooth;
					profile.ComSettings.BTDevice = DevicePage.DeviceName;
					profile.ComSettings.BTAddress = DevicePage.Address;
				}

				((InstrumentProfileGPS)profile).RTKSettings.RTKDevice = RTKDevice.rtkNone;

				((InstrumentProfileGPS)profile).RTKSettings.Provider.Reset ();
				((InstrumentProfileGPS)profile).RTKSettings.NTRIPServer.Reset ();
				((InstrumentProfileGPS)profile).RTKSettings.CurrentMountpoint = "";
				((InstrumentProfileGPS)profile).RTKSettings.MessageType = RTKMessageType.None;
				((InstrumentProfileGPS)profile).RTKSettings.NetworkType = RTKNetworkType.None;
				((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 0;
				((InstrumentProfileGPS)profile).RTKSettings.RadioMode = 0;
				((InstrumentProfileGPS)profile).RTKSettings.RadioSpacing = 0;
				((InstrumentProfileGPS)profile).RTKSettings.GPRSDevice = RTKDeviceModel.Unknown;
				((InstrumentProfileGPS)profile).RTKSettings.GPRSPort = 0;
				((InstrumentProfileGPS)profile).RTKSettings.RadioFrequenceList = "";
				((InstrumentProfileGPS)profile).RTKSettings.BaseID = "";
				((InstrumentProfileGPS)profile).RTKSettings.RadioPower = 0;
				((InstrumentProfileGPS)profile).RTKSettings.RadioExtBaudRate = 300;

				((InstrumentProfileGPS)profile).RTKSettings.RTCM31 = false;
				((InstrumentProfileGPS)profile).RTKSettings.RTCM31ProcessMode = RTCM31ProcessMode.None;
				((InstrumentProfileGPS)profile).RTKSettings.RTCM1025 = false;

				((InstrumentProfileGPS)profile).RTKSettings.SendGPUID = false;
				((InstrumentProfileGPS)profile).RTKSettings.GPUIDJobID = "";
				((InstrumentProfileGPS)profile).RTKSettings.GPUIDUserID = "";

				if ((RtkPage != null) && (RtkPage.swUseRTKExtraSafe != null)) {
					((InstrumentProfileGPS)profile).RTKSettings.UseRTKExtraSafe = RtkPage.swUseRTKExtraSafe.SwitchComponent.Checked;
				}

				if (profile.IDInstrument == InstrumentsProfiles.ID_GPS_NMEA_SIMULATION) {
					((InstrumentProfileGPS)profile).GPSSettings.UpdateFrequency = _GPSUpdateFrequency._FREQ_10;
				} else {
					if ((profile.IDInstrument == InstrumentsProfiles.ID_GPS_PREXISO_GNSS) || ((InstrumentsProfiles.IsZenith35Series(profile.IDInstrument)))) {
						if ((RtkPage.cbRTKDevice != null) && (RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition >= 0)) {
							RTKDevice _devicel = RtkPage.GetRTKDevice ();

							if ((_devicel == RTKDevice.rtkGPRSInternal) ||
							    (_devicel == RTKDevice._INTERNALETHERNET)) {
								if (RtkGprsPage.cbNTRIP.ComboComponent.SelectedItemPosition >= 0) {
									if (_devicel == RTKDevice.rtkGPRSInternal) {
										((InstrumentProfileGPS)profile).RTKSettings.RTKDevice = RTKDevice.rtkGPRSInternal;
									} else {
										((InstrumentProfileGPS)profile).RTKSettings.RTKDevice = RTKDevice._INTERNALETHERNET;
									}

									if (RtkGprsPage.Provider != null) {
										((InstrumentProfileGPS)profile).RTKSettings.Provider.Assign (RtkGprsPage.Provider);
									}
									if (RtkGprsPage.NTRIPServer != null) {
										((InstrumentProfileGPS)profile).RTKSettings.NTRIPServer.Assign (RtkGprsPage.NTRIPServer);
									}
									((InstrumentProfileGPS)profile).RTKSettings.CurrentMountpoint = RtkGprsPage.edtMountpoint.EditComponent.Text;
									((InstrumentProfileGPS)profile).RTKSettings.MessageType = RtkGprsPage.RTKMessageType;

									if (RtkGprsPage.swRTCM31 != null) {
										((InstrumentProfileGPS)profile).RTKSettings.RTCM31 = RtkGprsPage.swRTCM31.SwitchComponent.Checked;
										((InstrumentProfileGPS)profile).RTKSettings.RTCM31ProcessMode = RtkGprsPage.GetProcessMode ();
										((InstrumentProfileGPS)profile).RTKSettings.RTCM1025 = RtkGprsPage.swRTCM1025.SwitchComponent.Checked;
									}
								}
							}

							if (_devicel == RTKDevice.rtkRadioInternal) {
								((InstrumentProfileGPS)profile).RTKSettings.RTKDevice = RTKDevice.rtkRadioInternal;
								if (RtkRadioPage.cbChannels.ComboComponent.SelectedItemPosition >= 0) {
									((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = (short)(RtkRadioPage.cbChannels.ComboComponent.SelectedItemPosition + 1);
								}
								if (RtkRadioPage.cbRadioModes.ComboComponent.SelectedItemPosition >= 0) {
									((InstrumentProfileGPS)profile).RTKSettings.RadioMode = (short)RtkRadioPage.cbRadioModes.ComboComponent.SelectedItemPosition;
								}
								if (RtkRadioPage.cbRadioSpacing.ComboComponent.SelectedItemPosition >= 0) {
									((InstrumentProfileGPS)profile).RTKSettings.RadioSpacing = (short)RtkRadioPage.cbRadioSpacing.ComboComponent.SelectedItemPosition;
								}

								if (RtkRadioPage.swRadioPower.SwitchComponent.Checked) {
									((InstrumentProfileGPS)profile).RTKSettings.RadioPower = _RadioPower._HIGH;
								} else {
									((InstrumentProfileGPS)profile).RTKSettings.RadioPower = _RadioPower._LOW;
								}

								string sFrequences2 = "";
                            	
								for (int i = 0; i < RtkRadioPage.Frequences.Count; i++) {
									sFrequences2 += RtkRadioPage.Frequences [i]; 
									if (i < (RtkRadioPage.Frequences.Count - 1))
										sFrequences2 += ",";
								}

								((InstrumentProfileGPS)profile).RTKSettings.RadioFrequenceList = sFrequences2;
								((InstrumentProfileGPS)profile).RTKSettings.MessageType = RtkRadioPage.RTKMessageType;
								((InstrumentProfileGPS)profile).RTKSettings.UseBaseID = RtkRadioPage.swSetBaseID.SwitchComponent.Checked;
								if (((InstrumentProfileGPS)profile).RTKSettings.MessageType == RTKMessageType.RTCA) {
									((InstrumentProfileGPS)profile).RTKSettings.BaseID = RtkRadioPage.edtBaseIDText.EditComponent.Text;
								} else {
									((InstrumentProfileGPS)profile).RTKSettings.BaseID = RtkRadioPage.edtBaseID.EditComponent.Value.ToString ();
								}
							} else if (_devicel == RTKDevice.rtkRadioExternal) {
								((InstrumentProfileGPS)profile).RTKSettings.RTKDevice = RTKDevice.rtkRadioExternal;
								((InstrumentProfileGPS)profile).RTKSettings.RadioExtBaudRate = RtkRadioPage.RadioExtBaudRate;
								((InstrumentProfileGPS)profile).RTKSettings.MessageType = RtkRadioPage.RTKMessageType;
								((InstrumentProfileGPS)profile).RTKSettings.UseBaseID = RtkRadioPage.swSetBaseID.SwitchComponent.Checked;
								if (((InstrumentProfileGPS)profile).RTKSettings.MessageType == RTKMessageType.RTCA) {
									((InstrumentProfileGPS)profile).RTKSettings.BaseID = RtkRadioPage.edtBaseIDText.EditComponent.Text;
								} else {
									((InstrumentProfileGPS)profile).RTKSettings.BaseID = RtkRadioPage.edtBaseID.EditComponent.Value.ToString ();
								}
							}
						}
					} else if (InstrumentsProfiles.IsZenith25Series (profile.IDInstrument)) {
						if (RtkPage.cbRTKDevice != null) {
							
							if (RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition >= 0) {
								RTKDevice _device2 = RtkPage.GetRTKDevice ();

								if ((_device2 == RTKDevice.rtkGPRSInternal) || (_device2 == RTKDevice._INTERNALETHERNET)) {
									if (RtkGprsPage.cbProvider.ComboComponent.SelectedItemPosition >= 0) {
										if (RtkGprsPage.cbNTRIP.ComboComponent.SelectedItemPosition >= 0) {
											if (_device2 == RTKDevice.rtkGPRSInternal) {
												((InstrumentProfileGPS)profile).RTKSettings.RTKDevice = RTKDevice.rtkGPRSInternal;
											} else {
												((InstrumentProfileGPS)profile).RTKSettings.RTKDevice = RTKDevice._INTERNALETHERNET;
											}

											if (InstrumentsProfiles.IsZenith25Series (profile.IDInstrument)) {
												((InstrumentProfileGPS)profile).RTKSettings.GPRSDevice = RTKDeviceModel._ZENITH_10;
											}
											if (RtkGprsPage.Provider != null) {
												((InstrumentProfileGPS)profile).RTKSettings.Provider.Assign (RtkGprsPage.Provider);
											}
											if (RtkGprsPage.NTRIPServer != null) {
												((InstrumentProfileGPS)profile).RTKSettings.NTRIPServer.Assign (RtkGprsPage.NTRIPServer);
											}
											((InstrumentProfileGPS)profile).RTKSettings.CurrentMountpoint = RtkGprsPage.edtMountpoint.EditComponent.Text;
											((InstrumentProfileGPS)profile).RTKSettings.MessageType = RtkGprsPage.RTKMessageType;
											((InstrumentProfileGPS)profile).RTKSettings.NetworkType = RtkGprsPage.RTKNetworkType;

											if (RtkGprsPage.swRTCM31 != null) {
												((InstrumentProfileGPS)profile).RTKSettings.RTCM31 = RtkGprsPage.swRTCM31.SwitchComponent.Checked;
												((InstrumentProfileGPS)profile).RTKSettings.RTCM31ProcessMode = RtkGprsPage.GetProcessMode ();
												((InstrumentProfileGPS)profile).RTKSettings.RTCM1025 = RtkGprsPage.swRTCM1025.SwitchComponent.Checked;
											}

											if (RtkGprsPage.swSendGPUID != null) {
												((InstrumentProfileGPS)profile).RTKSettings.SendGPUID = RtkGprsPage.swSendGPUID.SwitchComponent.Checked;
												((InstrumentProfileGPS)profile).RTKSettings.GPUIDJobID = RtkGprsPage.GetGPUIDJobID ();
												((InstrumentProfileGPS)profile).RTKSettings.GPUIDUserID = RtkGprsPage.GetGPUIDUserID ();
											}
										}
									}
								}
								if (_device2 == RTKDevice.rtkRadioInternal) {
									((InstrumentProfileGPS)profile).RTKSettings.RTKDevice = RTKDevice.rtkRadioInternal;
									if (InstrumentsProfiles.IsZenith25Series (((InstrumentProfileGPS)profile).IDInstrument)) {
										((InstrumentProfileGPS)profile).RTKSettings.GPRSDevice = RTKDeviceModel._ZENITH_10;
									}
									((InstrumentProfileGPS)profile).RTKSettings.RadioFrequenceList = "";
									if ((((InstrumentProfileGPS)profile).RTKSettings.GPRSDevice == RTKDeviceModel._ZENITH_25_HE) ||
                                		(((InstrumentProfileGPS)profile).RTKSettings.GPRSDevice == RTKDeviceModel._ZENITH_25_PRO) ||
                                		(((InstrumentProfileGPS)profile).RTKSettings.GPRSDevice == RTKDeviceModel._ZENITH_10)) {
										switch (RtkRadioPage.cbChannels.ComboComponent.SelectedItemPosition) {
											case 0: 
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 9;
												break;
											case 1:
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 10;
												break;
											case 2:
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 11;
												break;
											case 3:
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 12;
												break;
											case 4:
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 13;
												break;
											case 5:
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 24;
												break;
											case 6:
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 36;
												break;
											case 7:
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 37;
												break;
											case 8:
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 38;
												break;
											case 9:
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 39;
												break;
											case 10:
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 40;
												break;
											case 11:
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 41;
												break;
											case 12:
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 42;
												break;
											case 13:
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 43;
												break;
											case 14:
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 44;
												break;
											case 15:
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 45;
												break;
											case 16:
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 46;
												break;
											default:
												((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = 9;
												break;
										}
									} else if (((InstrumentProfileGPS)profile).RTKSettings.GPRSDevice == RTKDeviceModel._ZENITH_12) {
										if (RtkRadioPage.cbChannels.ComboComponent.SelectedItemPosition >= 0) {
											((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = (short)RtkRadioPage.cbChannels.ComboComponent.SelectedItemPosition;
										}
									}		
									((InstrumentProfileGPS)profile).RTKSettings.MessageType = RtkRadioPage.RTKMessageType;
									((InstrumentProfileGPS)profile).RTKSettings.UseBaseID = RtkRadioPage.swSetBaseID.SwitchComponent.Checked;
									if (((InstrumentProfileGPS)profile).RTKSettings.MessageType == RTKMessageType.RTCA) {
										((InstrumentProfileGPS)profile).RTKSettings.BaseID = RtkRadioPage.edtBaseIDText.EditComponent.Text;
									} else {
										((InstrumentProfileGPS)profile).RTKSettings.BaseID = RtkRadioPage.edtBaseID.EditComponent.Value.ToString ();
									}
								} else if (_device2 == RTKDevice.rtkRadioExternal) {
									((InstrumentProfileGPS)profile).RTKSettings.RTKDevice = RTKDevice.rtkRadioExternal;
									((InstrumentProfileGPS)profile).RTKSettings.RadioChannel = (short)RtkRadioPage.cbChannels.ComboComponent.SelectedItemPosition;
									((InstrumentProfileGPS)profile).RTKSettings.MessageType = RtkRadioPage.RTKMessageType;
									((InstrumentProfileGPS)profile).RTKSettings.UseBaseID = RtkRadioPage.swSetBaseID.SwitchComponent.Checked;
									if (((InstrumentProfileGPS)profile).RTKSettings.MessageType == RTKMessageType.RTCA) {
										((InstrumentProfileGPS)profile).RTKSettings.BaseID = RtkRadioPage.edtBaseIDText.EditComponent.Text;
									} else {
										((InstrumentProfileGPS)profile).RTKSettings.BaseID = RtkRadioPage.edtBaseID.EditComponent.Value.ToString ();
									}
								}
							}
						}
					} else if (InstrumentId == InstrumentsProfiles.ID_GPS_HITARGET_QBOX8) {
						if (RtkPage.cbRTKDevice != null) {
							if (RtkPage.cbRTKDevice.ComboComponent.SelectedItemPosition >= 0) {
								RTKDevice _device3 = RtkPage.GetRTKDevice ();

								if ((_device3 == RTKDevice.rtkGPRSInternal) || (_device3 == RTKDevice._INTERNALETHERNET)) {
									if (RtkGprsPage.cbNTRIP.ComboComponent.SelectedItemPosition >= 0) {
										if (_device3 == RTKDevice.rtkGPRSInternal) {
											((InstrumentProfileGPS)profile).RTKSettings.RTKDevice = RTKDevice.rtkGPRSInternal;
										} else {
											((InstrumentProfileGPS)profile).RTKSettings.RTKDevice = RTKDevice._INTERNALETHERNET;
										}

										if (RtkGprsPage.Provider != null) {
											((InstrumentProfileGPS)profile).RTKSettings.Provider.Assign (RtkGprsPage.Provider);
										}
										if (RtkGprsPage.NTRIPServer != null) {
											((InstrumentProfileGPS)profile).RTKSettings.NTRIPServer.Assign (RtkGprsPage.NTRIPServer);
										}
										((InstrumentProfileGPS)profile).RTKSettings.CurrentMountpoint = RtkGprsPage.edtMountpoint.EditComponent.Text;
										((InstrumentProfileGPS)profile).RTKSettings.MessageType = RtkGprsPage.RTKMessageType;

										if (RtkGprsPage.swRTCM31 != null) {
											((InstrumentProfileGPS)profile).RTKSettings.RTCM31 = RtkGprsPage.swRTCM31.SwitchComponent.Checked;
											((InstrumentProfileGPS)profile).RTKSettings.RTCM31ProcessMode = RtkGprsPage.GetProcessMode ();
											((InstrumentProfileGPS)profile).RTKSettings.RTCM1025 = RtkGprsPage.swRTCM1025.SwitchComponent.Checked;
										}
									}
								}
							}
						}
					}
				}

				if (InstrumentId == InstrumentsProfiles.ID_GPS_NMEA_SIMULATION) {
					GPSSettings objGps = ((InstrumentProfileGPS)profile).GPSSettings;

					if (ParamPage.swSetCoords.SwitchComponent.Checked) {
						if ((ParamPage.edtLat.EditComponent.Value != 0) ||
						    (ParamPage.edtLong.EditComponent.Value != 0))
							objGps.SettedCoords = true;
						else
							objGps.SettedCoords = false;

					} else {
						objGps.SettedCoords = false;
					}
					((InstrumentProfileGPS)profile).GPSSettings.Latitude = ((InstrumentProfileGPS)profile).GPSSettings.SettedCoords ? ParamPage.edtLat.EditComponent.Value : 0;
					((InstrumentProfileGPS)profile).GPSSettings.Longitude = ((InstrumentProfileGPS)profile).GPSSettings.SettedCoords ? ParamPage.edtLong.EditComponent.Value : 0;
				}

				if (ParamPage.edtCutOffAngle != null) {
					((InstrumentProfileGPS)profile).GPSSettings.CutOffAngle = (short)ParamPage.edtCutOffAngle.EditComponent.Value;
				}

				#region "frequence"
				if (ParamPage.cbUpdateFreq != null) {
					if (ParamPage.cbUpdateFreq.ComboComponent.SelectedItemPosition == _GPSUpdateFrequency._FREQ_1) {
						((InstrumentProfileGPS)profile).GPSSettings.UpdateFrequency = _GPSUpdateFrequency._FREQ_1;
					} else if (ParamPage.cbUpdateFreq.ComboComponent.SelectedItemPosition == _GPSUpdateFrequency._FREQ_5) {
						((InstrumentProfileGPS)profile).GPSSettings.UpdateFrequency = _GPSUpdateFrequency._FREQ_5;
					} else if (ParamPage.cbUpdateFreq.ComboComponent.SelectedItemPosition == _GPSUpdateFrequency._FREQ_10) {
						((InstrumentProfileGPS)profile).GPSSettings.UpdateFrequency = _GPSUpdateFrequency._FREQ_10;
					} else {
						((InstrumentProfileGPS)profile).GPSSettings.UpdateFrequency = _GPSUpdateFrequency._FREQ_20;
					}
				}
				#endregion

				#region "use constelation"
				if (ParamPage.swUseGlonass != null) {
					((InstrumentProfileGPS)profile).GPSSettings.UseGlonass = ParamPage.swUseGlonass.SwitchComponent.Checked;
				}
				if (ParamPage.swUseBeiDou != null) {
					((InstrumentProfileGPS)profile).GPSSettings.UseBeiDou = ParamPage.swUseBeiDou.SwitchComponent.Checked;
				}
				if (ParamPage.swUseGalileo != null) {
					((InstrumentProfileGPS)profile).GPSSettings.UseGalileo = ParamPage.swUseGalileo.SwitchComponent.Checked;
				}
				if (ParamPage.swUseSBAS != null) {
					((InstrumentProfileGPS)profile).GPSSettings.UseSBAS = ParamPage.swUseSBAS.SwitchComponent.Checked;
				}
				#endregion
				
				#region "antenna"
				if ((AntennaPage != null) && (AntennaPage.cbAntenna != null)) {
					((InstrumentProfileGPS)profile).AntennaSettings.Model = AntennaPage.Antenna;
					((InstrumentProfileGPS)profile).AntennaSettings.OffsetL1 = 0.0;
					((InstrumentProfileGPS)profile).AntennaSettings.OffsetL2 = 0.0;
					((InstrumentProfileGPS)profile).AntennaSettings.Height = AntennaPage.edtHAntenna.EditComponent.Value;
				}
				#endregion
			} catch (Exception ex) {
				Messages.MessageWarningOK (this, MainActivity.APP_NAME, ex.Message);
				return false;
			}
			return true;
		}
	}
}
