using System;
using System.Collections.Generic;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using MIRITIA.CoordTransf;
using MIRITIA.Core;
using MIRITIA.Core.Matrix;

namespace Surveying
{
    /// <summary>
    /// Class to manage affine transformation
    /// </summary>
    public partial class AdjustmentTable : Java.Lang.Object
    {
        private const short MaxPoints = 25;

        // These fields are used directly or indirectly by class methods therefore must be initialized at instance creation
        protected CoordinateSystemFactory coordinateSystemFactory;
        protected IGeographicCoordinateSystem geographicSystem;
        protected IProjection projection;
        protected IProjectedCoordinateSystem projectedSystem;

        protected CoordinateTransformationFactory transformFactory;
        protected ICoordinateTransformation forwardTransform;
        protected ICoordinateTransformation inverseTransform;

        protected List<ProjectionParameter> projectionParameters;

        protected short pointCount;
        protected LocationRecord[] sourcePoints;
        protected XYPoint[] localPoints;
        protected bool isValid;

        private double coefficientA;
        private double coefficientB;
        private double translationEast;
        private double translationNorth;
        private double scale;
        private double originX;
        private double originY;
        private CoordSystem coordSystem;

        private bool useLongitudeFirst;
        private bool useProjectionParams;

        /// <summary>
        /// Simple costructor
        /// </summary>
        public AdjustmentTable()
        {
            // The arrays below hold at most 25 points
            sourcePoints = new LocationRecord[25];
            localPoints = new XYPoint[25];

            coordinateSystemFactory = new CoordinateSystemFactory();
            geographicSystem = coordinateSystemFactory.CreateGeographicCoordinateSystem("WGS 84", AngularUnit.Grad, HorizontalDatum.WGS84,
                PrimeMeridian.Greenwich, new AxisInfo("North", AxisOrientationEnum.North), new AxisInfo("East", AxisOrientationEnum.East));

            useLongitudeFirst = true;
            useProjectionParams = false;

            // The transform begins as identity and invalid until Calibrate succeeds.
            ResetState();
        }

        /// <summary>
        /// Simple costructor
        /// </summary>
        public AdjustmentTable(IntPtr handle,
            Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
            // The arrays below hold at most 25 points
            sourcePoints = new LocationRecord[25];
            localPoints = new XYPoint[25];

            coordinateSystemFactory = new CoordinateSystemFactory();
            geographicSystem = coordinateSystemFactory.CreateGeographicCoordinateSystem("WGS 84", AngularUnit.Grad, HorizontalDatum.WGS84,
                PrimeMeridian.Greenwich, new AxisInfo("North", AxisOrientationEnum.North), new AxisInfo("East", AxisOrientationEnum.East));

            useLongitudeFirst = true;
            useProjectionParams = false;

            ResetState();
        }

        /// <summary>
        /// Resets the transformation to the identity
        /// </summary>
        public virtual void ResetState()
        {
            // Everything returns to identity, a = 1 and b = 0, with no translation. The scale is
            // 0, which marks the scale as not estimated.
            isValid = false;
            pointCount = 0;
            coefficientA = 1;
            coefficientB = 0;
            translationEast = 0;
            translationNorth = 0;
            scale = 0;
            originX = 0;
            originY = 0;
            coordSystem = null;
        }

        /// <summary>
        /// Property used to retrive the estimated scale factor
        /// </summary>
        public double Scale
        {
            get { return scale; }
        }

        /// <summary>
        /// Property used to know if the transformation is enabled or not
        /// </summary>
        public bool IsValid
        {
            get { return isValid; }
        }

        /// <summary>
        /// Starts a calculation of the affin transformation with array of points and a coordinate system
        /// for calculating the geodetic coordinate from the EN values
        /// </summary>
        /// <param name="points">The list of original points</param>
        /// <param name="system">Coordinate system used for finding the geodetic coordinates</param>
        public virtual void Calibrate(LocationRecord[] points, CoordSystem system)
        {
            ResetState();
            // The UseLongitudeFirst flag is passed as estimateScale. True keeps the fitted scale,
            // and false reduces the fit to a rotation only.
            isValid = CalculateTransform(points, (useLongitudeFirst ? 1 : 0) == 1, system);
        }

