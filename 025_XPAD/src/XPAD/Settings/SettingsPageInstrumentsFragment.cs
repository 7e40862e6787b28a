/*
 * A settings page for instrument profiles. It loads the profiles of one instrument category into a
 * list, lets the user pick the current profile, edit it, delete it or open a web control panel
 * through a per-row popup menu, and writes the list back only when something changed. The profiles
 * list is shared with the nested adapter, so every edit happens on that list and is followed by an
 * adapter refresh. The row index travels in popupMenu.Tag from the menu or row button to the
 * handlers and dialog callbacks. profileSelected carries the profile into the
 * receiver-configuration dialog, the progress task and its completion callback.
 */
using System;
using System.Collections.Generic;

using Android.Support.V4.App;

using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;
using Android.Graphics.Drawables;
using Android.Content;

using MIRITIA;
using MIRITIA.Core;

using XPAD.Instruments;

using MIRITIA.Dialogs;

using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;

using MIRITIA.Components;
using MIRITIA.Components.UI;
using Utils = MIRITIA.Components.UI.Utils;

using PopupMenu = MIRITIA.Components.UI.PopupMenu;


namespace XPAD.Settings
{

    public class SettingsPageInstrumentsFragment : Android.Support.V4.App.Fragment, PopupWindows.IActionItemClickListener,
                                                   PopupWindows.IPopupDismissListener
    {
        // CONST
        const short POS_ENABLE    = 0;
		const short POS_CONFIGURE = 1;
		const short POS_RESET     = 2;
        const short POS_DELETE    = 3;
        const short POS_SHAREWEB  = 4;

		public View view;

        TextView textView;
		ListView listView;
		InstrumentProfileAdapter adapter;

        IOnSwipeTouchListener onSwipeTouchListener;

		SettingsActivity mdiParent;
		InstrumentsProfiles instrumentsProfiles;
		List<InstrumentProfile> profiles;
		InstrumentProfile profileSelected;

        /// <summary>
        /// Means a reload is pending rather than done: set by the constructors and by a change of
        /// InstrumentSettingsType, cleared by LoadProfiles.
        /// </summary>
        bool bProfilesLoaded;
        /// <summary>
        /// Gates SaveProfile, so profiles are only written after an add, update, delete or change
        /// of the current profile.
        /// </summary>
        bool bAnyProfileModified;
        /// <summary>
        /// Filled by the background connection procedure and shown by OnCompleteGPSProc when the
        /// connection fails.
        /// </summary>
        string GPSLastLocateError;

        /// <summary>
        /// Rebuilt on every row click; its Tag holds the row index that the item-click and
        /// delete-confirmation handlers read back.
        /// </summary>
        internal PopupMenu popupMenu;
        internal string[] uiStrings;

        /// <summary>
        /// Backing field of InstrumentSettingsType; picks which load and save methods of
        /// instrumentsProfiles are used.
        /// </summary>
        InstrumentSettingsType type;


        /// <summary>
        /// Parameterless constructor, which Android needs to re-create a fragment; mdiParent then
        /// stays null until OnCreateView takes it from Activity.
        /// </summary>
        public SettingsPageInstrumentsFragment()
		{
			bProfilesLoaded = true;
            uiStrings = LanguageManager.LoadStrings("SettingsPageInstruments");
			instrumentsProfiles = new InstrumentsProfiles ();
			profiles = new List<InstrumentProfile> ();
            type = InstrumentSettingsType.InstrumentSettingsTypeAll;
		}

		public SettingsPageInstrumentsFragment (SettingsActivity ma)
		{
			bProfilesLoaded = true;
            uiStrings = LanguageManager.LoadStrings("SettingsPageInstruments");           
            mdiParent = ma;
			instrumentsProfiles = new InstrumentsProfiles ();
			profiles = new List<InstrumentProfile> ();
            type = InstrumentSettingsType.InstrumentSettingsTypeAll;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// mdiParent can already be set by the other constructor, so Activity is only used as a
			// fallback.
			view = inflater.Inflate (Resource.Layout.SettingsPageInstrumentsFragmentLayout, container, false);
			if (mdiParent == null)
				mdiParent = Activity as SettingsActivity;

			textView = view.FindViewById<TextView> (Resource.Id.textViewHeader);
            // The header text doubles as the empty-state message that CheckItems shows in place of
            // the list.
            textView.Text = uiStrings[0];
  
            listView = view.FindViewById<ListView> (Resource.Id.listView);

			// The adapter keeps a reference to the same profiles list, so adding, replacing or
			// removing entries here only needs NotifyDataSetChanged to update the rows.
			adapter = new InstrumentProfileAdapter(Activity, view.Context, profiles);
            // The adapter raises MenuButtonClick from the button that appears on a swiped row.
            adapter.MenuButtonClick += OnConfigureClick;
            listView.Adapter = adapter;
			listView.ItemClick += OnListItemClick;

            // Left and right swipes both toggle the swipe button of the row under the finger; any
            // other change reported by the listener clears selection and swipes.
            onSwipeTouchListener = new IOnSwipeTouchListener();
            onSwipeTouchListener.OnSwipeLeft += OnSwipeLeft;
            onSwipeTouchListener.OnSwipeRight += OnSwipeRight;
            onSwipeTouchListener.OnChanged += OnChanged;
            listView.SetOnTouchListener(onSwipeTouchListener);

            popupMenu = new PopupMenu(Activity, PopupMenu.PopupAnchor.Bottom);

            return view;
		}

		private void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
            // Only one row is highlighted at a time: earlier selection and swipe marks are cleared
            // before the clicked row is marked and its menu opened.
            adapter.ClearSelection();
            adapter.SetHighlighted(e.Position, true);
            OnCreateProfilePopupMenu(e.View, e.Position);
        }

