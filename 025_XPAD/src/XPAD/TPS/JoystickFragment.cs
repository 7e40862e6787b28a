/*
 * Hosts a three-column joystick grid that drives a robotic total station through the activity's
 * TpsInstrument, with a coordinates panel above it. OnCreateView builds nine grid items in a fixed
 * order, so click positions map to buttons: 1, 3, 5 and 7 are directions, 4 is stop, and the rest
 * are hidden. The first direction press selects that button and starts rotation at Low speed.
 * Pressing the same button again steps the speed up. Pressing another direction, or stop, goes
 * through ResetSelection, which halts rotation. Instrument polling is paused around each of these
 * commands and restarted only if it was running before.
 */
using System;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.TPS;
using Android.Content;
using Android;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Support.V4;
using Android.Support.V4.App;
using Android.Graphics;
using Android.Support.V4.View;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;

namespace XPAD.TPS
{
    public class JoystickFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        /// <summary>
        /// Taken from the constructor or, after the parameterless constructor runs, from the host
        /// Activity in OnCreateView; the click handler and ResetSelection dereference it without a
        /// null check.
        /// </summary>
        internal TPSRoboticSetup RoboticSetup;
        #region joystick
        private GridButtonView gridJoystick;
        private ButtonGridList gridJoystickList;
        /// <summary>
        /// The direction item that is currently selected and rotating; null means the joystick is
        /// idle, and the other methods branch on this.
        /// </summary>
        private ButtonGridItem gridItemJoystick;
        /// <summary>
        /// The step reached by repeated presses on the selected button; it is set to Low whenever a
        /// new selection starts, so the High given by the constructor is not the first speed sent.
        /// </summary>
        private TPSRotationSpeed joystickSpeed;
        #endregion
        internal TPSPanelCoords PanelCoords;
        /// <summary>
        /// Parameterless constructor for the platform's fragment re-creation; RoboticSetup is then
        /// filled in by OnCreateView.
        /// </summary>
        public JoystickFragment()
        {
        }
        public JoystickFragment(TPSRoboticSetup activity)
        {
            this.RoboticSetup = activity;
            joystickSpeed = TPSRotationSpeed.High;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Falls back to the host Activity when the parameterless constructor was used.
            if (RoboticSetup == null)
                RoboticSetup = Activity as TPSRoboticSetup;
            view = inflater.Inflate(Resource.Layout.fragment_motors_joystick, container, false);
            LinearLayout setupStatus = view.FindViewById<LinearLayout>(Resource.Id.linear_setupStatus);
            if (setupStatus != null) 
                setupStatus.Visibility = ViewStates.Gone;
            this.PanelCoords = view.FindViewById<TPSPanelCoords>(Resource.Id.view_tpsPanelCoords);
            this.PanelCoords.SetTPS(RoboticSetup.TpsInstrument, RoboticSetup.Document);
            this.PanelCoords.Visibility = ViewStates.Visible;

            #region Griglia joystick
            this.gridJoystick = view.FindViewById<GridButtonView>(Resource.Id.grid_joystick);
            this.gridJoystick.SetVerticalSpacing(Surveying.ResourceIds.GetInt(228663));
            this.gridJoystick.SetHorizontalSpacing(Surveying.ResourceIds.GetInt(228667));
            this.gridJoystick.StretchMode = StretchMode.StretchSpacingUniform;
            // Three columns make the nine items a 3x3 pad, so list index equals grid position: 1
            // top, 3 left, 4 centre, 5 right, 7 bottom.
            this.gridJoystick.SetNumColumns(3);
            this.gridJoystick.AutoSize = true;

            this.gridJoystick.ItemClick += (sender, e) =>
            {
                // Direction buttons only; hidden positions 0, 2, 6 and 8 fall through and do
                // nothing.
                if (e.Position == 1 || e.Position == 3 || e.Position == 5 || e.Position == 7)
                {
                    // Remembers whether polling was on, so it can be restored after the rotation
                    // commands are sent.
                    bool isActive = RoboticSetup.TpsInstrument.PollingActive();
                    RoboticSetup.TpsInstrument.StopPolling();
                    // A tracking reflector that is locked in is unlocked first, so the manual
                    // rotation is not held on the target.
                    if(RoboticSetup.TpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Tracking)
                    {
                        if(RoboticSetup.TpsInstrument.CurrentLockStatus == MIRITIA.Instruments.TPS.TPSLockStatus.LockedIn)
                        {
                            RoboticSetup.TpsInstrument.UnlockTarget();
                        }
                    }
                    // Each button slows one axis to Low: 1 and 5 set the vertical speed low, 3 and
                    // 7 the horizontal. For example, position 3 sends HZ Low with the looked-up
                    // vertical value.
                    int speedHZ = (int)TPSRotationSpeed.Medium;
                    int speedVA = Surveying.ResourceIds.GetInt(228823);

                    if (e.Position == 5)
                    {
                        speedVA = (int)TPSRotationSpeed.Low;
                    }
                    else if (e.Position == 3)
                    {
                        speedHZ = (int)TPSRotationSpeed.Low;
                    }
                    else if (e.Position == 7)
                    {
                        speedHZ = (int)TPSRotationSpeed.Low;
                    }
                    else if (e.Position == 1)
                    {
                        speedVA = (int)TPSRotationSpeed.Low;
                    }
                    if(RoboticSetup.TpsInstrument.CurrentVA.IsValue)
                        if(RoboticSetup.TpsInstrument.CurrentVA.Value > Math.PI)
                        {
                            // With a vertical angle above π, for example 3.5 rad, the vertical
                            // speed's sign is flipped, which reverses the vertical direction.
                            speedVA = -speedVA;
                        }

                    // Same button pressed again: the speed steps up. SetSpeed is sent only when
                    // updateItemSpeed actually raised the level, so a press at High only redraws
                    // the labels.
                    if (gridJoystickList[e.Position] == gridItemJoystick)
                    {
                        gridItemJoystick.Checked = true;
                        if (updateItemSpeed())
                        {
                            RoboticSetup.TpsInstrument.SetSpeed(joystickSpeed, speedHZ, speedVA);
                        }

                        updateGridButtonJoystickLabels();
                    }
                    else if (gridItemJoystick == null)
                    {
                        // First selection: rotation is stopped and restarted before the new speeds
                        // are applied at Low.
                        bool bOut = RoboticSetup.TpsInstrument.StopRotation();
                        RoboticSetup.TpsInstrument.StartRotation();
                        joystickSpeed = TPSRotationSpeed.Low;
                        gridItemJoystick = gridJoystickList[e.Position];
                        gridItemJoystick.Checked = true;
                        updateGridButtonJoystickLabels();
                        ((GridAdapter)this.gridJoystick.Adapter).NotifyDataSetChanged();
                        RoboticSetup.TpsInstrument.SetSpeed(joystickSpeed, speedHZ, speedVA);
                    }
                    else
                    {
                        // A different direction was pressed while one was active. The clicked item
                        // is marked checked, then ResetSelection stops rotation and clears the old
                        // selection, so the next direction press starts fresh at Low.
                        gridJoystickList[e.Position].Checked = true;
                        ResetSelection();
                    }
                    #region polling
                    if(isActive)
                    {
                        RoboticSetup.TpsInstrument.StartPolling();
                    }
                    #endregion
                }
                else if (e.Position == 4)
                {
                    #region polling
                    bool isActive = RoboticSetup.TpsInstrument.PollingActive();
                    RoboticSetup.TpsInstrument.StopPolling();
                    #endregion
                    // The centre stop button clears any active selection with polling paused;
                    // nothing happens if the joystick is idle.
                    ResetSelection();
                    #region polling
                    if(isActive)
                    {
                        RoboticSetup.TpsInstrument.StartPolling();
                    }
                    #endregion
                }
            };

            // Item order here fixes the position numbers used by the click handler and by the
            // indexed updates in updateGridButtonJoystickLabels and ResetSelection; inserting or
            // reordering items changes which button does what.
            gridJoystickList = new ButtonGridList();
            ButtonGridItem newItem = new ButtonGridItem();
            newItem.ButtonType = ButtonGridType.Button;
            newItem.Text = "";
            newItem.Visible = false;
            gridJoystickList.Add(newItem);
            newItem = new ButtonGridItem();
            newItem.ButtonType = ButtonGridType.Button;
            newItem.Text = RoboticSetup.Strings[tpslabels.tpsIncreaseHZ];
            newItem.Image = Resource.Drawable.xdo_addstake;
            gridJoystickList.Add(newItem);
            newItem = new ButtonGridItem();
            newItem.ButtonType = ButtonGridType.Button;
            newItem.Text = "";
            newItem.Visible = false;
            gridJoystickList.Add(newItem);
            newItem = new ButtonGridItem();
            newItem.ButtonType = ButtonGridType.Button;
            newItem.Text = RoboticSetup.Strings[tpslabels.tpsDecreaseHZ];
            newItem.Image = Resource.Drawable.xdo_minus;
            gridJoystickList.Add(newItem);
            newItem = new ButtonGridItem();
            newItem.ButtonType = ButtonGridType.Button;
            newItem.Text = "";
            newItem.Image = Resource.Drawable.xdo_stop96;
            gridJoystickList.Add(newItem);
            newItem = new ButtonGridItem();
            newItem.ButtonType = ButtonGridType.Button;
            newItem.Text = RoboticSetup.Strings[tpslabels.tpsIncreaseHZ];
            newItem.Image = Resource.Drawable.xdo_addstake;
            gridJoystickList.Add(newItem);
            newItem = new ButtonGridItem();
            newItem.ButtonType = ButtonGridType.Button;
            newItem.Text = "";
            newItem.Visible = false;
            gridJoystickList.Add(newItem);
            newItem = new ButtonGridItem();
            newItem.ButtonType = ButtonGridType.Button;
            newItem.Text = RoboticSetup.Strings[tpslabels.tpsIncreaseHZ];
            newItem.Image = Resource.Drawable.xdo_minus;
            gridJoystickList.Add(newItem);

            // The ninth item stays hidden and disabled; it only fills the last cell of the 3x3
            // grid.
            newItem = new ButtonGridItem();
            newItem.ButtonType = ButtonGridType.Button;
            newItem.Text = "";
            newItem.Image = Resource.Drawable.tps_nav096;
            newItem.Visible = false;
            newItem.Enabled = false;
            gridJoystickList.Add(newItem);


            // The adapter reads the same list instance, so later changes to items appear after
            // NotifyDataSetChanged.
            GridAdapter gridAdapterNav = new GridAdapter(RoboticSetup, this.gridJoystick, gridJoystickList, Resource.Layout.listview_board_gridrow_2columns);
            gridAdapterNav.BackgroundItemSelection = Resource.Color.xpad_line_color;
            gridAdapterNav.BackgroundItem = Resource.Color.xpad_blue_background;
            gridAdapterNav.BackgroundItemChecked = Resource.Color.xpad_blue_background_clicked;
            gridJoystick.Adapter = gridAdapterNav;

            #endregion

            return view;
        }
        /// <summary>
        /// Steps the speed Low→Medium→High and returns true on each step. It returns false at High
        /// or at any other value, so the caller skips SetSpeed when nothing changed.
        /// </summary>
        private bool updateItemSpeed()
        {
            if (joystickSpeed == TPSRotationSpeed.Low)
            {
                joystickSpeed = TPSRotationSpeed.Medium;
                return true;
            }
            else if (joystickSpeed == TPSRotationSpeed.Medium)
            {
                joystickSpeed = TPSRotationSpeed.High;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Does nothing while idle. Otherwise it updates items 1 and 2, gives the selected item a
        /// different drawable for each speed level, and shows the speed name in item 6.
        /// </summary>
        private void updateGridButtonJoystickLabels()
        {
            if (gridItemJoystick != null)
            {
                gridJoystickList[1].Enabled = true;
                gridJoystickList[2].ResourceColor = Resource.Drawable.xdo_addstake;
                if (joystickSpeed == TPSRotationSpeed.Low)
                {
                    gridItemJoystick.ResourceColor = Resource.Drawable.xdo_add;
                }
                else if (joystickSpeed == TPSRotationSpeed.Medium)
                {
                    gridItemJoystick.ResourceColor = Resource.Drawable.xdo_addtext;
                }
                else
                {
                    gridItemJoystick.ResourceColor = Resource.Drawable.tps_titledialog;
                }
                gridJoystickList[6].Text = joystickSpeed.ToString();
                ((GridAdapter)this.gridJoystick.Adapter).NotifyDataSetChanged();
            }
        }
        /// <summary>
        /// Stops rotation and returns all selection state to idle: the item's colour, the null
        /// selection, the default speed, the stop button's check and the item 6 text. It does
        /// nothing when no item is selected, so repeated stop presses are harmless.
        /// </summary>
        internal void ResetSelection()
        {
            if (gridItemJoystick != null)
            {
                bool bOut = RoboticSetup.TpsInstrument.StopRotation();
                gridItemJoystick.Checked = false;
                gridItemJoystick.ResourceColor = Resource.Drawable.xdo_singlebutton;
                gridItemJoystick = null;
                joystickSpeed = default(TPSRotationSpeed);
                gridJoystickList[4].Checked = false;
                gridJoystickList[6].Text = "";
                ((GridAdapter)this.gridJoystick.Adapter).NotifyDataSetChanged();
            }
        }
    }
}
