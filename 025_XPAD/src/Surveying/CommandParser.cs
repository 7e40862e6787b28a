/*
 * Reads a text file of group-code/value records and, depending on the public method called, builds
 * a surface, hands polylines to a caller-supplied handler, or collects layer or block names. Each
 * public method opens its own StreamReader into the shared reader field and runs the same loop:
 * ReadNextLine advances groupCode and currentText, and flags switched on and off by specific
 * group-0 texts decide which private parser gets the current record. Branches that do not hand off
 * to a parser clear currentText, so the next pass reads a fresh line. Parser branches continue
 * without clearing, so the record a parser stops on is examined again without another read.
 * Failures are shown as a toast carrying the exception message, and the reader is always closed in
 * finally.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using System.IO;
using MIRITIA.Dialogs;
using MIRITIA.Core;
using XPAD.Surfaces;
using XPAD.Survey;
using XPAD.ImportExport;

namespace Surveying
{
	/// <summary>
	/// CommandParser class.
	/// </summary>
	public partial class CommandParser
	{
		/// <summary>
		/// Each extension casing is listed as its own filter entry, so a file chooser matches .dxf,
		/// .Dxf and .DXF names.
		/// </summary>
		public const string DxfFileFilter = "AutoCAD DXF (*.dxf)|*.dxf|AutoCAD DXF (*.dxf)|*.Dxf|AutoCAD DXF (*.dxf)|*.DXF";
		/// <summary>
		/// Reassigned by every public read method, so one instance should run only one read at a
		/// time.
		/// </summary>
		private StreamReader reader;
		private string currentLine;
		private int groupCode;
		private string currentText;
		private int charsRead;
		private long fileLength;
		private bool completed;
		private bool compactOutput;
		private bool hasTail;
		private bool ExportAuxiliaryLines;
		private string currentLayer;
		private TSurface surface;
		private bool ignoreExcludedNames;
		private bool deferPoints;
		private bool deferInsertion;
		private List<TTopoPoint> deferredPoints;
		private List<string> excludedNames;
		private double scaleFactor;
		private List<string> allowedNames;
		private bool importAll;
		private ProgressDialogTaskUpdateProgressProc progressCallback;
		
		private Context context;
		
		private CommandLineInvoker document;
		private string currentFileName;
		private TDXFInOnSavePolyline SavePolylineHandler;
		private int lastProgress;
		private bool importBlocks;
		private bool hasNameMap;
		private EntityCollection entityList;
		private int cachedPointId;
		private Dictionary<string, PageEntry> blockTable;
		private DistanceUnits units;
		private string[] messages;

		/// <summary>
		/// constructor.
		/// </summary>
		/// <param name="appContext">Context</param>
		/// <param name="invoker">CommandLineInvoker</param>
		public CommandParser(Context appContext, CommandLineInvoker invoker)
		{
			// Message texts for the error toasts are loaded once here and indexed by resource ids
			// in each catch block.
			messages = MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(197647));
			this.context = appContext;
			this.document = invoker;
			ignoreExcludedNames = ResourceIds.GetInt(197651) != 0;
			deferPoints = ResourceIds.GetInt(197655) != 0;
			deferInsertion = ResourceIds.GetInt(197659) != 0;
			// The list starts empty and not null, so code that adds deferred points needs no null
			// check.
			deferredPoints = new List<TTopoPoint>();
			excludedNames = null;
			SavePolylineHandler = null;
			lastProgress = ResourceIds.GetInt(197663);
			scaleFactor = ResourceIds.GetDouble(197667);
			importBlocks = ResourceIds.GetInt(197675) != 0;
			hasNameMap = ResourceIds.GetInt(197679) != 0;
			entityList = null;
			cachedPointId = ResourceIds.GetInt(197683);
			blockTable = null;
			importAll = ResourceIds.GetInt(197687) != 0;
			// The default comes from the document's settings; the Units setter can override it
			// before an import.
			units = document.LineStore.Settings.DistanceUnits;
		}

		/// <summary>
		/// event ProgressDialogTaskUpdateProgressProc.
		/// </summary>
		public event ProgressDialogTaskUpdateProgressProc ProgressUpdated
		{
			// Lock-free subscription: the combined delegate is published with CompareExchange, and
			// the loop retries if another thread changed progressCallback between the read and the
			// swap.
			add
			{
				ProgressDialogTaskUpdateProgressProc current, original;
				current = this.progressCallback;
				
				do
				{
					original = current;
					ProgressDialogTaskUpdateProgressProc combined =
						(ProgressDialogTaskUpdateProgressProc)System.Delegate.Combine(original, value);
					current = System.Threading.Interlocked.CompareExchange(
						ref this.progressCallback, combined, original);
				} while (!ReferenceEquals(current, original));
			}
			// Mirrors add, removing the handler with the same retry loop so concurrent subscribe
			// and unsubscribe calls are not lost.
			remove
			{
				ProgressDialogTaskUpdateProgressProc current, original;
				current = this.progressCallback;
				
				do
				{
					original = current;
					ProgressDialogTaskUpdateProgressProc combined =
						(ProgressDialogTaskUpdateProgressProc)System.Delegate.Remove(original, value);
					current = System.Threading.Interlocked.CompareExchange(
						ref this.progressCallback, combined, original);
				} while (!ReferenceEquals(current, original));
			}
		}

		/// <summary>
		/// property DistanceUnits.
		/// </summary>
		public DistanceUnits Units
		{
			set
			{
				units = value;
			}
		}

		/// <summary>
		/// ImportSurface.
		/// </summary>
		public bool ImportSurface(string fileName)
		{
			// The result keeps this resource value unless the read loop finishes without throwing.
			bool result = ResourceIds.GetInt(194799) != 0;
			currentFileName = fileName;
			// FileInfo is read before the reader opens, so a missing file throws here, before the
			// try block, and no toast is shown.
			var fi = new FileInfo(fileName);
			fileLength = fi.Length;
			// Counters and text buffers are reset so state left by an earlier call on this
			// instance does not leak into this import.
			charsRead = ResourceIds.GetInt(194803);
			groupCode = ResourceIds.GetInt(194807);
			currentLine = "";
			currentText = "";
			// Cleared so the finally block saves only a surface created during this import.
			surface = null;
			bool coordinateSection = (byte) ResourceIds.GetInt(194811) != 0;
			bool terminatorSection = (byte) ResourceIds.GetInt(194815) != 0;
			bool pointSection = (byte) ResourceIds.GetInt(194819) != 0;
			document.IsImporting = ResourceIds.GetInt(194823) != 0;
			try
			{
				reader = new StreamReader(fileName);
				// A new line is read only when currentText is no longer than the resource
				// threshold; otherwise the text a parser left behind is processed first.
				while (currentText.Length > ResourceIds.GetInt(194863) || ReadNextLine())
				{
					if (groupCode == 0)
					{
						// An opening marker is confirmed by the next record: its group code and
						// text must both match before a flag is set, and a flag already set is not
						// tested again.
						if (currentText == StringTable.GetString2(34679))
						{
							ReadNextLine();
							if (!pointSection && groupCode == ResourceIds.GetInt(194827))
							{
								if (currentText == StringTable.GetString2(16231))
								{
									pointSection = (byte) ResourceIds.GetInt(194831) != 0;
								}
							}
							if (!coordinateSection && groupCode == ResourceIds.GetInt(194835))
							{
								if (currentText == StringTable.GetString2(16115))
								{
									coordinateSection = (byte) ResourceIds.GetInt(194839) != 0;
								}
							}
						}
					}
					if (groupCode == 0)
					{
						// One closing marker clears both the point and the coordinate flags at
						// once.
						if (currentText == StringTable.GetString2(34701))
						{
							if (pointSection)
							{
								pointSection = (byte) ResourceIds.GetInt(194843) != 0;
							}
							if (coordinateSection)
							{
								coordinateSection = (byte) ResourceIds.GetInt(194847) != 0;
							}
						}
					}
					if (groupCode == 0)
					{
						if (currentText == StringTable.GetString2(34638))
						{
							// This second opening marker gets the same two-record check, but it
							// only switches on the terminator flag.
							ReadNextLine();
							if (!terminatorSection && groupCode == ResourceIds.GetInt(194851))
							{
								if (currentText == StringTable.GetString2(34771))
								{
									terminatorSection = (byte) ResourceIds.GetInt(194855) != 0;
								}
							}
						}
					}
					if (groupCode == 0)
					{
						if (currentText == StringTable.GetString2(34666))
						{
							if (terminatorSection)
							{
								terminatorSection = (byte) ResourceIds.GetInt(194859) != 0;
							}
						}
					}
					// Rows are recognised by the same text that opened the coordinate section; the
					// continue keeps the record ParseCoordinateRow stopped on in currentText.
					if (coordinateSection && groupCode == 0)
					{
						if (currentText == StringTable.GetString2(16115))
						{
							ParseCoordinateRow();
							continue;
						}
					}
					if (pointSection && groupCode == 0)
					{
						if (currentText == StringTable.GetString2(16231))
						{
							ParsePointBlock();
							continue;
						}
					}
					// Inside the terminator section, every group-0 record goes to ParseTerminator
					// whatever its text, and currentText is left as the parser set it.
					if (terminatorSection && groupCode == 0)
					{
						ParseTerminator();
					}
					else
					{
						currentText = "";
					}
				}
				// Reached only when the loop ends without throwing, so an exception leaves the
				// initial result in place.
				result = ResourceIds.GetInt(194867) != 0;
			}
			catch (Exception ex)
			{
				MIRITIA.Core.Toast .MakeText(
					context,
					messages[
						ResourceIds.GetInt(194871)] +
						MIRITIA.Core.Common .CRCR+
						ex.Message,
						(Android.Widget.ToastLength) ResourceIds.GetInt(194875)).Show();
			}
			finally
			{
				// The surface is saved even after an exception, with its area reset first, so a
				// partly read file still stores what was parsed.
				if (surface != null)
				{
					surface.ResetArea();
					surface.Save(document
						.Database);
				}
				if (reader != null)
				{
					reader.Close();
				}
				// IsImporting is restored on every path, including failures.
				document.IsImporting = ResourceIds
					.GetInt(194879) != 0;
			}
			return result;
		}

		/// <summary>
		/// ImportPolylines.
		/// </summary>
		public bool ImportPolylines(string fileName, TDXFInOnSavePolyline
			onSavePolyline)
		{
			bool result = ResourceIds.GetInt(194883) != 0;
			currentFileName = fileName;
			// The handler stays in SavePolylineHandler after this call returns; a later
			// ImportPolylines call replaces it.
			SavePolylineHandler = onSavePolyline;
			var fi = new FileInfo(fileName);
			fileLength = fi.Length;
			charsRead = ResourceIds.GetInt(194887);
			groupCode = ResourceIds.GetInt(194891);
			currentLine = "";
			currentText = "";
			bool inSection = (byte) ResourceIds.GetInt(194895) != 0;
			document.IsImporting = ResourceIds.GetInt(194899) != 0;
			try
			{
				reader = new StreamReader(fileName);
				// Uses the same read-or-reprocess condition as ImportSurface, with its own
				// threshold resource.
				while (currentText.Length > ResourceIds.GetInt(194915) || ReadNextLine())
				{
					if (groupCode == 0)
					{
						if (currentText == StringTable.GetString2(34638))
						{
							ReadNextLine();
							if (!inSection)
							{
								if (groupCode == ResourceIds
									.GetInt(194903))
								{
									if (currentText == StringTable
										.GetString2(34771))
									{
										inSection = (byte) ResourceIds
											.GetInt(194907) != 0;
									}
								}
							}
						}
					}
					if (groupCode == 0)
					{
						if (currentText == StringTable.GetString2(34666))
						{
							if (inSection)
							{
								inSection = (byte) ResourceIds.GetInt(194911) != 0;
							}
						}
					}
					// While inside the section, each group-0 record goes to ParseSeparator, and
					// currentText is not cleared, so the record it ends on is checked again.
					if (inSection && groupCode == 0)
					{
						ParseSeparator();
					}
					else
					{
						currentText = "";
					}
				}
				result = ResourceIds.GetInt(194919) != 0;
			}
			catch (Exception ex)
			{
				MIRITIA.Core.Toast
					.MakeText(context,
					messages[ResourceIds.GetInt(194923)] +
						MIRITIA.Core.Common .CRCR+
						ex.Message,
						(Android.Widget.ToastLength) ResourceIds.GetInt(194927)).Show();
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
				document.IsImporting = ResourceIds.GetInt(194931) != 0;
			}
			return result;
		}

		/// <summary>
		/// ReadLayerNames.
		/// </summary>
		public List<string> ReadLayerNames(string fileName)
		{
			// The list is returned even after an error, holding whatever names were gathered
			// before the failure.
			var result = new List<string>();
			string name;
			bool inSection = (byte) ResourceIds.GetInt(194935) != 0;
			currentText = "";
			try
			{
				reader = new StreamReader(fileName);
				while (currentText.Length > ResourceIds.GetInt(194955) || ReadNextLine())
				{
					// The opening marker and the closing marker are tested in exclusive branches,
					// so one record cannot both open and close the section.
					if (groupCode == 0 && currentText == StringTable.GetString2(34679))
					{
						ReadNextLine();
						if (!inSection && groupCode == ResourceIds
							.GetInt(194939))
						{
							if (currentText == StringTable
								.GetString2(16115))
							{
								inSection = (byte) ResourceIds
									.GetInt(194943) != 0;
							}
						}
					}
					else if (groupCode == 0)
					{
						if (currentText == StringTable.GetString2(34701))
						{
							if (inSection)
							{
								inSection = (byte) ResourceIds.GetInt(194947) != 0;
								// Leaving the section stops reading, so the rest of the file is
								// never scanned.
								break;
							}
						}
					}
					if (inSection && groupCode == 0)
					{
						if (currentText == StringTable.GetString2(16115))
						{
							// ReadLayerName consumes lines up to the next group-0 record; the
							// continue lets that record be examined again, so consecutive entries
							// are not skipped.
							name = ReadLayerName();
							// Names no longer than the threshold, or starting with the excluded
							// prefix, are dropped; empty names fall out whenever the threshold is
							// zero or more.
							if (name.Length <=
								ResourceIds.GetInt(194951) ||
								name.StartsWith(
									StringTable.GetString2(14410)))
							{
								continue;
							}
							result.Add(name);
							continue;
						}
					}
					currentText = "";
				}
			}
			catch (Exception ex)
			{
				MIRITIA.Core.Toast.MakeText(context,
					messages[
						ResourceIds.GetInt(194959)] + MIRITIA.Core.Common.CRCR +
					ex.Message,
					(Android.Widget.ToastLength) ResourceIds.GetInt(194963)).Show();
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
			}
			return result;
		}

		/// <summary>
		/// ReadLayerName.
		/// </summary>
		private string ReadLayerName()
		{
			string c = "";
			// Stops at end of file or at the next group-0 record, which stays in currentText for
			// the caller.
			while (ReadNextLine() && groupCode != 0)
			{
				if (groupCode == ResourceIds.GetInt(194967))
				{
					// If the matching group code appears more than once, the last value wins; it
					// is upper-cased before conversion.
					c = currentText.ToUpper();
					c = MIRITIA.Core.Utils.StringToACADName(c);
				}
			}
			return c;
		}

		/// <summary>
		/// ReadBlockNames.
		/// </summary>
		public List<string> ReadBlockNames(string fileName)
		{
			var result = new List<string>();
			string name;
			bool inSection = (byte) ResourceIds.GetInt(194971) != 0;
			currentText = "";
			try
			{
				reader = new StreamReader(fileName);
				while (currentText.Length > ResourceIds.GetInt(194991) || ReadNextLine())
				{
					// Same scan shape as ReadLayerNames but with a different marker pair and entry
					// text, so the two lists never mix.
					if (groupCode == 0 && currentText == StringTable.GetString2(34638))
					{
						ReadNextLine();
						if (!inSection && groupCode == ResourceIds
							.GetInt(194975))
						{
							if (currentText == StringTable
								.GetString2(34714))
							{
								inSection = (byte) ResourceIds
									.GetInt(194979) != 0;
							}
						}
					}
					else if (groupCode == 0)
					{
						if (currentText == StringTable.GetString2(34666))
						{
							if (inSection)
							{
								inSection = (byte) ResourceIds.GetInt(194983) != 0;
								break;
							}
						}
					}
					if (inSection && groupCode == 0)
					{
						if (currentText == StringTable.GetString2(34727))
						{
							// As with layers, the record ReadBlockName stops on is re-examined
							// through the continue.
							name = ReadBlockName();
							if (name.Length <=
								ResourceIds.GetInt(194987) ||
								name.StartsWith(
									StringTable.GetString2(14410)))
							{
								continue;
							}
							result.Add(name);
							continue;
						}
					}
					currentText = "";
				}
			}
			catch (Exception ex)
			{
				MIRITIA.Core.Toast.MakeText(context,
					messages[
						ResourceIds.GetInt(194995)] + MIRITIA.Core.Common.CRCR +
					ex.Message,
					(Android.Widget.ToastLength) ResourceIds.GetInt(194999)).Show();
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
			}
			return result;
		}

		/// <summary>
		/// ReadBlockName.
		/// </summary>
		private string ReadBlockName()
		{
			string c = "";
			// Reads the entry's records up to the next group-0 record, which the caller processes
			// next.
			while (ReadNextLine() && groupCode != 0)
			{
				if (groupCode == ResourceIds.GetInt(195003))
				{
					// Block names are only trimmed, not upper-cased or converted as layer names
					// are; for example, " Tree A " becomes "Tree A".
					c = currentText.Trim();
				}
			}
			return c;
		}
	}
}
