using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Surveying;
using MIRITIAResource = XPAD.Resource;
using XPADMAP = XPAD;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Cad;
using MIRITIA.GMaps;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using Osmdroid.Util;
using Osmdroid.Views;
using Osmdroid.Views.Overlay;

namespace XPAD.Cogo {
	/// <summary>
	/// Esta clase define la actividad 'SubDivision' dentro de COGO
	/// </summary>
	[Activity (Label = "COGO_SubDivision")]			
	public class COGO_SubDivision : BaseTabFormActivity, ToolBar.IOnBarListener {	
		/// <summary>
		/// Button indices must match the order of AddButton calls in Attach: back 0, save 1, store
		/// image 2, next 3, accept 4.
		/// </summary>
		const short BUTTON_BACK = 0;
		const short BUTTON_NEXT = 3;
		const short BUTTON_STORE = 2;
		const short BUTTON_SELECT = 1;
		
		/// <summary>
		/// Tab indices double as pager positions and as indices into TabTitles. TAB_TOTAL sizes the
		/// title array.
		/// </summary>
		const short TAB_SELECT = 0;
		const short TAB_ZONA = 1;
		const short TAB_AREA = 2;
		const short TAB_RESULT = 3;
		const short TAB_TOTAL = 4;
		
		internal SubDivisionSelectObjFragment SelectObjFragment;
		internal SubDivisionZonaFragment ZonaFragment;
		internal SubDivisionAreaFragment AreaFragment;
		internal SubDivisionResultFragment ResultFragment;
		RelativeLayout CADContainer;
		internal PanelLabelInput CaptionInput;
		internal XCAD CadView;
		internal OsmMapViewer MapViewer;
		CommandLineInvoker Document;
		internal string[] Strings;
		
		bool VertSubd;
		XYZPoint P0;
		XYZPoint P1;
		List<XYZPoint> Pol1;
		List<XYZPoint> Pol2;
		internal List<XYZPoint> Points;
		internal int SelectedPointIndex;
		int PointSign;
		internal XYZPoint ClickPoint;
		internal double CalculatedArea;
		internal PolylineEntity CurrentPath;
		bool SelectObjByDefault;
		bool FirstMapDraw;
		
		internal string[] TabTitles = new string[4]; 
		int RequestCodePointStore = 1;
		internal short SelectionRequestCode = 16;
		internal short MapSelectRequestCode = 10;
		
		/// <summary>
		///  Este constructor define una actividad con AppBar y BottomBar
		/// </summary>
		public COGO_SubDivision () : base (AppBarOptions.None) {
		}

		/// <summary>
		/// Este evento se produce en la creación de la actividad
		/// </summary>
		/// <param name="bundle"> Este parámetro recibe información sobre el estado de la actividad prviamente guardado. 
		protected override void OnCreate (Bundle bundle) {
			base.OnCreate (bundle);
			Strings = LanguageManager.LoadStrings (74);
			SetContentView (MIRITIAResource.Layout.panel_cad_tabform);
			
			Attach();
		}
	
		/// <summary>
		/// Este evento se produce en la eliminación de la actividad
		/// </summary>
		protected override void OnDestroy () {
			// The drawing and map views are disposed before base.OnDestroy, and the fragments
			// after it.
			if (CadView != null) {
				CadView.Dispose();
			}
			if (MapViewer != null) {
				MapViewer.Dispose();
			}
			base.OnDestroy ();
			if (SelectObjFragment != null) {
				SelectObjFragment.Dispose();
			}
			if (ZonaFragment != null) {
				ZonaFragment.Dispose();
			}
			if (AreaFragment != null) {
				AreaFragment.Dispose();
			}
			if (ResultFragment != null) {
				ResultFragment.Dispose();
			}
		}
			
		/// <summary>
		/// Este evento se produce en la pausa de la actividad
		/// </summary>
		protected override void OnPause () {
			base.OnPause ();
		}

		/// <summary>
		/// Este evento se produce en la reanudación de la actividad
		/// </summary>
		protected override void OnResume () {
			base.OnResume ();
		}
		
		/// <summary>
		/// Esta función se produce cuando se pulsa un boton del BottomBar de la actividad
		/// </summary>
		/// <param name="sender"> Este parámetro recibe el la Barra desde la que se invoca el evento
		/// <param name="position"> Este parámetro recibe el la posición del boton pulsado.
		public void OnBarItemClicked (ToolBar sender, int position) {
			// Only BottomBar clicks are handled. Position 4 is the Accept button, which closes the
			// screen with Ok.
			if (sender == BottomBar) {
				switch (position) {		
				case BUTTON_BACK:
					OnBackButton();
					break;
				case BUTTON_NEXT:
					OnNextButton();
					break;
				case BUTTON_SELECT:
					OnSelectButton();
					break;
				case BUTTON_STORE:
					OnStoreButton();
					break;
				case 4:
					SetResult (Result.Ok); 
					Finish ();
					break;
				default:
					break;
				}
			}
		}
	
		/// <summary>
		/// Este metodo es invocado desde la actividad principal una vez terminada la actividad secundaria
		/// </summary>
		/// <param name="requestCode"> Este parámetro recibe el código de petición que se utilizó para lanzar la secundaria.		
		/// <param name="resultCode"> Este parámetro recibe el código del resultado de la actividad secundaria.
		/// <param name="data"> Este parámetro recibe el mensaje de datos retornado por le actividad secundaria.
		protected override void OnActivityResult (int requestCode, [GeneratedEnum] Result resultCode, Intent data) {
			base.OnActivityResult (requestCode, resultCode, data);
			// Returning from the store-point dialog saves the selected result point with the name,
			// code, description and symbol settings the user chose.
			if (requestCode == RequestCodePointStore) {
				if (resultCode == Result.Ok) {
					string auxStr = data.GetStringExtra ("Name");
					string auxStr2 = data.GetStringExtra ("Code");
					string auxStr3 = data.GetStringExtra ("Desc");
					bool auxBln = data.GetBooleanExtra ("Sound", false);
					int auxInt = data.GetIntExtra ("Symbol", MainActivity.AppActivity.TPointSymbol.Default);
					short auxShort1 = data.GetShortExtra ("SymbolFillColor", MainActivity.AppActivity.TPointSymbol.Color);
					short auxShort2 = data.GetShortExtra ("SymbolColor", MainActivity.AppActivity.TPointSymbol.Color);
					float auxSng = data.GetFloatExtra ("SymbolSize", MainActivity.AppActivity.TPointSymbol.Size);
					SurveyStore (auxStr, auxStr2, auxStr3, auxBln, auxInt, auxShort1, auxShort2, auxSng);
				}		

			} else if (requestCode == SelectionRequestCode) {
				if (resultCode == Result.Ok) {
					ChangeSelectionByDefault ();
				}
				
			} else if (requestCode == MapSelectRequestCode) {
				// The map selection result is applied only when data came back. A cancelled map
				// dialog returns null data.
				if (data != null) {
					XPAD.MAP.dlgSelectMap.SetMap (data, MapViewer, Document);
				}
				
			}
		}
	
