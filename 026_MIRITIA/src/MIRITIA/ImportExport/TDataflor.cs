/*
 * Exports fixed survey points to a fixed-width text file, one line per point. Export takes three
 * delegates, opens the file and walks the point indexes from last to first. It keeps only points
 * that are fixed, not omitted and not drawing points, formats each one through the nested
 * DataflorPoint, and writes it with Common.CR as the line end. When all delegates are present, any
 * exception ends the export with false, and in every case the file is closed and progress is set
 * to 100.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Android.Content;

using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    public class TDataflor
    {
        public const string DEFAULT_EXT = ".txt";
        public const string DEFAULT_FILTER = "File Dataflor (*.txt)";

        private TExternal_PointCount m_pPointCountFunc;
        private TExternal_ExportPoint m_pExportPointFunc;
        private TExternal_PointType m_pPointTypeFunc;

        Context m_context;
        string m_sFileName;
        string m_sDocumentName;

        public event UpdateProgressProc OnSetProgressBar;

        /// <summary>
        /// Formats one point as a fixed-width record; its stored values serve only to build the
        /// string returned by Write.
        /// </summary>
        internal class DataflorPoint
        {
            private string m_sName;
            private string m_sCode;
            private double m_dX;
            private double m_dY;
            private double m_dZ;

            public DataflorPoint (string sName, string sCode, double dX, double dY, double dZ)
            {
                m_sName = sName;
                m_sCode = sCode;
                m_dX = dX;
                m_dY = dY;
                m_dZ = dZ;
            }

            public string Write ()
            {
                // The first constructor argument is left-padded with '0' to 4 characters, then
                // come Y, X and Z as signed fields, then the second argument right-padded with '0'
                // to 8. For example, "7" becomes "0007" and "AB" becomes "AB000000". Padding never
                // truncates, so longer values make the line wider.
                return m_sName.PadLeft(4, '0') + SignCoord(m_dY) + SignCoord(m_dX) + SignCoord(m_dZ) + m_sCode.PadRight(8, '0');
            }

            /// <summary>
            /// Returns a sign character ("-" or a space) followed by the absolute value with three
            /// decimals, left-padded with zeros to 12. For example, -12.5 becomes "-00000012.500"
            /// and 3 becomes " 00000003.000".
            /// </summary>
            private string SignCoord (double dCord)
            {
                string sSign = (dCord < 0) ? "-" : " ";

                dCord = Math.Abs(dCord);

                return sSign + dCord.ToString("F3").PadLeft(12, '0');
            }
        }

        public TDataflor (Context context, string fileName)
        {
            m_context = context;
            m_sFileName = fileName;

            OnSetProgressBar = null;

            m_pPointCountFunc = null;
            m_pExportPointFunc = null;
            m_pPointTypeFunc = null;
        }

        public bool Export(TExternal_PointCount pPointCountFunc, TExternal_ExportPoint pExportPointFunc, TExternal_PointType pPointType)
        {
            bool bSucc = true; 

            bool bExtReplace, bExtIsDrawing, bOmmited, bFixed;
            int i, iCountPoints, iColor; 
            string sName, sCode, sDescription, sLayer;
            XYZPoint p;

            uint uBackColor;
            DateTime reference_time;
            GPSPosition pt;

            StringBuilder sText = new StringBuilder();

            StreamWriter sw = null;
            int iCount = 0;

            List<uint> lPtColor = new List<uint>();
            List<DataflorPoint> ltPoints = new List<DataflorPoint>();

            m_pPointCountFunc = pPointCountFunc;
            m_pExportPointFunc = pExportPointFunc;
            m_pPointTypeFunc = pPointType;

            // If any delegate is null, the file is not created and the method still returns true.
            if (m_pPointCountFunc != null && m_pExportPointFunc != null && m_pPointTypeFunc != null)
            {
                try
                {
                    sw = new StreamWriter(m_sFileName);
                
                    iCountPoints = pPointCountFunc(false);
                    // Indexes run from the highest down to 0, so lines appear in reverse index
                    // order.
                    for (i = iCountPoints - 1; i >= 0; i--)
                    {                        
                        pExportPointFunc(i, out sCode, out sName, out sDescription, out p, out pt, out bFixed, out bExtReplace, out sLayer, out bOmmited, out bExtIsDrawing);
                        // Only points that are not drawing points, are fixed and are not omitted
                        // get a line.
                        if(!bExtIsDrawing)
                        {
                            if(bFixed && !bOmmited)
                            {
                                pPointType(false, i, out iColor, out uBackColor, out bExtIsDrawing, out reference_time);
                                // p.Z.Value throws for a point without a Z value. The catch below
                                // then ends the whole export with false, and the lines already
                                // written stay in the file when it is closed.
                                DataflorPoint pDataflor = new DataflorPoint(sCode, sName, p.X, p.Y, p.Z.Value);
                                
                                // Common.CR ends each record, and no header line is written.
                                sw.Write(pDataflor.Write() + Common.CR);
                                iCount++;

                                if (iCountPoints % 10 == 0)
                                {
                                    if (OnSetProgressBar != null) OnSetProgressBar(100 * iCountPoints / iCount);
                                }
                            }
                        }
                    }
                    
                }
                catch
                {
                    // Any failure, including failing to open the file, only sets the result to
                    // false; no message is shown.
                    bSucc = false;
                }
                finally
                {
                    if (OnSetProgressBar != null) OnSetProgressBar(100);
                    if (sw != null) sw.Close();
                }  
            }
            return bSucc;
        }
    }
}
