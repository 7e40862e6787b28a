/*
 * Records a staked-out point and runs the live measurement loop for the reference-line stakeout
 * activity. SaveStakeoutPoint writes three linked records to the project database: a topo point, a
 * TPS fieldbook measurement and a stakeout report entry. It also inserts each record into the
 * in-memory lists of AppState.LineProcessor and may then close the activity with a result.
 * UpdateMeasurement runs on each poll timer tick and turns instrument angles and slope distance
 * into currentPosition, keeping the readings in importedValueA, endDistance and heightOffset.
 * MeasureTask fills the same three fields from a background instrument read, and SaveStakeoutPoint
 * later writes those fields as the raw observation.
 */
namespace XPAD.Stakeout
{
    using System;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Widget;
    using Android.OS;
    using Android.App;
    using Android.Content;
    using Android.Content.Res;
    using Android.Views;
    using Android.Hardware;
    using Android.Media;

    using MIRITIA.Components.UI;
    using MIRITIA.Core;
    using MIRITIA.Instruments;
    using MIRITIA.Instruments.TPS;

    using XPAD;
    using XPAD.Survey;

    using Surveying;

    public partial class TPSReferenceLine : BaseActivity,
                                    ToolBar.IOnBarListener,
                                    ISensorEventListener
    {

        /// <summary>
        /// The topo point is built and saved first because its name, code, description, position
        /// and DataFlags are then copied into the fieldbook record and the stakeout report. Angles
        /// and distance are not read fresh here: they come from the fields last set by
        /// UpdateMeasurement or MeasureTask.
        /// </summary>
        private void SaveStakeoutPoint(string sName, string sCode, string sDesc, bool bUsePointPos,
                               int colorBack, short sPointType, short sSymbol, float sSize)
        {

            // An empty name lets GetStoreNames supply both name and description, which replaces
            // any sDesc passed in. sName is dereferenced here, so it must not be null.
            if (sName.Length == 0)
            {
                GetStoreNames(out sName, out sDesc);
            }

            TTopoPoint ePoint = new TTopoPoint();
            ePoint.PointName = sName;
            ePoint.PointCode = sCode;
            ePoint.PointDesc = sDesc;
            // XYZData follows isEdmActive. When it is false, no coordinates from currentPosition
            // are copied and the point keeps whatever position its constructor gives it.
            ePoint.XYZData = isEdmActive;
            if (isEdmActive)
            {
                ePoint.PointPosition = currentPosition;
            }
            ePoint.GPSData = ResourceIds.GetInt(7752) != 0;
            ePoint.PointType = (TPointType)ResourceIds.GetInt(7756);


            // Styling is applied only when bUsePointPos is true; otherwise the point keeps its
            // defaults. The mapping is as written: colorBack goes to LayerIndex, sSymbol to
            // ColorIndex and sPointType to PointSymbol, so callers must pass values in that order.
            if (bUsePointPos)
            {
                ePoint.LayerIndex = colorBack;
                ePoint.ColorIndex = sSymbol;
                ePoint.PointSymbol = sPointType;
                ePoint.SymbolSize = sSize;
            }

            ePoint.SaveWithSound(AppState.ProjectDatabase);

            AppState.LineProcessor.TopoPoints.Insert(ResourceIds.GetInt(7764), ePoint);


            // The fieldbook record stores the raw observation together with the station setup in
            // force when the point is saved: station ID, name, position, instrument height and
            // correction angle. It also stores the target settings: prism height, reflector type,
            // prism constant and aim mode.
            FieldbookMeasureTPS RawData = new FieldbookMeasureTPS();
            RawData.LayerIndex = AppState.ProjectFile.LayerMeasures;
            RawData.AzimutCorr = AppState.StationSetup.CorrectionAngle;
            RawData.Refraction = instrument.TPSProfile.TPSSettings.RefractionSfericity;
            // These take importedValueA, endDistance and heightOffset. UpdateMeasurement fills
            // them from the polar horizontal angle, the current vertical angle and the last slope
            // distance, so whatever those fields currently hold is what gets recorded.
            RawData.HorizAngle = importedValueA;
            RawData.VertAngle = endDistance;
            RawData.SlopeDist = heightOffset;
            RawData.InstrumentHeight = AppState.StationSetup.InstrumHeight;
            RawData.StationID = AppState.StationSetup.StationID;
            RawData.StationName = AppState.StationSetup.StationName;
            RawData.StationPos = AppState.StationSetup.StationPos;
            RawData.PointName = ePoint.PointName;
            RawData.PointCode = ePoint.PointCode;
            RawData.PointDesc = ePoint.PointDesc;
            RawData.PointPos = ePoint.PointPosition;
            RawData.PointID = ePoint.DataFlags;
            RawData.PrismHeight = (float)GetTargetHeight();
            RawData.ReflectorType = instrument.TPSProfile.TPSSettings.ReflectorType;
            RawData.MeasureMode = (TPSMeasureMode)ResourceIds.GetInt(7768);
            RawData.TPSModelID = (short)instrument.TPSProfile.IDInstrument;
            RawData.TargetModelID = (short)TPSUtilities.GetPrismType(instrument.TPSProfile);
            RawData.PrismConstant = TPSUtilities.TargetConstant(instrument);
            RawData.PrismAimMode = TPSUtilities.PrismAimMode(instrument);
            // PPM comes from TraverseCalculator.ComputeGradeTerm, using the refraction/sphericity
            // setting and the survey's average elevation and scale factor.
            RawData.PPM = TraverseCalculator.ComputeGradeTerm(ResourceIds.GetInt(7772) != 0, instrument.TPSProfile.TPSSettings.RefractionSfericity,
                                              AppState.SurveySettings2.AverageElevation, AppState.SurveySettings2.ScaleFactor);

            RawData.Save(AppState.ProjectDatabase);

            AppState.LineProcessor.Fieldbook.Insert(ResourceIds.GetInt(7776), RawData);

            AppState.Formatting.CurrentLayerMeasure.CurrentSerieName = ePoint.PointName;
            StakeoutData regData = new StakeoutData();
            // The report type is chosen by comparing stakeoutType with three configured values. If
            // none of them matches, ReportDataType keeps the StakeoutData default.
            if ((int)stakeoutType == ResourceIds.GetInt(7780))
            {
                regData.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(7784);
            }
            else if ((int)stakeoutType == ResourceIds.GetInt(7788))
            {
                regData.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(7792);
            }

            else if ((int)stakeoutType == ResourceIds.GetInt(7796))
            {
                regData.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(7800);
            }

            regData.StakedPoint = ePoint.PointName;
            regData.StakedPosition = ePoint.PointPosition;
            // northingDelta.Value is read directly, so northingDelta must hold a value whenever a
            // point is saved.
            regData.StakedOffset = easting;
            regData.StakedStation = northingDelta.Value;
            regData.TargetPosition = referencePoint;
            regData.Save(AppState.ProjectDatabase, (uint)ResourceIds.GetInt(7804));

            AppState.LineProcessor.StakeoutReport.Insert(ResourceIds.GetInt(7808), regData);

            // After saving, the panel state is changed and isInitialized is reset. In two stakeout
            // modes the activity then returns a result to its caller and finishes.
            SetPanelState(ResourceIds.GetInt(7812));

            isInitialized = ResourceIds.GetInt(7816) != 0;

            if ((int)stakeoutMode == ResourceIds.GetInt(7820)
                || (int)stakeoutMode == ResourceIds.GetInt(7824))
            {
                SetResult((Result)ResourceIds.GetInt(7828));
                Finish();
            }
        }


        /// <summary>
        /// The toast is created inside RunOnUiThread, so callers on any thread can use this method.
        /// It is built on the application context rather than the activity.
        /// </summary>
        private void ShowToast(string strMessage)
        {
            RunOnUiThread(delegate
            {
                MIRITIA.Core.Toast.MakeText(Android.App.Application.Context, strMessage, (ToastLength)ResourceIds.GetInt(350759)).Show();
            });
        }

        /// <summary>
        /// Runs on each poll timer tick. It adds the timer interval to elapsedTime and refreshes the
        /// instrument readings only once the accumulated time reaches UpdateFrequency. The bubble
        /// is updated on every tick.
        /// </summary>
        private void UpdateMeasurement()
        {
            // isVisible works as a one-shot flag: on the first tick after it is set, it is cleared
            // and the target position is shown if the CAD view is visible.
            if (isVisible)
            {
                isVisible = ResourceIds.GetInt(7832) != 0;

                if (cadView.Visibility == ViewStates.Visible)
                    ShowTargetPosition(ResourceIds.GetInt(7836) != 0);
            }

            // Example: with a 250 ms interval and an UpdateFrequency of 1000, the instrument is
            // read on every fourth tick, and elapsedTime is then reset.
            elapsedTime += (int)pollTimer.Interval;

            // If UpdateFrequency is not above the configured threshold, the instrument read, the
            // position computation and the loading bar step are all skipped.
            if (instrument.TPSProfile.TPSSettings.UpdateFrequency > ResourceIds.GetInt(7840))
            {
                if (elapsedTime >= instrument.TPSProfile.TPSSettings.UpdateFrequency)
                {
                    elapsedTime = ResourceIds.GetInt(7844);

                    tpsPanel.Update(ResourceIds.GetInt(7848) != 0);

                    XDouble HA = instrument.CurrentHA;

                    if (HA.IsValue)
                    {
                        // bSkipThread depends on whether the instrument is measuring only under
                        // one vertical-angle setting, with EDM active and one panel state. In
                        // every other case it takes a fixed configured value. When it is true, the
                        // stored importedValueA is used as the horizontal angle instead of the
                        // live reading.
                        bool bSkipThread = (((int)instrument.TPSProfile.TPSSettings.VerticalAngle == ResourceIds.GetInt(7852))
                                            && isEdmActive
                                            && (panelState == ResourceIds.GetInt(7856)))
                                           ? ((instrument.IsMeasuring ? 1 : 0) == ResourceIds.GetInt(7860))
                                           : (ResourceIds.GetInt(7864) != 0);

                        if (instrument.IsMeasuring || bSkipThread)
                        {
                            double LastHA = bSkipThread ? importedValueA : instrument.CurrentHA.Value;

                            // A position is computed only when the last slope distance holds a
                            // value. If ComputeCurvePoint returns false, the stored readings, the
                            // offset and the display all stay unchanged.
                            if (instrument.LastSD.IsValue)
                            {
                                XYZPoint InstrumPos = AppState.StationSetup.StationPos;
                                double InstrumHeight = AppState.StationSetup.InstrumHeight;
                                double TargetHeight = GetTargetHeight();
                                double HzPolar = LastHA;
                                double CorrectionAngle = AppState.StationSetup.CorrectionAngle;
                                double VerticalAngle = instrument.CurrentVA.Value;
                                double MeasuredSD = instrument.LastSD.Value;

                                if (TraverseCalculator.ComputeCurvePoint(
                                    InstrumPos, InstrumHeight, TargetHeight, HzPolar, CorrectionAngle, VerticalAngle, MeasuredSD,
                                    ResourceIds.GetInt(7868) != 0, AppState.SurveySettings2.AverageElevation, AppState.SurveySettings2.ScaleFactor, instrument.TPSProfile.TPSSettings.RefractionSfericity,
                                    out currentPosition))
                                {
                                    // On success, the readings are stored for SaveStakeoutPoint.
                                    // ComputeReferenceOffset must run before RefreshDisplay so
                                    // that the display shows offsets from the new position.
                                    isEdmActive = ResourceIds.GetInt(7872) != 0;
                                    importedValueA = HzPolar;
                                    endDistance = instrument.CurrentVA.Value;
                                    heightOffset = instrument.LastSD;
                                    elevationDelta = instrument.CurrentHA.Value;

                                    ComputeReferenceOffset();
                                    RefreshDisplay(ResourceIds.GetInt(7876) != 0);

                                    coordsView.Update(currentPosition);
                                }
                            }
                        }
                        else
                        {
                            // While the instrument is not measuring, the coordinate view is
                            // refreshed without a new position.
                            coordsView.Update();
                        }

                        drawPosition(ResourceIds.GetInt(7880) != 0);
                    }
                    else
                    {
                        // Without a valid horizontal angle, the position marker is hidden instead
                        // of drawn.
                        hidePosition();
                    }

                    // The modulo wraps the progress value, so the bar cycles for as long as it
                    // stays visible.
                    if (loadingBar.Visibility == ViewStates.Visible)
                       loadingBar.Progress = (loadingBar.Progress + ResourceIds.GetInt(7884)) % ResourceIds.GetInt(7888);
                }
            }
            // The bubble is refreshed on every tick, independent of elapsedTime. This happens only
            // when the bubble view exists and electronic bubble checking is enabled.
            if (bubbleView != null &&
                AppState.SurveySettings2.CheckEBubble)
            {
                float xPos = 0;
                float yPos = 0;

                bool bIsVisible = m_BubblePos.GetCurrentBubblePosition(out xPos, out yPos);

                bubbleView.Update(bIsVisible, xPos, yPos);
            }
            // The new value depends only on the previous value of isAutoRecording and a configured
            // value.
            isAutoRecording = (isAutoRecording ? 1 : 0) == ResourceIds.GetInt(7892);
        }

        /// <summary>
        /// The calibration screen is started for a result, so the request code identifies its reply
        /// when the activity returns.
        /// </summary>
        private void StartBubbleCalibrate()
        {
            isCompleted = ResourceIds.GetInt(7896) != 0;

            Intent InfoIntent = new Intent(this, typeof(BubbleCalibrate));

            StartActivityForResult(InfoIntent, ResourceIds.GetInt(7900));
        }

        /// <summary>
        /// In landscape, the target description goes on the confirm button and the target height on
        /// the cancel button. In portrait, both go on the confirm button, separated by Common.CR.
        /// </summary>
        private void UpdateTargetLabels()
        {
            int prismTypeResId;

            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                confirmButton.Text = TPSUtilities.GetTargetDesc(instrument.TPSProfile, ResourceIds.GetInt(7904) != 0);
                cancelButton.Text = StringTable.GetString2(1498) + AppState.Formatting.FormatHeight(GetTargetHeight());
            }
            else
            {
                confirmButton.Text = TPSUtilities.GetTargetDesc(instrument.TPSProfile, ResourceIds.GetInt(7916) != 0) + Common.CR + labelTexts[ResourceIds.GetInt(7928)] + StringTable.GetString2(435) + AppState.Formatting.FormatHeight(GetTargetHeight());
            }

            // The icon starts from a default and is replaced according to the reflector type. For
            // one reflector type it depends instead on the IR target's prism type, where two prism
            // types share one icon.
            prismTypeResId = ResourceIds.GetInt(7940);

            if ((int)instrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(7944))
            {
                if ((int)instrument.TPSProfile.TargetIR.PrismType == ResourceIds.GetInt(7948))
                {
                    prismTypeResId = ResourceIds.GetInt(7952);
                }
                else if ((int)instrument.TPSProfile.TargetIR.PrismType == ResourceIds.GetInt(7956))
                {
                    prismTypeResId = ResourceIds.GetInt(7960);
                }
                else if (((int)instrument.TPSProfile.TargetIR.PrismType == ResourceIds.GetInt(7964)) ||
                    ((int)instrument.TPSProfile.TargetIR.PrismType == ResourceIds.GetInt(7968)))
                {
                    prismTypeResId = ResourceIds.GetInt(7972);
                }
                else if ((int)instrument.TPSProfile.TargetIR.PrismType == ResourceIds.GetInt(7976))
                {
                    prismTypeResId = ResourceIds.GetInt(7980);
                }
                else
                {
                    prismTypeResId = ResourceIds.GetInt(7984);
                }
            }
            else if ((int)instrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(7988))
            {
                prismTypeResId = ResourceIds.GetInt(7992);
            }
            else if ((int)instrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(7996))
            {
                prismTypeResId = ResourceIds.GetInt(8000);
            }
            else if ((int)instrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(8004))
            {
                prismTypeResId = ResourceIds.GetInt(8008);
            }

            // The icon is set as the left compound drawable, but only when it differs from a
            // configured value; otherwise the button keeps its current drawables.
            if (prismTypeResId != ResourceIds.GetInt(8012))
            {
                confirmButton.SetCompoundDrawablesWithIntrinsicBounds(prismTypeResId, ResourceIds.GetInt(8016), ResourceIds.GetInt(8020), ResourceIds.GetInt(8024));
            }
        }

