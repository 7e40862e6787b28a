/*
 * Drives page changes, backward navigation, point storage and measurement launch for a multi-page
 * total-station inverse form. OnPageSelected and ResetState keep the visible panels, bottom-bar
 * buttons and live acquisition in step with the current page, and ResetState steps back one page
 * or ends the activity. StartStorePointActivity and HandleMenuAction open the point-storing and
 * measuring screens, whose results come back under PointRequestCode and SurveyRequestCode.
 * SavePoint writes CurrentPoint to the database and the in-memory survey, then records its name in
 * ProjectName, which StakeoutCurrentPoint passes on.
 */
using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;
using Android.Views.InputMethods;
using Android.Content.Res;
using Android.Hardware;
using Android.Graphics;

using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Instruments.TPS;
using MIRITIA.Components.UI;

using XPAD.TPS;
using Android.Support.V4.View;
using Utils = MIRITIA.Core.Utils; // also the name of a class in MIRITIA.Components.UI


namespace XPAD.Cogo
{
    public partial class COGO_InversaTPS: BaseTabFormActivity, ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener, ISensorEventListener
    {
        /// <summary>
        /// Shows ContentLayout only on page 0 in landscape, and keeps live acquisition running only
        /// on page 0 while the position switch is on; leaving page 0 always stops it.
        /// </summary>
        public void OnPageSelected(int iPage)
        {
            if (iPage == 0)
            {
                if (Utils.IsLandscape(this))
                    ContentLayout.Visibility = ViewStates.Visible;
                else
                    ContentLayout.Visibility = ViewStates.Invisible;
            }
            else
            {
                if (iPage == 2)
                {
                    // On page 2 the options button depends on ActivePage: the reference variant is
                    // shown when ActivePage is 0, the plain one otherwise.
                    if (ActivePage != 0)
                        BottomBar.SetButtonVisibility(ButtonMenuOptions, ViewStates.Visible);
                    else
                        BottomBar.SetButtonVisibility(ButtonMenuOptionsReference, ViewStates.Visible);
                }

                ContentLayout.Visibility = ViewStates.Invisible;
            }

            // On page 0 the position switch decides both acquisition and panel visibility, so
            // toggling it and returning to the page give the same state.
            if (iPage == 0)
            {
                if (PosFragment.SwitchInput.SwitchComponent.Checked)
                {
                    StartAcquisition();
                    SetPanelsVisible(true);
                }
                else
                {
                    StopAcquisition(false);
                    SetPanelsVisible(false);
                }
            }
            else
            {
                // Every other page stops acquisition, hides the parameter panel if it exists and
                // shows the TPS panel in its place.
                StopAcquisition(false);
                if (ParamPanel != null)
                    ParamPanel.Visibility = ViewStates.Invisible;
                TpsPanel.Visibility = ViewStates.Visible;
            }
        }
        public void OnPageScrolled(int p0, float p1, int p2)
        {
        }
        public void OnPageScrollStateChanged(int p0)
        {
        }
        /// <summary>
        /// Clears the computed point and results, then either finishes the activity with Result.Ok
        /// or moves back one page. The page index is read first because the later branches depend
        /// on where the user was.
        /// </summary>
        private void ResetState()
        {
            int Index = GetCurrentPage();

            IsInitialized = false;

            CurrentPoint.Z.Reset();
            DistanceValue = 100.0;
            ProjectName = "";
            HasPoint = false;

            if (ResultFragment != null)
            {
                ResultFragment.ClearResults();
            }

            PosLayout.Visibility = ViewStates.Invisible;
            bubbleView.Visibility = ViewStates.Invisible;

            // Finishing happens on page 0, or on page 1 in landscape; otherwise the form steps
            // back a page.
            if (Utils.IsLandscape(this) && Index == 1)
            {
                SetResult(Result.Ok);
                Finish();
            }
            else if (Index == 0)
            {
                SetResult(Result.Ok);
                Finish();
            }
            else
            {
                BottomBar.SetButtonVisibility(ButtonMenuOptions, ViewStates.Invisible);

                // Only the fragment of the page being left is paused: page 2 pauses ParamFragment,
                // page 3 pauses PosFragment, and page 1 pauses neither.
                if (Index != 1)
                {
                    if (Index == 2)
                        ParamFragment.OnPause();
                    else if (Index == 3)
                        PosFragment.OnPause();
                }

                // Moves back by one page, e.g. from page 3 to 2, or from page 1 in portrait to 0.
                if (Index > 0)
                    Index -= 1;

                // Arriving at page 0 restarts the step sequence. Arriving at page 1 shows the
                // add-point button, in its enabled form when reference method 2 is selected.
                if (Index == 0)
                    CurrentStep = 0;
                else if (Index == 1)
                {
                    if (RifFragment.rgMenuItemIndex == 2)
                        BottomBar.SetButtonVisibility(ButtonAddPointEnable, ViewStates.Visible);
                    else
                        BottomBar.SetButtonVisibility(ButtonAddPoint, ViewStates.Visible);
                }

                BottomBar.SetButtonVisibility(ButtonStakeNivel, ViewStates.Invisible);
                BottomBar.SetButtonVisibility(ButtonOkTPS, ViewStates.Invisible);
                BottomBar.SetButtonVisibility(ButtonOkConfigTPSPolar, ViewStates.Invisible);
            }

            // The indicator is set after all button changes, so the target page opens with the
            // buttons already adjusted.
            Indicator.SetCurrentItem(Index);

            ZoomToAll();
        }

