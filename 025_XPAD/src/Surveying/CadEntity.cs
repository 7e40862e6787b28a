using System;
using System.Collections.Generic;
using System.IO;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using MIRITIA.Cad;
using MIRITIA.Chart;
using MIRITIA.Core;
using MIRITIA.GMaps;
using Java.Interop;
using Java.IO;

namespace Surveying {
	/// <summary>
	/// Abstract base for drawable entities; subclasses supply geometry, drawing, snapping,
	/// intersection, DXF output and record saving, while this class resolves layer-derived colour
	/// and linetype and holds the shared serialized fields.
	/// </summary>
	public abstract partial class CadEntity {
		internal long Handle;
		internal uint DataFlags;
		internal uint SecondaryFlags;
		// The record's place in the job file and its id, as the job's import steps read them.
		public long StreamPosition { get { return Handle; } set { Handle = value; } }
		public uint Id { get { return DataFlags; } }
		public int LayerIndex;
		public short ColorIndex;
		public short LineTypeIndex;
		public float LineTypeScale2;
		public bool IsEnabled;
		public abstract int EntityType();
		public abstract bool DrawBase(XCAD cad, DrawingMode mode, short iColor, short
  iLType, short iWidth, float dGlobalLTScale);

		public abstract bool GetSnapPoint(List<CadEntity> lstSelected, CadEntity entToExclude, bool bInternalInt, OsnapType currOsnap, double dXtest, double dYtest, XDouble dZtest, bool bPrevPoint, XYZPoint pPrevPoint, ref double dXnewsnap, ref double dYnewsnap, ref XDouble dZnewsnap, ref OsnapType snapNew, ref double dNewDist);

		public abstract bool Select(SelectionType selType, RectangleD rect);

		public abstract int LineIntersection(XYZPoint p1, XYZPoint p2, bool bInternal, ref List<XYZPoint> lstIntPoints);

		public abstract int CircleIntersection(XYZPoint pC, double dRadius, ref List<XYZPoint> lstIntPoints);

		public abstract int ArcIntersection(XYZPoint pC, double dRadius, double dAng1, double dAng2, bool bClockwise, ref List<XYZPoint> lstIntPoints);

		public abstract void DxfOut(StreamWriter sw, CommandLineInvoker docMain, string sDXFFile, bool bDXF3D);

		public abstract void Save(RecordFile db);
		public CadEntity() {
			InitializeDefaults();
		}
		void InitializeDefaults() {
			Handle = ResourceIds.GetInt(41360);
			DataFlags = (uint)ResourceIds.GetInt(41364);
			SecondaryFlags = (uint)ResourceIds.GetInt(41368);
			LayerIndex = ResourceIds.GetInt(41372);
			ColorIndex = EntityLayer.DefaultColor;
			LineTypeIndex = EntityLayer.DefaultLineWeight;
			LineTypeScale2 = ResourceIds.GetSingle(41376);
		}
		public virtual void Delete(RecordFile db) {
			db.BeginEditAt(Handle);
		}

		public virtual bool Deleted {
			get { return ResourceIds.GetInt(41380) != 0; }
			set { }
		}

		public short GetLayerColor(CommandLineInvoker doc) {
			// Unlike GetLayerAttributes, this lookup is not guarded, so any exception from the
			// table reaches the caller.
			PageEntry entColor = doc.ColorTable[LayerIndex];
			if (entColor != null) {
				return entColor.Layer;
			}
			return (short)ResourceIds.GetInt(41384);
		}

		public virtual bool GetLayerAttributes(CommandLineInvoker doc, out short iColor,
	        out short iLType) {
			bool bLayerOn = ResourceIds.GetInt(41388) != 0;
			iColor = (short)ResourceIds.GetInt(41392);
			iLType = LayerList.BaseIndex;
			// Any failure looking up the layer falls back to the defaults set above instead of
			// propagating.
			try {
				PageEntry entColor = doc.ColorTable[LayerIndex];
				if (entColor != null) {
					iColor = entColor.Layer;
					iLType = entColor.ParentIndex;
					bLayerOn = entColor.IsOn;
				}
			} catch { }
			return bLayerOn;
		}


