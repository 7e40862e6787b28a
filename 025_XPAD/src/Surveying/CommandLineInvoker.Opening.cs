/*
 * Rebuilds the job held by the invoker from a record file. PrepareImport empties every collection
 * and recreates Drawing and Survey. Then one ReadRecordNN method per record type loads the record
 * at the given offset through reader and attaches it to the matching list or object. The readers
 * depend on file order: Drawing is replaced when ReadRecord01 runs, and surfaces and volumes must
 * already be listed before their triangles arrive. lastPolyline links each vertex record to the
 * polyline read before it. InitializeProject writes a new job's records through the same reader,
 * and OpenRECS and OutputShape open an existing file, the latter then exporting it as a shape
 * file.
 */
using System.IO;
using XPAD;
using XPAD.Roads;
using XPAD.Surfaces;

namespace Surveying
{
    /// <summary>
    /// The job's opening (RunTask): the document emptied before a file is read, a new job's first
    /// records, and one reader per record type that loads the record at the Interpreter's current
    /// position into the document. Which type number goes to which reader is set by ResourceIds
    /// (DispatchRecord). The readers follow the record classes that ImportDocument's converters
    /// (CommandLineInvoker.Converters) give the same block and place; records whose place has no converter
    /// there take the record classes that no other reader loads (README names them).
    /// </summary>
    public partial class CommandLineInvoker
    {
        /// <summary>The last polyline read, which the vertex records that follow it attach to (as
        /// ReadRecords attaches a cross-section's surfaces to the latest cross-section).</summary>
        private PolylineEntity lastPolyline;

        /// <summary>Empties the document, so that only the records of the file about to be read stand in it.</summary>
        private void PrepareImport(string path)
        {
            // Every list that a reader appends to is cleared here. Without this, layers, surfaces
            // or documents from a job opened earlier would stay beside the new file's records.
            Layers.Clear();
            LineTypes.Clear();
            Surfaces.Clear();
            Volumes.Clear();
            ExternalDocuments.Clear();
            Axis.Clear();
            VolumeStore.Initialize();
            // Drawing and Survey are replaced rather than cleared. Survey is named after the file
            // without its extension, so a path ending in Site.rec gives Site.
            Drawing = new EntityLayer(this, "");
            Survey = new XPAD.Survey.SurveyDocument(this, Path.GetFileNameWithoutExtension(path));
            // Resetting lastPolyline stops a vertex at the start of the new file from joining a
            // polyline of the previous one. ReadRecord40 drops such a vertex instead.
            lastPolyline = null;
        }

        /// <summary>
        /// A new job: its details and the settings, survey and drawing records that a job file
        /// holds, written to the file just created.
        /// </summary>
        private void InitializeProject(string name, string description, string site, string author, double scaling, double zScaling, string profile, string room)
        {
            // PrepareImport runs first, so the Survey and Drawing saved below are the fresh
            // objects it has just created from filePath.
            PrepareImport(filePath);
            // Owner is set after PrepareImport's VolumeStore.Initialize call and before
            // VolumeStore.Write, so the author's value is in place when the store is written last.
            VolumeStore.Owner = author;
            // The records go out in a fixed order: line store, the survey, CAD and TPS settings,
            // then survey, drawing and the volume store.
            LineStore.WriteTo(reader);
            SurveyConfig.Save(reader);
            CadConfig.Save(reader);
            TpsConfig.Save(reader);
            Survey.Save(reader);
            Drawing.Save(reader);
            VolumeStore.Write(reader);
        }

        /// <summary>Opens a job file as it stands (the job utilities' open of each chosen file).</summary>
        public void OpenRECS(string path)
        {
            // Besides the path and false, Invoke receives the file name without extension, four
            // empty strings, 1.0 twice and two more empty strings. This matches the shape of
            // InitializeProject's parameters.
            Invoke(path, false, Path.GetFileNameWithoutExtension(path), "", "", "", "", 1.0, 1.0, "", "");
        }

