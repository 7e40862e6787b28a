/*
 * Builds the rows of a stakeout report table in an XPADReport. HtmlPrintHeaderPoints writes a
 * title row and a label row. HTMLPrintPoint writes one row per point pair: a fieldbook
 * measurement, then a TTopoPoint, then the differences between them and a prism constant. Both
 * methods read the shared surveyConfig formatting. Both also read CoordinateOptions.CoordOrderXY,
 * so labels and values follow the same axis order. Every style index, AddRow flag, cell type, span
 * and border comes from a Surveying.ConstantTable.GetInt lookup by key, not from a literal.
 */
using MIRITIA.Instruments.TPS;

using MIRITIA.Report;

namespace XPAD.Survey
{
	public partial class FieldBookFragment
	{
		/// <summary>
		/// Appends two rows to cReport: a single title cell, then twelve column labels. These
		/// labels line up with the twelve cells that HTMLPrintPoint adds per point, so the two
		/// methods must be changed together when a column is added, removed or moved.
		/// </summary>
		private void HtmlPrintHeaderPoints(XPADReport cReport)
		{
			// The three styles are resolved once from cReport.Data.Styles and reused for every
			// cell below, so each lookup key must index an existing style.
			ReportStyle cStyleField = cReport.Data.Styles[Surveying.ConstantTable.GetInt(183175)];
			ReportStyle cStyleValue = cReport.Data.Styles[Surveying.ConstantTable.GetInt(183179)];
			ReportStyle cStyleValueNoBorder = cReport.Data.Styles[Surveying.ConstantTable.GetInt(183183)];

			// The title row holds one cell, whose text is taken from SurveyActivity.PageTitles.
			cReport.AddRow(Surveying.ConstantTable.GetInt(183187) != 0, Surveying.ConstantTable.GetInt(183191) != 0);

				cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183195), SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(183199)],
					cStyleField, Surveying.ConstantTable.GetInt(183203),
					(uint)Surveying.ConstantTable.GetInt(183207), (uint)Surveying.ConstantTable.GetInt(183211), (ReportCellBorder)Surveying.ConstantTable.GetInt(183215));

			// Coordinates
			string	strCoordX, strCoordY;

			// The axis labels follow the same rule HTMLPrintPoint uses for values. With
			// CoordOrderXY true, the first coordinate column is labelled EastName and filled with
			// X. Otherwise it is labelled NorthName and filled with Y.
			if (surveyConfig.Formatting.CoordinateOptions.CoordOrderXY)
			{
				strCoordX = surveyConfig.Formatting.CoordinateOptions.EastName;
				strCoordY = surveyConfig.Formatting.CoordinateOptions.NorthName;
			}
			else
			{
				strCoordX = surveyConfig.Formatting.CoordinateOptions.NorthName;
				strCoordY = surveyConfig.Formatting.CoordinateOptions.EastName;
			}

			// The height label does not depend on the axis order, because Z always comes third.
			string	strCoordZ = surveyConfig.Formatting.CoordinateOptions.ElevName;

			// Label row, in order: a group label, three axis names, a second group label, three
			// axis names, three difference labels and a final label.
			cReport.AddRow(Surveying.ConstantTable.GetInt(183219) != 0, Surveying.ConstantTable.GetInt(183223) != 0);

				// This label sits above the first name cell of each point row, which is the
				// fieldbook row's PointName.
				cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183227), SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(183231)],
					cStyleValue, Surveying.ConstantTable.GetInt(183235),
					(uint)Surveying.ConstantTable.GetInt(183239), (uint)Surveying.ConstantTable.GetInt(183243), (ReportCellBorder)Surveying.ConstantTable.GetInt(183247));

				cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183251), strCoordX,
					cStyleValueNoBorder, Surveying.ConstantTable.GetInt(183255),
					(uint)Surveying.ConstantTable.GetInt(183259), (uint)Surveying.ConstantTable.GetInt(183263), (ReportCellBorder)Surveying.ConstantTable.GetInt(183267));

				cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183271), strCoordY,
					cStyleValueNoBorder, Surveying.ConstantTable.GetInt(183275),
					(uint)Surveying.ConstantTable.GetInt(183279), (uint)Surveying.ConstantTable.GetInt(183283), (ReportCellBorder)Surveying.ConstantTable.GetInt(183287));

				cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183291), strCoordZ,
					cStyleValueNoBorder, Surveying.ConstantTable.GetInt(183295),
					(uint)Surveying.ConstantTable.GetInt(183299), (uint)Surveying.ConstantTable.GetInt(183303), (ReportCellBorder)Surveying.ConstantTable.GetInt(183307));

				// This label sits above the second name cell, which is the TTopoPoint's PointName.
				cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183311), SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(183315)],
					cStyleValue, Surveying.ConstantTable.GetInt(183319),
					(uint)Surveying.ConstantTable.GetInt(183323), (uint)Surveying.ConstantTable.GetInt(183327), (ReportCellBorder)Surveying.ConstantTable.GetInt(183331));

				cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183335), strCoordX,
					cStyleValueNoBorder, Surveying.ConstantTable.GetInt(183339),
					(uint)Surveying.ConstantTable.GetInt(183343), (uint)Surveying.ConstantTable.GetInt(183347), (ReportCellBorder)Surveying.ConstantTable.GetInt(183351));

				cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183355), strCoordY,
					cStyleValueNoBorder, Surveying.ConstantTable.GetInt(183359),
					(uint)Surveying.ConstantTable.GetInt(183363), (uint)Surveying.ConstantTable.GetInt(183367), (ReportCellBorder)Surveying.ConstantTable.GetInt(183371));

				cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183375), strCoordZ,
					cStyleValueNoBorder, Surveying.ConstantTable.GetInt(183379),
					(uint)Surveying.ConstantTable.GetInt(183383), (uint)Surveying.ConstantTable.GetInt(183387), (ReportCellBorder)Surveying.ConstantTable.GetInt(183391));

				// Each difference label is a PageTitles prefix joined to the axis name. For
				// example, the prefix followed by EastName when CoordOrderXY is true.
				cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183395), SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(183399)] + strCoordX,
					cStyleValueNoBorder, Surveying.ConstantTable.GetInt(183403),
					(uint)Surveying.ConstantTable.GetInt(183407), (uint)Surveying.ConstantTable.GetInt(183411), (ReportCellBorder)Surveying.ConstantTable.GetInt(183415));

				cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183419), SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(183423)] + strCoordY,
					cStyleValueNoBorder, Surveying.ConstantTable.GetInt(183427),
					(uint)Surveying.ConstantTable.GetInt(183431), (uint)Surveying.ConstantTable.GetInt(183435), (ReportCellBorder)Surveying.ConstantTable.GetInt(183439));

				cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183443), SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(183447)] + strCoordZ,
					cStyleValueNoBorder, Surveying.ConstantTable.GetInt(183451),
					(uint)Surveying.ConstantTable.GetInt(183455), (uint)Surveying.ConstantTable.GetInt(183459), (ReportCellBorder)Surveying.ConstantTable.GetInt(183463));

				// The last label heads the column that HTMLPrintPoint fills with the prism
				// constant.
				cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183467), SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(183471)],
					cStyleValueNoBorder, Surveying.ConstantTable.GetInt(183475),
					(uint)Surveying.ConstantTable.GetInt(183479), (uint)Surveying.ConstantTable.GetInt(183483), (ReportCellBorder)Surveying.ConstantTable.GetInt(183487));
		}

		/// <summary>
		/// Adds one twelve-cell row comparing a fieldbook measurement (cRow) with a point
		/// (cPointData). The cells are: name and coordinates of each, the three differences, and
		/// the prism constant.
		/// </summary>
		private void HTMLPrintPoint(XPADReport cReport, FieldbookMeasureTPS cRow, TTopoPoint cPointData)
		{
			// If either argument is null, no row is added at all, so the table simply has one row
			// fewer than the points passed in.
			if (cRow != null)
			{
				if (cPointData != null)
				{
					ReportStyle cStyleValue = cReport.Data.Styles[Surveying.ConstantTable.GetInt(183491)];
					ReportStyle cStyleField = cReport.Data.Styles[Surveying.ConstantTable.GetInt(183495)];
					ReportStyle cStyleNameData = cReport.Data.Styles[Surveying.ConstantTable.GetInt(183499)];

					// Coordinates
					double	dblCoord1, dblCoord2, dblCoordSurveyd1, dblCoordSurveyd2;

					// Both points are read in the same axis order, so the differences compare like
					// with like. For example, with CoordOrderXY false and a row at X=1000.00,
					// Y=2000.00, dblCoord1 is 2000.00.
					if (surveyConfig.Formatting.CoordinateOptions.CoordOrderXY)
					{
						dblCoord1 = cRow.PointPos.X;
						dblCoord2 = cRow.PointPos.Y;

						dblCoordSurveyd1 = cPointData.PointPosition.X;
						dblCoordSurveyd2 = cPointData.PointPosition.Y;
					}
					else
					{
						dblCoord1 = cRow.PointPos.Y;
						dblCoord2 = cRow.PointPos.X;

						dblCoordSurveyd1 = cPointData.PointPosition.Y;
						dblCoordSurveyd2 = cPointData.PointPosition.X;
					}

					// Values are written in the column order set by HtmlPrintHeaderPoints.
					cReport.AddRow(Surveying.ConstantTable.GetInt(183503) != 0, Surveying.ConstantTable.GetInt(183507) != 0);

						// The fieldbook row's name is written with cStyleNameData, the same style
						// used for the second point's name.
						cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183511), cRow.PointName,
							cStyleNameData, Surveying.ConstantTable.GetInt(183515),
							(uint)Surveying.ConstantTable.GetInt(183519), (uint)Surveying.ConstantTable.GetInt(183523), (ReportCellBorder)Surveying.ConstantTable.GetInt(183527));

						// Plane coordinates go through FormatDistanceAlt, while heights go through
						// FormatHeight.
						cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183531), surveyConfig.Formatting.FormatDistanceAlt(dblCoord1),
							cStyleValue, Surveying.ConstantTable.GetInt(183535),
							(uint)Surveying.ConstantTable.GetInt(183539), (uint)Surveying.ConstantTable.GetInt(183543), (ReportCellBorder)Surveying.ConstantTable.GetInt(183547));

						cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183551), surveyConfig.Formatting.FormatDistanceAlt(dblCoord2),
							cStyleValue, Surveying.ConstantTable.GetInt(183555),
							(uint)Surveying.ConstantTable.GetInt(183559), (uint)Surveying.ConstantTable.GetInt(183563), (ReportCellBorder)Surveying.ConstantTable.GetInt(183567));

						// A point without a height (Z.IsValue false) leaves the cell empty.
						cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183571), cRow.PointPos.Z.IsValue ? surveyConfig.Formatting.FormatHeight(cRow.PointPos.Z.Value) : string.Empty,
							cStyleValue, Surveying.ConstantTable.GetInt(183575),
							(uint)Surveying.ConstantTable.GetInt(183579), (uint)Surveying.ConstantTable.GetInt(183583), (ReportCellBorder)Surveying.ConstantTable.GetInt(183587));

						// From here the same three coordinate cells repeat for cPointData, using
						// its PointPosition instead of PointPos.
						cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183591), cPointData.PointName,
							cStyleNameData, Surveying.ConstantTable.GetInt(183595),
							(uint)Surveying.ConstantTable.GetInt(183599), (uint)Surveying.ConstantTable.GetInt(183603), (ReportCellBorder)Surveying.ConstantTable.GetInt(183607));

						cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183611), surveyConfig.Formatting.FormatDistanceAlt(dblCoordSurveyd1),
							cStyleValue, Surveying.ConstantTable.GetInt(183615),
							(uint)Surveying.ConstantTable.GetInt(183619), (uint)Surveying.ConstantTable.GetInt(183623), (ReportCellBorder)Surveying.ConstantTable.GetInt(183627));

						cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183631), surveyConfig.Formatting.FormatDistanceAlt(dblCoordSurveyd2),
							cStyleValue, Surveying.ConstantTable.GetInt(183635),
							(uint)Surveying.ConstantTable.GetInt(183639), (uint)Surveying.ConstantTable.GetInt(183643), (ReportCellBorder)Surveying.ConstantTable.GetInt(183647));

						cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183651), cPointData.PointPosition.Z.IsValue ? surveyConfig.Formatting.FormatHeight(cPointData.PointPosition.Z.Value) : string.Empty,
							cStyleValue, Surveying.ConstantTable.GetInt(183655),
							(uint)Surveying.ConstantTable.GetInt(183659), (uint)Surveying.ConstantTable.GetInt(183663), (ReportCellBorder)Surveying.ConstantTable.GetInt(183667));

						// Each difference is the second point minus the fieldbook row. For
						// example, 2000.05 - 2000.00 gives 0.05, and a negative result means the
						// second point lies lower on that axis. The value is passed to FormatName.
						cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183671), surveyConfig.Formatting.FormatName(dblCoordSurveyd1 - dblCoord1),
							cStyleValue, Surveying.ConstantTable.GetInt(183675),
							(uint)Surveying.ConstantTable.GetInt(183679), (uint)Surveying.ConstantTable.GetInt(183683), (ReportCellBorder)Surveying.ConstantTable.GetInt(183687));

						// The second plane difference uses the same subtraction order as the
						// first, so both signs read the same way.
						cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183691), surveyConfig.Formatting.FormatName(dblCoordSurveyd2 - dblCoord2),
							cStyleValue, Surveying.ConstantTable.GetInt(183695),
							(uint)Surveying.ConstantTable.GetInt(183699), (uint)Surveying.ConstantTable.GetInt(183703), (ReportCellBorder)Surveying.ConstantTable.GetInt(183707));

						// This is left empty unless both heights are set, as with the height
						// cells above. For example, 312.10 - 312.04 gives 0.06.
						cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183711), (cPointData.PointPosition.Z.IsValue && cRow.PointPos.Z.IsValue) ? surveyConfig.Formatting.FormatHeight(cPointData.PointPosition.Z.Value - cRow.PointPos.Z.Value) : string.Empty,
							cStyleValue, Surveying.ConstantTable.GetInt(183715),
							(uint)Surveying.ConstantTable.GetInt(183719), (uint)Surveying.ConstantTable.GetInt(183723), (ReportCellBorder)Surveying.ConstantTable.GetInt(183727));

						// The cell text comes from TPSUtilities.GetPrismConstant. It receives the
						// row's reflector type, its TargetModelID cast through int to
						// TPSPrismType, and its PrismConstant as a double.
						cReport.AddCell((ReportCellDataType)Surveying.ConstantTable.GetInt(183731), MIRITIA.Instruments.TPS.TPSUtilities.GetPrismConstant(cRow.ReflectorType, (TPSPrismType)(int)cRow.TargetModelID, (double)cRow.PrismConstant),
							cStyleValue, Surveying.ConstantTable.GetInt(183735),
							(uint)Surveying.ConstantTable.GetInt(183739), (uint)Surveying.ConstantTable.GetInt(183743), (ReportCellBorder)Surveying.ConstantTable.GetInt(183747));
				}
			}
		}
	}
}
