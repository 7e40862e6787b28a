/*
 * Manages the survey document's points and fieldbook measures: counting, name/ID/position lookups,
 * removing entities, and soft-deleting measures. Lookups return the last matching entry by
 * scanning lists from the end, and most of them skip points flagged Deleted. RebuildLinkSegments
 * keeps drawableItems in step with the set of "__"-prefixed XYZ points, using importState to
 * remember the last count it built for. Measure handling covers four fieldbook types: TPS, GPS,
 * GPS align-offset and GPS distance-distance.
 */
using System;
using System.Collections.Generic;
using Surveying;

namespace XPAD.Survey
{
	public partial class SurveyDocument : CadRecord
	{
		/// <summary>
		/// Rebuilds the cached link lines between qualifying points: not deleted, XYZData set, and
		/// a name longer than five characters that starts with two underscores. It does nothing
		/// unless their count has changed since the last build.
		/// </summary>
		private void RebuildLinkSegments()
		{
			// Each qualifying point adds 2, so importState holds twice the point count. For
			// example, 3 points give 6.
			int iCount = 0;
			TTopoPoint tpPoint;
			for (int i = 0; i < TopoPoints.Count; i++)
			{
				tpPoint = (TTopoPoint)TopoPoints[i];
				if (tpPoint.PointName.Length > 5)
				{
					if (tpPoint.PointName[0] == '_')
					{
						if (tpPoint.PointName[1] == '_')
						{
							if (tpPoint.XYZData && !tpPoint.Deleted) iCount += 2;
						}
					}
				}
			}

			// The rebuild is keyed only on the count. Replacing one qualifying point with another,
			// leaving the count unchanged, keeps the old lines.
			if (iCount != importState)
			{
				importState = iCount;
				// With no qualifying points (count 0) the lines are cleared. Any positive count is
				// at least 2, so the branch below handles it.
				if (importState < 2 && drawableItems != null) drawableItems.Clear();
				if (importState >= 2)
				{
					if (drawableItems == null)
					{
						drawableItems = new List<CadLine>();
					}
					else
					{
						drawableItems.Clear();
					}

					List<TTopoPoint> lstPoints = new List<TTopoPoint>();
					for (int i = 0; i < TopoPoints.Count; i++)
					{
						tpPoint = (TTopoPoint)TopoPoints[i];
						if (tpPoint.PointName.Length > 5)
						{
							if (tpPoint.PointName[0] == '_')
							{
								if (tpPoint.PointName[1] == '_')
								{
									if (tpPoint.XYZData)
									{
										if (!tpPoint.Deleted) lstPoints.Add(tpPoint);
									}
								}
							}
						}
					}

					bool bKeepGoing, bAddVector;
					double dParamA, dParamB;
					CadLine vVector;
					TTopoPoint[] tpPoints = new TTopoPoint[4];
					// Visits every unordered triple i<j<m in list order. With fewer than three
					// points the loop body never runs, so drawableItems stays empty.
					for (int i = 0; i < lstPoints.Count - 2; i++)
					{
						tpPoints[0] = lstPoints[i];
						// Slot 3 repeats the first point, so edges k→k+1 for k = 0..2 form the
						// closed triangle i-j, j-m, m-i.
						tpPoints[3] = lstPoints[i];
						for (int j = i + 1; j < lstPoints.Count - 1; j++)
						{
							tpPoints[1] = lstPoints[j];
							for (int m = j + 1; m < lstPoints.Count; m++)
							{
								tpPoints[2] = lstPoints[m];
								// Each candidate edge is accepted greedily against the lines built
								// so far. For points A,B,C,D the triple ABC adds AB, BC and CA.
								// Then ABD skips AB and adds BD and DA only if they cross nothing
								// already kept.
								for (int k = 0; k <= 2; k++)
								{
									bAddVector = true;
									for (int l = 0; l < drawableItems.Count; ++l)
									{
										vVector = drawableItems[l];
										// An edge already present in either direction, matched by
										// the points' DataFlags, is never added twice.
										if ((vVector.StartRef == tpPoints[k].DataFlags && vVector.EndRef == tpPoints[k + 1].DataFlags) ||
											(vVector.EndRef == tpPoints[k].DataFlags && vVector.StartRef == tpPoints[k + 1].DataFlags))
										{
											bAddVector = false;
											break;
										}
										else
										{
											// dParamA and dParamB are passed to Distance2D as the
											// X and Y of the crossing. A crossing rejects the edge
											// only when IntersectSegments also sets bKeepGoing.
											if (MIRITIA.Core.Maths.IntersectSegments(vVector.Start, vVector.End, tpPoints[k].PointPosition, tpPoints[k + 1].PointPosition, out dParamA, out dParamB, out bKeepGoing))
											{
												if (bKeepGoing)
												{
													// Crossings within 0.0001 of either endpoint of the
													// existing line do not block the new edge. This lets
													// edges that share a vertex coexist.
													if (MIRITIA.Core.Maths.Distance2D(vVector.Start.X, vVector.Start.Y, dParamA, dParamB) >= 0.0001)
													{
														if (MIRITIA.Core.Maths.Distance2D(vVector.End.X, vVector.End.Y, dParamA, dParamB) >= 0.0001)
														{
															bAddVector = false;
															break;
														}
													}
												}
											}
										}
									}

									if (bAddVector)
									{
										vVector = new CadLine();
										vVector.StartRef = tpPoints[k].DataFlags;
										vVector.EndRef = tpPoints[k + 1].DataFlags;
										vVector.Start = tpPoints[k].PointPosition;
										vVector.End = tpPoints[k + 1].PointPosition;
										drawableItems.Add(vVector);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds the datum and topo points inside rectView, each list only when its display option
		/// bit is set in CADOptions. The result is 0 when neither bit is set.
		/// </summary>
		public void CountTopoPointsInCurrentView(MIRITIA.Core.RectangleD rectView, out int iCountTopoPoints)
		{
			iCountTopoPoints = 0;

			if ((OwnerDocument.CadConfig.CADOptions & CADOptionsEnum.eCADOptionsDatumPoints) == CADOptionsEnum.eCADOptionsDatumPoints)
			{
				iCountTopoPoints += DatumPoints.CountInRectangle(OwnerDocument, rectView);
			}
			if ((OwnerDocument.CadConfig.CADOptions & CADOptionsEnum.eCADOptionsTopoPoints) == CADOptionsEnum.eCADOptionsTopoPoints)
			{
				iCountTopoPoints += TopoPoints.CountInRectangle(OwnerDocument, rectView);
			}
		}

		/// <summary>
		/// Same option gating as above, but the lists' full Count is used, so deleted points are
		/// included.
		/// </summary>
		public void CountTopoPoints(out int iCountTopoPoints)
		{
			iCountTopoPoints = 0;

			if ((OwnerDocument.CadConfig.CADOptions & CADOptionsEnum.eCADOptionsDatumPoints) == CADOptionsEnum.eCADOptionsDatumPoints)
			{
				iCountTopoPoints += DatumPoints.Count;
			}
			if ((OwnerDocument.CadConfig.CADOptions & CADOptionsEnum.eCADOptionsTopoPoints) == CADOptionsEnum.eCADOptionsTopoPoints)
			{
				iCountTopoPoints += TopoPoints.Count;
			}
		}

		/// <summary>
		/// With bOnlyUsed false this returns DatumPoints.Count, including deleted points.
		/// </summary>
		public int CountDatumPoints(bool bOnlyUsed)
		{
			int iPos = 0;

			for (int i = 0; i < DatumPoints.Count; i++)
			{
				if (bOnlyUsed)
				{
					if (((TTopoPoint)DatumPoints[i]).Used) iPos++;
				}
				else
				{
					iPos++;
				}
			}

			return iPos;
		}

		/// <summary>
		/// Counts fieldbook entries that are any of the four measure types, or derived from them.
		/// All other entries are skipped by the continue.
		/// </summary>
		public int CountMeasures()
		{
			int iPos = 0;

			CadEntity fbBase;
			for (int i = Fieldbook.Count - 1; i >= 0; i--)
			{
				fbBase = Fieldbook[i];
				if (!(fbBase is FieldbookMeasureTPS))
				{
					if (!(fbBase is FieldbookMeasureGPS))
					{
						if (!(fbBase is FieldbookMeasureGPSAlignOffset))
						{
							if (!(fbBase is FieldbookMeasureGPSDistDist))
							{
								continue;
							}
						}
					}
				}

				iPos++;
			}

			return iPos;
		}

		/// <summary>
		/// Soft-deletes every measure of the four types whose PointName equals the point's name,
		/// saving each to the database. The entries remain in Fieldbook.
		/// </summary>
		public void DeleteMeasure(TTopoPoint point)
		{
			FieldbookBase fbBase;
			FieldbookMeasureTPS fbMeasureTPS;
			FieldbookMeasureGPS fbMeasureGPS;
			FieldbookMeasureGPSAlignOffset fbMeasureOffset;
			FieldbookMeasureGPSDistDist fbMeasureDistDist;
			for (int i = Fieldbook.Count - 1; i >= 0; i--)
			{
				fbBase = (FieldbookBase)Fieldbook[i];
				if (fbBase is FieldbookMeasureTPS)
				{
					fbMeasureTPS = (FieldbookMeasureTPS)fbBase;
					if (fbMeasureTPS.PointName == point.PointName)
					{
						fbMeasureTPS.Deleted = true;
						fbMeasureTPS.Save(OwnerDocument.Database);
					}
				}
				else if (fbBase is FieldbookMeasureGPS)
				{
					fbMeasureGPS = (FieldbookMeasureGPS)fbBase;
					if (fbMeasureGPS.PointName == point.PointName)
					{
						fbMeasureGPS.Deleted = true;
						fbMeasureGPS.Save(OwnerDocument.Database);
					}
				}
				else if (fbBase is FieldbookMeasureGPSAlignOffset)
				{
					fbMeasureOffset = (FieldbookMeasureGPSAlignOffset)fbBase;
					if (fbMeasureOffset.PointName == point.PointName)
					{
						fbMeasureOffset.Deleted = true;
						fbMeasureOffset.Save(OwnerDocument.Database);
					}
				}
				else if (fbBase is FieldbookMeasureGPSDistDist)
				{
					fbMeasureDistDist = (FieldbookMeasureGPSDistDist)fbBase;
					if (fbMeasureDistDist.PointName == point.PointName)
					{
						fbMeasureDistDist.Deleted = true;
						fbMeasureDistDist.Save(OwnerDocument.Database);
					}
				}
			}
		}

		/// <summary>
		/// Tries each store in turn — topo points, linework, survey drawing data, then parcels —
		/// and stops at the first that reports a removal.
		/// </summary>
		public override bool RemoveItem(CadEntity data)
		{
			bool bDeleted = TopoPoints.RemoveItem(data);
			if (!bDeleted)
			{
				bDeleted = OwnerDocument.LineWorkManager.RemoveLinework(data);
				// SurveyDrawingData is tried only when RemoveLinework removes nothing.
				if (!bDeleted) bDeleted = SurveyDrawingData.RemoveItem(data);
				if (!bDeleted)
				{
					bDeleted = Parcels.RemoveItem(data);
				}
			}

			return bDeleted;
		}

		public bool FindPointByName(string sPointName, bool bTopoPoints, bool bDatumPoints, out uint IDPoint)
		{
			IDPoint = 0;

			TTopoPoint tpPoint;
			bool bFoundPoint = FindPointByName(sPointName, bTopoPoints, bDatumPoints, out tpPoint);
			// IDPoint stays 0 both when nothing matches and when the name matches only
			// TmpChkPointsName, where the call returns true with no point.
			if (tpPoint != null) IDPoint = tpPoint.DataFlags;

			return bFoundPoint;
		}

		/// <summary>
		/// Name comparison is exact and case-sensitive. Deleted points never match.
		/// </summary>
		public bool FindPointByName(string sPointName, bool bTopoPoints, bool bDatumPoints, out TTopoPoint pTPoint)
		{
			pTPoint = null;

			TTopoPoint tpPoint;
			if (bDatumPoints)
			{
				// Scanning from the end returns the most recently added match when a name repeats.
				for (int i = DatumPoints.Count - 1; i >= 0; i--)
				{
					tpPoint = (TTopoPoint)DatumPoints[i];
					if (!tpPoint.Deleted)
					{
						if (tpPoint.PointName == sPointName)
						{
							pTPoint = tpPoint;
							break;
						}
					}
				}
			}

			// Datum points take precedence: topo points are searched only when no datum point
			// matched.
			if (bTopoPoints && pTPoint == null)
			{
				for (int i = TopoPoints.Count - 1; i >= 0; i--)
				{
					tpPoint = (TTopoPoint)TopoPoints[i];
					if (!tpPoint.Deleted)
					{
						if (tpPoint.PointName == sPointName)
						{
							pTPoint = tpPoint;
							break;
						}
					}
				}
			}

			// A name found only in TmpChkPointsName returns true while pTPoint stays null, so
			// callers must check pTPoint before using it.
			if (pTPoint == null)
			{
				foreach (string tmpPointName in TmpChkPointsName)
				{
					if (tmpPointName == sPointName) return true;
				}
			}
			
			return (pTPoint != null);
		}

		public int FindPointByID(uint iID, out TTopoPoint pTPoint)
		{
			return FindPointByID(iID, out pTPoint, true);
		}

		/// <summary>
		/// Returns the point's index in TopoPoints, or -1 if not found. The two-argument overload
		/// passes bFindDeleted = true, so it can return deleted points.
		/// </summary>
		public int FindPointByID(uint iID, out TTopoPoint pTPoint, bool bFindDeleted)
		{
			pTPoint = null;
			int iPos = -1;

			TTopoPoint tpPoint;
			for (int i = TopoPoints.Count - 1; i >= 0; i--)
			{
				tpPoint = (TTopoPoint)TopoPoints[i];
				if ((bFindDeleted || !tpPoint.Deleted) && tpPoint.DataFlags == iID)
				{
					iPos = i;
					pTPoint = tpPoint;
					break;
				}
			}

			return iPos;
		}

		/// <summary>
		/// Like FindPointByID, but searches DatumPoints, and the returned index refers to that
		/// list.
		/// </summary>
		public int FindReferencePointByID(uint iID, out TTopoPoint pTPoint, bool bFindDeleted)
		{
			pTPoint = null;
			int iPos = -1;

			TTopoPoint tpPoint;
			for (int i = DatumPoints.Count - 1; i >= 0; i--)
			{
				tpPoint = (TTopoPoint)DatumPoints[i];
				if ((bFindDeleted || !tpPoint.Deleted) && tpPoint.DataFlags == iID)
				{
					iPos = i;
					pTPoint = tpPoint;
					break;
				}
			}

			return iPos;
		}

		/// <summary>
		/// Returns the nearest point by plan X/Y distance, or null when the selected lists are
		/// empty. Deleted points are not excluded.
		/// </summary>
		public TTopoPoint FindPointByPosition(double dPointX, double dPointY, bool bTopoPoints, bool bDatumPoints)
		{
			double dMaxDistance, dDistance;
			TTopoPoint tpPoint, tpNearestPoint = null;

			dMaxDistance = Double.MaxValue;

			if (bDatumPoints)
			{
				for (int i = 0; i <= DatumPoints.Count - 1; i++)
				{
					tpPoint = (TTopoPoint)DatumPoints[i];
					dDistance = MIRITIA.Core.Maths.Distance2D(dPointX, dPointY, tpPoint.PointPosition.X, tpPoint.PointPosition.Y);
					// The strict comparison keeps the first point found at equal distance. Because
					// datum points are scanned first, a datum point wins a tie with a topo point.
					if (dMaxDistance > dDistance)
					{
						dMaxDistance = dDistance;
						tpNearestPoint = tpPoint;
					}
				}
			}

			if (bTopoPoints)
			{
				for (int i = 0; i <= TopoPoints.Count - 1; i++)
				{
					tpPoint = (TTopoPoint)TopoPoints[i];
					dDistance = MIRITIA.Core.Maths.Distance2D(dPointX, dPointY, tpPoint.PointPosition.X, tpPoint.PointPosition.Y);
					if (dMaxDistance > dDistance)
					{
						dMaxDistance = dDistance;
						tpNearestPoint = tpPoint;
					}
				}
			}

			return tpNearestPoint;
		}
		
		/// <summary>
		/// Only points with GPSData are considered. On return, dMaxDistance holds the nearest
		/// distance, or Double.MaxValue when null is returned.
		/// </summary>
		public TTopoPoint FindPointByGPSPosition(double dLat, double dLong, bool bTopoPoints, bool bDatumPoints, out double dMaxDistance)
		{
			double dDistance;
			TTopoPoint tpPoint, tpNearestPoint = null;

			dMaxDistance = Double.MaxValue;

			if (bDatumPoints)
			{
				for (int i = 0; i < DatumPoints.Count; i++)
				{
					tpPoint = (TTopoPoint)DatumPoints[i];
					if (tpPoint.GPSData)
					{
						dDistance = MIRITIA.Core.MathsTopo.Distance2D(tpPoint.PointGPSPosition.Latitude, tpPoint.PointGPSPosition.Longitude, dLat, dLong);
						if (dMaxDistance > dDistance)
						{
							dMaxDistance = dDistance;
							tpNearestPoint = tpPoint;
						}
					}
				}
			}

			if (bTopoPoints)
			{
				for (int i = 0; i < TopoPoints.Count; i++)
				{
					tpPoint = (TTopoPoint)TopoPoints[i];
					if (tpPoint.GPSData)
					{
						dDistance = MIRITIA.Core.MathsTopo.Distance2D(tpPoint.PointGPSPosition.Latitude, tpPoint.PointGPSPosition.Longitude, dLat, dLong);
						if (dMaxDistance > dDistance)
						{
							dMaxDistance = dDistance;
							tpNearestPoint = tpPoint;
						}
					}
				}
			}

			return tpNearestPoint;
		}
		
		/// <summary>
		/// Returns the index of the last Fieldbook entry with this DataFlags, whatever its type, or
		/// -1.
		/// </summary>
		public int FindMeasureByID(uint iID)
		{
			int iPos = -1;

			CadEntity data;
			for (int i = Fieldbook.Count - 1; i >= 0; i--)
			{
				data = Fieldbook[i];
				if (data.DataFlags == iID)
				{
					iPos = i;
					break;
				}
			}

			return iPos;
		}

		/// <summary>
		/// Returns true only when the last entry with this ID is one of the four measure types.
		/// </summary>
		public bool FindMeasureByID(uint iID, out FieldbookBase measure)
		{
			measure = null;

			CadEntity data;
			for (int i = Fieldbook.Count - 1; i >= 0; i--)
			{
				data = Fieldbook[i];
				if (data.DataFlags == iID)
				{
					if (data is FieldbookMeasureTPS)
					{
						measure = (FieldbookMeasureTPS)data;
						break;
					}
					else if (data is FieldbookMeasureGPS)
					{
						measure = (FieldbookMeasureGPS)data;
						break;
					}
					else if (data is FieldbookMeasureGPSAlignOffset)
					{
						measure = (FieldbookMeasureGPSAlignOffset)data;
						break;
					}
					else if (data is FieldbookMeasureGPSDistDist)
					{
						measure = (FieldbookMeasureGPSDistDist)data;
						break;
					}
					// Any other entry type with this ID also ends the search, so an earlier
					// measure sharing the ID is not reached.
					break;
				}
			}

			return (measure != null);
		}
	}

}