        /// <summary>
        /// Layer values are the base; an entity's own colour or linetype overrides them only when
        /// it differs from the "by layer" default.
        /// </summary>
        public void GetAttributes(CommandLineInvoker doc, out bool bLayerOn, out short iColor, out short iLType, out float dLTScale) {
            bLayerOn = GetLayerAttributes(doc, out iColor, out iLType);
            if (ColorIndex != EntityLayer.DefaultColor) {
                iColor = ColorIndex;
            }
            if (LineTypeIndex != EntityLayer.DefaultLineWeight) {
                iLType = LineTypeIndex;
            }
            // The linetype scale always comes from the document settings, not from LineTypeScale2.
            dLTScale = doc.CadConfig.LineTypeScaleFactor;
        }
		public bool DrawWithLayer(CommandLineInvoker doc, XCAD xcad,DrawingMode mode) {
			bool bLayerOn = ResourceIds.GetInt(41396) != 0;
			short iColor, iLType;
            float dLTScale;
            // GetAttributes overwrites bLayerOn, so the value assigned just above never reaches
            // the check below.
            GetAttributes(doc,out bLayerOn, out iColor, out iLType,out dLTScale);
			if (bLayerOn) {
                return DrawBase(xcad, mode, iColor, iLType, (short)ResourceIds.GetInt(41400), dLTScale);
			}
			return ResourceIds.GetInt(41404) != 0;
		}

        public bool DrawOnOsmMap(CommandLineInvoker doc, OsmMapViewer map, DrawingMode mode){
            bool bLayerOn = ResourceIds.GetInt(41408) != 0;
            short iColor, iLType;
            float dLTScale;
            // As in DrawWithLayer, the layer-on flag is taken from GetAttributes, not from the
            // initial assignment.
            GetAttributes(doc,out bLayerOn, out iColor, out iLType,out dLTScale);
            if (bLayerOn) {
                return DrawBaseOsmMap(map, mode, iColor, iLType, (short)ResourceIds.GetInt(41412), dLTScale);
            }
            return ResourceIds.GetInt(41416) != 0;
        }

      		/// <summary>
      		/// Keeps the candidate only when it is strictly closer to the reference point than the
      		/// best so far; on a tie the earlier candidate wins. dNewDist must start large for the
      		/// first candidate to be taken.
      		/// </summary>
      		internal bool UpdateClosestSnap(double pPrevX, double pPrevY, 
            XDouble pPrevZ, double dXx, double dYy, XDouble dZz, OsnapType osnap,
            ref double dXnearest, ref double dYnearest, ref XDouble dZnearest,
			ref OsnapType osnapNearest, ref double dNewDist, ref bool bPrevPoint)
		{
			// Distance is measured in plan only; Z plays no part in choosing the snap.
			double d = Maths.Distance2D(pPrevX, pPrevY, dXx, dYy);
			if (d < dNewDist) {
				dNewDist = d;
				dXnearest = dXx;
				dYnearest = dYy;
				dZnearest = dZz;
				osnapNearest = osnap;
				bPrevPoint = ResourceIds.GetInt(41420) != 0;
				return ResourceIds.GetInt(41424) != 0;
			}
			return ResourceIds.GetInt(41428) != 0;
		}
		/// <summary>
		/// Reads the fields in the same order WriteTo writes them; Handle and IsEnabled are not
		/// part of this record layout.
		/// </summary>
		public void ReadFrom(RecordFile file) {
			DataFlags = file.ReadUInt();
			SecondaryFlags = file.ReadUInt();
			LayerIndex = file.ReadInt();
			ColorIndex = file.ReadShort();
			LineTypeIndex = file.ReadShort();
			LineTypeScale2 = file.ReadFloat();
		}
		/// <summary>
		/// Field order and widths here define the record layout that ReadFrom expects; change both
		/// together.
		/// </summary>
		public void WriteTo(RecordFile file) {
			file.Write(DataFlags);
			file.Write(SecondaryFlags);
			file.Write(LayerIndex);
			file.Write(ColorIndex);
			file.Write(LineTypeIndex);
			file.Write(LineTypeScale2);
		}
        /// <summary>
        /// Writes the common DXF entity group pairs: name from doc.Layers via LineTypeIndex, name
        /// from ColorTable via LayerIndex, linetype scale, and the colour only when set.
        /// </summary>
        internal void WriteDxf(StreamWriter file, CommandLineInvoker doc) {
            if (LineTypeIndex >= ResourceIds.GetInt(41432)) {
                LayerInfo layDXF = doc.LineTypes[LineTypeIndex];
                if (layDXF != null) {
                    WriteDxfPair2(file, StringTable.GetString2(549), Utils.ACADNameToString(layDXF.Name));
                }
            }
            int iLinetype = LayerIndex;
            // Out-of-range indexes fall back to a fixed entry so the lookup below stays within the
            // table.
            if (iLinetype < ResourceIds.GetInt(41436) || iLinetype >= doc.ColorTable.Count) {
                iLinetype = ResourceIds.GetInt(41440);
            }
            PageEntry lyDXFColor = doc.ColorTable[iLinetype];
            if (lyDXFColor != null) {
                WriteDxfPair2(file, StringTable.GetString2(546), Utils.ACADNameToString(lyDXFColor.Name));
            } else {
                WriteDxfPair2(file, StringTable.GetString2(546), StringTable.GetString2(467));
            }
            // Formatted with a fixed number format so the decimal separator does not depend on the
            // device locale.
            WriteDxfPair2(file, StringTable.GetString2(9901), LineTypeScale2.ToString(StringTable.GetString2(9906),(System.IFormatProvider)Common.nfs.nfi));
            if (ColorIndex >= ResourceIds.GetInt(41444)) {
                WriteDxfPair2(file, StringTable.GetString2(9911), (ColorIndex + ResourceIds.GetInt(41448)).ToString());
            }
        }
        /// <summary>
        /// Each DXF group is two lines: the code line, then the value line.
        /// </summary>
        internal void WriteDxfPair2(StreamWriter file, string sDXFCode,string sDXFValue) { 
			file.Write(sDXFCode + Common.CR);
			file.Write(sDXFValue + Common.CR);
		}
		#region Numeric Utilities
		internal string FormatDistance(double d, DistanceUnits unit) { 
			return Maths.DistanceToString(d,unit,ResourceIds.GetInt(41452),ResourceIds.GetInt(41456) != 0);
		}
        #endregion
        #region Transform coordinates

