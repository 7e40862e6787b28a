/*
 * Shows the current document's line types in a list and returns the one the user taps to the
 * activity that started it. OnCreate loads the localized strings, sets up the bottom bar and binds
 * a LineTypeAdapter to the document's LineTypes list. A tap on a row puts the chosen LayerInfo and
 * its position into the result intent, sets Result.Ok and finishes. The bottom bar handler
 * finishes with Result.Canceled instead. The nested adapter fills each row with the item's name
 * and description.
 */
using System;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;

using Android.Content.Res;
using Android.Views;
using Android.Views.InputMethods;

using MIRITIA;
using MIRITIA.Components.UI;

using Surveying;


namespace XPAD.CAD
{
    [Activity(Label = "LineTypeActivity")]
    public class LineTypeActivity : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
    {
        /// <summary>
        /// Extra key under which the chosen LayerInfo is returned; PanelLineTypeInput reads it back
        /// with GetSerializableExtra.
        /// </summary>
        public const String PARAM_LINETYPE = "_linetype";
        /// <summary>
        /// Extra key for the chosen item's position in the list.
        /// </summary>
        public const String PARAM_LINETYPE_INDEX = "_linetype_idx";

        private ListView        _listView = null;
        private LineTypeAdapter _adapter = null;
        private CommandLineInvoker _document = null;
        /// <summary>
        /// Set only in adapter_OnItemClick, just before the activity finishes.
        /// </summary>
        internal LayerInfo SelectedItem = null;
        private string[] _language = null;

        public LineTypeActivity()
            : base(AppBarOptions.None)
        {	
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.LineTypeActivity);

            ////Загружаем настроенные языком строки
            _language = LanguageManager.LoadStrings(ResourceIds.GetInt(106834));
            // The title is taken from the loaded language array by resource index.
            AppBar.Title = _language[ResourceIds.GetInt(106838)];

            ////Настраиваем нижнюю панель
            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(BottomBarButton.Next);
            BottomBar.AddButton(BottomBarButton.Cancel);
            BottomBar.RegisterBarListener(this);
            
            _document = MainActivity.AppActivity.Document;

            _listView = FindViewById<ListView>(Resource.Id.lvLineTypes);
            _adapter = new LineTypeAdapter(this, _document.LineTypes, _listView);
            // These options come from resource integers, and any nonzero value turns an option on.
            _adapter.MultiDelete     = ResourceIds.GetInt(106858) != 0;
            _adapter.DeleteWithSwipe = ResourceIds.GetInt(106862) != 0;
            _listView.Adapter        = _adapter;
            _listView.FastScrollEnabled = ResourceIds.GetInt(106866) != 0;

            _adapter.OnItemClick += new AdvanceListViewAdapter.EventHandler_ItemClick(adapter_OnItemClick);
        }

        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            // Only the bottom bar is handled, and position carries the clicked button's resource
            // id.
            if (sender == BottomBar)
            {
                switch (position)
                {
                    // Нажали кнопку OK 
                    case Resource.Id.lsecomponents_btn_ok:
                        // Finishing with Canceled and no intent leaves the caller's current choice
                        // as it was, because PanelLineTypeInput acts only on Result.Ok.
                        SetResult(Result.Canceled);
                        Finish();
                        break;
                    default:
                        break;
                }
            }
        }

        protected override void OnDestroy()
        {
            // The adapter is created in OnCreate, so the null check covers a destroy that happens
            // before OnCreate has finished.
            if (_adapter != null)
                _adapter.Dispose();

            base.OnDestroy();
        }

        void adapter_OnItemClick(object list, AdapterView.ItemClickEventArgs args)
        {
            int pos = args.Position;
            // The position indexes the same list that GetView reads, so the returned item matches
            // the tapped row.
            SelectedItem = _adapter.Items[args.Position];
            Intent intent = new Intent();
            // The cast picks the serializable PutExtra overload, and it throws
            // InvalidCastException if LayerInfo does not implement Java.IO.ISerializable.
            intent.PutExtra(PARAM_LINETYPE, (Java.IO.ISerializable)SelectedItem);
            intent.PutExtra(PARAM_LINETYPE_INDEX, pos);
            SetResult(Result.Ok, intent);
            Finish();
        }

        /// <summary>
        /// List adapter that binds each LayerList entry to a LineTypeListItem row.
        /// </summary>
        public class LineTypeAdapter : AdvanceListViewAdapter
        {
            LineTypeActivity _context;
            LayerList _layerList;

            CommandLineInvoker _document;
            /// <summary>
            /// These two fields are overwritten on each GetView call, so they hold the views of the
            /// row bound most recently.
            /// </summary>
            TextView _txtName;        // Имя линии
            TextView _txtDisplayName; // отображаемое имя линии
            
            public LineTypeAdapter(LineTypeActivity activity, LayerList objects, ListView listView)
                : base(activity, activity, listView, objects, Resource.Layout.LineTypeListItem, Resource.Drawable.miritia_combobox_fon)
            {
                this._context = activity;
                this._layerList = objects;
            
                this._document = MainActivity.AppActivity.Document;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View view = base.GetView(position, convertView, parent);
      
                // The layout is inflated only when the base class returns no view.
                if (view == null)
                    view = _context.LayoutInflater.Inflate(Resource.Layout.LineTypeListItem, null);

                ////Находим все описанные в разметке текстовые поля
                _txtName        = view.FindViewById<TextView>(Resource.Id.txtName);
                _txtDisplayName = view.FindViewById<TextView>(Resource.Id.locDisplay);
                
                // задаем имена линий
                LayerInfo lineType = _layerList[position];
                // A null entry leaves the row's text unchanged, which may be text from a recycled
                // row.
                if (lineType != null)
                {
                    _txtName.Text = lineType.Name;
                    _txtDisplayName.Text = lineType.Description;
                }
                
                return view;
            }

            public override int Count
            {
                get { return _layerList.Count; }
            }

            public LayerList Items
            {
                get { return this._layerList; }
            }
        }
    }
}
