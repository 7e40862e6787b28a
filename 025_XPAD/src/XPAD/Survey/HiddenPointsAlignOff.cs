/*
 * Runs a three-page wizard that places a hidden point beside the line joined by two reference
 * points that have GPS data. The user picks or GPS-measures the two points, enters distances
 * (typed or read from a connected laser distance meter), and sees the computed point on a map page
 * that shows the live GPS position. Fragment references shared through PointsPage, ParamPage and
 * ResultPage carry state between pages, and TabPageAdapter keeps them set. The bottom bar drives
 * navigation: validation runs when leaving the points page, and the geometry is computed each time
 * the result page is selected. From the result page, Next hands the point to StorePoint. Later
 * activity results save the point, an optional GIS record and a fieldbook entry.
 */
using System;
using System.Timers;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;

using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using XPAD.MAP;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.Laser;
using MIRITIA.Dialogs;
using Surveying;

namespace XPAD.Survey
{
    [Activity (Label = "HiddenPointsAlignOff" )]
    public partial class HiddenPointsAlignOff : BaseTabFormActivity,  ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
    {
    	public const string PARAM_CALIBRATE = "_calib";
		public const string PARAM_MEASUREPF = "_measurePF";

		/// <summary>
		/// Page indices, used as pager positions, fTabTitles slots and TabPageAdapter cases; their
		/// order is the order the wizard walks through.
		/// </summary>
		private const short MSP_POINTS_FRAGMENT = 0;
    	private const short MSP_PARAM_FRAGMENT = 1;
    	private const short MSP_RESULT_FRAGMENT = 2;

		/// <summary>
		/// Positions reported by the bottom bar follow the order of the AddButton calls in
		/// configureActivty, so position 2 is the third button added there.
		/// </summary>
		private const short BAR_BTN_BACK = 0;
		private const short BAR_BTN_NEXT = 1;
		private const short BAR_BTN_GPS = 2;

		private const short MEASURE_STEP_1 = 1;
		private const short MEASURE_STEP_2 = 2;
		private const short MEASURE_STEP_3 = 3;
    	
    	private string[] fTabTitles;
    	
    	/// <summary>
    	/// Compared in OnActivityResult to send a map-import result to dlgSelectMap; it starts at
    	/// -1.
    	/// </summary>
    	internal short MapRequestCode = -1;

		/// <summary>
		/// Null until TabPageAdapter creates or rebinds the fragment, which is why OnPageSelected
		/// and ConnectLaserDistoComplete test them before use.
		/// </summary>
		internal HiddenPointsAlignOff_PointsFragment	PointsPage = null;
		internal HiddenPointsAlignOff_ParamFragment	ParamPage = null;
		internal HiddenPointsAlignOff_ResultFragment	ResultPage = null;
		
		internal string[] LocalizedStrings = null;

		/// <summary>
		/// Read from the launching intent, refreshed from every topo-point search result, passed on
		/// to GPSSurveyPos and sent back by SetResultToKey.
		/// </summary>
		internal bool CalibrateMode = false;
		
		/// <summary>
		/// Set by ValidateAndSavePointSurvey to whether geographic coordinates were obtained for
		/// each projected point; they start true and stay true when no conversion is attempted.
		/// </summary>
		internal bool Point1HasGps = true;
		internal bool Point2HasGps = true;
		/// <summary>
		/// True only when both chosen points have local XYZ and a horizontal localization exists;
		/// then the points' own positions are stored and the fieldbook record is saved in edit
		/// state.
		/// </summary>
		internal bool UseXYZPositions = false;
		/// <summary>
		/// Chooses which projected candidate is stored: true picks Point1Projected (built with the
		/// positive side distance), false picks Point2Projected.
		/// </summary>
		internal bool UseLaserPosition = false;
		
		/// <summary>
		/// Receives the extra output of both DistSq2XY calls; the second call overwrites the first.
		/// </summary>
		internal XYPoint IntersectionPoint;
		internal XYZPoint Point1Projected;
		internal XYZPoint Point2Projected;
		/// <summary>
		/// Either taken from the selected points' PointPosition or filled through out parameters by
		/// the temporary coordinate converter in ValidateAndSavePointSurvey.
		/// </summary>
		internal XYZPoint Point1Position = new XYZPoint();
		internal XYZPoint Point2Position = new XYZPoint();
		internal GPSPosition Point1GPS = new GPSPosition();
		internal GPSPosition Point2GPS = new GPSPosition();
		/// <summary>
		/// GPS_HST_MEASURED unless the second distance is nonzero, then GPS_HST_ESTIMATED.
		/// </summary>
		internal int ReferenceOption;
		
		internal CommandLineInvoker	Document = null;
		internal GPSReceiver Gps = null;
		internal LaserDistoInstrument LaserDisto = null;
		/// <summary>
		/// Counts GPS-measured reference points: 0 fills the first input next, 1 the second, and 2
		/// means both are done.
		/// </summary>
		private int gpsPointIndex = 0;
		
		/// <summary>
		/// Set during OnDestroy so that a timer tick already queued returns before it touches the
		/// result page.
		/// </summary>
		private bool PauseOnPoints = false;
		
		/// <summary>
		/// Created on the first GPSStartPollTimer call and then stopped and restarted. Its Elapsed
		/// event runs off the UI thread.
		/// </summary>
		private System.Timers.Timer	GPSPollTimer = null;

		/// <summary>
		/// The point being stored. FieldBookGPSAlignOffK builds it, a confirmed duplicate from
		/// TempPointsList can replace it, InsertData saves it, and a new measurement clears it.
		/// </summary>
		private TTopoPoint	TopoPointSearched = null;
		/// <summary>
		/// Becomes true when a saved point name starts with "A_", and is returned as
		/// PARAM_SAVE_DONE.
		/// </summary>
		private bool activityResultOK = false;
		
		/// <summary>
		/// Cleared only in OnResume after a restart on the result page, so until then every poll
		/// start goes through MainActivity.StartFirstGPSPolling.
		/// </summary>
		private bool FirstGpsPolling = false;
		
		/// <summary>
		/// Tracks whether laserDistoPassiveMeasure is subscribed, so the handler is never added
		/// twice or removed when it was not added.
		/// </summary>
		private bool LaserRead = false;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			CalibrateMode = Intent.GetBooleanExtra(Const.PARAM_SKEY_PRESSED, false);
			activityResultOK = false;
			FirstGpsPolling = true;

			// The strings must be loaded before configureActivty, which indexes LocalizedStrings
			// for the title, tab captions and buttons.
			LocalizedStrings = LanguageManager.LoadStrings(Const.HIDDEN_POINTS_ALIGN_SCOPE_ID);

			// The layout must be in place before SetupScreenTab looks up the pager and indicator.
			SetContentView(Resource.Layout.MeasureSurveyPointLayout);
			
			configureActivty();
		}
		
