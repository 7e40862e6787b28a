/*
 * Shows the document legend's online WMS servers in a list and lets the user add, edit, delete and
 * show or hide them. The fragment and its nested adapter work on the same list object,
 * Document.Legend.WMSOnlineList, so changes made by either one appear in the list once the adapter
 * is notified. Each change saves the affected server to Document.DB and sets
 * hostActivity.OnlineWmsEnabled. A row's popup button stores that row's position in the popup
 * menu's Tag, and the edit, update and delete handlers read the server back from that position
 * later. For this reason alertWhenClickingOnNULL has to run before those handlers.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using System;
using MIRITIA.GMaps;
using MIRITIA.Components.UI;
using System.Collections.Generic;
using Surveying;

namespace XPAD.MAP
{
    public class SelectMap_OnlineWMSFragment : Android.Support.V4.App.Fragment, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
    {
        /// <summary>
        /// Action ids given to the two popup items, which OnPopUpMenuItemClick switches on, so they
        /// must stay distinct.
        /// </summary>
        private const int ActionItemEdit = 0;
        private const int ActionItemDelete = 1;
        private const short SCREEN_WMSServer = 0;
        private const short SCREEN_WMSLayer = 1;
        public Android.Views.View view;
        internal dlgSelectMap hostActivity;
        ListView lvItems;
        WMSOnlineAdapter lstAdapter;
        /// <summary>
        /// One popup shared by all rows. Its Tag holds the list position of the row whose popup
        /// button was pressed.
        /// </summary>
        MIRITIA.Components.UI.PopupMenu qAcWMSServer;
        TextView lbWMSServerEmpty;
        /// <summary>
        /// Taken from MainActivity.AppActivity.Document. It supplies both the server list shown
        /// here and the DB that servers are saved to.
        /// </summary>
        CommandLineInvoker Document;

        /// <summary>
        /// Parameterless constructor, used when Android recreates the fragment; the host activity
        /// is taken in OnCreateView.
        /// </summary>
        public SelectMap_OnlineWMSFragment()
        {
            Document = MainActivity.AppActivity.Document;
        }

        /// <summary>
        /// Used when the host activity is known at construction. The parameterless constructor
        /// leaves hostActivity to OnCreateView.
        /// </summary>
        public SelectMap_OnlineWMSFragment(dlgSelectMap activity)
        {
            hostActivity = activity;
            Document = MainActivity.AppActivity.Document;
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            // After the parameterless constructor hostActivity is still null, so it is taken from
            // the attached activity. The "as" cast leaves it null if that activity is not a
            // dlgSelectMap.
            if (hostActivity == null)
                hostActivity = Activity as dlgSelectMap;
            view = inflater.Inflate(Resource.Layout.RC_FragmentsSelectMap_WMSOnlineList, container, false);

            lvItems = view.FindViewById<ListView>(Resource.Id.lvItems);
            lbWMSServerEmpty = view.FindViewById<TextView>(Resource.Id.lbWMSServerEmpty);

            // The adapter receives the legend list itself rather than a copy, because List<T> is a
            // reference type. Adds and removes made here therefore show in the adapter after it is
            // notified.
            lstAdapter = new WMSOnlineAdapter(hostActivity, MainActivity.AppActivity.Document.Legend.WMSOnlineList, lvItems);
            lstAdapter.MultiDelete = true;
            lstAdapter.DeleteWithSwipe = false;
            // A tap on a row only changes the selection. Edit and delete are reached through each
            // row's popup button.
            lstAdapter.OnItemClick += new MIRITIA.Components.UI.AdvanceListViewAdapter.EventHandler_ItemClick(listItemClk);
            lvItems.Adapter = lstAdapter;
            lvItems.FastScrollEnabled = true;

            lbWMSServerEmpty.Text = "NoWMSOnline";
            qAcWMSServer = new MIRITIA.Components.UI.PopupMenu(hostActivity, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Center);

            qAcWMSServer.AddPopupItem(new PopupItem(ActionItemEdit, hostActivity.Labels[104], Resources.GetDrawable(Resource.Drawable.RC_spotlight)));
            qAcWMSServer.AddPopupItem(new PopupItem(ActionItemDelete, hostActivity.Labels[114], Resources.GetDrawable(Resource.Drawable.RC_img_bin)));
            qAcWMSServer.SetOnActionItemClickListener(this);
            qAcWMSServer.SetOnDismissListener(this);

            RefreshVisibility();
            return view;
        }

        /// <summary>
        /// Clears any earlier selection before marking the tapped position.
        /// </summary>
        void listItemClk(object sender, AdapterView.ItemClickEventArgs e)
        {
            lstAdapter.ClearSelection();
            lstAdapter.SetSelectedItem(e.Position, true);
        }

        /// <summary>
        /// Shows the empty label when the list has no entries, and shows the list otherwise. It is
        /// called after creation, add and delete, the only steps that change the count.
        /// </summary>
        internal void RefreshVisibility()
        {
            if (MainActivity.AppActivity.Document.Legend.WMSOnlineList.Count <= 0)
            {
                lbWMSServerEmpty.Visibility = Android.Views.ViewStates.Visible;
                lvItems.Visibility = Android.Views.ViewStates.Gone;
            }
            else
            {
                lbWMSServerEmpty.Visibility = Android.Views.ViewStates.Gone;
                lvItems.Visibility = Android.Views.ViewStates.Visible;
            }
        }

        /// <summary>
        /// The index of the chosen entry is passed to msgDlgMenú, where 0 shows every server and 1
        /// hides every server.
        /// </summary>
        internal void ShowActionsDialog()
        {
            List<MIRITIA.Components.UI.QuickAction> QA = new List<MIRITIA.Components.UI.QuickAction>();
            QA.Add(new MIRITIA.Components.UI.QuickAction(hostActivity.Labels[118], ResourceIds.GetInt(11968)));
            QA.Add(new MIRITIA.Components.UI.QuickAction(hostActivity.Labels[119], ResourceIds.GetInt(11976)));
            Dialogs.DialogMenuList(this.hostActivity, hostActivity.Labels[117], QA, true, true, Resources.GetDimensionPixelSize(Resource.Dimension.RC_dimen19), msgDlgMenú);
        }

        /// <summary>
        /// Values other than 0 and 1 do nothing.
        /// </summary>
        private void msgDlgMenú(int ExecuteAction)
        {
            if (ExecuteAction == 0)
            {
                this.OnlineMapWMSSetVisible(true);
            }
            else if (ExecuteAction == 1)
            {
                this.OnlineMapWMSSetVisible(false);
            }
        }

        /// <summary>
        /// Sets Visible on each server and saves them one by one, then makes a single
        /// NotifyDataSetChanged call to redraw the eye icons. With an empty list nothing is saved,
        /// but OnlineWmsEnabled is still set.
        /// </summary>
        private void OnlineMapWMSSetVisible(bool Visible)
        {
            TWMS wmsServer;

            for (int i = 0; i < this.Document.Legend.WMSOnlineList.Count; i++)
            {
                wmsServer = this.Document.Legend.WMSOnlineList[i];
                wmsServer.Visible = Visible;
                wmsServer.Save(this.Document.DB);
            }
            lstAdapter.NotifyDataSetChanged();

            hostActivity.OnlineWmsEnabled = true;
        }

        /// <summary>
        /// Saves the new server to the DB before appending it to the in-memory list. The new entry
        /// is last, so Count - 1 is its index: with three servers already present it lands at index
        /// 3, which is then selected and scrolled into view. RefreshVisibility covers the change
        /// from an empty list to one entry.
        /// </summary>
        internal void AddServer(string Nombre, string Url, string User, string Password, string LayerName, string CRS)
        {
            hostActivity.OnlineWmsEnabled = true;

            TWMS wms = new TWMS(Nombre, Url, User, Password, LayerName, true, false);
            wms.CRS = CRS;
            wms.Save(Document.DB);

            this.Document.Legend.WMSOnlineList.Add(wms);

            lstAdapter.ClearSelection();

            lstAdapter.SetSelectedItem(Document.Legend.WMSOnlineList.Count - 1, true);

            MIRITIA.Components.UI.Utils.EnsureVisible(lvItems, Document.Legend.WMSOnlineList.Count - 1);

            RefreshVisibility();
        }

        /// <summary>
        /// Passes the server's fields as Intent extras to dlgWMSServer. The dialog is started for
        /// result on the host activity, so its result comes back to the host under WmsRequestCode.
        /// </summary>
        void startDialogMapWMSServer(TWMS wmsServer)
        {
            Intent i = new Intent(hostActivity, typeof(dlgWMSServer));
            i.PutExtra("NameVar", true);

            i.PutExtra("Name", wmsServer.Name);
            i.PutExtra("Url", wmsServer.Url);
            i.PutExtra("NameVar1", wmsServer.User);
            i.PutExtra("NameVar2", wmsServer.Password);
            i.PutExtra("NameVar3", wmsServer.LayerName);
            i.PutExtra("NameVar4", wmsServer.CRS);
            ((Activity)hostActivity).StartActivityForResult(i, (int)hostActivity.WmsRequestCode);
        }

        /// <summary>
        /// Writes the edited values to the entry at the position stored in the popup's Tag, so it
        /// depends on an edit started from the popup. The Tag is unboxed to int and used directly
        /// as an index.
        /// </summary>
        internal void UpdateServer(string Nombre, string Url, string User, string Password, string LayerName, string CRS)
        {
            int pos = (int)qAcWMSServer.Tag;
            TWMS wmsServer = Document.Legend.WMSOnlineList[pos];
            if (wmsServer != null)
            {
                hostActivity.OnlineWmsEnabled = true;

                wmsServer.Name = Nombre;
                wmsServer.Url = Url;
                wmsServer.User = User;
                wmsServer.Password = Password;
                wmsServer.LayerName = LayerName;
                wmsServer.CRS = CRS;

                wmsServer.Save(Document.DB);

                lstAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Callback of the yes/no warning, and any answer other than Yes leaves everything
        /// unchanged. The server is deleted from the DB first and then removed from the shared
        /// list. RefreshVisibility shows the empty label when the last one is removed.
        /// </summary>
        void deleteCurrentWMSServer(MIRITIA.Messages.DialogButton which)
        {
            if (which == MIRITIA.Messages.DialogButton.Yes)
            {
                int pos = (int)qAcWMSServer.Tag;
                TWMS wmsServer = Document.Legend.WMSOnlineList[pos];
                if (wmsServer != null)
                {
                    hostActivity.OnlineWmsEnabled = true;

                    wmsServer.Delete(Document.DB);
                    bool result = Document.Legend.WMSOnlineList.Remove(wmsServer);

                    lstAdapter.NotifyDataSetChanged();

                    RefreshVisibility();
                }
            }
        }

        /// <summary>
        /// Called by the adapter's popup button. It stores the position in the popup's Tag for the
        /// later handlers and anchors the popup at the pressed button.
        /// </summary>
        void alertWhenClickingOnNULL(object sender, int position)
        {

            TWMS wmsServer = Document.Legend.WMSOnlineList[position];
            if (wmsServer != null)
            {
                qAcWMSServer.Tag = position;

                qAcWMSServer.Show((View)sender);
            }
        }

        /// <summary>
        /// Both actions clear the row selection and read the server back from the position in the
        /// Tag. Edit opens the server dialog. Delete only asks for confirmation, and the removal
        /// happens in deleteCurrentWMSServer if the user answers Yes.
        /// </summary>
        public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId)
        {
            switch (actionId)
            {
                case ActionItemEdit:
                    lstAdapter.ClearSelection();
                    int posEDIT = (int)qAcWMSServer.Tag;
                    TWMS wmsServerEDIT = Document.Legend.WMSOnlineList[posEDIT];
                    if (wmsServerEDIT != null)
                    {
                        startDialogMapWMSServer(wmsServerEDIT);
                    }
                    break;
                case ActionItemDelete:
                    lstAdapter.ClearSelection();
                    int posDELETE = (int)qAcWMSServer.Tag;
                    TWMS wmsServerDELETE = Document.Legend.WMSOnlineList[posDELETE];
                    if (wmsServerDELETE != null)
                    {
                        MIRITIA.Messages.MessageWarningYesNo(this.hostActivity, hostActivity.Labels[106], hostActivity.Labels[115], this.deleteCurrentWMSServer);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Undoes the selection made when the popup button was pressed, whether or not an item was
        /// picked.
        /// </summary>
        public void OnPopupDismiss()
        {
            lstAdapter.ClearSelection();
        }

        /// <summary>
        /// Builds one row per TWMS in the shared list. Each row has a visibility toggle and a
        /// button that opens the fragment's popup.
        /// </summary>
        public class WMSOnlineAdapter : AdvanceListViewAdapter
        {
            private dlgSelectMap pActivity;
            private List<TWMS> mObjects;
            private CommandLineInvoker Document;
            private ListView mlistView;

            public WMSOnlineAdapter(dlgSelectMap activity, List<TWMS> objects,
                ListView listView) : base(activity, activity, listView, objects, ResourceIds.GetInt(12108), ResourceIds.GetInt(12112))
            {
                pActivity = activity;
                mObjects = objects;
                mlistView = listView;

                Document = MainActivity.AppActivity.Document;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // The row returned is the one built or reused below, not this base result.
                View RowView = base.GetView(position, convertView, parent);


                ViewHolder holder = null;
                // Rows are inflated and wired to click handlers only when newly created. Recycled
                // rows reuse the holder kept in Tag, so their handlers are not attached twice.
                if (convertView == null)
                {
                    RowView = ((Activity)pActivity).LayoutInflater.Inflate(Resource.Layout.RC_AdapterWMSOnlineServer, null);
                    holder = new ViewHolder();

                    holder.btnOnOff = RowView.FindViewById<ImageView>(Resource.Id.ibVisible);
                    holder.lbWMSServer = RowView.FindViewById<TextView>(Resource.Id.lbWMSServer);
                    holder.lbWMSLayer = RowView.FindViewById<TextView>(Resource.Id.lbWMSLayer);
                    holder.btnPopup = RowView.FindViewById<ImageView>(Resource.Id.ibPopup);

                    holder.btnOnOff.Click += new EventHandler(btnOnOff_Click);
                    holder.btnPopup.Click += new EventHandler(btnPopup_Click);

                    RowView.Tag = holder;
                }
                else
                {
                    RowView = convertView;
                    holder = (ViewHolder)RowView.Tag;
                }

                TWMS wms = mObjects[position];

                if (wms != null)
                {
                    if (wms.Visible)
                    {
                        holder.btnOnOff.SetImageResource(Resource.Drawable.RC_eye_on_selec);
                    }
                    else
                    {
                        holder.btnOnOff.SetImageResource(Resource.Drawable.RC_eye_off_selec);
                    }

                    holder.lbWMSServer.Text = wms.Name;
                    holder.lbWMSLayer.Text = wms.LayerName;
                }

                return RowView;
            }

            /// <summary>
            /// Finds the position from the button's parent row at click time, because a recycled
            /// row can show a different position than when it was created. It then selects that row
            /// and hands over to the fragment through pActivity.OnlineWmsView.
            /// </summary>
            void btnPopup_Click(object sender, EventArgs e)
            {
                var parent = (sender as View).Parent as View;
                int posListView = mlistView.GetPositionForView(parent);

                ClearSelection();

                SetSelectedItem(posListView, true);

                pActivity.OnlineWmsView.alertWhenClickingOnNULL(sender, posListView);

            }

            /// <summary>
            /// Flips Visible on the row's server, saves it and redraws, so the eye icon changes
            /// from on to off or the other way.
            /// </summary>
            void btnOnOff_Click(object sender, EventArgs e)
            {
                var parent = (sender as View).Parent as View;
                int posListView = mlistView.GetPositionForView(parent);

                TWMS wms = mObjects[posListView];

                if (wms != null)
                {
                    wms.Visible = (!(wms.Visible) ? true : false);
                    wms.Save(Document.DB);
                    this.NotifyDataSetChanged();

                    pActivity.OnlineWmsEnabled = true;
                }
            }

            /// <summary>
            /// Reads the count from the shared list, so adds and removes done by the fragment are
            /// reflected here.
            /// </summary>
            public override int Count
            {
                get
                {
                    return mObjects.Count;
                }
            }

            /// <summary>
            /// Derives from Java.Lang.Object so it can be stored in View.Tag, which holds Java
            /// objects.
            /// </summary>
            public class ViewHolder : Java.Lang.Object   //DECLARACION CTRL VIEW ADAPTER
            {
                public ImageView btnOnOff;
                public TextView lbWMSServer;
                public TextView lbWMSLayer;
                public ImageView btnPopup;
            }
        }
    }




}
