/*
 * Runs an Android activity for a GPS-driven COGO task. OnCreate loads the localized strings and
 * the layout, then builds the controls. Bottom-toolbar clicks reset the survey, start a GPS
 * survey, store a point or start stakeout. OnActivityResult sends the result of each launched
 * screen, matched by request code, to the matching step: saving a point, taking a reference
 * entity, applying a surveyed point, updating antenna height, setting the map, calibrating or
 * connecting the bubble device. Compass sensors and GPS polling are started in OnResume and
 * stopped in OnPause and OnDestroy.
 */
using MIRITIA;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MIRITIA.Cad;
using MIRITIA.GMaps;
using Android.Content;
using Android.Support.V4.App;
using XPAD.GPS;
using XPAD.MAP;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.GPS;
using System.Timers;
using XPAD.Survey;
using MIRITIA.Instruments;
using MIRITIA.Dialogs;
using Android.Support.V4.View;
using Android.Hardware;
using Android.Graphics.Drawables;
using Android.Views.InputMethods;
using Surveying;

namespace XPAD.Cogo
{
    //CONSTANTI PER I MENU DEI TOPOGRAFICI



    [Android.App.Activity(Label = "TASK_COGO", ScreenOrientation = ScreenOrientation.FullSensor, Icon = "@drawable/cogoinversaIcon",
        Theme = "@style/Theme.EOM.OffTitlebarX", ConfigurationChanges = Android.Content.PM.ConfigChanges.Mcc | Android.Content.PM.ConfigChanges.Mnc |
        Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden |
        Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.Orientation |
        Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Touchscreen)]

	public partial class COGO_InversaGPS : MIRITIA.Components.UI.BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, Android.Support.V4.View.ViewPager.IOnPageChangeListener, Android.Hardware.ISensorEventListener
    {
		/// <summary>
		/// Intent extra key read in OnCreate into IntentMode; 0 is used when the caller did not
		/// supply it.
		/// </summary>
		public const  string PARAM_MENUITEMINDEX = "_menuItemIndex" ;

		private const short BarIndexFirst = 0;
		private const short BarIndexSecond = 1;
		private const short BarIndexThird = 2;
		private const short BarIndexFourth = 3;
		private const short BarIndexFifth = 4;
		private const short BarIndexSixth = 5;

		private const short PageIndexFirst = 0;
		private const short PageIndexSecond = 1;
		private const short PageIndexThird = 2;
		private const short PageIndexFourth = 3;
		private const int DefaultCountFive = 5;
		private const int DefaultSizeEight = 8;
		private const int DefaultLimitTen = 10;
		private const int DefaultWidthEleven = 11;

		/// <summary>
		/// Request code whose result carries point name, code, note and symbol settings that are
		/// passed to SavePoint.
		/// </summary>
		private short FirstRequestCode;
		internal short PointRequestCode;
		internal short GpsSurveyRequestCode;
        internal short MapRequestCode;
        internal string[] TabTitles;

        internal Android.Widget.LinearLayout MainLayout;
		private Android.Widget.LinearLayout ButtonPanel;
		private Android.Widget.RelativeLayout BottomPanelLayout;
		private Android.Widget.LinearLayout GpsPanelContainer;
		private MIRITIA.Components.UI.PanelLabelInput CoordinatesInput;
		internal MIRITIA.Cad.XCAD CadView;
		internal MIRITIA.GMaps.OsmMapViewer MapViewer;
		internal XPAD.GPS.GPSPanel GpsPanel;
		private Android.Widget.Button ActionButton;
        private Android.Widget.Button SecondaryButton;
        private Android.Widget.LinearLayout BubbleContainer;
		private Android.Widget.LinearLayout ButtonsContainer;
		internal Android.Widget.LinearLayout ProgressContainer;
		internal Android.Widget.ProgressBar LoadProgress;
		private MIRITIA.Components.UI.eBubbleView bubbleView;
        internal string[] FieldValues;
        /// <summary>
        /// Must be set before the activity resumes, since OnPause and OnResume read its
        /// SurveyConfig without a null check.
        /// </summary>
        private Surveying.CommandLineInvoker CurrentDocument;
        internal MIRITIA.Instruments.GPS.GPSReceiver GpsReceiver;
        internal int ModeIndex;

        private System.Timers.Timer PositionTimer;
        private bool KeepTmpPoints;
        public MIRITIA.Instruments.GPS.BubblePosition m_BubblePos;
        private SensorManager SensorService;

		private Sensor AccelerometerSensor;
		private Sensor MagneticSensor;

		/// <summary>
		/// Records whether sensor listeners were registered, so that OnPause unregisters them only
		/// when needed.
		/// </summary>
		private bool SensorsRegistered;

        internal InversaRifFragment RifFragment;
        internal InversaParamFragment ParamFragment;
        internal InversaPosFragment PosFragment;
        internal InversaResultFragment ResultFragment;