        /// <summary>
        /// Shows the list when the adapter has rows and the header message when it has none;
        /// adapter.Count is the count of the shared profiles list.
        /// </summary>
        void CheckItems()
        {
            if (adapter.Count > 0)
            {
                textView.Visibility = ViewStates.Gone;
                listView.Visibility = ViewStates.Visible;
            }
            else
            {
                textView.Visibility = ViewStates.Visible;
                listView.Visibility = ViewStates.Gone;
            }
        }

        public void Refresh()
        {
            if (adapter != null)
            {
                adapter.ClearSelection();
            }
        }

        /// <summary>
        /// PointToPosition returns a negative value when the point is not over a row, hence the
        /// lower bound check; the current profile cannot be swiped, so it never shows the row
        /// button.
        /// </summary>
        private void OnSwipeLeft(int swipeX, int swipeY)
        {
            int iPos = listView.PointToPosition(swipeX, swipeY);
            if (iPos >= 0)
            {
                if (iPos < profiles.Count)
                {
                    InstrumentProfile p = profiles[iPos];
                    if (!p.Current)
                    {
                        adapter.ToggleChecked(iPos);
                    }
                }
            }
        }

        /// <summary>
        /// Behaves the same as OnSwipeLeft, so either direction toggles the row.
        /// </summary>
        private void OnSwipeRight(int swipeX, int swipeY)
        {
            int iPos = listView.PointToPosition(swipeX, swipeY);
            if (iPos >= 0)
            {
                if (iPos < profiles.Count)
                {
                    InstrumentProfile p = profiles[iPos];
                    if (!p.Current)
                    {
                        adapter.ToggleChecked(iPos);
                    }
                }
            }
        }

        private void OnChanged()
        {
            adapter.ClearSelection();
        }

        private void OnButtonPopUpClick(object sender, EventArgs e)
		{
            // The sender is a button inside the row, so its parent is the row view whose list
            // position gives the profile index.
            Android.Views.View v = ((Android.Views.View)sender).Parent as Android.Views.View;
			int pos = listView.GetPositionForView (v);
            OnCreateProfilePopupMenu (sender, pos);
		}

        private void OnConfigureClick(object sender, EventArgs e)
        {
            // The Tag must be set before the confirmation dialog, because
            // OnDeleteProfileMessageResult takes the index from popupMenu.Tag and not from this
            // method.
            Android.Views.View v = ((Android.Widget.Button)sender).Parent as Android.Views.View;
            int pos = listView.GetPositionForView(v);
            popupMenu.Tag = pos;
            ConfirmDeleteProfile(pos);
        }

        public void LoadProfiles()
        {
			// Reloads only when a reload is pending, so repeated calls with the same type keep any
			// unsaved edits in the list. For example, after the type changes from All to Locator
			// the next call clears the list and loads locator profiles, and later calls do nothing
			// until the type changes again.
			if (instrumentsProfiles != null && bProfilesLoaded)
			{
				bProfilesLoaded = false;
                profiles.Clear();
                // Stays NO_VALUE when the type matches none of the branches; the loaders return
                // the index of the profile to bring into view.
                int iSel = Common.NO_VALUE;
                if (this.InstrumentSettingsType == InstrumentSettingsType.InstrumentSettingsTypeAll)
				{
					iSel = instrumentsProfiles.LoadProfilesList (profiles);
				}
				else if (this.InstrumentSettingsType == InstrumentSettingsType.InstrumentSettingsTypeLaserDisto)
				{
					iSel = instrumentsProfiles.LoadLaserDistoProfilesList (profiles);
				}
				else if (this.InstrumentSettingsType == InstrumentSettingsType.InstrumentSettingsTypeESounder)
				{
					iSel = instrumentsProfiles.LoadESounderProfilesList (profiles);
				}
				else if (this.InstrumentSettingsType == InstrumentSettingsType.InstrumentSettingsTypeLocator)
				{
					iSel = instrumentsProfiles.LoadLocatorProfilesList (profiles);
				}
                adapter.NotifyDataSetChanged();
                // A returned index outside the list, such as NO_VALUE, skips scrolling.
                if (iSel >= 0 && iSel < profiles.Count)
                {
                    Utils.EnsureVisible(listView, iSel);
                }
                CheckItems();
            }	
		}

