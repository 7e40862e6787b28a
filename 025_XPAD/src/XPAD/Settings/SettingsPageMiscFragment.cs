/*
 * Shows and saves a page of miscellaneous settings: keyboard, meteo and Bluetooth switches,
 * interface language, CAD export format with its coordinate version or ASCII scheme, GPS position
 * symbol, and time and date formats. OnCreateView inflates the layout, finds each panel and loads
 * its value from MainActivity.AppActivity.AppSettings. SaveData later reads the panels back into
 * that same AppSettings object, so it depends on OnCreateView having filled the panel fields
 * first. The export format combo drives the coordinates combo: choosing a format rebuilds their
 * shared list in OnMiscItemSelected, and for an ASCII format a coordinates choice reloads the
 * ASCII scheme combo. A reset button starts a language package selection, and
 * AskToDeletePackageFile with its callback deletes a file once the user answers yes.
 */
using System;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;

using MIRITIA.Core;
using Android.Views.InputMethods;
using System.Collections;
using System.Collections.Generic;
using XPAD.Misc;
using XPAD.Settings;
using XPAD;
using MIRITIA.ImportExport;
using XPAD.ImportExport;
using MIRITIA;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;
using MIRITIA.Update;
using MIRITIA.Cloud;
using Android.Support.V4.App;
using Surveying;

namespace XPAD.Settings
{
    /// <summary>
    /// Preserve with AllMembers keeps the Xamarin linker from stripping members, including the
    /// event handlers that are reached only through delegates.
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    public class SettingsPageMiscFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Root of the inflated layout. OnCreateView assigns it, and all panel fields are looked up
        /// from it.
        /// </summary>
        public View view;
        /// <summary>
        /// Used throughout to reach localized strings and as the host for dialogs and toasts. It is
        /// set by the constructor that takes the activity, or by OnCreateView when still null.
        /// </summary>
        private SettingsActivity _settingsActivity;
        /// <summary>
        /// Path waiting for the yes/no answer. AskToDeletePackageFile sets it, and
        /// OnRequestDownloadCallback reads it and then resets it to empty.
        /// </summary>
        internal string PendingFilePath = "";

        /// <summary>
        /// Panel references found in OnCreateView. SaveData and the selection handlers read them,
        /// so none of them are set until the view has been created.
        /// </summary>
        PanelSwitchInput PSIImmediateKeyboard;
        PanelSwitchInput PSIMeteoFeatures;
        PanelSwitchInput PSIBluetoothFeatures;
        PanelSwitchInput PSITimeFormat12Hours;
        PanelIntegerInput PIEndTimeFormat12Hours;
        PanelComboInput PCILanguage;
        /// <summary>
        /// Internal rather than private, and its button is disabled on click, so code outside this
        /// class can reach it.
        /// </summary>
        internal PanelButtonInput InstallPackageButton;
        PanelLabelInput PLILanguageMisc;
        PanelComboInput PCICADFileSchema;
        PanelComboInput PCICADFileCoordinatesSchema;
        PanelComboInput PCICADASCIISchema;
        PanelComboInput PCIGPSSymbol;
        PanelSwitchInput PSISketchInfoInFold;
        PanelSwitchInput PSIConfigReceiverAlways;
        PanelComboInput PCITimeFormat;
        PanelComboInput PCIDateFormat;

        /// <summary>
        /// Export formats of the XPAD export type, in the same order as the CAD file combo. A combo
        /// position is therefore used directly as an index into this list, both in SaveData and in
        /// the handlers.
        /// </summary>
        List<TExportFormat> List_Export_Format;

        /// <summary>
        /// Display names of List_Export_Format, built in OnCreateView as the item source for the
        /// CAD file combo.
        /// </summary>
        private ArrayList MyCADFileSchemaList;

        /// <summary>
        /// Position to preselect in the CAD file combo. OnCreateView overwrites it with the index
        /// of the format whose ID matches the saved ExportType.
        /// </summary>
        private int MyCADFileSchema;
        /// <summary>
        /// Item source of the coordinates combo. Init and OnMiscItemSelected both clear or refill
        /// it, so its length is four or five depending on the last format chosen.
        /// </summary>
        private ArrayList MyCADFileCoordinatesSchemaList;

        /// <summary>
        /// Android needs a public parameterless constructor to recreate a fragment. This one sets
        /// no fields, so OnCreateView fills them from the host activity when it is used.
        /// </summary>
        public SettingsPageMiscFragment()
        {

        }

