/*
 * Shows and holds the properties tab of the surface dialog: name, surface style, colour style and
 * surface colour. Init copies the edited surface into private working fields. OnCreateView builds
 * the controls and fills them from those fields, and OnPause copies the controls back. As a
 * result, edits on this tab survive when the pager destroys and rebuilds its view. The host
 * activity reads these controls directly when the user confirms.
 */
using System;
using System.Collections;

using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Components.UI;

namespace XPAD.Surfaces
{
	public class dlgSurfaceProp_PropFragment : Fragment
	{
		internal PanelTextInput NameInput;
        internal PanelComboInput SurfaceStyleInput;
        internal PanelComboInput ColorStyleInput;
        internal PanelColorInput ColorInput;
        public View view;


        /// <summary>
        /// Combo items in spinner-position order. The positions must match the mappings in Init and
        /// in the activity's ValidateData.
        /// </summary>
        ArrayList cbSurfaceStyle;
        ArrayList cbColorStyle;

        /// <summary>
        /// Working copies of the tab's values, kept between view creations. The style fields hold
        /// spinner positions, not enum values.
        /// </summary>
        string Description;
        int SurfaceStyle;
        int ColorStyle;
        Int16 SurfaceColor;

        dlgSurfaceProp parentActivity;

        /// <summary>
        /// Android needs a parameterless constructor to re-create the fragment itself. OnCreateView
        /// then loads the page from the host activity.
        /// </summary>
        public dlgSurfaceProp_PropFragment() { }

        public dlgSurfaceProp_PropFragment(dlgSurfaceProp activity) : base()
        {
            Init(activity);
        }

        /// <summary>
        /// Builds the combo lists from Labels[4] to Labels[9] and turns the surface's enums into
        /// spinner positions. sCustom becomes 0 and any other surface style becomes 1. cUsed,
        /// cMapPhase and cMapRealColor become 0, 1 and 2, and any other colour style becomes 3.
        /// </summary>
        private void Init(dlgSurfaceProp activity)
        {
            this.parentActivity = activity;

            cbSurfaceStyle = new ArrayList();
            cbSurfaceStyle.Add(parentActivity.Labels[4]);
            cbSurfaceStyle.Add(parentActivity.Labels[5]);

            cbColorStyle = new ArrayList();
            cbColorStyle.Add(parentActivity.Labels[6]);
            cbColorStyle.Add(parentActivity.Labels[7]);
            cbColorStyle.Add(parentActivity.Labels[8]);
            cbColorStyle.Add(parentActivity.Labels[9]);

            Description = parentActivity.EditedSurface.Label;

            if (parentActivity.EditedSurface.SurfaceStyle == TSurfaceStyle.sCustom)
                SurfaceStyle = 0;
            else
                SurfaceStyle = 1;

            if (parentActivity.EditedSurface.ColorStyle == TColorStyle.cUsed)
                ColorStyle = 0;
            else if (parentActivity.EditedSurface.ColorStyle == TColorStyle.cMapPhase)
                ColorStyle = 1;
            else if (parentActivity.EditedSurface.ColorStyle == TColorStyle.cMapRealColor)
                ColorStyle = 2;
            else
                ColorStyle = 3;

            SurfaceColor = parentActivity.EditedSurface.SurfaceColor;

        }

        public override void OnPause()
        {
            // Saving on pause keeps the current control values for RestoreValues when the view is
            // rebuilt. The colour is narrowed to Int16.
            base.OnPause();
            Description = ((TextView)NameInput.EditComponent).Text;
            SurfaceStyle = SurfaceStyleInput.ComboComponent.SelectedItemPosition;
            ColorStyle = ColorStyleInput.ComboComponent.SelectedItemPosition;
            SurfaceColor = (Int16)ColorInput.Color;
        }

        #region View configuration

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A fragment made by the parameterless constructor has no host yet. It is set up from
            // the activity it is attached to and reads its values from the surface again.
            if (parentActivity == null)
                Init(Activity as dlgSurfaceProp);
            view = inflater.Inflate(Resource.Layout.dlgSurfaceProp_PropFragment, container, false);

            this.NameInput = view.FindViewById<PanelTextInput>(Resource.Id.dlgSurfPropPanelName);
            this.SurfaceStyleInput = view.FindViewById<PanelComboInput>(Resource.Id.dlgSurfPropPanelSurfaceStyle);
            this.ColorStyleInput = view.FindViewById<PanelComboInput>(Resource.Id.dlgSurfPropPanelColorStyle);
            this.ColorInput = view.FindViewById<PanelColorInput>(Resource.Id.dlgSurfPropPanelColorSurfColor);
            this.NameInput.Caption = parentActivity.Labels[10];
            this.SurfaceStyleInput.Caption = parentActivity.Labels[11];
            this.ColorStyleInput.Caption = parentActivity.Labels[12];
            this.ColorInput.Caption = parentActivity.Labels[13];

            // Each change of the colour-style selection shows or hides the colour control through
            // changeColorControl.
            this.ColorStyleInput.ComboComponent.ItemSelected += delegate (object sender, AdapterView.ItemSelectedEventArgs e) { changeColorControl(sender, e); };
            this.ColorInput.ButtonColor.Click += delegate (object sender, EventArgs e)
            {
                // The dialog opens with the current colour. The picked colour comes back through
                // the activity's handler, which writes it here only while page 0 is showing.
                parentActivity.ColorPicker.ShowDialogColor(this.ColorInput.Color);
            };

            RestoreValues();
            return view;
        }

        /// <summary>
        /// Fills the controls from the working fields, so it needs the controls that OnCreateView
        /// looks up first.
        /// </summary>
        internal void RestoreValues()
        {
            ((TextView)NameInput.EditComponent).Text = Description;
            SurfaceStyleInput.ComboComponent.SetSpinner(SurfaceStyleInput.Caption, cbSurfaceStyle, SurfaceStyle);
            ColorStyleInput.ComboComponent.SetSpinner(ColorStyleInput.Caption, cbColorStyle, ColorStyle);
            ColorInput.Color = SurfaceColor;
        }

        void changeColorControl(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Position 3 is the last colour-style item, which maps to cCustom. Only then are the
            // colour control and the combo's separator shown.
            if (e.Position == 3)
            {
                this.ColorInput.Visibility = ViewStates.Visible;
                this.ColorStyleInput.Separator_Visibility = ViewStates.Visible;
            }
            else
            {
                this.ColorInput.Visibility = ViewStates.Gone;
                this.ColorStyleInput.Separator_Visibility = ViewStates.Gone;
            }

        }
        #endregion
    }
}
