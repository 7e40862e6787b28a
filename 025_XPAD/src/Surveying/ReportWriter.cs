/*
 * Exports the invoker's survey to a text file of '#'-tagged records, each one line of
 * tab-separated KEY="value" pairs built in a StringBuilder. WriteReport opens the single
 * StreamWriter held in a field, then calls the section writers in a fixed order: header, data
 * settings, fieldbook closure, datum points, topo points and fieldbook entries. The section
 * writers all use that field, so they only work while WriteReport has the file open. Collections
 * are walked from last index to first. Fieldbook entries are dispatched by entity type to a writer
 * for each kind, and notes and GPS measures marked deleted produce no lines.
 */
using System;
using System.IO;
using System.Text;
using MIRITIA.Core;


namespace Surveying
{
	/// <summary>
	/// An exportation to ASCII format.
	/// </summary>
	internal class ReportWriter
	{
		/// <summary>
		/// Stream to write.
		/// </summary>
		private StreamWriter writer;
		/// <summary>
		/// Source of all exported data: FilePath names the document in the header, and Survey
		/// supplies datum points, topo points and fieldbook entries.
		/// </summary>
		private readonly CommandLineInvoker invoker;



		/// <summary>
		/// Initializes the exportation.
		/// </summary>
		public ReportWriter(CommandLineInvoker invoker)
		{
			this.invoker = invoker;
			// Stays null until WriteReport opens a file, which lets the finally block skip closing
			// when no writer was created.
			this.writer = null;
		}



		/// <summary>
		/// Exportation execution.
		/// </summary>
		/// <param name="path">Export file path.</param>
		public void WriteReport(string path)
		{
			try
			{
				// StreamWriter(string) creates the file or overwrites an existing one at path; it
				// does not append.
				this.writer = new StreamWriter(path);

				// Format and document header.
				this.WriteHeader();

				// Fieldbook data.
				this.WriteDataSettings();

				// Fieldbook closure.
				this.WriteFieldbookClosure();

				// Control points in fieldbook.
				this.WriteDatumPoints();
				
				// Topo points in survey.
				this.WriteTopoPoints();

				// Fieldbook data.
				this.WriteFieldbook();
			}
			catch (Exception ex)
			{
				// Any failure, whether opening the file, casting an entry or formatting a value,
				// is shown to the user and swallowed. The caller gets no exception, and a partly
				// written file may remain.
				MIRITIA.Messages.MessageError(Android.App.Application.Context, "Export error." + Common.CRCR + ex.Message);
			}
			finally
			{
				if (this.writer != null)
				{
					// Closing flushes buffered text to disk and releases the file handle, and it
					// runs after both success and failure.
					this.writer.Close();
				}
			}
		}
		
		
		
		
		/// <summary>
		/// Format and document header.
		/// </summary>
		private void WriteHeader()
		{
			// Exchange format description and version.
			StringBuilder sb = new StringBuilder();

			// The format tag is followed directly by the application name, with no separator, then
			// " Ver " and the version.
			sb.Append("#XVC_1");
			sb.Append(XPAD.MainActivity.APP_NAME);
			sb.Append(" Ver ");
			sb.Append(XPAD.MainActivity.APP_VERSION);

			// Common.CR ends every record written by this class.
			this.writer.Write(sb.ToString() + Common.CR);


			// Document info.
			sb.Length = 0;

			sb.Append("#DOC\tID=\"");
			// Only the file name of the invoker's document, without its directory, goes into ID.
			sb.Append(Path.GetFileName(this.invoker.FilePath));
			sb.Append("\"\tDATE=\"");
			// DATE and TIME use the device's local clock at export time.
			sb.Append(this.FormatDate(DateTime.Now));
			sb.Append("\"\tTIME=\"");
			sb.Append(this.FormatTime(DateTime.Now));


			this.writer.Write(sb.ToString() + Common.CR);
		}



