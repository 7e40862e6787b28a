/*
 * Lists the fieldbook measures recorded for one topo point and lets the user tick which ones feed
 * an averaged position. The constructor stores the context and zeroes the average. OnCreateView
 * calls LoadMeasures, which fetches the measures, seeds the adapter's RowChecked map from each
 * record's Deleted flag and then calls UpdateAverage. UpdateAverage averages the ticked rows
 * through the survey, shows the result and passes it to the parent fragment; ticking in the
 * adapter calls it again, and the adapter reads AveragePoint back to draw per-row deviations.
 * SaveMeasures writes the tick state back as Deleted flags, and a row tap opens a popup that shows
 * that measure read-only.
 */
using System;
using System.Collections.Generic;
using System.Resources;

using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Util;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Database;

using Javax.Microedition.Khronos.Egl;
using Javax.Microedition.Khronos.Opengles;

using XPAD;
using Surveying;

// Interfaces
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.PopupWindows;
using Android.Support.V4.App;

namespace XPAD.Survey
{
    public class TopoPoint_PageAverageFragment : Android.Support.V4.App.Fragment, MIRITIA.Components.UI.PopupWindows.IActionItemClickListener,
        MIRITIA.Components.UI.PopupWindows.IPopupDismissListener
    {
        const short ml = 1;
        // The extra that tells the caller whether the averaged point may stay a radial shot.
        public const string PARAM_USERADIAL = "PARAM_USERADIAL";

        /// <summary>
        /// Root view inflated in OnCreateView; stays null until the fragment has been shown.
        /// </summary>
        public View view;
        internal MIRITIA.Components.UI.BaseActivity HostActivity;
        ListView mListView; // ListView
        TextView mTextView_NoMeas, mAverageField; internal AverageAdapter MeasureAdapter;
        MIRITIA.Components.UI.PopupMenu mActionsPopup;

        /// <summary>
        /// Starts true and is cleared by the first LoadMeasures that finds measures, so the
        /// item-click handler is subscribed only once per fragment instance.
        /// </summary>
        bool mFirstEntry;

        TopoPoint_Page1Fragment parentFragment;
        List<FieldbookBase> mMeasureList;

        /// <summary>
        /// Written by UpdateAverage through an out parameter and read by the adapter's GetView to
        /// compute each row's deviation.
        /// </summary>
        internal MIRITIA.Core.XYZPoint AveragePoint;
        internal bool UseGeodeticFormat;
        internal MIRITIA.Core.GPSPosition AverageGps;

        internal CommandLineInvoker AppDocument;
        internal TTopoPoint TargetPoint;
        internal string[] PointLabels;

        /// <summary>
        /// Public parameterless constructor as Android requires for fragment recreation; it leaves
        /// HostActivity, PointLabels, AppDocument and parentFragment unset.
        /// </summary>
        public TopoPoint_PageAverageFragment() { }

        /// <summary>
        /// PointLabels is indexed at 10, 12 and 13 elsewhere, so the array must have at least 14
        /// entries.
        /// </summary>
        public TopoPoint_PageAverageFragment(MIRITIA.Components.UI.BaseActivity activity, TTopoPoint point, TopoPoint_Page1Fragment fragment, string[] stringList)
            : base()
        {
            HostActivity = activity;
            PointLabels = stringList;

            AppDocument = MainActivity.AppActivity.Document;
            TargetPoint = point;
            parentFragment = fragment;

            AveragePoint.X = 0;
            AveragePoint.Y = 0;
            AveragePoint.Z.IsValue = false;
            AveragePoint.Z.Value = 0;

            UseGeodeticFormat = false;
            AverageGps.Latitude = 0;
            AverageGps.Longitude = 0;
            AverageGps.Height = 0;

            mFirstEntry = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.TopoPointAveragePointListLayout, container, false);

            mListView = view.FindViewById<ListView>(Resource.Id.AveragePointListView);
            mTextView_NoMeas = view.FindViewById<TextView>(Resource.Id.NoAveragePoint);
            mAverageField = view.FindViewById<TextView>(Resource.Id.AverageRecordName);

            // Label 12 is the text shown when the point has no measures.
            mTextView_NoMeas.Text = PointLabels[12];

            LoadMeasures();
            return view;
        }

		public override void OnDestroyView()
		{
			base.OnDestroyView();
		}

        public override void OnPause()
        {
            base.OnPause();
        }

