/*
 * Lets the user edit one section template that belongs to the app's shared document. It loads the
 * document's first template, or a new one if there are none, and shows two pager pages (name and
 * rotation, then the vertex list) beside a CAD view that redraws the template. Adding or editing a
 * vertex is handed to VertexActivity, and the result comes back through OnActivityResult. On Save,
 * SetData checks the name, copies the page fields into the template and makes it the document's
 * only template. The activity then returns the index and the old name to the caller. The nested
 * adapter creates the page fragments lazily and stores them on the activity, so SetData and the
 * result handlers depend on those fragments existing.
 */
using System;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Support.V4.View;
using Android.Support.V4.App;

using MIRITIA.Components.UI;

namespace XPAD.Roads
{
    [Activity(Label = "TemplateActivity")]
    public class TemplateActivity : BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// Intent extra keys. The index is read in OnCreate and sent back unchanged on save; the
        /// old name is sent back with it.
        /// </summary>
        public const string PARAM_TEMPLATE_INDEX = "_templateIndex";
        public const string PARAM_TEMPLATE_OLDNAME = "_oldName";

        /// <summary>
        /// Request codes passed to StartActivityForResult and matched in OnActivityResult, so a
        /// returned vertex is either stored at its index or appended.
        /// </summary>
        internal const int RequestEditVertex = 100;
        internal const int RequestAddVertex = 101;

        public Surveying.CommandLineInvoker m_doc = null;
        /// <summary>
        /// When the document already has templates, this is the same object as the document's first
        /// entry. Vertex changes made in OnActivityResult therefore reach the document at once, not
        /// only on save.
        /// </summary>
        public SectionTemplate m_template = null;

        /// <summary>
        /// Stays -1 when the caller supplied no index.
        /// </summary>
        private int m_templateIndex = -1;
        /// <summary>
        /// Captured in OnCreate before any edit, so it holds the name as it was when the activity
        /// opened.
        /// </summary>
        private string m_templateOldName = "";

        /// <summary>
        /// Null until TabPageAdapter.GetItem first asks for that page, and reused after that.
        /// </summary>
        internal Template_Page1Fragment Page1Fragment = null;
        internal Template_Page2Fragment Page2Fragment = null;

        private PanelLabelInput m_lblTableNames = null;

        /// <summary>
        /// Localized captions used by index: 0-2 are bar buttons, 3 is the table label, 4-7 are
        /// warnings, 8, 9 and 12 are used by page 1, and 11 is the title for a new template.
        /// </summary>
        internal string[] Strings = null;
        private string[] m_tabTitles = null;

        private const int BUTTON_UNDO = 0;
        private const int BUTTON_NEWVERTEX = 1;
        private const int BUTTON_SAVE = 2;

        /// <summary>
        /// Case labels in GetItem and the page to jump back to when validation fails in SetData.
        /// </summary>
        const short PAGE_MAIN = 0;
        const short PAGE_VERTEXES = 1;

        public MIRITIA.Cad.XCAD m_cad = null;

        /// <summary>
        /// This method creates the dialog page
        /// </summary>
        /// <param name="bundle"></param>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Create your application here
            // Set our view from the "main" layout resource
            this.SetContentView(Resource.Layout.activity_template);
            // Must run before the bar buttons and the title read Strings.
            this.Strings = MIRITIA.LanguageManager.LoadStrings("PageControlADT");
            // add menu to base bar
            BottomBar.AddButton(BottomBarButton.Cancel, Strings[0]);
            BottomBar.AddButton(BottomBarButton.Save, Strings[1]);
            BottomBar.AddButton(BottomBarButton.Add, Strings[2]);
            BottomBar.RegisterBarListener(this) ;
            // The Add button is hidden until the vertex page is selected.
            BottomBar.SetButtonVisibility(2, Android.Views.ViewStates.Invisible);
            // obtain template index from the calling activity
            m_templateIndex = this.Intent.GetIntExtra(PARAM_TEMPLATE_INDEX, -1);

