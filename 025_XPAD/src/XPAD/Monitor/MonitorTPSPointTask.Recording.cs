/*
 * Records total-station monitoring shots for one point and then stores their averaged position.
 * Each RecordMeasurement call turns either a two-face (F1F2) reading pair or a single-face reading
 * into coordinates. It saves the result as a FieldbookMeasureTPS in the database and the survey
 * fieldbook. It adds valid shots to fieldbookMeasures and logs a warning when a shot moves beyond
 * tolerance from previousPoint. SaveAveragedResult then averages the positions gathered in
 * fieldbookMeasures into one FieldbookMeasureMonitorTPS, so it belongs after the RecordMeasurement
 * calls of a cycle. TryReachFace turns the telescope to a required face, retrying up to 100 times.
 */
using System;
using System.Threading;

using Android.OS;

using MIRITIA.Core;
using MIRITIA.Instruments.TPS;
using MIRITIA.Monitor;

using XPAD.Survey;
using Surveying;

namespace XPAD.Monitor
{
    public partial class MonitorTPSPointTask : AsyncTask<Java.Lang.String, int, bool>
    {

        #region Metodi di esecuzione del task

        private void RecordMeasurement()
        {
            // hAngle, vAngle and dVertDist are only filled in the F1F2 branch and are not read
            // afterwards; offsetDist, offsetOffs and ftVertDist feed the coordinate computation in
            // both branches.
            double offsetDist, offsetOffs, hAngle, vAngle;
            // The Value fields of these XDouble wrappers are passed directly as out targets to
            // ComputeAngleDifferences.
            XDouble ftVertDist = new XDouble(ResourceIds.GetDouble(327877), ResourceIds.GetInt(327885) != 0);
            XDouble dVertDist = new XDouble(ResourceIds.GetDouble(327889), ResourceIds.GetInt(327897) != 0);
            // In F1F2 mode the first-face readings (firstDistance, firstAngle, firstElevation) are
            // combined with the second-face readings (horizAngle2, measuredVA2, measuredSD2).
            if (monitor.MonitorSettings.TPSSettings.MeasureF1F2)
            {
                TraverseCalculator.ComputeAngleDifferences(
                    firstDistance,
                    firstAngle,
                    firstElevation.Value,
                    horizAngle2,

                    measuredVA2,
                    measuredSD2.Value,
                    out offsetDist,
                    out offsetOffs,
                    out ftVertDist.Value,
                    out hAngle,
                    out vAngle,
                    out dVertDist.Value);

            }
            else
            {
                // Without F1F2 the first-face readings are used as they are.
                offsetDist = firstDistance;
                offsetOffs = firstAngle;

                // The validity flag is forced on because the constructor flag may have left it
                // off.
                ftVertDist.IsValue = true;
                ftVertDist.Value = firstElevation.Value;
            }

            // isValid decides whether currPos is stored in the record, added to fieldbookMeasures
            // and checked against tolerance.
            bool isValid = TraverseCalculator.ComputeCurvePoint(
                  monitor.CurrStationPos, document.TpsConfig.InstrumHeight,
                  targetHeight, offsetDist, monitor.CorrectionAngle,
                  offsetOffs, ftVertDist.Value, ResourceIds.GetInt(327905) != 0,
                  document.SurveyConfig.AverageElevation, monitor.ScaleFactor, instrument.TPSProfile.TPSSettings.RefractionSfericity, out currPos);


            FieldbookMeasureTPS fb = new FieldbookMeasureTPS();

            fb.LayerIndex          = document.CadConfig.LayerMeasures;

            fb.AzimutCorr          = monitor.CorrectionAngle;
            fb.Refraction          = instrument.TPSProfile.TPSSettings.RefractionSfericity;

            fb.HorizAngle          = offsetDist;
            fb.VertAngle           = offsetOffs;

            fb.SlopeDist           = ftVertDist;
            fb.InstrumentHeight    = document.TpsConfig.InstrumHeight;
            fb.StationID           = document.TpsConfig.StationID;
            fb.StationName         = document.TpsConfig.StationName;
            fb.StationPos          = monitor.CurrStationPos;

            fb.PointName            = pointRecord.PointName;
            if (pointRecord!=null) fb.PointID = pointRecord.DataFlags;
            
            // The monitoring session id is stored as the point code, tying each shot to its
            // session.
            fb.PointCode = monitor.IDSession.ToString();
            fb.PointDesc = "";
            // An invalid computation still produces a saved record, with an empty position.
            if (isValid)
                fb.PointPos = currPos;
            else
                fb.PointPos = new XYZPoint();

            fb.PrismHeight = targetHeight;

            fb.PointAux1 = new XYZPoint();
            fb.PointAux2 = new XYZPoint();

            fb.ReflectorType = instrument.TPSProfile.TPSSettings.ReflectorType;

            if (monitor.MonitorSettings.TPSSettings.MeasureF1F2)
                fb.MeasureMode = TPSMeasureMode.F1F2;
            else
                fb.MeasureMode = TPSMeasureMode.DH;

            // The raw readings of both faces are stored only in F1F2 mode, alongside the reduced
            // values set above.
            if (monitor.MonitorSettings.TPSSettings.MeasureF1F2)
            {
                fb.OffsetDistance   = firstDistance;
                fb.OffsetOffset     = firstAngle;
                fb.OffsetVertical   = firstElevation.Value;
                fb.HorizAngle2      = horizAngle2;
                fb.VertAngle2       = measuredVA2;
                fb.SlopeDist2       = measuredSD2.Value;
            }

            fb.TPSModelID = (short)instrument.TPSProfile.IDInstrument;
            fb.TargetModelID = (short)TPSUtilities.GetPrismType(instrument.TPSProfile);
            fb.PrismConstant = TPSUtilities.TargetConstant(instrument);
            fb.PrismAimMode = TPSUtilities.PrismAimMode(instrument);

            // The PPM term is derived from refraction, average elevation and the survey scale
            // factor. Note that ComputeCurvePoint used monitor.ScaleFactor instead.
            fb.PPM = TraverseCalculator.ComputeGradeTerm(
                ResourceIds.GetInt(327917) != 0,
                instrument.TPSProfile.TPSSettings.RefractionSfericity,
                document.SurveyConfig.AverageElevation,
                document.SurveyConfig.ScaleFactor);

            // The record is saved to the database before being inserted into the in-memory survey
            // fieldbook.
            fb.Save(document.Database);

            document.Survey.Fieldbook.Insert(ResourceIds.GetInt(327921), fb);

            // Only valid shots enter fieldbookMeasures, so SaveAveragedResult never averages empty
            // positions.
            if (isValid)
            {
                fieldbookMeasures.Add(fb);

                // The differences are taken from previousPoint. The Z values are read without
                // checking their IsValue flags.
                double dx = currPos.X - previousPoint.X;
                double dy = currPos.Y - previousPoint.Y;
                double dz = currPos.Z.Value - previousPoint.Z.Value;

                bool dxToll = false;
                bool dyToll = false;
                bool dzToll = false;

                // Tolerances come from the point record when it enables its own, otherwise from
                // the global monitor settings. Example: with a tolerance of 0.005 and dx = 0.007,
                // dxToll is false and a warning follows.
                if (pointRecord.AutoMeasuring_UseTolerance)
                {
                    dxToll = (Math.Abs(dx) <= pointRecord.DistanceTolerance) == true;
                    dyToll = (Math.Abs(dy) <= pointRecord.DistanceTolerance) == true;
                    dzToll = (Math.Abs(dz) <= pointRecord.ElevationTolerance) == true;
                }
                else
                {
                    dxToll = (Math.Abs(dx) <= MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.DistanceTolerance);
                    dyToll = (Math.Abs(dy) <= MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.DistanceTolerance);
                    dzToll = (Math.Abs(dz) <= MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.ElevationTolerance);
                }

                // A single axis out of tolerance is enough to log the warning.
                if (!(dxToll && dyToll && dzToll))
                {
                    // The message lists east before north when coordinates are ordered XY.
                    if (document.LineStore.CoordinateOptions.CoordOrderXY)
                    {
                        monitor.AddReportMessage(ReportLogType.Warning2, string.Concat(
                            StringTable.GetString2(470),
                            caption, 
                            StringTable.GetString2(473), 
                            monitor.CustomMessages.GetMessage(ResourceIds.GetInt(327985)), 
                            StringTable.GetString2(435),
                            pointRecord.PointName,
                            StringTable.GetString2(435),
                           document.LineStore.CoordinateOptions.EastName,
                           StringTable.GetString2(5410),
                           document.LineStore.FormatName(dx),
                           StringTable.GetString2(435),
                           document.LineStore.CoordinateOptions.NorthName,
                           StringTable.GetString2(5410),
                           document.LineStore.FormatName(dy),
                           StringTable.GetString2(435),
                           document.LineStore.CoordinateOptions.ElevName,
                           StringTable.GetString2(5410),
                           document.LineStore.FormatName(dz)));
                    }
                    else
                    {
                        // The same warning with north listed before east, each label paired with
                        // its own difference.
                        monitor.AddReportMessage(ReportLogType.Warning2, string.Concat(
                            StringTable.GetString2(470),
                            caption,
                            StringTable.GetString2(473),
                            monitor.CustomMessages.GetMessage(ResourceIds.GetInt(328069)),
                            StringTable.GetString2(435),
                            pointRecord.PointName,
                            StringTable.GetString2(435),
                            document.LineStore.CoordinateOptions.NorthName,
                           StringTable.GetString2(5410),
                           document.LineStore.FormatName(dy),
                           StringTable.GetString2(435),
                           document.LineStore.CoordinateOptions.EastName,
                           StringTable.GetString2(5410),
                           document.LineStore.FormatName(dx),
                           StringTable.GetString2(435),
                           document.LineStore.CoordinateOptions.ElevName,
                           StringTable.GetString2(5410),
                           document.LineStore.FormatName(dz)));
                    }
                }
            }
        }

