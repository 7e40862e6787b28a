/*
 * Runs a tabbed wizard that imports an ASCII file into the active document or exports the
 * document's data to one. OnCreate reads intent extras and app settings into fields, builds the
 * bottom toolbar and a pager whose adapter creates the page fragments on demand and caches them on
 * this activity. Toolbar clicks move back or forward between pages. They also swap rows on the
 * fields page or run the final step, which can save a scheme and then start an import or export
 * task that ends by showing the report page. For exports, the document's DecimalSettings are saved
 * in OnCreate, overwritten when the preview page opens, and put back in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Android.Content;

using MIRITIA.Components.UI;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.ImportExport;
using MIRITIA.Dialogs;
using XPAD.ImportExport;
using Surveying;


namespace XPAD.ImportExport
{
    using A = Android; // inside the namespace: the global namespace also holds a namespace A (CryptoLicensing)
    [Activity(Label = "Import ASCII")]
    public partial class ImportASCIIActivity : BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
    {
        #region const
        internal const short DefaultLimit = 15;
        /// <summary>
        /// Intent extra keys. Only PARAM_DATATYPE and PARAM_MONITORING are used by name in
        /// OnCreate; the file path and the data-type-enabled flag are read with keys taken from
        /// StringTable.
        /// </summary>
        public const String PARAM_FILE = "_file";
        public const String PARAM_DATATYPE = "_dataType";
        public const String PARAM_ENABLED_DATATYPE = "_enabledDataType";
        public const String PARAM_MONITORING = "_isMonitoring";
        /// <summary>
        /// GetItem in TabPageAdapter uses these as its case labels, so they fix which fragment sits
        /// at pager positions 0 to 4.
        /// </summary>
        protected const short PAGES_PARAM = 0;
        protected const short PAGES_FIELDS = 1;
        protected const short PAGES_PREVIEW = 2;
        protected const short PAGES_SCHEMA = 3;
        protected const short PAGES_REPORT = 4;
        /// <summary>
        /// These hold the same numbers, 0 to 4, as the PAGES_ constants above.
        /// </summary>
        private const short ParametersPageIndex = 0;
        internal const short FieldsPageIndex = 1;
        internal const short PreviewPageIndex = 2;
        private const short SchemaPageIndex = 3;
        private const short ReportPageIndex = 4;
        #endregion

        #region Variable definition
        /// <summary>
        /// Its length is the pager's page count through TabPageAdapter.Count, so SetupControl must
        /// fill it before the adapter is attached.
        /// </summary>
        internal String[] TabTitles;

        /// <summary>
        /// Each page stays null until TabPageAdapter.GetItem first asks for its position, which is
        /// why OnPause and OnDestroy check for null.
        /// </summary>
        internal ImportASCII_Page1Fragment ParametersPage;
        internal ImportASCII_Page2Fragment FieldsPage;
        internal ImportASCII_Page3Fragment PreviewPage;
        internal ImportASCII_Page4Fragment SchemaPage;
        internal ImportASCII_Page5Fragment ReportPage;

        /// <summary>
        /// Built in OnCreate with the document's east, north and elevation names; it checks
        /// measures before exports and stores schemes in SaveScheme.
        /// </summary>
        internal MIRITIA.ImportExport.TImpExpASCII ImportExporter;
        /// <summary>
        /// Selects the kind of data exchanged; the intent can supply it, otherwise the app's import
        /// or export default is used.
        /// </summary>
        internal MIRITIA.ImportExport.TImportExportASCIIData DataMode;
        internal bool HasSwitchOption;
        /// <summary>
        /// Delimiter through SelectedFormatIndex start from resource values in OnCreate; SaveScheme
        /// overwrites most of them from the parameters page before passing them to SaveSchemeData.
        /// </summary>
        internal Char Delimiter;
        internal Int32 SchemeOption;
        internal String SchemeName;
        internal bool HasHeaderRow;
        /// <summary>
        /// Passed whole to SaveSchemeData and emptied in OnDestroy.
        /// </summary>
        internal System.Collections.ArrayList ColumnMappings;
        internal String ImportFilePath;
        internal CommandLineInvoker ActiveDocument;
        internal bool IsDataTypeEnabled;
        internal bool IncludeFirstRow;
        internal short SelectedFormatIndex;
        /// <summary>
        /// These five indexes go to SaveSchemeData as ints, in this order.
        /// </summary>
        internal short MappingIndex1;
        internal short MappingIndex2;
        internal short MappingIndex3;
        internal short MappingIndex4;
        internal short MappingIndex5;
        /// <summary>
        /// Handed to ReportPage.FillData through OpenFilePage once an import or export task
        /// completes.
        /// </summary>
        private int m_PrevLineBegin;
        private int m_PrevLineEnd;
        private int m_PrevChainageColumn;
        internal bool IsImport;
        internal bool IsMonitoring;
        internal String[] LocalizedStrings;

	    /// <summary>
	    /// Snapshot of the document's DecimalSettings for exports. m_Angles holds
	    /// ThousandsSeparator, m_Lengths DecimalSeparator, m_Decimal DateOrder, m_HistoryPoints
	    /// DecimalDigits and m_SlopeCorrection DateFormat, as OnCreate and OnDestroy pair them.
	    /// </summary>
	    private short m_Angles;
        private short m_Lengths;
        private short m_Decimal;
        private short m_HistoryPoints;
        private short m_SlopeCorrection;
        /// <summary>
        /// m_ReExport is set from the yes/no reply in ProcCheckMeasures. m_FirstReExport gates the
        /// one-time measures check in LoadFileData.
        /// </summary>
        private bool m_ReExport;
        private bool m_FirstReExport;
        #endregion

        #region AppBar and BottomBar
        protected override void OnCreate(A.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            // translate
            LocalizedStrings = LanguageManager.LoadStrings(ResourceIds.GetInt(197691));
            // get the layout
            this.SetContentView(ResourceIds.GetInt(197695));

            // get the stored document
            ActiveDocument = MainActivity.AppActivity.Document;

            // A missing extra becomes an empty string rather than null. For exports this path is
            // replaced below.
            this.ImportFilePath = this.Intent.GetStringExtra(StringTable.GetString2(3799)) ?? "";
            // The direction picks which app setting is the fallback data type when the intent
            // carries none.
            if (IsImport)
            {
                this.DataMode = (MIRITIA.ImportExport.TImportExportASCIIData)this.Intent.GetShortExtra(PARAM_DATATYPE, (short)MainActivity.AppActivity.AppSettings.DataImportASCII);
            }
            else
            {
                this.DataMode = (MIRITIA.ImportExport.TImportExportASCIIData)this.Intent.GetShortExtra(PARAM_DATATYPE, (short)MainActivity.AppActivity.AppSettings.DataExportASCII);
            }
            // Defaults for both flags come from resource values, turned into booleans by a nonzero
            // test.
            this.IsDataTypeEnabled = this.Intent.GetBooleanExtra(StringTable.GetString2(33716), ResourceIds.GetInt(197699) != 0);
            this.IsMonitoring = this.Intent.GetBooleanExtra(PARAM_MONITORING, ResourceIds.GetInt(197703) != 0);

            m_FirstReExport = ResourceIds.GetInt(197707) != 0;

            if (IsImport)
            {
                base.AppBar.Title = LocalizedStrings[ResourceIds.GetInt(197711)];
            }
            else
            {
                base.AppBar.Title = LocalizedStrings[ResourceIds.GetInt(197715)];
                // An export always writes DefaultExportFile in the folder of the document's own
                // file.
                ImportFilePath = Path.Combine(Path.GetDirectoryName(ActiveDocument.FilePath), CommandLineInvoker.DefaultExportFile);
            }
            // add buttons
            base.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(197719));
            base.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(197723), LocalizedStrings[ResourceIds.GetInt(197727)]);
            base.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(197731));
            base.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(197735), LocalizedStrings[ResourceIds.GetInt(197739)]);
            base.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(197743));
            if (IsImport)
            {
                base.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(197747));
            }
            else
            {
                base.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(197751));
            }
            ((ToolBar)base.BottomBar).SetButtonVisibility(ResourceIds.GetInt(197755), (ViewStates)ResourceIds.GetInt(197759));
            ((ToolBar)base.BottomBar).SetButtonVisibility(ResourceIds.GetInt(197763), (ViewStates)ResourceIds.GetInt(197767));
            ((ToolBar)base.BottomBar).SetButtonVisibility(ResourceIds.GetInt(197771), (ViewStates)ResourceIds.GetInt(197775));
            // register
            ((ToolBar)base.BottomBar).RegisterBarListener(this);

            // It needs ActiveDocument, which is assigned above, for the coordinate names.
            ImportExporter = new MIRITIA.ImportExport.TImpExpASCII(this, MainActivity.AppDataFolder, ActiveDocument.LineStore.CoordinateOptions.EastName, ActiveDocument.LineStore.CoordinateOptions.NorthName, ActiveDocument.LineStore.CoordinateOptions.ElevName);
            ColumnMappings = new System.Collections.ArrayList();
            Delimiter = (char)ResourceIds.GetInt(197779);

            SchemeOption = ResourceIds.GetInt(197783);
            SchemeName = StringTable.GetString2(35011);
            HasHeaderRow = ResourceIds.GetInt(197787) != 0;
			m_ReExport = ResourceIds.GetInt(197791) != 0;
            IncludeFirstRow = ResourceIds.GetInt(197795) != 0;
            SelectedFormatIndex = (short)ResourceIds.GetInt(197799);

            // SetupControl attaches the adapter, which reads TabTitles and creates pages that use
            // the fields set above.
            SetupControl();
            CopyReadme();

            // Export only: keep the current settings so OnDestroy can restore them after
            // ClickRight overwrites them with the parameters page choices.
            if (!IsImport)
            {
                m_Angles = MainActivity.AppActivity.Document.LineStore.DecimalSettings.ThousandsSeparator;
                m_Lengths = MainActivity.AppActivity.Document.LineStore.DecimalSettings.DecimalSeparator;
                m_Decimal = MainActivity.AppActivity.Document.LineStore.DecimalSettings.DateOrder;
                m_HistoryPoints = MainActivity.AppActivity.Document.LineStore.DecimalSettings.DecimalDigits;
                m_SlopeCorrection = MainActivity.AppActivity.Document.LineStore.DecimalSettings.DateFormat;
            }
        }

		protected override void OnPause()
		{
			// ClickRight also calls ParametersPage.OnPause before it reads the page's controls, so
			// both paths push the page state through the same method.
			base.OnPause();

			if (ParametersPage != null)
				ParametersPage.OnPause();
		}

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Restores the snapshot from OnCreate, undoing the values ClickRight wrote when the
            // preview page opened.
            if (!IsImport)
            {
                MainActivity.AppActivity.Document.LineStore.DecimalSettings.ThousandsSeparator = m_Angles;
                MainActivity.AppActivity.Document.LineStore.DecimalSettings.DecimalSeparator = m_Lengths;
                MainActivity.AppActivity.Document.LineStore.DecimalSettings.DateOrder = m_Decimal;
                MainActivity.AppActivity.Document.LineStore.DecimalSettings.DecimalDigits = m_HistoryPoints;
                MainActivity.AppActivity.Document.LineStore.DecimalSettings.DateFormat = m_SlopeCorrection;
            }

            ColumnMappings.Clear();

            if (ParametersPage != null)
                ParametersPage.Dispose();
            if (FieldsPage != null)
                FieldsPage.Dispose();
            if (PreviewPage != null)
                PreviewPage.Dispose();
        }

        /// <summary>
        /// Clicks from any toolbar other than BottomBar are ignored.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == base.BottomBar)
            {
                switch (position)
                {
                    case 0:
                        ClickLeft();
                        break;
                    // Both swap buttons act only on one page. The bool tells SwapRow which of the
                    // two buttons was pressed.
                    case 1:
                    case 2:
                        if (GetCurrentPageIndex() == ResourceIds.GetInt(197823))
                        {
                            FieldsPage.SwapRow(position == ResourceIds.GetInt(197827));
                        }
                        break;
                    case 3:
                        ClickRight();
                        break;
                    case 4:
                        // The final button acts in one of three ways depending on the current
                        // page. On one page it saves the scheme first. On another it runs the task
                        // directly when HasSwitchOption is false. Anywhere else it closes the
                        // wizard.
                        int pageNr = GetCurrentPageIndex();
                        if (pageNr == ResourceIds.GetInt(197803))
                        {
                            // When SaveScheme fails it has already shown a warning; focus returns
                            // to the scheme name input so the user can correct it.
                            if (SaveScheme())
                            {
                                if (IsImport)
                                {
                                    ImportFile();
                                }
                                else
                                {
                                    LoadFileData();
                                }
                            }
                            else
                            {
                                SchemaPage.TextInput.EditComponent.RequestFocus();
                            }
                        }
                        else if (pageNr == ResourceIds.GetInt(197807) && !HasSwitchOption)
                        {
                            if (IsImport)
                            {
                                ImportFile();
                            }
                            else
                            {
                                LoadFileData();
                            }
                        }
                        else
                        {
                            // Finish only schedules the close, so the share activity below still
                            // starts from this activity.
                            base.SetResult((Result)ResourceIds.GetInt(197811));
                            this.Finish();
                            if (!IsImport)
                            {
                                // The share activity receives the exported file path, an extension
                                // built by GetEditText and the text/plain type.
                                String[] files = new String[ResourceIds.GetInt(197815)];
                                files[ResourceIds.GetInt(197819)] = this.ImportFilePath;
                                var processFileActivity = new Intent(this, typeof(ShareFileActivity2)).PutExtra(
                                ShareFileActivity2.PARAM_SHARE_FILE,
                                files)
                                .PutExtra(ShareFileActivity2.PARAM_SHARE_EXT, GetEditText())
                                .PutExtra(ShareFileActivity2.PARAM_OPEN_INTENTTYPE, "text/plain");
                                this.StartActivity(processFileActivity);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a file extension from SchemeName, which SaveScheme takes from the delimiterInput
        /// text. An empty or null name gives ".txt". If the character at the looked-up index
        /// differs from the looked-up character, that character is put in front of the name.
        /// </summary>
        private String GetEditText()
        {
            String ext = SchemeName;

            if (String.IsNullOrEmpty(ext))
            {
                ext = ".txt";
            }

            if (ext[ResourceIds.GetInt(197831)] != ResourceIds.GetInt(197835))
            {
                ext = ((char)ResourceIds.GetInt(197839)).ToString() + ext;
            }

            return ext;
        }
        #endregion

        #region File stuff
        /// <summary>
        /// Copies each file in the app's "Readme" asset folder into a Readme folder under
        /// AppDataFolder and creates the folder when needed. Files that already exist are left as
        /// they are. Any exception is swallowed, so a failed copy only leaves files missing and
        /// never stops OnCreate.
        /// </summary>
        private void CopyReadme()
        {
            try
            {
                // Path.GetDirectoryName("Readme/") returns "Readme", the asset folder to list.
                var filesToCopy = this.Assets.List(Path.GetDirectoryName("Readme/"));
                // Plain concatenation; the File.Exists check below builds the same path by
                // concatenation, while File.Create uses Path.Combine. Both give the same result
                // because fullPath ends with "/".
                var fullPath = MainActivity.AppDataFolder + "Readme/";
                if (!Directory.Exists(fullPath))
                {
                    var di = Directory.CreateDirectory(fullPath);
                }

                for (int i = ResourceIds.GetInt(197843); i < filesToCopy.Count(); i += ResourceIds.GetInt(197847))
                {
                    if (!File.Exists(fullPath + filesToCopy[i]))
                    {
                        using (Stream input = MainActivity.AppActivity.Resources.Assets.Open("Readme/" + filesToCopy[i]))
                        {
                            using (var output = File.Create(Path.Combine(fullPath, filesToCopy[i])))
                            {
                                input.CopyTo(output);
                            }
                        }
                    }
                }
            }
            catch { }
        }
        #endregion

        #region Pages stuff
        /// <summary>
        /// Fills the tab titles first, because the adapter's page count is TabTitles.Length.
        /// </summary>
        private void SetupControl()
        {
            // labels
            TabTitles = new String[ResourceIds.GetInt(197851)];
            TabTitles[ResourceIds.GetInt(197855)] = LocalizedStrings[ResourceIds.GetInt(197859)];
            TabTitles[ResourceIds.GetInt(197863)] = LocalizedStrings[ResourceIds.GetInt(197867)];
            TabTitles[ResourceIds.GetInt(197871)] = LocalizedStrings[ResourceIds.GetInt(197875)];
            TabTitles[ResourceIds.GetInt(197879)] = LocalizedStrings[ResourceIds.GetInt(197883)];
            TabTitles[ResourceIds.GetInt(197887)] = LocalizedStrings[ResourceIds.GetInt(197891)];

            // create the pager
            base.PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);
            // The pager's swipe ability is set from a resource value, so page changes can be
            // limited to the toolbar buttons.
            base.PageControl = FindViewById<AdvanceViewPager>(ResourceIds.GetInt(197895));

            // link them
            base.PageControl.Adapter = base.PageAdapter;
            ((AdvanceViewPager)base.PageControl).PagerEnabled = ResourceIds.GetInt(197899) != 0;

            // tab
            base.Indicator = FindViewById<TabPageIndicator>(ResourceIds.GetInt(197903));
            // Navigation goes through Indicator.SetCurrentItem, and GetCurrentPageIndex reads
            // Indicator.CurrentPage, so the indicator is the single record of the current page.
            base.Indicator.SetViewPager(base.PageControl);
            ((TabPageIndicator)base.Indicator).Visibility = (ViewStates)ResourceIds.GetInt(197907);
        }

        /// <summary>
        /// On the first page, back sets a result and closes the activity. On any other page it
        /// resets the button states and steps back one page when the index is above the looked-up
        /// threshold.
        /// </summary>
        private void ClickLeft()
        {
            int pageNr = GetCurrentPageIndex();
            if (pageNr == 0)
            {
                this.SetResult((Result)ResourceIds.GetInt(197911));
                this.Finish();
            }
            else
            {
                if (pageNr == ResourceIds.GetInt(197915))
                {
                    ((ToolBar)base.BottomBar).SetButtonVisibility(ResourceIds.GetInt(197919), (ViewStates)ResourceIds.GetInt(197923));
                    ((ToolBar)base.BottomBar).SetButtonVisibility(ResourceIds.GetInt(197927), (ViewStates)ResourceIds.GetInt(197931));
                    // Restores the toolbar spacing that ClickRight and OpenFilePage change.
                    base.BottomBar.SetSpaceVisibility((ViewStates)ResourceIds.GetInt(197935));
                }

                if (pageNr > ResourceIds.GetInt(197939))
                {
                    pageNr -= ResourceIds.GetInt(197943);
                }
                ((ToolBar)base.BottomBar).SetButtonVisibility(ResourceIds.GetInt(197947), (ViewStates)ResourceIds.GetInt(197951));
                ((ToolBar)base.BottomBar).SetButtonVisibility(ResourceIds.GetInt(197955), (ViewStates)ResourceIds.GetInt(197959));
            }

            base.Indicator.SetCurrentItem(pageNr);
        }

        /// <summary>
        /// Moves forward one page, but only if the parameters page passes validation while it is
        /// the current page. When pageVisible becomes false, the page stays the same and a warning
        /// explains why.
        /// </summary>
        private void ClickRight()
        {
            int pageNr = GetCurrentPageIndex();
            Boolean pageVisible = ResourceIds.GetInt(197963) != 0;

            if (pageNr == 0)
            {
                // Pushes the page's pending input through its OnPause before its controls are read
                // below.
                ParametersPage.OnPause();
                // Blocks moving on when the encoding combo sits at the looked-up position, the
                // custom value is blank and the mask character is off.
                if (ParametersPage.encodingCombo.ComboComponent.SelectedItemPosition == ResourceIds.GetInt(197967) && ParametersPage.customValueInput.EditComponent.Text.Trim().Length == 0 && !ParametersPage.maskCharEnabled)
                {
                    pageVisible = ResourceIds.GetInt(197971) != 0;
                    Messages.MessageWarningOK(this, LocalizedStrings[ResourceIds.GetInt(197975)], LocalizedStrings[ResourceIds.GetInt(197979)]);
                    ParametersPage.customValueInput.EditComponent.RequestFocus();
                }
                else
                {
					// Export only: the delimiterInput text must pass ValidNameExt. SaveScheme
					// later stores this text as SchemeName, and GetEditText turns it into the
					// share extension.
					if (!IsImport && !MIRITIA.Core.Common.ValidNameExt(ParametersPage.delimiterInput.EditComponent.Text.Trim()))
					{
						pageVisible = ResourceIds.GetInt(197983) != 0;
						Messages.MessageWarningOK(this, LocalizedStrings[ResourceIds.GetInt(197987)], LocalizedStrings[ResourceIds.GetInt(197991)]);
						ParametersPage.delimiterInput.EditComponent.RequestFocus();
					}
                }
            }

            if (pageVisible)
            {
                // On the last page the index is not increased past Count - 1, but the button
                // updates below still run.
                if (pageNr + ResourceIds.GetInt(197995) < base.PageAdapter.Count)
                {
                    pageNr += ResourceIds.GetInt(197999);
                }

                // set buttons
                ((ToolBar)base.BottomBar).SetButtonVisibility(ResourceIds.GetInt(198003), (ViewStates)ResourceIds.GetInt(198007));
                ((ToolBar)base.BottomBar).SetButtonVisibility(ResourceIds.GetInt(198011), (ViewStates)ResourceIds.GetInt(198015));
                base.BottomBar.SetSpaceVisibility((ViewStates)ResourceIds.GetInt(198019));

                // Each page fills its own data as it is entered, so the fields and preview pages
                // always show the current parameters.
                if (pageNr == ResourceIds.GetInt(198023))
                {
                    FieldsPage.FillData();
                }
                else if (pageNr == ResourceIds.GetInt(198027))
                {
                    if (!IsImport)
                    {
                        // Export only: the combo positions go straight into the document's
                        // DecimalSettings as shorts so the preview uses them. OnDestroy puts the
                        // OnCreate snapshot back.
                        MainActivity.AppActivity.Document.LineStore.DecimalSettings.ThousandsSeparator = (short)ParametersPage.thousandsCombo.ComboComponent.SelectedItemPosition;
                        MainActivity.AppActivity.Document.LineStore.DecimalSettings.DecimalSeparator = (short)ParametersPage.decimalCombo.ComboComponent.SelectedItemPosition;
                        MainActivity.AppActivity.Document.LineStore.DecimalSettings.DateOrder = (short)ParametersPage.dateOrderCombo.ComboComponent.SelectedItemPosition;
                        MainActivity.AppActivity.Document.LineStore.DecimalSettings.DecimalDigits = (short)ParametersPage.timeFormatCombo.ComboComponent.SelectedItemPosition;
                        MainActivity.AppActivity.Document.LineStore.DecimalSettings.DateFormat = (short)ParametersPage.dateFormatCombo.ComboComponent.SelectedItemPosition;
                    }

                    if (!HasSwitchOption)
                    {
                        ((ToolBar)base.BottomBar).SetButtonVisibility(ResourceIds.GetInt(198031), (ViewStates)ResourceIds.GetInt(198035));
                        ((ToolBar)base.BottomBar).SetButtonVisibility(ResourceIds.GetInt(198039), (ViewStates)ResourceIds.GetInt(198043));
                    }

                    PreviewPage.FillData();
                }
                else if (pageNr == ResourceIds.GetInt(198047))
                {
                    ((ToolBar)base.BottomBar).SetButtonVisibility(ResourceIds.GetInt(198051), (ViewStates)ResourceIds.GetInt(198055));
                    ((ToolBar)base.BottomBar).SetButtonVisibility(ResourceIds.GetInt(198059), (ViewStates)ResourceIds.GetInt(198063));
                }
                base.Indicator.SetCurrentItem(pageNr);
            }
        }

        internal int GetCurrentPageIndex()
        {
            return ((TabPageIndicator)base.Indicator).CurrentPage;
        }
        #endregion

        /// <summary>
        /// Runs ImportStructuredFileData inside a progress dialog titled with the file name without
        /// its extension. OnImportComplete runs when it finishes.
        /// </summary>
        private void ImportFile()
        {
            ProgressDialogTask task = new ProgressDialogTask(
                    this,
                    LocalizedStrings[ResourceIds.GetInt(198095)],
                    LocalizedStrings[ResourceIds.GetInt(198099)] + " " + Path.GetFileNameWithoutExtension(ImportFilePath) + " ...",
                    new ProgressDialogTaskMainProc(ImportStructuredFileData),
                    new ProgressDialogTaskCompleteProc(OnImportComplete),
                    ResourceIds.GetInt(198103) != 0,
                    null);
            task.Execute(new Java.Lang.String[ResourceIds.GetInt(198107)]);
        }

        /// <summary>
        /// Jumps to the looked-up page, fills the report with the stored chainage and line values,
        /// and relabels a toolbar button for the closing step.
        /// </summary>
        private void OpenFilePage(int cPrevChainageColumn, int cPrevLineBegin, int cPrevLineEnd)
        {
            base.Indicator.SetCurrentItem(ResourceIds.GetInt(198067));

            ReportPage.FillData(cPrevChainageColumn, cPrevLineBegin, cPrevLineEnd);

            // set buttons
            ((ToolBar)base.BottomBar).SetButtonVisibility(ResourceIds.GetInt(198071), (ViewStates)ResourceIds.GetInt(198075));
            ((ToolBar)base.BottomBar).SetButtonVisibility(ResourceIds.GetInt(198079), (ViewStates)ResourceIds.GetInt(198083));
            base.BottomBar.SetButtonText(ResourceIds.GetInt(198087), LocalizedStrings[ResourceIds.GetInt(198091)]);
        }

        /// <summary>
        /// A failure shows a toast with the file name on a separate line after CRCR. The report
        /// page opens on both success and failure.
        /// </summary>
        private void OnImportComplete(bool success)
        {
            if (!success)
            {
                MIRITIA.Core.Toast.MakeText(this, LocalizedStrings[ResourceIds.GetInt(198147)] + MIRITIA.Core.Common.CRCR + Path.GetFileName(ImportFilePath), (ToastLength)ResourceIds.GetInt(198151)).Show();
            }

            this.OpenFilePage(this.m_PrevChainageColumn, this.m_PrevLineBegin, this.m_PrevLineEnd);
        }

        /// <summary>
        /// For the looked-up data mode, and only while m_FirstReExport is set, the measures are
        /// checked before loading. If CheckMeasuresF1F2 returns true, a yes/no dialog is shown and
        /// the method returns; ProcCheckMeasures then calls it again. Otherwise the flag is reset
        /// and the method calls itself. That recursive call relies on the new flag value to skip
        /// this block.
        /// </summary>
        private void LoadFileData()
        {
            if ((int)DataMode == ResourceIds.GetInt(198155))
            {
                if (m_FirstReExport)
                {
                    if (ImportExporter.CheckMeasuresF1F2(new TExternal_MeasBookCount(ActiveDocument.Survey.External_MeasBookCount),
                                                        new TExternal_MeasBookType(ActiveDocument.Survey.External_MeasBookType),
                                                        new TExternal_ExportMeasBookMonitorTPS(ActiveDocument.Survey.External_ExportMeasBookMonitorTPS)))
                    {
                        MIRITIA.Messages.MessageWarningYesNo(this, LocalizedStrings[ResourceIds.GetInt(198159)], LocalizedStrings[ResourceIds.GetInt(198163)], new MIRITIA.Messages.MessageProc(ProcCheckMeasures));
                        return;
                    }
                    else
                    {
                        m_FirstReExport = ResourceIds.GetInt(198167) != 0;
                        LoadFileData();
                        return;
                    }
                }
            }

            // The task receives a one-element-style argument array holding a boolean converted to
            // text.
            Java.Lang.String[] importing = new Java.Lang.String[ResourceIds.GetInt(198171)];
            importing[ResourceIds.GetInt(198175)] = new Java.Lang.String((ResourceIds.GetInt(198179) != 0).ToString());

            ProgressDialogTask task = new ProgressDialogTask(
                this,
                LocalizedStrings[ResourceIds.GetInt(198183)],
                LocalizedStrings[ResourceIds.GetInt(198187)],
                new ProgressDialogTaskMainProc(LoadStructuredFileData),
                new ProgressDialogTaskCompleteProc(OnLoadStructuredFileDataComplete),
                ResourceIds.GetInt(198191) != 0,
                null);
            task.Execute(importing);
        }

        #region Procedure
        /// <summary>
        /// Sets m_ReExport from a looked-up default, overrides it when the reply matches the
        /// looked-up button, then resets m_FirstReExport and calls LoadFileData again.
        /// </summary>
        private void ProcCheckMeasures(MIRITIA.Messages.DialogButton reply)
        {
            m_ReExport = ResourceIds.GetInt(198195) != 0;
            if ((int)reply == ResourceIds.GetInt(198199))
            {
                m_ReExport = ResourceIds.GetInt(198203) != 0;
            }

            m_FirstReExport = ResourceIds.GetInt(198207) != 0;
            LoadFileData();
        }

        /// <summary>
        /// Maps dropdown positions 0, 1 and 2 to angle types. Any other index, such as -1 for no
        /// selection, keeps the default from the first lookup.
        /// </summary>
        internal MIRITIA.Core.AngleType ToAngleType(short anglesDropDownListIndex)
        {
            var angleType = (MIRITIA.Core.AngleType)ResourceIds.GetInt(198311);

            switch (anglesDropDownListIndex)
            {
                case 0: angleType = (MIRITIA.Core.AngleType)ResourceIds.GetInt(198315); break;
                case 1: angleType = (MIRITIA.Core.AngleType)ResourceIds.GetInt(198319); break;
                case 2: angleType = (MIRITIA.Core.AngleType)ResourceIds.GetInt(198323); break;
            }

            return angleType;
        }

        /// <summary>
        /// As with imports, the report page opens even after a failed load; only the toast depends
        /// on success.
        /// </summary>
        private void OnLoadStructuredFileDataComplete(bool success)
        {
            if (!success)
            {
                MIRITIA.Core.Toast.MakeText(this, LocalizedStrings[ResourceIds.GetInt(198327)], (ToastLength)ResourceIds.GetInt(198331)).Show();
            }

            this.OpenFilePage(this.m_PrevChainageColumn, this.m_PrevLineBegin, this.m_PrevLineEnd);
        }
        #endregion 

        /// <summary>
        /// Returns whether the language is Slovak. For Czech it returns a looked-up flag instead.
        /// </summary>
        internal bool IsCzechOrSlovakLanguage()
        {
            if (!(MainActivity.AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_CZECH))
            {
                return MainActivity.AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_SLOVAKIA;
            }
            return ResourceIds.GetInt(198335) != 0;
        }

		/// <summary>
		/// Copies the parameters page state into the scheme fields on every call. Then, when the
		/// schema page switch is on, it checks the scheme name and saves the scheme. Each failed
		/// check shows a warning, focuses the name input and returns the looked-up result that
		/// OnBarItemClicked treats as a failure.
		/// </summary>
		private Boolean SaveScheme()
		{
			// SchemeOption changes only for exports with the switch option and the header switch
			// checked; otherwise it keeps its earlier value.
			if (!IsImport && HasSwitchOption)
			{
				if (ParametersPage.headerSwitch.SwitchComponent.Checked)
				{
					SchemeOption = ResourceIds.GetInt(198339);
				}
			}

			// HasHeaderRow is reset on each call, so clearing quoteSwitch between attempts takes
			// effect.
			HasHeaderRow = ResourceIds.GetInt(198343) != 0;

			if (IsImport && HasSwitchOption)
			{
				if (ParametersPage.quoteSwitch.SwitchComponent.Checked)
				{
					HasHeaderRow = ResourceIds.GetInt(198347) != 0;
				}
			}

			SchemeName = ParametersPage.delimiterInput.EditComponent.Text.Trim();

			IncludeFirstRow = ParametersPage.trimSwitch.SwitchComponent.Checked;

			SelectedFormatIndex = (short)ParametersPage.headerCombo.ComboComponent.SelectedItemPosition;

			if (SchemaPage.SwitchInput.SwitchComponent.Checked)
			{
				// The name is trimmed and upper-cased before checking, so "abc" and "ABC" count as
				// the same existing scheme.
				String edit_scheman = SchemaPage.TextInput.EditComponent.Text.Trim().ToUpper();
				if (edit_scheman.Length == 0)
				{
					MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[ResourceIds.GetInt(198351)], LocalizedStrings[ResourceIds.GetInt(198355)]);
					SchemaPage.TextInput.EditComponent.RequestFocus();
					return ResourceIds.GetInt(198359) != 0;
				}
				else if (!MIRITIA.Core.Common.ValidFileName(edit_scheman))
				{
					MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[ResourceIds.GetInt(198363)], LocalizedStrings[ResourceIds.GetInt(198367)]);
					SchemaPage.TextInput.EditComponent.RequestFocus();
					return ResourceIds.GetInt(198371) != 0;
				}
				else if (ParametersPage.ExistsSchema(edit_scheman))
				{
					MIRITIA.Messages.MessageWarningOK(this, LocalizedStrings[ResourceIds.GetInt(198375)], LocalizedStrings[ResourceIds.GetInt(198379)] + MIRITIA.Core.Common.CRCR + LocalizedStrings[ResourceIds.GetInt(198383)]);
					SchemaPage.TextInput.EditComponent.RequestFocus();
					return ResourceIds.GetInt(198387) != 0;
				}

				// Saves the current field values under the upper-cased name, with the mapping
				// indexes and the format index widened to int.
				ImportExporter.SaveSchemeData(
					DataMode,
					edit_scheman,
					Delimiter,
					SchemeOption,
					SchemeName,
					IncludeFirstRow,
					HasHeaderRow,
					ColumnMappings,
					(int)MappingIndex1,
					(int)MappingIndex2,
					(int)MappingIndex3,
					(int)MappingIndex4,
					(int)MappingIndex5,
					(int)SelectedFormatIndex);
				return ResourceIds.GetInt(198391) != 0;
			}

			return ResourceIds.GetInt(198395) != 0;
		}

        #region TapPageAdapter
        /// <summary>
        /// Maps pager positions to the activity's page fields. It creates each fragment once and
        /// reuses it afterwards, so the activity and its fragments share a single instance per
        /// page.
        /// </summary>
        public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            private ImportASCIIActivity m_Activity;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, ImportASCIIActivity activity)
                : base(fm)
            {
                m_Activity = activity;
            }

            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment fragment = null;
                switch (position)
                {
                    case PAGES_PARAM:
                        if (m_Activity.ParametersPage == null)
                        {
                            m_Activity.ParametersPage = new ImportASCII_Page1Fragment(m_Activity);
                        }
                        fragment = m_Activity.ParametersPage;
                        break;
                    case PAGES_FIELDS:
                        if (m_Activity.FieldsPage == null)
                        {
                            m_Activity.FieldsPage = new ImportASCII_Page2Fragment(m_Activity);
                        }
                        fragment = m_Activity.FieldsPage;
                        break;
                    case PAGES_PREVIEW:
                        if (m_Activity.PreviewPage == null)
                        {
                            m_Activity.PreviewPage = new ImportASCII_Page3Fragment(m_Activity);
                        }
                        fragment = m_Activity.PreviewPage;
                        break;
                    case PAGES_SCHEMA:
                        if (m_Activity.SchemaPage == null)
                        {
                            m_Activity.SchemaPage = new ImportASCII_Page4Fragment(m_Activity);
                        }
                        fragment = m_Activity.SchemaPage;
                        break;
                    case PAGES_REPORT:
                        if (m_Activity.ReportPage == null)
                        {
                            m_Activity.ReportPage = new ImportASCII_Page5Fragment(m_Activity);
                        }
                        fragment = m_Activity.ReportPage;
                        break;
                    // Positions outside 0 to 4 get a blank fragment. This can only happen if
                    // TabTitles is longer than five entries.
                    default:
                        fragment = new Android.Support.V4.App.Fragment();
                        break;
                }
                return fragment;
            }

            public override int Count
            {
                get { return m_Activity.TabTitles.Length; }
            }

            public String GetTitle(int position)
            {
                // The modulo keeps any position inside TabTitles; for example, with five titles
                // position 7 shows title 2. Titles are upper-cased.
                return m_Activity.TabTitles[position % m_Activity.TabTitles.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                // Every tab reports itself as visible.
                return true;
            }
        }
        #endregion
    }
}
