/*
 * Map and stakeout display logic for the GPS stakeout activity: it switches between the map viewer
 * and the CAD view, draws the target and GPS marker on the map, and turns each GPS fix into
 * compass, distance and arrow readouts. The gpsHandler and hideGpsHandler delegates are the shared
 * switch. SetupStakeout points them at the map marker methods, and ResetToDefaultView points them
 * back at the CAD methods. Fields such as hasTarget, currentPosition2, targetDistance,
 * azimuthValue and stakeoutMode are shared with the rest of the partial class and decide what each
 * update draws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Hardware;

using MIRITIA.GMaps;
using MIRITIA.GMaps.WMS;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Components.UI;

using XPAD.MAP;
using Surveying;

namespace XPAD.Stakeout
{
    public partial class GPSStakeoutObject : BaseActivity, IOnBarListener, ISensorEventListener
	{
		/// <summary>
		/// Picks the centre button image from stakeoutStatus. In the first status, phones and two
		/// particular stakeout modes share one image, while tablets in other modes get another. A
		/// status that matches no branch leaves the current image unchanged.
		/// </summary>
		private void UpdateStateIcon()
		{
			if (stakeoutStatus == (ViewState)ResourceIds.GetInt(245333))
			{
				if (!MIRITIA.Core.Utils.IsTablet(this) || (stakeoutMode == (ObjectStakeoutMode)ResourceIds.GetInt(245337)) || (stakeoutMode == (ObjectStakeoutMode)ResourceIds.GetInt(245341)))
				{
					centerButton.SetImageResource(ResourceIds.GetInt(245345));
				}
				else
				{
					centerButton.SetImageResource(ResourceIds.GetInt(245349));
				}
			}
			else if (stakeoutStatus == default(ViewState))
			{
				centerButton.SetImageResource(ResourceIds.GetInt(245353));
			}
			else if (stakeoutStatus == (ViewState)ResourceIds.GetInt(245357))
			{
				centerButton.SetImageResource(ResourceIds.GetInt(245361));
			}
			else if (stakeoutStatus == (ViewState)ResourceIds.GetInt(245365))
			{
				centerButton.SetImageResource(ResourceIds.GetInt(245369));
			}
		}

		private void SetupStakeout()
		{
			// Calls the handler that is still installed before replacing it, so the view that was
			// active drops its position marker before the map takes over.
			hideGpsHandler();
			try
			{
				// The map is reinitialized with its reload flag set only when the session map
				// version has grown. For example, lastMapVersion 3 and Version 4 gives true and
				// stores 4, so a second call at version 4 passes false.
				mapViewer.InitializeMap(this, (session.MapData.Version > lastMapVersion));
				lastMapVersion = session.MapData.Version;

				cadView.Visibility = (ViewStates)ResourceIds.GetInt(245373);
				mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(245377);

				// The delegates move to the map methods only after initialization has succeeded
				// without throwing.
				gpsHandler = UpdateGpsPosition;
				hideGpsHandler = HideGpsMarker;
			}
			catch
			{
				// Any exception during setup falls back to the CAD view, so the GPS handlers are
				// never left pointing at a map that failed to load.
				ResetToDefaultView(null, null);
			}
		}

		/// <summary>
		/// Has an event handler signature so it can be wired to events, and is also called directly
		/// with null arguments. It shows the CAD view and sends position updates back to
		/// UpdatePosition and HidePosition.
		/// </summary>
		private void ResetToDefaultView(object sender, System.EventArgs e)
		{
			resultCallback = (ActivityCallback)ResourceIds.GetInt(245381);
			mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(245385);
			cadView.Visibility = (ViewStates)ResourceIds.GetInt(245389);

			gpsHandler = UpdatePosition;
			hideGpsHandler = HidePosition;
		}

		private void ApplyMapSettings(OsmMapViewer source, bool isLoaded)
		{
			// The base map is applied only once loading is reported, using the online map or the
			// offline map according to the session settings.
			if (isLoaded)
			{
				if (session.MapSettings.OnlineMode)
				{
					mapViewer.CurrentMapOnline = session.MapSettings.MapOnline;
				}
				else
				{
					mapViewer.SetOfflineMap(session.MapSettings.MapOnffline);
				}
			}

			// Disegno il punto di range come un marker sulla mappa
			if (hasTarget)
			{
				// The target is drawn whenever hasTarget is set, whatever isLoaded is. If the
				// local-to-geographic conversion of currentPosition2 fails, no marker is drawn,
				// and the radian results are turned into degrees before GPSPosition is built.
				if (session.GpsStore.LocalToGeographic(currentPosition2.X, currentPosition2.Y, currentPosition2.Z, out double latitude, out double longitude, out double height))
				{
					string title = "";
					GPSPosition locpos = new GPSPosition(Maths.RadiansToDegrees(latitude, ResourceIds.GetInt(245393) != 0), Maths.RadiansToDegrees(longitude, ResourceIds.GetInt(245397) != 0), height);
					Osmdroid.Views.Overlay.Marker markerPoint = mapViewer.DrawPoint(title, locpos, MIRITIACad.Resource.Drawable.ic_topopoint_r);
				}
			}
		}

		/// <summary>
		/// Copies either the online or the offline WMS server list from the session settings into a
		/// List and hands it to the map viewer together with the online flag.
		/// </summary>
		private void LoadWmsLayers(bool isOnlineLayer)
		{
			List<TWMSMap_Server> wmsLayerOnline = null;
			if (isOnlineLayer)
			{
				wmsLayerOnline = session.MapSettings.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
			}
			else
			{
				wmsLayerOnline = session.MapSettings.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
			}

			if (wmsLayerOnline != null)
			{
				mapViewer.LoadWMSLayer(wmsLayerOnline, isOnlineLayer, ResourceIds.GetInt(245401) != 0);
			}
		}

		private void OpenMapSelector()
		{
			dlgSelectMap.SelectMap(this, iconIdNinth, mapViewer);
		}

		/// <summary>
		/// The map button shifts the bubble's right margin, and OnNextClicked restores it.
		/// </summary>
		private void OnMapButtonClicked(object sender, System.EventArgs e)
		{
			SetBubbleRightMargin();
		}

		private void OnNextClicked(object sender, System.EventArgs e)
		{
			ResetBubbleRightMargin();
		}

		// Aggiorno la posizione del segnalino sulla mappa
		private void UpdateGpsPosition(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir)
		{
			// The marker moves only while the map is visible. gpsPanel.ControlQuality is passed
			// along so the marker can show the control quality state.
			if (mapViewer.Visibility == ViewStates.Visible)
			{
				mapViewer.UpdateGPSPosition(ResourceIds.GetInt(245405) != 0, gpsPos, dDir, gpsPanel.ControlQuality);
			}
		}

		//Nascondo il segnalino
		private void HideGpsMarker()
		{
			mapViewer.HideGPSPosition();
		}

		private void OnSlopeUpdated(object sender, System.EventArgs e)
		{
			// Runs only in two stakeout modes. Each recognised slopeMode steps to the next one and
			// loads arrowHeight with cut depth, fill height or slope delta as a grade. The signed
			// value and its absolute, formatted text are passed separately.
			if ((stakeoutMode == (ObjectStakeoutMode)ResourceIds.GetInt(245409)) || (stakeoutMode == (ObjectStakeoutMode)ResourceIds.GetInt(245413)))
			{
				if (slopeMode == default(StakeoutSlope))
				{
					slopeMode = (StakeoutSlope)ResourceIds.GetInt(245417);
					arrowHeight.SetValue(cutDepth, session.LineStore.FormatHeight(Math.Abs(cutDepth)));
				}
				else if (slopeMode == (StakeoutSlope)ResourceIds.GetInt(245421))
				{
					slopeMode = (StakeoutSlope)ResourceIds.GetInt(245425);
					arrowHeight.SetValue(fillHeight, session.LineStore.FormatName(Math.Abs(fillHeight)));
				}
				else if (slopeMode == (StakeoutSlope)ResourceIds.GetInt(245429))
				{
					slopeMode = (StakeoutSlope)ResourceIds.GetInt(245433);
					arrowHeight.SetValue(slopeDelta.Value, session.LineStore.FormatGrade(Math.Abs(slopeDelta.Value)));
				}

				// The state is reapplied even when slopeMode matched no branch, and the readout is
				// redrawn only when there is a target.
				arrowHeight.SetStateValue(slopeMode);
				if (hasTarget)
				{
					UpdateStakeoutDisplay();
				}
			}
		}

		private void ConfigureSlopeArrow()
		{
			arrowHeight.m_imgState.Visibility = (ViewStates)ResourceIds.GetInt(245437);
			arrowHeight.m_image.Visibility = (ViewStates)ResourceIds.GetInt(245441);
			arrowHeight.m_label.Visibility = (ViewStates)ResourceIds.GetInt(245445);
			arrowHeight.Enabled = ResourceIds.GetInt(245449) != 0;
		}

		/// <summary>
		/// Applies fieldTwo to the stakeout geometry according to stakeoutType. For the first type,
		/// each endpoint is moved with DistSq2XY measured from the other one, and the end uses
		/// -fieldTwo.
		/// </summary>
		private void UpdateStakeoutLine()
		{
			if (stakeoutType == (ObjectStakeoutType)ResourceIds.GetInt(245453))
			{
				double distance, azimuth;
				XYZPoint start = stakeoutStart;
				XYZPoint end = endPoint;
				Maths.DistSq2XY(start.X, start.Y, end.X, end.Y, ResourceIds.GetDouble(245457), fieldTwo, out stakeoutStart.X, out stakeoutStart.Y, out distance, out azimuth);
				Maths.DistSq2XY(end.X, end.Y, start.X, start.Y, ResourceIds.GetDouble(245465), -fieldTwo, out endPoint.X, out endPoint.Y, out distance, out azimuth);
			}
			else if (stakeoutType == (ObjectStakeoutType)ResourceIds.GetInt(245473))
			{
				// The slope is made positive before the offset. For example, cutSlope -1.5 and
				// fieldTwo 0.5 give 1.0 when the axis is locked and 2.0 when it is not.
				cutSlope = Math.Abs(cutSlope);
				if (isAxisLocked)
				{
					cutSlope -= fieldTwo;
				}
				else
				{
					cutSlope += fieldTwo;
				}
			}
			else if ((stakeoutType == (ObjectStakeoutType)ResourceIds.GetInt(245477)) && (alignmentData != null))
			{
				// Replaces the alignment with the entity found at parameter fieldTwo, but only
				// when alignment data exists.
				alignmentData = alignmentData.GetEntityAtParam(fieldTwo);
			}
		}

		private void ResetPanels()
		{
			stakeoutPanel.ResetAll();
			arrowNorth.Reset();
			arrowEast.Reset();
			arrowHeight.Reset();
		}

		private void UpdateStakeoutDisplay(double latitude, double longitude, double altitude, bool isStakingOut, double positionX, double positionY, XDouble elevation, double northRotation)
		{
			// The per-fix overload first sets azimuthValue according to the GPS reference setting,
			// then computes the offset and fills the stakeout panel.
			bool controlQuality = gpsReceiver.GPSData.ControlQualityStatus;

			if (session.SurveyConfig.ReferenceGPS == (XPAD.Survey.TGPSStakeoutReference)ResourceIds.GetInt(245481))
			{
				if (referencePoint != null)
				{
					// With this reference, the azimuth is the direction from the current position
					// to referencePoint, corrected by the GPS store rotation.
					Maths.Versore(positionX, positionY, referencePoint.PointPosition.X, referencePoint.PointPosition.Y, out double E_Dir_Cur, out double N_Dir_Cur, out double LOC_D, out double E_D, out double N_D);

					azimuthValue.Value = Maths.Versore2Azimut(E_Dir_Cur, N_Dir_Cur) - session.GpsStore.RotationDegree;
					azimuthValue.IsValue = ResourceIds.GetInt(245485) != 0;
				}
				else
				{
					// Without a reference point, the isStakingOut argument is overridden with a
					// flag read from ResourceIds.
					isStakingOut = ResourceIds.GetInt(245489) != 0;
				}
			}
			else
			{
				// The sun azimuth is computed only while azimuthValue is still invalid, so it is
				// worked out once and then reused on later fixes.
				if (!azimuthValue.IsValue && (session.SurveyConfig.ReferenceGPS == (XPAD.Survey.TGPSStakeoutReference)ResourceIds.GetInt(245493)))
				{
					MIRITIA.Instruments.GPS.Sun.SunPosition(gpsReceiver.GPSData.UTCTime, latitude, longitude, out azimuthValue.Value, out double CurrentAzimut);
					azimuthValue.IsValue = ResourceIds.GetInt(245497) != 0;
				}
			}

			if (isStakingOut)
			{
				// A false result from ComputeStakeoutOffset clears the display instead of showing
				// stale values.
				if (ComputeStakeoutOffset(positionX, positionY, elevation, northRotation))
				{
					UpdateStakeoutDisplay();

					if (stakeoutPanel != null)
					{
						if ((stakeoutPanel.Visibility == ViewStates.Visible) && hasTarget)
						{
							// The vector from the current position to the target, less
							// northRotation, gives the compass needle angle.
							Maths.Versore(positionX, positionY, currentPosition2.X, currentPosition2.Y, out double horizontalVersoreE, out double horizontalVersoreN, out double versoreLength, out double deltaE, out double deltaN);
							horizontalVersoreE *= mapScale;
							horizontalVersoreN *= mapScale;

							double orientation;
							// With the default reference, orientation is the grid rotation minus
							// the device north rotation. Other references add azimuthValue on top.
							if (session.SurveyConfig.ReferenceGPS == default(XPAD.Survey.TGPSStakeoutReference))
							{
								orientation = session.GpsStore.RotationDegree - northRotation;
							}
							else
							{
								orientation = azimuthValue.Value + (session.GpsStore.RotationDegree - northRotation);
							}

							// Four modes pass eastOffset and directionAngle and return early. All
							// other modes pass targetDistance twice together with a resource
							// constant.
							if ((stakeoutMode == (ObjectStakeoutMode)ResourceIds.GetInt(245501)) || (stakeoutMode == (ObjectStakeoutMode)ResourceIds.GetInt(245505)) || (stakeoutMode == (ObjectStakeoutMode)ResourceIds.GetInt(245509)) || (stakeoutMode == (ObjectStakeoutMode)ResourceIds.GetInt(245513)))
							{
								stakeoutPanel.SetPosition(Maths.Versore2Azimut(horizontalVersoreE, horizontalVersoreN) - northRotation,  // angolo da applicare alla bussola
														  orientation,
														  targetDistance,
														  eastOffset,
														  directionAngle,
														  session.LineStore.FormatName(targetDistance),
														  "",  // Suffisso
														  controlQuality); // Aggiorno lo stato del GPS controllato
								return;
							}

							stakeoutPanel.SetPosition(Maths.Versore2Azimut(horizontalVersoreE, horizontalVersoreN) - northRotation,  // angolo da applicare alla bussola
													  orientation,
													  targetDistance,
													  targetDistance,
													  ResourceIds.GetDouble(245517),
													  session.LineStore.FormatName(targetDistance),
													  "",  // Suffisso
													  controlQuality); // Aggiorno lo stato del GPS controllato
						}
					}
				}
				else
				{
					ClearStakeoutDisplay();
				}
			}
			else
			{
				ClearStakeoutDisplay();
			}
		}

		/// <summary>
		/// Blanks the labels and arrows, resets targetDistance, voice navigation and hasTarget, and
		/// then clears only one view.
		/// </summary>
		private void ClearStakeoutDisplay()
		{
			bearingLabel.Text = "";
			elevationLabel.Text = "";

			arrowNorth.Reset();
			arrowEast.Reset();
			arrowHeight.Reset();

			targetDistance = ResourceIds.GetDouble(245525);
			vocalNavigator.Reset();

			hasTarget = ResourceIds.GetInt(245533) != 0;

			// When the CAD view is visible, it hides the current position and returns, leaving
			// stakeoutPanel untouched.
			if ((cadView != null) && (cadView.Visibility == ViewStates.Visible))
			{
				cadView.HideCurrentPosition(ResourceIds.GetInt(245537) != 0);
				return;
			}

			if ((stakeoutPanel != null) && (stakeoutPanel.Visibility == ViewStates.Visible))
			{
				stakeoutPanel.ResetAll();
			}
		}
	}
}
