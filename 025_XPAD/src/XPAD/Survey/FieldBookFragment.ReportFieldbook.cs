/*
 * Builds the fieldbook section of a report by visiting the survey's fieldbook entries and handing
 * each GPS measurement, TPS measurement or TPS setup to its own writer. The index starts at the
 * fieldbook Count minus a ConstantTable value and moves by another table value while it stays at
 * or above a third. Four local flags decide when a section header is written before an entry.
 * Writing a header reloads some of those flags from ConstantTable, and a setup entry reloads all
 * four. The fieldbook comes from the shared surveyConfig, and every writer appends to the same
 * report object.
 */
using Android.Content;
using Android.Locations;
using Android.Util;

using Android.Views;
using static MIRITIA.Components.UI.PopupWindows;

using Android.App;
using Android.Database;
using Android.Net;

using Android.OS;
using Android.Provider;
using Android.Text;
using Android.Widget;
using Android.Support.V4.App;
using XPADImpExp;
using Surveying;

namespace XPAD.Survey {
    public partial class FieldBookFragment : Android.Support.V4.App.Fragment, IActionItemClickListener, IPopupDismissListener {

        private void ProcessFieldbook(MIRITIA.Report.XPADReport report) {
            FieldbookMeasureGPS gpsEntry;
            FieldbookMeasureTPS tpsEntry;
            FieldbookTPSSetup tpsSetup;

            // Each flag is true when its ConstantTable value is nonzero.
            bool logGPS = ConstantTable.GetInt(176983) != 0;
            bool logGPSRaw = ConstantTable.GetInt(176987) != 0;
            bool logTPS = ConstantTable.GetInt(176991) != 0;
            bool logTPSRaw = ConstantTable.GetInt(176995) != 0;

            for (int n = surveyConfig.Survey.Fieldbook.Count - ConstantTable.GetInt(176999); n >= ConstantTable.GetInt(177063); n -= ConstantTable.GetInt(177059)) {
                if (surveyConfig.Survey.Fieldbook[n].EntityType() == ConstantTable.GetInt(177003)) {
                    gpsEntry = (FieldbookMeasureGPS)surveyConfig.Survey.Fieldbook[n];
                    // When logGPS is set, logGPS and logGPSRaw are reloaded and the summary rows
                    // are added before this GPS section is written.
                    if (logGPS) {
                        logGPS = ConstantTable.GetInt(177007) != 0;
                        logGPSRaw = ConstantTable.GetInt(177011) != 0;
                        AddSummaryRows(report);
                    }
                    WriteGpsReportSection(report, gpsEntry);
                } else if (surveyConfig.Survey.Fieldbook[n].EntityType() == ConstantTable.GetInt(177015)) {
                    tpsEntry = (FieldbookMeasureTPS)surveyConfig.Survey.Fieldbook[n];
                    if (!tpsEntry.UseForTPSSetup) { //-- do not print the TPS setup results
                        if (logTPSRaw) {
                            // Entries whose StkPointID is above the table threshold are printed
                            // with their looked-up point. If FindPointByID yields null, nothing is
                            // written for that entry.
                            if (tpsEntry.StkPointID > ConstantTable.GetInt(177019)) {
                                TTopoPoint stkPoint;
                                surveyConfig.Survey.FindPointByID(tpsEntry.StkPointID, out stkPoint);
                                if (stkPoint != null) {
                                    // logTPS gates the point header. Writing that header also
                                    // reloads logGPSRaw, which the other branch tests, so the two
                                    // header paths share state.
                                    if (logTPS) {
                                        logTPS    = ConstantTable.GetInt(177023) != 0;
                                        logGPSRaw = ConstantTable.GetInt(177027) != 0;
                                        HtmlPrintHeaderPoints(report);
                                    }
                                    HTMLPrintPoint(report, tpsEntry, stkPoint);
                                }
                            } else {
                                // This header is gated by logGPSRaw rather than a TPS flag.
                                // Writing it reloads logTPS, which the point-header branch tests.
                                if (logGPSRaw) {
                                    logGPSRaw = ConstantTable.GetInt(177031) != 0;
                                    logTPS    = ConstantTable.GetInt(177035) != 0;
                                    WriteTpsHeader(report);
                                }
                                WritePointRow(report, tpsEntry);
                            }
                        }
                    }
                } else if (surveyConfig.Survey.Fieldbook[n].EntityType() == ConstantTable.GetInt(177039)) {
                    tpsSetup = (FieldbookTPSSetup)surveyConfig.Survey.Fieldbook[n];
                    // A setup entry reloads all four flags, so the headers written after it depend
                    // on these values.
                    logGPS    = ConstantTable.GetInt(177047) != 0;
                    logGPSRaw = ConstantTable.GetInt(177051) != 0;
                    logTPS    = ConstantTable.GetInt(177055) != 0;
                    logTPSRaw = ConstantTable.GetInt(177043) != 0;
                    WriteSetupToReport(report, tpsSetup);
                }
            }
        }

        private void AddSummaryRows(MIRITIA.Report.XPADReport report) {
            MIRITIA.Report.ReportStyle styleTableHeader   = report.Data.Styles[(int)StyleNames.H1];
            MIRITIA.Report.ReportStyle styleLabel         = report.Data.Styles[(int)StyleNames.ROW_TOTAL];
            MIRITIA.Report.ReportStyle styleTableDataText = report.Data.Styles[(int)StyleNames.ROW_WHITE];

            // Two new rows come first, then one header cell holding PageTitles[2] in H1 style with
            // a bottom border.
            report.AddRow(true,true);
            report.AddRow(true,true);

            report.AddCell(MIRITIA.Report.ReportCellDataType.String, SurveyActivity.PageTitles[2], styleTableHeader, 0,               4,1,MIRITIA.Report.ReportCellBorder.Bottom);
        }
    }
}