        /// <summary>
        /// Constructor used when the hosting activity builds the page itself, so the fields are
        /// ready before OnCreateView runs.
        /// </summary>
        public SettingsPageMiscFragment(SettingsActivity ma)
        {
            // Doing the setup in Init lets OnCreateView repeat it when Android recreated the
            // fragment through the parameterless constructor.
            Init(ma);
        }

        /// <summary>
        /// Loads the export format list and builds the four-entry XPAD coordinates list. It needs
        /// the activity first, because every entry is a localized string taken from its Strings
        /// table.
        /// </summary>
        private void Init(SettingsActivity ma)
        {
            _settingsActivity = ma;

            // Fetched once per Init call. The order of this list fixes the meaning of every CAD
            // file combo position used later.
            List_Export_Format = MainExport.GetExportList(TExportType.XPAD);

            MyCADFileSchema = TImportExport.VERSION_6;

            MyCADFileCoordinatesSchemaList = new ArrayList();
            MyCADFileCoordinatesSchemaList.Add(_settingsActivity.Strings[StringsResourcesIDs.STR_XPAD_6x]);
            MyCADFileCoordinatesSchemaList.Add(_settingsActivity.Strings[StringsResourcesIDs.STR_XPAD_7x]);
            MyCADFileCoordinatesSchemaList.Add(_settingsActivity.Strings[StringsResourcesIDs.STR_XPAD_7_1x]);
            MyCADFileCoordinatesSchemaList.Add(_settingsActivity.Strings[StringsResourcesIDs.STR_XPAD_8x]);            
        }

        /// <summary>
        /// Builds the page and loads every control from the current AppSettings. Nothing is saved
        /// here, apart from the time and date format clamps below, which write back to AppSettings.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A null activity means the parameterless constructor was used, so the host Activity
            // is cast and used to initialise the fields.
            if (_settingsActivity == null)
                Init((SettingsActivity)Activity);

            view = inflater.Inflate(XPAD.Resource.Layout.lib3_settings_misc, container, false);

            // Section header label. It is only captioned and is not kept in a field.
            PanelLabelInput ThisLabel = (PanelLabelInput)view.FindViewById(Resource.Id.Ljh_MiscFeatures);
            ThisLabel.Caption = _settingsActivity.Strings[StringsResourcesIDs.STR_LICENSE_EXTRAS_MENU_ITEM];

            // Each switch below is loaded from its AppSettings flag. SaveData writes the Checked
            // state back to the same flag.
            PSIImmediateKeyboard = (PanelSwitchInput)view.FindViewById(Resource.Id.Ljh_MiscImmediateKeyboard);
            PSIImmediateKeyboard.Caption = _settingsActivity.Strings[StringsResourcesIDs.STR_KEYBOARD_APPEARS];
            PSIImmediateKeyboard.SwitchComponent.Checked = MainActivity.AppActivity.AppSettings.ImmediateKeyboard;

            PSIMeteoFeatures = (PanelSwitchInput)view.FindViewById(Resource.Id.Ljh_MiscMeteoFeatures);
            PSIMeteoFeatures.Caption = _settingsActivity.Strings[StringsResourcesIDs.STR_METEOINFODEVICE];
            PSIMeteoFeatures.SwitchComponent.Checked = MainActivity.AppActivity.AppSettings.MeteoInfo;
            
            // The switch is loaded and then hidden. SaveData still writes its Checked state, so
            // the saved Bluetooth flag passes through unchanged unless other code changes the
            // switch.
            PSIBluetoothFeatures = (PanelSwitchInput)view.FindViewById(Resource.Id.Ljh_MiscBluetoothDevice);
            PSIBluetoothFeatures.Caption = _settingsActivity.Strings[StringsResourcesIDs.STR_BLUETOOTH_DEVICE_WARNING];
            PSIBluetoothFeatures.SwitchComponent.Checked = MainActivity.AppActivity.AppSettings.BluetoothInfo;
            PSIBluetoothFeatures.Visibility = ViewStates.Gone;

            // This switch is never loaded from AppSettings here, so its Checked state is whatever
            // the layout gives it.
            PSITimeFormat12Hours = (PanelSwitchInput)view.FindViewById(Resource.Id.Ljh_MiscTimeFormat12Hours);
            PSITimeFormat12Hours.Caption = _settingsActivity.Strings[StringsResourcesIDs.STR_TIME_FORMAT_12H];
            PSITimeFormat12Hours.Visibility = ViewStates.Gone;

