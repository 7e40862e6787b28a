/*
 * ExternalDocument stores a reference to an outside drawing as a record in the job's record file,
 * and holds the entities imported from that drawing in DrawingData. The Regen methods pass
 * DrawingData to each viewer only while the document is selected. Load(RecordFile, ...) and Save
 * convert Label between an absolute path and a path relative to the job file's folder.
 * Load(Context, ...) chooses a loader from how Label ends: DrawingFileLoader hands the file to
 * CommandParser, and TopoFileLoader walks another record file and turns each record into an
 * entity. The layer options given at construction decide whether imported entities share one
 * target layer or are remapped layer by layer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.App;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.Cad;
using MIRITIA.GMaps;

using XPAD.Survey;
using XPAD.Surfaces;
using Surveying;

namespace XPAD.Document
	{
	public class ExternalDocument : CadRecord
		{
		/// <summary>
		/// Persisted by Save and read back by Load; ClearAll and UnLoad reset it to false.
		/// </summary>
		public bool Loaded = false;

			#region Private Fields
		/// <summary>
		/// When true, every imported entity goes onto one job layer named from sLayerName with
		/// colour iLayerColor; otherwise each source layer is remapped separately.
		/// </summary>
		private bool bAllInOneLayer;
		private short iLayerColor;
		/// <summary>
		/// Only matters in one-layer mode: true keeps source colours, false forces the default
		/// colour.
		/// </summary>
		private bool bOriginalColor;
		private string sLayerName;

		private bool bImportPoints;
		/// <summary>
		/// Prepended to the names of imported points; points are imported only when bImportPoints
		/// is set.
		/// </summary>
		private string cPointsPrefix;
		#endregion

		/// <summary>
		/// Entities imported from the external file, which all viewers draw from; ClearAll and
		/// UnLoad empty it.
		/// </summary>
		public EntityCollection DrawingData;

		/// <summary>How an imported raster is placed (set by the external documents screen from the import's answers).</summary>
		public class RasterOptions
		{
			public bool AddBkgLayer;
			public string CRSWKT;
			public short iFormat;
			public bool OutsideProjection;
			public bool InsideProjection;
			public string ImageRotation;
		}

		public readonly RasterOptions Options = new RasterOptions();

		/// <summary>A document with the defaults that the job's reader gives a stored one.</summary>
		public ExternalDocument(CommandLineInvoker doc, string sName)
			: this(doc, sName, false, "", 0, false, false, "")
			{
			}

		/// <summary>
		/// The stored settings from a record replace these values when Load(RecordFile, ...) runs.
		/// </summary>
		public ExternalDocument(CommandLineInvoker doc, string sName,bool bAllInOneLayer, string sLayerName, short iLayerColor, bool bOriginalColor,
			bool bImportPoints, string sPointsPrefix)
			:base(doc,sName,SubDocumentType.External)
			{
			DrawingData = new EntityCollection();
			this.bAllInOneLayer= bAllInOneLayer;
			this.sLayerName = sLayerName;
			this.iLayerColor = iLayerColor;
			this.bOriginalColor = bOriginalColor;

			this.bImportPoints = bImportPoints;
			this.cPointsPrefix = sPointsPrefix;

			}

		public override void ClearAll()
			{
			base.ClearAll();
			Loaded = false;
			DrawingData.Clear();
			}

		public void UnLoad()
			{
			Loaded = false;
			DrawingData.Clear();
			// Forces a collection so that the memory held by the released entities is reclaimed
			// right away.
			GC.Collect();
			}

		public override void Load(RecordFile db, long iPos, ushort iVersion)
			{
			base.Load(db, iPos, iVersion);
			// From this point fields are read in the same order that Save writes them after
			// IsSelected.
			Loaded = db.ReadBool();
			bAllInOneLayer = db.ReadBool();
			iLayerColor = db.ReadShort();
			bOriginalColor = db.ReadBool();
			sLayerName = db.ReadString();

			// Records older than version 26 have no point fields, so the constructor's values stay
			// in place.
			if (iVersion >= 26)
				{
				bImportPoints = db.ReadBool();
				cPointsPrefix = db.ReadString();
				}

			// Label is stored relative to the job file's folder; for example, a job at
			// /data/jobs/a.job with a stored "ext/b.zip" gives /data/jobs/ext/b.zip.
			Label = Path.Combine(Path.GetDirectoryName(db.FilePath), Label);
			}

		public override void Save(RecordFile db)
			{
			// Holding the file's SyncRoot keeps the append or edit, the writes and the commit
			// together as one unit with respect to other holders of the lock.
			lock (db.SyncRoot)
				{
				bool bWrite;

				// An Offset of -1 means the record has never been stored. A non-positive offset
				// from AppendRecord means nothing is written, and for an existing record
				// TryBeginEdit decides.
				if (this.Offset == -1)
					{
					this.Offset = db.AppendRecord((short)SubDocumentType.External, (ushort)ResourceIds.GetInt(19496), (uint)0);
					bWrite = this.Offset > 0;
					}
				else
					bWrite = db.TryBeginEdit(this.Offset);

				if (bWrite)
					{
					// This reverses Load, so /data/jobs/ext/b.zip is written as ext/b.zip.
					string sPath = Path.GetRelativePath(Path.GetDirectoryName(db.FilePath), Label);

					db.Write(this.RecordId);
					db.Write((short)(int)SubType);
					db.WriteString(sPath);

					db.Write(IsSelected);
					db.Write(Loaded);
					db.Write(bAllInOneLayer);
					db.Write(iLayerColor);
					db.Write(bOriginalColor);
					db.WriteString(sLayerName);

					// Written unconditionally, whereas Load reads these fields only for version 26
					// and later.
					db.Write(bImportPoints);
					db.WriteString(cPointsPrefix);

					db.CommitRecord();
					}
				}
			}

		public override void Regen(XCAD cad, List<CadEntity> lstDisplayList)
			{
			if (IsSelected)
				{
				// Sets the shared static surface style before drawing, and the style stays set
				// after this call.
				TSurface.CurrentSurfaceStyle = TSurfaceStyle.Building;
				DrawingData.Draw(OwnerDocument,cad, lstDisplayList);
				}
			}

		public override void RegenGoogleMap(GoogleMap map, ref LatLngBounds.Builder bounds)
			{
			if (IsSelected)
				{
				DrawingData.RegenGoogleMap(OwnerDocument, map, ref bounds);
				}
			}

		public override void RegenGL3DViewer(GL3DRenderer renderer, List<GLBasicEntity> lstEntities)
			{
			if (IsSelected)
				{
				DrawingData.RegenGL3DViewer(OwnerDocument, renderer, lstEntities);
				}
			}

		public override void RegenOsmMap(OsmMapViewer map)
			{
			if (IsSelected)
				{
				DrawingData.RegenOsmMap(OwnerDocument, map);
				}
			}

		public override bool RemoveItem(CadEntity data)
			{
			// Imported entities can't be removed one by one through this record.
			return false;
			}

		public override void UpdateTopoEntities(RecordFile db, CommandLineInvoker doc)
			{
			}

		#region File Import

		/// <summary>
		/// The suffix match ignores case, and a Label that ends any other way imports nothing.
		/// </summary>
		public void Load(Context context, ProgressDialogTaskUpdateProgressProc procUpdateProgress)
			{
			if (this.Label.EndsWith(".zip", StringComparison.CurrentCultureIgnoreCase))
				{
				DrawingFileLoader loader = new DrawingFileLoader(this);
				loader.Run(context, procUpdateProgress);
				return;
				}

			if (this.Label.EndsWith(CommandLineInvoker.DirectorySeparator, StringComparison.CurrentCultureIgnoreCase))
				{
				TopoFileLoader loader = new TopoFileLoader(this);
				loader.Run(procUpdateProgress);
				}
			}

		/// <summary>
		/// Runs a drawing import through CommandParser and relays the parser's progress to the
		/// caller's callback.
		/// </summary>
		private class DrawingFileLoader
			{
			private ExternalDocument document;
			private ProgressDialogTaskUpdateProgressProc procUpdateProgress;

			public DrawingFileLoader(ExternalDocument document)
				{
				this.document = document;
				this.procUpdateProgress = null;
				}

			public void Run(Context context, ProgressDialogTaskUpdateProgressProc procUpdateProgress)
				{
				if (File.Exists(document.Label))
					{
					// The layer index starts from a resource value and is replaced by the Order of
					// the one target layer, which GetOrAdd reuses or creates by name.
					int layerIndex = ResourceIds.GetInt(19532);
					string layerName;
					PageEntry layer;
					if (document.bAllInOneLayer)
						{
						layerName = Utils.ACADNameToString(document.sLayerName);
						layer = document.OwnerDocument.CADlayers.GetOrAdd(document.OwnerDocument.db, layerName, ResourceIds.GetInt(19536) != 0,
							document.iLayerColor, (short)ResourceIds.GetInt(19540));
						layerIndex = layer.Order;
						}

					// Stored before subscribing so that OnProgressUpdated has the callback when
					// the parser reports progress.
					this.procUpdateProgress = procUpdateProgress;
					CommandParser parser = new CommandParser(context, document.OwnerDocument);
					parser.ProgressUpdated += new ProgressDialogTaskUpdateProgressProc(OnProgressUpdated);
					// Entities go into document.DrawingData; the remaining flags come from
					// resource values.
					parser.ImportFile(document.Label, ResourceIds.GetInt(19544) != 0, ResourceIds.GetInt(19548) != 0,
						ResourceIds.GetInt(19552) != 0, ResourceIds.GetInt(19556) != 0, "", ResourceIds.GetInt(19560) != 0,
						ResourceIds.GetInt(19564) != 0, document.bOriginalColor, layerIndex, document.DrawingData,
						(List<string>)null, ResourceIds.GetInt(19568) != 0);
					}
				}

			private void OnProgressUpdated(int progress)
				{
				procUpdateProgress(progress);
				}
			}

		/// <summary>
		/// Reads another record file directly. The layers list collects the source layer records as
		/// they are read, and remaps links each source layer Order to the job layer created for it.
		/// </summary>
		private class TopoFileLoader
			{
			private ExternalDocument document;
			private PageEntryList layers;
			private List<IndexRemap> remaps;

			public TopoFileLoader(ExternalDocument document)
				{
				this.document = document;
				layers = new PageEntryList();
				remaps = new List<IndexRemap>();
				}

			public void Run(ProgressDialogTaskUpdateProgressProc procUpdateProgress)
				{
				if (File.Exists(document.Label))
					{
					int layerIndex = ResourceIds.GetInt(19572);
					string layerName;
					PageEntry layer;
					if (document.bAllInOneLayer)
						{
						layerName = Utils.ACADNameToString(document.sLayerName);
						layer = document.OwnerDocument.CADlayers.GetOrAdd(document.OwnerDocument.db, layerName, ResourceIds.GetInt(19576) != 0,
							document.iLayerColor, (short)ResourceIds.GetInt(19580));
						layerIndex = layer.Order;
						}

					// Uses the same header and type validators as the job's own reader.
					RecordFile file = new RecordFile(CommandLineInvoker.ReaderFormat);
					file.RecordHeaderValidating += new EventHandler_CheckValidRecordHeader(CommandLineInvoker.IsValidRecordHeader);
					file.RecordTypeValidating += new EventHandler_CheckValidRecordType(CommandLineInvoker.IsValidRecordType);
					if (file.Open(document.Label, ResourceIds.GetInt(19584) != 0))
						{
						try
							{
							long length = file.FileLength;
							// Progress equals a scale times Position divided by the file length,
							// so a position a quarter of the way through gives a quarter of the
							// scale. The callback fires only when progress reaches nextProgress,
							// and the threshold then moves up by one step.
							int nextProgress = ResourceIds.GetInt(19588);
							file.MoveNext();
							while (!file.HasData())
								{
								int progress = (int)(ResourceIds.GetDouble(19592) * file.Position / length);
								if (progress >= nextProgress)
									{
									if (procUpdateProgress != null)
										procUpdateProgress(progress);
									nextProgress += ResourceIds.GetInt(19600);
									}

								// A record whose type matches the layer type becomes a layer.
								// Otherwise the offset from a base type picks the kind of entity,
								// and offset 1 is skipped.
								short recordType = file.RecordType;
								if (recordType == ResourceIds.GetInt(19604))
									LoadLayer(file);
								else
									{
									switch (recordType - ResourceIds.GetInt(19608))
										{
										case 0: LoadLine(file, layerIndex); break;
										case 1: break;
										case 2: LoadCircle(file, layerIndex); break;
										case 3: LoadArc(file, layerIndex); break;
										case 4: LoadText(file, layerIndex); break;
										case 5: LoadPolyline(file, layerIndex); break;
										default:
											// Point records are read only when point import is on.
											if (recordType == ResourceIds.GetInt(19612) && document.bImportPoints)
												LoadPoint(file, layerIndex, document.cPointsPrefix);
											break;
										}
									}

								file.MovePrevious();
								}
							}
						catch (Exception ex)
							{
							((Activity)MainActivity.AppActivity).RunOnUiThread(() =>
								Messages.MessageError((Context)MainActivity.AppActivity,
									StringTable.GetString2(64275) + Common.CRCR + ex.Message));
							}
						finally
							{
							// Runs after success and after failure alike, so the source file never
							// stays open.
							file.CloseFiles();
							}
						}
					}
				}

			/// <summary>
			/// AssignLayer looks up an entity's LayerIndex in this list, so an entity can't see a
			/// layer that is read after it.
			/// </summary>
			private void LoadLayer(RecordFile file)
				{
				PageEntry entry = new PageEntry();
				entry.ReadFrom(file, file.RecordOffset);
				layers.Add(entry);
				}

			/// <summary>
			/// Each entity loader follows the same steps: read the record, place the entity on a
			/// layer, reset its handle and reference ids to resource values, and add it to
			/// DrawingData.
			/// </summary>
			private void LoadLine(RecordFile file, int layerIndex)
				{
				CadLine line = new CadLine();
				line.LoadFields(file, file.RecordOffset);
				AssignLayer(line, layerIndex);
				line.Handle = ResourceIds.GetInt(19616);
				line.StartRef = (uint)ResourceIds.GetInt(19620);
				line.EndRef = (uint)ResourceIds.GetInt(19624);
				document.DrawingData.Add(line);
				}

			private void LoadPolyline(RecordFile file, int layerIndex)
				{
				PolylineEntity polyline = new PolylineEntity();
				polyline.Load(file, file.RecordOffset, file.RecordFlags);
				AssignLayer(polyline, layerIndex);
				polyline.Handle = ResourceIds.GetInt(19628);
				// Every vertex gets the same code.
				for (int i = 0; i < polyline.Vertices.Count; i++)
					polyline.Vertices[i].Code = (uint)ResourceIds.GetInt(19636);
				document.DrawingData.Add(polyline);
				}

			private void LoadCircle(RecordFile file, int layerIndex)
				{
				CircleEntity circle = new CircleEntity();
				circle.Load(file, file.RecordOffset, file.RecordFlags);
				AssignLayer(circle, layerIndex);
				circle.Point1Id = (uint)ResourceIds.GetInt(19644);
				circle.Point2Id = (uint)ResourceIds.GetInt(19648);
				circle.Point3Id = (uint)ResourceIds.GetInt(19652);
				circle.CenterPointId = (uint)ResourceIds.GetInt(19656);
				circle.RadiusPointId = (uint)ResourceIds.GetInt(19660);
				circle.Handle = ResourceIds.GetInt(19664);
				document.DrawingData.Add(circle);
				}

			private void LoadArc(RecordFile file, int layerIndex)
				{
				CadArc arc = new CadArc();
				arc.LoadFrom(file, file.RecordOffset);
				AssignLayer(arc, layerIndex);
				arc.StartPointHandle = (uint)ResourceIds.GetInt(19668);
				arc.EndPointHandle = (uint)ResourceIds.GetInt(19672);
				arc.OwnerHandle = (uint)ResourceIds.GetInt(19676);
				arc.Handle = ResourceIds.GetInt(19680);
				document.DrawingData.Add(arc);
				}

			private void LoadText(RecordFile file, int layerIndex)
				{
				TextEntity text = new TextEntity();
				text.Load(file, file.RecordOffset);
				AssignLayer(text, layerIndex);
				text.Flags = (uint)ResourceIds.GetInt(19684);
				text.Handle = ResourceIds.GetInt(19688);
				document.DrawingData.Add(text);
				}

			private void LoadPoint(RecordFile file, int layerIndex, string prefix)
				{
				TTopoPoint point = new TTopoPoint();
				point.Load(file, file.RecordOffset, file.RecordFlags);
				// Deleted points are skipped and never reach DrawingData.
				if (!point.Deleted)
					{
					// For example, prefix "E" and name "12" become "E", then a separator string
					// from the string table, then "12".
					point.PointName = string.Concat(prefix, StringTable.GetString2(557), point.PointName);
					point.Handle = ResourceIds.GetInt(19692);
					point.DataFlags = (uint)ResourceIds.GetInt(19696);
					point.LayerIndex = layerIndex;
					point.ExternalReferencePoint = ResourceIds.GetInt(19700) != 0;
					point.PointType = (TPointType)ResourceIds.GetInt(19704);
					document.DrawingData.Add(point);
					}
				}

			/// <summary>
			/// Always resets the entity's flags and line type, then places the entity either on the
			/// one target layer or on a remapped copy of its source layer.
			/// </summary>
			private void AssignLayer(CadEntity entity, int layerIndex)
				{
				entity.DataFlags = (uint)ResourceIds.GetInt(19708);
				entity.LineTypeIndex = (short)ResourceIds.GetInt(19712);
				if (document.bAllInOneLayer)
					{
					if (document.bOriginalColor)
						{
						// Only entities with the default colour take their source layer's colour,
						// and only when that layer is found.
						if (entity.ColorIndex == EntityLayer.DefaultColor)
							{
							PageEntry layer = layers[entity.LayerIndex];
							if (layer != null)
								entity.ColorIndex = layer.Layer;
							}
						}
					else
						entity.ColorIndex = EntityLayer.DefaultColor;
					entity.LayerIndex = layerIndex;
					return;
					}

				// If the source layer isn't found, the entity keeps its original LayerIndex.
				PageEntry sourceLayer = layers[entity.LayerIndex];
				if (sourceLayer != null)
					{
					int newIndex = FindRemappedIndex(sourceLayer.Order);
					// If the index found is below the resource limit, a job layer named with a
					// string-table prefix plus the source layer's name is fetched or added, using
					// the source's on state and colour. The pair is then recorded so that later
					// entities from the same source layer reuse it.
					if (newIndex < ResourceIds.GetInt(19716))
						{
						PageEntry targetLayer = document.OwnerDocument.CADlayers.GetOrAdd(document.OwnerDocument.db,
							StringTable.GetString2(4083) + sourceLayer.Name, sourceLayer.IsOn, sourceLayer.Layer,
							(short)ResourceIds.GetInt(19720));
						remaps.Add(new IndexRemap(sourceLayer.Order, targetLayer.Order));
						newIndex = targetLayer.Order;
						}
					entity.LayerIndex = newIndex;
					}
				}

			/// <summary>
			/// A linear search in which the first match wins; when no pair matches, a resource
			/// default is returned.
			/// </summary>
			private int FindRemappedIndex(int oldIndex)
				{
				int result = ResourceIds.GetInt(19724);
				for (int i = 0; i < remaps.Count; i++)
					{
					if (remaps[i].OldIndex == oldIndex)
						{
						result = remaps[i].NewIndex;
						break;
						}
					}
				return result;
				}
			}

		/// <summary>
		/// Pairs a source layer Order with the Order of the job layer that its entities are moved
		/// to.
		/// </summary>
		private class IndexRemap
			{
			public int OldIndex;
			public int NewIndex;

			public IndexRemap(int oldIndex, int newIndex)
				{
				OldIndex = oldIndex;
				NewIndex = newIndex;
				}
			}
		#endregion
		}
	}
