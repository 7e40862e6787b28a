/*
 * Records a staked-out GNSS point and drives the live position display of the stakeout screen.
 * SavePoint builds and saves a topo point from the current GPS or grid position, then a fieldbook
 * GPS measurement with quality figures and base data, then a stakeout report entry, and finally
 * moves on to the next point to stake. The button handlers pass click, double-click and hold
 * actions to HandleStakeoutAction, which runs them on the UI thread. ProcessGpsUpdate turns each
 * receiver reading into coordinates and pushes them to the panels, the position callback and the
 * bubble view. The fields lastBaseName, baseId and accuracyMeters carry base information from one
 * SavePoint call to the next.
 */
using System;
using Surveying;
using MIRITIA.Components.UI;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using XPAD.GPS;
using XPAD.Survey;

namespace XPAD.Stakeout
{
    public partial class GPSStakeoutPoint : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ISensorEventListener
    {

        /// <summary>
        /// The point is written to three stores in turn: the topo point list, the fieldbook and the
        /// stakeout report. The fieldbook entry reads tp.DataFlags only after tp has been saved and
        /// inserted. pPointLinear decides whether the layer, colour, symbol and size arguments are
        /// applied; when it is false, tp keeps its defaults for these.
        /// </summary>
        private void SavePoint(string pPointName, string pPointCode, string pPointDesc, 
            bool pPointLinear, int pnLayerIndex, short pnPointSymbol, short pnColorIndex, float pfSymbolSize)
        {

            // Assigned only when the receiver reports base data. It says whether fbGPS.BasePos
            // holds grid coordinates, and it decides whether a newly created base point gets XYZ
            // data.
            bool bGetBasePosition;

            // An empty name makes ResolvePointName supply both the name and the description, which
            // overwrites the description that was passed in.
            if (pPointName.Length == 0)
            {
                this.ResolvePointName(out pPointName, out pPointDesc);
            }

            TTopoPoint tp = new TTopoPoint();

            tp.PointName = pPointName;
            tp.PointCode = pPointCode;
            tp.PointDesc = pPointDesc;

            // XYZData tells whether PointPosition holds grid coordinates. When gridConverted is
            // false, only the GPS position is stored.
            tp.XYZData = gridConverted;

            if (gridConverted)
                tp.PointPosition = gridPoint;

            tp.GPSData      = ResourceIds.GetInt(159271) != 0;
            tp.PointGPSPosition = gpsPosition;
            tp.PointType    = (TPointType)ResourceIds.GetInt(159275);

            if (pPointLinear)
            {
                tp.LayerIndex           = pnLayerIndex;
                tp.ColorIndex           = pnColorIndex;
                tp.PointSymbol          = pnPointSymbol;
                tp.SymbolSize           = pfSymbolSize;
            }

            // Attaches data from session.GpsStore, writes the point under session.DefPath, and
            // inserts it into the survey's topo points at an index read from ResourceIds.
            tp.SetRTCM31(session.GpsStore);
            tp.SaveWithSound(session.DefPath);
            session.Survey.TopoPoints.Insert(ResourceIds.GetInt(159283), tp);
                
            // These are starting values only, because MeasureQuality must assign every out
            // parameter.
            var nEpochsCount        = 0;
            GPSFixQuality nQuality;
            var nSatCountGPS        = (short)0;
            var nSatCountGLS        = (short)0;
            var nSatCountBDU        = (short)0;
            var nSatCountGAL        = (short)0;
            var fHRMS               = 0.0f;
            var fVRMS               = 0.0f;
            var fXRMS               = 0.0f;
            var fYRMS               = 0.0f;
            var fHDOP               = 0.0f;
            var fVDOP               = 0.0f;
            var fPDOP               = 0.0f;
            var fGDOP               = 0.0f;
            var dReserved1          = 0.0;
            var dReserved2          = 0.0;
            var fDateTimeBases      = new DateTime();
            var fDateTimeEnd        = new DateTime();

            // Collects the epoch count, fix quality, per-constellation satellite counts, RMS and
            // DOP values, and the begin and end times for the fieldbook record. The two reserved
            // values are not used afterwards.
            gpsReceiver.GPSData.MeasureQuality(out nEpochsCount, out nQuality, out nSatCountGPS, out nSatCountGLS, out nSatCountBDU, out nSatCountGAL,
                                         out fHRMS, out fVRMS, out fXRMS, out fYRMS, out dReserved1, out dReserved2,
                                         out fHDOP, out fPDOP, out fVDOP, out fGDOP, out fDateTimeBases, out fDateTimeEnd);

            bool    bSucceed;
            string baseName;
            GPSPosition basePosition;
            // bSucceed says whether base data is available. When it is false, the base name is
            // still copied, but no base position, base ID or base point is recorded.
            gpsReceiver.GetBaseData(out baseName, out bSucceed, out basePosition);

            var fbGPS = new FieldbookMeasureGPS();
            {
                fbGPS.LayerIndex = session.CadConfig.LayerMeasures;
            }
            
            fbGPS.BaseAntennaHeight     = ResourceIds.GetSingle(159287);
            fbGPS.BaseName              = baseName;
                
            if (bSucceed)
            {
			    // With a radio RTK link and a valid stored base station at the same 2D position as
			    // the reported base, the stored base height and base antenna height replace the
			    // values taken from the receiver.
			    if (gpsReceiver.GPSProfile.RTKSettings.IsRadio() && session.SurfaceStore.BaseStation.ValidPosition())
			    {
                    if (session.SurfaceStore.BaseStation.SamePosition2D(basePosition))
				    {
				        basePosition.Height         = session.SurfaceStore.BaseStation.Height;
					    fbGPS.BaseAntennaHeight     = session.SurfaceStore.BaseStationHeight;
					    accuracyMeters              = session.SurfaceStore.BaseStationHeight;
				    }
			    }

                fbGPS.BaseGPSPos = basePosition;
                    
                // With a projected GPS store, Forward writes the base latitude, longitude and
                // height into fbGPS.BasePos, and its return value tells whether that worked.
                // Otherwise the flag comes from a ResourceIds value.
                if (session.GpsStore.IsProjected())
                {
                    bGetBasePosition = session.GpsStore.Forward(basePosition.Latitude, basePosition.Longitude, basePosition.Height, out fbGPS.BasePos.X, out fbGPS.BasePos.Y, out fbGPS.BasePos.Z);
                }
                else
                {
                    bGetBasePosition = ResourceIds.GetInt(159291) != 0;
                }
                    
                // For the same base as the previous save, the cached base ID and antenna height
                // are reused and the survey is not searched. A new base name refreshes the cache
                // and looks up the base point by name; if none is found, one is created from the
                // received base position, saved and inserted.
                if (lastBaseName == baseName)
                {

                    fbGPS.BaseID = baseId;
                    fbGPS.BaseAntennaHeight = accuracyMeters;
                }
                else
                {
                    lastBaseName = baseName;
                    accuracyMeters = fbGPS.BaseAntennaHeight;

                    TTopoPoint tpb;
                    if (!session.Survey.FindPointByName(lastBaseName, ResourceIds.GetInt(159295) != 0, 
                        ResourceIds.GetInt(159299) != 0, out tpb)) 
                    {
                        tpb = new TTopoPoint();
                        tpb.GPSData = ResourceIds.GetInt(159303) != 0;
                        tpb.PointGPSPosition = basePosition;
                        tpb.RTCM31Point = session.GpsStore.MountPointCoordsInfo;
                        tpb.PointName = lastBaseName;
                        tpb.XYZData = bGetBasePosition;
                        if (bGetBasePosition)
                            tpb.PointPosition = fbGPS.BasePos;
                        tpb.PointType = (TPointType)ResourceIds.GetInt(159307);
                        tpb.SaveWithSound(session.DefPath);
                        session.Survey.TopoPoints.Insert(ResourceIds.GetInt(159311), tpb);
                    }

                    // The base point's DataFlags is the ID that links this measurement to its
                    // base. It is cached in baseId so later saves with the same base name can
                    // reuse it.
                    fbGPS.BaseID = tpb.DataFlags;
                    baseId = tpb.DataFlags;
                }
            }

            // Name, code, description and both positions are copied from tp, so the fieldbook
            // entry matches the saved topo point.
            fbGPS.PointName         = tp.PointName;
            fbGPS.PointCode         = tp.PointCode;
            fbGPS.PointDesc         = tp.PointDesc;
            fbGPS.PointGPSPos       = tp.PointGPSPosition;
            fbGPS.PointPos          = tp.PointPosition;

            if (tp != null)
                fbGPS.PointID       = tp.DataFlags;

            // The rover antenna height comes from the receiver's current data, converted from its
            // stored type to float.
            fbGPS.RoverAntennaHeight = (float)gpsReceiver.GPSData.AntennaHeight;

            // The covariance terms come from ResourceIds values, not from the receiver's
            // measurement.
            fbGPS.CovXX             = ResourceIds.GetDouble(159315);
            fbGPS.CovXY             = ResourceIds.GetDouble(159323);
            fbGPS.CovXZ             = ResourceIds.GetDouble(159331);
            fbGPS.CovYY             = ResourceIds.GetDouble(159339);
            fbGPS.CovYZ             = ResourceIds.GetDouble(159347);
            fbGPS.CovZZ             = ResourceIds.GetDouble(159355);
            
            fbGPS.HDOP              = fHDOP;
            fbGPS.VDOP              = fVDOP;
            fbGPS.PDOP              = fPDOP;
            fbGPS.GDOP              = fGDOP;
            fbGPS.XRMS              = fXRMS;
            fbGPS.YRMS              = fYRMS;
            fbGPS.HRMS              = fHRMS;
            fbGPS.VRMS              = fVRMS;
            fbGPS.Quality           = nQuality;
            fbGPS.SatCountGPS       = nSatCountGPS;
            fbGPS.SatCountGLS       = nSatCountGLS;
            fbGPS.SatCountBDU       = nSatCountBDU;
            fbGPS.SatCountGAL       = nSatCountGAL;
            // State starts from a ResourceIds value and gains extra bits: one when the point was
            // grid converted, and another when the base name is longer than a threshold and the
            // base latitude or longitude differs from the ResourceIds reference values.
            fbGPS.State             = (MeasureGPSState)ResourceIds.GetInt(159363);
            fbGPS.SetRTCM31(session.GpsStore);
            fbGPS.RTKExtraSafe      = gpsReceiver.GPSProfile.RTKSettings.UseRTKExtraSafe;
            fbGPS.AntennaTilt       = gpsReceiver.GPSData.AntennaTilt;
            
            if (gridConverted)
                fbGPS.State         |= (MeasureGPSState)ResourceIds.GetInt(159367);

            if (fbGPS.BaseName.Length > ResourceIds.GetInt(159371))
            {

                if (fbGPS.BaseGPSPos.Latitude != ResourceIds.GetDouble(159375) || fbGPS.BaseGPSPos.Longitude != ResourceIds.GetDouble(159383))
                    fbGPS.State  |= (MeasureGPSState)ResourceIds.GetInt(159391);
            }

            fbGPS.EpochsCount       = nEpochsCount;
            fbGPS.UTCDateTimeBegin  = fDateTimeBases;
            fbGPS.UTCDateTimeEnd    = fDateTimeEnd;
            fbGPS.GPSModelID        = (short)gpsReceiver.GPSProfile.IDInstrument;
            fbGPS.AntennaModelID    = (short)ResourceIds.GetInt(159395);

            // StkPointID links the measurement to the selected stake target. Without a selected
            // target it is left unset.
            if (selectedTopoPoint != null)
                fbGPS.StkPointID = selectedTopoPoint.DataFlags;

            fbGPS.Save(session.DefPath);
            session.Survey.Fieldbook.Insert(ResourceIds.GetInt(159399), fbGPS);

            // If pointName passes the length check and occurs in the saved name at an index that
            // passes a second check, the stored stakeout name is the saved name with pointName
            // replaced by a StringTable string. For example, target "P10" and saved name "P10_S"
            // give that string followed by "_S". Otherwise the line store's staked target is set
            // to the saved name.
            if (pointName.Length > ResourceIds.GetInt(159403))
            {

                var nBaseLen = tp.PointName.IndexOf(pointName);
                if (nBaseLen >= ResourceIds.GetInt(159407))
                    MainActivity.AppActivity.AppSettings.StakeoutPointName = tp.PointName.Replace(pointName, StringTable.GetString2(28970));
            }
            else
            {
                session.LineStore.StakedPoint.TargetPoint = tp.PointName;
            }

            // The selected target, and the survey point found under its name, each get a flag bit
            // and are saved again, so the mark is kept on both objects.
            if (selectedTopoPoint != null)
            {
                selectedTopoPoint.PointFlags |= (TTopoPointFlags)ResourceIds.GetInt(159411);
                selectedTopoPoint.Save(session.DefPath);
                TTopoPoint tpdx;
                if (session.Survey.FindPointByName(selectedTopoPoint.PointName, ResourceIds.GetInt(159415) != 0, 
                    ResourceIds.GetInt(159419) != 0, out tpdx))
                {
                    tpdx.PointFlags |= (TTopoPointFlags)ResourceIds.GetInt(159423);
                    tpdx.Save(session.DefPath);
                }
            }

            // With convertToGrid and a projected GPS store, both report positions are reprojected:
            // the staked one from tp's GPS position and the target from lastGpsPosition. Otherwise
            // tp.PointPosition and targetPoint are stored as they are.
            var sd = new StakeoutData();
            sd.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(159427);
                
            if (pointName.Length > ResourceIds.GetInt(159431))
            {
                sd.StakedPoint = tp.PointName;
            }

            if (convertToGrid && session.GpsStore.IsProjected())
                session.GpsStore.Forward(tp.PointGPSPosition.Latitude, tp.PointGPSPosition.Longitude, 
                    tp.PointGPSPosition.Height, out sd.StakedPosition.X, out sd.StakedPosition.Y, out sd.StakedPosition.Z);
            else
                sd.StakedPosition = tp.PointPosition;
                
            sd.TargetPoint      = pointName;

            if (convertToGrid && session.GpsStore.IsProjected())
                session.GpsStore.Forward(lastGpsPosition.Latitude, lastGpsPosition.Longitude, 
                    lastGpsPosition.Height, out sd.TargetPosition.X, out sd.TargetPosition.Y, out sd.TargetPosition.Z);
            else
                sd.TargetPosition   = targetPoint;
                
            sd.Save(session.DefPath, (uint)ResourceIds.GetInt(159435));
            session.Survey.StakeoutReport.Insert(ResourceIds.GetInt(159439), sd);

            // GetNextPointToStakeout picks the next point from the nearest-mode flag,
            // nextPointMode, the current target and the saved position. The result goes to the
            // point panel if there is one, otherwise to SetCurrentPoint. If no point is found, the
            // current selection stays.
            if (selectedTopoPoint != null)
            {
                TTopoPoint tp1;
				if (session.Survey.GetNextPointToStakeout((isNearestMode ? 1 : 0) == ResourceIds.GetInt(159443), nextPointMode, selectedTopoPoint, 
                    tp.XYZData, tp.PointPosition, out tp1))
                {
                    if (topoPointPanel != null)
                    {
                        topoPointPanel.PointSelected = tp1;
                    }
                    else
                        SetCurrentPoint(tp1);
                }
            }

            isMapReady = ResourceIds.GetInt(159447) != 0;
        }