		public void SaveProfile()
		{
            // Writes the whole list through the saver that matches the current type, then clears
            // the flag so a second call writes nothing.
            if (bAnyProfileModified)
            {
                if (this.InstrumentSettingsType == InstrumentSettingsType.InstrumentSettingsTypeAll)
                {
                    instrumentsProfiles.SaveProfilesList(profiles);
                }
                else if (this.InstrumentSettingsType == InstrumentSettingsType.InstrumentSettingsTypeLaserDisto)
                {
                    instrumentsProfiles.SaveLaserDistoProfilesList(profiles);
                }
                else if (this.InstrumentSettingsType == InstrumentSettingsType.InstrumentSettingsTypeESounder)
                {
                    instrumentsProfiles.SaveESounderProfilesList(profiles);
                }
                else if (this.InstrumentSettingsType == InstrumentSettingsType.InstrumentSettingsTypeLocator)
                {
                    instrumentsProfiles.SaveLocatorProfilesList(profiles);
                }
                bAnyProfileModified = false;
            }
        }

        public InstrumentSettingsType InstrumentSettingsType
        {
            set
            {
                // Assigning the same type again does not schedule a reload.
                if (type != value)
                {
                    bProfilesLoaded = true;
                    type = value;
                }
            }
            get
            {
                return type;
            }
        }

        public void AddProfile(InstrumentProfile profile, bool bConfigure)
		{
			// The new profile is appended, made the current one, and scrolled into view at the
			// last position; the configuration prompt is only offered on the page that lists all
			// types.
			bAnyProfileModified = true;
            profiles.Add(profile);
            SetCurrentProfile (profile);
            Utils.EnsureVisible (listView, profiles.Count - 1);
            CheckItems();
            if (bConfigure)
            {
                if (this.InstrumentSettingsType == InstrumentSettingsType.InstrumentSettingsTypeAll)
                {
                    ShowInstrumentProfileConfigurationDialog(profile);
                }
            }
		}

		public void UpdateProfile(InstrumentProfile profile, int index, bool bConfigure)
		{
            // An index outside the list is ignored without marking anything modified.
            if (index >= 0 && index < profiles.Count)
            {             
                bAnyProfileModified = true;
                profiles[index] = profile;
                adapter.NotifyDataSetChanged();
                if (bConfigure)
                {
                    if (this.InstrumentSettingsType == InstrumentSettingsType.InstrumentSettingsTypeAll)
                    {
                        ShowInstrumentProfileConfigurationDialog(profile);
                    }
                }
            }
		}

        /// <summary>
        /// Opens the editor activity that matches the instrument type, passing the index and the
        /// profile object; total stations and laser EDM share one editor. The result comes back to
        /// the activity under RC_EDIT_INSTRUMENT_PROFILE, and other instrument types open nothing.
        /// </summary>
        void ModifyProfile (int index)
        {
            if (index >= 0 && index < profiles.Count)
            {
                InstrumentProfile profile = profiles[index];
                if (profile.IntrumentType == InstrumentType.itGPSRover)
                {
                    Intent intent = new Intent(Activity, typeof(NewInstrumentProfile));
                    Intent intent1 = intent.PutExtra(NewInstrumentProfile.PARAM_PROFILE_NEW, false);
                    Intent intent2 = intent.PutExtra(NewInstrumentProfile.PARAM_PROFILE_INDEX, index);
                    Intent intent3 = intent.PutExtra(NewInstrumentProfile.PARAM_PROFILE_OBJ, profile);
                    Activity.StartActivityForResult(intent, SettingsActivity.RC_EDIT_INSTRUMENT_PROFILE);
                }
                else if (profile.IntrumentType == InstrumentType.itLaserDisto)
                {
                    Intent intent = new Intent(Activity, typeof(NewInstrumentProfileDISTO));
                    Intent intent1 = intent.PutExtra(NewInstrumentProfileDISTO.PARAM_PROFILE_NEW, false);
                    Intent intent2 = intent.PutExtra(NewInstrumentProfileDISTO.PARAM_PROFILE_INDEX, index);
                    Intent intent3 = intent.PutExtra(NewInstrumentProfileDISTO.PARAM_PROFILE_OBJ, profile);
                    Activity.StartActivityForResult(intent, SettingsActivity.RC_EDIT_INSTRUMENT_PROFILE);
                }
                else if (profile.IntrumentType == InstrumentType.itESounder)
                {
                    Intent intent = new Intent(Activity, typeof(NewInstrumentProfileESounder));
                    Intent intent1 = intent.PutExtra(NewInstrumentProfileESounder.PARAM_PROFILE_NEW, false);
                    Intent intent2 = intent.PutExtra(NewInstrumentProfileESounder.PARAM_PROFILE_INDEX, index);
                    Intent intent3 = intent.PutExtra(NewInstrumentProfileESounder.PARAM_PROFILE_OBJ, profile);
                    Activity.StartActivityForResult(intent, SettingsActivity.RC_EDIT_INSTRUMENT_PROFILE);
                }
                else if (profile.IntrumentType == InstrumentType.itLocator)
                {
                    Intent intent = new Intent(Activity, typeof(NewInstrumentProfileLocator));
                    Intent intent1 = intent.PutExtra(NewInstrumentProfileLocator.PARAM_PROFILE_NEW, false);
                    Intent intent2 = intent.PutExtra(NewInstrumentProfileLocator.PARAM_PROFILE_INDEX, index);
                    Intent intent3 = intent.PutExtra(NewInstrumentProfileLocator.PARAM_PROFILE_OBJ, profile);
                    Activity.StartActivityForResult(intent, SettingsActivity.RC_EDIT_INSTRUMENT_PROFILE);
                }
                else if (profile.IntrumentType == InstrumentType.itTotalStation ||
                         profile.IntrumentType == InstrumentType.InstrumentTypeLaserEDM)
                {
                    Intent intent = new Intent(Activity, typeof(NewInstrumentProfileTPS));
                    Intent intent1 = intent.PutExtra(NewInstrumentProfileTPS.PARAM_PROFILE_NEW, false);
                    Intent intent2 = intent.PutExtra(NewInstrumentProfileTPS.PARAM_PROFILE_INDEX, index);
                    Intent intent3 = intent.PutExtra(NewInstrumentProfileTPS.PARAM_PROFILE_OBJ, profile);
                    Activity.StartActivityForResult(intent, SettingsActivity.RC_EDIT_INSTRUMENT_PROFILE);
                }
            }
        }

