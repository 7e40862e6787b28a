/*
 * Fits a correction between each point's grid elevation (the Z of its Cartesian position) and its
 * GPS height, then uses that correction to predict values at any X/Y. ComputeFit drives
 * SolveLeastSquares. SolveLeastSquares picks usable points through SelectPoints, then takes a
 * single height difference, an averaged one, or a least-squares plane about the points' barycenter
 * built by BuildNormalEquations. Results live in instance fields shared by every method, so
 * TryPredictHeight and TryPredictElevation read whatever the last ComputeFit or LoadSettings left
 * and check isSolved first. Solving also resets each visited point's Uncertainty and, when a fit
 * is made, overwrites it with that point's residual.
 */
using System;
using MIRITIA.Core.Matrix;
using MIRITIA.Core;

namespace Surveying
{
    #region Class Definition

    public class ProfileFitter
    {
        private const short MaxPoints = 20;
        public const int ModeNone = 0;
        public const int ModeSingle = 1;
        public const int ModeDouble = 2;
        // number of selected points
        private short pointCount;
        // design matrix
        private GeneralMatrix designMatrix;
        // vector of observations
        private GeneralMatrix observationVector;
        // point barycenter reference
        private double barycenterX;
        // point barycenter reference
        private double barycenterY;
        // whether a valid solution is found or not by LSQ
        private bool isSolved;
        // found height offset
        private double heightOffset;
        // true when a plane was fitted, false for a constant offset
        private bool planeFitted;
        // matrix estimated plane
        private double slopeX;
        // matrix estimated plane
        private double slopeY;
        // matrix estimated plane
        private double planeOffset;
        // least square
        private double residualSlopeX;
        // least square
        private double residualSlopeY;
        // least square
        private double residualOffset;
        /// <summary>
        /// Holds the points chosen by SelectPoints, in input order, in slots 0 to pointCount-1; its
        /// length is read from resources once per instance, and SelectPoints stops filling when
        /// pointCount reaches its cap.
        /// </summary>
        private LocationRecord[] selectedPoints = new LocationRecord[ResourceIds.GetInt(318953)];
        public ProfileFitter()
        {
            // Both matrices start null so the first BuildNormalEquations call skips the Dispose
            // calls; the result fields are then set by LoadSettings.
            pointCount = (short)ResourceIds.GetInt(318957);
            designMatrix = null;
            observationVector = null;
            barycenterX = ResourceIds.GetDouble(318961);
            barycenterY = ResourceIds.GetDouble(318969);
            LoadSettings();
        }
        #endregion

        #region Initialize Result

        /**
        * <summary>
        * 	Clear memorized results
        * </summary>
        */
        public void LoadSettings()
        {
            // Resets every memorized result, including isSolved, to its resource default, so
            // ComputeFit can call this after a failed solve to drop stale coefficients.
            isSolved = ResourceIds.GetInt(318433) != 0;
            heightOffset = ResourceIds.GetDouble(318437);
            planeFitted = ResourceIds.GetInt(318445) != 0;
            slopeX = ResourceIds.GetDouble(318449);
            slopeY = ResourceIds.GetDouble(318457);
            planeOffset = ResourceIds.GetDouble(318465);
            residualSlopeX = ResourceIds.GetDouble(318473);
            residualSlopeY = ResourceIds.GetDouble(318481);
            residualOffset = ResourceIds.GetDouble(318489);
        }
        #endregion

        #region Least square evaluation

        /**
         * <summary>
         * 	Evaluate least square plane
         * </summary>
         * 
         * <param name="points">
         * 	test points
         * </param>
         */
        // ********************************
        // *** Evaluate least-square plane
        // ********************************
        public void ComputeFit(LocationRecord[] points)
        {
            // The first solve fills planeFitted and the main plane coefficients; its boolean
            // return, not planeFitted, decides whether any result is kept.
            bool solved = SolveLeastSquares(
                            ResourceIds.GetInt(318497) != 0, points,
                            out planeFitted, out slopeX,
                            out slopeY, out planeOffset);

            if (solved)
            {
                // Only a plane fit gets the extra passes; for a constant offset, heightOffset
                // already holds the value set during the first solve.
                if (planeFitted)
                {
                    // The second pass fits with another resource-chosen observation sign, and its
                    // coefficients become the residualSlope/residualOffset set that
                    // TryPredictElevation uses.
                    SolveLeastSquares(
                                        ResourceIds.GetInt(318501) != 0, points,
                                        out planeFitted, out residualSlopeX,
                                        out residualSlopeY, out residualOffset);
                    // Re-solves for the main coefficients so the last call leaves them in place.
                    // As the final call, it also decides planeFitted, the point residuals left in
                    // Uncertainty, and heightOffset; the barycenter matches the other passes
                    // because all three select from the same points.
                    SolveLeastSquares(
                                        ResourceIds.GetInt(318505) != 0, points,
                                        out planeFitted, out slopeX,
                                        out slopeY, out planeOffset);
                }

                isSolved = ResourceIds.GetInt(318509) != 0;
            }
            else
            {
                isSolved = ResourceIds.GetInt(318513) != 0;
                // Overwrites isSolved and every coefficient with defaults, so no result from this
                // failed attempt or any earlier one survives.
                LoadSettings();
            }
        }

