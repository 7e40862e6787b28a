/*
 * Drives GPS data recording and the periodic refresh of the survey screen. StartSurveyLogging and
 * StopSurveyLogging run RunStartLogging and RunStopLogging inside a waiting-dialog task. Both
 * pause the NMEA stream around receiver file logging, restore it afterwards, add a note to the
 * survey fieldbook and recompute EpochCount. Per-point logging opens and closes only inside an
 * open file log. Timer, antenna, collaboration and button callbacks wrap their work in closures
 * posted with RunOnUiThread, and UpdateSurveyTick keeps selectedIndex and elapsedIntervalMs
 * between calls to stagger panel updates and area checks.
 */
using System;
using System.Timers;
using System.Collections.Generic;

using Android.Content;
using Android.OS;
using Android.App;
using Android.Hardware;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Cad;
using MIRITIA.Dialogs;
using MIRITIA.Collaborative;
using MIRITIA.XDoButton;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.Instruments.GPS;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using Surveying;
namespace XPAD.Survey
{
  public partial class GPSSurvey : BaseActivity, IOnBarListener, ISensorEventListener
  {
    // Avvia la registrazione GPS su file
    void StartSurveyLogging()
    {
      // The task shows a waiting dialog while RunStartLogging works and hands its bool result to
      // OnStartLoggingCompleted; RunStartLogging does not read the string argument.
      WaitingDialogTask task = new WaitingDialogTask(this, labels[ConstantTable.GetInt(146685)], labels[ConstantTable.GetInt(146689)], RunStartLogging, OnStartLoggingCompleted);
      task.Execute("");
    }
    // Interrompe la registrazione GPS su file
    void StopSurveyLogging()
    {
      // No completion callback is passed, so the stop outcome is not reported; RunStopLogging
      // writes its own fieldbook note instead.
      WaitingDialogTask task = new WaitingDialogTask(this, labels[ConstantTable.GetInt(146701)], labels[ConstantTable.GetInt(146705)], RunStopLogging, null);
      task.Execute("");
    }

    // Avvia la registrazione del file GPS
    bool RunStartLogging(WaitingDialogTaskUpdateMessage message, params Java.Lang.String[] param)
    {
      // The returned flag tells whether the NMEA stream was running, and therefore whether it must
      // be restored at the end.
      bool nmeaFlow = gpsReceiver.PauseNMEAlog();
      // Any open file log is closed first, so StartFileLogging begins from a stopped state.
      gpsReceiver.StopFileLogging();
      // The post-processing flag in the receiver profile is set from the constant table before
      // logging starts; RunStopLogging sets it again from a separate entry.
      gpsReceiver.GPSProfile.GPSSettings.LogDataPP = ConstantTable.GetInt(146717) != 0;

      bool hasErrors;

      // The first argument is true only when the current survey mode equals the mode read from the
      // constant table; failure comes back through hasErrors.
      gpsReceiver.StartFileLogging(
        (int)surveyMode == ConstantTable.GetInt(146721),
        surveyContext.SurveyConfig.LogFile,
        out hasErrors);
      // NMEA output is restored whether or not logging failed, so the live position feed resumes
      // in both cases.
      if (nmeaFlow)
      {
        gpsReceiver.RestoreNMEAlog();
      }

      // The result comes from one of two constant-table entries, one for the error path and one
      // for success; OnStartLoggingCompleted receives it as ok.
      if (hasErrors)
        return ConstantTable.GetInt(146725) != 0;
      return ConstantTable.GetInt(146729) != 0;
    }