        /// <summary>
        /// Given a XYZ coordinate finds the projection of the point lied on the entity.
        /// </summary>
        /// <param name="dX">Input X coordinate</param>
        /// <param name="dY">Input Y coordinate</param>
        /// <param name="dZ">Input Z coordinate</param>
        /// <param name="dXProj">Output X coordinate of the projected point</param>
        /// <param name="dYProj">Output Y coordinate of the projected point</param>
        /// <param name="dZProj">Output Z coordinate of the projected point</param>
        /// <returns>True if projected point lied on entity</returns>
		public virtual bool ProjectToEntity(double dX, double dY, double dZ,
			out double dXProj, out double dYProj,
			out XDouble dZProj, bool bInternal) {

            dXProj = ResourceIds.GetDouble(41460);
            dYProj = ResourceIds.GetDouble(41468);
            dZProj.IsValue = ResourceIds.GetInt(41476) != 0;
            dZProj.Value = ResourceIds.GetDouble(41480);
            return ResourceIds.GetInt(41488) != 0;
        }

        /// <summary>
        /// Given a XY coordinate, find the projected point, under entity, and the station and offset
        /// related values.
        /// </summary>
        /// <param name="dX">X coordinate</param>
        /// <param name="dY">Y coordinate</param>
        /// <param name="dXProj">X coordinate, output of the projection</param>
        /// <param name="dYProj">Y coordinate, output of the projection</param>
        /// <param name="dZProj">Z coordinate, output of the projection</param>
        /// <param name="dStation">Station value, output of the projection</param>
        /// <param name="dOffset">Offset value, output of the projection</param>
        /// <param name="dDirection">Direction value, output of the projection</param>
        public virtual bool XYZ2StationOffset(double dX, double dY, out double dXProj, out double dYProj, out XDouble dZProj, 
			out double dStation, out double dOffset, out double dDirection) {
			bool res = ResourceIds.GetInt(41492) != 0;
			dXProj = ResourceIds.GetDouble(41496);
			dYProj = ResourceIds.GetDouble(41504);
			dZProj.IsValue = ResourceIds.GetInt(41512) != 0;
			dZProj.Value = ResourceIds.GetDouble(41516);
			dStation = ResourceIds.GetDouble(41524);
			dOffset = ResourceIds.GetDouble(41532);
			dDirection = ResourceIds.GetDouble(41540);
			return res;
		}

