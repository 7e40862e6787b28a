/*
 * Wraps a line or bar GraphView in a RelativeLayout and adds a zoom toolbar, inflated from the
 * ChartToolbar layout, inside the graph. Touching a zoom button swaps its image for pressed
 * feedback. Clicking it resizes the X viewport by 15% of a reference width, keeping the current
 * minimum X as the start. The reference width is taken from the viewport on the first zoom and
 * dropped by Clear. While RealTimeChart is set, zoom clicks do nothing and graph touch stays
 * disabled.
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Util;
using Android.Views;
using Com.Jalrevex.Graphview;

namespace MIRITIA.Chart
{
	public enum ChartType
	{
		ctLinear,
		/// <summary>
		/// Initialize builds a BarGraphView for any value other than ctLinear.
		/// </summary>
		ctBar,
		// The names the app uses; both charts are line graphs (the app casts their GraphView to LineGraphView).
		LineChart = ctLinear,
		ESounder = ctLinear,
	};

	public class ChartView : RelativeLayout, View.IOnTouchListener
	{
		GraphView m_GraphView;
		ImageButton btnZoomIn;
		ImageButton btnZoomOut;

		/// <summary>
		/// X span of the viewport at the first zoom; 0 means not yet captured. Each zoom step is
		/// 15% of this width.
		/// </summary>
		double m_ViewPortSizeFit;
		bool m_RealTimeChart;

		public ChartView (Context context, ChartType type):
            base(context)
        {
			Initialize(context, type, false, false);
        }

		public ChartView (Context context, ChartType type, Boolean largeButton, bool showHorizontalValue):
			base(context)
		{
			Initialize(context, type, largeButton, showHorizontalValue);
		}

		public ChartView (Context context, ChartType type, IAttributeSet attrs):
			base(context, attrs)
		{
			Initialize(context, type, false, false);
		}

		public ChartView (Context context, ChartType type, IAttributeSet attrs, int defStyle):
			base(context, attrs, defStyle)
		{
			Initialize(context, type, false, false);
		}

		/// <summary>
		/// Expects the graph's child at index 1 to be a RelativeLayout and inserts the toolbar into
		/// it at index 1.
		/// </summary>
		private void Initialize (Context context, ChartType type, Boolean largeButton, bool showHorizontalValue)
		{
			// graphview
			if (type == ChartType.ctLinear)
				m_GraphView = new LineGraphView (context, "");
			else
				m_GraphView = new BarGraphView (context, "");

			// add zoom in out button in graphview
			var pnlBtn = new LinearLayout (context);
			var factory = LayoutInflater.From (context);
			// Attaching to pnlBtn puts the toolbar's buttons inside it, so the FindViewById calls
			// below can find them.
			factory.Inflate (BelmeRix.Resource.Layout.ChartToolbar, pnlBtn, true);
			btnZoomIn = pnlBtn.FindViewById<ImageButton> (BelmeRix.Resource.Id.btnProfileZoomIn);
			btnZoomOut = pnlBtn.FindViewById<ImageButton> (BelmeRix.Resource.Id.btnProfileZoomOut);

			// Replaces the buttons' layout params to pin zoom-in to the parent's top and zoom-out
			// to its bottom.
			if (largeButton)
			{
				btnZoomIn.LayoutParameters = new RelativeLayout.LayoutParams (
					ViewGroup.LayoutParams.WrapContent,
					ViewGroup.LayoutParams.WrapContent);
				((RelativeLayout.LayoutParams)btnZoomIn.LayoutParameters).AddRule (LayoutRules.AlignParentTop);

				btnZoomOut.LayoutParameters = new RelativeLayout.LayoutParams (
					ViewGroup.LayoutParams.WrapContent,
					ViewGroup.LayoutParams.WrapContent);
				((RelativeLayout.LayoutParams)btnZoomOut.LayoutParameters).AddRule (LayoutRules.AlignParentBottom);
			}

			// Gives 16 pixels of room below zoom-out, but only when its layout params are set.
			if (showHorizontalValue)
			{
				if (btnZoomOut.LayoutParameters != null)
					((MarginLayoutParams)(RelativeLayout.LayoutParams)btnZoomOut.LayoutParameters).BottomMargin = 16;
			}

			btnZoomIn.SetOnTouchListener (this);
			btnZoomOut.SetOnTouchListener (this);
			btnZoomIn.Click += btnZoomInClick;
			btnZoomOut.Click += btnZoomOutClick;

			// add button
			var view = (RelativeLayout)m_GraphView.GetChildAt (1);
			view.AddView (pnlBtn, 1);
			this.SetPadding (4, 4, 4, 4);
			// add graph to the panel
			this.AddView (m_GraphView, 0);
		}

		/// <summary>
		/// Returning false leaves the touch unconsumed, so the Click handlers below still run.
		/// </summary>
		public bool OnTouch (View v, MotionEvent e)
		{
			if (v == btnZoomIn)
			{
				if (e.Action == MotionEventActions.Down)
					btnZoomIn.SetImageResource (BelmeRix.Resource.Drawable.ic_zoomPlusPressed);
				else if (e.Action == MotionEventActions.Up)
					btnZoomIn.SetImageResource (BelmeRix.Resource.Drawable.ic_zoomPlus);
			}
			else if (v == btnZoomOut)
			{
				if (e.Action == MotionEventActions.Down)
					btnZoomOut.SetImageResource (BelmeRix.Resource.Drawable.ic_zoomMinusPressed);
				else if (e.Action == MotionEventActions.Up)
					btnZoomOut.SetImageResource (BelmeRix.Resource.Drawable.ic_zoomMinus);
			}

			return false;
		}

		void SetViewPortSizeFit ()
		{
			if (m_ViewPortSizeFit == 0)
			{
				m_ViewPortSizeFit = m_GraphView.GetMaxX (false) - m_GraphView.GetMinX (false);
			}
		}

		double GetViewPortSize ()
		{
			return m_GraphView.GetMaxX (false) - m_GraphView.GetMinX (false);
		}

		void btnZoomInClick (object sender, EventArgs e)
		{
			if (!m_RealTimeChart)
			{
				SetViewPortSizeFit ();

				var vpSize = GetViewPortSize ();

				// For example, with a reference width of 100 the span goes 100 → 85 → 70. The
				// result is truncated to int, so spans under 1 are refused: a span of 10 would
				// give -5 and nothing changes.
				var newSize = vpSize - m_ViewPortSizeFit * 0.15;
				if ((int)newSize > 0)
				{
					var startPort = m_GraphView.GetMinX (false);
					m_GraphView.SetViewPort (startPort, newSize);
					m_GraphView.RedrawAll ();
				}

				// Set even when the viewport was not changed. Touch is turned off only while the
				// span is wider than the reference width.
				m_GraphView.DisableTouch = newSize > m_ViewPortSizeFit;
			}
		}

		void btnZoomOutClick (object sender, EventArgs e)
		{
			if (!m_RealTimeChart)
			{
				SetViewPortSizeFit ();

				var vpSize = GetViewPortSize ();

				// Grows by the same step, e.g. 70 → 85 with a reference width of 100.
				var newSize = vpSize + m_ViewPortSizeFit * 0.15;
				if ((int)newSize > 0)
				{
					var startPort = m_GraphView.GetMinX (false);
					m_GraphView.SetViewPort (startPort, newSize);
					m_GraphView.RedrawAll ();
				}

				m_GraphView.DisableTouch = newSize > m_ViewPortSizeFit;
			}
		}

		/// <summary>
		/// The next zoom then takes a new reference width from the viewport at that time.
		/// </summary>
		public void Clear ()
		{
			m_ViewPortSizeFit = 0;
		}

		public void ShowZoomButton ()
		{
			btnZoomIn.Visibility = ViewStates.Visible;
			btnZoomOut.Visibility = ViewStates.Visible;
		}

		public void HideZoomButton ()
		{
			btnZoomIn.Visibility = ViewStates.Gone;
			btnZoomOut.Visibility = ViewStates.Gone;
		}

		public GraphView GraphView
		{
			get { return m_GraphView; }
		}

		/// <summary>
		/// Turning this off turns graph touch back on, even when the viewport is wider than the
		/// reference width.
		/// </summary>
		public bool RealTimeChart
		{
			set
			{
				m_RealTimeChart = value;
				if (m_RealTimeChart)
				{
					m_GraphView.DisableTouch = true;
					m_GraphView.Clickable = false;
				}
				else
				{
					m_GraphView.Clickable = true;
					m_GraphView.DisableTouch = false;
				}
			}
			get { return m_RealTimeChart; }
		}
	}
	;
}