        /// <summary>
        /// Opens the point-storing screen only after a result has been computed (IsInitialized).
        /// The selected name and attributes come back through PointRequestCode.
        /// </summary>
        private void StartStorePointActivity()
        {
            if (IsInitialized)
            {
                string cPoint = "";

                // The default name shown on the screen comes from SurveyContext.NextPointName().
                if (cPoint.Length == 0)
                    cPoint = SurveyContext.NextPointName();

                var i = new Intent(this, typeof(XPAD.Survey.StorePoint));
                i.PutExtra("CalcPoint", false);
                i.PutExtra("PointOkComputed", true);
                i.PutExtra("PointDefaultName", cPoint);
                i.PutExtra("PointReferencesName", "");
                i.PutExtra("PointGroupsName", "");
                i.PutExtra("UseParamters", false);
                StartActivityForResult(i, PointRequestCode);
            }
        }

        /// <summary>
        /// Stores CurrentPoint as a polar-type topographic point. TPName must not be null; an empty
        /// name is replaced by the next automatic name.
        /// </summary>
        private void SavePoint(string TPName, string TPCode, string TPDesc, bool applyAttributes, int layerIndex, short PointSymbol, short colorIndex, float SymbolSize)
        {
            if (TPName.Length == 0)
                TPName = SurveyContext.NextPointName();

            XPAD.Survey.TTopoPoint TP = new XPAD.Survey.TTopoPoint();

            TP.PointName = TPName;
            TP.PointCode = TPCode;
            TP.PointDesc = TPDesc;
            TP.XYZData = false;
            TP.PointPosition = CurrentPoint;

            // Latitude, longitude and height are filled only when the GPS store is initialized;
            // GPSData takes the result of the conversion.
            if (SurveyContext.GpsStore.Initialized())
                TP.GPSData = SurveyContext.GpsStore.GeodeticConversion(TP.PointPosition.X, TP.PointPosition.Y, TP.PointPosition.Z,
                    out TP.PointGPSPosition.Latitude, out TP.PointGPSPosition.Longitude, out TP.PointGPSPosition.Height);

            TP.PointType = XPAD.Survey.TPointType.Polar;

            // Layer, colour, symbol and size are set only when applyAttributes is set. If
            // not, the point keeps the defaults of TTopoPoint.
            if (applyAttributes)
            {
                TP.LayerIndex = layerIndex;
                TP.ColorIndex = colorIndex;
                TP.PointSymbol = PointSymbol;
                TP.SymbolSize = SymbolSize;
            }

            TP.SaveWithSound(SurveyContext.Database);

            // Inserting at index 0 keeps the newest point at the head of the in-memory list, after
            // the database save.
            SurveyContext.Survey.TopoPoints.Insert(0, TP);

            bool r = TP.DrawWithLayer(SurveyContext, CadView, MIRITIA.Cad.DrawingMode.cdmNormal);

            // ProjectName becomes the saved name, so a later stakeout uses it; ResetState clears
            // it to empty.
            ProjectName = TP.PointName;

            // Recording the name as the line store's last point lets later line work continue from
            // this point.
            SurveyContext.LineStore.Header.LastPointName = TP.PointName;
        }

