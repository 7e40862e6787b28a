/*
 * Writes one GPS measurement to a StreamWriter as a fixed-width text report block. The block
 * holds, in this order: a header with the base and point names, the receiver model, the antenna
 * heights, base and point coordinates per axis, the observation times and duration, the RMS
 * values, the geodetic differences, the 3D distance and the DOP values. Every column width is read
 * from ConstantTable by a numeric id. Row labels come from SurveyActivity.PageTitles, indexed by
 * another constant. The order of the east and north axes follows CoordOrderXY.
 */
using System;

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.IO;

using Environment = Android.OS.Environment;
using File = System.IO.File;
using String = System.String;

using static MIRITIA.Components.UI.PopupWindows;
using MIRITIA;
using XPAD.Instruments;
using MIRITIA.Core;

namespace XPAD.Survey
{
    public partial class FieldBookFragment : Android.Support.V4.App.Fragment, IActionItemClickListener, IPopupDismissListener
    {
		/// <summary>
		/// Writes only to wr and never closes it, so the caller owns the writer and its lifetime.
		/// Each WriteLine2 call adds exactly one report line, in a fixed sequence.
		/// </summary>
		private void WriteMeasureReport(System.IO.StreamWriter wr, FieldbookMeasureGPS GPSData)
		{
			Func<int, int> constant = Surveying.ConstantTable.GetInt;
			// The id is first mapped through ConstantTable, and the result is then used as the
			// PageTitles index, so the id itself is never an index.
			Func<int, string> label = id => SurveyActivity.PageTitles[constant(id)];
			string valueSep = Surveying.StringLookup.GetString2(10143);
			string labelSep = Surveying.StringLookup.GetString2(5410);
			string gap = Surveying.StringLookup.GetString2(435);
			var fmt = surveyConfig.Formatting;
			var cs = fmt.CoordinateOptions;

			// One coordinate row: axis label, antenna value, empty column, point value.
			// The width ids of a row follow each other in steps of four.
			Func<string, string, string, int, string> coordinateRow = (axisName, baseText, pointText, firstId) =>
				PadRightFill(gap + axisName + labelSep, constant(firstId))
				+ PadLeftFill(baseText, constant(firstId + 4))
				+ PadLeftFill("", constant(firstId + 8))
				+ PadLeftFill(pointText, constant(firstId + 12));

			// The header is framed by a blank line and two blank fields, each with its own width
			// constant.
			WriteLine2(wr, "");
			WriteLine2(wr, CreateBlankField(constant(171727)));
			WriteLine2(wr, PadRightFill(label(171731), constant(171735))
				+ PadRightFill(label(171739) + valueSep + GPSData.BaseName, constant(171743))
				+ PadRightFill(label(171747) + valueSep + GPSData.PointName, constant(171751)));
			WriteLine2(wr, CreateBlankField(constant(171755)));

			string GPSManufacturer, GPSModel;
			InstrumentsProfiles.GetBrandAndModel(GPSData.GPSModelID, out GPSManufacturer, out GPSModel);

			WriteLine2(wr, PadRightFill(label(171759) + labelSep, constant(171763))
				+ PadRightFill(Surveying.StringLookup.GetString2(2684), constant(171767))
				+ PadRightFill(GPSModel, constant(171771)));
			WriteLine2(wr, PadRightFill(label(171775) + labelSep, constant(171779))
				+ PadRightFill(fmt.FormatHeight((double)GPSData.BaseAntennaHeight), constant(171783))
				+ PadRightFill(fmt.FormatHeight((double)GPSData.RoverAntennaHeight), constant(171787)));

			WriteLine2(wr, "");
			WriteLine2(wr, label(171791) + labelSep);

			// Each axis order has its own width ids, so the two layouts can be sized
			// independently.
			if (cs.CoordOrderXY)
			{
				// Worked example: a first id of 171795 uses widths 171795, 171799, 171803 and
				// 171807; the next row starts at 171811, sixteen higher.
				WriteLine2(wr, coordinateRow(cs.EastName, fmt.FormatName(GPSData.BasePos.X), fmt.FormatName(GPSData.PointPos.X), 171795));
				WriteLine2(wr, coordinateRow(cs.NorthName, fmt.FormatName(GPSData.BasePos.Y), fmt.FormatName(GPSData.PointPos.Y), 171811));
			}
			else
			{
				WriteLine2(wr, coordinateRow(cs.NorthName, fmt.FormatName(GPSData.BasePos.Y), fmt.FormatName(GPSData.PointPos.Y), 171827));
				WriteLine2(wr, coordinateRow(cs.EastName, fmt.FormatName(GPSData.BasePos.X), fmt.FormatName(GPSData.PointPos.X), 171843));
			}

			// The elevation row is always last. Both Z values must be set, because Value is read
			// on each.
			WriteLine2(wr, coordinateRow(cs.ElevName, fmt.FormatHeight(GPSData.BasePos.Z.Value), fmt.FormatHeight(GPSData.PointPos.Z.Value), 171859));

			WriteLine2(wr, "");
			// The start time is built from the date and time helpers joined by gap, while the end
			// time uses a single lookup format string, so the two are produced by different
			// routes.
			WriteLine2(wr, PadRightFill(label(171875) + labelSep, constant(171879))
				+ PadRightFill(MIRITIA.Core.Common.DateToStringLong(GPSData.UTCDateTimeBegin) + gap + MIRITIA.Core.Common.TimeToStringLong(GPSData.UTCDateTimeBegin), constant(171883))
				+ PadRightFill(GPSData.UTCDateTimeEnd.ToString(Surveying.StringLookup.GetString2(33182)), constant(171887)));

			// The duration is end minus begin. For example, 10:00:00 to 10:02:30 gives
			// TotalSeconds 150, which is formatted and then followed by a suffix string; an end
			// before the begin gives a negative value.
			TimeSpan ts = GPSData.UTCDateTimeEnd - GPSData.UTCDateTimeBegin;
			WriteLine2(wr, PadRightFill(label(171891) + labelSep, constant(171895))
				+ PadRightFill(ts.TotalSeconds.ToString(Surveying.StringLookup.GetString2(13933)) + Surveying.StringLookup.GetString2(5407), constant(171899)));

			// The three RMS strings are built once and only reordered below; elevation is always
			// in the third column.
			string eastRms = cs.EastName + valueSep + fmt.FormatName((double)GPSData.XRMS);
			string northRms = cs.NorthName + valueSep + fmt.FormatName((double)GPSData.YRMS);
			string elevRms = cs.ElevName + valueSep + fmt.FormatHeight((double)GPSData.VRMS);

			if (cs.CoordOrderXY)
			{
				WriteLine2(wr, PadRightFill(label(171903) + labelSep, constant(171907))
					+ PadRightFill(eastRms, constant(171911))
					+ PadRightFill(northRms, constant(171915))
					+ PadRightFill(elevRms, constant(171919)));
			}
			else
			{
				WriteLine2(wr, PadRightFill(label(171923) + labelSep, constant(171927))
					+ PadRightFill(northRms, constant(171931))
					+ PadRightFill(eastRms, constant(171935))
					+ PadRightFill(elevRms, constant(171939)));
			}

			// All three differences are point minus base. The boolean passed to FormatCoordinate
			// is true when its constant is nonzero.
			WriteLine2(wr, PadRightFill(label(171943) + labelSep, constant(171947))
				+ PadRightFill(label(171951) + valueSep + fmt.FormatCoordinate(GPSData.PointGPSPos.Latitude - GPSData.BaseGPSPos.Latitude, constant(171955) != 0), constant(171959))
				+ PadRightFill(label(171963) + valueSep + fmt.FormatCoordinate(GPSData.PointGPSPos.Longitude - GPSData.BaseGPSPos.Longitude, constant(171967) != 0), constant(171971))
				+ PadRightFill(label(171975) + valueSep + fmt.FormatHeight(GPSData.PointGPSPos.Height - GPSData.BaseGPSPos.Height), constant(171979)));

			// The straight-line distance between the point and base positions uses the same
			// FormatName formatting as the coordinates.
			WriteLine2(wr, PadRightFill(label(171983) + valueSep, constant(171987))
				+ PadRightFill(fmt.FormatName(MIRITIA.Core.Maths.Distance3D(GPSData.PointPos, GPSData.BasePos)), constant(171991)));

			string dopFormat = Surveying.StringLookup.GetString2(10957);
			// All three DOPs share one format string and an explicit number format provider, so
			// their output does not follow the device's current culture.
			WriteLine2(wr, PadRightFill(label(171995) + labelSep, constant(171999))
				+ PadRightFill(label(172003) + valueSep + GPSData.PDOP.ToString(dopFormat, MIRITIA.Core.Common.nfs.nfi), constant(172007))
				+ PadRightFill(label(172011) + valueSep + GPSData.HDOP.ToString(dopFormat, MIRITIA.Core.Common.nfs.nfi), constant(172015))
				+ PadRightFill(label(172019) + valueSep + GPSData.VDOP.ToString(dopFormat, MIRITIA.Core.Common.nfs.nfi), constant(172023)));
		}
	}
}