        /// <summary>
        /// OnPreExecute runs on the UI thread and sets the panel state before the background read
        /// starts.
        /// </summary>
        private class MeasureTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
        {
            private TPSReferenceLine owner;

            public MeasureTask(TPSReferenceLine parent)
            {
                owner = parent;
            }

            protected override void OnPreExecute()
            {
                owner.SetPanelState(ResourceIds.GetInt(8036));
            }

            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                try
                {
                    // ReadTPSData writes its out parameters straight into the owner's
                    // importedValueA, endDistance and heightOffset. Those fields are therefore
                    // changed from the background thread.
                    if (owner.instrument.ReadTPSData(ResourceIds.GetInt(8040) != 0, ResourceIds.GetInt(8044) != 0,
                        out owner.importedValueA, out owner.endDistance, out owner.heightOffset))
                    {
                        return (ResourceIds.GetInt(8048) != 0);
                    }
                    return (ResourceIds.GetInt(8052) != 0);
                }
                catch
                {
                    // Any exception from the instrument read is swallowed and turned into a
                    // configured result, so OnPostExecute still runs.
                    return (ResourceIds.GetInt(8056) != 0);
                }
            }

            protected override void OnPostExecute(bool result)
            {
                // OnPostExecute runs on the UI thread and does nothing if the activity is
                // finishing or closing. In one EDM mode it returns without acting; otherwise a
                // successful read calls RunMeasurement and a failed one resets the panel state.
                if ((owner != null) && (!owner.IsFinishing))
                {
                    if (!owner.isClosing)
                    {
                        if ((int)owner.instrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(8060))
                        {
                            return;
                        }
                        else if (result == true)
                        {
                            owner.RunMeasurement(ResourceIds.GetInt(8064) != 0);
                        }
                        else
                        {
                            owner.SetPanelState(ResourceIds.GetInt(8068));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These delegate types match the shapes of hidePosition() and the bool-taking
        /// drawPosition.
        /// </summary>
        private delegate void HidePositionHandler();

        private delegate void DrawPointHandler(bool bDrawCurrentPoint);
    }
}