        internal void LoadMeasures()
        {
            // When no measures come back, only the empty-list message is shown and MeasureAdapter
            // stays unset, so later calls that use it need a successful load first.
            if (AppDocument.Survey.GetPointMeasures(TargetPoint, out mMeasureList) == true) // Get GisPoints records
            {
                mTextView_NoMeas.Visibility = ViewStates.Invisible;

                // Adapter setting
                MeasureAdapter = new AverageAdapter(HostActivity, this, mMeasureList, mListView);
                for (int i = 0; i < mMeasureList.Count; i++)
                {
                    // A row starts ticked only when its record is not Deleted; for Deleted flags
                    // [false, true, false], rows 0 and 2 start ticked.
                    MeasureAdapter.RowChecked.Put(i, (mMeasureList[i].Deleted ? 1 : 0) == 0);
                }
                mListView.Adapter = MeasureAdapter;

                if (mFirstEntry)
                {
                    mFirstEntry = false;
                    MeasureAdapter.OnItemClick += mAdapter_OnItemClick;
                }
                // Runs after the adapter is attached because UpdateAverage reads RowChecked and
                // asks the adapter to redraw.
                UpdateAverage();
            }
            else mTextView_NoMeas.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Only one row is highlighted at a time: the old selection is cleared, the tapped row
        /// marked, and the popup anchored to that row's view.
        /// </summary>
        void mAdapter_OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            MeasureAdapter.ClearSelection();
            // set the selection
            MeasureAdapter.SetSelectedItem(e.Position, true);
            ShowActionsPopup(e.View, e.Position);
        }

        /// <summary>
        /// Counts ticked rows and returns true only when exactly one is ticked, e.g. [true, false,
        /// false] gives true and [true, true, false] gives false; the tick handler uses this to
        /// refuse unticking the last ticked row.
        /// </summary>
        internal bool AllRowsChecked()
        {
            int n_selected = 0;
            for (int i = 0; i < mMeasureList.Count; i++)
            {
                if (MeasureAdapter.RowChecked.Get(i))
                {
                    n_selected += 1;
                }
            }
            return n_selected == 1;
        }

        /// <summary>
        /// Collects the ticked records in list order and averages only those.
        /// </summary>
        internal void UpdateAverage()
        {
            FieldbookBase lData;
            List<FieldbookBase> vData = new List<FieldbookBase>();
            bool v;
            for (int i = 0; i < mMeasureList.Count; i++)
            {
                lData = mMeasureList[i];
                v = MeasureAdapter.RowChecked.Get(i);
                if (v)
                {
                    vData.Add(lData);
                }
            }

            // Out parameters are always assigned when the call returns, so AveragePoint,
            // UseGeodeticFormat and AverageGps are overwritten even when it returns false.
            if (AppDocument.Survey.CalcAverageFromMeasures(vData, false, out AveragePoint, out UseGeodeticFormat, out AverageGps))
            {
                string s;
                // The coordinate order option decides whether East or North comes first, giving
                // text such as "E: x - N: y" or "N: y - E: x".
                if (AppDocument.LineStore.CoordinateOptions.CoordOrderXY)
                {
                    s = AppDocument.LineStore.CoordinateOptions.EastName + ": "
                        + AppDocument.LineStore.FormatAngle(AveragePoint.X) + " - "
                        + AppDocument.LineStore.CoordinateOptions.NorthName + ": "
                        + AppDocument.LineStore.FormatAngle(AveragePoint.Y);
                }
                else
                {
                    s = AppDocument.LineStore.CoordinateOptions.NorthName + ": "
                        + AppDocument.LineStore.FormatAngle(AveragePoint.Y) + " - "
                        + AppDocument.LineStore.CoordinateOptions.EastName + ": "
                        + AppDocument.LineStore.FormatAngle(AveragePoint.X);
                }
                // Elevation goes on its own line and shows "-" when the average has no Z value.
                if (AveragePoint.Z.IsValue)
                {
                    s = s + MIRITIA.Core.Common.CR
                        + AppDocument.LineStore.CoordinateOptions.ElevName + ": "
                        + AppDocument.LineStore.FormatHeight(AveragePoint.Z.Value);
                }
                else s = s + MIRITIA.Core.Common.CR
                        + AppDocument.LineStore.CoordinateOptions.ElevName + ": " + "-";

                mAverageField.Text = s;
                // Redraws the rows so their deviation columns are recomputed against the new
                // average.
                MeasureAdapter.NotifyDataSetChanged();

                // parentFragment may be null, for example after the parameterless constructor, in
                // which case the average is only shown here.
                if (parentFragment != null)
                {
                    parentFragment.SetENZValue(AveragePoint);
                    parentFragment.SetLLHValue(UseGeodeticFormat, AverageGps);
                }
            }
            else
            {
                // On failure the parent fragment is not updated and keeps its previous values.
                mAverageField.Text = "-";
            }
        }

