/*
 * Computes a survey point's coordinates from its fieldbook measurements and keeps fieldbook
 * entries in step with a point's name. CalcPointAverage fetches the point's measures and hands
 * them to CalcAverageFromMeasures. That method returns a rounded mean position, plus a geographic
 * position when the GPS store has a horizontal localization. CalcPointAverage then writes the
 * result, and optionally a point type, to the point and saves it. GetMeasureIndex does a linear
 * search of Fieldbook. UpdateFieldBookPointName copies a new name into every TPS or GPS-type
 * measure that references a point ID in any role, saving each changed entry while the database's
 * bLockSave flag is raised.
 */
using System;
using System.Collections.Generic;
using Surveying;
using Core = MIRITIA.Core;
using Math = System.Math;

namespace XPAD.Survey
{
    public partial class SurveyDocument : CadRecord
    {
        // Method for calculating a points coordinates using the measurements recorded for that point
        public bool CalcPointAverage(TTopoPoint pPoint, bool bChangePointType)
        {
            List<FieldbookBase> measures;
            if (GetPointMeasures(pPoint, out measures))  // If there is at least one valid measurement
            {
                bool bGPSData;
                Core.XYZPoint averagePoint;
                Core.GPSPosition averageGpsPosition;
                                
                // Passing true makes the averaging skip measures flagged Deleted; a false result,
                // meaning no usable measure, leaves the point untouched and unsaved.
                if (CalcAverageFromMeasures(measures, true, out averagePoint, out bGPSData, out averageGpsPosition))
                {
                    if (bChangePointType)  // If we have to change the type of the point according to the measurements
                    {
                        // Count is that of the list returned for the point, not the number of
                        // measures the average actually used.
                        if (measures.Count > 1)  // If there are more than one measure, we have to set the point type to CALC
                        {
                            pPoint.PointType = TPointType.Calc;
                        }
                        else    // Other case the point type is the same type of the measure
                        {
                            // With a single measure, the type comes from that measure. Entity types
                            // not listed here leave PointType unchanged.
                            FieldbookBase measure = measures[0];
                            if (measure is FieldbookMeasureTPS)
                                pPoint.PointType = TPointType.TPS;
                            else if (measure is FieldbookMeasureGPS)
                                pPoint.PointType = TPointType.GPS;
                            else if (measure is FieldbookMeasureGPSAlignOffset)
                                pPoint.PointType = TPointType.Offset;
                            else if (measure is FieldbookMeasureGPSDistDist)
                                pPoint.PointType = TPointType.Offset;
                        }
                    }

                    // Position, GPS flag and geographic position are overwritten together, so a
                    // point averaged without a horizontal localization gets GPSData false and
                    // zeroed latitude, longitude and height.
                    pPoint.PointPosition = averagePoint;
                    pPoint.GPSData = bGPSData;
                    pPoint.PointGPSPosition = averageGpsPosition;
                    
                    // The point is persisted only on success, so callers need not save it
                    // themselves.
                    pPoint.Save(ProjectContext.Database);
                    return true;
                }
            }
            return false;
        }
        
