/*
 * A page fragment of the profile locator for editing the profile name and choosing instrument
 * type, brand and model in three combos. Selecting a type reloads the brands, and selecting a
 * brand reloads the models, through SetBrand and SetModel. On first load InitControls takes the
 * name from locator.Profile and looks up brand and model from locator.InstrumentId. On later loads
 * it restores the positions saved in OnPause. InstrumentID, Brand and Model read the current
 * selections and fall back to a default when a selection is out of range. The type, brand and
 * model combos are enabled only when locator.IsNewProfile is true.
 */
using System;
using System.Collections;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using XPAD.Instruments;

using Android.Net;
using Android.Support.V4.App;
using MIRITIA.Instruments;

using Surveying;

namespace XPAD.Settings
{
    public class NewProfileLocator_PageProfileFragment : Android.Support.V4.App.Fragment 
    {
        // ------------------------------------------------------------------
        // Variabili globali
        // ------------------------------------------------------------------    
        
        private NewInstrumentProfileLocator locator;
        public View view;

        private MIRITIA.Components.UI.PanelLabelInput lblTitle;
        public MIRITIA.Components.UI.PanelTextInput edtProfileName;
        public MIRITIA.Components.UI.PanelComboInput cbType;
        public MIRITIA.Components.UI.PanelComboInput cbBrand;
        public MIRITIA.Components.UI.PanelComboInput cbModel;

        // ------------------------------------------------------------------

        private System.Collections.ArrayList typeList = null;
        private System.Collections.ArrayList brandList = null;
        private System.Collections.ArrayList modelList = null;

        //------------------------------------------------------------------

        private bool isFirstLoad = false;                                                                      
        /// <summary>
        /// These values are saved in OnPause and applied again by InitControls. SetBrand and
        /// SetModel also use them as the starting selection when they are in range.
        /// </summary>
        private string profileName = ""; 
        private int typePosition = 0;
        private int brandPosition = 0;
        private int modelPosition = 0;


        //------------------------------------------------------------------------------------------
        //       C R E A T O R 
        //------------------------------------------------------------------------------------------
        public NewProfileLocator_PageProfileFragment() 
        {                    
            isFirstLoad = (0 != ResourceIds.GetInt(350547)); 
        }

        /// <summary>
        /// Each list is created empty. In this code typeList only ever gets the single caption
        /// string added below.
        /// </summary>
        public NewProfileLocator_PageProfileFragment(NewInstrumentProfileLocator ma) 
        {         
            isFirstLoad = (0 != ResourceIds.GetInt(350551)); 

            locator = ma;

            //instanzio le liste
            typeList = new System.Collections.ArrayList();
            brandList = new System.Collections.ArrayList();
            modelList = new System.Collections.ArrayList();

            int index = typeList.Add(locator.Strings[ResourceIds.GetInt(350555)]);
           
        }

        //------------------------------------------------------------------------------------------

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(ResourceIds.GetInt(350415), container, ResourceIds.GetInt(350419) != 0);

            lblTitle = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(
                ResourceIds.GetInt(350423));


            edtProfileName = view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(
                ResourceIds.GetInt(350427)
                );

            edtProfileName.Caption = locator.Strings[ResourceIds.GetInt(350431)];


           cbType = view.FindViewById<MIRITIA.Components.UI.PanelComboInput>(
                ResourceIds.GetInt(350435));

            cbType.Caption = locator.Strings[ResourceIds.GetInt(350439)];
            cbType.ComboComponent.SetDialogStyle(ResourceIds.GetInt(350443));
            cbType.Visibility = (ViewStates)ResourceIds.GetInt(350447);


