/*
 * Drives the measuring cycle of a GPS survey screen: it starts, restarts and stops receiver
 * measurement, and turns each polled position into progress and point-saving decisions.
 * ProcessMeasurement is called with a seconds count. While measuring in continuous recording, it
 * compares the latest position with a reference and decides whether a new point is due, using
 * elapsed time, 2D distance, 3D distance or antenna stillness. HandleStopRequest, RestartMeasure
 * and BeginMeasure move the shared flags isMeasuring, isHeadingLocked and antennaStationary, and
 * the receiver, between states. ConfirmLocalSystem, ResetPendingSystem and DoCreateLocalSystem all
 * end in SavePoint, choosing its arguments from whether a horizontal localization exists and
 * whether askLocalSystem is set.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using Surveying;


namespace XPAD.Survey
{
    public partial class GPSSurvey : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, Android.Hardware.ISensorEventListener
    {
        /// <summary>
        /// Resets the cycle after a measurement. Depending on surveyMode, it either finishes point
        /// and survey logging, or reapplies quality limits, polls the reference base and finishes
        /// point logging. It then resets survey state and isMeasuring, and may save the point.
        /// </summary>
        void RestartMeasure(bool setdefaultcontrol)
        {
            // Measurement is halted before either branch runs, so logging is finished and limits
            // are changed with the receiver not measuring.
            gpsReceiver.GPSData.StopMeasure();

            if ((int)surveyMode == ResourceIds.GetInt(145469))
            {
                FinishPointLogging(setdefaultcontrol);
                StopSurveyLogging();
            }
            else
            {
                // RMS, DOP, satellite, EBubble and fixed-position checks are pushed again from the
                // current config, so the next measurement uses whatever limits are set now.
                gpsReceiver.GPSData.SetControlQuality(
                    surveyContext.SurveyConfig.CheckRMS,
                    surveyContext.SurveyConfig.HRMSMax,
                    surveyContext.SurveyConfig.VRMSMax,
                    surveyContext.SurveyConfig.CheckDOP,
                    surveyContext.SurveyConfig.DOPMax,
                    surveyContext.SurveyConfig.CheckSatellites,
                    (int)surveyContext.SurveyConfig.SatellitesMin,
                    surveyContext.SurveyConfig.CheckEBubble,
                    surveyContext.SurveyConfig.SensorsMode,
                    surveyContext.SurveyConfig.EBubbleMaxErr,
                    surveyContext.SurveyConfig.CheckFixedPosition);
                gpsReceiver.PollingReferenceBase(ResourceIds.GetInt(145473) != 0);
                FinishPointLogging(setdefaultcontrol);
            }

            ApplySurveyState(ResourceIds.GetInt(145477) != 0);
            isMeasuring = ResourceIds.GetInt(145481) != 0;


            // A point is saved only when the caller did not ask for the default control and
            // surveyMode matches; otherwise the restart just resets state.
            if (!setdefaultcontrol && (int)surveyMode == ResourceIds.GetInt(145485))
            {
                holdFix = ResourceIds.GetInt(145489) != 0;
                // Same test as ConfirmLocalSystem, but no dialog is shown: askLocalSystem is
                // overwritten first, then SavePoint gets its own pair of flags.
                if (!surveyContext.GpsStore.HasHorizontalLocalization() && askLocalSystem)
                {
                    askLocalSystem = ResourceIds.GetInt(145493) != 0;
                    SavePoint(ResourceIds.GetInt(145497) != 0, ResourceIds.GetInt(145501) != 0);
                }
                else
                {
                    SavePoint(ResourceIds.GetInt(145505) != 0, ResourceIds.GetInt(145509) != 0);
                }
            }
        }

        /// <summary>
        /// Has three paths: while measuring it evaluates the auto-save rules, during timed point
        /// logging it counts down, and otherwise it just shows secs.
        /// </summary>
        void ProcessMeasurement(short secs)
        {
            // Para añadir automáticamente un punto si se ha desplazado lo suficiente la antena

            if (isMeasuring)
            {
                MIRITIA.Core.GPSPosition lastgpspoint;
                int count;
                MIRITIA.Core.XYZPoint last3dpoint;
                bool ishomolog;


                // Besides the returned count, MeasurePosition gives the latest geographic
                // position, the ishomolog flag and the matching XYZ point. Nothing happens until
                // the count passes a threshold.
                count = gpsReceiver.GPSData.MeasurePosition(out lastgpspoint, out ishomolog, out last3dpoint);
                if (count > ResourceIds.GetInt(145513))
                {
                    if (continuousRecording)
                    {
                        double dist2d, dist3d, dh;
                        if (!ishomolog)
                        {
                            double dx, dy;
                            // Longitude and latitude differences are scaled by ResourceIds factors
                            // into planar components. The height difference is added by
                            // Pythagoras, e.g. dist2d 3 and dh 4 give dist3d 5.
                            dx = (lastgpspoint.Longitude - averagePosition.Longitude) * ResourceIds.GetDouble(145517);
                            dy = (lastgpspoint.Latitude - averagePosition.Latitude) * ResourceIds.GetDouble(145525);
                            dist2d = Math.Sqrt(dx * dx + dy * dy);
                            dh = (lastgpspoint.Height - averagePosition.Height);
                            dist3d = Math.Sqrt(dist2d * dist2d + dh * dh);
                        }
                        else
                        {
                            // When ishomolog is set, distances come straight from the XYZ points.
                            // Z.Value is read on both the new and the reference point, so each
                            // must carry a Z value here.
                            dist2d = Math.Sqrt((last3dpoint.X - averagePoint.X) * (last3dpoint.X - averagePoint.X) +
                                (last3dpoint.Y - averagePoint.Y) * (last3dpoint.Y - averagePoint.Y));
                            dh = last3dpoint.Z.Value - averagePoint.Z.Value;
                            dist3d = Math.Sqrt(dist2d * dist2d + dh * dh);
                        }

                        DateTime now = new DateTime(DateTime.Now.Ticks);
                        // Ticks are divided by a ResourceIds factor so that ticksnow is in the
                        // same unit as lastTicks and the scaled config times it is compared with.
                        long ticksnow = (long)(now.Ticks / ResourceIds.GetDouble(145533));
                        bool newMeasure = ResourceIds.GetInt(145541) != 0;
                        int percent = ResourceIds.GetInt(145545);
                        if (surveyContext.SurveyConfig.AutoMode == TSurveyAutoMode.sam_EveryTime)
                        {
                            // Intervalo de tiempo
                            long timediff = ticksnow - lastTicks;
                            // timediff2 is how far the elapsed time exceeds the scaled EveryTime
                            // interval. On a new point, lastTicks is set back by that overshoot,
                            // so the next interval counts from when this one was due. For example,
                            // with a scaled interval of 10 and 12 elapsed, lastTicks becomes now
                            // minus 2.
                            long timediff2 = timediff - (int)(surveyContext.SurveyConfig.EveryTime * ResourceIds.GetSingle(145549));
                            if (timediff2 >= ResourceIds.GetInt(145553))
                            {
                                newMeasure = ResourceIds.GetInt(145557) != 0;
                                lastTicks = (long)(DateTime.Now.Ticks / ResourceIds.GetDouble(145561)) - timediff2;
                            }
                            else
                            {
                                newMeasure = ResourceIds.GetInt(145569) != 0;
                            }
                            // Progress is the elapsed share of the scaled interval, times a
                            // ResourceIds factor.
                            percent = (int)((timediff * ResourceIds.GetDouble(145573)) / (surveyContext.SurveyConfig.EveryTime * ResourceIds.GetSingle(145581)));
                        }
                        else if ((int)surveyContext.SurveyConfig.AutoMode == ResourceIds.GetInt(145585))
                        {
                            // Distancia 2D
                            newMeasure = (dist2d >= surveyContext.SurveyConfig.EveryDist2D ? 0 : 1) == ResourceIds.GetInt(145589);
                            // Progress is the share of EveryDist2D covered since the reference
                            // position, times a ResourceIds factor; the 3D branch below does the
                            // same with EveryDist3D.
                            percent = (int)((dist2d * ResourceIds.GetDouble(145593)) / surveyContext.SurveyConfig.EveryDist2D);
                        }
                        else if ((int)surveyContext.SurveyConfig.AutoMode == ResourceIds.GetInt(145601))
                        {
                            // Distancia 3D
                            newMeasure = (dist3d >= surveyContext.SurveyConfig.EveryDist3D ? 0 : 1) == ResourceIds.GetInt(145605);
                            percent = (int)((dist3d * ResourceIds.GetDouble(145609)) / surveyContext.SurveyConfig.EveryDist3D);
                        }
                        else if ((int)surveyContext.SurveyConfig.AutoMode == ResourceIds.GetInt(145617))
                        {
                            // In this mode, movement beyond MaxAntennaMov restarts the stillness
                            // timer from now. The StopTime check below only runs while
                            // antennaStationary is false.
                            if (dist2d > surveyContext.SurveyConfig.MaxAntennaMov)
                            {
                                lastTicks = ticksnow;
                                percent = ResourceIds.GetInt(145621);
                                antennaStationary = ResourceIds.GetInt(145625) != 0;
                            }
                            else
                            {
                                if (!antennaStationary)
                                {
                                    long ticksdiff = ticksnow - lastTicks;
                                    // A point becomes due once the antenna has stayed within
                                    // MaxAntennaMov for longer than the scaled StopTime. Until
                                    // then, progress shows how much of StopTime has passed.
                                    if (ticksdiff > surveyContext.SurveyConfig.StopTime * ResourceIds.GetSingle(145629))
                                    {
                                        newMeasure = ResourceIds.GetInt(145633) != 0;
                                        lastTicks = (long)(DateTime.Now.Ticks / ResourceIds.GetDouble(145637));
                                        percent = ResourceIds.GetInt(145645);
                                        antennaStationary = ResourceIds.GetInt(145649) != 0;
                                    }
                                    else
                                    {
                                        percent = (int)((ticksdiff * ResourceIds.GetDouble(145653)) / (surveyContext.SurveyConfig.StopTime * ResourceIds.GetSingle(145661)));
                                    }
                                }
                            }
                            // Only this mode replaces the reference here. As a result, dist2d
                            // measures movement between consecutive readings, not distance from a
                            // saved point.
                            averagePosition = lastgpspoint;
                            averagePoint = last3dpoint;
                        }


                        // The progress bar is set for every auto mode, including when no point is
                        // due.
                        progressBar.Progress = percent;

                        // When a point is due, the latest reading is kept as previousPosition and
                        // previousXyz together with its ishomolog flag. isHeadingLocked is also
                        // set, and HandleStopRequest checks it before anything else.
                        if (newMeasure)
                        {
                            isHeadingLocked = ResourceIds.GetInt(145665) != 0;
                            previousPosition = lastgpspoint;
                            isSyncing = ishomolog;
                            previousXyz = last3dpoint;
                        }
                    }
                    else
                    {
                        // Outside continuous recording, every reading past the count threshold
                        // becomes the previous one. The timer and antennaStationary are reset so
                        // auto-mode timing starts from this reading.
                        previousPosition = lastgpspoint;
                        isSyncing = ishomolog;
                        previousXyz = last3dpoint;
                        isHeadingLocked = ResourceIds.GetInt(145669) != 0;
                        lastTicks = (long)(DateTime.Now.Ticks / ResourceIds.GetDouble(145673));
                        antennaStationary = ResourceIds.GetInt(145681) != 0;
                    }
                }
            }
            else if ((int)surveyMode == ResourceIds.GetInt(145685))
            {
                // During timed point logging, the bar counts down as Max minus the logged seconds.
                // On completion, measurement stops, a sound plays and the stop confirmation is
                // shown on the UI thread.
                if (gpsReceiver.IsPointLogging)
                {
                    progressBar.Progress = progressBar.Max - gpsReceiver.LoggingTimeSeconds();

                    RunOnUiThread(() =>
                    {
                        UpdateStatusText();
                    });

                    if (gpsReceiver.LoggingCompleted())
                    {
                        gpsReceiver.GPSData.StopMeasure();
                        MIRITIA.Core.Sound.PlaySound(MainActivity.AppActivity.RootSounds + StringTable.GetString2(2950));
                        RunOnUiThread(() =>
                        {
                            ConfirmStopMeasure();
                        });
                    }
                }
            }
            else
            {
                // The ProgressDisplay carries secs and this activity into the UI-thread callback
                // that updates the progress text.
                ProgressDisplay display = new ProgressDisplay();
                display.progress = secs;
                display.survey = this;
                progressBar.Progress = secs;
                RunOnUiThread(() =>
                {
                    display.UpdateProgressText();
                });
            }
        }

        /// <summary>
        /// Checks isMeasuring before isHeadingLocked. When not measuring, the view is reset; when
        /// the heading is locked, the flag is overwritten and the options are reapplied. Only when
        /// neither case applies does BeginMeasure run.
        /// </summary>
        void HandleStopRequest()
        {
            if (!isMeasuring)
            {
                RunOnUiThread(() =>
                {
                    ResetSurveyView();
                });
                return;
            }

            if (isHeadingLocked)
            {
                isHeadingLocked = ResourceIds.GetInt(145689) != 0;
                RunOnUiThread(() =>
                {
                    ApplySurveyOptions();
                });
                return;
            }

            BeginMeasure(ResourceIds.GetInt(145693) != 0);
        }

        /// <summary>
        /// Shows the yes/no question only when the store has no horizontal localization and
        /// askLocalSystem is set. The answer arrives in DoCreateLocalSystem; in every other case
        /// SavePoint is called directly.
        /// </summary>
        void ConfirmLocalSystem()
        {
            if (!surveyContext.GpsStore.HasHorizontalLocalization() && askLocalSystem)
            {
                MIRITIA.Messages.MessageInformationYesNo(this, "", labels[ResourceIds.GetInt(145713)], new MIRITIA.Messages.MessageProc(DoCreateLocalSystem));
            }
            else
            {
                SavePoint(ResourceIds.GetInt(145717) != 0, ResourceIds.GetInt(145721) != 0);
            }
        }

        /// <summary>
        /// Same condition as ConfirmLocalSystem but without a dialog, overwriting askLocalSystem
        /// before saving when the question was pending.
        /// </summary>
        void ResetPendingSystem()
        {
            if (!surveyContext.GpsStore.HasHorizontalLocalization() && askLocalSystem)
            {
                askLocalSystem = ResourceIds.GetInt(145725) != 0;
                SavePoint(ResourceIds.GetInt(145729) != 0, ResourceIds.GetInt(145733) != 0);
            }
            else
            {
                SavePoint(ResourceIds.GetInt(145737) != 0, ResourceIds.GetInt(145741) != 0);
            }
        }

        /// <summary>
        /// Dialog callback for ConfirmLocalSystem. askLocalSystem is overwritten whichever button
        /// was pressed, and the button only selects which SavePoint arguments are used.
        /// </summary>
        public void DoCreateLocalSystem(MIRITIA.Messages.DialogButton button)
        {
            askLocalSystem = ResourceIds.GetInt(145745) != 0;
            if ((int)button == ResourceIds.GetInt(145749))
            {
                SavePoint(ResourceIds.GetInt(145753) != 0, ResourceIds.GetInt(145757) != 0);
            }
            else
            {
                SavePoint(ResourceIds.GetInt(145761) != 0, ResourceIds.GetInt(145765) != 0);
            }
        }

        /// <summary>
        /// Acts only in one survey mode. It sets isHeadingLocked, optionally starts point logging
        /// with a ResourceIds duration, and then starts receiver measurement.
        /// </summary>
        void BeginMeasure(bool startLogging)
        {
            if ((int)surveyMode == ResourceIds.GetInt(145697))
            {
                isHeadingLocked = ResourceIds.GetInt(145701) != 0;
                if (startLogging)
                {
                    TryStartPointLogging((short)ResourceIds.GetInt(145705));
                }
                gpsReceiver.GPSData.StartMeasure(ResourceIds.GetInt(145709));
                float gdop = gpsReceiver.GetGDOP();
            }
        }
    }
}
