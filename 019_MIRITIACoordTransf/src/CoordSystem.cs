/*
 * Converts positions between WGS84 latitude, longitude and height in radians and the easting,
 * northing and height of one configured local grid, using ProjNet transforms plus optional
 * grid-correction tables and external projection helpers. The public fields Name, ProjectionCodex,
 * Datum, Ellipsoid and Parameters describe the grid. ApplyParameters turns them into ProjNet
 * systems and transforms and picks the pair of delegates that CalculateNE and CalculateLL dispatch
 * through, so it must run again after those fields change. With RTCM 3.1 mode on, messages 1021,
 * 1023 and 1025 rewrite a parallel pair of RTCM31 systems, and the NE delegate adds interpolated
 * residual deltas before projecting. Several paths set static ProjNet state (the datum-parameter
 * callback and the ECEF conversion switch), which every instance shares.
 */
using System;
using System.Collections.Generic;

namespace MIRITIA.CoordTransf
{
    /// <summary>
    /// Describes a local coordinate system.
    /// </summary>
    public class CoordSystem : Java.Lang.Object, Java.IO.ISerializable
    {
        #region Static Vars / Constants
        /// <summary>
        /// User systems label
        /// </summary>
        public static string USER_SYSTEMS = "** UTENTE **";

        /// <summary>
        /// RTCM 3.1 Coordinate System
        /// </summary>
        public static string RTCM31_SYSTEM = "** RTCM3.1 **";

        /// <summary>
        /// RTCM 3.1 Datum (WGS84)
        /// </summary>
        public static string RTCM31_DATUM = "RTCM31_DATUM";

        /// <summary>
        /// RTCM 3.1 Ellipsoid
        /// </summary>
        public static string RTCM31_ELLIPSOID = "RTCM31_ELL";

        #endregion

        #region Constants

        /// <summary>
        /// sec to rad
        /// </summary>
        public const double SEC_TO_RAD = System.Math.PI / 3600d / 180;

        /// <summary>
        /// Maximum number of coordinate system parameters
        /// </summary>
        public const short MAX_COORDSYS_PARAMETERS = 10;

        /// <summary>
        /// Standard Transverse Mercator Coordinate Systems
        /// </summary>
        public const string PROJECTION_TM = "TM";

        /// <summary>
        /// Standard Oblique Mercator Coordinate Systems
        /// </summary>
        public const string PROJECTION_OM = "OM";

        /// <summary>
        /// Standard Oblique Stereographic Coordinate Systems
        /// </summary>
        public const string PROJECTION_OS = "OS";

        /// <summary>
        /// Standard Lambert Two Parallel Coordinate Systems
        /// </summary>
        public const string PROJECTION_LAMBERT_2SP = "LAMBERT_2SP";

        /// <summary>
        /// Standard Lambert One Parallel Coordinate Systems
        /// </summary>
        public const string PROJECTION_LAMBERT_1SP = "LAMBERT_1SP";

        /// <summary>
        /// Standard Cassini Coordinate Systems
        /// </summary>
        public const string PROJECTION_CASSINI = "CASSINI";

        /// <summary>
        /// Standard Greece Schema
        /// </summary>
        public const string PROJECTION_TM_GRK_GGRS87 = "TM_GGRS87";

        /// <summary>
        /// Standard Romania Stereo 1970
        /// </summary>
        public const string PROJECTION_ROM_STEREO70 = "RM_STEREO70";

        /// <summary>
        /// Implementation of the Stereo Coordinate System used since 1930
        /// </summary>
        public const string PROJECTION_ROM_STEREO30 = "RM_STEREO30";

        /// <summary>
        /// Belgium Coordinate Grid
        /// </summary>
        public const string PROJECTION_LAMBERT2SP_BELGIUM = "LAMBERT_2SP_BELGIUM";

        /// <summary>
        /// Spain Grid
        /// </summary>
        public const string PROJECTION_SPAIN_IGN_GRID = "SPAIN_IGN_GRID";

        /// <summary>
        /// Baleares Spain Grid
        /// </summary>
        public const string PROJECTION_BALEARES_IGN_GRID = "SPAINB_IGN_GRID";

        /// <summary>
        /// Netherland Grid
        /// </summary>
        public const string PROJECTION_OSRDNAP2008_NETHERLAND = "OS_RD2008";

        /// <summary>
        /// UK Grid 02
        /// </summary>
        public const string PROJECTION_OSNT02_UK = "UK_OSTN02";

        /// <summary>
        /// UK Grid 15
        /// </summary>
        public const string PROJECTION_OSNT15_UK = "UK_OSTN15";

        /// <summary>
        /// Baharain Grid
        /// </summary>
        public const string PROJECTION_BAHRAIN_AINALABD = "BH_AINALABD";

        /// <summary>
        /// Ireland
        /// </summary>
        public const string PROJECTION_IRELAND_GRID = "IRELAND_GRID";

        /// <summary>
        /// France
        /// </summary>
        public const string PROJECTION_FRANCE_GRID = "FRANCE_GRID";

        /// <summary>
        /// Hungary EOV 2009
        /// </summary>
        public const string PROJECTION_HUNGARY_EOV2009 = "HUNGARY_EOV2009";

        /// <summary>
        /// Hungary EOV 2014
        /// </summary>
        public const string PROJECTION_HUNGARY_EOV2014 = "HUNGARY_EOV2014";

        /// <summary>
        /// Krovak
        /// </summary>
        public const string PROJECTION_KROVAK = "KROVAK";

        /// <summary>
        /// Slovakia Grid
        /// </summary>
        public const string PROJECTION_SLOVAKIA_SJTSK_GRID = "SLOVAKIA-SJTSK-GRID";

        /// <summary>
        /// Czech Republic Grid
        /// </summary>
        public const string PROJECTION_CZECH_JTSK_GRID = "CZECH-JTSK-GRID";

        /// <summary>
        /// North-Rhine-Westphalia Germany
        /// </summary>
        public const string PROJECTION_NRW_DE = "NRW-GRID";

        /// <summary>
        /// NAD 27 US survey foot - Lambert 2SP
        /// </summary>
        public const string PROJECTION_LAMBERT2SP_NAD27 = "LAMBERT_2SP-NAD27";
        /// <summary>
        /// NAD 27 US survey foot - Tras.Merc.
        /// </summary>
        public const string PROJECTION_TM_NAD27 = "TM-NAD27";

        #endregion


        /// <summary>
        /// coordinate sysytem nams
        /// </summary>
        public string Name;
        /// <summary>
        /// prjection code
        /// </summary>
        public string ProjectionCodex;
        /// <summary>
        /// datum
        /// </summary>
        public Datum Datum;
        /// <summary>
        /// ellipsoid
        /// </summary>
        public Ellipsoid Ellipsoid;
        /// <summary>
        /// parameters
        /// </summary>
        public double[] Parameters;
        /// <summary>
        /// is user defined
        /// </summary>
        public bool UserDefined;
        /// <summary>
        /// Base folder handed to each grid-correction table and external helper that
        /// ApplyParameters creates; Init sets it and nothing else changes it.
        /// </summary>
        private string m_sMainPath;

        /// <summary>
        /// Factory for ellipsoids, datums, projections and projected systems; created once in Init
        /// and reused by every rebuild.
        /// </summary>
        private ProjNet.CoordinateSystems.CoordinateSystemFactory cFac;
        /// <summary>
        /// WGS84 geographic system in degrees with East/North axes; every forward transform starts
        /// here and every inverse ends here. ApplyParameters resets its ellipsoid to WGS84 on each
        /// call, because the NAD27 branch replaces it in place.
        /// </summary>
        private ProjNet.CoordinateSystems.IGeographicCoordinateSystem gcsWGS84;
        /// <summary>
        /// Projection from the last ApplyParameters, or from an accepted RTCM 1025; tmLocal,
        /// tmLocalInv and both RTCM31 systems take the object this field holds when they are built,
        /// so reassigning the field later does not change systems already built.
        /// </summary>
        private ProjNet.CoordinateSystems.IProjection m_projection;
        /// <summary>
        /// Projected system on the forward datum hd1 (datum scale negated); target of
        /// ctWGS84_LocalTM. The France path rewrites its Dx, Dy and Dz per point.
        /// </summary>
        private ProjNet.CoordinateSystems.IProjectedCoordinateSystem tmLocal;
        /// <summary>
        /// Projected system on the inverse datum hd2 (datum scale positive); source of
        /// LocalTM_ctWGS84. Same projection as tmLocal, different datum sign.
        /// </summary>
        private ProjNet.CoordinateSystems.IProjectedCoordinateSystem tmLocalInv;
        /// <summary>
        /// Forward RTCM 3.1 system. ApplyParameters rebuilds it from the local definition, then
        /// RTCM 1021 and 1025 overwrite its ellipsoid, datum values and projection in place.
        /// </summary>
        private ProjNet.CoordinateSystems.IProjectedCoordinateSystem tmLocalRTCM31;
        /// <summary>
        /// Inverse counterpart of tmLocalRTCM31, kept in step with it but with the datum scale
        /// carrying the opposite sign.
        /// </summary>
        private ProjNet.CoordinateSystems.IProjectedCoordinateSystem tmLocalInvRTCM31;

        /// <summary>
        /// Builds a transform from a source/target pair; each rebuild makes new transform objects
        /// and assigns them to the fields below.
        /// </summary>
        private ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory ctFac;
        /// <summary>
        /// WGS84 degrees to local E/N; used by CalculateNEStandard and most grid paths. It must be
        /// rebuilt whenever tmLocal gets a new definition, or the old one keeps being used.
        /// </summary>
        private ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation ctWGS84_LocalTM;
        /// <summary>
        /// Local E/N to WGS84 degrees through tmLocalInv; used by CalculateLLStandard and the grid
        /// inverse paths.
        /// </summary>
        private ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation LocalTM_ctWGS84;

        /// <summary>
        /// RTCM forward transform, used by CalculateNERTCM31 in the horizontal modes; rebuilt each
        /// time an RTCM message changes tmLocalRTCM31.
        /// </summary>
        private ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation ctWGS84_LocalTM_RTCM31;
        /// <summary>
        /// RTCM inverse transform, rebuilt together with the forward one from tmLocalInvRTCM31.
        /// </summary>
        private ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation LocalTM_ctWGS84_RTCM31;

        /// <summary>
        /// WGS84 to geographic coordinates on the local ellipsoid and datum, in degrees; built only
        /// in the Hungarian branch and run before the external EOV projection.
        /// </summary>
        private ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation ctWGS84_LocalEllips;
        /// <summary>
        /// Inverse of ctWGS84_LocalEllips, built from the hd2 geographic system; used after the
        /// external EOV inverse.
        /// </summary>
        private ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation LocalEllips_ctWGS84;

        /// <summary>
        /// Parameter list from the last ApplyParameters, with angles in degrees; false easting and
        /// false northing are always the last two entries.
        /// </summary>
        private List<ProjNet.CoordinateSystems.ProjectionParameter> parameters;

        /// <summary>
        /// Geographic system on hd1 to tmLocal; built only for Molodensky-Badekas datums, and used
        /// to project after CalculateNEMolodenskyBadekas has done its own ECEF datum shift.
        /// </summary>
        private ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation ctRefEllips_Local;

        /// <summary>
        /// transformation from/to GGRS87
        /// </summary>
        private ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation ctWGS84_GGRS87;
        /// <summary>
        /// Inverse of ctWGS84_GGRS87, created together with it in the Greek branch.
        /// </summary>
        private ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation ctGGRS87_WGS84;
        /// <summary>
        /// Greek correction table; created only when null, so it survives repeated ApplyParameters
        /// calls until Reset disposes it.
        /// </summary>
        private TGGRS87CoordCorrections vGGRS87;

        /// <summary>
        /// E/N or lat/lon correction table for the current code; each branch that needs one
        /// disposes the previous table before creating its own. When a lookup returns false, the
        /// calling conversion returns false.
        /// </summary>
        private GridCorrections vGridCorrections;
        /// <summary>
        /// Datum-shift grid for the France code; gives per-point Dx, Dy, Dz values that are written
        /// into tmLocal and tmLocalInv.
        /// </summary>
        private DatumCorrections vDatumCorrections;
        /// <summary>
        /// Helper that performs the whole projection for the Cassini, Belgium, Ireland, Romanian
        /// and Hungarian codes.
        /// </summary>
        private ExternalCoordSystem vExtCoordSys;

        /// <summary>
        /// True while RTCM 3.1 mode is on. Only SetRTCM31 sets it; Init and Reset clear it. The
        /// 1021, 1023 and 1025 setters ignore their input while it is false.
        /// </summary>
        private bool m_bUseRTCM31;
        /// <summary>
        /// Which RTCM corrections apply; SetRTCM1023 masks a message's adjustment flags with it,
        /// and CalculateNERTCM31 branches on it. ResetRTCMData sets None.
        /// </summary>
        private RTCM31ProcessMode m_RTCM31ProcessMode;
        /// <summary>
        /// True once a 1023 has been accepted; CalculateNERTCM31 returns false with zero outputs
        /// until then.
        /// </summary>
        private bool m_bRTCMData;

        /// <summary>
        /// True after an accepted 1021; SetRTCM31 writes the stored message back into the RTCM31
        /// systems when the mode is switched on again.
        /// </summary>
        private bool m_bRTCM1021;
        /// <summary>
        /// True while a TM 1025 is held; also tells IsRTCM1025Changed whether a previous message
        /// exists to compare with.
        /// </summary>
        private bool m_bRTCM1025;
        /// <summary>
        /// Last accepted 1021; its height indicator (1, 2 or other) selects how CalculateNERTCM31
        /// combines the height delta.
        /// </summary>
        private MIRITIA.Core.RTCM1021 m_rtcm1021;
        /// <summary>
        /// Last accepted 1023, with its adjustment flags already masked by the process mode and by
        /// the WGS84 ellipsoid check.
        /// </summary>
        private MIRITIA.Core.RTCM1023 m_rtcm1023;
        /// <summary>
        /// Last accepted TM 1025, the baseline for detecting a changed projection.
        /// </summary>
        private MIRITIA.Core.RTCM1025 m_rtcm1025;

        /// <summary>
        /// 3x3 small-angle rotation matrix built from the datum rotations, converted from
        /// arcseconds to radians; allocated on the first Molodensky-Badekas apply and refilled on
        /// later ones.
        /// </summary>
        private MIRITIA.Core.Matrix.GeneralMatrix m_datumRotation;

        /// <summary>
        /// Value returned by ScaleFactor; reset to 1 on each apply and set by branches that read
        /// Parameters[4]. Example: TM with Parameters[4] = 0.9996 gives 0.9996, Lambert 2SP leaves
        /// 1.
        /// </summary>
        private double m_dScale;

        /// <summary>
        /// Delegate CalculateNE calls; ApplyParameters picks it per code, and SetRTCM31 replaces it
        /// with CalculateNERTCM31 while RTCM mode is on.
        /// </summary>
        TProcCalculateNE m_procCalculateNE;
        /// <summary>
        /// Delegate CalculateLL calls; chosen by ApplyParameters only, RTCM mode leaves it alone.
        /// </summary>
        TProcCalculateLL m_procCalculateLL;

        /// <summary>
        /// build a coordinate system
        /// </summary>
        /// <param name="sMainPath"></param>
        public CoordSystem(string sMainPath)
        {
            // Both constructors go through Init, so they leave the object in the same state apart
            // from the main path.
            Init(sMainPath);
        }
        /// <summary>
        /// constructor required by Android runtime
        /// </summary>
        /// <param name="handle">JNI handle</param>
        /// <param name="transfer">JNI handle ownership</param>
        public CoordSystem(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
            // The JNI constructor passes an empty main path; every other field is set up as in the
            // public constructor.
            Init("");
        }

