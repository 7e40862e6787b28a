/*
 * Computes total-station stakeout guidance and pushes it to the on-screen panel, the three
 * direction arrows and the voice prompts. ComputeStakeoutOffsets fills the shared fields distance,
 * deltaNorth, deltaEast and distanceValue from the measured, target, reference and backsight
 * points, choosing the formula by setup mode and reference setting. UpdateDisplay only reads those
 * fields, so it shows whatever the last computation left there. ComputeAzimuthAndElevation derives
 * the station-to-point angles and distance that ShowLabels formats onto the arrows. LoadSettings
 * and ClearDisplay reset the panel, arrows and voice prompts, while StartManualMeasure and
 * ToggleMeasurement hand off to manual entry or to instrument measurement.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using PubNubMessaging.Core;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Cad;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using XPAD.Survey;
using XPAD.TPS;
using Surveying;

namespace XPAD.Stakeout
{
	public partial class TPSStakeoutPoint : BaseActivity, IOnBarListener, Android.Hardware.ISensorEventListener
	{
		//-------------------------------
		private void OnSettingsChanged(object sender, EventArgs e)
		{
			// The bubble view is placed again whenever the settings change, so its position
			// reflects the new values.
			PositionBubbleView();
		}

        //-------------------------------
        private void OnRemoteControlChanged(bool result)
        {

        }
		
		//-------------------------------
		private void OnIdle()
		{
		}

        //-------------------------------
        private void LoadSettings()
        {
            // The stored flags and values are restored before the panel, arrows and voice
            // navigator are reset, so later display passes read IsEdmReady and
            // isDrawingInitialized from these stored values.
            PreviousTargetHeight = ResourceIds.GetDouble(298921);
            bearingValue.IsValue = ResourceIds.GetInt(298929) != 0;
            bearingValue.Value = ResourceIds.GetDouble(298933);
            heightOffset.IsValue = ResourceIds.GetInt(298941) != 0;
            heightOffset.Value = ResourceIds.GetDouble(298945);
            IsEdmReady = ResourceIds.GetInt(298953) != 0;
            isDrawingInitialized = ResourceIds.GetInt(298957) != 0;
            stakeoutPanel.ResetAll();
            arrowFirst.Reset();
            arrowSecond.Reset();
            arrowThird.Reset();
            vocalNavigator.Reset();
        }

        //-------------------------------
        private bool ComputeStakeoutOffsets()
        {
            // dist and dir only receive XY2DistSq's extra outputs. The offsets that matter go
            // straight into the deltaNorth and deltaEast fields.
            double dist = 0, dir = 0;
            if (IsEdmReady)
            {
                // Only X and Y go into this distance, so height never affects the horizontal
                // distance. The first branch below may later overwrite it.
                distance = Maths.Distance2D(MeasuredPoint.X, MeasuredPoint.Y, targetPoint.X, targetPoint.Y);
                if ((int)session.TpsConfig.SetupMode == ResourceIds.GetInt(298961))
                {
                    // In this mode the deltas run from target to measured point. For example, a
                    // measured Y of 102 against a target Y of 100 gives deltaNorth = +2.
                    deltaNorth = MeasuredPoint.Y - targetPoint.Y;
                    deltaEast = MeasuredPoint.X - targetPoint.X;
                }
                else if ((int)session.TpsConfig.SetupMode == ResourceIds.GetInt(298965))
                {
                    // In this setup mode the offsets are taken between the reference point and the
                    // backsight, seen from the station. The distance is then recomputed between
                    // those same two points, replacing the measured-to-target value set above.
                    Maths.XY2DistSq(ReferencePoint.X, ReferencePoint.Y, session.TpsConfig.StationPos.X, session.TpsConfig.StationPos.Y, backsightPoint.X, backsightPoint.Y, out dist, out dir, out deltaNorth, out deltaEast);
                    distance = Maths.Distance2D(ReferencePoint.X, ReferencePoint.Y, backsightPoint.X, backsightPoint.Y);
                }
                else if ((int)session.SurveyConfig.ReferenceTPS == ResourceIds.GetInt(298969))
                {
                    // This branch uses the opposite sign from the first one: a target Y of 100 and
                    // a measured Y of 102 give deltaNorth = -2.
                    deltaNorth = targetPoint.Y - MeasuredPoint.Y;
                    deltaEast = targetPoint.X - MeasuredPoint.X;
                }
                else if ((int)session.SurveyConfig.ReferenceTPS == ResourceIds.GetInt(298973) && referencePoint != null)
                    Maths.XY2DistSq(MeasuredPoint.X, MeasuredPoint.Y, referencePoint.PointPosition.X, referencePoint.PointPosition.Y, targetPoint.X, targetPoint.Y, out dist, out dir, out deltaNorth, out deltaEast);
                else
                    Maths.XY2DistSq(MeasuredPoint.X, MeasuredPoint.Y, session.TpsConfig.StationPos.X, session.TpsConfig.StationPos.Y, targetPoint.X, targetPoint.Y, out dist, out dir, out deltaNorth, out deltaEast);
                // When a reference surface is active, the height difference is measured against
                // that surface instead of the target point's Z.
                if (session.SurveyConfig.IsReferenceSurface)
                {
                    XDouble friendLocalCoordinate;
                    // The surface elevation under the measured position is returned through
                    // friendLocalCoordinate. It can be unset, which the next check handles.
                    session.SurveyConfig.CalcElevationFromReferenceSurface(MeasuredPoint, out friendLocalCoordinate);
                    // A difference can only be formed when both the measured height and the
                    // surface elevation are valid. Otherwise distanceValue gets its stored
                    // fallback state.
                    if (MeasuredPoint.Z.IsValue && friendLocalCoordinate.IsValue)
                    {
                        distanceValue.IsValue = ResourceIds.GetInt(298977) != 0; distanceValue.Value = friendLocalCoordinate.Value - MeasuredPoint.Z.Value;
                    }
                    else
                    {
                        distanceValue.IsValue = ResourceIds.GetInt(298981) != 0; distanceValue.Value = ResourceIds.GetDouble(298985);
                    }
                }
                else if (targetPoint.Z.IsValue && MeasuredPoint.Z.IsValue)
                {
                    distanceValue.IsValue = ResourceIds.GetInt(298993) != 0; distanceValue.Value = targetPoint.Z.Value - MeasuredPoint.Z.Value;
                    // In this setup mode the target-minus-measured height just assigned is
                    // replaced by backsight Z minus reference Z, matching the planimetric branch
                    // above that also works from those two points.
                    if ((int)session.TpsConfig.SetupMode == ResourceIds.GetInt(298997))
                        distanceValue.Value = backsightPoint.Z.Value - ReferencePoint.Z.Value;
                }
                else
                {
                    distanceValue.IsValue = ResourceIds.GetInt(299001) != 0; distanceValue.Value = ResourceIds.GetDouble(299005);
                }
                // The returned flag is read from stored values and is never computed from the
                // offsets. The branch where the EDM is not ready returns another stored flag
                // without touching any field.
                return ResourceIds.GetInt(299013) != 0;
            }
            else
                return ResourceIds.GetInt(299017) != 0;
        }

        //-------------------------------
        private void UpdateDisplay(bool reset, bool updateRemoteDisplay)
        {
            if (IsEdmReady)
            {
                if (isDrawingInitialized)
                {
                    // The flag is reassigned from a stored value before the reference direction
                    // and icon are refreshed. Whether this block runs on the next call therefore
                    // depends on that value.
                    isDrawingInitialized = ResourceIds.GetInt(299021) != 0;
                    UpdateReferenceDirection();
                    UpdateReferenceIcon();
                }
                if (reset)
                    stakeoutPanel.ResetAll();
                // When the distance leaves a band set by two multiples of the current
                // ExternalLimit, the limit is reset to a multiple of the distance. This keeps the
                // panel scale following the operator as they approach or move away.
                if (distance <= stakeoutPanel.ExternalLimit * ResourceIds.GetDouble(299025) || distance >= stakeoutPanel.ExternalLimit * ResourceIds.GetDouble(299033))
                    stakeoutPanel.ExternalLimit = distance * ResourceIds.GetDouble(299041);
                // With remote control or either of these reference settings, the panel gets
                // negated deltas and arrowFirst gets deltaNorth unchanged. The other branch does
                // the reverse. Each arrow's text uses the absolute value, so only the numeric
                // argument carries the direction.
                if (tpsInstrument.TPSProfile.TPSSettings.RemoteControl || (int)session.SurveyConfig.ReferenceTPS == ResourceIds.GetInt(299049) || (int)session.SurveyConfig.ReferenceTPS == ResourceIds.GetInt(299053))
                {
                    stakeoutPanel.SetPosition(ResourceIds.GetDouble(299057), ResourceIds.GetDouble(299065),
                                                   distance, -deltaEast, -deltaNorth, session.LineStore.FormatName(distance), "", ResourceIds.GetInt(299073) != 0);
                    arrowFirst.SetValue(deltaNorth, session.LineStore.FormatName(Math.Abs(deltaNorth)));
                    // arrowSecond's east sign flips only for one reference setting or one setup
                    // mode, independently of the remote-control choice above.
                    if ((int)session.SurveyConfig.ReferenceTPS == ResourceIds.GetInt(299077) || (int)session.TpsConfig.SetupMode == ResourceIds.GetInt(299081))
                        arrowSecond.SetValue(-deltaEast, session.LineStore.FormatName(Math.Abs(deltaEast)));
                    else
                        arrowSecond.SetValue(deltaEast, session.LineStore.FormatName(Math.Abs(deltaEast)));
                }
                else
                {
                    stakeoutPanel.SetPosition(ResourceIds.GetDouble(299085),
                        ResourceIds.GetDouble(299093), distance, deltaEast, deltaNorth,
                        session.LineStore.FormatName(distance), "", ResourceIds.GetInt(299101) != 0);
                    arrowFirst.SetValue(-deltaNorth, session.LineStore.FormatName(Math.Abs(deltaNorth)));
                    if ((int)session.SurveyConfig.ReferenceTPS == ResourceIds.GetInt(299105) || (int)session.TpsConfig.SetupMode == ResourceIds.GetInt(299109))
                        arrowSecond.SetValue(-deltaEast, session.LineStore.FormatName(Math.Abs(deltaEast)));
                    else
                        arrowSecond.SetValue(deltaEast, session.LineStore.FormatName(Math.Abs(deltaEast)));
                }
                // The third arrow shows the height difference when one is available. Otherwise it
                // is cleared rather than showing a stale value.
                if (distanceValue.IsValue)
                    arrowThird.SetValue(distanceValue.Value, session.LineStore.FormatHeight(distanceValue.Value));
                else
                    arrowThird.Reset();
                // Voice prompts are played only when the caller asks for a remote update and vocal
                // info is enabled. The navigator is reset first so earlier prompt state does not
                // carry over.
                if (updateRemoteDisplay && session.SurveyConfig.VocalInfo)
                {
                    vocalNavigator.Reset();
                    // The four calls differ only in the signs of the north and east components,
                    // chosen by reference setting and remote control. For example, deltaNorth = 2
                    // is spoken as -2 without remote control.
                    if ((int)session.SurveyConfig.ReferenceTPS == ResourceIds.GetInt(299113))
                    {
                        if (tpsInstrument.TPSProfile.TPSSettings.RemoteControl)
                            vocalNavigator.PlaySoundTPS(distance, deltaNorth, -deltaEast);
                        else
                            vocalNavigator.PlaySoundTPS(distance, -deltaNorth, -deltaEast);
                    }
                    else
                    {
                        if (tpsInstrument.TPSProfile.TPSSettings.RemoteControl)
                            vocalNavigator.PlaySoundTPS(distance, deltaNorth, deltaEast);
                        else
                            vocalNavigator.PlaySoundTPS(distance, -deltaNorth, deltaEast);
                    }
                }
            }
        }

        //-------------------------------
        private void ComputeAzimuthAndElevation(out double prefPlanimAngle, out XDouble prefVertAngle, out double globalDist)
        {
            double vx, vy, vz, vvel;
            // In these two setup modes the direction is aimed at the backsight point; otherwise it
            // is aimed at the target. globalDist comes back from Versore for whichever point is
            // used.
            if ((int)session.TpsConfig.SetupMode == ResourceIds.GetInt(299117) || (int)session.TpsConfig.SetupMode == ResourceIds.GetInt(299121))
                Maths.Versore(session.TpsConfig.StationPos.X, session.TpsConfig.StationPos.Y, backsightPoint.X, backsightPoint.Y, out vx, out vy, out vz, out vvel, out globalDist);
            else
                Maths.Versore(session.TpsConfig.StationPos.X, session.TpsConfig.StationPos.Y, targetPoint.X, targetPoint.Y, out vx, out vy, out vz, out vvel, out globalDist);
            // The azimuth from the unit vector is corrected by the station's CorrectionAngle and
            // then normalised by AdjustAngle.
            prefPlanimAngle = Maths.AdjustAngle(Maths.Versore2Azimut(vx, vy) - session.TpsConfig.CorrectionAngle, (AngleType)ResourceIds.GetInt(299125));
            // A vertical angle needs the station and target heights plus a distance above a stored
            // minimum, which keeps Atan2 from working on a near-zero horizontal distance.
            if (session.TpsConfig.StationPos.Z.IsValue && targetPoint.Z.IsValue && globalDist > ResourceIds.GetDouble(299129))
            {
                prefVertAngle.IsValue = ResourceIds.GetInt(299137) != 0;
                if ((int)session.TpsConfig.SetupMode == ResourceIds.GetInt(299141) || (int)session.TpsConfig.SetupMode == ResourceIds.GetInt(299145))
                    vvel = backsightPoint.Z.Value + GetTargetHeight() - session.TpsConfig.StationPos.Z.Value - session.TpsConfig.InstrumHeight;
                else
                    vvel = targetPoint.Z.Value + GetTargetHeight() - session.TpsConfig.StationPos.Z.Value - session.TpsConfig.InstrumHeight;
                // The Atan2 angle is subtracted from a stored constant. ShowLabels formats the
                // result with FormatZenithAngle.
                prefVertAngle.Value = ResourceIds.GetDouble(299149) - Math.Atan2(vvel, globalDist);
                return;
            }
            prefVertAngle.IsValue = ResourceIds.GetInt(299157) != 0; prefVertAngle.Value = ResourceIds.GetDouble(299161);
        }

        //-------------------------------
        private void ShowLabels(double prefPlanimAngle, XDouble prefVertAngle, double globalDist)
        {
            // The arrows are reused here as labelled text readouts for azimuth, zenith angle and
            // distance, instead of for offsets.
            arrowFirst.SetTexts(labels[ResourceIds.GetInt(299169)], session.LineStore.FormatAngle(prefPlanimAngle));
            if (prefVertAngle.IsValue)
                arrowSecond.SetTexts(labels[ResourceIds.GetInt(299173)], session.LineStore.FormatZenithAngle(prefVertAngle.Value));
            else
                arrowSecond.SetTexts("", "");
            arrowThird.SetTexts(labels[ResourceIds.GetInt(299177)], session.LineStore.FormatName(globalDist));
        }

        //-------------------------------
        private void ClearDisplay()
        {
            arrowFirst.Reset(); arrowSecond.Reset(); arrowThird.Reset();
            // The distance is reset along with the arrows, so the next ExternalLimit check in
            // UpdateDisplay starts from this stored value.
            distance = ResourceIds.GetDouble(299181);
            if (vocalNavigator != null)
                vocalNavigator.Reset();
            // Each view is null-checked because clearing may run before the views exist. Only the
            // visible one of the CAD view and the stakeout panel is cleared.
            if (cadView != null && cadView.Visibility == ViewStates.Visible)
                cadView.HideCurrentPosition(ResourceIds.GetInt(299189) != 0);
            else if (stakeoutPanel != null && stakeoutPanel.Visibility == ViewStates.Visible)
                stakeoutPanel.ResetAll();
        }

        //-------------------------------
        private void StartManualMeasure(bool hzEnabled, bool vEnabled, bool sdEnabled, double hz, double v, XDouble sd)
        {
            Intent myIntent = new Intent(this, typeof(TPSManualMeasure));
            myIntent.PutExtra(StringTable.GetString2(1450), hzEnabled);
            myIntent.PutExtra(StringTable.GetString2(1466), vEnabled);
            myIntent.PutExtra(StringTable.GetString2(1482), sdEnabled);
            myIntent.PutExtra(StringTable.GetString2(1459), hz);
            myIntent.PutExtra(StringTable.GetString2(1475), v);
            // Only sd.Value is passed, so the receiving activity gets no separate indication of
            // whether the slope distance was valid.
            myIntent.PutExtra(StringTable.GetString2(1491), sd.Value);
            // The manual-measure result comes back through the activity-result callback with this
            // request code.
            StartActivityForResult(myIntent, ResourceIds.GetInt(299193));
        }

        //-------------------------------
        private void ToggleMeasurement()
        {
            // A measurement in progress is stopped. A new one starts only after ConfirmFace
            // approves, so declining the face check leaves the instrument idle.
            if (tpsInstrument.IsMeasuring)
                StopMeasurement();
            else if (ConfirmFace(ResourceIds.GetInt(299201)))
                StartMeasurement(ResourceIds.GetInt(299205) != 0);
        }
    }
}
