/*
 * Shows one surveying measurement in an inflated panel of text rows, then hides it after a timer
 * interval or when the panel is tapped. SetParentData must be called first, because BuildView
 * reads coordinate labels through the stored CommandLineInvoker and HideMeasureData posts through
 * the stored Activity. Each Show method builds the rows on first use, fills them, makes the panel
 * visible and starts one shared System.Timers timer. That timer's Elapsed handler, like OnClick,
 * ends in HideMeasureData.
 */
using System;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.IO;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using Surveying;
using Math = System.Math;
using String = System.String;
using View = Android.Views.View;

namespace XPAD.TPS {
    public class TPSMeasureData : RelativeLayout, View.IOnClickListener {
        private TextView textView01;
        private TextView textView1;
        private TextView textView2;
        private TextView textView3;
        private TextView textView4;
        private TextView textView5;
        /// <summary>
        /// Created on the first show and reused after that; it stays null until then, which
        /// ResetHideTimer and OnClick guard against with the null-conditional call.
        /// </summary>
        private Timer tmrHide = null;
        private Activity mContext = null;
        private CommandLineInvoker _Doc;

        public TPSMeasureData(Context context) : base(context) {
            Init(context);
        }

		public TPSMeasureData(Context context, IAttributeSet attrs) : base(context,attrs) {
            Init(context);
        }

		public TPSMeasureData(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {
            Init(context);
        }

        private void Init(Context context) {
            View v = LayoutInflater.From(context).Inflate(ResourceIds.GetInt(268797), this);
            // Registering the panel as its own click listener is what lets a tap dismiss it
            // through OnClick.
            this.SetOnClickListener(this);
        }

        public void SetParentData(Activity activity, CommandLineInvoker doc) {
            this.mContext = activity;
            this._Doc = doc;
        }

        /// <summary>
        /// Looks up the rows once and orders the first two labels by CoordOrderXY, in the same
        /// order ShowMeasureData uses for the values. With _Doc still null it throws a
        /// NullReferenceException.
        /// </summary>
        private void BuildView() {
            this.textView01 = FindViewById<TextView>(ResourceIds.GetInt(268801));
            this.textView1 = FindViewById<TextView>(ResourceIds.GetInt(268805));
            this.textView2 = FindViewById<TextView>(ResourceIds.GetInt(268809));
            this.textView3 = FindViewById<TextView>(ResourceIds.GetInt(268813));
            this.textView4 = FindViewById<TextView>(ResourceIds.GetInt(268817));
            this.textView5 = FindViewById<TextView>(ResourceIds.GetInt(268821));
            TextView tv = FindViewById<TextView>(ResourceIds.GetInt(268825));
            if (_Doc.LineStore.CoordinateOptions.CoordOrderXY) {
                tv.Text = _Doc.LineStore.CoordinateOptions.EastName;
            } else {
                tv.Text = _Doc.LineStore.CoordinateOptions.NorthName;
            }
            tv = FindViewById<TextView>(ResourceIds.GetInt(268829));
            if (_Doc.LineStore.CoordinateOptions.CoordOrderXY) {
                tv.Text = _Doc.LineStore.CoordinateOptions.NorthName;
            } else {
                tv.Text = _Doc.LineStore.CoordinateOptions.EastName;
            }
            tv = FindViewById<TextView>(ResourceIds.GetInt(268833));
            tv.Text = _Doc.LineStore.CoordinateOptions.ElevName;
        }

        /// <summary>
        /// Shows the panel again without changing any row text, so whatever was last written stays
        /// visible.
        /// </summary>
        public void ShowMeasureData() {
      	    if (textView01 == null) {
                BuildView();
            }
            this.Visibility = (ViewStates)ResourceIds.GetInt(268837);
            SetHideTimer();
        }

        public void ShowMeasureData(double dE, double dN, MIRITIA.Core.XDouble dZ, double dHA, double dVA, double dSD, double dTargetHeight, double dInstrumHeight) {
            if (textView01 == null) {
                BuildView();
            }
            if (_Doc.LineStore.CoordinateOptions.CoordOrderXY) {
                textView01.Text = _Doc.LineStore.FormatDistanceAlt(dE);
                textView1.Text = _Doc.LineStore.FormatDistanceAlt(dN);
            } else {
                textView01.Text = _Doc.LineStore.FormatDistanceAlt(dN);
                textView1.Text = _Doc.LineStore.FormatDistanceAlt(dE);
            }
            // When dZ carries no value, the height row shows a placeholder string from StringTable
            // instead of a number.
            if (dZ.IsValue) {
                textView2.Text = _Doc.LineStore.FormatHeight(dZ.Value);
            } else {
                textView2.Text = StringTable.GetString2(6750);
            }
            // Slope distance times the sine of a constant from ResourceIds minus the vertical
            // angle, then corrected by both heights. With dTargetHeight 1.5 and dInstrumHeight
            // 1.6, the result is the sine term plus 0.1.
            double dh = (dSD * Math.Sin(ResourceIds.GetDouble(268841) - dVA)) - dTargetHeight + dInstrumHeight;
            // Component of the same slope distance along the cosine, kept non-negative by
            // Math.Abs.
            double dd = Math.Abs(dSD * Math.Cos(ResourceIds.GetDouble(268849) - dVA));
            textView3.Text = _Doc.LineStore.FormatName(dd);
            textView4.Text = _Doc.LineStore.FormatHeight(dh);
            textView5.Text = _Doc.LineStore.FormatName(dSD);
            // Visibility is set directly on the caller's thread here, unlike HideMeasureData,
            // which posts to the UI thread.
            this.Visibility = (ViewStates)ResourceIds.GetInt(268857);
            SetHideTimer();
        }

        public void ShowMeasureHeight(double dH) {
            if (textView01 == null) {
                BuildView();
            }
            // Only the height row keeps text; the others are cleared so no values from an earlier
            // measurement remain beside it.
            textView01.Text = "";
            textView1.Text = "";
            textView2.Text = "";
            textView3.Text = "";
            textView4.Text = _Doc.LineStore.FormatHeight(dH);
            textView5.Text = "";
            this.Visibility = (ViewStates)ResourceIds.GetInt(268861);
            SetHideTimer();
        }

        public void HideMeasureData() {
      	    if (textView01 == null) {
                BuildView();
            }
            // The timer raises Elapsed on a thread-pool thread, so the visibility change is posted
            // to the UI thread; mContext must already be set by SetParentData.
            this.mContext.RunOnUiThread(() => this.Visibility = (ViewStates)ResourceIds.GetInt(268873));
            ResetHideTimer();
        }

        private void SetHideTimer() {
            if (this.tmrHide == null) {
          	    this.tmrHide = new Timer();
                this.tmrHide.Interval = ResourceIds.GetDouble(268865);
          	    this.tmrHide.Elapsed += tmrHide_Elapsed;
            }
            this.tmrHide.Start();
        }

        private void ResetHideTimer() {
            this.tmrHide?.Stop();
        }

        void tmrHide_Elapsed(object sender, ElapsedEventArgs e) {
      	    // AutoReset is true by default, so stopping here keeps the handler from firing again
      	    // each interval until the next show starts the timer.
      	    this.tmrHide.Stop();
            HideMeasureData();
        }

        /// <summary>
        /// A tap stops any pending timer and hides the panel at once.
        /// </summary>
        public void OnClick(View v) {
            this.tmrHide?.Stop();
            HideMeasureData();
        }
    }
}