        /// <summary>
        /// Given a station and offset, finds the related coordinates on the entity and
        /// the coordinates of the resulting point.
        /// </summary>
        /// <param name="dStation">Station value</param>
        /// <param name="dOffset">Offset value</param>
        /// <param name="dX">X coordinate of the resulting point</param>
        /// <param name="dY">Y coordinate of the resulting point</param>
        /// <param name="dZ">Z coordinate of the resulting point</param>
        public virtual bool EvaluatePoint(double dStation, 
			double dOffset, out double dXAxis, 
			out double dYAxis, out XDouble dZAxis, 
			out double dX, out double dY,
			out XDouble dZ) {

			bool res = ResourceIds.GetInt(41548) != 0;
			dXAxis = ResourceIds.GetDouble(41552);
			dYAxis = ResourceIds.GetDouble(41560);
			dZAxis.IsValue = ResourceIds.GetInt(41568) != 0;
			dZAxis.Value = ResourceIds.GetDouble(41572);
			dX = ResourceIds.GetDouble(41580);
			dY = ResourceIds.GetDouble(41588);
			dZ.IsValue = ResourceIds.GetInt(41596) != 0;
			dZ.Value = ResourceIds.GetDouble(41600);
			return res;
		}
        /// <summary>
        /// Returns a new entity from the given station; the base entity has none.
        /// </summary>
        /// <param name="dStation">Station value</param>
        public virtual CadEntity GetEntityAtParam(double dStation)
		{
			return null;
		}
        /// <summary>
        /// Fragments the entity into a number of small parts 
        /// </summary>
        /// <param name="count">Number of parts</param>
        /// <param name="lstPointsOut">The XYZ coordinates resulted of the fragmentation</param>
		public virtual bool DividePoints(int count, List<XYZPoint> lstPointsOut) {
            // Turns a part count into a step length; for example, a length of 100 split into 4
            // parts gives a step of 25 for DivideByLength.
            double length = Length();
            if (count > ResourceIds.GetInt(41608) && length > ResourceIds.GetDouble(41612)) {
                double d = length / count;
                return DivideByLength(d, lstPointsOut);
            }
			return ResourceIds.GetInt(41620) != 0;
		}
		/// <summary>
		/// Fragments the entity into parts defined by step
		/// </summary>
		/// <param name="step">Length of one part</param>
		/// <param name="lstPointsOut">The XYZ coordinates resulted of the fragmentation</param>
		public virtual bool DivideByLength(double step, List<XYZPoint> lstPointsOut) {
            double length = Length();
            double dXAxis;
            double dYAxis;
            XDouble dZAxis;
            double dDist;
            XYZPoint pNew = default(XYZPoint);
            // Entities whose length does not exceed the threshold produce no points.
            if (length > ResourceIds.GetDouble(41624)) {
                dDist = ResourceIds.GetDouble(41632);
                // The loop bound includes a tolerance so that rounding in repeated additions does
                // not drop the final point at the entity's end.
                while (dDist <= length + ResourceIds.GetDouble(41664)) {
                    // Only stations that EvaluatePoint accepts are added; the rest are skipped
                    // without stopping the walk.
                    if (EvaluatePoint(dDist, ResourceIds.GetDouble(41640), out dXAxis, out dYAxis, out dZAxis, out pNew.X, out pNew.Y, out pNew.Z)) {
                        lstPointsOut.Add(pNew);
                    }
                    // When the step equals this special value, the walk jumps straight to the end
                    // station instead of advancing, so a zero-like step cannot loop forever.
                    if (step == ResourceIds.GetDouble(41648)) {
                        dDist = length;
                        step = ResourceIds.GetDouble(41656);
                    }
                    else {
                        dDist += step;
                    }
                }
                return ResourceIds.GetInt(41672) != 0;
            }
            return ResourceIds.GetInt(41676) != 0;
		}
		#endregion Transform coordinates
		public virtual RectangleD  BoundingBox() {
			return default(RectangleD);
		}
		public virtual double Length() {
			return ResourceIds.GetDouble(41680);
		}
		public virtual bool IsInCurrentView(RectangleD rView) {
			return ResourceIds.GetInt(41688) != 0;
		}
        public virtual void UpdateFromPoints(RecordFile db, CommandLineInvoker doc, out bool bVisibilityToAll) {
            bVisibilityToAll = ResourceIds.GetInt(41692) != 0;
        }
        /// <summary>
        /// Base versions of the map and 3D draw hooks draw nothing; subclasses override them.
        /// </summary>
        public virtual bool DrawBaseGoogleMap(short iColor, GoogleMap map, ref LatLngBounds.Builder bounds) {
            return ResourceIds.GetInt(41696) != 0;
        }
        public virtual bool DrawBaseOsmMap(OsmMapViewer map, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale) {
            return ResourceIds.GetInt(41700) != 0;
        }
        public virtual bool DrawBaseGL3DViewer(short iColor, GL3DRenderer renderer, List<GLBasicEntity> lstEntities) {
			return ResourceIds.GetInt(41704) != 0;
		}
		/// <summary>
		/// Returns null when the local-to-geographic conversion fails, so callers must check before
		/// using the result.
		/// </summary>
		public LatLng ToLatLng(XYZPoint pt) {
            double x, y, z;
            // The conversion yields radians, which are converted to degrees for the map type.
            if (XPAD.MainActivity.AppActivity.Document.DocumentRefresher.LocalToGeographic(pt.X,pt.Y,pt.Z, out x, out y, out z)) {
                return new LatLng(MIRITIA.Core.Maths.RadiansToDegrees(x, ResourceIds.GetInt(41708) != 0),
                    MIRITIA.Core.Maths.RadiansToDegrees(y, ResourceIds.GetInt(41712) != 0));
            }
            return null;
		}
        /// <summary>
        /// On failure, position is set to its default value and must not be used.
        /// </summary>
        public bool TryToGpsPosition(XYZPoint pt, out GPSPosition position) {
            double x, y, z;
            if (XPAD.MainActivity.AppActivity.Document.DocumentRefresher.LocalToGeographic(pt.X, pt.Y, pt.Z, out x, out y, out z)) {
                position = new GPSPosition(MIRITIA.Core.Maths.RadiansToDegrees(x, ResourceIds.GetInt(41716) != 0),
                    MIRITIA.Core.Maths.RadiansToDegrees(y, ResourceIds.GetInt(41720) != 0), z);
                return ResourceIds.GetInt(41724) != 0;
            }
            position = default(GPSPosition);
            return ResourceIds.GetInt(41728) != 0;
        }
		/// <summary>
		/// This method counts the little arcs an arc is subdivided in, in order to be drawn by
		/// the 3D engine used.
		/// </summary>
		/// <param name="count">Counter of depth, should be 0 on first call</param>
		/// <param name="dAngStart">the angle of the start of the arc in radians</param>
		/// <param name="dAngEnd">the angle of the end of the arc in radians</param>
		/// <param name="dRadius">the radius of the arc</param>
		/// <param name="bClockwise">True if the arc is drawn clockwise</param>
		protected void CountArcSegments(ref int count, double dAngStart,double dAngEnd,double dRadius, bool bClockwise) {
            // Angles are normalised first so the arc length and the end test agree with the chosen
            // direction.
            Maths.CorrectArcAngles(bClockwise, ref dAngStart, ref dAngEnd);
            double arcLen = Maths.CalcArcLength(dAngStart, 
                dAngEnd, dRadius, bClockwise);
            // The arc is split into a fixed number of equal pieces; the step angle in radians is
            // that piece length divided by the radius.
            double chordLen = arcLen / ResourceIds.GetDouble(41732);
            double segmentAngle = chordLen / dRadius;
            // A clockwise arc walks toward decreasing angles, so the step becomes negative.
            if (bClockwise) {
                segmentAngle = -segmentAngle;
            }
            // Starts one step before the start angle so the first iteration lands exactly on
            // dAngStart.
            double angBefore = dAngStart - segmentAngle;
            bool bEndLoop = ResourceIds.GetInt(41740) != 0;
            do {
                // Once the next step would reach or pass the end angle, the vertex is clamped to
                // dAngEnd and the loop ends, so the end point is always included exactly once.
                if ((bClockwise && angBefore + segmentAngle <= dAngEnd) ||
                    (!bClockwise && angBefore + segmentAngle >= dAngEnd)) {
                    angBefore = dAngEnd;
                    bEndLoop = ResourceIds.GetInt(41744) != 0;// this should be the last loop
                }
                else {
                    angBefore += segmentAngle;
                }
                count = count + ResourceIds.GetInt(41748);
            } while (!bEndLoop);
		}
        /// <summary>
        /// This method subdivides an arc in a number of little arcs in order to be drawn by
        /// the 3D engine used.
        /// </summary>
        /// <param name="renderer">Reference to the renderer used</param>
        /// <param name="vtxToFill">The array that will contain points for LINES drawn by the engine</param>
        /// <param name="count">Counter of depth, should be 0 on first call</param>
        /// <param name="ptCenter">Center of the arc in 3D space</param>
        /// <param name="dAngStart">the angle of the start of the arc in radians</param>
        /// <param name="dAngEnd">the angle of the end of the arc in radians</param>
        /// <param name="dRadius">the radius of the arc</param>
        /// <param name="bClockwise">True if the arc is drawn clockwise</param>
        protected void FillArcVertices(GL3DRenderer renderer, float[] vtxToFill,ref int count, XYZPoint ptCenter, double dAngStart, double dAngEnd, double dRadius, bool bClockwise) {
            Maths.CorrectArcAngles(bClockwise, ref dAngStart, ref dAngEnd);
            double arcLen = Maths.CalcArcLength(dAngStart,dAngEnd,
                dRadius,bClockwise);
            double chordLen = arcLen / ResourceIds.GetDouble(41752);
            double segmentAngle = chordLen / dRadius;
            if (bClockwise) {
                segmentAngle = -segmentAngle;
            }
            double angBefore = dAngStart - segmentAngle;
            double vtxX, vtxY;
            bool bEndLoop = ResourceIds.GetInt(41760) != 0;
            do {
                if ((bClockwise && angBefore + segmentAngle <= dAngEnd) ||
                       (!bClockwise && angBefore + segmentAngle >= dAngEnd)) {
                    angBefore = dAngEnd;
                    bEndLoop = ResourceIds.GetInt(41764) != 0;// this should be the last loop
                }
                else {
                    angBefore += segmentAngle;
                }
                vtxX = ptCenter.X + System.Math.Cos(angBefore) * dRadius;
                vtxY = ptCenter.Y + System.Math.Sin(angBefore) * dRadius;
                // Arcs without elevation are placed at a fixed Z so that every vertex still gets
                // three coordinates.
                if (ptCenter.Z.IsValue) {
                    renderer.Normalize(vtxX, vtxY, ptCenter.Z.Value,
                        out vtxToFill[count], out vtxToFill[count + ResourceIds.GetInt(41768)], out vtxToFill[count + ResourceIds.GetInt(41772)]);
                }
                else {
                    renderer.Normalize(vtxX, vtxY, ResourceIds.GetDouble(41776),
				        out vtxToFill[count], out vtxToFill[count + ResourceIds.GetInt(41784)], out vtxToFill[count + ResourceIds.GetInt(41788)]);
                }
                count = count + ResourceIds.GetInt(41792);
            } while (!bEndLoop);
		}
        #region serialization
        public virtual void Reset2(){
        }
        /// <summary>
        /// Java serialization hook: the field order read here must match WriteObject exactly (long,
        /// int, int, int, short, short, float, boolean), or every later field is misread.
        /// </summary>
        [Export("readObject", Throws=new[]{typeof(Java.IO.IOException),typeof(Java.Lang.ClassNotFoundException)})]
		void ReadObject(ObjectInputStream in2){
			in2.DefaultReadObject();
            // Handle is part of the Java stream but not of ReadFrom/WriteTo, so the two formats
            // are not interchangeable.
            Handle= in2.ReadLong();
            // The uint flags travel as signed Java ints; the cast back to uint restores the same
            // bit pattern.
            DataFlags= (uint)in2.ReadInt();
            SecondaryFlags= (uint)in2.ReadInt();
            LayerIndex= in2.ReadInt();
            ColorIndex= in2.ReadShort();
            LineTypeIndex= in2.ReadShort();
            LineTypeScale2= in2.ReadFloat();
            IsEnabled= in2.ReadBoolean();
			
		}
		/// <summary>
		/// Must stay in step with ReadObject; adding a field means adding it at the same position
		/// in both methods.
		/// </summary>
		[Export("writeObject", Throws=new[]{typeof(Java.IO.IOException),typeof(Java.Lang.ClassNotFoundException)})]
		void WriteObject(ObjectOutputStream out2){
			out2.DefaultWriteObject();
            out2.WriteLong(Handle);
            // Casting uint to int keeps the bits, so flags with the top bit set round-trip
            // unchanged.
            out2.WriteInt((int)DataFlags);
            out2.WriteInt((int)SecondaryFlags);
            out2.WriteInt(LayerIndex);
            out2.WriteShort((int)ColorIndex);
            out2.WriteShort((int)LineTypeIndex);
            out2.WriteFloat(LineTypeScale2);
            out2.WriteBoolean(IsEnabled);
		}
        #endregion serialization
	}
}
