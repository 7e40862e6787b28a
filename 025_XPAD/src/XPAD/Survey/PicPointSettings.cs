/*
 * Lets the user view and change the picture-point measuring options kept in the document's line
 * store. OnCreate loads the localized strings and the layout, binds the panel controls, then calls
 * InitApp, which copies the stored PicPoints values into one combo and several switches. Each
 * change of the combo selection calls FillComponents, which shows or hides the manual and full
 * switches and the combo separator. On the bottom bar, position 0 closes without saving; the
 * saving position copies every control back into PicPoints, writes the line store to the document
 * database, sets a result and closes.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.Survey
{
    [Activity(Label = "PicPointSettings")]
    public class PicPointSettings : BaseActivity, ToolBar.IOnBarListener
    {
        private const int MODE_AUTO = 0;
        private const int MODE_NORMAL = 1;

        private PanelLabelInput PLModalità;
        private PanelComboInput PCMisura;
        private PanelSwitchInput PSManual;
        private PanelSwitchInput PSFull;
        private PanelLabelInput PEccView;
        private PanelSwitchInput PSView_TP;
        private PanelSwitchInput PSView_RP;
        private PanelSwitchInput PSView_epilines;
        /// <summary>
        /// Document taken from the main activity in InitApp; both loading and saving go through its
        /// LineStore.PicPoints.
        /// </summary>
        private CommandLineInvoker doc;
        /// <summary>
        /// Localized strings looked up by index for the title, every caption and both combo items,
        /// so they must be loaded before InitApp runs.
        /// </summary>
        private string[] mStrings;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            mStrings = LanguageManager.LoadStrings(ConstantTable.GetInt(22660));
            // The content view must be set before the FindViewById calls below, which search the
            // inflated layout, and InitApp comes last because it uses the bound panels.
            SetContentView(ConstantTable.GetInt(22664));
            // sview Elements
            PLModalità = FindViewById<PanelLabelInput>(ConstantTable.GetInt(22668));
            PCMisura = FindViewById<PanelComboInput>(ConstantTable.GetInt(22672));
            PSManual = FindViewById<PanelSwitchInput>(ConstantTable.GetInt(22676));
            PSFull = FindViewById<PanelSwitchInput>(ConstantTable.GetInt(22680));
            PEccView = FindViewById<PanelLabelInput>(ConstantTable.GetInt(22684));
            PSView_TP = FindViewById<PanelSwitchInput>(ConstantTable.GetInt(22688));
            PSView_RP = FindViewById<PanelSwitchInput>(ConstantTable.GetInt(22692));
            PSView_epilines = FindViewById<PanelSwitchInput>(ConstantTable.GetInt(22696));
            InitApp();
        }

        private void InitApp()
        {
            doc= MainActivity.AppActivity.Document;
            AppBar.Title = mStrings[ConstantTable.GetInt(22700)];
            BottomBar.AddButton((BottomBarButton)ConstantTable.GetInt(22704));
            BottomBar.AddButton((BottomBarButton)ConstantTable.GetInt(22708));
            BottomBar.AddButton((BottomBarButton)ConstantTable.GetInt(22712));
            BottomBar.RegisterBarListener(this);
            PLModalità.Caption = mStrings[ConstantTable.GetInt(22716)];
            PCMisura.Caption = mStrings[ConstantTable.GetInt(22720)];
            PSManual.Caption = mStrings[ConstantTable.GetInt(22724)];
            PSFull.Caption = mStrings[ConstantTable.GetInt(22728)];
            PEccView.Caption = mStrings[ConstantTable.GetInt(22732)];
            PSView_TP.Caption = mStrings[ConstantTable.GetInt(22736)];
            PSView_RP.Caption = mStrings[ConstantTable.GetInt(22740)];
            PSView_epilines.Caption = mStrings[ConstantTable.GetInt(22744)];
            string[] items;
            int num = 0;
            // The combo's starting index depends on the stored MeasureAutoMode flag; both index
            // values come from ConstantTable.
            if (doc.LineStore.PicPoints.MeasureAutoMode == true)
                num = ConstantTable.GetInt(22752);
            else
                num = ConstantTable.GetInt(22756);
            items = new string[ConstantTable.GetInt(22760)];
            items[ConstantTable.GetInt(22764)] = mStrings[ConstantTable.GetInt(22768)];
            items[ConstantTable.GetInt(22772)] = mStrings[ConstantTable.GetInt(22776)];
            // The handler is attached before SetSpinner fills the combo, so a selection event
            // raised while the combo is filled also reaches FillComponents.
            PCMisura.ComboComponent.ItemSelected += (sender, e) =>
             FillComponents(e.Position);
            PCMisura.ComboComponent.SetSpinner(PCMisura.Caption, items, num);
            // The switches only mirror the stored flags here; nothing is written back until the
            // save button is pressed.
            PSManual.SwitchComponent.Checked = doc.LineStore.PicPoints.AutoMeasureManual;
            PSFull.SwitchComponent.Checked = doc.LineStore.PicPoints.UseAllPhoto;
            PSView_TP.SwitchComponent.Checked = doc.LineStore.PicPoints.ViewTopoPoint;
            PSView_RP.SwitchComponent.Checked = doc.LineStore.PicPoints.ViewRefPoint;
            PSView_epilines.SwitchComponent.Checked = doc.LineStore.PicPoints.ViewEpipolarLine;

        }


        /// <summary>
        /// Position 0 closes without writing, so any edits are dropped; a position matching neither
        /// check does nothing.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (position == 0)
            {
                Finish();
                return;
            }
            if (position == ConstantTable.GetInt(22780))
            {
                // MeasureAutoMode becomes true only when the selected combo index equals the
                // ConstantTable value.
                doc.LineStore.PicPoints.MeasureAutoMode = PCMisura.ComboComponent.SelectedItemPosition == ConstantTable.GetInt(22784);
                doc.LineStore.PicPoints.AutoMeasureManual = PSManual.SwitchComponent.Checked;
                doc.LineStore.PicPoints.UseAllPhoto = PSFull.SwitchComponent.Checked;
                doc.LineStore.PicPoints.ViewTopoPoint = PSView_TP.SwitchComponent.Checked;
                doc.LineStore.PicPoints.ViewRefPoint = PSView_RP.SwitchComponent.Checked;
                doc.LineStore.PicPoints.ViewEpipolarLine = PSView_epilines.SwitchComponent.Checked;
                // Every PicPoints field is assigned before this write, so the database receives
                // the full set of edited values.
                doc.LineStore.WriteTo(doc.Database);
                // The result is set before Finish so that the calling activity receives it.
                SetResult((Result)ConstantTable.GetInt(22788));
                Finish();
            }
        }
        /// <summary>
        /// Position 0 gets one set of visibilities and any other position gets the other set, with
        /// each value read from ConstantTable.
        /// </summary>
        private void FillComponents(int position)
        {
            if (position == 0)
            {
                PCMisura.Separator_Visibility = (Android.Views.ViewStates)ConstantTable.GetInt(22792);
                PSManual.Visibility = (Android.Views.ViewStates)ConstantTable.GetInt(22796);
                PSFull.Visibility = (Android.Views.ViewStates)ConstantTable.GetInt(22800);
            }
            else
            {
                PCMisura.Separator_Visibility = (Android.Views.ViewStates)ConstantTable.GetInt(22804);
                PSManual.Visibility = (Android.Views.ViewStates)ConstantTable.GetInt(22808);
                PSFull.Visibility = (Android.Views.ViewStates)ConstantTable.GetInt(22812);
            }
        }
    }
}
