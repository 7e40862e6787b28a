/*
 * Builds the third page of the ASCII import/export wizard: a row of column headings over up to 100
 * preview rows, laid out as a table. When the view is created, FillData reads the host activity's
 * data mode and column mappings. It asks the host's ImportExporter for each mapped column's label,
 * width and alignment. It then fills the preview either from the file being imported or from the
 * job data the export would write. Each preview source hands one text line at a time to
 * LocalAddLabels, which splits it on the host's delimiter and adds one horizontal row of cells to
 * llLines. Every setting is read from HostActivity, so its mode, mappings, delimiter and file path
 * must be set before this page's view is created.
 */
using System;
using System.Collections.Generic;

using Java.Lang;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using XPAD;
using XPAD.Survey;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.ImportExport;
using Surveying;
using static Android.Widget.AdapterView;
using Android.Support.V4.App;

namespace XPAD.ImportExport
{
    public partial class ImportASCII_Page3Fragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Layout inflated in OnCreateView and returned to the framework.
        /// </summary>
        public View view;
        /// <summary>
        /// Source of every setting this page reads: mode, mappings, delimiter, file path and
        /// document. It is set by the one-argument constructor, or taken from the attached activity
        /// in OnCreateView when that constructor was not used.
        /// </summary>
        internal ImportASCIIActivity HostActivity;
        /// <summary>
        /// Header panel whose caption is set to this page's tab title.
        /// </summary>
        private PanelLabelInput plInputHeader;
        /// <summary>
        /// Holds the single heading row, which is cleared and rebuilt by each FillData call.
        /// </summary>
        private LinearLayout llLinesCaptions;
        /// <summary>
        /// Receives one horizontal row for each non-empty preview line from LocalAddLabels.
        /// </summary>
        private LinearLayout llLines;

        /// <summary>
        /// Parameterless constructor for the framework, which recreates fragments through it;
        /// HostActivity then stays null until OnCreateView fills it from Activity.
        /// </summary>
        public ImportASCII_Page3Fragment() { }