        void ConfirmDeleteProfile(int index)
		{
			// For an index outside the list no dialog appears and the highlight is dropped
			// instead.
			if (index >= 0 && index < profiles.Count )
            {
                InstrumentProfile profile = profiles[index];
                FragmentActivity ac = Activity;
                // The message is joined from text pieces with the profile name in the middle and a
                // blank line after the first piece.
                string[] str = new string[] 
				{ uiStrings[4], Common.CRCR, uiStrings[5], profile.Name , uiStrings[6] };
                Messages.MessageWarningYesNo (ac, uiStrings[3], string.Concat (str),
				new Messages.MessageProc(OnDeleteProfileMessageResult));
            }
            else
            {
                adapter.ClearSelection();
            }
        }

		/// <summary>
		/// Runs only on Yes, and re-reads the index from popupMenu.Tag, so the Tag must still hold
		/// the row that was confirmed.
		/// </summary>
		void OnDeleteProfileMessageResult (Messages.DialogButton button)
		{
			if (button == Messages.DialogButton.Yes)
			{
				// The flag is set before the bounds check, so a Yes with a stale index still marks
				// the list as modified.
				bAnyProfileModified = true;
                int index = (int) popupMenu.Tag;
				if (index >= 0 && index < profiles.Count )
                {
					InstrumentProfile profile = profiles[index];
					bool bDeleted = profiles.Remove (profile);
                    adapter.NotifyDataSetChanged ();
                    CheckItems();
					// After removal the same index points at the row that followed the deleted
					// one.
					Utils.EnsureVisible (listView, index);
				}
			}
		}

        /// <summary>
        /// The index is not range-checked here; callers pass the popup Tag of a row whose menu was
        /// only shown when it was in range.
        /// </summary>
        void ResetProfile (int index, bool bShowInstrumentProfileConfigurationDialog)
		{
            bAnyProfileModified = true;
            InstrumentProfile profile = profiles [index];
			SetCurrentProfile (profile);
            if (profile != null)
            {
                if (bShowInstrumentProfileConfigurationDialog)
                {
                    ShowInstrumentProfileConfigurationDialog(profile);
                }
            }
		}

		/// <summary>
		/// Keeps exactly one profile marked current: every other profile loses the mark, this one
		/// gains it, and the list is redrawn through ClearSelection.
		/// </summary>
		void SetCurrentProfile (InstrumentProfile profileCurrent)
		{
            bAnyProfileModified = true;
            foreach (InstrumentProfile profile in profiles)
			{
				if (profile != profileCurrent)
				{
					if (profile.Current)
						profile.Current = false;
				}
			}
			profileCurrent.Current = true;
            adapter.ClearSelection();
		}

        /// <summary>
        /// Only GPS rovers and total stations with one of the listed instrument ids get the yes/no
        /// prompt; profileSelected is stored first because ConfigureReceiver reads it when the
        /// answer arrives.
        /// </summary>
        void ShowInstrumentProfileConfigurationDialog (InstrumentProfile profile)
        {
            if (profile.IntrumentType == InstrumentType.itGPSRover || profile.IntrumentType == InstrumentType.itTotalStation)
            {
                profileSelected = profile;
	            if (profileSelected.IDInstrument == InstrumentsProfiles.ID_GPS_PREXISO_GNSS ||
                    InstrumentsProfiles.IsZenith25Series (profileSelected.IDInstrument) ||
                    InstrumentsProfiles.IsZenith35Series (profileSelected.IDInstrument))
                {
		            Messages.MessageWarningYesNo (mdiParent, uiStrings[7], uiStrings[8],
                        new Messages.MessageProc(ConfigureReceiver));
                }
            }
        }

