/*
 * Shows and edits the datum's name, type and X/Y/Z shifts on the first page of the datum form.
 * Values are copied from the activity's CurrentDatum into private fields at init and pushed into
 * the controls by updateOtherControls when the view is built. On pause they are read back into
 * those fields, so a rebuilt view shows what was last entered. The inputs are enabled only in Edit
 * mode, and changing the type combo makes the activity add or drop the third page.
 */
using System.Collections;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Graphics;
using Android.Media;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.CoordTransf;
using MIRITIA.Components;
using MIRITIA.Components.UI;

namespace XPAD.CoordSystems
{
    public class EditDatum_Page1Fragment : Android.Support.V4.App.Fragment
    {
        public Android.Views.View   view;
        EditDatumActivity           mActivity;
        internal PanelTextInput		NameInput;
        internal PanelComboInput	TypeInput;
        internal PanelDistanceInput ShiftXInput;
        internal PanelDistanceInput ShiftYInput;
        internal PanelDistanceInput ShiftZInput;

        /// <summary>
        /// Combo items in order: position 0 geocentric, position 1 Bursa-Wolf; the activity treats
        /// position 1 as Bursa-Wolf.
        /// </summary>
        private ArrayList           _shiftTypes;
        /// <summary>
        /// Cached values the controls are filled from; they outlive the view and are refreshed on
        /// pause.
        /// </summary>
        private string              _name               =   "";
        private double              _shiftX				=   0;
        private double              _shiftY				=   0;
        private double              _shiftZ				=   0;
        /// <summary>
        /// Combo position for the datum type: 1 for datBursaWolf, 0 for every other type.
        /// </summary>
        private int                 _shiftType			=   0;

        /// <summary>
        /// Parameterless constructor for the fragment system, which can recreate the fragment
        /// without an activity; OnCreateView then takes the host activity.
        /// </summary>
        public EditDatum_Page1Fragment()
        {
        }
        /// <summary>
        /// Used by the pager adapter, which already has the activity, so the datum is read at once.
        /// </summary>
        public EditDatum_Page1Fragment(EditDatumActivity activity)
        {
            Init(activity);
        }

        private void Init(EditDatumActivity activity)
        {
            mActivity	            =   activity;
            _name	                =   mActivity.CurrentDatum.Name;
            _shiftX		            =   mActivity.CurrentDatum.ShiftX;
            _shiftY		            =   mActivity.CurrentDatum.ShiftY;
            _shiftZ		            =   mActivity.CurrentDatum.ShiftZ;
            if (mActivity.CurrentDatum.DatumType == TDatumType.datBursaWolf)
                _shiftType	        =   1;
            else
                _shiftType	        =   0;

            _shiftTypes = new System.Collections.ArrayList();
            _shiftTypes.Add(Common.StringGeocentric);
            _shiftTypes.Add(Common.StringBursaWolf);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A page rebuilt through the parameterless constructor has no activity yet. It takes
            // the host activity and registers itself as GeneralPage so doValidate can reach its
            // inputs.
            if (mActivity == null)
            {
                Init((EditDatumActivity)Activity);
                mActivity.GeneralPage = this;
            }
            view = inflater.Inflate(Resource.Layout.EditDatum_Page1, container, false);

            NameInput   = view.FindViewById<PanelTextInput>(Resource.Id.Page1_Name);
            TypeInput   = view.FindViewById<PanelComboInput>(Resource.Id.Page1_Type);
            ShiftXInput = view.FindViewById<PanelDistanceInput>(Resource.Id.Page1_ShiftX);
            ShiftYInput = view.FindViewById<PanelDistanceInput>(Resource.Id.Page1_ShiftY);
            ShiftZInput = view.FindViewById<PanelDistanceInput>(Resource.Id.Page1_ShiftZ);

            NameInput.Caption   = mActivity.Strings[0];
            TypeInput.Caption   = mActivity.Strings[1];
            ShiftXInput.Caption = mActivity.Strings[2];
            ShiftYInput.Caption = mActivity.Strings[3];
            ShiftZInput.Caption = mActivity.Strings[4];

            // Every input is enabled only in Edit mode.
            bool edit = mActivity.Mode == EditDatumActivity.EditDatumActivityMode.Edit;
            NameInput.EditComponent.Enabled = edit;
            TypeInput.ComboComponent.Enabled = edit;
            ShiftXInput.EditComponent.Enabled = edit;
            ShiftYInput.EditComponent.Enabled = edit;
            ShiftZInput.EditComponent.Enabled = edit;

            // Subscribed on each view build; the selected position goes straight to
            // UpdateTabTitles.
            TypeInput.ComboComponent.ItemSelected += onShiftTypeChanged;
            updateOtherControls();

            return view;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnPause ()
        {
            base.OnPause();
            //Save Data
            saveDataOnPause();
        }

        /// <summary>
        /// Reads the controls back into the cached fields; it needs the view to have been created.
        /// </summary>
        void saveDataOnPause()
        {
            _name						=   NameInput.EditComponent.Text;
            _shiftX						=   ((DoubleEdit)ShiftXInput.EditComponent).Value;
            _shiftY						=   ((DoubleEdit)ShiftYInput.EditComponent).Value;
            _shiftZ						=   ((DoubleEdit)ShiftZInput.EditComponent).Value;
            _shiftType					=   TypeInput.ComboComponent.SelectedItemPosition;
        }

        /// <summary>
        /// Pushes the cached values into the controls; the combo is refilled between BeginUpdate
        /// and EndUpdate with _shiftType selected.
        /// </summary>
        void updateOtherControls()
        {
            NameInput.EditComponent.Text = _name;
            ((DoubleEdit)ShiftXInput.EditComponent).Value = _shiftX;
            ((DoubleEdit)ShiftYInput.EditComponent).Value = _shiftY;
            ((DoubleEdit)ShiftZInput.EditComponent).Value = _shiftZ;
            TypeInput.ComboComponent.BeginUpdate();
            TypeInput.ComboComponent.SetSpinner(TypeInput.Caption, _shiftTypes, _shiftType);
            TypeInput.ComboComponent.EndUpdate();
        }

        /// <summary>
        /// Position 1 (Bursa-Wolf) shows three tabs; position 0 shows two.
        /// </summary>
        void onShiftTypeChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            mActivity.UpdateTabTitles(e.Position);
        }
    }
}
