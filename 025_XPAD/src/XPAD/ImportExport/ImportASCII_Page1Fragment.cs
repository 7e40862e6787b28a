/*
 * Builds and runs the first page of the ASCII import/export screen: it picks a data type, a saved
 * scheme and a separator, plus header and, for export, decimal options. The constructor fills the
 * choice lists from the activity's mode (import, monitoring or export) and the feature license.
 * OnCreateView binds the panel controls and wires their listeners, then FillData loads the
 * spinners from the saved positions. Picking a data type rebuilds the scheme list, and picking a
 * scheme copies its stored values into the activity and the controls. OnPause writes the controls
 * back into the activity and app settings, so the cur_* positions carry the user's choices to the
 * next OnCreateView.
 */
using System;
using Android.Views;
using Android.Widget;
using System.Collections;

using MIRITIA.Components.UI;
using MIRITIA.Core;

using Android.OS;
using MIRITIA.ImportExport;
using Surveying;

namespace XPAD.ImportExport
{
    public partial class ImportASCII_Page1Fragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Root of the inflated layout; it stays null until OnCreateView runs, and UpdateData
        /// checks this before touching any control.
        /// </summary>
        public View view = null;
        /// <summary>
        /// Owner activity that holds the import/export state this page reads and writes; only the
        /// one-argument constructor sets it, and every method here dereferences it.
        /// </summary>
        internal ImportASCIIActivity activity;

        private PanelLabelInput generalSettintsLabel;
        internal PanelComboInput dataTypeCombo;
        internal PanelComboInput schemaCombo;
        internal PanelComboInput encodingCombo;
        internal PanelTextInput customValueInput;
        internal PanelIntegerInput widthInput;
        internal PanelSwitchInput headerSwitch;
        internal PanelSwitchInput quoteSwitch;
        internal PanelTextInput delimiterInput;
        internal PanelSwitchInput trimSwitch;
        internal PanelComboInput thousandsCombo;
        internal PanelComboInput decimalCombo;
        internal PanelComboInput dateOrderCombo;
        internal PanelComboInput timeFormatCombo;
        internal PanelComboInput dateFormatCombo;

        private PanelLabelInput AdvancedSettingsLabel;
        internal PanelComboInput headerCombo;

        /// <summary>
        /// Display texts for dataTypeCombo; each position lines up with the same position in
        /// dataTypeList, which holds the matching data mode.
        /// </summary>
        ArrayList dataList = null;
        ArrayList dataTypeList = null;
        /// <summary>
        /// Scheme names for schemaCombo, rebuilt by FillSchemaData for the current data mode, with
        /// one localized entry appended after the loaded schemes.
        /// </summary>
        ArrayList schemaList = null;
        /// <summary>
        /// Separator choices shown in encodingCombo: two table strings and three localized texts,
        /// five entries in all.
        /// </summary>
        ArrayList delimiterCharList = null;
        /// <summary>
        /// Three localized choices shown in headerCombo; FillCtrlWithSchema checks a scheme's
        /// format index against this count.
        /// </summary>
        ArrayList encodingList = null;
        /// <summary>
        /// Spinner positions kept across view re-creation: OnPause stores them and FillData or
        /// FillSchemaData feeds them back into the spinners.
        /// </summary>
        int cur_data_pos = 0;
        int cur_schema_pos = 0;
        int cur_delimiter_pos = 0;
        bool cur_firstRowColumnName_selected = false;
        /// <summary>
        /// When set, a custom separator is replaced by a fixed character from resources instead of
        /// the first typed character; see saveUpdatedData.
        /// </summary>
        internal bool maskCharEnabled = false;

        /// <summary>
        /// Leaves activity and all lists null, so OnCreateView and the other methods can only run
        /// after the one-argument constructor.
        /// </summary>
        public ImportASCII_Page1Fragment()
        {
        }

