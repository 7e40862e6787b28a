/*
 * Backs the echo-sounder survey screen: it switches between the data panel, CAD and map views,
 * draws a recorded line as a distance–depth profile, and starts or stops the GPS polling timer.
 * Timer ticks are moved onto the UI thread into PollSensors. UpdateStakeoutPanel first calls
 * TryComputeStakeout, which sets IsInRange and, in Online mode, LastPoint, LastHeight and
 * LastOffset. It then reads those fields to draw the guidance. ResetStakeoutPanel clears them, and
 * OnMeasuringChanged switches between starting and saving a measurement based on the receiver's
 * Measuring flag.
 */
using System;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Jalrevex.Graphview;
using MIRITIA.Chart;
using MIRITIA.Cad;
using MIRITIA.Components;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using XPAD.GPS;
using Surveying;
using TPoleType = MIRITIA.Instruments.TPoleType;
using Timer = System.Timers.Timer;

namespace XPAD.Survey
{
	public partial class ESounderSurvey : BaseActivity, IOnBarListener
	{
		/// <summary>
		/// Tag holds a boxed int: 0 means CAD or map is on screen, and 1 or 2 name the view the
		/// next click restores. Traced, clicks cycle CAD → panel (Tag 2) → map (Tag 0) → panel (Tag
		/// 1) → CAD.
		/// </summary>
		private void OnViewToggleClick(object sender, EventArgs e)
		{
			if ((int)ViewToggleButton.Tag == 0)
			{
				if (cadView.Visibility == ViewStates.Visible)
				{
					MainContentLayout.Visibility = ViewStates.Visible;
					cadView.Visibility = ViewStates.Gone;
					ViewToggleButton.Tag = 2;
				}
				else if (MapViewer.Visibility == ViewStates.Visible)
				{
					MainContentLayout.Visibility = ViewStates.Visible;
					MapViewer.Visibility = ViewStates.Gone;
					ViewToggleButton.Tag = 1;
				}
				// If neither CAD nor map is visible, Tag stays 0, yet the icon is still set and
				// ViewToggled still runs.
				ViewToggleButton.SetImageResource (Resource.Drawable.GPST48_Graphics);

              	ViewToggled();

				return;
			}

			if ((int)ViewToggleButton.Tag == 1)
			{
				MainContentLayout.Visibility = ViewStates.Gone;
				cadView.Visibility = ViewStates.Visible;
				ViewToggleButton.Tag = 0;
				ViewToggleButton.SetImageResource (Resource.Drawable.GPST48_Map);
				return;
			}

			if ((int)ViewToggleButton.Tag == 2)
			{
				MainContentLayout.Visibility = ViewStates.Gone;
				MapViewer.Visibility = ViewStates.Visible;
				ViewToggleButton.Tag = 0;
				ViewToggleButton.SetImageResource (Resource.Drawable.GPST48_CAD);
			}
			
		}


		// Visualizza la linea dell'XEcometro
		void UpdateProfileChart(ESounderLine line)
		{
			// A null line skips the chart, but LiveVertices is still cleared at the end.
			if (line != null)
			{
				//Grafico
				double z_Min = line.Z_Min;
				double z_Max = line.Z_Max;
				// InitialName is captured only once, from the name field, while it is still empty.
				if (InitialName.Length == 0)
					InitialName = NameInput.EditComponent.Text;
				ResetChart();
				chartView.RealTimeChart = true;  //abilita il ridisegno del grafico
				chartView.GraphView.SetScalable(true);
				GraphView.GraphViewData[] gvdp = new GraphView.GraphViewData[line.Vertices.Count];
				double rX = 0;
				int i = 0;
				// X is the cumulative horizontal distance along the line, starting at 0. Vertices
				// (0,0), (3,4), (3,10) give X = 0, 5, 11. Every vertex needs a Z value.
				while (i < line.Vertices.Count)
				{
					if (i == 0)
					{
						gvdp[i] = new GraphView.GraphViewData(rX, line.Vertices[i].Location.Z.Value);
					}
					else
					{
						var vert = (ESounderLineVertex)line.Vertices[i];
						var prevVert = (ESounderLineVertex)line.Vertices[i - 1];
						rX += Maths.Distance2D(vert.Location, prevVert.Location);
						gvdp[i] = new GraphView.GraphViewData(rX, line.Vertices[i].Location.Z.Value);
					}
					i = i + 1;
				}
				double zEscursione = Math.Abs (z_Max - z_Min);
				// A depth range under 0.3 is widened to exactly 0.3 around its centre. For
				// example, 10.0–10.1 has centre 10.05, so the axis runs 9.9–10.2.
				if (zEscursione < 0.3) { //escursione troppo piccola, traslo assi 
					double zLCentro = 0;
					zLCentro = (z_Max + z_Min)/2;
					z_Max = zLCentro + 0.15;
					z_Min = zLCentro - 0.15;
				}
				// The upper bound is passed first, and both bounds are rounded to the configured
				// display decimals.
				chartView.GraphView.SetManualYAxisBounds(Math.Round(z_Max, (int)AppState.Formatting.Precision.Decimals),
				                                  Math.Round(z_Min, (int)AppState.Formatting.Precision.Decimals));
				graphSeries.ResetData (gvdp);
				// The viewport spans from 0 to the largest X, so the whole profile is visible
				// after loading.
				chartView.GraphView.SetViewPort(0, chartView.GraphView.GetMaxX(false));
				NameInput.EditComponent.Text = line.Name;
			}
			AppState.LiveVertices.Clear();
		}

