using System;

namespace MIRITIA.CoordTransf
{
    /// <summary>
    /// Header of the binary grid files (.ggm geoids, .gcc and datum correction grids), as the
    /// readers fill it field by field.
    /// </summary>
    public struct GeoidHeader
    {
        public char[] Description;
        public int HeaderSize;
        public short Version;
        public double GridLonSize;
        public double GridLatSize;
        public int GridLonCount;
        public int GridLatCount;
        public double MinLon;
        public double MinLat;
        public double MaxLon;
        public double MaxLat;
        public bool UseOverhauserSplines;
        public bool bMaxLatOnTop;
        public short Units;
        public bool EnterEastNorth;
        public bool DeltaToRefEllipsoid;
        public byte[] Dummy;
    }

    /// <summary>
    /// Index of each value in CoordSystem.Parameters (angles in radians).
    /// </summary>
    public enum TCoordSysParams
    {
        cspLatOrig = 0,
        cspLongOrig = 1,
        cspFalseEasting = 2,
        cspFalseNorthing = 3,
        cspScale = 4,
        cspStandPar1 = 5,
        cspStandPar2 = 6
    }

    /// <summary>
    /// Kind of datum transformation. The editor and the exporters name the same two kinds
    /// (geocentric 7 parameters, or rotation about a point) under their own names.
    /// </summary>
    public enum TDatumType : short
    {
        Molodensky = 0,
        MolodenskyBadekas = 1,
        datGRS80 = Molodensky,
        datBursaWolf = MolodenskyBadekas,
        datTypeGeocentric = Molodensky,
        datTypeTopocentric = MolodenskyBadekas
    }

    /// <summary>
    /// Which RTCM 3.1 residuals (message 1023) are applied.
    /// </summary>
    public enum RTCM31ProcessMode : short
    {
        None = 0,
        HorizontalOnly = 1,
        VerticalOnly = 2,
        HorizontalVertical = 3,
        // How a receiver profile takes the RTCM 3.1 stream (the app's RTK setting).
        InputGPS = 4,
        SpareAsGPS = 5,
        SpareAsGLONASS = 6
    }

    /// <summary>
    /// Italian grid file families, by extension.
    /// </summary>
    public enum TFileType
    {
        GRx,
        GKx
    }

    /// <summary>
    /// Layout of an Italian grid file, read from its first line.
    /// </summary>
    public enum TFileGrigliatoType
    {
        None,
        GRxIGM95,
        GRxFOGLIO,
        GKxPUNTO,
        GKxFOGLIO
    }

    public delegate bool TLoadDataFile(string sFullName);

    public delegate bool ProcCalcN(double dLat, double dLon, out double dN);

    public delegate bool TProcCalculateNE(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ);

    public delegate bool TProcCalculateLL(double dE, double dN, MIRITIA.Core.XDouble dZ, out double dLat, out double dLong, out double dHeight);
}