    // Esito dell'avvio della registrazione GPS
    void OnStartLoggingCompleted(bool ok)
    {
      if (ok)
      {
        // The note records the log file and its rate; EpochCount then follows the post-processing
        // epoch rule at the receiver's update frequency.
        WriteLogFileNote(surveyContext.SurveyConfig.LogFile, surveyContext.SurveyConfig.LoggingRate);
        EpochCount = surveyContext.SurveyConfig.EpochsPPCount(gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency);

        // In the matching survey mode, a successful start goes straight into
        // RetryOccupationMeasure and returns.
        if ((int)surveyMode == ConstantTable.GetInt(146733))
        {
          RetryOccupationMeasure();
          return;
        }
      }
      else
      {
        // When the receiver has error text, it is appended after a blank-line separator; otherwise
        // only the generic label is shown.
        string text = gpsReceiver.LastErrorMessage;

        if (!String.IsNullOrWhiteSpace(text))
          Messages.MessageWarningOK(this, MainActivity.APP_NAME, labels[ConstantTable.GetInt(146737)] + Common.CRCR + text);
        else
          Messages.MessageWarningOK(this, MainActivity.APP_NAME, labels[ConstantTable.GetInt(146741)]);

        // In the matching survey mode, a failed start restarts the measure with a flag read from
        // the constant table.
        if ((int)surveyMode == ConstantTable.GetInt(146745))
        {
          RestartMeasure(ConstantTable.GetInt(146749) != 0);
        }
      }
    }

    // Interrompe la registrazione del file GPS
    bool RunStopLogging(WaitingDialogTaskUpdateMessage message, params Java.Lang.String[] param)
    {
      // This uses the same pause-and-restore bracket as RunStartLogging, so point and file logging
      // stop while NMEA output is held.
      bool nmeaFlow = gpsReceiver.PauseNMEAlog();
      // An open point log is aborted before the file log closes, since TryStartPointLogging only
      // starts point logging while IsFileLogging holds.
      if (gpsReceiver.IsPointLogging)
      {
        // Forzatura uscita pplog
        gpsReceiver.AbortPointLogging();
      }
      if (gpsReceiver.IsFileLogging)
      {
        // Forzatura uscita filelog
        gpsReceiver.StopFileLogging();
        // The end note is written only when a file log was open, so a second stop adds no
        // duplicate note.
        WriteLogNote(surveyContext.SurveyConfig.LogFile);
      }
      if (nmeaFlow)
      {
        gpsReceiver.RestoreNMEAlog();
      }
      // These settings are reset even when nothing was logging. EpochCount switches from the
      // EpochsPPCount rule to the plain EpochsCount rule.
      gpsReceiver.GPSProfile.GPSSettings.LogDataPP = ConstantTable.GetInt(146753) != 0;
      
      EpochCount = surveyContext.SurveyConfig.EpochsCount(gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency);

      return ConstantTable.GetInt(146757) != 0;
    }

    /// <summary>
    /// Adds a start-of-log note. logType holds the logging rate: three rate codes map to fixed
    /// rounded values from the constant table, and any other rate is multiplied by a constant
    /// factor. The result is placed after the file name in the note text.
    /// </summary>
    void WriteLogFileNote(string fileName, short logType)
    {
      FieldbookNote fn = new FieldbookNote();
      fn.NoteType = (FieldbookNoteType)ConstantTable.GetInt(146761);

      if (logType == ConstantTable.GetInt(146765))
      {
        logType = (short)Math.Round(ConstantTable.GetDouble(146769));
      }
      else if (logType == ConstantTable.GetInt(146777))
      {
        logType = (short)Math.Round(ConstantTable.GetDouble(146781));
      }
      else if (logType == ConstantTable.GetInt(146789))
      {
        logType = (short)Math.Round(ConstantTable.GetDouble(146793));
      }
      else
      {
        logType = (short)(logType * ConstantTable.GetInt(146801));
      }
      fn.Note = StringLookup.GetString2(3099) + fileName + StringLookup.GetString2(3172) + logType.ToString() + StringLookup.GetString2(3185);
      fn.Save(surveyContext.Database);
      // The note is saved to the database first, then inserted into the survey fieldbook at a
      // position read from the constant table.
      surveyContext.Survey.Fieldbook.Insert(ConstantTable.GetInt(146829), fn);

    }

