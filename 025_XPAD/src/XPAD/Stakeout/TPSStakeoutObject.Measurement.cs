/*
 * Runs the measurement side of total-station stakeout. A toggle either stops an active measurement
 * or, after a face check, starts one; a start may lock the prism first and then run a background
 * measure task. Otherwise, current angles and chainage become a curve point that feeds the
 * stakeout point computation, and the panel state and displays are then updated or reset. Modes,
 * flags and keys are read from resource tables rather than written as literals.
 */
namespace XPAD.Stakeout
{
	public partial class TPSStakeoutObject : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, Android.Hardware.ISensorEventListener
	{
		/// <summary>
		/// Fills the arrows only when the stakeout mode matches none of three resource-table modes.
		/// The right arrow is blanked when the slope distance has no value, so no old reading stays
		/// on it.
		/// </summary>
		private void UpdateArrows(double distance, MIRITIA.Core.XDouble sd, double angle)
		{	
			if ((int) stakeoutMode != Surveying.ResourceIds.GetInt(307573))
			{
				if ((int) stakeoutMode != Surveying.ResourceIds.GetInt(307577) && (int) stakeoutMode != Surveying.ResourceIds.GetInt(307581))
				{
					LeftArrow.SetTexts(labels[Surveying.ResourceIds.GetInt(307585)], session.LineStore.FormatDistance(distance));
					if (sd.IsValue)
					{
						RightArrow.SetTexts(labels[Surveying.ResourceIds.GetInt(307589)], session.LineStore.FormatDistance(sd.Value));
					}
					else {
						RightArrow.SetTexts("", "");
					}
					TargetArrow.SetTexts(labels[Surveying.ResourceIds.GetInt(307593)], session.LineStore.FormatName(angle));
				}
			}
		}

		/// <summary>
		/// Clears the arrows, start chainage and voice guidance, then resets at most one visual. A
		/// visible CAD view only hides its position and returns early, so the stakeout panel is
		/// reset only when no CAD view is visible.
		/// </summary>
		private void ResetDisplays()
		{
			LeftArrow.Reset();
			RightArrow.Reset();
			TargetArrow.Reset();
			StartChainage = Surveying.ResourceIds.GetDouble(307597);
			vocalNavigator.Reset();
			if (cadView != null)
			{
				if (((Android.Views.View) cadView).Visibility == Android.Views.ViewStates.Visible)
				{
					cadView.HideCurrentPosition(Surveying.ResourceIds.GetInt(307605) != 0);
					return;
				}
			}
			if (stakeoutPanel != null)
			{
				if (((Android.Views.View) stakeoutPanel).Visibility == Android.Views.ViewStates.Visible)
				{
					stakeoutPanel.ResetAll();
				}
			}
		}

		/// <summary>
		/// Opens the manual-measure screen with the enabled flags and current readings as extras.
		/// Its result comes back under the resource-table request code.
		/// </summary>
		private void StartManualMeasure(bool hzEnabled, bool vEnabled, bool sdEnabled, double hz, double v, MIRITIA.Core.XDouble sd)
		{
			Android.Content.Intent intent = new Android.Content.Intent(this, typeof(XPAD.TPS.TPSManualMeasure));
			intent.PutExtra(Surveying.StringTable.GetString2(1450), hzEnabled);
			intent.PutExtra(Surveying.StringTable.GetString2(1466), vEnabled);
			intent.PutExtra(Surveying.StringTable.GetString2(1482), sdEnabled);
			intent.PutExtra(Surveying.StringTable.GetString2(1459), hz);
			intent.PutExtra(Surveying.StringTable.GetString2(1475), v);
			intent.PutExtra(Surveying.StringTable.GetString2(1491), sd.Value);
			StartActivityForResult(intent, Surveying.ResourceIds.GetInt(307609));
		}

		/// <summary>
		/// While measuring, the toggle stops the measurement. Otherwise a measurement starts only
		/// if ConfirmFaceAllowed accepts the required face.
		/// </summary>
		private void HandleMeasureToggle()
		{
			if (instrument.IsMeasuring)
			{
				FinishMeasurement();
				if ((int) instrument.TPSProfile.TPSSettings.EDMMode == Surveying.ResourceIds.GetInt(307613))
				{
					return;
				}
			}
			else if (ConfirmFaceAllowed(Surveying.ResourceIds.GetInt(307617)))
			{
				RunMeasurement(Surveying.ResourceIds.GetInt(307621) != 0);
			}
		}

