/*
 * Handles station-setup steps for a total-station (TPS) activity. It checks the datum-point count
 * and instrument status before opening automatic free-station settings, and opens the
 * survey-position screen with extras built from resource values. A point picked on that screen
 * comes back through OnSurveyPointSelected, which finishes setup, computes horizontal and
 * elevation sight angles to the point, and runs a positioning task while instrument polling is
 * paused. AddStationPoint looks for an existing pending measure with the same point name and may
 * then add the point and call FinishStationSetup. FinishStationSetup recomputes orientation into
 * AngleSum and AuxValue, can store measures in the fieldbook and write the corrected horizontal
 * angle to the instrument with bounded retries, and refreshes MultiBsFragment.
 */
using System;
using System.Linq;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Content;
using Android.Text;
using Android.Text.Method;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;

using MIRITIA;
using MIRITIA.Dialogs;
using MIRITIA.Core;
using MIRITIA.Instruments.TPS;
using MIRITIA.Components.UI;

using XPAD.Survey;
using Android.Views.InputMethods;
using Surveying;

namespace XPAD.TPS
{
    public partial class TPSStationSetup : MIRITIA.Components.UI.BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
    {
        #region menu event

        /// <summary>
        /// Nuova impostazione operazione di stazione libera
        /// </summary>
        private void CheckStationReady()
        {
            // The datum-point count is compared with a threshold read from ResourceIds; below it
            // only a warning is shown.
            if (StationContext.Survey.DatumPoints.Count >= ResourceIds.GetInt(291225))
            {
                // One instrument status value blocks the launch and shows a warning instead.
                if ((int)Instrument.CurrentStatus != ResourceIds.GetInt(291229))
                {
                    StartAutoFreeStationSettings();
                }
                else
                {
                    Messages.MessageWarningOK(this, Labels[ResourceIds.GetInt(291233)], Labels[ResourceIds.GetInt(291237)]);
                }
            }
            else
            {
                Messages.MessageWarningOK(this, Labels[ResourceIds.GetInt(291241)], Labels[ResourceIds.GetInt(291245)]);
            }
        }

        private void StartAutoFreeStationSettings()
        {
            Intent intent = new Intent(this, typeof(TPSAutoFreeStationSettings));
            // The launched activity's result returns through the activity-result callback under
            // this request code.
            StartActivityForResult(intent, ResourceIds.GetInt(291249));
        }

        private void StartSurveyPosition()
        {
            Intent intent = new Intent(this, typeof(TPSSurveyPos));
            // PutExtra returns the same Intent, so every local here refers to one intent; each
            // flag comes from a ResourceIds value compared with zero.
            Intent intentShowAngle = intent.PutExtra(StringTable.GetString2(5823), ResourceIds.GetInt(291253) != 0);
            Intent intentTitle = intent.PutExtra(StringTable.GetString2(10184), Labels[ResourceIds.GetInt(291257)]);
            Intent intentCorrectHeight = intent.PutExtra(StringTable.GetString2(6337), ResourceIds.GetInt(291261) != 0);
            // Combo position 0 sends the name of the selected topo point; any other position sends
            // a label instead.
            if (RemoteElevFragment.ComboInput.ComboComponent.SelectedItemPosition == 0)
            {
                Intent intentPointName = intent.PutExtra(StringTable.GetString2(6301), RemoteElevFragment.TopoPointInput.PointSelected.PointName);
            }
            else
            {
                Intent intentPointName = intent.PutExtra(StringTable.GetString2(6301), Labels[ResourceIds.GetInt(291265)]);
            }
            Intent intentMeasure = intent.PutExtra(StringTable.GetString2(10195), ResourceIds.GetInt(291269) != 0);
            Intent intentLoadExternalInstr = intent.PutExtra(StringTable.GetString2(6282), ResourceIds.GetInt(291273) != 0);
            Intent intentShowGDM = intent.PutExtra(StringTable.GetString2(6354), ResourceIds.GetInt(291277) != 0);
            Intent intentContinuous = intent.PutExtra(StringTable.GetString2(6371), ResourceIds.GetInt(291281) != 0);
            Intent intentShowTargettype = intent.PutExtra(StringTable.GetString2(10208), ResourceIds.GetInt(291285) != 0);
            Intent intentShowPtType = intent.PutExtra(StringTable.GetString2(61010), ResourceIds.GetInt(291289) != 0);
            // Writes the Z validity flag of the shared station position before launching, so every
            // other reader of StationContext sees the change.
            StationContext.TpsConfig.StationPos.Z.IsValue = ResourceIds.GetInt(291293) != 0;
            StartActivityForResult(intent, ResourceIds.GetInt(291297));
        }

