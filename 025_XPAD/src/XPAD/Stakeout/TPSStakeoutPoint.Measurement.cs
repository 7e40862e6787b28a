/*
 * Runs the measurement cycle of the total-station stakeout screen. It starts a reading, with an
 * optional prism lock step over remote control first. It turns the instrument values into a
 * computed point through TraverseCalculator, and it can stop a measurement. A computed point goes
 * into MeasuredPoint, and in one setup mode also into ReferencePoint, and then feeds the
 * measurement display, the stakeout offsets and the CAD view. Within this file StakeoutState is
 * assigned only in SetStakeoutState, which keeps the bottom bar, progress bar, point input, status
 * text and both panels matched to it.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Android.Hardware;

using MIRITIA.Instruments.TPS;
using MIRITIA.Components.UI;
using XPAD.TPS;
using MIRITIA;
using XPAD.Survey;
using MIRITIA.Cad;

using Surveying;

namespace XPAD.Stakeout {
    public partial class TPSStakeoutPoint : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener {
        /// <summary>
        /// Compares the face the instrument reports with pCurrentFace. On a match it returns a
        /// ResourceIds flag with no message. Otherwise it shows one of two warnings, picked by
        /// whether pCurrentFace equals a set ResourceIds value, and returns that branch's own flag.
        /// </summary>
        private bool ConfirmFace(int pCurrentFace) {
            if (this.tpsInstrument.GetCurrentFace() == pCurrentFace) {
                return ResourceIds.GetInt(299209) != 0;
            } else if (pCurrentFace == ResourceIds.GetInt(299213)) {
                MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, labels[ResourceIds.GetInt(299217)]);
                return ResourceIds.GetInt(299221) != 0;
            } else {
                MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, labels[ResourceIds.GetInt(299225)]);
                return ResourceIds.GetInt(299229) != 0;
            }
        }

        /// <summary>
        /// Passed as the EventHandler to LockUnlockPrism in StartMeasurement, so the instrument
        /// read starts through the same ReadTpsDataTask that a plain repeat measurement uses.
        /// </summary>
        private void OnPrismLocked(object pSender, EventArgs pArg) {
            new ReadTpsDataTask(this).Execute(new Java.Lang.Object[] { "" });
        }

        /// <summary>
        /// Has two modes. With pRepeat true it only launches an instrument read and returns. With
        /// pRepeat false it turns the values already held in TargetHeight, TargetOffset and
        /// VerticalAngle into a point and refreshes the screen.
        /// </summary>
        private void StartMeasurement(bool pRepeat) {
            if (pRepeat == true) {
                // If the reflector type and the lock status both match configured values and
                // remote control is on, the read is deferred to OnPrismLocked. The early return
                // keeps a second ReadTpsDataTask from starting beside it.
                if ((int)this.tpsInstrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(299241) &&
                    (int)this.tpsInstrument.CurrentLockStatus == ResourceIds.GetInt(299245)) {
                    if (this.tpsInstrument.TPSProfile.TPSSettings.RemoteControl == true) {
                        LockUnlockPrism lockUnlockPrism = new LockUnlockPrism(this, new EventHandler(OnPrismLocked), ResourceIds.GetInt(299249) != 0);
                        lockUnlockPrism.Execute();
                        return;
                    }
                }
                new ReadTpsDataTask(this).Execute(new Java.Lang.Object[] { "" });
                return;
            }

            // The boolean result of ComputeCurvePoint decides success. It takes station position,
            // instrument height, both target heights, correction angle, offset and vertical angle,
            // plus average elevation, scale factor and the refraction setting, and fills
            // MeasuredPoint through the out argument.
            if (TraverseCalculator.ComputeCurvePoint(this.session.TpsConfig.StationPos, this.session.TpsConfig.InstrumHeight, GetTargetHeight(), TargetHeight, this.session.TpsConfig.CorrectionAngle, TargetOffset, VerticalAngle.Value, ResourceIds.GetInt(299261) != 0, this.session.SurveyConfig.AverageElevation, this.session.SurveyConfig.ScaleFactor, tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity, out MeasuredPoint) == true) {
                // In this setup mode ReferencePoint is computed from the same inputs.
                // SetSecondaryAdjustmentEnabled is switched just before that call and set again
                // right after, so the adjustment applies only to this second computation.
                if ((int)this.session.TpsConfig.SetupMode == ResourceIds.GetInt(299265)) {
                    TraverseCalculator.SetSecondaryAdjustmentEnabled(ResourceIds.GetInt(299269) != 0);
                    TraverseCalculator.ComputeCurvePoint(this.session.TpsConfig.StationPos, this.session.TpsConfig.InstrumHeight, GetTargetHeight(), TargetHeight, this.session.TpsConfig.CorrectionAngle, TargetOffset, VerticalAngle.Value, ResourceIds.GetInt(299273) != 0, this.session.SurveyConfig.AverageElevation, this.session.SurveyConfig.ScaleFactor, tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity, out ReferencePoint);
                    TraverseCalculator.SetSecondaryAdjustmentEnabled(ResourceIds.GetInt(299277) != 0);
                }

                SetStakeoutState(ResourceIds.GetInt(299281));
                MeasureDisplay.ShowMeasureData(MeasuredPoint.X, MeasuredPoint.Y, MeasuredPoint.Z, TargetHeight, TargetOffset, VerticalAngle.Value, this.session.TpsConfig.InstrumHeight, GetTargetHeight());
                // StopMeasurement reads IsEdmReady when choosing its final state.
                // PreviousTargetHeight keeps the target height this point was computed with.
                IsEdmReady = ResourceIds.GetInt(299285) != 0;
                PreviousTargetHeight = TargetHeight;

                bool bRotation = ComputeStakeoutOffsets();
                UpdateDisplay(ResourceIds.GetInt(299289) != 0, ResourceIds.GetInt(299293) != 0);

                // The CAD view is redrawn only while it is visible, and it gets the current prism
                // lock status.
                if (cadView.Visibility == ViewStates.Visible) {
                    UpdateCurrentPositionView(IsPrismLocked);
                }
            } else {
                // On failure the display is cleared, so values from an earlier point do not stay
                // on screen.
                SetStakeoutState(ResourceIds.GetInt(299297));
                ClearDisplay();
            }
        }

        /// <summary>
        /// The stop state is always set first. If the EDM mode matches a configured value and
        /// IsEdmReady was set by StartMeasurement, a second SetStakeoutState call replaces it.
        /// </summary>
        private void StopMeasurement() {
            this.tpsInstrument.StopMeasure();

            SetStakeoutState(ResourceIds.GetInt(299301));

            if ((int)this.tpsInstrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(299305) && IsEdmReady == true) {
                SetStakeoutState(ResourceIds.GetInt(299309));
            }
        }

        /// <summary>
        /// Stores pStatus, then sets visibilities for state 0 or for one of two ResourceIds-defined
        /// states. Any other value leaves those views alone, but the panel flags at the end still
        /// update. StatusText is null-checked in every branch.
        /// </summary>
        void SetStakeoutState(int pStatus) {
            StakeoutState = pStatus;

            if (StakeoutState == 0) {
                progressBar.Visibility = (ViewStates)ResourceIds.GetInt(299313);
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(299317), (ViewStates)ResourceIds.GetInt(299321));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(299325), (ViewStates)ResourceIds.GetInt(299329));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(299333), (ViewStates)ResourceIds.GetInt(299337));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(299341), (ViewStates)ResourceIds.GetInt(299345));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(299349), (ViewStates)ResourceIds.GetInt(299353));
                // In state 0 this button's visibility is set only when topoPoint exists.
                if (topoPoint != null) {
                    BottomBar.SetButtonVisibility(ResourceIds.GetInt(299357), (ViewStates)ResourceIds.GetInt(299361));
                }
                topoPointInput.Visibility = (ViewStates)ResourceIds.GetInt(299365);
                if (StatusText != null) {
                    StatusText.Visibility = (ViewStates)ResourceIds.GetInt(299369);
                }
            }
            else if (StakeoutState == ResourceIds.GetInt(299373)) {
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(299377), (ViewStates)ResourceIds.GetInt(299381));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(299385), (ViewStates)ResourceIds.GetInt(299389));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(299393), (ViewStates)ResourceIds.GetInt(299397));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(299401), (ViewStates)ResourceIds.GetInt(299405));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(299409), (ViewStates)ResourceIds.GetInt(299413));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(299417), (ViewStates)ResourceIds.GetInt(299421));
                topoPointInput.Visibility = (ViewStates)ResourceIds.GetInt(299425);
                if (StatusText != null) {
                    StatusText.Visibility = (ViewStates)ResourceIds.GetInt(299429);
                }
                progressBar.Visibility = (ViewStates)ResourceIds.GetInt(299433);
                // The progress value is reset only when this state is entered.
                progressBar.Progress = ResourceIds.GetInt(299437);
            }
            else if (StakeoutState == ResourceIds.GetInt(299441)) {
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(299445), (ViewStates)ResourceIds.GetInt(299449));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(299453), (ViewStates)ResourceIds.GetInt(299457));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(299461), (ViewStates)ResourceIds.GetInt(299465));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(299469), (ViewStates)ResourceIds.GetInt(299473));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(299477), (ViewStates)ResourceIds.GetInt(299481));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(299485), (ViewStates)ResourceIds.GetInt(299489));
                topoPointInput.Visibility = (ViewStates)ResourceIds.GetInt(299493);
                if (StatusText != null) {
                    StatusText.Visibility = (ViewStates)ResourceIds.GetInt(299497);
                }
                progressBar.Visibility = (ViewStates)ResourceIds.GetInt(299501);
            }
            // Each panel uses its own ResourceIds state value. In state 0, enablement comes from a
            // ResourceIds flag. In the matching state the panel is enabled, and in every other
            // state it is disabled.
            tpsPanel.Enabled = (StakeoutState == 0) ? ResourceIds.GetInt(299509) != 0 :
                                    (StakeoutState == ResourceIds.GetInt(299505)) ? true : false;
            panelCoords.Enabled = (StakeoutState == 0) ? ResourceIds.GetInt(299517) != 0 :
                                    (StakeoutState == ResourceIds.GetInt(299513)) ? true : false;
        }
    }
}
