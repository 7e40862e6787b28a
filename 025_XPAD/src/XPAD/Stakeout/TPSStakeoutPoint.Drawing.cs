/*
 * Drives the map and guidance side of a total-station point stakeout screen. UpdateDirection works
 * out the signed angle between the instrument's corrected horizontal angle and the bearing from
 * the station to the target (or to the backsight in some setup modes), then sends it to the
 * stakeout panel and the voice navigator. RefreshDrawing uses HasPositionChanged to redraw the
 * direction line only when the horizontal or vertical angle has moved away from the readings
 * cached in bearingValue and heightOffset. DrawScene resets that cache after it redraws the scene.
 * Sensor events feed the electronic bubble, the options menu can request bubble calibration, and
 * SetCADParameters turns CAD option bit flags into cadView display settings.
 */
using Android.App;
using Android.Graphics;
using Android.Hardware;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using AndroidApp = XPAD;
using AndroidActivity = Android.App.Activity;
using XPAD.Survey;
using MIRITIA.Instruments.GPS;
using Surveying;

using Android.OS;
using Android.Content;

namespace XPAD.Stakeout
{
	public partial class TPSStakeoutPoint : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
	{
        // **************************************************************************
        // **************************************************************************
        // **************************************************************************
        private void UpdateDirection()
		{
			// Runs when the EDM is not ready, or when the current horizontal angle is valid and
			// differs from PreviousTargetHeight by more than a resource tolerance.
			if (!IsEdmReady || (tpsInstrument.CurrentHA.IsValue && Math.Abs(tpsInstrument.CurrentHA.Value - PreviousTargetHeight) > ResourceIds.GetDouble(297353)))
			{
				// The first pass sets up the reference direction and icon before any angle is
				// computed; the flag is set from a resource value rather than a literal.
				if (!isDrawingInitialized)
				{
					isDrawingInitialized = ResourceIds.GetInt(297361) != 0;
					UpdateReferenceDirection();
					UpdateReferenceIcon();
				}
				double d;
				double dx;
				double dy;
				double azimut;
				double distance;
				// In these two setup modes the reference bearing runs from the station to the
				// backsight point; in every other mode it runs to the target point.
				if ((int)session.TpsConfig.SetupMode == ResourceIds.GetInt(297365) || (int)session.TpsConfig.SetupMode == ResourceIds.GetInt(297369))
				{
					Maths.Versore(session.TpsConfig.StationPos.X, session.TpsConfig.StationPos.Y, backsightPoint.X, backsightPoint.Y, out dx, out dy, out d, out azimut, out distance);
				}
				else
				{
					Maths.Versore(session.TpsConfig.StationPos.X, session.TpsConfig.StationPos.Y, targetPoint.X, targetPoint.Y, out dx, out dy, out d, out azimut, out distance);
				}
				// Offset between where the instrument points (HA plus the setup's correction
				// angle) and the station-to-point bearing derived from the dx, dy components.
				double currentAzimut = tpsInstrument.CurrentHA.Value + session.TpsConfig.CorrectionAngle - Maths.Versore2Azimut(dx, dy);
				// The angle is normalised and then shifted down when it passes a threshold, so the
				// result can come out negative; its sign later picks the side for the distance.
				currentAzimut = Maths.AdjustAngle(currentAzimut, (AngleType)ResourceIds.GetInt(297373));
				if (currentAzimut > ResourceIds.GetDouble(297377))
					currentAzimut -= ResourceIds.GetDouble(297385);
				// The station-to-point distance is passed as both sides together with the absolute
				// offset angle, and the result takes the angle's sign. For example, an offset of
				// -0.01 produces a negative currentDistance.
				double currentDistance = Maths.SolveTriangle(distance, distance, Math.Abs(currentAzimut)) * Math.Sign(currentAzimut);
				
				// The panel receives the angle converted with RadToTopoRad plus a resource offset,
				// and both values as display strings; the distance is formatted with FormatName.
				stakeoutPanel.SetDirection(Maths.RadToTopoRad(currentAzimut) + ResourceIds.GetDouble(297393), session.LineStore.FormatAngle(currentAzimut), session.LineStore.FormatName(currentDistance));
				
				// Voice guidance replays only when the signed distance moves by more than a
				// tolerance. The signed value is kept for the next comparison, and the player
				// receives its absolute value.
				if (!Maths.SameValue (lastPlayedDistance, currentDistance, ResourceIds.GetDouble(297401)))
				{
					lastPlayedDistance = currentDistance;
					vocalNavigator.PlayOnPosition (Math.Abs(lastPlayedDistance));
				}
			}
		}
        // **************************************************************************
        // **************************************************************************
        // **************************************************************************
        private void OpenEBubbleActivity (object sender, EventArgs e)
		{
			// Opens the electronic bubble screen as a separate activity.
			Intent intent = new Intent(this, typeof(XPAD.TPS.TPSEBubble));
			this.StartActivity(intent);
		}

