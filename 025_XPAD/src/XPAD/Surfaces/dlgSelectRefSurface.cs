/*
 * Shows a dialog for picking a reference surface from the current document and for choosing
 * whether to display it, then returns both choices to the caller. OnCreate reads the incoming
 * surface ID and display flag from the intent extras and loads localized strings before building
 * the UI. The combo list starts with a fixed entry taken from strings[1], followed by the name of
 * each surface, so combo position p maps to SurfacesList[p-1]. Pressing OK turns the chosen
 * position back into an ID and returns it under the same extra keys.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using MIRITIA.Components.UI;
using System.Collections;
using static MIRITIA.LanguageManager;

namespace XPAD.Surfaces
{
    /// <summary>
    /// Dialog for selecting the reference surface
    /// </summary>
    [Activity(Label = "dlgSelectRefSurface")]
    public class dlgSelectRefSurface : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Identifier of the surface
        /// </summary>
        public const string PARAM_SURFACE_ID = "_surfaceID";
        /// <summary>
        /// Flag to indicate whether or not to show the surface
        /// </summary>
        public const string PARAM_SURFACE_ALLOWDISPLAY = "_surfaceView";

        /// <summary>
        /// Positions of the buttons in the bottom bar, so the order of the AddButton calls in
        /// initializeComponents must match these values.
        /// </summary>
        const short ACTION_BACK = 0;
        const short ACTION_OK = 1;

        private PanelLabelInput surfaceNameInput;
        private PanelComboInput surfaceComboInput;
        private PanelSwitchInput viewSurfaceInput;

        Surveying.CommandLineInvoker CSCDocument;
        ArrayList surfaceItems;
        uint surfaceID;
        bool allowDisplay;
        string[] strings;

        /// <summary>
        /// On dialog created
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // When the extra is absent, FIRST_SURFACE is used. The int extra is cast to uint here,
            // mirroring the (int) cast when the result is returned.
            surfaceID = (uint)Intent.GetIntExtra(PARAM_SURFACE_ID, Surveying.CommandLineInvoker.FIRST_SURFACE);
            allowDisplay = Intent.GetBooleanExtra(PARAM_SURFACE_ALLOWDISPLAY, false);

            // The rest of the code reads these strings by position: 0 is the title, 1 is the first
            // combo entry, and 2, 14 and 15 are captions.
            strings = LoadStrings("cj03lse34surf");

            SetContentView(Resource.Layout.dlgSelectRefSurface);
            // Must run after surfaceID, allowDisplay and strings are set, because building the
            // components reads all three.
            initializeComponents();
        }

        /// <summary>
        /// On toolbar item click
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only clicks from the bottom bar are handled.
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case ACTION_BACK:
                        SetResult(Result.Canceled);
                        Finish();
                        break;
                    case ACTION_OK:
                        // Both values use the same keys that OnCreate reads, so the caller can
                        // pass them straight back into this dialog next time.
                        Intent _data = new Intent();
                        _data.PutExtra(PARAM_SURFACE_ID, (int)getSelectedID());
                        _data.PutExtra(PARAM_SURFACE_ALLOWDISPLAY, viewSurfaceInput.SwitchComponent.Checked);
                        SetResult(Result.Ok, _data);
                        Finish();
                        break;
                }
            }
        }

        void initializeComponents()
        {
            // The surface list comes from the main activity's document, which both initItemsArray
            // and the ID lookups read.
            CSCDocument = MainActivity.AppActivity.Document;

            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.AddButton(BottomBarButton.Help);
            BottomBar.RegisterBarListener(this);

            AppBar.Title = strings[0];

            surfaceNameInput = (PanelLabelInput)FindViewById(Resource.Id.inpSurfaceName);
            surfaceComboInput = (PanelComboInput)FindViewById(Resource.Id.inpGroup);
            viewSurfaceInput = (PanelSwitchInput)FindViewById(Resource.Id.inpViewSurface);

            surfaceNameInput.Caption = strings[2];
            surfaceComboInput.Caption = strings[14];
            viewSurfaceInput.Caption = strings[15];

            // The items have to exist before SetSpinner is called with them.
            initItemsArray();

            surfaceComboInput.ComboComponent.SetSpinner(surfaceComboInput.Caption,
                                                         surfaceItems,
                                                         getSelectedIndex());

            viewSurfaceInput.SwitchComponent.Checked = allowDisplay;
        }

        /// <summary>
        /// Builds the combo entries: index 0 is strings[1], and index i+1 is the name of
        /// SurfacesList[i].
        /// </summary>
        void initItemsArray()
        {
            surfaceItems = new ArrayList();
            surfaceItems.Add(strings[1]);
            for (int i = 0; i < CSCDocument.SurfacesList.Count; i += 1)
            {
                surfaceItems.Add(CSCDocument.SurfacesList[i].SurfaceName);
            }
        }

        /// <summary>
        /// If surfaceID matches SurfacesList[2], this returns 3. If no surface matches, it returns
        /// 0, which selects the leading entry.
        /// </summary>
        int getSelectedIndex()
        {
            int _index = 0;
            for (int i = 0; i < CSCDocument.SurfacesList.Count; i += 1)
            {
                if (CSCDocument.SurfacesList[i].SurfaceID == surfaceID)
                {
                    _index = i + 1;
                    break;
                }
            }
            return _index;
        }

        /// <summary>
        /// Does the reverse of getSelectedIndex: position 0 gives FIRST_SURFACE, and position 3
        /// gives SurfacesList[2].SurfaceID.
        /// </summary>
        uint getSelectedID()
        {
            uint _id = Surveying.CommandLineInvoker.FIRST_SURFACE;
            if (surfaceComboInput.ComboComponent.SelectedItemPosition > 0)
            {
                _id = CSCDocument.SurfacesList[surfaceComboInput.ComboComponent.SelectedItemPosition - 1].SurfaceID;
            }
            return _id;
        }
    }
}
