/*
 * Interpolates a single value from a binary grid file with bicubic interpolation over the 4x4
 * nodes around a point. The constructor opens the file from the CoordSystems or GEOIDS folder and
 * reads six header doubles (extent and steps); the file stays open until Dispose. doInterpolation
 * stores the point in phi and la, loadArrays turns it into the 16 node numbers in nc and the 16
 * monomials in ff, the node values are read by seeking, and doBSInterpolation combines them. The
 * result is kept for getShift_value1, and Interpolation_2D reuses the same steps for two values
 * per node.
 */
using MIRITIA.Core;
using System;
using System.IO;
using System.Linq;

namespace MIRITIA.CoordTransf
{
    internal class Interpolation_1D : IDisposable
    {
        private const string PATH_COORDSYS = "CoordSystems/";
        private const string PATH_GEOIDS = "GEOIDS/";

        /// <summary>
        /// The current point, set by doInterpolation before loadArrays runs: phi is the
        /// north/latitude axis and la the east/longitude axis.
        /// </summary>
        protected double phi;
        protected double la;
        private string fileName;

        /// <summary>
        /// 1-based node numbers of the 4x4 neighbourhood, with slot 0 unused; node k of a one-value
        /// file lies at byte 48 + (k-1)*8.
        /// </summary>
        protected long[] nc = new long[17];
        /// <summary>
        /// Last successful result; a failed call leaves the previous value in place.
        /// </summary>
        private double shift_value1;

        private double minE;
        private double maxE;
        private double minN;
        private double maxN;
        private double stepE;
        private double stepN;

        /// <summary>
        /// Monomials x^i*y^j of the position inside the cell, stored at index 1 + i + 4*j; slot 0
        /// is unused.
        /// </summary>
        protected double[] ff = new double[17];

        #region Implementation IDisposable
        private bool disposed = false;