        /// <summary>
        /// Stakes out the computed point only after initialization, under the last saved name or an
        /// empty one.
        /// </summary>
        private void StakeoutCurrentPoint()
        {
            if (IsInitialized)
            {
                MainActivity.AppActivity.StakeoutPoint(this, CurrentPoint, ProjectName, null, false);
            }
        }

        /// <summary>
        /// On page 1 launches a measurement of the reference point for the chosen method and step;
        /// on page 3 restarts live acquisition and toggles measuring.
        /// </summary>
        private void HandleMenuAction()
        {
            string cNumpto = "";
            string cDesc = "";

            int index = GetCurrentPage();

            if (index == 1)
            {
                // The reference method and CurrentStep choose the ItemNames pair of default name
                // and code. For example, method 1 at step 0 uses DATA3 and DATA4. Any other method
                // leaves both empty.
                switch (RifFragment.rgMenuItemIndex)
                {
                    case 0:
                        cNumpto = ItemNames[XPADTPSLibConst.DATA1];
                        // Codes are upper-cased and trimmed before being passed on; names are
                        // passed unchanged.
                        cDesc = ItemNames[XPADTPSLibConst.DATA2].ToUpper().Trim();
                        break;
                    case 1:
                        if (CurrentStep == 0)
                        {
                            cNumpto = ItemNames[XPADTPSLibConst.DATA3];
                            cDesc = ItemNames[XPADTPSLibConst.DATA4].ToUpper().Trim();
                        }
                        else
                        {
                            cNumpto = ItemNames[XPADTPSLibConst.DATA5];
                            cDesc = ItemNames[XPADTPSLibConst.DATA6].ToUpper().Trim();

                        }
                        break;
                    case 2:
                        // Method 2 has three steps: step 0 uses DATA7 and DATA8, step 2 uses
                        // DATA11 and DATA12, and any other step uses DATA9 and DATA10.
                        if (CurrentStep == 0)
                        {
                            cNumpto = ItemNames[XPADTPSLibConst.DATA7];
                            cDesc = ItemNames[XPADTPSLibConst.DATA8].ToUpper().Trim();
                        }
                        else
                            if (CurrentStep == 2)
                            {
                                cNumpto = ItemNames[XPADTPSLibConst.DATA11];
                                cDesc = ItemNames[XPADTPSLibConst.DATA12].ToUpper().Trim();
                            }
                            else
                            {
                                cNumpto = ItemNames[XPADTPSLibConst.DATA9];
                                cDesc = ItemNames[XPADTPSLibConst.DATA10].ToUpper().Trim();
                            }
                        break;
                    case 3:
                        if (CurrentStep == 0)
                        {
                            cNumpto = ItemNames[XPADTPSLibConst.DATA13];
                            cDesc = ItemNames[XPADTPSLibConst.DATA14].ToUpper().Trim();
                        }
                        else
                        {
                            cNumpto = ItemNames[XPADTPSLibConst.DATA15];
                            cDesc = ItemNames[XPADTPSLibConst.DATA16].ToUpper().Trim();
                        }
                        break;
                }

                // The instrument is connected first; if it is missing or not connected, nothing is
                // launched and the user gets no message here.
                ConnectInstrument();

                if (Instrument != null)
                {
                    if (Instrument.IsConnected)
                    {
                        var i = new Intent(this, typeof(XPAD.Survey.TPSSurveyPos));

                        i.PutExtra("TPNumber", cNumpto);
                        i.PutExtra("AutoMeasure", false);
                        i.PutExtra("TPCode", cDesc);
                        i.PutExtra("UseRegCalcPoint", true);
                        i.PutExtra("UpdatePointPosition", false);
                        i.PutExtra("SinglePoint", false);
                        i.PutExtra("StorePoint", false);
                        i.PutExtra("ShowPointName", false);
                        i.PutExtra("ReturnPosition", false);

                        // The measured result returns through SurveyRequestCode; the extras ask
                        // the survey screen neither to store the point nor to return a position.
                        StartActivityForResult(i, SurveyRequestCode);
                    }
                }
            }
            else if (index == 3)
            {
                // Acquisition and panels are brought up before toggling, so the toggle acts on a
                // running acquisition.
                StartAcquisition();
                SetPanelsVisible(true);
                OnMeasureToggle();
            }
        }
    }
}
