/*
 * Shows a monitoring report's session results as a two-level expandable list. Each session row
 * carries an overall tolerance icon, a name and a local date and time, and under it sits one row
 * per measured point with its three deltas. The fragment inflates its layout, gets the host
 * MonitorTPSResult, and hands the host and its Report.ResultReportSession list to the nested
 * ReportAdapter. The adapter reads that list by index each time it draws. It also relies on the
 * host for inflation, labels, coordinate naming and order, and distance formatting. A session with
 * no points still gets one placeholder child row.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using MIRITIA.Instruments;
using MIRITIA.Core;
using MIRITIA.Instruments.TPS;
using Android.Views.InputMethods;
using Android.Support.V4.App;
using MIRITIA.Monitor;

namespace XPAD.Monitor
{
    public class MonitorTPSResultSessionFragment : Fragment
    {
        /// <summary>
        /// Root of the inflated layout; null until OnCreateView has run.
        /// </summary>
        public View view;

        private ExpandableListView mListView = null;
        private ReportAdapter mAdapter = null;

        private TextView mLbNoResult;
        /// <summary>
        /// Host screen that supplies the report, the labels and the document's coordinate options;
        /// set by the constructor or in OnCreateView.
        /// </summary>
        private MonitorTPSResult fMOnitorResult = null;

        //Constructors
        public MonitorTPSResultSessionFragment()
            : base()
        {
        }

        /// <summary>
        /// This fragment gets its host through this constructor. The parameterless constructor
        /// leaves fMOnitorResult null, and OnCreateView then takes it from the host activity.
        /// </summary>
        public MonitorTPSResultSessionFragment(MonitorTPSResult activity)
            : base()
        {
            fMOnitorResult = activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                            Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment framework adds the returned view to the
            // container itself.
            view = inflater.Inflate(Resource.Layout.monitor_tpss_result_session_layout, container, false);

            // If the host activity is not a MonitorTPSResult, the cast gives null and the adapter
            // construction below throws.
            if (fMOnitorResult == null)
                fMOnitorResult = Activity as MonitorTPSResult;

            //Find Controls
            mListView = view.FindViewById<ExpandableListView>(Resource.Id.tpss_exlist);
            mLbNoResult = view.FindViewById<TextView>(Resource.Id.tpss_res_noresult_tv);

            // The adapter keeps this same list instance rather than a snapshot of it.
            mAdapter = new ReportAdapter(fMOnitorResult, fMOnitorResult.Report.ResultReportSession);
            mListView.SetAdapter(mAdapter);

            // The label at index TPSMonitorState.None also serves as the text for uncalculated
            // values and for empty sessions further down.
            mLbNoResult.Text = fMOnitorResult.Labels[(int)TPSMonitorState.None];

            // Checked once, when the view is created: the message stays visible only while there
            // are zero sessions at that moment.
            if (fMOnitorResult.Report.ResultReportSession.Count != 0)
                mLbNoResult.Visibility = ViewStates.Gone;

            return view;
        }

        /// <summary>
        /// Groups are report sessions and children are the points of each session; group and child
        /// ids are simply their positions.
        /// </summary>
        public class ReportAdapter : BaseExpandableListAdapter
        {
            private MonitorTPSResult fMOnitorResult;
            /// <summary>
            /// Indexed directly by group position; shared with the host's report.
            /// </summary>
            private List<TResultReportSessionItem> mGroups;

            public ReportAdapter(MonitorTPSResult activity, List<TResultReportSessionItem> report)
                : base()
            {
                fMOnitorResult = activity;
                mGroups = report;
            }

            public override Java.Lang.Object GetGroup(int groupPosition)
            {
                return mGroups[groupPosition];
            }

            public override int GroupCount
            {
                get
                {
                    return mGroups.Count;
                }
            }
            public override long GetGroupId(int groupPosition)
            {
                // Ids equal positions, so an id keeps naming the same session only while the list
                // order does not change.
                return groupPosition;
            }

            public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
            {
                // Any exception while binding is swallowed, and convertView is returned as it
                // stands at that point. It is still null if the throw came before inflation.
                try
                {

                    TResultReportSessionItem mGroup = (TResultReportSessionItem)GetGroup(groupPosition);

                    // A recycled row is reused as is; group rows look up their views each time
                    // instead of caching them in a holder.
                    if (convertView == null)
                    {
                        LayoutInflater inflater = (LayoutInflater)fMOnitorResult.GetSystemService(Android.Content.Context.LayoutInflaterService);
                        convertView = inflater.Inflate(Resource.Layout.monitor_tpss_result_session_main_layout, null);
                    }

                    ImageView icoSate = (ImageView)convertView.FindViewById(Resource.Id.icoState);
                    TextView lbName = (TextView)convertView.FindViewById(Resource.Id.lbName);
                    TextView lbDate = (TextView)convertView.FindViewById(Resource.Id.lbDate);


                    // The icon follows the session-level SessionInTolerance flag and is not
                    // recomputed from the session's points.
                    if (mGroup.SessionInTolerance)
                    {
                        icoSate.SetImageResource(Resource.Mipmap.tps_ok_square);
                    }
                    else
                    {
                        icoSate.SetImageResource(Resource.Mipmap.tps_nok_square);
                    }

                    lbName.Text = mGroup.Session;
                    // Date and time are both taken from the local-time conversion and joined with
                    // a single space: short date, then long time.
                    lbDate.Text = MIRITIA.Core.Common.DateToStringShort(mGroup.Date.ToLocalTime()) + " " + MIRITIA.Core.Common.TimeToStringLong(mGroup.Date.ToLocalTime());

                }
                catch { }

                return convertView;
            }

            /// <summary>
            /// For an empty session GetChildrenCount reports one child, but GetChildView does not
            /// call this in that case.
            /// </summary>
            public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
            {
                //Return
                return mGroups[groupPosition].Result[childPosition];
            }

            public override long GetChildId(int groupPosition, int childPosition)
            {
                //Return
                return childPosition;
            }

            /// <summary>
            /// Binds one point row through a cached ChildViewHolder, or builds a fresh placeholder
            /// row when the session has no points. Exceptions are swallowed the same way as for
            /// group rows.
            /// </summary>
            public override View GetChildView(int groupPosition, int childPosition, bool isLastChild,
                                                                    View convertView, ViewGroup parent)
            {
                try
                {

                    ChildViewHolder viewHolder = null;

                    TResultReportSessionItem mGroup = (TResultReportSessionItem)GetGroup(groupPosition);

                    // An empty session takes the else branch, which shows only the None label.
                    if (mGroup.Result.Count > 0)
                    {

                        TResultReportSession_PointItem mChild = (TResultReportSession_PointItem)GetChild(groupPosition, childPosition);


                        // A row with no Tag came from the placeholder branch, which inflates the
                        // same layout without a holder. Such rows are rebuilt here rather than
                        // having their Tag cast.
                        if (convertView == null || (convertView != null && convertView.Tag == null))
                        {

                            //ViewHolder pattern
                            viewHolder = new ChildViewHolder();

                            LayoutInflater inflater = (LayoutInflater)fMOnitorResult.GetSystemService(Android.Content.Context.LayoutInflaterService);
                            convertView = inflater.Inflate(Resource.Layout.monitor_tpss_result_session_item_layout, null);

                            viewHolder.icoState = (ImageView)convertView.FindViewById(Resource.Id.icoState);
                            viewHolder.lbPoint = (TextView)convertView.FindViewById(Resource.Id.lbPoint);
                            viewHolder.lbValue2 = (TextView)convertView.FindViewById(Resource.Id.lbValue2);

                            viewHolder.lbDX = (TextView)convertView.FindViewById(Resource.Id.lbDX);
                            viewHolder.lbDY = (TextView)convertView.FindViewById(Resource.Id.lbDY);
                            viewHolder.lbDZ = (TextView)convertView.FindViewById(Resource.Id.lbDZ);

                            viewHolder.lbDXValue = (TextView)convertView.FindViewById(Resource.Id.lbDXValue);
                            viewHolder.lbDYValue = (TextView)convertView.FindViewById(Resource.Id.lbDYValue);
                            viewHolder.lbDZValue = (TextView)convertView.FindViewById(Resource.Id.lbDZValue);

                            viewHolder.icoStateDX = (ImageView)convertView.FindViewById(Resource.Id.icoStateDX);
                            viewHolder.icoStateDY = (ImageView)convertView.FindViewById(Resource.Id.icoStateDY);
                            viewHolder.icoStateDZ = (ImageView)convertView.FindViewById(Resource.Id.icoStateDZ);

                            // The second value field is kept hidden on every point row; its text
                            // is cleared below as well.
                            viewHolder.lbValue2.Visibility = ViewStates.Gone;

                            //store the holder with the view.
                            convertView.Tag = viewHolder;

                        }
                        else
                        {
                            // we've just avoided calling FindViewById, happy dance 
                            viewHolder = (ChildViewHolder)convertView.Tag;
                        }

                        // The overall point icon is OK only when all three deltas are in
                        // tolerance. It is replaced by the blank icon when the point has not been
                        // calculated.
                        if (mChild.DXInTolerance && mChild.DYInTolerance && mChild.DZInTolerance)
                        {
                            viewHolder.icoState.SetImageResource(Resource.Mipmap.tps_ok_square);
                        }
                        else
                        {
                            viewHolder.icoState.SetImageResource(Resource.Mipmap.tps_nok_square);
                        }

                        viewHolder.lbPoint.Text = mChild.Point;
                        viewHolder.lbValue2.Text = "";


                        // With CoordOrderXY the first column is east and the second north;
                        // otherwise they swap. The value block below must follow the same order so
                        // that each label matches its value.
                        if (fMOnitorResult.Document.LineStore.CoordinateOptions.CoordOrderXY)
                        {
                            viewHolder.lbDX.Text = "d" + fMOnitorResult.Document.LineStore.CoordinateOptions.EastName;
                            viewHolder.lbDY.Text = "d" + fMOnitorResult.Document.LineStore.CoordinateOptions.NorthName;
                        }
                        else
                        {
                            viewHolder.lbDX.Text = "d" + fMOnitorResult.Document.LineStore.CoordinateOptions.NorthName;
                            viewHolder.lbDY.Text = "d" + fMOnitorResult.Document.LineStore.CoordinateOptions.EastName;
                        }

                        // Elevation always stays in the third column whatever the order.
                        viewHolder.lbDZ.Text = "d" + fMOnitorResult.Document.LineStore.CoordinateOptions.ElevName;

                        // An uncalculated point shows the None label for all three values and
                        // blanks all four icons, including the overall one set above.
                        if (mChild.IsCalculate == false)
                        {
                            viewHolder.lbDXValue.Text = fMOnitorResult.Labels[(int)TPSMonitorState.None];
                            viewHolder.lbDYValue.Text = fMOnitorResult.Labels[(int)TPSMonitorState.None];
                            viewHolder.lbDZValue.Text = fMOnitorResult.Labels[(int)TPSMonitorState.None];
                            viewHolder.icoState.SetImageResource(Resource.Mipmap.tps_blank_square);
                            viewHolder.icoStateDX.SetImageResource(Resource.Mipmap.tps_blank_square);
                            viewHolder.icoStateDY.SetImageResource(Resource.Mipmap.tps_blank_square);
                            viewHolder.icoStateDZ.SetImageResource(Resource.Mipmap.tps_blank_square);

                        }
                        else
                        {

                            // DX is always paired with the east name and DY with the north name.
                            // With CoordOrderXY false, the first column shows the north label,
                            // DY's value and DY's tolerance icon.
                            if (fMOnitorResult.Document.LineStore.CoordinateOptions.CoordOrderXY)
                            {
                                viewHolder.lbDXValue.Text = fMOnitorResult.Document.LineStore.FormatDistanceAlt(mChild.DX);
                                viewHolder.lbDYValue.Text = fMOnitorResult.Document.LineStore.FormatDistanceAlt(mChild.DY);
                                if (mChild.DXInTolerance)
                                {
                                    viewHolder.icoStateDX.SetImageResource(Resource.Mipmap.tps_ok_square);
                                }
                                else
                                {
                                    viewHolder.icoStateDX.SetImageResource(Resource.Mipmap.tps_nok_square);
                                }
                                if (mChild.DYInTolerance)
                                {
                                    viewHolder.icoStateDY.SetImageResource(Resource.Mipmap.tps_ok_square);
                                }
                                else
                                {
                                    viewHolder.icoStateDY.SetImageResource(Resource.Mipmap.tps_nok_square);
                                }
                            }
                            else
                            {

                                // The swapped order moves both the values and their tolerance
                                // icons, not just the labels.
                                viewHolder.lbDXValue.Text = fMOnitorResult.Document.LineStore.FormatDistanceAlt(mChild.DY);
                                viewHolder.lbDYValue.Text = fMOnitorResult.Document.LineStore.FormatDistanceAlt(mChild.DX);
                                if (mChild.DYInTolerance)
                                {
                                    viewHolder.icoStateDX.SetImageResource(Resource.Mipmap.tps_ok_square);
                                }
                                else
                                {
                                    viewHolder.icoStateDX.SetImageResource(Resource.Mipmap.tps_nok_square);
                                }
                                if (mChild.DXInTolerance)
                                {
                                    viewHolder.icoStateDY.SetImageResource(Resource.Mipmap.tps_ok_square);
                                }
                                else
                                {
                                    viewHolder.icoStateDY.SetImageResource(Resource.Mipmap.tps_nok_square);
                                }
                            }

                            // Uses the same FormatDistanceAlt formatting as the horizontal deltas.
                            viewHolder.lbDZValue.Text = fMOnitorResult.Document.LineStore.FormatDistanceAlt(mChild.DZ);
                            if (mChild.DZInTolerance)
                            {
                                viewHolder.icoStateDZ.SetImageResource(Resource.Mipmap.tps_ok_square);
                            }
                            else
                            {
                                viewHolder.icoStateDZ.SetImageResource(Resource.Mipmap.tps_nok_square);
                            }
                        }
                    }
                    else
                    {

                        // The placeholder is always freshly inflated and gets no Tag. A later call
                        // therefore rebuilds it rather than binding it as a point row.
                        LayoutInflater inflater = (LayoutInflater)fMOnitorResult.GetSystemService(Android.Content.Context.LayoutInflaterService);
                        convertView = inflater.Inflate(Resource.Layout.monitor_tpss_result_session_item_layout, null);

                        TextView lbName = (TextView)convertView.FindViewById(Resource.Id.tpss_res_noresult_tv);
                        // Same None label as the fragment's own no-result message.
                        lbName.Text = fMOnitorResult.Labels[(int)TPSMonitorState.None];

                    }

                }
                catch { }

                return convertView;
            }

            public override int GetChildrenCount(int groupPosition)
            {
                // An empty session still counts as one child so the placeholder row can appear: a
                // Result.Count of 0 gives 1, and a count of 3 gives 3.
                if (mGroups[groupPosition].Result.Count == 0)
                    return 1;
                else
                    return mGroups[groupPosition].Result.Count;
            }

            /// <summary>
            /// Tells the list that the position-based ids above identify the same items across data
            /// changes.
            /// </summary>
            public override bool HasStableIds
            {
                get { return true; }
            }

            /// <summary>
            /// Every child row can be selected, the placeholder row included.
            /// </summary>
            public override bool IsChildSelectable(int groupPosition, int childPosition)
            {
                return true;
            }


            /// <summary>
            /// Derives from Java.Lang.Object so that it can be stored in View.Tag and cast back out
            /// when a row is recycled.
            /// </summary>
            public class ChildViewHolder : Java.Lang.Object
            {
                public ImageView icoState;
                public TextView lbPoint;
                public TextView lbValue2;
                public TextView lbDX;
                public TextView lbDY;
                public TextView lbDZ;
                public TextView lbDXValue;
                public TextView lbDYValue;
                public TextView lbDZValue;
                public ImageView icoStateDX;
                public ImageView icoStateDY;
                public ImageView icoStateDZ;
            }

        }
    }
}