        /// <summary>
        /// Taken from the document selection when the point-picking screen returns, and then shown
        /// on the map.
        /// </summary>
        private Surveying.CadEntity ReferenceEntity;

        private MIRITIA.Core.XYZPoint arcCenter;
        private double arcRadius, StartAngle, EndAngle;
        private bool arcClockwise;

        internal double ReferenceLength;
        internal bool AutoSaveEnabled;
        internal double HorizontalDistance;
        internal MIRITIA.Core.XYZPoint CurrentPoint2;
        private string ActiveLabel;

        private COGO_InversaGPS.ConfigHolder Config;
        private COGO_InversaGPS.FailureCallback Results;
        internal int IntentMode;
        private XPAD.Survey.EBubbleClick BubbleConnector;
        /// <summary>
        /// Set when the bubble-connect request returns; OnResume restarts GPS polling only while
        /// this is set and a particular page is showing.
        /// </summary>
        private bool ConnectPending;

        /// <summary>
        /// Builds the base tab form with no app bar.
        /// </summary>
        public COGO_InversaGPS() : base(MIRITIA.Components.UI.AppBarOptions.None) { }

        protected override void OnCreate(Android.OS.Bundle bundle)
		{
			base.OnCreate(bundle);
			
			// Strings are loaded before the layout is set, so controls created afterwards can use
			// them.
			FieldValues = MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(343301));
			
            // Create your application here
			this.SetContentView(Resource.Layout.TaskSurveyCOGO);
			// IntentMode is read before InitializeControls runs.
			IntentMode = this.Intent.GetIntExtra(PARAM_MENUITEMINDEX, 0);

            InitializeControls();
		}
		/// <summary>
		/// Views are disposed first, then polling stops. The timer handler is detached before the
		/// timer is stopped and disposed, so a tick already queued does not reach OnPollingTick.
		/// The fragments are disposed after base.OnDestroy.
		/// </summary>
		protected override void OnDestroy()
		{
			if (CadView != null)
				CadView.Dispose();
			if (MapViewer != null)
				MapViewer.Dispose();
			StopGpsPolling(false);
            if(PositionTimer != null)
			{
                PositionTimer.Elapsed -= OnPollingTick;
                PositionTimer.Stop();
                PositionTimer.Dispose();
            }
            if(GpsReceiver != null)
			{
                // Stores the receiver's GPS profile state when the screen closes.
                GpsReceiver.GPSProfile.UpdateProfile();
            }

			base.OnDestroy();

            RifFragment?.Dispose();
            ParamFragment?.Dispose();
            PosFragment?.Dispose();
            ResultFragment?.Dispose();
        }

