/*
 * An Android dialog that collects export options for point data and returns them to the caller. On
 * creation it loads localized labels, binds the panels and pre-fills them from
 * AppSettings.GSIExport, falling back to the document's GPS code separator when no separator is
 * saved. Choosing a data type rebuilds the sub-format combo, and choosing a sub-format or flipping
 * the attribute switch shows or hides the dependent panels. On OK, getDataType turns the two combo
 * positions into a TImportExportASCIIData value; that value and the options go into the result
 * Intent under the PARAM_ keys and are saved back to AppSettings. In simple-export mode most
 * panels are hidden and only the data type and the overwrite switch are returned.
 */
using System;
using System.Collections;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.ImportExport;
using static MIRITIA.Components.UI.ToolBar;

namespace XPAD.ImportExport
{
    
    [Activity(Label = "dlgImpExpGSI")]
    public class ExportGSIActivity : BaseActivity, IOnBarListener
    {
        /// <summary>
        /// Positions of the Cancel and OK buttons in BottomBar, matching the order InizializeForm
        /// adds them; OnBarItemClicked compares against the literals 0 and 1 rather than these
        /// constants.
        /// </summary>
        const short BUTTON_CLOSE = 0;
        const short BUTTON_OK = 1;
        /// <summary>
        /// Keys for the result Intent extras. PARAM_DATATYPE holds the enum cast to short and is
        /// always set. PARAM_OVERWRITE_POINTS is set only in simple export; the separator and the
        /// four attribute flags are set only otherwise.
        /// </summary>
        public const  string PARAM_DATATYPE          = "_dataType";
        public const  string PARAM_ATTRIBUTES        = "_attributes";
        public const  string PARAM_SEPARATOR         = "_separator";
        public const  string PARAM_MERGEATTRIBUTES   = "_mergeAttributes";
        public const  string PARAM_CODEATTRIBUTE     = "_codeattribute";
        public const  string PARAM_ATTRIBUTES_BEFORE = "_attributesBefore";
        public const  string PARAM_OVERWRITE_POINTS  = "_overwritePoints";

        PanelLabelInput   PanelFileName;
        PanelComboInput   PanelDataType;
        PanelComboInput   PanelDataSep;
        PanelSwitchInput  PanelSwitchAttr;
        PanelSwitchInput  PanelSwitchMergeATTR;
        PanelSwitchInput  PanelSwitchATTRBefore;
        PanelSwitchInput  PanelSwitchInsertCode;
        PanelComboInput   PanelComboOverwrite;
        PanelSwitchInput  PanelCheckPoints;

        #region velocizzazione

        /// <summary>
        /// Read by InizializeForm during OnCreate, so it only affects the form if it is set before
        /// OnCreate runs.
        /// </summary>
        internal bool IsSimpleExport = false;

        /// <summary>
        /// Holds the saved sub-format position from getValuesFromParameters until the first
        /// data-type selection uses it; after that it is forced to 5.
        /// </summary>
        int DataType = 0;
        /// <summary>
        /// Data-type labels: two entries in simple export, three otherwise. Positions 0, 1 and 2
        /// drive the branches in getDataType.
        /// </summary>
        ArrayList LisItem;
        /// <summary>
        /// Separator labels whose positions 0 to 5 must line up with the characters ; , : - | #
        /// chosen on OK and with the NumSep lookup; the last entry is a literal "#".
        /// </summary>
        ArrayList LisItemnoAttr;
        #endregion
        /// <summary>
        /// Localized strings indexed by fixed positions; this class reads indices 2 through 32.
        /// </summary>
        string[] CellLabels;

