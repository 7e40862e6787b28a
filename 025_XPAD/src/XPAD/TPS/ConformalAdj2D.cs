/*
 * Fits a 2D similarity transformation from paired source and destination points and then applies
 * it to further points. AddControlPoint appends points to a shared list, and Execute solves for
 * the parameters and stores them in fields. CalculatePoint, GetTransformationMatrix and
 * GetTransformationParameters read those fields afterwards. Execute has to run after the last
 * AddControlPoint, because points added later do not change the stored parameters until it runs
 * again. Reset empties the list and reloads the flags and parameters from ResourceIds values.
 */
using System;
using System.Collections.Generic;
using MIRITIA.Core.Matrix;
using Surveying;

namespace XPAD.TPS
{
    public class ConformalAdj2D
    {

        #region Variables membro privat
        /// <summary>
        /// Control points in insertion order; the rows a point gets in the model matrix and the
        /// data vector follow from its list index.
        /// </summary>
        private List<ControlPoint> m_ctrlsPts;
        protected bool m_bSolved;
        /// <summary>
        /// m_dCos and m_dRot are the coefficients CalculatePoint multiplies by. After a conformal
        /// solve they carry the scale, and after a non-conformal solve they are the unit cosine and
        /// sine of the fitted angle.
        /// </summary>
        private double m_dScale, m_dTraX, m_dTraY, m_dCos, m_dRot;

        protected bool m_bRigidBody;
        private bool m_bFirstPointFixed;

        #endregion

        #region Constructor
        public ConformalAdj2D()
        {
            // Both option flags start from ResourceIds values and can be changed later through
            // their properties.
            m_bRigidBody = ResourceIds.GetInt(314605) != 0;
            m_bFirstPointFixed = ResourceIds.GetInt(314609) != 0;
            // The list has to exist before Reset runs, because Reset calls Clear on it.
            m_ctrlsPts = new List<ControlPoint>();
            Reset();
        }
        #endregion

        #region Metodes públics
        /// <celler>ToBeCompleted</celler>
        public virtual void Reset()
        {
            // Reloads every solved parameter and the solved flag from ResourceIds, so the results
            // of an earlier Execute are discarded along with the points.
            m_bSolved = ResourceIds.GetInt(314073) != 0;
            m_ctrlsPts.Clear();
            m_dScale = ResourceIds.GetDouble(314109);
            m_dTraX = ResourceIds.GetDouble(314093);
            m_dTraY = ResourceIds.GetDouble(314101);
            m_dCos = ResourceIds.GetDouble(314077);
            m_dRot = ResourceIds.GetDouble(314085);
        }

        /// <summary>
        /// Factor d'escala
        /// </summary>
        /// <value></value>
        /// <returns>Factor d'escala</returns>
        /// <celler>ToBeCompleted</celler>
        public double Scale
        {
            get { return m_dScale; }
        }

        /// <summary>
        /// Only planar coordinates are supplied. The stored point's source Z, target Z and weight
        /// come from ResourceIds values, and Execute reads none of them.
        /// </summary>
        public void AddControlPoint(int iID, double dXOr, double dYOr, double dXDest, double dYDest)
        {
            ControlPoint pCtrlPt = new ControlPoint(iID, dXOr, dYOr, ResourceIds.GetDouble(314117), dXDest, dYDest, 
                                                                    ResourceIds.GetDouble(314125), 
                                                                    ResourceIds.GetDouble(314133));
            m_ctrlsPts.Add(pCtrlPt);

            // The stored parameters are not recomputed here, so the new point takes effect only on
            // the next Execute.
            m_bSolved = ResourceIds.GetInt(314141) != 0;
        }

        /// <summary>
        /// <para>       Mètode: Solved     Funció: Let you know whether or not the system which is described by the data you pass
        /// 								       with the AddControlPoint subroutine can be solved by the numerical
        /// 								       method. The method will fail solving the problem if there are colinear
        /// 								       points which dont have the same origin point or their destiny position
        /// 								       are shifter for a heigth (Z coordinate). Not those points can be stored
        /// 								       neather used for estimation. </para>
        /// <para>       Parámetres d'entrada:    ... -  </para>		
        /// <para>       Parámetres de sortida:   ... -  </para>
        /// <para>       Estructures de dades:    ... -  </para>
        /// <para>	     Llibreries:              ... -  </para>
        /// </summary>
        /// <returns><c>true</c> if this instance is solved; otherwise, <c>false</c>.</returns>
        /// <celler>Checked</celler>
        public bool Solved
        {
            get { return m_bSolved; }
        }