        protected FileStream fs;
        protected BinaryReader br;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Free other state (managed objects).
                    CloseFile();
                }
            }
            this.disposed = true;
        }
        ~Interpolation_1D()      // finalizer
        {
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// Joins sMainPath by plain concatenation, so it must end with a separator. A missing or
        /// unreadable file leaves br null, and every doInterpolation then returns -1.
        /// </summary>
        public Interpolation_1D(string sMainPath, string cfileName, bool bCoordSys)
        {
            this.fileName = cfileName;
            string sFile;
            if (bCoordSys)
            {
                sFile = sMainPath + PATH_COORDSYS + fileName;
            }
            else
            {
                sFile = sMainPath + PATH_GEOIDS + fileName;
            }
            if (File.Exists(sFile))
            {
                try
                {
                    fs = new FileStream(sFile, FileMode.Open, FileAccess.Read);
                    br = new BinaryReader(fs);
                    // рачитывается магия файла и вершина данных
                    br.BaseStream.Seek(0, SeekOrigin.Begin);    // seek from beginning
                    minE = br.ReadDouble();
                    maxE = br.ReadDouble();
                    minN = br.ReadDouble();
                    maxN = br.ReadDouble();
                    stepE = br.ReadDouble();
                    stepN = br.ReadDouble();
                }
                catch
                {
                    CloseFile();
                }
            }

        }

        private void CloseFile()
        {
            if (br != null)
            {
                br.Close();
                br = null;
            }
            if (fs != null)
            {
                fs.Close();
                fs = null;
            }
        }

        public double getShift_value1()
        {
            return shift_value1;
        }

        /// <summary>
        /// Returns -1 when the point lies within one step of any edge, because the neighbourhood
        /// reaches one node beyond the cell on the low side and two on the high side; the br
        /// parameter is not read here.
        /// </summary>
        protected int loadArrays(BinaryReader br)
        {
            double x1;
            double y1;
            long calc01;

            // Nodes per east-west row, rounded to absorb floating-point error; for example, minE
            // 0, maxE 100, stepE 10 gives 11.
            long linesE = (long)Math.Round((maxE - minE) / stepE) + 1L;

            if (la <= minE + stepE || la >= maxE - stepE || phi <= minN + stepN || phi >= maxN - stepN)
            {
                return -1;
            }
            // Cell indices; the edge test above keeps both at least 1, so nnn-1 and nen+2 stay
            // inside the grid.
            long nen = (long)Math.Abs((la - minE) / stepE);
            long nnn = (long)Math.Abs((phi - minN) / stepN);
            x1 = minE + nen * stepE;
            y1 = minN + nnn * stepN;
            // x1 and y1 become the fractions from 0 to 1 inside the cell; for example, la 35 with
            // minE 0 and stepE 10 gives nen 3 and x1 0.5.
            x1 = (la - x1) / stepE;
            y1 = (phi - y1) / stepN;
            ff[1] = 1.0d;
            ff[2] = x1;
            ff[3] = x1 * x1;
            ff[4] = x1 * x1 * x1;
            ff[5] = y1;
            ff[6] = x1 * y1;
            ff[7] = x1 * x1 * y1;
            ff[8] = x1 * x1 * x1 * y1;
            ff[9] = y1 * y1;
            ff[10] = x1 * y1 * y1;
            ff[11] = x1 * x1 * y1 * y1;
            ff[12] = x1 * x1 * x1 * y1 * y1;
            ff[13] = y1 * y1 * y1;
            ff[14] = x1 * y1 * y1 * y1;
            ff[15] = x1 * x1 * y1 * y1 * y1;
            ff[16] = x1 * x1 * x1 * y1 * y1 * y1;
            calc01 = nnn * linesE + nen;
            // nc[6] is the cell's south-west node; with linesE 11, nnn 2, nen 3 it is 26, read at
            // 48 + 25*8 = 248. Rows nnn-1 to nnn+2 fill nc[1..4], nc[5..8], nc[9..12], nc[13..16],
            // covering columns nen-1 to nen+2.
            nc[6] = calc01 + 1;
            calc01 = (nnn - 1) * linesE + nen;
            nc[1] = calc01;
            calc01 = (nnn - 1) * linesE + nen + 1;
            nc[2] = calc01;
            calc01 = (nnn - 1) * linesE + nen + 2;
            nc[3] = calc01;
            calc01 = (nnn - 1) * linesE + nen + 3;
            nc[4] = calc01;
            calc01 = nnn * linesE + nen;
            nc[5] = calc01;
            calc01 = nnn * linesE + nen + 2;
            nc[7] = calc01;
            calc01 = nnn * linesE + nen + 3;
            nc[8] = calc01;
            calc01 = (nnn + 1) * linesE + nen;
            nc[9] = calc01;
            calc01 = (nnn + 1) * linesE + nen + 1;
            nc[10] = calc01;
            calc01 = (nnn + 1) * linesE + nen + 2;
            nc[11] = calc01;
            calc01 = (nnn + 1) * linesE + nen + 3;
            nc[12] = calc01;
            calc01 = (nnn + 2) * linesE + nen;
            nc[13] = calc01;
            calc01 = (nnn + 2) * linesE + nen + 1;
            nc[14] = calc01;
            calc01 = (nnn + 2) * linesE + nen + 2;
            nc[15] = calc01;
            calc01 = (nnn + 2) * linesE + nen + 3;
            nc[16] = calc01;
            return 0;
        }

        /// <summary>
        /// Returns 0 on success, and -1 when no file is open, the point is too near an edge, a read
        /// fails, or a node holds the no-data marker.
        /// </summary>
        public virtual int doInterpolation(double cphi, double cla)
        {
            if (br != null)
            {
                int nE;
                double[] aE = new double[17];

                int nError = 0;
                double vResult = 0.0d;
                nE = 0;
                try
                {
                    phi = cphi;
                    la = cla;
                    nE = loadArrays(br);
                    if (nE == 0)
                    {
                        try
                        {
                            for (int i = 1; i <= 16; i++)
                            {
                                br.BaseStream.Seek(nc[i] * 8L - 8L + 48L, SeekOrigin.Begin);
                                vResult = br.ReadDouble();
                                // Any node that rounds to 999 is treated as missing data and fails
                                // the whole interpolation.
                                if (Math.Round(vResult) == 999)
                                {
                                    nError = -1;
                                }
                                aE[i] = vResult;
                            }
                        }
                        catch
                        {
                            return -1;
                        }
                        if (nError != 0)
                            return -1;
                        shift_value1 = doBSInterpolation(ff, aE);
                    }
                    else
                    {
                        return -1;
                    }

                }
                catch
                {
                    return -1;
                }
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Builds bicubic patch data for the cell whose corners are az[6], az[7], az[10] and
        /// az[11]: the corner values, first derivatives from one-sided three-point differences, and
        /// cross derivatives from diagonal neighbours. It converts these into 16 polynomial
        /// coefficients, written back into az (which overwrites the caller's array), and returns
        /// their dot product with ff.
        /// </summary>
        protected double doBSInterpolation(double[] ff, double[] az)
        {
            int i;
            double x1;
            double[] bc = new double[17];

            x1 = 0.0d;
            bc[1] = az[6];
            bc[2] = az[7];
            bc[3] = az[10];
            bc[4] = az[11];
            bc[5] = (-az[8] + 4.0d * az[7] - 3.0d * az[6]) / 2.0d;
            bc[6] = (3.0d * az[7] - 4.0d * az[6] + az[5]) / 2.0d;
            bc[7] = (-az[12] + 4.0d * az[11] - 3.0d * az[10]) / 2.0d;
            bc[8] = (3.0d * az[11] - 4.0d * az[10] + az[9]) / 2.0d;
            bc[9] = (-az[14] + 4.0d * az[10] - 3.0d * az[6]) / 2.0d;
            bc[10] = (-az[15] + 4.0d * az[11] - 3.0d * az[7]) / 2.0d;
            bc[11] = (3.0d * az[10] - 4.0d * az[6] + az[2]) / 2.0d;
            bc[12] = (3.0d * az[11] - 4.0d * az[7] + az[3]) / 2.0d;
            bc[13] = (az[1] + az[11] - (az[3] + az[9])) / 4.0d;
            bc[14] = (az[2] + az[12] - (az[4] + az[10])) / 4.0d;
            bc[15] = (az[5] + az[15] - (az[7] + az[13])) / 4.0d;
            bc[16] = (az[6] + az[16] - (az[8] + az[14])) / 4.0d;
            // The coefficient in az[k] pairs with the monomial in ff[k], so both use the index 1 +
            // i + 4*j.
            az[1] = bc[1];
            az[2] = bc[5];
            az[3] = -3.0d * bc[1] + 3.0d * bc[2] - 2.0d * bc[5] - bc[6];
            az[4] = 2.0d * bc[1] - 2.0d * bc[2] + bc[5] + bc[6];
            az[5] = bc[9];
            az[6] = bc[13];
            az[7] = -3.0d * bc[9] + 3.0d * bc[10] - 2.0d * bc[13] - bc[14];
            az[8] = 2.0d * bc[9] - 2.0d * bc[10] + bc[13] + bc[14];
            az[9] = -3.0d * bc[1] + 3.0d * bc[3] - 2.0d * bc[9] - bc[11];
            az[10] = -3.0d * bc[5] + 3.0d * bc[7] - 2.0d * bc[13] - bc[15];
            az[11] = 9.0d * bc[1] - 9.0d * bc[2] - 9.0d * bc[3] + 9.0d * bc[4] + 6.0d * bc[5] + 3.0d * bc[6] - 6.0d * bc[7] - 3.0d * bc[8] + 6.0d * bc[9] - 6.0d * bc[10] + 3.0d * bc[11] - 3.0d * bc[12] + 4.0d * bc[13] + 2.0d * bc[14] + 2.0d * bc[15] + bc[16];
            az[12] = -6.0d * bc[1] + 6.0d * bc[2] + 6.0d * bc[3] - 6.0d * bc[4] - 3.0d * bc[5] - 3.0d * bc[6] + 3.0d * bc[7] + 3.0d * bc[8] - 4.0d * bc[9] + 4.0d * bc[10] - 2.0d * bc[11] + 2.0d * bc[12] - 2.0d * bc[13] - 2.0d * bc[14] - bc[15] - bc[16];
            az[13] = 2.0d * bc[1] - 2.0d * bc[3] + bc[9] + bc[11];
            az[14] = 2.0d * bc[5] - 2.0d * bc[7] + bc[13] + bc[15];
            az[15] = -6.0d * bc[1] + 6.0d * bc[2] + 6.0d * bc[3] - 6.0d * bc[4] - 4.0d * bc[5] - 2.0d * bc[6] + 4.0d * bc[7] + 2.0d * bc[8] - 3.0d * bc[9] + 3.0d * bc[10] - 3.0d * bc[11] + 3.0d * bc[12] - 2.0d * bc[13] - bc[14] - 2.0d * bc[15] - bc[16];
            az[16] = 4.0d * bc[1] - 4.0d * bc[2] - 4.0d * bc[3] + 4.0d * bc[4] + 2.0d * bc[5] + 2.0d * bc[6] - 2.0d * bc[7] - 2.0d * bc[8] + 2.0d * bc[9] - 2.0d * bc[10] + 2.0d * bc[11] - 2.0d * bc[12] + bc[13] + bc[14] + bc[15] + bc[16];
            // The loop runs over slots 1 to 16; slot 0 of both arrays is never used.
            for (i = 1; i < bc.Length; i++)
            {
                x1 += az[i] * ff[i];
            }
            return x1;
        }
    }
}