		/// <summary>
		/// Returns one resource-table flag when the instrument is already on the requested face.
		/// Otherwise it shows a warning chosen by which face was requested and returns a second
		/// flag.
		/// </summary>
		private bool ConfirmFaceAllowed(int face)
		{
			if (instrument.GetCurrentFace() == face)
			{
				return Surveying.ResourceIds.GetInt(307625) != 0;
			}
			if (face == Surveying.ResourceIds.GetInt(307629))
			{
				MIRITIA.Messages.MessageWarningOK(this, XPAD.MainActivity.APP_NAME, labels[Surveying.ResourceIds.GetInt(307633)]);
			}
			else {
				MIRITIA.Messages.MessageWarningOK(this, XPAD.MainActivity.APP_NAME, labels[Surveying.ResourceIds.GetInt(307641)]);
			}
			return Surveying.ResourceIds.GetInt(307645) != 0;
		}

		/// <summary>
		/// Runs after the prism lock/unlock step and starts the same MeasureTask launch as
		/// RunMeasurement's direct path.
		/// </summary>
		private void OnLockUnlockFinished(object sender, System.EventArgs e)
		{
			XPAD.Stakeout.TPSStakeoutObject.MeasureTask task = new XPAD.Stakeout.TPSStakeoutObject.MeasureTask(this);
			Java.Lang.Object[] args = new Java.Lang.Object[Surveying.ResourceIds.GetInt(307649)];
			args[Surveying.ResourceIds.GetInt(307653)] = "";
			task.Execute(args);
		}

		private void RunMeasurement(bool startNew)
		{
			if (startNew)
			{
				XPAD.TPS.LockUnlockPrism lockUnlock;
				// When the reflector type, lock status and remote control all match, the prism
				// lock runs first and the task is deferred to OnLockUnlockFinished. Otherwise the
				// task starts at once.
				if ((int) instrument.TPSProfile.TPSSettings.ReflectorType == Surveying.ResourceIds.GetInt(307657))
				{
					if ((int) instrument.CurrentLockStatus == Surveying.ResourceIds.GetInt(307661))
					{
						if (instrument.TPSProfile.TPSSettings.RemoteControl)
						{
							lockUnlock = new XPAD.TPS.LockUnlockPrism(this, new System.EventHandler(OnLockUnlockFinished), Surveying.ResourceIds.GetInt(307665) != 0);
							lockUnlock.Execute();
							return;
						}
					}
				}
				XPAD.Stakeout.TPSStakeoutObject.MeasureTask task = new XPAD.Stakeout.TPSStakeoutObject.MeasureTask(this);
				Java.Lang.Object[] args = new Java.Lang.Object[Surveying.ResourceIds.GetInt(307669)];
				args[Surveying.ResourceIds.GetInt(307673)] = "";
				task.Execute(args);
				return;
			}
			// Builds a curve point from station position, heights, correction angle, scale factor
			// and refraction settings. If that fails, another panel state is set and the displays
			// are reset.
			if (Surveying.TraverseCalculator.ComputeCurvePoint(session.TpsConfig.StationPos, session.TpsConfig.InstrumHeight, GetTargetHeight(), Azimuth, session.TpsConfig.CorrectionAngle, CurrentElevation, Chainage.Value, Surveying.ResourceIds.GetInt(307677) != 0, session.SurveyConfig.AverageElevation, session.SurveyConfig.ScaleFactor, instrument.TPSProfile.TPSSettings.RefractionSfericity, out OffsetPoint))
			{
				MeasureData.ShowMeasureData(OffsetPoint.X, OffsetPoint.Y, OffsetPoint.Z, Azimuth, CurrentElevation, Chainage.Value, (double) session.TpsConfig.InstrumHeight, (double) GetTargetHeight());
				IsSlopeMode = Surveying.ResourceIds.GetInt(307681) != 0;
				LastHeight = Azimuth;
				// A failed stakeout point resets the displays, as a failed curve point does.
				if (ComputeStakeoutPoint())
				{
					SetPanelState(Surveying.ResourceIds.GetInt(307685));
					UpdateStakeoutView(Surveying.ResourceIds.GetInt(307689) != 0, Surveying.ResourceIds.GetInt(307693) != 0);
				}
				else {
					SetPanelState(Surveying.ResourceIds.GetInt(307697));
					ResetDisplays();
				}
				// cadView is checked for null here, as ResetDisplays does.
				if (cadView != null && ((Android.Views.View) cadView).Visibility == Android.Views.ViewStates.Visible)
				{
					UpdateTargetDisplay(IsMoving);
				}
			}
			else {
				SetPanelState(Surveying.ResourceIds.GetInt(307701));
				ResetDisplays();
			}
		}

		/// <summary>
		/// For one EDM mode, slope mode overwrites the first panel state with a second one, so the
		/// order of the two SetPanelState calls matters.
		/// </summary>
		private void FinishMeasurement()
		{
			instrument.StopMeasure();
			SetPanelState(Surveying.ResourceIds.GetInt(307705));
			if ((int) instrument.TPSProfile.TPSSettings.EDMMode == Surveying.ResourceIds.GetInt(307709))
			{
				if (IsSlopeMode)
				{
					SetPanelState(Surveying.ResourceIds.GetInt(307713));
				}
			}
		}
	}
}
