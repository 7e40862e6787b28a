/*
 * Plain data holders with public fields and no logic: a coded X/Y point, a coded label position
 * carrying a Y range, and a station with a description. The constructors only copy arguments into
 * fields, and the default constructors leave Code and Description null.
 */
namespace XPAD.Roads
{
    public class TXYVertSection
    {
        public double X = 0;
        public double Y = 0;
        public string Code;

        public TXYVertSection()
        {
        }

        public TXYVertSection(double dX, double dY, string sCode)
        {
            X = dX;
            Y = dY;
            Code = sCode;
        }
    }

    public class TLabelPos
    {
        public double X = 0;
        public double Y = 0;
        public double Ymin = 0;
        public double Ymax = 0;
        public string Code;

        public TLabelPos()
        {
        }

        public TLabelPos(double dX, double dY, double dYMin, double dYMax, string sCode)
        {
            X = dX;
            Y = dY;
            Ymin = dYMin;
            Ymax = dYMax;
            Code = sCode;
        }
    }

    public class TStationInfo
    {
        public double Station = 0;
        public string Description;

        public TStationInfo()
        {
        }
    }
}
