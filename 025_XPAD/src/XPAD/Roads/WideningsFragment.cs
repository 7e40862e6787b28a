/*
 * Shows the current axis's widenings in a list, or a title label instead when there are none. A
 * first tap on a row only records and selects it. A second tap on the same row opens a popup menu
 * whose Tag holds the row position. The menu either opens dlgWidening for that row or asks before
 * deleting it. The delete callback reads the row back from the Tag, deletes the widening from the
 * document and the list, and reselects a neighbour. SortWidenings orders the widenings by station
 * and keeps a caller's position pointing at the same station.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;

using MIRITIA.Components.UI;
using XPAD;
using MIRITIA;
using Surveying;

namespace XPAD.Roads
{
    public class WideningsFragment : Android.Support.V4.App.Fragment,
        MIRITIA.Components.UI.PopupWindows.IActionItemClickListener, MIRITIA.Components.UI.PopupWindows.IPopupDismissListener
    {
        /// <summary>
        /// Action ids given to the information and delete popup items; OnPopUpMenuItemClick
        /// switches on them.
        /// </summary>
        const short imiStop = 0;
        const short imiDelete = 1;

        public View view;
        internal AxisActivity activity;
        Bundle bundle;
        internal TextView titleView;
        internal ListView listView;
        internal StationAdapter adapter;
        internal MIRITIA.Components.UI.PopupMenu actionMenu;
        /// <summary>
        /// Last tapped row. It starts at 0, so a first tap on row 0 opens the menu at once.
        /// </summary>
        private int long_click_position;
        /// <summary>
        /// With this constructor activity stays null until OnCreateView takes it from the hosting
        /// Activity.
        /// </summary>
        public WideningsFragment()
        {

        }

        public WideningsFragment(AxisActivity activity)
        {
            this.activity = activity;
            bundle = new Bundle();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Cargamos el layout basandonos en el fichero "WideningsView.axml"
            if (activity == null)
                activity = Activity as AxisActivity;
            view = inflater.Inflate(Resource.Layout.WideningsView, container, false);

            // Referenciamos los componentes visuales para poder modificarlos desde codigo
            listView = view.FindViewById<ListView>(Resource.Id.lstWidenings);
            // The adapter is given the axis's own Widenings list, so removals from it show once
            // NotifyDataSetChanged is called.
            adapter = new StationAdapter(activity, activity, Resource.Layout.WideningsRowView, activity.m_Axis.Widenings);
            listView.Adapter = adapter;
            listView.ItemClick += Handle_Click;
            titleView = view.FindViewById<TextView>(Resource.Id.lblWidenings);
            titleView.Text = activity.strList[XPADDeclares.msgNoWideningsDataTable];
            UpdateEmptyState();
            adapter.SetItemSelected(0, false);
            activity.Drawing.ZoomAll(false);
            
            return view;
        }

        /// <summary>
        /// Must run after the list's count changes; it is called on creation and after each
        /// deletion.
        /// </summary>
        internal void UpdateEmptyState()
        {
            //Si hay Widenings, ponemos la etiqueta de error a invisible
            if (activity.m_Axis.Widenings.Count > 0)
            {
                titleView.Visibility = ViewStates.Gone;
                listView.Visibility = ViewStates.Visible;
            }
            else
            {
                titleView.Visibility = ViewStates.Visible;
                listView.Visibility = ViewStates.Gone;
            }
        }

        void Handle_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Example: tap row 0 and then row 2, and only 2 is stored. Tap row 2 again and the
            // menu opens anchored on that row's view.
            if (long_click_position == e.Position)
            {
                ShowMenu(e.View, e.Position);
            }
            else
            {
                long_click_position = e.Position;
            }
            adapter.SetItemSelected(e.Position, true);
            ZoomToFit();
        }

        internal void ZoomToFit()
        {
            activity.Drawing.ZoomAll(false);
        }


        /// <summary>
        /// Exchange sort: each entry i is compared with every later entry j. When i has the larger
        /// station, Station, ValueLeft and ValueRight are swapped through widS and both entries are
        /// saved to the document. swid keeps the station found at pos before sorting, and after
        /// each swap pos follows the entry now holding it. Example: stations [30,10,20] with pos 0
        /// give [10,30,20] and pos 1, then [10,20,30] and pos 2.
        /// </summary>
        internal void SortWidenings(ref int pos)
        {
            TValueByStation tmp, widd;
            TValueByStation widS = new TValueByStation(0);
            double swid = activity.m_Axis.Widenings[pos].Station;
            for (int i = 0; i < activity.m_Axis.Widenings.Count - 1; i++)
            {
                tmp = activity.m_Axis.Widenings[i];
                for (int j = i + 1; j < activity.m_Axis.Widenings.Count; j++)
                {
                    widd = activity.m_Axis.Widenings[j];
                    if (tmp.Station > widd.Station)
                    {
                        widS.Station = tmp.Station;
                        widS.ValueLeft = tmp.ValueLeft;
                        widS.ValueRight = tmp.ValueRight;

                        tmp.Station = widd.Station;
                        tmp.ValueLeft = widd.ValueLeft;
                        tmp.ValueRight = widd.ValueRight;

                        widd.Station = widS.Station;
                        widd.ValueLeft = widS.ValueLeft;
                        widd.ValueRight = widS.ValueRight;

                        tmp.Save(activity.m_doc.Instance);
                        widd.Save(activity.m_doc.Instance);

                        if (swid == widd.Station)
                        {
                            pos = activity.m_Axis.Widenings.IndexOf(widd);
                        }
                        else if (swid == tmp.Station)
                        {
                            pos = activity.m_Axis.Widenings.IndexOf(tmp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For callers that change widenings elsewhere; it only refreshes rows and does not update
        /// the empty state.
        /// </summary>
        public void UpdateList()
        {
            adapter.NotifyDataSetChanged();
        }

        #region Context Menu

        public void OnPopupDismiss()
        {

        }
        /// <summary>
        /// The pos argument is not used; the row comes from actionMenu.Tag, set in ShowMenu.
        /// </summary>
        public void OnPopUpMenuItemClick(MIRITIA.Components.UI.PopupWindows source, int pos, int actionId)
        {
            int b;
            int c;
            switch (actionId)
            {
                //ELIMINAR
                case imiDelete:
                    c = (int)actionMenu.Tag;
                    removeWidening(c);
                    break;
                //INFO
                case imiStop:
                    b = (int)actionMenu.Tag;
                    Info(b);
                    break;
            }

        }

        /// <summary>
        /// An exception while building or showing the menu is caught and ignored, and no menu
        /// appears.
        /// </summary>
        void ShowMenu(object anchor, int position)
        {
            try
            {
                actionMenu = new MIRITIA.Components.UI.PopupMenu(activity, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Top);
                actionMenu.AddPopupItem(new MIRITIA.Components.UI.PopupItem(imiStop, activity.strList[XPADDeclares.msgInformationList], this.Resources.GetDrawable(Resource.Drawable.miritia_cameraremoteapi_file_info)));
                actionMenu.AddPopupItem(new MIRITIA.Components.UI.PopupItem(imiDelete, activity.strList[XPADDeclares.msgOptionDelete], this.Resources.GetDrawable(Resource.Drawable.delete)));
                actionMenu.SetOnActionItemClickListener(this);
                actionMenu.SetOnDismissListener(this);
                //En el contexMenu guardamos a que elemento de la lista le corresponde (position es la posición en la lista)
                actionMenu.Tag = position;
                actionMenu.Show((View)anchor);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Passes the row index, false for the add/edit flag and the axis index. The result comes
        /// back to the activity under RequestCodeWidening.
        /// </summary>
        void Info(int row_id)
        {

            Intent intent = new Intent(activity, typeof(dlgWidening));
            intent = intent.PutExtra(dlgWidening.PARAM_WIDENING_INDEX, row_id);
            intent = intent.PutExtra(dlgWidening.PARAM_WIDENING_ADDEDIT, false);
            intent = intent.PutExtra(dlgWidening.PARAM_ROAD_INDEX, activity.AxisIndex);
            activity.StartActivityForResult(intent, AxisActivity.RequestCodeWidening);
        }

        /// <summary>
        /// Only checks the bounds and asks for confirmation; the deletion itself happens in
        /// procMessageDeleteWidening.
        /// </summary>
        void removeWidening(int row_id)
        {
            if (row_id >= 0)
            {
                if (row_id < activity.m_Axis.Widenings.Count)
                {
                    TValueByStation wid = activity.m_Axis.Widenings[row_id];

                    MIRITIA.Messages.MessageWarningYesNo(activity, activity.strList[XPADDeclares.msgOptionDelete],
                        activity.strList[XPADDeclares.msgWarningDeleteWidening],
                        new MIRITIA.Messages.MessageProc(procMessageDeleteWidening));
                }
            }
        }

        private void procMessageDeleteWidening(MIRITIA.Messages.DialogButton btnResult)
        {
            if (btnResult == MIRITIA.Messages.DialogButton.Yes)
            {
                // The row is read again from the Tag, not taken from removeWidening's argument.
                int row_id = (int)actionMenu.Tag;
                if (row_id >= 0 && row_id < activity.m_Axis.Widenings.Count)
                {
                    TValueByStation w = activity.m_Axis.Widenings[row_id];
                    w.Delete(activity.m_doc.Instance);

                    bool f = activity.m_Axis.Widenings.Remove(w);

                    // If the last row was removed, selection moves to the new last row. Example:
                    // with 3 rows, deleting row 2 leaves 2 and selects row 1. Deleting the only
                    // row gives -1.
                    if (row_id == activity.m_Axis.Widenings.Count)
                    {
                        row_id -= 1;
                    }

                    adapter.SetItemSelected(row_id, true);
                    
                    // Keeps the Tag on the reselected row, so a later delete from this menu
                    // targets it.
                    actionMenu.Tag = row_id;

                    activity.Drawing.ZoomAll(false);


                    adapter.NotifyDataSetChanged();
                    // Shows the title label when the list is now empty.
                    UpdateEmptyState();

                }
            }
        }
        #endregion
    }
}
