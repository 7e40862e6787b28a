/*
 * Drives the live tracking side of a total-station stakeout screen. StartPollingTimers starts the
 * screen timer, instrument polling and, with smart-pole GPS hardware enabled, receiver polling.
 * Each timer tick is passed to the UI thread as OnUpdateTick. UpdateStakeoutDirection and
 * RefreshStakeoutDisplay turn the instrument's current horizontal and vertical angles into panel
 * text, voice prompts and a direction line on the CAD view. They share IsSlopeMode, IsAutoAdvance,
 * LastDistance and the OffsetLeft/OffsetRight snapshot. Sensor events feed the electronic bubble,
 * and SetCADParameters copies the session's CAD option bits onto the view.
 */
namespace XPAD.Stakeout
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Android.App;
    using Android.Content;
    using Android.Content.Res;
    using Android.Graphics;
    using Android.Hardware;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    using MIRITIA.Components.UI;
    using static MIRITIA.Components.UI.ToolBar;
    using MIRITIA.Core;
    using MIRITIA.Instruments.TPS;
    using Surveying;

    public partial class TPSStakeoutObject : BaseActivity, IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Only ids inside the accepted range act; others leave the activity open. An id in range
        /// that matches none of the four branches still returns, carrying whatever AxisNextPoint
        /// already held.
        /// </summary>
        private void ReturnAxisSelection(int Id)
        {

            if ((Id >= ResourceIds.GetInt(303797)) && (Id <= ResourceIds.GetInt(303801)))
            {
                if (Id == ResourceIds.GetInt(303805)) AxisNextPoint = (TStakeoutAxisNextPoint)ResourceIds.GetInt(303809);
                else if (Id == ResourceIds.GetInt(303813)) AxisNextPoint = (TStakeoutAxisNextPoint)ResourceIds.GetInt(303817);
                else if (Id == ResourceIds.GetInt(303821)) AxisNextPoint = (TStakeoutAxisNextPoint)ResourceIds.GetInt(303825);
                else if (Id == ResourceIds.GetInt(303829)) AxisNextPoint = (TStakeoutAxisNextPoint)ResourceIds.GetInt(303833);

                // The chosen axis goes back to the caller as an int extra on the result intent
                // before the activity closes.
                Intent axisIntent = new Intent(this, typeof(GPSStakeoutObject));
                axisIntent.PutExtra(StringTable.GetString2(5988), (int)AxisNextPoint);
                this.SetResult((Android.App.Result)ResourceIds.GetInt(303837), axisIntent);
                this.Finish();
                return;
            }
        }

        private void OnPollingTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Ticks are dropped while IsLoaded or IsMarkerShown is set, so no update is queued
            // then. The timer fires off the UI thread, so the update is posted through
            // RunOnUiThread.
            if ((IsLoaded) || (IsMarkerShown))
                return;

            RunOnUiThread(OnUpdateTick);
        }

        private void StartPollingTimers()
        {
            UpdateTimer.Start();

            instrument.StartPolling();

            if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware)
            {
                MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StartPolling((MIRITIA.Instruments.GPS.GPSPollingRequest)ResourceIds.GetInt(303841));
            }
        }

        /// <summary>
        /// GPS receiver polling is not stopped here; callers that started it need StopGpsPolling as
        /// well.
        /// </summary>
        private void StopPollingTimers()
        {
            UpdateTimer.Stop();

            instrument.StopPolling();
        }

        private void StopGpsPolling()
        {
            if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware)
            {
                MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StopPolling();
            }
        }

        private void ShowFindPrismDialog()
        {
            // The smart-pole GPS setting is copied onto the instrument first, so the find-target
            // dialog uses the current choice.
            instrument.UseGPSforFindPrism = MainActivity.AppActivity.SmartPoleManager.UseGPSforFindPrism;

            instrument.ShowFinTargetDialog(this, base.AppBar.Title);
        }

        private void UpdateStakeoutDirection()
        {

            // In slope mode the update only proceeds once the current HA differs from LastHeight
            // by more than a tolerance.
            if (IsSlopeMode)
            {
                var vvv = instrument.CurrentHA;
                if (!(Math.Abs(vvv.Value - LastHeight) > ResourceIds.GetDouble(303845)))
                    return;
            }

            if (((int)stakeoutMode != ResourceIds.GetInt(303853)) && ((int)stakeoutMode != ResourceIds.GetInt(303857)) && ((int)stakeoutMode != ResourceIds.GetInt(303861)))
            {

                // The first pass, with IsAutoAdvance still false, sets the flag and applies the
                // reference direction and icon once. Later passes skip this.
                if (!IsAutoAdvance)
                {

                    IsAutoAdvance = ResourceIds.GetInt(303865) != 0;

                    ApplyReferenceDirection();

                    UpdateReferenceIcon();
                }

                IsSlopeMode = ResourceIds.GetInt(303869) != 0;

                double dirX, dirY, otherX, otherY, distance;
                // Versore yields the direction components and the distance from the station to the
                // stakeout point. The azimuth of that direction is then compared with the
                // instrument's corrected HA.
                Maths.Versore(session.TpsConfig.StationPos.X, session.TpsConfig.StationPos.Y, StakeoutPoint.X, StakeoutPoint.Y, out dirX, out dirY, out otherX, out otherY, out distance);

                var CurrentHA = instrument.CurrentHA;
                var dAzimut = CurrentHA.Value + session.TpsConfig.CorrectionAngle - Maths.Versore2Azimut(dirX, dirY);

                // After normalising, values above one constant are shifted down by another. The
                // sign of dAzimut then picks the side that dHz and the panel show.
                dAzimut = Maths.AdjustAngle(dAzimut, (AngleType)ResourceIds.GetInt(303873));
                if (dAzimut > ResourceIds.GetDouble(303877)) dAzimut -= ResourceIds.GetDouble(303885);

                // SolveTriangle receives the station distance twice and the absolute angle; the
                // result takes dAzimut's sign. For example, a negative dAzimut gives a negative
                // dHz.
                var dHz = (Maths.SolveTriangle(distance, distance, Math.Abs(dAzimut))) * Math.Sign(dAzimut);

                stakeoutPanel.SetDirection(Maths.RadToTopoRad(dAzimut) + ResourceIds.GetDouble(303893), session.LineStore.FormatAngle(dAzimut), session.LineStore.FormatName(dHz));

                // The voice prompt plays only when dHz moves beyond a tolerance from the last
                // value spoken, so a steady reading is not repeated each tick.
                if (!Maths.SameValue(LastDistance, dHz, ResourceIds.GetDouble(303901)))
                {
                    LastDistance = dHz;
                    vocalNavigator.PlayOnPosition(Math.Abs(LastDistance));
                }
            }
        }

        private void OpenBubbleView(object sender, EventArgs e)
        {

            Intent intentBubble = new Intent(this, typeof(XPAD.TPS.TPSEBubble));
            this.StartActivity(intentBubble);
        }

        public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {
        }

        /// <summary>
        /// Synchronized, so overlapping sensor callbacks run one at a time on this instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public virtual void OnSensorChanged(SensorEvent e)
        {
            // While not tilted and with the e-bubble check enabled, every sensor event posts a
            // bubble calibration to the UI thread. The bubble position is updated on every event
            // either way.
            if ((!IsTilted) && (session.SurveyConfig.CheckEBubble))
            {
                System.Action invokeBubble = null;

                if (invokeBubble == null) invokeBubble = this.StartBubbleCalibration;
                RunOnUiThread(invokeBubble);
            }
            m_BubblePos.SetSensorEventData(e);
        }

        private void ShowSensorMenu(object sender, EventArgs e)
        {
            List<QuickAction> ql = new List<QuickAction>();

            // The first menu entry is offered only in one sensors mode. The second is always
            // listed, and OnSensorMenuItemSelected receives the chosen action id.
            if ((int)session.SurveyConfig.SensorsMode == ResourceIds.GetInt(303909))
            {
                ql.Add(new QuickAction(labels[ResourceIds.GetInt(303913)], ResourceIds.GetInt(303917)));
            }
            ql.Add(new QuickAction(labels[ResourceIds.GetInt(303921)], ResourceIds.GetInt(303925)));

            Dialogs.DialogMenuList(this, labels[ResourceIds.GetInt(303929)], ql, ResourceIds.GetInt(303933) != 0, ResourceIds.GetInt(303937) != 0, (int)Resources.GetDimension(ResourceIds.GetInt(303941)), OnSensorMenuItemSelected);
        }

        private void OnSensorMenuItemSelected(int Selected)
        {
            if (Selected == ResourceIds.GetInt(303945))
            {
                // Selecting the first action only changes IsTilted. The second also writes the
                // sensors mode back to the survey config and changes the bubble view's visibility.
                IsTilted = ResourceIds.GetInt(303949) != 0;
                return;
            }
            if (Selected == ResourceIds.GetInt(303953))
            {
                session.SurveyConfig.SensorsMode = (MIRITIA.Instruments.GPS.TCheckSensorsMode)ResourceIds.GetInt(303957);
                bubbleView.Visibility = (ViewStates)ResourceIds.GetInt(303961);
            }
        }

        private void UpdateTargetDisplay(bool showFixed)
        {
            // Draws only in slope mode; outside it the call does nothing. Both branches scale the
            // distance tolerance from the survey config by a fixed factor.
            if (IsSlopeMode)
            {
                if ((int)stakeoutStatus != ResourceIds.GetInt(303965))
                {
                    cadView.ShowCurrentPositionToTarget(OffsetPoint.X, OffsetPoint.Y, ResourceIds.GetDouble(303969), StakeoutPoint.X, StakeoutPoint.Y, (double)(session.SurveyConfig.DistanceTolerance * ResourceIds.GetSingle(303977)), showFixed);
                    return;
                }

                // In the matching status the target is given as slope ratio against offset
                // elevation minus cross slope, instead of plan coordinates.
                cadView.ShowCurrentPositionToTarget(SlopeRatio, OffsetPoint.Z.Value - CrossSlope.Value, ResourceIds.GetDouble(303981), targetX, targetY, (double)(session.SurveyConfig.DistanceTolerance * ResourceIds.GetSingle(303989)), showFixed);
            }
        }

        private void RefreshStakeoutDisplay(bool bAlwaysUpdate)
        {

            // Nothing is redrawn while the CAD view is hidden.
            if (cadView.Visibility == ViewStates.Visible)
            {
                bool bTPSdraw = false;

                // During slope-mode measuring in the matching EDM mode only the target display is
                // refreshed; the direction line is left as is.
                if (((int)instrument.GetEDMMode() == ResourceIds.GetInt(303993)) && instrument.IsMeasuring && (IsSlopeMode))
                {
                    UpdateTargetDisplay(IsMoving);
                }
                else
                {
                    if (((int)stakeoutStatus != ResourceIds.GetInt(303997)) && (IsAutoAdvance))
                    {
                        if (HasPositionChanged())
                        {
                            bTPSdraw = cadView.BeginDrawSelected();

                            // The current HA/VA are stored as the snapshot HasPositionChanged
                            // compares against next time. A redraw happens only after the angles
                            // move past tolerance.
                            OffsetLeft = instrument.CurrentHA;
                            OffsetRight = instrument.CurrentVA;
                            var CurrentHA = instrument.CurrentHA;
                            var CurrentHAPoint = CurrentHA.Value + session.TpsConfig.CorrectionAngle;

                            cadView.DrawDirectionLine(session.TpsConfig.StationPos.X, session.TpsConfig.StationPos.Y, CurrentHAPoint, ResourceIds.GetDouble(304001));

                            // EndDrawSelected is paired only with a BeginDrawSelected that
                            // returned true.
                            if (bTPSdraw)
                            {
                                cadView.EndDrawSelected();
                            }
                        }
                    }
                }
            }
        }

        private bool HasPositionChanged()
        {
            // The VA difference decides the result only when both angles' validity flags match and
            // HA is within tolerance. Otherwise a fixed flag from ResourceIds is returned.
            if ((OffsetLeft.IsValue == instrument.CurrentHA.IsValue) && !(Math.Abs(OffsetLeft.Value - instrument.CurrentHA.Value) > ResourceIds.GetDouble(304009)) && (OffsetRight.IsValue == instrument.CurrentVA.IsValue))
            {
                return Math.Abs(OffsetRight.Value - instrument.CurrentVA.Value) > ResourceIds.GetDouble(304017);
            }
            return ResourceIds.GetInt(304025) != 0;
        }

        private void ClearDirectionLine()
        {
            cadView.HideDirectionLine();
        }

        public void SetCADParameters()
        {
            // Each display flag masks CADOptions with one constant and compares the result with
            // another.
            cadView.UseUniqueColor = ((int)session.CadConfig.CADOptions & ResourceIds.GetInt(304029)) == ResourceIds.GetInt(304033);
            if (cadView.UseUniqueColor)
            {
                // UniqueColor is set only when the unique-colour flag is on; otherwise the view
                // keeps its previous colour.
                cadView.UniqueColor = session.CadConfig.MonoColor;
            }

            cadView.UseLinetypes = ((int)session.CadConfig.CADOptions & ResourceIds.GetInt(304037)) == ResourceIds.GetInt(304041);
            cadView.DisplayPointName = ((int)session.CadConfig.CADOptions & ResourceIds.GetInt(304045)) == ResourceIds.GetInt(304049);
            cadView.DisplayPointCode = ((int)session.CadConfig.CADOptions & ResourceIds.GetInt(304053)) == ResourceIds.GetInt(304057);
            cadView.DisplayPointElev = ((int)session.CadConfig.CADOptions & ResourceIds.GetInt(304061)) == ResourceIds.GetInt(304065);
            cadView.DisplayPointSymbol = ((int)session.CadConfig.CADOptions & ResourceIds.GetInt(304069)) == ResourceIds.GetInt(304073);
            cadView.DisplayPointDescription = ((int)session.CadConfig.CADOptions & ResourceIds.GetInt(304077)) == ResourceIds.GetInt(304081);

            if (((int)session.CadConfig.CADOptions & ResourceIds.GetInt(304085)) == ResourceIds.GetInt(304089))
            {
                // Line width factor is one of two fixed values, chosen by a single option bit.
                cadView.LineWidthFactor = ResourceIds.GetInt(304093);
            }
            else
            {
                cadView.LineWidthFactor = ResourceIds.GetInt(304097);
            }

            cadView.HQDrawing = ((int)session.CadConfig.CADOptions & ResourceIds.GetInt(304101)) == ResourceIds.GetInt(304105);
            cadView.ZoomAllRecalcExtView = ResourceIds.GetInt(304109) != 0;
        }

        private void OnCancelClicked(object sender, EventArgs e)
        {
            this.Finish();
        }
    }
}
