/*
 * An Android fragment page edits a surface's contour settings: whether contours are drawn, the
 * contour step and the contour color. Three fields first take their values from the parent
 * dialog's edited surface. They are copied into the panel controls when the view is created and
 * read back from the controls on pause, so a rebuilt view shows what the user last entered. The
 * step input, the color input and the switch's separator are visible only while the switch is
 * checked.
 */
using Java.Interop;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.FileDialogs;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using Android.Support.V4.App;
using MIRITIA;
using String = System.String;

namespace XPAD.Surfaces
{
    public class dlgSurfaceProp_ContourFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        private dlgSurfaceProp parentDialog;
        private Boolean drawContour;
        internal PanelSwitchInput ContourSwitch;
        private double contourStep;
        internal PanelDistanceInput ContourStepInput;
        private Int16 contourColor;	
        internal PanelColorInput ContourColorInput;

        /// <summary>
        /// The parameterless constructor leaves parentDialog null. OnCreateView then seeds the page
        /// from the host activity.
        /// </summary>
        public dlgSurfaceProp_ContourFragment()
        {

        }

        public dlgSurfaceProp_ContourFragment(dlgSurfaceProp activity)
        {
            // Init reads activity.EditedSurface straight away, so the dialog passed here must
            // already have its edited surface set.
            Init(activity);
        }

        /// <summary>
        /// Only the fields are set here, because the controls do not exist until OnCreateView
        /// inflates the layout.
        /// </summary>
        private void Init(dlgSurfaceProp activity)
        {
            parentDialog = activity;
            drawContour = parentDialog.EditedSurface.DrawContour;
            contourStep = parentDialog.EditedSurface.ContourStep;
            contourColor = parentDialog.EditedSurface.ContourColor;
        }

        public override void OnPause()
        {
            base.OnPause();

            // Saving the control state into the fields lets the next OnCreateView restore the
            // user's edits instead of the surface's original values.
            drawContour = ContourSwitch.SwitchComponent.Checked;
            contourStep = ContourStepInput.EditComponent.Value;
            contourColor = ContourColorInput.Color;
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // This path runs after the parameterless constructor and relies on the host activity
            // being a dlgSurfaceProp.
            if (parentDialog == null)
                Init(Activity as dlgSurfaceProp);
            view = inflater.Inflate(Resource.Layout.dlg_PropSurfacesContour, container, false);
            ContourSwitch = view.FindViewById<PanelSwitchInput>(Resource.Id.switchUsa);
            ContourStepInput = view.FindViewById<PanelDistanceInput>(Resource.Id.doubleStep);
            ContourColorInput = view.FindViewById<PanelColorInput>(Resource.Id.colorColor);
            ContourSwitch.Caption = parentDialog.Labels[169];
            ContourStepInput.Caption = parentDialog.Labels[172];
            ContourColorInput.Caption = parentDialog.Labels[171];

            // A minimum of 0 with CheckMinValue enabled keeps the step from going negative. The
            // number of decimal places follows the document's decimal settings.
            ContourStepInput.EditComponent.MinValue = 0;
            ContourStepInput.EditComponent.DecDigits = (int)parentDialog.Document.DocumentSettings.DecimalSettings.DecimalDigits;
            ContourStepInput.EditComponent.CheckMinValue = true;


            // Each time the switch changes, the step and color rows are shown or hidden again.
            ContourSwitch.SwitchComponent.OnChangedValue+=new EventHandler(OnContourSwitchChanged);



            ContourColorInput.ButtonColor.Click += new EventHandler(OnColorButtonClick);

            // The controls are filled from the fields and the initial visibility is set.
            ApplyValuesToControls();

            return view;
        }

        internal void ApplyValuesToControls()
        {
            ContourSwitch.SwitchComponent.Checked = drawContour;
            ContourStepInput.EditComponent.Value = contourStep;
            ContourColorInput.Color = contourColor;

            UpdateVisibility();
        }

        private void OnColorButtonClick(object sender, EventArgs e)
        {
            // The picker opens with the current color. No code here assigns the chosen color back
            // to ContourColorInput.
            parentDialog.ColorPicker.ShowDialogColor(ContourColorInput.Color);
        }

        private void UpdateVisibility()
        {
            // For example, an unchecked switch sets all three elements to Gone, which removes them
            // from the layout rather than only hiding them.
            if (ContourSwitch.SwitchComponent.Checked)
            {
                ContourSwitch.Separator_Visibility = ViewStates.Visible;
                ContourStepInput.Visibility = ViewStates.Visible;
                ContourColorInput.Visibility = ViewStates.Visible;

            }
            else
            {
                ContourSwitch.Separator_Visibility = ViewStates.Gone;
                ContourStepInput.Visibility = ViewStates.Gone;
                ContourColorInput.Visibility = ViewStates.Gone;
            }
        }

        private void OnContourSwitchChanged(object sender, EventArgs e)
        {
            UpdateVisibility();
        }
    }
}