		// Callback del timer di polling GPS
		// Update UI
		private void OnPollTimerElapsed(object sender, ElapsedEventArgs e)
		{
			// System.Timers.Timer raises Elapsed on a pool thread, so UI work is posted with
			// RunOnUiThread and skipped once the screen is closing.
			if (IsClosing)
				return;
			RunOnUiThread(PollSensors);
		}

		// Gestione timer XEcometro
		private void StartPolling()
		{
			PollTimer.Start();
			// In offline mode the timer still runs, but StartGpsPolling on the UI thread replaces
			// receiver polling.
			if (IsOfflineMode)
			{
				RunOnUiThread(StartGpsPolling);
				return;
			}
			gpsReceiver.StartPolling(GPSPollingRequest.prStandard);
		}
		
		/// <summary>
		/// With false it does nothing; direction/speed polling is not stopped here.
		/// </summary>
		private void ApplyDirectionSpeedPolling(bool startPolling)
		{
			if (startPolling)
			{
				gpsReceiver.StartPollingDirectionSpeed();
			}
		}

		// Stoppa il polling GPS
		private void StopAllPolling()
		{
			PollTimer.Stop();
			gpsReceiver.StopPolling();
		}


		// Calcola le coordinate del punto corrente in base alla posizione occupata dal gps
		private bool TryComputeStakeout(double easting, double northing, XDouble azimut)
		{
			//restituisce true se le coordinate di occupazione sono buone

			if (CurrentMethod == ESounderMethod.None)
			{ 
				IsInRange = false;

			} 
			else if (CurrentMethod == ESounderMethod.Online) {
				if (Converter != null && HasStationData) {
					double lOffset;
					// The converter fills LastPoint, LastHeight and LastOffset; its last output is
					// discarded.
					IsInRange = Converter.XYZ2StationOffset (
						easting, northing,
						out LastPoint.X, out LastPoint.Y, out LastPoint.Z, out LastHeight.Value,
						out LastOffset,
						out lOffset);

					LastHeight.IsValue = true;
				} else {
					IsInRange = false;
				}
			} else {
				IsInRange = true;
			}

			return IsInRange;
		}

		// adatta i grafici
		private void UpdateStakeoutPanel (double easting, double northing, double swing, bool showOnGridDetails, double posX, double posY, XDouble dist3D, double azimut)
		{
			bool qualityStatus = gpsReceiver.GPSData.ControlQualityStatus;

			if (showOnGridDetails)
			{
				// The screen position posX/posY is used here, not easting/northing.
				if (TryComputeStakeout (posX, posY, dist3D)) {
					double l_SignedDistance;
					double l_Offset;
					if (CurrentMethod == ESounderMethod.Miri)
					{
						// Angles here are in grades. After normalisation, a difference above 100
						// has 200 subtracted, so 150 is shown as -50.
						azimut -= AppState.LocalizationService.ComputedValue;
						l_Offset = AppState.LocalizationService.ComputedValue - azimut;
						l_SignedDistance = azimut - ReferenceAzimuth;
						l_SignedDistance = Maths.AdjustAngle (l_SignedDistance, AngleType.atGrades);

						if (l_SignedDistance > 100)
							l_SignedDistance -= 200;

						StakeoutView.SetDirection (l_SignedDistance, l_Offset, AppState.Formatting.FormatAngle (l_SignedDistance), "",
						                                 qualityStatus);
					}
					else
					{
						double l_dirX, l_dirY, l_DirLenXY, l_DirLenXYZ, l_AzimDeg;
						// Builds the direction from the current position towards LastPoint and
						// scales it by DirectionScale.
						Maths.Versore (posX, posY,
						              LastPoint.X, LastPoint.Y,
						              out l_dirX, out l_dirY, out l_DirLenXY, out l_DirLenXYZ, out l_AzimDeg);

						l_dirX *= DirectionScale;
						l_dirY *= DirectionScale;

						double l_VertDist = AppState.LocalizationService.ComputedValue - azimut;
						// After a reset LastOffset is double.MinValue, whose absolute value
						// exceeds any finite Tolerance. Until the converter sets it, the direction
						// view is shown rather than the position view.
						bool l_longDist = Math.Abs(LastOffset) > Tolerance ? true : false;

						if (l_longDist) {
							double lFinalAzimuth = azimut - Maths.Versore2Azimut(l_dirX, l_dirY);

							lFinalAzimuth = Maths.AdjustAngle(lFinalAzimuth, AngleType.atGrades);
							if (lFinalAzimuth > 100)
								lFinalAzimuth -= 200;

							StakeoutView.SetDirection (lFinalAzimuth, l_VertDist, AppState.Formatting.FormatAngle (lFinalAzimuth), "",
							                                 qualityStatus);
						} else {
							StakeoutView.SetPosition (Maths.Versore2Azimut(l_dirX, l_dirY) - azimut, l_VertDist,
								LastOffset, LastOffset, 0, AppState.Formatting.FormatName (LastOffset), "", l_longDist);
						}
					}
				}
				else
					ResetStakeoutPanel ();
			}
			else 
				ResetStakeoutPanel ();
		}

