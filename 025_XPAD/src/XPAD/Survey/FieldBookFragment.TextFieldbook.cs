/*
 * Writes the survey fieldbook to a text stream by walking its entries from last to first and
 * sending each one to a record writer chosen by its type. Three pending-header flags link the
 * writers. Each TPS setup entry writes a setup record and re-arms all three flags. A GPS header, a
 * station record or an offset record is written only before the first row of its kind that follows
 * that setup in the walk. WriteHeader builds the GPS header from blank fields and a page title.
 */
using System.IO;
using static MIRITIA.Components.UI.PopupWindows;

namespace XPAD.Survey
{
    public partial class FieldBookFragment : Android.Support.V4.App.Fragment, IActionItemClickListener, IPopupDismissListener
    {
        private void WriteFieldbook(StreamWriter sw)
        {
            FieldbookMeasureGPS measureGPS;
            FieldbookMeasureTPS measureTPS;
            FieldbookTPSSetup tpsSetup;
            // Each flag means "header still owed since the last setup". Writing one header also
            // clears some of the other flags, so the headers are not fully independent.
            bool gpsHeaderPending = false;
                    bool stationHeaderPending = false;
            bool offsetHeaderPending = false;
            bool setupSeen = false;

            // The loop runs backwards, so list entries after the last setup are reached before any
            // setup has been seen.
            for (int i = surveyConfig.Survey.Fieldbook.Count - 1; i >= 0; i--)
            {
                var fieldbookItem = surveyConfig.Survey.Fieldbook[i];

                if (fieldbookItem is FieldbookMeasureGPS)
                {
                    measureGPS = (FieldbookMeasureGPS)surveyConfig.Survey.Fieldbook[i];
                    if (gpsHeaderPending)
                    {
                        // The GPS header also clears the station flag but leaves the offset flag
                        // set.
                        gpsHeaderPending = false;
                        stationHeaderPending = false;
                        WriteHeader(sw);
                    }
                    WriteMeasureReport(sw, measureGPS);
                }
                else if(fieldbookItem is FieldbookMeasureTPS)
                {
                    measureTPS = (FieldbookMeasureTPS)surveyConfig.Survey.Fieldbook[i];
                    // Measurements used for a setup produce no output.
                    if (!measureTPS.UseForTPSSetup)
                    {
                        // TPS measurements reached before any setup in this walk are dropped, but
                        // GPS measurements are written regardless.
                        if (setupSeen)
                        {
                            if (measureTPS.StkPointID > 0)
                            {
                                surveyConfig.Survey.FindPointByID(measureTPS.StkPointID, out var planPoint);
                                // If no point matches the ID, nothing is written and the flags
                                // stay unchanged.
                                if (planPoint != null)
                                {
                                    if (offsetHeaderPending)
                                    {
                                        offsetHeaderPending = false;
                                        stationHeaderPending = false;
                                        WriteOffsetRecord(sw);
                                    }
                                    WritePointRow(sw, measureTPS, planPoint);
                                }
                            }
                            else
                            {
                                if (stationHeaderPending)
                                {
                                    stationHeaderPending = false;
                                    offsetHeaderPending = false;
                                    WriteStationRecord(sw);
                                }
                                WriteMeasurementRecord(sw, measureTPS);
                            }
                        }
                    }
                }
                else if (fieldbookItem is FieldbookTPSSetup)
                {
                    tpsSetup = (FieldbookTPSSetup)fieldbookItem;
                    // Re-arming all flags means each setup starts a new header group.
                    setupSeen = true;
                    gpsHeaderPending = true;
                    stationHeaderPending = true;
                    offsetHeaderPending = true;
                    WriteSetupRecord(sw, tpsSetup);
                }
            }
        }
        private void WriteHeader(StreamWriter sw)
        {
            // Emits an empty line, then a page title placed between two blank fields whose
            // arguments come from the constant table.
            WriteLine2(sw, "");
            WriteLine2(sw, CreateBlankField(Surveying.ConstantTable.GetInt(171715)));
            WriteLine2(sw, SurveyActivity.PageTitles[Surveying.ConstantTable.GetInt(171719)]);
            WriteLine2(sw, CreateBlankField(Surveying.ConstantTable.GetInt(171723)));
        }
    }
}