        #endregion

        #region Compute the Plane Estimates

        /**
         * <summary>
         * 	Evaluate the estimated plane
         * </summary>
         * 
         * <param name="x">
         * 	X coordinate
         * </param>
         * <param name="y">
         * 	Y coordinate
         * </param>
         * <param name="referenceHeight">
         * 	reference elevation
         * </param>
         * <param name="height">
         * 	returned plane estimate
         * </param>
         * 
         * <returns>
         * 	true if succeeded
         * </returns>
         */
        // *******************
        // *** Evaluate plane
        // *******************
        public bool TryPredictHeight(
                        double x, double y,
                        double referenceHeight, out double height)
        {
            // height holds this default whenever isSolved is false.
            height = ResourceIds.GetDouble(318517);
            if (isSolved)
            {
                if (planeFitted)
                {
                    // The plane is evaluated on coordinates relative to the stored barycenter, as
                    // in the fit. Example: barycenter (100, 200), slopes 0.01 and -0.02, offset
                    // 0.5, point (110, 190), reference 50 gives 50 + (0.1 + 0.2 + 0.5) = 50.8.
                    height = referenceHeight +
                        ((x - barycenterX) * slopeX +
                        (y - barycenterY) * slopeY + planeOffset);
                }
                else
                {
                    // Without a plane, the same constant shift applies at every X/Y; for example,
                    // reference 50 with heightOffset 1.2 gives 51.2.
                    height = referenceHeight + heightOffset;
                }
                return ResourceIds.GetInt(318525) != 0;
            }
            else
            {
                return ResourceIds.GetInt(318529) != 0;
            }
        }
        // *******************
        /**
         * <summary>
         * 	Evaluate grid residual
         * </summary>
         * 
         * <param name="x">
         * 	X coordinate
         * </param>
         * <param name="y">
         * 	Y coordinate
         * </param>
         * <param name="planeHeight">
         * 	reference plane elevation
         * </param>
         * <param name="residual">
         * 	returned residual
         * </param>
         * 
         * <returns>
         * 	true if succeeded
         * </returns>
         */
        // ************************
        // *** Evaluate residual
        // *** passing plane value
        // ************************
        public bool TryPredictElevation(double x, double y,
                        XDouble planeHeight, out double residual)
        {
            // residual keeps this default unless the fit is solved and planeHeight carries a
            // value.
            residual = ResourceIds.GetDouble(318533);
            if (isSolved)
            {
                // An XDouble without a value skips the computation and falls through to the
                // failure return below.
                if (planeHeight.IsValue)
                {
                    if (planeFitted)
                    {
                        // Uses the coefficients from the second pass of ComputeFit, not
                        // slopeX/slopeY/planeOffset, around the same barycenter.
                        residual = planeHeight.Value +
                            ((x - barycenterX) * residualSlopeX +
                            (y - barycenterY) * residualSlopeY + residualOffset);
                    }
                    else
                    {
                        // The constant case subtracts heightOffset here, while TryPredictHeight
                        // adds it.
                        residual = planeHeight.Value - heightOffset;
                    }
                    return ResourceIds.GetInt(318541) != 0;
                }
            }
            return ResourceIds.GetInt(318545) != 0;
        }
        #endregion

