using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using Surveying;
using System;
using System.ComponentModel;
using XPAD.TPS;

namespace XPAD.Survey
{
    public partial class TPSSurvey : BaseActivity, 
                             ToolBar.IOnBarListener,
                             ISensorEventListener, 
                             QuickActionWidget.IOnQuickActionClickListener
    {
        /// <summary>
        /// Procedimiento OnBatteryPolling
        /// Prólogo: (Función Sobrecargada. método heredado), actualiza el icono de batería con el nivel del instrumento.
        /// </summary>
        public override void OnBatteryPolling()
        {
            byte bat_rem; /// Indica el porcentaje de carga de la bateria

            base.OnBatteryPolling();

            // The icon is left unchanged when the instrument gives no battery level.
            if (tpsInstrument.GetBatteryLevels(out bat_rem))
            {
                BatteryIconHelper.SetBatteryIcon(batteryButton, bat_rem);
            }
        }

        /// <summary>
        /// Evento OnBarItemClicked
        /// Ejecuta la acción del galon al que se ha pulsado .
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Every toolbar action cancels a pending start-point selection before it runs.
            surveyContext.LineWorkManager.ResetSelectStartPoint();
            focusedEdit = null;

            // The focused edit box is remembered before the action, because the action may move
            // focus.
            if (pointNameInput.EditComponent.IsFocused == true)
            {
                focusedEdit = pointNameInput.EditComponent;
            }
            else if (codesInputPanel.EditComponent.IsFocused == true)
            {
                focusedEdit = codesInputPanel.EditComponent;
            }

            if (position == 0) //finalizar la operación.
            {
                // When a SmartPole is enabled and this instrument is not the main one, the finish
                // button acts as a survey click and the screen stays open.
                if (MainActivity.AppActivity.SmartPoleManager.Enabled == true)
                {
                    if (tpsInstrument.MainInstrument == false)
                    {
                        OnSurveyClick(null, null);

                        return;
                    }
                }

                FinishSurvey();

                return;
            }
            else if (position == ResourceIds.GetInt(264773))
            {
                ShowQuickActions();
            }
            else if (position == ResourceIds.GetInt(264777) || position == ResourceIds.GetInt(264781))
            {
                // isPointStored is set before BeginMeasurement so the measurement sees it.
                isPointStored = (position == ResourceIds.GetInt(264785));

                BeginMeasurement(position == ResourceIds.GetInt(264789));
            }
            else if (position == ResourceIds.GetInt(264793))
            {
                if (currentState == ResourceIds.GetInt(264797))
                {
                    ApplyGpsFollowSetting();
                }
                else
                {
                    BeginMeasurement(ResourceIds.GetInt(264801) != 0);
                }
            }
            else if (position == ResourceIds.GetInt(264805))
            {
                ReadTpsMeasurement();
            }
        }

        /// <summary>
        /// Procedimiento FinishSurvey
        /// Prólogo: cierra la pantalla, terminando también la del GPS asociado si la hay.
        /// </summary>
        private void FinishSurvey()
        {
            // Any drawing command is reset and empty linework is removed before the screen closes,
            // so unfinished lines are not kept.
            surveyContext.LineWorkManager.SetDrawingCommand((LineworkType)ResourceIds.GetInt(264809));
            surveyContext.LineWorkManager.RemoveEmptyLinework();

            if (MainActivity.AppActivity.SmartPoleManager.Enabled == true)
            {
                if (MainActivity.AppActivity.SmartPoleManager.ActivityGPSSurvey != null)
                {
                    // The associated GPS screen is closed with the current instrument switched
                    // around its Finish call, after polling on this screen has stopped.
                    EndPolling(ResourceIds.GetInt(264813) != 0);

                    MainActivity.AppActivity.SmartPoleManager.SetCurrentInstrument(ResourceIds.GetInt(264817) != 0);
                    MainActivity.AppActivity.SmartPoleManager.ActivityGPSSurvey.Finish();
                    MainActivity.AppActivity.SmartPoleManager.SetCurrentInstrument(ResourceIds.GetInt(264821) != 0);
                }
            }

            // ResetStartActivity runs after Finish, so the SmartPole manager is cleared only once
            // this screen is closing.
            Finish();

            MainActivity.AppActivity.SmartPoleManager.ResetStartActivity();
        }

