/*
 * Imports a fixed-column text survey file into the open document by reading it line by line and
 * dispatching each line on its first four characters, its record label. The records depend on each
 * other in file order. A header record sets the angle direction and coordinate order for later
 * records. Antenna and target height records set offsets that are subtracted from later station
 * heights. A station record picks the point that later GNSS vectors are added to. Localization
 * pair records fill the document's GPS localization list only after a marker record.
 * CheckLocalization is a separate pre-scan that reports whether the file holds a long enough
 * localization pair record.
 */
using System;
using System.IO;
using Android.Content;

namespace XPAD.ImportExport
{
    /// <summary>
    /// Holds parse state that carries from one record to the next, so one instance should import
    /// one file at a time.
    /// </summary>
    public class TBrimetoDC
    {
        public const string DEFAULT_EXT = ".dc";
        /// <summary>
        /// Pairs of description and pattern separated by '|', listing both lower and upper case
        /// extensions.
        /// </summary>
        public const string DEFAULT_FILTER = "Brimeto DC (*.dc)|*.dc|Brimeto DC (*.dc)|*.DC";

        //private work vars
        private Surveying.CommandLineInvoker aDoc;
        private Context aContext;
        private string sBrimetoDCFile;
        /// <summary>
        /// These three fields start at the constructor values and are changed only when a 63PN
        /// header record is read, so they apply to every record after it.
        /// </summary>
        private MIRITIA.Core.AngleType BrimetoDC_HSystem;
        private MIRITIA.Core.AngleDirection BrimetoDC_HUnit;
        private bool BrimetoDC_ShowNEZ;
        /// <summary>
        /// Set by 82TH records; it is subtracted, together with BrimetoDC_Antenna, from each 11ST
        /// height read after it.
        /// </summary>
        private double BrimetoDC_Baseline;
        /// <summary>
        /// Set by 63HA records; it stays until the next 63HA record and starts at zero.
        /// </summary>
        private double BrimetoDC_Antenna;
        /// <summary>
        /// Station chosen by the last 82SP record; null when that name was not found, in which case
        /// 67GP vectors are dropped.
        /// </summary>
        private XPAD.Survey.TTopoPoint StopPt;
        //update of importing progress
        public event MIRITIA.ImportExport.UpdateProgressProc OnSetProgressBar;

        /// <summary>
        /// Only stores the arguments; the file is not opened until CheckLocalization or Import.
        /// BrimetoDC_HUnit keeps its enum default until a header is read.
        /// </summary>
        public TBrimetoDC(Context context, Surveying.CommandLineInvoker doc, string sNcnFile)
        {
            BrimetoDC_HSystem = (MIRITIA.Core.AngleType)MIRITIA.Core.AngleType.atGrades; //gons
            BrimetoDC_ShowNEZ = false;
            BrimetoDC_Baseline = 0.0;
            BrimetoDC_Antenna = 0.0;
            aDoc = doc;
            aContext = context;
            sBrimetoDCFile = sNcnFile;
            StopPt = null;
        }