		protected override void OnDestroy()
		{
			// The laser instrument is shared through MainActivity, so the handler is detached
			// before this activity goes away.
			if (LaserDisto != null)
			{
				if (LaserRead)
				{
					LaserDisto.OnPassiveMeasureData -= new OnLaserPassiveMeasureDataEventHandler(laserDistoPassiveMeasure);
				}
				
				// Copies the fourth distance field back into the instrument's height setting when
				// it differs. This needs ParamPage to exist at this point.
				if (LaserDisto.LaserDistoProfile.LaserDistoSettings.Height != ((DoubleEdit)ParamPage.FourthDistancePanel.EditComponent).Value)
				{
					LaserDisto.LaserDistoProfile.LaserDistoSettings.Height = ((DoubleEdit)ParamPage.FourthDistancePanel.EditComponent).Value;
				}
			}
		
			base.OnDestroy();
			
			// Set before the timer is detached so a tick already in flight bails out in
			// GPSPollTimer_Elapsed.
			PauseOnPoints = true;
			
			if (GPSPollTimer != null)
			{
				GPSPollTimer.Elapsed -= new ElapsedEventHandler(GPSPollTimer_Elapsed);
				GPSPollTimer.Stop();
				GPSPollTimer.Dispose();
			}

			if (PointsPage != null)
			{
				PointsPage.Dispose();
			}
			if (ParamPage != null)
			{
				ParamPage.Dispose();
			}
			if (ResultPage != null)
			{
				// Map markers are cleared before the fragment is disposed.
				ResultPage.ClearMarkers();
				ResultPage.Dispose();
			}
		}

		protected override void OnResume()
		{
			base.OnResume();

			// OnPause stopped polling, so returning to the result page restarts it; later starts
			// then use plain StartPolling.
			if (PageControl.CurrentItem == MSP_RESULT_FRAGMENT)
			{
				GPSStartPollTimer();
				FirstGpsPolling = false;
			}

			// Resubscribes to laser readings when the instrument is connected; LaserRead prevents
			// a second subscription when ConnectLaserDistoComplete already added one.
			if (LaserDisto != null)
			{
				if (LaserDisto.IsConnected)
				{
					if (!LaserRead)
					{
						LaserRead = true;
						LaserDisto.OnPassiveMeasureData += new OnLaserPassiveMeasureDataEventHandler(laserDistoPassiveMeasure);
					}
				}
			}
		}
		
		protected override void OnPause()
		{
			base.OnPause();
		
			// Stops both the timer and GPS polling while the activity is not visible.
			GPSStopPollTimer();
			
			if (LaserDisto != null)
			{
				if (LaserDisto.IsConnected)
				{
					if (LaserRead)
					{
						LaserDisto.OnPassiveMeasureData -= new OnLaserPassiveMeasureDataEventHandler(laserDistoPassiveMeasure);
						LaserRead = false;				
					}
				}
			}
		}

		protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			
			// Result of StartGpsSurvey. On OK the measured point is read from slot 0 of the
			// survey's temporary list, and the list is cleared so the next survey starts empty.
			// OnTopoPointResult may then chain into the survey for the second point.
			if (requestCode == Const.REQUEST_SEARCH_TOPOPOINT)
			{
				if (data != null)
				{
					// The flag is refreshed even when the search was cancelled, as long as data
					// came back.
					CalibrateMode = data.GetBooleanExtra(Const.PARAM_SKEY_PRESSED, false);
				}
				
				if (resultCode == Result.Ok)
				{	// Esiste gia' il punto --> effettuare la misura senza richiedere le coordinate
					TTopoPoint topoPoint = Document.Survey.GetTmpTopoPointObj(0);
					Document.Survey.ClearTmpTopoPointList();
					
					OnTopoPointResult(topoPoint);
				}
			}
			else if (requestCode == Const.REQUEST_CONFIRM_DIFFERENT_POINT && resultCode == Result.Ok)
			{	// Il punto da associare al punto esiste gia' in archivio, ma le coordinate sono diverse
				// inserisco un punto duplicato e associo al punto misurato il nuovo punto
				if (Document.Survey.TempPointsList.Count > 0)
				{	// Aggiungo il punto ed effettuo la misura
					// Only the first temporary point is used as the duplicate to save;
					// InsertGISData either opens the GIS editor or saves immediately.
					TopoPointSearched = Document.Survey.TempPointsList[0];
					Document.Survey.TempPointsList.Clear();

					InsertGISData(TopoPointSearched.PointCode);
				}
				
				// Asks whether to measure another point; ContinueMeasure either resets the wizard
				// or finishes the activity.
				Messages.MessageInformationYesNo(this, LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_MSG_PT_PRESENT], LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_MSG_INSERT_PT], new Messages.MessageProc(ContinueMeasure));
			}
			else if (requestCode == Const.REQUEST_INPUT_GIS_DATA && data != null)
			{
				// A missing GIS extra becomes an empty string, and InsertData finishes saving the
				// point and its fieldbook record.
				String s = data.GetStringExtra(Const.PARAM_GIS_DATA) ?? "";
				// Inserisco il valore GIS
				InsertData(s);
			}
			else if (requestCode == this.MapRequestCode && data != null)
			{	// Controllo se mi hanno appena importato una mappa
				// The imported map is applied to the result page's map view.
				dlgSelectMap.SetMap(data, ResultPage.mapView, Document);
			}
		}
		#region IOnBarListener implementation
		public void OnBarItemClicked (ToolBar sender, int position)
		{
			// Only bottom-bar events are handled; other toolbars are ignored.
			if (sender == BottomBar)
			{
				if (position == BAR_BTN_BACK) 
				{		// Back
					GoBackTab();
				}
				else if (position == BAR_BTN_NEXT)
				{
					int tabcrt = GetCurrentPageIndex();
					// On the last page Next stores the hidden point; on earlier pages it validates
					// and advances.
					if (tabcrt == MSP_RESULT_FRAGMENT)
					{
						FieldBookGPSAlignOffK();
					}
					else
					{
						GoAfterTab();
					}
				}
				else if (position == BAR_BTN_GPS)
				{
					StartGpsSurvey();
				}
			}
		}
		#endregion

		private void configureActivty()
		{
			PauseOnPoints = false;

			// Instruments and document are shared objects owned by MainActivity; LaserDisto may be
			// replaced again once the connection task finishes.
			Document = MainActivity.AppActivity.Document;
			Gps = MainActivity.AppActivity.Gps;
			LaserDisto = MainActivity.AppActivity.LaserDisto;
			
			TopoPointSearched = null;
			
			AppBar.Title = LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_SURVEY_CAPTION];
			
			// The length of this array sets both the adapter's page count and the pager's
			// offscreen limit.
			fTabTitles = new string[3];
			fTabTitles[MSP_POINTS_FRAGMENT] = LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_POINTS_PG_CAPTION];
			fTabTitles[MSP_PARAM_FRAGMENT] = LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_PARAM_PG_CAPTION];
			fTabTitles[MSP_RESULT_FRAGMENT] = LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_RESULT_PG_CAPTION];

			// Create The Footer Buttons
			BottomBar.AddButton(BottomBarButton.Back);
			BottomBar.AddButton(BottomBarButton.Next, "", ViewStates.Visible);
			// The K button starts hidden and is shown or hidden as the user moves between pages.
			BottomBar.AddButtonWithImage(Const.TOOLBAR_BTN_K, LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_BACK_BUTTON_K], ViewStates.Gone, Const.TOOLBAR_BTN_K_IMAGE);
			BottomBar.AddButton(BottomBarButton.Cancel, LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_BACK_BUTTON_CANCEL], Const.TOOLBAR_BTN_CANCEL_IMAGE);
			
			((ToolBar)BottomBar).RegisterBarListener((ToolBar.IOnBarListener)this);
				
			// The laser connection task starts before the pager exists, so its completion handler
			// has to cope with ParamPage still being null.
			SetGPSPositionDialog();

			SetupScreenTab();
		}
		
		/// <summary>
		/// Checks run in a fixed order and stop at the first failure, which focuses the offending
		/// input, shows a warning and returns false. The order is: both points chosen, both points
		/// with GPS data, then, for points that also have local XYZ under a horizontal localization
		/// and without RTCM 3.1, the local-to-geographic conversion must match the stored latitude,
		/// longitude and height within DOUBLE_MIN_PREC.
		/// </summary>
		private bool IsValidateOk()
		{
			bool validateok = true;
			
			if (PointsPage.firstPointInput.PointSelected == null)
			{
				validateok = false;
				PointsPage.firstPointInput.EditComponent.RequestFocus();
				Messages.MessageWarningOK(this, PointsPage.firstPointInput.Caption, LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_ERR_POINT_NOTFOUND]);
			}
			else if (PointsPage.secondPointInput.PointSelected == null)
			{
				validateok = false;
				PointsPage.secondPointInput.EditComponent.RequestFocus();
				Messages.MessageWarningOK(this, PointsPage.secondPointInput.Caption, LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_ERR_POINT_NOTFOUND]);
			}
			else if (!PointsPage.firstPointInput.PointSelected.GPSData)
			{
				validateok = false;
				PointsPage.firstPointInput.EditComponent.RequestFocus();
				Messages.MessageWarningOK(this, PointsPage.firstPointInput.Caption, LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_ERR_POINTWITHOUTGPS]);
			}
			else if (!PointsPage.secondPointInput.PointSelected.GPSData)
			{
				validateok = false;
				PointsPage.secondPointInput.EditComponent.RequestFocus();
				Messages.MessageWarningOK(this, PointsPage.secondPointInput.Caption, LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_ERR_POINTWITHOUTGPS]);
			}
			else if (PointsPage.firstPointInput.PointSelected.XYZData && Document.GpsStore.HasHorizontalLocalization() && !Gps.GPSProfile.RTKSettings.RTCM31)
			{
				double Lat, Lon, Height;

				Document.GpsStore.LocalToGeographic(PointsPage.firstPointInput.PointSelected.PointPosition.X, PointsPage.firstPointInput.PointSelected.PointPosition.Y, PointsPage.firstPointInput.PointSelected.PointPosition.Z, out Lat, out Lon, out Height);
				if (!Maths.SameValue(PointsPage.firstPointInput.PointSelected.PointGPSPosition.Latitude, Lat, Const.DOUBLE_MIN_PREC) || !Maths.SameValue(PointsPage.firstPointInput.PointSelected.PointGPSPosition.Longitude, Lon, Const.DOUBLE_MIN_PREC) || !Maths.SameValue(PointsPage.firstPointInput.PointSelected.PointGPSPosition.Height, Height, Const.DOUBLE_MIN_PREC))
				{		// La trasformazione ha un errore superiore alla soglia di sicurezza
					validateok = false;
					PointsPage.firstPointInput.EditComponent.RequestFocus();
					Messages.MessageWarningOK(this, PointsPage.firstPointInput.Caption, LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_ERR_TRANSFORM_ERR5CM]);
				}
			}
			// The second point's conversion check is a separate test run once everything above
			// passed, including when the first point had no XYZ.
			if (validateok && PointsPage.secondPointInput.PointSelected.XYZData)
			{
				if (Document.GpsStore.HasHorizontalLocalization() && !Gps.GPSProfile.RTKSettings.RTCM31)
				{
					double Lat, Lon, Height;
					Document.GpsStore.LocalToGeographic(PointsPage.secondPointInput.PointSelected.PointPosition.X, PointsPage.secondPointInput.PointSelected.PointPosition.Y, PointsPage.secondPointInput.PointSelected.PointPosition.Z, out Lat, out Lon, out Height);
					
					if (!Maths.SameValue(PointsPage.secondPointInput.PointSelected.PointGPSPosition.Latitude, Lat, Const.DOUBLE_MIN_PREC) || !Maths.SameValue(PointsPage.secondPointInput.PointSelected.PointGPSPosition.Longitude, Lon, Const.DOUBLE_MIN_PREC) || !Maths.SameValue(PointsPage.secondPointInput.PointSelected.PointGPSPosition.Height, Height, Const.DOUBLE_MIN_PREC))
					{		// La trasformazione ha un errore superiore alla soglia di sicurezza
						validateok = false;
						PointsPage.secondPointInput.EditComponent.RequestFocus();
						Messages.MessageWarningOK(this, PointsPage.secondPointInput.Caption, LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_ERR_TRANSFORM_ERR5CM]);
					}
				}
			}
			
			return validateok;
		}

		/// <summary>
		/// Works out local positions for both reference points, computes two candidate hidden
		/// points from the distance fields, converts them to geographic coordinates where possible,
		/// and frames the result map around all four points.
		/// </summary>
		private void ValidateAndSavePointSurvey()
		{
			CoordinateConverter2 myTransfPoint = null;
			
			// Without XYZ on both points or a horizontal localization, a temporary converter is
			// built with the first point's GPS position as its source at cartesian (0,0), and both
			// GPS positions are projected through it.
			if (!PointsPage.firstPointInput.PointSelected.XYZData || !PointsPage.secondPointInput.PointSelected.XYZData || !Document.GpsStore.HasHorizontalLocalization())
			{
				myTransfPoint = new CoordinateConverter2();
				myTransfPoint.Source.Name = PointsPage.firstPointInput.PointSelected.PointName;
				myTransfPoint.Source.GpsPosition = PointsPage.firstPointInput.PointSelected.PointGPSPosition;
				myTransfPoint.Source.IsValid = true;

				myTransfPoint.Source.Address = PointsPage.firstPointInput.PointSelected.PointName;
				myTransfPoint.Source.CartesianPosition.X = 0;
				myTransfPoint.Source.CartesianPosition.Y = 0;
				myTransfPoint.Source.CartesianPosition.Z.IsValue = false;
				myTransfPoint.Source.CartesianPosition.Z.Value = 0;

				myTransfPoint.savePoint();
				
				myTransfPoint.calculateSourceXY(PointsPage.firstPointInput.PointSelected.PointGPSPosition.Latitude, PointsPage.firstPointInput.PointSelected.PointGPSPosition.Longitude, PointsPage.firstPointInput.PointSelected.PointGPSPosition.Height, out Point1Position.X, out Point1Position.Y, out Point1Position.Z.Value);
				myTransfPoint.calculateSourceXY(PointsPage.secondPointInput.PointSelected.PointGPSPosition.Latitude, PointsPage.secondPointInput.PointSelected.PointGPSPosition.Longitude, PointsPage.secondPointInput.PointSelected.PointGPSPosition.Height, out Point2Position.X, out Point2Position.Y, out Point2Position.Z.Value);

				// Heights from the converter are always marked valid, so this branch always yields
				// projected heights.
				Point1Position.Z.IsValue = true;
				Point2Position.Z.IsValue = true;
				
				UseXYZPositions = false;
			}
			else
			{
				Point1Position = PointsPage.firstPointInput.PointSelected.PointPosition;
				Point2Position = PointsPage.secondPointInput.PointSelected.PointPosition;
				
				UseXYZPositions = true;
			}
			
			// Starts the map frame as the bounding box of the two reference points; it is widened
			// below by the projected points and then padded.
			RectangleD extent;
			extent.X1 = Math.Min(Point1Position.X, Point2Position.X);
			extent.X2 = Math.Max(Point1Position.X, Point2Position.X);
			extent.Y1 = Math.Min(Point1Position.Y, Point2Position.Y);
			extent.Y2 = Math.Max(Point1Position.Y, Point2Position.Y);
			
			Point1HasGps = true;
			Point2HasGps = true;
			
			Point1GPS.Reset();
			Point2GPS.Reset();
			
			ReferenceOption = XPDataConst.GPS_HST_MEASURED;
			
			// Any nonzero side distance marks the reference height as estimated rather than
			// measured.
			if (((DoubleEdit)ParamPage.SecondDistancePanel.EditComponent).Value != 0)
			{
				ReferenceOption = XPDataConst.GPS_HST_ESTIMATED;
			}

			// The two DistSq2XY calls differ only in the sign of the second distance: the positive
			// side fills Point1Projected and the negative side fills Point2Projected.
			if (ParamPage.ComboPanel.ComboComponent.SelectedItemPosition == 0)
			{	// Rotazione del primo punto nel punto della stazione totale
				Maths.DistSq2XY(Point1Position.X, Point1Position.Y, Point2Position.X, Point2Position.Y, ((DoubleEdit)ParamPage.FirstDistancePanel.EditComponent).Value, ((DoubleEdit)ParamPage.SecondDistancePanel.EditComponent).Value, out Point1Projected.X, out Point1Projected.Y, out IntersectionPoint.X, out IntersectionPoint.Y);
				Maths.DistSq2XY(Point1Position.X, Point1Position.Y, Point2Position.X, Point2Position.Y, ((DoubleEdit)ParamPage.FirstDistancePanel.EditComponent).Value, -((DoubleEdit)ParamPage.SecondDistancePanel.EditComponent).Value, out Point2Projected.X, out Point2Projected.Y, out IntersectionPoint.X, out IntersectionPoint.Y);
				
				// The height is the reference point's Z plus the third distance, for example
				// 250.00 + 1.50 = 251.50; an unknown Z is passed through unchanged and stays
				// marked invalid.
				if (Point1Position.Z.IsValue)
				{
					Point1Projected.Z.Value = Point1Position.Z.Value + ((DoubleEdit)ParamPage.ThirdDistancePanel.EditComponent).Value;					
				}
				else
				{
					Point1Projected.Z.Value = Point1Position.Z.Value;
				}
				
				Point1Projected.Z.IsValue = Point1Position.Z.IsValue;
			}
			else
			{	// Rotazione del secondo punto nel punto della stazione totale
				// With the second point as reference, the two points swap roles and the first
				// distance is negated; the side distance signs follow the same pattern as the
				// first branch.
				Maths.DistSq2XY(Point2Position.X, Point2Position.Y, Point1Position.X, Point1Position.Y, -((DoubleEdit)ParamPage.FirstDistancePanel.EditComponent).Value, ((DoubleEdit)ParamPage.SecondDistancePanel.EditComponent).Value, out Point1Projected.X, out Point1Projected.Y, out IntersectionPoint.X, out IntersectionPoint.Y);
				Maths.DistSq2XY(Point2Position.X, Point2Position.Y, Point1Position.X, Point1Position.Y, -((DoubleEdit)ParamPage.FirstDistancePanel.EditComponent).Value, -((DoubleEdit)ParamPage.SecondDistancePanel.EditComponent).Value, out Point2Projected.X, out Point2Projected.Y, out IntersectionPoint.X, out IntersectionPoint.Y);
				
				if (Point2Position.Z.IsValue)
				{
					Point1Projected.Z.Value = Point2Position.Z.Value + ((DoubleEdit)ParamPage.ThirdDistancePanel.EditComponent).Value;					
				}
				else
				{
					Point1Projected.Z.Value = Point2Position.Z.Value;
				}
				
				Point1Projected.Z.IsValue = Point2Position.Z.IsValue;
			}

			// Both candidates share the same height, so only one height has to be computed.
			Point2Projected.Z = Point1Projected.Z;

			extent.X1 = Math.Min(extent.X1, Point1Projected.X);
			extent.X2 = Math.Max(extent.X2, Point1Projected.X);
			extent.Y1 = Math.Min(extent.Y1, Point1Projected.Y);
			extent.Y2 = Math.Max(extent.Y2, Point1Projected.Y);

			extent.X1 = Math.Min(extent.X1, Point2Projected.X);
			extent.X2 = Math.Max(extent.X2, Point2Projected.X);
			extent.Y1 = Math.Min(extent.Y1, Point2Projected.Y);
			extent.Y2 = Math.Max(extent.Y2, Point2Projected.Y);

			// Stored XYZ positions go through the document's GpsStore, skipped under RTCM 3.1;
			// converter-based positions go back through the same temporary converter. Only
			// candidates with a valid Z are converted, and the others keep HasGps true with the
			// GPS positions reset.
			if (myTransfPoint == null)
			{
				if (!Gps.GPSProfile.RTKSettings.RTCM31)
				{
					if (Point1Projected.Z.IsValue)
					{
						Point1HasGps = Document.GpsStore.LocalToGeographic(Point1Projected.X, Point1Projected.Y, Point1Projected.Z, out Point1GPS.Latitude, out Point1GPS.Longitude, out Point1GPS.Height);
					}
					
					if (Point2Projected.Z.IsValue)
					{
						Point2HasGps = Document.GpsStore.LocalToGeographic(Point2Projected.X, Point2Projected.Y, Point2Projected.Z, out Point2GPS.Latitude, out Point2GPS.Longitude, out Point2GPS.Height);
					}
				}
			}
			else
			{
				if (Point1Projected.Z.IsValue)
				{
					Point1HasGps = myTransfPoint.calculateGNSXYZ(Point1Projected.X, Point1Projected.Y, Point1Projected.Z, out Point1GPS.Latitude, out Point1GPS.Longitude, out Point1GPS.Height);
				}
				
				if (Point2Projected.Z.IsValue)
				{
					Point2HasGps = myTransfPoint.calculateGNSXYZ(Point2Projected.X, Point2Projected.Y, Point2Projected.Z, out Point2GPS.Latitude, out Point2GPS.Longitude, out Point2GPS.Height);
				}
			}

			// Pads each axis by EXTENT_MARGIN_SCALE of its span on both sides; for example, X from
			// 100 to 140 with a scale of 0.1 becomes 96 to 144. A zero span gets no padding.
			double esp = Math.Abs(extent.X2 - extent.X1);
			extent.X1 = extent.X1 - (esp * Const.EXTENT_MARGIN_SCALE);
			extent.X2 = extent.X2 + (esp * Const.EXTENT_MARGIN_SCALE);

			esp = Math.Abs(extent.Y2 - extent.Y1);
			extent.Y1 = extent.Y1 - (esp * Const.EXTENT_MARGIN_SCALE);
			extent.Y2 = extent.Y2 + (esp * Const.EXTENT_MARGIN_SCALE);

			UseLaserPosition = true;
			
			ResultPage.SetCurrentView(extent);
		}
		
		/// <summary>
		/// Yes clears the stored point, reloads the points, restores default parameters and returns
		/// to the first page; any other answer ends the activity.
		/// </summary>
		public void ContinueMeasure(MIRITIA.Messages.DialogButton button)
		{
			if (button == Messages.DialogButton.Yes)
			{
				TopoPointSearched = null;
				PointsPage.ReloadPoints();
				ParamPage.ResetDefaults();
				Indicator.SetCurrentItem(MSP_POINTS_FRAGMENT);
			}
			else
			{
				SetResultToKey();
			}
		}
		
		/// <summary>
		/// Always returns Result.Ok, even when leaving from the first page with Back; the extras
		/// tell the caller whether calibration mode is on and whether a point was saved.
		/// </summary>
		private void SetResultToKey()
		{
			Intent i = new Intent();
			i.PutExtra(Const.PARAM_SKEY_PRESSED, CalibrateMode);
			i.PutExtra(Const.PARAM_SAVE_DONE, activityResultOK);
			SetResult(Result.Ok, i);
			Finish();
		}

		private void SetGPSPositionDialog()
		{
			// Faccio partire il thread che si connette al laserdisto
			WaitingDialogTask myGPSPositionDialog = new WaitingDialogTask(this, LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_WAIT_LASERDISTO], LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_GPSCONSTRAINED_PERFORM_OPERATION], new WaitingDialogTaskMainProc(ConnectLaserDisto), new ProgressDialogTaskCompleteProc(ConnectLaserDistoComplete));
			myGPSPositionDialog.Execute("");
		}

		/// <summary>
		/// Connecting may replace the shared instrument, so the field is re-read before reporting
		/// whether it is connected.
		/// </summary>
		public bool ConnectLaserDisto(WaitingDialogTaskUpdateMessage procUpdateMessage, params Java.Lang.String[] @params)
		{
			MainActivity.AppActivity.ConnectLaserDisto(null);
			this.LaserDisto = MainActivity.AppActivity.LaserDisto;
			
			if (this.LaserDisto != null)
			{
				return this.LaserDisto.IsConnected;
			}
			
			return false;
		}

		/// <summary>
		/// Subscribes once on a successful connection, then refreshes the parameter panels, which
		/// happens whether or not the connection succeeded.
		/// </summary>
		public void ConnectLaserDistoComplete(bool bResult)				
		{
			if (bResult)
			{
				if (LaserDisto != null)
				{
					if (LaserDisto.IsConnected)
					{
						if (!LaserRead)
						{
							LaserRead = true;
							LaserDisto.OnPassiveMeasureData += new OnLaserPassiveMeasureDataEventHandler(laserDistoPassiveMeasure);
						}
					}
				}
			}
			
			if (ParamPage != null)
				ParamPage.RefreshPanels(true);
		}

		/// <summary>
		/// Readings may arrive off the UI thread; they are applied only while the parameter page is
		/// showing, and the field updates are posted to the UI thread.
		/// </summary>
		private void laserDistoPassiveMeasure(XDouble measuredDistance, XDouble measuredInclination)
		{
			if (GetCurrentPageIndex() == MSP_PARAM_FRAGMENT)
			{
				RunOnUiThread(() => { mySetMeasuredValues(measuredDistance, measuredInclination); });
			}
		}
		
		/// <summary>
		/// Builds or reuses TopoPointSearched from the chosen projected candidate, gives it the
		/// next point name, makes it the only temporary topo point, and opens StorePoint in survey
		/// mode.
		/// </summary>
		private void FieldBookGPSAlignOffK()
		{
			if (TopoPointSearched == null)
			{
				TopoPointSearched = new TTopoPoint();
			}
			
			if (UseLaserPosition)
			{
				TopoPointSearched.GPSData = Point1HasGps;
				TopoPointSearched.PointGPSPosition = Point1GPS;
				TopoPointSearched.PointPosition = Point1Projected;
			}
			else
			{
				TopoPointSearched.GPSData = Point2HasGps;
				TopoPointSearched.PointGPSPosition = Point2GPS;
				TopoPointSearched.PointPosition = Point2Projected;
			}

			// The naming scheme depends on whether the survey is flagged IsCatastoTNBZ.
			if (Document.Survey.DatiStatistici.IsCatastoTNBZ)
			{
				TopoPointSearched.PointName = Document.NextPointName();
			}
			else
			{
				TopoPointSearched.PointName = Document.NextPointNameFromList3();
			}

			TopoPointSearched.PointType = XPDataConst.POINT_TYPE_OTHER;
			TopoPointSearched.SetRTCM31(Document.GpsStore);
			TopoPointSearched.XYZData = true;
			Intent i = new Intent(this, typeof(StorePoint));
			
			// Clearing first guarantees StorePoint finds this point alone at slot 0.
			Document.Survey.ClearTmpTopoPointList();
			Document.Survey.AddTmpTopoPointObj(TopoPointSearched);
			
			i.PutExtra(Const.PARAM_SURVEY, true);
			i.PutExtra(Const.PARAM_GNSS, false);
			i.PutExtra(Const.PARAM_ED_PNAME, TopoPointSearched.PointName);
			i.PutExtra(Const.PARAM_ED_PCODE, TopoPointSearched.PointCode);
			i.PutExtra(Const.PARAM_ED_PDESC, TopoPointSearched.PointDesc);
			i.PutExtra(Const.PARAM_NO_MODIFY_POINT, false);
			this.StartActivityForResult(i, Const.REQUEST_STORECOORD_FROM_HIDEPOINT);
		}

		/// <summary>
		/// The GIS editor opens only when the feature is licensed, the GIS library asks for input
		/// and the point has a nonempty code; its result comes back through OnActivityResult to
		/// InsertData. In every other case the point is saved immediately with empty GIS data.
		/// </summary>
		private void InsertGISData(string pointCode)
		{
			// Controllo se devo inserire il valore GIS
			bool toinput = false;
			
			if (LicenseManager.IsFeatureTen())
			{
				if (Document.LibraryGIS.InputGISData)
				{			
					if (pointCode.Length > 0)
					{
						Intent i = new Intent(this, typeof(XPAD.GIS.dlgEditGISData));
						i.PutExtra(Const.PARAM_GIS_CODE, pointCode);
						i.PutExtra(Const.PARAM_READ_ONLY, false);
						i.PutExtra(Const.PARAM_SKEY_PRESSED, false);
						StartActivityForResult(i, Const.REQUEST_INPUT_GIS_DATA);
						
						toinput = true;
					}
				}
			}
			
			if (!toinput)
			{
				InsertData("");
			}			
		}

		/// <summary>
		/// Saves the point, puts it first in the survey's point list and in
		/// GPSSurvey.lstHiddePoints, then writes a matching fieldbook record and remembers its name
		/// and code for the next point.
		/// </summary>
		private void InsertData(string GISData)
		{
			TopoPointSearched.GISData = GISData;
			TopoPointSearched.SaveWithSound(Document.Database);
			
			Document.Survey.TopoPoints.Insert(0, TopoPointSearched);
			GPSSurvey.lstHiddePoints.Add(TopoPointSearched);
			
			if (TopoPointSearched.PointName.IndexOf("A_") == 0)
			{
				activityResultOK = true;
			}

			FieldbookMeasureGPSAlignOffset myFieldbookMeasureGPSA = new FieldbookMeasureGPSAlignOffset();
			// The record is saved in insert state by default and in edit state when stored XYZ
			// positions were used.
			myFieldbookMeasureGPSA.State = MeasureGPSState.GPS_STATE_INSERT;

			if (UseXYZPositions)
			{
				myFieldbookMeasureGPSA.State = MeasureGPSState.GPS_STATE_EDIT;
			}

			myFieldbookMeasureGPSA.Distance = ((DoubleEdit)ParamPage.FirstDistancePanel.EditComponent).Value;

			// The sign of the horizontal offset follows the candidate chosen: positive for
			// Point1Projected and negative for Point2Projected, matching how the two were built.
			if (UseLaserPosition)
			{
				myFieldbookMeasureGPSA.HorizOffset = ((DoubleEdit)ParamPage.SecondDistancePanel.EditComponent).Value;
			}
			else
			{
				myFieldbookMeasureGPSA.HorizOffset = -((DoubleEdit)ParamPage.SecondDistancePanel.EditComponent).Value;
			}

			myFieldbookMeasureGPSA.LayerIndex = Document.CadConfig.LayerMeasures;

			myFieldbookMeasureGPSA.Point1GPSPos = PointsPage.firstPointInput.PointSelected.PointGPSPosition;
			myFieldbookMeasureGPSA.Point1ID = PointsPage.firstPointInput.PointSelected.DataFlags;
			myFieldbookMeasureGPSA.Point1Name = PointsPage.firstPointInput.PointSelected.PointName;
			
			// Local positions are recorded only in XYZ mode; otherwise only GPS positions and
			// identifiers describe the reference points.
			if (UseXYZPositions)
			{
				myFieldbookMeasureGPSA.Point1Pos = Point1Position;
			}
			
			myFieldbookMeasureGPSA.Point2GPSPos = PointsPage.secondPointInput.PointSelected.PointGPSPosition;
			myFieldbookMeasureGPSA.Point2ID = PointsPage.secondPointInput.PointSelected.DataFlags;
			myFieldbookMeasureGPSA.Point2Name = PointsPage.secondPointInput.PointSelected.PointName;
			
			if (UseXYZPositions)
			{
				myFieldbookMeasureGPSA.Point2Pos = Point2Position;
			}
			
			myFieldbookMeasureGPSA.PointCode = TopoPointSearched.PointCode;
			myFieldbookMeasureGPSA.PointDesc = TopoPointSearched.PointDesc;

			if (TopoPointSearched != null)
			{
				myFieldbookMeasureGPSA.PointID = TopoPointSearched.DataFlags;
			}

			myFieldbookMeasureGPSA.PointName = TopoPointSearched.PointName;
			
			if (UseLaserPosition)
			{
				if (UseXYZPositions)
				{
					myFieldbookMeasureGPSA.PointPos = Point1Projected;
				}
				
				// A GPS position is attached only when the conversion for that candidate
				// succeeded.
				if (Point1HasGps)
				{
					myFieldbookMeasureGPSA.PointGPSPos = Point1GPS;
				}
			}
			else
			{
				if (UseXYZPositions)
				{
					myFieldbookMeasureGPSA.PointPos = Point2Projected;
				}
				
				if (Point2HasGps)
				{
					myFieldbookMeasureGPSA.PointGPSPos = Point2GPS;
				}
			}
			
			// A blank third field records no vertical offset, with the value set to 0 and marked
			// absent, instead of a zero offset.
			if (!ParamPage.ThirdDistancePanel.EditComponent.IsBlankField)
			{
				myFieldbookMeasureGPSA.VertOffset.Value = ((DoubleEdit)ParamPage.ThirdDistancePanel.EditComponent).Value;
				myFieldbookMeasureGPSA.VertOffset.IsValue = true;
			}
			else
			{
				myFieldbookMeasureGPSA.VertOffset.Value = 0;
				myFieldbookMeasureGPSA.VertOffset.IsValue = false;
			}

			// Records whether the first point was the reference, matching combo index 0 in
			// ValidateAndSavePointSurvey.
			myFieldbookMeasureGPSA.ReferencePointFirst = ParamPage.ComboPanel.ComboComponent.SelectedItemPosition == 0;
			myFieldbookMeasureGPSA.RTKExtraSafe = Gps.GPSProfile.RTKSettings.UseRTKExtraSafe;

			myFieldbookMeasureGPSA.Save(Document.Database);

			// The record goes to the head of the in-memory fieldbook after it is saved to the
			// database.
			Document.Survey.Fieldbook.Insert(0, myFieldbookMeasureGPSA);

			if (TopoPointSearched != null)
			{
				// The last stored name is kept in a separate slot for IsCatastoTNBZ surveys; the
				// code is kept in either case.
				if (Document.Survey.DatiStatistici.IsCatastoTNBZ)
				{
					Document.LineStore.OtherMeasures.PointNameStoreCatasto = TopoPointSearched.PointName;
				}
				else
				{
					Document.LineStore.OtherMeasures.PointNameStore = TopoPointSearched.PointName;
				}

				Document.LineStore.OtherMeasures.PointCodeStore = TopoPointSearched.PointCode;
			}
		}

		/// <summary>
		/// Does nothing unless a GPS receiver is present and connected; the caption tells the user
		/// which reference point is being measured, based on gpsPointIndex.
		/// </summary>
		private void StartGpsSurvey()
		{
			if (Gps != null)
			{
				if (Gps.IsConnected)
				{
					Intent i = new Intent(this, typeof(GPSSurveyPos));
					
					if (Document.Survey.DatiStatistici.IsCatastoTNBZ)
					{
						i.PutExtra(Const.PARAM_POINT_NAME, Document.NextPointName());
					}
					else
					{
						i.PutExtra(Const.PARAM_POINT_NAME, Document.NextPointNameFromList4());
					}
					
					i.PutExtra(Const.PARAM_SKEY_PRESSED, CalibrateMode);
					i.PutExtra(Const.PARAM_HIDDEN_POINT, true);
					
					if (gpsPointIndex == 0)
					{
						i.PutExtra(Const.PARAM_CAPTION, LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_FIRST_POINT_CAPTION]);
					}
					else
					{
						i.PutExtra(Const.PARAM_CAPTION, LocalizedStrings[Const.HIDDEN_POINTS_ALIGN_SCOPE_ID_SECOND_POINT_CAPTION]);
					}
					
					StartActivityForResult(i, Const.REQUEST_SEARCH_TOPOPOINT);
				}
			}
		}

		/// <summary>
		/// After the first point is filled, the survey for the second point starts at once; once
		/// the index reaches 2, further results are ignored.
		/// </summary>
		private void OnTopoPointResult(TTopoPoint topoPoint)
		{
			if (gpsPointIndex == 0)
			{
				PointsPage.firstPointInput.PointSelected = topoPoint;
				gpsPointIndex += 1;
				StartGpsSurvey();
			}
			else if (gpsPointIndex == 1)
			{
				PointsPage.secondPointInput.PointSelected = topoPoint;
				gpsPointIndex = 2;
			}
		}
		
		/// <summary>
		/// Leaving the points page requires IsValidateOk. The page index is capped at the adapter
		/// count, so on the last page it stays put. Entering the parameter page refreshes its
		/// panels with false.
		/// </summary>
		private void GoAfterTab()
		{
			bool validated = true;
			int tab = GetCurrentPageIndex();
			
			if (tab == MSP_POINTS_FRAGMENT)
			{
				PointsPage.OnPause();
				validated = IsValidateOk();
			}
			else if (tab == MSP_PARAM_FRAGMENT)
			{
				ParamPage.OnPause();
			}

			if (validated)
			{
				((ToolBar)BottomBar).SetButtonVisibility(Const.TOOLBAR_BTN_K, ViewStates.Visible);
				
				if (tab + 1 < this.PageAdapter.Count)
				{
					tab += 1;
				}

				if (tab == MSP_PARAM_FRAGMENT)
				{
					ParamPage.RefreshPanels(false);
				}
				
				Indicator.SetCurrentItem(tab);
			}
		}
		
		/// <summary>
		/// Back on the first page ends the wizard through SetResultToKey; otherwise it steps back
		/// one page and hides the K button only on the first page.
		/// </summary>
		private void GoBackTab()
		{
			int tab = GetCurrentPageIndex();
			
			if (tab == MSP_POINTS_FRAGMENT)
			{
				SetResultToKey();
				return;
			}
			
			if (tab == MSP_PARAM_FRAGMENT)
			{
				ParamPage.OnPause();
			}
			
			if (tab > 0)
			{
				tab -= 1;
			}
			
			if (tab == 0)
			{
				((ToolBar)BottomBar).SetButtonVisibility(Const.TOOLBAR_BTN_K, ViewStates.Gone);
			}
			else
			{
				((ToolBar)BottomBar).SetButtonVisibility(Const.TOOLBAR_BTN_K, ViewStates.Visible);
			}
			
			Indicator.SetCurrentItem(tab);
		}

		private void SetupScreenTab()
		{
			// Swiping is disabled, so pages change only through the bar buttons and the indicator.
			// The offscreen limit equals the page count, which keeps all three fragments alive.
			PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
			PageControl = FindViewById<AdvanceViewPager>(Resource.Id.pager);
			PageControl.Adapter = PageAdapter;
			((AdvanceViewPager)PageControl).PagerEnabled = false;
			PageControl.OffscreenPageLimit = fTabTitles.Length;
			
			Indicator = FindViewById<TabPageIndicator>(Resource.Id.indicator);
			Indicator.SetViewPager(PageControl);
			((TabPageIndicator)Indicator).Visibility = ViewStates.Visible;
			((TabPageIndicator)Indicator).SetOnPageChangeListener(this);
		}
		
		/// <summary>
		/// Hands the pager the three fragments and keeps the activity's fragment fields pointing at
		/// the instances actually in use.
		/// </summary>
		public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
		{
			HiddenPointsAlignOff	fActivity;
			public TabPageAdapter (Android.Support.V4.App.FragmentManager fm, HiddenPointsAlignOff activity)
				: base (fm)
			{
				fActivity = activity;
			}
		
			public override Android.Support.V4.App.Fragment GetItem(int position)
			{
				Android.Support.V4.App.Fragment retVal = null;
		
				switch (position)
				{
					case MSP_POINTS_FRAGMENT:
						if (fActivity.PointsPage == null)
						{
							fActivity.PointsPage = new HiddenPointsAlignOff_PointsFragment(fActivity);
						}
						retVal= fActivity.PointsPage;
					break;
					
					case MSP_PARAM_FRAGMENT:
						if (fActivity.ParamPage == null)
						{
							fActivity.ParamPage = new HiddenPointsAlignOff_ParamFragment(fActivity);
						}
						retVal = fActivity.ParamPage;
					break;

					case MSP_RESULT_FRAGMENT:
						if (fActivity.ResultPage == null)
						{
							fActivity.ResultPage = new HiddenPointsAlignOff_ResultFragment(fActivity);
						}
						retVal = fActivity.ResultPage;
					break;

					default:
						retVal	= new Android.Support.V4.App.Fragment();
						break;
				}
				
				return retVal;
			}

			public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
			{
				// After recreation the pager reuses the existing fragments without calling GetItem.
				Java.Lang.Object item = base.InstantiateItem(container, position);

				// Rebinding by type keeps PointsPage, ParamPage and ResultPage on the instances
				// the pager shows, even when GetItem was never called.
				if (item is HiddenPointsAlignOff_PointsFragment)
					fActivity.PointsPage = (HiddenPointsAlignOff_PointsFragment)item;
				else if (item is HiddenPointsAlignOff_ParamFragment)
					fActivity.ParamPage = (HiddenPointsAlignOff_ParamFragment)item;
				else if (item is HiddenPointsAlignOff_ResultFragment)
					fActivity.ResultPage = (HiddenPointsAlignOff_ResultFragment)item;

				return item;
			}
		
			public override int Count
			{
				get
				{
					return fActivity.fTabTitles.Length;
				}
			}
			
			public string GetTitle(int position)
			{
				// The modulo keeps any position inside the titles array; titles are shown in upper
				// case.
				return fActivity.fTabTitles[position % fActivity.fTabTitles.Length].ToUpper();
			}
			
			public bool IsVisible(int position)
			{
				return true;
			}
		}
		#region OnPageChangeListener implementation
		/// <summary>
		/// Entering the result page loads it, recomputes the geometry from the current inputs and
		/// starts GPS polling; the other two pages stop polling and focus their first input.
		/// </summary>
		public void OnPageSelected (int iPage)
		{
			if (iPage == MSP_POINTS_FRAGMENT && PointsPage != null)
			{
				((ToolBar)BottomBar).SetButtonVisibility(Const.TOOLBAR_BTN_K, ViewStates.Gone);
				PointsPage.firstPointInput.EditComponent.RequestFocus();
				GPSStopPollTimer();
			}
			else if (iPage == MSP_PARAM_FRAGMENT && ParamPage != null)
			{
				ParamPage.FirstDistancePanel.EditComponent.RequestFocus();
				GPSStopPollTimer();
			}
			else if (iPage == MSP_RESULT_FRAGMENT && ResultPage != null)
			{
				ResultPage.Load();
				ValidateAndSavePointSurvey();
				GPSStartPollTimer();
			}
		}
		
		public void OnPageScrolled(int p0, float p1, int p2)
		{
		}
		
		public void OnPageScrollStateChanged(int p0)
		{
		}
		#endregion
		/// <summary>
		/// Reads the page from the indicator, while OnResume and the timer check
		/// PageControl.CurrentItem instead.
		/// </summary>
		internal int GetCurrentPageIndex()
		{
			return ((TabPageIndicator)this.Indicator).CurrentPage;
		}
		
		// Methods for timer event
		private void GPSStartPollTimer()
		{
			// The timer is created once, with its interval in milliseconds taken from the GPS
			// update frequency; later calls only restart it.
			if (GPSPollTimer == null)
			{
    			GPSPollTimer = new System.Timers.Timer();

				GPSPollTimer.Interval = this.Gps.GPSProfile.GPSSettings.UpdateFrequency;
    			GPSPollTimer.Elapsed += new ElapsedEventHandler(GPSPollTimer_Elapsed);
			}

			GPSPollTimer.Start();
			
			// The first start goes through MainActivity on the UI thread; later starts ask the
			// receiver directly for current-position polling.
			if (FirstGpsPolling)
			{
				RunOnUiThread(() => { MainActivity.AppActivity.StartFirstGPSPolling(this, null); });
			}
			else
			{	
				Gps.StartPolling((GPSPollingRequest)XPDataConst.GPS_POLLING_REQUEST_CURRENT_POSITION);
			}
		}

		private void GPSStopPollTimer()
		{
			// The timer is stopped but kept for reuse, and GPS polling is stopped even if the
			// timer was never created.
			if (GPSPollTimer != null)
			{
				GPSPollTimer.Stop();
			}
			
			Gps.StopPolling();
		}
		
		/// <summary>
		/// Runs on a timer thread. It skips work after OnDestroy or when the result page is not
		/// current, and posts the map update to the UI thread.
		/// </summary>
		private void GPSPollTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (PauseOnPoints)
			{
				return;
			}
			
			if (this.ResultPage != null)
			{
				if (PageControl.CurrentItem == MSP_RESULT_FRAGMENT)
				{
					RunOnUiThread(()=> { myUpdateListPostition(); });
				}
			}
		}
		
		// Methods for GPS/Laser Events
		private void myUpdateListPostition()
		{
			GPSPosition GPSPos;
			bool bCoords;
			XYZPoint Pos;

			// When a fix exists, the position is shown with a heading equal to the GPS direction
			// plus the store's DirectionOffset; otherwise the marker is hidden. KeepAlive is sent
			// on every tick either way.
			if (Gps.GPSData.GetPosition(out GPSPos, out bCoords, out Pos))
			{
				this.ResultPage.positionUpdateHandler(GPSPos, bCoords, Pos, Gps.GPSData.Direction + Document.GpsStore.DirectionOffset);
			}
			else
			{
				this.ResultPage.hidePositionHandler();
			}

			Gps.KeepAlive();	
		}

		/// <summary>
		/// A valid distance goes into whichever of the four fields has focus, and focus then moves
		/// to the next field in the cycle 1→2→3→4→1. When no field takes the distance, it goes into
		/// the first field, and the inclination plus the fourth field's value goes into the third
		/// field; for example, 0.80 + 1.60 gives 2.40.
		/// </summary>
		private void mySetMeasuredValues(XDouble measuredDistance, XDouble measuredInclination)
		{
			if (ParamPage.FirstDistancePanel.EditComponent.IsFocused && measuredDistance.IsValue)
			{
				((DoubleEdit)ParamPage.FirstDistancePanel.EditComponent).Value = measuredDistance.Value;
				ParamPage.SecondDistancePanel.EditComponent.RequestFocus();
				return;
			}
			
			if (ParamPage.SecondDistancePanel.EditComponent.IsFocused && measuredDistance.IsValue)
			{
				((DoubleEdit)ParamPage.SecondDistancePanel.EditComponent).Value = measuredDistance.Value;
				ParamPage.ThirdDistancePanel.EditComponent.RequestFocus();
				return;
			}
			
			if (ParamPage.ThirdDistancePanel.EditComponent.IsFocused && measuredDistance.IsValue)
			{
				((DoubleEdit)ParamPage.ThirdDistancePanel.EditComponent).Value = measuredDistance.Value;
				ParamPage.FourthDistancePanel.EditComponent.RequestFocus();
				return;
			}
			
			if (ParamPage.FourthDistancePanel.EditComponent.IsFocused && measuredDistance.IsValue)
			{
				((DoubleEdit)ParamPage.FourthDistancePanel.EditComponent).Value = measuredDistance.Value;
				ParamPage.FirstDistancePanel.EditComponent.RequestFocus();
				return;
			}
			
			if (measuredDistance.IsValue)
			{
				((DoubleEdit)ParamPage.FirstDistancePanel.EditComponent).Value = measuredDistance.Value;
			}
				
			if (measuredInclination.IsValue)
			{
				((DoubleEdit)ParamPage.ThirdDistancePanel.EditComponent).Value = measuredInclination.Value + ((DoubleEdit)ParamPage.FourthDistancePanel.EditComponent).Value;
			}
		}
	}
}
