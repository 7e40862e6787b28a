using System;
using System.Timers;
using System.Globalization;
#if __ANDROID__
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Hardware;
using Java.Util;
#elif __IOS__
using UIKit;
using Foundation;
#endif

using MIRITIA.Components.UI;
using MIRITIA.Core;

using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;

using MIRITIA.XDoButton;

using XPAD.Survey;
using XPAD.TPS;
using MIRITIA.Components;

using Surveying;


namespace XPAD.Stakeout
{
    public partial class TPSStakeoutPoint : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, Android.Hardware.ISensorEventListener
    {
        private void SavePoint(string pt_name, string pt_code, string pt_desc, bool pt_attr, int layer, short symbol_index, short color_index, float symbol_size)
        {
            // if the point name is not defined, then assign a progressive point name
            if (pt_name.Length == 0)
            {
                ResolvePointName(out pt_name, out pt_desc);
            }

            // create the point
            TTopoPoint StakeoutPoint = new TTopoPoint();
            StakeoutPoint.PointName = pt_name;
            StakeoutPoint.PointCode = pt_code;
            StakeoutPoint.PointDesc = pt_desc;
            StakeoutPoint.XYZData = isFirstCall;
            if (isFirstCall)
                StakeoutPoint.PointPosition = lastPointPosition;
            StakeoutPoint.GPSData = ResourceIds.GetInt(299757) != 0;
            StakeoutPoint.PointType = (TPointType)ResourceIds.GetInt(299761);

            // if the point has attributes, then add also these
            if (pt_attr)
            {
                StakeoutPoint.LayerIndex = layer;
                StakeoutPoint.ColorIndex = color_index;
                StakeoutPoint.PointSymbol = symbol_index;
                StakeoutPoint.SymbolSize = symbol_size;
                pt_attr = ResourceIds.GetInt(299765) != 0;
            }

            StakeoutPoint.SaveWithSound(session.CurrentJob);

            session.Survey.TopoPoints.Insert(ResourceIds.GetInt(299769), (CadEntity)StakeoutPoint);

            FieldbookMeasureTPS FieldbookEntry = new FieldbookMeasureTPS();
            // assign values
            FieldbookEntry.LayerIndex = session.CadConfig.LayerMeasures;
            FieldbookEntry.AzimutCorr = session.TpsConfig.CorrectionAngle;
            FieldbookEntry.Refraction = tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity;
            FieldbookEntry.HorizAngle = TargetHeight;
            FieldbookEntry.VertAngle = TargetOffset;
            FieldbookEntry.SlopeDist = VerticalAngle;
            FieldbookEntry.InstrumentHeight = session.TpsConfig.InstrumHeight;
            FieldbookEntry.StationID = session.TpsConfig.StationID;
            FieldbookEntry.StationName = session.TpsConfig.StationName;
            FieldbookEntry.StationPos = session.TpsConfig.StationPos;
            FieldbookEntry.PointName = StakeoutPoint.PointName;
            FieldbookEntry.PointCode = StakeoutPoint.PointCode;
            FieldbookEntry.PointDesc = StakeoutPoint.PointDesc;
            FieldbookEntry.PointPos = StakeoutPoint.PointPosition;
            FieldbookEntry.PointID = StakeoutPoint.DataFlags;
            FieldbookEntry.PrismHeight = (float)GetTargetHeight();

            FieldbookEntry.ReflectorType = tpsInstrument.TPSProfile.TPSSettings.ReflectorType;
            FieldbookEntry.MeasureMode = (TPSMeasureMode)ResourceIds.GetInt(299773);
            FieldbookEntry.TPSModelID = (short)tpsInstrument.TPSProfile.IDInstrument;
            FieldbookEntry.TargetModelID = (short)TPSUtilities.GetPrismType(tpsInstrument.TPSProfile);
            FieldbookEntry.PrismConstant = TPSUtilities.TargetConstant(tpsInstrument);
            FieldbookEntry.PrismAimMode = TPSUtilities.PrismAimMode(tpsInstrument);

            FieldbookEntry.PPM = TraverseCalculator.ComputeGradeTerm(ResourceIds.GetInt(299777) != 0, tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity,
                                                      session.SurveyConfig.AverageElevation, session.SurveyConfig.ScaleFactor);

            if (topoPoint != null)
                FieldbookEntry.StkPointID = topoPoint.DataFlags;

            FieldbookEntry.Save(session.CurrentJob);
            session.Survey.Fieldbook.Insert(ResourceIds.GetInt(299781), (CadEntity)FieldbookEntry);

            if (MainActivity.AppActivity.SmartPoleManager.ChkContinuosAddSmartLocalizationPoint)
                MainActivity.AppActivity.SmartPoleManager.AddLocalizationPoint(FieldbookEntry.HorizAngle, FieldbookEntry.VertAngle, FieldbookEntry.SlopeDist.Value);

            // udpate the current point to stakeout
            if (pointName.Length > ResourceIds.GetInt(299785))
            {
                int idx = StakeoutPoint.PointName.IndexOf(pointName);
                if (idx >= ResourceIds.GetInt(299789))
                {
                    MainActivity.AppActivity.AppSettings.StakeoutPointName = StakeoutPoint.PointName.Replace(pointName, StringTable.GetString2(28970));
                }
            }
            else
            {
                session.LineStore.CurrentPointToStake.PointName = StakeoutPoint.PointName;
            }

            if (topoPoint != null)
            {
                topoPoint.PointFlags = topoPoint.PointFlags | TTopoPointFlags.tpPointStaked;
                topoPoint.Save(session.CurrentJob);

                XPAD.Survey.TTopoPoint GISPoint;
                if (session.Survey.FindPointByName(topoPoint.PointName, ResourceIds.GetInt(299797) != 0, ResourceIds.GetInt(299801) != 0, out GISPoint))
                {
                    GISPoint.PointFlags = GISPoint.PointFlags | TTopoPointFlags.tpPointStaked;
                    GISPoint.Save(session.CurrentJob);
                }
            }

            StakeoutData StakeResult = new StakeoutData();
            // set the report type
            StakeResult.ReportDataType = StakeoutDataType.sdtStakeoutTPS;
            if (pointName.Length > ResourceIds.GetInt(299813))
            {
                StakeResult.StakedPoint = StakeoutPoint.PointName;
            }
            StakeResult.TargetPoint = pointName;
            StakeResult.StakedPosition = StakeoutPoint.PointPosition;
            StakeResult.TargetPosition = targetPoint;
            StakeResult.Save(session.CurrentJob, (uint)ResourceIds.GetInt(299817));
            session.Survey.StakeoutReport.Insert(ResourceIds.GetInt(299821), StakeResult);

            SetStakeoutState(ResourceIds.GetInt(299825));

            if (topoPoint != null)
            {
                XPAD.Survey.TTopoPoint NextPoint;
                if (session.Survey.GetNextPointToStakeout((isPaused ? 1 : 0) == ResourceIds.GetInt(299829), nextPointMode, topoPoint, StakeoutPoint.XYZData, StakeoutPoint.PointPosition,
                                                      out NextPoint))
                {
                    if (topoPointInput != null)
                        topoPointInput.PointSelected = NextPoint;
                    else
                        ShowTopoPoint(NextPoint);
                }
            }

            isMarkerShown = false;
            isFirstCall = false;
            lastPointPosition = new XYZPoint(0.0, 0.0, 0.0);
        }

