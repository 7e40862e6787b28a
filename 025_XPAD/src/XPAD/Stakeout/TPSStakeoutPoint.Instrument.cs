/*
 * Instrument-side handlers of the total-station stakeout screen. They open the target,
 * target-height, EDM-mode and instrument-setup screens, and build a quick-action menu for
 * turn-to-point, field notes, survey data, settings and the reference surface. Child screens start
 * through StartActivityForResult with their own request codes, so each result can be told apart
 * when it returns. On a motorized instrument, turn-to-point runs RunPositioningTask behind a
 * WaitingDialogTask. That task computes azimuth, zenith and distance, posts them to the UI thread
 * through a PointDataClosure, pauses polling, sends an absolute positioning command and then
 * restarts polling. Otherwise the computed values are only shown through ShowLabels.
 */
namespace XPAD.Stakeout
{
    using Android.App;
    using Android.Content;
    using Android.Hardware;
    using MIRITIA.Components.UI;
    using static MIRITIA.Components.UI.ToolBar;
    using MIRITIA.Core;
    using MIRITIA.Dialogs;
    using MIRITIA.Instruments.TPS;
    using System;
    using System.Collections.Generic;
    using Surveying;
    using XPAD;
    using XPAD.Settings;
    using XPAD.Surfaces;
    using XPAD.Survey;
    using XPAD.TPS;

    public partial class TPSStakeoutPoint : BaseActivity, IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Changes only the right margin of the bubble view to a looked-up value. The cast assumes
        /// the view sits in a RelativeLayout. Assigning the params back is what makes Android apply
        /// the new margin, because changing the fetched object alone does not request a new layout.
        /// </summary>
        private void PositionBubbleView()
        {
            Android.Widget.RelativeLayout.LayoutParams buttonLayoutParams = (Android.Widget.RelativeLayout.LayoutParams) this.bubbleView.LayoutParameters;
            buttonLayoutParams.RightMargin = ResourceIds.GetInt(297741);
            this.bubbleView.LayoutParameters = buttonLayoutParams;
        }

        /// <summary>
        /// UpdateTargetDisplay touches views, so it is queued on the UI thread and can be requested
        /// from any thread.
        /// </summary>
        private void RefreshOnUiThread()
        {
            RunOnUiThread(new Action(this.UpdateTargetDisplay));
        }

        private void OpenSelectTarget(object sender, EventArgs e)
        {
            Intent t = new Intent(this, typeof(TPSSelectTarget));
            t.PutExtra(StringTable.GetString2(ActionDone), ResourceIds.GetInt(297745) != 0);
            StartActivityForResult(t, ResourceIds.GetInt(297749));
        }

        /// <summary>
        /// The DistanceEdit is created once and then reused. Its decimals, height units and step
        /// are read from the line store only on first creation, so later changes to those settings
        /// are not picked up here. Its value, by contrast, is reloaded from the instrument
        /// profile's current target height on every call.
        /// </summary>
        private void EditTargetHeight(object sender, EventArgs e)
        {
            if (distanceEdit == null)
            {
                distanceEdit = new DistanceEdit(this);
                distanceEdit.DecDigits = (int)session.LineStore.Precision.HeightDecimals;
                distanceEdit.DistanceType = session.LineStore.DistanceUnits2.HeightUnits;
                distanceEdit.StepIncrease = ResourceIds.GetDouble(297753);
            }
            distanceEdit.Value = (double)tpsInstrument.TPSProfile.TargetHeight;
            // The editor is registered with the keyboard activity through a static setter before
            // that activity is started, so this call must come before StartActivityForResult.
            BaseDlgKeyboardActivity.SetDlgKeyboard(labels[ResourceIds.GetInt(297761)], distanceEdit);
            Intent t = new Intent(this, typeof(BaseDlgKeyboardActivity));
            StartActivityForResult(t, ResourceIds.GetInt(297765));
        }

        private void RefreshScreen()
        {
            RefreshOnUiThread();
        }

        private float GetTargetHeight()
        {
            return tpsInstrument.TPSProfile.TargetHeight;
        }

