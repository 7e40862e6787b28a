/*
 * Android activity for editing the target (prism) settings of the current TPS instrument profile.
 * OnCreate runs only when an instrument with a profile exists; otherwise it finishes at once with
 * a result. initGui wires the bottom bar, binds the panels, fills the target-type combo and
 * selects the entry matching the profile's IR prism type. Choosing a type sets the IR prism
 * constant, and the two IR fields are kept linked, each recomputed from the other by a fixed
 * offset. okClick writes the choices back to the profile and closes.
 */
using System;
using System.Collections;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Instruments.TPS;
using MIRITIA.Components.UI;
using Surveying;
using XPAD.Instruments;


namespace XPAD.TPS
{
    [Activity(Label = "TPSTargetType")]			
	public class TPSTargetType : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Bottom-bar positions handled by OnBarItemClicked; clicks at any other position do
        /// nothing.
        /// </summary>
        const short BTN_BACK_INDEX = 0, BTN_OK_INDEX = 1;

        PanelLabelInput lblPanel;
        PanelComboInput cboTargetType;
        PanelDoubleInput numPrism;
        PanelDoubleInput numAbsPrism;
        PanelLabelInput lblPanel_;
        PanelDoubleInput numPrismRailways;
        PanelDoubleInput numPrismTape;

        ArrayList lstTypeTargets;
        /// <summary>
        /// Set only in OnCreate; initGui and every handler read it, so they need OnCreate's check
        /// to have passed.
        /// </summary>
        InstrumentProfileTPS instrumentProfile;

        /// <summary>
        /// Localised labels; every caption, title and combo item is taken from it by a looked-up
        /// index.
        /// </summary>
        string[] CellLabels;

        /// <summary>
        /// App bar options are read from the resource table and passed to BaseActivity.
        /// </summary>
        public TPSTargetType() : base ((AppBarOptions)ResourceIds.GetInt(281625)) {}

