#if __ANDROID__

#define CAMOK
#if FULLVERSIONu
#define CAMOK
#endif
#if FreeVersion
#undef CAMOK
#endif
#if FreeVersionBU
#undef CAMOK
#endif
#if Full3D
#undef CAMOK
#endif

#if CAMOK
#endif

using Android.App;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Runtime;
using Android.Text;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components;
using MIRITIA.Components.UI;

using XPAD.Survey;
using XPADImpExp;
using System.Collections.Generic;
using System.Threading;

namespace XPAD.CAD
{
    public partial class XCad4DActivity : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, MIRITIA.Components.UI.QuickActionWidget.IOnQuickActionClickListener
    {
        private class PointLocateTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
        {
            private XCad4DActivity owner;

            public PointLocateTask(XCad4DActivity aParent)
                : base()
            {
                this.owner = aParent;
            }

            protected override void OnPreExecute()
            {
                owner.finishRequested = true;
                owner.inputButtons = CADInputButtons.cibNONE;
            }

            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                try
                {
                    string eText;

                    if (owner.PromptForText(owner.buttonLabels[TXCad4DLS.SearchPoint],
                                        string.Empty,
                                        Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationNormal,
                                        out eText))
                    {
                        eText = eText.ToUpper().Trim();
                        TTopoPoint eSearchedTopoPoint;

                        if (owner.surveyContext.Survey.FindPointByName(eText,
                                                                        true,
                                                                        true,
                                                                        out eSearchedTopoPoint))
                        {
                            owner.ZoomToPoint(eSearchedTopoPoint.PointPosition, 1); // centred at the current scale
                        }
                    }
                }
                catch
                {
                }

                return true;
            }

            protected override void OnPostExecute(bool result)
            {
                owner.ResetPanelsAsync();
                owner.finishRequested = false;
            }
        }

        private partial class AreaCalcTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
        {
            private List<string> BuildReportLines()
            {
                List<string> eResult = new List<string>();
                string eInfo;

                double eArea;
                double ePerimeter;
                XDouble eLength;
                XYZPoint eCenterWeightPoint;
                bool eIsOk = MIRITIA.Core.Maths.CalcArea(points,
                                                      null,
                                                      true,
                                                      out eArea,
                                                      out ePerimeter,
                                                      out eLength,
                                                      out eCenterWeightPoint);

                if (eIsOk)
                {
                    eInfo = owner.buttonLabels[TXCad4DLS.Area];
                    eInfo = eInfo + ": ";
                    eInfo = eInfo + model.LineStore.FormatArea(eArea);

                    eResult.Add(eInfo);

                    if (model.SurveyConfig.IsCombinedScaleFactor)
                    {
                        eInfo = owner.buttonLabels[TXCad4DLS.AreaGrid];
                        eInfo = eInfo + ": ";
                        eInfo = eInfo + owner.buttonLabels[TXCad4DLS.PointToStr];
                        eInfo = eInfo + ": ";
                        eInfo = eInfo + model.LineStore.FormatName(eArea);
                        eInfo = eInfo + " / ";
                        eInfo = eInfo + model.LineStore.FormatName(model.SurveyConfig.GridToGround(eArea));

                        eResult.Add(eInfo);

                        eInfo = owner.buttonLabels[TXCad4DLS.AreaGround];
                        eInfo = eInfo + ": ";
                        eInfo = eInfo + owner.buttonLabels[TXCad4DLS.PointToStr];
                        eInfo = eInfo + ": ";
                        eInfo = eInfo + model.LineStore.FormatName(model.SurveyConfig.GridToGround(eArea));

                        eResult.Add(eInfo);

                        eInfo = owner.buttonLabels[TXCad4DLS.Perimeter];
                    }
                    else
                    {
                        eInfo = owner.buttonLabels[TXCad4DLS.Perimeter];
                    }

                    eInfo = eInfo + ": ";
                    eInfo = eInfo + model.LineStore.FormatName(model.SurveyConfig.GridToGround(ePerimeter));

                    eResult.Add(eInfo);

                    if (eLength.IsValue)
                    {
                        eInfo = owner.buttonLabels[TXCad4DLS.Length];
                        eInfo = eInfo + ": ";
                        eInfo = eInfo + model.LineStore.FormatName(model.SurveyConfig.GridToGround(eLength.Value));

                        eResult.Add(eInfo);
                    }

                    eInfo = owner.buttonLabels[TXCad4DLS.NumPoints];
                    eInfo = eInfo + ": ";
                    eInfo = eInfo + points.Count.ToString();

                    eResult.Add(eInfo);
                }

                return (eResult);
            }

            private sealed class AreaUpdateRunnable
            {
                public string prefix;
                public string suffix;
                public AreaCalcTask owner;

                public void ShowToast()
                {
                    XCad4DActivity eActivity = owner.owner;
                    string[] eInfo = { owner.owner.buttonLabels[TXCad4DLS.ApplicationName], "\n\n", prefix, " points\n", owner.owner.buttonLabels[TXCad4DLS.ToBeProcessed], "\n\n", suffix };

                    MIRITIA.Core.Toast.MakeText(eActivity, string.Concat(eInfo), ToastLength.Long).Show();
                }
            }
        }

        private class PolylineSelectTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
        {
            private XCad4DActivity owner;
            private Surveying.CommandLineInvoker model;
            private bool hasNoPoint;

            public PolylineSelectTask(XCad4DActivity aParent)
                : base()
            {
                this.owner = aParent;
                this.model = aParent.surveyContext;
            }

