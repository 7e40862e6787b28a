/*
 * Shows and edits the rotation values (RotX, RotY, RotZ) and the Scale of the host
 * EditDatumActivity's CurrentDatum in four PanelDoubleInput widgets. Init copies the datum values
 * into private fields. OnCreateView sets up the widgets and fills them from those fields, and
 * OnPause copies the widget values back. Edits therefore survive a rebuilt view within this
 * fragment instance.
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
	public class EditDatum_Page2Fragment: Android.Support.V4.App.Fragment
	{
		public Android.Views.View view;

        /// <summary>
        /// Host activity that supplies the datum, the captions and the mode. It is null after the
        /// parameterless constructor until OnCreateView sets it.
        /// </summary>
        EditDatumActivity activity;

		internal PanelDoubleInput rotXInput;
		internal PanelDoubleInput rotYInput;
		internal PanelDoubleInput rotZInput;
		internal PanelDoubleInput scaleInput;
        
        double Page2_RotX_Value;
        double Page2_RotY_Value;
        double Page2_RotZ_Value;
        double Page2_Scale_Value;

        /// <summary>
        /// Parameterless constructor leaves activity null until OnCreateView takes it from the
        /// host activity, when the system recreates this fragment through it.
        /// </summary>
        public EditDatum_Page2Fragment(){}
		public EditDatum_Page2Fragment(EditDatumActivity activity)
		{
            Init(activity);
        }

        private void Init(EditDatumActivity activity)
        {
            this.activity = activity;

            Page2_RotX_Value = this.activity.CurrentDatum.RotX;
            Page2_RotY_Value = this.activity.CurrentDatum.RotY;
            Page2_RotZ_Value = this.activity.CurrentDatum.RotZ;
            Page2_Scale_Value = this.activity.CurrentDatum.Scale;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // After the system recreates the fragment, the host is taken from Activity, and the
            // cast fails if that is not an EditDatumActivity. This instance is then stored as the
            // activity's RotationPage, so the activity refers to the live page.
            if (activity == null)
            {
                Init((EditDatumActivity)Activity);
                activity.RotationPage = this;
            }

            view = inflater.Inflate(Resource.Layout.EditDatum_Page2, container, false);

            rotXInput = view.FindViewById<PanelDoubleInput>(Resource.Id.Page2_RotX);
            rotYInput = view.FindViewById<PanelDoubleInput>(Resource.Id.Page2_RotY);
            rotZInput = view.FindViewById<PanelDoubleInput>(Resource.Id.Page2_RotZ);
            scaleInput = view.FindViewById<PanelDoubleInput>(Resource.Id.Page2_Scale);

            // Captions come from activity.Strings by position, so that list needs at least four
            // entries.
            rotXInput.Caption = activity.Strings[0];
            rotYInput.Caption = activity.Strings[1];
            rotZInput.Caption = activity.Strings[2];
            scaleInput.Caption = activity.Strings[3];

            rotXInput.EditComponent.DecDigits = 7;
            rotYInput.EditComponent.DecDigits = 7;
            rotZInput.EditComponent.DecDigits = 7;
            scaleInput.EditComponent.DecDigits = 7;

            // In any mode other than Edit, the values are shown read-only.
            rotXInput.EditComponent.Enabled = activity.Mode == EditDatumActivity.EditDatumActivityMode.Edit;
            rotYInput.EditComponent.Enabled = activity.Mode == EditDatumActivity.EditDatumActivityMode.Edit;
            rotZInput.EditComponent.Enabled = activity.Mode == EditDatumActivity.EditDatumActivityMode.Edit;
            scaleInput.EditComponent.Enabled = activity.Mode == EditDatumActivity.EditDatumActivityMode.Edit;

            // Must come after the FindViewById calls because it writes into the widgets. After a
            // view rebuild, it shows the values saved by the last OnPause.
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
			// Saves the widget values into the fields, so the next OnCreateView shows the edits
			// instead of the original datum values.
			Get_Component_Value();
		}

        private void Get_Component_Value()
        {
            Page2_RotX_Value = rotXInput.EditComponent.Value;
            Page2_RotY_Value = rotYInput.EditComponent.Value;
            Page2_RotZ_Value = rotZInput.EditComponent.Value;
            Page2_Scale_Value = scaleInput.EditComponent.Value;
        }

        private void Set_Component_Value()
        {
            rotXInput.EditComponent.Value = Page2_RotX_Value;
            rotYInput.EditComponent.Value = Page2_RotY_Value;
            rotZInput.EditComponent.Value = Page2_RotZ_Value;
            scaleInput.EditComponent.Value = Page2_Scale_Value;
        }
    }
}
