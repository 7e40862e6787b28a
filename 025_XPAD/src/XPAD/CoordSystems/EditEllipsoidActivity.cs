/*
 * Shows an ellipsoid's name, semi-major axis and inverse flattening on an Android screen and, in
 * Edit mode, lets the user change them. OnCreate reads the mode and the ellipsoid from the
 * starting intent, creating a blank ellipsoid when none was passed, and then builds the controls.
 * The bottom bar reports taps through OnBarItemClicked. OK runs ValidateInput, which copies the
 * inputs into the ellipsoid only when they pass, and the ellipsoid is then returned to the caller
 * as a result extra.
 */
using System;
using XPAD.CoordSystems;
using Android.App;
using Android.Content;
using Android.OS;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.CoordTransf;
using MIRITIA.Components.UI;
using Messages = MIRITIA.Messages;

namespace XPAD.CoordSystems
{
    [Activity(Label = "Ellipsoid")]
    public partial class EditEllipsoidActivity : BaseTabFormActivity, ToolBar.IOnBarListener
    {
        public enum EditEllipsoidActivityMode : int { Browse, Edit };
        public const string PARAM_MODE = "_mode";
        public const string PARAM_ELLIPSOID = "_obj";
        private const short BUTTON_CLOSE = 0;
        private const short BUTTON_OK = 1;
        internal EditEllipsoidActivityMode Mode;       
        internal Ellipsoid TargetEllipsoid;
        internal bool IsNew;
        PanelTextInput nameInput;
        PanelDistanceInput semiMajorAxisInput;
        PanelDoubleInput inverseFlatteningInput;
        String[] Strings;

        public EditEllipsoidActivity()
            : base(AppBarOptions.None)
        {}

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Strings = LanguageManager.LoadStrings("MIRITIACoordTransf");
            // When the caller gives no mode extra, the screen opens in Edit mode.
            Mode = (EditEllipsoidActivityMode)Intent.GetShortExtra(PARAM_MODE, (short)EditEllipsoidActivityMode.Edit);
            // The `as` cast yields null when the extra is missing or is not an Ellipsoid, and both
            // cases are treated as creating a new one.
            TargetEllipsoid = Intent.GetSerializableExtra(PARAM_ELLIPSOID) as Ellipsoid;
            
            // IsNew decides whether ValidateInput checks the name against existing ellipsoids.
            IsNew = false;
            if (TargetEllipsoid == null)
            {
                IsNew = true;
                TargetEllipsoid = new Ellipsoid();
            }

            this.SetContentView(Resource.Layout.Activity_editellipsoid);
            this.InitControls();
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        { 
            // Position values are fixed by the order of AddButton calls in InitControls, with
            // Cancel first (0) and OK second (1). In Browse mode only Cancel is added, so position
            // 1 never arrives.
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case BUTTON_CLOSE: // Close
                        SetResult(Result.Canceled);
                        Finish();
                        break;

                    case BUTTON_OK: // OK
                        if (ValidateInput())
                        {
                            Intent intent = new Intent();
                            // The edited ellipsoid is sent back under the same key the caller used
                            // to pass it in.
                            intent.PutExtra(PARAM_ELLIPSOID, TargetEllipsoid);
                            SetResult(Result.Ok, intent);
                            Finish();
                        }
                        break;
                }                
            }
        }

        /// <summary>
        /// Loads the screen's strings, finds the three inputs of its layout and fills them from the
        /// ellipsoid; they can be changed only in Edit mode, where OK (position BUTTON_OK) follows
        /// Close (BUTTON_CLOSE).
        /// </summary>
        void InitControls()
        {
            // This replaces the string set loaded in OnCreate, so the Strings indices used in
            // ValidateInput refer to this set.
            Strings = LanguageManager.LoadStrings("EditEllipsoidActivity");

            BottomBar.AddButton(BottomBarButton.Cancel);
            if (Mode == EditEllipsoidActivityMode.Edit)
                BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.RegisterBarListener(this);

            nameInput = FindViewById<PanelTextInput>(Resource.Id.EditEllipsoid_Name);
            semiMajorAxisInput = FindViewById<PanelDistanceInput>(Resource.Id.EditEllipsoid_SemiMajorAxis);
            inverseFlatteningInput = FindViewById<PanelDoubleInput>(Resource.Id.EditEllipsoid_InverseFlattening);

            nameInput.EditComponent.Text = TargetEllipsoid.Name;
            semiMajorAxisInput.EditComponent.Value = TargetEllipsoid.A;
            inverseFlatteningInput.EditComponent.Value = TargetEllipsoid.InvF;

            bool editable = Mode == EditEllipsoidActivityMode.Edit;
            nameInput.EditComponent.Enabled = editable;
            semiMajorAxisInput.EditComponent.Enabled = editable;
            inverseFlatteningInput.EditComponent.Enabled = editable;
        }

        bool ValidateInput()
        {
            bool r = true;

            // The trimmed text is written back into the field, so "  Local " is stored as "Local",
            // and a name made only of spaces counts as empty.
            nameInput.EditComponent.Text = nameInput.EditComponent.Text.Trim();
            if (nameInput.EditComponent.Text.Length == 0)
            {
                r = false;
                Messages.MessageWarningOK(this, Strings[229], Strings[230]);
                nameInput.EditComponent.RequestFocus();
            }
            else if (IsNew)
            {
                // Only new ellipsoids are checked for a clashing name. An existing one keeps its
                // name unchecked when edited.
                if (MainActivity.AppActivity.CoordSystems.FindEllipsoid(nameInput.EditComponent.Text, true, null))
                {
                    r = false;
                    Messages.MessageWarningOK(this, Strings[142], nameInput.EditComponent.Text + Common.CRCR + Strings[4]);
                    nameInput.EditComponent.RequestFocus();
                }
            }

            // Values are copied only after every check passes, so a rejected OK leaves
            // TargetEllipsoid as it was.
            if (r)
            {
                // Every ellipsoid saved through this screen is marked as user-defined, whether it
                // is new or was edited.
                TargetEllipsoid.UserDefined = true;
                TargetEllipsoid.Name = nameInput.EditComponent.Text;
                TargetEllipsoid.A = semiMajorAxisInput.EditComponent.Value;
                TargetEllipsoid.InvF = inverseFlatteningInput.EditComponent.Value;
            }

            return r;
        }
    }
}
