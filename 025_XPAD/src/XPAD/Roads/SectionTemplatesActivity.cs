/*
 * Lets the user browse stored road section templates and preview the highlighted one in a CAD
 * view. Depending on the mode, it either picks one template for the caller or lets the user add,
 * edit and delete them. OnCreate loads the templates into sectionList, binds them to a
 * TemplateListAdapter and wires the CAD view, whose OnRegenDrawing handler draws whichever row the
 * adapter reports as selected. Adding and editing go through TemplateActivity: the template
 * travels in and out through the shared Doc.TempSectionTemplates list, and OnActivityResult, keyed
 * by request code, writes the result into sectionList and saves it. Deleting goes through a row
 * popup and a yes/no dialog, with the row index carried in the popup's Tag between the two steps.
 */
using System;
using System.Collections.Generic;

using D = Android.OS;
using L = Android.App;
using P = Android.Widget;
using V = Android.Graphics;
using H = MIRITIA.Cad;
using MIRITIA.Components.UI;
using Android.Views;
using Surveying;

namespace XPAD.Roads
{
    using A = Android; // inside the namespace: the global namespace also holds a namespace A (CryptoLicensing)
    /// <summary>
    /// Runs in one of two modes chosen by the PARAM_IS_ADDEDIT extra: in pick mode it returns a
    /// template name to the caller, and in manage mode rows can be added, edited and deleted.
    /// </summary>
    [A.App.Activity(Label = "SectionTemplatesActivity")]
    public class SectionTemplatesActivity : MIRITIA.Components.UI.BaseActivity,ToolBar.IOnBarListener,MIRITIA.Components.UI.PopupWindows.IActionItemClickListener,
                                            MIRITIA.Components.UI.PopupWindows.IPopupDismissListener
    {
        private const short cNewTemplate = 0;
        private const short cEditTemplate = 1;

        /// <summary>
        /// Request codes for TemplateActivity; OnActivityResult uses them to tell an added template
        /// from an edited one.
        /// </summary>
        private const short cTemplateCreateAddList = 0;
        private const short cTemplateCreateEditTemplate = 1;

        /// <summary>
        /// One key serves both ways: it receives the name to preselect and returns the chosen name,
        /// which is an empty string when the caption is tapped.
        /// </summary>
        public const string PARAM_TEMPLATE_NAME = "_templateName";
        public const string PARAM_IS_ADDEDIT = "_isAddEdit";
        private const int MSG_REPLACE_TEMPLATE_CONFIRM = 1;
        private const int MSG_DELETE_TEMPLATE_CONFIRM = 2;

        private CommandLineInvoker Doc;
        public string TemplateName;

        private string[] msg;
        /// <summary>
        /// Last row tapped in manage mode; a second tap on the same row opens the edit/delete
        /// popup. It starts at 0, so a first tap on row 0 opens the popup at once.
        /// </summary>
        private int prev_Position;

        private bool isAddEdit;

        /// <summary>
        /// In-memory copy of the stored templates whose indices are the adapter's row positions, so
        /// each add, replace or remove is paired with a save or delete through SectionTemplates and
        /// a NotifyDataSetChanged.
        /// </summary>
        private List<SectionTemplate> sectionList;

        H.XCAD xCAD;

        private P.TextView caption;

        public A.Views.View view;
        internal P.ListView templateList;

        private P.LinearLayout middlePanel;

        private TemplateListAdapter adapter;
        private SectionTemplates sectionTemplatesManager;

        private PanelLabelInput panelName;

        /// <summary>
        /// Its Tag holds the row index from ShowPopup through the menu click to the delete
        /// confirmation.
        /// </summary>
        internal PopupMenu contextMenu;

        public SectionTemplatesActivity() : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(D.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.SectionTemplates);
            msg = MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(38416));
            Doc = MainActivity.AppActivity.Document;

            TemplateName = Intent.GetStringExtra(PARAM_TEMPLATE_NAME);
            // The default compares two zero constants, so it is true: a caller that omits the
            // extra gets pick mode.
            isAddEdit = Intent.GetBooleanExtra(PARAM_IS_ADDEDIT, cTemplateCreateAddList == cNewTemplate);

