/*
 * Checks whether a total station has stayed where it was set up. It refits the station's plan
 * position from the current round of fieldbook measurements to known reference points and reports
 * how far it moved. RunMonitorCheck drives the whole check: it seeds the monitor's working station
 * position from the configured one and lets SolveStationFit run a network adjustment for the plan
 * coordinates. It then derives a mean orientation error, heights through CalculateHeights and a
 * mean distance ratio. Results go to the monitor's report log, and the shared
 * monitor.CurrStationPos holds the refitted station afterwards.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;
using MIRITIA.Core;
using Android.Views;
using Android.Widget;
using Java.Lang;
using MIRITIA.Instruments.TPS;
using Surveying;
using XPAD.Survey;
using ReportLogType = MIRITIA.Monitor.ReportLogType;
using MonitorTPS = MIRITIA.Monitor.MonitorTPS;

namespace XPAD.Monitor
{
    public partial class MonitorTPSPointTask : AsyncTask<Java.Lang.String, int, bool>
    {
        /// <summary>
        /// Returns the result of CalculateHeights, so it returns false whenever the plan fit fails
        /// or the height step reports no change. angleError is filled whenever the fit succeeds,
        /// while distanceError stays 0 unless both tolerance checks below pass.
        /// </summary>
        bool RunMonitorCheck(out double distanceError, out double angleError)
        {
            monitor.AddReportMessage(ReportLogType.Information, MIRITIA.Monitor.MonitorTPS.strList[32]);
            bool isChanged = false;
            XDouble eastDeviation = new XDouble();
            XDouble northDeviation = new XDouble();
            XDouble elevationDeviation = new XDouble();

            // A fresh point is built and filled value by value so that the fit, which writes X and
            // Y by reference, changes only the monitor's working position and leaves the
            // configured StationPos intact for the later displacement check.
            monitor.CurrStationPos = new XYZPoint();
            monitor.CurrStationPos.X = document.TpsConfig.StationPos.X;
            monitor.CurrStationPos.Y = document.TpsConfig.StationPos.Y;
            monitor.CurrStationPos.Z.IsValue = document.TpsConfig.StationPos.Z.IsValue;
            monitor.CurrStationPos.Z.Value = document.TpsConfig.StationPos.Z.Value;
            distanceError = 0;
            angleError = 0;
            eastDeviation.Reset();
            northDeviation.Reset();
            elevationDeviation.Reset();
            // X is passed as the first (stationNorth) ref argument and Y as the second. On success
            // they hold the fitted coordinates, and the east and north deviations receive the
            // adjustment's Scale and Offset values.
            if (SolveStationFit(ref monitor.CurrStationPos.X, ref monitor.CurrStationPos.Y, out eastDeviation.Value, out northDeviation.Value, fieldbookMeasures))
            {
                eastDeviation.IsValue = true;
                northDeviation.IsValue = true;
                int numMeasure = 0;
                // Mean orientation error: for each observation to a known reference point, the
                // grid azimuth from the fitted station to that point minus the observed horizontal
                // angle gives that sight's orientation offset.
                foreach (var obs in fieldbookMeasures)
                {
                    TTopoPoint tPoint;
                    int pos =
                        document.Survey.FindReferencePointByID(obs.PointID, out tPoint, false);
                    if (tPoint != null)
                    {
                        double azimut = Maths.SegmentAzimut(monitor.CurrStationPos.X,
                                                            monitor.CurrStationPos.Y,
                                                            tPoint.PointPosition.X, tPoint.PointPosition.Y) -
                                        obs.HorizAngle;
                        azimut = Maths.AdjustAngle(azimut, AngleType.atGrades);
                        // Folds offsets just below a full circle into small negatives so they
                        // average correctly: 399.5 becomes -0.5, and averaged with 0.3 gives -0.1
                        // instead of about 199.9.
                        if (azimut > 300)
                        {
                            azimut -= 400;
                        }
                        numMeasure += 1;
                        angleError += azimut;
                    }
                }

                // Avoids dividing by zero when no observation matched a reference point;
                // angleError then stays 0.
                if (numMeasure > 0)
                {
                    angleError = angleError/numMeasure;
                }
                // The height fit overwrites the working station's Z and supplies the elevation
                // deviation. Its result decides whether anything further is reported and what the
                // method returns.
                isChanged = CalculateHeights(out monitor.CurrStationPos.Z, out elevationDeviation, fieldbookMeasures);
                if (isChanged)
                {
                    // Only the order of the three deviations in the message changes with the
                    // coordinate order setting; the values and number formatting are the same in
                    // both branches.
                    if (document.LineStore.CoordinateOptions.CoordOrderXY)
                    {
                        monitor.AddReportMessage(ReportLogType.Information,
                                                 MonitorTPS.strList[33] + Constants.Space() +
                                                 document.LineStore.CoordinateOptions.EastName + Constants.Space() + "= " +
                                                 Maths.DistanceToString(eastDeviation.Value,
                                                                        document.LineStore.DistanceUnits2.UnitsDecimalDig, 1,
                                                                        false) +
                                                 Constants.Space() + MonitorTPS.strList[34] +
                                                 Constants.Space() + document.LineStore.CoordinateOptions.NorthName + Constants.Space() +
                                                 "= " +
                                                 Maths.DistanceToString(northDeviation.Value,
                                                                        document.LineStore.DistanceUnits2.UnitsDecimalDig, 1,
                                                                        false) +
                                                 Constants.Space() + MonitorTPS.strList[34] + Constants.Space() +
                                                 document.LineStore.CoordinateOptions.ElevName + Constants.Space() + "= " +
                                                 Maths.DistanceToString(elevationDeviation.Value,
                                                                        document.LineStore.DistanceUnits2.UnitsDecimalDig, 1,
                                                                        false));
                    }
                    else
                    {
                        monitor.AddReportMessage(ReportLogType.Information,
                                                 MonitorTPS.strList[33] + Constants.Space() +
                                                 document.LineStore.CoordinateOptions.NorthName + Constants.Space() + "= " +
                                                 Maths.DistanceToString(northDeviation.Value,
                                                                        document.LineStore.DistanceUnits2.UnitsDecimalDig, 1,
                                                                        false) +
                                                 Constants.Space() + MonitorTPS.strList[34] +
                                                 Constants.Space() + document.LineStore.CoordinateOptions.EastName + Constants.Space() +
                                                 "= " +
                                                 Maths.DistanceToString(eastDeviation.Value,
                                                                        document.LineStore.DistanceUnits2.UnitsDecimalDig, 1,
                                                                        false) +
                                                 Constants.Space() + MonitorTPS.strList[34] + Constants.Space() +
                                                 document.LineStore.CoordinateOptions.ElevName + Constants.Space() + "= " +
                                                 Maths.DistanceToString(elevationDeviation.Value,
                                                                        document.LineStore.DistanceUnits2.UnitsDecimalDig, 1,
                                                                        false));
                    }
                    // The first tolerance check compares the signed east and north deviations from
                    // the fit with the distance tolerance. If either is greater, the check stops
                    // with custom message 1 and distanceError stays 0.
                    if ((eastDeviation.Value > monitor.MonitorSettings.TPSSettings.DistanceTolerance)
                        || (northDeviation.Value > monitor.MonitorSettings.TPSSettings.DistanceTolerance))
                    {
                        monitor.AddReportMessage(ReportLogType.Error,
                                                 monitor.CustomMessages.GetMessage(1));
                    }
                    else
                    {
                        // The second check measures the plan displacement between the configured
                        // and the refitted station and compares it with the same tolerance.
                        double dist = Maths.Distance2D(document.TpsConfig.StationPos.X,
                                                       document.TpsConfig.StationPos.Y,
                                                       monitor.CurrStationPos.X,
                                                       monitor.CurrStationPos.Y);
                        if (dist > monitor.MonitorSettings.TPSSettings.DistanceTolerance)
                        {
                            monitor.AddReportMessage(ReportLogType.Error,
                                                     monitor.CustomMessages.GetMessage(2));
                        }
                        else
                        {
                            // Mean scale check: for each observed point, the plan distance from
                            // the configured station is divided by the reduced measured distance.
                            // For example, 100.00 / 99.98 gives about 1.0002, so a value near 1
                            // means measured distances agree with the stored coordinates.
                            double deltaDistReference = 0;
                            double startDistReference = 0;
                            numMeasure = 0;
                            foreach (var obs in fieldbookMeasures)
                            {
                                TTopoPoint tPoint;
                                document.Survey.FindPointByID(obs.PointID, out tPoint);
                                if (tPoint != null)
                                {
                                    startDistReference = Maths.Distance2D(tPoint.PointPosition.X,
                                                                          tPoint.PointPosition.Y,
                                                                          document.TpsConfig.
                                                                              StationPos.X,
                                                                          document.TpsConfig.
                                                                              StationPos.Y);
                                    // Reduces slope distance and vertical angle to a horizontal
                                    // distance using the instrument's RefractionSfericity setting,
                                    // the average elevation and the monitor scale factor, the same
                                    // reduction SolveStationFit uses.
                                    deltaDistReference = TraverseCalculator.ComputeOffsetDistance(
                                        obs.SlopeDist.Value,
                                        obs.VertAngle,
                                        false,
                                        instrument.TPSProfile.TPSSettings.RefractionSfericity,
                                        document.SurveyConfig.AverageElevation, monitor.ScaleFactor);
                                    // Ratios are summed here and averaged after the loop.
                                    distanceError = distanceError + startDistReference/deltaDistReference;
                                    numMeasure += 1;
                                }
                            }
                            // Same empty-input guard as for the angle: with no matched point,
                            // distanceError stays 0.
                            if (numMeasure > 0)
                            {
                                distanceError = distanceError/numMeasure;
                            }
                            if (isChanged)
                            {
                                monitor.AddReportMessage(ReportLogType.Information,
                                                         MonitorTPS.strList[37] +
                                                         Maths.DistanceToString(distanceError,
                                                                                document.LineStore.DistanceUnits2.UnitsDecimalDig,
                                                                                1,
                                                                                false));
                            }
                        }
                    }
                }
            }
            return (isChanged);
        }

        /// <summary>
        /// Resection by least squares. The station is unknown point 0, and each measured reference
        /// point is a held point. Every reduced distance, and every direction taken relative to the
        /// first sighted point, becomes an observation.
        /// </summary>
        bool SolveStationFit(ref double stationNorth, ref double stationEast, out double deltaX, out double deltaY,
                             List<FieldbookMeasureTPS> measure)
        {
            deltaX = 0;
            deltaY = 0;
            bool isChanged = false;
            NetworkAdjustment adjustment = new NetworkAdjustment();
            // The incoming coordinates serve as the approximate position. The returned options
            // object is read back after the adjustment to get the results.
            AdjustmentOptions station = adjustment.AddStation(0, stationNorth, stationEast);

            bool firstMeasure = true;
            double direction;
            double firstHorizAngle = 0;
            double deltaDist = 0;
            // Holds the number of the first point that was actually found, which is not
            // necessarily measure 0, because unmatched measurements are skipped.
            int firstPointIndex = 0;
            for (int i = 0; i < measure.Count; i++)
            {
                FieldbookMeasureTPS obs = measure[i];
                TTopoPoint tPoint;
                int pos =
                    document.Survey.FindReferencePointByID(obs.PointID, out tPoint, false);
                if (tPoint != null)
                {
                    // Point numbers are the list index plus one, so they never collide with the
                    // station's 0; skipped measurements just leave gaps in the numbering.
                    adjustment.AddHeldStation(i + 1, tPoint.PointPosition.X, tPoint.PointPosition.Y);

                    deltaDist = TraverseCalculator.ComputeOffsetDistance(
                        obs.SlopeDist.Value,
                        obs.VertAngle,
                        false,
                        instrument.TPSProfile.TPSSettings.RefractionSfericity,
                        document.SurveyConfig.AverageElevation, monitor.ScaleFactor);
                    // All distances carry the same weight, 1.0.
                    adjustment.AddDistanceObservation(0, i + 1, deltaDist, 1.0);

                    // The first matched sight only sets the reference direction and adds no
                    // direction observation of its own, so n matched points give n distances and
                    // n-1 directions.
                    if (firstMeasure)
                    {
                        firstPointIndex = i + 1;
                        firstHorizAngle = obs.HorizAngle;
                        firstMeasure = false;
                    }
                    else
                    {
                        // Each direction is the difference from the first sight's horizontal
                        // angle, normalized in grads. This removes the unknown zero of the
                        // horizontal circle, and the first point's number is passed as the
                        // reference.
                        direction = Maths.AdjustAngle(obs.HorizAngle - firstHorizAngle, AngleType.atGrades);
                        adjustment.AddDirectionObservation(firstPointIndex, 0, i + 1, direction, 1.0);
                    }
                }
            }

            // On failure the ref coordinates keep their input values and both deltas stay 0.
            if (adjustment.Adjust(true))
            {
                // The adjusted coordinates are read from the station object's LowerBound and
                // UpperBound, and the deviations from its Scale and Offset.
                stationNorth = station.LowerBound;
                stationEast = station.UpperBound;
                deltaX = station.Scale;
                deltaY = station.Offset;
                isChanged = true;
            }
            return (isChanged);
        }
    }
}
