/*
 * Represents one triangle of a surface as a CAD entity with three vertices. It can be shaded on
 * the drawing and on Google or OSM maps, selected, stored in a record file, and used to compute
 * cut and fill against a plane. Every drawing path shares a shading factor, taken from the
 * triangle's normal, that tints the fill colour. Volume compares each vertex with a plane given by
 * four coefficients and counts the result as cut or fill. It then overwrites the vertex elevations
 * with those differences, so the order of calls to Volume, the area methods and drawing matters.
 * Load reads the fields in the same order that Save writes them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using MIRITIA;
using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.Geometry;
using MIRITIA.GMaps;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Surveying;

namespace XPAD.Surfaces
{
	public class TVolumeTriangle : CadEntity
	{
		#region definition
		/// <summary>
		/// These are the vertices in drawing coordinates; once Volume runs, their Z values hold
		/// plane differences instead of elevations.
		/// </summary>
		public XYZPoint Point1;
		public XYZPoint Point2;
		public XYZPoint Point3;

		/// <summary>
		/// Resets each vertex so a new triangle starts from reset points until Load or an
		/// assignment fills them.
		/// </summary>
		public TVolumeTriangle()
			: base()
		{
			Point1.Reset();
			Point2.Reset();
			Point3.Reset();
		}

		public override int EntityType()
		{
			return ResourceIds.GetInt(258013);
		}
		#endregion

		#region dibujo
		/// <summary>
		/// Builds the face normal as the cross product of two normalized edges, then maps the
		/// cosine of its angle with the fixed light direction (1,1,0) from [-1,1] to [0,1]. An
		/// angle of 0 gives 1, 90 degrees gives 0.5 and 180 degrees gives 0. Any exception in the
		/// calculation yields full intensity 1.
		/// </summary>
		private float CalcularSombra()
		{
			try {
				Vector3D Unitario1 = new Vector3D( Point2.X - Point1.X , Point2.Y - Point1.Y , Point2.Z.Value - Point1.Z.Value );
				Unitario1.Normalize();
				Vector3D Unitario2 = new Vector3D( Point3.X - Point2.X , Point3.Y - Point2.Y , Point3.Z.Value - Point2.Z.Value );
				Unitario2.Normalize();
				Vector3D Normal = Vector3D.Cross(Unitario1 , Unitario2);
				Vector3D Luz = new Vector3D(1 , 1 , 0);
				double Angle = Vector3D.Angle(Normal, Luz);
				return (float)((Math.Cos(Angle) + 1) / 2);
			}
			catch {
				return 1;
			}
		}

		public override bool DrawBase(XCAD cad, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
		{
			// While the CAD is measuring drawing extents, the vertices only widen the extent
			// (except in delete mode) and nothing is drawn.
			if(cad.CalculatingExtension)
			{
				if(mode != DrawingMode.cdmDelete)
				{
					cad.SetDrawingExtension(Point1.X, Point1.Y, Point1.Z);
					cad.SetDrawingExtension(Point2.X, Point2.Y, Point2.Z);
					cad.SetDrawingExtension(Point3.X, Point3.Y, Point3.Z);
				}
				return true;
			}
			// The fill is sent to the CAD before the visibility check, so it is issued even when
			// no vertex is on screen.
			float fShadow = CalcularSombra();
			bool drawn = cad.FillTriangle(Point1, Point2, Point3, mode, iColor, (short)0, iColor, fShadow);

			// Each vertex is projected to screen coordinates; the outline is drawn and true
			// returned only when at least one vertex falls in the current view.
			int iX1, iY1;
			cad.Drawing2Screen(Point1.X, Point1.Y, Point1.Z.Value, out iX1, out iY1);
			bool bPoint1InCurrentView = cad.IsPointInCurrentView( iX1, iY1 );
			int iX2, iY2;
			cad.Drawing2Screen(Point2.X, Point2.Y, Point2.Z.Value, out iX2, out iY2);
			bool bPoint2InCurrentView = cad.IsPointInCurrentView( iX2, iY2 );
			int iX3, iY3;
			cad.Drawing2Screen(Point3.X, Point3.Y, Point3.Z.Value, out iX3, out iY3);
			bool bPoint3InCurrentView = cad.IsPointInCurrentView( iX3, iY3 );

			if( bPoint1InCurrentView || bPoint2InCurrentView || bPoint3InCurrentView )
			{
				cad.DrawLine(Point1.X, Point1.Y, Point1.Z.Value, Point2.X, Point2.Y, Point2.Z.Value, iColor, iLType, iWidth, LineTypeScale2 * dGlobalLTScale, mode);
				cad.DrawLine(Point2.X, Point2.Y, Point2.Z.Value, Point3.X, Point3.Y, Point3.Z.Value, iColor, iLType, iWidth, LineTypeScale2 * dGlobalLTScale, mode);
				cad.DrawLine(Point3.X, Point3.Y, Point3.Z.Value, Point1.X, Point1.Y, Point1.Z.Value, iColor, iLType, iWidth, LineTypeScale2 * dGlobalLTScale, mode);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Scales the red, green and blue channels of the input colour by the intensity and
		/// replaces its alpha; for example, red 200 at intensity 0.5 becomes 100.
		/// </summary>
		private int TintarColor(int iColorEntrada, float fIntensidad, int entAlpha)
		{
			Color c = Color.FromArgb(iColorEntrada);
			int iRed = (int)(c.R * fIntensidad);
			int iGreen = (int)(c.G * fIntensidad);
			int iBlue = (int)(c.B * fIntensidad);
			return Color.FromArgb(entAlpha, iRed, iGreen, iBlue).ToArgb();
		}

		public override bool DrawBaseGoogleMap(
			short iColor,
			GoogleMap map,
			ref LatLngBounds.Builder bounds)
		{
			float fShadow = CalcularSombra();
			LatLng GPSPoint1 = ToLatLng(Point1);
			LatLng GPSPoint2 = ToLatLng(Point2);
			LatLng GPSPoint3 = ToLatLng(Point3);
			// The result is true whether or not the vertices convert.
			bool bDrawn = true;
			// When all three vertices convert, each one is added to the caller's bounds and the
			// polygon is filled with the colour tinted by the shading factor at alpha 160, with
			// zero stroke width.
			if( GPSPoint1 != null &&
				GPSPoint2 != null &&
				GPSPoint3 != null)
			{
				LatLngBounds.Builder SomeBounds = bounds.Include(GPSPoint1);
				SomeBounds = bounds.Include(GPSPoint2);
				SomeBounds = bounds.Include(GPSPoint3);
				PolygonOptions polygonOptions = new PolygonOptions()
				.Add(
					GPSPoint1,
					GPSPoint2)
				.Add(
					GPSPoint2,
					GPSPoint3)
				.Add(
					GPSPoint3,
					GPSPoint1)
				.InvokeStrokeColor(XCAD.CADColor2ARGB(iColor))
				.InvokeFillColor(TintarColor(XCAD.CADColors[iColor], fShadow, 160))
				.InvokeStrokeWidth(0);

				Polygon polygon = map.AddPolygon(polygonOptions);
				bDrawn = true;
			}
			return bDrawn;
		}

		public override bool DrawBaseOsmMap(
			OsmMapViewer map,
			DrawingMode mode,
			short iColor,
			short iLType,
			short iWidth,
			float dGlobalLTScale)
		{
			float fShadow = CalcularSombra();
			bool bDrawn = true;
			GPSPosition GPSPoint;
			// Only the first vertex's conversion decides whether a polygon is drawn; the results
			// for the second and third are not checked.
			if (TryToGpsPosition(Point1, out GPSPoint))
			{
				List<GPSPosition> points = new List<GPSPosition>();
				points.Add(GPSPoint);
				bool blast = TryToGpsPosition(Point2, out GPSPoint);
				points.Add(GPSPoint);
				blast = TryToGpsPosition(Point3, out GPSPoint);
				points.Add(GPSPoint);
				// Returns the map's own draw result; if the first vertex fails to convert, the
				// method returns true without drawing.
				bDrawn = map.DrawPolygon(
					points, 
					XCAD.CADColor2ARGB(iColor), 
					TintarColor(XCAD.CADColors[iColor], fShadow, 160), 
					iLType , 
					iWidth , 
					dGlobalLTScale);
			}
			return bDrawn;
		}

		/// <summary>
		/// Triangles offer no snap points; this override and the intersection overrides below all
		/// report none.
		/// </summary>
		public override bool GetSnapPoint(
			List<CadEntity> lstSelected,
			CadEntity entToExclude,
			bool bInternalInt,
			OsnapType currOsnap,
			double dXtest,
			double dYtest,
			XDouble dZtest,
			bool bPrevPoint,
			XYZPoint pPrevPoint,
			ref double dXnewsnap,
			ref double dYnewsnap,
			ref XDouble dZnewsnap,
			ref OsnapType snapNew,
			ref double dNewDist)
		{
			return false;
		}

		public override int LineIntersection(XYZPoint p1, XYZPoint p2, bool bInternal, ref List<XYZPoint> lstIntPoints)
		{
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

		#endregion

		#region selección
		public override bool Select(SelectionType selType, RectangleD rect)
		{
			// A full-window selection needs all three vertices inside the rectangle.
			if(selType == SelectionType.stWindowFull)
			{
				if(Maths.PointInRectangle(Point1, rect))
				{
					if(Maths.PointInRectangle(Point2, rect))
					{
						if(Maths.PointInRectangle(Point3, rect))
						{
							return true;
						}
					}
				}
				return false;
			}

			// Any other selection type succeeds when any edge crosses the rectangle.
			if (Maths.CheckIntersectionLineRect(false, Point1, Point2, rect) ||
				Maths.CheckIntersectionLineRect(false, Point2, Point3, rect) ||
				Maths.CheckIntersectionLineRect(false, Point3, Point1, rect))
			{
				return true;
			}
			return false;
		}
		#endregion

		#region BBDD

		/// <summary>
		/// Uses the record position as the handle, reads the shared entity data, then reads the
		/// three vertices in the order Save writes them.
		/// </summary>
		public void Load(RecordFile db, long iPos)
		{
			Handle = iPos;
			this.ReadFrom(db);
			this.Point1 = db.ReadPoint3D();
			this.Point2 = db.ReadPoint3D();
			this.Point3 = db.ReadPoint3D();
		}

		public override void Save(RecordFile db)
		{
			bool bres;
			object obj = db.SyncRoot;
			// Holding the file's sync lock keeps the counter assignment, the append or edit, and
			// the commit of one record together.
			lock (obj)
			{
				bres = false;
				// A zero DataFlags means the entity has not yet been given a counter value from
				// the file.
				if (this.DataFlags == 0u)
				{
					this.DataFlags = db.IncrementCounter();
				}
				// A handle equal to this resource value marks an unsaved entity, which gets a new
				// record; success is judged by the returned handle exceeding another resource
				// value.
				if (this.Handle == ResourceIds.GetInt(258193))
				{
					this.Handle = db.AppendRecord((short)ResourceIds.GetInt(258197), (ushort)ResourceIds.GetInt(258201), (uint)ResourceIds.GetInt(258205));
					bres = (this.Handle > ResourceIds.GetInt(258209));
				}
				else
				{
					// An existing record is reopened for editing; if that fails, nothing is
					// written.
					bres = db.TryBeginEdit(this.Handle);
				}
				if (bres)
				{
					this.WriteTo(db);
					db.Write(this.Point1);
					db.Write(this.Point2);
					db.Write(this.Point3);
					db.CommitRecord();
				}
			}
		}

		public override void DxfOut(StreamWriter sw, CommandLineInvoker docMain, string sDXFFile, bool bDXF3D)
		{
		}
		#endregion

		#region Volume
		/// <summary>
		/// Computes cut and fill for the triangle against the plane A,B,C,D. It multiplies a
		/// planimetric area term (the absolute shoelace expression) by the sum of the three vertex
		/// differences, scaled by two resource values.
		/// </summary>
		public void Volume(double dA, double dB, double dC, double dD, out double dVolumeCut, out double dVolumeFill, out double dArea2D, out double dArea3D, out double dAreaCut2D, out double dAreaCut3D, out double dAreaFill2D, out double dAreaFill3D)
		{
			// Each difference is the plane elevation at the vertex minus the vertex elevation, so
			// a positive value means the plane lies above the terrain.
			double dElevProy1 = Maths.CalcPlaneElevation(this.Point1.X, this.Point1.Y, dA, dB, dC, dD) - this.Point1.Z.Value;
			double dElevProy2 = Maths.CalcPlaneElevation(this.Point2.X, this.Point2.Y, dA, dB, dC, dD) - this.Point2.Z.Value;
			double dElevProy3 = Maths.CalcPlaneElevation(this.Point3.X, this.Point3.Y, dA, dB, dC, dD) - this.Point3.Z.Value;

			double dVolTotal = ResourceIds.GetDouble(258213) * Math.Abs(Point1.X * (Point2.Y - Point3.Y) + Point2.X * (Point3.Y - Point1.Y) + Point3.X * (Point1.Y - Point2.Y)) * (dElevProy1 + dElevProy2 + dElevProy3) / ResourceIds.GetDouble(258221);
			// The sign of the total picks the case: positive counts as fill, negative as cut by
			// its absolute value, and zero as neither. The whole triangle's areas go to one side
			// with no split. For example, differences 1, 2 and -6 sum to -3, so the entire
			// triangle counts as cut.
			if (dVolTotal > 0.0)
			{
				dVolumeCut = 0.0;
				dVolumeFill = dVolTotal;
				dAreaCut2D = 0.0;
				dAreaCut3D = 0.0;
				dAreaFill2D = Area2D();
				dAreaFill3D = Area3D();
			}
			else if (dVolTotal < 0.0)
			{
				dVolumeFill = 0.0;
				dVolumeCut = Math.Abs(dVolTotal);
				dAreaCut2D = Area2D();
				dAreaCut3D = Area3D();
				dAreaFill2D = 0.0;
				dAreaFill3D = 0.0;
			}
			else
			{
				dVolumeFill = 0.0;
				dVolumeCut = 0.0;
				dAreaCut2D = 0.0;
				dAreaCut3D = 0.0;
				dAreaFill2D = 0.0;
				dAreaFill3D = 0.0;
			}

			// Total areas are taken before the vertex elevations are overwritten below, so they
			// use the terrain values.
			dArea2D = Area2D();	// 2D
			dArea3D = Area3D();	// 3D

			// Stores the differences in the vertices; later calls to Area3D, PointElev or drawing
			// see these values, and a second Volume call would measure from them.
			Point1.Z.Value = dElevProy1;
			Point2.Z.Value = dElevProy2;
			Point3.Z.Value = dElevProy3;
		}

		public double Area2D()
		{
			return Maths.TriangleArea2D(Point1, Point2, Point3);
		}

		public double Area3D()
		{
			return Maths.TriangleArea3D(Point1, Point2, Point3);
		}

		/// <summary>
		/// Returns the elevation of the triangle's plane at the point's X and Y; the point's own Z
		/// is ignored.
		/// </summary>
		public double PointElev(XYZPoint pP)
		{
			//Aquí trabajo sin offset
			Maths.SetOrigin(Point1.X, Point1.Y);

			// The plane is fitted while the origin sits at the first vertex; ResetOrigin below
			// must run so that later Maths calls work from the usual origin.
			double dA;
			double dB;
			double dC;
			bool bCalc = Maths.CalcPlane(Point1,Point2,Point3, out dA, out dB, out dC);

			double dElevProy = Maths.CalcPlaneElevation(pP.X, pP.Y, dA, dB, dC);

			//Vuelvo a poner el offset
			Maths.ResetOrigin();

			return dElevProy;
		}
		#endregion
		#region XYZ2StationOffset
		/// <summary>
		/// Only the offset is produced; every other output stays zero and the Z projection stays
		/// invalid. The offset comes from the edge with the smallest absolute value and keeps that
		/// edge's sign, and the result is true for any input.
		/// </summary>
		public override bool XYZ2StationOffset(double dX, double dY, out double dXProj, out double dYProj, out XDouble dZProj, out double dStation, out double dOffset, out double dDirection)
		{
			bool bCalculated = false;
			dXProj = 0.0;
			dYProj = 0.0;
			dZProj.IsValue = false;
			dZProj.Value = 0.0;
			dStation = 0.0;
			dOffset = 0.0;
			dDirection = 0.0;

			//primero, calculo la orientación y distancia a cada tramo
			double dDir = 0, dist = 0, dPerpX = 0, dPerpY = 0;
			// The counter takes the values 0, 2 and 4, one for each edge, including the edge from
			// the third vertex back to the first.
			for (int i = 0; i <= 4; i += 2)
			{
				if (i == 0)
				{
					Maths.XY2DistSq(Point1.X, Point1.Y, Point2.X, Point2.Y, dX, dY, out dPerpX, out dPerpY, out dDir, out dist);
				}
				else if (i == 2)
				{
					Maths.XY2DistSq(Point2.X, Point2.Y, Point3.X, Point3.Y, dX, dY, out dPerpX, out dPerpY, out dDir, out dist);
				}
				else if (i == 4)
				{
					Maths.XY2DistSq(Point3.X, Point3.Y, Point1.X, Point1.Y, dX, dY, out dPerpX, out dPerpY, out dDir, out dist);
				}
				else
				{
					dist = 0;
				}
				// The first edge always sets the offset; later edges replace it only when nearer.
				if (!bCalculated || Math.Abs(dist) < Math.Abs(dOffset))
				{
					dOffset = dist;
					bCalculated = true;
				}
			}
			
			return bCalculated;
		}

		public bool PointInTriangle(XYZPoint pP)
		{
			return Maths.PointInTriangle(Point1, Point2, Point3, pP);
		}
		#endregion
	}
}
