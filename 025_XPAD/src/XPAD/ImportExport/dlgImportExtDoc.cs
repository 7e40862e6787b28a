/*
 * An Android activity that lets the user set options for importing an external drawing file and
 * hands them back to the calling activity as a result Intent. OnCreate reads the file name and two
 * permission flags from the launching Intent, then loads the string table and layout before
 * UI_Load builds and wires the option panels. While the screen is open, the layout combo shows or
 * hides panels, the color button opens one reused color dialog, and the import-points switch
 * enables the prefix field. The bottom bar either cancels or packs every panel value into an
 * Intent under the PARAM_ keys.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using Surveying;
using Path = System.IO.Path; // also the name of a class in Android.Graphics


namespace XPAD.ImportExport
{
    [Activity(Label = "dlgImportExtDoc")]
    public class dlgImportExtDoc : MIRITIA.Components.UI.BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Panel fields are bound in UI_Load and are only valid after OnCreate has found the file.
        /// </summary>
        private PanelComboInput panelDwgTo;
        private PanelTextInput panelLayerName;
        private PanelColorInput panelLayerColor;
        private PanelSwitchInput panelUseOriginalColors;
        private PanelSwitchInput panelImportPnts;
        private PanelTextInput panelPntPref;
        private ColorDialog dlgColor;
        private CommandLineInvoker document;

        public dlgImportExtDoc() : base(AppBarOptions.None) { }
        /// <summary>
        /// Extra keys shared with the calling activity, both for the launching Intent and for the
        /// result Intent built on Save.
        /// </summary>
        public const string PARAM_FILENAME = "_fileName";
        public const string PARAM_ALLINONELAYER = "_allInOneLayer";
        public const string PARAM_LAYERNAME = "_layerName";
        public const string PARAM_LAYERCOLOR = "_layerColor";
        public const string PARAM_ALLOWIMPORTLAYER = "_allowImpLayer";
        public const string PARAM_ALLOWIMPORTPOINTS = "_allowImpPnts";
        public const string PARAM_USEORIGINALCOLORS = "_useOrColors";
        public const string PARAM_IMPORTPOINTS = "_imppnts";
        public const string PARAM_POINTSPREFIX = "_pntpref";
        /// <summary>
        /// Combo positions sent back as PARAM_ALLINONELAYER: 0 puts everything in one named layer,
        /// 1 makes one layer per entity.
        /// </summary>
        private const short ALLINONE=0;
        private const short ONELAYERPERENTITY=1;
        private string[] resources;
        private string fileName;
        private bool allowImportLayer;
        private bool allowImportPoints;

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            // A missing extra becomes an empty string, which File.Exists rejects, so the activity
            // finishes without setting a result and the caller sees Android's default canceled
            // result.
            fileName = this.Intent.GetStringExtra(PARAM_FILENAME) ?? string.Empty;
            allowImportLayer = this.Intent.GetBooleanExtra(PARAM_ALLOWIMPORTLAYER,  true);
            allowImportPoints = this.Intent.GetBooleanExtra(PARAM_ALLOWIMPORTPOINTS, true);
            if (File.Exists(fileName))
            {
                // The string table must be loaded before UI_Load, because every caption, title and
                // message is read from it by index.
                resources = MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(20740));
                this.SetContentView(ResourceIds.GetInt(20744));
                UI_Load();
            }
            else
                this.Finish();
        }
        protected override void OnDestroy()
        {
            if(dlgColor!=null)
                dlgColor=null;
            base.OnDestroy();
        }
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender != BottomBar)
                return;
            switch (position)
            {
                case 0:
                    {
                        this.SetResult(Result.Canceled);
                        this.Finish();
                    } break;
                case 1:
                    {
                        // The layer name is required in both layout modes, even when its panel is
                        // hidden; it is normally non-empty because UI_Load prefills it from the
                        // file name.
                        string _LayerName =((EditText)panelLayerName.EditComponent).Text.Trim();
                        if(_LayerName.Length==0 )
                        {
                            Messages.MessageWarningOK(this,resources[ResourceIds.GetInt(20752)],resources[ResourceIds.GetInt(20756)]);
                            panelLayerName.EditComponent.RequestFocus();
                            break;
                        }
                        Intent data = new Intent();
                        data.PutExtra(PARAM_FILENAME, fileName);
                        // Sends the combo's position as an int; when allowImportLayer is false the
                        // combo has a single item, so this is always ALLINONE.
                        data.PutExtra(PARAM_ALLINONELAYER, panelDwgTo.ComboComponent.SelectedItemPosition);
                        data.PutExtra(PARAM_LAYERNAME, _LayerName);
                        data.PutExtra(PARAM_LAYERCOLOR, panelLayerColor.Color);
                        data.PutExtra(PARAM_USEORIGINALCOLORS, panelUseOriginalColors.SwitchComponent.Checked);
                        data.PutExtra(PARAM_IMPORTPOINTS,panelImportPnts.SwitchComponent.Checked);
                        data.PutExtra(PARAM_POINTSPREFIX, ((EditText)panelPntPref.EditComponent).Text);
                        SetResult(Result.Ok, data);
                        this.Finish();
                    } break;
            }
        }
        private void UI_Load()
        {
            document = MainActivity.AppActivity.Document;

            AppBar.Title = resources[ResourceIds.GetInt(20764)];
            // Button order sets the positions handled in OnBarItemClicked: Cancel is 0 and Save is
            // 1.
            BottomBar.AddButton(BottomBarButton.Cancel);
            BottomBar.AddButton(BottomBarButton.Save);
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(20776));
            // The listener is registered on the bottom bar; OnBarItemClicked ignores events from
            // any other ToolBar.
            BottomBar.RegisterBarListener(this);

            PanelLabelInput panelSeparator = FindViewById<PanelLabelInput>(ResourceIds.GetInt(20780));
            panelDwgTo = FindViewById<PanelComboInput>(ResourceIds.GetInt(20784));
            panelLayerName = FindViewById<PanelTextInput>(ResourceIds.GetInt(20788));
            panelLayerColor = FindViewById<PanelColorInput>(ResourceIds.GetInt(20792));
            panelUseOriginalColors=FindViewById<PanelSwitchInput>(ResourceIds.GetInt(20796));
            panelImportPnts = FindViewById<PanelSwitchInput>(ResourceIds.GetInt(20800));
            panelPntPref = FindViewById<PanelTextInput>(ResourceIds.GetInt(20804));

            panelSeparator.Caption=resources[ResourceIds.GetInt(20808)];
            panelDwgTo.Caption=resources[ResourceIds.GetInt(20812)];
            panelLayerName.Caption=resources[ResourceIds.GetInt(20816)];
            panelLayerColor.Caption=resources[ResourceIds.GetInt(20820)];
            panelUseOriginalColors.Caption=resources[ResourceIds.GetInt(20824)];
            panelImportPnts.Caption=resources[ResourceIds.GetInt(20828)];
            panelPntPref.Caption=resources[ResourceIds.GetInt(20832)];

            System.Collections.ArrayList thisArray = new System.Collections.ArrayList();
            // The first combo item is the all-in-one choice and the optional second is
            // one-layer-per-entity, so item indexes match ALLINONE and ONELAYERPERENTITY.
            thisArray.Add(resources[ResourceIds.GetInt(20836)]);
            if (allowImportLayer)
                thisArray.Add(resources[ResourceIds.GetInt(20840)]);
            ((EditText)panelLayerName.EditComponent).Text = Path.GetFileNameWithoutExtension(fileName);
            panelDwgTo.ComboComponent.SetSpinner(panelDwgTo.Caption, thisArray, ResourceIds.GetInt(20844));
            panelDwgTo.ComboComponent.ItemSelected += cbFormatChanged;
            panelLayerColor.Color = (short)ResourceIds.GetInt(20848);
            panelLayerColor.ButtonColor.Click += InputColor;

            if (allowImportPoints)
            {
                // When the points panels are shown, the switch's separator is hidden, and the
                // points panels below it follow instead.
                panelUseOriginalColors.Separator_Visibility = Android.Views.ViewStates.Invisible;

                panelImportPnts.Visibility = Android.Views.ViewStates.Visible;
                panelPntPref.Visibility = Android.Views.ViewStates.Visible;
            }
            else
            {
                panelUseOriginalColors.Separator_Visibility = Android.Views.ViewStates.Visible;

                panelImportPnts.Visibility=Android.Views.ViewStates.Gone;
                panelPntPref.Visibility = Android.Views.ViewStates.Gone;
            }
            panelImportPnts.SwitchComponent.OnChangedValue += UISwitch_OnChange;
            // The prefix field starts disabled and is only enabled by UISwitch_OnChange when the
            // import-points switch changes.
            panelPntPref.Enabled = false;

            string _fileName = Path.GetFileNameWithoutExtension(fileName);
            // The prefix defaults to the file name cut to the smaller of its length and the edit's
            // MaxWidth, e.g. a 12-character name with MaxWidth 8 keeps the first 8 characters.
            panelPntPref.EditComponent.SetLenght(ResourceIds.GetInt(20880));
            ((EditText)panelPntPref.EditComponent).Text = 
                _fileName.Substring(0, 
                                  Math.Min(_fileName.Length, ((EditText)panelPntPref.EditComponent).MaxWidth));
        }

        void UISwitch_OnChange(object sender, EventArgs e)
        {
            panelPntPref.Enabled = panelImportPnts.SwitchComponent.Checked;
        }

        /// <summary>
        /// Position 0 shows the layer name and color and hides the original-colors switch; any
        /// other position hides the name and color and shows that switch.
        /// </summary>
        void cbFormatChanged(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position == ALLINONE)
            {
                panelLayerName.Visibility = Android.Views.ViewStates.Visible;
                panelLayerColor.Visibility = Android.Views.ViewStates.Visible;
                panelUseOriginalColors.Visibility = Android.Views.ViewStates.Gone;
                panelDwgTo.Separator_Visibility = Android.Views.ViewStates.Visible;
            }
            else // _pos == ONELAYERPERENTITY
            {
                panelLayerName.Visibility = Android.Views.ViewStates.Gone;
                panelLayerColor.Visibility = Android.Views.ViewStates.Gone;
                panelUseOriginalColors.Visibility = Android.Views.ViewStates.Visible;
                panelDwgTo.Separator_Visibility = Android.Views.ViewStates.Invisible;
            }
        }
        void InputColor(object sender, EventArgs e)
        {
            // The dialog is created and subscribed only once, so repeated clicks reuse it and do
            // not attach chkColorDlg_OnSelectedColor more than once.
            if (dlgColor == null)
            {
                dlgColor = new ColorDialog(this, this.Resources.GetDrawable(ResourceIds.GetInt(20920)), ResourceIds.GetInt(20924));
                dlgColor.OnSelectedColor += chkColorDlg_OnSelectedColor;
            }
            // The dialog opens on the panel's current color, so the user starts from the last
            // choice.
            dlgColor.ShowDialogColor(panelLayerColor.Color);
        }
        void chkColorDlg_OnSelectedColor(int _idColor)
        {
            // The selected color id is narrowed to short to match panelLayerColor.Color, which is
            // later sent back as PARAM_LAYERCOLOR.
            panelLayerColor.Color = (short)_idColor;
        }
    }
}