        /// <summary>
        /// Opens the job file and writes its points and survey drawing as an ESRI shape beside it,
        /// as the export screen's shape export does with the local transformation applied; the
        /// shape's file name is handed back.
        /// </summary>
        public bool OutputShape(string path, MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc progress, out string exportFile)
        {
            // The out value is set before anything can fail, as C# requires on every return path.
            // For job.rec it is job.shp in the same folder.
            exportFile = Path.ChangeExtension(path, ".shp");
            OpenRECS(path);
            // A file that fails to open returns false with exportFile already set but no shape
            // written.
            if (!IsJobOpen)
                return false;
            MIRITIA.ImportExport.TEsriShape shape = new MIRITIA.ImportExport.TEsriShape(XPAD.MainActivity.AppActivity, exportFile);
            // The progress handler is attached only when one is given, so a null progress exports
            // without progress updates.
            if (progress != null)
                shape.OnSetProgressBar += progress.Invoke;
            int exported;
            // The result is Export's own bool. The Survey's External_ callbacks and this class's
            // NEZ and LLH calculators are how Export pulls points, GIS data and drawing entities.
            return shape.Export(Survey.External_PointCount, Survey.External_FindPointByID, Survey.External_ExportTopoPoint,
                Survey.External_GetGISFeature, Survey.External_GetGISAttributesHeader, Survey.External_GetGISAttributes,
                External_CalculateNEZ, External_CalculateLLH, Survey.External_SurveyDrawingEntitiesCount,
                Survey.External_GetSurveyDrawingEntity, true, out exported);
        }

        private void ShowImportFailed()
        {
            // Both messages show only the file name of filePath, without its folder.
            MIRITIA.Messages.MessageError(XPAD.MainActivity.AppActivity, Path.GetFileName(filePath));
        }

        private void ShowImportSucceeded()
        {
            Android.Widget.Toast.MakeText(XPAD.MainActivity.AppActivity, Path.GetFileName(filePath), Android.Widget.ToastLength.Short).Show();
        }

        // The job's settings and stores, read in place.
        private void ReadRecord00(long offset, ushort version, uint checksum) { VolumeStore.Read(reader, offset, version); }
        /// <summary>
        /// Each settings record loads into one object the invoker already holds, rather than into a
        /// new object added to a list.
        /// </summary>
        private void ReadRecord05(long offset, ushort version, uint checksum) { CadConfig.Load(reader, offset, version); }
        private void ReadRecord06(long offset, ushort version, uint checksum) { LineStore.ReadFrom(reader, offset, version); }
        private void ReadRecord07(long offset, ushort version, uint checksum) { SurveyConfig.Load(reader, offset, version); }
        /// <summary>
        /// GpsStore is the one store here filled through SetSequence instead of Load or ReadFrom.
        /// </summary>
        private void ReadRecord08(long offset, ushort version, uint checksum) { GpsStore.SetSequence(reader, offset, version); }
        private void ReadRecord10(long offset, ushort version, uint checksum) { TpsConfig.Load(reader, offset, version); }
        private void ReadRecord11(long offset, ushort version, uint checksum) { SurfaceStore.Load(reader, offset, version); }
        private void ReadRecord38(long offset, ushort version, uint checksum) { MapSettings.Load(reader, offset, version); }
        private void ReadRecord39(long offset, ushort version, uint checksum) { GpsSettings.Load(reader, offset, version); }

        private void ReadRecord09(long offset, ushort version, uint checksum)
        {
            XPAD.MAP.TWMS wms = new XPAD.MAP.TWMS();
            wms.Load(reader, offset, version);
            // Online picks the list, so each WMS record lands in exactly one of WMSOnlineList and
            // WMSOfflineList.
            if (wms.Online)
                MapSettings.WMSOnlineList.Add(wms);
            else
                MapSettings.WMSOfflineList.Add(wms);
        }

        private void ReadRecord14(long offset, ushort version, uint checksum)
        {
            // Layers keep the order in which their records appear in the file, since each one is
            // appended.
            PageEntry layer = new PageEntry();
            layer.ReadFrom(reader, offset);
            Layers.Add(layer);
        }

        private void ReadRecord15(long offset, ushort version, uint checksum)
        {
            // These records are read as LayerInfo objects and appended to LineTypes, not to
            // Layers.
            LayerInfo lineType = new LayerInfo();
            lineType.ReadFrom(reader, offset);
            LineTypes.Add(lineType);
        }