		/// <summary>
		/// Only clicks from BottomBar are handled, and positions 1 and 4 both start storing a
		/// point. Positions outside 0 to 4 do nothing.
		/// </summary>
		public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
		{
			if (sender == this.BottomBar)
			{
                switch (position)
                {
                    case 0:
						ResetSurvey();
						break;
                    case 3:
						StartGpsSurvey();
						break;
                    case 4:
						StartStorePoint();
						break;
                    case 1:
						StartStorePoint();
						break;
                    case 2:
						StartStakeout();
						break;
                }
			}
		}
        /// <summary>
        /// While a GPS measurement runs, Back only stops the measurement and keeps the screen open,
        /// so a second press is needed to leave.
        /// </summary>
        public override void OnBackPressed()
        {
			if (GpsReceiver != null)
			{
				if (GpsReceiver.GPSData.Measuring)
				{
					GpsReceiver.GPSData.StopMeasure();
					return;
				}
				base.OnBackPressed();
			}
            else
				base.OnBackPressed();
        }
        protected override void OnPause()
        {
			base.OnPause();
			// Unregisters when listeners were marked registered or when the config asks for
			// compass-only checking, so listeners do not outlive the pause.
			if (SensorsRegistered || (CurrentDocument.SurveyConfig.CheckEBubble && CurrentDocument.SurveyConfig.SensorsMode == MIRITIA.Instruments.GPS.TCheckSensorsMode.TR_COMPASS_ONLY))
			{
				SensorService.UnregisterListener(this, this.AccelerometerSensor);
				SensorService.UnregisterListener(this, this.MagneticSensor);

                SensorsRegistered = false;
			}
			StopGpsPolling(false);
		}
        protected override void OnResume()
        {
			base.OnResume();
			// Reset first, so the flag is true only when this resume registers the accelerometer
			// and magnetic listeners at normal rate.
			SensorsRegistered = false;
            if(CurrentDocument.SurveyConfig.CheckEBubble && CurrentDocument.SurveyConfig.SensorsMode == MIRITIA.Instruments.GPS.TCheckSensorsMode.TR_COMPASS_ONLY)
			{
				SensorsRegistered = true;
				var sensorSlowDelay = SensorDelay.Normal;
                var sensorRegistered = SensorService.RegisterListener(this, AccelerometerSensor, sensorSlowDelay);
                var sensorRegistered2 = SensorService.RegisterListener(this, MagneticSensor, sensorSlowDelay);
			}

            int index = GetCurrentPage();
			// Polling resumes only when a bubble connection was requested and the current page
			// matches the configured index.
			if(index == ResourceIds.GetInt(343349) && ConnectPending)
			{
                StartGpsPolling();
            }
		}

        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
			base.OnActivityResult(requestCode, resultCode, data);
			// Request codes are checked in turn, and each handled case returns right after its
			// work.
			if (requestCode == FirstRequestCode)
			{
				if ((int)resultCode == ResourceIds.GetInt(343353))
				{
					// Each extra is read by its key from StringTable, with its default taken from
					// ResourceIds when it is absent.
					string name = data.GetStringExtra(StringTable.GetString2(969));
					string code = data.GetStringExtra(StringTable.GetString2(982));
					string note = data.GetStringExtra(StringTable.GetString2(995));
					bool applyAttributes = data.GetBooleanExtra(StringTable.GetString2(1008), ResourceIds.GetInt(343357) != 0);
					int layerIndex = data.GetIntExtra(StringTable.GetString2(1023), ResourceIds.GetInt(343361));
					short pointSymbol = data.GetShortExtra(StringTable.GetString2(1040), (short)ResourceIds.GetInt(343365));
					short colorIndex = data.GetShortExtra(StringTable.GetString2(1055), (short)ResourceIds.GetInt(343369));
					float symbolSize = data.GetFloatExtra(StringTable.GetString2(1072), ResourceIds.GetSingle(343373));
					SavePoint(name, code, note, applyAttributes, layerIndex, pointSymbol, colorIndex, symbolSize);
					return;
				}
			}
			else if (requestCode == PointRequestCode && (int)resultCode == ResourceIds.GetInt(343377))
			{
				// The selection must exist and hold enough entities. The chosen entity is stored
				// and the selection is cleared, so it does not carry over to the next pick.
				if (CurrentDocument.Selection.SelectedEntities != null && CurrentDocument.Selection.SelectedEntities.Count >= ResourceIds.GetInt(343381))
				{
					ReferenceEntity = CurrentDocument.Selection.SelectedEntities[ResourceIds.GetInt(343385)];
					RefreshMapView();
					CurrentDocument.Selection.SelectedEntities.Clear();
					return;
				}
			}
			else if (requestCode == GpsSurveyRequestCode)
			{
				// When the result carries data, KeepTmpPoints is read from it whatever the result
				// code, before the code is checked.
				if (data != null)
					KeepTmpPoints = data.GetBooleanExtra(StringTable.GetString2(5823), ResourceIds.GetInt(343389) != 0);
				// Antenna height is refreshed before the temporary point is read. The temporary
				// list is cleared once that point is taken, and the point is then applied.
				if ((int)resultCode == ResourceIds.GetInt(343393) && GpsReceiver != null)
				{
					UpdateHAntenna();
					XPAD.Survey.TTopoPoint topoPoint = CurrentDocument.Survey.GetTmpTopoPointObj(ResourceIds.GetInt(343397));
					CurrentDocument.Survey.ClearTmpTopoPointList();
					ApplySelectedPoint(topoPoint);
					return;
				}
			}
			else
			{
				// These request codes are tested in order, and each matching branch handles the
				// result and stops.
				if (requestCode == ResourceIds.GetInt(343401) && (int)resultCode == ResourceIds.GetInt(343405))
				{
					UpdateHAntenna();
					return;
				}
				if (requestCode == MapRequestCode && data != null)
				{
					XPAD.MAP.dlgSelectMap.SetMap(data, MapViewer, CurrentDocument);
					return;
				}
				if (requestCode == ResourceIds.GetInt(343409))
				{
					OnExecuteCalibration(BubbleConnector);
					return;
				}
				if (requestCode == ResourceIds.GetInt(343413))
				{
					// The pending flag is set before connecting so that OnResume can restart
					// polling, and the waiting dialog runs RunWaitingTask and then calls
					// OnWaitingDone.
					ConnectPending = ResourceIds.GetInt(343417) != 0;
					BubbleConnector.ConnectDevice(this, new MIRITIA.Dialogs.WaitingDialogTaskMainProc(RunWaitingTask), new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(OnWaitingDone));
				}
			}
		}

        /// <summary>
        /// Orientation changes are declared in ConfigurationChanges, so the activity is kept and
        /// this method runs instead. The bubble rotation is updated to the new surface orientation
        /// before the base class handles the change.
        /// </summary>
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
			if (GpsReceiver != null)
			{
				GpsReceiver.GPSData.BubblePosition.Rotation = MIRITIA.Core.Utils.GetSurfaceOrientation(this);
			}
			base.OnConfigurationChanged(newConfig);
		}
    }
}
