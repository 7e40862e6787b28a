/*
 * Saves one remote survey point measured from a GPS receiver or a total station, and takes the
 * camera photo that goes with the total-station states. HandleMeasureResult calls
 * CreateAndSavePoint, then re-enters a page state through ChangeState. CreateAndSavePoint builds
 * and stores the topo point, then writes a matching fieldbook record through SaveGpsMeasure or
 * SaveTpsMeasure. The GPS receiver is checked first, so it wins when both instruments are set. The
 * fields lastBaseName, initialGpsPosition, epochIndex and cachedBaseHeight carry over between
 * saves, so a GPS base point is looked up or created only when the base name or position changes.
 */
#define DEBUG

using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using PubNubMessaging.Core;
using Android.OS;
using XPAD.Settings;
using Android.Media;
using Android.Content.Res;
using Android.Graphics;
using Android.App;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Preferences;
using MIRITIA.Instruments.GPS;
using MIRITIA;
using Java.Util;
using Surveying;

namespace XPAD.Survey
{
	public partial class RemotePointActivity : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener
	{
        /// <summary>
        /// Returns true only when a photo was actually requested. That needs a camera device, one
        /// of the three TPS states, a reference distance that is not too small, and a live view
        /// that is showing on the first page. In any other state, Level included, wTakePhoto stays
        /// false and no photo is taken here.
        /// </summary>
        private bool TryTakePhoto(string title)
        {
			bool wOk = false;

			if (cameraManager.CameraDevice != null) {
				bool wTakePhoto = false;
				if (State == PageRequest.Level_TPS ||
					State == PageRequest.Collimation_TPS ||
					State == PageRequest.Absolute_TPS) {
					wTakePhoto = true;
					// Compares the 2D distance from the last picture point to SurveyPointA with
					// the value ResourceIds returns. If the distance is below it, the photo is
					// cancelled, the measure display is reset to NoPoint, and the
					// RefPointPositionTooClose warning is shown.
					if (Math.Abs(Maths.Distance2D(LastPicPoint.PointPos, SurveyPointA)) < ResourceIds.GetDouble(54856)) {
						wTakePhoto = false;
						PostToUiThread(MeasureCallback.NoPoint);
                        Messages.MessageWarningOK(this, AppBar.Title, Labels[(int)msgIdx.RefPointPositionTooClose]);
					}
				}

                if (wTakePhoto && FirstPage.liveView != null && FirstPage.IsLiveView())
                {
                    wOk = true;
                    // The last argument is true whenever the resource integer is non-zero.
                    cameraManager.CameraDevice.TakePhoto(this, title, ResourceIds.GetInt(54880) != 0);
                }
            }
            return wOk;
		}

		/// <summary>
		/// When bHide is true, this only posts CameraWait and leaves the live view alone. When it
		/// is false, it posts NoPoint and restarts the live view, provided FirstPage exists.
		/// </summary>
		private void SetLiveViewState(bool bHide)
		{
			if (bHide)
			{
				PostToUiThread(MeasureCallback.CameraWait);
				return;
			}

			PostToUiThread(MeasureCallback.NoPoint);
			if (FirstPage != null) FirstPage.StartLiveView();
		}

		/// <summary>
		/// Always resets the display to NoPoint first, and stops there when show is false. When
		/// show is true, a point is saved in Level and in the three TPS states, and that state is
		/// then re-entered. Any other state saves nothing and keeps its current state.
		/// </summary>
		private void HandleMeasureResult(bool show)
		{
			PostToUiThread(MeasureCallback.NoPoint);
			if (show)
			{
				if (State == PageRequest.Level)
				{
					TTopoPoint wTopoPoint = CreateAndSavePoint();
					// The preview uses the last entry of picPoints, which CreateAndSavePoint
					// appends on a successful save.
					if (AppHost.LineStore.PicPoints.CameraWizard)
						FirstPage.ShowPreviewImage(picPoints[picPoints.Count - 1].PointName);
				}
				else if (State == PageRequest.Collimation_TPS ||
					State == PageRequest.Absolute_TPS || 
					State == PageRequest.Level_TPS)
				{
					TTopoPoint wTopoPoint = CreateAndSavePoint();
				}

				if (State == PageRequest.Level)
				{
					ChangeState(PageRequest.Level);
					return;
				}
				if (State == PageRequest.Collimation_TPS)
				{
					ChangeState(PageRequest.Collimation_TPS);
					return;
				}
				// Level_TPS does not stay where it is: like Absolute_TPS, it moves on to
				// Absolute_TPS.
				if (State == PageRequest.Absolute_TPS || State == PageRequest.Level_TPS)
				{
					ChangeState(PageRequest.Absolute_TPS);
				}
			}
		}

