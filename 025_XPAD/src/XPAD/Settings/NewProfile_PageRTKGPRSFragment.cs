/*
 * Edits a GPS instrument profile's RTK-over-cellular settings: the network provider, correction
 * caster, mountpoint, data format, network link type, RTCM 3.1 options and GPUID fields.
 * OnCreateView finds the panels, fills the provider and caster combos from the stored lists, then
 * calls FillGPRS. On its first run FillGPRS copies the profile's RTKSettings into cached fields;
 * every run pushes those fields into the controls. OnPause copies the controls back into the same
 * fields, so a later FillGPRS restores the user's last choices rather than the saved profile.
 * Panel visibility depends on the instrument id, the caster's network mode and the switches, and
 * public getters expose the current choices.
 */
namespace XPAD.Settings
{
	using System;
	using System.Collections;
	using Android.App;
	using Android.Content;
	using Android.OS;
	using Android.Views;
	using Android.Webkit;
	using Android.Widget;
	using MIRITIA.Components.UI;
	using Android.Support.V4.App;
	using MIRITIA.Instruments.GPS;
	using MIRITIA.Instruments;
	using XPAD.Instruments;
	// MIRITIA.Instruments.GPS holds that part's own Resource class; this page's ids are the app's.
	using Resource = XPAD.Resource;
	using Android.Views.InputMethods;
	using MIRITIA.Update;
	using MIRITIA.Communication;
	using Surveying;
	using MIRITIA.CoordTransf;

	public class NewProfile_PageRTKGPRSFragment : Android.Support.V4.App.Fragment
	{
		public View view;
		/// <summary>
		/// Owning profile screen: it supplies label strings, the current profile, the instrument id
		/// and request codes. When the constructor got null, OnCreateView takes it from the hosting
		/// activity.
		/// </summary>
		private NewInstrumentProfile m_Profile;

		//RTK
		private ArrayList m_RTKProviders;
		/// <summary>
		/// Provider names shown in cbProvider, with the same indexes as m_RTKProviders, followed by
		/// one trailing "manage" label. After LoadProviders its Count is m_RTKProviders.Count + 1,
		/// and picking the last position opens the provider editor.
		/// </summary>
		private ArrayList m_ProvidersList;
		/// <summary>
		/// NTRIPServer objects from LoadNTRIPServers; entry i matches m_CastsList[i]. It is only
		/// assigned in LoadNTRIPServers, so that must run before ShowMountpointListStatus, FillGPRS
		/// or the NTRIPServer property read it.
		/// </summary>
		private ArrayList m_RTKCasts;
		/// <summary>
		/// Caster names plus one trailing "manage" label, laid out like m_ProvidersList.
		/// </summary>
		private ArrayList m_CastsList;
		/// <summary>
		/// Rebuilt by FillGPRS for the current instrument. Positions must match both
		/// GetSelIndexFromRTKMessageType and the RTKMessageType getter, which convert by index;
		/// reordering one without the others would save a different message type.
		/// </summary>
		private ArrayList m_CoreRTKDataFormat;
		private ArrayList m_RTKNetworkTypes;
		/// <summary>
		/// Index 0 InputGPS, 1 spare-as-GPS, 2 spare-as-GLONASS, the same order FillGPRS and
		/// GetProcessMode use.
		/// </summary>
		private ArrayList m_RTKRTCM31ProcessMode;

		private PanelLabelInput edtRTKGPRS;
		public PanelComboInput cbProvider;
		public PanelComboInput cbNTRIP;
		public PanelTextButtonInput edtMountpoint;
		public PanelComboInput cbDataFormat;
		public PanelComboInput cbNetworkType;
		public PanelSwitchInput swRTCM31;
		public PanelComboInput cbRTCM31Mode;
		public PanelSwitchInput swRTCM1025;
		public PanelSwitchInput swSendGPUID;
		public PanelTextInput edtGPUIDJobID;
		public PanelTextInput edtGPUIDUserID;

		//Pointers to check changes in RTK
		private bool bIsNewRTKProfile;
		/// <summary>
		/// Cached page state: set from the profile by FillGPRS while bIsNewRTKProfile is true,
		/// refreshed from the controls in OnPause, and written back into the controls by every
		/// FillGPRS.
		/// </summary>
		private int iCurrentProvider;
		/// <summary>
		/// -1 means no caster chosen; FillGPRS then leaves the caster combo's selection alone, and
		/// the caster lookups skip it.
		/// </summary>
		private int iCurrentCast;
		private string sCurrentMountpoint;
		private int iCurrentDataFormat;
		private int iCurrentNetworkType;
		private bool bRTCM31;
		/// <summary>
		/// A position in m_RTKRTCM31ProcessMode, not an RTCM31ProcessMode value.
		/// </summary>
		private int iRTCM31Mode;
		private bool bRTCM1025;
		private bool bSendGPUID;
		private string sGPUIDJobID;
		private string sGPUIDUserID;