        // The sub-documents.
        private void ReadRecord01(long offset, ushort version, uint checksum)
        {
            // Drawing is replaced before loading, so entities that AddDrawingEntity added before
            // this record was read are lost with the old Drawing. This record must therefore come
            // before the entity records.
            Drawing = new EntityLayer(this, "");
            Drawing.Load(reader, offset, version);
        }

        /// <summary>
        /// Survey is loaded in place, keeping the object that PrepareImport named after the file.
        /// </summary>
        private void ReadRecord02(long offset, ushort version, uint checksum) { Survey.Load(reader, offset, version); }

        private void ReadRecord03(long offset, ushort version, uint checksum)
        {
            // Raster overlays and external documents share the ExternalDocuments list, in file
            // order.
            RasterOverlay overlay = new RasterOverlay(this, "");
            overlay.Load(reader, offset, version);
            ExternalDocuments.Add(overlay);
        }

        private void ReadRecord04(long offset, ushort version, uint checksum)
        {
            XPAD.Document.ExternalDocument document = new XPAD.Document.ExternalDocument(this, "", false, "", 0, false, false, "");
            document.Load(reader, offset, version);
            ExternalDocuments.Add(document);
        }

        private void ReadRecord12(long offset, ushort version, uint checksum)
        {
            // A surface must be in Surfaces before its triangles are read, because ReadRecord30
            // only searches this list.
            TSurface surface = new TSurface(this, "");
            surface.Load(reader, offset, version);
            Surfaces.Add(surface);
        }

        private void ReadRecord13(long offset, ushort version, uint checksum)
        {
            TVolume volume = new TVolume(this, "");
            volume.Load(reader, offset, version);
            Volumes.Add(volume);
        }

        private void ReadRecord33(long offset, ushort version, uint checksum) { LoadAxis(offset, version, checksum); }

        // Triangles join the surface or the volume whose id they keep in SecondaryFlags.
        private void ReadRecord30(long offset, ushort version, uint checksum)
        {
            TSurfaceTriangle triangle = new TSurfaceTriangle();
            triangle.Load(reader, offset);
            // Every surface whose RecordId equals the triangle's SecondaryFlags receives it, so
            // two surfaces with one id would both hold it. A triangle with no match is dropped.
            foreach (CadRecord record in Surfaces)
                if (record.RecordId == triangle.SecondaryFlags)
                    ((TSurface)record).Triangles.Add(triangle);
        }

        private void ReadRecord36(long offset, ushort version, uint checksum)
        {
            TVolumeTriangle triangle = new TVolumeTriangle();
            triangle.Load(reader, offset);
            // Volume triangles follow the same matching rule against Volumes.
            foreach (CadRecord record in Volumes)
                if (record.RecordId == triangle.SecondaryFlags)
                    ((TVolume)record).Triangles.Add(triangle);
        }

        // The drawing's entities.
        private void AddDrawingEntity(CadEntity entity) { Drawing.Entities.Add(entity); }

        private void ReadRecord16(long offset, ushort version, uint checksum)
        {
            CadLine line = new CadLine();
            // The drawing entity classes use different load calls: LoadFields, Load, LoadFrom and
            // Initialize. Some take version and some do not.
            line.LoadFields(reader, offset);
            AddDrawingEntity(line);
        }

        private void ReadRecord17(long offset, ushort version, uint checksum)
        {
            // The polyline is kept in lastPolyline, so that vertex records following it can be
            // attached.
            lastPolyline = new PolylineEntity();
            lastPolyline.Load(reader, offset, version);
            AddDrawingEntity(lastPolyline);
        }

        private void ReadRecord18(long offset, ushort version, uint checksum)
        {
            CircleEntity circle = new CircleEntity();
            circle.Load(reader, offset, version);
            AddDrawingEntity(circle);
        }

        private void ReadRecord19(long offset, ushort version, uint checksum)
        {
            CadArc arc = new CadArc();
            arc.LoadFrom(reader, offset);
            AddDrawingEntity(arc);
        }

        private void ReadRecord20(long offset, ushort version, uint checksum)
        {
            TextEntity text = new TextEntity();
            text.Load(reader, offset);
            AddDrawingEntity(text);
        }

