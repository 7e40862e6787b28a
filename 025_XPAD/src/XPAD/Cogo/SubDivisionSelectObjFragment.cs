/*
 * Shows a panel inside the COGO_SubDivision activity where the user picks one of two selection
 * modes from a spinner and sees an area value, with a single bottom-bar button that launches
 * XCad4DActivity. The fragment can be built with the activity or with no arguments. With no
 * arguments, OnCreateView takes the activity and document from the host before building the view.
 * The spinner position survives view recreation because OnPause copies it into selectedIndex and
 * RefreshSpinner passes it back. SetAreaValue is the entry point for filling or clearing the area
 * field.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using Org.Json;
using XPAD.CAD;

namespace XPAD.Cogo
{
    /// <summary>
    /// Implements IOnBarListener so the bottom bar can report button clicks through
    /// OnBarItemClicked.
    /// </summary>
    public class SubDivisionSelectObjFragment : global::Android.Support.V4.App.Fragment, global::MIRITIA.Components.UI.ToolBar.IOnBarListener
    {
        const short NoSelection = 0;
        public global::Android.Views.View view;
        COGO_SubDivision subDivision;
        /// <summary>
        /// Shared document from MainActivity.AppActivity; its LineStore supplies the distance unit
        /// and the decimal count used by the area field.
        /// </summary>
        global::Surveying.CommandLineInvoker document;
        global::MIRITIA.Components.UI.PanelLabelInput labelPanel;
        internal global::MIRITIA.Components.UI.PanelComboInput ComboPanel;
        global::MIRITIA.Components.UI.BottomBar bottomBar;
        internal global::MIRITIA.Components.UI.PanelAreaInput AreaPanel;
        /// <summary>
        /// Two captions taken from the activity's Strings table; spinner position 0 is the mode
        /// that OnBarItemClicked maps to its first extra value.
        /// </summary>
        global::System.Collections.ArrayList comboItems;
        /// <summary>
        /// Spinner position kept across view recreation: Init seeds it, OnPause saves it and
        /// RefreshSpinner applies it.
        /// </summary>
        int selectedIndex;
        /// <summary>
        /// Parameterless constructor leaves subDivision and document null until OnCreateView takes
        /// them from the host activity, when the fragment was created through it.
        /// </summary>
        public SubDivisionSelectObjFragment()
        {
        }

        public SubDivisionSelectObjFragment(COGO_SubDivision activity)
        {
            Init(activity);
        }

        void Init(COGO_SubDivision activity)
        {
            // Reads subDivision.Strings at once, so the activity passed in must not be null and
            // its Strings must already be filled.
            subDivision = activity; document = MainActivity.AppActivity.Document; comboItems = new global::System.Collections.ArrayList(); comboItems.Add(subDivision.Strings[global::Surveying.ResourceIds.GetInt(248573)]); comboItems.Add(subDivision.Strings[global::Surveying.ResourceIds.GetInt(248577)]); selectedIndex = global::Surveying.ResourceIds.GetInt(248581);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnPause()
        {
            base.OnPause();
            // Needs ComboPanel, which OnCreateView assigns, so this must not run before the view
            // exists; the saved position is reapplied when the view is built again.
            selectedIndex = ComboPanel.ComboComponent.SelectedItemPosition;
        }

        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            // After parameterless construction the host activity must be a COGO_SubDivision; the
            // fragment also registers itself as the activity's SelectObjFragment so the activity
            // can reach it.
            if (subDivision == null) { Init(Activity as COGO_SubDivision); subDivision.SelectObjFragment = this; }
            // Inflates the layout and sets the panel captions, the enabled flags, the single
            // bottom-bar button and the area field's unit and precision from the document. It
            // shows placeholder text in the area field, then restores the spinner last, because
            // RefreshSpinner needs ComboPanel and its caption set here.
            view = inflater.Inflate(global::Surveying.ResourceIds.GetInt(248501), container, global::Surveying.ResourceIds.GetInt(248505) != 0); labelPanel = view.FindViewById<global::MIRITIA.Components.UI.PanelLabelInput>(global::Surveying.ResourceIds.GetInt(248509)); ComboPanel = view.FindViewById<global::MIRITIA.Components.UI.PanelComboInput>(global::Surveying.ResourceIds.GetInt(248513)); AreaPanel = view.FindViewById<global::MIRITIA.Components.UI.PanelAreaInput>(global::Surveying.ResourceIds.GetInt(248517)); bottomBar = view.FindViewById<global::MIRITIA.Components.UI.BottomBar>(global::Surveying.ResourceIds.GetInt(248521)); ((global::MIRITIA.Components.UI.PanelInput)labelPanel).Caption = subDivision.Strings[global::Surveying.ResourceIds.GetInt(248525)]; ((global::MIRITIA.Components.UI.PanelInput)ComboPanel).Caption = subDivision.Strings[global::Surveying.ResourceIds.GetInt(248529)]; ((global::MIRITIA.Components.UI.PanelInput)ComboPanel).CaptionSingleLine = global::Surveying.ResourceIds.GetInt(248533) != 0; ComboPanel.ComboComponent.Enabled = global::Surveying.ResourceIds.GetInt(248537) != 0; bottomBar.OneRow = global::Surveying.ResourceIds.GetInt(248541) != 0; bottomBar.AddButton((global::MIRITIA.Components.UI.BottomBarButton)global::Surveying.ResourceIds.GetInt(248545)); bottomBar.RegisterBarListener(this); ((global::MIRITIA.Components.UI.PanelInput)AreaPanel).Caption = subDivision.Strings[global::Surveying.ResourceIds.GetInt(248549)]; ((global::MIRITIA.Components.UI.PanelAreaInput)AreaPanel).EditComponent.Enabled = global::Surveying.ResourceIds.GetInt(248553) != 0; ((global::MIRITIA.Components.UI.PanelAreaInput)AreaPanel).EditComponent.DistanceType = document.LineStore.DistanceUnits2.Unit; ((global::MIRITIA.Components.UI.PanelAreaInput)AreaPanel).EditComponent.DecDigits = (int)document.LineStore.Precision.Decimals; ((global::Android.Widget.TextView)((global::MIRITIA.Components.UI.PanelAreaInput)AreaPanel).EditComponent).Text = global::Surveying.StringTable.GetString2(6750); RefreshSpinner();
            return view;
        }

        internal void RefreshSpinner()
        {
            // Rebuilds the spinner with the panel caption as its title and selects selectedIndex.
            ComboPanel.ComboComponent.SetSpinner(((global::MIRITIA.Components.UI.PanelInput)ComboPanel).Caption, comboItems, selectedIndex);
        }

        internal void SetAreaValue(bool hasArea, double area)
        {
            // With no area, the field is reset to a resource-defined value and given the same
            // placeholder text as in OnCreateView instead of a number.
            if (hasArea)
            {
                ((global::MIRITIA.Components.UI.PanelAreaInput)AreaPanel).EditComponent.Value = area;
            }
            else
            {
                ((global::MIRITIA.Components.UI.PanelAreaInput)AreaPanel).EditComponent.Value = global::Surveying.ResourceIds.GetDouble(248557); ((global::Android.Widget.TextView)((global::MIRITIA.Components.UI.PanelAreaInput)AreaPanel).EditComponent).Text = global::Surveying.StringTable.GetString2(6750);
            }
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Clicks from any other toolbar, and any button position other than 0, are ignored.
            if (sender == bottomBar)
            {
                if (position == 0)
                {
                    // The extra stored under the string-table key tells XCad4DActivity which mode
                    // was chosen: spinner position 0 sends one value, any other position sends the
                    // other. The activity is started from COGO_SubDivision with its
                    // SelectionRequestCode, so the result arrives there and not in this fragment.
                    global::Android.Content.Intent intent = new global::Android.Content.Intent(subDivision, typeof(XCad4DActivity)); if (ComboPanel.ComboComponent.SelectedItemPosition == 0) { global::Android.Content.Intent putExtra = intent.PutExtra(global::Surveying.StringTable.GetString2(8854), (short)global::Surveying.ResourceIds.GetInt(248565)); } else { global::Android.Content.Intent putExtra = intent.PutExtra(global::Surveying.StringTable.GetString2(8854), (short)global::Surveying.ResourceIds.GetInt(248569)); } ((global::Android.App.Activity)subDivision).StartActivityForResult(intent, subDivision.SelectionRequestCode);
                }
            }
        }
    }
}
