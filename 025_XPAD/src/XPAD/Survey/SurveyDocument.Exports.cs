/*
 * Copies fieldbook measurements, notes, echo-sounder lines, stakeout report rows and parcels into
 * plain out parameters for callers outside the survey model. The per-index exporters first give
 * every out parameter a default. They then look up an entity by position and overwrite the
 * defaults only when the index is in range and the entity has the expected concrete type.
 * Measurement exporters also skip entries flagged deleted. A caller normally asks for a count, or
 * for the fieldbook indexes from External_GetPointMeasures, and then calls an exporter once for
 * each index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using MIRITIA.Core;
using MIRITIA.Instruments.TPS;
using Surveying;

namespace XPAD.Survey
{
    public partial class SurveyDocument : CadRecord
    {

        #region "Exports"
        
        /// <summary>
        /// Exports one TPS measurement at fieldbook position MeasIdx. Angle outputs pass through
        /// Maths.RadiansToGrads, while distances, heights and positions are copied unchanged.
        /// </summary>
        public void External_ExportMeasBookMonitorTPS(	int MeasIdx,

            out uint pointID, 
            out string sPointName ,
            out string sPointCode,
            out string sStationName,
            out string sPointDesc,
			out double dHA, 
			out double dVA, 
			out XDouble dSD, 
			out double dHP, 
			out double dIH, 
			out double dHACorr, 
			out double dPK, 
			out bool bError, 
			out bool bDeleted,
			out DateTime dtaMeas, 
			out XYZPoint StationPos, 
			out XYZPoint PointPos, 
			out short mode, 
			out double dHAF1, 
			out double dVAF1, 
			out double dSDF1, 
			out double dHAF2, 
			out double dVAF2, 
			out double dSDF2,
			out int sessionID, 
			out double deltaX, 
			out double deltaY, 
			out double deltaZ,
            out string sTargetType,
            out string sMeasureType,
            out string sAimMode, 
            out double dPPM)
		{		
			// Every out parameter gets a value here, as C# requires before return. bError becomes
			// true only for an out-of-range index. A wrong-type or deleted entry returns these
			// defaults with bError still false.
			pointID = 0;
			sPointName = "";
            sPointCode = "";
            sStationName = "";
            sPointDesc = "";
			dHA = 0;
			dHACorr = 0;
			dVA = 0;
            dHP = 0;
			dIH = 0;
			dPK = 0;
			// The default timestamp is the current time rather than a fixed sentinel, so it cannot
			// by itself mark a missing record.
			dtaMeas = DateTime.Now;
			dSD = default(MIRITIA.Core.XDouble);
			
			mode = 0;
			
			dHAF1 = 0;
			dVAF1 = 0;
			dSDF1 = 0;
	
			dHAF2 = 0;
			dVAF2 = 0;
			dSDF2 = 0;

			sessionID = 0;

			deltaX = 0;
			deltaY = 0;
			deltaZ = 0;
			bError = false;
			bDeleted = false;
			StationPos = default(MIRITIA.Core.XYZPoint);
			PointPos = default(MIRITIA.Core.XYZPoint);		
			sTargetType = "";
			sMeasureType = "";
			sAimMode = "";
			dPPM=0;
			
			CadEntity mb=null;
			if (MeasIdx>=0 &&  MeasIdx< Fieldbook.Count) mb =Fieldbook[MeasIdx]; else bError=true;
			if (!bError && mb != null)
			{
				if (mb is FieldbookMeasureTPS)
				{
					FieldbookMeasureTPS m_mea = (FieldbookMeasureTPS)mb;
					
					// bDeleted is reported even for deleted entries, whose other fields then keep
					// their defaults.
					bDeleted = m_mea.Deleted;
				
					if (m_mea.Deleted == false)
					{
						
						pointID = m_mea.PointID;
						
						sStationName = m_mea.StationName;
						sPointName=m_mea.PointName;
                        sPointCode = m_mea.PointCode;
						sPointDesc = m_mea.PointDesc;
						
						// Angles, slope distance and the fourth value come from
						// CalcNewMeasureFromOffset rather than straight from the stored fields,
						// and both angles are then converted.
						m_mea.CalcNewMeasureFromOffset(out dHA, out dVA, out dSD, out dHP);
						dHA = Maths.RadiansToGrads(dHA);
						dVA = Maths.RadiansToGrads(dVA);
						dIH = m_mea.InstrumentHeight;

						dtaMeas = m_mea.RecordDateTime;
						dHACorr = Maths.RadiansToGrads(m_mea.AzimutCorr);
						dPK = m_mea.PrismConstant;

						StationPos = m_mea.StationPos;
						PointPos = m_mea.PointPos;
						mode = (short)m_mea.MeasureMode;
						// The F1/F2 fields are filled only in MeasureOffset mode. In any other
						// mode they stay zero.
						if ((int)m_mea.MeasureMode == (int)TPSMeasureMode.MeasureOffset)
						{
							dHAF1 = Maths.RadiansToGrads(m_mea.OffsetDistance);
							dVAF1 = Maths.RadiansToGrads(m_mea.OffsetOffset);
							dSDF1 = m_mea.OffsetVertical;

							dHAF2 = Maths.RadiansToGrads(m_mea.HorizAngle2);
							dVAF2 = Maths.RadiansToGrads(m_mea.VertAngle2);
							dSDF2 = m_mea.SlopeDist2;
						}

						// The session number is parsed from the point code text.
						sessionID = Common.StringToInt(m_mea.PointCode);

						TTopoPoint p;
						// Only the returned point p is used below. When no stored point matches,
						// all three deltas stay zero.
						int res = FindPointByID(m_mea.PointID, out p);
						if (p != null)
						{
							// Delta is stored coordinate minus measured coordinate. For example, a
							// stored X of 1000.50 and a measured X of 1000.45 give deltaX = 0.05.
							deltaX = p.PointPosition.X - m_mea.PointPos.X;
							deltaY = p.PointPosition.Y - m_mea.PointPos.Y;
							// deltaZ is computed only when the stored point has a height, and
							// otherwise stays zero.
							if (p.PointPosition.Z.IsValue)
							{
								deltaZ = p.PointPosition.Z.Value - m_mea.PointPos.Z.Value;
							}					
						}
						
						dPPM = m_mea.PPM;

		                sTargetType = m_mea.GetTargetType(true);			     
		                sMeasureType = m_mea.GetMeasureType();
		                sAimMode = TPSUtilities.GetPrismAimModeDesc(m_mea.ReflectorType, m_mea.PrismAimMode);	            
					}
				}
			}
		}

		/// <summary>
		/// Exports one GPS measurement tied to two reference points A and B. Two fieldbook types
		/// are handled, and the distance and height outputs mean different things for each (see the
		/// branches below).
		/// </summary>
		public void External_ExportMeasBookHIDE(int MeasIdx, 
			out string sPointName, 
			out XYZPoint PointPos, 
			out GPSPosition PointGPSPos, 
			out uint iIDPointA, 
			out uint iIDPointB, 
			out string sPointA, 
			out string sPointB, 
			out int iPosToLineAB, 
			out double dDistFromA, 
			out double dDistFromB, 
			out double dHeightDiffFromA, 
			out double dHeightDiffFromB, 
			out DateTime dtaMeas,
			out bool bError, 
			out bool bDeleted)
		{				
			dtaMeas = DateTime.Now;
			sPointName="";
			sPointA="";
			sPointB="";
			iIDPointA = 0;
			iIDPointB = 0;
			PointPos = default(MIRITIA.Core.XYZPoint);
			PointGPSPos = default(MIRITIA.Core.GPSPosition);
			iPosToLineAB = 0;
			dDistFromA = 0;
			dDistFromB = 0;
			dHeightDiffFromA = 0;
			dHeightDiffFromB = 0; 
			bError = false;
			bDeleted = false;
		
			CadEntity mb=null;
			if (MeasIdx>=0 && MeasIdx< Fieldbook.Count) mb = Fieldbook[MeasIdx]; else bError=true;
			if (!bError && mb != null)
			{
				if(mb is FieldbookMeasureGPSDistDist)
				{
					FieldbookMeasureGPSDistDist m_mea = (FieldbookMeasureGPSDistDist)mb;
					
					bDeleted = m_mea.Deleted;
					
					if (m_mea.Deleted == false)
					{
						TGPSPositionECEF p2 = MathsTopo.LLH2ECEF(m_mea.PointGPSPos);
						
						dtaMeas = m_mea.RecordDateTime;
						
						sPointName=m_mea.PointName;
						PointPos.X = m_mea.PointPos.X;
						PointPos.Y = m_mea.PointPos.Y;
						// The height value and its IsValue flag are copied separately, so the
						// caller can tell a known height from a missing one.
						PointPos.Z.Value = m_mea.PointPos.Z.Value;
						PointPos.Z.IsValue = m_mea.PointPos.Z.IsValue;
						sPointA=m_mea.Point1Name;
						sPointB=m_mea.Point2Name;
						iIDPointA=m_mea.Point1ID;
						iIDPointB=m_mea.Point2ID;
						PointGPSPos.Latitude=m_mea.PointGPSPos.Latitude;
						PointGPSPos.Longitude=m_mea.PointGPSPos.Longitude;
						PointGPSPos.Height=m_mea.PointGPSPos.Height;
						
						double dHA = 0, dVA = 0; double leftside = 0; double dDistX = 0;
						// XY2DistSq is given A, B and the measured point in plan. Only the sign of
						// its last output is kept, so iPosToLineAB is -1, 0 or 1, marking which
						// side of line AB the point lies on.
						bool bRes = Maths.XY2DistSq(m_mea.Point1Pos.X, m_mea.Point1Pos.Y, m_mea.Point2Pos.X, m_mea.Point2Pos.Y, m_mea.PointPos.X, m_mea.PointPos.Y, out dHA, out dVA, out leftside, out dDistX);
						iPosToLineAB = Math.Sign(dDistX);
						// For the distance-distance type, these are the horizontal distances and
						// height differences measured from A and from B.
						dDistFromA = m_mea.HorizDistanceFrom1;
						dDistFromB = m_mea.HorizDistanceFrom2;
						dHeightDiffFromA = m_mea.VertDistanceFrom1.Value;
						dHeightDiffFromB = m_mea.VertDistanceFrom2.Value; 
					}
				}
				else if (mb is FieldbookMeasureGPSAlignOffset)
				{
					// In the align-offset branch, dtaMeas keeps the current time and PointGPSPos
					// keeps its default, because neither is assigned here.
					FieldbookMeasureGPSAlignOffset m_mea = (FieldbookMeasureGPSAlignOffset)mb;
					
					bDeleted = m_mea.Deleted;
					
					if (m_mea.Deleted == false)
					{
						
						TGPSPositionECEF p2 = MathsTopo.LLH2ECEF(m_mea.PointGPSPos);

						sPointName=m_mea.PointName;
						PointPos.X = m_mea.PointPos.X;
						PointPos.Y = m_mea.PointPos.Y;
						PointPos.Z.Value = m_mea.PointPos.Z.Value;
						PointPos.Z.IsValue = m_mea.PointPos.Z.IsValue;
						sPointA=m_mea.Point1Name;
						sPointB=m_mea.Point2Name;
						iIDPointA=m_mea.Point1ID;
						iIDPointB=m_mea.Point2ID;

						double f = 0, g = 0;
						double j = 0;
						double h = 0;
						bool res = Maths.XY2DistSq(m_mea.Point1Pos.X, m_mea.Point1Pos.Y, m_mea.Point2Pos.X, m_mea.Point2Pos.Y, m_mea.PointPos.X, m_mea.PointPos.Y, out f, out g, out j, out h);
						iPosToLineAB = Math.Sign(h);
						// The A/B output slots are reused: dDistFromA carries the distance along
						// the alignment, dDistFromB the horizontal offset, and dHeightDiffFromA
						// the vertical offset.
						dDistFromA = m_mea.Distance;
						dDistFromB = m_mea.HorizOffset;
						dHeightDiffFromA = m_mea.VertOffset.Value;						
						dHeightDiffFromB = 0; //not needed
					}
				}
			}
		}

        /// <summary>
        /// Exports one fieldbook note. No error flag is returned, so an out-of-range index or a
        /// non-note entry is recognisable only by the default values.
        /// </summary>
        public void External_ExportMeasBookNote(int MeasIdx, out string sCode, out string sNota, out DateTime dtaNota, out string sGISData, out short iNoteType)
        {
			sCode = "";
            sNota = "";
			dtaNota = DateTime.Now;
            iNoteType = 0;
			sGISData = "";
			bool bError = false;
			CadEntity mb = null;
            if (MeasIdx >= 0 && MeasIdx < Fieldbook.Count) mb = Fieldbook[MeasIdx]; else bError = true;
            if (!bError && mb != null)
            {
                if (mb is FieldbookNote)
                {
                    FieldbookNote m_mea = (FieldbookNote)mb;
					dtaNota = m_mea.RecordDateTime;
                    sCode = m_mea.Code;
                    sNota = m_mea.Note;			        
					// GIS attributes are converted to ASCII only when the licence check passes.
					// Otherwise sGISData stays empty.
					if(LicenseManager.IsFeatureTen())
					sGISData = ProjectContext.LibraryGIS.Attributes_ASCIIOut(m_mea.GISData); 
					iNoteType = (short)m_mea.NoteType;					
				}
			}
         }



        //Return all measures of a point (captured from TPS or GPS)
        public ArrayList External_GetPointMeasures(uint PointID, bool bCheckDeleted)
        {
            // The list holds fieldbook indexes as boxed ints, which can be passed straight back to
            // the per-index exporters.
            ArrayList mList = new ArrayList();

            // The scan runs from the last index down, so results come highest index first. For
            // example, matches at 2, 5 and 9 give [9, 5, 2].
            for (int idx = Fieldbook.Count - 1; idx >= 0; idx--)
            {
                CadEntity m = Fieldbook[idx];
                if (m is FieldbookMeasureTPS)
                {
                    FieldbookMeasureTPS mTPS = (FieldbookMeasureTPS)m;
                    // With bCheckDeleted false, deleted entries are included too. With it true,
                    // only non-deleted ones are added.
                    if (mTPS.PointID == PointID && (!bCheckDeleted || bCheckDeleted && !mTPS.Deleted))
                    {
                        mList.Add(idx);
                    }
                }
                else if (m is FieldbookMeasureGPS)
                {
                    FieldbookMeasureGPS mGPS = (FieldbookMeasureGPS)m;
                    if (mGPS.PointID == PointID)
                    {
                        if (!bCheckDeleted || bCheckDeleted && !mGPS.Deleted)
                        {
                            mList.Add(idx);
                        }
                    }
                }
                else if (m is FieldbookMeasureGPSAlignOffset)
                {
                    FieldbookMeasureGPSAlignOffset mGPS = (FieldbookMeasureGPSAlignOffset)m;
                    if (mGPS.PointID == PointID)
                    {
                        if (!bCheckDeleted || bCheckDeleted && !mGPS.Deleted)
                        {
                            mList.Add(idx);
                        }
                    }
                }
                else if (m is FieldbookMeasureGPSDistDist)
                {
                    FieldbookMeasureGPSDistDist mGPS = (FieldbookMeasureGPSDistDist)m;
                    if (mGPS.PointID == PointID)
                    {
                        if (!bCheckDeleted || bCheckDeleted && !mGPS.Deleted)
                        {
                            mList.Add(idx);
                        }
                    }
                }
            }

            return mList;
        }

        
         /// <summary>
         /// The count is read from ProjectContext.Survey, not from this document instance, and it
         /// pairs with ReportStakeoutDataExternal.
         /// </summary>
         public void ReportStakeoutCountExternal(out int iCount)
        {
            iCount = ProjectContext.Survey.StakeoutReport.Count;
        }

        /// <summary>
        /// Returns true and fills the outputs for a valid stakeout report index. Otherwise it
        /// returns false with zeroed names, types and positions.
        /// </summary>
        public bool ReportStakeoutDataExternal(int iIndex, out int iType, out string sTargetPoint, out string sStakePoint, out XYZPoint pTargetPos, out XYZPoint pStakePos)
        {
            iType = 0;
            sTargetPoint = "";
            sStakePoint = "";

            pTargetPos.X = 0.0;
            pTargetPos.Y = 0.0;
            // IsValue false marks the default positions as having no height.
            pTargetPos.Z.IsValue = false;
            pTargetPos.Z.Value = 0.0;

            pStakePos.X = 0.0;
            pStakePos.Y = 0.0;
            pStakePos.Z.IsValue = false;
            pStakePos.Z.Value = 0.0;

            if (iIndex >= 0 && iIndex < ProjectContext.Survey.StakeoutReport.Count)
            {
                StakeoutData Item = ProjectContext.Survey.StakeoutReport[iIndex];

                iType = (int)Item.ReportDataType;
                sTargetPoint = Item.TargetPoint;
                sStakePoint = Item.StakedPoint;
                pTargetPos = Item.TargetPosition;
                pStakePos = Item.StakedPosition;
                return true;
            }
            return false;
        }

        /*Esounder part*/

        public int External_ExportESounderCount()
        {
            // Only ESounderLine entries are counted, while other drawing entities in the same list
            // are skipped.
            int res = 0;
            for (int i = 0; i < SurveyDrawingData.Count; ++i)
            {
                if (SurveyDrawingData[i] is ESounderLine)
                {
                    ++res;
                }
            }
            return res;
        }

        /// <summary>
        /// lineIdx is a position in the whole SurveyDrawingData list, not among echo-sounder lines
        /// alone. A non-ESounder entry at that position leaves every output at its default.
        /// </summary>
        public void External_ExportESounderLine(int lineIdx, out string sName, out int vertexCount, out double dLengthTotal,
            out DateTime dtaStart, out DateTime dtaEnd)
        {
            
            bool bError = false;
            CadEntity mb = null;
            if (lineIdx >= 0 && lineIdx < SurveyDrawingData.Count) mb = SurveyDrawingData[lineIdx]; else bError = true;
            sName = "";
            vertexCount = 0;
            dLengthTotal = 0.0;
            // Both dates default to the current time when no line is found.
            dtaStart = DateTime.Now;
            dtaEnd = DateTime.Now;

            if (!bError && mb != null)
            {
                if (mb is ESounderLine)
                {
                    sName = ((ESounderLine)mb).Name;
                    vertexCount = ((ESounderLine)mb).Vertices.Count;
                    // The total length comes from the line's own Length() calculation, not from
                    // the exported vertices.
                    dLengthTotal = ((ESounderLine)mb).Length();
                    dtaStart = ((ESounderLine)mb).dtStart;
                    dtaEnd = ((ESounderLine)mb).dtEnd;
                }
            }
        }

        /// <summary>
        /// bError reflects only the line index. An out-of-range vertIdx leaves pos and gpsPos at
        /// their defaults with bError still false.
        /// </summary>
        public void External_ExportESounderLine_Vertex(int lineIdx, int vertIdx, out XYZPoint pos, out GPSPosition gpsPos, 
            out DateTime dtaVertex, out bool bError)
        {                        
            bError = false;
            CadEntity mb = null;
            if (lineIdx >= 0 && lineIdx < SurveyDrawingData.Count) mb = SurveyDrawingData[lineIdx]; else bError = true;
            pos = default(MIRITIA.Core.XYZPoint);
            gpsPos = default(MIRITIA.Core.GPSPosition);
            dtaVertex = DateTime.Now;

            if (!bError && mb != null)
            {
                if (mb is ESounderLine)
                {
                    ESounderLine pLine = (ESounderLine)mb;
                    // The vertex timestamp is the line's start time, so every vertex of a line
                    // reports the same date.
                    dtaVertex = pLine.dtStart;
                    if (vertIdx >= 0 && vertIdx < pLine.Vertices.Count)
                    {
                        // Each vertex is cast to ESounderLineVertex to read both its plan location
                        // and its GPS position.
                        pos = ((ESounderLineVertex)(pLine.Vertices[vertIdx])).Location;
                        gpsPos = ((ESounderLineVertex)(pLine.Vertices[vertIdx])).GPSPos;
                    }
                }                
            }            
        }


        /// <summary>
        /// Use this count, not the echo-sounder count, as the bound when iterating lineIdx over
        /// drawing entities.
        /// </summary>
        public int External_SurveyDrawingEntitiesCount()
        {
            return SurveyDrawingData.Count;
        }

        /*Parcels*/
        public int External_SurveyDrawingParcelsCount()
        {
            return Parcels.Count;
        }

        /// <summary>
        /// Exports one parcel as its name, vertex locations, area and closed flag. An out-of-range
        /// index or an entry that is not a ParcelLine leaves an empty list, an empty name, zero
        /// area and not closed.
        /// </summary>
        public bool External_GetSurveyDrawingParcel(int index, out List<XYZPoint> lstVertexes, out string sParcelName, 
            out double dArea, out bool bClosePolygon)
        {
            bool bError = false;
            lstVertexes = new List<XYZPoint>();
            sParcelName = "";
            dArea = 0;
            bClosePolygon = false;
            ParcelLine pLine = null;
            if (index >= 0 && index < Parcels.Count)
            {
                if (Parcels[index] is ParcelLine)
                {
                    pLine = (ParcelLine)Parcels[index];
                    sParcelName = pLine.ParcelName;
                    for (int i = 0; i < pLine.Vertices.Count; i++)
                    {
                        // Locations are copied in the parcel's vertex order.
                        lstVertexes.Add(pLine.Vertices[i].Location);
                    }
                    // The area stays zero when the parcel has no real area value.
                    if(pLine.AreaReal.IsValue) dArea = pLine.AreaReal.Value;
                    bClosePolygon = pLine.IsClosed;
                    bError = false;
                }
            }
            return bError;
        }
        #endregion


        
    }
}