        /// <summary>
        /// Only shows a warning; the caller goes on whether or not the calibration file exists.
        /// </summary>
        private void CheckCalibrationFile(string fileName)
        {
			if (!libphsInterface.CalibrationFileExists(fileName))
				Messages.MessageWarningOK(this, AppBar.Title, Labels[(int)msgIdx.MsgFile] + Common.CRCR + Labels[(int)msgIdx.MsgCameraCalibFile]);
		}

        /// <summary>
        /// Converts latitude, longitude and height to local coordinates, but only when a horizontal
        /// localization exists. The converter's second and third outputs go to Y and X, in that
        /// order. Without a localization, the point is zeroed, Z is marked as having no value, and
        /// the method returns false.
        /// </summary>
        private bool TryProjectPosition(GPSPosition newFrameGPSPos, out XYZPoint newFrameProjectedPoint)
        {
            if (AppHost.GpsStore.HasHorizontalLocalization())
                return (AppHost.GpsStore.TryConvertPoint(newFrameGPSPos.Latitude, newFrameGPSPos.Longitude, newFrameGPSPos.Height,
                    out newFrameProjectedPoint.Y, out newFrameProjectedPoint.X, out newFrameProjectedPoint.Z));
            else
            {
                newFrameProjectedPoint.X = 0.0;
                newFrameProjectedPoint.Y = 0.0;
                newFrameProjectedPoint.Z.Value = 0.0;
                newFrameProjectedPoint.Z.IsValue = false;
                return false;
            }
        }

        /// <summary>
        /// Returns null on any exception. Steps that already ran before the failure, such as the
        /// database save or the list insert, are not undone.
        /// </summary>
        private TTopoPoint CreateAndSavePoint()
        {
            TTopoPoint toRtn = null;
            try
            {
                toRtn = new TTopoPoint();

                // The name is taken before anything is stored.
                toRtn.PointName = AppHost.NextPointNameFromList4();
                XYZPoint localPoint;

                if (gpsReceiver != null)
                {
                    toRtn.GPSData = true;
                    toRtn.PointType = TPointType.GPS;

                    // If projection fails, XYZData and PointPosition are left unset, but the point
                    // still keeps its GPS position. If it succeeds, the antenna height is added to
                    // the projected Z: for example, 100.00 plus an antenna of 1.80 gives 101.80.
                    if (TryProjectPosition(lastGpsPosition, out localPoint))
                    {
                        localPoint.Z.Value += gpsReceiver.GPSData.AntennaHeight;
                        toRtn.XYZData = true;
                        toRtn.PointPosition = localPoint;
                    }

                    // A copy is raised, so lastGpsPosition itself keeps the received height.
                    GPSPosition wRaisedPosition = lastGpsPosition;
                    wRaisedPosition.Height += gpsReceiver.GPSData.AntennaHeight;
                    toRtn.PointGPSPosition = wRaisedPosition;
                }
                else if (tpsInstrument != null)
                {
                    toRtn.GPSData = false;
                    toRtn.XYZData = true;
                    // A total-station point takes SurveyPointA as its position.
                    toRtn.PointPosition = SurveyPointA;
                    toRtn.PointType = TPointType.Topo;
                }

                // The point is saved and listed before its measure record is written, and that
                // record copies the point's DataFlags as its PointID.
                toRtn.SaveWithSound(AppHost.Database);

                // Inserting at index 0 keeps the newest point first in the list.
                AppHost.Survey.TopoPoints.Insert(0, toRtn);

                if (gpsReceiver != null)
                {
                    SaveGpsMeasure(toRtn);
                }
                else if (tpsInstrument != null)
                {
                    SaveTpsMeasure(toRtn);
                }

                // The picture point mirrors the saved point, and HandleMeasureResult uses it for
                // the preview.
                PicPoint wPicPoint = new PicPoint();
                wPicPoint.PointID = toRtn.DataFlags;
                wPicPoint.PointName = toRtn.PointName;
                wPicPoint.PointPos = toRtn.PointPosition;
                wPicPoint.PointGPSPos = toRtn.PointGPSPosition;
                this.picPoints.Add(wPicPoint);

                // In Absolute_TPS the point page is refreshed so that the new point shows up.
                if (this.State == PageRequest.Absolute_TPS) this.PointPage.UpdateData();

                // The stored name becomes the last of the job's fourth name list, which the next
                // remote point's name follows (NextPointNameFromList4).
                AppHost.LineStore.Report.LastPointName4 = toRtn.PointName;
                // Persists the line store, including the updated last name.
                AppHost.LineStore.WriteTo(AppHost.Database);
            }
            catch
            {
                return null;
            }
            return toRtn;
        }