        private void WarnNoStationPoints()
        {
            // The prompt appears only when no measures are pending; otherwise the method does
            // nothing.
            if (pendingMeasures.Count == 0)
            {
                Messages.MessageWarningOK(this, AppBar.Title, Labels[ResourceIds.GetInt(291301)], new Messages.MessageProc(OnEmptyListDialogClosed), ResourceIds.GetInt(291305) != 0);
            }
        }

        /// <summary>
        /// Runs when the warning dialog closes; only the button matching the resource value opens
        /// the survey-position screen.
        /// </summary>
        private void OnEmptyListDialogClosed(Messages.DialogButton button)
        {
            if ((int)button == ResourceIds.GetInt(291309))
            {
                // The title is a label followed by pendingMeasures.Count plus an offset from
                // ResourceIds, so it tracks how many measures are already pending.
                string title = string.Concat(Labels[ResourceIds.GetInt(291313)], (pendingMeasures.Count + ResourceIds.GetInt(291317)).ToString());
                // The callback is a static member set before launch, so a point chosen in
                // TPSSurveyPos returns through OnSurveyPointSelected; any earlier handler is
                // replaced.
                TPSSurveyPos.OnSelectPoint = new TPSSurveyPosOnSelectPoint(OnSurveyPointSelected);
                Intent intent = new Intent(this, typeof(TPSSurveyPos));
                // Unlike StartSurveyPosition, the angle flag here comes from DisplayOnly, the
                // point name is empty, and the current measureMode is passed as an int.
                Intent intentShowAngle = intent.PutExtra(StringTable.GetString2(5823), DisplayOnly);
                Intent intentTitle = intent.PutExtra(StringTable.GetString2(10184), title);
                Intent intentCorrectHeight = intent.PutExtra(StringTable.GetString2(6337), ResourceIds.GetInt(291321) != 0);
                Intent intentPointName = intent.PutExtra(StringTable.GetString2(6301), "");
                Intent intentLoadExternalInstr = intent.PutExtra(StringTable.GetString2(6282), ResourceIds.GetInt(291325) != 0);
                Intent intentShowGDM = intent.PutExtra(StringTable.GetString2(6354), ResourceIds.GetInt(291329) != 0);
                Intent intentMeasure = intent.PutExtra(StringTable.GetString2(10195), ResourceIds.GetInt(291333) != 0);
                Intent intentMeasureMode = intent.PutExtra(StringTable.GetString2(10270), (int)measureMode);
                Intent intentShowPtType = intent.PutExtra(StringTable.GetString2(61010), ResourceIds.GetInt(291337) != 0);
                StartActivityForResult(intent, ResourceIds.GetInt(291341));
            }
        }

