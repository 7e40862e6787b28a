/*
 * Loads road design and survey data from record files into this invoker's Axes and Survey
 * collections. ReadRecords walks the shared reader and sends each record, by its type offset, to a
 * loader. Each loader builds an item, loads it from the reader and attaches it to the axis that
 * FindAxis returns. A ref axisIndex passed through every call lets consecutive records for the
 * same axis skip the search. Cross-section surfaces and vertices attach to the most recently read
 * cross-section and surface, so record order matters; ImportSurveyFile separately adds topographic
 * points from another record file, and the external-document methods load each ExternalDocument
 * marked Loaded.
 */
using System;
using System.Linq;
using System.IO;



namespace Surveying
{
    using Path = System.IO.Path;
    using XPAD.Roads;
    using MIRITIA.Dialogs;

    public partial class CommandLineInvoker
    {
        /// <summary>
        /// Walks the record file from startPosition, attaching each alignment, cross-section,
        /// template, station-value and polyline record to its axis. A checksumFilter of zero
        /// processes every record; any other value limits the pass to records with that checksum.
        /// Any exception ends the pass and is passed on to the caller; items already attached stay attached.
        /// </summary>
        public void ReadRecords(uint checksumFilter, long startPosition)
        {
            try
            {
                // Positions the shared reader before the loop; every loader reads at
                // reader.RecordOffset, so this start decides which records the pass sees.
                reader.Cursor = startPosition;

                // Cached position in Axes of the last matched axis, shared by reference with every
                // loader and with FindAxis; if its starting ResourceIds value lies outside
                // FindAxis's cached range, the first lookup simply scans.
                int axisIndex = ResourceIds.GetInt(102158);
                // These track the latest cross-section and surface so that later surface and
                // vertex records attach to them; the surface is not reset when a new cross-section
                // arrives, so a vertex read before that section's first surface still goes to the
                // previous surface.
                XPAD.Roads.TCrossSection currentCrossSection = null;
                XPAD.Roads.TCrossSectionSurface currentCrossSectionSurface = null;

                // The loop runs while HasData returns false, and each iteration steps to the next
                // record with MovePrevious.
                while (!reader.HasData())
                {
                    // A zero filter lets every record through; on a mismatch the reader steps on
                    // before continue, skipping dispatch, otherwise the same record would be
                    // examined again.
                    if (checksumFilter != 0)
                    {
                        if (reader.RecordChecksum != checksumFilter)
                        {
                            reader.MovePrevious();
                            continue;
                        }
                    }
                    short recordType = reader.RecordType;
                    // Types are matched as offsets from a ResourceIds base: 0–2 horizontal
                    // elements, 10–12 vertical elements, 13–18 cross-section data, templates,
                    // station values and polylines. Example: a record whose type is base + 11 goes
                    // to LoadVerticalCurve, while an offset with no case, such as 5, is skipped.
                    switch (recordType - ResourceIds.GetInt(102162))
                    {
                        case 0:
                            LoadStraight(reader.RecordOffset, reader.RecordFlags, reader.RecordChecksum, ref axisIndex);
                            break;
                        case 1:
                            LoadCurve(reader.RecordOffset, reader.RecordFlags, reader.RecordChecksum, ref axisIndex);
                            break;
                        case 2:
                            LoadClothoid(reader.RecordOffset, reader.RecordFlags, reader.RecordChecksum, ref axisIndex);
                            break;
                        case 10:
                            LoadVerticalGrade(reader.RecordOffset, reader.RecordFlags, reader.RecordChecksum, ref axisIndex);
                            break;
                        case 11:
                            LoadVerticalCurve(reader.RecordOffset, reader.RecordFlags, reader.RecordChecksum, ref axisIndex);
                            break;
                        case 12:
                            LoadVerticalParabola(reader.RecordOffset, reader.RecordFlags, reader.RecordChecksum, ref axisIndex);
                            break;
                        case 13:
                            // The cross-section is kept as current even when no axis matched, so
                            // its surfaces are still loaded into it.
                            currentCrossSection = LoadCrossSection(reader.RecordOffset, reader.RecordFlags, reader.RecordChecksum, ref axisIndex);
                            break;
                        case 14:
                            // If no cross-section record has been read yet, currentCrossSection is
                            // null and the loader's dereference throws NullReferenceException,
                            // ending the pass through the rethrow; the same holds for vertices
                            // before any surface.
                            currentCrossSectionSurface = LoadCrossSectionSurface(reader.RecordOffset, reader.RecordFlags, reader.RecordChecksum, currentCrossSection);
                            break;
                        case 15:
                            LoadSurfaceVertex(reader.RecordOffset, reader.RecordFlags, reader.RecordChecksum, currentCrossSectionSurface);
                            break;
                        case 16:
                            LoadTemplatePosition(reader.RecordOffset, reader.RecordFlags, reader.RecordChecksum, ref axisIndex);
                            break;
                        case 17:
                            LoadValueByStation(reader.RecordOffset, reader.RecordFlags, reader.RecordChecksum, ref axisIndex);
                            break;
                        case 18:
                            LoadPolylineReference(reader.RecordOffset, reader.RecordFlags, reader.RecordChecksum, ref axisIndex);
                            break;
                    }
                    // Reached for handled and unknown types alike, so each processed record
                    // advances the reader exactly once.
                    reader.MovePrevious();
                }
            }
            catch (Exception e)
            {
                // A bare throw keeps the original stack trace.
                throw;
            }
        }


