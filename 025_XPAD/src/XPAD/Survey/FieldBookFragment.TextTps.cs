/*
 * Writes the fixed-width text rows of a fieldbook export to a StreamWriter: heading blocks for
 * stations and offsets, and one data row per TPS measurement. Every row is built by concatenating
 * columns padded with PadRightFill or PadLeftFill to widths read from ConstantTable. Captions come
 * from SurveyActivity.PageTitles, and axis names come from the survey's coordinate options. All
 * three writers read the same CoordOrderXY flag, so the east/north heading order matches the X/Y
 * order of the data rows. All output passes through WriteLine2.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.IO;
using System.Net.Http;
using static MIRITIA.Components.UI.PopupWindows;
using MIRITIA.Instruments.TPS;
using Android.Locations;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Survey
{
	#region Fieldbook

	public partial class FieldBookFragment : Android.Support.V4.App.Fragment, IActionItemClickListener, IPopupDismissListener
	{
		#region Fieldbook output

		/// <summary>
		/// Writes a station block: a blank line, a filler line, the station caption, a second
		/// filler line, then the column heading row that measurement rows line up under.
		/// </summary>
		void WriteStationRecord(StreamWriter writer)
		{

			WriteLine2(writer, "");
			WriteLine2(writer, CreateBlankField(ConstantTable.GetInt(172951)));
			WriteLine2(writer, SurveyActivity.PageTitles[ConstantTable.GetInt(172955)]);
			WriteLine2(writer, CreateBlankField(ConstantTable.GetInt(172959)));

			string f;
			string s;
			// With CoordOrderXY set, the east caption comes first, otherwise north.
			// WriteMeasurementRecord uses the same flag to put X first in the first case and Y
			// first in the other, so X falls under east.
			if (surveyConfig.Formatting.CoordinateOptions.CoordOrderXY)
			{
				f = surveyConfig.Formatting.CoordinateOptions.EastName;
				s = surveyConfig.Formatting.CoordinateOptions.NorthName;
			}
			else
			{
				f = surveyConfig.Formatting.CoordinateOptions.NorthName;
				s = surveyConfig.Formatting.CoordinateOptions.EastName;
			}
			// Column order here must match WriteMeasurementRecord: name, two angle captions,
			// distance, the two horizontal axes, elevation, a caption over the prism height, the
			// looked-up separator string, and a last caption over the target description.
			WriteLine2(writer,
				PadRightFill(SurveyActivity.PageTitles[ConstantTable.GetInt(172971)], ConstantTable.GetInt(172975)) +
				PadLeftFill(SurveyActivity.PageTitles[ConstantTable.GetInt(172983)], ConstantTable.GetInt(172987)) +
				PadLeftFill(SurveyActivity.PageTitles[ConstantTable.GetInt(172995)], ConstantTable.GetInt(172999)) +
				PadLeftFill(SurveyActivity.PageTitles[ConstantTable.GetInt(173007)], ConstantTable.GetInt(173011)) +
				PadLeftFill(f, ConstantTable.GetInt(173019)) +
				PadLeftFill(s, ConstantTable.GetInt(173027)) +
				PadLeftFill(surveyConfig.Formatting.CoordinateOptions.ElevName, ConstantTable.GetInt(173035)) +
				PadLeftFill(SurveyActivity.PageTitles[ConstantTable.GetInt(173043)], ConstantTable.GetInt(173047)) +
				StringLookup.GetString2(435) +
				PadRightFill(SurveyActivity.PageTitles[ConstantTable.GetInt(173059)], ConstantTable.GetInt(173063))
				);
		}

		/// <summary>
		/// Writes one data row for a TPS measurement. Text columns use PadRightFill and numeric
		/// columns use PadLeftFill.
		/// </summary>
		void WriteMeasurementRecord(StreamWriter writer, FieldbookMeasureTPS tpsMeasure)
		{
			// The reflector type is turned into the description text for the last column.
			string s = TPSUtilities.GetTargetDesc(tpsMeasure.ReflectorType);
			// The two branches differ only in the X/Y swap. Each branch reads its widths from its
			// own ConstantTable keys, so a width change must be made in both to keep them aligned
			// with the heading.
			if (surveyConfig.Formatting.CoordinateOptions.CoordOrderXY)
			{
				// SlopeDist and PointPos.Z are read through .Value, so both must hold a value.
				// Reading .Value on an empty nullable throws InvalidOperationException and no row
				// is written.
				WriteLine2(writer,
					PadRightFill(tpsMeasure.PointName, ConstantTable.GetInt(173075)) +
					PadLeftFill(surveyConfig.Formatting.FormatAngle(tpsMeasure.HorizAngle), ConstantTable.GetInt(173083)) +
					PadLeftFill(surveyConfig.Formatting.FormatAngle(tpsMeasure.VertAngle), ConstantTable.GetInt(173091)) +
					PadLeftFill(surveyConfig.Formatting.FormatName(tpsMeasure.SlopeDist.Value), ConstantTable.GetInt(173099)) +
					PadLeftFill(surveyConfig.Formatting.FormatDistanceAlt(tpsMeasure.PointPos.X), ConstantTable.GetInt(173107)) +
					PadLeftFill(surveyConfig.Formatting.FormatDistanceAlt(tpsMeasure.PointPos.Y), ConstantTable.GetInt(173115)) +
					PadLeftFill(surveyConfig.Formatting.FormatHeight(tpsMeasure.PointPos.Z.Value), ConstantTable.GetInt(173123)) +
					PadLeftFill(surveyConfig.Formatting.FormatHeight(tpsMeasure.PrismHeight), ConstantTable.GetInt(173131)) +
					StringLookup.GetString2(435) +
					PadRightFill(s, ConstantTable.GetInt(173143))
					);
			}
			else
			{
				WriteLine2(writer,
					PadRightFill(tpsMeasure.PointName, ConstantTable.GetInt(173155)) +
					PadLeftFill(surveyConfig.Formatting.FormatAngle(tpsMeasure.HorizAngle), ConstantTable.GetInt(173163)) +
					PadLeftFill(surveyConfig.Formatting.FormatAngle(tpsMeasure.VertAngle), ConstantTable.GetInt(173171)) +
					PadLeftFill(surveyConfig.Formatting.FormatName(tpsMeasure.SlopeDist.Value), ConstantTable.GetInt(173179)) +
					PadLeftFill(surveyConfig.Formatting.FormatDistanceAlt(tpsMeasure.PointPos.Y), ConstantTable.GetInt(173187)) +
					PadLeftFill(surveyConfig.Formatting.FormatDistanceAlt(tpsMeasure.PointPos.X), ConstantTable.GetInt(173195)) +
					PadLeftFill(surveyConfig.Formatting.FormatHeight(tpsMeasure.PointPos.Z.Value), ConstantTable.GetInt(173203)) +
					PadLeftFill(surveyConfig.Formatting.FormatHeight(tpsMeasure.PrismHeight), ConstantTable.GetInt(173211)) +
					StringLookup.GetString2(435) +
					PadRightFill(s, ConstantTable.GetInt(173223))
					);

			}
		}

		/// <summary>
		/// Writes an offset block heading with the same blank-line, filler and caption lead-in as
		/// the station block.
		/// </summary>
		void WriteOffsetRecord(StreamWriter writer)
		{
			WriteLine2(writer, "");
			WriteLine2(writer, CreateBlankField(ConstantTable.GetInt(173227)));
			WriteLine2(writer, SurveyActivity.PageTitles[ConstantTable.GetInt(173231)]);
			WriteLine2(writer, CreateBlankField(ConstantTable.GetInt(173235)));

			string f;
			string s;
			if (surveyConfig.Formatting.CoordinateOptions.CoordOrderXY)
			{
				f = surveyConfig.Formatting.CoordinateOptions.EastName;
				s = surveyConfig.Formatting.CoordinateOptions.NorthName;
			}
			else
			{
				f = surveyConfig.Formatting.CoordinateOptions.NorthName;
				s = surveyConfig.Formatting.CoordinateOptions.EastName;
			}
			
			// The heading has two groups, each made of a caption followed by the three axis names
			// and closed by the separator string. Three final columns each join a PageTitles
			// caption in front of an axis name. For example, if the axis name is N, the caption
			// text comes first and N follows it.
			WriteLine2(writer,
				PadRightFill(SurveyActivity.PageTitles[ConstantTable.GetInt(173247)], ConstantTable.GetInt(173251)) +
				PadLeftFill(f, ConstantTable.GetInt(173259)) +
				PadLeftFill(s, ConstantTable.GetInt(173267)) +
				PadLeftFill(surveyConfig.Formatting.CoordinateOptions.ElevName, ConstantTable.GetInt(173275)) +
				StringLookup.GetString2(435) +
				PadRightFill(SurveyActivity.PageTitles[ConstantTable.GetInt(173287)], ConstantTable.GetInt(173291)) +
				PadLeftFill(f, ConstantTable.GetInt(173299)) +
				PadLeftFill(s, ConstantTable.GetInt(173307)) +
				PadLeftFill(surveyConfig.Formatting.CoordinateOptions.ElevName, ConstantTable.GetInt(173315)) +
				StringLookup.GetString2(435) +
				PadLeftFill(SurveyActivity.PageTitles[ConstantTable.GetInt(173327)] + f, ConstantTable.GetInt(173331)) +
				PadLeftFill(SurveyActivity.PageTitles[ConstantTable.GetInt(173339)] + s, ConstantTable.GetInt(173343)) +
				PadLeftFill(SurveyActivity.PageTitles[ConstantTable.GetInt(173351)] + surveyConfig.Formatting.CoordinateOptions.ElevName, ConstantTable.GetInt(173355))
				);
		}

		#endregion



	}
	#endregion
}