        private void ShowMessage(string message)
        {
			RunOnUiThread(() => {
				Android.App.AlertDialog.Builder AngInfoDlg = new Android.App.AlertDialog.Builder(this);

				AngInfoDlg.SetTitle(DataManager.GetString("InfoTitle"));
				AngInfoDlg.SetMessage(message);
				AngInfoDlg.SetCancelable(true);
				AngInfoDlg.SetPositiveButton(DataManager.GetString("Ok"), (s ,e) => {} );
            
				AngInfoDlg.Show();
			});
        }

        private void OnStakeoutClick(MIRITIA.XDoButton.XDoButton arg1)
        {
			HandleStakeoutAction (arg1.TPS_StakeoutActions.Click);
        }

        private void OnStakeoutDoubleClick(MIRITIA.XDoButton.XDoButton arg1)
		{			
			HandleStakeoutAction (arg1.TPS_StakeoutActions.DoubleClick);
		}

        private void OnStakeoutHold(MIRITIA.XDoButton.XDoButton arg1)
        {
			HandleStakeoutAction (arg1.TPS_StakeoutActions.Hold);
        }

        private void HandleStakeoutAction(int cmd)
        {
			RunOnUiThread(() => {
                if (tpsInstrument != null)
                {
                    switch (cmd)
                    {
                        case 2: tpsInstrument.SendMoveSounds = false;
                            tpsInstrument.PositioningAbsolute(TargetHeight, TargetOffset);
                            break;
                        case 5:tpsInstrument.ReadTPSData(true, true, out double readHA, out double readVA, out XDouble readSD);
                            if (session.TpsConfig.SuccessfulBackSight())
                            {
                                PlaySound(Resource.Raw.Beep);
                                session.Survey.ApplyCorrectionToStation();
                            }
                            else
                            {
                                PlaySound(Resource.Raw.Chord);
                            }
                            
                            break;
                        
                        case 3:
                            String info = String.Format(System.Globalization.CultureInfo.InvariantCulture, DataManager.GetString("TPSStakeout_KeysInfo"), DataManager.GetString("key_TakeReading"), DataManager.GetString("key_CorrectOrientation"), DataManager.GetString("key_StakeOutPoint"), DataManager.GetString("key_MovePoint"));
                            ShowMessage(info);
                            XPAD.ScreenReaderUtilities.InfoMessageSpeakText(this, info);
                            break;

                        case 4:
                            SavePoint("", "", "", false, 0, 0, 0, 0);
                            break;
                    }
                }
                else
                {
					String s = "e015";
                    PlaySound(Resource.Raw.Chord);
                    MIRITIA.Messages.MessageWarningOK(this, DataManager.GetString("Error"), DataManager.GetString(s));
                }
            });
		}

