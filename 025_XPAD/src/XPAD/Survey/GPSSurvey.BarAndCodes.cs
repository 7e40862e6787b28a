/*
 * Handles the GPS survey screen's toolbar actions, survey-code handling, deferred view
 * regeneration and the start and stop of position polling. Toolbar clicks are dispatched by
 * position to saving and finishing, the survey menu, or measuring, which runs either in place or
 * in a separate GPSSurveyPos activity. A code entered or picked in codesInput is looked up in
 * AppState.CodeLibrary; the result is copied onto currentPoint and passed to
 * AppState.LineWorkManager, sometimes after a yes/no dialog whose answer is handled separately.
 * Three flags record which of the CAD, GL and map views need a Regen once they are visible again.
 * StartPolling and StopPollingAndSensors share pollTimer, locatorPollTimer and gpsReceiver, and
 * FinishSurvey stops polling before it closes a companion TPS activity.
 */
namespace XPAD.Survey
{
    using Android.App;
    using Android.Content;
    using Android.Hardware;
    using Android.Views;
    using Android.Widget;

    using MIRITIA;
    using MIRITIA.Components.UI;
    using MIRITIA.Core;
    using MIRITIA.Instruments.GPS;
    using Resource = XPAD.Resource;

    using System;
    using System.Timers;

    using Surveying;
    using XPAD.GPS;

    public partial class GPSSurvey :
        BaseActivity,
        ToolBar.IOnBarListener,
        ISensorEventListener
    {
        /// <summary>
        /// Runs the base polling first, then refreshes the receiver's battery levels and shows the
        /// A battery level as the image on the point button; with no receiver attached only the
        /// base polling runs.
        /// </summary>
        public override void OnBatteryPolling()
        {
            base.OnBatteryPolling();

            if (gpsReceiver != null)
            {
                gpsReceiver.GetBatteryLevels();

                SignalIndicator.SetSignalImage(pointButton, gpsReceiver.GPSData.BatteryALevel);
            }
        }

        /// <summary>
        /// Every click first clears the linework start-point selection and stores in commentEdit
        /// whichever of the point-name or code editors has focus, or null if neither does. The
        /// position is then checked in turn against 0 and against configured values, and the first
        /// match handles the click.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            AppState.LineWorkManager.ResetSelectStartPoint();
            commentEdit = null;
            if (pointNameInput.EditComponent.IsFocused)
            {
                commentEdit = pointNameInput.EditComponent;
            }
            else if (codesInput.EditComponent.IsFocused)
            {
                commentEdit = codesInput.EditComponent;
            }

            // Guardar
            if (position == 0)
            {
                Intent intent = new Intent();
                // The logging flag travels back to the caller as an extra.
                intent.PutExtra(StringTable.GetString2(11606), isLoggingEnabled);
                // The result and its extra are set before any finishing path runs, so the caller
                // receives them whether the survey ends here or through the timer tick.
                SetResult((Result)ResourceIds.GetInt(144125), intent);

                // With the smart pole enabled and this receiver not the main instrument, saving
                // goes through the survey timer tick handler, called directly with null sender and
                // arguments; otherwise the survey finishes at once.
                if (MainActivity.AppActivity.SmartPoleManager.Enabled && !gpsReceiver.MainInstrument)
                {
                    OnSurveyTimerTick(null, null);
                }
                else
                {
                    FinishSurvey();
                }

                return;
            }

            if (position == ResourceIds.GetInt(144129))
            {
                ShowSurveyMenu();
                return;
            }

            // Medir
            if (position == ResourceIds.GetInt(144133) || position == ResourceIds.GetInt(144137))
            {
                // Modificamos el estado antes de cambiar de activity
                holdFix = position == ResourceIds.GetInt(144141);

                // holdFix has already been set just above from the position. One measuring
                // position forces surveyMode to a configured mode; the other restores
                // previousMode, unless previousMode is Unknown, in which case the current mode is
                // kept.
                if (position == ResourceIds.GetInt(144145))
                {
                    surveyMode = (GPSSurveyMode)ResourceIds.GetInt(144149);
                }
                else if (position == ResourceIds.GetInt(144153) && previousMode != GPSSurveyMode.Unknown)
                {
                    surveyMode = previousMode;
                }

                // When the linework type matches the configured value, measuring moves to
                // GPSSurveyPos with the point name, the code text and two flags as extras;
                // otherwise measuring is toggled on this screen.
                if ((int)AppState.LineWorkManager.Type == ResourceIds.GetInt(144157))
                {
                    Intent pointIntent = new Intent(this, typeof(GPSSurveyPos));
                    pointIntent.PutExtra(StringTable.GetString2(6390), pointNameInput.EditComponent.Text);
                    pointIntent.PutExtra(StringTable.GetString2(3581), codesInput.EditComponent.Text);
                    pointIntent.PutExtra(StringTable.GetString2(26927), ResourceIds.GetInt(144161) != 0);
                    pointIntent.PutExtra(StringTable.GetString2(6411), ResourceIds.GetInt(144165) != 0);

                    // The result of GPSSurveyPos comes back tagged with surveyPosRequestCode.
                    StartActivityForResult(pointIntent, surveyPosRequestCode);
                }
                else
                {
                    // The argument is true only when the position equals the configured value it
                    // is compared with.
                    ToggleMeasuring(position == ResourceIds.GetInt(144169));
                }

                return;
            }

            // Any position matched by none of the checks does nothing beyond the start-point reset
            // and the focus bookkeeping at the top.
            if (position == ResourceIds.GetInt(144173))
            {
                ToggleMeasuring(ResourceIds.GetInt(144177) != 0);
                return;
            }
        }