        /// <summary>
        /// Builds the option list from labels and preselects an entry from the current EDM mode.
        /// The mode is compared with two looked-up values, and any other mode falls to the third
        /// looked-up index.
        /// </summary>
        private void ShowEdmModeDialog(object sender, EventArgs e)
        {
            string[] items = new string[ResourceIds.GetInt(297769)];
            items[ResourceIds.GetInt(297773)] = labels[ResourceIds.GetInt(297777)];
            items[ResourceIds.GetInt(297781)] = labels[ResourceIds.GetInt(297785)];
            items[ResourceIds.GetInt(297789)] = labels[ResourceIds.GetInt(297793)];
            int selectedIndex = (int)tpsInstrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(297797) ? ResourceIds.GetInt(297801) : 
                (int)tpsInstrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(297805) ? ResourceIds.GetInt(297809) : ResourceIds.GetInt(297813);
            MIRITIA.Messages.MessageSingleChoiceList(this, (MIRITIA.Messages.DialogButton)ResourceIds.GetInt(297817), labels[ResourceIds.GetInt(297821)], 
                items, selectedIndex, new MIRITIA.Messages.MessagePromptListProc(this.OnEdmModeChosen));
        }

        /// <summary>
        /// Nothing happens when the pressed button equals the looked-up value. Otherwise the chosen
        /// index selects an EDM mode. The first case compares against a literal 0, and the others
        /// against looked-up values.
        /// </summary>
        private void OnEdmModeChosen(MIRITIA.Messages.DialogButton button, int which)
        {
            if ((int)button != ResourceIds.GetInt(297825))
            {
                if (which == 0)
                {
                    tpsInstrument.SetEDMMode((TPSEDMMode)ResourceIds.GetInt(297829));
                }
                else if (which == ResourceIds.GetInt(297833))
                {
                    tpsInstrument.SetEDMMode((TPSEDMMode)ResourceIds.GetInt(297837));
                }
                else if (which == ResourceIds.GetInt(297841))
                {
                    tpsInstrument.SetEDMMode((TPSEDMMode)ResourceIds.GetInt(297845));
                }
                // This runs even when `which` matched no branch. The panel reads the mode back
                // from the profile settings, so it shows whatever those settings hold after any
                // SetEDMMode call.
                UpdatePanelEdmMode();
            }
        }

        private void UpdatePanelEdmMode()
        {
            this.tpsPanel.SetEDMMode(this.tpsInstrument.TPSProfile.TPSSettings.EDMMode);
        }

        /// <summary>
        /// Motorized instruments get the robotic setup screen and all others the mechanical one.
        /// Each screen has its own request code.
        /// </summary>
        private void OpenInstrumentSetup(object sender, EventArgs e)
        {
            Intent t;
            if (tpsInstrument.IsMotorized)
            {
                t = new Intent(this, typeof(TPSRoboticSetup));
                StartActivityForResult(t, ResourceIds.GetInt(297849));
                return;
            }
            Intent mechanical = new Intent(this, typeof(TPSMechanicalSetup));
            StartActivityForResult(mechanical, ResourceIds.GetInt(297853));
        }

        /// <summary>
        /// Shows the station name and instrument height held in the session's TPS configuration.
        /// </summary>
        private void UpdatePanelSetupInfo()
        {
            this.tpsPanel.SetTPSSetupInfo(this.session.TpsConfig.StationName, this.session.TpsConfig.InstrumHeight);
        }

