/*
 * Edits a single GIS feature, either a new one or one already in the shared document's feature
 * list: its name and its ordered list of attributes. OnCreate reads the mode and index from the
 * intent, builds a working GISFeature and calls Init, which wires both bottom bars, the attribute
 * list adapter and the row popup menu. Attribute add and edit are delegated to
 * dlgEditGISAttribute: the working feature is handed over in _Document.DocumentTemp, and the
 * child's result comes back as the first entry of _Document.DocumentTempAttributes. Reordering and
 * deleting act directly on _Feature.Attributes. The document's feature list is written only when
 * Accept passes NameOK.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Components.UI;

namespace XPAD.GIS {
    /// <summary>
    /// Activity dlgEditGISFeature.
    /// </summary>
    [Activity(Label = "dlgGISFeature")]
    public partial class dlgEditGISFeature : BaseActivity, ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener {
        #region Static Fields
        /// <summary>
        /// Intent extra keys for the new/edit flag and the index. They are also reused on the
        /// intents sent to the attribute dialog and on the result intents.
        /// </summary>
        public const String PARAM_GISFEATURE_NEW = "_new";
        public const String PARAM_GISFEATURE_INDEX = "_index";
        #endregion

        #region Activity
        private const short RESULT_OK_GPRO_FEATURE = (short)0;
        private const short RESULT_CANCEL = (short)1;

        /// <summary>
        /// Positions of the buttons on BottomBar, in the order Init adds them: cancel, accept,
        /// edit.
        /// </summary>
        private const short OPTION_CANCEL = (short)0;
        private const short OPTION_ACCEPT = (short)1;
        private const short OPTION_EDIT = (short)2;
        private const short OPTION_MORE = (short)3;

        /// <summary>
        /// Positions of the up and down arrow buttons on _BottomBarEdit; position 0 is the
        /// add-attribute button.
        /// </summary>
        private const short EDIT_MOVE_UP = (short)1;
        private const short EDIT_MOVE_DOWN = (short)2;

        /// <summary>
        /// Request codes given to StartActivityForResult and matched again in OnActivityResult to
        /// route the child dialog's result.
        /// </summary>
        private const short CODE_MODIFY_GPROATTRIBUTE = (short)1;
        private const short CODE_ADD_GPROATTRIBUTE = (short)2;

        public dlgEditGISFeature()
            : base(AppBarOptions.None) {
        }

        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);

            // Language
            _SS = MIRITIA.LanguageManager.LoadStrings(Activities.Params.ACT_GPROFEATURE);
            // Document
            _Document = MainActivity.AppActivity.Document;
            // The index is needed only when editing. For a new feature it falls back to C_INT_NIL
            // and is never used to index the list.
            _New = base.Intent.GetBooleanExtra(PARAM_GISFEATURE_NEW, PARAM_FROM_UI_YES);
            _Index = base.Intent.GetIntExtra(PARAM_GISFEATURE_INDEX, MIRITIA.Constants.C_INT_NIL);
            // View
            base.SetContentView(Resource.Layout.dlg_GISFeature);

            if (_New) {
                _Feature = new GISFeature();
            }
            else {
                // An edited feature is loaded into a fresh GISFeature through Assign. The stored
                // list entry is replaced only when NameOK succeeds, so Cancel leaves the entry at
                // _Index in the list.
                _Feature = new GISFeature();
                _Feature.Assign(_Document.DocumentGIS.Features[_Index]);
            }

            Init();
        }

        /// <summary>
        /// Both toolbars report to this listener, so the sender decides how the position is read:
        /// BottomBar positions are the OPTION_ values, and _BottomBarEdit positions are add, up and
        /// down.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position) {
            if (sender == base.BottomBar) {
                switch (position) {
                    case OPTION_CANCEL:
                        base.SetResult(Result.Canceled);
                        base.Finish();
                        break;
                    case OPTION_ACCEPT:
                        if (NameOK()) {
                            Intent intent = new Intent();
                            // The result intent carries _Index exactly as it was read in OnCreate.
                            intent.PutExtra(PARAM_GISFEATURE_INDEX, _Index);

                            base.SetResult(Result.Ok, intent);
                            this.Finish();
                        }
                        break;
                }
            }
            else if (sender == _BottomBarEdit) {
                switch(position) {
                    case 0:
                        EditAttributeAdd();
                        break;
                    case 1:
                    case 2:
                        // Position 1 is the up arrow, so passing (position == 1) selects the
                        // direction and position 2 moves the row down.
                        SwapAttributeRow((position == 1));
                        break;
                }


            }
        }

        /// <summary>
        /// Only Ok results change anything. For a modify, the attribute's index comes back in the
        /// child's result intent, under the same key that EditAttributePreview used to send it.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == CODE_ADD_GPROATTRIBUTE) {
                if (resultCode == Result.Ok) {
                    EditAttributeAdded();
                }
            }
            else if (requestCode == CODE_MODIFY_GPROATTRIBUTE) {
                // Ok Return
                if (resultCode == Result.Ok) {
                    if (data != null) {
                        int index = data.GetIntExtra(PARAM_GISFEATURE_INDEX, MIRITIA.Constants.C_INT_NIL);
                        EditAttributeModified(index);
                    }
                }
            }
        }
        #endregion
        private void Init()
        {
            // AppBar
            if (_New)
            {
                // Editing shows the feature's current name in the title. NameOK also reuses this
                // title as the caption of its warning dialogs.
                base.AppBar.Title = _SS[122];
            }
            else
            {
                base.AppBar.Title = _SS[123] + Constants.C_CHAR_SPACE + _Feature.Name + Constants.C_CHAR_SPACE;
            }
            // Menú base
            base.BottomBar.AddButtonWithImage(Resource.Drawable.ic_action_feature_cancel, _SS[131]);
            base.BottomBar.AddButtonWithImage(Resource.Drawable.ic_action_feature_save, _SS[130]);
            base.BottomBar.AddButtonWithImage(Resource.Drawable.ic_memu_3, "Edit");

            // Register to the bar actions
            base.BottomBar.RegisterBarListener(this);

            // Controls
            _InputName = FindViewById<PanelTextInput>(Resource.Id.GISFeatureName);
            _BottomBarEdit = base.FindViewById<BottomBar>(Resource.Id.GISFeaturesEditBar);

            // Botones de la lista
            _BottomBarEdit.AddButtonWithImage(Resource.Drawable.ic_bar_edit_attribute, _SS[220]);
            _BottomBarEdit.AddButtonWithImage(Resource.Drawable.ic_action_arrow_up, _SS[221]);
            _BottomBarEdit.AddButtonWithImage(Resource.Drawable.ic_action_arrow_down, _SS[222]);

            // The up and down arrows start hidden. They become visible only while a row is
            // selected (Feature_OnItemClick) and are hidden again whenever the selection is
            // cleared.
            _BottomBarEdit.SetButtonVisibility(1, ViewStates.Gone);
            _BottomBarEdit.SetButtonVisibility(2, ViewStates.Gone);
            _BottomBarEdit.RegisterBarListener(this);

            // Controls
            _InputFile = base.FindViewById<PanelLabelInput>(Resource.Id.GISFeatureFile);
            _InputFile.Caption = _SS[261];
            _InputName.Caption = _SS[260];
            _InputName.EditComponent.Text = _Feature.Name;
            // Label que indica si esta vacía
            _Add_Attribute = FindViewById<TextView>(Resource.Id.GISAttributeAdd);
            _Add_Attribute.Text = _SS[13];
            // List
            _List = FindViewById<ListView>(Resource.Id.GISAttributeList);
            // The adapter is given _Feature.Attributes itself, and its Count reads that list.
            // Adds, swaps and removals on the feature therefore show up as the adapter's rows.
            _ListAdapter = new GISAttributesAdapter(this, _Feature.Attributes, _List);
            _List.Adapter = _ListAdapter;
            _ListAdapter.OnItemClick += Feature_OnItemClick;
            _ListAdapter.OnContextButtonClick += ListAdapter_ViewButtonClick;

            // Menú
            _Menu = new MIRITIA.Components.UI.PopupMenu(this, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Center);
            // The two popup entries are told apart by their action ids in OnPopUpMenuItemClick,
            // not by their position.
            _Menu.AddPopupItem(new PopupItem(Activities.Params.GDI_DETAILS, _SS[226], this.Resources.GetDrawable(Resource.Drawable.ic_action_feature_edit)));
            _Menu.AddPopupItem(new PopupItem(Activities.Params.GDI_REMOVE, _SS[227], this.Resources.GetDrawable(Resource.Drawable.ic_action_feature_delete)));
            _Menu.SetOnActionItemClickListener(this);
            _Menu.SetOnDismissListener(this);

            //Foco
            _InputName.EditComponent.RequestFocus();
            // This sets the empty-list hint for the initial attribute count; an empty new feature
            // shows it.
            this.UpdateHeader();
            
        }

        /// <summary>
        /// Shows the "no attributes" label only while the list is empty. Every path that changes
        /// the attribute count must call this.
        /// </summary>
        private void UpdateHeader()
        {
            if (_ListAdapter.Count > 0)
            {
                _Add_Attribute.Visibility = Android.Views.ViewStates.Gone;
            }
            else
            {
                _Add_Attribute.Visibility = Android.Views.ViewStates.Visible;
            }
        }


        /// <summary>
        /// Validates the entered name and, on success, commits the working feature into the
        /// document: a new feature gets a unique ID and is appended, and an edited one replaces the
        /// entry at _Index. On failure it warns, refocuses the name box and writes nothing.
        /// </summary>
        private bool NameOK() {
            bool res = true;
            // The format check uses the trimmed text, but the duplicate search and the stored name
            // use the text as typed.
            if (!MIRITIA.Core.Common.ValidNameExt(_InputName.EditComponent.Text.Trim())) {
                res = false;
                Messages.MessageWarningOK(this, base.AppBar.Title, _SS[181]);
                _InputName.EditComponent.RequestFocus();
            }
            else {
                // Nombre duplicado
                GISFeature feature;
                // An edited feature can keep its own name; only another feature with the same
                // name counts as a duplicate.
                if (_Document.DocumentGIS.FindFeature(_InputName.EditComponent.Text, out feature) && (_New || !Object.ReferenceEquals(feature, _Document.DocumentGIS.Features[_Index]))) {
                    res = false;
                    Messages.MessageWarningOK(this, base.AppBar.Title, _SS[189]);
                    _InputName.EditComponent.RequestFocus();
                }
            }

            // Set name
            if (res) {
                if (_New) {
                    // The ID is taken from the document counters only after validation passes, so
                    // a rejected Accept does not use up an ID.
                    _Feature.ID = _Document.Counters.GetUniqueID();
                }
                _Feature.Name = _InputName.EditComponent.Text;
                if (_New) {
                    // Add GIS features
                    _Document.DocumentGIS.Features.Add(_Feature);
                }
                else {
                    _Document.DocumentGIS.Features[_Index] = _Feature;
                }
            }

            return res;
        }

        private void ClearTempData() {
            if (_Document.DocumentTempAttributes != null) {
                _Document.DocumentTempAttributes.Clear();
            }
        }

        /// <summary>
        /// Hands the working feature to the attribute dialog as the single entry of the shared
        /// DocumentTemp list, then opens that dialog in add mode. DocumentTemp is cleared first so
        /// the child can never see a feature left over from an earlier call.
        /// </summary>
        private void EditAttributeAdd() {
            if (_Document.DocumentTemp == null) {
                _Document.DocumentTemp = new System.Collections.Generic.List<GISFeature>();
            }
            _Document.DocumentTemp.Clear();
            _Document.DocumentTemp.Add(_Feature);

            Intent detailGISAttribute = new Intent(this, typeof(dlgEditGISAttribute));
            detailGISAttribute.PutExtra(PARAM_GISFEATURE_NEW, PARAM_FROM_UI_YES);

            this.StartActivityForResult(detailGISAttribute, CODE_ADD_GPROATTRIBUTE);
        }

        /// <summary>
        /// Opens the attribute dialog in edit mode for the row at index, sending the attribute's
        /// name and index along. Out-of-range indexes, such as a stale popup tag, are ignored.
        /// </summary>
        private void EditAttributePreview(int index) {
            if (index >= 0 && index < _ListAdapter.Count) {
                if (_Document.DocumentTemp == null) {
                    _Document.DocumentTemp = new System.Collections.Generic.List<GISFeature>();
                }
                _Document.DocumentTemp.Clear();
                _Document.DocumentTemp.Add(_Feature);

                GISAttribute attribute = _ListAdapter.GetItem(index) as GISAttribute;

                Intent detailGISAttribute = new Intent(this, typeof(dlgEditGISAttribute));
                detailGISAttribute.PutExtra(PARAM_GISFEATURE_NEW, PARAM_FROM_UI_NO);
                detailGISAttribute.PutExtra(Activities.Params.PARAM_GISATTRIBUTE_NAME, attribute.Name);
                detailGISAttribute.PutExtra(PARAM_GISFEATURE_INDEX, index);

                this.StartActivityForResult(detailGISAttribute, CODE_MODIFY_GPROATTRIBUTE);
            }
        }

        /// <summary>
        /// Appends the attribute the child left at DocumentTempAttributes[0]. The new row is the
        /// only one that is not selected afterwards, so the arrows are hidden.
        /// </summary>
        private void EditAttributeAdded() {
            // Result Ok
            if (_Document.DocumentTempAttributes != null) {
                if (_Document.DocumentTempAttributes.Count > 0) {
                    _Feature.Attributes.Add(_Document.DocumentTempAttributes[0]);
                    _ListAdapter.ClearSelection();

                    // This passes the new Count, which is one past the index of the appended row
                    // (for example 3 after adding a third attribute at index 2).
                    Utils.EnsureVisible(_List, _Feature.Attributes.Count);
                    this.UpdateHeader();

                    _BottomBarEdit.SetButtonVisibility(1, ViewStates.Gone);
                    _BottomBarEdit.SetButtonVisibility(2, ViewStates.Gone);
                }
            }
            // Runs even when the child returned nothing, so the temporary attributes never carry
            // into the next add or edit.
            ClearTempData();
        }

        /// <summary>
        /// Replaces the attribute at the index the child returned. UpdateHeader is not needed here
        /// because a replacement leaves the count unchanged.
        /// </summary>
        private void EditAttributeModified(int index) {
            // Result Ok
            if (index >= 0) {
                if (_Document.DocumentTempAttributes != null) {
                    if (_Document.DocumentTempAttributes.Count > 0) {

                        _Feature.Attributes[index] = _Document.DocumentTempAttributes[0];

                        _ListAdapter.ClearSelection();
                        Utils.EnsureVisible(_List, index);
                        _BottomBarEdit.SetButtonVisibility(1, ViewStates.Gone);
                        _BottomBarEdit.SetButtonVisibility(2, ViewStates.Gone);
                    }
                }
            }
            // The temporary attributes are cleared whether or not a replacement took place.
            ClearTempData();
        }

        /// <summary>
        /// A tap toggles a single-row selection. Tapping the selected row clears it and hides the
        /// arrows, and tapping another row selects only that row. The popup menu opens in both
        /// cases.
        /// </summary>
        private void Feature_OnItemClick(System.Object sender, AdapterView.ItemClickEventArgs e) {
            if (_ListAdapter.SelectedItemIndex == e.Position) { // Deseleccion
                _ListAdapter.ClearSelection();
                _BottomBarEdit.SetButtonVisibility(1, ViewStates.Gone);
                _BottomBarEdit.SetButtonVisibility(2, ViewStates.Gone);
            }
            else {
                _ListAdapter.ClearSelection();
                _ListAdapter.SetSelectedItem(e.Position);
                if (_ListAdapter.SelectedItemsCount > 0) {
                    _BottomBarEdit.SetButtonVisibility(1, ViewStates.Visible);
                    _BottomBarEdit.SetButtonVisibility(2, ViewStates.Visible);
                }
            }
            ShowContextMenu(e.View, e.Position);
        }

        /// <summary>
        /// Swaps the selected attribute with its neighbour and moves the selection with it, so
        /// repeated taps keep moving the same item. With 3 attributes and row 2 selected, down is a
        /// no-op because 2 &lt; 2 fails, while up swaps rows 2 and 1 and selects 1.
        /// </summary>
        public void SwapAttributeRow(Boolean up) {
            int position = _ListAdapter.SelectedItemIndex;

            if (up) {
                if (position > 0) {
                    Object temp = _Feature.Attributes[position];
                    _Feature.Attributes[position] = _Feature.Attributes[position - 1];
                    _Feature.Attributes[position - 1] = (GISAttribute)temp;

                    _ListAdapter.ClearSelection();
                    _ListAdapter.SetSelectedItem(position - 1);
                }
            }
            else {  // down
                if (position < _Feature.Attributes.Count - 1) {
                    Object temp = _Feature.Attributes[position];
                    _Feature.Attributes[position] = _Feature.Attributes[position + 1];
                    _Feature.Attributes[position + 1] = (GISAttribute)temp;

                    _ListAdapter.ClearSelection();
                    _ListAdapter.SetSelectedItem(position + 1);
                }
            }
        }


        private void ListAdapter_ViewButtonClick(object sender, System.EventArgs e) {
            // The sender is the row's edit button, and its parent is the row view, which ListView
            // can map back to a list position. The button itself is kept as the menu anchor.
            Android.Views.View parent = ((View)sender).Parent as Android.Views.View;

            int index = _List.GetPositionForView(parent);

            ShowContextMenu(sender, index);
        }

        /// <summary>
        /// Stores the row index in _Menu.Tag; the menu callbacks read it back later. The menu is
        /// shown only if the index holds a GISAttribute.
        /// </summary>
        internal void ShowContextMenu(Object sender, int index) {
            if ((_ListAdapter.GetItem(index) as GISAttribute) != null) {
                _Menu.Tag = index;
                _Menu.Show((View)sender);
            }
        }

        public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId) {
            switch (actionId) {
                case Activities.Params.GDI_DETAILS:
                    // The tag was boxed as an int in ShowContextMenu, so it is unboxed directly
                    // here.
                    int indexDetails = (int)_Menu.Tag;
                    EditAttributePreview(indexDetails);
                    break;

                case Activities.Params.GDI_REMOVE:
                    int indexDelete = (int)_Menu.Tag;
                    SetAttributeDeletion(indexDelete);
                    break;
            }
        }

        /// <summary>
        /// Required by IPopupDismissListener. Dismissing the menu changes no state.
        /// </summary>
        public void OnPopupDismiss() {
            
        }

        /// <summary>
        /// Asks for confirmation before removing the attribute at index. The removal runs inside
        /// the dialog callback, after this method has returned.
        /// </summary>
        private void SetAttributeDeletion(int index) {
            if (index >= 0 && index < _ListAdapter.Count) {
                Messages.MessageProc proc = delegate (Messages.DialogButton button) {
                    if (button == Messages.DialogButton.Yes) {
                        // The callback reads the row again from _Menu.Tag and checks it against
                        // the current count, because it runs after the dialog closes rather than
                        // at the moment the menu was used.
                        int position = (int)_Menu.Tag;
                        if (position >= 0 && position < _ListAdapter.Count) {
                            GISAttribute attribute = _ListAdapter.GetItem(position) as GISAttribute;
                            _Feature.Attributes.RemoveAt(position);
                            _ListAdapter.ClearSelection();
                            Utils.EnsureVisible(_List, position);
                            _BottomBarEdit.SetButtonVisibility(1, ViewStates.Gone);
                            _BottomBarEdit.SetButtonVisibility(2, ViewStates.Gone);
                            // Removing the last attribute brings back the empty-list label.
                            this.UpdateHeader();
                        }
                    }
                };
                Messages.MessageWarningYesNo(this, _SS[185], _SS[225], proc);
            }
        }
        #region Fields

        // Language
        private string[] _SS;
        // Controls

        private MIRITIA.Components.UI.PanelTextInput _InputName;
        private MIRITIA.Components.UI.BottomBar _BottomBarEdit;
        private ListView _List;
        private GISAttributesAdapter _ListAdapter;
        private PanelLabelInput _InputFile;
        private TextView _Add_Attribute;
        // Data
        private Surveying.CommandLineInvoker _Document;
        private bool _New;
        /// <summary>
        /// Index into DocumentGIS.Features. It is meaningful only when _New is false.
        /// </summary>
        private int _Index;
        /// <summary>
        /// Working feature that the list and all edits act on. It is put into the document only by
        /// NameOK.
        /// </summary>
        private GISFeature _Feature;
        private MIRITIA.Components.UI.PopupMenu _Menu; // Popup

        #endregion
        #region Classes
        /// <summary>
        /// List adapter for GIS attribute rows. It picks a type icon and the name for each row, and
        /// raises OnContextButtonClick when a row's edit button is tapped.
        /// </summary>
        public class GISAttributesAdapter : MIRITIA.Components.UI.AdvanceListViewAdapter
        {
            private Activity activity;
            private List<GISAttribute> _documents;
            private ImageView icon;
            private TextView head;
            private ImageButton optEditButton;
            private ListView _list;
            public event MIRITIA.Components.UI.AdvanceListViewAdapter.EventHandler_ContextButtonClick OnContextButtonClick;

            public GISAttributesAdapter(Activity activity, List<GISAttribute> objects, ListView listView)
                : base(activity, activity, listView, objects, Resource.Layout.GISAttributeRow, Resource.Id.lyGISAttributeRowContainer) {
                this.activity = activity;
                this._documents = objects;
                this._list = listView;
            }
            #region Overrides
            public override View GetView(int position, View convertView, ViewGroup parent) {
                View view = base.GetView(position, convertView, parent);

                if (view == null) {
                    view = activity.LayoutInflater.Inflate(Resource.Layout.GISAttributeRow, null);
                }

                // These fields are overwritten on every GetView call and hold only the current
                // row's views.
                icon = view.FindViewById<ImageView>(Resource.Id.GISAttributeTypeImg);
                head = view.FindViewById<TextView>(Resource.Id.GISAttributeText);
                optEditButton = view.FindViewById<ImageButton>(Resource.Id.GISAttributeEditButton);

                GISAttribute attribute = this.GetItem(position) as GISAttribute;

                // The unknown icon is set first, so an attribute type outside the five handled
                // ones, or a null item, still replaces whatever icon a recycled row view was
                // showing.
                icon.SetImageResource(Resource.Drawable.ic_bar_unknown);
                if (attribute != null) {
                    if (attribute.Type == GISAttributeType.Double) {
                        icon.SetImageResource(Resource.Drawable.ic_bar_real);
                    }
                    else if (attribute.Type == GISAttributeType.Integer) {
                        icon.SetImageResource(Resource.Drawable.ic_bar_number);
                    }
                    else if (attribute.Type == GISAttributeType.String) {
                        icon.SetImageResource(Resource.Drawable.ic_bar_text);
                    }
                    else if (attribute.Type == GISAttributeType.Date) {
                        icon.SetImageResource(Resource.Drawable.ic_bar_date);
                    }
                    else if (attribute.Type == GISAttributeType.Time) {
                        icon.SetImageResource(Resource.Drawable.ic_bar_time);
                    }
                    head.Text = attribute.Name;
                }

                optEditButton.Visibility = ViewStates.Visible;
                optEditButton.Clickable = true;
                // Removing the handler before adding it keeps a recycled row view from collecting
                // several subscriptions and raising the event more than once per tap.
                optEditButton.Click -= OptEditButton_Click;
                optEditButton.Click += OptEditButton_Click;
                
                return view;
            }

            public override int Count {
                // Reads the same list the activity edits, so the row count always matches
                // _Feature.Attributes.
                get { return _documents.Count; }
            }

            /// <summary>
            /// Forwards the click with the button as sender. The activity uses that button to find
            /// the row position and to anchor the popup.
            /// </summary>
            private void OptEditButton_Click(object sender, System.EventArgs e) {
                if (OnContextButtonClick != null) {
                    OnContextButtonClick(sender, e);
                }
            }
            #endregion
        }
        #endregion
    }
}
