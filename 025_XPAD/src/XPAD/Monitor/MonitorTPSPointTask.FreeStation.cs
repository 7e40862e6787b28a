/*
 * Fits a 3D transformation between the computed total-station coordinates of each fieldbook
 * measurement and the stored coordinates of its reference point, then uses that fit to judge a
 * free-station setup. Reference positions are first looked up into PointAux2 and measured
 * coordinates are computed into PointPos. Both feed two PositionEstimator objects, one for each
 * direction. The forward fit's parameters are written to the shared monitor object, and so are the
 * reverse fit's when it solves. The per-axis spread of residuals against PointAux1 is reported,
 * and the horizontal spreads and the shift of the configured station are checked against the TPS
 * distance tolerance, with failures logged as report errors.
 */
using Android.OS;
using MIRITIA.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Surveying;

using Java.Lang;
using MIRITIA.Monitor;

namespace XPAD.Monitor
{
    public partial class MonitorTPSPointTask : AsyncTask<Java.Lang.String, int, bool>
    {

        /// <summary>
        /// Returns true once the forward fit solves, even if tolerance errors were logged. False
        /// means that fit failed and no residuals were reported. Neither out value is assigned
        /// after being set to zero, so callers always get 0 for deltaZ and tpCoord_Z.
        /// </summary>
        private bool ComputeFreeStationDeviations(out double deltaZ, out double tpCoord_Z)
        {

            bool res = false;

            var rep_log_type = ReportLogType.Information;

            monitor.AddReportMessage(rep_log_type, MIRITIA.Monitor.MonitorTPS.strList[(int)MIRITIA.Monitor.MonitorTPS.Fields.GET_TPS_COORD_E00]);

            XDouble rms_x, rms_y, rms_z;
            rms_x = new XDouble();
            rms_y = new XDouble();
            rms_z = new XDouble();


            // CurrStationPos is replaced by a fresh point holding the configured station, so the
            // station check below starts from TpsConfig values and not from whatever the monitor
            // held before.
            monitor.CurrStationPos = new MIRITIA.Core.XYZPoint();
            monitor.CurrStationPos.X = document.TpsConfig.StationPos.X;
            monitor.CurrStationPos.Y = document.TpsConfig.StationPos.Y;
            monitor.CurrStationPos.Z.IsValue = document.TpsConfig.StationPos.Z.IsValue;
            monitor.CurrStationPos.Z.Value = document.TpsConfig.StationPos.Z.Value;

            deltaZ = 0;
            tpCoord_Z = 0.0;

            rms_x.Reset();
            rms_y.Reset();
            rms_z.Reset();

            XDouble scaleFactor = document.SurveyConfig.ScaleFactor;
            XDouble avgHeigth = document.SurveyConfig.AverageElevation;

            // transInv maps measured coordinates onto reference coordinates and transSt maps the
            // other way. Both receive the same point pairs with source and target swapped.
            PositionEstimator transInv = new PositionEstimator();
            transInv.Init2();
            PositionEstimator transSt = new PositionEstimator();
            transSt.Init2();


            MIRITIA.Core.XYZPoint destpt;

            XPAD.Survey.TTopoPoint myTP;



            int kk = 0;
            // Every row's PointAux2 is filled from the reference point with the same PointID
            // before any fitting starts, because the next loop reads it as the target of each
            // observation.
            while (kk < fieldbookMeasures.Count)
            {
                FieldbookMeasureTPS MRow = fieldbookMeasures[kk];
                int rc = document.Survey.FindReferencePointByID(MRow.PointID, out myTP, false);
                MRow.PointAux2 = myTP.PointPosition;

                kk++;
            }


            for (int k = 0; k < fieldbookMeasures.Count; k++)
            {

                FieldbookMeasureTPS MRow = fieldbookMeasures[k];

                destpt = MRow.PointAux2;
                // Only rows whose coordinate computation succeeds contribute to the fits.
                // Observation ids are 1-based row positions, so the third row is id 3 even when
                // earlier rows were skipped.
                if (MRow.CalcCoordinate(avgHeigth, scaleFactor))
                {
                    transInv.AddObservation(k + 1, MRow.PointPos.X, MRow.PointPos.Y, MRow.PointPos.Z.Value, destpt.X, destpt.Y, destpt.Z.Value);
                    transSt.AddObservation(k + 1, destpt.X, destpt.Y, destpt.Z.Value, MRow.PointPos.X, MRow.PointPos.Y, MRow.PointPos.Z.Value);

                }
                MRow.PointAux2 = destpt;

            }


            // A Solve result of 0 is treated as success. kk is reused here only to receive Solve's
            // out value, and the flag is a resource integer tested for nonzero.
            if (transInv.Solve(ResourceIds.GetInt(325941) != 0, out kk) == 0)
            {
                // The forward translation, rotations and scale are stored on the monitor in the
                // FreeStation3D fields.
                transInv.GetTransform(out monitor.FreeStation3Ddelta.X, out monitor.FreeStation3Ddelta.Y, out monitor.FreeStation3Ddelta.Z.Value, out monitor.FreeStation3Drot.X, out monitor.FreeStation3Drot.Y, out monitor.FreeStation3Drot.Z.Value, out monitor.FreeStation3Dscale);

                // The reverse fit is attempted only after the forward one succeeds. If it fails,
                // the Inv fields are left as they were and the return value is not affected.
                if (transSt.Solve(ResourceIds.GetInt(325945) != 0, out kk) == 0)
                {
                    transSt.GetTransform(out monitor.FreeStation3DInvdelta.X, out monitor.FreeStation3DInvdelta.Y, out monitor.FreeStation3DInvdelta.Z.Value,
                        out monitor.FreeStation3DInvrot.X, out monitor.FreeStation3DInvrot.Y, out monitor.FreeStation3DInvrot.Z.Value, out monitor.FreeStation3DInvscale);

                }

                // Residuals are collected for every row, including rows left out of the fit, by
                // passing PointPos through the forward fit and subtracting PointAux1.
                List<double> difX = new List<double>();
                List<double> difY = new List<double>();
                List<double> difZ = new List<double>();

                MIRITIA.Core.XYZPoint actualptPerp;
                int p = 0;
                while (p < fieldbookMeasures.Count)
                {
                    FieldbookMeasureTPS row = fieldbookMeasures[p];

                    actualptPerp = row.PointPos;
                    transInv.ApplyTransform(ref actualptPerp.X, ref actualptPerp.Y, ref actualptPerp.Z.Value);
                    difX.Add(actualptPerp.X - row.PointAux1.X);
                    difY.Add(actualptPerp.Y - row.PointAux1.Y);
                    difZ.Add(actualptPerp.Z.Value - row.PointAux1.Z.Value);
                    p++;
                }




                // Each axis figure is the standard deviation of its residual list, so an offset
                // shared equally by all rows does not raise it.
                rms_x.Value = MIRITIA.Core.Maths.CalcStandardDeviation(difX);
                rms_x.IsValue = true;
                rms_y.Value = MIRITIA.Core.Maths.CalcStandardDeviation(difY);
                rms_y.IsValue = true;
                rms_z.Value = MIRITIA.Core.Maths.CalcStandardDeviation(difZ);
                rms_z.IsValue = true;


                // CoordOrderXY only decides whether the East or North line is written first.
                // Elevation always comes last, and each value is formatted in the document's
                // distance units.
                if (document.LineStore.CoordinateOptions.CoordOrderXY)
                {
                    monitor.AddReportMessage(rep_log_type, MonitorTPS.strList[(int)MonitorTPS.Fields.TPS_VER_RMS24] + MASConstants.nl +
                        document.LineStore.CoordinateOptions.EastName + StringTable.GetString2(5410) + MIRITIA.Core.Maths.DistanceToString(rms_x.Value, document.LineStore.DistanceUnits2.Distances, ResourceIds.GetInt(326001), ResourceIds.GetInt(326005) != 0) + MASConstants.nl +
                        MonitorTPS.strList[ResourceIds.GetInt(326017)] + MASConstants.nl +
                        document.LineStore.CoordinateOptions.NorthName + StringTable.GetString2(5410) + MIRITIA.Core.Maths.DistanceToString(rms_y.Value, document.LineStore.DistanceUnits2.Distances, ResourceIds.GetInt(326037), ResourceIds.GetInt(326041) != 0) + MASConstants.nl +
                        MonitorTPS.strList[ResourceIds.GetInt(326053)] + MASConstants.nl +
                         document.LineStore.CoordinateOptions.ElevName + StringTable.GetString2(5410) + MIRITIA.Core.Maths.DistanceToString(rms_z.Value, document.LineStore.DistanceUnits2.Distances, ResourceIds.GetInt(326073), ResourceIds.GetInt(326077) != 0));
                }
                else
                {
                    monitor.AddReportMessage(rep_log_type, MonitorTPS.strList[(int)MonitorTPS.Fields.TPS_VER_RMS24] + MASConstants.nl +
                        document.LineStore.CoordinateOptions.NorthName + StringTable.GetString2(5410) + MIRITIA.Core.Maths.DistanceToString(rms_y.Value, document.LineStore.DistanceUnits2.Distances, ResourceIds.GetInt(326113), ResourceIds.GetInt(326117) != 0) + MASConstants.nl +
                        MonitorTPS.strList[ResourceIds.GetInt(326129)] + MASConstants.nl +
                        document.LineStore.CoordinateOptions.EastName + StringTable.GetString2(5410) + MIRITIA.Core.Maths.DistanceToString(rms_x.Value, document.LineStore.DistanceUnits2.Distances, ResourceIds.GetInt(326149), ResourceIds.GetInt(326153) != 0) + MASConstants.nl +
                        MonitorTPS.strList[ResourceIds.GetInt(326165)] + MASConstants.nl +
                         document.LineStore.CoordinateOptions.ElevName + StringTable.GetString2(5410) + MIRITIA.Core.Maths.DistanceToString(rms_z.Value, document.LineStore.DistanceUnits2.Distances, ResourceIds.GetInt(326185), ResourceIds.GetInt(326189) != 0));
                }


                // Only the X and Y spreads are tested, so a large Z spread alone raises no error.
                // For example, with a tolerance of 0.010, rms_x 0.004 and rms_y 0.012 log the RMS
                // error and skip the station check.
                if ((rms_x.Value > monitor.MonitorSettings.TPSSettings.DistanceTolerance) || (rms_y.Value > monitor.MonitorSettings.TPSSettings.DistanceTolerance))
                {
                    monitor.AddReportMessage(ReportLogType.Error, monitor.CustomMessages.GetMessage(MonitorTPS.CUST_RMS_VER_MSG));
                }
                else
                {
                    // A copy of CurrStationPos, the configured station, is moved through the
                    // forward fit, so this horizontal distance is the shift of the station.
                    MIRITIA.Core.XYZPoint fittedStation = monitor.CurrStationPos;
                    transInv.ApplyTransform(ref fittedStation.X, ref fittedStation.Y, ref fittedStation.Z.Value);
                    // Distance2D ignores height. A station configured at (100.000, 200.000) and
                    // fitted to (100.003, 200.004) is 0.005 away, which passes a 0.010 tolerance.
                    double distanceToRefPoint = MIRITIA.Core.Maths.Distance2D(document.TpsConfig.StationPos.X, document.TpsConfig.StationPos.Y, fittedStation.X, fittedStation.Y);

                    if (distanceToRefPoint > monitor.MonitorSettings.TPSSettings.DistanceTolerance)
                    {
                        monitor.AddReportMessage(ReportLogType.Error, monitor.CustomMessages.GetMessage(MonitorTPS.CUST_DISTANCE_VER_MSG));
                    }

                }



                // Reached whenever the forward fit solved, so tolerance failures show up only in
                // the report log and not in the return value.
                res = true;
            }

            return res;
        }
    }
}
