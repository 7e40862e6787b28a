/*
 * Writes total-station fieldbook records to the export writer as one text line per record.
 * WriteSetup writes a header line for a setup, looks up each of its measure IDs in the project
 * survey, hands every found entry to WriteMeasure, and then writes a closing line. Each line is
 * built in a StringBuilder from fixed text fetched from StringTable, with field values formatted
 * through nfs.nfi placed between those pieces. Lines are written with CR appended. Both methods
 * rely on the class's shared writer and project fields.
 */
using System;
using System.Text;
using XPAD;
using static MIRITIA.Core.Common;

namespace Surveying
{
	internal partial class SurveyExporter
	{
		/// <summary>
		/// Writes one line for a TPS measure. A measure flagged Deleted writes nothing at all, so
		/// it is simply missing from the setup's block.
		/// </summary>
		private void WriteMeasure(FieldbookMeasureTPS measure)
		{
			if (!measure.Deleted)
			{
				StringBuilder line = new StringBuilder();
				line.Append(StringTable.GetString2(21058));
				line.Append(StringTable.GetString2(30878));
				line.Append(FormatDate(measure.RecordDateTime));
				line.Append(StringTable.GetString2(30885));
				line.Append(FormatTime(measure.RecordDateTime));
				line.Append(StringTable.GetString2(31290));
				line.Append(measure.InstrumentHeight.ToString(StringTable.GetString2(9388), (IFormatProvider)nfs.nfi));
				line.Append(StringTable.GetString2(31297));
				line.Append(measure.StationName);
				line.Append(StringTable.GetString2(31304));
				line.Append(measure.PointName);
				line.Append(StringTable.GetString2(30941));
				// PointCode goes through NormalizeNewlines before it is appended, the same as
				// PointDesc at the end of the line.
				line.Append(NormalizeNewlines(measure.PointCode));
				line.Append(StringTable.GetString2(31311));
				line.Append(measure.HorizAngle.ToString(StringTable.GetString2(15477), (IFormatProvider)nfs.nfi));
				line.Append(StringTable.GetString2(31318));
				line.Append(measure.VertAngle.ToString(StringTable.GetString2(15477), (IFormatProvider)nfs.nfi));
				// When SlopeDist has no value, both its prefix text and its value are left out.
				// The line then goes straight from the vertical angle to any offset fields.
				if (measure.SlopeDist.IsValue)
				{
					line.Append(StringTable.GetString2(31325));
					line.Append(measure.SlopeDist.Value.ToString(StringTable.GetString2(9388), (IFormatProvider)nfs.nfi));
				}
				// A MeasureMode of 0 adds no offset fields, and neither does the mode matching
				// resource 163127. Of the other values, four modes each add their own set of
				// fields and any other mode adds none. The first two modes add only
				// OffsetDistance. The third adds OffsetOffset and OffsetVertical as well. The
				// fourth also adds a second angle and distance set.
				if ((int)measure.MeasureMode != 0 && (int)measure.MeasureMode != ResourceIds.GetInt(163127))
				{
					if ((int)measure.MeasureMode == ResourceIds.GetInt(163131))
					{
						line.Append(StringTable.GetString2(31332));
						line.Append(measure.OffsetDistance.ToString(StringTable.GetString2(15477), (IFormatProvider)nfs.nfi));
					}
					else if ((int)measure.MeasureMode == ResourceIds.GetInt(163135))
					{
						line.Append(StringTable.GetString2(31339));
						line.Append(measure.OffsetDistance.ToString(StringTable.GetString2(15477), (IFormatProvider)nfs.nfi));
					}
					else if ((int)measure.MeasureMode == ResourceIds.GetInt(163139))
					{
						// Unlike the neighbouring branches, this one formats OffsetDistance and
						// OffsetOffset with format 9388 instead of 15477.
						line.Append(StringTable.GetString2(31346));
						line.Append(measure.OffsetDistance.ToString(StringTable.GetString2(9388), (IFormatProvider)nfs.nfi));
						line.Append(StringTable.GetString2(31353));
						line.Append(measure.OffsetOffset.ToString(StringTable.GetString2(9388), (IFormatProvider)nfs.nfi));
						line.Append(StringTable.GetString2(31360));
						line.Append(measure.OffsetVertical.ToString(StringTable.GetString2(9388), (IFormatProvider)nfs.nfi));
					}
					else if ((int)measure.MeasureMode == ResourceIds.GetInt(163143))
					{
						line.Append(StringTable.GetString2(31367));
						line.Append(measure.OffsetDistance.ToString(StringTable.GetString2(15477), (IFormatProvider)nfs.nfi));
						line.Append(StringTable.GetString2(31374));
						line.Append(measure.OffsetOffset.ToString(StringTable.GetString2(15477), (IFormatProvider)nfs.nfi));
						line.Append(StringTable.GetString2(31381));
						line.Append(measure.OffsetVertical.ToString(StringTable.GetString2(9388), (IFormatProvider)nfs.nfi));
						line.Append(StringTable.GetString2(31388));
						line.Append(measure.HorizAngle2.ToString(StringTable.GetString2(15477), (IFormatProvider)nfs.nfi));
						line.Append(StringTable.GetString2(31395));
						line.Append(measure.VertAngle2.ToString(StringTable.GetString2(15477), (IFormatProvider)nfs.nfi));
						line.Append(StringTable.GetString2(31402));
						line.Append(measure.SlopeDist2.ToString(StringTable.GetString2(9388), (IFormatProvider)nfs.nfi));
					}
				}
				line.Append(StringTable.GetString2(31409));
				line.Append(measure.PrismHeight.ToString(StringTable.GetString2(9388), (IFormatProvider)nfs.nfi));
				line.Append(StringTable.GetString2(31416));
				// ReflectorType is matched against three resource IDs. Any other value falls
				// through to the text from entry 467.
				if ((int)measure.ReflectorType == ResourceIds.GetInt(163147))
				{
					line.Append(StringTable.GetString2(540));
				}
				else if ((int)measure.ReflectorType == ResourceIds.GetInt(163151))
				{
					line.Append(StringTable.GetString2(543));
				}
				else if ((int)measure.ReflectorType == ResourceIds.GetInt(163155))
				{
					line.Append(StringTable.GetString2(4065));
				}
				else
				{
					line.Append(StringTable.GetString2(467));
				}
				line.Append(StringTable.GetString2(31423));
				line.Append(measure.PrismConstant.ToString(StringTable.GetString2(9916), (IFormatProvider)nfs.nfi));
				line.Append(StringTable.GetString2(31430));
				line.Append(measure.PPM.ToString(StringTable.GetString2(13933), (IFormatProvider)nfs.nfi));
				line.Append(StringTable.GetString2(31437));
				// PrismAimMode is compared with its own resource IDs but writes the same four
				// texts as ReflectorType above. So the written text alone cannot tell which enum
				// value produced it.
				if ((int)measure.PrismAimMode == ResourceIds.GetInt(163159))
				{
					line.Append(StringTable.GetString2(540));
				}
				else if ((int)measure.PrismAimMode == ResourceIds.GetInt(163163))
				{
					line.Append(StringTable.GetString2(543));
				}
				else if ((int)measure.PrismAimMode == ResourceIds.GetInt(163167))
				{
					line.Append(StringTable.GetString2(4065));
				}
				else
				{
					line.Append(StringTable.GetString2(467));
				}
				line.Append(StringTable.GetString2(30906));
				line.Append(NormalizeNewlines(measure.PointDesc));
				// The whole record goes out in a single Write call, with CR appended to the built
				// string.
				writer.Write(line.ToString() + CR);
			}
		}