        /// <summary>
        /// The three button handlers differ only in which of the button's configured actions they
        /// forward.
        /// </summary>
        private void OnStakeoutClick(MIRITIA.XDoButton.XDoButton button)
        {
            HandleStakeoutAction(button.GPS_StakeoutActions.Click);
        }

        private void OnStakeoutDoubleClick(MIRITIA.XDoButton.XDoButton button)
        {
            HandleStakeoutAction(button.GPS_StakeoutActions.DoubleClick);
        }

        private void OnStakeoutHold(MIRITIA.XDoButton.XDoButton button)
        {
            HandleStakeoutAction(button.GPS_StakeoutActions.Hold);
        }

        internal enum ActiveViewKind { Click = 0, DoubleClick = 1, Hold = 2 };

        /// <summary>
        /// Signature of positionCallback, which ProcessGpsUpdate calls with the receiver position,
        /// the coordinate flag, the grid point and the current direction.
        /// </summary>
        private delegate void PositionCallback(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir);

        private delegate void HidePositionHandler();

        /// <summary>
        /// The action runs on the UI thread because it changes views. The code is compared with
        /// three ResourceIds values, to toggle measurement, to open a point menu item, or to open
        /// GPS status when the GPS panel is enabled. Any other code does nothing.
        /// </summary>
        private void HandleStakeoutAction(int stkAct)
        {
            RunOnUiThread(() => {
                if (stkAct == ResourceIds.GetInt(351919))
                    ToggleMeasurement();
                else if (stkAct == ResourceIds.GetInt(351923))
                    OnPointMenuItemClick(ResourceIds.GetInt(351927));
                else if (stkAct == ResourceIds.GetInt(351931))
                {
                    if (((View)gpsPanel).Enabled)
                        OpenGpsStatus(null, null);
                }
            });
        }

