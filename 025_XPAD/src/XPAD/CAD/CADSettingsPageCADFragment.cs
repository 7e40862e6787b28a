/*
 * Shows the CAD export options stored in the document's layer collection as switches and a color
 * panel, and writes the edited values back. OnCreateView inflates the page and captions each
 * control from the host activity's Strings. It sets each switch from one bit of the shared
 * CADOptions flags, and the stylus switch also decides whether the color panel is visible.
 * SaveData reads the controls that OnCreateView assigns, so it must run after it. SaveData sets or
 * clears only this page's bits, copies the color into MonoColor, and saves the layer collection to
 * the document's file name.
 */
using System;
using Android.Views;
using Android.Support.V4.App;
using Android.Graphics;

namespace XPAD.CAD
{
    public class CADSettingsPageCADFragment : Android.Support.V4.App.Fragment
    {
        public View view;

        /// <summary>
        /// Host activity passed to the constructor. OnCreateView reads its Strings for the
        /// captions, and the color click handler uses its ColorPicker, so both need this field to
        /// be set.
        /// </summary>
        private CADSettingsActivity mContext;

        private MIRITIA.Components.UI.PanelSwitchInput mThreeDCheckBox;
        private MIRITIA.Components.UI.PanelSwitchInput mWithFileHelperCheckBox;
        private MIRITIA.Components.UI.PanelSwitchInput mMixPointStationsInsideBlockCheckBox;
        private MIRITIA.Components.UI.PanelSwitchInput mUseApproximatedThetaLieboDistCheckBox;
        private MIRITIA.Components.UI.PanelSwitchInput mStylusSizeMMCheckBox;
        /// <summary>
        /// This field is internal rather than private, so other code in the assembly can reach it.
        /// Nothing in this class assigns its Color after OnCreateView, so SaveData stores whatever
        /// color the panel holds when SaveData runs.
        /// </summary>
        internal MIRITIA.Components.UI.PanelColorInput ColorInput;
        private MIRITIA.Components.UI.PanelSwitchInput mAddOnlyPointsInPoliligneCheckBox;



        public CADSettingsPageCADFragment()
        {

        }

        public CADSettingsPageCADFragment(CADSettingsActivity ma)
        {
            mContext = ma;
        }

        /// <summary>
        /// Runs each time the page view is created, so the controls start from the current
        /// CADOptions and MonoColor, not from edits that were never saved.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.CADSettingsPageCADFragment, container, false);
            mThreeDCheckBox = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.CADOptions_ThreeD_CheckBox);
            // Strings is indexed by the DxfCADType value cast to int, so each enum member's
            // numeric value must be a valid position in that list.
            mThreeDCheckBox.Caption = mContext.Strings[(int)DxfCADType.ThreeD];
            // The switch is on only when every bit of ThreeD is present. If CADOptions holds
            // ThreeD | StylusSizeMM, the AND leaves ThreeD, which equals ThreeD, so the switch is
            // checked; other flags do not affect it.
            mThreeDCheckBox.SwitchComponent.Checked = ((int)MainActivity.AppActivity.Document.LayerCollections.CADOptions & (int)CADOptions.ThreeD) == (int)CADOptions.ThreeD;

