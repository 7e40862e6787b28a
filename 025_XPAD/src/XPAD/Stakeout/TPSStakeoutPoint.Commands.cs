/*
 * Carries out the stakeout screen's button and dialog actions: choosing the next point to stake
 * out, opening point pickers, switching voice info on or off, and choosing what the stakeout
 * offsets are measured from. The reference choice goes from ShowReferenceChoice to
 * OnReferenceChoice. That either writes session.SurveyConfig.ReferenceTPS directly or opens
 * ShowQuickActions to pick a reference point, whose result comes back through
 * SelectTopoPointCompleteProc. Each path that changes the reference then calls
 * UpdateReferenceDirection and UpdateReferenceIcon, and recomputes offsets only when IsEdmReady.
 * The methods share topoPoint, referencePoint, nextPointMode and the session's survey config.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using MIRITIA;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using System;
using System.Collections.Generic;
using System.Linq;
using Surveying;
using XPAD.CAD;
using XPAD.Survey;

namespace XPAD.Stakeout
{
    public partial class TPSStakeoutPoint
    {

		#region Button action

		/// <summary>
		/// Indexes 2 to 4 set nextPointMode. Indexes 5 and 6 enter the same branch without changing
		/// it, so the search reruns with whatever mode is current. Index 7 opens the CAD picker and
		/// 8 the job's point list. Any other index does nothing.
		/// </summary>
		private void HandleCommand(int index)
		{
			if (index >= 2 && index <= 6)
			{
				if (index == 2)
				{
					nextPointMode = StakeoutNextPointMode.NextPointToStakeoutMode_Distance;
				}
				else if (index == 3)
				{
					nextPointMode = StakeoutNextPointMode.NextPointToStakeoutMode_WorkingOrder;
				}
				else if (index == 4)
				{
					nextPointMode = StakeoutNextPointMode.NextPointToStakeoutMode_InsertionOrder;
				}

				// Manual mode skips the automatic search, so the selected point stays as it is.
				if (nextPointMode != StakeoutNextPointMode.NextPointToStakeoutMode_Manual)
				{
                    TTopoPoint pt;
					// The current target, pause state and measured position are passed so the
					// survey can choose the next point relative to them. A false result means no
					// candidate was found and only a warning is shown.
					if (session.Survey.GetNextPointToStakeout(isPaused == true, nextPointMode, topoPoint,
							IsEdmReady, MeasuredPoint, out pt) == true)
                    {
						topoPointInput.PointSelected = pt;
                    }
                    else
                    {
                        Messages.MessageWarningOK(this, "", labels[366]);
                    }
				}
			}
			else if (index == 7)
			{
				Intent intent = new Intent(this, typeof(XCad4DActivity));
				// AllTopoPoint lets any topo point be chosen, unlike the SelectedPointOnly pick
				// used for reference points; the result comes back under SelectPointCode.
				intent.PutExtra(SelectTopoPointKey, (short)SelectTopoPointValue.AllTopoPoint);
				StartActivityForResult(intent, SelectPointCode);
			}
			else if (index == 8)
            {
				Intent intent = new Intent(this, typeof(JobSurveyDataActivity));
				intent.PutExtra(JobSurveyDataActivity.PARAM_JOBSURVEYDATA_TYPE, (short)JobSurveyDataType.Points);
				StartActivityForResult(intent, JobSurveyDataTopoSurveyListID);
			}
		}

		/// <summary>
		/// Makes the point the current stakeout target, reloads settings, then starts turning the
		/// instrument toward it, with auto-positioning following the profile setting.
		/// </summary>
		private void ShowTopoPoint(TTopoPoint point)
		{
			topoPoint = point;
			targetPoint = point.PointPosition;
			pointName = point.PointName;
			LoadSettings();
			StartTurnToPoint(tpsInstrument.TPSProfile.TPSSettings.AutoPositionOnStakeout);

			if (IsEdmReady)
			{
				// Min and max normalise the corners whatever the relative positions. For example,
				// measured (10,50) and target (30,20) give the window (10,20)-(30,50), framing
				// both points.
				RectangleD rect;
				rect.X1 = Math.Min(MeasuredPoint.X, targetPoint.X);
				rect.Y1 = Math.Min(MeasuredPoint.Y, targetPoint.Y);
				rect.X2 = Math.Max(MeasuredPoint.X, targetPoint.X);
				rect.Y2 = Math.Max(MeasuredPoint.Y, targetPoint.Y);
				cadView.ZoomWindow(rect.X1, rect.Y1, rect.X2, rect.Y2);
			}
			else
			{
				// Without a measurement there is only one point to show, so the view is centred on
				// the target.
				cadView.MoveView(targetPoint.X, targetPoint.Y);
			}
		}

		private void OnVocalInfoClick(object sender, EventArgs e)
		{
			// The flag lives only in the session config, so the icon must be refreshed right after
			// every toggle.
			session.SurveyConfig.VocalInfo = !session.SurveyConfig.VocalInfo;
			UpdateVocalIcon();
		}

		private void UpdateVocalIcon()
		{
			if (session.SurveyConfig.VocalInfo)
			{
				recordButton.SetImageResource(Resource.Drawable.VocalInfoOn32);
			}
			else
			{
				recordButton.SetImageResource(Resource.Drawable.VocalInfoOff32);
			}
		}

		private void ShowReferenceChoice(object sender, EventArgs e)
		{
			// Item 3 shows the reference point's name only when one exists and differs from the
			// current target; otherwise it shows the generic label.
			string[] items = new string[5];
			items[0] = labels[15];
			items[1] = labels[16];
			items[2] = labels[17];
			if (referencePoint != null && (topoPoint == null || referencePoint.Id != topoPoint.Id))
			{
				items[3] = labels[18] + StringTable.GetString2(435) + referencePoint.PointName;
			}
			else
			{
				items[3] = labels[18] + StringTable.GetString2(435) + labels[19];
			}
			items[4] = labels[20];

			int selected;
			// The preselected index matches the case numbers in OnReferenceChoice. TPSPosition,
			// and any value not listed, falls back to item 0.
			if (session.SurveyConfig.ReferenceTPS == TTPSStakeoutReference.ReferenceTPS_Central)
			{
				selected = 1;
			}
			else if (session.SurveyConfig.ReferenceTPS == TTPSStakeoutReference.ReferenceTPS_Approx)
			{
				selected = 2;
			}
			else if (session.SurveyConfig.ReferenceTPS == TTPSStakeoutReference.ReferenceTPS_TopPoint)
			{
				selected = 3;
			}
			else
			{
				selected = 0;
			}

			MIRITIA.Messages.MessageSingleChoiceList(this, MIRITIA.Messages.DialogButton.Ok | MIRITIA.Messages.DialogButton.Cancel, labels[21], items, selected, OnReferenceChoice);
		}

		/// <summary>
		/// Cancel leaves the config untouched. Any other button applies the chosen index.
		/// </summary>
		private void OnReferenceChoice(MIRITIA.Messages.DialogButton button, int index)
		{
			if (button != MIRITIA.Messages.DialogButton.Cancel)
			{
				string message = "";
				switch (index)
				{
					case 0:
						session.SurveyConfig.ReferenceTPS = TTPSStakeoutReference.ReferenceTPS_TPSPosition;
						message = labels[22];
						break;
					case 1:
						session.SurveyConfig.ReferenceTPS = TTPSStakeoutReference.ReferenceTPS_Central;
						message = labels[23];
						break;
					case 2:
						session.SurveyConfig.ReferenceTPS = TTPSStakeoutReference.ReferenceTPS_Approx;
						message = labels[24];
						break;
					// Without a usable reference point, option 3 opens the point picker instead.
					// Index is set to -1 so the refresh below is skipped until a point is actually
					// chosen.
					case 3:
						if (referencePoint != null && (topoPoint == null || referencePoint.Id != topoPoint.Id))
						{
							session.SurveyConfig.ReferenceTPS = TTPSStakeoutReference.ReferenceTPS_TopPoint;
							message = labels[25];
							break;
						}
						ShowQuickActions();
						index = -1;
						break;
					// Option 4 always opens the picker. Index 4 is outside the refresh list, so
					// nothing is recomputed yet.
					case 4:
						ShowQuickActions();
						break;
				}

				if (index == 0 || index == 1 || index == 2 || index == 3)
				{
					UpdateReferenceDirection();
					UpdateReferenceIcon();
					// Offsets need a measured point, so they are recomputed and redrawn only when
					// EDM data is ready.
					if (IsEdmReady)
					{
						bool b = ComputeStakeoutOffsets();
						UpdateDisplay(false, false);
					}
				}

				// Message stays empty on the picker paths, so a confirmation appears only when a
				// reference was actually set.
				if (message.Length > 0)
				{
					ShowMessage(message);
				}
			}
		}

		/// <summary>
		/// Offers three sources for a reference point: CAD selection, the job's point list and the
		/// job's measurement list. The action ids 0 to 2 match the cases in OnQuickActionSelected2.
		/// </summary>
		private void ShowQuickActions()
        {
			List<QuickAction> actions = new List<QuickAction>();
			actions.Add(new QuickAction(Resources.GetDrawable(Resource.Drawable.showCADToolbarItem32), labels[11], 0));
			actions.Add(new QuickAction(Resources.GetDrawable(Resource.Drawable.showListViewTopoTitle32), labels[12], 1));
			actions.Add(new QuickAction(Resources.GetDrawable(Resource.Drawable.TrajectLineDataTitle32), labels[12], 2));

			if (actions.Count > 0)
			{
				MIRITIA.Components.UI.Dialogs.DialogMenuList(this, labels[13], actions, true, true,
						Resources.GetDimensionPixelSize(Resource.Dimension.QuickActionMenuListItem_Width), OnQuickActionSelected2);
			}
		}

		private void OnQuickActionSelected2(int index)
        {
            switch (index)
            {
				case 0:
					// Each case registers SelectTopoPointCompleteProc before launching, so the
					// selection result is routed back here.
					SetSelectTopoPointCompleteProc(SelectTopoPointCompleteProc);
					Intent intent0 = new Intent(this, typeof(XCad4DActivity));
					intent0.PutExtra(SelectTopoPointKey, (short)SelectTopoPointValue.SelectedPointOnly);
					StartActivityForResult(intent0, SelectPointCode);
					break;
				case 1:
					SetSelectTopoPointCompleteProc(SelectTopoPointCompleteProc);
					Intent intent1 = new Intent(this, typeof(JobSurveyDataActivity));
					intent1.PutExtra(JobSurveyDataActivity.PARAM_JOBSURVEYDATA_TYPE, (short)JobSurveyDataType.Points);
					StartActivityForResult(intent1, JobSurveyDataTopoSurveyListID);
					break;
				case 2:
					SetSelectTopoPointCompleteProc(SelectTopoPointCompleteProc);
					Intent intent2 = new Intent(this, typeof(JobSurveyDataActivity));
					intent2.PutExtra(JobSurveyDataActivity.PARAM_JOBSURVEYDATA_TYPE, (short)JobSurveyDataType.JOB_SURVEY_DATATYPE_MEAS);
					StartActivityForResult(intent2, JobSurveyDataTrajectSurveyListID);
					break;
			}
		}

		public void SelectTopoPointCompleteProc(Result resultCode, Intent data)
		{
			if ((resultCode == Result.Ok) && (data != null))
			{
				// The picked point is read from slot 0 of the temporary list, and the list is then
				// cleared so later picks start empty.
				referencePoint = session.Survey.GetTmpTopoPointObj(0);
				session.Survey.ClearTmpTopoPointList();

				if (referencePoint != null)
				{
                    // A reference equal to the stakeout target is rejected with a warning, and the
                    // previous ReferenceTPS is kept.
                    if (topoPoint != null && referencePoint.Id == topoPoint.Id)
                    {
                        MIRITIA.Messages.MessageWarningOK(this, AppBar.Title, labels[14]);
                    }
                    else
                    {
						session.SurveyConfig.ReferenceTPS = TTPSStakeoutReference.ReferenceTPS_TopPoint;
						UpdateReferenceDirection();
						UpdateReferenceIcon();
						if (IsEdmReady == true)
						{
							bool b = ComputeStakeoutOffsets();
							UpdateDisplay(false, false);
						}
					}
				}
			}
			// The handler is unregistered on every outcome, including cancel, so unrelated results
			// are not routed here.
			SetSelectTopoPointCompleteProc(null);
		}

		/// <summary>
		/// The panel shows Point direction only when the drawing is not initialised and the
		/// reference is TopPoint. Every other case gives TPS. The TopPoint branch reads
		/// referencePoint.PointName, so it needs a non-null referencePoint.
		/// </summary>
		private void UpdateReferenceDirection()
		{
			if (isDrawingInitialized)
			{
				if (tpsInstrument.TPSProfile.TPSSettings.RemoteControl)
				{
					stakeoutPanel.ReferenceDirection = StakeoutReference.TPS;
				}
				else
				{
					stakeoutPanel.ReferenceDirection = StakeoutReference.TPS;
				}
			}
			else if (session.SurveyConfig.ReferenceTPS == TTPSStakeoutReference.ReferenceTPS_TPSPosition
				|| session.SurveyConfig.ReferenceTPS == TTPSStakeoutReference.ReferenceTPS_Central)
			{
				if (tpsInstrument.TPSProfile.TPSSettings.RemoteControl)
				{
					stakeoutPanel.ReferenceDirection = StakeoutReference.TPS;
				}
				else
				{
					stakeoutPanel.ReferenceDirection = StakeoutReference.TPS;
				}
			}
			else if (session.SurveyConfig.ReferenceTPS == TTPSStakeoutReference.ReferenceTPS_TopPoint)
			{
				stakeoutPanel.ReferenceDirection = StakeoutReference.Point;
			    stakeoutPanel.ReferencePoint = referencePoint.PointName;
			}
			else
			{
				stakeoutPanel.ReferenceDirection = StakeoutReference.TPS;
			}
			// Reset runs after every direction change so the panel does not keep values computed
			// for the old reference.
			stakeoutPanel.ResetAll();
		}

		private void UpdateReferenceIcon()
		{
			// A ReferenceTPS value not listed here leaves the button's current image unchanged.
			if (session.SurveyConfig.ReferenceTPS == TTPSStakeoutReference.ReferenceTPS_TPSPosition)
			{
				measureButton.SetImageResource(Resource.Drawable.RefToTPSPos32);
			}
			else if (session.SurveyConfig.ReferenceTPS == TTPSStakeoutReference.ReferenceTPS_Central)
			{
				measureButton.SetImageResource(Resource.Drawable.RefToCenter32);
			}
			else if (session.SurveyConfig.ReferenceTPS == TTPSStakeoutReference.ReferenceTPS_TopPoint)
			{
				measureButton.SetImageResource(Resource.Drawable.RefToTopoPt32);
			}
			else if (session.SurveyConfig.ReferenceTPS == TTPSStakeoutReference.ReferenceTPS_Approx)
			{
				measureButton.SetImageResource(Resource.Drawable.RefForward32);
			}
		}

		#endregion

	}
}