		/// <summary>
		/// Fragments are re-created through a public parameterless constructor; this one passes
		/// null, so m_Profile is resolved later in OnCreateView.
		/// </summary>
		public NewProfile_PageRTKGPRSFragment() : this(null)
		{
			this.bIsNewRTKProfile = true;
			this.iCurrentCast = -1;
			this.sCurrentMountpoint = "";
			this.bRTCM1025 = false;
			this.sGPUIDJobID = "";
			this.sGPUIDUserID = "";
		}
		/// <summary>
		/// Builds the fixed choice lists; the provider and caster lists start empty and are filled
		/// when the view is created.
		/// </summary>
		public NewProfile_PageRTKGPRSFragment(NewInstrumentProfile ma)
		{
			this.bIsNewRTKProfile = true;
			this.iCurrentCast = -1;
			this.sCurrentMountpoint = "";
			this.bRTCM1025 = false;
			this.sGPUIDJobID = "";
			this.sGPUIDUserID = "";

			m_Profile = ma;
			m_ProvidersList = new ArrayList();
			m_CastsList = new ArrayList();
			m_RTKNetworkTypes = new ArrayList();
			// Order fixes the mapping read by the RTKNetworkType property: 0 2G, 1 3G private, 2
			// 3G public, 3 LTE, 4 Wifi.
			int pos = m_RTKNetworkTypes.Add(Strings.CORSNative_2G);
			pos = m_RTKNetworkTypes.Add(Strings.CORSNative_3G_Private);
			pos = m_RTKNetworkTypes.Add(Strings.CORSNative_3G_Public);
			pos = m_RTKNetworkTypes.Add(Strings.CORSNative_LTE);
			pos = m_RTKNetworkTypes.Add(Strings.CORSNative_Wifi);
			m_CoreRTKDataFormat = new ArrayList();

			m_RTKRTCM31ProcessMode = new ArrayList();
			pos = m_RTKRTCM31ProcessMode.Add(Strings.InputGPS);
			pos = m_RTKRTCM31ProcessMode.Add(Strings.RTCM31ProcessMode_SpareAsGPS);
			pos = m_RTKRTCM31ProcessMode.Add(Strings.RTCM31ProcessMode_SpareAsGLONASS);
		}