        /// <summary>
        /// Persists the tick state: ticked rows get Deleted = false and unticked rows Deleted =
        /// true, then each record is saved through its concrete type on AppDocument.Database.
        /// Records of any other type get the flag changed in memory but are not saved. Needs a
        /// successful LoadMeasures first.
        /// </summary>
        internal void SaveMeasures()
        {
            FieldbookBase lData;
            bool v;
            for (int i = 0; i < mMeasureList.Count; i++)
            {
                lData = mMeasureList[i];
                v = MeasureAdapter.RowChecked.Get(i);
                if (v)
                {
                    lData.Deleted = false;
                }
                else
                {
                    lData.Deleted = true;
                }
                if (lData is FieldbookMeasureTPS)
                {
                    FieldbookMeasureTPS tmpRow = (FieldbookMeasureTPS)lData;
                    tmpRow.Save(AppDocument.Database);
                }
                else if (lData is FieldbookMeasureGPS)
                {
                    FieldbookMeasureGPS tmpRow = (FieldbookMeasureGPS)lData;
                    tmpRow.Save(AppDocument.Database);
                }
                else if (lData is FieldbookMeasureGPSAlignOffset)
                {
                    FieldbookMeasureGPSAlignOffset tmpRow = (FieldbookMeasureGPSAlignOffset)lData;
                    tmpRow.Save(AppDocument.Database);
                }
                else if (lData is FieldbookMeasureGPSDistDist)
                {
                    FieldbookMeasureGPSDistDist tmpRow = (FieldbookMeasureGPSDistDist)lData;
                    tmpRow.Save(AppDocument.Database);
                }
            }
        }

        /// <summary>
        /// Builds a one-item popup (id 1, label 13) and stores the row position in Tag so the click
        /// handler can find the record; a null row shows no popup.
        /// </summary>
        void ShowActionsPopup(View anchor, int itempos)
        {
            FieldbookBase tmp_r = MeasureAdapter.Items[itempos];

            if (tmp_r != null)
            {
                mActionsPopup = new MIRITIA.Components.UI.PopupMenu(HostActivity, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Center);
                mActionsPopup.AddPopupItem(new PopupItem(1, PointLabels[13], Resources.GetDrawable(Resource.Drawable.Delete)));
                mActionsPopup.SetOnActionItemClickListener(this);
                mActionsPopup.SetOnDismissListener(this);
                mActionsPopup.Tag = itempos;
                mActionsPopup.Show(anchor);
            }
        }

