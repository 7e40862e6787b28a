/*
 * Writes the drawing, surfaces and survey collections held by a CommandLineInvoker to a DXF text
 * file as code/value line pairs. It also copies the drawing's attachment folder next to that file.
 * ExportDxf opens a StreamWriter in the shared dxf field and then calls the table, block, entity
 * and end writers in a fixed order, reporting progress before each one. Every writer appends
 * through wstr, so they work only while ExportDxf holds the writer open. Bits of
 * CadConfig.DXFOptions and CADOptions decide which parts are written, and errors are shown as a
 * toast instead of being thrown.
 */
using System;
using System.IO;
using Android.Content;
using Android.Widget;
using MIRITIA.Core;
using MIRITIA.Dialogs;


namespace Surveying
{

	/// <summary>
	/// The DXFExporter can save an XPad data set to a DXF file for viewing in a CAD application.
	/// </summary>
	public class DxfExporter2 
	{
		public const string DxfMimeType = "application/dxf";

		/// <summary>
		/// Android context, used only to show the failure toast.
		/// </summary>
		private Context _ctx;
		/// <summary>
		/// Source of all exported data and settings: layers, line types, drawing entities,
		/// surfaces, survey collections and the open file name.
		/// </summary>
		private CommandLineInvoker cm;
		/// <summary>
		/// Set at the start of each export from a DXFOptions bit; when true, DxfLayerTable and
		/// IsOnVisibleLayer stop filtering by layer visibility.
		/// </summary>
		private bool useDxfForFb;
		/// <summary>
		/// Writer for the current export; ExportDxf opens it and closes it in its finally block, so
		/// the helper methods are valid only during that call.
		/// </summary>
		private StreamWriter dxf;
		private string[] langs;

		public event ProgressDialogTaskUpdateProgressProc Progress;

		public DxfExporter2(Context ctx,CommandLineInvoker common)
		{
			_ctx=ctx;
			cm=common;

			// Localized strings are loaded once; the error prefix, label texts and label layer
			// names are picked from this array by index.
			langs=MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(194795));
		}



		/// 
		/// <param name="path">Path to the DXF file that will be created.</param>
		/// <returns>True if successful, false if not.</returns>
		public bool ExportDxf(string path,bool IsSelected)
		{
			// rtn keeps this initial value unless every stage completes, so a failed export
			// returns it unchanged.
			bool rtn = ResourceIds.GetInt(194427) != 0;
			try
			{
			    dxf = new System.IO.StreamWriter(path);
				// Must be computed before DxfTables, because the layer table and every entity
				// visibility check read it.
				useDxfForFb = ((int) cm.CadConfig.DXFOptions & ResourceIds.GetInt(194431)) == ResourceIds.GetInt(194435);

				// Each report comes before its stage, so a listener sees the step about to run,
				// not one already finished.
				ReportProgress(ResourceIds.GetInt(194439));
				DxfTables();

				ReportProgress(ResourceIds.GetInt(194443));
				DxfBlocks();

				ReportProgress(ResourceIds.GetInt(194447));
				DxfCadItems(path,IsSelected);

				ReportProgress(ResourceIds.GetInt(194451));
				// Attachments are copied before the end marker is written, so a copy failure
				// leaves the file without that marker.
				CopyAttachments(path);

				ReportProgress(ResourceIds.GetInt(194455));
				DxfEndFile();
			
				// Reached only when no stage threw; this is the only place the success value is
				// set.
				rtn = ResourceIds.GetInt(194459) != 0;
			}

            catch (Exception e)
            {									   
                // Any exception from writing, data access or copying is shown as a long toast with
                // a localized prefix and the message, and is not rethrown.
                MIRITIA.Core.Toast.MakeText(_ctx,langs[ResourceIds.GetInt(194463)]+Common.CRCR+e.Message,ToastLength.Long).Show();
            }
			finally
			{
				if (dxf != null)
				{
					// Closing flushes the buffered output and runs on success and failure alike.
					dxf.Close();
				}
			}

			return rtn;
		}

