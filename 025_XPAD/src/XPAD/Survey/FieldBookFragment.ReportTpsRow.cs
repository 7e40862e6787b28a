/*
 * Writes one report row for a total-station measurement. It opens a row and adds cells in a fixed
 * order: name and code in bold, then the formatted horizontal and vertical angles, slope distance,
 * the two plan coordinates, height, prism height, target type and prism constant, and finally
 * three offset cells. The coordinate-order setting decides whether X or Y comes first. Offset
 * values appear only for orientation measures; other measures get three blank cells instead. All
 * text goes through the shared surveyConfig formatting, and FormatOffset builds the offset
 * strings.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Components;
using static MIRITIA.Components.UI.PopupWindows;
using MIRITIA.Core;
using MIRITIA.Instruments.TPS;
using MIRITIA.Report;
using Java.Lang;

using String = Java.Lang.String;

namespace XPAD.Survey
{   /// <summary>
/// Fragment principal para la interfaz de Fieldbook
/// </summary>
    public partial class FieldBookFragment : Android.Support.V4.App.Fragment, IActionItemClickListener, IPopupDismissListener
    {
        /// <summary>
        /// Crea la fila para insertar todos los datos del punto en el reporte
        /// </summary>
        private void WritePointRow(XPADReport Report, FieldbookMeasureTPS TPSMeasure)
        {
            // Styles are looked up by casting the StyleNames value to an index into
            // Report.Data.Styles. ROW_WHITE is used for plain value cells and ROW_TOTAL for the
            // bold identifying cells.
            ReportStyle defaultStyle = Report.Data.Styles[(int) StyleNames.ROW_WHITE];
            ReportStyle boldStyle = Report.Data.Styles[(int) StyleNames.ROW_TOTAL];


            // GetTargetType receives true whenever constant table entry 182611 holds a non-zero
            // value.
            string TargetType = TPSMeasure.GetTargetType(Surveying.ConstantTable.GetInt(182611) != 0);
            // The row must be opened before any AddCell call, because each cell is appended to the
            // current row in call order.
            Report.AddRow(true);

            // The two branches differ only in whether X or Y comes first and in the border
            // argument on the target type cell.
            if (surveyConfig.Formatting.CoordinateOptions.CoordOrderXY)
            {
                Report.AddCell(ReportCellDataType.String, TPSMeasure.PointName, boldStyle);

                Report.AddCell(ReportCellDataType.String, TPSMeasure.PointCode, boldStyle);


                Report.AddCell(ReportCellDataType.String,
                    surveyConfig.Formatting.FormatHorizontalAngle(TPSMeasure.HorizAngle),
                    defaultStyle);
                Report.AddCell(ReportCellDataType.String, surveyConfig.Formatting.FormatVerticalAngle(TPSMeasure.VertAngle),
                    defaultStyle);
                Report.AddCell(ReportCellDataType.String, surveyConfig.Formatting.FormatName(TPSMeasure.SlopeDist.Value),
                    defaultStyle);
                // In XY order, X is written before Y.
                Report.AddCell(ReportCellDataType.String, surveyConfig.Formatting.FormatDistanceAlt(TPSMeasure.PointPos.X),
                    defaultStyle);
                Report.AddCell(ReportCellDataType.String, surveyConfig.Formatting.FormatDistanceAlt(TPSMeasure.PointPos.Y),
                    defaultStyle);

                Report.AddCell(ReportCellDataType.String,
                    surveyConfig.Formatting.FormatHeight(TPSMeasure.PointPos.Z.Value),
                    defaultStyle);
                Report.AddCell(ReportCellDataType.String,
                    surveyConfig.Formatting.FormatHeight(TPSMeasure.PrismHeight),
                    defaultStyle);

                // The target type cell is the only one that passes the cellAlignment field and the
                // extra arguments 9 and 0.
                Report.AddCell(ReportCellDataType.String, TargetType,
                    boldStyle, cellAlignment, 9, 0);
                // TargetModelID is cast to int and then to TPSPrismType before GetPrismConstant
                // combines it with the reflector type and the stored constant.
                Report.AddCell(ReportCellDataType.String, TPSUtilities.GetPrismConstant(TPSMeasure.ReflectorType,
                    (TPSPrismType) (int) TPSMeasure.TargetModelID, TPSMeasure.PrismConstant),
                    defaultStyle);
            }
            else
            {
                Report.AddCell(ReportCellDataType.String, TPSMeasure.PointName, boldStyle);

                Report.AddCell(ReportCellDataType.String, TPSMeasure.PointCode, boldStyle);


                Report.AddCell(ReportCellDataType.String,
                    surveyConfig.Formatting.FormatHorizontalAngle(TPSMeasure.HorizAngle),
                    defaultStyle);
                Report.AddCell(ReportCellDataType.String, surveyConfig.Formatting.FormatVerticalAngle(TPSMeasure.VertAngle),
                    defaultStyle);
                Report.AddCell(ReportCellDataType.String, surveyConfig.Formatting.FormatName(TPSMeasure.SlopeDist.Value),
                    defaultStyle);
                // In this order, Y is written before X.
                Report.AddCell(ReportCellDataType.String, surveyConfig.Formatting.FormatDistanceAlt(TPSMeasure.PointPos.Y),
                    defaultStyle);
                Report.AddCell(ReportCellDataType.String, surveyConfig.Formatting.FormatDistanceAlt(TPSMeasure.PointPos.X),
                    defaultStyle);

                Report.AddCell(ReportCellDataType.String,
                    surveyConfig.Formatting.FormatHeight(TPSMeasure.PointPos.Z.Value),
                    defaultStyle);
                Report.AddCell(ReportCellDataType.String,
                    surveyConfig.Formatting.FormatHeight(TPSMeasure.PrismHeight),
                    defaultStyle);

                // This branch passes ReportCellBorder.None explicitly, unlike the XY branch.
                Report.AddCell(ReportCellDataType.String, TargetType,
                    boldStyle, cellAlignment, 9, 0, ReportCellBorder.None);
                Report.AddCell(ReportCellDataType.String, TPSUtilities.GetPrismConstant(TPSMeasure.ReflectorType,
                    (TPSPrismType) (int) TPSMeasure.TargetModelID, TPSMeasure.PrismConstant), defaultStyle);
            }

            // Only orientation measures carry offsets worth printing.
            if (TPSMeasure.MeasureMode == TPSMeasureMode.ORIENTATION)
            {
                Report.AddCell(ReportCellDataType.String, FormatOffset(TPSMeasure.OffsetDistance), defaultStyle);
                Report.AddCell(ReportCellDataType.String, FormatOffset(TPSMeasure.OffsetOffset), defaultStyle);
                Report.AddCell(ReportCellDataType.String, FormatOffset(TPSMeasure.OffsetVertical), defaultStyle);
            }
            else
            {
                // The blank cells keep every row at 14 cells: 11 measurement cells plus 3 offset
                // cells. This keeps orientation and other rows aligned in the same columns.
                Report.AddCell(ReportCellDataType.String, "", defaultStyle);
                Report.AddCell(ReportCellDataType.String, "", defaultStyle);
                Report.AddCell(ReportCellDataType.String, "", defaultStyle);
            }
        }

        /// <summary>
        /// Prefixes non-negative offsets with the offset-right page title and adds no prefix to
        /// negative ones. The number itself comes from Maths.DistanceToString, using the
        /// DistanceUnits2 distance type and the fixed arguments 3 and true.
        /// </summary>
        private string FormatOffset(double Distance_)
        {
            // A zero offset counts as non-negative, so it also gets the right prefix.
            string PrefixStr = Distance_ >= 0 ? SurveyActivity.PageTitles[IDB.IDB_OFFSET_RIGHT] : "";
            return (PrefixStr +
                    Maths.DistanceToString(Distance_, surveyConfig.Formatting.DistanceUnits2.DistanceType, 3, true));
        }
    }
}