        /// <summary>
        /// Evento OpenBatteryActivity
        /// Prólogo: evento que abre la pantalla de las baterias si se pulsa..
        /// </summary>
        /// <param name="sender">Objeto</param>
        /// <param name="e">argumentos del evento</param>
        private void OpenBatteryActivity(object sender, EventArgs e)
        {
            surveyContext.LineWorkManager.ResetSelectStartPoint();
            var intent = new Intent(this, typeof(TPSBatteryActivity));
            StartActivity(intent);
        }

        /// <summary>
        /// Evento OnCodeSelected
        /// Prólogo: evento que controla cuando se pulsa el botón del código y el usuario está eligiendo un código de la lista..
        /// </summary>
        /// <param name="sender">Objeto</param>
        /// <param name="e">argumentos del evento</param>
        private void OnCodeSelected(object sender, EventArgs e)
        {
            // When a code was chosen from the list it is stored with its library data; when the
            // text was typed freely, the code text alone is applied to the linework.
            if (codesInputPanel.SurveyCodeSelected != null)
            {
                StorePointCode(ResourceIds.GetInt(264825) != 0, ResourceIds.GetInt(264829) != 0);
            }
            else
            {
                surveyContext.LineWorkManager.ChangeCode((SurveyCodeType)ResourceIds.GetInt(264833), codesInputPanel.EditComponent.Text, surveyContext.CadConfig.LayerPoints, EntityLayer.DefaultColor, ResourceIds.GetInt(264837) != 0, ResourceIds.GetInt(264841) != 0);
            }

            // The SmartPole manager always receives the raw text from the box, even when it is
            // empty.
            MainActivity.AppActivity.SmartPoleManager.PointCode = codesInputPanel.EditComponent.Text;
        }

