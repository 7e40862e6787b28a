/*
 * Models a straight two-point CAD segment for a surveying drawing and supplies the operations the
 * CadEntity base expects: rendering to the CAD canvas, Google Maps, OpenStreetMap and a GL 3D
 * scene, selection, object snaps, intersections, DXF export, record storage and station/offset
 * geometry. Start and End hold the coordinates, while StartRef and EndRef link each end to a
 * station point. UpdateFromPoints reads fresh coordinates through those ids, then either saves the
 * line or tells the caller to delete it. LoadFields must read fields in the order Save writes
 * them: base entity data, Start, End, StartRef, EndRef.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.Instruments;


namespace Surveying
{
	/// <summary>
	/// Z on each end is an optional XDouble, so several methods check Z.IsValue before using
	/// heights and fall back to 2D or to a result flagged as not valid.
	/// </summary>
	public class CadLine : CadEntity
	{
		/// <summary>
		/// Estremo A
		/// </summary>
		public XYZPoint Start;
		/// <summary>
		/// Estremo B
		/// </summary>
		public XYZPoint End;
		/// <summary>
		/// Id STazione estremo A
		/// </summary>
		public uint StartRef;
		/// <summary>
		/// Id Stazione estremo B
		/// </summary>
		public uint EndRef;

		public CadLine()
		{
			Start.Reset();
			End.Reset();
			// Parametri sempre validi
			StartRef = (uint)ResourceIds.GetInt (112902);
			EndRef = (uint)ResourceIds.GetInt (112906);
		}

		public override int EntityType ()
		{
			return ResourceIds.GetInt (112602);
		}

		/// <summary>
		/// Picks one of three CAD calls by mode. The selected style ignores color, linetype and
		/// width. Direction mode draws with cdmNormal. The entity's own linetype scale is
		/// multiplied by the global scale.
		/// </summary>
		public override bool DrawBase (XCAD cad, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
		{
			cad.ResetLinetypeParameters ();

			bool bdrwOk;
			if (mode == DrawingMode.cdmSelected)
			{
				bdrwOk = cad.DrawLineSelected (Start.X, Start.Y, Start.Z.Value,
					End.X, End.Y, End.Z.Value);
			}
			else if (mode == DrawingMode.cdmDirection)
			{
				bdrwOk = cad.DrawLineWithDirection (Start.X, Start.Y, Start.Z.Value,
					End.X, End.Y, End.Z.Value,
					iColor, iLType, iWidth, LineTypeScale2 * dGlobalLTScale, DrawingMode.cdmNormal);
			}
			else
			{
				bdrwOk = cad.DrawLine (Start.X, Start.Y, Start.Z,
					End.X, End.Y, End.Z,
					iColor, iLType, iWidth, LineTypeScale2 * dGlobalLTScale, mode);
			}

			return bdrwOk;
		}

		public override bool DrawBaseGoogleMap (short iColor, GoogleMap map, ref LatLngBounds.Builder bounds)
		{
			LatLng llA = ToLatLng (Start);
			LatLng llB = ToLatLng (End);
			// If either endpoint fails to convert, nothing is drawn, the bounds builder is left
			// untouched and false is returned.
			if (llA != null)
			{
				if (llB != null)
				{
					// Estensione
					bounds.Include (llA);
					// Estensione
					bounds.Include (llB);

					// Poligono
					PolygonOptions options = new PolygonOptions ();
					// A two-vertex polygon carries the segment, stroked in the entity color at
					// width 2.
					options.Add (llA, llB);
					options.InvokeStrokeColor (XCAD.CADColor2ARGB (iColor));
					options.InvokeStrokeWidth (2f);
					options.InvokeZIndex (ResourceIds.GetSingle (112634));
					map.AddPolygon (options);
					return true;
				}
			}
			return false;
		}

		public override bool DrawBaseGL3DViewer (short iColor, GL3DRenderer renderer, List<GLBasicEntity> lstEntities)
		{
			// Entità vuota
			GLLine ent = new GLLine();
			ent.SetColor (XCAD.CADColors [iColor]);
			// Unless both ends have a Z, both vertices go to Z 0, so the GL line never mixes a
			// real height with a missing one.
			if (Start.Z.IsValue && End.Z.IsValue)
			{
				// 3D
				ent.SetVerts (renderer, Start.X, Start.Y, Start.Z.Value,
					End.X, End.Y, End.Z.Value);
			}
			else
			{
				ent.SetVerts (renderer, Start.X, Start.Y, 0,
					End.X, End.Y, 0);
			}
			// Salvataggio in lista
			lstEntities.Add (ent);
			return true;
		}

		public override bool DrawBaseOsmMap (OsmMapViewer map, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
		{
			bool bdrwOk = false;
			// Riproiezione in WGS84
			GPSPosition gpsA;
			// Both ends must reproject to GPS positions; otherwise false is returned without
			// drawing.
			if (TryToGpsPosition (this.Start, out gpsA))
			{
				GPSPosition gpsB;
				if (TryToGpsPosition (this.End, out gpsB))
				{
					bdrwOk = map.DrawLine (gpsA, gpsB, XCAD.CADColor2ARGB (iColor), iLType, iWidth, LineTypeScale2 * dGlobalLTScale);
				}
			}
			return bdrwOk;
		}

		public override bool Select (SelectionType selType, RectangleD rect)
		{
			// The flag is true only for stWindowFull, so every other selection type runs the test
			// with false.
			return Maths.CheckIntersectionLineRect (selType == SelectionType.stWindowFull
				, Start, End, rect);
		}

		public override bool GetSnapPoint (List<CadEntity> lstSelected, CadEntity entToExclude, bool bInternalInt
			, OsnapType currOsnap, double dXtest, double dYtest, XDouble dZtest, bool bPrevPoint, XYZPoint pPrevPoint
			, ref double dXnewsnap, ref double dYnewsnap, ref XDouble dZnewsnap, ref OsnapType snapNew, ref double dNewDist)
		{
			// Every enabled snap mode offers its candidates to UpdateClosestSnap through the same
			// ref outputs and dNewDist, so each candidate competes with those offered before it,
			// across modes. bFound reports whether any was taken.
			bool bFound = false;
			if ((currOsnap & OsnapType.otExtreme) > 0)
			{
				// Punti iniziale e finale
				UpdateClosestSnap (dXtest, dYtest, dZtest, Start.X, Start.Y, Start.Z,
					OsnapType.otExtreme, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bFound);
				UpdateClosestSnap (dXtest, dYtest, dZtest, End.X, End.Y, End.Z,
					OsnapType.otExtreme, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bFound);
			}
			if ((currOsnap & OsnapType.otMedium) > 0)
			{
				// Parte centrale
				XYZPoint m = Maths.CalcMediumPoint (Start, End);
				UpdateClosestSnap (dXtest, dYtest, dZtest, m.X, m.Y, m.Z, OsnapType.otMedium, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bFound);
			}
			if ((currOsnap & OsnapType.otPerpendicular) > 0)
			{
				// Perpendicolare
				if (bPrevPoint)
				{
					double dXperpInters, dYperpInters, dDist;
					XDouble dZperpInters;
					double dPerp;
					Maths.XYZ2DistSq (Start.X, Start.Y, Start.Z, End.X, End.Y, End.Z, pPrevPoint.X,
						pPrevPoint.Y, out dXperpInters, out dYperpInters, out dZperpInters, out dPerp, out dDist);
					UpdateClosestSnap (dXtest, dYtest, dZtest, dXperpInters, dYperpInters, dZperpInters, OsnapType.otPerpendicular, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bFound);
				}
			}
			if ((currOsnap & OsnapType.otIntersection) > 0)
			{
				// Nearest, interferenza con altre entità
				List<XYZPoint> lstIntPoints = new List<XYZPoint> ();
				// Each other selected entity except entToExclude appends its crossings with this
				// segment to one shared list.
				foreach (CadEntity ent in lstSelected)
				{
					if (ent != this && ent != entToExclude)
					{
						int j = ent.LineIntersection (Start, End, bInternalInt, ref lstIntPoints);
					}
				}
				foreach (XYZPoint ip in lstIntPoints)
				{
					UpdateClosestSnap (dXtest, dYtest, dZtest, ip.X, ip.Y, ip.Z, OsnapType.otIntersection, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist, ref bFound);
				}
			}
			return bFound;
		}

		public override int LineIntersection (XYZPoint p1, XYZPoint p2, bool bInternal, ref List<XYZPoint> lstIntPoints)
		{
			bool bOnLine;
			XYZPoint IP = new XYZPoint ();
			// IntersectSegments fills only X and Y of IP. bOnLine decides the case when bInternal
			// is set; with bInternal false, any intersection found is added.
			if (Maths.IntersectSegments (p1, p2, Start, End, out IP.X, out IP.Y, out bOnLine))
			{
				if (!bInternal || (bInternal && bOnLine))
				{
					lstIntPoints.Add (IP);
					return 1;
				}
				else
				{
					return 0;
				}
			}
			return 0;
		}

		public override int CircleIntersection(XYZPoint pC, double dRadius, ref List<XYZPoint> lstIntPoints)
		{
			return 0;
		}

		public override int ArcIntersection(XYZPoint pC, double dRadius, double dAng1, double dAng2, bool bClockwise, ref List<XYZPoint> lstIntPoints)
		{
			return 0;
		}

		/// <summary>
		/// Writes a DXF LINE as the 0/LINE pair, then the common entity data, then codes 10/20 and
		/// 11/21 for the ends. The Z codes 30 and 31 appear only when bDXF3D is set and that end
		/// has a Z. Distances are formatted in the document's distance units.
		/// </summary>
		public override void DxfOut (StreamWriter sw, CommandLineInvoker docMain, string sDXFFile, bool bDXF3D)
		{
			// Starting Segment2
			WriteDxfPair2 (sw, "0", "LINE");
			WriteDxf (sw, docMain);
			WriteDxfPair2 (sw, "10", FormatDistance (Start.X, docMain.LineStore.UnitSettings.DistanceUnits)); // Start point, X
			WriteDxfPair2 (sw, "20", FormatDistance (Start.Y, docMain.LineStore.UnitSettings.DistanceUnits)); // Start point, Y
			if (Start.Z.IsValue)
			{
				if (bDXF3D)
				{
					WriteDxfPair2 (sw, "30", FormatDistance (Start.Z.Value, docMain.LineStore.UnitSettings.DistanceUnits)); // Start point, Z
				}
			}
			WriteDxfPair2 (sw, "11", FormatDistance (End.X, docMain.LineStore.UnitSettings.DistanceUnits)); // End point, X
			WriteDxfPair2 (sw, "21", FormatDistance (End.Y, docMain.LineStore.UnitSettings.DistanceUnits)); // End point, Y
			if (End.Z.IsValue)
			{
				if (bDXF3D)
				{
					WriteDxfPair2 (sw, "31", FormatDistance (End.Z.Value, docMain.LineStore.UnitSettings.DistanceUnits)); // End point, Z
				}
			}
		}

		public void LoadFields (RecordFile db, long id)
		{
			// Handle comes from the record id rather than from the stream.
			Handle = id;
			ReadFrom (db);
			Start = db.ReadPoint3D ();
			End = db.ReadPoint3D ();
			StartRef = db.ReadUInt ();
			EndRef = db.ReadUInt ();
		}

		public override void Save (RecordFile db)
		{
			// SyncRoot makes the counter increment and the append one atomic step. A DataFlags of
			// 0 first gets a new counter value. A Handle equal to the resource value appends a new
			// record; any other Handle opens the existing record for editing. If the append
			// returns 0 or less, or the edit cannot begin, nothing is written.
			lock (db.SyncRoot) // Blocco per generare nuovo Id atomico
			{
				bool bExists = false;
				if (DataFlags == 0)
				{
					// Calcolo Id
					DataFlags = db.IncrementCounter ();
				}
				if (Handle == ResourceIds.GetInt (112774))
				{
					// Add
					Handle = db.AppendRecord ((short)ResourceIds.GetInt (112778), (ushort)ResourceIds.GetInt (112782)
						, (uint)ResourceIds.GetInt (112786));
					bExists = Handle > 0;
				}
				else
				{
					// Exists
					bExists = db.TryBeginEdit (Handle);
				}
				// Salvataggio
				if (bExists)
				{
					// Entità base
					WriteTo (db);
					// Parametri custom
					db.Write (Start);
					db.Write (End);
					db.Write (StartRef);
					db.Write (EndRef);
					// Occorre salvare in ogni caso l'oggetto
					db.CommitRecord ();
				}
			}
		}

		public override bool ProjectToEntity (double dX, double dY, double dDistance
			, out double dXNew, out double dYNew, out XDouble dZNew, bool bUpdate)
		{
			// Moves whichever end is nearer to (dX, dY) in plan; on a tie End is chosen. Example:
			// Start (0,0), End (10,0) and point (2,1) give distances 2.24 and 8.06, so Start is
			// recomputed from itself toward End at station -dDistance. With bUpdate false only the
			// outputs are filled.
			if (Maths.Distance2D (dX, dY, Start.X, Start.Y)
				< Maths.Distance2D (dX, dY, End.X, End.Y))
			{
				// Estremo 1
				double dStat, dOffs;
				Maths.DistSq2XY (Start.X, Start.Y, Start.Z,
					End.X, End.Y, End.Z, -dDistance, 100000, out dXNew, out dYNew, out dStat, out dOffs, out dZNew);
				if (bUpdate)
				{
					// Aggiornamento
					Start.X = dXNew;
					Start.Y = dYNew;
					Start.Z = dZNew;
				}
			}
			else
			{
				// Estremo 2
				double dStat, dOffs;
				Maths.DistSq2XY (End.X, End.Y, End.Z,
					Start.X, Start.Y, Start.Z, -dDistance, 100000, out dXNew, out dYNew, out dStat, out dOffs, out dZNew);
				if (bUpdate)
				{
					// Aggiornamento
					End.X = dXNew;
					End.Y = dYNew;
					End.Z = dZNew;
				}
			}
			// Ok punto d'intersezione trovato
			return true;
		}

		public override bool XYZ2StationOffset (double dX, double dY
			, out double dXProj, out double dYProj, out XDouble dZProj, out double dStation, out double dOffset, out double dDirection)
		{
			// Direction depends only on the two endpoints, not on the input point, and matches
			// Angle.
			Maths.XYZ2DistSq (Start.X, Start.Y, Start.Z, End.X, End.Y, End.Z, dX,
				dY, out dXProj, out dYProj, out dZProj, out dStation, out dOffset);
			// Direzione (da est, antioaria)
			double dX1, dY1, dDist, dSinAng, dCosAng;
			Maths.Versore (Start.X, Start.Y, End.X, End.Y, out dX1, out dY1, out dDist, out dSinAng, out dCosAng);
			dDirection = Maths.Versore2Ang (dX1, dY1);
			return true;
		}

		public override bool EvaluatePoint (double dStation, double dOffset, out double dXCalc,
			out double dYCalc, out XDouble dZCalc, out double dDir, out double dDist,
			out XDouble dZEntity)
		{
			// Calcolo
			Maths.DistSq2XY (Start.X, Start.Y, Start.Z,
				End.X, End.Y, End.Z, dStation, dOffset, out dXCalc,
				out dYCalc, out dDir, out dDist, out dZEntity);
			dZCalc = dZEntity;
			return true;
		}

		public override RectangleD BoundingBox ()
		{
			// Plan extent only. Example: Start (5,2), End (1,7) gives X1 1, Y1 2, X2 5, Y2 7.
			return new RectangleD { X1 = Math.Min (Start.X, End.X)
				, Y1 = Math.Min (Start.Y, End.Y)
				, X2 = Math.Max (Start.X, End.X)
				, Y2 = Math.Max (Start.Y, End.Y)
			};
		}

		public override double Length ()
		{
			// Plan length; Z is ignored even when present.
			return Maths.Distance2D (Start, End);
		}

		public XDouble Length3D ()
		{
			// Needs both heights; otherwise the result is flagged not valid and carries a resource
			// value.
			if (Start.Z.IsValue && End.Z.IsValue)
			{
				return new XDouble (Maths.Distance3D (Start, End), true);
			}
			return new XDouble (ResourceIds.GetDouble (112826), false);
		}

		public XDouble DeltaZ ()
		{
			if (Start.Z.IsValue && End.Z.IsValue)
			{
				// End minus Start, so a line rising from Z 10 to 12.5 gives 2.5.
				return new XDouble (End.Z.Value - Start.Z.Value, true);
			}
			return new XDouble (ResourceIds.GetDouble (112842), false);
		}

		public double Angle ()
		{
			double dX1, dY1, dDist, dSinAng, dCosAng;
			Maths.Versore (Start, End, out dX1, out dY1, out dDist, out dSinAng, out dCosAng);
			return Maths.Versore2Ang (dX1, dY1);
		}

		public override CadEntity GetEntityAtParam (double dOffset)
		{
			// Generazione 2 punti mancanti dal centro verso gli estremi
			double dDir, dDist;
			// Builds a parallel copy at dOffset. The second end is computed from End back toward
			// Start, so its offset is negated to land on the same side as the first.
			XYZPoint p1 = new XYZPoint (), p2 = new XYZPoint ();
			// Estremo 1
			Maths.DistSq2XY (this.Start.X, this.Start.Y, this.Start.Z, this.End.X, this.End.Y, this.End.Z, 100000, dOffset, out p1.X, out p1.Y, out dDir, out dDist, out p1.Z);
			// Estremo 2
			Maths.DistSq2XY (this.End.X, this.End.Y, this.End.Z, this.Start.X, this.Start.Y, this.Start.Z, 100000, -dOffset, out p2.X, out p2.Y, out dDir, out dDist, out p2.Z);
			// The copy takes the color, layer, linetype and linetype scale; its refs keep the
			// constructor defaults.
			CadLine xSegm = new CadLine();
			xSegm.ColorIndex = this.ColorIndex;
			xSegm.LayerIndex = this.LayerIndex;
			xSegm.LineTypeIndex = this.LineTypeIndex;
			xSegm.LineTypeScale2 = this.LineTypeScale2;
			xSegm.Start = p1;
			xSegm.End = p2;
			return xSegm;
		}

		public override void UpdateFromPoints (RecordFile db, CommandLineInvoker docMain, out bool bDelete)
		{
			bool bPoint1Changed = false, bPoint2Changed = false;
			bool bPoint1Deleted = false;
			bool bPoint2Deleted = false;
			// A ref of 0 is skipped. TryFindPoint writes straight into Start or End through ref.
			// If either point is reported deleted, bDelete is set and nothing is saved. Otherwise
			// the line is saved only when at least one point changed.
			bDelete = false;
			// Cerca punti modificati
			if (StartRef > 0)
			{
				bPoint1Changed = docMain.TryFindPoint (StartRef, ref Start, out bPoint1Deleted);
			}
			if (EndRef > 0)
			{
				bPoint2Changed = docMain.TryFindPoint (EndRef, ref End, out bPoint2Deleted);
			}
			if (bPoint1Deleted || bPoint2Deleted)
			{
				// Cancellazione entità
				bDelete = true;
				return;
			}
			// Ok Aggiornamento
			if (bPoint1Changed || bPoint2Changed)
			{
				Save (db);
			}
		}

		/// <summary>
		/// Reverses the line's direction. Swapping the refs along with the coordinates keeps each
		/// ref tied to its own point.
		/// </summary>
		public override void Reset2 ()
		{
			// Coordinate; inversione con funzione generica
			Common.Swap (ref Start, ref End);
			// Id Punti Controllo
			Common.Swap (ref StartRef, ref EndRef);
		}
	}
}
