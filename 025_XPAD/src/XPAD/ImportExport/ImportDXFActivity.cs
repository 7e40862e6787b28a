/*
 * Shows the DXF import options for a file passed in the intent, then imports that file into the
 * application's current document. OnCreate fills the switches from the document's stored DXF
 * option flags, and OK leads through Process. With advanced import off, control goes straight to
 * ImportProceed. With it on, names are first read from the file in a waiting dialog, sorted and
 * handed to BlocksListActivity, and the picker's selection comes back through OnActivityResult
 * before the import starts. ImportProceed runs the import in a progress dialog and writes the
 * switch states back into the option flags; completion closes the screen, and lBlocks carries the
 * names across these steps.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using MIRITIA.Components;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.Geometry;

using XPAD.CAD;
using MIRITIA;
using Surveying;

namespace XPAD.ImportExport
{
    [Activity(Label = "ImportDXF")]
    public class ImportDXFActivity : BaseActivity, ToolBar.IOnBarListener
    {
        #region Const

        /// <summary>
        /// Intent extra key for the path of the file to import; a missing extra becomes an empty
        /// string in OnCreate.
        /// </summary>
        public const string PARAM_FILE = "_file";

        private const short RESULT_OK = 0;
        private const short RESULT_CANCEL = 1;

        private const int PST_PROGRESS_MESSAGE = 100;
        // The request code of the block picker (BlocksListActivity).
        private const int RequestBlocks = 101;

        #endregion

        private PanelLabelInput InfoPathPanel;
        private PanelSwitchInput ImportPointsPanel;
        private PanelSwitchInput ImportTextsPanel;
        private PanelSwitchInput ImportPolylinesPanel;
        private PanelSwitchInput ImportLinesPanel;
        private PanelTextInput ImportDefLevelPanel;
        private PanelLabelInput InfoPinPanel;
        private PanelSwitchInput ConverNEZPanel;
        private PanelSwitchInput CadImportPanel;
        private PanelSwitchInput SwapXYPanel;
        private PanelComboInput UnitsPanel;

        /// <summary>
        /// The application's current document, taken from MainActivity in OnCreate; both the option
        /// flags and the imported data go into it.
        /// </summary>
        private CommandLineInvoker doc;

        private string sImportFileName;
        /// <summary>
        /// Localized strings loaded in OnCreate and indexed by number for the title, captions and
        /// error messages.
        /// </summary>
        private string[] res;  //resources
        /// <summary>
        /// Names shared across the steps: filled by GetListBlocks, sorted and sent to the picker,
        /// replaced by the picker's selection, then passed to ImportFile; it stays empty when
        /// advanced import is off.
        /// </summary>
        private List<string> lBlocks;

        public ImportDXFActivity()
            : base(AppBarOptions.None)
        {
        }

        #region Activity

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            res = LanguageManager.LoadStrings("AddPhotoOnLocation");

            this.SetContentView(Resource.Layout.ImportDXF);

            sImportFileName = this.Intent.GetStringExtra(PARAM_FILE) ?? "";

            AppBar.Title = res[101]; // Import DXF 

            // load bottom bar icons and set onClick events

            this.BottomBar.AddButton(BottomBarButton.Cancel);
            this.BottomBar.AddButton(BottomBarButton.OK);
            this.BottomBar.AddButton(BottomBarButton.Help);
            this.BottomBar.RegisterBarListener(this);

            InfoPathPanel = FindViewById<PanelLabelInput>(Resource.Id.InfoPathPanel);
            ImportPointsPanel = FindViewById<PanelSwitchInput>(Resource.Id.ImportPointsPanel);
            ImportTextsPanel = FindViewById<PanelSwitchInput>(Resource.Id.ImportTextsPanel);
            ImportPolylinesPanel = FindViewById<PanelSwitchInput>(Resource.Id.ImportPolylinesPanel);
            ImportLinesPanel = FindViewById<PanelSwitchInput>(Resource.Id.ImportLinesPanel);
            ImportDefLevelPanel = FindViewById<PanelTextInput>(Resource.Id.ImportDefLevelPanel);
            InfoPinPanel = FindViewById<PanelLabelInput>(Resource.Id.InfoPinPanel);
            ConverNEZPanel = FindViewById<PanelSwitchInput>(Resource.Id.ConverNEZPanel);
            CadImportPanel = FindViewById<PanelSwitchInput>(Resource.Id.CadImportPanel);
            SwapXYPanel = FindViewById<PanelSwitchInput>(Resource.Id.SwapXYPanel);
            UnitsPanel = FindViewById<PanelComboInput>(Resource.Id.UnitsPanel);

            //text
            InfoPathPanel.Caption = res[111];                   //Importing
            ImportPointsPanel.Caption = res[120];               //Points
            ImportTextsPanel.Caption = res[121];                //Texts
            ImportPolylinesPanel.Caption = res[122];            //Polylines
            ImportLinesPanel.Caption = res[124];                //Lines
            ImportDefLevelPanel.Caption = res[125];             //Default level
            InfoPinPanel.Caption = res[130];                    //Pin to file zero coordinates
            ConverNEZPanel.Caption = res[131];                  //Convert to NEZ global system
            CadImportPanel.Caption = res[141];                  //Advanced import (slowly and blocks allowed)
            SwapXYPanel.Caption = res[363];                     //Swap axis X and Y (for background image only).
            UnitsPanel.Caption = res[365];                      //Units

            //values
            doc = MainActivity.AppActivity.Document;
            // Each switch is on only when its bit is set in DXFOptions; for example, flags holding
            // just eropImportPoints and eropImportTexts turn on the Points and Texts switches and
            // leave Polylines and Lines off.
            ImportPointsPanel.SwitchComponent.Checked = ((doc.CadConfig.DXFOptions & TImportExportDXFOptions.eropImportPoints) == TImportExportDXFOptions.eropImportPoints);
            ImportTextsPanel.SwitchComponent.Checked = ((doc.CadConfig.DXFOptions & TImportExportDXFOptions.eropImportTexts) == TImportExportDXFOptions.eropImportTexts);
            ImportPolylinesPanel.SwitchComponent.Checked = ((doc.CadConfig.DXFOptions & TImportExportDXFOptions.eropImportPolylines) == TImportExportDXFOptions.eropImportPolylines);
            ImportLinesPanel.SwitchComponent.Checked = ((doc.CadConfig.DXFOptions & TImportExportDXFOptions.eropImportLines) == TImportExportDXFOptions.eropImportLines);
            // The default level field starts with the document's next point name; it is trimmed
            // before being passed to ImportFile.
            ImportDefLevelPanel.EditComponent.Text = doc.NextPointName();
            ConverNEZPanel.SwitchComponent.Checked = ((doc.CadConfig.DXFOptions & TImportExportDXFOptions.eropConvertToNEZ) == TImportExportDXFOptions.eropConvertToNEZ);
            CadImportPanel.SwitchComponent.Checked = ((doc.CadConfig.DXFOptions & TImportExportDXFOptions.eropImportCadFormat) == TImportExportDXFOptions.eropImportCadFormat);
            // The swap switch is stored inverted: it shows checked when eropSwapXY is clear, and
            // ImportProceed sets the bit when the switch is off, so the two stay in step.
            SwapXYPanel.SwitchComponent.Checked = ((doc.CadConfig.DXFOptions & TImportExportDXFOptions.eropSwapXY) != TImportExportDXFOptions.eropSwapXY);

            // Position 0 is Meters and position 1 is Centimeter; ImportPBFFileProc relies on
            // position 0 meaning meters.
            string[] u = { res[366], res[367] }; //Meters, Centimeter
            UnitsPanel.ComboComponent.SetSpinner(UnitsPanel.Caption, u, Resource.Drawable.icoSelectComboCrs);

            // The units choice is offered only when the document does not measure in meters; while
            // it is hidden, the import uses the document's own unit.
            if (MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit == DistanceUnits.duMeters)
            {
                UnitsPanel.Visibility = ViewStates.Gone;
            }
            else
            {
                UnitsPanel.Visibility = ViewStates.Visible;
                SwapXYPanel.Separator_Visibility = ViewStates.Visible;
            }

            lBlocks = new List<string>();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only the block picker's result is handled; a cancelled picker leaves the screen open
            // with nothing imported.
            if (requestCode == RequestBlocks)
            {
                if (resultCode == Result.Ok)
                {
                    // list blocks for DXF Import
                    lBlocks = data.GetStringArrayListExtra(BlocksListActivity.PARAM_SELECTED_BLOCKSLIST).ToList<string>();
                    // The picker's selection replaces the full name list, so only the chosen names
                    // reach ImportFile.
                    ImportProceed();
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        #endregion

        #region Events

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == this.BottomBar)
            {
                // Positions follow the order the buttons were added in OnCreate: 0 Cancel, 1 OK, 2
                // Help; Help has no case here, so tapping it does nothing in this handler.
                switch (position)
                {
                    case 0: //cancel
                        this.SetResult(Result.Canceled);
                        this.Finish();
                        break;
                    case 1: // OK
                        Process();
                        break;
                }
            }

        }

        private void Process()
        {
            // With advanced import on, the file is read in a waiting dialog first, and its true or
            // false result is passed to ProcessFilteringUntReference when it completes.
            if (CadImportPanel.SwitchComponent.Checked)
            {
                // first we go to Block Activity
                new WaitingDialogTask(this,res[180], // "Getting Blocks..."
                                        res[179] + ": " + Path.GetFileNameWithoutExtension(sImportFileName),
                                        new WaitingDialogTaskMainProc(GetListBlocks)
                                        , new ProgressDialogTaskCompleteProc(ProcessFilteringUntReference)).Execute(); // "Import File: "
            }
            else
            {
                // The flag is ignored when advanced import is off, so false here just leads on to
                // ImportProceed.
                ProcessFilteringUntReference(false);
            }
        }

        /// <summary>
        /// Returns false on any exception so the completion step shows the error instead of opening
        /// the picker; the names come from ReadLayerNames.
        /// </summary>
        private bool GetListBlocks(WaitingDialogTaskUpdateMessage sender, params Java.Lang.String[] param)
        {
            try
            {
                CommandParser im = new CommandParser(this, doc);
                lBlocks = im.ReadLayerNames(sImportFileName);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The advanced import switch decides the path; with it on, a false flag means the block
        /// names could not be read.
        /// </summary>
        private void ProcessFilteringUntReference(bool bCheckReference)
        {
            if (CadImportPanel.SwitchComponent.Checked)
            {
                // A failed read shows the error toast with the file name and leaves the screen
                // open for another try.
                if (!bCheckReference)
                {
                    MIRITIA.Core.Toast.MakeText(this, res[137] + Common.CRCR + Path.GetFileName(sImportFileName), Android.Widget.ToastLength.Long).Show(); //error
                    return;
                }

                // Names are sorted alphabetically before they go to the picker, which is opened
                // as a list of blocks.
                lBlocks = lBlocks.OrderBy(cb => cb).ToList<string>();

                // The picker answers in OnActivityResult under RequestBlocks, and the import waits
                // until then.
                Intent i = new Intent(this, typeof(BlocksListActivity));
                i.PutStringArrayListExtra(BlocksListActivity.PARAM_BLOCKSLIST, lBlocks);
                i.PutExtra(BlocksListActivity.PARAM_TYPE, (int)BlocksListActivity.ListActivityType.Block);
                this.StartActivityForResult(i, RequestBlocks);

                return;
            }

            ImportProceed();
        }

        private void ImportProceed()
        {
            // The import runs in a progress dialog where ImportPBFFileProc does the work and
            // ImportPBFFileComplete reports and closes; the flags below are written from the
            // switches right after the task is started, whatever the import's outcome.
            new ProgressDialogTask(this, "", res[180] + ": " + Path.GetFileNameWithoutExtension(sImportFileName), new ProgressDialogTaskMainProc(ImportPBFFileProc), new ProgressDialogTaskCompleteProc(ImportPBFFileComplete), true
                , null) { }.Execute(); // "Import File: "

            //save settings
            if (ImportPointsPanel.SwitchComponent.Checked)
                doc.CadConfig.DXFOptions |= TImportExportDXFOptions.eropImportPoints;
            else
                doc.CadConfig.DXFOptions &= ~TImportExportDXFOptions.eropImportPoints;

            if (ImportTextsPanel.SwitchComponent.Checked)
                doc.CadConfig.DXFOptions |= TImportExportDXFOptions.eropImportTexts;
            else
                doc.CadConfig.DXFOptions &= ~TImportExportDXFOptions.eropImportTexts;

            if (ImportPolylinesPanel.SwitchComponent.Checked)
                doc.CadConfig.DXFOptions |= TImportExportDXFOptions.eropImportPolylines;
            else
                doc.CadConfig.DXFOptions &= ~TImportExportDXFOptions.eropImportPolylines;

            if (ImportLinesPanel.SwitchComponent.Checked)
                doc.CadConfig.DXFOptions |= TImportExportDXFOptions.eropImportLines;
            else
                doc.CadConfig.DXFOptions &= ~TImportExportDXFOptions.eropImportLines;

            if (ConverNEZPanel.SwitchComponent.Checked)
                doc.CadConfig.DXFOptions |= TImportExportDXFOptions.eropConvertToNEZ;
            else
                doc.CadConfig.DXFOptions &= ~TImportExportDXFOptions.eropConvertToNEZ;

            if (CadImportPanel.SwitchComponent.Checked)
                doc.CadConfig.DXFOptions |= TImportExportDXFOptions.eropImportCadFormat;
            else
                doc.CadConfig.DXFOptions &= ~TImportExportDXFOptions.eropImportCadFormat;

            if (!SwapXYPanel.SwitchComponent.Checked)
                doc.CadConfig.DXFOptions |= TImportExportDXFOptions.eropSwapXY;
            else
                doc.CadConfig.DXFOptions &= ~TImportExportDXFOptions.eropSwapXY;

            // The updated flags stay in doc.CadConfig, which OnCreate reads the next time this
            // screen opens, and are also saved with the document's active file.
            doc.CadConfig.Save(doc.ActiveDocumentFile);
        }

        private bool ImportPBFFileProc(ProgressDialogTaskUpdateProgressProc sender, params Java.Lang.String[] param)
        {
            try
            {
                // With advanced import on and no names selected, nothing is imported and the
                // method still returns true, so the screen closes without an error.
                if (!CadImportPanel.SwitchComponent.Checked || lBlocks.Count > 0)
                {
                    CommandParser im = new CommandParser(this, doc);
                    // Progress events from the parser feed the progress dialog through the sender
                    // callback.
                    im.ProgressUpdated += sender;

                    DistanceUnits DXFUnits;

                    // Meters are forced only when the units choice is shown and position 0 is
                    // picked; Centimeter, like a hidden panel, falls back to the document's unit,
                    // so a non-meter document with Centimeter chosen imports in that document's
                    // own unit.
                    if (UnitsPanel.Visibility == ViewStates.Visible && UnitsPanel.ComboComponent.SelectedItemPosition == 0)
                        DXFUnits = DistanceUnits.duMeters;
                    else
                        DXFUnits = MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit;

                    im.Units = DXFUnits;

                    // Note the argument order: lines come before polylines, and the swap switch's
                    // checked state is passed as it stands.
                    im.ImportFile(sImportFileName, ImportPointsPanel.SwitchComponent.Checked
                         , ImportTextsPanel.SwitchComponent.Checked
                         , ImportLinesPanel.SwitchComponent.Checked
                         , ImportPolylinesPanel.SwitchComponent.Checked
                         , ImportDefLevelPanel.EditComponent.Text.Trim()
                         , ConverNEZPanel.SwitchComponent.Checked
                         , lBlocks
                         , SwapXYPanel.SwitchComponent.Checked);
                }
                return true;
            }
            catch
            {
                // Any exception during the import becomes false, which the completion step shows
                // as the error toast.
                return false;
            }
        }

        private void ImportPBFFileComplete(bool bResult)
        {
            if (bResult == false)
                MIRITIA.Core.Toast.MakeText(this, res[137] + Common.CRCR + Path.GetFileName(sImportFileName), Android.Widget.ToastLength.Long).Show(); //error

            // The screen closes after every import attempt, successful or not, without setting a
            // result here.
            this.Finish();
        }

        #endregion
    }
}
