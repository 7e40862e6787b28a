/*
 * Refreshes the TPS survey screen from a timer tick. Each tick adds the timer interval to
 * elapsedMs. Once that total reaches the instrument's configured update frequency, the tick
 * refreshes the TPS panel, the coordinates panel, the redraw or completion callback and the
 * progress bar. When the EDM is in a given mode and measuring with a usable slope distance, the
 * current angles and distance are copied into shared fields, a topo point is calculated and its
 * position is shown. ApplyStateToControls maps currentState onto the bottom-bar buttons, the
 * inputs, the progress bar and the enable flags. The remaining methods launch bubble calibration
 * or prism lock, or advance the survey.
 */
using Android.Content;
using Android.Widget;
using Java.Lang;
using System;
using Android.Runtime;
using Android;
using Android.OS;
using Android.Views;
using XPAD;
using XPAD.TPS;
using MIRITIA.Instruments.TPS;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.GPS;
using Android.Hardware;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Instruments;
using static MIRITIA.Components.UI.QuickActionWidget;
using System.Xml.Serialization;
using Surveying;

namespace XPAD.Survey
{
    public partial class TPSSurvey : BaseActivity, IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Runs once per timer tick. isHeightLocked is assigned at entry and again just before
        /// returning, so the refresh work sits between the two assignments.
        /// </summary>
        void OnUpdateTick()
        {
            isHeightLocked = (ResourceIds.GetInt(267777) != 0);
            // Accumulates time in milliseconds. For example, with a 100 ms interval and a 500 ms
            // update frequency, the fifth tick brings elapsedMs to 500 and the throttled block
            // runs.
            elapsedMs += (int)updateTimer.Interval;
            // The throttled refresh happens only when the configured frequency exceeds a resource
            // threshold. Otherwise only the bubble section below runs on each tick.
            if (tpsInstrument.TPSProfile.TPSSettings.UpdateFrequency > ResourceIds.GetInt(267781))
            {
                if (elapsedMs >= tpsInstrument.TPSProfile.TPSSettings.UpdateFrequency)
                {
                    // Sets elapsedMs back to a resource value so the next interval starts counting
                    // again. Without this, every later tick would pass the check.
                    elapsedMs = ResourceIds.GetInt(267785);
                    tpsPanel.Update(ResourceIds.GetInt(267789) != 0);

                    // A topo point is computed only while the EDM reports the expected mode and a
                    // measurement is in progress. In every other case the coordinates panel is
                    // updated with no position.
                    if ((int)tpsInstrument.GetEDMMode() == ResourceIds.GetInt(267793) && tpsInstrument.IsMeasuring)
                    {
                        // Requires LastSD to hold a value above a minimum. A missing or too-short
                        // distance resets distance and clears the coordinates display instead of
                        // computing a point.
                        if (tpsInstrument.LastSD.IsValue && tpsInstrument.LastSD.Value > ResourceIds.GetDouble(267797))
                        {
                            // These fields hold this tick's readings. They are assigned before
                            // TryCalculateTopoPoint, and topoPoint.PointPosition is read only
                            // after that call.
                            horizontalAngle = tpsInstrument.CurrentHA.Value;
                            verticalAngle = tpsInstrument.CurrentVA.Value;
                            distance = tpsInstrument.LastSD;
                            TryCalculateTopoPoint();
                            coordsPanel.Update(topoPoint.PointPosition);
                        }
                        else
                        {
                            distance.Reset();
                            coordsPanel.Update();
                        }
                    }
                    else
                    {
                        coordsPanel.Update();
                    }
                    // Calls redrawHandler while the instrument has a current horizontal angle.
                    // When it has none, completed is invoked instead.
                    if (tpsInstrument.CurrentHA.IsValue)
                    {
                        redrawHandler();
                    }
                    else
                    {
                        completed();
                    }
                    if (progressBar.Visibility == ViewStates.Visible)
                    {
                        // Advances the progress bar by a fixed step and wraps it with modulo. For
                        // example, with a step of 10 and a modulus of 100, a progress of 95
                        // becomes 5.
                        progressBar.Progress = (progressBar.Progress + ResourceIds.GetInt(267805)) % ResourceIds.GetInt(267809);
                    }
                }
            }
            // Runs on every tick regardless of the update frequency, but only when a bubble view
            // exists and the survey config enables the electronic bubble.
            if (bubbleView != null)
            {
                if (surveyContext.SurveyConfig.CheckEBubble)
                {
                    float BX;
                    float BY;
                    // The method returns whether the bubble is in range and writes its coordinates
                    // to BX and BY. The view receives the coordinates even when the bubble is out
                    // of range.
                    bool BubbleInRage = m_BubblePos.GetCurrentBubblePosition(out BX, out BY);
                    bubbleView.Update(BubbleInRage, BX, BY);
                }
            }
            isHeightLocked = (ResourceIds.GetInt(267813) != 0);
        }

