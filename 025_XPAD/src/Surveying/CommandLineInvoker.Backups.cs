/*
 * Manages a survey document's drawing entities, layer visibility and files on disk: it draws and
 * deletes CAD entities, resets visible layers, copies or deletes a project with its companion
 * files and folders, zips it for export, and moves line data and survey settings between this
 * document and another file opened through a second CommandLineInvoker. Deletions and edits of
 * topo points are not applied at once; they are queued in pointIds and modifiedPoints
 * (DeleteEntities with trackTopoIds, AddTopoPoint) and pushed to both Drawing and Survey by
 * FlushTopoChanges, which then clears the queues. Several methods close and reopen the shared
 * reader and put its Position back afterwards.
 */
namespace Surveying {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Ionic.Zip;
    using MIRITIA;
    using MIRITIA.Cad;
    using MIRITIA.Core;
    using MIRITIA.Dialogs;
    using XPAD;
    using XPAD.CAD;
    using XPAD.Document;
    using XPAD.Survey;

    public partial class CommandLineInvoker {
        /// <summary>
        /// Enables the entity and draws it in one fixed mode, then draws it again in a second mode
        /// picked by type: one mode for topo points, another for every other entity type.
        /// </summary>
        public void ClassifyEntity(MIRITIA.Cad.XCAD cad, CadEntity entity) {
            entity.IsEnabled = true;
            entity.DrawWithLayer(this, cad, (DrawingMode)ResourceIds.GetInt(102550));
            if (entity.EntityType() == (int)XPAD.Survey.TEntType.EntTopoPoint) {
                entity.DrawWithLayer(this, cad, (DrawingMode)ResourceIds.GetInt(102558));
            } else {
                entity.DrawWithLayer(this, cad, (DrawingMode)ResourceIds.GetInt(102562));
            }
        }
        /// <summary>
        /// Runs ClassifyEntity on each item in list order; an empty list draws nothing.
        /// </summary>
        public void ClassifyEntities(MIRITIA.Cad.XCAD cad, List<CadEntity> items) {
            CadEntity entity = default (CadEntity);
            for ( int i = 0;i < items.Count ;  i += 1 ) {
                entity = items[i] ;
                ClassifyEntity(cad, entity);
            }		
        }
        /// <summary>
        /// Handles only entities with nonzero DataFlags and Handle, and tries removal from Drawing
        /// before Survey. A removed entity is deleted through the reader and, when trackTopoIds is
        /// set and it is a topo point, its DataFlags value is queued as a deleted topo id for
        /// FlushTopoChanges. An entity that could not be removed is re-enabled instead. Either way
        /// it is taken out of items, so the caller's list keeps only the skipped entities and any
        /// left unprocessed when an exception stops the loop.
        /// </summary>
        public void DeleteEntities(MIRITIA.Cad.XCAD cad, List<CadEntity> items, bool trackTopoIds) {
            // Reader auto-reopen is on only while deleting; the finally block turns it off again
            // even when an exception is swallowed.
            reader.AutoReopen = true;
            try {
                CadEntity entity = default (CadEntity);
                for ( int i = 0;i < items.Count ;  i += 1 ) {
                    entity = items[i] ;
                    if (entity.DataFlags > 0) {
                        if (entity.Handle > 0) {
                            bool removed = Drawing.RemoveItem(entity);
                            if (!removed) {
                                removed = Survey.RemoveItem(entity);
                            } 
                            if (removed) {
                                entity.Delete(reader);
                                if (trackTopoIds && entity.EntityType() == (int)XPAD.Survey.TEntType.EntTopoPoint) {
                                    AddDeletedTopoId(entity.DataFlags);
                                } 
                                if (!Drawing.RemoveItem(entity)) {
                                    bool removedAgain = Survey.RemoveItem(entity);
                                } 
                            } else {
                                entity.IsEnabled = true;
                            } 
                            // Removing the current element shifts the rest left, so the index
                            // steps back to land on the next one: with [A,B,C], removing A at i=0
                            // sets i to -1, and the loop increment brings it to 0, now B.
                            if (items.Remove(entity)) i -= 1;
                        } 
                    } 
                }		
            } catch (System.Exception ) {
            } finally {
                reader.AutoReopen = false;
            }
        }
        /// <summary>
        /// Hides every layer but the current one, then shows each configured survey layer whose
        /// index is not negative, refreshes the drawing and purges survey layers before committing.
        /// If any step throws, all layers are shown instead.
        /// </summary>
        public void ResetLayers() {
            try {
                Layers.HideOthers(Session, CadConfig.CurrentLayer);
                if (CadConfig.LayerDatumPoints >= 0) {
                    Layers.ShowAt(CadConfig.LayerDatumPoints);
                } 
                if (CadConfig.LayerEMP >= 0) {
                    Layers.ShowAt(CadConfig.LayerEMP);
                } 
                if (CadConfig.LayerMeasures >= 0) {
                    Layers.ShowAt(CadConfig.LayerMeasures);
                } 
                if (CadConfig.LayerParcels >= 0) {
                    Layers.ShowAt(CadConfig.LayerParcels);
                } 
                if (CadConfig.LayerPoints >= 0) {
                    Layers.ShowAt(CadConfig.LayerPoints);
                } 
                Drawing.Refresh();
                Survey.PurgeLayers();
                Layers.CommitReverse(Session, CadConfig.CurrentLayer);
            } catch (System.Exception ) {
                Layers.ShowAll(Session, CadConfig.CurrentLayer);
            }
        }
        /// <summary>
        /// Deletes the document, its two backup-extension siblings and its companion files folder
        /// with all its contents. The first failure stops the remaining deletions and is reported
        /// in an error message.
        /// </summary>
        public void DeleteBackupFiles(string documentPath) {
            try {
                if (File.Exists(documentPath)) {
                    File.Delete(documentPath);
                } 
                string backupPath = Path.ChangeExtension(documentPath, BackupExtension2);
                if (File.Exists(backupPath)) {
                    File.Delete(backupPath);
                } 
                string extraPath = Path.ChangeExtension(documentPath, BackupExtension);
                if (File.Exists(extraPath)) {
                    File.Delete(extraPath);
                } 
                // For "/data/job.ext" this gives "/data/job" followed by FilesFolderSuffix, joined
                // with '/'.
                string filesFolder = Path.GetDirectoryName(documentPath) + '/' + Path.GetFileNameWithoutExtension(documentPath) + FilesFolderSuffix;
                if (Directory.Exists(filesFolder)) {
                    DirectoryInfo folder = new DirectoryInfo(filesFolder);
                    folder.Delete(true);
                } 
            } catch (System.Exception ex) {
                MIRITIA.Messages. MessageError((Android.Content.Context)XPAD.MainActivity.AppActivity, "Error while trying to delete document files:" + MIRITIA.Core.Common.CRCR + ex.Message);
            }
        }
        /// <summary>
        /// Does nothing if the document is missing. The old backup is deleted first because
        /// File.Copy without overwrite throws when the target exists. Only a copy failure is
        /// reported; a failing delete propagates to the caller.
        /// </summary>
        private void CopyToBackup(string documentPath) {
            if (File.Exists(documentPath)) {
                string backupPath = Path.ChangeExtension(documentPath, BackupExtension2);
                if (File.Exists(backupPath)) {
                    File.Delete(backupPath);
                } 
                try {
                    File.Copy(documentPath, backupPath);
                } catch (System.Exception ex) {
                    MIRITIA.Messages. MessageError((Android.Content.Context)XPAD.MainActivity.AppActivity, "Error while trying to copy .LPT file" + MIRITIA.Core.Common.CRCR + ex.Message);
                }
            } 
        }
        /// <summary>
        /// Closes the reader so the source file can be copied, then copies the document over
        /// targetPath. The SidecarExtension file, if present, becomes the target's BackupExtension2
        /// file, and the companion files folder is copied across. The source is reopened at the
        /// saved Position. On any failure it is reopened with true as the second argument and false
        /// is returned.
        /// </summary>
        public bool CopyProjectTo(string targetPath) {
            string sourceFile = FilePath;
            long position = reader.Position;
            bool result;
            try {
                reader.CloseFiles();
                if (File.Exists(targetPath)) {
                    File.Delete(targetPath);
                } 
                File.Copy(sourceFile, targetPath);
                string sidecarPath = Path.ChangeExtension(sourceFile, SidecarExtension);
                if (File.Exists(sidecarPath)) {
                    string targetBackup = Path.ChangeExtension(targetPath, BackupExtension2);
                    if (File.Exists(targetBackup)) {
                        File.Delete(targetBackup);
                    } 
                    File.Copy(sidecarPath, targetBackup);
                } 
                string sourceFolder = Path.GetDirectoryName(sourceFile) + '/' + Path.GetFileNameWithoutExtension(sourceFile) + FilesFolderSuffix;
                if (Directory.Exists(sourceFolder)) {
                    string targetFolder = Path.GetDirectoryName(targetPath) + '/' + Path.GetFileNameWithoutExtension(targetPath) + FilesFolderSuffix;
                    if (!Directory.Exists(targetFolder)) {
                        Directory.CreateDirectory(targetFolder);
                    } 
                    
                    DirectoryInfo folder = new DirectoryInfo(sourceFolder);
                    // GetFiles lists only the top level of the folder, so subfolders are not
                    // copied; existing target files are overwritten.
                    FileInfo[] files = folder.GetFiles("*.*");
                    string targetFile;
                    foreach (var file in files) {
                        targetFile = targetFolder + '/' + Path.GetFileName(file.FullName);
                        File.Copy(file.FullName, targetFile,  true);
                    }
                } 
                // Position is restored only if reopening succeeds.
                if (reader.Open(sourceFile,  false)) {
                    reader.Position = position;
                } 
                result = true;
            } catch (System.Exception ) {
                if (reader.Open(sourceFile,  true)) {
                    reader.Position = position;
                } 
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Builds a zip with the document and its BackupExtension file at the archive root, plus
        /// the files and topo folders under their own names. LoadBackup first writes the current
        /// lines and settings into the BackupExtension file, creating it if absent, so it is
        /// normally present when checked. Progress goes 30, 50 (only when that file exists), 60,
        /// 80, 100. Any exception returns false, and nothing is saved if it occurs before Save.
        /// </summary>
        public bool ExportZipArchive(string archivePath, ProgressDialogTaskUpdateProgressProc updateProgress) {
            try {
                string folder = System.IO.Path.GetDirectoryName(sourcePath);
                string filesFolder = System.IO.Path.GetFileNameWithoutExtension(sourcePath) + FilesFolderSuffix;
                string topoFolder = System.IO.Path.GetFileNameWithoutExtension(sourcePath) + TopoFolderSuffix;
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile()) {
                    // An empty directory name places the file at the archive root.
                    Ionic.Zip.ZipEntry documentEntry = zip.AddFile(sourcePath, "");
                    updateProgress(30);
                    string extraPath = Path.ChangeExtension(sourcePath, BackupExtension);
                    LoadBackup(extraPath, false);
                    if (File.Exists(extraPath)) {
                        Ionic.Zip.ZipEntry extraEntry = zip.AddFile(extraPath, "");
                        updateProgress(50);
                    } 
                    if (System.IO.Directory.Exists(System.IO.Path.Combine(folder, filesFolder))) {
                        Ionic.Zip.ZipEntry filesEntry = zip.AddDirectory(System.IO.Path.Combine(folder, filesFolder), filesFolder);
                    } 
                    updateProgress(60);
                    if (System.IO.Directory.Exists(System.IO.Path.Combine(folder, topoFolder))) {
                        zip.AddDirectory(System.IO.Path.Combine(folder, topoFolder), topoFolder);
                    } 
                    updateProgress(80);
                    zip.Save(archivePath);
                    updateProgress(100);
                }
                return true;
            } catch  {
                return false;
            }
        }
        /// <summary>
        /// Opens the file in a separate invoker and copies its line store into this one. The Report
        /// fields read before the copy are then assigned back and written to this session. Survey
        /// settings are taken from the imported document, except AverageElevation and ScaleFactor,
        /// which keep this document's values. Returns false for a missing file or any exception.
        /// </summary>
        public bool ImportArchive(string path) {
            try {
                if (File.Exists(path)) {
                    CommandLineInvoker imported = new CommandLineInvoker();
                    imported.Invoke(path,  false, "", "", "", "", "", ResourceIds.GetDouble(102690), ResourceIds.GetDouble(102698), "", "");
                    ReportHeader header = LineStore.Report;
                    imported.LineStore.CopyTo(LineStore);
                    LineStore.Report.Url = header.Url;
                    LineStore.Report.Note = header.Note;
                    LineStore.Report.Key = header.Key;
                    LineStore.Report.Label = header.Label;
                    LineStore.Report.Hash = header.Hash;
                    LineStore.Report.Author = header.Author;
                    LineStore.Report.Path = header.Path;
                    LineStore.Report.Token = header.Token;
                    LineStore.Report.Title = header.Title;
                    LineStore.WriteTo(Session);
                    // previous is filled with this document's current settings before they are
                    // overwritten, so the two kept values can be copied back.
                    SurveySettings previous = new SurveySettings(imported);
                    SurveyConfig.CopyTo(previous);
                    imported.SurveyConfig.CopyTo(SurveyConfig);
                    SurveyConfig.AverageElevation = previous.AverageElevation;
                    SurveyConfig.ScaleFactor = previous.ScaleFactor;
                    SurveyConfig.Save(Session);
                    imported.CloseDocument(true);
                    return true;
                } 
                return false;
            } catch {
                return false;
            }
        }
        /// <summary>
        /// Imports from the helper file in the app data backup folder; the result and any exception
        /// are ignored.
        /// </summary>
        public void RestoreFromAppData() {
            try {
                string path = XPAD.MainActivity.AppDataFolder + BackupBaseName + System.IO.Path.DirectorySeparatorChar +  "surveyDocumentHelper.json";
                bool restored = ImportArchive(path);
            } catch (Exception ) {
            }
        }
        /// <summary>
        /// Writes this document's state into the file at path: it opens it in a second invoker (as
        /// new when the file does not exist), copies this line store and survey settings into it,
        /// saves both to that invoker's session and closes it. With keepTitle, the target's report
        /// title is set from this store's report.
        /// </summary>
        public bool LoadBackup(string path, bool keepTitle) {
            try {
                bool isNew = !File.Exists(path);
                CommandLineInvoker backup = new CommandLineInvoker();
                backup.Invoke(path, isNew, "", "", "", "", "", ResourceIds.GetDouble(102726), ResourceIds.GetDouble(102734), "", "");
                ReportHeader header = LineStore.Report;
                LineStore.CopyTo(backup.LineStore);
                if (keepTitle) {
                    backup.LineStore.Report.Title = header.Title;
                } 
                SurveyConfig.CopyTo(backup.SurveyConfig);
                backup.LineStore.WriteTo(backup.Session);
                backup.SurveyConfig.Save(backup.Session);
                backup.CloseDocument(true);
                return true;
            } catch {
                return false;
            }
        }
        /// <summary>
        /// Same helper path as RestoreFromAppData, but joined with '/' and written through
        /// LoadBackup with the title kept.
        /// </summary>
        public bool RestoreDefaultBackup() {
            try {
                string path = XPAD.MainActivity.AppDataFolder + BackupBaseName + '/' + "surveyDocumentHelper.json";
                return LoadBackup(path,  true);
            } catch {
                return false;
            }
        }
        /// <summary>
        /// A null bitmap does nothing. Any previous preview is deleted first, outside the try, so a
        /// delete failure propagates. The image is scaled by the smaller of the two ratios to fit
        /// within 800x600 with its aspect kept: 1600x900 gives heightScale 0.667 and widthScale
        /// 0.5, so scale 0.5 and 800x450. It is then saved as JPEG at quality 95, and scaling or
        /// write failures are swallowed.
        /// </summary>
        public void SavePreviewImage(Android.Graphics.Bitmap bitmap) {
            if (bitmap != null) {
                string imagePath = Path.ChangeExtension(FilePath, ImageExtension);
                if (File.Exists(imagePath)) {
                    File.Delete(imagePath);
                } 
                try {
                    float heightScale = 600f / bitmap.Height;
                    float widthScale = 800f / bitmap.Width;
                    float scale = heightScale > widthScale ? widthScale : heightScale;
                    bitmap = Android.Graphics.Bitmap.CreateScaledBitmap(bitmap, (int) (bitmap.Width * scale), (int) (bitmap.Height * scale),  true);
                    using (System.IO.FileStream stream = new System.IO.FileStream(imagePath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None)) {
                        bool compressed = bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 95, stream);
                    }
                } catch {
                }
            } 
        }
        /// <summary>
        /// Queues a new position for the topo point id; it reaches Drawing and Survey only on
        /// FlushTopoChanges. Repeated ids are each appended.
        /// </summary>
        public void AddTopoPoint(uint id, MIRITIA.Core.XYZPoint position) {
            ModifiedTopoPoint point = default (ModifiedTopoPoint);
            point.ID = id;
            point.Position = position;
            modifiedPoints.Add(point);
        }
        public void AddDeletedTopoId(uint id) {
            pointIds.Add(id);
        }
        /// <summary>
        /// Runs only when either queue has entries. Drawing and Survey both read the same queues
        /// through this instance, so they are cleared only after both updates. An exception leaves
        /// them filled for the next flush.
        /// </summary>
        public void FlushTopoChanges() {
            if (modifiedPoints.Count > 0 || pointIds.Count > 0) {
                Drawing.UpdateTopoEntities(reader, this);
                Survey.UpdateTopoEntities(reader, this);
                modifiedPoints.Clear();
                pointIds.Clear();
            } 
        }
    }
}
