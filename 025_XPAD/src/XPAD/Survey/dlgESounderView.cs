/*
 * Shows a read-only summary and a depth profile of the first echo-sounder line in the app's shared
 * document. OnCreate picks that line, or finishes the activity if there is none. Initialize then
 * wires the bottom bar, locks and labels the panels, builds the chart and fills in the line's
 * values. SetGraphValues plots each vertex's Z against its cumulative 2D distance along the line
 * and fits the y-axis to the line's Z range. Closing clears the document's whole sounder-line
 * collection before returning Ok.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Chart;
using MIRITIA.Components.UI;
using Com.Jalrevex.Graphview;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Survey
{
    [Activity(Label = "dlgESounderView")]
    public class dlgESounderView : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Bottom-bar position of the close button, matched against the position passed to
        /// OnBarItemClicked.
        /// </summary>
        const short _toolbar_close = 0;
        
        PanelLabelInput _pl_Line;
        PanelTextInput _pt_Date;
        PanelTextInput _pt_dtStart;
        PanelTextInput _pt_dtEnd;
        PanelIntegerInput _pi_Vertices;
        PanelDistanceInput _pd_Length;
        private LinearLayout _ll_ChartsArea;
        private ChartView _cv_Chart;
        private GraphViewSeries _gvs_Plot;
        private ESounderLine _esl_Line;

        /// <summary>
        /// Localized strings loaded in OnCreate; Initialize reads indexes 0 to 6, so the table must
        /// hold at least seven entries.
        /// </summary>
        private string[] _labels;

        public dlgESounderView() : base(AppBarOptions.None) { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            _labels = LanguageManager.LoadStrings("XPAD.DlgESounderView");

            // Only the first line of the collection is shown. A null or empty collection finishes
            // the activity before any layout is set, so Initialize never runs with _esl_Line
            // unset.
            if (MainActivity.AppActivity.Document.ESounderLines != null)
            {
                if (MainActivity.AppActivity.Document.ESounderLines.Count > 0)
                {
                    _esl_Line = MainActivity.AppActivity.Document.ESounderLines[0];
                }
                else
                {
                    this.Finish();
                    return;
                }
            }
            else
            {
                this.Finish();
                return;
            }

            // The layout must be inflated before Initialize, because every FindViewById call there
            // depends on it.
            SetContentView(Resource.Layout.dlgESounderView);
            Initialize();
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only the bottom bar is handled; clicks from any other bar are ignored.
            if (sender == this.BottomBar)
            {
                switch (position)
                {
                    case _toolbar_close:
                        {
                            if (MainActivity.AppActivity.Document.ESounderLines != null)
                            {
                                // Clearing removes every sounder line from the shared document,
                                // not just the one shown, so opening this view again finishes at
                                // once.
                                MainActivity.AppActivity.Document.ESounderLines.Clear();
                            }
                            this.SetResult(Result.Ok);
                            this.Finish();
                            break;
                        }
                    default:
                        break;
                }
            }
        }
        private void Initialize()
        {
            this.AppBar.Title = _labels[0];

            this.BottomBar.AddButtonWithImage(Resource.Drawable.icn_close, "Close", ViewStates.Visible, 0);
            this.BottomBar.RegisterBarListener(this);

            _pl_Line = FindViewById<PanelLabelInput>(Resource.Id.eSounderViewLine);
            _pt_Date = FindViewById<PanelTextInput>(Resource.Id.eSounderViewDate);
            _pt_dtStart = FindViewById<PanelTextInput>(Resource.Id.eSounderViewdtStart);
            _pt_dtEnd = FindViewById<PanelTextInput>(Resource.Id.eSounderViewdtEnd);
            _pi_Vertices = FindViewById<PanelIntegerInput>(Resource.Id.eSounderViewVertices);
            _pd_Length = FindViewById<PanelDistanceInput>(Resource.Id.eSounderViewLength);

            _ll_ChartsArea = FindViewById<LinearLayout>(Resource.Id._llChartsArea);

            // The panels only display values; editing is switched off on all of them.
            _pt_Date.EditComponent.Enabled = false;
            _pt_dtEnd.EditComponent.Enabled = false;
            _pt_dtStart.EditComponent.Enabled = false;
            _pi_Vertices.EditComponent.Enabled = false;
            _pd_Length.EditComponent.Enabled = false;

            _pt_Date.CaptionSingleLine = false;
            _pt_dtStart.CaptionSingleLine = false;
            _pt_dtEnd.CaptionSingleLine = false;
            _pi_Vertices.CaptionSingleLine = false;
            _pd_Length.CaptionSingleLine = false;

            _pl_Line.Caption = _labels[1];
            _pt_Date.Caption = _labels[2];
            _pt_dtStart.Caption = _labels[3];
            _pt_dtEnd.Caption = _labels[4];
            _pi_Vertices.Caption = _labels[5];
            _pd_Length.Caption = _labels[6];

            // Builds _cv_Chart and _gvs_Plot, which SetGraphValues relies on, so this must run
            // before it.
            InitializeChart();

            _pt_Date.EditComponent.Text = _esl_Line.Name;
            // Start and end times are converted to local time and shown as the short date and long
            // time joined by " - ".
            _pt_dtStart.EditComponent.Text = Common.DateToStringShort(_esl_Line.dtStart.ToLocalTime()) + " - " + Common.TimeToStringLong(_esl_Line.dtStart.ToLocalTime());
            _pt_dtEnd.EditComponent.Text = Common.DateToStringShort(_esl_Line.dtEnd.ToLocalTime()) + " - " + Common.TimeToStringLong(_esl_Line.dtEnd.ToLocalTime());
            _pi_Vertices.EditComponent.Value = _esl_Line.Vertices.Count;
            _pd_Length.EditComponent.Value = _esl_Line.Length();

            SetGraphValues();
        }
        void InitializeChart()
        {
            Com.Jalrevex.Graphview.GraphViewSeries.GraphViewSeriesStyle seriesStyle = new Com.Jalrevex.Graphview.GraphViewSeries.GraphViewSeriesStyle();
            GraphView.GraphViewData[] _ggd_Data;

            // Landscape is tested first, so a tablet in landscape gets the landscape arguments;
            // only phone portrait passes true as the third argument, matching the note below.
            if (Utils.IsLandscape(this))
            {
                _cv_Chart = new ChartView(this, ChartType.ESounder, false, true);
            }
            else if (Utils.IsTablet(this))
            {
                _cv_Chart = new ChartView(this, ChartType.ESounder, false, false);
            }
            else // mobile portrait , we put some extra info 
            {
                _cv_Chart = new ChartView(this, ChartType.ESounder, true, false);
            }

            // -1 is Android's MATCH_PARENT, so the chart fills the charts area in both directions.
            _cv_Chart.LayoutParameters = new LinearLayout.LayoutParams(-1, -1);

            // create series
            _ggd_Data = new GraphView.GraphViewData[] { new GraphView.GraphViewData(0, 0) };

            // The series starts with the single (0,0) point built above; SetGraphValues replaces
            // its data through ResetData.
            _gvs_Plot = new Com.Jalrevex.Graphview.GraphViewSeries("", seriesStyle, _ggd_Data);

            ((LineGraphView)_cv_Chart.GraphView).DrawBackground = true;
            _cv_Chart.GraphView.SetBackgroundColor(Android.Graphics.Color.Argb(150, 207, 216, 220));
            _cv_Chart.GraphView.Enabled = true;
            _cv_Chart.GraphView.GraphViewStyle.TextSize = this.Resources.GetDimension(Resource.Dimension.Survey_dlgESounder_ChartTextSize);
            _cv_Chart.GraphView.GraphViewStyle.GraphColor = (int)(Android.Graphics.Color.Argb(200, 52, 73, 94)); // Primary Color of Flat UI
            _cv_Chart.GraphView.GraphViewStyle.GridColor = (int)(Android.Graphics.Color.Gray);
            _cv_Chart.GraphView.GraphViewStyle.VerticalLabelsColor = (int)Android.Graphics.Color.Black;
            _cv_Chart.GraphView.GraphViewStyle.HorizontalLabelsColor = (int)Android.Graphics.Color.Black;
            _cv_Chart.GraphView.GraphViewStyle.NumVerticalLabels = 5;
            _cv_Chart.GraphView.GraphViewStyle.NumHorizontalLabels = 3;

            _cv_Chart.GraphView.SetManualYAxis(true);
            // Bounds are given as max then min. This 10 to -10 range is overwritten in
            // SetGraphValues.
            _cv_Chart.GraphView.SetManualYAxisBounds(10d, -10d);

            // set graph series
            _cv_Chart.GraphView.AddSeries(_gvs_Plot);
            // The initial x window is 0 to 10; SetGraphValues widens it to the full profile
            // length.
            _cv_Chart.GraphView.SetViewPort(0, 10d);
            _cv_Chart.GraphView.Scrollable = true;
            _cv_Chart.GraphView.SetScalable(true);

            _ll_ChartsArea.AddView(_cv_Chart);
        }

        void SetGraphValues()
        {
            double z_min = _esl_Line.Z_Min;
            double z_max = _esl_Line.Z_Max;

            // One point per vertex. The x values grow as distances add up, so the points stay in
            // order along the line.
            GraphView.GraphViewData[] ggd_Data = new GraphView.GraphViewData[_esl_Line.Vertices.Count];
            double i_Dist = 0d;


            // Example: vertices at (0,0), (3,4) and (3,10) give x values 0, 5 and 11, each paired
            // with that vertex's Z.
            for (int i = 0; i < _esl_Line.Vertices.Count; i++)
            {
                if (i == 0)
                {
                    ggd_Data[i] = new GraphView.GraphViewData(0d, (double)_esl_Line.Vertices[i].Location.Z);
                }
                else
                {
                    // The casts throw InvalidCastException if a vertex is not an
                    // ESounderLineVertex.
                    ESounderLineVertex vertex = (ESounderLineVertex)_esl_Line.Vertices[i];
                    ESounderLineVertex vertex0 = (ESounderLineVertex)_esl_Line.Vertices[i - 1];
                    i_Dist += Maths.Distance2D(vertex.Location, vertex0.Location);
                    ggd_Data[i] = new GraphView.GraphViewData(i_Dist, (double)_esl_Line.Vertices[i].Location.Z);
                }
            }

            // A Z range under 2 is widened to exactly 2 around its midpoint, so a flat profile
            // still gets a usable axis. For example, Z from 5.2 to 5.8 gives a midpoint of 5.5 and
            // bounds of 4.5 to 6.5.
            double dist = Math.Abs(z_max - z_min);

            if (dist < 2)
            {
                double aux = 0.0d;
                aux = (z_max + z_min) / 2.0d;
                z_max = aux + 1.0d;
                z_min = aux - 1.0d;
            }

            // The same max-then-min order as in InitializeChart.
            _cv_Chart.GraphView.SetManualYAxisBounds(z_max, z_min);

            _gvs_Plot.ResetData(ggd_Data);
            // Widens the viewport so it starts at 0 and reaches the largest x the graph reports,
            // showing the whole profile at once.
            _cv_Chart.GraphView.SetViewPort(0, _cv_Chart.GraphView.GetMaxX(true));
        }
    }
}
