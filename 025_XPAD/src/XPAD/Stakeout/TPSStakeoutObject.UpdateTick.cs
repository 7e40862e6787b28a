/*
 * Drives the periodic refresh of a total-station stakeout screen and its background measurement. A
 * timer tick redraws the sensor-driven target and, at the configured update frequency, rebuilds
 * the measured point from the instrument's angles and slope distance. That point feeds the
 * stakeout, coordinate and position views, and the tick then refreshes the electronic bubble.
 * MeasureTask reads instrument data on a worker thread straight into the activity's Azimuth,
 * CurrentElevation and Chainage fields. It then either repeats the measurement or changes the
 * panel state.
 */
using System;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.Hardware;
using Android.Views;

using MIRITIA.Core;

using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;

using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;

using XPAD.TPS;
using Surveying;

namespace XPAD.Stakeout
{
	public partial class TPSStakeoutObject : BaseActivity, IOnBarListener, ISensorEventListener
	{
		private delegate void DrawPointHandler(bool bDrawCurrentPoint);
		private delegate void HidePositionHandler();

		internal enum StakeoutState : int
		{
			Default = 0,
			Alternate = 1,
			Extended = 2,
		}

		/// <summary>
		/// Called once per UpdateTimer tick; the heavy recomputation is throttled by elapsedTime
		/// rather than run every tick.
		/// </summary>
		void OnUpdateTick()
		{
			if (IsSensorReady)
			{
				// The sensor path stays armed only while remote control is enabled in the
				// settings; once this clears, later ticks skip it.
				IsSensorReady = instrument.TPSProfile.TPSSettings.RemoteControl;
				if (cadView.Visibility == ViewStates.Visible)
					UpdateTargetDisplay(IsMoving);
			}
        
			// With a 100 ms interval and an UpdateFrequency of 500, the block below runs on every
			// fifth tick; a frequency of zero or less skips it entirely.
			elapsedTime += (int)UpdateTimer.Interval;
			if (instrument.TPSProfile.TPSSettings.UpdateFrequency > 0 && elapsedTime >= instrument.TPSProfile.TPSSettings.UpdateFrequency)
			{
				elapsedTime = 0;

				tpsPanel.Update(false);

				XDouble dHA = instrument.CurrentHA;
				if (dHA.IsValue)
				{
					// False only when vertical angle is HoldAfterDist, slope mode is on, the panel
					// is in that particular state and no measurement is running.
					bool bDrawCurrentPoint = ((instrument.TPSProfile.TPSSettings.VerticalAngle != TPSVerticalAngle.HoldAfterDist) || !IsSlopeMode || (panelState != ResourceIds.GetInt(308469)) || (instrument.IsMeasuring));
					if (instrument.IsMeasuring || bDrawCurrentPoint)
					{
						double fHA;
						if (bDrawCurrentPoint)
							fHA = Azimuth;
						else
							fHA = instrument.CurrentHA.Value;

						// Without a valid last slope distance nothing is recomputed this tick and
						// the previous point stays displayed.
						if (instrument.LastSD.IsValue)
						{
							if (TraverseCalculator.ComputeCurvePoint(	session.TpsConfig.StationPos,
																		session.TpsConfig.InstrumHeight,
																		GetTargetHeight(),
																		fHA,
																		session.TpsConfig.CorrectionAngle,
																		instrument.CurrentVA.Value,
																		instrument.LastSD.Value,
																		true,
																		session.SurveyConfig.AverageElevation,
																		session.SurveyConfig.ScaleFactor,
																		instrument.TPSProfile.TPSSettings.RefractionSfericity,
																		out OffsetPoint))
							{
								// Caches the inputs of the successful computation so later ticks
								// can reuse them.
								IsSlopeMode = true;
								Azimuth = fHA;
								CurrentElevation = instrument.CurrentVA.Value;
								Chainage = instrument.LastSD;
								LastHeight = instrument.CurrentHA.Value;

								// When no stakeout point can be derived the displays are reset,
								// but the coordinate panel still shows the new offset point.
								if (ComputeStakeoutPoint())
									UpdateStakeoutView(ResourceIds.GetInt(308489) != 0, (bDrawCurrentPoint ? 1 : 0) == ResourceIds.GetInt(308493));
								else
									ResetDisplays();

								coordsPanel.Update(OffsetPoint);
							}
						}
					}
					else
					{
						UpdateStakeoutDirection();
						coordsPanel.Update();
					}

					// Runs whenever the horizontal angle is valid, whether or not a point was
					// computed.
					drawPosition.Invoke(ResourceIds.GetInt(308497) != 0);
				}
				else
				{
					// A missing horizontal angle hides the plotted position instead.
					hidePosition.Invoke();
					coordsPanel.Update();
				}

				if (progressBar.Visibility == ViewStates.Visible && instrument.IsConnected)
					progressBar.Progress = (progressBar.Progress + 1) % ResourceIds.GetInt(308505);
			}

			if (bubbleView != null)
			{
				if (session.SurveyConfig.CheckEBubble)
				{
					float left, right;
					bool bOk = m_BubblePos.GetCurrentBubblePosition(out left, out right);
					bubbleView.Update(bOk, left, right);
				}
			}

			// Flips the flag on every tick, so it alternates between true and false.
			IsInitialized = (IsInitialized == false);
		}

