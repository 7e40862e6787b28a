/*
 * Hosts the TPS monitor settings screen: a four-tab pager whose fragments edit the settings object
 * taken from the application's running monitor, with Cancel and OK on a bottom bar. OnCreate loads
 * localized strings, sets the layout, then builds the bar and the pager. The adapter creates each
 * page fragment on first request and stores it in an activity field. On OK, saveMonitorSettings
 * reads every created page, checks required fields in order, stops at the first failure and saves
 * only when all pass. A send-data format chosen in a child activity returns through
 * OnActivityResult.
 */
namespace XPAD.Monitor
{
	using System;
	using Android.App;
	using Android.Content;
	using Android.OS;
	using Android.Support.V4.App;
	using Android.Support.V4.View;
	using Android.Widget;
	using MIRITIA.Components.UI;
	using MIRITIA.Instruments.TPS;
	using MIRITIA.Monitor;
	using MIRITIA;
	
	/// <summary>
	/// XM monitor tps settings activity
	/// </summary>
	/// <seealso cref="MIRITIA.Components.UI.BaseTabFormActivity" />
	/// <seealso cref="MIRITIA.Components.UI.ToolBar.IOnBarListener" />
	[Activity(Label="MonitorSettings")]
	public class MonitorTPSSettingsActivity : BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
	{
		#region Constants

		private const short TPS_MANUAL = 0;
		private const short TPS_AUTO = 1;

		/// <summary>
		/// Tab positions. The title array, the adapter's GetItem cases and the Indicator jumps in
		/// saveMonitorSettings all rely on this order, so they must change together.
		/// </summary>
		private const short DETECTOR_PAGE_INDEX = 0;
		private const short SENDDATA_PAGE_INDEX = 1;
		private const short REPORT_PAGE_INDEX = 2;
		private const short SMTP_PAGE_INDEX = 3;

        /// <summary>
        /// Request code that OnActivityResult matches to take the chosen send-data format from a
        /// returned intent.
        /// </summary>
        internal const short SendDataFormatRequestCode = 1;

		#endregion

		#region Private members

		/// <summary>
		/// Tab titles, filled by createTabPageAdapter. The adapter's Count is this array's length,
		/// so it must be set before the adapter is attached.
		/// </summary>
		private string[] mstrTitlesMenu;		
		
		/// <summary>
		/// Page fragments created on demand by TabPageAdapter.GetItem. Each stays null until its
		/// page has been requested, and saveMonitorSettings skips null pages.
		/// </summary>
		internal MonitorTPSSettings_MainFragment mainFragment;
		internal MonitorTPSSettings_SendDataFragment sendDataFragment;
		internal MonitorTPSSettings_ReportFragment reportFragment;
		internal MonitorTPSSettings_STMPFragment smtpFragment;
		/// <summary>
		/// Settings object taken from the running monitor in initMonitorSettings. Checked values
		/// are written into it and saved on OK.
		/// </summary>
		internal MIRITIA.Monitor.MonitorSettings monitorSettings=null;
			
		/// <summary>
		/// Working copy of the send-data format. It is seeded from the stored settings, replaced by
		/// OnActivityResult, and written back only when the send-data page passes its checks.
		/// </summary>
		internal string sendDataFormat = "";

		/// <summary>
		/// Localized message array indexed by AutomaticMonitor and TPSCommandTranslation values. It
		/// must be loaded before any title, tab or warning text is read.
		/// </summary>
		internal string[] localizedStrings = null;

		#endregion

		#region Override functions

		/// <summary>
		/// Initializes a new instance of the <see cref="MonitorTPSSettingsActivity"/> class.
		/// </summary>
		public MonitorTPSSettingsActivity() : base (MIRITIA.Components.UI.AppBarOptions.None)
		{
		}
		
		/// <summary>
		/// Override Create function
		/// </summary>
		/// <param name="bundle">Bundle</param>
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			
			// load messages
            localizedStrings = LanguageManager.LoadStrings(Resource.Array.XM_3991_AutomaticMonitorMessages);

