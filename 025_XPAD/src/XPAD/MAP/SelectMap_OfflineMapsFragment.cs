/*
 * Shows the offline maps held by a TOsmMapOfflineManager in a ListView, marks the host dialog's
 * current map, and lets the user pick or delete maps. Tapping a row stores that map's name in
 * Host.CurrentMapOffline and highlights the row through the adapter's single-entry selection
 * array. A row's delete button highlights the row and calls OnItemRemoveClick, which parks the
 * position in the popup's Tag and shows the popup. Choosing remove opens a yes/no warning, and Yes
 * deletes the map from disk and from the manager's list, saves the list and refreshes the adapter.
 * Dismissing the popup clears the highlight.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.GMaps;
using Android.Util;
using Surveying;
using static MIRITIA.Messages;
using static MIRITIA.Core.Common;
using static MIRITIA.Components.UI.Utils;
using static MIRITIA.Components.UI.PopupWindows;
using static XPAD.MainActivity;
using PopupMenu = MIRITIA.Components.UI.PopupMenu;

namespace XPAD.MAP
{
    /// <summary>
    /// Implements both popup listener interfaces so the fragment itself receives the popup's action
    /// clicks and dismissals.
    /// </summary>
    public class SelectMap_OfflineMapsFragment : Android.Support.V4.App.Fragment, IActionItemClickListener, IPopupDismissListener
    {
        /// <summary>
        /// Used only as the lower bound for the found map's index, so a match at any position,
        /// including 0, is selected.
        /// </summary>
        const int CURSOR_RESIZE = 0;
        // The popup's remove item: the action id that OnPopUpMenuItemClick tests, and the label
        // that the remove warning takes as its title.
        static readonly int REMOVE_MAP = ResourceIds.GetInt(12172);
        /// <summary>
        /// Index into Host.Labels for the popup item's text.
        /// </summary>
        static readonly int remove = ResourceIds.GetInt(12176);
        public View view;
        internal dlgSelectMap Host;
        ListView ListOfflineMaps;
        OfflineMapsAdapter listofflineMapsAdapter;
        /// <summary>
        /// The popup's Tag carries the row position from OnItemRemoveClick to OnPopUpMenuItemClick
        /// and MessageContinueProc.
        /// </summary>
        PopupMenu m_popup;
        /// <summary>
        /// Its OffLineMaps list is the same list object the adapter reads, so changes to it show
        /// after NotifyDataSetChanged.
        /// </summary>
        TOsmMapOfflineManager m_mapManager;

        CommandLineInvoker mApp;
        /// <summary>
        /// Android recreates fragments through this parameterless constructor. mApp then stays
        /// null, and Host is taken from the hosting activity in OnCreateView.
        /// </summary>
        public SelectMap_OfflineMapsFragment()
        {
            // The data path is built by plain string concatenation of the two parts.
            m_mapManager = new TOsmMapOfflineManager(AppDataFolder + CommandLineInvoker.DataFolder);
        }
        public SelectMap_OfflineMapsFragment(dlgSelectMap activity)
        {
            this.Host = activity;
            mApp = AppActivity.Document;
            m_mapManager = new TOsmMapOfflineManager(AppDataFolder + CommandLineInvoker.DataFolder);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The cast yields null when the hosting activity is not a dlgSelectMap, and Host stays
            // null.
            if (Host == null)
                Host = Activity as dlgSelectMap;

            view = inflater.Inflate(XPAD.Resource.Layout.OnlineMaplistOffline, container, false);

            ListOfflineMaps = view.FindViewById<ListView>(XPAD.Resource.Id.ListOfflineMaps);

            // The adapter is given the manager's list itself, not a copy made here, which is why
            // MessageContinueProc only needs NotifyDataSetChanged after removing a map.
            listofflineMapsAdapter = new OfflineMapsAdapter(Host, view.Context, m_mapManager.OffLineMaps);

            ListOfflineMaps.Adapter = listofflineMapsAdapter;
            ListOfflineMaps.FastScrollEnabled = true;

            ListOfflineMaps.ItemClick += (sender, e) =>
            {
                // Tapping the map that is already current changes nothing; any other map disables
                // OfflineMapsEnabled and becomes the current one.
                TOsmMapOffline map = m_mapManager.OffLineMaps[e.Position];
                if (map.Name != Host.CurrentMapOffline)
                {
                    Host.OfflineMapsEnabled = false;
                    Host.CurrentMapOffline = m_mapManager.OffLineMaps[e.Position].Name;

                    // esto facilita el cambio de color cuando se invoca el OnItemClick
                    listofflineMapsAdapter.SetSelectedPosition(e.Position, true);
                }
            };

            // The popup is built once per view creation and holds a single remove item.
            m_popup = new PopupMenu(Host, PopupMenu.PopupAnchor.Top);

            m_popup.AddPopupItem(new PopupItem(REMOVE_MAP, Host.Labels[remove],
                Resources.GetDrawable(XPAD.RESOURCE.BOTON_DELETE)));

            m_popup.SetOnActionItemClickListener(this);
            m_popup.SetOnDismissListener(this);


            //Comprobar si esta en la lista para mover el foco
            TOsmMapOffline mapSelected = m_mapManager.FindMap(Host.CurrentMapOffline);
            // Only when the current map name is found in the list is its row highlighted and
            // scrolled into view.
            if (mapSelected != null)
            {
                //El mapa existe, saber la posicion
                int index = m_mapManager.OffLineMaps.IndexOf(mapSelected);
                //Swleccionar el mapa
                if (index >= CURSOR_RESIZE)
                {
                    listofflineMapsAdapter.SetSelectedPosition(index, true);
                    //En cualquier caso situar el cursor
                    MIRITIA.Components.UI.Utils.EnsureVisible(ListOfflineMaps, index);
                }
            }
            return view;
        }

        /// <summary>
        /// Callback of the remove warning. On Yes it reads the row position from the popup Tag,
        /// deletes the file, then removes the entry, saves the list and refreshes. For example,
        /// removing row 2 of four leaves three rows, and the old row 3 becomes row 2.
        /// </summary>
        void MessageContinueProc(DialogButton b)
        {
            if (b == DialogButton.Yes)
            {
                int pos = (int)m_popup.Tag;
                TOsmMapOffline tm = m_mapManager.OffLineMaps[pos];
                if (tm != null)
                {
                    Host.OfflineMapsEnabled = false;

                    m_mapManager.Delete(tm.Name); //Borrar del disco
                    bool fc = m_mapManager.OffLineMaps.Remove(tm);
                    m_mapManager.SaveOfflineMaps();
                    listofflineMapsAdapter.NotifyDataSetChanged();
                }
            }
        }

        /// <summary>
        /// Called from a row's delete button. The position is stored in the Tag before Show, so
        /// later popup callbacks act on this row, and the popup is anchored to the pressed button.
        /// </summary>
        void OnItemRemoveClick(object sender, int pos)
        {
            TOsmMapOffline tm = m_mapManager.OffLineMaps[pos];
            if (tm != null)
            {
                m_popup.Tag = pos;
                m_popup.Show((View)sender);
            }
        }


        private class OfflineMapsAdapter : BaseAdapter<TOsmMapOffline>
        {
            dlgSelectMap activity;
            private List<TOsmMapOffline> lstOffLineMaps;
            /// <summary>
            /// Holds at most one entry, written by SetSelectedPosition. Positions without an entry
            /// read as false, meaning not highlighted.
            /// </summary>
            private SparseBooleanArray PositionMapCheck;

            public OfflineMapsAdapter(dlgSelectMap activity, Context context, List<TOsmMapOffline> LstOffLineMaps)
            {
                this.activity = activity;
                lstOffLineMaps = LstOffLineMaps;
                PositionMapCheck = new SparseBooleanArray();
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            public override TOsmMapOffline this[int position]
            {
                get { return lstOffLineMaps[position]; }
            }

            public override int Count
            {
                get { return lstOffLineMaps.Count; }
            }

            /// <summary>
            /// Recycles rows through a MapViewHolder kept in the view's Tag. Holder fields and the
            /// delete click handler are set up only when a new row is inflated, and every bind
            /// rewrites the text, icons, visibility and background.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View view;
                MapViewHolder holder = null;

                if (convertView == null)
                {
                    view = ((Activity)activity).LayoutInflater.Inflate(
                        XPAD.Resource.Layout.ElementMapServerRow, parent, false) as LinearLayout;

                    holder = new MapViewHolder();
                    holder.selectionIcon = view.FindViewById<ImageView>(XPAD.Resource.Id.ImageSelected);
                    holder.mapIcon = view.FindViewById<ImageView>(XPAD.Resource.Id.ImageResourse);
                    holder.nameText = view.FindViewById<TextView>(XPAD.Resource.Id.MapName);
                    holder.providerText = view.FindViewById<TextView>(XPAD.Resource.Id.TxtSourceMap);
                    holder.deleteButton = view.FindViewById<ImageButton>(XPAD.Resource.Id.BtnRemoveMap);
                    holder.sizeText = view.FindViewById<TextView>(ResourceIds.GetInt(12212));

                    //La velocidad del scroll requiere que los elementos no se oculten
                    holder.providerText.Visibility = ViewStates.Visible;
                    holder.sizeText.Visibility = ViewStates.Invisible;

                    //El boton por defecto no esta habilitado
                    holder.deleteButton.Visibility = ViewStates.Invisible;
                    holder.deleteButton.Clickable = false;
                    holder.deleteButton.Click += (sender2, e2) =>
                    {
                        // The handler is attached once per inflated row, which may later show
                        // other positions. It therefore asks the ListView for the row's current
                        // position at click time instead of capturing position.
                        View viewp = (View)((View)sender2).Parent as View;
                        int position2 = activity.OfflineMapsView.ListOfflineMaps.GetPositionForView(viewp);

                        ClearSelection();
                        SetSelectedPosition(position2, true);

                        // Row 0 never reaches removal, matching its hidden delete button, and
                        // GetPositionForView's negative invalid result is filtered out too.
                        if (position2 > 0)
                        {
                            activity.OfflineMapsView.OnItemRemoveClick(sender2, position2);
                        }
                    };
                    view.Tag = holder;
                }
                else
                {
                    view = convertView;
                    holder = (MapViewHolder)view.Tag;
                }

                TOsmMapOffline map = lstOffLineMaps[position];
                if (holder != null)
                {
                    holder.mapIcon.SetImageResource(XPAD.RESOURCE.ICON_MAPS);
                    holder.nameText.Text = map.Name.ToString();

                    // A map whose provider is None shows a fixed text instead of a provider name.
                    if (map.SourceProvider != TOsmMapSourceProvider.None)
                        holder.providerText.Text = map.SourceProvider.ToString();
                    else
                        holder.providerText.Text = "Aguas subterránes";

                    //hacer visible el boton eliminar el primero de la lista no se borra porque tiene el sonido WMS
                    if (position > 0)
                    {
                        holder.deleteButton.Visibility = ViewStates.Visible;
                        holder.providerText.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        holder.deleteButton.Visibility = ViewStates.Invisible;
                        holder.providerText.Visibility = ViewStates.Visible;
                    }

                    //Mapa seleccionado
                    if (activity.CurrentMapOffline.ToUpper() == map.Name.ToUpper())
                    {
                        holder.selectionIcon.SetImageResource(XPAD.RESOURCE.SELECCION_MAP);
                    }
                    else
                    {
                        holder.selectionIcon.SetImageResource(XPAD.RESOURCE.SIN_SELEC_MAP);
                    }

                    //Tamaño del mapa
                    string path = Path.Combine(OsmMapViewer.MapOfflinePath, map.Name + MIRITIA.GMaps.TOsmMapOfflineManager.EXT_MAP);

                    if (File.Exists(path))
                    {
                        FileInfo fileInfo = new FileInfo(path);
                        holder.sizeText.Text = FileLengthToString(fileInfo.Length);
                    }
                    else
                        holder.sizeText.Text = "";

                    //Si la posicion esta verificada cambiar el estilo

                    if (PositionMapCheck != null)
                    {
                        if (PositionMapCheck.Get(position))
                        {
                            view.SetBackgroundResource(XPAD.RESOURCE.HIGHLIGHT_BACK);
                        }
                        else
                        {
                            view.SetBackgroundResource(XPAD.RESOURCE.WINDOW_BACK_COLOR);
                        }
                    }
                }

                return view;
            }

            /// <summary>
            /// Clearing first keeps a single highlighted row. Passing false stores a false entry,
            /// which leaves every row unhighlighted.
            /// </summary>
            public void SetSelectedPosition(int position, bool doAction)
            {
                PositionMapCheck.Clear();        // Se deja un solo elemento seleccionado
                PositionMapCheck.Put(position, doAction);    // El nuevo pasa a ser el del click
                NotifyDataSetChanged();
            }

            internal void ClearSelection()
            {
                PositionMapCheck.Clear();
                this.NotifyDataSetChanged();
            }

            public class MapViewHolder : Java.Lang.Object
            {
                public ImageView selectionIcon;
                public ImageView mapIcon;
                public TextView nameText;
                public TextView providerText;
                public TextView sizeText;
                public ImageButton deleteButton;
            }
        }

        /// <summary>
        /// Tests the same resource id as REMOVE_MAP, clears the highlight and opens the yes/no
        /// warning, whose Yes answer runs MessageContinueProc.
        /// </summary>
        public void OnPopUpMenuItemClick(MIRITIA.Components.UI.PopupWindows source, int pos, int actionId)
        {
            if (actionId == ResourceIds.GetInt(12172))
            {
                listofflineMapsAdapter.ClearSelection();
                int position = (int)m_popup.Tag;
                TOsmMapOffline tm = m_mapManager.OffLineMaps[position];
                if (tm != null)
                {
                    MIRITIA.Messages.MessageWarningYesNo(Host, Host.Labels[ResourceIds.GetInt(12176)], Host.Labels[ResourceIds.GetInt(12180)],
                        new MessageProc(MessageContinueProc));
                }
            }
        }

        /// <summary>
        /// Runs whether or not an item was chosen, so the highlight from the delete button is
        /// always removed.
        /// </summary>
        public void OnPopupDismiss()
        {
            listofflineMapsAdapter.ClearSelection();
        }
    }
}