        /// <summary>
        /// The order matters: the drawing command is issued before empty lineworks are removed, and
        /// only then does the activity finish. A companion TPS activity, if present, is closed
        /// after polling and sensors stop, with SetCurrentInstrument called before and after its
        /// Finish.
        /// </summary>
        private void FinishSurvey()
        {
            // Interrumpimos el trabajo, por si no se ha finalizado
            AppState.LineWorkManager.SetDrawingCommand(ResourceIds.GetInt(144181));
            AppState.LineWorkManager.RemoveEmptyLinework();
            if (MainActivity.AppActivity.SmartPoleManager.Enabled) 
            {
                if (MainActivity.AppActivity.SmartPoleManager.ActivityTPSSurvey != null)
                {
                    StopPollingAndSensors();

                    MainActivity.AppActivity.SmartPoleManager.SetCurrentInstrument(ResourceIds.GetInt(144185) != 0);
                    MainActivity.AppActivity.SmartPoleManager.ActivityTPSSurvey.Finish();
                    MainActivity.AppActivity.SmartPoleManager.SetCurrentInstrument(ResourceIds.GetInt(144189) != 0);
                }                  
            }
            Finish();
            // Finish does not end execution at once, so the smart pole start activity is still
            // reset after it.
            MainActivity.AppActivity.SmartPoleManager.ResetStartActivity();
        }

        /// <summary>
        /// Like toolbar clicks, this clears the linework start-point selection before opening the
        /// status screen.
        /// </summary>
        private void OnStatusClicked(object sender, EventArgs e)
        {
            AppState.LineWorkManager.ResetSelectStartPoint();

            Intent intent = new Intent(this, typeof(GPSStatus));
            StartActivity(intent);
        }

        private void OnBatteryInfoClicked(object sender, EventArgs e)
        {
            AppState.LineWorkManager.ResetSelectStartPoint();

            Intent intent = new Intent(this, typeof(GPSBatteryActivity));
            StartActivity(intent);
        }