        private void OnSurveyPointSelected(TTopoPoint pt)
        {
            // Nothing happens for a non-motorized instrument or when FinishStationSetup returns
            // false.
            if ((Instrument.IsMotorized))
            {
                if (FinishStationSetup(ResourceIds.GetInt(291345) != 0))
                {
                    if ((Instrument.TPSProfile.TPSSettings.RemoteControl))
                    {
                        // With remote control enabled, one lock status ends the method before any
                        // aiming.
                        if ((int)Instrument.CurrentLockStatus == ResourceIds.GetInt(291349))
                        {
                            return;
                        }
                    }

                    double HorizAngle;
                    XDouble ElevAngle;
                    // Angles run from the station position to the picked point, with AngleSum
                    // subtracted from the azimuth.
                    ComputeSightAngles(StationContext.TpsConfig.StationPos, pt.PointPosition, AngleSum, out HorizAngle, out ElevAngle);
                    bool activePolling = Instrument.PollingActive();
                    // activePolling records the earlier state so polling is restarted only if it
                    // was running.
                    Instrument.StopPolling();
                    // The task runs on its own thread, so polling is restarted when it completes,
                    // and only if it was active beforehand.
                    ProgressDialogTaskCompleteProc restorePolling = delegate (bool done) { if ((activePolling)) Instrument.StartPolling(); };
                    try
                    {
                        // A valid elevation sends both angles to the task, and the message label
                        // differs from the horizontal-only case.
                        if (ElevAngle.IsValue)
                        {
                            // RunPositioningTask receives the formatted angle strings as its
                            // arguments, and restorePolling runs when it finishes.
                            WaitingDialogTask wdt = new WaitingDialogTask(this, AppBar.Title, Labels[ResourceIds.GetInt(291353)], new WaitingDialogTaskMainProc(RunPositioningTask), restorePolling);
                            wdt.Execute(new Java.Lang.String(HorizAngle.ToString(StringTable.GetString2(15477))), new Java.Lang.String(ElevAngle.Value.ToString(StringTable.GetString2(15477))));
                        }
                        else
                        {
                            WaitingDialogTask wdt = new WaitingDialogTask(this, AppBar.Title, Labels[ResourceIds.GetInt(291369)], new WaitingDialogTaskMainProc(RunPositioningTask), restorePolling);
                            wdt.Execute(new Java.Lang.String(HorizAngle.ToString(StringTable.GetString2(15477))));
                        }
                    }
                    catch
                    {
                        // When creating or starting the task throws, no completion will run, so
                        // the polling state seen before aiming is restored here.
                        if ((activePolling)) Instrument.StartPolling();
                        // Rethrowing keeps the original exception after polling has been restored.
                        throw;
                    }
                }
            }
        }
        /// <summary>
        /// Computes horizontal angle as the planar azimuth from station to target minus
        /// _HorizAngleAdjust; elevation is computed only when both heights are known and the
        /// distance is large enough.
        /// </summary>
        private void ComputeSightAngles(MIRITIA.Core.XYZPoint stationPos, MIRITIA.Core.XYZPoint targetPos, double _HorizAngleAdjust, out double horizAngle, out MIRITIA.Core.XDouble elevAngle)
        {
            double dy, dx, fLat, fAzimut, fDist;

            // Versore works on X and Y only, so fDist is the horizontal distance and the heights
            // play no part here.
            MIRITIA.Core.Maths.Versore(stationPos.X, stationPos.Y, targetPos.X, targetPos.Y, out dy, out dx, out fLat, out fAzimut, out fDist);

            horizAngle = MIRITIA.Core.Maths.Versore2Azimut(dy, dx) - _HorizAngleAdjust;

            double targetHeight;

            // Target height follows the reflector type: tape target, RL target, or the IR target
            // for any other type.
            if ((int)Instrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(291381))
            {
                targetHeight = Instrument.TPSProfile.TargetTape.Height;
            }
            else if ((int)Instrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(291385))
            {
                targetHeight = Instrument.TPSProfile.TargetRL.Height;
            }
            else
            {
                targetHeight = Instrument.TPSProfile.TargetIR.Height;
            }

            // Without Z at either end, elevation gets the same fallback value and flag as a
            // too-short distance.
            if ((stationPos.Z.IsValue) && (targetPos.Z.IsValue))
            {
                // Distances not above the resource threshold skip the elevation formula and take
                // the fallback.
                if (fDist > ResourceIds.GetDouble(291389))
                {
                    // dx is reused for the height difference. For example, target Z 12.0, target
                    // height 1.5, station Z 10.0 and instrument height 1.5 give dx 2.0.
                    dx = targetPos.Z.Value + targetHeight - stationPos.Z.Value - StationContext.TpsConfig.InstrumHeight;
                    elevAngle.IsValue = ResourceIds.GetInt(291397) != 0;
                    // Atan2(dx, fDist) is the slope angle in radians; with dx 2.0 and fDist 100 it
                    // is about 0.02, and it is subtracted from a resource constant.
                    elevAngle.Value = ResourceIds.GetDouble(291401) - System.Math.Atan2(dx, fDist);
                }
                else
                {
                    elevAngle.IsValue = ResourceIds.GetInt(291409) != 0;
                    elevAngle.Value = ResourceIds.GetDouble(291413);
                }
            }
            else
            {
                elevAngle.IsValue = ResourceIds.GetInt(291409) != 0;
                elevAngle.Value = ResourceIds.GetDouble(291413);
            }
        }

