/*
 * Each method copies one record from a source RecordFile to a target RecordFile in the same fixed
 * order. It loads the record at the given offset, in most cases passing version as well, then
 * assigns an integer from ResourceIds to one property, and then saves to target. Some methods
 * build a fresh record object per call and then pass its identifier and the caller's maxId by
 * reference to UpdateMaxId. Others reuse a store object held by the class, such as CadConfig or
 * VolumeStore, so each call replaces the state that store held before. All methods share one
 * signature, so the caller can dispatch to any of them alike.
 */
namespace Surveying {
    
    public partial class CommandLineInvoker {
        
        /// <summary>
        /// Builds a new external document with empty strings and flags from ResourceIds,
        /// round-trips it from source to target, and reports its RecordId to UpdateMaxId.
        /// </summary>
        private void LoadExternalDocument(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            
            // Each "!= 0" turns a ResourceIds integer into a bool: 0 gives false and any other
            // value gives true. The short cast keeps only the low 16 bits, so 70000 would become
            // 4464.
            XPAD.Document.ExternalDocument record = new XPAD.Document.ExternalDocument(this, "", ResourceIds.GetInt(103042) 
                        != 0, "", ((short)(ResourceIds.GetInt(103046))), ResourceIds.GetInt(103050) 
                        != 0, ResourceIds.GetInt(103054) 
                        != 0, "");
            record.Load(source, offset, version);
            // Assigned after Load and before Save, so the value written to target is the
            // ResourceIds one rather than anything Load may have set.
            record.StreamPosition = (ResourceIds.GetInt(103058));
            record.Save(target);
            UpdateMaxId(record.RecordId, ref maxId);
        }
        
        private void SaveCadConfig(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            // CadConfig is a member, not a local, so loading here overwrites whatever the previous
            // call left in it; maxId is not touched.
            this.CadConfig.Load(source, offset, version);
            this.CadConfig.StreamPosition = (ResourceIds.GetInt(103062));
            this.CadConfig.Save(target);
        }
        
        private void ImportVolumes(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            // Same load, set, save pattern on the shared VolumeStore, but through Read, Sequence
            // and Write.
            this.VolumeStore.Read(source, offset, version);
            this.VolumeStore.Sequence = (ResourceIds.GetInt(103066));
            this.VolumeStore.Write(target);
        }
        
        private void ImportLines(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            // LineStore follows the same pattern through ReadFrom, Revision and WriteTo.
            this.LineStore.ReadFrom(source, offset, version);
            this.LineStore.Revision = (ResourceIds.GetInt(103070));
            this.LineStore.WriteTo(target);
        }
        
        private void ImportGps(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            // Source and offset go to SetSequence and target goes to Load, with Timestamp assigned
            // between the two calls; the order is kept as written.
            this.GpsStore.SetSequence(source, offset, version);
            this.GpsStore.Timestamp = (ResourceIds.GetInt(103074));
            this.GpsStore.Load(target);
        }
        
        private void LoadSurveyConfig(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            // The first call is qualified with this and the next two are not, yet all three refer
            // to the same SurveyConfig member.
            this.SurveyConfig.Load(source, offset, version);
            SurveyConfig.StreamPosition = (ResourceIds.GetInt(103078));
            SurveyConfig.Save(target);
        }
        
        private void LoadTpsSetup(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            this.TpsConfig.Load(source, offset, version);
            this.TpsConfig.StreamPosition = (ResourceIds.GetInt(103082));
            this.TpsConfig.Save(target);
        }
        
        private void ImportSurfaces(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            // SurfaceStore is shared across calls, unlike ImportTSurface below, which creates its
            // own TSurface each time.
            this.SurfaceStore.Load(source, offset, version);
            this.SurfaceStore.StreamPosition = (ResourceIds.GetInt(103086));
            this.SurfaceStore.Save(target);
        }
        
        private void ImportTSurface(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            
            // A new TSurface is created per call, so nothing carries over between calls except
            // what UpdateMaxId does with maxId.
            XPAD.Surfaces.TSurface record = new XPAD.Surfaces.TSurface(this, "");
            record.Load(source, offset, version);
            record.StreamPosition = (ResourceIds.GetInt(103090));
            record.Save(target);
            UpdateMaxId(record.RecordId, ref maxId);
        }
        
        private void ImportTVolume(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            
            // Same per-call pattern as ImportTSurface, applied to a new TVolume.
            XPAD.Surfaces.TVolume record = new XPAD.Surfaces.TVolume(this, "");
            record.Load(source, offset, version);
            record.StreamPosition = (ResourceIds.GetInt(103094));
            record.Save(target);
            UpdateMaxId(record.RecordId, ref maxId);
        }
        
        private void ImportBasicRecord(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            // Reads without the version argument and calls neither UpdateMaxId nor anything else
            // that uses maxId.
            PageEntry record = new PageEntry();
            record.ReadFrom(source, offset);
            record.Handle = (ResourceIds.GetInt(103098));
            record.Commit(target);
        }
        
        private void ImportPlainRecord(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            // Same as ImportBasicRecord, but uses LayerInfo with WriteTo as the save step.
            LayerInfo record = new LayerInfo();
            record.ReadFrom(source, offset);
            record.Handle = (ResourceIds.GetInt(103102));
            record.WriteTo(target);
        }
        
