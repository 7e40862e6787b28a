/*
 * Interpolates an east and a north correction for a projected coordinate from a grid file, using
 * the same 16-node Catmull-Rom scheme as the Overhauser geoid. The header, file stream and reader
 * come from the GridCorrections base class, and each record holds a validity flag and two doubles.
 * The node values of the last cell are cached, so repeated points in one cell do not touch the
 * file. Results are returned negated.
 */
using MIRITIA.Core;
using System;
using System.IO;

namespace MIRITIA.CoordTransf
{
    /// <summary>
    /// Class for Netherlands, Ireland, Switzerland
    /// </summary>
    public class Netherlands : GridCorrections
    {
        /// <summary>
        /// Cache key and values for the 4x4 neighbourhood; index 5 is the base record, and -1 there
        /// forces a reread.
        /// </summary>
        private int[] record_number = new int[16];
        private double[] record_valueX = new double[16];
        private double[] record_valueY = new double[16];

        public Netherlands(string sMainPath, string sGridFile):
            base(sMainPath, sGridFile)
        {

        }

        /// <summary>
        /// Returns false within one grid step of any edge, or when a node is flagged invalid; dE07
        /// is the east axis and dN07 the north axis.
        /// </summary>
        public override bool GetENCorrections(double dE07, double dN07, out double dDeltaE, out double dDeltaN)
        {
            dDeltaE = 0;
            dDeltaN = 0;
            // cheking preferential extermities
            if (dE07 <= rHeader.MinLon + rHeader.GridLonSize || dE07 >= rHeader.MaxLon - rHeader.GridLonSize ||
                dN07 <= rHeader.MinLat + rHeader.GridLatSize || dN07 >= rHeader.MaxLat - rHeader.GridLatSize)
            {
                return false;
            }
            Boolean nZeroFile = true;
            // computing relative position 
            double dLon = (dE07 - rHeader.MinLon) / rHeader.GridLonSize - Math.Floor((dE07 - rHeader.MinLon) / rHeader.GridLonSize);
            double dLat = 1.0 - ((dN07 - rHeader.MinLat) / rHeader.GridLatSize - Math.Floor((dN07 - rHeader.MinLat) / rHeader.GridLatSize));

            // computing record number whwere reading the two valuse of the corrections
            int nrec0 = (int)((dE07 - rHeader.MinLon) / rHeader.GridLonSize + Math.Floor((dN07 - rHeader.MinLat) / rHeader.GridLatSize) * rHeader.GridLonCount);

            // The base record is the column plus the row times the nodes per row; for example,
            // MinLon 0, MinLat 0, steps 1000, GridLonCount 50, dE07 3500, dN07 2200 gives 3 + 2*50
            // = 103. Nodes are reread only after the point moves to another cell.
            if (nrec0 != record_number[5])
            {
                record_number[5] = nrec0;
                record_number[0] = (record_number[5] - rHeader.GridLonCount) - 1;
                record_number[1] = (record_number[5] - rHeader.GridLonCount);
                record_number[2] = (record_number[5] - rHeader.GridLonCount) + 1;
                record_number[3] = (record_number[5] - rHeader.GridLonCount) + 2;

                record_number[4] = (record_number[5]) - 1;
                record_number[6] = (record_number[5]) + 1;
                record_number[7] = (record_number[5]) + 2;

                record_number[8] = (record_number[5] + rHeader.GridLonCount) - 1;
                record_number[9] = (record_number[5] + rHeader.GridLonCount);
                record_number[10] = (record_number[5] + rHeader.GridLonCount) + 1;
                record_number[11] = (record_number[5] + rHeader.GridLonCount) + 2;

                record_number[12] = (record_number[5] + 2 * rHeader.GridLonCount) - 1;
                record_number[13] = (record_number[5] + 2 * rHeader.GridLonCount);
                record_number[14] = (record_number[5] + 2 * rHeader.GridLonCount) + 1;
                record_number[15] = (record_number[5] + 2 * rHeader.GridLonCount) + 2;
                for (int i = 0; i < 16; i++)
                {
                    // Records are 17 bytes after HeaderSize: a flag, the X correction and the Y
                    // correction. A false flag stops the reading and invalidates the cache.
                    fs.Seek(rHeader.HeaderSize + record_number[i] * 17, SeekOrigin.Begin);
                    Boolean boolval = br.ReadBoolean();
                    record_valueX[i] = br.ReadDouble(); // XY Cevs
                    record_valueY[i] = br.ReadDouble(); // XY Cevs
                    if (!boolval)
                    {
                        nZeroFile = false;
                        record_number[5] = -1;
                        break;
                    }
                }
            }
            Boolean bRetVal;
            if (nZeroFile)
            {
                double[] bxCubic = new double[4];
                double[] byCubic = new double[4];

                // Catmull-Rom weights that sum to 1; the rows in byCubic run from north (index 0)
                // to south (index 3).
                bxCubic[0] = -0.5 * dLon + dLon * dLon - 0.5 * dLon * dLon * dLon;
                bxCubic[1] = 1.0 - 2.5 * dLon * dLon + 1.5 * dLon * dLon * dLon;
                bxCubic[2] = 0.5 * dLon + 2.0 * dLon * dLon - 1.5 * dLon * dLon * dLon;
                bxCubic[3] = -0.5 * dLon * dLon + 0.5 * dLon * dLon * dLon;

                byCubic[0] = -0.5 * dLat + dLat * dLat - 0.5 * dLat * dLat * dLat;
                byCubic[1] = 1.0 - 2.5 * dLat * dLat + 1.5 * dLat * dLat * dLat;
                byCubic[2] = 0.5 * dLat + 2.0 * dLat * dLat - 1.5 * dLat * dLat * dLat;
                byCubic[3] = -0.5 * dLat * dLat + 0.5 * dLat * dLat * dLat;
                double[] bxbyCubic = new double[16];
                // Each product is stored at the node's index (row times 4 plus column), matching
                // both value arrays.
                bxbyCubic[12] = bxCubic[0] * byCubic[0];
                bxbyCubic[8] = bxCubic[0] * byCubic[1];
                bxbyCubic[4] = bxCubic[0] * byCubic[2];
                bxbyCubic[0] = bxCubic[0] * byCubic[3];
                bxbyCubic[13] = bxCubic[1] * byCubic[0];
                bxbyCubic[9] = bxCubic[1] * byCubic[1];
                bxbyCubic[5] = bxCubic[1] * byCubic[2];
                bxbyCubic[1] = bxCubic[1] * byCubic[3];
                bxbyCubic[14] = bxCubic[2] * byCubic[0];
                bxbyCubic[10] = bxCubic[2] * byCubic[1];
                bxbyCubic[6] = bxCubic[2] * byCubic[2];
                bxbyCubic[2] = bxCubic[2] * byCubic[3];
                bxbyCubic[15] = bxCubic[3] * byCubic[0];
                bxbyCubic[11] = bxCubic[3] * byCubic[1];
                bxbyCubic[7] = bxCubic[3] * byCubic[2];
                bxbyCubic[3] = bxCubic[3] * byCubic[3];
                dDeltaE = 0.0;
                dDeltaN = 0.0;
                for (int i = 0; i < 16; i++)
                {
                    dDeltaE = dDeltaE + bxbyCubic[i] * record_valueX[i];
                    dDeltaN = dDeltaN + bxbyCubic[i] * record_valueY[i];
                }
                bRetVal = true;
            }
            else
            {
                bRetVal = false;
            }

            // поправки вычислены

            dDeltaE = -dDeltaE;
            // Like dDeltaE above, the north value is negated, including the zero left on failure,
            // so callers receive the opposite of the interpolated sum.
            dDeltaN = -dDeltaN;

            return bRetVal;
        }

    }
}