		/// <summary>
		/// Fieldbook data.
		/// </summary>
		private void WriteDataSettings()
		{
			StringBuilder sb = new StringBuilder();

			// These offsets and multipliers are constants and never depend on the survey.
			sb.Append("#DATA\tOUTPUT_FID_OFFSET=\"-1\"");
			sb.Append("\tOUTPUT_FID_MULTIPLY=\"1\"");
			sb.Append("\tOUTPUT_SUBFID_OFFSET=\"1\"");
			sb.Append("\tOUTPUT_SUBFID_MULTIPLY=\"1\"");
			sb.Append("\tDATAFILE_FID_OFFSET=\"-1\"");

			this.writer.Write(sb.ToString() + Common.CR);
		}
		
		
		
		/// <summary>
		/// Fieldbook closure.
		/// </summary>
		private void WriteFieldbookClosure()
		{
		}
		
		
		
		/// <summary>
		/// Topo points in survey.
		/// </summary>
		private void WriteTopoPoints()
		{
			// Walking from the last index to the first writes points in reverse collection order.
			// An element that is not a TTopoPoint throws InvalidCastException, which ends the
			// whole export.
			for (int i = this.invoker.Survey.TopoPoints.Count - 1; i >= 0; i--)
			{
				XPAD.Survey.TTopoPoint p = (XPAD.Survey.TTopoPoint)this.invoker.Survey.TopoPoints[i];
				this.WriteTopoPoint(p);
			}
		}
		
		
		
		/// <summary>
		/// Datum points in survey.
		/// </summary>
		private void WriteDatumPoints()
		{
			// Datum points are cast to the same TTopoPoint type as topo points and share
			// WriteTopoPoint with them.
			for (int i = this.invoker.Survey.DatumPoints.Count - 1; i >= 0; i--)
			{
				XPAD.Survey.TTopoPoint p = (XPAD.Survey.TTopoPoint)this.invoker.Survey.DatumPoints[i];
				this.WriteTopoPoint(p);
			}
		}
		
		
		
		/// <summary>
		/// Writes the survey points.
		/// </summary>
		/// <param name="point">Topo point.</param>
		private void WriteTopoPoint(XPAD.Survey.TTopoPoint point)
		{
		}
		
		
		
		/// <summary>
		/// Fieldbook elements.
		/// </summary>
		private void WriteFieldbook()
		{
			// Walks in reverse order, so the newest-indexed entry is written first. Every entry
			// must be a CadEntity, or the cast throws.
			for (int i = this.invoker.Survey.Fieldbook.Count - 1; i >= 0; i--)
			{
				CadEntity op = (CadEntity)this.invoker.Survey.Fieldbook[i];

				// EntityType is compared with values looked up through ResourceIds. An entity that
				// matches none of the five is skipped with no output.
				if (op.EntityType() == ResourceIds.GetInt(163787))
				{
					//
					// Note.
					//
					XPAD.FieldbookNote fn = (XPAD.FieldbookNote)this.invoker.Survey.Fieldbook[i];
					this.WriteNote(fn);
				}
				else if (op.EntityType() == ResourceIds.GetInt(163791))
				{
					//
					// GPS measure.
					//
					XPAD.FieldbookMeasureGPS gpsMeasure = (XPAD.FieldbookMeasureGPS)this.invoker.Survey.Fieldbook[i];
					this.WriteGpsMeasure(gpsMeasure);
				}
				else if (op.EntityType() == ResourceIds.GetInt(163795))
				{
					//
					// GPS measure (DistDist).
					//
					XPAD.FieldbookMeasureGPSDistDist gpsDistDistMeasure = (XPAD.FieldbookMeasureGPSDistDist)this.invoker.Survey.Fieldbook[i];
					this.WriteGpsDistDistMeasure(gpsDistDistMeasure);
				}
				else if (op.EntityType() == ResourceIds.GetInt(163799))
				{
					//
					// GPS measure (AlignOffset).
					//
					XPAD.FieldbookMeasureGPSAlignOffset gpsAlignOffsetMeasure = (XPAD.FieldbookMeasureGPSAlignOffset)this.invoker.Survey.Fieldbook[i];
					this.WriteGpsAlignOffsetMeasure(gpsAlignOffsetMeasure);
				}
				else if (op.EntityType() == ResourceIds.GetInt(163803))
				{
					//
					// TPS measure.
					//
					XPAD.FieldbookMeasureTPS tpsMeasure = (XPAD.FieldbookMeasureTPS)this.invoker.Survey.Fieldbook[i];
					this.WriteTpsMeasure(tpsMeasure);
				}
			}
		}
		
		
		