        /// <summary>
        /// Menu items depend on conditions. Turn-to-point appears only for motorized instruments,
        /// survey data only when job survey data is enabled, and the surface entry only under the
        /// licensed feature. Each item carries an id that OnQuickActionSelected compares against.
        /// </summary>
        private void ShowQuickActionsMenu()
        {
            List<QuickAction> buttons = new List<QuickAction>();
            if (this.tpsInstrument.IsMotorized)
            {
                buttons.Add(new QuickAction(labels[ResourceIds.GetInt(297857)], ResourceIds.GetInt(297861)));
            }
            buttons.Add(new QuickAction(labels[ResourceIds.GetInt(297865)], ResourceIds.GetInt(297869)));
            if (MainActivity.AppActivity.JobSurveyDataEnabled())
            {
                buttons.Add(new QuickAction(labels[ResourceIds.GetInt(297873)], ResourceIds.GetInt(297877)));
            }
            buttons.Add(new QuickAction(labels[ResourceIds.GetInt(297881)], ResourceIds.GetInt(297885)));
            if (LicenseManager.IsFeatureFour())
            {
                if (!session.SurveyConfig.IsReferenceSurface)
                {
                    // Without a reference surface, the entry joins two labels. With one, the
                    // second part is replaced by that surface's name.
                    buttons.Add(new QuickAction(labels[ResourceIds.GetInt(297889)] 
                        + StringTable.GetString2(435) + labels[ResourceIds.GetInt(297893)], ResourceIds.GetInt(297897)));
                }
                else
                {
                    buttons.Add(new QuickAction(labels[ResourceIds.GetInt(297901)] 
                        + StringTable.GetString2(435) + session.Surfaces.GetSurfaceName(session.SurveyConfig.ReferenceSurfaceID), ResourceIds.GetInt(297905)));
                }
            }
            MIRITIA.Components.UI.Dialogs.DialogMenuList(this, labels[ResourceIds.GetInt(297909)], buttons, ResourceIds.GetInt(297913) != 0, ResourceIds.GetInt(297917) != 0, 
                (int)this.Resources.GetDimension(ResourceIds.GetInt(297921)), new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(this.OnQuickActionSelected));
        }

