/*
 * Models a road axis as a CAD record that holds horizontal and vertical alignment elements, stored
 * cross sections, template positions, superelevation and widening values by station, and
 * references to other axes. Load and Save persist only the header fields; LoadAxisData then asks
 * the owning document to read the element records, and it does so once per axis. Geometry queries
 * scan the alignment elements in order and remember the last matching horizontal and vertical
 * element in shared cache fields, so the next query tries that element first. A cross section at a
 * station comes from the stored sections, either an exact match or an interpolation between
 * neighbours. Failing that, it comes from section templates adjusted by superelevation and
 * widening, and last from crossings with referenced axes. The class also draws the plan, profile
 * and value-by-station diagrams, and builds station lists and divided point lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using XPAD.Document;

using Android.Gms.Maps;
using Android.Gms.Maps.Model;

using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.GMaps;

using Surveying;

namespace XPAD.Roads
{
	public partial class TAxis : CadRecord
	{
		#region MEMBERS

		/// <summary>
		/// AddValueByStation compares each item's Code with these two markers to send it to
		/// Superelevations or Widenings. An item whose code matches neither is not stored.
		/// </summary>
		internal const string SuperelevationMarker = "@SV@";
		internal const string WideningMarker = "@WD@";

		/// <summary>
		/// Static, so every axis shares it. Regen and RegenVAL set it to true only while a Generic
		/// axis regenerates its element collection, then set it back to false, so elements drawn
		/// during that call can read it.
		/// </summary>
		static public bool DrawDimensionInfo = false;

		/// <summary>
		/// The code casts each item to THALElement. UpdateHAL chains the elements in list order, so
		/// each one starts where the previous one ends.
		/// </summary>
		public EntityCollection HorizontalAlignment = new EntityCollection();
		/// <summary>
		/// The code casts each item to TVALElement. In these elements the point X holds a station
		/// and Y holds an elevation, as UpdateVAL and RegenVAL use them.
		/// </summary>
		public EntityCollection VerticalAlignment = new EntityCollection();

		/// <summary>
		/// ExtractXSection walks this list in order and stops at the first section whose station is
		/// beyond the query, so the lookup depends on ascending station order.
		/// </summary>
		public List<TCrossSection> CrossSections = new List<TCrossSection>();

		/// <summary>
		/// ExtractXSection uses the last entry whose Station is at or before the query station,
		/// which assumes ascending order.
		/// </summary>
		public List<TTemplatePosition> TemplatePositions = new List<TTemplatePosition>();

        /// <summary>
        /// ValueByStation interpolates between consecutive entries in list order. Past the last
        /// entry, the axis end station (StartStation + Length) acts as one more station carrying
        /// the last entry's values.
        /// </summary>
        public List<TValueByStation> Superelevations = new List<TValueByStation>();

        public List<TValueByStation> Widenings = new List<TValueByStation>();

        /// <summary>
        /// ExtractSectionFromPolylines intersects each bound reference's Axis with a line
        /// perpendicular to this axis. LoadAxisData binds and loads those axes.
        /// </summary>
        public List<TPolylineReference> PolylinesReference = new List<TPolylineReference>();

		/// <summary>
		/// The templates loaded last, reused while consecutive template extractions ask for the
		/// same template name.
		/// </summary>
		private SectionTemplate mleft_template;
		private SectionTemplate mright_template;

		#endregion //MEMBERS

		#region PROPERTIES

		/// <summary>
		/// StartStation + Length is used throughout as the end station: by the value-by-station
		/// code, the station list and Measure.
		/// </summary>
		public XYPoint StartPoint;
		public double StartStation;
		public double Length;

		/// <summary>
		/// Only Generic axes turn on DrawDimensionInfo and load their referenced crossing axes.
		/// </summary>
		public TAxisType AxisType;

		// External Axis Parameters
		public bool Loaded;
		/// <summary>
		/// When this is not empty, LoadAxisData reads no records from the owning document for this
		/// axis.
		/// </summary>
		public string ExternalJobFile;
		public UInt32 ExternalAxisID;

		#endregion //PROPERTIES

		#region INIT

		/// <summary>
		/// Sets defaults and then calls ClearAll, which resets these same fields and empties every
		/// collection and cache.
		/// </summary>
		public TAxis(CommandLineInvoker doc, string sName)
			: base(doc, sName, SubDocumentType.Axis)
		{
			this.Loaded = false;
			this.ExternalJobFile = "";
			this.ExternalAxisID = 0;
			this.AxisType = TAxisType.Generic;
			this.m_hal_element = null;
			this.m_val_element = null;

			ClearAll();
		}

		/// <summary>
		/// Returns the axis to an empty state. Each cross section is cleared before the list is
		/// emptied, the external job fields and type are reset, and both template and element
		/// caches are dropped so no stale reference survives.
		/// </summary>
		public override void ClearAll()
		{
			base.ClearAll();
			HorizontalAlignment.Clear();
			VerticalAlignment.Clear();

			for (int i = 0; i < CrossSections.Count; i++)
			{
				CrossSections[i].Clear();
			}

			CrossSections.Clear();

						TemplatePositions.Clear();

            Superelevations.Clear (); 
            Widenings.Clear();
            PolylinesReference.Clear();

			Loaded = false;
			ExternalJobFile = "";
			ExternalAxisID = 0;

            AxisType = TAxisType.Generic;

			// With the caches null, the next template extraction reloads its templates and the
			// next query scans all elements.
			mleft_template = null;
			mright_template = null; 
			
			m_hal_element = null;
			m_val_element = null;
		}

		#endregion //INIT

		#region DATABASE

		/// <summary>
		/// Reads the header fields in the order Save writes them. AxisType is stored only in files
		/// newer than kVersion302; for older files the axis keeps the type it already held, which
		/// is Generic after construction.
		/// </summary>
		public override void Load(RecordFile db, long iPos, ushort iVersion)
		{
			base.Load(db, iPos, iVersion);
			StartPoint = db.ReadPoint();
			StartStation = db.ReadDouble();
			Length = db.ReadDouble();
			ExternalJobFile = db.ReadString();
			ExternalAxisID = db.ReadUInt();

			if (iVersion > xpadVersions.kVersion302)
			{
				this.AxisType = (TAxisType)db.ReadShort();
			}
		}

		/// <summary>
		/// Loads this axis's records on demand. Loaded is the guard, so a second call does nothing
		/// once reading has started.
		/// </summary>
		public void LoadAxisData(UInt32 iAlignment)
		{
			if (!this.Loaded)
			{
				// With an external job path set, the method reads nothing here, whether or not the
				// file exists, and Loaded stays false, so a later call checks again.
				if (ExternalJobFile.Length > 0)
				{
					string sexternaljob = System.IO.Path.GetFullPath(this.ExternalJobFile);
					if (File.Exists(sexternaljob))
					{
						return;
					}
				}
				else
				{
					// Marked before the pass, so a pass that throws is not read again onto the items it
					// already attached.
					Loaded = true;
					// Asks the owning document to read the records that belong to this alignment
					// id, starting at this record's file offset.
					OwnerDocument.ReadRecords(iAlignment, this.Offset);

					//LOAD POLYLINKES CROSSING THE AXIS
					if (this.AxisType == TAxisType.Generic)
					{
						// A reference is followed only when it names a positive id other than this
						// alignment. This keeps an axis from loading itself through its own
						// references.
						foreach (TPolylineReference refpoly in this.PolylinesReference)
						{
							if (refpoly.IDPolyline > 0 && refpoly.IDPolyline != iAlignment)
							{
								// The found axis is marked Loaded before its records are read. If
								// several references name the same axis, it is read only once.
								if (refpoly.Axis == null || refpoly.Axis.Loaded == false)
								{
									TAxis axis = OwnerDocument.Axis.FindAxis(refpoly.IDPolyline);
									if (axis != null && axis.AxisType == TAxisType.Generic && !axis.Loaded)
									{
										refpoly.Axis = axis;
										axis.Loaded = true;
										OwnerDocument.ReadRecords(axis.RecordId, axis.Offset);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the header under the file's lock. A record with Offset 0 is appended as new; any
		/// other record is edited in place.
		/// </summary>
		public override void Save(RecordFile db)
		{
			lock (db.SyncRoot)
			{
				bool bsave = false;

					if (this.Offset == 0)
					{
						if (this.RecordId == 0)
						{
							// A record id is allocated only when none exists yet, so an axis that
							// already has an id keeps it on its first append.
							this.RecordId = db.IncrementCounter();
						}
						this.Offset = db.AppendRecord((short)ResourceIds.GetInt(39416), (ushort)ResourceIds.GetInt(39420), (uint)ResourceIds.GetInt(39424));
						// A non-positive offset from AppendRecord means nothing is written and
						// nothing is committed.
						bsave = this.Offset > 0;
					}
					else
					{
						// An existing record is rewritten only if the file lets the edit begin at
						// its offset.
						bsave = db.TryBeginEdit(this.Offset);
					}

				if (bsave)
				{
						// The id, subtype, label and selection state are written here first,
						// followed by the fields in the order Load reads them after base.Load.
						db.Write(RecordId);
						db.Write((short)SubType);
						db.WriteString(Label);
						db.Write(IsSelected);
						db.Write(StartPoint);
						db.Write(StartStation);
						db.Write(Length);
						db.WriteString(ExternalJobFile);
						db.Write(ExternalAxisID);
						db.Write((short)AxisType);

					db.CommitRecord();
				}
			}
		}

		/// <summary>
		/// Deletes every horizontal and vertical element record before the axis record itself.
		/// AutoReopen stays true only during the element deletions and is reset in the finally
		/// block.
		/// </summary>
		public override void Delete(RecordFile db)
		{
			db.AutoReopen = true;
			try
			{
				CadEntity data;
				for (int i = 0; i < HorizontalAlignment.Count; i++)
				{
					data = HorizontalAlignment[i];
					data.Delete(db);
				}
				HorizontalAlignment.Clear();

				for (int i = 0; i < VerticalAlignment.Count; i++)
				{
					data = VerticalAlignment[i];
					data.Delete(db);
				}
				VerticalAlignment.Clear();
			}
			catch { }
			finally
			{ db.AutoReopen = false; }

			// Runs even when an element deletion threw, because exceptions in the block above are
			// caught.
			base.Delete(db);
		}

		#endregion //DATABASE

		#region REGEN

		//******************************************************
		//    Subrutina para generar las la representacion vectorial 
		//    de un  cTopo.axis   
		//*******************************************************
		public override void Regen(XCAD cad, List<CadEntity> lstDisplayList)
		{
			// Without horizontal elements nothing is drawn, not even cross sections.
			if (HorizontalAlignment.Count > 0)
			{
				TAxis.DrawDimensionInfo = this.AxisType == TAxisType.Generic;
				this.HorizontalAlignment.Regen(OwnerDocument, cad, lstDisplayList);
				TAxis.DrawDimensionInfo = false;

				// CalculatingExtension means the pass only measures the drawing's extent, so the
				// arrow, vertex circle and cross sections are skipped and only the elements take
				// part.
				bool screen = !cad.CalculatingExtension;
				if (screen)
				{
					//DRAW VERTEX SYMBOL and ARROWS
					THALElement hal;
					hal = (THALElement)HorizontalAlignment[0];
					// The sine and cosine of the start azimuth go through Drawing2Pixel and
					// DpToPixel and then back through Pixel2Drawing, with the int casts truncating
					// the pixel values. For example, an azimuth of 0 gives a zero width component.
					double px_arrow_w = cad.DpToPixel((float)cad.Drawing2Pixel(Math.Sin(hal.StartAzimuth)));
					double px_arrow_h = cad.DpToPixel((float)cad.Drawing2Pixel(Math.Cos(hal.StartAzimuth)));
					px_arrow_w = cad.Pixel2Drawing((int)px_arrow_w);
					px_arrow_h = cad.Pixel2Drawing((int)px_arrow_h);
					cad.DrawArrowForward(hal.StartPoint.X, hal.StartPoint.Y, 0, px_arrow_w, px_arrow_h, 2);

					// The end vertex circle uses a size of 24 pixels converted to drawing units,
					// so it keeps a constant screen size at any zoom.
					hal = (THALElement)HorizontalAlignment[HorizontalAlignment.Count - 1];
					double vtxsize = cad.Pixel2Drawing(24);
					cad.DrawCircle(hal.EndPoint.X, hal.EndPoint.Y, 0, vtxsize, (short)DrawingColors.Cyan, 1, (short)0, 1, 0f, DrawingMode.cdmNormal);

					for (int i = 0; i < CrossSections.Count; i++)
					{
						CrossSections[i].DrawPlanView(cad, lstDisplayList);
					}
				}
			}
		}

		/// <summary>
		/// Draws nothing in the 3D viewer.
		/// </summary>
		public override void RegenGL3DViewer(GL3DRenderer renderer, List<GLBasicEntity> lstEntities)
		{
		}

		/// <summary>
		/// Adds nothing to the Google map or to its bounds.
		/// </summary>
		public override void RegenGoogleMap(GoogleMap map, ref LatLngBounds.Builder bounds)
		{
		}

		/// <summary>
		/// Draws nothing on the OSM map.
		/// </summary>
		public override void RegenOsmMap(OsmMapViewer map)
		{
		}

		/// <summary>
		/// Draws the profile, with stations on X and elevations on Y. dYMin and dYMax start at 0.0
		/// and are updated only in a screen pass, so an extent pass or an empty profile returns 0
		/// for both.
		/// </summary>
		public void RegenVAL(XCAD cad, List<CadEntity> lstDisplayList, out double dYMin, out double dYMax)
		{
			if (VerticalAlignment.Count > 0)
			{
				TVALElement evalstart = (TVALElement)VerticalAlignment[0];
				TVALElement evalend = (TVALElement)VerticalAlignment[VerticalAlignment.Count - 1];
				// The base line sits 2 pixels, in drawing units, below the lower of the profile's
				// first start elevation and last end elevation. For example, elevations 105 and 98
				// place it at 98 minus that amount.
				double ystart = Math.Min(evalstart.StartPoint.Y, evalend.EndPoint.Y) - cad.Pixel2Drawing(2);
				dYMin = 0.0;
				dYMax = 0.0;

				bool screen = !cad.CalculatingExtension;
				if (screen)
				{
					//DRAW HORIZONTAL BASE LINE

					cad.DrawLine(evalstart.StartPoint.X, ystart, 0, evalend.EndPoint.X, ystart, 0, (short)DrawingColors.White, 1, (short)1, 0f, DrawingMode.cdmNormal);
					//DRAW VERTICAL BASE LINES
					TVALElement ele;
					for (int i = 0; i < VerticalAlignment.Count; i++)
					{
						ele = (TVALElement)VerticalAlignment[i];
						// A vertical line drops from each element's start to the base line. The
						// last element also gets a line at its end, so both ends of the profile
						// are closed.
						cad.DrawLine(ele.StartPoint.X, ele.StartPoint.Y, 0, ele.StartPoint.X, ystart, 0, (short)DrawingColors.Red, 1, (short)3, 0f, DrawingMode.cdmNormal);
						if (i == VerticalAlignment.Count - 1)
						{
							cad.DrawLine(ele.EndPoint.X, ele.EndPoint.Y, 0, ele.EndPoint.X, ystart, 0, (short)DrawingColors.Red, 1, (short)3, 0f, DrawingMode.cdmNormal);
						}

						string label = ele.GetLabel();

						// Because both values start at 0.0, the range always includes zero. For
						// example, elevations from 100 to 120 give dYMin 0 and dYMax 120.
						dYMin = Math.Min(dYMin, ele.StartPoint.Y);
						dYMin = Math.Min(dYMin, ele.EndPoint.Y);
						dYMax = Math.Max(dYMax, ele.StartPoint.Y);
						dYMax = Math.Max(dYMax, ele.EndPoint.Y);
					}
				}

				//DRAW VERTEX SYMBOL
				TAxis.DrawDimensionInfo = this.AxisType == TAxisType.Generic;
				// The elements are regenerated in every pass, including extent passes; only the
				// base lines and circles depend on the screen flag.
				this.VerticalAlignment.Regen(OwnerDocument, cad, lstDisplayList);
				TAxis.DrawDimensionInfo = false;

				if (screen)
				{
					// Cyan circles, 24 pixels wide, mark the profile's first start point and last
					// end point.
					double vtxsize = cad.Pixel2Drawing(24);
					cad.DrawCircle(evalstart.StartPoint.X, evalstart.StartPoint.Y, 0, vtxsize, (short)DrawingColors.Cyan, 1, (short)0, 1, 0f, DrawingMode.cdmNormal);
					cad.DrawCircle(evalend.EndPoint.X, evalend.EndPoint.Y, 0, vtxsize, (short)DrawingColors.Cyan, 1, (short)0, 1, 0f, DrawingMode.cdmNormal);
				}
			}
			else
			{
				dYMin = 0;
				dYMax = 0;
			}
		}

		/// <summary>
		/// Draws the superelevation diagram along the station axis: a base line from start to end
		/// station, a filled glyph per entry, lines linking the left and right values, a marker at
		/// current, and value texts. Each loop runs Count + 2 times, and the indices from Count on
		/// reuse the last entry at the axis end station.
		/// </summary>
		public void RegenSuperelevations(XCAD cad, ArrayList lstDisplayList, TValueByStation current)
		{
			cad.DrawLine(this.StartStation, 0, 0, this.StartStation + this.Length, 0, 0, (short)DrawingColors.DarkRed, 1, 2, 0f, DrawingMode.cdmNormal);

			if (this.Superelevations.Count > 0)
			{
				if (!cad.CalculatingExtension)
				{
					// factX turns a value into a station shift of 12 pixels per 5 units. factXX
					// turns a value into a height of one sixth of the view per 25 units.
					double factX = cad.Pixel2Drawing(12) / 5.0;
					double factY = cad.Pixel2Drawing(cad.Height / 8);
					double factXX = cad.Pixel2Drawing(cad.Height / 6) / 25.0;

					List<XYZPoint> lstPixels = new List<XYZPoint>();
					TValueByStation item = this.Superelevations[0];
					TValueByStation item2;
					for (int i = 0; i <= this.Superelevations.Count + 1; i++)
					{
						double stat = 0;
						if (i < this.Superelevations.Count)
						{
							item = this.Superelevations[i];
							stat = item.Station;
						}
						else
						{
							stat = this.StartStation + this.Length;
						}
						// Worked example with factX 0.5 and factXX 1. At station 100 with left
						// value 2 and right value -2, statx1 is 101, statx2 is 99 and statxmin is
						// 99. The polygon then runs (100,0), (101,2), (99,2), (99,-2), (99,-2).
						double statx1 = stat + item.ValueLeft * factX;
						double statx2 = stat + item.ValueRight * factX;
						double statxmin = Math.Min(statx1, statx2);
						statxmin = Math.Min(statxmin, stat);
						lstPixels.Clear();
						lstPixels.Add(new XYZPoint(stat, 0, 0, true));
						lstPixels.Add(new XYZPoint(statx1, Math.Abs(item.ValueLeft) * factXX, 0, true));
						lstPixels.Add(new XYZPoint(statxmin, Math.Abs(item.ValueLeft) * factXX, 0, true));
						lstPixels.Add(new XYZPoint(statxmin, -Math.Abs(item.ValueRight) * factXX, 0, true));
						lstPixels.Add(new XYZPoint(statx2, -Math.Abs(item.ValueRight) * factXX, 0, true));
						cad.FillArea(lstPixels, false, (short)DrawingColors.DarkRed, 1, (short)3, (short)0);
					}

					// item trails item2 by one step, so each line joins the previous entry to the
					// current one. The first step draws a zero-length line at the first entry, and
					// the steps past the list join the last entry to the axis end station.
					item = Superelevations[0];
					item2 = Superelevations[0];
					for (int i = 0; i <= Superelevations.Count + 1; i++)
					{
						double stat = 0;
						if (i < this.Superelevations.Count)
						{
							item2 = this.Superelevations[i];
							stat = item2.Station;
						}
						else
						{
							stat = this.StartStation + this.Length;
						}

						cad.DrawLine(item.Station, item.ValueLeft * factXX, 0, stat, item2.ValueLeft * factXX, 0, (short)DrawingColors.DarkRed, 1, (short)2, 0f, DrawingMode.cdmNormal);
						cad.DrawLine(item.Station, item.ValueRight * factXX, 0, stat, item2.ValueRight * factXX, 0, (short)DrawingColors.DarkRed, 1, (short)2, 0f, DrawingMode.cdmNormal);

						item = item2;
					}

					// The current entry's station gets a vertical marker from -5 to 5 factXX.
					if (current != null)
					{
						cad.DrawLine(current.Station, -5 * factXX, 0, current.Station, 5 * factXX, 0, (short)DrawingColors.DarkRed, 1, (short)5, 0f, DrawingMode.cdmNormal);
					}

					// Passes each entry's left and right values to the document's
					// NumericFormat.AddTopoText, in list order plus the two trailing steps.
					item2 = Superelevations[0];
					for (int i = 0; i <= Superelevations.Count + 1; i++)
					{
						double stat = 0;
						if (i < this.Superelevations.Count)
						{
							item2 = this.Superelevations[i];
							stat = item2.Station;
						}
						else
						{
							stat = this.StartStation + this.Length;
						}

						OwnerDocument.NumericFormat.AddTopoText(item2.ValueLeft);
						OwnerDocument.NumericFormat.AddTopoText(item2.ValueRight);

						item = item2;
					}
				}
			}
		}

		/// <summary>
		/// Draws widenings with the left values above zero and the right values negated below it.
		/// The scale makes the largest value span twice Height/8 pixels; for example, with max 3
		/// and Height 800, a value of 3 reaches 200 pixels in drawing units.
		/// </summary>
		public void RegenWidenings(XCAD cad, ArrayList lstDisplayList, TValueByStation current)
		{
			cad.DrawLine(this.StartStation, 0, 0, this.StartStation + this.Length, 0, 0, (short)DrawingColors.DarkBlue, 1, 2, 0f, DrawingMode.cdmNormal);

			if (this.Widenings.Count > 0)
			{
				TValueByStation item = Widenings[0];
				TValueByStation item2 = Widenings[0];

				// max starts at 0, so only positive left or right values raise it.
				double max = 0.0;
				for (int i = 0; i < this.Widenings.Count; i++)
				{
					item2 = this.Widenings[i];
					if (item2.ValueLeft > max)
					{
						max = item2.ValueLeft;
					}
					if (item2.ValueRight > max)
					{
						max = item2.ValueRight;
					}
				}

				double fact = cad.Pixel2Drawing(cad.Height / 8) / max * 2;

				double factXX = cad.Pixel2Drawing(cad.Height / 6);

				// Like the superelevation lines, item trails item2, and the two steps past the
				// list extend the last values to the axis end station.
				for (int i = 0; i <= Widenings.Count + 1; i++)
				{
					double stat = 0;
					if (i < this.Widenings.Count)
					{
						item2 = this.Widenings[i];
						stat = item2.Station;
					}
					else
					{
						stat = this.StartStation + this.Length;
					}

					cad.DrawLine(item.Station, item.ValueLeft * fact, 0, stat, item2.ValueLeft * fact, 0, (short)DrawingColors.DarkBlue, 1, (short)2, 0f, DrawingMode.cdmNormal);

					cad.DrawLine(item.Station, -item.ValueRight * fact, 0, stat, -item2.ValueRight * fact, 0, (short)DrawingColors.DarkBlue, 1, (short)2, 0f, DrawingMode.cdmNormal);

					item = item2;
				}

				// The current marker spans from +max to -max on the same scale, covering the full
				// diagram height.
				if (current != null)
				{
					cad.DrawLine(current.Station, max * fact, 0, current.Station, -max * fact, 0, (short)DrawingColors.DarkBlue,
						1, (short)5, 0f, DrawingMode.cdmNormal);
				}

				// Formats each entry's left and right values with the document's numeric format,
				// again walking two steps past the list.
				item2 = Widenings[0];
				for (int i = 0; i <= Widenings.Count + 1; i++)
				{
					double stat = 0;
					if (i < this.Widenings.Count)
					{
						item2 = this.Widenings[i];
						stat = item2.Station;
					}
					else
					{
						stat = this.StartStation + this.Length;
					}

					string sleft = OwnerDocument.NumericFormat.Value2Text(item2.ValueLeft);
					string sright = OwnerDocument.NumericFormat.Value2Text(item2.ValueRight);

					item = item2;
				}
			}
		}

		/// <summary>
		/// Reports success without touching any collection.
		/// </summary>
		override public bool RemoveItem(CadEntity data)
		{
			return true;
		}

		#endregion

		#region USE VECTORIAL GEOMETRY

		/// <summary>
		/// Tries the cached element first. If it fails, the cache is cleared and the elements are
		/// scanned in order, and the first one that accepts the station becomes the cache. The
		/// outputs are zeroed and false is returned when no element accepts the station.
		/// </summary>
		public bool StationOffset2Position(double dStation, double dOffset, out XYPoint pPosition, out double dAzimuth, out double dRadius)
		{
			bool ret = false;
			pPosition.X = 0.0;
			pPosition.Y = 0.0;
			dAzimuth = 0.0;
			dRadius = 0.0;
			// Sequential stations usually fall on the same element, so the cache avoids a full
			// scan for most calls.
			if (m_hal_element != null)
			{
				if (m_hal_element.StationOffset2Position(dStation, dOffset, out pPosition, out dAzimuth, out dRadius))
				{
					ret = true;
				}
				else
				{
					m_hal_element = null;
				}
			}
			if (!ret)
			{
				THALElement ele;
				for (int i = 0; i < HorizontalAlignment.Count; ++i)
				{
					ele = (THALElement)HorizontalAlignment[i];
					if (ele.StationOffset2Position(dStation, dOffset, out pPosition, out dAzimuth, out dRadius))
					{
						m_hal_element = ele;
						ret = true;
						break;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// If the cached element fails, every element is tested and the one giving the smallest
		/// absolute offset wins. Ties keep the earlier element because the test is strict. For
		/// example, offsets 3.2 and -1.5 choose -1.5.
		/// </summary>
		public bool Position2StationOffset(XYPoint pPosition, out double dStation, out double dOffset, out XYPoint pPosOnAxis, out THALElement halelement)
		{
			bool ret = false;
			dStation = 0.0;
			dOffset = 0.0;
			pPosOnAxis.X = 0.0;
			pPosOnAxis.Y = 0.0;
			halelement = null;

			if (m_hal_element != null)
			{
				if (m_hal_element.Position2StationOffset(pPosition, out dStation, out dOffset, out pPosOnAxis))
				{
					halelement = m_hal_element;
					ret = true;
				}
				else
				{
					m_hal_element = null;
				}
			}

			if (!ret)
			{
				// Starting at Double.MaxValue lets the first element that accepts the position
				// always take the lead.
				double minoffset = Double.MaxValue;
				double sta, off;
				XYPoint pos = default(XYPoint);
				for (int i = 0; i < HorizontalAlignment.Count; ++i)
				{
					THALElement ele = (THALElement)HorizontalAlignment[i];
					if (ele.Position2StationOffset(pPosition, out sta, out off, out pos))
					{
						if (Math.Abs(off) < Math.Abs(minoffset))
						{
							minoffset = off;
							dOffset = off;
							pPosOnAxis = pos;
							dStation = sta;
							halelement = ele;
							m_hal_element = ele;
							ret = true;
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// The cache is cleared whenever it is empty or fails. The scan then returns the first
		/// element in order that covers the station, so at a shared boundary the earlier element
		/// answers.
		/// </summary>
		public bool Station2Elevation(double dStation, out double dElev, out TVALElement valelement)
		{
			bool ret = false;
			dElev = 0.0;
			valelement = null;

			if (m_val_element != null && m_val_element.Station2Elevation(dStation, out dElev))
			{
				valelement = m_val_element;
				ret = true;
			}
			else
			{
				m_val_element = null;
			}

			if (!ret)
			{
				TVALElement ele;
				for (int i = 0; i < VerticalAlignment.Count; i++)
				{
					ele = (TVALElement)VerticalAlignment[i];
					if (ele.Station2Elevation(dStation, out dElev))
					{
						valelement = ele;
						m_val_element = ele;
						ret = true;
						break;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns the intersection found by the cached element, or else by the first element in
		/// order that reports one. This is not necessarily the crossing nearest either end of the
		/// segment.
		/// </summary>
		public bool IntersectSegment(double dX1, double dY1, double dX2, double dY2, out XYPoint pInt, out double dStationOnAxis)
		{
			bool ret = false;
			pInt.X = 0.0;
      pInt.Y = 0.0;
			dStationOnAxis = 0.0;
			if (m_hal_element != null)
			{
				if (m_hal_element.IntersectSegment(dX1, dY1, dX2, dY2, out pInt, out dStationOnAxis))
				{
					ret = true;
				}
				else
				{
					m_hal_element = null;
				}
			}
			if (!ret)
			{
				for (int i = 0; i < HorizontalAlignment.Count; ++i)
				{
					THALElement ele = (THALElement)HorizontalAlignment[i];
					if (ele.IntersectSegment(dX1, dY1, dX2, dY2, out pInt, out dStationOnAxis))
					{
						m_hal_element = ele;
						ret = true;
						break;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Rebuilds the chain from StartPoint and StartStation. Each element starts at the previous
		/// element's EndPoint and at the previous station plus its length, and each one is saved.
		/// EndPoint is read only after the element's start and azimuth are set.
		/// </summary>
		public void UpdateHAL()
		{
			XYPoint startpoint = this.StartPoint;
			double stationini = this.StartStation;

			double lastazimuth = 0.0;

			THALElement velement;
			for (int i = 0; i < this.HorizontalAlignment.Count; ++i)
			{
				velement = (THALElement)this.HorizontalAlignment[i];
				velement.StartPoint = startpoint;
				velement.StartStation = stationini;

				if (i == 0 || !velement.TangentToPrev)
				{
					// The first element and every non-tangent element keep their own azimuth, and
					// the running azimuth restarts from it.
					lastazimuth = velement.StartAzimuth;
				}
				else if (velement.TangentToPrev)
				{
					velement.StartAzimuth = lastazimuth;
				}

				velement.Save(OwnerDocument.Database);

				startpoint = velement.EndPoint;
				// For example, a start azimuth of 1.0 rad with a deviation of 0.2 gives the next
				// tangent element a start azimuth of 1.2.
				lastazimuth += velement.Deviation;
				stationini += velement.Length;
			}
		}

		/// <summary>
		/// Only the station coordinate X of each profile element changes; the elevations are left
		/// as they are. For example, StartStation 100 with lengths 50 and 30 gives spans [100,150]
		/// and [150,180].
		/// </summary>
		public void UpdateVAL()
		{
			double stationini = this.StartStation;
			TVALElement lastelement;
			for (int i = 0; i < this.VerticalAlignment.Count; ++i)
			{
				lastelement = (TVALElement)this.VerticalAlignment[i];
				lastelement.StartPoint.X = stationini;
				lastelement.EndPoint.X = stationini + lastelement.Length;
				lastelement.Save(OwnerDocument.Database);
				stationini += lastelement.Length;
			}
		}
		#endregion

		#region EXTRACT CROSS SECTION DATA

		/// <summary>
		/// Caches shared by the geometry queries. A query resets them when the cached element
		/// fails, and ClearAll drops them.
		/// </summary>
		private THALElement m_hal_element;
		private TVALElement m_val_element;

		/// <summary>
		/// Returns the first stored section within 0.001 of the station, or null when there is
		/// none.
		/// </summary>
		public TCrossSection FindXSection(double dStation)
		{
			TCrossSection sec = null;
			TCrossSection found = null;
			for (int i = 0; i < CrossSections.Count; i++)
			{
				sec = CrossSections[i];
				if (Math.Abs(sec.Station - dStation) < 0.001)
				{
					found = sec;
					break;
				}
			}

			return found;
		}

		/// <summary>
		/// Looks in three places, stopping at the first result: stored sections (an exact match
		/// within 0.0001 or an interpolation between neighbours), then templates, then referenced
		/// axes.
		/// </summary>
		public TCrossSection ExtractXSection(double dStation, XDouble dAxisElev)
		{
			//SEARCH STATION IN XSECTIONS DATA
			TCrossSection sec;
			TCrossSection sec2 = null;
			for (int i = 0; i < CrossSections.Count; i++)
			{
				sec = CrossSections[i];
				if (Math.Abs(sec.Station - dStation) < 0.0001)
				{
					sec2 = sec;
					break;
				}
				else if (sec.Station > dStation)
				{
					// When the very first section is already past the station, nothing is
					// interpolated. Stations beyond the last section also leave sec2 null, and
					// both cases fall through to templates.
					if (i > 0)
					{
						sec2 = ExtractXSection(dStation, CrossSections[i - 1], CrossSections[i]);
					}
					break;
				}
			}

			//SEARCH STATION IN SECTION TEMPLATES
			if (sec2 == null)
			{
				TTemplatePosition tplpos = null;
				for (int i = 0; i < TemplatePositions.Count; i++)
				{
					// The loop stops at the first position past the station, so tplpos ends as the
					// last position at or before it. A station before every position gives null.
					if (dStation < TemplatePositions[i].Station)
					{
						break;
					}
					tplpos = TemplatePositions[i];
				}

				if (tplpos != null)
				{
					sec2 = ExtractXSection(dStation, dAxisElev, tplpos);
				}
			}

			//SEARCH STATION IN POLYLINES
			if (sec2 == null)
			{
				sec2 = ExtractSectionFromPolylines(dStation);
			}
			return sec2;
		}

		/// <summary>
		/// Builds a terrain section from the points where a line perpendicular to this axis crosses
		/// the referenced axes. It returns null when the station cannot be placed on this axis or
		/// when no reference is crossed.
		/// </summary>
		public TCrossSection ExtractSectionFromPolylines(double dStation)
		{
			TCrossSection retsec = null;
			//CALC POSITION
			double dAzimuth;
			double dRadius;
			XYPoint pPosOnAxis;
			if (this.StationOffset2Position(dStation, 0.0, out pPosOnAxis, out dAzimuth, out dRadius))
			{
				List<TXYVertSection> lstSec = new List<TXYVertSection>();
				TVALElement valelem = null;
				dAzimuth = Maths.RadToTopoRad(dAzimuth);
				// The perpendicular line runs 1000 units to each side of the axis point, so
				// referenced axes farther than that are not found. stx and sty mark a point 1000
				// units ahead and are used for the side test.
				double stx1 = pPosOnAxis.X + Math.Cos(dAzimuth + 90 * xpadConst.DEG2RAD) * 1000.0;
				double sty1 = pPosOnAxis.Y + Math.Sin(dAzimuth + 90 * xpadConst.DEG2RAD) * 1000.0;
				double stx2 = pPosOnAxis.X - Math.Cos(dAzimuth + 90 * xpadConst.DEG2RAD) * 1000.0;
				double sty2 = pPosOnAxis.Y - Math.Sin(dAzimuth + 90 * xpadConst.DEG2RAD) * 1000.0;
				double stx = pPosOnAxis.X + Math.Cos(dAzimuth) * 1000.0;
				double sty = pPosOnAxis.Y + Math.Sin(dAzimuth) * 1000.0;
				double pos;
				XYPoint pint;
				foreach (TPolylineReference refpoly in this.PolylinesReference)
				{
					if (refpoly.Axis != null)
					{
						if (refpoly.Axis.IntersectSegment(stx1, sty1, stx2, sty2, out pint, out pos))
						{
							TXYVertSection secref = new TXYVertSection();
							// X is the plan distance from the axis point. Its sign comes from
							// Maths.CheckClockwise on the axis direction and the crossing, so
							// crossings on opposite sides get opposite signs.
							secref.X = Maths.Distance2D(pPosOnAxis.X, pPosOnAxis.Y, pint.X, pint.Y);
							if (!Maths.CheckClockwise(pPosOnAxis.X, pPosOnAxis.Y, stx, sty, pint.X, pint.Y))
							{
								secref.X = -secref.X;
							}
							double z;
							// The crossing's elevation comes from the referenced axis's own
							// profile at the crossing station, and falls back to 0.0 when that
							// profile does not cover the station.
							if (refpoly.Axis.Station2Elevation(pos, out z, out valelem))
							{
								secref.Y = z;
							}
							else
							{
								secref.Y = 0.0;
							}
							secref.Code = refpoly.Axis.Label;
							lstSec.Add(secref);
						}
					}
				}
				if (lstSec.Count > 0)
				{
					// The crossings are sorted with TVertexesSortClass and become one surface
					// named TERRAIN. Their coordinates are narrowed to float.
					System.Collections.Generic.IComparer<TXYVertSection> comparator = new TVertexesSortClass();
					lstSec.Sort(comparator);

					retsec = new TCrossSection(0);
					retsec.Station = dStation;
					TCrossSectionSurface retsurf = new TCrossSectionSurface(0, 0);
					retsurf.Name = "TERRAIN";

					for (int i = 0; i < lstSec.Count; i++)
					{
						TCrossSectionSurfaceVertex vrtx = new TCrossSectionSurfaceVertex(0, 0);
						vrtx.Code = lstSec[i].Code;
						vrtx.X = (float)lstSec[i].X;
						vrtx.Y = (float)lstSec[i].Y;
						retsurf.Vertexes.Add(vrtx);
					}
					retsec.Surfaces.Add(retsurf);
				}
			}
			return retsec;
		}

		/// <summary>
		/// Pairs the surfaces of the two sections by name. The Used flags are reset first so each
		/// next surface is matched at most once. Surfaces with fewer than two vertices are skipped,
		/// and null is returned when no pair exists.
		/// </summary>
		public TCrossSection ExtractXSection(double dStation, TCrossSection secprev, TCrossSection secnext)
		{
			TCrossSection retsec = null;
			TCrossSectionSurface surf, surf2;

			//GET TERRAIN SURFACES
			for (int i = 0; i < secprev.Surfaces.Count; i++)
			{
				secprev.Surfaces[i].Used = false;
			}
			for (int i = 0; i < secnext.Surfaces.Count; i++)
			{
				secnext.Surfaces[i].Used = false;
			}

			for (int i = 0; i < secprev.Surfaces.Count; i++)
			{
				surf = (TCrossSectionSurface)secprev.Surfaces[i];
				for (int j = 0; j < secnext.Surfaces.Count; j++)
				{
					surf2 = (TCrossSectionSurface)secnext.Surfaces[j];
					if (!surf2.Used)
					{
						if (surf2.Name == surf.Name)
						{
							if (surf.Vertexes.Count > 1)
							{
								if (surf2.Vertexes.Count > 1)
								{
									surf2.Used = true;
									// Range and offset are measured from the previous station. For
									// example, prev 100, next 120 and station 105 give range 20
									// and offset 5.
									TCrossSectionSurface surf3 = InterpolateSurface(secnext.Station - secprev.Station, dStation - secprev.Station, (TCrossSectionSurface)surf, (TCrossSectionSurface)surf2);
									if (surf3 == null)
									{
										break;
									}
									if (retsec == null)
									{
										retsec = new TCrossSection(0);
										retsec.Station = dStation;
									}
									retsec.Surfaces.Add(surf3);
									break;
								}
							}
						}
					}
				}
			}
			return retsec;
		}

		/// <summary>
		/// Pairs the vertices by their position relative to each surface's CL index, walking
		/// outward on both sides. When one surface runs out of vertices, its last read point is
		/// reused. If a surface has no vertex at all on a side, the default (0,0) is used.
		/// </summary>
		private TCrossSectionSurface InterpolateSurface(double dStationRange, double dStationOffset, TCrossSectionSurface surfPrev, TCrossSectionSurface surfNext)
		{
			int iprev;
			int inext;
			XYPoint pprev;
			pprev = default(XYPoint);
			XYPoint pnext;
			pnext = default(XYPoint);
			TCrossSectionSurfaceVertex vrtx;
			TCrossSectionSurface surf = new TCrossSectionSurface(0, 0);
			surf.Name = surfPrev.Name;
			int iprevcl = surfPrev.GetCLIndex();
			int inextcl = surfNext.GetCLIndex();

			// A negative CL index on either surface skips the left pass and the CL vertex. The
			// right pass then starts at CL index plus one.
			if (iprevcl >= 0 && inextcl >= 0)
			{
				iprev = iprevcl - 1;
				inext = inextcl - 1;
				while (iprev >= 0 || inext >= 0)
				{
					if (iprev >= 0)
					{
						pprev.X = surfPrev.Vertexes[iprev].X;
						pprev.Y = surfPrev.Vertexes[iprev].Y;
					}
					if (inext >= 0)
					{
						pnext.X = surfNext.Vertexes[inext].X;
						pnext.Y = surfNext.Vertexes[inext].Y;
					}
					vrtx = new TCrossSectionSurfaceVertex(0, 0);
					// Interpolates each coordinate between the two sections over the station
					// range, with the previous section at 0 and the next at dStationRange.
					vrtx.X = (float)Maths.Interpolate(0.0, pprev.X, dStationRange, pnext.X, dStationOffset);
					vrtx.Y = (float)Maths.Interpolate(0.0, pprev.Y, dStationRange, pnext.Y, dStationOffset);
					// The left points are produced from the axis outward, so inserting at index 0
					// keeps the surface ordered from left to right.
					surf.Vertexes.Insert(0, vrtx);
					iprev--;
					inext--;
				}
				vrtx = new TCrossSectionSurfaceVertex(0, 0);
				vrtx.X = (float)Maths.Interpolate(0.0, surfPrev.Vertexes[iprevcl].X, dStationRange, surfNext.Vertexes[inextcl].X, dStationOffset);
				vrtx.Y = (float)Maths.Interpolate(0.0, surfPrev.Vertexes[iprevcl].Y, dStationRange, surfNext.Vertexes[inextcl].Y, dStationOffset);
				surf.Vertexes.Add(vrtx);
			}
			iprev = iprevcl + 1;
			inext = inextcl + 1;
			while (iprev < surfPrev.Vertexes.Count || inext < surfNext.Vertexes.Count)
			{
				if (iprev < surfPrev.Vertexes.Count)
				{
					pprev.X = surfPrev.Vertexes[iprev].X;
					pprev.Y = surfPrev.Vertexes[iprev].Y;
				}
				if (inext < surfNext.Vertexes.Count)
				{
					pnext.X = surfNext.Vertexes[inext].X;
					pnext.Y = surfNext.Vertexes[inext].Y;
				}
				vrtx = new TCrossSectionSurfaceVertex(0, 0);
				vrtx.X = (float)Maths.Interpolate(0.0, pprev.X, dStationRange, pnext.X, dStationOffset);
				vrtx.Y = (float)Maths.Interpolate(0.0, pprev.Y, dStationRange, pnext.Y, dStationOffset);
				surf.Vertexes.Add(vrtx);
				iprev++;
				inext++;
			}
			return surf;
		}

		/// <summary>
		/// Needs an axis elevation; otherwise it returns null. The left template builds leftward
		/// from an axis vertex at X 0, with decreasing X and points inserted at the front, and the
		/// right template appends rightward.
		/// </summary>
		private TCrossSection ExtractXSection(double dStation, XDouble dAxisElev, TTemplatePosition tplpos)
		{
			TCrossSection ret = null;
			if (dAxisElev.IsValue)
			{
				// An empty template name clears the cached template, a different name reloads it,
				// and the same name reuses the one loaded last time.
				if (tplpos.TemplateLeft.Length == 0)
				{
					this.mleft_template = null;
				}
				else if (this.mleft_template == null || mleft_template.Name != tplpos.TemplateLeft)
				{
					SectionTemplates templates = new SectionTemplates();
					mleft_template = templates.LoadTemplate(tplpos.TemplateLeft);
				}

				if (tplpos.TemplateRight.Length == 0)
				{
					this.mright_template = null;
				}
				else if (this.mright_template == null || mright_template.Name != tplpos.TemplateRight)
				{
					SectionTemplates templates = new SectionTemplates();
					mright_template = templates.LoadTemplate(tplpos.TemplateRight);
				}

				TCrossSectionSurface surface = new TCrossSectionSurface(0, 0);
				surface.Name = "TERRAIN";

				ret = new TCrossSection(0);
				ret.Station = dStation;
				ret.Surfaces.Add(surface);

				if (mleft_template != null)
				{
					TCrossSectionSurfaceVertex vrtx = new TCrossSectionSurfaceVertex(0, 0);
					vrtx.X = 0.0f;
					// The axis vertex's elevation is the axis elevation shifted by the template's
					// axis offset computed for the left side.
					vrtx.Y = (float)(dAxisElev.Value + this.CalcTemplateAxisOffset(mleft_template, dStation, 1));
					surface.Vertexes.Add(vrtx);

					double lastx = vrtx.X;
					double lasty = vrtx.Y;

					double x, y;
					for (int i = 0; i < mleft_template.Vertexes.Count; i++)
					{
						// The template stops at its first vertex whose offsets cannot be computed,
						// so later vertices are dropped.
						if (!this.CalcVertexOffsets(mleft_template.Vertexes[i], dStation, 1, out x, out y))
						{
							break;
						}

						vrtx = new TCrossSectionSurfaceVertex(0, 0);
						vrtx.X = (float)(lastx - x);
						vrtx.Y = (float)(lasty + y);

						surface.Vertexes.Insert(0, vrtx);
						lastx = vrtx.X;
						lasty = vrtx.Y;
					}
				}

				if (mright_template != null)
				{
					TCrossSectionSurfaceVertex vrtx = new TCrossSectionSurfaceVertex(0, 0);
					vrtx.X = 0.0f;
					vrtx.Y = (float)(dAxisElev.Value + this.CalcTemplateAxisOffset(mright_template, dStation, 2));
					if (surface.Vertexes.Count == 0)
					{
						surface.Vertexes.Add(vrtx);
					}
					else
					{
						// After the left pass, the last vertex is the left axis vertex. The right
						// axis vertex is added only if it lies at a different point.
						if (!Maths.SamePoint2D(surface.Vertexes[surface.Vertexes.Count - 1].X, surface.Vertexes[surface.Vertexes.Count - 1].Y, vrtx.X, vrtx.Y))
						{
							surface.Vertexes.Add(vrtx);
						}
					}

					double lastx = vrtx.X;
					double lasty = vrtx.Y;
					double x, y;
					for (int i = 0; i < mright_template.Vertexes.Count; i++)
					{
						if (!this.CalcVertexOffsets(mright_template.Vertexes[i], dStation, 2, out x, out y))
						{
							break;
						}

						vrtx = new TCrossSectionSurfaceVertex(0, 0);
						vrtx.X = (float)(lastx + x);
						vrtx.Y = (float)(lasty + y);
						surface.Vertexes.Add(vrtx);
						lastx = vrtx.X;
						lasty = vrtx.Y;
					}
				}

			}

			return ret;
		}

		/// <summary>
		/// Walks the template vertices, summing X offsets and subtracting Y offsets, until the span
		/// containing OffsetRotation. For vertex offsets (3, 0.06) and (2, -0.5) with
		/// OffsetRotation 4, oy becomes -0.06, then z is 0.06 + 0.5 × -0.5 = -0.19, so the result
		/// is 0.13.
		/// </summary>
		private double CalcTemplateAxisOffset(SectionTemplate template, double dStation, int iDirection)
		{
			double oy = 0.0;

			double xOffsetRef = 0.0;
			double yRef = 0.0;
			double z;

			double dOffsetX;
			double dOffsetY;
			for (int i = 0; i < template.Vertexes.Count; ++i)
			{
				// The walk stops at a DinamicPoint vertex or at a vertex whose offsets fail,
				// returning the sum reached so far.
				if ((int)template.Vertexes[i].Type == (int)TemplateVertexType.DinamicPoint || !this.CalcVertexOffsets(template.Vertexes[i], dStation, iDirection, out dOffsetX, out dOffsetY))
				{
					break;
				}
				if (template.OffsetRotation >= xOffsetRef && template.OffsetRotation <= xOffsetRef + dOffsetX)
				{
					z = Maths.Interpolate(xOffsetRef, yRef, xOffsetRef + dOffsetX, yRef + dOffsetY, (double)template.OffsetRotation);
					oy -= z;
					break;
				}
				else
				{
					oy -= dOffsetY;
					xOffsetRef += dOffsetX;
					yRef += dOffsetY;
				}
			}
			return oy;
		}

		/// <summary>
		/// Retrieves the horizontal (dOffsetX) and vertical (dOffsetY) offsets of a cross section template vertex.
		/// When the vertex applies superelevation and widening, the values at the station are added.
		/// </summary>
		/// <param name="iDirection">If 1: Left Side. If 2: right side.</param>
		public bool CalcVertexOffsets(TemplateVertex vrtx, double dStation, int iDirection, out double dOffsetX, out double dOffsetY)
		{
			// The superelevation multiplies the already widened X. For example, a base (2.0, 0.0)
			// with widening 0.5 and superelevation -0.02 gives X 2.5 and Y -0.05.
			if (vrtx.GetOffsetXY(out dOffsetX, out dOffsetY))
			{
				if (vrtx.ApplySuperelevWidening)
				{
					double offset;
					if (ValueByStation(this.Widenings, dStation, iDirection, out offset))
					{
						dOffsetX = dOffsetX + offset;
					}
					if (this.ValueByStation(this.Superelevations, dStation, iDirection, out offset))
					{
						dOffsetY = dOffsetY + dOffsetX * offset;
					}
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		#endregion

		#region SUPERELEVATION

		/// <summary>
		/// Entries are appended without sorting, so ValueByStation relies on callers adding them in
		/// station order.
		/// </summary>
		public void AddValueByStation(TValueByStation valbystat)
		{
			if (valbystat.Code == SuperelevationMarker)
			{
				Superelevations.Add(valbystat);
			}
			else if (valbystat.Code == WideningMarker)
			{
				Widenings.Add(valbystat);
			}
		}

		/// <summary>
		/// Finds the first entry after index 0 whose station is at or beyond the query and
		/// interpolates between it and the entry before it. For example, entries at 100 (left 0.02)
		/// and 200 (left 0.04) give 0.03 at 150. A query beyond the axis end returns false.
		/// </summary>
		public bool ValueByStation(List<TValueByStation> lst, double dStation, int iDirection, out double dValue)
		{
			bool ret = false;
			dValue = 0.0;
			if (lst.Count > 0)
			{
				TValueByStation prev = lst[0];
				TValueByStation curr = lst[0];
				double stat;
				for (int i = 0; i <= lst.Count + 1; i++)
				{
					if (i < lst.Count)
					{
						curr = lst[i];
						stat = curr.Station;
					}
					else
					{
						// Past the list, curr stays on the last entry, so that entry's values run
						// on to the axis end station.
						stat = this.StartStation + this.Length;
					}

					if (stat >= dStation && i > 0)
					{
						// Direction 1 or less reads the left values; direction 2 or more reads the
						// right values.
						if (iDirection < 2)
						{
							dValue = Maths.Interpolate(prev.Station, prev.ValueLeft, stat, curr.ValueLeft, dStation);
						}
						else
						{
							dValue = Maths.Interpolate(prev.Station, prev.ValueRight, stat, curr.ValueRight, dStation);
						}
						ret = true;
						break;
					}
					prev = curr;
				}
				return ret;
			}
			else
			{
				return false;
			}
		}

		#endregion

		#region POLYLINES
		/// <summary>
		/// Appends without checking for duplicates.
		/// </summary>
		public void AddPolylineReference(TPolylineReference refpoly)
		{
			this.PolylinesReference.Add(refpoly);
		}
		#endregion


		#region STATION LIST/PARTITION

		//BY INTERVAL
		public List<TStationInfo> GetStationsList(double dInterval)
		{
			// Collects stations from the cross sections, from each alignment element's start plus
			// the last element's end, and from a regular interval. It then sorts them and merges
			// equal stations.
			TStationInfo stainfo;
			List<TStationInfo> lstStations = new List<TStationInfo>();

			//CROSS SECTIONS
			foreach (TCrossSection xsec in CrossSections)
			{
				stainfo = new TStationInfo();
				stainfo.Station = xsec.Station;
				stainfo.Description = xsec.Description;
				lstStations.Add(stainfo);
			}

			//ALIGNMENTS
			if (dInterval < 1E-10)
			{
				// An interval near zero becomes Double.MaxValue, so the interval loop adds only
				// StartStation.
				dInterval = Double.MaxValue;
			}

			// The descriptions are strings from language table 21, picked by element type. Other
			// element types get no description assigned here.
			string[] LSTR = MIRITIA.LanguageManager.LoadStrings(21);
			for (int i = 0; i < HorizontalAlignment.Count; i++)
			{
				THALElement hal = (THALElement)HorizontalAlignment[i];

				stainfo = new TStationInfo();
				stainfo.Station = hal.StartStation;

				if (hal.EntityType() == (int)TAligmentEntityType.kLT2L)
				{
					stainfo.Description = LSTR[167];
				}
				else if (hal.EntityType() == (int)TAligmentEntityType.kARC)
				{
					stainfo.Description = LSTR[172];
				}
				else if (hal.EntityType() == (int)TAligmentEntityType.kESP)
				{
					stainfo.Description = LSTR[175];
				}
				lstStations.Add(stainfo);

				if (i == HorizontalAlignment.Count - 1)
				{
					stainfo = new TStationInfo();
					stainfo.Station = hal.StartStation + hal.Length;

					if (hal.EntityType() == (int)TAligmentEntityType.kLT2L)
					{
						stainfo.Description = LSTR[181];
					}
					else if (hal.EntityType() == (int)TAligmentEntityType.kARC)
					{
						stainfo.Description = LSTR[186];
					}
					else if (hal.EntityType() == (int)TAligmentEntityType.kESP)
					{
						stainfo.Description = LSTR[189];
					}
					lstStations.Add(stainfo);
				}
			}

			//VERTICAL ALIGNMENTS
			for (int i = 0; i < VerticalAlignment.Count; i++)
			{
				TVALElement val = (TVALElement)VerticalAlignment[i];

				stainfo = new TStationInfo();
				stainfo.Station = val.StartPoint.X;

				if (val.EntityType() == (int)TAligmentEntityType.kLTVL)
				{
					stainfo.Description = LSTR[196];
				}
				else if (val.EntityType() == (int)TAligmentEntityType.kPAR)
				{
					stainfo.Description = LSTR[200];
				}
				else if (val.EntityType() == (int)TAligmentEntityType.kCLO)
				{
					stainfo.Description = LSTR[204];
				}
				lstStations.Add(stainfo);

				if (i == VerticalAlignment.Count - 1)
				{
					stainfo = new TStationInfo();
					stainfo.Station = val.EndPoint.X;

					if (val.EntityType() == (int)TAligmentEntityType.kLTVL)
					{
						stainfo.Description = LSTR[212];
					}
					else if (val.EntityType() == (int)TAligmentEntityType.kPAR)
					{
						stainfo.Description = LSTR[216];
					}
					else if (val.EntityType() == (int)TAligmentEntityType.kCLO)
					{
						stainfo.Description = LSTR[220];
					}
					lstStations.Add(stainfo);
				}
			}

			//PUT POINTS BETWEEN ALIGNMENTS
			for (double dSta = this.StartStation; dSta < this.StartStation + this.Length; dSta += dInterval)
			{
				stainfo = new TStationInfo();
				stainfo.Station = dSta;
				stainfo.Description = "";
				lstStations.Add(stainfo);
			}

			//SORT
			System.Collections.Generic.IComparer<TStationInfo> comparator = new TStationInfoSortClass();
			lstStations.Sort(comparator);


			//REMOVE DUPLICATED ELEMENTS ALSO MERGE CREATES INDEXES (DESCRIPTIONS)
			for (int i = lstStations.Count - 1; i > 0; i--)
			{
				if (lstStations[i].Station == lstStations[i - 1].Station)
				{
					if (lstStations[i].Description.Length > 0)
					{
						stainfo = lstStations[i - 1];
						if (stainfo.Description.Length > 0)
						{
							stainfo.Description = stainfo.Description + MIRITIA.Core.Common.CR + lstStations[i].Description;
						}
						else
						{
							stainfo.Description = lstStations[i].Description;
						}
						lstStations[i - 1] = stainfo;
					}
					lstStations.RemoveAt(i);
				}
			}

			return lstStations;
		}

		//BY NPARTS
		public virtual bool Divide(int iNParts, System.Collections.ArrayList lstPoints)
		{
			// Needs at least two parts and a positive length. For example, length 100 in 4 parts
			// measures every 25 units, giving five points including both ends.
			if (iNParts > 1)
			{
				if (this.Length > 0.0)
				{
					double partjump = this.Length / iNParts;
					return this.Measure(partjump, lstPoints);
				}
			}
			return false;
		}

		//BY DISTANCE
		public virtual bool Measure(double dSegLength, System.Collections.ArrayList lstPoints)
		{

			if (this.Length > 0.0)
			{
				double offset; double sourcestation; XYZPoint pnt = new XYZPoint();
				double station = this.StartStation;
				XYPoint startpoint; TVALElement valelement = null;

				// A segment length of 0 gives the alignment vertices: the first element's start,
				// then the end of each following element.
				if (dSegLength == 0.0)
				{
					//GET THE SEGMENT POINTS AS SHOWN IN AXIS PROPERTIES
					if (this.HorizontalAlignment.Count > 0)
					{
						//COMMON CASE
						THALElement halelement = (THALElement)HorizontalAlignment[0];
						pnt.X = halelement.StartPoint.X;
						pnt.Y = halelement.StartPoint.Y;
						// Z.IsValue is false when no vertical element covers the station.
						pnt.Z.IsValue = this.Station2Elevation(halelement.StartStation, out pnt.Z.Value, out valelement);
						int indx = lstPoints.Add(pnt);
						for (int i = 1; i < this.HorizontalAlignment.Count; ++i)
						{
							halelement = (THALElement)HorizontalAlignment[i];
							pnt.X = halelement.EndPoint.X;
							pnt.Y = halelement.EndPoint.Y;
							pnt.Z.IsValue = this.Station2Elevation(halelement.StartStation + halelement.Length, out pnt.Z.Value, out valelement);
							int n = lstPoints.Add(pnt);
						}
					}
				}
				else
				{
					//THESE OT THE ALIGNMENTS
					while (station <= this.StartStation + this.Length + 0.0000001)
					{
						if (this.StationOffset2Position(station, 0.0, out startpoint, out offset, out sourcestation))
						{
							pnt.X = startpoint.X;
							pnt.Y = startpoint.Y;
							pnt.Z.IsValue = this.Station2Elevation(station, out pnt.Z.Value, out valelement);
							int indx = lstPoints.Add(pnt);
						}
						station = station + dSegLength;
					}
				}
				return true;
			}
			return false;

		}

		#endregion



		/// <summary>
		/// Leaves the topographic entities unchanged.
		/// </summary>
		public override void UpdateTopoEntities(RecordFile db, CommandLineInvoker doc)
		{

		}

	}

}