        protected override void OnCreate(Bundle bundle)        
        {
            base.OnCreate(bundle);

            // If either the instrument or its profile is null, no layout is set and initGui never
            // runs, so every panel field stays null.
            if (MainActivity.AppActivity.TpsInstrument != null)
            {
                if (MainActivity.AppActivity.TpsInstrument.TPSProfile != null)
                {                    
                    instrumentProfile = MainActivity.AppActivity.TpsInstrument.TPSProfile;
                    CellLabels = LanguageManager.LoadStrings(ResourceIds.GetInt(281329));

                    SetContentView(ResourceIds.GetInt(281333));
                    initGui();
                    return;
                }
            }
            SetResult((Result)ResourceIds.GetInt(281337));
            Finish();
        }
        //**************************************************************************************************************
        public void OnBarItemClicked(ToolBar sender, int position)        
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case BTN_BACK_INDEX:
                        // Back leaves the profile unchanged and only sets a result.
                        SetResult((Result)ResourceIds.GetInt(281341));
                        Finish();
                        break;
                    case BTN_OK_INDEX:
                        okClick();
                        break;
                }
            }
        }
        //**************************************************************************************************************
        void initGui()
        {
            AppBar.Title = CellLabels[ResourceIds.GetInt(281345)];
            // Four buttons are added, though the click handler reacts to just two positions.
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(281349), ResourceIds.GetInt(281353));
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(281357), ResourceIds.GetInt(281361));
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(281365), ResourceIds.GetInt(281369));
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(281373), ResourceIds.GetInt(281377));
            BottomBar.RegisterBarListener(this);
            
            // FindViews
            lblPanel = FindViewById<PanelLabelInput>(ResourceIds.GetInt(281381));
            cboTargetType = FindViewById<PanelComboInput>(ResourceIds.GetInt(281385));
            numPrism = FindViewById<PanelDoubleInput>(ResourceIds.GetInt(281389));
            numAbsPrism = FindViewById<PanelDoubleInput>(ResourceIds.GetInt(281393));
            lblPanel_ = FindViewById<PanelLabelInput>(ResourceIds.GetInt(281397));
            numPrismRailways = FindViewById<PanelDoubleInput>(ResourceIds.GetInt(281401));
            numPrismTape = FindViewById<PanelDoubleInput>(ResourceIds.GetInt(281405));

            // Labels of views
            lblPanel.Caption = CellLabels[ResourceIds.GetInt(281409)];
            cboTargetType.Caption = CellLabels[ResourceIds.GetInt(281413)];
            numPrism.Caption = CellLabels[ResourceIds.GetInt(281417)];
            numAbsPrism.Caption = CellLabels[ResourceIds.GetInt(281421)];
            lblPanel_.Caption = CellLabels[ResourceIds.GetInt(281425)];
            numPrismRailways.Caption = CellLabels[ResourceIds.GetInt(281429)];
            numPrismTape.Caption = CellLabels[ResourceIds.GetInt(281433)];

            // ComboBox items
            lstTypeTargets = new ArrayList();

            // Six items; this order must match the positions tested in the selection mapping
            // below, in fixPrismConstants and in okClick.
            lstTypeTargets.Add(CellLabels[ResourceIds.GetInt(281437)]);
            lstTypeTargets.Add(CellLabels[ResourceIds.GetInt(281441)]);
            lstTypeTargets.Add(CellLabels[ResourceIds.GetInt(281445)]);
            lstTypeTargets.Add(CellLabels[ResourceIds.GetInt(281449)]);            
            // The fifth item's label gets a suffix from the string table.
            lstTypeTargets.Add(CellLabels[ResourceIds.GetInt(281453)] + StringTable.GetString2(3720));            
            lstTypeTargets.Add(CellLabels[ResourceIds.GetInt(281457)]);

            // Select active item in combobox
            int selIndex;
            // Maps the profile's IR prism type to a combo index; five known types have their own
            // index and anything else falls to the default index. okClick reverses this with the
            // same ids.
            if ((int)instrumentProfile.TargetIR.PrismType == ResourceIds.GetInt(281461)) selIndex = ResourceIds.GetInt(281465);
            else if ((int)instrumentProfile.TargetIR.PrismType == ResourceIds.GetInt(281469)) selIndex = ResourceIds.GetInt(281473);
            else if ((int)instrumentProfile.TargetIR.PrismType == ResourceIds.GetInt(281477)) selIndex = ResourceIds.GetInt(281481);
            else if ((int)instrumentProfile.TargetIR.PrismType == ResourceIds.GetInt(281485)) selIndex = ResourceIds.GetInt(281489);
            else if ((int)instrumentProfile.TargetIR.PrismType == ResourceIds.GetInt(281493)) selIndex = ResourceIds.GetInt(281497);
            else selIndex = ResourceIds.GetInt(281501);

            // Decimal digits and initial enabled states come from the resource table.
            numPrism.EditComponent.DecDigits = ResourceIds.GetInt(281505);
            numPrism.EditComponent.Enabled = ResourceIds.GetInt(281509) != 0;
            numPrismRailways.EditComponent.DecDigits = ResourceIds.GetInt(281513);
            numPrismTape.EditComponent.DecDigits = ResourceIds.GetInt(281517);
            numAbsPrism.EditComponent.DecDigits = ResourceIds.GetInt(281521);
            numAbsPrism.EditComponent.Enabled = ResourceIds.GetInt(281525) != 0;
            // Only the railway and tape constants are loaded here; the IR fields are filled by
            // fixPrismConstants when an item is selected.
            numPrismRailways.EditComponent.Value = instrumentProfile.TargetRL.PrismConstant;
            numPrismTape.EditComponent.Value = instrumentProfile.TargetTape.PrismConstant;
            //**********************************************************************************************
            cboTargetType.ComboComponent.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(cboTargetType_ItemSelected);
            cboTargetType.ComboComponent.SetSpinner(cboTargetType.Caption, lstTypeTargets, selIndex);

            // Each IR field recomputes the other when its text changes, which is what keeps the
            // pair linked.
            numPrism.EditComponent.AfterTextChanged += new EventHandler<Android.Text.AfterTextChangedEventArgs>(numPrism_AfterTextChanged);
            numAbsPrism.EditComponent.AfterTextChanged += new EventHandler<Android.Text.AfterTextChangedEventArgs>(numAbsPrism_AfterTextChanged);
            //**********************************************************************************************

            numPrismRailways.EditComponent.Enabled = instrumentProfile.IDInstrument == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZIPP20 ?
                                                     ResourceIds.GetInt(281533) != 0 :
                                                     (instrumentProfile.IDInstrument == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM40 ? 1 : 0) == ResourceIds.GetInt(281529);
        }
        /// <summary>
        /// The opposite handler is detached while numPrism is written, otherwise that write would
        /// run calculateAbsPrism, rewrite numAbsPrism and trigger this handler again in a loop.
        /// Removing with a new delegate works because delegates are equal when they share target
        /// and method.
        /// </summary>
        void numAbsPrism_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            numPrism.EditComponent.AfterTextChanged -= new EventHandler<Android.Text.AfterTextChangedEventArgs>(numPrism_AfterTextChanged);
            calculateIR_PM_Const();
            numPrism.EditComponent.AfterTextChanged += new EventHandler<Android.Text.AfterTextChangedEventArgs>(numPrism_AfterTextChanged);
        }
        /// <summary>
        /// Mirror of numAbsPrism_AfterTextChanged, with the roles of the two fields swapped.
        /// </summary>
        void numPrism_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            numAbsPrism.EditComponent.AfterTextChanged -= new EventHandler<Android.Text.AfterTextChangedEventArgs>(numAbsPrism_AfterTextChanged);
            calculateAbsPrism();
            numAbsPrism.EditComponent.AfterTextChanged += new EventHandler<Android.Text.AfterTextChangedEventArgs>(numAbsPrism_AfterTextChanged);
        }
        void cboTargetType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)        
        {            
            fixPrismConstants(e.Position);
        }
        /// <summary>
        /// Position 0 and four looked-up positions get fixed constants, one position reloads the
        /// profile's stored IR constant, and any unmatched position keeps the current value.
        /// </summary>
        void fixPrismConstants(int position)
        {
            if (position == 0) numPrism.EditComponent.Value = ResourceIds.GetDouble(281537);
            else if (position == ResourceIds.GetInt(281545)) numPrism.EditComponent.Value = ResourceIds.GetDouble(281549);
            else if (position == ResourceIds.GetInt(281557)) numPrism.EditComponent.Value = ResourceIds.GetDouble(281561);
            else if (position == ResourceIds.GetInt(281569)) numPrism.EditComponent.Value = ResourceIds.GetDouble(281573);
            else if (position == ResourceIds.GetInt(281581)) numPrism.EditComponent.Value = ResourceIds.GetDouble(281585);
            else if (position == ResourceIds.GetInt(281593)) numPrism.EditComponent.Value = instrumentProfile.TargetIR.PrismConstant;
                        
            // The absolute field is refreshed from whatever prism value was just set.
            calculateAbsPrism();
            // Only one position enables the two IR fields; focus moves to the prism field then and
            // is cleared otherwise.
            numPrism.Enabled = position == ResourceIds.GetInt(281597);
            if (numPrism.Enabled) numPrism.EditComponent.RequestFocus();
            else numPrism.EditComponent.ClearFocus();
            numAbsPrism.Enabled = numPrism.Enabled;
        }
        /// <summary>
        /// Absolute constant equals prism constant minus a looked-up offset; for an offset k, a
        /// prism value of 5 gives 5 − k.
        /// </summary>
        void calculateAbsPrism()
        {
            numAbsPrism.EditComponent.Value = numPrism.EditComponent.Value - ResourceIds.GetDouble(281609);
        }
        void calculateIR_PM_Const()
        {
            // Inverse of calculateAbsPrism, but with a separately looked-up offset, so a round
            // trip returns the starting value only when both resources hold the same number.
            numPrism.EditComponent.Value = numAbsPrism.EditComponent.Value + ResourceIds.GetDouble(281601);
        }
        void okClick()
        {
            // The chosen position is stored as its prism type, the inverse of the mapping in
            // initGui; any other position is the custom prism.
            int position = cboTargetType.ComboComponent.SelectedItemPosition;
            if (position == ResourceIds.GetInt(281465)) instrumentProfile.TargetIR.PrismType = (TPSPrismType)ResourceIds.GetInt(281461);
            else if (position == ResourceIds.GetInt(281473)) instrumentProfile.TargetIR.PrismType = (TPSPrismType)ResourceIds.GetInt(281469);
            else if (position == ResourceIds.GetInt(281481)) instrumentProfile.TargetIR.PrismType = (TPSPrismType)ResourceIds.GetInt(281477);
            else if (position == ResourceIds.GetInt(281489)) instrumentProfile.TargetIR.PrismType = (TPSPrismType)ResourceIds.GetInt(281485);
            else if (position == ResourceIds.GetInt(281497)) instrumentProfile.TargetIR.PrismType = (TPSPrismType)ResourceIds.GetInt(281493);
            else instrumentProfile.TargetIR.PrismType = TPSPrismType.Custom;
            // The IR constants are saved only when the editable position is selected; presets are
            // never written back, so the profile keeps its previous IR constants for those.
            if (cboTargetType.ComboComponent.SelectedItemPosition == ResourceIds.GetInt(281617))
            {
                // Values are narrowed from double to float when stored.
                instrumentProfile.TargetIR.PrismConstant = (float)numPrism.EditComponent.Value;
                instrumentProfile.TargetIR.PrismAbsoluteConstant = (float)numAbsPrism.EditComponent.Value;
            }
            // Railway and tape constants are saved for every selection.
            instrumentProfile.TargetRL.PrismConstant = (float)numPrismRailways.EditComponent.Value;
            instrumentProfile.TargetTape.PrismConstant = (float)numPrismTape.EditComponent.Value;

            // The result is set before Finish so the calling activity receives it.
            SetResult((Result)ResourceIds.GetInt(281621));
            Finish();
        }
    }
}