        /// <summary>
        /// The position part runs only while isSoundEnabled is set. The bubble update and the
        /// receiver KeepAlive run on every call.
        /// </summary>
        private void ProcessGpsUpdate()
        {

            if (isSoundEnabled)
            {
                gpsPanel.Update();

                bool bCoordinatesOk;
                GPSPosition gpsPos;
                XYZPoint gsiPos = new XYZPoint();

                // With convertToGrid, coordinateConverter projects the receiver's latitude,
                // longitude and height. A missing converter, no position or a failed projection
                // sets the coordinate flag from the failure ResourceIds value. Without
                // convertToGrid, the receiver supplies the grid point itself.
                if (convertToGrid)
                {
                    if (gpsReceiver.GPSData.GetPosition(out gpsPos) && coordinateConverter != null && coordinateConverter.ToProjected(gpsPos.Latitude, gpsPos.Longitude, gpsPos.Height, out gsiPos.X, out gsiPos.Y, out gsiPos.Z.Value))
                    {
                        gsiPos.Z.IsValue = ResourceIds.GetInt(159451) != 0;
                        bCoordinatesOk = ResourceIds.GetInt(159455) != 0;
                    }
                    else
                        bCoordinatesOk = ResourceIds.GetInt(159459) != 0;
                }
                else if (gpsReceiver.GPSData.GetPosition(out gpsPos, out bCoordinatesOk, out gsiPos) && bCoordinatesOk)
                {
                    bCoordinatesOk = ResourceIds.GetInt(159463) != 0;
                }
                else
                    bCoordinatesOk = ResourceIds.GetInt(159467) != 0;

                if (bCoordinatesOk)
                {
                    var dDirection = GetCurrentDirection();

                    positionCallback(gpsPos, bCoordinatesOk, gsiPos, dDirection);
                    // The zone warning is checked again only while elapsedInterval is zero. Once
                    // the counter passes a ResourceIds threshold, it grows by the timer interval
                    // and is reset after reaching a limit, which spaces out the zone checks.
                    if (elapsedInterval == 0)
                        coordsPanel.CoordinatesWarning = (session.IsInZone(gsiPos) ? 1 : 0) == ResourceIds.GetInt(159471);
                    
                    if (elapsedInterval >= ResourceIds.GetInt(159475))
                    {
                        elapsedInterval += (int)refreshTimer.Interval;
                        if (elapsedInterval >= ResourceIds.GetInt(159479))
                            elapsedInterval = ResourceIds.GetInt(159483);
                    }

                    coordsPanel.Update(gpsPos, bCoordinatesOk, gsiPos);
                    UpdateStakeoutDisplay(gpsPos.Latitude, gpsPos.Longitude, gpsPos.Height, bCoordinatesOk, gsiPos.X, gsiPos.Y, gsiPos.Z, dDirection);
                }
                else
                {
                    // Without usable coordinates, the position marker is hidden, the coordinate
                    // panel is blanked and the other panels are reset.
                    hidePosition();
                    coordsPanel.NoCoords();
                    ResetPanels();
                }
            }
            
            if (bubbleView != null)
            {
                // The electronic bubble is read only when the survey configuration asks for it.
                // The connection flag and state go to the view along with pitch, roll and yaw.
                if (session.SurveyConfig.CheckEBubble)
                {
                    float pitchDeg;
                    float rollDeg;
                    float yawDeg;
                    bool bConnected;
                    var bStateOk    = gpsReceiver.GPSData.BubblePosition.GetCurrentBubblePosition(out pitchDeg, out rollDeg, out yawDeg, out bConnected);
                    bubbleView.Update(bStateOk, pitchDeg, rollDeg, yawDeg, bConnected);
                }
            }

            gpsReceiver.KeepAlive();
		    isSoundEnabled = (isSoundEnabled ? 1 : 0) == ResourceIds.GetInt(159499);
        }