        private void ImportDrawing(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            CadLine record = new CadLine();
            record.LoadFields(source, offset);
            record.Handle = (ResourceIds.GetInt(103106));
            record.Save(target);
            // For this record type it is DataFlags, not an Id or RecordId member, that is passed
            // to UpdateMaxId.
            UpdateMaxId(record.DataFlags, ref maxId);
        }
        
        private void ImportSection(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            PolylineEntity record = new PolylineEntity();
            // Unlike CadLine, this Load does take version; DataFlags again goes to UpdateMaxId.
            record.Load(source, offset, version);
            record.Handle = (ResourceIds.GetInt(103110));
            record.Save(target);
            UpdateMaxId(record.DataFlags, ref maxId);
        }
        
        private void ImportFeatures(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            PointRecord record = new PointRecord();
            record.Load(source, offset, version);
            // Here the ResourceIds value goes to Position rather than Handle or StreamPosition.
            record.Position = (ResourceIds.GetInt(103114));
            // Save takes a second argument, a bool derived from ResourceIds being nonzero; there
            // is no UpdateMaxId call afterwards.
            record.Save(target, ResourceIds.GetInt(103118) 
                        != 0);
        }
        
        private void ImportProfile(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            CircleEntity record = new CircleEntity();
            // Follows the same steps as ImportSection, using CircleEntity.
            record.Load(source, offset, version);
            record.Handle = (ResourceIds.GetInt(103122));
            record.Save(target);
            UpdateMaxId(record.DataFlags, ref maxId);
        }
        
        private void ImportCoordinates(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            CadArc record = new CadArc();
            // LoadFrom gets no version argument.
            record.LoadFrom(source, offset);
            record.Handle = (ResourceIds.GetInt(103126));
            record.Save(target);
            UpdateMaxId(record.DataFlags, ref maxId);
        }
        
        private void ImportLayer(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            TextEntity record = new TextEntity();
            // Load here takes only source and offset.
            record.Load(source, offset);
            record.Handle = (ResourceIds.GetInt(103130));
            record.Save(target);
            UpdateMaxId(record.DataFlags, ref maxId);
        }
        
        private void ImportAnnotation(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            PointEntity record = new PointEntity();
            // Initialize is the load step for PointEntity; it gets no version argument.
            record.Initialize(source, offset);
            record.Handle = (ResourceIds.GetInt(103134));
            record.Save(target);
            UpdateMaxId(record.DataFlags, ref maxId);
        }
        
        private void ImportTopoPoint(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            
            // The survey and fieldbook records from here down pass their Id member to UpdateMaxId.
            XPAD.Survey.TTopoPoint record = new XPAD.Survey.TTopoPoint();
            record.Load(source, offset, version);
            record.StreamPosition = (ResourceIds.GetInt(103138));
            record.Save(target);
            UpdateMaxId(record.Id, ref maxId);
        }
        
        private void ImportParcelLine(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            
            XPAD.Survey.ParcelLine record = new XPAD.Survey.ParcelLine();
            // Same steps as ImportTopoPoint, using ParcelLine.
            record.Load(source, offset, version);
            record.StreamPosition = (ResourceIds.GetInt(103142));
            record.Save(target);
            UpdateMaxId(record.Id, ref maxId);
        }
        
        private void ImportFieldbookNote(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            
            XPAD.FieldbookNote record = new XPAD.FieldbookNote();
            // Each call creates its own note, so loaded data never leaks between calls.
            record.Load(source, offset, version);
            record.StreamPosition = (ResourceIds.GetInt(103146));
            record.Save(target);
            UpdateMaxId(record.Id, ref maxId);
        }
        
        private void ImportMeasureTps(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            XPAD.FieldbookMeasureTPS record = new XPAD.FieldbookMeasureTPS();
            // Load receives version, so the record can read in a way that depends on it.
            record.Load(source, offset, version);
            record.StreamPosition = (ResourceIds.GetInt(103150));
            record.Save(target);
            UpdateMaxId(record.Id, ref maxId);
        }
        
        private void ImportMeasureGps(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            XPAD.FieldbookMeasureGPS record = new XPAD.FieldbookMeasureGPS();
            // Same steps as ImportMeasureTps, using FieldbookMeasureGPS.
            record.Load(source, offset, version);
            record.StreamPosition = (ResourceIds.GetInt(103154));
            record.Save(target);
            UpdateMaxId(record.Id, ref maxId);
        }
        
        private void ImportGpsDistance(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            XPAD.FieldbookMeasureGPSDistDist record = new XPAD.FieldbookMeasureGPSDistDist();
            // This Load is called without version, unlike the other fieldbook measurements above.
            record.Load(source, offset);
            record.StreamPosition = (ResourceIds.GetInt(103158));
            record.Save(target);
            UpdateMaxId(record.Id, ref maxId);
        }
        
        private void ImportGpsAlignOffset(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) {
            XPAD.FieldbookMeasureGPSAlignOffset record = new XPAD.FieldbookMeasureGPSAlignOffset();
            // Also loads without version; its Id is passed to UpdateMaxId, as in every fieldbook
            // import.
            record.Load(source, offset);
            record.StreamPosition = (ResourceIds.GetInt(103162));
            record.Save(target);
            UpdateMaxId(record.Id, ref maxId);
        }
    }
}
