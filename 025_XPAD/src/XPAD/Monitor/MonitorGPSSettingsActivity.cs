/*
 * Edits the GPS monitor settings in four tabs whose fragments the nested pager adapter creates on
 * demand and stores in the activity's fields. OnCreate loads the localized strings, sets the
 * layout, and then builds the bar and tabs, which read both. The bottom bar sends Cancel, OK and
 * Save to OnBarItemClicked. Saving copies the values of each created fragment into the
 * MonitorSettings object taken from the main activity's GPS monitor, checking the FTP, report and
 * SMTP inputs along the way. It saves only if every check passes, and then finishes with
 * Result.Ok.
 */
using Android.App;
using MIRITIA.Components.UI;
using Android.OS;
using Android.Views;
using Android.Widget;
using Surveying;

namespace XPAD.Monitor {
	[Activity(Label = "MonitorGPSSettingsActivity")]
	public class MonitorGPSSettingsActivity : BaseTabFormActivity,
		ToolBar.IOnBarListener {
		/// <summary>
		/// The app bar options come from ResourceIds, cast to AppBarOptions, instead of a literal.
		/// </summary>
		public MonitorGPSSettingsActivity() : base((AppBarOptions)ResourceIds.GetInt(319297)) { }

		const short BUTTON_CANCEL = 0;
		const short BUTTON_OK = 1;

		/// <summary>
		/// These positions follow the order of TabTitles and of the cases in
		/// TabPageAdapter.GetItem.
		/// </summary>
		const short TAB_MAIN = 0;
		const short TAB_LOG = 1;
		const short TAB_REPORT = 2;
		const short TAB_SMTP = 3;



		#region DEFINITIONS
		/// <summary>
		/// Its length sets the adapter's Count, so the pager has four pages.
		/// </summary>
		string[] TabTitles; //tab titles
		/// <summary>
		/// Each fragment field stays null until the pager first asks for that page. SaveSettings
		/// skips null fragments, so values on tabs that were never created keep their stored
		/// settings.
		/// </summary>
		internal MonitorGPSSettings_MainFragment MainFragment;
		internal MonitorGPSSettings_LogFragment LogFragment;
		internal MonitorGPSSettings_ReportFragment ReportFragment;
		internal MonitorGPSSettings_STMPFragment SmtpFragment;
		/// <summary>
		/// Assigned in InitializeForm from the GPS monitor. SaveSettings fills its GPSSettings and
		/// calls its Save.
		/// </summary>
		internal MIRITIA.Monitor.MonitorSettings MonitorConfig;
		/// <summary>
		/// Indexed by values from ResourceIds. It is filled in OnCreate before any title or message
		/// reads it.
		/// </summary>
		internal string[] LocalizedStrings;
		#endregion

		protected override void OnCreate(Bundle bundle) {
			base.OnCreate(bundle);

			// This must come before InitializeForm, because the title, tab titles and warnings are
			// read from this array.
			LocalizedStrings = MIRITIA.LanguageManager.LoadStrings("monitorgps");
			SetContentView(ResourceIds.GetInt(318981));

			// This runs after SetContentView so that FindViewById in InitializeTabs can find the
			// pager and the indicator.
			InitializeForm();
		}

		protected override void OnDestroy() {
			base.OnDestroy();

			// The adapter creates fragments lazily, so any of them can still be null here.
			if (MainFragment != null) {
				MainFragment.Dispose();
			}
			if (LogFragment != null) {
				LogFragment.Dispose();
			}
			if (ReportFragment != null) {
				ReportFragment.Dispose();
			}
			if (SmtpFragment != null) {
				SmtpFragment.Dispose();
			}
		}

		/// <summary>
		/// Position 0 cancels without saving and positions 1 and 2 validate and save. When monitoring is
		/// running, a warning is shown first, and the activity closes whichever button dismisses
		/// it.
		/// </summary>
		public void OnBarItemClicked(ToolBar sender, int position) {
			// Buttons were added in the order Cancel, OK, Save, which gives positions 0, 1 and 2.
			if (sender == BottomBar) {
				switch (position) {
					case 0:
						SetResult(Result.Canceled);
						this.Finish();
						break;
					case 1:
					case 2:
						// On false, SaveSettings has already shown its warning, so the activity
						// stays open for correction.
						if (SaveSettings()) {
							// While monitoring is active, the warning dialog calls OnSettingsSaved
							// when it is dismissed.
							if (MainActivity.AppActivity.MonitorGPS.Active) {
								MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[ResourceIds.GetInt(318989)],
									LocalizedStrings[ResourceIds.GetInt(318993)] + MIRITIA.Core.Common.CRCR +
									LocalizedStrings[ResourceIds.GetInt(318997)],
									OnSettingsSaved, ResourceIds.GetInt(319001) != 0);
							}
							else {
								// Calling the same callback directly means both paths end with
								// Result.Ok and Finish.
								OnSettingsSaved(MIRITIA.Messages.DialogButton.Ok);
							}
						}
						break;
				}
			}
		}

