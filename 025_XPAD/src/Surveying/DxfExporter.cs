/*
 * Writes the project's drawing, surfaces and survey records to a DXF file with the netDxf library.
 * Export builds one DxfDocument in a fixed order: line types, layers, label and symbol blocks, and
 * then entities. Entities are either converted all at once by AddAllEntities, or left for the
 * document to pull one at a time through RequestNextEntity and CountEntities during Save. Each
 * ConvertX method turns one project entity into an array of netDxf objects, styled by
 * GetEntityStyle and placed by ToVector3 in the project's distance unit. Shared fields hold the
 * document, the symbol block being drawn, the label layers and the pull cursor, so the steps
 * depend on the order Export calls them in.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Surveying
{
    public partial class DxfExporter
    {
        /// <summary>
        /// Android context, used here only to show the failure toast in Export's catch block.
        /// </summary>
        private Android.Content.Context context;
        /// <summary>
        /// Source of everything exported: CadConfig options, layers, line types, drawing entities,
        /// surfaces and survey collections. It also supplies the project name that
        /// CopyAttachedFiles and AttachPointLink turn into folder paths.
        /// </summary>
        private CommandLineInvoker project;
        /// <summary>
        /// Document built by the current Export call. Every Add step and converter writes into it,
        /// and GetEntityStyle and AddLayer look layers and line types up in it by name, so those
        /// tables must be filled before entities are converted.
        /// </summary>
        private netDxf.DxfDocument document;
        /// <summary>
        /// Block holding one point plus the label attribute definitions. It stays null unless both
        /// label options hold in AddLabelBlock, and ConvertTopoPoint takes its attribute-insert
        /// path only when this is non-null.
        /// </summary>
        private netDxf.Blocks.Block labelBlock;
        /// <summary>
        /// Block that OnSymbolDrawLine appends strokes to. AddSymbolBlocks reassigns it before each
        /// DrawText call, so the lines of each glyph land in that glyph's block and no other.
        /// </summary>
        private netDxf.Blocks.Block symbolBlock;
        /// <summary>
        /// Label layers made once by CreateLabelLayers. AddLabelAttributes and ConvertTopoPoint
        /// read them by the attribute loop index i, so slot i must hold the layer meant for
        /// attribute i.
        /// </summary>
        private netDxf.Tables.Layer[] labelLayers;
        /// <summary>
        /// Application registry added to the document in Export. AttachPointLink tags each point's
        /// XData with it, so it must exist before entities are converted.
        /// </summary>
        private netDxf.Tables.ApplicationRegistry appRegistry;
        /// <summary>
        /// Output path passed to Export. AttachPointLink builds the XData file reference from its
        /// name without extension.
        /// </summary>
        private string fileName;
        /// <summary>
        /// Cursor of pull mode. Export resets it from a resource value before Save, and each
        /// RequestNextEntity call advances it by one step through the concatenated list of enabled
        /// sources.
        /// </summary>
        private int entityIndex;
        /// <summary>
        /// Copy of Export's use3D flag, kept because the pull callbacks receive no such argument.
        /// </summary>
        private bool use3DOnRequest;
        /// <summary>
        /// Symbol glyph font, loaded anew by each Export. AddSymbolBlocks draws blocks from it, and
        /// ConvertTopoPoint maps a point's PointSymbol code back to a glyph name through it.
        /// </summary>
        private MIRITIA.Cad.XCADFont symbolFont;
        /// <summary>
        /// Set from DXFOptions in Export. When true, AddLayers adds every qualifying layer and
        /// IsEntityVisible skips the layer on/off check.
        /// </summary>
        private bool exportAll;
        /// <summary>
        /// Localized strings, indexed by resource ids, used for the label layer names, the
        /// attribute definition texts and the prefix of the error toast.
        /// </summary>
        private string[] messages;

        /// <summary>
        /// Keeps the context and project and loads the message table. The document, fonts and
        /// blocks are all created later by Export, so the instance does nothing useful until Export
        /// runs.
        /// </summary>
        public DxfExporter(Android.Content.Context context, CommandLineInvoker project)
        {
            this.context = context;
            this.project = project;
            labelBlock = null;
            labelLayers = null;
            messages = MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(194423));
        }

        /// <summary>
        /// Raised by ReportProgress with a step value at each stage of Export. Having no subscriber
        /// is allowed.
        /// </summary>
        public event MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc ProgressUpdated;

        /// <summary>
        /// Returns the flag set after a successful Save. Any exception in any step, including Save,
        /// is caught, reported as a toast, and leaves the initial value in result.
        /// </summary>
        public bool Export(string path, bool use3D)
        {
            // The success value is assigned only after document.Save returns, so a failure
            // anywhere earlier falls through to the catch with this starting value.
            bool result = ResourceIds.GetInt(192535) != 0;
            try
            {
                ReportProgress(ResourceIds.GetInt(192539));
                // A fresh font instance per export means the OnDrawLine handler that
                // AddSymbolBlocks attaches is subscribed once to this instance rather than piling
                // up across exports.
                symbolFont = new MIRITIA.Cad.XCADSymbols(XPAD.MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
                fileName = path;
                // Starts from a default DXF version and replaces it only when
                // CadConfig.ACADVersion equals one of four configured values; any other setting
                // keeps the default.
                var version = (netDxf.Header.DxfVersion)ResourceIds.GetInt(192543);
                if (project.CadConfig.ACADVersion == ResourceIds.GetInt(192547))
                    version = (netDxf.Header.DxfVersion)ResourceIds.GetInt(192551);
                else if (project.CadConfig.ACADVersion == ResourceIds.GetInt(192555))
                    version = (netDxf.Header.DxfVersion)ResourceIds.GetInt(192559);
                else if (project.CadConfig.ACADVersion == ResourceIds.GetInt(192563))
                    version = (netDxf.Header.DxfVersion)ResourceIds.GetInt(192567);
                else if (project.CadConfig.ACADVersion == ResourceIds.GetInt(192571))
                    version = (netDxf.Header.DxfVersion)ResourceIds.GetInt(192575);
                document = new netDxf.DxfDocument(version);
                // This flag splits the two modes. When it is false the converters call
                // document.AddEntity themselves; when it is true they only return the objects, and
                // the handlers registered next supply them to the document.
                document.RequestEntityOnSave = ResourceIds.GetInt(192579) != 0;
                // RequestNextEntity hands over one project entity's objects per call, and
                // CountEntities reports the total; both read entityIndex and use3DOnRequest, which
                // are set just below.
                document.OnRequestEntity += RequestNextEntity;
                document.OnRequestEntityCount += CountEntities;
                appRegistry = document.ApplicationRegistries.Add(new netDxf.Tables.ApplicationRegistry(StringTable.GetString2(16624)));
                // Resetting the cursor here makes each export pull from the start of the sequence,
                // even if the instance is reused.
                entityIndex = ResourceIds.GetInt(192583);
                use3DOnRequest = use3D;
                // The DXFOptions bits are masked and compared with a configured value; the result
                // decides whether the layer filter applies in AddLayers and IsEntityVisible.
                exportAll = ((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(192587)) == ResourceIds.GetInt(192591);
                // Line types go first because AddLayer finds a layer's line type by name in
                // document.LineTypes; layers go next because GetEntityStyle finds an entity's
                // layer by name in document.Layers.
                AddLineTypes();
                ReportProgress(ResourceIds.GetInt(192595));
                AddLayers();
                ReportProgress(ResourceIds.GetInt(192599));
                // The label block comes before the symbol blocks. Whichever of the two runs
                // CreateLabelLayers first fixes the label layer names, and both need labelLayers
                // before AddLabelAttributes will add anything.
                AddLabelBlock();
                AddSymbolBlocks();
                ReportProgress(ResourceIds.GetInt(192603));
                // Push mode: every entity is converted and added now. In pull mode this is
                // skipped, and the same conversions happen during Save through RequestNextEntity.
                if (!document.RequestEntityOnSave)
                {
                    AddAllEntities(use3D);
                }
                ReportProgress(ResourceIds.GetInt(192607));
                // Attached files are copied beside the output before the DXF is written, so a copy
                // failure aborts the export before Save.
                CopyAttachedFiles(path);
                ReportProgress(ResourceIds.GetInt(192611));
                document.Save(path);
                ReportProgress(ResourceIds.GetInt(192615));
                result = ResourceIds.GetInt(192619) != 0;
            }
            catch (Exception ex)
            {
                // The toast shows a localized prefix, a blank-line separator and the exception
                // message. The method then returns the unchanged result.
                MIRITIA.Core.Toast.MakeText(context, messages[ResourceIds.GetInt(192623)] + MIRITIA.Core.Common.CRCR + ex.Message, (Android.Widget.ToastLength)ResourceIds.GetInt(192627)).Show();
            }
            return result;
        }

        /// <summary>
        /// Totals the netDxf objects that the enabled sources will yield, for the document's
        /// OnRequestEntityCount handler. It walks the same sources, in the same order and with the
        /// same option, license, visibility and point-type filters as RequestNextEntity, adding
        /// CountEntityObjects for each entity that passes.
        /// </summary>
        private int CountEntities()
        {
            int count = ResourceIds.GetInt(192631);
            CadEntity entity;
            // Each source is gated by a mask on DXFOptions or CADOptions compared with a
            // configured value. A disabled source adds nothing, just as it takes no positions in
            // RequestNextEntity.
            if (((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(192635)) == ResourceIds.GetInt(192639))
            {
                for (int i = ResourceIds.GetInt(192643); i < project.Drawing.Entities.Count; i += ResourceIds.GetInt(192647))
                {
                    entity = project.Drawing.Entities[i];
                    if (IsEntityVisible(entity))
                    {
                        count += CountEntityObjects(entity);
                    }
                }
            }
            // Surface triangles are counted only under this license check, and hidden surfaces are
            // skipped whole.
            if (LicenseManager.IsFeatureFour())
            {
                for (int i = ResourceIds.GetInt(192651); i < project.Surfaces.Count; i += ResourceIds.GetInt(192663))
                {
                    var surface = (XPAD.Surfaces.TSurface)project.Surfaces[i];
                    if (!surface.IsHidden)
                    {
                        for (int k = ResourceIds.GetInt(192655); k < surface.Triangles.Count; k += ResourceIds.GetInt(192659))
                        {
                            var triangle = (XPAD.Surfaces.TSurfaceTriangle)surface.Triangles[k];
                            if (IsEntityVisible(triangle))
                            {
                                count += CountEntityObjects(triangle);
                            }
                        }
                    }
                }
            }
            if (((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(192667)) == ResourceIds.GetInt(192671))
            {
                for (int i = ResourceIds.GetInt(192675); i < project.Survey.SurveyDrawingData.Count; i += ResourceIds.GetInt(192679))
                {
                    entity = project.Survey.SurveyDrawingData[i];
                    if (IsEntityVisible(entity))
                    {
                        count += CountEntityObjects(entity);
                    }
                }
            }
            if (((int)project.CadConfig.CADOptions & ResourceIds.GetInt(192683)) == ResourceIds.GetInt(192687))
            {
                for (int i = ResourceIds.GetInt(192691); i < project.Survey.EMP.Count; i += ResourceIds.GetInt(192695))
                {
                    entity = project.Survey.EMP[i];
                    if (IsEntityVisible(entity))
                    {
                        count += CountEntityObjects(entity);
                    }
                }
            }
            if (((int)project.CadConfig.CADOptions & ResourceIds.GetInt(192699)) == ResourceIds.GetInt(192703))
            {
                // The fieldbook is walked from last record to first, the same order in which
                // RequestNextEntity and AddAllEntities take it.
                for (int i = project.Survey.Fieldbook.Count - ResourceIds.GetInt(192707); i >= ResourceIds.GetInt(192715); i -= ResourceIds.GetInt(192711))
                {
                    entity = project.Survey.Fieldbook[i];
                    if (IsEntityVisible(entity))
                    {
                        count += CountEntityObjects(entity);
                    }
                }
            }
            if (((int)project.CadConfig.CADOptions & ResourceIds.GetInt(192719)) == ResourceIds.GetInt(192723))
            {
                for (int i = ResourceIds.GetInt(192727); i < project.Survey.DatumPoints.Count; i += ResourceIds.GetInt(192731))
                {
                    entity = project.Survey.DatumPoints[i];
                    if (IsEntityVisible(entity))
                    {
                        count += CountEntityObjects(entity);
                    }
                }
            }
            if (((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(192735)) == ResourceIds.GetInt(192739))
            {
                // With allPointTypes false, a point counts only when the 1-or-0 result of
                // comparing its PointType with one configured type equals a second configured
                // value. The filter can therefore keep either that type alone or every other type.
                bool allPointTypes = ((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(192843)) == ResourceIds.GetInt(192847);
                for (int i = project.Survey.TopoPoints.Count - ResourceIds.GetInt(192743); i >= ResourceIds.GetInt(192751); i -= ResourceIds.GetInt(192747))
                {
                    entity = project.Survey.TopoPoints[i];
                    bool include = allPointTypes || (((int)((XPAD.Survey.TTopoPoint)entity).PointType == ResourceIds.GetInt(192855) ? 1 : 0) == ResourceIds.GetInt(192859));
                    if (include && IsEntityVisible(entity))
                    {
                        count += CountEntityObjects(entity);
                    }
                }
            }
            if (((int)project.CadConfig.CADOptions & ResourceIds.GetInt(192755)) == ResourceIds.GetInt(192759))
            {
                for (int i = ResourceIds.GetInt(192763); i < project.Survey.Parcels.Count; i += ResourceIds.GetInt(192767))
                {
                    entity = project.Survey.Parcels[i];
                    if (IsEntityVisible(entity))
                    {
                        count += CountEntityObjects(entity);
                    }
                }
            }
            // Invisible or filtered entities add nothing here. Note that in pull mode they still
            // use up a request position, which then returns null.
            return count;
        }

        /// <summary>
        /// Each call returns the objects for one position of a virtual list made of all enabled
        /// sources laid end to end. offset collects the sizes of the sources already passed, and
        /// entityIndex − offset is the index within the current one. Example: with Drawing.Entities
        /// enabled holding 3 items and a first shown surface of 5 triangles, a relative index of 4
        /// is past the drawing (4 ≥ 3), offset grows by 3, and 4 − 3 = 1 picks triangle 1.
        /// </summary>
        private netDxf.Entities.EntityObject[] RequestNextEntity(out bool hasMore)
        {
            // hasMore gets its first value here and changes only at the end, when the index has
            // passed every source; a null return before that just means nothing is emitted for
            // this position.
            hasMore = ResourceIds.GetInt(192771) != 0;
            // The cursor moves before it is used, so every call addresses a new position and the
            // same entity is never returned twice.
            entityIndex += ResourceIds.GetInt(192775);
            CadEntity entity;
            int offset = ResourceIds.GetInt(192779);
            if (((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(192783)) == ResourceIds.GetInt(192787))
            {
                if (entityIndex - offset < project.Drawing.Entities.Count)
                {
                    entity = project.Drawing.Entities[entityIndex - offset];
                    if (IsEntityVisible(entity))
                    {
                        // Conversion uses use3DOnRequest, because the callback has no use3D
                        // parameter of its own.
                        return ConvertEntity(entity, use3DOnRequest);
                    }
                    // A hidden entity still takes its position: the call returns null for it
                    // rather than moving on to the next one.
                    return null;
                }
                offset += project.Drawing.Entities.Count;
            }
            if (LicenseManager.IsFeatureFour())
            {
                for (int i = ResourceIds.GetInt(192791); i < project.Surfaces.Count; i += ResourceIds.GetInt(192795))
                {
                    var surface = (XPAD.Surfaces.TSurface)project.Surfaces[i];
                    // Only shown surfaces add their triangle count to offset, which matches
                    // CountEntities skipping hidden surfaces entirely.
                    if (!surface.IsHidden)
                    {
                        if (entityIndex - offset < surface.Triangles.Count)
                        {
                            var triangle = (XPAD.Surfaces.TSurfaceTriangle)surface.Triangles[entityIndex - offset];
                            if (IsEntityVisible(triangle))
                            {
                                return ConvertEntity(triangle, use3DOnRequest);
                            }
                            return null;
                        }
                        offset += surface.Triangles.Count;
                    }
                }
            }
            if (((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(192799)) == ResourceIds.GetInt(192803))
            {
                if (entityIndex - offset < project.Survey.SurveyDrawingData.Count)
                {
                    entity = project.Survey.SurveyDrawingData[entityIndex - offset];
                    if (IsEntityVisible(entity))
                    {
                        return ConvertEntity(entity, use3DOnRequest);
                    }
                    return null;
                }
                offset += project.Survey.SurveyDrawingData.Count;
            }
            if (((int)project.CadConfig.CADOptions & ResourceIds.GetInt(192807)) == ResourceIds.GetInt(192811))
            {
                if (entityIndex - offset < project.Survey.EMP.Count)
                {
                    entity = project.Survey.EMP[entityIndex - offset];
                    if (IsEntityVisible(entity))
                    {
                        return ConvertEntity(entity, use3DOnRequest);
                    }
                    return null;
                }
                offset += project.Survey.EMP.Count;
            }
            if (((int)project.CadConfig.CADOptions & ResourceIds.GetInt(192815)) == ResourceIds.GetInt(192819))
            {
                if (entityIndex - offset < project.Survey.Fieldbook.Count)
                {
                    // The position is counted from the end of the fieldbook, mirroring the
                    // backward loops in CountEntities and AddAllEntities so all three visit
                    // records in the same order.
                    entity = project.Survey.Fieldbook[project.Survey.Fieldbook.Count - ResourceIds.GetInt(192823) - (entityIndex - offset)];
                    if (IsEntityVisible(entity))
                    {
                        return ConvertEntity(entity, use3DOnRequest);
                    }
                    return null;
                }
                offset += project.Survey.Fieldbook.Count;
            }
            if (((int)project.CadConfig.CADOptions & ResourceIds.GetInt(192827)) == ResourceIds.GetInt(192831))
            {
                if (entityIndex - offset < project.Survey.DatumPoints.Count)
                {
                    entity = project.Survey.DatumPoints[entityIndex - offset];
                    if (IsEntityVisible(entity))
                    {
                        return ConvertEntity(entity, use3DOnRequest);
                    }
                    return null;
                }
                offset += project.Survey.DatumPoints.Count;
            }
            if (((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(192835)) == ResourceIds.GetInt(192839))
            {
                // allPointTypes is read from DXFOptions on every call; with it false, a topo point
                // failing the PointType test also yields null for its position.
                bool allPointTypes = ((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(192843)) == ResourceIds.GetInt(192847);
                if (entityIndex - offset < project.Survey.TopoPoints.Count)
                {
                    bool include;
                    if (!allPointTypes)
                    {
                        // Topo points, like fieldbook records, are indexed from the end of the
                        // list.
                        include = ((int)((XPAD.Survey.TTopoPoint)project.Survey.TopoPoints[project.Survey.TopoPoints.Count - ResourceIds.GetInt(192851) - (entityIndex - offset)]).PointType == ResourceIds.GetInt(192855) ? 1 : 0) == ResourceIds.GetInt(192859);
                    }
                    else
                    {
                        include = (byte)ResourceIds.GetInt(192863) != 0;
                    }
                    if (include)
                    {
                        entity = project.Survey.TopoPoints[project.Survey.TopoPoints.Count - ResourceIds.GetInt(192867) - (entityIndex - offset)];
                        if (IsEntityVisible(entity))
                        {
                            return ConvertEntity(entity, use3DOnRequest);
                        }
                        return null;
                    }
                    return null;
                }
                offset += project.Survey.TopoPoints.Count;
            }
            if (((int)project.CadConfig.CADOptions & ResourceIds.GetInt(192871)) == ResourceIds.GetInt(192875))
            {
                if (entityIndex - offset < project.Survey.Parcels.Count)
                {
                    entity = project.Survey.Parcels[entityIndex - offset];
                    if (IsEntityVisible(entity))
                    {
                        return ConvertEntity(entity, use3DOnRequest);
                    }
                    return null;
                }
                offset += project.Survey.Parcels.Count;
            }
            // The index lies past every enabled source, so hasMore takes its final value and the
            // sequence ends with no objects.
            hasMore = ResourceIds.GetInt(192879) != 0;
            return null;
        }

        /// <summary>
        /// Copies every project line type into the document. This must run before AddLayers and any
        /// conversion, which find line types only by name.
        /// </summary>
        private void AddLineTypes()
        {
            LayerList lineTypes = project.LineTypes;
            for (int i = ResourceIds.GetInt(192883); i < lineTypes.Count; i += ResourceIds.GetInt(192887))
            {
                AddLineType(lineTypes[i]);
            }
        }

        private void AddLineType(LayerInfo info)
        {
            var lineType = new netDxf.Tables.LineType(info.Name);
            lineType.Description = info.Description;
            // Metrics are copied as dash segments until the first LayerList.EmptyValue, or until
            // LayerList.ValueCount entries have been read. Values after an EmptyValue are ignored
            // even when they are set.
            for (int i = ResourceIds.GetInt(192891); i < LayerList.ValueCount; i += ResourceIds.GetInt(192895))
            {
                if (info.Metrics[i] == LayerList.EmptyValue)
                {
                    break;
                }
                lineType.Segments.Add((double)info.Metrics[i]);
            }
            // The line type is stored under info.Name, the same key that AddLayer and
            // GetEntityStyle later look up.
            document.LineTypes.Add(lineType);
        }

        /// <summary>
        /// Adds one DXF layer for each project layer whose Order reaches a configured minimum and
        /// that is on, or for every such layer when exportAll is set.
        /// </summary>
        private void AddLayers()
        {
            PageEntryList layers = project.Layers;
            for (int i = ResourceIds.GetInt(192899); i < layers.Count; i += ResourceIds.GetInt(192907))
            {
                PageEntry entry = layers[i];
                if (entry.Order >= ResourceIds.GetInt(192903))
                {
                    if (exportAll || entry.IsOn)
                    {
                        AddLayer(entry);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one DXF layer from a project layer: it maps the color, attaches the line type and
        /// cleans the name, and it changes the project's own entry when the name holds characters
        /// that are replaced.
        /// </summary>
        private void AddLayer(PageEntry entry)
        {
            // The color index is the entry's Layer value plus a configured offset. A result at or
            // below the lower bound, or above the upper bound, falls back to a configured default
            // index.
            short layerColor = (short)(entry.Layer + ResourceIds.GetInt(192911));
            if (layerColor <= ResourceIds.GetInt(192915) || layerColor > ResourceIds.GetInt(192919))
            {
                layerColor = (short)ResourceIds.GetInt(192923);
            }
            LayerInfo info = null;
            string lineTypeName = "";
            // ParentIndex selects the layer's line type in project.LineTypes; a negative index
            // means none.
            if (entry.ParentIndex >= ResourceIds.GetInt(192927))
            {
                info = project.LineTypes[(int)entry.ParentIndex];
            }
            if (info != null)
            {
                lineTypeName = info.Name;
            }
            netDxf.Tables.LineType lineType = null;
            // An empty name skips the lookup. A name not found in document.LineTypes leaves
            // lineType null, so the layer keeps the library's default line type.
            if (lineTypeName.Length > ResourceIds.GetInt(192931))
            {
                document.LineTypes.TryGetValue(lineTypeName, out lineType);
            }
            // Four characters in the name are each replaced and the entry is committed to
            // project.Storage, so the project's layer is renamed too. This happens before the DXF
            // layer is made, so the layer name matches entry.Name, which GetEntityStyle later uses
            // to find it.
            if (entry.Name.IndexOf((char)ResourceIds.GetInt(192935)) >= ResourceIds.GetInt(192939))
            {
                entry.Name = entry.Name.Replace((char)ResourceIds.GetInt(192943), (char)ResourceIds.GetInt(192947));
                entry.Commit(project.Storage);
            }
            if (entry.Name.IndexOf((char)ResourceIds.GetInt(192951)) >= ResourceIds.GetInt(192955))
            {
                entry.Name = entry.Name.Replace((char)ResourceIds.GetInt(192959), (char)ResourceIds.GetInt(192963));
                entry.Commit(project.Storage);
            }
            if (entry.Name.IndexOf((char)ResourceIds.GetInt(192967)) >= ResourceIds.GetInt(192971))
            {
                entry.Name = entry.Name.Replace((char)ResourceIds.GetInt(192975), (char)ResourceIds.GetInt(192979));
                entry.Commit(project.Storage);
            }
            if (entry.Name.IndexOf((char)ResourceIds.GetInt(192983)) >= ResourceIds.GetInt(192987))
            {
                entry.Name = entry.Name.Replace((char)ResourceIds.GetInt(192991), (char)ResourceIds.GetInt(192995));
                entry.Commit(project.Storage);
            }
            var layer = new netDxf.Tables.Layer(entry.Name);
            layer.Color = new netDxf.AciColor(layerColor);
            // Visibility follows IsOn even when exportAll is set, so layers that are off are still
            // exported but switched off in the file.
            layer.IsVisible = entry.IsOn;
            if (lineType != null)
            {
                layer.LineType = lineType;
            }
            // One configured name, compared in upper case, gets a configured Plot value.
            if (layer.Name.ToUpper() == StringTable.GetString2(34595))
            {
                layer.Plot = ResourceIds.GetInt(192999) != 0;
            }
            document.Layers.Add(layer);
        }

        /// <summary>
        /// Builds a block from each glyph of the symbol font, named by the glyph's trimmed name, so
        /// ConvertTopoPoint can insert it by the same name. The whole step runs only under one
        /// DXFOptions bit.
        /// </summary>
        private void AddSymbolBlocks()
        {
            if (((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(193003)) == ResourceIds.GetInt(193007))
            {
                CreateLabelLayers(messages[ResourceIds.GetInt(193011)], messages[ResourceIds.GetInt(193015)], messages[ResourceIds.GetInt(193019)], messages[ResourceIds.GetInt(193023)], messages[ResourceIds.GetInt(193027)]);
                // The handler is attached once per export, and Export creates a new font each
                // time, so strokes are not added twice.
                symbolFont.OnDrawLine += OnSymbolDrawLine;
                // Every code in a configured range is tried; codes with no glyph in the font are
                // skipped.
                for (int code = ResourceIds.GetInt(193031); code < ResourceIds.GetInt(193095); code += ResourceIds.GetInt(193091))
                {
                    MIRITIA.Cad.TCADChar symbol = symbolFont.GetChar(code);
                    if (symbol != null)
                    {
                        // symbolBlock must be the new block before DrawText runs, because
                        // OnSymbolDrawLine adds each stroke to whatever symbolBlock holds at that
                        // moment.
                        symbolBlock = new netDxf.Blocks.Block(symbol.Name.Trim());
                        // Drawing the character fires OnDrawLine for each stroke; the glyph
                        // becomes line entities in symbolBlock, with position and size taken from
                        // configured values.
                        symbolFont.DrawText(((char)code).ToString(), ResourceIds.GetDouble(193035), ResourceIds.GetDouble(193043), ResourceIds.GetDouble(193051), ResourceIds.GetDouble(193059), ResourceIds.GetDouble(193067), ResourceIds.GetDouble(193075));
                        // Under a further option, symbol blocks also get the label attribute
                        // definitions. ConvertTopoPoint reads attributes by index from a symbol
                        // insert when it uses one as the labelled insert.
                        if (((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(193083)) == ResourceIds.GetInt(193087))
                        {
                            AddLabelAttributes(symbolBlock);
                        }
                        document.Blocks.Add(symbolBlock);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the label layers and, under a second option, a block named by one configured
        /// string that holds a single point and the label attribute definitions.
        /// </summary>
        private void AddLabelBlock()
        {
            if (((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(193099)) == ResourceIds.GetInt(193103))
            {
                CreateLabelLayers(messages[ResourceIds.GetInt(193107)], messages[ResourceIds.GetInt(193111)], messages[ResourceIds.GetInt(193115)], messages[ResourceIds.GetInt(193119)], messages[ResourceIds.GetInt(193123)]);
                if (((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(193127)) == ResourceIds.GetInt(193131))
                {
                    labelBlock = new netDxf.Blocks.Block(StringTable.GetString2(16408));
                    var point = new netDxf.Entities.Point();
                    labelBlock.Entities.Add(point);
                    AddLabelAttributes(labelBlock);
                    document.Blocks.Add(labelBlock);
                }
            }
        }

        /// <summary>
        /// Adds up to five attribute definitions to a block, stacked upward from a base height.
        /// Definitions whose text or tag is empty, or all of them when labelLayers is null, are
        /// left out.
        /// </summary>
        private void AddLabelAttributes(netDxf.Blocks.Block block)
        {
            string text;
            string tag;
            // The first definition sits at PointLabelHeight times a configured factor. Each added
            // definition moves the next one up by PointLabelHeight times a second factor, so with
            // a height of 2 every step is twice that factor.
            double labelY = project.CadConfig.PointLabelHeight * ResourceIds.GetDouble(193135);
            double labelHeight = project.CadConfig.PointLabelHeight;
            // The loop index chooses the message and tag for cases 0 to 4; any other index gives
            // empty strings, which the check below skips. The same index picks labelLayers[i].
            for (int i = ResourceIds.GetInt(193143); i < ResourceIds.GetInt(193223); i += ResourceIds.GetInt(193219))
            {
                switch (i)
                {
                case 0:
                    text = messages[ResourceIds.GetInt(193147)];
                    tag = StringTable.GetString2(16453);
                    break;
                case 1:
                    text = messages[ResourceIds.GetInt(193155)];
                    tag = StringTable.GetString2(16474);
                    break;
                case 2:
                    text = messages[ResourceIds.GetInt(193163)];
                    tag = StringTable.GetString2(16495);
                    break;
                case 3:
                    text = messages[ResourceIds.GetInt(193171)];
                    tag = StringTable.GetString2(16524);
                    break;
                case 4:
                    text = messages[ResourceIds.GetInt(193179)];
                    tag = StringTable.GetString2(16545);
                    break;
                default:
                    text = "";
                    tag = "";
                    break;
                }
                // labelY moves only when a definition is added, so a skipped one leaves no gap in
                // the stack.
                if (text.Length > ResourceIds.GetInt(193187) && tag.Length > ResourceIds.GetInt(193191) && labelLayers != null)
                {
                    var definition = new netDxf.Entities.AttributeDefinition(tag);
                    definition.Text = text;
                    definition.Layer = labelLayers[i];
                    definition.Position = new netDxf.Vector3(ResourceIds.GetDouble(193195), labelY, ResourceIds.GetDouble(193203));
                    definition.Height = labelHeight;
                    // Definitions are keyed by tag, so each of the five tags appears at most once
                    // per block.
                    block.Attributes.Add(definition.Tag, definition);
                    labelY += labelHeight * ResourceIds.GetDouble(193211);
                }
            }
        }

        /// <summary>
        /// Receives one stroke of the glyph being drawn and adds it as a line to the current
        /// symbolBlock, at a configured Z.
        /// </summary>
        private void OnSymbolDrawLine(double x1, double y1, double x2, double y2)
        {
            var line = new netDxf.Entities.Line();
            // ByBlock color lets each Insert of the symbol set the color of its strokes.
            line.Color = netDxf.AciColor.ByBlock;
            line.StartPoint = new netDxf.Vector3(x1, y1, ResourceIds.GetDouble(193227));
            line.EndPoint = new netDxf.Vector3(x2, y2, ResourceIds.GetDouble(193235));
            symbolBlock.Entities.Add(line);
        }

        /// <summary>
        /// Creates the five label layers only on the first call. Later callers' names are ignored,
        /// so whichever of AddLabelBlock or AddSymbolBlocks runs first decides the names.
        /// </summary>
        private void CreateLabelLayers(string nameLayer, string heightLayer, string codeLayer, string descriptionLayer, string stationLayer)
        {
            if (labelLayers == null)
            {
                labelLayers = new netDxf.Tables.Layer[ResourceIds.GetInt(193243)];
                labelLayers[ResourceIds.GetInt(193247)] = new netDxf.Tables.Layer(nameLayer);
                document.Layers.Add(labelLayers[ResourceIds.GetInt(193251)]);
                labelLayers[ResourceIds.GetInt(193255)] = new netDxf.Tables.Layer(heightLayer);
                document.Layers.Add(labelLayers[ResourceIds.GetInt(193259)]);
                labelLayers[ResourceIds.GetInt(193263)] = new netDxf.Tables.Layer(codeLayer);
                document.Layers.Add(labelLayers[ResourceIds.GetInt(193267)]);
                labelLayers[ResourceIds.GetInt(193271)] = new netDxf.Tables.Layer(descriptionLayer);
                document.Layers.Add(labelLayers[ResourceIds.GetInt(193275)]);
                labelLayers[ResourceIds.GetInt(193279)] = new netDxf.Tables.Layer(stationLayer);
                document.Layers.Add(labelLayers[ResourceIds.GetInt(193283)]);
            }
        }

        /// <summary>
        /// Push-mode counterpart of RequestNextEntity. It converts every visible entity of every
        /// enabled source, in the same order and with the same filters, and ConvertX adds each
        /// result to the document because RequestEntityOnSave is false.
        /// </summary>
        private void AddAllEntities(bool use3D)
        {
            CadEntity entity;
            if (((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(193287)) == ResourceIds.GetInt(193291))
            {
                for (int i = ResourceIds.GetInt(193295); i < project.Drawing.Entities.Count; i += ResourceIds.GetInt(193299))
                {
                    entity = project.Drawing.Entities[i];
                    if (IsEntityVisible(entity))
                    {
                        ConvertEntity(entity, use3D);
                    }
                }
            }
            if (LicenseManager.IsFeatureFour())
            {
                for (int i = ResourceIds.GetInt(193303); i < project.Surfaces.Count; i += ResourceIds.GetInt(193315))
                {
                    var surface = (XPAD.Surfaces.TSurface)project.Surfaces[i];
                    if (!surface.IsHidden)
                    {
                        for (int k = ResourceIds.GetInt(193307); k < surface.Triangles.Count; k += ResourceIds.GetInt(193311))
                        {
                            var triangle = (XPAD.Surfaces.TSurfaceTriangle)surface.Triangles[k];
                            if (IsEntityVisible(triangle))
                            {
                                ConvertEntity(triangle, use3D);
                            }
                        }
                    }
                }
            }
            if (((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(193319)) == ResourceIds.GetInt(193323))
            {
                for (int i = ResourceIds.GetInt(193327); i < project.Survey.SurveyDrawingData.Count; i += ResourceIds.GetInt(193331))
                {
                    entity = project.Survey.SurveyDrawingData[i];
                    if (IsEntityVisible(entity))
                    {
                        ConvertEntity(entity, use3D);
                    }
                }
            }
            if (((int)project.CadConfig.CADOptions & ResourceIds.GetInt(193335)) == ResourceIds.GetInt(193339))
            {
                for (int i = ResourceIds.GetInt(193343); i < project.Survey.EMP.Count; i += ResourceIds.GetInt(193347))
                {
                    entity = project.Survey.EMP[i];
                    if (IsEntityVisible(entity))
                    {
                        ConvertEntity(entity, use3D);
                    }
                }
            }
            if (((int)project.CadConfig.CADOptions & ResourceIds.GetInt(193351)) == ResourceIds.GetInt(193355))
            {
                // Fieldbook records are converted from last to first.
                for (int i = project.Survey.Fieldbook.Count - ResourceIds.GetInt(193359); i >= ResourceIds.GetInt(193367); i -= ResourceIds.GetInt(193363))
                {
                    entity = project.Survey.Fieldbook[i];
                    if (IsEntityVisible(entity))
                    {
                        ConvertEntity(entity, use3D);
                    }
                }
            }
            if (((int)project.CadConfig.CADOptions & ResourceIds.GetInt(193371)) == ResourceIds.GetInt(193375))
            {
                for (int i = ResourceIds.GetInt(193379); i < project.Survey.DatumPoints.Count; i += ResourceIds.GetInt(193383))
                {
                    entity = project.Survey.DatumPoints[i];
                    if (IsEntityVisible(entity))
                    {
                        ConvertEntity(entity, use3D);
                    }
                }
            }
            // The topo-point filter reads its mask and values from different resource ids than
            // CountEntities and RequestNextEntity do, so the three places have to be kept in
            // agreement by hand.
            if (((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(193387)) == ResourceIds.GetInt(193391))
            {
                bool allPointTypes = ((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(193395)) == ResourceIds.GetInt(193399);
                for (int i = project.Survey.TopoPoints.Count - ResourceIds.GetInt(193403); i >= ResourceIds.GetInt(193423); i -= ResourceIds.GetInt(193419))
                {
                    bool include;
                    if (!allPointTypes)
                    {
                        // Same 1-or-0 comparison as in CountEntities: a point passes when its
                        // PointType test result equals a configured value.
                        include = ((int)((XPAD.Survey.TTopoPoint)project.Survey.TopoPoints[i]).PointType == ResourceIds.GetInt(193407) ? 1 : 0) == ResourceIds.GetInt(193411);
                    }
                    else
                    {
                        include = (byte)ResourceIds.GetInt(193415) != 0;
                    }
                    if (include)
                    {
                        entity = project.Survey.TopoPoints[i];
                        if (IsEntityVisible(entity))
                        {
                            ConvertEntity(entity, use3D);
                        }
                    }
                }
            }
            if (((int)project.CadConfig.CADOptions & ResourceIds.GetInt(193427)) == ResourceIds.GetInt(193431))
            {
                for (int i = ResourceIds.GetInt(193435); i < project.Survey.Parcels.Count; i += ResourceIds.GetInt(193439))
                {
                    entity = project.Survey.Parcels[i];
                    if (IsEntityVisible(entity))
                    {
                        ConvertEntity(entity, use3D);
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches on EntityType() against configured type codes and casts to the matching
        /// class. An unknown type returns null and adds nothing.
        /// </summary>
        private netDxf.Entities.EntityObject[] ConvertEntity(CadEntity entity, bool use3D)
        {
            if (entity.EntityType() == ResourceIds.GetInt(193443))
            {
                return ConvertLine((CadLine)entity, use3D);
            }
            if (entity.EntityType() == ResourceIds.GetInt(193447))
            {
                return ConvertArc((CadArc)entity, use3D);
            }
            if (entity.EntityType() == ResourceIds.GetInt(193451))
            {
                return ConvertCircle((CircleEntity)entity, use3D);
            }
            if (entity.EntityType() == ResourceIds.GetInt(193455))
            {
                return ConvertPoint((PointEntity)entity, use3D);
            }
            if (entity.EntityType() == ResourceIds.GetInt(193459))
            {
                return ConvertPolyline((PolylineEntity)entity, use3D);
            }
            if (entity.EntityType() == ResourceIds.GetInt(193463))
            {
                return ConvertText((TextEntity)entity, use3D, null);
            }
            if (entity.EntityType() == ResourceIds.GetInt(193467))
            {
                return ConvertTopoPoint((XPAD.Survey.TTopoPoint)entity, use3D);
            }
            if (entity.EntityType() == ResourceIds.GetInt(193471))
            {
                // A ParcelLine goes to ConvertParcel, which passes it on to ConvertPolyline for
                // its outline.
                return ConvertParcel((XPAD.Survey.ParcelLine)entity, use3D);
            }
            if (entity.EntityType() == ResourceIds.GetInt(193475))
            {
                return ConvertTriangle((XPAD.Surfaces.TSurfaceTriangle)entity, use3D);
            }
            if (entity.EntityType() == ResourceIds.GetInt(193479))
            {
                return ConvertGpsDistDist((XPAD.FieldbookMeasureGPSDistDist)entity, use3D);
            }
            if (entity.EntityType() == ResourceIds.GetInt(193483))
            {
                return ConvertGpsAlignOffset((XPAD.FieldbookMeasureGPSAlignOffset)entity, use3D);
            }
            if (entity.EntityType() == ResourceIds.GetInt(193487))
            {
                return ConvertGpsMeasure((XPAD.FieldbookMeasureGPS)entity, use3D);
            }
            if (entity.EntityType() == ResourceIds.GetInt(193491))
            {
                return ConvertTpsMeasure((XPAD.FieldbookMeasureTPS)entity, use3D);
            }
            return null;
        }

        /// <summary>
        /// The common converter pattern: GetEntityStyle finds the DXF layer, line type and color,
        /// and each is set only when it was found or is not ByLayer. The entity is added to the
        /// document in push mode, and the result is returned in a one-slot array.
        /// </summary>
        private netDxf.Entities.EntityObject[] ConvertLine(CadLine source, bool use3D)
        {
            netDxf.Tables.Layer layer;
            netDxf.Tables.LineType lineType;
            netDxf.AciColor color;
            GetEntityStyle(source, out layer, out lineType, out color);
            var line = new netDxf.Entities.Line();
            if (layer != null)
            {
                line.Layer = layer;
            }
            if (lineType != null)
            {
                line.LineType = lineType;
            }
            // Leaving color unset keeps the library's ByLayer default, so the entity follows its
            // layer's color.
            if (color != netDxf.AciColor.ByLayer)
            {
                line.Color = color;
            }
            line.StartPoint = ToVector3(use3D, source.Start);
            line.EndPoint = ToVector3(use3D, source.End);
            // In pull mode the object is only returned; the document receives it through
            // RequestNextEntity.
            if (!document.RequestEntityOnSave)
            {
                document.AddEntity(line);
            }
            var entities = new netDxf.Entities.EntityObject[ResourceIds.GetInt(193495)];
            entities[ResourceIds.GetInt(193499)] = line;
            return entities;
        }

        /// <summary>
        /// Converts an arc; the center goes through ToVector3, the radius through ConvertDistance,
        /// and the angles from radians to degrees.
        /// </summary>
        private netDxf.Entities.EntityObject[] ConvertArc(CadArc source, bool use3D)
        {
            netDxf.Tables.Layer layer;
            netDxf.Tables.LineType lineType;
            netDxf.AciColor color;
            GetEntityStyle(source, out layer, out lineType, out color);
            var arc = new netDxf.Entities.Arc();
            if (layer != null)
            {
                arc.Layer = layer;
            }
            if (lineType != null)
            {
                arc.LineType = lineType;
            }
            if (color != netDxf.AciColor.ByLayer)
            {
                arc.Color = color;
            }
            arc.Center = ToVector3(use3D, source.Center);
            arc.Radius = ConvertDistance(source.Radius);
            // DXF arcs run counterclockwise from start angle to end angle, so a clockwise arc
            // swaps its ends. A clockwise arc from 90° down to 0° becomes a DXF arc from 0° to
            // 90°, which covers the same quarter circle.
            if (source.Clockwise)
            {
                arc.StartAngle = MIRITIA.Core.Maths.RadiansToDegrees(source.EndAngle);
                arc.EndAngle = MIRITIA.Core.Maths.RadiansToDegrees(source.StartAngle);
            }
            else
            {
                arc.StartAngle = MIRITIA.Core.Maths.RadiansToDegrees(source.StartAngle);
                arc.EndAngle = MIRITIA.Core.Maths.RadiansToDegrees(source.EndAngle);
            }
            if (!document.RequestEntityOnSave)
            {
                document.AddEntity(arc);
            }
            var entities = new netDxf.Entities.EntityObject[ResourceIds.GetInt(193503)];
            entities[ResourceIds.GetInt(193507)] = arc;
            return entities;
        }

        /// <summary>
        /// Converts a circle the same way, with its center through ToVector3 and its radius through
        /// ConvertDistance.
        /// </summary>
        private netDxf.Entities.EntityObject[] ConvertCircle(CircleEntity source, bool use3D)
        {
            netDxf.Tables.Layer layer;
            netDxf.Tables.LineType lineType;
            netDxf.AciColor color;
            GetEntityStyle(source, out layer, out lineType, out color);
            var circle = new netDxf.Entities.Circle();
            if (layer != null)
            {
                circle.Layer = layer;
            }
            if (lineType != null)
            {
                circle.LineType = lineType;
            }
            if (color != netDxf.AciColor.ByLayer)
            {
                circle.Color = color;
            }
            circle.Center = ToVector3(use3D, source.Center);
            circle.Radius = ConvertDistance(source.Radius);
            if (!document.RequestEntityOnSave)
            {
                document.AddEntity(circle);
            }
            var entities = new netDxf.Entities.EntityObject[ResourceIds.GetInt(193511)];
            entities[ResourceIds.GetInt(193515)] = circle;
            return entities;
        }

        /// <summary>
        /// In 3D mode a Polyline is built and bulged segments are expanded into vertices; in 2D an
        /// LwPolyline keeps each bulge on the vertex where its segment starts.
        /// </summary>
        private netDxf.Entities.EntityObject[] ConvertPolyline(PolylineEntity source, bool use3D)
        {
            if (use3D)
            {
                netDxf.Tables.Layer layer;
                netDxf.Tables.LineType lineType;
                netDxf.AciColor color;
                GetEntityStyle(source, out layer, out lineType, out color);
                var polyline = new netDxf.Entities.Polyline();
                if (layer != null)
                {
                    polyline.Layer = layer;
                }
                if (lineType != null)
                {
                    polyline.LineType = lineType;
                }
                if (color != netDxf.AciColor.ByLayer)
                {
                    polyline.Color = color;
                }
                polyline.IsClosed = source.IsClosed;
                PointRecord previous = null;
                for (int i = ResourceIds.GetInt(193519); i < source.Vertices.Count; i += ResourceIds.GetInt(193531))
                {
                    PointRecord current = source.Vertices[i];
                    // A vertex's Distance holds the bulge of the segment that leaves it, so the
                    // arc test looks at the previous vertex. The first vertex, with no previous
                    // one, is added plain.
                    if (previous != null && previous.Distance != ResourceIds.GetDouble(193523))
                    {
                        // AddArcVertices appends the sampled arc points and finishes with the
                        // current vertex, so the current vertex is not added again here.
                        AddArcVertices(polyline, previous, current, use3D);
                    }
                    else
                    {
                        var vertex = new netDxf.Entities.PolylineVertex();
                        vertex.Location = ToVector3(use3D, current.Location);
                        polyline.Vertexes.Add(vertex);
                    }
                    previous = current;
                }
                // When the first and last vertices lie within a configured tolerance, the last one
                // is dropped and IsClosed is set from a configured value. The shape then closes
                // through the flag rather than through a repeated point.
                if (polyline.Vertexes.Count > ResourceIds.GetInt(193535))
                {
                    netDxf.Vector3 first = polyline.Vertexes[ResourceIds.GetInt(193539)].Location;
                    if (MIRITIA.Core.Maths.Distance3D(first.X, polyline.Vertexes[ResourceIds.GetInt(193543)].Location.Y, polyline.Vertexes[ResourceIds.GetInt(193547)].Location.Z, polyline.Vertexes[polyline.Vertexes.Count - ResourceIds.GetInt(193551)].Location.X, polyline.Vertexes[polyline.Vertexes.Count - ResourceIds.GetInt(193555)].Location.Y, polyline.Vertexes[polyline.Vertexes.Count - ResourceIds.GetInt(193559)].Location.Z) <= ResourceIds.GetDouble(193563))
                    {
                        polyline.Vertexes.RemoveAt(polyline.Vertexes.Count - ResourceIds.GetInt(193571));
                        polyline.IsClosed = ResourceIds.GetInt(193575) != 0;
                    }
                }
                if (!document.RequestEntityOnSave)
                {
                    document.AddEntity(polyline);
                }
                var polylineEntities = new netDxf.Entities.EntityObject[ResourceIds.GetInt(193579)];
                polylineEntities[ResourceIds.GetInt(193583)] = polyline;
                return polylineEntities;
            }
            // 2D path: an LwPolyline keeps arcs as bulges instead of sampled points, and Z is
            // dropped by ToVector2.
            netDxf.Tables.Layer lwLayer;
            netDxf.Tables.LineType lwLineType;
            netDxf.AciColor lwColor;
            GetEntityStyle(source, out lwLayer, out lwLineType, out lwColor);
            var lwPolyline = new netDxf.Entities.LwPolyline();
            if (lwLayer != null)
            {
                lwPolyline.Layer = lwLayer;
            }
            if (lwLineType != null)
            {
                lwPolyline.LineType = lwLineType;
            }
            if (lwColor != netDxf.AciColor.ByLayer)
            {
                lwPolyline.Color = lwColor;
            }
            lwPolyline.IsClosed = source.IsClosed;
            PointRecord lwPrevious = null;
            for (int i = ResourceIds.GetInt(193587); i < source.Vertices.Count; i += ResourceIds.GetInt(193599))
            {
                PointRecord current = source.Vertices[i];
                var vertex = new netDxf.Entities.LwPolylineVertex();
                vertex.Location = ToVector2(current.Location);
                // Only a nonzero Distance is copied, so straight segments keep the vertex's
                // default bulge.
                if (current.Distance != ResourceIds.GetDouble(193591))
                {
                    vertex.Bulge = current.Distance;
                }
                lwPolyline.Vertexes.Add(vertex);
                lwPrevious = current;
            }
            // Same closing check as the 3D path, measured in XY only.
            if (lwPolyline.Vertexes.Count > ResourceIds.GetInt(193603))
            {
                netDxf.Vector2 first = lwPolyline.Vertexes[ResourceIds.GetInt(193607)].Location;
                if (MIRITIA.Core.Maths.Distance2D(first.X, lwPolyline.Vertexes[ResourceIds.GetInt(193611)].Location.Y, lwPolyline.Vertexes[lwPolyline.Vertexes.Count - ResourceIds.GetInt(193615)].Location.X, lwPolyline.Vertexes[lwPolyline.Vertexes.Count - ResourceIds.GetInt(193619)].Location.Y) <= ResourceIds.GetDouble(193623))
                {
                    lwPolyline.Vertexes.RemoveAt(lwPolyline.Vertexes.Count - ResourceIds.GetInt(193631));
                    lwPolyline.IsClosed = ResourceIds.GetInt(193635) != 0;
                }
            }
            if (!document.RequestEntityOnSave)
            {
                document.AddEntity(lwPolyline);
            }
            var lwEntities = new netDxf.Entities.EntityObject[ResourceIds.GetInt(193639)];
            lwEntities[ResourceIds.GetInt(193643)] = lwPolyline;
            return lwEntities;
        }

        /// <summary>
        /// Counts the objects that a polyline yields for CountEntities. It walks the vertices like
        /// the 3D path of ConvertPolyline, with one count for a plain vertex or CountArcSegments
        /// for a bulged segment, plus a configured base.
        /// </summary>
        private int CountPolylineEntities(PolylineEntity source)
        {
            int count = ResourceIds.GetInt(193715);
            PointRecord previous = null;
            for (int i = ResourceIds.GetInt(193719); i < source.Vertices.Count; i += ResourceIds.GetInt(193735))
            {
                PointRecord current = source.Vertices[i];
                if (previous != null && previous.Distance != ResourceIds.GetDouble(193723))
                {
                    count += CountArcSegments(previous, current);
                }
                else
                {
                    count += ResourceIds.GetInt(193731);
                }
                previous = current;
            }
            return ResourceIds.GetInt(193739) + count;
        }

        /// <summary>
        /// Counts the steps needed to walk a bulged segment from one vertex to the next. It returns
        /// the starting count when there is no bulge, when BulgeToArc fails, or when the radius is
        /// not above a configured minimum.
        /// </summary>
        private int CountArcSegments(PointRecord from, PointRecord to)
        {
            int count = ResourceIds.GetInt(193743);
            bool clockwise;
            MIRITIA.Core.XYZPoint center = default(MIRITIA.Core.XYZPoint);
            if (from.Distance != ResourceIds.GetDouble(193747))
            {
                double radius;
                double startAngle;
                double endAngle;
                if (MIRITIA.Core.Maths.BulgeToArc(from.Location.X, from.Location.Y, to.Location.X, to.Location.Y, from.Distance, out center.X, out center.Y, out radius, out startAngle, out endAngle, out clockwise) && radius > ResourceIds.GetDouble(193755))
                {
                    double arcLength = MIRITIA.Core.Maths.CalcArcLength(startAngle, endAngle, radius, clockwise);
                    // The step angle is the arc cosine of (radius minus a configured value) over
                    // radius, times a factor, so larger radii give smaller steps.
                    double step = System.Math.Acos((radius - ResourceIds.GetDouble(193763)) / radius) * ResourceIds.GetDouble(193771);
                    // When that quotient falls outside −1..1, for example a very small radius,
                    // Acos gives NaN. The step is then the swept angle, arcLength / radius,
                    // divided by a configured number.
                    if (double.IsNaN(step))
                    {
                        step = arcLength / radius / ResourceIds.GetDouble(193779);
                    }
                    if (clockwise)
                    {
                        step = -step;
                    }
                    // The angles are made consistent with the direction before stepping, so the
                    // end tests below compare in the right sense.
                    MIRITIA.Core.Maths.CorrectArcAngles(clockwise, ref startAngle, ref endAngle);
                    double angle = startAngle;
                    bool done = (byte)ResourceIds.GetInt(193787) != 0;
                    // Each pass either moves one step or, if that step would reach or pass
                    // endAngle, snaps to endAngle and stops. With a step of 0.5 over a
                    // counterclockwise span from 0 to 1.2, the angle goes 0.5, 1.0 and then 1.2,
                    // so count grows on three passes.
                    do
                    {
                        if ((clockwise && angle + step <= endAngle) || (!clockwise && angle + step >= endAngle))
                        {
                            angle = endAngle;
                            done = (byte)ResourceIds.GetInt(193791) != 0;
                        }
                        else
                        {
                            angle += step;
                        }
                        count += ResourceIds.GetInt(193795);
                    } while (!done);
                }
            }
            return count;
        }

        /// <summary>
        /// Converts a plain point, styled by GetEntityStyle and placed by ToVector3.
        /// </summary>
        private netDxf.Entities.EntityObject[] ConvertPoint(PointEntity source, bool use3D)
        {
            netDxf.Tables.Layer layer;
            netDxf.Tables.LineType lineType;
            netDxf.AciColor color;
            GetEntityStyle(source, out layer, out lineType, out color);
            var point = new netDxf.Entities.Point();
            if (layer != null)
            {
                point.Layer = layer;
            }
            if (lineType != null)
            {
                point.LineType = lineType;
            }
            if (color != netDxf.AciColor.ByLayer)
            {
                point.Color = color;
            }
            point.Location = ToVector3(use3D, source.Location);
            if (!document.RequestEntityOnSave)
            {
                document.AddEntity(point);
            }
            var entities = new netDxf.Entities.EntityObject[ResourceIds.GetInt(193799)];
            entities[ResourceIds.GetInt(193803)] = point;
            return entities;
        }

        /// <summary>
        /// Converts a text entity. overrideLayer, when given, replaces whatever layer
        /// GetEntityStyle found; ConvertTopoPoint uses it to put point labels on the label layers.
        /// </summary>
        private netDxf.Entities.EntityObject[] ConvertText(TextEntity source, bool use3D, netDxf.Tables.Layer overrideLayer)
        {
            netDxf.Tables.Layer layer;
            netDxf.Tables.LineType lineType;
            netDxf.AciColor color;
            GetEntityStyle(source, out layer, out lineType, out color);
            var text = new netDxf.Entities.Text();
            if (layer != null)
            {
                text.Layer = layer;
            }
            if (lineType != null)
            {
                text.LineType = lineType;
            }
            if (color != netDxf.AciColor.ByLayer)
            {
                text.Color = color;
            }
            if (overrideLayer != null)
            {
                text.Layer = overrideLayer;
            }
            string value = source.Text;
            // Two configured substrings are each replaced with a third before the value is stored.
            // The same replacement is applied to point descriptions in ConvertTopoPoint.
            value = value.Replace(StringTable.GetString2(16516), StringTable.GetString2(435));
            value = value.Replace(StringTable.GetString2(16521), StringTable.GetString2(435));
            text.Value = value;
            text.Position = ToVector3(use3D, source.Location);
            // Height is a distance and goes through ConvertDistance, while WidthFactor is a ratio
            // and is copied as is.
            text.Height = ConvertDistance(source.Height);
            text.WidthFactor = source.WidthFactor;
            text.Rotation = MIRITIA.Core.Maths.RadiansToDegrees(source.Rotation);
            if (!document.RequestEntityOnSave)
            {
                document.AddEntity(text);
            }
            var entities = new netDxf.Entities.EntityObject[ResourceIds.GetInt(193807)];
            entities[ResourceIds.GetInt(193811)] = text;
            return entities;
        }

        /// <summary>
        /// Converts a topo point that has coordinates and is not deleted; other points give null.
        /// With label attributes on and labelBlock present it returns one Insert whose attributes
        /// carry the labels. Otherwise it returns a symbol Insert or a Point, plus separate text
        /// labels on the label layers.
        /// </summary>
        private netDxf.Entities.EntityObject[] ConvertTopoPoint(XPAD.Survey.TTopoPoint source, bool use3D)
        {
            if (source.XYZData)
            {
                if (!source.Deleted)
                {
                    netDxf.Tables.Layer layer;
                    netDxf.Tables.LineType lineType;
                    netDxf.AciColor color;
                    GetEntityStyle(source, out layer, out lineType, out color);
                    netDxf.Blocks.Block symbol = null;
                    netDxf.Entities.Insert symbolInsert = null;
                    // A symbol is looked up only for codes above a configured value. A missing
                    // glyph or block, for example when symbol blocks were not built, leaves
                    // symbolInsert null.
                    if (source.PointSymbol > ResourceIds.GetInt(193815))
                    {
                        MIRITIA.Cad.TCADChar symbolChar = symbolFont.GetChar((int)source.PointSymbol);
                        if (symbolChar != null)
                        {
                            // Blocks are found by the same trimmed glyph name that AddSymbolBlocks
                            // gave them.
                            document.Blocks.TryGetValue(symbolChar.Name.Trim(), out symbol);
                            if (symbol != null)
                            {
                                symbolInsert = new netDxf.Entities.Insert(symbol);
                                if (layer != null)
                                {
                                    symbolInsert.Layer = layer;
                                }
                                if (lineType != null)
                                {
                                    symbolInsert.LineType = lineType;
                                }
                                if (color != netDxf.AciColor.ByLayer)
                                {
                                    symbolInsert.Color = color;
                                }
                            }
                        }
                    }
                    if (((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(193819)) == ResourceIds.GetInt(193823) && labelBlock != null)
                    {
                        netDxf.Entities.Insert insert;
                        // A symbol insert found above is reused as the labelled insert, so its
                        // attributes come from the symbol block; labelBlock is used only when
                        // there is no symbol.
                        if (symbolInsert != null)
                        {
                            insert = symbolInsert;
                        }
                        else
                        {
                            insert = new netDxf.Entities.Insert(labelBlock);
                        }
                        if (layer != null)
                        {
                            insert.Layer = layer;
                        }
                        if (lineType != null)
                        {
                            insert.LineType = lineType;
                        }
                        if (color != netDxf.AciColor.ByLayer)
                        {
                            insert.Color = color;
                        }
                        insert.Position = ToVector3(use3D, source.PointPosition);
                        // A uniform scale is set only when SymbolSize differs from a configured
                        // default.
                        if (source.SymbolSize != ResourceIds.GetSingle(193827))
                        {
                            insert.Scale = new netDxf.Vector3((double)source.SymbolSize, (double)source.SymbolSize, (double)source.SymbolSize);
                        }
                        AttachPointLink(insert, source.PointName);
                        // Labels start above the point's Y by PointLabelHeight times a configured
                        // factor, and every attribute index moves the next one up, even when its
                        // value stays empty.
                        double labelY = source.PointPosition.Y + project.CadConfig.PointLabelHeight * ResourceIds.GetDouble(193831);
                        for (int i = ResourceIds.GetInt(193839); i < ResourceIds.GetInt(193871); i += ResourceIds.GetInt(193867))
                        {
                            // Attributes are read by position, so the insert's block must carry
                            // its attribute definitions in loop order.
                            var attribute = insert.Attributes[i];
                            attribute.Layer = labelLayers[i];
                            attribute.Position = ToVector3(use3D, new MIRITIA.Core.XYZPoint(source.PointPosition.X, labelY, source.PointPosition.Z.Value, source.PointPosition.Z.IsValue));
                            attribute.Height = ConvertDistance(project.CadConfig.PointLabelHeight);
                            // Index 0 receives the point name; the other indices are compared with
                            // configured values for height, code, description and station.
                            if (i == 0)
                            {
                                attribute.Value = source.PointName;
                            }
                            else if (i == ResourceIds.GetInt(193843))
                            {
                                // The height attribute is filled only when the point has a Z
                                // value, and it is formatted by project.LineStore.
                                if (source.PointPosition.Z.IsValue)
                                {
                                    attribute.Value = project.LineStore.FormatHeight(source.PointPosition.Z.Value);
                                }
                            }
                            else if (i == ResourceIds.GetInt(193847))
                            {
                                attribute.Value = source.PointCode.Trim();
                            }
                            else if (i == ResourceIds.GetInt(193851))
                            {
                                string description = source.PointDesc.Trim();
                                description = description.Replace(StringTable.GetString2(16516), StringTable.GetString2(435));
                                description = description.Replace(StringTable.GetString2(16521), StringTable.GetString2(435));
                                attribute.Value = description;
                            }
                            else if (i == ResourceIds.GetInt(193855))
                            {
                                attribute.Value = source.ReferenceStation;
                            }
                            labelY += project.CadConfig.PointLabelHeight * ResourceIds.GetDouble(193859);
                        }
                        if (!document.RequestEntityOnSave)
                        {
                            document.AddEntity(insert);
                        }
                        var insertEntities = new netDxf.Entities.EntityObject[ResourceIds.GetInt(193875)];
                        insertEntities[ResourceIds.GetInt(193879)] = insert;
                        return insertEntities;
                    }
                    // Fallback without attribute labels: one slot holds the symbol insert or the
                    // point, and the remaining slots hold separate text labels, each left null
                    // when its data is missing.
                    var entities = new netDxf.Entities.EntityObject[ResourceIds.GetInt(193883)];
                    if (symbolInsert != null)
                    {
                        symbolInsert.Position = ToVector3(use3D, source.PointPosition);
                        AttachPointLink(symbolInsert, source.PointName);
                        if (!document.RequestEntityOnSave)
                        {
                            document.AddEntity(symbolInsert);
                        }
                        entities[ResourceIds.GetInt(193887)] = symbolInsert;
                    }
                    else
                    {
                        var point = new netDxf.Entities.Point();
                        if (layer != null)
                        {
                            point.Layer = layer;
                        }
                        if (lineType != null)
                        {
                            point.LineType = lineType;
                        }
                        if (color != netDxf.AciColor.ByLayer)
                        {
                            point.Color = color;
                        }
                        point.Location = ToVector3(use3D, source.PointPosition);
                        AttachPointLink(point, source.PointName);
                        if (!document.RequestEntityOnSave)
                        {
                            document.AddEntity(point);
                        }
                        entities[ResourceIds.GetInt(193891)] = point;
                    }
                    // One TextEntity is reused for every label. ConvertText reads its values at
                    // the time of the call into a new Text, so changing it afterwards does not
                    // alter labels already made.
                    var label = new TextEntity();
                    label.Rotation = ResourceIds.GetDouble(193895);
                    label.LineTypeScale2 = ResourceIds.GetSingle(193903);
                    label.WidthFactor = ResourceIds.GetDouble(193907);
                    label.Height = project.CadConfig.PointLabelHeight;
                    label.Location.X = source.PointPosition.X;
                    // Each label is raised above the point by its own configured multiple of the
                    // label height.
                    label.Location.Y = source.PointPosition.Y + label.Height * ResourceIds.GetDouble(193915);
                    label.Location.Z = source.PointPosition.Z;
                    label.Text = source.PointName;
                    entities[ResourceIds.GetInt(193923)] = ConvertText(label, use3D, labelLayers[ResourceIds.GetInt(193927)])[ResourceIds.GetInt(193931)];
                    // The height label is made only when the point has a Z value.
                    if (source.PointPosition.Z.IsValue)
                    {
                        label.Location.X = source.PointPosition.X;
                        label.Location.Y = source.PointPosition.Y + label.Height * ResourceIds.GetDouble(193935);
                        label.Location.Z = source.PointPosition.Z;
                        label.Text = project.LineStore.FormatHeight(source.PointPosition.Z.Value);
                        entities[ResourceIds.GetInt(193943)] = ConvertText(label, use3D, labelLayers[ResourceIds.GetInt(193947)])[ResourceIds.GetInt(193951)];
                    }
                    // Code and description labels are made only when their strings are longer than
                    // a configured length.
                    if (source.PointCode.Length > ResourceIds.GetInt(193955))
                    {
                        label.Location.X = source.PointPosition.X;
                        label.Location.Y = source.PointPosition.Y + label.Height * ResourceIds.GetDouble(193959);
                        label.Location.Z = source.PointPosition.Z;
                        label.Text = source.PointCode;
                        entities[ResourceIds.GetInt(193967)] = ConvertText(label, use3D, labelLayers[ResourceIds.GetInt(193971)])[ResourceIds.GetInt(193975)];
                    }
                    if (source.PointDesc.Length > ResourceIds.GetInt(193979))
                    {
                        label.Location.X = source.PointPosition.X;
                        label.Location.Y = source.PointPosition.Y + label.Height * ResourceIds.GetDouble(193983);
                        label.Location.Z = source.PointPosition.Z;
                        string description = source.PointDesc.Trim();
                        description = description.Replace(StringTable.GetString2(16516), StringTable.GetString2(435));
                        description = description.Replace(StringTable.GetString2(16521), StringTable.GetString2(435));
                        label.Text = description;
                        entities[ResourceIds.GetInt(193991)] = ConvertText(label, use3D, labelLayers[ResourceIds.GetInt(193995)])[ResourceIds.GetInt(193999)];
                    }
                    return entities;
                }
            }
            return null;
        }

        /// <summary>
        /// When the option is set and a file named after the point exists in the project's files
        /// folder, the entity gets XData under appRegistry. Its record text begins with the output
        /// file's base name, the same stem that CopyAttachedFiles uses for the folder it copies
        /// into.
        /// </summary>
        private void AttachPointLink(netDxf.Entities.EntityObject entity, string pointName)
        {
            if (((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(194003)) == ResourceIds.GetInt(194007))
            {
                string folder = Path.Combine(Path.GetDirectoryName(project.Name), Path.GetFileNameWithoutExtension(project.Name) + CommandLineInvoker.FilesFolderSuffix);
                string linkedFile = Path.Combine(folder, pointName + StringTable.GetString2(5664));
                if (File.Exists(linkedFile))
                {
                    var xdata = new netDxf.XData(appRegistry);
                    // The record text is the output stem, a configured separator, the point name
                    // with one character replaced, and a configured extension.
                    xdata.XDataRecord.Add(new netDxf.XDataRecord(ResourceIds.GetInt(194011), Path.GetFileNameWithoutExtension(fileName) + StringTable.GetString2(16646) + pointName.Replace((char)ResourceIds.GetInt(194015), (char)ResourceIds.GetInt(194019)) + StringTable.GetString2(5664)));
                    entity.XData = new Dictionary<string, netDxf.XData>()
                    {
                        { xdata.ApplicationRegistry.Name, xdata }
                    };
                }
            }
        }

        /// <summary>
        /// Converts a parcel into its outline polyline and, when AreaReal has a value, a name label
        /// at PointBarycenter; otherwise the second slot is null.
        /// </summary>
        private netDxf.Entities.EntityObject[] ConvertParcel(XPAD.Survey.ParcelLine source, bool use3D)
        {
            var entities = new netDxf.Entities.EntityObject[ResourceIds.GetInt(194023)];
            // ColorIndex is changed for the duration of the conversion and restored at the end.
            // GetEntityStyle inside ConvertPolyline reads the changed value, and the label copies
            // it.
            short originalColor = source.ColorIndex;
            if (source.ColorLinetype.Length >= ResourceIds.GetInt(194027))
            {
                // A configured character at a configured position of ColorLinetype selects one of
                // two configured color indices; any other character keeps the parcel's own color.
                if (source.ColorLinetype[ResourceIds.GetInt(194031)] == ResourceIds.GetInt(194035))
                {
                    source.ColorIndex = (short)ResourceIds.GetInt(194039);
                }
                else if (source.ColorLinetype[ResourceIds.GetInt(194043)] == ResourceIds.GetInt(194047))
                {
                    source.ColorIndex = (short)ResourceIds.GetInt(194051);
                }
            }
            entities[ResourceIds.GetInt(194055)] = ConvertPolyline(source, use3D)[ResourceIds.GetInt(194059)];
            if (source.AreaReal.IsValue)
            {
                var label = new TextEntity();
                label.Rotation = ResourceIds.GetDouble(194063);
                label.ColorIndex = source.ColorIndex;
                // Unlike point labels, the parcel label uses a configured fixed height and width
                // factor instead of the project's label height.
                label.Height = ResourceIds.GetDouble(194071);
                label.LayerIndex = source.LayerIndex;
                label.LineTypeIndex = source.LineTypeIndex;
                label.LineTypeScale2 = source.LineTypeScale2;
                label.Location = source.PointBarycenter;
                label.WidthFactor = ResourceIds.GetDouble(194079);
                label.Text = source.ParcelName;
                entities[ResourceIds.GetInt(194087)] = ConvertText(label, use3D, null)[ResourceIds.GetInt(194091)];
            }
            else
            {
                entities[ResourceIds.GetInt(194095)] = null;
            }
            source.ColorIndex = originalColor;
            return entities;
        }

        /// <summary>
        /// Converts a surface triangle or quad into a 3D face.
        /// </summary>
        private netDxf.Entities.EntityObject[] ConvertTriangle(XPAD.Surfaces.TSurfaceTriangle source, bool use3D)
        {
            netDxf.Tables.Layer layer;
            netDxf.Tables.LineType lineType;
            netDxf.AciColor color;
            GetEntityStyle(source, out layer, out lineType, out color);
            var face = new netDxf.Entities.Face3d();
            if (layer != null)
            {
                face.Layer = layer;
            }
            if (lineType != null)
            {
                face.LineType = lineType;
            }
            if (color != netDxf.AciColor.ByLayer)
            {
                face.Color = color;
            }
            face.FirstVertex = ToVector3(use3D, source.Point1);
            face.SecondVertex = ToVector3(use3D, source.Point2);
            face.ThirdVertex = ToVector3(use3D, source.Point3);
            // A triangle repeats its first corner as the fourth vertex, because a DXF face always
            // carries four corners.
            if (source.UsePoint4)
            {
                face.FourthVertex = ToVector3(use3D, source.Point4);
            }
            else
            {
                face.FourthVertex = ToVector3(use3D, source.Point1);
            }
            if (!document.RequestEntityOnSave)
            {
                document.AddEntity(face);
            }
            var entities = new netDxf.Entities.EntityObject[ResourceIds.GetInt(194099)];
            entities[ResourceIds.GetInt(194103)] = face;
            return entities;
        }

        /// <summary>
        /// Draws one line from BasePos to PointPos for a GPS measurement. State must pass two
        /// separate mask tests and the record must not be deleted; otherwise it returns null.
        /// </summary>
        private netDxf.Entities.EntityObject[] ConvertGpsMeasure(XPAD.FieldbookMeasureGPS source, bool use3D)
        {
            if (((int)source.State & ResourceIds.GetInt(194107)) == ResourceIds.GetInt(194111))
            {
                if (((int)source.State & ResourceIds.GetInt(194115)) == ResourceIds.GetInt(194119))
                {
                    if (!source.Deleted)
                    {
                        netDxf.Tables.Layer layer;
                        netDxf.Tables.LineType lineType;
                        netDxf.AciColor color;
                        GetEntityStyle(source, out layer, out lineType, out color);
                        var line = new netDxf.Entities.Line();
                        if (layer != null)
                        {
                            line.Layer = layer;
                        }
                        if (lineType != null)
                        {
                            line.LineType = lineType;
                        }
                        if (color != netDxf.AciColor.ByLayer)
                        {
                            line.Color = color;
                        }
                        line.StartPoint = ToVector3(use3D, source.BasePos);
                        line.EndPoint = ToVector3(use3D, source.PointPos);
                        if (!document.RequestEntityOnSave)
                        {
                            document.AddEntity(line);
                        }
                        var entities = new netDxf.Entities.EntityObject[ResourceIds.GetInt(194123)];
                        entities[ResourceIds.GetInt(194127)] = line;
                        return entities;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Draws two lines from Point1Pos and Point2Pos to the measured PointPos, under the same
        /// two State tests and deletion check as ConvertGpsMeasure.
        /// </summary>
        private netDxf.Entities.EntityObject[] ConvertGpsDistDist(XPAD.FieldbookMeasureGPSDistDist source, bool use3D)
        {
            if (((int)source.State & ResourceIds.GetInt(194131)) == ResourceIds.GetInt(194135))
            {
                if (((int)source.State & ResourceIds.GetInt(194139)) == ResourceIds.GetInt(194143))
                {
                    if (!source.Deleted)
                    {
                        var entities = new netDxf.Entities.EntityObject[ResourceIds.GetInt(194147)];
                        netDxf.Tables.Layer layer;
                        netDxf.Tables.LineType lineType;
                        netDxf.AciColor color;
                        GetEntityStyle(source, out layer, out lineType, out color);
                        var line = new netDxf.Entities.Line();
                        if (layer != null)
                        {
                            line.Layer = layer;
                        }
                        if (lineType != null)
                        {
                            line.LineType = lineType;
                        }
                        if (color != netDxf.AciColor.ByLayer)
                        {
                            line.Color = color;
                        }
                        line.StartPoint = ToVector3(use3D, source.Point1Pos);
                        line.EndPoint = ToVector3(use3D, source.PointPos);
                        if (!document.RequestEntityOnSave)
                        {
                            document.AddEntity(line);
                        }
                        entities[ResourceIds.GetInt(194151)] = line;
                        line = new netDxf.Entities.Line();
                        if (layer != null)
                        {
                            line.Layer = layer;
                        }
                        if (lineType != null)
                        {
                            line.LineType = lineType;
                        }
                        if (color != netDxf.AciColor.ByLayer)
                        {
                            line.Color = color;
                        }
                        line.StartPoint = ToVector3(use3D, source.Point2Pos);
                        line.EndPoint = ToVector3(use3D, source.PointPos);
                        if (!document.RequestEntityOnSave)
                        {
                            document.AddEntity(line);
                        }
                        entities[ResourceIds.GetInt(194155)] = line;
                        return entities;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Draws three lines: the Point1–Point2 baseline, and from the foot point back to Point1
        /// and out to the measured point. The same State and deletion checks apply as for the other
        /// GPS measures.
        /// </summary>
        private netDxf.Entities.EntityObject[] ConvertGpsAlignOffset(XPAD.FieldbookMeasureGPSAlignOffset source, bool use3D)
        {
            if (((int)source.State & ResourceIds.GetInt(194159)) == ResourceIds.GetInt(194163))
            {
                if (((int)source.State & ResourceIds.GetInt(194167)) == ResourceIds.GetInt(194171))
                {
                    if (!source.Deleted)
                    {
                        var entities = new netDxf.Entities.EntityObject[ResourceIds.GetInt(194175)];
                        netDxf.Tables.Layer layer;
                        netDxf.Tables.LineType lineType;
                        netDxf.AciColor color;
                        GetEntityStyle(source, out layer, out lineType, out color);
                        var line = new netDxf.Entities.Line();
                        if (layer != null)
                        {
                            line.Layer = layer;
                        }
                        if (lineType != null)
                        {
                            line.LineType = lineType;
                        }
                        if (color != netDxf.AciColor.ByLayer)
                        {
                            line.Color = color;
                        }
                        line.StartPoint = ToVector3(use3D, source.Point1Pos);
                        line.EndPoint = ToVector3(use3D, source.Point2Pos);
                        if (!document.RequestEntityOnSave)
                        {
                            document.AddEntity(line);
                        }
                        entities[ResourceIds.GetInt(194179)] = line;
                        double footX;
                        double footY;
                        MIRITIA.Core.XDouble footZ;
                        double distance;
                        double offset;
                        // XYZ2DistSq gives the foot point for PointPos against the Point1–Point2
                        // line, with its Z as an XDouble. The distance and offset it also returns
                        // are not used here.
                        MIRITIA.Core.Maths.XYZ2DistSq(source.Point1Pos.X, source.Point1Pos.Y, source.Point1Pos.Z, source.Point2Pos.X, source.Point2Pos.Y, source.Point2Pos.Z, source.PointPos.X, source.PointPos.Y, out footX, out footY, out footZ, out distance, out offset);
                        line = new netDxf.Entities.Line();
                        if (layer != null)
                        {
                            line.Layer = layer;
                        }
                        if (lineType != null)
                        {
                            line.LineType = lineType;
                        }
                        if (color != netDxf.AciColor.ByLayer)
                        {
                            line.Color = color;
                        }
                        line.StartPoint = ToVector3(use3D, new MIRITIA.Core.XYZPoint(footX, footY, footZ.Value, footZ.IsValue));
                        line.EndPoint = ToVector3(use3D, source.Point1Pos);
                        if (!document.RequestEntityOnSave)
                        {
                            document.AddEntity(line);
                        }
                        entities[ResourceIds.GetInt(194183)] = line;
                        line = new netDxf.Entities.Line();
                        if (layer != null)
                        {
                            line.Layer = layer;
                        }
                        if (lineType != null)
                        {
                            line.LineType = lineType;
                        }
                        if (color != netDxf.AciColor.ByLayer)
                        {
                            line.Color = color;
                        }
                        line.StartPoint = ToVector3(use3D, new MIRITIA.Core.XYZPoint(footX, footY, footZ.Value, footZ.IsValue));
                        line.EndPoint = ToVector3(use3D, source.PointPos);
                        if (!document.RequestEntityOnSave)
                        {
                            document.AddEntity(line);
                        }
                        entities[ResourceIds.GetInt(194187)] = line;
                        return entities;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// One configured MeasureMode gives no objects. Otherwise a station-to-point line fills the
        /// first slot, and the two extra slots stay null unless the auxiliary mode adds the lines
        /// PointPos→PointAux1 and PointAux1→PointAux2.
        /// </summary>
        private netDxf.Entities.EntityObject[] ConvertTpsMeasure(XPAD.FieldbookMeasureTPS source, bool use3D)
        {
            if ((int)source.MeasureMode == ResourceIds.GetInt(194191))
            {
                return null;
            }
            var entities = new netDxf.Entities.EntityObject[ResourceIds.GetInt(194195)];
            netDxf.Tables.Layer layer;
            netDxf.Tables.LineType lineType;
            netDxf.AciColor color;
            GetEntityStyle(source, out layer, out lineType, out color);
            var line = new netDxf.Entities.Line();
            if (layer != null)
            {
                line.Layer = layer;
            }
            if (lineType != null)
            {
                line.LineType = lineType;
            }
            if (color != netDxf.AciColor.ByLayer)
            {
                line.Color = color;
            }
            line.StartPoint = ToVector3(use3D, source.StationPos);
            line.EndPoint = ToVector3(use3D, source.PointPos);
            if (!document.RequestEntityOnSave)
            {
                document.AddEntity(line);
            }
            entities[ResourceIds.GetInt(194199)] = line;
            entities[ResourceIds.GetInt(194203)] = null;
            entities[ResourceIds.GetInt(194207)] = null;
            if ((int)source.MeasureMode == ResourceIds.GetInt(194211))
            {
                for (int i = ResourceIds.GetInt(194215); i < ResourceIds.GetInt(194227); i += ResourceIds.GetInt(194223))
                {
                    line = new netDxf.Entities.Line();
                    if (layer != null)
                    {
                        line.Layer = layer;
                    }
                    if (lineType != null)
                    {
                        line.LineType = lineType;
                    }
                    if (color != netDxf.AciColor.ByLayer)
                    {
                        line.Color = color;
                    }
                    if (i == 0)
                    {
                        line.StartPoint = ToVector3(use3D, source.PointPos);
                        line.EndPoint = ToVector3(use3D, source.PointAux1);
                    }
                    else
                    {
                        line.StartPoint = ToVector3(use3D, source.PointAux1);
                        line.EndPoint = ToVector3(use3D, source.PointAux2);
                    }
                    if (!document.RequestEntityOnSave)
                    {
                        document.AddEntity(line);
                    }
                    // The auxiliary lines go after the first slot, at the loop index plus a
                    // configured offset.
                    entities[i + ResourceIds.GetInt(194219)] = line;
                }
            }
            return entities;
        }

        /// <summary>
        /// Number of objects each entity type yields, summed by CountEntities. A change in how many
        /// objects a converter returns has to be mirrored here to keep the reported total in line
        /// with what RequestNextEntity hands out.
        /// </summary>
        private int CountEntityObjects(CadEntity entity)
        {
            if (entity.EntityType() == ResourceIds.GetInt(194231))
            {
                return ResourceIds.GetInt(194235);
            }
            if (entity.EntityType() == ResourceIds.GetInt(194239))
            {
                return ResourceIds.GetInt(194243);
            }
            if (entity.EntityType() == ResourceIds.GetInt(194247))
            {
                return ResourceIds.GetInt(194251);
            }
            if (entity.EntityType() == ResourceIds.GetInt(194255))
            {
                return ResourceIds.GetInt(194259);
            }
            if (entity.EntityType() == ResourceIds.GetInt(194263))
            {
                return CountPolylineEntities((PolylineEntity)entity);
            }
            if (entity.EntityType() == ResourceIds.GetInt(194267))
            {
                return ResourceIds.GetInt(194271);
            }
            if (entity.EntityType() == ResourceIds.GetInt(194275))
            {
                return ResourceIds.GetInt(194279);
            }
            if (entity.EntityType() == ResourceIds.GetInt(194283))
            {
                // A parcel is counted as a configured base plus one per outline vertex.
                return ResourceIds.GetInt(194287) + ((XPAD.Survey.ParcelLine)entity).Vertices.Count;
            }
            if (entity.EntityType() == ResourceIds.GetInt(194291))
            {
                return ResourceIds.GetInt(194295);
            }
            if (entity.EntityType() == ResourceIds.GetInt(194299))
            {
                return ResourceIds.GetInt(194303);
            }
            if (entity.EntityType() == ResourceIds.GetInt(194307))
            {
                return ResourceIds.GetInt(194311);
            }
            if (entity.EntityType() == ResourceIds.GetInt(194315))
            {
                return ResourceIds.GetInt(194319);
            }
            if (entity.EntityType() == ResourceIds.GetInt(194323))
            {
                return ResourceIds.GetInt(194327);
            }
            return ResourceIds.GetInt(194331);
        }

        /// <summary>
        /// Converts units through ConvertDistance. Z is kept only in 3D mode and only when the
        /// point has a Z value; in every other case Z is a configured constant.
        /// </summary>
        private netDxf.Vector3 ToVector3(bool use3D, MIRITIA.Core.XYZPoint point)
        {
            if (use3D)
            {
                if (point.Z.IsValue)
                {
                    return new netDxf.Vector3(ConvertDistance(point.X), ConvertDistance(point.Y), ConvertDistance(point.Z.Value));
                }
            }
            return new netDxf.Vector3(ConvertDistance(point.X), ConvertDistance(point.Y), ResourceIds.GetDouble(194335));
        }

        /// <summary>
        /// Used by the LwPolyline path, which has no Z.
        /// </summary>
        private netDxf.Vector2 ToVector2(MIRITIA.Core.XYZPoint point)
        {
            return new netDxf.Vector2(ConvertDistance(point.X), ConvertDistance(point.Y));
        }

        /// <summary>
        /// Project coordinates are in metres and are converted to the display distance unit;
        /// unknown units stay in metres.
        /// </summary>
        /// <summary>
        /// Adds the arc that the previous vertex's bulge (its Distance) draws to the current vertex,
        /// as vertices every ten degrees at most, ending on the current vertex; the height runs
        /// evenly from one vertex to the other. Two vertices that make no arc give the current one.
        /// </summary>
        private void AddArcVertices(netDxf.Entities.Polyline polyline, PointRecord previous, PointRecord current, bool use3D)
        {
            // The out parameters are assigned by BulgeToArc whether it succeeds or not; on failure
            // count stays 1 and only the current vertex is added.
            double xc, yc, radius, angle1, angle2;
            bool clockwise;
            int count = 1;
            if (MIRITIA.Core.Maths.BulgeToArc(previous.Location.X, previous.Location.Y, current.Location.X, current.Location.Y, previous.Distance,
                    out xc, out yc, out radius, out angle1, out angle2, out clockwise))
            {
                // Splits the sweep into steps of at most π/18. A 90° sweep (π/2) gives 9 steps: 8
                // sampled arc points followed by the current vertex. A zero sweep still gives 1.
                count = Math.Max(1, (int)Math.Ceiling(Math.Abs(angle2 - angle1) / (Math.PI / 18)));
            }
            for (int k = 1; k <= count; k++)
            {
                MIRITIA.Core.XYZPoint point = current.Location;
                if (k < count)
                {
                    double t = (double)k / count;
                    double angle = angle1 + (angle2 - angle1) * t;
                    point.X = xc + radius * Math.Cos(angle);
                    point.Y = yc + radius * Math.Sin(angle);
                    // Z is interpolated only when both ends have a value; otherwise the sampled
                    // point keeps whatever Z it took from current.Location.
                    if (previous.Location.Z.IsValue && current.Location.Z.IsValue)
                        point.Z.Value = previous.Location.Z.Value + (current.Location.Z.Value - previous.Location.Z.Value) * t;
                }
                var vertex = new netDxf.Entities.PolylineVertex();
                vertex.Location = ToVector3(use3D, point);
                polyline.Vertexes.Add(vertex);
            }
        }

        /// <summary>
        /// Chooses the factor from project.LineStore.DistanceUnits2.Units. The fractional foot
        /// variants share the decimal conversion, and any unit not listed returns the value
        /// unchanged.
        /// </summary>
        private double ConvertDistance(double meters)
        {
            switch (project.LineStore.DistanceUnits2.Units)
            {
            case MIRITIA.Core.DistanceUnits.duMeters:
                return meters;
            case MIRITIA.Core.DistanceUnits.duFeet:
            case MIRITIA.Core.DistanceUnits.duFeetFractional:
                return MIRITIA.Core.Maths.MeterToFeet(meters);
            case MIRITIA.Core.DistanceUnits.duUSFeet:
            case MIRITIA.Core.DistanceUnits.duUSFeetFractional:
                return MIRITIA.Core.Maths.MeterToUSFeet(meters);
            case MIRITIA.Core.DistanceUnits.duInch:
                return MIRITIA.Core.Maths.MeterToInch(meters);
            default:
                return meters;
            }
        }

        /// <summary>
        /// An entity is exported when exportAll is set or when its layer is on. An out-of-range
        /// LayerIndex falls back to a configured layer index.
        /// </summary>
        private bool IsEntityVisible(CadEntity entity)
        {
            if (exportAll)
            {
                return ResourceIds.GetInt(194343) != 0;
            }
            int layerIndex = entity.LayerIndex;
            if (layerIndex < ResourceIds.GetInt(194347) || layerIndex >= project.Layers.Count)
            {
                layerIndex = ResourceIds.GetInt(194351);
            }
            PageEntry entry = project.Layers[layerIndex];
            return entry.IsOn;
        }

        /// <summary>
        /// Finds the DXF layer by the project layer's name, the line type by name through
        /// LineTypeIndex, and an ACI color from ColorIndex plus an offset when the index is in
        /// range. Any of these can stay null or ByLayer; for example, an entity on a layer
        /// AddLayers skipped gets no layer, so the converter leaves the library default.
        /// </summary>
        private void GetEntityStyle(CadEntity entity, out netDxf.Tables.Layer layer, out netDxf.Tables.LineType lineType, out netDxf.AciColor color)
        {
            layer = null;
            lineType = null;
            color = netDxf.AciColor.ByLayer;
            int layerIndex = entity.LayerIndex;
            // The same out-of-range fallback as IsEntityVisible, so an entity is styled by the
            // layer it was checked against.
            if (layerIndex < ResourceIds.GetInt(194355) || layerIndex >= project.Layers.Count)
            {
                layerIndex = ResourceIds.GetInt(194359);
            }
            PageEntry entry = project.Layers[layerIndex];
            if (entry != null)
            {
                document.Layers.TryGetValue(entry.Name, out layer);
            }
            if (entity.LineTypeIndex >= ResourceIds.GetInt(194363))
            {
                LayerInfo info = project.LineTypes[(int)entity.LineTypeIndex];
                if (info != null)
                {
                    document.LineTypes.TryGetValue(info.Name, out lineType);
                }
            }
            if (entity.ColorIndex >= ResourceIds.GetInt(194367) && entity.ColorIndex < ResourceIds.GetInt(194371))
            {
                color = new netDxf.AciColor((short)(entity.ColorIndex + ResourceIds.GetInt(194375)));
            }
        }

        /// <summary>
        /// Raises ProgressUpdated only when it has a subscriber.
        /// </summary>
        private void ReportProgress(int step)
        {
            if (ProgressUpdated != null)
            {
                ProgressUpdated(step);
            }
        }

        /// <summary>
        /// When the option is set, copies the files matching a configured pattern from the
        /// project's files folder into a folder named after the output file. Nothing happens if the
        /// source folder does not exist.
        /// </summary>
        private void CopyAttachedFiles(string path)
        {
            if (((int)project.CadConfig.DXFOptions & ResourceIds.GetInt(194379)) == ResourceIds.GetInt(194383))
            {
                string[] parts = new string[ResourceIds.GetInt(194387)];
                parts[ResourceIds.GetInt(194391)] = Path.GetDirectoryName(project.Name);
                parts[ResourceIds.GetInt(194395)] = StringTable.GetString2(1687);
                parts[ResourceIds.GetInt(194399)] = Path.GetFileNameWithoutExtension(project.Name);
                parts[ResourceIds.GetInt(194403)] = CommandLineInvoker.FilesFolderSuffix;
                parts[ResourceIds.GetInt(194407)] = StringTable.GetString2(1687);
                // The source path is the project directory, a separator string, the project name
                // without extension, FilesFolderSuffix and a closing separator, joined in that
                // order.
                string sourceFolder = string.Concat(parts);
                // The target is the output directory, a separator, the output stem and a
                // configured suffix; file.Name is appended to it directly below, so that suffix
                // supplies any trailing separator.
                string targetFolder = Path.GetDirectoryName(path) + StringTable.GetString2(1687) + Path.GetFileNameWithoutExtension(path) + StringTable.GetString2(34614);
                if (Directory.Exists(sourceFolder))
                {
                    if (!Directory.Exists(targetFolder))
                    {
                        Directory.CreateDirectory(targetFolder);
                    }
                    var directory = new DirectoryInfo(sourceFolder);
                    FileInfo[] files = directory.GetFiles(StringTable.GetString2(34627));
                    for (int i = ResourceIds.GetInt(194411); i < files.Length; i += ResourceIds.GetInt(194419))
                    {
                        FileInfo file = files[i];
                        // The overwrite flag comes from a configured value. An I/O error here
                        // propagates to Export's catch block and stops the export before Save.
                        File.Copy(file.FullName, targetFolder + file.Name, ResourceIds.GetInt(194415) != 0);
                    }
                }
            }
        }
    }
}
