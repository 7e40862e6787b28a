/*
 * Activity form that takes a text, height, angle and select-object choice through Intent extras,
 * shows them for editing and returns them to the caller. OK puts the edited values into a result
 * Intent under the same keys and returns Result.Ok. Any other bottom-bar button returns
 * Result.Canceled with no data, and the form closes either way.
 */
using Android.App;
using Android.Content;
using Android.OS;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;

namespace XPAD.CAD
{
    /// <summary>
    /// The text form that the drawing opens before it writes a text: it shows the text, height,
    /// angle and select-object choice it is given and hands them back (Ok) as they are left.
    /// </summary>
    [Activity(Label = "CADAddText")]
    public class CADAddText : BaseActivity, IOnBarListener
    {
        /// <summary>
        /// These keys are shared by the incoming and outgoing Intent, so the caller reads the
        /// result with the same constants.
        /// </summary>
        public const string PARAM_TEXT = "_text";
        public const string PARAM_HEIGHT = "_height";
        public const string PARAM_ANGLE = "_angle";
        public const string PARAM_SELECT_OBJ = "_selobj";

        private PanelTextInput edtText;
        private PanelDoubleInput edtHeight;
        private PanelDoubleInput edtAngle;
        private PanelSwitchInput cbSelectObject;

        public CADAddText() : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.CADAddText);
            edtText = FindViewById<PanelTextInput>(Resource.Id.edtText);
            edtHeight = FindViewById<PanelDoubleInput>(Resource.Id.edtHeight);
            edtAngle = FindViewById<PanelDoubleInput>(Resource.Id.edtAngle);
            cbSelectObject = FindViewById<PanelSwitchInput>(Resource.Id.cbSelectObject);
            // Missing extras fall back to an empty text, zero height and angle, and an unchecked
            // switch.
            edtText.EditComponent.Text = Intent.GetStringExtra(PARAM_TEXT) ?? "";
            edtHeight.EditComponent.Value = Intent.GetDoubleExtra(PARAM_HEIGHT, 0);
            edtAngle.EditComponent.Value = Intent.GetDoubleExtra(PARAM_ANGLE, 0);
            cbSelectObject.SwitchComponent.Checked = Intent.GetBooleanExtra(PARAM_SELECT_OBJ, false);
            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.RegisterBarListener(this);
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Clicks from any other toolbar are ignored, and the form stays open.
            if (sender != BottomBar)
                return;
            // Position 1 is taken as OK, the second button added in OnCreate, so the AddButton
            // order must stay Back then OK.
            if (position == 1)
            {
                Intent result = new Intent();
                result.PutExtra(PARAM_TEXT, edtText.EditComponent.Text);
                result.PutExtra(PARAM_HEIGHT, edtHeight.EditComponent.Value);
                result.PutExtra(PARAM_ANGLE, edtAngle.EditComponent.Value);
                result.PutExtra(PARAM_SELECT_OBJ, cbSelectObject.SwitchComponent.Checked);
                SetResult(Result.Ok, result);
            }
            else
                SetResult(Result.Canceled);
            Finish();
        }
    }
}
