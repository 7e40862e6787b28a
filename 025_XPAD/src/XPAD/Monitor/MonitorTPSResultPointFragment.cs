/*
 * Shows a monitoring result report as an expandable list inside a fragment. Each group is one
 * report point with a tolerance icon, and its children are that point's measurement sessions with
 * per-axis deltas. The fragment takes the point list from the hosting MonitorTPSResult activity's
 * Report and hands it to the nested ReportAdapter. The adapter reads the same activity for
 * localized Labels and for the document's coordinate settings, which decide axis names, the order
 * of the axis rows and distance formatting. Empty data is shown through placeholder text instead
 * of an empty list.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Views;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Runtime;

using MIRITIA.Core;

using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Preferences;

using Java.Util;
using Java.Lang;
using Java.Interop;

namespace XPAD.Monitor
{
  public class MonitorTPSResultPointFragment : Android.Support.V4.App.Fragment
  {
    /// <summary>
    /// Kept public so code holding the fragment can reach the inflated layout after OnCreateView
    /// has run; it is null before then.
    /// </summary>
    public
      View view;

    ExpandableListView listViewReport;
    ReportAdapter adapter;

    TextView lbTitle;

    MonitorTPSResult activity;

    /// <summary>
    /// Android recreates fragments through a public parameterless constructor, so this one must
    /// stay even though it leaves activity unset.
    /// </summary>
    public
      MonitorTPSResultPointFragment()
    {
    }

    public
      MonitorTPSResultPointFragment(MonitorTPSResult activity)
    {
      this.activity = activity;
    }

    public override Android.Views.View OnCreateView(LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
    {
      // attachToRoot is false because the fragment manager attaches the returned view to the
      // container itself.
      view = inflater.Inflate(Resource.Layout.monitor_tpsresult_point, container, false);

      listViewReport = view.FindViewById<ExpandableListView>(Resource.Id.listViewReport);
      lbTitle = view.FindViewById<TextView>(Resource.Id.lbTitle);

      // This relies on the activity passed to the constructor. A fragment recreated through the
      // parameterless constructor takes its hosting activity instead.
      if (this.activity == null)
      {
        this.activity = this.Activity as MonitorTPSResult;
      }
      // The adapter shares the report's list rather than copying it, so the list must be filled
      // before the view is created.
      adapter = new ReportAdapter(this.activity, this.activity.Report.ResultReportPoint);

      listViewReport.SetAdapter(adapter);

      // The title joins a localized caption with the report's point name.
      lbTitle.Text = this.activity.Labels[LangTokens.col_monitor_tpsresult_point] + ": " + this.activity.Report.PointName;

      // The title stays hidden while points exist and appears only when the point list is empty,
      // so it acts as the placeholder for an empty report.
      lbTitle.Visibility = ViewStates.Gone;
      if (this.activity.Report.ResultReportPoint.Count == 0)
      {
        lbTitle.Visibility = ViewStates.Visible;
      }
      
      return view;
    }

    /// <summary>
    /// Each group is one TResultReportPointItem and each child is one of its sessions. A point with
    /// no sessions still gets one child row, which shows an empty-state message.
    /// </summary>
    public class ReportAdapter : BaseExpandableListAdapter
    {
      MonitorTPSResult activity;
      List<TResultReportPointItem> report;

      public ReportAdapter(MonitorTPSResult activity, List<TResultReportPointItem> report)
      {
        this.activity = activity;

        this.report = report;
      }

      /// <summary>
      /// Returning the item as Java.Lang.Object requires TResultReportPointItem to derive from it;
      /// GetGroupView and GetChildView cast it back.
      /// </summary>
      public override Java.Lang.Object GetGroup(int groupPosition)
      {
        return this.report[groupPosition];
      }

      public override int GroupCount
      {
        get
        {
          return this.report.Count;
        }
      }

      /// <summary>
      /// Group and child ids are simply their positions.
      /// </summary>
      public override long GetGroupId(int groupPosition)
      {
        return groupPosition;
      }

      public override Android.Views.View GetGroupView(
                                                        int groupPosition,
                                                        bool isExpanded,
                                                        Android.Views.View convertView,
                                                        Android.Views.ViewGroup parent
                                                      )
      {
        try
        {
          // Any exception in this block is swallowed, and whatever convertView holds at that point
          // is returned.
          TResultReportPointItem item = (TResultReportPointItem)GetGroup(groupPosition);

          if (convertView == null)
          {
            // A recycled convertView is reused as is. Only a missing one is inflated through the
            // activity's layout inflater, without a parent.
            LayoutInflater inf = (LayoutInflater)activity.GetSystemService(Context.LayoutInflaterService);

            convertView = inf.Inflate(Resource.Layout.monitor_automax_status_item_group, null);
          }

          ImageView icoState = (ImageView)convertView.FindViewById(Resource.Id.icoState);
          TextView lbPoint = (TextView)convertView.FindViewById(Resource.Id.lbPoint);

          // The group icon reflects only the point-level PointInTolerance flag, not the individual
          // sessions.
          if (item.PointInTolerance)
          {
            icoState.SetImageResource(Android.Resource.Drawable.IcMenuSend);
          }
          else
          {
            icoState.SetImageResource(Android.Resource.Drawable.IcMenuCloseClearCancel);
          }

          lbPoint.Text = item.Point.PointName;
        }
        catch
        {
        }

        return convertView;
      }

      public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
      {
        return this.report[groupPosition].Result[childPosition];
      }

      public override long GetChildId(int groupPosition, int childPosition)
      {
        return childPosition;
      }

      public override Android.Views.View GetChildView(
                                                        int groupPosition,
                                                        int childPosition,
                                                        bool isLastChild,
                                                        Android.Views.View convertView,
                                                        Android.Views.ViewGroup parent
                                                     )
      {
        try
        {
          ChildViewHolder holder = null;

          TResultReportPointItem item = (TResultReportPointItem)GetGroup(groupPosition);

          // A group with no sessions still reaches here once, because GetChildrenCount reports 1
          // for it; the else branch draws the placeholder for that case.
          if (item.Result.Count > 0)
          {
            TResultReportPoint_SessionItem session = (TResultReportPoint_SessionItem)GetChild(groupPosition, childPosition);

            // The empty placeholder view is inflated with no Tag. If the list recycles it into a
            // real session row, the null Tag forces a fresh inflate instead of a failed cast to
            // ChildViewHolder.
            if (convertView == null || (convertView != null && convertView.Tag == null))
            {
              holder = new ChildViewHolder();

              LayoutInflater inf = (LayoutInflater)activity.GetSystemService(Context.LayoutInflaterService);

              convertView = inf.Inflate(Resource.Layout.monitor_tpsresult_point_item_child, null);
              holder.icoState = (ImageView)convertView.FindViewById(Resource.Id.icoState);

              holder.lbSession = (TextView)convertView.FindViewById(Resource.Id.lbSession);
              holder.lbDate = (TextView)convertView.FindViewById(Resource.Id.lbDate);

              holder.lbDX = (TextView)convertView.FindViewById(Resource.Id.lbDX);
              holder.lbDY = (TextView)convertView.FindViewById(Resource.Id.lbDY);
              holder.lbDZ = (TextView)convertView.FindViewById(Resource.Id.lbDZ);

              holder.lbDXValue = (TextView)convertView.FindViewById(Resource.Id.lbDXValue);
              holder.lbDYValue = (TextView)convertView.FindViewById(Resource.Id.lbDYValue);
              holder.lbDZValue = (TextView)convertView.FindViewById(Resource.Id.lbDZValue);

              holder.icoStateDX = (ImageView)convertView.FindViewById(Resource.Id.icoStateDX);
              holder.icoStateDY = (ImageView)convertView.FindViewById(Resource.Id.icoStateDY);
              holder.icoStateDZ = (ImageView)convertView.FindViewById(Resource.Id.icoStateDZ);

              convertView.Tag = holder;
            }
            else
            {
              holder = (ChildViewHolder)convertView.Tag;
            }

            // The session icon shows success only when all three axes are in tolerance. Any single
            // failing axis gives the cancel icon.
            if (session.DXInTolerance && session.DYInTolerance && session.DZInTolerance)
            {
              holder.icoState.SetImageResource(Android.Resource.Drawable.IcMenuSend);
            }
            else
            {
              holder.icoState.SetImageResource(Android.Resource.Drawable.IcMenuCloseClearCancel);
            }

            holder.lbSession.Text = activity.Labels[LangTokens.col_monitor_tpsresult_point_item_session] + session.IDSession.ToString();
            // The session date is converted to local time before being formatted as a short date
            // and a long time.
            holder.lbDate.Text = Common.DateToStringShort(session.Date.ToLocalTime()) + "   " + Common.TimeToStringLong(session.Date.ToLocalTime());

            // For a session that was not calculated, all three values show the localized error
            // text and every icon, including the overall one set above, becomes the alert icon.
            if (!session.IsCalculate)
            {
              holder.lbDXValue.Text = activity.Labels[LangTokens.col_monitor_tpsresult_point_item_childview_erroro];
              holder.lbDYValue.Text = activity.Labels[LangTokens.col_monitor_tpsresult_point_item_childview_erroro];
              holder.lbDZValue.Text = activity.Labels[LangTokens.col_monitor_tpsresult_point_item_childview_erroro];

              holder.icoState.SetImageResource(Android.Resource.Drawable.IcDialogAlert);

              holder.icoStateDX.SetImageResource(Android.Resource.Drawable.IcDialogAlert);
              holder.icoStateDY.SetImageResource(Android.Resource.Drawable.IcDialogAlert);
              holder.icoStateDZ.SetImageResource(Android.Resource.Drawable.IcDialogAlert);
            }
            else
            {
              // The document's measurement settings supply the axis names and the distance
              // formatting used for the deltas.
              Surveying.MeasurementSettings c = activity.Document.LineStore;

              // The first two rows follow the configured coordinate order. With CoordOrderXY they
              // show East with DX, then North with DY. Otherwise they are swapped. For example,
              // with DX = 0.003 and DY = -0.010 and CoordOrderXY false, the first row reads "∆
              // North" with -0.010 formatted and its icon from DYInTolerance.
              if (c.CoordinateOptions.CoordOrderXY)
              {
                holder.lbDX.Text = "∆ " + c.CoordinateOptions.EastName;
                holder.lbDY.Text = "∆ " + c.CoordinateOptions.NorthName;

                holder.lbDXValue.Text = c.FormatDistanceAlt(session.DX);
                holder.lbDYValue.Text = c.FormatDistanceAlt(session.DY);

                if (session.DXInTolerance)
                {
                  holder.icoStateDX.SetImageResource(Android.Resource.Drawable.IcMenuSend);
                }
                else
                {
                  holder.icoStateDX.SetImageResource(Android.Resource.Drawable.IcMenuCloseClearCancel);
                }

                if (session.DYInTolerance)
                {
                  holder.icoStateDY.SetImageResource(Android.Resource.Drawable.IcMenuSend);
                }
                else
                {
                  holder.icoStateDY.SetImageResource(Android.Resource.Drawable.IcMenuCloseClearCancel);
                }
              }
              else
              {
                // In this order the controls named DX hold the DY value and its tolerance, and the
                // DY controls hold DX, so each label stays with its own value.
                holder.lbDX.Text = "∆ " + c.CoordinateOptions.NorthName;
                holder.lbDY.Text = "∆ " + c.CoordinateOptions.EastName;

                holder.lbDXValue.Text = c.FormatDistanceAlt(session.DY);
                holder.lbDYValue.Text = c.FormatDistanceAlt(session.DX);

                if (session.DYInTolerance)
                {
                  holder.icoStateDX.SetImageResource(Android.Resource.Drawable.IcMenuSend);
                }
                else
                {
                  holder.icoStateDX.SetImageResource(Android.Resource.Drawable.IcMenuCloseClearCancel);
                }

                if (session.DXInTolerance)
                {
                  holder.icoStateDY.SetImageResource(Android.Resource.Drawable.IcMenuSend);
                }
                else
                {
                  holder.icoStateDY.SetImageResource(Android.Resource.Drawable.IcMenuCloseClearCancel);
                }
              }

              // Elevation is never reordered; DZ always takes the third row.
              holder.lbDZ.Text = "∆ " + c.CoordinateOptions.ElevName;
              holder.lbDZValue.Text = c.FormatDistanceAlt(session.DZ);

              if (session.DZInTolerance)
              {
                holder.icoStateDZ.SetImageResource(Android.Resource.Drawable.IcMenuSend);
              }
              else
              {
                holder.icoStateDZ.SetImageResource(Android.Resource.Drawable.IcMenuCloseClearCancel);
              }
            }
          }
          else
          {
            LayoutInflater inf = (LayoutInflater)activity.GetSystemService(Context.LayoutInflaterService);

            // The placeholder is inflated anew on every call and given no holder Tag, which is why
            // the session branch checks Tag.
            convertView = inf.Inflate(Resource.Layout.monitor_tpsresult_point_item_childview_empty, null);

            TextView lbEmpty = (TextView)convertView.FindViewById(Resource.Id.lbEmpty);
            lbEmpty.Text = activity.Labels[LangTokens.col_monitor_tpsresult_point_item_childview_empty];
          }
        }
        catch
        {
        }

        return convertView;
      }

      /// <summary>
      /// A point with no sessions reports one child so that the placeholder row can appear beneath
      /// it. Otherwise the count equals the number of sessions.
      /// </summary>
      public override int GetChildrenCount(int groupPosition)
      {
        if (this.report[groupPosition].Result.Count == 0)
        {
          return 1;
        }
        else
        {
          return this.report[groupPosition].Result.Count;
        }
      }

      public override bool HasStableIds
      {
        get
        {
          return true;
        }
      }

      public override bool IsChildSelectable(int groupPosition, int childPosition)
      {
        return true;
      }
        
      /// <summary>
      /// Caches the child row's views so recycled rows skip repeated FindViewById lookups. It
      /// derives from Java.Lang.Object because that is the type View.Tag stores.
      /// </summary>
      public class ChildViewHolder : Java.Lang.Object
      {
        /// <summary>
        /// The overall session icon, separate from the three per-axis icons below.
        /// </summary>
        public ImageView icoState;

        public TextView lbSession;
        public TextView lbDate;

        /// <summary>
        /// The axis caption controls. Their text depends on the coordinate order, so the DX and DY
        /// controls may show North or East.
        /// </summary>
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