        /// <summary>
        /// Procedimiento StorePointCode
        /// Prólogo: procedimiento que gestiona los cambios de etiqueta,descripción y color 
        ///          que hay que hacer si se pulsa el boton de código
        /// </summary>
        /// <param name="loadDataCode">Indica si hay que añadir el código a la lista cuando no existe.</param>
        /// <param name="genLine">Indica si hay que ejecutar la etiqueta para dibujar líneas</param>
        private void StorePointCode(bool loadDataCode, bool genLine)
        {
            string point_desc = "";
            int layer;       /// Indica la capa obtenido del fichero de codigos
            short symbol;      /// Símbolo asociado al código                 
            short color;       /// Color asociado al código                   
            SurveyCodeType code_type; /// Tipo de código: punto o línea              
            float symbolSize;
            bool show_message = ResourceIds.GetInt(264845) != 0;

            string new_code = codesInputPanel.EditComponent.Text.Trim();

            // An empty code returns the point to the default layer, colour, symbol and size, and
            // no linework is changed.
            if (new_code.Length == 0)
            {
                topoPoint.PointDesc = "";
                topoPoint.LayerIndex = surveyContext.CadConfig.LayerPoints;
                topoPoint.ColorIndex = EntityLayer.DefaultColor;
                topoPoint.PointSymbol = (short)ResourceIds.GetInt(264849);
                topoPoint.SymbolSize = ResourceIds.GetSingle(264853);

                return;
            }

            /*comprobación del existencia del código*/
            for (int pos = ResourceIds.GetInt(264857); pos < ResourceIds.GetInt(264993); pos += ResourceIds.GetInt(264989))
            {
                /*obtiene desc, capa etc. del código*/
                if (surveyContext.CodeLibrary.GetCodeData(new_code, out point_desc, out layer, out symbol, out color, out code_type, out symbolSize))
                {
                    topoPoint.PointDesc = point_desc;
                    topoPoint.LayerIndex = layer;
                    topoPoint.ColorIndex = color;
                    topoPoint.PointSymbol = symbol;
                    topoPoint.SymbolSize = symbolSize;

                    if (genLine == false)
                    {
                        break;
                    }

                    // A line code with no linework yet gets its linework created. When auto save
                    // is on and no linework command is active, the change is left for the user to
                    // confirm through the message below.
                    if (code_type == (SurveyCodeType)ResourceIds.GetInt(264861))
                    {
                        bool currentCodeExist = surveyContext.LineWorkManager.FindLinework(new_code) != null;

                        if (currentCodeExist == false)
                        {
                            // The flag passed here is true only when there is no update timer,
                            // because it compares the timer check against a constant.
                            surveyContext.LineWorkManager.ChangeCode(code_type, new_code, layer, color, (updateTimer == null ? 1 : 0) == ResourceIds.GetInt(264865), ResourceIds.GetInt(264869) != 0);
                            break;
                        }

                        if (isAutoSave == true)
                        {
                            if (surveyContext.LineWorkManager.LineworksCommandActive == false)
                            {
                                show_message = ResourceIds.GetInt(264873) != 0;
                                break;
                            }
                        }

                        surveyContext.LineWorkManager.ChangeCode(code_type, new_code, layer, color, (updateTimer == null ? 1 : 0) == ResourceIds.GetInt(264877), ResourceIds.GetInt(264881) != 0);
                        break;
                    }
                    else if (code_type == SurveyCodeType.Point)
                    {
                        // Point-type codes, and the other code types below, only switch the
                        // drawing command when the linework is not already of the matching measure
                        // type, so an active command is not restarted.
                        if (surveyContext.LineWorkManager.Type != LineworkType.None)
                        {
                            surveyContext.LineWorkManager.SetDrawingCommand((LineworkType)ResourceIds.GetInt(264885));
                        }

                        break;
                    }

                    if (code_type == (SurveyCodeType)ResourceIds.GetInt(264889))
                    {
                        if (surveyContext.LineWorkManager.Type != (LineworkType)ResourceIds.GetInt(264893))
                        {
                            surveyContext.LineWorkManager.SetDrawingCommand((LineworkType)ResourceIds.GetInt(264897));
                        }

                        break;
                    }

                    if (code_type == (SurveyCodeType)ResourceIds.GetInt(264901))
                    {
                        if (surveyContext.LineWorkManager.Type != (LineworkType)ResourceIds.GetInt(264905))
                        {
                            surveyContext.LineWorkManager.SetDrawingCommand((LineworkType)ResourceIds.GetInt(264909));
                        }

                        break;
                    }

                    if (code_type == (SurveyCodeType)ResourceIds.GetInt(264913))
                    {
                        if (surveyContext.LineWorkManager.Type != (LineworkType)ResourceIds.GetInt(264917))
                        {
                            surveyContext.LineWorkManager.SetDrawingCommand((LineworkType)ResourceIds.GetInt(264921));
                        }

                        break;
                    }

                    if (code_type == (SurveyCodeType)ResourceIds.GetInt(264925))
                    {
                        if (surveyContext.LineWorkManager.Type != (LineworkType)ResourceIds.GetInt(264929))
                        {
                            surveyContext.LineWorkManager.SetDrawingCommand((LineworkType)ResourceIds.GetInt(264933));
                        }

                        break;
                    }

                    if (code_type == (SurveyCodeType)ResourceIds.GetInt(264937))
                    {
                        if (surveyContext.LineWorkManager.Type != (LineworkType)ResourceIds.GetInt(264941))
                        {
                            surveyContext.LineWorkManager.SetDrawingCommand((LineworkType)ResourceIds.GetInt(264945));
                        }

                        break;
                    }

                    if (code_type == (SurveyCodeType)ResourceIds.GetInt(264949))
                    {
                        if (surveyContext.LineWorkManager.Type != (LineworkType)ResourceIds.GetInt(264953))
                        {
                            surveyContext.LineWorkManager.SetDrawingCommand((LineworkType)ResourceIds.GetInt(264957));
                        }

                        break;
                    }

                    /*y salimos del bucle*/

                    break;
                }

                if (loadDataCode == true)
                {
                    /*enviamos el nuevo código a la lista*/
                    var register_code = new SurveyCode();

                    register_code.Code = new_code;
                    register_code.Description = new_code;
                    register_code.Type = (SurveyCodeType)ResourceIds.GetInt(264961);

                    surveyContext.CodeLibrary.CodesList.Add(register_code);

                    // loadDataCode is changed so that the code is added to the list once and the
                    // next pass does not add it again.
                    loadDataCode = ResourceIds.GetInt(264965) != 0;
                }
                else
                {
                    /*no existe el código, así que cargamos los valores iniciales para un código nuevo*/
                    topoPoint.PointDesc = "";
                    topoPoint.LayerIndex = surveyContext.CadConfig.LayerPoints;
                    topoPoint.ColorIndex = EntityLayer.DefaultColor;
                    topoPoint.PointSymbol = (short)ResourceIds.GetInt(264969);
                    topoPoint.SymbolSize = ResourceIds.GetSingle(264973);

                    surveyContext.LineWorkManager.ChangeCode((SurveyCodeType)ResourceIds.GetInt(264977), "", surveyContext.CadConfig.LayerPoints, EntityLayer.DefaultColor, ResourceIds.GetInt(264981) != 0, ResourceIds.GetInt(264985) != 0);

                    break;
                }
            }

            // The question is asked only under auto save. The user's answer is handled in
            // OnCodeMessageResult, which reads the box again rather than using this code.
            if (show_message == true && isAutoSave == true)
            {
                MIRITIA.Messages.MessageInformationYesNo(this, messages[ResourceIds.GetInt(264997)], messages[ResourceIds.GetInt(265001)] + Common.CR + messages[ResourceIds.GetInt(265005)],
                    OnCodeMessageResult);
            }
        }