		/// <summary>
		/// Writes a setup block: a header line, then one line per found, non-deleted measure, then
		/// a closing line.
		/// </summary>
		private void WriteSetup(FieldbookTPSSetup setup)
		{
			StringBuilder line = new StringBuilder();
			line.Append(StringTable.GetString2(31444));
			line.Append(StringTable.GetString2(30878));
			line.Append(FormatDate(setup.RecordDateTime));
			line.Append(StringTable.GetString2(30885));
			line.Append(FormatTime(setup.RecordDateTime));
			line.Append(StringTable.GetString2(31243));
			// The type text is kept in a variable because it is written twice, once in the header
			// and once in the closing line. Unknown SetupType values use the fallback text from
			// entry 31557.
			string setupTypeName = "";
			if ((int)setup.SetupType == ResourceIds.GetInt(163171))
			{
				setupTypeName = StringTable.GetString2(31451);
			}
			else if ((int)setup.SetupType == ResourceIds.GetInt(163175))
			{
				setupTypeName = StringTable.GetString2(31476);
			}
			else if ((int)setup.SetupType == ResourceIds.GetInt(163179))
			{
				setupTypeName = StringTable.GetString2(31499);
			}
			else if ((int)setup.SetupType == ResourceIds.GetInt(163183))
			{
				setupTypeName = StringTable.GetString2(31526);
			}
			else
			{
				setupTypeName = StringTable.GetString2(31557);
			}
			line.Append(setupTypeName);
			line.Append(StringTable.GetString2(31297));
			line.Append(setup.StationName);
			line.Append(StringTable.GetString2(31290));
			line.Append(setup.InstrumHeight.ToString(StringTable.GetString2(9388), (IFormatProvider)nfs.nfi));
			line.Append(StringTable.GetString2(31584));
			line.Append(setup.CorrectionAngle.ToString(StringTable.GetString2(15477), (IFormatProvider)nfs.nfi));
			writer.Write(line.ToString() + CR);
			line.Length = ResourceIds.GetInt(163187);
			FieldbookBase entry;
			// Both the start index and the step come from ResourceIds, so which entries of
			// setup.Measures are visited depends on those values.
			int i = ResourceIds.GetInt(163191);
			while (i < setup.Measures.Count)
			{
				// IDs not found by FindMeasureByID are skipped without any output. A found entry
				// is cast to FieldbookMeasureTPS, which throws InvalidCastException if the entry
				// is of another type.
				if (project.Survey.FindMeasureByID(setup.Measures[i], out entry))
				{
					WriteMeasure((FieldbookMeasureTPS)(object)entry);
				}
				i += ResourceIds.GetInt(163195);
			}
			line.Length = ResourceIds.GetInt(163199);
			// The closing line opens with its own text and then reuses the header's prefixes for
			// the type text and the station name.
			line.Append(StringTable.GetString2(31591));
			line.Append(StringTable.GetString2(31243));
			line.Append(setupTypeName);
			line.Append(StringTable.GetString2(31297));
			line.Append(setup.StationName);
			writer.Write(line.ToString() + CR);
		}
	}
}
