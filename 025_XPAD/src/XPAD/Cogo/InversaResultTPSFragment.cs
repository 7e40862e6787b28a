/*
 * Shows the results of an inverse computation between an entered position and the host activity's
 * current point, as a list of label and value rows. The constructor takes the host activity and
 * the application document, which supply the survey settings and number formatting. OnCreateView
 * then inflates the layout and binds a LinesAdapter to the same string list that the fragment
 * fills. BuildResults rebuilds that list, packing each row with FormatString as four
 * colon-separated fields, and LinesAdapter.GetView splits each row back into label, value, unit
 * and comment text views. ClearResults and BuildResults notify the adapter, so they need
 * OnCreateView to have run first.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using System;
using System.Collections.Generic;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Cogo
{
    public class InversaResultTPSFragment : Android.Support.V4.App.Fragment
    {

        public View view;
        /// <summary>
        /// Host activity: supplies the item captions, the current point, the grid distance and arc
        /// length, and the selected reference menu index. The adapter also uses its LayoutInflater.
        /// </summary>
        COGO_InversaTPS ColumnLabels;
        PanelLabelInput panelTarget;
        ListView lv;
        /// <summary>
        /// Row strings. The same list instance is handed to LinesAdapter, so clearing or adding
        /// here changes what the adapter shows once NotifyDataSetChanged runs.
        /// </summary>
        List<string> mList;
        InversaResultTPSFragment.LinesAdapter adapter;
        /// <summary>
        /// Application document. Its SurveyConfig decides grid-to-ground conversion, and its
        /// LineStore formats distances, heights, angles and slopes and names the coordinate axes.
        /// </summary>
        CommandLineInvoker AppState;

        /// <summary>
        /// Leaves every field null. Only the constructor taking the host activity sets up the state
        /// that OnCreateView and BuildResults read.
        /// </summary>
        public InversaResultTPSFragment()
        {

        }

        public InversaResultTPSFragment(COGO_InversaTPS activity)
        {
            ColumnLabels = activity;
            AppState = MainActivity.AppActivity.Document;
            mList = new List<string>();
        }


        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.cogo_inversatps_result_layout, container, false);

            panelTarget = view.FindViewById<PanelLabelInput>(Resource.Id.panelTarget);
            panelTarget.Caption = ColumnLabels.ItemNames[11];

            lv = view.FindViewById<ListView>(Resource.Id.lvItems);
            // The host activity is passed twice: first as the source of LayoutInflater, then as
            // the Context argument.
            adapter = new InversaResultTPSFragment.LinesAdapter(ColumnLabels, ColumnLabels, mList);
            lv.Adapter = adapter;

            return view;
        }

        /// <summary>
        /// Empties the rows and refreshes the list. The adapter is created in OnCreateView, so this
        /// must run after the view exists.
        /// </summary>
        internal void ClearResults()
        {
            mList.Clear();
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Rebuilds every row from the entered east iE, north iN and optional height iH, measured
        /// against the host's current point; iGrid is shown only in the non-zero menu branch. If
        /// the host is not initialized the list stays empty, but the adapter is still notified, so
        /// earlier rows disappear.
        /// </summary>
        internal void BuildResults(double iE, double iN, XDouble iH, double iGrid)
        {
            mList.Clear();
            if (ColumnLabels.IsInitialized)
            {
                string sGridGrpTitle = "";
                XDouble _fDistance;
                XDouble _fHDistance;

                // Both heights are needed for the 3D distance and the height difference. If either
                // is missing, both results are marked invalid and their rows are later added with
                // an empty value.
                if (iH.IsValue && ColumnLabels.CurrentPoint.Z.IsValue)
                {
                    _fDistance.Value = Maths.Distance3D(iE, iN, iH.Value, ColumnLabels.CurrentPoint.X, ColumnLabels.CurrentPoint.Y, ColumnLabels.CurrentPoint.Z.Value);
                    _fDistance.IsValue = true;
                    // Positive when the entered height is above the current point, e.g. iH 105.2
                    // and Z 100.0 give +5.2.
                    _fHDistance.Value = iH.Value - ColumnLabels.CurrentPoint.Z.Value;
                    _fHDistance.IsValue = true;
                }
                else
                {
                    _fDistance.Value = 0d;
                    _fDistance.IsValue = false;
                    _fHDistance.Value = 0d;
                    _fHDistance.IsValue = false;
                }

                // With the combined scale factor on, a ground-distance row comes first and
                // sGridGrpTitle is filled, so the following grid row is labeled as grid. Otherwise
                // sGridGrpTitle stays empty and the grid row carries no suffix.
                if (AppState.SurveyConfig.IsCombinedScaleFactor == true)
                {
                    double _dGround;
                    _dGround = AppState.SurveyConfig.GridToGround(ColumnLabels.DistanceValue);
                    mList.Add(FormatString(ColumnLabels.ItemNames[ResourceIds.GetInt(349939)] + StringTable.GetString2(2669) + ColumnLabels.ItemNames[ResourceIds.GetInt(349943)] + StringTable.GetString2(2681), ColumnLabels.ItemNames[ResourceIds.GetInt(349947)], "", AppState.LineStore.FormatName(_dGround)));
                    if (_fHDistance.IsValue)
                    {
                        // Hypotenuse of the height difference and the host's DistanceValue, e.g. 3
                        // and 4 give 5.
                        _dGround = Math.Sqrt(_fHDistance.Value * _fHDistance.Value + ColumnLabels.DistanceValue * ColumnLabels.DistanceValue);
                        mList.Add(FormatString("", ColumnLabels.ItemNames[ResourceIds.GetInt(349951)], "", AppState.LineStore.FormatName(_dGround)));
                    }
                    sGridGrpTitle = StringTable.GetString2(2669) + ColumnLabels.ItemNames[ResourceIds.GetInt(349955)] + StringTable.GetString2(2681);
                }

                // The grid distance row is added whenever the host is initialized.
                mList.Add(FormatString(ColumnLabels.ItemNames[ResourceIds.GetInt(349959)] + sGridGrpTitle, ColumnLabels.ItemNames[ResourceIds.GetInt(349963)], "", AppState.LineStore.FormatName(ColumnLabels.DistanceValue)));

                if (_fDistance.IsValue)
                {
                    mList.Add(FormatString("", ColumnLabels.ItemNames[ResourceIds.GetInt(349967)], "", AppState.LineStore.FormatName(_fDistance.Value)));
                }
                else
                {
                    // The row is kept, with an empty value, when a height is missing.
                    mList.Add(FormatString("", ColumnLabels.ItemNames[ResourceIds.GetInt(349971)], "", ""));
                }

                if (_fHDistance.IsValue)
                {
                    mList.Add(FormatString(ColumnLabels.ItemNames[ResourceIds.GetInt(349975)], "", "", AppState.LineStore.FormatHeight(_fHDistance.Value)));
                }
                else
                {
                    mList.Add(FormatString(ColumnLabels.ItemNames[ResourceIds.GetInt(349979)], "", "", ""));
                }

                // Menu index 0 of the host's reference fragment shows direction rows: azimuth,
                // zenith, slope and coordinate deltas. Any other index shows scale values and the
                // current point's coordinates instead.
                if (ColumnLabels.RifFragment.rgMenuItemIndex == 0)
                {
                    double _uxAz, _uyAz, _dAngHz, _fP, _fScaleGridUnit;

                    // Gets the direction from the entered point to the current point as unit
                    // components. Only _uxAz and _uyAz are used below, turned into an angle by
                    // Versore2Ang.
                    Maths.Versore(iE, iN, ColumnLabels.CurrentPoint.X, ColumnLabels.CurrentPoint.Y, out _uxAz, out _uyAz, out _dAngHz, out _fP, out _fScaleGridUnit);

                    mList.Add(FormatString(ColumnLabels.ItemNames[ResourceIds.GetInt(349983)], "", "", AppState.LineStore.AngleFormat(Maths.Versore2Ang(_uxAz, _uyAz))));

                    if (_fHDistance.IsValue)
                    {
                        // Zenith angle is PI/2 - atan2(dh, D): dh 0 gives PI/2 (horizontal), and
                        // dh equal to D gives PI/4. Angle unit and decimals come from LineStore,
                        // the remaining display options from ResourceIds.
                        mList.Add(FormatString(ColumnLabels.ItemNames[ResourceIds.GetInt(349987)], "", "", Maths.AngleToString(Math.PI / 2 - Math.Atan2(_fHDistance.Value, ColumnLabels.DistanceValue), AppState.LineStore.DistanceUnits2.sDefaultAngleUnit, (MIRITIA.Core.AngleDirection)ResourceIds.GetInt(349999), (int)AppState.LineStore.Precision.fDefaultInverseDecimals, ResourceIds.GetInt(350003) != 0, ResourceIds.GetInt(350007) != 0)));
                    }
                    else
                    {
                        mList.Add(FormatString(ColumnLabels.ItemNames[ResourceIds.GetInt(350011)], "", "", ""));
                    }

                    if (_fHDistance.IsValue)
                    {
                        // Slope is the height difference over the grid distance, e.g. 2 over 100
                        // gives 0.02, shown in the default slope unit.
                        mList.Add(FormatString(ColumnLabels.ItemNames[ResourceIds.GetInt(350015)], "", "", Maths.SlopeToString(_fHDistance.Value / ColumnLabels.DistanceValue, AppState.LineStore.DistanceUnits2.sDefaultSlopeUnit, (int)AppState.LineStore.Precision.fDefaultSlopeDecimals, ResourceIds.GetInt(350019) != 0)));
                    }
                    else
                    {
                        mList.Add(FormatString(ColumnLabels.ItemNames[ResourceIds.GetInt(350023)], "", "", ""));
                    }

                    // CoordOrderXY decides whether the east or north delta comes first. Each delta
                    // is the entered coordinate minus the current point's and is formatted with
                    // FormatAngle.
                    if (AppState.LineStore.CoordinateOptions.CoordOrderXY == true)
                    {
                        mList.Add(FormatString(StringTable.GetString2(10289) + AppState.LineStore.CoordinateOptions.EastName, "", "", AppState.LineStore.FormatAngle(iE - ColumnLabels.CurrentPoint.X)));
                        mList.Add(FormatString(StringTable.GetString2(10289) + AppState.LineStore.CoordinateOptions.NorthName, "", "", AppState.LineStore.FormatAngle(iN - ColumnLabels.CurrentPoint.Y)));
                    }
                    else
                    {
                        mList.Add(FormatString(StringTable.GetString2(10289) + AppState.LineStore.CoordinateOptions.NorthName, "", "", AppState.LineStore.FormatAngle(iN - ColumnLabels.CurrentPoint.Y)));
                        mList.Add(FormatString(StringTable.GetString2(10289) + AppState.LineStore.CoordinateOptions.EastName, "", "", AppState.LineStore.FormatAngle(iE - ColumnLabels.CurrentPoint.X)));
                    }
                }
                else
                {
                    // Ground versions of iGrid and ArcLength come first when the combined scale
                    // factor is on.
                    if (AppState.SurveyConfig.IsCombinedScaleFactor == true)
                    {
                        mList.Add(FormatString(ColumnLabels.ItemNames[ResourceIds.GetInt(350027)] + StringTable.GetString2(2669) + ColumnLabels.ItemNames[ResourceIds.GetInt(350031)] + StringTable.GetString2(2681), "", "", AppState.LineStore.ScaleFormat(AppState.SurveyConfig.GridToGround(iGrid))));
                        mList.Add(FormatString(ColumnLabels.ItemNames[ResourceIds.GetInt(350035)] + StringTable.GetString2(2669) + ColumnLabels.ItemNames[ResourceIds.GetInt(350039)] + StringTable.GetString2(2681), "", "", AppState.LineStore.ScaleFormat(AppState.SurveyConfig.GridToGround(ColumnLabels.ArcLength))));
                    }

                    mList.Add(FormatString(ColumnLabels.ItemNames[ResourceIds.GetInt(350043)] + sGridGrpTitle, "", "", AppState.LineStore.ScaleFormat(iGrid)));
                    mList.Add(FormatString(ColumnLabels.ItemNames[ResourceIds.GetInt(350047)] + sGridGrpTitle, "", "", AppState.LineStore.ScaleFormat(ColumnLabels.ArcLength)));

                    // Current point coordinates, ordered by CoordOrderXY. Only the first row
                    // carries the caption; the second has an empty description.
                    if (AppState.LineStore.CoordinateOptions.CoordOrderXY == true)
                    {
                        mList.Add(FormatString(ColumnLabels.ItemNames[ResourceIds.GetInt(350051)], AppState.LineStore.CoordinateOptions.EastName, "", AppState.LineStore.FormatAngle(ColumnLabels.CurrentPoint.X)));
                        mList.Add(FormatString("", AppState.LineStore.CoordinateOptions.NorthName, "", AppState.LineStore.FormatAngle(ColumnLabels.CurrentPoint.Y)));
                    }
                    else
                    {
                        mList.Add(FormatString(ColumnLabels.ItemNames[ResourceIds.GetInt(350055)], AppState.LineStore.CoordinateOptions.NorthName, "", AppState.LineStore.FormatAngle(ColumnLabels.CurrentPoint.Y)));
                        mList.Add(FormatString("", AppState.LineStore.CoordinateOptions.EastName, "", AppState.LineStore.FormatAngle(ColumnLabels.CurrentPoint.X)));
                    }

                    // The elevation row is always added in this branch, with an empty value when
                    // the current point has no height.
                    if (ColumnLabels.CurrentPoint.Z.IsValue)
                    {
                        mList.Add(FormatString("", AppState.LineStore.CoordinateOptions.ElevName, "", AppState.LineStore.FormatHeight(ColumnLabels.CurrentPoint.Z.Value)));
                    }
                    else
                    {
                        mList.Add(FormatString("", AppState.LineStore.CoordinateOptions.ElevName, "", ""));
                    }
                }
            }
            // Runs whether or not the host is initialized.
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Joins four fields with " : ", e.g. ("A","B","","1.0") gives "A : B :  : 1.0". The result
        /// is at least nine characters even when every field is empty. A colon inside any field
        /// would make the adapter's split produce extra parts.
        /// </summary>
        private string FormatString(String iDesc, String iVal, String iUM, String iStrNum)
        {
            string[] sPartTitle = { iDesc, " : ", iVal, " : ", iUM, " : ", iStrNum };
            return String.Concat(sPartTitle);
        }

        /// <summary>
        /// Adapter over the shared row list; each item's id equals its position.
        /// </summary>
        private class LinesAdapter : BaseAdapter<string>
        {
            private COGO_InversaTPS ColumnLabels;
            private IList<String> mItems;

            public LinesAdapter(COGO_InversaTPS context, Context ctx2, IList<String> aItems)
            {
                ColumnLabels = context;
                mItems = aItems;
            }

            public override long GetItemId(int position)
            {
                return position;
            }
            public override string this[int position]
            {
                get { return mItems[position]; }
            }
            public override int Count
            {
                get { return mItems.Count; }
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View row;

                // Reuses the recycled row when the list view supplies one; otherwise inflates
                // panellabelvalue.
                if (convertView == null)
                {
                    row = ColumnLabels.LayoutInflater.Inflate(Resource.Layout.panellabelvalue, parent, false) as LinearLayout;
                }
                else
                {
                    row = convertView;
                }

                TextView tvLabel = (TextView)row.FindViewById(Resource.Id.panelLabel);
                TextView tvValue = (TextView)row.FindViewById(Resource.Id.panelValue);
                TextView tvUM = (TextView)row.FindViewById(Resource.Id.panelUM);
                TextView tvComment = (TextView)row.FindViewById(Resource.Id.panelComment);

                string _str = mItems[position];
                // FormatString output is at least nine characters, so rows built by the fragment
                // always take the split path. Shorter strings clear all four fields.
                if (_str.Length > 3)
                {
                    // Splitting "A : B :  : 1.0" gives "A ", " B ", "  " and " 1.0", keeping the
                    // spaces around each field; parts past the fourth are not shown.
                    string[] parts = _str.Split(new char[] { ':' });
                    if (parts.Length > 1)
                    {
                        tvLabel.Text = parts[0];
                        if (parts.Length > 2)
                        {
                            tvValue.Text = parts[1];
                            if (parts.Length > 3)
                            {
                                // parts[3] is the text after the third separator, and for
                                // FormatString output it still holds the leading space. When it is
                                // longer than one character, part 2 goes to the unit field;
                                // otherwise it goes to the comment field. The number after the
                                // last separator, parts[3], is then shown in the comment field.
                                if (parts[3].Length > 1)
                                {
                                    // For "A : B :  : 1.0", parts[3] is " 1.0" (length 4), so the
                                    // unit view gets "  " and the comment view gets " 1.0".
                                    tvUM.Visibility = ViewStates.Visible; tvUM.Text = parts[2];
                                    tvComment.Visibility = ViewStates.Visible; tvComment.Text = parts[3];
                                }
                                else if (parts.Length > 2)
                                {
                                    // With an empty number, parts[3] is " " of length 1, so this
                                    // branch puts parts[2] in the comment view and sets no unit
                                    // text.
                                    tvUM.Visibility = ViewStates.Visible;
                                    tvComment.Visibility = ViewStates.Visible; tvComment.Text = parts[2];
                                }
                            }
                        }
                    }
                }
                else
                {
                    tvLabel.Text = "";
                    tvValue.Text = "";
                    tvUM.Text = "";
                    tvComment.Text = "";
                }

                return row;
            }

        }
    }



}