        private void StartGpsPolling()
        {
            MainActivity.AppActivity.StartFirstGPSPolling(this, null);
        }

        /// <summary>
        /// bubbleCalibrating marks a pending calibration. Its result comes back through the
        /// activity result under bubbleRequestCode.
        /// </summary>
        private void StartBubbleCalibration()
        {
            bubbleCalibrating = ResourceIds.GetInt(159503) != 0;
            var activity2 = new Intent(this, (typeof(BubbleCalibrate)));
			this.StartActivityForResult(activity2, bubbleRequestCode);
        }

        /// <summary>
        /// Both panels are bound to the same receiver data object before measuring starts, so they
        /// show the same readings.
        /// </summary>
        private void RefreshGpsData()
        {
            coordsPanel.SetGPSData(gpsReceiver.GPSData);
            gpsPanel.SetGPSData(gpsReceiver.GPSData);
            this.StartMeasuring();
        }

        /// <summary>
        /// The progress bar shows measurementCount before measuring stops. ValidateAndStore runs
        /// last, after measuring has stopped and isMapReady has been reset.
        /// </summary>
        private void UpdateProgressState()
        {
            progressBar.Progress = measurementCount;
            this.StopMeasurement();
            isMapReady = ResourceIds.GetInt(159507) != 0;
            ValidateAndStore();
        }

    }
}