        /// <summary>
        /// Fragment constructor.
        /// </summary>
        /// <param name="activity">Parent Activity.</param>
        public ImportASCII_Page3Fragment(ImportASCIIActivity activity) : base()
        {
            HostActivity = activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Covers the parameterless-constructor path; the as-cast yields null when the attached
            // activity is of any other type.
            if (HostActivity == null)
                HostActivity = Activity as ImportASCIIActivity;

            // Inflated with attachToRoot false, because the fragment manager adds the returned
            // view to the container itself.
            view = inflater.Inflate(Resource.Layout.import_ascii_page3, container, false);

            // These three ids must exist in import_ascii_page3, since FillData uses the views
            // straight away.
            plInputHeader = view.FindViewById<PanelLabelInput>(Resource.Id.plInputHeader);
            llLinesCaptions = view.FindViewById<LinearLayout>(Resource.Id.llLinesCaptions);
            llLines = view.FindViewById<LinearLayout>(Resource.Id.llLines);

            // Attach Data in List
            FillData();

            return view;
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// Rebuilds the heading row and then the preview. Headings follow ColumnMappings in order,
        /// one for each entry above -1, each sized and aligned by the ImportExporter method that
        /// matches DataMode. A mode with no case gets an empty, left-aligned heading of width 90.
        /// </summary>
        public void FillData()
        {
            // Index 2 is the third tab title, the one for this page.
            plInputHeader.Caption = HostActivity.TabTitles[2];

            int numCols = getNumCols();

            int width;
            string label = "";
            bool alignRight = false;
            // Clears the previous heading row so that a repeated call does not stack a second row.
            if (llLinesCaptions.ChildCount > 0)
            {
                llLinesCaptions.RemoveViews(0, llLinesCaptions.ChildCount);
            }
            // One horizontal row holds all the headings; it is added to llLinesCaptions once the
            // loop ends.
            LinearLayout lineLayout = new LinearLayout(HostActivity);
            lineLayout.Orientation = Orientation.Horizontal;
            lineLayout.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            lineLayout.SetPadding(10, 10, 10, 10);
            int charsRemain = 0;
            // Sized from getNumCols, so it counts only mappings above -1. The loop below stops at
            // that count: with 5 mapped columns, at most 5 headings are drawn. The array
            // itself is never read; only its length is used.
            int[] charsRow = new int[numCols];
            // Example: mappings [0, -1, 4] give headings for fields 0 and 4; the -1 entry draws
            // nothing and leaves no gap.
            foreach (int col in HostActivity.ColumnMappings)
            {
                if (col > -1 && charsRemain < charsRow.Length)
                {
                    charsRemain = charsRemain + 1;
                    // Export-only modes such as ExportTopoPoints have no case here and take the
                    // default.
                    switch (HostActivity.DataMode)
                    {
                        case TImportExportASCIIData.XPLORE:
                        case TImportExportASCIIData.SOKIA:
                        case TImportExportASCIIData.BRIMETO:
                        case TImportExportASCIIData.ALRINOR:
                        case TImportExportASCIIData.STONEX:
                            HostActivity.ImportExporter.PointFieldData(col, out label, out width, out alignRight);
                            break;
                        case TImportExportASCIIData.TPS_XPLORE:
                            HostActivity.ImportExporter.MeasureTPSFieldData(col, out label, out width, out alignRight);
                            break;
                        case TImportExportASCIIData.GPS_XPLORE:
                            HostActivity.ImportExporter.MeasureGPSFieldData(col, out label, out width, out alignRight);
                            break;
                        case TImportExportASCIIData.CODES:
                            HostActivity.ImportExporter.CodeFieldData(col, out label, out width, out alignRight);
                            break;
                        case TImportExportASCIIData.TIMER:
                        case TImportExportASCIIData.MONITOR:
                            HostActivity.ImportExporter.MonitoringPointFieldData(col, out label, out width, out alignRight);
                            break;
                        case TImportExportASCIIData.GPS_MONITOR:
                            HostActivity.ImportExporter.MonitoringMeasureTPSFieldData(col, out label, out width, out alignRight);
                            break;
                        default:
                            label = "";
                            width = 90;
                            alignRight = false;
                            break;
                    }

                    TextView text = new TextView(HostActivity);
                    text.Text = label;
                    text.SetTextAppearance(HostActivity, Resource.Style.XPad_Style_TextSelectionTable);
                    // The width from the field data goes through Graphics.DPToPixel, and the
                    // height wraps the text; margins of 2 and 1 pixels separate neighbouring
                    // cells.
                    LinearLayout.LayoutParams id_layout_params = new LinearLayout.LayoutParams(Graphics.DPToPixel(HostActivity, width), ViewGroup.LayoutParams.WrapContent);
                    id_layout_params.SetMargins(2, 1, 2, 1);
                    text.LayoutParameters = id_layout_params;   // the contructor of TextView with style overide this settings

                    // Alignment comes from the same field lookup as the width, so a heading lines
                    // up with its data cells below.
                    if (alignRight)
                    {
                        text.Gravity = GravityFlags.Right;
                    }
                    else
                    {
                        text.Gravity = GravityFlags.Left;
                    }
                    lineLayout.AddView(text);
                }
            }
            llLinesCaptions.AddView(lineLayout);

            llLinesCaptions.Invalidate();

            // IsImport decides whether preview rows come from the file on disk or from the open
            // job.
            if (HostActivity.IsImport)
            {
                FillPreviewImport();
            }
            else
            {
                FillPreviewExport();
            }
        }

        /// <summary>
        /// Shows the lines of the file to import that follow its header rows (the scheme's header
        /// rows, SchemeOption, which the import skips). Stops after 100 non-empty lines.
        /// </summary>
        private void FillPreviewImport()
        {
            // A missing file leaves the preview empty without error, so only the headings show.
            if (!System.IO.File.Exists(HostActivity.ImportFilePath))
            {
                return;
            }
            int numLines = 0;
            int row = 0;
            using (System.IO.StreamReader reader = new System.IO.StreamReader(HostActivity.ImportFilePath))
            {
                string str;
                // The 100-line cap is checked before each read, and empty lines do not count
                // toward it, so more than 100 lines may be read.
                while (numLines < 100 && (str = reader.ReadLine()) != null)
                {
                    row = row + 1;
                    // With SchemeOption 2, rows 1 and 2 are skipped and row 3 is the first one
                    // shown; with 0, nothing is skipped.
                    if (row <= HostActivity.SchemeOption)
                    {
                        continue;
                    }
                    if (str.Length > 0x0)
                    {
                        numLines = numLines + 1;
                    }
                    // Empty lines are passed on as well, and LocalAddLabels draws nothing for
                    // them.
                    LocalAddLabels(str);
                }
            }
        }

        /// <summary>
        /// Shows the lines the export writes: the job's points for the point formats (its datum
        /// points when those are exported), or a monitoring export's sessions by point or by
        /// session (TIMER and MONITOR taken in the order of those two exports). Other data gets no
        /// preview rows.
        /// </summary>
        private void FillPreviewExport()
        {
            // Modes without a case, such as CODES, GPS_XPLORE, TPS_XPLORE or GPS_MONITOR, leave
            // llLines empty.
            switch (HostActivity.DataMode)
            {
                case TImportExportASCIIData.XPLORE:
                case TImportExportASCIIData.SOKIA:
                case TImportExportASCIIData.BRIMETO:
                case TImportExportASCIIData.ALRINOR:
                case TImportExportASCIIData.STONEX:
                case TImportExportASCIIData.ExportTopoPoints:
                    FillPreviewPoints(false);
                    break;
                case TImportExportASCIIData.ExportDatumPoints:
                    FillPreviewPoints(true);
                    break;
                case TImportExportASCIIData.TIMER:
                case TImportExportASCIIData.ExportMonitoringPoint_Session:
                    FillPreviewPointSessions();
                    break;
                case TImportExportASCIIData.MONITOR:
                case TImportExportASCIIData.ExportMonitoringSession_Point:
                    FillPreviewFieldbookSessions();
                    break;
            }
        }

        /// <summary>
        /// Walks the job's points from last to first, as the export writes them, leaving out the
        /// deleted ones. Stops after 100 non-empty lines.
        /// </summary>
        private void FillPreviewPoints(bool datumPoints)
        {
            int numLines = 0;
            // Picks the datum or the topo accessor once; both are then called the same way, with
            // an index, inside the loop.
            TExternal_ExportPoint exportPoint = datumPoints
                ? new TExternal_ExportPoint(HostActivity.ActiveDocument.Survey.External_ExportRefPoint)
                : new TExternal_ExportPoint(HostActivity.ActiveDocument.Survey.External_ExportTopoPoint);
            string name, code, desc, gisData, str;
            XYZPoint position;
            GPSPosition gpsPosition;
            bool xyzData, gpsData, deleted, error, used;
            int pointType;
            uint pointID;
            DateTime dtPoint;
            // An empty list gives a start index of -1, so the loop adds no rows.
            for (int i = HostActivity.ActiveDocument.Survey.External_PointCount(datumPoints) - 0x1; i >= 0x0 && numLines < 100; i -= 0x1)
            {
                // Called with the same index as exportPoint, and supplies the point's date-time
                // dtPoint that goes into the formatted line.
                HostActivity.ActiveDocument.Survey.External_PointType(datumPoints, i, out pointType, out pointID, out used, out dtPoint);
                exportPoint(i, out name, out code, out desc, out position, out gpsPosition, out xyzData, out gpsData, out gisData, out deleted, out error);
                // Deleted points are skipped before formatting, so they never count toward the
                // cap.
                if (deleted)
                {
                    continue;
                }
                // Formats with the job's distance and angle units, its coordinate, height and
                // lat/long decimals, and the host's delimiter and mappings, giving the same number
                // format the export writes.
                str = HostActivity.ImportExporter.FillStringPointData(name, code, desc, position, gpsPosition, gisData, xyzData, gpsData, dtPoint,
                    HostActivity.ActiveDocument.LineStore.Units.DistanceUnit,
                    HostActivity.ActiveDocument.LineStore.Units.AngleUnit,
                    HostActivity.ActiveDocument.LineStore.Precision.CoordDecimals,
                    HostActivity.ActiveDocument.LineStore.Precision.HeightDecimals,
                    HostActivity.ActiveDocument.LineStore.Precision.LatLongOutDec,
                    HostActivity.Delimiter, HostActivity.ColumnMappings, true);
                if (str.Length > 0x0)
                {
                    numLines = numLines + 1;
                }
                LocalAddLabels(str);
            }
        }

        /// <summary>
        /// Previews the by-point monitoring export. For each used topo point, taken from last to
        /// first, it draws every MeasureTPS fieldbook record of that point with a session id above
        /// 0, scanning the fieldbook from last to first. A record matches a point when its PointID
        /// equals the point's DataFlags. The walk stops once 100 non-empty lines are drawn.
        /// </summary>
        private void FillPreviewPointSessions()
        {
            int numLines = 0;

            double dx;
            double dy;
            double dz;

            TTopoPoint pPoint;

            CadEntity pFieldbookPoint;
            string str;

            // DateTime.Now is overwritten by the first matching record before any use, so elapsed
            // times are measured from that record, which itself gets zero. A record at 10:30
            // against a reference of 10:00 gets 00:30:00, and one earlier than the reference gets
            // a negative span.
            DateTime dtRef = System.DateTime.Now;
            bool bFirstTime = true;
            for (int i = HostActivity.ActiveDocument.SurveyData.TopoPoints.Count - 0x1; i >= 0x0; i -= 0x1)
            {
                pPoint = (TTopoPoint)HostActivity.ActiveDocument.SurveyData.TopoPoints[i];
                if (pPoint.Used)
                {
                    for (int j = HostActivity.ActiveDocument.SurveyData.Fieldbook.Count - 0x1; j >= 0x0; j -= 0x1)
                    {
                        pFieldbookPoint = HostActivity.ActiveDocument.SurveyData.Fieldbook[j];
                        // The && stops before the casts when the entity is not a MeasureTPS
                        // record, so the casts only run on those records.
                        if (pFieldbookPoint.EntityType() == (int)FieldbookConstants.Types.MeasureTPS && ((FieldbookMeasureMonitorTPS)pFieldbookPoint).PointID == pPoint.DataFlags && ((FieldbookMeasureMonitorTPS)pFieldbookPoint).IDSession > 0)
                        {
                            if (bFirstTime)
                            {
                                dtRef = ((FieldbookMeasureMonitorTPS)pFieldbookPoint).RecordDateTime;
                                bFirstTime = false;
                            }
                            // dx and dy are measured minus stored, while dz is stored minus
                            // measured. A stored Z of 10.00 and a measured Z of 10.02 give dz =
                            // -0.02, but the same rise in X gives dx = +0.02.
                            dx = ((FieldbookMeasureMonitorTPS)pFieldbookPoint).PointPos.X - pPoint.PointPosition.X;
                            dy = ((FieldbookMeasureMonitorTPS)pFieldbookPoint).PointPos.Y - pPoint.PointPosition.Y;
                            dz = pPoint.PointPosition.Z.Value - ((FieldbookMeasureMonitorTPS)pFieldbookPoint).PointPos.Z.Value;

                            // Passes the measured PointPos rather than the stored position, along
                            // with the point's GIS attributes as ASCII, the session id, the record
                            // time, the elapsed span and the three differences.
                            str = HostActivity.ImportExporter.FillStringMonitoringPointSessionData(pPoint.PointName, pPoint.PointCode, pPoint.PointDesc,
                                ((FieldbookMeasureMonitorTPS)pFieldbookPoint).PointPos, pPoint.PointGPSPosition,
                                HostActivity.ActiveDocument.LibraryGIS.Attributes_ASCIIOut(pPoint.GISData),
                                pPoint.XYZData, pPoint.GPSData, ((FieldbookMeasureMonitorTPS)pFieldbookPoint).IDSession, ((FieldbookMeasureMonitorTPS)pFieldbookPoint).RecordDateTime,
                                ((FieldbookMeasureMonitorTPS)pFieldbookPoint).IsCalculate,
                                ((FieldbookMeasureMonitorTPS)pFieldbookPoint).RecordDateTime.Subtract(dtRef), dx, dy, dz,
                                HostActivity.ActiveDocument.LineStore.Units.DistanceUnit,
                                HostActivity.ActiveDocument.LineStore.Units.AngleUnit,
                                (int)HostActivity.ActiveDocument.LineStore.Precision.CoordDecimals,
                                (int)HostActivity.ActiveDocument.LineStore.Precision.HeightDecimals,
                                (int)HostActivity.ActiveDocument.LineStore.Precision.LatLongOutDec,
                                HostActivity.Delimiter,
                                HostActivity.ColumnMappings, true);

                            if (str.Length > 0x0)
                            {
                                numLines = numLines + 1;
                            }

                            LocalAddLabels(str);

                            // Leaves the fieldbook loop; the check after it then ends the method.
                            if (numLines >= 100)
                            {
                                // The preview only show the first 100 points
                                break;
                            }
                        }
                    }

                }

                if (numLines >= 100)
                {
                    // The preview only show the first 100 points
                    return;
                }
            }
        }

        /// <summary>
        /// Previews the by-session monitoring export. It walks the fieldbook from last to first
        /// and, for each MeasureTPS record with a non-zero session id, looks up the record's point
        /// by PointID. Reference time, differences and line format follow FillPreviewPointSessions.
        /// </summary>
        private void FillPreviewFieldbookSessions()
        {
            int numLines = 0;

            double dx;
            double dy;
            double dz;

            TTopoPoint pPoint;

            CadEntity pFieldbookPoint;
            string str;

            DateTime dtRef = System.DateTime.Now;
            bool bFirstTime = true;
            for (int j = HostActivity.ActiveDocument.SurveyData.Fieldbook.Count - 0x1; j >= 0x0; j -= 0x1)
            {
                pFieldbookPoint = HostActivity.ActiveDocument.SurveyData.Fieldbook[j];
                if (pFieldbookPoint.EntityType() == (int)FieldbookConstants.Types.MeasureTPS && ((FieldbookMeasureMonitorTPS)pFieldbookPoint).IDSession != 0)
                {
                    // When no point is found, pPoint is null and the record is skipped without
                    // counting.
                    var bRes = HostActivity.ActiveDocument.SurveyData.FindPointByID(((FieldbookMeasureMonitorTPS)pFieldbookPoint).PointID, out pPoint);
                    if (pPoint != null)
                    {
                        if (bFirstTime)
                        {
                            dtRef = ((FieldbookMeasureMonitorTPS)pFieldbookPoint).RecordDateTime;
                            bFirstTime = false;
                        }
                        dx = ((FieldbookMeasureMonitorTPS)pFieldbookPoint).PointPos.X - pPoint.PointPosition.X;
                        dy = ((FieldbookMeasureMonitorTPS)pFieldbookPoint).PointPos.Y - pPoint.PointPosition.Y;
                        dz = pPoint.PointPosition.Z.Value - ((FieldbookMeasureMonitorTPS)pFieldbookPoint).PointPos.Z.Value;

                        str = HostActivity.ImportExporter.FillStringMonitoringPointSessionData(pPoint.PointName, pPoint.PointCode, pPoint.PointDesc,
                            ((FieldbookMeasureMonitorTPS)pFieldbookPoint).PointPos, pPoint.PointGPSPosition,
                            HostActivity.ActiveDocument.LibraryGIS.Attributes_ASCIIOut(pPoint.GISData),
                            pPoint.XYZData, pPoint.GPSData, ((FieldbookMeasureMonitorTPS)pFieldbookPoint).IDSession, ((FieldbookMeasureMonitorTPS)pFieldbookPoint).RecordDateTime,
                            ((FieldbookMeasureMonitorTPS)pFieldbookPoint).IsCalculate,
                            ((FieldbookMeasureMonitorTPS)pFieldbookPoint).RecordDateTime.Subtract(dtRef), dx, dy, dz,
                            HostActivity.ActiveDocument.LineStore.Units.DistanceUnit,
                            HostActivity.ActiveDocument.LineStore.Units.AngleUnit,
                            (int)HostActivity.ActiveDocument.LineStore.Precision.CoordDecimals,
                            (int)HostActivity.ActiveDocument.LineStore.Precision.HeightDecimals,
                            (int)HostActivity.ActiveDocument.LineStore.Precision.LatLongOutDec,
                            HostActivity.Delimiter,
                            HostActivity.ColumnMappings, true);

                        if (str.Length > 0x0)
                        {
                            numLines = numLines + 1;
                        }

                        LocalAddLabels(str);

                        // Returns straight from inside the record branch once the cap is reached.
                        if (numLines >= 100)
                        {
                            // The preview only show the first 100 points
                            return;
                        }
                    }
                }

                if (numLines >= 100)
                {
                    // The preview only show the first 100 points
                    return;
                }
            }
        }

        /// <summary>
        /// Turns one line of text into a row of cells in llLines; an empty line adds nothing. Cell
        /// widths and alignment come from the same ImportExporter lookups as the headings, but here
        /// only mappings above 0 get a cell.
        /// </summary>
        private void LocalAddLabels(string strLine)
        {
            if (strLine.Length > 0x0)
            {
                int index = 0;
                // Splitting on one char yields an empty field for each extra space in a run, so
                // space-delimited lines go through RemoveMultipleSpaces first.
                if (HostActivity.Delimiter == ' ')
                {
                    strLine = Common.RemoveMultipleSpaces(strLine);
                }

                string[] cols = strLine.Split(HostActivity.Delimiter);

                int numCols = 0x0;

                int width;
                string label;
                bool alignRight = false;

                LinearLayout lineLayout = new LinearLayout(HostActivity);
                lineLayout.Orientation = Orientation.Horizontal;
                lineLayout.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

                // Cell n shows cols[n], as the import reads the columns, and at most cols.Length
                // cells are drawn.
                for (int j = 0x0; j < HostActivity.ColumnMappings.Count; j = j + 0x1)
                {
                    // Example: mappings [3, -1, 5] with fields [P1, 10.0] give cell 1 = P1 sized
                    // for field 3 and cell 2 = 10.0 sized for field 5. With only the field P1,
                    // mapping 5 gets no cell.
                    numCols = (int)HostActivity.ColumnMappings[j];

                    if (numCols > 0x0 && index < cols.Length)
                    {
                        index = index + 0x1;

                        // Modes without a case, such as CODES or the Export modes, take the
                        // default cell of width 90, aligned left.
                        switch (HostActivity.DataMode)
                        {
                            case TImportExportASCIIData.XPLORE:
                            case TImportExportASCIIData.SOKIA:
                            case TImportExportASCIIData.BRIMETO:
                            case TImportExportASCIIData.ALRINOR:
                            case TImportExportASCIIData.STONEX:
                                HostActivity.ImportExporter.PointFieldData(numCols, out label, out width, out alignRight);
                                break;
                            case TImportExportASCIIData.GPS_XPLORE:
                                HostActivity.ImportExporter.MeasureGPSFieldData(numCols, out label, out width, out alignRight);
                                break;
                            case TImportExportASCIIData.TPS_XPLORE:
                                HostActivity.ImportExporter.MeasureTPSFieldData(numCols, out label, out width, out alignRight);
                                break;
                            case TImportExportASCIIData.TIMER:
                            case TImportExportASCIIData.MONITOR:
                                HostActivity.ImportExporter.MonitoringPointFieldData(numCols, out label, out width, out alignRight);
                                break;
                            case TImportExportASCIIData.GPS_MONITOR:
                                HostActivity.ImportExporter.MonitoringMeasureTPSFieldData(numCols, out label, out width, out alignRight);
                                break;
                            default:
                                label = "";
                                width = 90;
                                alignRight = false;
                                break;
                        }

                        TextView text = new TextView(HostActivity);
                        {
                            // index was already advanced for this cell, so index - 1 is its field.
                            text.Text = cols[index - 0x1];
                            // A single line with an end ellipsis keeps long values from wrapping
                            // inside the fixed-width cell.
                            text.SetSingleLine(true);
                            text.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
                            text.SetTextAppearance(HostActivity, Resource.Style.XPad_Style_TextSelectionTable);
                            LinearLayout.LayoutParams id_layout_params = new LinearLayout.LayoutParams(Graphics.DPToPixel(HostActivity, width), ViewGroup.LayoutParams.WrapContent);
                            id_layout_params.SetMargins(2, 1, 2, 1);
                            text.LayoutParameters = id_layout_params;   // the contructor of TextView with style overide this settings
                            if (alignRight)
                            {
                                text.Gravity = GravityFlags.Right;
                            }
                            else
                            {
                                text.Gravity = GravityFlags.Left;
                            }
                        }
                        lineLayout.AddView(text);
                    }
                }
                // The row is added even when no cell was created, for example when every mapping
                // is 0 or -1.
                llLines.AddView(lineLayout);
            }
        }

        /// <summary>
        /// Counts the ColumnMappings entries above -1, which FillData uses as its heading cap. For
        /// [0, -1, 4, -1] it returns 2.
        /// </summary>
        private int getNumCols()
        {
            int numCols = 0;
            int col;
            for (int i = 0; i < HostActivity.ColumnMappings.Count; i = i + 1)
            {
                col = (int)HostActivity.ColumnMappings[i];
                if (col > -1)
                {
                    numCols = numCols + 0x1;
                }
            }
            return numCols;
        }
    }
}
