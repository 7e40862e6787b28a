/*
 * Handles the instrument side of the where-am-I dialog: picking and showing the EDM mode, opening
 * the bubble screens, the polling tick, and the target button's text and icon. Picking the mode is
 * a two-step exchange. OnEdmModeClicked shows a three-item single-choice list with the current
 * mode preselected, and OnEdmChoiceSelected applies the choice and refreshes the panel. OnPollTick
 * adds up timer intervals and refreshes the panels once UpdateFrequency is reached. In one EDM
 * mode it also fills the saved angle and distance fields that BackgroundTask fills, then
 * recomputes the position.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Instruments.TPS;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using System;
using Android.Hardware;
using Surveying;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Roads
{
	public partial class dlgWhereIAmTPS : BaseActivity, IOnBarListener, ISensorEventListener
	{
		void OnEdmModeClicked(object sender, EventArgs e)
		{
			// The list always holds three labels taken from choiceLabels. When computing the
			// preselected index, any mode that matches neither of the first two checks falls
			// through to the third.
			string[] listItems = new string[ResourceIds.GetInt(32448)];
			listItems[ResourceIds.GetInt(32452)] = choiceLabels[ResourceIds.GetInt(32456)];
			listItems[ResourceIds.GetInt(32460)] = choiceLabels[ResourceIds.GetInt(32464)];
			listItems[ResourceIds.GetInt(32468)] = choiceLabels[ResourceIds.GetInt(32472)];

			int iIndex;

			if ((int)tpsInstrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(32476))
			{
				iIndex = ResourceIds.GetInt(32480);
			}
			else if ((int)tpsInstrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(32484))
			{
				iIndex = ResourceIds.GetInt(32488);
			}
			else
			{
				iIndex = ResourceIds.GetInt(32492);
			}

			Messages.MessageSingleChoiceList(this, (Messages.DialogButton)ResourceIds.GetInt(32496), choiceLabels[ResourceIds.GetInt(32500)], listItems, iIndex, new Messages.MessagePromptListProc(OnEdmChoiceSelected));
		}

		void OnEdmChoiceSelected(Messages.DialogButton button, int index)
		{
			// A press of the button compared here changes nothing. An index that matches none of
			// the checks sets no mode, but RefreshEdmMode still runs.
			if ((int)button != ResourceIds.GetInt(32504))
			{
				if (index == 0)
				{
					tpsInstrument.SetEDMMode((TPSEDMMode)ResourceIds.GetInt(32508));
				}
				else if (index == ResourceIds.GetInt(32512))
				{
					tpsInstrument.SetEDMMode((TPSEDMMode)ResourceIds.GetInt(32516));
				}
				else if (index == ResourceIds.GetInt(32520))
				{
					tpsInstrument.SetEDMMode((TPSEDMMode)ResourceIds.GetInt(32524));
				}
				RefreshEdmMode();
			}
		}

		#region EDM Settings
		void RefreshEdmMode()
		{
			// The panel reads the mode back from the profile settings rather than from the chosen
			// index.
			tpsPanel.SetEDMMode(tpsInstrument.TPSProfile.TPSSettings.EDMMode);
		}
		#endregion

		void OnBubbleClicked(object sender, EventArgs e)
		{
			Intent toBubble = new Intent(this, typeof(XPAD.TPS.TPSEBubble));
			this.StartActivity(toBubble);
		}

		#region BUBBLE calibrate

		void StartBubbleCalibration()
		{
			// calibrateOnReturn is set before the calibration screen starts, and the request code
			// identifies its result.
			calibrateOnReturn = ResourceIds.GetInt(32564) != 0;
			Intent toBubbleCalibrate = new Intent(this, typeof(XPAD.Survey.BubbleCalibrate));
			this.StartActivityForResult(toBubbleCalibrate, ResourceIds.GetInt(32568));
		}

		#endregion

		void OnStartup()
		{
			MeasurePoint(ResourceIds.GetInt(32560) != 0);
		}

		#region TIME TICK UPDATE

		void OnPollTick()
		{
			// elapsedTime grows by the timer interval on each tick and is reset once it reaches
			// UpdateFrequency. For example, with an interval of 100 and a frequency of 500, every
			// fifth tick refreshes the panels.
			elapsedTime += (int)pollTimer.Interval;

			// If UpdateFrequency is not above the compared value, this tick only handles the
			// bubble.
			if (tpsInstrument.TPSProfile.TPSSettings.UpdateFrequency > ResourceIds.GetInt(32528))
			{
				if (elapsedTime >= tpsInstrument.TPSProfile.TPSSettings.UpdateFrequency)
				{
					elapsedTime = ResourceIds.GetInt(32532);

					tpsPanel.Update(ResourceIds.GetInt(32536) != 0);
					// tracked becomes true only when every nested check passes. Otherwise
					// coordsPanel is updated without a position and drawPosition redraws.
					bool tracked = false;
					if ((int)tpsInstrument.GetEDMMode() == ResourceIds.GetInt(32540))
					{
						if (tpsInstrument.IsMeasuring)
						{
							if (tpsInstrument.LastSD.IsValue)
							{
								if (tpsInstrument.LastSD.Value > ResourceIds.GetDouble(32544))
								{
									// These are the same fields BackgroundTask fills through its
									// out arguments. They are stored before
									// CalculateVerticalPosition runs and before lastPosition goes
									// to coordsPanel.
									FirstSavedDouble = tpsInstrument.CurrentHA.Value;
									SecondSavedDouble = tpsInstrument.CurrentVA.Value;
									SavedXDouble = tpsInstrument.LastSD;

									CalculateVerticalPosition();

									coordsPanel.Update(lastPosition);
									UpdatePositionDisplay();
									tracked = true;
								}
							}
						}
					}
					if (!tracked)
					{
						coordsPanel.Update();
						drawPosition();
					}

					// The progress steps forward and wraps around through the modulo, so it cycles
					// for as long as the bar is visible.
					if (progressBar.Visibility == ViewStates.Visible)
						progressBar.Progress = (progressBar.Progress + ResourceIds.GetInt(32552)) % ResourceIds.GetInt(32556);
				}
			}

			// The bubble updates on every tick, regardless of UpdateFrequency, but only when
			// bubbleView exists and CheckEBubble is enabled.
			if (bubbleView != null)
			{
				if (appSession.SurveyConfig.CheckEBubble)
				{
					float accelValue, magneticValue;
					bool IscalibratedMagConnected = m_BubblePos.GetCurrentBubblePosition(out accelValue, out magneticValue);
					bubbleView.Update(IscalibratedMagConnected, accelValue, magneticValue);
				}
			}
		}

		#endregion

		void UpdateTargetDisplay()
		{
			if (Utils.IsLandscape(this))
			{
				// In landscape, the description and the height go on two separate buttons.
				targetButton.Text = TPSUtilities.GetTargetDesc(tpsInstrument.TPSProfile, ResourceIds.GetInt(32572) != 0);
				targetHeightButton.Text = StringTable.GetString2(1498) + appSession.LineStore.FormatHeight(GetTargetHeight());
			}
			else
			{
				// In portrait the target description and the target height share one button,
				// joined by a line break. In landscape the height goes on the separate target height
				// button.
				targetButton.Text = TPSUtilities.GetTargetDesc(tpsInstrument.TPSProfile, (Utils.IsLandscape(this) ? 1 : 0) == ResourceIds.GetInt(32576)) + Common.CR + StringTable.GetString2(1498) + appSession.LineStore.FormatHeight(GetTargetHeight());
			}

			//SetIcon
			int drawable = ResourceIds.GetInt(32580);
			// drawable keeps its starting value when no reflector type matches. One reflector type
			// is refined further by prism type, and two prism types share one icon.
			if ((int)tpsInstrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(32584))
			{
				if ((int)tpsInstrument.TPSProfile.TargetIR.PrismType == ResourceIds.GetInt(32588))
				{
					drawable = ResourceIds.GetInt(32592);
				}
				else if ((int)tpsInstrument.TPSProfile.TargetIR.PrismType == ResourceIds.GetInt(32596))
				{
					drawable = ResourceIds.GetInt(32600);
				}
				else if ((int)tpsInstrument.TPSProfile.TargetIR.PrismType == ResourceIds.GetInt(32604) || (int)tpsInstrument.TPSProfile.TargetIR.PrismType == ResourceIds.GetInt(32608))
				{
					drawable = ResourceIds.GetInt(32612);
				}
				else if ((int)tpsInstrument.TPSProfile.TargetIR.PrismType == ResourceIds.GetInt(32616))
				{
					drawable = ResourceIds.GetInt(32620);
				}
				else
				{
					drawable = ResourceIds.GetInt(32624);
				}
			}
			else if ((int)tpsInstrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(32628))
			{
				drawable = ResourceIds.GetInt(32632);
			}
			else if ((int)tpsInstrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(32636))
			{
				drawable = ResourceIds.GetInt(32640);
			}
			else if ((int)tpsInstrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(32644))
			{
				drawable = ResourceIds.GetInt(32648);
			}

			// In landscape the icon goes into the top drawable slot; in portrait it goes into the
			// left slot.
			if (drawable != ResourceIds.GetInt(32652))
			{
				if (Utils.IsLandscape(this))
					targetButton.SetCompoundDrawablesWithIntrinsicBounds(ResourceIds.GetInt(32656), drawable, ResourceIds.GetInt(32660), ResourceIds.GetInt(32664));
				else
					targetButton.SetCompoundDrawablesWithIntrinsicBounds(drawable, ResourceIds.GetInt(32668), ResourceIds.GetInt(32672), ResourceIds.GetInt(32676));
			}
		}

		/// <summary>
		/// None and NONE are aliases of First, so all three compare equal.
		/// </summary>
		enum BubbleState
		{
			First = 0,
			None = First,
			NONE = First,
			Second = 1,
			Third = 2
		};

		delegate void ActionCallback();

		/// <summary>
		/// None is an alias of First and equals it.
		/// </summary>
		enum DialogState
		{
			First = 0,
			None = First,
			Second = 1,
			Third = 2
		};

		delegate void PanelState();
	}
}
