/*
 * Estimates unknowns by iterative least squares. Header entries added through AddObservation carry
 * the unknowns LowerBound and UpperBound, and point entries added through AddConstraint each
 * supply one observation row, linked to a header by matching Iterations. TryEstimate repeatedly
 * builds the derivative matrix and misclosure vector from both lists and solves the normal
 * equations for corrections. It applies those corrections through UpdateUnknowns until
 * HasConverged accepts them, then fills Scale and Offset through ComputeAccuracy. Reset clears the
 * shared lists and alignmentCount, and all additions must come before TryEstimate, because the
 * matrix sizes are fixed when it starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace Surveying
{
    public class PositionEstimator2
    {
        //### Variabili e metodi relativi alle List e ai ListXYZ realizzate durante la misurazione

        const int MaxAlignments = 50;
        /// <summary>
        /// Counts headers for sizing the unknowns. Reset sets it from a resource value, and each
        /// AddObservation adds a resource step, even for headers with UseWeights set.
        /// </summary>
        int alignmentCount = 0;  //Numero di allineamenti da tener conto per la misurazione in corso.

        //Array che contiene le informazioni sulle intestazioni
        ArrayList headerInfos;

        //Array che contiene le informazioni sui punti
        ArrayList pointInfos;

        /// <summary>
        /// Costruttore della classe.
        /// </summary>
        public PositionEstimator2()
        {
            headerInfos = new ArrayList();
            pointInfos = new ArrayList();
            // Reset clears both lists, so they have to be created before it runs.
            Reset();
        }

        /// <summary>
        /// Metodo di reset dei dati.
        /// </summary>
        public void Reset()
        {
            alignmentCount = ResourceIds.GetInt(315741);
            headerInfos.Clear();
            pointInfos.Clear();
        }

        /// <summary>
        /// Metodo pubblico per aggiungere un'informazione all'intestazione.
        /// </summary>
        /// <param name="pointKey">Valore chiave del punto.</param>
        /// <param name="approxAngle">Valore approssimato della destinazione dell'angolo.</param>            
        public AdjustmentOptions AddObservation(double pointKey, double approxAngle)
        {
            // Both leading constructor arguments come from resources, so every header starts with
            // the same flag and number. The object is returned, so the caller holds the same
            // reference that UpdateUnknowns and ComputeAccuracy later modify.
            AdjustmentOptions c = new AdjustmentOptions(ResourceIds.GetInt(315745) != 0,
                                                                       ResourceIds.GetInt(315749),
                                                                       pointKey, approxAngle);
            headerInfos.Add(c);

            // This must stay in step with headerInfos, because Redundancy and the width of the
            // derivative matrix are derived from this count rather than from headerInfos.Count.
            alignmentCount += ResourceIds.GetInt(315753);  //Aggiorno il valore di allineamenti presenti.

            return c;
        }

        /// <summary>
        /// Metodo pubblico per aggiungere un'informazione ad un punto.
        /// </summary>
        /// <param name="pointKey">Valore chiave del punto.</param>
        /// <param name="angle">Valore dell'angolo sul punto.</param>
        public AdjustmentOptions AddConstraint(double pointKey, double angle)
        {
            // Points are built like headers but with their own resource defaults. The estimation
            // only reads them and never updates them.
            AdjustmentOptions c = new AdjustmentOptions(ResourceIds.GetInt(315757) != 0,
                                                                       ResourceIds.GetInt(315761),
                                                                       pointKey, angle);
            pointInfos.Add(c);
            return c;
        }

        /// <summary>
        /// Ritorna il numero di osservazioni sovrabbondanti rispetto alle incognite.
        /// </summary>
        public int Redundancy
        {
            get
            {
                // Observations minus unknowns: the number of point rows less alignmentCount scaled
                // by a resource factor. TryEstimate needs this to reach a resource minimum, and
                // ComputeAccuracy divides by it.
                return pointInfos.Count - alignmentCount * ResourceIds.GetInt(315765);           
            }
        }

        /// <summary>
        /// Metodo per trovare gli angoli incogniti.
        /// </summary>
        public bool TryEstimate()
        {
            bool result = ResourceIds.GetInt(315769) != 0;

            if (Redundancy >= ResourceIds.GetInt(315773))
            {
                // Any exception raised in the loop, such as from a header left null by FindHeader,
                // is discarded, and result keeps the value it held.
                try
                {                                        
                    // Nothing assigns weights, so ComputeAccuracy always takes its unweighted
                    // branch from here.
                    MIRITIA.Core.Matrix.GeneralMatrix weights = null;
                    // Both matrices are allocated once and overwritten in place on each iteration.
                    MIRITIA.Core.Matrix.GeneralMatrix derivatives = new MIRITIA.Core.Matrix.GeneralMatrix(pointInfos.Count, alignmentCount * ResourceIds.GetInt(315777));  //Derivate parziali per le incognite.  
                    MIRITIA.Core.Matrix.GeneralMatrix observations = new MIRITIA.Core.Matrix.GeneralMatrix(pointInfos.Count, ResourceIds.GetInt(315781));  //Osservate calcolate.             

                    MIRITIA.Core.Matrix.GeneralMatrix transposed, normal, corrections;
                    // Iterations are capped by resource values, and running out without
                    // convergence leaves result at its initial value.
                    for (int iteration = ResourceIds.GetInt(315785); iteration < ResourceIds.GetInt(315793); iteration += ResourceIds.GetInt(315789))
                    {
                        // If either builder returns false, iterating stops without any accuracy
                        // being computed.
                        if (!ComputeDerivatives(derivatives))  //Calcolo delle derivate parziali per le incognite.                                     
                            break;

                        if (!ComputeObservations(observations))   //Calcolo delle osservazioni.                     
                            break;                        

                        transposed = derivatives.Transpose();      //Trasposta della matrice delle derivate parziali                            
                        normal = transposed;
                        // normal becomes AᵀA, which is also passed on to ComputeAccuracy.
                        normal = normal.Multiply(derivatives);
                        
                        // This gives the least-squares step corrections = (AᵀA)⁻¹·Aᵀ·l for the
                        // current values of the unknowns.
                        corrections = normal.Inverse().Multiply(transposed);
                        corrections = corrections.Multiply(observations);

                        // Once the corrections are small, they go to accuracy estimation and are
                        // not added to the unknowns.
                        if (HasConverged(corrections))
                        {
                            result = ComputeAccuracy(derivatives, corrections, observations, weights, normal);                            

                            break;
                        }
                        else
                            UpdateUnknowns(corrections);                            
                    }
                }
                catch
                { }
            }

            return result;
        }

        private bool HasConverged(MIRITIA.Core.Matrix.GeneralMatrix corrections)
        {
            //Test di convergenza: basato sul modulo delle variazioni delle variabili di stato

            bool converged = ResourceIds.GetInt(315797) != 0;
            for (int row = ResourceIds.GetInt(315801); row < corrections.RowDimension; row += ResourceIds.GetInt(315821))
            {
                // A single correction at or above the threshold in the checked column is enough to
                // report that the solution has not converged.
                if (Math.Abs(corrections.GetElement(row, ResourceIds.GetInt(315805))) >= ResourceIds.GetDouble(315809))
                {
                    converged = ResourceIds.GetInt(315817) != 0;
                    break;
                }
            }
            return converged;
        }

        private void UpdateUnknowns(MIRITIA.Core.Matrix.GeneralMatrix corrections)
        {
            //Aggiornamento delle variabili            
            AdjustmentOptions header;
            for (int index = ResourceIds.GetInt(315825); index < headerInfos.Count; index += ResourceIds.GetInt(315849))
            {
                header = (AdjustmentOptions)headerInfos[index];
                // Headers with UseWeights set keep their bounds, and their entries in corrections
                // are ignored.
                if (!header.UseWeights)
                {
                    // Rows use the same index strides as the columns in ComputeDerivatives, so
                    // each header reads back its own block of corrections.
                    header.LowerBound += corrections.GetElement(index * ResourceIds.GetInt(315829), ResourceIds.GetInt(315833));
                    header.UpperBound += corrections.GetElement(index * ResourceIds.GetInt(315837) + ResourceIds.GetInt(315841), ResourceIds.GetInt(315845));
                }
            }
        }

        /// <summary>
        /// Procedura per calcolare le derivate parziali.
        /// </summary>
        private bool ComputeDerivatives(MIRITIA.Core.Matrix.GeneralMatrix derivatives)
        {
            bool result = ResourceIds.GetInt(315853) != 0;
            
            AdjustmentOptions point;
            AdjustmentOptions header;
            int headerIndex;
            for (int index = ResourceIds.GetInt(315857); index < pointInfos.Count; index += ResourceIds.GetInt(315877))
            {
                point = (AdjustmentOptions)pointInfos[index];
                // headerIndex is the header's position in headerInfos. When no header matches,
                // FindHeader's default index positions the columns instead.
                headerIndex = FindHeader(point.Iterations, out header);

                // The sign is the negation of the LowerBound factor in ComputeObservations, so
                // adding the solved corrections moves the misclosure toward zero.
                derivatives.SetElement(index, headerIndex * ResourceIds.GetInt(315829) + ResourceIds.GetInt(315861), -point.MinValue);
                derivatives.SetElement(index, headerIndex * ResourceIds.GetInt(315837) + ResourceIds.GetInt(315865), ResourceIds.GetDouble(315869));                
            }
            
            return result;
        }

        /// <summary>
        /// Procedura per calcolo modulo del vettore delle osservate.
        /// </summary>
        private bool ComputeObservations(MIRITIA.Core.Matrix.GeneralMatrix observations)
        {
            bool result = ResourceIds.GetInt(315881) != 0;

            AdjustmentOptions point;
            AdjustmentOptions header;
            for (int index = ResourceIds.GetInt(315885); index < pointInfos.Count; index += ResourceIds.GetInt(315893))
            {
                point = (AdjustmentOptions)pointInfos[index];
                
                FindHeader(point.Iterations, out header);

                // Misclosure of the model, computed as LowerBound*MinValue + UpperBound -
                // MaxValue. For example, LowerBound 2, UpperBound 1, MinValue 3 and MaxValue 6
                // give 2*3 + 1 - 6 = 1.
                observations.SetElement(index, ResourceIds.GetInt(315889), header.LowerBound * point.MinValue
                                                                                                                                                  + header.UpperBound - point.MaxValue);
            }

            return result;
        }

        private bool ComputeAccuracy(MIRITIA.Core.Matrix.GeneralMatrix derivatives, MIRITIA.Core.Matrix.GeneralMatrix corrections, MIRITIA.Core.Matrix.GeneralMatrix observations,
                                                      MIRITIA.Core.Matrix.GeneralMatrix weights, MIRITIA.Core.Matrix.GeneralMatrix normal)
        {                     
            bool result = ResourceIds.GetInt(315897) != 0;
            // Residuals v = A·corrections - l, taken from the final, converged step.
            MIRITIA.Core.Matrix.GeneralMatrix residuals = derivatives.Multiply(corrections).Subtract(observations);
            double sigma;

            if (weights != null)
            {
                sigma = residuals.Transpose().Multiply(weights).Multiply(residuals).GetElement(ResourceIds.GetInt(315901), ResourceIds.GetInt(315905));
            }
            else
            {
                sigma = residuals.Transpose().Multiply(residuals).GetElement(ResourceIds.GetInt(315909), ResourceIds.GetInt(315913));
            }
            
            // A NaN sum of squares skips the whole accuracy pass and leaves result at its initial
            // value.
            if (!Double.IsNaN(Math.Abs(sigma)))
            {
                if (Redundancy > ResourceIds.GetInt(315917))
                {
                    // Standard error of unit weight. For example, a sum of squares of 8 with
                    // Redundancy 2 gives sqrt(4) = 2.
                    sigma = Math.Sqrt(sigma / Redundancy);
                }
                else
                {
                    // When Redundancy does not exceed the resource limit, a resource default
                    // replaces sigma instead of dividing.
                    sigma = ResourceIds.GetDouble(315921);
                }
                                                
                MIRITIA.Core.Matrix.GeneralMatrix inverseNormal = normal.Inverse();

                AdjustmentOptions header;
                for (int index = ResourceIds.GetInt(315929); index < headerInfos.Count; index += ResourceIds.GetInt(315957))
                {
                    header = (AdjustmentOptions)headerInfos[index];

                    if (!header.UseWeights)
                    {
                        // Standard deviations of the header's two unknowns: sigma times the square
                        // root of the matching diagonal element of (AᵀA)⁻¹. For example, sigma 2
                        // and a diagonal of 0.25 give Scale 1.
                        header.Scale = sigma * Math.Sqrt(inverseNormal.GetElement(index * ResourceIds.GetInt(315933), index * ResourceIds.GetInt(315937)));
                        header.Offset = sigma * Math.Sqrt(inverseNormal.GetElement(index * ResourceIds.GetInt(315941) + ResourceIds.GetInt(315945), index * ResourceIds.GetInt(315949) + ResourceIds.GetInt(315953)));
                    }
                }

                result = ResourceIds.GetInt(315961) != 0;
            }

            return result;
        }

        /// <summary>
        /// Searches linearly for the first header whose Iterations equals the given value and
        /// returns its index. Duplicate values therefore resolve to the earliest header, and when
        /// nothing matches it returns a resource default with header left null.
        /// </summary>
        private int FindHeader(int iterations, out AdjustmentOptions header)
        {
            int found = ResourceIds.GetInt(315965);
            header = null;           
            AdjustmentOptions candidate;

            for (int index = ResourceIds.GetInt(315969); index < headerInfos.Count; index += ResourceIds.GetInt(315973))
            {
                candidate = (AdjustmentOptions)headerInfos[index];
                if (candidate.Iterations == iterations)
                {
                    header = candidate;
                    found = index;
                    break;
                }
            }
            return found;
        }
    }
}