		private void DxfTables()
		{
			// This pair and the one after the table writers bracket them; line types come before
			// layers because each layer is written with the line-type list.
			wstr(StringTable.GetString2(467), StringTable.GetString2(34638));
			wstr(StringTable.GetString2(543), StringTable.GetString2(34653));

			DxfLineTypeTable();
			DxfLayerTable();
			DxfStyleTable();

			wstr(StringTable.GetString2(467), StringTable.GetString2(34666));
		}

		private void DxfStyleTable()
		{
			// Writes a fixed style table built only from string table entries; nothing here
			// depends on the drawing.
			wstr(StringTable.GetString2(467), StringTable.GetString2(34679));
			wstr(StringTable.GetString2(543), StringTable.GetString2(34690));
			wstr(StringTable.GetString2(16126), StringTable.GetString2(543));
			wstr(StringTable.GetString2(467), StringTable.GetString2(34690));
			wstr(StringTable.GetString2(543), StringTable.GetString2(16624));
			wstr(StringTable.GetString2(16126), StringTable.GetString2(467));
			wstr(StringTable.GetString2(467), StringTable.GetString2(34701));
		}

		private void DxfLineTypeTable()
		{
			wstr(StringTable.GetString2(467), StringTable.GetString2(34679));
			wstr(StringTable.GetString2(543), StringTable.GetString2(16231));

			// Each line type writes its own records; the start index and step both come from
			// resources.
			int i = ResourceIds.GetInt(194471);
			while (i < cm.LineTypes.Count)
			{
				cm.LineTypes[i].WriteDump(dxf);
				i += ResourceIds.GetInt(194475);
			}

			wstr(StringTable.GetString2(467), StringTable.GetString2(34701));
		}

		private void DxfLayerTable()
		{
			wstr(StringTable.GetString2(467), StringTable.GetString2(34679));
			wstr(StringTable.GetString2(543), StringTable.GetString2(16115));

			PageEntryList layers = cm.Layers;
			PageEntry layer;
			int i = ResourceIds.GetInt(194479);
			while (i < layers.Count)
			{
				layer = cm.Layers[i];
				// A layer is written only if its Order reaches the resource threshold and either
				// useDxfForFb is set or the layer is on.
				if (layer.Order >= ResourceIds.GetInt(194483))
				{
					if (useDxfForFb || layer.IsOn)
					{
						layer.WriteText(dxf, cm.LineTypes);
					}
				}
				i += ResourceIds.GetInt(194487);
			}

			wstr(StringTable.GetString2(467), StringTable.GetString2(34701));
		}

		private void DxfBlocks()
		{
			wstr(StringTable.GetString2(467), StringTable.GetString2(34638));
			wstr(StringTable.GetString2(543), StringTable.GetString2(34714));

			DxfLabelBlock();

			wstr(StringTable.GetString2(467), StringTable.GetString2(34666));
		}