        /// <summary>
        /// A code picked from the list is applied with configured flags; with no selection, the
        /// linework manager moves to an empty code on the points layer with the default color. In
        /// both cases the smart pole's PointCode is set from the text now in the code editor.
        /// </summary>
        private void OnSurveyCodeClicked(object sender, EventArgs e)
        {
            if (codesInput.SurveyCodeSelected != null)
            {
                ApplySurveyCode(ResourceIds.GetInt(144193) != 0, ResourceIds.GetInt(144197) != 0);
            }
            else
            {
                AppState.LineWorkManager.ChangeCode((SurveyCodeType)ResourceIds.GetInt(144201), "", AppState.ProjectFile.LayerPoints, EntityLayer.DefaultColor, ResourceIds.GetInt(144205) != 0, ResourceIds.GetInt(144209) != 0);
            }

            MainActivity.AppActivity.SmartPoleManager.PointCode = codesInput.EditComponent.Text;
        }

        /// <summary>
        /// Works on the trimmed text of the code editor. An empty code resets currentPoint to the
        /// points layer, default color and configured symbol and size, and returns without touching
        /// linework. Otherwise the loop looks the code up; when it is missing and addMissingCode is
        /// set, the code is added with itself as description and the flag is cleared, so a later
        /// pass, if the loop bounds allow one, finds it. For example, a missing "K1" is added on
        /// the first pass and the second pass gives currentPoint the description "K1".
        /// </summary>
        private void ApplySurveyCode(bool addMissingCode, bool changeCodeWithLinework)
        {
            string codeDesc = "";
            string code = codesInput.EditComponent.Text.Trim();
            int layer;
            short textListProp, symbol;
            SurveyCodeType codeType;
            float symbolSize;
            // measure starts from a configured value; only the existing-linework branch can
            // overwrite it, and after the loop it decides whether the confirmation dialog is
            // shown.
            bool measure = ResourceIds.GetInt(144213) != 0;
            if (code.Length == 0)
            {
                currentPoint.PointDesc = "";
                currentPoint.LayerIndex = AppState.ProjectFile.LayerPoints;
                currentPoint.ColorIndex = EntityLayer.DefaultColor;
                currentPoint.PointSymbol = (short)ResourceIds.GetInt(144217);
                currentPoint.SymbolSize = ResourceIds.GetSingle(144221);
                return;
            }

            // Se busca primero en la lista de códigos seleccionada
            for (int attempt = ResourceIds.GetInt(144225); attempt < ResourceIds.GetInt(144361); attempt += ResourceIds.GetInt(144357))
            {
                // On success the lookup fills every out value; the short textListProp is stored as
                // the point's ColorIndex and is passed next to layer in the ChangeCode calls.
                if (AppState.CodeLibrary.GetCodeData(code, out codeDesc, out layer, out symbol, out textListProp, out codeType, out symbolSize))
                {
                    currentPoint.PointDesc = codeDesc;
                    currentPoint.LayerIndex = layer;
                    currentPoint.ColorIndex = textListProp;
                    currentPoint.PointSymbol = symbol;
                    currentPoint.SymbolSize = symbolSize;

                    if (changeCodeWithLinework)
                    {
                        // selectMeasure takes a configured value when a current linework exists
                        // with a different code, and otherwise is true only when there is no
                        // current linework. For example, current code "A" with typed "B" gives the
                        // configured value, current "B" gives false, and no current linework gives
                        // true.
                        if ((short)codeType == ResourceIds.GetInt(144229))
                        {
                            bool selectMeasure = AppState.LineWorkManager.CurrentLineWork != null && AppState.LineWorkManager.CurrentLineWork.Code != code
                                ? ResourceIds.GetInt(144233) != 0
                                : AppState.LineWorkManager.CurrentLineWork == null;

                            // With no linework yet for this code, the code is changed directly and
                            // measure keeps its starting value.
                            if (AppState.LineWorkManager.FindLinework(code) == null)
                            {
                                // The fifth argument compares 1 when pollTimer is null and 0
                                // otherwise against a configured value, so it depends on whether
                                // the poll timer exists.
                                AppState.LineWorkManager.ChangeCode(codeType, code, layer, textListProp, (pollTimer == null ? 1 : 0) == ResourceIds.GetInt(144237), ResourceIds.GetInt(144241) != 0);
                                break;
                            }
                            else
                            {
                                // For an existing linework, measure takes selectMeasure only when
                                // linework codes are shown and no lineworks command is active.
                                if (ShowLineworkCode)
                                {
                                    if (!AppState.LineWorkManager.LineworksCommandActive)
                                    {
                                        measure = selectMeasure;
                                    }
                                }
                                AppState.LineWorkManager.ChangeCode(codeType, code, layer, textListProp, (pollTimer == null ? 1 : 0) == ResourceIds.GetInt(144245), ResourceIds.GetInt(144249) != 0);
                                break;
                            }
                        }
                        else if (codeType == SurveyCodeType.None)
                        {
                            // A code of type None leaves any active linework by issuing a drawing
                            // command; with no linework type active nothing is issued.
                            if (AppState.LineWorkManager.Type != LineworkType.None)
                            {
                                AppState.LineWorkManager.SetDrawingCommand(ResourceIds.GetInt(144253));
                                break;
                            }
                        }
                        else if ((short)codeType == ResourceIds.GetInt(144257))
                        {
                            // Each remaining type branch issues its drawing command only when the
                            // manager's type differs from the value paired with that code type;
                            // when they already match, control reaches the break after the
                            // branches.
                            if ((int)AppState.LineWorkManager.Type != ResourceIds.GetInt(144261))
                            {
                                AppState.LineWorkManager.SetDrawingCommand(ResourceIds.GetInt(144265));
                                break;
                            }
                        }
                        else if ((short)codeType == ResourceIds.GetInt(144269))
                        {
                            if ((int)AppState.LineWorkManager.Type != ResourceIds.GetInt(144273))
                            {
                                AppState.LineWorkManager.SetDrawingCommand(ResourceIds.GetInt(144277));
                                break;
                            }
                        }
                        else if ((short)codeType == ResourceIds.GetInt(144281))
                        {
                            if ((int)AppState.LineWorkManager.Type != ResourceIds.GetInt(144285))
                            {
                                AppState.LineWorkManager.SetDrawingCommand(ResourceIds.GetInt(144289));
                                break;
                            }
                        }
                        else if ((short)codeType == ResourceIds.GetInt(144293))
                        {
                            if ((int)AppState.LineWorkManager.Type != ResourceIds.GetInt(144297))
                            {
                                AppState.LineWorkManager.SetDrawingCommand(ResourceIds.GetInt(144301));
                                break;
                            }
                        }
                        else if ((short)codeType == ResourceIds.GetInt(144305))
                        {
                            if ((int)AppState.LineWorkManager.Type != ResourceIds.GetInt(144309))
                            {
                                AppState.LineWorkManager.SetDrawingCommand(ResourceIds.GetInt(144313));
                                break;
                            }
                        }
                        else if ((short)codeType == ResourceIds.GetInt(144317))
                        {
                            if ((int)AppState.LineWorkManager.Type != ResourceIds.GetInt(144321))
                            {
                                AppState.LineWorkManager.SetDrawingCommand(ResourceIds.GetInt(144325));
                                break;
                            }
                        }
                    }
                    // Any successful lookup ends the loop, whether or not a branch above has
                    // already broken out.
                    break;
                }

                if (addMissingCode)
                {
                    // Se inserta el código que no existe, en la lista de códigos seleccionada
                    SurveyCode surveyCode = new SurveyCode();
                    surveyCode.Code = code;
                    surveyCode.Description = code;
                    surveyCode.Type = (SurveyCodeType)ResourceIds.GetInt(144329);
                    AppState.CodeLibrary.CodesList.Add(surveyCode);

                    // Clearing the flag lets the code be added once; a second failed lookup falls
                    // through to the reset branch.
                    addMissingCode = ResourceIds.GetInt(144333) != 0;
                }
                else
                {
                    // Without adding, a missing code resets the point like an empty code, and also
                    // moves the linework manager to an empty code.
                    currentPoint.PointDesc = "";
                    currentPoint.LayerIndex = AppState.ProjectFile.LayerPoints;
                    currentPoint.ColorIndex = EntityLayer.DefaultColor;
                    currentPoint.PointSymbol = (short)ResourceIds.GetInt(144337);
                    currentPoint.SymbolSize = ResourceIds.GetSingle(144341);
                    AppState.LineWorkManager.ChangeCode((SurveyCodeType)ResourceIds.GetInt(144345), "", AppState.ProjectFile.LayerPoints, EntityLayer.DefaultColor, ResourceIds.GetInt(144349) != 0, ResourceIds.GetInt(144353) != 0);

                    // En caso de no existencia de código seleccionado, se asignará el símbolo indicado en las opciones
                    break;
                }
            }

            if (measure && ShowLineworkCode)
            {
                // The title and the two message lines come from labels, joined with a carriage
                // return; the answer arrives later in OnCodeDialogResult.
                Messages.MessageInformationYesNo(this, labels[ResourceIds.GetInt(144365)], labels[ResourceIds.GetInt(144369)] + MIRITIA.Core.Common.CR + labels[ResourceIds.GetInt(144373)], OnCodeDialogResult);
            }
        }