		/// <summary>
		/// Writes note.
		/// </summary>
		/// <param name="note">Note.</param>
		private void WriteNote(XPAD.FieldbookNote note)
		{
			#region Body
			// A deleted note produces no line at all.
			if (!note.Deleted)
			{
				StringBuilder sb = new StringBuilder();

				sb.Append("#XSI\tCODE=\"NOTE\"");
				sb.Append("\tTEXT=\"");
				// Note text goes through FormatLargeText, so line breaks inside the note are
				// rewritten before they reach the file.
				sb.Append(this.FormatLargeText(note.Note));

				this.writer.Write(sb.ToString() + Common.CR);
			}
			#endregion
		}
		
		
		
		/// <summary>
		/// Writes TPS measure.
		/// </summary>
		/// <param name="tpsMeasure">TPS measure.</param>
		private void WriteTpsMeasure(XPAD.FieldbookMeasureTPS tpsMeasure)
		{
			#region Body
			bool deleted = tpsMeasure.Deleted;
			#endregion
		}
		
		
		
		/// <summary>
		/// Writes GPS measure.
		/// </summary>
		/// <param name="gpsMeasure">GPS measure.</param>
		private void WriteGpsMeasure(XPAD.FieldbookMeasureGPS gpsMeasure)
		{
			#region Body
			#region Time Conversion
			// Time conversion.
			TimeSpan ts = gpsMeasure.UTCDateTimeBegin.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, 0));
			int sec = ts.Days / 365;
			TimeSpan tspan = new TimeSpan(sec * 24, 0, 0, 0);

			ts = ts.Subtract(tspan);

			int secs = (int)ts.TotalSeconds;