        /// <summary>
        /// Returns the library description for the code, or default_val when the code is not in the
        /// library.
        /// </summary>
        private string GetCodeDescription(string code, string default_val)
        {
            string point_desc = "";
            int layer;       /// Indica la capa obtenido del fichero de codigos
            short symbol;      /// Símbolo asociado al código                 
            short color;       /// Color asociado al código                   
            SurveyCodeType code_type; /// Tipo de código: punto o línea              
            float symbolSize;

            if (surveyContext.CodeLibrary.GetCodeData(code, out point_desc, out layer, out symbol, out color, out code_type, out symbolSize))
            {
                return point_desc;
            }

            return default_val;
        }

        /// <summary>
        /// Procedimiento OnCodeMessageResult
        /// Prólogo: aplica el código introducido según la respuesta del usuario al mensaje.
        /// </summary>
        /// <param name="result">Botón pulsado en el mensaje</param>
        private void OnCodeMessageResult(MIRITIA.Messages.DialogButton result)
        {
            string point_desc = "";
            int layer;       /// Indica la capa obtenido del fichero de codigos
            short symbol;      /// Símbolo asociado al código                 
            short color;       /// Color asociado al código                   
            SurveyCodeType code_type; /// Tipo de código: punto o línea              
            float symbolSize;

            string new_code = codesInputPanel.EditComponent.Text.Trim();

            // Nothing happens when the code is no longer in the library by the time the user
            // answers. The button the user pressed decides the last argument.
            if (surveyContext.CodeLibrary.GetCodeData(new_code, out point_desc, out layer, out symbol, out color, out code_type, out symbolSize))
            {
                surveyContext.LineWorkManager.ChangeCode(code_type, new_code, layer, color, (updateTimer == null ? 1 : 0) == ResourceIds.GetInt(265009), (int)result == ResourceIds.GetInt(265013));
            }
        }

