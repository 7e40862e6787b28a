/*
 * Models a surveying polyline as an ordered list of PointRecord vertices. Each vertex's Distance
 * value makes the segment it starts either straight or, through Maths.BulgeToArc, a circular arc.
 * Drawing on the CAD view and on Google and OSM maps, snapping, rectangle selection,
 * intersections, length, station and offset, and offset copies all walk consecutive vertex pairs
 * and send each segment to line or arc geometry, often through one reused CadLine or CadArc. The
 * cached Bounds, the elevation range and IsClosed are derived state: UpdateExtent and
 * UpdateClosedFlag rebuild them, Load runs both, Save runs UpdateExtent, and AddVertex and
 * InsertVertex run neither. Persistence to a RecordFile either embeds the vertex records in the
 * entity record or saves each vertex on its own, and UpdateFromPoints pulls vertex positions from
 * the points their Codes link to before saving again.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MIRITIA.Core;
using MIRITIA.Cad;
using XPAD.Drawing;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using MIRITIA.GMaps;

namespace Surveying
{
	/// <summary>
	/// A CadEntity whose whole geometry is the Vertices list: each segment runs from a vertex to
	/// the next one visited, and its shape comes from the starting vertex's Distance value. Values
	/// used as counts, indices, tolerances and flags are read from ResourceIds rather than written
	/// inline.
	/// </summary>
	public class PolylineEntity : CadEntity
	{
		private const int SDE_POLYLINE = -100;

		// FIELDS ===============================================================
		public bool IsClosed;
		/// <summary>
		/// Ordered vertex records. A record's Distance governs the segment that starts at it: when
		/// it equals the straight-segment value read from ResourceIds the segment is a line;
		/// otherwise BulgeToArc turns it into an arc. Drawing, length and intersection code skip
		/// segments where BulgeToArc fails. Code links a vertex to a point that
		/// appState.TryFindPoint can look up in UpdateFromPoints.
		/// </summary>
		public List<PointRecord> Vertices;
		/// <summary>
		/// Cached plan extent, rebuilt only by UpdateExtent. DrawBase culling, Select's early
		/// reject, BoundingBox and the drawing-extension pass all read it, so it lags behind direct
		/// edits to Vertices until UpdateExtent runs.
		/// </summary>
		public RectangleD Bounds;
		/// <summary>
		/// Lowest and highest elevation seen by UpdateExtent. When no vertex has a valid Z, the
		/// range keeps the Z of the vertex read first, whose IsValue is then false.
		/// </summary>
		public XDouble MinElevation;
		public XDouble MaxElevation;
		/// <summary>
		/// Shape kind, persisted as a short. In UpdateFromPoints, two of its values combined with a
		/// matching vertex count make the vertices be rebuilt as rectangle corners from two or
		/// three referenced points.
		/// </summary>
		public PolylineType CurveType;
		/// <summary>
		/// Chooses the storage layout used by Save, Load and Delete. When true, the real vertex
		/// count and the vertex records are written inside this entity's record. When false, a
		/// ResourceIds marker is written as the count and each vertex is saved through its own
		/// PointRecord.Save after the record. It also decides whether AppendClosingVertex reuses an
		/// existing vertex object.
		/// </summary>
		public bool SavesVerticesSeparately;
		/// <summary>
		/// Persisted with Label and State only in the format versions read by Load's later branch;
		/// no geometry code here reads it.
		/// </summary>
		public int ExtraValue;
		public string Label;
		/// <summary>
		/// Flag word saved as a short; IsSplineFit reads and writes one bit group of it through
		/// ResourceIds masks.
		/// </summary>
		public DrawingPolylineState State;

		// METHODS ==============================================================
		public PolylineEntity ()
		{
			// Apart from the empty vertex list and the label, each field starts from a ResourceIds
			// value; the bounds and elevations keep these values until UpdateExtent runs on real
			// vertices.
			IsClosed = (ResourceIds.GetInt (115034) != 0);
			Vertices = new List<PointRecord> ();
			Bounds.X1 = ResourceIds.GetDouble (115038);
			Bounds.Y1 = ResourceIds.GetDouble (115046);
			Bounds.X2 = ResourceIds.GetDouble (115054);
			Bounds.Y2 = ResourceIds.GetDouble (115062);
			MinElevation.IsValue = (ResourceIds.GetInt (115070) != 0);
			MinElevation.Value = ResourceIds.GetDouble (115074);
			MaxElevation.IsValue = (ResourceIds.GetInt (115082) != 0);
			MaxElevation.Value = ResourceIds.GetDouble (115086);
			CurveType = (PolylineType)ResourceIds.GetInt (115094);
			SavesVerticesSeparately = (ResourceIds.GetInt (115098) != 0);
			ExtraValue = ResourceIds.GetInt (115102);
			Label = "";
			State = (DrawingPolylineState)ResourceIds.GetInt (115106);
		}

		public override int EntityType()
		{
			return ResourceIds.GetInt (113086);
		}

		/// <summary>
		/// Derives IsClosed from geometry alone. With enough vertices it compares the plan (XY)
		/// distance between the vertices the code names first and last against a ResourceIds
		/// tolerance, so ends that coincide in plan count as closed even when their elevations
		/// differ. Too few vertices give a fixed ResourceIds flag. Load and AppendClosingVertex
		/// call it; other vertex edits do not.
		/// </summary>
		public void UpdateClosedFlag()
		{
			if (Vertices.Count > ResourceIds.GetInt (113090)) {
				PointRecord first = Vertices [ResourceIds.GetInt (113094)];
				PointRecord last = Vertices [Vertices.Count - ResourceIds.GetInt (113098)];
				IsClosed = (Maths.Distance2D (first.Location, last.Location) < ResourceIds.GetDouble (113102));
			} else {
				IsClosed = (ResourceIds.GetInt (113110) != 0);
			}
		}

		/// <summary>
		/// Draws the polyline on the CAD view in one of three ways, chosen by mode and linetype
		/// settings, after two early exits. Each path returns a ResourceIds flag rather than a
		/// report of what was drawn.
		/// </summary>
		public override bool DrawBase(XCAD cad, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
		{
			// During the extension pass nothing is drawn. Unless mode is the one excluded
			// ResourceIds mode, the two Bounds corners, paired with the min and max elevations,
			// widen the drawing extension. This is only correct if Bounds is current.
			if (cad.CalculatingExtension && Vertices.Count > ResourceIds.GetInt (113114)) {
				if ((int)mode != ResourceIds.GetInt (113118)) {
					cad.SetDrawingExtension (Bounds.X1, Bounds.Y1, MinElevation);
					cad.SetDrawingExtension (Bounds.X2, Bounds.Y2, MaxElevation);
				}
				return ResourceIds.GetInt (113122) != 0;
			}

			// One drawing mode is remapped to another before any branch is chosen, so every later
			// mode comparison sees the replacement value.
			if ((int)mode == ResourceIds.GetInt (113126))
				mode = (DrawingMode)ResourceIds.GetInt (113130);

			// If the current view doesn't overlay polyline bounding box, don't draw
			RectangleD rectView = cad.GetCurrentView ();
			// Culling: a polyline with too few vertices, or whose cached Bounds lies wholly left,
			// right, above or below the current view rectangle, returns before any drawing call.
			if (Vertices.Count <= ResourceIds.GetInt (113134) || Bounds.X2 < rectView.X1 ||
				Bounds.X1 > rectView.X2 || Bounds.Y1 > rectView.Y2 || Bounds.Y2 < rectView.Y1)
				return ResourceIds.GetInt (113266) != 0;

			bool bClockWise;
			double dX1, dY1, dRadius, dX2, dY2;
			PointRecord prevVertex, vertex;
			// Selected-mode drawing: each segment goes through DrawLineSelected or DrawArcSelected
			// using the raw Z.Value of its vertices, whether or not IsValue is set.
			if ((int)mode == ResourceIds.GetInt (113138)) {
				bool bOpenGL2Support = cad.BeginDrawSelected ();
				try {
					prevVertex = Vertices [ResourceIds.GetInt (113142)];
					for (int i = ResourceIds.GetInt (113146); i < Vertices.Count; i += ResourceIds.GetInt (113158)) {
						vertex = Vertices [i];
						if (prevVertex.Distance == ResourceIds.GetDouble (113150)) {
							cad.DrawLineSelected (prevVertex.Location.X, prevVertex.Location.Y, prevVertex.Location.Z.Value, vertex.Location.X, vertex.Location.Y, vertex.Location.Z.Value);
						} else if (Maths.BulgeToArc (prevVertex.Location.X, prevVertex.Location.Y, vertex.Location.X, vertex.Location.Y, prevVertex.Distance, out dX1, out dY1, out dRadius, out dX2, out dY2, out bClockWise)) {
							cad.DrawArcSelected (dX1, dY1, prevVertex.Location.Z.Value, dRadius, dX2, dY2, bClockWise);
						}
						prevVertex = vertex;
					}
				} catch {
				} finally {
					// EndDrawSelected is paired with a successful BeginDrawSelected. It runs even
					// when an exception ends the loop early, because the empty catch absorbs the
					// exception and finally always executes.
					if (bOpenGL2Support) {
						cad.EndDrawSelected ();
					}
				}
			} else if (cad.UseLinetypes && iLType > ResourceIds.GetInt (113162) || (int)mode == ResourceIds.GetInt (113166)) {
				// This branch runs when UseLinetypes holds and iLType exceeds a ResourceIds value,
				// or when mode alone matches a specific mode, because && binds tighter than ||.
				// Segments are drawn one at a time, each with the scale LineTypeScale2 *
				// dGlobalLTScale.
				cad.ResetLinetypeParameters ();
				prevVertex = Vertices [ResourceIds.GetInt (113170)];
				for (int i = ResourceIds.GetInt (113174); i < Vertices.Count; i += ResourceIds.GetInt (113202)) {
					vertex = Vertices [i];
					if (prevVertex.Distance == ResourceIds.GetDouble (113178)) {
						// In one particular mode, segments use the WithDirection variants. These
						// receive a fixed ResourceIds mode instead of mode and take Z as a plain
						// double, while the ordinary DrawLine and DrawArc calls pass the XDouble Z
						// through.
						if ((int)mode == ResourceIds.GetInt (113186)) {
							cad.DrawLineWithDirection (prevVertex.Location.X, prevVertex.Location.Y, prevVertex.Location.Z.Value, vertex.Location.X, vertex.Location.Y, vertex.Location.Z.Value, iColor, iLType, iWidth, LineTypeScale2 * dGlobalLTScale, (DrawingMode)ResourceIds.GetInt (113190));
						} else {
							cad.DrawLine (prevVertex.Location.X, prevVertex.Location.Y, prevVertex.Location.Z, vertex.Location.X, vertex.Location.Y, vertex.Location.Z, iColor, iLType, iWidth, LineTypeScale2 * dGlobalLTScale, mode);
						}
					} else if (Maths.BulgeToArc (prevVertex.Location.X, prevVertex.Location.Y, vertex.Location.X, vertex.Location.Y, prevVertex.Distance, out dX1, out dY1, out dRadius, out dX2, out dY2, out bClockWise)) {
						if ((int)mode == ResourceIds.GetInt (113194)) {
							cad.DrawArcWithDirection (dX1, dY1, prevVertex.Location.Z.Value, dRadius, dX2, dY2, bClockWise, iColor, iLType, iWidth, LineTypeScale2 * dGlobalLTScale, (DrawingMode)ResourceIds.GetInt (113198));
						} else {
							cad.DrawArc (dX1, dY1, prevVertex.Location.Z, dRadius, dX2, dY2, bClockWise, iColor, iLType, iWidth, LineTypeScale2 * dGlobalLTScale, mode);
						}
					}
					prevVertex = vertex;
				}
			} else if (cad.BoundingBoxVisible (Bounds)) {
				// Path-based drawing: consecutive straight segments are collected into one Android
				// Path in screen coordinates and drawn with DrawPolylineScreen, while each arc is
				// drawn on its own with DrawArc. bFirst decides whether the next vertex opens a
				// subpath with MoveTo or extends it with LineTo.
				bool bFirst = ResourceIds.GetInt (113206) != 0;
				int iScreenX, iScreenY;
				int iCount = ResourceIds.GetInt (113210);
				Android.Graphics.Path path = cad.GetCurrentPath ();
				for (int i = ResourceIds.GetInt (113214); i < Vertices.Count; i += ResourceIds.GetInt (113254)) {
					vertex = Vertices [i];
					cad.Drawing2Screen (vertex.Location.X, vertex.Location.Y, vertex.Location.Z, out iScreenX, out iScreenY);
					if (bFirst) {
						path.MoveTo ((float)iScreenX, (float)iScreenY);
						bFirst = ResourceIds.GetInt (113218) != 0;
					} else {
						path.LineTo ((float)iScreenX, (float)iScreenY);
					}
					iCount += ResourceIds.GetInt (113222);
					// A vertex with a non-straight Distance ends the current run. That vertex is
					// already on the path, so the run stops exactly where the arc starts. The path
					// is flushed if its point count passes a ResourceIds value, then reset, and
					// the arc to the following vertex is drawn separately. bFirst is reloaded from
					// ResourceIds before the next vertex.
					if (vertex.Distance != ResourceIds.GetDouble (113226)) {
						if (iCount > ResourceIds.GetInt (113234)) {
							cad.DrawPolylineScreen (path, iColor, iWidth);
						}
						iCount = ResourceIds.GetInt (113238);
						path.Reset ();
						bFirst = ResourceIds.GetInt (113242) != 0;
						// Guards the read of the arc's end vertex so the index stays inside the
						// list.
						if (i < Vertices.Count - ResourceIds.GetInt (113246)) {
							PointRecord next = Vertices [i + ResourceIds.GetInt (113250)];
							if (Maths.BulgeToArc (vertex.Location.X, vertex.Location.Y, next.Location.X, next.Location.Y, vertex.Distance, out dX1, out dY1, out dRadius, out dX2, out dY2, out bClockWise)) {
								cad.DrawArc (dX1, dY1, vertex.Location.Z, dRadius, dX2, dY2, bClockWise, iColor, iLType, iWidth, LineTypeScale2 * dGlobalLTScale, mode);
							}
						}
					}
				}
				// Flushes the straight run still pending after the last vertex.
				if (iCount > ResourceIds.GetInt (113258)) {
					cad.DrawPolylineScreen (path, iColor, iWidth);
				}
			}
			return ResourceIds.GetInt (113262) != 0;
		}

		/// <summary>
		/// Returns the segment that ComputeStationOffset matched to ptTest as a standalone CadLine
		/// or CadArc. The copy carries this entity's color, layer, linetype and linetype scale, and
		/// the vertex Codes as point references. iSegment is used as the index of the segment's
		/// start vertex. segment stays null when no projection is found, the index is out of range,
		/// or BulgeToArc fails.
		/// </summary>
		public bool TryGetSegmentAt(XYZPoint ptTest, out CadEntity segment)
		{
			bool found = ResourceIds.GetInt (113270) != 0;
			segment = null;
			bool bClockWise;
			double dXProj, dYProj, dStation, dOffset, dDirection, dCenterX, dCenterY, dRadius, dAngle1, dAngle2;
			XDouble dZProj;
			int iSegment;
			if (ComputeStationOffset (ptTest.X, ptTest.Y, out dXProj, out dYProj, out dZProj, out dStation, out dOffset, out dDirection, out iSegment)) {
				// iSegment must leave room for an end vertex: it has to be at least a ResourceIds
				// value and below Count minus another, so the read of the end vertex stays in
				// range.
				if (iSegment >= ResourceIds.GetInt (113274) && iSegment < Vertices.Count - ResourceIds.GetInt (113278)) {
					PointRecord startVertex = Vertices [iSegment];
					PointRecord endVertex = Vertices [iSegment + ResourceIds.GetInt (113282)];
					if (startVertex.Distance == ResourceIds.GetDouble (113286)) {
						CadLine line = new CadLine ();
						line.ColorIndex = ColorIndex;
						line.LayerIndex = LayerIndex;
						line.LineTypeIndex = LineTypeIndex;
						line.LineTypeScale2 = LineTypeScale2;
						line.StartRef = startVertex.Code;
						line.EndRef = endVertex.Code;
						line.Start = startVertex.Location;
						line.End = endVertex.Location;
						segment = line;
						found = ResourceIds.GetInt (113294) != 0;
					} else if (Maths.BulgeToArc (startVertex.Location.X, startVertex.Location.Y, endVertex.Location.X, endVertex.Location.Y, startVertex.Distance, out dCenterX, out dCenterY, out dRadius, out dAngle1, out dAngle2, out bClockWise)) {
						CadArc arc = new CadArc ();
						arc.ColorIndex = ColorIndex;
						arc.LayerIndex = LayerIndex;
						arc.LineTypeIndex = LineTypeIndex;
						arc.LineTypeScale2 = LineTypeScale2;
						arc.StartPointHandle = startVertex.Code;
						arc.EndPointHandle = endVertex.Code;
						arc.StartAngle = dAngle1;
						arc.EndAngle = dAngle2;
						arc.Clockwise = bClockWise;
						// The arc center's Z comes from ResourceIds values, not from either
						// vertex.
						arc.Center = new XYZPoint (dCenterX, dCenterY, ResourceIds.GetDouble (113298), ResourceIds.GetInt (113306) != 0);
						arc.Radius = dRadius;
						segment = arc;
						found = ResourceIds.GetInt (113310) != 0;
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Adds the polyline to a Google map. Vertices are converted with ToLatLng, points that
		/// convert to null are left out, and each kept point also extends the caller's LatLngBounds
		/// builder. Nothing is added when the vertex read before the loop does not convert. Color
		/// comes from CADColor2ARGB; width and z-index come from ResourceIds.
		/// </summary>
		public override bool DrawBaseGoogleMap(short iColor, GoogleMap map, ref LatLngBounds.Builder bounds)
		{
			if (Vertices.Count > ResourceIds.GetInt (113314)) {
				LatLng point = ToLatLng (Vertices [ResourceIds.GetInt (113318)].Location);
				if (point != null) {
					PolylineOptions options = new PolylineOptions ();
					for (int i = ResourceIds.GetInt (113322); i < Vertices.Count; i += ResourceIds.GetInt (113326)) {
						point = ToLatLng (Vertices [i].Location);
						if (point == null)
							continue;
						options.Add (point);
						bounds.Include (point);
					}
					options.InvokeColor (XCAD.CADColor2ARGB ((int)iColor));
					options.InvokeWidth (ResourceIds.GetSingle (113330));
					options.InvokeZIndex (ResourceIds.GetSingle (113334));
					map.AddPolyline (options);
					return ResourceIds.GetInt (113338) != 0;
				}
				return ResourceIds.GetInt (113342) != 0;
			}
			return ResourceIds.GetInt (113346) != 0;
		}

		/// <summary>
		/// Same walk for the OSM viewer. GPS positions from TryToGpsPosition are collected in
		/// vertex order and handed, together with color, linetype, width and global linetype scale,
		/// to map.DrawPolyline. Its result is returned after the list is cleared.
		/// </summary>
		public override bool DrawBaseOsmMap(OsmMapViewer map, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
		{
			if (Vertices.Count > ResourceIds.GetInt (113462)) {
				GPSPosition position;
				if (TryToGpsPosition (Vertices [ResourceIds.GetInt (113466)].Location, out position)) {
					List<GPSPosition> positions = new List<GPSPosition> ();
					for (int i = ResourceIds.GetInt (113470); i < Vertices.Count; i += ResourceIds.GetInt (113474)) {
						TryToGpsPosition (Vertices [i].Location, out position);
						positions.Add (position);
					}
					bool bDrawn = map.DrawPolyline (positions, XCAD.CADColor2ARGB ((int)iColor), iLType, iWidth, dGlobalLTScale);
					positions.Clear ();
					return bDrawn;
				}
				return ResourceIds.GetInt (113478) != 0;
			}
			return ResourceIds.GetInt (113482) != 0;
		}

		/// <summary>
		/// Appends without touching Bounds, the elevations or IsClosed; call UpdateExtent and
		/// UpdateClosedFlag afterwards when those must reflect the new vertex.
		/// </summary>
		public void AddVertex(PointRecord vert)
		{
			Vertices.Add (vert);
		}

		/// <summary>
		/// Same as AddVertex at a given index; List.Insert throws ArgumentOutOfRangeException when
		/// position is negative or greater than Count.
		/// </summary>
		public void InsertVertex(int position, PointRecord vert)
		{
			Vertices.Insert (position, vert);
		}

		/// <summary>
		/// Closes the outline by appending a vertex that repeats the one chosen by a ResourceIds
		/// index. With SavesVerticesSeparately, the same PointRecord object is added twice, so an
		/// edit through either entry shows in both. Otherwise a new record takes this entity's
		/// DataFlags as Revision plus the chosen vertex's Code and Location, leaving its other
		/// fields at their defaults. UpdateClosedFlag then recomputes IsClosed from the resulting
		/// ends.
		/// </summary>
		public void AppendClosingVertex()
		{
			if (SavesVerticesSeparately) {
				Vertices.Add (Vertices [ResourceIds.GetInt (113486)]);
			} else {
				PointRecord vert = new PointRecord ();
				vert.Revision = DataFlags;
				vert.Code = Vertices [ResourceIds.GetInt (113490)].Code;
				vert.Location = Vertices [ResourceIds.GetInt (113494)].Location;
				Vertices.Add (vert);
			}
			UpdateClosedFlag ();
		}

		/// <summary>
		/// Offers each segment to CadLine.GetSnapPoint or CadArc.GetSnapPoint on one reused line
		/// and one reused arc, passing this entity as the one to exclude. The ref results (snap
		/// position, type and distance) are shared, so each segment's call receives the values left
		/// by earlier segments. checked_ takes the ResourceIds success value when any segment
		/// reports a snap.
		/// </summary>
		public override bool GetSnapPoint(List<CadEntity> lstSelected, CadEntity entToExclude, bool bInternalInt, OsnapType currOsnap, double dXtest, double dYtest, XDouble dZtest, bool bPrevPoint, XYZPoint pPrevPoint, ref double dXnewsnap, ref double dYnewsnap, ref XDouble dZnewsnap, ref OsnapType snapNew, ref double dNewDist)
		{
			bool checked_ = ResourceIds.GetInt (113498) != 0;

			if (Vertices.Count > ResourceIds.GetInt (113502)) {
				PointRecord vertex;
				CadLine line = new CadLine ();
				CadArc arc = new CadArc ();
				PointRecord prevVertex = Vertices [ResourceIds.GetInt (113506)];
				for (int i = ResourceIds.GetInt (113510); i < Vertices.Count; i += ResourceIds.GetInt (113554)) {
					vertex = Vertices [i];
					// bInternalInt is rebuilt for each segment from its index. Indices up to a
					// ResourceIds bound take a ResourceIds value; later ones take 1 while below a
					// bound counted back from the end, and 0 after that. The result is that
					// segments near the two ends are flagged differently from inner ones.
					bInternalInt = (i <= ResourceIds.GetInt (113514) ? ResourceIds.GetInt (113522) : (i < Vertices.Count - ResourceIds.GetInt (113518) ? 1 : 0)) != 0;
					if (prevVertex.Distance == ResourceIds.GetDouble (113526)) {
						line.Start = prevVertex.Location;
						line.End = vertex.Location;
						if (line.GetSnapPoint (lstSelected, this, bInternalInt, currOsnap, dXtest, dYtest, dZtest, bPrevPoint, pPrevPoint, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist)) {
							checked_ = ResourceIds.GetInt (113534) != 0;
						}
					} else if (Maths.BulgeToArc (prevVertex.Location.X, prevVertex.Location.Y, vertex.Location.X, vertex.Location.Y, prevVertex.Distance, out arc.Center.X, out arc.Center.Y, out arc.Radius, out arc.StartAngle, out arc.EndAngle, out arc.Clockwise)) {
						if (arc.GetSnapPoint (lstSelected, this, bInternalInt, currOsnap, dXtest, dYtest, dZtest, bPrevPoint, pPrevPoint, ref dXnewsnap, ref dYnewsnap, ref dZnewsnap, ref snapNew, ref dNewDist)) {
							// When an arc snap comes back without elevation but both end vertices
							// have one, the snap's station along the arc (from XYZ2StationOffset)
							// and the full arc length are fed to Maths.Interpolate between the two
							// vertex elevations.
							if (prevVertex.Location.Z.IsValue && vertex.Location.Z.IsValue && !dZnewsnap.IsValue) {
								double dProjX, dProjY, dStation, dOffset, dDirection;
								XDouble dZProj;
								if (arc.XYZ2StationOffset (dXnewsnap, dYnewsnap, out dProjX, out dProjY, out dZProj, out dStation, out dOffset, out dDirection)) {
									double dArcLength = Maths.CalcArcLength (arc.Center.X, arc.Center.Y, prevVertex.Location.X, prevVertex.Location.Y, vertex.Location.X, vertex.Location.Y, arc.Radius, arc.Clockwise);
									dZnewsnap.Value = Maths.Interpolate (ResourceIds.GetDouble (113538), prevVertex.Location.Z.Value, dArcLength, vertex.Location.Z.Value, dStation);
									dZnewsnap.IsValue = ResourceIds.GetInt (113546) != 0;
								}
							}
							checked_ = ResourceIds.GetInt (113550) != 0;
						}
					}
					prevVertex = vertex;
				}
			}

			return checked_;
		}

		/// <summary>
		/// Selection by rectangle. A Bounds overlap test rejects the polyline early; after that,
		/// each segment is tested with CheckIntersectionLineRect or CheckIntersectionArcRect. Their
		/// bool argument is whether selType equals a ResourceIds value. selected is overwritten per
		/// segment, and the loop breaks on the first true, so one hit is enough.
		/// </summary>
		public override bool Select(SelectionType selType, RectangleD rect)
		{
			bool selected = ResourceIds.GetInt (113558) != 0;

			if (!(Bounds.X2 < rect.X1) && !(Bounds.X1 > rect.X2) && !(Bounds.Y1 > rect.Y2) && !(Bounds.Y2 < rect.Y1)) {
				if (Vertices.Count > ResourceIds.GetInt (113562)) {
					bool bR;
					double dR, dA1, dA2;
					PointRecord prevVertex = Vertices [ResourceIds.GetInt (113566)];
					PointRecord currVertex;
					XYZPoint prevPoint = prevVertex.Location;
					XYZPoint currPoint;
					// BulgeToArc overwrites only X and Y of this point, so every arc test uses the
					// Z and flag set here.
					XYZPoint centerArc = new XYZPoint (ResourceIds.GetDouble (113570), ResourceIds.GetDouble (113578), ResourceIds.GetDouble (113586), ResourceIds.GetInt (113594) != 0);
					for (int i = ResourceIds.GetInt (113598); i < Vertices.Count; i += ResourceIds.GetInt (113618)) {
						currVertex = Vertices [i];
						currPoint = currVertex.Location;
						if (prevVertex.Distance == ResourceIds.GetDouble (113602))
							selected = Maths.CheckIntersectionLineRect ((int)selType == ResourceIds.GetInt (113610), prevPoint, currPoint, rect);
						else if (Maths.BulgeToArc (prevPoint.X, prevPoint.Y, currPoint.X, currPoint.Y, prevVertex.Distance, out centerArc.X, out centerArc.Y, out dR, out dA1, out dA2, out bR))
							selected = Maths.CheckIntersectionArcRect ((int)selType == ResourceIds.GetInt (113614), centerArc, dR, dA1, dA2, bR, rect);
						if (selected)
							break;
						prevVertex = currVertex;
						prevPoint = currPoint;
					}
				}
			}
			return selected;
		}

		// return the number of intersections
		public int SplitAtIntersections(XYZPoint p1, XYZPoint p2, ref List<XYZPoint> arrPlIntPoints, List<XYZPoint> pArrPlParz0, List<XYZPoint> pArrPlParz1)
		{
			// Intersects each segment with the line p1-p2, appending hits to arrPlIntPoints and
			// returning their total. It also splits the outline into the two caller-supplied point
			// lists, pArrPlParz0 and pArrPlParz1. When a segment's hit count equals a particular
			// ResourceIds value, the list in use ends at a hit point and the other list continues
			// from a hit point and the segment's end, so the outline alternates between the two
			// lists at each such crossing.
			int count = ResourceIds.GetInt (113622);
			int res = ResourceIds.GetInt (113626);
			List<XYZPoint> pArrPlParz = pArrPlParz0;
			if (Vertices.Count > ResourceIds.GetInt (113630)) {
				CadLine line = new CadLine ();
				CadArc arc = new CadArc ();
				PointRecord prevVertex = Vertices [ResourceIds.GetInt (113634)];
				PointRecord currVertex;
				for (int i = ResourceIds.GetInt (113638); i < Vertices.Count; i += ResourceIds.GetInt (113674)) {
					currVertex = Vertices [i];
					if (prevVertex.Distance == ResourceIds.GetDouble (113642)) {
						line.Start = prevVertex.Location;
						line.End = currVertex.Location;
						res = line.LineIntersection (p1, p2, ResourceIds.GetInt (113650) != 0, ref arrPlIntPoints);
						count += res;
					} else if (Maths.BulgeToArc (prevVertex.Location.X, prevVertex.Location.Y, currVertex.Location.X, currVertex.Location.Y, prevVertex.Distance, out arc.Center.X, out arc.Center.Y, out arc.Radius, out arc.StartAngle, out arc.EndAngle, out arc.Clockwise)) {
						res = arc.LineIntersection (p1, p2, ResourceIds.GetInt (113654) != 0, ref arrPlIntPoints);
						count += res;
					}
					// A segment with few enough hits is copied whole. Its start point is added
					// only while the target list is empty, because otherwise a copied preceding
					// segment already ended there.
					if (res <= ResourceIds.GetInt (113658)) {
						if (pArrPlParz.Count == 0)
							pArrPlParz.Add (prevVertex.Location);
						pArrPlParz.Add (currVertex.Location);
					} else if (res == ResourceIds.GetInt (113662)) {
						if (pArrPlParz.Count == 0)
							pArrPlParz.Add (prevVertex.Location);
						pArrPlParz.Add (arrPlIntPoints [arrPlIntPoints.Count - ResourceIds.GetInt (113666)]);
						if (pArrPlParz == pArrPlParz0)
							pArrPlParz = pArrPlParz1;
						else
							pArrPlParz = pArrPlParz0;
						pArrPlParz.Add (arrPlIntPoints [arrPlIntPoints.Count - ResourceIds.GetInt (113670)]);
						pArrPlParz.Add (currVertex.Location);
					}
					prevVertex = currVertex;
				}
				// Each piece with enough points is closed by repeating its first point, unless its
				// ends already lie within a ResourceIds distance. A piece with too few points is
				// emptied.
				if (pArrPlParz0.Count > ResourceIds.GetInt (113678)) {
					XYZPoint first = pArrPlParz0 [ResourceIds.GetInt (113682)];
					XYZPoint last = pArrPlParz0 [pArrPlParz0.Count - ResourceIds.GetInt (113686)];
					if (Maths.Distance2D (first, last) >= ResourceIds.GetDouble (113690))
						pArrPlParz0.Add (first);
				} else {
					pArrPlParz0.Clear ();
				}
				if (pArrPlParz1.Count > ResourceIds.GetInt (113698)) {
					XYZPoint first = pArrPlParz1 [ResourceIds.GetInt (113702)];
					XYZPoint last = pArrPlParz1 [pArrPlParz1.Count - ResourceIds.GetInt (113706)];
					if (Maths.Distance2D (first, last) >= ResourceIds.GetDouble (113710))
						pArrPlParz1.Add (first);
				} else {
					pArrPlParz1.Clear ();
				}
			}
			return count;
		}

		/// <summary>
		/// Sums the intersections of the line p1-p2 with every segment, appending the points to
		/// lstIntPoints. Straight segments use the caller's bInternal; arc segments use a
		/// ResourceIds flag in its place.
		/// </summary>
		public override int LineIntersection(XYZPoint p1, XYZPoint p2, bool bInternal, ref List<XYZPoint> lstIntPoints)
		{
			int count = ResourceIds.GetInt (113718);
			if (Vertices.Count > ResourceIds.GetInt (113722)) {
				CadLine line = new CadLine ();
				CadArc arc = new CadArc ();
				PointRecord prevVertex = Vertices [ResourceIds.GetInt (113726)];
				PointRecord currVertex;
				for (int i = ResourceIds.GetInt (113730); i < Vertices.Count; i += ResourceIds.GetInt (113746)) {
					currVertex = Vertices [i];
					if (prevVertex.Distance == ResourceIds.GetDouble (113734)) {
						line.Start = prevVertex.Location;
						line.End = currVertex.Location;
						count += line.LineIntersection (p1, p2, bInternal, ref lstIntPoints);
					} else if (Maths.BulgeToArc (prevVertex.Location.X, prevVertex.Location.Y, currVertex.Location.X, currVertex.Location.Y, prevVertex.Distance, out arc.Center.X, out arc.Center.Y, out arc.Radius, out arc.StartAngle, out arc.EndAngle, out arc.Clockwise)) {
						count += arc.LineIntersection (p1, p2, ResourceIds.GetInt (113742) != 0, ref lstIntPoints);
					}
					prevVertex = currVertex;
				}
			}
			return count;
		}

		/// <summary>
		/// Intersects a circle with the polyline by building a temporary CircleEntity and asking it
		/// to intersect each segment. Straight segments are passed as lines with a ResourceIds
		/// internal flag, curved ones as arcs. Counts add up and the points accumulate in
		/// lstIntPoints.
		/// </summary>
		public override int CircleIntersection(XYZPoint pC, double dRadius, ref List<XYZPoint> lstIntPoints)
		{
			int count = ResourceIds.GetInt (113750);
			if (Vertices.Count > ResourceIds.GetInt (113754)) {
				CircleEntity circle = new CircleEntity ();
				circle.Center = pC;
				circle.Radius = dRadius;
				XYZPoint centerArc = new XYZPoint (ResourceIds.GetDouble (113758), ResourceIds.GetDouble (113766), ResourceIds.GetDouble (113774), ResourceIds.GetInt (113782) != 0);
				bool bClockWise;
				double dArcRadius, dAngle1, dAngle2;
				PointRecord currVertex;
				PointRecord prevVertex = Vertices [ResourceIds.GetInt (113786)];
				for (int i = ResourceIds.GetInt (113790); i < Vertices.Count; i += ResourceIds.GetInt (113806)) {
					currVertex = Vertices [i];
					if (prevVertex.Distance == ResourceIds.GetDouble (113794)) {
						count += circle.LineIntersection (prevVertex.Location, currVertex.Location, ResourceIds.GetInt (113802) != 0, ref lstIntPoints);
					} else if (Maths.BulgeToArc (prevVertex.Location.X, prevVertex.Location.Y, currVertex.Location.X, currVertex.Location.Y, prevVertex.Distance, out centerArc.X, out centerArc.Y, out dArcRadius, out dAngle1, out dAngle2, out bClockWise)) {
						count += circle.ArcIntersection (centerArc, dArcRadius, dAngle1, dAngle2, bClockWise, ref lstIntPoints);
					}
					prevVertex = currVertex;
				}
			}
			return count;
		}

		/// <summary>
		/// Same scheme as CircleIntersection, using a temporary CadArc that holds the given center,
		/// radius, start and end angles and direction; each segment's hits are added to the count
		/// and to lstIntPoints.
		/// </summary>
		public override int ArcIntersection(XYZPoint pC, double dRadius, double dAng1, double dAng2, bool bClockwise, ref List<XYZPoint> lstIntPoints)
		{
			int count = ResourceIds.GetInt (113810);
			if (Vertices.Count > ResourceIds.GetInt (113814)) {
				CadArc arc = new CadArc ();
				arc.Center = pC;
				arc.Radius = dRadius;
				arc.StartAngle = dAng1;
				arc.EndAngle = dAng2;
				arc.Clockwise = bClockwise;
				XYZPoint centerArc = new XYZPoint (ResourceIds.GetDouble (113818), ResourceIds.GetDouble (113826), ResourceIds.GetDouble (113834), ResourceIds.GetInt (113842) != 0);
				bool bClockWise;
				double dArcRadius, dAngle1, dAngle2;
				PointRecord currVertex;
				PointRecord prevVertex = Vertices [ResourceIds.GetInt (113846)];
				for (int i = ResourceIds.GetInt (113850); i < Vertices.Count; i += ResourceIds.GetInt (113866)) {
					currVertex = Vertices [i];
					if (prevVertex.Distance == ResourceIds.GetDouble (113854)) {
						count += arc.LineIntersection (prevVertex.Location, currVertex.Location, ResourceIds.GetInt (113862) != 0, ref lstIntPoints);
					} else if (Maths.BulgeToArc (prevVertex.Location.X, prevVertex.Location.Y, currVertex.Location.X, currVertex.Location.Y, prevVertex.Distance, out centerArc.X, out centerArc.Y, out dArcRadius, out dAngle1, out dAngle2, out bClockWise)) {
						count += arc.ArcIntersection (centerArc, dArcRadius, dAngle1, dAngle2, bClockWise, ref lstIntPoints);
					}
					prevVertex = currVertex;
				}
			}
			return count;
		}

		/// <summary>
		/// Writes the polyline as a DXF entity in this order: a header pair, the common entity data
		/// from WriteDxf, fixed pairs, a flag word, one entry per vertex, then closing pairs. When
		/// LayerIndex is outside LayerTable, a ResourceIds fallback index is used for the layer
		/// lookup instead.
		/// </summary>
		public override void DxfOut(StreamWriter sw, CommandLineInvoker docMain, string sDXFFile, bool bDXF3D)
		{
			int iLayerIdx = LayerIndex;
			if (iLayerIdx < ResourceIds.GetInt (113870) || iLayerIdx >= docMain.LayerTable.Count)
				iLayerIdx = ResourceIds.GetInt (113874);
			PageEntry ltr = docMain.LayerTable [iLayerIdx];
			WriteDxfPair2 (sw, StringTable.GetString2 (467), StringTable.GetString2 (17136));
			WriteDxf (sw, docMain);
			WriteDxfPair2 (sw, StringTable.GetString2 (16425), StringTable.GetString2 (467));
			WriteDxfPair2 (sw, StringTable.GetString2 (16430), StringTable.GetString2 (467));
			WriteDxfPair2 (sw, StringTable.GetString2 (16435), StringTable.GetString2 (467));
			WriteDxfPair2 (sw, StringTable.GetString2 (4563), StringTable.GetString2 (540));
			// The flag word starts from a ResourceIds value and gains one bit for IsClosed and
			// another for 3D output, combined with |.
			int iFlags = ResourceIds.GetInt (113878);
			if (IsClosed)
				iFlags |= ResourceIds.GetInt (113882);
			if (bDXF3D)
				iFlags |= ResourceIds.GetInt (113886);
			WriteDxfPair2 (sw, StringTable.GetString2 (16126), iFlags.ToString ());
			PointRecord vert;
			PointRecord previousVert = null;
			for (int i = ResourceIds.GetInt (113890); i < Vertices.Count; i += ResourceIds.GetInt (113902)) {
				vert = Vertices [i];
				// In 3D output, a vertex that follows a non-straight segment whose two end
				// elevations both exist and differ is written with the overload that takes the
				// previous vertex, and with a layer name converted by Utils.ACADNameToString.
				// Every other vertex uses the simple overload with the raw layer name.
				if (previousVert != null && previousVert.Distance != ResourceIds.GetDouble (113894) &&
					bDXF3D && vert.Location.Z.IsValue && previousVert.Location.Z.IsValue && vert.Location.Z.Value != previousVert.Location.Z.Value) {
					vert.WriteReport (previousVert, sw, Utils.ACADNameToString (ltr.Name), bDXF3D, docMain);
				} else {
					vert.WriteReport (sw, ltr.Name, bDXF3D, docMain);
				}
				previousVert = vert;
			}
			WriteDxfPair2 (sw, StringTable.GetString2 (467), StringTable.GetString2 (16591));
			WriteDxfPair2 (sw, StringTable.GetString2 (546), StringTable.GetString2 (467));
		}

		/// <summary>
		/// Reads the record at iPos. Handle becomes iPos, ReadFrom reads the common entity data,
		/// and a vertex count is then read in every version. From one ResourceIds version threshold
		/// on, the curve type follows. One exact version reads the vertices straight away; versions
		/// at or above another threshold read them, then ExtraValue, Label and State. The read
		/// order has to match what Save writes. UpdateExtent and UpdateClosedFlag run for every
		/// version.
		/// </summary>
		public virtual void Load(RecordFile db, long iPos, ushort iVersion)
		{
			Handle = iPos;
			ReadFrom (db);
			int iNr = (int)db.ReadUInt ();
			if (iVersion >= ResourceIds.GetInt (113906)) {
				CurveType = (PolylineType)db.ReadShort ();
				if (iVersion == ResourceIds.GetInt (113910)) {
					LoadVertices (db, iNr);
				} else if (iVersion >= ResourceIds.GetInt (113914)) {
					// A count other than a ResourceIds marker means the vertex records follow
					// inline and are read here; the storage flag is set to match. With the marker,
					// no vertex is read and the flag is set the other way.
					if (iNr != ResourceIds.GetInt (113918)) {
						SavesVerticesSeparately = (ResourceIds.GetInt (113922) != 0);
						LoadVertices (db, iNr);
					} else {
						SavesVerticesSeparately = (ResourceIds.GetInt (113926) != 0);
					}
					ExtraValue = db.ReadInt ();
					Label = db.ReadString ();
					State = (DrawingPolylineState)db.ReadShort ();
				}
			}
			UpdateExtent ();
			UpdateClosedFlag ();
		}

		/// <summary>
		/// Reads iNr PointRecords in sequence from the current read position, each loaded with a
		/// fixed ResourceIds position and version, and appends them through AddVertex.
		/// </summary>
		private void LoadVertices(RecordFile db, int iNr)
		{
			for (int i = ResourceIds.GetInt (113930); i < iNr; i += ResourceIds.GetInt (113942)) {
				PointRecord dpv = new PointRecord ();
				dpv.Load (db, ResourceIds.GetInt (113934), (ushort)ResourceIds.GetInt (113938));
				AddVertex (dpv);
			}
		}

		/// <summary>
		/// Writes the entity while holding db.SyncRoot, so other writers that take the same lock do
		/// not interleave. DataFlags receives a counter value the first time it is zero. A new
		/// entity, whose Handle equals a ResourceIds marker, is appended as a fresh record and
		/// edited only when the returned handle passes a ResourceIds bound. An existing one is
		/// opened with TryBeginEdit. The body is written and committed only when editing started.
		/// </summary>
		public override void Save(RecordFile db)
		{
			lock (db.SyncRoot) {
				bool bEditing;
				if (DataFlags == 0u) {
					DataFlags = db.IncrementCounter ();
				}
				if (Handle == ResourceIds.GetInt (113954)) {
					Handle = db.AppendRecord ((short)ResourceIds.GetInt (113958), (ushort)ResourceIds.GetInt (113962), (uint)ResourceIds.GetInt (113966));
					bEditing = Handle > ResourceIds.GetInt (113970);
				} else {
					bEditing = db.TryBeginEdit (Handle);
				}
				if (bEditing) {
					WriteTo (db);
					// Layout switch that Load reads back: the real count when vertices are
					// embedded, otherwise a ResourceIds marker.
					if (SavesVerticesSeparately)
						db.Write (Vertices.Count);
					else
						db.Write (ResourceIds.GetInt (113974));
					db.Write ((short)CurveType);
					if (SavesVerticesSeparately) {
						for (int i = ResourceIds.GetInt (113978); i < Vertices.Count; i += ResourceIds.GetInt (113986)) {
							Vertices [i].Save (db, ResourceIds.GetInt (113982) != 0);
						}
					}
					db.Write (ExtraValue);
					db.WriteString (Label);
					db.Write ((short)State);
					db.CommitRecord ();
				}
				// Externally stored vertices are saved after the entity record is committed, and
				// even when editing the record did not start.
				if (!SavesVerticesSeparately) {
					for (int i = ResourceIds.GetInt (113990); i < Vertices.Count; i += ResourceIds.GetInt (113998)) {
						Vertices [i].Save (db, ResourceIds.GetInt (113994) != 0);
					}
				}
			}
			// UpdateExtent runs after the lock is released, outside the write itself.
			UpdateExtent ();
		}

		/// <summary>
		/// For externally stored vertices, each vertex's SavePosition runs first, with
		/// db.AutoReopen set to one ResourceIds value and then to another in finally. An exception
		/// is only logged through Android.Util.Log.Debug and does not stop base.Delete from
		/// removing the entity.
		/// </summary>
		public override void Delete(RecordFile db)
		{
			if (!SavesVerticesSeparately) {
				db.AutoReopen = (ResourceIds.GetInt (114002) != 0);
				try {
					for (int i = ResourceIds.GetInt (114006); i < Vertices.Count; i += ResourceIds.GetInt (114010)) {
						Vertices [i].SavePosition (db);
					}
				} catch (Exception ex) {
					Android.Util.Log.Debug (StringTable.GetString2 (9396), StringTable.GetString2 (17153) + ex.Message);
				} finally {
					db.AutoReopen = (ResourceIds.GetInt (114014) != 0);
				}
			}
			base.Delete (db);
		}

		/// <summary>
		/// Rebuilds Bounds and the elevation range. All of them are first reset to ResourceIds
		/// values. With enough vertices, the box is seeded from the vertex read first and grown
		/// with each later vertex. For curved segments it is also grown with the arc midpoint from
		/// CalcArcMediumPoint, so an arc contributes its midpoint as well as its two end vertices.
		/// </summary>
		public void UpdateExtent()
		{
			Bounds.X1 = ResourceIds.GetDouble (114018);
			Bounds.Y1 = ResourceIds.GetDouble (114026);
			Bounds.X2 = ResourceIds.GetDouble (114034);
			Bounds.Y2 = ResourceIds.GetDouble (114042);
			MinElevation.Value = ResourceIds.GetDouble (114050);
			MinElevation.IsValue = (ResourceIds.GetInt (114058) != 0);
			MaxElevation.Value = ResourceIds.GetDouble (114062);
			MaxElevation.IsValue = (ResourceIds.GetInt (114070) != 0);
			if (Vertices.Count > ResourceIds.GetInt (114074)) {
				PointRecord currVertex = Vertices [ResourceIds.GetInt (114078)];
				Bounds.X1 = currVertex.Location.X;
				Bounds.Y1 = currVertex.Location.Y;
				Bounds.X2 = currVertex.Location.X;
				Bounds.Y2 = currVertex.Location.Y;
				MinElevation = currVertex.Location.Z;
				MaxElevation = currVertex.Location.Z;
				bool bClockWise;
				double dCenterX, dCenterY, dR, dA1, dA2;
				XYZPoint pMiddle = new XYZPoint (ResourceIds.GetDouble (114082), ResourceIds.GetDouble (114090), ResourceIds.GetDouble (114098), ResourceIds.GetInt (114106) != 0);
				PointRecord prevVertex = currVertex;
				for (int i = ResourceIds.GetInt (114110); i < Vertices.Count; i += ResourceIds.GetInt (114134)) {
					currVertex = Vertices [i];
					Maths.UpdateRectangle (ref Bounds, currVertex.Location);
					// An elevation counts only when IsValue is set. A seed without a value is
					// replaced by the first valid one. Example: Z values 12, none, 9 give
					// MinElevation 9 and MaxElevation 12.
					if (currVertex.Location.Z.IsValue) {
						if (!MinElevation.IsValue || currVertex.Location.Z.Value < MinElevation.Value) {
							MinElevation = currVertex.Location.Z;
						}
						if (!MaxElevation.IsValue || currVertex.Location.Z.Value > MaxElevation.Value) {
							MaxElevation = currVertex.Location.Z;
						}
					}
					if (prevVertex.Distance != ResourceIds.GetDouble (114114)) {
						if (Maths.BulgeToArc (prevVertex.Location.X, prevVertex.Location.Y, currVertex.Location.X, currVertex.Location.Y, prevVertex.Distance, out dCenterX, out dCenterY, out dR, out dA1, out dA2, out bClockWise)) {
							pMiddle = Maths.CalcArcMediumPoint (new XYZPoint (dCenterX, dCenterY, ResourceIds.GetDouble (114122), ResourceIds.GetInt (114130) != 0), dR, dA1, dA2);
							Maths.UpdateRectangle (ref Bounds, pMiddle);
							if (pMiddle.Z.IsValue) {
								if (!MinElevation.IsValue || pMiddle.Z.Value < MinElevation.Value) {
									MinElevation = pMiddle.Z;
								}
							}
							if (pMiddle.Z.IsValue) {
								if (!MaxElevation.IsValue || pMiddle.Z.Value > MaxElevation.Value) {
									MaxElevation = pMiddle.Z;
								}
							}
						}
					}
					prevVertex = currVertex;
				}
			}
		}

		public bool TryGetArea(out double dArea, out double dPerimeter, out XDouble dElevation, out XYZPoint pCentroid)
		{
			List<XYZPoint> points = new List<XYZPoint> ();
			List<double> bulges = new List<double> ();
			PointRecord vertex;
			for (int i = ResourceIds.GetInt (114138); i < Vertices.Count; i += ResourceIds.GetInt (114142)) {
				vertex = Vertices [i];
				points.Add (vertex.Location);
				bulges.Add (vertex.Distance);
			}
			// CalcArea receives the vertex positions with their Distance values as bulges and a
			// ResourceIds closing flag. For an open polyline it is called again with another flag.
			// That second call replaces dPerimeter and dElevation, while dArea and pCentroid keep
			// the first call's results.
			bool bResult = Maths.CalcArea (points, bulges, ResourceIds.GetInt (114146) != 0, out dArea, out dPerimeter, out dElevation, out pCentroid);
			if (bResult) {
				if (!IsClosed) {
					double dOpenArea;
					XYZPoint pOpenCentroid;
					Maths.CalcArea (points, bulges, ResourceIds.GetInt (114150) != 0, out dOpenArea, out dPerimeter, out dElevation, out pOpenCentroid);
				}
			}
			return bResult;
		}

		public override bool ProjectToEntity(double dX, double dY, double dExtension, out double dXProj, out double dYProj, out XDouble dZProj, bool bApply)
		{
			if (Vertices.Count > ResourceIds.GetInt (114154)) {
				PointRecord first = Vertices [ResourceIds.GetInt (114158)];
				PointRecord last = Vertices [Vertices.Count - ResourceIds.GetInt (114162)];
				double dXOffset, dYOffset;
				XDouble dZOffset;
				// The end nearer to (dX, dY) in plan is extended. Station -dExtension lies before
				// the start and Length() + dExtension past the end. EvaluatePoint handles both:
				// its first segment already satisfies the length test for a negative station, and
				// its end-of-list test catches the other. The offset-point outputs of
				// EvaluatePoint, computed with a ResourceIds offset, become the projection.
				if (Maths.Distance2D (dX, dY, first.Location.X, first.Location.Y) < Maths.Distance2D (dX, dY, last.Location.X, last.Location.Y)) {
					if (EvaluatePoint (-dExtension, ResourceIds.GetDouble (114166), out dXProj, out dYProj, out dZProj, out dXOffset, out dYOffset, out dZOffset)) {
						// With bApply, the chosen end vertex is moved in place. PointRecord is a
						// reference type, so the list entry changes, but Bounds and IsClosed are
						// not recomputed here.
						if (bApply) {
							first.Location.X = dXProj;
							first.Location.Y = dYProj;
							first.Location.Z = dZProj;
						}
						return ResourceIds.GetInt (114174) != 0;
					}
					return ResourceIds.GetInt (114178) != 0;
				}
				if (EvaluatePoint (Length () + dExtension, ResourceIds.GetDouble (114182), out dXProj, out dYProj, out dZProj, out dXOffset, out dYOffset, out dZOffset)) {
					if (bApply) {
						last.Location.X = dXProj;
						last.Location.Y = dYProj;
						last.Location.Z = dZProj;
					}
					return ResourceIds.GetInt (114190) != 0;
				}
				return ResourceIds.GetInt (114194) != 0;
			}
			return base.ProjectToEntity (dX, dY, dExtension, out dXProj, out dYProj, out dZProj, bApply);
		}

		public override bool XYZ2StationOffset(double dX, double dY, out double dXProj, out double dYProj, out XDouble dZProj, out double dStation, out double dOffset, out double dDirection)
		{
			int iSegment;
			return ComputeStationOffset (dX, dY, out dXProj, out dYProj, out dZProj, out dStation, out dOffset, out dDirection, out iSegment);
		}

		/// <summary>
		/// Projects (dX, dY) onto each segment. A segment is considered only when its offset is
		/// smaller in magnitude than the best accepted so far, which starts at a ResourceIds value.
		/// dStation is the plan length of the earlier segments plus the station inside the winning
		/// segment. iSegment is that segment's start index, and dDirection is the tangent angle at
		/// the foot. Without an accepted candidate, the outputs keep their ResourceIds defaults and
		/// the method returns that flag.
		/// </summary>
		public bool ComputeStationOffset(double dX, double dY, out double dXProj, out double dYProj, out XDouble dZProj, out double dStation, out double dOffset, out double dDirection, out int iSegment)
		{
			bool bFound = ResourceIds.GetInt (114198) != 0;
			dXProj = ResourceIds.GetDouble (114202);
			dYProj = ResourceIds.GetDouble (114210);
			dZProj.IsValue = (ResourceIds.GetInt (114218) != 0);
			dZProj.Value = ResourceIds.GetDouble (114222);
			dStation = ResourceIds.GetDouble (114230);
			dDirection = ResourceIds.GetDouble (114246);
			iSegment = ResourceIds.GetInt (114254);
			dOffset = ResourceIds.GetDouble (114258);
			bool bPrevBeyond = ResourceIds.GetInt (114266) != 0;
			bool bProjected, bClockWise, bInt1, bInt2;
			double dTotalLength = ResourceIds.GetDouble (114270);
			double dSegLength, dXSeg, dYSeg, dSegStation, dSegOffset, dRadius, dAngle1, dAngle2, dVx, dVy, dNx, dNy, dLen, dSegDirection;
			XDouble dZSeg = default(XDouble);
			XYZPoint center = default(XYZPoint);
			XYZPoint int1 = default(XYZPoint);
			XYZPoint int2 = default(XYZPoint);
			PointRecord currVertex;
			PointRecord prevVertex = null;
			for (int i = ResourceIds.GetInt (114278); i < Vertices.Count; i += ResourceIds.GetInt (114470)) {
				currVertex = Vertices [i];
				if (i > ResourceIds.GetInt (114282)) {
					bProjected = ResourceIds.GetInt (114286) != 0;
					dXSeg = ResourceIds.GetDouble (114290);
					dYSeg = ResourceIds.GetDouble (114298);
					dZSeg.IsValue = (ResourceIds.GetInt (114306) != 0);
					dZSeg.Value = ResourceIds.GetDouble (114310);
					dSegStation = ResourceIds.GetDouble (114318);
					dSegOffset = ResourceIds.GetDouble (114326);
					dSegDirection = ResourceIds.GetDouble (114334);
					if (prevVertex.Distance == ResourceIds.GetDouble (114342)) {
						dSegLength = Maths.Distance2D (prevVertex.Location, currVertex.Location);
						// Segments shorter than a ResourceIds length are skipped. XYZ2DistSq
						// supplies the foot point, its Z, the station along the segment and the
						// offset.
						if (dSegLength >= ResourceIds.GetDouble (114350)) {
							Maths.XYZ2DistSq (prevVertex.Location.X, prevVertex.Location.Y, prevVertex.Location.Z, currVertex.Location.X, currVertex.Location.Y, currVertex.Location.Z, dX, dY, out dXSeg, out dYSeg, out dZSeg, out dSegStation, out dSegOffset);
							if (Math.Abs (dSegOffset) < Math.Abs (dOffset)) {
								Maths.Versore (prevVertex.Location.X, prevVertex.Location.Y, currVertex.Location.X, currVertex.Location.Y, out dVx, out dVy, out dNx, out dNy, out dLen);
								dSegDirection = Maths.Versore2Ang (dVx, dVy);
								bProjected = ResourceIds.GetInt (114358) != 0;
							}
						}
					} else if (Maths.BulgeToArc (prevVertex.Location.X, prevVertex.Location.Y, currVertex.Location.X, currVertex.Location.Y, prevVertex.Distance, out center.X, out center.Y, out dRadius, out dAngle1, out dAngle2, out bClockWise)) {
						dSegLength = Maths.CalcArcLength (center.X, center.Y, prevVertex.Location.X, prevVertex.Location.Y, currVertex.Location.X, currVertex.Location.Y, dRadius, bClockWise);
						if (dSegLength >= ResourceIds.GetDouble (114362)) {
							// An arc's offset is its radius minus the point's distance to the
							// center, negated for counter-clockwise arcs. Example: radius 10 and a
							// point 7 from the center give 3 on a clockwise arc and -3 on a
							// counter-clockwise one.
							dSegOffset = dRadius - Maths.Distance2D (dX, dY, center.X, center.Y);
							if (!bClockWise) {
								dSegOffset = -dSegOffset;
							}
							if (Math.Abs (dSegOffset) < Math.Abs (dOffset)) {
								// The foot on the arc comes from intersecting the segment between
								// the test point and the center with the arc. Depending on the
								// returned count, either int1 is taken or whichever of int1 and
								// int2 is nearer the test point. Any other count leaves bProjected
								// at its reset value.
								int iIntersections = Maths.IntersectSegmentArc (dX, dY, center.X, center.Y, center.X, center.Y, dRadius, dAngle1, dAngle2, bClockWise, out int1.X, out int1.Y, out bInt1, out int2.X, out int2.Y, out bInt2);
								if (iIntersections == ResourceIds.GetInt (114370)) {
									dXSeg = int1.X;
									dYSeg = int1.Y;
									bProjected = ResourceIds.GetInt (114374) != 0;
								} else if (iIntersections == ResourceIds.GetInt (114378)) {
									if (Maths.Distance2D (dX, dY, int1.X, int1.Y) < Maths.Distance2D (dX, dY, int2.X, int2.Y)) {
										dXSeg = int1.X;
										dYSeg = int1.Y;
									} else {
										dXSeg = int2.X;
										dYSeg = int2.Y;
									}
									bProjected = ResourceIds.GetInt (114382) != 0;
								}
								if (bProjected) {
									// The station is the arc length from the segment start to the
									// foot. Z is interpolated over the whole arc length when both
									// ends have elevations. The direction is the angle of
									// Versore's dNx, dNy output for the center-to-foot vector,
									// shifted by a ResourceIds angle on clockwise arcs.
									dSegStation = Maths.CalcArcLength (center.X, center.Y, prevVertex.Location.X, prevVertex.Location.Y, dXSeg, dYSeg, dRadius, bClockWise);
									if (prevVertex.Location.Z.IsValue && currVertex.Location.Z.IsValue) {
										double dArcLength = Maths.CalcArcLength (center.X, center.Y, prevVertex.Location.X, prevVertex.Location.Y, currVertex.Location.X, currVertex.Location.Y, dRadius, bClockWise);
										dZSeg.Value = Maths.Interpolate (ResourceIds.GetDouble (114386), prevVertex.Location.Z.Value, dArcLength, currVertex.Location.Z.Value, dSegStation);
										dZSeg.IsValue = (ResourceIds.GetInt (114394) != 0);
									}
									Maths.Versore (center.X, center.Y, dXSeg, dYSeg, out dVx, out dVy, out dNx, out dNy, out dLen);
									dSegDirection = Maths.Versore2Ang (dNx, dNy);
									if (bClockWise) {
										dSegDirection += ResourceIds.GetDouble (114398);
									}
								}
							}
						}
					} else {
						dSegLength = ResourceIds.GetDouble (114406);
					}
					if (bProjected) {
						// A foot inside the segment is always accepted. A foot before the start is
						// accepted only when i equals a ResourceIds index, and one past the end
						// only when i is the index counted back from the end and IsClosed is
						// false.
						if (dSegStation >= ResourceIds.GetDouble (114414) && dSegStation <= dSegLength ||
							(dSegStation < ResourceIds.GetDouble (114422) && i == ResourceIds.GetInt (114430) ||
							 dSegStation > dSegLength && (i == Vertices.Count - ResourceIds.GetInt (114434) && !IsClosed))) {
							dStation = dTotalLength + dSegStation;
							dOffset = dSegOffset;
							dXProj = dXSeg;
							dYProj = dYSeg;
							dZProj = dZSeg;
							dDirection = dSegDirection;
							iSegment = i - ResourceIds.GetInt (114438);
							bFound = ResourceIds.GetInt (114442) != 0;
						} else if (dSegStation < ResourceIds.GetDouble (114446)) {
							if (bPrevBeyond) {
								dStation = dTotalLength;
								dOffset = dSegOffset;
								dXProj = prevVertex.Location.X;
								dYProj = prevVertex.Location.Y;
								dZProj = prevVertex.Location.Z;
								dDirection = dSegDirection;
								iSegment = i - ResourceIds.GetInt (114454);
								bFound = ResourceIds.GetInt (114458) != 0;
							}
						}
						// bPrevBeyond for the next segment: a foot not past this segment's end
						// takes a ResourceIds flag. Otherwise, whether the overshoot past the end
						// exceeds the current best |dOffset| is compared with a ResourceIds value.
						bPrevBeyond = !(dSegStation > dSegLength)
							? ResourceIds.GetInt (114466) != 0
							: ((!(dSegStation - dSegLength <= Math.Abs (dOffset)) ? 1 : 0) == ResourceIds.GetInt (114462));
					}
					// Lengths accumulate whether or not this segment won, so stations count along
					// the whole polyline.
					dTotalLength += dSegLength;
				}
				prevVertex = currVertex;
			}
			return bFound;
		}

		/// <summary>
		/// Finds the point at plan station dStation and the point offset from it by dOffset; in the
		/// parameter list, the offset point's outputs come before the on-curve point's. Outputs
		/// start from the base implementation. The walk stops at the first segment whose cumulative
		/// length reaches dStation, or at the segment the end-of-list test picks, so out-of-range
		/// stations are extrapolated along that segment.
		/// </summary>
		public override bool EvaluatePoint(double dStation, double dOffset, out double dXOffset, out double dYOffset, out XDouble dZOffset, out double dX, out double dY, out XDouble dZ)
		{
			bool bFound = ResourceIds.GetInt (114474) != 0;
			bool bClockWise;
			double dTotalLength = ResourceIds.GetDouble (114478);
			base.EvaluatePoint (dStation, dOffset, out dXOffset, out dYOffset, out dZOffset, out dX, out dY, out dZ);
			double dPrevLength, dSegLength, dRadius, dAngle1, dAngle2;
			XYZPoint center = default(XYZPoint);
			PointRecord currVertex;
			PointRecord prevVertex = null;
			for (int i = ResourceIds.GetInt (114486); i < Vertices.Count; i += ResourceIds.GetInt (114542)) {
				dPrevLength = dTotalLength;
				currVertex = Vertices [i];
				if (i > ResourceIds.GetInt (114490)) {
					if (prevVertex.Distance == ResourceIds.GetDouble (114494)) {
						dSegLength = Maths.Distance2D (prevVertex.Location, currVertex.Location);
						dTotalLength += dSegLength;
						if (dTotalLength >= dStation || i == Vertices.Count - ResourceIds.GetInt (114502)) {
							// Straight segment: DistSq2XY places both points from the station
							// local to this segment, which is dStation minus the length before it.
							Maths.DistSq2XY (prevVertex.Location.X, prevVertex.Location.Y, prevVertex.Location.Z, currVertex.Location.X, currVertex.Location.Y, currVertex.Location.Z, dStation - dPrevLength, dOffset, out dXOffset, out dYOffset, out dX, out dY, out dZ);
							dZOffset = dZ;
							bFound = ResourceIds.GetInt (114506) != 0;
							break;
						}
					} else if (Maths.BulgeToArc (prevVertex.Location.X, prevVertex.Location.Y, currVertex.Location.X, currVertex.Location.Y, prevVertex.Distance, out center.X, out center.Y, out dRadius, out dAngle1, out dAngle2, out bClockWise)) {
						dSegLength = Maths.CalcArcLength (center.X, center.Y, prevVertex.Location.X, prevVertex.Location.Y, currVertex.Location.X, currVertex.Location.Y, dRadius, bClockWise);
						dTotalLength += dSegLength;
						if (dTotalLength >= dStation || i == Vertices.Count - ResourceIds.GetInt (114510)) {
							// Arc: the local station divided by the radius is the swept angle,
							// subtracted from the start angle on clockwise arcs and added
							// otherwise. Example: station 25 with 20 before this segment and
							// radius 10 gives 0.5 rad. A counter-clockwise start angle of 1.0 then
							// puts the point at 1.5 rad, and offset 2 puts the offset point at
							// radius 12 (8 if clockwise).
							double dAngle = (dStation - dPrevLength) / dRadius;
							if (bClockWise) {
								dAngle = dAngle1 - dAngle;
							} else {
								dAngle = dAngle1 + dAngle;
							}
							dX = center.X + Math.Cos (dAngle) * dRadius;
							dY = center.Y + Math.Sin (dAngle) * dRadius;
							if (bClockWise) {
								dXOffset = center.X + Math.Cos (dAngle) * (dRadius - dOffset);
								dYOffset = center.Y + Math.Sin (dAngle) * (dRadius - dOffset);
							} else {
								dXOffset = center.X + Math.Cos (dAngle) * (dRadius + dOffset);
								dYOffset = center.Y + Math.Sin (dAngle) * (dRadius + dOffset);
							}
							// Z is interpolated over the segment's arc length only when both end
							// vertices have elevations; otherwise both Z outputs take ResourceIds
							// values.
							if (prevVertex.Location.Z.IsValue && currVertex.Location.Z.IsValue) {
								dZ.Value = Maths.Interpolate (ResourceIds.GetDouble (114514), prevVertex.Location.Z.Value, dSegLength, currVertex.Location.Z.Value, dStation - dPrevLength);
								dZ.IsValue = (ResourceIds.GetInt (114522) != 0);
							} else {
								dZ.Value = ResourceIds.GetDouble (114526);
								dZ.IsValue = (ResourceIds.GetInt (114534) != 0);
							}
							dZOffset = dZ;
							bFound = ResourceIds.GetInt (114538) != 0;
							break;
						}
					}
				}
				prevVertex = currVertex;
			}
			return bFound;
		}

		/// <summary>
		/// Returns the cached box, which matches the vertices only as of the last UpdateExtent.
		/// </summary>
		public override RectangleD BoundingBox()
		{
			return Bounds;
		}

		/// <summary>
		/// Plan length: 2D chord lengths for straight segments plus CalcArcLength for curved ones,
		/// ignoring elevation. A segment BulgeToArc cannot convert adds nothing. EvaluatePoint
		/// accumulates length the same way.
		/// </summary>
		public override double Length()
		{
			bool bClockWise;
			double dLength = ResourceIds.GetDouble (114546);
			double dRadius, dAngle1, dAngle2;
			XYZPoint center = default(XYZPoint);
			PointRecord currVertex;
			PointRecord prevVertex = null;
			for (int i = ResourceIds.GetInt (114554); i < Vertices.Count; i += ResourceIds.GetInt (114570)) {
				currVertex = Vertices [i];
				if (i > ResourceIds.GetInt (114558)) {
					if (prevVertex.Distance == ResourceIds.GetDouble (114562)) {
						dLength += Maths.Distance2D (prevVertex.Location, currVertex.Location);
					} else if (Maths.BulgeToArc (prevVertex.Location.X, prevVertex.Location.Y, currVertex.Location.X, currVertex.Location.Y, prevVertex.Distance, out center.X, out center.Y, out dRadius, out dAngle1, out dAngle2, out bClockWise)) {
						dLength += Maths.CalcArcLength (center.X, center.Y, prevVertex.Location.X, prevVertex.Location.Y, currVertex.Location.X, currVertex.Location.Y, dRadius, bClockWise);
					}
				}
				prevVertex = currVertex;
			}
			return dLength;
		}

		/// <summary>
		/// Builds a new PolylineEntity parallel to this one at distance dOffset, copying IsClosed,
		/// color, layer and linetype scale; with too few vertices it returns null. For each
		/// segment, the offset start and end points are computed; for arcs, these are the ends of
		/// the concentric arc at radius minus or plus dOffset, depending on direction. dBulge
		/// trails one vertex behind, so it holds the bulge of the segment being processed.
		/// </summary>
		public override CadEntity GetEntityAtParam(double dOffset)
		{
			PolylineEntity result;
			bool bParallel, bClockWise;
			double dXInt, dYInt, dTemp1, dTemp2, dRadius, dAngle1, dAngle2, dBulge;
			XDouble dZStart, dZEnd;
			XYZPoint prevPoint, currPoint, firstPoint, prevOffsetStart, prevOffsetEnd;
			XYZPoint offsetStart = default(XYZPoint);
			XYZPoint offsetEnd = default(XYZPoint);
			XYZPoint center = default(XYZPoint);
			if (Vertices.Count >= ResourceIds.GetInt (114574)) {
				result = new PolylineEntity ();
				result.IsClosed = IsClosed;
				result.ColorIndex = ColorIndex;
				result.LayerIndex = LayerIndex;
				result.LineTypeScale2 = LineTypeScale2;
				dBulge = ResourceIds.GetDouble (114578);
				prevPoint = default(XYZPoint);
				prevOffsetStart = default(XYZPoint);
				prevOffsetEnd = default(XYZPoint);
				firstPoint = default(XYZPoint);
				PointRecord newVertex, vertex;
				for (int i = ResourceIds.GetInt (114586); i < Vertices.Count; i += ResourceIds.GetInt (114646)) {
					vertex = Vertices [i];
					currPoint = vertex.Location;
					if (i > ResourceIds.GetInt (114590)) {
						// The end point is computed from the reversed segment with the offset
						// negated. The Z from these two calls is kept even when the arc branch
						// replaces X and Y.
						Maths.DistSq2XY (prevPoint.X, prevPoint.Y, prevPoint.Z, currPoint.X, currPoint.Y, currPoint.Z, ResourceIds.GetDouble (114594), dOffset, out offsetStart.X, out offsetStart.Y, out dTemp1, out dTemp2, out offsetStart.Z);
						Maths.DistSq2XY (currPoint.X, currPoint.Y, currPoint.Z, prevPoint.X, prevPoint.Y, prevPoint.Z, ResourceIds.GetDouble (114602), -dOffset, out offsetEnd.X, out offsetEnd.Y, out dTemp1, out dTemp2, out offsetEnd.Z);
						if (dBulge != ResourceIds.GetDouble (114610)) {
							if (Maths.BulgeToArc (prevPoint.X, prevPoint.Y, currPoint.X, currPoint.Y, dBulge, out center.X, out center.Y, out dRadius, out dAngle1, out dAngle2, out bClockWise)) {
								center.Z.IsValue = (ResourceIds.GetInt (114618) != 0);
								center.Z.Value = ResourceIds.GetDouble (114622);
								dZStart = offsetStart.Z;
								dZEnd = offsetEnd.Z;
								if (bClockWise) {
									Maths.CalcArcExtremePoints (center, dRadius - dOffset, dAngle1, dAngle2, out offsetStart, out offsetEnd);
								} else {
									Maths.CalcArcExtremePoints (center, dRadius + dOffset, dAngle1, dAngle2, out offsetStart, out offsetEnd);
								}
								offsetStart.Z = dZStart;
								offsetEnd.Z = dZEnd;
							}
						}
						if (i > ResourceIds.GetInt (114630)) {
							newVertex = new PointRecord ();
							// A straight segment joins the previous offset segment at the
							// intersection of the two, taking the previous offset end's Z; when
							// IntersectSegments finds none, the previous offset end is used
							// instead. A curved segment's new vertex is the previous offset end
							// carrying the original bulge.
							if (dBulge == ResourceIds.GetDouble (114634)) {
								if (Maths.IntersectSegments (prevOffsetStart, prevOffsetEnd, offsetStart, offsetEnd, out dXInt, out dYInt, out bParallel)) {
									newVertex.Location.X = dXInt;
									newVertex.Location.Y = dYInt;
									newVertex.Location.Z = prevOffsetEnd.Z;
								} else {
									newVertex.Location = prevOffsetEnd;
								}
							} else {
								newVertex.Location = prevOffsetEnd;
								newVertex.Distance = dBulge;
							}
							result.AddVertex (newVertex);
						}
						prevOffsetStart = offsetStart;
						prevOffsetEnd = offsetEnd;
					} else {
						firstPoint = currPoint;
					}
					prevPoint = currPoint;
					// At the index chosen by a ResourceIds value, the start of the current offset
					// segment is appended with the current bulge, opening the result.
					if (i == ResourceIds.GetInt (114642)) {
						newVertex = new PointRecord ();
						newVertex.Location = prevOffsetStart;
						newVertex.Distance = dBulge;
						result.AddVertex (newVertex);
					}
					dBulge = vertex.Distance;
				}
				// If IsClosed is set, or the ends lie within a ResourceIds plan distance, a
				// wrap-around pass joins the last offset segment to the leading ones. An open
				// polyline instead ends at the last offset end point.
				bool bEndsMeet = Maths.Distance2D (prevPoint, firstPoint) < ResourceIds.GetDouble (114650);
				if (IsClosed || bEndsMeet) {
					int iStart;
					if (bEndsMeet) {
						iStart = ResourceIds.GetInt (114658);
					} else {
						iStart = ResourceIds.GetInt (114662);
					}
					// Wrap-around pass: prevPoint still holds the last original vertex, and each
					// offset segment runs from it to the vertex read here. At j == 0 a new joining
					// vertex is appended. Later iterations move the result vertex at a ResourceIds
					// index to the new intersection, with Z from ResourceIds.
					for (int j = iStart; j < ResourceIds.GetInt (114722); j += ResourceIds.GetInt (114718)) {
						vertex = Vertices [j];
						currPoint = vertex.Location;
						Maths.DistSq2XY (prevPoint.X, prevPoint.Y, prevPoint.Z, currPoint.X, currPoint.Y, currPoint.Z, ResourceIds.GetDouble (114666), dOffset, out offsetStart.X, out offsetStart.Y, out dTemp1, out dTemp2, out offsetStart.Z);
						Maths.DistSq2XY (currPoint.X, currPoint.Y, currPoint.Z, prevPoint.X, prevPoint.Y, prevPoint.Z, ResourceIds.GetDouble (114674), -dOffset, out offsetEnd.X, out offsetEnd.Y, out dTemp1, out dTemp2, out offsetEnd.Z);
						if (j == 0) {
							newVertex = new PointRecord ();
							if (vertex.Distance == ResourceIds.GetDouble (114682)) {
								if (Maths.IntersectSegments (prevOffsetStart, prevOffsetEnd, offsetStart, offsetEnd, out dXInt, out dYInt, out bParallel)) {
									newVertex.Location.X = dXInt;
									newVertex.Location.Y = dYInt;
									newVertex.Location.Z.IsValue = (ResourceIds.GetInt (114690) != 0);
									newVertex.Location.Z.Value = ResourceIds.GetDouble (114694);
								} else {
									newVertex.Location = prevOffsetEnd;
								}
							} else {
								newVertex.Location = prevOffsetEnd;
								newVertex.Distance = vertex.Distance;
							}
							result.AddVertex (newVertex);
						} else {
							newVertex = result.Vertices [ResourceIds.GetInt (114702)];
							if (Maths.IntersectSegments (prevOffsetStart, prevOffsetEnd, offsetStart, offsetEnd, out dXInt, out dYInt, out bParallel)) {
								newVertex.Location.X = dXInt;
								newVertex.Location.Y = dYInt;
								newVertex.Location.Z.IsValue = (ResourceIds.GetInt (114706) != 0);
								newVertex.Location.Z.Value = ResourceIds.GetDouble (114710);
							}
						}
						prevOffsetStart = offsetStart;
						prevOffsetEnd = offsetEnd;
					}
					// When the ends met, the location of the result vertex at a ResourceIds index
					// is repeated as a new final vertex.
					if (bEndsMeet) {
						newVertex = result.Vertices [ResourceIds.GetInt (114726)];
						firstPoint = newVertex.Location;
						newVertex = new PointRecord ();
						newVertex.Location = firstPoint;
						result.AddVertex (newVertex);
					}
				} else {
					newVertex = new PointRecord ();
					newVertex.Location = prevOffsetEnd;
					result.AddVertex (newVertex);
				}
				// The result's extent is computed before it is returned, so its Bounds is usable
				// at once.
				result.UpdateExtent ();
				return result;
			}
			return null;
		}

		/// <summary>
		/// For steps above a ResourceIds threshold, the base class divides by length. Otherwise the
		/// polyline's own vertices are listed in order as the division points. XYZPoint is a
		/// struct, since it is initialised with default and then filled field by field, so each Add
		/// stores its own copy even though one local is reused.
		/// </summary>
		public override bool DivideByLength(double dStep, List<XYZPoint> lstPoints)
		{
			if (dStep > ResourceIds.GetDouble (114730)) {
				return base.DivideByLength (dStep, lstPoints);
			}
			XYZPoint point = default(XYZPoint);
			PointRecord vertex;
			for (int i = ResourceIds.GetInt (114738); i < Vertices.Count; i += ResourceIds.GetInt (114742)) {
				vertex = Vertices [i];
				point.X = vertex.Location.X;
				point.Y = vertex.Location.Y;
				point.Z = vertex.Location.Z;
				lstPoints.Add (point);
			}
			return ResourceIds.GetInt (114746) != 0;
		}

		/// <summary>
		/// Re-reads vertex positions from the points their Codes refer to (appState.TryFindPoint)
		/// and saves the entity when something changed. Two CurveType cases rebuild a rectangle
		/// from defining points. All other polylines update each linked vertex on its own and drop
		/// vertices whose point was deleted. bDeleted tells the caller that too few vertices
		/// remain; Delete(db) is called here only when a rectangle's defining point was deleted.
		/// </summary>
		public override void UpdateFromPoints(RecordFile db, CommandLineInvoker appState, out bool bDeleted)
		{
			bDeleted = ResourceIds.GetInt (114750) != 0;
			bool bChanged = ResourceIds.GetInt (114754) != 0;
			int iOriginalCount = Vertices.Count;
			if (Vertices.Count == ResourceIds.GetInt (114758) &&
				((int)CurveType == ResourceIds.GetInt (114762) || (int)CurveType == ResourceIds.GetInt (114766))) {
				// Two-point rectangle: both vertices named by ResourceIds indices must carry a
				// Code above a ResourceIds value. Their current locations seed point1 and point2
				// for TryFindPoint. If either point was deleted, the whole entity is deleted. If
				// both were found, CalcRectangleVertexes returns corners that overwrite the
				// vertices over an index range, and one more vertex is set to a chosen corner.
				if (Vertices [ResourceIds.GetInt (114770)].Code > (uint)ResourceIds.GetInt (114774) &&
					Vertices [ResourceIds.GetInt (114778)].Code > (uint)ResourceIds.GetInt (114782)) {
					bool bDeleted1, bDeleted2;
					XYZPoint point1 = Vertices [ResourceIds.GetInt (114786)].Location;
					XYZPoint point2 = Vertices [ResourceIds.GetInt (114790)].Location;
					bool bFound1 = appState.TryFindPoint (Vertices [ResourceIds.GetInt (114794)].Code, ref point1, out bDeleted1);
					bool bFound2 = appState.TryFindPoint (Vertices [ResourceIds.GetInt (114798)].Code, ref point2, out bDeleted2);
					if (bDeleted1 || bDeleted2) {
						Delete (db);
					} else if (bFound1 && bFound2) {
						XYZPoint[] corners = Maths.CalcRectangleVertexes ((int)CurveType == ResourceIds.GetInt (114802), ResourceIds.GetInt (114806) != 0, point1, point2, default(XYZPoint));
						for (int i = ResourceIds.GetInt (114810); i < ResourceIds.GetInt (114818); i += ResourceIds.GetInt (114814)) {
							Vertices [i].Location = corners [i];
						}
						Vertices [ResourceIds.GetInt (114822)].Location = corners [ResourceIds.GetInt (114826)];
						bChanged = ResourceIds.GetInt (114830) != 0;
					}
				}
			} else if (Vertices.Count == ResourceIds.GetInt (114834) &&
				((int)CurveType == ResourceIds.GetInt (114838) || (int)CurveType == ResourceIds.GetInt (114842))) {
				if (Vertices [ResourceIds.GetInt (114846)].Code > (uint)ResourceIds.GetInt (114850) &&
					Vertices [ResourceIds.GetInt (114854)].Code > (uint)ResourceIds.GetInt (114858) &&
					Vertices [ResourceIds.GetInt (114862)].Code > (uint)ResourceIds.GetInt (114866)) {
					// Three-point rectangle: the same check over three linked vertices. Here the
					// points start from default values, and the third point is also passed to
					// CalcRectangleVertexes.
					bool bDeleted1, bDeleted2, bDeleted3;
					XYZPoint point1 = default(XYZPoint);
					XYZPoint point2 = default(XYZPoint);
					XYZPoint point3 = default(XYZPoint);
					bool bFound1 = appState.TryFindPoint (Vertices [ResourceIds.GetInt (114870)].Code, ref point1, out bDeleted1);
					bool bFound2 = appState.TryFindPoint (Vertices [ResourceIds.GetInt (114874)].Code, ref point2, out bDeleted2);
					bool bFound3 = appState.TryFindPoint (Vertices [ResourceIds.GetInt (114878)].Code, ref point3, out bDeleted3);
					if (bDeleted1 || bDeleted2 || bDeleted3) {
						Delete (db);
					} else if (bFound1 && bFound2 && bFound3) {
						XYZPoint[] corners = Maths.CalcRectangleVertexes ((int)CurveType == ResourceIds.GetInt (114882), ResourceIds.GetInt (114886) != 0, point1, point2, point3);
						for (int i = ResourceIds.GetInt (114890); i < ResourceIds.GetInt (114898); i += ResourceIds.GetInt (114894)) {
							Vertices [i].Location = corners [i];
						}
						Vertices [ResourceIds.GetInt (114902)].Location = corners [ResourceIds.GetInt (114906)];
						bChanged = ResourceIds.GetInt (114910) != 0;
					}
				}
			} else {
				PointRecord vertex;
				bool bPointDeleted;
				for (int i = ResourceIds.GetInt (114914); i < Vertices.Count; i += ResourceIds.GetInt (114930)) {
					vertex = Vertices [i];
					if (vertex.Code > (uint)ResourceIds.GetInt (114918)) {
						// TryFindPoint writes straight into the vertex's Location through ref, so
						// a found point moves the vertex. For a deleted point the vertex is
						// removed; externally stored vertices first call SavePosition. The index
						// is then stepped back by a ResourceIds amount, because RemoveAt shifts
						// later vertices down one slot.
						if (appState.TryFindPoint (vertex.Code, ref vertex.Location, out bPointDeleted)) {
							if (bPointDeleted) {
								if (!SavesVerticesSeparately) {
									vertex.SavePosition (db);
								}
								Vertices.RemoveAt (i);
								i -= ResourceIds.GetInt (114922);
							}
							bChanged = ResourceIds.GetInt (114926) != 0;
						}
					}
				}
			}
			// After a change, the entity is saved if enough vertices remain. When vertices were
			// removed and are stored inside the record, the old record is deleted and Handle is
			// reset to a ResourceIds marker, so Save appends a new record. With too few vertices
			// left, only bDeleted is set and nothing is saved.
			if (bChanged) {
				if (Vertices.Count > ResourceIds.GetInt (114934)) {
					if (Vertices.Count < iOriginalCount && SavesVerticesSeparately) {
						Delete (db);
						Handle = ResourceIds.GetInt (114938);
						Save (db);
						return;
					}
					Save (db);
					return;
				}
				bDeleted = ResourceIds.GetInt (114942) != 0;
			}
		}

		/// <summary>
		/// Reverses the polyline's direction. The first loop swaps Location, Code and Distance
		/// between vertex i and its counterpart counted from the end, through a scratch record, so
		/// each PointRecord object stays in its slot and only its contents move.
		/// </summary>
		public override void Reset2()
		{
			PointRecord temp = new PointRecord ();
			PointRecord first, second;
			int stop = Vertices.Count / ResourceIds.GetInt (114946);
			for (int i = ResourceIds.GetInt (114950); i < stop; i += ResourceIds.GetInt (114958)) {
				first = Vertices [i];
				second = Vertices [Vertices.Count - ResourceIds.GetInt (114954) - i];
				temp.Location = first.Location;
				temp.Code = first.Code;
				temp.Distance = first.Distance;
				first.Location = second.Location;
				first.Code = second.Code;
				first.Distance = second.Distance;
				second.Location = temp.Location;
				second.Code = temp.Code;
				second.Distance = temp.Distance;
			}
			// the bulge is tied to the first vertex of segment
			for (int i = ResourceIds.GetInt (114962); i < Vertices.Count - ResourceIds.GetInt (114974); i += ResourceIds.GetInt (114970)) {
				Vertices [i].Distance = -Vertices [i + ResourceIds.GetInt (114966)].Distance;
			}
			Vertices [Vertices.Count - ResourceIds.GetInt (114978)].Distance = ResourceIds.GetDouble (114982);
		}

		/// <summary>
		/// Splits the polyline into standalone CadLine and CadArc objects, one for each segment
		/// that is straight or that BulgeToArc converts; failed conversions add nothing, so the
		/// list can be shorter than the segment count. Each piece copies SecondaryFlags, layer,
		/// color, linetype and scale, and keeps the vertex Codes as references. Arcs take their
		/// center Z from the start vertex and an OwnerHandle from ResourceIds.
		/// </summary>
		public List<CadEntity> ToSegments()
		{
			PointRecord startVertex, endVertex;
			List<CadEntity> segments = new List<CadEntity> ();
			bool bClockWise;
			double dRadius, dAngle1, dAngle2;
			XYZPoint center = default(XYZPoint);
			for (int i = ResourceIds.GetInt (114990); i < Vertices.Count - ResourceIds.GetInt (115014); i += ResourceIds.GetInt (115010)) {
				startVertex = Vertices [i];
				endVertex = Vertices [i + ResourceIds.GetInt (114994)];
				if (startVertex.Distance == ResourceIds.GetDouble (114998)) {
					CadLine line = new CadLine ();
					line.SecondaryFlags = SecondaryFlags;
					line.LayerIndex = LayerIndex;
					line.ColorIndex = ColorIndex;
					line.LineTypeIndex = LineTypeIndex;
					line.LineTypeScale2 = LineTypeScale2;
					line.Start = startVertex.Location;
					line.End = endVertex.Location;
					line.StartRef = startVertex.Code;
					line.EndRef = endVertex.Code;
					segments.Add (line);
				} else if (Maths.BulgeToArc (startVertex.Location.X, startVertex.Location.Y, endVertex.Location.X, endVertex.Location.Y, startVertex.Distance, out center.X, out center.Y, out dRadius, out dAngle1, out dAngle2, out bClockWise)) {
					center.Z = startVertex.Location.Z;
					CadArc arc = new CadArc ();
					arc.SecondaryFlags = SecondaryFlags;
					arc.LayerIndex = LayerIndex;
					arc.ColorIndex = ColorIndex;
					arc.LineTypeIndex = LineTypeIndex;
					arc.LineTypeScale2 = LineTypeScale2;
					arc.Center = center;
					arc.Radius = dRadius;
					arc.StartAngle = dAngle1;
					arc.EndAngle = dAngle2;
					arc.Clockwise = bClockWise;
					arc.OwnerHandle = (uint)ResourceIds.GetInt (115006);
					arc.StartPointHandle = startVertex.Code;
					arc.EndPointHandle = endVertex.Code;
					segments.Add (arc);
				}
			}
			return segments;
		}

		/// <summary>
		/// Reads one bit group of State: true when State masked by a ResourceIds value equals
		/// another ResourceIds value. Setting ORs in a ResourceIds bit, and clearing ANDs with a
		/// ResourceIds mask. Only State changes, so the flag is persisted when Save writes State.
		/// </summary>
		public bool IsSplineFit {
			get {
				return ((int)State & ResourceIds.GetInt (115018)) == ResourceIds.GetInt (115022);
			}
			set {
				if (value) {
					State = (DrawingPolylineState)((int)State | ResourceIds.GetInt (115026));
					return;
				}
				State = (DrawingPolylineState)((int)State & ResourceIds.GetInt (115030));
			}
		}
	}
}
