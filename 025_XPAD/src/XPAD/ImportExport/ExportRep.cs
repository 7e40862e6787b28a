/*
 * Shows the result counts of an import or export run on a read-only form. OnCreate reads the
 * format name, the type, the added, ignored and renamed counts and the overwrite flag from the
 * launching intent, then loads the layout. ActivityControl then sets the title, the bottom bar
 * buttons, the captions for each type, the disabled count values and which count rows are visible.
 * ExportReport reuses this whole flow. It differs only by setting IsExport before the base
 * OnCreate runs, which switches the title string and makes all three count rows visible.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using Newtonsoft.Json.Linq;

namespace XPAD.ImportExport
{
    /// <summary>
    /// Activity, which shows data, which returned from import
    /// </summary>
    [Activity(Label = "ImportReport")]        
    public class ImportReport : BaseActivity, ToolBar.IOnBarListener
    {
        #region Consts

        /// <summary>
        /// Type
        /// </summary>
        public const string PARAM_REPORT_TYPE = "_type";

        /// <summary>
        /// Format
        /// </summary>
        public const string PARAM_REPORT_FORMAT = "_format";

        /// <summary>
        /// Count of added points
        /// </summary>
        public const string PARAM_REPORT_ADD_COUNT = "_add";

        /// <summary>
        /// Count of ignored points
        /// </summary>
        public const string PARAM_REPORT_IGNORED_COUNT = "_ignore";

        /// <summary>
        /// Count of renamed points
        /// </summary>
        public const string PARAM_REPORT_RENAME_COUNT = "_rename";

        /// <summary>
        /// Points overwritten
        /// </summary>
        public const string PARAM_REPORT_OVERWRITE_POINTS = "_overwritePoints";

        /// <summary>
        /// Fallback passed to GetShortExtra when the intent carries no type; it is cast to
        /// ImportExportType like any stored value.
        /// </summary>
        private const short DEFAULT_TYPE = 0;

        #endregion

        #region Variables

        /// <summary>
        /// Set by ExportReport before the base OnCreate runs. It must be set before ActivityControl
        /// runs, because that is the only place the title and the row visibility read it.
        /// </summary>
        internal bool IsExport;

        string[] LanguageStrings = null;

        string m_FormatName;
        ImportExportType m_Type;
        int m_AddedCount;
        int m_IgnoredCount;
        int m_RenamedCount;
        /// <summary>
        /// When true, the third row on the field-book export types is captioned as rewrites instead
        /// of renames.
        /// </summary>
        bool m_IsOverwritePoints;

        PanelLabelInput m_InputFormat;
        PanelIntegerInput m_InputAddedCount;
        PanelIntegerInput m_InputIgnoredCount;
        PanelIntegerInput m_InputRenamedCount;
        
        #endregion

        #region Constructor

        /// <summary>
        /// Class constructor
        /// </summary>
        public ImportReport() : base(AppBarOptions.None) {}

        #endregion

        #region Activity

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Loaded before ActivityControl, which takes every title and caption from this array.
            LanguageStrings = LanguageManager.LoadStrings(Cns.Intro_Strings);

            // A missing format name becomes an empty string, so the title concatenation still
            // works; missing counts default to 0 and the overwrite flag defaults to false.
            m_FormatName = Intent.GetStringExtra(Cns.Intro_FormatName) ?? "";
            m_Type = (ImportExportType)Intent.GetShortExtra(Cns.Intro_Type, DEFAULT_TYPE);
            m_AddedCount = Intent.GetIntExtra(PARAM_REPORT_ADD_COUNT, 0);
            m_IgnoredCount = Intent.GetIntExtra(PARAM_REPORT_IGNORED_COUNT, 0);
            m_RenamedCount = Intent.GetIntExtra(PARAM_REPORT_RENAME_COUNT, 0);
            m_IsOverwritePoints = Intent.GetBooleanExtra(PARAM_REPORT_OVERWRITE_POINTS, false);

            // The layout must be set before ActivityControl, whose FindViewById calls look up the
            // panels in it.
            SetContentView(Resource.Layout.EditString);

            ActivityControl();
        }		
        
        #endregion

        #region ToolBar Interface

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only bottom bar position 0 sets Ok and closes the activity; that is the OK button,
            // added first in ActivityControl. Clicks on other positions or from other bars do
            // nothing.
            if(sender == base.BottomBar)
            {
                switch(position)
                {
                    case 0:
                        SetResult(Result.Ok);
                        Finish();
                        break;
                }
            }
        }

        #endregion

        #region Functions

        void ActivityControl()
        {
            if(IsExport)
            {
                AppBar.Title = LanguageStrings[Cns.Intro_Activity_Import_Report] + XpadConsts.TITLE_DELIMITER + m_FormatName;
            }else
            {
                AppBar.Title = LanguageStrings[Cns.Intro_Activity_Export_Report] + XpadConsts.TITLE_DELIMITER + m_FormatName;
            }

            // The order of these calls sets the positions seen in OnBarItemClicked: OK is 0,
            // Cancel is 1 and Help is 2.
            BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.AddButton(BottomBarButton.Cancel);
            BottomBar.AddButton(BottomBarButton.Help);

            BottomBar.RegisterBarListener(this);

            //// Get form controls
            this.m_InputFormat = FindViewById<PanelLabelInput>(Resource.Id.EditString_Component);

            this.m_InputAddedCount = FindViewById<PanelIntegerInput>(Resource.Id.Edit_Count1);
            this.m_InputIgnoredCount = FindViewById<PanelIntegerInput>(Resource.Id.Edit_Count2);
            this.m_InputRenamedCount = FindViewById<PanelIntegerInput>(Resource.Id.Edit_Count3);

            //// Captions
            m_InputFormat.Caption = LanguageStrings[Cns.Intro_Export_Format];  

            // Field-book exports caption all three rows, and the third caption depends on the
            // overwrite flag. The field-book import also captions all three rows, with renamed
            // always used for the third. The other listed types caption only the added row, and
            // unlisted types get no count caption here.
            if((m_Type == ImportExportType.Export_FieldBook_Y2012) || (m_Type == ImportExportType.Export_FieldBook_Y2007))
            {
                m_InputAddedCount.Caption = LanguageStrings[Cns.Intro_Export_Report_Count];
                m_InputIgnoredCount.Caption = LanguageStrings[Cns.Intro_Export_Report_Ignored];
                if(m_IsOverwritePoints){
                    m_InputRenamedCount.Caption = LanguageStrings[Cns.Intro_Export_Report_Rewrites];
                }else{
                    m_InputRenamedCount.Caption = LanguageStrings[Cns.Intro_Export_Report_Renamed];
                }
                
            }else if((m_Type == ImportExportType.Export_GeoBook_Y2012) || (m_Type == ImportExportType.Export_GeoBook_Y2007))
            {
                m_InputAddedCount.Caption = LanguageStrings[Cns.Intro_Export_Report_Count];
            }else if(m_Type == ImportExportType.Import_FieldBook)
            {
                m_InputAddedCount.Caption = LanguageStrings[Cns.Intro_Export_Report_Count];
                m_InputIgnoredCount.Caption = LanguageStrings[Cns.Intro_Export_Report_Ignored];
                m_InputRenamedCount.Caption = LanguageStrings[Cns.Intro_Export_Report_Renamed];
            }else if(m_Type == ImportExportType.Import_StandardTextFile)
            {
                m_InputAddedCount.Caption = LanguageStrings[Cns.Intro_Export_Report_Count];
            }else if(m_Type == ImportExportType.Export_TheBook)
            {
                m_InputAddedCount.Caption = LanguageStrings[Cns.Intro_Export_Report_Count];
            }else if(m_Type == ImportExportType.Export_OsservatoreEST20)
            {
                m_InputAddedCount.Caption = LanguageStrings[Cns.Intro_Export_Report_Count];
            }

            //// Values
            m_InputAddedCount.EditComponent.Enabled = false;
            m_InputIgnoredCount.EditComponent.Enabled = false;
            m_InputRenamedCount.EditComponent.Enabled = false;

            // Values are written to all three rows whatever the type, including rows hidden below;
            // the disabled editors make the form display-only.
            m_InputAddedCount.EditComponent.Value = m_AddedCount;
            m_InputIgnoredCount.EditComponent.Value = m_IgnoredCount;
            m_InputRenamedCount.EditComponent.Value = m_RenamedCount;

            // Export screens show all three rows and return early, skipping the type checks and
            // hiding below.
            if(IsExport)
            {
                m_InputAddedCount.Visibility = ViewStates.Visible;
                m_InputIgnoredCount.Visibility = ViewStates.Visible;
                m_InputRenamedCount.Visibility = ViewStates.Visible;
                return;
            }

            // On the import screen the field-book types still show all three counts.
            if((m_Type == ImportExportType.Export_FieldBook_Y2012) || (m_Type == ImportExportType.Export_FieldBook_Y2007) || (m_Type == ImportExportType.Import_FieldBook))
            {
                m_InputAddedCount.Visibility = ViewStates.Visible;
                m_InputIgnoredCount.Visibility = ViewStates.Visible;
                m_InputRenamedCount.Visibility = ViewStates.Visible;
                return;
            }

            // Any remaining import type, for example Import_StandardTextFile, shows only the added
            // row, and that row's separator is hidden too.
            m_InputAddedCount.Visibility = ViewStates.Visible;
            m_InputIgnoredCount.Visibility = ViewStates.Gone;
            m_InputRenamedCount.Visibility = ViewStates.Gone;
            m_InputAddedCount.Separator_Visibility = ViewStates.Gone;
        }

        #endregion
    }

    [Activity(Label = "ExportReport")]
    public class ExportReport : ImportReport
    {
        public ExportReport() : base() {}

        protected override void OnCreate(Bundle bundle)
        {
            // Must be set before base.OnCreate, which calls ActivityControl, where the flag is
            // read.
            IsExport = true;

            base.OnCreate(bundle);
        }
    }
}
