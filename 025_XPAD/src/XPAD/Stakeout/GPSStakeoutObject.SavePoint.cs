/*
 * Records a staked-out GPS point and refreshes the live GPS readout for the stakeout screen.
 * SaveStakeoutPoint writes three linked records in a fixed order, each saved to the field database
 * and then inserted into an in-memory list: the staked point, a GPS measurement that points back
 * at it (and at a base point when the fix is RTK), and a stakeout report whose fields depend on
 * stakeoutMode and stakeoutType. The fields basePointName, sampleCount and bearingDelta carry the
 * last base name, base ID and base antenna height from one save to the next. Button gestures are
 * turned into actions run on the UI thread, and UpdateGpsReading refreshes coordinates, stakeout
 * guidance and the tilt bubble on each timer tick.
 */
using System;
using System.Xml.XPath;

using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Hardware;

using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.XDoButton;
using MIRITIA.Core;
using XPAD.Survey;
using Surveying;

namespace XPAD.Stakeout
{
    public partial class GPSStakeoutObject : BaseActivity, IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Builds and saves the staked point, its GPS measurement and its stakeout report. In two
        /// stakeout modes it then closes the activity with a result.
        /// </summary>
        private void SaveStakeoutPoint(string aPointName, string aPointCode, string aPointDesc, bool aApplySymbol, int aLayerID, Int16 aPointSymbol, Int16 aPointColor, float aSymbolSize)
        {
            // An empty name means BuildStoreInfo supplies both the name and the description. This
            // replaces whatever aPointDesc the caller passed.
            if (aPointName.Length == 0)
            {
                BuildStoreInfo(out aPointName, out aPointDesc);
            }

            //save topo point
            TTopoPoint topoPoint = new TTopoPoint();
            // This is the default report ID. It is replaced by roadAxis.RecordId only in the two
            // modes that set it further down.
            uint lReportID = (uint)ResourceIds.GetInt(246541);
            topoPoint.PointName = aPointName;
            topoPoint.PointCode = aPointCode;
            topoPoint.PointDesc = aPointDesc;
            // XYZData mirrors hasPosition. PointPosition is assigned only when a local position
            // exists; otherwise it keeps the value of a freshly constructed TTopoPoint.
            topoPoint.XYZData = hasPosition;
            if (hasPosition)
            {
                topoPoint.PointPosition = currentXyz;
            }
            topoPoint.GPSData = ResourceIds.GetInt(246545) != 0;
            topoPoint.PointGPSPosition = currentPosition;
            topoPoint.PointType = (TPointType)ResourceIds.GetInt(246549);
            // Layer, colour, symbol and size are copied only when aApplySymbol is set. Otherwise
            // the new point keeps its constructor defaults and the symbol arguments are ignored.
            if (aApplySymbol)
            {
                topoPoint.LayerIndex = aLayerID;
                topoPoint.ColorIndex = aPointColor;
                topoPoint.PointSymbol = aPointSymbol;
                topoPoint.SymbolSize = aSymbolSize;
            }
            // The RTCM 3.1 data is attached before SaveWithSound so that it is included in the
            // saved record. The in-memory insert follows the database save.
            topoPoint.SetRTCM31(session.LocalizationService);
            topoPoint.SaveWithSound(session.FieldDB);
            session.LineProcessor.TopoPoints.Insert(ResourceIds.GetInt(246557), topoPoint);

            //save measure
            int aEpochsCount;
            GPSFixQuality localQuality;
            Int16 aSatCountGPS;
            Int16 aSatCountGLS;
            Int16 aSatCountBDU;
            Int16 aSatCountGAL;
            float aHRMS;
            float aVRMS;
            float aReserved1;
            float aReserved2;
            float aHDOP;
            float aPDOP;
            float aVDOP;
            float aGDOP;
            DateTime aUTCDateTimeBegin;
            DateTime aUTCDateTimeEnd;
            double aUTCLatitude;
            double aUTCLongitude;
            // Collects epoch count, fix quality, satellite counts per constellation, RMS, DOP
            // values and the UTC time span of the measurement. The reserved values and the UTC
            // latitude and longitude are not used afterwards.
            gpsReceiver.GPSData.MeasureQuality(out aEpochsCount, out localQuality, out aSatCountGPS, out aSatCountGLS, out aSatCountBDU, out aSatCountGAL, out aHRMS, out aVRMS, out aReserved1, out aReserved2, out aUTCLatitude, out aUTCLongitude, out aHDOP, out aPDOP, out aVDOP, out aGDOP, out aUTCDateTimeBegin, out aUTCDateTimeEnd);
            string aBaseName;
            bool aIsRTK;
            GPSPosition aBaseGPSPosition;
            // Returns the base station's name, whether the fix is RTK, and the base position
            // reported by the receiver.
            gpsReceiver.GetBaseData(out aBaseName, out aIsRTK, out aBaseGPSPosition);
            FieldbookMeasureGPS measure = new FieldbookMeasureGPS();
            measure.LayerIndex = session.ProjectFile.LayerMeasures;
            // This is a fallback base antenna height. It is overwritten when the radio base
            // matches the stored profile position, or when a cached base is reused.
            measure.BaseAntennaHeight = ResourceIds.GetSingle(246561);
            measure.BaseName = aBaseName;
            bool lBaseXYZData;
            TTopoPoint lBasePoint;
            // Base position, local base XYZ and base ID are filled only for RTK fixes. For other
            // fixes only BaseName and the fallback antenna height are set.
            if (aIsRTK)
            {
                // With a radio link and a valid stored profile position at the same 2D location as
                // the base, the stored height replaces the reported base height. The stored
                // antenna height is used instead of the fallback and is also cached in
                // bearingDelta.
                if (gpsReceiver.GPSProfile.RTKSettings.IsRadio() && session.SurfaceStore.ProfilePosition.ValidPosition())
                {
                    if (session.SurfaceStore.ProfilePosition.SamePosition2D(aBaseGPSPosition))
                    {
                        aBaseGPSPosition.Height = session.SurfaceStore.ProfilePosition.Height;
                        measure.BaseAntennaHeight = session.SurfaceStore.AntennaHeight;
                        bearingDelta = session.SurfaceStore.AntennaHeight;
                    }
                }
                measure.BaseGPSPos = aBaseGPSPosition;
                // With a localization assigned, Forward projects the base latitude, longitude and
                // height straight into measure.BasePos. Its return value says whether local XYZ is
                // valid.
                if (session.LocalizationService.IsAssigned())
                {
                    lBaseXYZData = session.LocalizationService.Forward(aBaseGPSPosition.Latitude, aBaseGPSPosition.Longitude, aBaseGPSPosition.Height, out measure.BasePos.X, out measure.BasePos.Y, out measure.BasePos.Z);
                }
                else
                {
                    lBaseXYZData = ResourceIds.GetInt(246565) != 0;
                }
                // This is a cache hit: the same base as the previous save reuses the stored base
                // ID and antenna height without a point lookup. For example, two saves in a row on
                // base "B1" search or create the point only on the first save.
                if (basePointName == aBaseName)
                {
                    measure.BaseID = sampleCount;
                    measure.BaseAntennaHeight = bearingDelta;
                }
                else
                {
                    basePointName = aBaseName;
                    // The base point is looked up by name with two flags read from ResourceIds. If
                    // it is not found, a new base point is built from the base GPS data, saved and
                    // inserted into TopoPoints.
                    if (!session.LineProcessor.FindPointByName(basePointName, ResourceIds.GetInt(246569) != 0, ResourceIds.GetInt(246573) != 0, out lBasePoint))
                    {
                        lBasePoint = new TTopoPoint();
                        lBasePoint.GPSData = ResourceIds.GetInt(246577) != 0;
                        lBasePoint.PointGPSPosition = aBaseGPSPosition;
                        lBasePoint.RTCM31Point = session.LocalizationService.CurrentBasePoint;
                        lBasePoint.PointName = basePointName;
                        lBasePoint.XYZData = lBaseXYZData;
                        if (lBaseXYZData)
                        {
                            // BasePos here is the output of Forward, so local coordinates are
                            // stored only when that projection succeeded.
                            lBasePoint.PointPosition = measure.BasePos;
                        }
                        lBasePoint.PointType = (TPointType)ResourceIds.GetInt(246581);
                        lBasePoint.SaveWithSound(session.FieldDB);
                        session.LineProcessor.TopoPoints.Insert(ResourceIds.GetInt(246585), lBasePoint);
                    }
                    // The base point's DataFlags value serves as the measurement's BaseID. It is
                    // also cached with the antenna height for the next save on the same base.
                    measure.BaseID = lBasePoint.DataFlags;
                    sampleCount = lBasePoint.DataFlags;
                    bearingDelta = measure.BaseAntennaHeight;
                }
            }
            // The point identity and positions are copied from topoPoint, so a name produced by
            // BuildStoreInfo also reaches the measurement.
            measure.PointName = topoPoint.PointName;
            measure.PointCode = topoPoint.PointCode;
            measure.PointDesc = topoPoint.PointDesc;
            measure.PointGPSPos = topoPoint.PointGPSPosition;
            measure.PointPos = topoPoint.PointPosition;
            if (topoPoint != null)
            {
                // DataFlags is read only after SaveWithSound has run on topoPoint, and it becomes
                // the measurement's PointID.
                measure.PointID = topoPoint.DataFlags;
            }
            // The receiver's antenna height is narrowed to float for storage.
            measure.RoverAntennaHeight = (float)gpsReceiver.GPSData.AntennaHeight;
            // The covariance terms come from fixed ResourceIds values, not from the receiver's
            // quality data.
            measure.CovXX = ResourceIds.GetDouble(246589);
            measure.CovXY = ResourceIds.GetDouble(246597);
            measure.CovXZ = ResourceIds.GetDouble(246605);
            measure.CovYY = ResourceIds.GetDouble(246613);
            measure.CovYZ = ResourceIds.GetDouble(246621);
            measure.CovZZ = ResourceIds.GetDouble(246629);
            measure.HDOP = aHDOP;
            measure.VDOP = aVDOP;
            measure.PDOP = aPDOP;
            measure.GDOP = aGDOP;
            measure.HRMS = aHRMS;
            measure.VRMS = aVRMS;
            measure.Quality = localQuality;
            measure.SatCountGPS = aSatCountGPS;
            measure.SatCountGLS = aSatCountGLS;
            measure.SatCountBDU = aSatCountBDU;
            measure.SatCountGAL = aSatCountGAL;
            // State starts from a base value. A bit is then OR-ed in when a local position exists.
            measure.State = (MeasureGPSState)ResourceIds.GetInt(246637);
            measure.SetRTCM31(session.LocalizationService);
            measure.RTKExtraSafe = gpsReceiver.GPSProfile.RTKSettings.UseRTKExtraSafe;
            measure.AntennaTilt = gpsReceiver.GPSData.AntennaTilt;
            if (hasPosition)
            {
                measure.State = (MeasureGPSState)((int)measure.State | ResourceIds.GetInt(246641));
            }
            // A second state bit is added only when the base name is longer than a threshold and
            // the base latitude or longitude differs from a reference value.
            if (measure.BaseName.Length > ResourceIds.GetInt(246645))
            {
                if (measure.BaseGPSPos.Latitude != ResourceIds.GetDouble(246649) || measure.BaseGPSPos.Longitude != ResourceIds.GetDouble(246657))
                {
                    measure.State = (MeasureGPSState)((int)measure.State | ResourceIds.GetInt(246665));
                }
            }
            measure.EpochsCount = aEpochsCount;
            measure.UTCDateTimeBegin = aUTCDateTimeBegin;
            measure.UTCDateTimeEnd = aUTCDateTimeEnd;
            // The instrument ID comes from the receiver profile viewed as an InstrumentProfile and
            // is narrowed to short.
            measure.GPSModelID = (short)((InstrumentProfile)gpsReceiver.GPSProfile).IDInstrument;
            measure.AntennaModelID = (short)ResourceIds.GetInt(246669);
            // The measurement is saved to the field database first and then added to the in-memory
            // fieldbook at a fixed index.
            measure.Save(session.FieldDB);
            session.LineProcessor.Fieldbook.Insert(ResourceIds.GetInt(246673), measure);

            // The saved name is recorded as the last stakeout point name in the formatting
            // settings.
            session.Formatting.Stakeout.LastPointName = topoPoint.PointName;
            //save stakeout report point
            StakeoutData report = new StakeoutData();
            // The report branches on stakeoutMode. In three of the branches ReportDataType is
            // further chosen by stakeoutType; when no type matches, it keeps its StakeoutData
            // default while the staked and target fields are still written.
            if ((int)stakeoutMode == ResourceIds.GetInt(246677))
            {
                if ((int)stakeoutType == ResourceIds.GetInt(246681))
                {
                    report.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(246685);
                }
                else if ((int)stakeoutType == ResourceIds.GetInt(246689))
                {
                    report.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(246693);
                }
                else if ((int)stakeoutType == ResourceIds.GetInt(246697))
                {
                    report.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(246701);
                }
                report.StakedPoint = topoPoint.PointName;
                report.StakedPosition = topoPoint.PointPosition;
                report.StakedOffset = axisOffset;
                report.StakedStation = heightValue.Value;
                report.TargetPosition = currentPosition2;
                report.TargetStation = fieldOne;
                report.TargetOffset = fieldTwo;
            }
            else if ((int)stakeoutMode == ResourceIds.GetInt(246705))
            {
                report.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(246709);
                report.StakedPoint = topoPoint.PointName;
                report.StakedPosition = topoPoint.PointPosition;
                report.StakedOffset = axisOffset;
                report.StakedStation = heightValue.Value;
                report.StakedSlope = slopeDelta.Value;
                report.TargetPosition = currentPosition2;
                report.TargetStation = fieldOne;
                report.TargetOffset = fieldTwo;
                // The target slope is chosen by the sign side of the staked slope. If slopeDelta
                // is above the threshold, leftOffset is used; otherwise lowerBound is used.
                if (slopeDelta.Value > ResourceIds.GetDouble(246713))
                {
                    report.TargetSlope = leftOffset;
                }
                else
                {
                    report.TargetSlope = lowerBound;
                }
            }
            else if ((int)stakeoutMode == ResourceIds.GetInt(246721))
            {
                if ((int)stakeoutType == ResourceIds.GetInt(246725))
                {
                    report.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(246729);
                }
                else if ((int)stakeoutType == ResourceIds.GetInt(246733))
                {
                    report.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(246737);
                }
                else if ((int)stakeoutType == ResourceIds.GetInt(246741))
                {
                    report.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(246745);
                }
                report.StakedPoint = topoPoint.PointName;
                report.StakedPosition = topoPoint.PointPosition;
                report.StakedOffset = axisOffset;
                report.StakedStation = heightValue.Value;
                report.TargetPosition = currentPosition2;
                report.TargetStation = fieldOne;
                report.TargetOffset = fieldTwo;
            }
            else if ((int)stakeoutMode == ResourceIds.GetInt(246749))
            {
                report.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(246753);
                report.StakedPoint = topoPoint.PointName;
                report.StakedPosition = topoPoint.PointPosition;
                report.StakedOffset = axisOffset;
                report.StakedStation = heightValue.Value;
                report.StakedSlope = slopeDelta.Value;
                report.TargetPosition = currentPosition2;
                report.TargetStation = fieldOne;
                report.TargetOffset = fieldTwo;
                if (slopeDelta.Value > ResourceIds.GetDouble(246757))
                {
                    report.TargetSlope = leftOffset;
                }
                else
                {
                    report.TargetSlope = lowerBound;
                }
            }
            else if ((int)stakeoutMode == ResourceIds.GetInt(246765))
            {
                report.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(246769);
                report.StakedPoint = topoPoint.PointName;
                report.StakedPosition = topoPoint.PointPosition;
                report.StakedOffset = axisOffset;
                report.StakedStation = heightValue.Value;
                report.TargetPosition = currentPosition2;
                report.TargetStation = fieldOne;
                report.TargetOffset = fieldTwo;
                // In this mode the report is saved under the road axis record ID rather than the
                // default ID.
                lReportID = roadAxis.RecordId;
            }
            else if ((int)stakeoutMode == ResourceIds.GetInt(246773))
            {
                report.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(246777);
                report.StakedPoint = topoPoint.PointName;
                report.StakedPosition = topoPoint.PointPosition;
                report.StakedOffset = axisOffset;
                report.StakedStation = heightValue.Value;
                report.TargetPosition = currentPosition2;
                report.TargetStation = fieldOne;
                report.TargetOffset = fieldTwo;
                report.StakedSlope = slopeDelta.Value;
                if (slopeDelta.Value > ResourceIds.GetDouble(246781))
                {
                    report.TargetSlope = leftOffset;
                }
                else
                {
                    report.TargetSlope = lowerBound;
                }
                // As in the previous road mode, the report ID is taken from roadAxis.RecordId.
                lReportID = roadAxis.RecordId;
            }
            else
            {
                if ((int)stakeoutType == ResourceIds.GetInt(246789))
                {
                    report.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(246793);
                }
                else if ((int)stakeoutType == ResourceIds.GetInt(246797))
                {
                    report.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(246801);
                }
                else if ((int)stakeoutType == ResourceIds.GetInt(246805))
                {
                    report.ReportDataType = (StakeoutDataType)ResourceIds.GetInt(246809);
                }
                report.StakedPoint = topoPoint.PointName;
                report.StakedPosition = topoPoint.PointPosition;
                // In the fallback mode the staked offset is targetDistance rather than axisOffset, and
                // no target station or offset is written.
                report.StakedOffset = targetDistance;
                report.StakedStation = heightValue.Value;
                report.TargetPosition = currentPosition2;
            }
            // lReportID is either the default or a road axis record ID, depending on the branch
            // taken above.
            report.Save(session.FieldDB, lReportID);
            session.LineProcessor.StakeoutReport.Insert(ResourceIds.GetInt(246813), report);

            // hasFix is reset after every save.
            hasFix = ResourceIds.GetInt(246817) != 0;
            // In these two modes a save ends the screen. The activity returns a result code and
            // finishes, and no further stakeout is done in it.
            if ((int)stakeoutMode == ResourceIds.GetInt(246821) || (int)stakeoutMode == ResourceIds.GetInt(246825))
            {
                SetResult((Result)ResourceIds.GetInt(246829));
                this.Finish();
            }
        }

