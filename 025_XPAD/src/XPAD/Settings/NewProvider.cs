/*
 * Runs an Android screen that edits one GSM provider record (name, APN, user ID, password, PIN)
 * and hands it back to the calling activity as its result. The caller uses the PARAM constants to
 * pass a new-record flag, a list index and, when editing, a serialized provider. OnCreate sets up
 * the bottom toolbar and the field captions from a loaded label table, then InitData fills the
 * fields from the provider. On accept, the name and APN must not be blank, the edited values are
 * copied into the provider, and the provider is returned with the original index.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.GPS;
using Surveying;
using XPAD.Settings;

namespace XPAD.Settings {
    [Activity(Label = "Providers")]
    public class NewProvider : BaseActivity, ToolBar.IOnBarListener {

        public NewProvider() : base(AppBarOptions.None) {
        }

        /// <summary>
        /// These keys are used both to read the incoming Intent and to build the result Intent, so
        /// the caller must read the result with the same constants.
        /// </summary>
        public const string PARAM_PROVIDER_NEW = "_new";
        public const string PARAM_PROVIDER_INDEX = "_index";
        public const string PARAM_PROVIDER_OBJ = "_provide";

        private PanelTextInput m_panel_item_Name;
        private PanelTextInput m_panel_item_APN;
        private PanelTextInput m_panel_item_User_ID;
        private PanelTextInput m_panel_item_Pass;
        private PanelTextInput m_panel_item_PIN;

        private bool m_bNew;
        /// <summary>
        /// Defaults to -1 when the caller passes no index. It is only echoed back in the result, so
        /// the caller can match the returned provider to its own list entry.
        /// </summary>
        private int m_iIdx;

        private GSMProvider m_SelectedProvider;

        internal string[] Labels;

        protected override void OnCreate(Bundle savedInstanceState) {

            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.new_provider_activity);

            // Every caption and title lookup below indexes into this array, so it must be loaded
            // before them.
            Labels = LanguageManager.LoadStrings(ResourceIds.GetInt(128650));

            m_bNew = Intent.GetBooleanExtra(PARAM_PROVIDER_NEW, false);
            m_iIdx = Intent.GetIntExtra(PARAM_PROVIDER_INDEX, -1);

            // create bottom toolbar items
            BottomBar.AddButtonWithImage(Resource.Drawable.tool_bar_item_select_provider);
            // The order of these buttons sets positions 0, 1 and 2 that OnBarItemClicked switches
            // on. Reordering them changes which action each button triggers.
            BottomBar.AddButtonWithImage(Resource.Drawable.tool_bar_item_cancel);
            BottomBar.AddButtonWithImage(Resource.Drawable.tool_bar_item_accept);
            BottomBar.RegisterBarListener(this);

            // find text-input fields and initialize them
            m_panel_item_Name = FindViewById<PanelTextInput>(Resource.Id.panelItemName);
            m_panel_item_Name.Caption = Labels[ResourceIds.GetInt(128678)];

            m_panel_item_APN = FindViewById<PanelTextInput>(Resource.Id.panelItemAPN);
            m_panel_item_APN.Caption = Labels[ResourceIds.GetInt(128686)];

            m_panel_item_User_ID = FindViewById<PanelTextInput>(Resource.Id.panelItemUserID);
            m_panel_item_User_ID.Caption = Labels[ResourceIds.GetInt(128694)];

            m_panel_item_Pass = FindViewById<PanelTextInput>(Resource.Id.panelItemPassword);
            m_panel_item_Pass.Caption = Labels[ResourceIds.GetInt(128702)];

            m_panel_item_PIN = FindViewById<PanelTextInput>(Resource.Id.panelItemPIN);
            m_panel_item_PIN.Caption = Labels[ResourceIds.GetInt(128710)];

            m_panel_item_Name.RequestFocus();

            // Runs after the panels are found because it writes into their edit components.
            InitData();

        }

        private void InitData() {

            // The cast with "as" yields null when the extra is missing or holds another type, and
            // that null is handled just below.
            if (m_bNew) {
                m_SelectedProvider = new GSMProvider();
            } else {
                m_SelectedProvider = Intent.GetSerializableExtra(NewProvider.PARAM_PROVIDER_OBJ) as GSMProvider;
            }

            // With no provider to edit, the screen closes as cancelled, and the return keeps the
            // null provider away from the field setup.
            if (m_SelectedProvider == null) {
                SetResult(Result.Canceled);
                Finish();
                return;
            }

            if (m_bNew) {
                AppBar.Title = Labels[ResourceIds.GetInt(128718)];
            } else {
                AppBar.Title = Labels[ResourceIds.GetInt(128722)] + ": " + m_SelectedProvider.Name;
            }

            // For a new record, these fields show whatever values a default GSMProvider holds.
            m_panel_item_Name.EditComponent.Text = m_SelectedProvider.Name;
            m_panel_item_APN.EditComponent.Text = m_SelectedProvider.APN;
            m_panel_item_User_ID.EditComponent.Text = m_SelectedProvider.UserID;
            m_panel_item_Pass.EditComponent.Text = m_SelectedProvider.Password;
            m_panel_item_PIN.EditComponent.Text = m_SelectedProvider.PIN;

            m_panel_item_Name.EditComponent.RequestFocus();
        }

        public void OnBarItemClicked(ToolBar sender, int position) {

            // Clicks from any toolbar other than the bottom bar are ignored.
            if (sender == BottomBar) {
                switch (position) {
                    // Position 0 is the select-provider button; see the order in OnCreate.
                    case 1:
                        // Cancel returns Result.FirstUser with no data Intent, so the caller gets
                        // neither Ok nor a provider.
                        SetResult(Result.FirstUser);
                        Finish();
                        break;

                    // Name is checked before APN, and the first blank one shows a warning and
                    // takes focus. Text of only spaces counts as blank, but the untrimmed text is
                    // what gets stored.
                    case 2:
                        // accept

                        if (m_panel_item_Name.EditComponent.Text.Trim().Length == 0) {
                            Messages.MessageWarningOK(this, Labels[ResourceIds.GetInt(128730)], Labels[ResourceIds.GetInt(128734)]);
                            m_panel_item_Name.EditComponent.RequestFocus();
                            return;
                        }

                        if (m_panel_item_APN.EditComponent.Text.Trim().Length == 0) {
                            Messages.MessageWarningOK(this, Labels[ResourceIds.GetInt(128738)], Labels[ResourceIds.GetInt(128742)]);
                            m_panel_item_APN.EditComponent.RequestFocus();
                            return;
                        }
                        
                        // The same provider object received or created in InitData is updated in
                        // place. User ID, password and PIN may be left empty.
                        m_SelectedProvider.Name = m_panel_item_Name.EditComponent.Text;
                        m_SelectedProvider.APN = m_panel_item_APN.EditComponent.Text;
                        m_SelectedProvider.UserID = m_panel_item_User_ID.EditComponent.Text;
                        m_SelectedProvider.Password = m_panel_item_Pass.EditComponent.Text;
                        m_SelectedProvider.PIN = m_panel_item_PIN.EditComponent.Text;

                        // The result carries the index exactly as it was received, plus the
                        // provider cast to Java.IO.ISerializable so it can travel in the Intent.
                        Intent intent = new Intent();
                        Intent extra = intent.PutExtra(PARAM_PROVIDER_INDEX, m_iIdx);
                        Intent result = extra.PutExtra(PARAM_PROVIDER_OBJ, (Java.IO.ISerializable)m_SelectedProvider);
                        SetResult(Result.Ok, intent);

                        Finish();

                        break;
                }
            }
        }
    }
}
