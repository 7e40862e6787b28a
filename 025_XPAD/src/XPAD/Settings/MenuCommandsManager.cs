/*
 * Android activity where the user turns application menu commands on or off, shown as an
 * expandable list with one group per menu. _Init records every command's Enabled flag from the
 * app-wide menu manager. It then builds a local XPADMenuManager that holds the same command
 * objects, filtered to menus with commands and to commands whose module is active. The nested
 * adapter draws each command as a switch that writes Enabled directly into those shared objects.
 * The bottom bar then cancels by restoring the recorded flags, opens a quick menu for expand,
 * collapse or set-all, or saves the global manager and closes, first asking for a password if none
 * exists yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;

namespace XPAD.Settings
{
    [Activity(Label = "MenuCommandsManager")]
    public class MenuCommandsManager : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
    {
        private ExpandableListView _BaseExpandableListView;
        private MenuAdapter adapter;
        /// <summary>
        /// Holds only the filtered view shown in the list; its commands are the same objects as in
        /// the app-wide manager, so edits made through it are global.
        /// </summary>
        private XPADMenuManager _MenuSettings; //gestore delle impostazioni dei comandi
        /// <summary>
        /// Localized texts loaded in _Init and read by fixed index for the title, quick-menu
        /// entries and password prompt.
        /// </summary>
        private String[] _ApplicationStrings;
        /// <summary>
        /// Snapshot of every command's Enabled value before any edit, including commands hidden by
        /// the ModuleActive filter, used by Back to undo changes.
        /// </summary>
        private List<KeyValuePair<XPADMenuCommand, bool>> _InitialStates = new List<KeyValuePair<XPADMenuCommand, bool>>();

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Set our view from the "MenuCommandsManager" layout resource
            SetContentView(Resource.Layout.MenuCommandsManager);

            // _Init must run after SetContentView, because it looks up the list view in the
            // inflated layout.
            _Init();
        }

        private void _Init()
        {
            // The strings must be loaded before the title and any dialog text are read from them.
            _ApplicationStrings = MIRITIA.LanguageManager.LoadStrings("MenuCommandsManager.ini");

            base.AppBar.Title = _ApplicationStrings[6];

            //inserisco i bottoni
            this.BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Back);
            this.BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Option);
            // The order of AddButton calls matches the positions tested in OnBarItemClicked: 0
            // cancels, 1 opens the option menu and 2 saves.
            this.BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Save);
            //mi metto in ascolto sulla barra
            this.BottomBar.RegisterBarListener(this);

            _BaseExpandableListView = FindViewById<ExpandableListView>(Resource.Id.listViewMenu);
            // A fresh manager is created each time, so the list reflects the app-wide state as of
            // this activity's start.
            _MenuSettings = new XPADMenuManager();
            
            //creo la lista dei comandi dele app
            for (int m = 0; m < MainActivity.AppActivity.MenuCommandsManager.ApplicationMenu.Count; m++)
            {
                XPADMenu xmenu = MainActivity.AppActivity.MenuCommandsManager.ApplicationMenu[m];
                // The snapshot is taken for every command of every menu before the HasCommands and
                // ModuleActive checks. Cancel can therefore restore even commands this screen does
                // not show.
                foreach (XPADMenuCommand c in xmenu.Commands)
                    _InitialStates.Add(new KeyValuePair<XPADMenuCommand, bool>(c, c.Enabled));
                if (MainActivity.AppActivity.MenuCommandsManager.ApplicationMenu[m].HasCommands())
                {
                    // Only the menu's ID and Caption are copied. Commands are cleared and refilled
                    // below with references to the original command objects.
                    _MenuSettings.ApplicationMenu.Add(new XPADMenu(xmenu.ID, xmenu.Caption));
                    _MenuSettings.ApplicationMenu[_MenuSettings.ApplicationMenu.Count - 1].Commands.Clear();

                    //vedo i singoli comandi per las singola categoria
                    for (int i = 0; i < MainActivity.AppActivity.MenuCommandsManager.ApplicationMenu[m].Commands.Count; i++)
                    {
                        // Commands whose module is inactive are left out of the list but keep
                        // their current Enabled state.
                        if (MainActivity.AppActivity.MenuCommandsManager.ApplicationMenu[m].Commands[i].ModuleActive)
                        {
                            _MenuSettings.ApplicationMenu[_MenuSettings.ApplicationMenu.Count - 1].Commands.Add(MainActivity.AppActivity.MenuCommandsManager.ApplicationMenu[m].Commands[i]);
                        }
                    }
                }
            }

            adapter = new MenuAdapter(this, _MenuSettings);
            _BaseExpandableListView.SetAdapter(adapter);
            // Only the first group starts expanded. The return value is not used.
            bool b = _BaseExpandableListView.ExpandGroup(0);
        }

        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            if (sender == this.BottomBar)
            {
                // Cancelling writes each saved Enabled value back onto the shared command objects.
                // Switch toggles take effect immediately, so without this step they would survive
                // a cancel.
                if (position == 0)
                {
                    foreach (KeyValuePair<XPADMenuCommand, bool> s in _InitialStates)
                        s.Key.Enabled = s.Value;
                    SetResult(Result.Canceled);
                    this.Finish();
                }
                else if (position == 1)//menù contestuale
                {
                    //comporre il menu di sistema
                    List<MIRITIA.Components.UI.QuickAction> _QuickAction = new List<MIRITIA.Components.UI.QuickAction>();
                    // The ids 1 to 4 are passed to QuickAction. DialogMenuList_ItemClick instead
                    // tests 0 to 3 in the order these entries are added.
                    _QuickAction.Add(new MIRITIA.Components.UI.QuickAction(_ApplicationStrings[7], (long)1));
                    _QuickAction.Add(new MIRITIA.Components.UI.QuickAction(_ApplicationStrings[8], (long)2));
                    _QuickAction.Add(new MIRITIA.Components.UI.QuickAction(_ApplicationStrings[9], (long)3));
                    _QuickAction.Add(new MIRITIA.Components.UI.QuickAction(_ApplicationStrings[10], (long)4));

                    //mostro il menù contestuale
                    MIRITIA.Components.UI.Dialogs.DialogMenuList(this,
                        _ApplicationStrings[11],
                        _QuickAction,
                        false,
                        false,
                        Resources.GetDimensionPixelSize(Resource.Dimension.DialogListItem),
                        DialogMenuList_ItemClick);
                }
                else if (position == 2)//salvataggio
                {
                    //se non è ancora impostata una password, la chiedo prima di salvare, altrimenti salvo e chiudo l'activity
                    if (!MainActivity.AppActivity.MenuCommandsManager.PasswordExists)
                    {
                        MIRITIA.Messages.MessagePrompt_Password(this, _ApplicationStrings[12], _ApplicationStrings[13], DialogSettingsPassword_Click);
                    }
                    else
                    {
                        Save();
                    }
                }
            }
        }
        private void DialogSettingsPassword_Click(MIRITIA.Messages.DialogButton button, string value)
        {
            if (button == MIRITIA.Messages.DialogButton.Ok)
            {
                // The password entered is set before saving, so it is stored along with the
                // command states.
                MainActivity.AppActivity.MenuCommandsManager.SetPassword(value);
                Save();
            }
        }
        /// <summary>
        /// Persists the app-wide manager, whose commands already carry the switch changes, then
        /// reports Ok to the caller and closes.
        /// </summary>
        private void Save()
        {
            MainActivity.AppActivity.MenuCommandsManager.Save(MainActivity.AppActivity);
            SetResult(Result.Ok);
            this.Finish();
        }
        private void DialogMenuList_ItemClick(int e)
        {
            if (e == 0)//mostro tutte le voci
            {
                ExpandAllGroup();
            }
            else if (e == 1)//chiudo tutte le voci
            {
                CollapseAllGroup();
            }
            else if (e == 2)//selezione rapida tutti
            {
                // Acts on the app-wide manager, which includes commands hidden here.
                // NotifyDataSetChanged then redraws the switches from the updated Enabled values.
                MainActivity.AppActivity.MenuCommandsManager.SetAllCommands(true);
                adapter.NotifyDataSetChanged();
            }
            else if (e == 3)//deselezione rapida tutti
            {
                MainActivity.AppActivity.MenuCommandsManager.SetAllCommands(false);
                adapter.NotifyDataSetChanged();
            }
        }
        private void ExpandAllGroup()
        {
            // GroupCount counts only the filtered menus in the local manager.
            for (int i = 0; i < adapter.GroupCount; i++)
            {
                bool b = _BaseExpandableListView.ExpandGroup(i);
            }
        }
        private void CollapseAllGroup()
        {
            for (int i = 0; i < adapter.GroupCount; i++)
            {
                bool b = _BaseExpandableListView.CollapseGroup(i);
            }
        }
        #region ListAdapter
        /// <summary>
        /// Adapter over the filtered manager. Groups are menus and children are their commands.
        /// Positions double as IDs, so HasStableIds is false.
        /// </summary>
        public class MenuAdapter : BaseExpandableListAdapter
        {
            private MenuCommandsManager context;
            private XPADMenuManager menuSettings;
            public MenuAdapter(MenuCommandsManager activity, XPADMenuManager menuSettings)
            {
                this.context = activity;
                this.menuSettings = menuSettings;
            }
            public override Java.Lang.Object GetGroup(int groupPosition)
            {
                return menuSettings.ApplicationMenu[groupPosition];
            }
            public override int GroupCount
            {
                get { return menuSettings.ApplicationMenu.Count; }
            }
            public override long GetGroupId(int groupPosition)
            {
                return groupPosition;
            }

            /// <summary>
            /// If inflation or the header lookup throws, the exception is swallowed and convertView
            /// is returned as it stands, which may be null.
            /// </summary>
            public override Android.Views.View GetGroupView(int groupPosition, bool isExpanded, Android.Views.View convertView, Android.Views.ViewGroup parent)
            {
                try
                {
                    XPADMenu item = (XPADMenu)GetGroup(groupPosition);
                    if (convertView == null)
                    {
                        LayoutInflater infalInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                        convertView = infalInflater.Inflate(Resource.Layout.MenuCommandsManagerChildGroup, null);
                    }
                    TextView lblListHeader = convertView.FindViewById(Resource.Id.lblListHeader) as TextView;
                    // The header shows the menu caption in upper case.
                    lblListHeader.Text = item.Caption.ToUpper();
                }
                catch { }

                return convertView;
            }

            public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
            {
                return menuSettings.ApplicationMenu[groupPosition].Commands[childPosition];
            }

            public override long GetChildId(int groupPosition, int childPosition)
            {
                return childPosition;
            }

            public override Android.Views.View GetChildView(int groupPosition, int childPosition, bool isLastChild, Android.Views.View convertView, Android.Views.ViewGroup parent)
            {
                try
                {
                    ChildViewHolder holder = null;
                    XPADMenu menuCommands = (XPADMenu)GetGroup(groupPosition);
                    // An empty menu produces no child view, and convertView is returned unchanged.
                    if (menuCommands.Commands.Count > 0)
                    {
                        XPADMenuCommand item = (XPADMenuCommand)GetChild(groupPosition, childPosition);
                        // A view is inflated anew when none is given or when the recycled one
                        // carries no holder tag. Only a view holding a ChildViewHolder is reused.
                        if ((convertView == null) || ((convertView != null) && (convertView.Tag == null)))
                        {
                            holder = new ChildViewHolder();

                            LayoutInflater infalInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                            convertView = infalInflater.Inflate(Resource.Layout.MenuCommandsManagerChild2, null);
                            holder.swCommand = (PanelSwitchInput)convertView.FindViewById(Resource.Id.switchComponentValue);

                            holder.swCommand.SwitchComponent.Tag = item;
                            // The handler is attached once per inflated view. It reads the target
                            // command from the switch's Tag at event time, not from the captured
                            // item, so a recycled row updates whatever command it is currently
                            // bound to.
                            holder.swCommand.SwitchComponent.OnChangedValue += delegate (object sender, EventArgs e)
                            {
                                if (sender != null)
                                {
                                    SwitchButton s = (SwitchButton)sender;
                                    if (s != null)
                                    {
                                        if (s.Tag != null)
                                        {
                                            XPADMenuCommand m = (XPADMenuCommand)s.Tag;
                                            if (m != null)
                                            {
                                                m.Enabled = s.Checked;
                                            }
                                        }
                                    }
                                }
                            };

                            // The holder stored in Tag marks the view as reusable and saves
                            // repeated FindViewById calls.
                            convertView.Tag = holder;
                        }
                        else
                        {
                            holder = (ChildViewHolder)convertView.Tag;
                        }

                        // Tag is rebound before Checked is set. Any change event raised during
                        // this rebinding therefore writes to this row's own command rather than to
                        // the one the view last showed.
                        holder.swCommand.SwitchComponent.Tag = item;
                        holder.swCommand.Caption = item.Caption;
                        holder.swCommand.SwitchComponent.Checked = item.Enabled;
                    }
                }
                catch { }
                return convertView;
            }

            public override int GetChildrenCount(int groupPosition)
            {
                // Both branches return the command count. A menu with no active commands shows as
                // a group with no children.
                if (menuSettings.ApplicationMenu[groupPosition].Commands.Count == 0)
                {
                    return 0;
                }
                else
                {
                    return menuSettings.ApplicationMenu[groupPosition].Commands.Count;
                }
            }

            public override bool HasStableIds
            {
                get { return false; }
            }

            public override bool IsChildSelectable(int groupPosition, int childPosition)
            {
                // Rows are not selectable. Changes happen only through the switch inside each row.
                return false;
            }

            /// <summary>
            /// Derives from Java.Lang.Object so it can be stored in the Android view's Tag.
            /// </summary>
            public class ChildViewHolder : Java.Lang.Object
            {
                public MIRITIA.Components.UI.PanelSwitchInput swCommand;
            }
        }
        #endregion
    }
}