        /// <summary>
        /// Returns the library description for the code, or defaultDesc when the lookup fails; the
        /// other out values are discarded.
        /// </summary>
        private string LookupCodeDescription(string code, string defaultDesc)
        {
            string codeDesc;
            int layer;
            short textListProp, symbol;
            SurveyCodeType codeType;
            float symbolSize;

            if (AppState.CodeLibrary.GetCodeData(code, out codeDesc, out layer, out symbol, out textListProp, out codeType, out symbolSize))
            {
                return codeDesc;
            }

            return defaultDesc;
        }

        /// <summary>
        /// Runs after the dialog closes, so it reads and looks up the code again from the editor;
        /// if the code is no longer found, nothing changes. The last ChangeCode argument is true
        /// only when the pressed button equals a configured value.
        /// </summary>
        private void OnCodeDialogResult(Messages.DialogButton buttonResult)
        {
            string codeDesc = "";
            string code = codesInput.EditComponent.Text.Trim();
            int layer;
            short textListProp, symbol;
            SurveyCodeType codeType;
            float symbolSize;

            if (AppState.CodeLibrary.GetCodeData(code, out codeDesc, out layer, out symbol, out textListProp, out codeType, out symbolSize))
            {
                AppState.LineWorkManager.ChangeCode(codeType, code, layer, textListProp, (pollTimer == null ? 1 : 0) == ResourceIds.GetInt(144377), (int)buttonResult == ResourceIds.GetInt(144381));
            }
        }