		private void DxfLabelBlock()
		{
			// Both DXFOptions bit tests must pass; otherwise the block section holds only its
			// opening and closing pairs.
			if (((int) cm.CadConfig.DXFOptions & ResourceIds.GetInt(194491)) == ResourceIds.GetInt(194495) &&
				((int) cm.CadConfig.DXFOptions & ResourceIds.GetInt(194499)) == ResourceIds.GetInt(194503))
			{
				wstr(StringTable.GetString2(467), StringTable.GetString2(34727));
				wstr(StringTable.GetString2(546), StringTable.GetString2(467));
				wstr(StringTable.GetString2(543), StringTable.GetString2(16408));
				wstr(StringTable.GetString2(16425), StringTable.GetString2(34738));
				wstr(StringTable.GetString2(16430), StringTable.GetString2(34738));
				wstr(StringTable.GetString2(16435), StringTable.GetString2(34738));
				wstr(StringTable.GetString2(16126), StringTable.GetString2(543));
				wstr(StringTable.GetString2(467), StringTable.GetString2(16604));
				wstr(StringTable.GetString2(546), StringTable.GetString2(467));
				wstr(StringTable.GetString2(16425), StringTable.GetString2(34738));
				wstr(StringTable.GetString2(16430), StringTable.GetString2(34738));
				wstr(StringTable.GetString2(16435), StringTable.GetString2(34738));

				string text, tag, layer;
				// y is the vertical offset of the next label attribute; labelHeight comes from the
				// point label setting.
				double y = ResourceIds.GetDouble(194507);
				double labelHeight = cm.CadConfig.PointLabelHeight;
				// The switch defines five labels for q from 0 to 4; any other q gets empty text,
				// tag and layer.
				for (int q = ResourceIds.GetInt(194515); q < ResourceIds.GetInt(194579); q += ResourceIds.GetInt(194575))
				{
					switch (q)
					{
						case 0:
							text = langs[ResourceIds.GetInt(194519)];
							tag = StringTable.GetString2(16453);
							layer = langs[ResourceIds.GetInt(194523)];
							break;
						case 1:
							text = langs[ResourceIds.GetInt(194527)];
							tag = StringTable.GetString2(16474);
							layer = langs[ResourceIds.GetInt(194531)];
							break;
						case 2:
							text = langs[ResourceIds.GetInt(194535)];
							tag = StringTable.GetString2(16495);
							layer = langs[ResourceIds.GetInt(194539)];
							break;
						case 3:
							text = langs[ResourceIds.GetInt(194543)];
							tag = StringTable.GetString2(16524);
							layer = langs[ResourceIds.GetInt(194547)];
							break;
						case 4:
							text = langs[ResourceIds.GetInt(194551)];
							tag = StringTable.GetString2(16545);
							layer = langs[ResourceIds.GetInt(194555)];
							break;
						default:
							text = "";
							tag = "";
							layer = "";
							break;
					}
					// A label is written only when both its text and its tag are longer than the
					// resource threshold.
					if (text.Length > ResourceIds.GetInt(194559))
					{
						if (tag.Length > ResourceIds.GetInt(194563))
						{
							wstr(StringTable.GetString2(467), StringTable.GetString2(34745));
							// Layer, text and tag pass through Utils.ACADNameToString; numbers are
							// formatted with Common.nfs.nfi rather than the current culture.
							wstr(StringTable.GetString2(546), Utils.ACADNameToString(layer));
							wstr(StringTable.GetString2(16425), StringTable.GetString2(34738));
							wstr(StringTable.GetString2(16430), y.ToString(StringTable.GetString2(9906), Common.nfs.nfi));
							wstr(StringTable.GetString2(16435), StringTable.GetString2(34738));
							wstr(StringTable.GetString2(16252), labelHeight.ToString(StringTable.GetString2(9906), Common.nfs.nfi));
							wstr(StringTable.GetString2(4588), StringTable.GetString2(34738));
							wstr(StringTable.GetString2(540), "");
							wstr(StringTable.GetString2(4065), Utils.ACADNameToString(text));
							wstr(StringTable.GetString2(543), Utils.ACADNameToString(tag));
							wstr(StringTable.GetString2(16126), StringTable.GetString2(467));
							// y grows only after a written label, so skipped labels leave no gap:
							// with height h and factor f, the second written label sits at the
							// starting y plus h times f.
							y += labelHeight * ResourceIds.GetDouble(194567);
						}
					}
				}

				wstr(StringTable.GetString2(467), StringTable.GetString2(34758));
			}
		}

		private bool IsOnVisibleLayer(CadEntity item)
		{
			// With useDxfForFb set, every item gets the same fixed answer and layers are not read.
			if (useDxfForFb)
			{
				return ResourceIds.GetInt(194583) != 0;
			}
			int c = item.LayerIndex;
			// An index below the resource bound or past the end of the layer list is replaced by a
			// fixed layer index before the lookup.
			if (c < ResourceIds.GetInt(194587) || c >= cm.Layers.Count)
			{
				c = ResourceIds.GetInt(194591);
			}

			PageEntry e = cm.Layers[c];
			return e.IsOn;
		}
		
