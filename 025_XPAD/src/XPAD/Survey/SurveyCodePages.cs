/*
 * Two fragment pages of an editor for the survey code held in SurveyCodeActivity.currentCode. Each
 * page copies its starting values from the activity in Init, which runs in the constructor, or in
 * OnCreateView when the system has rebuilt the page through the parameterless constructor.
 * OnCreateView inflates the layout, sets captions from Activity.strings and calls FillData to push
 * the cached fields into the controls. OnPause copies the control values back into those fields,
 * so a view rebuilt later shows the last edits. The first page covers code, description, type and
 * feature name, and the second covers the DXF layer, colour handling and symbol size.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using Android.Support.V4.App;

using Android.Graphics;

using System;

using MIRITIA.Core;

using XPAD.GIS;

using XPAD.CAD;

using Surveying;


namespace XPAD.Survey
{
    public class SurveyCode_Page1Fragment : Android.Support.V4.App.Fragment
    {
        public Android.Views.View view;
        /// <summary>
        /// Hides Fragment.Activity with the owning SurveyCodeActivity, which is set by the
        /// constructor or, when the system recreates the fragment, in OnCreateView.
        /// </summary>
        internal new SurveyCodeActivity Activity;

        internal PanelTextInput CodeInput;
        internal PanelTextInput DescriptionInput;
        internal PanelComboInput TypeInput;
        internal PanelGisFeatureInput FeatureNameInput;

        /// <summary>
        /// Cached page state. Init seeds it, SaveStatus refreshes it on pause, and FillData writes
        /// it back into the controls.
        /// </summary>
        string[] cComboItemArray;
        string sCode;
        string sDescri;
        int iPrevTypeValue;
        string sFeatureName;

        /// <summary>
        /// The parameterless constructor leaves Activity null. OnCreateView then takes it from the
        /// hosting activity and initialises the page from it.
        /// </summary>
        public SurveyCode_Page1Fragment() { }

        /// <summary>
        /// Runs Init at once, so the activity must already have currentCode and strings set.
        /// </summary>
        public SurveyCode_Page1Fragment(SurveyCodeActivity activity)
        {
            Init(activity);
        }

        /// <summary>
        /// Must run before any control is filled, because OnCreateView and FillData read Activity
        /// and the cached fields. A type of 675 or 679 is stored minus 4, so 675 becomes 671,
        /// before it is used as the spinner position. Any other type is used as is.
        /// </summary>
        private void Init(SurveyCodeActivity activity)
        {
            this.Activity = activity;
            this.sCode = Activity.currentCode.Code;
            this.sDescri = Activity.currentCode.Description;
            this.iPrevTypeValue = (short)Activity.currentCode.Type;
            if ((short)Activity.currentCode.Type == 675 || (short)Activity.currentCode.Type == 679)
                this.iPrevTypeValue -= 4;
            this.sFeatureName = Activity.currentCode.FeatureName;

            // Labels for the eight spinner positions, taken in order from entries 151 to 158 of
            // Activity.strings.
            cComboItemArray = new string[]
            {
                Activity.strings[151],
                Activity.strings[152],
                Activity.strings[153],
                Activity.strings[154],
                Activity.strings[155],
                Activity.strings[156],
                Activity.strings[157],
                Activity.strings[158]
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Non-null when the activity constructor was used. After system recreation it is null,
            // so the host is cast to SurveyCodeActivity, and the cast throws if the host is
            // another type.
            if (Activity == null)
                Init((SurveyCodeActivity)base.Activity);

            view = inflater.Inflate(Resource.Layout.survey_codepage1, container, false);

            CodeInput = view.FindViewById<PanelTextInput>(Resource.Id.edit_code);
            DescriptionInput = view.FindViewById<PanelTextInput>(Resource.Id.edit_Descri);
            TypeInput = view.FindViewById<PanelComboInput>(Resource.Id.combo_Type);
            FeatureNameInput = view.FindViewById<PanelGisFeatureInput>(Resource.Id.edit_featurename);

            this.CodeInput.Caption = Activity.strings[0];
            this.DescriptionInput.Caption = Activity.strings[1];
            this.TypeInput.Caption = Activity.strings[2];
            this.FeatureNameInput.Caption = Activity.strings[3];

            // Hidden and read-only first, then shown only when LicenseManager.IsFeatureTen returns
            // true.
            FeatureNameInput.Visibility = ViewStates.Gone;
            FeatureNameInput.EditComponent.ReadOnly = true;

            if (LicenseManager.IsFeatureTen())
            {
                FeatureNameInput.Visibility = ViewStates.Visible;
            }
            else
            {
                FeatureNameInput.Visibility = ViewStates.Gone;
            }

            // The code field forces upper case and takes the initial focus.
            CodeInput.EditComponent.SetUpperCaseEdit();
            CodeInput.EditComponent.RequestFocus();

            // Must come after the FindViewById calls, since it writes into the panels found there.
            FillData();

            return view;
        }

        public override void OnPause()
        {
            base.OnPause();
            // Saving after base.OnPause keeps the user's edits in the fields, so a later
            // OnCreateView on this instance restores them instead of the currentCode values.
            SaveStatus();
        }

        void SaveStatus()
        {
            sCode = CodeInput.EditComponent.Text;
            sDescri = DescriptionInput.EditComponent.Text;
            // Stores the raw spinner position, not the result of GetTypeIndex, because FillData
            // passes it straight back to SetSpinner.
            iPrevTypeValue = TypeInput.ComboComponent.SelectedItemPosition;
            sFeatureName = FeatureNameInput.EditComponent.Text;
        }

        public void FillData()
        {
            this.CodeInput.EditComponent.Text = sCode;
            this.DescriptionInput.EditComponent.Text = sDescri;
            this.TypeInput.ComboComponent.SetSpinner(this.TypeInput.Caption, cComboItemArray, iPrevTypeValue);
            this.FeatureNameInput.EditComponent.Text = sFeatureName;
        }

        /// <summary>
        /// Maps the spinner position to a type index. Positions 0 to 3 are returned unchanged and
        /// positions 4 to 7 gain 4, so position 5 gives 9 and indexes 4 to 7 are never returned.
        /// </summary>
        internal int GetTypeIndex()
        {
            int iType = TypeInput.ComboComponent.SelectedItemPosition;
            if (TypeInput.ComboComponent.SelectedItemPosition >= 4)
                iType += 4;
            return iType;
        }
    }

    //---------------------------------------------------------------
    public class SurveyCode_Page2Fragment : Android.Support.V4.App.Fragment
    {
        public Android.Views.View view;
        internal new SurveyCodeActivity Activity;

        internal PanelLayerInput LayerInput;
        internal PanelSwitchInput SwitchInput;
        internal PanelColorInput ColorInput;
        internal PanelDoubleInput SymbolSizeInput;

        // variabli per la memorizzazione dello stato
        string sDxfLayerName;
        /// <summary>
        /// True when currentCode.Color is negative. It sets the switch that makes the colour come
        /// from the layer.
        /// </summary>
        bool bChangeDxfColor;
        /// <summary>
        /// Init does not set this. FillData sets it through the switch handler before it is shown.
        /// </summary>
        short iDxfColor;
        float fSymbolSize;

        public SurveyCode_Page2Fragment() { }

        public SurveyCode_Page2Fragment(SurveyCodeActivity activity)
        {
            Init(activity);
        }

        private void Init(SurveyCodeActivity activity)
        {
            this.Activity = activity;

            sDxfLayerName = Activity.currentCode.LayerName;
            if (Activity.currentCode.Color < 0)
                bChangeDxfColor = true;
            else
                bChangeDxfColor = false;
            fSymbolSize = Activity.currentCode.SymbolSize;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (Activity == null)
                Init((SurveyCodeActivity)base.Activity);

            view = inflater.Inflate(Resource.Layout.survey_codepage2, container, false);

            LayerInput = view.FindViewById<PanelLayerInput>(Resource.Id.dxf_layername);
            LayerInput.Caption = Activity.strings[4];
            // Handlers are attached to the newly inflated panels on each view creation.
            LayerInput.OnSelectedLayer += new System.EventHandler(this.cPanelDxfLayer_OnSelectedLayer);

            SwitchInput = (PanelSwitchInput)view.FindViewById(Resource.Id.dxf_changecolorbydxf);
            SwitchInput.Caption = Activity.strings[5];
            SwitchInput.SwitchComponent.OnChangedValue += new System.EventHandler(this.cPanelChangeColorByDxf_OnChangedValue);

            ColorInput = (PanelColorInput)view.FindViewById(Resource.Id.dxf_color);
            ColorInput.Caption = Activity.strings[6];
            ColorInput.ButtonColor.Click += new System.EventHandler(this.cPanelColor_OnChangeColor);

            SymbolSizeInput = view.FindViewById<PanelDoubleInput>(Resource.Id.symbolsize);
            SymbolSizeInput.Caption = Activity.strings[7];
            // Symbol size is edited with four decimals and a minimum of 0.0001, with the minimum
            // check turned on.
            SymbolSizeInput.EditComponent.DecDigits = 4;
            SymbolSizeInput.EditComponent.MinValue = 0.0001;
            SymbolSizeInput.EditComponent.CheckMinValue = true;

            FillData();

            return view;
        }

        public override void OnPause()
        {
            base.OnPause();
            SaveStatus();
        }

        void SaveStatus()
        {
            sDxfLayerName = this.LayerInput.EditComponent.Text;
            bChangeDxfColor = this.SwitchInput.SwitchComponent.Checked;
            // With the switch on, the cached colour becomes EntityLayer.DefaultColor. With it off,
            // iDxfColor keeps its last value.
            if (bChangeDxfColor)
                iDxfColor = EntityLayer.DefaultColor;
            fSymbolSize = (float)SymbolSizeInput.EditComponent.Value;
        }

        public void FillData()
        {
            this.LayerInput.EditComponent.Text = sDxfLayerName;
            // An empty layer name falls back to Activity.originalLayerName.
            if (LayerInput.EditComponent.Text.Length == 0)
                LayerInput.EditComponent.Text = this.Activity.originalLayerName;
            this.SwitchInput.SwitchComponent.Checked = bChangeDxfColor;
            // Called with null arguments so the colour swatch and its enabled state match the
            // restored switch.
            cPanelChangeColorByDxf_OnChangedValue(null, null);
            this.SymbolSizeInput.EditComponent.Value = fSymbolSize;
        }

        /// <summary>
        /// After a layer pick, choosing the layer with Order 0, or leaving the field empty, puts
        /// originalLayerName into the name field. If the switch is on, the picked layer's Layer
        /// value becomes the colour, or ResourceIds.GetInt(220215) when that value is negative. If
        /// the switch is off, the shown colour stays.
        /// </summary>
        private void cPanelDxfLayer_OnSelectedLayer(object sender, EventArgs e)
        {
            // devo aggiornare il colore a video con quello del layer
            if (LayerInput.LayerSelected != null && LayerInput.LayerSelected.Order == 0)
                LayerInput.EditComponent.Text = this.Activity.originalLayerName;
            else if (this.LayerInput.EditComponent.Text.Length == 0)
                LayerInput.EditComponent.Text = this.Activity.originalLayerName;

            if (this.LayerInput.LayerSelected != null)
            {
                if (this.SwitchInput.SwitchComponent.Checked)
                {
                    this.iDxfColor = this.LayerInput.LayerSelected.Layer;
                    if (iDxfColor < 0)
                        iDxfColor = (short)ResourceIds.GetInt(220215);
                    this.ColorInput.Color = iDxfColor;
                }
            }
        }

        /// <summary>
        /// With the switch on, the colour comes from the document layer named in the field. If
        /// IndexOfName finds no match, it is currentCode.Color times a ResourceIds value instead,
        /// and the colour panel is enabled. With the switch off, currentCode.Color is used, a
        /// negative value is replaced by a ResourceIds value, and the panel is disabled. Both paths
        /// end by showing iDxfColor.
        /// </summary>
        private void cPanelChangeColorByDxf_OnChangedValue(object sender, EventArgs e)
        {
            if (this.SwitchInput.SwitchComponent.Checked)
            {
                // This local hides the sDxfLayerName field, so the cached layer name is not
                // changed here.
                string sDxfLayerName = this.LayerInput.EditComponent.Text;
                int index = Activity.document.Layers.IndexOfName(sDxfLayerName);
                if (index >= 0)
                {
                    PageEntry layer = Activity.document.Layers[index];
                    this.iDxfColor = layer.Layer;
                }
                else
                {
                    this.iDxfColor = (short)(Activity.currentCode.Color * ResourceIds.GetInt(220223));
                }
                this.ColorInput.Enabled = true;
            }
            else
            {
                this.iDxfColor = Activity.currentCode.Color;
                if (this.iDxfColor < 0)
                    this.iDxfColor = (short)ResourceIds.GetInt(220235);
                this.ColorInput.Enabled = false;
            }
            this.ColorInput.Color = this.iDxfColor;
        }

        /// <summary>
        /// Opens the activity's colour picker with the current colour, but only while the panel is
        /// enabled. The switch handler enables it only when the switch is on.
        /// </summary>
        private void cPanelColor_OnChangeColor(object sender, EventArgs e)
        {
            if (this.ColorInput.Enabled)
            {
                Activity.ShowColorPicker(this.ColorInput.Color);
            }
        }
    }
}
