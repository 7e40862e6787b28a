/*
 * Runs the lifecycle of an Android activity that works with a TPS instrument. OnCreate loads item
 * names, sets the layout, reads the active page from the launching intent and builds the views.
 * OnResume and OnPause pair up sensor listeners, instrument event handlers and acquisition, so
 * each subscription made on resume is removed on pause. OnDestroy releases the CAD and map views,
 * the poll timer, the instrument's handlers and the four fragments. Bottom-bar clicks and activity
 * results are sent, by position or request code, to helper methods of the class, carrying point
 * attributes, selected measures, heights or prism settings back into the task.
 */
using System;

using Android.Widget;
using Android.OS;
using Android.Content;
using Android.App;
using Android.Hardware;
using Android.Runtime;
using Android.Support.V4.View;

using MIRITIA;
using MIRITIA.Cad;
using MIRITIA.Components;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.TPS;
using MIRITIA.Instruments.GPS;

using XPAD.MAP;
using XPAD.TPS;
using XPAD.Instruments;
using Surveying;

namespace XPAD.Cogo
{
	[Activity(Label = "TASK_COGO", ScreenOrientation = Android.Content.PM.ScreenOrientation.FullSensor, Icon = "@drawable/cogoinversaIcon",
	    Theme = "@style/Theme.EOM.OffTitlebarX", ConfigurationChanges = Android.Content.PM.ConfigChanges.Mcc | Android.Content.PM.ConfigChanges.Mnc |
	    Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden |
	    Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.Orientation |
	    Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Touchscreen)]
	public partial class COGO_InversaTPS : BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener, ISensorEventListener
	{
		public const string PARAM_MENUITEMINDEX = "_menuItemIndex";

		/// <summary>
		/// Bottom-bar positions; OnBarItemClicked switches on these values, so they have to match
		/// the order of the bar's items.
		/// </summary>
		private const short BarItemIndex0 	= 0;
		private const short BarItemIndex1 	= 1;
		private const short BarItemIndex2 		= 2;
		private const short BarItemIndex3 	= 3;
		private const short BarItemIndex4	 	= 4;
		private const short BarItemIndex5		= 5;

		private const short ParamIndex0			= 0;
		private const short ParamIndex1				= 1;
		private const short ParamIndex2		= 2;
		private const short ParamIndex3			= 3;
		private const int ConstIndex4	= 4;
		private const int ConstIndex5	= 5;
		private const int ConstIndex6		= 6;
		private const int ConstIndex7			= 7;
		private const int ConstIndex8			= 8;
		private const int ConstIndex9 = 9;

		internal LinearLayout RootLayout;
		LinearLayout ContentLayout;
		RelativeLayout MapContainer;
		LinearLayout ParamPanel;
		PanelLabelInput LabelInput;
		internal XCAD CadView;
		internal OsmMapViewer MapViewer;
		internal TPSPanel TpsPanel;
		Button MeasureButton, ConfirmButton;
		DistanceEdit HeightEdit;
		LinearLayout PosLayout;
		LinearLayout ResultLayout;
		internal LinearLayout ProgressLayout;
		internal ProgressBar LoadingIndicator;
		MIRITIA.Components.UI.eBubbleView bubbleView;

		internal string[] ItemNames;
		private CommandLineInvoker SurveyContext;
		internal TPSInstrument Instrument = null;
		internal int CurrentStep = BarItemIndex0;
		System.Timers.Timer pollTimer;
		bool IsPendingSave = false;
		bool IsBusy = false;
		public BubblePosition m_BubblePos;
		SensorManager Sensors;
		Sensor AccelerometerSensor;
		Sensor MagnetometerSensor;
		bool IsSensorRegistered = false;
        internal InversaRifTPSFragment RifFragment;
        internal InversaParamTPSFragment ParamFragment;
        internal InversaPosTPSFragment PosFragment;
        internal InversaResultTPSFragment ResultFragment;

