/*
 * Imports a record file in place through a backup copy. The source file, plus any sidecar file
 * with BackupExtension, is first copied to a timestamped backup and the original is deleted. The
 * backup is then read record by record, and each record type is sent to a handler that rebuilds
 * the record in a new file at the original path. Every handler receives both RecordFile objects
 * and the running PrimaryKeyID by reference, so the highest record id seen can set the destination
 * counter at the end. On any failure that leaves Result false, the original path is restored from
 * the backup copy.
 */
using System;
using System.IO;
using Android.App;

namespace Surveying
{
	public partial class CommandLineInvoker
	{
		/// <summary>
		/// Returns the backup path through TheFileDstFileName in every case. UpdateDVL is stored
		/// only on the ImportContext, which is reported if an exception escapes the record loop.
		/// TheSyncHeader chooses between Create and Open for the backup. It also decides whether
		/// the loop recovers from errors by resynchronizing or stops at the first one.
		/// </summary>
		private bool ImportDocument(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc TheProgressProc, string theSrcFileName, out string TheFileDstFileName, bool UpdateDVL = true, bool TheSyncHeader = false)
		{
			bool Result;
			string TheDstFileName;
			string FileHeaderName;
			string TheDstFileHeaderName;
			RecordFile SrcCompactDataset;
			bool TheOpenOk;
			RecordFile DstCompactDataset;
			uint PrimaryKeyID;
			long TotalSize;
			int NewProgress;
			int ExportedProgress;
			bool TheCanceled;
			ImportFailure TheFailure;
			// The context is attached to an ImportFailure only when the outer catch fires.
			ImportContext TheContext = new ImportContext();
			TheContext.UpdateMode = UpdateDVL;
			TheContext.Owner = this;

			// Result starts from a resource lookup and keeps that value unless a failure path
			// below overwrites it. The final decision to restore the original file depends on it.
			Result = ResourceIds.GetInt(102918) != 0;
			// The backup sits in the source's directory and is named from the current time
			// formatted with a resource pattern, a resource separator string and the original file
			// name. Its extension is then replaced by another resource string.
			TheDstFileName = Path.Combine(Path.GetDirectoryName(theSrcFileName), string.Format(StringTable.GetString2(15728), DateTime.Now) 
				           	 + StringTable.GetString2(557) + Path.GetFileName(theSrcFileName));
			TheDstFileName = Path.ChangeExtension(TheDstFileName, StringTable.GetString2(15767));
			// The caller gets the backup path even if the import later fails, because the backup
			// file is never deleted here.
			TheFileDstFileName = TheDstFileName; 
			// A sidecar file next to the source, sharing its base name with BackupExtension, is
			// backed up the same way when present. It is not deleted afterwards.
			FileHeaderName = Path.ChangeExtension(theSrcFileName, BackupExtension); 
			if (File.Exists(FileHeaderName))
			{
				TheDstFileHeaderName = Path.Combine(Path.GetDirectoryName(FileHeaderName), string.Format(StringTable.GetString2(15728), DateTime.Now) 
				           	 + StringTable.GetString2(557) + Path.GetFileName(FileHeaderName));
				// File.Copy without the overwrite flag throws if the target already exists, so any
				// earlier backup with the same timestamped name is removed first.
				if (File.Exists(TheDstFileHeaderName)) File.Delete(TheDstFileHeaderName); 
				File.Copy(FileHeaderName, TheDstFileHeaderName); 
			}
			if (File.Exists(TheDstFileName)) File.Delete(TheDstFileName);
			// From here until the import finishes, the data exists only in the backup copy. The
			// original path is free to be rebuilt as the destination.
			File.Copy(theSrcFileName, TheDstFileName); File.Delete(theSrcFileName);

			// ------------------------------------------------------------------------ 
			// open source file
			//
			SrcCompactDataset = new RecordFile(CodePage);
			// Both validation callbacks are attached before the file is opened, so they are in
			// place for any header or record checks that Open or Create performs.
			SrcCompactDataset.RecordHeaderValidating += new XPAD.Document.EventHandler_CheckValidRecordHeader(IsValidRecordHeader);
			SrcCompactDataset.RecordTypeValidating += new XPAD.Document.EventHandler_CheckValidRecordType(IsValidRecordType);
			TheOpenOk = (byte)ResourceIds.GetInt(102922) != 0; 
			// The initial resource value is always replaced by the result of Create or Open. In
			// sync-header mode the backup is opened through Create instead of Open.
			if (TheSyncHeader) TheOpenOk = SrcCompactDataset.Create(TheDstFileName, ResourceIds.GetInt(102926) != 0);
			else TheOpenOk = SrcCompactDataset.Open(TheDstFileName, ResourceIds.GetInt(102930) != 0);
			if (TheOpenOk)
			{
				// ------------------------------------------------------------------------ 
				// open destination file
				// 			
				DstCompactDataset = new RecordFile(CodePage); 
				// The destination is opened at the original path, which was deleted above. If this
				// fails, the else branch restores the original from the backup.
				if (DstCompactDataset.Open(theSrcFileName, ResourceIds.GetInt(102934) != 0))
				{ 
					// Outside sync-header mode, the destination counter is set from the source
					// before any records are written. In sync-header mode it is set only in the
					// finally block, from the tracked PrimaryKeyID.
					if (!TheSyncHeader) DstCompactDataset.SetCounter(SrcCompactDataset);
					// PrimaryKeyID is passed by reference to every handler. Each handler that
					// saves a record folds that record's RecordId into it through TrackRecordId.
					PrimaryKeyID = (uint)ResourceIds.GetInt(102938); 
					try
					{
						try
						{
							// GpsStore.Enabled is set here for the duration of the copy. The
							// finally block assigns it again, whether the loop ends normally or by
							// exception.
							GpsStore.Enabled = ResourceIds.GetInt(102942) != 0;
							DstCompactDataset.AutoReopen = ResourceIds.GetInt(102946) != 0;
							// ------------------------------------------------------------------------ 
							// process
							// 
							TotalSize = SrcCompactDataset.FileLength; 
							// ExportedProgress is the next threshold at which the progress
							// callback fires. TotalSize is captured once from the source length.
							ExportedProgress = ResourceIds.GetInt(102950); 
							TheCanceled = (byte)ResourceIds.GetInt(102954) != 0;
							// Positions the source on its first record before the loop. Each later
							// step happens through MovePrevious at the end of an iteration.
							SrcCompactDataset.MoveNext();
							while (!SrcCompactDataset.HasData())
							{
								try
								{
									// ----------------------------------------- 
									// progress
									NewProgress = (int)(ResourceIds.GetDouble(102958) * SrcCompactDataset.Position / TotalSize);
									if (NewProgress >= ExportedProgress)
									{
										TheProgressProc?.Invoke(NewProgress);
										// The threshold advances by only one step per record. If
										// progress jumps past several steps at once, the callback
										// fires again on the following records until the threshold
										// catches up.
										ExportedProgress += ResourceIds.GetInt(102966); 
									}
									//
									// ----------------------------------------- 
									short TheRecType = SrcCompactDataset.RecordType;
									// Record types up to a resource bound are split into three
									// ranges by subtracting three resource bases. The first range
									// has offsets 0 to 15, the second 0 to 6, and the last uses a
									// sparse switch. Types outside these cases fall through
									// without a handler.
									if (TheRecType <= ResourceIds.GetInt(102970))
									{
										int TheIndex = TheRecType - ResourceIds.GetInt(102974);
										// The explicit 0 to 15 check keeps any negative or larger
										// offset out of the first switch, so such types are tried
										// against the second base instead.
										if (TheIndex >= 0 && TheIndex <= 15)
										{
											switch (TheIndex)
											{
												case 0:
													ImportBasicRecord(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
													break;
												case 1:
													ImportPlainRecord(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
													break;
												case 2:
													SaveCadConfig(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
													break;
												case 3:
													ImportLines(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
													break;
												case 4:
													ExportStandardDocument(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
													break;
												case 5:
													ExportSurveyDocument(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
													break;
												case 6:
													LoadSurveyConfig(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
													break;
												case 7:
													ImportGps(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
													break;
												case 8:
													ExportNoteDocument(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
													break;
												case 9:
													ImportVolumes(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
													break;
												case 10:
													LoadTpsSetup(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
													break;
												case 11:
													ImportTSurface(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
													break;
												case 12:
													ImportTVolume(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
													break;
												case 13:
													ImportSurfaces(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
													break;
												case 14:
													LoadExternalDocument(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
													break;
												case 15:
													ImportExtendedRecord(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
													break;
											}
										}
										else
										{
											// This is only reached when the type missed the first
											// range. A type that falls in both ranges is therefore
											// always handled by the first switch.
											TheIndex = TheRecType - ResourceIds.GetInt(102978);
											if (TheIndex >= 0 && TheIndex <= 6)
											{
												switch (TheIndex)
												{
													case 0:
														ImportDrawing(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 1:
														ImportAnnotation(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 2:
														ImportProfile(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 3:
														ImportCoordinates(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 4:
														ImportLayer(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 5:
														ImportSection(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 6:
														ImportFeatures(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
												}
											}
											else
											{
												// Offsets 0 to 12 and 20 have handlers. Any other
												// offset in this last range, including 13 to 19, is
												// skipped silently.
												switch (TheRecType - ResourceIds.GetInt(102982))
												{
													case 0:
														ImportTopoPoint(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 1:
														ImportParcelLine(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 2:
														ImportMeasureGps(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 3:
														ImportGpsDistance(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 4:
														ImportGpsAlignOffset(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 5:
														ImportFieldbookNote(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 6:
														ImportMeasureTps(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 7:
														ImportSurveyRecord7(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 8:
														ImportSurveyRecord8(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 9:
														ImportSurveyRecord9(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 10:
														ImportSurveyRecord10(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 11:
														ImportSurveyRecord11(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													case 12:
														ImportSurveyRecord12(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
													// Offset 20 is the only case above 12 in this
													// switch.
													case 20:
														ImportSurveyRecord20(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
														break;
												}
											}
										}
									}
									else if (TheRecType == ResourceIds.GetInt(102986))
									{
										ImportSingleRecord(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
									}
									else
									{
										// Types above the bound, other than the single type
										// matched just above, are dispatched by their offset from
										// a fourth resource base.
										switch (TheRecType - ResourceIds.GetInt(102990))
										{
											case 0:
												ImportAuxRecord0(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
												break;
											case 1:
												ImportAuxRecord1(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
												break;
											case 2:
												ImportAuxRecord2(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
												break;
											case 3:
												ImportAuxRecord3(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
												break;
											// Offsets 4 to 10 are listed so that they are
											// deliberately skipped rather than reaching the
											// default case.
											case 4:
											case 5:
											case 6:
											case 7:
											case 8:
											case 9:
											case 10:
												break;
											case 11:
												ImportAuxRecord11(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
												break;
											case 12:
												ImportAuxRecord12(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
												break;
											case 13:
												ImportAuxRecord13(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
												break;
											case 14:
												ImportAuxRecord14(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
												break;
											case 15:
												ImportAuxRecord15(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
												break;
											case 16:
												ImportAuxRecord16(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
												break;
											case 17:
												ImportAuxRecord17(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
												break;
											case 18:
												ImportAuxRecord18(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
												break;
											case 19:
												ImportAuxRecord19(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
												break;
											default:
												// Any other offset is handled only if the type
												// equals one more resource value. Otherwise the
												// record is skipped.
												if (TheRecType == ResourceIds.GetInt(102994))
												{
													ImportLastRecord(SrcCompactDataset.RecordOffset, SrcCompactDataset.RecordFlags, SrcCompactDataset.RecordChecksum, SrcCompactDataset, DstCompactDataset, ref PrimaryKeyID);
												}
												break;
										}
									}
									// The loop advances with MovePrevious. When that call returns
									// false, or TheCanceled is set, sync-header mode
									// resynchronizes and keeps looping, while normal mode records
									// a result and leaves the loop.
									if (!SrcCompactDataset.MovePrevious() || TheCanceled)
									{
										if (TheSyncHeader)
										{
											// TheCanceled is reassigned from a resource before
											// resynchronizing, so the next iteration uses that
											// value rather than the one that triggered this
											// branch.
											TheCanceled = (byte)ResourceIds.GetInt(102998) != 0;
											SrcCompactDataset.Resynchronize();
										}
										else
										{
											// Result is taken from a resource here, and that value
											// decides in the finally block whether the backup is
											// copied back.
											Result = ResourceIds.GetInt(103002) != 0;
											break; 
										}
									}
								}
								catch
								{
									// A failure inside one record's handling is caught per
									// iteration. In sync-header mode it triggers Resynchronize and
									// the loop carries on, while in normal mode Result is set from
									// a resource and the loop stops.
									TheCanceled = (byte)ResourceIds.GetInt(103006) != 0;
									if (TheSyncHeader)
									{
										TheCanceled = (byte)ResourceIds.GetInt(103010) != 0;
										SrcCompactDataset.Resynchronize();
									}
									else
									{
										Result = ResourceIds.GetInt(103014) != 0;
										break; 
									}
								}
							}
						}
						catch (Exception e)
						{
							// Exceptions that escape the per-record catch are wrapped with the
							// import context. The report is posted through RunOnUiThread because
							// Android views may only be touched on the UI thread.
							TheFailure = new ImportFailure();
							TheFailure.Context = TheContext;
							TheFailure.Error = e;
							Result = ResourceIds.GetInt(103018) != 0;
							((Activity)XPAD.MainActivity.AppActivity).RunOnUiThread(new Action(TheFailure.Report));
						}
					}
					// ------------------------------------------------------------------------ 
					// process eof
					//
					finally
					{
						// The finally block runs for normal completion, loop breaks and caught
						// exceptions alike. This keeps the GPS flag, the counter and the file
						// handles consistent on every path.
						GpsStore.Enabled = ResourceIds.GetInt(103022) != 0;
						// In sync-header mode the destination counter is set past the highest id
						// tracked during the copy, offset by a resource increment.
						if (TheSyncHeader) DstCompactDataset.SetCounter(PrimaryKeyID + (uint)ResourceIds.GetInt(103026));
						SrcCompactDataset.CloseFiles(); 
						DstCompactDataset.CloseFiles(); 
						// Both files are closed before the restore, so the copy over the original
						// path is not blocked by an open handle.
						if (!Result) 
						{ 
							File.Delete(theSrcFileName); File.Copy(TheDstFileName, theSrcFileName); 
						} 
					}
				}
				else
				{
					// If the destination could not be opened, both files are closed and the
					// original is rebuilt from the backup. The method then returns false.
					SrcCompactDataset.CloseFiles();
					DstCompactDataset.CloseFiles();
					Result = false;
					File.Delete(theSrcFileName); File.Copy(TheDstFileName, theSrcFileName);
				}
			}
			else
			{
				// If the backup could not be opened or created, the destination was never touched.
				// The original is still restored from the backup and false is returned.
				Result = false;
				File.Delete(theSrcFileName); File.Copy(TheDstFileName, theSrcFileName);
			}
			return Result;
		}
		/// <summary>
		/// Loads an EntityLayer from the source at the given offset and flags, resets its Offset,
		/// writes it to the destination, and updates the running record id. The checksum parameter
		/// is taken only to match the other handlers' signatures.
		/// </summary>
		private void ExportStandardDocument(long TheOffset, ushort TheRecFlags, uint TheChecksum, RecordFile ACompactDataset, 
									 RecordFile BCompactDataset, ref uint TheLastRecordId)
		{
			EntityLayer TheEntityLayer = 
				new EntityLayer(this, ""); 
			TheEntityLayer.Load(ACompactDataset, 
									TheOffset, 
										TheRecFlags); 
			// The Offset loaded from the source is replaced by a resource value before saving, so
			// the saved layer does not carry its position in the backup file.
			TheEntityLayer.Offset = ResourceIds.GetInt(103030); 
			TheEntityLayer.Save(BCompactDataset);
			// This runs after Save, so it reads the RecordId the layer holds once it has been
			// written to the destination.
			TrackRecordId(TheEntityLayer.RecordId, ref TheLastRecordId);
		}
		/// <summary>
		/// Follows the same load, reset-offset, save and track sequence as ExportStandardDocument,
		/// using a SurveyDocument.
		/// </summary>
		private void ExportSurveyDocument(long TheOffset, ushort TheRecFlags, uint TheChecksum, RecordFile ACompactDataset, 
									 RecordFile BCompactDataset, ref uint TheLastRecordId)
		{
			XPAD.Survey.SurveyDocument TheSurveyDocument = 
				new XPAD.Survey.SurveyDocument(this, ""); 
			TheSurveyDocument.Load(ACompactDataset, 
									TheOffset, 
										TheRecFlags); 
			TheSurveyDocument.Offset = ResourceIds.GetInt(103034); 
			TheSurveyDocument.Save(BCompactDataset); 
			TrackRecordId(TheSurveyDocument.RecordId, ref TheLastRecordId);
		}
		/// <summary>
		/// Follows the same load, reset-offset, save and track sequence, using a RasterOverlay. Its
		/// Offset comes from its own resource value.
		/// </summary>
		private void ExportNoteDocument(long TheOffset, ushort TheRecFlags, uint TheChecksum, RecordFile ACompactDataset, 
									 RecordFile BCompactDataset, ref uint TheLastRecordId)
		{
			RasterOverlay TheRasterOverlay = 
				new RasterOverlay(this, ""); 
			TheRasterOverlay.Load(ACompactDataset, 
									TheOffset, 
										TheRecFlags); 
			TheRasterOverlay.Offset = ResourceIds.GetInt(103038); 
			TheRasterOverlay.Save(BCompactDataset); 
			TrackRecordId(TheRasterOverlay.RecordId, ref TheLastRecordId);
		}
	}
}
