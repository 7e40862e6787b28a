/*
 * Splits a stakeout length into equal intervals in a dialog activity. The caller passes the total
 * length as the "distance" extra, and the user chooses an interval count of at least 1, starting
 * from the stakeout controller's manual interval count. Both distance fields are read-only. The
 * interval length is recomputed as total divided by count whenever the count changes. OK returns
 * that per-interval length under the same "distance" key with Result.Ok, and Cancel returns
 * Result.Canceled with no data.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;

using MIRITIA;
using MIRITIA.Components.UI;

namespace XPAD.Stakeout
{
    [Activity(Label = "dlgStakeoutInterval")]
    public class dlgStakeoutInterval : BaseActivity, ToolBar.IOnBarListener
    {
        public const string PARAM_STAKEOUTINTERVAL_LENGTH = "_length";
        public const string PARAM_STAKEOUTINTERVAL_INTERVAL = "_interval";

        public dlgStakeoutInterval() : base(AppBarOptions.None)
        {
        }

        /// <summary>
        /// These positions match the order in which InitializeComponents adds the Cancel and OK
        /// buttons to the bottom bar.
        /// </summary>
        const short BTN_CANCEL = 0;
        const short BTN_OK = 1;

        string[] lbls;

        double initialLength = 0;

        PanelLabelInput label;
        PanelDistanceInput edtLength;
        PanelUpDownIntegerInput edtIntervals;
        PanelDistanceInput edtIntervalsLength;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // If the caller supplies no "distance" extra, the total is 0 and every computed
            // interval length is 0.
            initialLength = Intent.GetDoubleExtra("distance", 0);

            lbls = LanguageManager.LoadStrings("Stakeout");

            SetContentView(Resource.Layout.stakeout_intervalLayout);

            InitializeComponents();
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only bottom bar clicks are handled; any other bar is ignored.
            if (sender == BottomBar)
            {
                if(position == BTN_CANCEL)
                {
                    SetResult(Result.Canceled);

                    Finish();
                }
                else if(position == BTN_OK)
                {
                    Intent intent = new Intent();
                    // The extra keeps the input key, but it now carries the length of one
                    // interval, not the total.
                    intent.PutExtra("distance", edtIntervalsLength.EditComponent.Value);

                    SetResult(Result.Ok, intent);

                    Finish();
                }
            }
        }

        private void InitializeComponents()
        {
            AppBar.Title = lbls[0];

            BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Cancel); 
            BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.OK); 
            BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Space); 

           ((MIRITIA.Components.UI.ToolBar)BottomBar).RegisterBarListener(this);

            // The find calls below need the layout that OnCreate has already set with
            // SetContentView.
            label = FindViewById<PanelLabelInput>(Resource.Id.label);
            edtLength = FindViewById<PanelDistanceInput>(Resource.Id.edtLength);
            edtIntervals = FindViewById<PanelUpDownIntegerInput>(Resource.Id.edtIntervals);
            edtIntervalsLength = FindViewById<PanelDistanceInput>(Resource.Id.edtIntervalsLength);

            label.Caption = lbls[23];
            edtLength.Caption = lbls[20];
            edtIntervals.Caption = lbls[21];
            edtIntervalsLength.Caption = lbls[22];

            // Only the interval count can be edited; the total and the per-interval length are
            // shown for reference.
            edtLength.EditComponent.Enabled = false;
            edtIntervalsLength.EditComponent.Enabled = false;

            edtLength.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            edtLength.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;

            edtLength.EditComponent.Value = initialLength;

            edtIntervals.EditComponent.MinValue = 1;
            edtIntervals.EditComponent.CheckMinValue = true;
            // The count is set before the handler below is attached, so that handler does not
            // compute the first interval length; the check at the end of this method does.
            edtIntervals.EditComponent.Value = (int)MainActivity.AppActivity.StakeoutController.ManualIntervals;
            edtIntervals.EditComponent.AfterTextChanged += (c, v) => 
            {
                // For example, a total of 100 with 4 intervals gives 100 / 4 = 25. A count of 0 or
                // less sets 0 instead of dividing by zero.
                if(edtIntervals.EditComponent.Value > 0)
                {
                    edtIntervalsLength.EditComponent.Value = initialLength / edtIntervals.EditComponent.Value;
                }
                else
                {
                    edtIntervalsLength.EditComponent.Value = 0;
                }
            };


            edtIntervalsLength.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            edtIntervalsLength.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;

            // Computes the interval length for the starting count. If the manual interval count is
            // 0, this is skipped and the field keeps whatever value it started with.
            if (edtIntervals.EditComponent.Value > 0)
            {
                edtIntervalsLength.EditComponent.Value = initialLength / edtIntervals.EditComponent.Value;
            }

        }
    }
}
