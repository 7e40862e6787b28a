/*
 * Shows an editable laser height for a laser-distance instrument profile page, inside a
 * NewInstrumentProfileDISTO parent. The constructor copies the profile's current height into
 * initHeight. OnCreateView builds the view and calls FillData to show that value. OnPause stores
 * the edited value back into initHeight, so a recreated view shows the user's edit rather than the
 * profile's original height.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Graphics;

using MIRITIA.Instruments.Laser;
using MIRITIA.Components.UI;
using MIRITIA;


namespace XPAD.Settings
{
    public class NewProfileDISTO_PageParamFragment : Android.Support.V4.App.Fragment
    {
        public View view;

        NewInstrumentProfileDISTO parent;

        private PanelLabelInput label;
        public PanelComboInput cbAntenna;
        public PanelDistanceInput edtHLaser;


        double initHeight;

        public NewProfileDISTO_PageParamFragment()
        {
        }
        public NewProfileDISTO_PageParamFragment(NewInstrumentProfileDISTO p) : base()
        {
            // OnCreateView reads captions and strings from parent, so the fragment must be created
            // through this constructor; the parameterless one leaves parent null.
            parent = p;

            initHeight = ((InstrumentProfileLaserDisto)parent.Profile).LaserDistoSettings.Height;
    }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager attaches the returned view to
            // container itself.
            view = inflater.Inflate(Resource.Layout.profilezwettlerparameters_layout, container, false);

            label = view.FindViewById<PanelLabelInput>(Resource.Id.label);
            label.Caption = parent.TabTitles[42];

            cbAntenna = view.FindViewById<PanelComboInput>(Resource.Id.cbAntenna);
            // This layout also holds an antenna combo, which this page hides so only the height
            // field is shown.
            cbAntenna.Visibility = ViewStates.Gone;

            edtHLaser = view.FindViewById<PanelDistanceInput>(Resource.Id.edtHLaser);
            edtHLaser.Caption = parent.Strings[3];

            // Unit and decimal digits are set before FillData, so the height is displayed in the
            // document's distance unit and precision.
            edtHLaser.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            edtHLaser.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DistanceUnitDigits;

            FillData();

            return view;
        }

        public override void OnPause()
        {
            base.OnPause();

            // The view may be destroyed and recreated later, so the current edit is kept in the
            // field that FillData reads.
            initHeight = edtHLaser.EditComponent.Value;
        }

        public void FillData()
        {
            edtHLaser.EditComponent.Value = initHeight;
        }

    }
}