        // **************************************************************************
        // **************************************************************************
        // **************************************************************************
        public void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy)
		{
		}

        // **************************************************************************
        // **************************************************************************
        // **************************************************************************

        [MethodImpl(MethodImplOptions.Synchronized)]
		public virtual   void OnSensorChanged(SensorEvent e)
		{
			// The method is Synchronized, so sensor callbacks on this instance run one at a time.
			// While calibrateRequested stays false and the bubble check is on, every event posts
			// StartBubbleCalibration to the UI thread.
			if (!calibrateRequested)
			{
				if (session.SurveyConfig.CheckEBubble)
				{
					RunOnUiThread (() => StartBubbleCalibration());
				}
			}

			// Every sensor event is forwarded to the bubble position, whether or not calibration
			// was started.
			m_BubblePos.SetSensorEventData(e);
		}

        // **************************************************************************
        // **************************************************************************
        // **************************************************************************
        private void ShowOptionsMenu(Object sender, EventArgs e)
		{
			List<QuickAction> _QuickActionItems = new List<QuickAction>();
			// The calibration entry is offered only in one sensors mode; the second entry is
			// always added. The pos values they carry are matched in OnOptionsMenuItemClick.
			if ((int)session.SurveyConfig.SensorsMode == ResourceIds.GetInt(297409))
			{
				_QuickActionItems.Add(new QuickAction(labels[ResourceIds.GetInt(297413)], ResourceIds.GetInt(297417)));
			}
            _QuickActionItems.Add(new QuickAction(labels[ResourceIds.GetInt(297421)], ResourceIds.GetInt(297425)));
            // Shows the list with a title label, two resource flags and a pixel size taken from a
            // dimension resource, and routes the chosen position to OnOptionsMenuItemClick.
            Dialogs.DialogMenuList(this, labels[ResourceIds.GetInt(297429)], _QuickActionItems, ResourceIds.GetInt(297433) != 0, ResourceIds.GetInt(297437) != 0, (int)Resources.GetDimension(ResourceIds.GetInt(297441)), OnOptionsMenuItemClick);
		}

        // **************************************************************************
        // **************************************************************************
        // **************************************************************************
        private void OnOptionsMenuItemClick(int pos)
		{
			// Selecting this entry only sets calibrateRequested, which OnSensorChanged reads on
			// its next event.
			if (pos == ResourceIds.GetInt(297445))
			{
				calibrateRequested = ResourceIds.GetInt(297449) != 0;
			}
			else
			{
				if (pos == ResourceIds.GetInt(297453))
				{
					// The other entry changes the survey's sensors mode and sets the bubble view's
					// visibility in the same step.
					session.SurveyConfig.SensorsMode = (TCheckSensorsMode)ResourceIds.GetInt(297457);
					bubbleView.Visibility = (ViewStates)ResourceIds.GetInt(297461);
				}
			}
		}