        // Method for calculating coordinates using a selection of measures
        public bool CalcAverageFromMeasures(List<FieldbookBase> lstMeasures, bool bCheckDeleted, out Core.XYZPoint pAverage, out bool bGPSData, out Core.GPSPosition pAverageGPS)
        {
            bool bOk;
            int actualMeasures = 0;
            int zMeasures = 0;
            // Out parameters must be assigned on every path, so all are zeroed first; Z starts
            // without a value and gains one only when some used measure has an elevation.
            pAverage.X = pAverage.Y = 0.0;
            pAverage.Z.IsValue = false; pAverage.Z.Value = 0.0;
            bGPSData = false; pAverageGPS.Latitude = pAverageGPS.Longitude = pAverageGPS.Height = 0.0;

            Core.XYZPoint refPoint = new Core.XYZPoint();
            for (int i = 0; i < lstMeasures.Count; i++)
            { 
                // bOk stays false for deleted entries when bCheckDeleted is set, for GPS-type
                // entries lacking the Valid state, and for any entity type not listed below.
                bOk = false;
                refPoint.X = refPoint.Y = 0.0;
                refPoint.Z.IsValue = false; refPoint.Z.Value = 0.0;
                
                FieldbookBase measure = lstMeasures[i];
                // TPS entries are accepted without any state check, unlike the three GPS-type
                // branches that follow.
                if (measure is FieldbookMeasureTPS)  // TPS measure
                {
                    FieldbookMeasureTPS measureTPS = (FieldbookMeasureTPS)measure;
                    if (!bCheckDeleted || !measureTPS.Deleted)
                    {
                        bOk = true;
                        refPoint = measureTPS.PointPos;
                    }
                }
                else if (measure is FieldbookMeasureGPS)   // GPS measure
                {
                    FieldbookMeasureGPS measureGPS = (FieldbookMeasureGPS)measure;
                    if (!bCheckDeleted || !measureGPS.Deleted)
                    {
                        // Every bit of Valid must be present in State; any other state bits are
                        // ignored by the mask.
                        if ((measureGPS.State & MeasureGPSState.Valid) == MeasureGPSState.Valid)
                        {
                            bOk = true;
                            refPoint = measureGPS.PointPos;
                        }
                    }
                }
                else if (measure is FieldbookMeasureGPSAlignOffset)   // Align Offset measure
                {
                    FieldbookMeasureGPSAlignOffset measureGPS = (FieldbookMeasureGPSAlignOffset)measure;
                    if (!bCheckDeleted || !measureGPS.Deleted)
                    {
                        if ((measureGPS.State & MeasureGPSState.Valid) == MeasureGPSState.Valid)
                        {
                            bOk = true;
                            refPoint = measureGPS.PointPos;
                        }
                    }
                }
                else if (measure is FieldbookMeasureGPSDistDist)   // Distance distance measure
                {
                    FieldbookMeasureGPSDistDist measureGPS = (FieldbookMeasureGPSDistDist)measure;
                    if (!bCheckDeleted || !measureGPS.Deleted)
                    {
                        if ((measureGPS.State & MeasureGPSState.Valid) == MeasureGPSState.Valid)
                        {
                            bOk = true;
                            refPoint = measureGPS.PointPos;
                        }
                    }
                }

                if (bOk)
                {
                    // Each coordinate is rounded to the project precision before summing, so the
                    // mean is of rounded values: with CoordDecimals 2, X values 10.004 and 10.006
                    // become 10.00 and 10.01 and average 10.005.
                    refPoint.X = Math.Round(refPoint.X, (int)ProjectContext.LineStore.Precision.CoordDecimals);
                    refPoint.Y = Math.Round(refPoint.Y, (int)ProjectContext.LineStore.Precision.CoordDecimals);
                    refPoint.Z.Value = Math.Round(refPoint.Z.Value, (int)ProjectContext.LineStore.Precision.Elevation);
                    actualMeasures++;
                    pAverage.X += refPoint.X;
                    pAverage.Y += refPoint.Y;
                    // X and Y are divided by every used measure, but Z only by those with an
                    // elevation: Z values 5.0 and none give 5.0, not 2.5.
                    if (refPoint.Z.IsValue)
                    {
                        pAverage.Z.IsValue = true; pAverage.Z.Value += refPoint.Z.Value;
                        zMeasures++;
                    }
                }
            }

            // With no used measure nothing is divided, so there is no division by zero and the
            // zeroed outputs are returned unchanged.
            if (actualMeasures > 0)
            {
                pAverage.X /= actualMeasures;
                pAverage.Y /= actualMeasures;
                if ((pAverage.Z.IsValue) && (zMeasures > 0))
                    pAverage.Z.Value /= zMeasures;
                else { pAverage.Z.IsValue = false; pAverage.Z.Value = 0.0; }

                // Without a horizontal localization bGPSData stays false; TryInverse receives Y
                // before X, and its success becomes bGPSData.
                if (ProjectContext.GpsStore.HasHorizontalLocalization())
                    bGPSData = ProjectContext.GpsStore.TryInverse(pAverage.Y, pAverage.X, pAverage.Z, out pAverageGPS.Latitude, out pAverageGPS.Longitude, out pAverageGPS.Height);
            }

            return (actualMeasures > 0);
        }
                