            PIEndTimeFormat12Hours = (PanelIntegerInput)view.FindViewById(Resource.Id.Ljh_MiscEndTimeFormat12Hours);
            PIEndTimeFormat12Hours.Caption = _settingsActivity.Strings[StringsResourcesIDs.STR_END_TIME_FORMAT_12H];
            // The visibility chosen here follows the 12-hour switch, but the Gone assignment
            // further down replaces it in every case.
            if (PSITimeFormat12Hours.SwitchComponent.Checked)
                PIEndTimeFormat12Hours.Visibility = ViewStates.Visible;
            else
                PIEndTimeFormat12Hours.Visibility = ViewStates.Gone;
            // The bounds 0 and 23 keep the value within the hours of a day, and both checks are
            // switched on so the edit component applies them.
            PIEndTimeFormat12Hours.EditComponent.MinValue = 0;
            PIEndTimeFormat12Hours.EditComponent.MaxValue = 23;
            PIEndTimeFormat12Hours.EditComponent.CheckMinValue = true;
            PIEndTimeFormat12Hours.EditComponent.CheckMaxValue = true;
            PIEndTimeFormat12Hours.SetEditWidthFromDrawable(Resources.GetDrawable(XPAD.Resource.Drawable.xpad_number_edit_bkgnd));
            PIEndTimeFormat12Hours.Visibility= ViewStates.Gone;

            // Arrays sized 167 are passed by ref, so GetLanguagesList may fill them or replace
            // them. That is why Languages is checked for null before it is used. LanguageId comes
            // back as the position to preselect for the current LanguageSuffix.
            string[] Languages = new string[167];
            string[] LanguagesID = new string[167];
            int LanguageId;
            MIRITIA.LanguageManager.GetLanguagesList(ref Languages, ref LanguagesID, MainActivity.AppActivity.AppSettings.LanguageSuffix, 
                                                    out LanguageId);

            PCILanguage = (PanelComboInput)view.FindViewById(Resource.Id.Ljh_MiscLanguage);
            PCILanguage.Caption = _settingsActivity.Strings[StringsResourcesIDs.STR_LANGUAGE];
            PCILanguage.ComboComponent.SetDialogStyle(0);
            if (Languages != null)
                PCILanguage.ComboComponent.SetSpinner(PCILanguage.Caption, Languages, LanguageId);