		/// <summary>
		/// Every panel whose visibility depends on state starts Invisible and is shown later by
		/// FillGPRS or the handlers. An exception inside the try is swallowed and the view is still
		/// returned, so later steps may not have run.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Assigns only when no profile was passed. The cast sits before the try, so an
			// activity of another type throws out of this method.
			m_Profile ??= (NewInstrumentProfile)Activity;
			this.view = inflater.Inflate(Resource.Layout.NewProfilePageRTKGPRS, container, false);
			try
			{
				this.edtRTKGPRS = view.FindViewById<PanelLabelInput>(Resource.Id.pl_rtk_gprs);
				this.edtRTKGPRS.Caption = m_Profile.TabTitles[XPAD.Instruments.InstrumentsProfiles.RESOURCE_RTK_LABEL];

				this.cbProvider = view.FindViewById<PanelComboInput>(Resource.Id.cbProvider);
				this.cbProvider.Caption = m_Profile.Strings[XPAD.Instruments.InstrumentsProfiles.RESOURCE_PROVIDER_LABEL];
				this.cbProvider.ComboComponent.SetDialogStyle(Resource.Drawable.nonactivecbo);

				this.cbNTRIP = view.FindViewById<PanelComboInput>(Resource.Id.cbNTRIP);
				this.cbNTRIP.Caption = m_Profile.Strings[XPAD.Instruments.InstrumentsProfiles.RESOURCE_CAST_LABEL];
				this.cbNTRIP.ComboComponent.SetDialogStyle(Resource.Drawable.nonactivecbo);

				this.edtMountpoint = view.FindViewById<PanelTextButtonInput>(Resource.Id.edtMountpoint);
				this.edtMountpoint.Caption = m_Profile.Strings[XPAD.Instruments.InstrumentsProfiles.RESOURCE_CAST_CODE_LABEL];
				this.edtMountpoint.EditComponent.OnEditButtonClick += edtMountpoint_OnEditButtonClick;

				this.cbDataFormat = view.FindViewById<PanelComboInput>(Resource.Id.cbDataFormat);
				this.cbDataFormat.Caption = m_Profile.Strings[XPAD.Instruments.InstrumentsProfiles.RESOURCE_CAST_DATAFORMAT_LABEL];
				this.cbDataFormat.ComboComponent.SetDialogStyle(Resource.Drawable.nonactivecbo);

				this.cbNetworkType = view.FindViewById<PanelComboInput>(Resource.Id.cbNetworkType);
				this.cbNetworkType.Caption = m_Profile.Strings[XPAD.Instruments.InstrumentsProfiles.RESOURCE_CAST_NETWORK_LABEL];
				this.cbNetworkType.ComboComponent.SetDialogStyle(Resource.Drawable.nonactivecbo);

				this.swRTCM31 = view.FindViewById<PanelSwitchInput>(Resource.Id.swRTCM31);
				this.swRTCM31.Visibility = ViewStates.Invisible;
				this.swRTCM31.Caption = m_Profile.Strings[XPAD.Instruments.InstrumentsProfiles.RESOURCE_CAST_RTCM31_LABEL];
				this.swRTCM31.SwitchComponent.OnChangedValue += swRTCM31_OnChange;

				this.cbRTCM31Mode = view.FindViewById<PanelComboInput>(Resource.Id.cbRTCM31Mode);
				this.cbRTCM31Mode.Caption = Strings.InputGPS;
				this.cbRTCM31Mode.ComboComponent.SetDialogStyle(Resource.Drawable.nonactivecbo);
				this.cbRTCM31Mode.Visibility = ViewStates.Invisible;

				this.swRTCM1025 = view.FindViewById<PanelSwitchInput>(Resource.Id.swRTCM1025);
				this.swRTCM1025.Visibility = ViewStates.Invisible;
				this.swRTCM1025.Caption = Strings.CORSNative_RTCM1025_Label;

				this.swSendGPUID = view.FindViewById<PanelSwitchInput>(Resource.Id.swSendGPUID);
				this.swSendGPUID.Visibility = ViewStates.Invisible;
				this.swSendGPUID.Caption = m_Profile.Strings[XPAD.Instruments.InstrumentsProfiles.RESOURCE_CAST_SENDGPUID_LABEL];
				this.swSendGPUID.SwitchComponent.OnChangedValue += swSendGPUID_OnChange;
				this.swSendGPUID.Separator_Visibility = ViewStates.Invisible;

				this.edtGPUIDJobID = view.FindViewById<PanelTextInput>(Resource.Id.edtGPUIDJobID);
				this.edtGPUIDJobID.Visibility = ViewStates.Invisible;
				this.edtGPUIDJobID.Caption = m_Profile.Strings[XPAD.Instruments.InstrumentsProfiles.RESOURCE_CAST_GPUIDJID_LABEL];

				this.edtGPUIDUserID = view.FindViewById<PanelTextInput>(Resource.Id.edtGPUIDUserID);
				this.edtGPUIDUserID.Visibility = ViewStates.Invisible;
				this.edtGPUIDUserID.Caption = m_Profile.Strings[XPAD.Instruments.InstrumentsProfiles.RESOURCE_CAST_GPUIDUID_LABEL];

				// Order matters: both name lists must exist before FillGPRS looks up the profile's
				// provider and caster names in them with IndexOf, and m_RTKCasts must be loaded
				// before FillGPRS reads it.
				LoadProviders();
				LoadNTRIPServers();
				FillGPRS();

				this.cbProvider.ComboComponent.ItemSelected += cbProvider_ItemSelected;
				this.cbNTRIP.ComboComponent.ItemSelected += cbNTRIP_ItemSelected;
			}
			catch (Exception)
			{
			}
			return view;
		}
		/// <summary>
		/// Stores the controls into the cached fields for the next FillGPRS. Provider and caster
		/// positions are kept only below the trailing "manage" entry: with 3 providers the list has
		/// 4 items, so position 3 is ignored and the previous iCurrentProvider stays.
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();
			if (this.cbProvider.ComboComponent.SelectedItemPosition < this.m_ProvidersList.Count - 1)
			{
				this.iCurrentProvider = this.cbProvider.ComboComponent.SelectedItemPosition;
			}
			if (this.cbNTRIP.ComboComponent.SelectedItemPosition < this.m_CastsList.Count - 1)
			{
				this.iCurrentCast = this.cbNTRIP.ComboComponent.SelectedItemPosition;
			}
			this.sCurrentMountpoint = this.edtMountpoint.EditComponent.Text;
			this.iCurrentDataFormat = this.cbDataFormat.ComboComponent.SelectedItemPosition;
			this.iCurrentNetworkType = this.cbNetworkType.ComboComponent.SelectedItemPosition;
			this.bRTCM31 = this.swRTCM31.SwitchComponent.Checked;
			this.iRTCM31Mode = this.cbRTCM31Mode.ComboComponent.SelectedItemPosition;
			this.bRTCM1025 = this.swRTCM1025.SwitchComponent.Checked;
			this.bSendGPUID = this.swSendGPUID.SwitchComponent.Checked;
			this.sGPUIDJobID = this.edtGPUIDJobID.EditComponent.Text;
			this.sGPUIDUserID = this.edtGPUIDUserID.EditComponent.Text;
		}

		/// <summary>
		/// Pushes the cached state into the controls, clamping each combo index into range,
		/// rebuilds the data format list for the instrument, and sets which panels are shown. Only
		/// the first call reads the profile.
		/// </summary>
		public void FillGPRS()
		{
			if (bIsNewRTKProfile)
			{
				this.bIsNewRTKProfile = false;
				// Lookups are by name: a provider missing from the list gives -1, clamped to 0
				// below; a missing caster stays -1 and leaves the caster unselected. The casts to
				// InstrumentProfileGPS throw for any other profile type.
				this.iCurrentProvider = this.m_ProvidersList.IndexOf(((InstrumentProfileGPS)m_Profile.CurrentProfile).RTKSettings.Provider.Name);
				this.iCurrentCast = m_CastsList.IndexOf(((InstrumentProfileGPS)m_Profile.CurrentProfile).RTKSettings.NTRIPServer.Name);
				this.sCurrentMountpoint = ((InstrumentProfileGPS)m_Profile.CurrentProfile).RTKSettings.CurrentMountpoint;
				this.iCurrentDataFormat = GetSelIndexFromRTKMessageType(((InstrumentProfileGPS)m_Profile.CurrentProfile).RTKSettings.MessageType);
				// The enum's numeric value is used directly as the combo index and is clamped to
				// 0..4 further down.
				this.iCurrentNetworkType = (int)((InstrumentProfileGPS)m_Profile.CurrentProfile).RTKSettings.NetworkType;
				this.bRTCM31 = ((InstrumentProfileGPS)m_Profile.CurrentProfile).RTKSettings.RTCM31;
				// SpareAsGPS becomes index 1 and SpareAsGLONASS index 2; any other mode, including
				// InputGPS and None, becomes 0.
				if (((InstrumentProfileGPS)m_Profile.CurrentProfile).RTKSettings.RTCM31ProcessMode == RTCM31ProcessMode.SpareAsGPS)
				{
					this.iRTCM31Mode = 1;
				}
				else
					if (((InstrumentProfileGPS)m_Profile.CurrentProfile).RTKSettings.RTCM31ProcessMode == RTCM31ProcessMode.SpareAsGLONASS)
				{
					this.iRTCM31Mode = 2;
				}
				else
				{
					this.iRTCM31Mode = 0;
				}
				this.bSendGPUID = ((InstrumentProfileGPS)m_Profile.CurrentProfile).RTKSettings.SendGPUID;
				this.sGPUIDJobID = ((InstrumentProfileGPS)m_Profile.CurrentProfile).RTKSettings.GPUIDJobID;
				this.sGPUIDUserID = ((InstrumentProfileGPS)m_Profile.CurrentProfile).RTKSettings.GPUIDUserID;
				this.bRTCM1025 = ((InstrumentProfileGPS)m_Profile.CurrentProfile).RTKSettings.RTCM1025;
			}
			// The provider combo is shown only when the RTK page reports the internal GPRS device.
			this.cbProvider.Visibility = ((m_Profile.RtkPage.GetRTKDevice() == RTKDevice.rtkGPRSInternal) ? ViewStates.Visible : ViewStates.Invisible);
			// Example: IndexOf returned -1, so the first entry is selected. With no stored
			// providers, index 0 is the "manage" label itself.
			if (this.iCurrentProvider < 0 || this.iCurrentProvider >= this.m_ProvidersList.Count)
			{
				this.iCurrentProvider = 0;
			}
			this.cbProvider.ComboComponent.BeginUpdate();
			this.cbProvider.ComboComponent.SetSelection(this.iCurrentProvider);
			this.cbProvider.ComboComponent.EndUpdate();
			if (this.iCurrentCast >= 0)
			{
				this.cbNTRIP.ComboComponent.BeginUpdate();
				this.cbNTRIP.ComboComponent.SetSelection(this.iCurrentCast);
				this.cbNTRIP.ComboComponent.EndUpdate();
			}
			this.edtMountpoint.EditComponent.Text = this.sCurrentMountpoint;
			// Cleared and refilled on each call so the list follows the instrument; an instrument
			// matching none of the branches keeps it empty.
			this.m_CoreRTKDataFormat.Clear();
			if (m_Profile.InstrumentId == XPAD.Instruments.InstrumentsProfiles.ID_GPS_PREXISO_GNSS)
			{
				int pos = m_CoreRTKDataFormat.Add(Strings.DataFormat_LatLong_HP);
				pos = m_CoreRTKDataFormat.Add(Strings.DataFormat_LatLong_Sec);
				pos = m_CoreRTKDataFormat.Add(Strings.DataFormat_LatLong_Whole);
				pos = m_CoreRTKDataFormat.Add(Strings.DataFormat_CodeDOP);
				pos = m_CoreRTKDataFormat.Add(Strings.DataFormat_PhaseDOP);
				pos = m_CoreRTKDataFormat.Add(Strings.vtg_output);
				(this.cbDataFormat.Separator_Visibility) = ViewStates.Visible;
				this.cbNetworkType.Visibility = ViewStates.Visible;
			}
			else
				if (XPAD.Instruments.InstrumentsProfiles.IsZenith35Series(m_Profile.InstrumentId))
				{
					int pos = m_CoreRTKDataFormat.Add(Strings.DataFormat_LatLong_HP);
					pos = m_CoreRTKDataFormat.Add(Strings.DataFormat_LatLong_Sec);
					pos = m_CoreRTKDataFormat.Add(Strings.DataFormat_LatLong_Geod_HP);
					pos = m_CoreRTKDataFormat.Add(Strings.DataFormat_CodeDOP);
					(this.cbDataFormat.Separator_Visibility) = ViewStates.Visible;
					this.cbNetworkType.Visibility = ViewStates.Visible;
				}
				else
					if (XPAD.Instruments.InstrumentsProfiles.IsZenith25Series(m_Profile.InstrumentId))
					{
						int pos = m_CoreRTKDataFormat.Add(Strings.DataFormat_LatLong_HP);
						pos = m_CoreRTKDataFormat.Add(Strings.DataFormat_CodeDOP);
						pos = m_CoreRTKDataFormat.Add(Strings.DataFormat_PhaseDOP);
						pos = m_CoreRTKDataFormat.Add(Strings.DataFormat_LatLong_Geod_HP);
						(this.cbDataFormat.Separator_Visibility) = ViewStates.Visible;
						this.cbNetworkType.Visibility = ViewStates.Visible;
					}
					else
						if (m_Profile.InstrumentId == XPAD.Instruments.InstrumentsProfiles.ID_GPS_HITARGET_QBOX8)
						{
							(this.edtMountpoint.Separator_Visibility) = ViewStates.Visible;
							// For this instrument id no formats are added, so the combo is shown
							// with an empty list and index 0.
							this.cbDataFormat.Visibility = ViewStates.Visible;
						}
			// Applies the caster's network mode to the mountpoint, network type and RTCM 3.1
			// panels; out-of-range positions leave them as they are.
			ShowMountpointListStatus(this.iCurrentCast);
			// With an empty format list any stored value becomes 0.
			if (this.iCurrentDataFormat < 0 || this.iCurrentDataFormat >= this.m_CoreRTKDataFormat.Count)
			{
				this.iCurrentDataFormat = 0;
			}
			this.cbDataFormat.ComboComponent.SetSpinner(this.cbDataFormat.Caption, m_CoreRTKDataFormat, this.iCurrentDataFormat);
			if (this.iCurrentNetworkType < 0 || this.iCurrentNetworkType >= this.m_RTKNetworkTypes.Count)
			{
				this.iCurrentNetworkType = 0;
			}
			this.cbNetworkType.ComboComponent.SetSpinner(this.cbNetworkType.Caption, this.m_RTKNetworkTypes, this.iCurrentNetworkType);
			(this.swRTCM31.SwitchComponent).Checked = this.bRTCM31;
			// Calls the handler directly so the mode combo and the RTCM 1025 switch follow the
			// switch state just set.
			swRTCM31_OnChange(null, null);
			if (this.iRTCM31Mode < 0 || this.iRTCM31Mode >= this.m_RTKRTCM31ProcessMode.Count)
			{
				this.iRTCM31Mode = 0;
			}
			this.cbRTCM31Mode.ComboComponent.SetSpinner(this.cbRTCM31Mode.Caption, this.m_RTKRTCM31ProcessMode, this.iRTCM31Mode);
			(this.swRTCM1025.SwitchComponent).Checked = this.bRTCM1025;
			// RTCM 3.1 options are offered only for an in-range caster in NTRIP mode; a missing or
			// non-NTRIP caster hides them.
			bool showRTCM31 = false;
			if (iCurrentCast >= 0)
			{
				if (iCurrentCast < this.m_RTKCasts.Count)
				{
					NTRIPServer ntripServer = (NTRIPServer)m_RTKCasts[iCurrentCast];
					showRTCM31 = ntripServer.NetworkMode == NetworkMode.NTRIP;
				}
			}
			ShowHideRTCM31Options(showRTCM31);
			// GPUID applies to one instrument series only and also needs the license check.
			// Without the license the cached flag is forced false, so the switch is unchecked and,
			// through swSendGPUID_OnChange, the id fields are hidden.
			if (XPAD.Instruments.InstrumentsProfiles.IsZenith25Series(m_Profile.InstrumentId))
			{
				if (LicenseManager.IsFeatureSeven())
				{
					this.swSendGPUID.Visibility = ViewStates.Visible;
				}
				else
				{
					this.swSendGPUID.Visibility = ViewStates.Invisible;
					this.bSendGPUID = false;
				}
				(this.swSendGPUID.SwitchComponent).Checked = this.bSendGPUID;
				swSendGPUID_OnChange(null, null);
				this.edtGPUIDJobID.EditComponent.Text = this.sGPUIDJobID;
				this.edtGPUIDUserID.EditComponent.Text = this.sGPUIDUserID;
			}
			else
			{
				this.swSendGPUID.Visibility = ViewStates.Invisible;
				this.edtGPUIDJobID.Visibility = ViewStates.Invisible;
				this.edtGPUIDUserID.Visibility = ViewStates.Invisible;
			}
		}

		/// <summary>
		/// Rebuilds the provider list from storage on each call, appending the "manage" label last.
		/// EndUpdate is in finally, so it pairs with BeginUpdate even if loading throws.
		/// </summary>
		public void LoadProviders()
		{
			try
			{
				this.cbProvider.ComboComponent.BeginUpdate();
				this.m_ProvidersList.Clear();
				this.m_RTKProviders = new ArrayList();
				// Replaces the list object, so the Provider property reads the newly loaded
				// providers.
				XPAD.Instruments.InstrumentsProfiles.LoadProvidersList(this.m_RTKProviders);
				for (int i = 0; i < m_RTKProviders.Count; i++)
				{
					int pos = m_ProvidersList.Add(((GSMProvider)m_RTKProviders[i]).Name);
				}
				m_ProvidersList.Add(m_Profile.Strings[XPAD.Instruments.InstrumentsProfiles.RESOURCE_MANAGE_PROVIDERS_LABEL]);
				this.cbProvider.ComboComponent.SetSpinner(this.cbProvider.Caption, this.m_ProvidersList, this.iCurrentProvider);
			}
			finally
			{
				this.cbProvider.ComboComponent.EndUpdate();
			}
		}

		/// <summary>
		/// Same scheme as LoadProviders, for casters and the "manage casts" label.
		/// </summary>
		public void LoadNTRIPServers()
		{
			try
			{
				this.cbNTRIP.ComboComponent.BeginUpdate();
				this.m_CastsList.Clear();
				this.m_RTKCasts = new ArrayList();
				XPAD.Instruments.InstrumentsProfiles.LoadNTRIPServersList(this.m_RTKCasts);
				for (int i = 0; i < m_RTKCasts.Count; i++)
				{
					int pos = m_CastsList.Add(((NTRIPServer)m_RTKCasts[i]).Name);
				}
				m_CastsList.Add(m_Profile.Strings[XPAD.Instruments.InstrumentsProfiles.RESOURCE_MANAGE_CASTS_LABEL]);
				this.cbNTRIP.ComboComponent.SetSpinner(this.cbNTRIP.Caption, this.m_CastsList, this.iCurrentCast);
			}
			finally
			{
				this.cbNTRIP.ComboComponent.EndUpdate();
			}
		}

		/// <summary>
		/// The last position is the "manage" entry: it opens the provider editor.
		/// Activity.StartActivityForResult delivers the result to the activity, not to this
		/// fragment.
		/// </summary>
		void cbProvider_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			if (e.Position == this.m_ProvidersList.Count - 1)
			{
				var i = new Intent(this.Activity, typeof(Settings.Providers));
				this.Activity.StartActivityForResult(i, m_Profile.RequestProviders);
			}
			else
			{
				iCurrentProvider = cbProvider.ComboComponent.SelectedItemPosition;
			}
		}

		/// <summary>
		/// The "manage" entry opens the caster editor for this instrument id; any other in-range
		/// position becomes the current caster and updates the dependent panels.
		/// </summary>
		void cbNTRIP_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			if (e.Position == this.m_CastsList.Count - 1)
			{
				var i = new Intent(this.Activity, typeof(Settings.NTRIPServers));
				i.PutExtra(Settings.NTRIPServers.PARAM_PROFILE_ID, m_Profile.InstrumentId);
				this.Activity.StartActivityForResult(i, m_Profile.RequestNtripServers);
			}
			else
			{
				if (e.Position >= 0 && e.Position < this.m_CastsList.Count - 1)
				{
					NTRIPServer o2 = (NTRIPServer)m_RTKCasts[e.Position];
					if (o2.NetworkMode == NetworkMode.NTRIP)
					{
						// Moving from one caster to another clears the mountpoint. Example:
						// iCurrentCast 1 and position 2 clears it, while a first pick with
						// iCurrentCast -1 keeps the text.
						if (iCurrentCast >= 0 && iCurrentCast != e.Position)
						{
							this.edtMountpoint.EditComponent.Text = "";
						}
						// With no mountpoint the format combo is enabled again, undoing a disable
						// from SetMountPoint.
						if (this.edtMountpoint.EditComponent.Text.Trim().Length == 0)
						{
							this.cbDataFormat.ComboComponent.SetEnabled(true);
						}
					}
					iCurrentCast = cbNTRIP.ComboComponent.SelectedItemPosition;
					ShowMountpointListStatus(e.Position);
				}
			}
		}

		/// <summary>
		/// Builds a fresh GPS profile with the current communication settings, saves it through
		/// m_Profile and opens the mountpoint list with the selected caster's name and that
		/// profile. Any exception is swallowed, so nothing opens.
		/// </summary>
		void edtMountpoint_OnEditButtonClick(object sender, EventArgs e)
		{
			try
			{
				InstrumentProfileGPS profileGPS = new InstrumentProfileGPS(true);
				profileGPS.ComSettings = m_Profile.CurrentProfile.ComSettings;
				// Tests the new profile's own IDInstrument, not m_Profile.InstrumentId.
				if (XPAD.Instruments.InstrumentsProfiles.IsZenith25Series(profileGPS.IDInstrument))
				{
					(profileGPS.RTKSettings.GPRSDevice) = RTKDeviceModel.Zenith25InternalGPRS;
				}
				this.m_Profile.SaveProfile(profileGPS);
				var i = new Intent(this.Activity, typeof(Settings.MountPoints));
				// Takes the displayed name at the selected position. If the "manage" entry is
				// selected, its label is what gets passed.
				string strNTRIP = (string)m_CastsList[this.cbNTRIP.ComboComponent.SelectedItemPosition];
				i.PutExtra(Settings.MountPoints.PARAM_CAST_CODE, strNTRIP);
				// An Intent extra accepts the profile only as a Java serializable, hence the cast.
				i.PutExtra(Settings.MountPoints.PARAM_PROFILE, (Java.IO.ISerializable)profileGPS);
				i.PutExtra(Settings.MountPoints.PARAM_IS_NEW_PROFILE, false);
				this.Activity.StartActivityForResult(i, m_Profile.RequestMountpoint);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Inverse of the RTKMessageType getter for each instrument branch, giving a position in
		/// m_CoreRTKDataFormat. Example: DOP_Phase gives 4 in the first branch but 2 in the third.
		/// Unlisted types and other instruments give 0.
		/// </summary>
		private int GetSelIndexFromRTKMessageType(RTKMessageType rtkMessageType)
		{
			if (m_Profile.InstrumentId == XPAD.Instruments.InstrumentsProfiles.ID_GPS_PREXISO_GNSS)
			{
				switch (rtkMessageType)
				{
					case RTKMessageType.LatLong_HP:
						return 0;
					case RTKMessageType.LatLong_Sec:
						return 1;
					case RTKMessageType.LatLong_Whole:
						return 2;
					case RTKMessageType.DOP_Code:
						return 3;
					case RTKMessageType.DOP_Phase:
						return 4;
					case RTKMessageType.VTG:
						return 5;
					default:
						return 0;
				}
			}
			else
				if (XPAD.Instruments.InstrumentsProfiles.IsZenith35Series(m_Profile.InstrumentId))
			{
				switch (rtkMessageType)
				{
					case RTKMessageType.LatLong_HP:
						return 0;
					case RTKMessageType.LatLong_Sec:
						return 1;
					case RTKMessageType.LatLong_GeoidHP:
						return 2;
					case RTKMessageType.DOP_Code:
						return 3;
					default:
						return 0;
				}
			}
			else
				if (XPAD.Instruments.InstrumentsProfiles.IsZenith25Series(m_Profile.InstrumentId))
			{
				switch (rtkMessageType)
				{
					case RTKMessageType.LatLong_HP:
						return 0;
					case RTKMessageType.DOP_Code:
						return 1;
					case RTKMessageType.DOP_Phase:
						return 2;
					case RTKMessageType.LatLong_GeoidHP:
						return 3;
					default:
						return 0;
				}
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// The RTCM 3.1 switch is shown only when show is true, the selected format maps to
		/// LatLong_HP and the instrument has one of the three format lists; otherwise the switch
		/// and the mode combo are hidden. This method leaves the RTCM 1025 switch as it is.
		/// </summary>
		private void ShowHideRTCM31Options(bool show)
		{
			if (RTKMessageType == RTKMessageType.LatLong_HP)
			{
				if (XPAD.Instruments.InstrumentsProfiles.IsZenith25Series(m_Profile.InstrumentId) || m_Profile.InstrumentId == XPAD.Instruments.InstrumentsProfiles.ID_GPS_PREXISO_GNSS || XPAD.Instruments.InstrumentsProfiles.IsZenith35Series(m_Profile.InstrumentId))
				{
					if (show)
					{
						this.swRTCM31.Visibility = ViewStates.Visible;
						// Re-runs the switch handler so the mode combo and the 1025 switch follow
						// the switch once it appears.
						swRTCM31_OnChange(this, null);
					}
					else
					{
						this.swRTCM31.Visibility = ViewStates.Invisible;
						this.cbRTCM31Mode.Visibility = ViewStates.Invisible;
					}
				}
				else
				{
					this.swRTCM31.Visibility = ViewStates.Invisible;
					this.cbRTCM31Mode.Visibility = ViewStates.Invisible;
				}
			}
			else
			{
				this.swRTCM31.Visibility = ViewStates.Invisible;
				this.cbRTCM31Mode.Visibility = ViewStates.Invisible;
			}
		}

		/// <summary>
		/// Called when a new mountpoint is selected. Retrieves mountpoint information and fills "edtMountpoint" and "cbDataFormat".
		/// </summary>
		/// <param name="mountPoint"></param>
		public void SetMountPoint(Mountpoint mountPoint)
		{
			// Looks up the mountpoint's data format string in the current format list. When it is
			// found, that format is selected and the combo enabled; when it is missing, the combo
			// is disabled and keeps its previous selection.
			this.sCurrentMountpoint = mountPoint.Name;
			this.edtMountpoint.EditComponent.Text = this.sCurrentMountpoint;
			int index = m_CoreRTKDataFormat.IndexOf(mountPoint.DataFormat);
			if (index >= 0)
			{
				this.cbDataFormat.ComboComponent.SetSelection(index);
				this.cbDataFormat.ComboComponent.SetEnabled(true);
			}
			else
			{
				this.cbDataFormat.ComboComponent.SetEnabled(false);
			}
		}

		/// <summary>
		/// Ignores its arguments, which is why FillGPRS and ShowHideRTCM31Options call it with
		/// nulls.
		/// </summary>
		void swRTCM31_OnChange(object sender, EventArgs e)
		{
			if (this.swRTCM31.SwitchComponent.Checked)
			{
				this.cbRTCM31Mode.Visibility = ViewStates.Visible;
				this.swRTCM1025.Visibility = ViewStates.Visible;
			}
			else
			{
				this.cbRTCM31Mode.Visibility = ViewStates.Invisible;
				this.swRTCM1025.Visibility = ViewStates.Invisible;
			}
		}

		void swSendGPUID_OnChange(object sender, EventArgs e)
		{
			if (this.swSendGPUID.SwitchComponent.Checked)
			{
				this.swSendGPUID.Separator_Visibility = ViewStates.Visible;
				this.edtGPUIDJobID.Visibility = ViewStates.Visible;
				this.edtGPUIDUserID.Visibility = ViewStates.Visible;
			}
			else
			{
				this.swSendGPUID.Separator_Visibility = ViewStates.Invisible;
				this.edtGPUIDJobID.Visibility = ViewStates.Invisible;
				this.edtGPUIDUserID.Visibility = ViewStates.Invisible;
			}
		}

		/// <summary>
		/// Positions outside m_RTKCasts, such as -1 or the "manage" entry, change nothing. An NTRIP
		/// caster shows the mountpoint field and, except for one instrument series, the network
		/// type; any other mode hides both, along with the format separator and the RTCM 3.1
		/// options.
		/// </summary>
		void ShowMountpointListStatus(int castPosition)
		{
			if (castPosition >= 0 && castPosition < this.m_RTKCasts.Count)
			{
				NTRIPServer ntripServer = (NTRIPServer)m_RTKCasts[castPosition];
				if (ntripServer.NetworkMode == NetworkMode.NTRIP)
				{
					this.edtMountpoint.Visibility = ViewStates.Visible;
					if (XPAD.Instruments.InstrumentsProfiles.IsZenith25Series(m_Profile.InstrumentId))
					{
						this.cbNetworkType.Visibility = ViewStates.Invisible;
					}
					else
					{
						this.cbNetworkType.Visibility = ViewStates.Visible;
					}
					this.cbDataFormat.Separator_Visibility = ViewStates.Visible;
					ShowHideRTCM31Options(true);
				}
				else
				{
					this.edtMountpoint.Visibility = ViewStates.Invisible;
					this.cbNetworkType.Visibility = ViewStates.Invisible;
					this.cbDataFormat.Separator_Visibility = ViewStates.Invisible;
					ShowHideRTCM31Options(false);
				}
			}
		}

		/// <summary>
		/// A switch that is off gives None. When it is on, position 1 gives SpareAsGPS, 2 gives
		/// SpareAsGLONASS, and anything else, including 0 and -1, gives InputGPS.
		/// </summary>
		public RTCM31ProcessMode GetProcessMode()
		{
			if (this.swRTCM31.SwitchComponent.Checked)
			{
				if (this.cbRTCM31Mode.ComboComponent.SelectedItemPosition == 1)
				{
					return RTCM31ProcessMode.SpareAsGPS;
				}
				else if (this.cbRTCM31Mode.ComboComponent.SelectedItemPosition == 2)
				{
					return RTCM31ProcessMode.SpareAsGLONASS;
				}
				else
				{
					return RTCM31ProcessMode.InputGPS;
				}
			}
			return RTCM31ProcessMode.None;
		}

		/// <summary>
		/// Returns the text only while the GPUID switch is visible and checked, so an unlicensed or
		/// unsupported instrument yields an empty string.
		/// </summary>
		public string GetGPUIDJobID()
		{
			if (this.swSendGPUID.Visibility == ViewStates.Visible)
			{
				if (this.swSendGPUID.SwitchComponent.Checked)
				{
					return this.edtGPUIDJobID.EditComponent.Text;
				}
			}
			return "";
		}

		public string GetGPUIDUserID()
		{
			if (this.swSendGPUID.Visibility == ViewStates.Visible)
			{
				if (this.swSendGPUID.SwitchComponent.Checked)
				{
					return this.edtGPUIDUserID.EditComponent.Text;
				}
			}
			return "";
		}

		/// <summary>
		/// Maps the combo position to the stored provider. The trailing "manage" entry or no
		/// selection gives null; with 3 providers, position 3 returns null.
		/// </summary>
		public GSMProvider Provider
		{
			get
			{
				if (m_RTKProviders.Count > 0)
				{
					if (this.cbProvider.ComboComponent.SelectedItemPosition >= 0)
					{
						if (this.cbProvider.ComboComponent.SelectedItemPosition < m_RTKProviders.Count)
						{
							return m_RTKProviders[this.cbProvider.ComboComponent.SelectedItemPosition] as GSMProvider;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Same mapping for casters: the "manage" entry or no selection gives null.
		/// </summary>
		public NTRIPServer NTRIPServer
		{
			get
			{
				if (m_RTKCasts.Count > 0)
				{
					if (this.cbNTRIP.ComboComponent.SelectedItemPosition >= 0)
					{
						if (this.cbNTRIP.ComboComponent.SelectedItemPosition < m_RTKCasts.Count)
						{
							return m_RTKCasts[this.cbNTRIP.ComboComponent.SelectedItemPosition] as NTRIPServer;
						}
					}
				}
				return null;
			}
		}

		public RTKNetworkType RTKNetworkType
		{
			get
			{
				if (this.cbNetworkType.ComboComponent.SelectedItemPosition == 0)
					return RTKNetworkType.CellularGSM2G; // 2G
				else
					if (this.cbNetworkType.ComboComponent.SelectedItemPosition == 1)
					return RTKNetworkType.CellularGSM3G_Private; // 3G Private
				else
					if (this.cbNetworkType.ComboComponent.SelectedItemPosition == 2)
					return RTKNetworkType.CellularGSM3G_Public; // 3g Public
				else
					if (this.cbNetworkType.ComboComponent.SelectedItemPosition == 3)
					return RTKNetworkType.CellularGSMLTE_Public; // LTE
				// Position 4, and any unexpected value such as -1, falls through to Wifi.
				return RTKNetworkType.WifiGSM; // Wifi
			}
		}

		/// <summary>
		/// Converts the format combo position back to a message type, mirroring
		/// GetSelIndexFromRTKMessageType. Out-of-range positions give None, except in the third
		/// branch, which falls back to LatLong_HP. ShowHideRTCM31Options reads this property.
		/// </summary>
		public RTKMessageType RTKMessageType
		{
			get
			{
				if (m_Profile.InstrumentId == XPAD.Instruments.InstrumentsProfiles.ID_GPS_PREXISO_GNSS)
				{
					int sel = this.cbDataFormat.ComboComponent.SelectedItemPosition;
					switch (sel)
					{
						case 0:
							return RTKMessageType.LatLong_HP;
						case 1:
							return RTKMessageType.LatLong_Sec;
						case 2:
							return RTKMessageType.LatLong_Whole;
						case 3:
							return RTKMessageType.DOP_Code;
						case 4:
							return RTKMessageType.DOP_Phase;
						case 5:
							return RTKMessageType.VTG;
						default:
							return RTKMessageType.None;
					}
				}
				else
					if (XPAD.Instruments.InstrumentsProfiles.IsZenith35Series(m_Profile.InstrumentId))
				{
					int sel = this.cbDataFormat.ComboComponent.SelectedItemPosition;
					switch (sel)
					{
						case 0:
							return RTKMessageType.LatLong_HP;
						case 1:
							return RTKMessageType.LatLong_Sec;
						case 2:
							return RTKMessageType.LatLong_GeoidHP;
						case 3:
							return RTKMessageType.DOP_Code;
						default:
							return RTKMessageType.None;
					}
				}
				else
					if (XPAD.Instruments.InstrumentsProfiles.IsZenith25Series(m_Profile.InstrumentId))
				{
					switch ((this.cbDataFormat.ComboComponent.SelectedItemPosition))
					{
						case 0:
							return RTKMessageType.LatLong_HP;
						case 1:
							return RTKMessageType.DOP_Code;
						case 2:
							return RTKMessageType.DOP_Phase;
						case 3:
							return RTKMessageType.LatLong_GeoidHP;
						default:
							return RTKMessageType.LatLong_HP;
					}
				}
				else
				{
					return RTKMessageType.None;
				}
			}
		}
		// The page's own texts (network links, data formats, RTCM 3.1 modes). Their text is not in
		// the source: each is empty, as the app's hidden strings are (Surveying.StringTable).
		static class Strings
		{
			internal static readonly string CORSNative_2G = "", CORSNative_3G_Private = "", CORSNative_3G_Public = "",
				CORSNative_LTE = "", CORSNative_Wifi = "", CORSNative_RTCM1025_Label = "", DataFormat_CodeDOP = "",
				DataFormat_PhaseDOP = "", DataFormat_LatLong_HP = "", DataFormat_LatLong_Geod_HP = "",
				DataFormat_LatLong_Sec = "", DataFormat_LatLong_Whole = "", InputGPS = "",
				RTCM31ProcessMode_SpareAsGLONASS = "", RTCM31ProcessMode_SpareAsGPS = "", vtg_output = "";
		}
	}
}