        /// <summary>
        /// Builds one monitoring record whose position is the mean of the positions of the valid
        /// shots in fieldbookMeasures.
        /// </summary>
        private void SaveAveragedResult()
        {
            FieldbookMeasureMonitorTPS fb = new FieldbookMeasureMonitorTPS();

            fb.PointID = pointRecord.DataFlags;

            // The positions are summed onto the new record's PointPos. Z is marked valid on each
            // pass, so it stays unmarked when the list is empty.
            for (int ii = 0; ii < fieldbookMeasures.Count; ii += 1)
            {
                fb.PointPos.X = fb.PointPos.X + fieldbookMeasures[ii].PointPos.X;
                fb.PointPos.Y = fb.PointPos.Y + fieldbookMeasures[ii].PointPos.Y;
                fb.PointPos.Z.Value = fb.PointPos.Z.Value + fieldbookMeasures[ii].PointPos.Z.Value;
                fb.PointPos.Z.IsValue = true;
            }
            // Division is skipped for an empty list to avoid dividing by zero. Example: X values
            // 10.0, 10.2 and 10.4 sum to 30.6, which gives 10.2.
            if (fieldbookMeasures.Count > 0)
            {
                fb.PointPos.X = fb.PointPos.X / fieldbookMeasures.Count;
                fb.PointPos.Y = fb.PointPos.Y / fieldbookMeasures.Count;
                fb.PointPos.Z.Value = fb.PointPos.Z.Value / fieldbookMeasures.Count;
            }

            fb.IDSession = monitor.IDSession;
            // IsCalculate tells readers whether the position is a real average or was left
            // uncomputed.
            fb.IsCalculate = fieldbookMeasures.Count > 0;
            fb.StationName = document.TpsConfig.StationName;
            fb.StationPos = monitor.CurrStationPos;

            fb.Save(document.Database);

            document.Survey.Fieldbook.Insert(ResourceIds.GetInt(328149), fb);

        }

