/*
 * Lists the stations of one road axis, sampled at an interval passed in the intent, and returns
 * the tapped station to the caller before closing. OnCreate reads the axis index and interval,
 * builds the list through StationListAdapter and wires the row click. It then scrolls to a station
 * passed in under the same extra key that carries the result back. When the axis has no cross
 * sections, the list is hidden and a message is shown instead. The Back button on the bottom bar
 * cancels.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;

using Android.Content.PM;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Collaborative;

using Surveying;

namespace XPAD.Roads
{
    [Activity(Label = "dlgStationsList")]
    public class dlgStationsList : BaseActivity, ToolBar.IOnBarListener
    {


        #region Consts

        public const string PARAM_ROAD_STAKEOUT_INTERVAL  = "_roadStakeoutInterval";
        public const string PARAM_ROAD_STAKEOUT_STATION   = "_roadStakeoutStation";
        public const string PARAM_AXIS_INDEX              = "__axisIndex";
        #endregion



        public View view;
        internal CommandLineInvoker Document;
        TAxis axis;
        internal TextView EmptyMessage;

        #region Voices

        internal ListView StationList;
        internal StationListAdapter StationAdapter;

        #endregion

        #region Attributes

        /// <summary>
        /// Stations of the axis shown in the list
        /// </summary>
        internal List<TStationInfo> Stations;

        internal MIRITIA.Components.UI.PopupMenu OptionsMenu;

        #endregion

        #region Variables internes

        private int axisIndex;

        private double interval;

        #endregion


        string[] strParams;

        public dlgStationsList() : base(AppBarOptions.None)
        {

        }

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.dlgStationsList);

            // Indexes into this array are used below: 0 is the title, 2 to 4 are button labels and
            // 5 is the empty-list message. Reordering the names shifts every label.
            strParams = MIRITIA.LanguageManager.LoadStrings(new string[] { "Stations", "Chainages", "Back", "Stake out", "MobileCoord", "LblMobileCoordNoXSections" });

            BottomBar.AddButton(BottomBarButton.ButtonCollapse, strParams[2]);
            BottomBar.AddButton(BottomBarButton.ButtonStakeout, strParams[3]);
            BottomBar.AddButton(BottomBarButton.ButtonMobileCoord, strParams[4]);

            BottomBar.RegisterBarListener(this);

            AppBar.Title = strParams[0];
            Document = MainActivity.AppActivity.Document;

            // Missing extras default to -1 and 0, and the index reaches the Axis indexer without a
            // check, so callers need to pass the axis index.
            axisIndex = Intent.GetIntExtra(PARAM_AXIS_INDEX, -1);
            interval = Intent.GetDoubleExtra(dlgStationsList.PARAM_ROAD_STAKEOUT_INTERVAL, 0);
            axis = (TAxis)Document.Axis[axisIndex];
            Stations = new List<TStationInfo>();
            Stations = axis.GetStationsList(interval);
            StationList = (ListView)FindViewById(Resource.Id.dlgStationsList_lvStationsList);

            StationAdapter = new StationListAdapter(this, this, Resource.Layout.dlgstations_list_item, Stations);
            StationList.Adapter = StationAdapter;
            StationList.ItemClick += delegate (object sender, AdapterView.ItemClickEventArgs e)
            {
                // Reads from Stations, the same list the adapter shows, so e.Position maps
                // directly to the station value sent back.
                double value = Stations[e.Position].Station;

                Intent returnIntent = new Intent();

                returnIntent.PutExtra(dlgStationsList.PARAM_ROAD_STAKEOUT_STATION, value);
                SetResult(Result.Ok, returnIntent);
                Finish();
            };

            EmptyMessage = (TextView)FindViewById(Resource.Id.dlgStationsList_lblNoXSectionsMessage);
            EmptyMessage.Text = strParams[5];

            if (axis.CrossSections.Count == 0)
            {
                // Invisible rather than Gone, so the list keeps its space in the layout while the
                // message is shown.
                StationList.Visibility = ViewStates.Invisible;
            }
            else

            {
                EmptyMessage.Visibility = ViewStates.Gone;
            }

            ScrollToStation();


            StationList.FastScrollEnabled = true; //Fast scroll

        }

        private void ScrollToStation()
        {
            // With no station passed, the Double.MinValue default matches no row. Matching uses
            // exact equality: 120.0 finds the row for station 120, but 119.9999 finds nothing.
            double stationValue = this.Intent.GetDoubleExtra(dlgStationsList.PARAM_ROAD_STAKEOUT_STATION, Double.MinValue);

            for (int i = 0; i < Stations.Count; i += 1)
            {
                if (Stations[i].Station == stationValue)
                {
                    MIRITIA.Components.UI.Utils.EnsureVisible(StationList, i);
                    break;
                }
            }
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                // Position 0 is the first button added in OnCreate, labelled Back. It ends the
                // activity with Canceled and no result data.
                switch (position)
                {
                    case 0:
                        SetResult(Result.Canceled);
                        Finish();
                        break;

                }
            }
        }
    }
}
