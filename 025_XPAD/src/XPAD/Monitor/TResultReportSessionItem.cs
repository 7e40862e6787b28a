using System;
using System.Collections.Generic;
using MIRITIA.Core;

namespace XPAD.Monitor
{
    /// <summary>
    /// One monitoring session of the report by session (TMonitorTPSResultReport): its ID, label and
    /// date, and one row a point measured in it. The session starts out of tolerance until a
    /// result shows otherwise.
    /// </summary>
    public class TResultReportSessionItem : Java.Lang.Object
    {
        public int IDSession;
        public string Session = "";
        public DateTime Date;
        public bool SessionInTolerance;
        public List<TResultReportSession_PointItem> Result = new List<TResultReportSession_PointItem>();
    }

    /// <summary>One point measured in a session: its position, shifts, tolerances and the station it was measured from.</summary>
    public class TResultReportSession_PointItem : Java.Lang.Object
    {
        public string Point = "";
        public XYZPoint PointPos;
        public bool IsCalculate;
        public string StationName = "";
        public XYZPoint StationPos;
        public double Station_DX;
        public double Station_DY;
        public double Station_DZ;
        public double DX;
        public double DY;
        public double DZ;
        public bool DXInTolerance;
        public bool DYInTolerance;
        public bool DZInTolerance;
        public double DXTolerance;
        public double DYTolerance;
        public double DZTolerance;
    }

    /// <summary>One session of a point in the report by point: its date, position, shifts and tolerances.</summary>
    public class TResultReportPoint_SessionItem : Java.Lang.Object
    {
        public int IDSession;
        public DateTime Date;
        public bool IsCalculate;
        public string StationName = "";
        public XYZPoint StationPos;
        public XYZPoint PointPos;
        public double DX;
        public double DY;
        public double DZ;
        public bool DXInTolerance;
        public bool DYInTolerance;
        public bool DZInTolerance;
        public double DXTolerance;
        public double DYTolerance;
        public double DZTolerance;
    }

    /// <summary>Orders the sessions of the report by session ID.</summary>
    public class TResultReportSessionSort : IComparer<TResultReportSessionItem>
    {
        public int Compare(TResultReportSessionItem x, TResultReportSessionItem y)
        {
            return x.IDSession.CompareTo(y.IDSession);
        }
    }

    /// <summary>Orders the sessions of one point by session ID.</summary>
    public class TResultReportPoint_SessionSort : IComparer<TResultReportPoint_SessionItem>
    {
        public int Compare(TResultReportPoint_SessionItem x, TResultReportPoint_SessionItem y)
        {
            return x.IDSession.CompareTo(y.IDSession);
        }
    }
}
