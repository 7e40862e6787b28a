/*
 * Switches a CAD view between three view modes, each with its own saved extent, and shows a height
 * readout derived from the last computed position. Each Apply*View handler first stores the
 * visible rectangle in the slot of the mode being left, then changes dialogState and reconfigures
 * cadView. It then restores the entering mode's rectangle or zooms to all. QueueCoordinateUpdate
 * keeps one reading's angles and slope distance and hands off to OnStartup on the UI thread.
 * CalculateVerticalPosition turns those saved values into lastPosition, which
 * UpdateCoordinateDisplay compares with the design elevation or a cross section. StartTracking and
 * StopTracking pair the poll timer with instrument polling and optional GPS polling, and each
 * timer tick reaches OnPollTick on the UI thread.
 */
using System;

using Android.App;
using Android.Content;
using Android.Hardware;
using Android.OS;
using Android.Views;
using Android.Runtime;
using Android.Widget;
using Android.Util;

using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Cad;
using MIRITIA.Components;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using MIRITIA.Components.UI;
using Surveying;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Roads
{
    public partial class dlgWhereIAmTPS : BaseActivity, IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Enters the main view mode: saves the outgoing view, applies the orientation from the
        /// line store's coordinate options, and restores the saved main rectangle.
        /// </summary>
        void ApplyMainView(object sender, EventArgs e)
        {
            // The slot is chosen from the old dialogState, so the outgoing mode's extent must be
            // saved before the assignment below overwrites the state; moving that assignment up
            // would save the view into the new mode's slot, and a state matching none of the three
            // branches leaves every slot unchanged.
            if (dialogState == 0)
            {
                mainViewRect = cadView.GetCurrentView();
            }
            else if (dialogState == (DialogState)ResourceIds.GetInt(31124))
            {
                secondViewRect = cadView.GetCurrentView();
            }
            else if (dialogState == (DialogState)ResourceIds.GetInt(31128))
            {
                thirdViewRect = cadView.GetCurrentView();
            }

            dialogState = (DialogState)ResourceIds.GetInt(31132);
            cadView.MapOrientation = appSession.LineStore.CoordinateOptions.CoordsOrientation;
            cadView.RatioXY = ResourceIds.GetInt(31136);
            // The position display mode is only changed when an instrument is connected; otherwise
            // cadView keeps whatever mode it had.
            if (tpsInstrument != null)
            {
                cadView.CurrentPositionDisplayMode = (CurrentPositionDisplayMode)ResourceIds.GetInt(31140);

            }
            cadView.MapOrientation = appSession.LineStore.CoordinateOptions.CoordsOrientation;
            cadView.ZoomAllRecalcExtView = ResourceIds.GetInt(31144) != 0;
            // A saved rectangle whose X1 or X2 equals the value read from ResourceIds falls back
            // to ZoomAll, and so does one whose X2 is not greater than X1, so a zero-width
            // rectangle such as X1 = X2 = 10 is never reapplied.
            if (mainViewRect.X1 == ResourceIds.GetDouble(31148))
            {
                cadView.ZoomAll(ResourceIds.GetInt(31176) != 0);
            }
            else if (mainViewRect.X2 == ResourceIds.GetDouble(31156))
            {
                cadView.ZoomAll(ResourceIds.GetInt(31176) != 0);
            }
            else
            {
                if (mainViewRect.X2 > mainViewRect.X1)
                {
                    cadView.SetCurrentView(mainViewRect, ResourceIds.GetInt(31164) != 0, ResourceIds.GetInt(31168) != 0);
                }
                else
                    cadView.ZoomAll(ResourceIds.GetInt(31172) != 0);
            }

            // Each mode sets the backgrounds of all three buttons, so switching modes always
            // replaces whatever the previous mode set.
            backButton.SetBackgroundResource(ResourceIds.GetInt(31180));

            nextButton.SetBackgroundResource(ResourceIds.GetInt(31184));
            cancelButton.SetBackgroundResource(ResourceIds.GetInt(31188));
        }

        /// <summary>
        /// Enters the second view mode; unlike the main mode, it sets orientation and position
        /// display mode from fixed resource values whether or not an instrument is connected.
        /// </summary>
        void ApplySecondView(object sender, EventArgs e)
        {
            if (dialogState == 0)
            {
                mainViewRect = cadView.GetCurrentView();
            }
            else if (dialogState == (DialogState)ResourceIds.GetInt(31192))
            {
                secondViewRect = cadView.GetCurrentView();
            }
            else if (dialogState == (DialogState)ResourceIds.GetInt(31196))
            {
                thirdViewRect = cadView.GetCurrentView();
            }

            dialogState = (DialogState)ResourceIds.GetInt(31200);
            cadView.RatioXY = ResourceIds.GetInt(31204);
            cadView.MapOrientation = (CoordinatesOrientation)ResourceIds.GetInt(31208);
            cadView.CurrentPositionDisplayMode = (CurrentPositionDisplayMode)ResourceIds.GetInt(31212);
            cadView.ZoomAllRecalcExtView = ResourceIds.GetInt(31216) != 0;
            // Uses the same restore rules as the main mode: a matching X1 or X2, or a non-positive
            // width, zooms to all; otherwise secondViewRect is reapplied.
            if (secondViewRect.X1 == ResourceIds.GetDouble(31220))
            {
                cadView.ZoomAll(ResourceIds.GetInt(31248) != 0);
            }
            else if (secondViewRect.X2 == ResourceIds.GetDouble(31228))
            {
                cadView.ZoomAll(ResourceIds.GetInt(31248) != 0);
            }
            else
            {
                if (secondViewRect.X2 > secondViewRect.X1)
                {
                    cadView.SetCurrentView(secondViewRect, ResourceIds.GetInt(31236) != 0, ResourceIds.GetInt(31240) != 0);
                }
                else
                    cadView.ZoomAll(ResourceIds.GetInt(31244) != 0);
            }

            backButton.SetBackgroundResource(ResourceIds.GetInt(31252));

            nextButton.SetBackgroundResource(ResourceIds.GetInt(31256));
            cancelButton.SetBackgroundResource(ResourceIds.GetInt(31260));
        }

        /// <summary>
        /// Enters the third view mode and also brings crossSection up to date with the current
        /// chainage before the view is restored.
        /// </summary>
        void ApplyThirdView(object sender, EventArgs e)
        {
            if (dialogState == 0)
            {
                mainViewRect = cadView.GetCurrentView();
            }
            else if (dialogState == (DialogState)ResourceIds.GetInt(31264))
            {
                secondViewRect = cadView.GetCurrentView();
            }
            else if (dialogState == (DialogState)ResourceIds.GetInt(31268))
            {
                thirdViewRect = cadView.GetCurrentView();
            }

            dialogState = (DialogState)ResourceIds.GetInt(31272);
            cadView.RatioXY = ResourceIds.GetInt(31276);
            cadView.MapOrientation = (CoordinatesOrientation)ResourceIds.GetInt(31280);
            cadView.CurrentPositionDisplayMode = (CurrentPositionDisplayMode)ResourceIds.GetInt(31284);
            cadView.ZoomAllRecalcExtView = ResourceIds.GetInt(31288) != 0;

            // The cached cross section is reused unless there is none or its station differs from
            // chainageValue by at least the tolerance; for example, chainage 135.0 against a
            // cached station of 120.0 gives a difference of 15.0, which is compared with that
            // tolerance. Without a valid chainage, the old section stays.
            if (chainageValue.IsValue)
            {
                if (crossSection == null || Math.Abs(crossSection.Station - chainageValue.Value) >= ResourceIds.GetDouble(31292))
                {
                    crossSection = alignmentAxis.ExtractXSection(chainageValue.Value, DesignElevation);
                }
            }

            if (thirdViewRect.X1 == ResourceIds.GetDouble(31300))
            {
                cadView.ZoomAll(ResourceIds.GetInt(31328) != 0);
            }
            else if (thirdViewRect.X2 == ResourceIds.GetDouble(31308))
            {
                cadView.ZoomAll(ResourceIds.GetInt(31328) != 0);
            }
            else
            {
                if (thirdViewRect.X2 > thirdViewRect.X1)
                {
                    cadView.SetCurrentView(thirdViewRect, ResourceIds.GetInt(31316) != 0, ResourceIds.GetInt(31320) != 0);
                }
                else
                    cadView.ZoomAll(ResourceIds.GetInt(31324) != 0);
            }

            backButton.SetBackgroundResource(ResourceIds.GetInt(31332));

            nextButton.SetBackgroundResource(ResourceIds.GetInt(31336));
            cancelButton.SetBackgroundResource(ResourceIds.GetInt(31340));
        }

        /// <summary>
        /// Builds the height readout for the current bubbleState: the design elevation, the
        /// measured height relative to the design surface, or the raw measured height.
        /// </summary>
        void UpdateCoordinateDisplay()
        {
            string descLabel;
            string measHeight; 
            
            if (bubbleState == 0)
            {
                descLabel = StringTable.GetString2(8070);
                measHeight = appSession.LineStore.FormatHeight(DesignElevation.Value); 
            }
            else if (bubbleState == (BubbleState)ResourceIds.GetInt(31344))
            {
                // The relative mode refreshes the cross-section cache with the same tolerance rule
                // as ApplyThirdView before reading from it.
                if (chainageValue.IsValue)
                {
                    if (crossSection == null || Math.Abs(crossSection.Station - chainageValue.Value) >= ResourceIds.GetDouble(31348))
                    {
                        crossSection = alignmentAxis.ExtractXSection(chainageValue.Value, DesignElevation);
                    }
                }
                descLabel = StringTable.GetString2(8079);

                //attempt to calculate height using the cross section of the current station
                double heightreferredPlanimSec;
                // Prefers the cross-section height at offsetValue, then DesignElevation, then the
                // placeholder text; for example, a measured Z of 105.30 over a section height of
                // 104.80 shows the formatted difference 0.50.
                if (crossSection != null && crossSection.CalculateVertOffset(offsetValue.Value, null, out heightreferredPlanimSec))
                {
                    measHeight = appSession.LineStore.FormatHeight(lastPosition.Z.Value - heightreferredPlanimSec);
                }
                else if (DesignElevation.IsValue)
                {
                    measHeight = appSession.LineStore.FormatHeight(lastPosition.Z.Value - DesignElevation.Value);
                }
                else
                {
                    measHeight = StringTable.GetString2(6750);
                }
            }
            else
            {
                    // Any other bubbleState shows the measured Z unchanged.
                    descLabel = StringTable.GetString2(8088);
                    measHeight = appSession.LineStore.FormatHeight(lastPosition.Z.Value); 
            }

            // Landscape packs the label and the value into the button text with a separator
            // string; portrait splits them between the button and coordinateText.
            if (Utils.IsLandscape(this))
            {
                confirmButton.Text = descLabel + StringTable.GetString2(435) + measHeight;
            }

            else
            {
                confirmButton.Text = descLabel;
                coordinateText.Text = measHeight; 
            }
        }
        /// <summary>
        /// Returns the readout labels to their initial texts, most of them to the same placeholder
        /// string that is shown when no height can be computed.
        /// </summary>
        void ResetLabels()
        {
            labelDistance.Text = StringTable.GetString2(8095); 
            horizontalElementLabel.Text = StringTable.GetString2(6750);
            stationLabel.Text = StringTable.GetString2(6750);
            elevationLabel.Text = StringTable.GetString2(8106);
            verticalElementLabel.Text = StringTable.GetString2(6750);
            offsetLabel.Text = StringTable.GetString2(6750);
            sideLabel.Text = StringTable.GetString2(6750);
            coordinateText.Text = StringTable.GetString2(6750);

            // coordinateText visibility depends on orientation, which matches
            // UpdateCoordinateDisplay writing coordinateText only in portrait.
            if (Utils.IsLandscape(this))
            {
                coordinateText.Visibility = (ViewStates)ResourceIds.GetInt(31356);
                confirmButton.Text = StringTable.GetString2(8058); 
                
            }
            else
            {
                coordinateText.Visibility = (ViewStates)ResourceIds.GetInt(31360);
                // coordinateText.Text was set to the placeholder just above, so in portrait the
                // button text ends with that placeholder.
                confirmButton.Text = StringTable.GetString2(8063) + coordinateText.Text; 
            }
        }
        /// <summary>
        /// Feeds the angles and slope distance saved by QueueCoordinateUpdate, the station setup,
        /// the target height, the survey's average elevation and scale factor, and the instrument's
        /// refraction and sphericity setting into the curve-point computation. It writes
        /// lastPosition, discards the other two output points, and both stores the success flag in
        /// calcSucceeded and returns it. tpsInstrument and SavedXDouble are dereferenced directly,
        /// so both must be set first.
        /// </summary>
        Boolean CalculateVerticalPosition()
        {
            TPSCalcMode calcMode = (TPSCalcMode)ResourceIds.GetInt(31364);
            XYZPoint tpsXYZ;
            XYZPoint newPoint;
             calcSucceeded = TraverseCalculator.ComputeCurvePoint(calcMode, appSession.TpsConfig.StationPos, 
                 appSession.TpsConfig.InstrumHeight, GetTargetHeight(), FirstSavedDouble, appSession.TpsConfig.CorrectionAngle, 
                 SecondSavedDouble, SavedXDouble.Value, ResourceIds.GetDouble(31368), ResourceIds.GetDouble(31376), 
                 ResourceIds.GetDouble(31384), ResourceIds.GetDouble(31392), ResourceIds.GetDouble(31400), ResourceIds.GetInt(31408) != 0, 
                 appSession.SurveyConfig.AverageElevation, appSession.SurveyConfig.ScaleFactor, 
                 tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity, out lastPosition, out tpsXYZ, out newPoint);
             
            return calcSucceeded;
        }

        /// <summary>
        /// Runs on the timer's thread; the destroyFlag check drops ticks once it is set, and
        /// RunOnUiThread moves OnPollTick onto the UI thread, where views may be touched.
        /// </summary>
        void OnPollTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (destroyFlag)
                return;

            RunOnUiThread(() => OnPollTick());
        }

        /// <summary>
        /// Starts the poll timer together with instrument polling, plus GPS receiver polling when
        /// GPS hardware is enabled; tpsInstrument must be non-null here.
        /// </summary>
        void StartTracking()
        {
            pollTimer.Start();
            tpsInstrument.StartPolling(); 
            if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware)
                MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StartPolling((GPSPollingRequest)ResourceIds.GetInt(31412)); 
            
        }

        /// <summary>
        /// Stops the timer and instrument polling; GPS polling stops only when stopGPSListener is
        /// true and GPS hardware is enabled, so callers can leave the GPS receiver running.
        /// </summary>
        void StopTracking(Boolean stopGPSListener)
        {
            pollTimer.Stop();
            tpsInstrument.StopPolling(); 
            if (stopGPSListener)
            {
                if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware )
                    MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StopPolling();
            }
        }

        /// <summary>
        /// Opens the instrument's find-target dialog with the app bar title, after copying the
        /// setting noted below.
        /// </summary>
        void ShowTargetDialog()
        {
            tpsInstrument.UseGPSforFindPrism = MainActivity.AppActivity.SmartPoleManager.UseGPSforFindPrism; //give instrument acces to setting in app
            tpsInstrument.ShowFinTargetDialog(this, AppBar.Title);
        }

        /// <summary>
        /// Keeps a reading only while sampleCount is zero: the horizontal angle, vertical angle and
        /// slope distance become the inputs that CalculateVerticalPosition reads, and OnStartup is
        /// run on the UI thread. Readings that arrive when sampleCount is nonzero are ignored.
        /// </summary>
        void QueueCoordinateUpdate(double horizAngle, double vertAngle, XDouble slopeDist)
        {
            if (sampleCount == 0)
            {
                FirstSavedDouble = horizAngle;
                SecondSavedDouble = vertAngle;
                SavedXDouble = slopeDist;
                RunOnUiThread(() => OnStartup());
            }
            
        }

    }
}