        /// <summary>
        /// Gathers the receiver's quality statistics and base data, resolves the base point, fills
        /// one FieldbookMeasureGPS, then saves it and puts it at the front of the fieldbook.
        /// </summary>
        private void SaveGpsMeasure(TTopoPoint newTopoPoint)
        {
            GPSFixQuality wFixQuality;
            int wEpochs;
            short wSatCountGPS = 0;
            short wSatCountGLS = 0;
            short wSatCountBDS = 0;
            short wSatCountGAL = 0;
            float wHRMS = 0;
            float wVRMS = 0;
            float wXRMS = 0;
            float wYRMS = 0;
            double wAgeOfCorrections = 0;
            double wAgeOfObservation = 0;
            float wHDOP = 0;
			float wVDOP = 0;
			float wPDOP = 0;
            float wGDOP = 0;
            DateTime wUtcDateTimeBegin;
            DateTime wUtcDateTimeEnd;
            // The out parameters come in the order HDOP, PDOP, VDOP, GDOP, and each is stored in
            // the field of the same name further down.
            gpsReceiver.GPSData.MeasureQuality(out wEpochs, out wFixQuality, out wSatCountGPS, out wSatCountGLS, out wSatCountBDS, 
				out wSatCountGAL, out wHRMS, out wVRMS, out wXRMS, out wYRMS, out wAgeOfCorrections, out wAgeOfObservation, 
                out wHDOP, out wPDOP, out wVDOP, out wGDOP, out wUtcDateTimeBegin, out wUtcDateTimeEnd);

            string w_gpsBaseName;
            bool w_gpsBaseIsStatic;
            GPSPosition w_gpsBaseGPSPosition;
            gpsReceiver.GetBaseData(out w_gpsBaseName, out w_gpsBaseIsStatic, out w_gpsBaseGPSPosition);

            FieldbookMeasureGPS newFieldbookGPS = new FieldbookMeasureGPS();
            newFieldbookGPS.LayerIndex = AppHost.CadConfig.LayerMeasures;
            newFieldbookGPS.BaseAntennaHeight = 0;
            newFieldbookGPS.BaseName = w_gpsBaseName;
            // Base position and base ID are filled only for a static base. Otherwise
            // BaseAntennaHeight stays 0, and BaseID and BaseGPSPos keep their defaults.
            if (w_gpsBaseIsStatic)
            {
                // Over a radio link, a saved base with a valid position and the same 2D position
                // supplies the height and the base antenna height, and that antenna height is
                // cached for later saves.
                if (gpsReceiver.GPSProfile.RTKSettings.IsRadio())
                {
                    if (AppHost.SurfaceStore.GpsBaseSaved.ValidPosition() && AppHost.SurfaceStore.GpsBaseSaved.SamePosition2D(w_gpsBaseGPSPosition))
                    {
                        w_gpsBaseGPSPosition.Height = AppHost.SurfaceStore.GpsBaseSaved.Height;
                        newFieldbookGPS.BaseAntennaHeight = AppHost.SurfaceStore.BaseHeight;
                        cachedBaseHeight = AppHost.SurfaceStore.BaseHeight;
                    }
                }
                newFieldbookGPS.BaseGPSPos = w_gpsBaseGPSPosition;

                bool w_projOK;

                if (AppHost.GpsStore.HasHorizontalLocalization())
                    w_projOK = AppHost.GpsStore.TryConvertPoint(w_gpsBaseGPSPosition.Latitude, w_gpsBaseGPSPosition.Longitude, w_gpsBaseGPSPosition.Height,
                    out newFieldbookGPS.BasePos.Y, out newFieldbookGPS.BasePos.X, out newFieldbookGPS.BasePos.Z);
                else
                    w_projOK = false;

                // If the base name and position match the previous save, the earlier base ID and
                // cached antenna height are reused. Example: the first save with base B1 at P
                // looks up or creates B1 and stores its DataFlags in epochIndex, while a second
                // save with B1 at P skips that lookup.
                if (lastBaseName == w_gpsBaseName && initialGpsPosition.SamePosition(w_gpsBaseGPSPosition))
                {
                    newFieldbookGPS.BaseID = epochIndex;
                    newFieldbookGPS.BaseAntennaHeight = cachedBaseHeight;
                }
                else
                {
                    lastBaseName = w_gpsBaseName;
                    initialGpsPosition = w_gpsBaseGPSPosition;
                    TTopoPoint w_gpsBaseTopoPoint;
                    // If no point with the base's name exists, a GPS base point is created, saved
                    // and listed.
                    if (!AppHost.Survey.FindPointByName(lastBaseName, false, true, out w_gpsBaseTopoPoint))
                    {
                        w_gpsBaseTopoPoint = new TTopoPoint();
                        w_gpsBaseTopoPoint.GPSData = true;
                        w_gpsBaseTopoPoint.PointGPSPosition = w_gpsBaseGPSPosition;
                        w_gpsBaseTopoPoint.RTCM31Point = AppHost.GpsStore.Rtcm31Enabled;
                        w_gpsBaseTopoPoint.PointName = lastBaseName;
                        // The base point gets local coordinates only when the projection
                        // succeeded.
                        w_gpsBaseTopoPoint.XYZData = w_projOK;                        
                        if (w_projOK) w_gpsBaseTopoPoint.PointPosition = newFieldbookGPS.BasePos;
                        w_gpsBaseTopoPoint.PointType = TPointType.GPS;
                        w_gpsBaseTopoPoint.SaveWithSound(AppHost.Database);
                        AppHost.Survey.TopoPoints.Insert(0, w_gpsBaseTopoPoint);
                    }
                    newFieldbookGPS.BaseID = w_gpsBaseTopoPoint.DataFlags;
                    epochIndex = w_gpsBaseTopoPoint.DataFlags;
                }
            }
            newFieldbookGPS.PointName = newTopoPoint.PointName;
            newFieldbookGPS.PointCode = newTopoPoint.PointCode;
            newFieldbookGPS.PointDesc = newTopoPoint.PointDesc;
            newFieldbookGPS.PointGPSPos = newTopoPoint.PointGPSPosition;
            newFieldbookGPS.PointPos = newTopoPoint.PointPosition;
            newFieldbookGPS.PointID = newTopoPoint.DataFlags;
            newFieldbookGPS.RoverAntennaHeight = (float)gpsReceiver.GPSData.AntennaHeight;
            gpsReceiver.GPSData.MeasureCovarianceFactors(
                out newFieldbookGPS.CovXX, out newFieldbookGPS.CovXY, out newFieldbookGPS.CovXZ,
                out newFieldbookGPS.CovYY, out newFieldbookGPS.CovYZ,
                out newFieldbookGPS.CovZZ);
            newFieldbookGPS.HDOP = wHDOP;
            newFieldbookGPS.VDOP = wVDOP;
            newFieldbookGPS.PDOP = wPDOP;
            newFieldbookGPS.GDOP = wGDOP;
            newFieldbookGPS.HRMS = wHRMS;
            newFieldbookGPS.VRMS = wVRMS;
            newFieldbookGPS.XRMS = wXRMS;
            newFieldbookGPS.YRMS = wYRMS;
            newFieldbookGPS.Quality = wFixQuality;
            newFieldbookGPS.SatCountGPS = wSatCountGPS;
            newFieldbookGPS.SatCountGLS = wSatCountGLS;            
            newFieldbookGPS.SatCountBDU = wSatCountBDS;
            newFieldbookGPS.SatCountGAL = wSatCountGAL;
            newFieldbookGPS.EpochsCount = wEpochs;
            newFieldbookGPS.State = MeasureGPSState.Valid;
            newFieldbookGPS.SetRTCM31(AppHost.GpsStore);
            newFieldbookGPS.RTKExtraSafe = gpsReceiver.GPSProfile.RTKSettings.UseRTKExtraSafe;
            newFieldbookGPS.AntennaTilt = gpsReceiver.GPSData.AntennaTilt;

            // The XY flag is set only when the rover point was projected.
            if (newTopoPoint.XYZData)
                newFieldbookGPS.State |= MeasureGPSState.GPS_XY_AVAILABLE;

            // The base flag needs a non-empty base name and a base latitude or longitude that is
            // not zero.
            if (newFieldbookGPS.BaseName.Length > 0)
                if (newFieldbookGPS.BaseGPSPos.Latitude != 0 || newFieldbookGPS.BaseGPSPos.Longitude != 0)
                    newFieldbookGPS.State |= MeasureGPSState.GPS_BASE_XYZ_AVAILABLE;

            newFieldbookGPS.UTCDateTimeBegin = wUtcDateTimeBegin;
            newFieldbookGPS.UTCDateTimeEnd = wUtcDateTimeEnd;
            newFieldbookGPS.GPSModelID = (short)gpsReceiver.GPSProfile.IDInstrument;
            newFieldbookGPS.AntennaModelID = 0;
            newFieldbookGPS.Save(AppHost.Database);
            AppHost.Survey.Fieldbook.Insert(0, newFieldbookGPS);
        }