        /// <summary>
        /// verificare se il punto non sia già compreso nella lista
        /// </summary>
        private void AddStationPoint(FieldbookMeasureTPS pt)
        {
            // A null measure is ignored.
            if (!(pt == null))
            {
                bool ok = ResourceIds.GetInt(291421) != 0;
                // Names are compared by exact string equality; the first match shows a warning and
                // stops the scan.
                foreach (FieldbookMeasureTPS fbpt in pendingMeasures)
                {
                    if ((fbpt.PointName == pt.PointName))
                    {
                        Messages.MessageWarningOK(
                            this,
                            AppBar.Title,
                            Labels[ResourceIds.GetInt(291429)] + MIRITIA.Core.Common.CRCR +
                                Labels[ResourceIds.GetInt(291433)]
                            );
                        ok = ResourceIds.GetInt(291437) != 0;
                        break;
                    }
                }
                // ok starts at one resource flag and is changed on a name match; the point is
                // added and setup recomputed only when ok is false here.
                if (!(ok))
                {
                    // FreeStationUseH is set before the point is added because FinishStationSetup
                    // checks it for each pending measure.
                    pt.FreeStationUseH = ResourceIds.GetInt(291445) != 0;
                    pendingMeasures.Add(pt);
                    FinishStationSetup(ResourceIds.GetInt(291449) != 0);
                }
            }
        }