    /// <summary>
    /// Adds the end-of-log note carrying the file name, in the same save-then-insert order as
    /// WriteLogFileNote.
    /// </summary>
    void WriteLogNote(string fileName)
    {
      FieldbookNote fn = new FieldbookNote();
      fn.NoteType = (FieldbookNoteType)ConstantTable.GetInt(146833);

      fn.Note = StringLookup.GetString2(3194) + fileName;

      fn.Save(surveyContext.Database);
      surveyContext.Survey.Fieldbook.Insert(ConstantTable.GetInt(146837), fn);
    }

    /// <summary>
    /// Starts logging for the point named in the input field. Without an open file log it starts
    /// nothing and returns a default flag from the constant table. An existing point log is aborted
    /// first, so at most one runs at a time.
    /// </summary>
    bool TryStartPointLogging(short heightAnt)
    {
      bool ret = ConstantTable.GetInt(146841) != 0;
      if (gpsReceiver.IsFileLogging)
      {
        if (gpsReceiver.IsPointLogging)
          gpsReceiver.AbortPointLogging();
        ret = gpsReceiver.StartPointLogging(pointNameInput.EditComponent.Text, heightAnt, gpsReceiver.GPSData.AntennaHeight);
      }
      return ret;
    }

    /// <summary>
    /// With abort set, AbortPointLogging is called and StopPointLogging is skipped. Otherwise the
    /// log stops with the current point name and antenna height. Nothing happens when no point log
    /// is open.
    /// </summary>
    void FinishPointLogging(bool abort)
    {
      if (gpsReceiver.IsPointLogging)
      {
        if (abort)
        {
          gpsReceiver.AbortPointLogging();
          return;
        }
        gpsReceiver.StopPointLogging(pointNameInput.EditComponent.Text, gpsReceiver.GPSData.AntennaHeight);
      }
    }

    // Imposta l'intervallo per il controllo della coordinata in base alla localizzazione
    void UpdateLocalizationState()
    {
      // elapsedIntervalMs gets one of two start values. The first applies only when the area check
      // is enabled, a horizontal localization exists and the survey mode matches; otherwise the
      // second is used. UpdateSurveyTick checks the area only on ticks where this counter is zero.
      if (surveyContext.SurveyConfig.CheckLocalizationArea)
      {
        if (surveyContext.GpsStore.HasHorizontalLocalization() && (int)surveyContext.GpsStore.SurveyMode == ConstantTable.GetInt(146845))
        {
          elapsedIntervalMs = ConstantTable.GetInt(146849);
          return;
        }
      }
      elapsedIntervalMs = ConstantTable.GetInt(146853);
    }

    // Mostra un messaggio nel thread della UI
    void ShowMessageOnUiThread(string message)
    {
      // RunOnUiThread takes a parameterless action, so the text travels to the UI thread inside a
      // closure object.
      ShowMessageClosure closure = new ShowMessageClosure();
      closure.text = message;
      RunOnUiThread(closure.ShowToast);
    }

    // Esegue periodicamente il blocco di istruzioni 
    private void OnLocatorPollTimerElapsed(object sender, ElapsedEventArgs e)
    {
      // A new LocatorPollTask is built on every elapsed event instead of reusing one.
      LocatorPollTask task = new LocatorPollTask(this);
      task.Execute("");
    }

    private void OnAntennaHeightChanged(double height)
    {
      // The new height value is ignored; the quality check rereads the current state on the UI
      // thread.
      RunOnUiThread(ValidateSurveyQuality);
    }

    public void ForceMeasureWithLocator(Messages.DialogButton button)
    {
      // Only the dialog button matching the constant-table value applies the quality-control
      // settings; other buttons do nothing.
      if ((int)button == ConstantTable.GetInt(146865))
      {
        Action showMethod = () =>
        {
          ApplyControlQualitySettings();
        };
        RunOnUiThread(showMethod);
      }
    }

    private void OnTextMessageReceived(Collaborative_TextMessage message, long timestamp)
    {
      MessageAlert closure = new MessageAlert();
      closure.message = message;
      closure.survey = this;
      RunOnUiThread(closure.PlayAlertIfOtherUser);
    }

