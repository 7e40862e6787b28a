using System;
using System.Collections.Generic;
using Android.OS;
using MIRITIA.Core;
using Surveying;
using XPAD.Survey;

namespace XPAD.Monitor
{
    public partial class MonitorTPSPointTask : AsyncTask<Java.Lang.String, int, bool>
    {
        /// <summary>
        /// The measuring loop that RunInBackground runs: one round over the monitoring points of
        /// the collection the mode picked (the reference points for a reference run, the watched
        /// points otherwise). Each point is aimed at (turned to by a motorized instrument, or by
        /// hand when ManualAim is set), read MeasuresToPointCount times on face 1 and, with
        /// MeasureF1F2, on face 2, and each reading is recorded. A watched point's readings are
        /// averaged into its session result; a reference run ends with the station check. With
        /// ManualAim the loop stops before each reading with WaitAim set, and a task started with
        /// ContinueSession goes on from the saved point, repetition and face.
        /// </summary>
        private bool Task()
        {
            bool resume = ContinueSession;
            bool aimed = ContinueSession;
            WaitAim = false;
            startTime = DateTime.Now;

            // A new reference run opens a new session in the field book.
            if (mode == MonitorTPSType.ReferencePoint && !resume)
                SaveFieldbookNote();

            // The points of the round are those the monitoring points list shows and marks as
            // used (MonitorTPSPoints.LoadPoints and its Used toggle).
            topoPoints = new List<TTopoPoint>();
            for (int i = 0; i < points.Count; i++)
            {
                TTopoPoint p = points[i] as TTopoPoint;
                if (p != null && p.Used &&
                    ((int)p.PointType == EPointType.R || (int)p.PointType == EPointType.SR ||
                     (int)p.PointType == EPointType.InRo || (int)p.PointType == EPointType.OutRo))
                    topoPoints.Add(p);
            }
            if (!resume)
            {
                CurrPoint = 0;
                fieldbookMeasures.Clear();
            }

            int measuresToPoint = Math.Max(1, monitor.MonitorSettings.TPSSettings.MeasuresToPointCount);
            bool twoFaces = monitor.MonitorSettings.TPSSettings.MeasureF1F2;

            for (pointIndex = CurrPoint; pointIndex < topoPoints.Count; pointIndex++)
            {
                if (abortRequested) return false;
                CurrPoint = pointIndex;
                TTopoPoint aPoint = topoPoints[pointIndex];
                pointRecord = aPoint;
                previousPoint = aPoint.PointPosition;
                currentPointName = aPoint.PointName;
                if (!resume)
                {
                    CurrMis = 0;
                    // A watched point's readings are averaged on their own; a reference run keeps
                    // every reading for the station check.
                    if (mode != MonitorTPSType.ReferencePoint) fieldbookMeasures.Clear();
                }
                if (progressCallback != null)
                    progressCallback(aPoint.PointName, document.LineStore.FormatHeight(targetHeight), BuildTimeLeftText(pointIndex, topoPoints.Count), pointIndex, topoPoints.Count);

                bool pointOk = true;
                for (; pointOk && CurrMis < measuresToPoint; CurrMis++)
                {
                    if (!resume) FaceF1 = true;
                    resume = false;
                    if (FaceF1)
                    {
                        if (!AimAt(aPoint, 1, ref aimed))
                        {
                            if (WaitAim) return true;
                            pointOk = false;
                            break;
                        }
                        pointOk = ReadFace(true);
                        if (!pointOk) break;
                        if (twoFaces) FaceF1 = false;
                    }
                    if (twoFaces && !FaceF1)
                    {
                        if (!AimAt(aPoint, 2, ref aimed))
                        {
                            if (WaitAim) return true;
                            pointOk = false;
                            break;
                        }
                        pointOk = ReadFace(false);
                        if (!pointOk) break;
                    }
                    RecordMeasurement();
                    if (updateCallback != null) updateCallback();
                }
                resume = false;
                if (abortRequested) return false;
                // A skipped point leaves the round without a result of its own.
                isAbortRequested = false;
                if (pointOk && mode != MonitorTPSType.ReferencePoint)
                    SaveAveragedResult();
            }
            if (progressCallback != null)
                progressCallback(currentPointName, document.LineStore.FormatHeight(targetHeight), BuildTimeLeftText(topoPoints.Count, topoPoints.Count), topoPoints.Count, topoPoints.Count);

            if (mode != MonitorTPSType.ReferencePoint)
                return true;
            // The reference run ends with the check of the station against its reference points.
            double d1, d2;
            if (document.TpsConfig.SetupMode == XPAD.Document.TPSSetupMode.FreeStation3D)
                return ComputeFreeStationDeviations(out d1, out d2);
            return RunMonitorCheck(out d1, out d2);
        }

        /// <summary>
        /// Aims at the point on the given face. By hand (ManualAim) the first call after a
        /// continue counts as aimed; any other sets WaitAim and returns false so the task ends and
        /// the screen waits for the user.
        /// </summary>
        private bool AimAt(TTopoPoint aPoint, int face, ref bool aimed)
        {
            if (ManualAim)
            {
                if (aimed)
                {
                    aimed = false;
                    return true;
                }
                WaitAim = true;
                return false;
            }
            if (face == 1 && !MeasurePoint(aPoint)) return false;
            return TryReachFace(face);
        }

        /// <summary>
        /// One reading on face 1 (into MeasuredHA/VA/SD) or face 2 (into MeasuredHA2/VA2/SD2),
        /// flagged to the watchdog as a command waiting for the instrument. A skip or an abort
        /// asked meanwhile makes it fail.
        /// </summary>
        private bool ReadFace(bool face1)
        {
            MonitorTPS_Status.BeginWork();
            MonitorTPS_Status.WaitingAnswer = true;
            bool ok = face1 ? CheckReferenceReading() : CheckMonitorReading();
            MonitorTPS_Status.EndWork();
            return ok && !abortRequested && !isAbortRequested;
        }
    }
}