        /// <summary>
        /// Returns whether orientation succeeded, then, when FromEmptyList and AdjustAngle hold,
        /// whether writing the horizontal angle to the instrument succeeded.
        /// </summary>
        internal bool FinishStationSetup(bool FromEmptyList)
        {
            bool result = ResourceIds.GetInt(291453) != 0;
            // AngleSum and AuxValue are reset before orientation is recomputed, so a failed run
            // does not reuse values from an earlier call.
            AngleSum = ResourceIds.GetDouble(291457);
            AuxValue.Reset();
            //
            if (CalculateOrientation())
            {
                // Bounds and step come from ResourceIds; only measures flagged FreeStationUseH are
                // changed, and only when FromEmptyList is set.
                for (int ii = ResourceIds.GetInt(291465); ii < pendingMeasures.Count; ii += ResourceIds.GetInt(291493))
                {
                    FieldbookMeasureTPS fbpt = pendingMeasures[ii];
                    if ((fbpt.FreeStationUseH))
                    {
                        if (FromEmptyList)
                        {
                            if ((AdjustAngle))
                            {
                                // The stored horizontal angle gets AngleSum added and is
                                // normalized by Maths.AdjustAngle, and AzimutCorr is reset.
                                fbpt.HorizAngle = Maths.AdjustAngle(fbpt.HorizAngle + AngleSum, (AngleType)ResourceIds.GetInt(291469));
                                fbpt.AzimutCorr = ResourceIds.GetDouble(291473);
                            }
                            fbpt.Backsight = ResourceIds.GetInt(291481) != 0;
                            fbpt.UseForTPSSetup = ResourceIds.GetInt(291485) != 0;
                            // Each changed measure is saved to the database and inserted into the
                            // fieldbook at a position read from ResourceIds.
                            fbpt.Save(StationContext.Database);
                            StationContext.Survey.Fieldbook.Insert(ResourceIds.GetInt(291489), fbpt);
                        }
                    }
                }
                result = ResourceIds.GetInt(291497) != 0;
            }
            //
            string msg;
            if (result)
            {
                // The message shows AngleSum and AuxValue formatted as angles, on separate lines.
                string[] msgArray = 
                {
                    Labels[ResourceIds.GetInt(291509)],
                    StringTable.GetString2(435),
                    StationContext.LineStore.FormatAngle(AngleSum),
                    MIRITIA.Core.Common.CR,
                    Labels[ResourceIds.GetInt(291529)],
                    StringTable.GetString2(435),
                    StationContext.LineStore.FormatAngle(AuxValue.Value)
                };
                msg = string.Concat(msgArray);
                MultiBsFragment.OKResultMessage(Labels[ResourceIds.GetInt(291541)], msg);
                if (FromEmptyList)
                {
                    if (AdjustAngle)
                    {
                        bool readOk = ResourceIds.GetInt(291545) != 0;
                        result = ResourceIds.GetInt(291549) != 0;
                        msg = "";
                        // In one lock status the target is unlocked before the angle is read.
                        if ((int)Instrument.CurrentLockStatus == ResourceIds.GetInt(291553))
                        {
                            bool unlockTarget = Instrument.UnlockTarget();
                        }
                        // The retry count comes from ResourceIds; each failed attempt adds a line
                        // to msg and waits before the next try.
                        for (int idProccount = ResourceIds.GetInt(291557); idProccount < ResourceIds.GetInt(291625); idProccount += ResourceIds.GetInt(291621))
                        {
                            readOk = ResourceIds.GetInt(291561) != 0;
                            double ha;
                            double za;
                            MIRITIA.Core.XDouble sd;

                            // A manual instrument profile uses the current HA without reading;
                            // other profiles read through ReadTPSData, and only ha is used.
                            if (((MIRITIA.Instruments.InstrumentProfile)Instrument.TPSProfile).IDInstrument == Instruments.InstrumentsProfiles.ID_TPS_MANUAL)
                            {
                                ha = Instrument.CurrentHA.Value;
                                readOk = ResourceIds.GetInt(291565) != 0;
                            }
                            else if (Instrument.ReadTPSData(ResourceIds.GetInt(291569) != 0, ResourceIds.GetInt(291573) != 0, out ha, out za, out sd))
                            {
                                readOk = ResourceIds.GetInt(291577) != 0;
                            }

                            if (readOk)
                            {
                                // The instrument is given the read angle plus AngleSum; on success
                                // AngleSum is reset because the correction now lives in the
                                // instrument, and the loop stops.
                                if (Instrument.SetHorizontalAngle(ha + AngleSum))
                                {
                                    AngleSum = ResourceIds.GetDouble(291581);
                                    result = ResourceIds.GetInt(291589) != 0;
                                    break;
                                }
                                else
                                {
                                    // A failed write adds the attempt number to the collected
                                    // message.
                                    msg = string.Concat(new string[] {
                                        msg,
                                        MIRITIA.Core.Common.CR,
                                        StringTable.GetString2(61088),
                                        idProccount.ToString(),
                                        StringTable.GetString2(2681)
                                    });
                                }
                            }
                            else
                            {
                                msg = msg + MIRITIA.Core.Common.CR + StringTable.GetString2(61139);
                            }
                            Thread.Sleep(ResourceIds.GetInt(291617));
                        }
                        // If result is still false after all attempts, one error lists every
                        // collected attempt message.
                        if (!(result))
                        {
                            Messages.MessageError(
                                this,
                                Labels[ResourceIds.GetInt(291629)] + MIRITIA.Core.Common.CRCR
                                    + msg
                            );
                        }
                    }
                }
            }
            else
            {
                // This checks Measures, not pendingMeasures, to decide between the empty-list and
                // no-result messages.
                if (Measures.Count == 0)
                {
                    MultiBsFragment.EmptyListMessage();
                }
                else
                {
                    MultiBsFragment.NoResultMessage();
                }
            }
            // MultiBsFragment is refreshed on every path before the result is returned.
            MultiBsFragment.Update();
            return result;
        }
        #endregion
    }
}
