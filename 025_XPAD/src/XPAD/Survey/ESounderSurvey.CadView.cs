/*
 * Drives the map and depth-chart side of the echo-sounder survey screen. It places the live
 * antenna marker on cadView according to the survey method and line state, and turns the project's
 * CAD option flags into view settings. It also builds and clears the depth chart and handles map
 * events: loading the drawing, opening the CAD activity and picking an entity. InitializeChart
 * must run before ResetChart, because ResetChart uses the chartView and graphSeries it creates.
 * SelectEntityAt sets Converter and HasStationData before the user answers, and
 * OnSelectionDialogResult then keeps or clears them.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using XPAD.GPS;
using MIRITIA.Instruments.GPS;
using XPAD.CAD;
using MIRITIA.Core;
using MIRITIA.Chart;
using Com.Jalrevex.Graphview;
using MIRITIA.Cad;
using MIRITIA;
using MIRITIA.Update;
using Surveying;

namespace XPAD.Survey {
	public partial class ESounderSurvey : BaseActivity, IOnBarListener {

		/// <summary>
		/// Only one marker style is drawn per call, checked in order: a target view for an in-range
		/// tow boat, then a view from the last vertex of the current line, then the plain position.
		/// Being off the line or having the map hidden hides the marker.
		/// </summary>
		private void UpdateCurrentPosition(GPSPosition gps, bool isInLine, XYZPoint antennaPosition, double heading) {
			cadView.GPSQuality = gpsPanel.ControlQuality;
			if (isInLine) {
				if (cadView.Visibility == ViewStates.Visible) {
					bool isMeasuring = gpsReceiver.GPSData.Measuring;
					if (IsInRange &&
					    CurrentMethod == ESounderMethod.TowBoat) {
						// The tolerance is DistanceTolerance scaled by 0.01, so a setting of 50 is
						// passed as 0.5.
						cadView.ShowCurrentPositionToTarget(antennaPosition.X, antennaPosition.Y, heading, LastPoint.X, LastPoint.Y, (double)(project.SurveyConfig.DistanceTolerance * 0.01f), isMeasuring); // se muestra la posición actual y el objetivo
						return;
					}
					// The reference view needs at least two vertices; it is drawn from the last
					// one, Vertices[Count - 1].
					if (CurrentLine != null && CurrentLine.Vertices.Count > 1) {
						if (gpsReceiver.GPSData.Measuring) { // si ya se han medido al menos dos puntos, se muestra la referencia
							cadView.ShowCurrentPositionFromReference(antennaPosition.X, antennaPosition.Y, heading, isMeasuring, gps.GMAModule, CurrentLine.Vertices[CurrentLine.Vertices.Count - 1].Location.X, CurrentLine.Vertices[CurrentLine.Vertices.Count - 1].Location.Y);
							return; // salimos en este punto
						}
					}
					// antes de salir se muestra la posición actual (si no lo habíamos hecho ya)
					cadView.ShowCurrentPosition(antennaPosition.X, antennaPosition.Y, heading, isMeasuring, gps.GMAModule);
					return;
				}
			}
			// Reached when isInLine is false or cadView is not visible; the GMAModule flag is
			// passed to the hide call.
			cadView.HideCurrentPosition(gps.GMAModule);
		}

		private void ClearCurrentPosition() {
			// Unlike the hide path in UpdateCurrentPosition, this passes false instead of the GPS
			// module flag.
			cadView.HideCurrentPosition(false);
		}

		/// <summary>
		/// Each display option is read by masking CADOptions with its flag.
		/// </summary>
		public void SetCADParameters() {
			cadView.UseUniqueColor = (project.CadConfig.CADOptions & CADOptions.UniqueColor) == CADOptions.UniqueColor;
			// UniqueColor is copied only when the flag is set, so with the flag off the view keeps
			// whatever colour it had before.
			if (cadView.UseUniqueColor) {
				cadView.UniqueColor = project.CadConfig.MonoColor;
			}
			cadView.UseLinetypes = (project.CadConfig.CADOptions & CADOptions.LineTypes) == CADOptions.LineTypes;
			cadView.DisplayPointName = (project.CadConfig.CADOptions & CADOptions.ShowPointName) == CADOptions.ShowPointName;
			cadView.DisplayPointCode = (project.CadConfig.CADOptions & CADOptions.ShowCode) == CADOptions.ShowCode;
			cadView.DisplayPointElev = (project.CadConfig.CADOptions & CADOptions.ShowHeight) == CADOptions.ShowHeight;
			cadView.DisplayPointSymbol = (project.CadConfig.CADOptions & CADOptions.ShowSymbol) == CADOptions.ShowSymbol;
			cadView.DisplayPointDescription = (project.CadConfig.CADOptions & CADOptions.ShowDescription) == CADOptions.ShowDescription;
			if ((project.CadConfig.CADOptions & CADOptions.AllLinesOneWidth) ==
			    CADOptions.AllLinesOneWidth) {
				// The AllLinesOneWidth flag triples line width (factor 3); otherwise the factor is
				// 1.
				cadView.LineWidthFactor = 3;
			} else {
                cadView.LineWidthFactor = 1;
			}
			cadView.HQDrawing = (project.CadConfig.CADOptions & CADOptions.QualityMode) == CADOptions.QualityMode;
			// This test is true when any bit of ChangeExtensions is set, not only when all of its
			// bits are set.
			cadView.ZoomAllRecalcExtView = (project.CadConfig.CADOptions & CADOptions.ChangeExtensions) != 0;
		}

		private 
			void SetBubbleRightMargin()
		{
			// The cast requires bubbleView's layout parameters to be RelativeLayout ones.
			// Assigning the params back makes the view apply the new margin.
			RelativeLayout.LayoutParams paramBubble = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
			// 110 dp is converted to pixels for the current screen density.
			paramBubble.RightMargin = MIRITIA.Core.Graphics.DPToPixel(this, 110);
			bubbleView.LayoutParameters = paramBubble;
		}
		
		private void ResetBubbleRightMargin()
		{
			RelativeLayout.LayoutParams paramBubble = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
			paramBubble.RightMargin = 0;
			bubbleView.LayoutParameters = paramBubble;
		}

		private void ResetChart()
		{
			// Zeroing the distance and last plotted point makes the next depth sample start again
			// at the left of the chart.
			accumulatedDistance = 0;
			lastPlottedPoint.Reset();
			chartView.Clear();
			if (chartView.GraphView != null) {
				graphSeries.ResetData(new GraphView.GraphViewData[0]);
				// The Y bounds go back to the same 0–350 range set in InitializeChart.
				chartView.GraphView.SetManualYAxisBounds(0, 350);
			}
		}

		private void InitializeChart()
		{
			GraphViewSeries.GraphViewSeriesStyle grStyle = new GraphViewSeries.GraphViewSeriesStyle();
			GraphView.GraphViewData[] chartValues = new GraphView.GraphViewData[0];
			chartView = new ChartView(this, ChartType.LineChart);
			// The series starts empty, and samples are added to graphSeries later.
			graphSeries = new GraphViewSeries("Profundidad", grStyle, chartValues);

			((LineGraphView)chartView.GraphView).DrawBackground = true;            // dibuja o no el fondo
			// Alpha 120 gives a semi-transparent white background.
			chartView.GraphView.SetBackgroundColor(Color.Argb(120, 255, 255, 255));
			chartView.GraphView.Enabled = true;                                    // habilita o no los comandos táctiles
			chartView.GraphView.ShowHorizontalLabels = true;                       // muestra o no las etiquetas del eje x
			chartView.GraphView.GraphViewStyle.TextSize = Resources.GetDimension(Resource.Dimension.grid_frame_text_size);
			chartView.GraphView.GraphViewStyle.GraphColor = (int)Color.Argb(255, 0, 0, 100);
			chartView.GraphView.GraphViewStyle.GridColor = (int)Color.Gray;
			chartView.GraphView.GraphViewStyle.VerticalLabelsColor = (int)Color.Black;
			chartView.GraphView.GraphViewStyle.HorizontalLabelsColor = (int)Color.Black;
			chartView.GraphView.GraphViewStyle.NumVerticalLabels = 5;
			chartView.GraphView.GraphViewStyle.NumHorizontalLabels = 5;
			chartView.GraphView.SetManualYAxis(false);
			chartView.GraphView.SetManualYAxisBounds(0, 350);
			chartView.GraphView.AddSeries(graphSeries);
			accumulatedDistance = 0;
			// The visible X window is 0 to 20, and Scrollable moves it as data is added.
			chartView.GraphView.SetViewPort(0, 20);
			chartView.GraphView.Scrollable = true;         // true: datos en el chart se mueven de forma continua
															 //false: datos se se mueven por cambio de página
			chartView.GraphView.SetScalable(false);         // escalado del chart con dedos ON/OFF
			chartLayout.AddView(chartView);
		}
	
	#region EventHandlers
		private void OnFinishClicked(object sender, EventArgs e) {
			Finish();
		}

		private void OnShowZoomButtons(object sender, EventArgs e) {
			cadView.ShowZoomButtons();
			SwitchToMapView();
		}
      
		/// <summary>
		/// The selected Converter entity is drawn only in BoatSoundingModule mode, on top of the
		/// survey drawing and the optional reference surface.
		/// </summary>
		private void OnCadLoaded(object sender, EventArgs e) {
			project.DrawSurveyDrawing(cadView);
			project.LoadCADSettings(cadView);
			if (surface != null) project.DrawReferenceSurface(cadView, surface);
			if (CurrentMethod == ESounderMethod.BoatSoundingModule && Converter != null) {
				short previousColorIndex = Converter.ColorIndex;
				// ColorIndex is forced to 1 just for this draw and then restored, so the entity
				// keeps its own colour index afterwards.
				Converter.ColorIndex = 1;
				Converter.DrawWithLayer(project, cadView, DrawingMode.cdmNormal);
				Converter.ColorIndex = previousColorIndex;
			}
		}

		private void OnNoOpClick(object sender, EventArgs e) {
		}

		/// <summary>
		/// viewIndex is filled from a count limited to the current map view, or from the count for
		/// the whole project.
		/// </summary>
		private void GetViewIndex(bool useCurrentView, out int viewIndex) {
			if (useCurrentView) {
				project.CountTopoPointsInView(cadView.GetCurrentView(), out viewIndex);
				return;
			}
			project.CountTopoPoints(out viewIndex);
		}

		/// <summary>
		/// On a null layer entry the method returns false and aRGBManual is left as the caller
		/// passed it.
		/// </summary>
		private bool TryGetLineData(short ilayer, ref float[] aRGBManual) {
			LayerInfo vLayer = project.LineTypes[ilayer];
			if (vLayer != null) {
				aRGBManual = vLayer.Metrics;
				return true;
			}
			return false;
		}

		private void OpenCadActivity() {
			// Lines are processed before the CAD activity starts. Its result comes back tagged
			// with cadRequestCode.
			project.Survey.ProcessLines();
			Intent intent4D = new Intent(this, typeof(XPAD.CAD.XCad4DActivity));
			StartActivityForResult(intent4D, cadRequestCode);
		}

		private void SelectEntityAt(double X1, double Y1) {
			if (CurrentMethod == ESounderMethod.BoatSoundingModule) {
				// The pick tolerance is converted from dp to pixels and then to drawing units. It
				// is the half-width of a square window; for example, X1 = 100 with fillSel = 2
				// searches 98 to 102.
				double fillSel = cadView.Pixel2Drawing(cadView.DpToPixel(project.SurveyConfig.DistanceSelection));
				RectangleD rect;
				rect.X1 = X1 - fillSel;
				rect.Y1 = Y1 - fillSel;
				rect.X2 = X1 + fillSel;
				rect.Y2 = Y1 + fillSel;
				int[] layersSel = new int[] {1, 100};
				List<CadEntity> selShapes = new List<CadEntity>();
				project.SelectEntities(true, false, false, layersSel, rect, SelectionType.stWindowCross, cadView, selShapes);
				// Only a single hit is acted on; zero or several matches are ignored.
				if (selShapes.Count == 1) {
					HasStationData = true;
					Converter = selShapes[0];
					Messages.MessageInformationYesNo(this, "Cambio línea activa",
											"Desea activar la línea seleccionada?",
											new Messages.MessageProc(OnSelectionDialogResult));
				}
			}
		}

		private void OnSelectionDialogResult(Messages.DialogButton ieButtonSelected) {
			// A Yes keeps the Converter chosen in SelectEntityAt; any other answer drops it and
			// clears HasStationData.
			if (ieButtonSelected == Messages.DialogButton.Yes) { // ok (set the new current line)
				HasStationData = true;
				return;
			}
			HasStationData = false;
			Converter = null;
		}
		#endregion
	}
}
