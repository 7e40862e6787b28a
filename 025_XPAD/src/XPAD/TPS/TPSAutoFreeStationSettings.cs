/*
 * Edits the target settings of the current total-station profile in an Android screen. OnCreate
 * needs both the instrument and its profile, and finishes as Canceled without loading the layout
 * if either is missing. initViews then builds the panels and fills the target-type combo from the
 * profile's prism type. OK writes the chosen prism type straight into the shared profile object
 * and returns the target height and auto-detect switch to the caller. Cancel returns Canceled and
 * leaves the profile unchanged.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Instruments.TPS;

using Surveying;

namespace XPAD.TPS
{
    [Activity(Label = "TPSAutoFreeStationSettingscs")]
    public class TPSAutoFreeStationSettings : BaseActivity, IOnBarListener
    {
        /// <summary>
        /// These are the intent extra keys under which the OK path returns the target height (a
        /// double) and the auto-detect switch (a bool).
        /// </summary>
        public const string PARAM_TARGETH = "_targetH";
        public const string PARAM_F1F2 = "_F1F2";

        /// <summary>
        /// These are the bottom-bar action ids; OnBarItemClicked receives them as position.
        /// </summary>
        private const short ACTION_EDIT_CANCEL = 0x00;
        private const short ACTION_EDIT_OK = 0x01;

        private PanelLabelInput piTPSName;
        private PanelComboInput picTargetType;
        private PanelDistanceInput pdiTargetH;
        private PanelSwitchInput psiAutoDetect;
        private System.Collections.ArrayList arTargetType;

        private InstrumentProfileTPS tpsProfile;
        private String[] CellLabels;

        public TPSAutoFreeStationSettings() : base()
        {

        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // initViews reads tpsProfile and CellLabels, so it must run only after both are set
            // here.
            if (MainActivity.AppActivity.TpsInstrument != null)
            {
                if (MainActivity.AppActivity.TpsInstrument.TPSProfile != null)
                {
                    tpsProfile = MainActivity.AppActivity.TpsInstrument.TPSProfile;
                    CellLabels = LanguageManager.LoadStrings(MainActivity.MODULE_NAME);
                    this.SetContentView(Resource.Layout.tps_settings);
                    initViews();
                }
                else
                {
                    this.SetResult(Result.Canceled);
                    this.Finish();
                }
            }
            else
            {
                this.SetResult(Result.Canceled);
                this.Finish();
            }
        }

        private void initViews()
        {

            // CellLabels must hold an entry for every LABELS value used below, because a short
            // array would throw IndexOutOfRange here.
            this.AppBar.Title = CellLabels[(int)MainActivity.LABELS.labelAutoFSSettings];
            this.BottomBar.AddButton(BottomBarButton.Cancel, ACTION_EDIT_CANCEL);
            this.BottomBar.AddButton(BottomBarButton.OK, ACTION_EDIT_OK);
            // The two spacer buttons only pad the bar; they get no action id.
            this.BottomBar.AddButton(BottomBarButton.Space);
            this.BottomBar.AddButton(BottomBarButton.Space);
            this.BottomBar.RegisterBarListener(this);
            piTPSName = FindViewById<PanelLabelInput>(Resource.Id.tpssetPanelLabelInputName);
            picTargetType = FindViewById<PanelComboInput>(Resource.Id.tpssetPanelComboInputTargetType);
            pdiTargetH = FindViewById<PanelDistanceInput>(Resource.Id.tpssetPanelDistanceInputTargetH);
            psiAutoDetect = FindViewById<PanelSwitchInput>(Resource.Id.tpssetPanelSwitchInputAutoDetect);


            piTPSName.Caption = CellLabels[(int)MainActivity.LABELS.labelTPSName];
            picTargetType.Caption = CellLabels[(int)MainActivity.LABELS.labelTargetType];
            pdiTargetH.Caption = CellLabels[(int)MainActivity.LABELS.labelTargetHeight];
            psiAutoDetect.Caption = CellLabels[(int)MainActivity.LABELS.labelAutoDetectFs];

            pdiTargetH.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            pdiTargetH.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.HeightDecimals;
            // The height always starts at 0.0; it is not read from the profile.
            pdiTargetH.EditComponent.Value = 0.0;

            // The order of these six entries is the combo position, and it must match both
            // prism-type chains in this file. Positions 0 to 4 correspond to RoundPrism,
            // REFLECTIVE, MiniPrism, HDS and RECKLESS, and position 5 is Other.
            arTargetType = new System.Collections.ArrayList();
            arTargetType.Add(CellLabels[(int)MainActivity.LABELS.labelCatadioptricIR]);
            arTargetType.Add(CellLabels[(int)MainActivity.LABELS.labelReflective]);
            arTargetType.Add(CellLabels[(int)MainActivity.LABELS.labelRT360IR]);
            arTargetType.Add(CellLabels[(int)MainActivity.LABELS.labelHDS]);
            arTargetType.Add(CellLabels[(int)MainActivity.LABELS.labelRecklessReflectorIR] + StringTable.GetString2(3720));
            arTargetType.Add(CellLabels[(int)MainActivity.LABELS.labelOther]);

            int iCurrentItem = 0;
            if (tpsProfile.TargetIR.PrismType == TPSPrismType.RoundPrism)
            {
                iCurrentItem = 0;
            }
            else if (tpsProfile.TargetIR.PrismType == TPSPrismType.REFLECTIVE)
            {
                iCurrentItem = 1;
            }
            else if (tpsProfile.TargetIR.PrismType == TPSPrismType.MiniPrism)
            {
                iCurrentItem = 2;
            }
            else if (tpsProfile.TargetIR.PrismType == TPSPrismType.HDS)
            {
                iCurrentItem = 3;
            }
            else if (tpsProfile.TargetIR.PrismType == TPSPrismType.RECKLESS)
            {
                iCurrentItem = 4;
            }
            else
            {
                iCurrentItem = 5;
            }

            picTargetType.ComboComponent.SetSpinner(picTargetType.Caption, arTargetType, iCurrentItem);
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // The callback also fires for other toolbars, so only bottom-bar clicks are handled.
            if (sender == BottomBar)
            {

                switch (position)
                {
                    case ACTION_EDIT_CANCEL:
                        this.SetResult(Result.Canceled);
                        this.Finish();
                        break;
                    case ACTION_EDIT_OK:
                        /* OK */
                        actionPanelEditOK();
                        break;
                    default:
                        break;
                }
            }
        }

        private void actionPanelEditOK()
        {
            // This maps the combo position back to a prism type in the same order initViews used.
            // For example, position 2 stores MiniPrism, which initViews will show again as
            // position 2 next time.
            if (picTargetType.ComboComponent.SelectedItemPosition == 0)
            {
                tpsProfile.TargetIR.PrismType = TPSPrismType.RoundPrism;
            }
            else if (picTargetType.ComboComponent.SelectedItemPosition == 1)
            {
                tpsProfile.TargetIR.PrismType = TPSPrismType.REFLECTIVE;
            }
            else if (picTargetType.ComboComponent.SelectedItemPosition == 2)
            {
                tpsProfile.TargetIR.PrismType = TPSPrismType.MiniPrism;
            }
            else if (picTargetType.ComboComponent.SelectedItemPosition == 3)
            {
                tpsProfile.TargetIR.PrismType = TPSPrismType.HDS;
            }
            else if (picTargetType.ComboComponent.SelectedItemPosition == 4)
            {
                tpsProfile.TargetIR.PrismType = TPSPrismType.RECKLESS;
            }
            else if (picTargetType.ComboComponent.SelectedItemPosition == ResourceIds.GetInt(16548))
            {
                tpsProfile.TargetIR.PrismType = (TPSPrismType)ResourceIds.GetInt(16552);
            }
            else
            {
                tpsProfile.TargetIR.PrismType = TPSPrismType.Custom;
            }

            // The instrument's reflector type is set to the generic reflector whichever target
            // type was chosen.
            MainActivity.AppActivity.TpsInstrument.SetReflectorType(TPSReflectorType.TT_GENERIC_REFLECTOR);

            // Only the height and the switch travel back through the intent; the prism type is
            // already stored in tpsProfile.
            Intent result = new Intent();
            result.PutExtra(PARAM_TARGETH, pdiTargetH.EditComponent.Value);
            result.PutExtra(PARAM_F1F2, psiAutoDetect.SwitchComponent.Checked);

            this.SetResult(Result.Ok, result);
            this.Finish();
        }
    }
}