		/// <summary>
		/// Also called directly with Yes from the popup menu, so it repeats the instrument check
		/// instead of relying on the prompt having filtered it.
		/// </summary>
		public void ConfigureReceiver(Messages.DialogButton button)
		{
            if (button == Messages.DialogButton.Yes)
            {
                if (profileSelected.IDInstrument == InstrumentsProfiles.ID_GPS_PREXISO_GNSS ||
                    InstrumentsProfiles.IsZenith25Series(profileSelected.IDInstrument) ||
                    InstrumentsProfiles.IsZenith35Series(profileSelected.IDInstrument))
                {
                    // OnMainGPSProc is handed to the task as its main procedure and
                    // OnCompleteGPSProc as its completion procedure; the progress text ends with
                    // the profile name.
                    ProgressDialogTask p = new ProgressDialogTask(mdiParent, uiStrings[9],
                        uiStrings[10] + Common.SP + profileSelected.Name,
                        new ProgressDialogTaskMainProc(OnMainGPSProc),
                        new ProgressDialogTaskCompleteProc(OnCompleteGPSProc), true, null);
                    p.Execute(new Java.Lang.Object[] { "" });
                }
            }
		}

		/// <summary>
		/// Returns true only when ConnectInstrument returns without an exception and the GPS error
		/// message is null or empty afterwards.
		/// </summary>
		bool OnMainGPSProc (ProgressDialogTaskUpdateProgressProc pOnUpdateProgress, params Java.Lang.String[] vParam)
		{
			bool bResult = false;
            GPSLastLocateError = "";
            try
            {
                // The progress callback is installed on the main activity for the time of the
                // connection and removed again in the finally block.
                MainActivity.AppActivity.SetGPSProgressProc(pOnUpdateProgress);
                MainActivity.AppActivity.ConnectInstrument(profileSelected, true);     
                bResult = true;
            }
            catch { }
            finally
            {
                // A non-empty error message overrides a connection that returned normally, and its
                // text is kept for OnCompleteGPSProc.
                if (MainActivity.AppActivity.Gps.LastErrorMessage != null)
                {
                    if (MainActivity.AppActivity.Gps.LastErrorMessage.Length > 0)
                    {
                        GPSLastLocateError = MainActivity.AppActivity.Gps.LastErrorMessage;
                        bResult = false;
                    }
                }
                MainActivity.AppActivity.SetGPSProgressProc(null);
                // The device is disconnected in every case, whether the connection succeeded,
                // failed or threw.
                MainActivity.AppActivity.DisconnectDevice(null, null);
            }
            return bResult;
		}

		void OnCompleteGPSProc (bool bResult)
		{
            // On failure the current profile is left as it was and the stored error is shown.
            if (!bResult)
            {
				Messages.MessageWarningOK (mdiParent, MainActivity.APP_NAME,
                    uiStrings[11] + Common.CRCR + GPSLastLocateError);
                return;
            }
            // Only a successful connection makes the configured profile the current one.
            SetCurrentProfile (profileSelected);
        }

        /// <summary>
        /// Marks the profile at the index as current; unlike SetCurrentProfile, the modified flag
        /// is set here rather than in the marking method.
        /// </summary>
        void OnModifyProfile (int index)
		{
            bAnyProfileModified = true;
            InstrumentProfile profile = profiles[index];
            MarkCurrentProfile (profile);
        }

        /// <summary>
        /// The same loop as SetCurrentProfile without touching bAnyProfileModified.
        /// </summary>
        void MarkCurrentProfile (InstrumentProfile profileCurrent)
        {
            foreach (InstrumentProfile profile in profiles)
            {
                if (profile != profileCurrent)
                {
                    if (profile.Current)
                        profile.Current = false;
                }
            }
            profileCurrent.Current = true;
            adapter.ClearSelection();
        }