        /// <summary>
        /// Sets every field to a neutral state: empty name and code, fresh datum and ellipsoid,
        /// zero parameters, RTCM off and the standard delegates. No projected systems or transforms
        /// exist yet, so a CalculateNE or CalculateLL before ApplyParameters fails inside the
        /// delegate and the wrapper returns false.
        /// </summary>
        private void Init(string sMainPath)
        {
            m_sMainPath = sMainPath;
            Localization.LoadStrings();
            // USER_SYSTEMS is static, so each new instance overwrites the shared label with the
            // first localized string after loading the strings.
            USER_SYSTEMS = Localization.strList[0];

            Name = "";
            ProjectionCodex = "";
            this.Datum = new Datum();
            this.Ellipsoid = new Ellipsoid();

            // Ten slots, read by ApplyParameters as: 0 latitude of origin and 1 central meridian
            // (radians), 2 false easting, 3 false northing, 4 scale factor, 5 and 6 standard
            // parallels, or pseudo standard parallel and azimuth for Krovak codes (radians).
            Parameters = new double[MAX_COORDSYS_PARAMETERS];
            for (int i = 0; i < MAX_COORDSYS_PARAMETERS; i++)
            {
                Parameters[i] = 0;
            }
            UserDefined = true;


            // The factories and the WGS84 system exist for the object's whole life; every
            // conversion turns its radian input into degrees before handing it to these
            // transforms.
            ctFac = new ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory();
            cFac = new ProjNet.CoordinateSystems.CoordinateSystemFactory();
            gcsWGS84 = cFac.CreateGeographicCoordinateSystem("WGS84 Geographic",
                          ProjNet.CoordinateSystems.AngularUnit.Degrees,
                          ProjNet.CoordinateSystems.HorizontalDatum.WGS84,
                          ProjNet.CoordinateSystems.PrimeMeridian.Greenwich,
                          new ProjNet.CoordinateSystems.AxisInfo("East", ProjNet.CoordinateSystems.AxisOrientationEnum.East),
                          new ProjNet.CoordinateSystems.AxisInfo("North", ProjNet.CoordinateSystems.AxisOrientationEnum.North));

            // vGridCorrections and vDatumCorrections are not touched here; they start out null as
            // reference fields do.
            vGGRS87 = null;
            vExtCoordSys = null;

            // Scale 1 until ApplyParameters sets it from the parameters.
            m_dScale = 1;

            m_bUseRTCM31 = false;
            // At this point no RTCM31 system exists, so ResetRTCM1021DatumParameters skips both of
            // its branches and only the flags and mode are cleared.
            ResetRTCMData();

            // Standard delegates, so a later ApplyParameters that falls to the default TM branch
            // keeps the same pair.
            m_procCalculateNE = new TProcCalculateNE(CalculateNEStandard);
            m_procCalculateLL = new TProcCalculateLL(CalculateLLStandard);

            // The callback is static in ProjNet; clearing it means no per-point datum-shift
            // callback is left active for any instance.
            ProjNet.CoordinateSystems.Transformations.DatumTransform.OnGetDatumParameters = null;
        }
        /// <summary>
        /// return a procedure to get the geoid
        /// </summary>
        public TProcCalculateNE GetProcCalcNEforGeoid()
        {
            // Only the two UK grid codes get a delegate, and it is CalculateNEStandard, which
            // projects without the grid correction that CalculateNEGridCoord adds. Every other
            // code yields null, so callers must check for it.
            if (ProjectionCodex == PROJECTION_OSNT02_UK || ProjectionCodex == PROJECTION_OSNT15_UK)
            {
                return new TProcCalculateNE(CalculateNEStandard);
            }
            return null;
        }

        /// <summary>
        /// Narrower than IsTM: plain TM, the two UK grids and the two Spanish grids only.
        /// CalcConvergenceAngle uses it, so convergence is computed only for these codes.
        /// </summary>
        private bool ProjectionBasedOnTM()
        {
            if (ProjectionCodex == PROJECTION_TM ||
                ProjectionCodex == PROJECTION_OSNT02_UK ||
                ProjectionCodex == PROJECTION_OSNT15_UK ||
                ProjectionCodex == PROJECTION_SPAIN_IGN_GRID ||
                ProjectionCodex == PROJECTION_BALEARES_IGN_GRID)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// calculate convergence angle (in degrees)
        /// </summary>
        /// <param name="dOriginLongitude">origin longitude</param>
        /// <param name="dLongitude">longitude</param>
        /// <param name="dLatitude">latitude</param>
        /// <param name="dConvAngle">convergence angle</param>
        /// <returns></returns>
        public bool CalcConvergenceAngle(double dOriginLongitude, double dLongitude, double dLatitude, out double dConvAngle)
        {
            // Inputs are radians: the band is 6 degrees (PI*6/180 ≈ 0.1047) either side of the
            // origin longitude. Example: longitude difference 0.02 at latitude 0.7854 gives 0.02 ×
            // 0.7071 ≈ 0.01414, in the same unit as the inputs.
            if (ProjectionBasedOnTM() && Math.Abs(dLongitude - dOriginLongitude) <= Math.PI * 6 / 180)
            {
                dConvAngle = (dLongitude - dOriginLongitude) * Math.Sin(dLatitude);
                return true;
            }
            // Outside the band or for other projections the angle is 0 and the result false, so
            // callers can tell "not computed" from a true zero.
            dConvAngle = 0;
            return false;
        }

        /// <summary>
        /// scale factor
        /// </summary>
        public double ScaleFactor
        {
            // The value set by the last apply; it does not change with position
            // (CalculateScaleFactor2 gives the point scale).
            get { return m_dScale; }
        }
        /// <summary>
        /// true if RTCM 3.1 is in use
        /// </summary>
        public bool RTCM31
        {
            get { return m_bUseRTCM31; }
        }
        /// <summary>
        /// set RTCM31 parameters
        /// </summary>
        /// <param name="bRTCM31">is using rTCM31 </param>
        /// <param name="processMode">process mode</param>
        public void SetRTCM31(bool bRTCM31, RTCM31ProcessMode processMode)
        {
            // Calls that repeat the current flag and mode do nothing, so the transforms already
            // built stay in place.
            if (m_bUseRTCM31 != bRTCM31 || m_RTCM31ProcessMode != processMode)
            {
                m_bUseRTCM31 = bRTCM31;
                m_RTCM31ProcessMode = processMode;
                if (m_bUseRTCM31)
                {
                    // Only the NE direction switches to the RTCM path; the LL delegate keeps what
                    // ApplyParameters chose.
                    m_procCalculateNE = new TProcCalculateNE(CalculateNERTCM31);
                    // ApplyParameters rebuilds the RTCM31 systems from the local definition, so a
                    // 1021 stored earlier must be written back here. The forward system takes the
                    // negated 1021 scale and the inverse the positive one, the same sign split
                    // ApplyParameters uses for the local datum.
                    if (m_bRTCM1021)
                    {
                        tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Ellipsoid = cFac.CreateFlattenedSphere("E1", m_rtcm1021.dEllipsoidA, m_rtcm1021.dEllipsoidInvF, ProjNet.CoordinateSystems.LinearUnit.Metre);
                        tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Ellipsoid = cFac.CreateFlattenedSphere("E1", m_rtcm1021.dEllipsoidA, m_rtcm1021.dEllipsoidInvF, ProjNet.CoordinateSystems.LinearUnit.Metre);

                        tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dx = m_rtcm1021.dShiftX;
                        tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dy = m_rtcm1021.dShiftY;
                        tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dz = m_rtcm1021.dShiftZ;
                        tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ex = m_rtcm1021.dRotX;
                        tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ey = m_rtcm1021.dRotY;
                        tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ez = m_rtcm1021.dRotZ;
                        tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ppm = -m_rtcm1021.dScale;

                        tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dx = m_rtcm1021.dShiftX;
                        tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dy = m_rtcm1021.dShiftY;
                        tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dz = m_rtcm1021.dShiftZ;
                        tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ex = m_rtcm1021.dRotX;
                        tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ey = m_rtcm1021.dRotY;
                        tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ez = m_rtcm1021.dRotZ;
                        tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ppm = m_rtcm1021.dScale;
                    }

                    // A stored 1025 is re-applied only for TM, the only projection code
                    // SetRTCM1025 accepts; the new projection goes into both RTCM31 systems.
                    if (m_bRTCM1025 && m_rtcm1025.ProjectionCodex == PROJECTION_TM)
                    {
                        List<ProjNet.CoordinateSystems.ProjectionParameter> parameters = new List<ProjNet.CoordinateSystems.ProjectionParameter>(5);
                        parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("latitude_of_origin", m_rtcm1025.LatitudeOrigin * 180d / Math.PI));
                        parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("central_meridian", m_rtcm1025.LongitudeOrigin * 180d / Math.PI));
                        parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("scale_factor", m_rtcm1025.Scale));
                        parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("false_easting", m_rtcm1025.FalseEast));
                        parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("false_northing", m_rtcm1025.FalseNorth));
                        ProjNet.CoordinateSystems.IProjection projTM = cFac.CreateProjection("Transverse Mercator", "Transverse_Mercator", parameters);
                        tmLocalRTCM31.Projection = projTM;
                        tmLocalInvRTCM31.Projection = projTM;
                    }

