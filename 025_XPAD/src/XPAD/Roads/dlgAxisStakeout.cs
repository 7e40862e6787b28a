/*
 * Runs the screen where the user picks a station, an offset and slopes on one road axis, then
 * starts a GPS or TPS stakeout screen for the resulting point. The nested pager adapter creates
 * the three tab fragments (station, offset, slope) and stores them back in the activity's fields,
 * and the activity reads their edit boxes whenever it builds a target point or draws a marker. A
 * CAD view under the tabs is redrawn through its regen and repaint events in plan, profile or
 * section mode, picked by three icon buttons. Results from the interval, station, measurement and
 * stakeout screens come back through OnActivityResult, which fills the tab fields or steps to the
 * next point. Request codes, page indexes, flags and drawing settings are mostly looked up through
 * ResourceIds rather than written as literals.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using Surveying;
using XPAD.Stakeout;
using XPAD.Survey;

namespace XPAD.Roads
	{
	[Activity(Label = "dlgAxisStakeout")]
	public class dlgAxisStakeout: BaseTabFormActivity, ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
		{
		/// <summary>
		/// Public extra-name strings for the axis index and the open-directly flag.
		/// </summary>
		public const string PARAM_AXIS_INDEX = "__axisIndex";
		public const string PARAM_OPEN_ACTIVITY = "__openActivity";
		
		/// <summary>
		/// Page positions used by the adapter and the bottom bar. Position ETABOFFSET holds the
		/// StationFragment and ETABCROSSSECTION holds the OffsetFragment.
		/// </summary>
		const int ETABOFFSET = 0;
		const int ETABCROSSSECTION = 1;
		/// <summary>
		/// Internal short codes numbered two to nine, visible to other types in the same assembly.
		/// </summary>
		internal const short ActionCodeTwo = 2;
		internal const short ActionCodeThree = 3; 
		internal const short ActionCodeFour = 4;
		internal const short ActionCodeFive = 5;
		internal const short ActionCodeSix = 6;
		internal const short ActionCodeSeven = 7;
		internal const short ActionCodeEight = 8;
		internal const short ActionCodeNine = 9;
	  
		private const short ACTIVITYADDOFFSET = 0;
		private const short ACTIVITYADDSTATION = 1;
		private const short ACTIVITYADDTPSMEASURE = 2;

		/// <summary>
		/// Compared with ViewMode, as are ProfileMode and SectionMode, to choose what the drawing
		/// renders. The three values must differ, or the if/else chains in this class always take
		/// the first matching branch.
		/// </summary>
		internal int PlanMode;

		/// <summary>
		/// The axis being staked, taken from the document's axis list at AxisIndex. It supplies
		/// plan and profile geometry and converts between coordinates and station/offset.
		/// </summary>
		public TAxis m_Axis;
		/// <summary>
		/// Last visible rectangle for each view mode. Each is saved after a regen and after a mode
		/// button press, so that ZoomToView and ZoomToSection can restore or recentre it.
		/// </summary>
		internal RectangleD PlanView;
		internal RectangleD ProfileView;
		internal RectangleD SectionView;
		/// <summary>
		/// Cross-section and surface shown in section mode. While either is null, section mode
		/// draws a plain vertical reference line instead, and taps do not pick vertices.
		/// </summary>
		internal TCrossSection CrossSection;
		internal TCrossSectionSurface CrossSectionSurface;

		/// <summary>
		/// Shared document of the main activity. It holds the axes, the survey settings, the
		/// temporary measurement lists and the CurrentCrossSection handed to the stakeout screens.
		/// </summary>
		public CommandLineInvoker m_doc;

		internal XCAD Drawing;
		
		/// <summary>
		/// Filled in lazily by TabPageAdapter.GetItem and null until the pager first asks for that
		/// page. The methods here that read their edit boxes depend on the pages already existing.
		/// </summary>
		internal StationFragment StationPage;
		internal OffsetFragment OffsetPage;
		internal SlopeFragment SlopePage;
		
		TextView layerTitle;
		LinearLayout layerPanel;
		internal int AxisIndex;
		/// <summary>
		/// Read from the launching intent. On the station page it decides whether the second
		/// bottom-bar button moves to another tab or launches stakeout at once.
		/// </summary>
		internal bool OpenedDirectly;
		/// <summary>
		/// Set when a stakeout screen returns the linked flag. It makes the first bottom-bar button
		/// on a later page relaunch stakeout, and it selects the request code and flag passed by
		/// btnGenerateClicked.
		/// </summary>
		bool bLinked;
		IconButton mBtgps;
		IconButton mBtruler;
		IconButton mBtcompass;
		internal int ViewMode;
		/// <summary>
		/// Starts from the survey configuration and is replaced by the flag returned with each
		/// measurement result.
		/// </summary>
		internal bool EBubbleEnabled;
		/// <summary>
		/// Its length is the page count reported by the adapter, so it must be sized before the
		/// pager is given the adapter.
		/// </summary>
		internal string[] PageTitles;
		/// <summary>
		/// Index of the cross-section vertex chosen by a tap on the drawing. The slope page reads
		/// it when ApplySegmentSlope is called.
		/// </summary>
		internal int SelectedVertexIndex;
		/// <summary>
		/// Axis point and direction used for the plan-view marker. The mark point lies at
		/// OriginPoint minus the offset along (cos AxisAngle, sin AxisAngle).
		/// </summary>
		internal XYPoint OriginPoint;
		internal double AxisAngle;
		/// <summary>
		/// Each XDouble pairs a value with an IsValue flag. When their flags are set, StoredOffset
		/// and StoredElevation override the offset page fields as that page is selected.
		/// FallbackElevation supplies the elevation when there is no cross-section and centres the
		/// profile zoom.
		/// </summary>
		internal XDouble MarkVisible;
		internal XDouble PerpendicularLength;
		internal XDouble StoredOffset;
		internal XDouble StoredElevation;
		internal XDouble FallbackElevation;
		/// <summary>
		/// One-shot flag. The first after-regen event switches to plan view and then clears it.
		/// </summary>
		bool blastLoc;
		internal string[] LocalizedStrings;
		internal int ProfileMode = ResourceIds.GetInt ( 24664 );
		internal int SectionMode = ResourceIds.GetInt ( 24668 );
		internal short IntervalRequest = ( short ) ResourceIds.GetInt ( 24672 );

		/// <summary>
		/// Passes the app-bar options, looked up through ResourceIds, to the tabbed base activity.
		/// </summary>
		public dlgAxisStakeout() : base ( ( AppBarOptions ) ResourceIds.GetInt ( 24676 ) )
			{
			}

		/// <summary>
		/// Order matters here. The layout must be set before any FindViewById call, and m_doc must
		/// be assigned before the axis lookup. InitializeTabLayout must also run before
		/// UpdateViewButtons, which reads the indicator's current page.
		/// </summary>
		protected override void OnCreate ( Bundle bundle )
			{
			base.OnCreate ( bundle );

			SetContentView ( ResourceIds.GetInt ( 23052 ) );

			LocalizedStrings = LanguageManager.LoadStrings ( ResourceIds.GetInt ( 23056 ) );

			BottomBar.AddButton ( ( BottomBarButton ) ResourceIds.GetInt ( 23060 ), ResourceIds.GetInt ( 23064 ) );
			BottomBar.AddButton ( ( BottomBarButton ) ResourceIds.GetInt ( 23068 ), ResourceIds.GetInt ( 23072 ) );
			BottomBar.AddButton ( ( BottomBarButton ) ResourceIds.GetInt ( 23076 ), ResourceIds.GetInt ( 23080 ) );

			BottomBar.RegisterBarListener ( this );

			AppBar.Title = LocalizedStrings[ResourceIds.GetInt ( 23084 )];

			// The axis list, settings and temporary measurements all come from this shared
			// document.
			m_doc = MainActivity.AppActivity.Document;
			blastLoc = ResourceIds.GetInt ( 23088 ) != 0;
			StoredOffset = new XDouble ( ResourceIds.GetDouble ( 23092 ), ResourceIds.GetInt ( 23100 ) != 0 );
			StoredElevation = new XDouble ( ResourceIds.GetDouble ( 23104 ), ResourceIds.GetInt ( 23112 ) != 0 );
			// The axis index and open-directly flag come from the intent, with ResourceIds
			// defaults when the extras are absent.
			AxisIndex = Intent.GetIntExtra ( StringTable.GetString2 ( 5711 ), ResourceIds.GetInt ( 23116 ) );
			OpenedDirectly = Intent.GetBooleanExtra ( StringTable.GetString2 ( 5734 ), ResourceIds.GetInt ( 23120 ) != 0 );

			m_Axis = ( TAxis ) m_doc.Axis[AxisIndex];
			layerTitle = FindViewById<TextView> ( ResourceIds.GetInt ( 23124 ) );
			layerTitle.Text = LocalizedStrings[ResourceIds.GetInt ( 23128 )];

			Drawing = FindViewById<XCAD> ( ResourceIds.GetInt ( 23132 ) );
			Drawing.SetSymbolsPath ( MainActivity.AppDataFolder + CommandLineInvoker.DataFolder );
			// Regen builds the geometry for the current mode. After-regen saves the view and
			// paints the markers, repaint redraws the markers, and a click selects a cross-section
			// vertex.
			Drawing.OnRegenDrawing += new System.EventHandler ( XCADOnRegendrawing );
			Drawing.OnAfterRegenDrawing += new System.EventHandler ( XCADOnAfterRegendrawing );
			Drawing.OnAfterRepaintDrawing += new System.EventHandler ( XCADOnAfterRepaintdrawing );
			Drawing.OnClick += new EventOnClick ( XCADOnClick );

			// Units and orientation are copied from the document's line store, so plan coordinates
			// appear as in the rest of the app.
			Drawing.DistanceUnits = MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit;
			Drawing.MapOrientation = MainActivity.AppActivity.Document.LineStore.CoordinateNames.CoordsOrientation;

			Drawing.CloseButton = ResourceIds.GetInt ( 23136 ) != 0;
			Drawing.UseUniqueColor = ResourceIds.GetInt ( 23140 ) != 0;
			Drawing.UseLinetypes = ResourceIds.GetInt ( 23144 ) != 0;
			Drawing.DisplayPointName = ResourceIds.GetInt ( 23148 ) != 0;
			Drawing.DisplayPointCode = ResourceIds.GetInt ( 23152 ) != 0;
			Drawing.DisplayPointElev = ResourceIds.GetInt ( 23156 ) != 0;
			Drawing.DisplayPointSymbol = ResourceIds.GetInt ( 23160 ) != 0;
			Drawing.DisplayPointDescription = ResourceIds.GetInt ( 23164 ) != 0;
			Drawing.LineWidthFactor = ResourceIds.GetInt ( 23168 );
			Drawing.HQDrawing = ResourceIds.GetInt ( 23172 ) != 0;
			Drawing.ZoomAllRecalcExtView = ResourceIds.GetInt ( 23176 ) != 0;
			// Starts without a cross-section, so section mode shows the fallback reference line
			// until one is available.
			CrossSection = null;
			CrossSectionSurface = null;
			EBubbleEnabled = m_doc.SurveyConfig.CheckEBubble;

			#region Botones inferiores

			// Builds the three view buttons under the drawing. They share one LayoutParams object
			// and therefore the same weight. GPS selects plan view, ruler selects profile view and
			// compass selects section view.
			layerPanel = FindViewById<LinearLayout> ( ResourceIds.GetInt ( 23180 ) );
			LinearLayout layer_buttons = FindViewById<LinearLayout> ( ResourceIds.GetInt ( 23184 ) );

			LinearLayout.LayoutParams param = new LinearLayout.LayoutParams ( ResourceIds.GetInt ( 23188 ), ResourceIds.GetInt ( 23192 ) ) { Weight = ResourceIds.GetSingle ( 23196 ) };
			mBtgps = new IconButton ( this, null, TalnoNo.Resource.Attribute.bottombar_ButtonStyle );
			mBtgps.SetBackgroundColor ( this.Resources.GetColor ( TalnoNo.Resource.Color.back_color_darkgray ) );
			mBtgps.SetPadding ( ResourceIds.GetInt ( 23200 ), ResourceIds.GetInt ( 23204 ), ResourceIds.GetInt ( 23208 ), ResourceIds.GetInt ( 23212 ) );
			mBtgps.Gravity = ( GravityFlags ) ResourceIds.GetInt ( 23216 );
			mBtgps.LayoutParameters = param;
			mBtgps.Click += btnSetViewGPS_Clicked;
			layer_buttons.AddView ( mBtgps );

			mBtruler = new IconButton ( this, null, TalnoNo.Resource.Attribute.bottombar_ButtonStyle );
			mBtruler.SetPadding ( ResourceIds.GetInt ( 23220 ), ResourceIds.GetInt ( 23224 ), ResourceIds.GetInt ( 23228 ), ResourceIds.GetInt ( 23232 ) );
			mBtruler.Gravity = ( GravityFlags ) ResourceIds.GetInt ( 23236 );
			mBtruler.LayoutParameters = param;
			mBtruler.Click += btnSetViewRuler_Clicked;
			layer_buttons.AddView ( mBtruler );

			mBtcompass = new IconButton ( this, null, TalnoNo.Resource.Attribute.bottombar_ButtonStyle );
			mBtcompass.SetPadding ( ResourceIds.GetInt ( 23240 ), ResourceIds.GetInt ( 23244 ), ResourceIds.GetInt ( 23248 ), ResourceIds.GetInt ( 23252 ) );
			mBtcompass.Gravity = ( GravityFlags ) ResourceIds.GetInt ( 23256 );
			mBtcompass.LayoutParameters = param;
			mBtcompass.Click += btnSetViewCompass_Clicked;
			layer_buttons.AddView ( mBtcompass );


			InitializeTabLayout ();

			// Only phones in portrait change the pager's layout weight. On tablets and in
			// landscape it stays as laid out.
			if ( MIRITIA.Core.Utils.IsTablet ( this ) == false ) {
				if ( MIRITIA.Core.Utils.IsLandscape ( this ) == false )
					( ( LinearLayout.LayoutParams ) PageControl.LayoutParameters ).Weight = ResourceIds.GetSingle ( 23260 );
				}

			#endregion

			// Opens in plan mode. UpdateViewButtons then highlights the matching button.
			ViewMode = PlanMode;
			UpdateViewButtons ();
			FallbackElevation = default ( XDouble );
			SelectedVertexIndex = ResourceIds.GetInt ( 23264 );
			}

		/// <summary>
		/// Dispatches on the request code. Every branch that reads extras first checks the result
		/// code and that data is not null, so a cancelled screen leaves the fields unchanged.
		/// </summary>
		protected override void OnActivityResult ( int requestCode, Android.App.Result resultCode, Intent data )
			{
			base.OnActivityResult ( requestCode, resultCode, data );
			// Interval dialog //
			if ( requestCode == IntervalRequest ) {
				if ( ( int ) resultCode == ResourceIds.GetInt ( 23268 ) && data != null ) {
					double interval = data.GetDoubleExtra ( StringTable.GetString2 ( 5763 ), ResourceIds.GetDouble ( 23272 ) );
					( ( DoubleEdit ) StationPage.m_edtInterval.EditComponent ).Value = interval;
					}
				}
			// A picked station is written into the station page's station box.
			if ( requestCode == ResourceIds.GetInt ( 23280 ) && ( int ) resultCode == ResourceIds.GetInt ( 23284 ) && data != null ) {
				double station = data.GetDoubleExtra ( StringTable.GetString2 ( 5782 ), ResourceIds.GetDouble ( 23288 ) );
				( ( DoubleEdit ) StationPage.m_edtStation.EditComponent ).Value = station;
				}
			// A topographic measurement: takes the temporary point from the survey, clears the
			// temporary list so it is not read again, and projects the point onto the axis.
			if ( requestCode == ResourceIds.GetInt ( 23296 ) && ( int ) resultCode == ResourceIds.GetInt ( 23300 ) && data != null ) {
				EBubbleEnabled = data.GetBooleanExtra ( StringTable.GetString2 ( 5823 ), ResourceIds.GetInt ( 23304 ) != 0 );

				TTopoPoint newTopoPoint = m_doc.Survey.GetTmpTopoPointObj ( ResourceIds.GetInt ( 23308 ) );
				m_doc.Survey.ClearTmpTopoPointList ();
				processCoordinates ( newTopoPoint.PointPosition );
				}
			// Same flow for a total-station measurement, whose temporary object is cast to
			// FieldbookMeasureTPS.
			if ( requestCode == ResourceIds.GetInt ( 23312 ) && ( int ) resultCode == ResourceIds.GetInt ( 23316 ) && data != null ) {
				EBubbleEnabled = data.GetBooleanExtra ( StringTable.GetString2 ( 5823 ), ResourceIds.GetInt ( 23320 ) != 0 );
				FieldbookMeasureTPS currentMeasurement = ( FieldbookMeasureTPS ) m_doc.Survey.GetTmpMeasureObj ( ResourceIds.GetInt ( 23324 ) );
				m_doc.Survey.ClearTmpMeasureList ();
				processCoordinates ( currentMeasurement.PointPos );
				}
			// Returning from this screen always drops the document's CurrentCrossSection. On
			// success it selects the surface (only above a minimum position) and fills the offset
			// and elevation boxes. Both offset boxes read the same extra key.
			if ( requestCode == ResourceIds.GetInt ( 23328 ) ) {
				m_doc.CurrentCrossSection = null;
				if ( ( int ) resultCode == ResourceIds.GetInt ( 23332 ) && data != null ) {
					int iPos = data.GetIntExtra ( StringTable.GetString2 ( 5836 ), ResourceIds.GetInt ( 23336 ) );
					if ( iPos > ResourceIds.GetInt ( 23340 ) ) {
						StationPage.m_cbSurface.ComboComponent.SetSelection ( iPos );
						}
					( ( DoubleEdit ) OffsetPage.m_edtOffset.EditComponent ).Value = data.GetFloatExtra ( StringTable.GetString2 ( 5881 ), ResourceIds.GetSingle ( 23344 ) );
					( ( DoubleEdit ) OffsetPage.m_edtOffsetTot.EditComponent ).Value = data.GetFloatExtra ( StringTable.GetString2 ( 5881 ), ResourceIds.GetSingle ( 23348 ) );
					( ( DoubleEdit ) OffsetPage.m_edtElevTot.EditComponent ).Value = data.GetFloatExtra ( StringTable.GetString2 ( 5924 ), ResourceIds.GetSingle ( 23352 ) );

					// Updates the StoredOffset and StoredElevation flags, which decide whether
					// OnPageSelected later overwrites the boxes just filled.
					StoredOffset.IsValue = ResourceIds.GetInt ( 23356 ) != 0;
					StoredElevation.IsValue = ResourceIds.GetInt ( 23360 ) != 0;
					}
				}
			else if ( requestCode == ResourceIds.GetInt ( 23364 ) || requestCode == ResourceIds.GetInt ( 23368 ) ) {
				m_doc.CurrentCrossSection = null;
				if ( ( int ) resultCode == ResourceIds.GetInt ( 23372 ) && data != null ) {
					bool linked = data.GetBooleanExtra ( StringTable.GetString2 ( 5967 ), ResourceIds.GetInt ( 23376 ) != 0 );
					if ( linked ) {
						bLinked = ResourceIds.GetInt ( 23380 ) != 0;
						( ( TabPageIndicator ) Indicator ).CurrentPage = ResourceIds.GetInt ( 23384 );
						}
					else {
						bLinked = ResourceIds.GetInt ( 23388 ) != 0;
						TStakeoutAxisNextPoint nextPoint = ( TStakeoutAxisNextPoint ) ResourceIds.GetInt ( 23392 );
						int iAction = data.GetIntExtra ( StringTable.GetString2 ( 5988 ), ResourceIds.GetInt ( 23396 ) );
						if ( iAction == ResourceIds.GetInt ( 23400 ) ) {
							nextPoint = ( TStakeoutAxisNextPoint ) ResourceIds.GetInt ( 23404 );
							}
						else if ( iAction == ResourceIds.GetInt ( 23408 ) ) {
							nextPoint = ( TStakeoutAxisNextPoint ) ResourceIds.GetInt ( 23412 );
							}
						else if ( iAction == ResourceIds.GetInt ( 23416 ) ) {
							nextPoint = ( TStakeoutAxisNextPoint ) ResourceIds.GetInt ( 23420 );
							}
						else if ( iAction == ResourceIds.GetInt ( 23424 ) ) {
							nextPoint = ( TStakeoutAxisNextPoint ) ResourceIds.GetInt ( 23428 );
							}
						GoToNextPoint ( nextPoint );
						}
					}
				}
			else if ( requestCode == ResourceIds.GetInt ( 23432 ) || requestCode == ResourceIds.GetInt ( 23436 ) ) {
				( ( TabPageIndicator ) Indicator ).CurrentPage = ResourceIds.GetInt ( 23440 );
				btnOKClicked ();
				}
			}
		// react to the return from stakeoutobject activities by selecting the proper page and tab
		public void GoToNextPoint ( TStakeoutAxisNextPoint nextpoint )
			{
			// Each known value selects a tab and then steps once: to the next or previous
			// cross-section vertex on the offset page, or up or down one interval on the station
			// page. Any other value does nothing.
			if ( ( int ) nextpoint == ResourceIds.GetInt ( 23444 ) ) {
				( ( TabPageIndicator ) Indicator ).CurrentPage = ResourceIds.GetInt ( 23448 );
				OffsetPage.OnNextVertexClick ( null, null );
				}
			else if ( ( int ) nextpoint == ResourceIds.GetInt ( 23452 ) ) {
				( ( TabPageIndicator ) Indicator ).CurrentPage = ResourceIds.GetInt ( 23456 );
				// Sets the station page's mode flag before stepping, so that IncreaseStation runs
				// with it.
				StationPage.IsPlanMode = ResourceIds.GetInt ( 23460 ) != 0;
				StationPage.IncreaseStation ();
				}
			else if ( ( int ) nextpoint == ResourceIds.GetInt ( 23464 ) ) {
				( ( TabPageIndicator ) Indicator ).CurrentPage = ResourceIds.GetInt ( 23468 );
				OffsetPage.OnPrevVertexClick ( StationPage.m_edtStation, null );
				}
			else if ( ( int ) nextpoint == ResourceIds.GetInt ( 23472 ) ) {
				( ( TabPageIndicator ) Indicator ).CurrentPage = ResourceIds.GetInt ( 23476 );
				StationPage.IsProfileMode = ResourceIds.GetInt ( 23480 ) != 0;
				StationPage.DecreaseStation ();
				}
			}

		/// <summary>
		/// Projects a measured position onto the axis. On success it writes the station and offset
		/// into the tab fields and keeps them for OnPageSelected. If the projection fails, nothing
		/// changes.
		/// </summary>
		private void processCoordinates ( XYZPoint pWhere )
			{
			double dStationX, dOffset;
			XYPoint xyPoint;
			THALElement eHALElement;
			if ( m_Axis.Position2StationOffset ( new XYPoint ( pWhere.X, pWhere.Y ), out dStationX, out dOffset, out xyPoint, out eHALElement ) ) {
				( ( DoubleEdit ) StationPage.m_edtStation.EditComponent ).Value = dStationX;
				if ( OffsetPage.m_edtOffsetTot != null ) {
					( ( DoubleEdit ) OffsetPage.m_edtOffsetTot.EditComponent ).Value = dOffset;
					}
				// Marks the offset as stored so that reopening the offset tab restores it, even
				// after a vertex has filled that box.
				StoredOffset.IsValue = ResourceIds.GetInt ( 23484 ) != 0;
				StoredOffset.Value = dOffset;

				// The elevation box is filled only when the point has a height. StoredElevation
				// still takes the Z pair unchanged, so its IsValue follows the measured point.
				if ( OffsetPage.m_edtElevTot != null && pWhere.Z.IsValue ) {
					( ( DoubleEdit ) OffsetPage.m_edtElevTot.EditComponent ).Value = pWhere.Z.Value;
					}
				StoredElevation = pWhere.Z;
				}
			}

		/// <summary>
		/// On one specific page, sets fixed icons and enabled states for all three buttons and
		/// stops. On the other pages it enables them and gives the active mode's button a coloured
		/// background: plan → GPS, profile → ruler, section → compass.
		/// </summary>
		private void UpdateViewButtons ()
			{
			if ( ( ( TabPageIndicator ) Indicator ).CurrentPage == ResourceIds.GetInt ( 23488 ) ) {
				mBtruler.SetCompoundDrawablesWithIntrinsicBounds ( ResourceIds.GetInt ( 23492 ), ResourceIds.GetInt ( 23496 ), ResourceIds.GetInt ( 23500 ), ResourceIds.GetInt ( 23504 ) );
				mBtruler.SetBackgroundColor ( Color.Transparent );
				mBtgps.Enabled = ResourceIds.GetInt ( 23508 ) != 0;
				mBtgps.SetCompoundDrawablesWithIntrinsicBounds ( ResourceIds.GetInt ( 23512 ), ResourceIds.GetInt ( 23516 ), ResourceIds.GetInt ( 23520 ), ResourceIds.GetInt ( 23524 ) );
				mBtgps.SetBackgroundColor ( Color.Transparent );
				mBtruler.Enabled = ResourceIds.GetInt ( 23528 ) != 0;
				mBtcompass.SetCompoundDrawablesWithIntrinsicBounds ( ResourceIds.GetInt ( 23532 ), ResourceIds.GetInt ( 23536 ), ResourceIds.GetInt ( 23540 ), ResourceIds.GetInt ( 23544 ) );
				mBtcompass.SetBackgroundColor ( Color.Transparent );
				mBtcompass.Enabled = ResourceIds.GetInt ( 23548 ) != 0;
				return;
				}

			mBtgps.Enabled = ResourceIds.GetInt ( 23552 ) != 0;
			mBtruler.Enabled = ResourceIds.GetInt ( 23556 ) != 0;
			mBtcompass.Enabled = ResourceIds.GetInt ( 23560 ) != 0;

			if ( ViewMode == PlanMode ) {
				mBtruler.SetCompoundDrawablesWithIntrinsicBounds ( ResourceIds.GetInt ( 23564 ), ResourceIds.GetInt ( 23568 ), ResourceIds.GetInt ( 23572 ), ResourceIds.GetInt ( 23576 ) );
				mBtruler.SetBackgroundColor ( Color.Transparent );
				mBtcompass.SetCompoundDrawablesWithIntrinsicBounds ( ResourceIds.GetInt ( 23580 ), ResourceIds.GetInt ( 23584 ), ResourceIds.GetInt ( 23588 ), ResourceIds.GetInt ( 23592 ) );
				mBtcompass.SetBackgroundColor ( Color.Transparent );
				mBtgps.SetCompoundDrawablesWithIntrinsicBounds ( ResourceIds.GetInt ( 23596 ), ResourceIds.GetInt ( 23600 ), ResourceIds.GetInt ( 23604 ), ResourceIds.GetInt ( 23608 ) );
				mBtgps.SetBackgroundColor ( Resources.GetColor ( ResourceIds.GetInt ( 23612 ) ) );
				}
			else if ( ViewMode == ProfileMode ) {
				mBtruler.SetCompoundDrawablesWithIntrinsicBounds ( ResourceIds.GetInt ( 23616 ), ResourceIds.GetInt ( 23620 ), ResourceIds.GetInt ( 23624 ), ResourceIds.GetInt ( 23628 ) );
				mBtruler.SetBackgroundColor ( Resources.GetColor ( ResourceIds.GetInt ( 23632 ) ) );
				mBtcompass.SetCompoundDrawablesWithIntrinsicBounds ( ResourceIds.GetInt ( 23636 ), ResourceIds.GetInt ( 23640 ), ResourceIds.GetInt ( 23644 ), ResourceIds.GetInt ( 23648 ) );
				mBtcompass.SetBackgroundColor ( Color.Transparent );
				mBtgps.SetCompoundDrawablesWithIntrinsicBounds ( ResourceIds.GetInt ( 23652 ), ResourceIds.GetInt ( 23656 ), ResourceIds.GetInt ( 23660 ), ResourceIds.GetInt ( 23664 ) );
				mBtgps.SetBackgroundColor ( Color.Transparent );
				}
			else if ( ViewMode == SectionMode ) {
				mBtruler.SetCompoundDrawablesWithIntrinsicBounds ( ResourceIds.GetInt ( 23668 ), ResourceIds.GetInt ( 23672 ), ResourceIds.GetInt ( 23676 ), ResourceIds.GetInt ( 23680 ) );
				mBtruler.SetBackgroundColor ( Color.Transparent );
				mBtcompass.SetCompoundDrawablesWithIntrinsicBounds ( ResourceIds.GetInt ( 23684 ), ResourceIds.GetInt ( 23688 ), ResourceIds.GetInt ( 23692 ), ResourceIds.GetInt ( 23696 ) );
				mBtcompass.SetBackgroundColor ( Resources.GetColor ( ResourceIds.GetInt ( 23700 ) ) );
				mBtgps.SetCompoundDrawablesWithIntrinsicBounds ( ResourceIds.GetInt ( 23704 ), ResourceIds.GetInt ( 23708 ), ResourceIds.GetInt ( 23712 ), ResourceIds.GetInt ( 23716 ) );
				mBtgps.SetBackgroundColor ( Color.Transparent );
				}
			}

		/// <summary>
		/// Handles only the bottom bar's two buttons, and the action depends on the current tab.
		/// </summary>
		public void OnBarItemClicked ( ToolBar sender, int position )
			{
			if ( sender == BottomBar ) {

				switch ( position ) {
					// On page ETABOFFSET, sets a result and closes the activity. On other pages it
					// moves to a tab, or, when bLinked is set, relaunches stakeout and then
					// updates bLinked.
					case 0:
						if ( ( ( TabPageIndicator ) Indicator ).CurrentPage == ETABOFFSET ) {
							SetResult ( ( Result ) ResourceIds.GetInt ( 23720 ) );
							Finish ();
							}
						else if ( ( ( TabPageIndicator ) Indicator ).CurrentPage == ResourceIds.GetInt ( 23724 ) ) {
							( ( TabPageIndicator ) Indicator ).CurrentPage = ResourceIds.GetInt ( 23728 );
							}
						else if ( ( ( TabPageIndicator ) Indicator ).CurrentPage == ResourceIds.GetInt ( 23732 ) ) {
							if ( bLinked ) {
								btnOKClicked ();
								bLinked = ResourceIds.GetInt ( 23736 ) != 0;
								}
							else {
								( ( TabPageIndicator ) Indicator ).CurrentPage = ResourceIds.GetInt ( 23740 );
								}
							}
						break;

					// Moves forward from page ETABOFFSET. From the next page it either moves again
					// (OpenedDirectly) or launches stakeout, and from the slope page it runs
					// btnGenerateClicked.
					case 1:
						if ( ( ( TabPageIndicator ) Indicator ).CurrentPage == ETABOFFSET ) {
							( ( TabPageIndicator ) Indicator ).CurrentPage = ResourceIds.GetInt ( 23744 ); 
							}
						else if ( ( ( TabPageIndicator ) Indicator ).CurrentPage == ResourceIds.GetInt ( 23748 ) ) {
							if ( OpenedDirectly ) {
								( ( TabPageIndicator ) Indicator ).CurrentPage = ResourceIds.GetInt ( 23752 );
								}
							else {
								btnOKClicked ();
								}
							}
						else if ( ( ( TabPageIndicator ) Indicator ).CurrentPage == ResourceIds.GetInt ( 23756 ) ) {
							btnGenerateClicked ();
							}
						break;
				}
				}
			}

		/// <summary>
		/// Hands the cross-section to the stakeout screen through the document and builds the
		/// intent. The GPS screen is used when a receiver is connected and the TPS screen
		/// otherwise.
		/// </summary>
		private void btnOKClicked ()
			{
			m_doc.CurrentCrossSection = CrossSection;
			Intent intent;
			if ( MainActivity.AppActivity.Gps != null ) {
				intent = new Intent ( this, typeof ( GPSStakeoutObject ) );
				}
			else {
				intent = new Intent ( this, typeof ( TPSStakeoutObject ) );
				}

			intent.PutExtra ( StringTable.GetString2 ( 445 ), ResourceIds.GetInt ( 23760 ) );
			intent.PutExtra ( StringTable.GetString2 ( 696 ), ResourceIds.GetInt ( 23764 ) );
			// Perpendicular length is converted from grid to ground. The offset and elevation
			// include the "add" boxes through getOffsetTot and getElevationToWorkOn.
			intent.PutExtra ( StringTable.GetString2 ( 897 ), m_doc.SurveyConfig.GridToGround ( PerpendicularLength.Value ) );
			intent.PutExtra ( StringTable.GetString2 ( 908 ), getOffsetTot );
			intent.PutExtra ( StringTable.GetString2 ( 923 ), getElevationToWorkOn );
			intent.PutExtra ( StringTable.GetString2 ( 6009 ), AxisIndex );
			// The target point from nextPointCoords is sent under two sets of keys, and
			// OriginPoint with the elevation box is sent as the current point.
			intent.PutExtra ( StringTable.GetString2 ( 6030 ), nextPointCoords.X );
			intent.PutExtra ( StringTable.GetString2 ( 6039 ), nextPointCoords.Y );
			intent.PutExtra ( StringTable.GetString2 ( 6048 ), nextPointCoords.Z.Value );
			intent.PutExtra ( StringTable.GetString2 ( 6063 ), nextPointCoords.Z.IsValue );
			intent.PutExtra ( StringTable.GetString2 ( 6076 ), currentPoint.X );
			intent.PutExtra ( StringTable.GetString2 ( 6085 ), currentPoint.Y );
			intent.PutExtra ( StringTable.GetString2 ( 6094 ), currentPoint.Z.Value );
			intent.PutExtra ( StringTable.GetString2 ( 6109 ), currentPoint.Z.IsValue );
			intent.PutExtra ( StringTable.GetString2 ( 6122 ), nextPointCoords.X );
			intent.PutExtra ( StringTable.GetString2 ( 6131 ), nextPointCoords.Y );
			intent.PutExtra ( StringTable.GetString2 ( 6140 ), nextPointCoords.Z.Value );
			intent.PutExtra ( StringTable.GetString2 ( 6155 ), nextPointCoords.Z.IsValue );
			// Boolean extra obtained by comparing the offset total with a threshold from
			// ResourceIds.
			intent.PutExtra ( StringTable.GetString2 ( 6168 ), ( !( getOffsetTot >= ResourceIds.GetDouble ( 23768 ) ) ? 1 : 0 ) == ResourceIds.GetInt ( 23776 ) );

			// Cut is sent as entered and fill is negated.
			if ( SlopePage != null ) {
				intent.PutExtra ( StringTable.GetString2 ( 6201 ), ( ( DoubleEdit ) SlopePage.m_edtCut.EditComponent ).Value );
				intent.PutExtra ( StringTable.GetString2 ( 6230 ), -( ( DoubleEdit ) SlopePage.m_edtFill.EditComponent ).Value );
				}
			// If neither a GPS receiver nor a TPS instrument is connected, the intent is built but
			// no screen is started.
			if ( MainActivity.AppActivity.Gps != null ) {
				StartActivityForResult ( intent, ResourceIds.GetInt ( 23780 ) );
				}
			else if ( MainActivity.AppActivity.TpsInstrument != null ) {
				StartActivityForResult ( intent, ResourceIds.GetInt ( 23784 ) );
				}

			}

		/// <summary>
		/// Same extras as btnOKClicked, plus the linked flag.
		/// </summary>
		private void btnGenerateClicked ()
			{
			m_doc.CurrentCrossSection = CrossSection;
			Intent intent;
			if ( MainActivity.AppActivity.Gps != null ) {
				intent = new Intent ( this, typeof ( GPSStakeoutObject ) );
				}
			else {
				intent = new Intent ( this, typeof ( TPSStakeoutObject ) );
				}

			intent.PutExtra ( StringTable.GetString2 ( 445 ), ResourceIds.GetInt ( 23788 ) );
			intent.PutExtra ( StringTable.GetString2 ( 696 ), ResourceIds.GetInt ( 23792 ) );
			intent.PutExtra ( StringTable.GetString2 ( 897 ), m_doc.SurveyConfig.GridToGround ( PerpendicularLength.Value ) );
			intent.PutExtra ( StringTable.GetString2 ( 908 ), getOffsetTot );
			intent.PutExtra ( StringTable.GetString2 ( 923 ), getElevationToWorkOn );
			intent.PutExtra ( StringTable.GetString2 ( 6009 ), AxisIndex );
			intent.PutExtra ( StringTable.GetString2 ( 6030 ), nextPointCoords.X );
			intent.PutExtra ( StringTable.GetString2 ( 6039 ), nextPointCoords.Y );
			intent.PutExtra ( StringTable.GetString2 ( 6048 ), nextPointCoords.Z.Value );
			intent.PutExtra ( StringTable.GetString2 ( 6063 ), nextPointCoords.Z.IsValue );
			intent.PutExtra ( StringTable.GetString2 ( 6076 ), currentPoint.X );
			intent.PutExtra ( StringTable.GetString2 ( 6085 ), currentPoint.Y );
			intent.PutExtra ( StringTable.GetString2 ( 6094 ), currentPoint.Z.Value );
			intent.PutExtra ( StringTable.GetString2 ( 6109 ), currentPoint.Z.IsValue );
			intent.PutExtra ( StringTable.GetString2 ( 6122 ), nextPointCoords.X );
			intent.PutExtra ( StringTable.GetString2 ( 6131 ), nextPointCoords.Y );
			intent.PutExtra ( StringTable.GetString2 ( 6140 ), nextPointCoords.Z.Value );
			intent.PutExtra ( StringTable.GetString2 ( 6155 ), nextPointCoords.Z.IsValue );

			if ( bLinked ) {
				intent.PutExtra ( StringTable.GetString2 ( 6261 ), ResourceIds.GetInt ( 23796 ) != 0 );
				}
			else {
				intent.PutExtra ( StringTable.GetString2 ( 6261 ), ResourceIds.GetInt ( 23800 ) != 0 );
				}

			intent.PutExtra ( StringTable.GetString2 ( 6168 ), ( !( getOffsetTot >= ResourceIds.GetDouble ( 23804 ) ) ? 1 : 0 ) == ResourceIds.GetInt ( 23812 ) );

			if ( SlopePage != null ) {
				intent.PutExtra ( StringTable.GetString2 ( 6201 ), ( ( DoubleEdit ) SlopePage.m_edtCut.EditComponent ).Value );
				intent.PutExtra ( StringTable.GetString2 ( 6230 ), -( ( DoubleEdit ) SlopePage.m_edtFill.EditComponent ).Value );
				}

			// The request code depends on both bLinked and the connected instrument, so the code
			// that comes back chooses which OnActivityResult branch handles the return.
			if ( bLinked ) {
				if ( MainActivity.AppActivity.Gps != null ) {
					StartActivityForResult ( intent, ResourceIds.GetInt ( 23816 ) );
					}
				else if ( MainActivity.AppActivity.TpsInstrument != null ) {
					StartActivityForResult ( intent, ResourceIds.GetInt ( 23820 ) );
					}
				}
			else {
				if ( MainActivity.AppActivity.Gps != null ) {
					StartActivityForResult ( intent, ResourceIds.GetInt ( 23824 ) );
					}
				else if ( MainActivity.AppActivity.TpsInstrument != null ) {
					StartActivityForResult ( intent, ResourceIds.GetInt ( 23828 ) );
					}
				}

			}

		/// <summary>
		/// PageTitles must be filled before the adapter is attached, because Count reads its
		/// length. The indicator is bound to the pager and reports page changes to this activity.
		/// </summary>
		private void InitializeTabLayout ()
			{
			PageTitles = new String[ResourceIds.GetInt ( 23832 )];
			PageTitles[ResourceIds.GetInt ( 23836 )] = LocalizedStrings[ResourceIds.GetInt ( 23840 )];
			PageTitles[ResourceIds.GetInt ( 23844 )] = LocalizedStrings[ResourceIds.GetInt ( 23848 )];
			PageTitles[ResourceIds.GetInt ( 23852 )] = LocalizedStrings[ResourceIds.GetInt ( 23856 )];

			PageAdapter = new TabPageAdapter ( SupportFragmentManager, this );

			PageControl = FindViewById<AdvanceViewPager> ( ResourceIds.GetInt ( 23860 ) );
			PageControl.Adapter = PageAdapter;

			( ( AdvanceViewPager ) PageControl ).PagerEnabled = ResourceIds.GetInt ( 23864 ) != 0;
			( ( AdvanceViewPager ) PageControl ).OffscreenPageLimit = ResourceIds.GetInt ( 23868 );

			Indicator = FindViewById<TabPageIndicator> ( ResourceIds.GetInt ( 23872 ) );
			Indicator.SetViewPager ( PageControl );
			( ( TabPageIndicator ) Indicator ).Visibility = ( ViewStates ) ResourceIds.GetInt ( 23876 );
			( ( TabPageIndicator ) Indicator ).SetOnPageChangeListener ( this );
			}

		/// <summary>
		/// Page 0 shows the layer buttons and redraws. The offset page picks the surface, switches
		/// to section mode and fills its fields. The slope page switches to section mode and zooms.
		/// Every page ends with ZoomAll.
		/// </summary>
		public void OnPageSelected ( int iPage )
			{
			if ( iPage == 0 ) { // station tab
				layerPanel.Visibility = ( ViewStates ) ResourceIds.GetInt ( 23880 );
				UpdateViewButtons ();
				Drawing.Regen ();
				}
			else if ( iPage == ResourceIds.GetInt ( 23884 ) ) {
				// The surface is taken from the station page's combo only when it is enabled, has
				// enough items and a cross-section exists. Otherwise section mode draws the
				// fallback line.
				if ( StationPage.m_cbSurface.Enabled && StationPage.m_cbSurface.ComboComponent.Items.Length > ResourceIds.GetInt ( 23888 ) && CrossSection != null ) {
					CrossSectionSurface = CrossSection.Surfaces[StationPage.m_cbSurface.ComboComponent.SelectedItemPosition];
					}
				else {
					CrossSectionSurface = null;
					}

				layerPanel.Visibility = ( ViewStates ) ResourceIds.GetInt ( 23892 );
				ViewMode = SectionMode;
				UpdateViewButtons ();
				Drawing.Regen ();
				// Fill order sets precedence, because later writes win: the current vertex first,
				// then StoredOffset and StoredElevation, then FallbackElevation when there is no
				// cross-section. For example, a vertex at elevation 12.0 with a stored elevation
				// of 12.4 shows 12.4.
				if ( CrossSection != null && CrossSectionSurface != null ) {
					TCrossSectionSurfaceVertex verter = OffsetPage.GetCurrentVertex ();
					if ( verter != null ) {
						( ( DoubleEdit ) OffsetPage.m_edtOffsetTot.EditComponent ).Value = verter.X;
						( ( DoubleEdit ) OffsetPage.m_edtOffset.EditComponent ).Value = verter.X;
						( ( DoubleEdit ) OffsetPage.m_edtElevTot.EditComponent ).Value = verter.Y;
						}
					}
				else {
					( ( DoubleEdit ) OffsetPage.m_edtOffset.EditComponent ).Value = ResourceIds.GetDouble ( 23896 );
					}

				if ( StoredOffset.IsValue ) {
					( ( DoubleEdit ) OffsetPage.m_edtOffset.EditComponent ).Value = StoredOffset.Value;
					}
				if ( StoredElevation.IsValue ) {
					( ( DoubleEdit ) OffsetPage.m_edtElevTot.EditComponent ).Value = StoredElevation.Value;
					}
				if ( CrossSection == null && FallbackElevation.IsValue ) {
					( ( DoubleEdit ) OffsetPage.m_edtElevTot.EditComponent ).Value = FallbackElevation.Value;
					}
				}
			else if ( iPage == ResourceIds.GetInt ( 23904 ) ) {
				ViewMode = SectionMode;
				UpdateViewButtons ();
				Drawing.Regen ();
				Drawing.ZoomAll ( ResourceIds.GetInt ( 23908 ) != 0 );
				if ( MIRITIA.Core.Utils.IsTablet ( this ) == false ) {
					if ( MIRITIA.Core.Utils.IsLandscape ( this ) == false )
						( ( LinearLayout.LayoutParams ) PageControl.LayoutParameters ).Weight = ResourceIds.GetSingle ( 23912 );
					}
				}
			if ( iPage == ResourceIds.GetInt ( 23916 ) || iPage == 0 ) {
				if ( MIRITIA.Core.Utils.IsTablet ( this ) == false ) {
					if ( MIRITIA.Core.Utils.IsLandscape ( this ) == false )
						( ( LinearLayout.LayoutParams ) PageControl.LayoutParameters ).Weight = ResourceIds.GetSingle ( 23920 );
					}
				}
			Drawing.ZoomAll ( ResourceIds.GetInt ( 23924 ) != 0 );
			}
		/// <summary>
		/// Required by the page-change interface and left empty.
		/// </summary>
		public void OnPageScrolled ( int p0, float p1, int p2 ) { }
		public void OnPageScrollStateChanged ( int p0 ) { }

		/// <summary>
		/// Plan mode uses the document's coordinate orientation. The profile and section handlers
		/// below set a fixed orientation instead. Each handler saves the resulting view for later
		/// zooms.
		/// </summary>
		private void btnSetViewGPS_Clicked ( object sender, System.EventArgs e )
			{
			ViewMode = PlanMode;
			Drawing.RatioXY = ResourceIds.GetInt ( 23928 );
			Drawing.MapOrientation = m_doc.LineStore.CoordinateNames.CoordsOrientation;
			UpdateViewButtons ();
			ZoomToView ();
			PlanView = Drawing.GetCurrentView ();
			}

		private void btnSetViewRuler_Clicked ( object sender, System.EventArgs e )
			{
			ViewMode = ProfileMode;
			Drawing.RatioXY = ResourceIds.GetInt ( 23932 );
			Drawing.MapOrientation = ( CoordinatesOrientation ) ResourceIds.GetInt ( 23936 );
			UpdateViewButtons ();
			ZoomToView ();
			ProfileView = Drawing.GetCurrentView ();
			}

		private void btnSetViewCompass_Clicked ( object sender, System.EventArgs e )
			{
			ViewMode = SectionMode;
			Drawing.RatioXY = ResourceIds.GetInt ( 23940 );
			Drawing.MapOrientation = ( CoordinatesOrientation ) ResourceIds.GetInt ( 23944 );
			UpdateViewButtons ();
			ZoomToView ();
			SectionView = Drawing.GetCurrentView ();
			}

		/// <summary>
		/// Builds the drawing's geometry for the current mode. The overlay markers are painted
		/// separately in XCADOnAfterRepaintdrawing.
		/// </summary>
		private void XCADOnRegendrawing ( object sender, EventArgs eventArgs )
			{
			if ( m_Axis != null ) {
				double dmin, dmax;
				List<CadEntity> arCADElements = new List<CadEntity> ();

				Drawing.ZoomAllRecalcExtView = ResourceIds.GetInt ( 23948 ) != 0;
				if ( ViewMode == PlanMode ) {
					Drawing.RatioXY = ResourceIds.GetInt ( 23952 );
					m_Axis.Regen ( Drawing, arCADElements );
					// Draws a short tick across the axis at OriginPoint. Its half-length is a
					// fixed dp size converted to drawing units, so it keeps the same screen size
					// at any zoom.
					if ( PerpendicularLength.IsValue ) {
						double rx = Drawing.Pixel2Drawing ( Drawing.DpToPixel ( ResourceIds.GetSingle ( 23956 ) ) );
						Drawing.DrawLine ( OriginPoint.X - rx * Math.Cos ( AxisAngle ), OriginPoint.Y - rx * Math.Sin ( AxisAngle ), ResourceIds.GetDouble ( 23960 ), OriginPoint.X + rx * Math.Cos ( AxisAngle ), OriginPoint.Y + rx * Math.Sin ( AxisAngle ), ResourceIds.GetDouble ( 23968 ), ( short ) ResourceIds.GetInt ( 23976 ), ( short ) ResourceIds.GetInt ( 23980 ), ( short ) ResourceIds.GetInt ( 23984 ), ResourceIds.GetSingle ( 23988 ), ( DrawingMode ) ResourceIds.GetInt ( 23992 ) );
						}
					}
				else if ( ViewMode == ProfileMode ) {
					Drawing.RatioXY = ResourceIds.GetInt ( 23996 );
					// RegenVAL returns an elevation range, but dmax and dmin are then replaced by
					// the drawing Y of two screen corners, so the vertical line at x =
					// PerpendicularLength.Value spans the visible height.
					m_Axis.RegenVAL ( Drawing, arCADElements, out dmin, out dmax );
					double x1, x2, y2;
					Drawing.Screen2Drawing ( ResourceIds.GetInt ( 24000 ), ResourceIds.GetInt ( 24004 ), out x1, out dmax, out y2 );
					Drawing.Screen2Drawing ( Drawing.Width, Drawing.Height, out x2, out dmin, out y2 );
					if ( ( dmin < dmax ) && PerpendicularLength.IsValue ) {
						Drawing.DrawLine ( PerpendicularLength.Value, dmin, ResourceIds.GetDouble ( 24008 ), PerpendicularLength.Value, dmax, ResourceIds.GetDouble ( 24016 ), ( short ) ResourceIds.GetInt ( 24024 ), ( short ) ResourceIds.GetInt ( 24028 ), ( short ) ResourceIds.GetInt ( 24032 ), ResourceIds.GetSingle ( 24036 ), ( DrawingMode ) ResourceIds.GetInt ( 24040 ) );
						}
					}
				else if ( ViewMode == SectionMode ) {
					// With no section or surface, a vertical reference line is drawn over the full
					// height of the current view.
					if ( CrossSection != null && CrossSectionSurface != null ) {
						Drawing.RatioXY = ResourceIds.GetInt ( 24044 );
						CrossSection.DrawXSecView ( Drawing, CrossSectionSurface, ResourceIds.GetInt ( 24048 ) != 0 );
						}
					else {
						RectangleD rectToDraw = Drawing.GetCurrentView ();
						Drawing.DrawLine ( ResourceIds.GetDouble ( 24052 ), rectToDraw.Y2, ResourceIds.GetDouble ( 24060 ), ResourceIds.GetDouble ( 24068 ), rectToDraw.Y1, ResourceIds.GetDouble ( 24076 ), ( short ) ResourceIds.GetInt ( 24084 ), ( short ) ResourceIds.GetInt ( 24088 ), ( short ) ResourceIds.GetInt ( 24092 ), ResourceIds.GetSingle ( 24096 ), ( DrawingMode ) ResourceIds.GetInt ( 24100 ) );
						}
					// Draws the two slope arrows from the target point. Example: total 4, add 0.5,
					// sign +1 gives offsettot 4.5. If 4.5 exceeds the threshold, dlenmark becomes
					// 4.5, and with cut 0.5 the left arrow end rises 2.25.
					if ( ( ( TabPageIndicator ) Indicator ).CurrentPage == ResourceIds.GetInt ( 24104 ) ) {
						int iMarkerDirection = Math.Sign ( ( ( DoubleEdit ) OffsetPage.m_edtOffsetTot.EditComponent ).Value );
						if ( iMarkerDirection == 0 ) {
							iMarkerDirection = ResourceIds.GetInt ( 24108 );
							}
						double dlenmark = ResourceIds.GetInt ( 24112 ) * iMarkerDirection;
						double offsettot = ( ( DoubleEdit ) OffsetPage.m_edtOffsetTot.EditComponent ).Value + ( ( DoubleEdit ) OffsetPage.m_edtOffsetAdd.EditComponent ).Value * iMarkerDirection;
						double elevtot = ( ( DoubleEdit ) OffsetPage.m_edtElevTot.EditComponent ).Value + ( ( DoubleEdit ) OffsetPage.m_edtElevAdd.EditComponent ).Value;
						if ( Math.Abs ( offsettot ) > ResourceIds.GetDouble ( 24116 ) ) {
							dlenmark = offsettot;
							}
						double leftlen = Math.Abs ( dlenmark ) * ( ( DoubleEdit ) SlopePage.m_edtCut.EditComponent ).Value;
						double rightlen = - Math.Abs ( dlenmark ) * ( ( DoubleEdit ) SlopePage.m_edtFill.EditComponent ).Value;
						Drawing.DrawLineWithArrow ( offsettot, elevtot, ResourceIds.GetDouble ( 24124 ), offsettot + dlenmark, elevtot + leftlen, ResourceIds.GetDouble ( 24132 ), ( short ) ResourceIds.GetInt ( 24140 ), ( short ) ResourceIds.GetInt ( 24144 ), ( short ) ResourceIds.GetInt ( 24148 ), ResourceIds.GetSingle ( 24152 ), ( DrawingMode ) ResourceIds.GetInt ( 24156 ) );
						Drawing.DrawLineWithArrow ( offsettot, elevtot, ResourceIds.GetDouble ( 24160 ), offsettot + dlenmark, elevtot + rightlen, ResourceIds.GetDouble ( 24168 ), ( short ) ResourceIds.GetInt ( 24176 ), ( short ) ResourceIds.GetInt ( 24180 ), ( short ) ResourceIds.GetInt ( 24184 ), ResourceIds.GetSingle ( 24188 ), ( DrawingMode ) ResourceIds.GetInt ( 24192 ) );
						}
					}
				}
			}
		/// <summary>
		/// Paints the overlays first, then stores the new view in the rectangle of the active mode.
		/// The first call also switches to plan view through blastLoc.
		/// </summary>
		private void XCADOnAfterRegendrawing ( object sender, EventArgs eventArgs )
			{
			XCADOnAfterRepaintdrawing ( sender, eventArgs );
			if ( ViewMode == PlanMode ) {
				PlanView = Drawing.GetCurrentView ();
				}
			else if ( ViewMode == ProfileMode ) {
				ProfileView = Drawing.GetCurrentView ();
				}
			else if ( ViewMode == SectionMode ) {
				SectionView = Drawing.GetCurrentView ();
				}

			if ( blastLoc ) {
				blastLoc = ResourceIds.GetInt ( 24196 ) != 0;
				btnSetViewGPS_Clicked ( mBtgps, EventArgs.Empty );
				}
			}
		/// <summary>
		/// Paints the target markers over the drawing without rebuilding the geometry.
		/// </summary>
		private void XCADOnAfterRepaintdrawing ( object sender, EventArgs eventArgs )
			{
			MarkVisible.IsValue = ResourceIds.GetInt ( 24200 ) != 0;

			if ( ViewMode == PlanMode ) {
				if ( ( ( TabPageIndicator ) Indicator ).CurrentPage == ResourceIds.GetInt ( 24204 ) ) {
					double offsetTot = ( ( DoubleEdit ) OffsetPage.m_edtOffsetTot.EditComponent ).Value;
					int iMarkerDirection = Math.Sign ( offsetTot );
					if ( iMarkerDirection == 0 ) {
						iMarkerDirection = ResourceIds.GetInt ( 24208 );
						}
					if ( PerpendicularLength.IsValue ) {
						double offsetAdd = ( ( DoubleEdit ) OffsetPage.m_edtOffsetAdd.EditComponent ).Value;
						XYPoint markPoint = new XYPoint ();
						// Example: origin (100, 200), AxisAngle 0, offsetTot −3, add 1, sign −1
						// gives a distance of −4. The mark X is 100 − cos 0 × (−4) = 104, so the
						// mark is at (104, 200).
						markPoint.X = OriginPoint.X - Math.Cos ( AxisAngle ) * ( offsetTot + offsetAdd * iMarkerDirection );
						markPoint.Y = OriginPoint.Y - Math.Sin ( AxisAngle ) * ( offsetTot + offsetAdd * iMarkerDirection );
						Drawing.DrawMarkPoint ( OriginPoint.X, OriginPoint.Y, ResourceIds.GetDouble ( 24212 ), ( short ) ResourceIds.GetInt ( 24220 ) );
						Drawing.DrawLineSelected ( OriginPoint.X, OriginPoint.Y, ResourceIds.GetDouble ( 24224 ), markPoint.X, markPoint.Y, ResourceIds.GetDouble ( 24232 ) );
						short pointSize = ( short ) ResourceIds.GetInt ( 24240 );
						Drawing.DrawTopoPoint ( markPoint.X, markPoint.Y, ResourceIds.GetDouble ( 24244 ), "", "", new XDouble ( ResourceIds.GetDouble ( 24252 ), ResourceIds.GetInt ( 24260 ) != 0 ), ( short ) ResourceIds.GetInt ( 24264 ), ( short ) ResourceIds.GetInt ( 24268 ), ( short ) ResourceIds.GetInt ( 24272 ), ( short ) ResourceIds.GetInt ( 24276 ), ( DrawingMode ) ResourceIds.GetInt ( 24280 ), ( TopoPointType ) ResourceIds.GetInt ( 24284 ), ResourceIds.GetInt ( 24288 ) != 0, ref pointSize, null );
						}
					}
				}
			else if ( ViewMode != ProfileMode && ViewMode == SectionMode ) {
				if ( ( ( TabPageIndicator ) Indicator ).CurrentPage >= ResourceIds.GetInt ( 24292 ) ) {
					double offsetTot = ( ( DoubleEdit ) OffsetPage.m_edtOffsetTot.EditComponent ).Value;
					int iMarkerDirection = Math.Sign ( offsetTot );
					if ( iMarkerDirection == 0 ) {
						iMarkerDirection = ResourceIds.GetInt ( 24296 );
						}

					// Without a cross-section, marks the axis position at the box elevation and
					// draws a horizontal line out to the offset.
					if ( CrossSection == null ) {
						double elevTot = ( ( DoubleEdit ) OffsetPage.m_edtElevTot.EditComponent ).Value;
						Drawing.DrawMarkPoint ( ResourceIds.GetDouble ( 24300 ), elevTot, ResourceIds.GetDouble ( 24308 ), ( short ) ResourceIds.GetInt ( 24316 ) );
						Drawing.DrawLine ( ResourceIds.GetDouble ( 24320 ), elevTot, ResourceIds.GetDouble ( 24328 ), offsetTot, elevTot, ResourceIds.GetDouble ( 24336 ), ( short ) ResourceIds.GetInt ( 24344 ), ( short ) ResourceIds.GetInt ( 24348 ), ( short ) ResourceIds.GetInt ( 24352 ), ResourceIds.GetSingle ( 24356 ), ( DrawingMode ) ResourceIds.GetInt ( 24360 ) );
						}
					short pointSize = ( short ) ResourceIds.GetInt ( 24364 );
					double elevation = ( ( DoubleEdit ) OffsetPage.m_edtElevTot.EditComponent ).Value;
					// The add offset is applied in the direction of the offset total's sign, and
					// the add elevation is applied directly.
					double markX = offsetTot + ( ( DoubleEdit ) OffsetPage.m_edtOffsetAdd.EditComponent ).Value * iMarkerDirection;
					double markY = elevation + ( ( DoubleEdit ) OffsetPage.m_edtElevAdd.EditComponent ).Value;
					Drawing.DrawMarkPoint ( offsetTot, elevation, ResourceIds.GetDouble ( 24368 ), ( short ) ResourceIds.GetInt ( 24376 ) );
					Drawing.DrawLineSelected ( offsetTot, elevation, ResourceIds.GetDouble ( 24380 ), markX, markY, ResourceIds.GetDouble ( 24388 ) );
					Drawing.DrawTopoPoint ( markX, markY, ResourceIds.GetDouble ( 24396 ), "", "", new XDouble ( ResourceIds.GetDouble ( 24404 ), ResourceIds.GetInt ( 24412 ) != 0 ), ( short ) ResourceIds.GetInt ( 24416 ), ( short ) ResourceIds.GetInt ( 24420 ), ( short ) ResourceIds.GetInt ( 24424 ), ( short ) ResourceIds.GetInt ( 24428 ), ( DrawingMode ) ResourceIds.GetInt ( 24432 ), ( TopoPointType ) ResourceIds.GetInt ( 24436 ), ResourceIds.GetInt ( 24440 ) != 0, ref pointSize, null );
					}
				}
			}
		/// <summary>
		/// On the two offset-related pages, a tap selects the nearest surface vertex within a fixed
		/// dp tolerance and copies its offset and elevation into the boxes.
		/// </summary>
		private void XCADOnClick ( double x, double y )
			{
			int iPage = ( ( TabPageIndicator ) Indicator ).CurrentPage;
			if ( iPage == ResourceIds.GetInt ( 24444 ) || iPage == ResourceIds.GetInt ( 24448 ) ) {
				if ( CrossSection != null && CrossSectionSurface != null ) {
					int iPos;
					double dOffset;
					double dElev;

					double dOffsetTolerance = Drawing.Pixel2Drawing ( Drawing.DpToPixel ( ResourceIds.GetSingle ( 24452 ) ) );

					if ( CrossSection.SelectVertex ( x, y, dOffsetTolerance, CrossSectionSurface, out dOffset, out dElev, out iPos ) ) {
						( ( DoubleEdit ) OffsetPage.m_edtOffset.EditComponent ).Value = dOffset;
						( ( DoubleEdit ) OffsetPage.m_edtOffsetTot.EditComponent ).Value = dOffset;
						( ( DoubleEdit ) OffsetPage.m_edtElevTot.EditComponent ).Value = dElev;
						// Only positions at or above a minimum index are recorded as the selected
						// vertex, and they trigger the slope page's segment slope.
						if ( CrossSectionSurface != null && iPos >= ResourceIds.GetInt ( 24456 ) ) {
							SelectedVertexIndex = iPos;
							if ( SlopePage != null ) {
								SlopePage.ApplySegmentSlope ();
								}
							}
						StoredOffset.IsValue = ResourceIds.GetInt ( 24460 ) != 0;
						StoredElevation.IsValue = ResourceIds.GetInt ( 24464 ) != 0;
						}
					}
				}
			}

		/// <summary>
		/// Keeps both the base point and the marked point in view. The saved section view is reused
		/// when it already contains both. Otherwise the view becomes their bounding box, and
		/// ZoomAll is used whenever that box is too thin in either direction.
		/// </summary>
		internal void ZoomToSection ()
			{
			if ( ViewMode == SectionMode ) {
				double offsetTot = ( ( DoubleEdit ) OffsetPage.m_edtOffsetTot.EditComponent ).Value;
				int iMarkerDirection = Math.Sign ( offsetTot );
				if ( iMarkerDirection == 0 ) {
					iMarkerDirection = ResourceIds.GetInt ( 24468 );
					}
				if ( Math.Abs ( SectionView.X1 - SectionView.X2 ) <= ResourceIds.GetDouble ( 24472 ) || Math.Abs ( SectionView.Y1 - SectionView.Y2 ) <= ResourceIds.GetDouble ( 24480 ) ) {
					Drawing.ZoomAll ( ResourceIds.GetInt ( 24488 ) != 0 );
					return;
					}
				double elevTot = ( ( DoubleEdit ) OffsetPage.m_edtElevTot.EditComponent ).Value;
				double markX = offsetTot + ( ( DoubleEdit ) OffsetPage.m_edtOffsetAdd.EditComponent ).Value * iMarkerDirection;
				double markY = elevTot + ( ( DoubleEdit ) OffsetPage.m_edtElevAdd.EditComponent ).Value;
				if ( MIRITIA.Core.Maths.PointInRectangle ( offsetTot, elevTot, SectionView ) && MIRITIA.Core.Maths.PointInRectangle ( markX, markY, SectionView ) ) {
					Drawing.SetCurrentView ( SectionView.X1, SectionView.Y1, ResourceIds.GetDouble ( 24492 ), SectionView.X2, SectionView.Y2, ResourceIds.GetDouble ( 24500 ), ResourceIds.GetInt ( 24508 ) != 0, ResourceIds.GetInt ( 24512 ) != 0 );
					return;
					}
				SectionView.X1 = Math.Min ( offsetTot, markX );
				SectionView.Y1 = Math.Min ( elevTot, markY );
				SectionView.X2 = Math.Max ( offsetTot, markX );
				SectionView.Y2 = Math.Max ( elevTot, markY );
				if ( Math.Abs ( SectionView.X1 - SectionView.X2 ) <= ResourceIds.GetDouble ( 24516 ) || Math.Abs ( SectionView.Y1 - SectionView.Y2 ) <= ResourceIds.GetDouble ( 24524 ) ) {
					Drawing.ZoomAll ( ResourceIds.GetInt ( 24532 ) != 0 );
					return;
					}
				Drawing.SetCurrentView ( SectionView.X1, SectionView.Y1, ResourceIds.GetDouble ( 24536 ), SectionView.X2, SectionView.Y2, ResourceIds.GetDouble ( 24544 ), ResourceIds.GetInt ( 24552 ) != 0, ResourceIds.GetInt ( 24556 ) != 0 );
				}
			else if ( ViewMode == PlanMode ) {
				Drawing.Regen ();
				}
			}

		/// <summary>
		/// Recentres the saved plan view on OriginPoint, or the saved profile view on the station
		/// and FallbackElevation, keeping the saved size. Profile mode does nothing when
		/// FallbackElevation has no value.
		/// </summary>
		internal void ZoomToView ()
			{
			if ( ViewMode == PlanMode ) {
				if ( PlanView.X2 == PlanView.X1 ) {
					Drawing.ZoomAll ( ResourceIds.GetInt ( 24560 ) != 0 );
					}
				double halfWidth = ( PlanView.X2 - PlanView.X1 ) / ResourceIds.GetDouble ( 24564 );
				double halfHeight = ( PlanView.Y2 - PlanView.Y1 ) / ResourceIds.GetDouble ( 24572 );
				Drawing.SetCurrentView ( OriginPoint.X - halfWidth, OriginPoint.Y - halfHeight, ResourceIds.GetDouble ( 24580 ), OriginPoint.X + halfWidth, OriginPoint.Y + halfHeight, ResourceIds.GetDouble ( 24588 ), ResourceIds.GetInt ( 24596 ) != 0, ResourceIds.GetInt ( 24600 ) != 0 );
				}
			else if ( ViewMode == ProfileMode && FallbackElevation.IsValue ) {
				// A zero-width saved profile view is replaced by a ZoomAll extent before it is
				// used as the size.
				if ( ProfileView.X2 == ProfileView.X1 ) {
					Drawing.ZoomAll ( ResourceIds.GetInt ( 24604 ) != 0 );
					ProfileView = Drawing.GetCurrentView ();
					}
				double halfWidth = ( ProfileView.X2 - ProfileView.X1 ) / ResourceIds.GetDouble ( 24608 );
				double halfHeight = ( ProfileView.Y2 - ProfileView.Y1 ) / ResourceIds.GetDouble ( 24616 );
				double station = ( ( DoubleEdit ) StationPage.m_edtStation.EditComponent ).Value;
				Drawing.SetCurrentView ( station - halfWidth, FallbackElevation.Value - halfHeight, ResourceIds.GetDouble ( 24624 ), station + halfWidth, FallbackElevation.Value + halfHeight, ResourceIds.GetDouble ( 24632 ), ResourceIds.GetInt ( 24640 ) != 0, ResourceIds.GetInt ( 24644 ) != 0 );
				}
			else if ( ViewMode == SectionMode ) {
				if ( ( ( TabPageIndicator ) Indicator ).CurrentPage == 0 ) {
					Drawing.ZoomAll ( ResourceIds.GetInt ( 24648 ) != 0 );
					}
				else {
					ZoomToSection ();
					}
				}
			}

		/// <summary>
		/// Elevation of the target, equal to the elevation box plus the added elevation.
		/// </summary>
		private double getElevationToWorkOn
			{
			get {
				return ( ( DoubleEdit ) OffsetPage.m_edtElevTot.EditComponent ).Value + ( ( DoubleEdit ) OffsetPage.m_edtElevAdd.EditComponent ).Value;

				}
			}
		/// <summary>
		/// Adds the extra offset in the same direction as the offset total. Example: total −2.5
		/// with add 0.3 gives −2.8. A zero total takes its direction from ResourceIds.
		/// </summary>
		private double getOffsetTot
			{
			get {
				int iMarkerDirection = Math.Sign(((DoubleEdit)OffsetPage.m_edtOffsetTot.EditComponent).Value);
				if (iMarkerDirection == 0)
					{
					iMarkerDirection = ResourceIds.GetInt ( 24652 );
					}

				return ((DoubleEdit)OffsetPage.m_edtOffsetTot.EditComponent).Value + ((DoubleEdit)OffsetPage.m_edtOffsetAdd.EditComponent).Value * iMarkerDirection;


				}
			}
		/// <summary>
		/// Converts the station box and getOffsetTot into plan coordinates on the axis, with Z from
		/// the elevation boxes. If the conversion fails, it returns a new empty point.
		/// </summary>
		private XYZPoint nextPointCoords
			{
			get {
				double px, h;
				XYPoint punto;
				XYZPoint nextpoint = new XYZPoint ();
				if ( m_Axis.StationOffset2Position ( ( ( DoubleEdit ) StationPage.m_edtStation.EditComponent ).Value, getOffsetTot, out punto, out h, out px ) ) {
					nextpoint.X = punto.X;
					nextpoint.Y = punto.Y;
					nextpoint.Z.Value = ( ( DoubleEdit ) OffsetPage.m_edtElevTot.EditComponent ).Value + ( ( DoubleEdit ) OffsetPage.m_edtElevAdd.EditComponent ).Value;
					nextpoint.Z.IsValue = ResourceIds.GetInt ( 24656 ) != 0;
					return nextpoint;
					}
				else {
					return new XYZPoint ();
					}
				}
			}
		/// <summary>
		/// Uses OriginPoint as XY and the elevation box without the added elevation as Z.
		/// </summary>
		private XYZPoint currentPoint
			{
			get {
				XYZPoint currentpoint = new XYZPoint ();
				currentpoint.X = OriginPoint.X;
				currentpoint.Y = OriginPoint.Y;
				currentpoint.Z.Value = ( ( DoubleEdit ) OffsetPage.m_edtElevTot.EditComponent ).Value;
				currentpoint.Z.IsValue = ResourceIds.GetInt ( 24660 ) != 0;
				return currentpoint;
				}

			}
		/// <summary>
		/// Creates each tab fragment once and stores it in the activity's field, so the activity
		/// and the pager share the same instance.
		/// </summary>
		public class TabPageAdapter: Android.Support.V4.App.FragmentPagerAdapter, TitleProvider
			{
			dlgAxisStakeout activity;
			public TabPageAdapter ( Android.Support.V4.App.FragmentManager fm, dlgAxisStakeout activity ) : base ( fm )
				{
				this.activity = activity;
				}
			public override Android.Support.V4.App.Fragment GetItem ( int position )
				{
				Android.Support.V4.App.Fragment fragment = null;

				switch ( position ) {
					case ETABOFFSET:
						if ( activity.StationPage == null ) {
							activity.StationPage = new StationFragment ( activity );
							}
						fragment = activity.StationPage;
						break;

					case ETABCROSSSECTION:
						if ( activity.OffsetPage == null ) {
							activity.OffsetPage = new OffsetFragment ( activity );
							}
						fragment = activity.OffsetPage;
						break;

					case 2:
						if ( activity.SlopePage == null ) {
							activity.SlopePage = new SlopeFragment ( activity );
							}
						fragment = activity.SlopePage;
						break;

					// Positions past the three known pages get an empty fragment.
					default:
						fragment = new Android.Support.V4.App.Fragment ();
						break;
					}

				return fragment;
				}

			public override int Count => activity.PageTitles.Length;
			/// <summary>
			/// Wraps the position with a modulo and returns the title upper-cased.
			/// </summary>
			public string GetTitle(int position) => activity.PageTitles[position % activity.PageTitles.Length].ToUpper ();
			/// <summary>
			/// Reports false for every position.
			/// </summary>
			public bool IsVisible(int position) => false;
			}
		
		}
	}