        private void OnCreateProfilePopupMenu (object sender, int index)
        {
            // A new menu replaces the previous one each time, so the Tag of this menu is the one
            // the handlers read.
            popupMenu = new PopupMenu(Activity, PopupMenu.PopupAnchor.Bottom);
            popupMenu.AddPopupItem(new PopupItem(POS_ENABLE, uiStrings[1], Resources.GetDrawable(Resource.Drawable.ic_popup_ok)));
            popupMenu.AddPopupItem(new PopupItem(POS_CONFIGURE, uiStrings[2], Resources.GetDrawable(Resource.Drawable.ic_popup_configurar)));            
            popupMenu.AddPopupItem(new PopupItem(POS_RESET, uiStrings[3], Resources.GetDrawable(Resource.Drawable.ic_popup_reset)));
            popupMenu.AddPopupItem(new PopupItem(POS_DELETE, uiStrings[0], Resources.GetDrawable(Resource.Drawable.ic_popup_delete)));
            popupMenu.SetOnActionItemClickListener(this);
            popupMenu.SetOnDismissListener(this);
            popupMenu.Tag = index;
            // The menu is only shown for an index inside the list; otherwise it is built but never
            // displayed.
            if (index >= 0 && index < profiles.Count)
            {
                InstrumentProfile profile = profiles[index];
                // On the laser distance and locator pages the enable item is hidden; on the laser
                // distance page its text and icon are still set according to whether the profile
                // is current.
                if (this.InstrumentSettingsType == InstrumentSettingsType.InstrumentSettingsTypeLaserDisto ||
                    this.InstrumentSettingsType == InstrumentSettingsType.InstrumentSettingsTypeLocator)
                {
                    popupMenu.SetActionItemVisibility(POS_ENABLE, ViewStates.Gone);
                    if (this.InstrumentSettingsType == InstrumentSettingsType.InstrumentSettingsTypeLaserDisto)
                    {
                        if (profile.Current)
                        {
                            popupMenu.SetActionItemText(POS_ENABLE, uiStrings[12]);
                            popupMenu.SetActionItemIcon(POS_ENABLE, null);
                        }
                        else
                        {
                            popupMenu.SetActionItemIcon(POS_ENABLE, Resources.GetDrawable(Resource.Drawable.ic_popup_ok));
                            popupMenu.SetActionItemText(POS_ENABLE, uiStrings[1]);
                        }
                    }
                }
                else
                {
                    // On the other pages the enable item is offered only for profiles that are not
                    // current yet.
                    if (profile.Current)
                    {
                        popupMenu.SetActionItemVisibility(POS_ENABLE, ViewStates.Gone);
                    }
                    else
                    {
                        popupMenu.SetActionItemVisibility(POS_ENABLE, ViewStates.Visible);
                    }
                }
                // The configure item is shown only for GPS rovers and total stations outside the
                // group of instrument ids that uses the receiver-configuration prompt.
                if (profile.IntrumentType == InstrumentType.itGPSRover || profile.IntrumentType == InstrumentType.itTotalStation)
                {
                    if (profile.IDInstrument == InstrumentsProfiles.ID_GPS_PREXISO_GNSS ||
                        InstrumentsProfiles.IsZenith25Series(profile.IDInstrument) ||
                        InstrumentsProfiles.IsZenith35Series(profile.IDInstrument))
                    {
                        popupMenu.SetActionItemVisibility(POS_CONFIGURE, ViewStates.Gone);
                    }
                    else
                    {
                        popupMenu.SetActionItemVisibility(POS_CONFIGURE, ViewStates.Visible);
                    }
                }
                else
                {
                    popupMenu.SetActionItemVisibility(POS_CONFIGURE, ViewStates.Gone);
                }
                // Zenith 35 series instruments get an extra item that opens the web control panel.
                if (profile.IntrumentType == InstrumentType.itGPSRover || profile.IntrumentType == InstrumentType.itTotalStation)
				{
					if (InstrumentsProfiles.IsZenith35Series (profile.IDInstrument))
					{
						popupMenu.AddPopupItem (new PopupItem (POS_SHAREWEB, uiStrings[13], Resources.GetDrawable(Resource.Drawable.ic_popup_world)));                        
					}
				}
                // The sender is the view the menu is anchored to; a sender that is not a View is
                // passed as null.
                popupMenu.Show(sender as View);
            }
        }