        /// <summary>
        /// Fills the data type and separator lists for the activity's mode and picks the starting
        /// positions from the activity's current DataMode.
        /// </summary>
        public ImportASCII_Page1Fragment(ImportASCIIActivity activity)
        {
            this.activity = activity;
            // Starting positions from resources; cur_data_pos keeps this value when no branch
            // below matches DataMode.
            cur_data_pos = ResourceIds.GetInt(198995);
            cur_schema_pos = ResourceIds.GetInt(198999);
            cur_delimiter_pos = ResourceIds.GetInt(199003);

            dataTypeList = new ArrayList();
            dataList = new ArrayList();
            // Two generic entries that the import and export branches extend; the monitoring
            // branch clears them and starts over.
            dataList.Add(activity.LocalizedStrings[ResourceIds.GetInt(199007)]);
            dataList.Add(activity.LocalizedStrings[ResourceIds.GetInt(199011)]);
            // In every branch dataList and dataTypeList get the same number of entries (import 3
            // and 3, monitoring 3 and 3, export 4 and 4, or 5 and 5 with the feature), so a
            // spinner position always indexes a valid data mode.
            if (activity.IsImport)
            {
                dataList.Add(activity.LocalizedStrings[ResourceIds.GetInt(199015)]);
                dataTypeList.Add((TImportExportASCIIData)ResourceIds.GetInt(199019));
                dataTypeList.Add((TImportExportASCIIData)ResourceIds.GetInt(199023));
                dataTypeList.Add((TImportExportASCIIData)ResourceIds.GetInt(199027));
                // The first test uses the enum's default (zero) value, and the others compare the
                // numeric mode with resource values; the first match sets the spinner position.
                if (activity.DataMode == default(TImportExportASCIIData))
                    cur_data_pos = ResourceIds.GetInt(199031);
                else if ((int)activity.DataMode == ResourceIds.GetInt(199035))
                    cur_data_pos = ResourceIds.GetInt(199039);
                else if ((int)activity.DataMode == ResourceIds.GetInt(199043))
                    cur_data_pos = ResourceIds.GetInt(199047);
            }
            else if (activity.IsMonitoring)
            {
                // Monitoring shows its own three entries, so the two generic ones added above are
                // dropped.
                dataList.Clear();
                dataList.Add(activity.LocalizedStrings[ResourceIds.GetInt(199051)]);
                dataList.Add(activity.LocalizedStrings[ResourceIds.GetInt(199055)]);
                dataList.Add(activity.LocalizedStrings[ResourceIds.GetInt(199059)]);
                dataTypeList.Add((TImportExportASCIIData)ResourceIds.GetInt(199063));
                dataTypeList.Add((TImportExportASCIIData)ResourceIds.GetInt(199067));
                dataTypeList.Add((TImportExportASCIIData)ResourceIds.GetInt(199071));
                if ((int)activity.DataMode == ResourceIds.GetInt(199075))
                    cur_data_pos = ResourceIds.GetInt(199079);
                else if ((int)activity.DataMode == ResourceIds.GetInt(199083))
                    cur_data_pos = ResourceIds.GetInt(199087);
                else if ((int)activity.DataMode == ResourceIds.GetInt(199091))
                    cur_data_pos = ResourceIds.GetInt(199095);
            }
            else
            {
                dataList.Add(activity.LocalizedStrings[ResourceIds.GetInt(199099)]);
                dataList.Add(activity.LocalizedStrings[ResourceIds.GetInt(199103)]);
                // Both the extra display text and the extra data mode depend on the same license
                // check, which keeps the two lists the same length.
                if (LicenseManager.IsFeatureEleven())
                    dataList.Add(activity.LocalizedStrings[ResourceIds.GetInt(199107)]);
                dataTypeList.Add((TImportExportASCIIData)ResourceIds.GetInt(199111));
                dataTypeList.Add((TImportExportASCIIData)ResourceIds.GetInt(199115));
                dataTypeList.Add((TImportExportASCIIData)ResourceIds.GetInt(199119));
                dataTypeList.Add((TImportExportASCIIData)ResourceIds.GetInt(199123));
                if (LicenseManager.IsFeatureEleven())
                    dataTypeList.Add((TImportExportASCIIData)ResourceIds.GetInt(199127));
                if ((int)activity.DataMode == ResourceIds.GetInt(199131))
                    cur_data_pos = ResourceIds.GetInt(199135);
                else if ((int)activity.DataMode == ResourceIds.GetInt(199139))
                    cur_data_pos = ResourceIds.GetInt(199143);
                else if ((int)activity.DataMode == ResourceIds.GetInt(199147))
                    cur_data_pos = ResourceIds.GetInt(199151);
                else if ((int)activity.DataMode == ResourceIds.GetInt(199155))
                    cur_data_pos = ResourceIds.GetInt(199159);
                else if ((int)activity.DataMode == ResourceIds.GetInt(199163))
                    cur_data_pos = ResourceIds.GetInt(199167);
            }

            // Left empty here; FillSchemaData fills it once a data type is selected.
            schemaList = new ArrayList();
            delimiterCharList = new ArrayList();
            delimiterCharList.Add(StringTable.GetString2(2246));
            delimiterCharList.Add(StringTable.GetString2(5679));
            delimiterCharList.Add(activity.LocalizedStrings[ResourceIds.GetInt(199171)]);
            delimiterCharList.Add(activity.LocalizedStrings[ResourceIds.GetInt(199175)]);
            delimiterCharList.Add(activity.LocalizedStrings[ResourceIds.GetInt(199179)]);
            encodingList = new ArrayList();
            encodingList.Add(activity.LocalizedStrings[ResourceIds.GetInt(199183)]);
            encodingList.Add(activity.LocalizedStrings[ResourceIds.GetInt(199187)]);
            encodingList.Add(activity.LocalizedStrings[ResourceIds.GetInt(199191)]);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflates the page layout; the attach-to-root flag is taken from a resource value
            // compared with zero.
            view = inflater.Inflate(ResourceIds.GetInt(198439), container, ResourceIds.GetInt(198443) != 0);
            generalSettintsLabel = view.FindViewById<PanelLabelInput>(ResourceIds.GetInt(198447));
            dataTypeCombo = view.FindViewById<PanelComboInput>(ResourceIds.GetInt(198451));
            schemaCombo = view.FindViewById<PanelComboInput>(ResourceIds.GetInt(198455));
            encodingCombo = view.FindViewById<PanelComboInput>(ResourceIds.GetInt(198459));
            customValueInput = view.FindViewById<PanelTextInput>(ResourceIds.GetInt(198463));
            widthInput = view.FindViewById<PanelIntegerInput>(ResourceIds.GetInt(198467));
            headerSwitch = view.FindViewById<PanelSwitchInput>(ResourceIds.GetInt(198471));
            quoteSwitch = view.FindViewById<PanelSwitchInput>(ResourceIds.GetInt(198475));
            delimiterInput = view.FindViewById<PanelTextInput>(ResourceIds.GetInt(198479));
            trimSwitch = view.FindViewById<PanelSwitchInput>(ResourceIds.GetInt(198483));


            // Captions come from the activity's localized strings; the combos later reuse Caption
            // as their spinner title.
            dataTypeCombo.Caption = activity.LocalizedStrings[ResourceIds.GetInt(198487)];
            schemaCombo.Caption = activity.LocalizedStrings[ResourceIds.GetInt(198491)];
            encodingCombo.Caption = activity.LocalizedStrings[ResourceIds.GetInt(198495)];
            customValueInput.Caption = activity.LocalizedStrings[ResourceIds.GetInt(198499)];
            widthInput.Caption = activity.LocalizedStrings[ResourceIds.GetInt(198503)];
            headerSwitch.Caption = activity.LocalizedStrings[ResourceIds.GetInt(198507)];
            quoteSwitch.Caption = activity.LocalizedStrings[ResourceIds.GetInt(198511)];
            delimiterInput.Caption = activity.LocalizedStrings[ResourceIds.GetInt(198515)];
            trimSwitch.Caption = activity.LocalizedStrings[ResourceIds.GetInt(198519)];

            // The data type can be locked by the activity; the custom separator field starts with
            // the visibility from resources until the separator listener changes it.
            dataTypeCombo.ComboComponent.Enabled = activity.IsDataTypeEnabled;
            customValueInput.Visibility = (ViewStates)ResourceIds.GetInt(198523);
            widthInput.EditComponent.Enabled = ResourceIds.GetInt(198527) != 0;
            // The position in dataList picks the same position in dataTypeList, and the scheme
            // list is then rebuilt for that new data mode.
            dataTypeCombo.ComboComponent.ItemSelected += (s, e) =>
            {
                activity.DataMode = (TImportExportASCIIData)dataTypeList[e.Position];
                FillSchemaData();
            };

            // HasSwitchOption is set before FillCtrlWithSchema runs, because that method returns
            // at once when it is true.
            schemaCombo.ComboComponent.ItemSelected += (s, e) =>
            {
                activity.HasSwitchOption = e.Position == schemaList.Count - ResourceIds.GetInt(198863);
                FillCtrlWithSchema(e.Position);
            };

            // encodingCombo shows the separator list, so the position is measured against
            // delimiterCharList; one position shows the custom separator field, and it gets focus
            // only when the scheme spinner sits at a set offset from its end.
            encodingCombo.ComboComponent.ItemSelected += (s, e) =>
            {
                if (e.Position == delimiterCharList.Count - ResourceIds.GetInt(198867))
                {
                    customValueInput.Visibility = (ViewStates)ResourceIds.GetInt(198871);
                    if (schemaCombo.ComboComponent.SelectedItemPosition ==
                        schemaCombo.ComboComponent.Items.Length - ResourceIds.GetInt(198875))
                        customValueInput.EditComponent.RequestFocus();
                }
                else
                {
                    customValueInput.Visibility = (ViewStates)ResourceIds.GetInt(198879);
                }
            };

            // The custom separator field gets a length limit from resources and upper-case
            // editing.
            customValueInput.EditComponent.SetLenght(ResourceIds.GetInt(198531));
            customValueInput.EditComponent.SetUpperCaseEdit();

            AdvancedSettingsLabel = view.FindViewById<PanelLabelInput>(ResourceIds.GetInt(198535));
            headerCombo = view.FindViewById<PanelComboInput>(ResourceIds.GetInt(198539));
            AdvancedSettingsLabel.Caption = activity.LocalizedStrings[ResourceIds.GetInt(198543)];
            headerCombo.Caption = activity.LocalizedStrings[ResourceIds.GetInt(198547)];

            // Import only changes visibility here; the decimal combos below are assigned only for
            // export, and saveUpdatedData reads them only for export as well.
            if (activity.IsImport)
            {
                widthInput.Visibility = (ViewStates)ResourceIds.GetInt(198551);
                widthInput.Separator_Visibility = (ViewStates)ResourceIds.GetInt(198555);
                headerSwitch.Visibility = (ViewStates)ResourceIds.GetInt(198559);
                quoteSwitch.Visibility = (ViewStates)ResourceIds.GetInt(198563);
                delimiterInput.Visibility = (ViewStates)ResourceIds.GetInt(198567);
                // The trim switch and one separator line appear only when the activity reports
                // Czech or Slovak language; the same check is made in the export branch.
                if (activity.IsCzechOrSlovakLanguage())
                {
                    quoteSwitch.Separator_Visibility = (ViewStates)ResourceIds.GetInt(198571);
                    trimSwitch.Visibility = (ViewStates)ResourceIds.GetInt(198575);
                }
            }
            else
            {
                widthInput.Visibility = (ViewStates)ResourceIds.GetInt(198579);
                // The custom field width is matched to a drawable from resources.
                customValueInput.SetEditWidthFromDrawable(Resources.GetDrawable(ResourceIds.GetInt(198583)));

                headerSwitch.Visibility = (ViewStates)ResourceIds.GetInt(198587);
                quoteSwitch.Visibility = (ViewStates)ResourceIds.GetInt(198591);
                if (activity.IsCzechOrSlovakLanguage())
                {
                    delimiterInput.Separator_Visibility = (ViewStates)ResourceIds.GetInt(198595);
                    trimSwitch.Visibility = (ViewStates)ResourceIds.GetInt(198599);
                }
                LinearLayout stlayout2 = (LinearLayout)view.FindViewById(ResourceIds.GetInt(198603));
                stlayout2.Visibility = (ViewStates)ResourceIds.GetInt(198607);
                PanelLabelInput label2 = (PanelLabelInput)view.FindViewById(ResourceIds.GetInt(198611));
                label2.Caption = activity.LocalizedStrings[ResourceIds.GetInt(198615)];
                // Option texts shared by the five combos below; each index the loop reaches holds
                // its own number as text, and any index it skips stays null.
                String[] skipStrs = new string[ResourceIds.GetInt(198619)];
                for (int i = ResourceIds.GetInt(198623); i < ResourceIds.GetInt(198631); i += ResourceIds.GetInt(198627))
                    skipStrs[i] = i.ToString();
                thousandsCombo = (PanelComboInput)view.FindViewById(ResourceIds.GetInt(198635));
                thousandsCombo.ComboComponent.SetDialogStyle(ResourceIds.GetInt(198639));
                // A saved digit count is used as the selection only inside the range from the
                // resource lower bound up to the array length; a count equal to skipStrs.Length
                // would index past the array, so it takes the resource fallback instead.
                if (MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.AngleDigits >= ResourceIds.GetInt(198643) &&
                    MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.AngleDigits < skipStrs.Length)
                {
                    thousandsCombo.ComboComponent.SetSpinner(thousandsCombo.Caption,
                                skipStrs, (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.AngleDigits);
                }
                else
                {
                    thousandsCombo.ComboComponent.SetSpinner(thousandsCombo.Caption,
                                skipStrs, ResourceIds.GetInt(198647));
                }
                decimalCombo = (PanelComboInput)view.FindViewById(ResourceIds.GetInt(198651));
                decimalCombo.ComboComponent.SetDialogStyle(ResourceIds.GetInt(198655));
                // Same range check as above, using the document's distance digit count.
                if (MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DistanceDigits >= ResourceIds.GetInt(198659) &&
                    MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DistanceDigits < skipStrs.Length)
                {
                    decimalCombo.ComboComponent.SetSpinner(decimalCombo.Caption,
                                skipStrs, (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DistanceDigits);
                }
                else
                {
                    decimalCombo.ComboComponent.SetSpinner(decimalCombo.Caption,
                                skipStrs, ResourceIds.GetInt(198663));
                }

                dateOrderCombo = (PanelComboInput)view.FindViewById(ResourceIds.GetInt(198667));
                dateOrderCombo.ComboComponent.SetDialogStyle(ResourceIds.GetInt(198671));
                // Same range check, using the height digit count.
                if (MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.HeightDigits >= ResourceIds.GetInt(198675) &&
                    MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.HeightDigits < skipStrs.Length)
                {
                    dateOrderCombo.ComboComponent.SetSpinner(dateOrderCombo.Caption,
                                skipStrs, (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.HeightDigits);
                }
                else
                {
                    dateOrderCombo.ComboComponent.SetSpinner(dateOrderCombo.Caption,
                                skipStrs, ResourceIds.GetInt(198679));
                }
                timeFormatCombo = (PanelComboInput)view.FindViewById(ResourceIds.GetInt(198683));
                timeFormatCombo.ComboComponent.SetDialogStyle(ResourceIds.GetInt(198687));
                // Same range check, using the decimal digit count.
                if (MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits >= ResourceIds.GetInt(198691) &&
                    MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits < skipStrs.Length)
                {
                    timeFormatCombo.ComboComponent.SetSpinner(timeFormatCombo.Caption,
                                skipStrs, (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits);
                }
                else
                {
                    timeFormatCombo.ComboComponent.SetSpinner(timeFormatCombo.Caption,
                                skipStrs, ResourceIds.GetInt(198695));
                }
                dateFormatCombo = (PanelComboInput)view.FindViewById(ResourceIds.GetInt(198699));
                dateFormatCombo.ComboComponent.SetDialogStyle(ResourceIds.GetInt(198703));
                // Same range check, using the slope digit count.
                if (MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.SlopeDigits >= ResourceIds.GetInt(198707) &&
                    MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.SlopeDigits < skipStrs.Length)
                {
                    dateFormatCombo.ComboComponent.SetSpinner(dateFormatCombo.Caption,
                                skipStrs, (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.SlopeDigits);
                }
                else
                {
                    dateFormatCombo.ComboComponent.SetSpinner(dateFormatCombo.Caption,
                                skipStrs, ResourceIds.GetInt(198711));
                }
                // Called only after all five combos exist, since UpdateData sets their captions.
                UpdateData();
            }
            // Runs in both modes; it loads the separator, data type and header spinners from the
            // stored positions.
            FillData();
            return view;
        }

        /// <summary>
        /// Rebuilds the five export combo captions as a localized label, a table string and a unit
        /// text taken from the document's unit settings; these combos are only assigned in
        /// OnCreateView's export branch.
        /// </summary>
        public void UpdateData()
        {
            if (view == null)
                return;
            string degreeString;
            // Angle units outside the three handled cases get an empty unit text.
            if ((int)MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.AngleUnit == ResourceIds.GetInt(198715))
                degreeString = activity.LocalizedStrings[ResourceIds.GetInt(198719)];
            else if ((int)MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.AngleUnit == ResourceIds.GetInt(198723))
                degreeString = activity.LocalizedStrings[ResourceIds.GetInt(198727)];
            else if (MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.AngleUnit == default(AngleType))
                degreeString = activity.LocalizedStrings[ResourceIds.GetInt(198731)];
            else
                degreeString = "";
            this.thousandsCombo.Caption = activity.LocalizedStrings[ResourceIds.GetInt(198735)] + StringTable.GetString2(435) + degreeString;
            string unitString;
            // Two distance unit values share one text and two others share another; any other unit
            // gets an empty text, and the result feeds three captions.
            if (MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit == default(DistanceUnits))
                unitString = activity.LocalizedStrings[ResourceIds.GetInt(198739)];
            else if ((int)MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit == ResourceIds.GetInt(198743) ||
                      (int)MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit == ResourceIds.GetInt(198747))
                unitString = activity.LocalizedStrings[ResourceIds.GetInt(198751)];
            else if ((int)MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit == ResourceIds.GetInt(198755) ||
                      (int)MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit == ResourceIds.GetInt(198759))
                unitString = activity.LocalizedStrings[ResourceIds.GetInt(198763)];
            else
                unitString = "";
            this.decimalCombo.Caption = activity.LocalizedStrings[ResourceIds.GetInt(198767)] + StringTable.GetString2(435) + unitString;
            this.dateOrderCombo.Caption = activity.LocalizedStrings[ResourceIds.GetInt(198771)] + StringTable.GetString2(435) + unitString;
            this.timeFormatCombo.Caption = activity.LocalizedStrings[ResourceIds.GetInt(198775)] + StringTable.GetString2(435) + unitString;
            // The slope unit has only two outcomes, so the caption always gets a unit text.
            if ((int)MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.SlopeUnit == ResourceIds.GetInt(198779))
                unitString = activity.LocalizedStrings[ResourceIds.GetInt(198783)];
            else
                unitString = activity.LocalizedStrings[ResourceIds.GetInt(198787)];
            this.dateFormatCombo.Caption = activity.LocalizedStrings[ResourceIds.GetInt(198791)] + StringTable.GetString2(435) + unitString;
        }

        /// <summary>
        /// Saves the page state each time the fragment pauses, so the activity holds current values
        /// when another page or the final step reads them.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            saveUpdatedData();
        }

        /// <summary>
        /// Copies control values into the activity and the cur_* fields, and for import or export
        /// stores the data mode and scheme name in app settings.
        /// </summary>
        private void saveUpdatedData()
        {
            cur_data_pos = dataTypeCombo.ComboComponent.SelectedItemPosition;
            cur_schema_pos = schemaCombo.ComboComponent.SelectedItemPosition;
            cur_delimiter_pos = encodingCombo.ComboComponent.SelectedItemPosition;
            // trimSwitch drives IncludeFirstRow; FillCtrlWithSchema sets the same pair from a
            // scheme's invertSign value, so both ways stay matched.
            activity.IncludeFirstRow = this.trimSwitch.SwitchComponent.Checked;

            // These controls are only assigned in the export branch of OnCreateView, so they are
            // read under the same condition.
            if (!activity.IsImport)
            {
                activity.SchemeName = this.delimiterInput.EditComponent.Text.Trim();
                activity.MappingIndex1 = (short)this.thousandsCombo.ComboComponent.SelectedItemPosition;
                activity.MappingIndex2 = (short)this.decimalCombo.ComboComponent.SelectedItemPosition;
                activity.MappingIndex3 = (short)this.dateOrderCombo.ComboComponent.SelectedItemPosition;
                activity.MappingIndex4 = (short)this.timeFormatCombo.ComboComponent.SelectedItemPosition;
                activity.MappingIndex5 = (short)this.dateFormatCombo.ComboComponent.SelectedItemPosition;
            }
            // Turns the separator position back into a character; FillCtrlWithSchema does the
            // reverse with the same resource values. A position that matches none of these leaves
            // activity.Delimiter as it was.
            if (cur_delimiter_pos == ResourceIds.GetInt(198795))
            {
                // A custom separator needs text longer than the resource bound; otherwise a fixed
                // character from resources is used.
                if (this.customValueInput.EditComponent.Text.Length > ResourceIds.GetInt(198799))
                    activity.Delimiter = (char)(this.maskCharEnabled ? ResourceIds.GetInt(198807) : this.customValueInput.EditComponent.Text[ResourceIds.GetInt(198803)]);
                else
                    activity.Delimiter = (char)ResourceIds.GetInt(198811);
            }
            else if (cur_delimiter_pos == 0)
            {
                activity.Delimiter = (char)ResourceIds.GetInt(198815);
            }
            else if (cur_delimiter_pos == ResourceIds.GetInt(198819))
            {
                activity.Delimiter = (char)ResourceIds.GetInt(198823);
            }
            else if (cur_delimiter_pos == ResourceIds.GetInt(198827))
            {
                activity.Delimiter = (char)ResourceIds.GetInt(198831);
            }
            else if (cur_delimiter_pos == ResourceIds.GetInt(198835))
            {
                activity.Delimiter = (char)ResourceIds.GetInt(198839);
            }
            // widthInput's value becomes SchemeOption; without the control, a resource default is
            // used.
            if (this.widthInput != null)
                activity.SchemeOption = (int)this.widthInput.EditComponent.Value;
            else
                activity.SchemeOption = ResourceIds.GetInt(198843);
            // The header switch state is kept only for export, matching FillData, which restores
            // it under the same condition.
            if (!activity.IsImport)
                cur_firstRowColumnName_selected = this.headerSwitch.SwitchComponent.Checked;
            activity.HasHeaderRow = this.quoteSwitch.SwitchComponent.Checked;
            activity.SelectedFormatIndex = (short)this.headerCombo.ComboComponent.SelectedItemPosition;
            // The scheme is saved by name, so FillSchemaData can find it again with IndexOf even
            // when the list order changes; monitoring saves nothing here.
            if (activity.IsImport)
            {
                MainActivity.AppActivity.AppSettings.DataImportASCII = activity.DataMode;
                MainActivity.AppActivity.AppSettings.SchemaImportASCII = schemaCombo.ComboComponent.Items[schemaCombo.ComboComponent.SelectedItemPosition];
            }
            else if (!activity.IsMonitoring)
            {
                MainActivity.AppActivity.AppSettings.DataExportASCII = activity.DataMode;
                MainActivity.AppActivity.AppSettings.SchemaExportASCII = schemaCombo.ComboComponent.Items[schemaCombo.ComboComponent.SelectedItemPosition];
            }
        }

        /// <summary>
        /// Loads the general spinners from the stored positions; the scheme spinner is filled by
        /// FillSchemaData instead.
        /// </summary>
        public void FillData()
        {
            generalSettintsLabel.Caption = activity.TabTitles[ResourceIds.GetInt(198847)];
            // The separator list goes into encodingCombo and the header choices into headerCombo,
            // the same pairing the listeners and saveUpdatedData use.
            encodingCombo.ComboComponent.SetSpinner(encodingCombo.Caption, delimiterCharList, cur_delimiter_pos);
            dataTypeCombo.ComboComponent.SetSpinner(dataTypeCombo.Caption, dataList, cur_data_pos);

            if (!activity.IsImport)
                headerSwitch.SwitchComponent.Checked = cur_firstRowColumnName_selected;
            headerCombo.ComboComponent.SetSpinner(headerCombo.Caption, encodingList, (int)activity.SelectedFormatIndex);
            dataTypeCombo.ComboComponent.RequestFocus();
        }

        /// <summary>
        /// Reloads scheme names for the activity's current data mode and selects the saved or
        /// last-used one.
        /// </summary>
        private void FillSchemaData()
        {
            try
            {
                schemaList.Clear();
                // The loaded schemes come first; the localized entry appended after them is the
                // one the scheme listener tests for HasSwitchOption.
                activity.ImportExporter.LoadSchemes(schemaList, activity.DataMode);
                schemaList.Add(activity.LocalizedStrings[ResourceIds.GetInt(198851)]);
                if (activity.IsImport)
                {
                    // A name missing from the list gives -1 from IndexOf, which the range check
                    // below then replaces; monitoring keeps the previous cur_schema_pos.
                    cur_schema_pos = schemaList.IndexOf(MainActivity.AppActivity.AppSettings.SchemaImportASCII);
                }
                else if (!activity.IsMonitoring)
                {
                    cur_schema_pos = schemaList.IndexOf(MainActivity.AppActivity.AppSettings.SchemaExportASCII);
                }
                // Any position below the resource bound or at or past the list end falls back to a
                // resource default before the spinner is set.
                if (cur_schema_pos < ResourceIds.GetInt(198855) || cur_schema_pos >= schemaList.Count)
                    cur_schema_pos = ResourceIds.GetInt(198859);
                // Any exception in this block is caught and dropped, so a scheme load failure does
                // not throw out of the data type listener.
                schemaCombo.ComboComponent.SetSpinner(schemaCombo.Caption, schemaList, cur_schema_pos);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the scheme picked at position (as SaveSchemeData in ImportASCIIActivity stored it)
        /// into the screen's values and controls. The entry after the schemes (a new scheme) and a
        /// scheme that cannot be read leave them as they are.
        /// </summary>
        private void FillCtrlWithSchema(int position)
        {
            // The appended entry and out-of-range positions do nothing; HasSwitchOption was just
            // set by the scheme listener.
            if (activity.HasSwitchOption || position < 0 || position >= schemaList.Count)
                return;
            char sep;
            int headRow;
            string extension;
            bool invertSign, overwrite;
            short dec1, dec2, dec3, dec4, dec5, format;
            // LoadSchemeData also fills activity.ColumnMappings; when it returns false, nothing
            // below runs and the values stay as they were.
            if (!activity.ImportExporter.LoadSchemeData(activity.DataMode, (string)schemaList[position], out sep, out headRow, out extension,
                    out invertSign, out overwrite, activity.ColumnMappings, activity.IsImport, out dec1, out dec2, out dec3, out dec4, out dec5, out format))
                return;
            // Each stored value goes to the same activity field that saveUpdatedData writes, so a
            // loaded scheme saved again keeps its values: headRow maps to SchemeOption, extension
            // to SchemeName, invertSign to IncludeFirstRow and overwrite to HasHeaderRow.
            activity.Delimiter = sep;
            activity.SchemeOption = headRow;
            activity.SchemeName = extension;
            activity.IncludeFirstRow = invertSign;
            activity.HasHeaderRow = overwrite;
            activity.SelectedFormatIndex = format;
            trimSwitch.SwitchComponent.Checked = invertSign;
            quoteSwitch.SwitchComponent.Checked = overwrite;
            if (widthInput != null)
                widthInput.EditComponent.Value = headRow;
            // The format index is used only when it fits the three-entry list shown in
            // headerCombo; otherwise the spinner keeps its selection while the activity still
            // takes the value.
            if (format >= 0 && format < encodingList.Count)
                headerCombo.ComboComponent.SetSelection(format);
            // The separator's position, as saveUpdatedData turns a position into a separator.
            if (sep == (char)ResourceIds.GetInt(198815))
                cur_delimiter_pos = 0;
            else if (sep == (char)ResourceIds.GetInt(198823))
                cur_delimiter_pos = ResourceIds.GetInt(198819);
            else if (sep == (char)ResourceIds.GetInt(198831))
                cur_delimiter_pos = ResourceIds.GetInt(198827);
            else if (sep == (char)ResourceIds.GetInt(198839))
                cur_delimiter_pos = ResourceIds.GetInt(198835);
            else
            {
                // Any separator not in the fixed set selects the custom position and shows the
                // character in the custom field.
                cur_delimiter_pos = ResourceIds.GetInt(198795);
                customValueInput.EditComponent.Text = sep.ToString();
            }
            // Setting the spinner may raise its listener, which shows or hides the custom field
            // for this position.
            encodingCombo.ComboComponent.SetSelection(cur_delimiter_pos);
            if (!activity.IsImport)
            {
                // Decimal counts of -1 are those the scheme does not set; the combos keep theirs.
                activity.MappingIndex1 = dec1 >= 0 ? dec1 : activity.MappingIndex1;
                // For example, dec2 of -1 with MappingIndex2 at 3 keeps 3, while dec2 of 2 sets it
                // to 2.
                activity.MappingIndex2 = dec2 >= 0 ? dec2 : activity.MappingIndex2;
                activity.MappingIndex3 = dec3 >= 0 ? dec3 : activity.MappingIndex3;
                activity.MappingIndex4 = dec4 >= 0 ? dec4 : activity.MappingIndex4;
                activity.MappingIndex5 = dec5 >= 0 ? dec5 : activity.MappingIndex5;
                // The extension text goes into delimiterInput, the same field saveUpdatedData
                // reads back into SchemeName.
                delimiterInput.EditComponent.Text = extension;
                thousandsCombo.ComboComponent.SetSelection(activity.MappingIndex1);
                decimalCombo.ComboComponent.SetSelection(activity.MappingIndex2);
                dateOrderCombo.ComboComponent.SetSelection(activity.MappingIndex3);
                timeFormatCombo.ComboComponent.SetSelection(activity.MappingIndex4);
                dateFormatCombo.ComboComponent.SetSelection(activity.MappingIndex5);
            }
        }

        /// <summary>
        /// Looks up the name in the current scheme list, turns the comparison of its index with a
        /// resource bound into 1 or 0, and compares that with another resource value.
        /// </summary>
        public bool ExistsSchema(string name)
        {
            return (schemaList.IndexOf(name) < ResourceIds.GetInt(198987) ? 1 : 0) == ResourceIds.GetInt(198991);
        }
    }
}
