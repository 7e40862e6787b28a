/*
 * First page of the template editor: a name field and a rotation field, filled from the activity's
 * template when the view is built. TemplateActivity.SetData later reads these two fields back on
 * save. The activity reference comes from the constructor, or from the hosting activity when the
 * framework recreates the fragment without one.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;

using MIRITIA.Components.UI;

namespace XPAD.Roads
{
    public class Template_Page1Fragment : Android.Support.V4.App.Fragment
    {
        public View view = null;

        internal TemplateActivity Activity;

        /// <summary>
        /// Public so TemplateActivity.SetData can read the typed name and rotation.
        /// </summary>
        public PanelTextInput m_edtName = null;
        private PanelLabelInput lblDimensions = null;
        public PanelDistanceInput m_edtRot = null;

        private Bundle m_bundle;

        /// <summary>
        /// With this constructor Activity is taken from the hosting activity in OnCreateView.
        /// </summary>
        public Template_Page1Fragment() { } // Called by the framework on a device rotation so is using the required by default parameterless constructor 

        public Template_Page1Fragment(TemplateActivity activity)
        {
            this.Activity = activity;
            this.m_bundle = new Android.OS.Bundle();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Needed after the parameterless constructor, which leaves Activity unset.
            if (this.Activity == null)
                this.Activity = base.Activity as TemplateActivity;
            // Set our view from the "main" layout resource
            this.view = inflater.Inflate(Resource.Layout.activity_template_page1, container, false);
            lblDimensions = view.FindViewById<PanelLabelInput>(Resource.Id.lblDimensions);
            lblDimensions.Caption = Activity.Strings[12];
            m_edtName = view.FindViewById<PanelTextInput>(Resource.Id.edtName);
            m_edtRot = view.FindViewById<PanelDistanceInput>(Resource.Id.edtRot);
            //name
            m_edtName.Caption = Activity.Strings[8];
            m_edtName.EditComponent.Text = Activity.m_template.Name;
            //rotation
            m_edtRot.Caption = Activity.Strings[9];
            // The rotation is shown with the document's distance unit and decimal-digit settings.
            m_edtRot.EditComponent.Value = (double)this.Activity.m_template.OffsetRotation;
            m_edtRot.EditComponent.DistanceType = MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit;
            m_edtRot.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.LineStore.DecimalSettings.DecimalDigits;
            // Requires the activity's CAD view to be set up before this page is created.
            Activity.m_cad.ZoomAll(0 != 0);  
            return view;
        }

        public override void OnPause()
        {
            base.OnPause();
        }


    }
}