        /// <summary>
        /// Procedimiento Evento OnMeasureAfterQuickCode
        /// Prólogo: evento que lanza una medida tras elegir un código, si así está configurado
        /// </summary>
        /// <param name="sender">Objeto</param>
        /// <param name="e">argumentos del evento</param>
        private void OnMeasureAfterQuickCode(object sender, EventArgs e)
        {
            // A measurement is started only when the survey setting asks for one after a quick
            // code.
            if (surveyContext.SurveyConfig.MeasureAfterQuickCode == true)
            {
                BeginMeasurement(ResourceIds.GetInt(265017) != 0);
            }
        }

        /// <summary>
        /// Procedimiento Evento OnPollTimerElapsed
        /// Prólogo: Evento para refrescar la ventana si se trata de un instrumento TS.
        /// </summary>
        /// <param name="sender">Objeto</param>
        /// <param name="e">argumentos del evento</param>
        private void OnPollTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Ticks that arrive after the screen has started finishing are ignored, so no UI work
            // is posted to an activity that is closing.
            if (isFinishing == true)
            {
                return;
            }

            // Timer ticks arrive on a pool thread; the screen update has to be posted to the UI
            // thread.
            RunOnUiThread(OnUpdateTick);
        }

        private void BeginPolling()
        {
            // Guarded on the timer state, so a second call while polling is already running does
            // not restart the instrument or GPS polling.
            if (updateTimer.Enabled == false)
            {
                updateTimer.Start();
                tpsInstrument.StartPolling();

                SetImageButtonEnabled(ResourceIds.GetInt(265021) != 0);

                if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware == true)
                {
                    MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StartPolling((GPSPollingRequest)ResourceIds.GetInt(265025));
                }
            }
        }

        /// <summary>
        /// Procedimiento EndPolling
        /// Prólogo: se encarga de anular la llamada al hilo que actualiza la posición y la detención inmediata de medidas,
        ///          tanto propias como las de los periféricos.
        /// </summary>
        /// <param name="stop_gps">Indica si hay que detener también las medidas del GPS</param>
        private void EndPolling(bool stop_gps)
        {
            SetImageButtonEnabled(ResourceIds.GetInt(265029) != 0);

            // Spins with no wait until isHeightLocked is cleared elsewhere, so the timer and
            // instrument are only stopped after that work ends. If it is never cleared, this call
            // blocks its thread for good.
            while (isHeightLocked == true)
            {

            }

            // The timer is stopped before instrument polling, so no tick runs against an
            // instrument that is no longer polled. OnPollTimerElapsed also drops ticks once the
            // activity is finishing.
            updateTimer.Stop();
            tpsInstrument.StopPolling();

            if (stop_gps == true)
            {
                if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware == true)
                {
                    MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StopPolling();
                }
            }
        }

        /// <summary>
        /// Procedimiento ShowTargetDialog
        /// Prólogo: lanza el comando de búsqueda de prismas del instrumento.
        /// </summary>
        private void ShowTargetDialog()
        {
            // The GPS setting is copied to the instrument just before the search dialog opens, so
            // the search uses the current SmartPole choice.
            tpsInstrument.UseGPSforFindPrism = MainActivity.AppActivity.SmartPoleManager.UseGPSforFindPrism;
            tpsInstrument.ShowFinTargetDialog(this, AppBar.Title);
        }

        /// <summary>
        /// Procedimiento QueueAngleUpdate
        /// Prólogo: guarda los ángulos y la distancia medidos y refresca la pantalla en el hilo de la interfaz.
        /// </summary>
        /// <param name="hz_angle">Grados de angulo horizontal</param>
        /// <param name="v_angle">Grados de angulo vertical</param>
        /// <param name="slope_distance">Distancia inclinada</param>
        private void QueueAngleUpdate(double hz_angle, double v_angle, XDouble slope_distance)
        {
            // Readings are only stored and shown while currentState is zero; in any other state
            // they are dropped and the values already on screen stay.
            if (currentState == 0)
            {
                horizontalAngle = hz_angle;
                verticalAngle = v_angle;
                distance = slope_distance;

                base.RunOnUiThread(RefreshOptions);
            }
        }

        /// <summary>
        /// Procedimiento RefreshDisplay
        /// Prólogo: dibuja la posición actual y la línea de dirección tomadas por el instrumento.
        /// </summary>
        private void RefreshDisplay()
        {
            if ((int)tpsInstrument.GetEDMMode() == ResourceIds.GetInt(265033))
            {
                // In this EDM mode, while a measurement runs with follow on, only the target
                // position relative to the station is shown and the direction-line redraw below is
                // skipped.
                if (tpsInstrument.IsMeasuring == true && gpsFollowEnabled == true)
                {
                    /// muestra la posición del target respecto a la estación
                    cadView.ShowCurrentPositionFromReference(topoPoint.PointPosition.X, topoPoint.PointPosition.Y, ResourceIds.GetDouble(265037), ResourceIds.GetInt(265045) != 0, ResourceIds.GetInt(265049) != 0, surveyContext.TpsConfig.StationPos.X, surveyContext.TpsConfig.StationPos.Y);

                    return;
                }
            }

            // A pending regen forces a redraw even when the angles have not moved.
            if (HasAngleChanged() == true || surveyContext.LineWorkManager.NeedRegen)
            {
                bool need_repaint = cadView.BeginDrawSelected();

                // The last angles are saved before drawing, so the next HasAngleChanged call
                // compares against what is now on screen.
                lastHorizontalAngle = tpsInstrument.CurrentHA;
                lastVerticalAngle = tpsInstrument.CurrentVA;
                // The station correction angle is added to the raw horizontal reading before the
                // direction line is drawn from the station position.
                double hz_angle = tpsInstrument.CurrentHA.Value + surveyContext.TpsConfig.CorrectionAngle;

                cadView.DrawDirectionLine(surveyContext.TpsConfig.StationPos.X, surveyContext.TpsConfig.StationPos.Y,
                    hz_angle, ResourceIds.GetDouble(265053));

                // The single current point is drawn only when follow is on and no linework is
                // active; otherwise the current linework is drawn instead.
                if (gpsFollowEnabled == true && surveyContext.LineWorkManager.LineworksActive == false)
                {
                    cadView.DrawCurrentTopoPoint(topoPoint.PointPosition.X, topoPoint.PointPosition.Y);
                }
                else
                {
                    surveyContext.LineWorkManager.DrawCurrentLineWork();
                }

                // EndDrawSelected is called only when BeginDrawSelected returned true, so each
                // begin and end stay paired.
                if (need_repaint == true)
                {
                    cadView.EndDrawSelected();
                }

            }
        }

        /// <summary>
        /// Función HasAngleChanged
        /// Prólogo: indica si ha habido variación en los ángulos desde la última lectura
        /// </summary>
        private bool HasAngleChanged()
        {
            // A change in whether a reading exists counts as a change even when the numbers are
            // equal, so an angle that appears or goes away always triggers a redraw. Otherwise
            // only a difference larger than the threshold counts, which keeps small jitter from
            // causing redraws.
            return (lastHorizontalAngle.IsValue != tpsInstrument.CurrentHA.IsValue || (Math.Abs(lastHorizontalAngle.Value - tpsInstrument.CurrentHA.Value) > ResourceIds.GetDouble(265061)))
            || (lastVerticalAngle.IsValue != tpsInstrument.CurrentVA.IsValue || (Math.Abs(lastVerticalAngle.Value - tpsInstrument.CurrentVA.Value) > ResourceIds.GetDouble(265069)));

        }

        /// <summary>
        /// Procedimiento HideDirection
        /// Prólogo: oculta la línea de dirección
        /// </summary>
        private void HideDirection()
        {
            cadView.HideDirectionLine();
        }
    }
}