        private void OnMeasureAfterQuickCodeChanged(object sender, EventArgs e)
        {
            // Measuring is toggled only when the MeasureAfterQuickCode setting is on.
            if (AppState.SurveySettings2.MeasureAfterQuickCode)
            {
                ToggleMeasuring(ResourceIds.GetInt(144385) != 0);
            }
        }

        /// <summary>
        /// For each view that exists but is hidden, its paired flag is set: isSensorActive for
        /// cadView, entitiesLoaded for glViewer and isLocked for mapViewer. RegenerateVisibleViews
        /// reads these flags to find views whose Regen was deferred.
        /// </summary>
        private void SaveViewVisibility()
        {
            if (cadView != null)
            {
                if (cadView.Visibility != ViewStates.Visible)
                {
                    isSensorActive = ResourceIds.GetInt(144389) != 0;
                }
            }
            if (glViewer != null)
            {
                if (glViewer.Visibility != ViewStates.Visible)
                {
                    entitiesLoaded = ResourceIds.GetInt(144393) != 0;
                }
            }
            if (mapViewer != null)
            {
                if (mapViewer.Visibility != ViewStates.Visible)
                {
                    isLocked = ResourceIds.GetInt(144397) != 0;
                }
            }
        }

        private void RestoreViewVisibility()
        {
            // All three flags are set to configured values before regenerating, whatever the
            // views' current visibility.
            isSensorActive = ResourceIds.GetInt(144401) != 0;
            entitiesLoaded = ResourceIds.GetInt(144405) != 0;
            isLocked = ResourceIds.GetInt(144409) != 0;
            RegenerateVisibleViews();
        }