        /// <summary>
        /// Builds one FieldbookMeasureTPS from the current station configuration, the target
        /// readings and the instrument profile. SurveyPointB and SurveyPointC are stored as the
        /// auxiliary points. The record is then saved and put at the front of the fieldbook.
        /// </summary>
        private void SaveTpsMeasure(TTopoPoint newTopoPoint)
        {
            FieldbookMeasureTPS newFieldbookTPS = new FieldbookMeasureTPS();

            newFieldbookTPS.LayerIndex = AppHost.CadConfig.LayerMeasures;
            newFieldbookTPS.AzimutCorr = AppHost.TpsConfig.CorrectionAngle;
            newFieldbookTPS.Refraction = tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity;
            newFieldbookTPS.HorizAngle = TargetHorizontal;
            newFieldbookTPS.VertAngle = TargetVertical;
            newFieldbookTPS.SlopeDist = TargetDistance;
            newFieldbookTPS.InstrumentHeight = AppHost.TpsConfig.InstrumHeight;
            newFieldbookTPS.StationID = AppHost.TpsConfig.StationID;
            newFieldbookTPS.StationName = AppHost.TpsConfig.StationName;
            newFieldbookTPS.StationPos = AppHost.TpsConfig.StationPos;
            newFieldbookTPS.PointName = newTopoPoint.PointName;
            newFieldbookTPS.PointCode = newTopoPoint.PointCode;
            newFieldbookTPS.PointDesc = newTopoPoint.PointDesc;
            newFieldbookTPS.PointPos = newTopoPoint.PointPosition;
            newFieldbookTPS.PointID = newTopoPoint.DataFlags;
            newFieldbookTPS.PrismHeight = GetTargetHeight();
            newFieldbookTPS.PointAux1 = SurveyPointB;
            newFieldbookTPS.PointAux2 = SurveyPointC;
            newFieldbookTPS.ReflectorType = tpsInstrument.TPSProfile.TPSSettings.ReflectorType;
            newFieldbookTPS.MeasureMode = MeasureMode;
            newFieldbookTPS.TPSModelID = (short)tpsInstrument.TPSProfile.IDInstrument;
            newFieldbookTPS.TargetModelID = (short)TPSUtilities.GetPrismType(tpsInstrument.TPSProfile);
            newFieldbookTPS.PrismConstant = TPSUtilities.TargetConstant(tpsInstrument);
            newFieldbookTPS.PrismAimMode = TPSUtilities.PrismAimMode(tpsInstrument);
            // PPM comes from TraverseCalculator. Its flag is true when the resource integer is
            // non-zero, and it also uses the refraction setting, the average elevation and the
            // scale factor.
            newFieldbookTPS.PPM = TraverseCalculator.ComputeGradeTerm(ResourceIds.GetInt(55076) != 0, tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity, AppHost.SurveyConfig.AverageElevation, AppHost.SurveyConfig.ScaleFactor);
            newFieldbookTPS.Save(AppHost.Database);

            AppHost.Survey.Fieldbook.Insert(0, newFieldbookTPS);            
        }

    }
}