            mWithFileHelperCheckBox = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.CADOptions_WithFileHelper_CheckBox);
            mWithFileHelperCheckBox.Caption = mContext.Strings[(int)DxfCADType.WithFileHelper];
            mWithFileHelperCheckBox.SwitchComponent.Checked = ((int)MainActivity.AppActivity.Document.LayerCollections.CADOptions & (int)CADOptions.WithFileHelper) == (int)CADOptions.WithFileHelper;

            mMixPointStationsInsideBlockCheckBox = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.CADOptions_MixPointStationsInsideBlock_CheckBox);
            mMixPointStationsInsideBlockCheckBox.Caption = mContext.Strings[(int)DxfCADType.MixPointStationsInsideBlock];
            mMixPointStationsInsideBlockCheckBox.SwitchComponent.Checked = ((int)MainActivity.AppActivity.Document.LayerCollections.CADOptions & (int)CADOptions.MixPointStationsInsideBlock) == (int)CADOptions.MixPointStationsInsideBlock;


            mUseApproximatedThetaLieboDistCheckBox = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.CADOptions_ApproximatedTheLiebovici_CheckBox);
            mUseApproximatedThetaLieboDistCheckBox.Caption = mContext.Strings[(int)DxfCADType.UseApproximatedThetaLieboDist];
            mUseApproximatedThetaLieboDistCheckBox.SwitchComponent.Checked = ((int)MainActivity.AppActivity.Document.LayerCollections.CADOptions & (int)CADOptions.UseApproximatedThetaLieboDist) == (int)CADOptions.UseApproximatedThetaLieboDist;

            ColorInput = (MIRITIA.Components.UI.PanelColorInput)view.FindViewById(Resource.Id.CADOptions_ColorSelect);
            ColorInput.Caption = mContext.Strings[(int)DxfCADType.MonoColor];
            ColorInput.Color = MainActivity.AppActivity.Document.LayerCollections.MonoColor;
            // The click only opens the picker, seeded with the panel's current color; the picked
            // color is not read here.
            ColorInput.ButtonColor.Click += mMonoColor_Click;

            mStylusSizeMMCheckBox = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.CADOptions_StylustLengthInMM_CheckBox);
            mStylusSizeMMCheckBox.Caption = mContext.Strings[(int)DxfCADType.StylusSizeMM];
            // The handler is attached before Checked is assigned. If that assignment raises
            // OnChangedValue, the color panel's visibility already matches the loaded flag.
            mStylusSizeMMCheckBox.SwitchComponent.OnChangedValue += expApproxContour_OnChangedValue;
            mStylusSizeMMCheckBox.SwitchComponent.Checked = ((int)MainActivity.AppActivity.Document.LayerCollections.CADOptions & (int)CADOptions.StylusSizeMM) == (int)CADOptions.StylusSizeMM;

            mAddOnlyPointsInPoliligneCheckBox = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.CADOptions_AddOnlyPointsInPoliline_CheckBox);
            mAddOnlyPointsInPoliligneCheckBox.Caption = mContext.Strings[(int)DxfCADType.AddOnlyPointsInPoliline];
            mAddOnlyPointsInPoliligneCheckBox.SwitchComponent.Checked = ((int)MainActivity.AppActivity.Document.LayerCollections.CADOptions & (int)CADOptions.AddOnlyPointsInPoliline) == (int)CADOptions.AddOnlyPointsInPoliline;

            return view;
        }

        /// <summary>
        /// Each switch maps to one flag: OR turns the flag on, and AND with its complement turns it
        /// off. Bits not handled here, such as those set by the points page, pass through
        /// unchanged. For example, CADOptions = ThreeD | StylusSizeMM with the 3D switch off gives
        /// StylusSizeMM alone.
        /// </summary>
        public void SaveData()
        {
            if (mThreeDCheckBox.SwitchComponent.Checked == true)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions | CADOptions.ThreeD;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions & ~CADOptions.ThreeD;

            if (mWithFileHelperCheckBox.SwitchComponent.Checked == true)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions | CADOptions.WithFileHelper;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions & ~CADOptions.WithFileHelper;


            if (mMixPointStationsInsideBlockCheckBox.SwitchComponent.Checked == true)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions | CADOptions.MixPointStationsInsideBlock;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions & ~CADOptions.MixPointStationsInsideBlock;


            if (mUseApproximatedThetaLieboDistCheckBox.SwitchComponent.Checked == true)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions | CADOptions.UseApproximatedThetaLieboDist;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions & ~CADOptions.UseApproximatedThetaLieboDist;

            if (mStylusSizeMMCheckBox.SwitchComponent.Checked == true)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions | CADOptions.StylusSizeMM;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions & ~CADOptions.StylusSizeMM;

            if (mAddOnlyPointsInPoliligneCheckBox.SwitchComponent.Checked == true)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions | CADOptions.AddOnlyPointsInPoliline;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions & ~CADOptions.AddOnlyPointsInPoliline;

            // MonoColor is taken from the panel whether or not the stylus switch currently shows
            // it.
            MainActivity.AppActivity.Document.LayerCollections.MonoColor = ColorInput.Color;


            // Save
            MainActivity.AppActivity.Document.LayerCollections.Save(MainActivity.AppActivity.Document.mFileName);

        }
        /// <summary>
        /// Gone, unlike Invisible, takes the color panel out of the layout entirely, so it uses no
        /// space while the stylus switch is off.
        /// </summary>
        void expApproxContour_OnChangedValue(object sender, EventArgs e)
        {       
            if (mStylusSizeMMCheckBox.SwitchComponent.Checked)
                ColorInput.Visibility = ViewStates.Visible;            
            else
                ColorInput.Visibility = ViewStates.Gone;
        }

        void mMonoColor_Click(object sender, EventArgs e)
        {
            mContext.ColorPicker.ShowDialogColor(ColorInput.Color);
        }
    }
}
