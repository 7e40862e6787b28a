/*
 * Builds a page where the user names an ESounder instrument profile and picks its type, brand and
 * model from linked combo panels. OnCreateView inflates the layout, captions each panel from the
 * owner's Strings table, wires the selection handlers and calls setPageLayout to restore the name
 * and positions. OnPause stores the name and the three combo positions, and setPageLayout writes
 * them back when the view is built again. A type selection refills the brand list and a brand
 * selection refills the model list through InstrumentsProfiles, and each refill resets the
 * remembered position to 0 if it falls outside the new list. InstrumentID, Brand and Model read
 * the current combo positions and return a fallback when a position is outside its list.
 */
using System;
using System.Collections;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Graphics;
using Android.Content.Res;

using Android.Support.V4.App;
using Android.Support.V4.View;

using MIRITIA.Components.UI;
using XPAD.Instruments;
using MIRITIA.Instruments;

namespace XPAD.Settings
{
    public class NewProfileESounder_PageProfileFragment : Android.Support.V4.App.Fragment
    {
        private NewInstrumentProfileESounder objInstrumentProfile;
        public View view;
        private PanelLabelInput pliInstrument;
        public PanelTextInput edtProfileName;
        public PanelComboInput cbType;
        public PanelComboInput cbBrand;
        public PanelComboInput cbModel;
        /// <summary>
        /// The combos are bound to these ArrayList instances, and the brand and model lists are
        /// cleared and refilled in place on each change rather than replaced.
        /// </summary>
        private ArrayList arrInstrumentsTypes;
        private ArrayList arrInstrumentsBrands;
        private ArrayList arrInstrumentsModels;
        private bool modification;
        private string edittedProfileName = "";
        /// <summary>
        /// These positions are saved in OnPause and reused by setPageLayout, changeBrands and
        /// changeModels as the position to select.
        /// </summary>
        private int selectedInstrumentsType = 0;
        private int selectedInstrumentsBrand = 0;
        private int selectedInstrumentsModel = 0;
        public NewProfileESounder_PageProfileFragment()
        {
            modification = false;
            edittedProfileName = "";
        }

        public NewProfileESounder_PageProfileFragment(NewInstrumentProfileESounder ma)
        {
            modification = false;
            edittedProfileName = "";
            objInstrumentProfile = ma;
            arrInstrumentsTypes = new ArrayList();
            arrInstrumentsBrands = new ArrayList();
            arrInstrumentsModels = new ArrayList();
            // Only this one entry is ever added, so the type combo has a single item at position
            // 0.
            this.arrInstrumentsTypes.Add(objInstrumentProfile.Strings[1]);   //ESounder Type
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.PanelProfileInputBaseTypes, container, false);

            //nome overview
            pliInstrument = view.FindViewById<PanelLabelInput>(Resource.Id.plInstrument);

            //nome
            edtProfileName = view.FindViewById<PanelTextInput>(Resource.Id.plProfileName);
            edtProfileName.Caption = this.objInstrumentProfile.Strings[5];

            //Type instrument
            cbType = view.FindViewById<PanelComboInput>(Resource.Id.plInstrumentsType);
            cbType.Caption = this.objInstrumentProfile.Strings[7];
            cbType.ComboComponent.SetDialogStyle(1);
            // The type panel is hidden, but its ItemSelected handler still drives the brand list.
            cbType.Visibility = ViewStates.Gone;

            //Brand
            cbBrand = view.FindViewById<PanelComboInput>(Resource.Id.plInstrumentsBrand);
            cbBrand.Caption = this.objInstrumentProfile.Strings[8];
            cbBrand.ComboComponent.SetDialogStyle(1);
            cbBrand.ComboComponent.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(SpinnerBrand_ItemSelected);
            // Each type selection fills the brand list again.
            cbType.ComboComponent.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(SpinnerType_ItemSelected);

            //Model
            cbModel = view.FindViewById<PanelComboInput>(Resource.Id.plInstrumentsModel);
            cbModel.Caption = this.objInstrumentProfile.Strings[9];
            cbModel.ComboComponent.SetDialogStyle(1);
            cbModel.ComboComponent.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(SpinnerModel_ItemSelected);

            // setPageLayout runs after all handlers are attached, so spinner selections it causes
            // can reach changeBrands and changeModels.
            setPageLayout();

            // When IsNewProfile is false, the three combos are locked and only the profile name
            // can be edited.
            cbType.ComboComponent.SetEnabled(this.objInstrumentProfile.IsNewProfile);
            cbBrand.ComboComponent.SetEnabled(this.objInstrumentProfile.IsNewProfile);
            cbModel.ComboComponent.SetEnabled(this.objInstrumentProfile.IsNewProfile);

            return view;
        }

        public override void OnPause()
        {
            base.OnPause();

            // These values outlive the view, so setPageLayout can put back the typed name and the
            // chosen positions the next time OnCreateView runs.
            edittedProfileName = edtProfileName.EditComponent.Text;

            selectedInstrumentsType = cbType.ComboComponent.SelectedItemPosition;
            selectedInstrumentsBrand = cbBrand.ComboComponent.SelectedItemPosition;
            selectedInstrumentsModel = cbModel.ComboComponent.SelectedItemPosition;
        }

