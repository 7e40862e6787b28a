/*
 * Gives outside callers access to the survey document's fieldbook entries through flat
 * out-parameter methods, with one exporter for each kind of entry: GPS points, GPS
 * distance-distance and alignment-offset measures, GPS receiver data, TPS measures, TPS setups and
 * TPS monitoring sessions. Each exporter takes an index into Fieldbook and first sets every output
 * to a neutral default. It then checks the index range, setting bError when the index falls
 * outside it, and fills the outputs only when the entry at that index has the expected type.
 * Deleted entries are flagged through bDeleted where that output exists, but their data is not
 * copied. External_FindMeasureByID passes an ID through to FindMeasureByID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using MIRITIA.Instruments.GPS;
using MIRITIA.Collaborative;
using Surveying;

namespace XPAD.Survey
{
    #region "External functions"

    public partial class SurveyDocument
    {

        /// <summary>
        /// Returns FindMeasureByID's result unchanged, so any value meaning "not found" is whatever
        /// that method uses.
        /// </summary>
        public int External_FindMeasureByID(UInt32 iID)
        {
            return FindMeasureByID(iID);
        }

        // Exports data from a GPS measure

        public void External_ExportMeasBookGPS(int MeasIdx,
            out UInt32 iPointID, out string sPointName, out string sPointNameref,
            out string sPointCode, out string sPointDesc, out string sStationName,
            out XYZPoint BasePos, out GPSPosition BaseGPSPos, out XYZPoint PointPos,
            out GPSPosition PointGPSPos, out Double dBaseAntennaHeight, out Double dRoverAntennaHeight,
            out Double dHRMS, out Double dVRMS, out Double dPDOP, out Double dGDOP,
            out Double dVDOP, out Double dHDOP, out Int16 iQuality, out string sQuality,
            out Double dCovXX, out Double dCovXY, out Double dCovXZ, out Double dCovYY,

            out Double dCovYZ, out Double dCovZZ, out int iGPSSat, out int iGLSSat,
            out int iGALSat, out int iSBASSat, out int iBDUSat, out int iEpochs,
            out bool bError, out bool bDeleted, out DateTime dtaMeas,
            out DateTime dtaUTCBegin, out DateTime dtaUTCEnd,
            out float XRMS, out float YRMS, out float dTilt
            )
        {
            // C# requires every out parameter to be assigned on every return path, so all outputs
            // get defaults up front. These defaults are what the caller sees after a bad index, a
            // non-GPS entry or a deleted entry. The three dates default to the current local time,
            // not to a fixed value.
            iPointID = 0;
            sPointName = "";
            sPointCode = "";
            sStationName = "";
            sPointNameref = "";
            sPointDesc = "";
            iQuality = 0;
            sQuality = "";
            BasePos = new XYZPoint();
            BaseGPSPos = new GPSPosition();
            PointPos = new XYZPoint();
            PointGPSPos = new GPSPosition();
            dPDOP = 0.0;
            dGDOP = 0.0;
            dVDOP = 0.0;
            dHDOP = 0.0;
            dCovXX = 0.0;
            dCovXY = 0.0;
            dCovXZ = 0.0;
            dCovYY = 0.0;
            dCovYZ = 0.0;
            dCovZZ = 0.0;
            dtaMeas = DateTime.Now;
            dtaUTCBegin = DateTime.Now;
            dtaUTCEnd = DateTime.Now;
            dHRMS = 0.0;
            dVRMS = 0.0;
            dBaseAntennaHeight = 0.0;
            dRoverAntennaHeight = 0.0;
            bError = false;
            bDeleted = false;
            iGPSSat = 0;
            iGLSSat = 0;
            iGALSat = 0;
            iSBASSat = 0;
            iBDUSat = 0;
            iBDUSat = 0;
            iEpochs = 0;
            XRMS = 0;
            YRMS = 0;
            dTilt = 0;

            // Stays null when the index is rejected, which keeps the copy below from running.
            CadEntity m = null;

            // Valid indices run from 0 to Fieldbook.Count - 1. With 5 entries, for example, -1 and
            // 5 both set bError, while 4 reads the last entry.
            if (MeasIdx >= 0)
            {
                if (MeasIdx < Fieldbook.Count)
                {
                    m = Fieldbook[MeasIdx];
                }
                else
                    bError = true;
            }
            else
                bError = true;

            if (!bError)
            {
                if (m != null)
                {
                    // An entry of any other type is not treated as an error: bError stays false
                    // and every output keeps its default.
                    if (m is FieldbookMeasureGPS)
                    {
                        FieldbookMeasureGPS f = (FieldbookMeasureGPS) m;
                        // The deleted flag is reported even for a deleted entry, but the copy
                        // below is skipped, so a deleted measure comes back flagged with default
                        // values.
                        bDeleted = f.Deleted;
                        if (!f.Deleted)
                        {
                            iPointID = f.PointID;
                            // Both the station name and the reference name come from the base
                            // receiver's name.
                            sStationName = f.BaseName;
                            sPointNameref = f.BaseName;

                            // Base and rover positions are each exported twice, as an XYZPoint and
                            // as a GPSPosition, so the caller can use either form.
                            BasePos = f.BasePos;
                            BaseGPSPos = f.BaseGPSPos;
                            sPointName = f.PointName;
                            sPointCode = f.PointCode;
                            sPointDesc = f.PointDesc;
                            PointPos = f.PointPos;
                            PointGPSPos = f.PointGPSPos;
                            dtaMeas = f.RecordDateTime;
                            dBaseAntennaHeight = f.BaseAntennaHeight;
                            dRoverAntennaHeight = f.RoverAntennaHeight;

                            dtaUTCBegin = f.UTCDateTimeBegin;
                            dtaUTCEnd = f.UTCDateTimeEnd;

                            dVDOP = f.VDOP;
                            dHDOP = f.HDOP;
                            dPDOP = f.PDOP;
                            dGDOP = f.GDOP;
                            dCovXX = f.CovXX;
                            dCovXY = f.CovXY;
                            dCovXZ = f.CovXZ;
                            dCovYY = f.CovYY;
                            dCovYZ = f.CovYZ;
                            dCovZZ = f.CovZZ;

                            iGPSSat = f.SatCountGPS;
                            iGLSSat = f.SatCountGLS;
                            iBDUSat = f.SatCountBDU;
                            iGALSat = f.SatCountGAL;

                            // Fix quality goes out in two forms: its numeric value narrowed to
                            // Int16, and readable text from GPS_Data.GetFixQualityText for the
                            // same value.
                            iQuality = (Int16) f.Quality;
                            sQuality = GPS_Data.GetFixQualityText(f.Quality);
                            iEpochs = f.EpochsCount;
                            dHRMS = f.HRMS;
                            dVRMS = f.VRMS;

                            XRMS = f.XRMS;
                            YRMS = f.YRMS;

                            dTilt = f.AntennaTilt;
                        }
                    }
                }
            }
        }

        // Reads GPS distance to distance

        public void External_ExportMeasBookGPSDistDist(int MeasIdx,
            out string sPointName, out string sPoint1Name, out string sPoint2Name,
            out XYZPoint Point1Pos, out XYZPoint Point2Pos,
            out Double HDistFromPoint1, out Double HDistFromPoint2,
            out XDouble VDistFromPoint1, out XDouble VDistFromPoint2, out Double Sq,
            out bool bError, out bool bDeleted, out DateTime dtaMeas)
        {
            // Same default-first pattern as the GPS exporter, so a rejected index, a wrong entry
            // type or a deleted entry all return these values.
            bError = false;
            sPointName = "";
            sPoint1Name = "";
            sPoint2Name = "";
            Point1Pos = new XYZPoint();
            Point2Pos = new XYZPoint();
            HDistFromPoint1 = 0.0;
            HDistFromPoint2 = 0.0;
            VDistFromPoint1 = new XDouble();
            VDistFromPoint2 = new XDouble();
            Sq = 0.0;
            dtaMeas = DateTime.Now;
            bDeleted = false;

            CadEntity m = null;

            // Same range rule as above: only 0 through Fieldbook.Count - 1 selects an entry,
            // anything else sets bError.
            if (MeasIdx >= 0)
            {
                if (MeasIdx < Fieldbook.Count)
                {
                    m = Fieldbook[MeasIdx];
                }
                else
                    bError = true;
            }
            else
                bError = true;

            if (!bError)
            {
                if (m != null)
                {
                    // Only distance-distance GPS entries are read here; any other type leaves the
                    // defaults in place with bError false.
                    if (m is FieldbookMeasureGPSDistDist)
                    {
                        FieldbookMeasureGPSDistDist f = (FieldbookMeasureGPSDistDist) m;
                        bDeleted = f.Deleted;
                        if (!f.Deleted)
                        {
                            sPointName = f.PointName;
                            sPoint1Name = f.Point1Name;
                            sPoint2Name = f.Point2Name;
                            Point1Pos = f.Point1Pos;
                            Point2Pos = f.Point2Pos;
                            HDistFromPoint1 = f.HorizDistanceFrom1;
                            HDistFromPoint2 = f.HorizDistanceFrom2;
                            VDistFromPoint1 = f.VertDistanceFrom1;
                            VDistFromPoint2 = f.VertDistanceFrom2;

                            // The three coordinate outputs of XY2DistSq go into throwaway locals
                            // and only Sq is exported. Sq is computed from the plan X and Y of the
                            // two reference points and of the measured point, so heights play no
                            // part.
                            double X = 0.0, Y = 0.0, Z = 0.0;

                            bool bRes = Maths.XY2DistSq(f.Point1Pos.X, f.Point1Pos.Y,
                                f.Point2Pos.X, f.Point2Pos.Y, f.PointPos.X, f.PointPos.Y, out X, out Y, out Z, out Sq);

                            // The record time is read last, after the geometry call, and replaces
                            // the DateTime.Now default.
                            dtaMeas = f.RecordDateTime;
                        }
                    }
                }
            }
        }

        // Reads GPS alignment with offset

        public void External_ExportMeasBookGPSAlignOff(int MeasIdx,
            out string sPointName, out string sPoint1Name, out string sPoint2Name,
            out Double Distance, out Double HorizOffset, out Double Sq, out XDouble VertOffset,
            out bool bError, out bool bDeleted, out DateTime dtaMeas)
        {
            // Defaults come first, as in the other exporters; VertOffset starts as a new XDouble,
            // not a plain zero.
            bError = false;
            sPointName = "";
            sPoint1Name = "";
            sPoint2Name = "";
            Distance = 0.0;
            HorizOffset = 0.0;
            VertOffset = new XDouble();
            Sq = 0.0;
            dtaMeas = DateTime.Now;
            bDeleted = false;

            CadEntity m = null;

            if (MeasIdx >= 0)
            {
                if (MeasIdx < Fieldbook.Count)
                {
                    m = Fieldbook[MeasIdx];
                }
                else
                    bError = true;
            }
            else
                bError = true;

            if (!bError)
            {
                if (m != null)
                {
                    // Only alignment-offset GPS entries are read; other types leave bError false
                    // and the outputs at their defaults.
                    if (m is FieldbookMeasureGPSAlignOffset)
                    {
                        FieldbookMeasureGPSAlignOffset f = (FieldbookMeasureGPSAlignOffset) m;
                        bDeleted = f.Deleted;
                        if (!f.Deleted)
                        {
                            sPointName = f.PointName;
                            sPoint1Name = f.Point1Name;
                            sPoint2Name = f.Point2Name;
                            Distance = f.Distance;
                            HorizOffset = f.HorizOffset;
                            VertOffset = f.VertOffset;

                            // As in the distance-distance exporter, Sq is derived from the plan
                            // coordinates of the two reference points and the measured point, and
                            // the X, Y, Z results are discarded.
                            double X = 0.0, Y = 0.0, Z = 0.0;

                            bool bRes = Maths.XY2DistSq(f.Point1Pos.X, f.Point1Pos.Y,
                                f.Point2Pos.X, f.Point2Pos.Y, f.PointPos.X, f.PointPos.Y, out X, out Y, out Z, out Sq);

                            dtaMeas = f.RecordDateTime;
                        }
                    }
                }
            }
        }

        // Exports the receiver data of a GPS measure

        public void External_ExportMeasBookGPSExtraData(int MeasIdx,
            out UInt32 iPointID, out int iGPSModelID, out string sGPSName,
            out string sGPSL1, out string sGPSL2)
        {
            // This exporter has no bError or bDeleted output. To the caller, a bad index, a wrong
            // entry type and a deleted entry therefore look alike: point ID 0, model ID 0 and
            // empty strings.
            iGPSModelID = 0;
            sGPSName = "";
            sGPSL1 = "";
            sGPSL2 = "";
            iPointID = 0;

            bool bError = false;

            CadEntity m = null;

            if (MeasIdx >= 0)
            {
                if (MeasIdx < Fieldbook.Count)
                {
                    m = Fieldbook[MeasIdx];
                }
                else
                    bError = true;
            }
            else
                bError = true;

            if (!bError)
            {
                if (m != null)
                {
                    if (m is FieldbookMeasureGPS)
                    {
                        FieldbookMeasureGPS f = (FieldbookMeasureGPS) m;
                        if (!f.Deleted)
                        {
                            iPointID = f.PointID;
                            iGPSModelID = f.GPSModelID;
                            string BrandName, ModelName;
                            // The receiver model ID is resolved through the instrument profiles
                            // into a brand and a model joined by one space; brand "A" and model
                            // "B", for example, give "A B".
                            XPAD.Instruments.InstrumentsProfiles.GetBrandAndModel(iGPSModelID, out BrandName, out ModelName);
                            sGPSName = BrandName + " " + ModelName;
                            // The same model ID then supplies the two antenna offset strings, one
                            // for L1 and one for L2.
                            XPAD.Instruments.InstrumentsProfiles.GetAntennaOffsetParams(iGPSModelID, out sGPSL1, out sGPSL2);
                            iPointID = f.PointID;
                        }
                    }
                }
            }
        }

        // Exports data from a TPS measure

        public void External_ExportMeasBookTPS(int MeasIdx, bool bAdjustMeasureOffset,
            out UInt32 iPointID, out UInt32 iStationID, out string sPointName,
            out string sPointCode, out string sStationName, out string sPointDesc,
            out Double dHA, out Double dVA, out XDouble dSD,
            out Double dHP, out Double dIH, out Double dHACorr,
            out Double dPK, out bool bError, out bool bDeleted, out DateTime dtaMeas,
            out XYZPoint StationPos, out XYZPoint PointPos, out string sTargetType,
            out string sMeasureType, out string sAimMode, out Double dPPM,
            out Double dOffsetDistance, out Double dOffsetVertical, out Double dOffsetOffset)
        {
            // Defaults for every output; the offset outputs keep these zeros unless the offset
            // branch further down fills them.
            iPointID = 0;
            iStationID = 0;
            sPointName = "";
            sPointCode = "";
            sStationName = "";
            sPointDesc = "";
            sTargetType = "";
            sMeasureType = "";
            sAimMode = "";
            dHA = 0.0;
            dHACorr = 0.0;
            dVA = 0.0;
            dHP = 0.0;
            dIH = 0.0;
            dPK = 0.0;
            dtaMeas = DateTime.Now;
            dSD = new XDouble();
            dPPM = 0.0;
            bError = false;
            bDeleted = false;
            StationPos = new XYZPoint();
            PointPos = new XYZPoint();
            dOffsetDistance = 0.0;
            dOffsetVertical = 0.0;
            dOffsetOffset = 0.0;

            CadEntity m = null;

            // Same index rule as the other exporters: a negative index or one at or past
            // Fieldbook.Count sets bError and nothing is read.
            if (MeasIdx >= 0)
            {
                if (MeasIdx < Fieldbook.Count)
                {
                    m = Fieldbook[MeasIdx];
                }
                else
                    bError = true;
            }
            else
                bError = true;

            if (!bError)
            {
                if (m != null)
                {
                    if (m is FieldbookMeasureTPS)
                    {
                        FieldbookMeasureTPS f = (FieldbookMeasureTPS) m;
                        bDeleted = f.Deleted;
                        if (!f.Deleted)
                        {
                            iPointID = f.PointID;
                            // The station ID is the measure entity's own Id, read directly from
                            // the measure rather than looked up from a separate setup.
                            iStationID = f.Id;
                            sStationName = f.StationName;
                            sPointName = f.PointName;
                            sPointCode = f.PointCode;
                            sPointDesc = f.PointDesc;
                            // When the measure was taken in any offset mode, or the caller asks
                            // for adjustment, CalcNewMeasureFromOffset supplies the angles, slope
                            // distance and prism height. Otherwise the stored values are used.
                            // Both paths give angles in radians, which are converted just below.
                            if ((f.MeasureMode != TPSMeasureMode.tmmNone) || bAdjustMeasureOffset)
                                f.CalcNewMeasureFromOffset(out dHA, out dVA, out dSD, out dHP);
                            else
                            {
                                dHA = f.HorizAngle;
                                dVA = f.VertAngle;
                                dSD = f.SlopeDist;
                                dHP = f.PrismHeight;
                            }

                            // Angles leave in grads, at 400 per full circle, so a vertical angle
                            // of π/2 radians is exported as 100.
                            dHA = Maths.RadiansToGrads(dHA);
                            dVA = Maths.RadiansToGrads(dVA);

                            dIH = f.InstrumentHeight;
                            dtaMeas = f.RecordDateTime;

                            // The azimuth correction gets the same radians-to-grads conversion, so
                            // all three exported angles share one unit.
                            dHACorr = Maths.RadiansToGrads(f.AzimutCorr);
                            dPK = f.PrismConstant;
                            StationPos = f.StationPos;
                            PointPos = f.PointPos;
                            dPPM = f.PPM;

                            // The offset components are exported only when the caller did not ask
                            // for adjustment and the mode is OffsetDistance. With adjustment on,
                            // the values above come from CalcNewMeasureFromOffset and these three
                            // stay 0. Any other offset mode also leaves them 0.
                            if (!bAdjustMeasureOffset)
                            {
                                if (f.MeasureMode == TPSMeasureMode.OffsetDistance)
                                {
                                    dOffsetDistance = f.OffsetDistance;
                                    dOffsetVertical = f.OffsetVertical;
                                    dOffsetOffset = f.OffsetOffset;
                                }
                            }

                            sTargetType = f.GetTargetType(true);
                            sMeasureType = f.GetMeasureType();

                            // The aim-mode text depends on both the reflector type and the prism
                            // aim mode, not on the aim mode alone.
                            sAimMode = TPSUtilities.GetPrismAimModeDesc(f.ReflectorType, f.PrismAimMode);
                        }
                    }
                }
            }
        }

        // Attempts to read TPS setup from a document

        public void External_ExportMeasBookTPSSetup(int MeasIdx, out int mode,
            out UInt32 iStationID, out string sStationName, out string sBSPointName,
            out XYZPoint StationPos, out Double dIH, out DateTime dtaMeas,
            out List<UInt32> lstIDs, out bool bError)
        {
            // bError is not set here. Each branch of the index check below assigns it, which meets
            // the out-parameter rule on every path.
            iStationID = 0;
            sStationName = "";
            sBSPointName = "";
            StationPos = new XYZPoint();
            dIH = 0.0;
            dtaMeas = DateTime.Now;
            mode = (int)XPAD.Document.TPSSetupMode.None;
            // lstIDs stays null unless a setup entry is found, so callers must handle a null list.
            lstIDs = null;

            CadEntity m = null;

            if (MeasIdx >= 0)
            {
                if (MeasIdx < Fieldbook.Count)
                {
                    m = Fieldbook[MeasIdx];
                    bError = false;
                }
                else
                    bError = true;
            }
            else
                bError = true;

            // Setup entries have no deleted check and no bDeleted output, so a setup is exported
            // whenever the index is valid and the entry is a FieldbookTPSSetup.
            if ((!bError) && (m != null))
            {
                if (m is FieldbookTPSSetup)
                {
                    FieldbookTPSSetup f = (FieldbookTPSSetup) m;
                    iStationID = f.Id;
                    sStationName = f.StationName;
                    StationPos = f.StationPos;
                    dIH = f.InstrumHeight;
                    dtaMeas = f.RecordDateTime;
                    sBSPointName = f.BSPointName;
                    // The setup type is handed out as its integer value; the None value set above
                    // remains for any entry that is not a setup.
                    mode = (int)f.SetupType;
                    lstIDs = f.Measures;
                }
            }
        }

        // Attempts to export a monitoring session from the survey document

        public void External_ExportMeasBookMonitorTPSSession(int MeasIdx,
            out int sessionID, out DateTime dtaSession, out bool sessionData,
            out UInt32 pointID, out XYZPoint PointPos, out bool bError, out bool bDeleted)
        {
            // Defaults first again; pointID 0 and sessionID 0 are what the caller gets for
            // anything other than a live monitoring entry.
            dtaSession = DateTime.Now;
            bError = false;
            bDeleted = false;
            PointPos = new XYZPoint();
            sessionID = 0;
            pointID = 0;
            sessionData = false;

            CadEntity m = null;

            // Same index range check: only 0 through Fieldbook.Count - 1 selects an entry.
            if (MeasIdx >= 0)
            {
                if (MeasIdx < Fieldbook.Count)
                {
                    m = Fieldbook[MeasIdx];
                }
                else
                    bError = true;
            }
            else
                bError = true;

            if ((!bError) && (m != null))
            {
                if (m is FieldbookMeasureMonitorTPS)
                {
                    FieldbookMeasureMonitorTPS f = (FieldbookMeasureMonitorTPS) m;
                    // As with the other measures, a deleted session reports bDeleted but keeps the
                    // default values.
                    bDeleted = f.Deleted;
                    if (!f.Deleted)
                    {
                        dtaSession = f.RecordDateTime;
                        pointID = f.PointID;
                        PointPos = f.PointPos;
                        sessionID = f.IDSession;
                        // sessionData carries the entry's IsCalculate flag unchanged.
                        sessionData = f.IsCalculate;
                    }
                }
            }
        }
    }

    #endregion
}
