/*
 * Shows a list of update types as rows of code and description. OnCreate fills two parallel
 * ArrayLists through CatastoUtils.LoadTipi and hands both to the nested adapter. The adapter fills
 * each row from the entry at the same position in each list. The bottom bar gets delete, edit and
 * add buttons, but only position 0 is acted on: it closes the activity with Result.Ok.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Monitor;
using Surveying;
using System;
using System.Collections;

namespace XPAD.Catasto
{
    [Activity(Label = "")]
    public class TipoAggiornamentoActivity : BaseActivity, ToolBar.IOnBarListener
    {
        private const short TOOLBAR_REMOVE = 0;

        /// <summary>
        /// Taken from MainActivity.AppActivity.Document when the activity is created, and null
        /// before OnCreate runs.
        /// </summary>
        internal CommandLineInvoker CurrentDocument = null;

        private ListView _listview = null;
        private TipoAggiornamentoAdapter _adapter = null;
        /// <summary>
        /// Parallel to TipoDescriptions: index i of both lists describes the same row, so the two
        /// lists must keep the same order and length.
        /// </summary>
        internal ArrayList TipoCodes = null;
        internal ArrayList TipoDescriptions = null;

        public TipoAggiornamentoActivity() : base(AppBarOptions.None) { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.TipoAggiornamentoActivity);

            CurrentDocument = MainActivity.AppActivity.Document;

            TipoCodes = new ArrayList();
            TipoDescriptions = new ArrayList();
            // The lists must be filled before the adapter is built, because the adapter keeps
            // these same list objects and reads them on every GetView and Count.
            CatastoUtils.LoadTipi(this, TipoCodes, TipoDescriptions);

            AppBar.Title = "Patches";

            BottomBar.AddButton(BottomBarButton.Delete);
            BottomBar.AddButton(BottomBarButton.Edit);
            BottomBar.AddButton(BottomBarButton.Add);
            // Without this registration OnBarItemClicked is never called for the bottom bar.
            BottomBar.RegisterBarListener(this);

            _listview = FindViewById<ListView>(Resource.Id.listview);

            _adapter = new TipoAggiornamentoAdapter(this, TipoCodes, TipoDescriptions, _listview);
            _adapter.MultiDelete = ((int)Resource.String.multi_delete != 0);
            _adapter.DeleteWithSwipe = ((int)Resource.String.delete_with_swipe != 0);

            _listview.Adapter = _adapter;
            // Fast scroll follows the string's value and stays off while swipe deletion is on; per
            // the note on this line, fast scroll stops swipe from working.
            string fastScroll = GetString(Resource.String.listview_fast_scroll);
            _listview.FastScrollEnabled = !_adapter.DeleteWithSwipe && (fastScroll == "1" || string.Equals(fastScroll, "true", StringComparison.OrdinalIgnoreCase)); //attenzione se abiliti il fast scroll (che ti da la barretta di scroll a destra) non ti funziona lo swipe
        }

        /// <summary>
        /// Only clicks from the bottom bar are handled. The position is the button index in the
        /// order the buttons were added in OnCreate, so 0 is the first button added.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case TOOLBAR_REMOVE:

                        // Any other position matches no case and leaves the activity open.
                        SetResult(Result.Ok); this.Finish(); break;
                }
            }
        }

        #region TipoAggiornamentoAdapter
        /// <summary>
        /// Binds each row to the code and description found at that row's index in the two lists
        /// passed to the constructor.
        /// </summary>
        public class TipoAggiornamentoAdapter : AdvanceListViewAdapter
        {
            private TipoAggiornamentoActivity _activity = null;
            private ArrayList _codesTipoAgg = null;
            private ArrayList _descrTipiAggiornamento = null;
            private CommandLineInvoker _xpad = null;

            private TextView _codeTipoAgg;
            private TextView _descrTipoAgg;

            public TipoAggiornamentoAdapter(TipoAggiornamentoActivity activity, ArrayList codesTipoAgg, ArrayList descrTipoAgg, ListView listView)
                    : base(activity, activity, listView, descrTipoAgg, Resource.Layout.TipoAggiornamentoRow, Resource.Id.frontview_listview_item)
            {
                _activity = activity;
                _codesTipoAgg = codesTipoAgg;
                _descrTipiAggiornamento = descrTipoAgg;
                _xpad = MainActivity.AppActivity.Document;
            }

            /// <summary>
            /// Fills the row view returned by the base adapter, and inflates TipoAggiornamentoRow
            /// itself when the base returns null.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // here we perform the custom initialization of the view
                View view = base.GetView(position, convertView, parent);

                if (view == null)
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.TipoAggiornamentoRow, null);

                // These fields are overwritten on every call, so they only point at the row built
                // most recently.
                _codeTipoAgg = view.FindViewById<TextView>(Resource.Id.TipoAggiornamentoRow_CodeTextView);
                _descrTipoAgg = view.FindViewById<TextView>(Resource.Id.TipoAggiornamentoRow_DescrTextView);

                string codeTipoAgg = (string)_codesTipoAgg[position];
                string descrTipoAgg = (string)_descrTipiAggiornamento[position];

                // A null description leaves both text views as they were, including any text
                // already in a reused view.
                if (descrTipoAgg != null)
                {
                    _codeTipoAgg.Text = codeTipoAgg;
                    _descrTipoAgg.Text = descrTipoAgg;
                }

                return view;
            }

            public override int Count
            {
                get
                {
                    // Counts the descriptions only, so the codes list must be at least as long or
                    // indexing it in GetView throws.
                    return _descrTipiAggiornamento.Count;
                }
            }
        }
        #endregion
    }
}
