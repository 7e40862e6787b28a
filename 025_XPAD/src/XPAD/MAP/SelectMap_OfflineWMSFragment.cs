/*
 * Lists the offline WMS files returned by OsmMapViewer.GetWMSOffline() inside the dlgSelectMap
 * dialog, and lets the user switch each file's visibility or delete it. The fragment owns the list
 * of file paths and passes that same list to its nested adapter, so the fragment's removals show
 * up in the adapter's Count and GetView after NotifyDataSetChanged. Visibility is kept in the
 * document's m_MapsManager.WMSOfflineList and written through TWMS.Save or Delete on cRepository.
 * A file with no record there shows as hidden. Deletion runs from the context button to the popup,
 * which stores the row position in popup.Tag, then to a yes/no prompt, and finally removes the
 * record, the list entry and the file.
 */
using System;

using Android.OS;
using Android.Views;
using Android.Widget;

using System.Collections.Generic;
using System.IO;

using MIRITIA.Core;
using MIRITIA.GMaps;
using static MIRITIA.Messages;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.PopupWindows;
using PopupMenu = MIRITIA.Components.UI.PopupMenu;


using Surveying;

namespace XPAD.MAP {
    public class SelectMap_OfflineWMSFragment : Android.Support.V4.App.Fragment, IActionItemClickListener, IPopupDismissListener {

        #region Variables
        
        public View view;
        /// <summary>
        /// Host dialog that supplies labels, the context for popups and dialogs, and the
        /// OnlineWmsEnabled flag; it stays null after the parameterless constructor until
        /// OnCreateView fills it.
        /// </summary>
        internal dlgSelectMap activity;

        /// <summary>
        /// Serves both as the popup action id and as the index into activity.Labels for popup and
        /// dialog texts.
        /// </summary>
        const int MENU_ID_DELETE = 0;

        /// <summary>
        /// Item ids for the ShowOfflineMenu dialog, compared again in
        /// SelectMap_OfflineWMSFragment_ListItemClick.
        /// </summary>
        private const short NO_OPTION = 0;
        private const short WMS_ONLINE = 1;

        private CommandLineInvoker m_Doc;
        /// <summary>
        /// Full paths of the offline WMS files, loaded once at construction and shared by reference
        /// with adapterList.
        /// </summary>
        private List<string> objects;
        private ListView listView;
        private WMSOfflineAdapter adapterList;
        private TextView tvListEmpty;
        /// <summary>
        /// Tag holds the list position the popup was opened for; OnPopUpMenuItemClick and
        /// popup_OnYesNoMessage read it back.
        /// </summary>
        PopupMenu popup;


        #endregion

        #region Constructor

        /// <summary>
        /// Android recreates fragments through the parameterless constructor. In that case
        /// activity is taken from the host when the view is created.
        /// </summary>
        public SelectMap_OfflineWMSFragment() {
            // Both constructors load the document and the file list early, so both exist before
            // OnCreateView builds the adapter.
            m_Doc = MainActivity.AppActivity.Document;
            objects = OsmMapViewer.GetWMSOffline();
        }

        public SelectMap_OfflineWMSFragment(dlgSelectMap activity) {
            this.activity = activity;

            m_Doc = MainActivity.AppActivity.Document;
            objects = OsmMapViewer.GetWMSOffline();
        }

        #endregion

        #region Events

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                Bundle savedInstanceState) {
            // After recreation through the parameterless constructor, the host is taken here; if
            // the host is not a dlgSelectMap, the 'as' cast leaves activity null.
            if (activity == null) {
                activity = Activity as dlgSelectMap;
            }
            view = inflater.Inflate(Resource.Layout.selectmap_offlinewms, container, false);
            listView = view.FindViewById<ListView>(Resource.Id.listOffLineWMS);
            tvListEmpty = view.FindViewById<TextView>(Resource.Id.lvOffLineWMSEmpty);

            // The adapter gets the same objects list, so later removals need only
            // NotifyDataSetChanged.
            adapterList = new WMSOfflineAdapter(activity, objects, listView);
            // With multi-delete and swipe-delete off, rows can be deleted only through the popup's
            // confirmation path.
            adapterList.MultiDelete = false;
            adapterList.DeleteWithSwipe = false;
            adapterList.OnItemClick += new AdvanceListViewAdapter.EventHandler_ItemClick(adapterList_OnItemClick);
            adapterList.OnContextButtonClick += new AdvanceListViewAdapter.EventHandler_ContextButtonClick(adapterList_OnContextButtonClick);
            listView.Adapter = adapterList;

            listView.FastScrollEnabled = false;

            tvListEmpty.Text = AppResources.lblEmptyFileList;

            // The popup is rebuilt on each view creation with a single delete item whose id is
            // MENU_ID_DELETE.
            popup = new PopupMenu(activity, PopupMenu.PopupAnchor.Top);
            popup.AddPopupItem(new PopupItem(MENU_ID_DELETE, activity.Labels[MENU_ID_DELETE], Resources.GetDrawable(Resource.Drawable.ic_clear)));
            popup.SetOnActionItemClickListener(this);
            popup.SetOnDismissListener(this);

            UpdateEmptyState();
            return view;
        }