        CadEntity CurrentMeasure;
        XYZPoint arcCenter;
        double arcRadius;
        double StartAngle;
        double EndAngle;
        bool arcClockwise;
        internal double ArcLength;
        internal bool IsInitialized;
        internal double DistanceValue;
        internal XYZPoint CurrentPoint;
        string ProjectName;
        bool IsSurveyMode;
        private CogoSettings SettingsState;
        private CogoPanelState PanelState;
        internal int ActivePage;
        internal XYZPoint CurrentPoint2;
        double PrismConstant;
        double PrismOffset;
        XDouble OptionalHeight;
        int PointCount;
        internal bool HasPoint;
        bool IsWindowActive;
        private static Action PendingAction;
        /// <summary>
        /// Request codes read from the resource table when the activity is constructed.
        /// OnActivityResult compares incoming codes against them in order, so if two were equal a
        /// reply would go to the first matching branch.
        /// </summary>
        private short PointRequestCode = (short)ResourceIds.GetInt(349242);
        internal short TopoRequestCode = (short)ResourceIds.GetInt(349246);
        internal short SurveyRequestCode = (short)ResourceIds.GetInt(349250);
        internal string[] ExtraNames = new string[ResourceIds.GetInt(349254)];

        /// <summary>
        /// The app-bar options passed to the base come from the resource table.
        /// </summary>
        public COGO_InversaTPS() : base((AppBarOptions)ResourceIds.GetInt(349258))
        {
        }
        protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			ItemNames = LanguageManager.LoadStrings(ResourceIds.GetInt(346718));

			SetContentView(ResourceIds.GetInt(346722));

			// The page comes from the launching intent and falls back to a resource-table value
			// when the extra is absent; it is read before InitializeViews runs.
			this.ActivePage = Intent.GetIntExtra(StringTable.GetString2(64246), ResourceIds.GetInt(346726));
			this.IsWindowActive = ResourceIds.GetInt(346730) != 0;