    private void OpenLiveView(object sender, EventArgs e)
    {
      // The text-message handler is detached before the live view opens, so alerts are not played
      // meanwhile; nothing here attaches it again.
      Collaboration.OnReceiveMessage -= OnTextMessageReceived;
      Intent liveIntent = new Intent(this, typeof(dlgXLive));
      liveIntent.PutExtra(StringLookup.GetString2(696), (short)ConstantTable.GetInt(146869)).PutExtra(StringLookup.GetString2(3788), (short)ConstantTable.GetInt(146873));
      StartActivityForResult(liveIntent, liveViewRequestCode);
    }

    private void OnTopoPointReceived(Collaborative_TopoPoint point, long timestamp)
    {
      PointMessageClosure closure = new PointMessageClosure();
      closure.TopoMessage = point;
      closure.TimeToken = timestamp;
      closure.Owner = this;
      RunOnUiThread(closure.HandlePointMessage);
    }

    private void OnUserPositionReceived(Collaborative_UserPos user, long timestamp)
    {
      UserPosUpdateClosure closure = new UserPosUpdateClosure();
      closure.UserPosition = user;
      closure.Owner = this;
      RunOnUiThread(closure.StoreUserPosition);
    }

    void StartBackgroundTask()
    {
      new HistoryLoadTask(this).Execute(new Java.Lang.String[ConstantTable.GetInt(146877)]);
    }

    /// <summary>
    /// Draws collaborating users' last known positions. An entry whose token is above the
    /// constant-table threshold is drawn only if it is younger than a limit in minutes and a
    /// horizontal localization can transform it. Older entries have their token overwritten with a
    /// constant-table value.
    /// </summary>
    void DrawRemotePositions()
    {
      short position;

      foreach (KeyValuePair<string, Collaborative_UserPos> user in remotePositions)
      {
        if (user.Value.TimeToken > ConstantTable.GetInt(146881))
        {
          var time = DateTime.Now;
          // The age is the difference between the local clock and the token converted from a Unix
          // timestamp.
          var diff = time.Subtract(Collaboration.UnixTimeStampToDateTime(user.Value.TimeToken));

          if (diff.TotalMinutes < ConstantTable.GetInt(146885))
          {

            if (surveyContext.GpsStore.HasHorizontalLocalization())
            {
              // Forward maps the user's latitude, longitude and height to local coordinates; when
              // it fails, that user is skipped without a message.
              if (surveyContext.GpsStore.Forward(user.Value.Lat, user.Value.Lon, user.Value.Height, out double lat, out double lon, out XDouble localCoord))
              {
                //Draw point
                position = (short)ConstantTable.GetInt(146889);
                cadView.DrawTopoPoint(lat, lon, localCoord.Value, user.Value.UserID, "", localCoord, (short)ConstantTable.GetInt(146893), (short)ConstantTable.GetInt(146897), (short)ConstantTable.GetInt(146901), (short)ConstantTable.GetInt(146905), (DrawingMode)ConstantTable.GetInt(146909), (TopoPointType)ConstantTable.GetInt(146913), ConstantTable.GetInt(146917) != 0, ref position, null);
              }
            }

          }
          else
          {
            user.Value.TimeToken = ConstantTable.GetInt(146921);
          }
        }

      }
    }

    private void OnSurveyButtonClick(XDoButton button)
    {
      RunSurveyAction(button.GPS_SurveyActions.Click);
    }

    private void OnSurveyButtonDoubleClick(XDoButton button)
    {
      RunSurveyAction(button.GPS_SurveyActions.DoubleClick);
    }

    private void OnSurveyButtonHold(XDoButton button)
    {
      RunSurveyAction(button.GPS_SurveyActions.Hold);
    }

    // Esegue l'azione associata al pulsante nel thread della UI
    void RunSurveyAction(int action)
    {
      // Click, double-click and hold all end here with the action id mapped on the button, and the
      // command runs on the UI thread through the closure.
      ButtonActionClosure closure = new ButtonActionClosure();
      closure.CommandId = action;
      closure.Owner = this;
      RunOnUiThread(closure.HandleCommand);
    }

