/*
 * Runs one total-station measurement step of TPSSurvey, chosen by measureMode. AdvanceSurvey
 * either starts a new acquisition or works on the reading already held. A new acquisition is the
 * pole dialog or a ReadTpsDataTask; the task may run after a prism lock through LockUnlockPrism,
 * which calls back into RunSurveyTask. With a reading in hand, AdvanceSurvey computes the point
 * and branches to the mode's follow-up: a message whose handler reads again, the offset dialog, a
 * two-face sequence or Measure2. In the two-face sequence, AdvanceSurvey stores the first-face
 * readings and changes face, and MeasureF2 reads the second face and checks it against them.
 * hasFix is cleared on every AdvanceSurvey call and set again only on the mode-specific branches.
 */
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Net;
using System;
using Android.Graphics;
using Android.Views;
using MIRITIA;
using static MIRITIA.Messages;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using Android.Runtime;
using MIRITIA.Collaborative;
using Java.IO;
using Android.Provider;
using MIRITIA.Components.UI;
using XPAD.TPS;
using Android.Hardware;
using Android.Content.Res;
using Surveying;

namespace XPAD.Survey
{
    public partial class TPSSurvey : BaseActivity, IOnBarListener, ISensorEventListener, QuickActionWidget.IOnQuickActionClickListener
    {
        /// <summary>
        /// Only HORIZONTAL_ANGLE mode checks the face, and every other mode returns true. The check
        /// passes when the instrument's current face equals Face; otherwise the user is warned and
        /// false is returned.
        /// </summary>
        private bool ValidateFace(int Face)
        {
            if (measureMode == TPSMeasureMode.HORIZONTAL_ANGLE)
            {
                if (tpsInstrument.GetCurrentFace() == Face)
                {
                    return true;
                }
                else
                {
                    // The warning depends only on the requested face: DIRECTFACE gets the
                    // F2-violated text and any other value gets the HA-violated text.
                    if (Face == PolarTPSInstrument.DIRECTFACE)
                    {
                        Messages.MessageWarningOK(this, MainActivity.APP_NAME, messages[SurveyResStrings.ResMeasureF2Violated]);
                        return false;
                    }
                    else
                    {
                        Messages.MessageWarningOK(this, MainActivity.APP_NAME, messages[SurveyResStrings.ResMeasureHAVIolated]);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The EventHandler signature lets it be handed to LockUnlockPrism as the step to run after
        /// locking. sender and e are unused, and the task result is not kept.
        /// </summary>
        void RunSurveyTask(object sender, EventArgs e)
        {
            var t = new ReadTpsDataTask(this).Execute(new Java.Lang.Object[] { "" });
        }

        private void AdvanceSurvey(bool Force, bool TryLock = true)
        {

            // Cleared on each call so a fix from an earlier step does not carry into this one.
            hasFix = false;

            // Force starts a new acquisition (pole dialog or read task), while the else branch
            // processes the measurement already taken.
            if (Force)
			{
				if (this.measureMode == TPSMeasureMode.HEIGHT_POLE)
				{
					Intent dlgMeasurePole = new Intent(this, typeof(TDlgMeasurePole));
					// The point name is passed trimmed and upper-cased, so " p12 " arrives as
					// "P12".
					dlgMeasurePole.PutExtra(Common.CODE, pointNameInput.EditComponent.Text.Trim().ToUpper());
					StartActivityForResult(dlgMeasurePole, REQUEST_DLG_MEASURE_POLE);
				}
				else
				{
					// Other reflector types, and a prism that is not LockedOut, go straight to a
					// read task.
					if (this.tpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism)
					{
						if (this.tpsInstrument.CurrentLockStatus == TPSLockStatus.LockedOut)
						{
							// With remote control and an unlocked prism, the prism is
							// locked first. RunSurveyTask starts the read once locking completes,
							// so this path returns instead of reading now. ORIENTATION
							// measurements never take this path.
							if ((this.tpsInstrument.TPSProfile.TPSSettings.RemoteControl) & (this.measureMode != TPSMeasureMode.ORIENTATION))
							{
								XPAD.TPS.LockUnlockPrism Unlocker = new XPAD.TPS.LockUnlockPrism(this, RunSurveyTask, true);
                                Unlocker.Execute();
                                return;
                            }
                            else
                            {
                                var t = new ReadTpsDataTask(this).Execute(new Java.Lang.Object[] { "" });
                            }
                        }
                        else
                        {
                            var t = new ReadTpsDataTask(this).Execute(new Java.Lang.Object[] { "" });
                        }

                    }
                    else
                    {
                        var t = new ReadTpsDataTask(this).Execute(new Java.Lang.Object[] { "" });
                    }
                }
            }
            else
            {
                // F1F2 mode skips point calculation here and hands straight to Measure2.
                if (this.measureMode == TPSMeasureMode.F1F2)
                {
                    Measure2(true, true);
                }
                else
                {
                    // If the point cannot be computed, the else branch warns, turns
                    // gpsFollowEnabled off and finishes the activity with 0.
                    if (this.TryCalculateTopoPoint())
                    {
						measureData.ShowMeasureData(this.topoPoint.PointPosition.X, this.topoPoint.PointPosition.Y, this.topoPoint.PointPosition.Z,
							this.horizontalAngle, this.verticalAngle, this.distance.Value, this.surveyContext.TpsConfig.InstrumHeight, this.GetTargetHeight());

						if (this.measureMode == TPSMeasureMode.HORIZONTAL_ANGLE)
						{
							this.hasFix = true;
							// The user's OK runs MeasureOffsetHA, which takes a further reading.
							Messages.MessageWarningOK(this, MainActivity.APP_NAME, messages[SurveyResStrings.ResMeasureCloseSurvey] + Common.CRCR +
								messages[SurveyResStrings.ResMeasureCloseSurvey2], new MessageProc(MeasureOffsetHA), true);
						}
						else
						{
							if (this.measureMode == TPSMeasureMode.VERTICAL_ANGLE)
							{
								// A robotic instrument still locked on the target is unlocked
								// before the message that leads to MeasureOffsetVA.
								if (this.tpsInstrument.IsRobotic)
								{
									if (this.tpsInstrument.CurrentLockStatus == TPSLockStatus.LockedIn)
									{
										this.tpsInstrument.UnlockTarget();
									}
								}
								this.hasFix = true;
								Messages.MessageWarningOK(this, MainActivity.APP_NAME, messages[SurveyResStrings.ResMeasureCloseSurvey] + Common.CRCR +
									messages[SurveyResStrings.ResMeasureCloseSurvey3], new MessageProc(MeasureOffsetVA), true);
							}
							else
							{
								if (this.measureMode == TPSMeasureMode.OFFSET)
								{
									this.hasFix = true;
									Intent dlgOffset = new Intent(this, typeof(XPAD.TPS.TPSInputOffset));
									// The current offsets and the remote flag go to the dialog
									// under lookup keys, and the result returns under
									// REQUEST_DLG_OFFSET.
									dlgOffset.PutExtra(Surveying.StringLookup.GetString2(60575), northOffset);
									dlgOffset.PutExtra(Surveying.StringLookup.GetString2(60582), eastOffset);
									dlgOffset.PutExtra(Surveying.StringLookup.GetString2(60589), angleOffset);
									dlgOffset.PutExtra(Surveying.StringLookup.GetString2(60596), tpsInstrument.TPSProfile.TPSSettings.RemoteControl);
									StartActivityForResult(dlgOffset, REQUEST_DLG_OFFSET);  // Abre tela Input Offset
								}
								else
								{
									if (this.measureMode == TPSMeasureMode.AXISINFO)
									{
										this.hasFix = true;
										// First-face HA, VA and distance are saved in these three
										// fields, and MeasureF2 later compares the second face
										// against them.
										this.inclinationAngle = horizontalAngle;
										this.lastVerticalAngle2 = verticalAngle;
										this.eastingValue = this.distance;
										if (this.tpsInstrument.IsMotorized)
										{

											// bDelay records that the lock was dropped, so after
											// ChangeFace the prism lock is restarted on the UI
											// thread instead of prompting here.
											bool bDelay = false;
											if (this.tpsInstrument.IsRobotic)
											{
												if (this.tpsInstrument.CurrentLockStatus == TPSLockStatus.LockedIn)
												{
													bDelay = true;
													this.tpsInstrument.UnlockTarget();
												}
											}

											this.tpsInstrument.ChangeFace();

											if (bDelay)
											{
												RunOnUiThread(StartPrismLock);
                                            }
                                            else
                                            {
                                                this.ConfirmFaceChange(null, null);
                                            }

                                        }
                                        else
                                        {
                                            // No ChangeFace call is made here; the confirmation
                                            // prompt appears at once.
                                            this.ConfirmFaceChange(null, null);
                                        }
                                    }
                                    else
                                    {
                                        // All other modes go to Measure2, with TryLock passed
                                        // through.
                                        Measure2(true, TryLock);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Messages.MessageWarningOK(this, MainActivity.APP_NAME, messages[SurveyResStrings.ResTPSReadError]);
                        gpsFollowEnabled = false;
                        FinishOnUiThread(0);
                    }
                }
            }

        }

        private void ConfirmFaceChange(object sender, EventArgs e)
        {
            // MeasureF2 receives the pressed button and takes the second-face reading only for
            // DialogButton.Yes.
            Messages.MessageInformationOkCancel(this, MainActivity.APP_NAME, messages[SurveyResStrings.ResMeasureChangeFace] + Common.CRCR +
                messages[SurveyResStrings.ResMeasureChangeFace2], new MessageProc(MeasureF2));
        }

        /// <summary>
        /// Abre tela para inserir offset e medir HA, VA, distancia do Ponto
        /// </summary>
        /// <param name="RelativeSurvey">RelativeSurvey.</param>
        /// <param name="Remote">Remote.</param>
        /// <param name="RemoteDevice">RemoteDevice.</param>
        /// <param name="Heights">Heights.</param>
        /// <param name="Izza">Izza.</param>
        /// <param name="Rayos">Rayos.</param>
        private void StartManualMeasure(bool RelativeSurvey, bool Remote, bool RemoteDevice, double Heights, double Izza, XDouble Rayos)
        {
            // Each argument travels as an extra under the dialog's own keys, Rayos as its Value,
            // and the result returns under REQUEST_DLG_MEASURE_IZ.
            Intent dlgManualMeasure = new Intent(this, typeof(XPAD.TPS.TPSManualMeasure));
            dlgManualMeasure.PutExtra(TPSManualMeasure.RELATIVESURVEY, RelativeSurvey);
            dlgManualMeasure.PutExtra(TPSManualMeasure.REMOTE, Remote);
            dlgManualMeasure.PutExtra(TPSManualMeasure.REMOTEDEVICE, RemoteDevice);
            dlgManualMeasure.PutExtra(TPSManualMeasure.HEIGHTS, Heights);
            dlgManualMeasure.PutExtra(TPSManualMeasure.IZZA, Izza);
            dlgManualMeasure.PutExtra(TPSManualMeasure.RAYOS, Rayos.Value);
            StartActivityForResult(dlgManualMeasure, REQUEST_DLG_MEASURE_IZ);
        }

        /// <summary>
        /// MÚtodo resposßvel por obter a leitura em ang受o horizontal
        /// </summary>
        /// <param name="button">Button.</param>
        public void MeasureOffsetHA(DialogButton button)
        {
            double vOne;
            XDouble iA;
            // Only the horizontal reading is kept, in horizontalReading, and the other two outputs
            // are discarded. A failed read ends here with no Measure2 call and no message.
            if (tpsInstrument.ReadTPSData(false, false, out horizontalReading, out vOne, out iA))
            {
                Measure2(true, true);
            }
        }

        public void MeasureOffsetVA(DialogButton button)
        {
            // The shown measure data is hidden first, and after a successful read the height
            // difference is shown instead.
            measureData.HideMeasureData();

            XDouble VbOne;
            // The second output lands in horizontalOffset and the third is discarded. The curve
            // point below uses the horizontalAngle just read.
            if (tpsInstrument.ReadTPSData(false, false, out horizontalAngle, out horizontalOffset, out VbOne))
            {
                Measure2(true, true);
                XYZPoint coord;
                // Recomputes the point into coord from the station, the instrument and target
                // heights, the angles and distance, and the survey's elevation, scale and
                // refraction settings.
                TraverseCalculator.ComputeCurvePoint(
                              surveyContext.TpsConfig.StationPos,
                              surveyContext.TpsConfig.InstrumHeight,
                              GetTargetHeight(),
                              horizontalAngle,
                              surveyContext.TpsConfig.CorrectionAngle,
                              verticalAngle, distance.Value,
                              false,
                              surveyContext.SurveyConfig.AverageElevation,
                              surveyContext.SurveyConfig.ScaleFactor, tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity, out coord);


                // This is the height difference between the point computed in AdvanceSurvey and
                // the recomputed one; for example, topoPoint Z 105.20 and coord Z 103.70 show
                // 1.50.
                var diffPolar = topoPoint.PointPosition.Z.Value - coord.Z.Value;
                measureData.ShowMeasureHeight(diffPolar);
            }
        }

        //Mediýúo de alturas Faces Direta e Revertida, calcula a leitura mÚdia
        public void MeasureF2(DialogButton button)
        {
            // Starts true, so any button other than Yes skips the second face and goes straight to
            // Measure2 with the values already held.
            bool ContinueMeasure = true;

            if (DialogButton.Yes == button)
            {
                //Ok, faz a segunda
                if (this.tpsInstrument.ReadTPSData(false, true, out faceHorizontalAngle, out faceVerticalAngle, out faceDistance))
                {
                    // Compares against the first-face values saved in the AXISINFO branch of
                    // AdvanceSurvey.
                    ContinueMeasure = CheckAngleDifference(inclinationAngle, lastVerticalAngle2, faceHorizontalAngle, faceVerticalAngle);
                }
                else
                {
                    // A failed read also leads to CancelMeasure.
                    ContinueMeasure = false;
                }

                // A motorized instrument is turned again after the second-face read, whether or
                // not the read or the check succeeded.
                if (tpsInstrument.IsMotorized)
                {
                    this.tpsInstrument.ChangeFace();
                }

                if (ContinueMeasure)
                {
                    // The tolerances are tested only after the face check passes. On success,
                    // horizontalAngle, verticalAngle and distance are overwritten with outputs
                    // computed from both faces' readings.
                    ContinueMeasure = CheckF1F2Tolerances(inclinationAngle, lastVerticalAngle2, eastingValue.Value, faceHorizontalAngle, faceVerticalAngle, faceDistance.Value, out horizontalAngle, out verticalAngle, out distance.Value);
                }
            }

            if (ContinueMeasure)
                Measure2(true, true);
            else
                this.CancelMeasure();
        }

        /// <summary>
        /// Returns false with an instrument-error warning when either the HA or the VA difference,
        /// normalised by Maths.AdjustAngle, is within TOLERANCE. Near-equal readings are treated as
        /// an error. For example, PreviousHA 10 and HA 190 give 180, which fails the HA test only
        /// if 180 is within TOLERANCE.
        /// </summary>
        private bool CheckAngleDifference(double PreviousHA, double PreviousVA, double HA, double VA)
        {
            double AbsMesmaFaceD = Maths.AdjustAngle(Math.Abs(HA - PreviousHA), AngleType.atDegreeDMS);
            double AbsMesmaFaceE = Maths.AdjustAngle(Math.Abs(VA - PreviousVA), AngleType.atDegreeDMS);

            if ((AbsMesmaFaceD <= TPSConstants.TOLERANCE) || (AbsMesmaFaceE <= TPSConstants.TOLERANCE))
            {
                Messages.MessageWarningOK(this, MainActivity.APP_NAME, messages[SurveyResStrings.ResTPSErroInstrument2]);
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
