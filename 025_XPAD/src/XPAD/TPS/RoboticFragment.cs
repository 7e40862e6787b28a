/*
 * Builds the robotic total-station control panel: a single-button strip plus a five-column grid of
 * ten buttons, each enabled according to what the hosting TPSRoboticSetup's instrument supports.
 * OnCreateView fills buttonList in a fixed order, and OnItemClicked and UpdateLockStatusImages
 * find buttons only by that index (0 lock, 2 EDM mode, 3 ATR, 4–6 power searches, 7 GPS lock, 8
 * nav light, 9 reticle). Longer instrument operations go through SetPrismReflector, which may ask
 * the user for confirmation, and then run in a WaitingDialogTask. OnPowerSearchCompleted and
 * OnPowerSearchCanceled are the shared completion and cancel callbacks for those tasks. Many
 * successful actions close the hosting activity with Finish.
 */
using System;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.TPS;
using MIRITIA.Dialogs;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using MIRITIA.Core;


namespace XPAD.TPS
{
	public class RoboticFragment : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Hosting activity and the route to the instrument and its persisted TPSSettings; every
		/// handler below dereferences it.
		/// </summary>
		internal TPSRoboticSetup RoboticSetup;
		/// <summary>
		/// Holds the grid's adapter; SetupPlayPauseButton and UpdateLockStatusImages use it to
		/// refresh the grid after editing buttonList.
		/// </summary>
		private GridButtonView gridView;
		/// <summary>
		/// Grid items in position order; OnItemClicked and UpdateLockStatusImages rely on every
		/// index from 0 to 9 existing.
		/// </summary>
		private ButtonGridList buttonList;
		internal IconButton EBubbleButton, RemoteControlButton;
		public View view;

		/// <summary>
		/// The framework re-creates fragments through a public parameterless constructor; in that
		/// case RoboticSetup is not assigned here, and OnCreateView takes the hosting activity.
		/// </summary>
		public RoboticFragment() {	}