		/// <summary>
		/// Every branch reads the row index from popupMenu.Tag, which OnCreateProfilePopupMenu set
		/// to a row inside the list.
		/// </summary>
		public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId)
		{
            switch (actionId)
            {
                case POS_ENABLE:
                    int iPos = (int)popupMenu.Tag;
                    // On the laser distance page a current profile is only re-marked, while a
                    // profile that is not current goes through ResetProfile, which may also offer
                    // the configuration prompt.
                    if (this.InstrumentSettingsType == InstrumentSettingsType.InstrumentSettingsTypeLaserDisto)
                    {
                        InstrumentProfile p = profiles[iPos];
                        if (p.Current)
                        {
                            OnModifyProfile(iPos);
                        }
                        else
                        {
                            ResetProfile(iPos, true);
                        }
                    }
                    else
                    {
                        ResetProfile(iPos, true);
                    }
                    break;
                case POS_CONFIGURE:
                    adapter.ClearSelection();
                    int iPosConfigure = (int)popupMenu.Tag;
                    ModifyProfile(iPosConfigure);
                    break;
                // This item leads to the delete confirmation for the row.
                case POS_RESET:
                    int iPosReset = (int)popupMenu.Tag;
                    ConfirmDeleteProfile(iPosReset);
                    break;
                // For GPS rovers and total stations this item starts the receiver connection at
                // once, without the yes/no prompt, by passing Yes to ConfigureReceiver.
                case POS_DELETE:
                    int iPosDeletet = (int)popupMenu.Tag;
                    profileSelected = profiles[iPosDeletet];
                    if (profileSelected.IntrumentType == InstrumentType.itGPSRover || profileSelected.IntrumentType == InstrumentType.itTotalStation)
                    {
                        ConfigureReceiver(Messages.DialogButton.Yes);
                    }
                    adapter.ClearSelection();
                    break;
                case POS_SHAREWEB:
                    int iPosWeb = (int)popupMenu.Tag;
                    InstrumentProfile p1 = profiles[iPosWeb];
                    adapter.ClearSelection();
                    if (p1 != null)
                    {
                        // The web panel receives a title, the device name from the communication
                        // settings as the Wi-Fi name, empty channel and client values, and the
                        // group from the app settings.
                        Intent intent = new Intent(mdiParent, typeof(WebServerControlPanel));
                        Intent intent1 = intent.PutExtra(WebServerControlPanel.PARAM_TITLE, uiStrings[14]);
                        Intent intent2 = intent.PutExtra(WebServerControlPanel.PARAM_WIFI_NAME, p1.ComSettings.BTDevice);
                        Intent intent3 = intent.PutExtra(Common.EXTRA_PUBNUB_CHANNEL, "");
                        intent3 = intent.PutExtra(Common.EXTRA_PUBNUB_CLIENTE, "");
                        Intent intent4 = intent.PutExtra(Common.EXTRA_PUBNUB_GROUP, MainActivity.AppActivity.AppSettings.XLiveSettings.Group);
						StartActivity(intent);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Closing the menu in any way drops the row highlight and swipe marks.
        /// </summary>
        public void OnPopupDismiss()
        {
            adapter.ClearSelection();
        }

        /// <summary>
        /// Draws one row per profile from the list shared with the fragment and keeps two
        /// single-entry marks: the highlighted row and the swiped row that shows the menu button.
        /// </summary>
        private class InstrumentProfileAdapter : BaseAdapter<InstrumentProfile>
        {
			Android.App.Activity ma;
            List<InstrumentProfile> items;

            ImageView swipeView;
            Button ButtonPopup;
            /// <summary>
            /// Both sparse arrays hold at most one true entry, because each setter clears them
            /// before putting the new position.
            /// </summary>
            SparseBooleanArray swiped;
            SparseBooleanArray selectedItems;

            public event RowSelectedHandler RowSelected;
            public event MenuButtonClickHandler MenuButtonClick;

            public InstrumentProfileAdapter(Android.App.Activity ma, Android.Content.Context context,
                List<InstrumentProfile> profilesLst)
			{
				this.ma = ma;
                items = profilesLst;
                swiped = new SparseBooleanArray();
                selectedItems = new SparseBooleanArray();
            }

            /// <summary>
            /// The id is the position, so ids shift when a profile is removed.
            /// </summary>
            public override long GetItemId(int position)
			{
				return position;
			}
			public override InstrumentProfile this[int position]
			{
				get { return items[position]; }
			}
			public override int Count
			{
                get { return items.Count; }
			}

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
                // Reuses a recycled row when Android supplies one and inflates a new row
                // otherwise.
                var view = convertView ?? ma.LayoutInflater.Inflate(Resource.Layout.InstrumentProfileListItemLayout, parent, false) as LinearLayout;
                InstrumentProfile profileItem = items[position];

                ImageView current = view.FindViewById<ImageView> (Resource.Id.ImageViewCurrentFlag);
                if (profileItem.Current)
                {
                    current.Visibility = ViewStates.Visible;
                }
                else
                {
                    current.Visibility = ViewStates.Gone;
                }

                ImageView iv = view.FindViewById<ImageView>(Resource.Id.ImageViewInstrument);
                switch (profileItem.IntrumentType)
                {
                    case InstrumentType.itTotalStation:
                        iv.SetImageResource(Resource.Drawable.ic_TPS);
                        break;
                    case InstrumentType.itGPSRover:
                        // For a GPS rover the icon depends on its RTK device: external radio or
                        // GPRS, internal radio or GPRS, or any other value; the profile must be an
                        // InstrumentProfileGPS for these casts to work.
                        if ((profileItem as InstrumentProfileGPS).RTKSettings.RTKDevice == RTKDevice.rtkGPRSExternal ||
                            (profileItem as InstrumentProfileGPS).RTKSettings.RTKDevice == RTKDevice.rtkRadioExternal)
                        {
                            iv.SetImageResource(Resource.Drawable.ic_BGPS);
                        }
                        else if ((profileItem as InstrumentProfileGPS).RTKSettings.RTKDevice == RTKDevice.rtkRadioInternal ||
                                (profileItem as InstrumentProfileGPS).RTKSettings.RTKDevice == RTKDevice.rtkGPRSInternal)
                        {
                            iv.SetImageResource(Resource.Drawable.ic_CamGPS);
                        }
                        else
                        {                            
                            iv.SetImageResource(Resource.Drawable.ic_GPS);
                        }
                        break;
                    case InstrumentType.InstrumentTypeLaserEDM:
                        iv.SetImageResource(Resource.Drawable.ic_LaserEDM);
                        break;
                    case InstrumentType.InstrumentTypeLaserDistoRS232:
                        iv.SetImageResource(Resource.Drawable.ic_LaserDisto);
                        break;
                    case InstrumentType.itLaserDisto:
                        iv.SetImageResource(Resource.Drawable.ic_LaserDisto);
                        break;
                    case InstrumentType.itLocator:
                        iv.SetImageResource(Resource.Drawable.ic_locator);
                        break;
                    // Types without a case keep whatever icon the reused row already had.
                    default:
                        break;
                }
                TextView textViewInstrument = view.FindViewById<TextView>(Resource.Id.textViewInstrumentType);
                TextView textViewProfileName = view.FindViewById<TextView>(Resource.Id.textViewProfileName);
                TextView textViewBrandModel = view.FindViewById<TextView>(Resource.Id.textViewBrandModel);               
                TextView textViewSettings = view.FindViewById<TextView>(Resource.Id.textViewSettings);

                string strBrand = "";
                string strModel = "";
                InstrumentsProfiles.GetBrandAndModel(profileItem.IDInstrument, out strBrand, out strModel);

                textViewInstrument.Text = profileItem.InstrumentTypeAsString();
                textViewProfileName.Text = profileItem.Name;
                textViewBrandModel.Text = strBrand + " " + strModel;
                string strSettings = profileItem.ComSettings.CommSettingsAsString();

                // The settings line is hidden when the communication settings give an empty
                // string.
                if (strSettings.Length > 0)
                {
                    textViewSettings.Text = strSettings;
                    textViewSettings.Visibility = ViewStates.Visible;
                }
                else
                {
                    textViewSettings.Visibility = ViewStates.Gone;
                }

                swipeView = view.FindViewById<ImageView>(Resource.Id.ImageViewisSwipe);
                ButtonPopup = view.FindViewById<Button>(Resource.Id.ButtonPopUp);
                // The button text and click handler are set only on a newly inflated row, so a
                // recycled row does not subscribe the handler twice; the text comes from the
                // settings activity's instruments page, so the activity must be a
                // SettingsActivity.
                if (convertView == null)
                {
                    ButtonPopup.Text = (ma as SettingsActivity).InstrumentsPageFragment.uiStrings[12];
                    ButtonPopup.Click += OnConfigure;
                }

                // The swipe icon and row button are visible only for the swiped position.
                if (swiped != null)
                {
                    if (swiped.Get(position))
                    {
                        swipeView.Visibility = ViewStates.Visible;
                        ButtonPopup.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        swipeView.Visibility = ViewStates.Gone;
                        ButtonPopup.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    swipeView.Visibility = ViewStates.Gone;
                    ButtonPopup.Visibility = ViewStates.Gone;
                }
                
                // The background shows the highlighted position and is reset on every other row,
                // so recycled rows do not keep an old highlight.
                if (selectedItems != null)
                {
                    if (selectedItems.Get(position))
                    {
                        view.SetBackgroundResource(Resource.Drawable.ItemSelected);
                    }
                    else
                    {
                        view.SetBackgroundResource(Resource.Drawable.ItemUnselected);
                    }
                }
                else
                {
                    view.SetBackgroundResource(Resource.Drawable.ItemUnselected);
                }
                
                return view;
			}

            /// <summary>
            /// Clears all highlights first, so at most one row is highlighted.
            /// </summary>
            public void SetHighlighted(int position, bool bHighlighted)
            {
                selectedItems.Clear();
                selectedItems.Put(position, bHighlighted);
                NotifyDataSetChanged();
            }

            /// <summary>
            /// Toggles the given row and clears any other swiped row. For example, with row 2
            /// swiped, toggling row 5 leaves only row 5 swiped, and toggling row 5 again leaves no
            /// row swiped.
            /// </summary>
            public void ToggleChecked(int position)
            {
                bool bSwiped = swiped.Get(position) ? true : false;
                swiped.Clear();
                swiped.Put(position, !bSwiped);
                NotifyDataSetChanged();
            }

            /// <summary>
            /// Drops both marks and redraws, which also refreshes current-profile flags after they
            /// change.
            /// </summary>
            public void ClearSelection()
            {
                swiped.Clear();
                selectedItems.Clear();
                NotifyDataSetChanged();
            }

            private void OnSelect(object sender, EventArgs e)
            {
                RowSelected?.Invoke(sender, e);
            }

            /// <summary>
            /// Forwards a row button click to the fragment, which finds the row from the button's
            /// parent.
            /// </summary>
            private void OnConfigure(object sender, EventArgs e)
            {
                MenuButtonClick?.Invoke(sender, e);
            }

            public delegate void MenuButtonClickHandler(object sender, EventArgs e);
            public delegate void RowSelectedHandler(object sender, EventArgs e);
        }
    }
}
