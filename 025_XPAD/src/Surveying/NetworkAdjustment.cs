/*
 * Performs an iterative least-squares adjustment of a horizontal survey network. Callers register
 * stations and distance, direction and bearing observations, then call Adjust, which refines the
 * coordinates of stations whose UseWeights flag is clear and writes precision figures into their
 * Scale and Offset. All methods share the two lists, and a station's list position fixes its
 * columns in the design matrix and correction vector, while an observation's position fixes its
 * row. Adjust sorts both lists, optionally builds a diagonal weight matrix once, then repeatedly
 * rebuilds the design matrix and misclosure vector from current coordinates, solves the normal
 * equations and applies corrections until they fall below a tolerance. Reset clears both lists and
 * restores the counters for a new network.
 */
using System;
using System.Collections.Generic;
using MIRITIA.Core;
using XPAD.TPS;
using MIRITIA.Core.Matrix;
namespace Surveying
{
    public class NetworkAdjustment
    {
        private const int MaxStations = 50;
        /// <summary>
        /// Stations added through AddStation, counted from a starting value read in Reset;
        /// Redundancy and the design matrix width are both scaled from it.
        /// </summary>
        private int freeStationCount;
        private int heldStationCount;
        /// <summary>
        /// Station records whose list index becomes their matrix column position; SortStations
        /// rearranges their contents before each adjustment, and FindStation searches them by the
        /// Iterations member.
        /// </summary>
        private List<AdjustmentOptions> stations;
        /// <summary>
        /// Observation records in matrix row order: row i of the design matrix, misclosure vector
        /// and weight matrix all describe observations[i].
        /// </summary>
        private List<HorizontalObservation> observations;
        public NetworkAdjustment()
        {
            stations = new List<AdjustmentOptions>();
            observations = new List<HorizontalObservation>();
            // Both lists are created before Reset runs because Reset clears them, which would fail
            // on a null list.
            Reset();
        }
        public void Reset()
        {
            // Counters restart from values read from ResourceIds rather than from zero.
            freeStationCount = ResourceIds.GetInt(313301);
            heldStationCount = ResourceIds.GetInt(313305);
            stations.Clear();
            observations.Clear();
        }
        public AdjustmentOptions AddStation(int number, double x, double y)
        {
            // The station is appended at the end; its final list position, and so its matrix
            // columns, is only settled when Adjust sorts the list.
            AdjustmentOptions station = new AdjustmentOptions(ResourceIds.GetInt(313309) != 0, number, x, y);
            stations.Add(station);
            freeStationCount += ResourceIds.GetInt(313313);
            return station;
        }
        public AdjustmentOptions AddHeldStation(int number, double x, double y)
        {
            // Differs from AddStation only in the ResourceIds entries used for the constructor
            // flag and for the counter increment.
            AdjustmentOptions station = new AdjustmentOptions(ResourceIds.GetInt(313317) != 0, number, x, y);
            stations.Add(station);
            heldStationCount += ResourceIds.GetInt(313321);
            return station;
        }
        public HorizontalObservation AddDistanceObservation(int fromStation, int toStation, double distance, double uncertainty)
        {
            // Only the uncertainty goes through Maths.MeterToFeet; the distance is stored as given
            // and is later compared with Maths.Distance2D of the coordinates, so it must be in the
            // same unit as those coordinates.
            uncertainty = Maths.MeterToFeet(uncertainty);
            HorizontalObservation observation = new HorizontalObservation((XPAD.TPS.HorizontalNetAdjObservationType)ResourceIds.GetInt(313325), ResourceIds.GetInt(313329), fromStation, toStation, distance, uncertainty);
            observations.Add(observation);
            return observation;
        }
        public HorizontalObservation AddDirectionObservation(int backStation, int station, int foreStation, double angle, double uncertainty)
        {
            // The direction branches later in this class read the back, occupied and fore stations
            // from Number, Sequence and Channel.
            HorizontalObservation observation = new HorizontalObservation((XPAD.TPS.HorizontalNetAdjObservationType)ResourceIds.GetInt(313333), backStation, station, foreStation, angle, uncertainty);
            observations.Add(observation);
            return observation;
        }
        public HorizontalObservation AddBearingObservation(int fromStation, int toStation, double bearing, double uncertainty)
        {
            // Unlike AddDistanceObservation, the uncertainty is stored without conversion.
            HorizontalObservation observation = new HorizontalObservation((XPAD.TPS.HorizontalNetAdjObservationType)ResourceIds.GetInt(313337), ResourceIds.GetInt(313341), fromStation, toStation, bearing, uncertainty);
            observations.Add(observation);
            return observation;
        }
        /// <summary>
        /// Recomputed on each read, so it changes as stations and observations are added; Adjust
        /// does nothing when it is below a threshold, and ComputePrecision uses a fixed standard
        /// error when it is not above another.
        /// </summary>
        public int Redundancy
        {
            get
            {
                return observations.Count - freeStationCount * ResourceIds.GetInt(313345); // aantal waarnemingen - aantal parameters
            }
        }
        public bool Adjust(bool useWeights)
        {
            // Starts at a ResourceIds-derived value and is only replaced when an iteration
            // converges, so a failed build, running out of iterations or any exception leaves it
            // unchanged.
            bool result = ResourceIds.GetInt(313349) != 0;
            // When Redundancy is below the threshold, nothing is sorted or solved and the initial
            // result is returned.
            if (Redundancy >= ResourceIds.GetInt(313353))
            {
                // Any exception from sorting, building or inverting is caught and discarded below,
                // so callers see only the boolean result.
                try
                {
                    // Sorting must precede every matrix build because row and column positions are
                    // taken from list positions.
                    SortStations();
                    SortObservations();
                    GeneralMatrix weights = null;
                    if (useWeights)
                    {
                        // Weights are built once outside the loop since they depend only on
                        // observation uncertainties, which the iterations never change.
                        weights = new GeneralMatrix(observations.Count, observations.Count, ResourceIds.GetDouble(313357));
                        // If any observation lacks a usable uncertainty, the whole adjustment
                        // becomes unweighted, not just that row.
                        useWeights = BuildWeightMatrix(weights);
                    }
                    // Allocated once and overwritten in place on each pass; cells for stations
                    // with UseWeights set are never written by BuildDesignMatrix.
                    GeneralMatrix design = new GeneralMatrix(observations.Count, freeStationCount * ResourceIds.GetInt(313365));
                    GeneralMatrix misclosure = new GeneralMatrix(observations.Count, ResourceIds.GetInt(313369));
                    {
                        GeneralMatrix transposed, normal, solution;
                        // Start, limit and step all come from ResourceIds and bound the number of
                        // Gauss–Newton passes; exhausting them exits without setting result.
                        for (int iteration = ResourceIds.GetInt(313373); iteration < ResourceIds.GetInt(313381); iteration += ResourceIds.GetInt(313377))
                        {
                            // Either builder fails when an observation names a station FindStation
                            // cannot locate, which ends the loop with the current result.
                            if (!BuildDesignMatrix(design) || !BuildMisclosureVector(misclosure))
                            {
                                break;
                            }
                            transposed = design.Transpose();
                            if (useWeights)
                            {
                                normal = transposed.Multiply(weights);
                            }
                            else
                            {
                                normal = transposed;
                            }
                            // This forms the normal matrix AᵀWA, or AᵀA when unweighted; the same
                            // matrix is passed to ComputePrecision, which inverts it again.
                            normal = normal.Multiply(design);
                            // Solves x = (AᵀWA)⁻¹AᵀW·l by explicit inversion; x holds one
                            // correction per design column.
                            solution = normal.Inverse().Multiply(transposed);
                            if (useWeights)
                            {
                                solution = solution.Multiply(weights);
                            }
                            solution = solution.Multiply(misclosure);
                            // Convergence is tested on the corrections just solved, and on success
                            // they are not applied, so coordinates stay at their values before
                            // this final solve.
                            if (IsConverged(solution))
                            {
                                result = ComputePrecision(design, solution, misclosure, useWeights ? weights : null, normal);
                                break;
                            }
                            // Coordinates move only when not converged, and the next pass
                            // relinearises the design matrix and misclosures around the moved
                            // values.
                            ApplyCorrections(solution);
                        }
                    }
                }
                catch
                {
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the initial flag unless some row of the chosen column reaches the tolerance in
        /// absolute value; the first such row flips the flag and stops the scan, so one large
        /// correction is enough to keep iterating, and an empty vector leaves the initial flag.
        /// </summary>
        private bool IsConverged(GeneralMatrix corrections)
        {
            bool converged = ResourceIds.GetInt(313385) != 0;
            for (int row = ResourceIds.GetInt(313389); row < corrections.RowDimension; row += ResourceIds.GetInt(313409))
            {
                if (Math.Abs(corrections.GetElement(row, ResourceIds.GetInt(313393))) >= ResourceIds.GetDouble(313397))
                {
                    converged = ResourceIds.GetInt(313405) != 0;
                    break;
                }
            }
            return converged;
        }
        /// <summary>
        /// Adds each free station's correction rows, derived from its list index exactly as
        /// BuildDesignMatrix derives columns, to its LowerBound and UpperBound; stations with
        /// UseWeights set keep their coordinates.
        /// </summary>
        private void ApplyCorrections(GeneralMatrix corrections)
        {
            //Correctie toepassen op de coordinaten.
            for (int index = ResourceIds.GetInt(313413); index < stations.Count; index += ResourceIds.GetInt(313437))
            {
                AdjustmentOptions station = stations[index];
                if (!station.UseWeights)
                {
                    station.LowerBound = station.LowerBound + corrections.GetElement(index * ResourceIds.GetInt(313417), ResourceIds.GetInt(313421));
                    station.UpperBound = station.UpperBound + corrections.GetElement(index * ResourceIds.GetInt(313425) + ResourceIds.GetInt(313429), ResourceIds.GetInt(313433));
                }
            }
        }
        /// <summary>
        /// Fills only the diagonal, one entry per observation, with a constant divided by the
        /// squared uncertainty, so observations are treated as uncorrelated; an uncertainty of 0.5
        /// gives the constant divided by 0.25, four times the constant. An uncertainty at or below
        /// the threshold gets a fixed weight and makes the method return the alternative flag.
        /// </summary>
        private bool BuildWeightMatrix(GeneralMatrix weights)
        {
            bool valid = ResourceIds.GetInt(313441) != 0;
            HorizontalObservation observation;
            for (int index = ResourceIds.GetInt(313445); index < observations.Count; index += ResourceIds.GetInt(313477))
            {
                observation = observations[index];
                if (observation.Uncertainty > ResourceIds.GetDouble(313449))
                {
                    weights.SetElement(index, index, ResourceIds.GetDouble(313457) / (observation.Uncertainty * observation.Uncertainty));
                }
                else
                {
                    weights.SetElement(index, index, ResourceIds.GetDouble(313465));
                    valid = ResourceIds.GetInt(313473) != 0;
                }
            }
            return valid;
        }
        /// <summary>
        /// Writes, one row per observation, the partial derivatives of that observation with
        /// respect to the current LowerBound and UpperBound of each station it names. Columns come
        /// from each station's list index, and a station with UseWeights set gets no entries. The
        /// first observation with an unfound station stops the fill and returns the alternative
        /// flag, and a type matching no branch leaves its row untouched.
        /// </summary>
        private bool BuildDesignMatrix(GeneralMatrix design)
        {
            bool success = ResourceIds.GetInt(313481) != 0;
            int backIndex, stationIndex, foreIndex;
            double distance, foreSquared, backSquared;
            HorizontalObservation observation;
            AdjustmentOptions back, station, fore;
            for (int row = ResourceIds.GetInt(313485); row < observations.Count; row += ResourceIds.GetInt(313797))
            {
                observation = observations[row];
                // Distance branch: the station's partials form the unit vector from fore to
                // station, and the fore station gets its negative.
                if ((int)observation.ObservationType == 0)
                {
                    stationIndex = FindStation(observation.Sequence, out station);
                    foreIndex = FindStation(observation.Channel, out fore);
                    if (stationIndex >= ResourceIds.GetInt(313489) && foreIndex >= ResourceIds.GetInt(313493))
                    {
                        //Afstand tussen punten
                        distance = Maths.Distance2D(station.LowerBound, station.UpperBound, fore.LowerBound, fore.UpperBound);
                        if (!station.UseWeights)
                        {
                            // With the station at (0, 0) and fore at (3, 4) the distance is 5, so
                            // the station entries are −0.6 and −0.8 and the fore entries below are
                            // +0.6 and +0.8.
                            design.SetElement(row, stationIndex * ResourceIds.GetInt(313497), (station.LowerBound - fore.LowerBound) / distance);
                            design.SetElement(row, stationIndex * ResourceIds.GetInt(313501) + ResourceIds.GetInt(313505), (station.UpperBound - fore.UpperBound) / distance);
                        }
                        if (!fore.UseWeights)
                        {
                            design.SetElement(row, foreIndex * ResourceIds.GetInt(313509), (fore.LowerBound - station.LowerBound) / distance);
                            design.SetElement(row, foreIndex * ResourceIds.GetInt(313513) + ResourceIds.GetInt(313517), (fore.UpperBound - station.UpperBound) / distance);
                        }
                    }
                    else
                    {
                        success = ResourceIds.GetInt(313521) != 0;
                        break;
                    }
                }
                else if ((int)observation.ObservationType == ResourceIds.GetInt(313525))
                {
                    backIndex = FindStation(observation.Number, out back);
                    stationIndex = FindStation(observation.Sequence, out station);
                    foreIndex = FindStation(observation.Channel, out fore);
                    if (backIndex >= ResourceIds.GetInt(313529) && stationIndex >= ResourceIds.GetInt(313533) && foreIndex >= ResourceIds.GetInt(313537))
                    {
                        if (!back.UseWeights)
                        {
                            // Squared distances are recomputed inside each block because each
                            // block runs only when its station is free.
                            backSquared = Math.Pow(back.LowerBound - station.LowerBound, ResourceIds.GetDouble(313541)) + Math.Pow(back.UpperBound - station.UpperBound, ResourceIds.GetDouble(313549));
                            design.SetElement(row, backIndex * ResourceIds.GetInt(313557), (station.UpperBound - back.UpperBound) / backSquared * ResourceIds.GetDouble(313561));
                            design.SetElement(row, backIndex * ResourceIds.GetInt(313569) + ResourceIds.GetInt(313573), (back.LowerBound - station.LowerBound) / backSquared * ResourceIds.GetDouble(313577));
                        }
                        if (!station.UseWeights)
                        {
                            backSquared = Math.Pow(back.LowerBound - station.LowerBound, ResourceIds.GetDouble(313585)) + Math.Pow(back.UpperBound - station.UpperBound, ResourceIds.GetDouble(313593));
                            foreSquared = Math.Pow(fore.LowerBound - station.LowerBound, ResourceIds.GetDouble(313601)) + Math.Pow(fore.UpperBound - station.UpperBound, ResourceIds.GetDouble(313609));
                            // The occupied station's entries are the fore-side term minus the
                            // back-side term, as it lies on both sides of the angle.
                            design.SetElement(row, stationIndex * ResourceIds.GetInt(313617), ((station.UpperBound - fore.UpperBound) / foreSquared - (station.UpperBound - back.UpperBound) / backSquared) * ResourceIds.GetDouble(313621));
                            design.SetElement(row, stationIndex * ResourceIds.GetInt(313629) + ResourceIds.GetInt(313633), ((fore.LowerBound - station.LowerBound) / foreSquared - (back.LowerBound - station.LowerBound) / backSquared) * ResourceIds.GetDouble(313637));
                        }
                        if (!fore.UseWeights)
                        {
                            foreSquared = Math.Pow(fore.LowerBound - station.LowerBound, ResourceIds.GetDouble(313645)) + Math.Pow(fore.UpperBound - station.UpperBound, ResourceIds.GetDouble(313653));
                            design.SetElement(row, foreIndex * ResourceIds.GetInt(313661), (fore.UpperBound - station.UpperBound) / foreSquared * ResourceIds.GetDouble(313665));
                            design.SetElement(row, foreIndex * ResourceIds.GetInt(313673) + ResourceIds.GetInt(313677), (station.LowerBound - fore.LowerBound) / foreSquared * ResourceIds.GetDouble(313681));
                        }
                    }
                    else
                    {
                        success = ResourceIds.GetInt(313689) != 0;
                        break;
                    }
                }
                else if ((int)observation.ObservationType == ResourceIds.GetInt(313693))
                {
                    stationIndex = FindStation(observation.Sequence, out station);
                    foreIndex = FindStation(observation.Channel, out fore);
                    if (stationIndex >= ResourceIds.GetInt(313697) && foreIndex >= ResourceIds.GetInt(313701))
                    {
                        if (!station.UseWeights)
                        {
                            foreSquared = Math.Pow(station.LowerBound - fore.LowerBound, ResourceIds.GetDouble(313705)) + Math.Pow(station.UpperBound - fore.UpperBound, ResourceIds.GetDouble(313713));
                            design.SetElement(row, stationIndex * ResourceIds.GetInt(313721), (station.UpperBound - fore.UpperBound) / foreSquared * ResourceIds.GetDouble(313725));
                            design.SetElement(row, stationIndex * ResourceIds.GetInt(313733) + ResourceIds.GetInt(313737), (fore.LowerBound - station.LowerBound) / foreSquared * ResourceIds.GetDouble(313741));
                        }
                        if (!fore.UseWeights)
                        {
                            foreSquared = Math.Pow(station.LowerBound - fore.LowerBound, ResourceIds.GetDouble(313749)) + Math.Pow(station.UpperBound - fore.UpperBound, ResourceIds.GetDouble(313757));
                            design.SetElement(row, foreIndex * ResourceIds.GetInt(313765), (fore.UpperBound - station.UpperBound) / foreSquared * ResourceIds.GetDouble(313769));
                            design.SetElement(row, foreIndex * ResourceIds.GetInt(313777) + ResourceIds.GetInt(313781), (station.LowerBound - fore.LowerBound) / foreSquared * ResourceIds.GetDouble(313785));
                        }
                    }
                    else
                    {
                        success = ResourceIds.GetInt(313793) != 0;
                        break;
                    }
                }
            }
            return success;
        }
        /// <summary>
        /// Fills each row with the observed value minus the value computed from current
        /// coordinates, using the same row order and station lookups as BuildDesignMatrix so the
        /// two line up; a missing station stops the fill and returns the alternative flag.
        /// </summary>
        private bool BuildMisclosureVector(GeneralMatrix misclosure)
        {
            bool valid = ResourceIds.GetInt(313801) != 0;
            int backIndex, stationIndex, foreIndex;
            double angle, observed, computed;
            HorizontalObservation observation;
            AdjustmentOptions back, station, fore;
            for (int row = ResourceIds.GetInt(313805); row < observations.Count; row += ResourceIds.GetInt(313933))
            {
                observation = observations[row];
                if ((int)observation.ObservationType == 0)
                {
                    stationIndex = FindStation(observation.Sequence, out station);
                    foreIndex = FindStation(observation.Channel, out fore);
                    if (stationIndex >= ResourceIds.GetInt(313809) && foreIndex >= ResourceIds.GetInt(313813))
                    {
                        // An observed distance of 5.02 against a computed 5.00 gives a misclosure
                        // of 0.02, stored without further scaling.
                        misclosure.SetElement(row, ResourceIds.GetInt(313817), observation.Value - Maths.Distance2D(station.LowerBound, station.UpperBound, fore.LowerBound, fore.UpperBound));
                    }
                    else
                    {
                        valid = ResourceIds.GetInt(313821) != 0;
                        break;
                    }
                }
                else if ((int)observation.ObservationType == ResourceIds.GetInt(313825))
                {
                    backIndex = FindStation(observation.Number, out back);
                    stationIndex = FindStation(observation.Sequence, out station);
                    foreIndex = FindStation(observation.Channel, out fore);
                    if (backIndex >= ResourceIds.GetInt(313829) && stationIndex >= ResourceIds.GetInt(313833) && foreIndex >= ResourceIds.GetInt(313837))
                    {
                        //hoek verstaan door zijden/richtingen
                        angle = Math.Atan2(fore.LowerBound - station.LowerBound, fore.UpperBound - station.UpperBound) - Math.Atan2(back.LowerBound - station.LowerBound, back.UpperBound - station.UpperBound);
                        angle = Maths.AdjustAngle(angle, (AngleType)ResourceIds.GetInt(313841));
                        observed = observation.Value;
                        computed = angle;
                        // When observed and computed differ by more than a threshold, one is
                        // reduced by a ResourceIds constant before differencing: observed if it
                        // exceeds its own limit, otherwise computed if it exceeds its limit, and
                        // neither if both stay within them.
                        if (Math.Abs(observed - computed) > ResourceIds.GetDouble(313845))
                        {
                            if (observed > ResourceIds.GetDouble(313853))
                            {
                                observed = observed - ResourceIds.GetDouble(313861);
                            }
                            else if (computed > ResourceIds.GetDouble(313869))
                            {
                                computed = computed - ResourceIds.GetDouble(313877);
                            }
                        }
                        // Unlike the distance row, the angular difference is scaled by a
                        // ResourceIds factor before storing.
                        misclosure.SetElement(row, ResourceIds.GetInt(313885), (observed - computed) * ResourceIds.GetDouble(313889));
                    }
                    else
                    {
                        valid = ResourceIds.GetInt(313897) != 0;
                        break;
                    }
                }
                else if ((int)observation.ObservationType == ResourceIds.GetInt(313901))
                {
                    stationIndex = FindStation(observation.Sequence, out station);
                    foreIndex = FindStation(observation.Channel, out fore);
                    if (stationIndex >= ResourceIds.GetInt(313905) && foreIndex >= ResourceIds.GetInt(313909))
                    {
                        //peilrichting
                        angle = Math.Atan2(fore.LowerBound - station.LowerBound, fore.UpperBound - station.UpperBound);
                        angle = Maths.AdjustAngle(angle, (AngleType)ResourceIds.GetInt(313913));
                        misclosure.SetElement(row, ResourceIds.GetInt(313917), (observation.Value - angle) * ResourceIds.GetDouble(313921));
                    }
                    else
                    {
                        valid = ResourceIds.GetInt(313929) != 0;
                        break;
                    }
                }
            }
            return valid;
        }
        /// <summary>
        /// Forms residuals v = A·x − l, then vᵀWv, or vᵀv when weights is null, as a 1×1 product.
        /// Otherwise the standard error of unit weight is sqrt(vᵀWv / Redundancy), or a fixed value
        /// when Redundancy is not above the threshold; vᵀWv = 8 with Redundancy 2 gives 2.
        /// </summary>
        private bool ComputePrecision(GeneralMatrix design, GeneralMatrix corrections, GeneralMatrix misclosure, GeneralMatrix weights, GeneralMatrix normal)
        {
            bool result = ResourceIds.GetInt(313937) != 0;
            GeneralMatrix residuals = design.Multiply(corrections).Subtract(misclosure);
            double variance;
            if (weights != null)
            {
                variance = residuals.Transpose().Multiply(weights).Multiply(residuals).GetElement(ResourceIds.GetInt(313941), ResourceIds.GetInt(313945));
            }
            else
            {
                variance = residuals.Transpose().Multiply(residuals).GetElement(ResourceIds.GetInt(313949), ResourceIds.GetInt(313953));
            }
            // Math.Abs leaves NaN as NaN, so this test rejects only an undefined quadratic form,
            // in which case nothing is written and the initial flag is returned.
            if (!Double.IsNaN(Math.Abs(variance)))
            {
                if (Redundancy > ResourceIds.GetInt(313957))
                {
                    variance = Math.Sqrt(variance / Redundancy);
                }
                else
                {
                    variance = ResourceIds.GetDouble(313961);
                }
                // Inverting the normal matrix again gives the cofactor matrix; each free station's
                // Scale and Offset become the standard error times the square root of the diagonal
                // entries at its columns.
                GeneralMatrix inverse = normal.Inverse();
                AdjustmentOptions station;
                for (int index = ResourceIds.GetInt(313969); index < stations.Count; index += ResourceIds.GetInt(313997))
                {
                    station = stations[index];
                    if (!station.UseWeights)
                    {
                        station.Scale = variance * Math.Sqrt(inverse.GetElement(index * ResourceIds.GetInt(313973), index * ResourceIds.GetInt(313977)));
                        station.Offset = variance * Math.Sqrt(inverse.GetElement(index * ResourceIds.GetInt(313981) + ResourceIds.GetInt(313985), index * ResourceIds.GetInt(313989) + ResourceIds.GetInt(313993)));
                    }
                }
                result = ResourceIds.GetInt(314001) != 0;
            }
            return result;
        }
        /// <summary>
        /// Linear search by the Iterations member that returns the first matching index and that
        /// station, or the initial index with a null station when none matches; callers accept the
        /// result only when the index passes their threshold check, and a duplicate number resolves
        /// to the earlier entry.
        /// </summary>
        private int FindStation(int number, out AdjustmentOptions station)
        {
            int index = ResourceIds.GetInt(314005);
            station = null;
            AdjustmentOptions candidate;
            for (int i = ResourceIds.GetInt(314009); i < stations.Count; i += ResourceIds.GetInt(314013))
            {
                candidate = stations[i];
                if (candidate.Iterations == number)
                {
                    station = candidate;
                    index = i;
                    break;
                }
            }
            return index;
        }
        /// <summary>
        /// Compares each position with every later one and swaps contents when a station with
        /// UseWeights set precedes one without, moving free stations toward the lowest indices that
        /// become their matrix columns. Because first stays bound to the same object, after a swap
        /// it holds the unflagged values and that position is not swapped again.
        /// </summary>
        private void SortStations()
        {
            for (int i = ResourceIds.GetInt(314017); i < stations.Count - ResourceIds.GetInt(314033); i += ResourceIds.GetInt(314029))
            {
                AdjustmentOptions first = stations[i];
                AdjustmentOptions second;
                for (int j = i + ResourceIds.GetInt(314021); j < stations.Count; j += ResourceIds.GetInt(314025))
                {
                    second = stations[j];
                    if (first.UseWeights && !second.UseWeights)
                    {
                        SwapStations(first, second);
                    }
                }
            }
        }
        /// <summary>
        /// Exchanges six field values between the two objects through a temporary copy instead of
        /// swapping list entries, so an object returned by AddStation may afterwards hold another
        /// station's values; Scale and Offset are not exchanged.
        /// </summary>
        private void SwapStations(AdjustmentOptions first, AdjustmentOptions second)
        {
            AdjustmentOptions temp = new AdjustmentOptions();
            temp.Iterations = first.Iterations;
            temp.UseWeights = first.UseWeights;
            temp.MinValue = first.MinValue;
            temp.MaxValue = first.MaxValue;
            temp.LowerBound = first.LowerBound;
            temp.UpperBound = first.UpperBound;
            if (temp != null)
            {
                first.Iterations = second.Iterations;
                first.UseWeights = second.UseWeights;
                first.MinValue = second.MinValue;
                first.MaxValue = second.MaxValue;
                first.LowerBound = second.LowerBound;
                first.UpperBound = second.UpperBound;
                second.Iterations = temp.Iterations;
                second.UseWeights = temp.UseWeights;
                second.MinValue = temp.MinValue;
                second.MaxValue = temp.MaxValue;
                second.LowerBound = temp.LowerBound;
                second.UpperBound = temp.UpperBound;
            }
        }
        /// <summary>
        /// Works pairwise like SortStations: a position holding one of two ResourceIds-selected
        /// types is swapped with any later type 0 observation, and a third pairing swaps two
        /// further types, which moves type 0 observations toward the front. Since the list order is
        /// the row order, this fixes each observation's row in every matrix.
        /// </summary>
        private void SortObservations()
        {
            for (int i = ResourceIds.GetInt(314037); i < observations.Count - ResourceIds.GetInt(314069); i += ResourceIds.GetInt(314065))
            {
                HorizontalObservation first = observations[i];
                HorizontalObservation second;
                for (int j = i + ResourceIds.GetInt(314041); j < observations.Count; j += ResourceIds.GetInt(314061))
                {
                    second = observations[j];
                    if ((int)first.ObservationType == ResourceIds.GetInt(314045) && (int)second.ObservationType == 0)
                    {
                        SwapObservations(first, second);
                    }
                    else if ((int)first.ObservationType == ResourceIds.GetInt(314049) && (int)second.ObservationType == 0)
                    {
                        SwapObservations(first, second);
                    }
                    else if ((int)first.ObservationType == ResourceIds.GetInt(314053) && (int)second.ObservationType == ResourceIds.GetInt(314057))
                    {
                        SwapObservations(first, second);
                    }
                }
            }
        }
        /// <summary>
        /// Exchanges the six fields through a temporary object, so an observation returned earlier
        /// by an Add method may afterwards describe a different measurement.
        /// </summary>
        private void SwapObservations(HorizontalObservation first, HorizontalObservation second)
        {
            HorizontalObservation temp = new HorizontalObservation();
            temp.ObservationType = first.ObservationType;
            temp.Sequence = first.Sequence;
            temp.Number = first.Number;
            temp.Channel = first.Channel;
            temp.Value = first.Value;
            temp.Uncertainty = first.Uncertainty;
            if (temp != null)
            {
                first.ObservationType = second.ObservationType;
                first.Sequence = second.Sequence;
                first.Number = second.Number;
                first.Channel = second.Channel;
                first.Value = second.Value;
                first.Uncertainty = second.Uncertainty;
                second.ObservationType = temp.ObservationType;
                second.Sequence = temp.Sequence;
                second.Number = temp.Number;
                second.Channel = temp.Channel;
                second.Value = temp.Value;
                second.Uncertainty = temp.Uncertainty;
            }
        }
    }
}
