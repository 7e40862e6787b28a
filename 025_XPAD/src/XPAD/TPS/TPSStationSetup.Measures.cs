/*
 * Handles the measures of a total station setup. It checks a fieldbook measure against the stored
 * station and target points and asks the user when the distance or height gap exceeds tolerance.
 * It also collects orientation measures in Measures, rejecting duplicate point names, and after
 * each one shows a prompt whose Ok opens TPSSurveyPos for the next point. When that point comes
 * back through OnPointSelected, a motorized instrument is turned toward it on a waiting-dialog
 * task, with polling paused for the turn. The dialog callbacks accept Ok or Yes and hand the
 * measure on to the backsight or station-point steps.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Support.V4.View;

using MIRITIA.Core;
using static MIRITIA.Messages;
using MIRITIA.Dialogs;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;

using Surveying;

using XPAD.Survey;
using XPAD.Document;

namespace XPAD.TPS
{
    /// <summary>
    /// Configurazione stazione totale
    /// </summary>
	public partial class TPSStationSetup : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener
	{
        /// <summary>
        /// The tolerance check runs only when the panel has a selected station point, the survey
        /// holds a point with the measure's name, and the mode is not point-relative; in any other
        /// case the measure goes straight back to AEventBack with Ok.
        /// </summary>
        void ValidateStationPoint(FieldbookMeasureTPS AFBM, MessageWithParaProc AEventBack) {
            TTopoPoint LocalStationPoint = PositionFragment.topoPointPanel.PointSelected;
            TTopoPoint PointBase;
            bool LFind = StationContext.Survey.FindPointByName(AFBM.PointName, true, true, out PointBase);
            if ((LocalStationPoint != null) && (PointBase != null)) {
                if (AFBM.MeasureMode != TPSMeasureMode.ModePointRelative) {
                    CheckStationTolerance(AFBM, LocalStationPoint, PointBase, AEventBack);
                    return;
                }
            }
            AEventBack(DialogButton.Ok, AFBM);
        }

        /// <summary>
        /// Compares the stored geometry (APoint1 to APoint2) with the geometry carried by the
        /// measure (StationPos to PointPos). For example, a stored 2D distance of 100.00 against a
        /// measured 100.03 gives a gap of 0.03, which triggers the warning when the tolerance is
        /// 0.02.
        /// </summary>
        void CheckStationTolerance(FieldbookMeasureTPS AFBM, TTopoPoint APoint1, TTopoPoint APoint2, MessageWithParaProc AEventBack) {
            double LDist21 = Maths.Distance2D(APoint1.PointPosition, APoint2.PointPosition);
            XDouble LDeltaH21;
            LDeltaH21 = new XDouble();
            // The stored height difference is set only when both points have a Z value; otherwise
            // IsValue stays false.
            if (APoint2.PointPosition.Z.IsValue) {
                if (APoint1.PointPosition.Z.IsValue) {
                    LDeltaH21.Value = APoint2.PointPosition.Z.Value - APoint1.PointPosition.Z.Value;
                    LDeltaH21.IsValue = true;
                }
            }

            double LDist21WithData = Maths.Distance2D(AFBM.StationPos, AFBM.PointPos);
            XDouble LDeltaH21WithData;
            LDeltaH21WithData = new XDouble();
            if (AFBM.PointPos.Z.IsValue && AFBM.StationPos.Z.IsValue) {
                LDeltaH21WithData.Value = AFBM.PointPos.Z.Value - AFBM.StationPos.Z.Value;
                LDeltaH21WithData.IsValue = true;
            }

            double LDeltaDist = Math.Abs(LDist21 - LDist21WithData);
            // This is computed even when a height is missing, but it is only used after both
            // IsValue flags are checked below.
            double LDeltaDeltaH = Math.Abs(LDeltaH21.Value - LDeltaH21WithData.Value);

            string LMsgWarning = "";


            // The distance gap and the height gap are both tested against the same TPSSDTolerance
            // setting.
            if (LDeltaDist > StationContext.SurveyConfig.TPSSDTolerance) {
                LMsgWarning = Labels[17] + Common.CR + StationContext.LineStore.FormatName(LDeltaDist) + Labels[18] + StationContext.LineStore.FormatName(StationContext.SurveyConfig.TPSSDTolerance) + Labels[19] + Common.CRCR;
            }

            if (LDeltaH21.IsValue && LDeltaH21WithData.IsValue) {
                if (LDeltaDeltaH > StationContext.SurveyConfig.TPSSDTolerance) {
                    LMsgWarning += Labels[20] + Common.CR + StationContext.LineStore.FormatHeight(LDeltaDeltaH) + Labels[18] + StationContext.LineStore.FormatHeight(StationContext.SurveyConfig.TPSSDTolerance) + Labels[19] + Common.CRCR;
                }
            }

            // If either tolerance is exceeded, a yes/no prompt shows both messages and returns the
            // user's answer and the measure through AEventBack; otherwise Ok is returned at once.
            if (LMsgWarning.Length > 0) {
                LMsgWarning += Labels[21];

                MessageInformationYesNo(this, Labels[22], LMsgWarning, AEventBack, AFBM);
            } else {
                AEventBack(DialogButton.Ok, AFBM);
            }
        }

        /// <summary>
        /// When the answer is accepted, the measure is handed to ApplyFieldbookBacksight; other
        /// answers, or a sender that is not a FieldbookMeasureTPS, do nothing.
        /// </summary>
        void OnRemoveMeasureResult(DialogButton AButton, object Sender) {

            // The checks accept with Ok or Yes when no prompt is needed; the tolerance prompt answers Yes.
            if ((AButton == DialogButton.Ok) || (AButton == DialogButton.Yes)) {
                if (Sender is FieldbookMeasureTPS) {
                    FieldbookMeasureTPS LFBM = (FieldbookMeasureTPS)Sender;
                    
                    ApplyFieldbookBacksight(LFBM);
                }
            }

        }

        void OnClearMeasuresConfirmed(DialogButton AButton, object Sender) {

            // The checks accept with Ok or Yes when no prompt is needed; the tolerance prompt answers Yes.
            if ((AButton == DialogButton.Ok) || (AButton == DialogButton.Yes)) {
                if (Sender is FieldbookMeasureTPS) {
                    FieldbookMeasureTPS LFBM = (FieldbookMeasureTPS)Sender;
                    // The temporary measure list is emptied before the station point is added from
                    // this measure.
                    StationContext.Survey.ClearTmpMeasureList();

                    // The measure's mode is kept in measureMode, which StartSurveyPos later sends
                    // as the MEASUREMODE extra.
                    measureMode = LFBM.MeasureMode;

                    AddStationPoint(LFBM);
                }
            }

        }

        /// <summary>
        /// Verifica se bisogna eseguire attivita' di chiusura ed avanzamento
        /// </summary>
        void ValidateMeasureCount() {
            // Free mode skips the count prompts and goes to CheckStationReady. Otherwise 0 or 1
            // measures, or 2 in Base mode, each show their own prompt leading to StartSurveyPos;
            // any other count shows nothing. Each prompt also gets a flag read from ResourceIds.
            if (SetupMode == TPSSetupMode.Free) {
                CheckStationReady();
            } else {
                if (Measures.Count == 0) {
                    MessageWarningOK(this, AppBar.Title, Labels[10], new MessageProc(StartSurveyPos), ResourceIds.GetInt(287725) != 0);
                } else if (Measures.Count == 1) {
                    MessageWarningOK(this, AppBar.Title, Labels[11], new MessageProc(StartSurveyPos), ResourceIds.GetInt(287737) != 0);
                } else {
                    if ((Measures.Count == 2) && (SetupMode == TPSSetupMode.Base)) {
                        MessageWarningOK(this, AppBar.Title, Labels[12], new MessageProc(StartSurveyPos), ResourceIds.GetInt(287753) != 0);
                    }
                }
            }
        }

        void StartSurveyPos(DialogButton AButton) {
            if (AButton == DialogButton.Ok) {
                // The default point name is a label followed by the next ordinal; with two
                // measures already taken, the suffix is "3".
                string LDefaultPoiName = Labels[ResourceIds.GetInt(287761)] + (Measures.Count + 1).ToString();

                // The callback is static on TPSSurveyPos, so it is set again before every launch;
                // the picked point arrives in OnPointSelected.
                TPSSurveyPos.OnSelectPoint = new TPSSurveyPosOnSelectPoint(OnPointSelected);
                Intent LIntent = new Intent(this, typeof(TPSSurveyPos));
                Intent LSetP1 = LIntent.PutExtra("COAXIALLY", DisplayOnly);
                Intent LSetP2 = LIntent.PutExtra("POINTNAME", LDefaultPoiName);
                Intent LSetP3 = LIntent.PutExtra("CHECKEXISTPOINT", false);
                Intent LSetP4 = LIntent.PutExtra("XPADTYPE", "");
                Intent LSetP5 = LIntent.PutExtra("NEWPOINTTYPE", false);
                Intent LSetP6 = LIntent.PutExtra("SHOWMESSAGECOAXIALLY", false);
                LIntent.PutExtra(StringTable.GetString2(10195), ResourceIds.GetInt(287781) != 0);
                Intent LSetP7 = LIntent.PutExtra("MEASUREMODE", (int)measureMode);
                Intent LSetP8 = LIntent.PutExtra("CLEARALLOPZANDPOINT", false);
                // The POINTSRECORED extra is added only when KeepStationData is set.
                if (KeepStationData) {
                    Intent LSetP9 = LIntent.PutExtra("POINTSRECORED", KeepStationFlag);
                }

                // The document's temporary check-name list is reset so that it holds only the
                // current station name.
                MainActivity.AppActivity.Document.PointCollections.TmpChkPointsName.Clear();
                MainActivity.AppActivity.Document.PointCollections.TmpChkPointsName.Add(StationContext.TpsConfig.StationName);

                StartActivityForResult(LIntent, 0);
            }
        }

        void OnPointSelected(TTopoPoint APoint) {
            // Turning happens only on a motorized instrument, when ApplyFreeStationResult returns
            // true and the setup is not in Free mode.
            if (Instrument.IsMotorized) {
                if (ApplyFreeStationResult(true, true)) {
                    if(SetupMode!=TPSSetupMode.Free) {

                        // Under remote control, an instrument that is already locked in is left
                        // where it is.
                        if (Instrument.TPSProfile.TPSSettings.RemoteControl) {
                            if (Instrument.CurrentLockStatus == MIRITIA.Instruments.TPS.TPSLockStatus.LockedIn) {
                                return;
                            }
                        }

                        double LAngleH;
                        XDouble LAngleV;

                        // The horizontal and optional vertical angles are computed from
                        // StationPoint to the picked position, using AzimuthCorrection.
                        ComputeSightAngles(StationPoint, APoint.PointPosition, AzimuthCorrection, out LAngleH, out LAngleV);

                        bool LIsPolling = Instrument.PollingActive();
                        // Polling is stopped before turning and restored when the positioning task
                        // ends (the task runs on its own thread), only if it was running before.
                        Instrument.StopPolling();
                        ProgressDialogTaskCompleteProc LRestorePolling = delegate (bool ADone) { if (LIsPolling) { Instrument.StartPolling(); } };

                        try {


                            // With a valid vertical angle, both angles are passed so that both
                            // axes turn; otherwise only the horizontal angle is sent, with a
                            // different waiting message.
                            if (LAngleV.IsValue) {
                                WaitingDialogTask LTask = new WaitingDialogTask(this, AppBar.Title, Labels[8],
                                    new WaitingDialogTaskMainProc(RunPositioningTask), LRestorePolling);

                                // Angles cross the task boundary as strings, so they are formatted
                                // in full (round-trip) and later parsed with the app's number
                                // format; both sides must use matching formats.
                                LTask.Execute(new Java.Lang.String(LAngleH.ToString("R", Common.nfs.nfi)),
                                    new Java.Lang.String(LAngleV.Value.ToString("R", Common.nfs.nfi)));
                            } else {
                                WaitingDialogTask LTask = new WaitingDialogTask(this, AppBar.Title, Labels[9],
                                    new WaitingDialogTaskMainProc(RunPositioningTask), LRestorePolling);

                                LTask.Execute(new Java.Lang.String(LAngleH.ToString("R", Common.nfs.nfi)));
                            }
                        } catch {
                            // No completion runs when the task cannot be created or started.
                            if (LIsPolling) {
                                Instrument.StartPolling();
                            }
                            // Polling is restored first and then the exception is rethrown
                            // unchanged.
                            throw;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// The parameter count chooses absolute positioning: one string turns the horizontal axis
        /// only, and two strings turn both axes. Any other count turns nothing.
        /// </summary>
        bool RunPositioningTask(WaitingDialogTaskUpdateMessage EventHandler, params Java.Lang.String[] Params) {
            bool LOk = false;
            if (Params.Length == 1) {
                Instrument.PositioningAbsolute(Common.StringToDouble(Params[0].ToString()));
            } else if (Params.Length == 2) {
                Instrument.PositioningAbsolute(Common.StringToDouble(Params[0].ToString()), Common.StringToDouble(Params[1].ToString()));
            }
            return LOk;
        }

        /// <summary>
        /// Azioni di chiusura dopo misura di un punto di orientamento/trasformazione
        /// </summary>
        /// <param name="AFBM"></param>
        internal void AddMeasure(FieldbookMeasureTPS AFBM) {
            // A null measure is ignored.
            if (AFBM != null) {
                bool LExistPoint = false;
                int i = 0;
                FieldbookMeasureTPS LFBM;
                // A linear scan compares point names; on a match it warns the user and the new
                // measure is not added.
                while (i < Measures.Count) {
                    LFBM = Measures[i];
                    if (LFBM.PointName == AFBM.PointName) {
                        MessageWarningOK(this, AppBar.Title, Labels[4] + Common.CRCR + Labels[5]);
                        LExistPoint = true;
                        break;
                    }
                    i += 1;
                }
                if (!LExistPoint) {
                    // Each new measure starts with both free station use flags (H and V) cleared.
                    AFBM.FreeStationUseH = false;
                    AFBM.FreeStationUseV = false;
                    Measures.Add(AFBM);
                    // The free station result is applied again after every addition, before the
                    // count is checked.
                    bool LCurrentIsFirstLoad = ApplyFreeStationResult(true, true);
                    // Outside free mode the count picks the prompt for the next measure; in free
                    // mode the closing check runs when the third or fourth measure arrives.
                    if ((SetupMode != TPSSetupMode.Free) || (Measures.Count == 3) || (Measures.Count == 4)) {
                        ValidateMeasureCount();
                    }

                }
            }
        }


    }
}
