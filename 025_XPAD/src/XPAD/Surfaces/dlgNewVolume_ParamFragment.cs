/*
 * Collects the calculation parameters for a new volume in the hosting dialog: a text saying what
 * the volume is calculated on, a cut factor, an optional specific weight and a boundary switch.
 * Private fields hold these values while no view exists. Init sets defaults and loads the preset
 * lists, OnPause copies the widget values into the fields, and OnCreateView rebuilds the widgets
 * and has RefreshInputs write the fields back. The cut-factor and specific-weight buttons open
 * menus built from the presets, and picking an entry copies its value into the editor.
 */
using System;
using Android.Views;
using Android.Widget;
using System.Collections;
using static MIRITIA.Core.Common;
using MIRITIA.Components.UI;
using System.Collections.Generic;
using Android.Support.V4.App;

namespace XPAD.Surfaces {

    public class dlgNewVolume_ParamFragment : Fragment {

        public View view;
        /// <summary>
        /// The hosting dialog, which supplies localized strings, the document and the sibling
        /// fragments; it is null after the parameterless constructor until OnCreateView runs Init.
        /// </summary>
        dlgNewVolume activity;

        PanelLabelInput panel_type;
        internal PanelTextInput TextInput;
        internal PanelDoubleButtonInput CutFactorInput;
        internal PanelSwitchInput SpecificWeightSwitch;
        internal PanelDoubleButtonInput SpecificWeightInput;
        internal PanelSwitchInput AutoSwitch;

        /// <summary>
        /// Preset lists loaded once in Init; a menu item's index is the preset's position in its
        /// list.
        /// </summary>
        ArrayList cut_factors;
        ArrayList specific_weights;

        /// <summary>
        /// These fields mirror the widgets across pause and view recreation, since the widgets are
        /// re-inflated each time.
        /// </summary>
        string calculated_on;
        double cut;
        bool use_spec_weight;
        double spec_weight;
        bool use_boundary;
        /// <summary>
        /// Leaves activity and both preset lists unset; OnCreateView then initialises them from
        /// the hosting dialog.
        /// </summary>
        public dlgNewVolume_ParamFragment() {
        }

        /// <summary>
        /// Loads the presets at once from the given dialog, so OnCreateView skips Init.
        /// </summary>
        public dlgNewVolume_ParamFragment(dlgNewVolume activity) {
            Init(activity);
        }

        private void Init(dlgNewVolume activity) {

            this.activity = activity;

            calculated_on = "";
            cut = 1.0;
            use_spec_weight = true;
            spec_weight = 0.0;
            use_boundary = false;

            cut_factors = TVolume.LoadCutFactors(this.activity);
            specific_weights = TVolume.LoadSpecificWeights(this.activity);
        }

        /// <summary>
        /// Saves the widget values before the view can be destroyed; without this step the next
        /// OnCreateView would restore the Init defaults.
        /// </summary>
        public override void OnPause() {

            base.OnPause();

            calculated_on = ((TextView)TextInput.EditComponent).Text;
            cut = ((DoubleEdit)CutFactorInput.EditComponent).Value;
            use_spec_weight = ((SwitchButtonBase)SpecificWeightSwitch.SwitchComponent).Checked;
            spec_weight = ((DoubleEdit)SpecificWeightInput.EditComponent).Value;
            use_boundary = ((SwitchButtonBase)AutoSwitch.SwitchComponent).Checked;
        }

        /// <summary>
        /// Rebuilt after every pause. The hard-coded defaults below are overwritten by
        /// RefreshInputs with the values saved in OnPause, so change the defaults in Init, not
        /// here.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState) {
            // On the parameterless path the hosting activity is cast to dlgNewVolume, so any other
            // host throws InvalidCastException here.
            if (activity == null)
                Init((dlgNewVolume)Activity);
            view = inflater.Inflate(Resource.Layout.dlgNewVolume_Param, container, false);

