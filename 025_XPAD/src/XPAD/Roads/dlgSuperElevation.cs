/*
 * Lets the user add or edit one superelevation entry (a station plus left and right values) on a
 * road alignment taken from the open document. OnCreate reads the road index, entry index and
 * add/edit flag from the Intent, fills the input panels, and sets up a CAD view. When OK is
 * pressed, Save either writes back into the existing entry or creates, saves and appends a new
 * one. The chosen index and flag are then returned to the caller. The CAD view redraws through
 * CAD_OnRegenDrawing, which highlights the entry at superelevationIndex.
 */
using System;
using System.Collections;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Components;
using MIRITIA.Components.UI;

using Surveying;


namespace XPAD.Roads
{
    /// <summary>
    /// Tabbed form activity that also listens to its own bottom bar, so it can react to the Cancel
    /// and OK buttons it adds in OnCreate.
    /// </summary>
    [Activity(Label = "dlgSuperElevation")]
    public class dlgSuperElevation : 
		BaseTabFormActivity,
		ToolBar.IOnBarListener
	{

		#region Private contants

		// Id de los botones
		const int c_button_id_cancelar = 0;
		const int c_button_id_aceptar = 1;

		#endregion Private contants

		#region Public contants
		// Nombres de los parámetros que recibimos Bundle
		public const string PARAM_SUPERELEVATION_INDEX = "_superelevationIndex";
		/// <summary>
		/// Keys shared with the calling activity: the index and add/edit flag are read from the
		/// Intent and sent back in the result under the same names.
		/// </summary>
		public const string PARAM_ROAD_INDEX = "_superelevationRoadIndex";
		public const string PARAM_SUPERELEVATION_ADDEDIT = "_superelevationAddEdit";
		public const string PARAM_SUPERELEVATION_OBJ = "_superelevationobj";
		#endregion Public contants

		#region Variables privadas
		/// <summary>
		/// Input panels bound from the layout in OnCreate; Save reads their Value properties
		/// directly.
		/// </summary>
		PanelStationInput fPanelStation;
		PanelUpDownSlopeInput fPanelValueLeft;
		PanelUpDownSlopeInput fPanelValueRight;
		PanelDistanceInput fPanelHDistValueRight;
		PanelDistanceInput fPanelHDistValueLeft;
		PanelTextButtonInput fPanelPointsInserter;
		PanelTextButtonInput fPanelPointsEraser;
		PanelLabelInput fPanelDescription;
		PanelLabelInput fPanelWarning;		
		CommandLineInvoker fProject;
		/// <summary>
		/// Translated strings loaded from the resource array; OnCreate takes indexes 0–2 for
		/// captions, 7 for the title, and 8–9 for the description and warning.
		/// </summary>
		string[] values;
		#endregion Variables privadas

		#region Constructores
		/// <summary>
		/// Constructor
		/// </summary>
		/// <returns>Nuevo objeto</returns>
		public dlgSuperElevation() :
			base(AppBarOptions.None)
		{
		}
		#endregion Constructores

		#region Campos internos
		/// <summary>
		/// Stays -1 when no index is passed; Save sets it to the new entry's position after an add.
		/// </summary>
		internal int superelevationIndex;
		internal int roadIndex;
		/// <summary>
		/// True means edit the entry at superelevationIndex, false means create a new one, as both
		/// OnCreate and Save branch on it.
		/// </summary>
		internal bool isAddEdit;
		internal MIRITIA.Cad.XCAD cadView;
		internal TAxis alignment;
		#endregion Campos internos

		#region	Métodos privados
		/// <summary>
		/// Evento de creación
		/// </summary>
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// Activamos el Layout
			SetContentView(Resource.Layout.dlgSuperElevation);
			values = LanguageManager.LoadStrings(Resource.Array.dlgSuperElevation);
			
			// Obtenemos el objeto o los valores por parámetros
			superelevationIndex = Intent.GetIntExtra(dlgSuperElevation.PARAM_SUPERELEVATION_INDEX, -1);
			// Missing extras fall back to -1 for the entry, add mode, and road 0.
			isAddEdit = Intent.GetBooleanExtra(dlgSuperElevation.PARAM_SUPERELEVATION_ADDEDIT, false);
			roadIndex = Intent.GetIntExtra(dlgSuperElevation.PARAM_ROAD_INDEX, 0);

			// Obtenemos el documento y lo guardamos en la linea activa
			fProject = MainActivity.AppActivity.Document;
			// The alignment object is taken from the document's Axis list, so edits made through
			// it act on that road's data.
			alignment = (TAxis)fProject.Axis[roadIndex];

			// Obtenemos los paneles
			fPanelStation = FindViewById<PanelStationInput>(Resource.Id.panelStation);
			fPanelPointsInserter = FindViewById<PanelTextButtonInput>(Resource.Id.panelPointsInserter);
			fPanelPointsEraser = FindViewById<PanelTextButtonInput>(Resource.Id.panelPointsEraser);
			fPanelValueLeft = FindViewById<PanelUpDownSlopeInput>(Resource.Id.panelValueLeft);
			fPanelValueRight = FindViewById<PanelUpDownSlopeInput>(Resource.Id.panelValueRight);
			fPanelHDistValueRight = FindViewById<PanelDistanceInput>(Resource.Id.PanelHDistValueRight);
			fPanelHDistValueLeft = FindViewById<PanelDistanceInput>(Resource.Id.PanelHDistValueLeft);
			// The insert/erase point panels and the horizontal distance panels are kept in the
			// layout but hidden, leaving only station and the two slope values to edit.
			fPanelPointsInserter.Visibility = ViewStates.Invisible;
			fPanelPointsEraser.Visibility = ViewStates.Invisible;
			fPanelHDistValueRight.Visibility = ViewStates.Invisible;
			fPanelHDistValueLeft.Visibility = ViewStates.Invisible;


			// Ponemos las captions con traducciones
			fPanelStation.Caption = values[0];
			fPanelStation.EditComponent.StationType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.StationUnit;
			fPanelStation.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
			fPanelStation.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
			fPanelValueLeft.Caption = values[1];
			fPanelValueLeft.EditComponent.SlopeType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.SlopeType;
			fPanelValueLeft.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
			fPanelValueRight.Caption = values[2];
			fPanelValueRight.EditComponent.SlopeType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.SlopeType;
			fPanelValueRight.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
			// Si estamos añadiendo, no mostramos ningún dato, en caso contrario
			// mostramos los datos del punto a Editar
			if (!isAddEdit)
			{
				// In add mode the fields start at zero rather than copying any existing entry.
				fPanelStation.EditComponent.Value = 0.0;
				fPanelValueLeft.EditComponent.Value = 0.0;
				fPanelValueRight.EditComponent.Value = 0.0;
			}
			else
			{
				// In edit mode the fields are filled from the existing entry, so
				// superelevationIndex must be a valid position in Superelevations.
				fPanelStation.EditComponent.Value = alignment.Superelevations[superelevationIndex].Station;
				fPanelValueLeft.EditComponent.Value = alignment.Superelevations[superelevationIndex].ValueLeft;
				fPanelValueRight.EditComponent.Value = alignment.Superelevations[superelevationIndex].ValueRight;
			}

			// Ponemos los respectivos botones en la Barra de Botones
			BottomBar.AddButton(BottomBarButton.Cancel, c_button_id_cancelar);
			BottomBar.AddButton(BottomBarButton.OK, c_button_id_aceptar);
			// Registering the listener is what routes button presses to OnBarItemClicked using the
			// ids given in the calls above.
			BottomBar.RegisterBarListener(this);

			// Ponemos el título
			AppBar.Title = values[7];

			// Establecemos los valores de los paneles que contienen la descripción y la advertencia
			fPanelDescription = FindViewById<PanelLabelInput>(Resource.Id.panelDesc);
			fPanelDescription.Caption = values[8];
			fPanelWarning = FindViewById<PanelLabelInput>(Resource.Id.panelWarning);
			fPanelWarning.Caption = values[9];

			// Ponemos el control CAD
			cadView = FindViewById<MIRITIA.Cad.XCAD>(Resource.Id.cad);
			cadView.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
			// The redraw handler must be attached before ZoomAll so that the first drawing already
			// includes the superelevation graphics.
			cadView.OnRegenDrawing += CAD_OnRegenDrawing;
			cadView.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
			cadView.CloseButton = 0==0;
			cadView.UseUniqueColor = false;
			cadView.UseLinetypes = false;
			cadView.DisplayPointName = false;
			cadView.DisplayPointCode = false;
			cadView.DisplayPointElev = false;
			cadView.DisplayPointSymbol = false;
			cadView.DisplayPointDescription = false;
			cadView.LineWidthFactor = 1;
			cadView.HQDrawing = false;
			cadView.ZoomAllRecalcExtView = false;
			cadView.ZoomAll(false);
		}
		/// <summary>
		/// Evento de entrada en la barra de botones
		/// </summary>
		/// <param name="sender">Barra de botones</param>
		/// <param name="position">Posición del botón</param>
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			// The sender check ignores clicks coming from any toolbar other than the bottom bar.
			if (sender == BottomBar)
			{
				switch (position)
				{
					case c_button_id_cancelar: // Cancelar
						SetResult(Result.Canceled);
						Finish();
						break;
					case c_button_id_aceptar: // Aceptar
						// Guardamos los datos
						Save();

						// Preparamos y devolvemos los datos que queramos
						Intent returnIntent = new Intent();
						// The returned index is the one set by Save, so after an add it points to
						// the newly appended entry.
						returnIntent
							.PutExtra(dlgSuperElevation.PARAM_SUPERELEVATION_INDEX, superelevationIndex)
							.PutExtra(dlgSuperElevation.PARAM_SUPERELEVATION_ADDEDIT, isAddEdit);
						SetResult(Result.Ok,returnIntent);

						// Cerramos el Activityw
						Finish();
						break;
				}
			}
		}
		/// <summary>
		/// Guarda el punto creado/editado
		/// </summary>
		private void Save()
		{
			TValueByStation tmp;
			// Editing changes the object already held in the alignment's list and saves it to the
			// database, so nothing needs to be added to the list.
			if (isAddEdit)
			{
				tmp = alignment.Superelevations[superelevationIndex];
				tmp.ValueLeft = fPanelValueLeft.EditComponent.Value;
				tmp.ValueRight = fPanelValueRight.EditComponent.Value;
				tmp.Station = fPanelStation.EditComponent.Value;
				tmp.Save(fProject.Database);

			}
			else
			{
				// A new entry is tied to the alignment through its RecordId and given a fixed code
				// before saving. It is appended only after it has been saved.
				tmp = new TValueByStation(alignment.RecordId);
				tmp.Code = "Subval";
				tmp.ValueLeft = fPanelValueLeft.EditComponent.Value;
				tmp.ValueRight = fPanelValueRight.EditComponent.Value;
				tmp.Station = fPanelStation.EditComponent.Value;
				tmp.Save(fProject.Database);
				alignment.Superelevations.Add(tmp);

				// The new entry is the last item in the list; for example, with 3 existing entries
				// the count becomes 4, so the index becomes 3.
				superelevationIndex = alignment.Superelevations.Count - 1;
			}

		}
		/// <summary>
		/// Evento de regeneración del CAD
		/// </summary>
		/// <param name="sender">CAD</param>
		/// <param name="e">Argumentos del evento</param>
		private void CAD_OnRegenDrawing(object sender, System.EventArgs e)
		{
			// When the alignment has no superelevations, nothing extra is drawn.
			if (alignment.Superelevations.Count > 0)
			{
				ArrayList selectedList = new ArrayList();
				cadView.RatioXY = 0.2;
				// While adding, the index is still -1 until Save runs, so no entry is highlighted
				// during the redraw.
				if (superelevationIndex >= 0)
					alignment.RegenSuperelevations(cadView, selectedList, alignment.Superelevations[superelevationIndex]);
			}
		}
		#endregion Métodos privados
	}

}