        // **************************************************************************
        // **************************************************************************
        // **************************************************************************
        private void UpdateCurrentPositionView(bool flag)
		{
			// Does nothing until the EDM is ready. It draws the measured point against the target,
			// using the distance tolerance scaled by a resource factor, and passes the flag
			// through (RefreshDrawing passes IsPrismLocked).
			if (IsEdmReady)
			{
				cadView.ShowCurrentPositionToTarget(MeasuredPoint.X, MeasuredPoint.Y, ResourceIds.GetDouble(297465), targetPoint.X, targetPoint.Y, session.SurveyConfig.DistanceTolerance * ResourceIds.GetSingle(297473), flag);
			}
		}

        // **************************************************************************
        // **************************************************************************
        // **************************************************************************
        private void RefreshDrawing(bool flag)
		{
			// Nothing is redrawn while the CAD view is hidden.
			if (cadView.Visibility == ViewStates.Visible)
			{
				// In this EDM mode, while a measurement is running, only the current-position view
				// is updated and the direction line is skipped.
				if ((int)tpsInstrument.GetEDMMode() == ResourceIds.GetInt(297477))
				{
					if (tpsInstrument.IsMeasuring && IsEdmReady)
					{
						UpdateCurrentPositionView(IsPrismLocked);
						return;
					}
				}
				if ((int)session.TpsConfig.SetupMode == ResourceIds.GetInt(297481))
				{
					return;
				}
				// The direction line is redrawn only after UpdateDirection has initialised drawing
				// and the angles have moved beyond the tolerances.
				if (isDrawingInitialized && HasPositionChanged())
				{
					// EndDrawSelected is called only when BeginDrawSelected succeeded, so the pair
					// stays matched.
					bool _ok = cadView.BeginDrawSelected ();
					// Caching the angles before drawing makes the next HasPositionChanged call
					// compare against what is now on screen.
					bearingValue = tpsInstrument.CurrentHA;
					heightOffset = tpsInstrument.CurrentVA;
					// Uses the same correction angle as UpdateDirection, so the drawn line matches
					// the angle shown on the panel.
					double adj = bearingValue.Value + session.TpsConfig.CorrectionAngle;
					bool ok = cadView.DrawDirectionLine (session.TpsConfig.StationPos.X, session.TpsConfig.StationPos.Y, adj, ResourceIds.GetDouble(297485));
					if (_ok) {
						cadView.EndDrawSelected ();
					}
				}
			}
		}

        // **************************************************************************
        // **************************************************************************
        // **************************************************************************
        private bool HasPositionChanged()
		{
			// When both HA readings have the same validity and are within tolerance, the VA
			// decides: if its validity also matches, the result is whether it moved beyond its
			// tolerance. Any validity mismatch or HA change falls through to the resource return
			// value.
			XDouble currentHA = tpsInstrument.CurrentHA;
			if (bearingValue.IsValue == currentHA.IsValue && !(Math.Abs(bearingValue.Value - currentHA.Value) > ResourceIds.GetDouble(297493)))
			{
				XDouble currentVA = tpsInstrument.CurrentVA;
				if (heightOffset.IsValue == currentVA.IsValue)
				{
					return Math.Abs(heightOffset.Value - currentVA.Value) > ResourceIds.GetDouble(297501);
				}
			}
			return ResourceIds.GetInt(297509) != 0;
		}

        // **************************************************************************
        // **************************************************************************
        // **************************************************************************
        private void ClearDirectionLine()
		{
			cadView.HideDirectionLine();
		}
		