        /// <summary>
        /// Passes two resource-derived flags to AdvanceSurvey.
        /// </summary>
        void RefreshOptions()
        {
            AdvanceSurvey(ResourceIds.GetInt(267817) != 0, ResourceIds.GetInt(267821) != 0);
        }

        void StartBubbleCalibration()
        {
            // Sets calibrationRequested before the calibration activity starts. Android then
            // delivers its result to OnActivityResult with the request code given here.
            calibrationRequested = ResourceIds.GetInt(267825) != 0;
            Intent intent = new Intent(this, typeof(BubbleCalibrate));
            StartActivityForResult(intent, ResourceIds.GetInt(267829));
        }

        void StartPrismLock()
        {
            // Builds the prism lock/unlock action with ConfirmFaceChange as its callback and a
            // resource-derived flag, then starts it through Execute.
            LockUnlockPrism prism = new LockUnlockPrism(this, new EventHandler(ConfirmFaceChange), ResourceIds.GetInt(267833) != 0);
            prism.Execute();
        }

        /// <summary>
        /// Each branch matches currentState against zero or a resource-defined state value. It sets
        /// six bottom-bar buttons, the optional buttonLayout, the progress bar, the point name and
        /// code inputs, and the image button. A state that matches no branch skips all of this and
        /// reaches only the enable flags at the end.
        /// </summary>
        void ApplyStateToControls()
        {
            if (currentState == 0)
            {
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(267837), (ViewStates)ResourceIds.GetInt(267841));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(267845), (ViewStates)ResourceIds.GetInt(267849));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(267853), (ViewStates)ResourceIds.GetInt(267857));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(267861), (ViewStates)ResourceIds.GetInt(267865));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(267869), (ViewStates)ResourceIds.GetInt(267873));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(267877), (ViewStates)ResourceIds.GetInt(267881));
                // buttonLayout may be null, so it is checked before use in every branch.
                if (buttonLayout != null)
                {
                    buttonLayout.Visibility = (ViewStates)ResourceIds.GetInt(267885);
                }
                progressBar.Visibility = (ViewStates)ResourceIds.GetInt(267889);
                pointNameInput.Enabled = ResourceIds.GetInt(267893) != 0;
                // Focus returns to whichever of the two edit components was focused before. If
                // focusedEdit is neither of them, no focus is requested.
                if (focusedEdit != null)
                {
                    if (focusedEdit == pointNameInput.EditComponent)
                    {
                        pointNameInput.EditComponent.RequestFocus();
                    }
                    else if (focusedEdit == codesInputPanel.EditComponent)
                    {
                        codesInputPanel.EditComponent.RequestFocus();
                    }
                }
                codesInputPanel.Visibility = (ViewStates)ResourceIds.GetInt(267897);
                codesInputPanel.Enabled = ResourceIds.GetInt(267901) != 0;
                SetImageButtonEnabled(ResourceIds.GetInt(267905) != 0);
            }
            else if (currentState == ResourceIds.GetInt(267909))
            {
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(267913), (ViewStates)ResourceIds.GetInt(267917));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(267921), (ViewStates)ResourceIds.GetInt(267925));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(267929), (ViewStates)ResourceIds.GetInt(267933));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(267937), (ViewStates)ResourceIds.GetInt(267941));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(267945), (ViewStates)ResourceIds.GetInt(267949));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(267953), (ViewStates)ResourceIds.GetInt(267957));
                pointNameInput.Enabled = ResourceIds.GetInt(267961) != 0;
                // The two middle states clear focus from the point name input rather than
                // restoring it.
                pointNameInput.EditComponent.ClearFocus();
                codesInputPanel.Visibility = (ViewStates)ResourceIds.GetInt(267965);
                progressBar.Visibility = (ViewStates)ResourceIds.GetInt(267969);
                // Resets progress here, so the wrapping increments in OnUpdateTick start from a
                // known value.
                progressBar.Progress = ResourceIds.GetInt(267973);
                if (buttonLayout != null)
                {
                    buttonLayout.Visibility = (ViewStates)ResourceIds.GetInt(267977);
                }
                SetImageButtonEnabled(ResourceIds.GetInt(267981) != 0);
            }
            else if (currentState == ResourceIds.GetInt(267985))
            {
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(267989), (ViewStates)ResourceIds.GetInt(267993));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(267997), (ViewStates)ResourceIds.GetInt(268001));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(268005), (ViewStates)ResourceIds.GetInt(268009));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(268013), (ViewStates)ResourceIds.GetInt(268017));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(268021), (ViewStates)ResourceIds.GetInt(268025));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(268029), (ViewStates)ResourceIds.GetInt(268033));
                pointNameInput.Enabled = ResourceIds.GetInt(268037) != 0;
                pointNameInput.EditComponent.ClearFocus();
                codesInputPanel.Visibility = (ViewStates)ResourceIds.GetInt(268041);
                if (buttonLayout != null)
                {
                    buttonLayout.Visibility = (ViewStates)ResourceIds.GetInt(268045);
                }
                progressBar.Visibility = (ViewStates)ResourceIds.GetInt(268049);
                progressBar.Progress = ResourceIds.GetInt(268053);
                SetImageButtonEnabled(ResourceIds.GetInt(268057) != 0);
            }
            else if (currentState == ResourceIds.GetInt(268061))
            {
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(268065), (ViewStates)ResourceIds.GetInt(268069));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(268073), (ViewStates)ResourceIds.GetInt(268077));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(268081), (ViewStates)ResourceIds.GetInt(268085));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(268089), (ViewStates)ResourceIds.GetInt(268093));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(268097), (ViewStates)ResourceIds.GetInt(268101));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(268105), (ViewStates)ResourceIds.GetInt(268109));
                progressBar.Visibility = (ViewStates)ResourceIds.GetInt(268113);
                if (buttonLayout != null)
                {
                    buttonLayout.Visibility = (ViewStates)ResourceIds.GetInt(268117);
                }
                pointNameInput.Enabled = ResourceIds.GetInt(268121) != 0;
                if (focusedEdit != null)
                {
                    if (focusedEdit == pointNameInput.EditComponent)
                    {
                        pointNameInput.EditComponent.RequestFocus();
                    }
                    else if (focusedEdit == codesInputPanel.EditComponent)
                    {
                        codesInputPanel.EditComponent.RequestFocus();
                    }
                }
                codesInputPanel.Visibility = (ViewStates)ResourceIds.GetInt(268125);
                codesInputPanel.Enabled = ResourceIds.GetInt(268129) != 0;
                SetImageButtonEnabled(ResourceIds.GetInt(268133) != 0);
            }

            // These enable flags run for every state, including one that matched no branch above.
            // Each panel and button is enabled only when currentState equals its own resource
            // value.
            tpsPanel.Enabled = (currentState == ResourceIds.GetInt(268137));
            coordsPanel.Enabled = (currentState == ResourceIds.GetInt(268141));
            primaryButton.Enabled = (currentState == ResourceIds.GetInt(268145));
            // extraButton is optional and is left untouched when absent.
            if (extraButton != null)
            {
                extraButton.Enabled = (currentState == ResourceIds.GetInt(268149));
            }
            // In state zero the action button follows a resource flag. In any other state it is
            // enabled only when the EDM mode equals a resource value.
            actionButton.Enabled = (currentState == 0) ? (ResourceIds.GetInt(268157) != 0) : ((int)tpsInstrument.GetEDMMode() == ResourceIds.GetInt(268153));
        }
    }
}