        private void setPageLayout()
        {
            if (modification == true)
            {
                modification = false;

                pliInstrument.Caption = this.objInstrumentProfile.TabTitles[0];

                edittedProfileName = this.objInstrumentProfile.Profile.Name;

                selectedInstrumentsType = 0;

                cbType.ComboComponent.SetSelection(selectedInstrumentsBrand);

                string brand = "";
                string model = "";

                InstrumentsProfiles.GetBrandAndModel(this.objInstrumentProfile.InstrumentId, out brand, out model);

                changeBrands();
                // IndexOf gives -1 when the stored brand is not in the refreshed list, and the
                // check below then falls back to the first brand.
                selectedInstrumentsBrand = arrInstrumentsBrands.IndexOf(brand);
                if (selectedInstrumentsBrand < 0)
                {
                    selectedInstrumentsBrand = 0;
                }
                cbBrand.ComboComponent.SetSelection(selectedInstrumentsBrand);

                changeModels();
                selectedInstrumentsModel = arrInstrumentsModels.IndexOf(model);
                if (selectedInstrumentsModel < 0)
                {
                    selectedInstrumentsModel = 0;
                }

            }
            else
            {
                // On this path only the type spinner is filled here. The brand and model lists
                // come from the ItemSelected handlers, so the SetSelection calls below act on
                // whatever those lists hold at that moment.
                cbType.ComboComponent.SetSpinner(cbType.Caption, arrInstrumentsTypes, selectedInstrumentsType);
            }

            edtProfileName.EditComponent.Text = edittedProfileName;

            cbBrand.ComboComponent.SetSelection(selectedInstrumentsBrand);
            cbModel.ComboComponent.SetSelection(selectedInstrumentsModel);

            // These repeat the lock that OnCreateView applies after this method returns, so the
            // enabled state depends only on IsNewProfile.
            cbType.ComboComponent.SetEnabled(this.objInstrumentProfile.IsNewProfile);
            cbBrand.ComboComponent.SetEnabled(this.objInstrumentProfile.IsNewProfile);
            cbModel.ComboComponent.SetEnabled(this.objInstrumentProfile.IsNewProfile);
        }

        private void SpinnerType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            changeBrands();
        }

        private void SpinnerBrand_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            changeModels();
        }

        /// <summary>
        /// A model selection needs no follow-up, because Model and InstrumentID read the model
        /// position when they are asked.
        /// </summary>
        private void SpinnerModel_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
        }

        private void changeBrands()
        {
            this.arrInstrumentsBrands.Clear();

            // The brand list is always fetched for itESounder, whichever type position is
            // selected.
            InstrumentsProfiles.GetBrandsList(InstrumentType.itESounder, this.arrInstrumentsBrands);

            // For example, a saved brand position of 3 with a refilled list of two brands becomes
            // 0, so the spinner gets a valid position.
            if (selectedInstrumentsBrand < 0 || selectedInstrumentsBrand >= this.arrInstrumentsBrands.Count)
            {
                selectedInstrumentsBrand = 0;
            }

            cbBrand.ComboComponent.SetSpinner(cbBrand.Caption, this.arrInstrumentsBrands, selectedInstrumentsBrand);
        }


        private void changeModels()
        {

            this.arrInstrumentsModels.Clear();

            // The model list depends on the brand at cbBrand's current position, so the brand list
            // must already be filled and that position must index into it.
            InstrumentsProfiles.GetModelsList(InstrumentType.itESounder, (string)arrInstrumentsBrands[cbBrand.ComboComponent.SelectedItemPosition], this.arrInstrumentsModels);

            // This uses the same clamp as changeBrands: a stale model position from a brand with
            // more models resets to 0.
            if (selectedInstrumentsModel < 0 || selectedInstrumentsModel >= this.arrInstrumentsModels.Count)
            {
                selectedInstrumentsModel = 0;
            }

            cbModel.ComboComponent.SetSpinner(cbModel.Caption, this.arrInstrumentsModels, selectedInstrumentsModel);

        }

        /// <summary>
        /// Returns 0 unless both positions index into their lists. For example, a position of -1
        /// when nothing is selected gives 0.
        /// </summary>
        public int InstrumentID { get
            {
                if (cbBrand.ComboComponent.SelectedItemPosition >= 0 && cbBrand.ComboComponent.SelectedItemPosition < arrInstrumentsBrands.Count &&
                    cbModel.ComboComponent.SelectedItemPosition >= 0 && cbModel.ComboComponent.SelectedItemPosition < arrInstrumentsModels.Count)
                {
                    // The lookup uses the profile's own IntrumentType, not the itESounder value
                    // used to fill the lists.
                    return InstrumentsProfiles.GetInstrumentID(objInstrumentProfile.Profile.IntrumentType, (string)arrInstrumentsBrands[cbBrand.ComboComponent.SelectedItemPosition], (string)arrInstrumentsModels[cbModel.ComboComponent.SelectedItemPosition]);
                }
                else
                {
                    return 0;
                }
            } 
        }

        /// <summary>
        /// Returns an empty string when the brand position is outside the list. The `as string`
        /// cast yields null if the entry is not a string.
        /// </summary>
        public string Brand { get
            {
                if (cbBrand.ComboComponent.SelectedItemPosition >= 0 && cbBrand.ComboComponent.SelectedItemPosition< arrInstrumentsBrands.Count)
                {
                    return arrInstrumentsBrands[cbBrand.ComboComponent.SelectedItemPosition] as string;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Works like Brand, but reads the model combo and the model list.
        /// </summary>
        public string Model
        {
            get
            {
                if (cbModel.ComboComponent.SelectedItemPosition >= 0 && cbModel.ComboComponent.SelectedItemPosition< arrInstrumentsModels.Count)
                {
                    return arrInstrumentsModels[cbModel.ComboComponent.SelectedItemPosition] as string;
                }
                else
                {
                    return "";
                }
            }
        }
    }
}