        // **************************************************************************
        // **************************************************************************
        // **************************************************************************
        public void SetCADParameters()
		{
			// Each display setting masks CADOptions with its own resource mask and compares the
			// result with a resource value.
			cadView.UseUniqueColor = ((int)session.CadConfig.CADOptions & ResourceIds.GetInt(297513)) == ResourceIds.GetInt(297517);
			if(cadView.UseUniqueColor)
			{
				// UniqueColor is assigned only when the single-colour option is on; otherwise the
				// view keeps its previous colour.
				cadView.UniqueColor = session.CadConfig.MonoColor;
			}
			cadView.UseLinetypes = ((int)session.CadConfig.CADOptions & ResourceIds.GetInt(297521)) == ResourceIds.GetInt(297525);
            cadView.DisplayPointName = ((int)session.CadConfig.CADOptions & ResourceIds.GetInt(297529)) == ResourceIds.GetInt(297533);
            cadView.DisplayPointCode = ((int)session.CadConfig.CADOptions & ResourceIds.GetInt(297537)) == ResourceIds.GetInt(297541);
            cadView.DisplayPointElev = ((int)session.CadConfig.CADOptions & ResourceIds.GetInt(297545)) == ResourceIds.GetInt(297549);
            cadView.DisplayPointSymbol = ((int)session.CadConfig.CADOptions & ResourceIds.GetInt(297553)) == ResourceIds.GetInt(297557);
            cadView.DisplayPointDescription = ((int)session.CadConfig.CADOptions & ResourceIds.GetInt(297561)) == ResourceIds.GetInt(297565);
			// One option flag chooses between two resource line width factors.
			if (((int)session.CadConfig.CADOptions & ResourceIds.GetInt(297569)) == ResourceIds.GetInt(297573))
			{
				cadView.LineWidthFactor = ResourceIds.GetInt(297577);
			}
			else
			{
				cadView.LineWidthFactor = ResourceIds.GetInt(297581);
			}
			cadView.HQDrawing = ((int)session.CadConfig.CADOptions & ResourceIds.GetInt(297585)) == ResourceIds.GetInt(297589);
			cadView.ZoomAllRecalcExtView = ResourceIds.GetInt(297593) != 0;
		}
        // **************************************************************************
        // **************************************************************************
        // **************************************************************************
        private void OnFinishClicked(object sender, EventArgs args)
		{
			this.Finish ();
		}

        // **************************************************************************
        // **************************************************************************
        // **************************************************************************
        private void DrawScene(object sender, EventArgs args)
		{
			// The reference survey is drawn only when a reference surface is in use and its
			// display is turned on.
			if (session.SurveyConfig.IsReferenceSurface)
			{
				if (session.SurveyConfig.DisplayReferenceSurvey)
				{
					session.DisplayReferenceSurvey(cadView, session.SurveyConfig.ReferenceSurface);
				}
			}
			if (session.SurveyConfig.DisplayDrawing)
			{
				session.DisplayDrawing(cadView);
			}
			// The tolerance circles are drawn only when the tolerance spans more pixels than a
			// resource threshold at the current zoom. One circle uses the scaled tolerance and the
			// other the plain tolerance.
			int pixel = cadView.Drawing2Pixel(session.SurveyConfig.DistanceTolerance);
			if (pixel > ResourceIds.GetInt(297597))
			{
				bool ok = cadView.DrawCircle(targetPoint.X, targetPoint.Y, targetPoint.Z.Value, session.SurveyConfig.DistanceTolerance * ResourceIds.GetSingle(297601), (short)ResourceIds.GetInt(297605), (short)ResourceIds.GetInt(297609), (short)ResourceIds.GetInt(297613), (short)ResourceIds.GetInt(297617), ResourceIds.GetSingle(297621), (DrawingMode)ResourceIds.GetInt(297625));
				bool ok2 = cadView.DrawCircle(targetPoint.X, targetPoint.Y, targetPoint.Z.Value, session.SurveyConfig.DistanceTolerance, (short)ResourceIds.GetInt(297629), (short)ResourceIds.GetInt(297633), (short)ResourceIds.GetInt(297637), (short)ResourceIds.GetInt(297641), ResourceIds.GetSingle(297645), (DrawingMode)ResourceIds.GetInt(297649));
			}
			// The topo point is drawn with its layer only when one is assigned.
			if (topoPoint != null)
			{
				bool ok = topoPoint.DrawWithLayer(session, cadView, (DrawingMode)ResourceIds.GetInt(297653));
			}
			if (IsEdmReady)
			{
				UpdateCurrentPositionView(ResourceIds.GetInt(297657) != 0);
			}
            // Resetting the cached angles to resource values sets what the next HasPositionChanged
            // call compares against after a full scene redraw.
            bearingValue.IsValue = ResourceIds.GetInt(297661) != 0;
            bearingValue.Value = ResourceIds.GetDouble(297665);
            heightOffset.IsValue = ResourceIds.GetInt(297673) != 0;
            heightOffset.Value = ResourceIds.GetDouble(297677);
		}

