/*
 * Shows the cross sections of one road axis for stakeout. The caller passes an axis index and
 * optional surface and vertex indices through the Intent. The activity fills a combo with the
 * surface names of the document's ActiveStakeoutSurface, lists the chosen surface's vertices
 * through a VertexAdapter, and draws the section in an XCAD view. Clicking a row or changing the
 * combo resets the selection and calls Regen: RegenDrawing draws the section, then
 * AfterRegenDrawing circles the selected vertex. ActiveStakeoutSurface is shared document state
 * that every handler reads, and the Select button returns the chosen surface, vertex coordinates
 * and vertex index to the caller.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using MIRITIA;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using MIRITIA.Cad;
using Surveying;

namespace XPAD.Roads
{
    [Activity(Label = "dlgCrossSection")]
    public class dlgCrossSection : BaseActivity, ToolBar.IOnBarListener
	{
        /// <summary>
        /// Intent extra key for the index into the document's Axis list; it is read once in
        /// OnCreate.
        /// </summary>
        public const string PARAM_ROAD_INDEX                    = "_indexCross";

        public const string PARAM_SURFACE_INDEX                 = "_indexSurfacesStakeout";      // IN input e ritorno output
        public const string PARAM_VERTEX_INDEX                  = "_indexVertexStakeout";        // IN input e ritorno output
        /// <summary>
        /// Written only on Select, these two keys carry the selected vertex's X and Y values
        /// (doubles), not indices.
        /// </summary>
        public const string PARAM_SURFACE_VERTEX_X_INDEX        = "_indexSurfacesVertexX";       // only OUT
        public const string PARAM_SURFACE_VERTEX_Y_INDEX        = "_indexSurfacesVertexY";       // only OUT

        /// <summary>
        /// Boolean extra that only decides which button OnCreate adds third to the bottom bar.
        /// </summary>
        public const string PARAM_BUTTON_OK                     = "_buttonOk"; 

        private const int TYPE_TITLE = 0;
        private const int TYPE_CONTENT = 1;

        //==============================================================================================
        private PanelComboInput panelCombo;

        private ListView listview;
        private MIRITIA.Cad.XCAD DrawingView;
        private CommandLineInvoker AppState;
        /// <summary>
        /// Axis picked by _indexCross; its CrossSections seed ActiveStakeoutSurface when none is
        /// active yet.
        /// </summary>
        private TAxis _axis;
        /// <summary>
        /// Filled in Surfaces order, so a combo position is also an index into
        /// ActiveStakeoutSurface.Surfaces.
        /// </summary>
        private System.Collections.ArrayList _surfaceNames;
        private PanelLabelInput _panelElev;
        /// <summary>
        /// Replaced by a new adapter each time the combo changes, so it always wraps the vertex
        /// list of the visible surface.
        /// </summary>
        private VertexAdapter _adapter;
        private bool _buttonOk;
        private int _indexCross;
        /// <summary>
        /// Starts from the Intent, then follows the combo position; Select returns a result only
        /// when it is above the threshold.
        /// </summary>
        private int _indexSurfacesStakeout;
        /// <summary>
        /// Used only in OnCreate to restore the row that was selected on a previous opening.
        /// </summary>
        private int _indexVertexStakeout;
        /// <summary>
        /// Localized strings loaded once; the title and every caption index into it, so it must
        /// load before them.
        /// </summary>
        private string[] CellLabels;

        //==============================================================================================


		public dlgCrossSection()
			: base((AppBarOptions)ResourceIds.GetInt(26436))
		{
		}

        /// <summary>
        /// The step order matters: the combo must be filled before the adapter is built, because
        /// the adapter reads the combo's SelectedItemPosition to pick its surface.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(ResourceIds.GetInt(26164));

            CellLabels = LanguageManager.LoadStrings(ResourceIds.GetInt(26168));

            // OnBarItemClicked receives these buttons by position: 0 exits and 1 returns the
            // selection.
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(26172), ResourceIds.GetInt(26176));
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(26180), ResourceIds.GetInt(26184));

            BottomBar.RegisterBarListener(this);

            AppBar.Title = CellLabels[ResourceIds.GetInt(26188)];

            _indexCross = Intent.GetIntExtra(PARAM_ROAD_INDEX, ResourceIds.GetInt(26192));
            _indexSurfacesStakeout     = Intent.GetIntExtra(PARAM_SURFACE_INDEX, ResourceIds.GetInt(26196));
            _indexVertexStakeout       = Intent.GetIntExtra(PARAM_VERTEX_INDEX, ResourceIds.GetInt(26200));
            _buttonOk       = Intent.GetBooleanExtra (PARAM_BUTTON_OK, ResourceIds.GetInt(26204) != 0);

            if (_buttonOk)
            {
                BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(26208), ResourceIds.GetInt(26212));  
            }
            else
            {
                BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(26216), ResourceIds.GetInt(26220));
            }

            // AppState is the document, so ActiveStakeoutSurface keeps its value between openings
            // of this dialog.
            AppState    = MainActivity.AppActivity.Document;
            // The index is used unchecked, so the caller must pass a valid position in the Axis
            // list.
            _axis       = (TAxis)AppState.Axis[_indexCross];

			listview                = (ListView)FindViewById(ResourceIds.GetInt(26224));
			panelCombo              = (PanelComboInput)FindViewById(ResourceIds.GetInt(26228));

            panelCombo.ComboComponent.Caption = CellLabels[ResourceIds.GetInt(26232)];

            _panelElev              = FindViewById<PanelLabelInput>(ResourceIds.GetInt(26236));
            _panelElev.Caption       = CellLabels[ResourceIds.GetInt(26240)];

            DrawingView                     = FindViewById<XCAD>(ResourceIds.GetInt(26244));
            DrawingView.SetSymbolsPath      (MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            // Regen raises this handler, which draws the section for the current combo and list
            // selection.
            DrawingView.OnRegenDrawing     += RegenDrawing;
            DrawingView.DistanceUnits       = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
			DrawingView.CloseButton         = ResourceIds.GetInt(26248) != 0;
            DrawingView.UseUniqueColor      = ResourceIds.GetInt(26252) != 0;
            DrawingView.UseLinetypes        = ResourceIds.GetInt(26256) != 0;

            DrawingView.DisplayPointName        = ResourceIds.GetInt(26260) != 0;
            DrawingView.DisplayPointCode        = ResourceIds.GetInt(26264) != 0;
            DrawingView.DisplayPointElev        = ResourceIds.GetInt(26268) != 0;
            DrawingView.DisplayPointSymbol      = ResourceIds.GetInt(26272) != 0;
            DrawingView.DisplayPointDescription = ResourceIds.GetInt(26276) != 0;
            
            DrawingView.LineWidthFactor         = ResourceIds.GetInt(26280);
            DrawingView.HQDrawing               = ResourceIds.GetInt(26284) != 0;

            DrawingView.ZoomAllRecalcExtView    = ResourceIds.GetInt(26288) != 0;

            // Runs after each regen, so the stakeout circle is drawn on top of the freshly drawn
            // section.
            DrawingView.OnAfterRegenDrawing += AfterRegenDrawing;

            // Parte relativa alla funzione di stakeout.           
            if (AppState.ActiveStakeoutSurface == null) // Se non sto facendo STAKEOUT, imposto la sezione corrente
                AppState.ActiveStakeoutSurface = _axis.CrossSections[ResourceIds.GetInt(26296)];

            // Must run after ActiveStakeoutSurface is set, because it reads that section's
            // Surfaces.
            FillComboBoxSurfaces ();

            // Subscribed after FillComboBoxSurfaces, so the initial SetSpinner call cannot reach
            // ComboComponent_InputChanged.
            panelCombo.Caption = CellLabels[ResourceIds.GetInt(26292)];
            ((TextView)panelCombo.ComboComponent).TextChanged += ComboComponent_InputChanged;

			// Se riapro la lista delle sezioni, il ragno appare nella sezione che avevo scelto precedentemente 

            if (AppState.ActiveStakeoutSurface != null)
            {
                // The adapter keeps a reference to this Vertexes list and formats X and Y with the
                // document's distance unit and decimal digits.
                _adapter = new VertexAdapter(this, this, ResourceIds.GetInt(26300), AppState.ActiveStakeoutSurface.Surfaces[panelCombo.ComboComponent.SelectedItemPosition].Vertexes);
            }

            listview.Adapter            = _adapter;

            listview.ItemClick         += listView_ItemClick;


            // An incoming vertex index above the threshold restores the earlier row; any other
            // value selects the default position.
            if (_indexVertexStakeout > ResourceIds.GetInt(26304))
            {
                // SetSelected clears every other entry first, so at most one row is selected.
                _adapter.SetSelected(_indexVertexStakeout, ResourceIds.GetInt(26308) != 0);
            }
            else
            {
                _adapter.SetSelected(ResourceIds.GetInt(26312), ResourceIds.GetInt(26316) != 0);
            }

            DrawingView.ZoomAll (ResourceIds.GetInt(26320) != 0);
		}

        //==============================================================================================
        // Events
        //==============================================================================================

		void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
            // Replaces the single selection, then Regen redraws both the section and the marker
            // for the new row.
            _adapter.SetSelected(e.Position, ResourceIds.GetInt(26324) != 0);

			DrawingView.Regen();
		}

        /// <summary>
        /// Passes the combo's surface only when a row is selected and the combo has a valid
        /// position; otherwise it draws with a null surface.
        /// </summary>
        private void RegenDrawing(object sender, EventArgs e)
        {
            TCrossSection itemSelected = AppState.ActiveStakeoutSurface;
            
            // GetFirstSelectedPosition scans the adapter rows in order and returns the first
            // selected one, or its default when none is selected.
            if (_adapter.GetFirstSelectedPosition() >= ResourceIds.GetInt(26388))
            {
                if (panelCombo.ComboComponent.SelectedItemPosition >= ResourceIds.GetInt(26392))
                {
                    TCrossSectionSurface itemSelectedSurface = itemSelected.Surfaces[panelCombo.ComboComponent.SelectedItemPosition];
                    itemSelected.DrawXSecView(DrawingView, itemSelectedSurface, ctrlPointInput: ResourceIds.GetInt(26396) != 0);
                    return;
                }
            }

            itemSelected.DrawXSecView(DrawingView, null, ctrlPointInput: ResourceIds.GetInt(26400) != 0);
        }

        private void AfterRegenDrawing(object sender, EventArgs e)
        {
            int indexSelected = _adapter.GetFirstSelectedPosition();

            if (indexSelected >= ResourceIds.GetInt(26404))
            {
                // The selected index is checked against the surface's vertex count before it is
                // used to read a vertex.
                if (AppState.ActiveStakeoutSurface.Surfaces[panelCombo.ComboComponent.SelectedItemPosition].Vertexes.Count > indexSelected)
                {
                    TCrossSectionSurfaceVertex vertex = AppState.ActiveStakeoutSurface.Surfaces[panelCombo.ComboComponent.SelectedItemPosition].Vertexes[indexSelected];
                    if (vertex != null)
                    {
                        AddStakeoutPoint(vertex.X, vertex.Y);
                    }
                }
            }
        }

        //==============================================================================================
        // Model methods
        //==============================================================================================
        private void FillComboBoxSurfaces ()
        {
            // Rebuilt on every call, so the names always match the current ActiveStakeoutSurface.
            _surfaceNames = new System.Collections.ArrayList();
            for (int i = ResourceIds.GetInt(26328); i < AppState.ActiveStakeoutSurface.Surfaces.Count; i += ResourceIds.GetInt(26332))
            {
                _surfaceNames.Add(AppState.ActiveStakeoutSurface.Surfaces[i].Name);
            }

		  // When an incoming surface index is above the threshold, the spinner preselects it;
		  // otherwise it preselects the default position.
		  if (_indexSurfacesStakeout > ResourceIds.GetInt(26336)) // Se lo stakeout è attivo seleziono la stessa sezione
		  {
			  panelCombo.ComboComponent.SetSpinner(CellLabels[ResourceIds.GetInt(26340)], _surfaceNames, _indexSurfacesStakeout);
			  return;
		  }

		  panelCombo.ComboComponent.SetSpinner(CellLabels[ResourceIds.GetInt(26344)], _surfaceNames, ResourceIds.GetInt(26348));
        }
		
        //------------------------------------------Disegno il point --------------------------------------

        private void AddStakeoutPoint(double x_pos, double y_pos)
        {
            // Pixel2Drawing is called on every draw, so wPoint is recomputed from the view each
            // time rather than stored.
            double wPoint = DrawingView.Pixel2Drawing(ResourceIds.GetInt(26352));
            DrawingView.DrawCircle(x_pos,
                    y_pos,  // La Y sono le quote
                    ResourceIds.GetDouble(26356), wPoint,
                    (short)ResourceIds.GetInt(26364), (short)ResourceIds.GetInt(26368), (short)ResourceIds.GetInt(26372), (short)ResourceIds.GetInt(26376),
                    ResourceIds.GetSingle(26380),
                    (DrawingMode)ResourceIds.GetInt(26384));
        }

        //============================================ BackButton ==================================

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only bottom bar clicks are handled; any position other than 0 or 1 does nothing.
            if(sender == BottomBar)
            {
                switch(position)
                {
                    case 0: // Exit
                        // Exit sets a result code with no Intent, so the caller gets no indices
                        // back.
                        SetResult((Result)ResourceIds.GetInt(26408));
                        Finish();
                        break;
                    case 1: // Select
                        // In intent mi salvo la sezione selezionata e il rispettivo vertice.
                        if (_indexSurfacesStakeout > ResourceIds.GetInt(26412))
                        {
                            // Built only when the surface index is above the threshold; otherwise
                            // Select just finishes without setting a result here.
                            Intent intent = new Intent();
                            intent.PutExtra(PARAM_SURFACE_INDEX, _indexSurfacesStakeout);

                            // The vertex extras are added only when a row is selected and its
                            // index exists in the surface at _indexSurfacesStakeout, which the
                            // combo handler keeps in step with the visible surface.
                            if (_adapter.GetFirstSelectedPosition() >= ResourceIds.GetInt(26416) && AppState.ActiveStakeoutSurface.Surfaces[_indexSurfacesStakeout].Vertexes.Count > _adapter.GetFirstSelectedPosition()) // Ovvero se ho selezionato un elemento della lista
                            {
                                intent.PutExtra(PARAM_SURFACE_VERTEX_X_INDEX, AppState.ActiveStakeoutSurface.Surfaces[_indexSurfacesStakeout].Vertexes[_adapter.GetFirstSelectedPosition()].X);
                                intent.PutExtra(PARAM_SURFACE_VERTEX_Y_INDEX, AppState.ActiveStakeoutSurface.Surfaces[_indexSurfacesStakeout].Vertexes[_adapter.GetFirstSelectedPosition()].Y);
                                // Sent under the same key the caller uses as input, so reopening
                                // the dialog with it restores this row.
                                intent.PutExtra(PARAM_VERTEX_INDEX, _adapter.GetFirstSelectedPosition()); // Mando l'indice del vertice corrente
                            }

                            SetResult((Result)ResourceIds.GetInt(26420), intent);
                        }
                        Finish();
                        break;
                    default:
                        break;
                }
            }
        }
        //==============================================================================================
        // comboComponent Event
        //==============================================================================================
        void ComboComponent_InputChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps the stored surface index equal to the combo position, so Select returns the
            // surface the user is looking at.
            _indexSurfacesStakeout = panelCombo.ComboComponent.SelectedItemPosition;

            if (AppState.ActiveStakeoutSurface != null)
            {
                // A new adapter is needed because VertexAdapter only reads the list it was given
                // at construction.
                _adapter = new VertexAdapter(this, this, ResourceIds.GetInt(26424), AppState.ActiveStakeoutSurface.Surfaces[panelCombo.ComboComponent.SelectedItemPosition].Vertexes);
            }
            listview.Adapter = _adapter;
            // The selection is reset because the old row index may not exist in the new surface.
            _adapter.SetSelected(ResourceIds.GetInt(26428), ResourceIds.GetInt(26432) != 0);

            // Redraws with the new surface and selection through RegenDrawing and
            // AfterRegenDrawing.
            DrawingView.Regen();
        }
	}
}