		/// <summary>
		/// Este metodo realiza la inicializacion de los componentes que forman parte de la actividad
		/// </summary>
		void Attach () {
			// Every piece of state is reset here. SelectedPointIndex -1 means no result point is
			// chosen, and PointSign 1 is the side assumed before any tap.
			CurrentPath = null;
			Pol1 = new List<XYZPoint> ();
			Pol2 = new List<XYZPoint> ();
			Points = new List<XYZPoint> ();
			P0 = new XYZPoint ();
			P1 = new XYZPoint ();
			VertSubd = true;
			SelectedPointIndex = -1;
			PointSign = 1;
			ClickPoint.X = CAD_COGO.DEFAULT_X_VALUE;
			ClickPoint.Y = CAD_COGO.DEFAULT_Y_VALUE;
			CalculatedArea = CAD_COGO.NULL_VALUE;
			SelectObjByDefault = false;
			Document = MainActivity.AppActivity.Document;
			FirstMapDraw = true;
			AppBar.Title = Strings[2];
			
			BottomBar.AddButton (BottomBarButton.Back);
			BottomBar.AddButton (BottomBarButton.Save, Strings[6]);
			BottomBar.AddButtonWithImage (MIRITIAResource.Drawable.ic_save, Strings[9], ViewStates.Visible, MIRITIAResource.Color.base_only_menu_selected);
			BottomBar.AddButton (BottomBarButton.Next);
			BottomBar.AddButton (BottomBarButton.OK, Strings[8]);
			// Save, next and store stay hidden until the screens that use them. OnNextButton and
			// OnBackButton switch them per tab.
			BottomBar.SetButtonVisibility (BUTTON_SELECT, ViewStates.Invisible);
			BottomBar.SetButtonVisibility (BUTTON_NEXT, ViewStates.Invisible);
			BottomBar.SetButtonVisibility (BUTTON_STORE, ViewStates.Invisible);
			BottomBar.RegisterBarListener (this);
			
			CADContainer = FindViewById<RelativeLayout> (MIRITIAResource.Id.ContainerLayout);
			CaptionInput = FindViewById<PanelLabelInput> (MIRITIAResource.Id.PanelInput);
			CaptionInput.Caption = Strings[15];
			MapViewer = FindViewById<OsmMapViewer>(XPADMAP.Resource.Id.MAP);
			MapViewer.OnReturn += MAP_OnReturn;
			MapViewer.OnLoadData += MAP_OnLoadData;
			MapViewer.OnLoadWMS += MAP_OnLoadWMS;
			MapViewer.OnRegenDrawing += MAP_OnRegenDrawing;
			MapViewer.OnChangeMap += MAP_OnChangeMap;
			MapViewer.OnMapClick += MAP_OnMapClick;
			MapViewer.MarkerClick += MAP_MarkerClick;
			MapViewer.LocatMeButton = true;
			MapViewer.CloseButton = true;
			
			CadView = new XCAD (this);
			CadView.SetSymbolsPath (MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
			CadView.CurrentPositionDisplayMode = MainActivity.AppActivity.AppSettings.GPSSymbol;
			CadView.OnRegenDrawing += CAD_OnRegenDrawing;
			CadView.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
			CadView.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
			CadView.CloseButton = true;
			ImageView BtnSelectZoom = CadView.AddExternalButton (XPAD.Resource.Drawable.Lens_Only, CAD_ButtonSelectZoom_OnClick);
			CadView.OnCountTopoPoints += CAD_OnCountTopoPoints;
			CadView.OnClick += CAD_OnClick;
			
			CadView.UseUniqueColor = false;
			CadView.UseLinetypes = false;
			CadView.DisplayPointName = false;
			CadView.DisplayPointCode = false;
			CadView.DisplayPointElev = false;
			CadView.DisplayPointSymbol = false;
			CadView.DisplayPointDescription = false;
			CadView.LineWidthFactor = 1;
			CadView.HQDrawing = false;
			CadView.ZoomAllRecalcExtView = true;
			CADContainer.AddView (CadView);
			
			InitFragmentsList ();
		}
		
		/// <summary>
		/// Este metodo realiza un ZoomAll en el CAD de la actividad y regenera el mapa si esta visible
		/// </summary>
		internal void RefreshView () {
			CadView.ZoomAll (true);
			if (MapViewer != null) {
				if (MapViewer.Visibility == ViewStates.Visible) {
					MapViewer.Regen ();
				}
			}
		}
		
		/// <summary>
		/// Este metodo agrega los fragmentos que componen las actividad
		/// </summary>
		void InitFragmentsList () {
			string[] Names = new string[TAB_TOTAL];
			Names[TAB_SELECT] = Strings[11];
		    Names[TAB_ZONA] = Strings[12];
			Names[TAB_AREA] = Strings[13];
			Names[TAB_RESULT] = Strings[14];
 
			TabTitles = Names; 
			PageAdapter = new TabPageAdapter (SupportFragmentManager, this);
			PageControl = FindViewById<AdvanceViewPager>(XPADMAP.Resource.Id.Pager);
			PageControl.Adapter = PageAdapter;
			// Keeping every tab alive lets the activity reach each fragment's panels at any time
			// without it being recreated.
			PageControl.OffscreenPageLimit = TabTitles.Length;	
			((AdvanceViewPager)PageControl).PagerEnabled = false;
			Indicator = FindViewById<TabPageIndicator>(XPADMAP.Resource.Id.Indicator);
			Indicator.SetViewPager (PageControl);
			((TabPageIndicator)Indicator).Visibility = ViewStates.Invisible;
		}
		
		/// <summary>
		/// Este metodo retorna el indice del fragmento activo
		/// </summary>
		internal int GetCurrentTab () {
			return ((TabPageIndicator)Indicator).CurrentPage;
		}
		
		/// <summary>
		/// Este evento se produce al pulsar sobre el boton de atras de la BottomBar
		/// </summary>
		void OnBackButton () {
			int idx = GetCurrentTab ();
			if (idx == TAB_SELECT) {
				SetResult (Result.Canceled); 
				Finish ();
			} else {
				if (idx == TAB_ZONA) {
					ZonaFragment.OnPause ();
				} else  if (idx == TAB_AREA) {
					AreaFragment.OnPause ();
				} 
				
				// Back never moves below the first tab. On the first tab the screen closes as
				// cancelled instead.
				if (idx > TAB_SELECT) {
					idx -= 1;
				}
				
				if ((idx == 0) || (idx == TAB_RESULT)) {
					CaptionInput.Caption = Strings[15];
				} else if (idx == TAB_ZONA) {
					CaptionInput.Caption = Strings[16];
				} 
			
				BottomBar.SetButtonVisibility (BUTTON_BACK, ViewStates.Visible);
				BottomBar.SetButtonVisibility (BUTTON_NEXT, ViewStates.Visible);
				BottomBar.SetButtonVisibility (BUTTON_SELECT, ViewStates.Invisible);
				BottomBar.SetButtonVisibility (BUTTON_STORE, ViewStates.Invisible);
			}
			Indicator.SetCurrentItem (idx);
			RefreshView();
		}

		/// <summary>
		/// Este evento se produce al pulsar sobre el boton de siguiente de la BottomBar
		/// </summary>
		void OnNextButton () {
			int idx = GetCurrentTab ();
			bool Ok = true;
			if (idx == TAB_SELECT) {
				SelectObjFragment.OnPause ();
				// The first tab requires a boundary. The warning shown depends on whether an
				// entity or a point list was expected.
				if (CurrentPath == null) {
					Ok = false;
					if (SelectObjFragment.ComboPanel.ComboComponent.SelectedItemPosition == 0) {
						Messages.MessageWarningOK (this, Strings[5], Strings[1]);
					} else {
						Messages.MessageWarningOK (this, Strings[4], Strings[1]);
					}
				}
			} else if (idx == TAB_ZONA) {
				ZonaFragment.OnPause ();
				if (ZonaFragment.FirstPointPanel.PointSelected == null) {
					Ok = false;
					Messages.MessageWarningOK (this, Strings[1], Strings[18]);
				} else if (ZonaFragment.SecondPointPanel.PointSelected == null) {
					Ok = false;
					Messages.MessageWarningOK (this, Strings[1], Strings[19]);
				}
			} else if (idx == TAB_AREA) {
				AreaFragment.OnPause ();
				// At least two results are required. Fewer crossings have no usable subdivision
				// to show.
				if (Points.Count < 2) {
					Ok = false;
					Messages.MessageWarningOK (this, Strings[3], Strings[22]);
				}
			}
			
			if (Ok) {
				// The index is never advanced past the last page.
				if (idx + 1 < PageAdapter.Count) {
					idx = idx + 1;
				}
				
				if (idx == TAB_ZONA) {
					CaptionInput.Caption = Strings[16];
				} else if (idx == TAB_AREA) {
					CaptionInput.Caption = Strings[17];
				} else if (idx == TAB_RESULT) {
					CaptionInput.Caption = Strings[23];
					ResultFragment.ShowCurrentPoint ();
					BottomBar.SetButtonVisibility (BUTTON_BACK, ViewStates.Invisible);
					BottomBar.SetButtonVisibility (BUTTON_NEXT, ViewStates.Invisible);
					BottomBar.SetButtonVisibility (BUTTON_SELECT, ViewStates.Visible);
					BottomBar.SetButtonVisibility (BUTTON_STORE, ViewStates.Visible);
				}
				Indicator.SetCurrentItem (idx);
				// The area inputs are restored only after the page is switched.
				if (idx == TAB_AREA) {
					AreaFragment.RestoreInputs ();
				}
				RefreshView();
			}
		}
		
		/// <summary>
		/// Este evento se produce al pulsar sobre el boton de guardar punto de la BottomBar.
		/// Abre el dialogo de almacenamiento del punto resultado seleccionado
		/// </summary>
		void OnSelectButton () {
			// Both store and stakeout act only when the index lies within Points, so a stale index
			// after a recalculation is ignored.
			if (SelectedPointIndex >= 0) {
				if (SelectedPointIndex < Points.Count) {
					string Name = "";
					// Name is always empty here, so the next free point name from the document is
					// offered.
					if (Name.Length == 0) {
						Name = Document.NextPointName ();
					}
					Intent StoreIntent = new Intent (this, typeof(XPAD.Survey.StorePoint));
					Intent EmptyName = StoreIntent.PutExtra ("ChangePos", false);
					Intent StorePos = StoreIntent.PutExtra ("StorePos", false);
					StoreIntent.PutExtra ("Name", Name);
					StoreIntent.PutExtra ("Code", "");
					StoreIntent.PutExtra ("Desc", "");
					Intent StoreSound = StoreIntent.PutExtra ("StoreSound", false);
					StartActivityForResult (StoreIntent, RequestCodePointStore);
				}
			}
		}
		
		/// <summary>
		/// Este metodo almacena en el levantamiento el punto resultado seleccionado
		/// </summary>
		/// <param name="Name"> Este parámetro recibe el nombre del punto
		/// <param name="Code"> Este parámetro recibe el código del punto
		/// <param name="Desc"> Este parámetro recibe la descripción del punto
		/// <param name="UseSymbol"> Este parámetro indica si se aplican los datos de simbolo
		/// <param name="Symbol"> Este parámetro recibe el simbolo
		/// <param name="SymbolFillColor"> Este parámetro recibe el color de relleno del simbolo
		/// <param name="SymbolColor"> Este parámetro recibe el color del simbolo
		/// <param name="SymbolSize"> Este parámetro recibe el tamaño del simbolo
		void SurveyStore (string Name, string Code, string Desc, bool UseSymbol, int Symbol, short SymbolFillColor, short SymbolColor, float SymbolSize) {
			if (SelectedPointIndex >= 0) {
				if (SelectedPointIndex < Points.Count) {
					XYZPoint Pos = Points[SelectedPointIndex];
					if (Name.Length == 0) {
						Name = Document.NextPointName ();
					}
					XPAD.Survey.TTopoPoint NewPoint = new XPAD.Survey.TTopoPoint ();
					NewPoint.PointName = Name;
					NewPoint.PointCode = Code;
					NewPoint.PointDesc = Desc;
					NewPoint.XYZData = true;
					NewPoint.PointPosition = Pos;
					// Geodetic coordinates are stored only when the survey has a transformation.
					// Otherwise GPSData keeps its default.
					if (Document.GpsStore.HasTransformation ()) {
						NewPoint.GPSData = Document.GpsStore.ProjectedToGeodetic (NewPoint.PointPosition.X, NewPoint.PointPosition.Y, NewPoint.PointPosition.Z, out NewPoint.PointGPSPosition.Latitude, out NewPoint.PointGPSPosition.Longitude, out NewPoint.PointGPSPosition.Height);
					}
					NewPoint.PointType = XPAD.Survey.TPointType.Calculated;
					if (UseSymbol) {
						NewPoint.LayerIndex = Symbol;
						NewPoint.ColorIndex = SymbolColor;
						NewPoint.PointSymbol = SymbolFillColor;
						NewPoint.SymbolSize = SymbolSize;
					}
					NewPoint.SaveWithSound (Document.Database);
					// New points go to the front of the survey's point list.
					Document.Survey.TopoPoints.Insert (0, NewPoint);
					NewPoint.DrawWithLayer (Document, CadView, DrawingMode.cdmNormal);
					Document.LineStore.PointNames.LastPointName = NewPoint.PointName;
				}
			}
		}
		
		/// <summary>
		/// Este evento se produce al pulsar sobre el boton de replanteo de la BottomBar
		/// </summary>
		void OnStoreButton () {
			if (SelectedPointIndex >= 0) {
				if (SelectedPointIndex < Points.Count) {
					XYZPoint Pos = Points[SelectedPointIndex];
					MainActivity.AppActivity.StakeoutPoint (this, Pos, "", null, true);
				}
			}
		}
		
		/// <summary>
		/// Este metodo carga el objeto seleccionado (entidad del CAD o lista de puntos) y calcula su area
		/// </summary>
		void ChangeSelectionByDefault () {
			bool Ok = false;
			double Perimeter;
			XDouble AuxArea;
			XYZPoint Centroid;
			// Combo option 0 takes the first selected CAD entity, which is accepted only if it is
			// a polyline or lightweight polyline. The selection is cleared either way.
			if (SelectObjFragment.ComboPanel.ComboComponent.SelectedItemPosition == 0) {
				if (Document.Selection.Entities != null) {
					if (Document.Selection.Entities.Count >= 1) {
						CadEntity Entity = Document.Selection.Entities[0];
						if (Entity is PolylineEntity) {
							CurrentPath = (PolylineEntity)Document.Selection.Entities[0];
							Ok = CurrentPath.TryGetArea (out CalculatedArea, out Perimeter, out AuxArea, out Centroid);
							RefreshView ();
						}
						Document.Selection.Entities.Clear ();
					}
				}
			} else if (Document.Survey.TempPointsList != null) {
				if (Document.Survey.TempPointsList.Count > 0) {
					// A point list needs at least three points to enclose an area. Otherwise a
					// warning is shown and the previous boundary stays in place.
					if (Document.Survey.TempPointsList.Count > 2) {
						PolylineEntity NewPath = new PolylineEntity ();
						NewPath.IsClosed = true;
						PointRecord Vertex;
						XPAD.Survey.TTopoPoint CurrPoint;
						for (int i = 0; i < Document.Survey.TempPointsList.Count; i++) {
							CurrPoint = Document.Survey.TempPointsList[i];
							Vertex = new PointRecord ();
							Vertex.Code = CurrPoint.DataFlags;
							Vertex.Location = CurrPoint.PointPosition;
							NewPath.AddVertex (Vertex);
						}
						// The first point is appended again so that the vertex list returns to its
						// start.
						CurrPoint = Document.Survey.TempPointsList[0];
						Vertex = new PointRecord ();
						Vertex.Code = CurrPoint.DataFlags;
						Vertex.Location = CurrPoint.PointPosition;
						NewPath.AddVertex (Vertex);
						Ok = NewPath.TryGetArea (out CalculatedArea, out Perimeter, out AuxArea, out Centroid);
						CurrentPath = NewPath;
						RefreshView ();
					} else {
						Messages.MessageWarningOK (this, Strings[3], Strings[21]);
					}
				}
			}
			// The area is passed on even when the calculation failed, along with Ok, so the
			// fragments can show the state.
			if (SelectObjFragment != null) {
				SelectObjFragment.SetAreaValue (Ok, CalculatedArea);
			}
			if (AreaFragment != null) {
				AreaFragment.RecalculatePart (CalculatedArea);
			}
		}

		/// <summary>
		/// Este metodo calcula la linea de division inicial a partir de los dos puntos de la zona
		/// y determina que parte del poligono se ha de rellenar
		/// </summary>
		void CalcZonaLine () {
			int idx = GetCurrentTab ();
			double vx, vy, px, py, Length, Dist = 0;
			double Area, Perimeter;
			XDouble AuxArea;
			XYZPoint Centroid, Start = new XYZPoint (), End = new XYZPoint ();
			if (idx == TAB_ZONA) {
				if (ZonaFragment.FirstPointPanel.PointSelected != null) {
					if (ZonaFragment.SecondPointPanel.PointSelected != null) {
						// Two equal points give no direction, so the line is not recalculated and
						// P0 and P1 keep their previous values.
						if (ZonaFragment.FirstPointPanel.PointSelected != ZonaFragment.SecondPointPanel.PointSelected) {
							// The line is built from the first zone point only. The direction is
							// extended CADTOLERANCE_DEFAULT_VALUE each way to obtain a long
							// segment.
							XYZPoint FirstPos = ZonaFragment.FirstPointPanel.PointSelected.PointPosition;
							Maths.Versore (FirstPos, ZonaFragment.SecondPointPanel.PointSelected.PointPosition, out vx, out vy, out px, out py, out Length);
							if (ZonaFragment.ComboPanel.ComboComponent.SelectedItemPosition == 1) {
								vx = px;
								vy = py;
							}
							Start.X = FirstPos.X - vx * CAD_COGO.CADTOLERANCE_DEFAULT_VALUE;
							Start.Y = FirstPos.Y - vy * CAD_COGO.CADTOLERANCE_DEFAULT_VALUE;
							Start.Z.IsValue = false;
							Start.Z.Value = CAD_COGO.NULL_VALUE;
							End.X = FirstPos.X + vx * CAD_COGO.CADTOLERANCE_DEFAULT_VALUE;
							End.Y = FirstPos.Y + vy * CAD_COGO.CADTOLERANCE_DEFAULT_VALUE;
							End.Z.IsValue = false;
							End.Z.Value = CAD_COGO.NULL_VALUE;
							double DistMin, DistMax;
							SegmentIntersection (Start, End, out DistMin, out DistMax);
							double d1, d2;
							// The line is moved to the middle of the parcel's extent before the
							// split, so the split yields two parts whose centroid side can be
							// tested.
							double Offset = (DistMin + DistMax) / CAD_COGO.MEAN_VALUE;
							Maths.DistSq2XY (Start.X, Start.Y, End.X, End.Y, CAD_COGO.NULL_VALUE, Offset, out P0.X, out P0.Y, out d1, out d2);
							Maths.DistSq2XY (End.X, End.Y, Start.X, Start.Y, CAD_COGO.NULL_VALUE, -Offset, out P1.X, out P1.Y, out d1, out d2);
							P0.Z.IsValue = false;
							P0.Z.Value = CAD_COGO.NULL_VALUE;
							P1.Z.IsValue = false;
							P1.Z.Value = CAD_COGO.NULL_VALUE;
							List<XYZPoint> Cross = new List<XYZPoint> ();
							Pol1.Clear ();
							Pol2.Clear ();
							CurrentPath.SplitAtIntersections (P0, P1, ref Cross, Pol1, Pol2);
							bool Ok = Maths.CalcArea (Pol1, null, false, out Area, out Perimeter, out AuxArea, out Centroid);
							// The side of Pol1's centroid is compared with the side the user
							// clicked (PointSign). VertSubd is true when Pol1 is the part on the
							// clicked side, and that part is filled and measured.
							bool SideOk = Maths.XY2DistSq (P0.X, P0.Y, P1.X, P1.Y, Centroid.X, Centroid.Y, out d1, out d2, out Length, out Dist);
							VertSubd = Math.Sign (Dist) == PointSign;
						}
					}
				}
			}
		}

		/// <summary>
		/// Este metodo procesa el regenerado del CAD de la actividad
		/// </summary>
		/// <param name="Sender"> Este parámetro recibe el componentes que envía el evento
		/// <param name="e"> Este parámetro recibe el tipo de evento producido
		void CAD_OnRegenDrawing (object Sender, EventArgs e) {
			int idx = GetCurrentTab ();
			if (CurrentPath != null) {
				if (idx == 0) {
					CurrentPath.ColorIndex = (short)MIRITIA.Cad.CADColor.CAD_BLUE;
					bool Ok = CurrentPath.DrawWithLayer (Document, CadView, DrawingMode.cdmNormal);
				} else if (idx == TAB_ZONA) {
					if (ZonaFragment.FirstPointPanel.PointSelected != null) {
						if (ZonaFragment.SecondPointPanel.PointSelected != null) {
							if (ZonaFragment.FirstPointPanel.PointSelected != ZonaFragment.SecondPointPanel.PointSelected) {
								CalcZonaLine ();
							}
						}
					}
				}
			}
			// From the zone tab on, the part chosen by VertSubd is filled, the boundary is drawn
			// in magenta, and the dividing line in green.
			if (idx >= TAB_ZONA) {
				if (VertSubd) {
					CadView.FillArea (Pol1, true, (short)MIRITIA.Cad.CADColor.CAD_YELLOW, (short)MIRITIA.Cad.CADColor.CAD_BLACK, (short)CADAux.LT_CONTINUOUS, (short)MIRITIA.Cad.CADLineWidth.CAD_LT_05);
				} else {
					CadView.FillArea (Pol2, true, (short)MIRITIA.Cad.CADColor.CAD_YELLOW, (short)MIRITIA.Cad.CADColor.CAD_BLACK, (short)CADAux.LT_CONTINUOUS, (short)MIRITIA.Cad.CADLineWidth.CAD_LT_05);
				}
				CurrentPath.ColorIndex = (short)MIRITIA.Cad.CADColor.CAD_MAGENTA;
				bool Ok = CurrentPath.DrawWithLayer (Document, CadView, DrawingMode.cdmNormal);
				short Color = (short)MIRITIA.Cad.CADColor.CAD_GREEN;
				Ok = CadView.DrawLine (P0.X, P0.Y, P0.Z.Value, P1.X, P1.Y, P1.Z.Value, Color, (short)CADAux.LT_CONTINUOUS, (short)MIRITIA.Cad.CADLineWidth.CAD_LT_0, CADAux.POINT_DEF_SIZE, DrawingMode.cdmNormal);
					
				// The zone points are drawn only before the result tab. The result tab draws the
				// crossings instead, labelled from 1.
				if (idx < TAB_RESULT && ZonaFragment.FirstPointPanel.PointSelected != null && ZonaFragment.SecondPointPanel.PointSelected != null) {
					Ok = CadView.DrawTopoPoint (ZonaFragment.FirstPointPanel.PointSelected.PointPosition.X, ZonaFragment.FirstPointPanel.PointSelected.PointPosition.Y, ZonaFragment.FirstPointPanel.PointSelected.PointPosition.Z.Value, ZonaFragment.FirstPointPanel.PointSelected.PointName, "", ZonaFragment.FirstPointPanel.PointSelected.PointPosition.Z, (short)MIRITIA.Cad.CADColor.CAD_DARKGREEN, (short)MIRITIA.Cad.CADColor.CAD_YELLOW, (short)CADAux.LT_CONTINUOUS, (short)MIRITIA.Cad.CADLineWidth.CAD_LT_05, DrawingMode.cdmNormal, TopoPointType.CAD_TP_CROSS, false, ref Color, null);
					Color = (short)MIRITIA.Cad.CADColor.CAD_RED;
					Ok = CadView.DrawTopoPoint (ZonaFragment.SecondPointPanel.PointSelected.PointPosition.X, ZonaFragment.SecondPointPanel.PointSelected.PointPosition.Y, ZonaFragment.SecondPointPanel.PointSelected.PointPosition.Z.Value, ZonaFragment.SecondPointPanel.PointSelected.PointName, "", ZonaFragment.SecondPointPanel.PointSelected.PointPosition.Z, (short)MIRITIA.Cad.CADColor.CAD_DARKGREEN, (short)MIRITIA.Cad.CADColor.CAD_YELLOW, (short)CADAux.LT_CONTINUOUS, (short)MIRITIA.Cad.CADLineWidth.CAD_LT_05, DrawingMode.cdmNormal, TopoPointType.CAD_TP_CROSS, false, ref Color, null);
				}
				
				if (idx == TAB_RESULT) {
					for (int i = 0; i < Points.Count; i++) {
						XYZPoint CurrPos = Points[i];
						Color = (short)MIRITIA.Cad.CADColor.CAD_GREEN;
						if (SelectedPointIndex == i) {
							Ok = CadView.DrawTopoPoint (CurrPos.X, CurrPos.Y, CurrPos.Z.Value, Strings[27] + (i + 1).ToString(), "", CurrPos.Z, (short)MIRITIA.Cad.CADColor.CAD_DARKGREEN, (short)MIRITIA.Cad.CADColor.CAD_YELLOW, (short)CADAux.LT_CONTINUOUS, (short)MIRITIA.Cad.CADLineWidth.CAD_LT_05, DrawingMode.cdmNormal, TopoPointType.CAD_TP_CROSS, false, ref Color, null);
						} else {
							Ok = CadView.DrawTopoPoint (CurrPos.X, CurrPos.Y, CurrPos.Z.Value, Strings[27] + (i + 1).ToString(), "", CurrPos.Z, (short)MIRITIA.Cad.CADColor.CAD_DARKGRAY, (short)MIRITIA.Cad.CADColor.CAD_YELLOW, (short)CADAux.LT_CONTINUOUS, (short)MIRITIA.Cad.CADLineWidth.CAD_LT_05, DrawingMode.cdmNormal, TopoPointType.CAD_TP_CROSS, false, ref Color, null);
	
						}
					}
				}
			}		
		}
		
		/// <summary>
		/// Este metodo procesa el click del CAD de la actividad
		/// </summary>
		/// <param name="CoordX"> Este parámetro recibe la coordenada X del evento
		/// <param name="CoordY"> Este parámetro recibe la coordenada Y del evento
		void CAD_OnClick (double CoordX, double CoordY) {
			int idx = GetCurrentTab ();
			double d1, d2, Length = 0, Side = 0;
			if (idx == TAB_ZONA) {
				if (ZonaFragment.FirstPointPanel.PointSelected != null) {
					if (ZonaFragment.SecondPointPanel.PointSelected != null) {
						XYZPoint PosMidOrig = ZonaFragment.FirstPointPanel.PointSelected.PointPosition;
						XYZPoint PosMidTarg = ZonaFragment.SecondPointPanel.PointSelected.PointPosition;
						double v1x, v1y, v2x, v2y;
						// In perpendicular mode PosMidTarg is moved to a point along the
						// perpendicular. This changes only the local copy used to build the
						// reference line.
						if (ZonaFragment.ComboPanel.ComboComponent.SelectedItemPosition == 1) {
							Maths.Versore (PosMidOrig, PosMidTarg, out v1x, out v1y, out v2x, out v2y, out Length);
							PosMidTarg.X = PosMidOrig.X + (v2x * CAD_COGO.CADTOLERANCE_DEFAULT_VALUE);
							PosMidTarg.Y = PosMidOrig.Y + (v2y * CAD_COGO.CADTOLERANCE_DEFAULT_VALUE);
						}
						double dsq, vrd;
						SegmentIntersection (PosMidOrig, PosMidTarg, out dsq, out vrd);
						double Offset = (dsq + vrd) / CAD_COGO.MEAN_VALUE;
						
						Maths.DistSq2XY (PosMidOrig.X, PosMidOrig.Y, PosMidTarg.X, PosMidTarg.Y, CAD_COGO.NULL_VALUE, Offset, out P0.X, out P0.Y, out d1, out d2);
						Maths.DistSq2XY (PosMidTarg.X, PosMidTarg.Y, PosMidOrig.X, PosMidOrig.Y, CAD_COGO.NULL_VALUE, -Offset, out P1.X, out P1.Y, out d1, out d2);
						
						// Side is the signed distance of the tap from the centred reference line.
						// Its sign alone is kept as PointSign to choose which part of the parcel
						// is filled.
						bool XY2Ok = Maths.XY2DistSq (P0.X, P0.Y, P1.X, P1.Y, CoordX, CoordY, out d1, out d2, out Length, out Side);
					
						PointSign = Math.Sign (Side);
						ClickPoint.X = CoordX;
						ClickPoint.Y = CoordY;
						CadView.Regen ();
						// Returning here keeps a tap on the zone tab from also selecting a result
						// point.
						return;
					}
				}
			}
			if (idx == TAB_RESULT) {
				// On the result tab the tap selects the nearest computed point. With no points,
				// SelectedPointIndex stays NULL_INT and the store and stakeout actions do nothing.
				SelectedPointIndex = CAD_COGO.NULL_INT;
				double MinDst = CAD_COGO.DEFAULT_X_VALUE;
				for (int i = 0; i < Points.Count; i++) {
					XYZPoint CurrPos = Points[i];
					double dist = Maths.Distance2D (CurrPos.X, CurrPos.Y, CoordX, CoordY);
					if (dist < MinDst) {
						MinDst = dist;
						SelectedPointIndex = i;
					}
				}
				CadView.Regen ();
				if (ResultFragment != null) {
					ResultFragment.ShowCurrentPoint ();
				}
			}
		}

		/// <summary>
		/// Este metodo procesa el conteo de puntos del CAD de la actividad
		/// </summary>
		/// <param name="ClearBefore"> Este parámetro recibe el valor de la propiedad ClearBefore
		/// <param name="Count"> Este parámetro recibe el numero total de puntos
		void CAD_OnCountTopoPoints (bool ClearBefore, out int Count) {
			Count = CAD_COGO.NULL_INT;
		}
		
		/// <summary>
		/// Este metodo calcula las distancias minima y maxima de los vertices del poligono
		/// seleccionado respecto a una linea
		/// </summary>
		/// <param name="P0"> Este parámetro recibe el punto anterior de la linea
		/// <param name="P1"> Este parámetro recibe el el punto posterior de la linea
		/// <param name="DistMin"> Este parámetro recibe la distancia mínima respecto a la linea
		/// <param name="DistMax"> Este parámetro recibe la distancia máxima respecto a la linea
		void SegmentIntersection (XYZPoint P0, XYZPoint P1, out double DistMin, out double DistMax) {
			// Starting DistMin at DEFAULT_X_VALUE and DistMax at NULL_VALUE lets the first vertex
			// replace both. With no path, or a path with no vertices, these start values are
			// returned unchanged.
			DistMin = CAD_COGO.DEFAULT_X_VALUE;
			DistMax = CAD_COGO.NULL_VALUE;
			double d1 = 0, d2 = 0, d3 = 0, Offset = 0;
			if (CurrentPath != null) {
				for (int i = 0; i < CurrentPath.Vertices.Count; i++) {
					PointRecord Vertex = CurrentPath.Vertices[i];
					// Offset is the signed side distance of the vertex from the line, so vertices
					// on opposite sides give opposite signs.
					bool Ok = Maths.XY2DistSq (P0.X, P0.Y, P1.X, P1.Y, Vertex.Location.X, Vertex.Location.Y, out d1, out d2, out d3, out Offset);
					if (Offset < DistMin) {
						DistMin = Offset;
					}
					if (Offset > DistMax) {
						DistMax = Offset;
					}
				}
			}
		}

		/// <summary>
		/// Este metodo calcula de forma iterativa la linea de division que deja en la parte
		/// seleccionada el area requerida, y obtiene los puntos de corte con el poligono
		/// </summary>
		internal void BuildSubdivisionLines () {
			XYZPoint PosOrg, PosTarg;
			double vx, vy, px, py, Length, DistMin, DistMax, Offset;
			XYZPoint Centroid1, Centroid2;
			double d1, d2;
			if (ZonaFragment.FirstPointPanel.PointSelected != null) {
				if (ZonaFragment.SecondPointPanel.PointSelected != null && CurrentPath != null) {
					PosOrg = ZonaFragment.FirstPointPanel.PointSelected.PointPosition;
					PosTarg = ZonaFragment.SecondPointPanel.PointSelected.PointPosition;
					Maths.Versore (PosOrg, PosTarg, out vx, out vy, out px, out py, out Length);
					// Option 1 of the zone combo uses the perpendicular of the two-point
					// direction. PosTarg is rebuilt along it at CADTOLERANCE_DEFAULT_VALUE
					// distance, so later calls see a segment in the perpendicular direction.
					if (ZonaFragment.ComboPanel.ComboComponent.SelectedItemPosition == 1) {
						vx = px;
						vy = py;
						PosTarg.X = PosOrg.X + CAD_COGO.CADTOLERANCE_DEFAULT_VALUE * vx;
						PosTarg.Y = PosOrg.Y + CAD_COGO.CADTOLERANCE_DEFAULT_VALUE * vy;
					}
					// DistMin and DistMax are the signed offsets of the parcel vertices from the
					// direction line. Their mean, taken next, places the starting line in the
					// middle of the parcel.
					SegmentIntersection (PosOrg, PosTarg, out DistMin, out DistMax);
					Offset = (DistMin + DistMax) / CAD_COGO.MEAN_VALUE;
					// P0 and P1 are the ends of the direction segment, moved sideways by Offset to
					// the middle of the parcel's extent. The second call passes Length so that P1
					// lands at the far end.
					Maths.DistSq2XY (PosOrg.X, PosOrg.Y, PosTarg.X, PosTarg.Y, CAD_COGO.NULL_VALUE, Offset, out P0.X, out P0.Y, out d1, out d2);
					Maths.DistSq2XY (PosOrg.X, PosOrg.Y, PosTarg.X, PosTarg.Y, Length, Offset, out P1.X, out P1.Y, out d1, out d2);
					P0.Z.IsValue = false;
					P0.Z.Value = CAD_COGO.NULL_VALUE;
					P1.Z.IsValue = false;
					P1.Z.Value = CAD_COGO.NULL_VALUE;
					// DistMin is taken again relative to the centred line and seeds the first step
					// of the loop.
					SegmentIntersection (P0, P1, out DistMin, out DistMax);
					// Earlier results are cleared so that the result tab never shows points from a
					// previous run.
					SelectedPointIndex = -1;
					Points.Clear ();
					double PartArea, Area1, Area2, Perimeter;
					XDouble AuxArea;
					bool FirstStep = true;
					int Iterations = 0;
					double Diff;
					// Each pass rebuilds the line at the current Offset from the previous line,
					// splits the parcel and compares the chosen part with the target area. The
					// step is divided by CAD_COGO.MEAN_VALUE every pass, so the line closes in on
					// the position by successive smaller moves.
					do {
						Iterations += 1;
						// P0 and P1 are computed from PosOrg and PosTarg, which still hold the
						// previous, unshifted line. The offset is therefore applied relative to
						// where the line was on the last pass, not to the original zone points.
						Maths.DistSq2XY (PosOrg.X, PosOrg.Y, PosTarg.X, PosTarg.Y, CAD_COGO.NULL_VALUE, Offset, out P0.X, out P0.Y, out d1, out d2);
						Maths.DistSq2XY (PosOrg.X, PosOrg.Y, PosTarg.X, PosTarg.Y, Length, Offset, out P1.X, out P1.Y, out d1, out d2);
						// PosOrg and PosTarg take the line before the shift along the direction
						// below. The next pass offsets from this line, not from the extended P0
						// and P1 used for the split.
						PosOrg = P0;
						PosTarg = P1;
						// P0 and P1 are pushed outward along the direction by
						// CADTOLERANCE_DEFAULT_VALUE, so the segment passed to
						// SplitAtIntersections reaches past the parcel and can cut it.
						P0.X = P0.X - vx * CAD_COGO.CADTOLERANCE_DEFAULT_VALUE;
						P0.Y = P0.Y - vy * CAD_COGO.CADTOLERANCE_DEFAULT_VALUE;
						P0.Z.IsValue = false;
						P0.Z.Value = CAD_COGO.NULL_VALUE;
						P1.X = P1.X + vx * CAD_COGO.CADTOLERANCE_DEFAULT_VALUE;
						P1.Y = P1.Y + vy * CAD_COGO.CADTOLERANCE_DEFAULT_VALUE;
						P1.Z.IsValue = false;
						P1.Z.Value = CAD_COGO.NULL_VALUE;
						Pol1.Clear ();
						Pol2.Clear ();
						SelectedPointIndex = -1;
						Points.Clear ();
						// Fewer than two crossings means the line no longer cuts the parcel.
						// PartArea then becomes NULL_VALUE and the comparison below steers the
						// offset back.
						if (CurrentPath.SplitAtIntersections (P0, P1, ref Points, Pol1, Pol2) > 1) {
							bool Ok1 = Maths.CalcArea (Pol1, null, false, out Area1, out Perimeter, out AuxArea, out Centroid1);
							bool Ok2 = Maths.CalcArea (Pol2, null, false, out Area2, out Perimeter, out AuxArea, out Centroid2);
							// VertSubd, set in CalcZonaLine from the side the user picked, selects
							// which of the two split parts is measured against the target.
							if (VertSubd) {
								PartArea = Area1;
							} else {
								PartArea = Area2;
							}
						} else {
							PartArea = CAD_COGO.NULL_VALUE;
						}
						// On the first pass the step size is reset from the distance of the
						// nearest vertex to the centred line, so the initial jump is scaled to the
						// parcel.
						if (FirstStep) {
							Offset = Math.Abs (DistMin);
							FirstStep = false;
						}
						// If the part is larger than the target, the step is made negative,
						// otherwise positive. The magnitude is always the previous step divided by
						// MEAN_VALUE, so the step shrinks every pass whichever way it goes.
						if (PartArea > ((DoubleEdit)AreaFragment.partAreaInput.EditComponent).Value) {
							Offset = -Math.Abs (Offset) / CAD_COGO.MEAN_VALUE;
						} else {
							Offset = Math.Abs (Offset) / CAD_COGO.MEAN_VALUE;
						}
						// The sign is flipped by PointSign so that a positive or negative move
						// means the same thing whichever side of the line the user clicked.
						Offset = -Offset * PointSign;
						Diff = Math.Abs (PartArea - ((DoubleEdit)AreaFragment.partAreaInput.EditComponent).Value);
					} while (Diff > 0.001 && Iterations < 100);
					RefreshView ();
				}
			}
		}

		/// <summary>
		/// Este evento se produce al pulsar el boton de mapa del CAD
		/// </summary>
		void CAD_ButtonSelectZoom_OnClick (object sender, EventArgs e) {
			CadView.ShowZoomButtons ();
			ShowMap ();
		}

		/// <summary>
		/// Este metodo inicializa y muestra el mapa en lugar del CAD
		/// </summary>
		void ShowMap () {
			// If the map cannot be initialised, the CAD view is restored instead.
			try {
				MapViewer.InitializeMap (this, true);
				CadView.Visibility = ViewStates.Gone;
				MapViewer.Visibility = ViewStates.Visible;
			} catch {
				MAP_OnReturn (null, null);
			}
		}

		/// <summary>
		/// Este evento se produce al cerrar el mapa y volver al CAD
		/// </summary>
		void MAP_OnReturn (object sender, EventArgs e) {
			MapViewer.Visibility = ViewStates.Gone;
			CadView.Visibility = ViewStates.Visible;
			CadView.Regen ();
		}

		/// <summary>
		/// Este metodo calcula la posición geográfica de una coordenada para su uso en el OSM
		/// </summary>
		/// <param name="pos"> Este parámetro recibe la coordenada en formato XYZPoint de la posición de la que se quiere calcular la posición en el OSM
		/// <param name="GPSPos"> Este parámetro retornara la posición OSM calculada
		public bool CalcOsmMapPosition (XYZPoint pos, out GPSPosition GPSPos) {
			double Lat, Lon, H;
			if (MainActivity.AppActivity.Document.DocumentRefresher.ProjectedToGeodetic (pos.X, pos.Y, pos.Z, out Lat, out Lon, out H)) {
				GPSPos = new GPSPosition (Maths.RadiansToDegrees (Lat), Maths.RadiansToDegrees (Lon), H);
				return true;
			} else {
				GPSPos = new GPSPosition ();
				return false;
			}
		}

		/// <summary>
		/// Este metodo realiza el dibujado de un poligono en el OSM
		/// </summary>
		/// <param name="LsPosOrg"> Este parámetro recibe la listad de puntos de la que se calculara la linea 
		/// <param name="Color"> Este parámetro recibe el color de la linea
		/// <param name="LineType"> Este parámetro recibe el tipo de linea
		void OSM_DrawPolygon (List<XYZPoint> LsPosOrg, short Color, short LineType) {
			// Fewer than three positions cannot form a polygon, so nothing is drawn.
			if (LsPosOrg.Count > 2) {
				GPSPosition GPSPos;
				List<GPSPosition> GPSSurface = new List<GPSPosition> ();
				for (int i = 0; i < LsPosOrg.Count; i++) {
					bool cal = CalcOsmMapPosition (LsPosOrg[i], out GPSPos);
					GPSSurface.Add (GPSPos);
				}
				bool Ok = MapViewer.DrawPolygon (GPSSurface, XCAD.CADColor2ARGB (Color), XCAD.CADColor2ARGB (Color, 100), (short)MIRITIA.Cad.CADLineWidth.CAD_LT_0, LineType, 1f);
			}
		}

		/// <summary>
		/// Este metodo realiza el dibujado de una line en el OSM
		/// </summary>
		/// <param name="PosOrg"> Este parámetro recibe la coordenada en formato XYZPoint del punto inicial
		/// <param name="PosTarg"> Este parámetro recibe la coordenada en formato XYZPoint del punto final
		/// <param name="Color"> Este parámetro recibe el color de la linea a dibujar
		/// <param name="LineType"> Este parámetro recibe el tipo de linea a dibujar
		void OSM_DrawLine (XYZPoint PosOrg, XYZPoint PosTarg, short Color, short LineType) {
			GPSPosition orgGPSPos;
			if (CalcOsmMapPosition (PosOrg, out orgGPSPos)) {
				GPSPosition targGPSPos;
				if (CalcOsmMapPosition (PosTarg, out targGPSPos)) {
					bool Ok = MapViewer.DrawLine (orgGPSPos, targGPSPos, XCAD.CADColor2ARGB (Color), (short)MIRITIA.Cad.CADLineWidth.CAD_LT_0, LineType, 1f);
				}
			}
		}

		/// <summary>
		/// Este metodo realiza el dibujado de un punto en el OSM
		/// </summary>
		/// <param name="ShowInfoWindow"> Este parámetro recibe si la información del punto sera visible o no
		/// <param name="PointName"> Este parámetro recibe el nombre del punto a dibujar
		/// <param name="POS"> Este parámetro recibe la coordenada en formato XYZPoint del punto
		Osmdroid.Views.Overlay.Marker OSM_DrawPoint (bool ShowInfoWindow, string PointName, XYZPoint POS) {
			GPSPosition GPSPos;
			if (CalcOsmMapPosition (POS, out GPSPos)) {
				Osmdroid.Views.Overlay.Marker NewMarker = MapViewer.DrawPoint (PointName, GPSPos, MIRITIACad.Resource.Drawable.ic_topopoint_r);
				if (NewMarker != null) {
					if (ShowInfoWindow) {
						NewMarker.ShowInfoWindow();
					} 
				}
				return NewMarker;
			}
			return null;
		}
		
		/// <summary>
		/// Este evento se produce al cargar los datos del mapa de la actividad
		/// </summary>
		/// <param name="MAP"> Este parámetro envía el mapa utilizado en el evento
		/// <param name="Storage"> Este parámetro recibe si se cargan datos desde el almacenamiento del movil
		void MAP_OnLoadData (OsmMapViewer MAP, bool Storage) {
			if (Storage) {
				if (Document.MapSettings.OnlineMode) {
					MapViewer.CurrentMapOnline = Document.MapSettings.MapOnline;
				} else {
					MapViewer.SetOfflineMap (Document.MapSettings.MapOnffline);
				}
				// A zoom of 14 is applied only when data is loaded from storage.
				var a = MAP.MapFragment.Map.Controller.SetZoom (14);
			}
			
			int idx = GetCurrentTab ();
			if (idx >= TAB_SELECT) {
				if (idx < TAB_RESULT) {
					if (ZonaFragment.FirstPointPanel.PointSelected != null) {
						if (ZonaFragment.SecondPointPanel.PointSelected != null) {
							bool ok1 = ZonaFragment.FirstPointPanel.PointSelected.DrawOnOsmMap (Document, MapViewer, DrawingMode.cdmNormal);
							bool ok2 = ZonaFragment.SecondPointPanel.PointSelected.DrawOnOsmMap (Document, MapViewer, DrawingMode.cdmNormal);
						}
					}
				}
				
				if (idx == TAB_RESULT) {
					for (int i = 0; i < Points.Count; i++) {
						Marker AuxMarker = OSM_DrawPoint (SelectedPointIndex == i, Strings[27] + (i + 1).ToString(), Points[i]);
					}
				}
			}
		}
		
		/// <summary>
		/// Este evento se produce al cargar los datos del WMS del mapa de la actividad
		/// </summary>
		/// <param name="Online"> Este parámetro envía si se la informacion de WMS procede de una carga desde internet o desde archivo
		void MAP_OnLoadWMS (bool Online) {
			List<MIRITIA.GMaps.WMS.TWMSMap_Server> WMSList = null;
			if (Online) {
				WMSList = Document.MapSettings.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server> ();
			} else {
				WMSList = Document.MapSettings.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server> ();
			}
			if (WMSList != null) {
				MapViewer.LoadWMSLayer (WMSList, Online, true);
			}
		}
		
		/// <summary>
		/// Este evento se produce al regenerar el mapa de la actividad
		/// </summary>
		void MAP_OnRegenDrawing (OsmMapViewer MAP) {
			int idx = GetCurrentTab ();
			if (CurrentPath != null) {
				if (idx == 0) {
					CurrentPath.ColorIndex = (short)MIRITIA.Cad.CADColor.CAD_BLUE;
					bool ok = CurrentPath.DrawOnOsmMap (Document, MapViewer, DrawingMode.cdmNormal);
				}
				
				if (idx >= TAB_ZONA) {
					if (VertSubd) {
						OSM_DrawPolygon (Pol1, (short)MIRITIA.Cad.CADColor.CAD_YELLOW, (short)CADAux.LT_CONTINUOUS);
					} else {
						OSM_DrawPolygon (Pol2, (short)MIRITIA.Cad.CADColor.CAD_YELLOW, (short)CADAux.LT_CONTINUOUS);
					}
					CurrentPath.ColorIndex = (short)MIRITIA.Cad.CADColor.CAD_MAGENTA;
					bool ok = CurrentPath.DrawOnOsmMap (Document, MapViewer, DrawingMode.cdmNormal);
					OSM_DrawLine (P0, P1, (short)MIRITIA.Cad.CADColor.CAD_GREEN, (short)CADAux.LT_CONTINUOUS);
				}

				// The map zooms to its content only on its first regeneration with a boundary, so
				// later redraws keep the user's view.
				if (FirstMapDraw) {
					FirstMapDraw = false;
					MAP.ZoomAll ();
				}
			}
		}
		
		/// <summary>
		/// Este evento se produce al producir el cambio del mapa de fondo de la actividad
		/// </summary>
		void MAP_OnChangeMap () {
			XPAD.MAP.dlgSelectMap.SelectMap (this, MapSelectRequestCode, MapViewer);
		}
		
		/// <summary>
		/// Este metodo observa que punto esta seleccionado en el OSM
		/// </summary>
		/// <param name="point"> Este parámetro recibe las coordenadas en formato GeoPoint del punto consultato
		void OSM_CheckSelectedPoint (Osmdroid.Util.GeoPoint point) {
			// Points whose projection to geodetic fails are skipped, so they can never be selected
			// from the map.
			SelectedPointIndex = CAD_COGO.NULL_INT;
			double MinDist = CAD_COGO.DEFAULT_X_VALUE;
			for (int i = 0; i < Points.Count; i++) {
				XYZPoint CurrPos = Points[i];
				GPSPosition GPSPos;
				if (CalcOsmMapPosition (CurrPos, out GPSPos)) {
					GeoPoint AuxPos = new GeoPoint (GPSPos.Latitude, GPSPos.Longitude);
					double dist = CalcDistMap (AuxPos, point);
					if (dist < MinDist) {
						MinDist = dist;
						SelectedPointIndex = i;
					}
				}
			}
		}

		/// <summary>
		/// Este evento se produce al pulsar en el mapa de la actividad
		/// </summary>
		/// <param name="point"> Este parámetro recibe las coordenadas en formato GeoPoint del punto consultato
		bool MAP_OnMapClick (GeoPoint point) {
			int idx = GetCurrentTab ();
	
			if (idx == TAB_ZONA) {
				double CoordX = CAD_COGO.DEFAULT_X_VALUE;
				double CoordY = CAD_COGO.MEAN_VALUE;
	
				XDouble RadConv;
				// Map degrees are converted to radians before projection, then the tap is handled
				// exactly like a drawing tap. If the projection fails, the click is ignored but
				// the map is still regenerated.
				if (MainActivity.AppActivity.Document.DocumentRefresher.GeodeticToProjected (point.Latitude * CAD_COGO.RADCONVERT_DEFAULT_VALUE / CAD_COGO.VECROT_DEFAULT_VALUE, point.Longitude * CAD_COGO.RADCONVERT_DEFAULT_VALUE / CAD_COGO.VECROT_DEFAULT_VALUE, CAD_COGO.UTMZONEDEFAULT, out CoordX, out CoordY, out RadConv)) {
					CAD_OnClick (CoordX, CoordY);
					CadView.ZoomAll (true);
				}
				MapViewer.Regen ();
				return true;
				
			} else if (idx == TAB_RESULT) {
				OSM_CheckSelectedPoint (point);
				MapViewer.Regen ();
				if (ResultFragment != null) {
					ResultFragment.ShowCurrentPoint ();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Este evento se produce al pulsar en el Marcador del mapa de la actividad
		/// </summary>
		/// <param name="marker"> Este parámetro recibe el marcador consultado
		void MAP_MarkerClick (Marker marker) {
			if (marker != null) {
				OSM_CheckSelectedPoint (marker.Position);
				MapViewer.Regen ();
				if (ResultFragment != null) {
					ResultFragment.ShowCurrentPoint ();
				}
			} 
		}
		
		/// <summary>
		/// Este metodo calculala distancia entre dos puntos en el MAP
		/// </summary>
		/// <param name="P0"> Este parámetro recibe las coordenadas en formato GeoPoint del punto uno
		/// <param name="P1"> Este parámetro recibe las coordenadas en formato GeoPoint del punto dos
		/// <returns> Retorna la distancia calculada
		double CalcDistMap (GeoPoint P0, GeoPoint P1) {
			// Degree differences are scaled to radians, and the longitude term is shortened by the
			// cosine of the mean latitude. This is only used to rank points by nearness, so a
			// planar approximation suffices.
			double latDistance = (P0.Latitude - P1.Latitude) * CAD_COGO.RADCONVERT_DEFAULT_VALUE / CAD_COGO.VECROT_DEFAULT_VALUE;
			double lonDistance = (P0.Longitude - P1.Longitude) * CAD_COGO.RADCONVERT_DEFAULT_VALUE / CAD_COGO.VECROT_DEFAULT_VALUE;
			lonDistance *= Math.Cos ((P0.Latitude + P1.Latitude) / CAD_COGO.MEANCOORDS_DEFAULT_VALUE);
			return Math.Sqrt (lonDistance * lonDistance + latDistance * latDistance) * CAD_COGO.DEFAULT_OSM_TO_M;
		}
	
	

		/// <summary>
		/// Esta clase define una serie de paginas que componeran el control principal de la actividad en curso
		/// </summary>
		public class TabPageAdapter : FragmentPagerAdapter, TitleProvider {
		/// <summary>
		/// Back-reference used to create the four fragments once and to read TabTitles for Count
		/// and titles.
		/// </summary>
		COGO_SubDivision Activity;
			public TabPageAdapter (Android.Support.V4.App.FragmentManager fm, COGO_SubDivision activity) : base (fm) {
				Activity = activity;
			}

			public override Android.Support.V4.App.Fragment GetItem (int position) {
				// Fragments are created once and kept on the activity, so the activity and the
				// pager share the same instances. Unknown positions get an empty fragment.
				Android.Support.V4.App.Fragment fragment = null;
				switch(position) {		
				case TAB_SELECT:
					if (Activity.SelectObjFragment == null) {
						Activity.SelectObjFragment = new SubDivisionSelectObjFragment (Activity);
					}
					fragment = Activity.SelectObjFragment;
					break;
				case TAB_ZONA:
				if (Activity.ZonaFragment == null) {
						Activity.ZonaFragment = new SubDivisionZonaFragment (Activity);
					}
					fragment = Activity.ZonaFragment;
					break;
				case TAB_AREA:
				if (Activity.AreaFragment == null) {
						Activity.AreaFragment = new SubDivisionAreaFragment (Activity);
					}
					fragment = Activity.AreaFragment;
					break;
				case TAB_RESULT:
				if (Activity.ResultFragment == null) {
						Activity.ResultFragment = new SubDivisionResultFragment (Activity);
					}
					fragment = Activity.ResultFragment;
					break;
				default:
					fragment = new Android.Support.V4.App.Fragment ();
					break;
				}
				return fragment;
			}
					   
			public override int Count {				  
				get {					
					return Activity.TabTitles.Length;				 
				}
			}
					
			public string GetTitle(int position) {
				// The modulo keeps any position inside the title array.
				return Activity.TabTitles[position % Activity.TabTitles.Length].ToUpper ();
			}

            public bool IsVisible(int position) {
				return true;
			}
		}
	}
}