            protected override void OnPreExecute()
            {
                owner.finishRequested = true;
                hasNoPoint = (owner.selectedEntity != null);
            }

            
            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                bool eIsOk = false;
                bool eAbort = false;
                MIRITIA.Core.XYZPoint eArrowPointPos;
                Surveying.CadEntity eSearchedPolylineObject;

                int[] LineType = new int[1] { new Surveying.PolylineEntity().EntityType() };


                try
                {
                    do
                    {
                        if (hasNoPoint)
                        {
                            eSearchedPolylineObject = owner.selectedEntity;
                            eAbort = true;
                            
                        }
                        else
                        {
                            eAbort = owner.PickPoint(owner.buttonLabels[TXCad4DLS.SelectPolylineForEdit],
                                                                      LineType, false, false,
                                                                      out eSearchedPolylineObject, out eArrowPointPos);
                        }
                            

                        if (eAbort)
                        {                            
                            System.Threading.Thread.Sleep(75);

                            if (owner.surveyContext.SystemCommonInputsData.fBookmarkedPolylineList == null)
                            {
                                owner.surveyContext.SystemCommonInputsData.fBookmarkedPolylineList = new List<Surveying.CadEntity>();
                            }

                            owner.surveyContext.SystemCommonInputsData.fBookmarkedPolylineList.Clear();
                            owner.surveyContext.SystemCommonInputsData.fBookmarkedPolylineList.Add(eSearchedPolylineObject);

                            Intent eIntent = new Intent(owner, typeof(CADInfoPolyline));
                            owner.StartActivity(eIntent);
                            eIsOk = hasNoPoint;
                        }
                        else
                        {
                            if ((owner.inputButtons != CADInputButtons.cibDaumNumSearchRadius) &&
                                (owner.inputButtons != CADInputButtons.cibDaumNumSearchRadiusEx))
                            {
                                if (!owner.cadView.IsAbort)
                                {
                                    continue;
                                }
                            }

                            eIsOk = true;
                        }
                    }
                    while (!eIsOk);

                    eIsOk = false;
                }
                catch
                {
                }

                return eIsOk;
            }

            protected override void OnPostExecute(bool result)
            {
                owner.ResetPanelsAsync();

                if (hasNoPoint && (owner.selectedEntity != null))
                {
                    owner.ShowToolBarButtons(); 
                }
                owner.finishRequested = false;
            }
        }

        private sealed class TextInputState
        {
            public XCad4DActivity owner;
            public string caption;
            public string text;
            public Android.Text.InputTypes inputType;

            public void ShowTextInput()
            {
                owner.cadLayout.Visibility = ViewStates.Gone;
                owner.HideInputPanels();

                if (owner.textInputPanel == null)
                {
                    owner.textInputPanel = owner.FindViewById<PanelTextInput>(Resource.Id.PanelTextInput);
                }

                owner.textInputPanel.EditComponent.NumericInput = false;
                owner.textInputPanel.Visibility = ViewStates.Visible;
                owner.textInputPanel.Caption = caption;
                owner.textInputPanel.EditComponent.Text = text;
                owner.textInputPanel.EditComponent.RequestFocus();
                owner.textInputPanel.EditComponent.InputType = inputType;
            }
        }

        private sealed class IntegerInputState
        {
            public XCad4DActivity owner;
            public string caption;
            public int value;
            public bool checkMinValue;
            public int minValue;
            public bool checkMaxValue;
            public int maxValue;

            public void ShowIntegerInput()
            {
                owner.cadLayout.Visibility = ViewStates.Gone;
                owner.HideInputPanels();

                if (owner.integerInputPanel == null)
                {
                    owner.integerInputPanel = owner.FindViewById<PanelIntegerInput>(Resource.Id.PanelIntegerInput);
                }

                owner.integerInputPanel.Visibility = ViewStates.Visible;
                owner.integerInputPanel.Caption = caption;
                owner.integerInputPanel.EditComponent.Value = value;
                owner.integerInputPanel.EditComponent.CheckMinValue = checkMinValue;
                owner.integerInputPanel.EditComponent.MinValue = minValue;
                owner.integerInputPanel.EditComponent.CheckMaxValue = checkMaxValue;
                owner.integerInputPanel.EditComponent.MaxValue = maxValue;
                owner.integerInputPanel.EditComponent.RequestFocus();
            }
        }

        private sealed class DoubleInputState
        {
            public XCad4DActivity owner;
            public string caption;
            public double value;
            public int decimalDigits;
            public bool checkMinValue;
            public double minValue;
            public bool checkMaxValue;
            public double maxValue;

            public void ShowDoubleInput()
            {
                owner.cadLayout.Visibility = ViewStates.Gone;
                owner.HideInputPanels();

                if (owner.doubleInputPanel == null)
                {
                    owner.doubleInputPanel = owner.FindViewById<PanelDoubleInput>(Resource.Id.PanelDoubleInput);
                }

                owner.doubleInputPanel.Visibility = ViewStates.Visible;
                owner.doubleInputPanel.Caption = caption;
                owner.doubleInputPanel.EditComponent.Value = value;
                owner.doubleInputPanel.EditComponent.DecDigits = decimalDigits;
                owner.doubleInputPanel.EditComponent.CheckMinValue = checkMinValue;
                owner.doubleInputPanel.EditComponent.MinValue = minValue;
                owner.doubleInputPanel.EditComponent.CheckMaxValue = checkMaxValue;
                owner.doubleInputPanel.EditComponent.MaxValue = maxValue;
                owner.doubleInputPanel.EditComponent.RequestFocus();
            }
        }

        private sealed partial class CaptionHolder
        {
            public XCad4DActivity Activity;
            public string Caption;
        }
    }
}
#endif