		void InitializeForm() {
			MonitorConfig = MainActivity.AppActivity.MonitorGPS.MonitorSettings;

			AppBar.Title = LocalizedStrings[ResourceIds.GetInt(319009)];
			// The order of these calls sets the positions that OnBarItemClicked switches on.
			BottomBar.AddButton(BottomBarButton.Cancel);
			BottomBar.AddButton(BottomBarButton.OK);
			BottomBar.AddButton(BottomBarButton.Save);

			// Without this, bar clicks would not reach OnBarItemClicked.
			BottomBar.RegisterBarListener(this);

			InitializeTabs();

		}

		/// <summary>
		/// The button is ignored, so any dismissal of the warning closes the activity with
		/// Result.Ok.
		/// </summary>
		void OnSettingsSaved(MIRITIA.Messages.DialogButton button) {
			this.SetResult(Result.Ok);
			this.Finish();
		}

		/// <summary>
		/// Returns false at the first invalid input, after showing a warning and focusing the
		/// field. Values from tabs already processed are then assigned to MonitorConfig in memory,
		/// but Save is not called.
		/// </summary>
		bool SaveSettings() {
			bool result = true;

			if (MainFragment != null) {
				// The main tab has no checks; its values are copied as they are.
				MonitorConfig.GPSSettings.LoggingRate = MainFragment.SelectedLoggingRateCode;
				// The combo position is cast straight to the enum, so the list order must match
				// the enum values.
				MonitorConfig.GPSSettings.DelLoggingRate = (MIRITIA.Monitor.DeleteOldLoggingRate)
					MainFragment.delLoggingRateInput.ComboComponent.SelectedItemPosition;
				MonitorConfig.GPSSettings.SendLogRate = (short)
					MainFragment.sendLogRateInput.ComboComponent.SelectedItemPosition;
				MonitorConfig.GPSSettings.SendLogRefTime = MainFragment.sendLogRefTimeInput.EditComponent.Time;
			}

			if (LogFragment != null) {
				if (result) {
					// Host, user and password are required only while the FTP1 switch is on, and
					// they are checked in that order.
					if (LogFragment.useFtp1Switch.SwitchComponent.Checked) {
						if (LogFragment.ftp1HostInput.EditComponent.Text.Length <= 0) {
							result = false;
							MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[ResourceIds.GetInt(319041)],
								LocalizedStrings[ResourceIds.GetInt(319045)]);
							// Switches the indicator to the tab index from ResourceIds so that the
							// empty field is visible before focus.
							Indicator.SetCurrentItem(ResourceIds.GetInt(319049));
							LogFragment.ftp1HostInput.EditComponent.RequestFocus();
							return result;
						}
					}
					if (LogFragment.useFtp1Switch.SwitchComponent.Checked) {
						if (LogFragment.ftp1UserInput.EditComponent.Text.Length <= 0) {
							result = false;
							MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[ResourceIds.GetInt(319061)],
								LocalizedStrings[ResourceIds.GetInt(319065)]);
							Indicator.SetCurrentItem(ResourceIds.GetInt(319069));
							LogFragment.ftp1UserInput.EditComponent.RequestFocus();
							return result;
						}
					}
					if (LogFragment.useFtp1Switch.SwitchComponent.Checked) {
						if (LogFragment.ftp1PasswordInput.EditComponent.Text.Length <= 0) {
							result = false;
							MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[ResourceIds.GetInt(319081)],
								LocalizedStrings[ResourceIds.GetInt(319085)]);
							Indicator.SetCurrentItem(ResourceIds.GetInt(319089));
							LogFragment.ftp1PasswordInput.EditComponent.RequestFocus();
							return result;
						}
					}