        // **************************************************************************
        // **************************************************************************
        // **************************************************************************
        private void DrawStationTopoPoint(object sender, EventArgs args)
		{
			// cmdReturn is passed by reference to DrawTopoPoint. The station is drawn with empty
			// name and code strings, and not at all in one setup mode.
			short cmdReturn = (short)ResourceIds.GetInt(297685);
			if ((int)session.TpsConfig.SetupMode != ResourceIds.GetInt(297689))
			{
				bool ok = cadView.DrawTopoPoint(session.TpsConfig.StationPos.X, session.TpsConfig.StationPos.Y, session.TpsConfig.StationPos.Z.Value, "", "", session.TpsConfig.StationPos.Z, (short)ResourceIds.GetInt(297693), (short)ResourceIds.GetInt(297697), (short)ResourceIds.GetInt(297701), (short)ResourceIds.GetInt(297705), (DrawingMode)ResourceIds.GetInt(297709), (TopoPointType)ResourceIds.GetInt(297713), ResourceIds.GetInt(297717) != 0, ref cmdReturn, null);
			}
		}

        // **************************************************************************
        // **************************************************************************
        // **************************************************************************
        private void InitializeCadView(object sender, EventArgs args)
		{
			// Sets the stakeout state before showing the zoom buttons and building the map.
			currentState = (StakeoutMode)ResourceIds.GetInt(297721);
			cadView.ShowZoomButtons ();
			InitializeMap ();
		}
		
		// **************************************************************************
		// **************************************************************************
		// **************************************************************************
		private void OnCountTopoPoints(bool bCurrentView, out int count)
		{
			// count is always assigned: from the current view's extent when bCurrentView is set,
			// otherwise from the whole session.
			if (bCurrentView)
			{
				session.CountTopoPointsInView(cadView.GetCurrentView(), out count);
			}
			else
			{
				session.CountTopoPoints (out count);
			}
		}

        // **************************************************************************
        // **************************************************************************
        // **************************************************************************
        private bool GetLinetype(short index, ref float[] metrics)
		{
			// Returns the line type's metrics through metrics when a LayerInfo exists for index;
			// otherwise metrics is left unchanged.
			LayerInfo linetype = session.LineTypes[index];
			if (linetype != null)
			{
				metrics = linetype.Metrics;
				// Both branches return a resource value rather than a literal; on a missing entry
				// metrics keeps whatever the caller passed in.
				return ResourceIds.GetInt(297725) != 0;
			}
			return ResourceIds.GetInt(297729) != 0;
		}

        // **************************************************************************
        // **************************************************************************
        // **************************************************************************
        private void OnAutoZoomClicked(object sender, EventArgs args)
		{
			// Toggles the lock by comparing its 0 or 1 value with a resource value. Turning it on
			// refreshes the current-position view immediately and shows the pressed icon.
			IsPrismLocked = (IsPrismLocked ? 1 : 0) == ResourceIds.GetInt(297733);
			if (IsPrismLocked)
			{
				UpdateCurrentPositionView(IsPrismLocked);
				this.autoZoomButton.SetImageResource(MIRITIACad.Resource.Drawable.ic_autozoomPressed);
			}
			else
			{
				this.autoZoomButton.SetImageResource(MIRITIACad.Resource.Drawable.ic_autozoom);
			}
		}

        // **************************************************************************
        // **************************************************************************
        // **************************************************************************
        private void AdjustBubbleViewMargin()
		{
			// The cast expects the bubble view to sit in a RelativeLayout. Assigning the
			// parameters back makes the view apply the new right margin, converted from dp to
			// pixels.
			var linearParams = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
			linearParams.RightMargin = Graphics.DPToPixel(this, ResourceIds.GetInt(297737));

            bubbleView.LayoutParameters = linearParams;
		}
	}
}
