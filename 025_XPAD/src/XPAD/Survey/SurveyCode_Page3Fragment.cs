/*
 * Shows a list of the symbols defined in the owner activity's symbol font, with a "none" entry
 * first, and tracks which one the user picked. Init builds the list of symbol numbers and turns
 * the current code's symbol into a list position. OnCreateView then binds a SymbolAdapter over
 * that same list. OnPause copies the adapter's selection back, so a rebuilt view reselects the
 * same row. SymbolID turns the selected position back into a symbol number.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;

using MIRITIA.Cad;
using MIRITIA.Components.UI;
using Android.Preferences;

namespace XPAD.Survey
{
    public class SurveyCode_Page3Fragment : Android.Support.V4.App.Fragment
    {
        public View view;
        internal SurveyCodeActivity ownerActivity;
        ListView listView;
        SymbolAdapter adapter;
        List<int> charCodes;
        /// <summary>
        /// Holds a symbol number only briefly inside Init. After that it is a position in
        /// charCodes, and -1 means no row is selected.
        /// </summary>
        int selectedCharCode;

        /// <summary>
        /// Android needs a parameterless constructor to recreate the fragment; this one leaves
        /// ownerActivity and charCodes unset, and OnCreateView sets them from the hosting activity.
        /// </summary>
        public SurveyCode_Page3Fragment() { }

        public SurveyCode_Page3Fragment(SurveyCodeActivity activity) : base()
        {
            // Runs Init before any view exists, so the list and starting position are ready when
            // OnCreateView calls FillData.
            Init(activity);
        }

        private void Init(SurveyCodeActivity activity)
        {
            this.ownerActivity = activity;
            charCodes = new List<int>();
            selectedCharCode = ownerActivity.currentCode.SymbolID;
            // Symbol IDs below one constant-table value are replaced with another constant-table
            // value before the lookup.
            if (selectedCharCode < Surveying.ConstantTable.GetInt(220303)) selectedCharCode = Surveying.ConstantTable.GetInt(220307);
            FillCharsList();
            // FillCharsList must run first, because IndexOf needs the list. For example, if the
            // font defines 1, 2 and 5, the list is [0,1,2,5], symbol 5 becomes position 3, and an
            // undefined symbol becomes -1.
            selectedCharCode = charCodes.IndexOf(selectedCharCode);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.xmlc_lab_symbol_list_page, container, false);
            // ListView:
            listView = view.FindViewById<ListView>(Resource.Id.listView1);
            // A fragment recreated through the parameterless constructor has no owner yet, so the
            // hosting activity is used instead. This must happen before FillData, which needs
            // ownerActivity and charCodes.
            if (ownerActivity == null)
                Init((SurveyCodeActivity)Activity);
            FillData();
            return view;
        }

        public override void OnDestroy()
        {
            if (adapter != null) adapter.Dispose();
            // The adapter holds this same list object, so clearing it also empties the adapter's
            // count.
            charCodes.Clear();
            base.OnDestroy();
        }

        public override void OnPause()
        {
            base.OnPause();
            // Saves the selected row so the next OnCreateView restores it.
            UpdateListItems();
        }

        void UpdateListItems()
        {
            selectedCharCode = adapter.SelectedItemIndex;
        }

        internal void ResetSelection()
        {
            // Reloads the list and rebuilds the adapter, starting from a constant-table position
            // instead of the saved one.
            selectedCharCode = Surveying.ConstantTable.GetInt(220267);
            FillCharsList();
            FillData();
        }

        public void FillData()
        {
            // A new adapter is built on each call. It shares charCodes by reference rather than
            // taking a copy.
            adapter = new SymbolAdapter(ownerActivity, charCodes, listView);
            adapter.OnItemClick += Adapter_OnItemClick;
            listView.Adapter = adapter;
            adapter.ClearSelection();
            // A negative position, as from a failed IndexOf, leaves the list unselected and
            // unscrolled.
            if (selectedCharCode >= 0)
            {
                adapter.SetSelectedItem(selectedCharCode, true);
                Utils.EnsureVisible(listView, selectedCharCode);
            }
        }

        public void FillCharsList()
        {
            charCodes.Clear();
            // Code 0 is the "none" entry and always sits at position 0. Undefined codes are
            // skipped, so list positions drift from symbol numbers after the first gap; a symbol
            // number is turned into its position with IndexOf.
            charCodes.Add(0);
            TCADChar ch;
            for (int i = 1; i <= XCADFont.MAX_CHARS; i++)
            {
                ch = ownerActivity.symbols.GetChar(i);
                if (ch != null) charCodes.Add(i);
            }
        }

        private void Adapter_OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Clicks only change the selection while the adapter is in its Normal state. Clearing
            // first keeps a single row selected.
            if (adapter.State == AdvanceListViewAdapter.AdapterState.Normal)
            {
                adapter.ClearSelection();
                adapter.SetSelectedItem(e.Position, true);
            }
        }

        public short SymbolID
        {
            get
            {
                // Maps the row back to its symbol. With [0,1,2,5], row 3 gives 5, row 0 gives 0
                // (the "none" entry), and no selection gives -1.
                if (adapter.SelectedItemIndex >= 0 && adapter.SelectedItemIndex < charCodes.Count)
                    return (short)charCodes[adapter.SelectedItemIndex];
                else return -1;
            }
        }

        public class SymbolAdapter : AdvanceListViewAdapter
        {
            SurveyCodeActivity activity;
            List<int> charCodes;
            Surveying.CommandLineInvoker doc;
            XCADFont font;

            public SymbolAdapter(SurveyCodeActivity activity, List<int> objects, ListView listView) : base(activity, activity, listView, objects, Resource.Layout.lblist_item_symbol, Resource.Id.itemMark)
            {
                this.activity = activity;
                this.charCodes = objects;
                this.doc = MainActivity.AppActivity.Document;
                this.font = activity.symbols;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View view = base.GetView(position, convertView, parent);
                ViewHolder holder = null;
                // A fresh row is inflated and gets a holder stored in its Tag. A recycled row
                // reuses the holder it already carries.
                if (convertView == null)
                {
                    view = ((Activity)activity).LayoutInflater.Inflate(Resource.Layout.xmlc_lab_symbol_item, null);
                    holder = new ViewHolder();
                    holder.cadSymbol = view.FindViewById<CADSymbol>(Resource.Id.cadSymbol);
                    holder.cadSymbol.SetFontSymbols(font);
                    holder.lbSymbol = view.FindViewById<TextView>(Resource.Id.tvTitle);
                    // Keep the row's own background so it can be restored when not selected.
                    holder.background = view.Background;
                    view.Tag = holder;
                }
                else
                {
                    view = convertView;
                    holder = (ViewHolder)view.Tag;
                }
                // Selection is recomputed on every call because recycled rows may carry another
                // row's highlight.
                if (position == base.SelectedItemIndex)
                    view.SetBackgroundResource(Resource.Color.item_selected_color);
                else
                    view.Background = holder.background;
                int charCode = charCodes[position];
                // The "none" row previews "A" and shows the activity's original layer name.
                if (charCode == 0)
                {
                    holder.cadSymbol.Data = "A";
                    holder.lbSymbol.Text = activity.originalLayerName;
                }
                else if (charCode > Surveying.ConstantTable.GetInt(220327))
                {
                    holder.cadSymbol.Data = charCode.ToString();
                    TCADChar ch = font.GetChar(charCode);
                    if (ch != null) holder.lbSymbol.Text = "[" + charCode.ToString() + "] " + ch.Name;
                }
                return view;
            }

            public override int Count { get { return charCodes.Count; } }

            /// <summary>
            /// Derives from Java.Lang.Object so it can be stored in View.Tag.
            /// </summary>
            public class ViewHolder : Java.Lang.Object
            {
                public CADSymbol cadSymbol;
                public TextView lbSymbol;
                public Android.Graphics.Drawables.Drawable background;
            }
        }
    }
}
