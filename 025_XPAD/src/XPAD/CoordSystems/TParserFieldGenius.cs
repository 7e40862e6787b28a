/*
 * Reads a point and calibration listing one text line at a time. It builds a list of named XYZ
 * points and a list of calibration entries that refer to those points by computed index.
 * LineParser upper-cases each line, finds which section marker it carries, and sends point lines
 * to ParsePoint and ManagePointEntry and calibration lines to ParseCalibrationPointPS. A
 * calibration entry is created by a starting line and completed by the continuation line right
 * after it, and m_LastPointListUsed enforces that order. GetCalibrationPoint later turns an
 * entry's indices back into points and its dimension flag into horizontal and vertical usage.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MIRITIA.Core;
using Surveying;

namespace XPAD.CoordSystems
{
    public class TParserFieldGenius
    {

        #region Private variables
        /// <summary>
        /// Points in the order their lines were read; calibration entries address this list through
        /// PointCTIndex and PointRPIndex.
        /// </summary>
        private List<TPointSP> m_PointList;
        private List<TIdxCalibrationPoint> m_IdxCalibrationPointList;
        /// <summary>
        /// One shared instance that GetCalibrationPoint refills and returns on every call.
        /// </summary>
        private TCalibrationPoint m_CalibrationPoint;
        /// <summary>
        /// Section marker seen last, or empty. A continuation line is accepted only straight after
        /// a calibration-list line, and a CSet2 marker only after a List2 marker.
        /// </summary>
        private string m_LastPointListUsed;
        /// <summary>
        /// When true, the next calibration-list line empties the entry list before adding to it. It
        /// starts true, is cleared by that emptying, and is set again by a List2/CSet2 pair if
        /// entries exist.
        /// </summary>
        private bool m_IsRawSPEntry;
        #endregion

        #region Constructor
        public TParserFieldGenius()
        {
            m_PointList = new List<TPointSP>();
            m_IdxCalibrationPointList = new List<TIdxCalibrationPoint>();
            m_CalibrationPoint = new TCalibrationPoint();
            m_LastPointListUsed = "";
            m_IsRawSPEntry = true;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Exposes the live list, not a copy, so callers see later parsing and can change it.
        /// </summary>
        public List<TIdxCalibrationPoint> CalibrationPointList
        {
            get { return m_IdxCalibrationPointList; }
        }

        /// <summary>
        /// Returns a calibration point corresponding to the specified index
        /// </summary>
        /// <param name="iItemIndex">Index of the item in the point list</param>
        /// <returns>Returns the relative calibration point</returns>
        public TCalibrationPoint GetCalibrationPoint(int iItemIndex)
        {
            // Both stored indices are used directly as positions in m_PointList, so they must be
            // in range or the indexer throws; iItemIndex must likewise be within
            // CalibrationPointList.
            m_CalibrationPoint.PointCT = m_PointList[m_IdxCalibrationPointList[iItemIndex].PointCTIndex];
            m_CalibrationPoint.PointRP = m_PointList[m_IdxCalibrationPointList[iItemIndex].PointRPIndex];
            m_CalibrationPoint.LocalPoint = m_IdxCalibrationPointList[iItemIndex].LocalPoint;
            // Undefined, which ParseNDimensionUsed yields for an unknown or unreadable vector
            // type, is treated the same as Both.
            switch (m_IdxCalibrationPointList[iItemIndex].NDimensionUsed)
            {
                case TNDimensionUsed.T_NDU_Both:
                case TNDimensionUsed.T_NDU_Undefined:
                    m_CalibrationPoint.UseHoriz = true;
                    m_CalibrationPoint.UseVert = true;
                    break;
                case TNDimensionUsed.T_NDU_OnlyHoriz:
                    m_CalibrationPoint.UseHoriz = true;
                    m_CalibrationPoint.UseVert = false;
                    break;
                case TNDimensionUsed.T_NDU_OnlyVert:
                    m_CalibrationPoint.UseHoriz = false;
                    m_CalibrationPoint.UseVert = true;
                    break;
                case TNDimensionUsed.T_NDU_None:
                    m_CalibrationPoint.UseHoriz = false;
                    m_CalibrationPoint.UseVert = false;
                    break;
            }
            // The same object is returned each time, so a result kept by a caller is overwritten
            // by the next call.
            return m_CalibrationPoint;
        }

        /// <summary>
        /// Removes all the elemnts of the calibration point index list
        /// </summary>
        private void ClearCalibrationPointList()
        {
            m_IdxCalibrationPointList.Clear();
            // Clearing also drops the raw-entry flag, so later calibration lines in the same block
            // append instead of clearing again.
            m_IsRawSPEntry = false;
        }

        #endregion

        #region Parser method

        /// <summary>
        /// Parser for the text lines of the point and calibration lists
        /// </summary>
        /// <param name="sLine">Line to be parsed</param>
        public void LineParser(string sLine)
        {
            // Upper-casing matters for ParseNDimensionUsed, whose switch compares exactly; the
            // marker searches here ignore case anyway.
            sLine = sLine.ToUpper();
            // Markers are tested in this order and only the first one found applies.
            if (sLine.IndexOf(Constants.cs_PointsListStart, 0, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                m_LastPointListUsed = Constants.cs_PointsListStart;
                bool bErr;
                string sPointName = "";
                XYZPoint cPoint = new XYZPoint();
                ParsePoint(sLine, out sPointName, out cPoint, out bErr);
                if (!bErr)
                {
                    ManagePointEntry(sPointName, cPoint);
                }
            }
            else if (sLine.IndexOf(Constants.cs_CalibrationPointList, 0, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                m_LastPointListUsed = Constants.cs_CalibrationPointList;
                // Only the first calibration line after construction, or after a List2/CSet2 pair
                // that left entries, wipes the previous entries.
                if (m_IsRawSPEntry)
                {
                    ClearCalibrationPointList();
                }
                // The error result is not used; a line with too few fields or an unknown point
                // name simply adds nothing.
                bool bErr = ParseCalibrationPointPS(sLine, Priority.T_CEntry_Starting);
            } 
            else if (sLine.IndexOf(Constants.cs_CalibrationPointContinue, 0, StringComparison.OrdinalIgnoreCase) >= 0 && m_LastPointListUsed == Constants.cs_CalibrationPointList)
            {
                // Resetting the marker means only one continuation line completes each starting
                // line; a second one is ignored.
                m_LastPointListUsed = "";
                bool bErr = ParseCalibrationPointPS(sLine, Priority.T_CEntry_Continuing);
            }
            else if (sLine.IndexOf(Constants.cs_PointsListCSet, 0, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                m_LastPointListUsed = Constants.cs_PointsListCSet;
            }
            else if (sLine.IndexOf(Constants.cs_CalibrationPointList2, 0, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                m_LastPointListUsed = Constants.cs_CalibrationPointList2;
            }
            else if (sLine.IndexOf(Constants.cs_CalibrationPointCSet2, 0, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                if (m_LastPointListUsed == Constants.cs_CalibrationPointList2)
                {
                    m_LastPointListUsed = "";
                    // The flag becomes true only when entries already exist, so the next
                    // calibration block replaces them; with none, it stays false.
                    m_IsRawSPEntry = m_IdxCalibrationPointList.Count() > 0;
                }
            }
        }
        #endregion

        #region Parser auxiliary metohods

        /// <summary>
        /// A point with a matching name is updated in place; otherwise a new one is made. In both
        /// cases the object is then appended to m_PointList.
        /// </summary>
        private void ManagePointEntry(String sPointName, XYZPoint pPoint)
        {
            TPointSP cPointSP;
            if (!GetpPoint(sPointName, out cPointSP)) cPointSP = new TPointSP();
            cPointSP.PointName = sPointName;
            cPointSP.Point = pPoint;
            m_PointList.Add(cPointSP);
        }

        /// <summary>
        /// Linear search by exact, case-sensitive name; returns the first match, or false with a
        /// null out value.
        /// </summary>
        private bool GetpPoint(string sPointName, out TPointSP pPoint)
        {
            bool result = false;
            pPoint = null;
            foreach (TPointSP cPoint in m_PointList)
            {
                if (cPoint.PointName == sPointName)
                {
                    pPoint = cPoint;
                    result = true;
                    break;
                }
            }
            return result;
        }

        private bool ParseCalibrationPointPS(string sLine, Priority nEntryType)
        {
            bool result = false;
            string line = sLine;

            string[] sArray = line.Split(Constants.CharComma);
            // Lines with fewer fields than c_minimum_items return true as an error and change
            // nothing.
            if (sArray.Count() >= Constants.c_minimum_items)
            {
                // The name field drops its first character before trimming, the same way
                // ParsePoint reads names.
                string sPointName = sArray[Constants.c_PointName_index].Substring(1).TrimStart().TrimEnd();
                // iIdx grows by c_items_for_point for each point passed before the first match.
                // The point at list position 2 therefore gets c_PointCT_index + 2 *
                // c_items_for_point, and that value is stored as it is.
                int iIdx = Constants.c_PointCT_index;
                foreach (TPointSP pPoint in m_PointList)
                {
                    if (pPoint.PointName == sPointName)
                    {
                        switch (nEntryType)
                        {
                            case Priority.T_CEntry_Starting:
                                {
                                    TIdxCalibrationPoint pCPoint = new TIdxCalibrationPoint();
                                    pCPoint.PointCTIndex = iIdx;
                                    pCPoint.NDimensionUsed = ParseNDimensionUsed(sLine);
                                    m_IdxCalibrationPointList.Add(pCPoint);
                                    break;
                                }
                            case Priority.T_CEntry_Continuing:
                                {
                                    // Completes the most recent entry, which must exist; with an
                                    // empty list this indexer throws.
                                    TIdxCalibrationPoint pCPoint = m_IdxCalibrationPointList[m_IdxCalibrationPointList.Count - 1];
                                    pCPoint.PointRPIndex = iIdx;
                                    XYZPoint cPoint = new XYZPoint();
                                    bool bErr;
                                    // The same line is parsed again as a point to get the local
                                    // coordinates; on a parse error LocalPoint keeps its earlier
                                    // value.
                                    ParsePoint(sLine, out sPointName, out cPoint, out bErr);
                                    if (!bErr) pCPoint.LocalPoint = cPoint;
                                    // Writing the entry back keeps the change even if
                                    // TIdxCalibrationPoint is a value type.
                                    m_IdxCalibrationPointList[m_IdxCalibrationPointList.Count - 1] = pCPoint;
                                    break;
                                }
                        }
                        // Stops at the first point with that name; if none matches, no entry is
                        // added or changed and the method still returns false.
                        break;
                    }
                    iIdx += Constants.c_items_for_point;
                }
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Reads the name and up to three coordinates from a comma-separated line. On any error
        /// sPointName is empty and cPoint is a default XYZPoint.
        /// </summary>
        private void ParsePoint(string sLine, out string sPointName, out XYZPoint cPoint, out bool bErr)
        {
            bErr = false;
            string line = sLine;
            string sName;
            double dX, dY, dZ;
            string[] sArray = line.Split(Constants.CharComma);
            // A coordinate whose tag is not found among the scanned fields keeps
            // c_init_coordinate_value.
            dX = Constants.c_init_coordinate_value;
            dY = Constants.c_init_coordinate_value;
            dZ = Constants.c_init_coordinate_value;
            sPointName = "";
            cPoint = new XYZPoint();
            if (sArray.Count() >= Constants.c_minimum_items)
            {
                sName = sArray[Constants.c_PointName_index].Substring(1).TrimStart().TrimEnd();
                // Scans fields from c_XSPEntry_index to c_last_SPEntry_index in steps of
                // c_items_for_SPEntry. Only c_minimum_items is checked beforehand, so these
                // indices must fall within that count.
                for (int i = Constants.c_XSPEntry_index; i <= Constants.c_last_SPEntry_index; i += Constants.c_items_for_SPEntry)
                {
                    string sLineField = sArray[i].Trim();
                    // A field tagged FMT_X fills dY, and a plain FMT_Y field fills dX, so the tags
                    // map across to the other axis in the XYZPoint.
                    if (sLineField.IndexOf(Constants.FMT_X, 0, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        sLineField = sLineField.Substring(Constants.p_value_index);
                        dY = Common.StringToDouble(sLineField, out bErr);
                    }
                    else if (sLineField.IndexOf(Constants.FMT_Y, 0, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // Only fields that also contain FMT_Y reach the FMT_YW test. It comes
                        // first, so such a field goes to dZ rather than dX.
                        if (sLineField.IndexOf(Constants.FMT_YW, 0, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            sLineField = sLineField.Substring(Constants.p_value_index);
                            dZ = Common.StringToDouble(sLineField, out bErr);
                        } 
                        else
                        {
                            // For this tag the value text starts at p_unit_index, not at
                            // p_value_index as for the others.
                            sLineField = sLineField.Substring(Constants.p_unit_index);
                            dX = Common.StringToDouble(sLineField, out bErr);
                        }
                    }
                    // The first failed conversion stops the scan, and later fields are not read.
                    if (bErr)
                    {
                        break;
                    }
                }

                if (!bErr)
                {
                    sPointName = sName;
                    cPoint = new XYZPoint(dX, dY, dZ);
                }
            }
            else
            {
                bErr = true;
            }
        }

        /// <summary>
        /// Maps the calibration vector code to the dimensions the entry uses. Fewer than
        /// c_minimum_items fields or an unknown code give T_NDU_Undefined.
        /// </summary>
        private TNDimensionUsed ParseNDimensionUsed(string sLine)
        {
            TNDimensionUsed result = TNDimensionUsed.T_NDU_Undefined;
            string line = sLine;
            string[] sArray = line.Split(Constants.CharComma);
            if (sArray.Count() >= Constants.c_minimum_items)
            {
                // The text from p_value_index on is trimmed and then compared exactly against
                // c_PC1C to c_PC4C.
                string sVectorType = sArray[Constants.c_CalibrationVect_index].Substring(Constants.p_value_index).TrimStart().TrimEnd();
                switch (sVectorType)
                {
                    case Constants.c_PC1C:
                        result = TNDimensionUsed.T_NDU_OnlyHoriz;
                        break;
                    case Constants.c_PC2C:
                        result = TNDimensionUsed.T_NDU_OnlyVert;
                        break;
                    case Constants.c_PC3C:
                        result = TNDimensionUsed.T_NDU_Both;
                        break;
                    case Constants.c_PC4C:
                        result = TNDimensionUsed.T_NDU_None;
                        break;
                    default:
                        break;
                }
            }
            return result;
        }
        #endregion
    }

}