        /// <summary>
        /// Each button gesture passes the matching action value from the sender's stakeout action
        /// set to RunStakeoutAction.
        /// </summary>
        void OnStakeoutClick(XDoButton Sender)
        {
            RunStakeoutAction(Sender.GPS_StakeoutActions.Click);
        }

        void OnStakeoutDoubleClick(XDoButton Sender)
        {
            RunStakeoutAction(Sender.GPS_StakeoutActions.DoubleClick);
        }

        void OnStakeoutHold(XDoButton Sender)
        {
            RunStakeoutAction(Sender.GPS_StakeoutActions.Hold);
        }

        /// <summary>
        /// The action step and this activity are packed into a StakeoutActionState, whose Run is
        /// posted through RunOnUiThread. This makes the action execute on the UI thread even when
        /// the button event arrives on another thread.
        /// </summary>
        private void RunStakeoutAction(int Click)
        {
            StakeoutActionState state = new StakeoutActionState();
            state.step = Click;
            state.activity = this;
            RunOnUiThread(new Action(state.Run));
        }

        /// <summary>
        /// Runs on each update tick. Coordinate and stakeout panels refresh only while isOffsetMode
        /// is set; the bubble and the receiver keep-alive run on every call.
        /// </summary>
        private void UpdateGpsReading()
        {
            if (isOffsetMode)
            {
                gpsPanel.Update();
                MIRITIA.Core.GPSPosition lGPSPosition;
                MIRITIA.Core.XYZPoint lXYZPosition = default(MIRITIA.Core.XYZPoint);
                bool lXYZData;
                // lXYZData is replaced by one of two ResourceIds values. Which one depends on
                // whether GetPosition succeeded and also reported local coordinates.
                if (gpsReceiver.GPSData.GetPosition(out lGPSPosition, out lXYZData, out lXYZPosition) && lXYZData)
                {
                    lXYZData = ResourceIds.GetInt(246833) != 0;
                }
                else
                {
                    lXYZData = ResourceIds.GetInt(246837) != 0;
                }
                // With coordinates, the coordinates panel, the stakeout display and gpsHandler all
                // receive the same position and heading. The heading is the receiver direction
                // plus the gyro vertical offset angle.
                if (lXYZData)
                {
                    if (elapsedInterval == 0)
                    {
                        // The project extent check runs only when elapsedInterval is zero, so the
                        // warning is not re-evaluated on every tick.
                        coordsPanel.CoordinatesWarning = (session.IsInZone(lXYZPosition) ? 1 : 0) == ResourceIds.GetInt(246841);
                    }
                    // Once elapsedInterval passes the start value it grows by the timer interval each
                    // tick and is reset to a fixed value when it reaches the limit.
                    if (elapsedInterval >= ResourceIds.GetInt(246845))
                    {
                        elapsedInterval += (int)updateTimer.Interval;
                        if (elapsedInterval >= ResourceIds.GetInt(246849))
                        {
                            elapsedInterval = ResourceIds.GetInt(246853);
                        }
                    }
                    coordsPanel.Update(lGPSPosition, lXYZData, lXYZPosition);
                    UpdateStakeoutDisplay(lGPSPosition.Latitude, lGPSPosition.Longitude, lGPSPosition.Height, lXYZData, lXYZPosition.X, lXYZPosition.Y, lXYZPosition.Z, gpsReceiver.GPSData.Direction + session.LocalizationService.GyroVerticalOffsetAngle);
                    gpsHandler.Invoke(lGPSPosition, lXYZData, lXYZPosition, gpsReceiver.GPSData.Direction + session.LocalizationService.GyroVerticalOffsetAngle);
                }
                else
                {
                    // Without coordinates, the GPS overlay is hidden and the coordinate and
                    // stakeout panels are cleared.
                    hideGpsHandler.Invoke();
                    coordsPanel.NoCoords();
                    ResetPanels();
                }
            }
            // The tilt bubble updates only when its view exists and the electronic bubble check is
            // enabled. The view receives both the validity flag and whether the tilt is within
            // bounds.
            if (bubbleView != null)
            {
                if (session.SurveySettings2.CheckEBubble)
                {
                    float lLeftRight;
                    float lUpDown;
                    float lTiltAngle;
                    bool lInBubleBound;
                    bool lBubleStatusValid = gpsReceiver.GPSData.BubblePosition.GetCurrentBubblePosition(out lLeftRight, out lUpDown, out lTiltAngle, out lInBubleBound);
                    bubbleView.Update(lBubleStatusValid, lLeftRight, lUpDown, lTiltAngle, lInBubleBound);
                }
            }
            // KeepAlive is called on every tick, whether or not offset mode is active.
            gpsReceiver.KeepAlive();
            // The flag is recomputed from its own current value compared with a ResourceIds value.
            // The result decides whether the next tick takes the coordinate branch.
            isOffsetMode = (isOffsetMode ? 1 : 0) == ResourceIds.GetInt(246869);
        }
    }
}