            // Insert Buttons
            BottomBar.AddButton(BottomBarButton.OK, Resource.Drawable.accept);
            BottomBar.AddButton(BottomBarButton.Add, Resource.Drawable.add);

            // The third bar button depends on the mode: Edit in pick mode, Delete in manage mode.
            // OK and Add are always at positions 0 and 1.
            if (isAddEdit)
            {
              BottomBar.AddButton(BottomBarButton.Edit, Resource.Drawable.edit);
            }
            else
            {
              BottomBar.AddButton(BottomBarButton.Delete, Resource.Drawable.delete);
            }
            
            BottomBar.RegisterBarListener(this);

            AppBar.Title = msg[11];

            caption = (P.TextView)FindViewById(Resource.Id.TemplateTitle);
            // Tapping the caption unchecks every row, then finishes with Ok and an empty
            // PARAM_TEMPLATE_NAME.
            caption.Click += delegate 
            {                
                int i = 0;
                while (i < adapter.Count)
                {
                    adapter.SetItemChecked(i, false);
                    i += 1;
                }

                caption.RequestFocus();

                var returnIntent = new A.Content.Intent();
                returnIntent.PutExtra(PARAM_TEMPLATE_NAME, "");
                
                SetResult(A.App.Result.Ok, returnIntent);
                Finish();
            };

            // In portrait, the caption and the middle panel swap by mode: the caption shows in
            // manage mode, the panel in pick mode. In landscape, only the caption is toggled, and
            // it shows in pick mode.
            if (!MIRITIA.Core.Utils.IsLandscape(this))
            {
                middlePanel = (P.LinearLayout)FindViewById(Resource.Id.MiddlePanel);
                if (!isAddEdit)
                {
                    caption.Visibility = ViewStates.Visible;
                    middlePanel.Visibility = ViewStates.Gone;
                }
                else
                {
                    caption.Visibility = ViewStates.Gone;
                    middlePanel.Visibility = ViewStates.Visible;
                }
            }
            else
            {

                if (!isAddEdit)
                {
                    caption.Visibility = ViewStates.Gone;
                }
                else
                {                    
                    caption.Visibility = ViewStates.Visible;
                }
            }

            sectionList = new List<SectionTemplate>();
            sectionTemplatesManager = new SectionTemplates();
            // The adapter receives this same list object, so later changes to sectionList appear
            // once NotifyDataSetChanged is called.
            sectionList = sectionTemplatesManager.LoadTemplates();