        private void adapterList_OnItemClick(object sender, AdapterView.ItemClickEventArgs e) {
            // Clearing before selecting keeps at most one row highlighted.
            adapterList.ClearSelection();

            // set selected position
            adapterList.SetSelectedItem(e.Position, false);
        }

        private void adapterList_OnContextButtonClick(object sender, EventArgs pos) {
            // The context button sits inside the row layout, so its parent is the row whose list
            // position is looked up.
            View v = ((sender as View).Parent as View);
            int i_pos = listView.GetPositionForView(v);

            adapterList.ClearSelection();
            // set selected position
            adapterList.SetSelectedItem(i_pos, false);

            popup_OnContextButtoMenuClick(sender, i_pos);
        }
        

        private void popup_OnYesNoMessage(DialogButton button) {
            if (button == DialogButton.Yes) {
                try {
                    // Reads the position stored in popup.Tag by popup_OnContextButtoMenuClick when
                    // the popup opened.
                    int m_iItemSelected = (int)popup.Tag;
                    string wms = objects[m_iItemSelected];
                    activity.OnlineWmsEnabled = true;

                    // Records are matched by file name without extension and compared
                    // case-insensitively inside FindWms.
                    TWMS wmSsl = adapterList.FindWms(Path.GetFileNameWithoutExtension(wms));
                    if (wmSsl != null) {
                        wmSsl.Delete(m_Doc.cRepository);
                        m_Doc.m_MapsManager.WMSOfflineList.Remove(wmSsl);
                    }
                    // The path leaves the list whether or not a matching record exists.
                    objects.Remove(wms);

                    // The file on disk is removed only after its path has left the list.
                    if (File.Exists(wms)) {
                        File.Delete(wms);
                    }

                    UpdateEmptyState();
                }
                catch {
                }

                // Runs even when a step above throws, because the catch block is empty, so the
                // rows still redraw.
                adapterList.NotifyDataSetChanged();
            }
        }
        #endregion

        #region Methods

        //Mostra la lista con i server WMS
        internal void UpdateEmptyState() {

            // Shows either the list or the empty label, not both; after the last file is deleted,
            // Count is 0 and only the label remains.
            if (objects.Count > 0) {
                tvListEmpty.Visibility = ViewStates.Gone;
                listView.Visibility = ViewStates.Visible;
                return;
            }

            tvListEmpty.Visibility = ViewStates.Visible;
            listView.Visibility = ViewStates.Gone;
        }
                

        /// <summary>
        /// Gestisce il popUpMenu che compare con un tocco prolungato sul lottone del menu (3 puntini) sul lato lungo del dispositivo
        /// </summary>
        internal void ShowOfflineMenu() {
            // Two entries carrying ids NO_OPTION and WMS_ONLINE; the dialog returns the chosen id
            // to the handler below.
            List<QuickAction> displayItems = new List<QuickAction>();
            displayItems.Add(new QuickAction(activity.Labels[MENU_ID_DELETE], (long)NO_OPTION));
            displayItems.Add(new QuickAction(activity.Labels[MENU_ID_DELETE], (long)WMS_ONLINE));

            Dialogs.DialogMenuList(activity, activity.Labels[MENU_ID_DELETE], displayItems, false, false, Resources.GetDimensionPixelSize(Resource.Dimension.menu_list_item_height), SelectMap_OfflineWMSFragment_ListItemClick);


        }