        private bool CalculateTransform(LocationRecord[] points, bool estimateScale, CoordSystem system)
        {
            bool result = false;

            ResetState();

            if (CollectPoints(points, true))
            {
                try
                {
                    BuildProjection(system);

                    // A single point gives no rotation or scale, so the transform becomes a pure
                    // translation from the projected position to the grid position.
                    if (pointCount == 1)
                    {
                        coefficientA = 1;
                        coefficientB = 0;

                        translationEast = sourcePoints[0].CartesianPosition.X - localPoints[0].X;
                        translationNorth = sourcePoints[0].CartesianPosition.Y - localPoints[0].Y;

                        scale = 0;
                        originX = 0;
                        originY = 0;
                    }
                    else
                    {
                        GeneralMatrix design = BuildDesignMatrix();
                        GeneralMatrix observations = BuildObservationVector();
                        GeneralMatrix transposed = design.Transpose();
                        GeneralMatrix normal = transposed.Multiply(design);
                        // Least-squares solve x = (AᵀA)⁻¹ Aᵀ l with four unknowns (a, b, tE, tN),
                        // one column of four rows.
                        // With two or more distinct points AᵀA is invertible; coincident points
                        // make it singular and the catch below returns false.
                        GeneralMatrix solution = normal.Inverse().Multiply(transposed).Multiply(observations);

                        coefficientA = solution.GetElement(0, 0);
                        coefficientB = solution.GetElement(1, 0);
                        translationEast = solution.GetElement(2, 0);
                        translationNorth = solution.GetElement(3, 0);

                        // The fitted pair (a, b) equals scale·(cos θ, sin θ), so the angle comes
                        // from their ratio. For example a = 0.9998, b = 0.0175 gives θ ≈ 0.0175
                        // rad and scale ≈ 1.0000.
                        double angle = Math.Atan2(coefficientB, coefficientA);
                        if (estimateScale)
                            scale = coefficientA / Math.Cos(angle);
                        else
                        {
                            // In rigid mode the scale is dropped by forcing (a, b) onto the unit
                            // circle, so that only rotation and translation remain.
                            coefficientA = Math.Cos(angle);
                            coefficientB = Math.Sin(angle);
                            scale = 0;
                        }
                    }

                    CalculateResiduals();

                    result = true;
                }
                catch
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Check how many elements of the array should be used
        /// </summary>
        /// <param name="points">The array of points</param>
        /// <param name="requireActive">True if need to extract both 5F and geographic coordinates</param>
        /// <returns>True if all ok</returns>
        protected bool CollectPoints(LocationRecord[] points, bool requireActive)
        {
            pointCount = 0;

            foreach (LocationRecord point in points)
            {
                // Both residuals are cleared on every input point, including inactive ones, so
                // that stale values from an earlier calibration never survive.
                point.Accuracy = 0;                    // 5F Residual error
                point.Uncertainty = 0;                 // Geographic Residual error
                if ((requireActive && point.IsValid && point.IsActive) ||
                    (!requireActive && point.IsValid))
                {
                    sourcePoints[pointCount] = point;
                    ++pointCount;
                }

                // The arrays hold 25 entries, so collection stops once 25 points are reached and
                // any further valid points are ignored.
                if (pointCount == 25)        // more than 25 points are not convenient for this calculation
                    break;
            }

            // With zero usable points the calibration fails and the transform stays at identity,
            // left as set by ResetState.
            return pointCount > 0;
        }

        /// <summary>
        /// LETO Local equal tangent oblique projection
        /// </summary>
        /// <param name="system">Coordinate system used for the plane coordinates, if any</param>
        protected void BuildProjection(CoordSystem system)
        {
            double height, Ncentro, Ecentro;

            // Centro geografico dei punti
            double meanLat = 0;
            double meanLon = 0;
            double meanX = 0;
            double meanY = 0;
            for (int il = 0; il < pointCount; il++)
            {
                meanLat += sourcePoints[il].GpsPosition.Latitude;
                meanLon += sourcePoints[il].GpsPosition.Longitude;
                meanX += sourcePoints[il].CartesianPosition.X;
                meanY += sourcePoints[il].CartesianPosition.Y;
            }

            if (pointCount > 0)
            {
                meanLat /= pointCount;
                meanLon /= pointCount;
                meanX /= pointCount;
                meanY /= pointCount;
            }

            // A named coordinate system takes precedence over the local LETO projection. In that
            // case the projection fields are not rebuilt, and the origin becomes the mean of the
            // grid coordinates.
            if (system != null)
                if (system.Name.Length > 0)
                {
                    coordSystem = system;
                    coordSystem.ApplyParameters(out string temp);
                    for (int b = 0; b < pointCount; b++)
                    {
                        // Use HGeo=0 as argument
                        coordSystem.CalculateNE(sourcePoints[b].GpsPosition.Latitude,
                            sourcePoints[b].GpsPosition.Longitude, 0, out Ncentro, out Ecentro, out height);
                        localPoints[b].X = Ncentro;
                        localPoints[b].Y = Ecentro;
                    }

                    originX = 0;
                    originY = 0;

                    for (int b = 0; b < pointCount; b++)
                    {
                        originX += sourcePoints[b].CartesianPosition.X;
                        originY += sourcePoints[b].CartesianPosition.Y;
                    }

                    // pointCount is at least 1 here, because CollectPoints succeeded before this
                    // method is called.
                    originX /= pointCount;
                    originY /= pointCount;

                    return;
                }

            // Clearing coordSystem sends TryToLocal and TryToGeographic down the projection
            // branch.
            coordSystem = null;               // In questa versione del software devo annullare la coordinata geografica
            originX = 0;
            originY = 0;

            projectionParameters = new List<ProjectionParameter>(5);

            // A single point can serve as the projection centre only when UseProjectionParams is
            // set; otherwise the centroid of the points is used.
            if (pointCount == 1 && useProjectionParams)
            {
                // The GPS positions are stored in radians and converted to degrees for the
                // projection parameters.
                projectionParameters.Add(new ProjectionParameter("latitude_of_center", sourcePoints[0].GpsPosition.Latitude * 180 / Math.PI));
                projectionParameters.Add(new ProjectionParameter("longitude_of_center", sourcePoints[0].GpsPosition.Longitude * 180 / Math.PI));
            }
            else
            {
                projectionParameters.Add(new ProjectionParameter("latitude_of_center", meanLat * 180 / Math.PI));
                projectionParameters.Add(new ProjectionParameter("longitude_of_center", meanLon * 180 / Math.PI));
            }
            // A unit scale factor keeps distances near the centre at their true length, so any
            // scale left over is absorbed by the fit.
            projectionParameters.Add(new ProjectionParameter("scale_factor", 1));       // Deve essere unitario così preservo l'intorno circolare
            projectionParameters.Add(new ProjectionParameter("false_easting", 0));
            projectionParameters.Add(new ProjectionParameter("false_northing", 0));

            projection = coordinateSystemFactory.CreateProjection("LETO", "PROJECTION[\"Local_Equal_Tangent_Oblique\"],", projectionParameters);
            projectedSystem = coordinateSystemFactory.CreateProjectedCoordinateSystem("LETO", geographicSystem, projection,
                ProjNet.CoordinateSystems.LinearUnit.Metre, new AxisInfo("North", AxisOrientationEnum.North), new AxisInfo("East", AxisOrientationEnum.East));

            transformFactory = new CoordinateTransformationFactory();
            forwardTransform = transformFactory.CreateFromCoordinateSystems(geographicSystem, projectedSystem);
            inverseTransform = transformFactory.CreateFromCoordinateSystems(projectedSystem, geographicSystem);

            double[] geographic = new double[2];
            for (int il = 0; il < pointCount; il++)
            {
                // The transform takes coordinates in longitude then latitude order, that is East
                // before North.
                geographic[0] = sourcePoints[il].GpsPosition.Longitude * 180 / Math.PI;
                geographic[1] = sourcePoints[il].GpsPosition.Latitude * 180 / Math.PI;
                double[] projected = forwardTransform.MathTransform.Transform(geographic);
                localPoints[il].X = projected[0];
                localPoints[il].Y = projected[1];
            }
        }

        /// <summary>
        /// Fills the matrix to calculate the inverse transformation
        /// </summary>
        /// <returns>The matrix</returns>
        private GeneralMatrix BuildDesignMatrix()
        {
            GeneralMatrix matrix = new GeneralMatrix(pointCount * 2, 4);   // 2 rows for each point

            for (int il = 0; il < pointCount; il++)
            {
                // Each point gives two rows, one for East and one for North, of the model E = a·x
                // − b·y + tE and N = b·x + a·y + tN. The coordinates are taken relative to the
                // origin to keep the normal matrix well conditioned.
                matrix.SetElement(il * 2 + 0, 0, localPoints[il].X - originX);
                matrix.SetElement(il * 2 + 0, 1, -(localPoints[il].Y - originY));
                matrix.SetElement(il * 2 + 0, 2, 1);
                matrix.SetElement(il * 2 + 0, 3, 0);

                matrix.SetElement(il * 2 + 1, 0, localPoints[il].Y - originY);
                matrix.SetElement(il * 2 + 1, 1, localPoints[il].X - originX);
                matrix.SetElement(il * 2 + 1, 2, 0);
                matrix.SetElement(il * 2 + 1, 3, 1);
            }

            return matrix;
        }

        /// <summary>
        /// Fills the matrix to calculate the transformation
        /// </summary>
        /// <returns>The matrix</returns>
        private GeneralMatrix BuildObservationVector()
        {
            GeneralMatrix matrix = new GeneralMatrix(pointCount * 2, 1);   // 2 rows for each point

            for (int il = 0; il < pointCount; il++)
            {
                // The observations are the known grid coordinates, reduced by the same origin as
                // the design matrix, so that the fitted translations stay small.
                matrix.SetElement(il * 2 + 0, 0, sourcePoints[il].CartesianPosition.X - originX);
                matrix.SetElement(il * 2 + 1, 0, sourcePoints[il].CartesianPosition.Y - originY);
            }

            return matrix;
        }

        /// <summary>
        /// Calculates the residual error of each 5F
        /// </summary>
        private void CalculateResiduals()
        {
            double east, north;

            for (int i = 0; i < pointCount; i++)
            {
                // This applies the same model as the design matrix. The residual is the planar
                // distance between the transformed point and its surveyed grid position, stored in
                // Accuracy.
                east = coefficientA * (localPoints[i].X - originX) - coefficientB * (localPoints[i].Y - originY) + translationEast + originX;
                north = coefficientA * (localPoints[i].Y - originY) + coefficientB * (localPoints[i].X - originX) + translationNorth + originY;

                sourcePoints[i].Accuracy = MIRITIA.Core.Maths.Distance2D(east, north,
                    sourcePoints[i].CartesianPosition.X, sourcePoints[i].CartesianPosition.Y);
            }
        }

        /// <summary>
        /// Caclulate the 5F values in the point <paramref name="latitude"/>, <paramref name="longitude"/>
        /// using the finded affine transformation
        /// </summary>
        /// <param name="latitude">Source latitude coordinate in degree</param>
        /// <param name="longitude">Source logitude coordinate in degree</param>
        /// <param name="east">On return 5F (Gauss Boaga) East coordinate</param>
        /// <param name="north">On return 5F (Gauss Boaga) North coordinate</param>
        /// <returns>True if all OK</returns>
        public virtual bool TryToLocal(double latitude, double longitude,
            out double east, out double north)
        {
            east = 0;
            north = 0;

            if (isValid)
            {
                if (coordSystem != null)
                {
                    double x, y, h;
                    bool ok = coordSystem.CalculateNE(latitude, longitude, 0, out x, out y, out h);

                    // The same affine model as CalculateResiduals must be used here; otherwise
                    // converted points would not match the reported residuals.
                    east = (x - originX) * coefficientA - (y - originY) * coefficientB + translationEast + originX;
                    north = (y - originY) * coefficientA + (x - originX) * coefficientB + translationNorth + originY;
                }
                else
                {
                    double[] source = new double[2];
                    // Ordine Est poi Nord
                    source[0] = longitude * Math.PI / 180;
                    source[1] = latitude * Math.PI / 180;

                    double[] target = forwardTransform.MathTransform.Transform(source);

                    // Trasformazione affine sul piano
                    east =
                        (target[0] - originX) * coefficientA -
                        (target[1] - originY) * coefficientB +
                        translationEast + originX;

                    north =
                        (target[1] - originY) * coefficientA +
                        (target[0] - originX) * coefficientB +
                        translationNorth + originY;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Caclulate the geographic values in the point <paramref name="east"/>, <paramref name="north"/>
        /// (5F Gauss Boaga) using the finded affine transformation
        /// </summary>
        /// <param name="east">The 5F East coordinate</param>
        /// <param name="north">The 5F North coordinate</param>
        /// <param name="latitude">On return latitude coordinate in degree</param>
        /// <param name="longitude">On return logitude coordinate in degree</param>
        /// <returns>True if all OK</returns>
        public virtual bool TryToGeographic(double east, double north, out double latitude, out double longitude)
        {
            latitude = 0;
            longitude = 0;

            if (isValid)
            {
                double localEast, localNorth;
                if (TryInverseAffine(east, north, out localEast, out localNorth))
                {
                    if (coordSystem != null)
                    {
                        double h;
                        // The height is passed as NaN because only the planar position is
                        // inverted.
                        bool ok = coordSystem.CalculateLL(localEast, localNorth, XDouble.NaN, out latitude, out longitude, out h);
                    }
                    else
                    {
                        double[] source = new double[2], target;
                        source[0] = localEast;
                        source[1] = localNorth;
                        target = inverseTransform.MathTransform.Transform(source);
                        // The inverse transform yields longitude then latitude, converted here to
                        // degrees.
                        longitude = target[0] * 180 / Math.PI;
                        latitude = target[1] * 180 / Math.PI;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Return the geographic coordinate in the point (east, north) of the 5F
        /// System using the inverse affine transformation
        /// </summary>
        /// <param name="east">The 5F East coordinate</param>
        /// <param name="north">The 5F North coordinate</param>
        /// <param name="localEast">On return East geographic coordinate</param>
        /// <param name="localNorth">On return North geographic coordinate</param>
        /// <returns>True if no error occurr</returns>
        private bool TryInverseAffine(double east, double north, out double localEast, out double localNorth)
        {
            localEast = 0;
            localNorth = 0;

            bool success;

            // The matrix [[a, −b], [b, a]] has determinant a² + b². It is singular only when both
            // coefficients are zero, in which case Solve throws and the method returns false.
            GeneralMatrix rotation = new GeneralMatrix(2, 2);
            rotation.SetElement(0, 0, coefficientA);
            rotation.SetElement(0, 1, -coefficientB);
            rotation.SetElement(1, 0, coefficientB);
            rotation.SetElement(1, 1, coefficientA);

            GeneralMatrix offset = new GeneralMatrix(2, 1);
            // The translation and origin are removed before the rotation and scale are inverted,
            // mirroring the forward formula E = a·dx − b·dy + tE + x0.
            offset.SetElement(0, 0, east - originX - translationEast);
            offset.SetElement(1, 0, north - originY - translationNorth);

            try
            {
                GeneralMatrix result = rotation.Solve(offset);
                localEast = result.GetElement(0, 0) + originX;
                localNorth = result.GetElement(1, 0) + originY;

                success = true;
            }
            catch
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Get the rotation angle estimated from the 2 system
        /// </summary>
        public double RotationAzimuth
        {
            get
            {
                if (pointCount > 1)
                {
                    double firstEast, firstNorth;
                    TryToLocal(sourcePoints[0].GpsPosition.Latitude, sourcePoints[0].GpsPosition.Longitude, out firstEast, out firstNorth);
                    double secondEast, secondNorth;
                    // The second point is taken north of the first point so that the azimuth of
                    // the grid's north direction can be measured in the transformed plane.
                    TryToLocal(sourcePoints[0].GpsPosition.Latitude + 0.1 * Math.PI, sourcePoints[1].GpsPosition.Longitude, out secondEast, out secondNorth);

                    double versorEast, versorNorth, other1, other2, other3;
                    MIRITIA.Core.Maths.Versore(firstEast, firstNorth, secondEast, secondNorth, out versorEast, out versorNorth,
                        out other1, out other2, out other3);
                    return MIRITIA.Core.Maths.Versore2Azimut(versorEast, versorNorth);
                }

                // With one point or none, the angle is computed from the coefficients, which is 0
                // for both identity and translation only.
                return Math.Atan2(coefficientB, coefficientA);
            }
        }

        /// <summary>
        /// Gets or sets whether the calibration keeps the estimated scale factor
        /// instead of using a rotation only
        /// </summary>
        public bool UseLongitudeFirst
        {
            get { return useLongitudeFirst; }
            set { useLongitudeFirst = value; }
        }

        /// <summary>
        /// Gets or sets whether, with a single point, its position is used as centre of the projection
        /// </summary>
        public bool UseProjectionParams
        {
            get { return useProjectionParams; }
            set { useProjectionParams = value; }
        }

        /// <summary>
        /// Returns the number of used points
        /// </summary>
        public int PointCount
        {
            get { return pointCount; }
        }

        /// <summary>
        /// Provides the affine parameters.
        /// Geographic coordinates should be converted in 5F for usage!!
        /// </summary>
        /// <param name="translationEastValue">Translation East</param>
        /// <param name="translationNorthValue">Translation North</param>
        /// <param name="rotationXX">Rotation xx</param>
        /// <param name="rotationXY">Rotation xy</param>
        /// <param name="scaleValue">Scale factor</param>
        /// <param name="axialEast">Axial rotation Est</param>
        /// <param name="axialNorth">Axial rotation Nord</param>
        /// <returns>True if the transformation is valid</returns>
        public bool GetTransformParameters(out double translationEastValue, out double translationNorthValue,
            out double rotationXX, out double rotationXY, out double scaleValue,
            out double axialEast, out double axialNorth)
        {
            translationEastValue = translationEast;     // Translation East
            translationNorthValue = translationNorth;   // Translation North
            rotationXX = coefficientA;                  // Matrix of the least square direct affine transformation
            rotationXY = coefficientB;
            scaleValue = scale;
            // This value is the rotation axis expressed in the fitted frame: the origin minus the
            // translation. For example, with an origin of 1000 and a translation of 3, it is 997.
            axialEast = originX - translationEast;      // Axial rotation
            axialNorth = originY - translationNorth;

            return isValid;
        }
    }
}
