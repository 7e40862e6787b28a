/*
 * Imports triangulated surfaces from a fixed-column text file into the application through
 * caller-supplied delegates. ImportSurfaces reads the file line by line, and each line starting
 * with 45 adds a point to m_pntList. The first line starting with 58 after a run of points sorts
 * that list, creates a surface named after the file and adds the triangle whose three point IDs it
 * gives. A 45 line that follows any 58 line saves the current surface, derives the next name and
 * clears the point list, so one file can hold several surfaces in sequence. m_pntList,
 * m_sortPoints and m_iIDSurface carry this state between the helper methods.
 */
using System;
using System.Collections.Generic;
using MIRITIA.Core;
using System.IO;
using System.Collections;

namespace MIRITIA.ImportExport
{
    public class TREB
    {
        public const string DEFAULT_EXT = ".reb";
        /// <summary>
        /// Three filter entries that differ only in the case of the extension.
        /// </summary>
        public const string DEFAULT_FILTER = "REB (*.reb)|*.reb" + "|REB (*.reb)|*.Reb" + "|REB (*.reb)|*.REB";

        private string m_sFileName;
        Android.Content.Context m_context;
        List<TXYZ> m_pntList;
        /// <summary>
        /// Comparer set by SortPoints and reused by every binary search; the list has to be sorted
        /// with it before any lookup.
        /// </summary>
        IComparer<TXYZ> m_sortPoints;
        /// <summary>
        /// ID of the surface being filled, as returned by the add-surface delegate; while it is 0,
        /// nothing is saved.
        /// </summary>
        uint m_iIDSurface;

        public event UpdateProgressProc OnSetProgressBar;

        public TREB(Android.Content.Context context, string sREBFile)
        {
            m_context = context;
            m_sFileName = sREBFile;
            m_pntList = new List<TXYZ>();
            m_sortPoints = null;
            m_iIDSurface = 0;
            OnSetProgressBar = null;
        }

        public bool ImportSurfaces(TAddSurfaceExternal pAddSurface, TAddSurfaceTriangleExternal pAddSurfaceTriangle, TSaveSurfaceExternal pSaveSurface)                
        {
            bool bRetVal = false;

            // If the file is missing or any delegate is null, nothing is read and false is
            // returned.
            if (System.IO.File.Exists(m_sFileName) && pAddSurface != null && pAddSurfaceTriangle != null && pSaveSurface != null)
            {
                string sSurfaceName = Path.GetFileNameWithoutExtension(m_sFileName);
                StreamReader sr = new StreamReader(m_sFileName);

                try
                {
                    long lFilePos = 0;
                    long lFileLen;
                    int LineCnt = 0;
                    FileInfo fi = new FileInfo(m_sFileName);
                    lFileLen = fi.Length;
                    bool bGotPoints = false;
                    bool b58Found = false;

                    string sLine = sr.ReadLine();
                    while (sLine != null)
                    {
                        LineCnt++;
                        // Position is estimated by adding 2 for each line ending, so progress is
                        // approximate. For example, in a 1000-byte file, 10 lines of 48 characters
                        // reach 500, which reports 50.
                        lFilePos += sLine.Length + 2;

                        if ((LineCnt % 10 == 0) && (OnSetProgressBar != null))
                            OnSetProgressBar((int)(100.0 * lFilePos / lFileLen));

                        // Lines of two characters or fewer are skipped; longer lines are
                        // classified by their first two characters, and any other prefix is
                        // ignored.
                        if (sLine.Length > 2)
                        {
                            if (sLine.Substring(0, 2) == "45")
                            {
                                // b58Found means triangles have been read for the current surface,
                                // so this point begins a new one.
                                if (b58Found)   // reset for new surface
                                {
                                    if (m_iIDSurface > 0)
                                        pSaveSurface(m_iIDSurface);

                                    sSurfaceName = Common.GetNextName(sSurfaceName);
                                    ClearCurrentSurface();
                                    b58Found = false;
                                }
                                
                                ReadPoint(sLine);
                                bGotPoints = true;

                            }
                            else
                            {
                                if (sLine.Substring(0, 2) == "58")
                                {
                                    // Only the first 58 line after a run of points sorts the list
                                    // and creates the surface; later 58 lines just add triangles
                                    // to it.
                                    if (bGotPoints)
                                    {
                                        SortPoints();
                                        AddSurface(sSurfaceName, pAddSurface);

                                        bGotPoints = false;
                                    }

                                    ReadTriangle(sLine, pAddSurfaceTriangle);
                                    b58Found = true;
                                }
                            }
                        }

                        sLine = sr.ReadLine();
                    }

                    // The last surface is saved here, because no following 45 line closes it.
                    if (b58Found)
                    {
                        if (m_iIDSurface > 0)
                            pSaveSurface(m_iIDSurface);
                    }

                    bRetVal = true;
                }
                catch
                {
                    // Any parse or delegate failure stops the import with false; surfaces already
                    // passed to pSaveSurface are not undone here.
                    bRetVal = false;
                }
                finally
                {
                    sr.Close();

                    if (OnSetProgressBar != null)
                        OnSetProgressBar(100);
                }
            }
            return bRetVal;
        }

