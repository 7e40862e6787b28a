/*
 * Runs a five-page Android wizard that starts a GPS receiver as a base. Its pages collect a base
 * ID and logging options, the base latitude, longitude and height, an optional project point, and
 * rover or measuring settings, and DoStartBase measures a fresh position and compares it with the
 * entered one before StartBaseProc calls Receiver.StartBase and records the base in the survey
 * document. Positions are measured by WaitForPosition, which blocks inside a waiting-dialog task
 * while a System.Timers.Timer handler polls the receiver and fills the shared m_bAnalyzingPosition
 * and m_WorkingPosition fields that the completion callbacks then read. Switching to another
 * receiver profile is a chain of dialog callbacks: pick a profile, reconfigure the receiver, wait
 * for a position, then put the previous profile back. OnCreate has to set the layout before
 * InitToolBars builds the pager, and the page fragments exist only after TabPageAdapter has
 * created or restored them.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using MIRITIA.Components.UI;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using XPAD.Instruments;

namespace XPAD.Survey
{
    /// <summary>
    /// Tabbed activity whose bottom-bar clicks and page changes arrive through the two listener
    /// interfaces; it is registered as the bar listener in InitToolBars and as the page listener in
    /// CommonInit.
    /// </summary>
    [Activity(Label = "StartBase")]
    public class GPSStartBase : BaseTabFormActivity, ToolBar.IOnBarListener, Android.Support.V4.View.ViewPager.IOnPageChangeListener
    {
		public const string PARAM_STARTBASE_MODE = "_mode";

		/// <summary>
		/// Page indices in the order TabPageAdapter.GetItem builds them: 0 name, 1 position, 2
		/// system, 3 rover, 4 RTK position settings.
		/// </summary>
		const short PAGE_NAME = 0;
		const short PAGE_POS = 1;
		const short PAGE_SYSTEM = 2;
		const short PAGE_ROVER = 3;
		const short PAGE_RTKPOS = 4;

		const short MODE_PAGENAMES_DEFAULT = 0;
		const short MODE_PAGENAMES_SYSTEM_ABSOLUTE = 1;
		const short MODE_PAGENAMES_ROVER_ROVER = 2;
		const short MODE_PAGENAMES_SYSTEM_RELATIVE = 3;
		const short MODE_PAGENAMES_SYSTEM_INFRA = 4;

		const short MODE_BTN_CANCEL = 0;
		const short MODE_BTN_KEEP = 1;

		// pages captions
		internal string[] TabTitles;
		/// <summary>
		/// Loaded in OnCreate before anything else, because every caption, menu entry and message
		/// in this class is read from it by index.
		/// </summary>
		internal string[] LocalizedStrings;

		// main own objects
        internal MIRITIA.Instruments.GPS.GPSReceiver Receiver;
		/// <summary>
		/// Survey document taken from the main activity; its stores receive the base control,
		/// fieldbook note, base point and GPS base position when the base starts.
		/// </summary>
		internal Surveying.CommandLineInvoker Document;

        /// <summary>
        /// Read from the launching intent in OnCreate; it decides whether the activity closes at
        /// once, which page follows a step, whether the antenna height is replaced by a table value
        /// and whether a finished run closes the activity.
        /// </summary>
        internal GPSStartBaseMode Mode;

		/// <summary>
		/// Loads and saves the profile list; DoSelectRtkProfile writes m_InstrumentProfiles back
		/// through this same instance after changing the Current flags.
		/// </summary>
		private InstrumentsProfiles	m_InstrumentsProfiles;
		private List<InstrumentProfile>	m_InstrumentProfiles;
		/// <summary>
		/// Subset of m_InstrumentProfiles kept by InitProfilesList; DoSelectRtkProfile indexes it
		/// with the rover page menu's selected index, so that menu has to list these profiles in
		/// the same order.
		/// </summary>
		internal List<InstrumentProfile>	RtkProfiles;
		private InstrumentProfile		m_SelectedProfile;
		/// <summary>
		/// Filled through the out parameter of Receiver.StartBase; when the start fails and this is
		/// set, StartBaseCompleteProc shows the message that quotes the extra text entry instead of
		/// the generic failure.
		/// </summary>
		private bool					m_bProcessingReceiver;
		/// <summary>
		/// Profile active before InitInstrumentActiveProfiles switched the receiver;
		/// RestoreGpsProfile and OnRoverSearchComplete put it back with a reconfiguration.
		/// </summary>
		private InstrumentProfileGPS	m_OldGpsProfile;
		private MIRITIA.Instruments.GPS.GPSReceiver		m_OldGps;
		
		/// <summary>
		/// Measuring settings read by the timer handler: the RMS limit, the tick count before
		/// giving up, how many accepted ticks make a position, and whether fix quality is checked
		/// at all.
		/// </summary>
		public float		m_dMaxRMS;
		public int			m_iTimeout;
		public int			m_iSecondsOnPoint;
		public bool			m_bWaitForFix;
		/// <summary>
		/// GPS profiles that share the current receiver's Bluetooth address and have one of two RTK
		/// device kinds; the profile menu uses list indexes as item IDs, so OnGpsProfileSelected
		/// can index this list directly.
		/// </summary>
		private List<InstrumentProfileGPS>	m_GPSProfiles;


		/// <summary>
		/// Progress callback of the running waiting dialog, assigned in DoSearchClosest; while it
		/// is null the timer handler skips all of its progress reports.
		/// </summary>
		private MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage	m_UpdateMessage;
		/// <summary>
		/// Timer ticks since WaitForPosition started; compared with m_iTimeout to stop the wait.
		/// </summary>
		private int											m_SecondsPassed;
		/// <summary>
		/// Count of consecutive ticks with an accepted fix; it is reset whenever the fix quality or
		/// the position read fails.
		/// </summary>
		private int											m_SecondsForPoint;
		/// <summary>
		/// Shared between threads: the timer handler sets it when a position is accepted,
		/// WaitForPosition polls it to stop waiting, and the completion callbacks read it as the
		/// real success flag and clear it after use.
		/// </summary>
		private bool										m_bAnalyzingPosition;
		/// <summary>
		/// Last position read from the receiver by the timer handler; the completion callbacks copy
		/// it into the position page or use it to search for the closest point.
		/// </summary>
		private MIRITIA.Core.GPSPosition						m_WorkingPosition;
		
		// timers threads
		private System.Timers.Timer							m_tUpdatePositionTimer;
		/// <summary>
		/// One-shot delay timer from StartDelayTimer whose handler stops it and then runs
		/// ResetAndInitProfiles on the UI thread.
		/// </summary>
		private System.Timers.Timer							m_tAdjustScreenTimer;
	
		// client pages of screen
		internal GPSStartBase_NameFragment		NamePanel;
		/// <summary>
		/// Page fragments, null until TabPageAdapter creates them or InstantiateItem picks up
		/// restored ones, so code that touches them assumes the page has been built.
		/// </summary>
		internal GPSStartBase_PosFragment		PositionPanel;
		internal GPSStartBase_SystemFragment	SystemPanel;
		internal GPSStartBase_RoverFragment		RoverPanel;
		internal GPSStartBase_PageRTKPos		RtkPanel;

		/// <summary>
		/// Request code that OnActivityResult matches before copying an antenna height from the
		/// returned intent.
		/// </summary>
		internal short			EditRequestCode = (short)Surveying.ConstantTable.GetInt(260061);
		/// <summary>
		/// Receiver error text captured by ConfigureReceiverProc or ConnectReceiverProc;
		/// ConnectReceiverComplete adds it to the failure message.
		/// </summary>
		private string			m_RTKErrorMessage = "";
		/// <summary>
		/// Set when the user keeps a base ID that already names a project point; DoForwardPoint
		/// reads and clears it on each call, so the acceptance covers only the re-entrant call that
		/// follows.
		/// </summary>
		private bool			m_bBaseIdAccepted;

		/// <summary>
		/// The app bar options are passed to the base form from a table value.
		/// </summary>
		public GPSStartBase() : base((AppBarOptions)Surveying.ConstantTable.GetInt(260065))
		{
		}

        /// <summary>
        /// The mode and the shared receiver and document are read before the layout exists; if the
        /// activity closes early, no view or toolbar is built.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
			base.OnCreate(bundle);

			LocalizedStrings = MIRITIA.LanguageManager.LoadStrings(Surveying.ConstantTable.GetInt(258445));
			Mode = (GPSStartBaseMode)this.Intent.GetShortExtra(Surveying.StringLookup.GetString2(696), (short)Surveying.ConstantTable.GetInt(258449));

			Receiver = MainActivity.AppActivity.Gps;
            Document = MainActivity.AppActivity.Document;

			// Closes without building the screen in one table-defined mode or when the main
			// activity has no receiver, since most later steps dereference Receiver.
			if ((int)Mode == Surveying.ConstantTable.GetInt(258453) || Receiver == null)
            {
                Finish();
                return;
            }

			SetContentView(Surveying.ConstantTable.GetInt(258457));
            // Needs the content view set above, because CommonInit looks the pager and indicator
            // up in that layout.
            InitToolBars();
        }

        public override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
        }

        /// <summary>
        /// Disposes each page fragment that was created; pages never built stay null and are
        /// skipped.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

			// free names fragment
			if (NamePanel != null)
			{
				NamePanel.Dispose ();
			}
			
			// free pos fragment
			if (PositionPanel != null)
			{
				PositionPanel.Dispose ();
			}
			
			// free system fragment
			if (SystemPanel != null)
			{
				SystemPanel.Dispose ();
			}
			
			// free rover fragment
			if (RoverPanel != null)
			{
				RoverPanel.Dispose ();
			}
			
			// free page rtk fragment
			if (RtkPanel != null)
			{
				RtkPanel.Dispose ();
			}
			
        }

        /// <summary>
        /// Handles only bottom-bar clicks: position 0 goes back, and the other button positions,
        /// read from the table in the order InitToolBars added them, lead to going forward, the
        /// measure or closest-point menu, starting the base or choosing an RTK profile.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {

			if (sender == this.BottomBar)
			{
				if (position == 0)
				{
					GoBack();
				}
				else if (position == Surveying.ConstantTable.GetInt(258461))
				{
					DoForwardPoint();
				}
				else if (position == Surveying.ConstantTable.GetInt(258465))
				{
					// In two modes this button offers a choice of base source; in the others it
					// opens the closest-point search menu instead.
					if ((int)Mode == Surveying.ConstantTable.GetInt(258469) || (int)Mode == Surveying.ConstantTable.GetInt(258473))
					{
						// set base source
						List<QuickAction> qaList = new List<QuickAction>();
						qaList.Add(new QuickAction(LocalizedStrings[Surveying.ConstantTable.GetInt(258477)], (long)Surveying.ConstantTable.GetInt(258481)));
						qaList.Add(new QuickAction(LocalizedStrings[Surveying.ConstantTable.GetInt(258485)], (long)Surveying.ConstantTable.GetInt(258489)));
						// Item ID 0 measures the base position now; the other item sets up the
						// measuring parameters and jumps to a page, and any exception from either
						// branch is discarded inside the callback.
						MIRITIA.Components.UI.Dialogs.DialogMenuList(this, LocalizedStrings[Surveying.ConstantTable.GetInt(258493)], qaList, Surveying.ConstantTable.GetInt(258497) != 0, Surveying.ConstantTable.GetInt(258501) != 0, (int)this.Resources.GetDimension(Surveying.ConstantTable.GetInt(258505)), (int ID) =>
							{
								try 
								{
									if (ID == 0)
									{
										StartMeasureBasePosition();
									}
									else if (ID == Surveying.ConstantTable.GetInt(258517))
									{
										m_bWaitForFix = Surveying.ConstantTable.GetInt(258521) != 0;
										m_bAnalyzingPosition = Surveying.ConstantTable.GetInt(258525) != 0;
										m_iTimeout = Surveying.ConstantTable.GetInt(258529);
										
										Indicator.SetCurrentItem(Surveying.ConstantTable.GetInt(258533));
									}
								} catch {

								}
							});
					}
					else
					{
						ShowClosestPointMenu();
					}
				}
				else if (position == Surveying.ConstantTable.GetInt(258509))
				{
					DoStartBase();
				}
				else if (position == Surveying.ConstantTable.GetInt(258513))
				{
					DoSelectRtkProfile();
				}
			}
			
		}

		/// <summary>
		/// The antenna height comes back from the edit screen only for the matching request code
		/// and result; the current value is the default, so a result without that extra leaves the
		/// field unchanged.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			
			if (requestCode == EditRequestCode && (int)resultCode == Surveying.ConstantTable.GetInt(258537))
			{
				((DoubleEdit)NamePanel.AntennaHeightInput.EditComponent).Value = data.GetDoubleExtra(Surveying.StringLookup.GetString2(10124), ((DoubleEdit)NamePanel.AntennaHeightInput.EditComponent).Value);
			}
		}

		// timer's routine: start timer that adjusts screen
		internal void StartDelayTimer ()
		{
			// Starts only in one mode; the Elapsed event runs on a thread-pool thread, so the
			// handler must not touch views directly.
			if ((int)Mode == Surveying.ConstantTable.GetInt(258541))
			{
				m_tAdjustScreenTimer = new System.Timers.Timer();
				m_tAdjustScreenTimer.Interval = Surveying.ConstantTable.GetDouble(258545);
				m_tAdjustScreenTimer.Elapsed += new ElapsedEventHandler(OnAdjustTimedEvent);
				m_tAdjustScreenTimer.Start();
	        }
		}

		/// <summary>
		/// Stopped first because a System.Timers.Timer repeats by default and the profile selection
		/// it starts should run once.
		/// </summary>
		private void OnAdjustTimedEvent(object source, ElapsedEventArgs e)
		{
			m_tAdjustScreenTimer.Stop();

			m_tAdjustScreenTimer.Enabled = Surveying.ConstantTable.GetInt(258553) != 0;
			
			DoAdjustDataFields();
        }

		/// <summary>
		/// ResetAndInitProfiles can show dialogs, which must be created on the UI thread rather
		/// than on the timer thread.
		/// </summary>
		private void DoAdjustDataFields()
		{
			RunOnUiThread(new Action(ResetAndInitProfiles));
		}
        
        /// <summary>
        /// The order of the AddButton calls fixes the button positions that OnBarItemClicked,
        /// OnPageSelected and the visibility calls compare against.
        /// </summary>
        private void InitToolBars()
        {
			// top bar
            AppBar.Title = this.LocalizedStrings[Surveying.ConstantTable.GetInt(258557)];
			
			// bottom bar
			BottomBar.AddButton((BottomBarButton)Surveying.ConstantTable.GetInt(258561));
			
			BottomBar.AddButtonWithImage(Surveying.ConstantTable.GetInt(258565), this.LocalizedStrings[Surveying.ConstantTable.GetInt(258569)], (ViewStates)Surveying.ConstantTable.GetInt(258573), Surveying.ConstantTable.GetInt(258577));

			BottomBar.AddButton((BottomBarButton)Surveying.ConstantTable.GetInt(258581));

			BottomBar.AddButton((BottomBarButton)Surveying.ConstantTable.GetInt(258585), this.LocalizedStrings[Surveying.ConstantTable.GetInt(258589)], Surveying.ConstantTable.GetInt(258593));

            BottomBar.AddButton((BottomBarButton)Surveying.ConstantTable.GetInt(258597));
			base.BottomBar.RegisterBarListener(this);

			// buttons initial visibility
            base.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(258601), (ViewStates)Surveying.ConstantTable.GetInt(258605));
            base.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(258609), (ViewStates)Surveying.ConstantTable.GetInt(258613));
			
			// inits
			m_SecondsPassed = Surveying.ConstantTable.GetInt(258617);
			m_SecondsForPoint = Surveying.ConstantTable.GetInt(258621);
			m_bAnalyzingPosition = Surveying.ConstantTable.GetInt(258625) != 0;
			// Allocated here so MeasureBasePosProc and the other callbacks can call Reset on it
			// without a null check.
			m_WorkingPosition = new MIRITIA.Core.GPSPosition();

            m_OldGpsProfile = null;
            m_OldGps = null;
        	
			// init vars
			m_dMaxRMS = Document.SurveyConfig.HRMSMax;								// tolerance default
			m_iTimeout = Surveying.ConstantTable.GetInt(258629);					// timeout default
			m_iSecondsOnPoint = Surveying.ConstantTable.GetInt(258633);				// seconds on point
			m_bWaitForFix = Surveying.ConstantTable.GetInt(258637) != 0;			// wait for fix
			
			// reload profiles
			InitProfilesList();
			CommonInit();
		}

		// profiles
        private void InitProfilesList()
        {
            // Rebuilds both lists from storage; RtkProfiles receives only GPS-type profiles whose
            // RTK device is one of two table-defined kinds.
            m_InstrumentsProfiles = new InstrumentsProfiles();
			
			m_InstrumentProfiles = new List<InstrumentProfile>();
            
			// RTK profiles
			RtkProfiles = new List<InstrumentProfile>();
			RtkProfiles.Clear();

			// load profiles
			int		iProfilesCount = m_InstrumentsProfiles.LoadProfilesList(m_InstrumentProfiles);
			
			// filters RTK profiles (RTK rover, RTK Base)
			for (int iIndex = Surveying.ConstantTable.GetInt(258641); iIndex < m_InstrumentProfiles.Count; iIndex += Surveying.ConstantTable.GetInt(258657))
			{
				if ((int)m_InstrumentProfiles[iIndex].IntrumentType == Surveying.ConstantTable.GetInt(258645))
				{
					if ((int)((InstrumentProfileGPS)m_InstrumentProfiles[iIndex]).RTKSettings.RTKDevice == Surveying.ConstantTable.GetInt(258649) ||
					    (int)((InstrumentProfileGPS)m_InstrumentProfiles[iIndex]).RTKSettings.RTKDevice == Surveying.ConstantTable.GetInt(258653))
					{
						RtkProfiles.Add(m_InstrumentProfiles[iIndex]);
					}
				}
			}

		}

		/// <summary>
		/// The measuring parameters are set before the task starts because MeasureBasePosProc and
		/// the timer handler read them while the waiting dialog is shown.
		/// </summary>
		private void StartMeasureBasePosition()
		{
			m_bWaitForFix = Surveying.ConstantTable.GetInt(258661) != 0;
			m_bAnalyzingPosition = Surveying.ConstantTable.GetInt(258665) != 0;
			m_iTimeout = Surveying.ConstantTable.GetInt(258669);

			MIRITIA.Dialogs.WaitingDialogTask task = new MIRITIA.Dialogs.WaitingDialogTask(this,
				LocalizedStrings[Surveying.ConstantTable.GetInt(258673)],
				LocalizedStrings[Surveying.ConstantTable.GetInt(258677)],
				new MIRITIA.Dialogs.WaitingDialogTaskMainProc(MeasureBasePosProc),
				new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(MeasureBasePosCompleteProc));
			task.Execute(new Java.Lang.Object[] { "" });
		}

		/// <summary>
		/// Main procedure of the waiting task: it blocks in WaitForPosition and returns whether a
		/// position was accepted, which the completion callback then reads from the shared flag.
		/// </summary>
		public bool MeasureBasePosProc(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage procUpdateMessage, params Java.Lang.String[] @params)
		{
			m_bWaitForFix = Surveying.ConstantTable.GetInt(258689) != 0;
			m_bAnalyzingPosition = Surveying.ConstantTable.GetInt(258693) != 0;
			m_WorkingPosition.Reset();
			WaitForPosition();
			return m_bAnalyzingPosition;
		}

		/// <summary>
		/// Ignores bResult and trusts the shared flag; when a position was accepted it is written
		/// into the latitude, longitude and height fields and the panel recomputes its grid
		/// coordinates.
		/// </summary>
		public void MeasureBasePosCompleteProc(bool bResult)
		{
			if (m_bAnalyzingPosition)
			{
				m_bAnalyzingPosition = Surveying.ConstantTable.GetInt(258697) != 0;
				((AzimuthEdit)PositionPanel.latitudePanel.EditComponent).Value = m_WorkingPosition.Latitude;
				((AzimuthEdit)PositionPanel.longitudePanel.EditComponent).Value = m_WorkingPosition.Longitude;
				((DoubleEdit)PositionPanel.heightPanel.EditComponent).Value = m_WorkingPosition.Height;
				PositionPanel.UpdateDerivedCoordinates();
			}
		}

		// polls the receiver until a valid position is found or the timeout is reached
		private void WaitForPosition()
		{
			bool bStopPolling;
			GPSPollingRequest oldRequest;
			if (!Receiver.PollingActive)
			{
				Receiver.StartPolling((GPSPollingRequest)Surveying.ConstantTable.GetInt(258701));
				bStopPolling = Surveying.ConstantTable.GetInt(258705) != 0;
				oldRequest = (GPSPollingRequest)Surveying.ConstantTable.GetInt(258709);
			}
			else
			{
				bStopPolling = Surveying.ConstantTable.GetInt(258713) != 0;
				oldRequest = Receiver.GetPollingRequest;
				Receiver.SetPollingRequest((GPSPollingRequest)Surveying.ConstantTable.GetInt(258717));
			}

			try
			{
				// A fresh timer is built when none exists, and the finally block disposes it and
				// clears the field, so each call wires up its own Elapsed handler.
				if (m_tUpdatePositionTimer == null)
				{
					m_tUpdatePositionTimer = new System.Timers.Timer();
					m_tUpdatePositionTimer.Interval = Surveying.ConstantTable.GetDouble(258721);
					m_tUpdatePositionTimer.Elapsed += new ElapsedEventHandler(OnUpdatePositionTimedEvent);
				}

				// The old position is invalidated so the first tick cannot accept a stale fix.
				Receiver.GPSData.InvalidatePosition();
				Receiver.GPSData.AntennaHeight = ((DoubleEdit)NamePanel.AntennaHeightInput.EditComponent).Value;
				// One mode replaces the antenna height from the name page with a table value.
				if ((int)Mode == Surveying.ConstantTable.GetInt(258729))
				{
					Receiver.GPSData.AntennaHeight = Surveying.ConstantTable.GetDouble(258733);
				}

				// Without waiting for a fix, the receiver is switched to autonomous mode and the
				// handler accepts any position it can read.
				if (!m_bWaitForFix)
				{
					Receiver.ConfigureAutonomousMode();
				}

				m_tUpdatePositionTimer.Start();
				m_SecondsPassed = Surveying.ConstantTable.GetInt(258741);
				m_SecondsForPoint = Surveying.ConstantTable.GetInt(258745);
				m_bAnalyzingPosition = Surveying.ConstantTable.GetInt(258749) != 0;
				m_WorkingPosition.Reset();

				// Ends when the handler accepts a position or when the timeout calls Stop, which
				// clears Enabled; OnSearchCanceled also stops the timer to end this loop.
				while (!m_bAnalyzingPosition && m_tUpdatePositionTimer.Enabled)
				{
					System.Threading.Thread.Sleep(Surveying.ConstantTable.GetInt(258753));
				}
			}
			catch
			{
			}
			finally
			{
				// Runs even after an exception, so the timer is released and the receiver's
				// polling state is put back.
				m_tUpdatePositionTimer.Stop();
				m_tUpdatePositionTimer.Dispose();
				m_tUpdatePositionTimer = null;

				if (bStopPolling)
				{
					Receiver.StopPolling();
				}
				else
				{
					Receiver.SetPollingRequest(oldRequest);
				}
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread for every tick; reaching m_iTimeout stops the timer, but
		/// the rest of this tick still runs, so the last tick can still accept a position.
		/// </summary>
		private void OnUpdatePositionTimedEvent(object source, ElapsedEventArgs e)
		{
			GPSFixQuality quality;
			float fRmsFirst, fRmsSecond;
			short sQuality1, sQuality2;

			m_SecondsPassed += Surveying.ConstantTable.GetInt(258761);
			if (m_SecondsPassed >= m_iTimeout)
			{
				m_tUpdatePositionTimer.Stop();
			}

			if (m_bWaitForFix)
			{
				Receiver.GPSData.GetQualityValues(out quality, out fRmsFirst, out fRmsSecond, out sQuality1, out sQuality2);
				// The two RMS values are combined as a sum of squares, and the root is taken only
				// above a table threshold; for example 0.03 and 0.04 give 0.0025, and 0.05 once
				// the root is taken.
				double dRms = fRmsFirst * fRmsFirst + fRmsSecond * fRmsSecond;
				if (dRms > Surveying.ConstantTable.GetDouble(258765))
				{
					dRms = Math.Sqrt(dRms);
				}

				// Only one fix quality counts; any other quality clears the accepted flag and
				// restarts the consecutive count.
				if ((int)quality == Surveying.ConstantTable.GetInt(258773))
				{
					if (dRms <= m_dMaxRMS)
					{
						if (Receiver.GPSData.GetPosition(out m_WorkingPosition))
						{
							m_SecondsForPoint += Surveying.ConstantTable.GetInt(258777);
							// The accepted flag is derived from comparing the consecutive count
							// with m_iSecondsOnPoint, so a position is accepted only after enough
							// good ticks in a row.
							m_bAnalyzingPosition = (m_SecondsForPoint < m_iSecondsOnPoint ? 1 : 0) == Surveying.ConstantTable.GetInt(258781);
						}
						else
						{
							m_SecondsForPoint = Surveying.ConstantTable.GetInt(258785);
						}

						if (m_UpdateMessage != null)
						{
							// Progress texts go through RunOnUiThread because the dialog callback
							// updates a view.
							RunOnUiThread(() => ReportDistance(dRms));
						}
					}
					else if (m_UpdateMessage != null)
					{
						RunOnUiThread(() => ReportNoFix(dRms));
					}
				}
				else
				{
					if (m_UpdateMessage != null)
					{
						RunOnUiThread(new Action(ReportWaitingFix));
					}
					m_bAnalyzingPosition = Surveying.ConstantTable.GetInt(258789) != 0;
					m_SecondsForPoint = Surveying.ConstantTable.GetInt(258793);
				}
			}
			else
			{
				// Without a fix check, a successful position read is accepted on the first tick.
				m_bAnalyzingPosition = Receiver.GPSData.GetPosition(out m_WorkingPosition);
			}
		}

		/// <summary>
		/// Shows the number of accepted ticks so far and the combined RMS, formatted as a distance
		/// by the document's line store.
		/// </summary>
		private void ReportDistance(double dRms)
		{
			m_UpdateMessage.Invoke(LocalizedStrings[Surveying.ConstantTable.GetInt(352051)] + MIRITIA.Core.Common.CRCR +
				LocalizedStrings[Surveying.ConstantTable.GetInt(352063)] + Surveying.StringLookup.GetString2(435) +
				m_SecondsForPoint.ToString() + Surveying.StringLookup.GetString2(33928) +
				LocalizedStrings[Surveying.ConstantTable.GetInt(352083)] + Surveying.StringLookup.GetString2(435) +
				Document.LineStore.FormatDistance(dRms));
		}

		private void ReportNoFix(double dRms)
		{
			m_UpdateMessage.Invoke(LocalizedStrings[Surveying.ConstantTable.GetInt(352103)] + MIRITIA.Core.Common.CRCR +
				LocalizedStrings[Surveying.ConstantTable.GetInt(352115)] + Surveying.StringLookup.GetString2(435) +
				Document.LineStore.FormatDistance(dRms));
		}

		private void ReportWaitingFix()
		{
			m_UpdateMessage.Invoke(LocalizedStrings[Surveying.ConstantTable.GetInt(260057)]);
		}

		///////////////////////////////////////////////
        // RTK

        private void InitInstrumentActiveProfiles()
        {
            // save for future changes
            m_OldGpsProfile = Receiver.GPSProfile;
            m_OldGps = Receiver;

            m_GPSProfiles = new List<InstrumentProfileGPS>();

			List<InstrumentProfile> profiles = new List<InstrumentProfile>();
			InstrumentsProfiles instrumentsProfiles = new InstrumentsProfiles();
			instrumentsProfiles.LoadProfilesList(profiles);

			for (int iIndex = Surveying.ConstantTable.GetInt(258797); iIndex < profiles.Count; iIndex += Surveying.ConstantTable.GetInt(258813))
			{
				InstrumentProfile profile = profiles[iIndex];
				if ((int)profile.IntrumentType == Surveying.ConstantTable.GetInt(258801))
				{
					if (profile.ComSettings.BTAddress == Receiver.GPSProfile.ComSettings.BTAddress)
					{
						InstrumentProfileGPS	GpsProfile = (InstrumentProfileGPS)profile;
						if ((int)GpsProfile.RTKSettings.RTKDevice == Surveying.ConstantTable.GetInt(258805) || (int)GpsProfile.RTKSettings.RTKDevice == Surveying.ConstantTable.GetInt(258809))
						{
							m_GPSProfiles.Add(GpsProfile);
						}
					}
				}
			}

            // With too few matching profiles a warning is shown and no profile switch or
            // measurement follows.
            if (m_GPSProfiles.Count <= Surveying.ConstantTable.GetInt(258817))
            {
            	MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[Surveying.ConstantTable.GetInt(258821)], LocalizedStrings[Surveying.ConstantTable.GetInt(258825)] + MIRITIA.Core.Common.CR + LocalizedStrings[Surveying.ConstantTable.GetInt(258829)]);
            	return;
            }
            
            // Above the threshold the user picks from a menu whose item IDs are list indexes;
            // otherwise a table-defined index is selected directly.
            if (m_GPSProfiles.Count > Surveying.ConstantTable.GetInt(258833))
            {
				List<QuickAction> qaList = new List<QuickAction>();
        		for (int iIndex = Surveying.ConstantTable.GetInt(258837); iIndex < m_GPSProfiles.Count; iIndex += Surveying.ConstantTable.GetInt(258841))
		        {
		            qaList.Add(new QuickAction(m_GPSProfiles[iIndex].Name, (long)iIndex));
		        }
		
	            MIRITIA.Components.UI.Dialogs.DialogMenuList(this, LocalizedStrings[Surveying.ConstantTable.GetInt(258845)], qaList, Surveying.ConstantTable.GetInt(258849) != 0, Surveying.ConstantTable.GetInt(258853) != 0, (int)this.Resources.GetDimension(Surveying.ConstantTable.GetInt(258857)),
					new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(OnGpsProfileSelected));
	        }
            else
            {
            	OnGpsProfileSelected(Surveying.ConstantTable.GetInt(258861));
            }
		}

        /// <summary>
        /// The chosen profile becomes the receiver's profile before ConfigureReceiverProc runs, so
        /// the reconfiguration applies it to the device.
        /// </summary>
        private void OnGpsProfileSelected(int position)
        {
            InstrumentProfileGPS ProfileSelected = m_GPSProfiles[position];

	        if (ProfileSelected != null)
	        {
                Receiver.GPSProfile = ProfileSelected;
                m_SelectedProfile = ProfileSelected;
                new MIRITIA.Dialogs.ProgressDialogTask(this,
                    LocalizedStrings[Surveying.ConstantTable.GetInt(258865)], 
                    LocalizedStrings[Surveying.ConstantTable.GetInt(258869)] + Surveying.StringLookup.GetString2(435) + m_SelectedProfile.Name,
                    new MIRITIA.Dialogs.ProgressDialogTaskMainProc(ConfigureReceiverProc),
                    new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(ConfigureReceiverComplete),
                    Surveying.ConstantTable.GetInt(258873) != 0,
                    (MIRITIA.Dialogs.ProgressDialogTaskCancelProc)null).Execute(new Java.Lang.String[Surveying.ConstantTable.GetInt(258877)]);
	        }
		}

        /// <summary>
        /// After a successful reconfiguration the position search runs with a cancel handler; on
        /// failure only a warning is shown.
        /// </summary>
        private void ConfigureReceiverComplete(bool bResult)
        {
            if (bResult)
        	{
				m_bAnalyzingPosition = Surveying.ConstantTable.GetInt(258881) != 0;
				m_WorkingPosition.Reset();

				if ((int)Mode == Surveying.ConstantTable.GetInt(258885))
				{
					Indicator.SetCurrentItem(Surveying.ConstantTable.GetInt(258889));
				}

				MIRITIA.Dialogs.WaitingDialogTask task = new MIRITIA.Dialogs.WaitingDialogTask(this,
					LocalizedStrings[Surveying.ConstantTable.GetInt(258893)],
					LocalizedStrings[Surveying.ConstantTable.GetInt(258897)],
					Surveying.ConstantTable.GetInt(258901) != 0,
					new MIRITIA.Dialogs.WaitingDialogTaskMainProc(DoSearchClosest),
					new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(OnRoverSearchComplete),
					new MIRITIA.Dialogs.WaitingDialogTaskCanceled(OnSearchCanceled));
				task.Execute(new Java.Lang.Object[] { "" });
            }
            else
            {
				MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[Surveying.ConstantTable.GetInt(258913)], LocalizedStrings[Surveying.ConstantTable.GetInt(258917)]);
            }
		}

		/// <summary>
		/// Stopping the timer clears Enabled, which ends the wait loop in WaitForPosition, and the
		/// previous profile is then reconfigured.
		/// </summary>
		private void OnSearchCanceled()
		{
			m_tUpdatePositionTimer.Stop();
			RestoreGpsProfile((MIRITIA.Messages.DialogButton)Surveying.ConstantTable.GetInt(258921));
		}

		/// <summary>
		/// When a position was accepted it is copied into the position page and the old profile is
		/// restored; otherwise the warning's callback restores it.
		/// </summary>
		private void OnRoverSearchComplete(bool bResult)
		{
			if (bResult)
			{
				if (m_bAnalyzingPosition)
				{
					MeasureBasePosCompleteProc(Surveying.ConstantTable.GetInt(258925) != 0);

					Receiver.GPSProfile = m_OldGpsProfile;
					m_SelectedProfile = m_OldGpsProfile;
					new MIRITIA.Dialogs.ProgressDialogTask(this,
						LocalizedStrings[Surveying.ConstantTable.GetInt(258929)],
						LocalizedStrings[Surveying.ConstantTable.GetInt(258933)] + Surveying.StringLookup.GetString2(435) + m_SelectedProfile.Name,
						new MIRITIA.Dialogs.ProgressDialogTaskMainProc(ConfigureReceiverProc),
						new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(OnRestoreProfileComplete),
						Surveying.ConstantTable.GetInt(258937) != 0,
						(MIRITIA.Dialogs.ProgressDialogTaskCancelProc)null).Execute(new Java.Lang.String[Surveying.ConstantTable.GetInt(258941)]);
				}
				else
				{
					MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[Surveying.ConstantTable.GetInt(258945)], LocalizedStrings[Surveying.ConstantTable.GetInt(258949)], new MIRITIA.Messages.MessageProc(RestoreGpsProfile), Surveying.ConstantTable.GetInt(258953) != 0);
				}
			}
			else
			{
				MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[Surveying.ConstantTable.GetInt(258957)], LocalizedStrings[Surveying.ConstantTable.GetInt(258961)], new MIRITIA.Messages.MessageProc(RestoreGpsProfile), Surveying.ConstantTable.GetInt(258965) != 0);
			}
		}

		/// <summary>
		/// A failed restore offers RestoreGpsProfile again; in one mode a successful restore moves
		/// to a page and goes straight to OnStartBaseConfirmed with a table-defined button value.
		/// </summary>
		private void OnRestoreProfileComplete(bool bResult)
		{
			if (!bResult)
			{
				MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[Surveying.ConstantTable.GetInt(258969)], LocalizedStrings[Surveying.ConstantTable.GetInt(258973)], new MIRITIA.Messages.MessageProc(RestoreGpsProfile), Surveying.ConstantTable.GetInt(258977) != 0);
			}
			else if ((int)Mode == Surveying.ConstantTable.GetInt(258981))
			{
				Indicator.SetCurrentItem(Surveying.ConstantTable.GetInt(258985));
				OnStartBaseConfirmed((MIRITIA.Messages.DialogButton)Surveying.ConstantTable.GetInt(258989));
			}
		}

		/// <summary>
		/// The button argument is not read; the previous profile is applied and reconfigured
		/// whatever the answer was.
		/// </summary>
		private void RestoreGpsProfile(MIRITIA.Messages.DialogButton button)
		{
			Receiver.GPSProfile = m_OldGpsProfile;
			m_SelectedProfile = m_OldGpsProfile;
			new MIRITIA.Dialogs.ProgressDialogTask(this,
				LocalizedStrings[Surveying.ConstantTable.GetInt(258993)],
				LocalizedStrings[Surveying.ConstantTable.GetInt(258997)] + Surveying.StringLookup.GetString2(435) + m_SelectedProfile.Name,
				new MIRITIA.Dialogs.ProgressDialogTaskMainProc(ConfigureReceiverProc),
				new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(OnRestoreGpsProfileComplete),
				Surveying.ConstantTable.GetInt(259001) != 0,
				(MIRITIA.Dialogs.ProgressDialogTaskCancelProc)null).Execute(new Java.Lang.String[Surveying.ConstantTable.GetInt(259005)]);
		}

		/// <summary>
		/// Closes the activity only when no position is pending and the mode matches.
		/// </summary>
		private void OnRestoreGpsProfileComplete(bool bResult)
		{
			if (!m_bAnalyzingPosition && (int)Mode == Surveying.ConstantTable.GetInt(259009))
			{
				Finish();
			}
		}

		/// <summary>
		/// Fills the grid coordinate fields from the entered latitude, longitude and height,
		/// swapping the two values when the coordinate order is not XY; on failure every field that
		/// exists is blanked.
		/// </summary>
		private void UpdateDerivedCoordinates()
		{
			double dFirst, dSecond;
			MIRITIA.Core.XDouble xdElevation;
			if (TryConvertCoordinates(((AzimuthEdit)PositionPanel.latitudePanel.EditComponent).Value, ((AzimuthEdit)PositionPanel.longitudePanel.EditComponent).Value, ((DoubleEdit)PositionPanel.heightPanel.EditComponent).Value, out dFirst, out dSecond, out xdElevation))
			{
				if (Document.LineStore.CoordinateOptions.CoordOrderXY)
				{
					((DoubleEdit)PositionPanel.firstCoordPanel.EditComponent).Value = dFirst;
					((DoubleEdit)PositionPanel.secondCoordPanel.EditComponent).Value = dSecond;
				}
				else
				{
					((DoubleEdit)PositionPanel.firstCoordPanel.EditComponent).Value = dSecond;
					((DoubleEdit)PositionPanel.secondCoordPanel.EditComponent).Value = dFirst;
				}

				if (xdElevation.IsValue)
				{
					((DoubleEdit)PositionPanel.elevationPanel.EditComponent).Value = xdElevation.Value;
				}
				else
				{
					((TextView)PositionPanel.elevationPanel.EditComponent).Text = "";
				}
			}
			else
			{
				if (PositionPanel.firstCoordPanel != null)
				{
					((TextView)PositionPanel.firstCoordPanel.EditComponent).Text = "";
				}
				if (PositionPanel.secondCoordPanel != null)
				{
					((TextView)PositionPanel.secondCoordPanel.EditComponent).Text = "";
				}
				if (PositionPanel.elevationPanel != null)
				{
					((TextView)PositionPanel.elevationPanel.EditComponent).Text = "";
				}
			}
		}

		/// <summary>
		/// The outputs are set from table values first so they are assigned when no horizontal
		/// localization exists and the method returns without converting.
		/// </summary>
		private bool TryConvertCoordinates(double dLatitude, double dLongitude, double dHeight, out double dFirst, out double dSecond, out MIRITIA.Core.XDouble xdElevation)
		{
			dFirst = Surveying.ConstantTable.GetDouble(259013);
			dSecond = Surveying.ConstantTable.GetDouble(259021);
			xdElevation.IsValue = Surveying.ConstantTable.GetInt(259029) != 0;
			xdElevation.Value = Surveying.ConstantTable.GetDouble(259033);

			if (Document.GpsStore.HasHorizontalLocalization())
			{
				return Document.GpsStore.Forward(dLatitude, dLongitude, dHeight, out dFirst, out dSecond, out xdElevation);
			}
			return Surveying.ConstantTable.GetInt(259041) != 0;
		}

		/// <summary>
		/// Single-entry menu whose item ID 0 starts the closest-point search.
		/// </summary>
		private void ShowClosestPointMenu()
		{
			List<QuickAction> qaList = new List<QuickAction>();
			QuickAction qaClosest = new QuickAction(LocalizedStrings[Surveying.ConstantTable.GetInt(259045)], (long)Surveying.ConstantTable.GetInt(259049));
			qaList.Add(qaClosest);
			MIRITIA.Components.UI.Dialogs.DialogMenuList(this, LocalizedStrings[Surveying.ConstantTable.GetInt(259053)], qaList, Surveying.ConstantTable.GetInt(259057) != 0, Surveying.ConstantTable.GetInt(259061) != 0, this.Resources.GetDimensionPixelSize(Surveying.ConstantTable.GetInt(259065)), (int ID) =>
				{
					if (ID == 0)
					{
						StartSearchClosest();
					}
				});
		}

		/// <summary>
		/// With no datum points in the survey there is nothing to match, so a warning is shown and
		/// no measurement starts.
		/// </summary>
		private void StartSearchClosest()
		{
			m_bWaitForFix = Surveying.ConstantTable.GetInt(259069) != 0;
			m_bAnalyzingPosition = Surveying.ConstantTable.GetInt(259073) != 0;
			m_iTimeout = Surveying.ConstantTable.GetInt(259077);

			if (Document.Survey.DatumPoints.Count == 0)
			{
				MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[Surveying.ConstantTable.GetInt(259081)], LocalizedStrings[Surveying.ConstantTable.GetInt(259085)]);
				return;
			}

			MIRITIA.Dialogs.WaitingDialogTask task = new MIRITIA.Dialogs.WaitingDialogTask(this,
				LocalizedStrings[Surveying.ConstantTable.GetInt(259089)],
				LocalizedStrings[Surveying.ConstantTable.GetInt(259093)],
				new MIRITIA.Dialogs.WaitingDialogTaskMainProc(DoSearchClosest),
				new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(DoSearchClosestComplete));
			task.Execute(new Java.Lang.Object[] { "" });
		}

		/// <summary>
		/// Keeps the dialog's progress callback so the timer handler can report fix quality while
		/// the wait runs.
		/// </summary>
		public bool DoSearchClosest(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage procUpdateMessage, params Java.Lang.String[] @params)
		{
			m_UpdateMessage = procUpdateMessage;
			m_bAnalyzingPosition = Surveying.ConstantTable.GetInt(259105) != 0;
			m_WorkingPosition.Reset();
			WaitForPosition();
			return m_bAnalyzingPosition;
		}

		/// <summary>
		/// The point is first looked up by GPS position, which also yields a distance; if none is
		/// found and a horizontal localization exists, the measured position is converted to grid
		/// coordinates and looked up by position.
		/// </summary>
		public void DoSearchClosestComplete(bool bResult)
		{
			if (m_bAnalyzingPosition)
			{
				m_bAnalyzingPosition = Surveying.ConstantTable.GetInt(259109) != 0;

				double dDistance;
				TTopoPoint ttPoint = Document.Survey.FindPointByGPSPosition(m_WorkingPosition.Latitude, m_WorkingPosition.Longitude, Surveying.ConstantTable.GetInt(259113) != 0, Surveying.ConstantTable.GetInt(259117) != 0, out dDistance);
				if (ttPoint == null && Document.GpsStore.HasHorizontalLocalization())
				{
					double dFirst, dSecond;
					MIRITIA.Core.XDouble xdElevation;
					if (PositionPanel.TryConvertCoordinates(m_WorkingPosition.Latitude, m_WorkingPosition.Longitude, m_WorkingPosition.Height, out dFirst, out dSecond, out xdElevation))
					{
						// This lookup gives no distance, so it is measured here from the grid
						// position of the found point.
						ttPoint = Document.Survey.FindPointByPosition(dFirst, dSecond, Surveying.ConstantTable.GetInt(259121) != 0, Surveying.ConstantTable.GetInt(259125) != 0);
						if (ttPoint != null)
						{
							// For example, a grid position of (100, 200) and a point at (103, 204)
							// give a distance of 5.
							dDistance = MIRITIA.Core.Maths.Distance2D(dFirst, dSecond, ttPoint.PointPosition.X, ttPoint.PointPosition.Y);
						}
					}
					else
					{
						MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[Surveying.ConstantTable.GetInt(259129)], LocalizedStrings[Surveying.ConstantTable.GetInt(259133)]);
					}
				}

				// No point, or a point farther than a table distance, gives a warning; otherwise
				// the point is selected on the position page.
				if (ttPoint == null)
				{
					MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[Surveying.ConstantTable.GetInt(259137)], LocalizedStrings[Surveying.ConstantTable.GetInt(259141)]);
				}
				else if (dDistance > Surveying.ConstantTable.GetDouble(259145))
				{
					MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[Surveying.ConstantTable.GetInt(259153)], LocalizedStrings[Surveying.ConstantTable.GetInt(259157)]);
				}
				else
				{
					PositionPanel.pointPanel.PointSelected = ttPoint;
				}
			}
			else
			{
				MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[Surveying.ConstantTable.GetInt(259161)], LocalizedStrings[Surveying.ConstantTable.GetInt(259165)]);
			}
		}

		/// <summary>
		/// Measures through the same procedure as the base position measurement but finishes in
		/// CheckCurrentPositionCompleteProc, which compares the result with the entered position.
		/// </summary>
		private void DoCheckCurrentPosition()
		{
			MIRITIA.Dialogs.WaitingDialogTask task = new MIRITIA.Dialogs.WaitingDialogTask(this,
				LocalizedStrings[Surveying.ConstantTable.GetInt(259169)],
				LocalizedStrings[Surveying.ConstantTable.GetInt(259173)],
				new MIRITIA.Dialogs.WaitingDialogTaskMainProc(MeasureBasePosProc),
				new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(CheckCurrentPositionCompleteProc));
			task.Execute(new Java.Lang.Object[] { "" });
		}

		/// <summary>
		/// Resets the measuring parameters first so the next measurement starts from table values.
		/// </summary>
		public void CheckCurrentPositionCompleteProc(bool bResult)
		{
			m_bWaitForFix = Surveying.ConstantTable.GetInt(259185) != 0;
            m_bAnalyzingPosition = Surveying.ConstantTable.GetInt(259189) != 0;
			m_iTimeout = Surveying.ConstantTable.GetInt(259193);

			if (bResult)
			{
				bool	bCheck = Surveying.ConstantTable.GetInt(259197) != 0;
				if (bResult)
				{
					m_bAnalyzingPosition = Surveying.ConstantTable.GetInt(259201) != 0;
					
					double	lat_dif = Math.Abs(m_WorkingPosition.Latitude - ((AzimuthEdit)PositionPanel.latitudePanel.EditComponent).Value);
					double	lon_dif = Math.Abs(m_WorkingPosition.Longitude - ((AzimuthEdit)PositionPanel.longitudePanel.EditComponent).Value);
					// The tolerance comes from the table in degrees and is converted to radians,
					// so the panel values and the measured position are compared in radians.
					double	max_dif = MIRITIA.Core.Maths.DegreesToRadians(Surveying.ConstantTable.GetDouble(259205));
					
					// A difference at or above the tolerance in either axis asks the user; a
					// yes-type answer continues in OnStartBaseConfirmed.
					if (lat_dif >= max_dif || lon_dif >= max_dif)
					{
						bCheck = Surveying.ConstantTable.GetInt(259213) != 0;
                        MIRITIA.Messages.MessageInformationYesNo(this, LocalizedStrings[Surveying.ConstantTable.GetInt(259217)], LocalizedStrings[Surveying.ConstantTable.GetInt(259221)] + MIRITIA.Core.Common.CRCR + LocalizedStrings[Surveying.ConstantTable.GetInt(259225)],
                        new MIRITIA.Messages.MessageProc(OnStartBaseConfirmed));
					}
					else
					{
						m_bAnalyzingPosition = Surveying.ConstantTable.GetInt(259229) != 0;
					}

					// Starts the base directly only when the positions agree and no question is
					// pending.
					if (m_bAnalyzingPosition && !bCheck)
					{
		                MIRITIA.Dialogs.WaitingDialogTask task = new MIRITIA.Dialogs.WaitingDialogTask(this,
		                                            LocalizedStrings[Surveying.ConstantTable.GetInt(259233)],
		                                            LocalizedStrings[Surveying.ConstantTable.GetInt(259237)],
		                                            new MIRITIA.Dialogs.WaitingDialogTaskMainProc(StartBaseProc),
		                                            new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(StartBaseCompleteProc));
		                task.Execute(new Java.Lang.Object[] { "" });
					}
				}
			}
		}

		/// <summary>
		/// Starts the base only for one table-defined button; other answers end the flow here.
		/// </summary>
		private void OnStartBaseConfirmed(MIRITIA.Messages.DialogButton dlgButton)
		{
			if ((int)dlgButton == Surveying.ConstantTable.GetInt(259257))
			{
				MIRITIA.Dialogs.WaitingDialogTask task = new MIRITIA.Dialogs.WaitingDialogTask(this,
				                                            LocalizedStrings[Surveying.ConstantTable.GetInt(259261)],
				                                            LocalizedStrings[Surveying.ConstantTable.GetInt(259265)],
				                                            new MIRITIA.Dialogs.WaitingDialogTaskMainProc(StartBaseProc),
				                                            new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(StartBaseCompleteProc));
				task.Execute(new Java.Lang.Object[] { "" });
			}
		}

		/// <summary>
		/// On the system page with the point switch on and no point selected, an empty point name
		/// blocks the start and focuses the name field.
		/// </summary>
		private void DoStartBase()
		{
			bool	bForward = Surveying.ConstantTable.GetInt(259277) != 0;
			int		iPage = GetCurrentPage();

			if (iPage == Surveying.ConstantTable.GetInt(259281))
			{
				if (((SwitchButtonBase)SystemPanel.visibilitySwitch.SwitchComponent).Checked)
				{
					if (SystemPanel.topoPointPanel.PointSelected == null)
					{
						if (((TextView)SystemPanel.topoPointPanel.EditComponent).Text.Length == 0)
						{
							bForward = Surveying.ConstantTable.GetInt(259285) != 0;
							SystemPanel.topoPointPanel.EditComponent.RequestFocus();
							MIRITIA.Messages.MessageWarningOK(this, SystemPanel.topoPointPanel.Caption, LocalizedStrings[Surveying.ConstantTable.GetInt(259289)]);
						}
					}
				}
			}

			if (bForward)
			{
				DoCheckCurrentPosition();
			}
		}

        /// <summary>
        /// Runs as the waiting task's main procedure; it reads every input from the pages, so all
        /// of them must have been created.
        /// </summary>
        public bool StartBaseProc(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage procUpdateMessage, params Java.Lang.String[] @params)
		{
            bool bResult = Surveying.ConstantTable.GetInt(259293) != 0;
			MIRITIA.Core.GPSPosition	GPSPositionOfBase;
			MIRITIA.Core.XYZPoint		xyBase = default(MIRITIA.Core.XYZPoint);

            try
            {
				m_bProcessingReceiver = Surveying.ConstantTable.GetInt(259297) != 0;

				// Coordinates
				GPSPositionOfBase.Latitude = ((AzimuthEdit)PositionPanel.latitudePanel.EditComponent).Value;
				GPSPositionOfBase.Longitude = ((AzimuthEdit)PositionPanel.longitudePanel.EditComponent).Value;
				GPSPositionOfBase.Height = ((DoubleEdit)PositionPanel.heightPanel.EditComponent).Value;

				// Base ID
				if (NamePanel.BaseIdNumberInput.Visibility == ViewStates.Visible)
				{
					Receiver.GPSProfile.RTKSettings.BaseID = ((TextView)NamePanel.BaseIdNumberInput.EditComponent).Text;
				} 
				else
				{
					Receiver.GPSProfile.RTKSettings.BaseID = ((TextView)NamePanel.BaseIdTextInput.EditComponent).Text;
				}
				
				string	strIFID = "";
				if (NamePanel.ExtraTextInput.Visibility == ViewStates.Visible)
				{
					strIFID = ((TextView)NamePanel.ExtraTextInput.EditComponent).Text;
				}
				
				// Post correction
				Receiver.GPSProfile.GPSSettings.LogDataPP = ((SwitchButtonBase)NamePanel.LogDataSwitch.SwitchComponent).Checked;
				Receiver.GPSProfile.GPSSettings.LoggingRate = NamePanel.SelectedCode;

				double dAntHeight = ((DoubleEdit)NamePanel.AntennaHeightInput.EditComponent).Value;
				// The same mode as in WaitForPosition replaces the antenna height with a table
				// value.
				if ((int)Mode == Surveying.ConstantTable.GetInt(259301))
				{
					dAntHeight = Surveying.ConstantTable.GetDouble(259305);
				}
				
				// On failure the out flag tells StartBaseCompleteProc which message to show; on
				// success the base is recorded in the document below.
				if (Receiver.StartBase(Receiver.GPSProfile.RTKSettings.BaseID, dAntHeight, GPSPositionOfBase, strIFID, out m_bProcessingReceiver))
				{
                    // GPSPosition is a value type, so the shift position is copied out, reset and
                    // written back; resetting the copy alone would change nothing.
                    MIRITIA.Core.GPSPosition GPSBaseShiftPosition = Receiver.GPSData.BaseShiftingFromRoverPosition;
					GPSBaseShiftPosition.Reset();
					Receiver.GPSData.BaseShiftingFromRoverPosition = GPSBaseShiftPosition;
					
					MIRITIA.Core.GPSPosition GPSBasePosition = Document.GpsStore.BasePosition;
					GPSBasePosition.Reset();
					Document.GpsStore.BasePosition = GPSBasePosition;
					Document.GpsStore.Save(Document.Database);
					
					// Records the base control with its antenna height, ID and position before the
					// project point is written.
					Document.SurfaceStore.AntennaHeight = (float)dAntHeight;
					Document.SurfaceStore.AntennaID = Receiver.GPSProfile.RTKSettings.BaseID;
					Document.SurfaceStore.ProfilePosition = GPSPositionOfBase;
					Document.SurfaceStore.AddBaseControl(Document.Database);
					
					// The distance fields are read in the project's coordinate order so xyBase
					// always holds X and Y in its own fields.
					if (Document.LineStore.CoordinateOptions.CoordOrderXY)
					{
			            xyBase.X = ((DoubleEdit)SystemPanel.firstDistancePanel.EditComponent).Value;
			            xyBase.Y = ((DoubleEdit)SystemPanel.secondDistancePanel.EditComponent).Value;
					}
					else 
					{
			            xyBase.Y = ((DoubleEdit)SystemPanel.firstDistancePanel.EditComponent).Value;
			            xyBase.X = ((DoubleEdit)SystemPanel.secondDistancePanel.EditComponent).Value;
					}
					
					xyBase.Z.Value = ((DoubleEdit)SystemPanel.elevationPanel.EditComponent).Value;
					xyBase.Z.IsValue = Surveying.ConstantTable.GetInt(259313) != 0;
			
					// add a base note on fieldbook
                    FieldbookNote FBaseNote = new FieldbookNote();
                    FBaseNote.Note = LocalizedStrings[Surveying.ConstantTable.GetInt(259325)] + Surveying.StringLookup.GetString2(435) + 
							Receiver.GPSProfile.RTKSettings.BaseID + MIRITIA.Core.Common.CR +
							LocalizedStrings[Surveying.ConstantTable.GetInt(259345)] + Surveying.StringLookup.GetString2(435) + 
							Document.LineStore.FormatCoordinate(((AzimuthEdit)PositionPanel.latitudePanel.EditComponent).Value, Surveying.ConstantTable.GetInt(259357) != 0) + MIRITIA.Core.Common.CR +
							LocalizedStrings[Surveying.ConstantTable.GetInt(259369)] + Surveying.StringLookup.GetString2(435) + 
							Document.LineStore.FormatCoordinate(((AzimuthEdit)PositionPanel.longitudePanel.EditComponent).Value, Surveying.ConstantTable.GetInt(259381) != 0) + MIRITIA.Core.Common.CR +
							LocalizedStrings[Surveying.ConstantTable.GetInt(259393)] + Surveying.StringLookup.GetString2(435) + 
							Document.LineStore.FormatHeight(((DoubleEdit)PositionPanel.heightPanel.EditComponent).Value) + MIRITIA.Core.Common.CR +
							Surveying.StringLookup.GetString2(60514) + 
							Document.LineStore.FormatHeight(dAntHeight);
	                FBaseNote.Save(Document.Database);

	                // The base note is saved to the database and inserted into the fieldbook at a
	                // table-defined position.
	                Document.Survey.Fieldbook.Insert(Surveying.ConstantTable.GetInt(259417), FBaseNote);
					
					if (((SwitchButtonBase)SystemPanel.visibilitySwitch.SwitchComponent).Checked)
					{
						// add a base point on project
						if (SystemPanel.topoPointPanel.PointSelected == null)
						{
							if (!Document.Survey.FindPointByName(((TextView)SystemPanel.topoPointPanel.EditComponent).Text, Surveying.ConstantTable.GetInt(259421) != 0, Surveying.ConstantTable.GetInt(259425) != 0, out TTopoPoint ttPoint))
			                {
				                ttPoint = new TTopoPoint
				                {
									GPSData = Surveying.ConstantTable.GetInt(259429) != 0,
				                    PointGPSPosition = GPSPositionOfBase,
				                    PointName = ((TextView)SystemPanel.topoPointPanel.EditComponent).Text,
				                    XYZData = Surveying.ConstantTable.GetInt(259433) != 0,
				                    PointPosition = xyBase,
				                    PointType = (TPointType)Surveying.ConstantTable.GetInt(259437),
									PointCode = ((TextView)NamePanel.CodesPanel.EditComponent).Text,
				                };
					            // When the entered code is in the code library, its description,
					            // symbol and symbol size are copied onto the new point.
					            if (Document.CodeLibrary.GetCodeData(((TextView)NamePanel.CodesPanel.EditComponent).Text, out string description, out int typecode, out short symbol, out short layer, out SurveyCodeType sctype, out float symSize))
					            {
						                ttPoint.PointDesc = description;
						                ttPoint.LayerIndex = typecode;
						            	ttPoint.ColorIndex = layer;
							            ttPoint.PointSymbol = symbol;
					                	ttPoint.SymbolSize = symSize;
					            }
				                ttPoint.SaveWithSound(Document.Database);
				                Document.Survey.TopoPoints.Insert(Surveying.ConstantTable.GetInt(259441), ttPoint);
							}
						}
						
						// The GPS and grid positions are stored under the point name whether the
						// point was selected, found or created, and the GPS points are then
						// recalculated.
						Document.GpsStore.SetPositionXyz(Document.Database, ((TextView)SystemPanel.topoPointPanel.EditComponent).Text, GPSPositionOfBase, xyBase);
						
						Document.Survey.CalculateGPSPoints(Document.Database);
					}

                    var luTask = new InstrumentsProfiles();
					
					// save new base height
					Receiver.GPSProfile.AntennaSettings.Height = dAntHeight;
        			luTask.UpdateActiveProfile(Receiver.GPSProfile);
	
					bResult = Surveying.ConstantTable.GetInt(259445) != 0;
				}
                else if (m_bProcessingReceiver)
                {
                    bResult = Surveying.ConstantTable.GetInt(259449) != 0;
                }
                
            }
            catch
            {
                bResult = Surveying.ConstantTable.GetInt(259453) != 0;
			}

            return bResult;
        }
        
 		/// <summary>
 		/// On success one mode closes after the message, and the other modes move to the rover
 		/// page, change the bar buttons and refresh the instrument list.
 		/// </summary>
 		public void StartBaseCompleteProc(bool bResult)
		{
			if (bResult)
			{
				MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[Surveying.ConstantTable.GetInt(259457)], LocalizedStrings[Surveying.ConstantTable.GetInt(259461)],
					(MIRITIA.Messages.DialogButton envButton) =>
					{
						if ((int)Mode == Surveying.ConstantTable.GetInt(259529))
						{
							Finish();
						}
						else
						{
							Indicator.SetCurrentItem(Surveying.ConstantTable.GetInt(259533));
							BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(259537), (ViewStates)Surveying.ConstantTable.GetInt(259541));
							BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(259545), (ViewStates)Surveying.ConstantTable.GetInt(259549));
							BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(259553), (ViewStates)Surveying.ConstantTable.GetInt(259557));
							BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(259561), (ViewStates)Surveying.ConstantTable.GetInt(259565));
							RoverPanel.RefreshInstruments();
						}
                    }, Surveying.ConstantTable.GetInt(259465) != 0);
			}
			else if (m_bProcessingReceiver)
			{
				MIRITIA.Messages.MessageWarningOK(this, NamePanel.ExtraTextInput.Caption,
					LocalizedStrings[Surveying.ConstantTable.GetInt(259477)] + MIRITIA.Core.Common.CRCR +
					((TextView)NamePanel.ExtraTextInput.EditComponent).Text + MIRITIA.Core.Common.CRCR +
					LocalizedStrings[Surveying.ConstantTable.GetInt(259497)]);

				BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(259501), (ViewStates)Surveying.ConstantTable.GetInt(259505));
				BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(259509), (ViewStates)Surveying.ConstantTable.GetInt(259513));
				Indicator.SetCurrentItem(Surveying.ConstantTable.GetInt(259517));

				if (NamePanel.ExtraTextInput.Visibility == ViewStates.Visible)
				{
					NamePanel.ExtraTextInput.EditComponent.RequestFocus();
				}
			}
			else
			{
				MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[Surveying.ConstantTable.GetInt(259521)], LocalizedStrings[Surveying.ConstantTable.GetInt(259525)]);
			}
		}

		/// <summary>
		/// Marks the profile chosen on the rover page as the only current one among those loaded,
		/// saves the list and asks whether to configure the receiver; with too few RTK profiles the
		/// activity closes, and exceptions are discarded.
		/// </summary>
		private void DoSelectRtkProfile()
		{
			try
			{
				if (RtkProfiles.Count > Surveying.ConstantTable.GetInt(259569))
				{
					m_SelectedProfile = RtkProfiles[RoverPanel.instrumentMenu.SelectedItemIndex];

					for (int iIndex = Surveying.ConstantTable.GetInt(259573); iIndex < m_InstrumentProfiles.Count; iIndex += Surveying.ConstantTable.GetInt(259581))
					{
						InstrumentProfile profile = m_InstrumentProfiles[iIndex];
						if (profile != m_SelectedProfile && profile.Current)
						{
							profile.Current = Surveying.ConstantTable.GetInt(259577) != 0;
						}
					}

					m_SelectedProfile.Current = Surveying.ConstantTable.GetInt(259585) != 0;
					m_InstrumentsProfiles.SaveProfilesList(m_InstrumentProfiles);
					AskConfigureReceiver(m_SelectedProfile);
				}
				else
				{
					Finish();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Asks only for two instrument types; for others nothing happens.
		/// </summary>
		private void AskConfigureReceiver(InstrumentProfile profile)
		{
			if ((int)profile.IntrumentType == Surveying.ConstantTable.GetInt(259589) || (int)profile.IntrumentType == Surveying.ConstantTable.GetInt(259593))
			{
				m_SelectedProfile = profile;
				MIRITIA.Messages.MessageWarningYesNo(this, LocalizedStrings[Surveying.ConstantTable.GetInt(259597)], LocalizedStrings[Surveying.ConstantTable.GetInt(259601)], new MIRITIA.Messages.MessageProc(ConfigureReceiver));
			}
		}

		/// <summary>
		/// A matching answer connects only the listed instrument kinds through ConnectReceiverProc;
		/// any other answer disconnects the device and closes the activity.
		/// </summary>
		public void ConfigureReceiver(MIRITIA.Messages.DialogButton button)
		{
			if ((int)button == Surveying.ConstantTable.GetInt(259605))
			{
				if (m_SelectedProfile.IDInstrument == InstrumentsProfiles.ID_GPS_PREXISO_GNSS ||
				    InstrumentsProfiles.IsZenith25Series(m_SelectedProfile.IDInstrument) ||
				    InstrumentsProfiles.IsZenith35Series(m_SelectedProfile.IDInstrument))
				{
					MIRITIA.Dialogs.ProgressDialogTask task = new MIRITIA.Dialogs.ProgressDialogTask(this,
						LocalizedStrings[Surveying.ConstantTable.GetInt(259609)],
						LocalizedStrings[Surveying.ConstantTable.GetInt(259613)] + Surveying.StringLookup.GetString2(435) + m_SelectedProfile.Name,
						new MIRITIA.Dialogs.ProgressDialogTaskMainProc(ConnectReceiverProc),
						new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(ConnectReceiverComplete),
						Surveying.ConstantTable.GetInt(259617) != 0,
						(MIRITIA.Dialogs.ProgressDialogTaskCancelProc)null);
					task.Execute(new Java.Lang.Object[] { "" });
				}
			}
			else
			{
				MainActivity.AppActivity.DisconnectDevice(null, null);
				Finish();
			}
		}
        
        /// <summary>
        /// Routes the receiver's progress to this dialog for the duration of the call and clears it
        /// in finally; a non-empty error message from the receiver turns the result into failure
        /// and is kept for display.
        /// </summary>
        private bool ConfigureReceiverProc(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc procUpdateProgress, params Java.Lang.String[] @params)
        {
            bool bConfigured = Surveying.ConstantTable.GetInt(259629) != 0;
			m_RTKErrorMessage = "";
            try {
                MainActivity.AppActivity.SetGPSProgressProc(procUpdateProgress);
                bConfigured = Receiver.ConfigureReceiver();
            }
            catch
            {
            }
            finally
            {
				if (MainActivity.AppActivity.Gps.LastErrorMessage != null &&
					MainActivity.AppActivity.Gps.LastErrorMessage.Length > Surveying.ConstantTable.GetInt(259633)
					)
				{
					m_RTKErrorMessage = MainActivity.AppActivity.Gps.LastErrorMessage;
					bConfigured = Surveying.ConstantTable.GetInt(259637) != 0;
				}
				
                MainActivity.AppActivity.SetGPSProgressProc(null);
            }

            return bConfigured;
        }

        /// <summary>
        /// Disconnects before connecting the selected profile, counts success once
        /// ConnectInstrument returns without throwing, and disconnects again in finally whether or
        /// not the connection worked.
        /// </summary>
        private bool ConnectReceiverProc(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc procUpdateProgress, params Java.Lang.String[] @params)
        {
            bool bConnected = Surveying.ConstantTable.GetInt(259641) != 0;
			m_RTKErrorMessage = "";
            try {
				MainActivity.AppActivity.DisconnectDevice(null, null);
                MainActivity.AppActivity.SetGPSProgressProc(procUpdateProgress);
                MainActivity.AppActivity.ConnectInstrument(m_SelectedProfile, Surveying.ConstantTable.GetInt(259645) != 0);
                bConnected = Surveying.ConstantTable.GetInt(259649) != 0;
            }
            catch
            {
            }
            finally
            {
				if (MainActivity.AppActivity.Gps.LastErrorMessage != null &&
					MainActivity.AppActivity.Gps.LastErrorMessage.Length > Surveying.ConstantTable.GetInt(259653)
					)
				{
					m_RTKErrorMessage = MainActivity.AppActivity.Gps.LastErrorMessage;
					bConnected = Surveying.ConstantTable.GetInt(259657) != 0;
				}
				
                MainActivity.AppActivity.SetGPSProgressProc(null);
				MainActivity.AppActivity.DisconnectDevice(null, null);
            }

            return bConnected;
        }

        /// <summary>
        /// Failure shows the saved receiver error; success closes the activity.
        /// </summary>
        private void ConnectReceiverComplete(bool bResult)
        {
            if (!bResult)
        	{
				MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, LocalizedStrings[Surveying.ConstantTable.GetInt(259661)] + MIRITIA.Core.Common.CRCR + m_RTKErrorMessage);
            }
            else
            {
            	this.Finish ();
            }
		}

        /// <summary>
        /// Five titles give the adapter a count of five, matching the five pages GetItem builds.
        /// </summary>
        void CommonInit()
        {
            TabTitles = new string[] { 
				LocalizedStrings[Surveying.ConstantTable.GetInt(259673)], 
				LocalizedStrings[Surveying.ConstantTable.GetInt(259681)], 
				LocalizedStrings[Surveying.ConstantTable.GetInt(259689)], 
				LocalizedStrings[Surveying.ConstantTable.GetInt(259697)],
				Surveying.StringLookup.GetString2(60521) };

			// prepare adapter
            PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);

            PageControl = FindViewById<AdvanceViewPager>(Surveying.ConstantTable.GetInt(259705));	// retrieve the ViewPager from the layout

			// update
			PageControl.Adapter = PageAdapter;

			// toggle paging
			((AdvanceViewPager)PageControl).PagerEnabled = Surveying.ConstantTable.GetInt(259709) != 0;

			// tab indicator
			Indicator = FindViewById<TabPageIndicator>(Surveying.ConstantTable.GetInt(259713));	// retrieve the TabPageIndicator
            // The activity listens through the indicator so OnPageSelected can update the bar
            // buttons.
            Indicator.SetViewPager(PageControl);
            ((TabPageIndicator)Indicator).Visibility = (ViewStates)Surveying.ConstantTable.GetInt(259717);

            ((TabPageIndicator)Indicator).SetOnPageChangeListener(this);
        }
        
        protected override void OnResume()
        {
            base.OnResume();
        }
        
		// notification of changes 
		public void OnPageSelected(int iPage)
		{
			if (iPage == 0)
			{
				base.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(259721), (ViewStates)Surveying.ConstantTable.GetInt(259725));
			} 
			else if (iPage == Surveying.ConstantTable.GetInt(259729))
			{
				if ((int)Mode == Surveying.ConstantTable.GetInt(259733) || (int)Mode == Surveying.ConstantTable.GetInt(259737))
				{
					base.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(259741), (ViewStates)Surveying.ConstantTable.GetInt(259745));
					base.BottomBar.SetButtonText(Surveying.ConstantTable.GetInt(259749), LocalizedStrings[Surveying.ConstantTable.GetInt(259753)]);
					base.BottomBar.SetIconButton(Surveying.ConstantTable.GetInt(259757), Surveying.ConstantTable.GetInt(259761));
				}
				else if (Mode == GPSStartBaseMode.gbmROVER)
				{
					base.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(259765), (ViewStates)Surveying.ConstantTable.GetInt(259769));
					base.BottomBar.SetButtonText(Surveying.ConstantTable.GetInt(259773), LocalizedStrings[Surveying.ConstantTable.GetInt(259777)]);
					base.BottomBar.SetIconButton(Surveying.ConstantTable.GetInt(259781), (BottomBarButton)Surveying.ConstantTable.GetInt(259785));
				}
				else
				{
					base.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(259789), (ViewStates)Surveying.ConstantTable.GetInt(259793));
				}
			}
			else
			{
				base.BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(259797), (ViewStates)Surveying.ConstantTable.GetInt(259801));
			}
		}

		// not used here
		public void OnPageScrolled(int p0, float p1, int p2)
		{	
		}

		// not used here
		public void OnPageScrollStateChanged(int p0)
		{	
		}

		/// <summary>
		/// The indicator's page is the single source used by GoBack, DoForwardPoint and
		/// DoStartBase.
		/// </summary>
		internal int GetCurrentPage()
        {
            return ((TabPageIndicator)Indicator).CurrentPage;
        }

		/// <summary>
		/// Page 0 and one other page set the result and close; one page jumps to a fixed page, and
		/// the rest restore the bar buttons, pause the system page when leaving it and step back.
		/// </summary>
		private void GoBack()
		{
			int	iPage = GetCurrentPage();
			if (iPage == 0 || iPage == Surveying.ConstantTable.GetInt(259805))
			{
				SetResult((Result)Surveying.ConstantTable.GetInt(259809));
				Finish();
			}

			if (iPage == Surveying.ConstantTable.GetInt(259813))
			{
				Indicator.SetCurrentItem(Surveying.ConstantTable.GetInt(259817));
			}
			else {
				BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(259821), (ViewStates)Surveying.ConstantTable.GetInt(259825));
				BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(259829), (ViewStates)Surveying.ConstantTable.GetInt(259833));

				if (iPage == Surveying.ConstantTable.GetInt(259837))
				{
					SystemPanel.OnPause();
				}
				
				if (iPage > Surveying.ConstantTable.GetInt(259841))
				{
					iPage -= Surveying.ConstantTable.GetInt(259845);
				}
				
				Indicator.SetCurrentItem(iPage);
			}
		}

		/// <summary>
		/// Checks the current page's inputs, and when nothing blocks it moves one page forward,
		/// provided a next page exists.
		/// </summary>
		private void DoForwardPoint()
		{
			bool	bForward = Surveying.ConstantTable.GetInt(259853) != 0;
			int		iCurrentPage = GetCurrentPage();
			// The accepted flag is taken and cleared here so the duplicate-ID check is skipped
			// only for the call made from the dialog's negative button.
			bool	bBaseIdAccepted = m_bBaseIdAccepted;
			m_bBaseIdAccepted = false;

			if (iCurrentPage == 0)
			{
				NamePanel.OnPause();

				string strBaseID;
				if (NamePanel.BaseIdTextInput.Visibility == ViewStates.Visible)
				{
					strBaseID = ((TextView)NamePanel.BaseIdTextInput.EditComponent).Text.Trim();
				}
				else if (NamePanel.BaseIdNumberInput.Visibility == ViewStates.Visible)
				{
					strBaseID = ((IntegerEdit)NamePanel.BaseIdNumberInput.EditComponent).Value.ToString();
				}
				else
				{
					strBaseID = "";
				}
				
				// For some instrument kinds a shorter base ID is filled on the left up to a table
				// width; PadLeft leaves a longer one unchanged.
				if (Receiver.GPSProfile.IDInstrument == InstrumentsProfiles.ID_GPS_PREXISO_GNSS ||
					InstrumentsProfiles.IsZenith35Series(Receiver.GPSProfile.IDInstrument))
				{
					strBaseID = strBaseID.PadLeft(Surveying.ConstantTable.GetInt(259857), (char)Surveying.ConstantTable.GetInt(259861));
				}
				
				if (!MIRITIA.Core.Common.ValidNameExt(strBaseID))
				{
					bForward = Surveying.ConstantTable.GetInt(259865) != 0;
					NamePanel.BaseIdTextInput.EditComponent.RequestFocus();
					MIRITIA.Messages.MessageWarningOK(this, NamePanel.BaseIdTextInput.Caption, LocalizedStrings[Surveying.ConstantTable.GetInt(259869)]);
				}
				else if (!bBaseIdAccepted && Document.Survey.FindPointByName(strBaseID, Surveying.ConstantTable.GetInt(259873) != 0, Surveying.ConstantTable.GetInt(259877) != 0, out TTopoPoint ttPoint))
				{
					// the base id already exists
                    string strMsg = LocalizedStrings[Surveying.ConstantTable.GetInt(259889)] + MIRITIA.Core.Common.CRCR +
						LocalizedStrings[Surveying.ConstantTable.GetInt(259901)] + MIRITIA.Core.Common.CRCR +
						LocalizedStrings[Surveying.ConstantTable.GetInt(259913)];
                    AlertDialog.Builder builder = MIRITIA.Messages.MessageWarning(this, "", strMsg);
					// The positive button only focuses the visible ID input so the user can change
					// it.
					builder.SetPositiveButton(MIRITIA.Core.Common.strList[Surveying.ConstantTable.GetInt(259917)], (object sender, DialogClickEventArgs e) =>
						{
							bForward = Surveying.ConstantTable.GetInt(352127) != 0;
							if (NamePanel.BaseIdNumberInput.Visibility == ViewStates.Visible)
							{
								NamePanel.BaseIdNumberInput.EditComponent.RequestFocus();
							}
							else if (NamePanel.BaseIdTextInput.Visibility == ViewStates.Visible)
							{
								NamePanel.BaseIdTextInput.EditComponent.RequestFocus();
							}
						});
					// The negative button keeps the ID and re-enters DoForwardPoint, which then
					// skips this check once.
					builder.SetNegativeButton(MIRITIA.Core.Common.strList[Surveying.ConstantTable.GetInt(259921)], (object sender, DialogClickEventArgs e) =>
						{
							bForward = Surveying.ConstantTable.GetInt(352131) != 0;
							if (bForward)
							{
								m_bBaseIdAccepted = true;
								DoForwardPoint();
							}
						});
					AlertDialog dialog = builder.Create();
					dialog.Show();

					// The dialog title view is looked up by resource name at run time and styled
					// together with the message view.
					int iTitleId = this.Resources.GetIdentifier(Surveying.StringLookup.GetString2(16183), Surveying.StringLookup.GetString2(16204), Surveying.StringLookup.GetString2(16209));
					dialog.FindViewById<TextView>(iTitleId).SetTextAppearance(this, MIRITIA.Core.Common.StyleManager.DialogTitle_Style);
					dialog.FindViewById<TextView>(Surveying.ConstantTable.GetInt(259925)).SetTextAppearance(this, MIRITIA.Core.Common.StyleManager.Dialog_Style);

					// The page moves on only from the dialog answer.
					bForward = false;
				}

				if (bForward)
				{
					// check logging
					if (((SwitchButtonBase)NamePanel.LogDataSwitch.SwitchComponent).Checked)
					{
						if (((TextView)NamePanel.ExtraTextInput.EditComponent).Text.Length == 0)
						{
							bForward = Surveying.ConstantTable.GetInt(259929) != 0;
							NamePanel.ExtraTextInput.EditComponent.RequestFocus();
							MIRITIA.Messages.MessageWarningOK(this, NamePanel.ExtraTextInput.Caption, LocalizedStrings[Surveying.ConstantTable.GetInt(259933)]);
						}
						else if (InstrumentsProfiles.IsZenith25Series(Receiver.GPSProfile.IDInstrument))
						{	
							if (!Receiver.GetMemoryInfo(out long lFreeMem, out long lTotalMem))
							{
								bForward = Surveying.ConstantTable.GetInt(259937) != 0;
								MIRITIA.Messages.MessageWarningOK(this, "", LocalizedStrings[Surveying.ConstantTable.GetInt(259941)] + MIRITIA.Core.Common.CRCR + LocalizedStrings[Surveying.ConstantTable.GetInt(259945)]);
							}
						}
					}
				}
			}
			else if (iCurrentPage == Surveying.ConstantTable.GetInt(259949))
			{
				// A latitude and a longitude both equal to the table value count as no position
				// entered; focus goes to latitude when editable, otherwise to the first grid
				// coordinate.
				if (((AzimuthEdit)PositionPanel.latitudePanel.EditComponent).Value == Surveying.ConstantTable.GetDouble(259953))
				{
					if (((AzimuthEdit)PositionPanel.longitudePanel.EditComponent).Value == Surveying.ConstantTable.GetDouble(259961))
					{
						bForward = Surveying.ConstantTable.GetInt(259969) != 0;
						MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[Surveying.ConstantTable.GetInt(259973)], LocalizedStrings[Surveying.ConstantTable.GetInt(259977)]);

						if (PositionPanel.latitudePanel.EditComponent.Enabled)
						{
							PositionPanel.latitudePanel.EditComponent.RequestFocus();
						}
						else if (PositionPanel.firstCoordPanel.Visibility == ViewStates.Visible)
						{
							PositionPanel.firstCoordPanel.EditComponent.RequestFocus();
						}
					}
				}
			}
			else if (iCurrentPage == Surveying.ConstantTable.GetInt(259981))
			{
				// check if switch is ON
				if (((SwitchButtonBase)SystemPanel.visibilitySwitch.SwitchComponent).Checked && SystemPanel.topoPointPanel.PointSelected == null)
				{
					if (((TextView)SystemPanel.topoPointPanel.EditComponent).Text.Length == 0)
					{
						bForward = Surveying.ConstantTable.GetInt(259985) != 0;
						SystemPanel.topoPointPanel.EditComponent.RequestFocus();
						MIRITIA.Messages.MessageWarningOK(this, SystemPanel.topoPointPanel.Caption, LocalizedStrings[Surveying.ConstantTable.GetInt(259989)]);
					}
				}
			}
			else if (iCurrentPage == Surveying.ConstantTable.GetInt(259993))
			{
				// The RTK page's values replace the measuring settings, the page index is reset to
				// a table value and the profile selection starts.
				m_dMaxRMS = (float)((DoubleEdit)RtkPanel.MaxRmsInput.EditComponent).Value;
				m_iTimeout = ((IntegerEdit)RtkPanel.TimeoutInput.EditComponent).Value;
				m_iSecondsOnPoint = ((IntegerEdit)RtkPanel.SecondsOnPointInput.EditComponent).Value;
				iCurrentPage = Surveying.ConstantTable.GetInt(259997);
				
				InitInstrumentActiveProfiles();
			}
			
			if (bForward)
			{
				if (iCurrentPage + Surveying.ConstantTable.GetInt(260001) < PageAdapter.Count)
				{
					iCurrentPage += Surveying.ConstantTable.GetInt(260005);
				}

				// Landing on one table-defined page changes three bar buttons before the indicator
				// moves.
				if (iCurrentPage != Surveying.ConstantTable.GetInt(260009) && iCurrentPage == Surveying.ConstantTable.GetInt(260013))
				{
					BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(260017), (ViewStates)Surveying.ConstantTable.GetInt(260021));
					BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(260025), (ViewStates)Surveying.ConstantTable.GetInt(260029));
					BottomBar.SetButtonVisibility(Surveying.ConstantTable.GetInt(260033), (ViewStates)Surveying.ConstantTable.GetInt(260037));
				}
				
				Indicator.SetCurrentItem(iCurrentPage);
			}
		}

		/// <summary>
		/// Restores the default measuring settings, including the survey's RMS limit, and starts
		/// the profile selection; it runs on the UI thread through the delay timer.
		/// </summary>
		private void ResetAndInitProfiles()
		{
			m_bWaitForFix = Surveying.ConstantTable.GetInt(260041) != 0;
			m_bAnalyzingPosition = Surveying.ConstantTable.GetInt(260045) != 0;
			m_iTimeout = Surveying.ConstantTable.GetInt(260049);
			m_dMaxRMS = Document.SurveyConfig.HRMSMax;
			m_iSecondsOnPoint = Surveying.ConstantTable.GetInt(260053);
			InitInstrumentActiveProfiles();
		}

		/// <summary>
		/// Pager adapter that keeps its pages in the activity's panel fields so the activity and
		/// the pager share the same fragment instances.
		/// </summary>
		public class TabPageAdapter : Android.Support.V4.App.FragmentPagerAdapter, TitleProvider
		{
			private GPSStartBase ParentActivity;

			public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, GPSStartBase activity) : base(fm)
			{
				ParentActivity = activity;
			}

			/// <summary>
			/// Creates each page on first request and reuses it after that; a position beyond 4
			/// gets an empty fragment.
			/// </summary>
			public override Android.Support.V4.App.Fragment GetItem(int position)
			{
				Android.Support.V4.App.Fragment fragment = null;
				switch (position)
				{
					case 0:
						if (ParentActivity.NamePanel == null)
						{
							ParentActivity.NamePanel = new GPSStartBase_NameFragment(ParentActivity);
						}
						fragment = ParentActivity.NamePanel;
						break;
					case 1:
						if (ParentActivity.PositionPanel == null)
						{
							ParentActivity.PositionPanel = new GPSStartBase_PosFragment(ParentActivity);
						}
						fragment = ParentActivity.PositionPanel;
						break;
					case 2:
						if (ParentActivity.SystemPanel == null)
						{
							ParentActivity.SystemPanel = new GPSStartBase_SystemFragment(ParentActivity);
						}
						fragment = ParentActivity.SystemPanel;
						break;
					case 3:
						if (ParentActivity.RoverPanel == null)
						{
							ParentActivity.RoverPanel = new GPSStartBase_RoverFragment(ParentActivity);
						}
						fragment = ParentActivity.RoverPanel;
						break;
					case 4:
						if (ParentActivity.RtkPanel == null)
						{
							ParentActivity.RtkPanel = new GPSStartBase_PageRTKPos(ParentActivity);
						}
						fragment = ParentActivity.RtkPanel;
						break;
					default:
						fragment = new Android.Support.V4.App.Fragment();
						break;
				}
				return fragment;
			}

			/// <summary>
			/// Pages the fragment manager restored after the activity was recreated do not pass
			/// through GetItem, so the activity's page fields are taken from the pages in use.
			/// </summary>
			public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
			{
				// The base adapter can return a fragment restored by the fragment manager instead
				// of calling GetItem.
				Java.Lang.Object item = base.InstantiateItem(container, position);
				if (item is GPSStartBase_NameFragment)
					ParentActivity.NamePanel = (GPSStartBase_NameFragment)item;
				else if (item is GPSStartBase_PosFragment)
					ParentActivity.PositionPanel = (GPSStartBase_PosFragment)item;
				else if (item is GPSStartBase_SystemFragment)
					ParentActivity.SystemPanel = (GPSStartBase_SystemFragment)item;
				else if (item is GPSStartBase_RoverFragment)
					ParentActivity.RoverPanel = (GPSStartBase_RoverFragment)item;
				else if (item is GPSStartBase_PageRTKPos)
					ParentActivity.RtkPanel = (GPSStartBase_PageRTKPos)item;
				return item;
			}

			/// <summary>
			/// Follows TabTitles, so CommonInit must run before the pager asks for the count.
			/// </summary>
			public override int Count
			{
				get
				{
					return ParentActivity.TabTitles.Length;
				}
			}

			/// <summary>
			/// The modulo keeps the index in range, for example position 7 with five titles reads
			/// title 2.
			/// </summary>
			public string GetTitle(int position)
			{
				return ParentActivity.TabTitles[position % ParentActivity.TabTitles.Length].ToUpper();
			}

			/// <summary>
			/// Every position gets the same table-defined visibility.
			/// </summary>
			public bool IsVisible(int position)
			{
				return Surveying.ConstantTable.GetInt(260069) != 0;
			}
		}
    }

}