        /// <summary>
        /// Solves for translation, rotation and scale from the stored points. With bConformal, the
        /// least-squares coefficients are kept as fitted and the scale is their magnitude. Without
        /// it, the coefficients are reduced to the fitted angle and the translation is recomputed
        /// from the centroids. The success or failure result is a flag read from ResourceIds.
        /// </summary>
        public bool Execute(bool bConformal)
        {
            bool bReturn = ResourceIds.GetInt(314145) != 0;

            // Assigned before the try block, so if the solve throws, m_bSolved keeps this value
            // rather than the one set after success.
            m_bSolved = ResourceIds.GetInt(314149) != 0;
            try
            {
                // When the point count equals a count from ResourceIds, no least-squares solve is
                // done. The rotation and scale coefficients are loaded from ResourceIds, and the
                // translation is a destination-minus-source difference of stored points at
                // ResourceIds indices.
                if (m_ctrlsPts.Count == ResourceIds.GetInt(314153))
                {
                    //En aquest cas només calcularem, model conforme
                    m_dCos = ResourceIds.GetDouble(314157);
                    m_dRot = ResourceIds.GetDouble(314165);
                    m_dTraX = m_ctrlsPts[ResourceIds.GetInt(314173)].m_dXDest - m_ctrlsPts[ResourceIds.GetInt(314177)].m_dXOr;
                    m_dTraY = m_ctrlsPts[ResourceIds.GetInt(314181)].m_dYDest - m_ctrlsPts[ResourceIds.GetInt(314185)].m_dYOr;
                    m_dScale = ResourceIds.GetDouble(314189);
                }
                else
                {
                    // Distribuim els elements de la matriu amb les dades 
                    GeneralMatrix mA = SetModelMatrix();
                    GeneralMatrix mW = SetDataVector();
                    GeneralMatrix mX, mTransA;
                    mTransA = mA.Transpose();
                    // Least-squares solution through the normal equations, x = (AᵀA)⁻¹AᵀW. It
                    // needs points spread enough for AᵀA to be invertible, and any exception
                    // raised here is caught below.
                    mX = (mTransA.Multiply(mA).Inverse()).Multiply(mTransA).Multiply(mW);

                    // Recollim els resultats
                    m_dTraX = mX.GetElement(ResourceIds.GetInt(314213), ResourceIds.GetInt(314217));
                    m_dTraY = mX.GetElement(ResourceIds.GetInt(314221), ResourceIds.GetInt(314225));
                    m_dCos = mX.GetElement(ResourceIds.GetInt(314197), ResourceIds.GetInt(314201));
                    m_dRot = mX.GetElement(ResourceIds.GetInt(314205), ResourceIds.GetInt(314209));

                    // The fitted angle in radians. A positive common factor in both coefficients
                    // leaves it unchanged, so it is the same whether or not the scale is kept.
                    double dPhi = Math.Atan2(m_dRot, m_dCos);
                    if (bConformal)
                    {
                        // The scale is recovered as the magnitude of (a, b), so for a = 0, b = 2
                        // it is 2. Note that m_dCos and
                        // m_dRot keep the scale in this branch, so CalculatePoint applies it.
                        m_dScale = Math.Sqrt(m_dCos * m_dCos + m_dRot * m_dRot);
                    }
                    else
                    {
                        // Replacing the coefficients by the cosine and sine of the angle drops the
                        // fitted scale, and the scale field is then loaded from ResourceIds
                        // instead.
                        m_dCos = Math.Cos(dPhi);
                        m_dRot = Math.Sin(dPhi);

                        m_dScale = ResourceIds.GetDouble(314229);
                        //Initialize variables as double
                        double dSxr, dSyr, dSxl, dSyl;
                        dSxr = dSyr = dSxl = dSyl = ResourceIds.GetDouble(314237);


                        // Sums the destination and source coordinates over all points, then
                        // divides each sum by the count to get both centroids.
                        for (int n = ResourceIds.GetInt(314245); n < m_ctrlsPts.Count; n += ResourceIds.GetInt(314249))
                        {
                            dSxr += m_ctrlsPts[n].m_dXDest;
                            dSyr += m_ctrlsPts[n].m_dYDest;
                            dSxl += m_ctrlsPts[n].m_dXOr;
                            dSyl += m_ctrlsPts[n].m_dYOr;
                        }

                        dSxr /= (double)m_ctrlsPts.Count;
                        dSyr /= (double)m_ctrlsPts.Count;
                        dSxl /= (double)m_ctrlsPts.Count;
                        dSyl /= (double)m_ctrlsPts.Count;

                        // These translations send the source centroid exactly onto the destination
                        // centroid under CalculatePoint's formula. Example: angle 0 (cos 1, sin
                        // 0), source centroid (1, 2) and destination centroid (11, 22) give TraX =
                        // 11 - 1 = 10 and TraY = 22 - 2 = 20.
                        m_dTraX = dSxr - dSxl * m_dCos + dSyl * m_dRot;
                        m_dTraY = dSyr - dSyl * m_dCos - dSxl * m_dRot;
                    }
                }
                             
                // Reached only when neither branch threw.
                m_bSolved = ResourceIds.GetInt(314253) != 0;
                bReturn = ResourceIds.GetInt(314257) != 0;
            }
            catch
            {
                // Any exception is swallowed. The parameter fields may then hold a mix of values
                // assigned before the failure and values left from earlier.
                bReturn = ResourceIds.GetInt(314261) != 0;
            }

            return bReturn;
        }

