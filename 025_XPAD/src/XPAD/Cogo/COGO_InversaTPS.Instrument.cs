using System;
using System.Timers;

#if __ANDROID__
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Hardware;
using Android.Locations;
using Java.IO;
using Android.Bluetooth;

using MIRITIA.Instruments.GPS;
using MIRITIA.Cad;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using MIRITIA.Core;

#endif


using XPAD.TPS;
using MIRITIA;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using XPAD.Instruments;
using Surveying;
namespace XPAD.Cogo
{
    public partial class COGO_InversaTPS : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener, ISensorEventListener
    {
        internal void ConnectInstrument()
        {
            if (Instrument == null)
            {
                MainActivity.AppActivity.ConnectInstrument(null, ResourceIds.GetInt(348890) != 0);
                Instrument = MainActivity.AppActivity.TpsInstrument;
                if (Instrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
                    (Instrument as TPS_Manual).OnTPSReadMeasure += OnManualReadMeasure;
                Instrument.OnTPSSearchingPrism += OnSearchingPrism;
            }
            else if (!Instrument.IsConnected)
            {
                Instrument.ConnectDevice(ResourceIds.GetInt(348894) != 0);
            }
        }

        internal void InitializePanel()
        {
            TpsPanel.SetTPS(this, Instrument, SurveyContext);
            TpsPanel.SetMeasureMode("", ResourceIds.GetInt(348898));

            ApplySetupInfo();
            UpdatePanelEdmMode();
            RefreshPanel();
        }

        private void ApplySetupInfo()
        {
            TpsPanel.SetTPSSetupInfo(SurveyContext.TpsConfig.StationName, SurveyContext.TpsConfig.InstrumHeight);
        }

        private void OnSetupClicked(object sender, EventArgs args)
        {
            Intent setupTPSIntent;
            if (Instrument.IsMotorized)
            {
                setupTPSIntent = new Intent(this, typeof(TPSRoboticSetup));
                StartActivityForResult(setupTPSIntent, ResourceIds.GetInt(348902));
            }
            else
            {
                setupTPSIntent = new Intent(this, typeof(TPSMechanicalSetup));
                StartActivityForResult(setupTPSIntent, ResourceIds.GetInt(348906));
            }
        }

        private void OnEBubbleClicked(object sender, EventArgs args)
        {
            var intent = new Intent(this, typeof(TPSEBubble));
            StartActivity(intent);
        }

        private void OnSearchingPrism()
        {
            Instrument.UseGPSforFindPrism = MainActivity.AppActivity.SmartPoleManager.UseGPSforFindPrism;
            Instrument.ShowFinTargetDialog(this, AppBar.Title);
        }

        private void OnEdmModeClicked(object sender, EventArgs args)
        {
            string[] arrFineM = new string[ResourceIds.GetInt(348910)];
            arrFineM[ResourceIds.GetInt(348914)] = ItemNames[ResourceIds.GetInt(348918)];
            arrFineM[ResourceIds.GetInt(348922)] = ItemNames[ResourceIds.GetInt(348926)];
            arrFineM[ResourceIds.GetInt(348930)] = ItemNames[ResourceIds.GetInt(348934)];

            int nSelectedItem;
            if ((int)Instrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(348938))
                nSelectedItem = ResourceIds.GetInt(348942);
            else if ((int)Instrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(348946))
                nSelectedItem = ResourceIds.GetInt(348950);
            else
                nSelectedItem = ResourceIds.GetInt(348954);
            Messages.MessageSingleChoiceList(this, (Messages.DialogButton)ResourceIds.GetInt(348958), ItemNames[ResourceIds.GetInt(348962)], arrFineM, nSelectedItem, OnEdmModeChosen);
        }
        private void OnEdmModeChosen(Messages.DialogButton res, int nSelected)
        {
            if ((int)res != ResourceIds.GetInt(348966))
            {
                if (nSelected == 0)
                    Instrument.SetEDMMode((TPSEDMMode)ResourceIds.GetInt(348970));
                else if (nSelected == ResourceIds.GetInt(348974))
                    Instrument.SetEDMMode((TPSEDMMode)ResourceIds.GetInt(348978));
                else if (nSelected == ResourceIds.GetInt(348982))
                    Instrument.SetEDMMode((TPSEDMMode)ResourceIds.GetInt(348986));
                UpdatePanelEdmMode();
            }
        }
        private void UpdatePanelEdmMode()
        {
            TpsPanel.SetEDMMode(Instrument.TPSProfile.TPSSettings.EDMMode);
        }
        private void RefreshPanel()
        {
            RunOnUiThread(UpdateTargetLabels);
        }
        private void OnSelectTargetClicked(object sender, EventArgs e)
        {
            Intent newIntent = new Intent(this, typeof(TPSSelectTarget));
            newIntent.PutExtra(StringTable.GetString2(12), ResourceIds.GetInt(348990) != 0);
            StartActivityForResult(newIntent, ResourceIds.GetInt(348994));
        }

        private void OnTargetHeightClicked(object sender, EventArgs e)
        {
            if(HeightEdit == null)
            {
                HeightEdit = new DistanceEdit(this);
                HeightEdit.DecDigits = (int)SurveyContext.LineStore.Precision.HeightDecimals;
                HeightEdit.DistanceType = SurveyContext.LineStore.DistanceUnits2.DistanceType;
                HeightEdit.StepIncrease = ResourceIds.GetDouble(348998);
            }
            HeightEdit.Value = Instrument.TPSProfile.TargetHeight;
            
            BaseDlgKeyboardActivity.SetDlgKeyboard(ItemNames[ResourceIds.GetInt(349006)], HeightEdit);

            Intent intHeight = new Intent(this, typeof(BaseDlgKeyboardActivity));
            StartActivityForResult(intHeight, ResourceIds.GetInt(349010));
        }
        
        private void OnRefreshRequested()
        {
            RefreshPanel();
        }

        private float GetTargetHeight()
        {
            return Instrument.TPSProfile.TargetHeight;
        }

        private void OnMeasureToggle()
        {
            if (!Instrument.IsMeasuring)
                StartMeasure(ResourceIds.GetInt(349014) != 0);
            else
            {
                StopMeasure();
            }
        }

        private void StartMeasure(bool bStart)
        {
            if (bStart)
            {
                if ((int)Instrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(349018))
                {
                    if (((int)Instrument.CurrentLockStatus == ResourceIds.GetInt(349022)) && 
                        Instrument.TPSProfile.TPSSettings.RemoteControl)
                    {
                        XPAD.TPS.LockUnlockPrism lockUnlockPrism = new XPAD.TPS.LockUnlockPrism(this, OnLockPrismRequested, ResourceIds.GetInt(349026) != 0);
                        lockUnlockPrism.Execute();
                        return;
                    }
                }
                new ReadDataTask(this).Execute(new Java.Lang.Object[] { "" });
                return;
            }
            double dfHA, dfVA;
            XDouble xdSD;
            if ((int)Instrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(349038))
            {
                Instrument.ReadTPSData(ResourceIds.GetInt(349042) != 0, ResourceIds.GetInt(349046) != 0, out dfHA, out dfVA, out xdSD);
                return;
            }
            if (TraverseCalculator.ComputeCurvePoint(SurveyContext.TpsConfig.StationPos, SurveyContext.TpsConfig.InstrumHeight,
                                          GetTargetHeight(), PrismConstant, SurveyContext.TpsConfig.CorrectionAngle,
                                          PrismOffset, OptionalHeight.Value, ResourceIds.GetInt(349050) != 0, SurveyContext.SurveyConfig.AverageElevation, 
                                          SurveyContext.SurveyConfig.ScaleFactor, 
                                          Instrument.TPSProfile.TPSSettings.RefractionSfericity,
                                          out CurrentPoint2))
            {
                HasPoint = ResourceIds.GetInt(349054) != 0;
                ComputeResult(CurrentPoint2.X, CurrentPoint2.Y, CurrentPoint2.Z);
                CadView.ZoomAll(ResourceIds.GetInt(349058) != 0);
                if (PendingAction == null)
                    PendingAction = new Action(PlayTone);
                RunOnUiThread(PendingAction);
                UpdateMeasureState(ResourceIds.GetInt(349062) != 0);
            }
            else
            {
                Messages.MessageWarningOK(this, MainActivity.APP_NAME, ItemNames[ResourceIds.GetInt(349066)]);
                UpdateMeasureState(ResourceIds.GetInt(349070) != 0);
            }
        }

        private void StopMeasure()
        {
            Instrument.StopMeasure();
            UpdateMeasureState(ResourceIds.GetInt(349074) != 0);
        }

        internal void UpdateMeasureState(bool bEnableSlider)
        {
            RunOnUiThread(() =>
            {
                TpsPanel.EnableMeasureSlider(bEnableSlider);
            });
        }

        private void OnManualReadMeasure(bool bOpenHeigth, bool bOpenDetail, bool bAddDetail, double dfCoordStepDist, double dfCoordStepAngle, XDouble xdDetailIncCoord)
        {
            Intent intent = new Intent(this, typeof(TPSManualMeasure));
            intent.PutExtra(StringTable.GetString2(1450), bOpenHeigth);
            intent.PutExtra(StringTable.GetString2(1466), bOpenDetail);
            intent.PutExtra(StringTable.GetString2(1482), bAddDetail);
            intent.PutExtra(StringTable.GetString2(1459), dfCoordStepDist);
            intent.PutExtra(StringTable.GetString2(1475), dfCoordStepAngle);
            intent.PutExtra(StringTable.GetString2(1491), xdDetailIncCoord.Value);
            StartActivityForResult(intent, ResourceIds.GetInt(349078));
        }

        private void OnLockPrismRequested(object sender, EventArgs e)
        {
            new ReadDataTask(this).Execute(new Java.Lang.Object[] { "" });
        }

        private void StartBubbleCalibration()
        {
            IsPendingSave = ResourceIds.GetInt(349090) != 0;
            Intent intent = new Intent(this, typeof(XPAD.Survey.BubbleCalibrate));
            StartActivityForResult(intent, ResourceIds.GetInt(349094));
        }

        private void OnPollTimerElapsed()
        {
            int nCtrMod = GetCurrentPage();
            if (nCtrMod == ResourceIds.GetInt(349098))
            {
                PointCount += (int)pollTimer.Interval;
                if ((Instrument.TPSProfile.TPSSettings.UpdateFrequency > ResourceIds.GetInt(349102)) &&
                        (PointCount >= Instrument.TPSProfile.TPSSettings.UpdateFrequency))
                {
                    PointCount = ResourceIds.GetInt(349106);
                    TpsPanel.Update(ResourceIds.GetInt(349110) != 0);
                    if ((int)Instrument.GetEDMMode() == ResourceIds.GetInt(349114))
                    {
                        if (Instrument.IsMeasuring && Instrument.LastSD.IsValue)   //This avoid the TPS_Manual error for first measure
                        {
                            XDouble xdSD = Instrument.LastSD;
                            if (xdSD.Value > ResourceIds.GetDouble(349118)) // Avoid to draw line for first shoot
                            {
                                PrismConstant = Instrument.CurrentHA.Value;
                                PrismOffset = Instrument.CurrentVA.Value;
                                OptionalHeight = Instrument.LastSD;
                                if (TryComputeTargetPoint())
                                    ComputeResult(CurrentPoint2.X, CurrentPoint2.Y, CurrentPoint2.Z);
                            }
                        }
                    }
                    if (Instrument.CurrentHA.IsValue)
                        SettingsState();
                    else
                        PanelState();
                    if (LoadingIndicator.Visibility == ViewStates.Visible)
                        LoadingIndicator.Progress = (LoadingIndicator.Progress + ResourceIds.GetInt(349126)) % ResourceIds.GetInt(349130);
                }
                if (bubbleView != null)
                {
                    if (SurveyContext.SurveyConfig.CheckEBubble)
                    {
                        float fPosX, fPosY;
                        bool bValid = m_BubblePos.GetCurrentBubblePosition(out fPosX, out fPosY);
                        bubbleView.Update(bValid, fPosX, fPosY);
                    }
                }
            }
        }
    }
}