            cbBrand = view.FindViewById<MIRITIA.Components.UI.PanelComboInput>(
                ResourceIds.GetInt(350451));
            cbBrand.Caption = locator.Strings[ResourceIds.GetInt(350455)];
            cbBrand.ComboComponent.SetDialogStyle(ResourceIds.GetInt(350459));
            // Changing the brand reloads the model list through cbBrand_ItemSelected, and changing
            // the type reloads the brand list through cbType_ItemSelected.
            cbBrand.ComboComponent.ItemSelected += new EventHandler<Android.Widget.AdapterView.ItemSelectedEventArgs>(
                 cbBrand_ItemSelected);
            cbType.ComboComponent.ItemSelected += new EventHandler<Android.Widget.AdapterView.ItemSelectedEventArgs>(
                 cbType_ItemSelected);
            

            cbModel = view.FindViewById<MIRITIA.Components.UI.PanelComboInput>(
                ResourceIds.GetInt(350463));
            cbModel.Caption = locator.Strings[ResourceIds.GetInt(350467)];
            cbModel.ComboComponent.SetDialogStyle(ResourceIds.GetInt(350471));
            cbModel.ComboComponent.ItemSelected += new EventHandler<Android.Widget.AdapterView.ItemSelectedEventArgs>(
                 cbModel_ItemSelected);

            // InitControls runs after every combo has been found and captioned, because SetBrand
            // and SetModel pass cbBrand.Caption and cbModel.Caption to SetSpinner.
            InitControls();


            cbType.ComboComponent.SetEnabled(locator.IsNewProfile);
            cbBrand.ComboComponent.SetEnabled(locator.IsNewProfile); 
            cbModel.ComboComponent.SetEnabled(locator.IsNewProfile);

            return view;
        }

        //------------------------------------------------------------------------------------------

        public override void OnPause()
        {
            base.OnPause();

            //memorizzo delle variabili per poterle riutilizzare se ci sono cambi di orientamento
            profileName = edtProfileName.EditComponent.Text;
            typePosition = cbType.ComboComponent.SelectedItemPosition;
            brandPosition = cbBrand.ComboComponent.SelectedItemPosition;
            modelPosition = cbModel.ComboComponent.SelectedItemPosition;
        }


        //------------------------------------------------------------------------------------

        private void InitControls()
        {
            // The first-load path fills the controls from the stored profile. The flag is then
            // reset from a ResourceIds value.
            if (isFirstLoad)
            {
                isFirstLoad = ResourceIds.GetInt(350475) != 0;

                lblTitle.Caption = locator.TabTitles[ResourceIds.GetInt(350479)];

                profileName = locator.Profile.Name;
                typePosition = ResourceIds.GetInt(350483);
                cbType.ComboComponent.SetSelection(brandPosition);


                string brand = "";
                string model = "";

                // Brand and model are looked up from the instrument ID so they can be matched
                // against the refreshed lists below.
                InstrumentsProfiles.GetBrandAndModel(locator.InstrumentId, out brand, out model);


                // SetBrand refills brandList, so it has to run before IndexOf searches that list.
                SetBrand();

                // IndexOf returns -1 when the stored brand is not in the list, and that is
                // replaced by a fallback index.
                brandPosition = brandList.IndexOf(brand);
                if (brandPosition < ResourceIds.GetInt(350487)) { brandPosition = ResourceIds.GetInt(350491); }
                cbBrand.ComboComponent.SetSelection(brandPosition);

                // SetModel reads the brand at cbBrand's current selection, so the SetSelection
                // call above has to come first.
                SetModel();

                modelPosition = modelList.IndexOf(model);
                if (modelPosition < ResourceIds.GetInt(350495)) { modelPosition = ResourceIds.GetInt(350499); }

            }
            else
            {              
                // On later loads the type combo is rebuilt from typeList at the position saved in
                // OnPause. Brand and model keep their saved positions, which are applied below.
                cbType.ComboComponent.SetSpinner(cbType.Caption, typeList, typePosition);
            }

            // These apply on both paths, so the saved name and positions reach the controls
            // whether they came from the profile or from OnPause.
            edtProfileName.EditComponent.Text = profileName;
            cbBrand.ComboComponent.SetSelection(brandPosition);
            cbModel.ComboComponent.SetSelection(modelPosition);


            cbType.ComboComponent.SetEnabled(locator.IsNewProfile);
            cbBrand.ComboComponent.SetEnabled(locator.IsNewProfile);
            cbModel.ComboComponent.SetEnabled(locator.IsNewProfile);
        }


