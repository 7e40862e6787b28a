/*
 * An Android screen that shows the names passed in its starting intent in alphabetical order, lets
 * the user check several of them and returns the checked ones to the caller. OnCreate loads the
 * label strings, reads and sorts the names, reads the list type and builds the UI through SetupUI,
 * which must run after the content view is set. The bottom bar's three buttons either cancel, open
 * a select-all or deselect-all menu, or finish with the checked names. The activity and its nested
 * adapter share one list instance, which OnDestroy empties.
 */
using System;
using Android.App;
using Android.OS;
using MIRITIA;
using MIRITIA.Components.UI;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Widget;
using Android.Views;

namespace XPAD.CAD
{
    [Activity(Label = "Blocks list")]
    public class BlocksListActivity : BaseActivity, ToolBar.IOnBarListener
    {
         
        /// <summary>
        /// Intent extra keys: the caller supplies the names under PARAM_BLOCKSLIST and the list
        /// type under PARAM_TYPE, and gets the checked names back under PARAM_SELECTED_BLOCKSLIST.
        /// </summary>
        public const String PARAM_BLOCKSLIST = "_list";
        public const String PARAM_SELECTED_BLOCKSLIST = "_sellist";
        public const String PARAM_TYPE = "_type";

        /// <summary>
        /// Passed through the intent as an int, so the numeric values must match what callers send.
        /// </summary>
        public enum ListActivityType
        {
            Block = 0,
            Layer = 1,
        }
        ListView listView;
        BlocksListAdapter listAdapter;
        List<string> list;
        ListActivityType activityType;
        /// <summary>
        /// Localized labels indexed directly from 2 to 11, so the string array must hold at least
        /// 12 entries.
        /// </summary>
        string[] CellLabels;

        public BlocksListActivity() : base(AppBarOptions.None)
        {

        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            CellLabels = MIRITIA.LanguageManager.LoadStrings(Resource.Array.strings_caneditor_blocklist);
            var l = this.Intent.GetStringArrayListExtra(PARAM_BLOCKSLIST);
            // Sorted with the default string comparer, so input order is not kept; for example,
            // "b", "a" is shown as "a", "b".
            list = l.OrderBy(x => x).ToList() as List<string>;
            // When the caller sends no type, the list is treated as Block.
            activityType = (ListActivityType)this.Intent.GetIntExtra(PARAM_TYPE, (int)ListActivityType.Block);
            this.SetContentView(Resource.Layout.activity_blocks_list);
            SetupUI();
        }

        private void SetupUI()
        {
            if (activityType == ListActivityType.Block)
                AppBar.Title = this.CellLabels[2];
            else if (activityType == ListActivityType.Layer)
                AppBar.Title = this.CellLabels[3];

            // The order in which the buttons are added fixes the positions handled in
            // OnBarItemClicked: back is 0, more is 1 and done is 2.
            BottomBar.AddButtonWithImage(Resource.Drawable.ic_abc_ab_back_mtrl_am_alpha, this.CellLabels[4]);
            BottomBar.AddButtonWithImage(Resource.Drawable.baseline_more_vert_24, this.CellLabels[5]);
            BottomBar.AddButtonWithImage(Resource.Drawable.ic_done_all_white_24dp, this.CellLabels[6]);
            BottomBar.RegisterBarListener(this);

            listView = FindViewById<ListView>(Resource.Id.activity_blocks_list_listView);
            // The adapter gets the same list reference as the activity, so clearing it in
            // OnDestroy also empties the adapter's data.
            listAdapter = new BlocksListAdapter(this, list, listView);
            listAdapter.SetMultiSelectMode();
            listView.Adapter = listAdapter;
            // Layer lists open with every entry checked, while Block lists open with none checked.
            if (activityType == ListActivityType.Layer)
            {
                listAdapter.SelectAll();
            }
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only bottom bar clicks are handled, and clicks from any other toolbar are ignored.
            if (sender == BottomBar)
            {
                if (position == 0)
                {
                    this.SetResult(Result.Canceled);
                    this.Finish();
                }
                else if (position == 1)
                {

                    List<QuickAction> actions = new List<QuickAction>();
                    actions.Add(new QuickAction(this.Resources.GetDrawable(Resource.Drawable.ico_accept), this.CellLabels[7], 1));
                    actions.Add(new QuickAction(this.Resources.GetDrawable(Resource.Drawable.ico_error), this.CellLabels[8], 2));
                    // The chosen entry is passed to DialogMenu_SelectAll.
                    MIRITIA.Components.UI.Dialogs.DialogMenuList(this, this.CellLabels[9], actions, true, false, this.Resources.GetDimensionPixelSize(Resource.Dimension.dialog_width), this.DialogMenu_SelectAll);
                }
                else if (position == 2)
                {
                    // Checked entries that are not strings are dropped, so the returned list can
                    // be shorter than the checked count.
                    var size = listAdapter.CheckedItems.Count;
                    if (size > 0)
                    {
                        List<string> l = new List<string>();
                        for (int i = 0; i < size; i++)
                        {
                            var c = listAdapter.CheckedItems[i] as string;
                            if (c != null)
                                l.Add(c);
                        }

                        Intent data = new Intent();
                        data.PutStringArrayListExtra(PARAM_SELECTED_BLOCKSLIST, l);
                        SetResult(Result.Ok, data);
                        this.Finish();
                    }
                    else
                    {
                        // With nothing checked, the activity stays open and shows an error that
                        // depends on the list type.
                        if (activityType == ListActivityType.Layer)
                            MIRITIA.Messages.MessageError(this, this.CellLabels[10]);
                        else if (activityType == ListActivityType.Block)
                            MIRITIA.Messages.MessageError(this, this.CellLabels[11]);
                    }
                }
            }
        }

        private void DialogMenu_SelectAll(int position)
        {
            // Position 0 selects all entries, and any other position clears every check.
            if (position == 0)
            {
                listAdapter.SelectAll();
            }
            else
            {
                listAdapter.DeselectAll();
            }
        }


        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            list.Clear();
            listAdapter.Dispose();
        }


        public class BlocksListAdapter : AdvanceListViewAdapter
        {
            /// <summary>
            /// Holds the owning activity, whose LayoutInflater is used when the base adapter
            /// returns no view.
            /// </summary>
            BlocksListActivity ColumnLabels;
            List<string> strLocales;
            TextView tvLocaleString;
            CheckBox cbLocalString;
            public BlocksListAdapter(BlocksListActivity activity, List<string> objects, ListView listView) :
                base(activity, activity, listView, objects, Resource.Layout.item_string_locale_editor, Resource.Color.activity_caneditor_dark)
            {
                this.ColumnLabels = activity;
                this.strLocales = objects;
            }

            /// <summary>
            /// The base adapter builds or recycles the row, and this override only fills in the
            /// text for the row at that position.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var view = base.GetView(position, convertView, parent);
                if (view == null)
                {
                    view = ColumnLabels.LayoutInflater.Inflate(Resource.Layout.item_string_locale_editor, null);
                }

                tvLocaleString = view.FindViewById<TextView>(Resource.Id.item_stringLocaleEditor_textView);
                cbLocalString = view.FindViewById<CheckBox>(Resource.Id.item_stringLocaleEditor_checkBox);

                var text = strLocales[position];
                tvLocaleString.Text = text;

                return view;
            }

            /// <summary>
            /// Takes the count from the shared list, so it drops to zero once OnDestroy clears that
            /// list.
            /// </summary>
            public override int Count
            {
                get
                {
                    return strLocales.Count;
                }
            }
        }
    }


}
