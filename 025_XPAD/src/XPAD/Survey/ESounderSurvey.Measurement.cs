/*
 * Runs the echo-sounder survey's measurement cycle. StartMeasurement sets up GPS quality control
 * and starts averaging in gpsReceiver.GPSData. UpdateMeasurement is then called on each update and
 * decides, by elapsed time, horizontal movement or vertical change, whether to take a reading.
 * Each accepted reading has the sounder depth subtracted from its heights and is kept in the saved
 * fields, and FinishSurvey then either refreshes the progress bar, restores the survey state or
 * starts a new average. SavePoint uses those saved fields in one survey mode, or a fresh GPS
 * average otherwise, before handing the point to ProcessGpsMeasurement.
 */
using System;

using MIRITIA.Components.UI;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Survey
{
	public partial class ESounderSurvey : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
	{
		/// <summary>
		/// One survey mode only resets quality control; the others apply the project's RMS, DOP,
		/// satellite, bubble and fixed-position limits and set reference-base polling before
		/// averaging begins.
		/// </summary>
		private void StartMeasurement()
		{
			// Inicia medidas
			if ((int)surveyMode == ResourceIds.GetInt(341473))
				gpsReceiver.GPSData.ResetControlQuality(); // Inicializamos las variables de control de calidad

			else
            {
                gpsReceiver.GPSData.SetControlQuality(project.SurveyConfig.CheckRMS, project.SurveyConfig.HRMSMax, 
					project.SurveyConfig.VRMSMax, project.SurveyConfig.CheckDOP, project.SurveyConfig.DOPMax, 
					project.SurveyConfig.CheckSatellites, (int)project.SurveyConfig.SatellitesMin, 
					project.SurveyConfig.CheckEBubble, project.SurveyConfig.SensorsMode, project.SurveyConfig.EBubbleMaxErr, 
					project.SurveyConfig.CheckFixedPosition);

				// Polling de la base
				gpsReceiver.PollingReferenceBase(ResourceIds.GetInt(341477) != 0);
			}
			
			SetEditingMode(ResourceIds.GetInt(341481) != 0);
			
			// In this mode the sounding state is reset: flags, last positions, the time baseline
			// and the progress bar. Then averaging starts with a count from the resource table,
			// while other modes average over the progress sample count.
			if ((int)surveyMode == ResourceIds.GetInt(341485))
			{
				isMeasuring = ResourceIds.GetInt(341489) != 0;
				hasFixedPosition = ResourceIds.GetInt(341493) != 0;
				currentXYZ.Reset();
				currentGpsPosition.Reset();
				// UpdateMeasurement compares this baseline with a tick count scaled by its own
				// resource divisor, so both scalings must stay in one unit.
				lastMeasureTicks = (long)(DateTime.Now.Ticks / ResourceIds.GetDouble(341497));

				// Comenzamos el progress bar
				progressBar.Max = ResourceIds.GetInt(341505);
				progressBar.Progress = ResourceIds.GetInt(341509);

				hasResult = ResourceIds.GetInt(341513) != 0;
				gpsReceiver.GPSData.StartMeasure(ResourceIds.GetInt(341517));
			}
			else if ((int)surveyMode != ResourceIds.GetInt(341521))
			{
				// Inicia la barra de progreso
				progressBar.Max = progress;
				progressBar.Progress = ResourceIds.GetInt(341525);
				gpsReceiver.GPSData.StartMeasure(progress);
			}
		}

		/// <summary>
		/// Stops averaging and restores the project's quality-control limits and base polling, so a
		/// later start begins from the configured checks.
		/// </summary>
		private void StopMeasurement(bool bSaveSettings)
		{
            // Hacemos un reset de los datos del GPS
			gpsReceiver.GPSData.StopMeasure();

			// Hacemos un reset de los datos del control de calidad del GPS
			gpsReceiver.GPSData.SetControlQuality(project.SurveyConfig.CheckRMS, project.SurveyConfig.HRMSMax, project.SurveyConfig.VRMSMax, project.SurveyConfig.CheckDOP, project.SurveyConfig.DOPMax, project.SurveyConfig.CheckSatellites,
				(int)project.SurveyConfig.SatellitesMin, project.SurveyConfig.CheckEBubble, project.SurveyConfig.SensorsMode, project.SurveyConfig.EBubbleMaxErr, project.SurveyConfig.CheckFixedPosition);
			
			// Polling de la base
            gpsReceiver.PollingReferenceBase(ResourceIds.GetInt(341529) != 0);

			SetEditingMode(ResourceIds.GetInt(341533) != 0);
			isMeasuring = ResourceIds.GetInt(341537) != 0;
		}

		/// <summary>
		/// When not measuring, only the given position is shown on the progress bar. When
		/// measuring, nothing happens until the averaged sample count exceeds the resource
		/// threshold.
		/// </summary>
		private void UpdateMeasurement(short position)
		{
			// Hace la media antes de obtener la posición
			if (isMeasuring)
			{
				bool bFlag;
				GPSPosition GPSPosition;
				XYZPoint XYZData;
				// The returned number is the sample count, and bFlag tells whether XYZData holds
				// projected coordinates alongside the geographic position.
				Int32 number = gpsReceiver.GPSData.MeasurePosition(out GPSPosition, out bFlag, out XYZData);
				if (number > ResourceIds.GetInt(341541))
				{
					if (hasFixedPosition)
					{
						bool Measure = ResourceIds.GetInt(341545) != 0;
						int progress = ResourceIds.GetInt(341549);
						double dLongDif;
						double dLatDif;
						double DistHoriz;
						double DistVert;

						// AutoMode 0 is timed. When the threshold is met, remainTimer is the
						// overshoot past the EveryTime interval, and the new baseline is moved
						// back by it so that timing does not drift. Example: with an interval of 5
						// units and diff 7, remainTimer is 2, and the next reading comes after 3
						// more units.
						if (project.SurveyConfig.AutoMode == 0)
						{
							DateTime now = DateTime.Now;
							long lTicks = (long)(now.Ticks / ResourceIds.GetDouble(341553));
							long diff = lTicks - lastMeasureTicks;
							long remainTimer = diff - (int)(project.SurveyConfig.EveryTime * ResourceIds.GetSingle(341561));
							if (remainTimer >= ResourceIds.GetInt(341565))
							{
								Measure = ResourceIds.GetInt(341569) != 0;
								lastMeasureTicks = (long)(DateTime.Now.Ticks / ResourceIds.GetDouble(341573)) - remainTimer;
							}
							else
								Measure = ResourceIds.GetInt(341581) != 0;

							// Progress is elapsed time as a fraction of the interval, times a
							// resource factor.
							progress = (int)(diff * ResourceIds.GetDouble(341585) / (project.SurveyConfig.EveryTime * ResourceIds.GetSingle(341593)));
						}
						else if (((int)project.SurveyConfig.AutoMode == ResourceIds.GetInt(341597)) || ((int)project.SurveyConfig.AutoMode == ResourceIds.GetInt(341601)))
						{
							// Solo si hemos movido 'x' metros, tomamos medida
							if (!bFlag)
							{
								// Without projected XYZ, the longitude and latitude differences
								// are scaled by resource factors into a planar distance. With XYZ,
								// the plain XY distance is used. In both cases DistVert is the
								// height change from the current position.
								dLongDif = (GPSPosition.Longitude - currentGpsPosition.Longitude) * ResourceIds.GetDouble(341605);
								dLatDif = (GPSPosition.Latitude - currentGpsPosition.Latitude) * ResourceIds.GetDouble(341613);
								DistHoriz = Math.Sqrt(dLongDif * dLongDif + dLatDif * dLatDif);
								DistVert = GPSPosition.Height - currentGpsPosition.Height;
							}
							else
							{
								DistHoriz = Math.Sqrt((XYZData.X - currentXYZ.X) * (XYZData.X - currentXYZ.X) + (XYZData.Y - currentXYZ.Y) * (XYZData.Y - currentXYZ.Y));
								DistVert = XYZData.Z.Value - currentXYZ.Z.Value;
							}

							// One mode triggers on horizontal distance against EveryDist2D, the
							// other on absolute vertical change against MaxDepthMov. For example,
							// EveryDist2D 10 and DistHoriz 4 give progress of 0.4 times the
							// resource factor.
							if ((int)project.SurveyConfig.AutoMode == ResourceIds.GetInt(341621))
							{
								Measure = (DistHoriz >= project.SurveyConfig.EveryDist2D ? 0 : 1) == ResourceIds.GetInt(341625);
								progress = (int)(DistHoriz * ResourceIds.GetDouble(341629) / project.SurveyConfig.EveryDist2D);
							}
							else if ((int)project.SurveyConfig.AutoMode == ResourceIds.GetInt(341637))
							{
								Measure = (Math.Abs(DistVert) >= project.SurveyConfig.MaxDepthMov ? 0 : 1) == ResourceIds.GetInt(341641);
								progress = (int)(Math.Abs(DistVert) * ResourceIds.GetDouble(341645) / project.SurveyConfig.MaxDepthMov);
							}
						}
						// Progress is shown even when no reading is taken, so the bar tracks how
						// close the next trigger is.
						progressBar.Progress = progress;
						if (Measure)
						{
							// If the sounder has no valid average, the method returns with
							// hasResult and the saved fields untouched, so a later update tries
							// again.
							bool bAverageOk = esounderInstrument.ESounderData.GetData(out sounderDepth);
							if (!bAverageOk)
								return;

							// The depth lowers the GPS height, and Z only when it holds a value.
							GPSPosition.Height = GPSPosition.Height - sounderDepth;
							if (XYZData.Z.IsValue)
							{
								XYZData.Z.Value = XYZData.Z.Value - sounderDepth;
							}

							hasResult = ResourceIds.GetInt(341653) != 0;
							// These saved fields are what SavePoint reads in the sounder mode.
							savedGpsPosition = GPSPosition;
							savedXyzValid = bFlag;
							savedXyzPoint = XYZData;
						}
					}
					else
					{
						// Without the fixed-position check every averaged result with a valid sounder
						// depth is kept, with the same depth correction as above.
						bool bAverageOk = esounderInstrument.ESounderData.GetData(out sounderDepth);
						if (!bAverageOk)
							return;

						GPSPosition.Height = GPSPosition.Height - sounderDepth;
						if (XYZData.Z.IsValue)
						{
							XYZData.Z.Value = XYZData.Z.Value - sounderDepth;
						}

						savedGpsPosition = GPSPosition;
						savedXyzValid = bFlag;
						savedXyzPoint = XYZData;
						hasResult = ResourceIds.GetInt(341657) != 0;
					}
				}
			}
			else
			{
				progressBar.Progress = position;
			}
		}

		/// <summary>
		/// Not measuring only refreshes the progress bar on the UI thread. A pending result is
		/// consumed by restoring the survey state. Otherwise a new average is started.
		/// </summary>
		private void FinishSurvey()
		{
			if (!isMeasuring)
			{
				RunOnUiThread(RefreshProgress);
			}
			else if (hasResult)
			{
				hasResult = ResourceIds.GetInt(341661) != 0;
				RunOnUiThread(RestoreSurveyState);
			}
			else
			{
				RestartMeasurement(ResourceIds.GetInt(341665) != 0);
			}
		}

		private void SavePointWithPrompt()
		{
			// The local-system prompt is shown only when no local system is defined and the
			// question is still pending; saving then continues from the dialog callback.
			if (!project.GpsStore.HasHorizontalLocalization())
			{
				if (askCreateLocalSystem)
				{
					// Saving then continues in DoCreateLocalSystem, whose flag pair depends on the
					// button pressed.
					MIRITIA.Messages.MessageInformationYesNo(this, "", messages[ResourceIds.GetInt(341669)], DoCreateLocalSystem);
					return;
				}
			}
			SavePoint(ResourceIds.GetInt(341673) != 0, ResourceIds.GetInt(341677) != 0);
		}


		private void SavePointAfterDialog()
		{
			if (!project.GpsStore.HasHorizontalLocalization())
			{
				if (askCreateLocalSystem)
				{
					// With a pending question, askCreateLocalSystem is updated and the point is
					// saved directly, without showing the dialog.
					askCreateLocalSystem = ResourceIds.GetInt(341681) != 0;
					SavePoint(ResourceIds.GetInt(341685) != 0, ResourceIds.GetInt(341689) != 0);
					return;
				}
			}
			SavePoint(ResourceIds.GetInt(341693) != 0, ResourceIds.GetInt(341697) != 0);
		}

		public void DoCreateLocalSystem(MIRITIA.Messages.DialogButton button)
		{
			askCreateLocalSystem = ResourceIds.GetInt(341701) != 0;
			if ((int)button == ResourceIds.GetInt(341705))
				SavePoint(ResourceIds.GetInt(341709) != 0, ResourceIds.GetInt(341713) != 0);
			else
				SavePoint(ResourceIds.GetInt(341717) != 0, ResourceIds.GetInt(341721) != 0);
		}

		/// <summary>
		/// Acts in one survey mode only, starting a new average and updating hasResult.
		/// </summary>
		private void RestartMeasurement(bool continueMeasure)
		{
			if ((int)surveyMode == ResourceIds.GetInt(341725))
			{
				hasResult = ResourceIds.GetInt(341729) != 0;
				gpsReceiver.GPSData.StartMeasure(ResourceIds.GetInt(341733));
			}

		}

		private void SavePoint(bool calculatePoint, bool bSaveSettings)
		{
			try
			{
				bool bXYZData = ResourceIds.GetInt(341737) != 0;
				int number = ResourceIds.GetInt(341741);
				GPSPosition position = default(GPSPosition);
				XYZPoint xyz = default(XYZPoint);
				// Name and code are cleared first, so when calculatePoint is set the point
				// receives the project's next point name.
				currentPoint.PointName = "";
				currentPoint.PointCode = "";

				// The sounder mode uses the depth-corrected saved result. Other modes read a fresh
				// average, which gets no depth correction here.
				if ((int)surveyMode == ResourceIds.GetInt(341745))
				{
					number = ResourceIds.GetInt(341749);
					position = savedGpsPosition;
					bXYZData = savedXyzValid;
					xyz = savedXyzPoint;
				}
				else
					number = gpsReceiver.GPSData.MeasurePosition(out position, out bXYZData, out xyz);

				if (number > ResourceIds.GetInt(341753))
				{
					if (calculatePoint)
					{
						if (currentPoint.PointName.Length == 0)
							currentPoint.PointName = project.NextPointName();

						// The store is updated and recalculated before Forward converts latitude,
						// longitude and height to local XYZ, and Forward's success replaces
						// bXYZData.
						project.GpsStore.SetPosition(project.Database, currentPoint.PointName, position);
						project.Survey.CalculateGPSPoints(project.Database);
						bXYZData = project.GpsStore.Forward(position.Latitude, position.Longitude, position.Height, out xyz.X, out xyz.Y, out xyz.Z);
					}

					currentPoint.PointGPSPosition = position;
					currentPoint.XYZData = bXYZData;
					// Without projected coordinates, PointPosition is reset so that earlier XYZ
					// values are not carried into the new point.
					if (bXYZData)
						currentPoint.PointPosition = xyz;
					else
						currentPoint.PointPosition.Reset();

					// Hay posición. Mostramos el XYZData
					ProcessGpsMeasurement(bSaveSettings, "");
				}
			}
			catch (Exception ex)
			{
				// Any failure while saving is logged and shown to the operator, and the point is
				// then not shown or stored.
				gpsReceiver.WriteLog(string.Concat(StringTable.GetString2(3046), ex.Message));
				// The toast goes through RunOnUiThread, as other UI work in this file does.
				RunOnUiThread(() => MIRITIA.Core.Toast.MakeText(this, string.Concat(StringTable.GetString2(3046), ex.Message), Android.Widget.ToastLength.Long).Show());
			}
		}

	}

}