        private void RegenerateVisibleViews()
        {
            // A view is regenerated only when its flag is set, it exists and it is visible; its
            // flag is then set to a configured value. A hidden view keeps its flag, so its Regen
            // waits for a later call when it is visible.
            if (isSensorActive)
            {
                if (cadView != null)
                {
                    if (cadView.Visibility == ViewStates.Visible)
                    {
                        cadView.Regen();
                        isSensorActive = ResourceIds.GetInt(144413) != 0;
                    }
                }
            }
            if (entitiesLoaded)
            {
                if (glViewer != null)
                {
                    if (glViewer.Visibility == ViewStates.Visible)
                    {
                        glViewer.GLView.Regen();
                        entitiesLoaded = ResourceIds.GetInt(144417) != 0;
                    }
                }
            }
            if (isLocked)
            {
                if (mapViewer != null)
                {
                    if (mapViewer.Visibility == ViewStates.Visible)
                    {
                        mapViewer.Regen();
                        isLocked = ResourceIds.GetInt(144421) != 0;
                    }
                }
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a pool thread, so the tick update is posted to the
        /// UI thread; ticks are skipped once SaveStateOnDestroy is set.
        /// </summary>
        private void OnPollTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (SaveStateOnDestroy)
            {
                return;
            }
            RunOnUiThread(new Action(UpdateSurveyTick));
        }

        public void StartPolling()
        {
            // The Enabled check makes repeated calls harmless, and pollTimer must not be null
            // here. The locator timer is optional, and receiver polling is started through the UI
            // thread when the activity is resumed, or directly with a configured request when it
            // is not.
            if (!pollTimer.Enabled)
            {
                pollTimer.Start();
                if (locatorPollTimer != null)
                {
                    locatorPollTimer.Start();
                }
                if (IsResumed)
                {
                    RunOnUiThread(new Action(StartGPSPolling));
                }
                else
                {
                    gpsReceiver.StartPolling((GPSPollingRequest)ResourceIds.GetInt(144425));
                }
                // The covariance polling flag, the direction sensor and the record button are set
                // only on this first start, not on repeated calls.
                gpsReceiver.PollingCovarianceFactors(ResourceIds.GetInt(144429) != 0);

                MainActivity.AppActivity.ActivateDirectionSensor();
                SetRecordButtonEnabled(ResourceIds.GetInt(144433) != 0);
            }
        }

        private void StopPollingAndSensors()
        {
            // Undoes StartPolling in roughly reverse order: record button, timers, receiver
            // polling, then the direction sensor. Unlike StartPolling it has no guard, so
            // pollTimer and gpsReceiver must not be null.
            SetRecordButtonEnabled(ResourceIds.GetInt(144437) != 0);
            while (isCollaborating)
            {
            }
            pollTimer.Stop();
            if (locatorPollTimer != null)
            {
                locatorPollTimer.Stop();
            }
            gpsReceiver.StopPolling();
            MainActivity.AppActivity.DeactivateDirectionSensor();
        }

        private void OnTopoPointReceived(TTopoPoint topoPoint)
        {
        }

        private void OnIdle()
        {
        }
    }
}