        #region Compute the Estimated Planes
        /**
         * <summary>
         * 	Evaluate plane
         * </summary>
         * 
         * <param name="gridMinusGps">
         * 	true to observe grid elevation minus GPS height, false for the opposite
         * </param>
         * <param name="points">
         * 	test points
         * </param>
         * <param name="planeValid">
         * 	whether a valid solution is found or not by LSQ
         * </param>
         * <param name="planeSlopeX">
         * 	plane slope along X
         * </param>
         * <param name="planeSlopeY">
         * 	plane slope along Y
         * </param>
         * <param name="offset">
         * 	plane offset
         * </param>
         */
        public bool SolveLeastSquares(
                        bool gridMinusGps, LocationRecord[] points, out bool planeValid, out double planeSlopeX,
                        out double planeSlopeY, out double offset)
        {

            // tc is the return value; it keeps this default when there are too few points or when
            // the matrix path throws.
            bool tc = ResourceIds.GetInt(318549) != 0;
            // heightOffset and the barycenter are instance fields, so every call resets them
            // before SelectPoints recomputes them.
            heightOffset = ResourceIds.GetDouble(318553);

            // The out values get defaults first; the single- and averaged-offset branches below
            // never change them, so planeValid stays at its default on those paths.
            planeValid = ResourceIds.GetInt(318561) != 0;
            planeSlopeX = ResourceIds.GetDouble(318565);
            planeSlopeY = ResourceIds.GetDouble(318573);
            offset = ResourceIds.GetDouble(318581);
            barycenterX = ResourceIds.GetDouble(318589);
            barycenterY = ResourceIds.GetDouble(318597);

            // Fills selectedPoints, pointCount and the barycenter that every branch below relies
            // on.
            SelectPoints(
                        points);

            if (pointCount >= ResourceIds.GetInt(318605))
            {
                // put directly the height (z) in the correction in case of low perfomance computation
                if (pointCount == ResourceIds.GetInt(318609))
                {
                    // Takes the offset from one resource-selected point as its grid Z minus its
                    // GPS height, whatever gridMinusGps says.
                    heightOffset =
                        selectedPoints[ResourceIds.GetInt(318613)].CartesianPosition.Z.Value -
                        selectedPoints[ResourceIds.GetInt(318617)].GpsPosition.Height;
                    ComputeResiduals(heightOffset);
                    tc = ResourceIds.GetInt(318621) != 0;
                }
                else if (pointCount == ResourceIds.GetInt(318625))
                {
                    heightOffset = ResourceIds.GetDouble(318629);
                    // Sums grid Z minus GPS height over all selected points and divides by
                    // pointCount. For example, differences of 1.0 and 1.4 give heightOffset 1.2.
                    for (int index = ResourceIds.GetInt(318637); index < pointCount;
                        index += ResourceIds.GetInt(318641))
                    {
                        heightOffset = heightOffset +
                            (selectedPoints[index].CartesianPosition.Z.Value - selectedPoints[index].GpsPosition.Height);
                    }

                    heightOffset = heightOffset / pointCount;
                    // With the 1.0/1.4 example, the residuals stored become 0.2 and -0.2.
                    ComputeResiduals(heightOffset);
                    tc = ResourceIds.GetInt(318645) != 0;
                }
                else
                {
                    // An exception thrown while building, inverting or multiplying is swallowed
                    // here, leaving tc and any out values not yet assigned at their defaults.
                    try
                    {
                        // Rebuilds designMatrix and observationVector from the current selection;
                        // they stay on the instance until the next rebuild disposes them.
                        BuildNormalEquations(gridMinusGps);
                        // designMatrix already holds the normal-equation sums. Since it is square,
                        // (NᵀN)⁻¹Nᵀv equals N⁻¹v whenever N is invertible, so the solution is the
                        // plane's slope along X, slope along Y, and offset about the barycenter.
                        GeneralMatrix transposed = designMatrix.Transpose();

                        GeneralMatrix normal = transposed.Multiply(designMatrix);
                        GeneralMatrix solution = normal.Inverse().Multiply(
                            transposed).Multiply(observationVector);

                        // planeValid is set only after the inverse and products succeed, so a
                        // throw leaves it at its default.
                        planeValid = ResourceIds.GetInt(318649) != 0;
                        planeSlopeX = solution.GetElement(ResourceIds.GetInt(318653), ResourceIds.GetInt(318657));
                        planeSlopeY = solution.GetElement(ResourceIds.GetInt(318661), ResourceIds.GetInt(318665));
                        offset = solution.GetElement(ResourceIds.GetInt(318669), ResourceIds.GetInt(318673));
                        // Stores each point's residual against the new plane in its Uncertainty.
                        ComputeResiduals(planeSlopeX, planeSlopeY, offset);
                        tc = ResourceIds.GetInt(318677) != 0;
                    }
                    catch
                    {
                    }
                } // low performance point number
            }
            return tc;
        }
        #endregion

        #region Get Point Number by Operation