		void StartBubbleCalibration()
		{
			// Set before launching so the tilt state is already marked when the calibration result
			// comes back through the BubbleCalibration request code.
			IsTilted = true;
			Android.Content.Intent	myIntent	= new Android.Content.Intent(this, typeof(XPAD.Survey.BubbleCalibrate));
			StartActivityForResult(myIntent, (int)BackActivityResults.BubbleCalibration);
		}

		void UpdateLabels()
		{
			int iIconID;

			// Landscape splits the target text and height across two buttons; portrait stacks
			// description, labels[0] and height on NextButton.
			if (MIRITIA.Core.Utils.IsLandscape(this))
			{
				NextButton.Text = TPSUtilities.GetTargetDesc(instrument.TPSProfile, true);
				SaveButton.Text = ("i.h: " + session.LineStore.FormatHeight((double)GetTargetHeight()));
			}
			else
			{
				NextButton.Text = TPSUtilities.GetTargetDesc(instrument.TPSProfile, true) + MIRITIA.Core.Common.CR + labels[0] + MIRITIA.Core.Common.CR + "i.h: " + session.LineStore.FormatHeight((double)GetTargetHeight());
			}


			iIconID = Resource.Drawable.target18;
			if (instrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.StandardIR)
			{
				if (instrument.TPSProfile.TargetIR.PrismType == TPSPrismType.RoundPrism)
					iIconID = Resource.Drawable.prism_round18;
				else if (instrument.TPSProfile.TargetIR.PrismType == TPSPrismType.Avegant)
					iIconID = Resource.Drawable.prism_avteg18;
				else if (instrument.TPSProfile.TargetIR.PrismType == TPSPrismType.Feinbar || instrument.TPSProfile.TargetIR.PrismType == TPSPrismType.Tape
					)
					iIconID = Resource.Drawable.tape18;
				else if (instrument.TPSProfile.TargetIR.PrismType == TPSPrismType.MiniPrism)
					iIconID = Resource.Drawable.prism_mini18;
				else
					iIconID = Resource.Drawable.prism_360_18;
			}
			else if (instrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess)
				iIconID = Resource.Drawable.target18;
			else if (instrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.SurveyReflex)
				iIconID = Resource.Drawable.surveyreflex18;
			else if (instrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.FineRangeNT)
				iIconID = Resource.Drawable.rn08_18;

			// The default target icon is never applied here, so a reflectorless or unmatched
			// reflector leaves the button's current drawable unchanged.
			if (iIconID != Resource.Drawable.target18)
				NextButton.SetCompoundDrawablesWithIntrinsicBounds(iIconID, 0, 0, 0);
		}

		/// <summary>
		/// Keeps a reference to the activity for its whole run and writes its results into that
		/// activity's fields.
		/// </summary>
		private class MeasureTask : AsyncTask<Java.Lang.String, int, bool>
    	{
       		TPSStakeoutObject	m_localRef;

        	public MeasureTask(TPSStakeoutObject activity)
        	{
				m_localRef = activity;
        	}

			protected override void OnPreExecute()
			{
       		    m_localRef.SetPanelState(ResourceIds.GetInt(308649));
			}

			protected override bool RunInBackground(params Java.Lang.String[] @params)
			{
				try
				{
					bool b = m_localRef.instrument.ReadTPSData(ResourceIds.GetInt(308653) != 0, ResourceIds.GetInt(308657) != 0,
								out m_localRef.Azimuth, out m_localRef.CurrentElevation, out m_localRef.Chainage);

					// Inverted: true means the read failed; any exception is also reported as
					// failure.
					return (b == false);
				}
				catch
				{
					return true;
				}
    		}

    		protected override void OnPostExecute(bool result) 
			{
				if (m_localRef != null)
				{
       				// Skipped once the activity is finishing or loaded, and a do-nothing EDM mode
       				// ends without a state change.
       				if (m_localRef.IsFinishing == false && m_localRef.IsLoaded == false)
					{
						if ((m_localRef.instrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.TPSEDMModeDoNothing))
							return;

						// A failed read starts the measurement again; a successful one moves the
						// panel to its next state.
						if (result)
							m_localRef.RunMeasurement(true);
						else
							m_localRef.SetPanelState(ResourceIds.GetInt(308681));
					}
				}
    		}
		}
	}
}