            // Despite its field name, this button resets languages. Its click goes to
            // BLILanguageClick.
            InstallPackageButton= (PanelButtonInput)view.FindViewById(Resource.Id.Ljh_ResetLanguages);
            InstallPackageButton.SetButtonBackgroundColor(Resources.GetDrawable(Resource.Drawable.button_base_p));
            InstallPackageButton.Caption = _settingsActivity.Strings[StringsResourcesIDs.STR_RESET_LANGUAGES];
            InstallPackageButton.Button.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.button_base_s));
            InstallPackageButton.Button.Text = _settingsActivity.Strings[StringsResourcesIDs.STR_RESET];
            InstallPackageButton.Button.Clickable = true;
            InstallPackageButton.Button.Click += new EventHandler(BLILanguageClick);

            PSISketchInfoInFold = (PanelSwitchInput)view.FindViewById(Resource.Id.Ljh_MiscSketchInfoInFold);
            PSISketchInfoInFold.Caption = _settingsActivity.Strings[StringsResourcesIDs.STR_SKETCH_INFO_IN_FOOTER];
            PSISketchInfoInFold.SwitchComponent.Checked = MainActivity.AppActivity.AppSettings.CreateSketchWithFooter;

            PSIConfigReceiverAlways = (PanelSwitchInput)view.FindViewById(Resource.Id.Ljh_MiscConfigReceiverAlways);
            PSIConfigReceiverAlways.Caption = _settingsActivity.Strings[StringsResourcesIDs.STR_CONFIGURE_RECEIVER_ALWAYS];
            PSIConfigReceiverAlways.SwitchComponent.Checked = MainActivity.AppActivity.AppSettings.ConfigureReceiverAlways;

            PLILanguageMisc = (PanelLabelInput)view.FindViewById(Resource.Id.Ljh_MiscLanguageMisc);
            PLILanguageMisc.Caption = _settingsActivity.Strings[StringsResourcesIDs.STR_XPAD_MISC];

            //CAD FILE
            PCICADFileSchema = (PanelComboInput)view.FindViewById(Resource.Id.Ljh_MiscCADFileSchema);
            PCICADFileSchema.Caption = _settingsActivity.Strings[StringsResourcesIDs.STR_CAD_FILE];
            PCICADFileCoordinatesSchema = (PanelComboInput)view.FindViewById(Resource.Id.Ljh_MiscCADFileCoordinatesSchema);
            PCICADFileCoordinatesSchema.Caption= _settingsActivity.Strings[StringsResourcesIDs.STR_CAD_FILE_COORDINATES];
            PCICADASCIISchema = (PanelComboInput)view.FindViewById(Resource.Id.Ljh_MiscCADASCIISchema);
            PCICADASCIISchema.Caption = _settingsActivity.Strings[StringsResourcesIDs.STR_CAD_FILE_ASCII];
            
            PCIGPSSymbol = (PanelComboInput)view.FindViewById(Resource.Id.Ljh_MiscGpsSymbol);
            PCIGPSSymbol.Caption = _settingsActivity.Strings[StringsResourcesIDs.STR_GPS_SYMBOL];

            PCIDateFormat = (PanelComboInput)view.FindViewById(Resource.Id.Ljh_MiscDateFormat);
            PCIDateFormat.Caption = _settingsActivity.Strings[StringsResourcesIDs.STR_DATE_FORMAT];
            PCITimeFormat = (PanelComboInput)view.FindViewById(Resource.Id.Ljh_MiscTimeFormat);
            PCITimeFormat.Caption = _settingsActivity.Strings[StringsResourcesIDs.STR_TIME_FORMAT];

            // Builds the combo names in List_Export_Format order and remembers the matching
            // position. For example, if the saved ExportType equals the ID of the third format,
            // MyCADFileSchema becomes 2.
            MyCADFileSchemaList = new ArrayList();
            for (int i = 0; i < List_Export_Format.Count; i++)
            {
                MyCADFileSchemaList.Add(List_Export_Format[i].Name);
                if (List_Export_Format[i].ID == MainActivity.AppActivity.AppSettings.ExportType)
                    MyCADFileSchema = MyCADFileSchemaList.Count - 1;
            }
            // The handler is attached before SetSpinner, so a selection event raised for the
            // preselected format also runs OnMiscItemSelected and rebuilds the coordinates list.
            PCICADFileSchema.ComboComponent.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(OnMiscItemSelected);
            PCICADFileSchema.ComboComponent.SetSpinner(PCICADFileSchema.Caption, MyCADFileSchemaList, MyCADFileSchema);
            // The coordinates handler is attached before its combo is filled for the same reason.
            // For ASCII formats it loads the ASCII scheme combo.
            PCICADFileCoordinatesSchema.ComboComponent.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(OnMiscItemCoordinatesSelected);

            // The default of 3 means any ExportDataType outside the four XPAD versions and
            // MICRODRONES opens on the 8.x entry.
            int SelCoordinatesSchema = 3;
            // Maps the saved ExportDataType to a combo position: VERSION_6 to 0, VERSION_7 to 1,
            // VERSION_7_1 to 2, VERSION_8 to 3 and MICRODRONES to 4. SaveData applies the reverse
            // mapping.
            if (MainActivity.AppActivity.AppSettings.ExportDataType == TImportExport.VERSION_6)
                SelCoordinatesSchema = 0;
            else if (MainActivity.AppActivity.AppSettings.ExportDataType == TImportExport.VERSION_7)
                SelCoordinatesSchema = 1;
            else if (MainActivity.AppActivity.AppSettings.ExportDataType == TImportExport.VERSION_7_1)
                SelCoordinatesSchema = 2;
            else if (MainActivity.AppActivity.AppSettings.ExportDataType == TImportExport.VERSION_8)
                SelCoordinatesSchema = 3;
            else if (MainActivity.AppActivity.AppSettings.ExportDataType == TImportExport.MICRODRONES)
                SelCoordinatesSchema = 4;
            // This fills the combo from the list Init built, unless OnMiscItemSelected has already
            // refilled that shared list.
            PCICADFileCoordinatesSchema.ComboComponent.SetSpinner(PCICADFileCoordinatesSchema.Caption, MyCADFileCoordinatesSchemaList, SelCoordinatesSchema);

            // Position 2 is the "none" entry, so any GPSSymbol other than the two circle modes
            // opens on it. SaveData maps positions back the same way, with anything other than 0
            // or 1 becoming None.
            int SelGPSSymbol = 2;
            ArrayList GpsSymbolList = new ArrayList();
            GpsSymbolList.Add(_settingsActivity.Strings[StringsResourcesIDs.STR_GPS_SYMBOL_DYNAMICCENTRE]);
            GpsSymbolList.Add(_settingsActivity.Strings[StringsResourcesIDs.STR_GPS_SYMBOL_STATIC]);
            GpsSymbolList.Add(_settingsActivity.Strings[StringsResourcesIDs.STR_GPS_SYMBOL_NONE]);
            if (MainActivity.AppActivity.AppSettings.GPSSymbol == CurrentPositionDisplayMode.GPSCircleDir)
                SelGPSSymbol = 0;
            else if (MainActivity.AppActivity.AppSettings.GPSSymbol == CurrentPositionDisplayMode.GPSCircleSimple)
                SelGPSSymbol = 1;
            PCIGPSSymbol.ComboComponent.SetSpinner(PCIGPSSymbol.Caption, GpsSymbolList, SelGPSSymbol);

            // Header label for the time and date section. Like the first header, it is captioned
            // only.
            PanelLabelInput PLITimeDateFormats = (PanelLabelInput)view.FindViewById(Resource.Id.Ljh_MiscTimeDateFormats);
            PLITimeDateFormats.Caption = _settingsActivity.Strings[StringsResourcesIDs.STR_TIME_DATE_FORMATS];

            // Two-entry list, so only positions 0 and 1 are valid.
            ArrayList TimeFormatList = new ArrayList();
            TimeFormatList.Add(StringTable.GetString2(20752));
            TimeFormatList.Add(StringTable.GetString2(20759));
            // A saved TimeFormat above 1 would point past the list, so it is reset to 0 in
            // AppSettings itself before being used as the position.
            if (MainActivity.AppActivity.AppSettings.TimeFormat > 1)
                MainActivity.AppActivity.AppSettings.TimeFormat = 0;
            PCITimeFormat.ComboComponent.SetSpinner(PCITimeFormat.Caption, TimeFormatList, MainActivity.AppActivity.AppSettings.TimeFormat);

            // Same two-entry scheme as the time format. A DateFormat above 1 falls back to
            // position 0.
            ArrayList DateFormatList = new ArrayList();
            DateFormatList.Add(StringTable.GetString2(20770));
            DateFormatList.Add(StringTable.GetString2(20791));
            if (MainActivity.AppActivity.AppSettings.DateFormat > 1)
                MainActivity.AppActivity.AppSettings.DateFormat = 0;
            PCIDateFormat.ComboComponent.SetSpinner(PCIDateFormat.Caption, DateFormatList, MainActivity.AppActivity.AppSettings.DateFormat);

            return view;
        }

        //--------------------------------------------------------------------------------------------------------------
        public void SaveData()
        {
            //-- Teclado Inmediato----------------------
            MainActivity.AppActivity.AppSettings.ImmediateKeyboard = PSIImmediateKeyboard.SwitchComponent.Checked;
            // Mirrored into the static TextEdit flag so code reading it sees the new value without
            // reloading AppSettings.
            TextEdit.ImmediateKeyboard = PSIImmediateKeyboard.SwitchComponent.Checked;

            //-- MeteoInfo----------------------
            MainActivity.AppActivity.AppSettings.MeteoInfo = PSIMeteoFeatures.SwitchComponent.Checked;
            // Same mirroring for the meteo and Bluetooth flags kept as statics on BaseActivity.
            MIRITIA.Components.UI.BaseActivity.MeteoInfo = PSIMeteoFeatures.SwitchComponent.Checked;
            //-- Bluetooth----------------------
            MainActivity.AppActivity.AppSettings.BluetoothInfo = PSIBluetoothFeatures.SwitchComponent.Checked;
            MIRITIA.Components.UI.BaseActivity.BluetoothInfo = PSIBluetoothFeatures.SwitchComponent.Checked;

            //-- Label before comparation-------------
            string AuxLanguageSuffix = MainActivity.AppActivity.AppSettings.LanguageSuffix;

            //-- Language Setting----------------------

            if (PCILanguage.ComboComponent.Text == LanguageManager.LanguageItalian)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_ITALIAN;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguageFrench)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_FRENCH;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguageFinnish)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_FINLAND;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguageGerman)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_GERMAN;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguageTurkish)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_TURKISH;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguageRussian)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_RUSSIAN;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguageLatvian)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_LATVIAN;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguagePortuguese)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_PORTUGUESE;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguageSpanish)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_SPANISH;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguagePolish)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_POLISH;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguageDutch)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_DUTCH;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguageHungarian)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_HUNGARIAN;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguageNorvegian)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_NORWAY;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguageSwedish)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_SWEDISH;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguageBulgarian)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_BULGARIAN;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguageKorean)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_KOREAN;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguageCZech)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_CZECH;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguageAlbanian)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_ALBANIAN;
            else if (PCILanguage.ComboComponent.Text == LanguageManager.LanguageLituanian)
                MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_LITUANIAN;
            else MainActivity.AppActivity.AppSettings.LanguageSuffix = LanguageManager.LANGUAGE_ENGLISH;


            // Only a changed suffix triggers the restart message. The rest of SaveData runs after
            // the call regardless.
            if (AuxLanguageSuffix != MainActivity.AppActivity.AppSettings.LanguageSuffix)                                           // Check if restart needed
                MIRITIA.Messages.MessageInformationOK(_settingsActivity, MainActivity.APP_NAME, _settingsActivity.Strings[StringsResourcesIDs.STR_THE_APP_NEEDS_RESTART]);

            //-- CAD files

            if (PCICADFileSchema.ComboComponent.SelectedItemPosition >= 0)
                MainActivity.AppActivity.AppSettings.ExportType = List_Export_Format[PCICADFileSchema.ComboComponent.SelectedItemPosition].ID;

            // The coordinates position is turned into a data version only for the XPAD and
            // MICRODRONES formats. For any other format, ExportDataType is left as it was.
            if (PCICADFileCoordinatesSchema.ComboComponent.SelectedItemPosition >= 0)
            {
                // The format is looked up with the CAD file combo position, which is used here as
                // an index without its own check.
                if (List_Export_Format[PCICADFileSchema.ComboComponent.SelectedItemPosition].ID == TExportFile.XPAD)
                {
                    // XPAD offers four entries. For example, position 2 stores VERSION_7_1.
                    if (PCICADFileCoordinatesSchema.ComboComponent.SelectedItemPosition == 0)
                        MainActivity.AppActivity.AppSettings.ExportDataType = TImportExport.VERSION_6;
                    else if (PCICADFileCoordinatesSchema.ComboComponent.SelectedItemPosition == 1)
                        MainActivity.AppActivity.AppSettings.ExportDataType = TImportExport.VERSION_7;
                    else if (PCICADFileCoordinatesSchema.ComboComponent.SelectedItemPosition == 2)
                        MainActivity.AppActivity.AppSettings.ExportDataType = TImportExport.VERSION_7_1;
                    else if (PCICADFileCoordinatesSchema.ComboComponent.SelectedItemPosition == 3)
                        MainActivity.AppActivity.AppSettings.ExportDataType = TImportExport.VERSION_8;
                }
                else
                if (List_Export_Format[PCICADFileSchema.ComboComponent.SelectedItemPosition].ID == TExportFile.MICRODRONES)
                {
                    // MICRODRONES offers five entries. The extra position 4 stores the MICRODRONES
                    // data type.
                    if (PCICADFileCoordinatesSchema.ComboComponent.SelectedItemPosition == 0)
                        MainActivity.AppActivity.AppSettings.ExportDataType = TImportExport.VERSION_6;
                    else if (PCICADFileCoordinatesSchema.ComboComponent.SelectedItemPosition == 1)
                        MainActivity.AppActivity.AppSettings.ExportDataType = TImportExport.VERSION_7;
                    else if (PCICADFileCoordinatesSchema.ComboComponent.SelectedItemPosition == 2)
                        MainActivity.AppActivity.AppSettings.ExportDataType = TImportExport.VERSION_7_1;
                    else if (PCICADFileCoordinatesSchema.ComboComponent.SelectedItemPosition == 3)
                        MainActivity.AppActivity.AppSettings.ExportDataType = TImportExport.VERSION_8;
                    else if (PCICADFileCoordinatesSchema.ComboComponent.SelectedItemPosition == 4)
                        MainActivity.AppActivity.AppSettings.ExportDataType = TImportExport.MICRODRONES;
                }
            }

            // Checked against the ExportType just stored, so the ASCII scheme is saved only when
            // ASCII is the chosen format. Otherwise the previous scheme name is kept.
            if (MainActivity.AppActivity.AppSettings.ExportType == TExportFile.ASCII)
                MainActivity.AppActivity.AppSettings.ExportASCIISchema = PCICADASCIISchema.ComboComponent.Text;

            // Reverse of the GPS mapping in OnCreateView: 0 is GPSCircleDir, 1 is GPSCircleSimple,
            // and any other position, including -1, is None.
            if (PCIGPSSymbol.ComboComponent.SelectedItemPosition == 0)
                MainActivity.AppActivity.AppSettings.GPSSymbol = CurrentPositionDisplayMode.GPSCircleDir;
            else if (PCIGPSSymbol.ComboComponent.SelectedItemPosition == 1)
                MainActivity.AppActivity.AppSettings.GPSSymbol = CurrentPositionDisplayMode.GPSCircleSimple;
            else
                MainActivity.AppActivity.AppSettings.GPSSymbol = CurrentPositionDisplayMode.None;

            //--Data time format----------------------
            MainActivity.AppActivity.AppSettings.TimeFormat = PCITimeFormat.ComboComponent.SelectedItemPosition;
            // Stored as raw combo positions, so a missing selection would save -1.
            MainActivity.AppActivity.AppSettings.DateFormat = PCIDateFormat.ComboComponent.SelectedItemPosition;

            //-- Sketch info with footer ----------------
            MainActivity.AppActivity.AppSettings.CreateSketchWithFooter = PSISketchInfoInFold.SwitchComponent.Checked;

            //-- Configure receptor always
            MainActivity.AppActivity.AppSettings.ConfigureReceiverAlways = PSIConfigReceiverAlways.SwitchComponent.Checked;

            // Runs last, after the format positions above are stored, passing the short and long
            // formats AppSettings holds at that point to Common.nfs.
            Common.nfs.SetTimeFormat(MainActivity.AppActivity.AppSettings.TimeShortFormat, MainActivity.AppActivity.AppSettings.TimeLongFormat);
            Common.nfs.SetDateFormat(MainActivity.AppActivity.AppSettings.DateShortFormat, MainActivity.AppActivity.AppSettings.DateLongFormat);
        }

        /// <summary>
        /// Disables the reset button before starting the package selection, so a second tap cannot
        /// start it again while the button stays disabled.
        /// </summary>
        private void BLILanguageClick(object sender, EventArgs e)                                                   
        {
            InstallPackageButton.Button.Enabled = false;
            PackageLocalization.SelectInstallPackageLocalization(_settingsActivity, 1);
        }

        /// <summary>
        /// Keeps the file name for OnRequestDownloadCallback, then asks the user with a yes/no
        /// message whose answer is routed to that callback.
        /// </summary>
        internal void AskToDeletePackageFile(string filename)
        {
            PendingFilePath = filename;
            MIRITIA.Messages.MessageInformationYesNo(_settingsActivity, MainActivity.APP_NAME,
                _settingsActivity.Strings[StringsResourcesIDs.STR_OPEN_QUESTION] + Common.CRCR +
                _settingsActivity.Strings[StringsResourcesIDs.STR_XPORTATION_ASCII_FORMAT_LOAD], new MIRITIA.Messages.MessageProc(OnRequestDownloadCallback));
        }

        /// <summary>
        /// Only a Yes answer for a path that still exists deletes the file and shows a toast. Every
        /// answer, and a missing file, ends with PendingFilePath cleared.
        /// </summary>
        private void OnRequestDownloadCallback(MIRITIA.Messages.DialogButton btn)
        {
            if (btn == MIRITIA.Messages.DialogButton.Yes)
            {
                if (File.Exists(PendingFilePath))
                {
                    File.Delete(PendingFilePath);
                    MIRITIA.Core.Toast.MakeText(_settingsActivity, _settingsActivity.Strings[StringsResourcesIDs.STR_XPORTATION_ASCII_FORMAT_DELETE], ToastLength.Short).Show();
                }
            }
            PendingFilePath = "";
        }

        /// <summary>
        /// Reacts to a new CAD file format by rebuilding the coordinates list and showing or hiding
        /// the related panels. Positions outside the format list are ignored.
        /// </summary>
        private void OnMiscItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position >= 0)
            {
                if (e.Position < List_Export_Format.Count)
                {
                    // XPAD gets the four version entries and a reset to position 3, the 8.x entry.
                    // The coordinates panel and separators are shown, and the ASCII scheme combo
                    // becomes Invisible, which hides it but keeps its space.
                    if (List_Export_Format[e.Position].ID == TExportFile.XPAD)
                    {
                        MyCADFileCoordinatesSchemaList.Clear();
                        MyCADFileCoordinatesSchemaList.Add(_settingsActivity.Strings[StringsResourcesIDs.STR_XPAD_6x]);
                        MyCADFileCoordinatesSchemaList.Add(_settingsActivity.Strings[StringsResourcesIDs.STR_XPAD_7x]);
                        MyCADFileCoordinatesSchemaList.Add(_settingsActivity.Strings[StringsResourcesIDs.STR_XPAD_7_1x]);
                        MyCADFileCoordinatesSchemaList.Add(_settingsActivity.Strings[StringsResourcesIDs.STR_XPAD_8x]);

                        PCICADFileCoordinatesSchema.ComboComponent.SetSpinner(PCICADFileCoordinatesSchema.Caption, MyCADFileCoordinatesSchemaList, 3);

                        PCICADFileSchema.Separator_Visibility = ViewStates.Visible;
                        PCICADFileCoordinatesSchema.Visibility = ViewStates.Visible;
                        PCICADFileCoordinatesSchema.Separator_Visibility = ViewStates.Visible;
                        PCICADASCIISchema.Visibility = ViewStates.Invisible;
                    }
                    else if (List_Export_Format[e.Position].ID == TExportFile.MICRODRONES)
                    {
                        MyCADFileCoordinatesSchemaList.Clear();
                        MyCADFileCoordinatesSchemaList.Add(_settingsActivity.Strings[StringsResourcesIDs.STR_XPAD_6x]);
                        MyCADFileCoordinatesSchemaList.Add(_settingsActivity.Strings[StringsResourcesIDs.STR_XPAD_7x]);
                        MyCADFileCoordinatesSchemaList.Add(_settingsActivity.Strings[StringsResourcesIDs.STR_XPAD_7_1x]);
                        MyCADFileCoordinatesSchemaList.Add(_settingsActivity.Strings[StringsResourcesIDs.STR_XPAD_8x] + StringTable.GetString2(20812));
                        MyCADFileCoordinatesSchemaList.Add(_settingsActivity.Strings[StringsResourcesIDs.STR_MICRODRONES] + StringTable.GetString2(20812));

                        // The reset to index 3 selects the 8.x entry here too. OnCreateView then
                        // selects the MICRODRONES entry at index 4 when it is the saved type.
                        PCICADFileCoordinatesSchema.ComboComponent.SetSpinner(PCICADFileCoordinatesSchema.Caption, MyCADFileCoordinatesSchemaList, 3);

                        PCICADFileSchema.Separator_Visibility = ViewStates.Visible;
                        PCICADFileCoordinatesSchema.Visibility = ViewStates.Visible;
                        PCICADFileCoordinatesSchema.Separator_Visibility = ViewStates.Visible;
                        PCICADASCIISchema.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        PCICADFileSchema.Separator_Visibility = ViewStates.Gone;
                        PCICADFileCoordinatesSchema.Visibility = ViewStates.Gone;
                        PCICADASCIISchema.Visibility = ViewStates.Invisible;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the ASCII scheme combo when the current CAD file format is ASCII. The coordinates
        /// position chooses which of four ASCII data sets to read schemes from.
        /// </summary>
        private void OnMiscItemCoordinatesSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (List_Export_Format[PCICADFileSchema.ComboComponent.SelectedItemPosition].ID == TExportFile.ASCII)
            {
                try
                {
                    ArrayList ASCIIFiles = new ArrayList();
                    TImportExportASCIIData ExportAsciiInfo = TImportExportASCIIData.ASCII_1;
                    // Positions 0 to 3 map to ASCII_1 through ASCII_4. Any other position keeps
                    // the ASCII_1 default set above.
                    if (e.Position == 0)
                        ExportAsciiInfo = TImportExportASCIIData.ASCII_1;
                    else if (e.Position == 1)
                        ExportAsciiInfo = TImportExportASCIIData.ASCII_2;
                    else if (e.Position == 2)
                        ExportAsciiInfo = TImportExportASCIIData.ASCII_3;
                    else if (e.Position == 3)
                        ExportAsciiInfo = TImportExportASCIIData.ASCII_4;

                    // Reads the schemes from the app data folder into ASCIIFiles. The saved scheme
                    // name is then searched for in that list.
                    TImpExpASCII TmpASCII = new TImpExpASCII(MainActivity.AppActivity, MainActivity.AppDataFolder);
                    TmpASCII.LoadSchemes(ASCIIFiles, ExportAsciiInfo);
                    int ExportFormatNumber = ASCIIFiles.IndexOf(MainActivity.AppActivity.AppSettings.ExportASCIISchema);
                    // A saved name not found in the list gives -1, which becomes 0 so the first
                    // scheme is selected instead.
                    if (ExportFormatNumber < 0)
                        ExportFormatNumber = 0;

                    PCICADASCIISchema.ComboComponent.SetSpinner(PCICADASCIISchema.Caption, ASCIIFiles, ExportFormatNumber);
                }
                catch
                { }
            }
        }

    }
}