        #endregion

        #region Metodes privats

        private GeneralMatrix SetModelMatrix()
        {
            // Creem la matriu del model
            ControlPoint ctrlPt;
            // Each point fills two rows. The first holds the source X and the negated source Y,
            // and the second holds the source Y and the source X, in the same sign pattern
            // CalculatePoint uses (X·cos − Y·rot, Y·cos + X·rot). The remaining columns are set to
            // ResourceIds constants.
            GeneralMatrix mat = new GeneralMatrix(m_ctrlsPts.Count * ResourceIds.GetInt(314265), ResourceIds.GetInt(314269));

            for (int n = ResourceIds.GetInt(314273); n < m_ctrlsPts.Count; n += ResourceIds.GetInt(314389))
            {
                ctrlPt = m_ctrlsPts[n];

                // Contrucció dels elements de la matriu de model
                mat.SetElement(n * ResourceIds.GetInt(314277), ResourceIds.GetInt(314281), ctrlPt.m_dXOr);
                mat.SetElement(n * ResourceIds.GetInt(314285), ResourceIds.GetInt(314289), -ctrlPt.m_dYOr);
                mat.SetElement(n * ResourceIds.GetInt(314293), ResourceIds.GetInt(314297), ResourceIds.GetDouble(314301));
                mat.SetElement(n * ResourceIds.GetInt(314309), ResourceIds.GetInt(314313), ResourceIds.GetDouble(314317));

                mat.SetElement(n * ResourceIds.GetInt(314325) + ResourceIds.GetInt(314329), ResourceIds.GetInt(314333), ctrlPt.m_dYOr);
                mat.SetElement(n * ResourceIds.GetInt(314337) + ResourceIds.GetInt(314341), ResourceIds.GetInt(314345), ctrlPt.m_dXOr);
                mat.SetElement(n * ResourceIds.GetInt(314349) + ResourceIds.GetInt(314353), ResourceIds.GetInt(314357), ResourceIds.GetDouble(314361));
                mat.SetElement(n * ResourceIds.GetInt(314369) + ResourceIds.GetInt(314373), ResourceIds.GetInt(314377), ResourceIds.GetDouble(314381));
            }
            return mat;
        }


        private GeneralMatrix SetDataVector()
        {
            // Creació del vector de dades
            GeneralMatrix vect = new GeneralMatrix(m_ctrlsPts.Count * ResourceIds.GetInt(314393), ResourceIds.GetInt(314397));
            for (int m = ResourceIds.GetInt(314401); m < m_ctrlsPts.Count; m += ResourceIds.GetInt(314425))
            {
                vect.SetElement(m * ResourceIds.GetInt(314405), ResourceIds.GetInt(314409), m_ctrlsPts[m].m_dXDest);
                vect.SetElement(m * ResourceIds.GetInt(314413) + ResourceIds.GetInt(314417), ResourceIds.GetInt(314421), m_ctrlsPts[m].m_dYDest);
            }
            return vect;
        }