            panel_type = view.FindViewById<PanelLabelInput>(Resource.Id.panel_type);
            TextInput = view.FindViewById<PanelTextInput>(Resource.Id.panel_type_calculation);
            CutFactorInput = view.FindViewById<PanelDoubleButtonInput>(Resource.Id.panel_cut);
            SpecificWeightSwitch = view.FindViewById<PanelSwitchInput>(Resource.Id.panel_use_specific_weight);
            SpecificWeightInput = view.FindViewById<PanelDoubleButtonInput>(Resource.Id.panel_specific_weight);
            AutoSwitch = view.FindViewById<PanelSwitchInput>(Resource.Id.panel_use_boundary);

            panel_type.Caption = activity.localStrings[163];
            TextInput.Caption = activity.localStrings[164];
            CutFactorInput.Caption = activity.localStrings[177];
            SpecificWeightSwitch.Caption = activity.localStrings[171];
            SpecificWeightInput.Caption = activity.localStrings[172];
            AutoSwitch.Caption = activity.localStrings[182];

            ((DoubleEdit)CutFactorInput.EditComponent).Value = 1;
            ((DoubleEdit)CutFactorInput.EditComponent).MinValue = 0;
            ((DoubleEdit)CutFactorInput.EditComponent).MaxValue = 1;
            ((DoubleEdit)CutFactorInput.EditComponent).DecDigits = 2;
            ((DoubleEdit)CutFactorInput.EditComponent).CheckMinValue = true;
            ((DoubleEdit)CutFactorInput.EditComponent).CheckMaxValue = true;

            ((DoubleEdit)SpecificWeightInput.EditComponent).Value = 0;
            ((DoubleEdit)SpecificWeightInput.EditComponent).MinValue = 0;
            ((DoubleEdit)SpecificWeightInput.EditComponent).CheckMinValue = true;
            ((DoubleEdit)SpecificWeightInput.EditComponent).DecDigits = 3;

            // Handlers are attached to the newly inflated widgets on each call, because the
            // previous view's widgets are gone.
            CutFactorInput.EditComponent.OnEditButtonClick += BtnCut_Click;
            ((SwitchButtonBase)SpecificWeightSwitch.SwitchComponent).OnChangedValue += chkUseSpecificWeight_CheckedChanged;
            SpecificWeightInput.EditComponent.OnEditButtonClick += BtnSpecificWeight_Click;

            // When the type fragment is not available, calculated_on keeps the value saved in
            // OnPause.
            if (activity.typeFragment != null) {
                // Runs before RefreshInputs and updates calculated_on, so the restored text
                // follows the currently selected mode rather than the paused value.
                ApplyCalculationMode(activity.typeFragment.SelectedCalculationMode);
            }

            RefreshInputs();
            return view;

        }

        /// <summary>
        /// Sets calculated_on from the mode and writes it to the text field. For example,
        /// PlaneLevel with no start point picked gives string 167. Any other mode leaves
        /// calculated_on as it was but still writes it out.
        /// </summary>
        internal void ApplyCalculationMode(TVolumeCalculationMode mode) {

            if (mode == TVolumeCalculationMode.BestFittingPlane) { 
                // Appends the value of the reference fragment's distance editor, formatted by the
                // document's length units.
                calculated_on = activity.localStrings[165] + " " + activity.document.Units.FormatLength(((DoubleEdit)activity.rifFragment.distanceInput.EditComponent).Value);
            } else if (mode == TVolumeCalculationMode.PlaneLevel) {
                if (activity.rifFragment.startPointInput.PointSelected != null) {
                    calculated_on = activity.localStrings[166] + " " + activity.rifFragment.startPointInput.PointSelected.PointName;
                } else {
                    calculated_on = activity.localStrings[167];
                }
            } else if (mode == TVolumeCalculationMode.ReferencePlanes) {
                calculated_on = activity.localStrings[168];
            }else if (mode == TVolumeCalculationMode.SectionProfiles) { 
                calculated_on = activity.localStrings[169];
            }
            ((TextView)TextInput.EditComponent).Text = calculated_on;
        }