		private void ResetStakeoutPanel()
		{
			IsInRange = false;
			// Sentinel meaning "no offset yet"; see the long-distance test in UpdateStakeoutPanel.
			LastOffset = double.MinValue;
			StakeoutView.ResetAll ();
		}

		// Aggiornamento altezza dell bastone
		private void ShowAntennaHeight()
		{
			double antH = gpsReceiver.GPSData.AntennaHeight;
			// Tag keeps the raw height and Text the formatted one.
			AntennaHeightButton.Tag = antH;
			AntennaHeightButton.Text = AppState.Formatting.FormatName(antH);
		}


		private void OnAntennaHeightClick(object sender, EventArgs e)
		{
			// The pole type is forced to Default before the dialog opens. Its result returns under
			// antennaHeightRequestCode.
			gpsReceiver.GPSProfile.AntennaSettings.PoleType = TPoleType.Default;
			Intent aDlg = new Intent(this, typeof(dlgAntennaHeight));
			StartActivityForResult(aDlg, antennaHeightRequestCode);
		}

		// Edit del nome della linea dell'XEcometro prima di attivare lo strumento (impostazione offset)
		private void SetEditingMode(bool pCheck)
		{
			if (pCheck)
			{
				// Bottom-bar buttons 3–6 are shown only while editing.
				BottomBar.SetButtonVisibility(3, ViewStates.Visible);
				BottomBar.SetButtonVisibility(4, ViewStates.Visible);
				BottomBar.SetButtonVisibility(5, ViewStates.Visible);
				BottomBar.SetButtonVisibility(6, ViewStates.Visible);
				progressBar.Visibility = ViewStates.Visible;
				NameInput.Enabled = true;
				NameInput.EditComponent.RequestFocus();
				AntennaHeightButton.Enabled = false;
			}
			else
			{
				BottomBar.SetButtonVisibility(3, ViewStates.Gone);
				BottomBar.SetButtonVisibility(4, ViewStates.Gone);
				BottomBar.SetButtonVisibility(5, ViewStates.Gone);
				BottomBar.SetButtonVisibility(6, ViewStates.Gone);
				NameInput.Enabled = false;
				NameInput.EditComponent.ClearFocus();
				// Outside editing, BestFit shows the progress bar only when OccupationTime exceeds
				// 1; with 1 or less its current visibility is left unchanged.
				if (surveyMode == GPSSurveyMode.BestFit)
				{
					if (AppState.SurveySettings2.OccupationTime > 1)
					{
						progressBar.Visibility = ViewStates.Visible;
					}
				}
				else
				{
					progressBar.Visibility = ViewStates.Gone;
				}
				AntennaHeightButton.Enabled = true;
			}
			// The GPS panels are enabled only in editing mode, and the antenna button, as the
			// branches above set it, only outside it.
			gpsPanel.Enabled = pCheck;
			GpsPanelCoords.Enabled = pCheck;
			AntennaHeightButton.Enabled = !pCheck;
		}

		// Avvia o ferma la misura dell'XEcometro
		private void OnMeasuringChanged(bool isChecked)
		{
			// When not measuring, any previous line is dropped and the chart is made non-scalable
			// for live drawing before StartMeasurement.
			if (!gpsReceiver.GPSData.Measuring)
			{
				CurrentLine = null;
				ResetChart();
				chartView.GraphView.SetScalable(false);
				chartView.RealTimeChart = true;
				StartMeasurement();
				return;
			}

			StopMeasurement(true);
			chartView.RealTimeChart = false;
			chartView.GraphView.SetScalable(true);
			// A finished line is saved with its header recalculated for IsReversed. Its name
			// becomes the naming base, and the field is pre-filled with the next name.
			if (CurrentLine != null)
			{
				CurrentLine.SaveAndRecalcHeader(AppState.Database, IsReversed);
				AppState.Formatting.Naming.LineName = CurrentLine.Name;
				NameInput.EditComponent.Text = AppState.NextLineName();
			}
		}
	}
}