			ts = gpsMeasure.UTCDateTimeEnd.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, 0));
			int sec2 = ts.Days / 365;
			tspan = new TimeSpan(sec * 24, 0, 0, 0);

			ts = ts.Subtract(tspan);

			int secs2 = (int)ts.TotalSeconds;
			#endregion



			// The time values above are computed before this check, so deleted measures still
			// compute them but write nothing.
			if (!gpsMeasure.Deleted)
			{
				StringBuilder sb = new StringBuilder();


				//
				// Measure start.
				//
				#region Measure Start
				sb.Append("#XSI\tCODE=\"MEASURE\"");
				// FID and SUBFID come from the begin time computed above. The two DATALAYER fields
				// come from sec2 and secs2, computed from the end time.
				sb.Append("\tFID=\"");
				sb.Append(sec.ToString());
				sb.Append("\"\tSUBFID=\"");
				sb.Append(secs.ToString());
				sb.Append("\"\tFID_DATALAYER=\"");
				sb.Append(sec2.ToString());
				sb.Append("\"\tSUBFID_DATALAYER=\"");
				sb.Append(secs2.ToString());

				this.writer.Write(sb.ToString() + Common.CR);
				#endregion


				// Resetting Length reuses the same builder for the next record instead of
				// allocating a new one.
				sb.Length = 0;


				//
				// GPS point ID TC1.
				//
				#region GPS Point ID TC1
				sb.Append("#XSI\tCODE=\"");
				// The record code depends on the receiver model. The PREXISO GNSS ID gets
				// GPSPRECISOID, models for which IsZenith35Series is true get GPSTSC1ANTENNAID,
				// and any other model leaves CODE empty.
				if (gpsMeasure.GPSModelID == XPAD.Instruments.InstrumentsProfiles.ID_GPS_PREXISO_GNSS)
				{
					sb.Append("GPSPRECISOID");
				}
				else if (XPAD.Instruments.InstrumentsProfiles.IsZenith35Series(gpsMeasure.GPSModelID))
				{
					sb.Append("GPSTSC1ANTENNAID");
				}
				sb.Append("\"");

				sb.Append("\tHANTENNA=\"");
				// Formats come from Common.nfs with an explicit format provider, so the output
				// does not follow the thread's current culture.
				sb.Append(gpsMeasure.RoverAntennaHeight.ToString(Common.nfs.Angle, Common.nfs.nfi));
				sb.Append("\"");

				sb.Append("\tVANTENNA=\"");
				sb.Append(gpsMeasure.RoverAntennaHeight.ToString(Common.nfs.Angle, Common.nfs.nfi));
				sb.Append("\"");
				sb.Append("\tUNITS=\"1\"");

				this.writer.Write(sb.ToString() + Common.CR);
				#endregion


				sb.Length = 0;


				//
				// GPS point ID TC2.
				//
				#region GPS Point ID TC2
				sb.Append("#XSI\tCODE=\"");
				// This record is written for every non-deleted GPS measure, whatever the receiver
				// model.
				sb.Append("GPSTSC2ANTENNAID\"");

				sb.Append("\tHANTENNA=\"");
				sb.Append(gpsMeasure.RoverAntennaHeight.ToString(Common.nfs.Angle, Common.nfs.nfi));
				sb.Append("\"");

				sb.Append("\tVANTENNA=\"");
				sb.Append(gpsMeasure.RoverAntennaHeight.ToString(Common.nfs.Angle, Common.nfs.nfi));

				this.writer.Write(sb.ToString() + Common.CR);
				#endregion


				sb.Length = 0;


				//
				// GPS point ID rover.
				//
				#region GPS Point ID Rover
				sb.Append("#XSI\tCODE=\"");
				sb.Append("GPS");
				sb.Append("\"");

				sb.Append("\tPROJECT_DATE=\"");
				// PROJECT_DATE carries only the hour, minute and second of RecordDateTime, as
				// formatted by FormatTime.
				sb.Append(this.FormatTime(gpsMeasure.RecordDateTime));
				sb.Append("\"");

				sb.Append("\tLAT=\"");
				// The stored latitude is treated as radians and converted to degrees. For example,
				// 0.785398 × 180 / π ≈ 45.0.
				sb.Append((gpsMeasure.PointGPSPos.Latitude * 180.0 / Math.PI).ToString(Common.nfs.Angle, Common.nfs.nfi));
				sb.Append("\"");

				sb.Append("\tLON=\"");
				sb.Append((gpsMeasure.PointGPSPos.Longitude * 180.0 / Math.PI).ToString(Common.nfs.Angle, Common.nfs.nfi));
				sb.Append("\"");

				sb.Append("\tALT=\"");
				// Height is written as stored, with no unit conversion.
				sb.Append(gpsMeasure.PointGPSPos.Height.ToString(Common.nfs.Dcml6, Common.nfs.nfi));
				sb.Append("\"");

				sb.Append("\tHRMS=\"");
				sb.Append(gpsMeasure.HRMS.ToString(Common.nfs.Dcml6, Common.nfs.nfi));
				sb.Append("\"");

				sb.Append("\tVRMS=\"");
				sb.Append(gpsMeasure.VRMS.ToString(Common.nfs.Dcml6, Common.nfs.nfi));
				sb.Append("\"");

				sb.Append("\tPDOP=\"");
				sb.Append(gpsMeasure.HDOP.ToString(Common.nfs.Dcml3, Common.nfs.nfi));
				sb.Append("\"");

				sb.Append("\tPREC=\"");
				sb.Append(gpsMeasure.VDOP.ToString(Common.nfs.Dcml3, Common.nfs.nfi));
				sb.Append("\"");

				// Any quality not listed here, including one added later to GPSFixQuality, is
				// exported as "Unspecified".
				if (gpsMeasure.Quality == MIRITIA.Instruments.GPS.GPSFixQuality.fqRTKFixed)
				{
					sb.Append("\tMETHOD=\"RTK-Fixed\"");
				}
				else if (gpsMeasure.Quality == MIRITIA.Instruments.GPS.GPSFixQuality.fqRTKFloat)
				{
					sb.Append("\tMETHOD=\"RTK\"");
				}
				else if (gpsMeasure.Quality == MIRITIA.Instruments.GPS.GPSFixQuality.fqDGPS)
				{
					sb.Append("\tMETHOD=\"DGPS\"");
				}
				else if (gpsMeasure.Quality == MIRITIA.Instruments.GPS.GPSFixQuality.fqAutonomous)
				{
					sb.Append("\tMETHOD=\"SPP\"");
				}
				else
				{
					sb.Append("\tMETHOD=\"Unspecified\"");
				}

				sb.Append("\"");

				this.writer.Write(sb.ToString() + Common.CR);
				#endregion


				//
				// Dependency point.
				//
				#region Dependency TP20
				if ((gpsMeasure.State & XPAD.FieldbookMeasureGPS.Update) == XPAD.FieldbookMeasureGPS.Update)
				{
					sb.Length = 0;
					sb.Append("#XSI\tCODE=\"TP0\"");
					sb.Append("\tNAME=\"");
					sb.Append(gpsMeasure.PointName);
					sb.Append("\"");
					sb.Append("\tNORTHING=\"");
					// NORTHING comes from Y and EASTING from X, so the axes are swapped relative
					// to the field order.
					sb.Append(gpsMeasure.PointPos.Y.ToString(Common.nfs.Dcml6, Common.nfs.nfi));
					sb.Append("\"");
					sb.Append("\tEASTING=\"");
					sb.Append(gpsMeasure.PointPos.X.ToString(Common.nfs.Dcml6, Common.nfs.nfi));

					// When Z has no value, the HEIGHT key is left out entirely rather than written
					// empty.
					if (gpsMeasure.PointPos.Z.IsValue)
					{
						sb.Append("\"\tHEIGHT=\"");
						sb.Append(gpsMeasure.PointPos.Z.Value.ToString(Common.nfs.Dcml6, Common.nfs.nfi));
					}

					sb.Append("\"\tDESCRIPTION=\"");
					// A null PointDesc throws inside FormatLargeText, and WriteReport reports that
					// as an export error.
					sb.Append(this.FormatLargeText(gpsMeasure.PointDesc));

					this.writer.Write(sb.ToString() + Common.CR);
				}
				#endregion
			}
			#endregion
		}
		
		
		
		/// <summary>
		/// Writes GPS DistDist measure.
		/// </summary>
		/// <param name="gpsDistDistMeasure">GPS DistDist measure.</param>
		private void WriteGpsDistDistMeasure(XPAD.FieldbookMeasureGPSDistDist gpsDistDistMeasure)
		{
			#region Body
			bool deleted = gpsDistDistMeasure.Deleted;
			#endregion
		}
		
		
		
		/// <summary>
		/// Writes GPS alignment (AlignOffset) measure.
		/// </summary>
		/// <param name="gpsAlignOffsetMeasure">GPS alignment (AlignOffset) measure.</param>
		private void WriteGpsAlignOffsetMeasure(XPAD.FieldbookMeasureGPSAlignOffset gpsAlignOffsetMeasure)
		{
			bool deleted = gpsAlignOffsetMeasure.Deleted;
		}
		
		
		
		/// <summary>
		/// Date format: YYYY/MM/DD.
		/// </summary>
		private string FormatDate(DateTime date)
		{
			StringBuilder sb = new StringBuilder();

			// The year is not padded, but month and day are padded to two digits. For example,
			// month 3 and day 7 become "03" and "07", separated by slashes.
			sb.Append(date.Year.ToString());
			sb.Append("/");
			sb.Append(date.Month.ToString().PadLeft(2, '0'));
			sb.Append("/");
			sb.Append(date.Day.ToString().PadLeft(2, '0'));

			return sb.ToString();
		}



		/// <summary>
		/// Time format: HH:MM:SS.
		/// </summary>
		private string FormatTime(DateTime time)
		{
			StringBuilder sb = new StringBuilder();

			// Each part is padded to two digits. For example, hour 9, minute 5 and second 7 give
			// "09:05:07", and Hour runs from 0 to 23.
			sb.Append(time.Hour.ToString().PadLeft(2, '0'));
			sb.Append(":");
			sb.Append(time.Minute.ToString().PadLeft(2, '0'));
			sb.Append(":");
			sb.Append(time.Second.ToString().PadLeft(2, '0'));

			return sb.ToString();
		}



		/// <summary>
		/// Returns a large text with replaced backslashs.
		/// </summary>
		/// <param name="text">Text to parse.</param>
		/// <returns>Formated large text.</returns>
		private string FormatLargeText(string text)
		{
			// Each occurrence of Common.CR in the text becomes Common.CRCR. A null text throws
			// NullReferenceException here.
			text = text.Replace(Common.CR, Common.CRCR);
			return text.Replace((char)34, (char)34);
		}



	}
}
