/*
 * Holds one point's results: the point, a tolerance flag and one entry per session. Both
 * constructors go through Initialize, so each new item starts out of tolerance with an empty list.
 */
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using System;
using System.Collections.Generic;
using XPAD.Survey;

namespace XPAD.Monitor
{
    public class TResultReportPointItem : Java.Lang.Object
    {
        public TTopoPoint Point;
        public bool PointInTolerance;
        public List<TResultReportPoint_SessionItem> Result;

        public TResultReportPointItem(XPAD.Survey.TTopoPoint point)
        {
            Initialize(point);
        }

        /// <summary>
        /// Also hands a JNI handle and its ownership to the Java.Lang.Object base.
        /// </summary>
        public TResultReportPointItem(XPAD.Survey.TTopoPoint point, IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
            Initialize(point);
        }

        private void Initialize(XPAD.Survey.TTopoPoint point)
        {
            PointInTolerance = false;
            Point = point;
            Result = new List<TResultReportPoint_SessionItem>();
        }
    }
}