					// FTP2 follows the same rules as FTP1, using its own switch.
					if (LogFragment.useFtp2Switch.SwitchComponent.Checked) {
						if (LogFragment.ftp2HostInput.EditComponent.Text.Length <= 0) {
							result = false;
							MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[ResourceIds.GetInt(319101)],
								LocalizedStrings[ResourceIds.GetInt(319105)]);
							Indicator.SetCurrentItem(ResourceIds.GetInt(319109));
							LogFragment.ftp2HostInput.EditComponent.RequestFocus();
							return result;
						}
					}
					if (LogFragment.useFtp2Switch.SwitchComponent.Checked) {
						if (LogFragment.ftp2UserInput.EditComponent.Text.Length <= 0) {
							result = false;
							MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[ResourceIds.GetInt(319121)],
								LocalizedStrings[ResourceIds.GetInt(319125)]);
							Indicator.SetCurrentItem(ResourceIds.GetInt(319129));
							LogFragment.ftp2UserInput.EditComponent.RequestFocus();
							return result;
						}
					}
					if (LogFragment.useFtp2Switch.SwitchComponent.Checked) {
						if (LogFragment.ftp2PasswordInput.EditComponent.Text.Length <= 0) {
							result = false;
							MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[ResourceIds.GetInt(319141)],
								LocalizedStrings[ResourceIds.GetInt(319145)]);
							Indicator.SetCurrentItem(ResourceIds.GetInt(319149));
							LogFragment.ftp2PasswordInput.EditComponent.RequestFocus();
							return result;
						}
					}

					// This runs only after all FTP checks pass. A disabled server's text is stored
					// even if it is empty.
					MonitorConfig.GPSSettings.NotifyEmail = LogFragment.notifyEmailSwitch.SwitchComponent.Checked;
					MonitorConfig.GPSSettings.SendLogToEmail = LogFragment.sendLogEmailInput.EditComponent.Text;
					MonitorConfig.GPSSettings.AttachLogToEmail = LogFragment.attachLogSwitch.SwitchComponent.Checked;
					MonitorConfig.GPSSettings.UseFTP1 = LogFragment.useFtp1Switch.SwitchComponent.Checked;
					MonitorConfig.GPSSettings.FTP1_Host = LogFragment.ftp1HostInput.EditComponent.Text;
					MonitorConfig.GPSSettings.FTP1_UserID = LogFragment.ftp1UserInput.EditComponent.Text;
					MonitorConfig.GPSSettings.FTP1_Psw = LogFragment.ftp1PasswordInput.EditComponent.Text;
					MonitorConfig.GPSSettings.UseFTP2 = LogFragment.useFtp2Switch.SwitchComponent.Checked;
					MonitorConfig.GPSSettings.FTP2_Host = LogFragment.ftp2HostInput.EditComponent.Text;
					MonitorConfig.GPSSettings.FTP2_UserID = LogFragment.ftp2UserInput.EditComponent.Text;
					MonitorConfig.GPSSettings.FTP2_Psw = LogFragment.ftp2PasswordInput.EditComponent.Text;
				}
			}

			if (ReportFragment != null) {
				if (result) {
					// Position 0 needs no address; any later rate needs a valid address.
					if (ReportFragment.reportRateInput.ComboComponent.SelectedItemPosition > 0) {
						// IndexOf <= 0 rejects both a missing '@' (-1) and a leading one (0). For
						// example, "@x" gives 0 and is rejected, and "a@x" gives 1 and is
						// accepted.
						if (ReportFragment.emailInput.EditComponent.Text.Length <= 0 ||
							ReportFragment.emailInput.EditComponent.Text.IndexOf('@') <= 0) {
							result = false;
							MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[ResourceIds.GetInt(319173)],
								LocalizedStrings[ResourceIds.GetInt(319177)]);
							Indicator.SetCurrentItem(ResourceIds.GetInt(319181));
							ReportFragment.emailInput.EditComponent.RequestFocus();
							return result;
						}
					}
					// The rate and address are stored even at position 0, where the address may be
					// empty.
					MonitorConfig.GPSSettings.SendReportRate = (MIRITIA.Monitor.ReportRate)
						ReportFragment.reportRateInput.ComboComponent.SelectedItemPosition;
					MonitorConfig.GPSSettings.SendReportToEmail = ReportFragment.emailInput.EditComponent.Text;
				}
			}

			if (SmtpFragment != null) {
				if (result) {
					// SMTP fields are checked in the order server, user, password, port. Unlike
					// the other tabs, this does not switch tabs or return early; result becomes
					// false and the final save is skipped.
					if (SmtpFragment.serverInput.EditComponent.Text.Length <= 0) {
						result = false;
						MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[ResourceIds.GetInt(319193)],
							LocalizedStrings[ResourceIds.GetInt(319197)]);
						SmtpFragment.serverInput.EditComponent.RequestFocus();
					}
					else if (SmtpFragment.userIdInput.EditComponent.Text.Length <= 0) {
						result = false;
						MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[ResourceIds.GetInt(319209)],
							LocalizedStrings[ResourceIds.GetInt(319213)]);
						SmtpFragment.userIdInput.EditComponent.RequestFocus();
					}
					else if (SmtpFragment.passwordInput.EditComponent.Text.Length <= 0) {
						result = false;
						MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[ResourceIds.GetInt(319225)],
							LocalizedStrings[ResourceIds.GetInt(319229)]);
						SmtpFragment.passwordInput.EditComponent.RequestFocus();
					}
					else if (SmtpFragment.portInput.EditComponent.Value <= 0) {
						result = false;
						MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[ResourceIds.GetInt(319241)],
							LocalizedStrings[ResourceIds.GetInt(319245)]);
						SmtpFragment.portInput.EditComponent.RequestFocus();
					}
					else {
						// These writes go through the GPS monitor's MonitorSettings, the same path
						// from which MonitorConfig was read.
						MainActivity.AppActivity.MonitorGPS.MonitorSettings.SMTPSettings.ServerName = SmtpFragment.serverInput.EditComponent.Text;
						MainActivity.AppActivity.MonitorGPS.MonitorSettings.SMTPSettings.UserID = SmtpFragment.userIdInput.EditComponent.Text;
						MainActivity.AppActivity.MonitorGPS.MonitorSettings.SMTPSettings.Psw = SmtpFragment.passwordInput.EditComponent.Text;
						MainActivity.AppActivity.MonitorGPS.MonitorSettings.SMTPSettings.EnableSSL = SmtpFragment.sslInput.SwitchComponent.Checked;
						MainActivity.AppActivity.MonitorGPS.MonitorSettings.SMTPSettings.Port = SmtpFragment.portInput.EditComponent.Value;

						MainActivity.AppActivity.MonitorGPS.MonitorSettings.Save();
					}
				}
			}
			// This is the common save point for all tabs, and it is reached with true only when no
			// check failed.
			if (result) {
				MonitorConfig.Save();
			}
			return result;
		}

		void InitializeTabs() {
			// Four titles in the tab order. Count and GetTitle both read this array.
			TabTitles = new string[] {
				LocalizedStrings[ResourceIds.GetInt(319257)],
				LocalizedStrings[ResourceIds.GetInt(319265)],
				LocalizedStrings[ResourceIds.GetInt(319273)],
				LocalizedStrings[ResourceIds.GetInt(319281)]
			};
			// The adapter receives the activity so that it can store each fragment in the
			// activity's fields.
			PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
			PageControl = FindViewById<AdvanceViewPager>(ResourceIds.GetInt(319285));
			PageControl.Adapter = PageAdapter;
			((AdvanceViewPager)PageControl).PagerEnabled = true;

			// The indicator is bound after the adapter is set, so it can take its titles from the
			// adapter through TitleProvider.
			Indicator = FindViewById<TabPageIndicator>(ResourceIds.GetInt(319293));
			Indicator.SetViewPager(PageControl);
		}

		/// <summary>
		/// Maps pager positions to fragments and reuses the instance stored on the activity, so
		/// SaveSettings and OnDestroy see the same objects the pager shows.
		/// </summary>
		public class TabPageAdapter : Android.Support.V4.App.FragmentPagerAdapter, TitleProvider {
			MonitorGPSSettingsActivity parentActivity;
			public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, MonitorGPSSettingsActivity activity)
				: base(fm) {
				parentActivity = activity;
			}

			public override Android.Support.V4.App.Fragment GetItem(int position) {
				Android.Support.V4.App.Fragment result = null;

				switch (position) {
					case 0:
						// A fragment is created only on its first request; later requests return
						// the stored one.
						if (parentActivity.MainFragment == null) {
							parentActivity.MainFragment =
								new MonitorGPSSettings_MainFragment(parentActivity);
						}
						result = parentActivity.MainFragment;
						break;
					case 1:
						if (parentActivity.LogFragment == null) {
							parentActivity.LogFragment =
								new MonitorGPSSettings_LogFragment(parentActivity);
						}
						result = parentActivity.LogFragment;
						break;
					case 2:
						if (parentActivity.ReportFragment == null) {
							parentActivity.ReportFragment =
								new MonitorGPSSettings_ReportFragment(parentActivity);
						}
						result = parentActivity.ReportFragment;
						break;
					case 3:
						if (parentActivity.SmtpFragment == null) {
							parentActivity.SmtpFragment =
								new MonitorGPSSettings_STMPFragment(parentActivity);
						}
						result = parentActivity.SmtpFragment;
						break;
					// Any other position yields an empty fragment.
					default: result = new Android.Support.V4.App.Fragment(); break;
				}
				return result;
			}

			public override int Count { get { return parentActivity.TabTitles.Length; } }
			/// <summary>
			/// The modulo keeps the index inside the array; for example, position 5 with four
			/// titles reads index 1. The title is returned in upper case.
			/// </summary>
			public string GetTitle(int position) { return parentActivity.TabTitles[position % parentActivity.TabTitles.Length].ToUpper(); }
			/// <summary>
			/// Every tab is reported as visible.
			/// </summary>
			public bool IsVisible(int position) {
				return true;
			}
		}
	}
}