        /// <summary>
        /// Dado un punto retorna el con el cálculo de la transformación conforme aplicado a ese punto.
        /// </summary>
        /// <param name="dX"></param>
        /// <param name="dY"></param>
        /// <returns></returns>
        public bool CalculatePoint(ref double dX, ref double dY)
        {
            // When unsolved, dX and dY are left as passed in and a ResourceIds flag is returned.
            if (m_bSolved)
            {
                // Both outputs are computed from the original inputs before either ref argument is
                // overwritten, since writing dX first would corrupt the y formula. Example: cos 0,
                // rot 1 and zero translation map (2, 3) to (-3, 2).
                double x = dX * m_dCos - dY * m_dRot + m_dTraX;
                double y = dY * m_dCos + dX * m_dRot + m_dTraY;
                dX = x;
                dY = y;
                return ResourceIds.GetInt(314429) != 0;
            }
            else
                return ResourceIds.GetInt(314433) != 0;
        }

        public bool RigidBody
        {
            get { return m_bRigidBody; }
            set { m_bRigidBody = value; }
        }

        public bool FirstPointFixed
        {
            get { return m_bFirstPointFixed; }
            set { m_bFirstPointFixed = value; }
        }

        public int ControlPointsCount
        {
            // Counts the points added since the last Reset.
            get { return m_ctrlsPts.Count; }
        }


        #region Valores de la transformación

        /// <summary>
        /// Sixteen entries are assigned. cos, -rot and TraX mirror CalculatePoint's X formula, rot,
        /// cos and TraY mirror its Y formula, and the rest are ResourceIds constants. ResourceIds
        /// indices set which slot each value goes in.
        /// </summary>
        public double[] GetTransformationMatrix()
        {
            double[] tMat = new double[ResourceIds.GetInt(314437)];
            tMat[ResourceIds.GetInt(314441)] = m_dCos;
            tMat[ResourceIds.GetInt(314445)] = -m_dRot;
            tMat[ResourceIds.GetInt(314449)] = ResourceIds.GetDouble(314453);
            tMat[ResourceIds.GetInt(314461)] = m_dTraX;
            tMat[ResourceIds.GetInt(314465)] = m_dRot;
            tMat[ResourceIds.GetInt(314469)] = m_dCos;
            tMat[ResourceIds.GetInt(314473)] = ResourceIds.GetDouble(314477);
            tMat[ResourceIds.GetInt(314485)] = m_dTraY;
            tMat[ResourceIds.GetInt(314489)] = ResourceIds.GetDouble(314493);
            tMat[ResourceIds.GetInt(314501)] = ResourceIds.GetDouble(314505);
            tMat[ResourceIds.GetInt(314513)] = ResourceIds.GetDouble(314517);
            tMat[ResourceIds.GetInt(314525)] = ResourceIds.GetDouble(314529);
            tMat[ResourceIds.GetInt(314537)] = ResourceIds.GetDouble(314541);
            tMat[ResourceIds.GetInt(314549)] = ResourceIds.GetDouble(314553);
            tMat[ResourceIds.GetInt(314561)] = ResourceIds.GetDouble(314565);
            tMat[ResourceIds.GetInt(314573)] = ResourceIds.GetDouble(314577);
            return tMat;
        }

        public double[] GetTransformationParameters()
        {
            double[] tParams = new double[ResourceIds.GetInt(314585)];
            tParams[ResourceIds.GetInt(314589)] = m_dTraX;
            tParams[ResourceIds.GetInt(314593)] = m_dTraY;
            // The angle in radians is recomputed from the stored coefficients. The scale entry is
            // the stored field, which after a non-conformal solve holds the ResourceIds value
            // rather than a fitted one.
            tParams[ResourceIds.GetInt(314597)] = Math.Atan2(m_dRot, m_dCos);
            tParams[ResourceIds.GetInt(314601)] = m_dScale;
            return tParams;
        }
        #endregion
        #endregion
    }
}
