using System.Text;
using Android.App;
using Android.OS;
using Android.Widget;
using MIRITIA.Components.UI;

namespace XPAD.Stakeout
{
    /// <summary>
    /// The stakeout result: the stakeout screens start it with what they measured against the
    /// target (the extras below) and wait for the answer. Store closes it with Result.FirstUser,
    /// which makes the caller save the staked point; Back closes it with Result.Canceled.
    /// </summary>
    [Activity(Label = "")]
    public class StakeoutResult : BaseActivity, ToolBar.IOnBarListener
    {
        public const string STAKED_POINT = "StakedPoint";
        public const string SAVE_DATA = "SaveData";
        public const string ELEV_DIFF = "ElevDiff";
        public const string ELEV_DIFF_VALUE = "ElevDiffValue";
        public const string USED_GPS_TILTING = "UsedGpsTilting";
        public const string GPS_REF_RMS = "GpsRefRms";
        public const string GPS_REF_ELEV = "GpsRefElev";
        public const string USED_EBUBBLE = "UsedEBubble";
        public const string EBUBBLE_TOLERANCE = "EBubbleTolerance";
        public const string MEASURED_X = "MeasuredX";
        public const string MEASURED_Y = "MeasuredY";
        public const string MEASURED_Z = "MeasuredZ";
        public const string M_Z_ISVALUE = "MeasuredZIsValue";

        // Bottom bar positions, in the order of the AddButton calls.
        private const int BTN_BACK = 0;
        private const int BTN_STORE = 1;

        private TextView resultText;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.StakeoutResult);

            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(BottomBarButton.Save);
            BottomBar.RegisterBarListener(this);

            resultText = FindViewById<TextView>(Resource.Id.txtStakeoutResult);
            resultText.Text = Describe(Intent.Extras);
        }

        /// <summary>One line a value the caller handed in, in the order it put them.</summary>
        private static string Describe(Bundle extras)
        {
            StringBuilder sb = new StringBuilder();
            if (extras != null)
            {
                foreach (string key in extras.KeySet())
                    sb.Append(key).Append(": ").Append(extras.Get(key)).Append('\n');
            }
            return sb.ToString();
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            SetResult(position == BTN_STORE ? Result.FirstUser : Result.Canceled);
            Finish();
        }
    }
}
