/*
 * Computes a new point from a reference and a distance and offset along it, then lets the user
 * store or stake it out through a three-page wizard. The reference can be two points, three points
 * on an arc, two points with a radius, or a polyline picked from the drawing. The bottom toolbar
 * moves between pages through GoToNextPage and GoToPreviousPage, which validate the reference page
 * and call CalculatePoints. CalculatePoints, and CalculateArcPoint for the arc modes, fill the
 * shared fields arcCenter, arcRadius, the two arc angles, arcClockwise, basePoint, NewPoint and
 * pointCalculated. The CAD and map redraw handlers read those same fields to draw the reference,
 * the foot point and the result. TabPageAdapter creates the three fragments on demand and stores
 * them back on the activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Webkit;
using Android.Graphics;
using Android.Graphics.Drawables;
using XPADImpExp;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Cad;
using MIRITIA.GMaps;
using MIRITIA.GMaps.WMS;
using XPAD.Survey;
using Surveying;

using Android.Content;
using XPAD.MAP;

namespace XPAD.Cogo
{
    [Activity(Label = "COGO_DistOffset")]			
    public partial class COGO_DistOffset : BaseTabFormActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Passes AppBarOptions.None to the base tab form; all other setup waits for OnCreate.
        /// </summary>
        public COGO_DistOffset()
            : base(AppBarOptions.None) { }

        /// <summary>
        /// Page indexes used by TabPageAdapter.GetItem to pick RifFragment, ParamFragment or
        /// ResultFragment. The navigation methods compare GetCurrentPage against the literals 0, 1
        /// and 2, which must stay equal to these values.
        /// </summary>
        const short PageReference = 0;
        const short PageParameters = 1;
        const short PageResult = 2;

        /// <summary>
        /// Positions that the bottom bar reports to OnBarItemClicked. InitializeActivity registers
        /// each button under the same value, cast to BottomBarButton, so a button's id and its
        /// click position have to match.
        /// </summary>
        const short ButtonPrev = 0;
        const short ButtonStore = 1;
        const short ButtonStake = 2;
        const short ButtonNext = 3;
        const short ButtonExit = 4;

        /// <summary>
        /// These stay null until TabPageAdapter.GetItem first builds the matching page. Code that
        /// runs earlier, such as a CAD regen, depends on RifFragment already being set.
        /// </summary>
        internal DistOffsetRifFragment RifFragment;
        internal DistOffsetParamFragment ParamFragment;
        internal DistOffsetResultFragment ResultFragment;
        /// <summary>
        /// Container from the layout that receives the XCAD view created in code during
        /// InitializeActivity.
        /// </summary>
        private RelativeLayout cadContainer;

        /// <summary>
        /// Scale panel in the result area; only its caption is set in this class.
        /// </summary>
        private PanelLabelInput scalePanel;

        /// <summary>
        /// CadView and MapView share one screen area. ShowMap and MapView_OnReturn make one of them
        /// Visible and the other Gone.
        /// </summary>
        internal XCAD CadView;
        internal OsmMapViewer MapView;

        /// <summary>
        /// The application document taken from MainActivity. It supplies the point database, the
        /// survey list, the selection, GPS coordinate conversion, map settings and the next free
        /// point name.
        /// </summary>
        private CommandLineInvoker document;
        /// <summary>
        /// Localized strings loaded in OnCreate. Index 0 is the bar title, 1 and 2 are the Next and
        /// Store captions, 3 to 5 are the tab titles, 6 is the scale caption and 7 labels the
        /// result point. Consecutive pairs from 13 to 24 are the title and message of each warning.
        /// </summary>
        internal string[] Strings;

        /// <summary>
        /// Arc reference filled by CalculatePoints for ThreePoints and RadiusPoints, with angles
        /// taken from Maths.Versore2Ang. CalculatePoints resets all of them on every call, so stale
        /// values never outlive a new calculation.
        /// </summary>
        private XYZPoint arcCenter;
        private double arcRadius;
        private double arcStartAngle;
        private double arcEndAngle;
        private bool arcClockwise;
        /// <summary>
        /// Set only after a result point has been computed for the current inputs. CalculatePoints
        /// clears it first, so an early return or a failed check leaves it false and the draw
        /// handlers skip the result geometry.
        /// </summary>
        private bool pointCalculated;
        /// <summary>
        /// Result point. Its coordinates are written in place through out arguments by DistSq2XY,
        /// EvaluatePoint and CalculateArcPoint, and it is read by SaveNewPoint, stakeout and the
        /// draw handlers.
        /// </summary>
        internal XYZPoint NewPoint;
        /// <summary>
        /// Foot of the offset on the reference line, arc or polyline. The offset segment is drawn
        /// from here to NewPoint, and in DistanceOffset mode its elevation is the base for
        /// NewPoint's height.
        /// </summary>
        private XYZPoint basePoint;
        /// <summary>
        /// Name of the point last stored from this screen, passed to stakeout. It is emptied
        /// whenever the user goes back or a calculation runs, so an earlier name is not paired with
        /// a new position.
        /// </summary>
        private string storedPointName;
        /// <summary>
        /// Entity taken from the document selection in OnActivityResult. It is the reference in
        /// Polyline mode and computes the result through its own EvaluatePoint.
        /// </summary>
        internal CadEntity SelectedTopoPoint;

        /// <summary>
        /// Request codes that OnActivityResult uses to tell apart results from StorePoint, point
        /// selection and map selection. They must stay distinct from one another.
        /// </summary>
        private short storePointRequestCode = 1123;
        internal short SelectPointRequestCode = 5110;
        private short selectMapRequestCode = 7028;

        /// <summary>
        /// Replaced in InitializeTabs. Its length sets the adapter's page count.
        /// </summary>
        internal string[] TabTitles = new string[3];

        /// <summary>
        /// Strings must be loaded before InitializeActivity, because the bar, the scale panel and
        /// the tab titles all index into them.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Create widget layout
            Strings = LanguageManager.LoadStrings("COGO_DistOffset.json");
            // The layout has to be inflated before InitializeActivity, which looks up the
            // container, scale panel, map, pager and indicator by id.
            this.SetContentView(Resource.Layout.cogo_distoffset);
            InitializeActivity();
        }

        /// <summary>
        /// Disposes the views this activity holds and the fragments the adapter created, on top of
        /// what the base activity releases.
        /// </summary>
        protected override void OnDestroy()
        {
            // *non chiama il Dispose() dei campi Private, quindi li devo distruggere io

            // internal
            if (CadView != null) CadView.Dispose();
            if (MapView != null) MapView.Dispose();

            // la base Activity richiama Dispose() per gli altri disponibili (m_handle != IntPtr.Zero)
            base.OnDestroy();          

            // A fragment is disposed only if GetItem ever created it; pages never shown leave the
            // field null.
            if (RifFragment != null) RifFragment.Dispose();
            if (ParamFragment != null) ParamFragment.Dispose();
            if (ResultFragment != null) ResultFragment.Dispose();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// Only events from BottomBar are handled. Prev, Next, Store and Stake return after their
        /// action and keep the activity open. Exit sets Result.Ok and breaks out to Finish, and an
        /// unknown position is ignored.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                int index = position;
                switch (index)
                {
                    case ButtonPrev:
                        // Tasto PREV
                        GoToPreviousPage();
                        return;
                    case ButtonNext:
                        // Tasto NEXT
                        GoToNextPage();
                        return;
                    case ButtonStore:
                        // Tasto STORE
                        OpenStorePoint();
                        return;
                    case ButtonStake:
                        // Tasto STAKE
                        StakeoutNewPoint();
                        return;                   
                    case ButtonExit:
                        // Tasto EXIT
                        this.SetResult(Result.Ok); break;
                    default:
                        return;
                }
                // Reached only through the ButtonExit case, since every other case returns.
                this.Finish();
            }
        }

        /// <summary>
        /// Dispatches results by request code: a stored point, a selected entity, or a chosen map.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // A stored point is created only when StorePoint returns Ok; a cancelled store changes
            // nothing.
            if (requestCode == storePointRequestCode)
            {
                // Store New Point
                if (resultCode == Result.Ok)
                {
                    string topopointname = data.GetStringExtra("TopoPointName");
                    string topopointkey = data.GetStringExtra("TopoPointKey");
                    string topopointdesc = data.GetStringExtra("TopoPointDesc");
                    // The TopoPointXYZ flag becomes SaveNewPoint's customDrawing argument and
                    // defaults to true. The remaining extras fall back to the given defaults when
                    // StorePoint did not send them.
                    bool topopointxyz = data.GetBooleanExtra("TopoPointXYZ", true);
                    var topopointos = data.GetIntExtra("TopoPointOS", 0);
                    var topopointsym = data.GetShortExtra("TopoPointSym", (short)4416);
                    var topopointsymcol = data.GetShortExtra("TopoPointSymCol", (short)4418);
                    var topopointsymsize = data.GetFloatExtra("TopoPointSymSize", 8.0f);
                    SaveNewPoint(
                        topopointname, 
                        topopointkey, 
                        topopointdesc,
                        topopointxyz,
                        topopointos,
                        topopointsym,
                        topopointsymcol,
                        topopointsymsize);
                }
                return;
            }
            // On Ok, the first selected entity becomes the polyline reference and the plot is
            // zoomed to it. The selection is then cleared, so a later selection does not find this
            // entity still listed.
            if (requestCode == SelectPointRequestCode)
            {
                if (resultCode == Result.Ok)
                {
                    if (document.Selection.SelectedEntities != null &&
                        document.Selection.SelectedEntities.Count >= 1)
                    {
                        // Esegue zoom del plottaggio dell'entità selezionata
                        SelectedTopoPoint = document.Selection.SelectedEntities[0];
                        UpdateMapView();
                        document.Selection.SelectedEntities.Clear();
                    }
                }               
            }
            // Map Viewer
            else if (requestCode == selectMapRequestCode)
            {
                // A null result from the map chooser, as on back-out, leaves the current map
                // unchanged. Otherwise dlgSelectMap applies the choice to MapView using the
                // document's map settings.
                if (data != null)
                {
                    dlgSelectMap.SetMap(data, MapView, document);                   
                }
            }
        }

        /// <summary>
        /// Takes the shared document, resets the calculation state, builds the bottom bar, wires
        /// the map and CAD views, and finally sets up the tabs. The fragments are created later by
        /// the pager.
        /// </summary>
        private void InitializeActivity()
        {
            document = MainActivity.AppActivity.Document;

            // Same starting values that CalculatePoints restores on each run, so nothing is drawn
            // as computed before the first calculation.
            arcCenter = new XYZPoint(0.0, 0.0, 0.0);
            arcRadius = 0.0;
            arcStartAngle = 0.0;
            arcEndAngle = 0.0;
            arcClockwise = false;
            pointCalculated = false;
            NewPoint = new XYZPoint();
            basePoint = new XYZPoint();

            storedPointName = "";
            SelectedTopoPoint = null;

            // BAR
            AppBar.Title = Strings[0];

            // Store, Stake and Exit start Invisible and keep their place in the bar. GoToNextPage
            // shows Stake and Exit on reaching page 1, and GoToPreviousPage hides them again.
            BottomBar.AddButton((BottomBarButton)ButtonPrev);
            BottomBar.AddButton((BottomBarButton)ButtonExit, AppSettings.StrPrev);
            BottomBar.AddButtonWithImage(ButtonNext, Strings[1], ViewStates.Gone, Resource.Drawable.ImgNext);
            BottomBar.AddButton((BottomBarButton)ButtonStake);
            BottomBar.AddButton((BottomBarButton)ButtonStore, Strings[2]);
            ((ToolBar)BottomBar).SetButtonVisibility(ButtonStore, ViewStates.Invisible);
            ((ToolBar)BottomBar).SetButtonVisibility(ButtonStake, ViewStates.Invisible);
            ((ToolBar)BottomBar).SetButtonVisibility(ButtonExit, ViewStates.Invisible);
            ((ToolBar)BottomBar).RegisterBarListener(this);

            // X/CAD
            cadContainer = FindViewById<RelativeLayout>(Resource.Id.DistOffset_Result_XCAD);

            // The scale panel gets its caption from Strings[6].
            scalePanel = FindViewById<PanelLabelInput>(Resource.Id.DistOffset_Result_XCAD_Scale);
            scalePanel.Caption = Strings[6];

            // Mappa
            MapView = FindViewById<OsmMapViewer>(Resource.Id.DistOffset_Result_Map);
            // OnLoadData sets the base map and draws reference points and the result marker.
            // OnRegenDrawing draws the lines and circle, OnLoadWMS loads WMS layers, OnReturn
            // switches back to CAD, and OnChangeMap opens the map chooser.
            MapView.OnReturn += (sender, e) => MapView_OnReturn(sender, e);
            MapView.OnLoadData += MapView_OnLoadData;
            MapView.OnLoadWMS += MapView_OnLoadWMS;
            MapView.OnRegenDrawing += MapView_OnRegenDrawing;
            MapView.OnChangeMap += MapView_OnChangeMap;
            MapView.LocatMeButton = true;
            MapView.CloseButton = true;

            // CAD
            CadView = new XCAD(this);
            // Symbol files are looked up under the app data folder joined with the document's data
            // subfolder.
            CadView.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);

            // Position marker, axis orientation and distance units come from the application
            // settings and the document, so this plot matches the main drawing.
            CadView.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
            CadView.MapOrientation = MainActivity.AppActivity.Document.LineStore.CoordinateNames.CoordsOrientation;
            // All reference and result geometry is drawn in CadView_OnRegenDrawing on every regen,
            // not stored as entities in the view.
            CadView.OnRegenDrawing += CadView_OnRegenDrawing;
            CadView.DistanceUnits = MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit;
            CadView.CloseButton = true;

            // Adds a button on the CAD view that switches to the map through ShowMapButton_Click.
            ImageView Button_ZoomObj = CadView.AddExternalButton(Resource.Drawable.ic_external_topo, (sender, e) => ShowMapButton_Click(sender, e));
            // The CAD view asks this handler for a topographic point count, and it always answers
            // zero.
            CadView.OnCountTopoPoints += CadView_OnCountTopoPoints;

            // Only point names are shown on plotted points; code, elevation, symbol and
            // description are hidden. Lines are drawn at double width in high quality.
            CadView.UseUniqueColor = false;
            CadView.UseLinetypes = false;
            CadView.DisplayPointName = true;
            CadView.DisplayPointCode = false;
            CadView.DisplayPointElev = false;
            CadView.DisplayPointSymbol = false;
            CadView.DisplayPointDescription = false;
            CadView.LineWidthFactor = 2;
            CadView.HQDrawing = true;
            CadView.ZoomAllRecalcExtView = true;

            // The XCAD view is built in code, so it has to be added to the layout's container to
            // appear.
            cadContainer.AddView(CadView);

            // TabGroup
            InitializeTabs();
        }

        /// <summary>
        /// Zooms the CAD view to its full extent. The map is regenerated only while it is visible;
        /// a hidden map gets its content through OnLoadData when ShowMap initializes it.
        /// </summary>
        internal void UpdateMapView()
        {
            CadView.ZoomAll(true);            
            if (MapView != null)
            {
                if (MapView.Visibility == ViewStates.Visible)
                {
                    MapView.Regen();
                }
            }
        }
        
        /// <summary>
        /// Builds the adapter and pager and links the indicator. GetCurrentPage depends on this
        /// link even though the indicator itself is hidden.
        /// </summary>
        private void InitializeTabs()
        {           
            // Page titles come from Strings[3] to Strings[5], giving the adapter a count of three.
            TabTitles = new string[] { Strings[3], Strings[4], Strings[5] };

            // Set the ViewPager adapter for the swipe
            PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);

            // Setup the view pager
            PageControl = (ViewPager)FindViewById<AdvanceViewPager>(Resource.Id.DistOffset_TabPager);
            PageControl.Adapter = PageAdapter;
            // The off-screen limit equals the tab count, so the pager keeps all three fragments
            // alive. With PagerEnabled false, page changes come from Indicator.SetCurrentItem in
            // the navigation methods.
            PageControl.OffscreenPageLimit = TabTitles.Length;
            ((AdvanceViewPager)PageControl).PagerEnabled = false;

            // Setup the indicator
            Indicator = (PageIndicator)FindViewById<TabPageIndicator>(Resource.Id.DistOffset_Indicator);
            // The indicator is hidden, yet its CurrentPage is what GetCurrentPage reports, so
            // every page change must go through Indicator.SetCurrentItem.
            Indicator.SetViewPager(PageControl);
            ((TabPageIndicator)Indicator).Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Current page index as tracked by the hidden TabPageIndicator, from 0 to 2.
        /// </summary>
        internal int GetCurrentPage()
        {
            return ((TabPageIndicator)Indicator).CurrentPage;
        }

        /// <summary>
        /// On page 0 this finishes with Result.Ok. Otherwise it moves back one page and restores
        /// the page-0 bar layout: Prev hidden, Next shown, Stake and Exit invisible. For example,
        /// from page 2 the index becomes 1 and ParamFragment is not paused, because the OnPause
        /// call only runs when leaving page 1.
        /// </summary>
        private void GoToPreviousPage()
        {
            int index = GetCurrentPage();

            // Pulisce il messaggio in altezza di posizionamento
            storedPointName = "";

            if (index == 0)
            {
                this.SetResult(Result.Ok);
                this.Finish();
            }
            else
            {
                // Leaving the parameters page calls its OnPause before the page changes, as
                // GoToNextPage does for each page it leaves.
                if (index == 1)
                {
                    // Pagina Opzioni
                    ParamFragment.OnPause();                   
                }

                // Decremento 
                if (index > 0) index -= 1;

                // Arriving back on the reference page refreshes RifFragment.
                if (index == 0)
                {
                    // Pagina Riferimento
                    RifFragment.Refresh();
                }

                // BAR
                ((ToolBar)BottomBar).SetButtonVisibility(ButtonPrev, ViewStates.Gone);
                ((ToolBar)BottomBar).SetButtonVisibility(ButtonNext, ViewStates.Visible);
                ((ToolBar)BottomBar).SetButtonVisibility(ButtonStake, ViewStates.Invisible);
                ((ToolBar)BottomBar).SetButtonVisibility(ButtonExit, ViewStates.Invisible);
            }

            // The indicator index is what GetCurrentPage reads next, so it has to be set before
            // UpdateMapView triggers any recalculation.
            Indicator.SetCurrentItem(index);

            // Regen del Plot
            UpdateMapView();
        }

        /// <summary>
        /// Validates the page being left and advances only if it passes. On page 0 the checks run
        /// in order and the first failure shows its warning and focuses its input. For example, in
        /// ThreePoints mode with Point3 empty, Strings[17] and Strings[18] are shown and the page
        /// stays. On page 1 a computed point is required.
        /// </summary>
        private void GoToNextPage()
        {
            int index = GetCurrentPage();
            bool validdata = true;
            if (index == 0)
            {
                // Pagina Riferimento
                RifFragment.OnPause();

                // Point1 and Point2 are required in all modes except Polyline, and each must carry
                // coordinates (XYZData), not just exist. Point3 is checked only in ThreePoints
                // mode.
                if (RifFragment.ReferenceMode != ReferenceModes.Polyline && RifFragment.Point1 == null)
                {
                    // Punto 1 mancante
                    validdata = false;
                    Messages.MessageWarningOK(this, Strings[13], Strings[14]);
                    ((TextEdit)RifFragment.Point1Panel.EditComponent).RequestFocus();
                }
                else if (RifFragment.ReferenceMode != ReferenceModes.Polyline && RifFragment.Point1 != null && !RifFragment.Point1.XYZData)
                {
                    // Punto 1 non valido per plottaggio
                    validdata = false;
                    Messages.MessageWarningOK(this, Strings[13], Strings[14]);
                    ((TextEdit)RifFragment.Point1Panel.EditComponent).RequestFocus();
                }
                else if (RifFragment.ReferenceMode != ReferenceModes.Polyline && RifFragment.Point2 == null)
                {
                    // Punto 2 mancante
                    validdata = false;
                    Messages.MessageWarningOK(this, Strings[15], Strings[16]);
                    ((TextEdit)RifFragment.Point2Panel.EditComponent).RequestFocus();
                }
                else if (RifFragment.ReferenceMode != ReferenceModes.Polyline && RifFragment.Point2 != null && !RifFragment.Point2.XYZData)
                {
                    // Punto 2 non valido per plottaggio
                    validdata = false;
                    Messages.MessageWarningOK(this, Strings[15], Strings[16]);
                    ((TextEdit)RifFragment.Point2Panel.EditComponent).RequestFocus();
                }
                else if (RifFragment.ReferenceMode == ReferenceModes.ThreePoints && RifFragment.Point3 == null)
                {
                    // Punto 3 mancante
                    validdata = false;
                    Messages.MessageWarningOK(this, Strings[17], Strings[18]);
                    ((TextEdit)RifFragment.Point3Panel.EditComponent).RequestFocus();
                }
                else if (RifFragment.ReferenceMode == ReferenceModes.ThreePoints && RifFragment.Point3 != null && !RifFragment.Point3.XYZData)
                {
                    // Punto 3 non valido per plottaggio
                    validdata = false;
                    Messages.MessageWarningOK(this, Strings[17], Strings[18]);
                    ((TextEdit)RifFragment.Point3Panel.EditComponent).RequestFocus();
                }
                else if (RifFragment.ReferenceMode == ReferenceModes.Polyline && SelectedTopoPoint == null)
                {
                    // Polilinea non selezionata
                    validdata = false;
                    // Polyline mode needs an entity picked through the SelectPointRequestCode
                    // selection.
                    Messages.MessageWarningOK(this, Strings[19], Strings[20]);
                }
                else if (!CalculatePoints(true))
                {
                    // Geometry checks, such as coincident points or three aligned points, are left
                    // to CalculatePoints, which shows its own warning because showMessages is
                    // true.
                    validdata = false;
                }
            }
            else if (index == 1)
            {
                // Pagina Opzioni
                ParamFragment.OnPause();

                // The result must already exist before moving on, so CalculatePoints has to have
                // run at a page index of at least the offset page, after ParamFragment.OnPause.
                if (!pointCalculated)
                {
                    // Non presenza di CalcOffset
                    validdata = false;
                    Messages.MessageWarningOK(this, Strings[21], Strings[22]);
                }
            }

            if (validdata)
            {
                // Imposta la subCount della tab precedente
                if (index + 1 < ((FragmentPagerAdapter)PageAdapter).Count) index += 1;

                // Entering page 1 hides Prev and Next and shows Stake and Exit.
                if (index == 1)
                {
                    // BAR
                    ((ToolBar)BottomBar).SetButtonVisibility(ButtonPrev, ViewStates.Invisible);
                    ((ToolBar)BottomBar).SetButtonVisibility(ButtonNext, ViewStates.Invisible);
                    ((ToolBar)BottomBar).SetButtonVisibility(ButtonStake, ViewStates.Visible);
                    ((ToolBar)BottomBar).SetButtonVisibility(ButtonExit, ViewStates.Visible);               
                }

                // Plot  
                Indicator.SetCurrentItem(index);
                // Runs after the page index changes, so a recalculation during the redraw sees the
                // new page and can compute the offset point.
                UpdateMapView();

                // Valori finali
                if (index == 2)
                {
                    // Label finale
                    ResultFragment.ShowResults();
                }
            }
        }

        /// <summary>
        /// Opens StorePoint with the document's next free point name, blank code and description,
        /// and the point-type choice hidden. The answer comes back to OnActivityResult under
        /// storePointRequestCode.
        /// </summary>
        private void OpenStorePoint()
        {
            string name = "";
            // The name starts empty, so the proposed name always comes from
            // document.NextPointName().
            if (name.Length == 0) name = document.NextPointName();

            Intent intent = new Intent(this, typeof(XPAD.Survey.StorePoint));
            intent.PutExtra("FromCOGO", true);
            intent.PutExtra("ShowPointType", false);
            intent.PutExtra("TopoPointName", name);
            intent.PutExtra("TopoPointKey", "");
            intent.PutExtra("TopoPointDesc", "");
            intent.PutExtra("TopoPointAddSym", true);
            this.StartActivityForResult(intent, storePointRequestCode);
        }

        /// <summary>
        /// Creates a survey point at NewPoint, saves it to the database, puts it first in the
        /// survey list and draws it on the CAD view. It then remembers the name for stakeout and as
        /// the document's last point name.
        /// </summary>
        private void SaveNewPoint(string name, string code, string description, bool customDrawing, int layer, short symbol, short symbolColor, float symbolSize)
        {
            // If StorePoint returned an empty name, the document's next free name is used instead.
            if (name.Length == 0) name = document.NextPointName();

            TTopoPoint topopoint = new TTopoPoint();          
            topopoint.PointName = name;
            topopoint.PointCode = code;
            topopoint.PointDesc = description;
            topopoint.XYZData = true;

            topopoint.PointPosition = NewPoint;
            // Geographic coordinates are filled only when a coordinate system is defined, and
            // GPSData records whether the conversion succeeded.
            if (document.GpsStore.IsCoordinateSystemDefined())
            {
                topopoint.GPSData = document.GpsStore.LocalToGeographic(
                    topopoint.PointPosition.X,
                    topopoint.PointPosition.Y,
                    topopoint.PointPosition.Z,
                    out topopoint.PointGPSPosition.Latitude,
                    out topopoint.PointGPSPosition.Longitude,
                    out topopoint.PointGPSPosition.Height);
            }
            topopoint.PointType = TPointType.Survey;

            // Without customDrawing the TTopoPoint keeps its own defaults, and the layer, colour,
            // symbol and size from StorePoint are not applied.
            if (customDrawing)
            {
                // Attributi di disegno personalizzati
                topopoint.LayerIndex = layer;
                topopoint.ColorIndex = symbolColor;
                topopoint.PointSymbol = symbol;
                topopoint.SymbolSize = symbolSize;
            }

            topopoint.SaveWithSound(document.Database);
            // Inserting at index 0 puts the new point at the head of the survey list.
            document.Survey.TopoPoints.Insert(0, topopoint);                  
            topopoint.DrawWithLayer(
                document,
                CadView,
                DrawingMode.cdmNormal);
            // Storing the name here lets a following Stake use it. CalculatePoints or going back
            // clears it again.
            storedPointName = topopoint.PointName;
            document.LineStore.StoreSettings.LastPointName = topopoint.PointName;
        }

        /// <summary>
        /// Hands the computed position and the stored name, empty if nothing was stored since the
        /// last calculation, to the application's stakeout screen with this activity as caller.
        /// </summary>
        private void StakeoutNewPoint()
        {
            // Chiama Stakeout
            MainActivity.AppActivity.StakeoutPoint(
                this,
                NewPoint,
                storedPointName,
                null,
                false);
        }

        /// <summary>
        /// Recomputes silently on every regen, so the plot always follows the current fragment
        /// values. The reference geometry is drawn only when the calculation succeeds. The
        /// reference points are drawn whenever they are set, and the offset segment and result
        /// point are drawn only when pointCalculated is true.
        /// </summary>
        private void CadView_OnRegenDrawing(object sender, EventArgs e)
        {
            if (CalculatePoints(false))
            {
                // Riferimento (distanza e offset)
                if (RifFragment.ReferenceMode == ReferenceModes.DistanceOffset &&
                    RifFragment.Point1 != null && RifFragment.Point2 != null)
                {
                    // The line from Point1 to the foot point needs basePoint, which is valid only
                    // after a full calculation.
                    if (pointCalculated)
                    {
                        // Offset
                        CadView.DrawLine(
                            RifFragment.Point1.PointPosition.X,
                            RifFragment.Point1.PointPosition.Y,
                            0.0,
                            basePoint.X,
                            basePoint.Y,
                            0.0,
                            ReferenceStyle.Color,
                            ReferenceStyle.LineType,
                            ReferenceStyle.LineType,
                            ReferenceStyle.Width,
                            ReferenceStyle.Mode);                      
                    }

                    // 2^ Linea (Punto1 - Punto2 Distanza)
                    CadView.DrawLineWithArrow(
                        RifFragment.Point1.PointPosition.X,
                        RifFragment.Point1.PointPosition.Y,
                        0.0,
                        RifFragment.Point2.PointPosition.X,
                        RifFragment.Point2.PointPosition.Y,
                        0.0,
                        ArrowStyle.Default.LineColor,
                        ArrowStyle.Default.LineLayer,
                        ArrowStyle.Default.LineType,
                        ReferenceStyle.Width,
                        ReferenceStyle.Mode);
                }
                else if (RifFragment.ReferenceMode == ReferenceModes.ThreePoints ||
                         RifFragment.ReferenceMode == ReferenceModes.RadiusPoints)
                {
                    // The arc is drawn twice with the same centre, radius and angles: once in the
                    // reference style and once with a direction arrow.
                    CadView.DrawArc(
                        arcCenter.X,
                        arcCenter.Y,
                        0.0,
                        arcRadius,
                        arcStartAngle,
                        arcEndAngle,
                        arcClockwise,
                        ReferenceStyle.Color,
                        ReferenceStyle.LineType,
                        ReferenceStyle.LineType,
                        ReferenceStyle.Width,
                        ReferenceStyle.Mode);

                    CadView.DrawArcWithArrow(
                        arcCenter.X,
                        arcCenter.Y,
                        0.0,
                        arcRadius,
                        arcStartAngle,
                        arcEndAngle,
                        arcClockwise,
                        ArrowStyle.Default.ArcColor,
                        ArrowStyle.Default.ArcLayer,
                        ArrowStyle.Default.ArcType,
                        ReferenceStyle.Width,
                        ReferenceStyle.Mode);
                }
                else if (RifFragment.ReferenceMode == ReferenceModes.Polyline && SelectedTopoPoint != null)
                {
                    // Polilinea selezionata
                    SelectedTopoPoint.ColorIndex = 0;
                    // The selected entity's ColorIndex is set to 0 just before it is drawn, and
                    // the value stays on the entity after drawing.
                    SelectedTopoPoint.DrawWithLayer(document, CadView, DrawingMode.cdmNormal);                   
                }
            }
                  
            // Perpendicolare
            if (RifFragment.ReferenceMode == ReferenceModes.DistanceOffset)
            {
                // Riferimento (distanza e offset)
                if (RifFragment.Point1 != null && RifFragment.Point2 != null)
                {
                    // Reference points are drawn even when CalculatePoints failed, so the user can
                    // see which inputs produced invalid geometry.
                    RifFragment.Point1.DrawWithLayer(
                        document,
                        CadView,
                        DrawingMode.cdmNormal);

                    RifFragment.Point2.DrawWithLayer(
                        document,
                        CadView,
                        DrawingMode.cdmNormal);                    
                }
            }
            else if (RifFragment.ReferenceMode == ReferenceModes.ThreePoints)
            {                   
                // Riferimento (centro e punti)
                if (RifFragment.Point1 != null && 
                    RifFragment.Point2 != null &&
                    RifFragment.Point3 != null)
                {
                    RifFragment.Point1.DrawWithLayer(
                        document,
                        CadView,
                        DrawingMode.cdmNormal);

                    RifFragment.Point2.DrawWithLayer(
                        document,
                        CadView,
                        DrawingMode.cdmNormal);

                    RifFragment.Point3.DrawWithLayer(
                        document,
                        CadView,
                        DrawingMode.cdmNormal);                   
                }
            }
            else if (RifFragment.ReferenceMode == ReferenceModes.RadiusPoints)
            {
                // Riferimento (raggio e punti)
                if (RifFragment.Point1 != null && RifFragment.Point2 != null)
                {
                    RifFragment.Point1.DrawWithLayer(
                        document,
                        CadView,
                        DrawingMode.cdmNormal);

                    RifFragment.Point2.DrawWithLayer(
                        document,
                        CadView,
                        DrawingMode.cdmNormal);                   
                }
            }
            // DISTANZA CALCOLATA
            if (pointCalculated)
            {               
                // Offset
                CadView.DrawLine(
                    basePoint.X,
                    basePoint.Y,
                    0.0,
                    NewPoint.X,
                    NewPoint.Y,
                    0.0,                   
                    ResultStyle.Color, //Colore
                    ResultStyle.Layer,  //Layer
                    ResultStyle.LineType,  //Type
                    ReferenceStyle.Width,
                    ReferenceStyle.Mode);               

                // Punto
                short trashcolor = ResultStyle.PointColor;              
                // The point is labelled Strings[7] and drawn as a square at NewPoint's elevation
                // value. trashcolor supplies the colour and is also passed by ref, and the value
                // written back is not read.
                CadView.DrawTopoPoint(
                    NewPoint.X,
                    NewPoint.Y,
                    NewPoint.Z.Value,
                    Strings[7],
                    "",
                    NewPoint.Z,
                    PointStyle.Width,
                    PointStyle.LineType,
                    trashcolor, //Colore
                    PointStyle.Symbol,
                    DrawingMode.cdmNormal,
                    TopoPointType.cptSquare,
                    false,
                    ref trashcolor);               
            }
        }

        /// <summary>
        /// Reports zero points whenever the CAD view asks.
        /// </summary>
        private void CadView_OnCountTopoPoints(bool count, out int pointCount)
        {
            // Questa Activity non gestisce punti topografici
            pointCount = 0;
        }

        /// <summary>
        /// Shows the CAD zoom buttons, then switches the shared area to the map.
        /// </summary>
        private void ShowMapButton_Click(object sender, EventArgs e)
        {
            CadView.ShowZoomButtons();
            ShowMap();
        }

        /// <summary>
        /// Initializes the map on every switch; the map loads its content on the first load. If
        /// initialization throws, MapView_OnReturn brings the CAD view back, so the area is never
        /// left without a visible view.
        /// </summary>
        private void ShowMap()
        {
            // Non ci mette niente, si inizializza al primo Load
            try
            {
                // Mappa
                MapView.InitializeMap(this, true);
                CadView.Visibility = ViewStates.Gone;
                MapView.Visibility = ViewStates.Visible;
            }
            catch
            {
                MapView_OnReturn(null, null);
            }
        }

        /// <summary>
        /// Hides the map, shows the CAD view and regenerates it. It is used both by the map's
        /// return event and as ShowMap's fallback with null arguments.
        /// </summary>
        private void MapView_OnReturn(object sender, EventArgs e)
        {
            // Event torno a CAD

            // Forza ritorno a plottaggio da mappa
            MapView.Visibility = ViewStates.Gone;
            CadView.Visibility = ViewStates.Visible;
            CadView.Regen();
        }

        /// <summary>
        /// Picks the online map or the offline map from the document settings only when loadMaps is
        /// true. It then draws the reference points that are set for the current mode, and a marker
        /// for the result if one exists and converts to geographic coordinates.
        /// </summary>
        private void MapView_OnLoadData(OsmMapViewer mView, bool loadMaps)
        {
            // Plottaggio Map

            // Visualizza mappe/WMS scegliendo tra OffLine/OnLine
            if (loadMaps)
            {
                if (document.MapSettings.OnlineMode)
                {
                    MapView.CurrentMapOnline = document.MapSettings.MapOnline;
                }
                else
                {
                    MapView.SetOfflineMap(document.MapSettings.MapOnffline);
                }                              
            }                    
            
            // Visualizza area di sfilo
            if (RifFragment.ReferenceMode == ReferenceModes.DistanceOffset &&
               RifFragment.Point1 != null && RifFragment.Point2 != null)
            {
                RifFragment.Point1.DrawOnOsmMap(
                    document,
                    mView,
                    DrawingMode.cdmNormal);

                RifFragment.Point2.DrawOnOsmMap(
                    document,
                    mView,
                    DrawingMode.cdmNormal);
            }

            else if (RifFragment.ReferenceMode == ReferenceModes.ThreePoints &&
                   RifFragment.Point1 != null &&
                     RifFragment.Point2 != null &&
                     RifFragment.Point3 != null)
            {
                RifFragment.Point1.DrawOnOsmMap(
                    document,
                    mView,
                    DrawingMode.cdmNormal);

                RifFragment.Point2.DrawOnOsmMap(
                    document,
                    mView,
                    DrawingMode.cdmNormal);

                RifFragment.Point3.DrawOnOsmMap(
                    document,
                    mView,
                    DrawingMode.cdmNormal);
            }                  

            else if (RifFragment.ReferenceMode == ReferenceModes.RadiusPoints &&
                     RifFragment.Point1 != null && RifFragment.Point2 != null)
            {
                RifFragment.Point1.DrawOnOsmMap(
                    document,
                    mView,
                    DrawingMode.cdmNormal);

                RifFragment.Point2.DrawOnOsmMap(
                    document,
                    mView,
                    DrawingMode.cdmNormal);                                      
            }

            // DISTANZA CALCOLATA
            GPSPosition GPSPos;
            // With no geographic conversion available, CalcOsmMapPosition returns false and no
            // marker is placed.
            if (pointCalculated && CalcOsmMapPosition(NewPoint, out GPSPos))
            {
                Osmdroid.Views.Overlay.Marker m = mView.DrawPoint(
                    Strings[7],
                    GPSPos,
                    MIRITIACad.Resource.Drawable.ic_topopoint_r);
            }                                              
        }

        /// <summary>
        /// Loads the document's online or offline WMS server list, depending on the mode the map
        /// reports, as active layers.
        /// </summary>
        private void MapView_OnLoadWMS(bool online)
        {
            List<TWMSMap_Server> WMSList = null;
            if (online)
            {
                WMSList = document.MapSettings.WMSOnlineList.ToList<TWMSMap_Server>();
            }
            else
            {
                WMSList = document.MapSettings.WMSOfflineList.ToList<TWMSMap_Server>();
            }

            // Carica i layers WMS attivi                    
            if (WMSList != null)
            {
                MapView.LoadWMSLayer(WMSList, online, true);
            }                 
        }
        
        /// <summary>
        /// Map counterpart of CadView_OnRegenDrawing, drawn in geographic coordinates. In
        /// ThreePoints and RadiusPoints modes the reference is drawn as a whole filled circle of
        /// radius arcRadius around arcCenter, not as an arc. The colour arguments 0 and 1 select
        /// CAD colour indexes, converted later in DrawMapLine.
        /// </summary>
        private void MapView_OnRegenDrawing(OsmMapViewer mView)
        {
            // Event torno a MAP

            // Plottaggio Punti in mappa
            if (RifFragment.ReferenceMode == ReferenceModes.DistanceOffset &&
                RifFragment.Point1 != null && RifFragment.Point2 != null)
            {
                // Offset
                if (pointCalculated) DrawMapLine(mView, RifFragment.Point1.PointPosition, basePoint, 0, PointStyle.LineType);

                // 2^ Linea (Passante per offset)
                DrawMapLine(mView, RifFragment.Point1.PointPosition, RifFragment.Point2.PointPosition, 1, PointStyle.LineType);                   
            }
            else if (RifFragment.ReferenceMode == ReferenceModes.ThreePoints ||
                     RifFragment.ReferenceMode == ReferenceModes.RadiusPoints)
            {
                // Arco
                DrawMapCircle(
                    mView,
                    arcCenter,
                    arcRadius,
                    ResultStyle.Color,
                    PointStyle.Width,
                    PointStyle.LineType,
                    ResultStyle.FillAlpha);
            }
            else if (RifFragment.ReferenceMode == ReferenceModes.Polyline &&
                     SelectedTopoPoint != null)
            {
                // Polilinea selezionata
                SelectedTopoPoint.ColorIndex = 0;
                bool t = SelectedTopoPoint.DrawOnOsmMap(document, mView, DrawingMode.cdmNormal);
            }

            // The offset segment from foot point to result is drawn only once a result exists. Any
            // segment whose ends fail to convert is skipped inside DrawMapLine.
            if (pointCalculated)
            {
                // DISTANZA CALCOLATA
                DrawMapLine(mView, basePoint, NewPoint, 0, PointStyle.LineType);
            }
        }

        /// <summary>
        /// Converts a local point to latitude and longitude in degrees through the document's
        /// GpsStore, whose angles are converted from radians here. On failure it returns false with
        /// a default GPSPosition, so callers must check the result before using it.
        /// </summary>
        public bool CalcOsmMapPosition(XYZPoint pos, out GPSPosition GPSPos)
        {
            double lat, lon, h;

            if (MainActivity.AppActivity.Document.GpsStore.LocalToGeographic(pos.X, pos.Y, pos.Z, out lat, out lon, out h))
            {                     
                GPSPos = new GPSPosition(             
                Maths.RadiansToDegrees(lat, true),
                Maths.RadiansToDegrees(lon, true),
                h);
              
                return true;
            }
            GPSPos = new GPSPosition();
            return false;
        }

        /// <summary>
        /// Draws only when both ends convert to geographic coordinates. The CAD colour index
        /// becomes ARGB, and the layer and width come from the result and point styles.
        /// </summary>
        private void DrawMapLine(OsmMapViewer mView, XYZPoint startPoint, XYZPoint endPoint, int color, short lineType)
        {
            GPSPosition GPSPos1;
            if (CalcOsmMapPosition(startPoint, out GPSPos1))
            {
                GPSPosition GPSPos2;
                if (CalcOsmMapPosition(endPoint, out GPSPos2))
                {                                                        
                    mView.DrawLine(
                    GPSPos1,
                    GPSPos2,
                    XCAD.CADColor2ARGB(color),
                    ResultStyle.Layer,
                    lineType,
                    PointStyle.Width);
                }                                         
            }
         }

        /// <summary>
        /// The centre must convert to geographic coordinates or nothing is drawn. The radius is
        /// passed on unchanged in local distance units, and the fill colour is made partly
        /// transparent with the given alpha.
        /// </summary>
        private void DrawMapCircle(OsmMapViewer mView, XYZPoint center, double radius, short fillColor, short lineColor, short lineType, byte alpha)
        {
            GPSPosition GPSPos;
            if (CalcOsmMapPosition(center, out GPSPos))
            {
                mView.DrawFillCircle(
                    GPSPos,
                    radius,
                    XCAD.CADColor2ARGB(lineColor),
                    XCAD.CADColor2ARGB(fillColor, alpha),
                    ResultStyle.Layer,
                    lineType,
                    PointStyle.Width);
            }          
        }

        /// <summary>
        /// Opens the map chooser; its answer returns through OnActivityResult under
        /// selectMapRequestCode.
        /// </summary>
        private void MapView_OnChangeMap()
        {
            dlgSelectMap.SelectMap(this, selectMapRequestCode, MapView);
        }
        
        /// <summary>
        /// Rebuilds all derived geometry from the fragments for the current reference mode. It
        /// returns false only for invalid geometry, with a warning when showMessages is true.
        /// Missing points, or a page before PageLimits.OffsetPage or PolylinePage, give true with
        /// pointCalculated still false. So a true result does not mean a point was computed.
        /// </summary>
        internal bool CalculatePoints(bool showMessages)
        {
            double footX = default(double), footY = default(double), sideDistance = default(double);

            bool result = true;
            // The page index decides whether the offset point is computed or only the reference is
            // checked.
            int index = GetCurrentPage();

            // Reset valori
            arcCenter.Reset();
            arcRadius = 0.0;
            arcStartAngle = 0.0;
            arcEndAngle = 0.0;
            arcClockwise = false;
            pointCalculated = false;

            // Rimuove il messaggio del simbolo CalcOffset dalla pagina dell'Height
            storedPointName = "";

            // Needs Point1 and Point2 with coordinates. Points closer than
            // Tolerances.MinCenterDistance in plan are rejected.
            if (RifFragment.ReferenceMode == ReferenceModes.DistanceOffset)
            {
                // Riferimento (distanza e offset)
                if (RifFragment.Point1 != null && RifFragment.Point2 != null &&
                    RifFragment.Point1.XYZData && RifFragment.Point2.XYZData)
                { 
                    // Tra Punto1 - Punto2 (Distanza tra i centri) della retta di riferimento
                    double distance = Maths.Distance2D(
                        RifFragment.Point1.PointPosition,
                        RifFragment.Point2.PointPosition);

                    // Distanza tra i centri
                    if (distance < Tolerances.MinCenterDistance)
                    {
                        if (showMessages == true)
                        {
                            // Distanza tra i centri non valida
                            Messages.MessageWarningOK(this, Strings[13], Strings[14]);
                            ((TextEdit)RifFragment.Point1Panel.EditComponent).RequestFocus();
                        }

                        result = false;
                        return result;
                    }

                    // Posiziona se stesso facendo Zoom a Tempo 
                    if (index < PageLimits.OffsetPage) return result;

                    if (RifFragment.Point1 == null) return result;

                    if (RifFragment.Point2 == null) return result;                                      

                    // Offset
                    double finaloffset = ParamFragment.OffsetValue;
                    if (!ParamFragment.OffsetPanel.LeftRightButton.RightDirection)
                        finaloffset = -finaloffset;
                              
                    Maths.DistSq2XY(
                        RifFragment.Point1.PointPosition.X,
                        RifFragment.Point1.PointPosition.Y,
                        RifFragment.Point1.PointPosition.Z,
                        RifFragment.Point2.PointPosition.X,
                        RifFragment.Point2.PointPosition.Y,
                        RifFragment.Point2.PointPosition.Z,
                        ParamFragment.DistanceValue,
                        finaloffset,
                        out NewPoint.X,
                        out NewPoint.Y,
                        out basePoint.X,
                        out basePoint.Y,
                        out basePoint.Z);

                    // Calcolo altimetria di tre punti (0/2 valori)
                    if (basePoint.Z.IsValue)
                    {
                        // NewPoint's elevation is the foot elevation plus or minus the height
                        // panel value. For example, a foot at 100.0 with height 1.5 gives 101.5
                        // upward or 98.5 downward. When the foot has no elevation, NewPoint's Z is
                        // marked absent.
                        if (ParamFragment.HeightPanel.UpDownButton.UpDirection)
                        {
                            NewPoint.Z.Value = basePoint.Z.Value + ((DoubleEdit)ParamFragment.HeightPanel.EditComponent).Value;
                        }
                        else
                        {
                            NewPoint.Z.Value = basePoint.Z.Value - ((DoubleEdit)ParamFragment.HeightPanel.EditComponent).Value;
                        }
                        NewPoint.Z.IsValue = true;
                    }
                    else
                    {
                        NewPoint.Z.Value = 0.0;
                        NewPoint.Z.IsValue = false;
                    }

                    // Post Step
                    pointCalculated = true;
                }               
            }
            else if (RifFragment.ReferenceMode == ReferenceModes.ThreePoints)
            {
                // Riferimento (centro e punti)
                if (RifFragment.Point1 != null && 
                    RifFragment.Point2 != null &&
                    RifFragment.Point3 != null &&
                    RifFragment.Point1.XYZData &&
                    RifFragment.Point2.XYZData && 
                    RifFragment.Point3.XYZData)
                {
                    // Tra tutti e tre i punti (escluse le perpendicolari)
                    double distance12 = Maths.Distance2D(
                        RifFragment.Point1.PointPosition,
                        RifFragment.Point2.PointPosition);

                    // All three plan distances between the points must meet their tolerances
                    // before a circle is fitted through them.
                    double distance13 = Maths.Distance2D(
                        RifFragment.Point1.PointPosition,
                        RifFragment.Point3.PointPosition);

                    double distance23 = Maths.Distance2D(
                        RifFragment.Point2.PointPosition,
                        RifFragment.Point3.PointPosition);

                    // Tre punti non validi
                    if (distance12 < Tolerances.MinDistance12 ||
                        distance13 < Tolerances.MinDistance13 ||
                        distance23 < Tolerances.MinDistance23)
                    {
                        if (showMessages == true)
                        {                            
                            Messages.MessageWarningOK(this, Strings[15], Strings[16]);
                            ((TextEdit)RifFragment.Point1Panel.EditComponent).RequestFocus();
                        }
                        result = false;
                    }
                    else if (Maths.Points2Circle(
                        RifFragment.Point1.PointPosition.X, RifFragment.Point1.PointPosition.Y,
                        RifFragment.Point2.PointPosition.X, RifFragment.Point2.PointPosition.Y,
                        RifFragment.Point3.PointPosition.X, RifFragment.Point3.PointPosition.Y,
                            out arcCenter.X, out arcCenter.Y, out arcRadius))
                    {
                        // Posizione di partenza per l'angolo
                        double x1, y1, x2, y2, z3;

                        // Colcolo angolo di partenza del arco (in radianti)
                        Maths.Versore(
                            arcCenter.X, arcCenter.Y,
                            RifFragment.Point1.PointPosition.X, RifFragment.Point1.PointPosition.Y,
                            out x1, out y1, out x2, out y2, out z3);

                        // The arc runs from the direction of Point1 to the direction of Point3,
                        // both seen from the fitted centre.
                        arcStartAngle = Maths.Versore2Ang(x1, y1);

                        // Colcolo angolo finale del arco (in radianti)
                        Maths.Versore(
                            arcCenter.X, arcCenter.Y,
                            RifFragment.Point3.PointPosition.X, RifFragment.Point3.PointPosition.Y,
                            out x1, out y1, out x2, out y2, out z3);

                        // XY2DistSq places Point2 against the chord from Point1 to Point3. A
                        // negative side distance makes the arc clockwise, so the arc passes
                        // through Point2.
                        arcEndAngle = Maths.Versore2Ang(x1, y1);

                        // Allineazione delle perpendicolari
                        Maths.XY2DistSq(
                            RifFragment.Point1.PointPosition.X,
                            RifFragment.Point1.PointPosition.Y,
                            RifFragment.Point3.PointPosition.X,
                            RifFragment.Point3.PointPosition.Y,
                            RifFragment.Point2.PointPosition.X,
                            RifFragment.Point2.PointPosition.Y,
                            out footX,
                            out footY,
                            out z3,
                            out sideDistance);

                        arcClockwise = sideDistance < 0.0;
                    }
                    else
                    {
                        // Tre punti allineati
                        if (showMessages == true)
                        {                        
                            Messages.MessageWarningOK(this, Strings[17], Strings[18]);
                            ((TextEdit)RifFragment.Point1Panel.EditComponent).RequestFocus();
                        }
                        result = false;
                    }

                    // Runs after either branch. It computes a result only from the offset page on,
                    // using the arc fields as they stand.
                    CalculateArcPoint();
                }
            }
            else if (RifFragment.ReferenceMode == ReferenceModes.RadiusPoints)
            {
                // Riferimento (raggio e punti)
                if (RifFragment.Point1 != null && RifFragment.Point2 != null &&
                    RifFragment.Point1.XYZData && RifFragment.Point2.XYZData)
                {
                    // Punto Centro dell'arco da disegnare (se esistente)
                    XYZPoint p3, p4;
                    // The arc centre lies at distance R from both points, so it is an intersection
                    // of the circles of radius R centred on Point1 and Point2. For example, with
                    // points 10 apart and R equal to 5 the circles touch only at the midpoint;
                    // with R below 5 they do not meet and the radius warning follows.
                    int ic = Maths.IntersectCircles(
                        RifFragment.Point1.PointPosition,
                        RifFragment.RadiusValue,
                        RifFragment.Point2.PointPosition,
                        RifFragment.RadiusValue,
                        out p3,
                        out p4);
                    
                    if (ic >= 1)
                    {
                        // With one intersection, that point is the centre.
                        if (ic == 1)
                        {
                            // 1 solo punto di intersezione trovato, calcoli sui centri
                            arcCenter = p3;
                        }
                        else
                        {
                            // 2 punti di intersezione trovati, calcoli sulle misure degli archi
                            double arcLength1 = Maths.CalcArcLength(
                                p3.X,
                                p3.Y,
                                RifFragment.Point1.PointPosition.X,
                                RifFragment.Point1.PointPosition.Y,
                                RifFragment.Point2.PointPosition.X,
                                RifFragment.Point2.PointPosition.Y,
                                RifFragment.RadiusValue,
                                RifFragment.ClockwisePanel.SwitchComponent.Checked);

                            // With two candidate centres, the one giving the shorter arc from
                            // Point1 to Point2 in the chosen direction wins. On equal lengths p4
                            // is taken.
                            double arcLength2 = Maths.CalcArcLength(
                                p4.X,
                                p4.Y,
                                RifFragment.Point1.PointPosition.X,
                                RifFragment.Point1.PointPosition.Y,
                                RifFragment.Point2.PointPosition.X,
                                RifFragment.Point2.PointPosition.Y,
                                RifFragment.RadiusValue,
                                RifFragment.ClockwisePanel.SwitchComponent.Checked);

                            // Ritorna il valore minimo a parità di distanza TRA i due possibili
                            if (arcLength1 < arcLength2)
                            {
                                arcCenter = p3;
                            }
                            else
                            {
                                arcCenter = p4;
                            }
                        }

                        // Posizione di partenza per l'angolo
                        double x1, y1, x2, y2, z3;

                        // Colcolo angolo di partenza del arco (in radianti)
                        Maths.Versore(
                            arcCenter.X, arcCenter.Y,
                            RifFragment.Point1.PointPosition.X, RifFragment.Point1.PointPosition.Y,
                            out x1, out y1, out x2, out y2, out z3);

                        arcStartAngle = Maths.Versore2Ang(x1, y1);

                        // Colcolo angolo finale del arco (in radianti)
                        Maths.Versore(
                            arcCenter.X, arcCenter.Y,
                            RifFragment.Point2.PointPosition.X, RifFragment.Point2.PointPosition.Y,
                            out x1, out y1, out x2, out y2, out z3);

                        arcEndAngle = Maths.Versore2Ang(x1, y1);

                        // Direction and radius come straight from the reference page, unlike
                        // ThreePoints, where both are derived from the points.
                        arcClockwise = RifFragment.ClockwisePanel.SwitchComponent.Checked;
                        arcRadius = RifFragment.RadiusValue;

                        CalculateArcPoint();
                        // Returns true once a centre exists, whether or not CalculateArcPoint
                        // produced a point. pointCalculated tells those cases apart.
                        return result;
                    }

                    // Reached only when the circles do not meet: the radius warning is shown and
                    // focus moves to the radius input.
                    if (showMessages == true)
                    {                    
                        Messages.MessageWarningOK(this, Strings[23], Strings[24]);
                        ((TextEdit)RifFragment.RadiusPanel.EditComponent).RequestFocus();
                    }
                    result = false;
                    return result;
                }
            }
            // Polilinea
            else if (RifFragment.ReferenceMode == ReferenceModes.Polyline && SelectedTopoPoint != null)
            {
                // Posiziona se stesso facendo Zoom a Tempo
                if (index < PageLimits.PolylinePage) return result;

                // Offset
                double finaloffset = ParamFragment.OffsetValue;
                if (!ParamFragment.OffsetPanel.LeftRightButton.RightDirection)
                    finaloffset = -finaloffset;

                // Calcolo del cetro della perpendicolare
                pointCalculated = SelectedTopoPoint.EvaluatePoint(
                    ParamFragment.DistanceValue,
                    finaloffset,
                    out NewPoint.X,
                    out NewPoint.Y,
                    out NewPoint.Z,
                    out basePoint.X,
                    out basePoint.Y,
                    out basePoint.Z);
            }

            return result;
        }

        /// <summary>
        /// Evaluates the reference arc built from the shared arc fields at
        /// ParamFragment.DistanceValue with the signed offset. It sets pointCalculated only if
        /// CadArc.EvaluatePoint succeeds, and does nothing before PageLimits.OffsetPage.
        /// </summary>
        private void CalculateArcPoint()
        {
            // Post Step
            pointCalculated = false;

            // Posiziona se stesso facendo Zoom a Tempo 
            int index = GetCurrentPage();
            if (index >= PageLimits.OffsetPage)
            {
                // Offset
                double finaloffset = ParamFragment.OffsetValue;
                if (!ParamFragment.OffsetPanel.LeftRightButton.RightDirection)
                    finaloffset = -finaloffset;

                CadArc arc = new CadArc();
                arc.StartAngle = arcStartAngle;
                arc.EndAngle = arcEndAngle;
                arc.Clockwise = arcClockwise;
                arc.Center = arcCenter;
                arc.Radius = arcRadius;


                // The foot elevation is interpolated along the arc only when both end points of
                // the arc have elevations. The end is Point3 for ThreePoints and Point2 for
                // RadiusPoints.
                if (arc.EvaluatePoint(
                    ParamFragment.DistanceValue,
                    finaloffset,
                    out NewPoint.X,
                    out NewPoint.Y,
                    out NewPoint.Z,
                    out basePoint.X,
                    out basePoint.Y,
                    out basePoint.Z))
                {
                    // Calcolo dell'interpolazione sulla z
                    if (RifFragment.ReferenceMode == ReferenceModes.ThreePoints &&
                        RifFragment.Point1 != null &&
                        RifFragment.Point1.PointPosition.Z.IsValue &&
                        RifFragment.Point3 != null &&
                        RifFragment.Point3.PointPosition.Z.IsValue)              
                    {
                        // Quota dello stacco
                        double pp = Maths.CalcArcLength(
                            arcCenter.X,
                            arcCenter.Y,
                            RifFragment.Point1.PointPosition.X,
                            RifFragment.Point1.PointPosition.Y,
                            RifFragment.Point3.PointPosition.X,
                            RifFragment.Point3.PointPosition.Y,
                            arcRadius,
                            arcClockwise);

                        // Perpendicolare
                        basePoint.Z.Value = Maths.Interpolate(
                            0.0,
                            RifFragment.Point1.PointPosition.Z.Value,
                            pp,
                            RifFragment.Point3.PointPosition.Z.Value,
                            ParamFragment.DistanceValue);

                        // Interpolate receives Point1's elevation at arc position 0 and the end
                        // elevation at position pp, the arc length from CalcArcLength, and is
                        // evaluated at ParamFragment.DistanceValue.
                        basePoint.Z.IsValue = true;
                    }
                    else if (RifFragment.ReferenceMode == ReferenceModes.RadiusPoints &&
                        RifFragment.Point1 != null && 
                        RifFragment.Point1.PointPosition.Z.IsValue &&
                        RifFragment.Point2 != null &&
                        RifFragment.Point2.PointPosition.Z.IsValue)
                    {                                                     
                        // Quota dello stacco
                        double pp = Maths.CalcArcLength(
                            arcCenter.X, 
                            arcCenter.Y,
                            RifFragment.Point1.PointPosition.X,
                            RifFragment.Point1.PointPosition.Y,
                            RifFragment.Point2.PointPosition.X,
                            RifFragment.Point2.PointPosition.Y, 
                            arcRadius,
                            arcClockwise);

                        // Perpendicolare
                        basePoint.Z.Value = Maths.Interpolate(
                            0.0,
                            RifFragment.Point1.PointPosition.Z.Value,
                            pp,
                            RifFragment.Point2.PointPosition.Z.Value,
                            ParamFragment.DistanceValue);

                        // RadiusPoints uses the same interpolation as ThreePoints, with Point2 as
                        // the arc's end.
                        basePoint.Z.IsValue = true;
                    }
                    else
                    {
                        // With no usable end elevations the foot has no Z. NewPoint then takes
                        // basePoint's Z, so in the arc modes the result always has the foot's
                        // elevation and no height offset is applied.
                        basePoint.Z.Value = 0.0;
                        basePoint.Z.IsValue = false;
                    }

                    // Uniforma i valori di Z coordinata (risultano uguali)
                    NewPoint.Z = basePoint.Z;

                    // Post Step
                    pointCalculated = true;
                }
            }
        }

        

        // Tabs

        public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            /// <summary>
            /// The activity whose fragment fields and TabTitles the adapter reads and fills.
            /// </summary>
            private COGO_DistOffset owner;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, COGO_DistOffset activity) : base(fm)
            {
                owner = activity;
            }

            /// <summary>
            /// Creates each page fragment on first request and stores it on the activity, so later
            /// requests and the activity's own code share one instance. Unknown positions get a new
            /// empty Fragment.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment fragment = null;
                switch (position)
                {
                    case PageReference:
                        if (owner.RifFragment == null)
                        {
                            owner.RifFragment = new DistOffsetRifFragment(owner);  
                        }
                        fragment = owner.RifFragment;
                        break;
                    case PageParameters:
                        if (owner.ParamFragment == null)
                        {
                            owner.ParamFragment = new DistOffsetParamFragment(owner);
                        }
                        fragment = owner.ParamFragment;
                        break;
                    case PageResult:
                        if (owner.ResultFragment == null)
                        {
                            owner.ResultFragment = new DistOffsetResultFragment(owner);
                        }
                        fragment = owner.ResultFragment;
                        break;
                    default:
                        fragment = new Android.Support.V4.App.Fragment();
                        break;
                }
                return fragment;
            }

            public override int Count
            {
                // The page count is the number of titles, three after InitializeTabs.
                get { return owner.TabTitles.Length; }
            }

            public string GetTitle(int position)
            {
                // The position wraps around the title count before uppercasing; for example,
                // position 4 with three titles gives the title at index 1.
                return owner.TabTitles[position % owner.TabTitles.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                // Every tab reports itself as visible.
                return true;
            }
        }
        
    }
}