        /**
         * <summary>
         * 	Get point number by operation
         * </summary>
         * 
         * <param name="points">
         * 	test points
         * </param>
         * 
         * <returns>
         * 	number of selected points
         * </returns>
         */
        private int SelectPoints(LocationRecord[] points)
        {
            // Clears the count and barycenter sums so repeated solves do not accumulate.
            pointCount = (short)ResourceIds.GetInt(318681);
            barycenterX = ResourceIds.GetDouble(318685);
            barycenterY = ResourceIds.GetDouble(318693);
            // Walks the input in order until it ends or the cap below is reached; points after a
            // break are neither selected nor reset.
            for (int index = ResourceIds.GetInt(318701); index < points.Length; index = index + ResourceIds.GetInt(318721))
            {
                // Every visited point gets this default Uncertainty, including inactive ones, so
                // only selected points later carry a residual.
                points[index].Uncertainty = ResourceIds.GetDouble(318705);
                // A point qualifies only if it is active and its Z has a value, since every branch
                // reads CartesianPosition.Z.Value.
                if (points[index].IsActive && points[index].CartesianPosition.Z.IsValue)
                {
                    selectedPoints[(int)pointCount] = points[index];
                    barycenterX += selectedPoints[(int)pointCount].CartesianPosition.X;
                    barycenterY += selectedPoints[(int)pointCount].CartesianPosition.Y;
                    pointCount = (short)(pointCount + ResourceIds.GetInt(318713));
                }
                // Stops once pointCount reaches the resource cap, which keeps writes to
                // selectedPoints within that cap.
                if (pointCount == ResourceIds.GetInt(318717))
                {
                    break;
                }
            }

            //  ************   Get barycentric reference point
            if (pointCount > ResourceIds.GetInt(318725))
            {
                // Turns the X/Y sums into the mean of the selected points; below the guard, the
                // barycenter stays at the raw sums.
                barycenterX /= pointCount;
                barycenterY /= pointCount;
            }
            return pointCount;
        }
        #endregion

        #region Compute Residual

        /**
         * <summary>
         * 	Get residual
         * </summary>
         * 
         * <param name="estimatedOffset">
         * 	estimated elevation
         * </param>
         */
        // *******************
        // *** Evaluate residual
        // *******************
        private void ComputeResiduals(double estimatedOffset)
        {
            double residual;
            for (int index = ResourceIds.GetInt(318729); index < pointCount;
                index = index + ResourceIds.GetInt(318733))
            {
                // With offset taken as mean(Z - GPS height), this is the point's own Z - GPS
                // difference subtracted from that offset, which is positive when the point lies
                // below the average difference.
                residual = selectedPoints[index].GpsPosition.Height + estimatedOffset -
                    selectedPoints[index].CartesianPosition.Z.Value;

                // Selected points carry their residual in Uncertainty; points not selected keep
                // the default set in SelectPoints.
                selectedPoints[index].Uncertainty = residual;
            } // for
        }

        /**
         * <summary>
         * 	Compute residual
         * </summary>
         * 
         * <param name="planeSlopeX">
         * 	plane slope
         * </param>
         * <param name="planeSlopeY">
         * 	plane slope
         * </param>
         * <param name="planeTranslation">
         * 	plane translation
         * </param>
         */
        // ****************************
        // *** Evaluate point residual
        // ****************************
        private void ComputeResiduals(double planeSlopeX, double planeSlopeY, double planeTranslation)
        {
            double planeValue;

            for (int index = ResourceIds.GetInt(318737); index < pointCount; index = index + ResourceIds.GetInt(318741))
            {
                //  *** evaluate residual in point
                planeValue = planeSlopeX * (selectedPoints[index].CartesianPosition.X - barycenterX)
                    + planeSlopeY * (selectedPoints[index].CartesianPosition.Y - barycenterY) + planeTranslation;
                // Equals planeValue minus (Z - GPS height), so with gridMinusGps true it is the
                // fitted value minus the observation at that point.
                selectedPoints[index].Uncertainty = selectedPoints[index].GpsPosition.Height -
                    (selectedPoints[index].CartesianPosition.Z.Value - planeValue);
            } // for
        }
        #endregion

        #region Compute Matrix

