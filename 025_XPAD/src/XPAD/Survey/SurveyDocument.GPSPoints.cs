/*
 * Partial SurveyDocument members that search, pick and recompute the survey's points and fieldbook
 * measures. The lookups walk Fieldbook from the last entry to the first and match a measure either
 * by point name or by PointID against a point's DataFlags. SelectTopoPoint hit-tests datum and
 * topo points around a map position and either returns one point, asks the caller to zoom in, or
 * opens a pick menu on the UI thread. CalculateGPSPoints converts stored latitude/longitude/height
 * into plane XYZ through ProjectContext.GpsStore in three passes: topo points, then fieldbook
 * measures, then sounder lines. Each pass saves what it changes to the given RecordFile.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using static MIRITIA.Components.UI.Dialogs;
using MIRITIA.Core;
using Surveying;


namespace XPAD.Survey
{
	public partial class SurveyDocument : CadRecord
	{
		/// <summary>
		/// Only TPS, GPS, GPS align-offset and GPS dist-dist measures are compared; other fieldbook
		/// entries are skipped. The name test is a case-sensitive string equality, and the out
		/// value is null whenever no entry matches.
		/// </summary>
		public bool FindMeasureToPointByName(string sPointName,out FieldbookBase measure)
		{
			measure = null;
			// Walking backward means the first match found, which ends the search, is the one with
			// the highest index.
			for (int i = Fieldbook.Count -1; i>=0; i-- )
			{
				var entityBase = Fieldbook[i];			
				if(entityBase is FieldbookMeasureTPS)
				{
					var tpsMeasure = (FieldbookMeasureTPS)entityBase;
					if(tpsMeasure.PointName == sPointName)
					{
						measure = tpsMeasure;
						break;
					}
				}
				else if(entityBase is FieldbookMeasureGPS)
				{
					var gpsMeasure = (FieldbookMeasureGPS)entityBase;
					if(gpsMeasure.PointName == sPointName)
					{
						measure = gpsMeasure;
						break;
					}
				}					
				else if(entityBase is FieldbookMeasureGPSAlignOffset)
				{
					var gpsMeasure = (FieldbookMeasureGPSAlignOffset)entityBase;
					if(gpsMeasure.PointName == sPointName)
					{
						measure = gpsMeasure;
						break;
					}
				}					
				else if(entityBase is FieldbookMeasureGPSDistDist)
				{
					var gpsMeasure = (FieldbookMeasureGPSDistDist)entityBase;
					if(gpsMeasure.PointName == sPointName)
					{
						measure = gpsMeasure;
						break;
					}
				}					
				
			}

			if(measure == null)
				return false;
			else
				return true;
		}

		/// <summary>
		/// The hit area is a square of side 2*dToll centred on (dX, dY). Outcomes: no hit returns
		/// null with bReduceView false; one hit returns that point; several hits spread more than
		/// 0.1 in X or Y return null with bReduceView true and their extent in rBoundingBox; 2 to
		/// 29 tightly grouped hits return null and show a menu whose choice arrives through
		/// SelectPointFromList; 30 or more grouped hits return null and show nothing.
		/// </summary>
		public TTopoPoint SelectTopoPoint(Context context, double dX, double dY, double dToll, bool bTopoPoints, bool bDatumPoints, DialogMenuListItemInt64Click SelectPointFromList, out bool bReduceView, out RectangleD rBoundingBox)
		{
			List<TTopoPoint> lstPoints = new List<TTopoPoint>();
			RectangleD rTollRectangle = new RectangleD(dX - dToll, dY - dToll, dX + dToll, dY + dToll);
			bReduceView = false;
			// The box starts inverted so the first hit's Min/Max replaces every side; with no hits
			// it stays inverted.
			rBoundingBox.X1 = double.MaxValue;
			rBoundingBox.Y1 = double.MaxValue;
			rBoundingBox.X2 = double.MinValue;
			rBoundingBox.Y2 = double.MinValue;
			// Cerco sui punti di riferimento
			if(bDatumPoints)
			{
				for (int i = 0; i < DatumPoints.Count; i++)
				{
					// Datum points are collected before topo points, so they come first in the
					// list and in the menu; deleted points are never candidates.
					TTopoPoint topoPoint = (TTopoPoint)DatumPoints[i];
					if(topoPoint.Deleted)
						continue;

					if (Maths.PointInRectangle(topoPoint.PointPosition, rTollRectangle))
					{
						lstPoints.Add(topoPoint);
						rBoundingBox.X1 = Math.Min(rBoundingBox.X1, topoPoint.PointPosition.X);
						rBoundingBox.Y1 = Math.Min(rBoundingBox.Y1, topoPoint.PointPosition.Y);
						rBoundingBox.X2 = Math.Max(rBoundingBox.X2, topoPoint.PointPosition.X);
						rBoundingBox.Y2 = Math.Max(rBoundingBox.Y2, topoPoint.PointPosition.Y);
					}
				}
			}
			// Cerco sui punti Topografici
			if (bTopoPoints)
			{
				for (int i = 0; i < TopoPoints.Count; i++)
				{
					TTopoPoint topoPoint = (TTopoPoint)TopoPoints[i];
					if(topoPoint.Deleted)
						continue;

					if (Maths.PointInRectangle(topoPoint.PointPosition, rTollRectangle))
					{
						lstPoints.Add(topoPoint);
						rBoundingBox.X1 = Math.Min(rBoundingBox.X1, topoPoint.PointPosition.X);
						rBoundingBox.Y1 = Math.Min(rBoundingBox.Y1, topoPoint.PointPosition.Y);
						rBoundingBox.X2 = Math.Max(rBoundingBox.X2, topoPoint.PointPosition.X);
						rBoundingBox.Y2 = Math.Max(rBoundingBox.Y2, topoPoint.PointPosition.Y);
					}
				}
			}				
			TTopoPoint point = null;
			if (lstPoints.Count > 1)
			{
				// Example: hits at (10.00, 5.00) and (10.05, 5.20) give width 0.05 but height
				// 0.20, so the caller is told to zoom in instead of showing a menu.
				if (Math.Abs(rBoundingBox.X2 - rBoundingBox.X1) > 0.1 || Math.Abs(rBoundingBox.Y2 - rBoundingBox.Y1) > 0.1)
				{
					bReduceView = true; 
					return null;
				}
			}
		
			if (lstPoints.Count == 1)
				point = lstPoints[0];
			else if (lstPoints.Count > 1 && lstPoints.Count < 30)
			{				
				((Activity)context).RunOnUiThread(() =>
				{
					PointMenuState selectionList = new PointMenuState { Points = lstPoints, Context = context, ItemClickHandler = SelectPointFromList };
					selectionList.ShowPointMenu();
				}
				);
			}
			return point;
		}

		/// <summary>
		/// Iterating from the end keeps RemoveAt from shifting entries that have not been visited
		/// yet.
		/// </summary>
		public void RemoveExternalReferencePoints()
		{
			for (int i = DatumPoints.Count - 1; i >= 0; i--)
			{
				TTopoPoint point = (TTopoPoint)DatumPoints[i];
				if (point.ExternalReferencePoint)
					DatumPoints.RemoveAt(i);
			}
		}
		
		/// <summary>
		/// Topo points are converted first because the TPS step in the fieldbook pass reads station
		/// and target coordinates back through FindPointByID. Any exception is swallowed, which
		/// ends the remaining updates but keeps the saves already made.
		/// </summary>
		public void CalculateGPSPoints(RecordFile db)
		{
			// Set for the whole recalculation and switched back off in the finally block.
			db.AutoReopen = true;
			try
			{
				for (int i = 0; i < TopoPoints.Count; i++)
				{
					TTopoPoint point = (TTopoPoint)TopoPoints[i];
					if (point.Deleted)
						continue;
					if (point.GPSData)
					{
						// Plain topo points that already have XYZ are left alone, and points
						// flagged RTCM31 are never reprojected here.
						if (point.PointType == TPointType.TOPOPOINT && point.XYZData)
							continue;
						if (!point.RTCM31Point)
						{
							// The position before conversion is kept so the new one can be
							// compared with it after the save.
							MIRITIA.Core.XYZPoint oldpoint = point.PointPosition;
							// Calcolo XYZ del punto
							if (ProjectContext.GpsStore.TryConvertPoint(point.PointGPSPosition.Latitude, point.PointGPSPosition.Longitude, point.PointGPSPosition.Height, out point.PointPosition.Y, out point.PointPosition.X, out point.PointPosition.Z))
								point.XYZData = true;
							else
							{
								// When conversion fails, the point stays in the list with NaN
								// coordinates, Z marked as having no value, and XYZData false.
								point.XYZData = false;
								point.PointPosition.X = double.NaN;
								point.PointPosition.Y = double.NaN;
								point.PointPosition.Z.IsValue = false;
								point.PointPosition.Z.Value = double.NaN;
							}
							point.Save(db);

							if (point.XYZData)
							{
								// Only a position that SamePoint, with tolerance 1.0, finds
								// different from the old one is passed to AddTopoPoint, keyed by
								// the point's DataFlags.
								if (Maths.SamePoint(oldpoint, point.PointPosition, 1.0) == false)
									ProjectContext.AddTopoPoint(point.DataFlags, point.PointPosition);
							}
						}
					}
				}

		
				// Backward walk over the fieldbook; each measure type gets its own conversion, and
				// RTCM31 measures are skipped apart from picture points.
				for (int i = this.Fieldbook.Count-1; i>=0; i--) 
				{
					CadEntity entityBase = this.Fieldbook[i];

					if(entityBase is FieldbookMeasureTPS) 
					{
						FieldbookMeasureTPS entityBaseMeasureTPS = (FieldbookMeasureTPS)entityBase;
						TTopoPoint pStation;
						if(this.FindPointByID(entityBaseMeasureTPS.StationID,out pStation)>=0) 
						{
							TTopoPoint pPoint;
							if(this.FindPointByID(entityBaseMeasureTPS.PointID,out pPoint)>=0) 
							{
								// Calcolo la differenza angolare tra l'azimut nel punto misurato e
								// l'azimut nel punto ricalcolato, se è diversa da zero ricalcolo le coordinate del punto
								double dv1, dv2, dv3, da1, da2, da3; 
								// The azimuth from the stored station and target positions is
								// compared with the one from the recalculated points. Their
								// difference is added to AzimutCorr, so a stored 10.0 against a
								// recalculated 10.5 raises it by 0.5, in Versore2Azimut's units.
								Maths.Versore(entityBaseMeasureTPS.StationPos, entityBaseMeasureTPS.PointPos, out dv1, out dv2, out dv3, out da1, out da2);
								double d_azim_measure = Maths.Versore2Azimut(dv1,dv2);
								Maths.Versore(pStation.PointPosition, pPoint.PointPosition, out dv1, out dv2, out dv3, out da1, out da2);
								double d_azim_elab = Maths.Versore2Azimut(dv1,dv2);
								entityBaseMeasureTPS.AzimutCorr = entityBaseMeasureTPS.AzimutCorr + (d_azim_elab - d_azim_measure);
								// The new positions go in before CalcCoordinate so that its
								// result, written back to the target point and saved, starts from
								// the moved station.
								entityBaseMeasureTPS.StationPos = pStation.PointPosition;
								entityBaseMeasureTPS.PointPos = pPoint.PointPosition;
								entityBaseMeasureTPS.CalcCoordinate(ProjectContext.SurveyConfig.AverageElevation, ProjectContext.SurveyConfig.ScaleFactor);
								// salvo i dati nel punto da aggiornare
								pPoint.PointPosition = entityBaseMeasureTPS.PointPos;
								pPoint.Save(db);
							}
							else
							{
								// When the target point is not found, only the station position is
								// refreshed.
								entityBaseMeasureTPS.StationPos = pStation.PointPosition;
							}
						}   
						// The TPS measure is saved even when its station was not found.
						entityBaseMeasureTPS.Save(db);
					}
					else if(entityBase is FieldbookMeasureGPS) 
					{
						FieldbookMeasureGPS fieldbookMeasureGPS = (FieldbookMeasureGPS)entityBase;
						// Questo punto può essere stato già corretto come RTCM sul controller

						if (!fieldbookMeasureGPS.RTCM31Measure)
						{
							// solo per i no rtcm

							// Nell'elaborazione GPS ci può essere sia la stazione di riferimento che il Punto con cui è stato effettuato il setup
							// Nell'elaborazione GPS le coordinate da considerare sono quelle della stazione di riferimento ed il punto di rilievo
							// La stazione che ha eseguito il setup non la considero!
							if ((fieldbookMeasureGPS.BaseGPSPos.Latitude != 0.0) && (fieldbookMeasureGPS.BaseGPSPos.Longitude != 0.0))
							{
								// Coordinate Stazione GPS di riferimento
								ProjectContext.GpsStore.TryConvertPoint(fieldbookMeasureGPS.BaseGPSPos.Latitude, fieldbookMeasureGPS.BaseGPSPos.Longitude, fieldbookMeasureGPS.BaseGPSPos.Height, out fieldbookMeasureGPS.BasePos.Y, out fieldbookMeasureGPS.BasePos.X, out fieldbookMeasureGPS.BasePos.Z);
								// imposto su stati la corretta localizzazione del punto di riferimento
								fieldbookMeasureGPS.State |= MeasureGPSState.StationOK;
							}
							else
							{
								// Non ci sono dati
								fieldbookMeasureGPS.BasePos.Reset();
								// No base coordinates, so the StationOK bit is cleared and the
								// other state bits are left as they are.
								fieldbookMeasureGPS.State &= (~MeasureGPSState.StationOK);
							}

							// The survey point is always converted, whether or not there is base
							// data, and PointOK is set after the call without checking its return
							// value.
							ProjectContext.GpsStore.TryConvertPoint(fieldbookMeasureGPS.PointGPSPos.Latitude, fieldbookMeasureGPS.PointGPSPos.Longitude, fieldbookMeasureGPS.PointGPSPos.Height, out fieldbookMeasureGPS.PointPos.Y, out fieldbookMeasureGPS.PointPos.X, out fieldbookMeasureGPS.PointPos.Z);
							// imposto su stati la corretta localizzazione del punto di rilevo
							fieldbookMeasureGPS.State |= MeasureGPSState.PointOK;

							// Only non-RTCM GPS measures are saved, because only they were
							// changed.
							fieldbookMeasureGPS.Save(db);
						}
					}
					else if(entityBase is FieldbookMeasureGPSAlignOffset) 
					{
						// Both alignment points and the surveyed point are converted. PointOK and
						// GPSAlign12OK are then added to State.
						FieldbookMeasureGPSAlignOffset entityBaseMeasureGPSAlignOffset = (FieldbookMeasureGPSAlignOffset)entityBase;
						// Questo punto può essere stato già corretto come RTCM sul controller
						if (!entityBaseMeasureGPSAlignOffset.RTCM31Measure)
						{
							// primo punto di allineamento
							ProjectContext.GpsStore.TryConvertPoint(entityBaseMeasureGPSAlignOffset.Point1GPSPos.Latitude, entityBaseMeasureGPSAlignOffset.Point1GPSPos.Longitude, entityBaseMeasureGPSAlignOffset.Point1GPSPos.Height, out entityBaseMeasureGPSAlignOffset.Point1Pos.Y, out entityBaseMeasureGPSAlignOffset.Point1Pos.X, out entityBaseMeasureGPSAlignOffset.Point1Pos.Z);
							// secondo punto di allineamento
							ProjectContext.GpsStore.TryConvertPoint(entityBaseMeasureGPSAlignOffset.Point2GPSPos.Latitude, entityBaseMeasureGPSAlignOffset.Point2GPSPos.Longitude, entityBaseMeasureGPSAlignOffset.Point2GPSPos.Height, out entityBaseMeasureGPSAlignOffset.Point2Pos.Y, out entityBaseMeasureGPSAlignOffset.Point2Pos.X, out entityBaseMeasureGPSAlignOffset.Point2Pos.Z);
							// punto di rilevo
							ProjectContext.GpsStore.TryConvertPoint(entityBaseMeasureGPSAlignOffset.PointGPSPos.Latitude, entityBaseMeasureGPSAlignOffset.PointGPSPos.Longitude, entityBaseMeasureGPSAlignOffset.PointGPSPos.Height, out entityBaseMeasureGPSAlignOffset.PointPos.Y, out entityBaseMeasureGPSAlignOffset.PointPos.X, out entityBaseMeasureGPSAlignOffset.PointPos.Z);
							// imposto su stati la corretta localizzazione del punto di rilevo
							entityBaseMeasureGPSAlignOffset.State |= MeasureGPSState.PointOK | MeasureGPSState.GPSAlign12OK;
							entityBaseMeasureGPSAlignOffset.Save(db);
						}
					}
					else if(entityBase is FieldbookMeasureGPSDistDist) 
					{
						// Same three conversions and state bits as the align-offset case.
						FieldbookMeasureGPSDistDist entityBaseMeasureGPSDistDist = (FieldbookMeasureGPSDistDist)entityBase;
						// Questo punto può essere stato già corretto come RTCM sul controller
						if (!entityBaseMeasureGPSDistDist.RTCM31Measure)
						{
							// primo punto di allineamento
							ProjectContext.GpsStore.TryConvertPoint(entityBaseMeasureGPSDistDist.Point1GPSPos.Latitude, entityBaseMeasureGPSDistDist.Point1GPSPos.Longitude, entityBaseMeasureGPSDistDist.Point1GPSPos.Height, out entityBaseMeasureGPSDistDist.Point1Pos.Y, out entityBaseMeasureGPSDistDist.Point1Pos.X, out entityBaseMeasureGPSDistDist.Point1Pos.Z);
							// secondo punto di allineamento
							ProjectContext.GpsStore.TryConvertPoint(entityBaseMeasureGPSDistDist.Point2GPSPos.Latitude, entityBaseMeasureGPSDistDist.Point2GPSPos.Longitude, entityBaseMeasureGPSDistDist.Point2GPSPos.Height, out entityBaseMeasureGPSDistDist.Point2Pos.Y, out entityBaseMeasureGPSDistDist.Point2Pos.X, out entityBaseMeasureGPSDistDist.Point2Pos.Z);
							// punto di rilevo
							ProjectContext.GpsStore.TryConvertPoint(entityBaseMeasureGPSDistDist.PointGPSPos.Latitude, entityBaseMeasureGPSDistDist.PointGPSPos.Longitude, entityBaseMeasureGPSDistDist.PointGPSPos.Height, out entityBaseMeasureGPSDistDist.PointPos.Y, out entityBaseMeasureGPSDistDist.PointPos.X, out entityBaseMeasureGPSDistDist.PointPos.Z);
							// imposto su stati la corretta localizzazione del punto di rilevo
							entityBaseMeasureGPSDistDist.State |= MeasureGPSState.PointOK | MeasureGPSState.GPSAlign12OK;
							entityBaseMeasureGPSDistDist.Save(db);
						}
					}
					else if(entityBase is FieldbookMeasurePicPoint) 
					{
						// Every picture point is converted and the entry is saved, with no RTCM
						// check on this type.
						FieldbookMeasurePicPoint fieldbookMeasurePicPoint = (FieldbookMeasurePicPoint)entityBase;
						for (int j = 0; j < fieldbookMeasurePicPoint.Points.Count; j++)
						{
							// punto 
							ProjectContext.GpsStore.TryConvertPoint(fieldbookMeasurePicPoint.Points[j].PointGPSPos.Latitude, fieldbookMeasurePicPoint.Points[j].PointGPSPos.Longitude, fieldbookMeasurePicPoint.Points[j].PointGPSPos.Height, out fieldbookMeasurePicPoint.Points[j].PointPos.Y, out fieldbookMeasurePicPoint.Points[j].PointPos.X, out fieldbookMeasurePicPoint.Points[j].PointPos.Z);
						}
						fieldbookMeasurePicPoint.Save(db);
					}
				}

				// Sounder lines get their vertices converted and their Z range recomputed from
				// those vertices.
				for (int i = 0; i < this.SurveyDrawingData.Count; i++)
				{
					if (this.SurveyDrawingData[i] is ESounderLine)
					{
						ESounderLine ps = (ESounderLine)this.SurveyDrawingData[i];
						for (int j = 0; j < ps.Vertices.Count; j++)
						{
							ESounderLineVertex gv = (ESounderLineVertex)ps.Vertices[j];
							// On a failed conversion the vertex gets NaN X and Y, and Z is marked
							// as having no value.
							if (!ProjectContext.GpsStore.TryConvertPoint(gv.GPSPos.Latitude, gv.GPSPos.Longitude, gv.GPSPos.Height, out gv.Location.Y, out gv.Location.X, out gv.Location.Z))
							{
								gv.Location.X = double.NaN;
								gv.Location.Y = double.NaN;
								gv.Location.Z.IsValue = false;
								gv.Location.Z.Value = double.NaN;
							}

							// The Z range is seeded from the first vertex and widened by each
							// later vertex.
							if (j == 0)
							{
								ps.Z_Min = gv.Location.Z.Value;
								ps.Z_Max = gv.Location.Z.Value;
							}
							else
							{
								if (gv.Location.Z.Value < ps.Z_Min)
									ps.Z_Min = gv.Location.Z.Value;
								if (gv.Location.Z.Value > ps.Z_Max)
									ps.Z_Max = gv.Location.Z.Value;
							}
						}

						double dZSpread = Math.Abs(ps.Z_Max - ps.Z_Min);
						// A range narrower than 0.1 is widened to 0.2 around its middle. For
						// example, Z_Min 4.95 and Z_Max 5.00 give a mean of 4.975 and a new range
						// of 4.875 to 5.075.
						if (dZSpread < 0.1)
						{
							double dzMean = (ps.Z_Max + ps.Z_Min) / 2;
							ps.Z_Max = dzMean + 0.1;
							ps.Z_Min = dzMean - 0.1;
						}

						// Sounder lines are saved to ProjectContext.Database, not to the db
						// argument.
						ps.Save(ProjectContext.Database);
					}
				}
			}
			catch
			{
			}
			finally
			{
				// Runs even after a swallowed exception, so topo changes already queued by
				// AddTopoPoint are flushed and AutoReopen is reset in every case.
				ProjectContext.FlushTopoChanges();
				db.AutoReopen = false;
			}
		}

		/// <summary>
		/// The note is stamped in UTC, saved to the project database first, and then inserted at
		/// index 0 of Fieldbook.
		/// </summary>
		public void AddNote(string sNote)
		{
			FieldbookNote note = new FieldbookNote();
			note.Note = sNote;
			note.RecordDateTime = DateTime.Now.ToUniversalTime();

			note.Save(ProjectContext.Database);
			Fieldbook.Insert(0, note);
		}

		/// <summary>
		/// Each drawing and survey collection purges its layers against the same OwnerDocument.
		/// </summary>
		public void PurgeLayers()
		{
			SurveyDrawingData.PurgeLayers(OwnerDocument);
			EMP.PurgeLayers(OwnerDocument);
			Fieldbook.PurgeLayers(OwnerDocument);
			Parcels.PurgeLayers(OwnerDocument);
			DatumPoints.PurgeLayers(OwnerDocument);
			TopoPoints.PurgeLayers(OwnerDocument);
		}

		/// <summary>
		/// A measure matches when its PointID equals the point's DataFlags. Matches are gathered
		/// from the last fieldbook entry to the first, and only the four measure types are checked.
		/// </summary>
		public bool GetPointMeasures(TTopoPoint pPoint, out List<FieldbookBase> lstMeasures)
        {
			lstMeasures = new List<FieldbookBase>();
			for (int i = this.Fieldbook.Count - 1; i >= 0; i--)
			{
				CadEntity entityBase = this.Fieldbook[i];

				if (entityBase is FieldbookMeasureTPS)
				{
					FieldbookMeasureTPS entityBaseMeasureTPS = (FieldbookMeasureTPS)entityBase;
					if (entityBaseMeasureTPS.PointID == pPoint.DataFlags)
						lstMeasures.Add(entityBaseMeasureTPS);
				}
				else if (entityBase is FieldbookMeasureGPS)
				{
					FieldbookMeasureGPS entityBaseMeasureGPS = (FieldbookMeasureGPS)entityBase;
					if (entityBaseMeasureGPS.PointID == pPoint.DataFlags)
						lstMeasures.Add(entityBaseMeasureGPS);
				}

				else if (entityBase is FieldbookMeasureGPSAlignOffset)
				{
					FieldbookMeasureGPSAlignOffset entityBaseMeasureGPSAlignOffset = (FieldbookMeasureGPSAlignOffset)entityBase;
					if (entityBaseMeasureGPSAlignOffset.PointID == pPoint.DataFlags)
						lstMeasures.Add(entityBaseMeasureGPSAlignOffset);
				}

				else if (entityBase is FieldbookMeasureGPSDistDist)
				{
					FieldbookMeasureGPSDistDist entityBaseMeasureGPSDistDist = (FieldbookMeasureGPSDistDist)entityBase;
					if (entityBaseMeasureGPSDistDist.PointID == pPoint.DataFlags)
						lstMeasures.Add(entityBaseMeasureGPSDistDist);
				}
			}
			// The list is never null; true means it holds at least one measure.
			return lstMeasures.Count > 0;
        }
    }
}
