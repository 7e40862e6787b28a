/*
 * Handles two parts of measuring a remote point: checking two-face instrument readings against
 * tolerances, and connecting to a Wi-Fi camera to take a photo at the measured position. The
 * camera path runs from EnsureWifiConnected, or a password prompt when no stored network exists,
 * through a background connect to OnCameraConnectFinished, which calls ConnectCamera.
 * OnCameraReady then starts live-view events. The measurement path runs from ValidateSurveyErrors
 * through the yes/no dialog and MeasureF1F2Error to SavePoint, which picks a GPS or TPS capture.
 * The members share cameraManager, FirstPage, isCameraConnected, lastGpsPosition and picPoints.
 */
using System;
using System.Linq;

using System.IO;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Runtime;
using MIRITIA;
using Android.Support.V4.App;

using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using SolriTra;
using MIRITIA.Instruments.TPS;

namespace XPAD.Survey
{
    public partial class RemotePointActivity
    {  
        #region Take Measure

        /// <summary>
        /// Averages face-1 and face-2 readings and compares their spread with the configured
        /// tolerances. The out values are always set. The method returns true only when a yes/no
        /// warning was raised, and the answer then arrives in MeasureF1F2Error.
        /// </summary>
        private bool ValidateSurveyErrors(double dRadiantesF1, double dSeptenarios1, double dDistanceF1, double dGonsD, double dGonsC, double dDistanceF2, out double dCAzimutPromedioF1F2, out double dSeptenariosPromedioF1F2, out double dCenitalAngleF1F2)
        {            
            // Face 2 points the opposite way, so 200 gon is added before comparing it with face 1.
            dGonsD = Maths.AdjustAngle(dGonsD + 200, AngleType.atGrades);
            // Handles readings that lie on both sides of 0/400. Example: F1 = 0.1 and F2 = 199.9
            // give 399.9. The gap is 399.8 > 200, so F2 becomes -0.1. The mean is then 0 rather
            // than 200, and the difference is 0.2.
            if (Math.Abs(dRadiantesF1 - dGonsD) > 200)
            {
                if (dRadiantesF1 > 200)
                {
                    dRadiantesF1 -= 400;
                }
                else if (dGonsD > 200)
                {
                    dGonsD -= 400;
                }
            }            
            dCAzimutPromedioF1F2 = Maths.AdjustAngle((dRadiantesF1 + dGonsD) / 2, AngleType.atGrades);
            double dADif = Maths.AdjustAngle(Math.Abs(dGonsD - dRadiantesF1), AngleType.atGrades);

            // The face-2 zenith reading is mirrored as 400 - value. Example: 299.96 becomes
            // 100.04, which against F1 = 100.02 gives a mean of 100.03 and a difference of 0.02.
            dGonsC = Maths.AdjustAngle(400 - dGonsC, AngleType.atGrades);
            if (Math.Abs(dSeptenarios1 - dGonsC) > 200) 
            {
                if (dSeptenarios1 > 200)
                {
                    dSeptenarios1 -= 400;
                }
                else if (dGonsC > 200)
                {
                    dGonsC -= 400;
                }
            }
            dSeptenariosPromedioF1F2 = Maths.AdjustAngle((dSeptenarios1 + dGonsC) / 2, AngleType.atGrades);
            double dSDif = Math.Abs(dSeptenarios1 - dGonsC);

            // dCenitalAngleF1F2 receives the mean of the two distances, and dVDif receives their
            // absolute difference.
            dCenitalAngleF1F2 = (dDistanceF1 + dDistanceF2) / 2;
            double dVDif = Math.Abs(dDistanceF1 - dDistanceF2);
            
            // Each check that exceeds its tolerance appends one labelled, formatted line, so the
            // message lists only the failing quantities.
            string sMessage = "";
            if (dADif > AppHost.SurveyConfig.TPSHATolerance)
            {
                sMessage = sMessage + Labels[Surveying.ConstantTable.GetInt(54592)] + ": " + AppHost.LineStore.FormatHorizontalAngle(dADif) + Common.CR;
            }
            if (dSDif > AppHost.SurveyConfig.TPSVATolerance)
            {
                sMessage = sMessage + Labels[Surveying.ConstantTable.GetInt(54620)] + ": " + AppHost.LineStore.FormatVerticalAngle(dSDif) + Common.CR;
            }
            if (dVDif > AppHost.SurveyConfig.TPSSDTolerance)
            {
                sMessage = sMessage + Labels[Surveying.ConstantTable.GetInt(54648)] + ": " + AppHost.LineStore.FormatName(dVDif) + Common.CR;
            }            
            if (sMessage.Length > 0)
            {
                // Wraps the failing lines in a header and a question label. Answering Yes in
                // MeasureF1F2Error still saves the point.
                sMessage = Labels[Surveying.ConstantTable.GetInt(54676)] + Common.CRCR + sMessage + Common.CR + Labels[Surveying.ConstantTable.GetInt(54696)];
                Messages.MessageWarningYesNo(this, MainActivity.APP_NAME, sMessage, new Messages.MessageProc(MeasureF1F2Error));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Callback of the tolerance warning. Yes saves the point with the HA flag set, and any
        /// other button ends the measurement.
        /// </summary>
        public void MeasureF1F2Error(Messages.DialogButton button)
        {
            if (button == Messages.DialogButton.Yes)
            {
                SavePoint(true);
            }
            else
            {
                EndMeasure();
            }
        }

        /// <summary>
        /// Packs the target state and this activity into a ModeUpdater so that Apply runs on the UI
        /// thread.
        /// </summary>
        private void PostToUiThread(MeasureCallback targetState)
        {
            ModeUpdater oUpdater = new ModeUpdater();
            oUpdater.targetState = targetState;
            oUpdater.activity = this;
            RunOnUiThread(new Action(oUpdater.Apply));
        }

        /// <summary>
        /// A stored network configuration leads to a background connect under a waiting dialog.
        /// Without one, the user is asked for a password, and that path comes back here after the
        /// configuration is saved.
        /// </summary>
        private void EnsureWifiConnected(bool bComputeAV = false)
        {
            //Check Wi-Fi Manager
            if (SolriTra.CameraWifiManager.GetWIFIConfiguration(this) != null)
            {
                //Assume Wi-Fi configured
                if (FirstPage != null)
                {
                    FirstPage.loadingIndicator.Visibility = ViewStates.Gone;
                }
                MIRITIA.Dialogs.WaitingDialogTask oTask = new MIRITIA.Dialogs.WaitingDialogTask(this, AppBar.Title, Labels[Surveying.ConstantTable.GetInt(54720)], ConnectWifiInBackground, OnCameraConnectFinished);
                oTask.Execute("");
            }
            else
            {
                //Missing Wi-Fi configuration
                PromptWifiPassword();
            }
        }

        /// <summary>
        /// Runs inside the waiting task. It spins until the manager's Connecting flag clears, then
        /// reports WifiConnected as the task result for OnCameraConnectFinished.
        /// </summary>
        private bool ConnectWifiInBackground(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage msgProc, params Java.Lang.String[] args)
        {
            cameraManager.ConnectWIFI(this);
            while (cameraManager.WifiManager.Connecting == true)
            {               
            }
            return cameraManager.WifiConnected;
        }

        /// <summary>
        /// Only a successful Wi-Fi link goes on to connect the camera. On failure the loading
        /// indicator is made visible again.
        /// </summary>
        private void OnCameraConnectFinished(bool bConnected)
        {
            if (bConnected == true)
            {
                cameraManager.ConnectCamera();
            }
            else
            {
                if (FirstPage != null)
                {
                    FirstPage.loadingIndicator.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Refreshes the status display and starts live-view events. It then checks calibration for
        /// the connected camera's SSID.
        /// </summary>
        private void OnCameraReady()
        {
            if (FirstPage != null)
            {
                FirstPage.loadingIndicator.Visibility = ViewStates.Visible;
            }
            RefreshUiOnThread();
            StartLiveViewEvents();
            if (cameraManager.CameraDevice != null)
            {
                CheckCalibrationFile(cameraManager.CameraDevice.SSID);
            }
        }

        /// <summary>
        /// When the SSID lookup returns an empty string, no prompt appears and nothing else
        /// happens.
        /// </summary>
        private void PromptWifiPassword()
        {
            //Check Wi-Fi network
            string sSSID = SolriTra.CameraWifiManager.GetWIFISSID(this);
            if (sSSID.Length > 0)
            {
                //Request Wi-Fi password
                MIRITIA.Messages.MessagePrompt_Password(this, Labels[Surveying.ConstantTable.GetInt(54744)] + ": " + sSSID, Labels[Surveying.ConstantTable.GetInt(54748)], OnWifiPasswordEntered);
            }
        }

        /// <summary>
        /// The SSID is read again at this point. A successful save of the configuration re-enters
        /// EnsureWifiConnected, which now finds the stored network.
        /// </summary>
        private void OnWifiPasswordEntered(Messages.DialogButton dialogButton, string sPassword)
        {
            //new Device wifi connection
            string sSSID = SolriTra.CameraWifiManager.GetWIFISSID(this);
            if (SolriTra.CameraWifiManager.AddWIFIConfiguration(this, sSSID, sPassword) == true)
            {
                EnsureWifiConnected(true);
            }
        }

        /// <summary>
        /// The isCameraConnected flag keeps the handlers from being subscribed twice. Events start
        /// only while the first page is showing.
        /// </summary>
        private void StartLiveViewEvents()
        {
            if (cameraManager.CameraDevice != null)
            {
                if (PageControl.CurrentItem == 0 && isCameraConnected == false)
                {
                    //Launch Camera His Event
                    isCameraConnected = true;
                    cameraManager.CameraDevice.StartReceiveEvent();
                    if (FirstPage != null)
                    {
                        FirstPage.StartLiveView();
                    }
                    // The picture-taken event updates live-view state, and the download event
                    // delivers the result to HandleMeasureResult.
                    cameraManager.CameraDevice.TakePicture += new SolriTra.EventHandler_TakePicture(SetLiveViewState);
                    cameraManager.CameraDevice.DownloadPicture += new SolriTra.EventHandler_DownloadPicture(HandleMeasureResult);
                }
            }
        }

        /// <summary>
        /// Clears the flag first so that StartLiveViewEvents can subscribe again later. Removing a
        /// freshly created delegate works because C# delegate equality compares target and method.
        /// </summary>
        private void StopLiveViewEvents()
        {
            isCameraConnected = false;
            if (cameraManager.CameraDevice != null)
            {
                cameraManager.CameraDevice.TakePicture -= new SolriTra.EventHandler_TakePicture(SetLiveViewState);
                cameraManager.CameraDevice.DownloadPicture -= new SolriTra.EventHandler_DownloadPicture(HandleMeasureResult);
                if (FirstPage != null)
                {
                    FirstPage.StopLiveView();
                }
                cameraManager.CameraDevice.StopReceiveEvent();
            }
        }

        /// <summary>
        /// A missing or not-ready camera sends the flow back through Wi-Fi connection instead of
        /// opening setup.
        /// </summary>
        private void OnCameraSetupRequested(object sender, EventArgs e)
        {
            if (cameraManager.CameraDevice == null || (cameraManager.CameraDevice != null && cameraManager.CameraDevice.Status != SolriTra.CameraDeviceStatus.Ready))
            {
                StopLiveViewEvents();
                EnsureWifiConnected(false);
                return;
            }

            Intent oIntent = new Intent(this, typeof(CameraDeviceSetup));
            // Passes the position of the current resolution in the camera's resolution list,
            // alongside the whole list as strings, so the setup screen can preselect it.
            oIntent.PutExtra(CameraDeviceSetup.PARAM_STILLSIZE, cameraManager.CameraDevice.CameraResolution.IndexOf(cameraManager.CameraDevice.GetCurrentCameraResolution()));
            string[] sArrResolution = (string[])cameraManager.CameraDevice.CameraResolution.ToArray(typeof(string));
            oIntent.PutExtra(CameraDeviceSetup.PARAM_AVAILABLESTILLSIZE, sArrResolution);               
            oIntent.PutExtra(CameraDeviceSetup.PARAM_CAMERAWIZARD, true); 
            // The result comes back under CameraWizardRequestCode.
            StartActivityForResult(oIntent, CameraWizardRequestCode);
        }

        private void RefreshUiOnThread()
        {
            RunOnUiThread(new Action(UpdateStatusDisplay));
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Builds a per-point folder path under PhotoFolder, named after the next point name and
        /// followed by separators.
        /// </summary>
        private string GetPointFilePath()
        {
            string sDirectory = AppHost.NextPointNameFromList4();

            sDirectory = sDirectory.Replace('-', '-');
            return System.IO.Path.Combine(PhotoFolder, sDirectory + Common.DIRSEP + Common.DIRSEP);
        }

        /// <summary>
        /// Needs picPoints to hold at least one entry.
        /// </summary>
        private PicPoint LastPicPoint
        {
            get { return picPoints[picPoints.Count - 1]; }
        }
        #endregion

        #region Build Image 360

        /// <summary>
        /// A GPS receiver takes precedence over a TPS instrument. With neither one present, no
        /// photo is taken.
        /// </summary>
        private void SavePoint(bool MeasureIsHA)
        {
            if (!Directory.Exists(PhotoFolder))
            {
                Directory.CreateDirectory(PhotoFolder);
            }
            string sPath = GetPointFilePath();


            if (gpsReceiver != null)
            {
                TakeSurveyPhoto(MeasureIsHA, sPath);
            }
            else
            {//TPS Instrument
                if (tpsInstrument != null)
                {
                    TryTakePhoto(sPath);
                }
            }
        }

        private bool TakeSurveyPhoto(bool MeasureIsHA, string sPath)
        {
            bool bCorrectMeasurement = false;
            if (cameraManager.CameraDevice != null)
            {
                //Measure Point Data from GPS Receiver
                bool bValid;
                XYZPoint oXYZPoint;
                // A result of -1 or lower counts as a failed measurement, and then no photo is
                // taken.
                int iResult = gpsReceiver.GPSData.MeasurePosition(out lastGpsPosition, out bValid, out oXYZPoint);
                if (iResult > -1)
                {
                    // Stores the position under the next point name and recalculates the GPS
                    // points before the photo is taken.
                    if (MeasureIsHA)
                    {
                        AppHost.GpsStore.SetPosition(AppHost.Database, AppHost.NextPointNameFromList4(), lastGpsPosition);
                        AppHost.Survey.CalculateGPSPoints(AppHost.Database);
                    }
                    bool bAccept = true;
                    // In the remote-point states, the new position must lie at least a configured
                    // 2D distance from the previous photo point. Otherwise a warning is shown and
                    // no photo is taken.
                    if (State == PageRequest.HorizontalRemotePoint || State == PageRequest.VerticalRemotePoint || State == PageRequest.ProvisionalRemotePoint)
                    {
                        bAccept = false;
                        if (Math.Abs(Maths.Distance2DLatLng(LastPicPoint.PointGPSPos.Latitude, LastPicPoint.PointGPSPos.Longitude, lastGpsPosition.Latitude, lastGpsPosition.Longitude)) >= Surveying.ConstantTable.GetDouble(54808))
                        {
                            bAccept = true;
                        }
                        else
                        {
                            MIRITIA.Messages.MessageWarningOK(this, AppBar.Title, Labels[Surveying.ConstantTable.GetInt(54820)]);
                        }
                    }
                    // A photo is requested only while live view exists and is running. That
                    // request is the only case in which the method returns true.
                    if (bAccept == true && FirstPage.liveView != null)
                    {
                        if (FirstPage.IsLiveView())
                        {
                            bCorrectMeasurement = true;
                            cameraManager.CameraDevice.TakePhoto(this, sPath, false);
                        }
                    }
                }
            }
            return bCorrectMeasurement;
        }
        #endregion
    }
}