        //gestisce il tocco sulla lista contestuale quando compare con una pressione prolungata sul lottone contestuale (3 puntini)
        private void SelectMap_OfflineWMSFragment_ListItemClick(int itemId) {
            // An id matching neither constant does nothing.
            if (itemId == NO_OPTION) {
                DeleteWMSList(false);
                return;
            }

            if (itemId == WMS_ONLINE) {
                DeleteWMSList(true);
                return;
            }

        }

        //Inverte la visibilità di tutti i server WMS nella lista
        private void DeleteWMSList(bool wmsOnline) {
            // For each path, a missing record is created, saved and added to WMSOfflineList, while
            // an existing record has Visible flipped and saved, so every row changes state at
            // once.
            for (int n = 0; n < objects.Count; n++) {
                TWMS wms = adapterList.FindWms(Path.GetFileNameWithoutExtension(objects[n]));

                if (wms == null) {
                    wms = new TWMS(Path.GetFileNameWithoutExtension(objects[n]), objects[n], "", "", "", false, false);
                    wms.Save(m_Doc.cRepository);
                    m_Doc.m_MapsManager.WMSOfflineList.Add(wms);
                }
                else {
                    wms.Visible = !wms.Visible;
                    wms.Save(m_Doc.cRepository);

                }

            }
            // Redraws the on/off icons from the updated records.
            adapterList.NotifyDataSetChanged();
            activity.OnlineWmsEnabled = true;
        }

        //  QUESTO COMANDO VIENE LANCIATO AL TOCCO PROLUNGATO SUL LOTTONE CONTESTUALE (3 PUNTINI)
        internal void popup_OnContextButtoMenuClick(object sender, int iPosition) {
            // Stores the position so the later item-click and confirmation handlers know which row
            // to act on.
            popup.Tag = iPosition;
            popup.Show((View)sender);
        }

