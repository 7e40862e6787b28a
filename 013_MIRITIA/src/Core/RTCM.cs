namespace MIRITIA.Core
{
    /// <summary>
    /// 1 RTCM 1021 STATION SPECIFIC (HELMERT) TRANSFORMATION
    /// </summary>
    public struct RTCM1021
    {
        /// <summary>
        /// X Axis translation from CGS80 geocentric cartesian.
        /// </summary>
        public double dShiftX;

        /// <summary>
        /// Y Axis translation from CGS80 geocentric cartesian.
        /// </summary>
        public double dShiftY;

        /// <summary>
        /// Z Axis translation from CGS80 geocentric cartesian.
        /// </summary>
        public double dShiftZ;

        /// <summary>
        /// X Axis rotation from CGS80 geocentric cartesian.
        /// </summary>
        public double dRotX;

        /// <summary>
        /// Y Axis rotation from CGS80 geocentric cartesian.
        /// </summary>
        public double dRotY;

        /// <summary>
        /// Z Axis rotation from CGS80 geocentric cartesian.
        /// </summary>
        public double dRotZ;

        /// <summary>
        /// Scale change from CGS80.
        /// </summary>
        public double dScale;

        /// <summary>
        /// Height indicator 0 (GEOCENTR), 1 (HEIGHT)
        /// </summary>
        public int iHeightIndicator;

        /// <summary>
        /// Datum ellipsoid semi-major equatorial axis length in metres.
        /// </summary>
        public double dEllipsoidA;

        /// <summary>
        /// Datum ellipsoid inverese flattening (zero value means sphere).
        /// </summary>
        public double dEllipsoidInvF;

        /// <summary>
        /// Reset the stored RTCM values to zero.
        /// </summary>
        public void Reset()
        {
            // Every field becomes zero, the same state as a default RTCM1021. As this is a struct,
            // calling Reset on a copy leaves the original unchanged.
            dShiftX = 0.0;
            dShiftY = 0.0;
            dShiftZ = 0.0;
            dRotX = 0.0;
            dRotY = 0.0;
            dRotZ = 0.0;
            dScale = 0.0;
            iHeightIndicator = 0;
            dEllipsoidA = 0.0;
            dEllipsoidInvF = 0.0;
        }
    };

    /// <summary>
    /// 19 RTCM 1023 RESIDUALS PSEUDO-MISTIE ROOM
    /// </summary>
    public struct RTCM1023
    {
        /// <summary>
        /// Adjustment involves either H or both H and V.
        /// </summary>
        /// <remarks>
        /// If true then Msg 1025 will follow with Mercator grid scale factor calibration point height h0.
        /// </remarks>
        public bool HAdjustment;

        /// <summary>
        /// Adjustment involves V (H or V and H must be True).
        /// </summary>
        public bool VAdjustment;

        /// <summary>
        /// PHI0
        /// </summary>
        /// <remarks>
        /// In CGS80 Lat0 of the square corner. Resolution to 1E-8 radians but provides for larger values. 
        /// Geodetic latitude of the lower left corner of the pseudo-miste room grid in 1E-8 radians. 
        /// Occupies the full 37 bits of the parameter field.
        /// </remarks>
        public double Phi0;

        /// <summary>
        /// LAM0
        /// </summary>
        /// <remarks>
        /// In CGS80 Lon0 of the square corner.
        /// Geodetic longitude of the lower left corner of the 4x4 pseudo-miste room grid in 1E-8 radians. 
        /// Occupies the full 38 bits of the parameter field.
        /// </remarks>
        public double Lam0;

        /// <summary>
        /// Delta phi
        /// </summary>
        /// <remarks>
        /// DeltaPhi
        /// In CGS80 Geodetic latitude of the SW corner.
        /// Latitude in radians from south to north of the 4x4 pseudo-miste room grid.
        /// Size field = 0.000001 DPHI radians.
        /// </remarks>
        public float DeltaPhi;

        /// <summary>
        /// Delta lam
        /// </summary>
        /// <remarks>
        /// DeltaLam
        /// In CGS80 Geodetic Longitude of the SW corner.
        /// Longitude in radians from West to East of the 4x4 pseudo-miste room grid.
        /// Size field = 0.000001 DLAM radians.
        /// </remarks>
        public float DeltaLam;

        /// <summary>
        /// Mexn mid point phi
        /// </summary>
        /// <remarks>
        /// In CGS80 Geodetic Latitude of the SW corner + DPHI/2.
        /// Mean latitude of the 4x4 grid passed in msg 1023. PHI0 + DPHI/2. Size  0.000001 DPHI radians.
        /// </remarks>
        public float MeanPhi;

        /// <summary>
        /// Mean mid point lam
        /// </summary>
        /// <remarks>
        /// In CGS80 Geodetic Longitude of the SW corner + DLAM/2.
        /// Mean longitude of the 4x4 grid passed in msg 1023. LAM0 + DLAM/2. Size  0.000001 DLAM radians.
        /// </remarks>
        public float MeanLam;

        /// <summary>
        /// Mean height
        /// </summary>
        public float MeanH;

        /// <summary>
        /// Residual phi for individual grid nodes
        /// </summary>
        /// <remarks>
        /// 16 values: Latitude residual from ellipsoid vector to node H point. Millimetres North positive. Size 1mm.
        /// </remarks>
        public float[] ResidualPhi;

        /// <summary>
        /// Residual lambda for individual grid nodes
        /// </summary>
        /// <remarks>
        /// 16 values: Longitude residual from ellipsoid vector to node H point. Millimetres East positive. Size 1mm.
        /// </remarks>
        public float[] ResidualLam;

        /// <summary>
        /// Residual height for individual grid nodes
        /// </summary>
        /// <remarks>
        /// 16 values: Height residual from ellipsoid vector to node H point. Millimetres up positive. Size 1mm.
        /// </remarks>
        public float[] ResidualH;

        /// <summary>
        /// Reset the stored RTCM values to 0.
        /// </summary>
        public void Reset()
        {
            // Until Reset is called, a new RTCM1023 has null residual arrays, so call it before
            // indexing them.
            HAdjustment = false;
            VAdjustment = false;
            Phi0 = 0;
            Lam0 = 0;
            DeltaPhi = 0;
            DeltaLam = 0;
            MeanPhi = 0;
            MeanLam = 0;
            MeanH = 0;
            // New arrays are allocated instead of cleared in place, so copies of this struct taken
            // earlier keep the old arrays. The size 16 matches the 4x4 grid nodes named on the
            // residual fields.
            ResidualPhi = new float[16];
            ResidualLam = new float[16];
            ResidualH = new float[16];
            for (var i = 0; i < 16; i++)
            {
                ResidualPhi[i] = 0;
                ResidualLam[i] = 0;
                ResidualH[i] = 0;
            }
        }
    }

    /// <summary>
    /// 21 RTCM 1025 GRID PROJECTION
    /// </summary>
    public struct RTCM1025
    {
        /// <summary>
        /// Projection code (if known) or distinctive code
        /// </summary>
        public string ProjectionCodex;

        /// <summary>
        /// Latitude of origin of grid (in degrees, south negative).
        /// </summary>
        public double LatitudeOrigin;

        /// <summary>
        /// Longitude of origin of grid, west of Greenwich.
        /// </summary>
        public double LongitudeOrigin;

        /// <summary>
        /// False easting (in metres)
        /// </summary>
        public double FalseEast;

        /// <summary>
        /// False northing (metres)
        /// </summary>
        public double FalseNorth;

        /// <summary>
        /// Grid scale factor on the origin meridian.
        /// </summary>
        public double Scale;

        /// <summary>
        /// Reset the stored values to 0.
        /// </summary>
        public void Reset()
        {
            // The projection code becomes an empty string, not null, so its Length can be read
            // after Reset. A default RTCM1025 still holds null here.
            ProjectionCodex = "";
            LatitudeOrigin = 0;
            LongitudeOrigin = 0;
            FalseEast = 0;
            FalseNorth = 0;
            Scale = 0;
        }
    }
}
