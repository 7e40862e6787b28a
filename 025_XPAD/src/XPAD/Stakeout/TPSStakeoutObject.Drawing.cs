/*
 * Partial stakeout activity code that draws the station, the stakeout target and a
 * position-to-target guide on cadView, and handles the toolbar and panel actions around that view.
 * UpdateDrawing picks what to draw from stakeoutStatus, stakeoutMode, IsSlopeMode and IsRecording.
 * The handlers launch the target selection, keyboard and setup activities with request codes. The
 * EDM flow runs ShowEdmModeDialog, then its callback OnEdmModeChosen, then RefreshPanelEdmMode.
 * ShowQuickActionMenu builds a menu from the stakeout mode, license features and job settings, and
 * hands the chosen item to DispatchCommand. All of these read shared state from session,
 * instrument, labels and tpsPanel.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Hardware;
using Android.Graphics;
using Android.Content.PM;
using Android.Media;
using Android.Views.InputMethods;
using Android.App;
using MIRITIA.Instruments.TPS;
using MIRITIA.Core;
using MIRITIA.Cad;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Components.UI;
using MIRITIA;
using Surveying;

namespace XPAD.Stakeout
{
    /// <summary>
    /// Represents the activity of the object stakeout with the total station.
    /// </summary>
    public partial class TPSStakeoutObject : BaseActivity, IOnBarListener, ISensorEventListener
    {
        #region Methods

        /// <summary>
        /// Draws the station, the target and the second target.
        /// </summary>
        private void UpdateDrawing(object sender, EventArgs e)
        {
            // Drawing is chosen by stakeoutStatus. Two status values draw the station and target
            // points. A third status, and only then in slope mode while recording, draws just the
            // guide to the target.
            if ((int)stakeoutStatus == ResourceIds.GetInt(304853) || (int)stakeoutStatus == ResourceIds.GetInt(304857))
            {
                // color is passed by ref to both DrawTopoPoint calls, so any value the station
                // call writes back is what the target call receives.
                short color = (short)ResourceIds.GetInt(304861);

                // The station point is left out for one setup mode value of the session's TPS
                // config.
                if ((int)session.TpsConfig.SetupMode != ResourceIds.GetInt(304865))
                {
                    cadView.DrawTopoPoint(session.TpsConfig.StationPos.X, session.TpsConfig.StationPos.Y, session.TpsConfig.StationPos.Z.Value, "",
                        "", session.TpsConfig.StationPos.Z, (short)ResourceIds.GetInt(304869), (short)ResourceIds.GetInt(304873), (short)ResourceIds.GetInt(304877),
                        (short)ResourceIds.GetInt(304881), (DrawingMode)ResourceIds.GetInt(304885), (TopoPointType)ResourceIds.GetInt(304889), ResourceIds.GetInt(304893) != 0, ref color);
                }

                // The stakeout target point is drawn only while recording.
                if (IsRecording)
                {
                    cadView.DrawTopoPoint(StakeoutPoint.X, StakeoutPoint.Y, StakeoutPoint.Z.Value, "",
                        "", StakeoutPoint.Z, (short)ResourceIds.GetInt(304897), (short)ResourceIds.GetInt(304901), (short)ResourceIds.GetInt(304905),
                        (short)ResourceIds.GetInt(304909), (DrawingMode)ResourceIds.GetInt(304913), (TopoPointType)ResourceIds.GetInt(304917), ResourceIds.GetInt(304921) != 0, ref color);
                }

                // The guide runs from OffsetPoint to StakeoutPoint. Its tolerance is the survey
                // DistanceTolerance scaled by a looked-up factor.
                if (IsSlopeMode && IsRecording)
                {
                    cadView.ShowCurrentPositionToTarget(OffsetPoint.X, OffsetPoint.Y, ResourceIds.GetDouble(304925), StakeoutPoint.X, StakeoutPoint.Y,
                        session.SurveyConfig.DistanceTolerance * ResourceIds.GetSingle(304933), ResourceIds.GetInt(304937) != 0);
                }
            }
            else if ((int)stakeoutStatus == ResourceIds.GetInt(304941) && IsSlopeMode && IsRecording)
            {
                // In this status the first coordinate passed is SlopeRatio and the second is the
                // offset elevation. For one stakeout mode CrossSlope is subtracted from that
                // elevation first. The target is targetX/targetY instead of StakeoutPoint.
                if ((int)stakeoutMode == ResourceIds.GetInt(304945))
                {
                    cadView.ShowCurrentPositionToTarget(SlopeRatio, OffsetPoint.Z.Value - CrossSlope.Value, ResourceIds.GetDouble(304949),
                        targetX, targetY, session.SurveyConfig.DistanceTolerance * ResourceIds.GetSingle(304957), ResourceIds.GetInt(304961) != 0);
                }
                else
                {
                    cadView.ShowCurrentPositionToTarget(SlopeRatio, OffsetPoint.Z.Value, ResourceIds.GetDouble(304965),
                        targetX, targetY, session.SurveyConfig.DistanceTolerance * ResourceIds.GetSingle(304973), ResourceIds.GetInt(304977) != 0);
                }
            }
        }

        /// <summary>
        /// Invoked when the canvas is zoomed.
        /// </summary>
        private void OnZoomClicked(object sender, EventArgs e)
        {
            // Navigation is set before the zoom buttons appear and the map view is reinitialized.
            Navigation = (StakeoutState)ResourceIds.GetInt(304981);
            cadView.ShowZoomButtons();
            InitializeMapView();
        }

        /// <summary>
        /// Counts the topo points of the current view, or all of them.
        /// </summary>
        private void OnCountTopoPoints(bool bCurrentView, out int count)
        {
            // When true, only points inside the view rectangle of cadView are counted. Otherwise
            // every topo point of the session is counted. The result goes out through count.
            if (bCurrentView)
            {
                session.CountTopoPointsInView(cadView.GetCurrentView(), out count);
                return;
            }

            session.CountTopoPoints(out count);
        }


        /// <summary>
        /// Gets the metrics of a line type, if the line type exists.
        /// </summary>
        private bool GetLinetype(short index, ref float[] metrics)
        {
            // A null entry from the LineTypes indexer means the line type does not exist.
            LayerInfo linetype = session.LineTypes[index];

            // On false, metrics is left as the caller passed it.
            if (linetype != null)
            {
                metrics = linetype.Metrics;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Moves the bubble menu away from the right edge.
        /// </summary>
        private void SetBubbleMarginDp()
        {
            // The cast assumes bubbleView's parent is a RelativeLayout; any other layout params
            // type throws InvalidCastException. Assigning the params back is what makes Android
            // re-lay out the view.
            RelativeLayout.LayoutParams lp = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
            // The margin is given in dp and converted to pixels for this device's density.
            lp.RightMargin = MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(304993));
            bubbleView.LayoutParameters = lp;
        }

        /// <summary>
        /// Resets the right margin of the bubble menu.
        /// </summary>
        private void ResetBubbleMargin()
        {
            RelativeLayout.LayoutParams lp = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
            // Unlike SetBubbleMarginDp, this value is assigned directly as pixels with no dp
            // conversion.
            lp.RightMargin = ResourceIds.GetInt(304997);
            bubbleView.LayoutParameters = lp;
        }

        /// <summary>
        /// Updates the auto zoom.
        /// </summary>
        private void OnAutoZoomClicked(object sender, EventArgs e)
        {
            // Auto zoom is a toggle. Only switching it on calls UpdateTargetDisplay; switching it
            // off just restores the normal icon.
            IsMoving = !IsMoving;

            if (IsMoving)
            {
                UpdateTargetDisplay(IsMoving);
                CompassImage.SetImageResource(MIRITIACad.Resource.Drawable.ic_autozoomPressed);
            }
            else
            {
                CompassImage.SetImageResource(MIRITIACad.Resource.Drawable.ic_autozoom);
            }
        }

        /// <summary> 
        /// Updates the ui.
        /// </summary>
        private void RefreshOnUiThread()
        {
            // UpdateLabels is marshalled to the UI thread, so callers on other threads can trigger
            // a refresh.
            RunOnUiThread(UpdateLabels);
        }

        /// <summary>
        /// Starts the target point selection screen.
        /// </summary>
        private void OnSelectTargetClicked(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(XPAD.TPS.TPSSelectTarget));
            // Code12 serves both as the extra's key, through StringTable, and as the request code
            // for the result.
            intent.PutExtra(StringTable.GetString2(Code12), true);
            StartActivityForResult(intent, Code12);
        }

        /// <summary>
        /// Starts the target height screen.
        /// </summary>
        private void OnEditHeightClicked(object sender, EventArgs e)
        {
            // The DistanceEdit is created once and reused. Its decimal digits, units and step are
            // read from the line store only at creation.
            if (DistanceInput == null)
            {
                DistanceInput = new DistanceEdit(this);
                DistanceInput.DecDigits = (int)session.LineStore.Precision.DecDigits;
                DistanceInput.DistanceType = session.LineStore.Units.Units;
                DistanceInput.StepIncrease = ResourceIds.GetDouble(305013);
            }
            // The value is reloaded from the instrument's current target height on every open, so
            // earlier edits that were cancelled do not linger.
            DistanceInput.Value = (double)instrument.TPSProfile.TargetHeight;
            // The editor is registered statically with BaseDlgKeyboardActivity before that
            // activity is started.
            BaseDlgKeyboardActivity.SetDlgKeyboard(labels[ResourceIds.GetInt(305021)], DistanceInput);
            Intent intent = new Intent(this, typeof(BaseDlgKeyboardActivity));
            StartActivityForResult(intent, ResourceIds.GetInt(305025));
        }

        /// <summary>
        /// Refreshes the view on the ui thread.
        /// </summary>
        private void RefreshView()
        {
            // Just forwards to RefreshOnUiThread, which runs UpdateLabels.
            RefreshOnUiThread();
        }

        /// <summary>
        /// Gets the target height of the instrument profile.
        /// </summary>
        private float GetTargetHeight()
        {
            return instrument.TPSProfile.TargetHeight;
        }

        /// <summary>
        /// Shows the menu for the EDM mode definition.
        /// </summary>
        private void ShowEdmModeDialog(object sender, EventArgs e)
        {
            // The list's size and each label's slot are looked up through ResourceIds.
            string[] mItems = new string[ResourceIds.GetInt(305029)];
            mItems[ResourceIds.GetInt(305033)] = labels[ResourceIds.GetInt(305037)];
            mItems[ResourceIds.GetInt(305041)] = labels[ResourceIds.GetInt(305045)];
            mItems[ResourceIds.GetInt(305049)] = labels[ResourceIds.GetInt(305053)];

            int iSelected;
            // The current EDM mode selects the preselected entry. Any mode matching neither of the
            // first two values falls through to the last choice.
            if ((int)instrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(305057))
            {
                iSelected = ResourceIds.GetInt(305061);
            }else if ((int)instrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(305065))
            {
                iSelected = ResourceIds.GetInt(305069);
            }
            else
            {
                iSelected = ResourceIds.GetInt(305073);
            }

            // The dialog reports the pressed button and the chosen index to OnEdmModeChosen.
            Messages.MessageSingleChoiceList(this, (Messages.DialogButton)ResourceIds.GetInt(305077), labels[ResourceIds.GetInt(305081)], mItems, iSelected, new Messages.MessagePromptListProc(OnEdmModeChosen));
        }

        /// <summary>
        /// Manages the result after selecting the EDM mode.
        /// </summary>
        private void OnEdmModeChosen(Messages.DialogButton button, int iSelected)
        {
            // One button value is ignored, leaving the mode and the panel unchanged. Any other
            // button applies the selection.
            if ((int)button != ResourceIds.GetInt(305085))
            {
                // Index 0 is compared literally, while the other indexes are looked up. An index
                // matching none of them sets no mode but still refreshes the panel.
                if (iSelected == 0)
                {
                    instrument.SetEDMMode((TPSEDMMode)ResourceIds.GetInt(305089));
                }
                else if (iSelected == ResourceIds.GetInt(305093))
                {
                    instrument.SetEDMMode((TPSEDMMode)ResourceIds.GetInt(305097));
                }
                else if (iSelected == ResourceIds.GetInt(305101))
                {
                    instrument.SetEDMMode((TPSEDMMode)ResourceIds.GetInt(305105));
                }

                // The panel reads the mode back from the instrument profile, so it shows whatever
                // the instrument holds after SetEDMMode.
                RefreshPanelEdmMode();
            }
        }

        /// <summary>
        /// Updates the EDM mode shown in the TPS panel.
        /// </summary>
        private void RefreshPanelEdmMode()
        {
            tpsPanel.SetEDMMode(instrument.TPSProfile.TPSSettings.EDMMode);
        }

        /// <summary>
        /// Starts the station setup screen for the robotic or mechanical instrument.
        /// </summary>
        private void OnSetupClicked(object sender, EventArgs e)
        {
            Intent intent;
            // Motorized instruments open the robotic setup, others the mechanical setup, each with
            // its own request code.
            if (instrument.IsMotorized)
            {
                intent = new Intent(this, typeof(XPAD.TPS.TPSRoboticSetup));
                StartActivityForResult(intent, ResourceIds.GetInt(305109));
            }
            else
            {
                intent = new Intent(this, typeof(XPAD.TPS.TPSMechanicalSetup));
                StartActivityForResult(intent, ResourceIds.GetInt(305113));
            }
        }

        /// <summary>
        /// Updates the setup name and instr. height.
        /// </summary>
        private void UpdatePanelSetupInfo()
        {
            // Shows the station name and instrument height from the session's TPS config.
            tpsPanel.SetTPSSetupInfo(session.TpsConfig.StationName, session.TpsConfig.InstrumHeight);
        }

        /// <summary>
        /// Shows the menu items.
        /// </summary>
        private void ShowQuickActionMenu()
        {
            // Actions are appended in sequence, and several depend on the stakeout mode, license
            // features or job settings.
            List<QuickAction> actions = new List<QuickAction>();

            // This action is offered only for motorized instruments, and not in one stakeout mode.
            if ((int)stakeoutMode != ResourceIds.GetInt(305117))
            {
                if (instrument.IsMotorized)
                {
                    actions.Add(new QuickAction(labels[ResourceIds.GetInt(305121)], ResourceIds.GetInt(305125)));
                }
            }

            // This action needs license feature six and one specific stakeout mode.
            if (LicenseManager.IsFeatureSix() && (int)stakeoutMode == ResourceIds.GetInt(305129))
            {
                actions.Add(new QuickAction(labels[ResourceIds.GetInt(305133)], ResourceIds.GetInt(305137)));
            }

            actions.Add(new QuickAction(labels[ResourceIds.GetInt(305141)], ResourceIds.GetInt(305145)));

            // Offered only when the main activity reports job survey data as enabled.
            if (MainActivity.AppActivity.JobSurveyDataEnabled())
            {
                actions.Add(new QuickAction(labels[ResourceIds.GetInt(305149)], ResourceIds.GetInt(305153)));
            }

            actions.Add(new QuickAction(labels[ResourceIds.GetInt(305157)], ResourceIds.GetInt(305161)));

            // The surface action needs license feature four and is hidden in two stakeout modes.
            if (LicenseManager.IsFeatureFour() && (int)stakeoutMode != ResourceIds.GetInt(305165) && (int)stakeoutMode != ResourceIds.GetInt(305169))
            {
                if (!session.SurveyConfig.IsReferenceSurface)
                {
                    // With no reference surface, the caption joins two labels with a separator
                    // string from StringTable.
                    actions.Add(new QuickAction(labels[ResourceIds.GetInt(305173)] + StringTable.GetString2(435) + labels[ResourceIds.GetInt(305177)], ResourceIds.GetInt(305181)));
                }
                else
                {
                    // With a reference surface, the caption ends with that surface's name, looked
                    // up by ReferenceSurfaceID.
                    actions.Add(new QuickAction(labels[ResourceIds.GetInt(305185)] + StringTable.GetString2(435) + session.Surfaces.GetSurfaceName(session.SurveyConfig.ReferenceSurfaceID), ResourceIds.GetInt(305189)));
                }
            }

            // GetDimension returns pixels as a float, truncated here for the item height. The
            // chosen item is passed to DispatchCommand.
            Dialogs.DialogMenuList(this, labels[ResourceIds.GetInt(305193)], actions, true, true, (int)this.Resources.GetDimension(Resource.Dimension.dialog_menu_item_height),
                                   new Dialogs.DialogMenuListItemClick(DispatchCommand));
        }

        #endregion
    }
}