        //Gestisce il popUPMenu scatenato da popup_OnContextButtoMenuClick()
        //  PULSANTE ELIMINA
        public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId) {
            int m_iItemSelected;
            string wms;
            switch (actionId) {
                case MENU_ID_DELETE:
                    adapterList.ClearSelection();
                    m_iItemSelected = (int)popup.Tag;
                    wms = objects[m_iItemSelected];
                    // A null path stops before any confirmation is shown.
                    if (wms == null) {
                        return;
                    }

                    // The answer goes to popup_OnYesNoMessage, which reads popup.Tag again to find
                    // the row.
                    MessageWarningYesNo(activity, activity.Labels[MENU_ID_DELETE], activity.Labels[MENU_ID_DELETE], new MessageProc(popup_OnYesNoMessage));
                    break;
            }
        }

        /// <summary>
        /// Dismissing the popup without choosing removes the row highlight set by the
        /// context-button handler.
        /// </summary>
        public void OnPopupDismiss() {
            adapterList.ClearSelection();
        }

        #endregion



        /// <summary>
        /// Builds rows from the shared path list and looks up each row's TWMS record in the
        /// document's WMSOfflineList by file name.
        /// </summary>
        public class WMSOfflineAdapter : AdvanceListViewAdapter {
            private CommandLineInvoker m_Doc;

            private List<string> objects;
            private ListView listView;
            private dlgSelectMap activity;

            public WMSOfflineAdapter(dlgSelectMap activity, List<string> objects, ListView listView)
                : base(activity, activity, listView, objects, Resource.Layout.general_listrow_country, Resource.Id.ivListRowImage) {
                this.activity = activity;
                this.objects = objects;
                this.listView = listView;
                m_Doc = MainActivity.AppActivity.Document;
            }

            public override View GetView(int position, View convertView, ViewGroup parent) {
                View item = base.GetView(position, convertView, parent);
                ViewHolder holder = null;

                // A new row is inflated once, its btnOnOff click handler is attached and its views
                // are cached in a ViewHolder in Tag; recycled rows reuse the holder, so the
                // handler is not attached twice.
                if (convertView == null) {
                    item = ((Android.App.Activity)activity).LayoutInflater.Inflate(Resource.Layout.general_listrow_country, null);

                    holder = new ViewHolder();
                    holder.btnOnOff = item.FindViewById<ImageView>(Resource.Id.ivListRowImage);
                    holder.lbWMSServer = item.FindViewById<TextView>(Resource.Id.lbName);
                    holder.lbWMSLayer = item.FindViewById<TextView>(Resource.Id.lbCode);
                    holder.lbWMSSize = item.FindViewById<TextView>(Resource.Id.lbDriver);
                    holder.btnAction = item.FindViewById<ImageView>(Resource.Id.btnAction);

                    holder.btnOnOff.Click += new EventHandler(btnOnOff_Click);
                    holder.btnAction.Clickable = true;
                    // The size label is hidden, although its text is still filled in below.
                    holder.lbWMSSize.Visibility = ViewStates.Gone;

                    item.Tag = holder;
                }
                else {
                    item = convertView;
                    holder = (ViewHolder)item.Tag;
                }

                string wms = objects[position];

                if (wms != null) {
                    string szName = Path.GetFileNameWithoutExtension(wms);
                    // The icon follows the record's Visible flag, and a file without a record
                    // counts as not visible.
                    if (GetWMSVisibility(szName)) {
                        holder.btnOnOff.SetImageResource(Resource.Drawable.ic_redo);
                    }
                    else {
                        holder.btnOnOff.SetImageResource(Resource.Drawable.ic_undo);
                    }
                    // Splits the name at its first ')': for example, "OSM)roads" shows server
                    // "OSM" and layer "roads".
                    holder.lbWMSServer.Text = szName.Substring(0, szName.IndexOf(")"));
                    holder.lbWMSLayer.Text = szName.Substring(szName.IndexOf(")") + 1);

                    if (File.Exists(wms)) {
                        FileInfo fi = new FileInfo(wms);
                        holder.lbWMSSize.Text = Common.FileLengthToString(fi.Length);
                    }
                    else {
                        holder.lbWMSSize.Text = "";
                    }
                }
                return item;
            }

            // FUNZIONE CHE GESTISCE IL TOCCO SUL POSTO AL DI FUORI DEL CONTEXUALE
            // TOGLIE O AGGIUNGE IL SERVER WMS ALLA LISTA VISUALIZZATA
            void btnOnOff_Click(object sender, EventArgs e) {
                // The button's parent is the row view, whose list position selects the path.
                View v = ((sender as View).Parent as View);
                int iPosition = listView.GetPositionForView(v);

                string wms = objects[iPosition];

                if (wms != null) {
                    TWMS wmsSL = FindWms(Path.GetFileNameWithoutExtension(wms));

                    // The first toggle of a file without a record creates and saves a new record
                    // instead of flipping a flag.
                    if (wmsSL == null) {
                        wmsSL = new TWMS(Path.GetFileNameWithoutExtension(wms), wms, "", "", "", false, false);
                        wmsSL.Save(m_Doc.cRepository);
                        m_Doc.m_MapsManager.WMSOfflineList.Add(wmsSL);
                    }
                    else {
                        wmsSL.Visible = !wmsSL.Visible;
                        wmsSL.Save(m_Doc.cRepository);

                    }
                    // Redraws the rows so the icon reflects the new state.
                    this.NotifyDataSetChanged();

                    activity.OnlineWmsEnabled = true;
                }
            }



            public override int Count {
                get {
                    return objects.Count;
                }
            }

            private bool GetWMSVisibility(string szWMSName) {
                bool bRett = false;
                int i;

                for (i = 0; i < m_Doc.m_MapsManager.WMSOfflineList.Count; i++) {
                    // Case-insensitive name match through ToUpper; the first matching record
                    // decides the result.
                    if (m_Doc.m_MapsManager.WMSOfflineList[i].Name.ToUpper() == szWMSName.ToUpper()) {
                        bRett = m_Doc.m_MapsManager.WMSOfflineList[i].Visible;
                        break;
                    }
                }
                return bRett;
            }

            /// <summary>
            /// Returns the first record whose name matches case-insensitively, or null when none
            /// matches.
            /// </summary>
            internal TWMS FindWms(string szWMSName) {
                TWMS wms = null;

                for (int n = 0; n < m_Doc.m_MapsManager.WMSOfflineList.Count; n += 1) {
                    if (m_Doc.m_MapsManager.WMSOfflineList[n].Name.ToUpper() == szWMSName.ToUpper()) {
                        wms = m_Doc.m_MapsManager.WMSOfflineList[n];
                        break;
                    }
                }
                return wms;
            }

            /// <summary>
            /// Derives from Java.Lang.Object so it can be stored in View.Tag.
            /// </summary>
            public class ViewHolder : Java.Lang.Object {
                public ImageView btnOnOff;
                public TextView lbWMSServer;
                public TextView lbWMSLayer;
                public TextView lbWMSSize;
                public ImageView btnAction;
            }


        }
    }
}
