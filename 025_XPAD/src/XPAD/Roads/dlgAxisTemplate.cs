/*
 * Adds or edits one template position on a road axis: a station plus the names of a left and a
 * right section template. OnCreate takes the axis and position index from the intent extras and
 * loads the section templates. It then fills the fields with defaults for a new position, or with
 * the stored values when editing. Each template field opens a picker activity, and
 * OnActivityResult writes the chosen name back. The bottom bar's second button saves through
 * TemplatePositionAddEdit and returns the index and mode to the caller, while the first button
 * cancels.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using MIRITIA;
using XPAD;
using Surveying;

namespace XPAD.Roads
{
	[Activity (Label = "dlgSuperElevation")]			
	public class dlgAxisTemplate : BaseTabFormActivity, ToolBar.IOnBarListener
	{
		/// <summary>
		/// These two constants are only compared with each other when launching the picker; since 0
		/// differs from 1, the picker always receives false as its PARAM_IS_ADDEDIT extra.
		/// </summary>
		const int RL_ONLYONE = 0;
		const int RL_BOTH = 1;

		/// <summary>
		/// Intent extra keys. The position index and add/edit flag are read in OnCreate and sent
		/// back in the result, and the road index selects the axis in document.Axis.
		/// </summary>
		public const string PARAM_AXIS_TEMPLATE_INDEX = "_axisTemplateIndex";
		public const string PARAM_ROAD_INDEX = "_axisRoadTemplateIndex";
		public const string PARAM_AXIS_TEMPLATE_ADDEDIT = "_axisTemplateAddEdit";
		public const string PARAM_AXIS_TEMPLATE_OBJ = "_axisTemplateobj";

		/// <summary>
		/// Request codes that let OnActivityResult tell the left-template picker
		/// (RC_AXIS_TEMPLATE1) from the right-template picker (RC_AXIS_TEMPLATE2).
		/// </summary>
		public const int RC_AXIS_TEMPLATE1 = 0;
		public const int RC_AXIS_TEMPLATE2 = 1;

		//******************************************************
		private PanelStationInput edStation;
		/// <summary>
		/// The slope and height inputs get unit settings in OnCreate but are set to Gone there, and
		/// nothing in this class reads them.
		/// </summary>
		private PanelUpDownSlopeInput edBska;
		private PanelUpDownSlopeInput edCuka;
		private PanelDistanceInput edHeightBsk;
		private PanelDistanceInput edHeightCut;
		private PanelTextButtonInput edSectionLeft;
		private PanelTextButtonInput edSectionRight;
		private PanelLabelInput edSectionWidth;
		private PanelLabelInput edLabelWarning;

		private CommandLineInvoker document;

		/// <summary>
		/// In edit mode this indexes the position being edited in axis.TemplatePositions; after an
		/// add it is moved to the newly appended entry.
		/// </summary>
		internal int templatePositionIndex;
		internal int axisIndex;
		internal bool isEditMode = false;
		internal XCAD drawingView;
		internal TAxis axis;
		/// <summary>
		/// Filled once in OnCreate and searched by name on every regen to find which templates to
		/// draw.
		/// </summary>
		private List<SectionTemplate> templates;
		string[] strTexts = null;


		public dlgAxisTemplate () : base (AppBarOptions.None)
		{
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.AxisTemplate);

			// Captions below index into this string table (3 to 7 and 25).
			strTexts = MIRITIA.LanguageManager.LoadStrings ("PPAD_ROADS");

			//Creamos los elementos y añadimos los escuchadores (Listeners).
			templatePositionIndex = this.Intent.GetIntExtra (PARAM_AXIS_TEMPLATE_INDEX, 0);
			axisIndex = this.Intent.GetIntExtra (PARAM_ROAD_INDEX, 0);
			isEditMode = this.Intent.GetBooleanExtra (PARAM_AXIS_TEMPLATE_ADDEDIT, false);

			document = MainActivity.AppActivity.Document;
			// A missing PARAM_ROAD_INDEX extra falls back to 0, so the first axis is used.
			axis = (TAxis)document.Axis[axisIndex];

			templates = new List<SectionTemplate> ();
			SectionTemplates templateFile = new SectionTemplates ();
			// The empty list created just above is replaced by the one LoadTemplates returns.
			templates = templateFile.LoadTemplates ();

			edStation = FindViewById<PanelStationInput> (Resource.Id.station);

			edSectionLeft = FindViewById<PanelTextButtonInput> (Resource.Id.sectionLeft);
			edSectionRight = FindViewById<PanelTextButtonInput> (Resource.Id.sectionRight);
			edBska = FindViewById<PanelUpDownSlopeInput> (Resource.Id.bskSlope);
			edCuka = FindViewById<PanelUpDownSlopeInput> (Resource.Id.cutSlope);
			edHeightBsk = FindViewById<PanelDistanceInput> (Resource.Id.bskHeight);
			edHeightCut = FindViewById<PanelDistanceInput> (Resource.Id.cutHeight);
			edSectionWidth = FindViewById<PanelLabelInput> (Resource.Id.sectionWidth);

			// Only the station and the two template fields are shown for editing.
			edHeightBsk.Visibility = ViewStates.Gone;
			edHeightCut.Visibility = ViewStates.Gone;
			edBska.Visibility = ViewStates.Gone;
			edCuka.Visibility = ViewStates.Gone;

			edSectionWidth.Caption = strTexts [3];
			//GENERIC
			edStation.Caption = strTexts [6];
			edStation.EditComponent.StationType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.StationUnit;
			edStation.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
			edStation.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;

			edSectionLeft.Caption = strTexts [4];
			edSectionLeft.EditComponent.OnEditButtonClick += delColumnSectionsClicked;
			edSectionRight.Caption = strTexts [5];
			edSectionRight.EditComponent.OnEditButtonClick += delChannelSectionsClicked;

			edBska.EditComponent.SlopeType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.SlopeType;
			edBska.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
			edCuka.EditComponent.SlopeType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.SlopeType;
			edCuka.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;

			if (!isEditMode) {
				// A new position starts with a default station and empty template names; the empty
				// names let the first picked template fill both sides in OnActivityResult.
				edStation.EditComponent.Value = TAxis.DefaultHBskToDisplay (MainActivity.AppActivity.Document.DocumentSettings);
				edSectionRight.EditComponent.Text = "";
				edSectionLeft.EditComponent.Text = "";
			} else {
				// Edit mode expects templatePositionIndex to be a valid index into
				// axis.TemplatePositions.
				edStation.EditComponent.Value = axis.TemplatePositions [templatePositionIndex].Station;
				edSectionLeft.EditComponent.Text = axis.TemplatePositions [templatePositionIndex].TemplateLeft;
				edSectionRight.EditComponent.Text = axis.TemplatePositions [templatePositionIndex].TemplateRight;
			}

			// The order of these buttons fixes the positions 0, 1 and 2 handled in
			// OnBarItemClicked.
			BottomBar.AddButton (Resource.Drawable.botonatras);
			BottomBar.AddButton (Resource.Drawable.botonadelante);
			BottomBar.AddButton (Resource.Drawable.zoomall);

			//Registramos un escuchador para los eventos de la barra inferior.
			BottomBar.RegisterBarListener (this);

			AppBar.Title = strTexts [7];

			edLabelWarning = FindViewById<PanelLabelInput> (Resource.Id.labelWarning);
			edLabelWarning.Caption = strTexts [25];

			drawingView = FindViewById<XCAD> (Resource.Id.graphicViewTemplates);
			drawingView.SetSymbolsPath (MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
			// Each regen calls xCAD1_OnRegenDrawing, which draws the currently named templates.
			drawingView.OnRegenDrawing += xCAD1_OnRegenDrawing;
			drawingView.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
			drawingView.CloseButton = (int)MainActivity.AppActivity.Document.DocumentSettings.PerspectiveView.CloseButton == 1;
			drawingView.UseUniqueColor = (int)MainActivity.AppActivity.Document.DocumentSettings.PerspectiveView.UseUniqueColor == 1;
			drawingView.UseLinetypes = (int)MainActivity.AppActivity.Document.DocumentSettings.PerspectiveView.UseLinetypes == 1;
			drawingView.DisplayPointName = (int)MainActivity.AppActivity.Document.DocumentSettings.PerspectiveView.DisplayPointName == 1;
			drawingView.DisplayPointCode = (int)MainActivity.AppActivity.Document.DocumentSettings.PerspectiveView.DisplayPointCode == 1;
			drawingView.DisplayPointElev = (int)MainActivity.AppActivity.Document.DocumentSettings.PerspectiveView.DisplayPointElevation == 1;
			drawingView.DisplayPointSymbol = (int)MainActivity.AppActivity.Document.DocumentSettings.PerspectiveView.DisplayPointSymbol == 1;
			drawingView.DisplayPointDescription = (int)MainActivity.AppActivity.Document.DocumentSettings.PerspectiveView.DisplayPointDescription == 1;
			drawingView.LineWidthFactor = MainActivity.AppActivity.Document.DocumentSettings.PerspectiveView.LineWidthFactor;
			drawingView.HQDrawing = (int)MainActivity.AppActivity.Document.DocumentSettings.PerspectiveView.HQDrawing == 1;
			drawingView.ZoomAllRecalcExtView = (int)MainActivity.AppActivity.Document.DocumentSettings.PerspectiveView.ZoomAllRecalcExtView == 1;
			drawingView.ZoomAll ((int)MainActivity.AppActivity.Document.DocumentSettings.PerspectiveView.ZoomAllRecalcExtView == 1);
		}

		public void OnBarItemClicked (ToolBar sender, int position)
		{
			// Only clicks from the bottom bar are handled; other toolbars are ignored.
			if (sender == (ToolBar)BottomBar) {
				switch (position) {
				case 0: //Cancel
					SetResult (Result.Canceled);
					this.Finish ();
					break;
				case 1://Add
					// The save runs before the result intent is built, so after an add the
					// returned index already points to the new entry.
					TemplatePositionAddEdit ();
					Intent intent = new Intent ();
					intent.PutExtra (PARAM_AXIS_TEMPLATE_INDEX, templatePositionIndex);
					intent.PutExtra (PARAM_AXIS_TEMPLATE_ADDEDIT, isEditMode);
					SetResult (Result.Ok, intent);
					this.Finish ();
					break;
				// Position 2 is the zoom button, which has no action in this handler.
				case 2:
					break;
				default:
					break;
				}
			}
		}

		private void TemplatePositionAddEdit()
		{
			if (isEditMode) {
				// The position object already in the axis list is changed in place and saved, so
				// it is not added to the list again.
				TTemplatePosition thePosition = axis.TemplatePositions [templatePositionIndex];
				thePosition.TemplateLeft = edSectionLeft.EditComponent.Text;
				thePosition.TemplateRight = edSectionRight.EditComponent.Text;
				thePosition.Station = edStation.EditComponent.Value;

				thePosition.Save (document.Database);
			} else {
				// The new position is tied to the axis through its RecordId and saved. It is then
				// appended, and the index is set to the last slot; for example, with 3 existing
				// positions the index becomes 3.
				TTemplatePosition thePosition = new TTemplatePosition (axis.RecordId);
				thePosition.TemplateLeft = edSectionLeft.EditComponent.Text;
				thePosition.TemplateRight = edSectionRight.EditComponent.Text;
				thePosition.Station = edStation.EditComponent.Value;
				thePosition.Save (document.Database);

				axis.TemplatePositions.Add (thePosition);
				templatePositionIndex = axis.TemplatePositions.Count - 1;
			}
		}
							
		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);

			if (requestCode == RC_AXIS_TEMPLATE1) {
				// A cancelled picker leaves both fields unchanged.
				if ((int)resultCode == (int)Result.Ok) {
					string sRL = data.GetStringExtra (SectionTemplatesActivity.PARAM_TEMPLATE_NAME);
					edSectionLeft.EditComponent.Text = sRL;
					// When the right side is still empty it takes the same template, so picking
					// one side first fills both.
					if (edSectionRight.EditComponent.Text == "") {
						edSectionRight.EditComponent.Text = edSectionLeft.EditComponent.Text;
					}
					drawingView.ZoomAll (true);
				}

			} 
			else if (requestCode == RC_AXIS_TEMPLATE2) {
				if ((int)resultCode == (int)Result.Ok) {
					string sRL = data.GetStringExtra (SectionTemplatesActivity.PARAM_TEMPLATE_NAME);
					edSectionRight.EditComponent.Text = sRL;
					// The same mirroring in the other direction: an empty left side copies the
					// right template.
					if (edSectionLeft.EditComponent.Text == "") {
						edSectionLeft.EditComponent.Text = edSectionRight.EditComponent.Text;
					}

					drawingView.ZoomAll (true);
				}
			}


		}

		private void delColumnSectionsClicked (object sender, EventArgs eventArgs)
		{
			Intent intent = new Intent (this, typeof(SectionTemplatesActivity));
			intent.PutExtra (SectionTemplatesActivity.PARAM_TEMPLATE_NAME, edSectionLeft.EditComponent.Text);
			// The current left name is passed so the picker can start from it; the result comes
			// back under RC_AXIS_TEMPLATE1.
			intent.PutExtra (SectionTemplatesActivity.PARAM_IS_ADDEDIT, RL_ONLYONE == RL_BOTH);
			StartActivityForResult (intent, RC_AXIS_TEMPLATE1);
		}
			
		private void delChannelSectionsClicked (object sender, EventArgs eventArgs)
		{
			Intent intent = new Intent (this, typeof(SectionTemplatesActivity));
			// The right-side picker works the same way, with its result returned under
			// RC_AXIS_TEMPLATE2.
			intent.PutExtra (SectionTemplatesActivity.PARAM_TEMPLATE_NAME, edSectionRight.EditComponent.Text);
			intent.PutExtra (SectionTemplatesActivity.PARAM_IS_ADDEDIT, RL_ONLYONE == RL_BOTH);
			StartActivityForResult (intent, RC_AXIS_TEMPLATE2);
		}

		void xCAD1_OnRegenDrawing (object sender, EventArgs e)
		{
			// Nothing is drawn while the axis has no template positions, even if names are typed
			// in the fields. Otherwise every template whose name matches either field is drawn, so
			// a name used on both sides is drawn twice.
			if (axis.TemplatePositions.Count > 0) {
				for (int index = 0; index < templates.Count; index++) {
					//Dibujamos la derecha
					if (templates [index].Name == edSectionLeft.EditComponent.Text) {
						templates [index].Draw (document, drawingView, DrawingMode.cdmNormal, null, 1);
					}
					//Dibujamos la izquierda
					if (templates [index].Name == edSectionRight.EditComponent.Text) {
						templates [index].Draw (document, drawingView, DrawingMode.cdmNormal, null, 1);
					}
				}
			}
		}
	}
}
