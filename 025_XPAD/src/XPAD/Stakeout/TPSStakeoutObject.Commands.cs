/*
 * Handles toolbar commands and reference selection for the total-station stakeout screen. Toolbar
 * codes either turn the instrument toward the target or start another activity for a result. On a
 * motorized instrument the turn runs as a WaitingDialogTask background procedure, and the polling
 * timers are stopped during the move. The reference menu and the quick-action menu change
 * session.SurveyConfig.ReferenceTPS and TopoPoint. ApplyReferenceDirection then maps that
 * reference onto the stakeout panel, and in slope mode the stakeout point is recomputed. Point
 * picking works through a completion procedure that is registered before the picker activity
 * starts and cleared when it returns.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hardware;

using MIRITIA.Core;
using MIRITIA.Instruments.TPS;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Dialogs;
using Messages = MIRITIA.Messages;
using DialogButton = MIRITIA.Messages.DialogButton;

#pragma warning disable 618

namespace XPAD.Stakeout
{
    public partial class TPSStakeoutObject : BaseActivity,
        IOnBarListener, ISensorEventListener
    {
#region IOnBarListener Members

/// <summary>
/// Maps a toolbar item id to its action, and ids with no branch do nothing. Any exception thrown
/// while handling a command is caught and discarded by the empty catch below.
/// </summary>
private void DispatchCommand(int itemCode)
{
    try
    {
        if (itemCode == Resource.Id.button_left)
        {
            // The configured auto-position is used only when it is Horizontal or
            // VerticalAndHorizontal. Any other setting, such as None, still makes the left button
            // turn the instrument horizontally.
            if (instrument.TPSProfile.TPSSettings.AutoPositionOnStakeout == TPSTurnToPoint.Horizontal || instrument.TPSProfile.TPSSettings.AutoPositionOnStakeout == TPSTurnToPoint.VerticalAndHorizontal)
            {
                TurnToPoint(instrument.TPSProfile.TPSSettings.AutoPositionOnStakeout);
            }
            else
            {
                TurnToPoint(TPSTurnToPoint.Horizontal);
            }
        }
        else if (itemCode == Resource.Id.button_right)
        {
            Intent fieldBookNote = new Intent(this, typeof(Survey.FieldBookNoteActivity));
            // READ_ONLY is false, so the note activity opens for editing rather than viewing.
            fieldBookNote.PutExtra(ParameterName.READ_ONLY, false);
            StartActivityForResult(fieldBookNote, (int)BackActivityResults.FieldBookNote);
        }
        else if (itemCode == Resource.Id.button_survey_data)
        {
            Intent fieldBook = new Intent(this, typeof(Survey.JobSurveyDataActivity));
            StartActivityForResult(fieldBook, (int)BackActivityResults.Survey);
        }
        else if (itemCode == Resource.Id.button_settings)
        {
            // salvo il calcolo della calibrazione elettronica
            IsBubbleEnabled = session.SurveyConfig.CheckEBubble;

            Intent settings = new Intent(this, typeof(Settings.SettingsActivity));
            // PutExtra returns the same Intent, so intent and settings are one object, and its
            // FEATURE extra selects the TPS preferences page.
            Intent intent =  settings.PutExtra(ParameterName.FEATURE, (int)SettingFeature.TpsPreferencesSettings);
            StartActivityForResult(intent, (int)BackActivityResults.Settings);
        }
        else if (itemCode == Resource.Id.button_change_stakeout)
        {
            Intent selectStakeOut = new Intent(this, typeof(Surfaces.dlgSelectRefSurface));
            // The current reference surface id and project visibility are passed so the selection
            // dialog can start from the present choice.
            selectStakeOut.PutExtra(ParameterName.STAKEOUT_SURFACE_ID, (int)session.SurveyConfig.ReferenceSurfaceID);
            selectStakeOut.PutExtra(ParameterName.PROJECT_VISIBLE, session.SurveyConfig.DisplayReferenceSurvey);
            StartActivityForResult(selectStakeOut, (int)BackActivityResults.StakeOutSurface);
        }
        else if (itemCode == Resource.Id.button_back)
        {
            Intent result = new Intent();
            // The back button returns Ok with TAKE_OBJECT_VISIBLE set to true to the calling
            // activity and then closes this one.
            result.PutExtra(ParameterName.TAKE_OBJECT_VISIBLE, true);
            SetResult(Android.App.Result.Ok, result);
            Finish();
        }
    }
    catch
    {
    }
}

#endregion

#region Virtual Procedures
           
    /// <summary>
    /// Moves the instrument only when it is motorized and turnTo is not None. That case starts the
    /// background positioning task and returns at once. Otherwise it only recomputes bearing, slope
    /// and distance and refreshes the guidance arrows.
    /// </summary>
    private void TurnToPoint(TPSTurnToPoint turnTo)
    {
        if (instrument.IsMotorized)
        {
            if (turnTo != TPSTurnToPoint.None)
            {
                WaitingDialogTask positioning = new WaitingDialogTask(
                    (Context)this, AppBar.Title, labels[(int)StakeoutStrings.TPS_Positioning],
                    new WaitingDialogTaskMainProc(this.PositionInBackground),
                    null);

                // The task's arguments are Java strings, so the enum travels as its integer text,
                // for example the Horizontal value as a string. PositionInBackground compares
                // against that same text.
                Java.Lang.String[] typeOfPosition = { new Java.Lang.String(((int)turnTo).ToString()) };

                positioning.Execute(typeOfPosition);
                return;
            }
        }

        double horizAngle;
        XDouble vertAngle;
        double distance;

        CalculateBearingAndSlope(out horizAngle, out vertAngle, out distance);
        UpdateArrows(horizAngle, vertAngle, distance);
    }

    /// <summary>
    /// Runs inside the waiting-dialog task and always returns true. Only the text of Horizontal
    /// selects a horizontal-only turn, and any other value, None included, is treated as
    /// VerticalAndHorizontal.
    /// </summary>
    private bool PositionInBackground(WaitingDialogTaskUpdateMessage updateMessageProc, params Java.Lang.String[] args)
    {
        TPSTurnToPoint turnToPoint = TPSTurnToPoint.None;
 
        String positionType = ((Java.Lang.String)args[0]).ToString();
        if (positionType == ((int)TPSTurnToPoint.Horizontal).ToString())
        {
            turnToPoint = TPSTurnToPoint.Horizontal;
        }
        else
        {
            turnToPoint = TPSTurnToPoint.VerticalAndHorizontal;
        }

        double horizAngle;
        XDouble vertAngle;
        double distance;

        CalculateBearingAndSlope(out horizAngle, out vertAngle, out distance);

        // The panel reset is posted to the UI thread because this procedure runs in the background
        // task.
        RunOnUiThread(() =>
            {
                stakeoutPanel.ResetAll();
            });

        // Polling stops while the motors move, and the finally block restarts it even if
        // PositioningAbsolute throws.
        StopPollingTimers();

        try
        {
            // The vertical angle is sent only when it holds a value. A VerticalAndHorizontal
            // request with no vertical value turns the horizontal axis only.
            if (vertAngle.IsValue && turnToPoint == TPSTurnToPoint.VerticalAndHorizontal)
            {
                instrument.PositioningAbsolute(horizAngle, (double)vertAngle.Value);
            }
            else
            {
                instrument.PositioningAbsolute(horizAngle);    
            }
        }
        finally
        {
            StartPollingTimers();
        }

        return true;
    }
 
#endregion

#region Events Handlers

    /// <summary>
    /// Flips the spoken-information setting in the survey configuration and refreshes its icon to
    /// match.
    /// </summary>
    private void OnVocalToggleClick(object sender, EventArgs e)
    {
        session.SurveyConfig.VocalInfo = !session.SurveyConfig.VocalInfo;
        UpdateVocalIcon();
    }

    private void UpdateVocalIcon()
    {
        // The ZoomInButton view serves as the vocal toggle here and is cast to ImageView to change
        // its picture. It shows a sound-wave icon when vocal info is on and a mute icon when it is
        // off.
        if (session.SurveyConfig.VocalInfo)
        {
            ((ImageView)ZoomInButton).SetImageResource(Resource.Drawable.Grey_SoundWave_icon_48);
        }
        else
        {
            ((ImageView)ZoomInButton).SetImageResource(Resource.Drawable.Grey_SoundMute_icon_48);
        }
    }   

    private void ShowReferenceMenu(object sender, EventArgs e)
    {
        // Builds the five-entry reference list. OnReferenceChosen compares entries against
        // ReferenceMenuItem values and treats index 4 as the entry that opens the point-selection
        // quick actions.
        string[] btnManage = new string[5];  	      

        btnManage[0] = labels[(int)StakeoutStrings.Button_Unset_StakeOut] ;
        btnManage[1] = labels[(int)StakeoutStrings.Menu_Point_StakeOut_List];
        btnManage[2] = labels[(int)StakeoutStrings.Menu_Point_TakeOut_List] ;

        if (TopoPoint != null)
        {
            // When a point is already chosen, its name is shown; otherwise the entry shows the
            // select-point prompt.
            btnManage[3] = labels[(int)StakeoutStrings.Button_StakeOut_Point] + ": " + TopoPoint.PointName;
        }
        else
        {
            btnManage[3] = labels[(int)StakeoutStrings.Button_StakeOut_Point] + ": " + labels[(int)StakeoutStrings.Select_Point_StakeOut];
        }

        btnManage[4] = labels[Surveying.ResourceIds.GetInt(305377)];
 
        // Picks which entry starts checked from the current reference. Any reference not listed,
        // including StakeOutPt and CurrentDirection, checks the Point entry.
        int ty_s = -1;

        if (session.SurveyConfig.ReferenceTPS == Survey.TTPSStakeoutReference.HorizontalAngleZero)
        {
            ty_s = (int)ReferenceMenuItem.HorizontalAngleZero;
        }
        else if (session.SurveyConfig.ReferenceTPS == Survey.TTPSStakeoutReference.SurfaceAxresLinearDeflection)
        {
            ty_s = (int)ReferenceMenuItem.SurfaceAxesLinearDeflection;
        }
        else if (session.SurveyConfig.ReferenceTPS == Survey.TTPSStakeoutReference.SurfaceAxresAngularDeflection)
        {
            ty_s = (int)ReferenceMenuItem.SurfaceAxesAngularDeflection;
        }
        else
        {
            ty_s = (int)ReferenceMenuItem.Point;
        }

        Messages.MessageSingleChoiceList(
                    this, 
                    DialogButton.Cancel,
                    labels[(int)StakeoutStrings.Menu_Stake_Reference_Title],
                    btnManage,
                    ty_s,
                    this.OnReferenceChosen);
    }
    
    /// <summary>
    /// Applies the chosen reference, and Cancel leaves everything unchanged. Message stays empty
    /// for choices that only open the quick actions, so nothing is shown for them.
    /// </summary>
    private void OnReferenceChosen(DialogButton button, int whichButton)
    {
        if (button != DialogButton.Cancel)
        {
            String Message = "";

            switch (whichButton)
            {
                case (int)ReferenceMenuItem.HorizontalAngleZero:
                    session.SurveyConfig.ReferenceTPS = Survey.TTPSStakeoutReference.HorizontalAngleZero;
                    Message = labels[(int)StakeoutStrings.Menu_Stake_Reference_Azimuth];
                    break;
                case (int)ReferenceMenuItem.SurfaceAxesLinearDeflection:
                    session.SurveyConfig.ReferenceTPS = Survey.TTPSStakeoutReference.SurfaceAxresLinearDeflection;
                    Message = labels[(int)StakeoutStrings.Menu_Stake_Reference_Linear];
                    break;
                case (int)ReferenceMenuItem.SurfaceAxesAngularDeflection:
                    session.SurveyConfig.ReferenceTPS = Survey.TTPSStakeoutReference.SurfaceAxresAngularDeflection;
                    Message = labels[(int)StakeoutStrings.Menu_Stake_Reference_Angular];
                    break;
                case (int)ReferenceMenuItem.Point:
                    if (TopoPoint != null)
                    {
                        session.SurveyConfig.ReferenceTPS = Survey.TTPSStakeoutReference.StakeOutPt;
                        Message = labels[(int)StakeoutStrings.Menu_Stake_Reference_Point];
                    }
                    else
                    {
                        // Choosing Point with no point selected opens the selection menu instead
                        // of changing the reference.
                        ShowQuickActions();

                        // whichButton is replaced with the integer value of Result.Canceled. The
                        // check below then decides from that value whether the reference is
                        // reapplied.
                        whichButton = (int)Android.App.Result.Canceled;
                    }
                    break;
                // Index 4 only opens the selection menu. The reference changes later, in
                // SelectTopoPointCompleteProc, once a point is picked.
                case 4:
                    ShowQuickActions();
                    break;
            }

            if ((whichButton == (int)ReferenceMenuItem.HorizontalAngleZero) || 
                (whichButton == (int)ReferenceMenuItem.SurfaceAxesLinearDeflection) ||
                (whichButton == (int)ReferenceMenuItem.SurfaceAxesAngularDeflection) || 
                (whichButton == (int)ReferenceMenuItem.Point))
            {   
                // The panel direction and the icon are refreshed first. In slope mode the stakeout
                // point is then recomputed, and if that computation fails the displays are reset
                // instead of updated.
                ApplyReferenceDirection();
                UpdateReferenceIcon();
                if (IsSlopeMode)
                {
                    if (ComputeStakeoutPoint())
                    {
                        UpdateStakeoutView(true, false);
                    }
                    else
                    {
                        ResetDisplays();
                    }
                }
            }

            // A message needs at least two characters to be shown, so the empty string set above
            // suppresses it.
            if (Message.Length > 1)
            {
                ShowMessage(Message);
            }
        }
    }

    /// <summary>
    /// Offers three ways to pick the stakeout point, each with the same icon and with its
    /// StakeoutMethod value as the item id. Three items are always added, so the count check always
    /// passes.
    /// </summary>
    private void ShowQuickActions()
    {
        List<QuickAction> typeOfStakeoutList = new List<QuickAction>();

        typeOfStakeoutList.Add(new QuickAction(
                                this.Resources.GetDrawable(Resource.Drawable.menu_stakeout), 
                                labels[(int)StakeoutStrings.Menu_Point_StakeOut_CAD],
                                (long)StakeoutMethod.CAD));

        typeOfStakeoutList.Add(new QuickAction(
                                this.Resources.GetDrawable(Resource.Drawable.menu_stakeout), 
                                labels[(int)StakeoutStrings.Menu_Point_StakeOut_List],
                                (long)StakeoutMethod.StakeOutList));

        typeOfStakeoutList.Add(new QuickAction(
                                    this.Resources.GetDrawable(Resource.Drawable.menu_stakeout), 
                                    labels[(int)StakeoutStrings.Menu_Point_TakeOut_List],
                                    (long)StakeoutMethod.TakeOutList));

        if (typeOfStakeoutList.Count > 0)
        { 
            Dialogs.DialogMenuList(
                    this,
                    labels[(int)StakeoutStrings.Button_StakeOut_Point_Description],
                    typeOfStakeoutList,
                    false,
                    false, 
                    Resources.GetDimensionPixelSize(Resource.Dimension.icon_size),
                    this.OnQuickActionClick);
        }
    }

    /// <summary>
    /// The item code is taken relative to StakeoutMethod.CAD, so offsets 0, 1 and 2 open the CAD
    /// view, the stakeout list and the take-out list, and other offsets do nothing. Each case
    /// registers SelectTopoPointCompleteProc before starting the activity, so the result can be
    /// routed back here.
    /// </summary>
    private void OnQuickActionClick(int itemCode)
    {
        switch (itemCode - (int)StakeoutMethod.CAD)
        {
            case 0:
                this.SetSelectTopoPointCompleteProc(new SelectCompleteProc(SelectTopoPointCompleteProc));
                Intent xCad = new Intent(this, typeof(CAD.XCad4DActivity)).PutExtra(ParameterName.SELECTION_ACTIVITY, (short)TActivityType.atStakeoutCad);
                this.StartActivityForResult(xCad, (int)BackActivityResults.CAD);
                break;

            case 1:
                this.SetSelectTopoPointCompleteProc(new SelectCompleteProc(SelectTopoPointCompleteProc));
                Intent soData = new Intent(this, typeof(XPAD.Survey.JobSurveyDataActivity)).PutExtra(ParameterName.SELECTION_ACTIVITY, (short)TActivityType.atStakeoutList);
                this.StartActivityForResult(soData, (int)BackActivityResults.Survey);
                break;

            case 2:
                this.SetSelectTopoPointCompleteProc(new SelectCompleteProc(SelectTopoPointCompleteProc));
                Intent toData = new Intent(this, typeof(XPAD.Survey.JobSurveyDataActivity));
                toData.PutExtra(ParameterName.SELECTION_ACTIVITY, (short)TActivityType.atTakeOutList);
                this.StartActivityForResult(toData, (int)BackActivityResults.Survey);
                break;
        }
    }

    /// <summary>
    /// Finishes a point pick. On Ok with data, it takes the first temporary topo point, empties the
    /// temporary list and makes that point the reference. Then it repeats the refresh done in
    /// OnReferenceChosen.
    /// </summary>
    public void SelectTopoPointCompleteProc(Result resultCode, Intent data)
    {
        if (resultCode == Android.App.Result.Ok)
        {
            if (data != null)
            {
                TopoPoint = session.Survey.GetTmpTopoPointObj(0);
                session.Survey.ClearTmpTopoPointList();
                if (TopoPoint != null)
                {
                    session.SurveyConfig.ReferenceTPS = Survey.TTPSStakeoutReference.StakeOutPt;
                    ApplyReferenceDirection();
                    UpdateReferenceIcon();
                    if (IsSlopeMode)
                    {
                        if (ComputeStakeoutPoint())
                        {
                            UpdateStakeoutView(true, false);
                        }
                        else
                        {
                            ResetDisplays();
                        }
                    }
                }
            }
        }
        // The completion procedure is cleared on every return, including cancel, so a later
        // activity result is not handled as a point pick.
        this.SetSelectTopoPointCompleteProc(null);
    }

    #region Private Member Procedures

    /// <summary>
    /// Maps the survey reference onto the panel. Auto-advance, HorizontalAngleZero and
    /// CurrentDirection use North under remote control and TPS otherwise. StakeOutPt uses the
    /// selected point's name, so TopoPoint must be set, and the surface-axis references fall back
    /// to TPS.
    /// </summary>
    private void ApplyReferenceDirection()
    {
        if (IsAutoAdvance)
        {
            if (instrument.TPSProfile.TPSSettings.RemoteControl)
            {
                stakeoutPanel.ReferenceDirection = StakeoutReference.North;
            }
            else
            {
                stakeoutPanel.ReferenceDirection = StakeoutReference.TPS;
            }
        }
        else if (session.SurveyConfig.ReferenceTPS == Survey.TTPSStakeoutReference.HorizontalAngleZero || session.SurveyConfig.ReferenceTPS == Survey.TTPSStakeoutReference.CurrentDirection)
        {
            if (instrument.TPSProfile.TPSSettings.RemoteControl)
            {
                stakeoutPanel.ReferenceDirection = StakeoutReference.North;
            }
            else
            {
                stakeoutPanel.ReferenceDirection = StakeoutReference.TPS;
            }
        }
        else if (session.SurveyConfig.ReferenceTPS == Survey.TTPSStakeoutReference.StakeOutPt)
        {
            stakeoutPanel.ReferenceDirection = StakeoutReference.Point;
            stakeoutPanel.ReferencePoint = TopoPoint.PointName;
        }
        else
        {
            stakeoutPanel.ReferenceDirection = StakeoutReference.TPS;
        }
        // The panel is reset after every change so no values computed for the previous reference
        // stay on screen.
        stakeoutPanel.ResetAll();
    }
  
    #endregion

#endregion
}
}
