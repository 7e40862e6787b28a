/*
 * Builds the road and profile part of the stakeout report, writes text out to a file, and exposes
 * stakeout records to an Android list. FillRoadRows walks m_lstReportData from last to first. On
 * the first road or profile record it adds two header rows. It then adds one row per such record
 * with target, staked and difference values, each formatted through session.LineStore. WriteFile
 * saves a StringBuilder's contents as ASCII and returns whether that worked, and StakeoutAdapter
 * serves records by position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace XPAD.Stakeout
{
    public partial class StakeoutReportActivity : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
    {
        /// <summary>
        /// Compose the report between the points and add the points calculated
        /// </summary>
        private void FillRoadRows()
        {
            // Headers are added only once, and only if at least one road or profile record exists,
            // so a report with none gets no header rows.
            bool bFirstTimeHeader = true;

            MIRITIA.Report.ReportStyle headerStyle = report.Data.Styles[(int)ReportStyleName.Header];
            MIRITIA.Report.ReportStyle TitleStyle  = report.Data.Styles[(int)ReportStyleName.Title];
            MIRITIA.Report.ReportStyle cellStyle   = report.Data.Styles[(int)ReportStyleName.Cell];

            // Walking backwards puts the last record in the list at the top of the report.
            for (int i = m_lstReportData.Count-1; i >= 0; i--)
            {
                var revRec = m_lstReportData[i];
                // Records of any other data type add no row here.
                if (revRec.ReportDataType == XPAD.Survey.StakeoutDataType.ProfileStake || revRec.ReportDataType == XPAD.Survey.StakeoutDataType.RoadStake)
                {
                    if (bFirstTimeHeader)
                    {
                        //We add the header
                        String[] strCells = Labels[0].Split('\t');
                        // Labels[0] and Labels[1] hold tab-separated titles, one cell per title.
                        // The first header row has full borders and the second only a bottom
                        // border.
                        report.AddRow(false, false);


                        foreach (String strHeader in strCells)
                        {
                            report.AddCell(MIRITIA.Report.ReportCellDataType.String, strHeader, headerStyle, (int)ViewStates.Visible, 169, 40, MIRITIA.Report.ReportCellBorder.All);
                        }

                        strCells = Labels[1].Split('\t');



                        report.AddRow(false, false);
                        foreach (String strHeader in strCells)
                        {
                            report.AddCell(MIRITIA.Report.ReportCellDataType.String, strHeader, headerStyle, (int)ViewStates.Visible, 169, 40, MIRITIA.Report.ReportCellBorder.Bottom);
                        }
                        bFirstTimeHeader = false;
                    }

                    // The values are formatted without checking whether each height is valid. The
                    // height strings are only placed in the row when the matching Z.IsValue holds.
                    String strestStaion     = session.LineStore.FormatStation(revRec.TargetStation, false);
                    String strestOffset     = session.LineStore.FormatName(revRec.TargetOffset, false);
                    String strestHeight     = session.LineStore.FormatHeight(revRec.TargetPosition.Z.Value, false);
                    String strSurveyStation = session.LineStore.FormatStation(revRec.StakedStation, false);
                    String strSurveyOffset  = session.LineStore.FormatName(revRec.StakedOffset, false);
                    String strSurveyHeight  = session.LineStore.FormatHeight(revRec.StakedPosition.Z.Value, false);

                    // Station and offset differences are staked minus target; for example, a
                    // staked station of 105.20 against a target of 105.00 gives 0.20.
                    String strDStation      = session.LineStore.FormatStation(revRec.StakedStation - revRec.TargetStation, false);
                    String strDOffset       = session.LineStore.FormatName(revRec.StakedOffset - revRec.TargetOffset, false);
                    String strDHeight;


                    // The height difference takes the opposite order, target minus staked, so a
                    // target of 12.50 and a staked height of 12.30 gives 0.20. It needs both
                    // heights; otherwise the not-valid resource text is used instead.
                    if (revRec.StakedPosition.Z.IsValue && revRec.TargetPosition.Z.IsValue)
                    {
                        strDHeight = session.LineStore.FormatHeight(revRec.TargetPosition.Z.Value - revRec.StakedPosition.Z.Value, false);
                    }
                    else
                    {
                        strDHeight = Resources.GetString(Resource.String.NOTVALIDDATA);
                    }


                    // Each data row holds ten cells: the staked point name, then target station,
                    // offset and height, staked station, offset and height, and the three
                    // differences.
                    report.AddRow(false, false);

                    // this is the row header
                    report.AddCell(MIRITIA.Report.ReportCellDataType.String, revRec.StakedPoint);

                    report.AddCell(MIRITIA.Report.ReportCellDataType.Number, strestStaion, cellStyle, (int)ViewStates.Visible, 169, 40, MIRITIA.Report.ReportCellBorder.All);
                    report.AddCell(MIRITIA.Report.ReportCellDataType.Number, strestOffset, cellStyle, (int)ViewStates.Visible, 169, 40, MIRITIA.Report.ReportCellBorder.All);

                    // A missing height still adds an empty, unstyled cell so that the later
                    // columns stay under their headers.
                    if (revRec.TargetPosition.Z.IsValue)
                        report.AddCell(MIRITIA.Report.ReportCellDataType.Number, strestHeight, cellStyle, (int)ViewStates.Visible, 169, 40, MIRITIA.Report.ReportCellBorder.All);
                    else
                        report.AddCell(MIRITIA.Report.ReportCellDataType.String, "");


                    report.AddCell(MIRITIA.Report.ReportCellDataType.Number, strSurveyStation, cellStyle, (int)ViewStates.Visible, 169, 40, MIRITIA.Report.ReportCellBorder.All);
                    report.AddCell(MIRITIA.Report.ReportCellDataType.Number, strSurveyOffset, cellStyle, (int)ViewStates.Visible, 169, 40, MIRITIA.Report.ReportCellBorder.All);
                    if (revRec.StakedPosition.Z.IsValue)
                        report.AddCell(MIRITIA.Report.ReportCellDataType.Number, strSurveyHeight, cellStyle, (int)ViewStates.Visible, 169, 40, MIRITIA.Report.ReportCellBorder.All);
                    else
                        report.AddCell(MIRITIA.Report.ReportCellDataType.String, "");


                    report.AddCell(MIRITIA.Report.ReportCellDataType.Number, strDStation, cellStyle, (int)ViewStates.Visible, 169, 40, MIRITIA.Report.ReportCellBorder.All);
                    report.AddCell(MIRITIA.Report.ReportCellDataType.Number, strDOffset, cellStyle, (int)ViewStates.Visible, 169, 40, MIRITIA.Report.ReportCellBorder.All);

                    // The not-valid text is written as a plain string cell, while a real
                    // difference gets the styled number cell.
                    if (strDHeight == Resources.GetString(Resource.String.NOTVALIDDATA))
                    {
                        report.AddCell(MIRITIA.Report.ReportCellDataType.String, strDHeight);
                    }
                    else
                    {
                        report.AddCell(MIRITIA.Report.ReportCellDataType.Number, strDHeight, cellStyle, (int)ViewStates.Visible, 169, 40, MIRITIA.Report.ReportCellBorder.All);
                    }

                }
            }
        }




        /// <summary>
        /// The file is overwritten rather than appended to. Encoding.ASCII turns any non-ASCII
        /// character into '?'. Any exception is swallowed and turned into a false result.
        /// </summary>
        private bool WriteFile(string theFullFilePath, StringBuilder sb)
        {
            StreamWriter sw = null;   
            bool success;

            try
            {
                sw = new StreamWriter(theFullFilePath, false, Encoding.ASCII);
                sw.Write(sb.ToString());
                sw.Flush();
                success = true;
            }
            catch
            {
                success = false;
            }
            finally
            {
                // The writer is null only when its constructor threw; otherwise it is closed
                // whether or not the write succeeded.
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                }
            }

            return success;
        }

        /// <summary>
        /// Adapt the list to show the stakeout records
        /// </summary>
        private partial class StakeoutAdapter : BaseAdapter<XPAD.Survey.StakeoutData>
        {

            #region Constructor and object lists
            private StakeoutReportActivity  reportActivity;
            private List<XPAD.Survey.StakeoutData>  stakeoutItems;

            /// <summary>
            /// The list reference is stored, not copied, so later changes to the caller's list show
            /// through Count and the indexer.
            /// </summary>
            public StakeoutAdapter(
                                StakeoutReportActivity activity,
                                Context context ,
                                List<XPAD.Survey.StakeoutData> theListView) 
            {
                reportActivity = activity;
                stakeoutItems = theListView;
            }

            #endregion

            #region Indexers

            /// <summary>
            /// Item ids are just positions, so they do not follow a record if the list is
            /// reordered.
            /// </summary>
            public override long GetItemId(int position)
            {
                return position;
            }
            /// <summary>
            /// An out-of-range position makes the List indexer throw ArgumentOutOfRangeException.
            /// </summary>
            public override XPAD.Survey.StakeoutData this[int position]
            {
                get { return stakeoutItems[position]; }
            }
            public override int Count
            {
                get { return stakeoutItems.Count; }
            }
            #endregion
        }
    }
}
