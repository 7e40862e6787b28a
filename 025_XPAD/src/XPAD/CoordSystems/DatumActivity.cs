/*
 * Shows the stored datums in a list and either hands the tapped datum back to the caller or lets
 * the user view, edit, add and delete entries, depending on the mode. OnCreate reads the mode and
 * an optional current datum from the intent. CreaInterfaccia then loads the list from the
 * application's coordinate-system store and binds it to DatumAdapter, which keeps the same List
 * instance as the Objects field, so any add, replace or remove on Objects also shows up in the
 * adapter. Edits and additions go through EditDatumActivity, started for a result.
 * OnActivityResult routes each reply by request code to DatumChanged or DatumAdded, which write to
 * the store and then refresh the list.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using System;
using System.Collections.Generic;

namespace XPAD.CoordSystems
{
    [Activity(Label = "Datum")]
    public class DatumActivity : BaseActivity, ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
    {
        /// <summary>
        /// In Browse a tapped datum is returned to the caller. In Edit a tap opens a viewer or the
        /// edit/delete popup, and each row shows its extra icon.
        /// </summary>
        public enum DatumActivityMode
        {
            Browse,
            Edit
        };

        /// <summary>
        /// These extra keys serve both this activity's incoming intent and the intents sent to
        /// EditDatumActivity. PARAM_MODE carries a short mode value and PARAM_DATUM a serializable
        /// datum, which is also read back from EditDatumActivity's replies.
        /// </summary>
        public const string PARAM_MODE = "_mode";
        public const string PARAM_DATUM = "_obj";
        private const Int16 RESULT_OK = 0;
        private const Int16 RESULT_KO = 1;
        private const Int16 RESULT_CANCELED = 1;
        /// <summary>
        /// These are compared with the position reported to OnBarItemClicked by the bottom bar.
        /// </summary>
        private const Int16 BOTTOMBAR_LEFT = 0;
        private const Int16 BOTTOMBAR_RIGHT = 1;
        /// <summary>
        /// Request codes that tell OnActivityResult which reply it is handling. The read-only view
        /// of a system datum uses StartActivity, so it never produces a reply.
        /// </summary>
        private const Int16 REQUEST_EDIT = 100;
        private const Int16 REQUEST_NEW = 101;
        private DatumActivityMode Mode;
        private ListView lv;
        private DatumAdapter theAdapter;
        private List<MIRITIA.CoordTransf.Datum> Objects;
        private MIRITIA.Components.UI.PopupMenu popup1;
        private MIRITIA.CoordTransf.Datum SelectedObject;
        private String[] Strings;
        /// <summary>
        /// EditClick sets the row index and original name when an edit starts, and DatumChanged
        /// consumes and resets them. The values -1 and null mean no edit is pending.
        /// </summary>
        private Int32 EditIndex = -1;
        private String EditName;

        //##
        public DatumActivity() : base(AppBarOptions.None)
        {
        }

        //##
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Carica le stringhe
            Strings = MIRITIA.LanguageManager.LoadStrings("coordsystems");
            // The extra is read as a short and cast to the enum. A missing extra defaults to
            // Browse, so a caller that only wants a pick need not set it.
            Mode = (DatumActivityMode)Intent.GetShortExtra(PARAM_MODE, (Int16)DatumActivityMode.Browse);
            // Il result può non esserci (se l'activity chiamata direttamente)
            SelectedObject = Intent.GetSerializableExtra(PARAM_DATUM) as MIRITIA.CoordTransf.Datum;
            SetContentView(Resource.Layout.datum_activity);
            // This must run after Strings and SelectedObject are set, because CreaInterfaccia uses
            // Strings[0] for the title and SelectedObject to scroll the list.
            CreaInterfaccia();
        }

        //##
        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            Intent intent;

            // Only bottom bar events are handled, and the meaning of each position depends on the
            // current mode.
            if (sender == BottomBar)
            {
                if (Mode == DatumActivityMode.Browse)
                {
                    switch (position)
                    {
                        case BOTTOMBAR_LEFT:
                            // Esci senza selezionare
                            SetResult(Android.App.Result.Canceled);
                            Finish();
                            break;
                        case BOTTOMBAR_RIGHT:
                            // Modalità di editing
                            ToggleEditMode();
                            break;
                    }
                }
                else if (Mode == DatumActivityMode.Edit)
                {
                    switch (position)
                    {
                        case BOTTOMBAR_LEFT:
                            // Torna in modalità di sola visualizzazione
                            ToggleEditMode();
                            break;
                        case BOTTOMBAR_RIGHT:
                            // Nuovo sistema definito dall'utente
                            intent = new Intent(this, typeof(EditDatumActivity));
                            intent.PutExtra(PARAM_MODE, (Int16)EditDatumActivity.EditDatumActivityMode.Edit);
                            // No datum extra is added here. The reply comes back under REQUEST_NEW
                            // and is inserted by DatumAdded.
                            StartActivityForResult(intent, REQUEST_NEW);
                            break;
                    }
                }
            }
        }

        //##
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Objects is the same list the adapter holds, so clearing it empties the adapter's
            // data before the adapter is disposed.
            Objects.Clear();
            theAdapter.Dispose();
        }

        //##
        protected override void OnActivityResult(Int32 requestCode, Result resultCode, Intent data)
        {
            MIRITIA.CoordTransf.Datum value;

            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == REQUEST_EDIT)
            {
                // Only an Ok reply that carries a datum changes anything. A cancel or a missing
                // extra leaves both the list and the store untouched.
                if (resultCode == Android.App.Result.Ok)
                {
                    value = data.GetSerializableExtra(PARAM_DATUM) as MIRITIA.CoordTransf.Datum;
                    if (value != null)
                        DatumChanged(value);
                }
            }
            else if (requestCode == REQUEST_NEW)
            {
                if (resultCode == Android.App.Result.Ok)
                {
                    value = data.GetSerializableExtra(PARAM_DATUM) as MIRITIA.CoordTransf.Datum;
                    if (value != null)
                        DatumAdded(value);
                }
            }
        }

        //##
        private void CreaInterfaccia()
        {
            Int32 Index;

            // Bottombar
            AppBar.Title = Strings[0];
            // These initial buttons are the same set that BuildBottomBar adds for Browse.
            BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Back);
            BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Edit);
            BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Add);
            BottomBar.RegisterBarListener(this);
            // Legge l'elenco dei datum
            Objects = MainActivity.AppActivity.CoordSystems.LoadDatums();
            // Prepara la lista
            lv = FindViewById<ListView>(Resource.Id.lvDatum);
            // The adapter receives the Objects reference itself, not a copy, which is why later
            // changes to Objects only need a refresh call.
            theAdapter = new DatumAdapter(this, Objects, lv);
            lv.Adapter = theAdapter;
            theAdapter.OnItemClick += OnItemClick_Event;
            // Effettua lo scroll fino alla posizione corrente
            if (SelectedObject != null)
            {
                // Seleziona la posizione dell'elemento corrente
                Index = IndexOf(SelectedObject.Name);
                // IndexOf falls back to 0 for a name it doesn't find, so in that case the list
                // simply shows its top.
                MIRITIA.Components.UI.Utils.EnsureVisible(lv, Index);
            }
            // Popup menu
            popup1 = new MIRITIA.Components.UI.PopupMenu(this, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Bottom);
        }

        //##
        private void ToggleEditMode()
        {
            if (Mode == DatumActivityMode.Browse)
            {
                Mode = DatumActivityMode.Edit;
                // Strings[4] is shown when entering Edit, and Strings[5] below is shown when
                // leaving it.
                MIRITIA.Core.Toast.MakeText(this, Strings[4], Android.Widget.ToastLength.Short).Show();
            }
            else if (Mode == DatumActivityMode.Edit)
            {
                Mode = DatumActivityMode.Browse;
                MIRITIA.Core.Toast.MakeText(this, Strings[5], Android.Widget.ToastLength.Short).Show();
            }
            // GetView reads Mode to show or hide each row's extra icon, so the rows must be
            // redrawn after the mode flips.
            theAdapter.NotifyDataSetChanged();
            BuildBottomBar();
        }

        //##
        private void BuildBottomBar()
        {
            // The bar is cleared first so the new button set replaces the old one instead of
            // adding to it.
            BottomBar.Clear();
            if (Mode == DatumActivityMode.Browse)
            {
                BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Back);
                BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Edit);
                BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Add);
            }
            else
            {
                BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Undo);
                BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Space);
                BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Add);
            }
        }

        //##
        //##
        //##
        #region GESTIONE LISTA
        //##
        private void OnItemClick_Event(object sender, Android.Widget.AdapterView.ItemClickEventArgs c)
        {
            Intent intent;

            // In Browse the tapped datum is put into the result intent as a serializable extra,
            // and the activity ends with Ok.
            if (Mode == DatumActivityMode.Browse)
            {
                intent = new Intent();
                intent.PutExtra(PARAM_DATUM, theAdapter.GetItem(c.Position) as MIRITIA.CoordTransf.Datum);
                SetResult(Android.App.Result.Ok, intent);
                Finish();
            }
            else if (Mode == DatumActivityMode.Edit)
            {
                MIRITIA.CoordTransf.Datum o = theAdapter.GetItem(c.Position) as MIRITIA.CoordTransf.Datum;
                if (o != null)
                {
                    // Datums that aren't user-defined open in EditDatumActivity's Browse mode for
                    // viewing only. User-defined ones get the edit/delete popup.
                    if (o.UserDefined == false)
                        ShowSystemSetting(o);
                    else
                        ShowPopupMenu(sender, c.Position);
                }
            }
        }

        //##
        private Int32 IndexOf(String name)
        {
            // This is a linear search for the first exact name match. For example, with names A,
            // B, C, searching "B" returns 1, while searching "Z" finds nothing and returns 0.
            Int32 index = 0;

            for (Int32 i = 0; i < Objects.Count; i++)
            {
                if (Objects[i].Name == name)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        #endregion
        //##
        //##
        //##
        #region GESTIONE EDIT
        private void ShowSystemSetting(MIRITIA.CoordTransf.Datum usd)
        {
            Intent intent;

            intent = new Intent(this, typeof(EditDatumActivity));
            intent.PutExtra(PARAM_MODE, (Int16)EditDatumActivity.EditDatumActivityMode.Browse);
            intent.PutExtra(PARAM_DATUM, usd);
            // The viewer is started without a request code, so nothing it does comes back to this
            // activity.
            StartActivity(intent);
        }

        //##
        private void EditClick(Int32 position)
        {
            // Positions outside the adapter's range do nothing, so an out-of-range Tag is ignored.
            if ((position >= 0) && (position < theAdapter.Count))
            {
                MIRITIA.CoordTransf.Datum usd = theAdapter.GetItem(position) as MIRITIA.CoordTransf.Datum;
                // The row and the original name are recorded before launch, because the edited
                // datum may come back under a different name.
                EditIndex = position;
                EditName = usd.Name;
                Intent intent = new Intent(this, typeof(EditDatumActivity));
                intent.PutExtra(PARAM_MODE, (Int16)EditDatumActivity.EditDatumActivityMode.Edit);
                intent.PutExtra(PARAM_DATUM, usd);
                StartActivityForResult(intent, REQUEST_EDIT);
            }
        }

        //##
        private void DatumChanged(MIRITIA.CoordTransf.Datum usd)
        {
            Int32 Index;

            // The row is the one whose edit was started, so a changed name still replaces it; its
            // stored entry goes under the old name, as an edited coordinate system's does.
            Index = EditIndex;
            EditIndex = -1;
            if (EditName != null)
                MainActivity.AppActivity.CoordSystems.DeleteDatum(EditName);
            EditName = null;
            MainActivity.AppActivity.CoordSystems.UpdateDatum(usd);
            // If no edit was pending, Index is -1. The store is still updated, but no row is
            // replaced.
            if ((Index >= 0) && (Index < Objects.Count))
            {
                Objects[Index] = usd;
                theAdapter.NotifyDataSetChanged();
            }
        }

        //##
        private void DatumAdded(MIRITIA.CoordTransf.Datum usd)
        {
            Int32 Index;
            // The new datum's place in the list is set by this sorter, not by insertion order.
            IComparer<MIRITIA.CoordTransf.Datum> Sorter = new MIRITIA.CoordTransf.DatumSortClass();

            // The datum is stored first, then appended to the shared list and sorted.
            MainActivity.AppActivity.CoordSystems.AddDatum(usd);
            // Aggiunge
            Objects.Add(usd);
            // Riordina
            Objects.Sort(Sorter);
            // The index is looked up after sorting to find where the datum landed. For example, if
            // the sorter places it second of three, Index is 1 and the list scrolls there.
            Index = Objects.IndexOf(usd);
            // Ricarica la lista
            theAdapter.ClearSelection();
            // La scrolla fino al nuovo elemento
            MIRITIA.Components.UI.Utils.EnsureVisible(lv, Index);
        }

        //##
        private void DeleteClick(Int32 pos)
        {
            if ((pos >= 0) && (pos < theAdapter.Count))
            {
                // Nothing is deleted yet. AcceptDelete runs when the user answers, and it re-reads
                // the row from popup1.Tag instead of receiving pos.
                MIRITIA.Messages.MessageWarningYesNo(this,
                    Strings[6], Strings[7],
                    new MIRITIA.Messages.MessageProc(AcceptDelete));
            }
        }

        private void AcceptDelete(MIRITIA.Messages.DialogButton button)
        {
            Int32 Index;
            MIRITIA.CoordTransf.Datum usd;

            if (button == MIRITIA.Messages.DialogButton.Yes)
            {
                // Tag holds the boxed int that ShowPopupMenu stored, so this cast unboxes it.
                Index = (Int32)popup1.Tag;
                if ((Index >= 0) && (Index < theAdapter.Count))
                {
                    usd = theAdapter.GetItem(Index) as MIRITIA.CoordTransf.Datum;
                    // Removing the item from Objects also removes it from the adapter, since they
                    // share the list. The store entry is deleted by name, and the list then
                    // scrolls back to the freed position.
                    Objects.RemoveAt(Index);
                    MainActivity.AppActivity.CoordSystems.DeleteDatum(usd.Name);
                    // Ricarica la lista
                    theAdapter.ClearSelection();
                    // Si sposta sulla posizione
                    MIRITIA.Components.UI.Utils.EnsureVisible(lv, Index);
                }
            }
        }
        #endregion

        //##
        #region POPUP MENU
        private void ShowPopupMenu(Object sender, int position)
        {
            MIRITIA.CoordTransf.Datum o;

            // Legge l'oggetto selezionato
            o = theAdapter.GetItem(position) as MIRITIA.CoordTransf.Datum;
            if (o != null)
            {
                // Prepara il Popup Menu
                popup1 = new MIRITIA.Components.UI.PopupMenu(this, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Bottom);
                if (o.UserDefined == true)
                {
                    popup1.AddPopupItem(new PopupItem(0, Strings[13], Resources.GetDrawable(Resource.Drawable.action_edit)));
                    popup1.AddPopupItem(new PopupItem(1, Strings[16], Resources.GetDrawable(Resource.Drawable.action_delete)));
                }
                // Attiva il callback dall'event popupmenu
                popup1.SetOnActionItemClickListener(this);
                // Attiva il callback per la chiusura
                popup1.SetOnDismissListener(this);
                // The row position is kept on the popup so that the later edit and delete
                // callbacks know which row was tapped.
                popup1.Tag = position;
                popup1.Show((View)sender);
            }
        }

        //##
        public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId)
        {
            int position;

            switch (actionId)
            {
                // Action ids 0 and 1 match the PopupItem ids given to Edit and Delete in
                // ShowPopupMenu.
                case 0:
                    // Edit di un datum definito dall'utente
                    theAdapter.ClearSelection();
                    position = (Int32)popup1.Tag;
                    EditClick(position);
                    break;
                case 1:
                    // Delete di un datum definito dall'utente
                    position = (Int32)popup1.Tag;
                    DeleteClick(position);
                    break;
            }
        }

        //##
        public void OnPopupDismiss()
        {
            // Cancella la selezione
            theAdapter.ClearSelection();
        }
        #endregion

        //##
        //##
        //##
        public class DatumAdapter : AdvanceListViewAdapter
        {
            /// <summary>
            /// mCtx gives GetView access to the activity's Mode and LayoutInflater.
            /// </summary>
            private DatumActivity mCtx;
            private List<MIRITIA.CoordTransf.Datum> mObjects;
            /// <summary>
            /// These view fields are overwritten on every GetView call, so they only ever point to
            /// the most recently bound row.
            /// </summary>
            private ImageView UserIcon;
            private TextView UserText;
            private ImageView UserDelete;

            //##
            public DatumAdapter(DatumActivity activity, List<MIRITIA.CoordTransf.Datum> objects, ListView listView) :  
                base(activity, activity, listView, objects, Resource.Layout.datumlistitem, Resource.Color.GridSelectedText)
            {
                mCtx = activity;
                mObjects = objects;
            }

            //##
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View v = base.GetView(position, convertView, parent);
                // If the base adapter returns no view, the row layout is inflated here as a
                // fallback.
                if (v == null)
                    v = mCtx.LayoutInflater.Inflate(Resource.Layout.datumlistitem, null);
                UserIcon = v.FindViewById<ImageView>(Resource.Id.picinuser);
                UserText = v.FindViewById<TextView>(Resource.Id.gridRow1);
                UserDelete = v.FindViewById<ImageView>(Resource.Id.picoutuser);
                MIRITIA.CoordTransf.Datum usd = this.GetItem(position) as MIRITIA.CoordTransf.Datum;
                if (usd != null)
                {
                    // The icon shows whether the datum is user-defined or a system entry.
                    if (usd.UserDefined == true)
                    {
                        UserIcon.SetImageResource(Resource.Drawable.userface);
                    }
                    else
                    {
                        UserIcon.SetImageResource(Resource.Drawable.freewheeling);
                    }
                    UserText.Text = usd.Name;
                }
                // The extra icon is visible only in Edit mode, which is why ToggleEditMode calls
                // NotifyDataSetChanged.
                if (mCtx.Mode == DatumActivityMode.Edit)
                    UserDelete.Visibility = ViewStates.Visible;
                else
                    UserDelete.Visibility = ViewStates.Gone;
                return v;
            }

            //##
            public override Int32 Count
            {
                // The count comes from the shared list, so adds and removes made through Objects
                // change the number of rows.
                get { return mObjects.Count; }
            }
        }
    }
}
