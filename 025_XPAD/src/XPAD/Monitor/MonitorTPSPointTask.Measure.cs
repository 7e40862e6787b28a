/*
 * Points a motorized total station at a target and checks what it reads. MeasurePoint gets the aim
 * from ComputeDirection, which works from the previousPoint field rather than from its own
 * argument. It then turns the instrument, reads angles and distance, and tests the pointing error
 * with IsWithinTolerance, making up to three attempts and logging an information or a warning
 * report. CheckReferenceReading and CheckMonitorReading read up to three times and then compare
 * the reduced distance with the plan distance from previousPoint to the station. An abort, or a
 * missing instrument, makes each check return true. The Start*Thread methods run the
 * report-sending bodies on new threads.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using XPAD.Survey;
using MIRITIA.Core;
using MIRITIA.Instruments.TPS;
using MIRITIA.Monitor;
using Surveying;
namespace XPAD.Monitor
{
	public partial class MonitorTPSPointTask : AsyncTask<Java.Lang.String, int, bool>
	{		
		/// <summary>
		/// Tracks whether a command awaits an answer and when it began. Reset, BeginWork and
		/// EndWork all clear the flag and stamp the current time.
		/// </summary>
		public struct MonitorTPSStatus
	    {
		    public bool    WaitingAnswer;  	    
		    public DateTime TimeStartCommand;

            public void Reset()
            {
                WaitingAnswer = false;
                TimeStartCommand = DateTime.Now;
            }

            public void BeginWork()
            {
                WaitingAnswer = false;
                TimeStartCommand = DateTime.Now;
            }

            public void EndWork()
            {
                Reset();
            }
	    }

        /// <summary>
        /// MeasurePoints gets the value 2 because it follows an alias of MonitorPoint (1), so it
        /// differs from both ReferencePoint and MonitorPoint.
        /// </summary>
        public enum MonitorTPSType
        {
            ReferencePoint,
            MonitorPoint,
            // The names the task and its callers use: the reference (datum) points are measured
            // at a session's start, the watched points by the logging and the hand-run sessions.
            MonitorDatumPoints = ReferencePoint,
            INIT_SESSION = ReferencePoint,
            LOGGING_SESSION = MonitorPoint,
            MeasuringPoints = MonitorPoint,
            // The hand-run screen's mode after a stop: watched points too, told apart by its
            // completion handler.
            MeasurePoints
        }
        public delegate void CompleteProc(MonitorTPSType type, bool result);
        public delegate void Update();
        public delegate void UpdateProgress(string sText, string sText2, string sTimeLeft, int iProgress, int iCount);

        private struct PendingMeasurement
        {
            public bool IsCompleted;
            public bool IsSuccessful;
        }

        private bool MeasurePoint(TTopoPoint aPoint)
        {
            bool result = false;
            // An abort or a missing instrument counts as success, so callers move on without a
            // failure.
            if (abortRequested || instrument == null) { return true; }
            if (instrument.IsMotorized)
            {
                double az, distGoal;
                double Hz_read = 0;
                double V_read = 0;
                XDouble V_goal;
                XDouble dist_read = default(XDouble);

                // Aims at previousPoint, while distXY below is measured to aPoint.
                ComputeDirection(out az, out V_goal, out distGoal);

                // The plan distance turns angular errors into offsets at the target in
                // IsWithinTolerance.
                double distXY = Maths.Distance2D(aPoint.PointPosition, monitor.CurrStationPos);
                // Stops at the first attempt that passes pointing, reading and tolerance, after
                // three at most.
                for (int i = 0; !result && i < 3; i++)
                {
                    // An abort inside the loop sets result to true, so the information message is
                    // logged.
                    if (abortRequested || isAbortRequested) { result = true; break; }
                    // With no vertical goal the instrument is turned horizontally only.
                    if (V_goal.IsValue)
                    {
                        result = instrument.PositioningAbsolute(az, V_goal.Value);
                    }
                    else
                    {
                        result = instrument.PositioningAbsolute(az);
                    }
                    if (result)
                    {
                        // A failed reading fails the attempt, even though the pointing succeeded.
                        result = instrument.ReadTPSData(true, true, out Hz_read, out V_read, out dist_read);
                        if (result)
                        {
                            result = IsWithinTolerance(distXY, az, V_goal.Value, Hz_read, V_read);
                        }
                    }
                }
                if (result)
                {
                    monitor.AddReportMessage(ReportLogType.Information, MIRITIA.Monitor.MonitorTPS.strList[379] + StringTable.GetString2(435) + aPoint.PointName);
                }
                else
                {
                    monitor.AddReportMessage(ReportLogType.Warning, StringTable.GetString2(470) + caption + StringTable.GetString2(473) + monitor.CustomMessages.GetMessage(381) + StringTable.GetString2(435) + aPoint.PointName);
                }
            }
            else
            {
                // A non-motorized instrument cannot be pointed, so only a warning is logged and
                // false is returned.
                monitor.AddReportMessage(ReportLogType.Warning, MIRITIA.Monitor.MonitorTPS.strList[381]);
            }
            return result;
        }
        private bool CheckReferenceReading()
        {
            if (abortRequested || instrument == null) { return true; }
            bool result = false;
            for (int i = 0; !result && i < 3; i++)
            {
                if (abortRequested || isAbortRequested) { result = true; break; }
                // The three outputs land in fields and are passed positionally as Hz, V and
                // distance to CheckDistanceConsistency.
                result = instrument.ReadTPSData(true, false, out firstDistance, out firstAngle, out firstElevation);
            }
            if (result)
            {
                result = CheckDistanceConsistency(firstDistance, firstAngle, firstElevation.Value);
            }
            return result;
        }
        private bool CheckMonitorReading()
        {
            if (abortRequested || instrument == null) { return true; }
            bool result = false;
            for (int i = 0; !result && i < 3; i++)
            {
                if (abortRequested || isAbortRequested) { result = true; break; }
                // Reads with both flags true, unlike the reference check, into the second set of
                // fields.
                result = instrument.ReadTPSData(true, true, out horizAngle2, out measuredVA2, out measuredSD2);
            }
            if (result)
            {
                result = CheckDistanceConsistency(horizAngle2, measuredVA2, measuredSD2.Value);
            }
            return result;
        }
        private void ComputeDirection(out double Hz, out XDouble V, out double dist)
        {
            XYZPoint aPoint = previousPoint;
            if (document.TpsConfig.SetupMode == XPAD.Document.TPSSetupMode.FreeStation3D)
            {
                // Builds a transform from the monitor's inverse free-station shift, rotation and
                // scale, and applies it to the target's coordinates.
                PositionEstimator fs3d = new PositionEstimator();
                fs3d.SetTransform(monitor.FreeStation3DInvdelta.X, monitor.FreeStation3DInvdelta.Y, monitor.FreeStation3DInvdelta.Z.Value,
                    monitor.FreeStation3DInvrot.X, monitor.FreeStation3DInvrot.Y, monitor.FreeStation3DInvrot.Z.Value, monitor.FreeStation3DInvscale);
                aPoint = previousPoint;
                fs3d.ApplyTransform(ref aPoint.X, ref aPoint.Y, ref aPoint.Z.Value);
            }

            double dx, dy, dz, dl;
            Maths.Versore(monitor.CurrStationPos.X, monitor.CurrStationPos.Y, aPoint.X, aPoint.Y, out dx, out dy, out dz, out dl, out dist);
            // The azimuth from the station to the target, less the monitor's correction angle,
            // normalized as degrees.
            Hz = Maths.Versore2Azimut(dx, dy)-monitor.CorrectionAngle;
            Hz = Maths.AdjustAngle(Hz, AngleType.atDegree);

            if (monitor.CurrStationPos.Z.IsValue && aPoint.Z.IsValue)
            {
                // Below 0.2 of plan distance the vertical goal is marked invalid and left at 100,
                // as it also is when either height is unknown.
                if (dist > 0.2)
                {
                    V.IsValue = true;
                    // The height difference is target Z plus target height, minus station Z and
                    // instrument height.
                    dy = aPoint.Z.Value + targetHeight - monitor.CurrStationPos.Z.Value - document.TpsConfig.InstrumHeight;
                    V.Value = 100.0 - Math.Atan2(dy, dist);
                }
                else { V.IsValue = false; V.Value = 100.0; }
            }
            else { V.IsValue = false; V.Value = 100.0; }
        }

        private bool IsWithinTolerance(double distXY, double goalHz, double goalV, double currHz, double currV)
        {
            // Absolute differences between the reading and the goal, normalized as degrees.
            double thzg = Maths.AdjustAngle(Math.Abs(currHz - goalHz), AngleType.atDegree);
            double tvg  = Maths.AdjustAngle(Math.Abs(currV - goalV), AngleType.atDegree);

            // Folds a difference above 180 onto its distance from 360, so readings of 359 and 1
            // give 2 rather than 358.
            if (thzg > 180)
            {
                thzg = Maths.AdjustAngle(Math.Abs(thzg - 360.0), AngleType.atDegree);
            }

            if (tvg > 180)
            {
                tvg = Maths.AdjustAngle(Math.Abs(tvg - 360.0), AngleType.atDegree);
            }


            // The plan distance times the tangent of each angular error gives an offset at the
            // target. Either offset above its resource limit fails the pointing.
            if ((distXY * Math.Tan(thzg) > ResourceIds.GetDouble(328449)) ||
                (distXY * Math.Tan(tvg) > ResourceIds.GetDouble(328457)))
            {
                return false;
            }
            return true;
        }
        private bool CheckDistanceConsistency(double Hz, double V, double dist)
        {
            double L = 0;
            double C = 1;
            try
            {
                // Reduces the slope distance to a horizontal one using refraction and sphericity,
                // the average elevation and the scale factor.
                L = TraverseCalculator.ComputeOffsetDistance(dist, V, true, instrument.TPSProfile.TPSSettings.RefractionSfericity, document.SurveyConfig.AverageElevation, monitor.ScaleFactor);
                C = Maths.Distance2D(previousPoint, monitor.CurrStationPos);
                // Passes when the two distances differ by less than 0.05: a plan distance of 25.00
                // and a reduced one of 25.03 differ by 0.03 and pass. The sign of L is ignored.
                return Math.Abs(C - Math.Abs(L)) < 0.05;
            }
            catch { return false; }
        }
        
        private string BuildTimeLeftText(int i, int c)
        {
            string t = "";
            // Outside 1..c it returns an empty string, which also keeps i = 0 from dividing by
            // zero.
            if (i > 0 && i <= c)
            {
                TimeSpan total = DateTime.Now - startTime;
                // Elapsed time per item times c: 2 of 10 items done in 60 s gives 300 s, shown as
                // 0 h 5 m 0 s. Hours ignore any whole days.
                TimeSpan left = TimeSpan.FromMilliseconds(total.TotalMilliseconds / i * c);

                t = left.Hours + MIRITIA.Monitor.MonitorTPS.strList[12] + left.Minutes + MIRITIA.Monitor.MonitorTPS.strList[13] + left.Seconds + MIRITIA.Monitor.MonitorTPS.strList[14] + StringTable.GetString2(435) + MIRITIA.Monitor.MonitorTPS.strList[15];

            }
            return t;
        }


        private void RunSynchronously()
		{
            SendReport();            
        }

        private void RunSilently()
        {
             SendReport();        
        }

        /// <summary>
        /// Each Start*Thread method starts a new thread and returns at once, without waiting for
        /// it.
        /// </summary>
        private void StartReferenceThread()
        {
            new System.Threading.Thread(RunReferenceWork).Start();
        }

        private void StartMonitorThread()
        {
            new System.Threading.Thread(RunMonitorWork).Start();
        }

        private void StartWarningCheckThread()
        {
            new System.Threading.Thread(RunWarningCheck).Start();
        }

        private void StartCompletionThread()
        {
            new System.Threading.Thread(RunCompletion).Start();
        }

        private void StartCancelThread()
        {
            new System.Threading.Thread(RunCancelWork).Start();
        }

        /// <summary>
        /// An exception escaping a thread would end the process, so each thread body swallows it.
        /// </summary>
        private void RunReferenceWork()
        {
            try { SendReport(); }
            catch { }
        }

        private void RunMonitorWork()
        {
            try { SendReport(); }
            catch { }
        }

        private void RunWarningCheck()
        {
            try
            {
                // Uploads the report first and then sends it only when the monitor holds warnings.
                UploadReport();
                if (monitor.ReportWarnings.Count > 0)
                {
                    SendReport();
                }
            }
            catch { }
        }

        private void RunCompletion()
        {
            try { SendReport(); }
            catch { }
        }

        private void RunCancelWork()
        {
            try { SendReport(); }
            catch { }
        }
    }
}