            // Any exception in this setup is caught and ignored, and the remaining steps of the
            // block do not run.
            try
            {
                templateList = (P.ListView)FindViewById(Resource.Id.SectionTemplateList);
                adapter = new TemplateListAdapter(this, this, Resource.Layout.SectionTemplatesRow, sectionList,isAddEdit);
                templateList.Adapter = adapter;
                templateList.ItemClick += LvwPoints_ItemClick;

                panelName = this.FindViewById<PanelLabelInput>(Resource.Id.PanelName);
                panelName.Caption = msg[66];

                xCAD = this.FindViewById<H.XCAD>(Resource.Id.myCAD);
                xCAD.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
                // drawTemplate paints the selected template each time the CAD view raises
                // OnRegenDrawing.
                xCAD.OnRegenDrawing += new EventHandler(drawTemplate);
                xCAD.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;

                // Display options come from stored integers. Each flag is on when its value is
                // nonzero, while LineWidthFactor takes the integer itself.
                xCAD.CloseButton = ResourceIds.GetInt(38512) != 0;
                xCAD.UseUniqueColor = ResourceIds.GetInt(38516) != 0;
                xCAD.UseLinetypes = ResourceIds.GetInt(38520) != 0;
                xCAD.DisplayPointName = ResourceIds.GetInt(38524) != 0;
                xCAD.DisplayPointCode = ResourceIds.GetInt(38528) != 0;
                xCAD.DisplayPointElev = ResourceIds.GetInt(38532) != 0;
                xCAD.DisplayPointSymbol = ResourceIds.GetInt(38536) != 0;
                xCAD.DisplayPointDescription = ResourceIds.GetInt(38540) != 0;
                xCAD.LineWidthFactor = ResourceIds.GetInt(38544);
                xCAD.HQDrawing = ResourceIds.GetInt(38548) != 0;
                xCAD.ZoomAllRecalcExtView = ResourceIds.GetInt(38552) != 0;

                // The CAD view calls GetLinetype to get dash metrics by linetype index.
                xCAD.OnGetLinetype += GetLinetype;

                // Pick mode checks every row whose name equals TemplateName; when nothing matches,
                // no row is checked here.
                if (isAddEdit)
                {
                    for (int i = 0; i < sectionList.Count; i += 1)
                    {
                        if (sectionList[i].Name == TemplateName)
                        {
                            adapter.SetItemChecked(i, true);
                        }
                    }
                }
                else
                {
                    // Manage mode starts with row 0 unchecked.
                    adapter.SetItemChecked(0, false);
                }

                // Refits the CAD view; the same call follows each later change of selection or
                // list contents.
                xCAD.ZoomAll(true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Looks up the document linetype at index and returns its Metrics array through the ref
        /// parameter. When that slot is null, it returns false and leaves linetype untouched.
        /// </summary>
        private bool GetLinetype(short index, ref float[] linetype)
        {
            LayerInfo pLinetype = Doc.Linetypes[index];

            if (pLinetype != null)
            {
                linetype = pLinetype.Metrics;

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// position is the bar button's index in the order the buttons were added: 0 is OK and 1 is
        /// Add.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case 0:
                        {
                            // OK finishes with Ok and no data, unlike the caption tap and the pick
                            // branch, which both return a name.
                            SetResult(A.App.Result.Ok);
                            Finish();

                            break;
                        }
                    case 1:
                        {
                            // In pick mode, button 1 returns the highlighted template name with
                            // Result.FirstUser, a result code distinct from the plain Ok of the OK
                            // button.
                            if (isAddEdit)
                            {
                                var returnIntent = new A.Content.Intent();
                                // The active position (0 when no row is highlighted) gives the name;
                                // an empty list gives an empty name, as when nothing is chosen.
                                returnIntent.PutExtra(PARAM_TEMPLATE_NAME, adapter.GetSelectedPosition() < sectionList.Count ? sectionList[adapter.GetSelectedPosition()].Name : "");

                                SetResult(A.App.Result.FirstUser, returnIntent);
                                Finish();
                            }
                            else
                            {
                                AddSectionTemplate();
                            }
                            break;
                        }
                }
            }
        }

        protected override void OnActivityResult(int requestCode, L.Result resultCode, A.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // An add is kept only for an Ok result with at least one template in the exchange
            // list. The first template is appended, saved under its own name, then checked and
            // scrolled into view as the new last row; with 4 templates, for example, it lands at
            // index 4.
            if (requestCode == cTemplateCreateAddList)
            {
                if (Doc.TempSectionTemplates != null)
                {
                    if ((L.Result.Ok == resultCode) && (0 < Doc.TempSectionTemplates.Count))
                    {                        
                        sectionList.Add(Doc.TempSectionTemplates[0]);
                        sectionTemplatesManager.SaveTemplate(Doc.TempSectionTemplates[0].Name, sectionList[sectionList.Count - 1]);

                        adapter.NotifyDataSetChanged();

                        int last_ID = sectionList.Count - 1;
                        adapter.SetItemChecked(last_ID, true);                        
                        MIRITIA.Components.UI.Utils.EnsureVisible(this.templateList, last_ID);
                        xCAD.ZoomAll(true);
                    }

                    // The exchange list is emptied whatever the result, so a cancelled add leaves
                    // nothing behind for the next request.
                    Doc.TempSectionTemplates.Clear();
                }
            }
            else
            {
                if (requestCode == cTemplateCreateEditTemplate)
                {
                    if (Doc.TempSectionTemplates != null)
                    {
                        if ((L.Result.Ok == resultCode) && (0 < Doc.TempSectionTemplates.Count))
                        {
                            // TemplateActivity returns the row index it was given. A missing extra
                            // yields -1, and then nothing is replaced.
                            var position = data.GetIntExtra(TemplateActivity.PARAM_TEMPLATE_INDEX,-1);

                            if(position >= 0)
                            {
                                var oldtemplateName = data.GetStringExtra(TemplateActivity.PARAM_TEMPLATE_OLDNAME);

                                // The stored copy under the old name is deleted before
                                // SaveTemplate writes the template under its current name, so a
                                // renamed template is not left saved under both names.
                                if (oldtemplateName.Length > 0)
                                {
                                    sectionTemplatesManager.DeleteTemplate(oldtemplateName);
                                }

                                var newtemplate = Doc.TempSectionTemplates[0];
                                // The edited template replaces its row in place, so the row keeps
                                // its position in the list.
                                sectionList[position] = newtemplate;
                                sectionTemplatesManager.SaveTemplate(newtemplate.Name, newtemplate);

                                adapter.SetItemChecked(position, true);
                                MIRITIA.Components.UI.Utils.EnsureVisible(this.templateList, position);

                                xCAD.ZoomAll(true);

                                adapter.NotifyDataSetChanged();
                            }
                        }

                        // As in the add branch, the exchange list is emptied whatever the result.
                        Doc.TempSectionTemplates.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// In manage mode, a first tap on a row only selects it, and a second consecutive tap on
        /// the same row opens the popup. For example, tapping row 2 twice opens the menu, but
        /// tapping 2, 3, 2 does not. Every tap checks the row and refits the CAD view.
        /// </summary>
        private void LvwPoints_ItemClick(object sender, P.AdapterView.ItemClickEventArgs e)
        {
            if (!isAddEdit)
            {
                if (prev_Position == e.Position)
                {
                    ShowPopup(e.View, e.Position);
                }
                else
                {
                    prev_Position = e.Position;
                }
            }

            adapter.SetItemChecked(e.Position, true);
            xCAD.ZoomAll(true);
        }

        /// <summary>
        /// Builds an Edit (id 0) and Delete (id 1) popup anchored to the tapped row's view and
        /// stores the row index in Tag; errors while building or showing it are ignored.
        /// </summary>
        private void ShowPopup(object sender, int pos)
        {
            try
            {
                contextMenu = new PopupMenu(this,PopupMenu.PopupAnchor.Right);
                contextMenu.AddPopupItem(new PopupItem(0,msg[69],Resources.GetDrawable(Resource.Drawable.edit)));
                contextMenu.AddPopupItem(new PopupItem(1,msg[70],Resources.GetDrawable(Resource.Drawable.delete)));

                contextMenu.SetOnActionItemClickListener(this);
                contextMenu.SetOnDismissListener(this);
                contextMenu.Tag = pos;
                contextMenu.Show((A.Views.View)sender);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Refreshes the list rows from the current contents of sectionList.
        /// </summary>
        public void UpdateList()
        {
            adapter.NotifyDataSetChanged();
        }

        public void OnPopupDismiss()
        {
        }

        //---------------------------------------------------------------------------
        //  OnPopUpMenuItemClick Event
        //---------------------------------------------------------------------------
        public void OnPopUpMenuItemClick(MIRITIA.Components.UI.PopupWindows source, int pos, int actionId)
        {
            // actionId is the PopupItem id set in ShowPopup. The row index comes from
            // contextMenu.Tag, not from pos.
            switch (actionId)
            {
                case 0:  // Edit
                    int position = (int)contextMenu.Tag;
                    var currTemplate = sectionList[position];
                    EditSectionTemplateClick(position,currTemplate);
                    break;

                case 1:  // Delete
                    var p = (int)contextMenu.Tag;
                    DeleteSectionTemplate(p);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A position outside sectionList does nothing. Otherwise it asks for confirmation with a
        /// message that ends in the quoted template name followed by a question mark; the deletion
        /// itself happens in OnDeleteTemplateConfirmClick.
        /// </summary>
        private void DeleteSectionTemplate(int pos)
        {
            if (pos >= 0)
            {
                if (pos < sectionList.Count)
                {
                    var data = sectionList[pos];
                    var msgStrings = new string[5];
                    msgStrings[0] = msg[71];
                    msgStrings[1] = MIRITIA.Core.Common.CRCR;
                    msgStrings[2] = "'";
                    msgStrings[3] = data.Name;
                    msgStrings[4] = "'?";

                    MIRITIA.Messages.MessageWarningYesNo(this, msg[1], String.Concat(msgStrings), new MIRITIA.Messages.MessageProc(OnDeleteTemplateConfirmClick));
                }
            }
        }

        private void OnDeleteTemplateConfirmClick(MIRITIA.Messages.DialogButton buttonClicked)
        {
            if (buttonClicked == MIRITIA.Messages.DialogButton.Yes)
            {
                // The row is read again from contextMenu.Tag, so the Tag must still hold the index
                // the dialog was opened for.
                var i = (int)contextMenu.Tag;

                if (i >= 0)
                {
                    if (i < sectionList.Count)
                    {
                        var data = sectionList[i];

                        // The stored copy is removed through a new SectionTemplates instance
                        // before the row is removed from sectionList.
                        var templatesloader = new SectionTemplates();
                        templatesloader.DeleteTemplate(data.Name);

                        bool eliminado = sectionList.Remove(data);

                        // When the removed row was the last one, the index steps back to the new
                        // last row: with 3 rows, deleting index 2 leaves 2 rows and i becomes 1.
                        // Deleting the only row gives -1.
                        if (i == sectionList.Count) i -= 1;

                        adapter.SetItemChecked(i, false);
                        // Tag follows the adjusted index, so a later popup action starts from the
                        // row now at that place.
                        contextMenu.Tag = i;
                        xCAD.ZoomAll(true);

                        adapter.NotifyDataSetChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Hands the template to TemplateActivity as the only entry of the shared exchange list,
        /// and passes its row index as an extra so the result is written back to the same row.
        /// </summary>
        private void EditSectionTemplateClick(int pos, SectionTemplate template)
        {
            if (Doc.TempSectionTemplates == null)
            {
                Doc.TempSectionTemplates = new List<SectionTemplate>();
            }

            Doc.TempSectionTemplates.Clear();
            Doc.TempSectionTemplates.Add(template);

            var intent = new A.Content.Intent(this, typeof(TemplateActivity));
            intent.PutExtra(TemplateActivity.PARAM_TEMPLATE_INDEX, pos);

            this.StartActivityForResult(intent, cTemplateCreateEditTemplate);
        }

        /// <summary>
        /// Starts TemplateActivity with an empty exchange list; OnActivityResult takes the new
        /// template from index 0.
        /// </summary>
        private void AddSectionTemplate()
        {
            if (Doc.TempSectionTemplates == null)
            {
                Doc.TempSectionTemplates = new List<SectionTemplate>();
            }

            Doc.TempSectionTemplates.Clear();

            var intent = new A.Content.Intent(this, typeof(TemplateActivity));
            StartActivityForResult(intent, cTemplateCreateAddList);

        }


        /// <summary>
        /// Draws only the adapter's selected row, and only when the list is non-empty and that
        /// position lies inside it. It draws in normal mode, with white passed as the color
        /// argument.
        /// </summary>
        private void drawTemplate(object sender, EventArgs e)
        {
            if (this.sectionList.Count > 0)
            {

                SectionTemplate template = null;

                int i = adapter.GetSelectedPosition();

                if (i >= 0)
                {
                    if (i < sectionList.Count)
                    {
                        template = sectionList[i];
                    }

                }

                if (template != null)
                {
                    template.Draw(Doc, xCAD, MIRITIA.Cad.DrawingMode.cdmNormal, null, V.Color.White.ToArgb());
                }
            }
        }
    }
}