        public ExportGSIActivity() : base(AppBarOptions.None)
        {
        }
        /// <summary>
        /// The labels must be loaded and the layout set before InizializeForm, which indexes
        /// CellLabels and calls FindViewById.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            CellLabels = LanguageManager.LoadStrings(Resource.Array.ExportGSIStrings);
            SetContentView(Resource.Layout.LayoutimpexpGSIdlg);
            InizializeForm();
        }
        /// <summary>
        /// Only BottomBar clicks are handled. Position 0 returns Canceled with no data; position 1
        /// builds the result Intent and persists the choices.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                if (position == 0)
                {
                    SetResult(Result.Canceled);
                    Finish();
                }
                if (position == 1)
                {
                    Intent resultIntent = new Intent();
                    // getDataType reads both combos, so the result depends on what the user
                    // currently has selected in each of them.
                    TImportExportASCIIData ImportExportType = getDataType();
                    // A position outside 0–5 keeps ";". For example, position 4 yields "|".
                    string pSeparator = @";";
                    if (PanelDataSep.ComboComponent.SelectedItemPosition == 0) {
                        pSeparator = @";";
                    } else if (PanelDataSep.ComboComponent.SelectedItemPosition == 1) {
                        pSeparator = @",";
                    } else if (PanelDataSep.ComboComponent.SelectedItemPosition == 2) {
                        pSeparator = @":";
                    } else if (PanelDataSep.ComboComponent.SelectedItemPosition == 3) {
                        pSeparator = @"-";
                    } else if (PanelDataSep.ComboComponent.SelectedItemPosition == 4) {
                        pSeparator = @"|";
                    } else if (PanelDataSep.ComboComponent.SelectedItemPosition == 5) {
                        pSeparator = @"#";
                    }

                    // These defaults apply to every type except ExportPointsWeb and
                    // ExportPointsWebExt; for the other types the switch states are ignored, and
                    // the defaults are both sent and written back to AppSettings.
                    bool Attribute = true;
                    bool CodeAsAttr = true;
                    bool MergeAttribute = true;
                    bool Attr_Before = false;
                    if (ImportExportType == TImportExportASCIIData.ExportPointsWeb || ImportExportType == TImportExportASCIIData.ExportPointsWebExt)
                    {
                        Attribute = PanelSwitchAttr.SwitchComponent.Checked;
                        CodeAsAttr = PanelSwitchInsertCode.SwitchComponent.Checked;
                        Attr_Before = PanelSwitchATTRBefore.SwitchComponent.Checked;
                        MergeAttribute = PanelSwitchMergeATTR.SwitchComponent.Checked;
                    }
                    resultIntent.PutExtra(PARAM_DATATYPE, (short)ImportExportType);
                    if (IsSimpleExport)
                        resultIntent.PutExtra(PARAM_OVERWRITE_POINTS, PanelCheckPoints.SwitchComponent.Checked);
                    else
                    {
                        resultIntent.PutExtra(PARAM_ATTRIBUTES, Attribute);
                        resultIntent.PutExtra(PARAM_SEPARATOR, pSeparator);
                        resultIntent.PutExtra(PARAM_MERGEATTRIBUTES, MergeAttribute);
                        resultIntent.PutExtra(PARAM_CODEATTRIBUTE, CodeAsAttr);
                        resultIntent.PutExtra(PARAM_ATTRIBUTES_BEFORE, Attr_Before);
                    }
                    // DataType is saved in both modes, so the next opening of the dialog
                    // preselects it. The separator and attribute settings are saved only for a
                    // full export.
                    MainActivity.AppActivity.AppSettings.GSIExport.DataType = ImportExportType;
                    if (!IsSimpleExport)
                    {
                        MainActivity.AppActivity.AppSettings.GSIExport.Attribute = Attribute;
                        MainActivity.AppActivity.AppSettings.GSIExport.Attribute_Before = Attr_Before;
                        MainActivity.AppActivity.AppSettings.GSIExport.CodeAsAttribute = CodeAsAttr;
                        MainActivity.AppActivity.AppSettings.GSIExport.Separator = pSeparator;
                        MainActivity.AppActivity.AppSettings.GSIExport.MergeAttribute = MergeAttribute;
                    }
                    SetResult(Result.Ok, resultIntent);
                    Finish();
                }

            }
        }
        /// <summary>
        /// The order of steps matters. Labels and combo lists are built first, and
        /// getValuesFromParameters fills DataType before the ItemSelected handlers are attached.
        /// The data-type spinner is set last, so its selection can rebuild the sub-format combo
        /// using the saved sub-position.
        /// </summary>
        void InizializeForm()
        {
            AppBar.Title = CellLabels[2];
            BottomBar.AddButton(BottomBarButton.Cancel);
            BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.AddButton(BottomBarButton.Space);
            BottomBar.RegisterBarListener(this);
            PanelFileName = FindViewById<PanelLabelInput>(Resource.Id.panelFileName);
            PanelDataType = FindViewById<PanelComboInput>(Resource.Id.PanelDataType);
            PanelDataSep = FindViewById<PanelComboInput>(Resource.Id.PanelDataSep);
            PanelSwitchAttr = FindViewById<PanelSwitchInput>(Resource.Id.PanelSwitchAttr);
            PanelSwitchMergeATTR = FindViewById<PanelSwitchInput>(Resource.Id.PanelSwitchMergeATTR);
            PanelSwitchATTRBefore = FindViewById<PanelSwitchInput>(Resource.Id.PanelSwitchATTRBefore);
            PanelSwitchInsertCode = FindViewById<PanelSwitchInput>(Resource.Id.PanelSwitchInsertCode);
            PanelComboOverwrite = FindViewById<PanelComboInput>(Resource.Id.PanelCombOverwrite);
            PanelCheckPoints = FindViewById<PanelSwitchInput>(Resource.Id.panelCheckPoints);

            PanelFileName.Caption = CellLabels[3];
            PanelDataType.Caption = CellLabels[4];
            PanelDataSep.Caption = CellLabels[10];
            PanelSwitchAttr.Caption = CellLabels[7];
            PanelSwitchMergeATTR.Caption = CellLabels[11];
            PanelSwitchATTRBefore.Caption = CellLabels[8];
            PanelSwitchInsertCode.Caption = CellLabels[9];
            PanelComboOverwrite.Caption = CellLabels[5];
            PanelCheckPoints.Caption = CellLabels[6];
            // The remaining switches are pre-filled further down, after the attribute switch's
            // change handler has been attached.
            PanelSwitchATTRBefore.SwitchComponent.Checked = MainActivity.AppActivity.AppSettings.GSIExport.Attribute_Before;
            LisItem = new ArrayList();
            LisItem.Add(CellLabels[12]);
            int NumAll = LisItem.Add(CellLabels[13]);

            // Simple mode keeps only the two-entry data-type list, hides the separator, sub-format
            // and attribute panels, and shows the overwrite-points switch instead.
            if (IsSimpleExport)
            {
                PanelComboOverwrite.Visibility = Android.Views.ViewStates.Gone;
                PanelDataSep.Visibility = Android.Views.ViewStates.Gone;
                PanelSwitchATTRBefore.Visibility = Android.Views.ViewStates.Gone;
                PanelSwitchInsertCode.Visibility = Android.Views.ViewStates.Gone;
                PanelSwitchMergeATTR.Visibility = Android.Views.ViewStates.Gone;
                PanelSwitchAttr.Visibility = Android.Views.ViewStates.Gone;
                PanelCheckPoints.Visibility = Android.Views.ViewStates.Visible;
            }
            else
                LisItem.Add(CellLabels[14]);

            LisItemnoAttr = new ArrayList();
            int NumAttr = LisItemnoAttr.Add(CellLabels[15]);
            int NumPRJ = LisItemnoAttr.Add(CellLabels[16]);
            int NumPRJZ = LisItemnoAttr.Add(CellLabels[17]);
            int NumTACHEO = LisItemnoAttr.Add(CellLabels[18]);
            LisItemnoAttr.Add(CellLabels[19]);
            int NumWebGIS = LisItemnoAttr.Add(@"#");

            int NumSep;
            // When no separator has been saved yet, the document's multiple-code separator is
            // used. For example, "|" maps to position 4, and any unmatched value, including ";",
            // maps to position 0.
            if (MainActivity.AppActivity.AppSettings.GSIExport.Separator == "")
            {
                if (MainActivity.AppActivity.Document.GpsSettings.MultipleCodeSeparator == ",")
                    NumSep = 1;
                else if (MainActivity.AppActivity.Document.GpsSettings.MultipleCodeSeparator == ":")
                    NumSep = 2;
                else if (MainActivity.AppActivity.Document.GpsSettings.MultipleCodeSeparator == "-")
                    NumSep = 3;
                else if (MainActivity.AppActivity.Document.GpsSettings.MultipleCodeSeparator == "|")
                    NumSep = 4;
                else if (MainActivity.AppActivity.Document.GpsSettings.MultipleCodeSeparator == "#")
                    NumSep = 5;
                else NumSep = 0;
            }
            else
            {
                if (MainActivity.AppActivity.AppSettings.GSIExport.Separator == @";")
                    NumSep = 0;
                else if (MainActivity.AppActivity.AppSettings.GSIExport.Separator == @",")
                    NumSep = 1;
                else if (MainActivity.AppActivity.AppSettings.GSIExport.Separator == @":")
                    NumSep = 2;
                else if (MainActivity.AppActivity.AppSettings.GSIExport.Separator == @"-")
                    NumSep = 3;
                else if (MainActivity.AppActivity.AppSettings.GSIExport.Separator == @"|")
                    NumSep = 4;
                else if (MainActivity.AppActivity.AppSettings.GSIExport.Separator == @"#")
                    NumSep = 5;
                else NumSep = 0;
            }

            PanelDataSep.ComboComponent.SetSpinner(PanelDataSep.Caption,
                                LisItemnoAttr, NumSep);
          
            // The handler is attached before the saved Attribute value is applied. If setting
            // Checked raises OnChangedValue, the two dependent switches then follow the saved
            // state.
            PanelSwitchAttr.SwitchComponent.OnChangedValue += PanelSwitchAttr_SwitchComponent_OnChangedValue;
            PanelSwitchAttr.SwitchComponent.Checked = MainActivity.AppActivity.AppSettings.GSIExport.Attribute;
            PanelSwitchInsertCode.SwitchComponent.Checked = MainActivity.AppActivity.AppSettings.GSIExport.CodeAsAttribute;
            PanelSwitchMergeATTR.SwitchComponent.Checked = MainActivity.AppActivity.AppSettings.GSIExport.MergeAttribute;

            int DataPos;
            // The second output goes into the DataType field, which
            // PanelDataType_ComboComponent_ItemSelected later uses as the initial sub-format
            // position.
            getValuesFromParameters(out DataPos, out DataType);
            PanelDataType.ComboComponent.ItemSelected += PanelDataType_ComboComponent_ItemSelected;
            PanelComboOverwrite.ComboComponent.ItemSelected += PanelComboOverwrite_ComboComponent_ItemSelected;
            PanelDataType.ComboComponent.SetSpinner(PanelDataType.Caption,
                                LisItem, DataPos);
        }
        /// <summary>
        /// Maps the pair of combo positions back to an export type. For example, data type 0 with
        /// sub-format 1 gives ExportPointsGSI16, and data type 1 gives ExportPointsPRJ whatever the
        /// sub-format. Any pair not matched falls through to ExportPointsWeb.
        /// </summary>
        TImportExportASCIIData getDataType()
        {
            if (PanelDataType.ComboComponent.SelectedItemPosition == 0)
            {
               
                switch (PanelComboOverwrite.ComboComponent.SelectedItemPosition)
                {
                    case 0:
                        return TImportExportASCIIData.ExportPointsGSI8;
                    case 1:
                        return TImportExportASCIIData.ExportPointsGSI16;
                    case 2:
                        return TImportExportASCIIData.ExportPointsGSI;
                    default:
                        break;
                }
            }
            else if (PanelDataType.ComboComponent.SelectedItemPosition == 1)
            {
                return TImportExportASCIIData.ExportPointsPRJ;
            }
            else if (PanelDataType.ComboComponent.SelectedItemPosition == 2)
            {
                // Under the third data type positions 0 to 3 map to HD, EXT, GSI and TACHEO. The
                // order must stay in step with getValuesFromParameters and with the labels added
                // in PanelDataType_ComboComponent_ItemSelected.
                switch (PanelComboOverwrite.ComboComponent.SelectedItemPosition)
                {
                    case 0:
                        return TImportExportASCIIData.ExportPointsPRJZHD;
                    case 1:
                        return TImportExportASCIIData.ExportPointsPRJZEXT;
                    case 2:
                        return TImportExportASCIIData.ExportPointsPRJZGSI;
                    case 3:
                        return TImportExportASCIIData.ExportPointsPRJZTACHEO;
                    default:
                        break;
                }
            }
            return TImportExportASCIIData.ExportPointsWeb;
        }
        /// <summary>
        /// Inverse of getDataType for the saved type: pSelPos is the data-type position and
        /// pSepPos, despite its name, is the sub-format position. For example,
        /// ExportPointsPRJZTACHEO gives 2 and 3. A saved type that matches no branch, such as
        /// ExportPointsWeb, leaves 8 and 1.
        /// </summary>
        void getValuesFromParameters(out int pSelPos,out int pSepPos) {
            pSelPos = 8;
            pSepPos = 1;
            if (MainActivity.AppActivity.AppSettings.GSIExport.DataType == TImportExportASCIIData.ExportPointsGSI8)
            {
                pSelPos = 0;
                pSepPos = 0;
            }
            else if (MainActivity.AppActivity.AppSettings.GSIExport.DataType == TImportExportASCIIData.ExportPointsGSI16)
            {
                pSelPos = 0;
                pSepPos = 1;
            }
            else if (MainActivity.AppActivity.AppSettings.GSIExport.DataType == TImportExportASCIIData.ExportPointsGSI)
            {
                pSelPos = 0;
                pSepPos = 2;
            }
            else if (MainActivity.AppActivity.AppSettings.GSIExport.DataType == TImportExportASCIIData.ExportPointsPRJ)
            {
                pSelPos = 1;
                pSepPos = 8;
            }
            else if (MainActivity.AppActivity.AppSettings.GSIExport.DataType == TImportExportASCIIData.ExportPointsPRJZEXT)
            {
                pSelPos = 2;
                pSepPos = 1;
            }
            else if (MainActivity.AppActivity.AppSettings.GSIExport.DataType == TImportExportASCIIData.ExportPointsPRJZHD)
            {
                pSelPos = 2;
                pSepPos = 0;
            }
            else if (MainActivity.AppActivity.AppSettings.GSIExport.DataType == TImportExportASCIIData.ExportPointsPRJZGSI)
            {
                pSelPos = 2;
                pSepPos = 2;
            }
            else if (MainActivity.AppActivity.AppSettings.GSIExport.DataType == TImportExportASCIIData.ExportPointsPRJZTACHEO)
            {
                pSelPos = 2;
                pSepPos = 3;
            }
        }
        /// <summary>
        /// Rebuilds the sub-format list for the chosen data type: three entries for position 0, one
        /// for position 1 and four for position 2. Most entries join two label strings. The list
        /// order must match the switch cases in getDataType.
        /// </summary>
        void PanelDataType_ComboComponent_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            if (!IsSimpleExport)
            {
                ArrayList LisOver = new ArrayList();

                switch (e.Position)
                {
                    case 0:
                        LisOver.Add(CellLabels[20]);
                        int NumOver1 = LisOver.Add(CellLabels[21] + CellLabels[22]);
                        int NumOver2 = LisOver.Add(CellLabels[23] + CellLabels[24]);
                        break;
                    case 1:
                        int NumOverPRJ = LisOver.Add(CellLabels[32]);
                        break;
                    case 2:
                        int n = LisOver.Add(CellLabels[25]);
                        LisOver.Add(CellLabels[26] + CellLabels[27]);
                        LisOver.Add(CellLabels[28] + CellLabels[29]);
                        int NumOver23 = LisOver.Add(CellLabels[30] + CellLabels[31]);
                        break;
                    default:
                        break;
                }
                // The first rebuild selects the saved sub-position held in DataType. Setting it to
                // 5 afterwards means later data-type changes do not reapply the saved choice.
                PanelComboOverwrite.ComboComponent.SetSpinner(PanelComboOverwrite.Caption,
                                            LisOver, DataType);
                DataType = 5;
            }
        }
        /// <summary>
        /// Data type 2 with sub-format 0 or 1, and data type 0 with sub-format 7, hide the
        /// attribute, merge and separator panels, the two dependent switches, and the combo's
        /// separator line. In every other case those panels are shown, and the two dependent
        /// switches follow the attribute switch.
        /// </summary>
        void PanelComboOverwrite_ComboComponent_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            if (!IsSimpleExport)
            {
                ViewStates PropVisibility = ViewStates.Visible;
                if (((PanelDataType.ComboComponent.SelectedItemPosition == 0)
                    && (PanelComboOverwrite.ComboComponent.SelectedItemPosition == 7))
                    || ((PanelDataType.ComboComponent.SelectedItemPosition == 2)
                    && (PanelComboOverwrite.ComboComponent.SelectedItemPosition == 0))
                    || ((PanelDataType.ComboComponent.SelectedItemPosition == 2)
                    && (PanelComboOverwrite.ComboComponent.SelectedItemPosition == 1)))
                {
                    PropVisibility = ViewStates.Gone;
                    PanelSwitchATTRBefore.Visibility = ViewStates.Gone;
                    PanelSwitchInsertCode.Visibility = ViewStates.Gone;
                }
                else if (PanelSwitchAttr.SwitchComponent.Checked)
                {
                    PanelSwitchATTRBefore.Visibility = ViewStates.Visible;
                    PanelSwitchInsertCode.Visibility = ViewStates.Visible;
                }
                else
                {
                    PanelSwitchATTRBefore.Visibility = ViewStates.Gone;
                    PanelSwitchInsertCode.Visibility = ViewStates.Gone;
                }
                PanelComboOverwrite.Separator_Visibility = PropVisibility;
                PanelSwitchAttr.Visibility = PropVisibility;
                PanelSwitchMergeATTR.Visibility = PropVisibility;
                PanelDataSep.Visibility = PropVisibility;
            }
        }
        /// <summary>
        /// Shows the "attributes before" and "insert code" switches only while the attribute switch
        /// is on. It does not recheck the data-type and sub-format combination used in the combo
        /// handler.
        /// </summary>
        void PanelSwitchAttr_SwitchComponent_OnChangedValue(object sender, System.EventArgs e)
        {
            if (!IsSimpleExport)
            {
                if (PanelSwitchAttr.SwitchComponent.Checked)
                {
                    PanelSwitchATTRBefore.Visibility = ViewStates.Visible;
                    PanelSwitchInsertCode.Visibility = ViewStates.Visible;
                }
                else
                {
                    PanelSwitchATTRBefore.Visibility = ViewStates.Gone;
                    PanelSwitchInsertCode.Visibility = ViewStates.Gone;
                }
            }
        }
    }



}
