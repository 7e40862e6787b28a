/*
 * Reads and writes point lists in a space-separated text layout. Import reads the file line by
 * line and splits each non-empty line into tokens. It hands name, easting, northing, height and
 * code to a caller-supplied add delegate, counting additions and renames. Export works through
 * count, export and point-type delegates, walks indices from last to first and writes one line per
 * kept point. Both paths share the TDataNcn record struct, report progress through
 * OnSetProgressBar, and close their stream in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

using Android.Content;

using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    public class TNetCadNCN
    {
        public const string DEFAULT_EXT = ".ncn";
        /// <summary>
        /// Filter string made of alternating description|pattern pairs; the three pairs differ only
        /// in the letter case of the extension pattern.
        /// </summary>
        public const string DEFAULT_FILTER = "NetCad file (*.ncn)|*.ncn|NetCad file (*.ncn)|*.Ncn|NetCad file (*.ncn)|*.NCN";

        private Android.Content.Context m_context;
        private string m_FileName;

        /// <summary>
        /// Delegates stored from the latest Import or Export call; they stay null until then.
        /// </summary>
        private TExternal_AddPoint m_pAddPointFunc;

        private TExternal_PointCount m_pPointCountFunc;
        private TExternal_ExportPoint m_pExportPointFunc;

        public TNetCadNCN(Android.Content.Context context, string sNcnFile)
        {
            m_context = context;
            m_FileName = sNcnFile;

            m_pAddPointFunc = null;
            m_pPointCountFunc = null;
            m_pExportPointFunc = null;
        }

        public event UpdateProgressProc OnSetProgressBar;

        /// <summary>
        /// Returns false without reading when the file is missing or the delegate is null, and
        /// false when any exception occurs while reading. The counters are reset to 0 first, so
        /// they describe only this call.
        /// </summary>
        public bool Import(TExternal_AddPoint pAddPointFunc, out int iAdded, out int iIgnored, out int iRenamed)
        {
            StreamReader sr = null;
            bool bRet = false;

            iAdded = 0;
            iIgnored = 0;
            iRenamed = 0;

            m_pAddPointFunc = pAddPointFunc;

            if (File.Exists(m_FileName) && (m_pAddPointFunc != null))
            {
                try
                {
                    FileInfo f = new FileInfo(m_FileName);

                    // li estimates the bytes consumed so far and is compared against the file
                    // length ln to give a percentage.
                    long li = 0;
                    long ln = f.Length;

                    string sLine;
                    string sData;

                    int i, iP;
                    int iLine = 0;
                    bool skip;
                    bool bRenamed;

                    sr = new StreamReader(m_FileName);

                    sLine = sr.ReadLine();
                    while (sLine != null)
                    {
                        iLine += 1;
                        li = li + (sLine.Length + 2);
                        // Progress is reported on every tenth line.
                        if ((iLine % 10) == 0) OnSetProgressBar?.Invoke((int)(100.0 * (li) / ln));

                        if (sLine.Length > 0)
                        {
                            TDataNcn DataNcn = new TDataNcn();
                            // The appended space guarantees the last token is followed by a space,
                            // so the same IndexOf loop picks it up.
                            sLine += " ";

                            // parse next line
                            iP = -1;
                            skip = false;

                            while (!skip)
                            {
                                iP++;
                                i = sLine.IndexOf(" ");
                                if (i >= 0)
                                {
                                    // add next item
                                    sData = (sLine.Substring(0, i)).Trim();
                                    if (iP == 0)
                                    {
                                        DataNcn.Name = sData;
                                    }
                                    else
                                    if (iP == 1)
                                    {
                                        DataNcn.E = Common.StringToDouble(sData);
                                    }
                                    else
                                    if (iP == 2)
                                    {
                                        DataNcn.N = Common.StringToDouble(sData);
                                    }
                                    else
                                    if (iP == 3)
                                    {
                                        DataNcn.Z = Common.StringToDouble(sData);
                                    }
                                    else
                                    if (iP == 5)
                                    {
                                        // Double quotes around the code are stripped, mirroring
                                        // the quoted code that Export writes.
                                        sData = sData.Replace("\"", "");
                                        DataNcn.Code = sData;
                                    }

                                    // TrimStart with an empty character array trims white space,
                                    // so a run of spaces between tokens acts as one separator.
                                    sLine = sLine.Substring(i + 1).TrimStart(new Char[] { });
                                }
                                else
                                {
                                    // When no space remains, iP is one past the last token
                                    // position and so equals the number of tokens. Example: "P1
                                    // 100 200 5" ends with iP 4.
                                    skip = true;
                                }
                            }
                            bRenamed = false;

                            // add NCN line to measurement base 
                            // E, N, Z, Code
                            if (iP >= 3)
                            {
                                // Easting goes in as X and northing as Y. The point is passed with
                                // empty description fields, a zero GPS position and the fixed flag
                                // values shown, and the delegate reports through bRenamed whether
                                // it renamed the point.
                                m_pAddPointFunc(DataNcn.Name, DataNcn.Code, "", "", new XYZPoint(DataNcn.E, DataNcn.N,  DataNcn.Z, true), true, new GPSPosition(0,0,0), "", false, out bRenamed);
                            }

                            if (bRenamed)
                            {
                                iRenamed++;
                            }
                            iAdded++;
                        }
                        sLine = sr.ReadLine();
                    }
                    bRet = true;
                }
                catch
                {
                    bRet = false;
                }
                finally
                {
                    OnSetProgressBar?.Invoke(100);

                    if (sr != null)
                    {
                        sr.Close();
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// One point record shared by Import and Export. Because it is a struct held in a local,
        /// Export can pass its fields directly as out arguments. Desc, Lat, Lon and Height are
        /// filled only during export.
        /// </summary>
        private struct TDataNcn
        {
            public  string Name;
            public double N;
            public double E;
            public double Z;
            public string Code;
            public string Desc;
            public double Lat;
            public double Lon;
            public double Height;
        }

        /// <summary>
        /// Returns false without creating a file when the count or export delegate is null, and
        /// true only when the loop finishes; exceptions are swallowed. pExportPointType must be
        /// non-null, because it is called for every index but is not part of the entry test.
        /// </summary>
        public bool Export(TExternal_PointCount pPointCountFunc, TExternal_ExportPoint pExportPointFunc, TExternal_PointType pExportPointType)
        {
            StreamWriter sw = null;
            bool bRet = false;

            m_pPointCountFunc = pPointCountFunc;
            m_pExportPointFunc = pExportPointFunc;

            if (m_pPointCountFunc != null && m_pExportPointFunc != null)
            {
                try
                {
                    sw = new StreamWriter(m_FileName);
                    string sLine = "";
                    
                    int iCount = m_pPointCountFunc(false);

                    XYZPoint localPoint = new XYZPoint();
                    GPSPosition LocalGPSPos = new GPSPosition();
                    bool bFixed = false;
                    bool bVerified = false;
                    bool bChecked = false;
                    bool bDeleted = false;
                    string sRefName = "";
                    uint iMeasBookRecord;
                    int iMeasBookIndex;
                    DateTime date;
                    bool bLocalHAvailable;

                    int iIndex = 0;
                    for (int i = iCount - 1; i >= 0; i--)
                    {
                        // Progress is reported as in the other exporters, when i is a multiple of
                        // 10, as the share of indices visited.
                        iIndex++; if ((i % 10) == 0) OnSetProgressBar?.Invoke((int)(100.0 * (iIndex) / iCount));

                        TDataNcn DataNcn = new TDataNcn();

                        m_pExportPointFunc(i, out DataNcn.Name, out DataNcn.Code, out DataNcn.Desc, out localPoint, out LocalGPSPos,
                                                 out bVerified, out bFixed, out sRefName, out bDeleted, out bChecked);

                        // Only iMeasBookIndex from this call is used, as a filter below.
                        pExportPointType(false, i, out iMeasBookIndex, out iMeasBookRecord, out bLocalHAvailable, out date);

                        // Points flagged deleted or checked, and points whose measurement-book
                        // index is 2, produce no line.
                        if (!bDeleted && !bChecked && (iMeasBookIndex != 2))
                        {
                            DataNcn.E = localPoint.X;
                            DataNcn.N = localPoint.Y;
                            DataNcn.Z = localPoint.Z.Value;

                            DataNcn.Lat = LocalGPSPos.Latitude;
                            DataNcn.Lon = LocalGPSPos.Longitude;
                            DataNcn.Height = LocalGPSPos.Height;

                                StringBuilder line = new StringBuilder();
                                line.Append(DataNcn.Name); line.Append("  ");

                                // Values are written with three decimals, right-aligned in 11
                                // characters for easting and northing and in 8 for height.
                                // Replacing ',' with '.' gives a dot decimal separator even when
                                // the current culture uses a comma. Example: 1234.5 becomes "
                                // 1234.500".
                                line.Append(string.Format("{0,11:0.000}", DataNcn.E).Replace(',', '.')); line.Append("  ");
                                line.Append(string.Format("{0,11:0.000}", DataNcn.N).Replace(',', '.')); line.Append(" ");
                                line.Append(string.Format("{0,8:0.000}", DataNcn.Z).Replace(',', '.')); line.Append(" ");
                                // A literal 0 follows the height, then the quoted code and two
                                // empty quoted fields.
                                line.Append("0" ); line.Append(" ");
                                line.Append("\"" + DataNcn.Code + "\""); line.Append(" ");
                                line.Append("\"\"");
                                line.Append(" ");
                                line.Append("\"\"");
                                sLine = line.ToString();
                            // write file line
                            sw.Write(sLine + Common.CR);
                        }
                    }
                    bRet = true;
                }
                catch
                {
                }
                finally
                {
                    OnSetProgressBar?.Invoke(100);

                    if (sw != null)
                    {
                        sw.Close();
                    }
                }
            }

            return bRet;
        }
    }
}
