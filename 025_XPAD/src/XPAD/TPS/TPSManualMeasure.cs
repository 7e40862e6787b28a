/*
 * Shows a screen where the user enters up to three measured values: two angles in azimuth input
 * panels and one distance in a distance input panel. The caller passes each starting value and a
 * flag per value through the intent extras; any missing value starts at 0.0 and any missing flag
 * counts as true. A flag of false hides that panel. On the bottom bar, position 0 cancels the
 * screen, and position 1 sends back all three values together with the flags the screen started
 * with.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;

using Surveying;

namespace XPAD.TPS
{
    [Activity(Label = "TPSManualMeasure")]
    public class TPSManualMeasure : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Keys for the three values. The same keys are read from the incoming intent and written
        /// to the result intent, so a caller can feed a returned result straight back in.
        /// </summary>
        public const string PARAM_HA = "_ha";
        public const string PARAM_VA = "_va";
        public const string PARAM_SD = "_sd";
        /// <summary>
        /// Keys for the flags that choose which panels are shown. They are sent back unchanged, so
        /// the caller learns which values the user was asked for.
        /// </summary>
        public const string PARAM_ASK_HA = "_bha";
        public const string PARAM_ASK_VA = "_bva";
        public const string PARAM_ASK_SD = "_bsd";
        // The same keys under the names the TPS survey screen passes them by.
        public const string RELATIVESURVEY = PARAM_ASK_HA, REMOTE = PARAM_ASK_VA, REMOTEDEVICE = PARAM_ASK_SD;
        public const string HEIGHTS = PARAM_HA, IZZA = PARAM_VA, RAYOS = PARAM_SD;

        /// <summary>
        /// Set once in OnCreate from the intent and only read after that, when the result is built.
        /// </summary>
        private bool mAskHA;
        private bool mAskVA;
        private bool mAskSD;
        private PanelAzimuthInput agVisibHA;
        private PanelAzimuthInput agVisibVA;
        private PanelDistanceInput igVisibSD;
        private string[] CellLabels;
        private CommandLineInvoker AppState;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.UITPSManualMeasure);

            // The panel captions below index into this array, so it must be loaded before any of
            // them is set.
            CellLabels = LanguageManager.LoadStrings(ResourceIds.GetInt(271053));
            AppBar.Title = CellLabels[ResourceIds.GetInt(271057)];

            BottomBar.AddButton(BottomBarButton.Back, Resource.Drawable.ic_bar_back);
            BottomBar.AddButton(BottomBarButton.OK, Resource.Drawable.ic_bar_done);
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(271077), ResourceIds.GetInt(271081));

            // The listener is registered before the panels are set up, so OnBarItemClicked relies
            // on OnCreate having finished before the bar is used.
            BottomBar.RegisterBarListener(this);
            AppState = MainActivity.AppActivity.Document;

            mAskHA = Intent.GetBooleanExtra(PARAM_ASK_HA, true);
            mAskVA = Intent.GetBooleanExtra(PARAM_ASK_VA, true);
            mAskSD = Intent.GetBooleanExtra(PARAM_ASK_SD, true);

            PanelLabelInput targetPanel = FindViewById<PanelLabelInput>(Resource.Id.tpsmanualmeasure_pnl_target);
            targetPanel.Caption = CellLabels[ResourceIds.GetInt(271101)];

            agVisibHA = FindViewById<PanelAzimuthInput>(Resource.Id.tpsmanualmeasure_pnl_ha);
            agVisibHA.Caption = CellLabels[ResourceIds.GetInt(271109)];
            agVisibHA.EditComponent.AngleDirection = (MIRITIA.Core.AngleDirection)ResourceIds.GetInt(271113);
            // Both angle panels and the distance panel take their unit type and decimal count from
            // the document's formatting settings, so what they show follows the app-wide setup.
            agVisibHA.EditComponent.AngleType = AppState.Formatting.DistanceUnits2.AngleType;
            agVisibHA.EditComponent.DecDigits = ((int)AppState.Formatting.Precision.AngleDecimals);
            agVisibHA.EditComponent.Value = Intent.GetDoubleExtra(PARAM_HA, 0.0);
            // A hidden panel still holds its starting value, and that value is still returned on
            // confirm.
            if (!mAskHA)
            {
                agVisibHA.Visibility = ViewStates.Gone;
            }

            agVisibVA = FindViewById<PanelAzimuthInput>(Resource.Id.tpsmanualmeasure_pnl_va);
            agVisibVA.Caption = CellLabels[ResourceIds.GetInt(271133)];
            agVisibVA.EditComponent.AngleDirection = (MIRITIA.Core.AngleDirection)ResourceIds.GetInt(271137);
            agVisibVA.EditComponent.AngleType = AppState.Formatting.DistanceUnits2.AngleType;
            agVisibVA.EditComponent.DecDigits = ((int)AppState.Formatting.Precision.AngleDecimals);
            agVisibVA.EditComponent.Value = Intent.GetDoubleExtra(PARAM_VA, 0.0);
            if (!mAskVA)
            {
                agVisibVA.Visibility = ViewStates.Gone;
            }

            igVisibSD = FindViewById<PanelDistanceInput>(Resource.Id.tpsmanualmeasure_pnl_sd);
            igVisibSD.Caption = CellLabels[ResourceIds.GetInt(271157)];
            igVisibSD.EditComponent.DistanceType = AppState.Formatting.DistanceUnits2.DistanceType;
            igVisibSD.EditComponent.DecDigits = ((int)AppState.Formatting.Precision.DistanceDecimals);
            igVisibSD.EditComponent.Value = Intent.GetDoubleExtra(PARAM_SD, 0.0);
            if (!mAskSD)
            {
                igVisibSD.Visibility = ViewStates.Gone;
            }
            // The focus request comes after the visibility is set, so the distance panel takes
            // focus only when it is shown.
            if (igVisibSD.Visibility == ViewStates.Visible)
            {
                igVisibSD.RequestFocus();
            }
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Clicks from any other toolbar fall to the else branch and are ignored.
            if (object.ReferenceEquals(sender, BottomBar))
            {
                switch (position)
                {
                    // Cancel sets a cancelled result with no data and closes the screen.
                    case 0:
                        {
                            global::Android.App.Result RESULT_CANCELED = global::Android.App.Result.Canceled;
                            SetResult(RESULT_CANCELED);
                            Finish();
                            return;
                        }
                    // Confirm breaks out of the switch to build the result below. Any other
                    // position returns without setting a result and leaves the screen open.
                    case 1:
                        {
                            break;
                        }
                    default:
                        {
                            return;
                        }
                }
                // All three values are written whether or not their panels were shown. A caller
                // should check the returned flags to know which values the user actually entered.
                Intent i = new Intent();
                i.PutExtra(PARAM_HA, agVisibHA.EditComponent.Value);
                i.PutExtra(PARAM_VA, agVisibVA.EditComponent.Value);
                i.PutExtra(PARAM_SD, ((DoubleEdit)igVisibSD.EditComponent).Value);
                i.PutExtra(PARAM_ASK_HA, mAskHA);
                i.PutExtra(PARAM_ASK_VA, mAskVA);
                i.PutExtra(PARAM_ASK_SD, mAskSD);
                SetResult((Result)ResourceIds.GetInt(271177), i);
                Finish();
            }
            else
            {
                return;
            }
        }
    }
}