        /// <summary>
        /// Returns true as soon as one 63PP line of at least 130 characters is found. It returns
        /// false when the file is missing, has no such line, or fails to read, because read errors
        /// are swallowed. Import accepts 63PP lines from 100 characters, so a pair of 100 to 129
        /// characters is imported but not reported here.
        /// </summary>
        public bool CheckLocalization()
        {
            StreamReader sr = null;
            string sLine, sLabel;
            bool bResult = false;
            if (File.Exists(sBrimetoDCFile))
            {
                try
                {
                    sr = new StreamReader(sBrimetoDCFile);
                    while ((sLine = sr.ReadLine()) != null)
                    {
                        // Lines of four characters or fewer cannot carry a label plus data and are
                        // skipped.
                        if (sLine.Length > 4)
                        {
                            sLabel = sLine.Substring(0, 4);
                            if (sLabel == "63PP")
                            {
                                if (sLine.Length >= 130)
                                {
                                    bResult = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                catch { }
                finally
                {
                    if (sr != null)
                        sr.Close();
                }
            }
            return bResult;
        }
        /// <summary>
        /// Returns true only when the whole file is read without an exception. Points are saved
        /// record by record, so those written before an exception stay in the database even though
        /// the result is false. iAdded counts new points from 11RE and 11ST records only; iIgnored
        /// and iRenamed are set to zero and not changed here.
        /// </summary>
        public bool Import(out int iAdded, out int iIgnored, out int iRenamed)
        {
            StreamReader sr = null;
            bool bResult = false;
            string sLine, oldLabel;
            bool bAskNewReferenceStation = false, bProcessNewReference = false;
            long iCharCounter = 0, iFileSize;
            int iLineCounter = 0;

            iAdded = 0;
            iIgnored = 0;
            iRenamed = 0;

            if (File.Exists(sBrimetoDCFile))
            {
                try
                {
                    sr = new StreamReader(sBrimetoDCFile);
                    iCharCounter = 0;
                    iLineCounter = 0;
                    FileInfo fi = new FileInfo(sBrimetoDCFile);
                    iFileSize = fi.Length;
                    while ((sLine = sr.ReadLine()) != null)
                    {
                        iLineCounter++;
                        // Adds two per line for the line break that ReadLine strips, to estimate
                        // the position in the file. For example, after 200 lines of 48 characters
                        // the estimate is 10000; in a 20000 byte file that reports 50 percent.
                        iCharCounter += sLine.Length + 2;
                        // Progress is raised every 100th line to limit event calls.
                        if (iLineCounter % 100 == 0)
                            if (OnSetProgressBar != null)
                                OnSetProgressBar((int)(100.0 * iCharCounter / iFileSize));
                        if (sLine.Length > 4)
                        {
                            oldLabel = sLine.Substring(0, 4);
                            // When a label matches but the line is too short, control falls
                            // through to the other label checks. The labels differ, so the line
                            // ends up ignored.
                            if (oldLabel == "63PN")
                            {
                                //process header
                                if (sLine.Length >= 25)
                                {
                                    // ProcessHeader reads characters 24, 26 and 129 of the line.
                                    ProcessHeader(sLine, ref BrimetoDC_HSystem, ref BrimetoDC_HUnit, ref BrimetoDC_ShowNEZ);
                                    continue;
                                }
                            }
                            if (oldLabel == "11RE")  //Coordinates of the project reference point
                            {
                                if (sLine.Length >= 77)
                                {
                                    ProcessReferencePoint(sLine, ref iAdded);
                                    continue;
                                }
                            }
                            if (oldLabel == "11ST")  //Geographic coordinates of a station
                            {
                                if (sLine.Length >= 69)
                                {
                                    ProcessStationPoint(sLine, ref iAdded);
                                    continue;
                                }
                            }
                            if (oldLabel == "67GP")  //GNSS vector from the current station
                            {
                                if (sLine.Length >= 70)
                                {
                                    ProcessGpsVector(sLine);
                                    continue;
                                }
                            }
                            if (oldLabel == "82SP")  //Station point
                            {
                                // No length check here; ProcessStopPoint reads the name from
                                // characters 4 to 18.
                                ProcessStopPoint(sLine);
                                continue;
                            }
                            if (oldLabel == "63HA")  //Offset Height or antenna height for a GPS location,used with code 67GP
                            {
                                if (sLine.Length >= 19)
                                {
                                    ProcessAntennaHeight(sLine);
                                    continue;
                                }
                            }
                            if (oldLabel == "82TH")  //Target height
                            {
                                if (sLine.Length >= 34)
                                {
                                    ProcessTargetHeight(sLine);
                                    continue;
                                }
                            }
                            // Pairs are skipped until an 82ET *H=R record has been seen. For
                            // example, with the sequence 82ET*H=R, 63PP, 63PP, 82ET*H=R, 63PP, the
                            // list is cleared at the first and third pair, so it ends holding only
                            // the last set.
                            if (oldLabel == "63PP")  //Localization point pair
                            {
                                if (sLine.Length >= 100)
                                {
                                    if (bAskNewReferenceStation)
                                    {
                                        // Clearing is deferred to the first pair after the marker,
                                        // so a marker followed by no pairs leaves the previous
                                        // list intact.
                                        aDoc.GpsStore.PointList.Initialize();
                                        bProcessNewReference = true;
                                        bAskNewReferenceStation = false;
                                    }
                                    if (!bProcessNewReference)
                                        continue;
                                    ProcessLocalization(sLine);
                                    continue;
                                }
                            }
                            // An 82ET record with any other marker changes nothing, and pair
                            // processing stays on once it has been switched on.
                            if (oldLabel == "82ET")  //starts a new set of localization points
                            {
                                // This reads characters 4 to 7, so a shorter 82ET line is skipped.
                                if (sLine.Length >= 8 && sLine.Substring(4, 4) == "*H=R")
                                {
                                    bAskNewReferenceStation = true;
                                    bProcessNewReference = true;
                                }
                            }
                        }
                    }
                    // Reached only when every line was read without an exception.
                    bResult = true;
                }
                catch
                {
                    bResult = false;
                }
                finally
                {
                    // Sent on every exit path, including failure, so the progress display always
                    // reaches 100.
                    if (OnSetProgressBar != null)
                        OnSetProgressBar(100);
                    if (sr != null)
                        sr.Close();
                }
            }
            return bResult;
        }

        /// <summary>
        /// Character 24 selects the angle system: 0 is grades and 1 is DMS. Character 26 selects
        /// the direction: 0 is north clockwise and 1 is north counterclockwise. Any other digit
        /// leaves the current value unchanged. ShowNEZ is true only when character 129 reads as 1.
        /// </summary>
        private void ProcessHeader(string szLine, ref MIRITIA.Core.AngleType HSystem, ref MIRITIA.Core.AngleDirection HUnit, ref bool ShowNEZ)
        {
            char cH;
            int iH;
            char cC;
            int iC;

            cH = szLine[24];
            iH = MIRITIA.Core.Common.StringToInt((cH).ToString());
            switch (iH)
            {
                case 0:
                    HSystem = (MIRITIA.Core.AngleType)MIRITIA.Core.AngleType.atGrades; //gons
                    break;
                case 1:
                    HSystem = (MIRITIA.Core.AngleType)MIRITIA.Core.AngleType.atDegreeDMS; //dms
                    break;
                //other cases not defined
            }

            cC = szLine[26];
            iC = MIRITIA.Core.Common.StringToInt((cC).ToString());
            switch (iC)
            {
                case 0:
                    HUnit = (MIRITIA.Core.AngleDirection)MIRITIA.Core.AngleDirection.adNorthClockwise;
                    break;
                case 1:
                    HUnit = (MIRITIA.Core.AngleDirection)MIRITIA.Core.AngleDirection.adNorthCounterclockwise;
                    break;
            }
            ShowNEZ = (MIRITIA.Core.Common.StringToInt(szLine[129].ToString()) == 1); // north east
        }
        /// <summary>
        /// Fixed columns: name 4 to 18, two plane coordinates 19 to 33 and 34 to 48, height 49 to
        /// 63, code 64 to 68, type digit 75 and subtype digit 76. The point is created or updated
        /// by name and saved with XYZ data.
        /// </summary>
        private void ProcessReferencePoint(string szLine, ref int added)
        {
            string sPtName;
            double x, y, z;
            bool bOk;
            bool IsNew;
            XPAD.Survey.TTopoPoint aPt;
            int iType;
            int iSubType;
            XPAD.Survey.TPointType PointType;

            sPtName = szLine.Substring(4, 15).TrimStart().TrimEnd().ToUpper();
            bOk = false;
            // When ShowNEZ is set, the first coordinate column is read as Y and the second as X;
            // otherwise the order is reversed.
            if (BrimetoDC_ShowNEZ)
            {
                y = MIRITIA.Core.Maths.StringToDistance(szLine.Substring(19, 15), aDoc.LineStore.DistanceUnits2.DistanceUnit, out bOk);
                x = MIRITIA.Core.Maths.StringToDistance(szLine.Substring(34, 15), aDoc.LineStore.DistanceUnits2.DistanceUnit, out bOk);
            }
            else
            {
                x = MIRITIA.Core.Maths.StringToDistance(szLine.Substring(19, 15), aDoc.LineStore.DistanceUnits2.DistanceUnit, out bOk);
                y = MIRITIA.Core.Maths.StringToDistance(szLine.Substring(34, 15), aDoc.LineStore.DistanceUnits2.DistanceUnit, out bOk);
            }
            z = MIRITIA.Core.Maths.StringToDistance(szLine.Substring(49, 15), aDoc.LineStore.DistanceUnits2.DistanceUnit, out bOk);
            string sPtCode = szLine.Substring(64, 5).TrimEnd();

            //take point type
            PointType = XPAD.Survey.TPointType.ptTopo;
            iType = MIRITIA.Core.Common.StringToInt(szLine.Substring(75, 1));
            // Type digit 0 maps to ptGCP, or to ptGNDControl when the subtype digit is 1. Digits
            // 1, 2 and 3 map to ptGNDControl, and any other value keeps ptTopo.
            switch (iType)
            {
                case 0:
                    PointType = XPAD.Survey.TPointType.ptGCP;
                    iSubType = MIRITIA.Core.Common.StringToInt(szLine.Substring(76, 1));
                    if (iSubType == 1)
                        PointType = XPAD.Survey.TPointType.ptGNDControl;
                    break;
                case 1:
                case 2:
                case 3:
                    PointType = XPAD.Survey.TPointType.ptGNDControl;
                    break;
            }

            //look for point name
            IsNew = false;
            // Names are trimmed and upper-cased before lookup. A matching existing point is
            // overwritten in place, so it is not inserted again or counted as added.
            if (!aDoc.Survey.FindPointByName(sPtName, false, false, out aPt))
            {
                IsNew = true;
                aPt = new XPAD.Survey.TTopoPoint();
            }
            aPt.PointName = sPtName;
            // An empty name field gets the document's next automatic point name.
            if (aPt.PointName.Length == 0)
                aPt.PointName = aDoc.NextPointName();
            aPt.PointPosition.X = x;
            aPt.PointPosition.Y = y;
            aPt.PointPosition.Z = new MIRITIA.Core.XDouble(z, false);
            aPt.PointCode = sPtCode;
            aPt.XYZData = true;
            aPt.PointType = PointType;
            aPt.Save(aDoc.Database);
            if (IsNew)
            {
                // TPointType is tested as bit flags. A new point with the GCP or GNDControl bit
                // goes to DatumPoints, any other to TopoPoints, and each is inserted at the front.
                if (
                          ((int)aPt.PointType &
                          ((int)XPAD.Survey.TPointType.ptGNDControl | (int)XPAD.Survey.TPointType.ptGCP)) != 0
                    )
                    aDoc.Survey.DatumPoints.Insert(0, aPt);
                else
                    aDoc.Survey.TopoPoints.Insert(0, aPt);
                added += 1;
            }
            // Updated for both new and updated points, so the document's counter follows the last
            // imported name.
            aDoc.LineStore.PointCounter.LastPointName = aPt.PointName;
        }
        /// <summary>
        /// Columns match 11RE: name 4 to 18, latitude 19 to 33, longitude 34 to 48, height 49 to 63
        /// and code 64 to 68. The point is stored as a GPS position with XYZData cleared.
        /// </summary>
        private void ProcessStationPoint(string szLine, ref int added)
        {
            string sPtName;
            double dLat, dLon, dHeight;
            bool bOk;
            bool IsNew;
            XPAD.Survey.TTopoPoint aPt;

            bOk = false;
            sPtName = szLine.Substring(4, 15).TrimStart().TrimEnd().ToUpper();
            // Latitude and longitude are always parsed as DMS, using the direction from the last
            // header rather than its angle system.
            dLat = MIRITIA.Core.Maths.StringToAngle(szLine.Substring(19, 15), (MIRITIA.Core.AngleType)MIRITIA.Core.AngleType.atDegreeDMS, BrimetoDC_HUnit, false, out bOk);
            dLon = MIRITIA.Core.Maths.StringToAngle(szLine.Substring(34, 15), (MIRITIA.Core.AngleType)MIRITIA.Core.AngleType.atDegreeDMS, BrimetoDC_HUnit, false, out bOk);
            dHeight = MIRITIA.Core.Maths.StringToDistance(szLine.Substring(49, 15), aDoc.LineStore.DistanceUnits2.DistanceUnit, out bOk);
            // Subtracts the current target and antenna heights. For example, 105.500 with a target
            // height of 2.000 and an antenna height of 1.500 stores 102.000.
            dHeight = dHeight - BrimetoDC_Baseline - BrimetoDC_Antenna;
            string sPtCode = szLine.Substring(64, 5).TrimEnd();
            //look for point name
            IsNew = false;
            if (!aDoc.Survey.FindPointByName(sPtName, false, false, out aPt))
            {
                IsNew = true;
                aPt = new XPAD.Survey.TTopoPoint();
            }
            aPt.PointName = sPtName;
            if (aPt.PointName.Length == 0)
                aPt.PointName = aDoc.NextPointName();
            aPt.PointGPSPosition.Latitude = dLat;
            aPt.PointGPSPosition.Longitude = dLon;
            aPt.PointGPSPosition.Height = dHeight;
            aPt.PointCode = sPtCode;
            aPt.XYZData = false;
            aPt.GPSData = true;
            // An existing point found by name becomes ptTopo and loses its XYZ flag, but it stays
            // in whichever survey list already holds it.
            aPt.PointType = XPAD.Survey.TPointType.ptTopo;
            aPt.Save(aDoc.Database);
            if (IsNew)
            {
                aDoc.Survey.TopoPoints.Insert(0, aPt);
                added += 1;
            }
            aDoc.LineStore.PointCounter.LastPointName = aPt.PointName;
        }
        /// <summary>
        /// Only looks the station up and never creates it. An unknown name clears StopPt, so the
        /// 67GP vectors that follow are ignored until another 82SP record names a known point.
        /// </summary>
        private void ProcessStopPoint(string szLine)
        {
            string sStopName;
            XPAD.Survey.TTopoPoint aPt;

            sStopName = szLine.Substring(4, 15).TrimStart().TrimEnd().ToUpper();
            if (aDoc.Survey.FindPointByName(sStopName, false, false, out aPt))
            {
                StopPt = aPt;
                return;
            }
            StopPt = null;
        }
        /// <summary>
        /// Reads a baseline in the file's distance unit from columns 19 to 63 and adds it to the
        /// station's geographic position converted to ECEF. The sum is converted back to latitude,
        /// longitude and height for the target point. The height offsets are not applied here, and
        /// new points are not counted in iAdded.
        /// </summary>
        private void ProcessGpsVector(string szLine)
        {
            double dx, dy, dz;
            XPAD.Survey.TTopoPoint aTopoPt;
            MIRITIA.Core.TGPSPositionECEF aECEF;
            bool bNewPoint;
            string sPointName;
            string sPtCode;
            bool bOk = false;

            sPointName = szLine.Substring(4, 15).TrimStart().TrimEnd().ToUpper();
            dx = MIRITIA.Core.Maths.StringToDistance(szLine.Substring(19, 15), aDoc.LineStore.DistanceUnits2.DistanceUnit, out bOk);
            dy = MIRITIA.Core.Maths.StringToDistance(szLine.Substring(34, 15), aDoc.LineStore.DistanceUnits2.DistanceUnit, out bOk);
            dz = MIRITIA.Core.Maths.StringToDistance(szLine.Substring(49, 15), aDoc.LineStore.DistanceUnits2.DistanceUnit, out bOk);
            sPtCode = szLine.Substring(64, 5).TrimEnd();

            if (StopPt != null)
            {
                //add the vector to the station position in ECEF and convert back to LLH
                aECEF = MIRITIA.Core.MathsTopo.LLH2ECEF(StopPt.PointGPSPosition);

                // Adds the components in the Earth-centred frame. Adding them to latitude and
                // longitude would mix units.
                aECEF.X += dx;
                aECEF.Y += dy;
                aECEF.Z += dz;

                bNewPoint = false;

                if (!aDoc.Survey.FindPointByName(sPointName, false, false, out aTopoPt))
                {
                    bNewPoint = true;
                    aTopoPt = new XPAD.Survey.TTopoPoint();
                }

                aTopoPt.PointName = sPointName;
                if (aTopoPt.PointName.Length == 0)
                    aTopoPt.PointName = aDoc.NextPointName();
                aTopoPt.PointGPSPosition = MIRITIA.Core.MathsTopo.ECEF2LLH(aECEF);
                aTopoPt.PointCode = sPtCode;
                aTopoPt.XYZData = false;
                aTopoPt.GPSData = true;
                aTopoPt.PointType = XPAD.Survey.TPointType.ptTopo;
                aTopoPt.Save(aDoc.Database);
                if (bNewPoint)
                {
                    aDoc.Survey.TopoPoints.Insert(0, aTopoPt);
                }

                aDoc.LineStore.PointCounter.LastPointName = aTopoPt.PointName;
            }
        }
        /// <summary>
        /// Value comes from characters 4 to 18 and replaces the previous antenna height.
        /// </summary>
        private void ProcessAntennaHeight(string szLine)
        {
            bool bOk = false;
            string sValue = szLine.Substring(4, 15).Trim().ToUpper();
            BrimetoDC_Antenna = MIRITIA.Core.Maths.StringToDistance(sValue, aDoc.LineStore.DistanceUnits2.DistanceUnit, out bOk);
        }
        /// <summary>
        /// Value comes from characters 19 to 33 and replaces the previous target height.
        /// </summary>
        private void ProcessTargetHeight(string szLine)
        {
            bool bOk = false;
            string sValue = szLine.Substring(19, 15).Trim().ToUpper();
            BrimetoDC_Baseline = MIRITIA.Core.Maths.StringToDistance(sValue, aDoc.LineStore.DistanceUnits2.DistanceUnit, out bOk);
        }
        /// <summary>
        /// GPS point name is read from characters 4 to 18, grid point name from 19 to 33, and a
        /// status digit from character 34. A pair is added only when the GPS point exists with GPS
        /// data and the grid point exists with XYZ data; any other line adds nothing.
        /// </summary>
        private void ProcessLocalization(string szLine)
        {
            string sGpsName = szLine.Substring(4, 15).Trim().ToUpper();
            string sGridName = szLine.Substring(19, 15).Trim().ToUpper();
            XPAD.Survey.TTopoPoint aGpsPt, aGridPt;
            bool bGpsFound = aDoc.Survey.FindPointByName(sGpsName, false, false, out aGpsPt);
            bool bGridFound = aDoc.Survey.FindPointByName(sGridName, false, false, out aGridPt);

            if (bGpsFound)
            {
                if (aGpsPt.GPSData)
                {
                    if (bGridFound)
                    {
                        if (aGridPt.XYZData)
                        {
                            Surveying.LocationRecord aPair = aDoc.GpsStore.PointList.AddPoint();
                            aPair.Name = sGpsName;
                            aPair.GpsPosition = aGpsPt.PointGPSPosition;
                            aPair.Address = sGridName;
                            aPair.CartesianPosition = aGridPt.PointPosition;
                            // Status digit 1 means valid and active, 2 valid and inactive, 3
                            // invalid and active; any other character means neither.
                            if (szLine[34] == '1')
                            {
                                aPair.IsValid = true;
                                aPair.IsActive = true;
                            }
                            else if (szLine[34] == '2')
                            {
                                aPair.IsValid = true;
                                aPair.IsActive = false;
                            }
                            else if (szLine[34] == '3')
                            {
                                aPair.IsValid = false;
                                aPair.IsActive = true;
                            }
                            else
                            {
                                aPair.IsValid = false;
                                aPair.IsActive = false;
                            }
                            // Fixes the horizontal mode to similarity and the vertical mode to an
                            // inclined plane, replacing any earlier setting.
                            aDoc.GpsStore.SurveyMode = XPAD.CoordSystems.LocalizationHorizMode.Similarity;
                            aDoc.GpsStore.ProjectionKind = XPAD.CoordSystems.LocalizationVertMode.InclinedPlane;
                            aDoc.GpsStore.PointList.IsModified = true;
                            aDoc.GpsStore.PointList.IsComputed = false;
                            // Recomputes after each added pair, so after the last pair the result
                            // uses every pair in the current set.
                            aDoc.GpsStore.DoSurvey(aDoc.Database);
                        }
                    }
                }
            }
        }
    }
}