			// The layout must be set before initMonitorSettings, because createTabPageAdapter
			// looks up the pager and indicator views in it.
			SetContentView(Resource.Layout.XM_MonitorSettingsLayout);

			initMonitorSettings();
		}
		
		/// <summary>
		/// Override OnDestroy function
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();

			// A fragment field is null if its page was never requested, so each one is disposed
			// only when present.
			if (mainFragment != null)
			{
				mainFragment.Dispose();
			}
			if (sendDataFragment != null)
			{
				sendDataFragment.Dispose();
			}
			if (reportFragment != null)
			{
				reportFragment.Dispose();
			}
			if (smtpFragment != null)
			{
				smtpFragment.Dispose();
			}
		}
		
		/// <summary>
		/// Executed when user click on Ok,cancel button on bottombar
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="position">The position.</param>
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			if(sender == BottomBar)
			{
				// Positions follow the AddButton order in initMonitorSettings: 0 is Cancel and 1
				// is OK. The space button at 2 matches no case and is ignored.
				switch (position)
				{
					case 0:
						SetResult(Result.Canceled);
						Finish();
						return;
					case 1:
						// A failed save leaves the activity open, and the warning shown by
						// saveMonitorSettings names the field to fill.
						if(saveMonitorSettings())
						{
							// While the monitor is running, closing waits for the user to dismiss
							// a warning whose callback is closeMonitorSettingsActivity. Otherwise
							// the activity closes straight away, as if OK had been pressed on that
							// warning.
							if (MainActivity.AppActivity.MonitorTPS.Active)
							{
                                    MIRITIA.Messages.MessageWarningOK(this, localizedStrings[(int)TPSCommandTranslation.AUTO_STOP_1],
                                            localizedStrings[(int)TPSCommandTranslation.AUTO_STOP_2] + MIRITIA.Core.Common.CRCR + localizedStrings[(int)TPSCommandTranslation.AUTO_STOP_3],
                                            new MIRITIA.Messages.MessageProc(closeMonitorSettingsActivity));
							}
							else
							{
								closeMonitorSettingsActivity(MIRITIA.Messages.DialogButton.Ok);
							}
						}
						break;
				}
			}
			
		}
				
		/// <summary>
		/// Executed when an activity finished
		/// </summary>
		/// <param name="requestCode">The request code.</param>
		/// <param name="resultCode">The result code.</param>
		/// <param name="data">The data.</param>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (requestCode == SendDataFormatRequestCode)
			{
				// A cancelled or empty result keeps the previous format.
				if (resultCode == Result.Ok && data != null)
				{
					// A missing extra becomes an empty string, so sendDataFormat is not set to
					// null here.
					sendDataFormat = data.GetStringExtra("STR_SelCodeFormat") ?? "";

					// The send-data page field is refreshed only when this activity still holds
					// that page.
					if (sendDataFragment != null)
					{
						sendDataFragment.SetFieldSendDataFormat();
					}
				}
			}
		}

		#endregion
		
		#region Background functions
		
		/// <summary>
		/// Init UI
		/// </summary>
		private void initMonitorSettings()
		{
			monitorSettings = MainActivity.AppActivity.MonitorTPS.MonitorSettings;

			// Holding the format in a field lets the child activity's result update it without
			// touching the stored settings until OK.
			sendDataFormat = monitorSettings.TPSSettings.SendDataFormat;
		
			AppBar.Title = localizedStrings[(int)AutomaticMonitor.XM_TPS_SETTINGS_TEXT];
			
			// The order of these AddButton calls sets the positions that OnBarItemClicked switches
			// on.
			BottomBar.AddButton(BottomBarButton.Cancel);			
			BottomBar.AddButton(BottomBarButton.OK);
			BottomBar.AddButton(BottomBarButton.Space);
			BottomBar.RegisterBarListener(this);

			createTabPageAdapter();
		}

		/// <summary>
		/// Executed when monitor settings closes with Ok
		/// </summary>
		/// <param name="button">The button.</param>
		private void closeMonitorSettingsActivity(MIRITIA.Messages.DialogButton button)
		{
			// imposto risultato e chiudo dialog
			SetResult(Result.Ok);
			// The dialog button is ignored. Any dismissal of the running-monitor warning closes
			// with Result.Ok, since this is reached only after saveMonitorSettings returned true.
			Finish();
		}
				
		/// <summary>
		/// Save monitor settings
		/// </summary>
		/// <returns><c>true</c> if the data has been saved</returns>
		private bool saveMonitorSettings()
		{
			// Checks run page by page. Once lblnOK turns false, every later check and copy is
			// skipped, so only the first problem is reported. Detector-page values are copied
			// before any check and stay in the in-memory settings even when a later page fails;
			// only Save is withheld.
			bool lblnOK = true;
			
			// main settings

			if (mainFragment != null)
			{
				// Combo positions are cast straight to short and enum values, so the item order in
				// each combo must match the numbering of the stored field.
				monitorSettings.TPSSettings.MeasureRate = (short)mainFragment.measureRateInput.ComboComponent.SelectedItemPosition;
				monitorSettings.TPSSettings.MeasureRateCustom = (UInt32)mainFragment.customMeasureRateInput.EditComponent.Value;
				monitorSettings.TPSSettings.MeasureRefTime = mainFragment.measureRefTimeInput.EditComponent.Time;
				monitorSettings.TPSSettings.DistanceTolerance = ((DoubleEdit) mainFragment.distanceToleranceInput.EditComponent).Value;
				monitorSettings.TPSSettings.ElevationTolerance = ((DoubleEdit)mainFragment.elevationToleranceInput.EditComponent).Value;
				monitorSettings.TPSSettings.MeasureF1F2 = mainFragment.measureF1F2Input.SwitchComponent.Checked;
				monitorSettings.TPSSettings.MeasuresToPointCount = mainFragment.measuresToPointCountInput.EditComponent.Value;
                monitorSettings.TPSSettings.ATRSearchingMode = (MIRITIA.Instruments.TPS.TPSATRSearchingMode)mainFragment.atrSearchingModeInput.ComboComponent.SelectedItemPosition;

				// The page shows a 1-based point index while the session counter is 0-based: an
				// entry of 5 stores 4.
				MainActivity.AppActivity.Document.DocumentSettings.mIniSession.CounterStartPoint = (UInt16)(mainFragment.pointIndexInput.EditComponent.Value - 1);
				MainActivity.AppActivity.Document.DocumentSettings.setFieldEditingInstance(MainActivity.AppActivity.Document.mCurrentInstanceID);
			}
			
			
			// transmission data
			
			if (sendDataFragment != null)
			{
				// Each rule applies only when its switch is on. Email notification needs an
				// address, each enabled FTP server needs host, user and password, and SMS needs
				// numbers.
				if (lblnOK)
				{
					if (sendDataFragment.NotifyEmailSwitch.SwitchComponent.Checked)
					{
						if (sendDataFragment.SendToEmailInput.EditComponent.Text.Length <= 0)
						{
							lblnOK=false;
							MIRITIA.Messages.MessageWarningOK(this, localizedStrings[(int)AutomaticMonitor.SEND_MAIL_TEXT_2],
                            	localizedStrings[(int)AutomaticMonitor.SEND_MAIL_TEXT_3]);
							this.Indicator.SetCurrentItem(SENDDATA_PAGE_INDEX);
                            ((TextEdit)sendDataFragment.SendToEmailInput.EditComponent).RequestFocus();
						}
					}
				}
				
				if (lblnOK)
				{
					if (sendDataFragment.UseFtp1Switch.SwitchComponent.Checked)
					{
						if (sendDataFragment.Ftp1HostInput.EditComponent.Text.Length <= 0)
						{
							lblnOK=false;
							MIRITIA.Messages.MessageWarningOK(this, localizedStrings[(int)AutomaticMonitor.FTP_IP_TEXT_2],
                            	localizedStrings[(int)AutomaticMonitor.FTP_IP_TEXT_3]);
							this.Indicator.SetCurrentItem(SENDDATA_PAGE_INDEX);
							sendDataFragment.Ftp1HostInput.EditComponent.RequestFocus();
						}
					}
				}

				if (lblnOK)
				{
					if (sendDataFragment.UseFtp1Switch.SwitchComponent.Checked)
					{
						if (sendDataFragment.Ftp1UserInput.EditComponent.Text.Length <= 0)
						{
							lblnOK=false;
							MIRITIA.Messages.MessageWarningOK(this, localizedStrings[(int)AutomaticMonitor.FTP_USERNAME_TEXT_2],
                            	localizedStrings[(int)AutomaticMonitor.FTP_USERNAME_TEXT_3]);
							this.Indicator.SetCurrentItem(SENDDATA_PAGE_INDEX);
							sendDataFragment.Ftp1UserInput.EditComponent.RequestFocus();
						}
					}
				}	
				
				if (lblnOK)
				{
					if (sendDataFragment.UseFtp1Switch.SwitchComponent.Checked)
					{
						if (sendDataFragment.Ftp1PasswordInput.EditComponent.Text.Length <= 0)
						{
							lblnOK=false;
							MIRITIA.Messages.MessageWarningOK(this, localizedStrings[(int)AutomaticMonitor.FTP_PASSWORD_TEXT_2],
                            	localizedStrings[(int)AutomaticMonitor.FTP_PASSWORD_TEXT_3]);
							this.Indicator.SetCurrentItem(SENDDATA_PAGE_INDEX);
                            ((TextEdit)sendDataFragment.Ftp1PasswordInput.EditComponent).RequestFocus();
						}
					}
				}
				
				if (lblnOK)
				{
					if (sendDataFragment.UseFtp2Switch.SwitchComponent.Checked)
					{
						if (sendDataFragment.Ftp2HostInput.EditComponent.Text.Length <= 0)
						{
							lblnOK=false;
							MIRITIA.Messages.MessageWarningOK(this, localizedStrings[(int)AutomaticMonitor.FTP_IP_TEXT_2],
                            	localizedStrings[(int)AutomaticMonitor.FTP_IP_TEXT_3]);
							this.Indicator.SetCurrentItem(SENDDATA_PAGE_INDEX);
							sendDataFragment.Ftp2HostInput.EditComponent.RequestFocus();
						}
					}
				}

				if (lblnOK)
				{
					if (sendDataFragment.UseFtp2Switch.SwitchComponent.Checked)
					{
						if (sendDataFragment.Ftp2UserInput.EditComponent.Text.Length <= 0)
						{
							lblnOK=false;
							MIRITIA.Messages.MessageWarningOK(this, localizedStrings[(int)AutomaticMonitor.FTP_USERNAME_TEXT_2], 
								localizedStrings[(int)AutomaticMonitor.FTP_USERNAME_TEXT_3]);
							this.Indicator.SetCurrentItem(SENDDATA_PAGE_INDEX);
							sendDataFragment.Ftp2UserInput.EditComponent.RequestFocus();
						}
					}
				}
				
				if (lblnOK)
				{
					if (sendDataFragment.UseFtp2Switch.SwitchComponent.Checked)
					{
						if (sendDataFragment.Ftp2PasswordInput.EditComponent.Text.Length <= 0)
						{
							lblnOK=false;
							MIRITIA.Messages.MessageWarningOK(this, localizedStrings[(int)AutomaticMonitor.FTP_PASSWORD_TEXT_2],
								localizedStrings[(int)AutomaticMonitor.FTP_PASSWORD_TEXT_3]);
							this.Indicator.SetCurrentItem(SENDDATA_PAGE_INDEX);
                            ((TextEdit)sendDataFragment.Ftp2PasswordInput.EditComponent).RequestFocus();
						}
					}
				}
				
				if (lblnOK)
				{
					if (sendDataFragment.UseSmsSwitch.SwitchComponent.Checked)
					{
						if (sendDataFragment.SmsNumbersInput.EditComponent.Text.Length <= 0)
						{
							lblnOK=false;
							MIRITIA.Messages.MessageWarningOK(this, localizedStrings[(int)AutomaticMonitor.SEND_LOG_SMS_TEXT_2],
								localizedStrings[(int)AutomaticMonitor.SEND_LOG_SMS_TEXT_3]);
							this.Indicator.SetCurrentItem(SENDDATA_PAGE_INDEX);
							sendDataFragment.SmsNumbersInput.EditComponent.RequestFocus();
						}
					}
				}
				
				// Copied only after every send-data check passes, so a failing page writes none of
				// its fields, including the format chosen through OnActivityResult.
				if (lblnOK)
				{
					monitorSettings.TPSSettings.SendDataFormat = sendDataFormat;
					monitorSettings.TPSSettings.SendLogToEmail = sendDataFragment.SendToEmailInput.EditComponent.Text;
					monitorSettings.TPSSettings.AttachLogToEmail = sendDataFragment.AttachLogSwitch.SwitchComponent.Checked;
					monitorSettings.TPSSettings.UseFTP1 = sendDataFragment.UseFtp1Switch.SwitchComponent.Checked;
					monitorSettings.TPSSettings.FTP1_Host = sendDataFragment.Ftp1HostInput.EditComponent.Text;
					monitorSettings.TPSSettings.FTP1_UserID = sendDataFragment.Ftp1UserInput.EditComponent.Text;
					monitorSettings.TPSSettings.FTP1_Psw = sendDataFragment.Ftp1PasswordInput.EditComponent.Text;
					monitorSettings.TPSSettings.UseFTP2 = sendDataFragment.UseFtp2Switch.SwitchComponent.Checked;
					monitorSettings.TPSSettings.FTP2_Host = sendDataFragment.Ftp2HostInput.EditComponent.Text;
					monitorSettings.TPSSettings.FTP2_UserID = sendDataFragment.Ftp2UserInput.EditComponent.Text;
					monitorSettings.TPSSettings.FTP2_Psw = sendDataFragment.Ftp2PasswordInput.EditComponent.Text;
					monitorSettings.TPSSettings.UseSMS = sendDataFragment.UseSmsSwitch.SwitchComponent.Checked;
					monitorSettings.TPSSettings.SMSNumbers = sendDataFragment.SmsNumbersInput.EditComponent.Text;
					monitorSettings.TPSSettings.NotifyEmail = sendDataFragment.NotifyEmailSwitch.SwitchComponent.Checked;
					monitorSettings.TPSSettings.SessionExportType = (MIRITIA.Monitor.SessionExportType)sendDataFragment.ExportTypeCombo.ComboComponent.SelectedItemPosition;
					monitorSettings.TPSSettings.LastSessionNumberToExport = (short)sendDataFragment.LastSessionInput.EditComponent.Value;
					monitorSettings.TPSSettings.VDVFileName = sendDataFragment.VdvFileNameInput.EditComponent.Text;
				}
			}
			
			// report settings
			
			if (reportFragment != null)
			{
				if (lblnOK)
				{
					// Combo position 0 needs no address; any later position requires one.
					if (reportFragment.reportRateInput.ComboComponent.SelectedItemPosition > 0)
					{
						// IndexOf('@') <= 0 rejects both a missing '@' (-1) and a leading one (0).
						// For example, "a@b" passes, while "@b" and "ab" fail.
						if (reportFragment.emailInput.EditComponent.Text.Length <= 0 ||
							reportFragment.emailInput.EditComponent.Text.IndexOf('@') <= 0)
						{
							lblnOK=false;
							MIRITIA.Messages.MessageWarningOK(this, localizedStrings[(int)AutomaticMonitor.REPORT_TO_EMAIL_TEXT_2], 
								localizedStrings[(int)AutomaticMonitor.REPORT_TO_EMAIL_TEXT_3]);
							this.Indicator.SetCurrentItem(REPORT_PAGE_INDEX);
							reportFragment.emailInput.EditComponent.RequestFocus();
						}
					}
				}
				
				if (lblnOK)
				{
					monitorSettings.TPSSettings.SendReportRate = (ReportRate)reportFragment.reportRateInput.ComboComponent.SelectedItemPosition;
					monitorSettings.TPSSettings.SendReportToEmail = reportFragment.emailInput.EditComponent.Text;
				}
			}
			
			// stmp settings

			if (smtpFragment != null)
			{
				// SMTP fields are checked in an else-if chain: server, user, password, then a port
				// above zero. The first failure warns and focuses that field without changing the
				// tab.
				if (lblnOK)
				{
					if (smtpFragment.serverInput.EditComponent.Text.Length <= 0)
					{
						lblnOK=false;
						MIRITIA.Messages.MessageWarningOK(this, localizedStrings[(int)AutomaticMonitor.STMP_HOST_TEXT_2], 
							localizedStrings[(int)AutomaticMonitor.STMP_HOST_TEXT_3]);
						smtpFragment.serverInput.EditComponent.RequestFocus();
					}
					else if (smtpFragment.userIdInput.EditComponent.Text.Length <= 0)
					{
						lblnOK=false;
						MIRITIA.Messages.MessageWarningOK(this, localizedStrings[(int)AutomaticMonitor.STMP_USERNAME_TEXT_2], 
							localizedStrings[(int)AutomaticMonitor.STMP_USERNAME_TEXT_3]);
						smtpFragment.userIdInput.EditComponent.RequestFocus();
					}
					else if (smtpFragment.passwordInput.EditComponent.Text.Length <= 0)
					{
						lblnOK=false;
						MIRITIA.Messages.MessageWarningOK(this, localizedStrings[(int)AutomaticMonitor.STMP_HOST_TEXT_2], 
							localizedStrings[(int)AutomaticMonitor.STMP_HOST_TEXT_3]);
                        ((TextEdit)smtpFragment.passwordInput.EditComponent).RequestFocus();
					}
					else if (smtpFragment.portInput.EditComponent.Value <= 0)
					{
						lblnOK=false;
						MIRITIA.Messages.MessageWarningOK(this, localizedStrings[(int)AutomaticMonitor.STMP_PORT_NUMBER_TEXT_2], 
							localizedStrings[(int)AutomaticMonitor.STMP_PORT_NUMBER_TEXT_3]);
                        ((TextEdit)smtpFragment.portInput.EditComponent).RequestFocus();
					}
					else
					{
						// SMTP values are written through the application's monitor object and
						// saved here as soon as this page passes, before the final save below.
						MainActivity.AppActivity.MonitorTPS.MonitorSettings.SMTPSettings.ServerName = smtpFragment.serverInput.EditComponent.Text;
						MainActivity.AppActivity.MonitorTPS.MonitorSettings.SMTPSettings.UserID = smtpFragment.userIdInput.EditComponent.Text;
						MainActivity.AppActivity.MonitorTPS.MonitorSettings.SMTPSettings.Psw = smtpFragment.passwordInput.EditComponent.Text;
						MainActivity.AppActivity.MonitorTPS.MonitorSettings.SMTPSettings.EnableSSL = smtpFragment.sslSwitch.SwitchComponent.Checked;
						MainActivity.AppActivity.MonitorTPS.MonitorSettings.SMTPSettings.Port = smtpFragment.portInput.EditComponent.Value;
						MainActivity.AppActivity.MonitorTPS.MonitorSettings.Save();
                    }
				}
			}

			// salvataggio monitor settings tps
			if (lblnOK)
			{
				// One save covers every page that passed; nothing reaches this save if any check
				// failed.
				monitorSettings.Save();
			}

			return lblnOK;
		}
		
		#endregion
		
		#region Tab Page Adapter

	    private void createTabPageAdapter()
		{
			// Indexed by the page constants, so each title lands at its tab position.
			string[] lstrTitles = new string[4];
			lstrTitles[DETECTOR_PAGE_INDEX] = this.localizedStrings[(int)AutomaticMonitor.TAB_DETECTOR_TEXT];
			lstrTitles[SENDDATA_PAGE_INDEX] = this.localizedStrings[(int)AutomaticMonitor.TAB_SEND_DATA_TEXT];
			lstrTitles[REPORT_PAGE_INDEX] = this.localizedStrings[(int)AutomaticMonitor.TAB_REPORT_TEXT];
			lstrTitles[SMTP_PAGE_INDEX] = this.localizedStrings[(int)AutomaticMonitor.TAB_SMTP_TEXT];
			mstrTitlesMenu = lstrTitles;

			// The adapter reads mstrTitlesMenu for Count, so the titles are assigned above before
			// it is created and attached.
			PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);
			PageControl = FindViewById<AdvanceViewPager>(Resource.Id.viewpager);
			PageControl.Adapter = PageAdapter;
			((AdvanceViewPager) PageControl).PagerEnabled = true;
			Indicator = FindViewById<TabPageIndicator>(Resource.Id.indicator);
			// The indicator is bound after the adapter is set, so it can read the titles and count
			// through the pager.
			Indicator.SetViewPager(PageControl);
		}
			
		/// <summary>
		/// The tab page adapter
		/// </summary>
		public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
		{
			/// <summary>
			/// Owning activity. The adapter stores created fragments in its fields and reads its
			/// titles.
			/// </summary>
			private MonitorTPSSettingsActivity mActivity;			
			
			public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, MonitorTPSSettingsActivity activity) : base (fm)
			{
				mActivity = activity;
			}
			
			/// <summary>
			/// Returns the cached fragment for a tab, or creates it on first request and stores it
			/// in the activity; this is how saveMonitorSettings reaches the page inputs. Positions
			/// outside 0 to 3 get a blank fragment that is not stored.
			/// </summary>
			public override Android.Support.V4.App.Fragment GetItem(int position)
			{
				Android.Support.V4.App.Fragment lFragment = null;
				
				switch(position)
				{
					case DETECTOR_PAGE_INDEX:
						if (mActivity.mainFragment == null)
						{
							mActivity.mainFragment = new MonitorTPSSettings_MainFragment(mActivity);
						}
						lFragment = mActivity.mainFragment;
						break;
					case SENDDATA_PAGE_INDEX:
						if (mActivity.sendDataFragment == null)
						{
							mActivity.sendDataFragment = new MonitorTPSSettings_SendDataFragment(mActivity);
						}
						lFragment = mActivity.sendDataFragment;						
						break;
					case REPORT_PAGE_INDEX:
						if (mActivity.reportFragment == null)
						{
							mActivity.reportFragment = new MonitorTPSSettings_ReportFragment(mActivity);
						}
						lFragment = mActivity.reportFragment;						
						break;
					case SMTP_PAGE_INDEX:
						if (mActivity.smtpFragment == null)
						{
							mActivity.smtpFragment = new MonitorTPSSettings_STMPFragment(mActivity);
						}
						lFragment = mActivity.smtpFragment;															
						break;
					default:
						lFragment = new Android.Support.V4.App.Fragment();
						return lFragment;
				}
				
				return lFragment;
			}
			
			public override int Count
			{
				get
				{
					// Four, one per title set in createTabPageAdapter.
					return mActivity.mstrTitlesMenu.Length;
				}
			}
			
			public string GetTitle(int position)
			{
				// The modulo wraps out-of-range positions: with four titles, position 5 shows the
				// title of position 1. ToUpper uses the current culture.
				return mActivity.mstrTitlesMenu[position%mActivity.mstrTitlesMenu.Length].ToUpper();
			}
			
			public bool IsVisible(int position)
			{
				// Every tab is always shown.
				return true;
			}
		}
		
		#endregion
	} 
}