		private void DxfCadItems(string path,bool IsSelected)
		{
			wstr(StringTable.GetString2(467), StringTable.GetString2(34638));
			wstr(StringTable.GetString2(543), StringTable.GetString2(34771));

			CadEntity item;

			// Each collection below is gated by its own option bit and filtered per item by
			// IsOnVisibleLayer; items write themselves through DxfOut with the export path and
			// selection flag.
			if (((int) cm.CadConfig.DXFOptions & ResourceIds.GetInt(194595)) == ResourceIds.GetInt(194599))
			{
				int i = ResourceIds.GetInt(194603);
				while (i < cm.Drawing.Entities.Count)
				{
					item = cm.Drawing.Entities[i];
					if (IsOnVisibleLayer(item))
					{
						item.DxfOut(dxf, cm, path, IsSelected);
					}
					i += ResourceIds.GetInt(194607);
				}
			}

			// Surface triangles are exported only when the licence check passes; hidden surfaces
			// are skipped whole, and each triangle is still filtered by layer.
			if (LicenseManager.IsFeatureFour())
			{
				XPAD.Surfaces.TSurface surface;
				XPAD.Surfaces.TSurfaceTriangle triangle;
				int i = ResourceIds.GetInt(194611);
				while (i < cm.Surfaces.Count)
				{
					surface = (XPAD.Surfaces.TSurface) cm.Surfaces[i];
					if (!surface.IsHidden)
					{
						int j = ResourceIds.GetInt(194615);
						while (j < surface.Triangles.Count)
						{
							triangle = (XPAD.Surfaces.TSurfaceTriangle) surface.Triangles[j];
							if (IsOnVisibleLayer(triangle))
							{
								triangle.DxfOut(dxf, cm, path, IsSelected);
							}
							j += ResourceIds.GetInt(194619);
						}
					}
					i += ResourceIds.GetInt(194623);
				}
			}

			if (((int) cm.CadConfig.DXFOptions & ResourceIds.GetInt(194627)) == ResourceIds.GetInt(194631))
			{
				for (int i = ResourceIds.GetInt(194635); i < cm.Survey.SurveyDrawingData.Count; i += ResourceIds.GetInt(194639))
				{
					item = cm.Survey.SurveyDrawingData[i];
					if (IsOnVisibleLayer(item))
					{
						item.DxfOut(dxf, cm, path, IsSelected);
					}
				}
			}

			if (((int) cm.CadConfig.CADOptions & ResourceIds.GetInt(194643)) == ResourceIds.GetInt(194647))
			{
				int i = ResourceIds.GetInt(194651);
				while (i < cm.Survey.EMP.Count)
				{
					item = cm.Survey.EMP[i];
					if (IsOnVisibleLayer(item))
					{
						item.DxfOut(dxf, cm, path, IsSelected);
					}
					i += ResourceIds.GetInt(194655);
				}
			}

			if (((int) cm.CadConfig.CADOptions & ResourceIds.GetInt(194659)) == ResourceIds.GetInt(194663))
			{
				// Fieldbook is walked from its last item back to its first, so its items are
				// written in reverse order.
				for (int i = cm.Survey.Fieldbook.Count - ResourceIds.GetInt(194667); i >= ResourceIds.GetInt(194675); i -= ResourceIds.GetInt(194671))
				{
					item = cm.Survey.Fieldbook[i];
					if (IsOnVisibleLayer(item))
					{
						item.DxfOut(dxf, cm, path, IsSelected);
					}
				}
			}

			if (((int) cm.CadConfig.CADOptions & ResourceIds.GetInt(194679)) == ResourceIds.GetInt(194683))
			{
				int i = ResourceIds.GetInt(194687);
				while (i < cm.Survey.DatumPoints.Count)
				{
					item = cm.Survey.DatumPoints[i];
					if (IsOnVisibleLayer(item))
					{
						item.DxfOut(dxf, cm, path, IsSelected);
					}
					i += ResourceIds.GetInt(194691);
				}
			}

			if (((int) cm.CadConfig.DXFOptions & ResourceIds.GetInt(194695)) == ResourceIds.GetInt(194699))
			{
				// When allPoints is clear, each topo point's PointType decides whether it is
				// written.
				bool allPoints = ((int) cm.CadConfig.DXFOptions & ResourceIds.GetInt(194703)) == ResourceIds.GetInt(194707);
				bool b;
				for (int i = cm.Survey.TopoPoints.Count - ResourceIds.GetInt(194711); i >= ResourceIds.GetInt(194731); i -= ResourceIds.GetInt(194727))
				{
					if (!allPoints)
					{
						// The type match is turned into 1 or 0 and compared again with a resource
						// value, which decides whether matching or non-matching points pass.
						b = ((int) ((XPAD.Survey.TTopoPoint) cm.Survey.TopoPoints[i]).PointType == ResourceIds.GetInt(194715) ? 1 : 0) == ResourceIds.GetInt(194719);
					}
					else
					{
						b = ResourceIds.GetInt(194723) != 0;
					}
					if (b)
					{
						item = cm.Survey.TopoPoints[i];
						if (IsOnVisibleLayer(item))
						{
							item.DxfOut(dxf, cm, path, IsSelected);
						}
					}
				}
			}

			if (((int) cm.CadConfig.CADOptions & ResourceIds.GetInt(194735)) == ResourceIds.GetInt(194739))
			{
				int i = ResourceIds.GetInt(194743);
				while (i < cm.Survey.Parcels.Count)
				{
					item = cm.Survey.Parcels[i];
					if (IsOnVisibleLayer(item))
					{
						item.DxfOut(dxf, cm, path, IsSelected);
					}
					i += ResourceIds.GetInt(194747);
				}
			}

			wstr(StringTable.GetString2(467), StringTable.GetString2(34666));
		}

