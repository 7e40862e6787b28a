using System.Collections.Generic;
using System.Linq;

namespace XPAD.Catasto
{
    /// <summary>
    /// A fiducial point taken into the measured-distance check: its name in the job and its PF
    /// code, with its plane coordinates.
    /// </summary>
    public class PFData : Java.Lang.Object
    {
        public string PointName;
        public string PF;
        public double X;
        public double Y;

        public PFData(string pointName, string pf)
        {
            PointName = pointName;
            PF = pf;
        }

        public PFData(string pointName, string pf, double x, double y) : this(pointName, pf)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>The fiducial points of the check, in the order they were added.</summary>
    public class PFList : List<PFData>
    {
        /// <summary>Whether a point of that PF code is already in the list.</summary>
        public bool PFExists(string pf)
        {
            return this.Any(p => p.PF == pf);
        }
    }

    /// <summary>One distance stored in the province's archive for a pair of points, and whether it agrees with the measured one.</summary>
    public class ResultItem : Java.Lang.Object
    {
        public double Dist;
        public double Sqm;
        public string Libretto;
        public bool InTollerance;

        public ResultItem(double dist, double sqm, string libretto, bool inTollerance)
        {
            Dist = dist;
            Sqm = sqm;
            Libretto = libretto;
            InTollerance = inTollerance;
        }
    }

    /// <summary>
    /// A measured distance between two fiducial points, with its tolerance and the archive's
    /// distances found for the same pair (ResultData). It is verified when one of them is within
    /// the tolerance.
    /// </summary>
    public class MisurataItem : Java.Lang.Object
    {
        PFData pf1;
        PFData pf2;
        double dist;
        double tollerance;

        public List<ResultItem> ResultData = new List<ResultItem>();
        public bool NoDataMatch;

        public void SetPF1(PFData pf) { pf1 = pf; }
        public void SetPF2(PFData pf) { pf2 = pf; }
        public PFData GetPF1() { return pf1; }
        public PFData GetPF2() { return pf2; }

        public void SetDist(double value) { dist = value; }
        public double GetDist() { return dist; }

        public void SetTollerance(double value) { tollerance = value; }
        public double GetTollerance() { return tollerance; }

        public bool IsVerify
        {
            get { return ResultData.Any(r => r.InTollerance); }
        }
    }
}
