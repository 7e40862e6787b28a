/*
 * Interpolates an east shift and a north shift from a CoordSystems grid file in which each node
 * holds two doubles. It reuses the base class's header reading, neighbourhood and bicubic routine,
 * and keeps both results for getShift_value_E and getShift_value_N.
 */
using System;
using System.IO;

namespace MIRITIA.CoordTransf
{
    class Interpolation_2D : Interpolation_1D
    {
        private string fileName;

        
        private double shift_value_E;
        private double shift_value_N;
        
        public Interpolation_2D(string sMainPath, string cfileName) : base(sMainPath, cfileName, true)
        {
            this.fileName = cfileName;
        }

        public double getShift_value_E()
        {
            return shift_value_E;
        }

        public double getShift_value_N()
        {
            return shift_value_N;
        }

        /// <summary>
        /// Returns 0 or -1 like the base version, and on failure both stored shifts keep their
        /// previous values; east maps to la and north to phi.
        /// </summary>
        public override int doInterpolation(double cEast, double cNorth)
        {
            if (br != null)
            {
                phi = cNorth;
                la = cEast;
                int nE;
                double[] bE = new double[17];
                double[] aN = new double[17];

                double vResult = 0.0d;
                int nError = 0;
                nE = 0;

                try
                {
                    nE = loadArrays(br);
                    if (nE == 0)
                    {
                        try
                        {
                            for (int i = 1; i <= 16; i++)
                            {
                                // Each node is 16 bytes after the 48-byte header: the east value
                                // sits at 48 + (k-1)*16 and the north value 8 bytes after it.
                                br.BaseStream.Seek(nc[i] * 16L - 16L + 48L, SeekOrigin.Begin);
                                vResult = br.ReadDouble();
                                if (Math.Round(vResult) == 999)
                                {
                                    nError = -1;
                                }
                                bE[i] = vResult;
                                br.BaseStream.Seek(nc[i] * 16L - 8L + 48L, SeekOrigin.Begin);
                                vResult = br.ReadDouble();
                                if (Math.Round(vResult) == 999)
                                {
                                    nError = -1;
                                }
                                aN[i] = vResult;
                            }
                        }
                        catch
                        {
                            return -1;
                        }
                        if (nError != 0)
                            return -1;
                        // Two separate arrays are needed because doBSInterpolation overwrites its
                        // input; both results use the same ff weights.
                        shift_value_E = doBSInterpolation(ff, bE);
                        shift_value_N = doBSInterpolation(ff, aN);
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
    }
}
