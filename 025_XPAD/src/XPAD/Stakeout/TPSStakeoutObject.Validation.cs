/*
 * Sets which bottom-bar buttons, labels and progress bar are shown for each measuring panel state.
 * It also checks a computed stakeout point against the survey tolerances before storing it.
 * SetPanelState is driven by an integer step value, and the input panels are enabled only while no
 * measurement is running. ValidateAndStore does nothing unless ComputeStakeoutPoint succeeds.
 * Every deviation that exceeds its tolerance raises one yes/no message whose answer is passed to
 * ForceStore; if nothing exceeds, ForceStore is called directly with Yes, so ForceStore is the
 * single store path.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using Android.Hardware;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using MIRITIA.Instruments;

using A5 = Android.Views;

using XPAD.TPS;
using Utils = MIRITIA.Core.Utils;
using R = XPAD.Resource;

namespace XPAD.Stakeout
{
	public partial class TPSStakeoutObject : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ISensorEventListener
	{
		/// <summary>
		/// Applies the panel state for a measuring step: 0 idles with tools shown, 1 runs a
		/// measurement with the progress bar shown, 2 shows the result. Any other value is stored
		/// in panelState but leaves every view unchanged.
		/// </summary>
		void SetPanelState(int value)
		{
			panelState = value;

			if (panelState == 0)
			{
				progressBar.Visibility = ViewStates.Invisible;
				BottomBar.SetButtonVisibility(R.Id.btnNext, ViewStates.Visible);
				BottomBar.SetButtonVisibility(R.Id.btnSettings, ViewStates.Visible);
				BottomBar.SetButtonVisibility(R.Id.btnOrientation, ViewStates.Visible);
				BottomBar.SetButtonVisibility(R.Id.btnBack, ViewStates.Visible);
				BottomBar.SetButtonVisibility(R.Id.btnHelp, ViewStates.Visible);
				BottomBar.SetButtonVisibility(R.Id.btnStakeoutList, ViewStates.Visible);
                
				// Clear data is offered only outside Total_Stations mode with the compass active;
				// states 1 and 2 hide it regardless of mode.
				if (stakeoutMode != ObjectStakeoutMode.Total_Stations && IsCompassActive)
				{
					BottomBar.SetButtonVisibility(R.Id.btnClearData, ViewStates.Visible);
				}
			
				// On a phone in portrait, DistanceLabel follows its own text; on a tablet or in
				// landscape its visibility is decided by whether BearingLabel has text.
				if (!Utils.IsTablet(this) && !Utils.IsLandscape(this))
				{
					// Empty labels use Gone so they take no layout space, whereas bar buttons use
					// Invisible and keep their slots.
					if (DistanceLabel.Text.Length > 0)
						DistanceLabel.Visibility = ViewStates.Visible;
					else
						DistanceLabel.Visibility = ViewStates.Gone;
				}
				else
				{
					if (BearingLabel.Text.Length > 0)
						DistanceLabel.Visibility = ViewStates.Visible;
					else
						DistanceLabel.Visibility = ViewStates.Gone;
				}
				
				BearingLabel.Visibility = ViewStates.Visible;
			
				if (HeightLabel.Text.Length > 0)
					HeightLabel.Visibility = ViewStates.Visible;
				else
					HeightLabel.Visibility = ViewStates.Gone;
			
				StatusLabel.Visibility = ViewStates.Visible;
			}	
			else if (panelState == 1)
			{
				BottomBar.SetButtonVisibility(R.Id.btnNext, ViewStates.Invisible);
				BottomBar.SetButtonVisibility(R.Id.btnSettings, ViewStates.Invisible);
				BottomBar.SetButtonVisibility(R.Id.btnOrientation, ViewStates.Invisible);
				BottomBar.SetButtonVisibility(R.Id.btnBack, ViewStates.Invisible);
				BottomBar.SetButtonVisibility(R.Id.btnHelp, ViewStates.Invisible);
				BottomBar.SetButtonVisibility(R.Id.btnClearData, ViewStates.Invisible);
                // The stakeout list button is hidden here and shown again by state 0.
                BottomBar.SetButtonVisibility(R.Id.btnStakeoutList, ViewStates.Invisible);
				
				// While measuring, all result labels collapse and the progress bar restarts from
				// 0, so a previous run's progress never shows.
				DistanceLabel.Visibility = ViewStates.Gone;
				BearingLabel.Visibility = ViewStates.Gone;
				HeightLabel.Visibility = ViewStates.Gone;
				StatusLabel.Visibility = ViewStates.Gone;
				progressBar.Visibility = ViewStates.Visible;
				progressBar.Progress = 0;
			}
			else if (panelState == 2)
			{
				// Every bar button is hidden while a result is shown; within this method they come
				// back only when state 0 is set again.
				BottomBar.SetButtonVisibility(R.Id.btnNext, ViewStates.Invisible);
				BottomBar.SetButtonVisibility(R.Id.btnSettings, ViewStates.Invisible);
				BottomBar.SetButtonVisibility(R.Id.btnOrientation, ViewStates.Invisible);
				BottomBar.SetButtonVisibility(R.Id.btnBack, ViewStates.Invisible);
				BottomBar.SetButtonVisibility(R.Id.btnHelp, ViewStates.Invisible);
				BottomBar.SetButtonVisibility(R.Id.btnClearData, ViewStates.Invisible);
                BottomBar.SetButtonVisibility(R.Id.btnStakeoutList, ViewStates.Invisible);

				if (stakeoutMode != ObjectStakeoutMode.Total_Stations && IsCompassActive)
				{
					BottomBar.SetButtonVisibility(R.Id.btnClearData, ViewStates.Invisible);
				}
			
				if (!Utils.IsTablet(this) && !Utils.IsLandscape(this))
				{
					if (DistanceLabel.Text.Length > 0)
						DistanceLabel.Visibility = ViewStates.Visible;
					else
						DistanceLabel.Visibility = ViewStates.Gone;
				}
				else
				{
					if (BearingLabel.Text.Length > 0)
						DistanceLabel.Visibility = ViewStates.Visible;
					else
						DistanceLabel.Visibility = ViewStates.Gone;
				}
				
				BearingLabel.Visibility = ViewStates.Visible;
			
				if (HeightLabel.Text.Length > 0)
					HeightLabel.Visibility = ViewStates.Visible;
				else
					HeightLabel.Visibility = ViewStates.Gone;
			
				StatusLabel.Visibility = ViewStates.Visible;
				progressBar.Visibility = ViewStates.Invisible;
			}

			// Panels are disabled in state 1 and also for any unknown value, because only 0 and 2
			// enable them.
			tpsPanel.Enabled = panelState == 0 || panelState == 2;
			coordsPanel.Enabled = panelState == 0 || panelState == 2;
		}

		private void ValidateAndStore()
		{
			if (ComputeStakeoutPoint())
			{
				if (stakeoutMode == ObjectStakeoutMode.Total_Stations || stakeoutMode == ObjectStakeoutMode.Stakeout_Points)
				{
					double dif, check;
					// A positive slope value is compared with StationStart, and a zero or negative
					// one with arrowSpreadY. Only the absolute difference matters: slope 2.5
					// against StationStart 2.0 gives dif -0.5, and with a tolerance of 0.1 the
					// user is asked.
					if (slopeValue.Value > 0.0)
					{
						check = StationStart;
						dif = StationStart - slopeValue.Value;
					}
					else
					{
						check = arrowSpreadY;
						dif = slopeValue.Value - arrowSpreadY;
					}

					if (Math.Abs(dif) > session.SurveyConfig.StakeoutSlopeTolerance)
					{
						// The message shows the absolute slope value and the reference value it
						// was checked against, each followed by a string-table text. Yes or No
						// reaches ForceStore as the dialog callback.
						MIRITIA.Messages.MessageInformationYesNo(this, 
							"",
						    labels[0] + MIRITIA.Core.Common.CRCR + 
							session.LineStore.FormatDistance(Math.Abs(slopeValue.Value)) + 
							" [m]" + Surveying.StringTable.GetString2(868) + MIRITIA.Core.Common.CRCR +
							session.LineStore.FormatDistance(check) + " [m]" + Surveying.StringTable.GetString2(855) + MIRITIA.Core.Common.CRCR +
							labels[1], ForceStore);
					}
					else
					{
						ForceStore(MIRITIA.Messages.DialogButton.Yes);
					}	
				}
                else
				{
					// In other modes the chainage deviation and, when present, the height
					// deviation are tested, and a single combined message is raised when both are
					// out of tolerance. Distances are formatted with FormatName and heights with
					// FormatHeight.
					if (Math.Abs(StartChainage) > session.SurveyConfig.DistanceTolerance && RightSlope.IsValue && Math.Abs(RightSlope.Value) > session.SurveyConfig.ElevTolerance)
					{
						MIRITIA.Messages.MessageInformationYesNo(this, 
							"",
						    labels[2] + MIRITIA.Core.Common.CRCR + 
							session.LineStore.FormatName(Math.Abs(StartChainage)) + 
							" [m]" + Surveying.StringTable.GetString2(869) + MIRITIA.Core.Common.CRCR +
							session.LineStore.FormatName(session.SurveyConfig.DistanceTolerance) + 
							" [m]" + Surveying.StringTable.GetString2(855) + MIRITIA.Core.Common.CRCR +
							session.LineStore.FormatHeight(RightSlope.Value) + 
							" [m]" + Surveying.StringTable.GetString2(869) + MIRITIA.Core.Common.CRCR +
							session.LineStore.FormatHeight(session.SurveyConfig.ElevTolerance) + 
							" [m]" + Surveying.StringTable.GetString2(855) + MIRITIA.Core.Common.CRCR +
							labels[5], ForceStore);
					}
					else if (Math.Abs(StartChainage) > session.SurveyConfig.DistanceTolerance)
					{
						// Only the chainage is out of tolerance here; for example, StartChainage
						// -0.08 with DistanceTolerance 0.05 gives 0.08 > 0.05 and lands in this
						// branch.
						MIRITIA.Messages.MessageInformationYesNo(this, 
							"",
						    labels[3] + MIRITIA.Core.Common.CRCR + 
							session.LineStore.FormatName(Math.Abs(StartChainage)) + 
							" [m]" + Surveying.StringTable.GetString2(869) + MIRITIA.Core.Common.CRCR +
							session.LineStore.FormatName(session.SurveyConfig.DistanceTolerance) + 
							" [m]" + Surveying.StringTable.GetString2(855) + MIRITIA.Core.Common.CRCR +
							labels[4], ForceStore);
					}
					else
					{
						// Without a RightSlope value there is no height check, so the point is
						// stored without asking.
						if (RightSlope.IsValue)
						{
							// The height deviation is compared by absolute value, so a point below
							// design by more than ElevTolerance also triggers the question.
							if (Math.Abs(RightSlope.Value) > session.SurveyConfig.ElevTolerance)
							{
								MIRITIA.Messages.MessageInformationYesNo(this, 
							        "",
							        labels[5] + MIRITIA.Core.Common.CRCR +
									session.LineStore.FormatHeight(RightSlope.Value) + 
									" [m]" + Surveying.StringTable.GetString2(869) + MIRITIA.Core.Common.CRCR +
									session.LineStore.FormatHeight(session.SurveyConfig.ElevTolerance) + 
									" [m]" + Surveying.StringTable.GetString2(855) + MIRITIA.Core.Common.CRCR +
									labels[0], ForceStore);
							}
							else
							{
								ForceStore(MIRITIA.Messages.DialogButton.Yes);
							}
						}
						else
						{
							ForceStore(MIRITIA.Messages.DialogButton.Yes);
						}
					}
				}
			}
		}
	}
}
