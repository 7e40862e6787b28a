/*
 * Saves a staked-out GPS point with its survey records, routes stakeout button gestures, and
 * refreshes the live GPS display for the reference-line stakeout screen. SaveStakeoutPoint builds
 * a topo point from the measured position and the last GPS fix, then a fieldbook GPS measure with
 * receiver quality figures and base data, then a stakeout report entry. It saves each record and
 * inserts it into the session survey in that order. Base state (lastBaseName,
 * lastBaseAntennaHeight, baseId) is kept across calls, so later observations of the same base
 * reuse its record. Click, double-click and hold handlers all go through DispatchStakeoutAction on
 * the UI thread, while RefreshGpsState sends the current fix to the panels, the reference line and
 * the onPosition listener, or clears them when there is no 3D position.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Hardware;

using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.GPS;
using MIRITIA.Collaborative;
using MIRITIA.XDoButton;

using XPAD.GPS;
using XPAD.Survey;

using Surveying;

namespace XPAD.Stakeout
{
    public partial class GPSReferenceLine : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ISensorEventListener
    {
        #region DELEGATES

        /// <summary>
        /// Signature of the position callback that RefreshGpsState invokes with the fix, its 3D
        /// flag, the projected coordinates and a direction value.
        /// </summary>
        private delegate void LocationChangeListener(GPSPosition gpsPos, Boolean bCoords, XYZPoint pos, Double dDir);

        /// <summary>
        /// Signature of the callback that RefreshGpsState invokes when there is no 3D fix, before
        /// the coordinates panel is cleared.
        /// </summary>
        private delegate void HidePositionHandler();

        #endregion

        #region PRIVATE MEMBERS

        /// <summary>
        /// Records one staked point; the shape arguments (layer, color, symbol, size) are applied
        /// to the point only when bRTCMData is true.
        /// </summary>
        private void SaveStakeoutPoint(String sPointName, String sPointCode, String sPointDesc, Boolean bRTCMData, int iRTCMDataType, short uShapeCode, short uShapeColor, Single fSymbolSize)
        {
            // Reading Length requires a non-null name; an empty name is replaced by
            // GetPointLabels, which also overwrites sPointDesc.
            if (sPointName.Length == 0)
                GetPointLabels(out sPointName, out sPointDesc);

            XPAD.Survey.TTopoPoint aPoint = new XPAD.Survey.TTopoPoint();

            aPoint.PointName = sPointName;
            aPoint.PointCode = sPointCode;
            aPoint.PointDesc = sPointDesc;

            // Coordinates are copied only when hasXyzData is set, so the XYZData flag and
            // PointPosition stay consistent.
            aPoint.XYZData = hasXyzData;
            if (hasXyzData)
                aPoint.PointPosition = measuredPoint;

            aPoint.GPSData = ResourceIds.GetInt(4640) != 0;
            aPoint.PointGPSPosition = lastGpsPosition;

            aPoint.PointType = (XPAD.Survey.TPointType)ResourceIds.GetInt(4644);

            if (bRTCMData)
            {
                aPoint.LayerIndex = iRTCMDataType;
                aPoint.ColorIndex = uShapeColor;
                aPoint.PointSymbol = uShapeCode;
                aPoint.SymbolSize = fSymbolSize;
                bRTCMData = ResourceIds.GetInt(4648) != 0;
            }

            aPoint.SetRTCM31(session.GpsStore);
            // The point is saved before it is inserted into TopoPoints; the fieldbook measure
            // later takes its PointID from this point's DataFlags.
            aPoint.SaveWithSound(session.StorageManager);

            session.Survey.TopoPoints.Insert(ResourceIds.GetInt(4652), aPoint);

            // save fieldbook measure GPS
            GPSFixQuality eQuality;
            short sSatCountGPS, sSatCountGLS, sSatCountBDU, sSatCountGAL;
            int iEpoch;
            Single sHRMS, sVRMS, sExtra1, sExtra2, sHDOP, sPDOP, sVDOP, sGDOP;
            Double dExtra1, dExtra2;
            DateTime aUTCDateTimeBegin, aUTCDateTimeEnd;

            // MeasureQuality fills the epoch count, fix quality, per-constellation satellite
            // counts, RMS and DOP values and the UTC begin and end times; the extra outputs are
            // not used further here.
            gpsReceiver.GPSData.MeasureQuality(out iEpoch, out eQuality, out sSatCountGPS, out  sSatCountGLS, out  sSatCountBDU, out  sSatCountGAL, out  sHRMS, out  sVRMS, out  sExtra1, out  sExtra2, out  dExtra1, out  dExtra2, out  sHDOP, out  sPDOP, out  sVDOP, out  sGDOP, out aUTCDateTimeBegin, out  aUTCDateTimeEnd);

            Boolean bBaseGPSPos, bBasePos;
            string sBaseName;
            GPSPosition aBaseGPSPos;
            // Gets the base name, whether a base GPS position is known, and that position.
            gpsReceiver.GetBaseData(out sBaseName, out bBaseGPSPos, out aBaseGPSPos);

            FieldbookMeasureGPS aFMG = new FieldbookMeasureGPS();

            aFMG.LayerIndex = session.CadConfig.LayerMeasures;
            // Default base antenna height from resources; it may be replaced below by the surface
            // store height or by the height remembered for the same base.
            aFMG.BaseAntennaHeight = ResourceIds.GetSingle(4656);

            aFMG.BaseName = sBaseName;
            XPAD.Survey.TTopoPoint aBasePoint;
            // Base handling runs only when the receiver reports a base position; otherwise BaseID
            // and BaseGPSPos are not set here.
            if (bBaseGPSPos)
            {
                // On a radio RTK link, if the stored initial location matches the base in 2D, its
                // height and antenna height replace the receiver's, and the antenna height is
                // remembered for later saves.
                if (gpsReceiver.GPSProfile.RTKSettings.IsRadio())
                {
                    if (session.SurfaceStore.InitialLocation.ValidPosition())
                        if (session.SurfaceStore.InitialLocation.SamePosition2D(aBaseGPSPos))
                        {
                            aBaseGPSPos.Height = session.SurfaceStore.InitialLocation.Height;
                            aFMG.BaseAntennaHeight = session.SurfaceStore.AntennaHeight;
                            lastBaseAntennaHeight = session.SurfaceStore.AntennaHeight;
                        }
                }

                aFMG.BaseGPSPos = aBaseGPSPos;

                // With a valid precise transform, the base geodetic position is projected into
                // BasePos and bBasePos reports whether that succeeded; otherwise bBasePos comes
                // from a resource value.
                if (session.GpsStore.ValidPrecise())
                    bBasePos = session.GpsStore.Forward(aBaseGPSPos.Latitude, aBaseGPSPos.Longitude, aBaseGPSPos.Height, out aFMG.BasePos.X, out aFMG.BasePos.Y, out aFMG.BasePos.Z);
                else
                    bBasePos = ResourceIds.GetInt(4660) != 0;

                // observation of the same base
                if (lastBaseName == sBaseName)
                {
                    // The base name matches the previous save, so the cached base ID and antenna
                    // height are reused and the height remembered earlier wins over any value set
                    // above.
                    aFMG.BaseID = baseId;
                    aFMG.BaseAntennaHeight = lastBaseAntennaHeight;
                }
                else
                {
                    // A new base name: remember it and its antenna height, then find or create its
                    // topo point.
                    lastBaseName = sBaseName;
                    lastBaseAntennaHeight = aFMG.BaseAntennaHeight;

                    // Looks up the base point by name; if none is found, a new one is built from
                    // the base fix and base location, then saved and inserted like the staked
                    // point.
                    if (!session.Survey.FindPointByName(lastBaseName, ResourceIds.GetInt(4664) != 0, ResourceIds.GetInt(4668) != 0, out aBasePoint))
                    {
                        aBasePoint = new XPAD.Survey.TTopoPoint();

                        aBasePoint.GPSData = ResourceIds.GetInt(4672) != 0;
                        aBasePoint.PointGPSPosition = aBaseGPSPos;
                        aBasePoint.RTCM31Point = session.GpsStore.BaseLocation;

                        aBasePoint.PointName = lastBaseName;

                        aBasePoint.XYZData = bBasePos;
                        if (bBasePos)
                            aBasePoint.PointPosition = aFMG.BasePos;

                        aBasePoint.PointType = (XPAD.Survey.TPointType)ResourceIds.GetInt(4676);

                        aBasePoint.SaveWithSound(session.StorageManager);
                        session.Survey.TopoPoints.Insert(ResourceIds.GetInt(4680), aBasePoint);
                    }

                    // BaseID is the base point's DataFlags, cached in baseId for following saves
                    // with the same base name.
                    aFMG.BaseID = aBasePoint.DataFlags;
                    baseId = aBasePoint.DataFlags;
                }

            }

            // Identity and positions are copied from the staked point so the fieldbook record
            // matches the topo point.
            aFMG.PointName = aPoint.PointName;
            aFMG.PointCode = aPoint.PointCode;
            aFMG.PointDesc = aPoint.PointDesc;
            aFMG.PointGPSPos = aPoint.PointGPSPosition;
            aFMG.PointPos = aPoint.PointPosition;
            if (aPoint != null)
                aFMG.PointID = aPoint.DataFlags;
            aFMG.RoverAntennaHeight = (float)gpsReceiver.GPSData.AntennaHeight;

            // The covariance terms come from resource values, not from the receiver.
            aFMG.CovXX = ResourceIds.GetDouble(4684);
            aFMG.CovXY = ResourceIds.GetDouble(4692);
            aFMG.CovXZ = ResourceIds.GetDouble(4700);
            aFMG.CovYY = ResourceIds.GetDouble(4708);
            aFMG.CovYZ = ResourceIds.GetDouble(4716);
            aFMG.CovZZ = ResourceIds.GetDouble(4724);

            aFMG.HDOP = sHDOP;
            aFMG.VDOP = sVDOP;
            aFMG.PDOP = sPDOP;
            aFMG.GDOP = sGDOP;
            aFMG.HRMS = sHRMS;
            aFMG.VRMS = sVRMS;
            aFMG.Quality = eQuality;
            aFMG.SatCountGPS = sSatCountGPS;
            aFMG.SatCountGLS = sSatCountGLS;
            aFMG.SatCountBDU = sSatCountBDU;
            aFMG.SatCountGAL = sSatCountGAL;

            // State starts from a resource value and gains bits by OR below: one when XYZ data
            // exists, one when a named base's position differs from resource-held latitude and
            // longitude.
            aFMG.State = (MeasureGPSState)ResourceIds.GetInt(4732);

            aFMG.SetRTCM31(session.GpsStore);

            aFMG.RTKExtraSafe = gpsReceiver.GPSProfile.RTKSettings.UseRTKExtraSafe;

            aFMG.AntennaTilt = gpsReceiver.GPSData.AntennaTilt;

            if (hasXyzData)
                aFMG.State |= (MeasureGPSState)ResourceIds.GetInt(4736);

            // The base-position check applies only when the base name is longer than a
            // resource-defined length.
            if (aFMG.BaseName.Length > ResourceIds.GetInt(4740))
            {
                if ((aFMG.BaseGPSPos.Latitude != ResourceIds.GetDouble(4744))
                     || (aFMG.BaseGPSPos.Longitude != ResourceIds.GetDouble(4752)))
                {
                    aFMG.State |= (MeasureGPSState)ResourceIds.GetInt(4760);
                }
            }

            aFMG.EpochsCount = iEpoch;
            aFMG.UTCDateTimeBegin = aUTCDateTimeBegin;
            aFMG.UTCDateTimeEnd = aUTCDateTimeEnd;

            // The receiver model ID comes from the instrument profile, narrowed to short.
            aFMG.GPSModelID = (short)((MIRITIA.Instruments.InstrumentProfile)gpsReceiver.GPSProfile).IDInstrument;
            aFMG.AntennaModelID = (short)ResourceIds.GetInt(4764);

            // The fieldbook measure is saved to storage before it is inserted into the Fieldbook.
            aFMG.Save(session.StorageManager);

            session.Survey.Fieldbook.Insert(ResourceIds.GetInt(4768), aFMG);

            // Records the staked point's name as the last one used in the line store's data
            // config.
            session.LineStore.DataConfig.LastPointUsed = aPoint.PointName;

            StakeoutData aSO = new StakeoutData();
            // The report data type is chosen by matching stakeoutType against three resource
            // values; if none matches, ReportDataType is left as StakeoutData sets it.
            if ((int)stakeoutType == ResourceIds.GetInt(4772))
                aSO.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(4776);
            else if ((int)stakeoutType == ResourceIds.GetInt(4780))
                aSO.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(4784);
            else if ((int)stakeoutType == ResourceIds.GetInt(4788))
                aSO.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(4792);

            aSO.StakedPoint = aPoint.PointName;
            aSO.StakedPosition = aPoint.PointPosition;
            // The offset comes from heightValue and the station from optionalHeading.
            aSO.StakedOffset = heightValue;
            aSO.StakedStation = optionalHeading.Value;
            aSO.TargetPosition = targetPoint;

            // The report entry is saved with a resource-supplied uint argument before it is
            // inserted into StakeoutReport.
            aSO.Save(session.StorageManager, (uint)ResourceIds.GetInt(4796));

            session.Survey.StakeoutReport.Insert(ResourceIds.GetInt(4800), aSO);

            // stakeoutPending is set from a resource value only after all three records are
            // written.
            stakeoutPending = ResourceIds.GetInt(4804) != 0;
        }

        /// <summary>
        /// Click, double-click and hold each pass the action that the sender button has configured
        /// for that gesture.
        /// </summary>
        private void OnStakeoutClick(XDoButton sender)
        {
            DispatchStakeoutAction(sender.GPS_StakeoutActions.Click);
        }

        private void OnStakeoutDoubleClick(XDoButton sender)
        {
            DispatchStakeoutAction(sender.GPS_StakeoutActions.DoubleClick);
        }

        private void OnStakeoutHold(XDoButton sender)
        {
            DispatchStakeoutAction(sender.GPS_StakeoutActions.Hold);
        }

        /// <summary>
        /// The action code is compared against four resource values on the UI thread. The first two
        /// refresh the measurement. The third opens bubble calibration only while the GPS panel is
        /// enabled. The fourth issues drawing commands only when no GPS measurement is running.
        /// </summary>
        private void DispatchStakeoutAction(int argClick)
        {
            this.RunOnUiThread(delegate
            {
                if (argClick == ResourceIds.GetInt(350723))
                {
                    RefreshMeasurement();
                }
                else if (argClick == ResourceIds.GetInt(350727))
                {
                    RefreshMeasurement();
                }
                else if (argClick == ResourceIds.GetInt(350731))
                {
                    if (gpsPanel.Enabled)
                        OnOpenCalibrationBubble(null, null);
                }
                else if (argClick == ResourceIds.GetInt(350735))
                {
                    if (!gpsReceiver.GPSData.Measuring)
                    {
                        // Issues one drawing command when the line work type differs from a
                        // resource value, and two in sequence otherwise.
                        if ((int)session.LineWorkManager.Type != ResourceIds.GetInt(350739))
                        {
                            session.LineWorkManager.SetDrawingCommand(ResourceIds.GetInt(350743));
                        }
                        else
                        {
                            session.LineWorkManager.SetDrawingCommand(ResourceIds.GetInt(350747));
                            session.LineWorkManager.SetDrawingCommand(ResourceIds.GetInt(350751));
                        }
                    }
                }
            });
        }

        /// <summary>
        /// The position display updates only while isRunning, but the bubble update and KeepAlive
        /// run on every call.
        /// </summary>
        void RefreshGpsState()
        {
            if (isRunning)
            {
                gpsPanel.Update();

                Boolean bPos3D;
                GPSPosition aGPSPos;

                XYZPoint aPos = new XYZPoint();
                // Takes the first branch only when GetPosition succeeds and reports a 3D fix; in
                // either branch bPos3D is then set from a resource value.
                if (gpsReceiver.GPSData.GetPosition(out aGPSPos, out bPos3D, out aPos) && bPos3D)
                    bPos3D = ResourceIds.GetInt(4808) != 0;
                else
                    bPos3D = ResourceIds.GetInt(4812) != 0;

                if (bPos3D)
                {
                    // The outside-area warning is recomputed only while elapsedTime is zero.
                    if (elapsedTime == 0)
                        coordsPanel.CoordinatesWarning = (session.IsOutsideArea(aPos) ? 1 : 0) == ResourceIds.GetInt(4816);

                    // Once elapsedTime reaches a resource threshold, it grows by the timer
                    // interval on each call and is reset to a resource value when it reaches an
                    // upper limit.
                    if (elapsedTime >= ResourceIds.GetInt(4820))
                    {
                        elapsedTime += (int)updateTimer.Interval;
                        if (elapsedTime >= ResourceIds.GetInt(4824))
                            elapsedTime = ResourceIds.GetInt(4828);
                    }

                    coordsPanel.Update(aGPSPos, bPos3D,
                            aPos);

                    // The reference line and onPosition receive the same direction value: the
                    // receiver direction plus the geoid height difference.
                    UpdateReferenceLinePosition(aGPSPos.Latitude, aGPSPos.Longitude, aGPSPos.Height, bPos3D, aPos.X, aPos.Y, aPos.Z, gpsReceiver.GPSData.Direction + session.GpsStore.GeoidHeightDifference);

                    onPosition(aGPSPos, bPos3D, aPos, gpsReceiver.GPSData.Direction + session.GpsStore.GeoidHeightDifference);
                }

                else
                {
                    // With no 3D fix, the position is hidden, the coordinates are cleared and the
                    // panels are reset.
                    hideHandler();

                    coordsPanel.NoCoords();

                    ResetPanels();
                }
            }

            // The electronic bubble updates only when its view exists and CheckEBubble is enabled.
            if (bubbleView != null)
            {
                if (session.SurveyConfig.CheckEBubble)
                {
                    Single fTB, fLR, fRingRadius;

                    Boolean bRingData;

                    Boolean bEBubbleTilt;

                    bEBubbleTilt = gpsReceiver.GPSData.BubblePosition.GetCurrentBubblePosition(
                        out fTB, out fLR, out fRingRadius,
                        out bRingData);

                    bubbleView.Update(bEBubbleTilt, fTB, fLR, fRingRadius,
                        bRingData);
                }
            }

            gpsReceiver.KeepAlive();

            // isRunning is reassigned by comparing its own value with a resource value.
            isRunning = (isRunning ? 1 : 0) == ResourceIds.GetInt(4848);
        }

        /// <summary>
        /// Marks calibration as in progress before launching BubbleCalibrate, whose result returns
        /// under bubbleCalibrateRequestCode.
        /// </summary>
        private void StartBubbleCalibration()
        {
            isCalibratingBubble = ResourceIds.GetInt(4852) != 0;
            Intent aIntent = new Intent(this, typeof(BubbleCalibrate));

            StartActivityForResult(aIntent, bubbleCalibrateRequestCode);
        }

        /// <summary>
        /// Passes the receiver's GPSData to both panels, then refreshes the stakeout GPS view.
        /// </summary>
        void ApplyGpsData()
        {
            coordsPanel.SetGPSData(gpsReceiver.GPSData);
            gpsPanel.SetGPSData(gpsReceiver.GPSData);

            UpdateStakeoutDataGPSView();
        }

        /// <summary>
        /// Restores the progress bar, stops the reference measure and resets stakeoutPending before
        /// the measured position is updated.
        /// </summary>
        private void InitializeGpsView()
        {
            progressBar.Progress = progressValue;

            StopReferenceMeasure();

            stakeoutPending = ResourceIds.GetInt(4856) != 0;

            UpdateMeasuredPosition();
        }

        #endregion
    }
}