			InitializeViews();
		}
        protected override void OnDestroy()
		{
			this.IsWindowActive = ResourceIds.GetInt(346734) != 0;

			if (CadView != null)
				CadView.Dispose();

			if (MapViewer != null)
				MapViewer.Dispose();

			// Acquisition is stopped after the views are disposed and before the timer and
			// instrument are released.
			StopAcquisition(ResourceIds.GetInt(346738) != 0);

			// The Elapsed handler is detached before the timer is stopped, so later ticks no
			// longer call back into the destroyed activity.
			if (pollTimer != null) {
				pollTimer.Elapsed -= OnPollTimerElapsed;
				pollTimer.Stop();
				pollTimer.Dispose();
			}

			// A running measurement is stopped and both handlers are detached, so the instrument
			// keeps no callback into this activity; the manual read handler exists only on
			// TPS_Manual, which is why the cast is guarded by the profile ID check.
			if (Instrument != null) {
				if (Instrument.IsMeasuring)
					Instrument.StopMeasure();
				if (Instrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
					(Instrument as TPS_Manual).OnTPSReadMeasure -= OnManualReadMeasure;

				Instrument.OnTPSSearchingPrism -= OnSearchingPrism;
				Instrument.TPSProfile.UpdateProfile();
			}

			base.OnDestroy();

			// The fragments are disposed only after base.OnDestroy has run.
			if (RifFragment != null)
				RifFragment.Dispose();
			if (ParamFragment != null)
				ParamFragment.Dispose();
			if (PosFragment != null)
				PosFragment.Dispose();
			if (ResultFragment != null)
				ResultFragment.Dispose();
		}
        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
			// Only clicks from the bottom bar are handled; other toolbars and positions not listed
			// in the switch have no effect.
			if (sender == this.BottomBar) {
				switch(position) {
					case BarItemIndex0:
						ResetState();
						break;
					case BarItemIndex3:
						HandleMenuAction();
						break;
					case BarItemIndex4:
						ToggleMapView();
						break;
					case BarItemIndex1:
						StartStorePointActivity();
						break;
					case BarItemIndex2:
						StakeoutCurrentPoint();
						break;
					case BarItemIndex5:
						StopMeasure();
						break;
				}
			}
		}
        public override void OnBackPressed()
		{
			// The first Back press cancels an active measurement and keeps the activity open; a
			// later press, once the instrument is idle or absent, leaves as usual.
			if (Instrument != null)
			{
				if (Instrument.IsMeasuring)
				{
					Instrument.StopMeasure();
				}
				else
				{
					base.OnBackPressed();
				}
			}
			else
			{
				base.OnBackPressed();
			}
		}
		protected override void OnPause()
		{
			base.OnPause();

			// Removes the handlers added in OnResume, which keeps subscriptions balanced across
			// pause and resume so each instrument event reaches the activity once.
			if (Instrument != null)
			{
				if (Instrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
					(Instrument as TPS_Manual).OnTPSReadMeasure -= OnManualReadMeasure;

				Instrument.OnTPSSearchingPrism -= OnSearchingPrism;
			}

			//******************************
			// BubblePosition
			//******************************
			if (IsSensorRegistered || SurveyContext.SurveyConfig.CheckEBubble && (int)SurveyContext.SurveyConfig.SensorsMode == ResourceIds.GetInt(346742)) {
				// Since && binds tighter than ||, listeners are removed when a registration was
				// recorded, or when the bubble check is on with the matching sensor mode.
				Sensors.UnregisterListener(this, AccelerometerSensor);
				Sensors.UnregisterListener(this, MagnetometerSensor);
				IsSensorRegistered = ResourceIds.GetInt(346746) != 0;
			}

			// Acquisition always stops on pause; OnResume restarts it only on one page.
			StopAcquisition(ResourceIds.GetInt(346750) != 0);
		}
		protected override void OnResume() {
			base.OnResume();

			//******************************
			// BubblePosition
			//******************************
			IsSensorRegistered = ResourceIds.GetInt(346754) != 0;
			// The registered flag is first reset, then set again only when the bubble check is
			// enabled and the sensor mode matches the configured value.
			if (SurveyContext.SurveyConfig.CheckEBubble) {
				if ((int)SurveyContext.SurveyConfig.SensorsMode == ResourceIds.GetInt(346758)) {
					IsSensorRegistered = ResourceIds.GetInt(346762) != 0;
					bool accelerometerRegistered = Sensors.RegisterListener(this, AccelerometerSensor, (SensorDelay)ResourceIds.GetInt(346766));
					Sensors.RegisterListener(this, MagnetometerSensor, (SensorDelay)ResourceIds.GetInt(346770));
				}
			}

			// Acquisition restarts only when the current page equals the configured tab index, so
			// resuming on any other page leaves it stopped.
			int iPosTab = GetCurrentPage();
			if (iPosTab == ResourceIds.GetInt(346774))
				StartAcquisition();

			// Re-subscribes the handlers that OnPause removed.
			if (Instrument != null) {
				if (Instrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
					(Instrument as TPS_Manual).OnTPSReadMeasure += OnManualReadMeasure;
				Instrument.OnTPSSearchingPrism += OnSearchingPrism;
			}
		}
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) {
			base.OnActivityResult(requestCode, resultCode, data);

			if (requestCode == PointRequestCode)	{
				if ((int)resultCode == ResourceIds.GetInt(346778)) {
					// The point-selection reply carries the point's name, code, note and attributes;
					// each missing extra falls back to its configured default before SavePoint uses it.
					String pointName = data.GetStringExtra(StringTable.GetString2(969));
					String pointCode = data.GetStringExtra(StringTable.GetString2(982));
					String pointNote = data.GetStringExtra(StringTable.GetString2(995));
					bool applyAttributes = data.GetBooleanExtra(StringTable.GetString2(1008), ResourceIds.GetInt(346782) != 0);
					int layerIndex = data.GetIntExtra(StringTable.GetString2(1023), ResourceIds.GetInt(346786));
					short pointSymbol = data.GetShortExtra(StringTable.GetString2(1040), (short)ResourceIds.GetInt(346790));
					short colorIndex = data.GetShortExtra(StringTable.GetString2(1055), (short)ResourceIds.GetInt(346794));
					float symbolSize = data.GetFloatExtra(StringTable.GetString2(1072), ResourceIds.GetSingle(346798));
	
					SavePoint(pointName, pointCode, pointNote, applyAttributes, layerIndex, pointSymbol, colorIndex, symbolSize);
					return;
				}
			} else if (requestCode == TopoRequestCode && (int)resultCode == ResourceIds.GetInt(346802)) {
				// Takes the measure at the configured index when the temporary list is long
				// enough, zooms to show everything, then clears the list so the next reply starts
				// empty. A null or short list falls through without a change.
				if (SurveyContext.Survey.TempMeasList != null) {
					if (SurveyContext.Survey.TempMeasList.Count >= ResourceIds.GetInt(346806)) {
						CurrentMeasure = SurveyContext.Survey.TempMeasList[ResourceIds.GetInt(346810)];
						ZoomToAll();
						SurveyContext.Survey.TempMeasList.Clear();
						return;
					}
				}
			} else if (requestCode == SurveyRequestCode) {
				// The pending-save flag is read before the result code is checked, so it updates
				// even on a rejected reply. When there is no data it takes the same default as a
				// missing extra.
				IsPendingSave = data != null ? data.GetBooleanExtra(StringTable.GetString2(5823), ResourceIds.GetInt(346814) != 0) : ResourceIds.GetInt(346814) != 0;

				if ((int)resultCode == ResourceIds.GetInt(346818) && Instrument != null) {
					OnRefreshRequested();
					// The temporary measure is read and the list is cleared before a point is
					// built from its position and passed to ApplyPointSelection.
					var gm = (FieldbookMeasureTPS)SurveyContext.Survey.GetTmpMeasureObj(ResourceIds.GetInt(346822));
					SurveyContext.Survey.ClearTmpMeasureList();
					XPAD.Survey.TTopoPoint pt = new XPAD.Survey.TTopoPoint();
					pt.PointPosition = gm.PointPos;
					pt.XYZData = ResourceIds.GetInt(346826) != 0;
					ApplyPointSelection(pt);

					return;
				}
			} else {
				// The remaining request codes are configured values tested in turn, and each
				// matching branch returns.
				if (requestCode == ResourceIds.GetInt(346830)) {
					RefreshPanel();
					UpdatePanelEdmMode();
					return;
				}
				if (requestCode == ResourceIds.GetInt(346834) && (int)resultCode == ResourceIds.GetInt(346838)) {
					// Copies the edited target height into the instrument profile, then updates
					// the smart-pole antenna height and refreshes.
					Instrument.TPSProfile.TargetHeight = (float)HeightEdit.Value;
					MainActivity.AppActivity.SmartPoleManager.UpdateHAntennaGPS();
					OnRefreshRequested();
					return;
				}
				if (requestCode == ResourceIds.GetInt(346842)) {
					OnRefreshRequested();
					return;
				}
				if (requestCode == ResourceIds.GetInt(346846)) {
					if ((int)resultCode == ResourceIds.GetInt(346850)) {
						// Each prism setting is applied only when its paired boolean extra is set,
						// so one reply can change the constant, the offset and the optional height
						// independently before the measurement starts.
						if (data.GetBooleanExtra(StringTable.GetString2(1450), ResourceIds.GetInt(346854) != 0)) {
							PrismConstant = data.GetDoubleExtra(StringTable.GetString2(1459), ResourceIds.GetDouble(346858));
						}

						if (data.GetBooleanExtra(StringTable.GetString2(1466), ResourceIds.GetInt(346866) != 0)) {
							PrismOffset = data.GetDoubleExtra(StringTable.GetString2(1475), ResourceIds.GetDouble(346870));
						}

						if (data.GetBooleanExtra(StringTable.GetString2(1482), ResourceIds.GetInt(346878) != 0)) {
							OptionalHeight.Value = data.GetDoubleExtra(StringTable.GetString2(1491), ResourceIds.GetDouble(346882));
							// Marks the optional height as holding a value, so the stored number
							// counts from now on.
							OptionalHeight.IsValue = ResourceIds.GetInt(346890) != 0;
						}

						StartMeasure(ResourceIds.GetInt(346894) != 0);
						return;
					}
				} else if (requestCode == ResourceIds.GetInt(346898) && data != null) {
                    // A map-selection reply hands its data, the map viewer and the survey context
                    // to dlgSelectMap.
                    XPAD.MAP.dlgSelectMap.SetMap(data, MapViewer, SurveyContext);
				}
			}
		}
		public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
		{
			// Rotation is refreshed before the base handling. Orientation and screen-size changes
			// are declared in ConfigurationChanges, so the activity is not recreated and this is
			// where the bubble learns the new orientation.
			m_BubblePos.Rotation = MIRITIA.Core.Utils.GetSurfaceOrientation(this);
			base.OnConfigurationChanged(newConfig);
		}
	}
}