            m_doc = MainActivity.AppActivity.Document ;            
            // If a template exists, the first one is edited; otherwise a new template gets the
            // creation title.
            if ((m_doc.m_templates != null) && (m_doc.m_templates.Count > 0)) {
                m_template = m_doc.m_templates[0]; // For look edition always edit the first template
                this.AppBar.Title = m_template.Name;
            }
            else { //CREATION MODE
                m_template = new SectionTemplate();
                this.AppBar.Title = Strings[11];
            }
            this.m_templateOldName = m_template.Name;
            m_lblTableNames = FindViewById<PanelLabelInput>(Resource.Id.lblTableNames);
            m_lblTableNames.Caption = Strings[3];
            //init Cad
            this.m_cad = FindViewById<MIRITIA.Cad.XCAD>(Resource.Id.xcad_template);
            this.m_cad.SetSymbolsPath(MainActivity.AppDataFolder + Surveying.CommandLineInvoker.DataFolder);
            // Each time the drawing regenerates, the handler draws the template with the currently
            // selected vertex.
            this.m_cad.OnRegenDrawing += new EventHandler(Cad_OnRegenDrawing);
            this.m_cad.DistanceUnits = MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit;
            // The constant comparisons are plain true/false settings: linetypes on, per-point
            // labels and symbols off.
            this.m_cad.CloseButton = (1 == 1);
            this.m_cad.UseUniqueColor = (1 != 1);
            this.m_cad.UseLinetypes = (1 == 1);
            this.m_cad.DisplayPointName = (0 != 0);
            this.m_cad.DisplayPointCode = (0 != 0);
            this.m_cad.DisplayPointElev = (0 != 0);
            this.m_cad.DisplayPointSymbol = (0 != 0);
            this.m_cad.DisplayPointDescription = (0 != 0);
            this.m_cad.LineWidthFactor = 0;
            this.m_cad.HQDrawing = (1 != 0);
            this.m_cad.ZoomAllRecalcExtView = (0 != 0);
            this.m_cad.ZoomAll(false);
            // Runs after m_cad is set up, because Template_Page1Fragment.OnCreateView calls
            // m_cad.ZoomAll.
            SetTabs();
        }

        protected override void OnDestroy()
        {
            // Disposes whichever page fragments the adapter created.
            base.OnDestroy();
            // Release resources when closing form
            if (null != this.Page1Fragment)
            {
                this.Page1Fragment.Dispose();
            }
            if (null != this.Page2Fragment)
            {
                this.Page2Fragment.Dispose();
            }
        }

        private void SetTabs()
        {
            // The adapter's Count is taken from this array's length, so adding a page needs a
            // title here and a case in GetItem.
            this.m_tabTitles = new string[] { "Preliminary", "Vertexes" };
            this.PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);
            this.PageControl = FindViewById<MIRITIA.Components.UI.AdvanceViewPager>(Resource.Id.adtpager_main);
            this.PageControl.Adapter = this.PageAdapter;
            ((MIRITIA.Components.UI.AdvanceViewPager)this.PageControl).PagerEnabled = (true);
            this.Indicator = FindViewById<MIRITIA.Components.UI.TabPageIndicator>(Resource.Id.titles);
            this.Indicator.SetViewPager(this.PageControl);
            ((MIRITIA.Components.UI.TabPageIndicator)this.Indicator).Visibility = (ViewStates.Gone);
            ((MIRITIA.Components.UI.TabPageIndicator)this.Indicator).SetOnPageChangeListener(this);
        }

        public void OnPageSelected(int iPage)
        {
            // Page 0 hides the Add button and page 1 shows it; any other index leaves it as it is.
            if (iPage == 0) {
                BottomBar.SetButtonVisibility(2, Android.Views.ViewStates.Invisible);
            }
            else if (iPage == 1) {
                BottomBar.SetButtonVisibility(2, Android.Views.ViewStates.Visible);
            }
        }

        public void OnPageScrolled(int p0, float p1, int p2) { }

        public void OnPageScrollStateChanged(int p0) { }

        /// <param name="requestCode"></param>
        /// <param name="resultCode"></param>
        /// <param name="data"></param>
        protected override void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The vertex is replaced only when the index is in range and the object arrived. For
            // example, index 3 with 3 vertexes is ignored.
            if (requestCode == RequestEditVertex)
            {
                if (resultCode == Result.Ok)
                {
                    int index = data.GetIntExtra(VertexActivity.PARAM_VERTEX_INDEX, -1);
                    TemplateVertex v = data.GetSerializableExtra(VertexActivity.PARAM_VERTEX_OBJ) as TemplateVertex;
                    if (index >= 0)
                    {
                        if ((index < m_template.Vertexes.Count) && (null != v))
                        {
                            m_template.Vertexes[index] = v;
                            this.Page2Fragment.adapter.SetSelection(index, 0 != 0);
                            MIRITIA.Components.UI.Utils.EnsureVisible(this.Page2Fragment.vertexList, index);
                            // ZoomAll(true) here triggers a redraw, which goes through
                            // Cad_OnRegenDrawing.
                            this.Page2Fragment.activity.m_cad.ZoomAll(1 != 0);  //If vertex is updated, red-raw vertexes.
                            this.Page2Fragment.adapter.NotifyDataSetChanged() ;           
                        }
                    }
                }
            }
            else if (requestCode == RequestAddVertex)
            {
                if (resultCode == Result.Ok)
                {
                    TemplateVertex v = (TemplateVertex)data.GetSerializableExtra(VertexActivity.PARAM_VERTEX_OBJ);
                    if (v != null) 
                    {
                        // The adapter is notified before the selection is set, so the new last row
                        // exists. For example, with 4 vertexes the new one is selected at index 4.
                        m_template.Vertexes.Add(v);
                        this.Page2Fragment.adapter.NotifyDataSetChanged();
                        this.Page2Fragment.adapter.SetSelection(m_template.Vertexes.Count - 1, 1 == 1);
                        MIRITIA.Components.UI.Utils.EnsureVisible(this.Page2Fragment.vertexList, m_template.Vertexes.Count - 1);
                        this.m_cad.ZoomAll(1 == 1);
                        // Refreshes the page's empty state now that the list has at least one
                        // vertex.
                        this.Page2Fragment.UpdateEmptyState();
                    }
                }
            }
        }

        /// <summary>
        /// Handles the clicks on the bottom bar buttons
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="position"></param>
        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            { 
                // Only the bottom bar is handled, using the positions set up in OnCreate.
                if (sender == BottomBar)
                {
                    Android.Content.Intent i;
                    switch (position)
                        {
                        case 0: //Undo
                            // Cancel skips SetData, so the name and rotation fields are not copied
                            // into the template.
                            this.SetResult(Result.Canceled);
                            this.Finish();
                            break;
                        // Bar position 2 is the add button; see the order in OnCreate.
                        case 2: //new vertex
                                // intent for edit vertexes
                            Android.Content.Intent intentVertex = new Android.Content.Intent(this, typeof(VertexActivity));
                            this.StartActivityForResult(intentVertex, RequestAddVertex);
                            break;
                        // Bar position 1 is the save button.
                        case 1: //Save
                            // If validation fails, the activity stays open on the page SetData
                            // switched to.
                            if (SetData())
                            {
                                i = new Android.Content.Intent();
                                Android.Content.Intent ret = i.PutExtra(PARAM_TEMPLATE_INDEX, m_templateIndex);
                                Android.Content.Intent ret2 = i.PutExtra(PARAM_TEMPLATE_OLDNAME, this.m_templateOldName);
                                this.SetResult(Result.Ok, i);
                                this.Finish();
                            }
                            break;
                    }
                   
                }
            }
        }

        /// <summary>
        /// Returns false after showing a warning, switching to the main page and focusing the name
        /// field. This happens when creating a template whose name already has a file, or when the
        /// name is empty. Otherwise it stores the name and the rotation (narrowed to float) and
        /// replaces the document's template list with this one template.
        /// </summary>
        public bool SetData()
        {
            bool ret = true;
            // The path is AppDataFolder combined with FOLDER_TEMPLATES + typed name +
            // EXT_TEMPLATES. An existing file blocks the save only when the document has no
            // templates, that is, in creation mode.
            if (System.IO.File.Exists(System.IO.Path.Combine(MainActivity.AppDataFolder, SectionTemplates.FOLDER_TEMPLATES + this.Page1Fragment.m_edtName.EditComponent.Text + SectionTemplates.EXT_TEMPLATES)))
            {
                if (m_doc.m_templates.Count == 0)
                {
                    ret = false;
                    MIRITIA.Messages.MessageWarningOK(this, Strings[4], Strings[5]);
                    ((MIRITIA.Components.UI.TabPageIndicator)this.Indicator).CurrentPage = PAGE_MAIN;
                    this.Page1Fragment.m_edtName.EditComponent.RequestFocus();
                    return ret;
                }
            }
            if (this.Page1Fragment.m_edtName.EditComponent.Text == "")
            {
                ret = false;
                MIRITIA.Messages.MessageWarningOK(this, Strings[6], Strings[7]);
                ((MIRITIA.Components.UI.TabPageIndicator)this.Indicator).CurrentPage = PAGE_MAIN;
                this.Page1Fragment.m_edtName.EditComponent.RequestFocus();
            }
            else
            {               
                m_template.Name = this.Page1Fragment.m_edtName.EditComponent.Text;
                m_template.OffsetRotation = (float)this.Page1Fragment.m_edtRot.EditComponent.Value;
                if (m_doc.m_templates == null)
                {
                    m_doc.m_templates = new System.Collections.Generic.List<SectionTemplate>();
                }
                // Clearing before adding leaves exactly one entry, even when m_template is already
                // in the list.
                m_doc.m_templates.Clear(); // For look edition always keep only the first template
                m_doc.m_templates.Add(m_template);
            }
            return ret;
        }

        /// <summary>
        /// Picks the selected vertex only when it is within range, and otherwise passes null. This
        /// reads Page2Fragment whenever vertexes exist.
        /// </summary>
        private void Cad_OnRegenDrawing(object sender, System.EventArgs e)
        {
            TemplateVertex vertex = null ;
            if (m_template.Vertexes.Count > 0)
            {
                int indexSelected = this.Page2Fragment.adapter.GetFirstSelected();
                if (indexSelected >= 0)
                {
                    if (indexSelected < m_template.Vertexes.Count )
                    {
                        vertex = m_template.Vertexes[indexSelected];
                    }
                }
            }
            m_template.Draw(m_doc, this.m_cad, MIRITIA.Cad.DrawingMode.cdmNormal, vertex, 0);
        }




        public class TabPageAdapter : FragmentPagerAdapter, MIRITIA.Components.UI.TitleProvider
        {
            private TemplateActivity m_activity;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, TemplateActivity activity) : base(fm) { m_activity = activity; }

            /// <summary>
            /// Creates each page fragment the first time it is requested and stores it on the
            /// activity, so later calls and SetData see the same instance. Any other position gets
            /// an empty fragment.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment fragment = null;
                switch (position)
                {
                    case PAGE_MAIN:
                        if (null == m_activity.Page1Fragment) {
                            m_activity.Page1Fragment = new Template_Page1Fragment(m_activity);
                        }
                        fragment = m_activity.Page1Fragment;
                        break;
                    case PAGE_VERTEXES:
                        if (null == m_activity.Page2Fragment) {
                            m_activity.Page2Fragment = new Template_Page2Fragment(m_activity) ;
                        }                     
                        fragment = m_activity.Page2Fragment;
                        break;
                    
                    default:
                        fragment = new Android.Support.V4.App.Fragment();  // Return a fragment for default value
                        break;
                }

                return fragment;

            }

            public override int Count 
            { 
                get { return m_activity.m_tabTitles.Length; }
            }

            /// <summary>
            /// The modulo keeps the index in range. For example, position 3 with 2 titles gives
            /// "VERTEXES".
            /// </summary>
            public string GetTitle(int position) { return m_activity.m_tabTitles[position % m_activity.m_tabTitles.Length].ToUpper(); }

            public bool IsVisible(int position) 
            { 
                // Every page is reported as visible.
                return true; 
            }
        }
    }
}