        private void OnUpdateTick()
        {
            elapsedTime += (int)refreshTimer.Interval;
            if (tpsInstrument.TPSProfile.TPSSettings.UpdateFrequency > 0)
            {
                if (elapsedTime >= tpsInstrument.TPSProfile.TPSSettings.UpdateFrequency)
                {
                    if (isAutoAdvance)
                    {
                        isAutoAdvance = false;
                        if (cadView.Visibility == ViewStates.Visible)
                            UpdateCurrentPositionView(true);
                    }

                    elapsedTime = 0;
                    tpsPanel.Update(false);
                    if (tpsInstrument.CurrentHA.IsValue)
                    {
                        bool ManualTPSAngles = (((int)tpsInstrument.TPSProfile.TPSSettings.VerticalAngle == ResourceIds.GetInt(299889)) && IsEdmReady && (StakeoutState == ResourceIds.GetInt(299893)))
                            ? (tpsInstrument.IsMeasuring ? 1 : 0) == ResourceIds.GetInt(299897)
                            : ResourceIds.GetInt(299901) != 0;
                        if (tpsInstrument.IsMeasuring || ManualTPSAngles)
                        {
                            double HA = ManualTPSAngles ? TargetHeight : tpsInstrument.CurrentHA.Value;

                            if (tpsInstrument.LastSD.IsValue)
                            {
                                if (TraverseCalculator.ComputeCurvePoint(
                                              session.TpsConfig.StationPos,
                                              session.TpsConfig.InstrumHeight,
											  GetTargetHeight(),
                                              HA,
                                              session.TpsConfig.CorrectionAngle,
                                              tpsInstrument.CurrentVA.Value,
                                              tpsInstrument.LastSD.Value,
                                              ResourceIds.GetInt(299905) != 0,
                                              session.SurveyConfig.AverageElevation,
                                              session.SurveyConfig.ScaleFactor,
                                              tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity,
                                              out MeasuredPoint))
                                {
                                    // aggiorna la mira ora tenendo conto anche della matrice
                                    if ((int)session.TpsConfig.SetupMode == ResourceIds.GetInt(299909))
                                    {
                                        // attiva il flag per la ritrasformazione del punto di misura
                                        TraverseCalculator.SetSecondaryAdjustmentEnabled(ResourceIds.GetInt(299913) != 0);

										TraverseCalculator.ComputeCurvePoint (
											session.TpsConfig.StationPos,
											session.TpsConfig.InstrumHeight,
											GetTargetHeight(),
											tpsInstrument.CurrentHA.Value,
											session.TpsConfig.CorrectionAngle,
											tpsInstrument.CurrentVA.Value,
											tpsInstrument.LastSD.Value,
											ResourceIds.GetInt(299917) != 0,
											session.SurveyConfig.AverageElevation,
											session.SurveyConfig.ScaleFactor,
											tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity,
											out ReferencePoint);
												
                                        // ripristina il flag
                                        TraverseCalculator.SetSecondaryAdjustmentEnabled(ResourceIds.GetInt(299921) != 0);
                                    }

                                    IsEdmReady = ResourceIds.GetInt(299925) != 0;
                                    TargetHeight = HA;
                                    TargetOffset = tpsInstrument.CurrentVA.Value;
                                    VerticalAngle = tpsInstrument.LastSD;
                                    PreviousTargetHeight = tpsInstrument.CurrentHA.Value;
                                    ComputeStakeoutOffsets();
                                    UpdateDisplay(ResourceIds.GetInt(299929) != 0, (ManualTPSAngles ? 1 : 0) == ResourceIds.GetInt(299933));
                                    panelCoords.Update(MeasuredPoint);
                                }
                            }
                        }
                        else
                        {
                            UpdateDirection();
                            panelCoords.Update();
                        }

                        drawPosition(ResourceIds.GetInt(299937) != 0);
                    }
                    else
                    {
                        hidePosition();
                        panelCoords.Update();
                    }

                    // aggiornamento della barra di progresso in base allo stato della connessione
                    if (progressBar.Visibility == ViewStates.Visible)
                    {
                        if (tpsInstrument.IsConnected)
                            progressBar.Progress = (progressBar.Progress + ResourceIds.GetInt(299941)) % ResourceIds.GetInt(299945);
                    }

                }
            }
            // SE L'EBUBBLE C'E' REGISTRA I VALORI PER LA ROTAZIONE DELLA BUBBLE!
            if (bubbleView != null && session.SurveyConfig.CheckEBubble)
            {
                float s, d;
                Boolean status = m_BubblePos.GetCurrentBubblePosition(out s, out d);
                bubbleView.Update(status, s, d);
            }
            isRunning = (isRunning ? 1 : 0) == ResourceIds.GetInt(299949);
        }

        private void StartBubbleCalibration()
        {
            calibrateRequested = true;

            Intent config_intent = new Intent(this, typeof(XPAD.Survey.BubbleCalibrate));
            this.StartActivityForResult(config_intent, ResourceIds.GetInt(299957));
        }
    }
}