        //------------------------------------------------------------------------------------
        private void cbType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Type changes cascade to the brand list, and through the brand combo to the model
            // list.
            SetBrand();                      
        }

        //------------------------------------------------------------------------------------
        private void cbBrand_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {                  
            // Reloads the model list for the newly selected brand.
            SetModel();
        }

        //------------------------------------------------------------------------------------
        private void cbModel_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            
        }


        //------------------------------------------------------------------------------------

        private void SetBrand()
        { 
            // The instrument type comes from a ResourceIds value, not from cbType, so the brand
            // list is the same whichever type is shown.
            brandList.Clear();
            InstrumentsProfiles.GetBrandsList((MIRITIA.Instruments.InstrumentType)ResourceIds.GetInt(350503), brandList);

              
            // The saved position is kept only if it fits the new list. For example, brandPosition
            // 5 with three brands falls back to the default index.
            if ((brandPosition < ResourceIds.GetInt(350507)) || (brandPosition >= brandList.Count)) { brandPosition = ResourceIds.GetInt(350511); }

            cbBrand.ComboComponent.SetSpinner(cbBrand.Caption, brandList, brandPosition);
        }

        //------------------------------------------------------------------------------------

        private void SetModel()
        {
            modelList.Clear();

                // This requires cbBrand's selection to be a valid index into brandList. The models
                // returned are for that brand.
                InstrumentsProfiles.GetModelsList((MIRITIA.Instruments.InstrumentType)ResourceIds.GetInt(350515), (string)brandList[cbBrand.ComboComponent.SelectedItemPosition], modelList);


            // Same rule as in SetBrand: an out-of-range saved position is reset before it is given
            // to the spinner.
            if ((modelPosition < ResourceIds.GetInt(350519)) || (modelPosition >= modelList.Count)) { modelPosition = ResourceIds.GetInt(350523); }


            cbModel.ComboComponent.SetSpinner(cbModel.Caption, modelList, modelPosition);
        }

        //------------------------------------------------------------------------------------

        public int InstrumentID
        {
            get
            {
                // A real ID is looked up only when both the brand and the model selections are in
                // range; otherwise the ResourceIds default is returned. The type comes from
                // locator.Profile, not from cbType.
                if (cbBrand.ComboComponent.SelectedItemPosition >= ResourceIds.GetInt(350527) && cbBrand.ComboComponent.SelectedItemPosition < brandList.Count)
                {
                    if (cbModel.ComboComponent.SelectedItemPosition >= ResourceIds.GetInt(350531) && cbModel.ComboComponent.SelectedItemPosition < modelList.Count)
                    {
                        return InstrumentsProfiles.GetInstrumentID(locator.Profile.IntrumentType,
                            (string)brandList[cbBrand.ComboComponent.SelectedItemPosition],
                            (string)modelList[cbModel.ComboComponent.SelectedItemPosition]);
                    }
                }
                return ResourceIds.GetInt(350535);
            }
        }

        //------------------------------------------------------------------------------------

        public string Brand
        { 
            get
            {
                // Returns an empty string when the selection is out of range; `as string` gives
                // null if the entry is not a string.
                if (cbBrand.ComboComponent.SelectedItemPosition >= ResourceIds.GetInt(350539) && cbBrand.ComboComponent.SelectedItemPosition < brandList.Count)
                {
                    return brandList[cbBrand.ComboComponent.SelectedItemPosition] as string;
                }
                return "";
            }
        }

        //------------------------------------------------------------------------------------

        public string Model
        { 
            get
            {
                // Same rule as Brand, applied to modelList and the model combo.
                if (cbModel.ComboComponent.SelectedItemPosition >= ResourceIds.GetInt(350543) && cbModel.ComboComponent.SelectedItemPosition < modelList.Count)
                {
                    return modelList[cbModel.ComboComponent.SelectedItemPosition] as string;
                }
                return "";
            }
        }
       
    }
}