        /// <summary>
        /// Writes all saved fields into the widgets. It calls ShowSpecificWeight last so that
        /// visibility follows the restored switch state.
        /// </summary>
        internal void RefreshInputs() {

            ((TextView)TextInput.EditComponent).Text = calculated_on;
            ((DoubleEdit)CutFactorInput.EditComponent).Value = cut;
            ((SwitchButtonBase)SpecificWeightSwitch.SwitchComponent).Checked = use_spec_weight;
            ((DoubleEdit)SpecificWeightInput.EditComponent).Value = spec_weight;
            ((SwitchButtonBase)AutoSwitch.SwitchComponent).Checked = use_boundary;
            ShowSpecificWeight();
        }

        /// <summary>
        /// When the switch is off, Gone hides both the weight input and the switch's separator and
        /// removes them from the layout.
        /// </summary>
        private void ShowSpecificWeight() {
            if (((SwitchButtonBase)SpecificWeightSwitch.SwitchComponent).Checked) {
                SpecificWeightInput.Visibility = ViewStates.Visible;
                SpecificWeightSwitch.Separator_Visibility = ViewStates.Visible;
            } else {
                SpecificWeightInput.Visibility = ViewStates.Gone;
                SpecificWeightSwitch.Separator_Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Each menu entry is labelled "Name (Value)" using nfs.nfi and tagged with its list index.
        /// For example, the third preset gets 2, which BtnCut_ItemClick then looks up.
        /// </summary>
        private void BtnCut_Click(object sender, EventArgs e) {
            List<QuickAction> qas = new List<QuickAction>();
            for (int i = 0; i < cut_factors.Count; i++) {
                TCutFactor cf = cut_factors[i] as TCutFactor;
                qas.Add(new QuickAction(cf.Name + " (" + cf.Value.ToString(nfs.nfi) + ")", i));
            }
            Dialogs.DialogMenuList(activity, CutFactorInput.Caption, qas, false, true, (int)Resources.GetDimension(Resource.Dimension.dialogQuickActionsButtonSize), BtnCut_ItemClick);
        }

        /// <summary>
        /// An index outside the list, or an entry that is not a TCutFactor (cf becomes null),
        /// throws an exception that is swallowed, so the editor keeps its value. The editor's 0–1
        /// limits are set in OnCreateView.
        /// </summary>
        private void BtnCut_ItemClick(int Index) {
            try {
                TCutFactor cf = cut_factors[Index] as TCutFactor;
                ((DoubleEdit)CutFactorInput.EditComponent).Value = cf.Value;
            } catch {
            }
        }

        /// <summary>
        /// Attached to the switch's OnChangedValue, so the weight input appears or disappears as
        /// soon as the user toggles the switch.
        /// </summary>
        private void chkUseSpecificWeight_CheckedChanged(object sender, EventArgs e) {
            ShowSpecificWeight();
        }

        private void BtnSpecificWeight_Click(object sender, EventArgs e) {
            List<QuickAction> qas = new List<QuickAction>();
            for (int i = 0; i < specific_weights.Count; i++) {
                TSpecificWeight sw = specific_weights[i] as TSpecificWeight;
                // The label adds localized string 173 after the value.
                qas.Add(new QuickAction(sw.Name + " (" + sw.Value.ToString(nfs.nfi) + " " + activity.localStrings[173] + ")", i));
            }
            Dialogs.DialogMenuList(activity, SpecificWeightInput.Caption, qas, false, true, (int)Resources.GetDimension(Resource.Dimension.dialogQuickActionsButtonSize), BtnSpecificWeight_ItemClick);
        }

        /// <summary>
        /// Works like BtnCut_ItemClick: a bad index or a non-TSpecificWeight entry is ignored and
        /// the editor keeps its value.
        /// </summary>
        private void BtnSpecificWeight_ItemClick(int Index) {
            try {
                TSpecificWeight sw = specific_weights[Index] as TSpecificWeight;
                ((DoubleEdit)SpecificWeightInput.EditComponent).Value = sw.Value;
            } catch {
            }
        }



    }
}
