/*
 * Provides the name, instrument type, brand and model page of the profile screen as an Android
 * support fragment. The type list is fixed at two entries, penetrometers then drilling. Brands and
 * models are reloaded from InstrumentsProfiles in a cascade: a type selection runs refreshBrands
 * and a brand selection runs refreshModels. The first setLayout seeds every field from
 * mrc.CurrentProfile and from the brand and model that GetBrandAndModel returns for
 * mrc.InstrumentId. Later calls reapply the prev* values saved in OnPause. The three combos are
 * enabled only when mrc.IsNewProfile is true.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4;
using MIRITIA.Components.UI;
using MIRITIA.Instruments;
using Android.Support.V4.App;
using XPAD.Instruments;
using XPADImpExp;
using MIRITIA;


namespace XPAD.Settings
{
    public class NewProfile_PageProfileFragment : Android.Support.V4.App.Fragment
    {
       /// <summary>
       /// Supplies strings, tab titles, the current profile and instrument id; only the
       /// parameterized constructor assigns it.
       /// </summary>
       NewInstrumentProfile mrc;
       public View view;
       PanelLabelInput lblTypePage;
       public PanelTextInput edtProfileName;
       public PanelComboInput cbType;
       public PanelComboInput cbBrand;
       public PanelComboInput cbModel;
       /// <summary>
       /// Position 0 is penetrometers and position 1 drilling; refreshBrands and refreshModels rely
       /// on that order.
       /// </summary>
       System.Collections.ArrayList listType;
       System.Collections.ArrayList listBrand;
       System.Collections.ArrayList listModel;
       /// <summary>
       /// True until the first setLayout, which is the only call that reads the stored profile.
       /// </summary>
       bool isEdit = true;
       /// <summary>
       /// These prev* fields hold the values captured in OnPause and reapplied by setLayout when
       /// the view is rebuilt.
       /// </summary>
       string prevName = "";
       int prevItemType = 0;
       int prevItemBrand = 0;
       int prevItemModel = 0;

        public NewProfile_PageProfileFragment() : base()
        { 
        
        }

        public NewProfile_PageProfileFragment(NewInstrumentProfile ma)
        {
            this.mrc = ma;
       
            #region Device Type
            listType = new System.Collections.ArrayList();
            listType.Add(mrc.Strings["TypePenetrometers"]);
            listType.Add(mrc.Strings["TypeDrilling"]);
            #endregion

            #region Brand
            listBrand = new System.Collections.ArrayList();
            #endregion

            #region Model
            listModel = new System.Collections.ArrayList();
            #endregion

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.newprofile_page_1, container, false);

            #region type profile

            lblTypePage = view.FindViewById<PanelLabelInput>(Resource.Id.lblTypeProfile);
            #endregion

            #region Profile Name
            edtProfileName = view.FindViewById<PanelTextInput>(Resource.Id.edtProfileName);
            edtProfileName.Caption = mrc.Strings["ProfileName1"];
            #endregion

            #region Device Type
            cbType = view.FindViewById<PanelComboInput>(Resource.Id.cbType);
            cbType.Caption = mrc.Strings["DeviceType"];
            cbType.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
            // Changing the type reloads the brand list for that type.
            cbType.ComboComponent.ItemSelected += delegate
            {
                refreshBrands();
            };
            #endregion

            #region Brand
            cbBrand = view.FindViewById<PanelComboInput>(Resource.Id.cbBrand);
            cbBrand.Caption = mrc.Strings["DeviceBrand"];
            cbBrand.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
            // Changing the brand reloads the model list for the selected type and brand.
            cbBrand.ComboComponent.ItemSelected += delegate
            {
                refreshModels();
            };
            #endregion

            #region Model
            cbModel = view.FindViewById<PanelComboInput>(Resource.Id.cbModel);
            cbModel.Caption = mrc.Strings["DeviceModel"];
            cbModel.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
            #endregion


            // The type combo is filled before setLayout because refreshBrands reads its selected
            // position.
            cbType.ComboComponent.SetSpinner(cbType.Caption, listType, prevItemType);

            setLayout();

            cbType.ComboComponent.SetEnabled(mrc.IsNewProfile);
            cbBrand.ComboComponent.SetEnabled(mrc.IsNewProfile);
            cbModel.ComboComponent.SetEnabled(mrc.IsNewProfile);

            return view;
        }


        public override void OnPause()
        {
            base.OnPause();

            // Captured here so setLayout can restore them after the view is recreated.
            prevName = edtProfileName.EditComponent.Text;
            prevItemType = cbType.ComboComponent.SelectedItemPosition;
            prevItemBrand = cbBrand.ComboComponent.SelectedItemPosition;
            prevItemModel = cbModel.ComboComponent.SelectedItemPosition;

            
        }

        



        void setLayout()
        {
            
                if (isEdit == true)
                {
                    isEdit = false;

                    // The profile's own values are read only on this first pass.
                    lblTypePage.Caption = mrc.TabTitles[NewInstrumentProfile.ProfileTab];
                    prevName = mrc.CurrentProfile.Name;
                    prevItemType = 0;
                    // listType holds two entries; drilling profiles select position 1.
                    if (mrc.CurrentProfile.IntrumentType == InstrumentType.Drilling)
                    {
                        if (listType.Count >= 2)
                        {
                            prevItemType = 1;
                        }
                    }

                    cbType.ComboComponent.SetSelection(prevItemType);

                    string brand;
                    string model;


                    // Looks up the stored brand and model names from the profile's instrument id.
                    InstrumentsProfiles.GetBrandAndModel(mrc.InstrumentId, out brand, out model);

                    // The brand list is empty until refreshBrands fills it, so the lookup must
                    // come after this call; a name that is not found gives -1, reset to 0.
                    refreshBrands();
                    prevItemBrand = listBrand.IndexOf(brand);

                    if (prevItemBrand < 0)
                    {
                        prevItemBrand = 0;
                    }

                    // The brand is selected before refreshModels, which uses the brand combo's
                    // position to choose the model list.
                    cbBrand.ComboComponent.SetSelection(prevItemBrand);

                    refreshModels();

                    // This is computed after refreshModels has already used the older
                    // prevItemModel; the SetSelection call further down applies the stored model.
                    prevItemModel = listModel.IndexOf(model);

                    if (prevItemModel < 0)
                    {
                        prevItemModel = 0;
                    }


                }
                else
                {
                    
                    // On later calls the type combo is rebuilt with the saved position.
                    cbType.ComboComponent.SetSpinner(cbType.Caption, listType, prevItemType);

                }
            

            edtProfileName.EditComponent.Text = prevName;

            // Brand and model selections are applied after their lists were filled, so the saved
            // positions point into current lists.
            cbBrand.ComboComponent.SetSelection(prevItemBrand);
            cbModel.ComboComponent.SetSelection(prevItemModel);

            cbType.ComboComponent.SetEnabled(mrc.IsNewProfile);
            cbBrand.ComboComponent.SetEnabled(mrc.IsNewProfile);
            cbModel.ComboComponent.SetEnabled(mrc.IsNewProfile);


        }

        void refreshModels()
        {
            listModel.Clear();

            // Position 0 loads penetrometer models; any other position loads drilling models for
            // the brand selected in cbBrand.
            if (cbType.ComboComponent.SelectedItemPosition == 0)
            {
                InstrumentsProfiles.GetModelsList(InstrumentType.Penetrometers, listBrand[cbBrand.ComboComponent.SelectedItemPosition] as string, listModel);
            }
            else
            {
                InstrumentsProfiles.GetModelsList(InstrumentType.Drilling, listBrand[cbBrand.ComboComponent.SelectedItemPosition] as string, listModel);
            }

            // A saved position outside the new list falls back to 0, e.g. position 4 with only 2
            // models.
            if (prevItemModel < 0 || prevItemModel >= listModel.Count)
            {
                prevItemModel = 0;
            }

            cbModel.ComboComponent.SetSpinner(cbModel.Caption, listModel, prevItemModel);
        }

        /// <summary>
        /// Refresh list of devices brands. 
        /// </summary>
        void refreshBrands()
        {
            // Cleared first so each reload replaces the list instead of appending.
            listBrand.Clear();
            if (cbType.ComboComponent.SelectedItemPosition == 0)
            {
                InstrumentsProfiles.GetBrandsList(InstrumentType.Penetrometers, listBrand);
            }
            else
            {
                InstrumentsProfiles.GetBrandsList(InstrumentType.Drilling, listBrand);
            }

            // A saved position outside the new brand list falls back to 0.
            if (prevItemBrand < 0 || prevItemBrand >= listBrand.Count)
            {
                prevItemBrand = 0;
            }

            cbBrand.ComboComponent.SetSpinner(cbBrand.Caption, listBrand, prevItemBrand);

        }


        /// <summary>
        /// Returns the profile instrument ID.
        /// </summary>
        public int InstrumentID
        {
            get
            {
                // Both selections must be in range; otherwise the property returns 0.
                if (cbBrand.ComboComponent.SelectedItemPosition >= 0 &&
                    cbBrand.ComboComponent.SelectedItemPosition < listBrand.Count
                    && cbModel.ComboComponent.SelectedItemPosition >= 0
                    && cbModel.ComboComponent.SelectedItemPosition < listModel.Count)
                {
                    // The type passed here is the current profile's instrument type, not the
                    // cbType selection.
                    return InstrumentsProfiles.GetInstrumentID(mrc.CurrentProfile.IntrumentType,
                         listBrand[cbBrand.ComboComponent.SelectedItemPosition] as string,
                         listModel[cbModel.ComboComponent.SelectedItemPosition] as string);
                }
               
                return 0;
            }
        }


        public string Brand
        {
            get
            {
                // A position of -1 or one past the list end yields an empty string.
                if (cbBrand.ComboComponent.SelectedItemPosition >= 0 &&
                    cbBrand.ComboComponent.SelectedItemPosition < listBrand.Count)
                    return listBrand [cbBrand.ComboComponent.SelectedItemPosition] as string;
                else
                    return "";
            }
        }

        public string Model
        {
            get
            {
                // A position of -1 or one past the list end yields an empty string.
                if (cbModel.ComboComponent.SelectedItemPosition >= 0 &&
                    cbModel.ComboComponent.SelectedItemPosition < listModel.Count)
                    return listModel[cbModel.ComboComponent.SelectedItemPosition] as string;
                else
                    return "";
            }
        }
    }
}