        #endregion

        #region Metodi di supporto

        /// <summary>
        /// Metodo per ruotare il cannocchiale sulla faccia richiesta.
        /// Restituisce 'false' in caso di problemi in 'instrument.ChangeFace()'
        /// o quando la faccia non è quella richista.
        /// </summary>
        private bool TryReachFace(int face_index)
        {
            // An abort request or a missing instrument returns true, so the caller is not told the
            // face change failed.
            if(abortRequested || instrument==null)
                return true;

            bool face_ok = false;

            // The telescope is rotated only when the current face differs from the requested one.
            bool f2_rotate_ok = (instrument.GetCurrentFace() != face_index);
          
            if (f2_rotate_ok)
            {
                // The loop makes at most 100 attempts and stops as soon as the face matches.
                for (int ii = 0; (!face_ok && ii < 100); ii += 1)
                {
                    // An abort during rotation also ends with true.
                    if (abortRequested  || isAbortRequested)
                    {
                        face_ok = true;
                        break;
                    }
                    // After a successful ChangeFace the code waits one second and takes a reading
                    // before rechecking the face. A failed ChangeFace is retried at once, without
                    // waiting.
                    if (instrument.ChangeFace())
                    {
                        Thread.Sleep(1000);

                        double t1, t2;
                        XDouble t3;
                        bool rd = instrument.ReadTPSData(false, false, out t1, out t2, out t3);

                        face_ok = instrument.GetCurrentFace() == face_index;
                    }
                }
            }
            else
                face_ok = true;

            // False only when 100 attempts pass without the face reaching face_index.
            return face_ok;
        }

        #endregion

    }
}
