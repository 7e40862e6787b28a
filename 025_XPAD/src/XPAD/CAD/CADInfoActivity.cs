/*
 * Shows a list of info strings passed in the launching intent, and can optionally store a new
 * topographic point at a screen position that also comes from the intent. OnCreate reads every
 * extra into fields, builds the bottom bar and binds the adapter, which splits each
 * separator-joined string into up to four text fields. The add button opens StorePoint with
 * RC_STOREPOINT. When that returns Ok, OnActivityResult reads the entered name, code and symbol
 * settings, and SaveTopoPoint writes the point at mScreenPosition into the shared document before
 * the screen finishes.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using System.Collections.Generic;
using XPAD.Survey;

namespace XPAD.CAD
{
    [Activity(Label = "CADInfoActivity")]
    public class CADInfoActivity : BaseActivity, IOnBarListener
    {
        private ListView mListControl;
        private InfoListAdapter mAdapter;
        /// <summary>
        /// Rows to display, each a string joined with XPADConstantes.PARAM_SEP; the adapter holds
        /// this same list instance.
        /// </summary>
        private IList<string> mInfoList;
        /// <summary>
        /// When false, the add button is still created but hidden, so it cannot be pressed.
        /// </summary>
        private bool mAdd;
        /// <summary>
        /// Position given to any point stored from this screen; it is filled only from the intent
        /// extras in OnCreate.
        /// </summary>
        private MIRITIA.Core.XYZPoint mScreenPosition;

        /// <summary>
        /// Request code passed by AddPoint and matched in OnActivityResult.
        /// </summary>
        public const int RC_STOREPOINT = 100;

        public const string PARAM_TITLE = "_tit";
        public const string PARAM_LIST = "_lst";

        /// <summary>
        /// Extras for the optional add: a flag, X, Y, whether Z has a value, and that Z value; a
        /// caller that omits them gets false or 0.
        /// </summary>
        public const string PARAM_ADD = "_add";
        public const string PARAM_ADDX = "_x";
        public const string PARAM_ADDY = "_y";
        public const string PARAM_ADDZIS = "_zis";
        public const string PARAM_ADDZVAL = "_zval";

        public CADInfoActivity() :
            base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.mInfoList = this.Intent.GetStringArrayListExtra(PARAM_LIST);
            this.mAdd = this.Intent.GetBooleanExtra(PARAM_ADD, false);
            this.mScreenPosition.X = this.Intent.GetDoubleExtra(PARAM_ADDX, 0);
            this.mScreenPosition.Y = this.Intent.GetDoubleExtra(PARAM_ADDY, 0);
            // Z counts as set only when the caller passed the flag; otherwise its value is read
            // but IsValue stays false.
            this.mScreenPosition.Z.IsValue = this.Intent.GetBooleanExtra(PARAM_ADDZIS, false);
            this.mScreenPosition.Z.Value = this.Intent.GetDoubleExtra(PARAM_ADDZVAL, 0);

            SetContentView(Resource.Layout.CADInfo);

            AppBar.Title = this.Intent.GetStringExtra(PARAM_TITLE);
            // Adding order fixes the positions seen in OnBarItemClicked: OK is 0, the check icon
            // 1, the add icon 2.
            BottomBar.AddButton(BottomBarButton.OK, GetString(Resource.String.Ok));
            BottomBar.AddButton(Resource.Drawable.XPAD_CheckIcon);
            // The add icon is always added, only with Gone visibility when adding is off, so the
            // positions of the other buttons do not change.
            if (this.mAdd)
                BottomBar.AddButtonWithImage(Resource.Drawable.add_icon, "", ViewStates.Visible);
            else
                BottomBar.AddButtonWithImage(Resource.Drawable.add_icon, "", ViewStates.Gone);
            BottomBar.RegisterBarListener(this);

            PanelLabelInput mPanelPoint = FindViewById<PanelLabelInput>(Resource.Id.pnlPointTitle);
            mPanelPoint.Caption = Surveying.ResourceStrings.Temp_PointList;

            mListControl = FindViewById<ListView>(Resource.Id.listView1);
            // The activity is passed both as the owner, whose LayoutInflater builds rows, and as
            // the context.
            this.mAdapter = new InfoListAdapter(this, this, this.mInfoList);
            mListControl.Adapter = this.mAdapter;
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only bottom bar clicks are handled; position 0 closes the screen and position 2,
            // the add icon, starts adding a point.
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case 0:
                        {
                            this.Finish();
                            break;
                        }
                    case 2:
                        {
                            AddPoint();
                            break;
                        }
                }
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            switch (requestCode)
            {
                case RC_STOREPOINT:
                    {
                        // Any result other than Ok stores nothing and keeps this screen open.
                        if (resultCode == Result.Ok)
                        {
                            var pointName = data.GetStringExtra(StorePoint.PARAM_POINTNAME);
                            var pointCode = data.GetStringExtra(StorePoint.PARAM_POINTCODE);
                            var pointDesc = data.GetStringExtra(StorePoint.PARAM_POINTDESC);

                            // This flag decides whether the colour, symbol, layer and size values
                            // below are applied to the point.
                            var xyzData = data.GetBooleanExtra(StorePoint.PARAM_ADVCHECK, false);

                            var color = data.GetIntExtra(StorePoint.PARAM_CODECOLOR, 0);
                            var symbol = data.GetShortExtra(StorePoint.PARAM_CODESYMBOL, 0);
                            var style = data.GetShortExtra(StorePoint.PARAM_CODELAYER, 0);
                            // When the size extra is missing, it falls back to the minimum symbol
                            // size.
                            var size = data.GetFloatExtra(StorePoint.PARAM_CODESYMBOLSIZE, XPADConstantes.PointMinSymbolSize);
                            
                            SaveTopoPoint(pointName, pointCode, pointDesc, xyzData, color, symbol, style, size);

                            // The screen closes right after saving, so the caller returns straight
                            // to its own view.
                            Finish();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Proposes the document's next point name and empty code and description, and marks the
        /// point as a new measure without attributes or successive mode.
        /// </summary>
        private void AddPoint()
        {
            string pointName = MainActivity.AppActivity.Document.NextPointName();
            Intent mpoindata = new Intent(this, typeof(StorePoint));
            mpoindata.PutExtra(XPADConstantes.PARAM_INCLUDEATTR, false);
            mpoindata.PutExtra(XPADConstantes.PARAM_SUCCESIVE, false);

            mpoindata.PutExtra(StorePoint.PARAM_POINTNAME, pointName);
            mpoindata.PutExtra(StorePoint.PARAM_POINTCODE, "");
            mpoindata.PutExtra(StorePoint.PARAM_POINTDESC, "");
            mpoindata.PutExtra(StorePoint.PARAM_NEWMEASURE, true);

            StartActivityForResult(mpoindata, RC_STOREPOINT);
        }

        /// <summary>
        /// Builds a point-chain point from the dialog values and the stored screen position, then
        /// registers it with the shared document.
        /// </summary>
        private void SaveTopoPoint(string pointName, string pointCode, string pointDesc,
            bool xyzData, int color, short symbol, short style, float size)
        {
            TTopoPoint point = new TTopoPoint();
            point.PointName = pointName;
            point.PointCode = pointCode;
            point.PointDesc = pointDesc;
            point.XYZData = false;
            // Coordinates always come from mScreenPosition, never from the returned data.
            point.PointPosition = this.mScreenPosition;
            point.PointType = TPointType.PointChain;

            // Without the flag, layer, colour, symbol and size keep the defaults of a new
            // TTopoPoint.
            if (xyzData)
            {
                point.LayerIndex = color;
                point.ColorIndex = style;
                point.PointSymbol = symbol;
                point.SymbolSize = size;
            }

            // The point is saved to the document's file first, then inserted at index 0 so the
            // newest point heads the list, and its name and code become the document's last point.
            point.SaveWithSound(MainActivity.AppActivity.Document.LocationFile);
            MainActivity.AppActivity.Document.PointCollections.TopoPoints.Insert(0, point);
            MainActivity.AppActivity.Document.DocumentSettings.LastPoint.PointName = point.PointName;
            MainActivity.AppActivity.Document.DocumentSettings.LastPoint.PointCode = point.PointCode;
        }

        /// <summary>
        /// Row provider over the activity's list; item ids are simply the row positions.
        /// </summary>
        private class InfoListAdapter : BaseAdapter<string>
        {
            private CADInfoActivity mActivity;
            private IList<string> mList;

            public InfoListAdapter(CADInfoActivity activity, Context context, IList<string> list)
            {
                this.mActivity = activity;
                this.mList = list;
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            public override string this[int position] { get { return this.mList[position]; } }
            public override int Count { get { return this.mList.Count; } }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View xview;
                // A recycled row keeps the text and visibility left on it by its earlier use.
                if (convertView == null)  // no view to re-use, create new
                    xview = this.mActivity.LayoutInflater.Inflate(Resource.Layout.CADInfoListItem, parent, false) as LinearLayout;
                else
                    xview = convertView;
                TextView mTextA = (TextView)(xview.FindViewById(Resource.Id.text1));
                TextView mTextB = (TextView)(xview.FindViewById(Resource.Id.text2));
                TextView mTextC = (TextView)(xview.FindViewById(Resource.Id.text3));
                TextView mTextD = (TextView)(xview.FindViewById(Resource.Id.text4));
                string info = this.mList[position];
                if (info.Length > 0)
                {
                    // Example with fields a, b, c: A shows a, B shows b, C shows c and D is
                    // hidden; a row of only a sets just A.
                    var parsed = info.Split(XPADConstantes.PARAM_SEP);
                    if (parsed.Length > 0)
                    {
                        mTextA.Text = parsed[0];
                        if (parsed.Length > 1)
                        {
                            mTextB.Text = parsed[1];
                            if (parsed.Length > 2)
                            {
                                // A non-empty third field shows C and hides D. An empty third
                                // field followed by a fourth shows both C and D but writes text
                                // only to D.
                                if (parsed[2].Length > 0)
                                {
                                    mTextC.Visibility = ViewStates.Visible;
                                    mTextC.Text = parsed[2];
                                    mTextD.Visibility = ViewStates.Gone;
                                }
                                else if (parsed.Length > 3)
                                {
                                    mTextC.Visibility = ViewStates.Visible;
                                    mTextD.Visibility = ViewStates.Visible;
                                    mTextD.Text = parsed[3];
                                }
                            }
                        }
                    }
                }
                else
                {
                    mTextA.Text = "";
                    mTextB.Text = "";
                    mTextC.Text = "";
                    mTextD.Text = "";
                }
                return xview;
            }
        }
    }
}