        /// <summary>
        /// Builds an axis with an empty name and appends it to Axes only after Load returns; any
        /// exception during construction or loading is swallowed, the axis is dropped and Axes
        /// stays unchanged.
        /// </summary>
        private void LoadAxis(long recordOffset, ushort recordFlags, uint recordChecksum)
        {
            XPAD.Roads.TAxis axis = null;
            try
            {
                axis = new XPAD.Roads.TAxis(this, "");
                axis.Load(reader, recordOffset, recordFlags);
                this.Axes.Add(axis);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Horizontal and vertical elements carry their axis code in SecondaryFlags after Load;
        /// FindAxis resolves it, and an element with no matching axis is loaded but not kept.
        /// </summary>
        private void LoadStraight(long recordOffset, ushort recordFlags, uint recordChecksum, ref int axisIndex)
        {
            THALStraight iTem = new THALStraight(recordChecksum);
            iTem.Load(reader, recordOffset, recordChecksum);
            XPAD.Roads.TAxis tAxis = FindAxis(iTem.SecondaryFlags, ref axisIndex);
            if (!(tAxis is null))
            {
                tAxis.HorizontalAlignment.Add(iTem);
            }


        }

        /// <summary>
        /// Same pattern as LoadStraight, appending a curve to the horizontal alignment.
        /// </summary>
        private void LoadCurve(long recordOffset, ushort recordFlags, uint recordChecksum, ref int axisIndex)
        {
            THALCurve iTem = new THALCurve(recordChecksum);
            iTem.Load(reader, recordOffset, recordChecksum);
            XPAD.Roads.TAxis tAxis = FindAxis(iTem.SecondaryFlags, ref axisIndex);
            if (!(tAxis is null))
            {
                tAxis.HorizontalAlignment.Add(iTem);
            }


        }

        /// <summary>
        /// Same pattern, appending a clothoid; elements land in the alignment in the order their
        /// records are read.
        /// </summary>
        private void LoadClothoid(long recordOffset, ushort recordFlags, uint recordChecksum, ref int axisIndex)
        {
            THALClothoid iTem = new THALClothoid(recordChecksum);
            iTem.Load(reader, recordOffset, recordChecksum);
            XPAD.Roads.TAxis tAxis = FindAxis(iTem.SecondaryFlags, ref axisIndex);
            if (!(tAxis is null))
            {
                tAxis.HorizontalAlignment.Add(iTem);
            }


        }

        /// <summary>
        /// Vertical elements follow the horizontal pattern but append to VerticalAlignment.
        /// </summary>
        private void LoadVerticalGrade(long recordOffset, ushort recordFlags, uint recordChecksum, ref int axisIndex)
        {
            TVALGrade iTem = new TVALGrade(recordChecksum);
            iTem.Load(reader, recordOffset, recordChecksum);
            XPAD.Roads.TAxis tAxis = FindAxis(iTem.SecondaryFlags, ref axisIndex);
            if (!(tAxis is null))
            {
                tAxis.VerticalAlignment.Add(iTem);
            }

        }

        private void LoadVerticalCurve(long recordOffset, ushort recordFlags, uint recordChecksum, ref int axisIndex)
        {
            TVALCurve iTem = new TVALCurve(recordChecksum);
            iTem.Load(reader, recordOffset, recordChecksum);
            XPAD.Roads.TAxis tAxis = FindAxis(iTem.SecondaryFlags, ref axisIndex);
            if (!(tAxis is null))
            {
                tAxis.VerticalAlignment.Add(iTem);
            }

        }

        private void LoadVerticalParabola(long recordOffset, ushort recordFlags, uint recordChecksum, ref int axisIndex)
        {
            TVALParabola iTem = new TVALParabola(recordChecksum);
            iTem.Load(reader, recordOffset, recordChecksum);
            XPAD.Roads.TAxis tAxis = FindAxis(iTem.SecondaryFlags, ref axisIndex);
            if (!(tAxis is null))
            {
                tAxis.VerticalAlignment.Add(iTem);
            }
               

        }

        /// <summary>
        /// Cross-sections find their axis through OwnerDocId rather than SecondaryFlags, and the
        /// item is returned whether or not an axis was found.
        /// </summary>
        private TCrossSection LoadCrossSection(long recordOffset, ushort recordFlags, uint recordChecksum, ref int axisIndex)
        {
            TCrossSection item = new TCrossSection(recordChecksum);
            item.Load(reader, recordOffset, recordChecksum);
            XPAD.Roads.TAxis axis = FindAxis(item.OwnerDocId, ref axisIndex);
            if (!(axis is null))
            {
                axis.CrossSections.Add(item);
            }

            return item;
        }

        /// <summary>
        /// Links the surface to its parent twice, by passing parentCrossSection.RecordId to the
        /// constructor and by adding it to Surfaces; the returned item becomes the parent for
        /// following vertex records.
        /// </summary>
        private TCrossSectionSurface LoadCrossSectionSurface(long recordOffset, ushort recordFlags, uint recordChecksum, TCrossSection parentCrossSection)
        {
            TCrossSectionSurface item = new TCrossSectionSurface(recordChecksum, parentCrossSection.RecordId);
            item.Load(reader, recordOffset, recordChecksum);
            parentCrossSection.Surfaces.Add(item);
            return item;
        }

        private void LoadSurfaceVertex(long recordOffset, ushort recordFlags, uint recordChecksum, TCrossSectionSurface parentCrossSectionItem)
        {
            // Vertices are linked through the surface's ObjectId rather than a record id, and
            // appended to Vertexes in read order.
            var item = new TCrossSectionSurfaceVertex(recordChecksum, parentCrossSectionItem.ObjectId);
            item.Load(reader, recordOffset, recordChecksum);
            parentCrossSectionItem.Vertexes.Add(item);
        }

        private void LoadTemplatePosition(long recordOffset, ushort recordFlags, uint recordChecksum, ref int axisIndex)
        {
            // Unlike the other loaders, the constructor receives a ResourceIds value instead of
            // recordChecksum; the checksum still goes to Load.
            TTemplatePosition iTem = new TTemplatePosition((uint)ResourceIds.GetInt(102166));
            iTem.Load(reader, recordOffset, recordChecksum);
            // Template positions, station values and polyline references locate their axis through
            // idSubDoc.
            XPAD.Roads.TAxis tAxis = FindAxis(iTem.idSubDoc, ref axisIndex);
            if (!(tAxis is null))
            {
                tAxis.TemplatePositions.Add(iTem);
            }

        }

        private void LoadValueByStation(long recordOffset, ushort recordFlags, uint recordChecksum, ref int axisIndex)
        {
            TValueByStation iTem = new TValueByStation(recordChecksum);
            iTem.Load(reader, recordOffset, recordChecksum);
            XPAD.Roads.TAxis tAxis = FindAxis(iTem.idSubDoc, ref axisIndex);
            if (!(tAxis is null))
            {
                // Added through the axis's own method rather than a direct collection Add, as are
                // polyline references.
                tAxis.AddValueByStation(iTem);
            }

        }

        private void LoadPolylineReference(long recordOffset, ushort recordFlags, uint recordChecksum, ref int axisIndex)
        {
            TPolylineReference iTem = new TPolylineReference(recordChecksum);
            iTem.Load(reader, recordOffset, recordChecksum);
            XPAD.Roads.TAxis tAxis = FindAxis(iTem.idSubDoc, ref axisIndex);
            if (!(tAxis is null))
            {
                tAxis.AddPolylineReference(iTem);
            }
        }


        /// <summary>
        /// Returns the axis whose RecordId equals axisCode, or null. Example: for three straights
        /// on the axis at Axes[3], the first call scans and sets axisIndex to 3, and the next two
        /// return Axes[3] at once without scanning.
        /// </summary>
        private XPAD.Roads.TAxis FindAxis(uint axisCode, ref int axisIndex)
        {

            // Implementación búsqueda por caching rápido
            XPAD.Roads.TAxis axis = null;


            // The cached index is used only while it falls within the lower bound and Axes.Count,
            // so a stale index past the end after axes are removed is not dereferenced.
            if (axisIndex >= ResourceIds.GetInt(102170) &&
              (axisIndex < Axes.Count))
            {
                axis = (XPAD.Roads.TAxis)Axes[axisIndex];
                if (axis.RecordId == axisCode)
                {
                    return axis;
                }
            }

            axis = null;
            // Reset before scanning so that a miss leaves axisIndex at this value rather than at a
            // stale position.
            axisIndex = ResourceIds.GetInt(102174);
            // Loop start and step come from ResourceIds; the scan stops at the first matching axis
            // it reaches.
            for (int index = ResourceIds.GetInt(102178); index < Axes.Count; index += ResourceIds.GetInt(102182))
            {
                if (((XPAD.Roads.TAxis)Axes[index]).RecordId == axisCode)
                {
                    axis = (XPAD.Roads.TAxis)Axes[index];
                    axisIndex = index;
                    break;
                }
            }
            return axis;


        }

        public void ImportSurveyFile()
        {
            // Antes de nada eliminar las external reference points para evitar excesiva proliferación
            this.Survey.RemoveExternalReferencePoints();

            // Subject is used as the file path only when longer than a ResourceIds threshold and
            // when the file exists; otherwise the method ends after the first removal.
            if (this.VolumeStore.Subject.Length > ResourceIds.GetInt(102186))
            {
                string fileName = this.VolumeStore.Subject;
                if (System.IO.File.Exists(fileName))
                {
                    this.Survey.RemoveExternalReferencePoints();
                    // The validating handlers are attached before Open so they are in place when
                    // the file is opened and read.
                    RecordFile documentBlocks = new RecordFile(CommandLineInvoker.CodePage);
                    documentBlocks.RecordHeaderValidating += IsValidRecordHeader;
                    documentBlocks.RecordTypeValidating += IsValidRecordType;
                    if (documentBlocks.Open(fileName, ResourceIds.GetInt(102190) != 0))
                    {
                        // Any exception ends the import silently, points already inserted remain,
                        // and the finally closes the files; CloseFiles runs only when Open
                        // succeeded.
                        try
                        {
                            uint pointCounter = (uint)ResourceIds.GetInt(102194);
                            // pointCounter is the running counter that gives each imported point its own
                            // DataFlags.
                            bool eof = documentBlocks.MoveNext();
                            // Only records whose type equals a ResourceIds value become points;
                            // other records are passed over, and each iteration steps with
                            // MovePrevious.
                            while (!(documentBlocks.HasData()))
                            {
                                short recordContentType = documentBlocks.RecordType;
                                if (recordContentType == ResourceIds.GetInt(102198))
                                {
                                    LoadTopoPoint(documentBlocks, documentBlocks.RecordOffset, documentBlocks.RecordFlags, documentBlocks.RecordChecksum, ref pointCounter);
                                }
                                bool eofNext = documentBlocks.MovePrevious();
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                        finally
                        {
                            documentBlocks.CloseFiles();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads a point and inserts it into DatumPoints only when it is not deleted and
        /// FindPointByName finds no existing point with that name, so a name already present is not
        /// added again.
        /// </summary>
        private void LoadTopoPoint(RecordFile sender, long recordOffset, ushort recordFlags, uint recordChecksum,
                                                                    ref uint codigoContador)
        {
            XPAD.Survey.TTopoPoint topoPoint = new XPAD.Survey.TTopoPoint();
            topoPoint.Load(sender, recordOffset, recordFlags);
            if (!topoPoint.Deleted)
            {
                XPAD.Survey.TTopoPoint point;
                if (!this.Survey.FindPointByName(topoPoint.PointName, 
                                                                                 ResourceIds.GetInt(102202) != 0, 
                                                                                   ResourceIds.GetInt(102206) != 0, out point))
                {
                    topoPoint.Handle = ResourceIds.GetInt(102210);
                    // DataFlags counts down from a ResourceIds base: with base B, step S and
                    // counter c, the first new point gets B − c and the next B − (c + S). The
                    // arithmetic is uint and, in the default unchecked context, wraps instead of
                    // throwing once the counter passes B.
                    topoPoint.DataFlags = (uint)ResourceIds.GetInt(102214) - codigoContador;
                    codigoContador += (uint)ResourceIds.GetInt(102218);
                    topoPoint.LineTypeIndex = EntityLayer.DefaultLineWeight;
                    topoPoint.LayerIndex = this.CadConfig.LayerDatumPoints;
                    topoPoint.ExternalReferencePoint = ResourceIds.GetInt(102222) != 0;
                    topoPoint.PointType = (XPAD.Survey.TPointType)ResourceIds.GetInt(102226);
                    // Insertion is at a fixed index from ResourceIds, so each new point goes in
                    // ahead of points inserted earlier at that index.
                    this.Survey.DatumPoints.Insert(ResourceIds.GetInt(102230), topoPoint);
                }
            }

        }

        // Solo para elementos anexos disponibles
        private void PrepareExternalDocuments(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc progressProc)
        {
            // Counts ExternalReferences entries that are ExternalDocument and marked Loaded,
            // adding a ResourceIds increment for each, and calls LoadExternalDocuments only when
            // the total exceeds a ResourceIds threshold.
            int recordCount = ResourceIds.GetInt(102234);
            // Recuento de registros
            for (int index = ResourceIds.GetInt(102238); index < this.ExternalReferences.Count; index += ResourceIds.GetInt(102246))
            {
                if (this.ExternalReferences[index] is XPAD.Document.ExternalDocument)
                {
                    XPAD.Document.ExternalDocument externalDocument = (XPAD.Document.ExternalDocument)this.ExternalReferences[index];
                    if (externalDocument.Loaded)
                    {
                        recordCount += ResourceIds.GetInt(102242);
                    }
                }
            }
            if (recordCount > ResourceIds.GetInt(102250))
            {
                LoadExternalDocuments(progressProc);
            }
        }

        /// <summary>
        /// Calls Load on each ExternalDocument marked Loaded, passing the app activity and the
        /// progress callback. The try wraps the whole loop, so one failing document stops the
        /// remaining ones and its exception is discarded.
        /// </summary>
        private void LoadExternalDocuments(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc progressProc)
        {
            try
            {
                for (int index = ResourceIds.GetInt(102254); index < this.ExternalReferences.Count; index += ResourceIds.GetInt(102258))
                {
                    if (this.ExternalReferences[index] is XPAD.Document.ExternalDocument)
                    {
                        XPAD.Document.ExternalDocument externalDocument = (XPAD.Document.ExternalDocument)this.ExternalReferences[index];
                        if (externalDocument.Loaded)
                        {
                            externalDocument.Load(XPAD.MainActivity.AppActivity, progressProc);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // ignore
            }
        }
    }
}