        // Method for obtaining the index inside Fieldbook of a measure
        public int GetMeasureIndex(uint measureID)
        {
            // Returns the first Fieldbook position whose DataFlags equals measureID, or -1 when no
            // entry matches or the fieldbook is empty.
            int idx = -1;

            for (int i = 0; i < Fieldbook.Count; i++)
            {
                if (Fieldbook[i].DataFlags == measureID)
                {
                    idx = i;
                    break;
                }
            }

            return idx;
        }

        public void UpdateFieldBookPointName(uint iIDPoint, String sNewName)
        {
            // ID 0 is treated as no point, and the method changes nothing.
            if (iIDPoint > 0) {
                // bLockSave is raised around the whole loop and cleared in finally, so it is reset
                // even if a save throws; the empty catch then lets the method return normally,
                // leaving later entries unrenamed.
                ProjectContext.Database.bLockSave = true;
                try { 
                    // Entries of any type other than the four measure classes below are left
                    // alone.
                    for (int i = 0; i < Fieldbook.Count; i++) {
                        CadEntity measure = Fieldbook[i];
                        if (measure is FieldbookMeasureTPS) {
                            FieldbookMeasureTPS measureTPS = (FieldbookMeasureTPS)measure;
                            // One entry may hold the ID in several roles, such as point and
                            // station at once; each matching name is updated, then the entry is
                            // saved once.
                            if ((measureTPS.PointID == iIDPoint) || (measureTPS.StationID == iIDPoint)) {
                                if (measureTPS.PointID == iIDPoint)
                                    measureTPS.PointName = sNewName;
                                if (measureTPS.StationID == iIDPoint)
                                    measureTPS.StationName = sNewName;
                                measureTPS.Save(ProjectContext.Database);
                            }
                        } else if (measure is FieldbookMeasureGPS) {
                            FieldbookMeasureGPS measureGPS = (FieldbookMeasureGPS)measure;
                            // For GPS measures the second role is the base the point was measured
                            // from.
                            if ((measureGPS.PointID == iIDPoint) || (measureGPS.BaseID == iIDPoint)) {
                                if (measureGPS.PointID == iIDPoint)
                                    measureGPS.PointName = sNewName;
                                if (measureGPS.BaseID == iIDPoint)
                                    measureGPS.BaseName = sNewName;
                                measureGPS.Save(ProjectContext.Database);
                            }
                        } else if (measure is FieldbookMeasureGPSAlignOffset) {
                            FieldbookMeasureGPSAlignOffset measureGPS = (FieldbookMeasureGPSAlignOffset)measure;
                            // Align offset entries also reference two further points, Point1 and
                            // Point2, whose names follow the same rule.
                            if ((measureGPS.PointID == iIDPoint) || (measureGPS.Point1ID == iIDPoint) || (measureGPS.Point2ID == iIDPoint)) {
                                if (measureGPS.PointID == iIDPoint)
                                    measureGPS.PointName = sNewName;
                                if (measureGPS.Point1ID == iIDPoint)
                                    measureGPS.Point1Name = sNewName;
                                if (measureGPS.Point2ID == iIDPoint)
                                    measureGPS.Point2Name = sNewName;
                                measureGPS.Save(ProjectContext.Database);
                            }
                        } else if (measure is FieldbookMeasureGPSDistDist) {
                            FieldbookMeasureGPSDistDist measureGPS = (FieldbookMeasureGPSDistDist)measure;
                            // Distance-distance entries carry the same three point references as
                            // align offset entries and are renamed the same way.
                            if ((measureGPS.PointID == iIDPoint) || (measureGPS.Point1ID == iIDPoint) || (measureGPS.Point2ID == iIDPoint)) {
                                if (measureGPS.PointID == iIDPoint)
                                    measureGPS.PointName = sNewName;
                                if (measureGPS.Point1ID == iIDPoint)
                                    measureGPS.Point1Name = sNewName;
                                if (measureGPS.Point2ID == iIDPoint)
                                    measureGPS.Point2Name = sNewName;
                                measureGPS.Save(ProjectContext.Database);
                            }
                        }
                    } 
                } catch {
                } finally {
                    // Clearing the flag here rather than after the loop guarantees it never stays
                    // raised when the loop exits early.
                    ProjectContext.Database.bLockSave = false;
                }
            }
		}
	}
}