         /// <summary>
         /// Parses a point line by column: a 7-character integer ID from offset 2, then X, Y and Z
         /// as 10-character fields from offsets 10, 20 and 30, each divided by 1000. For example, a
         /// field of "   1234567" becomes 1234.567. A line shorter than 40 characters or a
         /// non-numeric ID throws, which ends the import.
         /// </summary>
         void ReadPoint(string sLine)
         {                
                string sPointName = sLine.Substring(2, 7);
                int iPointName = Int32.Parse(sPointName);
                string temp = sLine.Substring(10, 10);
                double x = Common.StringToDouble(temp)/1000;
                temp = sLine.Substring(20, 10);
                double y = Common.StringToDouble(temp)/1000;
                temp = sLine.Substring(30, 10);
                double z = Common.StringToDouble(temp)/1000;

                TXYZ pPoint = new TXYZ(iPointName, x, y, z);

                m_pntList.Add(pPoint);
        }
        string CleanName(string sName)
        {
            string sNewName = "";
            for (int i = 0; i < sName.Length; i++)
            {
                if (sName[i] != '0')
                    sNewName = sNewName + sName[i];
            }
            return sName;
        }

        /// <summary>
        /// Reads three 7-character point IDs at offsets 23, 33 and 43 and passes the matching
        /// points' coordinates to the triangle delegate for the current surface. If any ID is
        /// missing from the point list, the triangle is dropped without notice.
        /// </summary>
        void ReadTriangle(string sLine, TAddSurfaceTriangleExternal pAddSurfaceTriangle)
        {
            string sPosition1 = sLine.Substring(23, 7);
            int pn1 = Int32.Parse(sPosition1);
            sPosition1 = sLine.Substring(33, 7);
            int pn2 = Int32.Parse(sPosition1);
            sPosition1 = sLine.Substring(43, 7);
            int pn3 = Int32.Parse(sPosition1);
            int p1 = GetPointIndexFromId(pn1);

            if (p1 > -1)
            {
                TXYZ pPoint = m_pntList[p1];

                int p2 = GetPointIndexFromId(pn2);
                if (p2 > -1)
                {
                    TXYZ pPoint2 = m_pntList[p2];
                    int p3 = GetPointIndexFromId(pn3);
                    if (p3 > -1)
                    {
                        TXYZ pPoint3 = m_pntList[p3];
                        pAddSurfaceTriangle(m_iIDSurface, pPoint.x, pPoint.y, pPoint.z, pPoint2.x, pPoint2.y, pPoint2.z, pPoint3.x, pPoint3.y, pPoint3.z);
                    }
                }
            }
        }

        /// <summary>
        /// BinarySearch returns a match's index, or a negative number when there is none, which is
        /// why callers test for greater than -1. Only the probe's id is set before the search.
        /// </summary>
        int GetPointIndexFromId(int PointID)
        {
            int Res = -1;
            TXYZ tempPoint = new TXYZ();
            tempPoint.id = PointID;
            Res = m_pntList.BinarySearch(tempPoint, m_sortPoints);
            return Res;
        }

        void SortPoints()
        {
            m_sortPoints = new PointSortClass();
            m_pntList.Sort(m_sortPoints);
        }

        /// <summary>
        /// The delegate's out parameter becomes the current surface ID, used by later triangles and
        /// by the save call.
        /// </summary>
        void AddSurface(string sName, TAddSurfaceExternal pAddSurface)
        {
            pAddSurface(sName, out m_iIDSurface);
        }

        /// <summary>
        /// Resets the state before the next surface, so its points and ID do not mix with those of
        /// the previous surface.
        /// </summary>
        void ClearCurrentSurface()
        {
            m_pntList.Clear();
            m_iIDSurface = 0;
        }
    }
}
