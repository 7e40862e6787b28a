/*
 * Shows the volumes of the document held by MainActivity.AppActivity as a list, with a bottom bar
 * to close the screen or add a volume and a popup menu to view or delete one. The list adapter is
 * built over the document's Volumes collection, so deleting removes entries from that same
 * collection after the database delete. Viewing hands the chosen volume to dlgVolumeView through
 * the document's shared VolumeEdited list, which is filled before the view activity starts and
 * emptied when it returns. The row position being acted on is kept in the popup menu's Tag between
 * the menu or delete tap and the confirmation callback.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.Dialogs;
using XPAD.Surfaces;
using PopupMenu = MIRITIA.Components.UI.PopupMenu;


namespace XPAD.Surfaces
{
    [Activity(Label = "dlgVolumes")]
    public partial class dlgVolumes : BaseActivity, ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
    {
        /// <summary>
        /// Bottom bar positions, matching the order of the AddButton calls in LoadComponents:
        /// Cancel is added first (0), Add second (1); the Space button at position 2 has no case
        /// and is ignored.
        /// </summary>
        const Int16 cBtn_Close = 0;
        const Int16 cBtn_Add = 1;
        /// <summary>
        /// Action ids given to the popup items and matched against actionId in
        /// OnPopUpMenuItemClick.
        /// </summary>
        const Int16 pmViewItem = 0;
        const Int16 pmDeleteItem = 1;
        /// <summary>
        /// Request codes that let OnActivityResult tell a return from dlgNewVolume apart from a
        /// return from dlgVolumeView.
        /// </summary>
        const Int16 REQUEST_NEW_VOLUME = 1;
        const Int16 REQUEST_VIEW_VOLUME = 2;

        /// <summary>
        /// Localized texts loaded in OnCreate and indexed by string constants; the adapter reads
        /// them through its activity reference, so they must be loaded before the list is built.
        /// </summary>
        private string[] mStrings;

        Surveying.CommandLineInvoker mXPSurface;
        TextView txvNoItems;
        ListView lvItems;
        public dlgVolumes() : base(AppBarOptions.None) { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Strings are loaded before LoadComponents runs, because it reads titles, labels and
            // menu texts from them.
            mStrings = MIRITIA.LanguageManager.LoadStrings(Resource.Array.activity_dlg_volumes);

            SetContentView(Resource.Layout.dlg_volumes);
            LoadComponents();

        }

        protected override void OnDestroy()
        {
            ((Java.Lang.Object)mAdapter).Dispose();
            base.OnDestroy();
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if(sender == base.BottomBar)
            {
                switch(position)
                {
                    case cBtn_Close:
                        // Close always reports Ok, whether or not anything was added or deleted.
                        SetResult(Result.Ok);
                        Finish();
                        break;

                    case cBtn_Add:
                        AddNewVolume();
                        break;
                }
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // After a new volume is confirmed, the selection is reset, the empty-list text is
            // re-evaluated, and the view screen is opened at once; its return is then handled by
            // the REQUEST_VIEW_VOLUME branch below like any other view.
            if (requestCode == REQUEST_NEW_VOLUME)
            {
                if (resultCode == Result.Ok)
                {
                    mAdapter.ClearSelection();

                    UpdateNoItemsView();

                    Intent LIntent = new Intent(this, typeof(dlgVolumeView));
                    StartActivityForResult(LIntent, REQUEST_VIEW_VOLUME);
                }
            }

            // Any return from the view screen, whatever the result code, empties the shared
            // VolumeEdited list.
            if( requestCode == REQUEST_VIEW_VOLUME)
            {
                OnAfterEditVolume();
            }

        }

        #region Init

        void LoadComponents()
        {
            mXPSurface = MainActivity.AppActivity.Document;
            base.AppBar.Title = mStrings[SEC_TITULO];
            base.BottomBar.AddButton(BottomBarButton.Cancel);
            base.BottomBar.AddButton(BottomBarButton.Add);
            base.BottomBar.AddButton(BottomBarButton.Space);

            base.BottomBar.RegisterBarListener(this);

            txvNoItems = FindViewById<TextView>(Resource.Id.textViewNoItems);
            txvNoItems.Text = mStrings[STR_NO_VOLUMES];

            lvItems = FindViewById<ListView>(Resource.Id.listViewItems);

            mAdapter = new VolumeListAdapter(this, this, lvItems, mXPSurface.Volumes, Resource.Layout.dlgvolumes_item);
            // Swipe deletion is on only when the tablet editing flag is off; in tablet mode each
            // row instead shows its options button (see GetView).
            mAdapter.DeleteWithSwipe = ConstantesGlobales.EdicionControlesTablet == true ? false : true;
            mAdapter.OnItemClick += new AdvanceListViewAdapter.EventHandler_ItemClick(lstItem_Click);
            mAdapter.OnDeleteButtonClick += new AdvanceListViewAdapter.EventHandler_DeleteButtonClick(btnItemDelete_Click);

            lvItems.Adapter = mAdapter;

            mPopupMenu = new PopupMenu(this, PopupMenu.PopupAnchor.Top);
            mPopupMenu.AddPopupItem(new PopupItem(pmViewItem, mStrings[STR_VIEW], Resources.GetDrawable(Resource.Drawable.pencil_edit)));
            mPopupMenu.AddPopupItem(new PopupItem(pmDeleteItem, mStrings[STR_DELETE], Resources.GetDrawable(Resource.Drawable.rubbish_bin)));

            mPopupMenu.SetOnActionItemClickListener(this);
            mPopupMenu.SetOnDismissListener(this);

            UpdateNoItemsView();

        }

        /// <summary>
        /// Shows the "no volumes" text in place of the list when the adapter is empty, and the list
        /// otherwise; called after load, after adding and after each delete confirmation.
        /// </summary>
        void UpdateNoItemsView()
        {
            if (mAdapter.Count > 0)
            {
                txvNoItems.Visibility = ViewStates.Gone;
                lvItems.Visibility = ViewStates.Visible;
            }
            else
            {
                txvNoItems.Visibility = ViewStates.Visible;
                lvItems.Visibility = ViewStates.Gone;
            }
        }

        #endregion

        #region Grid ActionListener

        private class VolumeListAdapter : AdvanceListViewAdapter
        {
            dlgVolumes activity;
            public VolumeListAdapter(dlgVolumes activity, Context context, ListView listview, TVolumes vollist, int itemViewResourceId)
                : base(activity, context, listview, vollist, itemViewResourceId, Resource.Layout.dlgvolumes_item_fixeditems)
            {
                this.activity = activity;
            }

            /// <summary>
            /// Fills a row from the base adapter's view: the label, a reference description chosen
            /// by the volume's Mode, and the cut and fill volumes formatted to two decimals without
            /// units.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View view = base.GetView(position, convertView, parent);
  
                if (view != null)
                {
                    TVolume volume = GetItem(position) as TVolume;

                    ImageView icon = (ImageView)view.FindViewById(Resource.Id.imageViewIcon);

                    TextView label = (TextView)view.FindViewById(Resource.Id.textViewLabel);
                    TextView txtType = (TextView)view.FindViewById(Resource.Id.textViewType);
                    TextView txtAtrib = (TextView)view.FindViewById(Resource.Id.textViewVAtrib);
                    TextView txtVType = (TextView)view.FindViewById(Resource.Id.textViewVType);
                    TextView txtApply1 = (TextView)view.FindViewById(Resource.Id.textViewApply1);
                    TextView txtApply2 = (TextView)view.FindViewById(Resource.Id.textViewApply2);

                    ImageButton info = (ImageButton)view.FindViewById(Resource.Id.imageButtonOptions);

                    icon.SetImageResource(Resource.Drawable.user_defined);

                    if (volume != null)
                    {
                        label.Text = volume.Label;

                        // A Mode outside the four handled values leaves the type text empty. For
                        // example, a ttvvFromTo volume shows its reference point followed by ";"
                        // and the reference elevation, while ttvvSurface and ttvvAll show only a
                        // fixed label.
                        string txt = "";
                        if ((TIniTypeVolume)volume.Mode == TIniTypeVolume.ttvvFrom)
                            txt = activity.mStrings[STR_ITEM_FROM] + ": " + activity.mXPSurface.LineStore.CoordToString(volume.ReferenceElevation);
                        else if ((TIniTypeVolume)volume.Mode == TIniTypeVolume.ttvvFromTo)
                            txt = activity.mStrings[STR_ITEM_FROM_TO] + ": " + volume.ReferencePoint + ";" + activity.mStrings[STR_ITEM_ELEVATION] + ": " + activity.mXPSurface.LineStore.CoordToString(volume.ReferenceElevation);
                        else if ((TIniTypeVolume)volume.Mode == TIniTypeVolume.ttvvSurface)
                            txt = activity.mStrings[STR_ITEM_SURFACE];
                        else if ((TIniTypeVolume)volume.Mode == TIniTypeVolume.ttvvAll)
                            txt = activity.mStrings[STR_ITEM_ALL];

                        txtType.Text = txt;
                        txtAtrib.Text = activity.mStrings[STR_ITEM_CUT];
                        txtApply1.Text = activity.mXPSurface.LineStore.DistanceToStringNoUnits(volume.VolumeCut2, DecimalPlaces:2);
                        txtVType.Text = activity.mStrings[STR_ITEM_FILL];
                        txtApply2.Text = activity.mXPSurface.LineStore.DistanceToStringNoUnits(volume.VolumeFill2, DecimalPlaces:2);
                    }

                    // Set even when the item is not a TVolume, so the options button always
                    // follows the tablet editing flag.
                    info.Visibility = ConstantesGlobales.EdicionControlesTablet == true ? ViewStates.Visible : ViewStates.Gone;

                 }

                return view;
            }
        }


        VolumeListAdapter mAdapter;
        PopupMenu mPopupMenu;

        void lstItem_Click(Object sender, AdapterView.ItemClickEventArgs e)
        {
            // Taps are only handled when the adapter state is Normal. In any other state the tap
            // is ignored, and the selection is left as it is.
            if (mAdapter.State == MIRITIA.Components.UI.AdvanceListViewAdapter.AdapterState.Normal)
            {
                // Only the tapped row stays selected; the selection is cleared again when the
                // popup is dismissed or a command finishes.
                mAdapter.ClearSelection();
                mAdapter.SetSelectedItem(e.Position, true);

                // The popup is anchored to the event's sender, and the tapped position is stored
                // in its Tag for the menu commands.
                btnItemInfo_Click(sender, e.Position);
            }
        }

        void btnItemDelete_Click(object sender, EventArgs e)
        {
            // The row position is found from the button's parent view, so the button must sit
            // directly inside the row layout.
            View vista = ((Button)sender).Parent as View;
            int position = lvItems.GetPositionForView(vista);

            // Stored in the Tag because the confirmation handler reads the position from there,
            // not from the argument.
            mPopupMenu.Tag = position;
            Popup_CmdDelete(position);
        }

        void btnItemInfo_Click(object sender, int position)
        {
            mPopupMenu.Tag = position;
            mPopupMenu.Show((View)sender);
         }

        public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId)
        {
            Int32 position;

            switch (actionId)
            {
                // The position comes from the Tag set when the menu was opened; the cast assumes
                // an int was stored there.
                case pmViewItem: position = (Int32)mPopupMenu.Tag;
                    Popup_CmdView(position); break;


                case pmDeleteItem: position = (Int32)mPopupMenu.Tag;
                    Popup_CmdDelete(position); break;
            }

        }

        public void OnPopupDismiss()
        {
            mAdapter.ClearSelection();
        }

        /// <summary>
        /// Out-of-range positions or non-TVolume items do nothing but clear the selection.
        /// </summary>
        public void Popup_CmdView(int position)
        {
            if (position >= 0)
            {
                if (position < mXPSurface.Volumes.Count)
                {
                    var item = mXPSurface.Volumes[position] as TVolume;
                    if (item != null)
                    {
                        // VolumeEdited is created on first use and then always holds exactly this
                        // one volume while dlgVolumeView is open.
                        if (mXPSurface.VolumeEdited == null)
                            mXPSurface.VolumeEdited = new List<TVolume>();

                        mXPSurface.VolumeEdited.Clear();
                        mXPSurface.VolumeEdited.Add(item);

                        Intent LIntent = new Intent(this, typeof(dlgVolumeView));
                        StartActivityForResult(LIntent, REQUEST_VIEW_VOLUME);
                    }
                }
            }

            mAdapter.ClearSelection();
        }

        /// <summary>
        /// Only asks for confirmation; the actual delete happens in
        /// MessageWarningYesNo_ResultHandler using the position in the popup Tag, so callers must
        /// set the Tag first.
        /// </summary>
        public void Popup_CmdDelete(int position)
        {
            if (position >= 0)
            {
                // Bounded by the Volumes count while the item is read from the adapter; both are
                // built over the same collection.
                if (position < mXPSurface.Volumes.Count)
                {
                    var item = mAdapter.GetItem(position) as TVolume;
                    if (item != null)
                    {
                        Messages.MessageWarningYesNo(this, mStrings[MIRITIA.Constantes.MSG_TITULO_DELETE], mStrings[MIRITIA.Constantes.MSG_DELETE_VOLUME] + Common.CRCR + item.Label, MessageWarningYesNo_ResultHandler);
                    }
                }
            }
        }

        private void MessageWarningYesNo_ResultHandler(Messages.DialogButton button)
        {
            if (button == Messages.DialogButton.Yes)
            {
                // The position is re-read from the Tag and re-checked against the adapter count,
                // since the list may have changed while the dialog was open.
                Int32 position = (Int32)mPopupMenu.Tag;

                if (position >= 0)
                {
                    if (position < mAdapter.Count)
                    {
                        var item = (TVolume)mAdapter.GetItem(position);
                        // The database row is deleted first, then the item is removed from the
                        // in-memory list; the list is scrolled to keep the old position in view.
                        item.Delete(mXPSurface.dbConnection);
                        mXPSurface.Volumes.Remove(item);
                        MIRITIA.Components.UI.Utils.EnsureVisible(lvItems, position);
                    }
                }
            }

            // Runs on both Yes and No, so the selection is always reset and the empty-list text
            // updates when the last volume is removed.
            mAdapter.ClearSelection();
            UpdateNoItemsView();        
        }

        #endregion

        #region Actions

        /// <summary>
        /// Empties VolumeEdited so the volume handed to the view screen is not kept after it
        /// closes.
        /// </summary>
        void OnAfterEditVolume()
        {
            if (mXPSurface.VolumeEdited != null)
            {
                mXPSurface.VolumeEdited.Clear();
            }
        }

        /// <summary>
        /// The result comes back in OnActivityResult under REQUEST_NEW_VOLUME; only an Ok result
        /// opens the view screen.
        /// </summary>
        void AddNewVolume()
        {
            Intent LIntent = new Intent(this, typeof(dlgNewVolume));
            StartActivityForResult(LIntent, REQUEST_NEW_VOLUME);
        }

        #endregion

    }
}