		private void CopyAttachments(string path)
		{
			// Runs only when its DXFOptions bit is set.
			if (((int) cm.CadConfig.DXFOptions & ResourceIds.GetInt(194751)) == ResourceIds.GetInt(194755))
			{
				string sourceDir, targetDir;
				DirectoryInfo dirInfo;
				FileInfo[] files;
				FileInfo file;
				string[] parts = new string[ResourceIds.GetInt(194759)];
				parts[ResourceIds.GetInt(194763)] = Path.GetDirectoryName(cm.FileName);
				parts[ResourceIds.GetInt(194767)] = StringTable.GetString2(1687);
				parts[ResourceIds.GetInt(194771)] = Path.GetFileNameWithoutExtension(cm.FileName);
				parts[ResourceIds.GetInt(194775)] = CommandLineInvoker.FilesFolderSuffix;
				parts[ResourceIds.GetInt(194779)] = StringTable.GetString2(1687);
				// The source folder is derived from the open drawing's folder and name plus
				// FilesFolderSuffix, and the target from the export path's folder and name, so
				// attachments land beside the DXF.
				sourceDir = string.Concat(parts);
				targetDir = string.Concat(Path.GetDirectoryName(path), StringTable.GetString2(1687), Path.GetFileNameWithoutExtension(path), StringTable.GetString2(34614));
				// Nothing is copied when the source folder is missing; the target folder is
				// created on demand.
				if (Directory.Exists(sourceDir))
				{
					if (!Directory.Exists(targetDir))
					{
						Directory.CreateDirectory(targetDir);
					}
					dirInfo = new DirectoryInfo(sourceDir);
					files = dirInfo.GetFiles(StringTable.GetString2(34627));
					for (int i = ResourceIds.GetInt(194783); i < files.Length; i += ResourceIds.GetInt(194791))
					{
						file = files[i];
						// The destination is targetDir and the file name joined by plain
						// concatenation, and the overwrite flag comes from a resource value.
						File.Copy(file.FullName, string.Concat(targetDir, file.Name), ResourceIds.GetInt(194787) != 0);
					}
				}
			}
		}

		private void DxfEndFile()
		{
			// Writes the closing pair; ExportDxf calls this last.
			wstr(StringTable.GetString2(467), StringTable.GetString2(34788));
		}

		/// <summary>
		/// Each record is two lines, the group code and then its value, each ended by Common.CR;
		/// all DXF text except the line-type and layer records goes through here.
		/// </summary>
		private void wstr(string code, string value)
		{
			dxf.Write(code + Common.CR);
			dxf.Write(value + Common.CR);
		}

		private void ReportProgress(int step)
		{
			if (Progress != null)
			{
				Progress(step);
			}
		}
	}
}