                    // Transforms are rebuilt only when a stored message changed the RTCM31
                    // systems; otherwise the ones built by ApplyParameters remain.
                    if (m_bRTCM1021 || m_bRTCM1025)
                    {
                        ctWGS84_LocalTM_RTCM31 = ctFac.CreateFromCoordinateSystems(gcsWGS84, tmLocalRTCM31);
                        LocalTM_ctWGS84_RTCM31 = ctFac.CreateFromCoordinateSystems(tmLocalInvRTCM31, gcsWGS84);
                    }
                }
                else
                {
                    string sMessage;
                    // Switching RTCM off, or changing mode while it is off, rebuilds everything
                    // from the public fields and restores the per-code NE delegate; the warning
                    // text ApplyParameters returns is not passed on.
                    ApplyParameters(out sMessage);
                }
            }
        }
        /// <summary>
        /// true if it reicived data with RTC3.1
        /// </summary>
        public bool RTCM31Data
        {
            // Set by SetRTCM1023 and cleared by ResetRTCMData and ResetRTCM1023Parameters.
            get { return m_bRTCMData; }
        }

        /// <summary>
        /// reset the coordinate system
        /// </summary>
        public void Reset()
        {
            // Clears the description and releases every helper. The ProjNet systems and transforms
            // from the last apply stay in their fields, so ApplyParameters must run again before
            // conversions reflect the reset state.
            Name = "";
            ProjectionCodex = "";
            this.Datum.Reset();
            this.Ellipsoid.Reset();
            for (int i = 0; i < MAX_COORDSYS_PARAMETERS; i++)
            {
                Parameters[i] = 0;
            }
            UserDefined = true;

            // Each helper is disposed and then set to null, so the next apply creates a fresh one;
            // vGGRS87 in particular is created only when null.
            if (vGGRS87 != null)
            {
                vGGRS87.Dispose();
                vGGRS87 = null;
            }
            if (vExtCoordSys != null)
            {
                vExtCoordSys.Dispose();
                vExtCoordSys = null;
            }
            if (vGridCorrections != null)
            {
                vGridCorrections.Dispose();
                vGridCorrections = null;
            }
            if (vDatumCorrections != null)
            {
                vDatumCorrections.Dispose();
                vDatumCorrections = null;
            }

            // RTCM mode off and stored messages forgotten, mirroring Init.
            m_bUseRTCM31 = false;
            ResetRTCMData();

            // Standard delegates back in place of any grid, external or RTCM delegate.
            m_procCalculateNE = new TProcCalculateNE(CalculateNEStandard);
            m_procCalculateLL = new TProcCalculateLL(CalculateLLStandard);

            // Clear the static datum callback so no per-point shift outlives the reset.
            ProjNet.CoordinateSystems.Transformations.DatumTransform.OnGetDatumParameters = null;
        }
        /// <summary>
        /// reset data read from Rtcm31
        /// </summary>
        public void ResetRTCMData()
        {
            // With mode None, any 1023 that SetRTCM1023 accepts before a new mode is set gets both
            // adjustment flags masked off.
            m_RTCM31ProcessMode = RTCM31ProcessMode.None;
            m_bRTCMData = false;
            m_bRTCM1021 = false;
            m_bRTCM1025 = false;

            // Writes the local ellipsoid and datum back into the RTCM31 systems, if they exist,
            // undoing any 1021.
            ResetRTCM1021DatumParameters();
            ResetRTCM1023Parameters();
            ResetRTCM1025();
        }
        /// <summary>
        /// create description of the coordinate system
        /// </summary>
        /// <param name="bIncludeName"></param>
        public string LocalizationDetails(bool bIncludeName)
        {
            // An unnamed system gets the second localized string alone, without projection, datum
            // or ellipsoid.
            if (Name.Length == 0)
            {
                return Localization.strList[1];
            }
            string sText = "";
            if (bIncludeName)
            {
                // Only the text after the first '@' is shown. Example: Name "A@B", code TM, datum
                // D, ellipsoid E gives "B (TM D E)"; with bIncludeName false the result starts at
                // " (".
                int iPos = Name.IndexOf('@');
                if (iPos >= 0)
                {
                    sText = Name.Substring(iPos + 1);
                }
                else
                {
                    sText = Name;
                }
            }
            // Datum.Name and Ellipsoid.Name are read without a null check, so both objects must
            // exist; Init, Reset and deserialization provide them.
            return sText + " (" + ProjectionCodex + " " + this.Datum.Name + " " + this.Ellipsoid.Name + ")";
        }
        /// <summary>
        /// provide the textual description of the projection
        /// </summary>
        /// <param name="sPrj"></param>
        public string ProjectionDescription(string sPrj)
        {
            // Fixed labels for known codes; any other code is returned unchanged, including
            // OS_RD2008, TM_GGRS87, RM_STEREO70, RM_STEREO30 and NRW-GRID.
            if (sPrj == PROJECTION_TM)
            {
                return "Trasverse Mercator";
            }
            else if (sPrj == PROJECTION_TM_NAD27)
            {
                return "Tras.Merc. NAD27";
            }
            else if (sPrj == PROJECTION_OM)
            {
                return "Oblique Mercator";
            }
            else if (sPrj == PROJECTION_OS)
            {
                return "Oblique Stereo";
            }
            else if (sPrj == PROJECTION_LAMBERT_2SP)
            {
                return "Lambert 2SP";
            }
            else if (sPrj == PROJECTION_LAMBERT2SP_NAD27)
            {
                return "Lamb.2SP NAD27";
            }
            else if (sPrj == PROJECTION_LAMBERT_1SP)
            {
                return "Lambert 1SP";
            }
            else if (sPrj == PROJECTION_LAMBERT2SP_BELGIUM)
            {
                return "Belgium Grid";
            }
            else if (sPrj == PROJECTION_SPAIN_IGN_GRID)
            {
                return "Spain IGN Grid";
            }
            else if (sPrj == PROJECTION_BALEARES_IGN_GRID)
            {
                return "Baleares IGN Grid";
            }
            else if (sPrj == PROJECTION_OSNT02_UK)
            {
                return "UK Grid OSTN02";
            }
            else if (sPrj == PROJECTION_OSNT15_UK)
            {
                return "UK Grid OSTN15";
            }
            else if (sPrj == PROJECTION_BAHRAIN_AINALABD)
            {
                return "Bahrain Ain Al Abd";
            }
            else if (sPrj == PROJECTION_IRELAND_GRID)
            {
                return "Ireland Grid";
            }
            else if (sPrj == PROJECTION_FRANCE_GRID)
            {
                return "France Grid";
            }
            else if (sPrj == PROJECTION_HUNGARY_EOV2009)
            {
                return "Hungary EOV2009";
            }
            else if (sPrj == PROJECTION_HUNGARY_EOV2014)
            {
                return "Hungary EOV2014";
            }
            else if (sPrj == PROJECTION_KROVAK)
            {
                return "Krovak";
            }
            else if (sPrj == PROJECTION_SLOVAKIA_SJTSK_GRID)
            {
                return "Slovakia Grid S-JTSK";
            }
            else if (sPrj == PROJECTION_CZECH_JTSK_GRID)
            {
                return "CZech JTSK 2018";
            }
            else if (sPrj == PROJECTION_CASSINI)
            {
                return "Cassini";
            }
            // Fallback so a caller always gets printable text, even for an empty or unknown code.
            return sPrj;
        }

        /// <summary>
        /// apply parameters to this coordinate sytem
        /// </summary>
        /// <param name="sMessage"></param>
        public void ApplyParameters(out string sMessage)
        {
            // Rebuilds every ProjNet object from the public fields and picks the NE/LL delegates
            // for ProjectionCodex. sMessage stays empty unless a required grid or helper reports
            // that it is not active; the conversion is still set up in that case.
            sMessage = "";
            // Reset to 1 on every call; Lambert 2SP and branches that do not read Parameters[4]
            // leave it there.
            m_dScale = 1;
            // Undoes an ellipsoid swap from an earlier NAD27 apply before any transform is built
            // from gcsWGS84.
            gcsWGS84.HorizontalDatum.Ellipsoid = ProjNet.CoordinateSystems.Ellipsoid.WGS84;
            // Static ProjNet switch; every branch here ends with it on, and it affects all
            // instances.
            ProjNet.CoordinateSystems.Transformations.GeocentricTransform.ECEF2LLH_NEW = true;

            // Local ellipsoid from semi-major axis and inverse flattening, e.g. A 6378137 and InvF
            // 298.257223563 for WGS84.
            ProjNet.CoordinateSystems.IEllipsoid ell = cFac.CreateFlattenedSphere("E1", this.Ellipsoid.A, this.Ellipsoid.InvF, ProjNet.CoordinateSystems.LinearUnit.Metre);
            ProjNet.CoordinateSystems.IHorizontalDatum hd1 = cFac.CreateHorizontalDatum("D1", ProjNet.CoordinateSystems.DatumType.HD_Geocentric, ell, null);
            // Forward datum: shifts and rotations from Datum, scale negated. hd2 below has the
            // same values with a positive scale and feeds only the inverse systems, so the two
            // directions apply the datum scale with opposite signs.
            hd1.Wgs84Parameters = new ProjNet.CoordinateSystems.Wgs84ConversionInfo(this.Datum.ShiftX, this.Datum.ShiftY, this.Datum.ShiftZ, this.Datum.RotX, this.Datum.RotY, this.Datum.RotZ, -this.Datum.Scale);
            ProjNet.CoordinateSystems.IHorizontalDatum hd2 = cFac.CreateHorizontalDatum("D2", ProjNet.CoordinateSystems.DatumType.HD_Geocentric, ell, null);
            hd2.Wgs84Parameters = new ProjNet.CoordinateSystems.Wgs84ConversionInfo(this.Datum.ShiftX, this.Datum.ShiftY, this.Datum.ShiftZ, this.Datum.RotX, this.Datum.RotY, this.Datum.RotZ, this.Datum.Scale);
            // Two geographic systems on the local ellipsoid: "Dest" on hd1 for forward transforms,
            // "DestInv" on hd2 for inverse ones.
            ProjNet.CoordinateSystems.IGeographicCoordinateSystem gcsCoordinateSystem = cFac.CreateGeographicCoordinateSystem("Dest",
                          ProjNet.CoordinateSystems.AngularUnit.Degrees,
                          hd1,
                          ProjNet.CoordinateSystems.PrimeMeridian.Greenwich,
                          new ProjNet.CoordinateSystems.AxisInfo("East", ProjNet.CoordinateSystems.AxisOrientationEnum.East),
                          new ProjNet.CoordinateSystems.AxisInfo("North", ProjNet.CoordinateSystems.AxisOrientationEnum.North));
            ProjNet.CoordinateSystems.IGeographicCoordinateSystem gcsCoordinateSystemInv = cFac.CreateGeographicCoordinateSystem("DestInv",
                          ProjNet.CoordinateSystems.AngularUnit.Degrees,
                          hd2,
                          ProjNet.CoordinateSystems.PrimeMeridian.Greenwich,
                          new ProjNet.CoordinateSystems.AxisInfo("East", ProjNet.CoordinateSystems.AxisOrientationEnum.East),
                          new ProjNet.CoordinateSystems.AxisInfo("North", ProjNet.CoordinateSystems.AxisOrientationEnum.North));

            // Angles in Parameters are radians and ProjNet wants degrees. Example: Parameters[0] =
            // 0.7854 becomes 45.0.
            parameters = new List<ProjNet.CoordinateSystems.ProjectionParameter>(5);
            parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("latitude_of_origin", Parameters[0] * 180 / Math.PI));
            parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("central_meridian", Parameters[1] * 180 / Math.PI));
            // Two-parallel conic codes take the standard parallels from Parameters[5] and [6] and
            // a fixed scale of 1, so m_dScale stays 1.
            if (ProjectionCodex == PROJECTION_LAMBERT_2SP || ProjectionCodex == PROJECTION_LAMBERT2SP_BELGIUM || ProjectionCodex == PROJECTION_LAMBERT2SP_NAD27)
            {
                parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("standard_parallel_1", Parameters[5] * 180 / Math.PI));
                parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("standard_parallel_2", Parameters[6] * 180 / Math.PI));
                parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("scale_factor", 1));
                ProjNet.CoordinateSystems.Transformations.GeocentricTransform.ECEF2LLH_NEW = true;
            }
            else if (ProjectionCodex == PROJECTION_LAMBERT_1SP || ProjectionCodex == PROJECTION_FRANCE_GRID)
            {
                // One-parallel and France codes pass the latitude of origin as both standard
                // parallels, with the scale from Parameters[4].
                parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("standard_parallel_1", Parameters[0] * 180 / Math.PI));
                parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("standard_parallel_2", Parameters[0] * 180 / Math.PI));
                parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("scale_factor", Parameters[4]));
                m_dScale = Parameters[4];
                ProjNet.CoordinateSystems.Transformations.GeocentricTransform.ECEF2LLH_NEW = true;
            }
            else if (ProjectionCodex == PROJECTION_KROVAK || ProjectionCodex == PROJECTION_SLOVAKIA_SJTSK_GRID || ProjectionCodex == PROJECTION_CZECH_JTSK_GRID)
            {
                // Krovak-family codes use different parameter names, so the two entries added
                // above are removed and replaced by center, scale, pseudo standard parallel and
                // azimuth. The bicubic entry is 1 only for the Czech code.
                parameters.Clear();
                parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("latitude_of_center", Parameters[0] * 180 / Math.PI));
                parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("longitude_of_center", Parameters[1] * 180 / Math.PI));
                parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("scale_factor", Parameters[4]));
                parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("pseudo_standard_parallel_1", Parameters[5] * 180 / Math.PI));
                parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("azimuth", Parameters[6] * 180 / Math.PI));
                if (ProjectionCodex == PROJECTION_CZECH_JTSK_GRID)
                {
                    parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("bicubic", 1));
                }
                else
                {
                    parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("bicubic", 0));
                }
                m_dScale = Parameters[4];
                ProjNet.CoordinateSystems.Transformations.GeocentricTransform.ECEF2LLH_NEW = true;
            }
            else
            {
                // All other codes take the scale from Parameters[4], e.g. 0.9996.
                parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("scale_factor", Parameters[4]));
                m_dScale = Parameters[4];
            }
            // False easting and northing are appended for every branch, after the
            // projection-specific entries.
            parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("false_easting", Parameters[2]));
            parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("false_northing", Parameters[3]));


            // Each branch creates the projection and chooses the delegates; the branches that need
            // correction files also report an inactive file through sMessage.
            if (ProjectionCodex == PROJECTION_TM)
            {
                m_projection = cFac.CreateProjection("Transverse Mercator", "Transverse_Mercator", parameters);
                m_procCalculateNE = new TProcCalculateNE(CalculateNEStandard);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLStandard);
            }
            else if (ProjectionCodex == PROJECTION_OM)
            {
                m_projection = cFac.CreateProjection("Oblique Mercator", "oblique_mercator", parameters);
                m_procCalculateNE = new TProcCalculateNE(CalculateNEStandard);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLStandard);
            }
            else if (ProjectionCodex == PROJECTION_OS)
            {
                m_projection = cFac.CreateProjection("Stereo", "stereo", parameters);
                m_procCalculateNE = new TProcCalculateNE(CalculateNEStandard);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLStandard);
            }
            else if (ProjectionCodex == PROJECTION_LAMBERT_2SP)
            {
                m_projection = cFac.CreateProjection("Lambert2sp", "lambert_conformal_conic_2sp", parameters);
                m_procCalculateNE = new TProcCalculateNE(CalculateNEStandard);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLStandard);
            }
            else if (ProjectionCodex == PROJECTION_LAMBERT_1SP)
            {
                m_projection = cFac.CreateProjection("Lambert1sp", "lambert_conformal_conic", parameters);
                m_procCalculateNE = new TProcCalculateNE(CalculateNEStandard);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLStandard);
            }
            else if (ProjectionCodex == PROJECTION_CASSINI)
            {
                // Cassini: the external helper does the projection, using the local ellipsoid and
                // Parameters[0..3]. A TM projection is still created so tmLocal and the transforms
                // exist for code that reads them.
                if (vExtCoordSys != null) vExtCoordSys.Dispose();
                vExtCoordSys = new CassiniCoordSystem(ell.SemiMajorAxis, ell.InverseFlattening, Parameters[0], Parameters[1], Parameters[2], Parameters[3]);
                m_projection = cFac.CreateProjection("Transverse Mercator", "Transverse_Mercator", parameters);
                m_procCalculateNE = new TProcCalculateNE(CalculateNEExtProjection);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLExtProjection);
            }
            else if (ProjectionCodex == PROJECTION_KROVAK)
            {
                m_projection = cFac.CreateProjection("Krovak", "krovak", parameters);
                m_procCalculateNE = new TProcCalculateNE(CalculateNEStandard);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLStandard);
            }
            else if (ProjectionCodex == PROJECTION_TM_GRK_GGRS87)
            {
                m_projection = cFac.CreateProjection("Transverse Mercator", "Transverse_Mercator", parameters);
                // Created only when null, so later applies reuse the same Greek table until Reset.
                if (vGGRS87 == null)
                {
                    vGGRS87 = new TGGRS87CoordCorrections(m_sMainPath);
                }
                if (!vGGRS87.Active())
                {
                    sMessage = Localization.strList[2] + Core.Common.CRCR + "Greece_EN";
                }
                // A fixed TM on gcsWGS84, independent of Parameters; its output is used only to
                // look up the Greek corrections, while the local grid values still come from
                // tmLocal.
                List<ProjNet.CoordinateSystems.ProjectionParameter> projParameters = new List<ProjNet.CoordinateSystems.ProjectionParameter>(5);
                projParameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("latitude_of_origin", 0));
                projParameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("central_meridian", 24));
                projParameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("scale_factor", 0.9996));
                projParameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("false_easting", 500000));
                projParameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("false_northing", -2000000));
                ProjNet.CoordinateSystems.IProjection projTM = cFac.CreateProjection("Transverse Mercator", "Transverse_Mercator", projParameters);
                ProjNet.CoordinateSystems.IProjectedCoordinateSystem tmGGRS87 = cFac.CreateProjectedCoordinateSystem("WGS84 GGRS87", gcsWGS84,
                                                                                projTM,
                                                                                ProjNet.CoordinateSystems.LinearUnit.Metre,
                                                                                new ProjNet.CoordinateSystems.AxisInfo("East", ProjNet.CoordinateSystems.AxisOrientationEnum.East),
                                                                                new ProjNet.CoordinateSystems.AxisInfo("North", ProjNet.CoordinateSystems.AxisOrientationEnum.North));
                ctWGS84_GGRS87 = ctFac.CreateFromCoordinateSystems(gcsWGS84, tmGGRS87);
                ctGGRS87_WGS84 = ctFac.CreateFromCoordinateSystems(tmGGRS87, gcsWGS84);
                m_procCalculateNE = new TProcCalculateNE(CalculateNEGreece);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLGreece);
                // The scale is fixed here, whatever Parameters[4] holds.
                m_dScale = 0.9996;
            }
            else if (ProjectionCodex == PROJECTION_LAMBERT2SP_BELGIUM)
            {
                if (vExtCoordSys != null) vExtCoordSys.Dispose();
                // Belgium uses the Ireland delegates, which hand the conversion to the external
                // helper; the two-parallel projection is built so the standard path used inside
                // them has a transform.
                vExtCoordSys = new TBelgiumCoordSystem(m_sMainPath);
                m_projection = cFac.CreateProjection("Lambert2sp", "lambert_conformal_conic_2sp", parameters);
                if (!vExtCoordSys.Active())
                {
                    sMessage = Localization.strList[2] + Core.Common.CRCR + "Belgium";
                }
                m_procCalculateNE = new TProcCalculateNE(CalculateNEIreland);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLIreland);
            }
            else if (ProjectionCodex == PROJECTION_FRANCE_GRID)
            {
                if (vDatumCorrections != null) vDatumCorrections.Dispose();
                // France: the grid gives datum shifts per point, and the France delegates write
                // them into tmLocal and tmLocalInv before each projection.
                vDatumCorrections = new DatumCorrections(m_sMainPath, "gr3df97a");
                if (!vDatumCorrections.Active())
                {
                    sMessage = Localization.strList[2] + Core.Common.CRCR + "gr3df97a";
                }
                m_projection = cFac.CreateProjection("Lambert1sp", "lambert_conformal_conic", parameters);
                m_procCalculateNE = new TProcCalculateNE(CalculateNEDatumCoord);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLDatumCoord);
            }
            else if (ProjectionCodex == PROJECTION_OSRDNAP2008_NETHERLAND)
            {
                if (vGridCorrections != null) vGridCorrections.Dispose();
                // Netherlands: stereographic projection with corrections added in E/N space by
                // CalculateNEGridCoord.
                vGridCorrections = new Netherlands(m_sMainPath, "RD2008");
                m_projection = cFac.CreateProjection("Stereo", "stereo", parameters);
                if (!vGridCorrections.Active())
                {
                    sMessage = Localization.strList[2] + Core.Common.CRCR + "RD2008";
                }
                m_procCalculateNE = new TProcCalculateNE(CalculateNEGridCoord);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLGridCoord);
            }
            else if (ProjectionCodex == PROJECTION_BAHRAIN_AINALABD)
            {
                if (vGridCorrections != null) vGridCorrections.Dispose();
                // Bahrain: TM with E/N grid corrections.
                vGridCorrections = new GridCorrections(m_sMainPath, "Bahrv1SGEM");
                m_projection = cFac.CreateProjection("Transverse Mercator", "Transverse_Mercator", parameters);
                if (!vGridCorrections.Active())
                {
                    sMessage = Localization.strList[2] + Core.Common.CRCR + "Bahrv1SGEM";
                }
                m_procCalculateNE = new TProcCalculateNE(CalculateNEGridCoord);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLGridCoord);
            }
            else if (ProjectionCodex == PROJECTION_IRELAND_GRID)
            {
                if (vExtCoordSys != null) vExtCoordSys.Dispose();
                // Ireland: the external helper does the final conversion; the TM projection feeds
                // the standard step used inside the Ireland delegates.
                vExtCoordSys = new TIrelandCoordSystem(m_sMainPath);
                m_procCalculateNE = new TProcCalculateNE(CalculateNEIreland);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLIreland);
                m_projection = cFac.CreateProjection("Transverse Mercator", "Transverse_Mercator", parameters);
                if (!vExtCoordSys.Active())
                {
                    sMessage = Localization.strList[2] + Core.Common.CRCR + "IrelandIG";
                }
            }
            else if (ProjectionCodex == PROJECTION_SPAIN_IGN_GRID || ProjectionCodex == PROJECTION_BALEARES_IGN_GRID)
            {
                // Spain and Baleares: corrections live in lat/lon space, so the NE direction
                // inverts the shift iteratively before projecting and the LL direction applies it
                // once after unprojecting.
                if (vGridCorrections != null) vGridCorrections.Dispose();
                if (ProjectionCodex == PROJECTION_SPAIN_IGN_GRID)
                {
                    vGridCorrections = new GridCorrections(m_sMainPath, "SpainIGNGrid");
                    m_projection = cFac.CreateProjection("Transverse Mercator", "Transverse_Mercator", parameters);
                }
                else if (ProjectionCodex == PROJECTION_BALEARES_IGN_GRID)
                {
                    vGridCorrections = new GridCorrections(m_sMainPath, "BalearesIGNGrid");
                    m_projection = cFac.CreateProjection("Transverse Mercator", "Transverse_Mercator", parameters);
                }
                if (!vGridCorrections.Active())
                {
                    if (ProjectionCodex == PROJECTION_SPAIN_IGN_GRID)
                    {
                        sMessage = Localization.strList[2] + Core.Common.CRCR + "SpainIGNGrid";
                    }
                    else if (ProjectionCodex == PROJECTION_BALEARES_IGN_GRID)
                    {
                        sMessage = Localization.strList[2] + Core.Common.CRCR + "BalearesIGNGrid";
                    }
                }
                m_procCalculateNE = new TProcCalculateNE(CalculateNEGridLatLonReverse);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLGridLatLonReverse);
            }
            else if (ProjectionCodex == PROJECTION_LAMBERT2SP_NAD27 || ProjectionCodex == PROJECTION_TM_NAD27)
            {
                if (vGridCorrections != null) vGridCorrections.Dispose();
                // NAD27 codes share one lat/lon correction grid and the same delegates as Spain;
                // only the projection differs.
                vGridCorrections = new GridCorrections(m_sMainPath, "CONUS");
                if (ProjectionCodex == PROJECTION_LAMBERT2SP_NAD27)
                {
                    m_projection = cFac.CreateProjection("Lambert2sp", "lambert_conformal_conic_2sp", parameters);
                }
                else
                {
                    m_projection = cFac.CreateProjection("Transverse Mercator", "Transverse_Mercator", parameters);
                }
                if (!vGridCorrections.Active())
                {
                    sMessage = Localization.strList[2] + Core.Common.CRCR + "CONUS";
                }
                // This replaces the ellipsoid of the shared WGS84 system in place, and it stays
                // replaced for every later transform built from gcsWGS84 until the next apply.
                gcsWGS84.HorizontalDatum.Ellipsoid = ell;
                m_procCalculateNE = new TProcCalculateNE(CalculateNEGridLatLonReverse);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLGridLatLonReverse);
            }
            else if (ProjectionCodex == PROJECTION_NRW_DE)
            {
                // North Rhine-Westphalia: lat/lon corrections applied directly before projection;
                // its transforms are rebuilt further down.
                if (vGridCorrections != null) vGridCorrections.Dispose();
                vGridCorrections = new GridCorrections(m_sMainPath, "Germany_NRW");
                m_projection = cFac.CreateProjection("Transverse Mercator", "Transverse_Mercator", parameters);
                if (!vGridCorrections.Active())
                {
                    sMessage = Localization.strList[2] + Core.Common.CRCR + "Germany_NRW";
                }
                m_procCalculateNE = new TProcCalculateNE(CalculateNEGridLatLonDirect);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLGridLatLonDirect);
            }
            else if (ProjectionCodex == PROJECTION_OSNT02_UK || ProjectionCodex == PROJECTION_OSNT15_UK)
            {
                // UK codes choose the table by code and share the TM projection and the E/N grid
                // delegates.
                if (vGridCorrections != null) vGridCorrections.Dispose();
                if (ProjectionCodex == PROJECTION_OSNT02_UK)
                {
                    vGridCorrections = new GridCorrections(m_sMainPath, "OSTN02_NTv2");
                }
                else if (ProjectionCodex == PROJECTION_OSNT15_UK)
                {
                    vGridCorrections = new GridCorrections(m_sMainPath, "OSTN15_NTv2");
                }
                m_projection = cFac.CreateProjection("Transverse Mercator", "Transverse_Mercator", parameters);
                if (!vGridCorrections.Active())
                {
                    if (ProjectionCodex == PROJECTION_OSNT02_UK)
                    {
                        sMessage = Localization.strList[2] + Core.Common.CRCR + "OSTN02_NTv2";
                    }
                    else if (ProjectionCodex == PROJECTION_OSNT15_UK)
                    {
                        sMessage = Localization.strList[2] + Core.Common.CRCR + "OSTN15_NTv2";
                    }
                }
                m_procCalculateNE = new TProcCalculateNE(CalculateNEGridCoord);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLGridCoord);
            }
            else if (ProjectionCodex == PROJECTION_SLOVAKIA_SJTSK_GRID)
            {
                if (vExtCoordSys != null) vExtCoordSys.Dispose();
                if (vGridCorrections != null) vGridCorrections.Dispose();
                // The third argument is true when Parameters[4] is negative; the same scale value
                // is also passed to the Krovak projection.
                vGridCorrections = new GridCorrections(m_sMainPath, "S-JTSK", Parameters[4] < 0);
                if (!vGridCorrections.Active())
                {
                    sMessage = Localization.strList[2] + Core.Common.CRCR + "Slovakia-SJTSK";
                }
                m_projection = cFac.CreateProjection("Krovak", "krovak", parameters);
                m_procCalculateNE = new TProcCalculateNE(CalculateNEGridCoord);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLGridCoord);
            }
            else if (ProjectionCodex == PROJECTION_CZECH_JTSK_GRID)
            {
                if (vExtCoordSys != null) vExtCoordSys.Dispose();
                if (vGridCorrections != null) vGridCorrections.Dispose();
                vGridCorrections = new GridCorrections(m_sMainPath, "JTSK-2018", Parameters[4] < 0);
                if (!vGridCorrections.Active())
                {
                    sMessage = Localization.strList[2] + Core.Common.CRCR + "CZech-JTSK";
                }
                m_projection = cFac.CreateProjection("Krovak", "krovak", parameters);
                m_procCalculateNE = new TProcCalculateNE(CalculateNEGridCoord);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLGridCoord);
            }
            else if (ProjectionCodex == PROJECTION_ROM_STEREO70 || ProjectionCodex == PROJECTION_ROM_STEREO30)
            {
                if (vExtCoordSys != null) vExtCoordSys.Dispose();
                // Romania: the external helper does both directions; the flag is true for the 1970
                // code. The TM projection is still built so the standard systems exist.
                vExtCoordSys = new RomanianCoordSystem(m_sMainPath, ProjectionCodex == PROJECTION_ROM_STEREO70);
                m_projection = cFac.CreateProjection("Transverse Mercator", "Transverse_Mercator", parameters);
                m_procCalculateNE = new TProcCalculateNE(CalculateNERomania);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLRomania);
            }
            else if (ProjectionCodex == PROJECTION_HUNGARY_EOV2009 ||
                     ProjectionCodex == PROJECTION_HUNGARY_EOV2014)
            {
                if (vExtCoordSys != null) vExtCoordSys.Dispose();
                if (vGridCorrections != null) vGridCorrections.Dispose();
                // Hungary: the external helper projects from the local ellipsoid, and the
                // correction table then adjusts the E/N result.
                vExtCoordSys = new HungarianCoordSystem();
                if (ProjectionCodex == PROJECTION_HUNGARY_EOV2009)
                {
                    vGridCorrections = new HungarianCorrections(m_sMainPath, "HUNGARYEOV2009");
                }
                else
                {
                    vGridCorrections = new HungarianCorrections(m_sMainPath, "HUNGARYEOV2014");
                }
                if (!vGridCorrections.Active())
                {
                    if (ProjectionCodex == PROJECTION_HUNGARY_EOV2009)
                    {
                        sMessage = Localization.strList[2] + Core.Common.CRCR + "HUNGARY-EOV2009";
                    }
                    else
                    {
                        sMessage = Localization.strList[2] + Core.Common.CRCR + "HUNGARY-EOV2014";
                    }
                }
                // Forward uses the hd1 geographic system and inverse the hd2 one, the same datum
                // sign split as tmLocal and tmLocalInv.
                ctWGS84_LocalEllips = ctFac.CreateFromCoordinateSystems(gcsWGS84, gcsCoordinateSystem);
                LocalEllips_ctWGS84 = ctFac.CreateFromCoordinateSystems(gcsCoordinateSystemInv, gcsWGS84);
                m_projection = cFac.CreateProjection("Oblique Mercator", "oblique_mercator", parameters);
                m_procCalculateNE = new TProcCalculateNE(CalculateNEHungaryEOV);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLHungaryEOV);
            }
            else
            {
                // Any other code, including an empty one, falls back to TM with the standard
                // delegates.
                m_projection = cFac.CreateProjection("Transverse Mercator", "Transverse_Mercator", parameters);
                m_procCalculateNE = new TProcCalculateNE(CalculateNEStandard);
                m_procCalculateLL = new TProcCalculateLL(CalculateLLStandard);
            }

            // tmLocal and tmLocalInv share m_projection and differ only in their datum.
            tmLocal = cFac.CreateProjectedCoordinateSystem("WGS84 Local TM",
                                                            gcsCoordinateSystem,
                                                            m_projection,
                                                            ProjNet.CoordinateSystems.LinearUnit.Metre,
                                                            new ProjNet.CoordinateSystems.AxisInfo("East", ProjNet.CoordinateSystems.AxisOrientationEnum.East),
                                                            new ProjNet.CoordinateSystems.AxisInfo("North", ProjNet.CoordinateSystems.AxisOrientationEnum.North));
            tmLocalInv = cFac.CreateProjectedCoordinateSystem("WGS84 Local TM",
                                                            gcsCoordinateSystemInv,
                                                            m_projection,
                                                            ProjNet.CoordinateSystems.LinearUnit.Metre,
                                                            new ProjNet.CoordinateSystems.AxisInfo("East", ProjNet.CoordinateSystems.AxisOrientationEnum.East),
                                                            new ProjNet.CoordinateSystems.AxisInfo("North", ProjNet.CoordinateSystems.AxisOrientationEnum.North));
            ctWGS84_LocalTM = ctFac.CreateFromCoordinateSystems(gcsWGS84, tmLocal);
            LocalTM_ctWGS84 = ctFac.CreateFromCoordinateSystems(tmLocalInv, gcsWGS84);

            // The RTCM31 systems are reset to the local definition on every apply; SetRTCM31
            // writes stored 1021/1025 data back when RTCM mode is switched on.
            tmLocalRTCM31 = cFac.CreateProjectedCoordinateSystem("WGS84 Local TM",
                                                            gcsCoordinateSystem,
                                                            m_projection,
                                                            ProjNet.CoordinateSystems.LinearUnit.Metre,
                                                            new ProjNet.CoordinateSystems.AxisInfo("East", ProjNet.CoordinateSystems.AxisOrientationEnum.East),
                                                            new ProjNet.CoordinateSystems.AxisInfo("North", ProjNet.CoordinateSystems.AxisOrientationEnum.North));
            tmLocalInvRTCM31 = cFac.CreateProjectedCoordinateSystem("WGS84 Local TM",
                                                            gcsCoordinateSystemInv,
                                                            m_projection,
                                                            ProjNet.CoordinateSystems.LinearUnit.Metre,
                                                            new ProjNet.CoordinateSystems.AxisInfo("East", ProjNet.CoordinateSystems.AxisOrientationEnum.East),
                                                            new ProjNet.CoordinateSystems.AxisInfo("North", ProjNet.CoordinateSystems.AxisOrientationEnum.North));
            ctWGS84_LocalTM_RTCM31 = ctFac.CreateFromCoordinateSystems(gcsWGS84, tmLocalRTCM31);
            LocalTM_ctWGS84_RTCM31 = ctFac.CreateFromCoordinateSystems(tmLocalInvRTCM31, gcsWGS84);

            // Delegate equality holds only when this branch picked CalculateNEStandard (TM, OM,
            // OS, Lambert 1SP/2SP, Krovak and the default). Only those switch to the
            // Molodensky-Badekas pair; grid and external branches keep their own delegates.
            if (m_procCalculateNE == CalculateNEStandard)
            {
                if (this.Datum.DatumType == TDatumType.MolodenskyBadekas)
                {
                    m_procCalculateNE = CalculateNEMolodenskyBadekas;
                    m_procCalculateLL = CalculateLLMolodenskyBadekas;
                }
            }
            // Built for any Molodensky-Badekas datum, including Cassini, whose NE and LL paths use
            // the matrix too. Example: RotZ = 1 arcsecond puts about 4.848e-6 at (0,1) and
            // −4.848e-6 at (1,0).
            if (this.Datum.DatumType == TDatumType.MolodenskyBadekas)
            {
                if (m_datumRotation == null)
                {
                    m_datumRotation = new MIRITIA.Core.Matrix.GeneralMatrix(3, 3);
                }
                m_datumRotation.SetElement(0, 0, 1);
                m_datumRotation.SetElement(0, 1, this.Datum.RotZ * SEC_TO_RAD);
                m_datumRotation.SetElement(0, 2, -this.Datum.RotY * SEC_TO_RAD);
                m_datumRotation.SetElement(1, 0, -this.Datum.RotZ * SEC_TO_RAD);
                m_datumRotation.SetElement(1, 1, 1);
                m_datumRotation.SetElement(1, 2, this.Datum.RotX * SEC_TO_RAD);
                m_datumRotation.SetElement(2, 0, this.Datum.RotY * SEC_TO_RAD);
                m_datumRotation.SetElement(2, 1, -this.Datum.RotX * SEC_TO_RAD);
                m_datumRotation.SetElement(2, 2, 1);
                // Forward-datum geographic system used as the source of ctRefEllips_Local, so that
                // transform only projects points already moved by CalculateNEMolodenskyBadekas.
                ProjNet.CoordinateSystems.IGeographicCoordinateSystem gcsCoordinateSystem1 = cFac.CreateGeographicCoordinateSystem("WGS84 Geographic",
                              ProjNet.CoordinateSystems.AngularUnit.Degrees,
                              hd1,
                              ProjNet.CoordinateSystems.PrimeMeridian.Greenwich,
                              new ProjNet.CoordinateSystems.AxisInfo("East", ProjNet.CoordinateSystems.AxisOrientationEnum.East),
                              new ProjNet.CoordinateSystems.AxisInfo("North", ProjNet.CoordinateSystems.AxisOrientationEnum.North));
                ctRefEllips_Local = ctFac.CreateFromCoordinateSystems(gcsCoordinateSystem1, tmLocal);
            }
            // For NRW the transforms built above from gcsWGS84 are replaced by ones that start and
            // end at a geographic system on hd1.
            if (ProjectionCodex == PROJECTION_NRW_DE)
            {
                ProjNet.CoordinateSystems.IGeographicCoordinateSystem gcsCoordinateSystem1 = cFac.CreateGeographicCoordinateSystem("WGS84 Geographic",
                              ProjNet.CoordinateSystems.AngularUnit.Degrees,
                              hd1,
                              ProjNet.CoordinateSystems.PrimeMeridian.Greenwich,
                              new ProjNet.CoordinateSystems.AxisInfo("East", ProjNet.CoordinateSystems.AxisOrientationEnum.East),
                              new ProjNet.CoordinateSystems.AxisInfo("North", ProjNet.CoordinateSystems.AxisOrientationEnum.North));
                ctWGS84_LocalTM = ctFac.CreateFromCoordinateSystems(gcsCoordinateSystem1, tmLocal);
                LocalTM_ctWGS84 = ctFac.CreateFromCoordinateSystems(tmLocalInv, gcsCoordinateSystem1);
            }
            // Clears the static callback so none of the France path's per-point shifts stay active
            // after a rebuild.
            ProjNet.CoordinateSystems.Transformations.DatumTransform.OnGetDatumParameters = null;
        }
        /// <summary>
        /// Builds neutral RTCM31 systems (WGS84 ellipsoid, zero datum parameters, TM with origin 0,
        /// scale 1 and no false offsets) for an RTCM message that arrives before ApplyParameters
        /// has built them. Callers then overwrite what their message carries.
        /// </summary>
        private void CreateLocalRTCM31Parameters()
        {
            ProjNet.CoordinateSystems.IEllipsoid ell = ProjNet.CoordinateSystems.Ellipsoid.WGS84;
            ProjNet.CoordinateSystems.IHorizontalDatum hd1 = cFac.CreateHorizontalDatum("D1", ProjNet.CoordinateSystems.DatumType.HD_Geocentric, ell, null);
            hd1.Wgs84Parameters = new ProjNet.CoordinateSystems.Wgs84ConversionInfo(0, 0, 0, 0, 0, 0, 0);
            ProjNet.CoordinateSystems.IHorizontalDatum hd2 = cFac.CreateHorizontalDatum("D2", ProjNet.CoordinateSystems.DatumType.HD_Geocentric, ell, null);
            hd2.Wgs84Parameters = new ProjNet.CoordinateSystems.Wgs84ConversionInfo(0, 0, 0, 0, 0, 0, 0);
            ProjNet.CoordinateSystems.IGeographicCoordinateSystem gcsCoordinateSystem = cFac.CreateGeographicCoordinateSystem("Dest",
                          ProjNet.CoordinateSystems.AngularUnit.Degrees,
                          hd1,
                          ProjNet.CoordinateSystems.PrimeMeridian.Greenwich,
                          new ProjNet.CoordinateSystems.AxisInfo("East", ProjNet.CoordinateSystems.AxisOrientationEnum.East),
                          new ProjNet.CoordinateSystems.AxisInfo("North", ProjNet.CoordinateSystems.AxisOrientationEnum.North));
            ProjNet.CoordinateSystems.IGeographicCoordinateSystem gcsCoordinateSystemInv = cFac.CreateGeographicCoordinateSystem("DestInv",
                          ProjNet.CoordinateSystems.AngularUnit.Degrees,
                          hd2,
                          ProjNet.CoordinateSystems.PrimeMeridian.Greenwich,
                          new ProjNet.CoordinateSystems.AxisInfo("East", ProjNet.CoordinateSystems.AxisOrientationEnum.East),
                          new ProjNet.CoordinateSystems.AxisInfo("North", ProjNet.CoordinateSystems.AxisOrientationEnum.North));

            List<ProjNet.CoordinateSystems.ProjectionParameter> parametersRTCM31 = new List<ProjNet.CoordinateSystems.ProjectionParameter>(5);
            parametersRTCM31.Add(new ProjNet.CoordinateSystems.ProjectionParameter("latitude_of_origin", 0));
            parametersRTCM31.Add(new ProjNet.CoordinateSystems.ProjectionParameter("central_meridian", 0));
            parametersRTCM31.Add(new ProjNet.CoordinateSystems.ProjectionParameter("scale_factor", 1));
            parametersRTCM31.Add(new ProjNet.CoordinateSystems.ProjectionParameter("false_easting", 0));
            parametersRTCM31.Add(new ProjNet.CoordinateSystems.ProjectionParameter("false_northing", 0));
            ProjNet.CoordinateSystems.IProjection projection = cFac.CreateProjection("Transverse Mercator", "Transverse_Mercator", parametersRTCM31);
            tmLocalRTCM31 = cFac.CreateProjectedCoordinateSystem("WGS84 Local TM",
                                                            gcsCoordinateSystem,
                                                            projection,
                                                            ProjNet.CoordinateSystems.LinearUnit.Metre,
                                                            new ProjNet.CoordinateSystems.AxisInfo("East", ProjNet.CoordinateSystems.AxisOrientationEnum.East),
                                                            new ProjNet.CoordinateSystems.AxisInfo("North", ProjNet.CoordinateSystems.AxisOrientationEnum.North));
            tmLocalInvRTCM31 = cFac.CreateProjectedCoordinateSystem("WGS84 Local TM",
                                                            gcsCoordinateSystemInv,
                                                            projection,
                                                            ProjNet.CoordinateSystems.LinearUnit.Metre,
                                                            new ProjNet.CoordinateSystems.AxisInfo("East", ProjNet.CoordinateSystems.AxisOrientationEnum.East),
                                                            new ProjNet.CoordinateSystems.AxisInfo("North", ProjNet.CoordinateSystems.AxisOrientationEnum.North));
            ctWGS84_LocalTM_RTCM31 = ctFac.CreateFromCoordinateSystems(gcsWGS84, tmLocalRTCM31);
            LocalTM_ctWGS84_RTCM31 = ctFac.CreateFromCoordinateSystems(tmLocalInvRTCM31, gcsWGS84);
        }
        /// <summary>
        /// set RTCM 1021 parameters
        /// </summary>
        /// <param name="rtcm1021">RTCM10211</param>
        public void SetRTCM1021DatumParamters(MIRITIA.Core.RTCM1021 rtcm1021)
        {
            // Ignored unless RTCM mode is on.
            if (m_bUseRTCM31)
            {
                // Skipped when the local ellipsoid's trimmed name is "WGS84"; " WGS84 " counts as
                // WGS84.
                if (this.Ellipsoid.Name.Trim() != "WGS84")
                {
                    m_bRTCM1021 = true;
                    m_rtcm1021 = rtcm1021;
                    if (tmLocalRTCM31 == null)
                    {
                        // Lazily creates the RTCM31 systems, so the property writes below have
                        // systems to act on.
                        CreateLocalRTCM31Parameters();
                    }
                    // Both directions get the message's ellipsoid.
                    tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Ellipsoid = cFac.CreateFlattenedSphere("E1", m_rtcm1021.dEllipsoidA, m_rtcm1021.dEllipsoidInvF, ProjNet.CoordinateSystems.LinearUnit.Metre);
                    tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Ellipsoid = cFac.CreateFlattenedSphere("E1", m_rtcm1021.dEllipsoidA, m_rtcm1021.dEllipsoidInvF, ProjNet.CoordinateSystems.LinearUnit.Metre);
                    tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dx = m_rtcm1021.dShiftX;
                    tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dy = m_rtcm1021.dShiftY;
                    tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dz = m_rtcm1021.dShiftZ;
                    tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ex = m_rtcm1021.dRotX;
                    tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ey = m_rtcm1021.dRotY;
                    tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ez = m_rtcm1021.dRotZ;
                    // Forward scale negated, inverse positive, matching the sign split used for
                    // the local datum.
                    tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ppm = -m_rtcm1021.dScale;

                    tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dx = m_rtcm1021.dShiftX;
                    tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dy = m_rtcm1021.dShiftY;
                    tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dz = m_rtcm1021.dShiftZ;
                    tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ex = m_rtcm1021.dRotX;
                    tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ey = m_rtcm1021.dRotY;
                    tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ez = m_rtcm1021.dRotZ;
                    tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ppm = m_rtcm1021.dScale;


                    // Transforms are rebuilt so the new ellipsoid and datum values take effect.
                    ctWGS84_LocalTM_RTCM31 = ctFac.CreateFromCoordinateSystems(gcsWGS84, tmLocalRTCM31);
                    LocalTM_ctWGS84_RTCM31 = ctFac.CreateFromCoordinateSystems(tmLocalInvRTCM31, gcsWGS84);

                }
                // The height indicator is copied even when the WGS84 check skipped the rest of the
                // message, so CalculateNERTCM31 still follows it.
                m_rtcm1021.iHeightIndicator = rtcm1021.iHeightIndicator;
            }
        }
        /// <summary>
        /// reset RTCM1021 parameters
        /// </summary>
        public void ResetRTCM1021DatumParameters()
        {
            // Writes the local ellipsoid and datum back into each RTCM31 system that exists and
            // rebuilds that direction's transform, with the same sign convention: forward −Scale,
            // inverse +Scale.
            if (tmLocalRTCM31 != null)
            {
                tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Ellipsoid = cFac.CreateFlattenedSphere("E1", this.Ellipsoid.A, this.Ellipsoid.InvF, ProjNet.CoordinateSystems.LinearUnit.Metre);
                tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dx = this.Datum.ShiftX;
                tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dy = this.Datum.ShiftY;
                tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dz = this.Datum.ShiftZ;
                tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ex = this.Datum.RotX;
                tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ey = this.Datum.RotY;
                tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ez = this.Datum.RotZ;
                tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ppm = -this.Datum.Scale;
                ctWGS84_LocalTM_RTCM31 = ctFac.CreateFromCoordinateSystems(gcsWGS84, tmLocalRTCM31);
            }
            if (tmLocalInvRTCM31 != null)
            {
                tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Ellipsoid = cFac.CreateFlattenedSphere("E1", this.Ellipsoid.A, this.Ellipsoid.InvF, ProjNet.CoordinateSystems.LinearUnit.Metre);
                tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Ellipsoid.SemiMajorAxis = this.Ellipsoid.A;
                tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Ellipsoid.InverseFlattening = this.Ellipsoid.InvF;
                tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dx = this.Datum.ShiftX;
                tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dy = this.Datum.ShiftY;
                tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dz = this.Datum.ShiftZ;
                tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ex = this.Datum.RotX;
                tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ey = this.Datum.RotY;
                tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ez = this.Datum.RotZ;
                tmLocalInvRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ppm = this.Datum.Scale;
                LocalTM_ctWGS84_RTCM31 = ctFac.CreateFromCoordinateSystems(tmLocalInvRTCM31, gcsWGS84);
            }
        }
        /// <summary>
        /// reset RTCM1023 parameters
        /// </summary>
        public void ResetRTCM1023Parameters()
        {
            // Only the flag is cleared; the stored message stays but is not read until a new 1023
            // sets the flag again.
            m_bRTCMData = false;
        }
        /// <summary>
        /// set RTCM1023
        /// </summary>
        /// <param name="rtcm1023">RTCM1023</param>
        public void SetRTCM1023(MIRITIA.Core.RTCM1023 rtcm1023)
        {
            if (m_bUseRTCM31)
            {
                // Accepting a 1023 is what lets CalculateNERTCM31 produce results.
                m_bRTCMData = true;
                m_rtcm1023 = rtcm1023;
                // Adjustments the process mode excludes are masked off. Example: mode VerticalOnly
                // and a message with both flags set leaves HAdjustment false and VAdjustment true.
                m_rtcm1023.HAdjustment = m_rtcm1023.HAdjustment && (m_RTCM31ProcessMode == RTCM31ProcessMode.HorizontalOnly || m_RTCM31ProcessMode == RTCM31ProcessMode.HorizontalVertical);
                m_rtcm1023.VAdjustment = m_rtcm1023.VAdjustment && (m_RTCM31ProcessMode == RTCM31ProcessMode.VerticalOnly || m_RTCM31ProcessMode == RTCM31ProcessMode.HorizontalVertical);
                // With a WGS84 local ellipsoid the horizontal correction is always off, whatever
                // the mode.
                if (this.Ellipsoid.Name.Trim() == "WGS84")
                {
                    m_rtcm1023.HAdjustment = false;
                }
            }
        }
        /// <summary>
        /// set RTCM1025
        /// </summary>
        /// <param name="rtcm1025">RTC,1025</param>
        /// <param name="bForce">Last command wins</param>
        /// <returns>tru eif yes</returns>
        public bool SetRTCM1025(MIRITIA.Core.RTCM1025 rtcm1025, bool bForce)
        {
            // Returns true only when a new or forced TM 1025 is accepted; false when RTCM is off,
            // the message is unchanged, or its projection is not TM.
            if (m_bUseRTCM31)
            {
                // bForce skips the comparison, so even an identical message is applied again.
                if (bForce || IsRTCM1025Changed(rtcm1025))
                {
                    if (rtcm1025.ProjectionCodex == PROJECTION_TM)
                    {
                        m_bRTCM1025 = true;
                        m_rtcm1025 = rtcm1025;
                        // Lazily creates the RTCM31 systems if ApplyParameters has not built them.
                        if (tmLocalRTCM31 == null)
                        {
                            CreateLocalRTCM31Parameters();
                        }
                        List<ProjNet.CoordinateSystems.ProjectionParameter> parameters = new List<ProjNet.CoordinateSystems.ProjectionParameter>(5);
                        // 1025 origin angles are radians and are converted to degrees, as
                        // ApplyParameters does for Parameters.
                        parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("latitude_of_origin", m_rtcm1025.LatitudeOrigin * 180d / Math.PI));
                        parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("central_meridian", m_rtcm1025.LongitudeOrigin * 180d / Math.PI));
                        parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("scale_factor", m_rtcm1025.Scale));
                        parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("false_easting", m_rtcm1025.FalseEast));
                        parameters.Add(new ProjNet.CoordinateSystems.ProjectionParameter("false_northing", m_rtcm1025.FalseNorth));
                        // m_projection is replaced; tmLocal and tmLocalInv keep the projection
                        // object they were built with.
                        m_projection = cFac.CreateProjection("Transverse Mercator", "Transverse_Mercator", parameters);
                        tmLocalRTCM31.Projection = m_projection;
                        tmLocalInvRTCM31.Projection = m_projection;
                        ctWGS84_LocalTM_RTCM31 = ctFac.CreateFromCoordinateSystems(gcsWGS84, tmLocalRTCM31);
                        LocalTM_ctWGS84_RTCM31 = ctFac.CreateFromCoordinateSystems(tmLocalInvRTCM31, gcsWGS84);
                        // The received system is mirrored into the public fields so
                        // LocalizationDetails, Assign and serialization describe it, and a later
                        // ApplyParameters rebuilds the same system. Datum.Scale = −Ppm undoes the
                        // negation stored in the forward system.
                        UserDefined = true;
                        Name = RTCM31_SYSTEM;
                        ProjectionCodex = rtcm1025.ProjectionCodex;
                        this.Datum.DatumType = TDatumType.Molodensky;
                        this.Datum.Name = RTCM31_DATUM;
                        this.Datum.RotX = tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ex;
                        this.Datum.RotY = tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ey;
                        this.Datum.RotZ = tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ez;
                        this.Datum.Scale = -tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Ppm;
                        this.Datum.ShiftX = tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dx;
                        this.Datum.ShiftY = tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dy;
                        this.Datum.ShiftZ = tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dz;
                        this.Datum.UserDefined = true;
                        this.Ellipsoid.Name = RTCM31_ELLIPSOID;
                        this.Ellipsoid.A = tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Ellipsoid.SemiMajorAxis;
                        this.Ellipsoid.InvF = tmLocalRTCM31.GeographicCoordinateSystem.HorizontalDatum.Ellipsoid.InverseFlattening;
                        this.Ellipsoid.UserDefined = true;
                        // Stored in radians, the same layout ApplyParameters reads for a TM
                        // system.
                        Parameters[0] = rtcm1025.LatitudeOrigin;
                        Parameters[1] = rtcm1025.LongitudeOrigin;
                        Parameters[2] = rtcm1025.FalseEast;
                        Parameters[3] = rtcm1025.FalseNorth;
                        Parameters[4] = rtcm1025.Scale;
                        return true;
                    }
                    else
                    {
                        // A non-TM 1025 clears the flag and returns false; the projection already
                        // in place is unchanged.
                        m_bRTCM1025 = false;
                        return false;
                    }
                }
                return false;
            }
            return false;
        }
        private bool IsRTCM1025Changed(MIRITIA.Core.RTCM1025 rtcm1025)
        {
            // With no 1025 held, any message counts as changed.
            if (m_bRTCM1025)
            {
                // Compared with MIRITIA.Core.Maths.SameValue, using 0.0001 for the false offsets
                // and 0.000001 for the origin angles and the scale.
                if (m_rtcm1025.ProjectionCodex == rtcm1025.ProjectionCodex &&
                    MIRITIA.Core.Maths.SameValue(m_rtcm1025.FalseEast, rtcm1025.FalseEast, 0.0001) &&
                    MIRITIA.Core.Maths.SameValue(m_rtcm1025.FalseNorth, rtcm1025.FalseNorth, 0.0001) &&
                    MIRITIA.Core.Maths.SameValue(m_rtcm1025.LatitudeOrigin, rtcm1025.LatitudeOrigin, 0.000001) &&
                    MIRITIA.Core.Maths.SameValue(m_rtcm1025.LongitudeOrigin, rtcm1025.LongitudeOrigin, 0.000001) &&
                    MIRITIA.Core.Maths.SameValue(m_rtcm1025.Scale, rtcm1025.Scale, 0.000001))
                {
                    return false;
                }
                return true;
            }
            return true;
        }
        /// <summary>
        /// eset rtcm1025
        /// </summary>
        public void ResetRTCM1025()
        {
        }
        /// <summary>
        /// given a lat,lon and height returns East and north
        /// </summary>
        /// <param name="dLat">latitude</param>
        /// <param name="dLong">longitude</param>
        /// <param name="dHeight">height</param>
        /// <param name="dE">east</param>
        /// <param name="dN">north</param>
        /// <param name="dZ">height</param>
        /// <returns>true if ok</returns>
        public bool CalculateNE(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {
            // Outputs are zeroed before dispatch, and any exception from the delegate is caught
            // and reported as false.
            bool bResult = false;
            dE = 0;
            dN = 0;
            dZ = 0;
            try
            {
                bResult = m_procCalculateNE(dLat, dLong, dHeight, out dE, out dN, out dZ);
            }
            catch { }
            return bResult;
        }
        /// <summary>
        /// Codes treated as TM-based for the point scale factor; wider than ProjectionBasedOnTM,
        /// adding Greece, Bahrain, Ireland and NRW.
        /// </summary>
        private bool IsTM()
        {
            if (ProjectionCodex == PROJECTION_TM ||
                ProjectionCodex == PROJECTION_OSNT02_UK ||
                ProjectionCodex == PROJECTION_OSNT15_UK ||
                ProjectionCodex == PROJECTION_TM_GRK_GGRS87 ||
                ProjectionCodex == PROJECTION_BAHRAIN_AINALABD ||
                ProjectionCodex == PROJECTION_IRELAND_GRID ||
                ProjectionCodex == PROJECTION_SPAIN_IGN_GRID ||
                ProjectionCodex == PROJECTION_BALEARES_IGN_GRID ||
                ProjectionCodex == PROJECTION_NRW_DE)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Codes whose point scale is read from the forward transform.
        /// </summary>
        private bool IsLambert2SP()
        {
            if (ProjectionCodex == PROJECTION_LAMBERT_2SP ||
                ProjectionCodex == PROJECTION_FRANCE_GRID ||
                ProjectionCodex == PROJECTION_LAMBERT2SP_BELGIUM)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// calculate scale factor for a given East/North (TM based, Netherlands and Lambert 2SP projections). Returns 1 on the other cases
        /// </summary>
        /// <param name="dEast">east</param>
        /// <param name="dNorth">north</param>
        /// <param name="dScale">scale factor</param>
        /// <returns>true if ok</returns>
        public bool CalculateScaleFactor2(double dEast, double dNorth, out double dScale)
        {
            if (IsTM())
            {
                double dLat, dLong, dHeight;
                // Unprojects the point with height XDouble(0, true) to get its latitude; if that
                // fails, the method falls through to the final return of 1 and false.
                if (CalculateLL(dEast, dNorth, new Core.XDouble(0, true), out dLat, out dLong, out dHeight))
                {
                    // dSide is the false easting and dScale starts as the central scale factor
                    // from Parameters[4].
                    double dSide = Parameters[2];
                    dScale = Parameters[4];
                    double dInvFlat = this.Ellipsoid.InvF;
                    // f holds the squared eccentricity: (2·InvF − 1)/InvF². For InvF 298.257223563
                    // it is about 0.0066944.
                    double f = (2 * dInvFlat - 1) / (dInvFlat * dInvFlat);
                    // dN2 is the squared prime-vertical radius a²/(1 − e²·sin²φ). At φ = 45° with
                    // WGS84, N ≈ 6,388,838 m.
                    double dN2 = this.Ellipsoid.A * this.Ellipsoid.A / (1 - f * Math.Sin(dLat) * Math.Sin(dLat));
                    // K is e²·cos²φ/(1 − e²); at φ = 45° with WGS84 it is about 0.00337.
                    double K = f * (1 - Math.Sin(dLat) * Math.Sin(dLat)) / (1 - f);

                    // Example: E − FE = 100,000, k0 = 0.9996, φ = 45° with WGS84: q ≈
                    // (100,000/0.9996)² × 1.00337 / 6,388,838² ≈ 2.46e-4, so the scale is about
                    // 0.9996 × 1.000123 ≈ 0.99972.
                    double q = Math.Pow((dEast - dSide) / dScale, 2) * ((1 + K) / dN2);
                    dScale = dScale * (1 + q / 2 + q * q * (1 + 4 * K) / 24);
                    return true;
                }
            }
            else if (ProjectionCodex == PROJECTION_OSRDNAP2008_NETHERLAND)
            {
                // Netherlands: E and N in kilometres. Example: E = 155,000, N = 463,000 gives (0 +
                // 0)/1629.38 − 9.21 = −9.21, scaled by 1e-5 to −9.21e-5, so the scale is
                // 0.9999079.
                dEast = dEast / 1000;
                dNorth = dNorth / 1000;
                dScale = (((dEast - 155.0000) * (dEast - 155.0000)) + ((dNorth - 463.0000) * (dNorth - 463.0000))) / 1629.3800 - 9.21;
                dScale = dScale / 1000d * 10d / 1000d;
                dScale = 1 + dScale;
                return true;
            }
            else if (IsLambert2SP())
            {
                // Asks the forward math transform for the point scale, passing northing before
                // easting.
                if (ctWGS84_LocalTM.MathTransform.ScaleFactor(dNorth, dEast, out dScale)) return true;
                return false;
            }
            // Any other code returns 1 and false.
            dScale = 1;
            return false;
        }

        private bool CalculateNEStandard(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {
            // Plain projection through the forward transform, with no grid correction.
            return CalculateNEStandardInternal(ctWGS84_LocalTM, dLat, dLong, dHeight, out dE, out dN, out dZ);
        }
        private bool CalculateNEStandardInternal(ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation coordTrans, double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {
            // Radians to degrees, longitude first; ProjNet returns easting, northing and height in
            // that order. It always returns true, so a transform failure surfaces only as an
            // exception for the caller to catch.
            double[] toPoint = new double[3];
            toPoint[0] = dLong * 180 / Math.PI;
            toPoint[1] = dLat * 180 / Math.PI;
            toPoint[2] = dHeight;
            double[] transformedPoint = coordTrans.MathTransform.Transform(toPoint);
            dE = transformedPoint[0];
            dN = transformedPoint[1];
            dZ = transformedPoint[2];
            return true;
        }
        private bool CalculateNEMolodenskyBadekas(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {
            bool bResult;
            try
            {
                // Molodensky-Badekas forward: the WGS84 point is taken to ECEF with LLH2ECEF's
                // default ellipsoid, then moved about the datum's rotation point.
                MIRITIA.Core.TGPSPositionECEF ecefCoords = MIRITIA.Core.MathsTopo.LLH2ECEF(new Core.GPSPosition(dLat, dLong, dHeight));
                MIRITIA.Core.Matrix.GeneralMatrix res = new Core.Matrix.GeneralMatrix(3, 1);
                // Offsets from the rotation point, which the rotation and the scale act on.
                res.SetElement(0, 0, ecefCoords.X - this.Datum.RotPointX);
                res.SetElement(1, 0, ecefCoords.Y - this.Datum.RotPointY);
                res.SetElement(2, 0, ecefCoords.Z - this.Datum.RotPointZ);
                MIRITIA.Core.Matrix.GeneralMatrix after = m_datumRotation.Multiply(res);
                // Expanded, X' = X − ShiftX + (R − I)(X − P) − Scale·1e-6·(X − P). Example: Scale
                // 2 ppm with X − P = 1,000,000 m takes 2 m off, on top of the shift and rotation
                // terms.
                ecefCoords.X = ecefCoords.X - this.Datum.ShiftX + after.GetElement(0, 0) - (1 + this.Datum.Scale / 1000000) * (ecefCoords.X - this.Datum.RotPointX);
                ecefCoords.Y = ecefCoords.Y - this.Datum.ShiftY + after.GetElement(1, 0) - (1 + this.Datum.Scale / 1000000) * (ecefCoords.Y - this.Datum.RotPointY);
                ecefCoords.Z = ecefCoords.Z - this.Datum.ShiftZ + after.GetElement(2, 0) - (1 + this.Datum.Scale / 1000000) * (ecefCoords.Z - this.Datum.RotPointZ);
                // Semi-minor axis b = A(1 − 1/InvF), and f is then the squared eccentricity 1 −
                // (b/A)². Example: A 6378388, InvF 297 gives b ≈ 6,356,912 and f ≈ 0.0067227.
                double b = (1 - 1 / this.Ellipsoid.InvF) * this.Ellipsoid.A;
                double f = 1 - Math.Pow(b / this.Ellipsoid.A, 2);
                MIRITIA.Core.GPSPosition refEllips = MIRITIA.Core.MathsTopo.ECEF2LLH(ecefCoords, this.Ellipsoid.A, f);

                // The shifted point is already on the local ellipsoid, so it is only projected,
                // through ctRefEllips_Local.
                if (CalculateNEStandardInternal(ctRefEllips_Local, refEllips.Latitude, refEllips.Longitude, refEllips.Height, out dE, out dN, out dZ))
                {
                    bResult = true;
                }
                else
                {
                    bResult = false;
                }

            }
            catch
            {
                dE = 0;
                dN = 0;
                dZ = 0;
                bResult = false;
            }
            return bResult;
        }
        private bool CalculateNEExtCoordSystem(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {
            return vExtCoordSys.CalculateNE(dLat, dLong, dHeight, out dE, out dN, out dZ);
        }
        private bool CalculateNEExtProjection(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {
            bool bResult = false;
            try
            {
                // Cassini yields coordinates only with a Molodensky-Badekas datum; for any other
                // datum type the result is false with zeros.
                if (this.Datum.DatumType == TDatumType.MolodenskyBadekas)
                {
                    // The same Molodensky-Badekas shift as CalculateNEMolodenskyBadekas, after
                    // which the external helper projects the local lat/lon.
                    MIRITIA.Core.TGPSPositionECEF ecefCoords = MIRITIA.Core.MathsTopo.LLH2ECEF(new Core.GPSPosition(dLat, dLong, dHeight));
                    MIRITIA.Core.Matrix.GeneralMatrix res = new Core.Matrix.GeneralMatrix(3, 1);
                    res.SetElement(0, 0, ecefCoords.X - this.Datum.RotPointX);
                    res.SetElement(1, 0, ecefCoords.Y - this.Datum.RotPointY);
                    res.SetElement(2, 0, ecefCoords.Z - this.Datum.RotPointZ);
                    MIRITIA.Core.Matrix.GeneralMatrix after = m_datumRotation.Multiply(res);
                    ecefCoords.X = ecefCoords.X - this.Datum.ShiftX + after.GetElement(0, 0) - (1 + this.Datum.Scale / 1000000) * (ecefCoords.X - this.Datum.RotPointX);
                    ecefCoords.Y = ecefCoords.Y - this.Datum.ShiftY + after.GetElement(1, 0) - (1 + this.Datum.Scale / 1000000) * (ecefCoords.Y - this.Datum.RotPointY);
                    ecefCoords.Z = ecefCoords.Z - this.Datum.ShiftZ + after.GetElement(2, 0) - (1 + this.Datum.Scale / 1000000) * (ecefCoords.Z - this.Datum.RotPointZ);
                    double b = (1 - 1 / this.Ellipsoid.InvF) * this.Ellipsoid.A;
                    double f = 1 - Math.Pow(b / this.Ellipsoid.A, 2);
                    MIRITIA.Core.GPSPosition refEllips = MIRITIA.Core.MathsTopo.ECEF2LLH(ecefCoords, this.Ellipsoid.A, f);

                    dLat = refEllips.Latitude;
                    dLong = refEllips.Longitude;
                    dHeight = refEllips.Height;
                    // bResult stays false if the helper returns false.
                    if (vExtCoordSys.CalculateNE(dLat, dLong, dHeight, out dE, out dN, out dZ))
                    {
                        bResult = true;
                    }

                }
                else
                {
                    dE = 0;
                    dN = 0;
                    dZ = 0;
                    bResult = false;
                }
            }
            catch
            {
                dE = 0;
                dN = 0;
                dZ = 0;
                bResult = false;
            }
            return bResult;
        }
        /// <summary>
        /// calculate NE using RTCM1021/1023/1025 (if they are defined)
        /// </summary>
        /// <param name="dLat">latitude</param>
        /// <param name="dLong">longitude</param>
        /// <param name="dHeight">height</param>
        /// <param name="dE">east</param>
        /// <param name="dN">center</param>
        /// <param name="dZ">height</param>
        /// <returns>true if ok</returns>
        private bool CalculateNERTCM31(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {
            bool bResult = false;
            dE = 0;
            dN = 0;
            dZ = 0;
            try
            {
                // Needs RTCM mode and an accepted 1023; otherwise false with zero outputs.
                if (m_bUseRTCM31 && m_bRTCMData)
                {
                    double dDeltaLat, dDeltaLong, dDeltaH;
                    // Deltas are always computed; excluded adjustments come back as 0 because
                    // SetRTCM1023 masked their flags.
                    CalculateRTCM1023Deltas(dLat, dLong, out dDeltaLat, out dDeltaLong, out dDeltaH);
                    if (m_RTCM31ProcessMode == RTCM31ProcessMode.HorizontalVertical || m_RTCM31ProcessMode == RTCM31ProcessMode.HorizontalOnly)
                    {
                        // Indicator 1: lat, lon and height all corrected before projecting, so the
                        // projected height includes the delta.
                        if (m_rtcm1021.iHeightIndicator == 1)
                        {
                            bResult = CalculateNEStandardInternal(ctWGS84_LocalTM_RTCM31, dLat + dDeltaLat, dLong + dDeltaLong, dHeight + dDeltaH, out dE, out dN, out dZ);
                        }
                        else if (m_rtcm1021.iHeightIndicator == 2)
                        {
                            // Indicator 2: lat/lon corrected before projecting, but the height is
                            // projected uncorrected and then replaced by input height plus delta.
                            bResult = CalculateNEStandardInternal(ctWGS84_LocalTM_RTCM31, dLat + dDeltaLat, dLong + dDeltaLong, dHeight, out dE, out dN, out dZ);
                            dZ = dHeight + dDeltaH;
                        }
                        else
                        {
                            // Any other indicator is treated like 1.
                            bResult = CalculateNEStandardInternal(ctWGS84_LocalTM_RTCM31, dLat + dDeltaLat, dLong + dDeltaLong, dHeight + dDeltaH, out dE, out dN, out dZ);
                        }
                    }
                    else if (m_RTCM31ProcessMode == RTCM31ProcessMode.VerticalOnly)
                    {
                        // VerticalOnly projects through the local forward transform, not the RTCM
                        // one, and adjusts only the height.
                        bResult = CalculateNEStandardInternal(ctWGS84_LocalTM, dLat, dLong, dHeight, out dE, out dN, out dZ);
                        // For indicators other than 1 and 2 the projected height is kept
                        // unchanged.
                        if (m_rtcm1021.iHeightIndicator == 1)
                        {
                            dZ = dHeight + dDeltaH;
                        }
                        else if (m_rtcm1021.iHeightIndicator == 2)
                        {
                            dZ = dHeight + dDeltaH;
                        }

                    }
                }
            }
            catch
            {
                dE = 0;
                dN = 0;
                dZ = 0;
                bResult = false;
            }
            return bResult;
        }
        /// <summary>
        /// calculate deltas for RTCM1023
        /// </summary>
        /// <param name="dLat">latitude</param>
        /// <param name="dLon">longitude</param>
        /// <param name="dDeltaLat">latitude correction</param>
        /// <param name="dDeltaLon">longitude correction</param>
        /// <param name="dDeltaH">height correction</param>
        /// <returns>true if corections available</returns>
        public bool CalculateRTCM1023Deltas(double dLat, double dLon, out double dDeltaLat, out double dDeltaLon, out double dDeltaH)
        {
            // All deltas stay 0 when their adjustment is off.
            dDeltaLat = dDeltaLon = dDeltaH = 0;

            // Lower-left corner of the interpolation cell: the 1023 centre minus half the spacing,
            // in degrees like the converted inputs below.
            double dMinPhi = m_rtcm1023.Phi0 - m_rtcm1023.DeltaPhi / 2;
            double dMinLam = m_rtcm1023.Lam0 - m_rtcm1023.DeltaLam / 2;

            // The residual grid works in degrees, so the radian inputs are converted first.
            dLat = dLat * 180 / Math.PI;
            dLon = dLon * 180 / Math.PI;

            double DU1, DU2, DV1, DV2, DT1, DT2, DS1, DS2;
            if (m_rtcm1023.HAdjustment)
            {
                // Bilinear interpolation: residuals 5 and 6 along longitude give DV1, residuals 9
                // and 10 give DV2, then latitude blends DV2 (at the lower edge) towards DV1 (at
                // the upper edge). Example: at dMinLam and mid-latitude, residual 5 = 0.2 and
                // residual 9 = 0.4 give 0.3.
                DV1 = (dLon - dMinLam) * (m_rtcm1023.ResidualPhi[6] - m_rtcm1023.ResidualPhi[5]) / m_rtcm1023.DeltaLam + m_rtcm1023.ResidualPhi[5];
                DV2 = (dLon - dMinLam) * (m_rtcm1023.ResidualPhi[10] - m_rtcm1023.ResidualPhi[9]) / m_rtcm1023.DeltaLam + m_rtcm1023.ResidualPhi[9];
                dDeltaLat = (dLat - dMinPhi) * (DV1 - DV2) / m_rtcm1023.DeltaPhi + DV2;
                // The mean offset is added and arcseconds become degrees. Example: 0.3 + MeanPhi
                // 1.0 = 1.3″ → 3.611e-4° → about 6.30e-6 rad.
                dDeltaLat = (dDeltaLat + m_rtcm1023.MeanPhi) / 3600;

                DT1 = (dLon - dMinLam) * (m_rtcm1023.ResidualLam[6] - m_rtcm1023.ResidualLam[5]) / m_rtcm1023.DeltaLam + m_rtcm1023.ResidualLam[5];
                DT2 = (dLon - dMinLam) * (m_rtcm1023.ResidualLam[10] - m_rtcm1023.ResidualLam[9]) / m_rtcm1023.DeltaLam + m_rtcm1023.ResidualLam[9];

                dDeltaLon = (dLat - dMinPhi) * (DT1 - DT2) / m_rtcm1023.DeltaPhi + DT2;
                dDeltaLon = (dDeltaLon + m_rtcm1023.MeanLam) / 3600;

                // Back to radians so the caller can add the deltas straight to its inputs.
                dDeltaLat = dDeltaLat * Math.PI / 180;
                dDeltaLon = dDeltaLon * Math.PI / 180;
            }

            if (m_rtcm1023.VAdjustment)
            {
                DS1 = (dLon - dMinLam) * (m_rtcm1023.ResidualH[6] - m_rtcm1023.ResidualH[5]) / m_rtcm1023.DeltaLam + m_rtcm1023.ResidualH[5];
                DS2 = (dLon - dMinLam) * (m_rtcm1023.ResidualH[10] - m_rtcm1023.ResidualH[9]) / m_rtcm1023.DeltaLam + m_rtcm1023.ResidualH[9];
                // Height residuals use the same interpolation in metres.
                dDeltaH = (dLat - dMinPhi) * (DS1 - DS2) / m_rtcm1023.DeltaPhi + DS2;
                // The height delta is the negated sum of interpolated residual and mean.
                dDeltaH = -(dDeltaH + m_rtcm1023.MeanH);
            }

            // True when at least one kind of correction was applied.
            return m_rtcm1023.HAdjustment || m_rtcm1023.VAdjustment;
        }

        private bool CalculateNEGreece(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {
            bool bResult = true;
            double[] toPoint = new double[3];
            toPoint[0] = dLong * 180 / Math.PI;
            toPoint[1] = dLat * 180 / Math.PI;
            toPoint[2] = dHeight;
            // The local E/N come from the local forward transform.
            double[] vet1 = ctWGS84_LocalTM.MathTransform.Transform(toPoint);
            dE = vet1[0];
            dN = vet1[1];
            dZ = vet1[2];
            // The same WGS84 point on the fixed GGRS87 TM gives the position at which the Greek
            // corrections are looked up.
            double[] transformedPoint = ctWGS84_GGRS87.MathTransform.Transform(toPoint);
            double dELocal = transformedPoint[0];
            double dNLocal = transformedPoint[1];
            double dDE = 0;
            double dDN = 0;
            // Corrections are added to the local E/N; when none is found, the result is false but
            // dE and dN still hold the uncorrected projection.
            if (vGGRS87.GetENCorrections(dELocal, dNLocal, out dDE, out dDN))
            {
                dE = dE + dDE;
                dN = dN + dDN;
            }
            else
            {
                bResult = false;
            }
            return bResult;
        }
        private bool CalculateNEGridCoord(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {
            dE = 0;
            dN = 0;
            dZ = 0;
            bool bResult = false;
            // Projects first and looks up the correction at the projected E/N. Example: E =
            // 500,000 with a correction of +1.2 gives 500,001.2.
            if (CalculateNEStandard(dLat, dLong, dHeight, out dE, out dN, out dZ))
            {
                double dDE = 0;
                double dDN = 0;
                // Without a correction the result is false, although dE and dN hold the
                // uncorrected projection.
                if (vGridCorrections.GetENCorrections(dE, dN, out dDE, out dDN))
                {
                    dE = dE + dDE;
                    dN = dN + dDN;
                    bResult = true;
                }
            }
            return bResult;
        }
        private bool CalculateNEGridLatLonDirect(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {

            dE = 0;
            dN = 0;
            dZ = 0;
            bool bResult = false;
            double dDE = 0;
            double dDN = 0;
            // Lookup at (longitude, latitude) in radians; the first output is added to longitude
            // and the second to latitude before projecting.
            if (vGridCorrections.GetENCorrections(dLong, dLat, out dDN, out dDE))
            {
                dLat += dDE;
                dLong += dDN;
                bResult = CalculateNEStandardInternal(ctWGS84_LocalTM, dLat, dLong, dHeight, out dE, out dN, out dZ);
            }

            return bResult;
        }
        /// <summary>
        /// Inverts a lat/lon shift: finds p with p + c(p) = input, then projects p. This is the NE
        /// direction for the Spanish and NAD27 codes.
        /// </summary>
        private bool CalculateNEGridLatLonReverse(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {
            dE = 0;
            dN = 0;
            dZ = 0;
            bool bResult = true;

            double startLat, startLong, altLat, altLong;
            double lastLat, lastLong;

            startLat = dLat;
            startLong = dLong;

            lastLat = dLat;
            lastLong = dLong;
            // Fixed-point iteration, at most 15 rounds. Example with constant correction 0.00001:
            // lat 0.8 → 0.80001 → 0.80001 − (0.80002 − 0.8) = 0.79999 → unchanged, stop; 0.79999 +
            // 0.00001 = 0.8.
            for (int i = 0; i < 15; i++)
            {
                double dDE = 0;
                double dDN = 0;
                if (vGridCorrections.GetENCorrections(dLong, dLat, out dDN, out dDE))
                {
                    altLat = dLat + dDE;
                    altLong = dLong + dDN;
                    if (i == 0)
                    {
                        dLong = altLong;
                        dLat = altLat;
                    }
                    else
                    {
                        dLong = dLong - (altLong - startLong);
                        dLat = dLat - (altLat - startLat);

                        // Stops once both values move less than 1e-7 rad between rounds; after 15
                        // rounds without that, the last estimate is used.
                        if (MIRITIA.Core.Maths.SameValue(dLat, lastLat, 0.0000001) && MIRITIA.Core.Maths.SameValue(dLong, lastLong, 0.0000001))
                        {
                            break;
                        }
                    }
                    lastLat = dLat;
                    lastLong = dLong;
                }
                else
                {
                    // A lookup outside the table ends the loop with false and zero outputs.
                    bResult = false;
                    break;
                }
            }

            if (bResult)
            {
                double[] toPoint = new double[3];
                toPoint[0] = dLong * 180 / Math.PI;
                toPoint[1] = dLat * 180 / Math.PI;
                toPoint[2] = dHeight;
                double[] vet1 = ctWGS84_LocalTM.MathTransform.Transform(toPoint);
                dE = vet1[0];
                dN = vet1[1];
                dZ = vet1[2];
            }

            return bResult;
        }
        private bool CalculateNERomania(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {
            // The external helper does the whole conversion.
            return vExtCoordSys.CalculateNE(dLat, dLong, dHeight, out dE, out dN, out dZ);
        }
        private bool CalculateNEHungaryEOV(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {
            bool bResult = false;
            try
            {
                double dLatT, dLongT, dHeightT;
                // Datum change to the local ellipsoid; the easting slot receives longitude and the
                // northing slot latitude, both in degrees.
                CalculateNEStandardInternal(ctWGS84_LocalEllips, dLat, dLong, dHeight, out dLongT, out dLatT, out dHeightT);
                dLatT = dLatT * Math.PI / 180;
                dLongT = dLongT * Math.PI / 180;
                // The external projection gets the original height, and dZ is then replaced by the
                // height after the datum change.
                bResult = vExtCoordSys.CalculateNE(dLatT, dLongT, dHeight, out dE, out dN, out dZ);
                dZ = dHeightT;
                double dDE, dDN;
                // The grid correction is added to the external E/N; when none is found, the result
                // is whatever the external call returned.
                if (vGridCorrections.GetENCorrections(dE, dN, out dDE, out dDN))
                {
                    dE = dE + dDE;
                    dN = dN + dDN;
                    bResult = true;
                }
            }
            catch
            {
                dE = 0;
                dN = 0;
                dZ = 0;
                bResult = false;
            }
            return bResult;
        }
        private bool CalculateNEIreland(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {
            bool bResult = false;
            try
            {
                // The standard projection is used only for its height; its E/N are overwritten by
                // the external helper, which gets the original lat/lon.
                if (CalculateNEStandard(dLat, dLong, dHeight, out dE, out dN, out dZ))
                {
                    bResult = vExtCoordSys.CalculateNE(dLat, dLong, dZ, out dE, out dN, out dZ);
                }
            }
            catch
            {
                dE = 0;
                dN = 0;
                dZ = 0;
                bResult = false;
            }
            return bResult;
        }
        private bool CalculateNEDatumCoord(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {
            dE = 0;
            dN = 0;
            dZ = 0;
            bool bResult = false;
            double dDatX, dDatY, dDatZ;
            // Datum shifts at (longitude, latitude) from the France grid; without them the result
            // is false with zero outputs.
            if (vDatumCorrections.GetDatumParameters(dLong, dLat, out dDatX, out dDatY, out dDatZ))
            {
                // The per-point shifts go into tmLocal's datum, where the callback below reads
                // them.
                tmLocal.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dx = dDatX;
                tmLocal.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dy = dDatY;
                tmLocal.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dz = dDatZ;

                // The static callback makes ProjNet's datum step take the shifts from tmLocal for
                // this projection; it is cleared right after, since every instance sees it.
                ProjNet.CoordinateSystems.Transformations.DatumTransform.OnGetDatumParameters = new ProjNet.CoordinateSystems.Transformations.OnGetDatumParametersCallBack(GetDatumParameters);

                bResult = CalculateNEStandard(dLat, dLong, dHeight, out dE, out dN, out dZ);

                ProjNet.CoordinateSystems.Transformations.DatumTransform.OnGetDatumParameters = null;
                double dLat1, dLong1, dH1;
                // The outputs of this inverse call are not used; it leaves the Dx, Dy and Dz of
                // tmLocal and tmLocalInv as its own loop last set them.
                CalculateLLDatumCoord(dE, dN, new Core.XDouble(dZ, true), out dLat1, out dLong1, out dH1);
            }

            return bResult;
        }
        private void GetDatumParameters(out double dShiftX, out double dShiftY, out double dShiftZ)
        {
            // Callback for the forward direction: hands ProjNet the shifts currently stored in
            // tmLocal.
            dShiftX = tmLocal.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dx;
            dShiftY = tmLocal.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dy;
            dShiftZ = tmLocal.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dz;

        }
        private void GetDatumParametersInverse(out double dShiftX, out double dShiftY, out double dShiftZ)
        {
            // Callback for the inverse direction: reads from tmLocalInv.
            dShiftX = tmLocalInv.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dx;
            dShiftY = tmLocalInv.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dy;
            dShiftZ = tmLocalInv.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dz;
        }


        /// <summary>
        /// given East,North and height returns lat,lon and height
        /// </summary>
        /// <param name="dE">easts</param>
        /// <param name="dN">norths</param>
        /// <param name="dZ">height</param>
        /// <param name="dLat">latitude</param>
        /// <param name="dLong">longitude</param>
        /// <param name="dHeight">height</param>
        /// <returns>true if ok</returns>
        public bool CalculateLL(double dE, double dN, MIRITIA.Core.XDouble dZ, out double dLat, out double dLong, out double dHeight)
        {
            bool bResult = false;
            dLat = 0;
            dLong = 0;
            dHeight = 0;
            try
            {
                // Any exception from the delegate is caught and reported as false, with the
                // outputs possibly still zero.
                bResult = m_procCalculateLL(dE, dN, dZ, out dLat, out dLong, out dHeight);
            }
            catch
            {
            }
            return bResult;
        }

        private bool CalculateLLStandard(double dE, double dN, MIRITIA.Core.XDouble dZ, out double dLat, out double dLong, out double dHeight)
        {
            bool bResult = true;
            // Romanian codes are answered by the external helper; all others by the inverse
            // ProjNet transform.
            if (ProjectionCodex == PROJECTION_ROM_STEREO70 || ProjectionCodex == PROJECTION_ROM_STEREO30)
            {
                bResult = vExtCoordSys.CalculateLL(dE, dN, dZ.Value, out dLat, out dLong, out dHeight);
            }
            else
            {
                // E, N and the height's value; the transform returns longitude, latitude and
                // height in degrees and metres.
                double[] fromPoint = new double[3] { dE, dN, dZ.Value };
                double[] vet1 = LocalTM_ctWGS84.MathTransform.Transform(fromPoint);
                // Degrees back to radians, the unit every public method returns.
                dLong = vet1[0] * Math.PI / 180;
                dLat = vet1[1] * Math.PI / 180;
                dHeight = vet1[2];
            }
            return bResult;
        }

        private bool CalculateLLMolodenskyBadekas(double dE, double dN, MIRITIA.Core.XDouble dZ, out double dLat, out double dLong, out double dHeight)
        {
            dLong = 0;
            dLat = 0;
            dHeight = 0;
            return false;
        }
        private bool CalculateLLExtCoordSystem(double dE, double dN, MIRITIA.Core.XDouble dZ, out double dLat, out double dLong, out double dHeight)
        {
            return vExtCoordSys.CalculateLL(dE, dN, dZ.Value, out dLat, out dLong, out dHeight);
        }
        private bool CalculateLLExtProjection(double dE, double dN, MIRITIA.Core.XDouble dZ, out double dLat, out double dLong, out double dHeight)
        {
            bool bResult = false;
            try
            {
                // The external helper unprojects first; the datum shift is applied only for
                // Molodensky-Badekas datums, and any other datum type gives false with zeros.
                if (vExtCoordSys.CalculateLL(dE, dN, dZ.Value, out dLat, out dLong, out dHeight))
                {
                    if (this.Datum.DatumType == TDatumType.MolodenskyBadekas)
                    {
                        double b = (1 - 1 / this.Ellipsoid.InvF) * this.Ellipsoid.A;
                        double f = 1 - Math.Pow(b / this.Ellipsoid.A, 2);
                        // ECEF on the local ellipsoid, with f again the squared eccentricity from
                        // A and InvF.
                        MIRITIA.Core.TGPSPositionECEF ecefCoords = MIRITIA.Core.MathsTopo.LLH2ECEF(new Core.GPSPosition(dLat, dLong, dHeight), this.Ellipsoid.A, f);
                        MIRITIA.Core.Matrix.GeneralMatrix res = new Core.Matrix.GeneralMatrix(3, 1);
                        res.SetElement(0, 0, ecefCoords.X - this.Datum.RotPointX);
                        res.SetElement(1, 0, ecefCoords.Y - this.Datum.RotPointY);
                        res.SetElement(2, 0, ecefCoords.Z - this.Datum.RotPointZ);
                        MIRITIA.Core.Matrix.GeneralMatrix after = m_datumRotation.Multiply(res);
                        // Applies the shift in the opposite direction to the forward one: X' = X +
                        // ShiftX − (R − I)(X − P) − Scale·1e-6·(X − P).
                        ecefCoords.X = ecefCoords.X + this.Datum.ShiftX - after.GetElement(0, 0) + (1 - this.Datum.Scale / 1000000) * (ecefCoords.X - this.Datum.RotPointX);
                        ecefCoords.Y = ecefCoords.Y + this.Datum.ShiftY - after.GetElement(1, 0) + (1 - this.Datum.Scale / 1000000) * (ecefCoords.Y - this.Datum.RotPointY);
                        ecefCoords.Z = ecefCoords.Z + this.Datum.ShiftZ - after.GetElement(2, 0) + (1 - this.Datum.Scale / 1000000) * (ecefCoords.Z - this.Datum.RotPointZ);
                        // Back to lat/lon using ECEF2LLH's default ellipsoid.
                        MIRITIA.Core.GPSPosition refEllips = MIRITIA.Core.MathsTopo.ECEF2LLH(ecefCoords);
                        dLat = refEllips.Latitude;
                        dLong = refEllips.Longitude;
                        dHeight = refEllips.Height;
                        bResult = true;
                    }
                    else
                    {
                        dLat = 0;
                        dLong = 0;
                        dHeight = 0;
                        bResult = false;
                    }
                }
            }
            catch
            {
                dLat = 0;
                dLong = 0;
                dHeight = 0;
                bResult = false;
            }
            return bResult;
        }
        private bool CalculateLLGridCoord(double dE, double dN, MIRITIA.Core.XDouble dZ, out double dLat, out double dLong, out double dHeight)
        {
            // Outputs start at 0 so a failed lookup returns zeros.
            dHeight = 0;
            dLat = 0;
            dLong = 0;
            dHeight = 0;
            bool bResult = true;

            double startE, startN, altE, altN;
            double lastE, lastN;

            startE = dE;
            startN = dN;

            lastE = dE;
            lastN = dN;
            // Undoes an E/N correction: finds p with p + c(p) = input. Example with constant +0.5
            // at E = 1000: 1000.5, then 999.5, then 999.5 again, stop; 999.5 + 0.5 = 1000.
            for (int i = 0; i < 15; i++)
            {
                double dDE = 0;
                double dDN = 0;
                if (vGridCorrections.GetENCorrections(dE, dN, out dDE, out dDN))
                {
                    altE = dE + dDE;
                    altN = dN + dDN;
                    if (i == 0)
                    {
                        dE = altE;
                        dN = altN;
                    }
                    else
                    {
                        dE = dE - (altE - startE);
                        dN = dN - (altN - startN);

                        // Stops when both coordinates change less than 1e-7 m between rounds;
                        // after 15 rounds the last estimate is used.
                        if (MIRITIA.Core.Maths.SameValue(dN, lastN, 0.0000001) && MIRITIA.Core.Maths.SameValue(dE, lastE, 0.0000001))
                        {
                            break;
                        }
                    }
                    lastN = dN;
                    lastE = dE;
                }
                else
                {
                    bResult = false;
                    break;
                }
            }
            if (bResult)
            {
                // The corrected E/N are unprojected through the standard inverse.
                bResult = CalculateLLStandard(dE, dN, dZ, out dLat, out dLong, out dHeight);
            }
            return bResult;
        }
        private bool CalculateLLGridLatLonDirect(double dE, double dN, MIRITIA.Core.XDouble dZ, out double dLat, out double dLong, out double dHeight)
        {
            bool bResult = false;
            double[] fromPoint = new double[3] { dE, dN, dZ.Value };
            // Unprojects first, then removes the lat/lon shift that CalculateNEGridLatLonDirect
            // added.
            double[] vet1 = LocalTM_ctWGS84.MathTransform.Transform(fromPoint);
            dLong = vet1[0] * Math.PI / 180;
            dLat = vet1[1] * Math.PI / 180;
            dHeight = vet1[2];

            double startLat, startLong, altLat, altLong;
            double lastLat, lastLong;

            startLat = dLat;
            startLong = dLong;

            lastLat = dLat;
            lastLong = dLong;
            // Same fixed-point scheme as the E/N case: finds p with p + c(p) equal to the
            // unprojected point, at most 15 rounds.
            for (int i = 0; i < 15; i++)
            {
                double dDN = 0;
                double dDE = 0;
                if (vGridCorrections.GetENCorrections(dLong, dLat, out dDN, out dDE))
                {
                    altLong = dLong + dDN;
                    altLat = dLat + dDE;
                    if (i == 0)
                    {
                        dLong = altLong;
                        dLat = altLat;
                    }
                    else
                    {
                        dLong = dLong - (altLong - startLong);
                        dLat = dLat - (altLat - startLat);

                        if (MIRITIA.Core.Maths.SameValue(dLat, lastLat, 0.0000001) && MIRITIA.Core.Maths.SameValue(dLong, lastLong, 0.0000001))
                        {
                            break;
                        }
                    }
                    lastLat = dLat;
                    lastLong = dLong;
                    // Set after each successful lookup; a failed lookup ends the loop with false,
                    // leaving the last estimate in dLat and dLong.
                    bResult = true;
                }
                else
                {
                    bResult = false;
                    break;
                }
            }

            return bResult;
        }
        private bool CalculateLLGridLatLonReverse(double dE, double dN, MIRITIA.Core.XDouble dZ, out double dLat, out double dLong, out double dHeight)
        {
            double[] fromPoint = new double[3] { dE, dN, dZ.Value };
            // Unprojects, then adds the lat/lon correction once, the inverse of the iteration in
            // CalculateNEGridLatLonReverse.
            double[] vet1 = LocalTM_ctWGS84.MathTransform.Transform(fromPoint);
            dLong = vet1[0] * Math.PI / 180;
            dLat = vet1[1] * Math.PI / 180;
            dHeight = vet1[2];
            double dCorLat, dCorLon;
            // The first output is added to longitude and the second to latitude.
            if (vGridCorrections.GetENCorrections(dLong, dLat, out dCorLat, out dCorLon))
            {
                dLat = dLat + dCorLon;
                dLong = dLong + dCorLat;
                return true;
            }
            return false;
        }
        private bool CalculateLLGreece(double dE, double dN, MIRITIA.Core.XDouble dZ, out double dLat, out double dLong, out double dHeight)
        {
            bool bResult = true;
            double[] fromPoint = new double[3] { dE, dN, dZ.Value };
            // Plain inverse through the local transform; no Greek correction is applied in this
            // direction.
            double[] vet1 = LocalTM_ctWGS84.MathTransform.Transform(fromPoint);
            dLong = vet1[0] * Math.PI / 180;
            dLat = vet1[1] * Math.PI / 180;
            dHeight = vet1[2];
            return bResult;
        }
        private bool CalculateLLRomania(double dE, double dN, MIRITIA.Core.XDouble dZ, out double dLat, out double dLong, out double dHeight)
        {
            // The external helper does the whole inverse.
            return vExtCoordSys.CalculateLL(dE, dN, dZ.Value, out dLat, out dLong, out dHeight);
        }
        private bool CalculateLLHungaryEOV(double dE, double dN, MIRITIA.Core.XDouble dZ, out double dLat, out double dLong, out double dHeight)
        {
            bool bResult = false;
            dLat = 0;
            dLong = 0;
            dHeight = 0;
            try
            {
                double startE, startN, altE, altN;
                double lastE, lastN;

                startE = dE;
                startN = dN;

                lastE = dE;
                lastN = dN;
                // Removes the grid correction by the same fixed-point scheme; bResult becomes true
                // only when the loop converges within 15 rounds, so non-convergence gives false.
                for (int i = 0; i < 15; i++)
                {
                    double dDE = 0;
                    double dDN = 0;
                    if (vGridCorrections.GetENCorrections(dE, dN, out dDE, out dDN))
                    {
                        altE = dE + dDE;
                        altN = dN + dDN;
                        if (i == 0)
                        {
                            dE = altE;
                            dN = altN;
                        }
                        else
                        {
                            dE = dE - (altE - startE);
                            dN = dN - (altN - startN);

                            if (MIRITIA.Core.Maths.SameValue(dN, lastN, 0.0000001) && MIRITIA.Core.Maths.SameValue(dE, lastE, 0.0000001))
                            {
                                bResult = true;
                                break;
                            }
                        }
                        lastN = dN;
                        lastE = dE;
                    }
                    else
                    {
                        bResult = false;
                        break;
                    }
                }

                // The external inverse gives lat/lon on the local ellipsoid, which is converted to
                // degrees and moved to WGS84 by the hd2-based transform.
                if (bResult && (vExtCoordSys.CalculateLL(dE, dN, dZ.Value, out dLat, out dLong, out dHeight)))
                {
                    dLong = dLong * 180 / Math.PI;
                    dLat = dLat * 180 / Math.PI;
                    double[] fromPoint = new double[3] { dLong, dLat, dHeight };
                    double[] vet1 = LocalEllips_ctWGS84.MathTransform.Transform(fromPoint);
                    // Back to radians.
                    dLong = vet1[0] * Math.PI / 180;
                    dLat = vet1[1] * Math.PI / 180;
                    dHeight = vet1[2];
                }
            }
            catch
            {
                bResult = false;
            }
            return bResult;
        }
        private bool CalculateLLIreland(double dE, double dN, MIRITIA.Core.XDouble dZ, out double dLat, out double dLong, out double dHeight)
        {
            // The external helper unprojects with height 0; its latitude and longitude are the
            // result.
            if (vExtCoordSys.CalculateLL(dE, dN, 0, out dLat, out dLong, out dHeight))
            {
                double dE1, dN1, dZ1;
                // The round trip through the standard projection and inverse only replaces
                // dHeight; the latitude and longitude outputs of this call are not used.
                CalculateNEStandard(dLat, dLong, dHeight, out dE1, out dN1, out dZ1);
                double dLat1, dLong1, dHeight1;
                CalculateLLStandard(dE1, dN1, dZ, out dLat1, out dLong1, out dHeight);
                return true;
            }
            dLat = 0;
            dLong = 0;
            dHeight = 0;
            return false;
        }
        private bool CalculateLLDatumCoord(double dE, double dN, MIRITIA.Core.XDouble dZ, out double dLat, out double dLong, out double dHeight)
        {
            dLat = 0;
            dLong = 0;
            dHeight = 0;
            bool bResult = true;
            // Starts from the nominal datum shifts in both local systems before the first inverse.
            tmLocal.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dx = this.Datum.ShiftX;
            tmLocal.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dy = this.Datum.ShiftY;
            tmLocal.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dz = this.Datum.ShiftZ;

            tmLocalInv.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dx = this.Datum.ShiftX;
            tmLocalInv.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dy = this.Datum.ShiftY;
            tmLocalInv.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dz = this.Datum.ShiftZ;

            // The static callback makes ProjNet read the shifts from tmLocalInv during the
            // inverse.
            ProjNet.CoordinateSystems.Transformations.DatumTransform.OnGetDatumParameters = new ProjNet.CoordinateSystems.Transformations.OnGetDatumParametersCallBack(GetDatumParametersInverse);
            if (CalculateLLStandard(dE, dN, dZ, out dLat, out dLong, out dHeight))
            {
                double dDatX, dDatY, dDatZ;
                double startLat = dLat;
                double startLong = dLong;
                // At most 15 rounds: look up the grid shift at the current lat/lon, store it in
                // both systems, unproject again, and stop once lat/lon move less than 1e-7 rad
                // from the previous round.
                for (int i = 0; i < 15; i++)
                {
                    if (vDatumCorrections.GetDatumParameters(dLong, dLat, out dDatX, out dDatY, out dDatZ))
                    {
                        tmLocal.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dx = dDatX;
                        tmLocal.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dy = dDatY;
                        tmLocal.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dz = dDatZ;

                        tmLocalInv.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dx = dDatX;
                        tmLocalInv.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dy = dDatY;
                        tmLocalInv.GeographicCoordinateSystem.HorizontalDatum.Wgs84Parameters.Dz = dDatZ;

                        if (CalculateLLStandard(dE, dN, dZ, out dLat, out dLong, out dHeight))
                        {
                            if (MIRITIA.Core.Maths.SameValue(dLat, startLat, 0.0000001) && MIRITIA.Core.Maths.SameValue(dLong, startLong, 0.0000001))
                            {

                                break;
                            }
                        }
                        else
                        {
                            bResult = false;
                            break;
                        }
                        startLat = dLat;
                        startLong = dLong;
                    }
                    else
                    {
                        // A position outside the grid ends the loop with false; dLat and dLong
                        // keep the last unprojected values.
                        bResult = false;
                        break;
                    }
                }
            }
            else
            {
                bResult = false;
            }
            // The callback is cleared on every path that returns normally.
            ProjNet.CoordinateSystems.Transformations.DatumTransform.OnGetDatumParameters = null;
            return bResult;

        }


        /// <summary>
        /// partial assignment (these ones described in the coordinate sytem: name, prject and parameters)
        /// </summary>
        /// <param name="sys">coordinate system</param>
        public void Assign(CoordSystem sys)
        {
            // Copies the description only; the ProjNet objects and delegates stay as they were, so
            // ApplyParameters must run afterwards. sys.Parameters must have at least ten entries.
            Name = sys.Name;
            this.Datum.Assign(sys.Datum);
            this.Ellipsoid.Assign(sys.Ellipsoid);
            ProjectionCodex = sys.ProjectionCodex;
            for (int i = 0; i < MAX_COORDSYS_PARAMETERS; i++)
            {
                Parameters[i] = sys.Parameters[i];
            }
            UserDefined = sys.UserDefined;
        }
        /// <summary>
        /// Java serialization calls this private hook by its exported name. The read order (name,
        /// datum, ellipsoid, code, ten doubles, flag) must match WriteObjectDummy exactly, and
        /// Datum and Ellipsoid are replaced by the deserialized objects.
        /// </summary>
        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void ReadObjectDummy(Java.IO.ObjectInputStream source)
        {
            source.DefaultReadObject();
            Name = source.ReadUTF();
            this.Datum = (Datum)source.ReadObject();
            this.Ellipsoid = (Ellipsoid)source.ReadObject();
            ProjectionCodex = source.ReadUTF();
            for (int i = 0; i < MAX_COORDSYS_PARAMETERS; i++)
            {
                // Parameters must already have ten slots; the JNI constructor's call to Init
                // allocates them.
                Parameters[i] = source.ReadDouble();
            }
            UserDefined = source.ReadBoolean();
        }
        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void WriteObjectDummy(Java.IO.ObjectOutputStream destination)
        {
            // Write order mirrors ReadObjectDummy; only the description is written, so a restored
            // object needs ApplyParameters before converting.
            destination.DefaultWriteObject();
            destination.WriteUTF(Name);
            destination.WriteObject(this.Datum);
            destination.WriteObject(this.Ellipsoid);
            destination.WriteUTF(ProjectionCodex);
            for (int i = 0; i < MAX_COORDSYS_PARAMETERS; i++)
            {
                destination.WriteDouble(Parameters[i]);
            }
            destination.WriteBoolean(UserDefined);
        }
    }
}