		/// <summary>
		/// Used when the activity creates the fragment itself and passes itself in.
		/// </summary>
		public RoboticFragment(TPSRoboticSetup activity) 
		{
			this.RoboticSetup = activity;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// After framework re-creation the field is still null, so the owning activity is taken
			// instead. A host of another type would leave it null.
			if (RoboticSetup == null)
				RoboticSetup = Activity as TPSRoboticSetup;
			view = inflater.Inflate (Resource.Layout.RoboticFragment, container, false);

			// If the layout contains this block, it is hidden because this panel does not use it.
			var test = view.FindViewById<LinearLayout>(Resource.Id.FragmentTeoriaErrori);
			if (test != null)
				test.Visibility = Android.Views.ViewStates.Gone;

			EBubbleButton = view.FindViewById<IconButton>(XPAD.Resource.Id.btnLuogoMisure);
			EBubbleButton.Visibility = ViewStates.Visible;
			EBubbleButton.Text = RoboticSetup.Strings[MSG.GNS];
			// The button is disabled and given the lock background when the instrument has no
			// electronic bubble.
			EBubbleButton.Enabled = RoboticSetup.TpsInstrument.SupportEBubble;
			if (!RoboticSetup.TpsInstrument.SupportEBubble)
				EBubbleButton.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.lockObject));
			// In landscape the icon sits to the left of the text; in portrait it sits on top and
			// the text gets the prism-search prefix.
			if (MIRITIA.Core.Utils.IsLandscape(RoboticSetup))
				EBubbleButton.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.i_standpoint, 0, 0, 0);
			else
			{
				EBubbleButton.Text = Localization.TXT_RICERCA_PRISMA + EBubbleButton.Text;
				EBubbleButton.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.i_standpoint, 0, 0);
			}
			EBubbleButton.Click += delegate {
				// Checks support again at click time before opening the bubble screen.
				if (RoboticSetup.TpsInstrument.SupportEBubble)
				{
					Intent ebub = new Intent(RoboticSetup, typeof(TPSEBubble));
					RoboticSetup.StartActivity(ebub);
				};
			};
			RemoteControlButton = view.FindViewById<IconButton>(XPAD.Resource.Id.btnPianiFabbricati);
			// The layout may not contain this button, so everything about it is optional. It is
			// given a label but ends up hidden.
			if (RemoteControlButton != null)
			{
				RemoteControlButton.Visibility = ViewStates.Visible;
				RemoteControlButton.Text = RoboticSetup.Strings[MSG.STANDPOINT_PROJECTS];
				RemoteControlButton.Visibility = ViewStates.Gone;
				RemoteControlButton.Click += delegate {
					// Flips the persisted remote-control flag. The background then shows
					// lockObject when the flag is on and lockObject_pressed when it is off.
					RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.RemoteControl = !RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.RemoteControl;
					if (RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.RemoteControl)
						RemoteControlButton.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.lockObject));
					else
						RemoteControlButton.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.lockObject_pressed));
					if (RoboticSetup.CheckGpsHardware())
						RoboticSetup.Finish();
				};
				RemoteControlButton.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.i_standpoint_over, 0, 0);
				if (RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.RemoteControl)
					RemoteControlButton.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.lockObject));
				// Only robotic instruments can use remote control.
				RemoteControlButton.Enabled = RoboticSetup.TpsInstrument.IsRobotic;
			}

			gridView = view.FindViewById<GridButtonView>(Resource.Id.gridView);
			gridView.SetVerticalSpacing (0);
			gridView.SetHorizontalSpacing (0);
			gridView.StretchMode = StretchMode.StretchColumnWidth;
			// Five columns with ten items gives two rows.
			gridView.SetNumColumns (5);
			gridView.AutoSize = (true);
			gridView.ItemClick += OnItemClicked;


			buttonList = new ButtonGridList ();

			// Index 0 is the prism lock button. UpdateLockStatusImages sets its image and text
			// later, and it is enabled only on robotic instruments.
			ButtonGridItem item1 = new ButtonGridItem ();
			item1.ButtonType = ButtonGridType.Button;
			item1.Enabled = RoboticSetup.TpsInstrument.IsRobotic;
			buttonList.Add (item1);

			// Index 1 is a blank button; OnItemClicked has no branch for it.
			ButtonGridItem item2 = new ButtonGridItem ();
			item2.ButtonType = ButtonGridType.Button;
			buttonList.Add (item2);

			// Index 2 shows the current EDM mode. SetupPlayPauseButton overwrites its image and
			// text right after it is added.
			ButtonGridItem itemEDMMode = new ButtonGridItem ();
			itemEDMMode.ButtonType = ButtonGridType.CheckedButton;
			// These Zalnolix Zoom models get a two-line label with the prism type on its own line.
			if (RoboticSetup.TpsInstrument.TPSProfile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM80 || RoboticSetup.TpsInstrument.TPSProfile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM90 ||
				RoboticSetup.TpsInstrument.TPSProfile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM80_BTLR || RoboticSetup.TpsInstrument.TPSProfile.IDInstrument == XPAD.Instruments.InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM90_BTLR)
				itemEDMMode.Text = MIRITIA.Core.Common.SetCR (Localization.TXT_PRISM_TYPE + Common.CR + RoboticSetup.Strings [MSG.EDM].Replace (Localization.TXT_PRISM_TYPE, ""));
			else
				itemEDMMode.Text = RoboticSetup.Strings [MSG.EDM];
			itemEDMMode.Image = Resource.Drawable.ic_edm_infrared_160x160;
			itemEDMMode.Checked = RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.ATRState;
			itemEDMMode.Enabled = RoboticSetup.TpsInstrument.IsATR;
			itemEDMMode.ResourceColor = Resource.Color.grid_text_rgb;
			buttonList.Add (itemEDMMode);
			// This must come after index 2 is added because it writes buttonList[2]. The adapter
			// does not exist yet, so the refresh step inside it is skipped.
			SetupPlayPauseButton ();

			// Index 3 toggles ATR and shows the persisted ATRState as its checked state.
			var itemATR = new ButtonGridItem ();
			itemATR.ButtonType = ButtonGridType.CheckedButton;
			itemATR.Text = RoboticSetup.Strings [MSG.ATR];
			itemATR.Checked = RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.ATRState;
			itemATR.Enabled = RoboticSetup.TpsInstrument.IsATR;
			itemATR.ResourceColor = Resource.Color.grid_text_rgb;
			buttonList.Add (itemATR);

			// Indexes 4–6 start the three power searches. They get text and an image only when the
			// instrument supports power search; otherwise they stay as disabled blanks.
			var item3 = new ButtonGridItem ();
			item3.ButtonType = ButtonGridType.Button;
			if (RoboticSetup.TpsInstrument.IsPowerSearch)
			{
				item3.Text = RoboticSetup.Strings [MSG.POWER_SEARCH];
				item3.Image = Resource.Drawable.ic_powersearch_160x160;
			}
			item3.Enabled = RoboticSetup.TpsInstrument.IsPowerSearch;
			buttonList.Add (item3);

			var item4 = new ButtonGridItem ();
			item4.ButtonType = ButtonGridType.Button;
			if (RoboticSetup.TpsInstrument.IsPowerSearch)
			{
				item4.Text = RoboticSetup.Strings [MSG.POWER_SEARCH_AREA];
				item4.Image = Resource.Drawable.ic_powersearch_area_160x160;
			}
			item4.Enabled = RoboticSetup.TpsInstrument.IsPowerSearch;
			buttonList.Add (item4);

			var item5 = new ButtonGridItem ();
			item5.ButtonType = ButtonGridType.Button;
			if (RoboticSetup.TpsInstrument.IsPowerSearch)
			{
				item5.Text = RoboticSetup.Strings [MSG.POWER_SEARCH_DEFAULT];
				item5.Image = Resource.Drawable.ic_powersearchdefault_160x160;
			}
			item5.Enabled = RoboticSetup.TpsInstrument.IsPowerSearch;
			buttonList.Add (item5);

			// Index 7 locks the prism to the GPS point. It is enabled only when the smart pole
			// manager's GPS-position option is on.
			var itemRotations = new ButtonGridItem ();
			itemRotations.ButtonType = ButtonGridType.Button;
			itemRotations.Text = RoboticSetup.Strings [MSG.ROTATE_TPS];
			itemRotations.Enabled = MainActivity.AppActivity.SmartPoleManager.ChkUseGPSPosition;
			itemRotations.Image = Resource.Drawable.ic_smartpole_rotations_160x160;
			itemRotations.ResourceColor = Resource.Color.grid_text_rgb;
			buttonList.Add (itemRotations);

			// Index 8 is the nav light. When it is unsupported, a disabled placeholder still goes
			// in this slot so the reticle stays at index 9.
			if (RoboticSetup.TpsInstrument.SupportNavLight)
			{
				ButtonGridItem item7 = new ButtonGridItem ();
				item7.ButtonType = ButtonGridType.CheckedButton;
				item7.Text = RoboticSetup.Strings [MSG.NAVLIGHT];
				item7.Image = Resource.Drawable.nav_light;
				item7.Checked = RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.NavLight;
				item7.ResourceColor = Resource.Color.grid_text_rgb;
				buttonList.Add (item7);
			}
			else 
			{
				ButtonGridItem item7 = new ButtonGridItem ();
				item7.ButtonType = ButtonGridType.Button;
				item7.Enabled = false;
				buttonList.Add (item7);

			}

			// Index 9 toggles the reticle from the persisted Reticle flag.
			ButtonGridItem item8 = new ButtonGridItem ();
			item8.ButtonType = ButtonGridType.CheckedButton;
			item8.Text = RoboticSetup.Strings [MSG.RETICLE];
			item8.Image = Resource.Drawable.reticle;
			item8.Checked = RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.Reticle;
			item8.ResourceColor = Resource.Color.grid_text_rgb;;
			buttonList.Add (item8);
			// Sets the initial images for indexes 0 and 7. The grid adapter is still null here, so
			// no refresh is attempted.
			UpdateLockStatusImages (RoboticSetup.TpsInstrument.CurrentLockStatus);

			// The adapter is created last, so it sees the fully built list.
			GridAdapter adapter = new GridAdapter(RoboticSetup, gridView, buttonList, Resource.Layout.GridItemIcon);
			adapter.BackgroundItemSelection = XPAD.Resource.Drawable.grid_item_selector_lite;
			adapter.BackgroundItem = XPAD.Resource.Drawable.grid_item_lite;
			adapter.BackgroundItemChecked = XPAD.Resource.Drawable.grid_item_checked_lite;
			gridView.Adapter = adapter;

			return view;
		}

		/// <summary>
		/// Sends a grid tap to the operation for its position; positions without a branch do
		/// nothing. Exceptions thrown while starting an operation are swallowed by the surrounding
		/// catch.
		/// </summary>
		private void OnItemClicked (object sender, AdapterView.ItemClickEventArgs click)
		{
			try
			{
				if (click.Position == 0)
				{
					// Starts the lock/unlock operation, and its callback copies ATRState into
					// button 0's checked state.
					LockUnlockPrism lock_ = new LockUnlockPrism(RoboticSetup, delegate {
						buttonList[0].Checked = RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.ATRState;
					}, true);
					lock_.Execute();
				}
				else
				if (click.Position == 2)
				{
					// Moves to the next EDM mode. Standard goes to FAR. FAR goes to
					// REFLECT_TARGET_ROUND when continuous measuring is on, otherwise to
					// REFLECT_TARGET. REFLECT_TARGET goes to REFLECT_TARGET_ROUND, and any other
					// mode falls back to Standard. For example, from FAR with continuous measuring
					// off, the next tap selects REFLECT_TARGET.
					TPSEDMMode edmMode = TPSEDMMode.Standard;
					if (RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.EDMMode ==  TPSEDMMode.Standard) edmMode = TPSEDMMode.FAR;
					else if (RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.FAR)
					{
						if (RoboticSetup.ContinuousMeasureEnabled) edmMode = TPSEDMMode.REFLECT_TARGET_ROUND; 
						else edmMode = TPSEDMMode.REFLECT_TARGET;
					}
					else if (RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.REFLECT_TARGET) edmMode = TPSEDMMode.REFLECT_TARGET_ROUND;
					RoboticSetup.TpsInstrument.SetEDMMode(edmMode);
					// Relabels button 2 from the mode now stored in the settings.
					SetupPlayPauseButton ();
				}
					else
				if (click.Position == 3)
				{
					// Turning ATR off needs no confirmation. Turning it on first passes through
					// the reflector check, and then the toggle runs inside a waiting dialog.
					if (RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.ATRState)
					{
						RoboticSetup.TpsInstrument.SetATRState (!RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.ATRState);
					}
					else
						SetPrismReflector(delegate(MIRITIA.Messages.DialogButton did) {
						if (did == MIRITIA.Messages.DialogButton.Yes) 
						{
							WaitingDialogTask w = new WaitingDialogTask(RoboticSetup, RoboticSetup.Strings[MSG.WORKING], RoboticSetup.Strings[MSG.ATR],
								delegate(WaitingDialogTaskUpdateMessage updater, Java.Lang.String[] s) {
									RoboticSetup.TpsInstrument.SetATRState (!RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.ATRState);
									// The reflector is cleared to TPSPRISM_NULL whenever ATR is
									// toggled on, so the next search will not ask for confirmation
									// again.
									RoboticSetup.TpsInstrument.SetReflectorType (TPSReflectorType.TPSPRISM_NULL);
									return true;
								},
								delegate(bool result) {
									buttonList[3].Checked = RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.ATRState;
									RoboticSetup.Finish();
								});
							w.Execute(new Java.Lang.String(""));
						}
						else
						{
							// The user declined, so the checked state is reset from the unchanged
							// settings and the grid is redrawn to undo the visual toggle.
							buttonList[3].Checked = RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.ATRState;
							((GridAdapter) gridView.Adapter).NotifyDataSetChanged ();
						}
					});
				}
				else
				if (click.Position == 4)
				{
					SetPrismReflector (delegate(MIRITIA.Messages.DialogButton did) {
						if (did == MIRITIA.Messages.DialogButton.Yes) 
						{
							WaitingDialogTask w = new WaitingDialogTask(RoboticSetup, RoboticSetup.Strings[MSG.WORKING], RoboticSetup.Strings[MSG.POWER_SEARCH], true,
								delegate(WaitingDialogTaskUpdateMessage updater, Java.Lang.String[] s) {
									// Remembers whether polling was running and stops it before
									// the search. Polling is restarted only when the search
									// reports failure and was active before; every branch returns
									// true.
									bool old_ = RoboticSetup.TpsInstrument.PollingActive();
									RoboticSetup.TpsInstrument.StopPolling();
									// The left search uses the corner-cube reflector; the area
									// search uses open-area and the right search uses mini prism.
									RoboticSetup.TpsInstrument.SetReflectorType (TPSReflectorType.TPSPRISM_CORNER_CUBE);
									if (RoboticSetup.TpsInstrument.PowerSearchLeft()) 
									{
										return true;
									}
									else if (old_)
									{
										RoboticSetup.TpsInstrument.StartPolling();
										return true;
									}
									else
										return true;
								}, OnPowerSearchCompleted, OnPowerSearchCanceled);
							w.Execute(new Java.Lang.String(""));
						}
					});
				}
				else
				if (click.Position == 5)
				{
					// The area search needs a stored search area. Without one, the user is asked
					// whether to open the search-window screen.
					if (RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.SearchArea)
					{
						SetPrismReflector (delegate(MIRITIA.Messages.DialogButton did) {
							if (did == MIRITIA.Messages.DialogButton.Yes) 
							{
								WaitingDialogTask w = new WaitingDialogTask(RoboticSetup, RoboticSetup.Strings[MSG.WORKING], RoboticSetup.Strings[MSG.POWER_SEARCH], true,
									delegate(WaitingDialogTaskUpdateMessage updater, Java.Lang.String[] s) {
										bool old_ = RoboticSetup.TpsInstrument.PollingActive();
										RoboticSetup.TpsInstrument.StopPolling();
										RoboticSetup.TpsInstrument.SetReflectorType (TPSReflectorType.TPSPRISM_OPEN_AREA);
										if (RoboticSetup.TpsInstrument.PowerSearchArea()) 
										{
											return true;
										}
										else if (old_)
										{
											RoboticSetup.TpsInstrument.StartPolling();
											return true;
										}
										else
											return true;
									}, OnPowerSearchCompleted, OnPowerSearchCanceled);
								w.Execute(new Java.Lang.String(""));
							}
						});
					}
					else
					{
						MIRITIA.Messages.MessageInformationYesNo(RoboticSetup, RoboticSetup.Strings[MSG.POWER_SEARCH], RoboticSetup.Strings[MSG.OPEN_AREA_NOT_PRESENT] + Common.CRCR + RoboticSetup.Strings[MSG.OPEN_AREA_MEASURE],
							OnOpenSearchWindowConfirmed);
					}

				}
				else
				if (click.Position == 6)
				{
					SetPrismReflector (delegate(MIRITIA.Messages.DialogButton did) {
						if (did == MIRITIA.Messages.DialogButton.Yes) 
						{
							WaitingDialogTask w = new WaitingDialogTask(RoboticSetup, RoboticSetup.Strings[MSG.WORKING], RoboticSetup.Strings[MSG.POWER_SEARCH], true,
								delegate(WaitingDialogTaskUpdateMessage updater, Java.Lang.String[] s) {
									bool old_ = RoboticSetup.TpsInstrument.PollingActive();
									RoboticSetup.TpsInstrument.StopPolling();
									RoboticSetup.TpsInstrument.SetReflectorType (TPSReflectorType.MiniPrism);
									if (RoboticSetup.TpsInstrument.PowerSearchRight())
									{
										return true;
									}
									else if (old_)
									{
										RoboticSetup.TpsInstrument.StartPolling();
										return true;
									}
									else
										return true;
								}, OnPowerSearchCompleted, OnPowerSearchCanceled);
							w.Execute(new Java.Lang.String(""));
						}
					});
				}
				else
				if (click.Position == 7)
				{
					// Lock prism al punto GPS 
					WaitingDialogTask w = new WaitingDialogTask(RoboticSetup, RoboticSetup.Strings[MSG.WORKING], 
						RoboticSetup.Strings[MSG.LOCK_GPS_POINT], true,
						delegate(WaitingDialogTaskUpdateMessage updater, Java.Lang.String[] s) {
							bool old_ = RoboticSetup.TpsInstrument.PollingActive();
							RoboticSetup.TpsInstrument.StopPolling();
							// Polling is restarted whenever it was active, whatever the lock
							// outcome; the lock result is what the task returns.
							bool revert = RoboticSetup.TpsInstrument.LockPrismByGPS(true, RoboticSetup);
							if (old_)
								RoboticSetup.TpsInstrument.StartPolling();
							return revert;
						}, null, 
						delegate() {
							RoboticSetup.TpsInstrument.StopOperation();
						});
					w.Execute(new Java.Lang.String(""));
				}
				else
				if (click.Position == 8 && RoboticSetup.TpsInstrument.SupportEBubble)
				{
					RoboticSetup.TpsInstrument.SetNavLight (!RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.NavLight);
					RoboticSetup.Finish();
				}
				else
				if (click.Position == 9)
				{
					RoboticSetup.TpsInstrument.SetReticle(!RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.Reticle);
					RoboticSetup.Finish();
				}
			}
			catch {}
		}

		/// <summary>
		/// Shared completion for the power-search tasks. It always resyncs button 3 with ATRState.
		/// On success it closes the activity. On failure it shows a message only when the
		/// instrument's last result is PRISM_NOT_FOUND; other failures are silent.
		/// </summary>
		private void OnPowerSearchCompleted(bool result)
		{
			buttonList[3].Checked = RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.ATRState;
			if (!result)
			{
				if (RoboticSetup.TpsInstrument.LastResult == TPSResult.PRISM_NOT_FOUND)
					MIRITIA.Messages.MessageInformationOK(RoboticSetup, RoboticSetup.Strings[MSG.POWER_SEARCH],
						RoboticSetup.Strings[MSG.PRISM_NOT_FOUND] + Common.CRCR + RoboticSetup.Strings[MSG.CHECK_PRISM]);
			}
			else
				RoboticSetup.Finish();
		}

		/// <summary>
		/// Shared cancel for the power-search tasks: stops the instrument's current operation.
		/// </summary>
		private void OnPowerSearchCanceled()
		{
			RoboticSetup.TpsInstrument.StopOperation();
		}

		internal void OnOpenSearchWindowConfirmed(MIRITIA.Messages.DialogButton did)
		{
			if (did == MIRITIA.Messages.DialogButton.Yes) 
			{
				Intent newCfg = new Intent(RoboticSetup, typeof(TPSSearchWindow));
				RoboticSetup.StartActivity(newCfg);
			}
		}

		/// <summary>
		/// Does nothing on non-robotic instruments. The update is marshalled onto the UI thread
		/// because it edits buttonList and redraws the grid.
		/// </summary>
		public void UpdateLockStatusImages(TPSLockStatus status)
		{
			if (RoboticSetup.TpsInstrument.IsRobotic)
				RoboticSetup.RunOnUiThread(delegate {
					// A LockedOut status changes only button 0. Any other status changes only
					// button 7, which shows GPS disabled, a good smart local system, or a fallback
					// GPS-lock image.
					if (status == TPSLockStatus.LockedOut)
					{
						buttonList[0].Image = Resource.Drawable.unlocked_160x160;
						buttonList[0].Text = RoboticSetup.Strings[MSG.LOCK];
					}
					else
					{
						if (MainActivity.AppActivity.SmartPoleManager.ChkUseGPSPosition) {
							if (MainActivity.AppActivity.SmartPoleManager.SmartLocalSystemIsGood)
								buttonList[7].Image = Resource.Drawable.locked_gps_160x160;
							else
								buttonList[7].Image = Resource.Drawable.locked_gps_2_160x160;
						} else buttonList[7].Image = Resource.Drawable.locked_gps_disable_160x160;
						buttonList[7].Text = RoboticSetup.Strings[MSG.LOCK_GPS_POINT];
					}
			
					// The grid is redrawn only once it and its adapter exist, so calls made during
					// OnCreateView are safe.
					if (gridView != null) 
						if (gridView.Adapter != null)
							((GridAdapter) gridView.Adapter).NotifyDataSetChanged ();
				});
		}

		/// <summary>
		/// Relabels button 2 from the stored EDM mode. Every mode other than Standard and FAR,
		/// including both reflect-target variants, shows the reflect-target image and text.
		/// </summary>
		private void SetupPlayPauseButton()
		{
			if (RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.Standard)
			{
				buttonList[2].Image = Resource.Drawable.ic_edm_infrared_160x160;
				buttonList[2].Text = RoboticSetup.Strings[MSG.EDM];
			}
			else if (RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.FAR)
			{
				buttonList[2].Image = Resource.Drawable.ic_edm_infrared_far_160x160;
				buttonList[2].Text = RoboticSetup.Strings[MSG.EDM_FAR];
			}
			else
			{
				buttonList[2].Image = Resource.Drawable.refprism160x160;
				buttonList[2].Text = RoboticSetup.Strings[MSG.EDM_REFLECT_TARGET];
			}

			if (gridView != null) 
				if (gridView.Adapter != null)
					((GridAdapter) gridView.Adapter).NotifyDataSetChanged ();
		}

		/// <summary>
		/// Runs proc as if the user answered Yes. When a reflector type is set, the user is first
		/// asked to confirm because the current prism will be lost; when the type is TPSPRISM_NULL,
		/// proc is called straight away on the same thread.
		/// </summary>
		public void SetPrismReflector(MIRITIA.Messages.MessageProc proc)
		{
			if (RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.ReflectorType != TPSReflectorType.TPSPRISM_NULL)
			{
				MIRITIA.Messages.MessageInformationYesNo(RoboticSetup, RoboticSetup.Strings[MSG.OPERAZIONE], 
					RoboticSetup.Strings[MSG.LOST_PRISM] + Common.CRCR + RoboticSetup.Strings[MSG.CONFIRM], 
					proc);
			}
			else
				proc(MIRITIA.Messages.DialogButton.Yes);
		}
	}
}
