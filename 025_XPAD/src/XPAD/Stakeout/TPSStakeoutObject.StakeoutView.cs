/*
 * Refreshes the slope-mode stakeout display (distance, bearing and status labels, the horizontal
 * scale panel, the target, left and right arrows and optional voice guidance) from state held
 * elsewhere in the partial class, such as StartChainage, the two tolerances, slopeValue and the
 * slope readings. UpdateStakeoutView reads that shared state and pushes it into the views, the
 * panel's ExternalLimit, IsAutoAdvance and the voice navigator, and does nothing unless
 * IsSlopeMode is set. Almost every mode code, array index, visibility, threshold and scale factor
 * is read from ResourceIds when the method runs rather than written inline.
 * CalculateBearingAndSlope stands apart: it derives azimuth, horizontal distance and zenith from
 * the station setup and StakeoutPoint.
 */
using MIRITIA.Core;
using MIRITIA.Components.UI;
using Surveying;
using System;

namespace XPAD.Stakeout
{
    // Classe eredita da classe astratta BaseActivity;
    public partial class TPSStakeoutObject : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, global::Android.Hardware.ISensorEventListener
    {
        #region Stakeout TPS 
        /// <summary>
        /// Redraws the slope stakeout screen from current field values. resetPanel clears the
        /// horizontal scale panel before it is redrawn, and playVoice allows voice guidance only
        /// when the survey settings also enable it. Each call recomputes everything, so it can be
        /// called repeatedly with the same state.
        /// </summary>
        private void UpdateStakeoutView(
            bool resetPanel = true,
            bool playVoice = true)
        {
            // The whole refresh is skipped outside slope mode, so no view is touched in that case.
            if (IsSlopeMode)
            {
                if (IsAutoAdvance)
                {
                    // Auto-advance is switched off or kept according to a stored resource flag
                    // compared with zero. The reference direction and its icon are then refreshed
                    // to match.
                    IsAutoAdvance = ResourceIds.GetInt(307153) != 0;
                    ApplyReferenceDirection();
                    UpdateReferenceIcon();
                }
                if (resetPanel)
                {
                    // Reset fondo scala seghetto orizzontale;
                    stakeoutPanel.ResetAll();
                }
                // Portrait phones show everything as one scrolling line in DistanceLabel. Tablets
                // and landscape layouts instead split the slope angle and ratio across
                // BearingLabel and StatusLabel.
                if (!MIRITIA.Core.Utils.IsTablet(this) &&
                    !MIRITIA.Core.Utils.IsLandscape(this))
                {
                    if (LeftSlope.IsValue)
                    {
                        // string.Concat joins the slots in array index order, not in the order
                        // they are assigned below, so the resource indices decide the text order.
                        // Any slot left unassigned is null and adds nothing.
                        string[] textParts = new string[ResourceIds.GetInt(307157)];
                        textParts[ResourceIds.GetInt(307161)] = labels[ResourceIds.GetInt(307165)];
                        textParts[ResourceIds.GetInt(307169)] = AppState.Formatting.FormatAngle(LeftSlope.Value);
                        textParts[ResourceIds.GetInt(307173)] = StringTable.GetString2(435);
                        textParts[ResourceIds.GetInt(307177)] = labels[ResourceIds.GetInt(307181)];
                        textParts[ResourceIds.GetInt(307185)] = AppState.Formatting.FormatName(SlopeRatio);
                        DistanceLabel.Text = string.Concat(textParts);
                        // The label is re-measured after its text changes, before its Width is
                        // used as the travel distance of the scrolling animation.
                        DistanceLabel.Measure(DistanceLabel.MeasuredWidth, DistanceLabel.MeasuredHeight);
                        // The animation is built only once. Its horizontal travel stays fixed at
                        // the label width read at that moment, even if later text is longer or
                        // shorter.
                        if (DistanceLabel.Animation == null)
                        {
                            global::Android.Views.Animations.Animation animation = new global::Android.Views.Animations.TranslateAnimation
                                (
                                    ResourceIds.GetSingle(307189),
                                    -DistanceLabel.Width,
                                    ResourceIds.GetSingle(307193),
                                    ResourceIds.GetSingle(307197)
                                );
                            animation.Duration = ResourceIds.GetInt(307201);
                            animation.RepeatMode = (global::Android.Views.Animations.RepeatMode)ResourceIds.GetInt(307205);
                            animation.RepeatCount = ResourceIds.GetInt(307209);
                            DistanceLabel.Animation = animation;
                        }
                    }
                    else
                    {
                        // With no left slope reading the portrait line is blanked, but any
                        // animation already attached stays on the label.
                        DistanceLabel.Text = string.Empty;
                    }
                }
                else if (LeftSlope.IsValue)
                {
                    // Each label's visibility comes from its own resource code, so which labels
                    // show here is set by those values and not by the code.
                    DistanceLabel.Visibility = (global::Android.Views.ViewStates)ResourceIds.GetInt(307213);
                    HeightLabel.Visibility = (global::Android.Views.ViewStates)ResourceIds.GetInt(307217);
                    BearingLabel.Visibility = (global::Android.Views.ViewStates)ResourceIds.GetInt(307221);
                    StatusLabel.Visibility = (global::Android.Views.ViewStates)ResourceIds.GetInt(307225);
                    BearingLabel.Text = AppState.Formatting.FormatAngle(LeftSlope.Value);
                    StatusLabel.Text = AppState.Formatting.FormatName(SlopeRatio);
                }
                else
                {
                    // With no slope reading, the label visibilities are set from a second group of
                    // codes and the two value labels are cleared, so stale slope text is not left
                    // on screen.
                    DistanceLabel.Visibility = (global::Android.Views.ViewStates)ResourceIds.GetInt(307229);
                    HeightLabel.Visibility = (global::Android.Views.ViewStates)ResourceIds.GetInt(307233);
                    BearingLabel.Visibility = (global::Android.Views.ViewStates)ResourceIds.GetInt(307237);
                    StatusLabel.Visibility = (global::Android.Views.ViewStates)ResourceIds.GetInt(307241);
                    BearingLabel.Text = string.Empty;
                    StatusLabel.Text = string.Empty;
                }
                // For these four modes the horizontal scale follows the distance held in
                // StartChainage.
                if ((int)stakeoutMode == ResourceIds.GetInt(307245) ||
                    (int)stakeoutMode == ResourceIds.GetInt(307249) ||
                    (int)stakeoutMode == ResourceIds.GetInt(307253) ||
                    (int)stakeoutMode == ResourceIds.GetInt(307257))
                {
                    // The scale end is recomputed only when |StartChainage| falls at or below one
                    // fraction of the current limit, or at or above another. For example,
                    // StartChainage = -2.5 uses 2.5 in both tests, and if either holds the new
                    // limit is 2.5 times the third factor, so small swings inside the band leave
                    // the scale steady.
                    if (Math.Abs(StartChainage) <= stakeoutPanel.ExternalLimit * ResourceIds.GetDouble(307261) ||
                        Math.Abs(StartChainage) >= stakeoutPanel.ExternalLimit * ResourceIds.GetDouble(307269))
                    {
                        // Aggiornamento fondoscala seghetto orizzontale;
                        stakeoutPanel.ExternalLimit = Math.Abs(StartChainage) * ResourceIds.GetDouble(307277);
                    }
                    // Remote control, or either of two reference codes, flips the sign of both
                    // tolerances passed to the panel. The other branch passes them as they are.
                    if (instrument.TPSProfile.TPSSettings.RemoteControl ||
                        (int)AppState.SurveySettings2.ReferenceTPS == ResourceIds.GetInt(307285) ||
                        (int)AppState.SurveySettings2.ReferenceTPS == ResourceIds.GetInt(307289))
                    {
                        stakeoutPanel.SetPosition(
                            ResourceIds.GetDouble(307293), ResourceIds.GetDouble(307301),
                            StartChainage,
                            -HeightTolerance, -DistanceTolerance,
                            AppState.Formatting.FormatName(StartChainage),
                            string.Empty, ResourceIds.GetInt(307309) != 0);
                    }
                    else
                    {
                        stakeoutPanel.SetPosition(
                            ResourceIds.GetDouble(307313), ResourceIds.GetDouble(307321),
                            StartChainage,
                            HeightTolerance, DistanceTolerance,
                            AppState.Formatting.FormatName(StartChainage),
                            string.Empty, ResourceIds.GetInt(307329) != 0);
                    }
                }
                else if ((int)stakeoutMode == ResourceIds.GetInt(307333))
                {
                    // Picks the side label from the sign of StartChainage outside the distance
                    // tolerance. With a tolerance of 0.02, StartChainage = -0.05 takes the first
                    // label, 0.05 the second, and 0.01 or -0.02 (inside or on the band) the third.
                    string sNormalMode;
                    if (StartChainage < -AppState.SurveySettings2.DistanceTolerance)
                    {
                        sNormalMode = labels[ResourceIds.GetInt(307337)];
                    }
                    else if (StartChainage > AppState.SurveySettings2.DistanceTolerance)
                    {
                        sNormalMode = labels[ResourceIds.GetInt(307341)];
                    }
                    else
                    {
                        sNormalMode = labels[ResourceIds.GetInt(307345)];
                    }
                    double dDistAbs = Math.Abs(StartChainage);
                    if (dDistAbs <= stakeoutPanel.ExternalLimit * ResourceIds.GetDouble(307349) ||
                        dDistAbs >= stakeoutPanel.ExternalLimit * ResourceIds.GetDouble(307357))
                    {
                        // Aggiornamento fondoscala seghetto orizzontale;
                        stakeoutPanel.ExternalLimit = dDistAbs * ResourceIds.GetDouble(307365);
                    }
                    // Here StartChainage fills both position arguments, and the side label chosen
                    // above is passed in place of the empty string used by the other modes.
                    stakeoutPanel.SetPosition(ResourceIds.GetDouble(307373), ResourceIds.GetDouble(307381),
                        StartChainage, StartChainage,
                        ResourceIds.GetDouble(307389),
                        AppState.Formatting.FormatName(StartChainage),
                        sNormalMode, ResourceIds.GetInt(307397) != 0);
                }
                // Only these two modes drive the target arrow from the slope readings. With no
                // slopeValue, the arrow keeps its previous mode and value but is still refreshed
                // below.
                if ((int)stakeoutMode == ResourceIds.GetInt(307401) ||
                    (int)stakeoutMode == ResourceIds.GetInt(307405))
                {
                    if (slopeValue.IsValue)
                    {
                        // The horizontal-style layout is used when SlopeView matches the resource
                        // code or is Horizontal itself.
                        if ((int)SlopeView == ResourceIds.GetInt(307409) ||
                            SlopeView == StakeoutSlope.Horizontal)
                        {
                            // The threshold on slopeValue picks between two pairs of arrow modes,
                            // and IsAxisLocked picks one mode within each pair.
                            if (slopeValue.Value > ResourceIds.GetDouble(307413))
                            {
                                // Cursori per la segmentazione orizzontale;
                                if (IsAxisLocked)
                                {
                                    TargetArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(307421));
                                }
                                else
                                {
                                    TargetArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(307425));
                                }
                                if (SlopeView == StakeoutSlope.Horizontal)
                                {
                                    // Above the threshold in Horizontal view the arrow sits at
                                    // StationStart minus slopeValue. Below it, the arrow sits at
                                    // slopeValue minus arrowSpreadY. The caption shows
                                    // |slopeValue| as a chainage in both cases.
                                    TargetArrow.SetValue(
                                        StationStart - slopeValue.Value,
                                        AppState.Formatting.FormatChainage(Math.Abs(slopeValue.Value)));
                                }
                                else
                                {
                                    // In the other view matched above, the arrow shows MaxOffset
                                    // whichever side of the threshold slopeValue is on.
                                    TargetArrow.SetValue(MaxOffset,
                                        AppState.Formatting.FormatName(Math.Abs(MaxOffset)));
                                }
                            }
                            else
                            {
                                // Cursori per segmentazione orizzontale;
                                if (IsAxisLocked)
                                {
                                    TargetArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(307429));
                                }
                                else
                                {
                                    TargetArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(307433));
                                }
                                if (SlopeView == StakeoutSlope.Horizontal)
                                {
                                    TargetArrow.SetValue(slopeValue.Value - arrowSpreadY,
                                        AppState.Formatting.FormatChainage(Math.Abs(slopeValue.Value)));
                                }
                                else
                                {
                                    TargetArrow.SetValue(MaxOffset,
                                        AppState.Formatting.FormatName(Math.Abs(MaxOffset)));
                                }
                            }
                        }
                        else if ((int)SlopeView == ResourceIds.GetInt(307437))
                        {
                            // In this view the side test uses MinOffset rather than slopeValue,
                            // and the arrow value is MinOffset, shown as a height.
                            if (MinOffset > ResourceIds.GetDouble(307441))
                            {
                                // Cursori per la segmentazione orizzontale;
                                if (IsAxisLocked)
                                {
                                    TargetArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(307449));
                                }
                                else
                                {
                                    TargetArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(307453));
                                }
                            }
                            else
                            {
                                // Cursori per la segmentazione orizzontale;
                                if (IsAxisLocked)
                                {
                                    TargetArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(307457));
                                }
                                else
                                {
                                    TargetArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(307461));
                                }
                            }
                            TargetArrow.SetValue(MinOffset,
                                AppState.Formatting.FormatHeight(Math.Abs(MinOffset)));
                        }
                        else if ((int)SlopeView == ResourceIds.GetInt(307465))
                        {
                            // In this view the lock test comes first and the slopeValue threshold
                            // second, choosing one of four modes. The arrow value is always
                            // ToleranceBand, shown as a height.
                            if (IsAxisLocked)
                            {
                                if (slopeValue.Value > ResourceIds.GetDouble(307469))
                                {
                                    // Cursori per la segmentazione orizzontale;
                                    TargetArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(307477));
                                }
                                else
                                {
                                    // Cursori per la segmentazione orizzontale;
                                    TargetArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(307481));
                                }
                            }
                            else
                            {
                                if (slopeValue.Value > ResourceIds.GetDouble(307485))
                                {
                                    // Cursori per la segmentazione orizzontale;
                                    TargetArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(307493));
                                }
                                else
                                {
                                    // Cursori per la segmentazione orizzontale;
                                    TargetArrow.SetMode((StakeoutArrowMode)ResourceIds.GetInt(307497));
                                }
                            }
                            TargetArrow.SetValue(ToleranceBand,
                                AppState.Formatting.FormatHeight(Math.Abs(ToleranceBand)));
                        }
                    }
                    TargetArrow.RefreshDrawableState();
                }
                // The left arrow carries the distance tolerance and the right arrow the height
                // tolerance. Captions always show the absolute value, while the sign of the arrow
                // position depends on the reference settings.
                if (instrument.TPSProfile.TPSSettings.RemoteControl ||
                    (int)AppState.SurveySettings2.ReferenceTPS == ResourceIds.GetInt(307501) ||
                    (int)AppState.SurveySettings2.ReferenceTPS == ResourceIds.GetInt(307505))
                {
                    LeftArrow.SetValue(
                        DistanceTolerance,
                        AppState.Formatting.FormatName(Math.Abs(DistanceTolerance)));
                    RightArrow.SetValue(
                        HeightTolerance,
                        AppState.Formatting.FormatName(Math.Abs(HeightTolerance)));
                }
                else
                {
                    LeftArrow.SetValue(
                        -DistanceTolerance,
                        AppState.Formatting.FormatName(Math.Abs(DistanceTolerance)));
                    // Outside remote control, the height arrow is negated for one reference code
                    // or one setup mode. The distance arrow is negated whenever this else branch
                    // runs.
                    if ((int)AppState.SurveySettings2.ReferenceTPS == ResourceIds.GetInt(307509) ||
                        (int)AppState.StationSetup.SetupMode == ResourceIds.GetInt(307513))
                    {
                        RightArrow.SetValue(
                            -HeightTolerance,
                            AppState.Formatting.FormatName(Math.Abs(HeightTolerance)));
                    }
                    else
                    {
                        RightArrow.SetValue(
                            HeightTolerance,
                            AppState.Formatting.FormatName(Math.Abs(HeightTolerance)));
                    }
                }
                // Altezza;
                if ((int)stakeoutMode == ResourceIds.GetInt(307517) ||
                    (int)stakeoutMode == ResourceIds.GetInt(307521) ||
                    (int)stakeoutMode == ResourceIds.GetInt(307525))
                {
                    // For these modes the target arrow shows the right slope reading. For a mode
                    // matched by both this test and the earlier one, this later call replaces the
                    // value set above.
                    if (RightSlope.IsValue)
                    {
                        TargetArrow.SetValue(
                            RightSlope.Value,
                            AppState.Formatting.FormatHeight(RightSlope.Value, (MIRITIA.Core.Utils.IsLandscape(this) ? 1 : 0) == ResourceIds.GetInt(307529)));
                    }
                    else
                    {
                        // Without a right slope reading the arrow is reset, so no stale height
                        // remains.
                        TargetArrow.Reset();
                    }
                }
                // Sintesi vocale;
                if (playVoice &&
                    AppState.SurveySettings2.VocalInfo)
                {
                    // The navigator is reset before each announcement. For one reference code the
                    // height tolerance is spoken with its sign flipped, mirroring the arrow sign
                    // handling above.
                    vocalNavigator.Reset();
                    if ((int)AppState.SurveySettings2.ReferenceTPS == ResourceIds.GetInt(307533))
                    {
                        vocalNavigator.PlaySoundTPS(
                            Math.Abs(StartChainage), DistanceTolerance, -HeightTolerance);
                    }
                    else
                    {
                        vocalNavigator.PlaySoundTPS(
                            Math.Abs(StartChainage), DistanceTolerance, HeightTolerance);
                    }
                }
            }
        }

        /// <summary>
        /// Computes from the station setup toward StakeoutPoint. azimuth is the plane bearing minus
        /// the station correction angle, normalised by AdjustAngle. horizontalDistance is the plane
        /// distance, and zenith is valid only when both heights exist and the points are separated
        /// by more than a threshold.
        /// </summary>
        private void CalculateBearingAndSlope(out double azimuth, out MIRITIA.Core.XDouble zenith, out double horizontalDistance)
        {
            double xn, yn, xv, yv;
            // Versore returns the unit direction components and the plane distance from station to
            // point. Only xn and yn are used later; yv is reused below as scratch.
            MIRITIA.Core.Maths.Versore(
                AppState.StationSetup.StationPos.X, AppState.StationSetup.StationPos.Y,
                StakeoutPoint.X, StakeoutPoint.Y, out xn, out yn, out xv, out yv, out horizontalDistance);
            // Subtracting CorrectionAngle orients the raw bearing to the station setup, and
            // AdjustAngle then brings the result back into range for the resource-chosen angle
            // type.
            azimuth = MIRITIA.Core.Maths.AdjustAngle(
                MIRITIA.Core.Maths.Versore2Azimut(xn, yn) - AppState.StationSetup.CorrectionAngle, (MIRITIA.Core.AngleType)ResourceIds.GetInt(307537));
            if (AppState.StationSetup.StationPos.Z.IsValue)
            {
                if (StakeoutPoint.Z.IsValue)
                {
                    if (horizontalDistance > ResourceIds.GetDouble(307541))
                    {
                        zenith.IsValue = ResourceIds.GetInt(307549) != 0;
                        // The height difference runs from instrument to target: point Z plus
                        // target height, minus station Z and instrument height. For example, 105.0
                        // + 1.5 - 100.0 - 1.5 gives 5.0.
                        yv = StakeoutPoint.Z.Value + GetTargetHeight() -
                            AppState.StationSetup.StationPos.Z.Value - AppState.StationSetup.InstrumHeight;
                        // Math.Atan2 gives the elevation in radians. For a height difference of 1
                        // over a distance of 1 that is about 0.785, which is subtracted from the
                        // resource constant to give the zenith.
                        zenith.Value = ResourceIds.GetDouble(307553) - Math.Atan2(yv, horizontalDistance);
                        return;
                    }
                }
            }
            // Reached when either height is missing or the distance is at or under the threshold.
            // Setting a fixed fallback validity and value avoids dividing by a near-zero distance.
            zenith.IsValue = ResourceIds.GetInt(307561) != 0;
            zenith.Value = ResourceIds.GetDouble(307565);
        }
        #endregion
    }
}
