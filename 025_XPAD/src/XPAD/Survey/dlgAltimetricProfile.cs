using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Widget;

using Com.Jalrevex.Graphview;

using MIRITIA.Chart;
using MIRITIA.Components.UI;
using MIRITIA.Core;

using Surveying;

namespace XPAD.Survey
{
    /// <summary>
    /// The altimetric profile that the job's points page opens (TopoPointsFragment.OpenAltimetricProfile):
    /// the elevations of the job's points that have one, in the job's order, against the plan
    /// distance walked from the first of them, drawn as the e-sounder's profile chart is.
    /// </summary>
    [Activity(Label = "dlgAltimetricProfile")]
    public class dlgAltimetricProfile : BaseActivity, ToolBar.IOnBarListener
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.dlgAltimetricProfile);

            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.RegisterBarListener(this);

            ChartView chartView = new ChartView(this, ChartType.LineChart);
            GraphViewSeries series = new GraphViewSeries("", new GraphViewSeries.GraphViewSeriesStyle(), ProfileOf(MainActivity.AppActivity.Document, out double zMin, out double zMax, out double length));
            chartView.GraphView.AddSeries(series);
            // As the e-sounder's chart: a range under 0.3 is widened to 0.3 about its middle.
            if (zMax - zMin < 0.3)
            {
                double zMiddle = (zMax + zMin) / 2;
                zMax = zMiddle + 0.15;
                zMin = zMiddle - 0.15;
            }
            chartView.GraphView.SetManualYAxisBounds(zMax, zMin);
            chartView.GraphView.SetViewPort(0, length);
            chartView.GraphView.SetScalable(true);
            FindViewById<LinearLayout>(Resource.Id.pnlProfile).AddView(chartView);
        }

        /// <summary>The profile's points: the plan distance walked along the points and their elevation.</summary>
        static GraphView.GraphViewData[] ProfileOf(CommandLineInvoker document, out double zMin, out double zMax, out double length)
        {
            List<GraphView.GraphViewData> data = new List<GraphView.GraphViewData>();
            zMin = zMax = length = 0;
            XYZPoint previous = new XYZPoint();
            foreach (CadEntity entity in document.Survey.TopoPoints)
            {
                TTopoPoint point = entity as TTopoPoint;
                if (point == null || point.Deleted || !point.PointPosition.Z.IsValue)
                    continue;
                if (data.Count > 0)
                    length += Maths.Distance2D(previous, point.PointPosition);
                else
                    zMin = zMax = point.PointPosition.Z.Value;
                zMin = Math.Min(zMin, point.PointPosition.Z.Value);
                zMax = Math.Max(zMax, point.PointPosition.Z.Value);
                data.Add(new GraphView.GraphViewData(length, point.PointPosition.Z.Value));
                previous = point.PointPosition;
            }
            return data.ToArray();
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // The bar's one button, Back, closes the screen.
            Finish();
        }
    }
}