    // Aggiorna pannelli, posizione e bolla elettronica ad ogni ciclo del timer
    void UpdateSurveyTick()
    {
      // isCollaborating is set from one constant-table entry at the start of the tick and from
      // another at the end, bracketing the tick's work.
      isCollaborating = ConstantTable.GetInt(146925) != 0;
      // Panels and position refresh only on ticks where selectedIndex is zero; the index advances
      // each tick and wraps at a constant limit.
      if (selectedIndex == 0)
      {
        gpsPanel.Update();
        if (gpsReceiver.GPSData.GetPosition(out GPSPosition gpsPosition, out bool coordinateOK, out XYZPoint computedCoordinate))
        {
          // The heading adds the stored direction offset to the receiver's direction.
          double direction = gpsReceiver.GPSData.Direction + surveyContext.GpsStore.DirectionOffset;
          gpsPositionHandler(gpsPosition, coordinateOK, computedCoordinate, direction);
          // The area warning is recomputed only on ticks where the counter is zero.
          if (elapsedIntervalMs == 0)
          {
            coordsPanel.CoordinatesWarning = (surveyContext.IsOutsideArea(computedCoordinate) ? 1 : 0) == ConstantTable.GetInt(146929);
          }
          // Once past the lower bound, the counter grows by the timer interval each tick and is
          // set back when it reaches the upper bound. For example, with a 1000 ms interval, a
          // counter at 2000 becomes 3000 on the next tick.
          if (elapsedIntervalMs >= ConstantTable.GetInt(146933))
          {
            elapsedIntervalMs += (int)pollTimer.Interval;
            if (elapsedIntervalMs >= ConstantTable.GetInt(146937))
            {
              elapsedIntervalMs = ConstantTable.GetInt(146941);
            }
          }
          coordsPanel.Update(gpsPosition, coordinateOK, computedCoordinate);
        }
        else
        {
          // Without a position, the map state is refreshed and the coordinate panel is cleared.
          mapState();
          coordsPanel.NoCoords();
        }
      }
      // The bubble updates on every tick regardless of selectedIndex, as long as a bubble view
      // exists and the check is enabled.
      if (bubbleView != null && surveyContext.SurveyConfig.CheckEBubble)
      {
        float bubbleX, bubbleY, bubbleAngle;
        bool bubbleLevel;
        bool hasBubble = gpsReceiver.GPSData.BubblePosition.GetCurrentBubblePosition(out bubbleX, out bubbleY, out bubbleAngle, out bubbleLevel);
        bubbleView.Update(hasBubble, bubbleX, bubbleY, bubbleAngle, bubbleLevel);
      }
      // KeepAlive runs on every tick, since this method has no early return.
      gpsReceiver.KeepAlive();
      selectedIndex += ConstantTable.GetInt(146961);
      if (selectedIndex >= ConstantTable.GetInt(146965))
      {
        selectedIndex = ConstantTable.GetInt(146969);
      }
      isCollaborating = ConstantTable.GetInt(146973) != 0;
    }

    void StartGPSPolling()
    {
      MainActivity.AppActivity.StartFirstGPSPolling(this, null);
    }

    // Apre la calibrazione della bolla elettronica se richiesta dai sensori
    void StartSensorCalibrationIfNeeded()
    {
      // calibrationPending is set before the sensor-mode check, so it changes even when no
      // calibration dialog opens; the dialog's result comes back under calibrateRequestCode.
      calibrationPending = ConstantTable.GetInt(146977) != 0;
      if ((int)MainActivity.AppActivity.Document.GpsSettings.SensorsMode == ConstantTable.GetInt(146981))
      {
        var eBubbledlg = new Intent(this, typeof(BubbleCalibrate));
        this.StartActivityForResult(eBubbledlg, calibrateRequestCode);
      }
    }
  }
}