        /**
         * <summary>
         * 	Compute matrix
         * </summary>
         * 
         * <param name="gridMinusGps">
         * 	true to observe grid elevation minus GPS height, false for the opposite
         * </param>
         */
        // ***********************
        // *** Design-Vector calc
        // ***********************
        private void BuildNormalEquations(bool gridMinusGps)
        {
            // Releases the matrices from the previous solve before replacing them, since each
            // solve builds new ones.
            if (designMatrix != null)
            {
                designMatrix.Dispose();
            }
            if (observationVector != null)
            {
                observationVector.Dispose();
            }

            // The matrix dimensions and every element index below come from resources, and all
            // entries are written explicitly after the sums.
            designMatrix = new GeneralMatrix(ResourceIds.GetInt(318745), ResourceIds.GetInt(318749));
            double sumX = ResourceIds.GetDouble(318753);
            double sumY = ResourceIds.GetDouble(318761);
            double sumObservation = ResourceIds.GetDouble(318769);
            double sumXX = ResourceIds.GetDouble(318777);
            double sumXY = ResourceIds.GetDouble(318785);
            double sumXObservation = ResourceIds.GetDouble(318793);
            double sumYY = ResourceIds.GetDouble(318801);
            double sumYObservation = ResourceIds.GetDouble(318809);
            double observation = ResourceIds.GetDouble(318817);

            for (int index = ResourceIds.GetInt(318825); index < pointCount; index = index + ResourceIds.GetInt(318845))
            {
                // Chooses the observation sign; the single- and averaged-offset branches do not
                // consult this flag.
                if (gridMinusGps)
                {
                    observation = selectedPoints[index].CartesianPosition.Z.Value - selectedPoints[index].GpsPosition.Height;
                }
                else
                {
                    observation = selectedPoints[index].GpsPosition.Height - selectedPoints[index].CartesianPosition.Z.Value;
                }
                // Coordinates are centred on the barycenter, so the fitted offset refers to that
                // point rather than the coordinate origin.
                sumX += selectedPoints[index].CartesianPosition.X - barycenterX;
                sumY += selectedPoints[index].CartesianPosition.Y - barycenterY;
                sumObservation += observation;
                // The power comes from resources; together with the cross product, it feeds the
                // X-X entry of the normal matrix.
                sumXX += System.Math.Pow(selectedPoints[index].CartesianPosition.X - barycenterX,
                    ResourceIds.GetDouble(318829));
                sumXY += (selectedPoints[index].CartesianPosition.X - barycenterX) *
                    (selectedPoints[index].CartesianPosition.Y - barycenterY);
                sumXObservation += (selectedPoints[index].CartesianPosition.X - barycenterX) * observation;
                sumYY += System.Math.Pow(selectedPoints[index].CartesianPosition.Y - barycenterY,
                    ResourceIds.GetDouble(318837));
                sumYObservation += (selectedPoints[index].CartesianPosition.Y - barycenterY) * observation;
            }

            // These nine entries are the coefficient sums of the normal equations for a plane a·dx
            // + b·dy + c, ending with the point count as the constant-term weight.
            designMatrix.SetElement(ResourceIds.GetInt(318849), ResourceIds.GetInt(318853), sumXX);
            designMatrix.SetElement(ResourceIds.GetInt(318857), ResourceIds.GetInt(318861), sumXY);
            designMatrix.SetElement(ResourceIds.GetInt(318865), ResourceIds.GetInt(318869), sumX);
            designMatrix.SetElement(ResourceIds.GetInt(318873), ResourceIds.GetInt(318877), sumXY);
            designMatrix.SetElement(ResourceIds.GetInt(318881), ResourceIds.GetInt(318885), sumYY);
            designMatrix.SetElement(ResourceIds.GetInt(318889), ResourceIds.GetInt(318893), sumY);
            designMatrix.SetElement(ResourceIds.GetInt(318897), ResourceIds.GetInt(318901), sumX);
            designMatrix.SetElement(ResourceIds.GetInt(318905), ResourceIds.GetInt(318909), sumY);
            designMatrix.SetElement(ResourceIds.GetInt(318913), ResourceIds.GetInt(318917), (double)pointCount);

            // The right-hand side holds the observation sums weighted by dx, by dy, and
            // unweighted, in the same order as the unknowns.
            observationVector = new GeneralMatrix(ResourceIds.GetInt(318921), ResourceIds.GetInt(318925));
            observationVector.SetElement(ResourceIds.GetInt(318929), ResourceIds.GetInt(318933), sumXObservation);
            observationVector.SetElement(ResourceIds.GetInt(318937), ResourceIds.GetInt(318941), sumYObservation);
            observationVector.SetElement(ResourceIds.GetInt(318945), ResourceIds.GetInt(318949), sumObservation);
        }
        #endregion

        #region  Public Properties
        #region Get Point Number by Operation

        public int PointCount
        {
            get
            {
                // Reports the count from the most recent SelectPoints call, which after ComputeFit
                // is the final solve.
                return pointCount;
            }
        }

        #endregion
        #endregion
    }

} // namespace