        private void ReadRecord21(long offset, ushort version, uint checksum)
        {
            PointEntity point = new PointEntity();
            point.Initialize(reader, offset);
            AddDrawingEntity(point);
        }

        private void ReadRecord40(long offset, ushort version, uint checksum)
        {
            PointRecord vertex = new PointRecord();
            vertex.Load(reader, offset, version);
            // A vertex read before any polyline in this file is discarded.
            if (lastPolyline != null)
                lastPolyline.AddVertex(vertex);
        }

        // The survey's records. Deleted points are skipped, as ImportSurveyFile skips them.
        private void ReadRecord22(long offset, ushort version, uint checksum, ref int recordCounter)
        {
            XPAD.Survey.TTopoPoint point = new XPAD.Survey.TTopoPoint();
            point.Load(reader, offset, version);
            // Only points kept in TopoPoints are counted, so recordCounter excludes deleted ones.
            // Example: five point records with one deleted add 4.
            if (!point.Deleted)
            {
                Survey.TopoPoints.Add(point);
                recordCounter++;
            }
        }

        private void ReadRecord23(long offset, ushort version, uint checksum)
        {
            XPAD.Survey.ParcelLine parcel = new XPAD.Survey.ParcelLine();
            parcel.Load(reader, offset, version);
            Survey.Parcels.Add(parcel);
        }

        private void ReadRecord24(long offset, ushort version, uint checksum)
        {
            FieldbookNote note = new FieldbookNote();
            note.Load(reader, offset, version);
            Survey.Fieldbook.Add(note);
        }

        private void ReadRecord25(long offset, ushort version, uint checksum)
        {
            FieldbookMeasureTPS measure = new FieldbookMeasureTPS();
            measure.Load(reader, offset, version);
            Survey.Fieldbook.Add(measure);
        }

        private void ReadRecord26(long offset, ushort version, uint checksum)
        {
            FieldbookMeasureGPS measure = new FieldbookMeasureGPS();
            measure.Load(reader, offset, version);
            Survey.Fieldbook.Add(measure);
        }

        private void ReadRecord27(long offset, ushort version, uint checksum)
        {
            FieldbookMeasureGPSDistDist measure = new FieldbookMeasureGPSDistDist();
            // The GPS distance-distance and align-offset measures are loaded without version.
            measure.Load(reader, offset);
            Survey.Fieldbook.Add(measure);
        }

        private void ReadRecord28(long offset, ushort version, uint checksum)
        {
            FieldbookMeasureGPSAlignOffset measure = new FieldbookMeasureGPSAlignOffset();
            measure.Load(reader, offset);
            Survey.Fieldbook.Add(measure);
        }

        /// <summary>
        /// GIS library records load straight into LibraryGIS and add nothing to Survey.
        /// </summary>
        private void ReadRecord29(long offset, ushort version, uint checksum) { LibraryGIS.Load(reader, offset); }

        private void ReadRecord31(long offset, ushort version, uint checksum)
        {
            FieldbookMeasurePicPoint measure = new FieldbookMeasurePicPoint();
            measure.Load(reader, offset, version);
            Survey.Fieldbook.Add(measure);
        }

        private void ReadRecord32(long offset, ushort version, uint checksum)
        {
            FieldbookTPSSetup setup = new FieldbookTPSSetup();
            setup.Load(reader, offset, version);
            Survey.Fieldbook.Add(setup);
        }

        private void ReadRecord34(long offset, ushort version, uint checksum)
        {
            XPAD.Survey.ESounderLine line = new XPAD.Survey.ESounderLine();
            line.Load(reader, offset, version);
            Survey.SurveyDrawingData.Add(line);
        }

        private void ReadRecord35(long offset, ushort version, uint checksum)
        {
            XPAD.Survey.StakeoutData report = new XPAD.Survey.StakeoutData();
            // The third argument passed here is checksum, not version as in the other survey
            // readers.
            report.Load(reader, offset, checksum);
            Survey.StakeoutReport.Add(report);
        }

        /// <summary>
        /// DatiStatistici is loaded in place on Survey instead of being added to a list.
        /// </summary>
        private void ReadRecord37(long offset, ushort version, uint checksum) { Survey.DatiStatistici.Load(reader, offset, version); }
    }
}
