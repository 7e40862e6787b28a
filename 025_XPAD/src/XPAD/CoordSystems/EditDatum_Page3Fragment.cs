/*
 * Shows and edits the rotation point (RotPointX, RotPointY, RotPointZ) of the host
 * EditDatumActivity's CurrentDatum in three PanelDistanceInput widgets set to meters. Init copies
 * the datum values into private fields. OnCreateView sets up the widgets and fills them from those
 * fields, and OnPause copies the widget values back. Edits therefore survive a rebuilt view within
 * this fragment instance.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Components;

namespace XPAD.CoordSystems
{
	public class EditDatum_Page3Fragment: Android.Support.V4.App.Fragment
	{
		public Android.Views.View view;

        /// <summary>
        /// Null after the parameterless constructor until OnCreateView takes it from the host.
        /// </summary>
        EditDatumActivity activity;

		internal PanelDistanceInput rotPointXInput;
		internal PanelDistanceInput rotPointYInput;
		internal PanelDistanceInput rotPointZInput;
        
        double Page3_TransX_Value;
        double Page3_TransY_Value;
        double Page3_TransZ_Value;

        public EditDatum_Page3Fragment(){}
		public EditDatum_Page3Fragment(EditDatumActivity activity)
		{
            Init(activity);
        }

        private void Init(EditDatumActivity activity)
        {
            this.activity = activity;
            
            Page3_TransX_Value = this.activity.CurrentDatum.RotPointX;
            Page3_TransY_Value = this.activity.CurrentDatum.RotPointY;
            Page3_TransZ_Value = this.activity.CurrentDatum.RotPointZ;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // After the system recreates the fragment through the parameterless constructor, the
            // host comes from Activity, and this instance is registered as its PointPage.
            if (activity == null)
            {
                Init((EditDatumActivity)Activity);
                activity.PointPage = this;
            }

            view = inflater.Inflate(Resource.Layout.EditDatum_Page3, container, false);

            rotPointXInput = view.FindViewById<PanelDistanceInput>(Resource.Id.Page3_TransX);
            rotPointYInput = view.FindViewById<PanelDistanceInput>(Resource.Id.Page3_TransY);
            rotPointZInput = view.FindViewById<PanelDistanceInput>(Resource.Id.Page3_TransZ);


            // Uses the first three entries of activity.Strings, the same positions the rotation
            // page uses for its first three captions.
            rotPointXInput.Caption = activity.Strings[0];
            rotPointYInput.Caption = activity.Strings[1];
            rotPointZInput.Caption = activity.Strings[2];

            // Values are entered and shown in meters, with DecDigits set to 3 rather than the 7
            // used on the rotation page.
            rotPointXInput.EditComponent.DistanceType = MIRITIA.Core.DistanceUnits.duMeters;
            rotPointYInput.EditComponent.DistanceType = MIRITIA.Core.DistanceUnits.duMeters;
            rotPointZInput.EditComponent.DistanceType = MIRITIA.Core.DistanceUnits.duMeters;

            rotPointXInput.EditComponent.DecDigits = 3;
            rotPointYInput.EditComponent.DecDigits = 3;
            rotPointZInput.EditComponent.DecDigits = 3;

            // Editable only when the activity is in Edit mode.
            rotPointXInput.EditComponent.Enabled = activity.Mode == EditDatumActivity.EditDatumActivityMode.Edit;
            rotPointYInput.EditComponent.Enabled = activity.Mode == EditDatumActivity.EditDatumActivityMode.Edit;
            rotPointZInput.EditComponent.Enabled = activity.Mode == EditDatumActivity.EditDatumActivityMode.Edit;

            // Must follow the FindViewById calls because it writes into the widgets.
            Set_Component_Value();

            return view;
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		public override void OnPause()
		{
			base.OnPause();
			// Keeps the current widget values in the fields for the next OnCreateView.
			Get_Component_Value();
		}

        private void Get_Component_Value()
        {
            Page3_TransX_Value = rotPointXInput.EditComponent.Value;
            Page3_TransY_Value = rotPointYInput.EditComponent.Value;
            Page3_TransZ_Value = rotPointZInput.EditComponent.Value;
        }

        private void Set_Component_Value()
        {
            rotPointXInput.EditComponent.Value = Page3_TransX_Value;
            rotPointYInput.EditComponent.Value = Page3_TransY_Value;
            rotPointZInput.EditComponent.Value = Page3_TransZ_Value;
        }
    }
}