        /// <summary>
        /// Action 1 replaces the survey's temporary measure list with the chosen record and opens
        /// FieldBookMeasActivity read-only for this point name, started from the host activity with
        /// request code 3 so the result returns there. Other action ids do nothing.
        /// </summary>
        public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId)
        {
            switch (actionId)
            {
                case 1:
                    int v_int = (int)mActionsPopup.Tag;
                    MeasureAdapter.ClearSelection();
                    AppDocument.Survey.ClearTmpMeasureList();
                    AppDocument.Survey.AddTmpMeasureObj(mMeasureList[v_int]);
                    Intent intent = new Intent(Activity, typeof(FieldBookMeasActivity));
                    intent.PutExtra("pointcode", this.TargetPoint.PointName);
                    intent.PutExtra("readonly", true);
                    ((Activity)HostActivity).StartActivityForResult(intent, 3);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clears the highlight so a row stays selected only while its popup is open.
        /// </summary>
        public void OnPopupDismiss()
        {
            MeasureAdapter.ClearSelection();
        }

        /// <summary>
        /// Row adapter over the measure list; RowChecked maps row position to ticked state, and
        /// positions never put read as false.
        /// </summary>
        public class AverageAdapter : MIRITIA.Components.UI.AdvanceListViewAdapter
        {
            MIRITIA.Components.UI.BaseActivity mActivity;
            List<FieldbookBase> mTabRow;
            CommandLineInvoker mGlob;

            /// <summary>
            /// These view references are reassigned on every GetView call and refer to the row
            /// being built only during that call.
            /// </summary>
            ImageView mColCheckView;
            TextView mColLength;
            TextView mColDatetime;
            TextView mColHV;
            ImageView mAverageH;
            ImageView mAverageV;
            TextView mDevColHV;
            TextView mDevColV;

            public Android.Util.SparseBooleanArray RowChecked;
            TopoPoint_PageAverageFragment mAverageFragment;

            // Constructor
            public AverageAdapter(MIRITIA.Components.UI.BaseActivity activity, TopoPoint_PageAverageFragment fragment, List<FieldbookBase> objects, ListView listView) :
                base((Activity)activity, activity, listView, objects, Resource.Layout.TopoPointAveragePointListLayout, Resource.Layout.ListViewSelector)
            {
                mActivity = activity;
                mTabRow = objects;
                mGlob = MainActivity.AppActivity.Document;
                RowChecked = new Android.Util.SparseBooleanArray();
                mAverageFragment = fragment;
            }

            // Override this method to populate the items data instead.
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // Falls back to inflating a row when the base adapter returns no view.
                View view = base.GetView(position, convertView, parent);
                if (view == null)
                {
                    view = ((Activity)mActivity).LayoutInflater.Inflate(Resource.Layout.TopoPointAveragePointListLayout, null);
                }

                mColCheckView = view.FindViewById<ImageView>(Resource.Id.TopoStationAveragePointCheckIcon);
                mColDatetime = view.FindViewById<TextView>(Resource.Id.TopoStationAveragePointDate);
                mColHV = view.FindViewById<TextView>(Resource.Id.TopoStationAveragePointValue);
                mColLength = view.FindViewById<TextView>(Resource.Id.TopoStationAveragePointHeight);
                mAverageH = view.FindViewById<ImageView>(Resource.Id.TopoStationAveragePointHVerify);
                mAverageV = view.FindViewById<ImageView>(Resource.Id.TopoStationAveragePointVVerify);
                mDevColHV = view.FindViewById<TextView>(Resource.Id.TopoStationAveragePointDevHValue);
                mDevColV = view.FindViewById<TextView>(Resource.Id.TopoStationAveragePointDevVValue);

                // Populate fields with extracted properties
                FieldbookBase tmp_r = mTabRow[position];

                if (tmp_r != null)
                {
                    // Subscribes the tick handler only on a newly created view, so one tap cannot
                    // run the toggle once per extra subscription on a reused row.
                    if (convertView == null) // for optimization only for new view
                    {
                        mColCheckView.Click += mColCheckView_Click;
                    }
                    bool v = RowChecked.Get(position);
                    if (v == false)
                    {
                        mColCheckView.SetImageResource(Resource.Drawable.CheckBoxUnchecked);
                    }
                    else
                    {
                        mColCheckView.SetImageResource(Resource.Drawable.CheckBoxChecked);
                    }

                    // Tablets show date and time on one line; other devices allow wrapping and
                    // break after the dash. Both use local time.
                    if (MIRITIA.Core.Utils.IsTablet(mActivity))
                    {
                        mColDatetime.Text = MIRITIA.Core.Common.DateToStringShort(tmp_r.RecordDateTime.ToLocalTime()) + " - " + MIRITIA.Core.Common.TimeToStringLong(tmp_r.RecordDateTime.ToLocalTime());
                    }
                    else
                    {
                        mColDatetime.SetSingleLine(false);
                        mColDatetime.Text = MIRITIA.Core.Common.DateToStringShort(tmp_r.RecordDateTime.ToLocalTime()) + " -\n" + MIRITIA.Core.Common.TimeToStringLong(tmp_r.RecordDateTime.ToLocalTime());
                    }

                    mColHV.Text = "H: " + mAverageFragment.PointLabels[10];
                    mColLength.Text = "H: " + mAverageFragment.PointLabels[10];

                    // Deviation values and icons are shown only for ticked rows, since only those
                    // take part in the average.
                    if (v == true)
                    {
                        mAverageH.Visibility = ViewStates.Visible;
                        mAverageV.Visibility = ViewStates.Visible;

                        // Calcola scarto H e V
                        MIRITIA.Core.XYZPoint p2 = default(MIRITIA.Core.XYZPoint);
                        // The compared position comes from the record's PointPos; any other record
                        // type is compared as a zero point with no Z.
                        if (tmp_r is FieldbookMeasureTPS)
                        {
                            FieldbookMeasureTPS tps_r = (FieldbookMeasureTPS)tmp_r;
                            p2 = tps_r.PointPos;
                        }
                        else if (tmp_r is FieldbookMeasureGPS)
                        {
                            FieldbookMeasureGPS tps_r = (FieldbookMeasureGPS)tmp_r;
                            p2 = tps_r.PointPos;
                        }
                        else if (tmp_r is FieldbookMeasureGPSDistDist)
                        {
                            FieldbookMeasureGPSAlignOffset tps_r = (FieldbookMeasureGPSAlignOffset)tmp_r;
                            p2 = tps_r.PointPos;
                        }
                        else if (tmp_r is FieldbookMeasureGPSAlignOffset)
                        {
                            FieldbookMeasureGPSDistDist tps_r = (FieldbookMeasureGPSDistDist)tmp_r;
                            p2 = tps_r.PointPos;
                        }
                        else
                        {
                            p2.X = 0;
                            p2.Y = 0;
                            p2.Z.IsValue = false;
                            p2.Z.Value = 0;
                        }

                        // h is the plan distance from the average and v_ is the measure's height
                        // minus the average's height; with average Z 10.00 and measure Z 10.03, v_
                        // is 0.03.
                        double h = MIRITIA.Core.Maths.Distance2D(mAverageFragment.AveragePoint, p2);
                        double v_ = p2.Z.Value - mAverageFragment.AveragePoint.Z.Value;
                        mDevColHV.Text = mGlob.LineStore.FormatName(h);

                        // The height deviation text is shown only when both points have a Z value.
                        if (p2.Z.IsValue &&
                            mAverageFragment.AveragePoint.Z.IsValue)
                        {
                            mDevColV.Text = mGlob.LineStore.FormatHeight(v_);
                        }
                        else
                        {
                            mDevColV.Text = ": -";
                        }

                        // Each icon shows Ok when the absolute deviation is within the configured
                        // limit; with AverageHMax 0.05, h = 0.02 gives Ok and h = 0.07 gives
                        // Error.
                        if (Math.Abs(h) <= mGlob.SurveyConfig.AverageHMax)
                        {
                            mAverageH.SetImageResource(Resource.Drawable.Ok);
                        }
                        else
                        {
                            mAverageH.SetImageResource(Resource.Drawable.Error);
                        }
                        if (Math.Abs(v_) <= mGlob.SurveyConfig.AverageVMax)
                        {
                            mAverageV.SetImageResource(Resource.Drawable.Ok);
                        }
                        else
                        {
                            mAverageV.SetImageResource(Resource.Drawable.Error);
                        }
                    }
                    else
                    {
                        // Unticked rows show "-" and hide both icons.
                        mDevColHV.Text = "-";
                        mDevColV.Text = "-";
                        mAverageH.SetImageResource(Resource.Drawable.Error);
                        mAverageV.SetImageResource(Resource.Drawable.Error);
                        mAverageH.Visibility = ViewStates.Invisible;
                        mAverageV.Visibility = ViewStates.Invisible;
                    }
                }

                return view;
            }

            public override int Count
            {
                get
                {
                    return mTabRow.Count;
                }
            }

            /// <summary>
            /// The tapped icon's parent is the row view, which gives the list position. An unticked
            /// row is always ticked; a ticked row is unticked only when it is not the sole ticked
            /// row, so at least one measure always remains in the average. With rows [true, false,
            /// false], tapping row 0 leaves it ticked. The average is recomputed either way.
            /// </summary>
            void mColCheckView_Click(object sender, System.EventArgs e)
            {
                View parent = ((View)sender).Parent as View;
                int position = mAverageFragment.mListView.GetPositionForView(parent);

                bool any_checked_but_me = !mAverageFragment.AllRowsChecked();
                bool myvalue = RowChecked.Get(position);

                if (myvalue == true)
                {
                    if (any_checked_but_me)
                    {
                        RowChecked.Put(position, myvalue == false);
                    }
                }
                else
                {
                    RowChecked.Put(position, myvalue == false);
                }

                mAverageFragment.UpdateAverage();
            }

            /// <summary>
            /// The same list the adapter was built with, used by ShowActionsPopup to look up the
            /// tapped record.
            /// </summary>
            public List<FieldbookBase> Items
            {
                get
                {
                    return mTabRow;
                }
            }
        }
    }
}
