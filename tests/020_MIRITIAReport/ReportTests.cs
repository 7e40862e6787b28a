/*
 * Checks the report builder's two exports, both built from one shared fixture: a header over a
 * two-row points table. One test saves it to PDF and reads the words back; the other saves it as
 * spreadsheet XML and checks the markup as text or parses it as XML. Each test writes under a
 * fresh temporary name and deletes its output afterwards.
 */
using System;
using System.IO;
using System.Linq;
using MIRITIA.Report;
using UglyToad.PdfPig;
using Xunit;

namespace Surveying.Tests.Report
{
    public class ReportTests
    {
        /// <summary>
        /// Adds a header row in a centred bold style with borders on all sides, then a plain data
        /// row. The file name is passed through as given, so each test picks the extension its
        /// export is checked against.
        /// </summary>
        static XPADReport PointsReport(string fileName)
        {
            var report = new XPADReport(fileName, "Points", null);
            report.SetReportHeader("Stakeout report", "");
            ReportStyle bold = report.AddStyle(ReportStyle_HorizontalAlignment.Center, ReportStyle_VerticalAlignment.Center);
            bold.StyleFont.Bold = true;
            report.AddRow();
            report.AddCell(ReportCellDataType.String, "Name", bold, 0, 0, 0, ReportCellBorder.All);
            report.AddCell(ReportCellDataType.String, "East", bold, 0, 0, 0, ReportCellBorder.All);
            report.AddRow(false);
            report.AddCell(ReportCellDataType.String, "P1");
            report.AddCell(ReportCellDataType.Number, "1250.125");
            return report;
        }

        [Fact]
        public void AReportWithATitleAndATableIsWrittenToAPdfThatReadsBack()
        {
            // The name ends in .txt, yet Save is expected to hand back a path ending in .pdf
            // through its out argument. That returned path, not fileName, is the one opened and
            // deleted.
            string fileName = Path.Combine(Path.GetTempPath(), "report-" + Guid.NewGuid().ToString("N") + ".txt");
            string pdf;

            Assert.True(PointsReport(fileName).Save(ReportExportType.PDF, out pdf));

            Assert.Equal(".pdf", Path.GetExtension(pdf));
            using (PdfDocument document = PdfDocument.Open(pdf))
            {
                // Only the first page's words are joined, with single spaces. The header cells and
                // the data row must therefore come out in reading order for the contains check
                // below to match.
                string text = string.Join(" ", document.GetPage(1).GetWords().Select(w => w.Text));
                Assert.Equal(1, document.NumberOfPages);
                Assert.Contains("Stakeout report", text);
                Assert.Contains("Name East P1 1250.125", text);
                Assert.Contains("Pag.1", text);
            }
            File.Delete(pdf);
        }

        [Fact]
        public void TheSpreadsheetExportPlacesCellsByIndexWithTheirStyles()
        {
            string fileName = Path.Combine(Path.GetTempPath(), "report-" + Guid.NewGuid().ToString("N") + ".xml");
            XPADReport report = PointsReport(fileName);
            report.AddRow();
            // The extra row places "far" at index 3, skipping a column. The export is then
            // expected to write an explicit ss:Index on that cell, and the table's counts grow to
            // three columns and three rows.
            report.AddCell(3, ReportCellDataType.String, "far");

            Assert.True(report.Save(ReportExportType.XML));

            string xml = File.ReadAllText(fileName);
            // The bold style, the first one added, is expected as s1 on the second header cell,
            // together with that cell's index.
            Assert.Contains("<Cell ss:StyleID=\"s1\" ss:Index=\"2\">", xml);
            Assert.Contains("<Data ss:Type=\"Number\">1250.125</Data>", xml);
            Assert.Contains("<Cell ss:Index=\"3\">", xml);
            Assert.Contains("ss:ExpandedColumnCount=\"3\" ss:ExpandedRowCount=\"3\"", xml);
            File.Delete(fileName);
        }

        [Fact]
        public void TheSpreadsheetExportKeepsAnAmpersandReadable()
        {
            string fileName = Path.Combine(Path.GetTempPath(), "report-" + Guid.NewGuid().ToString("N") + ".xml");
            XPADReport report = PointsReport(fileName);
            report.AddRow(false);
            report.AddCell(ReportCellDataType.String, "Fence & gate");

            Assert.True(report.Save(ReportExportType.XML));

            var doc = new System.Xml.XmlDocument();
            // Loading fails if the ampersand is written raw. InnerText gives back the unescaped
            // text, so the check passes only when the character was escaped in the file and read
            // back whole.
            doc.Load(fileName);
            Assert.Contains("Fence & gate", doc.DocumentElement.InnerText);
            File.Delete(fileName);
        }
    }
}
