/*
 * Shows the point-related CAD options as five switches, each bound to one bit of the CADOptions
 * flags in the document's layer collection, and writes them back. OnCreateView inflates the page,
 * captions each switch from the host activity's Strings and sets it from its bit. SaveData reads
 * those switches, so OnCreateView must have run first. SaveData sets or clears just those five
 * bits and saves the layer collection to the document's file name. CADOptions is shared with the
 * other settings pages, so flags this page does not own keep their values.
 */
using Android.Views;
using Android.Support.V4.App;
using Android.Graphics;

namespace XPAD.CAD
{
    public class CADSettingsPagePointsFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Root of the inflated layout. It is public, is assigned in OnCreateView, and stays null
        /// until then.
        /// </summary>
        public View view;

        private CADSettingsActivity mContext;

        private MIRITIA.Components.UI.PanelSwitchInput mSigleCodePointsSwitchInput;
        private MIRITIA.Components.UI.PanelSwitchInput mMultipleCodePointsSwitchInput;
        private MIRITIA.Components.UI.PanelSwitchInput mPointsTextHideSwitchInput;
        private MIRITIA.Components.UI.PanelSwitchInput mDuplicateNumberPointsSwitchInput;
        private MIRITIA.Components.UI.PanelSwitchInput mDuplicateCoodPointsSwitchInput;



        public CADSettingsPagePointsFragment()
        {

        }

        /// <summary>
        /// OnCreateView reads mContext.Strings. After the parameterless constructor, used when
        /// Android re-creates the page, it is taken from the host activity in OnCreateView.
        /// </summary>
        public CADSettingsPagePointsFragment(CADSettingsActivity ma)
        {
            mContext = ma;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // The ??= operator keeps a context passed to the constructor and falls back to
            // Activity only when the field is null. The cast throws InvalidCastException if the
            // page is hosted by any other activity type.
            mContext ??= (CADSettingsActivity)Activity;
            // Inflated with attachToRoot set to false, so the fragment manager, not the inflater,
            // adds the returned view to container.
            view = inflater.Inflate(Resource.Layout.CADSettingsPagePointsFragment, container, false);
            mSigleCodePointsSwitchInput = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.CADOptions_SingleCodePoints_CheckBox);
            // Captions come from Strings at the DxfPointsType value cast to int, a different enum
            // from the one the CAD page uses. Both enums index the same activity's Strings list,
            // so their values must point to the right entries.
            mSigleCodePointsSwitchInput.Caption = mContext.Strings[(int)DxfPointsType.SingleCodesPoints];
            // Comparing with the full flag means the switch is checked only when every bit of
            // SingleCodePoints is present. For a single-bit flag this is the same as that bit
            // being set, and all other flags are ignored.
            mSigleCodePointsSwitchInput.SwitchComponent.Checked = ((int)MainActivity.AppActivity.Document.LayerCollections.CADOptions & (int)CADOptions.SingleCodePoints) == (int)CADOptions.SingleCodePoints;

            mMultipleCodePointsSwitchInput = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.CADOptions_MultipleCodePoints_CheckBox);
            mMultipleCodePointsSwitchInput.Caption = mContext.Strings[(int)DxfPointsType.MultipleCodePoints];
            mMultipleCodePointsSwitchInput.SwitchComponent.Checked = ((int)MainActivity.AppActivity.Document.LayerCollections.CADOptions & (int)CADOptions.MultipleCodePoints) == (int)CADOptions.MultipleCodePoints;

            mPointsTextHideSwitchInput = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.CADOptions_PointTextHide_CheckBox);
            mPointsTextHideSwitchInput.Caption = mContext.Strings[(int)DxfPointsType.PointTextHide];
            mPointsTextHideSwitchInput.SwitchComponent.Checked = ((int)MainActivity.AppActivity.Document.LayerCollections.CADOptions & (int)CADOptions.PointTextHide) == (int)CADOptions.PointTextHide;


            mDuplicateNumberPointsSwitchInput = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.CADOptions_DuplicateNumberPoints_CheckBox);
            mDuplicateNumberPointsSwitchInput.Caption = mContext.Strings[(int)DxfPointsType.DuplicateNumberPoints];
            mDuplicateNumberPointsSwitchInput.SwitchComponent.Checked = ((int)MainActivity.AppActivity.Document.LayerCollections.CADOptions & (int)CADOptions.DuplicateNumberPoints) == (int)CADOptions.DuplicateNumberPoints;

            mDuplicateCoodPointsSwitchInput = (MIRITIA.Components.UI.PanelSwitchInput)view.FindViewById(Resource.Id.CADOptions_DuplicateCoodPointsLayer_CheckBox);
            mDuplicateCoodPointsSwitchInput.Caption = mContext.Strings[(int)DxfPointsType.DuplicateCoodPointsLayer];
            mDuplicateCoodPointsSwitchInput.SwitchComponent.Checked = ((int)MainActivity.AppActivity.Document.LayerCollections.CADOptions & (int)CADOptions.DuplicateCoodPointsLayer) == (int)CADOptions.DuplicateCoodPointsLayer;

           

            return view;
        }

        /// <summary>
        /// Call only after OnCreateView, because before it the switch fields are null. Each if/else
        /// OR-sets or AND-NOT-clears one flag. For example, with CADOptions = SingleCodePoints |
        /// PointTextHide and the hide switch off, the result is SingleCodePoints. The final save
        /// writes the whole layer collection, including any changes other pages made to it.
        /// </summary>
        public void SaveData()
        {
            if (mSigleCodePointsSwitchInput.SwitchComponent.Checked == true)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions | CADOptions.SingleCodePoints;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions & ~CADOptions.SingleCodePoints;

            if (mMultipleCodePointsSwitchInput.SwitchComponent.Checked == true)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions | CADOptions.MultipleCodePoints;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions & ~CADOptions.MultipleCodePoints;


            if (mPointsTextHideSwitchInput.SwitchComponent.Checked == true)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions | CADOptions.PointTextHide;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions & ~CADOptions.PointTextHide;


            if (mDuplicateNumberPointsSwitchInput.SwitchComponent.Checked == true)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions | CADOptions.DuplicateNumberPoints;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions & ~CADOptions.DuplicateNumberPoints;


            if (mDuplicateCoodPointsSwitchInput.SwitchComponent.Checked == true)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions | CADOptions.DuplicateCoodPointsLayer;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions = MainActivity.AppActivity.Document.LayerCollections.CADOptions & ~CADOptions.DuplicateCoodPointsLayer;

   

            // Save
            MainActivity.AppActivity.Document.LayerCollections.Save(MainActivity.AppActivity.Document.mFileName);

        }
    }
}
