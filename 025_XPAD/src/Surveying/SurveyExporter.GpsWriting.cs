/*
 * Writes one GPS measurement to the shared `writer` as text lines, each ended with `Common.CR`,
 * and writes nothing for a deleted measure. For the Prexiso GNSS model ID or the Zenith35 series,
 * a leading block goes out first: -POINT, -CONFIGURATION, channel/calibration,
 * leap-second/view-mask and stream/point lines, then -RECORD. Every non-deleted measure then gets
 * -POINT, -POINTDATA and -POINTMATRIX lines. One StringBuilder is reused throughout, so each line
 * must start by setting `Length = 0`.
 */
using System;
using System.Text;
using MIRITIA.Core;
using XPAD;

namespace Surveying
{
	internal partial class SurveyExporter
	{
		/// <summary>
		/// Field order and separators matter to whatever reads the file, so changes must keep each
		/// line's layout.
		/// </summary>
		private void WriteGpsPoint(FieldbookMeasureGPS measure)
		{
			if(!measure.Deleted)
			{
				StringBuilder line = new StringBuilder();

				// Only these model IDs get the leading block; other models start directly at the
				// common -POINT line below.
				if((measure.GPSModelID == XPAD.Instruments.InstrumentsProfiles.ID_GPS_PREXISO_GNSS) ||
                    XPAD.Instruments.InstrumentsProfiles.IsZenith35Series(measure.GPSModelID))
				{
					// POINT
					line = line.Append("-POINT;");
					writer.Write(line.ToString() + Common.CR);
					
					// CONFIGURATION
					TimeSpan ts = measure.UTCDateTimeBegin.Subtract(new DateTime(1970, 1, 1));
					// Integer division splits the time since 1970 into whole 30-day blocks, e.g.
					// 19000 days gives days = 633, a 18990-day offset and a 10-day remainder.
					int days = ts.Days / 30;
					TimeSpan tsMonth = new TimeSpan(days * 30, 0, 0, 0);
					ts = ts.Subtract(tsMonth);
					// The remainder (time of day included) is truncated to whole seconds and
					// shifted by an integer read from ResourceIds.
					int begin = (int)ts.TotalSeconds + ResourceIds.GetInt(163247);
					
					ts = measure.UTCDateTimeEnd.Subtract(new DateTime(1970, 1, 1));
					int daysE = ts.Days / 30;
					tsMonth = new TimeSpan(days * 30, 0, 0, 0);
					ts = ts.Subtract(tsMonth);
					// The end time is computed the same way, with its own resource offset.
					int end = (int)ts.TotalSeconds + ResourceIds.GetInt(163295);
					
					// Resetting Length clears the builder but keeps its buffer, so every line
					// starts empty.
					line.Length = 0;
					line.Append("-CONFIGURATION;");
					line.Append("Month=");line.Append(days.ToString());
					line.Append(";time_irn=");line.Append(begin.ToString());
					line.Append(";time_irx=");line.Append(daysE.ToString());
					line.Append(";time_rte=");line.Append(end.ToString());
					writer.Write(line.ToString() + Common.CR);
					
					line.Length = 0;
					line.Append("Number_of_channel;16;");
					// The model tag follows the fixed channel count and depends on which of the
					// two matching conditions holds.
					if(measure.GPSModelID == XPAD.Instruments.InstrumentsProfiles.ID_GPS_PREXISO_GNSS)
						line.Append("-P5GNSS;");

                    else if (XPAD.Instruments.InstrumentsProfiles.IsZenith35Series(measure.GPSModelID))
                    {
                        line.Append("-P6GNSS;");
                    }
					line.Append("Calibration_pco;");
					// The F4 format with the shared number format info gives four decimals, e.g.
					// 1.8 becomes "1.8000".
					line.Append(measure.RoverAntennaHeight.ToString("F4", Common.nfs.nfi));line.Append(";");line.Append("0.0;0;");
					line.Append(measure.RoverAntennaHeight.ToString("F4", Common.nfs.nfi));line.Append(";");
					line.Append("0.0;2");
					writer.Write(line.ToString() + Common.CR);
					
					line.Length = 0;
					line.Append(StringTable.GetString2(30591));
					line.Append(StringTable.GetString2(32028));
					line.Append("Add_leap_seconds;");
					line.Append(measure.RoverAntennaHeight.ToString("F4", Common.nfs.nfi));
					line.Append(StringTable.GetString2(32044));
					line.Append("View_mask;");
					line.Append(measure.RoverAntennaHeight.ToString("F4", Common.nfs.nfi));
					writer.Write(line.ToString() + Common.CR);
					line.Length = 0;
					line.Append("Streamtag;0.25;0.220;0.030;");
					
					// POINT LINE
					line.Append("|");
					// The point line opens with "|" after the stream tag, so both share one output
					// line.
					line.Append(FormatTime(measure.RecordDateTime));line.Append("|");
					// Latitude and longitude go from degrees to radians with nine decimals, e.g.
					// 45 degrees becomes 0.785398163.
					line.Append((measure.PointGPSPos.Latitude*Math.PI/180.0).ToString("F9", Common.nfs.nfi));line.Append("|");
					line.Append((measure.PointGPSPos.Longitude*Math.PI/180.0).ToString("F9", Common.nfs.nfi));line.Append("|");
					line.Append(measure.PointGPSPos.Height.ToString("F4", Common.nfs.nfi));line.Append("|");
					line.Append(measure.HRMS.ToString("F4", Common.nfs.nfi));line.Append("|");
					line.Append(measure.VRMS.ToString("F4", Common.nfs.nfi));line.Append("|");
					line.Append(measure.HDOP.ToString("0.0", Common.nfs.nfi));line.Append("|");
					line.Append(measure.VDOP.ToString("0.0", Common.nfs.nfi));line.Append(";;;");
					
					// Quality is mapped to a text token, and any value not listed, including
					// FIXFAST, falls through to INVALID.
					if(measure.Quality == Measure.qualityGPS.FIX)	line.Append("FIX");
					else if(measure.Quality == Measure.qualityGPS.FIXRTK)	line.Append("RTK_FIX");
					else if(measure.Quality == Measure.qualityGPS.FLOAT)	line.Append("FLOAT");
					else if(measure.Quality == Measure.qualityGPS.FLOATRTK)	line.Append("RTK_FlOAT");
					else	line.Append("INVALID");
					
					line.Append("|");
					writer.Write(line.ToString() + Common.CR);
					line.Length = 0;
					line.Append(StringTable.GetString2(30611));
					line.Append(StringTable.GetString2(32118));
					line.Append(measure.PointName);line.Append("|");
					// All bits of STATE_XYZ must be set, or the coordinate fields stay empty while
					// their "|" separators are still written. Y is written before X.
					if(((measure.State & Measure.STATE_XYZ) == Measure.STATE_XYZ))
						line.Append(measure.PointPos.Y.ToString("F9", Common.nfs.nfi));
					line.Append("|");
					if(((measure.State & Measure.STATE_XYZ) == Measure.STATE_XYZ))
						line.Append(measure.PointPos.X.ToString("F9", Common.nfs.nfi));
					// When Z has no value, its separator and field are both left out, so that line
					// has one field fewer.
					if(measure.PointPos.Z.IsValue)
					{
						line.Append("|");
						if(((measure.State & Measure.STATE_XYZ) == Measure.STATE_XYZ))
							line.Append(measure.PointPos.Z.Value.ToString("F4", Common.nfs.nfi));
					}
					line.Append("|");
					line.Append(NormalizeNewlines(measure.PointCode));
					writer.Write(line.ToString() + Common.CR);
					line.Length = 0;
					line.Append("-RECORD;");
					writer.Write(line.ToString() + Common.CR);				
				}


				// The builder may still hold the -RECORD text from the block above, so it is
				// cleared before the common lines start.
				line.Length = 0;
				line.Append("-POINT;");line.Append(StringTable.GetString2(30878));line.Append(FormatDate(measure.RecordDateTime));line.Append(StringTable.GetString2(30885));line.Append(FormatTime(measure.RecordDateTime));
				// The base name and the point name in parentheses form a single field.
				line.Append(";BASEPOINT:");line.Append(measure.BaseName);line.Append("(");line.Append(measure.PointName);line.Append(");");line.Append(NormalizeNewlines(measure.PointCode));line.Append(";EPOCHDATA;");
				line.Append(measure.PointGPSPos.Latitude.ToString("F9", Common.nfs.nfi));line.Append("|");line.Append(measure.PointGPSPos.Longitude.ToString("F9", Common.nfs.nfi));line.Append("|");
				line.Append(measure.PointGPSPos.Height.ToString("F4", Common.nfs.nfi));line.Append("|");line.Append(measure.RoverAntennaHeight.ToString("F4", Common.nfs.nfi));line.Append("|");line.Append(measure.BaseAntennaHeight.ToString("F4", Common.nfs.nfi));
				// Both UTC times must be set (Ticks above zero, i.e. not the default DateTime)
				// before the begin and end fields are added. Otherwise the line goes straight to
				// ";" and the description.
				if(measure.UTCDateTimeBegin.Ticks > 0 && measure.UTCDateTimeEnd.Ticks > 0)
				{
					line.Append("|");line.Append(FormatTime(measure.UTCDateTimeBegin));line.Append("|");line.Append(FormatTime(measure.UTCDateTimeEnd));
				}
				line.Append(";");
				line.Append(NormalizeNewlines(measure.PointDesc));
				writer.Write(line.ToString() + Common.CR);
				line.Length = 0;
				line.Append("-POINTDATA;");
				line.Append("EPOCHS;");
				// The integer counts are appended directly, each followed by its letter tag (G, R,
				// C, E).
				line.Append(measure.EpochsCount);line.Append("|");
				line.Append(measure.SatCountGPS);line.Append("G;");
				line.Append(measure.SatCountGLS);line.Append("R;");
				line.Append(measure.SatCountBDU);line.Append("C;");
				line.Append(measure.SatCountGAL);line.Append("E;");
				line.Append(measure.HDOP.ToString("0.0", Common.nfs.nfi));line.Append("H;");
				line.Append(measure.VDOP.ToString("0.0", Common.nfs.nfi));line.Append("V;");
				line.Append(measure.PDOP.ToString("0.0", Common.nfs.nfi));line.Append(";");
				line.Append(measure.GDOP.ToString("0.0", Common.nfs.nfi));line.Append(";");
				line.Append(measure.HRMS.ToString("F3", Common.nfs.nfi));line.Append("m;");
				line.Append(measure.VRMS.ToString("F3", Common.nfs.nfi));line.Append("m;");
				// This mapping has its own tokens and covers FIXFAST, unlike the mapping in the
				// leading block.
				if(measure.Quality == Measure.qualityGPS.FIX)
					line.Append("FixedFN");
				else if(measure.Quality == Measure.qualityGPS.FIXFAST)
					line.Append("FixedF");
				else if(measure.Quality == Measure.qualityGPS.FIXRTK)
					line.Append("FixedR");
				else if(measure.Quality == Measure.qualityGPS.FLOAT)
					line.Append("FLOAT");
				else if(measure.Quality == Measure.qualityGPS.FLOATRTK)
					line.Append("FLOATR");
				else
					line.Append("INVALID");
				// Zenith35 records get an extra ";7;" field and a mode token chosen by
				// RTKExtraSafe. The token keeps its trailing comma.
				if(XPAD.Instruments.InstrumentsProfiles.IsZenith35Series(measure.GPSModelID))
				{
					line.Append(";7;");
					if(measure.RTKExtraSafe)	line.Append("NO_DIFF,");
					else	line.Append("NORMAL,");
				}
				writer.Write(line.ToString() + Common.CR);
				line.Length = 0;
				line.Append("-POINTMATRIX;");
				line.Append("CovXX;");
				// The "G" format writes the shortest general form and switches to exponent
				// notation for small values, e.g. 0.000015 becomes "1.5E-05".
				line.Append(measure.CovXX.ToString("G", Common.nfs.nfi));
				line.Append(";CovXY;");
				line.Append(measure.CovXY.ToString("G", Common.nfs.nfi));
				line.Append(";CovXZ;");
				line.Append(measure.CovXZ.ToString("G", Common.nfs.nfi));
				line.Append(";CovYY;");
				line.Append(measure.CovYY.ToString("G", Common.nfs.nfi));
				line.Append(";CovYZ;");
				line.Append(measure.CovYZ.ToString("G", Common.nfs.nfi));
				line.Append(";CovZZ;");
				line.Append(measure.CovZZ.ToString("G", Common.nfs.nfi));
				writer.Write(line.ToString() + Common.CR);
			}
		}
	}
}