        /// <summary>
        /// Dispatches on the id of the clicked item. Ids that match no branch do nothing.
        /// </summary>
        private void OnQuickActionSelected(int which)
        {
            try
            {
                if (which == ResourceIds.GetInt(297925))
                {
                    // The configured auto-position mode is used only if it equals one of two
                    // accepted values. Any other setting is replaced by a fixed looked-up action.
                    if ((int)tpsInstrument.TPSProfile.TPSSettings.AutoPositionOnStakeout == ResourceIds.GetInt(297929) 
                        || (int)tpsInstrument.TPSProfile.TPSSettings.AutoPositionOnStakeout == ResourceIds.GetInt(297933))
                    {
                        StartTurnToPoint(tpsInstrument.TPSProfile.TPSSettings.AutoPositionOnStakeout);
                    }
                    else
                    {
                        StartTurnToPoint((TPSTurnToPoint)ResourceIds.GetInt(297937));
                    }
                }
                else if (which == ResourceIds.GetInt(297941))
                {
                    Intent noteIntent = new Intent(this, typeof(FieldBookNoteActivity));
                    noteIntent.PutExtra(StringTable.GetString2(25646), ResourceIds.GetInt(297945) != 0);
                    StartActivityForResult(noteIntent, ResourceIds.GetInt(297949));
                }
                else if (which == ResourceIds.GetInt(297953))
                {
                    Intent dataIntent = new Intent(this, typeof(JobSurveyDataActivity));
                    StartActivityForResult(dataIntent, ResourceIds.GetInt(297957));
                }
                else if (which == ResourceIds.GetInt(297961))
                {
                    // Copies the current e-bubble setting into the field before the settings
                    // screen opens, so the value from before the change stays available.
                    eBubbleEnabled = session.SurveyConfig.CheckEBubble;
                    Intent settingsIntent = new Intent(this, typeof(SettingsActivity));
                    settingsIntent.PutExtra(StringTable.GetString2(696), ResourceIds.GetInt(297965));
                    StartActivityForResult(settingsIntent, ResourceIds.GetInt(297969));
                }
                else if (which == ResourceIds.GetInt(297973))
                {
                    Intent surfaceIntent = new Intent(this, typeof(dlgSelectRefSurface));
                    // Passes the current reference surface id, as an int, and its display flag as
                    // extras.
                    surfaceIntent.PutExtra(StringTable.GetString2(10011), (int)session.SurveyConfig.ReferenceSurfaceID);
                    surfaceIntent.PutExtra(StringTable.GetString2(10032), session.SurveyConfig.DisplayReferenceSurvey);
                    StartActivityForResult(surfaceIntent, ResourceIds.GetInt(297977));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The enum's zero value, or a non-motorized instrument, skips all movement. In that case
        /// the target values are only computed and shown.
        /// </summary>
        private void StartTurnToPoint(TPSTurnToPoint action)
        {
            if (this.tpsInstrument.IsMotorized && action != 0)
            {
                WaitingDialogTask waitPosition = new WaitingDialogTask(this, this.AppBar.Title, 
                    labels[ResourceIds.GetInt(297981)], new WaitingDialogTaskMainProc(this.RunPositioningTask), null);
                // The action reaches the background task as its decimal string, so enum value 2
                // travels as "2". RunPositioningTask compares this string with a string-table
                // entry to rebuild the action.
                string text = ((int)action).ToString();
                Java.Lang.String[] args = new Java.Lang.String[ResourceIds.GetInt(297985)];
                args[ResourceIds.GetInt(297989)] = new Java.Lang.String(text);
                waitPosition.Execute(args);
            }
            else
            {
                double azimuth;
                XDouble zenit;
                double distance;
                this.ComputeAzimuthAndElevation(out azimuth, out zenit, out distance);
                this.ShowLabels(azimuth, zenit, distance);
            }
        }

        /// <summary>
        /// Runs as the WaitingDialogTask's main procedure, away from the UI thread. The initial
        /// action value is always overwritten by the string comparison below.
        /// </summary>
        private bool RunPositioningTask(WaitingDialogTaskUpdateMessage update, params Java.Lang.String[] items)
        {
            PointDataClosure point = new PointDataClosure();
            point.owner = this;
            TPSTurnToPoint action = (TPSTurnToPoint)ResourceIds.GetInt(297993);
            string turnTo = items[ResourceIds.GetInt(297997)].ToString();
            if (turnTo == StringTable.GetString2(540))
            {
                action = (TPSTurnToPoint)ResourceIds.GetInt(298001);
            }
            else
            {
                action = (TPSTurnToPoint)ResourceIds.GetInt(298005);
            }
            // The computed values are stored in the closure's fields. ApplyPoint is only posted,
            // not awaited, so the instrument may start moving before the display shows them.
            this.ComputeAzimuthAndElevation(out point.firstValue, out point.secondValue, out point.thirdValue);
            this.RunOnUiThread(new Action(point.ApplyPoint));
            // Polling is paused for the duration of the positioning command. The finally block
            // restarts it even if PositioningAbsolute throws.
            this.StopPollingTimers(ResourceIds.GetInt(298009) != 0);
            try
            {
                // A valid zenith together with the matching action positions on both azimuth and
                // zenith. Otherwise the instrument turns in azimuth only.
                if (point.secondValue.IsValue && (int)action == ResourceIds.GetInt(298013))
                {
                    bool success = tpsInstrument.PositioningAbsolute(point.firstValue, point.secondValue.Value);
                }
                else
                {
                    bool success = tpsInstrument.PositioningAbsolute(point.firstValue);
                }
            }
            finally
            {
                this.StartPolling();
            }
            return ResourceIds.GetInt(298017) != 0;
        }

        /// <summary>
        /// Shows the menu only when a topo point exists. Without one, the call does nothing. Item
        /// clicks go to HandleCommand.
        /// </summary>
        private void ShowTopoQuickActions()
        {
            List<QuickAction> buttons = new List<QuickAction>();
            if (topoPoint != null)
            {
                buttons.Add(new QuickAction(labels[ResourceIds.GetInt(298021)], ResourceIds.GetInt(298025)));
                buttons.Add(new QuickAction(labels[ResourceIds.GetInt(298029)], ResourceIds.GetInt(298033)));
                buttons.Add(new QuickAction(labels[ResourceIds.GetInt(298037)], ResourceIds.GetInt(298041)));
                buttons.Add(new QuickAction(labels[ResourceIds.GetInt(298045)], ResourceIds.GetInt(298049)));
                buttons.Add(new QuickAction(labels[ResourceIds.GetInt(298053)], ResourceIds.GetInt(298057)));
                MIRITIA.Components.UI.Dialogs.DialogMenuList(this, labels[ResourceIds.GetInt(298061)], buttons, ResourceIds.GetInt(298065) != 0, ResourceIds.GetInt(298069) != 0, 
                    (int)this.Resources.GetDimension(ResourceIds.GetInt(298073)), new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(this.HandleCommand));
            }
        }
    }
}
