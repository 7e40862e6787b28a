/*
 * Runs the tabbed form for creating or editing one survey point (a TTopoPoint) with a name, code,
 * planar coordinates and geodetic latitude, longitude and height. OnCreate reads the launch flags
 * and prepares CurrentPoint. A new point gets the next name, and an existing one is taken from the
 * survey's temporary point list. OnCreate also wires a PanelSketch to callbacks in this class, and
 * InitBaseForm then builds the bottom bar, tab titles and pager. TabPageAdapter creates the page
 * fragments on demand and stores them in this activity's fields, and SaveForm later reads those
 * fields to fill CurrentPoint. On save, the point is staged alone in the temporary point list and
 * the caller gets a FirstUser result; child dialogs report back through OnActivityResult.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.Survey
{
    /// <summary>
    /// The activity is both the bottom bar's listener, registered in InitBaseForm, and the
    /// page-change listener set on the tab indicator. Button clicks arrive in OnBarItemClicked and
    /// tab switches in OnPageSelected.
    /// </summary>
    [Activity(Label = "dlgTopoPoint")]
    public class TopoPointActivity : BaseTabFormActivity, ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// Bottom-bar positions compared with the position argument in OnBarItemClicked. Only EXIT,
        /// M1POINT and SAVE have cases there, so a click at any other position does nothing.
        /// </summary>
        private const short POPUPMENU_TOOLBAR_EXIT = 0;
        private const short POPUPMENU_TOOLBAR_M1POINT = 1;
        private const short POPUPMENU_TOOLBAR_SAVE = 2;
        private const short POPUPMENU_TOOLBAR_INSERT = 3;
        private const short POPUPMENU_TOOLBAR_AUTOMEASURING = 4;
        private const short SELECTINPUTMODE = 0;
        private const short ECEF = 1;
        private const short ALRINOR = 2;
        private const short SELECTINPUTMODE_M1POINT = 0;
        private const short ECEF_M1POINT = 1;
        private const short ALRINOR_M1POINT = 2;
        private const short AUTOMEASURING_M1POINT = 4;
        internal const short ResultSketch = 1;
        internal const short ResultMeasure = 2;
        internal const short ResultEcef = 3;
        public const string PARAM_TOPOPOINT_NEW = "_new";
        public const string PARAM_TOPOPOINT_INDEX = "_index";
        public const string PARAM_TOPOPOINT_ISDATUM = "_isdatum";
        public const string PARAM_TOPOPOINT_VIEW_AUTOMEASURINGDATA = "_isautomeasuring";
        /// <summary>
        /// Request code that, together with a FirstUser result, makes OnActivityResult call
        /// Page3Fragment.FillData.
        /// </summary>
        internal short PageRequestCode;
        /// <summary>
        /// Tab titles built in BuildMainPopup. Their length is the adapter's page count and the
        /// pager's off-screen limit, and GetTitle indexes into them.
        /// </summary>
        private string[] PAGE_TITLES;
        /// <summary>
        /// Page fragments created on demand by TabPageAdapter.GetItem and read by SaveForm,
        /// GetPointData, M1Point, OnPause and OnDestroy. A fragment stays null until its page is
        /// requested, which is why several callers test for null first.
        /// </summary>
        internal TopoPoint_Page1Fragment Page1Fragment;
        internal TopoPoint_Page2Fragment Page2Fragment;
        internal TopoPoint_Page3Fragment Page3Fragment;
        internal TopoPoint_PageAverageFragment PageAverageFragment;
        internal TopoPoint_PageAutomeasuring PageAutomeasuringFragment;
        /// <summary>
        /// IsNew chooses between building a fresh point and loading the staged one. IsDatum selects
        /// the naming list, the layer and the tab set, and also disables SetBottomButtonsVisible.
        /// </summary>
        internal bool IsNew;
        /// <summary>
        /// Index supplied by the caller; on save it is returned unchanged in the result intent.
        /// </summary>
        internal int PointIndex;
        internal bool IsDatum;
        /// <summary>
        /// Selects the auto-measuring tab titles in BuildMainPopup and the auto-measuring position
        /// remapping in TabPageAdapter.GetItem.
        /// </summary>
        internal bool IsAutoMeasuring;
        /// <summary>
        /// The point being edited. SaveForm writes every form value into it before it is staged for
        /// the caller.
        /// </summary>
        internal TTopoPoint CurrentPoint;
        /// <summary>
        /// Document owned by the main activity. It supplies the survey lists, layer configuration,
        /// coordinate options, save permission and GPS localization.
        /// </summary>
        internal CommandLineInvoker Document;
        /// <summary>
        /// Sketch panel whose data, keyboard and coordinate-name callbacks are served by this
        /// activity. SaveForm saves it with the point's previous and new names.
        /// </summary>
        internal MIRITIA.Components.UI.PanelSketch Sketch;
        /// <summary>
        /// A single text editor shared with the keyboard dialog. ShowKeyboard creates or empties
        /// it, and OnActivityResult copies its text into the sketch.
        /// </summary>
        private TextEdit mKeyboard;
        /// <summary>
        /// Style choices waiting to be applied. When SymbolPending is true at save time, SaveForm
        /// copies LayerIndex, PointStyle, PointSymbol and SymbolSize into CurrentPoint, then
        /// reassigns SymbolPending from ResourceIds.
        /// </summary>
        internal bool SymbolPending;
        internal int LayerIndex;
        internal short PointStyle;
        internal short PointSymbol;
        internal float SymbolSize;
        /// <summary>
        /// Localized strings loaded in OnCreate. Titles, tab names and warnings index into this
        /// array with ResourceIds values.
        /// </summary>
        internal string[] Strings;

        /// <summary>
        /// Strings and Document must be set first, because the point's name and layer come from
        /// Document and the titles come from Strings. InitBaseForm runs last because it reads
        /// CurrentPoint, IsDatum and IsAutoMeasuring.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Strings = LanguageManager.LoadStrings(ResourceIds.GetInt(268877));
            SetContentView(ResourceIds.GetInt(268881));
            Document = MainActivity.AppActivity.Document;
            IsNew = Intent.GetBooleanExtra(StringTable.GetString2(25646), ResourceIds.GetInt(268885) != 0);
            PointIndex = Intent.GetIntExtra(StringTable.GetString2(14007), ResourceIds.GetInt(268889));
            IsDatum = Intent.GetBooleanExtra(StringTable.GetString2(26604), ResourceIds.GetInt(268893) != 0);
            IsAutoMeasuring = Intent.GetBooleanExtra(StringTable.GetString2(60630), ResourceIds.GetInt(268897) != 0);
            SymbolPending = ResourceIds.GetInt(268901) != 0;
            LayerIndex = ResourceIds.GetInt(268905);
            PointSymbol = (short) ResourceIds.GetInt(268909);
            // PointStyle starts from the layer default colour. The other pending-style defaults
            // come from ResourceIds.
            PointStyle = EntityLayer.DefaultColor;
            SymbolSize = ResourceIds.GetSingle(268913);
            if (IsNew)
            {
                CurrentPoint = new TTopoPoint();
                // A new datum point takes its name from a separate name list and goes on the datum
                // layer. Any other new point uses the regular next name and the points layer.
                if (IsDatum)
                {
                    CurrentPoint.PointName = Document.NextPointNameFromList7();
                    CurrentPoint.PointType = (TPointType) ResourceIds.GetInt(268917);
                    CurrentPoint.LayerIndex = Document.CadConfig.LayerDatumPoints;
                }
                else
                {
                    CurrentPoint.PointName = Document.NextPointName();
                    CurrentPoint.PointType = (TPointType) ResourceIds.GetInt(268921);
                    CurrentPoint.LayerIndex = Document.CadConfig.LayerPoints;
                }
            }
            else
            {
                // For an existing point, the caller stages it in the survey's temporary point
                // list. It is read out and the list is cleared, so the list stays empty until
                // SaveForm stages the edited point again.
                CurrentPoint = Document.Survey.GetTmpTopoPointObj(ResourceIds.GetInt(268925));
                Document.Survey.ClearTmpTopoPointList();
            }
            // The sketch handlers read Page1Fragment and Page2Fragment, which may not exist yet
            // when a callback fires. GetPointData returns null in that case.
            Sketch = new PanelSketch((Context) this);
            Sketch.OnGetPointData += GetPointData;
            Sketch.OnGetTextKeyboard += ShowKeyboard;
            Sketch.OnGetCoordsName += GetCoordsName;
            Sketch.CreateSketchWithFooter = MainActivity.AppActivity.AppSettings.CreateSketchWithFooter;

            InitBaseForm();
        }

        /// <summary>
        /// Releases the sketch, every page fragment that was created, and the keyboard editor.
        /// mKeyboard is set to null after disposal.
        /// </summary>
        protected override void OnDestroy()
        {
            if (Sketch != null)
                Sketch.Dispose();

            base.OnDestroy();

            if (Page1Fragment != null) Page1Fragment.Dispose();
            if (Page2Fragment != null) Page2Fragment.Dispose();
            if (Page3Fragment != null) Page3Fragment.Dispose();
            if (PageAverageFragment != null) PageAverageFragment.Dispose();
            if (PageAutomeasuringFragment != null) PageAutomeasuringFragment.Dispose();

            if (mKeyboard != null)
            {
                mKeyboard.Dispose();
                mKeyboard = null;
            }
        }

        /// <summary>
        /// A new point gets a plain title. An edited point's title is a string followed by the
        /// point name placed between two StringTable pieces. Button visibility follows the
        /// document's AllowSavePoints permission, and the pages are built last.
        /// </summary>
        private void InitBaseForm()
        {                 
            if (IsNew)
            {
                AppBar.Title = Strings[ResourceIds.GetInt(268929)];                
            } else
            {
                AppBar.Title = Strings[ResourceIds.GetInt(268933)] + StringTable.GetString2(10301) + CurrentPoint.PointName + StringTable.GetString2(9393);
            }
            BottomBar.AddButton((BottomBarButton) ResourceIds.GetInt(268937));
            BottomBar.AddButton((BottomBarButton) ResourceIds.GetInt(268941));
            BottomBar.AddButton((BottomBarButton) ResourceIds.GetInt(268945));
            BottomBar.RegisterBarListener(this);
            SetBottomButtonsVisible(Document.LineStore.Permissions.AllowSavePoints);
            BuildMainPopup();
        }

        /// <summary>
        /// One titles array is chosen. A non-datum point whose PointType equals a ResourceIds value
        /// gets one set, an auto-measuring form gets a second, and every other form gets a third.
        /// The first two branches fill four entries and the last fills three.
        /// TabPageAdapter.GetItem remaps tab positions using IsAutoMeasuring, IsDatum and the same
        /// PointType test, so a change to these branches needs a matching change there.
        /// </summary>
        private void BuildMainPopup()
        {
            if (((int) CurrentPoint.PointType) == ResourceIds.GetInt(268949) && !IsDatum)
            {
                PAGE_TITLES = new string[ResourceIds.GetInt(268953)];
                PAGE_TITLES[ResourceIds.GetInt(268957)] = Strings[ResourceIds.GetInt(268961)];
                PAGE_TITLES[ResourceIds.GetInt(268965)] = Strings[ResourceIds.GetInt(268969)];
                PAGE_TITLES[ResourceIds.GetInt(268973)] = Strings[ResourceIds.GetInt(268977)];
                PAGE_TITLES[ResourceIds.GetInt(268981)] = Strings[ResourceIds.GetInt(268985)];
            }
            else if (IsAutoMeasuring)
            {
                PAGE_TITLES = new string[ResourceIds.GetInt(268989)];
                PAGE_TITLES[ResourceIds.GetInt(268993)] = Strings[ResourceIds.GetInt(268997)];
                PAGE_TITLES[ResourceIds.GetInt(269001)] = Strings[ResourceIds.GetInt(269005)];
                PAGE_TITLES[ResourceIds.GetInt(269009)] = Strings[ResourceIds.GetInt(269013)];
                PAGE_TITLES[ResourceIds.GetInt(269017)] = Strings[ResourceIds.GetInt(269021)];
            } else
            {
                PAGE_TITLES = new string[ResourceIds.GetInt(269025)];
                PAGE_TITLES[ResourceIds.GetInt(269029)] = Strings[ResourceIds.GetInt(269033)];
                PAGE_TITLES[ResourceIds.GetInt(269037)] = Strings[ResourceIds.GetInt(269041)];
                PAGE_TITLES[ResourceIds.GetInt(269045)] = Strings[ResourceIds.GetInt(269049)];
            }
            // The adapter reads PAGE_TITLES for its count and titles, so the array must exist
            // before the adapter is attached.
            PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
            PageControl = FindViewById<AdvanceViewPager>(ResourceIds.GetInt(269053));
            PageControl.Adapter = PageAdapter;
            ((AdvanceViewPager) PageControl).PagerEnabled = ResourceIds.GetInt(269057) != 0;
            // With the off-screen limit equal to the page count, the pager keeps every page alive
            // once created. SaveForm can therefore read pages the user has left.
            PageControl.OffscreenPageLimit = PAGE_TITLES.Count();
            Indicator = FindViewById<TabPageIndicator>(ResourceIds.GetInt(269061));
            // The indicator drives the pager and forwards page selection to OnPageSelected through
            // this activity.
            Indicator.SetViewPager(PageControl);
            ((TabPageIndicator) Indicator).Visibility = (ViewStates) ResourceIds.GetInt(269065);
            ((TabPageIndicator) Indicator).SetOnPageChangeListener(this);
        }

        /// <summary>
        /// Only clicks from BottomBar are handled. Exit returns Canceled, the second position opens
        /// a menu routed to M1Point, and save returns the point only when SaveForm succeeds.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case POPUPMENU_TOOLBAR_EXIT:
                        SetResult(Result.Canceled);
                        Finish();
                        break;
                    case POPUPMENU_TOOLBAR_M1POINT:
                        // The menu holds a single QuickAction. The chosen option value is passed
                        // to M1Point, which acts only when the value equals a specific ResourceIds
                        // value.
                        List<QuickAction> qa = new List<QuickAction>();
                        qa.Add(new QuickAction(Strings[ResourceIds.GetInt(269073)], ResourceIds.GetInt(269077)));
                        Dialogs.DialogMenuList(this, Strings[ResourceIds.GetInt(269081)], qa, ResourceIds.GetInt(269085) != 0, ResourceIds.GetInt(269089) != 0, 
                            Resources.GetDimensionPixelSize(ResourceIds.GetInt(269093)), new Dialogs.DialogMenuListItemClick(M1Point));
                        break;
                    case POPUPMENU_TOOLBAR_SAVE:
                        // A valid save makes the edited point the only entry in the temporary
                        // point list, which is how the caller receives it. The intent carries only
                        // PointIndex, and the result code is FirstUser rather than Ok.
                        if (SaveForm())
                        {
                            Intent intent = new Intent();
                            intent.PutExtra(StringTable.GetString2(14007), PointIndex);
                            Document.Survey.ClearTmpTopoPointList();
                            Document.Survey.AddTmpTopoPointObj(CurrentPoint);
                            SetResult(Result.FirstUser, intent);
                            Finish();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Starts dlgTopoPointInputECEF prefilled with page 1's name, latitude, longitude and
        /// height. OnActivityResult writes that dialog's returned values back into the same four
        /// inputs when the result is Ok.
        /// </summary>
        private void M1Point(int option)
        {
            Intent intent;
            if (option == ResourceIds.GetInt(269101))
            {
                intent = new Intent(this, typeof(dlgTopoPointInputECEF));
                intent.PutExtra(StringTable.GetString2(2786), Page1Fragment.pointNameInput.EditComponent.Text);
                intent.PutExtra(StringTable.GetString2(2821), ((AzimuthEdit) Page1Fragment.latitudeInput.EditComponent).Value);
                intent.PutExtra(StringTable.GetString2(2826), ((AzimuthEdit) Page1Fragment.longitudeInput.EditComponent).Value);
                intent.PutExtra(StringTable.GetString2(2831), ((DoubleEdit) Page1Fragment.heightInput.EditComponent).Value);
                StartActivityForResult(intent, ResourceIds.GetInt(269105));
            }
        }

        /// <summary>
        /// Does nothing for datum points. Otherwise a true argument makes one bottom-bar button
        /// visible and a false argument sets one to Gone, each chosen by a ResourceIds value.
        /// </summary>
        internal void SetBottomButtonsVisible(bool data)
        {
            if (!IsDatum)
            {
                if (data)
                {
                    BottomBar.SetButtonVisibility(ResourceIds.GetInt(269109), ViewStates.Visible);
                }
                else
                {
                    BottomBar.SetButtonVisibility(ResourceIds.GetInt(269117), ViewStates.Gone);
                }
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Forwards the pause to every page fragment that has been created.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            if (Page1Fragment != null)
                Page1Fragment.OnPause();
            if (Page2Fragment != null)
                Page2Fragment.OnPause();
            if (Page3Fragment != null)
                Page3Fragment.OnPause();
            if (PageAverageFragment != null)
                PageAverageFragment.OnPause();
            if (PageAutomeasuringFragment != null)
                PageAutomeasuringFragment.OnPause();
        }

        /// <summary>
        /// Results are routed by request code. Only the branch that fills page 1 from the returned
        /// intent expects Ok; every other branch acts only on FirstUser.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == PageRequestCode && resultCode == Result.FirstUser)
            {
                if (Page3Fragment != null)
                    Page3Fragment.FillData(ResourceIds.GetInt(269129) != 0);
            } else if (requestCode == ResourceIds.GetInt(269133) && resultCode == Result.FirstUser)
            {
                // A GIS result replaces the point's GISData string. With no data intent, the
                // previous value stays.
                if (data != null)
                {
                    string GISData = data.GetStringExtra(StringTable.GetString2(10386));
                    CurrentPoint.GISData = GISData;
                } 
            } else if (requestCode == ResourceIds.GetInt(269141) && resultCode == Result.FirstUser)
            {
                if (data != null)
                {
                    // The edited measurement comes back through the temporary measure list, not
                    // the intent. It is taken out, the list is cleared, and it replaces the
                    // fieldbook entry with the same DataFlags before the average page reloads. If
                    // GetMeasureIndex returns a value not above the ResourceIds threshold, nothing
                    // is replaced.
                    FieldbookBase mBook = Document.Survey.GetTmpMeasureObj(ResourceIds.GetInt(269149));
                    Document.Survey.ClearTmpMeasureList();
                    int index = Document.Survey.GetMeasureIndex(mBook.DataFlags);
                    if (index > ResourceIds.GetInt(269153))
                    {
                        Document.Survey.Fieldbook[index] = (CadEntity) mBook;
                        PageAverageFragment.LoadMeasures();
                    }
                }
            } else if (requestCode == ResourceIds.GetInt(269157) && resultCode == Result.FirstUser)
            {
                // ShowKeyboard gave mKeyboard to the keyboard dialog, and its text now becomes the
                // sketch's text name.
                Sketch.SetTextName = mKeyboard.Text;  
            } else if (requestCode == ResourceIds.GetInt(269165) && resultCode == Result.Ok)
            {
                ((AzimuthEdit) Page1Fragment.latitudeInput.EditComponent).Value = data.GetDoubleExtra(StringTable.GetString2(2821), ResourceIds.GetDouble(269173));
                ((AzimuthEdit) Page1Fragment.longitudeInput.EditComponent).Value = data.GetDoubleExtra(StringTable.GetString2(2826), ResourceIds.GetDouble(269181));
                ((DoubleEdit) Page1Fragment.heightInput.EditComponent).Value = data.GetDoubleExtra(StringTable.GetString2(2831), ResourceIds.GetDouble(269189));
                // The returned name is applied after the returned latitude, longitude and height.
                // Numeric extras missing from the intent fall back to ResourceIds defaults.
                Page1Fragment.pointNameInput.EditComponent.Text = data.GetStringExtra(StringTable.GetString2(2786));
            }
        }

        /// <summary>
        /// Validates the name, then copies every created page's inputs into CurrentPoint and saves
        /// the sketch. If the name is invalid or already used by another point, it warns, switches
        /// tab, focuses the name field and returns false. Order matters: the planar fields set
        /// XYZData, the geodetic step reads XYZData to decide what to derive, and the average page
        /// may then overwrite both positions.
        /// </summary>
        private bool SaveForm()
        {
            // The name before editing is kept so SaveSketch receives both the previous and the new
            // name.
            string PrevName = CurrentPoint.PointName;
            string newName = Page1Fragment.pointNameInput.EditComponent.Text;
            bool IsValid = ResourceIds.GetInt(269197) != 0;
            // Validation and lookup use the trimmed text, but PointName is later assigned the
            // untrimmed field text.
            if (!Common.ValidNameExt(newName.Trim()))
            {
                IsValid = ResourceIds.GetInt(269201) != 0;
                Messages.MessageWarningOK(this, Strings[ResourceIds.GetInt(269205)], Strings[ResourceIds.GetInt(269209)]);
                Indicator.SetCurrentItem(ResourceIds.GetInt(269213));
                Page1Fragment.pointNameInput.EditComponent.RequestFocus();
            }
            else if (Document.Survey.FindPointByName(newName.Trim(), (IsDatum ? 1 : 0) == ResourceIds.GetInt(269217), IsDatum, out TTopoPoint point))
            {
                // A name match is accepted only when editing and the found point has
                // CurrentPoint's DataFlags, meaning the point found itself. For example, keeping
                // "P10" on point P10 passes, while renaming it to an existing "P11" shows the
                // duplicate warning.
                if (!(IsNew) && CurrentPoint != null && point.DataFlags == CurrentPoint.DataFlags)
                {
                    IsValid = ResourceIds.GetInt(269221) != 0;
                } else
                {
                    IsValid = ResourceIds.GetInt(269225) != 0;
                    Messages.MessageWarningOK(this, Strings[ResourceIds.GetInt(269229)], Strings[ResourceIds.GetInt(269233)] + Common.CRCR + 
                        Strings[ResourceIds.GetInt(269237)]);
                    Indicator.SetCurrentItem(ResourceIds.GetInt(269241));
                    Page1Fragment.pointNameInput.EditComponent.RequestFocus();
                }
            }
            // Before any field is read, page 1 commits whichever input mode it is in (LLH or
            // planar).
            if (IsValid)
            {
                // PROCESANDO LAS COORDENADAS
                if (Page1Fragment.LLHMode)
                    Page1Fragment.CommitLlhInput();
                else
                    Page1Fragment.CommitEnzInput();     
                CurrentPoint.PointName = Page1Fragment.pointNameInput.EditComponent.Text;
                // When both planar fields are blank, XYZData is set from ResourceIds and the
                // position is reset. Otherwise the two fields map to X and Y by CoordOrderXY: with
                // CoordOrderXY off, eastingInput goes to Y and northingInput to X.
                if (Page1Fragment.eastingInput.EditComponent.IsBlankField && Page1Fragment.northingInput.EditComponent.IsBlankField)
                {
                    CurrentPoint.XYZData = ResourceIds.GetInt(269245) != 0;
                    CurrentPoint.PointPosition.Reset();
                } else
                {
                    CurrentPoint.XYZData = ResourceIds.GetInt(269249) != 0;
                    if (Document.LineStore.CoordinateOptions.CoordOrderXY)
                    {
                        CurrentPoint.PointPosition.X = ((DoubleEdit) Page1Fragment.eastingInput.EditComponent).Value;
                        CurrentPoint.PointPosition.Y = ((DoubleEdit) Page1Fragment.northingInput.EditComponent).Value;
                    }
                    else
                    {
                        CurrentPoint.PointPosition.Y = ((DoubleEdit) Page1Fragment.eastingInput.EditComponent).Value;
                        CurrentPoint.PointPosition.X = ((DoubleEdit) Page1Fragment.northingInput.EditComponent).Value;
                    }

                    // A blank elevation stores a ResourceIds flag and default in Z instead of a
                    // field value.
                    if (Page1Fragment.elevationInput.EditComponent.IsBlankField)
                    {
                        CurrentPoint.PointPosition.Z.IsValue = ResourceIds.GetInt(269253) != 0;                    
                        CurrentPoint.PointPosition.Z.Value = ResourceIds.GetDouble(269257);
                    } else
                    {
                        CurrentPoint.PointPosition.Z.IsValue = ResourceIds.GetInt(269265) != 0;
                        CurrentPoint.PointPosition.Z.Value = ((DoubleEdit) Page1Fragment.elevationInput.EditComponent).Value;
                    }
                }
                // The geodetic input counts as empty when any of the three texts is empty, or when
                // latitude and longitude both equal the ResourceIds defaults. In that case, a
                // point with planar data and a horizontal localization gets latitude, longitude
                // and height from TryInverse, and GPSData records whether the conversion
                // succeeded.
                if (Page1Fragment.latitudeInput.EditComponent.Text.Length == 0 || Page1Fragment.longitudeInput.EditComponent.Text.Length == 0 || Page1Fragment.heightInput.EditComponent.Text.Length == 0 || (((AzimuthEdit) Page1Fragment.latitudeInput.EditComponent).Value == ResourceIds.GetDouble(269269) && ((AzimuthEdit) Page1Fragment.longitudeInput.EditComponent).Value == ResourceIds.GetDouble(269277)))
                {
                    if (CurrentPoint.XYZData) {
                        if (Document.GpsStore.HasHorizontalLocalization())
                        {
                            CurrentPoint.GPSData = Document.GpsStore.TryInverse(CurrentPoint.PointPosition.Y, CurrentPoint.PointPosition.X, CurrentPoint.PointPosition.Z,
                                out CurrentPoint.PointGPSPosition.Latitude, out CurrentPoint.PointGPSPosition.Longitude, out CurrentPoint.PointGPSPosition.Height);
                        }
                        else
                        {
                            CurrentPoint.GPSData = ResourceIds.GetInt(269285) != 0;
                        }
                    }
                    else
                    {
                        CurrentPoint.GPSData = ResourceIds.GetInt(269285) != 0;
                    }
                }
                else
                {
                    // Geodetic input is stored as entered. Only a point without planar data gets
                    // Y, X and Z from TryConvertPoint, with XYZData taken from its success; with
                    // no localization, XYZData keeps its earlier value.
                    CurrentPoint.GPSData = ResourceIds.GetInt(269289) != 0;
                    CurrentPoint.PointGPSPosition.Latitude = ((AzimuthEdit) Page1Fragment.latitudeInput.EditComponent).Value;
                    CurrentPoint.PointGPSPosition.Longitude = ((AzimuthEdit) Page1Fragment.longitudeInput.EditComponent).Value;
                    CurrentPoint.PointGPSPosition.Height = ((DoubleEdit) Page1Fragment.heightInput.EditComponent).Value;
                    if (!CurrentPoint.XYZData)
                    {
                        if (Document.GpsStore.HasHorizontalLocalization())
                        {
                            CurrentPoint.XYZData = Document.GpsStore.TryConvertPoint(CurrentPoint.PointGPSPosition.Latitude, CurrentPoint.PointGPSPosition.Longitude, CurrentPoint.PointGPSPosition.Height,
                                out CurrentPoint.PointPosition.Y, out CurrentPoint.PointPosition.X, out CurrentPoint.PointPosition.Z);
                        }
                    }
                }
                // SE PROCESA TODA LA INFORMACION
                if (PageAverageFragment != null)
                {
                    // For the averaged point type, the average page's planar and geodetic
                    // positions replace whatever was computed above. GPSData then follows the
                    // page's UseGeodeticFormat, and the page's measures are saved.
                    if ((int) CurrentPoint.PointType == ResourceIds.GetInt(269293))
                    {
                        CurrentPoint.PointPosition = PageAverageFragment.AveragePoint;
                        CurrentPoint.GPSData = PageAverageFragment.UseGeodeticFormat;
                        CurrentPoint.PointGPSPosition = PageAverageFragment.AverageGps; 
                        PageAverageFragment.SaveMeasures();
                    }
                }
                // Code, description and any pending style are applied only when page 2 was
                // created.
                if (Page2Fragment != null)
                {
                    CurrentPoint.PointCode = Page2Fragment.codesPanel.EditComponent.Text;
                    CurrentPoint.PointDesc = Page2Fragment.memoPanel.EditComponent.Text;
                    // MODIFICA EL ESTILO DEL PUNTO
                    if (SymbolPending)
                    {
                        CurrentPoint.LayerIndex = LayerIndex;
                        CurrentPoint.ColorIndex = PointStyle;
                        CurrentPoint.PointSymbol = PointSymbol;
                        CurrentPoint.SymbolSize = SymbolSize;
                        SymbolPending = ResourceIds.GetInt(269297) != 0;
                    }
                }
                // DATOS DE AUTOMEASURING
                if (PageAutomeasuringFragment != null)
                {
                    // These settings are copied only when the auto-measuring page exists. Both
                    // tolerances are copied whatever the state of ToleranceSwitch.
                    CurrentPoint.AutoMeasuring_UseTargetType = PageAutomeasuringFragment.TargetTypeSwitch.SwitchComponent.Checked;
                    CurrentPoint.TargetType = PageAutomeasuringFragment.GetTargetType();
                    CurrentPoint.PrismType = PageAutomeasuringFragment.GetPrismType();
                    CurrentPoint.AutoMeasuring_UseTolerance = PageAutomeasuringFragment.ToleranceSwitch.SwitchComponent.Checked;
                    CurrentPoint.DistanceTolerance = ((DoubleEdit) PageAutomeasuringFragment.DistanceToleranceInput.EditComponent).Value;
                    CurrentPoint.ElevationTolerance = ((DoubleEdit) PageAutomeasuringFragment.ElevationToleranceInput.EditComponent).Value;
                }
                // SE GUARDA EL SKETCH
                Sketch.SaveSketch(Document.DocumentPath, PrevName, newName);
            }
            return IsValid;
        }

        /// <summary>
        /// Builds the sketch's point text: name, code, the two planar fields, elevation and the
        /// text panel, each joined by the PntCR separator, then GisData. GisData is the three
        /// geodetic field texts, each preceded by the separator, but only when CurrentPoint.GPSData
        /// is set. That flag comes from the last load or save, not from the live fields. Otherwise
        /// GisData is a StringTable default. Returns null until both page 1 and page 2 exist.
        /// </summary>
        private string GetPointData()
        {
            string PntCR = StringTable.GetString2(16521);
            string GisData = StringTable.GetString2(33975);
            if (CurrentPoint.GPSData && Page1Fragment != null)
            {
                GisData = PntCR + Page1Fragment.latitudeInput.EditComponent.Text + PntCR + Page1Fragment.longitudeInput.EditComponent.Text + PntCR + Page1Fragment.heightInput.EditComponent.Text;
            }
            if (Page1Fragment != null && Page2Fragment != null)
            {
                return Page1Fragment.pointNameInput.EditComponent.Text + PntCR + Page2Fragment.codesPanel.EditComponent.Text + PntCR + Page1Fragment.eastingInput.EditComponent.Text + PntCR + Page1Fragment.northingInput.EditComponent.Text + PntCR +
                Page1Fragment.elevationInput.EditComponent.Text + PntCR + Page2Fragment.textPanel.EditComponent.Text + PntCR + GisData;                                            
            }
            return null;
        }

        /// <summary>
        /// Reuses one TextEdit across calls and empties it on every call after the first. It is
        /// handed to the keyboard dialog before the dialog starts, and OnActivityResult reads
        /// mKeyboard.Text when the dialog returns FirstUser.
        /// </summary>
        private void ShowKeyboard()
        {
            if (mKeyboard == null)
            {
                mKeyboard = new TextEdit(this);
            } else
            {
                mKeyboard.Text = "";
            }
			BaseDlgKeyboardActivity.SetDlgKeyboard(Strings[ResourceIds.GetInt(269385)], mKeyboard);
			Intent intent = new Intent(this, typeof(BaseDlgKeyboardActivity));
			StartActivityForResult(intent, ResourceIds.GetInt(269389));
        }

        /// <summary>
        /// Gives the sketch the axis labels in field order. It returns east then north when
        /// CoordOrderXY is set and north then east otherwise, plus the elevation label. SaveForm
        /// uses the same order when mapping the first two fields to X and Y.
        /// </summary>
        private void GetCoordsName(out string CoordName1, out string CoordName2, out string ElevName)
        {
            if (Document.LineStore.CoordinateOptions.CoordOrderXY)
            {
                CoordName1 = Document.LineStore.CoordinateOptions.EastName;
                CoordName2 = Document.LineStore.CoordinateOptions.NorthName;
            } else
            {
                CoordName1 = Document.LineStore.CoordinateOptions.NorthName;
                CoordName2 = Document.LineStore.CoordinateOptions.EastName;
            }
            ElevName = Document.LineStore.CoordinateOptions.ElevName;
        }

        #region "ONPAGECHANGE"

        /// <summary>
        /// Required by ViewPager.IOnPageChangeListener. Scroll state changes and scroll offsets are
        /// ignored.
        /// </summary>
        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        /// <summary>
        /// On the first tab, bottom-button visibility follows page 1's LLHMode. Every other tab
        /// uses a ResourceIds flag, and datum forms are unaffected because SetBottomButtonsVisible
        /// ignores them.
        /// </summary>
        public void OnPageSelected(int position)
        {
            if (position == 0)
            {
                SetBottomButtonsVisible(Page1Fragment.LLHMode);
            } else
            {
                SetBottomButtonsVisible(ResourceIds.GetInt(269393) != 0);
            }
        }
        #endregion
        #region TABPAGEADAPTER
        /// <summary>
        /// Pager adapter that maps tab positions onto five fragment slots kept on the activity.
        /// Slot 0 is page 1, 1 is the average page, 2 is page 2, 3 is page 3 and 4 is the
        /// auto-measuring page.
        /// </summary>
        public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            /// <summary>
            /// Owning activity. Fragments are stored in its fields so it can read, pause and
            /// dispose them.
            /// </summary>
            private TopoPointActivity mActivity;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, TopoPointActivity activity) : base(fm)
            {
                mActivity = activity;
            }

            /// <summary>
            /// Positions are first remapped with ResourceIds values. Auto-measuring forms remap
            /// three positions, and datum points or points of another type remap two, so one
            /// fragment can appear at different tabs per mode. A position that ends outside 0 to 4
            /// gets a new empty Fragment on each call.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment fragment = null;
                if (mActivity.IsAutoMeasuring)
                {
                    if (position == ResourceIds.GetInt(269421))
                    {
                        position = ResourceIds.GetInt(269425);
                    } else if (position == ResourceIds.GetInt(269429))
                    {
                        position = ResourceIds.GetInt(269433);
                    } else if (position == ResourceIds.GetInt(269437))
                    {
                        position = ResourceIds.GetInt(269441);
                    }
                } else
                {
                    if (mActivity.IsDatum || (int) mActivity.CurrentPoint.PointType != ResourceIds.GetInt(269445))
                    {
                        if (position == ResourceIds.GetInt(269449))
                        {
                            position = ResourceIds.GetInt(269453);
                        } else if (position == ResourceIds.GetInt(269457))
                        {
                            position = ResourceIds.GetInt(269461);
                        }
                    }
                }
                switch (position)
                {
                    case 0:
                        if (mActivity.Page1Fragment == null)
                        {
                            mActivity.Page1Fragment = new TopoPoint_Page1Fragment(mActivity);
                        }
                        fragment = mActivity.Page1Fragment;
                        break;
                    case 2:
                        if (mActivity.Page2Fragment == null)
                        {
                            mActivity.Page2Fragment = new TopoPoint_Page2Fragment(mActivity);
                        }
                        fragment = mActivity.Page2Fragment;
                        break;
                    case 1:
                        if (mActivity.PageAverageFragment == null)
                        {
                            // The average page receives the Page1Fragment reference that exists
                            // when it is created, together with CurrentPoint and Strings.
                            mActivity.PageAverageFragment = new TopoPoint_PageAverageFragment(mActivity, mActivity.CurrentPoint, mActivity.Page1Fragment, mActivity.Strings);
                        }
                        fragment = mActivity.PageAverageFragment;
                        break;
                    case 3:
                        if (mActivity.Page3Fragment == null)
                        {
                            mActivity.Page3Fragment = new TopoPoint_Page3Fragment(mActivity);
                        }
                        fragment = mActivity.Page3Fragment;
                        break;
                    case 4:
                        if (mActivity.PageAutomeasuringFragment == null)
                        {
                            mActivity.PageAutomeasuringFragment = new TopoPoint_PageAutomeasuring(mActivity);
                        }
                        fragment = mActivity.PageAutomeasuringFragment;
                        break;
                    default: 
                        fragment = new Android.Support.V4.App.Fragment();
                        break;     
                }
                return fragment;
            }

            /// <summary>
            /// The page count equals the titles array length, so BuildMainPopup's array size
            /// decides how many tabs exist.
            /// </summary>
            public override int Count =>
                mActivity.PAGE_TITLES.Length;

            /// <summary>
            /// Titles are upper-cased, and the modulo keeps any position inside the array. For
            /// example, with four titles, position 5 shows the title at index 1.
            /// </summary>
            public string GetTitle(int position) =>
                mActivity.PAGE_TITLES[position % mActivity.PAGE_TITLES.Length].ToUpper();
            
            /// <summary>
            /// Every tab reports the same visibility, taken from a ResourceIds flag.
            /// </summary>
            public bool IsVisible(int position)
            {
                return ResourceIds.GetInt(269465) != 0;
            }
        }
        #endregion
    }
}
